/*
 * Stores the settings for how battle gains from defeated enemies are handled. They cover whether
 * items and equipment are grouped by their inventory stack type, whether gains are collected right
 * after each defeat or at battle end, and which kinds of gains are dropped into the game world.
 * The class holds only fields and an empty constructor.
 */
using VeldaRia.Makinom;

using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	public class BattleGainsCollection : BaseData
	{
		[EditorHelp("Use Stack Type", "Items and equipment will be added to the battle gains according to their inventory stack type (e.g. auto stack).\nIf disabled, items/equipment will be added as is, i.e. with their defined quantity without grouping them together.", "")]
		public bool useInventoryAddType = true;

		[EditorHelp("Collect Immediately", "Battle gains are collected immediately after an enemy has been defeated.\nIf disabled, the battle gains are collected at the end of the battle (in a battle end schematic via the 'Collect Battle Gains' node).", "")]
		public bool collectImmediately = false;

		/// <summary>
		/// The condition opened here is closed only by the end-condition on dropCurrency, so the
		/// four drop flags below are shown only when collectImmediately is enabled.
		/// </summary>
		[EditorConditionAttribute("collectImmediately", true)]
		[EditorAutoInit]
		public CollectBattleGainsSettings<GameObjectSelection> collectGains;

		[EditorHelp("Drop Items", "Items gained from defeated enemies will be dropped into the game world instead of added to the group inventory or item box.", "")]
		[EditorSeparator]
		public bool dropItems = false;

		[EditorHelp("Drop AI", "AI behaviours and AI rulesets gained from defeated enemies will be dropped into the game world instead of added to the group inventory or item box.", "")]
		public bool dropAI = false;

		[EditorHelp("Drop Recipes", "Crafting recipes gained from defeated enemies will be dropped into the game world instead of added to the group inventory or item box.", "")]
		public bool dropRecipes = false;

		[EditorHelp("Drop Currency", "Currency gained from defeated enemies will be dropped into the game world instead of added to the group inventory or item box.", "")]
		[EditorEndCondition]
		public bool dropCurrency = false;

		public BattleGainsCollection()
		{
		}
	}
}
