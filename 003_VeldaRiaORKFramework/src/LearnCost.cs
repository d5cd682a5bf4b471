/*
 * Describes one learning cost, paid either from a status value or from items in the combatant's
 * inventory. CheckCosts tests whether the combatant can afford it, the Consume overloads take it,
 * Refund gives it back, and GetCostString and GetCostPreview describe it. Each of these branches
 * on the cost type and does nothing for a status value cost that has no status selected. A cost
 * with consume disabled still counts in CheckCosts but is skipped by every other method, so it
 * acts only as a requirement. The static Check combines an array of costs under a one-or-all rule.
 */
using System;
using System.Text;
using System.Collections.Generic;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>Learn cost.</summary>
	public class LearnCost : BaseData
	{
		[EditorHelp("Cost Type", "Select the type of the learn cost:\n- Status Value: A status value will be used.\n- Item: An item, equipment, currency, etc. will be used.", "")]
		public LearnCostType type = LearnCostType.StatusValue;

		[EditorHelp("Consume Cost", "This cost will be consumed.\nIf disabled, the cost is only used as a requirement.", "")]
		public bool consume = true;

		[EditorHelp("Status Value", "Select the status value that will be used.\nWhen using 'Normal' type status values, the cost will also reduce the base value.", "")]
		[EditorCondition("type", LearnCostType.StatusValue)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		[EditorHelp("Cost Value", "The required/consumed quantity of the status value when learning/upgrading.")]
		[EditorEndCondition]
		public FloatValue<GameObjectSelection> costValue = new FloatValue<GameObjectSelection>();

		[EditorCondition("type", LearnCostType.Item)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ItemGain<GameObjectSelection> item = null;

		[EditorHelp("Show Flying Text", "The change flying texts will be displayed (if defined, e.g. status value change, inventory change).\nIf disabled, the no flying text will appear.", "")]
		[EditorSeparator]
		public bool showFlyingText = false;

		[EditorHelp("Show Console", "The change will be displayed in the console.", "")]
		public bool showConsole = false;

		#region --- Public ---

		/// <summary>
		/// Checks the costs.
		/// </summary>
		/// <returns><c>true</c>, if the cost can be paid, <c>false</c> otherwise.</returns>
		/// <param name="combatant">The combatant.</param>
		public virtual bool CheckCosts(Combatant combatant)
		{
			if (this.type == LearnCostType.StatusValue)
			{
				if (this.status.StoredAsset != null)
				{
					StatusValue consumed = combatant.Status.Get(this.status.StoredAsset.Settings);

					// Only the part above the status value's minimum can be spent. With a current
					// value of 30, a minimum of 10 and a cost of 25, the check is 20 >= 25, which
					// is false; with a minimum of 0 it passes.
					return consumed.GetValue() - consumed.GetMinValue() >= this.costValue.GetValue(combatant.Call);
				}
			}
			else if (LearnCostType.Item == this.type)
			{
				return this.item.HasInInventory(combatant.Call, combatant.Inventory);
			}
			// Reached when a status value cost has no status selected, so such a cost can never be
			// paid.
			return false;
		}

		/// <summary>
		/// Consumes the cost.
		/// </summary>
		/// <returns><c>true</c>, if the cost was consumed, <c>false</c> otherwise.</returns>
		/// <param name="combatant">The combatant.</param>
		public virtual bool Consume(Combatant combatant)
		{
			if (this.consume == true)
			{
				if (this.type == LearnCostType.StatusValue)
				{
					if (this.status.StoredAsset != null)
					{
						// The cost is truncated toward zero and then negated, so a cost of 12.7
						// removes 12 points.
						int value = -(int)this.costValue.GetValue(combatant.Call);
						
						StatusValue consumed = combatant.Status.Get(this.status.StoredAsset.Settings);
						// 'Normal' status values also pay from their base value; other types only
						// change the current value.
						if (consumed.IsNormal() == true)
						{
							consumed.AddBaseValueAccess(value);
						}
						consumed.AddValueAccess(value, false, false, false, false, false, this.showFlyingText, this.showConsole);

						// Returns true without checking whether the combatant could afford the
						// cost; that check belongs to CheckCosts.
						return true;
					}
				}
				else if (LearnCostType.Item == this.type)
				{
					return this.item.RemoveFromInventory(combatant.Call, combatant.Inventory, true, this.showFlyingText, this.showConsole);
				}
			}

			// False when consume is disabled or no status value is selected.
			return false;
		}

		/// <summary>
		/// Consumes the cost.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="itemsConsumed">A list of items that have been consumed.</param>
		public virtual bool Consume(Combatant combatant, ref List<IShortcut> itemsConsumed)
		{
			if (this.consume == true)
			{
				if (this.type == LearnCostType.StatusValue)
				{
					if (this.status.StoredAsset != null)
					{
						int value = -(int)this.costValue.GetValue(combatant.Call);

						StatusValue consumed = combatant.Status.Get(this.status.StoredAsset.Settings);
						if (consumed.IsNormal() == true)
						{
							consumed.AddBaseValueAccess(value);
						}
						consumed.AddValueAccess(value, false, false, false, false, false, this.showFlyingText, this.showConsole);

						return true;
					}
				}
				else if (LearnCostType.Item == this.type)
				{
					// Items are gathered into a local list first. The inventory is changed and the
					// caller's list extended only when something was found.
					List<IShortcut> consumedList = new List<IShortcut>();

					this.item.GetFromInventory(combatant.Call, combatant.Inventory, true, ref consumedList);
					if (consumedList.Count > 0)
					{
						// The caller's list is created on demand, so null may be passed in, and it
						// stays null if no item was consumed.
						if (itemsConsumed == null)
						{
							itemsConsumed = new List<IShortcut>();
						}

						combatant.Inventory.Remove(consumedList, this.showFlyingText, this.showConsole);
						itemsConsumed.AddRange(consumedList);
					}

					// Success means at least one item entry was gathered.
					return consumedList.Count > 0;
				}
			}

			return false;
		}

		/// <summary>
		/// Refunds the cost.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void Refund(Combatant combatant)
		{
			if (this.consume == true)
			{
				if (this.type == LearnCostType.StatusValue)
				{
					if (this.status.StoredAsset != null)
					{
						// Positive counterpart of Consume's value, with the same truncation, so a
						// consumed cost of 12.7 refunds exactly 12.
						int value = (int)this.costValue.GetValue(combatant.Call);
						StatusValue status = combatant.Status.Get(this.status.StoredAsset.Settings);

						if (status.IsNormal() == true)
						{
							status.AddBaseValueAccess(value);
						}

						status.AddValueAccess(value, false, false, false, false, false, this.showFlyingText, this.showConsole);
					}
				}
				else if (LearnCostType.Item == this.type)
				{
					this.item.AddToInventory(combatant.Call, combatant.Inventory, false, this.showFlyingText, this.showConsole);
				}
			}
		}

		/// <summary>
		/// Gets a cost string.
		/// </summary>
		/// <param name="builder">String builder to append the cost string to.</param>
		/// <param name="combatant">The combatant the cost is checked.</param>
		public virtual void GetCostString(ref StringBuilder builder, Combatant combatant)
		{
			// Requirement-only costs add nothing to the displayed cost text.
			if (this.consume == true)
			{
				if (this.type == LearnCostType.StatusValue)
				{
					if (this.status.StoredAsset != null)
					{
						ORK.TextDisplaySettings.useCostDisplay.AddStatusValue(ref builder, combatant.Status.Get(this.status.StoredAsset.Settings), (int)this.costValue.GetValue(combatant.Call), false);
					}
				}
				else if (LearnCostType.Item == this.type)
				{
					ORK.TextDisplaySettings.useCostDisplay.AddItem(ref builder, combatant, this.item.item.settings, this.item.GetQuantity(combatant.Call));
				}
			}
		}

		/// <summary>
		/// Gets a cost preview.
		/// </summary>
		/// <param name="combatant">The combatant the cost is checked.</param>
		public virtual void GetCostPreview(Combatant combatant, StatusPreview preview)
		{
			// Only status value costs change the preview; item costs and a null preview leave it
			// untouched.
			if (this.consume == true && preview != null)
			{
				if (this.type == LearnCostType.StatusValue)
				{
					if (this.status.StoredAsset != null)
					{
						int value = (int)this.costValue.GetValue(combatant.Call);

						// Both ends of the previewed range drop by the same amount. A minimum of
						// 40 and a maximum of 60 with a cost of 15 become 25 and 45.
						preview.statusChanges.statusValueMin[this.status.StoredAsset.Settings.ID] -= value;
						preview.statusChanges.statusValueMax[this.status.StoredAsset.Settings.ID] -= value;
					}
				}
			}
		}

		#endregion --- Public ---

		#region --- Static ---

		/// <summary>
		/// Checks an array of costs.
		/// </summary>
		/// <returns><c>true</c>, if the cost can be paid, <c>false</c> otherwise.</returns>
		/// <param name="combatant">The combatant.</param>
		/// <param name="cost">The cost array.</param>
		/// <param name="needed">One or all costs needed.</param>
		public static bool Check(Combatant combatant, LearnCost[] cost, Needed needed)
		{
			// An empty array means there is nothing to pay, so it passes under either rule.
			if (cost.Length > 0)
			{
				for (int i = 0; i < cost.Length; i++)
				{
					if (cost[i].CheckCosts(combatant) == true)
					{
						// With Needed.One the first affordable cost decides; with Needed.All the
						// first unaffordable one does. Costs [fail, pass] give true for One and
						// false for All.
						if (Needed.One == needed)
						{
							return true;
						}
					}
					else if (needed == Needed.All)
					{
						return false;
					}
				}

				// The loop finished, so under All every cost passed and under One none did.
				if (needed == Needed.All)
				{
					return true;
				}

				return false;
			}

			return true;
		}

		#endregion --- Static ---
	}

}
