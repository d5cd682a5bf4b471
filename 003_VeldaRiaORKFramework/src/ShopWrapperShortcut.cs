/*
 * Wraps a priced shortcut (item, equipment, ability, class, quest, combatant, AI behaviour, AI
 * ruleset or crafting recipe) so a shop can list it. Names, icons, item types and the sell logic
 * are forwarded to the wrapped object, while the wrapper keeps its own shop state: cart
 * membership, new-content marking and a timestamp. Buying takes one of two paths. When buyPrice
 * holds entries, the wrapper checks, displays, combines and pays those entries itself, each scaled
 * by the quantity bought. Otherwise it calls the wrapped shortcut and, when the caller passes no
 * modifier, supplies the shop's buy-price modifier, so SetShop must run before those paths.
 * SaveGame and LoadGame store the wrapped shortcut, the price list and the flags.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using VeldaRia.Makinom;

using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Shortcut wrapper used in the shop menu.
	/// </summary>
	public class ShopWrapperShortcut : IInventoryShortcut, IPriceShortcut, IMarkNewContent, IVariableSource, ITimestamp, IUIShortcut
	{
		#region Fields

		/// <summary>
		/// The wrapped shortcut; nearly every member reads it without a null check, so it must be
		/// set through the constructor, the Shortcut setter or LoadGame before use.
		/// </summary>
		protected IPriceShortcut shortcut;
		/// <summary>
		/// Cached cast of the wrapped shortcut, null when it is not a variable source; it is
		/// refreshed wherever the shortcut is replaced, and must stay in step with it.
		/// </summary>
		protected IVariableSource variableSource;
		/// <summary>
		/// Custom price entries; a null or empty list means the wrapped shortcut's own buy price
		/// applies. Entries that are status value costs are paid from the combatant's status, all
		/// others from its inventory.
		/// </summary>
		protected List<IShortcut> buyPrice;
		/// <summary>
		/// Shop that supplies the default price modifiers, the currency and the equipment buy
		/// setting.
		/// </summary>
		protected ShopScreen shop;

		protected NotifyShortcut quantityChangedHandler;
		protected Notify simpleQuantityChangedHandler;
		/// <summary>
		/// Raised only from the IsInCart setter when the value actually changes.
		/// </summary>
		protected Notify cartStateChanged;

		protected float timestamp = 0f;
		protected bool isNewContent = false;
		protected bool isBuybackPrice = false;
		protected bool isInCart = false;
		#endregion
		#region Events

		/// <summary>Quantity of an item or other quantity base shortcut has been changed.</summary>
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

		/// <summary>Quantity of an item or other quantity base shortcut has been changed.</summary>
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

		/// <summary>Cart item state has been changed.</summary>
		public event Notify CartStateChanged
		{
			add
			{
				this.cartStateChanged += value;
			}
			remove
			{
				this.cartStateChanged -= value;
			}
		}
		#endregion


		/// <summary>
		/// Creates a new instance of ShopWrapper.
		/// </summary>
		public ShopWrapperShortcut()
		{
		}

		/// <summary>
		/// Creates a new instance of ShopWrapper.
		/// </summary>
		public ShopWrapperShortcut(IPriceShortcut shortcut, List<IShortcut> price)
		{
			this.shortcut = shortcut;
			// Null when the wrapped shortcut has no variables; HasVariables and Variables check
			// for this.
			this.variableSource = this.shortcut as IVariableSource;
			// The list is held by reference, so later changes to the caller's list show up in this
			// wrapper's price.
			this.buyPrice = price;
			
			// The new-content flag and timestamp start from the wrapped shortcut when it carries
			// them; otherwise they keep their defaults of false and 0.
			if (this.shortcut is IMarkNewContent)
			{
				this.isNewContent = ((IMarkNewContent)shortcut).IsNewContent;
			}
			if (this.shortcut is ITimestamp)
			{
				this.timestamp = ((ITimestamp)shortcut).Timestamp;
			}
		}


		public virtual string GUID
		{
			get
			{
				// Wrappers have no identity of their own: the getter always returns an empty
				// string and the setter discards the value.
				return "";
			}
			set
			{
			}
		}

		/// <summary>
		/// Must be called before any path that falls back to the shop's modifiers or currency;
		/// creating the modifier delegate from a null shop throws.
		/// </summary>
		public void SetShop(ShopScreen shop)
		{
			this.shop = shop;
		}


		/// <summary>
		/// Moves newQuantity out of this stack into a new wrapper. For example, a wrapped quantity
		/// of 10 and Split(3) leaves 7 here and returns a wrapper holding 3. No range check is made
		/// on newQuantity.
		/// </summary>
		public IInventoryShortcut Split(int newQuantity)
		{
			this.shortcut.Quantity -= newQuantity;

			// Passing null as the price keeps the constructor from sharing this list; the flags it
			// copies from the new wrapped copy are then overwritten with this wrapper's values.
			// Cart state and event subscribers are not carried over.
			ShopWrapperShortcut temp = new ShopWrapperShortcut((IPriceShortcut)this.shortcut.GetCopy(newQuantity), null);
			temp.isBuybackPrice = this.isBuybackPrice;
			temp.isNewContent = this.isNewContent;
			temp.timestamp = this.timestamp;
			temp.shop = shop;

			// Each price entry is copied at its own quantity, so changing the new wrapper's price
			// leaves this one untouched.
			if (this.buyPrice != null && this.buyPrice.Count > 0)
			{
				temp.buyPrice = new List<IShortcut>();
				for (int n = 0; n < this.buyPrice.Count; n++)
				{
					temp.buyPrice.Add(this.buyPrice[n].GetCopy(this.buyPrice[n].Quantity));
				}
			}

			return temp;
		}

		/// <summary>
		/// Same copying as Split, except this wrapper's quantity is left unchanged.
		/// </summary>
		public IShortcut GetCopy(int quantity)
		{
			ShopWrapperShortcut temp = new ShopWrapperShortcut((IPriceShortcut)this.shortcut.GetCopy(quantity), null);
			temp.isBuybackPrice = this.isBuybackPrice;
			temp.isNewContent = this.isNewContent;
			temp.timestamp = this.timestamp;
			temp.shop = shop;

			if (this.buyPrice != null && this.buyPrice.Count > 0)
			{
				temp.buyPrice = new List<IShortcut>();
				for (int n = 0; n < this.buyPrice.Count; n++)
				{
					temp.buyPrice.Add(this.buyPrice[n].GetCopy(this.buyPrice[n].Quantity));
				}
			}

			return temp;
		}

		/// <summary>
		/// Equal only when the other object is also a wrapper, the wrapped shortcuts match, and the
		/// price lists match entry by entry in the same order. A null list and an empty list count
		/// as the same.
		/// </summary>
		public bool IsEqual(IShortcut shortcut)
		{
			if (shortcut is ShopWrapperShortcut)
			{
				ShopWrapperShortcut other = shortcut as ShopWrapperShortcut;
				if (this.shortcut.IsEqual(other.shortcut))
				{
                    if (this.buyPrice != null && this.buyPrice.Count > 0)
                    {
                        if (other.buyPrice == null || other.buyPrice.Count != this.buyPrice.Count)
                        {
                            return false;
                        }
                        for (int n = 0; n < this.buyPrice.Count; n++)
                        {
                            if (!this.buyPrice[n].IsEqual(other.buyPrice[n]))
                            {
                                return false;
                            }
                        }
                    }
                    else if (other.buyPrice != null && other.buyPrice.Count > 0)
                    {
                        return false;
                    }
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Matches this wrapper against an unwrapped shortcut by its setting; the first type check
		/// that succeeds decides the result. Equipment also compares level.
		/// </summary>
		public bool Is(IShortcut shortcut)
		{
			if (this.IsItem)
			{
				ItemShortcut item = (ItemShortcut)this.shortcut;
				ItemShortcut other = shortcut as ItemShortcut;
				return other != null && item.Setting == other.Setting;
			}
			else if (this.IsEquipment)
			{
				EquipShortcut equip = (EquipShortcut)this.shortcut;
				EquipShortcut other = shortcut as EquipShortcut;
				return other != null && equip.Setting == other.Setting && equip.Level == other.Level;
			}
			else if (this.IsAIBehaviour)
			{
				AIBehaviourShortcut aiBehaviour = (AIBehaviourShortcut)this.shortcut;
				AIBehaviourShortcut other = shortcut as AIBehaviourShortcut;
				return other != null && aiBehaviour.Setting == other.Setting;
			}
			else if (this.IsAIRuleset)
			{
				AIRulesetShortcut aiRuleset = (AIRulesetShortcut)this.shortcut;
				AIRulesetShortcut other = shortcut as AIRulesetShortcut;
				return other != null && aiRuleset.Setting == other.Setting;
			}
			else if (this.IsCraftingRecipe)
			{
				CraftingRecipeShortcut recipe = (CraftingRecipeShortcut)this.shortcut;
				CraftingRecipeShortcut other = shortcut as CraftingRecipeShortcut;
				return other != null && recipe.Setting == other.Setting;
			}
			else if (this.IsAbility)
			{
				// The shop variants are compared against the plain ability and class shortcuts,
				// and both compare level as well as setting.
				ShopAbilityShortcut shopAbility = (ShopAbilityShortcut)this.shortcut;
				AbilityShortcut other = shortcut as AbilityShortcut;
				return other != null && shopAbility.Shortcut.Setting == other.Setting && shopAbility.Level == other.Level;
			}
			else if (this.IsClass)
			{
				ShopClassShortcut shopClass = (ShopClassShortcut)this.shortcut;
				ClassShortcut other = shortcut as ClassShortcut;
				return other != null && shopClass.Settings == other.Settings && shopClass.Level == other.Level;
			}
			else if (this.IsQuest)
			{
				QuestShortcut quest = (QuestShortcut)this.shortcut;
				QuestShortcut other = shortcut as QuestShortcut;
				return other != null && quest.Setting == other.Setting;
			}
			else if (this.IsCombatant)
			{
				CombatantShortcut combatant = (CombatantShortcut)this.shortcut;
				CombatantShortcut other = shortcut as CombatantShortcut;
				return other != null && combatant.Setting == other.Setting;
			}
			return false;
		}


		public IPriceShortcut Shortcut
		{
			get
			{
				return this.shortcut;
			}
			set
			{
				this.shortcut = value;
				this.variableSource = this.shortcut as IVariableSource;
			}
		}

		public int ID
		{
			get
			{
				return this.shortcut.ID;
			}
		}

		/// <summary>
		/// Abilities, classes and quests take their item type from their settings. Inventory
		/// shortcuts report their own, and anything else is looked up through TypeContentHelper.
		/// Null when none applies.
		/// </summary>
		public ItemType ItemType
		{
			get
			{
				if (this.IsAbility)
				{
					return ((ShopAbilityShortcut)this.shortcut).Shortcut.Setting.ItemType;
				}
				else if (this.IsClass)
				{
					return ((ShopClassShortcut)this.shortcut).Settings.ItemType;
				}
				else if (this.IsQuest)
				{
					return ((QuestShortcut)this.shortcut).Setting.ItemType;
				}

				if (this.shortcut is IInventoryShortcut)
				{
					IInventoryShortcut inventory = this.shortcut as IInventoryShortcut;
					if (inventory != null)
					{
						return inventory.ItemType;
					}
				}
				else
				{
                    ItemType itemType = TypeContentHelper.Get(this.shortcut) as ItemType;
					if (itemType != null)
					{
						return itemType;
					}
				}

				return null;
			}
		}

		public ItemType GetSecondaryItemType(int index)
		{
			IInventoryShortcut inventory = this.shortcut as IInventoryShortcut;
			if (inventory != null)
			{
				return inventory.GetSecondaryItemType(index);
			}

			return null;
		}

		/// <summary>
		/// Follows the same lookup order as ItemType; false when no item type is found.
		/// </summary>
		public bool IsItemType(ItemType type, bool checkParent)
		{
			if (this.IsAbility)
			{
				return ((ShopAbilityShortcut)this.shortcut).Shortcut.Setting.IsItemType(type, checkParent);
			}
			else if (this.IsClass)
			{
				return ((ShopClassShortcut)this.shortcut).Settings.IsItemType(type, checkParent);
			}
			else if (this.IsQuest)
			{
				return ((QuestShortcut)this.shortcut).Setting.IsItemType(type, checkParent);
			}

			if (this.shortcut is IInventoryShortcut)
			{
				IInventoryShortcut inventory = this.shortcut as IInventoryShortcut;
				if (inventory != null)
				{
					return inventory.IsItemType(type, checkParent);
				}
			}
			else
			{
                ItemType itemType = TypeContentHelper.Get(this.shortcut) as ItemType;
				if (itemType != null)
				{
					return itemType.IsType(type, checkParent);
				}
			}

			return false;
		}

		/// <summary>
		/// Adds this content's item types to addToList. Only the final lookup path checks for
		/// duplicates; the earlier paths leave that to the settings or the inventory shortcut.
		/// </summary>
		public void GetItemType(List<ItemType> addToList)
		{
			if (this.IsAbility)
			{
				((ShopAbilityShortcut)this.shortcut).Shortcut.Setting.GetItemType(addToList);
				return;
			}
			else if (this.IsClass)
			{
				((ShopClassShortcut)this.shortcut).Settings.GetItemType(addToList);
				return;
			}
			else if (this.IsQuest)
			{
				((QuestShortcut)this.shortcut).Setting.GetItemType(addToList);
				return;
			}

			if (this.shortcut is IInventoryShortcut)
			{
				IInventoryShortcut inventory = this.shortcut as IInventoryShortcut;
				if (inventory != null)
				{
					inventory.GetItemType(addToList);
					return;
				}
			}

            ItemType itemType = TypeContentHelper.Get(this.shortcut) as ItemType;
			if (itemType != null && addToList.Contains(itemType) == false)
			{
				addToList.Add(itemType);
			}
		}


		/// <summary>
		/// Falls back to the global default UI settings when the wrapped shortcut provides none.
		/// </summary>
		public virtual UIShortcutSettings GetUISettings()
		{
			if (this.shortcut is IUIShortcut)
			{
				return ((IUIShortcut)this.shortcut).GetUISettings();
			}

			return ORK.ShortcutSettings.defaultUI;
		}

		public virtual bool IsInCart
		{
			get
			{
				return this.isInCart;
			}
			// The event is raised only when the value actually changes, so setting the same state
			// twice notifies once.
			set
			{
				if (this.isInCart != value)
				{
					this.isInCart = value;
					if (this.cartStateChanged != null)
					{
						this.cartStateChanged();
					}
				}
			}
		}


		/// <summary>
		/// Shop wrappers always auto-stack, have no stack limit (-1) and are never full, stealable
		/// or counted per stack for space.
		/// </summary>
		public InventoryAddType InventoryAddType
		{
			get
			{
				return InventoryAddType.AutoStack;
			}
		}

		public bool InventorySpacePerStack
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Zero for a non-positive quantity, or when the wrapped shortcut is not an inventory item.
		/// </summary>
		public float GetOccupiedSpace(int quantity)
		{
			if (quantity > 0 && this.shortcut is IInventoryShortcut)
			{
				return ((IInventoryShortcut)this.shortcut).GetOccupiedSpace(quantity);
			}
			return 0f;
		}

		public int StackLimit
		{
			get
			{
				return -1;
			}
		}

		public bool IsFullStack
		{
			get
			{
				return false;
			}
		}

		public bool Stealable
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Only inventory shortcuts can be sold; for anything else the wrapped value is ignored.
		/// </summary>
		public bool Sellable
		{
			get
			{
				return  this.shortcut is IInventoryShortcut ? 
					this.shortcut.Sellable : false;
			}
		}

		public bool KeepZeroQuantity
		{
			get
			{
				if (this.shortcut is IInventoryShortcut)
				{
					return ((IInventoryShortcut)this.shortcut).KeepZeroQuantity;
				}

				return false;
			}
		}

		public IContent GetTypeContent()
		{
			return TypeContentHelper.Get(this.shortcut);
		}


		public int Quantity
		{
			get
			{
				return this.shortcut.Quantity;
			}
			// Both quantity events fire on every assignment, even when the new value equals the
			// old one.
			set
			{
				this.shortcut.Quantity = value;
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

		public string QuantityFormatted
		{
			get
			{
				return FormatQuantity(this.Quantity);
			}
		}

		public string FormatQuantity(int quantity)
		{
			return this.shortcut.FormatQuantity(quantity);
		}

		/// <summary>
		/// Marks the price as a buyback price and replaces any existing price list with the given
		/// list, held by reference.
		/// </summary>
		public void SetBuybackPrice(List<IShortcut> list)
		{
			this.isBuybackPrice = true;
			this.buyPrice = list;
		}
		/// <summary>
		/// Clears the price only if it was set as a buyback price; a custom price passed to the
		/// constructor stays.
		/// </summary>
		public void ResetBuybackPrice()
		{
			if (this.isBuybackPrice)
			{
				this.isBuybackPrice = false;
				this.buyPrice = null;
			}
		}

		public bool IsBuyback
		{
			get
			{
				return this.isBuybackPrice;
			}
		}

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
		/// Type-specific purchase rules are checked first. With a custom price, every entry must be
		/// affordable for the whole quantity. For example, an entry of 3 potions and quantity 2
		/// needs 6 potions in the inventory.
		/// </summary>
		public virtual bool CanBuy(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier = null)
		{
			if (this.CanBuy(combatant))
			{
				if (this.buyPrice != null && this.buyPrice.Count > 0)
				{
					for (int n = 0; n < this.buyPrice.Count; n++)
					{
						if (this.buyPrice[n] is StatusValueCostShortcut)
						{
							if (!((StatusValueCostShortcut)this.buyPrice[n]).HasEnough(combatant, quantity))
							{
								return false;
							}
						}
						else
						{
							if (!combatant.Inventory.Has(this.buyPrice[n], this.buyPrice[n].Quantity * quantity))
							{
								return false;
							}
						}
					}
					return true;
				}
				// The wrapped shortcut's own price is used only when no custom entries exist.
				return this.shortcut.CanBuy(currency, combatant, quantity, 
					priceModifier != null ? priceModifier : new GetModifiedPrice(this.shop.GetModifiedBuyPrice));
			}
			return false;
		}

		public virtual string GetBuyPriceText(Currency currency, Combatant combatant, int quantity, 
			GetModifiedPrice priceModifier = null)
		{
			// A single entry in the requested currency uses the plain buy text. For example, a
			// price of 5 and quantity 3 shows 15. Any other custom price is built entry by entry
			// with the advanced price text.
			if (this.buyPrice != null && this.buyPrice.Count > 0)
			{
				if (this.buyPrice.Count == 1 && this.buyPrice[0] is CurrencyShortcut &&
					((CurrencyShortcut)this.buyPrice[0]).Setting == currency)
				{
					return ORK.TextDisplaySettings.priceText.GetBuyText(currency, this.buyPrice[0].Quantity * quantity);
				}
				else
				{
					StringBuilder text = new StringBuilder();
					for (int i = 0; i < this.buyPrice.Count; i++)
					{
						ORK.TextDisplaySettings.priceText.advancedBuyPriceText.Add(ref text, combatant, 
							this.buyPrice[i], this.buyPrice[i].Quantity * quantity);
					}
					return text.ToString();
				}
			}
			return this.shortcut.GetBuyPriceText(currency, combatant, quantity, 
				priceModifier != null ? priceModifier : new GetModifiedPrice(this.shop.GetModifiedBuyPrice));
		}

		/// <summary>
		/// Adds the cost of each custom entry to the HUD cost list, merging into an existing
		/// wrapper for the same status value or item. For example, an entry that already needs 4
		/// and a price of 2 at quantity 3 ends up needing 10.
		/// </summary>
		public virtual void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list, Currency currency,
			Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			if (this.buyPrice != null && this.buyPrice.Count > 0)
			{
				for (int n = 0; n < this.buyPrice.Count; n++)
				{
					bool found = false;
					if (this.buyPrice[n] is StatusValueCostShortcut)
					{
						StatusValueCostShortcut statusCost = (StatusValueCostShortcut)this.buyPrice[n];
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i].IsCost(statusCost.Settings))
							{
								list[i].NeededQuantity += statusCost.Quantity * quantity;
								found = true;
								break;
							}
						}
						if (!found)
						{
							list.Add(new HUDStatusValueCostWrapper(combatant, statusCost.Settings, statusCost.Quantity * quantity));
						}
					}
					else
					{
						BaseItemSelection item = BaseItemSelection.CreateFor(this.buyPrice[n]);
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i].IsCost(item))
							{
								list[i].NeededQuantity += this.buyPrice[n].Quantity * quantity;
								found = true;
								break;
							}
						}
						if (!found)
						{
							list.Add(new HUDItemCostWrapper(combatant, item, this.buyPrice[n].Quantity * quantity));
						}
					}
				}
			}
			else
			{
				this.shortcut.GetHUDBuyPriceCost(list, currency, combatant, quantity,
					priceModifier != null ? priceModifier : new GetModifiedPrice(this.shop.GetModifiedBuyPrice));
			}
		}

		/// <summary>
		/// Always returns the wrapped shortcut's price shortcuts, even when custom price entries
		/// are set.
		/// </summary>
		public virtual List<IShortcut> GetBuyPriceShortcuts(Currency currency, Combatant combatant)
		{
			return this.shortcut.GetBuyPriceShortcuts(currency, combatant);
		}

		/// <summary>
		/// Pays each custom entry, times quantity, from the combatant. Only CanBuy checks whether
		/// the combatant can afford this, so call it first.
		/// </summary>
		public virtual void UseBuyPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier = null)
		{
			if (this.buyPrice != null && this.buyPrice.Count > 0)
			{
				for (int n = 0; n < this.buyPrice.Count; n++)
				{
					if (this.buyPrice[n] is StatusValueCostShortcut)
					{
						StatusValueCostShortcut statusCost = (StatusValueCostShortcut)this.buyPrice[n];
						// The cost is taken from the status value for each unit bought.
						int value = -statusCost.Quantity * quantity;
						StatusValue status = combatant.Status.Get(statusCost.Settings);
						// For a normal status value, the base value is lowered as well as the
						// current value.
						if (status.IsNormal())
						{
							status.AddBaseValueAccess(value);
						}
						status.AddValueAccess(value, false, false, false, false, false, true);
					}
					else
					{
						combatant.Inventory.RemoveAccess(this.buyPrice[n], this.buyPrice[n].Quantity * quantity);
					}
				}
			}
			else
			{
				this.shortcut.UseBuyPrice(currency, combatant, quantity, 
					priceModifier != null ? priceModifier : new GetModifiedPrice(this.shop.GetModifiedBuyPrice));
			}
		}

		/// <summary>
		/// The sort key adds up the raw entry quantities, whatever their currency or item, and
		/// multiplies by quantity. For example, 3 gold plus 2 potions at quantity 4 gives 20.
		/// </summary>
		public virtual int GetBuyPriceSorting(Combatant combatant, int quantity)
		{
			if (this.buyPrice != null && this.buyPrice.Count > 0)
			{
				int value = 0;
				for (int n = 0; n < this.buyPrice.Count; n++)
				{
					value += this.buyPrice[n].Quantity;
				}
				return value * quantity;
			}
			else
			{
				return this.shortcut.GetBuyPriceSorting(combatant, quantity);
			}
		}

		/// <summary>
		/// Merges custom costs into combined entries. Status costs match on type and status
		/// setting, and items match on their settings. Amounts found in the list are added to;
		/// otherwise a new entry is appended.
		/// </summary>
		public virtual void CombineBuyPrice(List<CostCombined> list, Currency currency,
			Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			if (this.buyPrice != null && this.buyPrice.Count > 0)
			{
				for (int n = 0; n < this.buyPrice.Count; n++)
				{
					bool found = false;
					if (this.buyPrice[n] is StatusValueCostShortcut)
					{
						StatusValueCostShortcut statusCost = (StatusValueCostShortcut)this.buyPrice[n];
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i].type == CostType.StatusValue && list[i].status == statusCost.Settings)
							{
								list[i].CostValue += (statusCost.Quantity * quantity);
								found = true;
								break;
							}
						}
						if (!found)
						{
							list.Add(new CostCombined(statusCost.Settings, statusCost.Quantity * quantity));
						}
					}
					else
					{
						BaseItemSelection item = BaseItemSelection.CreateFor(this.buyPrice[n]);
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i].item.GetSettings() == item.GetSettings())
							{
								list[i].CostValue += (this.buyPrice[n].Quantity * quantity);
								found = true;
								break;
							}
						}
						if (!found)
						{
							list.Add(new CostCombined(item, this.buyPrice[n].Quantity * quantity));
						}
					}
				}
			}
			else
			{
				this.shortcut.CombineBuyPrice(list, currency, combatant, quantity,
					priceModifier != null ? priceModifier : new GetModifiedPrice(this.shop.GetModifiedBuyPrice));
			}
		}

		/// <summary>
		/// The maximum is the smallest number of whole purchases any entry allows. For example, a
		/// status of 50 against a cost of 10 gives 5, and 7 items against a cost of 3 give 2, so
		/// the result is 2.
		/// </summary>
		public virtual int GetMaxBuyQuantity(Currency currency, Combatant combatant, GetModifiedPrice priceModifier = null)
		{
			if (this.buyPrice != null && this.buyPrice.Count > 0)
			{
				int value = int.MaxValue;
				for (int n = 0; n < this.buyPrice.Count; n++)
				{
					// Entries with a zero or negative quantity are skipped, so if no entry is
					// positive the result stays int.MaxValue.
					if (this.buyPrice[n].Quantity > 0)
					{
						if (this.buyPrice[n] is StatusValueCostShortcut)
						{
							int amount = combatant.Status.Get(((StatusValueCostShortcut)this.buyPrice[n]).Settings).GetValue() / this.buyPrice[n].Quantity;
							if (amount < value)
							{
								value = amount;
							}
						}
						else
						{
							int amount = combatant.Inventory.GetCount(this.buyPrice[n]) / this.buyPrice[n].Quantity;
							if (amount < value)
							{
								value = amount;
							}
						}
					}
				}
				return value;
			}
			else
			{
				return this.shortcut.GetMaxBuyQuantity(currency, combatant,
					priceModifier != null ? priceModifier : new GetModifiedPrice(this.shop.GetModifiedBuyPrice));
			}
		}


		/// <summary>
		/// Sell-side members always go to the wrapped shortcut and use the shop's sell modifier
		/// when none is passed; custom buy prices do not affect selling.
		/// </summary>
		public virtual bool CanSell(Combatant combatant)
		{
			return this.shortcut.CanSell(combatant);
		}

		public virtual string GetSellPriceText(Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier = null)
		{
			return this.shortcut.GetSellPriceText(currency, combatant, quantity, 
				priceModifier != null ? priceModifier : new GetModifiedPrice(this.shop.GetModifiedSellPrice));
		}

		public virtual void GetHUDSellPriceCost(List<HUDBaseCostWrapper> list, Currency currency,
			Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.shortcut.GetHUDSellPriceCost(list, currency, combatant, quantity,
				priceModifier != null ? priceModifier : new GetModifiedPrice(this.shop.GetModifiedSellPrice));
		}

		public virtual List<IShortcut> GetSellPriceShortcuts(Currency currency, Combatant combatant)
		{
			return this.shortcut.GetSellPriceShortcuts(currency, combatant);
		}

		public virtual void UseSellPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier = null)
		{
			this.shortcut.UseSellPrice(currency, combatant, quantity,
				priceModifier != null ? priceModifier : new GetModifiedPrice(this.shop.GetModifiedSellPrice));
		}

		public virtual int GetSellPriceSorting(Combatant combatant, int quantity)
		{
			return this.shortcut.GetSellPriceSorting(combatant, quantity);
		}

		public virtual void CombineSellPrice(List<CostCombined> list, Currency currency,
			Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.shortcut.CombineSellPrice(list, currency, combatant, quantity,
				priceModifier != null ? priceModifier : new GetModifiedPrice(this.shop.GetModifiedSellPrice));
		}


		/// <summary>
		/// Compares the runtime types of the wrapped shortcuts, not their settings.
		/// </summary>
		public bool IsSameType(ShopWrapperShortcut other)
		{
			return this.shortcut.GetType() == other.shortcut.GetType();
		}

		public bool IsItem
		{
			get
			{
				return this.shortcut is ItemShortcut;
			}
		}

		public bool IsEquipment
		{
			get
			{
				return this.shortcut is EquipShortcut;
			}
		}

		/// <summary>
		/// True only for equipment currently equipped on a combatant.
		/// </summary>
		public bool IsEquippedEquipment
		{
			get
			{
				EquipShortcut equipment = this.shortcut as EquipShortcut;
				return equipment != null && equipment.EquippedOn != null;
			}
		}

		public bool IsAbility
		{
			get
			{
				return this.shortcut is ShopAbilityShortcut;
			}
		}

		public bool IsCombatant
		{
			get
			{
				return this.shortcut is CombatantShortcut;
			}
		}

		public bool IsClass
		{
			get
			{
				return this.shortcut is ShopClassShortcut;
			}
		}

		public bool IsQuest
		{
			get
			{
				return this.shortcut is QuestShortcut;
			}
		}

		public bool IsAIBehaviour
		{
			get
			{
				return this.shortcut is AIBehaviourShortcut;
			}
		}

		public bool IsAIRuleset
		{
			get
			{
				return this.shortcut is AIRulesetShortcut;
			}
		}

		public bool IsCraftingRecipe
		{
			get
			{
				return this.shortcut is CraftingRecipeShortcut;
			}
		}

		public bool IsInventoryShortcut
		{
			get
			{
				return this.shortcut is IInventoryShortcut;
			}
		}

		/// <summary>
		/// Purchase rules by content type; only the first branch that matches applies. Combatants
		/// can always be bought. Quests need to be new to the player and meet their conditions. AI
		/// behaviours, rulesets and recipes that are not quantity-based or consumed can be bought
		/// only if not yet owned.
		/// </summary>
		public bool CanBuy(Combatant combatant)
		{
			if (this.IsAbility)
			{
				return ((ShopAbilityShortcut)this.shortcut).CanBuy(combatant);
			}
			else if (this.IsCombatant)
			{
				return true;
			}
			else if (this.IsClass)
			{
				return ((ShopClassShortcut)this.shortcut).CanBuy(combatant);
			}
			else if (this.IsQuest)
			{
				QuestShortcut quest = (QuestShortcut)this.shortcut;
				return !ORK.Game.Quests.HasQuest(quest.Setting) && quest.CheckConditions(combatant);
			}
			else if (this.IsAIBehaviour)
			{
				AIBehaviourShortcut aiBehaviour = (AIBehaviourShortcut)this.shortcut;
				return (aiBehaviour.Setting.useQuantity || combatant.Inventory.AIBehaviours.Contains(aiBehaviour.Setting) == false);
			}
			else if (this.IsAIRuleset)
			{
				AIRulesetShortcut aiRuleset = (AIRulesetShortcut)this.shortcut;
				return (aiRuleset.Setting.useQuantity || combatant.Inventory.AIRulesets.Contains(aiRuleset.Setting) == false);
			}
			else if (this.IsCraftingRecipe)
			{
				CraftingRecipeShortcut recipe = (CraftingRecipeShortcut)this.shortcut;
				return (recipe.Setting.consume || combatant.Inventory.Crafting.Contains(recipe.Setting) == false);
			}
			else if (this.IsEquipment && this.shop != null && this.shop.Setting.equipmentSellOnlyEquipable)
			{
                return ((EquipShortcut)this.shortcut).CanEquip(combatant) && combatant.Inventory.GetAllowedCount(this.shortcut) != 0;
			}

            // Any nonzero allowed count passes, including negative values.
            return combatant.Inventory.GetAllowedCount(this.shortcut) != 0;
        }

		/// <summary>
		/// True for content that can be owned only once: AI behaviours and rulesets without
		/// quantity, and recipes that are not consumed. These are the same cases CanBuy blocks once
		/// owned.
		/// </summary>
		public bool IsSingleQuantity()
		{
			if (this.IsAIBehaviour)
			{
				return !((AIBehaviourShortcut)this.shortcut).Setting.useQuantity;
			}
			else if (this.IsAIRuleset)
			{
				return !((AIRulesetShortcut)this.shortcut).Setting.useQuantity;
			}
			else if (this.IsCraftingRecipe)
			{
				return !((CraftingRecipeShortcut)this.shortcut).Setting.consume;
			}
			return false;
		}



		public string GetName()
		{
			return this.shortcut.GetName();
		}

		public string GetShortName()
		{
			return this.shortcut.GetShortName();
		}

		public string GetDescription()
		{
			return this.shortcut.GetDescription();
		}

		public string GetIconTextCode()
		{
			return this.shortcut.GetIconTextCode();
		}

		public Texture GetIconTexture()
		{
			return this.shortcut.GetIconTexture();
		}

		public virtual Sprite GetIconSprite()
		{
			return this.shortcut.GetIconSprite();
		}

		public virtual string GetCustomContent(string contentKey)
		{
			return this.shortcut.GetCustomContent(contentKey);
		}

		/// <summary>
		/// Shows the buy price for one unit in the shop's currency with the shop's modifier, so the
		/// shop must be set.
		/// </summary>
		public string GetInfo(Combatant c)
		{
			return this.GetBuyPriceText(this.shop.Currency, c, 1, 
                new GetModifiedPrice(this.shop.GetModifiedBuyPrice));
		}

		public DragShortcutWrapper GetDrag(Combatant user)
		{
			return new DragShortcutWrapper(this, user);
		}

		public Currency Currency
		{
			get
			{
				return this.shop.Currency;
			}
		}

		/// <summary>
		/// Shop entries cannot be used, targeted or dropped; these members always report no use and
		/// no targets.
		/// </summary>
		public bool IsUseable(UseableIn useIn)
		{
			return false;
		}

		public bool CanUse(Combatant c, bool checkTime, bool checkUseCosts)
		{
			return false;
		}

		public bool IsDropable()
		{
			return false;
		}

		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			return false;
		}

		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			return new List<Combatant>();
		}

		public bool CanTarget(Combatant user, Combatant target)
		{
			return false;
		}

		
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return this.shortcut.GetPortrait(portraitType);
		}


		public bool HasVariables
		{
			get
			{
				return this.variableSource != null && this.variableSource.HasVariables;
			}
		}

		public VariableHandler Variables
		{
			get
			{
				return this.variableSource != null ? this.variableSource.Variables : null;
			}
		}

		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			return this.shortcut.GetPreview(combatant, selectedPreview);
		}


		/// <summary>
		/// Intentionally empty: unmarking goes through UnmarkView and UnmarkSelection instead.
		/// </summary>
		public void UnmarkNewContent(object value)
		{
		}


		public bool IsNewContent
		{
			get
			{
				return this.isNewContent;
			}
			// Unlike IsInCart, changing this flag raises no event.
			set
			{
				if (this.isNewContent != value)
				{
					this.isNewContent = value;
				}
			}
		}

		public bool MarkFirstAdd()
		{
			return MarkNewContent.Shop.MarkFirstAdd(this);
		}

		public bool MarkEachAdd()
		{
			return MarkNewContent.Shop.MarkEachAdd(this);
		}

		public bool MarkEachChange()
		{
			return MarkNewContent.Shop.MarkEachChange(this);
		}

		/// <summary>
		/// The wrapped inventory shortcut is unmarked only when the shop-level unmark succeeded,
		/// and the result reflects the shop-level call alone.
		/// </summary>
		public bool UnmarkView(Combatant owner, object value = null)
		{
			if (MarkNewContent.Shop.UnmarkView(this, value))
			{
				if (this.shortcut is IInventoryShortcut)
				{
					((IInventoryShortcut)this.shortcut).UnmarkView(owner, value);
				}
				return true;
			}
			return false;
		}

		public bool UnmarkSelection(Combatant owner, object value = null)
		{
			if (MarkNewContent.Shop.UnmarkSelection(this, value))
			{
				if (this.shortcut is IInventoryShortcut)
				{
					((IInventoryShortcut)this.shortcut).UnmarkSelection(owner, value);
				}
				return true;
			}
			return false;
		}


		#region Saveable

		/// <summary>
		/// Saves the flags, the wrapper's type name, the wrapped shortcut and, only when non-empty,
		/// the custom price list. Cart state and the shop reference are not saved.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			
			data.Set("isNewContent", this.isNewContent);
			data.Set("timestamp", this.timestamp);
			data.Set("isBuybackPrice", this.isBuybackPrice);
			data.Set(DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName(this.GetType()));

			data.Set("shortcut", this.shortcut.SaveGame());
			if (this.buyPrice != null && this.buyPrice.Count > 0)
			{
				DataObject[] list = new DataObject[this.buyPrice.Count];
				for (int n = 0; n < this.buyPrice.Count; n++)
				{
					list[n] = this.buyPrice[n].SaveGame();
				}
				data.Set("buyPrice", list);
			}

			return data;
		}

		/// <summary>
		/// Null data leaves the wrapper unchanged, and a missing shortcut entry keeps the current
		/// shortcut.
		/// </summary>
		public void LoadGame(DataObject data)
		{
			if (data != null)
			{
				data.Get("isNewContent", ref this.isNewContent);
				data.Get("timestamp", ref this.timestamp);
				data.Get("isBuybackPrice", ref this.isBuybackPrice);

				DataObject fileShortcut = data.GetFile("shortcut");
				if (fileShortcut != null)
				{
					// The variable source is re-derived here so it matches the loaded shortcut.
					this.shortcut = ShortcutHelper.Load(fileShortcut) as IPriceShortcut;
					this.variableSource = this.shortcut as IVariableSource;
				}

				DataObject[] fileBuyPrice = data.GetFileArray("buyPrice");
				if (fileBuyPrice != null)
				{
					this.buyPrice = new List<IShortcut>();
					for (int n = 0; n < fileBuyPrice.Length; n++)
					{
						// Entries that fail to load are skipped, so the loaded price list can be
						// shorter than the saved one.
						IShortcut item = ShortcutHelper.Load(fileBuyPrice[n]);
						if (item != null)
						{
							this.buyPrice.Add(item);
						}
					}
				}
				else
				{
					// Without a saved price list, a non-negative "price" value becomes a single
					// price entry in the first registered currency. A missing value stays -1 and
					// leaves buyPrice unchanged.
					int price = -1;
					data.Get("price", ref price);
					if (price >= 0)
					{
						this.buyPrice = new List<IShortcut>();
						this.buyPrice.Add(new CurrencyShortcut(ORK.Currencies.Get(0), price));
					}
				}
			}
		}
		#endregion
	}
}
