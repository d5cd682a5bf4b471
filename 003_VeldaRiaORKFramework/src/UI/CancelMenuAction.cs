/*
 * A menu action that closes the sub menu without doing anything, shown with the default cancel
 * button unless the sub menu item defines its own content.
 */
#pragma warning disable 1591

using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Cancel", "Closes the sub menu without doing anything (shows 'Cancel' button).")]
	public class CancelMenuAction : BaseMenuAction
	{
		public CancelMenuAction()
		{
		}

		public override string ToString()
		{
			return "Cancel";
		}

		public override bool Use(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent,
			SubMenu subMenu, bool useAction)
		{
			if (this.CanUse(shortcut, parent))
			{
				return true;
			}
			return false;
		}

		public override UIButtonInputContent GetSubMenuButton(ORKFramework.UI.Parts.BaseMenuPart parent,
			SubMenu subMenu, SubMenuItem item, IShortcut shortcut)
		{
			// The default content comes from Maki.UISettings; unlike the base version, CanUse
			// isn't consulted, so the returned content keeps its own active state.
			return item.ownContent ?
				item.button.GetContent() :
				Maki.UISettings.defaultButtons.cancelButton.GetContent();
		}
	}
}
