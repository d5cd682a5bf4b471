/*
 * Shows a configured value options dialogue from the start menu.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Options start menu option.
	/// </summary>
	[EditorSettingInfo("Options", "Shows an option dialogue.")]
	public class OptionsStartMenuOption : BaseStartMenuOption
	{
		[EditorFoldout("Options Menu", "Define the options that" +
			" will be available."), EditorEndFoldout]
		public ValueOptionControl<GameObjectSelection> optionMenu = 
			new ValueOptionControl<GameObjectSelection>();
		
		public OptionsStartMenuOption()
		{
		}
		
		public OptionsStartMenuOption(string name) : base(name)
		{
		}
		
		public override string ToString()
		{
			return "Options";
		}
		
		public override void Use()
		{
			// A fresh DataCall is passed together with two Notify callbacks that both point at the
			// start menu's Show, and null as the fourth argument.
			this.optionMenu.Show(new DataCall(), new Notify(ORK.StartMenu.menu.Show), 
			                     new Notify(ORK.StartMenu.menu.Show), null,
                                 Maki.Control.InputID);
		}
	}
}
