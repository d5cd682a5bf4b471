/*
 * Works out and applies the buy and sell prices of shop content in one of two modes chosen by
 * useAdvancedPrices. In simple mode, a single float value gives a unit price in the passed
 * currency. GetBuyPrice or GetSellPrice turns it into a non-negative int, the optional
 * priceModifier adjusts it, and it is multiplied by quantity before it is checked, shown, merged
 * into a list or moved between inventories. In advanced mode, each method hands off to the
 * buyPrice or sellPrice PriceCostSettings, which hold conditions and several costs, and the
 * currency argument is ignored. Most sell methods return a neutral result when sellable is off.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class PriceSettings : BaseData
	{
		/// <summary>
		/// Holds the advanced buy costs and conditions. These are read only when useAdvancedPrices
		/// is true, and buyPriceValue is then ignored.
		/// </summary>
		[EditorFoldout ("Buy Price",
			"Define the price this content is sold in shops." +
			"\nThe buy price can consume status values or currency, items, etc.", "")]
		[EditorEndFoldout]
		[EditorCondition ("useAdvancedPrices", true)]
		[EditorAutoInit]

		public PriceCostSettings buyPrice;

		/// <summary>
		/// Holds the advanced sell side. In advanced mode, UseSellPrice hands these back to the
		/// combatant through RefundCosts instead of consuming them.
		/// </summary>
		[EditorFoldout ("Sell Price",
			"Define the price this content can be sold to shops." +
			"\nThe sell price can add status values or currency, items, etc.", "")]
		[EditorEndFoldout]
		[EditorCondition ("sellable", true)]
		[EditorEndCondition]
		[EditorAutoInit]

		public PriceCostSettings sellPrice;

		/// <summary>
		/// Every price method branches on this flag first. When it is true, the currency parameter
		/// of each method goes unused.
		/// </summary>
		[EditorHelpAttribute ("Use Advanced Prices",
			"Use advanced price settings." +
			"\nThis allows using multiple currencies, items, status values, etc. as price costs." +
			"\nAdditionally, allowing to buy or sell can depend on conditions being valid " +
			"(e.g. variable or status conditions).")]

		public bool useAdvancedPrices = false;

		/// <summary>
		/// When this is false, CanSell returns false, GetSellPrice returns 0, GetSellPriceText
		/// returns an empty string, and UseSellPrice and GetHUDSellPriceCost do nothing.
		/// </summary>
		[EditorHelpAttribute ("Sellable", "The content can be sold in shops.", "")]

		public bool sellable = false;

		/// <summary>
		/// This is the simple-mode unit price. GetBuyPrice reads it, and in Percent mode it is also
		/// the base of the sell price, where its raw float is used before any clamping.
		/// </summary>
		[EditorHelpAttribute ("Buy Price", "The price the content is sold for in shops." +
			"\nThe price is always defined in the base currency (i.e. the first currency, index 0)." +
			"\nCan't be below 0." +
			"\nThe content is available as (local) selected data with the key 'action'.")]
		[EditorElseCondition ()]

		public FloatValue<GameObjectSelection> buyPriceValue = new FloatValue<GameObjectSelection> (50f);

		/// <summary>
		/// This value is read as a percentage or as a direct price, depending on sellSetter.
		/// </summary>
		[EditorHelpAttribute ("Sell Price", "The price the content can be sold for." +
			"\nCan't be below 0." +
			"\nThe content is available as (local) selected data with the key 'action'.")]
		[EditorCondition ("sellable", true)]

		public FloatValue<GameObjectSelection> sellPriceValue = new FloatValue<GameObjectSelection> (50f);

		[EditorHelpAttribute ("Sell In",
			"Select how the sell price is used." +
			"\n- Percent: The sell price value is used as percent of the buy price." +
			"\n- Value: The sell price value is used as sell price.", "")]
		[EditorIndent ()]

		public ValueSetter sellSetter = ValueSetter.Percent;

		/// <summary>
		/// GetSellPrice applies this only in Percent mode. In Value mode the int cast simply
		/// truncates the value.
		/// </summary>
		[EditorHelpAttribute ("Rounding",
			"Rounds the price:" +
			"\n- Default: Uses the default rounding defined in 'Game > Game Settings'." +
			"\n- None: No rounding." +
			"\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15)." +
			"\n- Floor: The value will be rounded down (e.g. 14.8 will become 14)." +
			"\n- Round: The value will be rounded to the nearest integer " +
			"(e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		[EditorIndent ()]
		[EditorCondition ("sellSetter", ValueSetter.Percent)]
		[EditorEndCondition (3)]

		public Rounding rounding = Rounding.Round;

		public PriceSettings ()
		{
		}

		/// <summary>
		/// Builds a DataCall only when the value needs one and passes null otherwise. The float
		/// result is cast to int, which truncates toward zero, so 49.9 becomes 49.
		/// </summary>
		public virtual int GetBuyPrice (Combatant user, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			int price = (int)this.buyPriceValue.GetValue (this.buyPriceValue.NeedsCall ? new DataCall (user, localVariables, selectedData) : null);

			// Negative results are clamped, so callers can treat the unit price as at least 0.
			return (price < 0) ? 0 : price;
		}

		/// <summary>
		/// In Percent mode the price is buy × sell / 100, then rounded. For example, a buy value of
		/// 45.5 at 50% gives 22.75, which Round turns into 23 and Floor turns into 22. In Value
		/// mode the sell value is truncated directly.
		/// </summary>
		public virtual int GetSellPrice (Combatant user, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			int price = 0;

			if (this.sellable)
			{
				if (this.sellSetter == ValueSetter.Percent)
				{
					// One DataCall is shared by both value reads, and it is built only if either
					// of them needs one.
					DataCall call = (this.buyPriceValue.NeedsCall || this.sellPriceValue.NeedsCall) ?
						new DataCall (user, localVariables, selectedData) : null;

					price = (int)ValueHelper.GetRounded (this.buyPriceValue.GetValue (call) * 
						this.sellPriceValue.GetValue (call) / 100f, this.rounding);
				}
				else if (ValueSetter.Value == this.sellSetter)
				{
					price = (int)this.sellPriceValue.GetValue (this.sellPriceValue.NeedsCall ?
						new DataCall (user, localVariables, selectedData) : null);
				}
			}

			// A negative result from either mode is reported as 0.
			return (price < 0) ? 0 : price;
		}

		/// <summary>
		/// Returns whether the combatant can pay for the given quantity. The modifier is applied to
		/// the unit price before the multiplication, so a price of 50 modified to 40 at quantity 3
		/// needs 120 currency.
		/// </summary>
		public virtual bool CanBuy (Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, 
			int quantity, GetModifiedPrice priceModifier)
		{
			if(this.useAdvancedPrices)
			{
				// Because of the short-circuit, the costs are not checked when the conditions
				// fail. Each check gets its own DataCall.
				return this.buyPrice.CheckConditions (new DataCall (combatant, localVariables, selectedData)) &&
					this.buyPrice.CheckCosts (new DataCall (combatant, localVariables, selectedData), combatant, quantity, priceModifier);
			}

			int price = this.GetBuyPrice (combatant, localVariables, selectedData);

			if (priceModifier != null)
			{
				price = priceModifier (currency, price);
			}

			price *= quantity;

			return combatant.Inventory.HasEnoughCurrency (currency, price);
		}

		/// <summary>
		/// Produces the display text for the total price of the quantity. Advanced mode formats it
		/// with the advanced buy text instead.
		/// </summary>
		public virtual string GetBuyPriceText (Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, 
			int quantity, GetModifiedPrice priceModifier)
		{
			if (this.useAdvancedPrices)
			{
				return this.buyPrice.GetCostString (new DataCall (combatant, localVariables, selectedData),
					combatant, quantity, priceModifier, 
					ORK.TextDisplaySettings.priceText.advancedBuyPriceText);
			}

			int price = this.GetBuyPrice (combatant, localVariables, selectedData);

			if (priceModifier != null)
			{
				price = priceModifier (currency, price);
			}

			return ORK.TextDisplaySettings.priceText.GetBuyText (currency, price * quantity);
		}

		/// <summary>
		/// Adds the total buy price to a running HUD cost list, so prices from several contents can
		/// add up in one list.
		/// </summary>
		public virtual void GetHUDBuyPriceCost (List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, int quantity, GetModifiedPrice priceModifier)
		{
			if (this.useAdvancedPrices)
			{
				this.buyPrice.GetHUDCost (new DataCall (combatant, localVariables, selectedData), combatant, list, quantity, priceModifier);
			}
			else
			{
				// This selection identifies the currency for matching against list entries. The
				// asset is looked up again by the currency's ID.
				CurrencyItemSelection item = new CurrencyItemSelection ();
				item.currency.SetAsset (ORK.Currencies.GetAsset (currency.ID));

				int price = this.GetBuyPrice (combatant, localVariables, selectedData);

				if (priceModifier != null)
				{
					price = priceModifier (currency, price);
				}

				price *= quantity;

				// If an entry for the same currency already exists, the price is added to its
				// needed quantity and the method returns. A new wrapper is appended only when no
				// entry matches.
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].IsCost (item))
					{
						list[i].NeededQuantity += price;

						return;
					}
				}

				list.Add (new HUDItemCostWrapper (combatant, item, price));
			}
		}

		/// <summary>
		/// Simple mode returns one shortcut at the unit price, with no quantity and no
		/// priceModifier applied.
		/// </summary>
		public virtual List<IShortcut> GetBuyPriceShortcuts (Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			if (this.useAdvancedPrices)
			{
				 return this.buyPrice.CreateShortcuts (new DataCall (combatant, localVariables, selectedData));
			}

			List<IShortcut> list = new List<IShortcut> ();

			list.Add (new CurrencyShortcut (currency, this.GetBuyPrice (combatant, localVariables, selectedData)));

			return list;
		}

		/// <summary>
		/// Removes the total price from the combatant's inventory and shows a notification. This
		/// method does no affordability check of its own, while CanBuy tests the same total.
		/// </summary>
		public virtual void UseBuyPrice (Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, 
			int quantity, GetModifiedPrice priceModifier)
		{
			if (this.useAdvancedPrices)
			{
				this.buyPrice.ConsumeCosts (new DataCall (combatant, localVariables, selectedData), 
					combatant, quantity, priceModifier);
			}
			else
			{
				int price = this.GetBuyPrice (combatant, localVariables, selectedData);

				if (priceModifier != null)
				{
					price = priceModifier (currency, price);
				}

				price *= quantity;

				combatant.Inventory.RemoveAccess (new CurrencyShortcut (currency, price), price, 
					showNotification: true);
			}
		}

		/// <summary>
		/// Returns a sort key for the quantity. Advanced mode uses the total quantity of all its
		/// costs, and neither mode applies a priceModifier.
		/// </summary>
		public virtual int GetBuyPriceSorting (Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, int quantity)
		{
			if (this.useAdvancedPrices)
			{
				return this.buyPrice.GetTotalQuantity (new DataCall (combatant, localVariables, selectedData)) * quantity;
			}

			return this.GetBuyPrice (combatant, localVariables, selectedData) * quantity;
		}

		/// <summary>
		/// Merges the total buy price into a combined cost list. The first entry whose AddItem
		/// accepts the currency takes the price; otherwise a new CostCombined entry is appended.
		/// </summary>
		public virtual void CombineBuyPrice (List<CostCombined> list, Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, int quantity, GetModifiedPrice priceModifier)
		{
			if (this.useAdvancedPrices)
			{
				this.buyPrice.CombineCost (list, new DataCall (combatant, localVariables, selectedData), combatant, quantity, priceModifier);
			}
			else
			{
				CurrencyItemSelection item = new CurrencyItemSelection ();
				item.currency.SetAsset (ORK.Currencies.GetAsset (currency.ID));

				int price = this.GetBuyPrice (combatant, localVariables, selectedData);

				if (priceModifier != null)
				{
					price = priceModifier (currency, price);
				}

				price *= quantity;

				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].AddItem (item, price))
					{
						return;
					}
				}

				list.Add (new CostCombined (item, price));
			}
		}

		/// <summary>
		/// Advanced mode only checks the sell conditions and has no cost check. Simple mode allows
		/// any sellable content.
		/// </summary>
		public virtual bool CanSell (Combatant combatant, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			if (this.sellable)
			{
				if (this.useAdvancedPrices)
				{
					return this.sellPrice.CheckConditions (new DataCall (combatant, localVariables, selectedData));
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns an empty string for unsellable content. Otherwise the modified unit price times
		/// quantity is formatted as sell text.
		/// </summary>
		public virtual string GetSellPriceText (Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, int quantity, GetModifiedPrice priceModifier)
		{
			if (this.sellable)
			{
				if (this.useAdvancedPrices)
				{
					return this.sellPrice.GetCostString (new DataCall (combatant, localVariables, selectedData),
						combatant, quantity, priceModifier,
						ORK.TextDisplaySettings.priceText.advancedSellPriceText);
				}

				int price = this.GetSellPrice (combatant, localVariables, selectedData);

				if (priceModifier != null)
				{
					price = priceModifier (currency, price);
				}

				return ORK.TextDisplaySettings.priceText.GetSellText (currency, price * quantity);
			}

			return "";
		}

		/// <summary>
		/// Works the same way as GetHUDBuyPriceCost with the sell price, but leaves the list
		/// untouched when the content is not sellable.
		/// </summary>
		public virtual void GetHUDSellPriceCost (List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, int quantity, GetModifiedPrice priceModifier)
		{
			if (this.sellable)
			{
				if (this.useAdvancedPrices)
				{
					this.sellPrice.GetHUDCost (new DataCall (combatant, localVariables, selectedData), combatant, list,
						quantity, priceModifier);
				}
				else
				{
					CurrencyItemSelection item = new CurrencyItemSelection ();
					item.currency.SetAsset (ORK.Currencies.GetAsset (currency.ID));

					int price = this.GetSellPrice (combatant, localVariables, selectedData);

					if (priceModifier != null)
					{
						price = priceModifier (currency, price);
					}

					price *= quantity;

					for (int i = 0; i < list.Count; i++)
					{
						if (list[i].IsCost (item))
						{
							list[i].NeededQuantity += price;

							return;
						}
					}

					list.Add (new HUDItemCostWrapper (combatant, item, price));
				}
			}
		}

		/// <summary>
		/// Does not check sellable. In simple mode an unsellable content still yields one shortcut,
		/// at 0 from GetSellPrice, while advanced mode always returns the sellPrice shortcuts.
		/// </summary>
		public virtual List<IShortcut> GetSellPriceShortcuts (Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			if (this.useAdvancedPrices)
			{
				return this.sellPrice.CreateShortcuts (new DataCall (combatant, localVariables, selectedData));
			}

			List<IShortcut> list = new List<IShortcut> ();

			list.Add (new CurrencyShortcut (currency, this.GetSellPrice (combatant, localVariables, selectedData)));

			return list;
		}

		/// <summary>
		/// Pays the sell total to the combatant and shows a notification. In advanced mode the sell
		/// costs are refunded instead of consumed.
		/// </summary>
		public virtual void UseSellPrice (Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, int quantity, GetModifiedPrice priceModifier)
		{
			if (this.sellable)
			{
				if (this.useAdvancedPrices)
				{
					this.sellPrice.RefundCosts (new DataCall (combatant, localVariables, selectedData),
						combatant, quantity, priceModifier);
				}
				else
				{
					int price = this.GetSellPrice (combatant, localVariables, selectedData);

					if (priceModifier != null)
					{
						price = priceModifier (currency, price);
					}

					price *= quantity;

					// The currency is added rather than removed, which mirrors UseBuyPrice.
					combatant.Inventory.AddAccess (new CurrencyShortcut (currency, price), 
						showNotification: true);
				}
			}
		}

		/// <summary>
		/// Returns 0 for unsellable content so that it sorts as priceless. Otherwise the key
		/// follows the same scheme as GetBuyPriceSorting.
		/// </summary>
		public virtual int GetSellPriceSorting (Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, int quantity)
		{
			if (this.sellable)
			{
				if (this.useAdvancedPrices)
				{
					return this.sellPrice.GetTotalQuantity (new DataCall (combatant, localVariables, selectedData)) * quantity;
				}

				return this.GetSellPrice (combatant, localVariables, selectedData) * quantity;
			}

			return 0;
		}

		/// <summary>
		/// Does not check sellable. In simple mode an unsellable content adds an entry, or adds to
		/// one, with a price of 0.
		/// </summary>
		public virtual void CombineSellPrice (List<CostCombined> list, Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, 
			int quantity, GetModifiedPrice priceModifier)
		{
			if (this.useAdvancedPrices)
			{
				this.sellPrice.CombineCost (list, new DataCall (combatant, localVariables, selectedData),
					combatant, quantity, priceModifier);
			}
			else
			{
				CurrencyItemSelection item = new CurrencyItemSelection ();
				item.currency.SetAsset (ORK.Currencies.GetAsset (currency.ID));

				int price = this.GetSellPrice (combatant, localVariables, selectedData);

				if (priceModifier != null)
				{
					price = priceModifier (currency, price);
				}

				price *= quantity;

				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].AddItem (item, price))
					{
						return;
					}
				}

				list.Add (new CostCombined (item, price));
			}
		}

		/// <summary>
		/// Integer division gives the number of whole units affordable, e.g. 230 currency at price
		/// 50 gives 4. A price of 0 after modification gives int.MaxValue.
		/// </summary>
		public virtual int GetMaxBuyQuantity (Currency currency, Combatant combatant,
			VariableHandler localVariables, SelectedDataHandler selectedData, GetModifiedPrice priceModifier)
		{
			// Advanced mode leaves the quantity limit to buyPrice, which receives no currency.
			if (this.useAdvancedPrices)
			{
				return this.buyPrice.GetMaxQuantity (new DataCall (combatant, localVariables, selectedData),
					combatant, priceModifier);
			}

			int price = this.GetBuyPrice (combatant, localVariables, selectedData);

			if (priceModifier != null)
			{
				price = priceModifier (currency, price);
			}

			// GetBuyPrice never returns less than 0, so this guard catches free content and
			// prevents a division by zero.
			if (price == 0)
			{
				return int.MaxValue;
			}

			return combatant.Inventory.GetCurrency (currency) / price;
		}
	}
}
