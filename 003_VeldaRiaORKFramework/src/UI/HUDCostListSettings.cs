/*
 * Builds the list of cost entries a HUD shows for one user object, then filters and sorts that
 * list. GetCosts chooses where costs come from based on the user's runtime type and the selected
 * cost type, and fills a single list. Filter then removes entries using Check and CheckItem, which
 * test them against the toggle fields. Finally the sorter orders what remains. Register and
 * Unregister attach and detach a notify callback on the user's shortcut, for price types only, and
 * depend on the same settings at both calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	public class HUDCostListSettings : BaseData
	{
		/// <summary>
		/// Available cost types.
		/// </summary>
		public enum Type
		{
			UseCost,
			UpgradeCost,
			BuyPriceCost,
			SellPriceCost,
		}
		
		[EditorHelp("Cost Type", "Define which type of cost will be displayed:\n" +
		            "- Use Cost: The use cost (e.g. ability/item use cost, research item learn cost).\n" +
		            "- Upgrade Cost: The upgrade cost (e.g. ability/equipment level upgrace cost, equipment ability learn cost, research item cost).\n" +
		            "- Buy Price Cost: The buy price cost.\n" +
		            "- Sell Price Cost: The sell price cost.")]
		public Type type = Type.UseCost;
		/// <summary>
		/// Only the price branches read this, where it turns the shortcut's quantity into the price
		/// multiplier. Register reads it to decide whether quantity changes must trigger a refresh.
		/// </summary>
		[EditorCondition("type", Type.BuyPriceCost)]
		[EditorCondition("type", Type.SellPriceCost)]
		[EditorEndCondition]
		[EditorHelp("Total Price", "Display the total price of the content (i.e. price * quantity).\n" +
		            "If disabled, displays the price for a quantity of 1.")]
		public bool totalPrice = false;

		/// <summary>
		/// These flags only matter once Check or CheckItem has matched an entry to the flag's
		/// wrapper or selection kind. Entries of any other kind are dropped regardless.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Status Value Costs", "Add status value costs to the list.")]
		public bool statusValueCosts = true;
		[EditorHelp("Currency Costs", "Add currency costs to the list.")]
		public bool currencyCosts = true;
		[EditorHelp("Item Costs", "Add item costs to the list.")]
		public bool itemCosts = true;
		[EditorHelp("Equipment Costs", "Add equipment costs to the list.")]
		public bool equipmentCosts = true;
		[EditorHelp("Crafting Recipe Costs", "Add crafting recipe costs to the list.")]
		public bool craftingRecipeCosts = true;
		[EditorHelp("AI Behaviour Costs", "Add AI behaviour costs to the list.")]
		public bool aiBehaviourCosts = true;
		[EditorHelp("AI Ruleset Costs", "Add AI ruleset costs to the list.")]
		public bool aiRulesetCosts = true;
		[EditorHelp("Item Type Costs", "Add item type costs to the list.")]
		public bool itemTypeCosts = true;
		[EditorHelp("Action Costs", "Add action costs to the list.")]
		public bool actionCosts = true;
		[EditorHelp("Use Count", "Add use count information to the list.")]
		public bool useCount = true;
		
		/// <summary>
		/// Applied after filtering, so it only orders entries that were kept.
		/// </summary>
		[EditorSeparator]
		public ContentSorter sorter = new ContentSorter();
		
		/// <summary>
		/// Gets the list of costs.
		/// </summary>
		/// <returns>The costs.</returns>
		/// <param name="user">the user.</param>
		public virtual List<HUDBaseCostWrapper> GetCosts(object user)
		{
			List<HUDBaseCostWrapper> list = new List<HUDBaseCostWrapper>();
			// A research item only yields use or upgrade costs. For buy or sell price types this
			// path adds nothing, and the method returns an empty list.
			if (user is ResearchItem)
			{
				ResearchItem researchItem = (ResearchItem)user;
				if (this.type == Type.UseCost ||
				    Type.UpgradeCost == this.type)
				{
					// Costs are evaluated against the owner of the research tree's handler rather
					// than a combatant resolved from the user.
					researchItem.Setting.GetHUDCost(researchItem.ResearchTree.Handler.Owner, list);
				}
			}
			else
			{
				// Get the default data
				Combatant combatant = ORKComponentHelper.ToCombatant(user);
				// Non-combatant users, such as a bare shortcut, fall back to the active group's
				// leader as the combatant that pays or owns the cost.
				if (combatant == null) combatant = ORK.Game.ActiveGroup.Leader;
				if (combatant != null)
				{
					// This can be null. The type tests below are then false, so the use and
					// upgrade branches add nothing.
					IShortcut shortcut = ORKComponentHelper.ToShortcut(user);
					if (Type.UpgradeCost == this.type)
					{
						// get upgrade cost
						if (shortcut is ILevelUpgrade)
							((ILevelUpgrade)shortcut).GetHUDCost(combatant, list);
					}
					else if (this.type == Type.UseCost)
					{
						// get use cost
						if (shortcut is AbilityShortcut)
							((AbilityShortcut)shortcut).GetHUDUseCost(combatant, list);
						else if (shortcut is ItemShortcut)
							((ItemShortcut)shortcut).GetHUDUseCost(combatant, list);
					}
					else if (Type.BuyPriceCost == this.type)
					{
						// get buy price cost
						IPriceShortcut priceShortcut = shortcut as IPriceShortcut;
						// A user that is not a price shortcut but resolves to a combatant gets
						// wrapped as a shortcut with quantity 1, so the combatant itself is
						// priced. The shortcut is reassigned so that Quantity below reads from the
						// wrapper.
						if (priceShortcut == null)
						{
							Combatant userCombatant = ORKComponentHelper.ToCombatant(user);
							if (userCombatant != null)
							{
								priceShortcut = new CombatantShortcut(userCombatant, 1);
								shortcut = priceShortcut;
							}
						}
						if (priceShortcut != null)
						{
							// An open shop's user takes precedence over the resolved combatant for
							// price calculation.
							Combatant shopUser = ORK.Menu.GetShopUser();
							// With totalPrice on, a quantity of 5 gives a multiplier of 5, and a
							// quantity of 0 is raised to 1. With it off, the multiplier is always
							// 1.
							priceShortcut.GetHUDBuyPriceCost(list, ORK.Menu.GetOpenShopCurrency(), shopUser != null ? shopUser : combatant, this.totalPrice ? Mathf.Max(1, shortcut.Quantity) : 1, null);
						}
					}
					else if (Type.SellPriceCost == this.type)
					{
						// get sell price cost
						IPriceShortcut priceShortcut = shortcut as IPriceShortcut;
						if (priceShortcut == null)
						{
							Combatant userCombatant = ORKComponentHelper.ToCombatant(user);
							if (userCombatant != null)
							{
								// Same wrapping as in the buy branch, so a combatant user can show
								// a sell price.
								priceShortcut = new CombatantShortcut(userCombatant, 1);
								shortcut = priceShortcut;
							}
						}
						if (priceShortcut != null)
						{
							Combatant shopUser = ORK.Menu.GetShopUser();
							priceShortcut.GetHUDSellPriceCost(list, ORK.Menu.GetOpenShopCurrency(), shopUser != null ? shopUser : combatant, this.totalPrice ? Mathf.Max(1, shortcut.Quantity) : 1, null);
						}
					}
				}
			}

			// Removes null entries as well as disabled kinds.
			this.Filter(list);
			
			this.sorter.Sort(ref list);

			return list;
		}
		/// <summary>
		/// Filter the specified cost list.
		/// </summary>
		/// <param name="list">List.</param>
		public virtual void Filter(List<HUDBaseCostWrapper> list)
		{
			// RemoveAt shifts later entries down, so i is decremented to revisit the same index.
			// For example, removing index 2 moves the old index 3 to 2, and the loop increment
			// brings i back to 2.
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == null ||
				    !this.Check(list[i]))
					list.RemoveAt(i--);
			}
		}
		/// <summary>
		/// Checks the cost.
		/// </summary>
		/// <returns><c>true</c>, if the cost is kept in the list, <c>false</c> otherwise.</returns>
		/// <param name="cost">Cost.</param>
		protected virtual bool Check(HUDBaseCostWrapper cost)
		{
			// Any one matching rule keeps the entry. A wrapper type not tested here falls through
			// to the final line and is removed.
			if (cost is HUDStatusValueCostWrapper &&
			    this.statusValueCosts)
				return true;

			if (cost is HUDItemCostWrapper &&
			    this.CheckItem((HUDItemCostWrapper)cost))
				return true;

			if (cost is HUDActionCostWrapper &&
			    this.actionCosts)
				return true;

			return cost is HUDUseCountCostWrapper &&
			    this.useCount;
		}
		/// <summary>
		/// Checks the item cost.
		/// </summary>
		/// <returns><c>true</c>, if the item cost is kept in the list, <c>false</c> otherwise.</returns>
		/// <param name="cost">Cost.</param>
		protected virtual bool CheckItem(HUDItemCostWrapper cost)
		{
			// Decides by the runtime type of the cost's item selection. A selection type with no
			// matching case returns false.
			if (cost.Item is ItemItemSelection &&
			    this.itemCosts)
				return true;
			else if (cost.Item is EquipmentItemSelection &&
					 this.equipmentCosts)
				return true;
			else if (cost.Item is CurrencyItemSelection &&
					 this.currencyCosts)
				return true;
			else if (cost.Item is AIBehaviourItemSelection &&
					 this.aiBehaviourCosts)
				return true;
			else if (cost.Item is AIRulesetItemSelection &&
					 this.aiRulesetCosts)
				return true;
			else if (cost.Item is CraftingRecipeItemSelection &&
					 this.craftingRecipeCosts)
				return true;

			return cost.Item is ItemTypeItemSelection &&
				this.itemTypeCosts;
		}

		/// <summary>
		/// Registers the notify to changes of the user's shortcut (price costs only).
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="notify">Notify object.</param>
		public virtual void Register(object user, Notify notify)
		{
			// Use and upgrade costs subscribe to nothing here, so their lists only refresh through
			// other triggers.
			if (Type.BuyPriceCost == this.type ||
			    Type.SellPriceCost == this.type)
			{
				var shortcut = ORKComponentHelper.ToShortcut(user);
				if (shortcut != null)
				{
					// A shopping cart is tested first, so it uses Changed even if it also counts
					// as an inventory shortcut. Quantity changes are only tracked with totalPrice
					// on, because otherwise the shown price is for quantity 1.
					if (shortcut is ShoppingCartShortcut)
						((ShoppingCartShortcut)shortcut).Changed += notify;
					else if (this.totalPrice &&
					         shortcut is IInventoryShortcut)
						((IInventoryShortcut)shortcut).SimpleQuantityChanged += notify;
				}
			}
		}
		/// <summary>
		/// Unregisters the notify from changes of the user's shortcut (price costs only).
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="notify">Notify object.</param>
		public virtual void Unregister(object user, Notify notify)
		{
			// Mirrors Register. Type and totalPrice must be unchanged since registering, or the
			// removal targets a different event than the one that was subscribed.
			if (Type.BuyPriceCost == this.type ||
			    Type.SellPriceCost == this.type)
			{
				var shortcut = ORKComponentHelper.ToShortcut(user);
				if (shortcut != null)
				{
					if (shortcut is ShoppingCartShortcut)
						((ShoppingCartShortcut)shortcut).Changed -= notify;
					else if (this.totalPrice &&
					         shortcut is IInventoryShortcut)
						((IInventoryShortcut)shortcut).SimpleQuantityChanged -= notify;
				}
			}
		}
	}
}
