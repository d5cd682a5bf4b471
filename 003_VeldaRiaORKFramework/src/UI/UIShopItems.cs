/*
 * Shop entries for AI behaviours, AI rulesets, combatants, crafting recipes and quests. Each
 * AddShortcut first checks CanSell and that the thing to sell exists. It then appends a
 * ShopWrapperShortcut holding a shortcut for that thing together with the override price. The
 * quantity is -1 when limitQuantity is off; otherwise quantityValue is evaluated for the active
 * group's leader and cast to int.
 */
using System.Collections.Generic;
using VeldaRia.ORKFramework.AI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// AI behaviour.
	/// </summary>
	public class ShopAIBehaviour : ShopBaseItem, IFoldoutInfo
	{
		[EditorHelp("AI Behaviour", "Select the AI behaviour that will be sold.")]
		public AssetSelection<AIBehaviourAsset> aiBehaviour = new AssetSelection<AIBehaviourAsset>();

		public ShopAIBehaviour()
		{
		}

		public virtual string GetFoldoutInfo()
		{
			// The foldout label is the selection's text.
			return this.aiBehaviour.ToString();
		}

		public override void AddShortcut(ref List<ShopWrapperShortcut> list)
		{
			if (this.aiBehaviour.StoredAsset != null && this.CanSell())
			{
				// The int cast truncates a fractional quantity toward zero, so 2.7 gives 2.
				list.Add(new ShopWrapperShortcut(new AIBehaviourShortcut(this.aiBehaviour.StoredAsset.Settings,
					(this.limitQuantity ?
					(int)this.quantityValue.GetValue(ORK.Game.ActiveGroup.Leader.Call) :
					-1)),
					this.GetOverridePrice()));
			}
		}
	}
	/// <summary>
	/// AI ruleset.
	/// </summary>
	public class ShopAIRuleset : ShopBaseItem, IFoldoutInfo
	{
		[EditorHelp("AI Ruleset", "Select the AI ruleset that will be sold.")]
		public AssetSelection<AIRulesetAsset> aiRuleset = new AssetSelection<AIRulesetAsset>();

		public ShopAIRuleset()
		{
		}

		public virtual string GetFoldoutInfo()
		{
			return this.aiRuleset.ToString();
		}

		public override void AddShortcut(ref List<ShopWrapperShortcut> list)
		{
			if (this.aiRuleset.StoredAsset != null && this.CanSell())
			{
				list.Add(new ShopWrapperShortcut(new AIRulesetShortcut(this.aiRuleset.StoredAsset.Settings,
					(this.limitQuantity ?
					(int)this.quantityValue.GetValue(ORK.Game.ActiveGroup.Leader.Call) :
					-1)),
					this.GetOverridePrice()));
			}
		}
	}
	/// <summary>
	/// Combatant.
	/// </summary>
	public class ShopCombatant : ShopBaseItem, IFoldoutInfo
	{
		public CombatantInit combatant = new CombatantInit();

		public ShopCombatant()
		{
		}

		public virtual string GetFoldoutInfo()
		{
			return this.combatant.ToString();
		}

		public override void AddShortcut(ref List<ShopWrapperShortcut> list)
		{
			if (this.CanSell())
			{
				// A new combatant is created in a fresh Group at Vector3.zero each time shortcuts
				// are collected, and nothing is added if creation returns null.
				Combatant c = this.combatant.Create(new Group(), false, Vector3.zero);
				if (c != null)
				{
					list.Add(new ShopWrapperShortcut(new CombatantShortcut(c,
						(this.limitQuantity ?
						(int)this.quantityValue.GetValue(ORK.Game.ActiveGroup.Leader.Call) :
						-1)),
						this.GetOverridePrice()));
				}
			}
		}
	}
	/// <summary>
	/// Crafting recipe.
	/// </summary>
	public class ShopCraftingRecipe : ShopBaseItem, IFoldoutInfo
	{
		[EditorHelp("Crafting Recipe", "Select the crafting recipe that will be sold.")]
		public AssetSelection<CraftingRecipeAsset> recipe = new AssetSelection<CraftingRecipeAsset>();

		public ShopCraftingRecipe()
		{
		}

		public virtual string GetFoldoutInfo()
		{
			return this.recipe.ToString();
		}

		public override void AddShortcut(ref List<ShopWrapperShortcut> list)
		{
			if (this.recipe.StoredAsset != null && this.CanSell())
			{
				list.Add(new ShopWrapperShortcut(new CraftingRecipeShortcut(this.recipe.StoredAsset.Settings,
					(this.limitQuantity ?
					(int)this.quantityValue.GetValue(ORK.Game.ActiveGroup.Leader.Call) :
					-1)),
					this.GetOverridePrice()));
			}
		}
	}
	/// <summary>
	/// Quest.
	/// </summary>
	public class ShopQuest : ShopBaseItem, IFoldoutInfo
	{
		[EditorHelp("Quest", "Select the quest that will be sold.")]
		public AssetSelection<QuestAsset> quest = new AssetSelection<QuestAsset>();

		[EditorHelp("Ignore Conditions", "The quest's conditions will be ignored.")]
		public bool ignoreConditions = false;

		public ShopQuest()
		{
		}

		public virtual string GetFoldoutInfo()
		{
			return this.quest.ToString();
		}

		public override void AddShortcut(ref List<ShopWrapperShortcut> list)
		{
			if (this.CanSell() && this.quest.StoredAsset != null)
			{
				// ignoreConditions is passed into the QuestShortcut along with the quest settings
				// and the quantity.
				list.Add(new ShopWrapperShortcut(new QuestShortcut(this.quest.StoredAsset.Settings,
					this.ignoreConditions,
					(this.limitQuantity ?
					(int)this.quantityValue.GetValue(ORK.Game.ActiveGroup.Leader.Call) :
					-1)),
					this.GetOverridePrice()));
			}
		}
	}
}
