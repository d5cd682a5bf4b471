/*
 * Shows an information dialogue from the start menu and passes the start menu's Show as the
 * dialogue's callback.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Information start menu option.
	/// </summary>
	[EditorSettingInfo("Information", "Shows an information dialogue.")]
	public class InformationStartMenuOption : BaseStartMenuOption
	{
		[EditorFoldout("Information Dialogue", "Define the UI box and" +
			" message that will be displayed when opening the information" +
			" dialogue."), EditorEndFoldout]
		public InformationControl dialogue = new InformationControl();
		
		public InformationStartMenuOption()
		{
		}
		
		public InformationStartMenuOption(string name) : base(name)
		{
		}
		
		public override string ToString()
		{
			return "Information";
		}
		
		public override void Use()
		{
			// ORK.StartMenu.menu.Show is wrapped as the Notify callback, so when the dialogue
			// invokes it control returns to the start menu.
			this.dialogue.Show(new Notify(ORK.StartMenu.menu.Show), true, Maki.Control.InputID);
		}
	}
}
