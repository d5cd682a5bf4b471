/*
 * Holds input options for an equipment slot shown in a HUD and turns clicks and drag-and-drop into
 * equip and unequip calls on combatants' equipment. Clicked unequips the slot's item or starts a
 * drag with this instance as origin, and DroppedToWorld only unequips drags with that origin.
 * DroppedOnObject removes the dragged item from its user when it lands on a combatant, and
 * DroppedOnSlot moves an equip shortcut into a slot that accepts it. Handlers return true when
 * they handled the event and false otherwise.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	public class HUDEquipmentSlotInputSettings : BaseData, IDragOrigin  {
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the cursor is over an equipment slot.", "")]
		public bool enableTooltip = false;
		/// <summary>
		/// Played on the chosen channel at removeVolume, and only by DroppedToWorld after the item
		/// is confirmed no longer equipped.
		/// </summary>
		[EditorHelp("Unequip Clip", "Select the audio clip that will be played when unequipping the equipment slot through dropping.\n"+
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

		[EditorHelp("Enable Dragging", "Equipped equipment can be dragged.\n"+
		            "Dragging an equipment onto something (e.g. an inventory menu) will unequip it.", "")]
		public bool enableDrag = false;
		/// <summary>
		/// Read through CanEquip, so DroppedOnSlot refuses every drop while this is set.
		/// </summary>
		[EditorHelp("No Drop Equip", "Equipment can't be equipped through drag and drop from outside sources (e.g. menu screens).", "")]
		[EditorSeparator()]
		public bool noDropEquip = false;
		/// <summary>
		/// Gate for DroppedToWorld: when false, world drops do nothing and return false.
		/// </summary>
		[EditorHelp("Unequip On Drop", "Remove the equipped equipment when it's dropped into the game world.", "")]
		[EditorSeparator()]
		public bool unequipOnWorldDrop = false;
		[EditorHelp("Sound Channel", "Define the sound channel that will be used.\nThe default channel is 0.", "")]
		[EditorLimit(0)]
		public int channel = 0;
		[EditorHelp("Volume", "The volume used to play the unequip clip (between 0 and 1).", "")]
		[EditorEndCondition()]
		[EditorLimit(0,1)]
		public float removeVolume = 1;

		[EditorHelp("Click Use", "Select what happens when clicking on an equipped equipment slot:\n" +
       		"- None: Nothing happens, clicking isn't used.\n" +
			"- Unequip: Unequips the equipment.\n" +
			"- Drag: Starts dragging the equipment.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Click Use Settings")]
		public EquipmentSlotHUDClickUseType clickUseType = EquipmentSlotHUDClickUseType.None;
		[EditorHelp("Click Count", "Define the number of clicks needed.", "")]
		[EditorIndent()]
		[EditorLimit(1)]
		[EditorCondition("clickUseType", EquipmentSlotHUDClickUseType.None)]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public int clickCount = 2;
		[EditorHelp("Own Drag Notification", "Overrides the default drag notification settings defined in 'UI > UI Settings'.\n"+
		            "If disabled, the default drag notification will be used.")]
		[EditorSeparator()]
		[EditorCondition("enableDrag", true)]
		[EditorCondition("clickUseType", EquipmentSlotHUDClickUseType.Drag)]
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
		/// Only an equipped, available slot reacts. In Unequip mode it returns true even when the
		/// item stays equipped, with the fail sound marking that case.
		/// </summary>
		public virtual bool Clicked(EquipmentSlot current, IUIBase origin) {
			if (current != null && current.Equipped && current.Available) {
				if (EquipmentSlotHUDClickUseType.Unequip == this.clickUseType) {
					// The slot's own owner is passed to Unequip.
					current.Unequip(current.Owner);
					if (current.Equipped) {
						Maki.UIBoxes.audio.PlayFail();
					}
					else {
						Maki.UIBoxes.audio.PlayAccept();
					}
					return true;
				}
				else if (EquipmentSlotHUDClickUseType.Drag == this.clickUseType) {
					// This instance becomes the drag origin, which DroppedToWorld requires before
					// it unequips anything.
					Maki.UI.Drag.StartDrag(new DragInfo(current.Equipment.GetDrag(current.Owner), this, origin, -1, true,
						this.ownDragNotification ? this.dragNotification : null), true);
					return true;
				}
			}
			return false;
		}

		public virtual bool DroppedOnObject(object target, DragInfo drag) {
            // A 'var' pattern always matches, so the following null check is what rejects targets
            // that aren't combatants.
            if (ORKComponentHelper.ToCombatant(target) is var combatant &&
				combatant != null && drag != null && drag.Content is DragShortcutWrapper wrapper &&
				wrapper.Shortcut is EquipShortcut shortcut) {
				// The drop-target combatant is passed as the second argument here, while
				// DroppedToWorld and DroppedOnSlot pass the user itself; the result reports
				// whether the item left the user.
				wrapper.User.Equipment.UnequipAccess(shortcut, combatant);
				return !wrapper.User.Equipment.IsEquipped(shortcut);
			}
			return false;
		}

		/// <summary>
		/// Returns true once a matching drag is handled, even if the item stayed equipped; the clip
		/// only plays on an actual removal.
		/// </summary>
		public virtual bool DroppedToWorld(Vector3 position, DragInfo drag) {
			if (this.unequipOnWorldDrop && drag != null &&
				drag.Content is DragShortcutWrapper wrapper && wrapper.Shortcut is EquipShortcut shortcut &&
				wrapper.User != null && drag.Origin == this) {
				wrapper.User.Equipment.UnequipAccess(shortcut, wrapper.User);
				if (!wrapper.User.Equipment.IsEquipped(shortcut)) {
					Maki.Audio.GetSoundChannel(this.channel).PlayOneShot(this.removeClip, this.removeVolume);
				}
				return true;
			}
			return false;
		}

		public virtual bool DroppedOnSlot(EquipmentSlot current, IUIBase origin, DragInfo drag) {
			// shortcut.CanEquip checks the slot owner and IsEquipableOn checks that the item fits
			// this slot's settings; both must pass.
			if (this.CanEquip && current != null && current.Available && drag != null &&
				drag.Content is DragShortcutWrapper wrapper && wrapper.Shortcut is EquipShortcut shortcut &&
				shortcut.CanEquip(current.Owner) && shortcut.Setting.IsEquipableOn(current.Settings)) {
				// A drag with no user skips the unequip, and that same user, null or not, is
				// handed to Equip.
				if (wrapper.User != null) {
					wrapper.User.Equipment.UnequipAccess(shortcut, wrapper.User);
				}
				current.Equip(shortcut, wrapper.User);
				// Returns true without checking whether Equip succeeded.
				return true;
			}
			return false;
		}
	}
}
