/*
 * Check node that passes only if every selected non-null combatant holds crafting recipes. With
 * all set, that means a non-empty crafting list; otherwise it means at least the given quantity of
 * the selected recipe. Execute walks the combatants, stops at the first one that fails, and
 * chooses Success or Failed from the result.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Has Recipe", "Checks if the combatant has a crafting recipe.\n" +
		"If group inventory is used, the combatant's group will be checked.\n" +
		"If the combatant has at least the defined amount of the recipe, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Inventory/Crafting", "Check/Inventory")]
	public class KnowsRecipeNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Any Recipe", "Checks if the combatant knows any recipe at all.\n" +
					"If disabled, the combatant is checked for a defined recipe.", "")]
		[EditorSeparator]
		public bool all = false;

		[EditorHelp("Crafting Recipe", "Select the crafting recipe that will be checked for.", "")]
		[EditorCondition("all", false)]
		public AssetSelection<CraftingRecipeAsset> recipe = new AssetSelection<CraftingRecipeAsset>();
		
		[EditorSeparator]
		[EditorHelp("Quantity", "The quantity of the crafting recipe that will be checked for.")]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> quantityValue = new FloatValue<SchematicObjectSelection>(1);

		public override void Execute(Schematic schematic)
		{
			bool valid = true;
			// valid starts true and can only be cleared. foundCombatant therefore keeps an empty
			// or all-null selection, or an unset recipe without all, from passing.
			bool foundCombatant = false;
			if (this.all || this.recipe.StoredAsset != null)
			{
				// Quantity is not used in the any-recipe case, so it is 0 there. Otherwise the
				// float is truncated, so 1.9 checks for 1.
				int quantity = this.all ? 0 : (int)this.quantityValue.GetValue(schematic);
				var combatants = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						foundCombatant = true;
						// The recipe is dereferenced only when all is false, and the outer
						// condition guarantees that a recipe is stored in that case.
						if ((this.all && combatants[i].Inventory.Crafting.IsEmpty)
							|| (!this.all && !combatants[i].Inventory.Crafting.Contains(
								this.recipe.StoredAsset.Settings, quantity)))
						{
							valid = false;
							break;
						}
					}
				}
			}
			if (foundCombatant && valid)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString() + ": " + (this.all ? "Any Recipe" :
				this.recipe.ToString() + ", " + this.quantityValue.ToString());
		}
	}
}
