using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Cost setting.
	/// 
	/// Used for learning and upgrading abilities.
	/// </summary>
	public class CostSetting : BaseData
	{
		/// <summary>
		/// Defines the cost type.
		/// </summary>
		[EditorHelp("Cost Type", "Select the type of the cost:\n" +
		"- Status Value: A status value will be used.\n" +
		"- Item: An item, equipment, currency, etc. will be used.", "")]
		public CostType	type = CostType.StatusValue;

		/// <summary>
		/// Defines if the costs will be consumed.
		/// 
		/// If disabled, the cost is only used as a requirement.
		/// </summary>
		[EditorHelp("Consume Cost", "This cost will be consumed.\n" +
		"If disabled, the cost is only used as a requirement.", "")]
		public bool		consume = true;

		/// <summary>
		/// The status value asset.
		/// </summary>
		[EditorHelp("Status Value", "Select the status value that will be used.\n" +
		"When using 'Normal' type status values, the cost will also reduce the base value.", "")]
		[EditorCondition("type", CostType.StatusValue)]
		public AssetSelection<StatusValueAsset>		status = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// The cost value.
		/// </summary>
		[EditorHelp("Cost Value", "The required/consumed quantity of the status value when learning/upgrading.")]
		[EditorEndCondition]
		public FloatValue<GameObjectSelection>		costValue = new FloatValue<GameObjectSelection>();

		/// <summary>
		/// Show the flying texts?
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Show Flying Text", "The change flying texts will be displayed (if defined, e.g. status value change, inventory change).\n" +
		"If disabled, the no flying text will appear.", "")]
		public bool		showFlyingText = false;

		/// <summary>
		/// Show the changes in the console?
		/// </summary>
		[EditorHelp("Show Console", "The change will be displayed in the console.", "")]
		public bool		showConsole = false;

		/// <summary>
		/// The item to gain.
		/// </summary>
		[EditorAutoInit]
		[EditorCondition("type", CostType.Item)]
		[EditorEndCondition]
		public ItemGain<GameObjectSelection>		item = null;

		/// <summary>
		/// Init this instance.
		/// </summary>
		public CostSetting()
		{
		}

		/// <summary>
		/// Init this instance with the specified type.
		/// </summary>
		/// <param name="type">Type.</param>
		public CostSetting(BaseItemSelection type) : base()
		{
			// Passing an item selection always makes this an item cost, whatever type was set
			// before.
			this.type = CostType.Item;
			this.item = new ItemGain<GameObjectSelection>(type);
		}

		/// <summary>
		/// Creates the shortcut.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="call">Call.</param>
		public virtual IShortcut CreateShortcut(IDataCall call)
		{
			if(this.type == CostType.StatusValue)
			{
				if(this.status.StoredAsset != null)
				{
					// The shortcut carries the cost as a whole number, so any fractional part of
					// the float cost value is dropped.
					return new StatusValueCostShortcut(this.status.StoredAsset.Settings, (int)this.costValue.GetValue(call));
				}
			}
			else if(CostType.Item == this.type)
			{
				return this.item.CreateShortcut(call);
			}
			// Also reached when the status value type has no asset selected, so callers must
			// handle a null shortcut.
			return null;
		}

		/// <summary>
		/// Gets the content.
		/// </summary>
		/// <returns>The content.</returns>
		public virtual IContent GetContent()
		{
			if(this.type == CostType.StatusValue)
			{
				if(this.status.StoredAsset != null)
				{
					return this.status.StoredAsset.Settings;
				}
			}
			else if(CostType.Item == this.type)
			{
				return this.item.item;
			}
			return null;
		}

		/// <summary>
		/// Check if a combatant has all the costs available.
		/// </summary>
		/// <returns><c>True</c> if all available, <c>false</c> otherwise.</returns>
		/// <param name="combatant">The combatant.</param>
		public virtual bool CheckCosts(Combatant combatant)
		{
			// Checks a single unit with no price modifier, using the combatant's own call for
			// value lookups.
			return this.CheckCosts(combatant.Call, combatant, 1, null);
		}

		/// <summary>
		/// Check if a combatant has all the costs available.
		/// </summary>
		/// <returns><c>True</c> if all available, <c>false</c> otherwise.</returns>
		/// <param name="call">Data call.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The price modifier.</param>
		public virtual bool CheckCosts(IDataCall call, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			if(this.type == CostType.StatusValue)
			{
				if(this.status.StoredAsset != null)
				{
					// The modifier is applied to one unit before multiplying by quantity, so it
					// sees the per-unit price.
					var v = (int)this.costValue.GetValue(call);
					if(priceModifier != null)
					{
						v = priceModifier(null, v);
					}
					var sv = combatant.Status.Get(this.status.StoredAsset.Settings);
					// Only the part above the minimum counts as spendable, e.g. value 30 with
					// minimum 10 and cost 8 at quantity 3 gives 20 >= 24, which fails.
					return (sv.GetValue() - sv.GetMinValue()) >= (v * quantity);
				}
			}
			else if(CostType.Item == this.type)
			{
				return this.item.HasInInventory(call, combatant.Inventory, quantity, priceModifier);
			}
			// A status value cost with no asset selected never passes the check.
			return false;
		}

		/// <summary>
		/// Consume the costs.
		/// </summary>
		/// <returns><c>True</c> if consumed, <c>false</c> otherwise.</returns>
		/// <param name="combatant">The combatant.</param>
		public virtual bool Consume(Combatant combatant)
		{
			return this.Consume(combatant.Call, combatant, 1, null);
		}

		/// <summary>
		/// Consume the costs.
		/// </summary>
		/// <returns><c>True</c> if consumed, <c>false</c> otherwise.</returns>
		/// <param name="call">Data call.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The price modifier.</param>
		public virtual bool Consume(IDataCall call, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// A cost that is only a requirement consumes nothing and returns false, so false does
			// not mean the cost was missing.
			if(this.consume)
			{
				if(this.type == CostType.StatusValue)
				{
					if(this.status.StoredAsset != null)
					{
						// Negated after the modifier runs, so the modifier receives the same
						// positive price here as in the check and refund paths.
						var v = (int)this.costValue.GetValue(call);
						if(priceModifier != null)
						{
							v = priceModifier(null, v);
						}
						v *= -quantity;
						var sv = combatant.Status.Get(this.status.StoredAsset.Settings);
						// For 'Normal' status values the base value is lowered too, otherwise the
						// change would not persist in the base.
						if(sv.IsNormal() == true)
						{
							sv.AddBaseValueAccess(v);
						}
						sv.AddValueAccess(v, false, false, false, false, false, this.showFlyingText, this.showConsole, null);
						return true;
					}
				}
				else if(CostType.Item == this.type)
				{
					// Quantity and modifier are passed through so the removed count matches what
					// the check tested.
					return this.item.RemoveFromInventory(call, combatant.Inventory,
						true, this.showFlyingText, this.showConsole, quantity, priceModifier);
				}
			}
			return false;
		}

		/// <summary>
		/// Consume the costs.
		/// </summary>
		/// <returns><c>True</c> if consumed, <c>false</c> otherwise.</returns>
		/// <param name="combatant">The combatant.</param>
		/// <param name="itemsConsumed">A list of all items that were consumed.</param>
		public virtual bool Consume(Combatant combatant, ref List<IShortcut> itemsConsumed)
		{
			if(this.consume)
			{
				if(this.type == CostType.StatusValue)
				{
					if(this.status.StoredAsset != null)
					{
						// This overload applies neither a quantity nor a price modifier.
						var v = -(int)this.costValue.GetValue(combatant.Call);
						var sv = combatant.Status.Get(this.status.StoredAsset.Settings);
						if(sv.IsNormal() == true)
						{
							sv.AddBaseValueAccess(v);
						}
						sv.AddValueAccess(v, false, false, false, false, false, this.showFlyingText, this.showConsole, null);
						return true;
					}
				}
				else if(CostType.Item == this.type)
				{
					var list = new List<IShortcut>();
					// Collects the matching inventory entries first so the exact shortcuts removed
					// can be reported back to the caller.
					this.item.GetFromInventory(combatant.Call, combatant.Inventory, true, ref list);
					if(list.Count > 0)
					{
						// The caller's list is only created when something was actually found, so
						// it can still be null afterwards.
						if(itemsConsumed == null)
						{
							itemsConsumed = new List<IShortcut>();
						}
						combatant.Inventory.Remove(list, this.showFlyingText, this.showConsole);
						itemsConsumed.AddRange(list);
					}
					return list.Count > 0;
				}
			}
			return false;
		}

		/// <summary>
		/// Refund the costs to a combatant.
		/// </summary>
		/// <returns><c>True</c> if refunded, <c>false</c> otherwise.</returns>
		/// <param name="combatant">The combatant.</param>
		public virtual bool Refund(Combatant combatant)
		{
			return this.Refund(combatant.Call, combatant, 1, null);
		}

		/// <summary>
		/// Refund the costs to a combatant.
		/// </summary>
		/// <returns><c>True</c> if refunded, <c>false</c> otherwise.</returns>
		/// <param name="call">Data call.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The price modifier.</param>
		public virtual bool Refund(IDataCall call, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// Refund mirrors Consume: requirement-only costs were never paid, so nothing is given
			// back.
			if(this.consume)
			{
				if(this.type == CostType.StatusValue)
				{
					if(this.status.StoredAsset != null)
					{
						var v = (int)this.costValue.GetValue(call);
						if(priceModifier != null)
						{
							v = priceModifier(null, v);
						}
						// Positive amount, the reverse of the negated value in Consume, with the
						// same per-unit modifier then quantity order.
						v *= quantity;
						var sv = combatant.Status.Get(this.status.StoredAsset.Settings);
						if(sv.IsNormal() == true)
						{
							sv.AddBaseValueAccess(v);
						}
						sv.AddValueAccess(v, false, false, false, false, false, this.showFlyingText, this.showConsole, null);
						return true;
					}
				}
				else if(CostType.Item == this.type)
				{
					// The fourth argument is false here, while removal passes true.
					return this.item.AddToInventory(call, combatant.Inventory,
						false, this.showFlyingText, this.showConsole, quantity, priceModifier);
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the cost preview for skills.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="preview">The status preview.</param>
		public virtual void GetCostPreview(Combatant combatant, StatusPreview preview)
		{
			// Only status value costs change the preview; item costs leave it untouched.
			if(this.consume == true && preview != null)
			{
				if(this.type == CostType.StatusValue)
				{
					if(this.status.StoredAsset != null)
					{
						var v = (int)this.costValue.GetValue(combatant.Call);
						// Min and max both drop by the same cost, because the amount is fixed and
						// has no range.
						preview.statusChanges.statusValueMin[this.status.StoredAsset.Settings.ID] -= v;
						preview.statusChanges.statusValueMax[this.status.StoredAsset.Settings.ID] -= v;
					}
				}
			}
		}

		/// <summary>
		/// Check the specified combatant, cost and needed.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="cost">Cost.</param>
		/// <param name="needed">Needed.</param>
		public static bool Check(Combatant combatant, CostSetting[] cost, Needed needed)
		{
			// An empty cost array always passes, whatever the needed mode.
			if(cost.Length > 0)
			{
				for(var n = 0; n < cost.Length; ++n)
				{
					if(cost[n].CheckCosts(combatant) == true)
					{
						// With Needed.One the first affordable cost is enough; with Needed.All the
						// first unaffordable one fails.
						if(Needed.One == needed)
						{
							return true;
						}
					}
					else if(needed == Needed.All)
					{
						return false;
					}
				}
				// Reached when the loop ran to the end: under All every cost passed, under One
				// none did.
				if(needed == Needed.All)
				{
					return true;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Check the specified call, combatant, cost, needed and quantity.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="cost">Cost.</param>
		/// <param name="needed">Needed.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The price modifier.</param>
		public static bool Check(IDataCall call, Combatant combatant, CostSetting[] cost,
			Needed needed, int quantity, GetModifiedPrice priceModifier)
		{
			// Same rules as the overload above, but quantity and price modifier are applied to
			// each cost.
			if(cost.Length > 0)
			{
				for(var n = 0; n < cost.Length; ++n)
				{
					if(cost[n].CheckCosts(call, combatant, quantity, priceModifier) == true)
					{
						if(Needed.One == needed)
						{
							return true;
						}
					}
					else if(needed == Needed.All)
					{
						return false;
					}
				}
				if(needed == Needed.All)
				{
					return true;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Combines with the specified cost (inventory only).
		/// </summary>
		/// <param name="list">The cost list.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual void CombineCost(List<CostCombined> list, Combatant combatant)
		{
			// Merges into the first entry that accepts this cost; a new entry is added only if
			// none does.
			for(var n = 0; n < list.Count; ++n)
			{
				if(list[n].Add(this, combatant) == true)
				{
					return;
				}
			}
			list.Add(new CostCombined(this, combatant));
		}

		/// <summary>
		/// Combines with the specified cost (inventory only).
		/// </summary>
		/// <param name="list">The cost list.</param>
		/// <param name="call">Data calls.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The price modifier.</param>
		public virtual void CombineCost(List<CostCombined> list, IDataCall call, int quantity, GetModifiedPrice priceModifier)
		{
			for(var n = 0; n < list.Count; ++n)
			{
				if(list[n].Add(this, call, quantity, priceModifier) == true)
				{
					return;
				}
			}
			list.Add(new CostCombined(this, call, quantity, priceModifier));
		}


		/// <summary>
		/// Gets the cost as string.
		/// </summary>
		/// <param name="builder">Builder.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual void GetCostString(ref StringBuilder builder, Combatant combatant)
		{
			if(this.consume)
			{
				if(this.type == CostType.StatusValue)
				{
					if(this.status.StoredAsset != null)
					{
						// The cost text always uses the use-cost display and a single unit without
						// a modifier.
						ORK.TextDisplaySettings.useCostDisplay.AddStatusValue(ref builder,
							combatant.Status.Get(this.status.StoredAsset.Settings), (int)this.costValue.GetValue(combatant.Call), false);
					}
				}
				else if(CostType.Item == this.type)
				{
					ORK.TextDisplaySettings.useCostDisplay.AddItem(
						ref builder, combatant, this.item.item.settings, this.item.GetQuantity(combatant.Call));
				}
			}
		}
		/// <summary>
		/// Gets the cost as string.
		/// </summary>
		/// <param name="builder">Builder.</param>
		/// <param name="call">Call.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="multiplyQuantity">Multiply quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		/// <param name="priceText">Price text.</param>
		public virtual void GetCostString(ref StringBuilder builder, IDataCall call, Combatant combatant,
			int multiplyQuantity, GetModifiedPrice priceModifier, AdvancedPriceText priceText)
		{
			if(this.consume)
			{
				if(this.type == CostType.StatusValue)
				{
					if(this.status.StoredAsset != null)
					{
						// The modifier applies to one unit before multiplying by multiplyQuantity,
						// matching CheckCosts.
						var v = (int)this.costValue.GetValue(call);
						if(priceModifier != null)
						{
							v = priceModifier(null, v);
						}
						priceText.AddStatusValue(ref builder,
							combatant.Status.Get(this.status.StoredAsset.Settings), v * multiplyQuantity, false);
					}
				}
				else if(CostType.Item == this.type)
				{
					priceText.AddItem(
						ref builder, combatant, this.item.item.settings, this.item.GetQuantity(call, priceModifier) * multiplyQuantity);
				}
			}
		}

		/// <summary>
		/// Gets the cost for hud.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="list">List.</param>
		public virtual void GetHUDCost(Combatant combatant, List<HUDBaseCostWrapper> list)
		{
			// Unlike the text methods, HUD costs are listed even when the cost is not consumed,
			// since requirements still matter for display.
			if(this.type == CostType.StatusValue)
			{
				if(this.status.StoredAsset != null)
				{
					for(var n = 0; n < list.Count; ++n)
					{
						// Costs on the same status value are summed into one HUD entry rather than
						// shown twice.
						if(list[n].IsCost(this.status.StoredAsset.Settings))
						{
							list[n].NeededQuantity += (int)this.costValue.GetValue(combatant.Call);
							return;
						}
					}
					list.Add(new HUDStatusValueCostWrapper(combatant, this.status.StoredAsset.Settings,
						(int)this.costValue.GetValue(combatant.Call)));
				}
			}
			else if(CostType.Item == this.type)
			{
				this.item.GetHUDCost(combatant, list);
			}
		}
		/// <summary>
		/// Gets the cost for hud.
		/// </summary>
		/// <param name="call">Call.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="list">List.</param>
		/// <param name="multiplyQuantity">Multiply quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void GetHUDCost(IDataCall call, Combatant combatant, List<HUDBaseCostWrapper> list,
			int multiplyQuantity, GetModifiedPrice priceModifier)
		{
			if(this.type == CostType.StatusValue)
			{
				if(this.status.StoredAsset != null)
				{
					var v = (int)this.costValue.GetValue(call);
					if(priceModifier != null)
					{
						v = priceModifier(null, v);
					}
					// Multiplied before merging so an existing entry grows by the full amount for
					// this quantity.
					v *= multiplyQuantity;
					for(var n = 0; n < list.Count; ++n)
					{
						if(list[n].IsCost(this.status.StoredAsset.Settings))
						{
							list[n].NeededQuantity += v;
							return;
						}
					}
					list.Add(new HUDStatusValueCostWrapper(combatant, this.status.StoredAsset.Settings, v));
				}
			}
			else if(CostType.Item == this.type)
			{
				this.item.GetHUDCost(call, combatant, list, multiplyQuantity, priceModifier);
			}
		}

		/// <summary>
		/// Gets the quantity.
		/// </summary>
		/// <returns>The quantity.</returns>
		/// <param name="call">Data call.</param>
		/// <param name="priceModifier">The price modifier.</param>
		public virtual int GetQuantity(IDataCall call, GetModifiedPrice priceModifier)
		{
			if(this.type == CostType.StatusValue)
			{
				if(this.status.StoredAsset != null)
				{
					var v = (int)this.costValue.GetValue(call);
					if(priceModifier != null)
					{
						v = priceModifier(null, v);
					}
					return v;
				}
			}
			else if(CostType.Item == this.type)
			{
				return this.item.GetQuantity(call, priceModifier);
			}
			return 0;
		}

		/// <summary>
		/// Gets the available quantity.
		/// </summary>
		/// <returns>The available quantity.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual int GetAvailableQuantity(Combatant combatant)
		{
			if(this.type == CostType.StatusValue)
			{
				if(this.status.StoredAsset != null)
				{
					// Returns the full current value and ignores the minimum that CheckCosts
					// subtracts, so it can exceed what is really spendable.
					return combatant.Status.Get(this.status.StoredAsset.Settings).GetValue();
				}
			}
			else if(CostType.Item == this.type)
			{
				return this.item.item.GetInventoryCount(combatant.Inventory);
			}
			return 0;
		}
	}
}
