/*
 * Binds one shortcut slot to a manager menu button. The button shows whatever the slot currently
 * holds for the screen's combatant. Selecting it tells every part of the screen to assign its
 * chosen item or ability to this slot as its default action, and drag and drop can also fill the
 * slot directly. GetSlotShortcut and CreateButton read the slot the same way, through
 * GetShortcutForVisual.
 */
using UnityEngine;

using VeldaRia.ORKFramework.UI.Parts;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Shortcut slot manager menu item.
	/// </summary>
	[EditorSettingInfo("Shortcut Slot",
		"Assigns an item or ability from another menu part in this menu screen to a shortcut slot " +
		"(selection in that menu part).")]
	public class ShortcutSlotManagerMenuItem : BaseManagerMenuItem
	{
		[EditorHelp("Use On Selection",
			"Use the button's action upon selecting/highlighting it (i.e. not accepting the choice).", "")]
		public bool useOnSelection = false;
		[EditorHelp("Back After Use",
			"Return to the manager part after using the action.", "")]
		public bool backAfterUse = false;
		[EditorSeparator]
		public ShortcutSlot slot = new ShortcutSlot();

		[EditorHelp("Own Layout", "Use a custom content layout for the assigned slot button.", "")]
		public bool ownSlotLayout = false;
		[EditorFoldout("Assigned Slot Layout", "Define the layout of the assigned shortcut slot button.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownSlotLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ORKButtonContentLayout assignedSlotLayout;
		[EditorFoldout("Empty Button Content", "The content of this manager item's button " +
			"when displaying an empty/unassigned shortcut slot.", "")]
		[EditorEndFoldout]
		public ContentInputCustom button = new ContentInputCustom();

		#region implemented abstract members of BaseTypeData
		public override string ToString()
		{
			return slot.ToString();
		}
		#endregion
		#region implemented abstract members of BaseManagerMenuItem
		public override bool UseOnSelection { get   {
				return useOnSelection;
			}
		}
		/// <summary>
		/// Uses assignedSlotLayout when ownSlotLayout is set, else the layout passed in, to render
		/// the slot's shortcut for visualUser. The empty button content is the fallback both when
		/// the slot has no shortcut and when the layout returns null.
		/// </summary>
		public override UIButtonInputContent CreateButton (BaseMenuPart origin, 
			ORKButtonContentLayout assignedLayout)
		{
			UIButtonInputContent content = null;
			Combatant visualUser = null;
			var shortcut = slot.GetShortcutForVisual(origin.Screen.Combatant, out visualUser);
			if(shortcut != null)
			{
				content = ownSlotLayout ? assignedSlotLayout.GetContent(shortcut, visualUser) :
				assignedLayout.GetContent(shortcut, visualUser);
			}
			if(content == null)
			{
				content = button.GetContent();
			}

			return content;
		}
		public override void Selected(BaseMenuPart origin, bool isAccepted)
		{
			for (int i = 0; i < origin.Screen.part.Length; i++)
			{
				// A fresh action is built per part, each in single-slot mode and bound to this
				// item's slot, so no two parts share one action object.
				var shortcutAction = new AssignShortcutMenuAction();
				shortcutAction.shortcutMenu = new AssignShortcutMenu();
				shortcutAction.shortcutMenu.useSingleSlot = true;
				shortcutAction.shortcutMenu.slot = slot;
				MenuActionSetting slotAction = new MenuActionSetting(shortcutAction);
				origin.Screen.part[i].SetOverrideDefaultAction(origin, backAfterUse, slotAction, 
					isAccepted);
			}
		}
		public override IShortcut GetSlotShortcut(BaseMenuPart origin)
		{
			Combatant visualUser = null;
			return slot.GetShortcutForVisual(origin.Screen.Combatant, out visualUser);
		}
		/// <summary>
		/// Returns false and leaves the slot untouched when ShortcutHelper rejects the dragged
		/// shortcut for the screen combatant.
		/// </summary>
		public override bool DropReceived(BaseMenuPart origin, DragShortcutWrapper wrapper)
		{
			if(ShortcutHelper.CanAssignShortcutSlot(origin.Screen.Combatant, wrapper.Shortcut))
			{
				this.slot.SetShortcut(origin.Screen.Combatant, wrapper.Shortcut);
				return true;
			}
			return false;
		}
		#endregion
	}
}
