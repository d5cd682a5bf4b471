/*
 * Works out, checks, shows and charges the price for buying content, with every operation
 * branching on useAdvancedPrice. When that flag is set, each call forwards to the
 * PriceCostSettings in buyPrice with a DataCall built from the combatant, local variables and
 * selected data. Otherwise one float value is evaluated through GetBuyPrice, clamped at zero,
 * passed through the optional price modifier and multiplied by the quantity in the given currency.
 * The HUD and combine methods add into an existing list entry for the same currency when there is
 * one, so repeated calls sum their amounts instead of adding duplicates.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Buy price settings.
	/// </summary>
	public class BuyPriceSettings : BaseData
	{
		/// <summary>
		/// Chooses which of the two price fields below every method reads: buyPrice when true,
		/// buyPriceValue when false.
		/// </summary>
		[EditorHelp("Use Advanced Price", "Use advanced price settings.\n" +
			"This allows using multiple currencies, items, status values, etc. as price costs.\n" +
			"Additionally, allowing to buy can depend on conditions being valid " +
			"(e.g. variable or status conditions).")]
		public bool useAdvancedPrice = false;
		
		/// <summary>
		/// Used only by the simple path, where the evaluated float is truncated to an int by
		/// GetBuyPrice.
		/// </summary>
		[EditorHelp("Buy Price", "The price the content is sold for in shops.\n" +
			"The price is always defined in the base currency (i.e. the first currency, index 0).\n" +
			"Can't be below 0.\n" + 
			"The content is available as (local) selected data with the key 'action'.")]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public FloatValue<GameObjectSelection> buyPriceValue = new FloatValue<GameObjectSelection>(50);
		
		/// <summary>
		/// Used only when useAdvancedPrice is true; it handles conditions, costs, text, HUD entries
		/// and consumption itself.
		/// </summary>
		[EditorFoldout("Buy Price", "Define the price this content is sold in shops.\n" +
			"The buy price can consume status values or currency, items, etc.", "")]
		[EditorEndFoldout()]
		[EditorCondition("useAdvancedPrice", true)]
		[EditorAutoInit()]
		public PriceCostSettings buyPrice;

		/// <summary>
		/// Upgrades the old data.
		/// </summary>
		public virtual void UpgradeOldData(DataObject data)
		{
			// Loads the simple price from the "buyPriceValue" entry of the given data object.
			this.buyPriceValue.SetData(data.GetFile("buyPriceValue"));
		}
		
		/// <summary>
		/// Gets the buy price.
		/// </summary>
		public virtual int GetBuyPrice(Combatant user, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// A DataCall is only built when the value reports it needs one; otherwise null is
			// passed. The cast truncates toward zero, so 49.9 becomes 49.
			int value = (int)this.buyPriceValue.GetValue(this.buyPriceValue.NeedsCall? new DataCall(user, localVariables, selectedData) : null);
            // Negative results are clamped, so a value of -3.5 truncates to -3 and returns 0.
            return (value < 0? 0 : value);
		}
		
		/// <summary>
		/// Determines whether this instance can buy the specified currency, combatant, localVariables, selectedData, quantity and priceModifier.
		/// </summary>
		public virtual bool CanBuy(Currency currency, Combatant combatant, VariableHandler localVariables,
			SelectedDataHandler selectedData, int quantity, GetModifiedPrice priceModifier)
		{
			// In advanced mode the cost check only runs if the conditions pass, because &&
			// short-circuits.
			if(this.useAdvancedPrice)
			{
				return this.buyPrice.CheckConditions(new DataCall(combatant, localVariables, selectedData)) &&
					this.buyPrice.CheckCosts(new DataCall(combatant, localVariables, selectedData), combatant, quantity, priceModifier);
			}
			
			// Order is price, then modifier, then quantity: a base of 50, a modifier that doubles
			// it and a quantity of 3 give 300, which is checked against the combatant's currency.
			int value = this.GetBuyPrice(combatant, localVariables, selectedData);
			if(priceModifier != null)
			{
				// The modifier receives the single-unit price, not the total.
				value = priceModifier(currency, value);
			}
			value *= quantity;

			return combatant.Inventory.HasEnoughCurrency(currency, value);
		}
		
		/// <summary>
		/// Gets the buy price text.
		/// </summary>
		public virtual string GetBuyPriceText(Currency currency, Combatant combatant, VariableHandler localVariables,
			SelectedDataHandler selectedData, int quantity, GetModifiedPrice priceModifier)
		{
			if(this.useAdvancedPrice)
			{
				// The advanced text uses the advancedBuyPriceText format from the text display
				// settings.
				return this.buyPrice.GetCostString(new DataCall(combatant, localVariables, selectedData),
					combatant, quantity, priceModifier, ORK.TextDisplaySettings.priceText.advancedBuyPriceText);
			}

			int value = this.GetBuyPrice(combatant, localVariables, selectedData);
			if(priceModifier != null)
			{
				value = priceModifier(currency, value);
			}

			// Quantity is applied here instead of being stored in value, with the same result as
			// CanBuy.
			return ORK.TextDisplaySettings.priceText.GetBuyText(currency, value * quantity);
		}
		
		/// <summary>
		/// Gets the hud buy price cost.
		/// </summary>
		public virtual void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, int quantity, GetModifiedPrice priceModifier)
		{
			if(this.useAdvancedPrice)
			{
				// Advanced costs add their own HUD entries to the shared list.
				this.buyPrice.GetHUDCost(new DataCall(combatant, localVariables, selectedData), combatant, list, quantity, priceModifier);
				return;
			}

			// simple
			CurrencyItemSelection currencyItem = new CurrencyItemSelection();
			// Wraps the currency as a CurrencyItemSelection so it can be matched against existing
			// HUD entries with IsCost.
			currencyItem.currency.SetAsset(ORK.Currencies.GetAsset(currency.ID));
			
			int value = this.GetBuyPrice(combatant, localVariables, selectedData);
			if(priceModifier != null)
			{
				value = priceModifier(currency, value);
			}
			value *= quantity;

			// check whether called currency is already added
			for(int i = 0; i < list.Count; i++)
			{
				// If an entry already covers this currency, only its needed quantity grows, so two
				// calls of 100 and 50 give one entry of 150.
				if(list[i].IsCost(currencyItem))
				{
					list[i].NeededQuantity += value;
					return;
				}
			}
			
			// add this currency
			list.Add(new HUDItemCostWrapper(combatant, currencyItem, value));
		}
		
		/// <summary>
		/// Gets the buy price shortcuts.
		/// </summary>
		public virtual List<IShortcut> GetBuyPriceShortcuts(Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			if(this.useAdvancedPrice)
			{
				return this.buyPrice.CreateShortcuts(new DataCall(combatant, localVariables, selectedData));
			}

			// simple
			List<IShortcut> list = new List<IShortcut>();
			// The shortcut uses the single-unit price after clamping, without the price modifier
			// or any quantity.
			list.Add(new CurrencyShortcut(currency, this.GetBuyPrice(combatant, localVariables, selectedData)));
			return list;
		}
		
		/// <summary>
		/// Uses the buy price.
		/// </summary>
		public virtual void UseBuyPrice(Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, int quantity, GetModifiedPrice priceModifier)
		{
			if(this.useAdvancedPrice)
			{
				this.buyPrice.ConsumeCosts(new DataCall(combatant, localVariables, selectedData),
					combatant, quantity, priceModifier);
				return;
			}

			// simple
			int value = this.GetBuyPrice(combatant, localVariables, selectedData);
			if(priceModifier != null)
			{
				value = priceModifier(currency, value);
			}
			value *= quantity;
			
			// Removes the total amount of the currency from the combatant's inventory; CanBuy is
			// the matching check.
			combatant.Inventory.RemoveAccess(new CurrencyShortcut(currency, value), value, true, true);
		}
		
		/// <summary>
		/// Gets the buy price sorting.
		/// </summary>
		public virtual int GetBuyPriceSorting(Combatant combatant, VariableHandler localVariables,
			SelectedDataHandler selectedData, int quantity)
		{
			if(this.useAdvancedPrice)
			{
				// Advanced sorting uses the summed quantity of all configured costs; neither path
				// applies the price modifier.
				return this.buyPrice.GetTotalQuantity(new DataCall(combatant, localVariables, selectedData)) * quantity;
			}

			return this.GetBuyPrice(combatant, localVariables, selectedData) * quantity;
		}
		
		/// <summary>
		/// Combines the buy price.
		/// </summary>
		public virtual void CombineBuyPrice(List<CostCombined> list, Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, int quantity, GetModifiedPrice priceModifier)
		{
			if(this.useAdvancedPrice)
			{
				this.buyPrice.CombineCost(list, new DataCall(combatant, localVariables, selectedData),
					combatant, quantity, priceModifier);
				return;
			}

			// simple
			CurrencyItemSelection currencyItem = new CurrencyItemSelection();
			// Built the same way as in GetHUDBuyPriceCost, so combined lists match entries by the
			// same currency selection.
			currencyItem.currency.SetAsset(ORK.Currencies.GetAsset(currency.ID));
			
			int value = this.GetBuyPrice(combatant, localVariables, selectedData);
			if(priceModifier != null)
			{
				value = priceModifier(currency, value);
			}
			value *= quantity;
			
			// check whether called currency is already added
			for(int i = 0; i < list.Count; i++)
			{
				// AddItem returns true when an existing entry took in this amount, which ends the
				// search without adding a new entry.
				if(list[i].AddItem(currencyItem, value))
				{
					return;
				}
			}
			
			// add this currency
			list.Add(new CostCombined(currencyItem, value));
		}
	}
}
