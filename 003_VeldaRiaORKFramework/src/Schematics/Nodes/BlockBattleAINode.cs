/*
 * Sets or clears the battle AI block flag on every combatant picked by the object selection, then
 * continues to the next node. Null entries in the selection are skipped, and an empty selection
 * changes nothing but still continues.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Block Battle AI", "Blocks or unblocks the battle AI of a combatant.\nAI controlled combatants will only use the 'None' action if their battle AI is blocked.", "")]
	[NodeInfo("Battle/AI")]
	public class BlockBattleAINode : BaseSchematicNode
	{
		[EditorHelp("Block/Unblock", "If enabled, the battle AI will be blocked.\nIf disabled, the battle AI will be unblocked.", "")]
		public bool block = false;
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();
		public BlockBattleAINode()
		{
			// Unlike the other AI nodes here, this node turns on the inherited executeOnStop flag
			// in its constructor.
			this.executeOnStop = true;
		}
		public override void Execute(Schematic schematic)
		{
			var combatants = this.onObject.GetCombatants(schematic);
			for (int i = 0; i < combatants.Count; i++)
			{
				if (combatants[i] != null)
				{
					combatants[i].AI.Blocked = this.block;
				}
			}
			schematic.NodeFinished(this.next);
		}
		public override string GetNodeDetails()
		{
			return this.onObject.ToString() + ": " + (this.block ? "Block" : "Unblock");
		}
	}
}
