/*
 * Merges cost entries of the same kind into one total, so the total can be checked against,
 * deducted from, or shown for a combatant. A cost is either a status value amount or an item
 * quantity, chosen by type, and consume decides whether it is deducted or only required. The
 * constructors evaluate a configured cost, the Add methods fold further matching costs into the
 * same instance, and CheckCosts, Consume and the text and HUD methods then read the accumulated
 * costValue. Consumed costs add up, while non-consumed costs keep only the largest requirement.
 */
using System.Collections.Generic;
using System.Text;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status value combined costs.
	/// </summary>
	public class CostCombined
	{
		public StatusValueSetting status;
		public BaseItemSelection item;
		/// <summary>
		/// Every method branches on this value. The constructors set only the reference that
		/// matches it, status or item, and leave the other unset.
		/// </summary>
		public CostType type = CostType.StatusValue;
		public bool consume = false;
		/// <summary>
		/// Holds the status value points or the item quantity needed. It grows or is raised as
		/// matching costs are added.
		/// </summary>
		public int costValue = 0;
		
		public bool showFlyingText = false;
		public bool showConsole = false;
		
		//constructor
		public CostCombined()
		{}
		
		//constructor
		public CostCombined(CostSetting cost, Combatant combatant)
		{
			// Only the flags and the branch matching the cost's type are read. A type other than
			// StatusValue or Item leaves costValue at 0.
			this.type = cost.type;
			this.consume = cost.consume;
			this.showFlyingText = cost.showFlyingText;
			this.showConsole = cost.showConsole;
			
			if(this.type == CostType.StatusValue)
			{
				this.status = cost.status.StoredAsset.Settings;
				// The configured value is evaluated with the combatant's data call and truncated
				// to int, so 12.9 becomes 12.
				this.costValue = (int)cost.costValue.GetValue(combatant.Call);
			}
			else if(CostType.Item == this.type)
			{
				this.item = cost.item.item.settings;
				this.costValue = cost.item.GetQuantity(combatant.Call);
			}
		}
		
		//constructor
		public CostCombined(CostSetting cost, IDataCall call, int quantity,
			GetModifiedPrice priceModifier)
		{
			this.type = cost.type;
			this.consume = cost.consume;
			this.showFlyingText = cost.showFlyingText;
			this.showConsole = cost.showConsole;
			
			if(this.type == CostType.StatusValue)
			{
				this.status = cost.status.StoredAsset.Settings;
				this.costValue = (int)cost.costValue.GetValue(call);
				
				if(null != priceModifier)
				{
					// The modifier gets null as its first argument. It can change the status value
					// cost before the quantity scaling below.
					this.costValue = priceModifier(null, this.costValue);
				}
			}
			else if(CostType.Item == this.type)
			{
				this.item = cost.item.item.settings;
				this.costValue = cost.item.GetQuantity(call, priceModifier);
			}
			// Scales the final per-unit cost for both types. For example, a cost of 10 modified to
			// 8 with quantity 3 gives 24, and quantity 0 gives 0.
			this.costValue *= quantity;
		}
		
		//constructor
		public CostCombined(StatusValueSetting status, int quantity)
		{
			this.type = CostType.StatusValue;
			// This shortcut constructor and the item one both mark the cost as consumed. They take
			// quantity as the raw cost, with no evaluation or modifier.
			this.consume = true;
			this.status = status;
			this.costValue = quantity;
		}
		
		//constructor
		public CostCombined(BaseItemSelection item, int quantity)
		{
			this.type = CostType.Item;
			this.consume = true;
			this.item = item;
			this.costValue = quantity;
		}
		
		/// <summary>
		/// Gets the copy.
		/// </summary>
		/// <returns>The copy.</returns>
		public CostCombined GetCopy()
		{
			CostCombined combined = new CostCombined();
			combined.type = this.type;
			combined.consume = this.consume;
			combined.status = this.status;
			combined.item = this.item;
			combined.costValue = this.costValue;
			
			return combined;
		}
		
		/// <summary>
		/// Gets or sets the cost value.
		/// </summary>
		/// <value>The cost value.</value>
		public virtual int CostValue
		{
			get
			{
				return this.costValue;
			}
			set
			{
				this.costValue = value;
			}
		}
		
		/// <summary>
		/// Add the specified cost to this combined cost.
		/// </summary>
		/// <param name="cost">Cost.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual bool Add(CostSetting cost, Combatant combatant)
		{
			// A cost merges only when both type and consume flag match. Otherwise false is
			// returned and this instance stays unchanged.
			if(this.type == cost.type && this.consume == cost.consume)
			{
				if(this.type == CostType.StatusValue)
				{
					// A null status never merges, and the incoming cost must refer to the same
					// status value.
					if(this.status != null && cost.status.Is(this.status))
					{
						int value = (int)cost.costValue.GetValue(combatant.Call);
						// Consumed costs add up, so 10 then 5 gives 15. A non-consumed cost only
						// has to be met, so the larger requirement wins and 10 then 5 stays 10.
						if(cost.consume)
						{
							this.costValue += value;
						}
						else if(this.costValue < value)
						{
							this.costValue = value;
						}
						
						return true;
					}
				}
				else if(CostType.Item == this.type)
				{
					// Items match by comparing the settings returned by GetSettings on both sides,
					// not the selection objects themselves.
					if(this.item.GetSettings() == cost.item.item.settings.GetSettings())
					{
						int value = cost.item.GetQuantity(combatant.Call);
						if(cost.consume)
						{
							this.costValue += value;
						}
						else if(this.costValue < value)
						{
							this.costValue = value;
						}
						
						return true;
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Add the specified cost to this combined cost.
		/// </summary>
		/// <param name="cost">Cost.</param>
		/// <param name="call">Call.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual bool Add(CostSetting cost, IDataCall call, int quantity,
			GetModifiedPrice priceModifier)
		{
			if(this.type == cost.type && this.consume == cost.consume)
			{
				if(this.type == CostType.StatusValue)
				{
					if(this.status != null && cost.status.Is(this.status))
					{
						int value = (int)cost.costValue.GetValue(call);
						if(null != priceModifier)
						{
							value = priceModifier(null, value);
						}
						// The per-unit value is modified first and then multiplied by quantity,
						// the same order as the matching constructor. The sum-or-maximum rule is
						// applied afterwards.
						value *= quantity;
						
						if(cost.consume)
						{
							this.costValue += value;
						}
						else if(this.costValue < value)
						{
							this.costValue = value;
						}
						
						return true;
					}
				}
				else if(CostType.Item == this.type)
				{
					if(this.item.GetSettings() == cost.item.item.settings.GetSettings())
					{
						int value = cost.item.GetQuantity(call, priceModifier) * quantity;
						if(cost.consume)
						{
							this.costValue += value;
						}
						else if(this.costValue < value)
						{
							this.costValue = value;
						}
						
						return true;
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Adds the item.
		/// </summary>
		/// <returns>The item.</returns>
		/// <param name="item">Item.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual bool AddItem(BaseItemSelection item, int quantity)
		{
			// Checks only the item match, not the consume flag, and always adds the quantity on a
			// match.
			if(CostType.Item == this.type)
			{
				if(this.item.GetSettings() == item.GetSettings())
				{
					this.costValue += quantity;
					
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Check the costs with the combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CheckCosts(Combatant combatant)
		{
			if(this.type == CostType.StatusValue)
			{
				if(null != this.status)
				{
					StatusValue status = combatant.Status.Get(this.status);
					// Only the part above the status value's minimum counts. With value 30 and
					// minimum 5, a cost of 25 just passes and 26 fails. Non-consumed costs are
					// checked the same way.
					return (status.GetValue() - status.GetMinValue()) >= this.costValue;
				}
			}
			else if(CostType.Item == this.type)
			{
				return item.HasInInventory(combatant.Inventory, this.costValue);
			}
			
			// Reached for a status cost with no status set, or for any other type, so such costs
			// never pass.
			return false;
		}
		
		/// <summary>
		/// Consume the costs on the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void Consume(Combatant combatant)
		{
			// Non-consumed costs are never deducted. They only affect CheckCosts and the HUD list.
			if(this.consume)
			{
				if(this.type == CostType.StatusValue)
				{
					if(null != this.status)
					{
						StatusValue current = combatant.Status.Get(this.status);
						// For 'Normal' status values the base value is lowered as well. The
						// current value is then reduced in every case, with flying text and
						// console output as configured.
						if(current.IsNormal())
						{
							current.AddBaseValueAccess(-this.costValue);
						}
						current.AddValueAccess(-this.costValue, false, false, false, false,
							false, this.showFlyingText, this.showConsole, null);
					}
				}
				else if(CostType.Item == this.type)
				{
					this.item.RemoveFromInventory(combatant.Inventory, this.costValue,
						this.showFlyingText, this.showConsole);
				}
			}
		}
		
		/// <summary>
		/// Gets the cost string.
		/// </summary>
		/// <param name="builder">Builder.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual void GetCostString(ref StringBuilder builder, Combatant combatant)
		{
			// Only consumed costs are written, and required-only costs add nothing to the builder.
			// GetPriceText below follows the same rule using the given price text settings.
			if(this.consume)
			{
				if(this.type == CostType.StatusValue)
				{
					if(null != this.status)
					{
						ORK.TextDisplaySettings.useCostDisplay.AddStatusValue(ref builder,
							combatant.Status.Get(this.status), this.costValue, false);
					}
				}
				else if(CostType.Item == this.type)
				{
					ORK.TextDisplaySettings.useCostDisplay.AddItem(ref builder,
						combatant, this.item, this.costValue);
				}
			}
		}
		
		/// <summary>
		/// Gets the price text.
		/// </summary>
		/// <param name="builder">Builder.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="priceText">Price text.</param>
		public virtual void GetPriceText(ref StringBuilder builder, Combatant combatant,
			AdvancedPriceText priceText)
		{
			if(this.consume)
			{
				if(this.type == CostType.StatusValue)
				{
					if(null != this.status)
					{
						priceText.AddStatusValue(ref builder, combatant.Status.Get(this.status),
							this.costValue, false);
					}
				}
				else if(CostType.Item == this.type)
				{
					priceText.AddItem(ref builder,
						combatant, this.item, this.costValue);
				}
			}
		}
		
		/// <summary>
		/// Gets the HUD cost.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="list">List.</param>
		public virtual void GetHUDCost(Combatant combatant, List<HUDBaseCostWrapper> list)
		{
			if(this.type == CostType.StatusValue)
			{
				if(null != this.status)
				{
					// An existing wrapper for the same status value absorbs the amount, so the HUD
					// shows one total per status value. The method returns after the first match.
					// No consume check is made here, so required-only costs are listed too.
					for(int i = 0; i < list.Count; i++)
					{
						if(list[i].IsCost(this.status))
						{
							list[i].NeededQuantity += this.costValue;
							
							return;
						}
					}
				
					// A new wrapper is created only when no existing one matched.
					list.Add(new HUDStatusValueCostWrapper(combatant, this.status, this.costValue));
				}
			}
			else if(CostType.Item == this.type)
			{
				// Item costs merge the same way, matched through the wrapper's IsCost check.
				for(int i = 0; i < list.Count; i++)
				{
					if(list[i].IsCost(this.item))
					{
						list[i].NeededQuantity += this.costValue;
							
						return;
					}
				}
				
				list.Add(new HUDItemCostWrapper(combatant, this.item, this.costValue));
			}
		}
	}
}
