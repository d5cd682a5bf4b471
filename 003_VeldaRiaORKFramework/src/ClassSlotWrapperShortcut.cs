using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A class slot with a class shortcut.
	/// </summary>
	public class ClassSlotWrapperShortcut : IPriceShortcut, IShortcut, IContent, ISaveData, IPreviewable, IPortraitContent
	{
		/// <summary>
		/// The class slot.
		/// </summary>
		private ClassSlotSetting classSlot;

		/// <summary>
		/// The wrapped shortcut.
		/// </summary>
		private ClassShortcut shortcut;

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="ClassSlotWrapperShortcut"/> class.
		/// </summary>
		public ClassSlotWrapperShortcut()
		{
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="ClassSlotWrapperShortcut"/> class.
		/// </summary>
		/// <param name="classSlot">The class slot.</param>
		/// <param name="shortcut">The shortcut.</param>
		public ClassSlotWrapperShortcut(ClassSlotSetting classSlot, ClassShortcut shortcut)
		{
			// Both references are stored as given; the shortcut may be null, which GetPreview
			// treats as removing a class from the slot.
			this.classSlot = classSlot;
			this.shortcut = shortcut;
		}

		/// <summary>
		/// Returns a copy of this object.
		/// </summary>
		/// <returns>The copy of this shortcut.</returns>
		public IShortcut GetCopy(int quantity)
		{
			// The quantity argument is ignored, and the copy shares the same slot and class
			// shortcut references, so a Quantity set on the copy changes the original's shortcut
			// too.
			return new ClassSlotWrapperShortcut(this.classSlot, this.shortcut);
		}

		/// <summary>
		/// Gets the class slot.
		/// </summary>
		/// <value>The class slot.</value>
		public ClassSlotSetting Slot
		{
			get
			{
				return this.classSlot;
			}
		}

		/// <summary>
		/// Gets the wrapped class shortcut.
		/// </summary>
		/// <value>The class shortcut.</value>
		public ClassShortcut Class
		{
			get
			{
				return this.shortcut;
			}
		}

		/// <summary>
		/// Returns whether a shortcut is equal to this shortcut.
		/// </summary>
		/// <param name="shortcut">The shortcut that will be compared with.</param>
		/// <returns>True if they are equal, false otherwise.</returns>
		public bool IsEqual(IShortcut shortcut)
		{
			// Equality is by reference on both the slot and the wrapped shortcut, so two wrappers
			// around equal but distinct shortcuts are not equal.
			return shortcut is ClassSlotWrapperShortcut && ((ClassSlotWrapperShortcut)shortcut).classSlot == this.classSlot &&
				((ClassSlotWrapperShortcut)shortcut).shortcut == this.shortcut;
		}

		#region IShortcut implementation

		/// <summary>
		/// Gets the ID.
		/// </summary>
		/// <value>The ID.</value>
		public int ID
		{
			// Forwards to the wrapped shortcut and needs it to be non-null, as do the other
			// forwarding members below.
			get { return this.shortcut.ID; }
		}

		/// <summary>
		/// Gets the quantity.
		/// </summary>
		/// <value>The quantity.</value>
		public int Quantity
		{
			get
			{
				return this.shortcut.Quantity;
			}
			set
			{
				// Writes through to the wrapped class shortcut, which copies made by GetCopy
				// share.
				this.shortcut.Quantity = value;
			}
		}

		/// <summary>
		/// Gets the formatted quantity text.
		/// </summary>
		/// <value>The formatted quantity.</value>
		public string QuantityFormatted
		{
			get
			{
				// Formatting is delegated, so the text follows the wrapped class shortcut's rules.
				return this.FormatQuantity(this.Quantity);
			}
		}

		/// <inheritdoc/>
		public string FormatQuantity(int quantity)
		{
			return this.shortcut.FormatQuantity(quantity);
		}

		#endregion

		#region IPriceShortcut implementation

		/// <summary>
		/// Gets if this shortcut is sellable.
		/// </summary>
		public virtual bool Sellable
		{
			get
			{
				// This wrapper always reports as not sellable, whatever the wrapped shortcut's own
				// sell methods below would return.
				return false;
			}
		}

		/// <summary>
		/// Returns true if this shortcut can be bought.
		/// </summary>
		/// <param name="currency">The used currency.</param>
		/// <param name="combatant">The combatant who checks.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">Modifies the common price.</param>
		public virtual bool CanBuy(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// All buy checks and prices are those of the wrapped class shortcut; the slot plays no
			// part in pricing.
			return this.shortcut.CanBuy(currency, combatant, quantity, priceModifier);
		}

		/// <summary>
		/// Returns the buy price as formatted text.
		/// </summary>
		/// <param name="currency">The used currency.</param>
		/// <param name="combatant">The combatant who checks.</param>
		/// <param name="quantity">The quantity.</param>
		///<param name="priceModifier">Modifies the common price.</param>
		public virtual string GetBuyPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			return this.shortcut.GetBuyPriceText(currency, combatant, quantity, priceModifier);
		}

		/// <summary>
		/// Returns the buying price as a list of costs.
		/// </summary>
		/// <param name="list">The list for the costs.</param>
		/// <param name="currency">The used currency.</param>
		/// <param name="combatant">The combatant who checks.</param>
		/// <param name="quantity">The quantity.</param>
		///<param name="priceModifier">Modifies the common price.</param>
		public virtual void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
			// Appends to the caller's list rather than returning a new one.
			this.shortcut.GetHUDBuyPriceCost(list, currency, combatant, quantity, priceModifier);
		}

		/// <summary>
		/// Returns the buying price as a list of shortcuts.
		/// </summary>
		/// <param name="currency">The used currency.</param>
		/// <param name="combatant">The combatant who checks.</param>
		public virtual List<IShortcut> GetBuyPriceShortcuts(Currency currency, Combatant combatant)
		{
			return this.shortcut.GetBuyPriceShortcuts(currency, combatant);
		}

		/// <summary>
		/// Uses the shortcut's buy price.
		/// </summary>
		/// <param name="currency">The currency that will be used.</param>
		/// <param name="combatant">The combatant the currency will be used for.</param>
		/// <param name="quantity">The quantity.</param>
		///<param name="priceModifier">Modifies the common price.</param>
		public virtual void UseBuyPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// Paying is delegated, so costs are taken exactly as the wrapped class shortcut
			// defines them.
			this.shortcut.UseBuyPrice(currency, combatant, quantity, priceModifier);
		}

		/// <summary>
		/// Determines which position this shortcut has in a sorted list of shortcuts,
		/// concernig the buy price.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <returns>The sorting position.</returns>
		public virtual int GetBuyPriceSorting(Combatant combatant, int quantity)
		{
			return this.shortcut.GetBuyPriceSorting(combatant, quantity);
		}

		/// <summary>
		/// Combines the buy prices.
		/// </summary>
		public virtual void CombineBuyPrice(List<CostCombined> list, Currency currency,
			Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// Adds the wrapped shortcut's costs into the caller's combined list.
			this.shortcut.CombineBuyPrice(list, currency, combatant, quantity, priceModifier);
		}

		/// <summary>
		/// Gets the maximal quantity that can be bought.
		/// </summary>
		/// <param name="currency">The used currency.</param>
		/// <param name="combatant">The combatant who checks.</param>
		/// <param name="priceModifier">Modifies the common price.</param>
		public virtual int GetMaxBuyQuantity(Currency currency, Combatant combatant, GetModifiedPrice priceModifier)
		{
			return this.shortcut.GetMaxBuyQuantity(currency, combatant, priceModifier);
		}

		/// <summary>
		/// Returns if a combatant can sell this shortcut.
		/// </summary>
		/// <param name="combatant">The combatant who will checked.</param>
		/// <returns>True if a combatant can sell it, false otherwise.</returns>
		public virtual bool CanSell(Combatant combatant)
		{
			// Forwards to the wrapped shortcut even though Sellable above always returns false.
			return this.shortcut.CanSell(combatant);
		}

		/// <summary>
		/// Returns the sell price as formatted text.
		/// </summary>
		/// <param name="currency">The used currency.</param>
		/// <param name="combatant">The combatant who checks.</param>
		/// <param name="quantity">The quantity.</param>
		///<param name="priceModifier">Modifies the common price.</param>
		public virtual string GetSellPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			return this.shortcut.GetSellPriceText(currency, combatant, quantity, priceModifier);
		}

		/// <summary>
		/// Returns the selling price as a list of costs.
		/// </summary>
		/// <param name="list">The list for the costs.</param>
		/// <param name="currency">The used currency.</param>
		/// <param name="combatant">The combatant who checks.</param>
		/// <param name="quantity">The quantity.</param>
		///<param name="priceModifier">Modifies the common price.</param>
		public virtual void GetHUDSellPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
			// Appends the wrapped shortcut's sell costs to the given list.
			this.shortcut.GetHUDSellPriceCost(list, currency, combatant, quantity, priceModifier);
		}

		/// <summary>
		/// Returns the selling price as a list of shortcuts.
		/// </summary>
		/// <param name="currency">The used currency.</param>
		/// <param name="combatant">The combatant who checks.</param>
		public virtual List<IShortcut> GetSellPriceShortcuts(Currency currency, Combatant combatant)
		{
			return this.shortcut.GetSellPriceShortcuts(currency, combatant);
		}

		/// <summary>
		/// Uses the shortcut's sell price.
		/// </summary>
		/// <param name="currency">The currency that will be used.</param>
		/// <param name="combatant">The combatant the currency will be used for.</param>
		/// <param name="quantity">The quantity.</param>
		///<param name="priceModifier">Modifies the common price.</param>
		public virtual void UseSellPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.shortcut.UseSellPrice(currency, combatant, quantity, priceModifier);
		}

		/// <summary>
		/// Determines which position this shortcut has in a sorted list of shortcuts,
		/// concernig the sell price.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <returns>The sorting position.</returns>
		public virtual int GetSellPriceSorting(Combatant combatant, int quantity)
		{
			return this.shortcut.GetSellPriceSorting(combatant, quantity);
		}

		/// <summary>
		/// Combines the sell prices.
		/// </summary>
		public virtual void CombineSellPrice(List<CostCombined> list, Currency currency,
			Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// Adds the wrapped shortcut's sell costs into the caller's combined list.
			this.shortcut.CombineSellPrice(list, currency, combatant, quantity, priceModifier);
		}

		#endregion

		#region IContent implementation

		/// <summary>
		/// Returns the name.
		/// </summary>
		/// <returns>The name.</returns>
		public string GetName()
		{
			// Name, description and icons all come from the wrapped class, so the entry looks like
			// the class itself.
			return this.shortcut.GetName();
		}

		/// <summary>
		/// Returns the short name.
		/// </summary>
		/// <returns>The short name.</returns>
		public string GetShortName()
		{
			return this.shortcut.GetShortName();
		}

		/// <summary>
		/// Returns the description.
		/// </summary>
		/// <returns>The description.</returns>
		public string GetDescription()
		{
			return this.shortcut.GetDescription();
		}

		/// <summary>
		/// Returns the icon text code.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public string GetIconTextCode()
		{
			return this.shortcut.GetIconTextCode();
		}

		/// <summary>
		/// Returns the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public Texture GetIconTexture()
		{
			return this.shortcut.GetIconTexture();
		}

		/// <summary>
		/// Returns the icon sprite.
		/// </summary>
		public virtual Sprite GetIconSprite()
		{
			return this.shortcut.GetIconSprite();
		}

		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			// Custom content keys are resolved by the wrapped shortcut alone.
			return this.shortcut.GetCustomContent(contentKey);
		}

		#endregion

		#region IShortcut implementation

		/// <summary>
		/// Returns if the shortcut can be dragged.
		/// </summary>
		/// <returns>True if it can be dragged, false otherwise.</returns>
		/// <param name="user">The combatant who drags this shortcut.</param>
		public DragShortcutWrapper GetDrag(Combatant user)
		{
			// Dragging is delegated, so the drag carries the wrapped class shortcut rather than
			// this wrapper.
			return this.shortcut.GetDrag(user);
		}

		/// <summary>
		/// Returns if this shortcut can be used in a special place.
		/// </summary>
		/// <returns>True if it can be used in a special place, false otherwise.</returns>
		/// <param name="useIn">The place the shortcut should be used in.</param>
		public bool IsUseable(UseableIn useIn)
		{
			// The wrapper can never be used, targeted or dropped; these members always return
			// false or an empty list.
			return false;
		}

		/// <summary>
		/// Returns if this shortcut can be used.
		/// </summary>
		/// <returns>True if it can be used, false otherwise.</returns>
		/// <param name="c">The combatant who will use it.</param>
		/// <param name="checkTime">If set to <c>true</c> the time to use will be checked, too.</param>
		/// <param name="checkUseCosts">If set to <c>true</c> the use costs will be checked, too.</param>
		public bool CanUse(Combatant c, bool checkTime, bool checkUseCosts)
		{
			return false;
		}

		/// <summary>
		/// Returns if this shortcut can be dropped.
		/// </summary>
		/// <returns>True if it can be dropped, false otherwise.</returns>
		public bool IsDropable()
		{
			return false;
		}

		/// <summary>
		/// Uses the shortcut.
		/// </summary>
		/// <returns>True important use was there, false otherwise.</returns>
		/// <param name="user">The combatant who uses this shortcut.</param>
		/// <param name="targets">The targets that will be changed through this use.</param>
		/// <param name="useAction">If set to <c>true</c> the action will be used.</param>
		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			return false;
		}

		/// <summary>
		/// Gets the possible targets.
		/// </summary>
		/// <returns>The possible targets.</returns>
		/// <param name="user">The combatant who checks.</param>
		/// <param name="available">The available targets, depending on friend/foe state.</param>
		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			// A new empty list each call, never null.
			return new List<Combatant>();
		}

		/// <summary>
		/// Determines if the target is valid.
		/// </summary>
		/// <returns><c>true</c>If the target is valid, <c>false</c> otherwise.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public bool CanTarget(Combatant user, Combatant target)
		{
			return false;
		}

		/// <summary>
		/// Returns a portrait.
		/// </summary>
		/// <param name="portraitType">Type of the portrait.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			// Portraits come from the wrapped class shortcut.
			return this.shortcut.GetPortrait(portraitType);
		}

		#endregion

		#region IPreviewable implementation

		/// <inheritdoc/>
		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			// if the shortcut is null, we are removing a class
			if (this.shortcut != null)
			{
				// Previews the combatant's status as if the class were placed in this slot,
				// through a fake equip that the class system builds.
				return combatant.Status.GetPreviewChanges(combatant.Status.GetStatusChanges(combatant.Class.GetFakeEquip(this.classSlot, this.shortcut.Settings, false)));
			}
			else
			{
				// With no shortcut, the preview shows the slot emptied instead.
				return combatant.Status.GetPreviewChanges(combatant.Status.GetStatusChanges(combatant.Class.GetFakeEquip(this.classSlot, null, true)));
			}
		}

		#endregion

		#region ISaveData implementation

		/// <summary>
		/// Saves the object to data.
		/// </summary>
		/// <returns>The serialized data.</returns>
		public DataObject SaveGame()
		{
			// Nothing is stored and LoadGame reads nothing, so a saved wrapper comes back without
			// a slot or shortcut.
			return new DataObject();
		}

		/// <summary>
		/// Loads the object from data.
		/// </summary>
		/// <param name="data">The serialized data.</param>
		public void LoadGame(DataObject data)
		{
		}
		#endregion
	}
}
