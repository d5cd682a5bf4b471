using UnityEngine;
using System.Collections.Generic;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Specific inventory shortcut.
	/// </summary>
	public class ItemShortcut : IInventoryShortcut<Item>, IInventoryShortcut, IPriceShortcut, IShortcut, IContent, ISaveData, IPreviewable, 
		IPortraitContent, ITypeContent, IContentCombatantInfo, IGUID, IMarkNewContent, IVariableSource, ITimestamp, ITargetRange, ICastTime, 
		IRenameable, IUIShortcut, IVariableInit, IUseCostDisplay, IReuseTime, ICallCombatantSelection, IKeySchematicStarter, ICustomSettings
	{
		/// <summary>
		/// The item.
		/// </summary>
		protected Item item;
		/// <summary>
		/// The variable handler.
		/// </summary>
		protected VariableHandler variableHandler;
		/// <summary>
		/// The custom settings
		/// </summary>
		protected Dictionary<string,ICustomSettingsInstance> customSettings;
		
		/// <summary>
		/// The GUID.
		/// </summary>
		protected string guid = "";
		
		/// <summary>
		/// The quantity.
		/// </summary>
		protected int quantity = 0;
		/// <summary>
		/// The quantity changed event handler.
		/// </summary>
		protected NotifyShortcut quantityChangedHandler;
		/// <summary>
		/// Seperate event handler for the simple quantity changed event.
		/// </summary>
		protected Notify simpleQuantityChangedHandler;
		
		/// <summary>
		/// The timestamp.
		/// </summary>
		protected float timestamp = 0.0f;
		
		/// <summary>
		/// The use count.
		/// </summary>
		protected int useCount = -1;
		/// <summary>
		/// The max use count.
		/// </summary>
		protected int maxUseCount = -1;
		/// <summary>
		/// The use count changed event handler.
		/// </summary>
		protected Notify useCountChangedHandler;
		
		/// <summary>
		/// If the content is new.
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
		/// Occurs when the quantity changed.
		/// </summary>
		public event NotifyShortcut QuantityChanged
		{
			add
			{
				this.quantityChangedHandler += value;
			}
			remove
			{
				this.quantityChangedHandler -= value;
			}
		}

		/// <summary>
		/// Occurs when the quantity changed (without passing the shortcut).
		/// </summary>
		public event Notify SimpleQuantityChanged
		{
			add
			{
				this.simpleQuantityChangedHandler += value;
			}
			remove
			{
				this.simpleQuantityChangedHandler -= value;
			}
		}

		/// <summary>
		/// Occurs when the use count changed.
		/// </summary>
		public event Notify UseCountChanged
		{
			add
			{
				this.useCountChangedHandler += value;
			}
			remove
			{
				this.useCountChangedHandler -= value;
			}
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ItemShortcut"/> class.
		/// </summary>
		public ItemShortcut()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ItemShortcut"/> class.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <param name="quantity">Quantity.</param>
		public ItemShortcut(Item item, int quantity)
		{
			// The item has to be set first, since every later step reads its settings through
			// Setting.
			this.item = item;
			
			this.quantity = quantity;
			
			// Variables are set up before the use count reset and the init schematic, so both see
			// initialised values. A null combatant means the active group leader.
			this.InitVariables(null);
			this.RegisterUpdateVariables();
			
			// A new stack starts with a full reset of its use count, taken from the item's
			// settings for the group leader.
			this.ResetUseCount(ORK.Game.ActiveGroup.Leader, UseCountResetType.All);

			// Custom settings instances are created new here. ChangeSettings and LoadGame restore
			// them from data instead.
			this.customSettings = this.Setting.customSettings.CreateInstances(this);

			// An init schematic on the item wins over the general item init schematic from the
			// inventory settings.
			var schematic = this.Setting.ownInitSchematic ? this.Setting.initSchematicAsset.StoredAsset : ORK.InventorySettings.inventorySchematics.itemInitSchematicAsset.StoredAsset;

			// The schematic only runs while the game is playing, so stacks created in the editor
			// have no side effects.
			if (schematic != null && Application.isPlaying)
			{
				Schematic.Play(schematic, this, null, ORK.Game.ActiveGroup.Leader, ORK.Game.ActiveGroup.Leader, true, null, this.GetSelectedData());
			}
		}

		/// <summary>
		/// Changes the settings.
		/// </summary>
		/// <param name="item">New setting.</param>
		public virtual void ChangeSettings(Item item)
		{
			// The custom settings data is written out with the old item's settings before the item
			// is swapped, so the new item's settings can load it again below.
			var data = new DataObject();
			this.Setting.customSettings.SaveGame(data, this.customSettings);

			this.item = item;

			this.InitVariables(null);
			this.RegisterUpdateVariables();

			this.ResetUseCount(ORK.Game.ActiveGroup.Leader, UseCountResetType.All);

			// The new item's custom settings are rebuilt from the data saved under the old item.
			this.customSettings = this.Setting.customSettings.LoadGame(this, data);

			var schematic = this.Setting.ownInitSchematic ? this.Setting.initSchematicAsset.StoredAsset : ORK.InventorySettings.inventorySchematics.itemInitSchematicAsset.StoredAsset;

			if (schematic != null && Application.isPlaying)
			{
				Schematic.Play(schematic, this, null, ORK.Game.ActiveGroup.Leader, ORK.Game.ActiveGroup.Leader, true, null, this.GetSelectedData());
			}
		}
		
		/// <summary>
		/// Gets the item shortcut.
		/// </summary>
		/// <returns>The item shortcut.</returns>
		/// <param name="value">Shortcut value.</param>
		public static ItemShortcut GetItemShortcut(object value)
		{
			// A shop wrapper is unwrapped one level. Anything else that is not an ItemShortcut
			// gives null.
			IShortcut shortcut = ORKComponentHelper.ToShortcut(value);
			
			if (shortcut is ItemShortcut)
			{
				return (ItemShortcut)shortcut;
			}
			else if (shortcut is ShopWrapperShortcut)
			{
				shortcut = ((ShopWrapperShortcut)shortcut).Shortcut;
				
				if (shortcut is ItemShortcut)
				{
					return (ItemShortcut)shortcut;
				}
			}
			
			return null;
		}
		
		#region IInventoryShortcut implementation
		public virtual string GUID
		{
			get
			{
				return this.guid;
			}
			set
			{
				this.guid = value;
			}
		}
		
		/// <summary>
		/// Splits the shortcut into two.
		/// </summary>
		/// <returns>The new shortcut.</returns>
		/// <param name="newQuantity">New quantity.</param>
		public IInventoryShortcut Split(int newQuantity)
		{
			// The copy comes back with the requested quantity, so assigning the field directly
			// here fires no events on the new stack.
			ItemShortcut split = this.GetCopy(newQuantity) as ItemShortcut;

			split.quantity = newQuantity;
			// Goes through the property so this stack raises its quantity events. If any quantity
			// remains, the property also refills this stack's use count.
			this.Quantity -= newQuantity;
			
			return split;
		}
		
		/// <summary>
		/// Gets a copy of the shortcut.
		/// </summary>
		/// <returns>The new copy.</returns>
		/// <param name="newQuantity">New quantity.</param>
		public IShortcut GetCopy(int newQuantity)
		{
			// Built through a save and load round trip, so the copy gets its item, guid, name,
			// description, timestamp, use count, custom settings and saved variables from this
			// stack.
			ItemShortcut copy = new ItemShortcut();
			
			copy.LoadGame(this.SaveGame());
			
			// Variables are copied separately, because the save only holds them when the item's
			// variable saving is on. This handler replaces whatever LoadGame set up.
			if (this.variableHandler != null)
			{
				copy.variableHandler = new VariableHandler();
				copy.variableHandler.LoadGame(this.variableHandler.GetCopyData());
			}
			
			// A negative newQuantity keeps the saved quantity, e.g. GetCopy(-1) on a stack of 4
			// gives a copy of 4.
			if (newQuantity >= 0)
			{
				copy.quantity = newQuantity;
			}
			copy.isNewContent = this.isNewContent;
			
			// Needed again because the copy may now hold a different handler from the one LoadGame
			// subscribed to.
			copy.RegisterUpdateVariables();
			
			return copy;
		}

		/// <summary>
		/// Check if the shortcut is the same as another shortcut.
		/// Checks for item and modifier data, next to some internal values.
		/// </summary>
		/// <param name="shortcut">Other shortcut.</param>
		public bool IsEqual(IShortcut shortcut)
		{
			// Quantity, guid, use count, timestamp and new content state are not compared. Two
			// stacks that differ only in those count as equal.
			ItemShortcut other = shortcut as ItemShortcut;

			return other != null
				&& item == other.item
				&& this.name == other.name
				&& this.description == other.description
				&& ( // both without variables or equal variables
					(this.variableHandler == null || this.variableHandler.IsEmpty)
					&& (other.variableHandler == null || other.variableHandler.IsEmpty)
					|| (this.variableHandler != null && other.variableHandler != null && this.variableHandler.IsEqual(other.variableHandler))
				);
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is hidden.
		/// </summary>
		/// <value><c>true</c> if this instance is hidden; otherwise, <c>false</c>.</value>
		public bool IsHidden
		{
			get
			{
				return this.Setting.hidden || (this.Setting.TypeData != null && this.Setting.TypeData.hidden);
			}
		}
		
		/// <summary>
		/// Gets or sets the quantity.
		/// </summary>
		/// <value>The quantity.</value>
		public int Quantity
		{
			get
			{
				return this.quantity;
			}
			set
			{
				if (this.quantity != value)
				{
					// Using up one item of a stack refills the use count for the next one. E.g.
					// quantity 3, use count 0, max 5: setting 2 makes the use count 5. Dropping to
					// 0 or raising the quantity leaves it unchanged.
					if ( // if less than previous and this is greater than zero
						value < this.quantity && value > 0)
					{
						// reset the use count
						this.UseCount = this.maxUseCount;
					}

					// Listeners run after the new value is stored, so they read the updated
					// quantity.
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
		/// Gets the formatted quantity.
		/// </summary>
		/// <value>The formatted quantity.</value>
		public string QuantityFormatted
		{
			get
			{
				return this.FormatQuantity(this.Quantity);
			}
		}
		
		/// <summary>
		/// Formats the quantity.
		/// </summary>
		/// <returns>The quantity.</returns>
		/// <param name="quantity">Quantity.</param>
		public string FormatQuantity(int quantity)
		{
			return this.Setting.FormatQuantity(quantity);
		}
		
		/// <summary>
		/// Gets the item setting.
		/// </summary>
		/// <returns>The setting.</returns>
		public Item Setting
		{
			get
			{
				return this.item;
			}
		}

		/// <summary>
		/// Gets the selected data handler.
		/// </summary>
		/// <returns>The selected data.</returns>
		public virtual SelectedDataHandler GetSelectedData()
		{
			return SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, this);
		}
		
		/// <summary>
		/// Gets the item type data.
		/// </summary>
		/// <returns>The item type.</returns>
		public ItemType ItemType
		{
			get
			{
				return this.Setting.TypeData;
			}
		}
		
		/// <summary>
		/// Gets the secondary item type.
		/// </summary>
		/// <returns>The secondary item type.</returns>
		/// <param name="index">Index.</param>
		public ItemType GetSecondaryItemType(int index)
		{
			if (index < this.Setting.secondaryItemType.Length && this.Setting.secondaryItemType[index].StoredAsset != null)
			{
				return this.Setting.secondaryItemType[index].StoredAsset.Settings;
			}

			return null;
		}
		
		/// <summary>
		/// Determines whether the item has a specific item type.
		/// </summary>
		/// <returns><c>true</c> if is item type the specified type checkParent; otherwise, <c>false</c>.</returns>
		/// <param name="type">Type.</param>
		/// <param name="checkParent">If set to <c>true</c> check parent.</param>
		public bool IsItemType(ItemType type, bool checkParent)
		{
			return this.Setting.IsType(type, checkParent);
		}
		
		/// <summary>
		/// Fills a list with all used item type data.
		/// </summary>
		/// <param name="addToList">List to fill.</param>
		public void GetItemType(List<ItemType> addToList)
		{
			this.Setting.GetType(addToList);
		}
		
		/// <summary>
		/// Gets the type of the inventory add.
		/// </summary>
		/// <value>The type of the inventory add.</value>
		public InventoryAddType InventoryAddType
		{
			get
			{
				// The same order applies here: the item's own override, then the item type's, then
				// the inventory default.
				if (this.Setting.overrideInventoryAddType)
				{
					return this.Setting.inventoryAddType;
				}
				else if (this.ItemType != null && this.ItemType.overrideInventoryAddType)
				{
					return this.ItemType.inventoryAddType;
				}

				return ORK.InventorySettings.itemAddType;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the inventory space is calculated per stack.
		/// </summary>
		/// <value><c>true</c> if inventory space per stack; otherwise, <c>false</c>.</value>
		public bool InventorySpacePerStack
		{
			get
			{
				return this.Setting != null ? this.Setting.InventorySpace.perStack : false;
			}
		}
		
		/// <summary>
		/// Gets the occupied space by the item.
		/// </summary>
		/// <returns>The occupied space.</returns>
		/// <param name="quantity">Quantity.</param>
		public float GetOccupiedSpace(int quantity)
		{
			if (this.Setting != null)
			{
				InventorySpace space = this.Setting.InventorySpace;
				
				if (space.perStack)
				{
					int stackLimit = this.Setting.StackLimit;
					// A stack limit of 0 or less means one stack holds any quantity, so the space
					// is counted once.
					if (stackLimit <= 0 || quantity <= stackLimit)
					{
						return space.space;
					}
					else
					{
						// E.g. stack limit 10, quantity 25, space 2: two full stacks plus one
						// partial stack gives 3 * 2 = 6.
						int full = quantity / stackLimit;
						quantity -= stackLimit * full;
						
						return (full + (quantity > 0 ? 1 : 0)) * space.space;
					}
				}
				else
				{
					// Without per-stack counting, each unit takes space, e.g. 25 * 2 = 50.
					return quantity * space.space;
				}
			}
			
			return 0.0f;
		}
		
		/// <summary>
		/// Gets the quantity for a specific available inventory space.
		/// </summary>
		/// <returns>The quantity for space</returns>
		/// <param name="availableSpace">Available space.</param>
		public int GetQuantityForSpace(float availableSpace)
		{
			if (this.Setting != null)
			{
				InventorySpace space = this.Setting.InventorySpace;
				
				if (space.space > 0.0f)
				{
					if (space.perStack)
					{
						// Whole stacks that fit, times the stack limit. E.g. 7 space available, 2
						// per stack, limit 10: 3 stacks, so 30.
						return (int)(availableSpace / space.space) * this.Setting.StackLimit;
					}
					
					// E.g. 7 space available at 2 per unit fits 3 units. Fractions are dropped.
					return (int)(availableSpace / space.space);
				}
			}
			
			// Also returned when the item takes no space.
			return -1; // not limited
		}
		
		/// <summary>
		/// Gets the stack limit.
		/// </summary>
		/// <value>The stack limit.</value>
		public int StackLimit
		{
			get
			{
				return this.Setting != null ? this.Setting.StackLimit : 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is full stack size.
		/// </summary>
		/// <value><c>true</c> if this instance is full stack; otherwise, <c>false</c>.</value>
		public bool IsFullStack
        {
            get
            {
				var stack = this.StackLimit;
				// A stack limit of 0 or less never counts as a full stack.
				return stack > 0 ? (this.quantity >= stack) : false;
            }
        }
		
		/// <summary>
		/// Determines whether this instance is stealable.
		/// </summary>
		/// <returns><c>true</c> if this instance is stealable; otherwise, <c>false</c>.</returns>
		public bool Stealable
		{
			get
			{
				return this.Setting != null ? this.Setting.stealable : false;
			}
		}
		
		/// <summary>
		/// Determines whether this instance is sellable.
		/// </summary>
		/// <returns><c>true</c> if this instance is sellable; otherwise, <c>false</c>.</returns>
		public bool Sellable
		{
			get
			{
				return this.Setting != null ? this.Setting.price.sellable : false;
			}
		}
		
		/// <summary>
		/// Determines whether this instance keeps zero quantity.
		/// </summary>
		/// <returns><c>true</c> if this instance keeps zero quantity; otherwise, <c>false</c>.</returns>
		public bool KeepZeroQuantity
		{
			get
			{
				// The item's own setting comes first, then the item type's, then the general
				// inventory setting.
				if (this.Setting.keepZeroQuantity == ToggleSettingOverride.UseGeneral)
				{
					if (this.ItemType != null && this.ItemType.keepZeroQuantity != ToggleSettingOverride.UseGeneral)
					{
						return ToggleSettingOverride.Enabled  == this.ItemType.keepZeroQuantity;
					}
					
					return ORK.InventorySettings.keepZeroQuantity;
				}

				return ToggleSettingOverride.Enabled == this.Setting.keepZeroQuantity;
			}
		}
		
		/// <summary>
		/// Gets or sets the timestamp.
		/// </summary>
		/// <value>The timestamp.</value>
		public float Timestamp
		{
			get
			{
				return this.timestamp;
			}
			set
			{
				this.timestamp = value;
			}
		}
		#endregion
		
		#region IShortcut implementation
		/// <summary>
		/// Start a keyed schematic setting.
		/// </summary>
		/// <param name="callKey">Call key.</param>
		/// <param name="machineObject">Machine object.</param>
		/// <param name="startingObject">Starting object.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="finishedCallback">Finished callback.</param>
		public void StartKeySchematic(string callKey, object machineObject, object startingObject, VariableHandler localVariables, Notify finishedCallback)
		{
			KeySchematicSetting schematic = this.Setting.GetCustomSchematic(callKey);
			
			// The callback still runs when no schematic exists for the key, so callers waiting on
			// it always continue.
			if (schematic != null)
			{
				schematic.StartSchematic(machineObject, startingObject, this.GetSelectedData(), localVariables, finishedCallback);
			}
			else if (finishedCallback != null)
			{
				finishedCallback();
			}
		}

		/// <summary>
		/// Gets the UI shortcut settings.
		/// </summary>
		/// <returns>The UI settings.</returns>
		public virtual UI.UIShortcutSettings GetUISettings()
		{
			// The item's own UI comes first, then the item type's, then the general item UI, and
			// finally the default shortcut UI.
			if (this.Setting.ownShortcutUI)
			{
				return this.Setting.shortcutUI;
			}
			if (this.Setting.TypeData != null && this.Setting.TypeData.itemOwnShortcutUI)
			{
				return this.Setting.TypeData.itemShortcutUI;
			}
			if (ORK.ShortcutSettings.ownItemUI)
			{
				return ORK.ShortcutSettings.itemUI;
			}
			return ORK.ShortcutSettings.defaultUI;
		}
		#endregion
		#region IPriceShortcut implementation
		/// <summary>
		/// Determines whether this instance can buy the shortcut with the specific currency.
		/// </summary>
		/// <returns><c>true</c> if this instance can buy the specified currency combatant quantity priceModifier; otherwise, <c>false</c>.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual bool CanBuy(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// HasVariables is checked first, so a stack without variables passes null instead of
			// creating an empty handler through Variables. The other price calls below follow the
			// same rule.
			return this.Setting.price.CanBuy(currency, combatant, this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity, priceModifier);
		}

		/// <summary>
		/// Gets the buy price text.
		/// </summary>
		/// <returns>The buy price text.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual string GetBuyPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			return this.Setting.price.GetBuyPriceText(currency, combatant, this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity, priceModifier);
		}

		/// <summary>
		/// Gets the HUD buy price cost.
		/// </summary>
		/// <param name="list">List to add costs.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.Setting.price.GetHUDBuyPriceCost(list, currency, combatant, this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the buy price shortcuts.
		/// </summary>
		/// <returns>The buy price shortcuts.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual List<IShortcut> GetBuyPriceShortcuts(Currency currency, Combatant combatant)
		{
			return this.Setting.price.GetBuyPriceShortcuts(currency, combatant, this.HasVariables ? this.Variables : null, this.GetSelectedData());
		}
		
		/// <summary>
		/// Use the buy price.
		/// </summary>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void UseBuyPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.Setting.price.UseBuyPrice(currency, combatant, this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the buy price sorting value.
		/// </summary>
		/// <returns>The buy price sorting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetBuyPriceSorting(Combatant combatant, int quantity)
		{
			return this.Setting.price.GetBuyPriceSorting(combatant, this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity);
		}
		
		/// <summary>
		/// Combines the buy price.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void CombineBuyPrice(List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.Setting.price.CombineBuyPrice(list, currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the max buy quantity.
		/// </summary>
		/// <returns>The max buy quantity.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual int GetMaxBuyQuantity(Currency currency, Combatant combatant, GetModifiedPrice priceModifier)
		{
			return this.Setting.price.GetMaxBuyQuantity(currency, combatant, this.HasVariables ? this.Variables : null, this.GetSelectedData(), priceModifier);
		}
		
		/// <summary>
		/// Determines whether this instance can sell the specific quantity of the shortcut.
		/// </summary>
		/// <returns><c>true</c> if this instance can sell the specified combatant quantity priceModifier; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CanSell(Combatant combatant)
		{
			return this.Setting.price.CanSell(combatant, this.HasVariables ? this.Variables : null, this.GetSelectedData());
		}

		/// <summary>
		/// Gets the sell price text.
		/// </summary>
		/// <returns>The sell price text.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual string GetSellPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			return this.Setting.price.GetSellPriceText(currency, combatant, this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the HUD sell price cost.
		/// </summary>
		/// <param name="list">List to add costs.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void GetHUDSellPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.Setting.price.GetHUDSellPriceCost(list, currency, combatant, this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the sell price shortcuts.
		/// </summary>
		/// <returns>The sell price shortcuts.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual List<IShortcut> GetSellPriceShortcuts(Currency currency, Combatant combatant)
		{
			return this.Setting.price.GetSellPriceShortcuts(currency, combatant, this.HasVariables ? this.Variables : null, this.GetSelectedData());
		}
		
		/// <summary>
		/// Use the sell price.
		/// </summary>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void UseSellPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.Setting.price.UseSellPrice(currency, combatant, this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the sell price sorting value.
		/// </summary>
		/// <returns>The sell price sorting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetSellPriceSorting(Combatant combatant, int quantity)
		{
			return this.Setting.price.GetSellPriceSorting(combatant, this.HasVariables ? this.Variables : null, this.GetSelectedData(), quantity);
		}
		
		/// <summary>
		/// Combines the sell price.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void CombineSellPrice(List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.Setting.price.CombineSellPrice(list, currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
		}
		#endregion
		
		#region IItemUseAccess implementation
		/// <summary>
		/// Gets the cast time setting.
		/// </summary>
		/// <returns>The cast time.</returns>
		/// <param name="user">User.</param>
		public CastTime GetCastTimeSetting(Combatant user)
		{
			// The item's own cast time is used when set. Otherwise the general item cast time from
			// the battle settings applies.
			if (this.Setting.ownCastTime)
			{
                return this.Setting.castTime.GetCastTime(user);
			}

            return ORK.BattleSettings.itemCastTime.GetCastTime(user);
		}
		
		/// <summary>
		/// Shows the console text for casting.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="statusChangesTarget">Status changes target.</param>
		public void ShowCastingConsoleText(Combatant user, List<Combatant> target, Dictionary<Combatant,StatusChangeInformation> statusChangesTarget)
		{
			// Console text also falls back in order: the item, then the item type, then the
			// general action cast text.
			if (this.Setting.ownConsoleCast)
			{
				this.Setting.consoleCast.Print(user, target, statusChangesTarget, this);
			}
			else if (this.Setting.TypeData != null && this.Setting.TypeData.itemOwnConsoleCast)
			{
				this.Setting.TypeData.itemConsoleCast.Print(user, target, statusChangesTarget, this);
			}
			else
			{
				ORK.ConsoleSettings.actionCast.Print(user, target, statusChangesTarget, this);
			}
		}
		
		/// <summary>
		/// Shows the console text for casting cancel.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="statusChangesTarget">Status changes target.</param>
		public void ShowCancelCastingConsoleText(Combatant user, List<Combatant> target,Dictionary<Combatant,StatusChangeInformation> statusChangesTarget)
		{
			if (this.Setting.ownConsoleCastCancel)
			{
				this.Setting.consoleCastCancel.Print(user, target, statusChangesTarget, this);
			}
			else if (this.Setting.TypeData != null && this.Setting.TypeData.itemOwnConsoleCastCancel)
			{
				this.Setting.TypeData.itemConsoleCastCancel.Print(user, target, statusChangesTarget, this);
			}
			else
			{
				ORK.ConsoleSettings.actionCastCancel.Print(user, target, statusChangesTarget, this);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the shortcut has variables.
		/// </summary>
		/// <value><c>true</c> if this instance has variables; otherwise, <c>false</c>.</value>
		public bool HasVariables
		{
			get
			{
				// This does not create a handler, unlike Variables.
				return this.variableHandler != null;
			}
		}

		/// <summary>
		/// Gets the variables.
		/// </summary>
		/// <value>The variables.</value>
		public VariableHandler Variables
		{
			get
			{
				// Reading Variables creates an empty handler on demand, after which HasVariables
				// is true.
				if (this.variableHandler == null)
				{
					this.variableHandler = new VariableHandler();
				}
				
				return this.variableHandler;
			}
		}
		
		/// <summary>
		/// Initializes the variables.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void InitVariables(Combatant combatant)
		{
			// With no combatant given, variable changes are evaluated for the active group leader.
			if (combatant == null)
			{
				combatant = ORK.Game.ActiveGroup.Leader;
			}
			
			// Both the regular and the update variable changes are applied at init, so
			// update-driven values start out consistent.
			if (this.Setting.variableSettings.variableChanges.HasChanges)
			{
				this.Setting.variableSettings.variableChanges.SetVariables(new DataCall(combatant, this.Variables, this.GetSelectedData()));
			}
			if (this.Setting.variableSettings.HasUpdateChanges)
			{
				this.Setting.variableSettings.updateVariableChanges.SetVariables(new DataCall(combatant, this.Variables, this.GetSelectedData()));
			}
		}
		
		/// <summary>
		/// Registers the update variables changes.
		/// </summary>
		protected void RegisterUpdateVariables()
		{
			if (this.Setting.variableSettings.HasUpdateChanges)
			{
				// The handler is removed before it is added, so calling this more than once never
				// subscribes it twice.
				this.Variables.Changed -= this.UpdateVariableChanges;
				this.Variables.Changed += this.UpdateVariableChanges;
			}
		}
		
		/// <summary>
		/// Applies the update variable changes.
		/// </summary>
		public void UpdateVariableChanges()
		{
			if (this.Setting.variableSettings.HasUpdateChanges)
			{
				// The handler is unsubscribed while the update changes run. Otherwise the changes
				// they make would raise Changed again and call this method recursively.
				this.Variables.Changed -= this.UpdateVariableChanges;
				this.Setting.variableSettings.updateVariableChanges.SetVariables(new DataCall(
					ORK.Game.ActiveGroup.Leader, this.Variables, this.GetSelectedData()));
				this.Variables.Changed += this.UpdateVariableChanges;
			}
		}
		
		/// <summary>
		/// Determines whether this instance has possible targets for the specified user and available combatants.
		/// </summary>
		/// <returns>Is true if it has targets.</returns>
		/// <param name="user">User.</param>
		/// <param name="available">Available.</param>
		public bool HasPossibleTargets(Combatant user, List<Combatant> available)
		{
			return this.Setting.TargetSelection.HasPossibleTargets(user, available, this);
		}
		
		/// <summary>
		/// Gets a list with possible targets for the specified user and available combatant list.
		/// </summary>
		/// <returns>The possible targets.</returns>
		/// <param name="user">User.</param>
		/// <param name="available">Available.</param>
		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			return this.Setting.TargetSelection.GetPossibleTargets(user, available, this);
		}
		
		/// <summary>
		/// Determines whether the combatant is a possible target.
		/// </summary>
		/// <returns><c>true</c> if can target the specified user target; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public bool CanTarget(Combatant user, Combatant target)
		{
			return this.Setting.TargetSelection.CanTarget(user, target);
		}
		
		/// <summary>
		/// Determines whether the combatant is a target if toggled.
		/// </summary>
		/// <returns><c>true</c> if can target the specified user target; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public bool CanTargetToggled(Combatant user, Combatant target)
		{
			// When the item can toggle its target type, the check uses the toggled target type
			// instead of the normal one.
			return this.Setting.TargetSelection.IsTargetTypeToggled() ? 
				this.Setting.TargetSelection.CanTargetToggled(user, target) :
					this.Setting.TargetSelection.CanTarget(user, target);
		}
		
		/// <summary>
		/// Determines whether this instance can select a target by the combatant.
		/// </summary>
		/// <returns><c>true</c> if this instance can select no target; otherwise, <c>false</c>.</returns>
		public virtual bool IsNoneTarget()
		{
			return this.Setting.TargetSelection.IsNoneTarget();
		}
		
		/// <summary>
		/// Determines whether the item is used on none selection target.
		/// </summary>
		/// <returns><c>true</c> if is none target selection the specified user target; otherwise, <c>false</c>.</returns>
		public bool IsNoneTargetSelection()
		{
			// This only holds for a none target that still needs player input: picking a grid cell
			// in a grid battle, or a raycast that needs interaction.
			return this.Setting.TargetSelection.IsNoneTarget() && 
				((ORK.Battle.Grid != null && this.Setting.TargetSelection.noneSelectGridCell)
				|| (this.Setting.TargetSelection.targetRaycast != null && this.Setting.TargetSelection.targetRaycast.NeedInteraction()));
		}
		
		/// <summary>
		/// Determines whether the item is a single target target.
		/// </summary>
		/// <returns><c>true</c> if is single target; otherwise, <c>false</c>.</returns>
		public virtual bool IsSingleTarget()
		{
			// While target range toggling is active, single and group are swapped. IsGroupTarget
			// below mirrors this.
			if ( // if toggle and setting toggle is on
				this.Setting.TargetSelection.targetRangeToggle && 
				ORK.TargetSettings.TargetRangeToggle)
            {
                return this.Setting.TargetSelection.IsGroupTarget();
            }

            return this.Setting.TargetSelection.IsSingleTarget();
		}
		
		/// <summary>
		/// Determines whether the item is a group target.
		/// </summary>
		/// <returns><c>true</c> if is group target; otherwise, <c>false</c>.</returns>
		public virtual bool IsGroupTarget()
		{
			if ( // if toggle and setting toggle is on
				this.Setting.TargetSelection.targetRangeToggle && 
				ORK.TargetSettings.TargetRangeToggle)
            {
                return this.Setting.TargetSelection.IsSingleTarget();
            }

            return this.Setting.TargetSelection.IsGroupTarget();
		}
		
		/// <summary>
		/// Determines whether this instance can toggle between target range.
		/// </summary>
		/// <returns><c>true</c> if this instance can toggle target range; otherwise, <c>false</c>.</returns>
		public virtual bool CanToggleTargetRange()
		{
			return this.Setting.TargetSelection.CanToggleTargetRange();
		}
		
		/// <summary>
		/// Determines whether this instance can toggle between target types.
		/// </summary>
		/// <returns><c>true</c> if this instance can toggle between target types; otherwise, <c>false</c>.</returns>
		public virtual bool CanToggleTargetType()
		{
			return this.Setting.TargetSelection.CanToggleTargetType();
		}
		
		/// <summary>
		/// Determines whether this instance is in range of the combatants.
		/// </summary>
		/// <returns><c>true</c> if this instance in range the specified target; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public bool InRange(Combatant user, Combatant target)
		{
			// An item that is useable nowhere is never in range, whatever the distance.
			return UseableIn.None != this.Setting.useableIn 
				&& this.Setting.TargetSelection.InUseRange(user, target, this);
		}
		#endregion
		
		#region IItemAccess implementation
		/// <summary>
		/// Determines whether this instance is useable in the specified type of useIn.
		/// </summary>
		/// <returns><c>true</c> if this instance is useable the specified useIn; otherwise, <c>false</c>.</returns>
		/// <param name="useIn">Use in.</param>
		public bool IsUseable(UseableIn useIn)
		{
			return this.Setting.IsUseable(useIn);
		}
		
		/// <summary>
		/// Checks if the item can be used by a combatant, optionally checks the requirements, the use time
		/// and the used action bar value cost.
		/// </summary>
		/// <returns><c>true</c>, if use was caned, <c>false</c> otherwise.</returns>
		/// <param name="user">User.</param>
		/// <param name="checkTime">If true, checks use time.</param>
		/// <param name="checkUseCosts">If true, checks use costs.</param>
		public bool CanUse(Combatant user, bool checkTime, bool checkUseCosts)
		{
			// With no use count (max below 0) any quantity above 0 allows use. An item limited to
			// battle ignores a used up count outside battle. The user's battle state is only read
			// when the count is used up.
			return
				this.quantity > 0 
				&& (!this.HasUseCount || this.useCount > 0 || (this.Setting.useCount.onlyInBattle && !user.Battle.InBattle))
				&& this.Setting.CanUse(user, checkTime, checkUseCosts, this, null, this.GetSelectedData());
		}
		
		/// <summary>
		/// Determines whether this instance is dropable.
		/// </summary>
		/// <returns><c>true</c> if this instance is dropable; otherwise, <c>false</c>.</returns>
		public bool IsDropable()
		{
			return this.Setting.dropable;
		}
		
		/// <summary>
		/// Calls the combatant selection.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="useAction">If set to <c>true</c> use action.</param>
		public void CallCombatantSelection(ICombatantSelectionOrigin parent, bool useAction)
		{
			if (this.Setting.ownMenuTargetSelection)
			{
				this.Setting.menuTargetSelection.Use(this, parent, useAction, ORK.CombatantSelections.itemTarget.StoredAsset);
			}
			else if (this.ItemType != null)
			{
				this.ItemType.menuTargetSelection.Use(this, parent, useAction, ORK.CombatantSelections.itemTarget.StoredAsset);
			}
		}
		
		/// <summary>
		/// Use the item for a user and targets.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="targets">Targets.</param>
		/// <param name="useAction">If set to <c>true</c> use action for use.</param>
		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			if (this.CanUse(user, true, true))
			{
				// CheckTargets may remove targets that are not valid. If none are left, nothing
				// happens and false is returned.
				this.Setting.TargetSelection.CheckTargets(user, ref targets, this);
				
				if (targets.Count > 0)
				{
					// With useAction the item is queued as an action for the user. Otherwise its
					// effects are applied at once.
					if (useAction)
					{
						ItemAction action = new ItemAction(user, this);
						this.Setting.TargetSelection.SetTargets(action, user, targets);

						user.Actions.AddAccess(action, false);
					}
					else
					{
						this.Setting.UseAccess(this, user, targets, null, false, true, 1.0f, 1.0f, null, null, this.GetSelectedData(), null, null);
					}
					
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Automatically uses the item for a user.
		/// </summary>
		/// <param name="user">User.</param>
		public bool AutoUse(Combatant user)
		{
			// Passing null as the available list leaves the choice of candidates to the target
			// selection.
			if (this.CanUse(user, true, true) && this.HasPossibleTargets(user, null))
			{
				BaseAction action = new ItemAction(user, this);
				
				List<Combatant> possibleGroup = new List<Combatant>();
				List<Combatant> possibleSingle = new List<Combatant>();
				
				// Candidates come from all combatants in battle range. The action then picks its
				// own targets from them.
				ORK.Game.Combatants.Get(ref possibleGroup, ref possibleSingle, user, true, Battle.BattleRange, Consider.Ignore, Consider.Ignore);
				
				// auto-target
				action.AutoTarget(null, possibleGroup, possibleSingle);
				
				user.Actions.AddAccess(action, false);
				
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the reuse time setting.
		/// </summary>
		/// <returns>The reuse time.</returns>
		/// <param name="user">User.</param>
		public ReuseTime GetReuseTimeSetting(Combatant user)
		{
			// The item's own reuse time wins over the general item reuse time.
			if (this.Setting.ownReuseTime)
			{
                return this.Setting.reuseTime.GetReuseTime(user, ActionReuseStartType.Start, true);
            }

            return ORK.BattleSettings.itemReuseTime.GetReuseTime(user, ActionReuseStartType.Start, true);
		}

		/// <summary>
		/// Determines whether the reuse of this instance is blocked for a specific combatant.
		/// </summary>
		/// <returns><c>true</c> if is reuse blocked the specified user; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		public bool IsReuseBlocked(Combatant user)
		{
			return user.Battle.IsReuseBlocked(this);
		}
		
		/// <summary>
		/// Gets the reuse time text.
		/// </summary>
		/// <returns>The reuse time text.</returns>
		/// <param name="user">User.</param>
		/// <param name="decimals">Decimals.</param>
		public string GetReuseTimeText(Combatant user, int decimals)
		{
			return user.Battle.GetReuseTimeText(this, decimals);
		}
		
		/// <summary>
		/// Formats a reuse time value into text.
		/// </summary>
		/// <returns>The reuse time formatted.</returns>
		/// <param name="seconds">Seconds.</param>
		public string GetReuseTimeFormatted(float seconds)
		{
			return (this.Setting.ownTimeFormat ? this.Setting.timeFormat : ORK.TextDisplaySettings.timeFormatting).Format(seconds);
		}
		
		/// <summary>
		/// Gets the reuse time.
		/// </summary>
		/// <returns>The reuse time.</returns>
		/// <param name="user">User.</param>
		public float GetReuseTime(Combatant user)
		{
			return user.Battle.GetReuseTime(this);
		}
		
		/// <summary>
		/// Gets the max reuse time.
		/// </summary>
		/// <returns>The max reuse time.</returns>
		/// <param name="user">User.</param>
		public float GetMaxReuseTime(Combatant user)
		{
			return user.Battle.GetMaxReuseTime<ItemShortcut>(this);
		}
		#endregion
		#region IUseCount implementation
		/// <summary>
		/// Fires the use count changed event.
		/// </summary>
		public virtual void FireUseCountChanged()
		{
			if (this.useCountChangedHandler != null)
			{
				this.useCountChangedHandler();
			}
		}
		
		/// <summary>
		/// Sets and checks custom use count values. Use count and max use count are the actual
		/// use count values while max use count must not be negative.
		/// </summary>
		/// <param name="useCount">Use count.</param>
		/// <param name="maxUseCount">Max use count.</param>
		public virtual void SetUseCount(int useCount, int maxUseCount)
		{
			// Unlike the UseCount setter, this sets the max as well and always fires the change
			// event.
			this.useCount = useCount;
			this.maxUseCount = maxUseCount;

			// make sure they are valid
			if (this.useCount < 0)
			{
				// Negative counts are clamped to 0. A count above the max is cut to the max unless
				// overcounting is allowed, e.g. max 3 and count 5 gives 3.
				this.useCount = 0;
			}
			else if (this.useCount > this.maxUseCount && !this.Setting.useCount.allowOvercount)
			{
				this.useCount = this.maxUseCount;
			}
			
			this.FireUseCountChanged();
		}
		
		/// <summary>
		/// Gets or sets the use count.
		/// </summary>
		/// <value>The use count.</value>
		public virtual int UseCount
		{
			get
			{
				return this.useCount;
			}
			set
			{
				// Ignored when the stack has no use count or the value is unchanged, so no event
				// fires in either case.
				if (this.HasUseCount && this.useCount != value)
				{
					this.useCount = value;
					if (this.useCount < 0)
					{
						this.useCount = 0;
					}
					else if (this.useCount > this.maxUseCount && !this.Setting.useCount.allowOvercount)
					{
						this.useCount = this.maxUseCount;
					}
					
					this.FireUseCountChanged();
				}
			}
		}
		
		/// <summary>
		/// Gets the max use count.
		/// </summary>
		/// <value>The max use count.</value>
		public virtual int MaxUseCount
		{
			get
			{
				return this.maxUseCount;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has use count.
		/// </summary>
		/// <value><c>true</c> if this instance has use count; otherwise, <c>false</c>.</value>
		public virtual bool HasUseCount
		{
			get
			{
				// A max use count below 0 means the use count is not used, which is also the
				// default.
				return this.maxUseCount >= 0;
			}
		}
		
		/// <summary>
		/// Resets the use count.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="resetType">Reset type.</param>
		public virtual void ResetUseCount(Combatant user, UseCountResetType resetType)
		{
			// The use count and max are written through the refs. Selected data is only built when
			// the max uses value needs a call.
			this.Setting.useCount.ResetUseCount(user, 
				resetType, ref this.useCount, ref this.maxUseCount, null,
				this.Setting.useCount.use && this.Setting.useCount.maxUses.NeedsCall ? this.GetSelectedData() : null);
			
			this.FireUseCountChanged();
		}
		
		/// <summary>
		/// Changes the use count.
		/// </summary>
		/// <param name="change">Change.</param>
		/// <param name="floatOperator">Float operator.</param>
		public virtual void ChangeUseCount(int change, FloatOperator floatOperator)
		{
			if (this.HasUseCount)
			{
				// The operator works on a local copy. The result then goes through the UseCount
				// setter for clamping and the change event.
				int newUseCount = this.useCount;

				floatOperator.Use(ref newUseCount, change);
				
				this.UseCount = newUseCount;
			}
		}
		#endregion
		#region IIndexData implementation
		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public int ID
        {
            get
            {
                return this.item.ID;
            }
        }
		#endregion
		#region ITypeContent implementation
		/// <summary>
		/// Gets the type of the content.
		/// </summary>
		/// <returns>The type content.</returns>
		public IContent GetTypeContent()
		{
			return this.ItemType;
		}
		#endregion
		#region ILanguageData implementation
		/// <summary>
		/// See <see cref="VeldaRia.Makinom.BaseLanguageData.GetName()"/>
		/// </summary>
		public string GetName()
        {
            // A name given through renaming replaces the item's name. Clearing it to empty falls
            // back to the item's name.
            if (string.IsNullOrEmpty(this.name))
            {
                return this.Setting.GetName();
            }

            return this.name;
        }
		/// <summary>
		/// See <see cref="VeldaRia.Makinom.BaseLanguageData.GetShortName()"/>
		/// </summary>
		public string GetShortName()
        {
            return this.Setting.GetShortName();
        }

		public string RenameableName
        {
            get
            {
                return this.name;
            }
            set
            {
                // "<name>" in the new value is replaced with the current name before it is stored,
                // so a rename can extend the old name.
                this.name = value.Replace("<name>", this.GetName());
            }
        }

		public string RenameableDescription
        {
            get
            {
                return this.description;
            }
            set
            {
                // "<description>" is replaced with the current description, including any variable
                // replacement done by GetDescription.
                this.description = value.Replace("<description>", this.GetDescription());
            }
        }
		
		/// <summary>
		/// See <see cref="VeldaRia.Makinom.BaseLanguageData.GetDescription()"/>
		/// </summary>
		public string GetDescription()
		{
			string desc = "";
			
			if (string.IsNullOrEmpty(this.description))
			{
                desc = this.Setting.languageContent.Current.description;
			}
            else
            {
                desc = this.description;
            }
			
			// check if variables setting to replace text
			if (this.Setting.variableSettings.useVariableDescription)
            {
				// Reading Variables here creates a handler if there is none, so a description with
				// variables can give an otherwise unused stack a handler.
				desc = TextHelper.ReplaceSpecials(desc, this.Variables);
			}
			
			return desc;
		}
		/// <summary>
		/// See <see cref="VeldaRia.Makinom.BaseLanguageData.GetIconTextCode()"/>
		/// </summary>
		public string GetIconTextCode()
        {
            return this.Setting.GetIconTextCode();
        }
		/// <summary>
		/// See <see cref="VeldaRia.Makinom.BaseLanguageData.GetIconTexture()"/>
		/// </summary>
		public Texture GetIconTexture()
        {
            return this.Setting.GetIconTexture();
        }
		/// <summary>
		/// See <see cref="VeldaRia.Makinom.BaseLanguageData.GetIconSprite()"/>
		/// </summary>
		public virtual Sprite GetIconSprite()
		{
			return this.Setting.GetIconSprite();
		}
		#endregion
		#region ICustomContentData implementation
		/// <summary>
		/// Gets the custom content of a content key.
		/// </summary>
		public virtual string GetCustomContent(string contentKey)
		{
			// get the custom content
			string content = this.Setting.GetCustomContentNoReplace(contentKey);
			
			// check if variables setting to replace text
			if (this.Setting.variableSettings.useVariableCustomContent)
            {
				// Reading Variables here can also create an empty handler.
				content = TextHelper.ReplaceSpecials(content, this.Variables);
			}
			
			return content;
		}
		#endregion
		#region ITextDisplayData implementation
		/// <summary>
		/// Gets the info quantity text.
		/// </summary>
		/// <returns>The info.</returns>
		/// <param name="combatant">Combatant.</param>
		public string GetInfo(Combatant combatant)
		{
			// return the quantity text
			return ORK.TextDisplaySettings.quantityText.GetItemText(this);
		}
		#endregion
		#region IUseCostDisplay implementation
		/// <summary>
		/// See <see cref="VeldaRia.ORKFramework.IUseCostDisplay.GetUseCostText()"/>
		/// </summary>
		public string GetUseCostText(Combatant user)
        {
            // Outside battle, the battle system chosen in the use cost display settings decides
            // the action cost shown.
            return this.Setting.useCost.GetCostText(user, this, 
			   this.GetActionCost(user, ORK.Battle.System != null ? ORK.Battle.System : ORK.TextDisplaySettings.useCostDisplay.actionCostBattleSystem.GetBattleSystem()), null, this.GetSelectedData());
        }
		/// <summary>
		/// See <see cref="VeldaRia.ORKFramework.IUseCostDisplay.GetHUDUseCost()"/>
		/// </summary>
		public void GetHUDUseCost(Combatant user, List<HUDBaseCostWrapper> list)
        {
            this.Setting.useCost.GetHUDCost(user, this, 
				this.GetActionCost(user, ORK.Battle.System != null ? ORK.Battle.System : ORK.TextDisplaySettings.useCostDisplay.actionCostBattleSystem.GetBattleSystem()), list, null, this.GetSelectedData());
        }
		
		/// <summary>
		/// Gets the action cost for the item.
		/// <para>Needs the active battle system.</para>
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">User.</param>
		public float GetActionCost(Combatant user)
		{
			return this.GetActionCost(user, ORK.Battle.System != null ? ORK.Battle.System : ORK.TextDisplaySettings.useCostDisplay.actionCostBattleSystem.GetBattleSystem());
		}
		
		/// <summary>
		/// Gets the action cost for the action.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">User.</param>
		/// <param name="battleSystem">Battle system.</param>
		public float GetActionCost(Combatant user, BattleSystem battleSystem)
		{
			// Without a battle system the action cost is 0.
			if (battleSystem != null)
			{
				return battleSystem.settings.GetItemActionCost(user, this, null, this.GetSelectedData());
			}
			
			return 0.0f;
		}
		#endregion
		#region IDragShortcut implementation
		/// <summary>
		/// Gets the drag.
		/// </summary>
		/// <returns>The drag.</returns>
		/// <param name="user">User.</param>
		public DragShortcutWrapper GetDrag(Combatant user)
		{
			return new DragShortcutWrapper(this, user);
		}
		#endregion
		#region IPortraitContent implementation
		/// <summary>
		/// See <see cref="VeldaRia.Makinom.IPortraitContent.GetPortrait()"/>
		/// </summary>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return this.Setting.GetPortrait(this, portraitType);
		}
		#endregion
		#region IMarkNewContent implementation
		/// <summary>
		/// Unmarks the new content.
		/// </summary>
		/// <param name="value">Additional value.</param>
		public void UnmarkNewContent(object value)
		{
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance is new content.
		/// </summary>
		/// <value><c>true</c> if this instance is new content; otherwise, <c>false</c>.</value>
		public bool IsNewContent
		{
			get
			{
				return this.isNewContent;
			}
			set
			{
				if (this.isNewContent != value)
				{
					this.isNewContent = value;
				}
			}
		}
		
		/// <summary>
		/// See <see cref="VeldaRia.ORKFramework.IMarkNewContent.MarkFirstAdd()"/>
		/// </summary>
		public bool MarkFirstAdd()
		{
			return MarkNewContent.Item.MarkFirstAdd(this);
		}
		/// <summary>
		/// See <see cref="VeldaRia.ORKFramework.IMarkNewContent.MarkEachAdd()"/>
		/// </summary>
		public bool MarkEachAdd()
		{
			return MarkNewContent.Item.MarkEachAdd(this);
		}
		/// <summary>
		/// See <see cref="VeldaRia.ORKFramework.IMarkNewContent.MarkEachChange()"/>
		/// </summary>
		public bool MarkEachChange()
		{
			return MarkNewContent.Item.MarkEachChange(this);
		}
		/// <summary>
		/// See <see cref="VeldaRia.ORKFramework.IMarkNewContent.UnmarkView()"/>
		/// </summary>
		public bool UnmarkView(Combatant owner, object value)
		{
			if (MarkNewContent.Item.UnmarkView(this, value))
			{
				owner.Inventory.Items.MarkDataChanged(false);
				
				return true;
			}
			return false;
		}
		/// <summary>
		/// See <see cref="VeldaRia.ORKFramework.IMarkNewContent.UnmarkSelection()"/>
		/// </summary>
		public bool UnmarkSelection(Combatant owner, object value)
		{
			if (MarkNewContent.Item.UnmarkSelection(this, value))
			{
				owner.Inventory.Items.MarkDataChanged(true);
				
				return true;
			}
			return false;
		}
		#endregion
		#region IPreviewable implementation
		/// <summary>
		/// Gets the preview.
		/// </summary>
		/// <returns>The preview.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="selectedPreview">Selected preview.</param>
		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			StatusPreview preview = null;
			
			// A combatant is only counted as a target if it is selected and the current (possibly
			// toggled) target type allows the user to target it.
			bool isTarget = selectedPreview.ContainsTarget(combatant) 
				&& (this.Setting.TargetSelection.IsTargetTypeToggled() ? 
				this.Setting.TargetSelection.CanTargetToggled(selectedPreview.User, combatant) : this.Setting.TargetSelection.CanTarget(selectedPreview.User, combatant));
			
			if (selectedPreview.User == combatant || isTarget)
			{
				preview = new StatusPreview(combatant, selectedPreview);

				// One selected data object is shared by all change lookups in this preview.
				var data = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, this);

				// user costs
				if (selectedPreview.User == combatant)
				{
					if (ORK.TextDisplaySettings.preview.itemUseCosts)
					{
						this.Setting.useCost.GetChangeInfo(preview.statusChanges, selectedPreview.User, selectedPreview.User, 1.0f,
							null, data);
					}
					if (ORK.TextDisplaySettings.preview.itemActionCost)
					{
						// This uses the running battle system only, so outside battle the action
						// cost adds 0.
						preview.usedActionBar += 
							this.GetActionCost(selectedPreview.User, ORK.Battle.System);
					}

					// user changes
					bool userUseChangeCritical = false;
					if (ORK.TextDisplaySettings.preview.itemUserChanges)
					{
						// The result decides whether the critical preview below is skipped.
						userUseChangeCritical = this.Setting.userChange.GetChangeInfo(preview.statusChanges, selectedPreview.User, selectedPreview.User, 1.0f,
							null, data);
					}

					// Critical user changes
					// if userchanges were not set
					if (!userUseChangeCritical && ORK.TextDisplaySettings.preview.itemCriticalChanges 
						&& this.Setting.criticalChance.hasCritical)
                    {
						// A critical can show the regular user changes again with the critical
						// multiplier, plus any extra critical changes.
						if (this.Setting.userCriticalUseRegular)
						{
							this.Setting.userChange.GetChangeInfo(preview.statusChanges, selectedPreview.User, selectedPreview.User,
								this.Setting.userCriticalDamageMultiplier.GetValue(this.Setting.userCriticalDamageMultiplier.NeedsCall ? 
								new DataCall(selectedPreview.User, null, data) : null),
								null, data);
						}
						if (this.Setting.userCriticalChange != null)
						{
							this.Setting.userCriticalChange.GetChangeInfo(preview.statusChanges, selectedPreview.User, selectedPreview.User,
								1.0f, null, data);
						}
					}
				}

				// target changes
				if (ORK.TextDisplaySettings.preview.itemTargetChanges 
					&& isTarget)
				{
					// If any target change reports back, the critical target preview is skipped.
					bool userUseChangeCritical = false;
					
					for (int i = 0; i < this.Setting.targetChange.Length; ++i)
					{
						if (this.Setting.targetChange[i].CanUse(selectedPreview.User, combatant)
							&& this.Setting.targetChange[i].GetChangeInfo(preview.statusChanges, selectedPreview.User, combatant, 1.0f,
							null, data))
						{
							userUseChangeCritical = true;
						}
					}

					// Critical target changes
					// if targetchanges were not set
					if (!userUseChangeCritical && ORK.TextDisplaySettings.preview.itemCriticalChanges 
						&& this.Setting.criticalChance.hasCritical)
                    {
						if (this.Setting.targetCriticalUseRegular)
						{
							// Regular target changes are repeated with the critical multiplier.
							// Each one is still limited by its own CanUse check for this target.
							for (int i = 0; i < this.Setting.targetChange.Length; ++i)
							{
								if (this.Setting.targetChange[i].CanUse(selectedPreview.User, combatant))
								{
									this.Setting.targetChange[i].GetChangeInfo(preview.statusChanges, selectedPreview.User, combatant,
										this.Setting.targetCriticalDamageMultiplier.GetValue(
										this.Setting.targetCriticalDamageMultiplier.NeedsCall ? 
											new DataCall(selectedPreview.User, combatant, null, data) : null),
										null, data);
								}
							}
						}
						if (this.Setting.targetCriticalChange != null)
						{
							for (int i = 0; i < this.Setting.targetCriticalChange.Length; ++i)
							{
								if (this.Setting.targetCriticalChange[i].CanUse(selectedPreview.User, combatant))
								{
									this.Setting.targetCriticalChange[i].GetChangeInfo(preview.statusChanges, selectedPreview.User, combatant,
										1.0f,
										null, data);
								}
							}
						}
					}

					// add possible chance hit
					preview.isChanceAvailable = true;
					// The critical chance is checked after the hit chance, so it can use the hit
					// chance set above.
					if (this.Setting.hitChance.useHitChance)
					{
						preview.useHitChance = true;
						preview.hitChance = this.Setting.hitChance.GetChance(selectedPreview.User, 
							this.Setting.hitChance.NeedsCall ? new DataCall(selectedPreview.User, combatant) : null);
					}
					if (this.Setting.criticalChance.hasCritical)
					{
						preview.hasCritical = true;
						preview.criticalChance = (!preview.useHitChance || Maki.GameSettings.minRandomRange < preview.hitChance) ? 
							this.Setting.criticalChance.GetChance(selectedPreview.User, 
							this.Setting.criticalChance.NeedsCall ? new DataCall(selectedPreview.User, combatant) : null) : Maki.GameSettings.minRandomRange;
					}

					// Turn order changes are previewed only for the target actually selected, not
					// for every possible target.
					if (selectedPreview.IsSelectedTarget(combatant))
					{
						// only if this is a selected target
						this.Setting.turnBasedOrderChanges.Preview(preview, selectedPreview.User, combatant, null, data);
					}
				}

				// do status preview
				combatant.Status.PreviewCombinedStatusValues(preview);

				// check status information
				preview.statusChanges.CheckStatusValues();
			}
			// single target with toggle, showing just user costs
			else if (selectedPreview.User == combatant && selectedPreview.UserValues != null)
			{
				// This is a user who is not a target but has stored user values, so only those
				// values are previewed.
				preview = new StatusPreview(combatant, selectedPreview);

				// do status preview
				combatant.Status.PreviewCombinedStatusValues(preview);

				// check status information
				preview.statusChanges.CheckStatusValues();
			}
			return preview;
		}
		#endregion

        #region ICustomSettings implementation
        public virtual void UseCustomSettings(string key, object user, object target, string info, VariableHandler variables, SelectedDataHandler selectedData)
        {
            CustomSettings.Use(this, key, user, target, info, variables, selectedData, this.customSettings);
        }

        public virtual ICustomSettingsInstance GetCustomSettingsInstance(string key)
        {
            return CustomSettings.GetInstance(key, this.customSettings);
        }
        #endregion
        #region ISaveData implementation
		/// <summary>
		/// See <see cref="VeldaRia.Makinom.ISaveData.SaveGame()"/>
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			
			data.Set("guid", this.guid);
			// The item is stored by its GUID. LoadGame looks the item up again through it.
			data.Set("itemGUID", this.item.GUID);
			
			data.Set("quantity", this.quantity);
			data.Set("isNewContent", this.isNewContent);

			data.Set("name", this.name);
			data.Set("description", this.description);
			
			// save timestamp also if not used
			data.Set("timestamp", this.timestamp);

			// check if used
			if (this.maxUseCount >= 0)
			{
				data.Set("useCount", this.useCount);
				data.Set("maxUseCount", this.maxUseCount);
			}

			// type
			data.Set(DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName(this.GetType()));
			
			// check if save variables
			if (this.Setting.variableSettings.variableSave && this.variableHandler != null)
			{
				data.Set("variables", this.variableHandler.SaveGame());
			}

			// Custom settings share the same data object, so their keys must not clash with the
			// keys above.
			this.Setting.customSettings.SaveGame(data, this.customSettings);

			return data;
		}
		
		/// <summary>
		/// See <see cref="VeldaRia.Makinom.ISaveData.LoadGame()"/>
		/// </summary>
		public void LoadGame(DataObject data)
		{
			if (data != null)
			{
				string itemGUID = "";
				data.Get("itemGUID", ref itemGUID);
				
				// When no item matches the saved GUID, the item stays null and nothing else is
				// loaded.
				this.item = ORK.Items.Get(itemGUID);
				
				if (this.item != null)
				{
					data.Get("guid", ref this.guid);
					
					// Loaded straight into the field, so no quantity events fire while loading.
					data.Get("quantity", ref this.quantity);
					data.Get("isNewContent", ref this.isNewContent);

					data.Get("name", ref this.name);
					data.Get("description", ref this.description);

					// timestamp
					data.Get("timestamp", ref this.timestamp);
					
					// use count
					data.Get("useCount", ref this.useCount);
					// Missing keys leave the current values, which is -1 for a new stack.
					data.Get("maxUseCount", ref this.maxUseCount);
					
					if (this.Setting.variableSettings.variableSave)
					{
						// load in case was saved
						var variableData = data.GetFile("variables");

						if (variableData != null)
						{
							this.variableHandler = new VariableHandler();
							this.variableHandler.LoadGame(variableData);

							// Saved variables are kept as loaded unless the item asks for its
							// variable changes to be applied again on load.
							if (this.Setting.variableSettings.variableUseWhenLoading)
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
					
					// Subscribes the update changes to whichever handler now exists, loaded or
					// new.
					this.RegisterUpdateVariables();

					// Custom settings are restored last, after the item and variables are in
					// place.
					this.customSettings = this.Setting.customSettings.LoadGame(this, data);
				}
			}
		}
		#endregion
    }
}
