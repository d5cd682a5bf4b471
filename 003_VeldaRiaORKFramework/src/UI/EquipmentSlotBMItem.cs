/*
 * A battle menu entry for equipment slots, with two roles set by the constructor used. Without a
 * slot it is the top-level equipment command, and accepting it lists the owner's available slots
 * as entries. With a slot, accepting it lists the fitting equipment from the inventory, ordered by
 * the parent's sorter, plus an optional unequip button. The parent supplies the display, sorting
 * and unequip settings both roles use.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
	public class EquipmentSlotBMItem : BMItem
	{
		/// <summary>
		/// Null for the top-level command; set for an entry standing for one slot.
		/// </summary>
		EquipmentSlotSetting equipmentSlot;
		EquipmentBattleMenuItem parent;

		public EquipmentSlotBMItem(UIButtonInputContent content, EquipmentBattleMenuItem parent,
			BattleMenuItem settings)
		{
			this.content = content;
			this.parent = parent;
			this.settings = settings;
		}

		public EquipmentSlotBMItem(UIButtonInputContent content, EquipmentSlotSetting equipmentSlot,
			EquipmentBattleMenuItem parent, BattleMenuItem settings)
		{
			this.content = content;
			this.equipmentSlot = equipmentSlot;
			this.parent = parent;
			this.settings = settings;
		}
		
		public override IContent DescriptionContent
		{
			get
			{
				return equipmentSlot;
			}
		}
		
		public override bool ActiveCheck(Combatant owner)
		{
			bool oldActive = content.IsActive;
			if (equipmentSlot == null)
			{
				// The top-level command needs equipment changes unblocked and either no
				// before-action target, the owner as target, or before-action settings that always
				// allow equipment.
				Combatant target = owner.Battle.BattleMenu.TargetHighlight.BeforeActionTarget;
				content.IsActive = CheckUseConditions(owner) &&
					!owner.Status.Effects.BlockEquipmentChange &&
					(target == null || target == owner ||
					(owner.Battle.BattleMenu.BeforeActionSettings != null &&
					owner.Battle.BattleMenu.BeforeActionSettings.alwaysEquipment));
			}
			else
			{
				EquipmentSlot slot = owner.Equipment.GetSlot(equipmentSlot);
				// An equipped slot stays usable for unequipping even with no fitting gear in the
				// inventory. Blocked or linked slots are only active when their display type is
				// Show (Inactive shows them inactive, Hidden hides them).
				content.IsActive = CheckUseConditions(owner) &&
					!owner.Status.Effects.BlockEquipmentChange &&
					slot.Available && !slot.Locked &&
					(!slot.IsBlocked || parent.blockedSlotDisplay == BlockedSlotDisplayType.Show) &&
					(!slot.IsLinked || parent.linkedSlotDisplay == BlockedSlotDisplayType.Show) &&
					((slot.Equipped && AddUnequip(owner, slot)) ||
					owner.Inventory.Equipment.HasEquipmentForSlot(equipmentSlot));
			}
			return oldActive != content.IsActive;
		}		
		
		protected virtual bool AddUnequip(Combatant owner, EquipmentSlot slot)
		{
			// With no unequip button set there is never an unequip entry. Otherwise any slot
			// qualifies while unequipOnlyAllowed is off; when it is on, an equipped real slot asks
			// CheckAllowUnequip(null) and any other uses its settings' allowUnequip.
			if (!parent.unequipButton.None)
			{
				EquipmentSlot realSlot = (slot != null ? slot.GetRealSlot(owner) : null);
				return (!parent.unequipOnlyAllowed || (realSlot != null && realSlot.Equipped ?
					realSlot.CheckAllowUnequip(null) : realSlot.Settings.allowUnequip));
			}
			return false;
		}
		
		public override bool Accepted(Combatant owner)
		{
			if (owner.Battle.BattleMenu != null)
			{
				BattleMenuMode mode = BattleMenuMode.List;
				List<BMItem> items = new List<BMItem>();
				if (equipmentSlot == null)
				{
					mode = BattleMenuMode.EquipmentSlot;
					List<EquipmentSlot> slots = owner.Equipment.GetAvailableSlots(
						parent.onlyContributing);
					for (int i = 0; i < slots.Count; i++)
					{
						// Slots hidden in their settings are skipped; blocked or linked slots are
						// skipped only when their display type is Hidden, so Show and Inactive
						// still list them and ActiveCheck decides if they are usable.
						if (!slots[i].Settings.hidden &&
							(!slots[i].IsBlocked || BlockedSlotDisplayType.Hidden != parent.blockedSlotDisplay) &&
							(!slots[i].IsLinked || BlockedSlotDisplayType.Hidden != parent.linkedSlotDisplay))
						{
							// The button content comes from the real slot, while the entry keeps
							// the listed slot's settings.
							items.Add(new EquipmentSlotBMItem(
								parent.GetChoiceContent(owner, slots[i].GetRealSlot(owner)),
								slots[i].Settings, parent, settings));
						}
					}
				}
				else
				{
					mode = BattleMenuMode.Equipment;
					List<EquipShortcut> equips = owner.Inventory.Equipment.
						GetByEquipmentSlot(equipmentSlot);
					// Sorts the list in place through ref before the buttons are built, so button
					// order follows the sorter.
					parent.contentSorter.Sort(owner, ref equips);
					for (int i = 0; i < equips.Count; i++)
					{
						items.Add(new EquipmentBMItem(equipmentSlot, equips[i],
							owner.Battle.BattleMenu.Settings.contentLayout.GetContent(equips[i]),
							settings));
					}
					if (AddUnequip(owner,
						owner.Equipment.GetSlot(equipmentSlot)))
					{
						// The unequip button goes at index 0 or at the end; if neither
						// UnequipFirst nor UnequipLast holds, it is not added.
						if (parent.unequipButton.UnequipFirst)
						{
							items.Insert(0, new EquipmentBMItem(equipmentSlot, null,
								parent.unequipButton.GetButton(), settings));
						}
						else if (parent.unequipButton.UnequipLast)
						{
							items.Add(new EquipmentBMItem(equipmentSlot, null,
								parent.unequipButton.GetButton(), settings));
						}
					}
				}
				// Both roles append the back button and show the list from index 0, in
				// EquipmentSlot mode for slots or Equipment mode for gear.
				owner.Battle.BattleMenu.Settings.AddBack(items);
				owner.Battle.BattleMenu.Show(items, 0, mode);
				return true;
			}
			return false;
		}
	}
}
