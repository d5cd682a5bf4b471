using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// Combatant equipment: the equipment slots of a combatant (one for each equipment slot setting),
	/// their availability, locks and the equipment equipped on them, with its bonuses and effects.
	/// </summary>
	public class CombatantEquipment
	{
		/// <summary>
		/// The owner.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// The equipment slots, indexed by the equipment slot setting's ID.
		/// </summary>
		protected EquipmentSlot[] slots = new EquipmentSlot[0];

		/// <summary>
		/// The slots added by schematics (available regardless of the classes).
		/// </summary>
		protected List<EquipmentSlotSetting> addedSlots = new List<EquipmentSlotSetting>();

		/// <summary>
		/// The slots blocked by schematics (never available).
		/// </summary>
		protected List<EquipmentSlotSetting> blockedSlots = new List<EquipmentSlotSetting>();

		/// <summary>
		/// The slots hidden from equipment viewers.
		/// </summary>
		protected List<EquipmentSlotSetting> blockedViewers = new List<EquipmentSlotSetting>();

		/// <summary>
		/// Creates the equipment handler of the combatant.
		/// </summary>
		/// <param name="owner">The combatant.</param>
		public CombatantEquipment(Combatant owner)
		{
			this.owner = owner;
			this.slots = new EquipmentSlot[ORK.EquipmentSlots.Count];
			for (int i = 0; i < this.slots.Length; i++)
			{
				this.slots[i] = new EquipmentSlot(owner, ORK.EquipmentSlots.Get(i));
			}
		}

		#region Slots
		/// <summary>
		/// Gets the slot with the ID.
		/// </summary>
		/// <param name="index">The slot ID.</param>
		public virtual EquipmentSlot this[int index]
		{
			get { return this.slots[index]; }
		}

		/// <summary>
		/// Gets or sets all slots (e.g. preview slots temporarily replace them while bonuses are previewed).
		/// </summary>
		public virtual EquipmentSlot[] Slots
		{
			get { return this.slots; }
			set { this.slots = value; }
		}

		/// <summary>
		/// True if equipment changed since the last collected change event.
		/// </summary>
		public virtual bool HasCollectedChange
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the available equipment of the combatant (its own, or its class's).
		/// </summary>
		public virtual AvailableEquipment Settings
		{
			get
			{
				if (this.owner.Setting.replaceClassEquipment || this.owner.Class.Current == null)
				{
					return this.owner.Setting.availableEquipment.Get();
				}
				return this.owner.Class.Current.Settings.availableEquipment.Get();
			}
		}

		/// <summary>
		/// Gets the slot of the setting.
		/// </summary>
		/// <param name="setting">The slot setting.</param>
		public virtual EquipmentSlot GetSlot(EquipmentSlotSetting setting)
		{
			return setting != null && setting.ID >= 0 && setting.ID < this.slots.Length ? this.slots[setting.ID] : null;
		}

		/// <summary>
		/// Gets the slot of the setting, or the slot blocking or linking it.
		/// </summary>
		/// <param name="setting">The slot setting.</param>
		/// <param name="checkBlockingSlot">True, if the blocking or linking slot is returned.</param>
		public virtual EquipmentSlot GetRealSlot(EquipmentSlotSetting setting, bool checkBlockingSlot)
		{
			EquipmentSlot slot = this.GetSlot(setting);
			return slot != null && checkBlockingSlot ? slot.GetRealSlot(this.slots) : slot;
		}

		/// <summary>
		/// Gets the available slots.
		/// </summary>
		/// <param name="contributing">Yes: only slots contributing to the status, No: only slots not contributing, Ignore: all slots.</param>
		public virtual List<EquipmentSlot> GetAvailableSlots(Consider contributing)
		{
			List<EquipmentSlot> list = new List<EquipmentSlot>();
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Available && this.slots[i].CheckContributing(contributing))
				{
					list.Add(this.slots[i]);
				}
			}
			return list;
		}

		/// <summary>
		/// Updates the availability of the slots (classes, added and blocked slots); equipment on slots that
		/// are no longer available is unequipped.
		/// </summary>
		/// <param name="unequip">True, if equipment on unavailable slots is unequipped.</param>
		public virtual void CheckAvailableSlots(bool unequip)
		{
			bool[] slotStatus = new bool[this.slots.Length];
			if (this.owner.Setting.replaceClassEquipment || this.owner.Class.Current == null)
			{
				this.owner.Setting.availableEquipment.Get().CheckAvailableSlots(ref slotStatus);
			}
			this.owner.Class.CheckAvailableEquipmentSlots(ref slotStatus);
			for (int i = 0; i < this.slots.Length; i++)
			{
				bool available = (slotStatus[i] || this.addedSlots.Contains(this.slots[i].Settings)) &&
					!this.blockedSlots.Contains(this.slots[i].Settings);
				if (!available && unequip && this.slots[i].Equipped)
				{
					this.UnequipAccess(this.slots[i].Settings, this.owner, true, false);
				}
				this.slots[i].Available = available;
				this.slots[i].DisplayViewer = !this.blockedViewers.Contains(this.slots[i].Settings);
			}
		}

		/// <summary>
		/// Makes a slot available.
		/// </summary>
		/// <param name="setting">The slot setting.</param>
		public virtual void AddEquipmentSlot(EquipmentSlotSetting setting)
		{
			if (!this.addedSlots.Contains(setting))
			{
				this.addedSlots.Add(setting);
				this.CheckAvailableSlots(true);
			}
		}

		/// <summary>
		/// Removes an added slot.
		/// </summary>
		/// <param name="setting">The slot setting.</param>
		public virtual void RemoveEquipmentSlot(EquipmentSlotSetting setting)
		{
			if (this.addedSlots.Remove(setting))
			{
				this.CheckAvailableSlots(true);
			}
		}

		/// <summary>
		/// Blocks a slot (it's not available).
		/// </summary>
		/// <param name="setting">The slot setting.</param>
		public virtual void AddBlockedEquipmentSlot(EquipmentSlotSetting setting)
		{
			if (!this.blockedSlots.Contains(setting))
			{
				this.blockedSlots.Add(setting);
				this.CheckAvailableSlots(true);
			}
		}

		/// <summary>
		/// Removes a slot's block.
		/// </summary>
		/// <param name="setting">The slot setting.</param>
		public virtual void RemoveBlockedEquipmentSlot(EquipmentSlotSetting setting)
		{
			if (this.blockedSlots.Remove(setting))
			{
				this.CheckAvailableSlots(true);
			}
		}

		/// <summary>
		/// Hides a slot from equipment viewers.
		/// </summary>
		/// <param name="setting">The slot setting.</param>
		public virtual void AddBlockedViewer(EquipmentSlotSetting setting)
		{
			if (!this.blockedViewers.Contains(setting))
			{
				this.blockedViewers.Add(setting);
				this.CheckAvailableSlots(false);
			}
		}

		/// <summary>
		/// Shows a slot in equipment viewers again.
		/// </summary>
		/// <param name="setting">The slot setting.</param>
		public virtual void RemoveBlockedViewer(EquipmentSlotSetting setting)
		{
			if (this.blockedViewers.Remove(setting))
			{
				this.CheckAvailableSlots(false);
			}
		}

		/// <summary>
		/// True if the slot is locked (its equipment can't change).
		/// </summary>
		/// <param name="setting">The slot setting.</param>
		public virtual bool IsSlotLocked(EquipmentSlotSetting setting)
		{
			EquipmentSlot slot = this.GetSlot(setting);
			return slot != null && slot.Locked;
		}

		/// <summary>
		/// Locks or unlocks all slots.
		/// </summary>
		/// <param name="doLock">True to lock.</param>
		public virtual void LockAll(bool doLock)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				this.slots[i].Locked = doLock;
			}
			this.FireChanged();
		}
		#endregion

		#region Equip and unequip
		/// <summary>
		/// Equips an equipment on a slot (null for the first available slot it can be equipped on).
		/// Multi slot equipment links the other slots of its slot set, block slots are blocked; what was
		/// equipped there is returned to the inventory.
		/// </summary>
		/// <param name="setting">The slot, null for the first matching slot.</param>
		/// <param name="equip">The equipment.</param>
		/// <param name="fromInventory">The combatant whose inventory holds the equipment, null if not from an inventory.</param>
		/// <param name="user">The combatant receiving unequipped equipment.</param>
		/// <param name="ignoreLock">True, if locked slots can be changed.</param>
		/// <returns>True, if it was equipped.</returns>
		public virtual bool EquipAccess(EquipmentSlotSetting setting, EquipShortcut equip, Combatant fromInventory, Combatant user, bool ignoreLock = false)
		{
			if (equip == null || this.owner.Status.Effects.BlockEquipmentChange || !equip.CanEquip(this.owner) ||
				!this.Settings.IsEquipable(equip.Setting))
			{
				return false;
			}
			EquipableOn slotSet = null;
			int slotSetIndex = 0;
			EquipmentSlot slot = null;
			if (setting != null)
			{
				slot = this.GetSlot(setting);
				if (slot == null || !slot.Available || (slot.Locked && !ignoreLock) ||
					!equip.Setting.IsEquipableOn(setting, this.owner, out slotSet, ref slotSetIndex))
				{
					return false;
				}
			}
			else
			{
				for (int i = 0; i < this.slots.Length; i++)
				{
					if (this.slots[i].Available && (!this.slots[i].Locked || ignoreLock) &&
						equip.Setting.IsEquipableOn(this.slots[i].Settings, this.owner, out slotSet, ref slotSetIndex) &&
						(slot == null || (!this.slots[i].Equipped && slot.Equipped)))
					{
						slot = this.slots[i];
					}
				}
				if (slot == null)
				{
					return false;
				}
				equip.Setting.IsEquipableOn(slot.Settings, this.owner, out slotSet, ref slotSetIndex);
			}
			if (fromInventory != null)
			{
				if (!fromInventory.Inventory.Equipment.Contains(equip.Setting))
				{
					return false;
				}
				fromInventory.Inventory.Equipment.Remove(equip, 1, false, false);
			}
			Combatant toInventory = user != null ? user : this.owner;
			this.UnequipAccess(slot.Settings, toInventory, true, ignoreLock);
			if (slotSet != null)
			{
				if (EquipType.Multi == slotSet.equipType)
				{
					for (int i = 0; i < slotSet.equipSlot.Length; i++)
					{
						EquipmentSlot linked = slotSet.equipSlot[i].StoredAsset != null ? this.GetSlot(slotSet.equipSlot[i].StoredAsset.Settings) : null;
						if (linked != null && linked != slot)
						{
							this.UnequipAccess(linked.Settings, toInventory, true, ignoreLock);
							linked.LinkedSlotID = slot.Settings.ID;
						}
					}
				}
				for (int i = 0; i < slotSet.blockSlot.Length; i++)
				{
					EquipmentSlot blocked = slotSet.blockSlot[i].StoredAsset != null ? this.GetSlot(slotSet.blockSlot[i].StoredAsset.Settings) : null;
					if (blocked != null && blocked != slot)
					{
						this.UnequipAccess(blocked.Settings, toInventory, true, ignoreLock);
						blocked.BlockedBySlotID = slot.Settings.ID;
					}
				}
			}
			slot.Equipment = equip;
			slot.SlotSetIndex = slotSetIndex;
			equip.Equipped(this.owner);
			this.owner.Abilities.ResetEquipmentAbilities();
			this.owner.Events.FireEquipmentSlotChanged(slot);
			this.FireChanged();
			return true;
		}

		/// <summary>
		/// Unequips the equipment of a slot (e.g. by a schematic; equipment that can't be unequipped is unequipped as well).
		/// </summary>
		/// <param name="setting">The slot.</param>
		/// <param name="toInventory">The combatant receiving the equipment, null to drop it.</param>
		/// <returns>True, if it was unequipped.</returns>
		public virtual bool UnequipAccess(EquipmentSlotSetting setting, Combatant toInventory)
		{
			return this.UnequipAccess(setting, toInventory, false, false);
		}

		/// <summary>
		/// Unequips the equipment of a slot (and frees the slots it links or blocks).
		/// </summary>
		/// <param name="setting">The slot.</param>
		/// <param name="toInventory">The combatant receiving the equipment, null to drop it.</param>
		/// <param name="checkAllowUnequip">True, if equipment that can't be unequipped stays.</param>
		/// <param name="ignoreLock">True, if locked slots can be changed.</param>
		/// <returns>True, if it was unequipped.</returns>
		public virtual bool UnequipAccess(EquipmentSlotSetting setting, Combatant toInventory, bool checkAllowUnequip, bool ignoreLock = false)
		{
			EquipmentSlot slot = this.GetSlot(setting);
			if (slot != null && (slot.IsBlocked || slot.IsLinked))
			{
				slot = this.slots[slot.IsBlocked ? slot.BlockedBySlotID : slot.LinkedSlotID];
			}
			if (slot == null || !slot.Equipped || (slot.Locked && !ignoreLock) ||
				(checkAllowUnequip && !this.CanUnequip(slot.Equipment)))
			{
				return false;
			}
			EquipShortcut equip = slot.Equipment;
			int id = slot.Settings.ID;
			slot.Equipment = null;
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].BlockedBySlotID == id || this.slots[i].LinkedSlotID == id)
				{
					this.slots[i].Equipment = null;
				}
			}
			equip.Unequipped(this.owner);
			if (toInventory != null)
			{
				toInventory.Inventory.Equipment.Add(equip, false, false, false);
			}
			this.owner.Abilities.ResetEquipmentAbilities();
			this.owner.Events.FireEquipmentSlotChanged(slot);
			this.FireChanged();
			return true;
		}

		/// <summary>
		/// Unequips an equipment from the slot it's equipped on.
		/// </summary>
		/// <param name="equip">The equipment.</param>
		/// <param name="toInventory">The combatant receiving the equipment, null to drop it.</param>
		/// <returns>True, if it was unequipped.</returns>
		public virtual bool UnequipAccess(EquipShortcut equip, Combatant toInventory)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipment == equip)
				{
					return this.UnequipAccess(this.slots[i].Settings, toInventory, false, true);
				}
			}
			return false;
		}

		/// <summary>
		/// Unequips all equipment.
		/// </summary>
		/// <param name="toInventory">The combatant receiving the equipment.</param>
		public virtual void UnequipAllAccess(Combatant toInventory)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped)
				{
					this.UnequipAccess(this.slots[i].Settings, toInventory, true, false);
				}
			}
		}

		/// <summary>
		/// True if the equipment can be unequipped (not locked, equipment changes not blocked).
		/// </summary>
		/// <param name="equip">The equipment.</param>
		public virtual bool CanUnequip(EquipShortcut equip)
		{
			return equip != null && !this.owner.Status.Effects.BlockEquipmentChange &&
				(equip.EquippedOn == null || !equip.EquippedOn.Locked);
		}

		/// <summary>
		/// Gets copies of the slots with an equipment equipped on a slot (for status previews).
		/// </summary>
		/// <param name="setting">The slot, null for the first slot the equipment fits.</param>
		/// <param name="equip">The equipment, null to unequip the slot.</param>
		public virtual EquipmentSlot[] GetFakeEquip(EquipmentSlotSetting setting, EquipShortcut equip)
		{
			EquipmentSlot[] fake = new EquipmentSlot[this.slots.Length];
			for (int i = 0; i < fake.Length; i++)
			{
				fake[i] = this.slots[i].GetCopy();
			}
			EquipableOn slotSet = null;
			int slotSetIndex = 0;
			EquipmentSlot slot = null;
			if (setting != null)
			{
				slot = fake[setting.ID];
			}
			else if (equip != null)
			{
				for (int i = 0; i < fake.Length && slot == null; i++)
				{
					if (fake[i].Available && equip.Setting.IsEquipableOn(fake[i].Settings, this.owner, out slotSet, ref slotSetIndex))
					{
						slot = fake[i];
					}
				}
			}
			if (slot != null)
			{
				EquipmentSlot real = slot.GetRealSlot(fake);
				real.Equipment = null;
				if (equip != null)
				{
					if (equip.EquippedOn != null && equip.EquippedOn.Owner == this.owner)
					{
						fake[equip.EquippedOn.Settings.ID].Equipment = null;
					}
					slot.Equipment = equip;
				}
			}
			return fake;
		}
		#endregion

		#region Checks and lists
		/// <summary>
		/// True if the equipment is equipped.
		/// </summary>
		/// <param name="equip">The equipment.</param>
		public virtual bool IsEquipped(EquipShortcut equip)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].IsEquipped(equip))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True if an equipment (any for null) with a level passing the check is equipped (on the slot, any for null).
		/// </summary>
		/// <param name="equipment">The equipment, null for any.</param>
		/// <param name="levelCheck">The level check.</param>
		/// <param name="setting">The slot, null for any.</param>
		public virtual bool IsEquipped(Equipment equipment, LevelValueCheck levelCheck, EquipmentSlotSetting setting)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped && (setting == null || this.slots[i].Settings == setting) &&
					(equipment == null || this.slots[i].Equipment.Setting == equipment) &&
					(levelCheck == null || levelCheck.Check(this.slots[i].Equipment.Level)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True if nothing is equipped (on the slot, any slot for null).
		/// </summary>
		/// <param name="setting">The slot, null for all slots.</param>
		public virtual bool IsUnequipped(EquipmentSlotSetting setting)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if ((setting == null || this.slots[i].Settings == setting) && this.slots[i].Equipped)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// True if equipment of the item type is equipped.
		/// </summary>
		/// <param name="checkParent">True, if parent types count.</param>
		/// <param name="type">The item type.</param>
		/// <param name="setting">The slot, null for any.</param>
		public virtual bool IsTypeEquipped(bool checkParent, ItemType type, EquipmentSlotSetting setting)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped && (setting == null || this.slots[i].Settings == setting) &&
					this.slots[i].Equipment.IsItemType(type, checkParent))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the equipped equipment with the GUID, null if none.
		/// </summary>
		/// <param name="guid">The GUID.</param>
		public virtual EquipShortcut Get(string guid)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped && this.slots[i].Equipment.GUID == guid)
				{
					return this.slots[i].Equipment;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the equipped equipment of the item type (all for null) to the list.
		/// </summary>
		/// <param name="type">The item type, null for all.</param>
		/// <param name="checkParent">True, if sub types count.</param>
		/// <param name="list">The list.</param>
		public virtual void GetByItemType(ItemType type, bool checkParent, ref List<EquipShortcut> list)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped && (type == null || this.slots[i].Equipment.IsItemType(type, checkParent)) &&
					!list.Contains(this.slots[i].Equipment))
				{
					list.Add(this.slots[i].Equipment);
				}
			}
		}

		/// <summary>
		/// Adds the item types of the equipped equipment to the list.
		/// </summary>
		/// <param name="list">The list.</param>
		public virtual void GetItemTypes(List<ItemType> list)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped)
				{
					this.slots[i].Equipment.GetItemType(list);
				}
			}
		}

		/// <summary>
		/// Adds the sellable equipped equipment of the item types to the list (e.g. of a shop).
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="types">The item types, all for null or empty.</param>
		/// <param name="checkParent">True, if sub types count.</param>
		public virtual void GetSellable(ref List<ShopWrapperShortcut> list, List<ItemType> types, bool checkParent)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped && this.slots[i].Equipment.Sellable &&
					!CombatantEquipment.ContainsShortcut(list, this.slots[i].Equipment))
				{
					bool typeMatch = types == null || types.Count == 0;
					for (int j = 0; !typeMatch && j < types.Count; j++)
					{
						typeMatch = this.slots[i].Equipment.IsItemType(types[j], checkParent);
					}
					if (typeMatch)
					{
						list.Add(new ShopWrapperShortcut(this.slots[i].Equipment, null));
					}
				}
			}
		}

		/// <summary>
		/// True if the list wraps the shortcut.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="shortcut">The shortcut.</param>
		public static bool ContainsShortcut(List<ShopWrapperShortcut> list, IPriceShortcut shortcut)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Shortcut == shortcut)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the inventory space the equipped equipment occupies.
		/// </summary>
		public virtual float GetEquippedSpace()
		{
			float space = 0;
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped)
				{
					space += this.slots[i].Equipment.GetOccupiedSpace(1);
				}
			}
			return space;
		}

		/// <summary>
		/// Fires the equipment changed events and marks the status for recalculation.
		/// </summary>
		public virtual void FireChanged()
		{
			this.HasCollectedChange = true;
			this.owner.Status.MarkResetStatus();
			this.owner.Events.FireEquipmentChanged();
		}
		#endregion

		#region Bonuses and effects
		/// <summary>
		/// Adds the bonuses of the equipment on contributing slots.
		/// </summary>
		/// <param name="info">The bonus information.</param>
		public virtual void GetStatusBonus(ref StatusPreviewInformation info)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped && this.slots[i].Contribute)
				{
					this.slots[i].Equipment.GetStatusBonus(ref info);
				}
			}
		}

		/// <summary>
		/// Sets the start effects of the equipped equipment.
		/// </summary>
		public virtual void SetStartEffects()
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped)
				{
					this.slots[i].Equipment.SetStartEffects(this.owner);
				}
			}
		}

		/// <summary>
		/// True if no equipped equipment prevents the effect.
		/// </summary>
		/// <param name="effect">The status effect.</param>
		public virtual bool CanApplyEffect(StatusEffectSetting effect)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped && !this.slots[i].Equipment.CanApplyEffect(this.owner, effect))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// True if no equipped equipment prevents removing the effect.
		/// </summary>
		/// <param name="effect">The status effect.</param>
		public virtual bool CanRemoveEffect(StatusEffectSetting effect)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped && !this.slots[i].Equipment.CanRemoveEffect(this.owner, effect))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Uses the attack effects of the equipped equipment on the target.
		/// </summary>
		public virtual void UseAttackEffects(Combatant target, bool isBlocked, bool isCritical)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped)
				{
					this.slots[i].Equipment.UseAttackEffects(this.owner, target, isBlocked, isCritical);
				}
			}
		}

		/// <summary>
		/// Uses the defence effects of the equipped equipment on the attacker.
		/// </summary>
		public virtual void UseDefenceEffects(Combatant target, bool isBlocked, bool isCritical)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped)
				{
					this.slots[i].Equipment.UseDefenceEffects(this.owner, target, isBlocked, isCritical);
				}
			}
		}

		/// <summary>
		/// Lets the equipped equipment replace an effect.
		/// </summary>
		/// <param name="effect">The status effect, replaced by the replacement.</param>
		/// <returns>True, if it was replaced.</returns>
		public virtual bool CheckEffectReplacement(ref StatusEffectSetting effect)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped && this.slots[i].Equipment.CheckEffectReplacement(this.owner, ref effect))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True if an equipped equipment blocks attack changes.
		/// </summary>
		public virtual bool IsAttackChangesBlocked()
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped && this.slots[i].Equipment.IsAttackChangesBlocked(this.owner))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True if an equipped equipment blocks the ability's changes.
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual bool IsAbilityChangesBlocked(AbilityShortcut ability)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped && this.slots[i].Equipment.IsAbilityChangesBlocked(this.owner, ability))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True if an equipped equipment blocks the item's changes.
		/// </summary>
		/// <param name="item">The item.</param>
		public virtual bool IsItemChangesBlocked(ItemShortcut item)
		{
			for (int i = 0; i < this.slots.Length; i++)
			{
				if (this.slots[i].Equipped && this.slots[i].Equipment.IsItemChangesBlocked(this.owner, item))
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Save game
		/// <summary>
		/// Saves the equipped equipment.
		/// </summary>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			DataObject[] slotData = new DataObject[this.slots.Length];
			for (int i = 0; i < slotData.Length; i++)
			{
				slotData[i] = this.slots[i].SaveGame();
			}
			data.Set("slots", slotData);
			return data;
		}

		/// <summary>
		/// Loads the equipped equipment.
		/// </summary>
		/// <param name="data">The saved data.</param>
		public virtual void LoadGame(DataObject data)
		{
			DataObject[] slotData = data != null ? data.GetFileArray("slots") : null;
			for (int i = 0; slotData != null && i < slotData.Length && i < this.slots.Length; i++)
			{
				this.slots[i].LoadGame(slotData[i]);
			}
			this.FireChanged();
		}
		#endregion
	}
}
