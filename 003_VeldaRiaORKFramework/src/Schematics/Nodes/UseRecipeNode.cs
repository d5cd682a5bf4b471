/*
 * Check node that starts a crafting attempt for each selected non-null combatant and waits for the
 * asynchronous results. Execute counts those combatants into calls before starting any attempt.
 * Callback counts down and finishes the node once the count reaches zero, using the schematic
 * stored in a field.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Use Recipe", "The combatant will use a crafting recipe.\n" +
				"If the creation is successful, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Inventory/Crafting")]
	public class UseRecipeNode : BaseSchematicCheckNode
	{
		private Schematic schematic;
		
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Crafting Recipe", "Select the crafting recipe that will be used.", "")]
		[EditorSeparator]
		public AssetSelection<CraftingRecipeAsset> recipe = new AssetSelection<CraftingRecipeAsset>();
		
		private int calls = 0;

		public override void Execute(Schematic schematic)
		{
			this.schematic = schematic;
			// Reset on every run. The count must be complete before the first UseCraftingRecipe
			// call, so that a callback that fires immediately cannot reach zero early.
			this.calls = 0;
			List<Combatant> combatants = null;
			if (this.recipe.StoredAsset != null)
			{
				combatants = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						calls++;
					}
				}
			}

			// A count above zero guarantees that combatants was filled and a recipe is stored.
			// Otherwise Failed is taken right away.
			if (calls > 0)
			{
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						ORK.Access.Inventory.UseCraftingRecipe(combatants[i], this.recipe.StoredAsset.Settings,
							this.Callback);
					}
				}
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		public void Callback(bool created)
		{
			this.calls--;
			// Only the created flag of the callback that brings the count to zero decides the
			// path. For two combatants with results true then false, the node takes Failed.
			if (this.calls == 0)
			{
				if (created)
				{
					this.schematic.NodeFinished(this.next);
				}
				else
				{
					this.schematic.NodeFinished(this.nextFail);
				}
			}
		}

		public override string GetNodeDetails()
		{
			return this.recipe.ToString();
		}
	}
}
