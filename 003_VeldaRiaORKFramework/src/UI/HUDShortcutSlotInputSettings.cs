using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Settings for select input operations on a shortcut HUD element.
	/// </summary>
	public class HUDShortcutSlotInputSettings : BaseData, Makinom.UI.IDragOrigin
	{
		/// <summary>
		/// Returns true, if this HUD element can assign shortcuts.
		/// </summary>
		public virtual bool CanAssign { get { return !this.noOuterAssign || ShortcutHUDInnerAssignType.None != this.innerAssign; } }

		/// <summary>
		/// Returns true, if the shortcut is an auto target shortcut.
		/// </summary>
		/// <param name="shortcut">Shortcut to check.</param>
		/// <returns>True, if it's a shortcut auto target shortcut.</returns>
		public virtual bool IsAutoTarget(IShortcut shortcut)
		{
			// Auto target only applies to the Use click type; Assign and Drag settings never auto
			// target, whatever useAutoTarget says.
			if (ShortcutHUDClickUseType.Use == this.clickUseType && this.useAutoTarget)
			{
				// With autoTargetOnly, the shortcut's own auto target conditions decide; otherwise
				// every shortcut counts as auto target.
				if (this.autoTargetOnly)
				{
					return ShortcutHelper.HasAutoTargetConditions(shortcut);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Clicked the HUD element.
		/// If returns true, the click is handled.
		/// </summary>
		/// <param name="current">Current shortcut of the HUD element.</param>
		/// <param name="origin">The UI box that initiated the select process.</param>
		/// <returns>True, if handled.</returns>
		public virtual bool Clicked(DragShortcutWrapper current, Makinom.UI.IUIBase origin)
		{
			// All four parts are needed by every branch below; a click on an empty or unbound slot
			// is reported as not handled.
			if (current != null && current.User != null && current.Shortcut != null && current.SlotOrigin != null)
			{
				// Use tries targets in a fixed order: group target, individual target, auto
				// target, then click use. The first that applies ends the click.
				if (ShortcutHUDClickUseType.Use == this.clickUseType)
				{
					if (this.useGroupTarget)
					{
						// The group's selected target wins over the user's own selection, so with
						// both enabled a group target is always tried first.
						Combatant target = current.User.Group.SelectedTargets.GetShortcutTarget(current.User, current.Shortcut);
						if (target != null)
						{
							// A found target ends the click even if using fails, so a failed use
							// never falls through to the next target kind.
							if (current.UseOn(target, true))
							{
								Makinom.Maki.UIBoxes.audio.PlayAccept();
							}
							else
							{
								Makinom.Maki.UIBoxes.audio.PlayFail();
							}
							// Returning true here stops the individual, auto and click use
							// fallbacks from also firing.
							return true;
						}
					}
					if (this.useIndividualTarget)
					{
						// Reached only when group targeting is off or found no target.
						Combatant target = current.User.SelectedTargets.GetShortcutTarget(current.User, current.Shortcut);
						if (target != null)
						{
							if (current.UseOn(target, true))
							{
								Makinom.Maki.UIBoxes.audio.PlayAccept();
							}
							else
							{
								Makinom.Maki.UIBoxes.audio.PlayFail();
							}
							return true;
						}
					}
					// AutoUse runs last in the condition, so it is only attempted while the user
					// can choose or is already choosing an action. If it fails the click falls
					// through to click use and plays no fail sound here.
					if (this.IsAutoTarget(current.Shortcut) && (current.User.Actions.CanChoose || current.User.Actions.IsChoosing) && current.AutoUse())
					{
						Makinom.Maki.UIBoxes.audio.PlayAccept();
						return true;
					}

					// With useClickUse off and no target found, the click stays unhandled and no
					// sound is played.
					if (this.useClickUse)
					{
						// ClickUse may start target selection from origin, as described for
						// useClickUse.
						if ((current.User.Actions.CanChoose || current.User.Actions.IsChoosing) && current.ClickUse(origin))
						{
							Makinom.Maki.UIBoxes.audio.PlayAccept();
						}
						else
						{
							Makinom.Maki.UIBoxes.audio.PlayFail();
						}
						return true;
					}
				}
				else
				{
			 		// The None click type matches neither branch and falls through to return
			 		// false.
			 		if (ShortcutHUDClickUseType.Assign == this.clickUseType)
					{
						// The accept sound plays before the assignment, and Assign always reports
						// the click as handled.
						Makinom.Maki.UIBoxes.audio.PlayAccept();
						// The assign slot's old content must be read before SetShortcut overwrites
						// it below, or the swap would copy the new shortcut back.
						if (this.assignSlotSwap)
						{
							Combatant assignUser;
							IShortcut assignShortcut = this.assignSlot.GetShortcut(current.User, out assignUser);
							// The old content may belong to another combatant, so its owner from
							// GetShortcut is passed along instead of current.User.
							current.SlotOrigin.SetShortcutSlot(assignUser, assignShortcut);
						}
						this.assignSlot.SetShortcut(current.User, current.Shortcut);
						return true;
					}
					else if (ShortcutHUDClickUseType.Drag == this.clickUseType)
					{
						// A null notification makes the drag use the default drag notification.
						Makinom.UI.DragNotificationSettings dragNotification = (this.ownDragNotification == true ? this.dragNotification : null);
						// This settings object is passed as drag origin; DroppedToWorld checks it
						// to only remove shortcuts dragged out of this HUD element.
						Makinom.Maki.UI.Drag.StartDrag(new Makinom.UI.DragInfo(current, this, origin, -1, true, dragNotification), true);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Dragging content is dropped on an object (e.g. a combatant).
		/// </summary>
		/// <param name="target">drop target</param>
		/// <param name="drag">Dragging information.</param>
		/// <returns>True if handled.</returns>
		public virtual bool DroppedOnObject(object target, Makinom.UI.DragInfo drag)
		{
			// Only drops on something that resolves to a combatant are handled; the dragged
			// shortcut is then used on it.
			Combatant combatant = ORKComponentHelper.ToCombatant(target);
			if (combatant != null &&
				drag != null && drag.Content is DragShortcutWrapper)
			{
				return ((DragShortcutWrapper)drag.Content).UseOn(combatant, true);
			}
			return false;
		}

		/// <summary>
		/// Dragging content is dropped to the world.
		/// </summary>
		/// <param name="position">World position.</param>
		/// <param name="drag">Dragging information.</param>
		/// <returns>True if handled.</returns>
		public virtual bool DroppedToWorld(Vector3 position, Makinom.UI.DragInfo drag)
		{
			// A world drop only removes a shortcut that came from a slot of this HUD element;
			// drags from menus or other HUDs return false.
			if (this.removeOnWorldDrop &&
				drag != null && drag.Content is DragShortcutWrapper)
			{
				DragShortcutWrapper dragShortcut = (DragShortcutWrapper)drag.Content;
				if (dragShortcut.User != null && drag.Origin == this && dragShortcut.SlotOrigin != null)
				{
					// The remove sound plays before the list lookup, so it also plays when the
					// slot list isn't found.
					Makinom.Maki.Audio.GetSoundChannel(this.channel).PlayOneShot(this.removeClip, this.removeVolume);
					if (dragShortcut.SlotOrigin.IsGroupShortcut)
					{
						GroupShortcutList slotList = dragShortcut.User.Group.Shortcuts.GetList(dragShortcut.SlotOrigin.ListIndex);
						if (slotList != null)
						{
							// The slot is cleared and the list auto arranged right away, so the
							// other slots can move into the gap.
							slotList[dragShortcut.SlotOrigin.SlotIndex] = null;
							dragShortcut.User.Group.Shortcuts.AutoArrange();
						}
					}
					else
					{
						Combatants.CombatantShortcutList slotList = dragShortcut.User.Shortcuts.GetList(dragShortcut.SlotOrigin.ListIndex);
						if (slotList != null)
						{
							slotList[dragShortcut.SlotOrigin.SlotIndex] = null;
							dragShortcut.User.Shortcuts.AutoArrange();
						}
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Dragging content is dropped on a shortcut slot.
		/// The current value is the slot the drop occured.
		/// </summary>
		/// <param name="current">Current slot.</param>
		/// <param name="origin">The UI box that initiated the select process.</param>
		/// <param name="drag">Dragging information.</param>
		public virtual void DroppedOnSlot(DragShortcutWrapper current, Makinom.UI.IUIBase origin, Makinom.UI.DragInfo drag)
		{
			// Drops are ignored unless outer or inner assigning is allowed and the target is a
			// real slot.
			if (this.CanAssign &&
				current != null &&
				current.SlotOrigin != null &&
				drag != null && drag.Content is DragShortcutWrapper)
			{
				DragShortcutWrapper dragShortcut = (DragShortcutWrapper)drag.Content;
				// No SlotOrigin means the shortcut came from outside a shortcut slot, e.g. a menu;
				// this branch is skipped when outer assign is off.
				if (dragShortcut.SlotOrigin == null && !this.noOuterAssign)
				{
					if (current.SlotOrigin.IsGroupShortcut)
					{
						// Group slots only accept outer content from a combatant of the same
						// group; the user is stored with the shortcut so the slot knows its owner.
						if (current.User.Group == dragShortcut.User.Group)
						{
							GroupShortcutList slotList = current.User.Group.Shortcuts.GetList(current.SlotOrigin.ListIndex);
							if (slotList != null)
							{
								slotList[current.SlotOrigin.SlotIndex] = new GroupShortcutSlot(dragShortcut.User, dragShortcut.Shortcut);
							}
						}
					}
					else if (current.User == dragShortcut.User)
					{
						// Individual slots only accept outer content from the slot's own
						// combatant.
						Combatants.CombatantShortcutList slotList = current.User.Shortcuts.GetList(current.SlotOrigin.ListIndex);
						if (slotList != null)
						{
							slotList[current.SlotOrigin.SlotIndex] = dragShortcut.Shortcut;
						}
					}
				}
				else if (dragShortcut.SlotOrigin != null && (!this.noOuterAssign || drag.Origin == this || drag.Origin == origin) && 
					((dragShortcut.SlotOrigin.IsGroupShortcut && current.User.Group.IsMember(dragShortcut.User)) || current.User == dragShortcut.User) && 
					dragShortcut.Shortcut != null && 
					(current.SlotOrigin.ListIndex != dragShortcut.SlotOrigin.ListIndex || current.SlotOrigin.SlotIndex != dragShortcut.SlotOrigin.SlotIndex))
				{
					// Slot to slot move. The source must be a group slot of a member of this group
					// or belong to the same user, must hold a shortcut and must not be the target
					// slot. With noOuterAssign, only drags from this same HUD element are accepted.
					if (current.SlotOrigin.IsGroupShortcut)
					{
						GroupShortcutList currentShortcutList = current.User.Group.Shortcuts.GetList(current.SlotOrigin.ListIndex);
						if (currentShortcutList != null)
						{
							// A source from another group is always copied; the inner assign type
							// only applies within the same group.
							if (dragShortcut.User.Group != current.User.Group)
							{
								currentShortcutList[current.SlotOrigin.SlotIndex] = new GroupShortcutSlot(dragShortcut.User, dragShortcut.Shortcut);
							}
							else
							{
								if (ShortcutHUDInnerAssignType.Keep == this.innerAssign)
								{
									currentShortcutList[current.SlotOrigin.SlotIndex] = new GroupShortcutSlot(dragShortcut.User, dragShortcut.Shortcut);
								}
								else if (ShortcutHUDInnerAssignType.Remove == this.innerAssign)
								{
									currentShortcutList[current.SlotOrigin.SlotIndex] = new GroupShortcutSlot(dragShortcut.User, dragShortcut.Shortcut);
									if (dragShortcut.SlotOrigin.IsGroupShortcut)
									{
										GroupShortcutList slotList = dragShortcut.User.Group.Shortcuts.GetList(dragShortcut.SlotOrigin.ListIndex);
										if (slotList != null)
										{
											slotList[dragShortcut.SlotOrigin.SlotIndex] = null;
										}
									}
									else
									{
										Combatants.CombatantShortcutList slotList = dragShortcut.User.Shortcuts.GetList(dragShortcut.SlotOrigin.ListIndex);
										if (slotList != null)
										{
											slotList[dragShortcut.SlotOrigin.SlotIndex] = null;
										}
									}
								}
								else if (ShortcutHUDInnerAssignType.Swap == this.innerAssign)
								{
									// The target's old content must be read before the overwrite
									// below, or the swap would write the dragged shortcut back to
									// the source.
									GroupShortcutSlot oldTargetShortcut = currentShortcutList[current.SlotOrigin.SlotIndex];
									currentShortcutList[current.SlotOrigin.SlotIndex] = new GroupShortcutSlot(dragShortcut.User, dragShortcut.Shortcut);
									if (dragShortcut.SlotOrigin.IsGroupShortcut)
									{
										GroupShortcutList slotList = dragShortcut.User.Group.Shortcuts.GetList(dragShortcut.SlotOrigin.ListIndex);
										if (slotList != null)
										{
											slotList[dragShortcut.SlotOrigin.SlotIndex] = oldTargetShortcut;
										}
									}
									else if (oldTargetShortcut != null && dragShortcut.User == oldTargetShortcut.Owner)
									{
										Combatants.CombatantShortcutList slotList = dragShortcut.User.Shortcuts.GetList(dragShortcut.SlotOrigin.ListIndex);
										if (slotList != null)
										{
											slotList[dragShortcut.SlotOrigin.SlotIndex] = oldTargetShortcut.Shortcut;
										}
									}
								}
							}
						}
					}
					else
					{
						Combatants.CombatantShortcutList currentShortcutList = current.User.Shortcuts.GetList(current.SlotOrigin.ListIndex);
						if (currentShortcutList != null)
						{
							// A source from another user is always copied; the inner assign type
							// only applies to the same user.
							if (dragShortcut.User != current.User)
							{
								currentShortcutList[current.SlotOrigin.SlotIndex] = dragShortcut.Shortcut;
							}
							else
							{
								if (ShortcutHUDInnerAssignType.Keep == this.innerAssign)
								{
									currentShortcutList[current.SlotOrigin.SlotIndex] = dragShortcut.Shortcut;
								}
								else if (ShortcutHUDInnerAssignType.Remove == this.innerAssign)
								{
									currentShortcutList[current.SlotOrigin.SlotIndex] = dragShortcut.Shortcut;
									if (dragShortcut.SlotOrigin.IsGroupShortcut)
									{
										GroupShortcutList slotList = dragShortcut.User.Group.Shortcuts.GetList(dragShortcut.SlotOrigin.ListIndex);
										if (slotList != null)
										{
											slotList[dragShortcut.SlotOrigin.SlotIndex] = null;
										}
									}
									else
									{
										Combatants.CombatantShortcutList slotList = dragShortcut.User.Shortcuts.GetList(dragShortcut.SlotOrigin.ListIndex);
										if (slotList != null)
										{
											slotList[dragShortcut.SlotOrigin.SlotIndex] = null;
										}
									}
								}
								else if (ShortcutHUDInnerAssignType.Swap == this.innerAssign)
								{
									IShortcut oldTargetShortcut = currentShortcutList[current.SlotOrigin.SlotIndex];
									currentShortcutList[current.SlotOrigin.SlotIndex] = dragShortcut.Shortcut;
									if (dragShortcut.SlotOrigin.IsGroupShortcut)
									{
										GroupShortcutList slotList = dragShortcut.User.Group.Shortcuts.GetList(dragShortcut.SlotOrigin.ListIndex);
										if (slotList != null)
										{
											// Moving an individual shortcut into a group slot
											// wraps it with the user as owner.
											slotList[dragShortcut.SlotOrigin.SlotIndex] = new GroupShortcutSlot(dragShortcut.User, oldTargetShortcut);
										}
									}
									else
									{
										Combatants.CombatantShortcutList slotList = dragShortcut.User.Shortcuts.GetList(dragShortcut.SlotOrigin.ListIndex);
										if (slotList != null)
										{
											slotList[dragShortcut.SlotOrigin.SlotIndex] = oldTargetShortcut;
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The sound that will be played on remove.
		/// </summary>
		[EditorHelp("Remove Clip", "Select the audio clip that will be played when removing a shortcut through dropping.\nSelect none to not play an audio clip.", "")]
		[EditorCondition("removeOnWorldDrop", true)]
		[EditorAutoInit]
		public Makinom.AssetSource<AudioClip> removeClip;

		/// <summary>
		/// Define the shortcut slot that will be used on a assign click.
		/// </summary>
		[EditorCondition("clickUseType", ShortcutHUDClickUseType.Assign)]
		[EditorAutoInit]
		public ShortcutSlot assignSlot;

		/// <summary>
		/// The drag notification settings used when dragging a shortcut.
		/// </summary>
		[EditorFoldout("Dragging Notification", "Optionally override the default drag notification, display a UI box while dragging, showing the dragged content information.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownDragNotification", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public Makinom.UI.DragNotificationSettings dragNotification;

		/// <summary>
		/// Enables the tooltip mouse over effect for this HUD element.
		/// </summary>
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the cursor is over a shortcut.", "")]
		public bool enableTooltip = false;

		/// <summary>
		/// Assigned shortcuts can be dragged.
		/// Dragging a shortcut onto something (e.g. a combatant) will use it on the target.
		/// </summary>
		[EditorHelp("Enable Dragging", "Assigned shortcuts can be dragged.\nDragging a shortcut onto something (e.g. a combatant) will use it on the target.", "")]
		public bool enableDrag = false;

		/// <summary>
		/// Enables dragging and dropping an item/ability from outside sources (e.g. menu screens or other HUDs).
		/// </summary>
		[EditorHelp("No Outer Assign", "Shortcuts can't be assigned through drag and drop from outside sources (e.g. menu screens or other HUDs).", "")]
		[EditorSeparator]
		public bool noOuterAssign = false;

		/// <summary>
		/// Define how assigned items/abilities from inside this HUD element will be handled.
		/// </summary>
		[EditorHelp("Inner Assign", "Select how assigning a shortcut slot from another shortcut slot will be handled:\n"
			+ "- None: Shortcuts can't be assigned from the same shortcut HUD element.\n"
			+ "- Keep: Both old and new slot will use the shortcut.\n"
			+ "- Remove: The old shortcut slot will be removed, the new assigned.\n"
			+ "- Swap: The old and new shortcut slot will be swapped, i.e. the old will be at the new slot, the new at the old slot.", "")]
		public ShortcutHUDInnerAssignType innerAssign = ShortcutHUDInnerAssignType.Keep;

		/// <summary>
		/// Remove shortcuts that are dropped into the game world.
		/// </summary>
		[EditorHelp("Remove On Drop", "Remove the assigned shortcut when it's dropped into the game world (i.e. not dropped on a combatant to be used).", "")]
		[EditorSeparator]
		public bool removeOnWorldDrop = false;

		/// <summary>
		/// The channel the remove sound will be played at.
		/// </summary>
		[EditorHelp("Sound Channel", "Define the sound channel that will be used.\nThe default channel is 0.", "")]
		[EditorLimit(0)]
		public int channel = 0;

		/// <summary>
		/// The volume the remove sound will be played at.
		/// </summary>
		[EditorHelp("Volume", "The volume used to play the remove clip (between 0 and 1).", "")]
		[EditorEndCondition]
		[EditorLimit(0, 1)]
		public float removeVolume = 1.0f;

		/// <summary>
		/// Sets what will happen, when clicking on the assigned HUD element.
		/// </summary>
		[EditorHelp("Click Use", "Select what happens when clicking on an assigned shortcut:\n"
			+ "- None: Nothing happens, clicking isn't used.\n"
			+ "- Use: Uses the shortcut.\n"
			+ "- Assign: Assigns the shortcut to a defined shortcut slot.\n"
			+ "- Drag: Starts dragging the shortcut.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Click Use Settings")]
		public ShortcutHUDClickUseType clickUseType = ShortcutHUDClickUseType.None;

		/// <summary>
		/// Defines the number of clicks that is needed to trigger the click action.
		/// </summary>
		[EditorHelp("Click Count", "Define the number of clicks needed to use the shortcut.", "")]
		[EditorIndent]
		[EditorLimit(1)]
		[EditorCondition("clickUseType", ShortcutHUDClickUseType.None)]
		[EditorElseCondition]
		[EditorEndCondition]
		public int clickCount = 2;

		/// <summary>
		/// Used to enable group targets for the use click, if possible.
		/// </summary>
		[EditorHelp("Use Group Target", "The shortcut will be used on a group target (if possible).", "")]
		[EditorCondition("clickUseType", ShortcutHUDClickUseType.Use)]
		[EditorDefaultValue(false)]
		public bool useGroupTarget = false;

		/// <summary>
		/// Used to enable individual targets for the use click, if possible.
		/// </summary>
		[EditorHelp("Use Individual Target", "The shortcut will be used on an individual target (if possible).", "")]
		[EditorDefaultValue(false)]
		public bool useIndividualTarget = false;

		/// <summary>
		/// Used to enable auto target mode for the use click.
		/// </summary>
		[EditorHelp("Use Auto Target", "The shortcut will be used on an automatically selected target.\n"
			+ "Abilities and items use their 'Auto Target' settings, the nearest target or a random target in range.\n"
			+ "Equipment will be equipped on the combatant of the shortcut slots.", "")]
		public bool useAutoTarget = false;

		/// <summary>
		/// If enabled, auto target usage is only done, when the shortcuts have enabled 'Use Auto Target'.
		/// </summary>
		[EditorHelp("Auto Target Only", "Only use auto target for abilities/items that have 'Use Auto Target' enabled in their settings.", "")]
		[EditorIndent]
		[EditorCondition("useAutoTarget", true)]
		[EditorEndCondition]
		public bool autoTargetOnly = false;

		/// <summary>
		/// Used to enabled the use of the use click.
		/// </summary>
		[EditorHelp("Use Click Use", "The shortcut will be used when clicking on it.\n"
			+ "For items and abilities this will trigger the target selection if no group/individual/auto target is used or found.\n"
			+ "Items/abilities with target 'Self' will be used on self without target selection.\n"
			+ "Equipment will be equipped on the user.", "")]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool useClickUse = false;

		/// <summary>
		/// Used to enabled the swap of the assign slot and this HUD element.
		/// </summary>
		[EditorHelp("Swap Shortcut", "Swap the clicked shortcut with the shortcut of the assigned slot.", "")]
		[EditorEndCondition]
		public bool assignSlotSwap = false;

		/// <summary>
		/// If enabled, a own drag notification will be used.
		/// </summary>
		[EditorHelp("Own Drag Notification", "Overrides the default drag notification settings defined in 'UI > UI Settings'.\nIf disabled, the default drag notification will be used.")]
		[EditorSeparator]
		[EditorCondition("enableDrag", true)]
		[EditorCondition("clickUseType", ShortcutHUDClickUseType.Drag)]
		public bool ownDragNotification = false;
	}
}
