namespace VeldaRia.ORKFramework
{
	using System.Collections.Generic;
	using System.Text;
	using VeldaRia.Makinom;
	using VeldaRia.ORKFramework.UI;

	/// <summary>
	/// Price of a shop entry as a list of costs. With costsNeeded set to All every cost applies;
	/// with One only the first usable cost does.
	/// </summary>
	public class PriceCostSettings : BaseData
	{
		/// <summary>
		/// true: all costs must be valid and will be consumed
		/// false: only a single cost must be valid and will be consumed
		/// </summary>
		[EditorHelp("Needed", "Either all or only one cost will be used.\n" +
			"When only using one cost, the first available cost will be used (must be consumed).", "")]
		public Needed costsNeeded = Needed.All;
		
		/// <summary>
		/// All of the cost points.
		/// Same index as in price.prefixPrice.
		/// </summary>
		[EditorArray("Add Price Cost", "Adds a price cost.", "",
			"Remove", "Removes this price cost.", "", isCopy = true, isMove = true, removeCheckField = "status", foldout = true,
			foldoutText = new string[] { "Price Cost", "Buying can consume status values, items, equipment, currency, etc.\n" +
				"Selling will add the status value, items, equipment, currency, etc.", "" })]
		public CostSetting[] cost = new CostSetting[0];

		/// <summary>
		/// If the user must have special conditions to pay.
		/// </summary>
		[EditorFoldout("Conditions", "Allowing to buy/sell can depend on valid conditions, " +
			"e.g. combatant status or variable conditions.\nUses the shop/menu user for the checks.", "")]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();

		/// <summary>
		/// Upgrades the old data.
		/// </summary>
		/// <param name="priceData">Price data.</param>
		public virtual void UpgradeOldData(DataObject priceData)
        {
			// A null priceData leaves the costs unchanged. Otherwise an item cost in the first
			// currency is appended, with its quantity read from the old data. Each call appends
			// another cost.
			if (priceData != null)
            {
				// create new cost setting
				CostSetting cs = new CostSetting();
				cs.type = CostType.Item;
				var item = new CurrencyItemSelection();
				item.currency.SetAsset(ORK.Currencies.GetAsset(0));
				cs.item = new ItemGain<GameObjectSelection>(item);
				cs.item.quantityValue.SetData(priceData);
				// The array may be null, so it is replaced with an empty one before it is resized.
				if (this.cost == null)
				{
					this.cost = new CostSetting[0];
				}
				System.Array.Resize(ref this.cost, this.cost.Length + 1);
				this.cost[this.cost.Length - 1] = cs;
			}
        }

		/// <summary>
		/// Check the conditions.
		/// </summary>
		/// <param name="call">data-call to use.</param>
		public virtual bool CheckConditions(DataCall call)
		{
			return this.conditions.Check(call);
		}

		/// <summary>
		/// Check the price costs.
		/// </summary>
		/// <returns><c>true</c>, if costs was checked, <c>false</c> otherwise.</returns>
		/// <param name="call">data-call to use.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">GetModifiedPrice delegate or <c>null</c>.</param>
		public virtual bool CheckCosts(IDataCall call, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// Without a combatant nothing can be paid, so the check fails.
			if (combatant == null)
			{
				return false;
			}
			return CostSetting.Check(call, combatant, this.cost, this.costsNeeded, quantity, priceModifier);
		}

		/// <summary>
		/// Create an array of shortcuts.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="call">data-call to use.</param>
		public virtual List<IShortcut> CreateShortcuts(IDataCall call)
		{
			var shortcuts = new List<IShortcut>();
			for (int i = 0; i < this.cost.Length; i++)
			{
				var shortcut = this.cost[i].CreateShortcut(call);
				if (shortcut != null)
				{
					shortcuts.Add(shortcut);
				}
			}
			return shortcuts;
		}

		/// <summary>
		/// Consume the price costs.
		/// </summary>
		/// <param name="call">data-call to use.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">GetModifiedPrice delegate or <c>null</c>.</param>
		public virtual void ConsumeCosts(IDataCall call, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// Each cost must pass its own check before it is consumed. If consuming fails, the
			// next cost is tried, and the loop stops at the first one consumed.
			if (Needed.One == this.costsNeeded)
			{
				for (int i = 0; i < this.cost.Length; i++)
				{
					if (this.cost[i].CheckCosts(call, combatant, quantity, priceModifier) == true)
					{
						if (this.cost[i].Consume(call, combatant, quantity, priceModifier) == true)
						{
							break;
						}
					}
				}
			}
			else
			{
				// Every cost is consumed without a check here, so callers check the costs first.
				for (int i = 0; i < this.cost.Length; i++)
				{
					this.cost[i].Consume(call, combatant, quantity, priceModifier);
				}
			}
		}
		
		/// <summary>
		/// Refund the price costs.
		/// </summary>
		/// <param name="call">data-call to use.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Getmodifiedprice.</param>
		public virtual void RefundCosts(IDataCall call, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// Only the first cost whose refund succeeds is refunded, in array order.
			if (Needed.One == this.costsNeeded)
			{
				for (int i = 0; i < this.cost.Length; i++)
				{
					if (this.cost[i].Refund(call, combatant, quantity, priceModifier) == true)
					{
						break;
					}
				}
			}
			else
			{
				for (int i = 0; i < this.cost.Length; i++)
				{
					this.cost[i].Refund(call, combatant, quantity, priceModifier);
				}
			}
		}

		/// <summary>
		/// Combines the price cost with other price costs.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="call">data-call to use.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">GetModifiedPrice delegate or <c>null</c>.</param>
		public virtual void CombineCost(List<CostCombined> list, IDataCall call, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// The first affordable cost is combined. If none is affordable, the first cost is
			// still combined so the list shows a price. An empty cost array adds nothing.
			if (Needed.One == this.costsNeeded)
			{
				for (int i = 0; i < this.cost.Length; i++)
				{
					if (this.cost[i].CheckCosts(call, combatant, quantity, priceModifier) == true)
					{
						this.cost[i].CombineCost(list, call, quantity, priceModifier);
						return;
					}
				}
				if (this.cost.Length > 0)
				{
					this.cost[0].CombineCost(list, call, quantity, priceModifier);
				}
			}
			else
			{
				for (int i = 0; i < this.cost.Length; i++)
				{
					this.cost[i].CombineCost(list, call, quantity, priceModifier);
				}
			}
		}

		/// <summary>
		/// Gets the cost string using the specified price text customizer.
		/// </summary>
		/// <returns>The cost string.</returns>
		/// <param name="call">data-call to use.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">GetModifiedPrice delegate or <c>null</c>.</param>
		/// <param name="priceText">AdvancedPriceText to use.</param>
		public virtual string GetCostString(IDataCall call, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier, AdvancedPriceText priceText)
		{
			var text = new StringBuilder();
			for (int i = 0; i < this.cost.Length; i++)
			{
				this.cost[i].GetCostString(ref text, call, combatant, quantity, priceModifier, priceText);
			}
			return text.ToString();
		}

		/// <summary>
		/// Gets the HUD cost and adds it to the given list.
		/// </summary>
		/// <param name="call">data-call to use.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="list">List.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">GetModifiedPrice delegate or <c>null</c>.</param>
		public virtual void GetHUDCost(IDataCall call, Combatant combatant, List<HUDBaseCostWrapper> list, int quantity, GetModifiedPrice priceModifier)
		{
			for (int i = 0; i < this.cost.Length; i++)
			{
				this.cost[i].GetHUDCost(call, combatant, list, quantity, priceModifier);
			}
		}

		/// <summary>
		/// Gets the total quantity needed for all costs.
		/// </summary>
		/// <returns>The total quantity.</returns>
		/// <param name="call">data-call to use.</param>
		public virtual int GetTotalQuantity(IDataCall call)
		{
			// No price modifier is applied, and all costs are summed whatever costsNeeded is.
			int total = 0;
			for (int i = 0; i < this.cost.Length; i++)
			{
				total += this.cost[i].GetQuantity(call, null);
			}
			return total;
		}

		/// <summary>
		/// Gets the max quantity when buying.
		/// </summary>
		/// <returns>The max quantity.</returns>
		/// <param name="call">data-call to use.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="priceModifier">GetModifiedPrice delegate or <c>null</c>.</param>
		public virtual int GetMaxQuantity(IDataCall call, Combatant combatant, GetModifiedPrice priceModifier)
		{
			// The result is the smallest whole number of purchases that each cost allows. For
			// example, 250 available at 40 per purchase allows 6. All costs are considered even
			// with One, and an empty cost array returns int.MaxValue.
			int max = int.MaxValue;
			for (int i = 0; i < this.cost.Length; i++)
			{
				var available = this.cost[i].GetAvailableQuantity(combatant);
				var quantity = this.cost[i].GetQuantity(call, priceModifier);
				if (quantity == 0)
				{
					continue;
				}
				int maxpossible = available / quantity;
				if (maxpossible < max)
				{
					max = maxpossible;
				}
			}
			return max;
		}
	}
}
