/*
 * Wraps a Currency reference and a quantity as an inventory shortcut, so currency can be held and
 * shown in inventories and UI alongside items. Every quantity change made through the Quantity
 * property raises two events, one passing the shortcut and one without arguments, but only when
 * the value really differs. Copies and splits round-trip through SaveGame and LoadGame, which
 * looks the currency up again by its GUID in ORK.Currencies. Names, icons, types, portraits and
 * custom schematics forward to the Currency setting, while the price, use, targeting, new-content
 * and variable members return fixed defaults here.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	public class CurrencyShortcut : IInventoryShortcut<Currency>
	{
		/// <summary>
		/// Stays null after the parameterless constructor until LoadGame resolves it, and Setting,
		/// ID and SaveGame dereference it, so it must be set before those are used.
		/// </summary>
		private Currency currency;

		// currency change handler
		private NotifyShortcut quantityChangedHandler;
		/// <summary>
		/// Subscribers receive this shortcut and can read its updated Quantity, because the setter
		/// assigns the field before raising the event.
		/// </summary>
		public event NotifyShortcut QuantityChanged
		{
			add { this.quantityChangedHandler += value; }
			remove { this.quantityChangedHandler -= value; }
		}
		
		// simple currency change handler
		private Notify simpleQuantityChangedHandler;
		public event Notify SimpleQuantityChanged
		{
			add { this.simpleQuantityChangedHandler = (Notify)Notify.Combine(this.simpleQuantityChangedHandler, value); }
			remove { this.simpleQuantityChangedHandler = (Notify)Notify.Remove(this.simpleQuantityChangedHandler, value); }
		}
		
		
		
		#region --- constructors ---

		public CurrencyShortcut()
		{
		}

		/// <summary>
		/// Assigns the field directly, so neither change event fires for the initial quantity.
		/// </summary>
		public CurrencyShortcut(Currency currency, int quantity)
		{
			this.currency = currency;
			this.quantity = quantity;
		}

		#endregion
		
		#region --- IInventoryShortcut ---
		
		private string guid = "";
		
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
		/// The copy gets newQuantity and this shortcut loses it through the Quantity property, so
		/// only this shortcut raises change events; e.g. holding 10, Split(3) returns a shortcut of
		/// 3 and leaves 7 here.
		/// </summary>
		public IInventoryShortcut Split(int newQuantity)
		{
			CurrencyShortcut newShortcut = (this.GetCopy(newQuantity) as CurrencyShortcut);
			newShortcut.quantity = newQuantity;
			this.Quantity -= newQuantity;
			return newShortcut;
		}

		/// <summary>
		/// Builds the copy from this shortcut's own save data, so the copy carries the same
		/// currency, guid, quantity and timestamp but none of the event subscribers, which are not
		/// saved.
		/// </summary>
		public IShortcut GetCopy(int newQuantity)
		{
			CurrencyShortcut newShortcut = new CurrencyShortcut();
			newShortcut.LoadGame(this.SaveGame());

			// A negative newQuantity keeps the copied amount, e.g. GetCopy(-1) on a shortcut
			// holding 10 returns one holding 10.
			if (newQuantity >= 0)
			{
				newShortcut.quantity = newQuantity;
			}

			return (newShortcut);
		}

		public bool IsEqual(IShortcut shortcut)
		{
			// Equality compares only the Currency reference, so two shortcuts of the same currency
			// count as equal whatever their quantity, guid or timestamp.
			return (shortcut is CurrencyShortcut && this.currency == (shortcut as CurrencyShortcut).currency);
		}

		public int Quantity
		{
			get
			{
				return (this.quantity);
			}
			set
			{
				// Assigning the value already held does nothing, so setting 5 on a shortcut
				// holding 5 raises no event.
				if (this.quantity != value)
				{
					this.quantity = value;
					
					// The shortcut-based event fires before the parameterless one.
					if (this.quantityChangedHandler != null)
					{
						this.quantityChangedHandler(this);
					}
					
					// start simple event
					if (this.simpleQuantityChangedHandler != null)
					{
						this.simpleQuantityChangedHandler();
					}
				}
			}
		}
		
		/// <summary>
		/// The constructor, Split, GetCopy and LoadGame write this field directly, bypassing the
		/// change events.
		/// </summary>
		private int quantity = 0;

		public string QuantityFormatted
		{
			get
			{
				return (this.FormatQuantity(this.Quantity));
			}
		}

		public string FormatQuantity(int quantity)
		{	
			return Setting.FormatQuantity(quantity);
		}
		
		public Currency Setting
		{
			get
			{
				return (this.currency);
			}
		}

		public ItemType ItemType
		{
			get
			{
				return (this.Setting.TypeData);
			}
		}

		public ItemType GetSecondaryItemType(int index)
		{
			// Returns null when the index is past the end of the secondary type list or that slot
			// has no stored asset.
			if (index < this.Setting.secondaryItemType.Length && this.Setting.secondaryItemType[index].StoredAsset != null)
			{
				return (this.Setting.secondaryItemType[index].StoredAsset.Settings);
			}

			return (null);
		}

		public bool IsItemType(ItemType type, bool checkParent)
		{
			return (this.Setting.IsType(type, checkParent));
		}

		public void GetItemType(List<ItemType> addToList)
		{
			this.Setting.GetType(addToList);
		}

		/// <summary>
		/// Currency always stacks automatically, takes no inventory space, has no stack limit (-1)
		/// and never reports a full stack.
		/// </summary>
		public InventoryAddType InventoryAddType
		{
			get
			{
				return (InventoryAddType.AutoStack);
			}
		}

		public bool InventorySpacePerStack
		{
			get
			{
				return (false);
			}
		}

		public float GetOccupiedSpace(int quantity)
		{
			return (0.0f);
		}

		public int StackLimit
		{
			get
			{
				return (-1);
			}
		}

		public bool IsFullStack
		{
			get
			{
				return (false);
			}
		}
		
		public bool Stealable
		{
			get
			{
				return (true);
			}
		}
		
		public bool Sellable
		{
			get
			{
				return (false);
			}
		}
		
		public bool KeepZeroQuantity
		{
			get
			{
				// Resolves in three steps: the currency's own override wins, then the item type's
				// override, then the global inventory setting; e.g. currency Default and type Yes
				// gives true, and both Default falls back to
				// ORK.InventorySettings.keepZeroQuantity.
				if (this.Setting.keepZeroQuantity == ToggleSettingOverride.Default)
				{
					if (this.ItemType != null && this.ItemType.keepZeroQuantity != ToggleSettingOverride.Default)
					{
						return (ToggleSettingOverride.Yes == this.ItemType.keepZeroQuantity);
					}
					
					return (ORK.InventorySettings.keepZeroQuantity);
				}
				
				return (ToggleSettingOverride.Yes == this.Setting.keepZeroQuantity);
			}
		}
		
		#endregion
		
		#region --- ITimestamp ---

		protected float timestamp = 0.0f;
		
		public float Timestamp
		{
			get
			{
				return timestamp;
			}
			set
			{
				this.timestamp = value;
			}
		}

		#endregion
		
		#region --- UI ---

		public virtual UIShortcutSettings GetUISettings()
		{
			// The currency's own shortcut UI takes priority, then the shared currency UI, then the
			// default shortcut UI.
			if (this.Setting.ownShortcutUI)
			{
				return (this.Setting.shortcutUI);
			}
			else if (ORK.ShortcutSettings.ownCurrencyUI)
			{
				return (ORK.ShortcutSettings.currencyUI);
			}
			
			return (ORK.ShortcutSettings.defaultUI);
		}
		
		#endregion
		
		#region --- IKeySchematicStarter ---

		public void StartKeySchematic(string callKey, object machineObject, object startingObject, VariableHandler localVariables, Notify finishedCallback)
		{
			// Looks up a custom schematic on the currency by callKey.
			KeySchematicSetting schematic = this.Setting.GetCustomSchematic(callKey);

			if (schematic != null)
			{
				schematic.StartSchematic(machineObject, startingObject, this.GetSelectedData(), localVariables, finishedCallback);
			}
			else if (finishedCallback != null)
			{
				finishedCallback();
			}
		}

		#endregion
		
		#region --- ISelectedDataHandler ---

		/// <summary>
		/// Gets the selected data.
		/// </summary>
		/// <returns>The selected data.</returns>
		public virtual SelectedDataHandler GetSelectedData()
		{
			return (SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, this));
		}
		
		#endregion
		
		#region --- ITypeContent ---
		
		public IContent GetTypeContent()
		{
			return (this.Setting.GetTypeContent());
		}

		#endregion
		
		#region --- IPriceShortcut ---

		/// <summary>
		/// All buy and sell members return false, an empty string, null or 0, or do nothing, so in
		/// this class currency has no price of its own in shops.
		/// </summary>
		public virtual bool CanBuy(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			return false;
		}

		public virtual string GetBuyPriceText(Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
			return "";
		}

		public virtual void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
		}

		public virtual List<IShortcut> GetBuyPriceShortcuts(Currency currency, Combatant combatant)
		{
			return null;
		}

		public virtual void UseBuyPrice(Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
		}

		public virtual int GetBuyPriceSorting(Combatant combatant, int quantity)
		{
			return 0;
		}

		public virtual void CombineBuyPrice(List<CostCombined> list, Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
		}

		public virtual int GetMaxBuyQuantity(Currency currency, Combatant combatant, GetModifiedPrice priceModifier)
		{
			return 0;
		}

		public virtual bool CanSell(Combatant combatant)
		{
			return false;
		}

		public virtual string GetSellPriceText(Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
			return "";
		}

		public virtual void GetHUDSellPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
		}

		public virtual List<IShortcut> GetSellPriceShortcuts(Currency currency, Combatant combatant)
		{
			return null;
		}

		public virtual void UseSellPrice(Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
		}

		public virtual int GetSellPriceSorting(Combatant combatant, int quantity)
		{
			return 0;
		}

		public virtual void CombineSellPrice(List<CostCombined> list, Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
		}

		#endregion

		#region --- IUsableShortcut ---

		/// <summary>
		/// Currency has no targets and cannot be used; dropping is the only action here that reads
		/// the currency setting.
		/// </summary>
		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			return (new List<Combatant>());
		}

		public bool CanTarget(Combatant user, Combatant target)
		{
			return (false);
		}

		public bool IsUseable(UseableIn useIn)
		{
			return (false);
		}
		
		public bool CanUse(Combatant c, bool checkTime, bool checkUseCosts)
		{
			return (false);
		}

		public bool IsDropable()
		{
			return (this.Setting.dropable);
		}
		
		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			return (false);
		}
		
		#endregion
		
		#region --- IContent ---

		public int ID
		{
			get
			{
				return (this.currency.ID);
			}
		}
		
		public string GetName()
		{
			return (this.Setting.GetName());
		}

		public string GetShortName()
		{
			return (this.Setting.GetShortName());
		}

		public string GetDescription()
		{
			return (this.Setting.GetDescription());
		}

		public string GetIconTextCode()
		{
			return (this.Setting.GetIconTextCode());
		}

		public UnityEngine.Texture GetIconTexture()
		{
			return (this.Setting.GetIconTexture());
		}
		
		public virtual UnityEngine.Sprite GetIconSprite()
		{
			return (this.Setting.GetIconSprite());
		}

		public virtual string GetCustomContent(string contentKey)
		{
			return (this.Setting.GetCustomContent(contentKey));
		}
		
		public string GetInfo(Combatant c)
		{
			// The combatant argument is not used; the text comes only from the global quantity
			// text settings for this shortcut.
			return (ORK.TextDisplaySettings.quantityText.GetCurrencyText(this));
		}
		
		public DragShortcutWrapper GetDrag(Combatant user)
		{
			return (new DragShortcutWrapper(this, user));
		}
		
		#endregion
		
		#region --- IPortraitContent ---
		
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return (this.Setting.GetPortrait(portraitType));
		}

		#endregion
		
		#region --- IPreviewable ---
		
		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			return (null);
		}
		
		#endregion
		
		#region --- IMarkNewContent ---

		/// <summary>
		/// Currency never counts as new content; the setter ignores assignments and all mark and
		/// unmark checks return false.
		/// </summary>
		public void UnmarkNewContent(object value)
		{
		}

		public bool IsNewContent
		{
			get
			{
				return (false);
			}
			set
			{
			}
		}

		public bool MarkFirstAdd()
		{
			return (false);
		}

		public bool MarkEachAdd()
		{
			return (false);
		}

		public bool MarkEachChange()
		{
			return (false);
		}
		
		public bool UnmarkView(Combatant owner, object value)
		{
			return (false);
		}

		public bool UnmarkSelection(Combatant owner, object value)
		{
			return (false);
		}
		
		#endregion
		
		#region --- IVariableSource ---
		
		/// <summary>
		/// Currency shortcuts carry no variables, so Variables returns null.
		/// </summary>
		public bool HasVariables
		{
			get
			{
				return (false);
			}
		}
		
		public VariableHandler Variables
		{
			get
			{
				return (null);
			}
		}

		#endregion
		
		#region --- ISaveData ---

		public DataObject SaveGame()
		{
			// The currency is stored by its GUID rather than as an object, and the concrete type
			// name is stored under DataSerializer.TYPE alongside the values.
			DataObject data = new DataObject();
			
			// save data
			data.Set("guid", this.guid);
			
			// save reference
			data.Set("currencyGUID", this.currency.GUID);
			data.Set("quantity", this.quantity);
			data.Set("timestamp", this.timestamp);

			data.Set(DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName(this.GetType()));

			return (data);
		}

		public void LoadGame(DataObject data)
		{
			if (data != null)
			{
				string currencyGUID = "";
				data.Get("currencyGUID", ref currencyGUID);
				// The currency field is overwritten even when the GUID cannot be resolved, leaving
				// it null.
				this.currency = ORK.Currencies.Get(currencyGUID);
				
				// When the currency cannot be found, guid, quantity and timestamp keep their
				// previous values instead of being read from the data.
				if (this.currency != null)
				{
					data.Get("guid", ref this.guid);
					data.Get("quantity", ref this.quantity);
					data.Get("timestamp", ref this.timestamp);
				}
			}
		}
		
		#endregion
	}
}
