/*
 * A menu action that opens a shortcut assignment menu for the content of a sub menu entry. It is
 * only available when the menu screen's combatant may assign that shortcut to a slot and the base
 * conditions pass. The configured assignment menu then receives the shortcut, parent part, sub
 * menu and use flag.
 */
#pragma warning disable 1591

using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Assign Shortcut", "Assigns a shortcut to a slot or shows a menu to assign an item/ability/equipment to a shortcut slot of the menu user.")]
	public class AssignShortcutMenuAction : BaseMenuAction
	{
		[EditorFoldout("Shortcut Menu", "Define the shortcut slots that will be available.", ""),
		EditorEndFoldout()]
		public AssignShortcutMenu shortcutMenu = new AssignShortcutMenu();

		public AssignShortcutMenuAction()
		{
		}

		public override string ToString()
		{
			return "Assign Shortcut";
		}

		public override bool EditorNeedButton
		{
			get
			{
				return true;
			}
		}

		public override bool CanUse(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent)
		{
			// The slot check runs first, so the configured conditions are only evaluated for
			// shortcuts that can be assigned at all.
			return	ShortcutHelper.CanAssignShortcutSlot(parent.Screen.Combatant, shortcut) &&
					base.CanUse(shortcut, parent);
		}

		public override bool Use(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent, 
			SubMenu subMenu, bool useAction)
		{
			if (this.CanUse(shortcut, parent))
			{
				this.shortcutMenu.Show(shortcut, parent, subMenu, useAction);
				return true;
			}
			return false;
		}
	}
}
