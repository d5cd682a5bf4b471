/*
 * Wraps a class definition as a shop entry that a combatant can buy but never sell, use, drop or
 * target. Buy-side price members forward to the class's buyPrice with two null arguments.
 * Sell-side members return false, empty text, null, zero or do nothing. The class reference, level
 * and quantity are the only state, and name, icon, description and portrait queries read straight
 * through to the class. SaveGame writes the class GUID with level and quantity, and LoadGame
 * restores them only when that GUID resolves to a class.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A shortcut (wrapper) for shopping classes
	/// </summary>
	public class ShopClassShortcut : IPriceShortcut, ILevel
	{
		/// <summary>
		/// The parameterless constructor leaves this null, yet nearly every member dereferences it,
		/// so it must be assigned through the three-argument constructor or LoadGame before the
		/// shortcut is used.
		/// </summary>
		private Class settings = null;
		private int level = 1;
		private int quantity = -1;

		public ShopClassShortcut()
		{
		}

		public ShopClassShortcut(Class settings, int level, int quantity)
		{
			this.settings = settings;
			this.level = level;
			this.quantity = quantity;
		}

		/// <summary>
		/// The copy shares the same class reference and level but takes the quantity argument, not
		/// this instance's quantity.
		/// </summary>
		public IShortcut GetCopy(int quantity)
		{
			ShopClassShortcut shortcut = new ShopClassShortcut();
			shortcut.settings = this.settings;
			shortcut.level = this.level;
			shortcut.quantity = quantity;
			return shortcut;
		}

		/// <summary>
		/// Settings are compared by reference, so shortcuts for the same class at different levels
		/// or quantities are unequal; a null argument or any other shortcut type gives false
		/// because the type check fails.
		/// </summary>
		public bool IsEqual(IShortcut shortcut)
		{
			if(shortcut is ShopClassShortcut)
			{
				ShopClassShortcut other = (ShopClassShortcut)shortcut;
				return this.settings == other.settings &&
					this.level == other.level &&
					this.quantity == other.quantity;
			}
			return false;
		}

		public Class Settings
		{
			get{
				return this.settings;
			}
		}

		/// <summary>
		/// Gets or sets the quantity amount.
		/// If an item can not be stacked, -1 will be used.
		/// </summary>
		/// <value>The quantity amount.</value>
		public int Quantity
		{
			get{
				return this.quantity;
			}
			set{
				this.quantity = value;
			}
		}

		/// <summary>
		/// Gets the quantity as a formatted string.
		/// </summary>
		/// <value>The quantity.</value>
		public string QuantityFormatted
		{
			get{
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
			return ORK.TextDisplaySettings.numberFormatting.
				itemQuantityFormat.FormatInt(quantity);
		}

		public bool IsUseable(UseableIn useIn)
		{
			return false;
		}

		public int Level
		{
			get{
				return this.level;
			}
		}

		/// <summary>
		/// Without status development the current level is reported, so a level 3 shortcut for such
		/// a class has MaxLevel 3.
		/// </summary>
		public int MaxLevel
		{
			get{
				if(this.settings.HasStatusDevelopment)
				{
					return this.settings.Development.maxLevel;
				}
				return this.level;
			}
		}

		public virtual string LevelFormatted
		{
			get{
				return ORK.TextDisplaySettings.numberFormatting.
					classLevelFormat.FormatInt(this.level);
			}
		}

		///ShopItem implementations
		public bool CanBuy(Combatant combatant)
		{
			// A null combatant can never buy; otherwise the class is offered only to combatants
			// that do not already have it.
			if(combatant != null)
			{
				return !combatant.Class.HasClass(this.settings);
			}
			return false;
		}

		public virtual bool Sellable
		{
			get{
				return	false;
			}
		}

		/// <summary>
		/// This and the following buy-price members pass the same two null arguments to buyPrice,
		/// differing only in which buyPrice method they call.
		/// </summary>
		public virtual bool CanBuy (Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
			return this.settings.buyPrice.CanBuy(currency, combatant, null, null, 
				quantity, priceModifier);
		}

		public virtual string GetBuyPriceText (Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
			return this.settings.buyPrice.GetBuyPriceText(currency, combatant, null, null, quantity, priceModifier);
		}

		public virtual void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
			this.settings.buyPrice.GetHUDBuyPriceCost(list, currency, combatant, 
				null, null, quantity, priceModifier);
		}

		public virtual List<IShortcut> GetBuyPriceShortcuts(Currency currency, Combatant combatant){
			return this.settings.buyPrice.GetBuyPriceShortcuts(
				currency, combatant, null, null);
		}

		public virtual void UseBuyPrice (Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
			this.settings.buyPrice.UseBuyPrice(currency, combatant, null, null, 
				quantity, priceModifier);
		}

		public virtual int GetBuyPriceSorting(Combatant combatant, int quantity){
			return this.settings.buyPrice.GetBuyPriceSorting(combatant, 
				null, null, quantity);
		}

		public virtual void CombineBuyPrice (List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
			this.settings.buyPrice.CombineBuyPrice(list, currency, combatant, 
				null, null, quantity, priceModifier);
		}

		/// <summary>
		/// Fixed at 1 whatever the currency, combatant or price modifier, so a class is bought one
		/// at a time.
		/// </summary>
		public virtual int GetMaxBuyQuantity (Currency currency, Combatant combatant, GetModifiedPrice priceModifier){
			return 1;
		}

		/// <summary>
		/// Selling is switched off: together with Sellable returning false, the sell members below
		/// give empty text, add no HUD costs, return null shortcuts and sort as 0.
		/// </summary>
		public virtual bool CanSell (Combatant combatant){
			return false;
		}

		public virtual string GetSellPriceText (Currency currency, 
			Combatant combatant, int quantity, GetModifiedPrice priceModifier){
			return "";
		}

		public virtual void GetHUDSellPriceCost (List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
		}

		public virtual List<IShortcut> GetSellPriceShortcuts(Currency currency, Combatant combatant){
			return null;
		}

		public virtual void UseSellPrice (Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
		}

		public virtual int GetSellPriceSorting (Combatant combatant, int quantity){
			return 0;
		}

		public virtual void CombineSellPrice (List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
		}

		///IContent
		public int ID
		{
			get{
				return this.settings.ID;
			}
		}

		public string GetName()
		{
			return this.settings.GetName();
		}

		public string GetShortName()
		{
			return this.settings.GetShortName();
		}

		public string GetDescription()
		{
			return this.settings.GetDescription();
		}

		public string GetIconTextCode()
		{
			return this.settings.GetIconTextCode();
		}

		public Texture GetIconTexture()
		{
			return this.settings.GetIconTexture();
		}

		public virtual Sprite GetIconSprite()
		{
			return this.settings.GetIconSprite();
		}

		///IContent
		public virtual string GetCustomContent (string contentKey){
			return this.settings.GetCustomContent(contentKey);
		}

		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return this.settings.GetPortrait(portraitType);
		}

		///shortcut
		public DragShortcutWrapper GetDrag(Combatant user)
		{
			// A drag wrapper is still created even though IsDropable reports false.
			return new DragShortcutWrapper(this, user);
		}

		public bool IsDropable()
		{
			return false;
		}
		
		public bool CanUse(Combatant c, bool checkTime, bool checkUseCosts)
		{
			return false;
		}

		public bool Use(Combatant user, List<Combatant> targets, 
			bool useAction)
		{
			return false;
		}

		/// <returns>All possible targets</returns>
		public List<Combatant> GetPossibleTargets(Combatant user, 
			List<Combatant> available)
		{
			// Returns a new empty list rather than null, so callers can iterate the result
			// directly.
			return new List<Combatant>();
		}

		/// <returns><c>true</c>, if possible to target, <c>false</c> otherwise.</returns>
		public bool CanTarget(Combatant user, Combatant target)
		{
			return false;
		}

		/// <returns>The preview.</returns>
		public StatusPreview GetPreview(Combatant combatant, 
			PreviewSelection selectedPreview)
		{
			return null;
		}

		///save/load
		public DataObject SaveGame()
		{
			// The keys "GUID", "level" and "quantity" must match the ones LoadGame reads.
			DataObject data = new DataObject();
			data.Set("GUID", this.settings.GUID);
			data.Set("level", this.level);
			data.Set("quantity", this.quantity);
			// GetType is used, so a subclass records its own runtime type name under the
			// serializer's type key.
			data.Set(DataSerializer.TYPE, 
				ReflectionTypeHandler.GetGenericTypeName(this.GetType()));
			return data;
		}

		public void LoadGame(DataObject data)
		{
			if(data != null)
			{
				// Starts empty so that a missing GUID entry leaves every field unchanged.
				string guid = "";
				data.Get("GUID", ref guid);
				if(!string.IsNullOrEmpty(guid))
				{
					// settings is overwritten before the null check, so an unresolved GUID leaves
					// settings null while level and quantity keep their previous values.
					this.settings = ORK.Classes.Get(guid);
					if(this.settings != null)
					{
						data.Get("level", ref this.level);
						data.Get("quantity", ref this.quantity);
					}
				}
			}
		}
	}
}
