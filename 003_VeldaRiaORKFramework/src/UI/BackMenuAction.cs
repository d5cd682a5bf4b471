/*
 * A menu action that closes the sub menu without doing anything, shown with the default back
 * button unless the sub menu item defines its own content.
 */
#pragma warning disable 1591

using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Back", "Closes the sub menu without doing anything (shows 'Back' button).")]
	public class BackMenuAction : BaseMenuAction
	{
		public BackMenuAction()
		{
		}

		public override string ToString()
		{
			return "Back";
		}

		public override bool Use(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent,
			SubMenu subMenu, bool useAction)
		{
			// Nothing happens here beyond the base check; a true result only reports that the
			// configured conditions passed.
			if (this.CanUse(shortcut, parent))
			{
				return true;
			}
			return false;
		}

		public override UIButtonInputContent GetSubMenuButton(ORKFramework.UI.Parts.BaseMenuPart parent,
			SubMenu subMenu, SubMenuItem item, IShortcut shortcut)
		{
			return item.ownContent ?
				item.button.GetContent() :
				ORK.UISettings.defaultButtons.backButton.GetContent();
		}
	}
}
