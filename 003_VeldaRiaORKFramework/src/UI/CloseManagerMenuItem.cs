/*
 * Adds a Close button to a manager menu, built from its own button content regardless of the
 * origin part or the assigned layout. Selecting it closes the origin's menu screen, and isAccepted
 * is not consulted, so any call to Selected closes it.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Close manager menu item.
	/// </summary>
	[EditorSettingInfo("Close",
		"Closes this menu screen.")]
	public class CloseManagerMenuItem : BaseManagerMenuItem
	{
		[EditorFoldout("Button Content", "The content of this manager item's button.", "")]
		[EditorEndFoldout]
		public ContentInputCustom button = new ContentInputCustom();

		#region implemented abstract members of BaseTypeData
		public override string ToString()
		{
			return "Close";
		}
		#endregion
		#region implemented abstract members of BaseManagerMenuItem
		public override UIButtonInputContent CreateButton(BaseMenuPart origin, ORKButtonContentLayout assignedLayout)
		{
			return button.GetContent();
		}
		public override void Selected(BaseMenuPart origin, bool isAccepted)
		{
			origin.Screen.Close();
		}
		#endregion
	}
}
