/*
 * Action node that, for each selected non-null combatant, asks the recipe settings for that
 * combatant's summed-up ingredients and removes them from the combatant's inventory, then always
 * continues on the next path.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Remove Needed Ingredients", "Removes the ingredients needed for a crafting recipe from a combatant's inventory.", "")]
	[NodeInfo("Inventory/Crafting")]
	public class RemoveNeededIngredientsNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Crafting Recipe", "Select the crafting recipe which's needed ingredients will be removed.", "")]
		[EditorSeparator]
		public AssetSelection<CraftingRecipeAsset> recipe = new AssetSelection<CraftingRecipeAsset>();
		
		[EditorHelp("Show Console", "Removing the ingredients will display a notification.", "")]
		public bool showNotification = true;
		
		[EditorHelp("Show Console", "Removing the ingredients will be displayed in the console.", "")]
		public bool showConsole = true;

		public override void Execute(Schematic schematic)
		{
			// Without a stored recipe nothing is removed, and the node still finishes on next
			// because it has no failed path.
			if (this.recipe.StoredAsset != null)
			{
				var combatants = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						// Ingredients are summed for each combatant separately, so the amounts
						// removed can differ from one combatant to another.
						combatants[i].Inventory.Remove(
							recipe.StoredAsset.Settings.GetSummedUpIngredients(combatants[i], true),
							this.showNotification, this.showConsole);
					}
				}
			}
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.recipe.ToString();
		}
	}
}
