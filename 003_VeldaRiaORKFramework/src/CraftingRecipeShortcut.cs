using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Crafting recipe shortcut.
	/// </summary>
	public class CraftingRecipeShortcut : IInventoryShortcut<CraftingRecipe>, IContentCombatantInfo, ICallCombatantSelection, IUIShortcut, IMarkNewContent, IRenameable, IKeySchematicStarter
	{
		private CraftingRecipe recipe;

		private string guid = "";
		/// <summary>
		/// Defaults to 0, not -1 as for combatant shortcuts; with a non-consumed recipe the stored
		/// value is mostly ignored because Quantity reports 1.
		/// </summary>
		private int quantity = 0;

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

		/// <inheritdoc/>
		protected float timestamp = 0;

		private bool isNewContent = false;

		/// <summary>
		/// Empty name and description mean no rename; GetName and GetDescription then fall back to
		/// the recipe's own texts.
		/// </summary>
		private string name = "";
		private string description = "";

		/// <summary>
		/// Initializes a new instance of the <see cref="CraftingRecipeShortcut"/> class.
		/// </summary>
		public CraftingRecipeShortcut()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CraftingRecipeShortcut"/> class.
		/// </summary>
		/// <param name="recipe">Crafting.</param>
		/// <param name="quantity">Quantity.</param>
		public CraftingRecipeShortcut(CraftingRecipe recipe, int quantity)
		{
			this.recipe = recipe;
			// A recipe that is not consumed always holds quantity 1, whatever was passed. Example:
			// quantity 5 on a non-consuming recipe stores 1. Setting must be set first because it
			// reads the recipe.
			this.quantity = this.Setting.consume ? quantity : 1;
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
		
		/// <summary>
		/// Split a new shortcut from this shortcut.
		/// The origin shortcut contains, the rest.
		/// </summary>
		/// <returns>The split shortcut.</returns>
		/// <param name="newQuantity">New quantity.</param>
		public IInventoryShortcut Split(int newQuantity)
		{
			CraftingRecipeShortcut newShortcut = this.GetCopy(newQuantity) as CraftingRecipeShortcut;
			// Non-consuming recipes are not split: the copy gets the requested quantity from
			// GetCopy but the origin keeps its quantity, so the recipe stays known to both.
			if (this.Setting.consume)
			{
				newShortcut.quantity = newQuantity;
				// Uses the Quantity setter so change events fire for the origin. Example: origin
				// 4, split 1 leaves 3.
				this.Quantity -= newQuantity;
			}
			return newShortcut;
		}
		
		/// <summary>
		/// Gets the copy of this shortcut.
		/// </summary>
		/// <returns>The copy.</returns>
		/// <param name="newQuantity">The new quantity for the copy.</param>
		public IShortcut GetCopy(int newQuantity)
		{
			CraftingRecipeShortcut newShortcut = new CraftingRecipeShortcut();
			// Copies through save and load, so the copy gets the name, description, GUID,
			// timestamp and new flag, and resolves the recipe again by its GUID; if the recipe is
			// no longer found, the copy is left with a null recipe.
			newShortcut.LoadGame(this.SaveGame());
			if (newQuantity >= 0)
			{
				// A negative newQuantity keeps the saved quantity instead of overwriting it.
				newShortcut.quantity = newQuantity;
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
			CraftingRecipeShortcut craftingRecipeShortcut = shortcut as CraftingRecipeShortcut;
			// Unlike combatant shortcuts, equality also needs the same name and description, so
			// renamed recipes never merge; the quantity is not compared.
			return craftingRecipeShortcut != null &&
				this.recipe == craftingRecipeShortcut.recipe &&
				this.name == craftingRecipeShortcut.name &&
				this.description == craftingRecipeShortcut.description;
		}

		/// <summary>
		/// Gets or sets the quantity.
		/// </summary>
		/// <value>The quantity.</value>
		public int Quantity
		{
			get
			{
				// Non-consuming recipes always report 1, so any stored quantity is hidden from
				// callers.
				return this.Setting.consume ? this.quantity : 1;
			}
			set
			{
				if (this.Setting.consume)
				{
					if (this.quantity != value)
					{
						this.quantity = value;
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
				else
				{
					// Any value written to a non-consuming recipe is forced to 1 and raises no
					// change event.
					this.quantity = 1;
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
			return this.Setting.FormatQuantity(quantity);
		}

		/// <summary>
		/// Gets the setting of the recipe.
		/// </summary>
		/// <value>Setting.</value>
		public CraftingRecipe Setting
		{
			get
			{
				return this.recipe;
			}
		}
		
		/// <summary>
		/// Gets the UI setting.
		/// </summary>
		/// <returns>The UI setting.</returns>
		public virtual UIShortcutSettings GetUISettings()
		{
			// UI settings are chosen in order: the recipe's own, then its crafting type's, then
			// the global crafting recipe UI, then the global default.
			if (this.Setting.ownShortcutUI)
			{
				return this.Setting.shortcutUI;
			}
			else if (this.Setting.TypeData != null && this.Setting.TypeData.ownShortcutUI)
			{
				return this.Setting.TypeData.shortcutUI;
			}
			else if (ORK.ShortcutSettings.ownCraftingRecipeUI)
			{
				return ORK.ShortcutSettings.craftingRecipeUI;
			}
			return ORK.ShortcutSettings.defaultUI;
		}

		/// <summary>
		/// Start the schematic of the key.
		/// </summary>
		/// <param name="callKey">Call key.</param>
		/// <param name="machineObject">Machine Object.</param>
		/// <param name="startingObject">Starting Object.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="finishedCallback">Finished callback.</param>
		public void StartKeySchematic(string callKey, object machineObject, object startingObject,
			VariableHandler localVariables, Notify finishedCallback)
		{
			KeySchematicSetting schematic = this.Setting.GetCustomSchematic(callKey);
			if (schematic != null)
			{
				schematic.StartSchematic(machineObject, startingObject,
					this.GetSelectedData(), localVariables, finishedCallback);
			}
			else if (finishedCallback != null)
			{
				finishedCallback.Invoke();
			}
		}

		/// <summary>
		/// Gets the selected data.
		/// </summary>
		/// <returns>The selected data.</returns>
		public virtual SelectedDataHandler GetSelectedData()
		{
			// Selected data wraps this shortcut itself, not the recipe.
			return SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, this);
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
			// Recipes have no variables, so null is passed where combatant shortcuts pass the
			// combatant's variables.
			return this.Setting.price.CanBuy(currency, combatant, null,
				this.GetSelectedData(), quantity, priceModifier);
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
			return this.Setting.price.GetBuyPriceText(currency, combatant, null,
				this.GetSelectedData(), quantity, priceModifier);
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
			this.Setting.price.GetHUDBuyPriceCost(list, currency, combatant, null,
				this.GetSelectedData(), quantity, priceModifier);
		}

		/// <summary>
		/// Gets the buy price shortcuts of the shortcut.
		/// </summary>
		/// <returns>Shortcuts.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual List<IShortcut> GetBuyPriceShortcuts(Currency currency, Combatant combatant)
		{
			return this.Setting.price.GetBuyPriceShortcuts(currency, combatant, null,
				this.GetSelectedData());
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
			this.Setting.price.UseBuyPrice(currency, combatant, null, this.GetSelectedData(),
				quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the sorting number for the buy price.
		/// </summary>
		/// <returns>The buy price sorting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetBuyPriceSorting(Combatant combatant, int quantity)
		{
			return this.Setting.price.GetBuyPriceSorting(combatant, null,
				this.GetSelectedData(), quantity);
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
			this.Setting.price.CombineBuyPrice(list, currency, combatant, null,
				this.GetSelectedData(), quantity, priceModifier);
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
			return this.Setting.price.GetMaxBuyQuantity(currency, combatant, null,
				this.GetSelectedData(), priceModifier);
		}

		/// <summary>
		/// Determines whether this shortcut can be sold.
		/// </summary>
		/// <returns><c>true</c> if this instance can be sold.</returns>
		/// <param name="combatant">Combatant [receives the money].</param>
		public virtual bool CanSell(Combatant combatant)
		{
			return this.Setting.price.CanSell(combatant, null, this.GetSelectedData());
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
			return this.Setting.price.GetSellPriceText(currency, combatant, null,
				this.GetSelectedData(), quantity, priceModifier);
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
			this.Setting.price.GetHUDSellPriceCost(list, currency, combatant, null,
				this.GetSelectedData(), quantity, priceModifier);
		}

		/// <summary>
		/// Gets the sell price shortcuts of the shortcut.
		/// </summary>
		/// <returns>Shortcuts.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual List<IShortcut> GetSellPriceShortcuts(Currency currency, Combatant combatant)
		{
			return this.Setting.price.GetSellPriceShortcuts(currency, combatant, null,
				this.GetSelectedData());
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
			this.Setting.price.UseSellPrice(currency, combatant, null, this.GetSelectedData(),
				quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the sorting number for the sell price.
		/// </summary>
		/// <returns>The sell price sorting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetSellPriceSorting(Combatant combatant, int quantity)
		{
			return this.Setting.price.GetSellPriceSorting(combatant, null,
				this.GetSelectedData(), quantity);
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
			this.Setting.price.CombineSellPrice(list, currency, combatant, null,
				this.GetSelectedData(), quantity, priceModifier);
		}

		/// <summary>
		/// Gets a value indicating whether this instance has variables.
		/// </summary>
		/// <value><c>true</c> if this instance has variables; otherwise, <c>false</c>.</value>
		public bool HasVariables
		{
			get
			{
				return false;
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
				return null;
			}
		}
		
		/// <inheritdoc/>
		public CraftingType CraftingType
		{
			get
			{
				return this.Setting.TypeData;
			}
		}

		/// <inheritdoc/>
		public ItemType ItemType
		{
			get
			{
				return this.Setting.ItemType;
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
			return this.Setting.IsItemType(type, checkParent);
		}
		
		/// <inheritdoc/>
		public void GetItemType(List<ItemType> addToList)
		{
			this.Setting.GetItemType(addToList);
		}
		
		/// <inheritdoc/>
		public InventoryAddType InventoryAddType
		{
			get
			{
				// AutoStack lets the inventory merge this shortcut with equal ones, as judged by
				// IsEqual.
				return InventoryAddType.AutoStack;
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
				return this.Setting.price.sellable;
			}
		}

		/// <inheritdoc/>
		public bool KeepZeroQuantity
		{
			get
			{
				// Only consumed recipes can be kept at zero quantity; non-consuming recipes always
				// report false.
				if (this.Setting.consume)
				{
					// Override chain: the recipe's own setting wins, then the item type's setting
					// when it is not UseDefault, then the global inventory setting.
					if (this.Setting.keepZeroQuantity == ToggleSettingOverride.UseDefault)
					{
						return (this.ItemType != null && this.ItemType.keepZeroQuantity != ToggleSettingOverride.UseDefault)
							? (ToggleSettingOverride.UseTrue == this.ItemType.keepZeroQuantity)
							: ORK.InventorySettings.keepZeroQuantity;
					}
					return (ToggleSettingOverride.UseTrue == this.Setting.keepZeroQuantity);
				}
				return false;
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
		
		/// <summary>
		/// Gets the possible targets.
		/// </summary>
		/// <returns>The possible targets.</returns>
		/// <param name="user">User.</param>
		/// <param name="available">Available.</param>
		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			List<Combatant> possible = new List<Combatant>();
			// With no list given, candidates come from the game's combatants found for the user.
			if (available == null)
			{
				available = ORK.Game.Combatants.Get(user, true, null,
					Consider.No, Consider.Ignore, Consider.Ignore, null);
			}
			for (int i = 0; i < available.Count; ++i)
			{
				// Target checks ignore time and use costs; each candidate is judged only by
				// whether it can create the recipe and, for consumed recipes, whether some
				// quantity is left.
				if (this.CanUse(available[i], false, false))
				{
					possible.Add(available[i]);
				}
			}
			return possible;
		}
		
		/// <summary>
		/// Determines whether the user can target the specified target.
		/// </summary>
		/// <returns><c>true</c> if this instance can target the specified user target; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public bool CanTarget(Combatant user, Combatant target)
		{
			// The user is not consulted; only the target's ability to use the recipe counts.
			return this.CanUse(target, false, false);
		}

		/// <summary>
		/// Determines whether this shortcut is useable in the specified usage.
		/// </summary>
		/// <returns><c>true</c> if this instance is useable the specified useIn; otherwise, <c>false</c>.</returns>
		/// <param name="useIn">Use in.</param>
		public bool IsUseable(UseableIn useIn)
		{
			return true;
		}
		
		/// <summary>
		/// Determines whether combatant <paramref name="c"/> can create this recipe.
		/// </summary>
		/// <returns><c>true</c>, if combatant can use, <c>false</c> otherwise.</returns>
		/// <param name="c">Combatant.</param>
		/// <param name="checkTime">If set to <c>true</c>, check time.</param>
		/// <param name="checkUseCosts">If set to <c>true</c>, check use costs.</param>
		public bool CanUse(Combatant c, bool checkTime, bool checkUseCosts)
		{
			// A consumed recipe needs a stored quantity above zero; a non-consuming recipe skips
			// that check. The time and cost flags are not used.
			return (!this.Setting.consume || this.quantity > 0) && this.Setting.CanCreate(c);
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
		/// Use this shortcut with the specified user and targetList.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="targets">Targets.</param>
		/// <param name="useAction">If set to <c>true</c>, use action.</param>
		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			// A null user makes the call return false without crafting; the targets and useAction
			// arguments are not used.
			if (user != null && this.CanUse(user, false, false))
			{
				ORK.Access.Inventory.UseCraftingRecipe(user, this.recipe, null);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Calls the combatant selection process.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="useAction">If set to <c>true</c>, use action.</param>
		public void CallCombatantSelection(ICombatantSelectionOrigin parent, bool useAction)
		{
			// Without a stored item target selection asset, nothing is shown.
			if (ORK.CombatantSelections.itemTarget.StoredAsset != null)
			{
				ORK.CombatantSelections.itemTarget.StoredAsset.Settings.ShowUse(
					this, parent, useAction, false);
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
				return this.recipe.ID;
			}
		}
		
		/// <summary>
		/// Gets the type content for the content.
		/// </summary>
		/// <returns>The type content.</returns>
		public IContent GetTypeContent()
		{
			return this.Setting.GetTypeContent(); 
		}

		/// <summary>
		/// Gets the name for the content.
		/// </summary>
		/// <returns>The name.</returns>
		public string GetName()
		{
			return !string.IsNullOrEmpty(this.name) ?
				this.name :
				this.Setting.GetName();
		}

		/// <summary>
		/// Gets or sets the renameable name.
		/// </summary>
		/// <value>The renameable name.</value>
		public string RenameableName
		{
			get
			{
				return this.name;
			}
			set
			{
				// The placeholder "<name>" is replaced by the current name, which may already be a
				// previous rename. Example: current name "Potion", new value "Strong <name>" gives
				// "Strong Potion". A null value throws.
				this.name = value.Replace("<name>", this.GetName());
			}
		}

		/// <summary>
		/// Gets or sets the renameable description.
		/// </summary>
		/// <value>The renameable description.</value>
		public string RenameableDescription
		{
			get
			{
				return this.description;
			}
			set
			{
				// The placeholder "<description>" is replaced by the current description, renamed
				// or not; a null value throws.
				this.description = value.Replace("<description>", this.GetDescription());
			}
		}

		/// <summary>
		/// Gets the short name for the content.
		/// </summary>
		/// <returns>The short name.</returns>
		public string GetShortName()
		{
			return this.Setting.GetShortName();
		}
		
		/// <summary>
		/// Gets the description for the content.
		/// </summary>
		/// <returns>The description.</returns>
		public string GetDescription()
		{
			return !string.IsNullOrEmpty(this.description) ?
				this.description :
				this.Setting.GetDescription();
		}

		/// <summary>
		/// Gets the icon text code for the content.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public string GetIconTextCode()
		{
			return this.Setting.GetIconTextCode();
		}

		/// <summary>
		/// Gets the icon texture for the content.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public Texture GetIconTexture()
		{
			return this.Setting.GetIconTexture();
		}
		
		/// <summary>
		/// Gets the icon sprite for the content.
		/// </summary>
		/// <returns>The sprite.</returns>
		public virtual Sprite GetIconSprite()
		{
			return this.Setting.GetIconSprite();
		}

		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.Setting.GetCustomContent(contentKey);
		}

		/// <summary>
		/// Gets the info text.
		/// </summary>
		/// <returns>The info text.</returns>
		/// <param name="c">Combatant.</param>
		public string GetInfo(Combatant c)
		{
			// Only consumed recipes show a quantity text; others show an empty string.
			return this.Setting.consume ?
				ORK.TextDisplaySettings.quantityText.GetCraftingRecipeText(this) : "";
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
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return this.Setting.GetPortrait(portraitType);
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
		/// <param name="value">Value.</param>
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
			return MarkNewContent.CraftingRecipe.MarkFirstAdd(this);
		}

		/// <summary>
		/// Mark each add.
		/// </summary>
		public bool MarkEachAdd()
		{
			return MarkNewContent.CraftingRecipe.MarkEachAdd(this);
		}

		/// <summary>
		/// Mark each change.
		/// </summary>
		public bool MarkEachChange()
		{
			return MarkNewContent.CraftingRecipe.MarkEachChange(this);
		}

		/// <summary>
		/// Unmark the view on new content [on viewing recipe].
		/// </summary>
		/// <returns><c>true</c>, if the Content was unmarked, <c>false</c> otherwise.</returns>
		/// <param name="owner">Owner of the recipe.</param>
		/// <param name="value">The viewing value.</param>
		public bool UnmarkView(Combatant owner, object value)
		{
			if (MarkNewContent.CraftingRecipe.UnmarkView(this, value))
			{
				owner.Inventory.Crafting.MarkDataChanged(false);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Unmark the selection on new content [on using recipe].
		/// </summary>
		/// <returns><c>true</c>, if Content can be marked as new, <c>false</c> otherwise.</returns>
		/// <param name="owner">Owner of the recipe.</param>
		/// <param name="value">The selection value.</param>
		public bool UnmarkSelection(Combatant owner, object value)
		{
			if (MarkNewContent.CraftingRecipe.UnmarkSelection(this, value))
			{
				owner.Inventory.Crafting.MarkDataChanged(true);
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
			// The recipe is saved only by its GUID, so loading needs that recipe to still exist in
			// the crafting recipe settings.
			data.Set("recipeGUID", this.recipe.GUID);
			data.Set("guid", this.guid);
			data.Set("quantity", this.quantity);
			data.Set("isNewContent", this.isNewContent);
			data.Set("name", this.name);
			data.Set("description", this.description);
			data.Set("timestamp", this.timestamp);
			data.Set(DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName(this.GetType()));
			return data;
		}
		
		/// <summary>
		/// Loads the from DataObject data.
		/// </summary>
		/// <param name="data">Data.</param>
		public void LoadGame(DataObject data)
		{
			if (data != null)
			{
				string guid = "";
				data.Get("recipeGUID", ref guid);
				this.recipe = ORK.CraftingRecipes.Get(guid);
				// If the recipe GUID is unknown, the recipe becomes null and all other fields keep
				// their previous values.
				if (this.recipe != null)
				{
					data.Get("guid", ref this.guid);
					data.Get("quantity", ref this.quantity);
					data.Get("isNewContent", ref this.isNewContent);
					data.Get("name", ref this.name);
					data.Get("description", ref this.description);
					data.Get("timestamp", ref this.timestamp);
				}
			}
		}
	}
}
