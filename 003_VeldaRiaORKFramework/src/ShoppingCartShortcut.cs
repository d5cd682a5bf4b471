using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class ShoppingCartShortcut : IPriceShortcut, IShortcut, IContent, ISaveData, IPreviewable, IPortraitContent
	{
		/// <summary>
		/// The shop UI.
		/// </summary>
		protected ORKFramework.UI.ShopScreen shop;
		
		/// <summary>
		/// The shopping cart settings.
		/// </summary>
		protected ORKFramework.UI.ShoppingCart settings;
		
		/// <summary>
		/// The changed handler.
		/// </summary>
		protected Notify changedHandler;
		
		/// <summary>
		/// Whether it's a sell shopping cart.
		/// </summary>
		protected bool isSell = false;
		
		/// <summary>
		/// The item list.
		/// </summary>
		protected List<ShopWrapperShortcut> itemList = new List<ShopWrapperShortcut>();
		
		/// <summary>
		/// The original item list.
		/// </summary>
		protected List<ShopWrapperShortcut> originalItemList = new List<ShopWrapperShortcut>();
		
		/// <summary>
		/// The combined price list.
		/// </summary>
		protected List<CostCombined> combinedPrice = new List<CostCombined>();
		
		/// <summary>
		/// The quantity.
		/// </summary>
		protected int quantity = 0;
		
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="VeldaRia.ORKFramework.ShoppingCartShortcut"/> class.
		/// </summary>
		/// <param name="shop">Shop.</param>
		/// <param name="settings">Settings.</param>
		/// <param name="isSell">If set to <c>true</c> is sell.</param>
		public ShoppingCartShortcut (ORKFramework.UI.ShopScreen shop, ORKFramework.UI.ShoppingCart settings, bool isSell)
		{
			this.shop = shop;
			this.settings = settings;
			this.isSell = isSell;
		}
		
		#region IShortcut implementation
		
		/// <summary>
		/// Gets the shortcuts Settings.
		/// </summary>
		/// <value>The settings.</value>
		public virtual ORKFramework.UI.ShoppingCart Settings
		{
			get
			{
				return this.settings;
			}
		}
		
		/// <summary>
		/// Gets unique ID.
		/// WARNING: Not all Shortcuts support this.
		/// </summary>
		/// <value>The GUID.</value>
		public virtual string GUID
		{
			get
			{
				// Carts have no unique ID, and the setter ignores the value.
				return "";
			}
			set
			{
				
			}
		}
		
		/// <summary>
		/// Gets a copy of this instance.
		/// </summary>
		/// <returns>The copy.</returns>
		/// <param name="quantity">Quantity.</param>
		public IShortcut GetCopy (int quantity)
		{
			// Cart items are copied one by one so the quantities are independent. The shop entries
			// are shared by reference, because they are the same shop objects.
			ShoppingCartShortcut cart = new ShoppingCartShortcut(this.shop, this.settings, this.isSell);
			cart.quantity = this.quantity;
			
			for (int i = 0; i < this.itemList.Count; i++)
			{
				cart.itemList.Add((ShopWrapperShortcut)this.itemList[i].GetCopy(this.itemList[i].Quantity));
			}
			// The copy's items are new objects while its IsInCart flags still refer to the shared
			// originals.
			cart.originalItemList.AddRange(this.originalItemList);
			for (int i = 0; i < this.combinedPrice.Count; i++)
			{
				cart.combinedPrice.Add(this.combinedPrice[i].GetCopy());
			}
			
			return cart;
		}
		
		/// <summary>
		/// Returns if this equals shortcut.
		/// </summary>
		/// <returns><c>true</c>, if equal is, <c>false</c> otherwise.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public bool IsEqual (IShortcut shortcut)
		{
			// Carts never count as equal, so no two carts are merged or matched as the same
			// shortcut.
			return false;
		}
		
		/// <summary>
		/// Gets the class quantity.
		/// </summary>
		/// <value>The quantity.</value>
		public int Quantity
		{
			get
			{
				return this.quantity;
			}
			// The setter ignores the value, because the quantity is always the sum from
			// UpdateCart.
			set
			{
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
		/// Gets the class quantity formatted.
		/// </summary>
		/// <returns>The formatted quantity.</returns>
		/// <param name="quantity">Quantity.</param>
		public string FormatQuantity (int quantity)
		{
			return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt(quantity);
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is sellable.
		/// </summary>
		/// <value><c>true</c> if this instance is sellable; otherwise, <c>false</c>.</value>
		public virtual bool Sellable
		{
			get
			{
				return this.isSell;
			}
		}
		
		#endregion
		
		#region IShortcut data implementation
		
		/// <summary>
		/// Occurs on changes to the data.
		/// </summary>
		public event Notify Changed
		{
			add
			{
				// Handlers are combined by hand so FireChanged can call them all.
				this.changedHandler = (Notify)Delegate.Combine(this.changedHandler, value);
			}
			remove
			{
				this.changedHandler = (Notify)Delegate.Remove(this.changedHandler, value);
			}
		}
		
		/// <summary>
		/// Fires the change event.
		/// </summary>
		public virtual void FireChanged ()
		{
			// Without any subscriber, a change raises nothing.
			if (this.changedHandler != null)
			{
				this.changedHandler();
			}
		}
		
		#endregion
		
		#region Cart functions
		
		/// <summary>
		/// Gets the number of items in the cart.
		/// </summary>
		/// <value>The count.</value>
		public virtual int Count
		{
			get
			{
				return this.itemList.Count;
			}
		}
		
		/// <summary>
		/// Gets an item.
		/// </summary>
		/// <returns>The item.</returns>
		/// <param name="index">Index.</param>
		public virtual ShopWrapperShortcut GetItem (int index)
		{
			if (index >= 0 && index < this.itemList.Count)
			{
				return this.itemList[index];
			}
			return null;
		}
		
		/// <summary>
		/// Gets the original item from the shop list.
		/// </summary>
		/// <returns>The original item.</returns>
		/// <param name="index">Index.</param>
		public virtual ShopWrapperShortcut GetOriginalItem (int index)
		{
			if (index >= 0 && index < this.originalItemList.Count)
			{
				return this.originalItemList[index];
			}
			return null;
		}
		
		/// <summary>
		/// Add the specified shortcut and quantity.
		/// </summary>
		/// <param name="originalShortcut">Original shortcut.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual bool Add (ShopWrapperShortcut originalShortcut, int quantity)
		{
			// The two lists are kept index-aligned: originalItemList[i] is the shop entry and
			// itemList[i] is the cart copy holding the chosen quantity. Every insert and removal
			// must touch both lists at the same index, or lookups by index return the wrong pair.
			int index = this.originalItemList.IndexOf(originalShortcut);
			//already here
			if (index >= 0)
			{
				//just add quantity
				if (quantity > 0)
				{
					// A repeat add with zero or a negative quantity changes nothing and returns
					// false.
					this.itemList[index].Quantity += quantity;
					this.UpdateCart();
					return true;
				}
			}
			else
			{
				// A new entry always enters with at least 1. A zero or negative request still adds
				// one.
				if (quantity <= 0) quantity = 1;

				// Flagging the shop entry marks it as taken in the shop list. Remove,
				// RemoveOriginal and Clear are the places that reset it.
				originalShortcut.IsInCart = true;

				this.originalItemList.Add(originalShortcut);

				// The cart keeps its own copy so its quantity can change without touching the shop
				// entry's stock quantity.
				ShopWrapperShortcut wrapper = (ShopWrapperShortcut)originalShortcut.GetCopy(quantity);
				wrapper.IsInCart = true;
				this.itemList.Add(wrapper);

				this.UpdateCart();
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Removes the specified item from the cart.
		/// </summary>
		/// <param name="cartShortcut">Shortcut.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual bool Remove (ShopWrapperShortcut cartShortcut, int quantity)
		{
			int index = this.itemList.IndexOf(cartShortcut);
			if (index >= 0)
			{
				// The quantity is reduced on the passed cart item itself. Dropping to zero or
				// below removes both paired entries at the same index.
				cartShortcut.Quantity -= quantity;
				// Both flags are cleared before RemoveAt, because afterwards the index points to
				// the next pair.
				if (cartShortcut.Quantity <= 0)
				{
					//remove item
					//make available again
					this.originalItemList[index].IsInCart = false;
					this.originalItemList.RemoveAt(index);
					this.itemList[index].IsInCart = false;
					this.itemList.RemoveAt(index);
				}
				
				// UpdateCart runs even when the item stays in the cart, so the price follows the
				// lower quantity.
				this.UpdateCart();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes the specified item from the cart.
		/// </summary>
		/// <param name="originalShortcut">Original shortcut.</param>
		public virtual bool RemoveOriginal (ShopWrapperShortcut originalShortcut)
		{
			// This looks up by the shop entry and removes the pair whatever its quantity.
			int index = this.originalItemList.IndexOf(originalShortcut);
			if (index >= 0)
			{
				this.originalItemList[index].IsInCart = false;
				this.originalItemList.RemoveAt(index);
				this.itemList[index].IsInCart = false;
				this.itemList.RemoveAt(index);
				
				this.UpdateCart();
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance contains the shortcut.
		/// </summary>
		/// <returns><c>true</c> if this instance contains the specified shortcut; otherwise, <c>false</c>.</returns>
		/// <param name="originalShortcut">Original shortcut.</param>
		public virtual bool Contains (ShopWrapperShortcut originalShortcut)
		{
			return this.originalItemList.Contains(originalShortcut);
		}
		
		/// <summary>
		/// Gets the maximum quantity to add to the cart per transaction.
		/// </summary>
		/// <returns>The max add quantity.</returns>
		/// <param name="originalShortcut">Original shortcut.</param>
		public virtual int GetMaxAddQuantity (ShopWrapperShortcut originalShortcut)
		{
			if (this.isSell)
			{
				int index = this.originalItemList.IndexOf(originalShortcut);
				if (index >= 0)
				{
					// When the cart already holds all the owned quantity, nothing more can be
					// added for selling.
					if (originalShortcut.Quantity <= this.itemList[index].Quantity)
					{
						return 0;
					}
					
					int allwedQuantity = this.shop.GetAllowedQuantity(originalShortcut, originalShortcut.Quantity);
					// A negative allowed quantity means no limit. In that case the result is
					// negative too, for example -1 - 3 = -4. Otherwise the room left is returned,
					// for example allowed 10 with 4 in the cart gives 6.
					if (allwedQuantity < 0 || this.itemList[index].Quantity < allwedQuantity)
					{
						return allwedQuantity - this.itemList[index].Quantity;
					}
					return 0;
				}
				// Not in the cart yet, so the whole owned quantity may be sold, without checking
				// the shop's allowed quantity.
				return originalShortcut.Quantity;
			}
			else
			{
				int index = this.originalItemList.IndexOf(originalShortcut);
				if (index >= 0)
				{
					// Buying is blocked when the entry is an ability, quest or class, which can't
					// be bought more than once. It is also blocked when a positive shop stock is
					// already matched by the cart quantity, or when a crafting recipe doesn't
					// consume. AI behaviours and rulesets that don't use quantity are blocked as
					// well. A stock of zero or less counts as unlimited here.
					if (!(!originalShortcut.IsAbility && !originalShortcut.IsQuest && !originalShortcut.IsClass &&
					    (originalShortcut.Quantity <= 0 || originalShortcut.Quantity > this.itemList[index].Quantity) &&
					    (!originalShortcut.IsCraftingRecipe || ((CraftingRecipeShortcut)originalShortcut.Shortcut).Setting.consume) &&
					    (!originalShortcut.IsAIBehaviour || ((AIBehaviourShortcut)originalShortcut.Shortcut).Setting.useQuantity) &&
					    !(originalShortcut.IsAIRuleset && !((AIRulesetShortcut)originalShortcut.Shortcut).Setting.useQuantity)))
					{
						return 0;
					}
					
					int allwedQuantity = this.shop.User.Inventory.GetAllowedQuantity(
						originalShortcut.Shortcut, originalShortcut.GetMaxBuyQuantity(this.shop.Currency, this.shop.User, null));
					// Same rule as selling: a negative limit passes through as a negative result.
					// A limit at or below the cart quantity gives 0.
					if (allwedQuantity < 0 || this.itemList[index].Quantity < allwedQuantity)
					{
						return allwedQuantity - this.itemList[index].Quantity;
					}
					return 0;
				}
				// Not in the cart yet, so the item's own buy limit applies. The inventory limit is
				// not checked on this path.
				return originalShortcut.GetMaxBuyQuantity(this.shop.Currency, this.shop.User, null);
			}
		}
		
		/// <summary>
		/// Clears the cart.
		/// </summary>
		public virtual void Clear ()
		{
			// The shop entries must be released before the list is cleared, or they stay marked as
			// in the cart.
			for (int i = 0; i < this.originalItemList.Count; i++)
			{
				this.originalItemList[i].IsInCart = false;
			}
			this.originalItemList.Clear();
			this.itemList.Clear();
			this.combinedPrice.Clear();
			this.quantity = 0;
			
			this.FireChanged();
		}
		
		/// <summary>
		/// Updates the cart.
		/// </summary>
		protected virtual void UpdateCart ()
		{
			//reset quantity
			this.quantity = 0;
			this.combinedPrice.Clear();
			for (int i = 0; i < this.itemList.Count; i++)
			{
				this.quantity += this.itemList[i].Quantity;
				
				if (this.isSell)
				{
					this.itemList[i].CombineSellPrice(this.combinedPrice, this.shop.Currency, this.shop.User,
					                                   this.itemList[i].Quantity, null);
				}
				else
				{
					this.itemList[i].CombineBuyPrice(this.combinedPrice, this.shop.Currency, this.shop.User,
					                                  this.itemList[i].Quantity, null);
				}
			}
			
			this.FireChanged();
		}
		
		#endregion
		
		#region IPriceShortcut implementation
		
		/// <summary>
		/// Returns if the content can be bought.
		/// </summary>
		/// <returns><c>true</c>, if the content can be bought, <c>false</c> otherwise.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual bool CanBuy (Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier = null)
		{
			// Paying relies on the combined price from the last UpdateCart. The parameters are
			// ignored. An empty cart passes.
			for (int i = 0; i < this.combinedPrice.Count; i++)
			{
				if (!this.combinedPrice[i].CheckCosts(combatant))
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Gets the buy price text.
		/// </summary>
		/// <returns>The buy price text.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual string GetBuyPriceText (Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier = null)
		{
			if (this.combinedPrice.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				
				for (int i = 0; i < this.combinedPrice.Count; i++)
				{
					this.combinedPrice[i].GetPriceText(ref sb, combatant, ORK.TextDisplaySettings.priceText.advancedBuyPriceText);
				}
				
				return sb.ToString();
			}
			return "";
		}
		
		/// <summary>
		/// Gets the buy price HUD cost.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void GetHUDBuyPriceCost (List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			if (this.combinedPrice.Count > 0)
			{
				for (int i = 0; i < this.combinedPrice.Count; i++)
				{
					this.combinedPrice[i].GetHUDCost(combatant, list);
				}
			}
		}
		
		/// <summary>
		/// Gets the buy price shortcuts.
		/// </summary>
		/// <returns>The buy shortcuts.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual List<IShortcut> GetBuyPriceShortcuts (Currency currency, Combatant combatant)
		{
			List<IShortcut> list = new List<IShortcut>();
			for (int i = 0; i < this.itemList.Count; i++)
			{
				list.AddRange(this.itemList[i].GetBuyPriceShortcuts(currency, combatant));
			}
			return list;
		}
		
		/// <summary>
		/// Uses the buy price.
		/// </summary>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void UseBuyPrice (Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// Consumes each combined cost once for the whole cart. The quantity and modifier are
			// ignored, since they are already included in the combined price.
			for (int i = 0; i < this.combinedPrice.Count; i++)
			{
				this.combinedPrice[i].Consume(combatant);
			}
		}
		
		/// <summary>
		/// Gets the buy price sorting value.
		/// </summary>
		/// <returns>The buy price sorting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetBuyPriceSorting (Combatant combatant, int quantity)
		{
			int p = 0;
			// The sort key is the sum of the combined cost values, for example costs of 30 and 20
			// give 50.
			for (int i = 0; i < this.combinedPrice.Count; i++)
			{
				p += this.combinedPrice[i].CostValue;
			}
			return p;
		}
		
		/// <summary>
		/// A cart is never merged into another price list, so this adds nothing.
		/// </summary>
		public virtual void CombineBuyPrice (List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
		}
		
		/// <summary>
		/// A cart counts as one unit when bought.
		/// </summary>
		public virtual int GetMaxBuyQuantity (Currency currency, Combatant combatant, GetModifiedPrice priceModifier)
		{
			return 1;
		}
		
		/// <summary>
		/// Gets if the content can be sold.
		/// </summary>
		/// <returns><c>true</c>, if the content can be sold, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CanSell (Combatant combatant)
		{
			// An empty cart can't be sold. Otherwise every item has to be sellable on its own.
			if (this.itemList.Count > 0)
			{
				for (int i = 0; i < this.itemList.Count; i++)
				{
					if (!this.itemList[i].CanSell(combatant))
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Gets the sell price text.
		/// </summary>
		/// <returns>The sell price text.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual string GetSellPriceText (Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier = null)
		{
			if (this.combinedPrice.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				
				for (int i = 0; i < this.combinedPrice.Count; i++)
				{
					this.combinedPrice[i].GetPriceText(ref sb, combatant, ORK.TextDisplaySettings.priceText.advancedSellPriceText);
				}
				
				return sb.ToString();
			}
			return "";
		}
		
		/// <summary>
		/// Gets the sell price HUD cost.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void GetHUDSellPriceCost (List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// The sell side reuses the buy methods. combinedPrice already holds sell prices when
			// isSell is set.
			this.GetHUDBuyPriceCost(list, currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the sell price shortcuts.
		/// </summary>
		/// <returns>The sell shortcuts.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual List<IShortcut> GetSellPriceShortcuts (Currency currency, Combatant combatant)
		{
			return this.GetBuyPriceShortcuts(currency, combatant);
		}
		
		/// <summary>
		/// Uses the sell price.
		/// </summary>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void UseSellPrice (Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.UseBuyPrice(currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the sell price sorting value.
		/// </summary>
		/// <returns>The sell price sorting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetSellPriceSorting (Combatant combatant, int quantity)
		{
			return this.GetBuyPriceSorting(combatant, quantity);
		}
		
		public virtual void CombineSellPrice (List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.CombineBuyPrice(list, currency, combatant, quantity, priceModifier);
		}
		
		#endregion
		
		#region IContent
		
		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public int ID
		{
			get
			{
				// A cart is not a content entry, so it returns -1 and empty texts or icons.
				return -1;
			}
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public string GetName ()
		{
			return "";
		}
		
		/// <summary>
		/// Gets the short name.
		/// </summary>
		/// <returns>The short name.</returns>
		public string GetShortName ()
		{
			return "";
		}
		
		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public string GetDescription ()
		{
			return "";
		}

		/// <summary>
		/// Gets the icon text code.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public string GetIconTextCode ()
		{
			return "";
		}

		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public Texture GetIconTexture ()
		{
			return null;
		}
		
		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public virtual Sprite GetIconSprite ()
		{
			return null;
		}
		
		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent (string contentKey)
		{
			return "";
		}
		
		#endregion
		
		#region IPreviewable
		
		/// <summary>
		/// Gets the preview info text.
		/// </summary>
		/// <returns>The info.</returns>
		/// <param name="c">C.</param>
		public string GetInfo (Combatant c)
		{
			// The preview shows the combined price, using the buy price text format for both
			// carts.
			return this.GetBuyPriceText(null, c, 1, null);
		}
		
		#endregion
		
		#region IPortraitContent
		
		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public IPortrait GetPortrait (PortraitTypeAsset portraitType)
		{
			return null;
		}
		
		#endregion

		/// <summary>
		/// Gets the drag data.
		/// </summary>
		/// <returns>The drag data.</returns>
		/// <param name="user">User.</param>
		public DragShortcutWrapper GetDrag (Combatant user)
		{
			return new DragShortcutWrapper(this, user);
		}
		
		#region Shortcut
		
		/// <summary>
		/// Returns if the shortcut can be used in context.
		/// </summary>
		/// <returns><c>true</c>, if usable, <c>false</c> otherwise.</returns>
		/// <param name="useIn">Use in, config.</param>
		public bool IsUseable (UseableIn useIn)
		{
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance can be used.
		/// </summary>
		/// <returns><c>true</c> if this instance can be used; otherwise, <c>false</c>.</returns>
		/// <param name="c">Combatant.</param>
		public bool CanUse(Combatant c, bool checkTime, bool checkUseCosts)
		{
			return false;
		}
		
		/// <summary>
		/// Returns if the shortcut can be dropped.
		/// </summary>
		/// <returns><c>true</c>, if dropable, <c>false</c> otherwise.</returns>
		public bool IsDropable ()
		{
			return false;
		}
		
		/// <summary>
		/// Use the shortcut with the given user and targets.
		/// </summary>
		/// <param name="user">The user for usage.</param>
		/// <param name="targets">The targets for usage.</param>
		/// <param name="useAction">Begin user action.</param>
		public bool Use (Combatant user, List<Combatant> targets, bool useAction)
		{
			return false;
		}
		
		/// <summary>
		/// Gets the possible targets.
		/// </summary>
		/// <returns>The possible targets.</returns>
		/// <param name="user">User.</param>
		/// <param name="available">Available.</param>
		public List<Combatant> GetPossibleTargets (Combatant user, List<Combatant> available)
		{
			return new List<Combatant>();
		}
		
		/// <summary>
		/// Returns if the given target is part of the possible targets.
		/// </summary>
		/// <returns><c>true</c>, if target was caned, <c>false</c> otherwise.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public bool CanTarget (Combatant user, Combatant target)
		{
			return false;
		}
		
		#endregion
		
		#region StatusPreview implementation
		
		/// <summary>
		/// Gets the preview.
		/// </summary>
		/// <returns>The preview.</returns>
		/// <param name="combatant">Combatant.</param>
		public StatusPreview GetPreview (Combatant combatant, PreviewSelection selectedPreview)
		{
			return null;
		}
		
		#endregion
		
		#region ISaveData implementation

		/// <summary>
		/// Save this instance.
		/// </summary>
		public DataObject SaveGame()
		{
			// Cart contents are not saved. An empty data object is returned and loading does
			// nothing.
			return new DataObject();
		}
		
		/// <summary>
		/// Load the specified data.
		/// </summary>
		/// <param name="data">Data.</param>
		public void LoadGame(DataObject data)
		{
		}
		
		#endregion
	}
}
