using UnityEngine;
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// Combatant classes.
	/// </summary>
	public class CombatantClass : ISaveData, ISubTypeHandler<ItemTypeAsset, ItemType>
	{
		//owner
		private Combatant owner;
		
		//class slots
		private ClassSlot[] slot = null;
		//classes
		private Dictionary<Class, ClassShortcut> classes = new Dictionary<Class, ClassShortcut>();
		
		//control maps
		private List<ControlMap> controlMaps = null;
		
		//current class
		private ClassShortcut currentClass = null;
		//current class with level up
		private ClassShortcut currentLevelClass = null;


		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Combatants.CombatantClass"/> class.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public CombatantClass(Combatant owner)
		{
			this.owner = owner;
		}
		
		/// <summary>
		/// Clear most of the data.
		/// </summary>
		public void Clear()
		{
			this.controlMaps = null;
			this.currentClass = null;
			this.currentLevelClass = null;
			this.classes.Clear();
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					this.slot[i].Clear();
				}
			}
		}
		
		/// <summary>
		/// Init the class
		/// </summary>
		/// <param name="settings">class</param>
		/// <param name="level">start level</param>
		/// <param name="isLoading">is loading.</param>
		public void Init(Class settings, int level, bool isLoading)
		{
			bool initAbilitiesMissing = false;
			this.currentClass = null;
			if (settings != null)
			{
				// An existing shortcut is reused, so re-running Init keeps the class's level and
				// experience; only a first add sets the start level and runs the add schematic.
				if (!this.classes.TryGetValue(settings, out this.currentClass))
				{
					this.currentClass = new ClassShortcut(this.owner, settings);
					this.classes.Add(settings, this.currentClass);
					this.owner.Shortcuts.Init(settings, !isLoading);
					initAbilitiesMissing = true;
					this.currentClass.InitLevel(level);

//ORK 3 CONTENT
this.currentClass.UseAddSchematic();
MarkNewContent.Ability.MarkEachAdd(this.currentClass);
MarkNewContent.Ability.MarkFirstAdd(this.currentClass);
				}
			}
			// Shortcuts are still initialised when no new class was added, with null so no
			// class-specific defaults are applied.
			if (!initAbilitiesMissing)
			{
				this.owner.Shortcuts.Init(null, !isLoading);
			}
			
			//init class slots with default setting
			if (!this.owner.Setting.replaceDefaultInitialClassSlots
				&& ORK.Combatants.initialClassSlot.Length > 0)
			{
				this.InitSlots();
				for (int i = 0; i < ORK.Combatants.initialClassSlot.Length; i++)
				{
					ORK.Combatants.initialClassSlot[i].Use(this.owner);
				}
			}
			//init class slots
			if (this.owner.Setting.initialClassSlot.Length > 0)
			{
				this.InitSlots();
				for (int i = 0; i < this.owner.Setting.initialClassSlot.Length; i++)
				{
					this.owner.Setting.initialClassSlot[i].Use(this.owner);
				}
			}
			
			//add default classes
			if (!this.owner.Setting.replaceDefaultAddClasses)
			{
				for (int i = 0; i < ORK.Combatants.addClass.Length; i++)
				{
					ORK.Combatants.addClass[i].Use(this.owner);
				}
			}
			//add classes
			for (int i = 0; i < this.owner.Setting.addClass.Length; i++)
			{
				this.owner.Setting.addClass[i].Use(this.owner);
			}
			
			//update class info
			this.ClearControlMaps();
			this.UpdateCurrentLevelClass();
		}

        /// <summary>
        /// Gets the first class found from either the current class or equipped classes.
        /// </summary>
        /// <returns>The class.</returns>
        public virtual ClassShortcut GetFirstFoundClass()
        {
            if(this.currentClass != null)
            {
                return this.currentClass;
            }
            else if(this.slot != null)
            {
                for (int i = 0; i < this.slot.Length; i++)
                {
                    if (this.slot[i].Available && this.slot[i].Equipped)
                    {
                        return this.slot[i].Class;
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// Updates the status and combatant.
        /// </summary>
        public virtual void UpdateStatus()
        {
			//update class info
			this.ClearControlMaps();
			this.UpdateCurrentLevelClass();
			
			//check equipables
			this.owner.Equipment.CheckAvailableSlots(true);

			//update shortcuts
			this.owner.Shortcuts.SetClassShortcuts(true);
			
			//mark status recalculation
			this.owner.Status.MarkResetStatus();
        }


        /// <summary>
        /// Gets the current class shortcut if set.
        /// </summary>
        /// <value>The current class.</value>
        public ClassShortcut Current
		{
			get
			{
				return this.currentClass;
			}
		}
		/// <summary>
		/// Gets settings of the current class shortcut if set.
		/// </summary>
		/// <value>The current settings.</value>
		public Class CurrentSettings
		{
			get
			{
				return ((this.currentClass != null) ? this.currentClass.Settings : null);
			}
		}
		/// <summary>
		/// Gets the development of the current class.
		/// </summary>
		/// <value>The current development.</value>
		public StatusDevelopment CurrentDevelopment
		{
			get
			{
				return ((this.currentClass != null) ? this.currentClass.Settings.Development : null);
			}
		}
		/// <summary>
		/// Gets the level of the current class.
		/// </summary>
		/// <value>The level of the current class.</value>
		public int Level
		{
			get
			{
				// With no current class the level reads as 1, while GetLevel reports 0 for a class
				// the fighter does not have.
				return ((this.currentClass != null) ? this.currentClass.Level : 1);
			}
		}
		/// <summary>
		/// Gets the formatted level of the current class.
		/// </summary>
		/// <value>The level formatted.</value>
		public string LevelFormatted
		{
			get
			{
				return this.owner.Setting.FormatClassLevel(this.Level);
			}
		}
		/// <summary>
		/// Gets the level of a specific class, if available.
		/// </summary>
		/// <returns>The level.</returns>
		/// <param name="useClass">Use class.</param>
		public int GetLevel(Class useClass)
		{
			ClassShortcut instance = null;
			if (useClass != null &&
				this.classes.TryGetValue(useClass, out instance))
			{
				return instance.Level;
			}
			return 0;
		}
		/// <summary>
		/// Gets the maximum level of the current class.
		/// </summary>
		/// <value>The maximum level.</value>
		public int MaxLevel
		{
			get
			{
				if (this.currentClass != null && this.currentClass.Settings.HasStatusDevelopment)
				{
					return this.currentClass.Settings.Development.GetMaxLevel(this.owner);
				}
				else
				{
					// Without status development the max level equals the current level, so
					// IsMaxLevel is then always true.
					return this.Level;
				}
			}
		}
		/// <summary>
		/// Gets the formatted maximum level of the current class.
		/// </summary>
		/// <value>The max level formatted.</value>
		public string MaxLevelFormatted
		{
			get
			{
				return this.owner.Setting.FormatClassLevel(this.MaxLevel);
			}
		}

		/// <summary>
		/// Checks if the class reached its maximum level.
		/// </summary>
		/// <value><c>true</c> if is it; otherwise, <c>false</c>.</value>
		public bool IsMaxLevel
		{
			get
			{
				return this.Level == this.MaxLevel;
			}
		}

		/// <summary>
		/// Gets or sets the class slot at index.
		/// </summary>
		/// <value>The class slot.</value>
		/// <param name="index">Slot index.</param>
		public virtual ClassSlot this[int index]
		{
			get
			{
				// Slots are created lazily on first indexed read; the setter does not do this and
				// needs the array already built.
				this.InitSlots();
				return this.slot[index];
			}
			set
			{
				this.slot[index] = value;
			}
		}
		/// <summary>
		/// Gets the class slots.
		/// </summary>
		/// <value>The slots.</value>
		public ClassSlot[] Slots
		{
			get
			{
				return this.slot;
			}
			set
			{
				this.slot = value;
			}
		}
		/// <summary>
		/// Gets a list of currently available class slots.
		/// </summary>
		/// <returns>The available slots.</returns>
		public virtual List<ClassSlot> GetAvailableSlots()
		{
			this.InitSlots();
			List<ClassSlot> ret = new List<ClassSlot>();
			for (int i = 0; i < this.slot.Length; i++)
			{
				if (this.slot[i].Available)
				{
					ret.Add(this.slot[i]);
				}
			}
			return ret;
		}
		/// <summary>
		/// Gets a list of currently available class slots.
		/// </summary>
		/// <param name="list">List.</param>
		public virtual void GetAvailableSlots(ref List<ClassSlot> list)
		{
			this.InitSlots();
			for (int i = 0; i < this.slot.Length; i++)
			{
				if (this.slot[i].Available)
				{
					list.Add(this.slot[i]);
				}
			}
		}
		/// <summary>
		/// Checks if the class slot is available.
		/// </summary>
		/// <returns><c>true</c>, if available slots was ised, <c>false</c> otherwise.</returns>
		public virtual bool HasAvailableSlots()
		{
			this.InitSlots();
			for (int i = 0; i < this.slot.Length; i++)
			{
				if (this.slot[i].Available)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Checks if the combatant has any kind of class slots.
		/// </summary>
		/// <returns><c>true</c>, if slots exist, <c>false</c> otherwise.</returns>
		public virtual bool HasSlots()
		{
			return (this.slot != null && this.slot.Length > 0);
		}
		/// <summary>
		/// Checks if the slot is available.
		/// </summary>
		/// <returns><c>true</c> if is slot available; otherwise, <c>false</c>.</returns>
		/// <param name="slotSettings">Class slot settings.</param>
		public virtual bool HasSlot(ClassSlotSetting slotSettings)
		{
			ClassSlot slot = this.GetSlot(slotSettings);
			return (slot != null && slot.Available);
		}
		/// <summary>
		/// Inits the class slots.
		/// </summary>
		public virtual void InitSlots()
		{
			if (this.slot == null)
			{
				// One slot per configured slot setting, in settings order; indices here match
				// ORK.ClassSlots indices.
				this.slot = new ClassSlot[ORK.ClassSlots.Count];
				for (int i = 0; i < this.slot.Length; i++)
				{
					this.slot[i] = new ClassSlot(this.owner, ORK.ClassSlots.Get(i));
				}
			}
		}
		/// <summary>
		/// Gets the class slot.
		/// </summary>
		/// <returns>The slot.</returns>
		/// <param name="slotSettings">Class slot settings</param>
		public virtual ClassSlot GetSlot(ClassSlotSetting slotSettings)
		{
			this.InitSlots();
			for (int i = 0; i < this.slot.Length; i++)
			{
				if (this.slot[i].Settings == slotSettings)
				{
					return this.slot[i];
				}
			}
			return null;
		}


		/// <summary>
		/// Changes the class slot availability.
		/// </summary>
		/// <param name="slotSettings">Slot setting.</param>
		/// <param name="available">If change to be available.</param>
		/// <param name="showNotification">Show notifications.</param>
		/// <param name="showConsole">Show console texts.</param>
		public virtual void ChangeSlotAvailableAccess(ClassSlotSetting slotSettings, bool available, bool showNotification, bool showConsole)
		{
			ORK.Access.Combatant.ChangeSlotAvailable(this.owner, slotSettings, available, showNotification, showConsole);
		}
		/// <summary>
		/// Changes the class slot availability.
		/// </summary>
		/// <param name="slotSettings">Slot setting.</param>
		/// <param name="available">If change to be available.</param>
		/// <param name="showNotification">Show notifications.</param>
		/// <param name="showConsole">Show console texts.</param>
		public virtual void ChangeSlotAvailable(ClassSlotSetting slotSettings, bool available, bool showNotification, bool showConsole)
		{
			ClassSlot slot = this.GetSlot(slotSettings);
			if (slot != null &&
			    slot.Available != available)
			{
				//set available
				slot.Available = available;
				//check notification/console
				if (this.owner.IsPlayerControlled())
				{
					if (showNotification)
					{
						if (available)
						{
							if (slotSettings.ownNotifications)
							{
								slotSettings.notificationSlotAdded.Show(this.owner, slot);
							}
							else
							{
								ORK.NotificationSettings.classNotifications.classSlotAdded.Show(this.owner, slot);
							}
						}
						else
						{
							if (slotSettings.ownNotifications)
							{
								slotSettings.notificationSlotRemoved.Show(this.owner, slot);
							}
							else
							{
								ORK.NotificationSettings.classNotifications.classSlotRemoved.Show(this.owner, slot);
							}
						}
					}
					if (showConsole &&
					    ORK.ConsoleSettings.displayClass)
					{
						if (available)
						{
							if (slotSettings.ownConsoleTexts)
							{
								slotSettings.consoleSlotAdded.Print(this.owner, slot);
							}
							else
							{
								ORK.ConsoleSettings.classSlotAdded.Print(this.owner, slot);
							}
						}
						else
						{
							if (slotSettings.ownConsoleTexts)
							{
								slotSettings.consoleSlotRemoved.Print(this.owner, slot);
							}
							else
							{
								ORK.ConsoleSettings.classSlotRemoved.Print(this.owner, slot);
							}
						}
					}
				}
				//update class/status
				this.UpdateStatus();
				//fire event
				this.owner.Events.FireClassSlotsChanged();
			}
		}
		
		/// <summary>
		/// Checks if the class slot or any class slot has a specific class equipped.
		/// </summary>
		/// <returns><c>true</c>, if equipped was ised, <c>false</c> otherwise.</returns>
		/// <param name="slotSettings">Class slot settings.</param>
		/// <param name="settings">class settings.</param>
		public bool IsEquipped(ClassSlotSetting slotSettings, Class settings)
		{
			if (slotSettings == null)
			{
				if (this.slot != null)
				{
					for (int i = 0; i < this.slot.Length; i++)
					{
						if (this.slot[i].IsEquipped(settings))
						{
							return true;
						}
					}
				}
			}
			else
			{
				ClassSlot slot = this.GetSlot(slotSettings);
				return (slot != null &&
					slot.IsEquipped(settings));
			}
			return false;
		}


		/// <summary>
		/// Checks if a class can be equipped anywhere.
		/// </summary>
		/// <returns><c>true</c>, if equip was caned, <c>false</c> otherwise.</returns>
		/// <param name="settings">Settings.</param>
		public virtual bool CanEquip(Class settings)
		{
			// No slots at all means no class can be equipped, without building the array.
			if (this.owner.Status.Effects.BlockClassSlotChange ||
				this.slot == null)
			{
				return false;
			}
			
			ClassShortcut instance = this.GetClass(settings);
			if (instance == null)
			{
				return false;
			}
			// A class already in use, as current or in a slot, cannot be equipped a second time.
			if (instance.IsUsed)
			{
				return false;
			}
			
			for (int s = 0; s < this.slot.Length; s++)
			{
				if (this.slot[s].Available &&
					this.slot[s].CanEquip(instance))
				{
					return true;
				}
			}
			
			return false;
		}
		/// <summary>
		/// Equips the class to the class slot if allowed.
		/// </summary>
		/// <param name="slotSettings">Class slot setting.</param>
		/// <param name="settings">Class settings.</param>
		public virtual bool EquipAccess(ClassSlotSetting slotSettings, Class settings)
		{
			return ORK.Access.Combatant.EquipClass(this.owner, slotSettings, settings);
		}
		/// <summary>
		/// Equips the class to the class slot if allowed.
		/// </summary>
		/// <param name="slotSettings">Class slot setting.</param>
		/// <param name="settings">Class settings.</param>
		public virtual bool Equip(ClassSlotSetting slotSettings, Class settings)
		{
			if (!this.owner.Status.Effects.BlockClassSlotChange)
			{
				ClassSlot slot = this.GetSlot(slotSettings);
				if (slot != null &&
				    slot.Available)
				{
					ClassShortcut instance = this.GetClass(settings);
					if (instance != null && !instance.IsUsed &&
					    slot.CanEquip(instance))
					{
						slot.EquipClass(instance);
						this.UpdateStatus();
						this.owner.Events.FireClassSlotsChanged();
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Equips the class to the first available class slot.
		/// </summary>
		/// <param name="settings">Class settings.</param>
		public virtual bool EquipAccess(Class settings)
		{
			return ORK.Access.Combatant.EquipClass(this.owner, settings);
		}
		/// <summary>
		/// Equips the class to the first available class slot.
		/// </summary>
		/// <param name="settings">Class settings.</param>
		public virtual bool Equip(Class settings)
		{
			if (!this.owner.Status.Effects.BlockClassSlotChange)
			{
				ClassShortcut instance = this.GetClass(settings);
				if (instance != null && !instance.IsUsed)
				{
					this.InitSlots();
					for (int s = 0; s < this.slot.Length; s++)
					{
						// Only empty slots are filled; this overload never replaces an equipped
						// class.
						if (this.slot[s].Available &&
							!this.slot[s].Equipped &&
							this.slot[s].CanEquip(instance))
						{
							this.slot[s].EquipClass(instance);
							this.UpdateStatus();
							this.owner.Events.FireClassSlotsChanged();
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if a class slot contains the equipped class shortcut.
		/// </summary>
		/// <returns><c>true</c>, if unequip was caned, <c>false</c> otherwise.</returns>
		/// <param name="instance">Instance.</param>
		public bool CanUnequip(ClassShortcut instance)
		{
			if (this.slot != null &&
				!this.owner.Status.Effects.BlockClassSlotChange)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					// Checks the first slot that holds the shortcut; its availability and unequip
					// setting decide the result.
					if (this.slot[i].Class == instance)
					{
						return (this.slot[i].Available &&
						        this.slot[i].Settings.allowUnequip);
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Unequips the class from a specific slot, if allowed.
		/// </summary>
		/// <param name="slotSettings">Class slot setting.</param>
		public virtual void UnequipAccess(ClassSlotSetting slotSettings)
		{
			ORK.Access.Combatant.UnequipClass(this.owner, slotSettings);
		}
		/// <summary>
		/// Unequips the class from a specific slot, if allowed.
		/// </summary>
		/// <param name="slotSettings">Class slot setting.</param>
		public virtual void Unequip(ClassSlotSetting slotSettings)
		{
			if (!this.owner.Status.Effects.BlockClassSlotChange)
			{
				ClassSlot slot = this.GetSlot(slotSettings);
				if (slot != null &&
				    slot.Available &&
				    slot.Equipped &&
				    slot.Settings.allowUnequip)
				{
					slot.UnequipClass(false);
					this.UpdateStatus();
					this.owner.Events.FireClassSlotsChanged();
				}
			}
		}
		/// <summary>
		/// Unequips the specified class in a class slot, if allowed.
		/// </summary>
		/// <param name="settings">Class settings.</param>
		public virtual void UnequipAccess(Class settings)
		{
			ORK.Access.Combatant.UnequipClass(this.owner, settings);
		}
		/// <summary>
		/// Unequips the specified class in a class slot, if allowed.
		/// </summary>
		/// <param name="settings">Class settings.</param>
		public virtual void Unequip(Class settings)
		{
			if (!this.owner.Status.Effects.BlockClassSlotChange)
			{
				ClassShortcut instance = this.GetClass(settings);
				if (instance != null)
				{
					this.InitSlots();
					for (int s = 0; s < this.slot.Length; s++)
					{
						if (this.slot[s].Available &&
							this.slot[s].Equipped &&
							this.slot[s].Settings.allowUnequip &&
						    this.slot[s].Class == instance)
						{
							this.slot[s].UnequipClass(false);
							this.UpdateStatus();
							this.owner.Events.FireClassSlotsChanged();
							// Only the first matching slot is unequipped.
							break;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Gets a fake equip state.
		/// </summary>
		/// <returns>Modified class slots.</returns>
		/// <param name="slotSettings">Slot settings.</param>
		/// <param name="settings">Settings to check, exactly or first available one .</param>
		/// <param name="isUnequip">If is unequip, skipping stetting check.</param>
		public ClassSlot[] GetFakeEquip(ClassSlotSetting slotSettings, Class settings, bool isUnequip)
		{
			this.InitSlots();
			ClassSlot current = null;
			//copy to new item list
			ClassSlot[] fake = new ClassSlot[this.slot.Length];
			for (int i = 0; i < fake.Length; i++)
			{
				// Every slot is copied, so the returned array is independent of the live slots and
				// can be passed as a preview without touching the fighter.
				fake[i] = this.slot[i].GetCopy();
				if (fake[i].Settings == slotSettings)
				{
					current = fake[i];
				}
			}
			
			if (isUnequip)
			{
				ClassShortcut oldClass = this.GetClass(settings);
				//unequip
				if (current == null)
				{
					//find first
					for (int i = 0; i < fake.Length; i++)
					{
						if (fake[i].Available && 
						    fake[i].Equipped &&
						    (settings == null || fake[i].Class == oldClass))
						{
							current = fake[i];
							break;
						}
					}
				}
				//replace
				if (current != null && 
				    current.Available && 
				    current.Equipped &&
				    (settings == null || current.Class == oldClass))
				{
					current.Class = null;
				}
			}
			else
			{
				ClassShortcut instance = this.GetClass(settings);
				if (instance != null && 
				    instance.Settings != null && 
				    instance.CanEquip(this.owner))
				{
					if (current == null)
					{
						//find first empty
						for (int i = 0; i < fake.Length; i++)
						{
							if (fake[i].Available && 
							    !fake[i].Equipped &&
							    fake[i].CanEquip(instance))
							{
								current = fake[i];
								break;
							}
						}
						//find first replace
						if (current == null)
						{
							for (int i = 0; i < fake.Length; i++)
							{
								if (fake[i].Available && 
								    fake[i].CanEquip(instance))
								{
									current = fake[i];
									break;
								}
							}
						}
					}
					else
					{
						// A named slot that cannot take the class yields no change rather than
						// falling back to another slot.
						if (!current.CanEquip(instance))
						{
							//entered solt can't be equipped
							current = null;
						}
					}
					//equip
					if (current != null && current.Available)
					{
						//set using new instance, because this is a fake output that may be modified later
						current.Class = (ClassShortcut)instance.GetCopy(1);
						current.Class.IsEquippedOn = current;
					}
				}
			}
			return fake;
		}

		/// <summary>
		/// Gets the class shortcut from a class if available.
		/// </summary>
		/// <returns>The class.</returns>
		/// <param name="settings">Class settings.</param>
		public virtual ClassShortcut GetClass(Class settings)
		{
			ClassShortcut ret = null;
			if (settings != null &&
			    this.classes.TryGetValue(settings, out ret))
			{
				return ret;
			}
			return null;
		}
		
		
		/// <summary>
		/// Adds a class if allowed.
		/// </summary>
		/// <param name="settings">Class settings.</param>
		/// <param name="level">class start level.</param>
		/// <param name="showNotification">Show notifications.</param>
		/// <param name="showConsole">Show console texts.</param>
		public virtual void AddClassAccess(Class settings, int level, bool showNotification, bool showConsole)
		{
			ORK.Access.Combatant.AddClass(this.owner, settings, level, showNotification, showConsole);
		}
		/// <summary>
		/// Adds a class if allowed.
		/// </summary>
		/// <param name="settings">Class settings.</param>
		/// <param name="level">class start level.</param>
		/// <param name="showNotification">Show notifications.</param>
		/// <param name="showConsole">Show console texts.</param>
		public virtual void AddClass(Class settings, int level, bool showNotification, bool showConsole)
		{
			// A class already owned has its level raised when the start level is higher.
			if (settings != null)
			{
				bool fireEvent = false;
				ClassShortcut instance = null;
				if (!this.classes.TryGetValue(settings, out instance))
				{
					fireEvent = true;
					instance = new ClassShortcut(this.owner, settings);
					this.classes.Add(settings, instance);
					instance.InitLevel(level);

//ORK 3 CONTENT
instance.UseAddSchematic();
MarkNewContent.Class.MarkEachAdd(instance);
MarkNewContent.Class.MarkFirstAdd(instance);
					this.owner.Status.MarkResetStatus();
					this.owner.Events.FireClassChanged();
				}
				else if (instance.Level < level)
				{
					fireEvent = true;
					instance.InitLevel(level);
					this.owner.Status.MarkResetStatus();
					this.owner.Events.FireClassLevelChanged(instance);
				}
				if (fireEvent &&
				    this.owner.IsPlayerControlled())
				{
					if (showNotification)
					{
						if (settings.ownNotifications)
						{
							settings.notificationClassAdded.Show(this.owner, instance);
						}
						else
						{
							ORK.NotificationSettings.classNotifications.classAdded.Show(this.owner, instance);
						}
					}
					if (showConsole &&
					    ORK.ConsoleSettings.displayClass)
					{
						if (settings.ownConsoleTexts)
						{
							settings.consoleClassAdded.Print(this.owner, instance);
						}
						else
						{
							ORK.ConsoleSettings.classAdded.Print(this.owner, instance);
						}
					}
				}
				
				//check group class
				if (settings.isGroupClass)
				{
					this.owner.Group.Classes.AddClass(settings, level, showNotification, showConsole);
				}
			}
		}
		/// <summary>
		/// Removes a class if allowed.
		/// </summary>
		/// <param name="settings">Class settings.</param>
		/// <param name="showNotification">Show notifications.</param>
		/// <param name="showConsole">Show console texts.</param>
		public virtual void RemoveClassAccess(Class settings, bool showNotification, bool showConsole)
		{
			ORK.Access.Combatant.RemoveClass(this.owner, settings, showNotification, showConsole);
		}
		/// <summary>
		/// Removes a class if allowed.
		/// </summary>
		/// <param name="settings">Class settings.</param>
		/// <param name="showNotification">Show notifications.</param>
		/// <param name="showConsole">Show console texts.</param>
		public virtual void RemoveClass(Class settings, bool showNotification, bool showConsole)
		{
			if (settings != null)
			{
				ClassShortcut instance = null;
				if (this.classes.TryGetValue(settings, out instance))
				{
					//unequip from slot
					if (instance.IsEquippedOn != null)
					{
						instance.IsEquippedOn.UnequipClass(true);
					}
					
					this.classes.Remove(settings);

//ORK 3 CONTENT
instance.UseRemoveSchematic();
					
					// Removing the active class leaves the fighter with no current class.
					if (this.currentClass == instance)
					{
						this.currentClass = null;
					}
					if (this.owner.IsPlayerControlled())
					{
						if (showNotification)
						{
							if (settings.ownNotifications)
							{
								settings.notificationClassRemoved.Show(this.owner, instance);
							}
							else
							{
								ORK.NotificationSettings.classNotifications.classRemoved.Show(this.owner, instance);
							}
						}
						if (showConsole &&
						    ORK.ConsoleSettings.displayClass)
						{
							if (settings.ownConsoleTexts)
							{
								settings.consoleClassRemoved.Print(this.owner, instance);
							}
							else
							{
								ORK.ConsoleSettings.classRemoved.Print(this.owner, instance);
							}
						}
					}

					//update class/status
					this.UpdateStatus();
					//fire event
					this.owner.Events.FireClassChanged();
					
					//check group class
					if (settings.isGroupClass)
					{
						this.owner.Group.Classes.RemoveClass(settings, showNotification, showConsole);
					}
				}
			}
		}
		/// <summary>
		/// Checks if the combatant has any class.
		/// </summary>
		/// <value><c>true</c> if has any class; otherwise, <c>false</c>.</value>
		public virtual bool HasAnyClass
		{
			get
			{
				return (this.classes.Count > 0);
			}
		}
		/// <summary>
		/// Checks if the combatant has a specific class.
		/// </summary>
		/// <returns><c>true</c>, if class was ised, <c>false</c> otherwise.</returns>
		/// <param name="settings">Class settings.</param>
		public virtual bool HasClass(Class settings)
		{
			return this.classes.ContainsKey(settings);
		}
		/// <summary>
		/// Gets a list of classes.
		/// </summary>
		/// <returns>The classes.</returns>
		public virtual List<ClassShortcut> GetClasses()
		{
			List<ClassShortcut> ret = new List<ClassShortcut>();
			foreach (KeyValuePair<Class, ClassShortcut> c in this.classes)
			{
				ret.Add(c.Value);
			}
			return ret;
		}
		/// <summary>
		/// Gets a list of classes available for the class slot.
		/// </summary>
		/// <returns>The classes by class slot.</returns>
		/// <param name="slotSettings">Class slot settings, <c>null</c> for all.</param>
		public virtual List<ClassShortcut> GetClassesByClassSlot(ClassSlotSetting slotSettings)
		{
			List<ClassShortcut> ret = new List<ClassShortcut>();
			ClassSlot slot = (slotSettings != null)
				? this.GetSlot(slotSettings) : null;
			foreach (KeyValuePair<Class, ClassShortcut> c in this.classes)
			{
				if (slotSettings == null ||
				    slot.CanEquip(c.Value))
				{
					ret.Add(c.Value);
				}
			}
			return ret;
		}
		/// <summary>
		/// Gets a list of classes available for the class slot and item type.
		/// </summary>
		/// <param name="slotSettings">Class slot settings, <c>null</c> for all.</param>
		/// <param name="type">Type, <c>null</c> for all.</param>
		/// <param name="checkParent"> parent type.</param>
		/// <param name="list">List.</param>
		public virtual void GetClassesByClassSlotAndItemType(ClassSlotSetting slotSettings, ItemType type, bool checkParent, ref List<IShortcut> list)
		{
			ClassSlot slot = (slotSettings != null)
				? this.GetSlot(slotSettings) : null;
			foreach (KeyValuePair<Class, ClassShortcut> c in this.classes)
			{
				if ((slotSettings == null ||
						slot.CanEquip(c.Value)) &&
				    (type == null ||
						c.Value.Settings.IsItemType(type, checkParent)))
				{
					list.Add(c.Value);
				}
			}
		}
		/// <summary>
		/// Checks if there are any classes available for a class slot.
		/// </summary>
		/// <returns><c>true</c>, if for slot was ised, <c>false</c> otherwise.</returns>
		/// <param name="slotSettings">Class slot settings.</param>
		public virtual bool HasClassForSlot(ClassSlotSetting slotSettings)
		{
			ClassSlot slot = (slotSettings != null)
				? this.GetSlot(slotSettings) : null;
			foreach (KeyValuePair<Class, ClassShortcut> c in this.classes)
			{
				if (slotSettings == null ||
				    slot.CanEquip(c.Value))
				{
					return true;
				}
			}
			return false;
		}
		
		
		/// <summary>
		/// Changes the class using access.
		/// </summary>
		/// <param name="newClass">New class.</param>
		/// <param name="unequipAll">Unequip all items.</param>
		/// <param name="forgetAbilities">Forget abilities.</param>
		/// <param name="learnAbilities">Learn abilities.</param>
		/// <param name="resetClassLevel">Reset class level.</param>
		/// <param name="removeOldBonus">Remove bonus stats.</param>
		/// <param name="statusBonus">Add new bonus stats.</param>
		/// <param name="showNotification">Show notifications.</param>
		/// <param name="showConsole">Show console texts.</param>
		public void Change(Class newClass, bool unequipAll,
		                   bool forgetAbilities, bool learnAbilities,
		                   bool resetClassLevel, bool removeOldBonus, bool statusBonus,
		                   bool showNotification, bool showConsole)
		{
			// Equipment comes off first, while the old class still limits which slots are
			// available.
			if (unequipAll)
			{
				this.owner.Equipment.UnequipAllAccess(this.owner);
			}
			ClassShortcut oldClass = this.currentClass;
			if (this.currentClass != null)
			{
				// The old class's bonuses and abilities are taken away before the new class is
				// looked up, so both never count at once.
				this.owner.Abilities.RemoveClassAbility(this.currentClass.ClassAbility);
				if (forgetAbilities)
				{
					this.currentClass.Settings.abilityDevelopment.Forget(this.owner, true);
					this.currentClass.RemoveNonLearnedAbilities();
				}
				StatusDevelopment development = this.currentClass.Settings.Development;
				if (removeOldBonus &&
				    development != null)
				{
					//reset status bonus stats
					for (int j = 0; j < ORK.StatusValues.Count; j++)
					{
						if (this.owner.Status[j].IsNormal())
						{
							int bonus = 0;
							if (!this.currentClass.GetDevelopmentBonus(ref bonus,
							                                           this.currentClass.Level, this.owner.Status[j].Setting))
							{
								// Falls back to the development curve when the class has no stored
								// bonus for this level; e.g. a stored bonus of 5 for a stat
								// removes 5 from both base and current value.
								bonus = development.GetValueAtLevel(this.owner, this.owner.Status[j].Setting,
								                                    this.Level, false, false);
							}
							
							//has bonus/ development bonus => subtract
							if (bonus != 0)
							{
								//subtract base value
								this.owner.Status[j].AddBaseValueAccess(-bonus);
								//reset value
								this.owner.Status[j].AddValueAccess(-bonus, false, true, true, false,
								                                    false, false, false, null);
							}
						}
					}
				}
			}
			this.currentClass = this.GetClass(newClass);
			
			if (this.currentClass == null)
			{
				// A class not yet owned is added at the fighter's start class level before
				// switching to it.
				this.AddClassAccess(newClass, this.owner.Setting.startClassLevel, showNotification, showConsole);
				this.currentClass = this.GetClass(newClass);
			}
			if (this.currentClass != null)
			{
				//set new base ability
				this.owner.Abilities.AddClassAbility(this.currentClass.ClassAbility);
				//check available equipment slots
				this.owner.Equipment.CheckAvailableSlots(false);
				StatusDevelopment development = this.currentClass.Settings.Development;
				if (development != null)
				{
					if (resetClassLevel)
					{
						// The level reset happens before the bonuses are worked out, so the new
						// bonuses match the start level.
						this.currentClass.InitLevel(owner.Setting.startClassLevel);
					}
					//set status of the new class
					int oldLevel = development.GetValueAtLevel(this.owner, null,
					                                           this.currentClass.Level, false, false);
					//reset status bonuses table
					int[] bonusTable = new int[ORK.StatusValues.Count];
					for (int j = 0; j < ORK.StatusValues.Count; j++)
					{
						if (this.owner.Status[j].IsNormal() && statusBonus)
						{
							int bonus = 0;
							if (!this.currentClass.GetDevelopmentBonus(ref bonus,
							                                           this.currentClass.Level, this.owner.Status[j].Setting))
							{
								bonus = development.GetValueAtLevel(this.owner, this.owner.Status[j].Setting,
								                                    this.Level, false, false);
							}
							
							//has bonus/ development bonus => add
							if (bonus != 0)
							{
								// Bonuses are recorded per status index so the class can hand back
								// the same amounts when it is changed later.
								bonusTable[j] = bonus;
								//add base value (no min/max check)
								this.owner.Status[j].AddBaseValueAccess(bonus);
								//value calc
								this.owner.Status[j].AddValueAccess(bonus, false, true, true, false,
								                                    false, false, false, null);
							}
						}
					}
					
					//apply bonus
					if (statusBonus)
					{
						this.currentClass.SetDevelopmentAtLevel(this.currentClass.Level, oldLevel, bonusTable);
					}
				}
				
				//learn abilities
				if (learnAbilities)
				{
					this.currentClass.Settings.abilityDevelopment.Init(this.owner, true);
					this.currentClass.AddNonLearnedAbilities();
				}
			}
			//update class/status
			this.UpdateStatus();
			
			//fire event
			this.owner.Events.FireClassChanged();
		}
		
		
		/// <summary>
		/// Checks if any formula controlled class level can level up.
		/// </summary>
		/// <param name="classStatus">Status for file selection.</param>
		public virtual bool CheckLevelUp(StatusValueSetting classStatus)
		{
			bool canLevelUp = false;
			if (this.currentClass != null &&
				this.currentClass.CheckLevelUp(classStatus))
			{
				canLevelUp = true;
			}
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Equipped &&
						this.slot[i].Class.CheckLevelUp(classStatus))
					{
						canLevelUp = true;
					}
				}
			}
			return canLevelUp;
		}
		/// <summary>
		/// Checks the level up content.
		/// </summary>
		/// <param name="classStatus">Status to pass to file.</param>
		/// <param name="levelUp">Level up.</param>
		public virtual void CheckLevelUpContent(StatusValueSetting classStatus, ref List<UIContent> levelUp)
		{
			if (this.currentClass != null)
			{
				this.currentClass.CheckLevelUpContent(classStatus, ref levelUp);
			}
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Equipped)
					{
						this.slot[i].Class.CheckLevelUpContent(classStatus, ref levelUp);
					}
				}
			}
		}
		/// <summary>
		/// Forces the current class to level up, if formula is set.
		/// </summary>
		public virtual UIContent ForceLevelUp()
		{
			UIContent content = null;
			if (this.owner.Setting.canLevelUpClass &&
			    this.currentClass != null)
			{
				StatusDevelopment development = this.currentClass.Settings.Development;
				if (development != null)
				{
					for (int i = 0; i < ORK.StatusValues.Count; i++)
					{
						if (this.owner.Status[i].IsClassLevel())
						{
							// Class-level status values are set to the next level's value before
							// LevelUp runs.
							this.owner.Status[i].SetValueAccess(development.GetValueAtLevel(this.owner, this.owner.Status[i].Setting,
							                                                                this.Level + 1, false, false), false, false, false, false, false, null);
						}
					}
					content = this.currentClass.LevelUp();
				}
			}
			return content;
		}
		
		//status preview
		/// <summary>
		/// Gets the status changes.
		/// </summary>
		/// <param name="info">Info.</param>
		public virtual void GetStatusChanges(ref StatusPreviewInformation info)
		{
			if (this.currentClass != null)
			{
				this.currentClass.GetStatusBonus(ref info);
			}
			
			if (info.classSlot != null)
			{
				// The preview slot array temporarily replaces the live one so slot-based lookups
				// called during the preview see the simulated equip state; the live array is put
				// back right after, so nothing in between may keep a reference to this.slot.
				ClassSlot[] oldSlot = this.slot;
				this.slot = info.classSlot;
				CombatantClass.GetStatusChanges(info.classSlot, ref info);
				this.slot = oldSlot;
			}
			else
			{
				CombatantClass.GetStatusChanges(this.slot, ref info);
			}
		}
		/// <summary>
		/// Gets the status changes.
		/// </summary>
		/// <param name="slot">Slot.</param>
		/// <param name="info">Info.</param>
		public static void GetStatusChanges(ClassSlot[] slot, ref StatusPreviewInformation info)
		{
			if (slot != null)
			{
				for (int i = 0; i < slot.Length; i++)
				{
					if (slot[i].Available &&
						slot[i].Equipped)
					{
						//get status changes of the equipped combatant class
						slot[i].Class.GetStatusChanges(ref info);
					}
				}
			}
		}
		/// <summary>
		/// Adds the abilities preview.
		/// </summary>
		/// <param name="slot">Slot.</param>
		public static void AddSlotAbilitiesPreview(ClassSlot[] slot)
		{
			if (slot != null)
			{
				for (int i = 0; i < slot.Length; i++)
				{
					if (slot[i].Available &&
						slot[i].Equipped)
					{
						//get abilities of the equipped class
						slot[i].Class.AddEquippedAbilities(true);
					}
				}
			}
		}
		/// <summary>
		/// Removes the abilities preview.
		/// </summary>
		/// <param name="slot">Item slot.</param>
		public static void RemoveSlotAbilitiesPreview(ClassSlot[] slot)
		{
			if (slot != null)
			{
				for (int i = 0; i < slot.Length; i++)
				{
					if (slot[i].Available &&
						slot[i].Equipped)
					{
						//get abilities of the equipped class
						slot[i].Class.RemoveEquippedAbilities(true);
					}
				}
			}
		}
		
		
		/// <summary>
		/// Gets the development at level.
		/// </summary>
		/// <returns><c>true</c>, if development contained level, <c>false</c> otherwise.</returns>
		/// <param name="value">Returned value.</param>
		/// <param name="useClass">Class.</param>
		/// <param name="lvl">Level.</param>
		/// <param name="status">Setting to get the value for.</param>
		public virtual bool GetDevelopmentAtLevel(ref int value, Class useClass,
		                                          int lvl, StatusValueSetting status)
		{
			ClassShortcut instance = this.GetClass(useClass);
			if (instance != null)
			{
				return instance.GetDevelopmentAtLevel(ref value, lvl, status);
			}
			return false;
		}
		
		
		
		/// <summary>
		/// Gets current class with level.
		/// </summary>
		/// <value>The Current class with level.</value>
		public virtual ClassShortcut CurrentLevelClass
		{
			get
			{
				return this.currentLevelClass;
			}
		}
		/// <summary>
		/// Updates the current class with level info.
		/// </summary>
		public virtual void UpdateCurrentLevelClass()
		{
			ClassShortcut newValue = this.GetClassLevelClass();
			if (this.currentLevelClass != newValue)
			{
				ClassShortcut oldValue = this.currentLevelClass;
				this.currentLevelClass = newValue;
				//inform class level status
				StatusValue classLevelStatus = this.owner.Status.Get(ORK.StatusValues.GetClassLevel());
				if (classLevelStatus != null)
				{
					classLevelStatus.ClassChanged(oldValue, this.currentLevelClass);
				}
			}
		}
		/// <summary>
		/// Gets the class that contains the class level status.
		/// </summary>
		/// <returns>The class with level.</returns>
		public virtual ClassShortcut GetClassLevelClass()
		{
			// The current class counts only if it has status development; otherwise the first
			// equipped slot class that receives experience is used.
			if (this.currentClass != null &&
				this.currentClass.Settings.HasStatusDevelopment)
			{
				return this.currentClass;
			}
			else if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Equipped &&
						this.slot[i].Class.ReceiveExperience)
					{
						return this.slot[i].Class;
					}
				}
			}
			return null;
		}

		
		/// <summary>
		/// Adds the class experience.
		/// </summary>
		/// <param name="addValue">Add value.</param>
		public virtual void AddClassExperience(int addValue)
		{
			if (this.currentClass != null &&
				this.currentClass.Experience != null)
			{
				// The current class and each equipped slot class that receives experience get the
				// full amount, so one gain can count several times.
				this.currentClass.Experience.AddValue(addValue,
					false, false, false, true, true, false, false, null);
			}
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					//class may have different level
					if (this.slot[i].Available &&
						this.slot[i].Equipped &&
						this.slot[i].Class.ReceiveExperience)
					{
						this.slot[i].Class.Experience.AddValue(addValue,
							false, false, false, true, true, false, false, null);
					}
				}
			}
		}
		/// <summary>
		/// Checks the experience bounds.
		/// </summary>
		public virtual void CheckExpBounds()
		{
			if (this.currentClass != null &&
				this.currentClass.Experience != null)
			{
				this.currentClass.Experience.CheckBounds(false, false);
			}
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					//class may have different level
					if (this.slot[i].Available &&
						this.slot[i].Equipped &&
						this.slot[i].Class.ReceiveExperience)
					{
						this.slot[i].Class.Experience.CheckBounds(false, false);
					}
				}
			}
		}

		
		/// <summary>
		/// Order of precedence: current class first, then slot classes in slot order; the first
		/// match wins, and otherwise the setting's own start value is used.
		/// </summary>
		public virtual float GetAttackModifierStartValue(AttackModifierSetting setting, int index)
		{
			//class
			if (this.currentClass != null)
			{
				for (int i = 0; i < this.currentClass.Settings.attackModifierStart.Length; i++)
				{
					if (this.currentClass.Settings.attackModifierStart[i].modifier.Is(
						setting, index))
					{
						return this.currentClass.Settings.attackModifierStart[i].startValue;
					}
				}
			}
			//class slot classes
			if (this.slot != null)
			{
				for (int s = 0; s < this.slot.Length; s++)
				{
					if (this.slot[s].Available &&
						this.slot[s].Settings.useAttackModifiers &&
						this.slot[s].Equipped)
					{
						for (int i = 0; i < this.slot[s].Class.Settings.attackModifierStart.Length; i++)
						{
							if (this.slot[s].Class.Settings.attackModifierStart[i].modifier.Is(
								setting, index))
							{
								return this.slot[s].Class.Settings.attackModifierStart[i].startValue;
							}
						}
					}
				}
			}
			return setting.attribute[index].startValue;
		}
		/// <summary>
		/// Same precedence as attack modifiers: current class, then slot classes, then the
		/// setting's start value.
		/// </summary>
		public virtual float GetDefenceModifierStartValue(DefenceModifierSetting setting, int index)
		{
			//class
			if (this.currentClass != null)
			{
				for (int i = 0; i < this.currentClass.Settings.defenceModifierStart.Length; i++)
				{
					if (this.currentClass.Settings.defenceModifierStart[i].modifier.Is(
						setting, index))
					{
						return this.currentClass.Settings.defenceModifierStart[i].startValue;
					}
				}
			}
			//class slot classes
			if (this.slot != null)
			{
				for (int s = 0; s < this.slot.Length; s++)
				{
					if (this.slot[s].Available &&
						this.slot[s].Settings.useDefenceModifiers &&
						this.slot[s].Equipped)
					{
						for (int i = 0; i < this.slot[s].Class.Settings.defenceModifierStart.Length; i++)
						{
							if (this.slot[s].Class.Settings.defenceModifierStart[i].modifier.Is(
								setting, index))
							{
								return this.slot[s].Class.Settings.defenceModifierStart[i].startValue;
							}
						}
					}
				}
			}
			return setting.attribute[index].startValue;
		}
		
		/// <summary>
		/// Initializes the bonus effects.
		/// </summary>
		public void SetStartEffects()
		{
			//set current class bonus
			if (this.currentClass != null)
			{
				this.currentClass.Settings.bonus.ChangeEffects(this.owner,
					this, null, null);
			}
			//set slot classes
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Settings.useStatusBonuses &&
							this.slot[i].Equipped)
					{
						this.slot[i].Class.Settings.bonus.ChangeEffects(this.owner,
							this, null, null);
					}
				}
			}
		}
		/// <summary>
		/// Checks if an effect can be applied.
		/// </summary>
		/// <returns><c>true</c>, if apply effect was caned, <c>false</c> otherwise.</returns>
		/// <param name="effect">Effect setting.</param>
		public bool CanApplyEffect(StatusEffectSetting effect)
		{
			//current class
			if (this.currentClass != null &&
				!this.currentClass.Settings.bonus.CanApplyEffect(this.owner,
						effect, this.owner.Variables, this.owner.SelectedData))
			{
				return false;
			}
			//class slots
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Settings.useStatusBonuses &&
							this.slot[i].Equipped &&
							!this.slot[i].Class.Settings.bonus.CanApplyEffect(this.owner,
								effect, this.owner.Variables, this.owner.SelectedData))
					{
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Checks if an effect can be removed.
		/// </summary>
		/// <returns><c>true</c>, if remove effect was caned, <c>false</c> otherwise.</returns>
		/// <param name="effect">Effect setting.</param>
		public bool CanRemoveEffect(StatusEffectSetting effect)
		{
			//current class
			if (this.currentClass != null &&
				!this.currentClass.Settings.bonus.CanRemoveEffect(this.owner,
						effect, this.owner.Variables, this.owner.SelectedData))
			{
				return false;
			}
			//class slots
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Settings.useStatusBonuses &&
							this.slot[i].Equipped &&
							!this.slot[i].Class.Settings.bonus.CanRemoveEffect(this.owner,
								effect, this.owner.Variables, this.owner.SelectedData))
					{
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Uses effect of attack.
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="isBlocked">If attack is blocked.</param>
		/// <param name="isCritical">If is critical.</param>
		public void UseAttackEffects(Combatant target, bool isBlocked, bool isCritical)
		{
			//current class
			if (this.currentClass != null)
			{
				this.currentClass.Settings.bonus.UseAttackEffects(this.owner,
					target, isBlocked, isCritical, null, null);
			}
			//class slots
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Settings.useStatusBonuses &&
							this.slot[i].Equipped)
					{
						this.slot[i].Class.Settings.bonus.UseAttackEffects(this.owner,
							target, isBlocked, isCritical, null, null);
					}
				}
			}
		}
		/// <summary>
		/// Uses effect of defence.
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="isBlocked">If attack is blocked.</param>
		/// <param name="isCritical">If is critical.</param>
		public void UseDefenceEffects(Combatant target, bool isBlocked, bool isCritical)
		{
			//current class
			if (this.currentClass != null)
			{
				this.currentClass.Settings.bonus.UseDefenceEffects(this.owner,
					target, isBlocked, isCritical, null, null);
			}
			//class slots
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Settings.useStatusBonuses &&
							this.slot[i].Equipped)
					{
						this.slot[i].Class.Settings.bonus.UseDefenceEffects(this.owner,
							target, isBlocked, isCritical, null, null);
					}
				}
			}
		}
		/// <summary>
		/// Checks if the effect got replaced.
		/// </summary>
		/// <returns><c>true</c>, if effect replacement was checked, <c>false</c> otherwise.</returns>
		/// <param name="effect">Effect setting.</param>
		public bool CheckEffectReplacement(ref StatusEffectSetting effect)
		{
			//current class
			if (this.currentClass != null &&
				this.currentClass.Settings.bonus.CheckEffectReplacement(this.owner,
						ref effect))
			{
				return true;
			}
			//class slots
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Settings.useStatusBonuses &&
							this.slot[i].Equipped &&
							this.slot[i].Class.Settings.bonus.CheckEffectReplacement(this.owner,
								ref effect))
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Checks if attack changes are blocked.
		/// </summary>
		/// <returns><c>true</c>, if attack changes are blocked, <c>false</c> otherwise.</returns>
		public virtual bool IsAttackChangesBlocked()
		{
			//current class
			if (this.currentClass != null && 
				this.currentClass.Settings.bonus.IsAttackChangesBlocked(this.owner))
			{
				return true;
			}
			//class slot
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Settings.useStatusBonuses &&
						this.slot[i].Equipped &&
						this.slot[i].Class.Settings.bonus.IsAttackChangesBlocked(this.owner))
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Checks if abilitie changes are blocked.
		/// </summary>
		/// <param name="ability">Ability.</param>
		/// <returns><c>true</c>, if ability changes are blocked, <c>false</c> otherwise.</returns>
		public virtual bool IsAbilityChangesBlocked(AbilityShortcut ability)
		{
			//current class
			if (this.currentClass != null && 
				this.currentClass.Settings.bonus.IsAbilityChangesBlocked(this.owner, ability))
			{
				return true;
			}
			//class slot
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Settings.useStatusBonuses &&
						this.slot[i].Equipped &&
						this.slot[i].Class.Settings.bonus.IsAbilityChangesBlocked(this.owner, ability))
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Checks if item changes are blocked.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <returns><c>true</c>, if item changes are blocked, <c>false</c> otherwise.</returns>
		public virtual bool IsItemChangesBlocked(ItemShortcut item)
		{
			//current class
			if (this.currentClass != null && 
				this.currentClass.Settings.bonus.IsItemChangesBlocked(this.owner, item))
			{
				return true;
			}
			//class slot
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Settings.useStatusBonuses &&
						this.slot[i].Equipped &&
						this.slot[i].Class.Settings.bonus.IsItemChangesBlocked(this.owner, item))
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Initializes the abilities.
		/// </summary>
		public virtual void InitAbilities()
		{
			if (this.currentClass != null)
			{
				this.currentClass.Settings.abilityDevelopment.Init(this.owner,
					false);
			}
		}
		/// <summary>
		/// Gets the ability types.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="useIn">Usable in.</param>
		public virtual void GetAbilityTypes(ref List<AbilityType> list, UseableIn useIn)
		{
			if (this.currentClass != null)
			{
				this.currentClass.Settings.abilityDevelopment.GetAbilityTypes(
					ref list, useIn);
			}
		}
		/// <summary>
		/// Gets the ability types.
		/// </summary>
		/// <param name="parentType">Parent type.</param>
		/// <param name="list">List.</param>
		/// <param name="useIn">Usable in.</param>
		public virtual void GetAbilityTypes(AbilityType parentType, ref List<AbilityType> list, UseableIn useIn)
		{
			if (this.currentClass != null)
			{
				this.currentClass.Settings.abilityDevelopment.GetAbilityTypes(parentType,
					ref list, useIn);
			}
		}
		
		/// <summary>
		/// Learn abilities through base level up.
		/// </summary>
		/// <param name="abilityText">Ability text.</param>
		public virtual void LearnAbilitiesBaseLevelUp(ref string abilityText)
		{
			foreach (KeyValuePair<Class, ClassShortcut> kvp in this.classes)
			{
				kvp.Value.LearnAbilitiesBaseLevelUp(ref abilityText);
			}
		}
		/// <summary>
		/// Forget abilities through base level down.
		/// </summary>
		public virtual void ForgetAbilitiesBaseLevelDown()
		{
			foreach (KeyValuePair<Class, ClassShortcut> kvp in this.classes)
			{
				kvp.Value.ForgetAbilitiesBaseLevelDown();
			}
		}

		
		/// <summary>
		/// Gets the class ability if found.
		/// </summary>
		/// <returns>The class ability.</returns>
		public virtual AbilityShortcut GetClassAbility()
		{
			if (this.currentClass != null && this.currentClass.HasClassAbility)
			{
				return this.currentClass.ClassAbility;
			}
			else if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Settings.useClassAbility &&
						this.slot[i].Equipped &&
						this.slot[i].Class.HasClassAbility)
					{
						return this.slot[i].Class.ClassAbility;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Gets all class abilities.
		/// </summary>
		/// <returns>The class abilities.</returns>
		public virtual List<AbilityShortcut> GetClassAbilities()
		{
			List<AbilityShortcut> ret = new List<AbilityShortcut>();
			if (this.currentClass != null &&
				this.currentClass.HasClassAbility)
			{
				ret.Add(this.currentClass.ClassAbility);
			}
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Settings.useClassAbility &&
						this.slot[i].Equipped &&
						this.slot[i].Class.HasClassAbility)
					{
						ret.Add(this.slot[i].Class.ClassAbility);
					}
				}
			}
			return ret;
		}

		
		/// <summary>
		/// Checks the available equipment slots.
		/// </summary>
		/// <param name="slotStatus">Equipment slot availability status.</param>
		public virtual void CheckAvailableEquipmentSlots(ref bool[] slotStatus)
		{
			// When the fighter replaces class equipment, classes neither open equipment slots nor
			// allow any equipment here.
			if (!this.owner.Setting.replaceClassEquipment)
			{
				if (this.currentClass != null)
				{
					this.currentClass.Settings.availableEquipment.Get().CheckAvailableSlots(ref slotStatus);
				}
				if (this.slot != null)
				{
					for (int i = 0; i < this.slot.Length; i++)
					{
						if (this.slot[i].Available &&
							this.slot[i].Settings.useEquipment &&
							this.slot[i].Equipped)
						{
							this.slot[i].Class.Settings.availableEquipment.Get().CheckAvailableSlots(ref slotStatus);
						}
					}
				}
			}
		}
		/// <summary>
		/// Checks if a piece of equipment can be worn.
		/// </summary>
		/// <returns><c>true</c>, if equipment equipable was ised, <c>false</c> otherwise.</returns>
		/// <param name="equipment">Equipment.</param>
		public virtual bool IsEquipmentEquipable(Equipment equipment)
		{
			if (!this.owner.Setting.replaceClassEquipment)
			{
				if (this.currentClass != null)
				{
					if (this.currentClass.Settings.availableEquipment.Get().IsEquipable(equipment))
					{
						return true;
					}
				}
				if (this.slot != null)
				{
					for (int i = 0; i < this.slot.Length; i++)
					{
						if (this.slot[i].Available &&
							this.slot[i].Settings.useEquipment &&
							this.slot[i].Equipped &&
							this.slot[i].Class.Settings.availableEquipment.Get().IsEquipable(equipment))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Gets the battle menu if set.
		/// </summary>
		/// <returns>The battle menu.</returns>
		public virtual BattleMenuSelection GetBattleMenu()
		{
			if (this.currentClass != null &&
			    this.currentClass.Settings.ownBattleMenu)
			{
				return this.currentClass.Settings.battleMenu;
			}
			else if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Settings.useBattleMenu &&
						this.slot[i].Equipped &&
						this.slot[i].Class.Settings.ownBattleMenu)
					{
						return this.slot[i].Class.Settings.battleMenu;
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Processes all control maps.
		/// </summary>
		public virtual bool ControlMapTick()
		{
			// Control maps are gathered once and cached until ClearControlMaps; each map is kept
			// only once even if several classes list it.
			if (this.controlMaps == null)
			{
				this.controlMaps = new List<ControlMap>();
				if (this.currentClass != null)
				{
					for (int i = 0; i < this.currentClass.Settings.controlMap.Length; i++)
					{
						if (this.currentClass.Settings.controlMap[i].StoredAsset != null &&
							!this.controlMaps.Contains(this.currentClass.Settings.controlMap[i].StoredAsset.Settings))
						{
							this.controlMaps.Add(this.currentClass.Settings.controlMap[i].StoredAsset.Settings);
						}
					}
				}
				if (this.slot != null)
				{
					for (int s = 0; s < this.slot.Length; s++)
					{
						if (this.slot[s].Available &&
							this.slot[s].Settings.useControlMaps &&
							this.slot[s].Equipped)
						{
							for (int i = 0; i < this.slot[s].Class.Settings.controlMap.Length; i++)
							{
								if (this.slot[s].Class.Settings.controlMap[i].StoredAsset != null &&
									!this.controlMaps.Contains(this.slot[s].Class.Settings.controlMap[i].StoredAsset.Settings))
								{
									this.controlMaps.Add(this.slot[s].Class.Settings.controlMap[i].StoredAsset.Settings);
								}
							}
						}
					}
				}
			}
			for (int i = 0; i < this.controlMaps.Count; i++)
			{
				// Stops at the first map whose tick returns true.
				if (this.controlMaps[i].Tick(owner))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Clears all controll maps.
		/// </summary>
		public void ClearControlMaps()
		{
			this.controlMaps = null;
		}

		
		/// <summary>
		/// Gets the class used for shortcuts.
		/// </summary>
		/// <returns>The shortcut class.</returns>
		public virtual ClassShortcut GetShortcutClass()
		{
			if (this.currentClass != null)
			{
				return this.currentClass;
			}
			else if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Settings.useShortcuts &&
						this.slot[i].Equipped)
					{
						return this.slot[i].Class;
					}
				}
			}
			return null;
		}

		
		/// <summary>
		/// Gets a list of item types available from all classes.
		/// </summary>
		/// <returns>List of item types.</returns>
		public virtual List<ItemType> GetTypes()
		{
			List<ItemType> ret = new List<ItemType>();
			foreach (KeyValuePair<Class, ClassShortcut> kvp in this.classes)
			{
				kvp.Value.Settings.GetItemType(ret);
			}
			return ret;
		}
		/// <summary>
		/// Gets a list of item types available from all classes.
		/// </summary>
		/// <param name="parentType"> item type.</param>
		/// <returns>List of item types.</returns>
		public virtual List<ItemType> GetTypes(ItemType parentType)
		{
			List<ItemType> ret = new List<ItemType>();
			List<ItemType> temp = new List<ItemType>();
			foreach (KeyValuePair<Class, ClassShortcut> kvp in this.classes)
			{
				temp.Clear();
				kvp.Value.Settings.GetItemType(temp);
				//get types belonging to the parent
				for (int t = 0; t < temp.Count; t++)
				{
					temp[t].AddTypeToList(parentType, ref ret);
				}
			}
			return ret;
		}
		/// <summary>
		/// Checks if specific item types exist.
		/// </summary>
		/// <returns>If has type.</returns>
		/// <param name="checkParent">Check parent type also.</param>
		/// <param name="type">Item type.</param>
		/// <param name="checkNewContent">Check if is new content.</param>
		public virtual bool HasType(bool checkParent, ItemType type, bool checkNewContent)
		{
			foreach (KeyValuePair<Class, ClassShortcut> kvp in this.classes)
			{
				// With checkNewContent set, only classes still marked as new count.
				if ((!checkNewContent || kvp.Value.IsNewContent) &&
				    kvp.Value.Settings.IsItemType(type, checkParent))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Checks if new content types exist.
		/// </summary>
		/// <returns>If has new types.</returns>
		/// <param name="checkParent">Check parent type also.</param>
		/// <param name="types">List of types.</param>
		public virtual bool HasNewTypes(bool checkParent, List<BaseLanguageData> types)
		{
			for (int i = 0; i < types.Count; i++)
			{
				ItemType type = types[i] as ItemType;
				
				if (type != null &&
				    this.HasType(checkParent, type, true))
				{
					return true;
				}
			}
			return false;
		}
		

		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			
			if (this.currentClass != null)
			{
				data.Set("currentClassGUID", this.currentClass.Settings.GUID);
			}
			DataObject classes = new DataObject();
			foreach (KeyValuePair<Class, ClassShortcut> cs in this.classes)
			{
				classes.Set(cs.Key.GUID, cs.Value.SaveGame());
			}
			data.Set("classes", classes);
			//class slots
			if (this.slot != null)
			{
				bool hasSlot = false;
				DataObject slots = new DataObject();
				for (int i = 0; i < this.slot.Length; i++)
				{
					// Only available slots are written, so a slot that was unavailable at save
					// time loads back empty.
					if (this.slot[i].Available)
					{
						hasSlot = true;
						slots.Set(this.slot[i].Settings.GUID, this.slot[i].SaveGame());
					}
				}
				// The "slots" file is left out entirely when no slot is available, and loading
				// then skips slot restore.
				if (hasSlot)
				{
					data.Set("slots", slots);
				}
			}
			
			return data;
		}
		public virtual void LoadGame(DataObject data)
		{
			// Loading always starts from a cleared state, so classes, the current class and slot
			// contents from before the load never survive; slots keep their array but are emptied.
			this.Clear();
			if (data != null)
			{
				//new saving
				DataObject classes = data.GetFile("classes");
				if (classes != null)
				{
					Dictionary<string, DataObject> files =
						classes.GetData<DataObject>(typeof(DataObject));
					//load class data
					if (files != null &&
					    files.Count > 0)
					{
						foreach (KeyValuePair<string, DataObject> kvp in files)
						{
							// Classes whose GUID no longer resolves in the settings are dropped
							// silently, and so is any progress stored for them.
							Class settings = ORK.Classes.Get(kvp.Key);
							if (settings != null)
							{
								ClassShortcut instance = new ClassShortcut(this.owner, settings);
								instance.LoadGame(kvp.Value);
								this.classes.Add(settings, instance);
							}
						}
					}
				}
				//old saving
				else
				{
					DataObject clvl = data.GetFile("clvl");
					if (clvl != null)
					{
						Dictionary<string, int> files = clvl.GetData<int>(typeof(int));
						if (files != null &&
						    files.Count > 0)
						{
							foreach (KeyValuePair<string, int> kvp in files)
							{
								Class settings = ORK.Classes.Get(kvp.Key);
								if (settings != null)
								{
									ClassShortcut instance = null;
									// Level and experience are stored in separate files keyed by
									// the same GUID, so either file may create the shortcut first
									// and the other must reuse it instead of adding a duplicate
									// key.
									if (!this.classes.TryGetValue(settings, out instance))
									{
										instance = new ClassShortcut(this.owner, settings);
										this.classes.Add(settings, instance);
									}
									instance.Level = kvp.Value;
								}
							}
						}
					}
					DataObject clvlexp = data.GetFile("clvlexp");
					if (clvlexp != null)
					{
						Dictionary<string, int> files = clvlexp.GetData<int>(typeof(int));
						if (files != null &&
						    files.Count > 0)
						{
							foreach (KeyValuePair<string, int> kvp in files)
							{
								Class settings = ORK.Classes.Get(kvp.Key);
								if (settings != null)
								{
									ClassShortcut instance = null;
									if (!this.classes.TryGetValue(settings, out instance))
									{
										instance = new ClassShortcut(this.owner, settings);
										this.classes.Add(settings, instance);
									}
									if (instance.Experience != null)
									{
										instance.Experience.InitValue(kvp.Value);
									}
								}
							}
						}
					}
				}
				
				//current class
				string currentClass = "";
				data.Get("currentClassGUID", ref currentClass);
				if (!string.IsNullOrEmpty(currentClass))
				{
					// The current class is only restored if it was also loaded into the class
					// list; otherwise GetClass returns null and the fighter ends up without a
					// current class.
					this.currentClass = this.GetClass(
						ORK.Classes.Get(currentClass));
				}
				//class slots
				DataObject slots = data.GetFile("slots");
				if (slots != null)
				{
					this.InitSlots();
					//load existing slots
					for (int i = 0; i < this.slot.Length; i++)
					{
						// Slots are matched by settings GUID rather than index, so slot settings
						// added or reordered since the save still line up; slots with no saved
						// data stay cleared.
						DataObject slot = slots.GetFile(this.slot[i].Settings.GUID);
						if (slot != null)
						{
							this.slot[i].LoadGame(slot);
						}
					}
				}
			}
			// Runs even with null data so the class-level status is told about the now-empty class
			// state.
			this.UpdateCurrentLevelClass();
		}
		
		/// <summary>
		/// Handle finished loading for combatant.
		/// </summary>
		public virtual void CombatantFinishedLoading()
		{
			// Abilities of loaded equipped classes are added only here, after the whole fighter
			// has finished loading.
			if (this.slot != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i].Available &&
						this.slot[i].Equipped)
					{
						this.slot[i].Class.AddEquippedAbilities(false);
					}
				}
			}
		}
	}
}
