using System.Collections.Generic;
using System.Text;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Level upgrade settings.
	/// </summary>
	public class LevelUpgradeSettings : BaseData
	{
		/// <summary>
		/// Level 1 upgrades are not used, as the help text states.
		/// </summary>
		[EditorHelpAttribute("Can Upgrade",
			"This level can be learned by upgrading using status value and item costs.\n" +
			"Please note that level 1 upgrades will not be used.")]
		public bool canUpgrade = false;
		
		[EditorHelpAttribute("Needed", "Either all or only one cost will be used.\n" +
			"When only using one cost, the first available cost will be used (must be consumed).")]
		[EditorConditionAttribute("canUpgrade", true)]
		public Needed costsNeeded = Needed.All;
		
		[EditorEndConditionAttribute]
		[EditorArrayAttribute("Add Upgrade Cost", "Adds an upgrade cost.", "",
			"Remove", "Removes this upgrade cost.", "",
			isCopy=true, isMove=true, removeCheckField="status",
			foldout=true, foldoutText = new string[] {"Upgrade Cost",
					"Upgrading can consume status values, items, equipment, currency, etc.", ""})]
		public CostSetting[] cost = new CostSetting[0];
		
		public LevelUpgradeSettings()
		{}
		
		/// <summary>
		/// Determines if this instance can upgrade the specified combatant.
		/// </summary>
		/// <returns><c>true</c> if this instance can upgrade the specified combatant;
		/// otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CanUpgrade(Combatant combatant)
		{
			// A null combatant, or a level with upgrading disabled, is never upgradeable.
			return null != combatant && this.canUpgrade
				&& CostSetting.Check(combatant, this.cost, this.costsNeeded);
		}
		
		/// <summary>
		/// Consumes the upgradecosts of this upgrade.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void ConsumeCosts(Combatant combatant)
		{
			// In One mode the first cost that is both affordable and successfully consumed ends
			// the loop. Later costs are left untouched.
			if(Needed.One == this.costsNeeded)
			{
				for(int i = 0; i < this.cost.Length; i++)
				{
					if(this.cost[i].CheckCosts(combatant) && this.cost[i].Consume(combatant))
					{
						break;
					}
				}
			}
			else
			{
				// In All mode every cost is consumed without any check here, so affordability must
				// be checked first through CanUpgrade.
				for(int i = 0; i < this.cost.Length; i++)
				{
					this.cost[i].Consume(combatant);
				}
			}
		}
		
		/// <summary>
		/// Combines the cost for UI Display.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual void CombineCost(List<CostCombined> list, Combatant combatant)
		{
			// The display shows the cost that would actually be used: the first affordable one.
			if(Needed.One == this.costsNeeded)
			{
				for(int i = 0; i < this.cost.Length; i++)
				{
					if(this.cost[i].CheckCosts(combatant))
					{
						this.cost[i].CombineCost(list, combatant);
						
						return;
					}
				}
				
				// If nothing is affordable, the first cost is still shown so the UI has something
				// to display. An empty cost list shows nothing.
				if(this.cost.Length > 0)
				{
					this.cost[0].CombineCost(list, combatant);
				}
			}
			else
			{
				for(int i = 0; i < this.cost.Length; i++)
				{
					this.cost[i].CombineCost(list, combatant);
				}
			}
		}
		
		/// <summary>
		/// Gets the upgradecost string, used for UI Display.
		/// </summary>
		/// <returns>The cost string.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual string GetCostString(Combatant combatant)
		{
			// A level that can't be upgraded returns an empty string. Otherwise every cost is
			// listed, whatever the costsNeeded setting.
			if(this.canUpgrade)
			{
				StringBuilder builder = new StringBuilder();
				for(int i = 0; i < this.cost.Length; i++)
				{
					this.cost[i].GetCostString(ref builder, combatant);
				}
				
				return builder.ToString();
			}
			else
			{
				return "";
			}
		}
		
		/// <summary>
		/// Gets the upgradecosts for HUD
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="list">List.</param>
		public virtual void GetHUDCost(Combatant combatant, List<HUDBaseCostWrapper> list)
		{
			// Nothing is added to the list when upgrading is disabled.
			if(this.canUpgrade)
			{
				for(int i = 0; i < this.cost.Length; i++)
				{
					this.cost[i].GetHUDCost(combatant, list);
				}
			}
		}
	}
}
