/*
 * Calls ClearUseBlock with UseBlockType.Item on the battle state of every non-null combatant
 * selected by useObject, then always continues to the next node.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Clear Item Reuse", "Clears the item reuse blocks of a combatant.")]
	[NodeInfo("Inventory/Inventory")]
	public class ClearItemReuseNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection useObject = new SchematicObjectSelection(0);

		public override void Execute(Schematic schematic)
		{
			var results = this.useObject.GetCombatants(schematic);
			for (int i = 0; i < results.Count; i++)
			{
				if (results[i] != null)
				{
					results[i].Battle.ClearUseBlock(UseBlockType.Item);
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.useObject.ToString();
		}
	}
}
