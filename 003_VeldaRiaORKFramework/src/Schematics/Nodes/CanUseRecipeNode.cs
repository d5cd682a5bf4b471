/*
 * Schematic check node that passes when at least one selected combatant can create the selected
 * crafting recipe, as judged by the recipe settings' CanCreate, and fails otherwise.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Can Use Recipe", "Checks if a combatant can use a crafting recipe," +
				" i.e. meets the requirements and has the needed ingredients.\n" +
				"If the combatant can use the recipe, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Inventory/Crafting", "Check/Inventory")]
	public class CanUseRecipeNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Crafting Recipe", "Select the crafting recipe that will be checked for.", "")]
		[EditorSeparator]
		public AssetSelection<CraftingRecipeAsset> recipe = new AssetSelection<CraftingRecipeAsset>();

		public override void Execute(Schematic schematic)
		{
			// Stays false when no recipe asset is stored, when no combatants are returned or when
			// every one of them is null, so each of these cases takes the Failed path.
			bool valid = false;
			if (this.recipe.StoredAsset != null)
			{
				var combatants = this.usedObject.GetCombatants(schematic);
				// Stops at the first combatant that passes, so one qualifying combatant out of
				// several is enough for Success.
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						if (this.recipe.StoredAsset.Settings.CanCreate(combatants[i]))
						{
							valid = true;
							break;
						}
					}
				}
			}
			if (valid)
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
			return this.recipe.ToString();
		}
	}
}
