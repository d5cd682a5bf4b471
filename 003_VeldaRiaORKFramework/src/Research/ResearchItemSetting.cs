using System;
using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A research item that must be researched before another research item can be researched.
	/// </summary>
	public class ResearchItemRequirement : BaseData
	{
		/// <summary>
		/// The research tree of the required item.
		/// Without a tree, the required item is in the same tree.
		/// </summary>
		[EditorHelp("Research Tree", "Select the research tree of the required research item.\n" +
			"If none is selected, the research item's own tree is used.", "")]
		public AssetSelection<ResearchTreeAsset> researchTree = new AssetSelection<ResearchTreeAsset>();

		/// <summary>
		/// The index of the required item in its tree.
		/// </summary>
		[EditorHelp("Research Item", "The index of the required research item in its research tree.", "")]
		[EditorLimit(0, false)]
		public int index = 0;

		/// <summary>
		/// The required item must be complete (researched as often as possible), else researched once.
		/// </summary>
		[EditorHelp("Needs Complete", "The required research item must be completely researched.\n" +
			"If disabled, it must be researched at least once.", "")]
		public bool complete = false;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ResearchItemRequirement()
		{
		}

		/// <summary>
		/// Gets the research tree of the required item.
		/// </summary>
		/// <param name="ownTree">The tree of the research item with the requirement.</param>
		/// <returns>The tree.</returns>
		public virtual ResearchTreeSetting GetTree(ResearchTreeSetting ownTree)
		{
			return this.researchTree.StoredAsset != null ? this.researchTree.StoredAsset.Settings : ownTree;
		}
	}

	/// <summary>
	/// The settings of a research item: what it does when researched (its type), how long it takes,
	/// how often it can be researched, its requirements and costs.
	/// </summary>
	public class ResearchItemSetting : BaseData, IPortraitContent
	{
		/// <summary>
		/// The type of the research item.
		/// </summary>
		[EditorHelp("Research Item Type", "Select what the research item does when it's researched.", "")]
		[EditorInfo(settingBaseType = typeof(BaseResearchItem), settingAutoSetup = "settings")]
		public string type = typeof(NoneResearchItem).ToString();

		/// <summary>
		/// The settings of the research item type.
		/// </summary>
		public BaseResearchItem settings = new NoneResearchItem();

		/// <summary>
		/// How the research progresses.
		/// </summary>
		[EditorHelp("Duration Type", "Select how the research progresses:\n" +
			"- None: The research item is researched immediately.\n" +
			"- Time: The research progresses over time.\n" +
			"- Manual: The research progresses by schematics (e.g. 'Progress Research' node).", "")]
		[EditorSeparator]
		public ResearchItemDuration durationType = ResearchItemDuration.None;

		/// <summary>
		/// The duration (time in seconds or manual progress) of the research.
		/// </summary>
		[EditorHelp("Duration", "The time in seconds (or the manual progress) needed to research the item.", "")]
		[EditorLimit(0.0f, false)]
		[EditorCondition("durationType", ResearchItemDuration.None)]
		[EditorElseCondition]
		[EditorEndCondition]
		public float duration = 10;

		/// <summary>
		/// The research can be canceled.
		/// </summary>
		[EditorHelp("Cancelable", "The research can be canceled (the costs are refunded).", "")]
		public bool cancelable = true;

		/// <summary>
		/// Limit how often the item can be researched.
		/// </summary>
		[EditorHelp("Limit Research Times", "Limit how often the research item can be researched.", "")]
		[EditorSeparator]
		public bool limitResearchTimes = true;

		/// <summary>
		/// How often the item can be researched.
		/// </summary>
		[EditorHelp("Research Times", "How often the research item can be researched.", "")]
		[EditorLimit(1, false)]
		[EditorCondition("limitResearchTimes", true)]
		[EditorEndCondition]
		public int researchTimes = 1;

		/// <summary>
		/// Research items that must be researched first.
		/// </summary>
		[EditorArray("Add Required Research", "Adds a research item that must be researched first.", "",
			"Remove", "Removes this requirement.", "", isMove = true, isCopy = true)]
		public ResearchItemRequirement[] requirement = new ResearchItemRequirement[0];

		/// <summary>
		/// Use conditions to research the item.
		/// </summary>
		[EditorHelp("Use Conditions", "The research item can only be researched when the conditions are valid.\n" +
			"The researching combatant is the 'User'.", "")]
		[EditorSeparator]
		public bool useConditions = false;

		/// <summary>
		/// The conditions to research the item.
		/// </summary>
		[EditorCondition("useConditions", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public GeneralConditionSetting<GameObjectSelection> conditions;

		/// <summary>
		/// The costs of the research.
		/// </summary>
		[EditorArray("Add Cost", "Adds a cost of the research.", "",
			"Remove", "Removes this cost.", "", isMove = true, isCopy = true)]
		public LearnCost[] cost = new LearnCost[0];

		/// <summary>
		/// The schematics played when starting, canceling and finishing the research.
		/// </summary>
		[EditorFoldout("Schematic Settings", "Schematics played when the research of this item starts, is canceled or finishes.", "")]
		[EditorEndFoldout]
		public ResearchSchematicSettings schematics = new ResearchSchematicSettings();

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ResearchItemSetting()
		{
		}

		/// <summary>
		/// Checks if the item requires a research item of a tree.
		/// </summary>
		/// <param name="tree">The tree of the required item.</param>
		/// <param name="index">The index of the required item in its tree.</param>
		/// <returns><c>true</c> if it's required.</returns>
		public virtual bool ContainsCondition(ResearchTreeSetting tree, int index)
		{
			for (int i = 0; i < this.requirement.Length; i++)
			{
				if (this.requirement[i].index == index &&
					(this.requirement[i].researchTree.StoredAsset != null ?
						this.requirement[i].researchTree.StoredAsset.Settings == tree :
						this.IsInTree(tree)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if the item is an item of a tree.
		/// </summary>
		/// <param name="tree">The tree.</param>
		/// <returns><c>true</c> if it's in the tree.</returns>
		public virtual bool IsInTree(ResearchTreeSetting tree)
		{
			return tree != null && Array.IndexOf(tree.item, this) >= 0;
		}

		/// <summary>
		/// Checks if a combatant can pay the costs.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if all costs can be paid.</returns>
		public virtual bool CanPayCosts(Combatant combatant)
		{
			return LearnCost.Check(combatant, this.cost, Needed.All);
		}

		/// <summary>
		/// Consumes the costs from a combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void ConsumeCosts(Combatant combatant)
		{
			for (int i = 0; i < this.cost.Length; i++)
			{
				this.cost[i].Consume(combatant);
			}
		}

		/// <summary>
		/// Refunds the costs to a combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void RefundCosts(Combatant combatant)
		{
			for (int i = 0; i < this.cost.Length; i++)
			{
				this.cost[i].Refund(combatant);
			}
		}

		/// <summary>
		/// Checks the conditions of the research item for a combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if the conditions are valid.</returns>
		public virtual bool CheckConditions(Combatant combatant)
		{
			return !this.useConditions || (combatant != null && this.conditions.Check(combatant.Call));
		}

		/// <summary>
		/// Gets the text of the costs for a combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns>The cost text.</returns>
		public virtual string GetCostString(Combatant combatant)
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < this.cost.Length; i++)
			{
				this.cost[i].GetCostString(ref builder, combatant);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Gets the quantity text of the research item's type (e.g. the quantity of an item it gives).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns>The quantity text.</returns>
		public virtual string GetItemQuantityText(Combatant combatant)
		{
			return this.settings.GetQuantityText(combatant);
		}

		/// <summary>
		/// Checks if the costs change status values that can be previewed.
		/// </summary>
		/// <returns><c>true</c> if there are status value costs.</returns>
		public virtual bool HasPreviewableCosts()
		{
			for (int i = 0; i < this.cost.Length; i++)
			{
				if (this.cost[i].consume && LearnCostType.StatusValue == this.cost[i].type)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds the costs to a status preview.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="preview">The preview.</param>
		public virtual void GetCostPreview(Combatant combatant, StatusPreview preview)
		{
			for (int i = 0; i < this.cost.Length; i++)
			{
				this.cost[i].GetCostPreview(combatant, preview);
			}
		}

		/// <summary>
		/// Adds the costs to a HUD cost list, costs on the same status value are summed into one entry.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="list">The HUD cost list.</param>
		public virtual void GetHUDCost(Combatant combatant, List<HUDBaseCostWrapper> list)
		{
			for (int i = 0; i < this.cost.Length; i++)
			{
				if (LearnCostType.StatusValue == this.cost[i].type)
				{
					if (this.cost[i].status.StoredAsset != null)
					{
						int needed = (int)this.cost[i].costValue.GetValue(combatant.Call);
						bool added = false;
						for (int n = 0; n < list.Count; n++)
						{
							if (list[n].IsCost(this.cost[i].status.StoredAsset.Settings))
							{
								list[n].NeededQuantity += needed;
								added = true;
								break;
							}
						}
						if (!added)
						{
							list.Add(new HUDStatusValueCostWrapper(combatant,
								this.cost[i].status.StoredAsset.Settings, needed));
						}
					}
				}
				else if (LearnCostType.Item == this.cost[i].type)
				{
					this.cost[i].item.GetHUDCost(combatant, list);
				}
			}
		}

		/// <summary>
		/// Gets a portrait of a portrait type (from the research item's type).
		/// </summary>
		/// <param name="portraitType">The portrait type.</param>
		/// <returns>The portrait, or <c>null</c>.</returns>
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return this.settings.GetPortrait(portraitType);
		}
	}
}
