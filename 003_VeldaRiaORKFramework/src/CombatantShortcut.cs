using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Combatant shortcut.
	/// </summary>
	public class CombatantShortcut : IInventoryShortcut<CombatantSetting>, IContentCombatantInfo, IMarkNewContent, ILevel
	{
		/// <summary>
		/// Shared by reference, not cloned: GetCopy and Split hand the same combatant to the new
		/// shortcut, so IsEqual treats both as one stack and changes to the combatant show through
		/// every copy.
		/// </summary>
		private Combatant combatant;

		private string guid = "";
		/// <summary>
		/// Starts at -1 when built by the parameterless constructor; GetCopy keeps that value when
		/// it is passed a negative quantity, and Join and Leave do nothing for any quantity of zero
		/// or less.
		/// </summary>
		private int quantity = -1;

		/// <summary>
		/// Occurs when changing the quantity.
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
		
		private NotifyShortcut quantityChangedHandler;

		/// <summary>
		/// Occurs when changing the quantity. Only for internal use.
		/// </summary>
		public event Notify SimpleQuantityChanged
		{
			add
			{
				this.simpleQuantityChangedHandler = (Notify)System.Delegate.Combine(
					this.simpleQuantityChangedHandler, value);
			}
			remove
			{
				this.simpleQuantityChangedHandler = (Notify)System.Delegate.Remove(
					this.simpleQuantityChangedHandler, value);
			}
		}
		
		private Notify simpleQuantityChangedHandler;

		private bool isNewContent = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="CombatantShortcut"/> class.
		/// </summary>
		public CombatantShortcut()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CombatantShortcut"/> class.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public CombatantShortcut(Combatant combatant, int quantity)
		{
			this.combatant = combatant;
			this.quantity = quantity;
		}
		
		/// <summary>
		/// Gets the setting of the combatant.
		/// </summary>
		/// <value>Setting.</value>
		public CombatantSetting Setting
		{
			get
			{
				return this.combatant.Setting;
			}
		}
		
		/// <summary>
		/// Gets or sets the GUID, used for saving. Only for internal use.
		/// </summary>
		/// <value>The GUID.</value>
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

		/// <inheritdoc/>
		protected float timestamp = 0;
		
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

		/// <summary>
		/// Split a new shortcut from this shortcut.
		/// The origin shortcut contains, the rest.
		/// </summary>
		/// <returns>The split shortcut.</returns>
		/// <param name="newQuantity">New quantity.</param>
		public IInventoryShortcut Split(int newQuantity)
		{
			// GetCopy already sets the quantity when newQuantity is zero or more; the explicit
			// assignment also covers a negative newQuantity, which GetCopy would ignore.
			CombatantShortcut newShortcut = this.GetCopy(newQuantity) as CombatantShortcut;
			newShortcut.quantity = newQuantity;
			// Goes through the Quantity setter so QuantityChanged and SimpleQuantityChanged fire
			// for the origin. Example: origin 5, split 2 gives a new shortcut of 2 and leaves the
			// origin at 3. No check stops the origin going below zero.
			this.Quantity -= newQuantity;
			return newShortcut;
		}
		
		/// <summary>
		/// Gets the copy of this shortcut.
		/// </summary>
		/// <returns>The copy.</returns>
		/// <param name="quantity">The new quantity for the copy.</param>
		public IShortcut GetCopy(int quantity)
		{
			CombatantShortcut newShortcut = new CombatantShortcut();
			// Same combatant instance, so the copy is equal to the original under IsEqual and
			// their quantities can be combined.
			newShortcut.combatant = this.combatant;
			newShortcut.guid = this.guid;
			newShortcut.isNewContent = this.isNewContent;
			newShortcut.timestamp = this.timestamp;
			// A negative quantity keeps the parameterless constructor's default of -1 on the copy
			// instead of copying this shortcut's quantity.
			if (quantity >= 0)
			{
				newShortcut.quantity = quantity;
			}
			return newShortcut;
		}
		
		/// <summary>
		/// Determines whether the specified shortcut represents the same shortcut as this one.
		/// </summary>
		/// <returns>True, then the quantity can be combined.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public bool IsEqual(IShortcut shortcut)
		{
			if (shortcut is CombatantShortcut)
			{
				// Reference comparison of the combatant: two shortcuts built from separate
				// Combatant objects never combine, even when both have the same setting.
				return ((CombatantShortcut)shortcut).combatant == this.combatant;
			}
			return false;
		}

		/// <summary>
		/// Gets the combatant.
		/// </summary>
		/// <value>The combatant.</value>
		public Combatant Combatant
		{
			get
			{
				return this.combatant;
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
				// Handlers fire only on an actual change; setting the same value again raises no
				// event.
				if (this.quantity != value)
				{
					this.quantity = value;
					// QuantityChanged fires before SimpleQuantityChanged, and both see the new
					// value already stored.
					if (this.quantityChangedHandler != null)
					{
						this.quantityChangedHandler.Invoke(this);
					}
					if (this.simpleQuantityChangedHandler != null)
					{
						this.simpleQuantityChangedHandler.Invoke();
					}
				}
			}
		}

		/// <inheritdoc/>
		public string QuantityFormatted
		{
			get
			{
				return this.FormatQuantity(this.Quantity);
			}
		}

		/// <inheritdoc/>
		public string FormatQuantity(int quantity)
		{
			return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt(quantity);
		}
		
		/// <summary>
		/// Gets the level of the combatant.
		/// </summary>
		/// <value>The level.</value>
		public int Level
		{
			get
			{
				return this.combatant.Status.Level;
			}
		}
		
		/// <summary>
		/// Gets the maximum level of the combatant.
		/// </summary>
		/// <value>The level.</value>
		public int MaxLevel
		{
			get
			{
				return this.combatant.Status.MaxLevel;
			}
		}

		/// <summary>
		/// Determines whether this shortcut is useable in the specified usage.
		/// </summary>
		/// <returns><c>true</c> if this instance is useable the specified useIn; otherwise, <c>false</c>.</returns>
		/// <param name="useIn">Use in.</param>
		public bool IsUseable(UseableIn useIn)
		{
			return false;
		}
		
		/// <inheritdoc/>
		public ItemType ItemType
		{
			get
			{
				return this.combatant.Setting.ItemType;
			}
		}
		
		/// <inheritdoc/>
		public ItemType GetSecondaryItemType(int index)
		{
			return null;
		}
		
		/// <inheritdoc/>
		public bool IsItemType(ItemType type, bool checkParent)
		{
			return this.combatant.Setting.IsItemType(type, checkParent);
		}
		
		/// <inheritdoc/>
		public void GetItemType(List<ItemType> addToList)
		{
			this.combatant.Setting.GetItemType(addToList);
		}
		
		/// <inheritdoc/>
		public InventoryAddType InventoryAddType
		{
			get
			{
				return InventoryAddType.Add;
			}
		}

		/// <inheritdoc/>
		public bool InventorySpacePerStack
		{
			get
			{
				return false;
			}
		}
		
		/// <inheritdoc/>
		public float GetOccupiedSpace(int quantity)
		{
			return 0;
		}

		/// <inheritdoc/>
		public int StackLimit
		{
			get
			{
				return -1;
			}
		}
		
		/// <inheritdoc/>
		public bool IsFullStack
		{
			get
			{
				return false;
			}
		}
		
		/// <inheritdoc/>
		public bool Stealable
		{
			get
			{
				return false;
			}
		}
		
		/// <inheritdoc/>
		public bool Sellable
		{
			get
			{
				// Only this property and the price members check for a null combatant; Setting,
				// Level, ID and the content getters read the combatant directly and throw when it
				// is null.
				return this.combatant != null ? this.Setting.price.sellable : false;
			}
		}

		/// <inheritdoc/>
		public bool KeepZeroQuantity
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the selected data.
		/// </summary>
		/// <returns>The selected data.</returns>
		public virtual SelectedDataHandler GetSelectedData()
		{
			// Selected data is built from the combatant, not from this shortcut, so price formulas
			// see the combatant.
			return SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, this.combatant);
		}

		/// <summary>
		/// Determines whether this can buy this shortcut with the specified currency, combatant and quantity.
		/// </summary>
		/// <returns><c>true</c> if the combatant can buy this shortcut; otherwise, <c>false</c>.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual bool CanBuy(Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
			if (this.combatant != null)
			{
				// The shortcut's own combatant supplies the variables (null when it has none),
				// while the combatant parameter is the one buying.
				return this.Setting.price.CanBuy(currency, combatant,
					this.combatant.HasVariables ? this.combatant.Variables : null, this.GetSelectedData(),
					quantity, priceModifier);
			}
			return false;
		}

		/// <summary>
		/// Gets the buy price text of the shortcut.
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual string GetBuyPriceText(Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
			if (this.combatant != null)
			{
				return this.Setting.price.GetBuyPriceText(currency, combatant,
					this.combatant.HasVariables ? this.combatant.Variables : null, this.GetSelectedData(),
					quantity, priceModifier);
			}
			return "";
		}
		
		/// <summary>
		/// Gets the HUD buy price cost of the shortcut.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list, Currency currency,
			Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			if (this.combatant != null)
			{
				this.Setting.price.GetHUDBuyPriceCost(list, currency, combatant,
					this.combatant.HasVariables ? this.combatant.Variables : null,
					this.GetSelectedData(), quantity, priceModifier);
			}
		}

		/// <summary>
		/// Gets the buy price shortcuts of the shortcut.
		/// </summary>
		/// <returns>Shortcuts.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual List<IShortcut> GetBuyPriceShortcuts(Currency currency, Combatant combatant)
		{
			if (this.combatant != null)
			{
				return this.Setting.price.GetBuyPriceShortcuts(currency, combatant,
					this.combatant.HasVariables ? this.combatant.Variables : null, this.GetSelectedData());
			}
			return null;
		}

		/// <summary>
		/// Use the buy price of the shortcut.
		/// </summary>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void UseBuyPrice(Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
			if (this.combatant != null)
			{
				this.Setting.price.UseBuyPrice(currency, combatant,
					this.combatant.HasVariables ? this.combatant.Variables : null, this.GetSelectedData(),
					quantity, priceModifier);
			}
		}
		
		/// <summary>
		/// Gets the sorting number for the buy price.
		/// </summary>
		/// <returns>The buy price sorting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetBuyPriceSorting(Combatant combatant, int quantity)
		{
			if (this.combatant != null)
			{
				return this.Setting.price.GetBuyPriceSorting(combatant,
					this.combatant.HasVariables ? this.combatant.Variables : null,
					this.GetSelectedData(), quantity);
			}
			return 0;
		}
		
		/// <summary>
		/// Combine the buy price.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void CombineBuyPrice(List<CostCombined> list, Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
			if (this.combatant != null)
			{
				this.Setting.price.CombineBuyPrice(list, currency, combatant,
					this.combatant.HasVariables ? this.combatant.Variables : null,
					this.GetSelectedData(), quantity, priceModifier);
			}
		}
		
		/// <summary>
		/// Gets the maximum buy quantity.
		/// </summary>
		/// <returns>The maximum buy quantity.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual int GetMaxBuyQuantity(Currency currency, Combatant combatant,
			GetModifiedPrice priceModifier)
		{
			if (this.combatant != null)
			{
				return this.Setting.price.GetMaxBuyQuantity(currency, combatant,
					this.combatant.HasVariables ? this.combatant.Variables : null,
					this.GetSelectedData(), priceModifier);
			}
			return 0;
		}

		/// <summary>
		/// Determines whether this shortcut can be sold.
		/// </summary>
		/// <returns><c>true</c> if this instance can be sold.</returns>
		/// <param name="combatant">Combatant [receives the money].</param>
		public virtual bool CanSell(Combatant combatant)
		{
			if (this.combatant != null)
			{
				return this.Setting.price.CanSell(combatant, this.combatant.HasVariables ? this.combatant.Variables : null,
					this.GetSelectedData());
			}
			return false;
		}

		/// <summary>
		/// Gets the sell price text of the shortcut.
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant [receives the money].</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual string GetSellPriceText(Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
			if (this.combatant != null)
			{
				return this.Setting.price.GetSellPriceText(currency, combatant,
					this.combatant.HasVariables ? this.combatant.Variables : null, this.GetSelectedData(),
					quantity, priceModifier);
			}
			return "";
		}
		
		/// <summary>
		/// Gets the HUD sell price cost of the shortcut.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void GetHUDSellPriceCost(List<HUDBaseCostWrapper> list, Currency currency,
			Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			if (this.combatant != null)
			{
				this.Setting.price.GetHUDSellPriceCost(list, currency, combatant,
					this.combatant.HasVariables ? this.combatant.Variables : null,
					this.GetSelectedData(), quantity, priceModifier);
			}
		}

		/// <summary>
		/// Gets the sell price shortcuts of the shortcut.
		/// </summary>
		/// <returns>Shortcuts.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual List<IShortcut> GetSellPriceShortcuts(Currency currency, Combatant combatant)
		{
			if (this.combatant != null)
			{
				return this.Setting.price.GetSellPriceShortcuts(currency, combatant,
					this.combatant.HasVariables ? this.combatant.Variables : null,
					this.GetSelectedData());
			}
			return null;
		}

		/// <summary>
		/// Use the sell price of the shortcut.
		/// </summary>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant [receives the money].</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void UseSellPrice(Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
			if (this.combatant != null)
			{
				this.Setting.price.UseSellPrice(currency, combatant,
					this.combatant.HasVariables ? this.combatant.Variables : null,
					this.GetSelectedData(), quantity, priceModifier);
			}
		}
		
		/// <summary>
		/// Gets the sorting number for the sell price.
		/// </summary>
		/// <returns>The sell price sorting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetSellPriceSorting(Combatant combatant, int quantity)
		{
			if (this.combatant != null)
			{
				return this.Setting.price.GetSellPriceSorting(combatant,
					this.combatant.HasVariables ? this.combatant.Variables : null,
					this.GetSelectedData(), quantity);
			}
			return 0;
		}
		
		/// <summary>
		/// Combine the sell price.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void CombineSellPrice(List<CostCombined> list, Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
			if (this.combatant != null)
			{
				this.Setting.price.CombineSellPrice(list, currency, combatant,
					this.combatant.HasVariables ? this.combatant.Variables : null,
					this.GetSelectedData(), quantity, priceModifier);
			}
		}

		/// <summary>
		/// Gets the ID.
		/// </summary>
		/// <value>The identifier.</value>
		public int ID
		{
			get
			{
				return this.combatant.ID;
			}
		}
		
		/// <summary>
		/// Gets the type content for the content.
		/// </summary>
		/// <returns>The type content.</returns>
		public IContent GetTypeContent()
		{
			return this.combatant.Setting.GetTypeContent(); 
		}
		
		/// <summary>
		/// Gets the name for the content.
		/// </summary>
		/// <returns>The name.</returns>
		public string GetName()
		{
			return this.combatant.GetName();
		}
		
		/// <summary>
		/// Gets the short name for the content.
		/// </summary>
		/// <returns>The short name.</returns>
		public string GetShortName()
		{
			return this.combatant.GetShortName();
		}
		
		/// <summary>
		/// Gets the description for the content.
		/// </summary>
		/// <returns>The description.</returns>
		public string GetDescription()
		{
			return this.combatant.GetDescription();
		}

		/// <summary>
		/// Gets the icon text code for the content.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public string GetIconTextCode()
		{
			return this.combatant.GetIconTextCode();
		}

		/// <summary>
		/// Gets the icon texture for the content.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public Texture GetIconTexture()
		{
			return this.combatant.GetIconTexture();
		}
		
		/// <summary>
		/// Gets the icon sprite for the content.
		/// </summary>
		/// <returns>The sprite.</returns>
		public virtual Sprite GetIconSprite()
		{
			return this.combatant.GetIconSprite();
		}

		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.combatant.GetCustomContent(contentKey);
		}
		
		/// <summary>
		/// Gets the drag shortcut wrapper.
		/// </summary>
		/// <returns>The drag.</returns>
		/// <param name="user">The Combatant.</param>
		public DragShortcutWrapper GetDrag(Combatant user)
		{
			return new DragShortcutWrapper(this, user);
		}
		
		/// <summary>
		/// Gets the info text.
		/// </summary>
		/// <returns>The info text.</returns>
		/// <param name="combatant">Combatant.</param>
		public string GetInfo(Combatant combatant)
		{
			return ORK.TextDisplaySettings.quantityText.GetItemText(this);
		}

		/// <summary>
		/// Gets a value indicating whether this instance has variables.
		/// </summary>
		/// <value><c>true</c> if this instance has variables; otherwise, <c>false</c>.</value>
		public bool HasVariables
		{
			get
			{
				return this.combatant.HasVariables;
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
				return this.combatant.Variables;
			}
		}
		
		/// <summary>
		/// Gets if the shortcut can be dropped.
		/// </summary>
		/// <returns><c>true</c>, the  shortcut can be dropped, <c>false</c> otherwise.</returns>
		public bool IsDropable()
		{
			return false;
		}
		
		/// <summary>
		/// Determines whether combatant <paramref name="c"/> can use this shortcut.
		/// </summary>
		/// <returns><c>true</c>, if combatant can use, <c>false</c> otherwise.</returns>
		/// <param name="c">Combatant.</param>
		/// <param name="checkTime">If set to <c>true</c>, check time.</param>
		/// <param name="checkUseCosts">If set to <c>true</c>, check use costs.</param>
		public bool CanUse(Combatant c, bool checkTime, bool checkUseCosts)
		{
			return false;
		}
		
		/// <summary>
		/// Use this shortcut with the specified user and targetList.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="targets">Targets.</param>
		/// <param name="useAction">If set to <c>true</c>, use action.</param>
		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			return false;
		}
		
		/// <summary>
		/// Join the specified Combatant.
		/// </summary>
		/// <param name="group">The group.</param>
		/// <param name="showNotification">Show notification if the Combatant was successfully joined.</param>
		/// <param name="showConsole">Show console log if the Combatant is successfully joined, and the console is activated.</param>
		public void Join(Group group, bool showNotification, bool showConsole)
		{
			if (this.quantity > 0)
			{
				// The combatant is saved once and every joining member is rebuilt from that data,
				// so each of the quantity members is an independent new Combatant with its own new
				// group of the target group's faction before joining.
				DataObject data = this.combatant.SaveGame();
				// Quantity is the number of copies that join. Example: quantity 3 adds three
				// separate combatants built from the same saved data.
				for (int i = 0; i < this.quantity; ++i)
				{
					group.Join(new Combatant(data, false, new Group(group.Faction)),
						showNotification, showConsole);
				}
			}
		}
		
		/// <summary>
		/// Leave the specified Combatant.
		/// </summary>
		/// <param name="group">The group.</param>
		/// <param name="showNotification">Show notification if the Combatant is successfully leaved.</param>
		/// <param name="showConsole">Show if the console is activated and the Combatant is succesfully leaves.</param>
		public void Leave(Group group, bool showNotification, bool showConsole)
		{
			if (this.quantity > 0)
			{
				// The same combatant instance is asked to leave quantity times; the copies created
				// by Join are different objects and are not targeted here.
				for (int i = 0; i < this.quantity; ++i)
				{
					// The second argument is passed as true on every call.
					group.Leave(this.combatant, true, showNotification, showConsole);
				}
			}
		}

		/// <summary>
		/// Gets the possible targets.
		/// </summary>
		/// <returns>The possible targets.</returns>
		/// <param name="user">User.</param>
		/// <param name="available">Available.</param>
		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			return new List<Combatant>();
		}
		
		/// <summary>
		/// Determines whether the user can target the specified target.
		/// </summary>
		/// <returns><c>true</c> if this instance can target the specified user target; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public bool CanTarget(Combatant user, Combatant target)
		{
			return false;
		}

		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return this.combatant.UI.GetPortrait(portraitType);
		}
		
		/// <summary>
		/// Gets the preview.
		/// </summary>
		/// <returns>The preview.</returns>
		/// <param name="combatant">The combatant in focus.</param>
		/// <param name="selectedPreview">Selected preview.</param>
		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			return null;
		}

		/// <summary>
		/// Unmark new Content. [useless]
		/// </summary>
		/// <param name="value">[ignored]</param>
		public void UnmarkNewContent(object value)
		{
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this item.is new content.
		/// </summary>
		/// <value><c>true</c> if this is new content; otherwise, <c>false</c>.</value>
		public bool IsNewContent
		{
			set
			{
				// Setting the flag raises no event, unlike the quantity setter.
				if (this.isNewContent != value)
				{
					this.isNewContent = value;
				}
			}
			get
			{
				return this.isNewContent;
			}
		}

		/// <summary>
		/// Mark on first add.
		/// </summary>
		public bool MarkFirstAdd()
		{
			return MarkNewContent.Item.MarkFirstAdd(this);
		}

		/// <summary>
		/// Mark each add.
		/// </summary>
		public bool MarkEachAdd()
		{
			return MarkNewContent.Item.MarkEachAdd(this);
		}

		/// <summary>
		/// Mark each change.
		/// </summary>
		public bool MarkEachChange()
		{
			return MarkNewContent.Item.MarkEachChange(this);
		}
		
		/// <summary>
		/// Unmark the view on new content [on viewing item].
		/// </summary>
		/// <returns><c>true</c>, if the Content was unmarked, <c>false</c> otherwise.</returns>
		/// <param name="owner">Owner of the Item.</param>
		/// <param name="value">The viewing value.</param>
		public bool UnmarkView(Combatant owner, object value)
		{
			if (MarkNewContent.Item.UnmarkView(this, value))
			{
				// Viewing marks the item inventory changed with false, selection below with true.
				owner.Inventory.Items.MarkDataChanged(false);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Unmark the selection on new content [on using or equipping item].
		/// </summary>
		/// <returns><c>true</c>, if Content can be marked as new, <c>false</c> otherwise.</returns>
		/// <param name="owner">Owner of the Item.</param>
		/// <param name="value">The selection value.</param>
		public bool UnmarkSelection(Combatant owner, object value)
		{
			if (MarkNewContent.Item.UnmarkSelection(this, value))
			{
				owner.Inventory.Items.MarkDataChanged(true);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Saves to DataObject data.
		/// </summary>
		/// <returns>The data.</returns>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("guid", this.guid);
			data.Set("quantity", this.quantity);
			data.Set("isNewContent", this.isNewContent);
			data.Set("timestamp", this.timestamp);
			// The whole combatant is written inside the shortcut data, so loading rebuilds a new
			// combatant from it rather than finding an existing one.
			data.Set("combatant", this.combatant.SaveGame());
			// The type name lets the serializer create a CombatantShortcut again when reading the
			// data back.
			data.Set(DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName(this.GetType()));
			return data;
		}
		
		/// <summary>
		/// Loads the from DataObject data.
		/// </summary>
		/// <param name="data">Data.</param>
		public void LoadGame(DataObject data)
		{
			// Null data leaves every field as it was, including a null combatant on a fresh
			// instance.
			if (data != null)
			{
				data.Get("guid", ref this.guid);
				data.Get("quantity", ref this.quantity);
				data.Get("isNewContent", ref this.isNewContent);
				data.Get("timestamp", ref this.timestamp);
				// Loading always creates a fresh Combatant in a new empty group; references held
				// to the combatant before saving do not point to it after loading.
				this.combatant = new Combatant(data.GetFile("combatant"), false, new Group());
			}
		}
	}
}
