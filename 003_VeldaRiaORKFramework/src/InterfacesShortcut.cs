using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Interface of all shortcuts (items, equipment, currencies, abilities, attacks, etc.),
	/// i.e. everything a combatant can hold in an inventory, use or place in a shortcut slot.
	/// </summary>
	public interface IShortcut : IPreviewable, IPortraitContent, ISaveData
	{
		/// <summary>
		/// Gets a copy of the shortcut with the selected quantity.
		/// </summary>
		/// <param name="quantity">The quantity of the new shortcut.</param>
		/// <returns>The new shortcut.</returns>
		IShortcut GetCopy(int quantity);

		/// <summary>
		/// Determines whether the shortcut is equal to the specified shortcut.
		/// </summary>
		/// <param name="shortcut">The shortcut to compare.</param>
		/// <returns><c>true</c> if they are equal.</returns>
		bool IsEqual(IShortcut shortcut);

		/// <summary>
		/// Gets or sets the quantity of the shortcut.
		/// Some shortcuts have no quantity and always return 0.
		/// </summary>
		int Quantity
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the formatted quantity of the shortcut.
		/// </summary>
		string QuantityFormatted
		{
			get;
		}

		/// <summary>
		/// Formats a quantity the way the shortcut displays it.
		/// </summary>
		/// <param name="quantity">The quantity.</param>
		/// <returns>The formatted quantity.</returns>
		string FormatQuantity(int quantity);

		/// <summary>
		/// Gets the ID of the shortcut's settings.
		/// </summary>
		int ID
		{
			get;
		}

		/// <summary>
		/// Gets a list of possible targets the shortcut could be used on.
		/// </summary>
		/// <param name="user">The combatant which wants to use the shortcut.</param>
		/// <param name="available">The available combatants.</param>
		/// <returns>The combatants that are valid targets.</returns>
		List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available);

		/// <summary>
		/// Checks if the shortcut can be used on the target.
		/// </summary>
		/// <param name="user">The combatant which wants to use the shortcut.</param>
		/// <param name="target">The target combatant.</param>
		/// <returns><c>true</c> if the target is valid.</returns>
		bool CanTarget(Combatant user, Combatant target);

		/// <summary>
		/// Checks if the shortcut can be used in battles, in the field or both.
		/// </summary>
		/// <param name="useIn">Where it should be used.</param>
		/// <returns><c>true</c> if the shortcut can be used there.</returns>
		bool IsUseable(UseableIn useIn);

		/// <summary>
		/// Determines whether the shortcut can be used by the specified user.
		/// </summary>
		/// <param name="user">The combatant which should use the shortcut.</param>
		/// <param name="checkTime">Check the use time (e.g. action time).</param>
		/// <param name="checkUseCosts">Check the use costs.</param>
		/// <returns><c>true</c> if it can be used.</returns>
		bool CanUse(Combatant user, bool checkTime, bool checkUseCosts);

		/// <summary>
		/// Checks if the shortcut can be dropped onto a combatant.
		/// </summary>
		/// <returns><c>true</c> if it can be dropped.</returns>
		bool IsDropable();

		/// <summary>
		/// Uses the shortcut by a user on targets.
		/// </summary>
		/// <param name="user">The combatant which uses the shortcut.</param>
		/// <param name="targets">The targets.</param>
		/// <param name="useAction">Use it as an action (use costs and cooldown), else it is used directly.</param>
		/// <returns><c>true</c> if the shortcut was used.</returns>
		bool Use(Combatant user, List<Combatant> targets, bool useAction);

		/// <summary>
		/// Gets the drag wrapper of the shortcut.
		/// </summary>
		/// <param name="user">The combatant dragging the shortcut.</param>
		/// <returns>The drag wrapper.</returns>
		DragShortcutWrapper GetDrag(Combatant user);

		/// <summary>
		/// Gets a portrait of a portrait type, or <c>null</c>.
		/// </summary>
		/// <param name="portraitType">The portrait type.</param>
		/// <returns>The portrait.</returns>
		IPortrait GetPortrait(PortraitTypeAsset portraitType);

		/// <summary>
		/// Gets the status preview of the shortcut for a combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="selectedPreview">The currently selected preview.</param>
		/// <returns>The preview.</returns>
		StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview);
	}

	/// <summary>
	/// Interface of shortcuts that can be bought and sold.
	/// </summary>
	public interface IPriceShortcut : IShortcut
	{
		/// <summary>
		/// Gets if the shortcut can be sold.
		/// </summary>
		bool Sellable
		{
			get;
		}

		/// <summary>
		/// Checks if a combatant can buy a quantity of the shortcut.
		/// </summary>
		/// <param name="currency">The currency used for buying.</param>
		/// <param name="combatant">The buying combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">Modifies the price (e.g. a shop's price factor).</param>
		/// <returns><c>true</c> if it can be bought.</returns>
		bool CanBuy(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier);

		/// <summary>
		/// Gets the buy price text.
		/// </summary>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The buying combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">Modifies the price.</param>
		/// <returns>The price text.</returns>
		string GetBuyPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier);

		/// <summary>
		/// Adds the buy price costs to a HUD cost list.
		/// </summary>
		/// <param name="list">The list the costs are added to.</param>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The buying combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">Modifies the price.</param>
		void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier);

		/// <summary>
		/// Gets the shortcuts (e.g. currencies, items) paid when buying.
		/// </summary>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The buying combatant.</param>
		/// <returns>The price shortcuts.</returns>
		List<IShortcut> GetBuyPriceShortcuts(Currency currency, Combatant combatant);

		/// <summary>
		/// Pays the buy price.
		/// </summary>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The buying combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">Modifies the price.</param>
		void UseBuyPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier);

		/// <summary>
		/// Gets the buy price used for sorting.
		/// </summary>
		/// <param name="combatant">The buying combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <returns>The price.</returns>
		int GetBuyPriceSorting(Combatant combatant, int quantity);

		/// <summary>
		/// Combines the buy price with other costs in a list.
		/// </summary>
		/// <param name="list">The combined costs.</param>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The buying combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">Modifies the price.</param>
		void CombineBuyPrice(List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier);

		/// <summary>
		/// Gets the maximum quantity the combatant can buy.
		/// </summary>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The buying combatant.</param>
		/// <param name="priceModifier">Modifies the price.</param>
		/// <returns>The maximum quantity.</returns>
		int GetMaxBuyQuantity(Currency currency, Combatant combatant, GetModifiedPrice priceModifier);

		/// <summary>
		/// Checks if a combatant can sell the shortcut.
		/// </summary>
		/// <param name="combatant">The selling combatant.</param>
		/// <returns><c>true</c> if it can be sold.</returns>
		bool CanSell(Combatant combatant);

		/// <summary>
		/// Gets the sell price text.
		/// </summary>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The selling combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">Modifies the price.</param>
		/// <returns>The price text.</returns>
		string GetSellPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier);

		/// <summary>
		/// Adds the sell price to a HUD cost list.
		/// </summary>
		/// <param name="list">The list the costs are added to.</param>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The selling combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">Modifies the price.</param>
		void GetHUDSellPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier);

		/// <summary>
		/// Gets the shortcuts (e.g. currencies, items) received when selling.
		/// </summary>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The selling combatant.</param>
		/// <returns>The price shortcuts.</returns>
		List<IShortcut> GetSellPriceShortcuts(Currency currency, Combatant combatant);

		/// <summary>
		/// Gives the sell price to the combatant.
		/// </summary>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The selling combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">Modifies the price.</param>
		void UseSellPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier);

		/// <summary>
		/// Gets the sell price used for sorting.
		/// </summary>
		/// <param name="combatant">The selling combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <returns>The price.</returns>
		int GetSellPriceSorting(Combatant combatant, int quantity);

		/// <summary>
		/// Combines the sell price with other costs in a list.
		/// </summary>
		/// <param name="list">The combined costs.</param>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The selling combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">Modifies the price.</param>
		void CombineSellPrice(List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier);
	}

	/// <summary>
	/// Interface of shortcuts that are kept in an inventory (items, equipment, currencies, AI behaviours, etc.).
	/// </summary>
	public interface IInventoryShortcut : IPriceShortcut, IContentCombatantInfo, IMarkNewContent, ITimestamp, IVariableSource, ITypeContent
	{
		/// <summary>
		/// Occurs when the quantity changed.
		/// </summary>
		event NotifyShortcut QuantityChanged;

		/// <summary>
		/// Occurs when the quantity changed (without the shortcut).
		/// </summary>
		event Notify SimpleQuantityChanged;

		/// <summary>
		/// Gets or sets the GUID of the shortcut's instance.
		/// </summary>
		string GUID
		{
			get;
			set;
		}

		/// <summary>
		/// Splits a quantity off the shortcut into a new shortcut.
		/// </summary>
		/// <param name="newQuantity">The quantity of the new shortcut.</param>
		/// <returns>The new shortcut.</returns>
		IInventoryShortcut Split(int newQuantity);

		/// <summary>
		/// Gets the item type of the shortcut.
		/// </summary>
		ItemType ItemType
		{
			get;
		}

		/// <summary>
		/// Gets a secondary item type.
		/// </summary>
		/// <param name="index">The index of the secondary item type.</param>
		/// <returns>The item type.</returns>
		ItemType GetSecondaryItemType(int index);

		/// <summary>
		/// Checks if the shortcut is of an item type.
		/// </summary>
		/// <param name="type">The item type.</param>
		/// <param name="checkParent">Also check the parent types.</param>
		/// <returns><c>true</c> if it is of the item type.</returns>
		bool IsItemType(ItemType type, bool checkParent);

		/// <summary>
		/// Adds the item types of the shortcut to a list.
		/// </summary>
		/// <param name="addToList">The list.</param>
		void GetItemType(List<ItemType> addToList);

		/// <summary>
		/// Gets how the shortcut is added to an inventory.
		/// </summary>
		InventoryAddType InventoryAddType
		{
			get;
		}

		/// <summary>
		/// Gets if the inventory space is used per stack instead of per quantity.
		/// </summary>
		bool InventorySpacePerStack
		{
			get;
		}

		/// <summary>
		/// Gets the inventory space a quantity occupies.
		/// </summary>
		/// <param name="quantity">The quantity.</param>
		/// <returns>The occupied space.</returns>
		float GetOccupiedSpace(int quantity);

		/// <summary>
		/// Gets the stack limit (0 for no limit).
		/// </summary>
		int StackLimit
		{
			get;
		}

		/// <summary>
		/// Gets if the stack is full.
		/// </summary>
		bool IsFullStack
		{
			get;
		}

		/// <summary>
		/// Gets if the shortcut can be stolen.
		/// </summary>
		bool Stealable
		{
			get;
		}

		/// <summary>
		/// Gets if the shortcut is kept in the inventory at quantity 0.
		/// </summary>
		bool KeepZeroQuantity
		{
			get;
		}

		/// <summary>
		/// Marks the shortcut as new content when it is added to the inventory the first time.
		/// </summary>
		/// <returns><c>true</c> if it was marked.</returns>
		bool MarkFirstAdd();

		/// <summary>
		/// Marks the shortcut as new content when it is added to the inventory again.
		/// </summary>
		/// <returns><c>true</c> if it was marked.</returns>
		bool MarkEachAdd();

		/// <summary>
		/// Marks the shortcut as new content when its quantity in the inventory changed.
		/// </summary>
		/// <returns><c>true</c> if it was marked.</returns>
		bool MarkEachChange();

		/// <summary>
		/// Unmarks the new content state when viewed by a combatant.
		/// </summary>
		/// <param name="owner">The combatant.</param>
		/// <param name="value">The viewed value.</param>
		/// <returns><c>true</c> if it was unmarked.</returns>
		bool UnmarkView(Combatant owner, object value = null);

		/// <summary>
		/// Unmarks the new content state when selected by a combatant.
		/// </summary>
		/// <param name="owner">The combatant.</param>
		/// <param name="value">The selected value.</param>
		/// <returns><c>true</c> if it was unmarked.</returns>
		bool UnmarkSelection(Combatant owner, object value = null);
	}

	/// <summary>
	/// Interface of inventory shortcuts with their settings type.
	/// </summary>
	/// <typeparam name="T">The settings type.</typeparam>
	public interface IInventoryShortcut<T> : IInventoryShortcut
	{
		/// <summary>
		/// Gets the settings of the shortcut.
		/// </summary>
		T Setting
		{
			get;
		}
	}

	/// <summary>
	/// Interface of shortcuts that display their use costs.
	/// </summary>
	public interface IUseCostDisplay
	{
		/// <summary>
		/// Gets the use cost text.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns>The use cost text.</returns>
		string GetUseCostText(Combatant user);

		/// <summary>
		/// Gets the action cost of the shortcut.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns>The action cost.</returns>
		float GetActionCost(Combatant user);
	}
}
