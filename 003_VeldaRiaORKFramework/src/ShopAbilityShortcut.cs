using System.Collections.Generic;
using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Offers a learnable ability in a shop. Prices, names, icons, previews and level are passed on
	/// to the wrapped ability, while using, dropping, targeting and selling are refused here.
	/// </summary>
	public class ShopAbilityShortcut : IPriceShortcut, ILevel
	{
		/// <summary>
		/// Null after the parameterless constructor until LoadGame gets non-null data; members that
		/// read it throw until then.
		/// </summary>
		private AbilityShortcut ability;
		/// <summary>
		/// When true, the learned check in CanBuy(Combatant) looks at the combatant's group instead
		/// of the combatant.
		/// </summary>
		private bool isGroupAbility = false;
		/// <summary>
		/// The quantity of this item. Use -1 for infinite.
		/// </summary>
		private int quantity = -1;
		
		/// <summary>
		/// Leaves the ability null; GetCopy relies on LoadGame filling it right after.
		/// </summary>
		public ShopAbilityShortcut ()
		{
		}

		public ShopAbilityShortcut (AbilityShortcut ability, bool isGroupAbility, int quantity)
		{
			this.ability = ability;
			this.isGroupAbility = isGroupAbility;
			this.quantity = quantity;
		}

		/// <summary>
		/// Gets a copy of the shortcut with the specified quantity.
		/// </summary>
		/// <returns>The copy.</returns>
		/// <param name="quantity">Quantity.</param>
		public IShortcut GetCopy (int quantity)
		{
			// Copies by a save/load round trip, so the copy gets its own AbilityShortcut instead
			// of sharing this one.
			ShopAbilityShortcut copy = new ShopAbilityShortcut ();
			copy.LoadGame (this.SaveGame ());
			// Must come after LoadGame, which would otherwise leave this instance's quantity in
			// the copy.
			copy.quantity = quantity;
			return copy;
		}

		/// <summary>
		/// Determines whether the shortcut is the same as specified.
		/// </summary>
		/// <param name="shortcut">Shortcut.</param>
		public bool IsEqual (IShortcut shortcut)
		{
			// Only another shop ability entry can match; a plain AbilityShortcut for the same
			// ability never does.
			if (shortcut is ShopAbilityShortcut) {
				ShopAbilityShortcut aShortcut = (ShopAbilityShortcut)shortcut;
				// Compares the ability setting, not its level, so the same ability at levels 1 and
				// 2 counts as equal when group flag and quantity match. Quantity does count, so
				// copies made with different quantities differ. Throws if either side has no
				// ability loaded.
				return this.ability.Setting == aShortcut.ability.Setting &&
					this.isGroupAbility == aShortcut.isGroupAbility &&
				this.quantity == aShortcut.quantity;
			}
			return false;
		}
		
		/// <summary>
		/// Returns the Shortcut.
		/// </summary>
		/// <value>The Shortcut.</value>
		public AbilityShortcut Shortcut {
			get {
				return this.ability;
			}
		}
		
		/// <summary>
		/// Gets or sets the shortcuts quantity.
		/// </summary>
		/// <value>The quantity.</value>
		public int Quantity {
			get {
				return this.quantity;
			}
			set {
				this.quantity = value;
			}
		}
		
		/// <summary>
		/// Gets the formatted quantity.
		/// </summary>
		/// <value>The formatted quantity.</value>
		public string QuantityFormatted {
			get {
				return this.FormatQuantity (this.Quantity);
			}
		}
		
		/// <summary>
		/// Formats the quantity.
		/// </summary>
		/// <returns>The formatted quantity.</returns>
		/// <param name="quantity">Quantity.</param>
		public string FormatQuantity (int quantity)
		{
			// The -1 used for infinite is passed to the formatter unchanged.
			return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt (quantity);
		}

		/// <summary>
		/// A shop entry is never usable anywhere.
		/// </summary>
		public bool IsUseable (UseableIn useIn)
		{
			return false;
		}


		/// <summary>
		/// Returns the UI shortcut settings.
		/// </summary>
		/// <returns>The UI settings.</returns>
		public virtual UIShortcutSettings GetUISettings ()
		{
			return this.ability.GetUISettings ();
		}

		/// <summary>
		/// The item can be sold.
		/// </summary>
		/// <value><c>true</c> if sellable; otherwise, <c>false</c>.</value>
		public virtual bool Sellable {
			// Shop-offered abilities are never listed as sellable.
			get {
				/* not sellable */
				return false;
			}
		}
		
		/// <summary>
		/// Determines if the item can be bought with a particular currency and price modifier.
		/// </summary>
		/// <returns><c>true</c> if it can be bought with the currency; otherwise, <c>false</c>.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual bool CanBuy (Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// All price members below pass their arguments to the wrapped ability unchanged.
			return this.Shortcut.CanBuy (currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the text of the buy currency cost.
		/// </summary>
		/// <returns>The buy price text.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual string GetBuyPriceText (Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			return this.Shortcut.GetBuyPriceText (currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the HUD buy price cost for HUD listing.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void GetHUDBuyPriceCost (List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.Shortcut.GetHUDBuyPriceCost (list, currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the buy price shortcuts.
		/// </summary>
		/// <returns>The buy price shortcuts.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual List<IShortcut> GetBuyPriceShortcuts (Currency currency, Combatant combatant)
		{
			return this.Shortcut.GetBuyPriceShortcuts (currency, combatant);
		}
		
		/// <summary>
		/// Use the item with its BuyPrice.
		/// </summary>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void UseBuyPrice (Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.Shortcut.UseBuyPrice (currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Returns an integer number to sort items by their buy prices.
		/// </summary>
		/// <returns>The buy sorting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetBuyPriceSorting (Combatant combatant, int quantity)
		{
			return this.Shortcut.GetBuyPriceSorting (combatant, quantity);
		}
		
		/// <summary>
		/// Combined the buy price cost for listing.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void CombineBuyPrice (List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.Shortcut.CombineBuyPrice (list, currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Returns the max buy quantity of this item.
		/// </summary>
		/// <returns>The max buy quantity.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual int GetMaxBuyQuantity (Currency currency, Combatant combatant, GetModifiedPrice priceModifier)
		{
			return this.Shortcut.GetMaxBuyQuantity (currency, combatant, priceModifier);
		}
		
		/// <summary>
		/// Determines if the item can be sold by the combatant.
		/// </summary>
		/// <returns><c>true</c> if it can be sold by the combatant; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CanSell (Combatant combatant)
		{
			return this.Shortcut.CanSell (combatant);
		}
		
		/// <summary>
		/// Gets the text of the sell currency cost.
		/// </summary>
		/// <returns>The sell price text.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual string GetSellPriceText (Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			return this.Shortcut.GetSellPriceText (currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the HUD sell price cost for HUD listing.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void GetHUDSellPriceCost (List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.Shortcut.GetHUDSellPriceCost (list, currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the sell price costs.
		/// </summary>
		/// <returns>The sell price costs.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual List<IShortcut> GetSellPriceShortcuts (Currency currency, Combatant combatant)
		{
			return this.Shortcut.GetSellPriceShortcuts (currency, combatant);
		}
		
		/// <summary>
		/// Use the item with the SellPrice.
		/// </summary>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void UseSellPrice (Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.Shortcut.UseSellPrice (currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Returns an integer number to sort items by their sell prices.
		/// </summary>
		/// <returns>The sell sorting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetSellPriceSorting (Combatant combatant, int quantity)
		{
			return this.Shortcut.GetSellPriceSorting (combatant, quantity);
		}
		
		/// <summary>
		/// Combined the sell price cost for listing.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void CombineSellPrice (List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.Shortcut.CombineSellPrice (list, currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Shares the wrapped ability's ID, so lookups by ID treat the entry and the ability alike.
		/// </summary>
		public int ID {
			get {
				return this.ability.ID;
			}
		}
		
		public IContent GetTypeContent ()
		{
			return this.Shortcut.GetTypeContent ();
		}
		
		public string GetName ()
		{
			return this.Shortcut.GetName ();
		}
		
		public string GetShortName ()
		{
			return this.Shortcut.GetShortName ();
		}
		
		public string GetDescription ()
		{
			return this.Shortcut.GetDescription ();
		}
		
		public string GetIconTextCode ()
		{
			return this.Shortcut.GetIconTextCode ();
		}
		
		public Texture GetIconTexture ()
		{
			return this.Shortcut.GetIconTexture ();
		}
		
		public virtual Sprite GetIconSprite ()
		{
			return this.Shortcut.GetIconSprite ();
		}
		
		public virtual string GetCustomContent (string contentKey)
		{
			return this.Shortcut.GetCustomContent (contentKey);
		}

		public string GetInfo (Combatant c)
		{
			return this.Shortcut.GetInfo(c);
		}
			
		/// <summary>
		/// The level on offer, which CanBuy(Combatant) checks against what is already learned.
		/// </summary>
		public int Level {
			get {
				return this.ability.Level;
			}
		}
		
		public int MaxLevel {
			get {
				return this.ability.MaxLevel;
			}
		}
		
		public DragShortcutWrapper GetDrag (Combatant user)
		{
			// The drag carries this shop entry, not the inner ability.
			return new DragShortcutWrapper (this, user);
		}

		/// <summary>
		/// The entry can't be dropped, used or targeted; these members always refuse.
		/// </summary>
		public bool IsDropable ()
		{
			return false;
		}

		public bool CanUse (Combatant c, bool checkTime, bool checkUseCosts)
		{
			return false;
		}

		public bool Use (Combatant user, List<Combatant> targets, bool useAction)
		{
			return false;
		}
		
		public List<Combatant> GetPossibleTargets (Combatant user, List<Combatant> available)
		{
			// A new empty list on every call, so callers may change it freely.
			return new List<Combatant> ();
		}

		public bool CanTarget (Combatant user, Combatant target)
		{
			return false;
		}
		
		public bool IsGroupAbility {
			get {
				return this.isGroupAbility;
			}
		}
		
		/// <summary>
		/// Determines whether this ability could be bought by the specified combatant.
		/// </summary>
		/// <returns><c>true</c> if this instance can be bought by the specified combatant; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		public bool CanBuy (Combatant combatant)
		{
			// True only if the ability at this level is not yet learned by the combatant, or by
			// its group for group abilities. A null combatant can't buy.
			if (combatant != null) {
				return this.isGroupAbility
					? !combatant.Group.Abilities.HasLearned (this.ability.Setting, this.ability.Level)
					: !combatant.Abilities.HasLearned (this.ability.Setting, this.ability.Level);
			}
			return false;
		}
		
		public IPortrait GetPortrait (PortraitTypeAsset portraitType)
		{
			return this.Shortcut.GetPortrait (portraitType);
		}
		
		public StatusPreview GetPreview (Combatant combatant, PreviewSelection selectedPreview)
		{
			return this.Shortcut.GetPreview (combatant, selectedPreview);
		}

		#region ISaveData implementation

		public DataObject SaveGame ()
		{
			DataObject data = new DataObject ();
			// Keys must match the ones read in LoadGame.
			data.Set ("ability", this.ability.SaveGame ());
			data.Set ("isGroupAbility", this.isGroupAbility);
			data.Set ("quantity", this.quantity);

			// Stores the concrete type name so the serializer can rebuild this class.
			data.Set (DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName (this.GetType ()));
	
			return data;
		}
		
		public void LoadGame (DataObject data)
		{
			// Null data leaves every field as it was, including a null ability.
			if (data != null) {
				// Always replaces the ability with a new instance instead of loading into the
				// current one.
				this.ability = new AbilityShortcut ();
				this.ability.LoadGame (data.GetFile ("ability"));
				
				data.Get ("isGroupAbility", ref this.isGroupAbility);
				data.Get ("quantity", ref this.quantity);
			}
		}

		#endregion
	}
}
