/*
 * Handles clicks and drag-and-drop on a HUD AI behaviour slot, and holds the settings that control
 * them. Clicked either unequips the slot's behaviour or starts a drag whose DragInfo names this
 * object as its origin. DroppedToWorld later checks that origin, so only drags started here can
 * unequip by being dropped into the world. DroppedOnSlot equips a dragged AI behaviour shortcut
 * after removing it from its previous user. DroppedOnObject unequips the behaviour when the drag
 * is dropped onto a combatant. Each handler returns false when it did not act, so the caller can
 * treat the input as unhandled.
 */
using UnityEngine;
using VeldaRia.ORKFramework.AI;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Implementing IDragOrigin lets this settings object be passed as the origin of the drags it
	/// starts, which DroppedToWorld compares against.
	/// </summary>
	public class HUDAIBehaviourSlotInputSettings : BaseData, VeldaRia.Makinom.UI.IDragOrigin
	{
		[EditorHelp("Unequip Clip", "Select the audio clip that will be played when unequipping the AI behaviour slot through dropping.\nSelect none to not play an audio clip.")]
		[EditorCondition("unequipOnWorldDrop", true)]
		[EditorAutoInit]
		public AssetSource<AudioClip> removeClip;

		[EditorFoldout("Dragging Notification", "Optionally override the default drag notification, display a UI box while dragging, showing the dragged content information.")]
		[EditorEndFoldout()]
		[EditorCondition("ownDragNotification", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public DragNotificationSettings dragNotification;
		
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the cursor is over an AI behaviour slot.")]
		public bool enableTooltip = false;
		
		[EditorHelp("Enable Dragging", "Equipped AI behaviours can be dragged.\nDragging an AI behaviour onto something (e.g. an inventory menu) will unequip it.")]
		public bool enableDrag = false;
		
		/// <summary>
		/// Read through CanEquip, so enabling it makes every DroppedOnSlot call return false.
		/// </summary>
		[EditorHelp("No Drop Equip", "AI behaviours can't be equipped through drag and drop from outside sources (e.g. menu screens).")]
		[EditorSeparator()]
		public bool noDropEquip = false;
		
		/// <summary>
		/// When false, DroppedToWorld returns false for every drag.
		/// </summary>
		[EditorHelp("Unequip On Drop", "Remove the equipped AI behaviour when it's dropped into the game world.")]
		[EditorSeparator()]
		public bool unequipOnWorldDrop = false;
		
		/// <summary>
		/// Sound channel used together with removeVolume to play removeClip after a successful
		/// world-drop unequip.
		/// </summary>
		[EditorHelp("Sound Channel", "Define the sound channel that will be used.\nThe default channel is 0.")]
		[EditorLimit(0, false)]
		public int channel = 0;
		
		[EditorHelp("Volume", "The volume used to play the unequip clip (between 0 and 1).")]
		[EditorEndCondition()]
		[EditorLimit(0.0f, 1.0f)]
		public float removeVolume = 1.0f;

		
		[EditorHelp("Click Use", "Select what happens when clicking on an equipped AI behaviour slot:\n- None: Nothing happens, clicking isn't used.\n- Unequip: Unequips the AI behaviour.\n- Drag: Starts dragging the AI behaviour.")]
		[EditorSeparator()]
		[EditorTitleLabel("Click Use Settings")]
		public AIBehaviourSlotHUDClickUseType clickUseType = AIBehaviourSlotHUDClickUseType.None;
		
		[EditorHelp("Click Count", "Define the number of clicks needed.")]
		[EditorIndent()]
		[EditorLimit(1, false)]
		[EditorCondition("clickUseType",  AIBehaviourSlotHUDClickUseType.None)]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public int clickCount = 2;
		
		[EditorHelp("Own Drag Notification", "Overrides the default drag notification settings defined in 'UI > UI Settings'.\nIf disabled, the default drag notification will be used.")]
		[EditorSeparator()]
		[EditorCondition("enableDrag", true)]
		[EditorCondition("clickUseType",  AIBehaviourSlotHUDClickUseType.Drag)]
		public bool ownDragNotification = false;
		
		public HUDAIBehaviourSlotInputSettings()
		{
		}

		public virtual bool CanEquip
		{
			// Inverse of noDropEquip; DroppedOnSlot checks this property rather than the field, so
			// an override can add its own rule.
			get {return !this.noDropEquip; }
		}

		public virtual bool Clicked(AIBehaviourSlot current, IUIBase origin)
		{
			// Empty, unequipped or blocked slots ignore the click and return false.
			if (current != null && current.Equipped && !current.Blocked)
			{
				if (AIBehaviourSlotHUDClickUseType.Unequip == this.clickUseType)
				{
					current.Unequip();
					// Unequip can leave the behaviour equipped, so Equipped is read again to
					// choose between the fail and accept sounds.
					if (current.Equipped) { Maki.UIBoxes.audio.PlayFail(); }
					else { Maki.UIBoxes.audio.PlayAccept(); }
					// Returns true whether or not the unequip took effect, because a sound has
					// already been played either way.
					return true;
				}
				else if (AIBehaviourSlotHUDClickUseType.Drag == this.clickUseType)
				{
					// The drag content comes from the slot behaviour's GetDrag for the slot owner.
					// Passing this as origin is what later makes DroppedToWorld accept the drop.
					Maki.UI.Drag.StartDrag(new DragInfo(current.AIBehaviour.GetDrag(current.Owner), this, origin, -1, true,
						this.ownDragNotification ? this.dragNotification : null), true);
					return true;
				}
			}
			return false;
		}

		public virtual bool DroppedOnObject(object target, DragInfo drag)
		{
			// The drop only acts when the target converts to a combatant and the dragged content
			// is a shortcut wrapper holding an AI behaviour shortcut.
			Combatant combatant = target.ToCombatant();

			if (combatant != null && drag != null && drag.Content is DragShortcutWrapper)
			{
				DragShortcutWrapper wrapper = (DragShortcutWrapper)drag.Content;
				AIBehaviourShortcut shortcut = wrapper.Shortcut as AIBehaviourShortcut;
				
				if (shortcut != null)
				{
					// Unequips from the wrapper's user, not from the target combatant.
					wrapper.User.AI.UnequipAIBehaviour(shortcut.Setting, true, true);

					// Reports success only when the behaviour is no longer equipped on that user.
					return !wrapper.User.AI.IsAIBehaviourEquipped(shortcut.Setting);
				}
			}
			return false;
		}

		public virtual bool DroppedToWorld(Vector3 position, DragInfo drag)
		{
			if (this.unequipOnWorldDrop && drag != null && drag.Content is DragShortcutWrapper)
			{
				DragShortcutWrapper wrapper = (DragShortcutWrapper)drag.Content;
				AIBehaviourShortcut shortcut = wrapper.Shortcut as AIBehaviourShortcut;

				// drag.Origin == this limits world-drop unequipping to drags this instance started
				// in Clicked; drags from any other origin return false.
				if (shortcut != null && wrapper.User != null && drag.Origin == this)
				{
					wrapper.User.AI.UnequipAIBehaviour(shortcut.Setting, true, true);

					// The remove clip plays only if the unequip took effect, but the method
					// returns true in both cases.
					if (!wrapper.User.AI.IsAIBehaviourEquipped(shortcut.Setting))
					{
						Maki.Audio.GetSoundChannel(this.channel).PlayOneShot(this.removeClip, this.removeVolume);
					}
					return true;
				}
			}
			return false;
		}

		public virtual bool DroppedOnSlot(AIBehaviourSlot current, IUIBase origin, DragInfo drag)
		{
			// Requires equipping to be allowed, an unblocked slot, and shortcut wrapper content.
			if (this.CanEquip && current != null && !current.Blocked && drag != null && drag.Content is DragShortcutWrapper)
			{
				DragShortcutWrapper wrapper = (DragShortcutWrapper)drag.Content;
				AIBehaviourShortcut shortcut = wrapper.Shortcut as AIBehaviourShortcut;
				
				// Accepted if the slot owner can use the shortcut, or if the shortcut already
				// belongs to the slot owner and passes its equip conditions. The second case lets
				// the owner move its own behaviour even when CanUse fails.
				if (shortcut != null &&
					(shortcut.CanUse(current.Owner, false, false) || (wrapper.User == current.Owner && shortcut.Setting.CheckEquipConditions(current.Owner))))
				{
					if (wrapper.User != null)
					{
						// The behaviour is taken off its previous user before Equip, so when the
						// user is the slot owner it is first released from its old place.
						wrapper.User.AI.UnequipAIBehaviour(shortcut.Setting, true, true);
					}
					
					current.Equip(shortcut);
					return true;
				}
			}
			return false;
		}
	}
}
