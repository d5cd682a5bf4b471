/*
 * Holds the input options for a class slot shown in a HUD and maps clicks and drag-and-drop onto
 * combatants' class access. Clicked unequips the slot's class or starts a drag with this instance
 * as origin, and DroppedToWorld only unequips drags carrying that same origin. DroppedOnObject and
 * DroppedToWorld remove the dragged class through UnequipAccess and check IsEquipped afterwards to
 * judge the result. DroppedOnSlot accepts either a class shortcut or a wrapped class slot, equips
 * it into the target slot and returns what EquipAccess reports. Each handler returns false when it
 * leaves the event unhandled.
 */
using VeldaRia.ORKFramework.AI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	public class HUDClassSlotInputSettings : BaseData, IDragOrigin {
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the cursor is over a class slot.", "")]
		public bool enableTooltip = false;
		/// <summary>
		/// Played on the chosen channel at removeVolume, and only by DroppedToWorld after the class
		/// is confirmed unequipped from its user.
		/// </summary>
		[EditorHelp("Unequip Clip", "Select the audio clip that will be played when unequipping the class slot through dropping.\n"+
		            "Select none to not play an audio clip.", "")]
		[EditorCondition("unequipOnWorldDrop", true)]
		[EditorAutoInit]
		public AssetSource<AudioClip> removeClip;

		/// <summary>
		/// Clicked passes this into the DragInfo only while ownDragNotification is on; otherwise it
		/// passes null and the default notification is used.
		/// </summary>
		[EditorFoldout("Dragging Notification", "Optionally override the default drag notification, display a UI box while dragging, showing the dragged content information.", "")]
		[EditorEndFoldout()]
		[EditorCondition("ownDragNotification", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public DragNotificationSettings dragNotification;

		[EditorHelp("Enable Dragging", "Equipped classes can be dragged.\n"+
		            "Dragging a class onto something will unequip it.", "")]
		public bool enableDrag = false;
		/// <summary>
		/// Read through CanEquip, so DroppedOnSlot refuses every drop while this is set; clicking
		/// and dragging out are unaffected.
		/// </summary>
		[EditorHelp("No Drop Equip", "Classes can't be equipped through drag and drop from outside sources (e.g. menu screens).", "")]
		[EditorSeparator()]
		public bool noDropEquip = false;
		/// <summary>
		/// Gate for DroppedToWorld: when false, world drops do nothing and return false.
		/// </summary>
		[EditorHelp("Unequip On Drop", "Remove the equipped class when it's dropped into the game world.", "")]
		[EditorSeparator()]
		public bool unequipOnWorldDrop = false;
		[EditorHelp("Sound Channel", "Define the sound channel that will be used.\nThe default channel is 0.", "")]
		[EditorLimit(0)]
		public int channel = 0;
		[EditorHelp("Volume", "The volume used to play the unequip clip (between 0 and 1).", "")]
		[EditorEndCondition()]
		[EditorLimit(0,1)]
		public float removeVolume = 1;

		/// <summary>
		/// Clicked branches on this; with None it returns false for every slot.
		/// </summary>
		[EditorHelp("Click Use", "Select what happens when clicking on an equipped class slot:\n" +
       		"- None: Nothing happens, clicking isn't used.\n" +
			"- Unequip: Unequips the class.\n" +
			"- Drag: Starts dragging the class.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Click Use Settings")]
		public ClassSlotHUDClickUseType clickUseType = ClassSlotHUDClickUseType.None;
		[EditorHelp("Click Count", "Define the number of clicks needed.", "")]
		[EditorIndent()]
		[EditorLimit(1)]
		[EditorCondition("clickUseType", ClassSlotHUDClickUseType.None)]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public int clickCount = 2;
		[EditorHelp("Own Drag Notification", "Overrides the default drag notification settings defined in 'UI > UI Settings'.\n"+
		            "If disabled, the default drag notification will be used.")]
		[EditorSeparator()]
		[EditorCondition("enableDrag", true)]
		[EditorCondition("clickUseType", ClassSlotHUDClickUseType.Drag)]
		public bool ownDragNotification = false;


		/// <summary>
		/// Virtual so a subclass can add its own equip rules; DroppedOnSlot checks it first.
		/// </summary>
		public virtual bool CanEquip {
			get {
				return !this.noDropEquip;
			}
		}

		/// <summary>
		/// This checks Available rather than Blocked. In Unequip mode it returns true even if the
		/// class stays equipped; the fail sound marks that case, the accept sound a real removal.
		/// </summary>
		public virtual bool Clicked(ClassSlot current, IUIBase origin) {
			if (current != null && current.Equipped && current.Available) {
				if (ClassSlotHUDClickUseType.Unequip == this.clickUseType) {
					current.Unequip();
					if (current.Equipped) {
						Maki.UIBoxes.audio.PlayFail();
					}
					else {
						Maki.UIBoxes.audio.PlayAccept();
					}
					return true;
				}
				else if (ClassSlotHUDClickUseType.Drag == this.clickUseType) {
					// This instance becomes the drag origin, which DroppedToWorld requires before
					// it unequips anything.
					Maki.UI.Drag.StartDrag(new DragInfo(current.Class.GetDrag(current.Owner), this, origin, -1, true,
						this.ownDragNotification ? this.dragNotification : null), true);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Unequips a dragged class from the combatant it came from when it lands on anything that
		/// resolves to a combatant, and reports whether the class is really gone.
		/// </summary>
		public virtual bool DroppedOnObject(object target, DragInfo drag) {
            // A 'var' pattern always matches, so the following null check is what rejects targets
            // that aren't combatants.
            if (ORKComponentHelper.ToCombatant(target) is var combatant &&
				combatant != null && drag != null && drag.Content is DragShortcutWrapper wrapper &&
				wrapper.Shortcut is ClassShortcut shortcut) {
				wrapper.User.Class.UnequipAccess(shortcut.Settings);
				return !wrapper.User.Class.IsEquipped(null, shortcut.Settings);
			}
			return false;
		}

		/// <summary>
		/// Returns true once a matching drag is handled, even if the class stayed equipped; the
		/// clip only plays on an actual removal.
		/// </summary>
		public virtual bool DroppedToWorld(Vector3 position, DragInfo drag) {
			if (this.unequipOnWorldDrop && drag != null &&
				drag.Content is DragShortcutWrapper wrapper && wrapper.Shortcut is ClassShortcut shortcut &&
				wrapper.User != null && drag.Origin == this) {
				wrapper.User.Class.UnequipAccess(shortcut.Settings);
				if (!wrapper.User.Class.IsEquipped(null, shortcut.Settings)) {
					Maki.Audio.GetSoundChannel(this.channel).PlayOneShot(this.removeClip, this.removeVolume);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks the slot once, then tries the two shortcut kinds in order; a wrapper holding
		/// neither, or one failing CanEquip or HasClass, falls through to false.
		/// </summary>
		public virtual bool DroppedOnSlot(ClassSlot current, IUIBase origin, DragInfo drag) {
			if (this.CanEquip && current != null && current.Available && drag != null &&
				drag.Content is DragShortcutWrapper wrapper) {
				if (wrapper.Shortcut is ClassShortcut classShortcut &&
					current.CanEquip(classShortcut) && current.Owner.Class.HasClass(classShortcut.Settings)) {
					// The class is only unequipped from its source when that source is the slot
					// owner, so the owner moves it between its own slots rather than holding it
					// twice.
					if (wrapper.User == current.Owner) {
						wrapper.User.Class.UnequipAccess(classShortcut.Settings);
					}
					// Here the result comes from EquipAccess, so a refused equip returns false
					// instead of true.
					return current.Owner.Class.EquipAccess(current.Settings, classShortcut.Settings);
				}
				else if (wrapper.Shortcut is ClassSlotWrapperShortcut slotShortcut &&
					slotShortcut.Class != null && current.CanEquip(slotShortcut.Class) &&
					current.Owner.Class.HasClass(slotShortcut.Class.Settings)) {
					// A dragged class slot is unwrapped to its Class; one holding no class was
					// already rejected by the condition above.
					if (wrapper.User == current.Owner) {
						wrapper.User.Class.UnequipAccess(slotShortcut.Class.Settings);
					}
					return current.Owner.Class.EquipAccess(current.Settings, slotShortcut.Class.Settings);
				}
			}
			return false;
		}
	}
}
