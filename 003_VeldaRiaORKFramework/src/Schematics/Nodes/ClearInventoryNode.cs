/*
 * Empties the inventory of each non-null combatant returned by usedObject by calling
 * Inventory.Clear, then passes control to the next node. Combatants that share an inventory each
 * trigger a clear of it.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Clear Inventory", "Removes everything (currency, items, equipment, etc.) from an inventory.")]
	[NodeInfo("Inventory/Inventory")]
	public class ClearInventoryNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection(0);

		public override void Execute(Schematic schematic)
		{
			var results = this.usedObject.GetCombatants(schematic);
			for (int i = 0; i < results.Count; i++)
			{
				if (results[i] != null)
				{
					results[i].Inventory.Clear();
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}
	}
}
