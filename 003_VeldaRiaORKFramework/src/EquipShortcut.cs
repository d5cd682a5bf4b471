using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class for Equip Shortcuts.
	/// </summary>
	public class EquipShortcut :
		IInventoryShortcut<Equipment>,
		IInventoryShortcut,
		IPriceShortcut,
		IShortcut,
		IContent,
		ISaveData,
		IPreviewable,
		IPortraitContent,
		ITypeContent,
		IContentCombatantInfo,
		IGUID,
		IMarkNewContent,
		IVariableSource,
		ITimestamp,
		IRenameable,
		IUIShortcut,
		IVariableInit,
		ICallCombatantSelection,
		ILevelUpSpend,
		ILevelUpCostText,
		ILevelUpgrade,
		IKeySchematicStarter,
		ICustomSettings,
		ILevel,
		IStatusBonus,
		IAddRandomStatusBonus
    {
		#region Variables Declarations

		/// <summary>
		/// The variable handler.
		/// </summary>
		protected VariableHandler variableHandler = null;
		/// <summary>
		/// The custom settings.
		/// </summary>
		protected Dictionary<string, ICustomSettingsInstance> customSettings = null;
		/// <summary>
		/// The viewer prefab instance.
		/// </summary>
		protected GameObject viewerPrefabInstance = null;

		/// <summary>
		/// The equipped on slot.
		/// </summary>
		protected EquipmentSlot equippedOn = null;
		/// <summary>
		/// The GUID.
		/// </summary>
		protected string guid = "";
		/// <summary>
		/// The level.
		/// </summary>
		protected int level = 0;
		/// <summary>
		/// The quantity.
		/// </summary>
		protected int quantity = 0;
		/// <summary>
		/// The contribute.
		/// </summary>
		protected bool contribute = true;
		/// <summary>
		/// The ability learn points.
		/// </summary>
		protected int[] abilityLearnPoints = null;
		/// <summary>
		/// The timestamp.
		/// </summary>
		protected float timestamp = 0;
		/// <summary>
		/// Custom bonus values.
		/// </summary>
		protected StatusBonusInstance statusBonus = null;
		/// <summary>
		/// Is new content marking.
		/// </summary>
		protected bool isNewContent = false;
		/// <summary>
		/// The name.
		/// </summary>
		protected string name = "";
		/// <summary>
		/// The description.
		/// </summary>
		protected string description = "";
		/// <summary>
		/// The level points.
		/// </summary>
		protected int lvlPoints = 0;

		/// <summary>
		/// The abilitys list.
		/// </summary>
		protected List<AbilityShortcut> abilityList = null;
		/// <summary>
		/// The equipment setting.
		/// </summary>
		protected Equipment equipment = null;
		/// <summary>
		/// The quantity changed handler.
		/// </summary>
		protected NotifyShortcut quantityChangedHandler;
		/// <summary>
		/// The simple quantity changed handler.
		/// </summary>
		Notify simpleQuantityChangedHandler;
		/// <summary>
		/// The levelpoints changed handler.
		/// </summary>
		protected Notify levelPointsChangedHandler;
		/// <summary>
		/// The level changed handler.
		/// </summary>
		protected Notify levelChangedHandler;
		/// <summary>
		/// The equippedOn changed handler.
		/// </summary>
		Notify equippedOnChangedHandler;
		/// <summary>
		/// The durability changed handler.
		/// </summary>
		protected Notify durabilityChangedHandler;
		/// <summary>
		/// Durability left.
		/// </summary>
		protected float durability = -1;
		/// <summary>
		/// Max durability.
		/// </summary>
		protected float maxDurability = 0;

		/// <summary>
		/// Occurs after the quantity has been changed.
		/// </summary>
		public event NotifyShortcut QuantityChanged
	    {
	    	add { quantityChangedHandler += value; }
	    	remove { quantityChangedHandler -= value; }
	    }
		/// <summary>
		/// Occurs after the quantity has been changed.
		/// </summary>
		public event Notify SimpleQuantityChanged
	    {
	    	add { simpleQuantityChangedHandler += value; }
	    	remove { simpleQuantityChangedHandler -= value; }
	    }
		/// <summary>
		/// Occurs after the level points have been changed.
		/// </summary>
		public event Notify LevelPointsChanged
	    {
	    	add { levelPointsChangedHandler += value; }
	    	remove { levelPointsChangedHandler -= value; }
	    }
		/// <summary>
		/// Occurs after the level has been changed.
		/// </summary>
		public event Notify LevelChanged
	    {
	    	add { levelChangedHandler += value; }
	    	remove { levelChangedHandler -= value; }
	    }

		/// <summary>
		/// Occurs after the equippedOn status has been changed.
		/// </summary>
		public event Notify EquippedOnChanged
	    {
	    	add { equippedOnChangedHandler += value; }
	    	remove { equippedOnChangedHandler -= value; }
	    }

		/// <summary>
		/// Occurs after the durability has been changed.
		/// </summary>
		public event Notify DurabilityChanged
		{
	    	add { durabilityChangedHandler += value; }
	    	remove { durabilityChangedHandler -= value; }
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Creates the equip shortcut.
		/// </summary>
		public EquipShortcut()
		{
		}

		/// <summary>
		/// Creates the equip shortcut.
		/// </summary>
		public EquipShortcut(Equipment equipment, int level, int quantity)
		{
			this.equipment = equipment;
			this.level = level;
			this.quantity = quantity;

			EquipmentLevel equipmentLevel = GetEquipmentLevel();
			if (equipmentLevel != null)
			{
				this.lvlPoints = equipmentLevel.lvlPoints;
				this.abilityLearnPoints = new int[equipmentLevel.equipmentAbility.Length];

				// custom settings
				this.customSettings = equipmentLevel.customSettings.CreateInstances(this);
			}
			else
			{
				this.abilityLearnPoints = new int[0];
			}

			if (this.equipment != null)
			{
				// random bonus
				this.statusBonus = new StatusBonusInstance();
				
				// Without randomBonusAddPrevious, only the current level rolls a random bonus.
				// Otherwise, every level up to the current one rolls and stacks into the same
				// instance.
				if (equipmentLevel != null && !equipmentLevel.randomBonusAddPrevious)
				{
					equipmentLevel.randomBonus.GetBonus(this.statusBonus);
				}
				else
				{
					for (int i = 0; i < this.level; i++)
					{
						if (i < this.equipment.level.Length)
						{
							this.equipment.level[i].randomBonus.GetBonus(this.statusBonus);
						}
					}
				}
				// An empty bonus is stored as null. IsEqual and SaveGame rely on null meaning "no
				// custom bonus".
				if (!this.statusBonus.HasAny())
				{
					this.statusBonus = null;
				}

				// variables
				this.InitVariables(null);
				// register after init!
				RegisterUpdateVariables();

				// durability
				if (equipmentLevel != null && equipmentLevel.useDurability && equipmentLevel.autoInitDurability)
				{
					// The active group's leader stands in as the owner when the durability formula
					// needs a combatant at creation time.
					this.InitDurability(ORK.Game.ActiveGroup.Leader);
				}

				// schematic
				if (equipmentLevel != null)
				{
					// Schematic lookup order is level, then equipment, then the global inventory
					// defaults. The same order is used for equip, unequip and level up.
					MakinomSchematicAsset preSchematic = (equipmentLevel.ownEquipSchematics ?
						equipmentLevel.schematics.initSchematicAsset.StoredAsset :
						(
							this.equipment.ownEquipSchematics ? 
							this.equipment.equipSchematics.initSchematicAsset.StoredAsset : 
							ORK.InventorySettings.inventorySchematics.equipmentEquipSchematics.initSchematicAsset.StoredAsset
						)
					);
					// Schematics only play at runtime. Creating shortcuts in the editor must not
					// start gameplay flows.
					if (preSchematic != null && Application.isPlaying)
					{
						Schematic.Play(preSchematic, this, null, ORK.Game.ActiveGroup.Leader, ORK.Game.ActiveGroup.Leader, true, null,
							GetSelectedData());
					}
				}
			}
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Gets an equip shortcut for the object.
		/// </summary>
		public static EquipShortcut GetEquipShortcut(object value)
		{
			IShortcut shortcut = ORKComponentHelper.ToShortcut(value);
			if (shortcut is EquipShortcut)
			{
				return (EquipShortcut)shortcut;
			}
			else if (shortcut is ShopWrapperShortcut)
			{
				shortcut = ((ShopWrapperShortcut)shortcut).Shortcut;
				if (shortcut is EquipShortcut)
				{
					return (EquipShortcut)shortcut;
				}
			}
			else if (shortcut is UpgradeShortcut<EquipShortcut>)
			{
				return ((UpgradeShortcut<EquipShortcut>)shortcut).Shortcut;
			}
			return null;
		}

		#endregion

		#region Methods

		#region IInventoryShortcut

		/// <summary>
		/// Gets or sets the GUID.
		/// </summary>
		public virtual string GUID
		{
			get { return this.guid; }
			set { this.guid = value; }
		}

		/// <summary>
		/// Creates a new GUID.
		/// </summary>
		public virtual void NewGUID(Combatant fromInventory)
		{
			if (fromInventory != null)
			{
				this.guid = fromInventory.Inventory.CreateGUID();
			}
		}

		/// <summary>
		/// Splits the specified quantity to a new shortcut and returns the shortcut.
		/// </summary>
		/// <param name="newQuantity">New quantity.</param>
		public IInventoryShortcut Split(int newQuantity)
		{
			// The copy already takes the new quantity. The quantity is then re-assigned and the
			// source is reduced through the property so its change events fire. The caller must
			// keep newQuantity at or below the current quantity, because the count is not checked.
			EquipShortcut shortcut = this.GetCopy(newQuantity) as EquipShortcut;
			shortcut.quantity = newQuantity;
			this.Quantity -= newQuantity;

			return shortcut;
		}

		/// <summary>
		/// Gets a copy of this shortcut with the new quantity.
		/// </summary>
		/// <param name="newQuantity">New quantity.</param>
		public IShortcut GetCopy(int newQuantity)
		{
			EquipShortcut shortcut = new EquipShortcut();
			// Copying goes through a save/load round trip, so any state not written by SaveGame is
			// not copied; equippedOn and the handlers are among it. Variables are copied
			// separately because SaveGame only writes them when variableSave is on.
			shortcut.LoadGame(this.SaveGame());
			if (this.variableHandler != null)
			{
				shortcut.variableHandler = new VariableHandler();
				shortcut.variableHandler.LoadGame(this.variableHandler.GetCopyData());
			}
			// A negative newQuantity keeps the loaded quantity.
			if (newQuantity >= 0)
			{
				shortcut.quantity = newQuantity;
			}
			shortcut.isNewContent = this.isNewContent;
			// LoadGame has already registered the update handler on the loaded handler. This
			// registers it again on the replacement handler created above.
			shortcut.RegisterUpdateVariables();
			return shortcut;
		}

		/// <summary>
		/// Checks if they are equal.
		/// </summary>
		public bool IsEqual(IShortcut shortcut)
		{
			EquipShortcut equip = shortcut as EquipShortcut;
			// Quantity, GUID, timestamp and custom settings are left out of the comparison, so
			// stacks that differ only in those count as equal.
			if (equip != null && this.equipment == equip.equipment &&
				this.level == equip.level && this.lvlPoints == equip.lvlPoints && this.durability == equip.durability &&
				this.abilityLearnPoints.Length == equip.abilityLearnPoints.Length &&
				this.name == equip.name && this.description == equip.description)
			{
				for (int i = 0; i < this.abilityLearnPoints.Length; i++)
				{
					if (this.abilityLearnPoints[i] != equip.abilityLearnPoints[i])
					{
						return false;
					}
				}
				if (this.statusBonus != null)
				{
					if (equip.statusBonus == null || !this.statusBonus.IsEqual(equip.statusBonus))
					{
						return false;
					}
				}
				else
				{
					if (equip.statusBonus != null)
					{
						return false;
					}
				}
				// A missing variable handler and an empty one are treated alike. Otherwise both
				// handlers must exist and compare equal.
				return (this.variableHandler == null || this.variableHandler.IsEmpty) && (equip.variableHandler == null || equip.variableHandler.IsEmpty) ||
					(this.variableHandler != null && equip.variableHandler != null && this.variableHandler.IsEqual(equip.variableHandler));
			}
			return false;
		}

		/// <summary>
		/// Gets or sets the quantity.
		/// </summary>
		public int Quantity
		{
			get { return this.quantity; }
			set
			{
				// Events fire only on a real change. Setting the same value is silent.
				if (this.quantity != value)
				{
					this.quantity = value;

					if (this.quantityChangedHandler != null)
					{
						this.quantityChangedHandler(this);
					}
					if (this.simpleQuantityChangedHandler != null)
					{
						this.simpleQuantityChangedHandler();
					}
				}
			}
		}
		/// <summary>
		/// Returns the formatted quantity.
		/// </summary>
		public string QuantityFormatted
		{
			get { return this.FormatQuantity(this.Quantity); }
		}
		/// <summary>
		/// Formats the quantity.
		/// </summary>
		public string FormatQuantity(int quantity)
		{
			if (this.equipment != null)
			{
				return this.equipment.FormatQuantity(quantity);
			}
			return ORK.TextDisplaySettings.numberFormatting.equipmentQuantityFormat.FormatInt(quantity);
		}

		/// <summary>
		/// Checks if the instance is sellable.
		/// </summary>
		public bool Sellable
		{
			get
			{
				EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
				if (equipmentLevel != null && equipmentLevel.ownPrice)
				{
					return equipmentLevel.price.sellable;
				}
				return this.equipment != null ? this.equipment.price.sellable : false;
			}
		}

		/// <summary>
		/// Gets the level.
		/// </summary>
		public int Level
		{
			get { return this.level; }
		}
		/// <summary>
		/// Gets the max level.
		/// </summary>
		public int MaxLevel
		{
			get { return this.equipment != null ? this.equipment.level.Length : this.level; }
		}
		/// <summary>
		/// Gets the formatted level.
		/// </summary>
		public string LevelFormatted
		{
			get
			{
				if (this.equipment != null)
				{
					return this.equipment.FormatLevel(this.level);
				}
				return ORK.TextDisplaySettings.numberFormatting.equipmentLevelFormat.FormatInt(this.level);
			}
		}
		/// <summary>
		/// Gets the max formatted level.
		/// </summary>
		public string MaxLevelFormatted
		{
			get
			{
				if (this.equipment != null)
				{
					return this.equipment.FormatLevel(this.MaxLevel);
				}
				return ORK.TextDisplaySettings.numberFormatting.equipmentLevelFormat.FormatInt(this.MaxLevel);
			}
		}
		/// <summary>
		/// Formats the level points.
		/// </summary>
		public string FormatLevelPoints(int value)
		{
			return this.equipment != null ? this.equipment.FormatLevelPoints(value) : value.ToString();
		}
		/// <summary>
		/// Gets the level points.
		/// </summary>
		public int LevelPoints
		{
			get { return this.lvlPoints; }
			set
			{
				this.lvlPoints = value;
				if (this.levelPointsChangedHandler != null)
				{
					this.levelPointsChangedHandler();
				}
			}
		}
		/// <summary>
		/// Gets the min level points.
		/// </summary>
		public int MinLevelPoints
		{
			get
			{
				if (this.level < this.equipment.level.Length)
				{
					// Reads the threshold of the current level (index level - 1). This returns 0
					// at max level, and it expects a non-null equipment and a level of at least 1.
					return this.equipment.level[this.level - 1].lvlPoints;
				}
				return 0;
			}
		}
		/// <summary>
		/// Gets the max level points.
		/// </summary>
		public int MaxLevelPoints
		{
			get
			{
				if (this.level < this.equipment.level.Length)
				{
					// Reads the threshold of the next level, which is index level under 1-based
					// levels.
					return this.equipment.level[this.level].lvlPoints;
				}
				return 0;
			}
		}
		/// <summary>
		/// Gets the setting.
		/// </summary>
		public Equipment Setting
		{
			get { return this.equipment; }
		}

		/// <summary>
		/// Gets the equipment level.
		/// </summary>
		public EquipmentLevel GetEquipmentLevel()
		{
			if (this.equipment != null)
			{
				if (this.level > this.equipment.level.Length)
				{
					this.level = this.equipment.level.Length;
				}
				// Level is 1-based: level N maps to equipment.level[N - 1]. A level above the
				// table length is clamped down here as a side effect, so any getter that calls
				// this can change this.level. A level of 0 with a non-null equipment indexes -1.
				return this.equipment.level[this.level - 1];
			}
			return null;
		}

		/// <summary>
		/// Gets the equip conditions for the level.
		/// </summary>
		public EquipConditions GetEquipConditions()
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && equipmentLevel.ownEquipConditions)
			{
				return equipmentLevel.equipConditions;
			}
			return this.equipment != null ? this.equipment.equipConditions : null;
		}

		/// <summary>
		/// Gets the default item type.
		/// </summary>
		public ItemType ItemType
		{
			get { return this.equipment != null ? this.equipment.TypeData : null; }
		}

		/// <summary>
		/// Gets the secondary item type.
		/// </summary>
		/// <returns>The type.</returns>
		/// <param name="index">Index.</param>
		public ItemType GetSecondaryItemType(int index)
		{
			if (this.equipment != null && index < this.equipment.secondaryItemType.Length && this.equipment.secondaryItemType[index].StoredAsset != null)
			{
				return this.equipment.secondaryItemType[index].StoredAsset.Settings;
			}
			return null;
		}

		/// <summary>
		/// Checks whether the shortcut is the type or not.
		/// </summary>
		public bool IsItemType(ItemType type, bool checkParent)
		{
			return this.equipment != null ? this.equipment.IsType(type, checkParent) : false;
		}

		/// <summary>
		/// Adds the item types to the list.
		/// </summary>
		public void GetItemType(List<ItemType> addToList)
		{
			if (this.equipment != null)
			{
				this.equipment.GetType(addToList);
			}
		}

		/// <summary>
		/// Gets the automatic inventory add type.
		/// </summary>
		public InventoryAddType InventoryAddType
		{
			get
			{
				if (this.equipment != null && this.equipment.overrideInventoryAddType)
				{
					return this.equipment.inventoryAddType;
				}
				else if (this.ItemType != null && this.ItemType.overrideInventoryAddType)
				{
					return this.ItemType.inventoryAddType;
				}
				return ORK.InventorySettings.equipmentAddType;
			}
		}

		/// <summary>
		/// Gets a value indicating if the space should be multiplied for each stack.
		/// </summary>
		public bool InventorySpacePerStack
		{
			get { return this.equipment != null ? this.equipment.InventorySpace.perStack : false; }
		}

		/// <summary>
		/// Gets the occupied inventory space with the quantity.
		/// </summary>
		/// <returns>The occupied space.</returns>
		/// <param name="quantity">Quantity count.</param>
		public float GetOccupiedSpace(int quantity)
		{
			if (this.equipment != null)
			{
				InventorySpace inventorySpace = this.equipment.InventorySpace;
				if (inventorySpace.perStack)
				{
					int stackLimit = this.equipment.StackLimit;
					if (stackLimit > 0 && quantity > stackLimit)
					{
						// Per-stack space counts started stacks. For example, with a limit of 10,
						// a quantity of 25 gives 2 full stacks plus 1 partial, so 3 times the
						// space. A quantity within one stack counts as one stack, even at 0.
						int fullStacks = quantity / stackLimit;
						quantity -= stackLimit * fullStacks;
						return (quantity > 0 ? fullStacks + 1 : fullStacks) * inventorySpace.space;
					}
					return inventorySpace.space;
				}
				return quantity * inventorySpace.space;
			}
			return 0;
		}

		/// <summary>
		/// Gets the quantity for available space.
		/// </summary>
		/// <returns></returns>
		/// <param name="availableSpace">Available space.</param>
		public int GetQuantityForSpace(float availableSpace)
		{
			if (this.equipment != null)
			{
				InventorySpace inventorySpace = this.equipment.InventorySpace;
				if (inventorySpace.space > 0)
				{
					if (inventorySpace.perStack)
					{
						// This casts before multiplying, so only whole stacks count. For example,
						// 2.5 space units with a stack size of 1 fit 2 stacks. A stack limit of -1
						// or 0 makes the result non-positive.
						return (int)(availableSpace / inventorySpace.space) * this.equipment.StackLimit;
					}
					return (int)(availableSpace / inventorySpace.space);
				}
			}
			// A return of -1 means unlimited: there is no equipment or the space per unit is 0.
			return -1;
		}

		/// <summary>
		/// Gets the max quantity for one (optional with group).
		/// A value of -1 means the item is not stackable or has no limit.
		/// </summary>
		public int StackLimit
		{
			get { return this.equipment != null ? this.equipment.StackLimit : 0; }
		}

		/// <summary>
		/// Checks if the shortcut is full stack.
		/// </summary>
		public bool IsFullStack
		{
			get
			{
				int stackLimit = this.StackLimit;
				// Limits of 0 or less mean unlimited, so such a stack is never full.
				return stackLimit > 0 ? this.quantity >= stackLimit : false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the item is stealable.
		/// </summary>
		public bool Stealable
		{
			get { return this.equipment != null ? this.equipment.stealable : false; }
		}
		/// <summary>
		/// Gets a value indicating if this shortcut is kept or removed if the quantity is 0.
		/// </summary>
		public bool KeepZeroQuantity
		{
			get 
			{ 
				// A Default override on the equipment falls through to the item type, and then to
				// the global setting. The item type only overrides when its value is not Default.
				if (this.Setting.keepZeroQuantity == ToggleSettingOverride.Default)
				{
					if (this.ItemType != null && this.ItemType.keepZeroQuantity != ToggleSettingOverride.Default)
					{
						return ToggleSettingOverride.Yes == this.ItemType.keepZeroQuantity;
					}
					return ORK.InventorySettings.keepZeroQuantity;
				}
				return ToggleSettingOverride.Yes == this.Setting.keepZeroQuantity;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the equip is eqipped (against statistics) or not.
		/// </summary>
		public bool Contribute
		{
			get { return this.contribute; }
			set { this.contribute = value; }
		}

		/// <summary>
		/// Gets or sets the timestamp.
		/// </summary>
		public float Timestamp
		{
			get { return this.timestamp; }
			set { this.timestamp = value; }
		}

		/// <summary>
		/// Returns the selected data.
		/// </summary>
		/// <returns>The selected data.</returns>
		public virtual SelectedDataHandler GetSelectedData()
		{
			return SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, this);
		}

		/// <summary>
		/// Starts a custom Key Schematic.
		/// </summary>
		/// <param name="callKey">Key to identify the schematic in the list.</param>
		/// <param name="machineObject">The object of the machine origin.</param>
		/// <param name="startingObject">The object of the starting origin.</param>
		/// <param name="localVariables">Local variable handler. Only used if no object is given.</param>
		/// <param name="finishedCallback">Called when the schematic finished.</param>
		public void StartKeySchematic(string callKey, object machineObject, object startingObject, VariableHandler localVariables, Notify finishedCallback)
		{
			KeySchematicSetting customSchematic = this.equipment != null ? this.equipment.GetCustomSchematic(callKey) : null;
			if (customSchematic != null)
			{
				customSchematic.StartSchematic(machineObject, startingObject, this.GetSelectedData(), 
					localVariables, finishedCallback);
			}
			else if (finishedCallback != null)
			{
				finishedCallback();
			}
		}

		/// <summary>
		/// Gets the UI settings.
		/// </summary>
		public virtual UIShortcutSettings GetUISettings()
		{
			if (this.Setting.ownShortcutUI)
			{
				return this.Setting.shortcutUI;
			}
			else if (this.Setting.TypeData != null && this.Setting.TypeData.equipmentOwnShortcutUI)
			{
				return this.Setting.TypeData.equipmentShortcutUI;
			}
			else if (ORK.ShortcutSettings.ownEquipmentUI)
			{
				return ORK.ShortcutSettings.equipmentUI;
			}
			return ORK.ShortcutSettings.defaultUI;
		}

		#endregion

		#region IPriceShortcut

		/// <summary>
		/// Gets the price settings.
		/// </summary>
		protected virtual PriceSettings GetPriceSettings()
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && equipmentLevel.ownPrice)
			{
				return equipmentLevel.price;
			}
			return this.equipment != null ? this.equipment.price : null;
		}

		/// <summary>
		/// Checks if the combatant can buy the shortcut or not.
		/// </summary>
		public virtual bool CanBuy(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				return priceSettings.CanBuy(currency, combatant,
					this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity, priceModifier);
			}
			return false;
		}

		/// <summary>
		/// Gets the local buy price text.
		/// </summary>
		public virtual string GetBuyPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				return priceSettings.GetBuyPriceText(currency, combatant,
					this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity, priceModifier);
			}
			return "";
		}

		/// <summary>
		/// Gets the HUD buy price cost.
		/// </summary>
		public virtual void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list,
			Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				priceSettings.GetHUDBuyPriceCost(list, currency, combatant,
					this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity, priceModifier);
			}
		}

		/// <summary>
		/// Gets the base cost shortcuts.
		/// </summary>
		public virtual List<IShortcut> GetBuyPriceShortcuts(Currency currency, Combatant combatant)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				return priceSettings.GetBuyPriceShortcuts(currency, combatant,
					this.HasVariables ? this.Variables : null, this.GetSelectedData());
			}
			return null;
		}
		
		/// <summary>
		/// Uses the buy price.
		/// </summary>
		public virtual void UseBuyPrice(Currency currency, Combatant combatant, int quantity, 
			GetModifiedPrice priceModifier)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				priceSettings.UseBuyPrice(currency, combatant, 
					this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity, priceModifier);
			}
		}

		/// <summary>
		/// Gets the buy price sorting value.
		/// </summary>
		public virtual int GetBuyPriceSorting(Combatant combatant, int quantity)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				return priceSettings.GetBuyPriceSorting(combatant,
					this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity);
			}
			return 0;
		}

		/// <summary>
		/// Combines the total buy price into a list.
		/// </summary>
		public virtual void CombineBuyPrice(List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				priceSettings.CombineBuyPrice(list, currency, combatant, null, this.GetSelectedData(),
					quantity, priceModifier);
			}
		}

		/// <summary>
		/// Gets the max buy quantity based on the combatant.
		/// Only useful for buying shortcuts like: Items, Equipment, etc.
		/// </summary>
		public virtual int GetMaxBuyQuantity(Currency currency, Combatant combatant, GetModifiedPrice priceModifier)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				return priceSettings.GetMaxBuyQuantity(currency, combatant,
					this.HasVariables ? this.Variables : null, this.GetSelectedData(), priceModifier);
			}
			return 0;
		}

		/// <summary>
		/// Checks if the combatant can sell the shortcut or not.
		/// </summary>
		public virtual bool CanSell(Combatant combatant)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				return priceSettings.CanSell(combatant, 
					this.HasVariables ? this.Variables : null, this.GetSelectedData());
			}
			return false;
		}

		/// <summary>
		/// Gets the local sell price text.
		/// </summary>
		public virtual string GetSellPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				return priceSettings.GetSellPriceText(currency, combatant, 
					this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity, priceModifier);
			}
			return "";
		}

		/// <summary>
		/// Gets the HUD sell price cost.
		/// </summary>
		public virtual void GetHUDSellPriceCost(List<HUDBaseCostWrapper> list,
			Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				priceSettings.GetHUDSellPriceCost(list, currency, combatant, 
					this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity, priceModifier);
			}
		}

		/// <summary>
		/// Gets the base cost shortcuts.
		/// </summary>
		public virtual List<IShortcut> GetSellPriceShortcuts(Currency currency, Combatant combatant)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				return priceSettings.GetSellPriceShortcuts(currency, combatant,
					this.HasVariables ? this.Variables : null, this.GetSelectedData());
			}
			return null;
		}

		/// <summary>
		/// Uses the sell price.
		/// </summary>
		public virtual void UseSellPrice(Currency currency, Combatant combatant, int quantity, 
			GetModifiedPrice priceModifier)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				priceSettings.UseSellPrice(currency, combatant,
					this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity, priceModifier);
			}
		}

		/// <summary>
		/// Gets the sell price sorting value.
		/// </summary>
		public virtual int GetSellPriceSorting(Combatant combatant, int quantity)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				return priceSettings.GetSellPriceSorting(combatant, 
					this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity);
			}
			return 0;
		}

		/// <summary>
		/// Combines the total sell price into a list.
		/// </summary>
		public virtual void CombineSellPrice(List<CostCombined> list, Currency currency,
			Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			PriceSettings priceSettings = this.GetPriceSettings();
			if (priceSettings != null)
			{
				priceSettings.CombineSellPrice(list, currency, combatant, null, this.GetSelectedData(),
					quantity, priceModifier);
			}
		}

		#endregion

		#region IVariableSource

		/// <summary>
		/// Checks whether the instance has variables or not.
		/// </summary>
		public bool HasVariables
		{
		    get { return this.variableHandler != null; }
		}

		/// <summary>
		/// Gets the variable handler.
		/// </summary>
		public VariableHandler Variables
		{
			get
			{
				if (this.variableHandler == null)
				{
					this.variableHandler = new VariableHandler();
				}
				return this.variableHandler;
			}
		}

		#endregion

		#region IVariableInit

		/// <summary>
		/// Inits the variables.
		/// </summary>
		public void InitVariables(Combatant combatant)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null)
			{
				if (combatant == null)
				{
					// Without a given combatant, variable changes run against the wearer, or the
					// active group's leader when unequipped.
					combatant = this.equippedOn != null ? this.equippedOn.Owner : ORK.Game.ActiveGroup.Leader;
				}
			    if (equipmentLevel.variableUsePrevious)
			    {
			        // With variableUsePrevious, each level's changes apply in order from level 1
			        // upward, so later levels overwrite earlier values.
			        for (int i = 0; i < this.level; i++)
			        {
			            if (i < this.equipment.level.Length)
			            {
			                if (this.equipment.level[i].variableSettings.variableChanges.HasChanges)
			                {
			                    this.equipment.level[i].variableSettings.variableChanges.SetVariables(new DataCall(combatant, 
			                        this.Variables, this.GetSelectedData()));
			                }
			            }
			        }
			    }
			    else if (equipmentLevel.variableSettings.variableChanges.HasChanges)
			    {
			        equipmentLevel.variableSettings.variableChanges.SetVariables(new DataCall(combatant, this.Variables,
			            this.GetSelectedData()));
			    }
			    if (equipmentLevel.variableSettings.HasUpdateChanges)
			    {
			        equipmentLevel.variableSettings.updateVariableChanges.SetVariables(new DataCall(combatant, this.Variables,
			            this.GetSelectedData()));
			    }
			}
		}

		#endregion

		#region IVariable Update

		/// <summary>
		/// Registers the update variables.
		/// </summary>
		protected void RegisterUpdateVariables()
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && equipmentLevel.variableSettings.HasUpdateChanges)
			{
				this.Variables.Changed += this.UpdateVariableChanges;
			}
		}

		/// <summary>
		/// Updates the variable changes.
		/// </summary>
		public void UpdateVariableChanges()
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && equipmentLevel.variableSettings.HasUpdateChanges)
			{
				// Unsubscribes during its own SetVariables call so the changes it makes do not
				// re-enter this handler recursively. It resubscribes afterwards.
				this.Variables.Changed -= this.UpdateVariableChanges;
				equipmentLevel.variableSettings.updateVariableChanges.SetVariables(new DataCall(
					this.equippedOn != null ? this.equippedOn.Owner : ORK.Game.ActiveGroup.Leader, this.Variables,
					this.GetSelectedData()));
				this.Variables.Changed += this.UpdateVariableChanges;
			}
		}

		#endregion

		#region Level Up

		/// <summary>
		/// Checks if the combatant gets experience for their level up or not.
		/// </summary>
		public void UsesExperience(Combatant combatant, int points)
		{
			if (this.equipment != null && this.equipment.IsLevelUpUses())
			{
				this.CheckLevelUp(combatant, points);
			}
		}

		/// <summary>
		/// Checks the level up.
		/// </summary>
		public void CheckLevelUp(Combatant combatant, int points)
		{
			// Points are gained only below max level, so a maxed shortcut ignores further
			// experience. Worn-out equipment is blocked through DurabilityCanUse.
			if (this.equipment != null && this.DurabilityCanUse() && this.level < this.equipment.level.Length)
			{
				this.lvlPoints += points;
				// Loops so a large point gain can pass several thresholds in one call. For
				// example, with thresholds [0, 100, 250] at level 1 and 300 points, it levels to 2
				// and then 3. The level guard stops it at the table length.
				while (this.level < this.equipment.level.Length && this.lvlPoints >= this.equipment.level[this.level].lvlPoints)
				{
					this.LevelUp(combatant);
				}
				if (this.levelPointsChangedHandler != null)
				{
					this.levelPointsChangedHandler();
				}
			}
		}

		/// <summary>
		/// Called before the level up.
		/// </summary>
		public virtual void BeforeLevelUp()
		{
			if (this.equippedOn != null)
			{
				this.equippedOn.Unregister();
				// removed bonus
				this.RemoveStartEffects(this.equippedOn.Owner);
			}
		}

		/// <summary>
		/// Called after the level up.
		/// </summary>
		public virtual void AfterLevelUp()
		{
			if (this.equippedOn != null)
			{
				// add bonus
				this.SetStartEffects(this.equippedOn.Owner);
				this.equippedOn.Register();
				this.equippedOn.Owner.Status.MarkResetStatus();
				this.equippedOn.Owner.Equipment.FireChanged();
			}
			if (this.levelChangedHandler != null)
			{
				this.levelChangedHandler();
			}
		}

		/// <summary>
		/// Levels up one level of this.
		/// </summary>
		public virtual void LevelUp(Combatant combatant)
		{
			if (this.level < this.equipment.level.Length)
			{
				// Removes the current level's bonuses from the owner first. Removal walks the
				// levels up to this.level, so it must run before the increment or it would remove
				// the new level's bonuses instead.
				this.BeforeLevelUp();

			    // Everything from here to AfterLevelUp runs while bonuses are unregistered, so the
			    // owner's status is rebuilt once at the end.
			    DataObject customLevelUpSave = new DataObject();
			    // The custom settings are saved with the old level's definition before the level
			    // increments, then reloaded with the new level's definition. This carries instance
			    // state across levels whose settings layouts may differ.
			    this.equipment.level[this.level - 1].customSettings.SaveGame(customLevelUpSave, this.customSettings);
				
				this.level++;

				// variables
				this.InitVariables(combatant);
				
				this.customSettings = this.equipment.level[this.level - 1].customSettings.LoadGame(this, customLevelUpSave);

				// level up schematic
			    MakinomSchematicAsset schematic = (this.equipment.level[this.level - 1].ownEquipSchematics ? 
			        this.equipment.level[this.level - 1].schematics.levelUpSchematicAsset.StoredAsset :
			        (
			            this.equipment.ownEquipSchematics ? 
			            this.equipment.equipSchematics.levelUpSchematicAsset.StoredAsset : 
			            ORK.InventorySettings.inventorySchematics.equipmentEquipSchematics.levelUpSchematicAsset.StoredAsset
			        )
			                                           );
			    if (schematic != null)
			    {
			        Schematic.Play(schematic, this, null, combatant, combatant, true, null, this.GetSelectedData());
			    }

				// level up console
				if (ORK.ConsoleSettings.displayLevelUp)
				{
					if (this.equipment.ownConsoleLevelUp)
					{
						this.equipment.consoleLevelUp.Print(combatant, this, this.LevelFormatted);
					}
					else if (
						this.equipment.TypeData != null && this.equipment.TypeData.equipmentOwnConsoleLevelUp)
					{
						this.equipment.TypeData.equipmentConsoleLevelUp.Print(
							combatant, this, this.LevelFormatted);
					}
					else
					{
						ORK.ConsoleSettings.levelUpEquipment.Print(combatant, this, this.LevelFormatted);
					}
				}

				// bonus
				if (this.equipment.level[this.level - 1].randomBonus.Has)
				{
					if (this.statusBonus == null)
					{
						this.statusBonus = new StatusBonusInstance();
					}
					this.equipment.level[this.level - 1].randomBonus.GetBonus(this.statusBonus);
					if (!this.statusBonus.HasAny())
					{
						this.statusBonus = null;
					}
				}

				// Learn points reset on every level, sized to the new level's ability list.
				// Progress toward equipment abilities does not carry over.
				this.abilityLearnPoints = new int[this.equipment.level[this.level - 1].equipmentAbility.Length];
				// At max level the points are pinned to the last threshold, so overflow is
				// discarded. Below max, points are only raised to the threshold and any surplus is
				// kept for the next level.
				if (this.level == this.equipment.level.Length)
				{
					this.lvlPoints = this.equipment.level[this.level - 1].lvlPoints;
				}
				else
				{
					if (this.lvlPoints < this.equipment.level[this.level - 1].lvlPoints)
					{
						this.lvlPoints = this.equipment.level[this.level - 1].lvlPoints;
					}
				}

				this.AfterLevelUp();
			}
		}

		#endregion

		#region ILevelUpSpend

		/// <summary>
		/// Checks if the Shortcut can use "LevelUpSpend".
		/// </summary>
		public bool CanLevelUp() 
		{
			return !this.equipment.IsLevelUpNone() && this.DurabilityCanUse() && this.level < this.equipment.level.Length;
		}

		/// <summary>
		/// Checks if the combatant has enough points to level up.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public bool CanLevelUpSpend(Combatant combatant)
		{
			return equipment.IsLevelUpSpend() && this.DurabilityCanUse() && this.level < this.equipment.level.Length && 
				!(combatant.Status.Get(this.equipment.exp.StoredAsset.Settings).GetValue() < 
				this.equipment.level[this.level].lvlPoints - this.lvlPoints);
		}
		
		/// <summary>
		/// Gets the experience the combatant may spend for his level up.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void SpendExperience(Combatant combatant)
		{
			if (this.CanLevelUpSpend(combatant))
			{
				// The cost is the gap to the next threshold. For example, a next threshold of 250
				// with 180 current points costs 70. The exp status value is reduced by the same
				// amount after the level check.
				int lvlPoints = this.equipment.level[this.level].lvlPoints - this.lvlPoints;
				this.CheckLevelUp(combatant, lvlPoints);
				combatant.Status.Get(this.equipment.exp.StoredAsset.Settings).AddValueAccess(-lvlPoints,
					false, false, false, false, false, false, false, null);
			}
		}

		#endregion

		#region ILevelUpCostText

		/// <summary>
		/// Gets the text of the cost for the next level.
		/// </summary>
		public string GetLevelUpCostString(Combatant combatant)
		{
		    if (this.CanLevelUp())
		    {
		        int lvlPoints = this.equipment.level[this.level].lvlPoints - this.lvlPoints;
		        StringBuilder sb = new StringBuilder();
		        if (this.equipment.IsLevelUpUses())
		        {
		            ORK.TextDisplaySettings.useCostDisplay.AddUses(ref sb, lvlPoints, this.lvlPoints, this.MaxLevelPoints);
		        }
		        else
		        {
		            ORK.TextDisplaySettings.useCostDisplay.AddStatusValue(ref sb,
		                combatant.Status.Get(this.equipment.exp.StoredAsset.Settings), lvlPoints, false);
		        }
		        return sb.ToString();
		    }
		    return "";
		}

		#endregion

		#region ILevelUpgrade

		/// <summary>
		/// Gets the bonus for the level up StatusValues.
		/// </summary>
		public virtual int GetStatusValue(int index)
		{
			if (this.statusBonus != null && this.statusBonus.statusValue != null)
			{
				return this.statusBonus.statusValue[index].value;
			}
			return 0;
		}
	
		/// <summary>
		/// Sets the bonus for the level up StatusValues.
		/// </summary>
		public virtual void SetStatusValue(int index, int value)
		{
			if (this.statusBonus == null)
			{
				this.statusBonus = new StatusBonusInstance();
			}
			this.statusBonus.InitStatusValues();
			this.statusBonus.statusValue[index].value = value;
			
			if (!this.statusBonus.HasAny())
			{
				this.statusBonus = null;
			}
		}
		
		/// <summary>
		/// Gets a value indicating if this instance has an Level upgrade.
		/// </summary>
		public virtual bool HasLevelUpgrade()
		{
			return this.equipment != null && this.level < this.equipment.level.Length && 
				this.equipment.level[this.level].upgradeSettings.canUpgrade;
		}
		
		/// <summary>
		/// Checks if the combatant can upgrade this level or not.
		/// </summary>
		public virtual bool CanUpgradeLevel(Combatant combatant)
		{
			return this.equipment != null && this.DurabilityCanUse() && this.level < this.equipment.level.Length && 
				this.equipment.level[this.level].upgradeSettings.CanUpgrade(combatant);
		}
		
		/// <summary>
		/// Upgrades the next level of this shortcut by the combatant.
		/// </summary>
		public virtual bool UpgradeLevel(Combatant combatant, bool checkCosts, bool consumeCosts)
		{
			// With checkCosts false, the availability check is skipped. The caller must then
			// ensure the next level exists.
			if (!checkCosts || this.CanUpgradeLevel(combatant))
			{
				if (consumeCosts)
				{
					this.equipment.level[this.level].upgradeSettings.ConsumeCosts(combatant);
				}
				// Points jump to the next threshold so that LevelUp's point logic treats the
				// upgrade as earned.
				this.lvlPoints = this.equipment.level[this.level].lvlPoints;
				this.LevelUp(combatant);
				if (this.levelPointsChangedHandler != null)
				{
					this.levelPointsChangedHandler();
				}
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Gets the costs for the next level.
		/// </summary>
		public virtual void GetHUDCost(Combatant combatant, List<HUDBaseCostWrapper> list)
		{
			if (this.equipment != null && this.level < this.equipment.level.Length)
			{
				this.equipment.level[this.level].upgradeSettings.GetHUDCost(combatant, list);
			}
		}

		#endregion

		#region IEquipment

		/// <summary>
		/// Gets or sets the slot the equipment is currently equipped on.
		/// </summary>
		public virtual EquipmentSlot EquippedOn
		{
			get { return this.equippedOn; }
			set
			{
				this.equippedOn = value;

				if (equippedOnChangedHandler != null)
				{
					equippedOnChangedHandler();
				}
			}
		}

		/// <summary>
		/// Checks if the combatant can equip the shortcut or not.
		/// </summary>
		public bool CanEquip(Combatant combatant)
		{
			// The quantity must be positive and not already equipped by this combatant. A broken
			// shortcut is rejected unless its durability type is None.
			if (this.equipment != null && this.quantity > 0 && !combatant.Equipment.IsEquipped(this))
			{
				EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
				// check durability
				if (equipmentLevel == null || 
					this.IsDurable || 
					EquipmentDurabilityType.None == equipmentLevel.durabilityType)
				{
					// GetEquipConditions returns the level's or the equipment's conditions. The
					// equipment is non-null here, so the result is non-null.
					return this.equipment.CanEquip(combatant) && this.GetEquipConditions().conditions.Check(combatant);
				}
			}
			return false;
		}

		/// <summary>
		/// Called when the shortcut is equipped.
		/// </summary>
		public void Equipped(Combatant combatant)
		{
			this.SetStartEffects(combatant);
			if (Application.isPlaying)
			{
				EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
				if (equipmentLevel != null)
				{
					MakinomSchematicAsset schematic = (equipmentLevel.ownEquipSchematics ? 
						equipmentLevel.schematics.equipSchematicAsset.StoredAsset :
						(
							this.equipment.ownEquipSchematics ? 
							this.equipment.equipSchematics.equipSchematicAsset.StoredAsset : 
							ORK.InventorySettings.inventorySchematics.equipmentEquipSchematics.equipSchematicAsset.StoredAsset
						)
					);
					if (schematic != null)
					{
						Schematic.Play(schematic, this, null, combatant, combatant, true, null, this.GetSelectedData());
					}
				}
			}
		}

		/// <summary>
		/// Called when the shortcut is unequipped.
		/// </summary>
		public void Unequipped(Combatant combatant)
		{
			this.RemoveStartEffects(combatant);
			if (Application.isPlaying)
			{
				EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
				if (equipmentLevel != null)
				{
					MakinomSchematicAsset schematic = (equipmentLevel.ownEquipSchematics ? 
						equipmentLevel.schematics.unequipSchematicAsset.StoredAsset :
						(
							this.equipment.ownEquipSchematics ? 
							this.equipment.equipSchematics.unequipSchematicAsset.StoredAsset : 
							ORK.InventorySettings.inventorySchematics.equipmentEquipSchematics.unequipSchematicAsset.StoredAsset
						)
					);
					if (schematic != null)
					{
						Schematic.Play(schematic, this, null, combatant, combatant, true, null, this.GetSelectedData());
					}
				}
			}
		}

		#endregion

		#region IBaseAttackContainer

		/// <summary>
		/// Gets the base attack.
		/// </summary>
		public AbilityShortcut GetCurrentBaseAttack(int index)
		{
			if (this.equipment != null && this.equipment.ownAttack && index >= 0 && index < this.equipment.baseAttack.Length)
			{
				AbilityShortcut ability = this.equipment.baseAttack[index].CreateShortcut(AbilityState.BaseAttack);
				// Returns the base attack only when IsUseable(None) is false.
				if (!ability.IsUseable(UseableIn.None))
				{
					return ability;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Gets all base attacks.
		/// </summary>
		public bool GetBaseAttacks(ref List<AbilityShortcut> list)
		{
			if (this.equipment != null && this.equipment.ownAttack)
			{
				for (int i = 0; i < this.equipment.baseAttack.Length; i++)
				{
					AbilityShortcut ability = 
						this.equipment.baseAttack[i].CreateShortcut(AbilityState.BaseAttack);
					if (ability != null && !list.Contains(ability))
					{
						list.Add(ability);
					}
				}
				return true;
			}
			return false;
		}

		#endregion

		#region ICounterChance

		/// <summary>
		/// Gets the counter attack.
		/// </summary>
		public AbilityShortcut GetCounterAttack()
		{
			if (this.equipment != null && this.equipment.ownCounter)
			{
				return this.equipment.counterAttack.CreateShortcut(AbilityState.CounterAttack);
			}
			return null;
		}

		#endregion

		#region IAbilityAdd

		/// <summary>
		/// Adds a new ability that can be used by the shortcut or changes the level of an available one.
		/// </summary>
		public void AddAbility(AbilityShortcut ability)
		{
			// Passive abilities always pass this check so their level can be raised or a duplicate
			// added. Active ones are skipped if an equal or higher level is already present.
			if (ability != null && (ability.IsPassive || !this.HasAbility(ability.Setting, ability.Level)))
			{
				if (this.abilityList == null)
				{
					this.abilityList = new List<AbilityShortcut>();
				}
				bool addAbility = true;
				for (int i = 0; i < this.abilityList.Count; i++)
				{
					if (this.abilityList[i].Setting == ability.Setting)
					{
						// A higher level replaces the stored entry in place. The old passive bonus
						// is removed from the wearer unless it is marked keepBonus.
						if (this.abilityList[i].Level < ability.Level)
						{
							PassiveAbility oldLevelPassive = this.abilityList[i].GetPassiveLevel();
							this.abilityList[i].Level = ability.Level;
							this.abilityList[i].UseLevel = ability.Level;
							MarkNewContent.Ability.MarkEachChange(this.abilityList[i]);
							addAbility = false;
							// remove old bonus
							if (this.equippedOn != null && oldLevelPassive != null && !oldLevelPassive.keepBonus)
							{
								oldLevelPassive.bonus.RemoveEffects(this.equippedOn.Owner, this.abilityList[i]);
							}
							break;
						}
						else if (this.abilityList[i].Level == ability.Level)
						{
							// An equal level adds a second entry only for passives. A lower
							// incoming level still gets added.
							addAbility = ability.IsPassive;
						}
					}
				}
				if (addAbility)
				{
					// A copy is stored, so later changes to the argument do not affect this list.
					ability = (AbilityShortcut)ability.GetCopy(0);
					ability.State = AbilityState.Equipment;
					this.abilityList.Add(ability);
				}
				// update being up-to-date
				if (this.equippedOn != null)
				{
					this.CheckAbilities(this.equippedOn.Owner);
				}
			}
		}
		
		/// <summary>
		/// Removes an ability or ability level.
		/// </summary>
		public void RemoveAbility(Ability ability)
		{
			if (this.abilityList != null)
			{
				for (int i = 0; i < this.abilityList.Count; i++)
				{
					if (this.abilityList[i].Setting == ability)
					{
						if (this.equippedOn != null)
						{
							this.equippedOn.Owner.Abilities.Remove(this.abilityList[i]);
						}
						this.abilityList.RemoveAt(i);
						// Removes only the first entry for that ability.
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Gets the added abilities.
		/// </summary>
		public void GetAddedAbilities(List<AbilityShortcut> list)
		{
			if (this.abilityList != null)
			{
				list.AddRange(this.abilityList);
			}
		}
		
		/// <summary>
		/// Checks if an ability (or more) is added.
		/// </summary>
		public bool HasAbility(Ability ability, int level)
		{
			if (this.abilityList != null)
			{
				for (int i = 0; i < this.abilityList.Count; i++)
				{
					if (this.abilityList[i].Setting == ability && this.abilityList[i].Level >= level)
					{
						return true;
					}
				}
			}
			return false;
		}

		#endregion

		#region ICombatantAbilities

		/// <summary>
		/// Registers the abilities changes.
		/// </summary>
		public void RegisterAbilities(Combatant c, Notify notify)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && this.IsDurable)
			{
				for (int i = 0; i < equipmentLevel.equipmentAbility.Length; i++)
				{
					if (equipmentLevel.equipmentAbility[i].ability.ability.StoredAsset != null)
					{
						equipmentLevel.equipmentAbility[i].statusConditions.RegisterStatusChanges(c, notify);
					}
				}
			}
			this.CheckAbilities(c);
		}
		
		/// <summary>
		/// Unregisters the abilities changes.
		/// </summary>
		public void UnregisterAbilities(Combatant c, Notify notify)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null)
			{
				for (int i = 0; i < equipmentLevel.equipmentAbility.Length; i++)
				{
					if (equipmentLevel.equipmentAbility[i].ability.ability.StoredAsset != null)
					{
						equipmentLevel.equipmentAbility[i].statusConditions.UnregisterStatusChanges(c, notify);
						c.Abilities.RemoveEquipmentAbility(this, equipmentLevel.equipmentAbility[i]);
					}
				}
				if (this.abilityList != null)
				{
					for (int i = 0; i < this.abilityList.Count; i++)
					{
						c.Abilities.Remove(this.abilityList[i]);
					}
				}
			}
		}
		
		/// <summary>
		/// Checks which equipment abilities the combatant gets or loses.
		/// </summary>
		public void CheckAbilities(Combatant c)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && 
				(this.IsDurable || EquipmentDurabilityType.None == equipmentLevel.durabilityType) && 
				this.Contribute)
			{
				for (int i = 0; i < equipmentLevel.equipmentAbility.Length; i++)
				{
					if (equipmentLevel.equipmentAbility[i].ability.ability.StoredAsset != null)
					{
						// The ability is granted only while it is not otherwise learned and its
						// conditions hold. For upgradeable abilities, it is granted until the
						// learn points reach the goal, after which the combatant is expected to
						// have learned it.
						if (!equipmentLevel.equipmentAbility[i].ability.HasLearned(c, false) &&
						    equipmentLevel.equipmentAbility[i].CanUse(c) && (equipmentLevel.equipmentAbility[i].IsLevelUpNone() ||
								this.abilityLearnPoints[i] < equipmentLevel.equipmentAbility[i].learnPoints))
						{
							c.Abilities.AddEquipmentAbility(this, equipmentLevel.equipmentAbility[i], i);
						}
						else
						{
							c.Abilities.RemoveEquipmentAbility(this, equipmentLevel.equipmentAbility[i]);
						}

					}
				}
				if (this.abilityList != null)
				{
					for (int i = 0; i < this.abilityList.Count; i++)
					{
						c.Abilities.Add(this.abilityList[i]);
					}
				}
			}
		}

		#endregion

		#region IEquipmentAbility

		/// <summary>
		/// Return all abilities this shortcut adds.
		/// </summary>
		/// <param name="addAttacks">Adds attack shortcuts.</param>
		/// <param name="addCounter">Adds the counter shortcut.</param>
		/// <param name="addEquipmentAbilities">Adds the passive equipment abilities.</param>
		public List<AbilityShortcut> GetAbilities(bool addAttacks, bool addCounter, bool addEquipmentAbilities)
		{
			List<AbilityShortcut> list = new List<AbilityShortcut>();
			if (addAttacks)
			{
				this.GetBaseAttacks(ref list);
			}
			if (addCounter)
			{
				AbilityShortcut counter = this.GetCounterAttack();
				if (counter != null)
				{
					list.Add(counter);
				}
			}
			if (addEquipmentAbilities)
			{
				EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
				if (equipmentLevel != null)
				{
					for (int i = 0; i < equipmentLevel.equipmentAbility.Length; i++)
					{
						if (equipmentLevel.equipmentAbility[i].ability.ability.StoredAsset != null)
						{
							list.Add(new EquipAbilityShortcut(this,
								equipmentLevel.equipmentAbility[i], i));
						}
					}
				}
				if (this.abilityList != null)
				{
					for (int i = 0; i < this.abilityList.Count; i++)
					{
						list.Add(this.abilityList[i]);
					}
				}
			}
			return list;
		}

		#endregion

		#region IEquipmentAbilityUpgrade

		/// <summary>
		/// Gets or sets the learn points.
		/// </summary>
		public int[] AbilityLearnPoints
		{
			get { return this.abilityLearnPoints; }
			set { this.abilityLearnPoints = value; }
		}

		#endregion

		#region IStatusBonus

		/// <summary>
		/// Gets the bonus.
		/// </summary>
		public virtual StatusPreviewInformation GetStatusBonus()
		{
			StatusPreviewInformation info = new StatusPreviewInformation(null);
			this.GetStatusBonus(ref info);
			return info;
		}
		
		/// <summary>
		/// Gets the bonus.
		/// </summary>
		public virtual void GetStatusBonus(ref StatusPreviewInformation info)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && (this.IsDurable || EquipmentDurabilityType.None == equipmentLevel.durabilityType))
			{
				if (this.statusBonus != null)
				{
					this.statusBonus.GetBonus(info);
				}
				for (int i = 0; i < this.level; i++)
				{
					// Bonus levels are cumulative only where keepBonus is set; the current level
					// always counts. For example, at level 3 with keepBonus only on level 1,
					// levels 1 and 3 apply. This filter is shared by every effect method below.
					if (this.equipment.level[i].keepBonus || i == this.level - 1)
					{
						this.equipment.level[i].bonus.GetBonus(ref info);
					}
				}
				
				for (int i = 0; i < equipmentLevel.setDefenceModifier.Length; i++)
				{
					if (equipmentLevel.setDefenceModifier[i].modifier.StoredAsset != null)
					{
						// Later entries overwrite earlier ones for the same modifier ID.
						info.defenceModifierID[equipmentLevel.setDefenceModifier[i].modifier.StoredAsset.Settings.ID] = 
							equipmentLevel.setDefenceModifier[i].index;
					}
				}
			}
		}
		
		/// <summary>
		/// Adds a random bonus.
		/// </summary>
		public virtual void AddRandomStatusBonus(RandomStatusBonusSettings settings)
		{
			if (settings.Has)
			{
				if (this.statusBonus == null)
				{
					this.statusBonus = new StatusBonusInstance();
				}
				settings.GetBonus(this.statusBonus);
				if (!this.statusBonus.HasAny())
				{
					this.statusBonus = null;
				}
			}
		}

		/// <summary>
		/// Removes all status bonuses.
		/// </summary>
		public virtual void RemoveAllStatusBonuses()
		{
			if (this.statusBonus != null)
			{
				this.statusBonus = null;
			}
		}

		/// <summary>
		/// Gets the status bonus for the status value.
		/// </summary>
		public int GetStatusValueBonus(Combatant user, StatusValueSetting statusValue)
		{
			int bonus = this.statusBonus != null && this.statusBonus.statusValue != null ? this.statusBonus.statusValue[statusValue.ID].value : 0;
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && 
				(this.IsDurable || EquipmentDurabilityType.None == equipmentLevel.durabilityType))
			{
				for (int i = 0; i < this.level; i++)
				{
					if (this.equipment.level[i].keepBonus || i == this.level - 1)
					{
						this.equipment.level[i].bonus.GetStatusValueBonus(user, statusValue, ref bonus);
					}
				}
			}
			return bonus;
		}

		#endregion

		#region IStatusBonusUse

		/// <summary>
		/// Sets the effect bonus for all in the status bonus list.
		/// </summary>
		public void SetStartEffects(Combatant owner)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && 
				(this.IsDurable || EquipmentDurabilityType.None == equipmentLevel.durabilityType) && 
				this.Contribute)
			{
				for (int i = 0; i < this.level; i++)
				{
					if (this.equipment.level[i].keepBonus || i == this.level - 1)
					{
						this.equipment.level[i].bonus.ChangeEffects(owner, this, 
							this.Variables, this.GetSelectedData());
					}
				}
			}
		}

		/// <summary>
		/// Removes all effects in the status boost list.
		/// </summary>
		public void RemoveStartEffects(Combatant owner)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			// Removal ignores durability, unlike applying, so effects added before the item wore
			// out can still be removed.
			if (equipmentLevel != null && this.Contribute)
			{
				for (int i = 0; i < this.level; i++)
				{
					if (this.equipment.level[i].keepBonus || i == this.level - 1)
					{
						this.equipment.level[i].bonus.RemoveEffects(owner, this);
					}
				}
			}
		}

		/// <summary>
		/// Check if we can apply the "effect" on "owner", this method gets called everytime (including the first).
		/// </summary>
		public bool CanApplyEffect(Combatant owner, StatusEffectSetting effect)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && 
				(this.IsDurable || EquipmentDurabilityType.None == equipmentLevel.durabilityType) && 
				this.Contribute)
			{
				SelectedDataHandler handler = this.GetSelectedData();
				for (int i = 0; i < this.level; i++)
				{
					if (this.equipment.level[i].keepBonus || i == this.level - 1)
					{
						if (!this.equipment.level[i].bonus.CanApplyEffect(owner, effect, this.Variables, handler))
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Check if we can remove the "effect" from "owner".
		/// </summary>
		public bool CanRemoveEffect(Combatant owner, StatusEffectSetting effect)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && 
				(this.IsDurable || EquipmentDurabilityType.None == equipmentLevel.durabilityType) && 
				this.Contribute)
			{
				SelectedDataHandler handler = this.GetSelectedData();
				for (int i = 0; i < this.level; i++)
				{
					if (this.equipment.level[i].keepBonus || i == this.level - 1)
					{
						if (!this.equipment.level[i].bonus.CanRemoveEffect(owner, effect, this.Variables, handler))
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Each time the owner use an attack ability (which damages the ennemy), 
		/// this method gets called.
		/// </summary>
		public void UseAttackEffects(Combatant owner, Combatant target, bool isBlocked, bool isCritical)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && 
				(this.IsDurable || EquipmentDurabilityType.None == equipmentLevel.durabilityType) && 
				this.Contribute)
			{
				SelectedDataHandler handler = this.GetSelectedData();
				for (int i = 0; i < this.level; i++)
				{
					if (this.equipment.level[i].keepBonus || i == this.level - 1)
					{
						this.equipment.level[i].bonus.UseAttackEffects(owner, target, isBlocked, isCritical, 
							this.Variables, handler);
					}
				}
			}
		}
		
		/// <summary>
		/// Uses the defence effects of the bonus levels.
		/// </summary>
		public void UseDefenceEffects(Combatant owner, Combatant target, bool isBlocked, bool isCritical)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && 
				(this.IsDurable || EquipmentDurabilityType.None == equipmentLevel.durabilityType) && 
				this.Contribute)
			{
				SelectedDataHandler handler = this.GetSelectedData();
				for (int i = 0; i < this.level; i++)
				{
					if (this.equipment.level[i].keepBonus || i == this.level - 1)
					{
						this.equipment.level[i].bonus.UseDefenceEffects(owner, target, isBlocked, isCritical,
							this.Variables, handler);
					}
				}
			}
		}

		/// <summary>
		/// Check if the effect should get replaced by another one.
		/// </summary>
		public bool CheckEffectReplacement(Combatant owner, ref StatusEffectSetting effect)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && 
				(this.IsDurable || EquipmentDurabilityType.None == equipmentLevel.durabilityType) && 
				this.Contribute)
			{
				SelectedDataHandler handler = this.GetSelectedData();
				for (int i = 0; i < this.level; i++)
				{
					if ((this.equipment.level[i].keepBonus || i == this.level - 1) && 
						this.equipment.level[i].bonus.CheckEffectReplacement(owner, ref effect))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gets a value indicating whether this instance has AttackChangesBlocked.
		/// </summary>
		public bool IsAttackChangesBlocked(Combatant owner)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && 
				(this.IsDurable || EquipmentDurabilityType.None == equipmentLevel.durabilityType) && 
				this.Contribute)
			{
				for (int i = 0; i < this.level; i++)
				{
					if ((this.equipment.level[i].keepBonus || i == this.level - 1) && 
						this.equipment.level[i].bonus.IsAttackChangesBlocked(owner))
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has AbilityChangesBlocked.
		/// </summary>
		public bool IsAbilityChangesBlocked(Combatant owner, AbilityShortcut ability)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && 
				(this.IsDurable || EquipmentDurabilityType.None == equipmentLevel.durabilityType) && 
				this.Contribute)
			{
				for (int i = 0; i < this.level; i++)
				{
					if ((this.equipment.level[i].keepBonus || i == this.level - 1) && 
						this.equipment.level[i].bonus.IsAbilityChangesBlocked(owner, ability))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gets a value indicating whether this instance has ItemChangesBlocked.
		/// </summary>
		public bool IsItemChangesBlocked(Combatant owner, ItemShortcut item)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && 
				(this.IsDurable || EquipmentDurabilityType.None == equipmentLevel.durabilityType) && 
				this.Contribute)
			{
				for (int i = 0; i < this.level; i++)
				{
					if ((this.equipment.level[i].keepBonus || i == this.level - 1) && 
						this.equipment.level[i].bonus.IsItemChangesBlocked(owner, item))
					{
						return true;
					}
				}
			}
			return false;
		}

		#endregion

		#region Durability

		/// <summary>
		/// Raises the durability changed event.
		/// </summary>
		protected virtual void FireDurabilityChanged()
		{
			if (durabilityChangedHandler != null)
			{
				durabilityChangedHandler();
			}
		}
	
		/// <summary>
		/// Sets the durability.
		/// Used on loading the game.
		/// </summary>
		public void SetDurability(float durability, float maxDurability)
		{
			// This is used on load. It only clamps down to the max and fires the change event. A
			// value of -1 stays the "no durability" marker.
			this.durability = durability;
			this.maxDurability = maxDurability;
			
			if (this.durability > this.maxDurability)
			{
				this.durability = this.maxDurability;
			}
			
			FireDurabilityChanged();
		}

		/// <summary>
		/// Gets a value indicating whether the shortcuts uses durability or not.
		/// </summary>
		public bool UseDurability
		{
			// -1 means the shortcut does not use durability. 0 means worn out, which IsDurable
			// treats as not durable.
			get { return this.durability >= 0; }
		}	

		/// <summary>
		/// Gets a value indicating whether the durability is not 0 or has no durability.
		/// </summary>
		public bool IsDurable
		{
			get { return this.durability == -1 || this.durability > 0; }
		}

		/// <summary>
		/// Gets the durability.
		/// </summary>
		public float Durability
		{
			get { return this.durability; }
		}

		/// <summary>
		/// Gets the max durability.
		/// </summary>
		public float MaxDurability
		{
			get { return this.maxDurability; }
		}

		/// <summary>
		/// Checks if the equipment can use the bonus or not (by durability).
		/// </summary>
		public bool DurabilityCanUse()
		{
			// Worn-out equipment blocks level up and upgrades unless its durability type is None.
			if (!this.IsDurable)
			{
				EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
				if (equipmentLevel != null && EquipmentDurabilityType.None == equipmentLevel.durabilityType)
				{
					return true;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Updates and returns the max durability.
		/// </summary>
		public float GetMaxDurability(Combatant combatant)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && equipmentLevel.useDurability)
			{
				this.maxDurability = equipmentLevel.maxDurability.GetValue(
					equipmentLevel.maxDurability.NeedsCall ? 
					new DataCall(combatant, null, this.GetSelectedData()) : 
					null);
			}
			return this.maxDurability;
		}
	
		/// <summary>
		/// Inits the durability for a member.
		/// </summary>
		public void InitDurability(Combatant combatant)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && equipmentLevel.useDurability)
			{
				this.maxDurability = equipmentLevel.maxDurability.GetValue(
					equipmentLevel.maxDurability.NeedsCall ? 
					new DataCall(combatant, null, this.GetSelectedData()) : 
					null);
				// Only the uninitialised marker or an over-max value is replaced, so existing wear
				// is kept when re-initialising.
				if (this.durability == -1 || this.durability > this.maxDurability)
				{
					this.durability = this.maxDurability;
				}
			}
			else
			{
				this.durability = -1;
			}
		}
		
		/// <summary>
		/// Resets the durability to the max.
		/// </summary>
		public void ResetDurability(Combatant combatant)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && equipmentLevel.useDurability)
			{
				this.maxDurability = equipmentLevel.maxDurability.GetValue(
					equipmentLevel.maxDurability.NeedsCall ? 
					new DataCall(combatant, null, this.GetSelectedData()) : 
					null);
				this.durability = this.maxDurability;
			}
			else
			{
				this.durability = -1;
			}
			FireDurabilityChanged();
		}
	
		/// <summary>
		/// Changes the durability.
		/// </summary>
		public void ChangeDurability(Combatant combatant, float value, SimpleOperator op)
		{
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && equipmentLevel.useDurability)
			{
				float old = this.durability;
				
				// The operator is applied before the max is recomputed, then the result is
				// clamped. For example, 5 minus 8 becomes 0.
				ValueHelper.UseSimpleOperator(ref this.durability, value, op);

				SelectedDataHandler selection = this.GetSelectedData();
				this.maxDurability = equipmentLevel.maxDurability.GetValue(
					equipmentLevel.maxDurability.NeedsCall ? 
					new DataCall(combatant, null, selection) : 
					null);
				
				if (this.durability <= 0)
				{
					this.durability = 0;
				}
				
				// diff is measured after clamping at 0, so it shows the real loss. The clamp to
				// the max happens later, so an over-max increase reports its unclamped gain.
				float diff = this.durability - old;
				if (diff < 0)
				{
					// on decrease
					if (ORK.ConsoleSettings.displayInventory)
					{
						if (this.equipment.ownConsoleDecrDurab)
						{
							this.equipment.consoleDecreaseDurability.Print(combatant, this, diff);
						}
						else if (
							this.equipment.TypeData != null && 
							this.equipment.TypeData.equipmentOwnConsoleDecrDurab)
						{
							this.equipment.TypeData.equipmentConsoleDecreaseDurability.Print(
								combatant, this, diff);
						}
						else
						{
							ORK.ConsoleSettings.durabilityDecreaseEquipment.Print(combatant, this, diff);
						}
					}
					if (this.equipment.ownNotifications && this.equipment.decrDurabNotification != null)
					{
						this.equipment.decrDurabNotification.Show(combatant, 
							this, diff);
					}
					else if (this.equipment.TypeData != null && 
						this.equipment.TypeData.equipmentOwnNotifications && 
						this.equipment.TypeData.equipmentDecrDurabNotification != null)
					{
						this.equipment.TypeData.equipmentDecrDurabNotification.Show(
							combatant, this, diff);
					}
					else
					{
						ORK.InventorySettings.notifications.equipmentDecreaseDurability.Show(
							combatant, this, diff);
					}
				}
				else if (diff > 0)
				{
					// on increase
					if (ORK.ConsoleSettings.displayInventory)
					{
						if (this.equipment.ownConsoleIncrDurab)
						{
							this.equipment.consoleIncreaseDurability.Print(combatant, this, diff);
						}
						else if (
							this.equipment.TypeData != null && 
							this.equipment.TypeData.equipmentOwnConsoleIncrDurab)
						{
							this.equipment.TypeData.equipmentConsoleIncreaseDurability.Print(
								combatant, this, diff);
						}
						else
						{
							ORK.ConsoleSettings.durabilityIncreaseEquipment.Print(combatant, this, diff);
						}
					}
					if (this.equipment.ownNotifications && this.equipment.incrDurabNotification != null)
					{
						this.equipment.incrDurabNotification.Show(combatant, 
							this, diff);
					}
					else if (this.equipment.TypeData != null && 
						this.equipment.TypeData.equipmentOwnNotifications && 
						this.equipment.TypeData.equipmentIncrDurabNotification != null)
					{
						this.equipment.TypeData.equipmentIncrDurabNotification.Show(
							combatant, this, diff);
					}
					else
					{
						ORK.InventorySettings.notifications.equipmentIncreaseDurability.Show(
							combatant, this, diff);
					}
				}
				
				// The outworn handling runs on every change that leaves durability at 0, including
				// repeated decreases at 0.
				if (this.durability <= 0)
				{
					// 0 durability left
					this.durability = 0;
					if (ORK.ConsoleSettings.displayInventory)
					{
						if (this.equipment.ownConsoleOutworn)
						{
							this.equipment.consoleOutworn.Print(combatant, this, diff);
						}
						else if (
							this.equipment.TypeData != null && 
							this.equipment.TypeData.equipmentOwnConsoleOutworn)
						{
							this.equipment.TypeData.equipmentConsoleOutworn.Print(
								combatant, this, diff);
						}
						else
						{
							ORK.ConsoleSettings.durabilityOutwornEquipment.Print(combatant, this, diff);
						}
					}
					if (this.equipment.ownNotifications && this.equipment.outwornNotification != null)
					{
						this.equipment.outwornNotification.Show(combatant, 
							this, diff);
					}
					else if (this.equipment.TypeData != null && 
						this.equipment.TypeData.equipmentOwnNotifications && 
						this.equipment.TypeData.equipmentOutwornNotification != null)
					{
						this.equipment.TypeData.equipmentOutwornNotification.Show(
							combatant, this, diff);
					}
					else
					{
						ORK.InventorySettings.notifications.equipmentOutwornDurability.Show(
							combatant, this, diff);
					}
				
					if (equipmentLevel.durabilityType == EquipmentDurabilityType.NoBonuses)
					{
						combatant.Abilities.ResetEquipmentAbilities();
						this.RemoveStartEffects(combatant);
						combatant.Status.MarkResetStatus();
					}
					else if (EquipmentDurabilityType.Unequip == equipmentLevel.durabilityType)
					{
						// Unequip passes the combatant, while Destroy passes null.
						combatant.Equipment.UnequipAccess(this, combatant);
					}
					else if (EquipmentDurabilityType.Destroy == equipmentLevel.durabilityType)
					{
						combatant.Equipment.UnequipAccess(this, null);
					}
					else if (EquipmentDurabilityType.Schematic == equipmentLevel.durabilityType)
					{
						MakinomSchematicAsset schematic = equipmentLevel.outwornSchematicAsset.StoredAsset;
						if (schematic != null)
						{
							Schematic.Play(schematic, this, null, combatant, combatant, true, null, selection);
						}
					}
				}
				else if (this.durability > this.maxDurability)
				{
					this.durability = this.maxDurability;
				}
				FireDurabilityChanged();
			}
		}
		#endregion

		#region ICombatantTargetSelection

		/// <summary>
		/// Gets the possible targets for the user.
		/// </summary>
		/// <returns>The possible targets.</returns>
		/// <param name="user">User.</param>
		/// <param name="available">To choose from. If null all possible combantants are taken.</param>
		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			List<Combatant> targets = new List<Combatant>();
			
			if (available == null)
			{
				available = ORK.Game.Combatants.Get(user, true, null,
					Consider.No, Consider.Ignore, Consider.Ignore, null);
			}
			
			for (int i = 0; i < available.Count; i++)
			{
				if (this.CanEquip(available[i]))
				{
					targets.Add(available[i]);
				}
			}
			return targets;
		}

		/// <summary>
		/// Checks if it can target the specified combatant or not.
		/// </summary>
		public bool CanTarget(Combatant user, Combatant target)
		{
			return this.CanEquip(target);
		}

		#endregion

		#region ICombatantUse

		/// <summary>
		/// Indicates if the shortcut can be used at that certain time.
		/// </summary>
		public bool IsUseable(UseableIn useIn)
		{
			return true;
		}

		/// <summary>
		/// Checks if the shortcut is usable or not.
		/// </summary>
		public bool CanUse(Combatant c, bool checkTime, bool checkUseCosts)
		{
			return this.CanEquip(c);
		}

		/// <summary>
		/// Checks if the shortcut is dropable or not.
		/// </summary>
		public bool IsDropable()
		{
			return this.equipment.dropable;
		}

		/// <summary>
		/// Calls the combatant selection for the shortcut.
		/// </summary>
		/// <param name="parent">Parent UI.</param>
		public void CallCombatantSelection(ICombatantSelectionOrigin parent, bool useAction)
		{
			if (this.Setting.ownMenuTargetSelection)
			{
				this.Setting.menuTargetSelection.Use(this, parent, useAction,
					ORK.CombatantSelections.equipTarget.StoredAsset);
			}
			else if (this.ItemType != null)
			{
				this.ItemType.menuTargetSelection.Use(this, parent, useAction,
					ORK.CombatantSelections.equipTarget.StoredAsset);
			}
		}

		/// <summary>
		/// Uses the shortcut.
		/// </summary>
		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			if (targets.Count > 0 && targets[0] != null && this.CanEquip(targets[0]))
			{
				// Equips onto the first target only. Other targets are ignored.
				targets[0].Equipment.EquipAccess(null, this, user, targets[0], true);
				return true;
			}
			return false;
		}

		#endregion

		#region ICustomSettings

		/// <summary>
		/// Uses the custom settings.
		/// </summary>
		public virtual void UseCustomSettings(string key, object user, object target, string info, 
			VariableHandler variables, SelectedDataHandler selectedData)
		{
			CustomSettings.Use(this, key, user, target, info, variables, selectedData, this.customSettings);
		}

		/// <summary>
		/// Gets the instance of the key.
		/// </summary>
		public virtual ICustomSettingsInstance GetCustomSettingsInstance(string key)
		{
			return CustomSettings.GetInstance(key, this.customSettings);
		}

		#endregion

		#region IEquipmentShortcut

		/// <summary>
		/// Gets the equipment ID.
		/// </summary>
		public int ID
		{
			get { return this.equipment != null ? this.equipment.ID : -1; }
		}

		#endregion

		#region ITypeContent

		/// <summary>
		/// Gets the type content.
		/// </summary>
		public IContent GetTypeContent()
		{
			return this.ItemType;
		}

		#endregion

		#region ILanguageContent

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string GetName()
		{
			if (string.IsNullOrEmpty(this.name))
			{
				return this.equipment != null ? this.equipment.GetName(this.level) : "";
			}
			// A custom name may hold <level>, which is filled with the formatted current level.
			return this.name.Replace("<level>", this.equipment != null ? 
				this.equipment.FormatLevel(this.level) : this.level.ToString());
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string RenameableName
		{
			get { return this.name; }
			// <name> in a new name is replaced with the current name, so renaming can extend the
			// existing name.
			set { this.name = value.Replace("<name>", this.GetName()); }
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		public string RenameableDescription
		{
			get { return this.description; }
			set { this.description = value.Replace("<description>", this.GetDescription()); }
		}

		/// <summary>
		/// Gets the short name.
		/// </summary>
		public string GetShortName()
		{
			return this.equipment != null ? this.equipment.GetShortName(this.level) : "";
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		public string GetDescription()
		{
			string description = "";
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (string.IsNullOrEmpty(this.description))
			{
				if (equipmentLevel != null && equipmentLevel.overrideContent.ownDescription)
				{
					description = equipmentLevel.overrideContent.description.Current;
				}
				else if (this.equipment != null)
				{
					description = this.equipment.languageContent.Current.description;
				}
			}
			else
			{
				description = this.description;
			}
			// Bonus text is inserted before the durability and level placeholders are replaced, so
			// those tags inside bonus texts still get filled.
			if (description.Contains("<bonus>"))
			{
				StatusPreviewInformation info = this.GetStatusBonus();
				description = info.GetBonusTexts(description);
			}
			if (this.UseDurability)
			{
				description = 
					description.
					Replace("<durabilitymax2>", this.MaxDurability.ToString("0.00")).
					Replace("<durabilitymax1>", this.MaxDurability.ToString("0.0")).
					Replace("<durabilitymax>", this.MaxDurability.ToString("0")).
					Replace("<durability2>", this.Durability.ToString("0.00")).
					Replace("<durability1>", this.Durability.ToString("0.0")).
					Replace("<durability>", this.Durability.ToString("0"));
			}
			else
			{
				// Without durability, all durability tags are removed rather than left in the
				// text.
				description = 
					description.
					Replace("<durabilitymax2>", "").
					Replace("<durabilitymax1>", "").
					Replace("<durabilitymax>", "").
					Replace("<durability2>", "").
					Replace("<durability1>", "").
					Replace("<durability>", "");
			}
			description = description.Replace("<level>", this.equipment != null ? 
				this.equipment.FormatLevel(this.level) : this.level.ToString());
			if (equipmentLevel != null && equipmentLevel.variableSettings.useVariableDescription)
			{
				description = TextHelper.ReplaceSpecials(description, this.Variables);
			}
			return description;
		}

		/// <summary>
		/// Gets the icon text code.
		/// </summary>
		public string GetIconTextCode()
		{
			return this.equipment != null ? this.equipment.GetIconTextCode(this.level) : "";
		}

		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		public Texture GetIconTexture()
		{
			return this.equipment != null ? this.equipment.GetIconTexture(this.level) : null;
		}

		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		public virtual Sprite GetIconSprite()
		{
			return this.equipment != null ? this.equipment.GetIconSprite(this.level) : null;
		}

		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			string content = (this.equipment != null ? this.equipment.GetCustomContentNoReplace(contentKey, this.level) : "");
			if (content.Contains("<bonus>"))
			{
				StatusPreviewInformation info = this.GetStatusBonus();
				content = info.GetBonusTexts(content);
			}
			if (this.UseDurability)
			{
				content = 
					content.
					Replace("<durabilitymax2>", this.MaxDurability.ToString("0.00")).
					Replace("<durabilitymax1>", this.MaxDurability.ToString("0.0")).
					Replace("<durabilitymax>", this.MaxDurability.ToString("0")).
					Replace("<durability2>", this.Durability.ToString("0.00")).
					Replace("<durability1>", this.Durability.ToString("0.0")).
					Replace("<durability>", this.Durability.ToString("0"));
			}
			else
			{
				content = 
					content.
					Replace("<durabilitymax2>", "").
					Replace("<durabilitymax1>", "").
					Replace("<durabilitymax>", "").
					Replace("<durability2>", "").
					Replace("<durability1>", "").
					Replace("<durability>", "");
			}
			content = content.Replace("<level>", this.equipment != null ? 
				this.equipment.FormatLevel(this.level) : this.level.ToString());
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && equipmentLevel.variableSettings.useVariableCustomContent)
			{
				content = TextHelper.ReplaceSpecials(content, this.Variables);
			}
			return content;
		}

		/// <summary>
		/// Gets the text for the combatant.
		/// </summary>
		public string GetInfo(Combatant c)
		{
			return ORK.TextDisplaySettings.quantityText.GetEquipmentText(this);
		}

		/// <summary>
		/// Gets the drag shortcut wrapper for the shortcut.
		/// </summary>
		/// <returns>The drag shortcut wrapper.</returns>
		/// <param name="user">User.</param>
		public DragShortcutWrapper GetDrag(Combatant user)
		{
			return new DragShortcutWrapper(this, user);
		}

		/// <summary>
		/// Gets the bonus text.
		/// </summary>
		public virtual string GetBonusText()
		{
			return ORK.TextDisplaySettings.bonusDisplay.GetText(this.GetStatusBonus());
		}

		/// <summary>
		/// Gets the prefab settings.
		/// </summary>
		public EquipmentPrefabSettings GetPrefabSettings()
		{
			if (this.equipment != null)
			{
				// Prefab and portrait lookups take a zero-based level index.
				return this.equipment.GetPrefabSettings(this.level - 1);
			}
			return null;
		}

		/// <summary>
		/// Gets the instantiated prefab.
		/// </summary>
		public GameObject ViewerPrefabInstance
		{
			get { return this.viewerPrefabInstance; }
			set { this.viewerPrefabInstance = value; }
		}

		/// <summary>
		/// Gets the portrait for the datacall.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			if (this.equipment != null)
			{
				return this.equipment.GetPortrait(this, portraitType, level - 1);
			}
			return null;
		}

		#endregion

		#region MarkNewContent

		/// <summary>
		/// Unmarks the new content.
		/// </summary>
		public void UnmarkNewContent(object value)
		{
		}

		/// <summary>
		/// Gets or sets a value, indicating if the shortcut is new.
		/// </summary>
		public bool IsNewContent
		{
			get { return this.isNewContent; }
			set 
			{
				if (this.isNewContent != value)
				{
					this.isNewContent = value;
				}
			}
		}

		/// <summary>
		/// Marks the first add.
		/// </summary>
		public bool MarkFirstAdd()
		{
			return MarkNewContent.Equipment.MarkFirstAdd(this);
		}

		/// <summary>
		/// Marks each add.
		/// </summary>
		public bool MarkEachAdd()
		{
			return MarkNewContent.Equipment.MarkEachAdd(this);
		}

		/// <summary>
		/// Marks each change.
		/// </summary>
		public bool MarkEachChange()
		{
			return MarkNewContent.Equipment.MarkEachChange(this);
		}

		/// <summary>
		/// Unmarks the new shortcuts in the view.
		/// </summary>
		public bool UnmarkView(Combatant owner, object value = null)
		{
			if (MarkNewContent.Equipment.UnmarkView(this, value))
			{
				owner.Inventory.Equipment.MarkDataChanged(false);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Unmarks the new shortcuts when reselecting a inventory.
		/// </summary>
		public bool UnmarkSelection(Combatant owner, object value = null)
		{
			if (MarkNewContent.Equipment.UnmarkSelection(this, value))
			{
				owner.Inventory.Equipment.MarkDataChanged(true);
				return true;
			}
			return false;
		}

		#endregion

		#region IPreviewable

		/// <summary>
		/// Gets the preview.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="selectedPreview">Selected preview.</param>
		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			return combatant.Status.GetPreviewChanges(
				combatant.Status.GetStatusChanges(
					combatant.Equipment.GetFakeEquip(null, this)));
		}

		#endregion

		#region ISaveData

		/// <summary>
		/// Gets a savable object as a DataObject.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			// This assumes a non-null equipment. A shortcut without one cannot be saved.
			data.Set("equipmentGUID", this.equipment.GUID);
			data.Set("guid", this.guid);
			data.Set("level", this.level);
			data.Set("quantity", this.quantity);
			data.Set("lvlPoints", this.lvlPoints);
			data.Set("durability", this.durability);
			data.Set("maxDurability", this.maxDurability);
			data.Set("name", this.name);
			data.Set("description", this.description);
			data.Set("timestamp", this.timestamp);
			if (this.statusBonus != null)
			{
				data.Set("statusBonus", this.statusBonus.SaveGame());
			}
			if (this.abilityLearnPoints != null)
			{
				data.Set("abilityLearnPoints", this.abilityLearnPoints);
			}
			data.Set("isNewContent", this.isNewContent);

			// Writes the runtime type so that loaders can rebuild subclasses.
			data.Set(DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName(this.GetType()));
			
			// variables
			EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
			if (equipmentLevel != null && 
				equipmentLevel.variableSettings.variableSave && 
			    this.variableHandler != null)
			{
				data.Set("variables", this.variableHandler.SaveGame());
			}
			
			if (this.abilityList != null && this.abilityList.Count > 0)
			{
				// abilities
				DataObject[] saveAbilityList = new DataObject[this.abilityList.Count];
				for (int i = 0; i < this.abilityList.Count; i++)
				{
					saveAbilityList[i] = this.abilityList[i].SaveGame();
				}
				data.Set("abilityList", saveAbilityList);
			}
			
			if (equipmentLevel != null)
			{
				equipmentLevel.customSettings.SaveGame(data, this.customSettings);
			}
			
			return data;
		}
		
		/// <summary>
		/// Loads the savable object.
		/// </summary>
		public void LoadGame(DataObject data)
		{
			if (data != null)
			{
				string equipmentGUID = "";
				data.Get("equipmentGUID", ref equipmentGUID);
				// The equipment is resolved by its GUID. If none is found, every other field keeps
				// its current value.
				this.equipment = ORK.Equipment.Get(equipmentGUID);
				if (this.equipment != null)
				{
					data.Get("guid", ref this.guid);
					data.Get("level", ref this.level);
					data.Get("quantity", ref this.quantity);
					data.Get("lvlPoints", ref this.lvlPoints);
					data.Get("durability", ref this.durability);
					data.Get("maxDurability", ref this.maxDurability);
					data.Get("isNewContent", ref this.isNewContent);
					data.Get("name", ref this.name);
					data.Get("description", ref this.description);
					data.Get("timestamp", ref this.timestamp);

					DataObject statusBonusData = data.GetFile("statusBonus");
					if (statusBonusData != null)
					{
						this.statusBonus = new StatusBonusInstance();
						this.statusBonus.LoadGame(statusBonusData);
					}
					else
					{
						// With no "statusBonus" file, bonus data is rebuilt from separate
						// "statusValue", "attackModifier" and "defenceModifier" entries. Status
						// values are matched by GUID. Modifier arrays are copied up to the current
						// capacity and any extras are dropped.
						DataObject statusValueData = data.GetFile("statusValue");
						if (statusValueData != null)
						{
							this.statusBonus = new StatusBonusInstance();
							this.statusBonus.InitStatusValues();
							for (int i = 0; i < ORK.StatusValues.Count; i++)
							{
								statusValueData.Get(ORK.StatusValues.Get(i).GUID, ref this.statusBonus.statusValue[i].value);
							}
						}
						if (data.ContainsArray<DataObject>("attackModifier"))
						{
							DataObject[] attackModifiers = data.GetFileArray("attackModifier");
							if (attackModifiers != null)
							{
								if (this.statusBonus == null)
								{
									this.statusBonus = new StatusBonusInstance();
								}
								this.statusBonus.InitAttackModifiers();
								for (int i = 0; i < attackModifiers.Length; i++)
								{
									if (i < this.statusBonus.attackModifier.Length)
									{
										this.statusBonus.attackModifier[i].LoadGame(attackModifiers[i]);
									}
								}
							}
						}
						if (data.ContainsArray<DataObject>("defenceModifier"))
						{
							DataObject[] defenceModifiers = data.GetFileArray("defenceModifier");
							if (defenceModifiers != null)
							{
								if (this.statusBonus == null)
								{
									this.statusBonus = new StatusBonusInstance();
								}
								this.statusBonus.InitDefenceModifiers();
								for (int i = 0; i < defenceModifiers.Length; i++)
								{
									if (i < this.statusBonus.defenceModifier.Length)
									{
										this.statusBonus.defenceModifier[i].LoadGame(defenceModifiers[i]);
									}
								}
							}
						}
					}

					EquipmentLevel equipmentLevel = this.GetEquipmentLevel();
					if (equipmentLevel != null)
					{
						// Saved learn points are copied into an array sized for the current level.
						// Extra entries are dropped and missing ones stay 0.
						this.abilityLearnPoints = new int[equipmentLevel.equipmentAbility.Length];
						int[] abilityLearnPoints = null;
						if (data.Get("abilityLearnPoints", out abilityLearnPoints))
						{
							Array.Copy(abilityLearnPoints, this.abilityLearnPoints, 
								Mathf.Min(abilityLearnPoints.Length, this.abilityLearnPoints.Length));
						}
					}
					else
					{
						this.abilityLearnPoints = new int[0];
					}

					if (equipmentLevel != null)
					{
						if (equipmentLevel.variableSettings.variableSave)
						{
							DataObject variablesData = data.GetFile("variables");
							if (variablesData != null)
							{
								this.variableHandler = new VariableHandler();
								this.variableHandler.LoadGame(variablesData);
								// Loaded variables are kept as saved unless variableUseWhenLoading
								// re-applies the level's variable changes on top. Without saved
								// variables, the defaults are initialised.
								if (equipmentLevel.variableSettings.variableUseWhenLoading)
								{
									this.InitVariables(null);
								}
							}
							else
							{
								this.InitVariables(null);
							}
						}
						else
						{
							this.InitVariables(null);
						}
						// register after init!
						RegisterUpdateVariables();
					}

					// Ability entries whose ability no longer resolves are skipped.
					if ((data.GetFileArray("abilityList")) != null)
					{
						// abilities
						DataObject[] saveAbilityList = data.GetFileArray("abilityList");
						if (saveAbilityList.Length > 0)
						{
							this.abilityList = new List<AbilityShortcut>();
							for (int i = 0; i < saveAbilityList.Length; i++)
							{
								AbilityShortcut shortcut = new AbilityShortcut();
								shortcut.LoadGame(saveAbilityList[i]);
								if (shortcut.Setting != null)
								{
									this.abilityList.Add(shortcut);
								}
							}
						}
					}

					if (equipmentLevel != null)
					{
						this.customSettings = equipmentLevel.customSettings.LoadGame(this, data);
					}
				}
			}
			
		}
		#endregion
		#endregion
	}
}
