using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	//--------------------
	// class slot
	//--------------------
	/// <summary>
	/// The class slot that is equipped on the combatant.
	/// </summary>
	public class ClassSlot : IContent, ISaveData
	{
		protected Combatant owner;
		protected ClassSlotSetting settings;
		
		/// <summary>
		/// A null value means the slot is empty; Equipped and SaveGame both test this field and
		/// nothing else.
		/// </summary>
		protected ClassShortcut currentClass = null;
		/// <summary>
		/// The slot only reports its class as equipped while this is true, so IsEquipped returns
		/// false for an unavailable slot even when a class is set.
		/// </summary>
		protected bool available = false;
		
		/// <summary>
		/// Starts null and is filled by Register through the ref parameter; Unregister hands the
		/// list back to the pool and resets it to null, so each Register needs exactly one matching
		/// Unregister.
		/// </summary>
		protected System.Collections.Generic.List<VeldaRia.Makinom.VariableHandler> unregisterHandlers = null;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ClassSlot"/> class.
		/// </summary>
		/// <param name="owner">The combatant that owns and equips this class.</param>
		/// <param name="settings">The class slot settings.</param>
		public ClassSlot(Combatant owner, ClassSlotSetting settings)
		{
			this.owner = owner;
			this.settings = settings;
		}
		
		/// <summary>
		/// Remove the currently equipped class.
		/// </summary>
		public virtual void Clear()
		{
			// Resets the fields directly without calling UnequipClass, so the class gets no
			// Unequipped call and condition handlers stay registered.
			this.available = false;
			this.currentClass = null;
		}
		
		//--------------------
		// get copy
		//--------------------
		/// <summary>
		/// Return a copy of the class slot with all data.
		/// </summary>
		/// <returns>Copy of the class slot.</returns>
		public virtual ClassSlot GetCopy()
		{
			ClassSlot copy = new ClassSlot(this.owner, this.settings);
			
			// The copy shares the same class instance and owner, and it does not copy the
			// registered handlers, so it never receives CheckSlot callbacks.
			copy.currentClass = this.currentClass;
			copy.available = this.available;
			
			return copy;
		}

		/// <summary>
		/// Determines whether this instance is highlighted.
		/// </summary>
		/// <returns><c>true</c> if this instance is highlighted; otherwise, <c>false</c>.</returns>
		public virtual bool IsHighlighted
		{
			get
			{
				return ORK.Game.Previews.HighlightedClassSlot == this;
			}
		}

		/// <summary>
		/// Highlights this instance.
		/// </summary>
		public virtual void SetHighlighted()
		{
			ORK.Game.Previews.HighlightedClassSlot = this;
		}

		/// <summary>
		/// Gets the combatant.
		/// </summary>
		/// <value>The combatant.</value>
		public virtual Combatant Owner
		{
			get
			{
				return this.owner;
			}
		}

		/// <summary>
		/// Gets the class slot settings.
		/// </summary>
		/// <value>The class slot settings.</value>
		public virtual ClassSlotSetting Settings
		{
			get
			{
				return this.settings;
			}
		}

		//--------------------
		// setting data
		//--------------------
		/// <summary>
		/// Gets a value indicating whether a class is equipped.
		/// </summary>
		/// <value><c>true</c> if a class is equipped; otherwise, <c>false</c>.</value>
		public virtual bool Equipped
		{
			get
			{
				return currentClass != null;
			}
		}

		/// <summary>
		/// Gets the equipped class.
		/// </summary>
		/// <value>The class.</value>
		public virtual ClassShortcut Class
		{
			get
			{
				return currentClass;
			}
			// Assigns without registering, unregistering or setting IsEquippedOn on the class;
			// EquipClass and UnequipClass do that bookkeeping.
			set
			{
				currentClass = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this class slot is available.
		/// </summary>
		/// <value><c>true</c> if available; otherwise, <c>false</c>.</value>
		public virtual bool Available
		{
			get
			{
				return this.available;
			}
			set
			{
				// The flag is stored before unequipping, so anything the unequip triggers already
				// sees the slot as unavailable.
				this.available = value;
				if (!this.available)
				{
					// Forced, so a slot that blocks manual unequipping still loses its class when
					// it becomes unavailable.
					UnequipClass(true);
				}
			}
		}
		
		//--------------------
		// is equipped
		//--------------------
		/// <summary>
		/// Determines whether the specified class instance is equipped in this slot.
		/// </summary>
		/// <param name="instance">Class instance.</param>
		/// <returns><c>true</c>, if specified class instance is equipped, <c>false</c> otherwise.</returns>
		public virtual bool IsEquipped(ClassShortcut instance)
		{
			// The null check keeps a null instance from matching an empty slot.
			return available && this.currentClass != null && this.currentClass == instance;
		}
		
		/// <summary>
		/// Determines whether the specified class is equipped in this slot.
		/// </summary>
		/// <param name="settings">Class settings.</param>
		/// <returns><c>true</c>, if specified class is equipped, <c>false</c> otherwise.</returns>
		public virtual bool IsEquipped(Class settings)
		{
			return available && this.currentClass != null && this.currentClass.Settings == settings;
		}

		//--------------------
		// can equip
		//--------------------
		/// <summary>
		/// Determines whether this class slot can be equipped with the class instance.
		/// </summary>
		/// <param name="instance">Class instance.</param>
		/// <returns><c>true</c> if this class slot can be equipped with the instance; otherwise, <c>false</c>.</returns>
		public virtual bool CanEquip(ClassShortcut instance)
		{
			// The class's own slot settings decide this, so the same slot may accept one class and
			// reject another.
			return instance.Settings.classSlotSettings.CanEquip(this);
		}
		
		//--------------------
		// equip
		//--------------------

		/// <summary>
		/// Equip a class to a free class slot.
		/// </summary>
		/// <param name="instance">Class or null to unequip class.</param>
		public virtual void EquipClass(ClassShortcut instance)
		{
			// A null instance empties the slot only when unequipping is allowed; otherwise the
			// call does nothing and the current class stays.
			if (instance != null || this.settings.allowUnequip)
			{
				// The old class is unregistered and notified before the new one is stored, because
				// Unregister reads currentClass to find its conditions.
				this.UnequipClass(true);
				this.currentClass = instance;
				if (this.currentClass != null)
				{
					// Register reads currentClass, so it has to run after the assignment.
					this.Register();
					this.owner.Shortcuts.SetClassShortcuts(false);
					this.currentClass.IsEquippedOn = this;
					this.currentClass.Equipped();
				}
			}
		}
		
		/// <summary>
		/// Unequips the currently equipped class from this class slot.
		/// </summary>
		public virtual void Unequip()
		{
			if (currentClass != null)
			{
				// Goes through the owner's class handling rather than UnequipClass, so that
				// handling decides whether the slot's allowUnequip rule blocks it.
				owner.Class.UnequipAccess(settings);
			}
		}
		
		/// <summary>
		/// Removes the currently equipped class.
		/// </summary>
		/// <param name="force">Unequip from the slot, even if the slot does not allow to do so manually.</param>
		public virtual void UnequipClass(bool force)
		{
			if (this.currentClass != null && (force || this.settings.allowUnequip))
			{
				// Must run while currentClass is still set, because Unregister needs it to reach
				// the same conditions Register used.
				this.Unregister();
				this.currentClass.Unequipped();
				this.currentClass.IsEquippedOn = null;
				this.currentClass = null;
			}
		}

		/// <summary>
		/// Checks this class slot.
		/// </summary>
		public virtual void CheckSlot()
		{
			// Registered as the condition callback; the condition chain matches Register, so it
			// only removes the class when auto unequip is active and the class no longer passes
			// its equip conditions.
			if (this.Equipped && this.settings.allowUnequip && this.currentClass.Settings.classSlotSettings.equipConditions.Has && this.currentClass.Settings.classSlotSettings.autoUnequip && !this.CanEquip(this.currentClass))
			{
				this.owner.Class.UnequipAccess(this.settings);
			}
		}
		
		/// <summary>
		/// Registers the check slot function.
		/// </summary>
		public virtual void Register()
		{
			// Without status authority no handlers are registered, and Unregister's matching check
			// then skips the pool return.
			if (this.Equipped && this.settings.allowUnequip && this.currentClass.Settings.classSlotSettings.equipConditions.Has && this.currentClass.Settings.classSlotSettings.autoUnequip && ORK.Access.Combatant.HasStatusAuthority)
			{
				this.currentClass.Settings.classSlotSettings.equipConditions.conditions.Register(this.owner.Call, new Notify(this.CheckSlot), ref this.unregisterHandlers);
			}
		}
		
		/// <summary>
		/// Unregisters the check slot function.
		/// </summary>
		public virtual void Unregister()
		{
			if (this.Equipped && this.settings.allowUnequip && this.currentClass.Settings.classSlotSettings.equipConditions.Has && this.currentClass.Settings.classSlotSettings.autoUnequip && ORK.Access.Combatant.HasStatusAuthority)
			{
				this.currentClass.Settings.classSlotSettings.equipConditions.conditions.Unregister(this.owner.Call, new Notify(this.CheckSlot), this.unregisterHandlers);
				// The list goes back to the pool and the field is cleared, so a later Register
				// starts with a fresh list.
				Maki.Pooling.VariableHandlerLists.Add(this.unregisterHandlers);
				this.unregisterHandlers = null;
			}
		}

		//--------------------
		// content information
		//--------------------
		/// <summary>
		/// Gets the class slot ID.
		/// </summary>
		/// <value>The ID.</value>
		public virtual int ID
		{
			get
			{
				return this.settings.ID;
			}
		}
		
		public virtual string GetName()
		{
			return this.settings.GetName();
		}
		
		public virtual string GetShortName()
		{
			return this.settings.GetShortName();
		}

		public virtual string GetDescription()
		{
			return this.settings.GetDescription();
		}

		public virtual Sprite GetIconSprite()
		{
			return this.settings.GetIconSprite();
		}

		public virtual Texture GetIconTexture()
		{
			return this.settings.GetIconTexture();
		}

		public virtual string GetIconTextCode()
		{
			return this.settings.GetIconTextCode();
		}
		
		public virtual string GetCustomContent(string contentKey)
		{
			return this.settings.GetCustomContent(contentKey);
		}
		
		//--------------------
		// save data
		//--------------------
		/// <summary>
		/// Provides save data for this class slot.
		/// </summary>
		/// <returns>The save data.</returns>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			
			// The class is stored by its settings GUID rather than as an instance; on load it is
			// looked up again among the owner's classes.
			data.Set("available", this.available);
			
			//				class
			if (this.currentClass != null)
			{
				data.Set("classGUID", this.currentClass.Settings.GUID);
			}
			
			return data;
		}
		
		/// <summary>
		/// Loads data for this class slot.
		/// </summary>
		/// <param name="data">The loaded data.</param>
		public virtual void LoadGame(DataObject data)
		{
			// Clears without unequipping or unregistering, so it relies on the slot holding no
			// registered class beforehand.
			this.currentClass = null;
			
			if (data != null)
			{
				// If the key is missing the current value of available is kept.
				data.Get("available", ref this.available);
				
				//			class
				string classGUID = "";
				
				data.Get("classGUID", ref classGUID);
				
				//			equip
				if (!string.IsNullOrEmpty(classGUID))
				{
					// Stays null if the owner does not hold this class, which leaves the slot
					// empty instead of failing.
					this.currentClass = this.owner.Class.GetClass(ORK.Classes.Get(classGUID));
					if (this.currentClass != null)
					{
						// Equipped is not called here, unlike in EquipClass, so equip effects do
						// not run a second time on load.
						this.currentClass.IsEquippedOn = this;
						
						//					register
						this.Register();
					}
				}
			}
		}
	}
}
