/*
 * Maps an inspected asset type to a fixed integer limit by testing it against four hard-coded
 * groups of asset types in turn, returning the first group's value that matches. Any type outside
 * those groups gets a default of 10.
 */
using VeldaRia.ORKFramework.Animations;
using VeldaRia.ORKFramework.AI;
using VeldaRia.ORKFramework.UI;


namespace VeldaRia.ORKFramework.Editor
{
	public static class EditorSecurity
	{
		/// 
		/// Returns a limit set depending on the inspected type.
		///
		public static int GetLimit(System.Type type)
		{
			// Matching uses Type.Equals, so only the exact listed type matches; a subclass of
			// DifficultyAsset falls through the groups and gets 10.
			if(typeof(DifficultyAsset).Equals(type) ||
				typeof(ShopLayoutAsset).Equals(type) ||
				typeof(BattleMenuAsset).Equals(type) ||
				typeof(QuantitySelectionAsset).Equals(type) ||
				typeof(CombatantSelectionAsset).Equals(type) ||
				typeof(AttackModifierAsset).Equals(type) ||
				typeof(DefenceModifierAsset).Equals(type)
			   )
			{
				return 5;
			}
			
			// The groups hold no shared types, so the order of the checks does not change any
			// result.
			if(typeof(AnimationAsset).Equals(type) ||
				typeof(LogAsset).Equals(type) ||
				typeof(StatusBonusAsset).Equals(type) ||
				typeof(BattleRangeTemplateAsset).Equals(type) ||
				typeof(MenuScreenAsset).Equals(type) ||
				typeof(AIBehaviourAsset).Equals(type) ||
				typeof(AIRulesetAsset).Equals(type) ||
				typeof(QuestAsset).Equals(type)
			   )
			{
				return 15;
			}
			
			if(typeof(AnimationTypeAsset).Equals(type) ||
				typeof(AreaAsset).Equals(type) ||
				typeof(LogTextAsset).Equals(type) ||
				typeof(QuestTaskAsset).Equals(type) ||
				typeof(StatusEffectAsset).Equals(type) ||
				typeof(CombatantGroupAsset).Equals(type) ||
				typeof(StatusDevelopmentAsset).Equals(type) ||
				typeof(ItemTypeAsset).Equals(type) ||
				typeof(LootAsset).Equals(type) ||
				typeof(BattleAIAsset).Equals(type) ||
				typeof(ResearchTreeAsset).Equals(type)
			   )
			{
				return 20;
			}
			
			// The largest value, 30, goes to this group.
			if(typeof(AbilityAsset).Equals(type) ||
				typeof(ItemAsset).Equals(type) ||
				typeof(EquipmentAsset).Equals(type) ||
				typeof(CraftingRecipeAsset).Equals(type) ||
				typeof(CombatantAsset).Equals(type) ||
				typeof(StatusValueAsset).Equals(type)
			   )
			{
				return 30;
			}
			
			// Unlisted types reach this line, and so does a null type, because Equals(null) is
			// false for every check.
			return 10;
		}
	}
}
