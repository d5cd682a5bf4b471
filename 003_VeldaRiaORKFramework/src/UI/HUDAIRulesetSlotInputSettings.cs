/*
 * Holds the input options for an AI ruleset slot shown in a HUD and turns clicks and drag-and-drop
 * events into equip and unequip calls on combatants' AI. Clicked either unequips the slot's
 * ruleset or starts a drag whose origin is this instance, and the drop handlers later receive that
 * DragInfo. DroppedToWorld only acts on drags whose origin is this same instance, so a world drop
 * unequips only rulesets dragged out of slots using these settings. DroppedOnSlot equips a dragged
 * AI ruleset shortcut into a slot, first removing it from the combatant it came from. Each handler
 * returns true when it handled the event and false otherwise.
 */
using VeldaRia.ORKFramework.AI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	public class HUDAIRulesetSlotInputSettings : BaseData, IDragOrigin {
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the cursor is over an AI ruleset slot.", "")]
		public bool enableTooltip = false;
		/// <summary>
		/// Played on the chosen channel at removeVolume, and only by DroppedToWorld after the
		/// ruleset is confirmed gone from its user.
		/// </summary>
		[EditorHelp("Unequip Clip", "Select the audio clip that will be played when unequipping the AI ruleset slot through dropping.\n"+
		            "Select none to not play an audio clip.", "")]
		[EditorCondition("unequipOnWorldDrop", true)]
		[EditorAutoInit]
		public AssetSource<AudioClip> removeClip;

		/// <summary>
		/// Clicked passes this into the DragInfo only while ownDragNotification is on; otherwise it
		/// passes null, so the default notification is used.
		/// </summary>
		[EditorFoldout("Dragging Notification", "Optionally override the default drag notification, display a UI box while dragging, showing the dragged content information.", "")]
		[EditorEndFoldout()]
		[EditorCondition("ownDragNotification", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public DragNotificationSettings dragNotification;

		[EditorHelp("Enable Dragging", "Equipped AI rulesets can be dragged.\n"+
		            "Dragging an AI ruleset onto something (e.g. an inventory menu) will unequip it.", "")]
		public bool enableDrag = false;
		/// <summary>
		/// Read through CanEquip, so DroppedOnSlot refuses every drop while this is set; clicking
		/// and dragging out still work.
		/// </summary>
		[EditorHelp("No Drop Equip", "AI rulesets can't be equipped through drag and drop from outside sources (e.g. menu screens).", "")]
		[EditorSeparator()]
		public bool noDropEquip = false;
		/// <summary>
		/// Gate for DroppedToWorld: when false, world drops do nothing and return false.
		/// </summary>
		[EditorHelp("Unequip On Drop", "Remove the equipped AI ruleset when it's dropped into the game world.", "")]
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
		[EditorHelp("Click Use", "Select what happens when clicking on an equipped AI ruleset slot:\n" +
       		"- None: Nothing happens, clicking isn't used.\n" +
			"- Unequip: Unequips the AI ruleset.\n" +
			"- Drag: Starts dragging the AI ruleset.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Click Use Settings")]
		public AIRulesetSlotHUDClickUseType clickUseType = AIRulesetSlotHUDClickUseType.None;
		/// <summary>
		/// Limited to at least 1 in the editor and shown only when click use isn't None.
		/// </summary>
		[EditorHelp("Click Count", "Define the number of clicks needed.", "")]
		[EditorIndent()]
		[EditorLimit(1)]
		[EditorCondition("clickUseType", AIRulesetSlotHUDClickUseType.None)]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public int clickCount = 2;
		[EditorHelp("Own Drag Notification", "Overrides the default drag notification settings defined in 'UI > UI Settings'.\n"+
		            "If disabled, the default drag notification will be used.")]
		[EditorSeparator()]
		[EditorCondition("enableDrag", true)]
		[EditorCondition("clickUseType", AIRulesetSlotHUDClickUseType.Drag)]
		public bool ownDragNotification = false;


		/// <summary>
		/// Virtual so a subclass can add its own equip rules; DroppedOnSlot checks it before
		/// anything else.
		/// </summary>
		public virtual bool CanEquip {
			get {
				return !this.noDropEquip;
			}
		}

		/// <summary>
		/// Only an equipped, non-blocked slot reacts. In Unequip mode it returns true even when the
		/// ruleset stays equipped, so the click counts as handled and the fail sound tells the
		/// player it didn't work.
		/// </summary>
		public virtual bool Clicked(AIRulesetSlot current, IUIBase origin) {
			if (current != null && current.Equipped && !current.Blocked) {
				if (AIRulesetSlotHUDClickUseType.Unequip == this.clickUseType) {
					current.Unequip();
					// Equipped is read again after Unequip to learn whether the removal actually
					// happened.
					if (current.Equipped) {
						Maki.UIBoxes.audio.PlayFail();
					}
					else {
						Maki.UIBoxes.audio.PlayAccept();
					}
					return true;
				}
				else if (AIRulesetSlotHUDClickUseType.Drag == this.clickUseType) {
					// Recording this instance as the drag origin is what lets DroppedToWorld
					// accept the drag later.
					Maki.UI.Drag.StartDrag(new DragInfo(current.AIRuleset.GetDrag(current.Owner), this, origin, -1, true,
						this.ownDragNotification ? this.dragNotification : null), true);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Unequips a dragged AI ruleset from the combatant it was dragged from when it lands on
		/// anything that resolves to a combatant; the result reports whether the ruleset is really
		/// gone.
		/// </summary>
		public virtual bool DroppedOnObject(object target, DragInfo drag) {
            // A 'var' pattern always matches, so the null check after it is what rejects targets
            // that aren't combatants.
            if (ORKComponentHelper.ToCombatant(target) is var combatant &&
				combatant != null && drag != null && drag.Content is DragShortcutWrapper wrapper &&
				wrapper.Shortcut is AIRulesetShortcut shortcut) {
				wrapper.User.AI.UnequipAIRuleset(shortcut.Setting);
				return !wrapper.User.AI.IsAIRulesetEquipped(shortcut.Setting);
			}
			return false;
		}

		/// <summary>
		/// Returns true once a matching drag is handled, even if the ruleset stayed equipped; the
		/// clip only plays on an actual removal.
		/// </summary>
		public virtual bool DroppedToWorld(Vector3 position, DragInfo drag) {
			if (this.unequipOnWorldDrop && drag != null &&
				drag.Content is DragShortcutWrapper wrapper && wrapper.Shortcut is AIRulesetShortcut shortcut &&
				wrapper.User != null && drag.Origin == this) {
				wrapper.User.AI.UnequipAIRuleset(shortcut.Setting);
				if (!wrapper.User.AI.IsAIRulesetEquipped(shortcut.Setting)) {
					Maki.Audio.GetSoundChannel(this.channel).PlayOneShot(this.removeClip, this.removeVolume);
				}
				return true;
			}
			return false;
		}

		public virtual bool DroppedOnSlot(AIRulesetSlot current, IUIBase origin, DragInfo drag) {
			// Because && binds tighter than ||, the shortcut passes if the slot owner can use it,
			// or if it comes from the owner itself and the owner meets its equip conditions.
			if (this.CanEquip && current != null && !current.Blocked && drag != null &&
				drag.Content is DragShortcutWrapper wrapper && wrapper.Shortcut is AIRulesetShortcut shortcut &&
				(shortcut.CanUse(current.Owner, false, false) || wrapper.User == current.Owner &&
					shortcut.Setting.CheckEquipConditions(current.Owner))) {
				// The ruleset leaves its source combatant before being equipped here; a drag with
				// no user skips this step.
				if (wrapper.User != null) {
					wrapper.User.AI.UnequipAIRuleset(shortcut.Setting);
				}
				current.Equip(shortcut);
				return true;
			}
			return false;
		}
	}
}
