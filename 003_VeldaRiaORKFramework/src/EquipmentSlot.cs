using System.Collections.Generic;
using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Represents an equipment slot on a <c>Combatant</c>. An <c>EquipmentSlotSetting</c> defines the slot type and the slot holds an <c>EquipShortcut</c> with the equipped equipment.
	/// </summary>
	public class EquipmentSlot : ISaveData, IContent
	{
		protected Combatant owner;
		protected EquipmentSlotSetting equipmentSlot;
		protected EquipShortcut equipment;
		protected List<VariableHandler> unregisterHandlers;
		
		protected int slotSetIndex = 0;
		
		protected int blocked = -1;
		protected int linked = -1;
		protected bool available = false;
		protected bool locked = false;
		protected bool displayViewer = true;
		protected bool contribute = false;
		
		public bool isFake = false;
		
		/// <summary>
		/// Creates a new <c>EquipmentSlot</c> instance.
		/// </summary>
		public EquipmentSlot(Combatant owner, EquipmentSlotSetting equipmentSlot)
		{
			this.owner = owner;
			this.equipmentSlot = equipmentSlot;
			contribute = this.equipmentSlot.contribute;
		}
		
		/// <summary>
		/// The <c>Combatant</c> owning this equipment slot.
		/// </summary>
		public virtual Combatant Owner
		{
			get
			{
				return owner;
			}
		}
		
		/// <summary>
		/// The <c>EquipmentSlotSetting</c> this equipment slot is based on.
		/// </summary>
		public virtual EquipmentSlotSetting Settings
		{
			get
			{
				return equipmentSlot;
			}
		}
		
		/// <summary>
		/// <c>True</c> if this equipment slot (of the owner) is currently highlighted when viewing information about a specific item or skill, etc.
		/// </summary>
		public virtual bool IsHighlighted
		{
			get
			{
				return ORK.Game.Previews.HighlightedEquipmentSlot == this;
			}
		}
		
		/// <summary>
		/// Marks this equipment slot as highlighted.
		/// </summary>
		public virtual void SetHighlighted()
		{
			ORK.Game.Previews.HighlightedEquipmentSlot = this;
		}
		
		/// <summary>
		/// <c>True</c> if this equipment slot is equipped.
		/// </summary>
		/// <seealso cref="Equipment"/>
		public virtual bool Equipped
		{
			get
			{
				return equipment != null;
			}
		}
		
		/// <summary>
		/// The equipped <c>EquipShortcut</c>.
		/// </summary>
		/// <seealso cref="Equipped"/>
		public virtual EquipShortcut Equipment
		{
			get
			{
				return equipment;
			}
			set
			{
				// Detaches the old shortcut from this slot before replacing it, so it no longer
				// reports this slot through EquippedOn. Fake slots never touch EquippedOn, which
				// lets a copy or preview hold equipment without taking ownership of it.
				if(equipment != null && !isFake)
				{
					equipment.EquippedOn = null;
				}
				equipment = value;
				if(equipment != null && !isFake)
				{
					equipment.EquippedOn = this;
				}
				// Any assignment, including null, clears blocked and linked. A slot holding its
				// own equipment is therefore never also redirected to another slot.
				blocked = -1;
				linked = -1;
			}
		}
		
		/// <summary>
		/// <c>True</c> if this equipment slot should be displayed in equipment viewers. 
		/// </summary>
		public virtual bool DisplayViewer
		{
			get
			{
				return displayViewer;
			}
			set
			{
				displayViewer = value;
			}
		}
		
		/// <summary>
		/// Gets a copy of this equipment slot containing a copy of the 
		/// equipped equipment.
		/// </summary>
		/// <returns>The copy.</returns>
		public virtual EquipmentSlot GetCopy()
		{
			// Gives the copy an independent EquipShortcut from GetCopy(-1), so changes to the copy
			// leave this slot's equipment alone. The copy's EquippedOn is not set, because the
			// field is assigned directly and the setter is bypassed. isFake is not carried over,
			// and contribute is taken again from the settings, not from this slot.
			var es = new EquipmentSlot(owner, equipmentSlot);
			es.slotSetIndex = slotSetIndex;
			es.blocked = blocked;
			es.linked = linked;
			es.available = available;
			es.locked = locked;
			es.displayViewer = displayViewer;
			if(equipment != null)
			{
				es.equipment = equipment.GetCopy(-1) as EquipShortcut;
			}
			return es;
		}

		/// <summary>
		/// <c>True</c> if this equipment slot can currently be equipped.
		/// </summary>
		public virtual bool Available
		{
			get
			{
				return available;
			}
			set
			{
				available = value;
			}
		}
		
		/// <summary>
		/// <c>True</c> if this equipment slot is currently locked.
		/// </summary>
		public virtual bool Locked
		{
			get
			{
				return locked;
			}
			set
			{
				locked = value;
			}
		}
		
		
		/// <summary>
		/// The index of the slot set of the equipped <c>EquipShortcut</c> this equipment slot is a part of.
		/// </summary>
		/// <seealso cref="Equipment"/>
		public virtual int SlotSetIndex
		{
			get
			{
				return slotSetIndex;
			}
			set
			{
				slotSetIndex = value;
			}
		}
		
		/// <summary>
		/// <c>True</c> if the equipment in this equipment slot currently 
		/// contributes to the owner's skills and stats.
		/// </summary>
		public virtual bool Contribute
		{
			get
			{
				return contribute;
			}
			set
			{
				contribute = value;
			}
		}
		
		/// <summary>
		/// Checks if this equipment slot's contribution matches the requested contribution.
		/// </summary>
		/// <returns><c>True</c> if there is a match, otherwise <c>false</c>.</returns>
		public virtual bool CheckContributing(Consider check)
		{
			// Parsed as (check == Consider.Yes) == contribute. For example Yes matches
			// contributing slots, No matches non-contributing ones, and Ignore matches every slot.
			return Consider.Ignore == check || check == Consider.Yes == contribute;
		}

		/// <summary>
		/// Checks whether the provided equipment is equipped in this equipment slot.
		/// </summary>
		public virtual bool IsEquipped(EquipShortcut equip)
		{
			// Compares against the stored equipment reference, regardless of the available flag.
			return this.equipment == equip;
		}

		/// <summary>
		/// Returns the actual equipment slot for this equipment slot. This is usually the equipment slot itself, unless it's blocked or linked.
		/// </summary>
		public virtual EquipmentSlot GetRealSlot(Combatant combatant)
		{
			// Blocked takes precedence over linked, though the setters keep at most one of them at
			// a time. The stored ID is used directly as an index into the combatant's equipment,
			// so it has to be a valid position there.
			if(blocked != -1)
			{
				return combatant.Equipment[blocked];
			}
			else if(linked != -1)
			{
				return combatant.Equipment[linked];
			}
			return this;
		}

		/// <summary>
		/// Returns the actual equipment slot for this equipment slot. This is usually the equipment slot itself, unless it's blocked or linked.
		/// </summary>
		public virtual EquipmentSlot GetRealSlot(EquipmentSlot[] slots)
		{
			// Same resolution as the combatant overload, indexing the given array instead, for
			// example a copied slot set. The ID has to be within that array's bounds.
			if(blocked != -1)
			{
				return slots[blocked];
			}
			else if(linked != -1)
			{
				return slots[linked];
			}
			return this;
		}
		
		/// <summary>
		/// <c>True</c> if this equipment slot is blocked by another slot.
		/// </summary>
		public virtual bool IsBlocked
		{
			get
			{
				return blocked != -1;
			}
		}

		/// <summary>
		/// The ID of the slot blocking this equipment slot, or -1 if it isn't blocked.
		/// </summary>
		public virtual int BlockedBySlotID
		{
			get
			{
				return blocked;
			}
			set
			{
				// Clears the equipment first, because the Equipment setter resets blocked and
				// linked; setting the ID after it keeps the new value. A blocked slot never holds
				// equipment and is never linked at the same time.
				Equipment = null;
				blocked = value;
				linked = -1;
			}
		}

		/// <summary>
		/// <c>True</c> if this equipment slot is linked by another slot.
		/// </summary>
		public virtual bool IsLinked
		{
			get
			{
				return linked != -1;
			}
		}

		/// <summary>
		/// The ID of the slot this equipment slot is linked to, or -1 if it isn't linked.
		/// </summary>
		public virtual int LinkedSlotID
		{
			get
			{
				return linked;
			}
			set
			{
				// Same order as BlockedBySlotID: clear the equipment, then store the link, then
				// drop any block, so linked and blocked are never both set.
				Equipment = null;
				linked = value;
				blocked = -1;
			}
		}

		/// <summary>
		/// Tries to equip the specified equipment, or unequips the current equipment if none is specified.
		/// </summary>
		public virtual void Equip(EquipShortcut equip, Combatant fromInventory)
		{
			if(equip != null)
			{
				// When no source combatant is given, the owner counts as the inventory the
				// equipment comes from.
				owner.Equipment.EquipAccess(equipmentSlot, equip, fromInventory, fromInventory != null ? fromInventory : this.owner, false);
			}
			else if(equipment != null)
			{
				// Unequipping without a target combatant puts the equipment back into the owner's
				// inventory.
				owner.Equipment.UnequipAccess(equipmentSlot, fromInventory != null ? fromInventory : this.owner, true, false);
			}
		}

		/// <summary>
		/// Tries to unequip the equipment in this equipment slot.
		/// </summary>
		/// Use <c>Equip</c> to equip an item.
		public virtual void Unequip(Combatant toInventory = null)
		{
			if(this.equipment != null)
			{
				this.owner.Equipment.UnequipAccess(equipmentSlot, toInventory, true, false);
			}
		}

		/// <summary>
		/// Checks if equipment can be unequipped from this equipment slot.
		/// </summary>
		public virtual bool CanUnequip()
		{
			return equipment != null && this.owner.Equipment.CanUnequip(equipment);
		}

		/// <summary>
		/// Checks if the equipment in this equipment slot can be unequipped.
		/// </summary>
		/// Checks whether the equipped equipment can be unequipped from that slot and, if a limited <c>toInventory</c> combatant is specified, whether it can collect the equipment.
		public virtual bool CheckAllowUnequip(Combatant toInventory = null)
		{
			// slotSetIndex is bounds-checked against the equipment's slot sets before indexing.
			// The inventory capacity check runs only when a target inventory is given, it has a
			// limit, and the inventory settings block both adding and unequipping at the limit. In
			// every other case the unequip is not stopped by capacity.
			return equipment != null && this.slotSetIndex >= 0 && this.slotSetIndex < this.equipment.Setting.slotSet.Length 
				&& this.equipment.Setting.slotSet[this.slotSetIndex].CheckAllowUnequip(this.equipmentSlot) 
				&& (!(toInventory != null && toInventory.Inventory.HasLimit && ORK.InventorySettings.blockAdd
				&& ORK.InventorySettings.limitBlockUnequip) || toInventory.Inventory.CanCollect(equipment, -1));
		}

		/// <summary>
		/// Checks the locked slots of the equipped equipment's slot set on a combatant.
		/// </summary>
		/// <returns><c>true</c>, if the check succeeds, <c>false</c> otherwise.</returns>
		/// <param name="combatant">The combatant.</param>
		public virtual bool CheckLockedSlots(Combatant combatant)
		{
			// False when nothing is equipped or slotSetIndex lies outside the equipment's slot
			// sets; otherwise the result comes from that slot set.
			return equipment != null && this.slotSetIndex >= 0 && this.slotSetIndex < this.equipment.Setting.slotSet.Length 
			       && this.equipment.Setting.slotSet[this.slotSetIndex].CheckLockedSlots(equipmentSlot, combatant);
		}
		
		
		/// <summary>
		/// Adds the equipment slots blocking the equipped equipment 
		/// (using the specified slot) to the specified list.
		/// </summary>
		public virtual void GetBlockedViewers(ref List<EquipmentSlotSetting> blocked)
		{
			// Leaves the list untouched when nothing is equipped or the slot set index is out of
			// range.
			if(equipment != null && this.slotSetIndex >= 0 && this.slotSetIndex < this.equipment.Setting.slotSet.Length)
			{
				this.equipment.Setting.slotSet[this.slotSetIndex].GetBlockedViewers(ref blocked);
			}
		}
		
		/// <summary>
		/// Gets the <c>EquipableOn</c> of the set the equipped equipment 
		/// is equipped on (using the specified slot).
		/// </summary>
		/// <returns>The <c>EquipableOn</c> or <c>null</c>.</returns>
		public virtual EquipableOn GetSlotSet()
		{
			if(equipment != null && this.slotSetIndex >= 0 && this.slotSetIndex < this.equipment.Setting.slotSet.Length)
			{
				return this.equipment.Setting.slotSet[this.slotSetIndex].GetSet();
			}
			return null;
		}

		/// <summary>
		/// Checks this equipment slot (equipment conditions and abilities).
		/// </summary>
		public virtual void CheckSlot()
		{
			if(this.Equipped)
			{
				EquipConditions ec = this.equipment.GetEquipConditions();
				// Equipment whose conditions ask for auto unequip and no longer hold is removed.
				// Otherwise only its abilities are rechecked.
				if(ec.autoUnequip && !ec.conditions.Check(this.owner))
				{
					this.owner.Equipment.UnequipAccess(equipment, this.owner);
				}
				else
				{
					this.equipment.CheckAbilities(this.owner);
				}
			}
		}
		
		protected virtual void AutoLevelUpCheck(Combatant combatant, StatusValue statusValue, int change)
		{
			// Reacts only to this slot's owner and to changes of the status value that the
			// equipment uses as experience, and only when the equipment levels up automatically.
			if(this.Equipped && this.owner == combatant && this.equipment.Setting.IsLevelUpAuto() 
			   && this.equipment.Setting.exp.Is(statusValue.Setting))
			{
				this.equipment.CheckLevelUp(this.owner, change);
			}
		}

		/// <summary>
		/// Registers for auto status updates from equipment details.
		/// </summary>
		public virtual void Register()
		{
			// Only runs with status authority, and Unregister uses the same checks. Equipment or
			// Contribute must not change between Register and Unregister, or handlers stay
			// attached or are never removed.
			if(this.Equipped && ORK.Access.Combatant.HasStatusAuthority)
			{
				EquipConditions ec = this.equipment.GetEquipConditions();
				if(ec.conditions.Has && ec.autoUnequip)
				{
					// Fills unregisterHandlers so the matching Unregister call can detach the
					// condition listeners.
					ec.conditions.conditions.Register(this.owner.Call, this.CheckSlot, ref unregisterHandlers);
				}
				if(this.Contribute)
				{
					if(this.equipment.Setting.IsLevelUpAuto())
					{
						this.owner.Status.Get(this.equipment.Setting.exp.StoredAsset.Settings).ValueChanged += this.AutoLevelUpCheck;
					}
					this.equipment.RegisterAbilities(this.owner, this.CheckSlot);
				}
			}
		}

		/// <summary>
		/// Unregisters for auto status updates from equipment details.
		/// </summary>
		public virtual void Unregister()
		{
			if(this.Equipped && ORK.Access.Combatant.HasStatusAuthority)
			{
				EquipConditions ec = this.equipment.GetEquipConditions();
				if(ec.conditions.Has && ec.autoUnequip)
				{
					ec.conditions.conditions.Unregister(this.owner.Call, this.CheckSlot, unregisterHandlers);
					// The handler list goes back to the pool and the reference is dropped, so it
					// is not used again after being pooled.
					Maki.Pooling.VariableHandlerLists.Add(unregisterHandlers);
					unregisterHandlers = null;
				}
				if(this.Contribute)
				{
					if(this.equipment.Setting.IsLevelUpAuto())
					{
						this.owner.Status.Get(this.equipment.Setting.exp.StoredAsset.Settings).ValueChanged -= this.AutoLevelUpCheck;
					}
					this.equipment.UnregisterAbilities(this.owner, this.CheckSlot);
				}
			}
		}


		/// <summary>
		/// The ID of this equipment slot.
		/// </summary>
		/// <seealso cref="EquipmentSlotSetting.ID"/>
		public virtual int ID
		{
			get
			{
				return equipmentSlot.ID;
			}
		}
		
		/// <summary>
		/// The name of the equipment slot.
		/// </summary>
		/// <seealso cref="EquipmentSlotSetting.GetName()"/>
		public virtual string GetName()
		{
			return equipmentSlot.GetName();
		}
		
		/// <summary>
		/// The short name description of the equipment slot.
		/// </summary>
		/// <seealso cref="EquipmentSlotSetting.GetShortName()"/>
		public virtual string GetShortName()
		{
			return equipmentSlot.GetShortName();
		}

		/// <summary>
		/// The description of the equipment slot.
		/// </summary>
		/// <seealso cref="EquipmentSlotSetting.GetDescription()"/>
		public virtual string GetDescription()
		{
			return equipmentSlot.GetDescription();
		}

		/// <summary>
		/// The icon sprite of the equipment slot.
		/// </summary>
		/// <seealso cref="EquipmentSlotSetting.GetIconSprite()"/>
		public virtual Sprite GetIconSprite()
		{
			return equipmentSlot.GetIconSprite();
		}

		/// <summary>
		/// The icon texture of the equipment slot.
		/// </summary>
		/// <seealso cref="EquipmentSlotSetting.GetIconTexture()"/>
		public virtual Texture GetIconTexture()
		{
			return equipmentSlot.GetIconTexture();
		}

		/// <summary>
		/// The icon text code of the equipment slot.
		/// </summary>
		/// <seealso cref="EquipmentSlotSetting.GetIconTextCode()"/>
		public virtual string GetIconTextCode()
		{
			return equipmentSlot.GetIconTextCode();
		}

		/// <summary>
		/// Returns the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		/// <seealso cref="EquipmentSlotSetting.GetCustomContent(string)"/>
		public virtual string GetCustomContent(string contentKey)
		{
			return equipmentSlot.GetCustomContent(contentKey);
		}


		/// <summary>
		/// Gets the data that can be saved for this equipment slot.
		/// </summary>
		public virtual DataObject SaveGame()
		{
			// Equipment is only written when a slot is equipped. LoadGame treats a missing entry
			// as an empty slot.
			var save = new DataObject();
			save.Set("blocked", blocked);
			save.Set("linked", linked);
			save.Set("available", available);
			save.Set("locked", locked);
			save.Set("slotSetIndex", slotSetIndex);
			if(equipment != null)
			{
				save.Set("equipment", equipment.SaveGame());
			}
			return save;
		}

		/// <summary>
		/// Loads the game.
		/// </summary>
		public virtual void LoadGame(DataObject data)
		{
			// Clears the current equipment through the setter, so the old shortcut releases
			// EquippedOn and blocked and linked are reset before the saved values are read.
			this.Equipment = null;
			if(data != null)
			{
				data.Get("blocked", ref blocked);
				data.Get("linked", ref linked);
				data.Get("available", ref available);
				data.Get("locked", ref locked);
				data.Get("slotSetIndex", ref slotSetIndex);
				var f = data.GetFile("equipment");
				if(f != null)
				{
					this.equipment = new EquipShortcut();
					this.equipment.LoadGame(f);
					// Saved equipment whose settings can't be resolved any more is dropped,
					// leaving the slot empty.
					if(this.equipment.Setting == null)
					{
						this.equipment = null;
					}
				}
				if(equipment != null)
				{
					equipment.EquippedOn = this;
				}
			}
		}
	}
}
