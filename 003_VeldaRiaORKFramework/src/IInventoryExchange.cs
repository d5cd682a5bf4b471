using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Interface of everything items can be exchanged with (e.g. a combatant's inventory, an item box or a shop).
	/// </summary>
	public interface IInventoryExchange
	{
		/// <summary>
		/// Occurs when the content changed.
		/// </summary>
		event Notify Changed;

		/// <summary>
		/// Gets the combatant owning the inventory, or <c>null</c>.
		/// </summary>
		/// <returns>The owner.</returns>
		Combatant GetOwner();

		/// <summary>
		/// Gets the content representing the inventory (e.g. the owner or item box).
		/// </summary>
		/// <returns>The content.</returns>
		IContent GetContent();

		/// <summary>
		/// Checks if the listed contents changed and fires the changed event if they did.
		/// </summary>
		/// <param name="checkCurrency">Check currencies.</param>
		/// <param name="checkItems">Check items.</param>
		/// <param name="checkEquipment">Check equipment.</param>
		/// <param name="checkAIBehaviours">Check AI behaviours.</param>
		/// <param name="checkAIRulesets">Check AI rulesets.</param>
		/// <param name="checkCraftingRecipes">Check crafting recipes.</param>
		void CheckDataChanged(bool checkCurrency, bool checkItems, bool checkEquipment, bool checkAIBehaviours, bool checkAIRulesets, bool checkCraftingRecipes);

		/// <summary>
		/// Gets if the inventory is empty.
		/// </summary>
		bool IsEmpty
		{
			get;
		}

		/// <summary>
		/// Fires the changed event.
		/// </summary>
		void FireChanged();

		/// <summary>
		/// Gets the occupied space.
		/// </summary>
		float Space
		{
			get;
		}

		/// <summary>
		/// Gets the total space.
		/// </summary>
		float TotalSpace
		{
			get;
		}

		/// <summary>
		/// Checks if there is space to add (or remove) a space.
		/// </summary>
		/// <param name="space">The space.</param>
		/// <param name="add">Check adding the space.</param>
		/// <returns><c>true</c> if there is space.</returns>
		bool CheckSpace(float space, bool add);

		/// <summary>
		/// Gets the item types of the inventory's content.
		/// </summary>
		List<ItemType> GetItemTypes(bool onlySellable, bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes);

		/// <summary>
		/// Gets the item types of the inventory's content below a parent type.
		/// </summary>
		List<ItemType> GetItemTypes(ItemType parentType, bool onlySellable, bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes);

		/// <summary>
		/// Checks if any of the item types holds new content.
		/// </summary>
		bool HasNewItemTypes(bool checkParent, List<ItemType> types, bool onlySellable, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes);

		/// <summary>
		/// Checks if the inventory holds content of an item type.
		/// </summary>
		bool HasItemType(bool checkParent, ItemType itemType, bool onlySellable, bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes, bool checkNewContent);

		/// <summary>
		/// Adds the inventory's content (of an item type) to a list.
		/// </summary>
		void GetAll(bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes, ItemType itemType, bool checkParent, ref List<IInventoryShortcut> list);

		/// <summary>
		/// Adds a shortcut to the inventory.
		/// </summary>
		/// <param name="shortcut">The shortcut with the quantity to add.</param>
		/// <param name="showNotification">Should a notification be shown?</param>
		/// <param name="showConsole">Should a console message appear?</param>
		/// <param name="markNewContent">Should the content be marked as new?</param>
		/// <returns><c>true</c> if it was added.</returns>
		bool AddAccess(IShortcut shortcut, bool showNotification, bool showConsole, bool markNewContent);

		/// <summary>
		/// Removes a quantity of a shortcut from the inventory.
		/// </summary>
		void RemoveAccess(IShortcut shortcut, int quantity, bool showNotification, bool showConsole);

		/// <summary>
		/// Drops a quantity of a shortcut from the inventory.
		/// </summary>
		void DropAccess(IShortcut shortcut, int quantity, bool showNotification, bool showConsole);

		/// <summary>
		/// Checks if the inventory can collect a quantity of a shortcut.
		/// </summary>
		bool CanCollect(IShortcut item, int quantity);

		/// <summary>
		/// Gets the quantity of a shortcut the inventory can take.
		/// </summary>
		int GetAllowedQuantity(IShortcut shortcut, int quantity);

		/// <summary>
		/// Gets the quantity of a shortcut in the inventory.
		/// </summary>
		int GetCount(IShortcut shortcut);

		/// <summary>
		/// Checks if the inventory has enough of a currency.
		/// </summary>
		bool HasEnoughCurrency(Currency currency, int quantity);

		/// <summary>
		/// Gets the quantity of a currency in the inventory.
		/// </summary>
		int GetCurrency(Currency currency);
	}
}
