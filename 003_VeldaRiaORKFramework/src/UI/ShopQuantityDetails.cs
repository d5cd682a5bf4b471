/*
 * Holds the shop's quantity selection settings and picks which quantity selection to use for a
 * selected shop entry. GetQuantitySelection tests the entry's content type against a fixed chain
 * of checks. It returns the settings of the asset assigned to that type when one is set, and
 * otherwise falls back to the default selection. The per-type fields and keepFocusedAfter are only
 * shown in the editor while useQuantityDetails is enabled, because the condition opened on
 * keepFocusedAfter ends on questSelection.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	public class ShopQuantityDetails : BaseData
	{
		[EditorHelp("Use Quantity Details", "Use quantity selections to display details about a selected content in the shop."+
			"The quantity selection will be displayed when selecting (not accepting) an item. Accepting an item will change focus "+
			"to the quantity selection, allowing quantity input and accepting buying/selling.\n"+
			"You can define separate quantity selections for for items, equipment, abilities, etc.")]
		public bool useQuantityDetails = false;
		[EditorHelp("Keep Focus After", "Keep the quantity selection focused after buying/selling.")]
		[EditorCondition("useQuantityDetails", true)]
		public bool keepFocusedAfter = false;
		/// <summary>
		/// Fallback for every content type whose own selection has no asset, and for entries that
		/// match none of the type checks.
		/// </summary>
		[EditorHelp("Default Quantity Selection", "Select the quantity selection that will be used.\n"+
			"You can optionally define quantity selections for individual content below.\n"+
			"If no quantity selection is selection is set up for individual content, the default quantity selection "+
			"defined here is used.", "")]
		[EditorSeparator]
		public AssetSelection<QuantitySelectionAsset> defaultSelection = new AssetSelection<QuantitySelectionAsset>();
		/// <summary>
		/// Leave unset to use defaultSelection for items.
		/// </summary>
		[EditorHelp("Item Quantity Selection", "Select the quantity selection that will be used to display items.", "")]
		[EditorSeparator]
		[EditorLabel("Optionally define quantity selections for individual content.\n"+
			"The default quantity selection will be used if no selection is defined for a content.")]
		public AssetSelection<QuantitySelectionAsset> itemSelection = new AssetSelection<QuantitySelectionAsset>();
		[EditorHelp("Equipment Quantity Selection", "Select the quantity selection that will be used to display equipment.", "")]
		public AssetSelection<QuantitySelectionAsset> equipmentSelection = new AssetSelection<QuantitySelectionAsset>();
		[EditorHelp("Ability Quantity Selection", "Select the quantity selection that will be used to display abilities.", "")]
		public AssetSelection<QuantitySelectionAsset> abilitySelection = new AssetSelection<QuantitySelectionAsset>();
		[EditorHelp("Combatant Quantity Selection", "Select the quantity selection that will be used to display combatants.", "")]
		public AssetSelection<QuantitySelectionAsset> combatantSelection = new AssetSelection<QuantitySelectionAsset>();
		[EditorHelp("Class Quantity Selection", "Select the quantity selection that will be used to display classes.", "")]
		public AssetSelection<QuantitySelectionAsset> classSelection = new AssetSelection<QuantitySelectionAsset>();
		[EditorHelp("AI Behaviour Quantity Selection", "Select the quantity selection that will be used to display AI behaviours.", "")]
		public AssetSelection<QuantitySelectionAsset> aiBehaviourSelection = new AssetSelection<QuantitySelectionAsset>();
		[EditorHelp("AI Ruleset Quantity Selection", "Select the quantity selection that will be used to display AI rulesets.", "")]
		public AssetSelection<QuantitySelectionAsset> aiRulesetSelection = new AssetSelection<QuantitySelectionAsset>();
		[EditorHelp("Crafting Recipe Quantity Selection", "Select the quantity selection that will be used to display crafting recipes.", "")]
		public AssetSelection<QuantitySelectionAsset> craftingRecipeSelection = new AssetSelection<QuantitySelectionAsset>();
		[EditorHelp("Quest Quantity Selection", "Select the quantity selection that will be used to display quests.", "")]
		[EditorEndCondition]
		public AssetSelection<QuantitySelectionAsset> questSelection = new AssetSelection<QuantitySelectionAsset>();

		/// <summary>
		/// Gets the quantity selection depending on the content type.
		/// </summary>
		public virtual QuantitySelection GetQuantitySelection(ShopWrapperShortcut shortcut)
		{
			// Only the first matching type check is taken, so an entry for which several flags are
			// true uses the earliest branch's selection; the order of these checks decides the
			// result.
			if (shortcut.IsItem)
			{
				// A null StoredAsset means no asset is chosen for this type; the code then drops
				// out of the chain to the default check instead of returning.
				if (this.itemSelection.StoredAsset != null)
				{
					return this.itemSelection.StoredAsset.Settings;
				}
			}
			else if (shortcut.IsEquipment)
			{
				if (this.equipmentSelection.StoredAsset != null)
				{
					return this.equipmentSelection.StoredAsset.Settings;
				}
			}
			else if (shortcut.IsAbility)
			{
				if (this.abilitySelection.StoredAsset != null)
				{
					return this.abilitySelection.StoredAsset.Settings;
				}
			}
			else if (shortcut.IsCombatant)
			{
				if (this.combatantSelection.StoredAsset != null)
				{
					return this.combatantSelection.StoredAsset.Settings;
				}
			}
			else if (shortcut.IsClass)
			{
				if (this.classSelection.StoredAsset != null)
				{
					return this.classSelection.StoredAsset.Settings;
				}
			}
			else if (shortcut.IsAIBehaviour)
			{
				if (this.aiBehaviourSelection.StoredAsset != null)
				{
					return this.aiBehaviourSelection.StoredAsset.Settings;
				}
			}
			else if (shortcut.IsAIRuleset)
			{
				if (this.aiRulesetSelection.StoredAsset != null)
				{
					return this.aiRulesetSelection.StoredAsset.Settings;
				}
			}
			else if (shortcut.IsCraftingRecipe)
			{
				if (this.craftingRecipeSelection.StoredAsset != null)
				{
					return this.craftingRecipeSelection.StoredAsset.Settings;
				}
			}
			else if (shortcut.IsQuest)
			{
				// Quests are the last type tested; an entry matching none of the flags goes
				// straight to the default check.
				if (this.questSelection.StoredAsset != null)
				{
					return this.questSelection.StoredAsset.Settings;
				}
			}
			// Reached when the matched type has no asset assigned or no type matched; for example,
			// an equipment entry with equipmentSelection unset and defaultSelection set returns
			// the default's settings.
			if (this.defaultSelection.StoredAsset != null)
			{
				return this.defaultSelection.StoredAsset.Settings;
			}
			// Null when neither the type's selection nor the default has an asset, so callers must
			// handle having no quantity selection.
			return null;
		}
	}
}
