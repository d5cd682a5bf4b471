/*
 * Switches the AI-controlled flag of each combatant picked by the object selection to the
 * configured value, then continues to the next node. The flag is written through each combatant's
 * AI object, and null entries are skipped.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change AI Controlled", "Changes if a combatant is AI controlled or not.\nThis is only used for combatants of the player group - other combatants are always AI controlled.", "")]
	[NodeInfo("Battle/AI")]
	public class ChangeAIControlledNode : BaseSchematicNode
	{
		[EditorHelp("AI Controlled", "The combatant is AI controlled.\nIf disabled, the combatant isn't AI controlled.", "")]
		public bool aiControlled = false;
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		public override void Execute(Schematic schematic)
		{
			var combatants = this.usedObject.GetCombatants(schematic);
			for (int i = 0; i < combatants.Count; i++)
			{
				if (combatants[i] != null)
				{
					combatants[i].AI.AIControlled = this.aiControlled;
				}
			}
			schematic.NodeFinished(this.next);
		}
		public override string GetNodeDetails()
		{
			// The summary is the selection's own text followed by the flag's state, so enabling
			// the flag appends ': AI controlled'.
			return this.usedObject.ToString() + (this.aiControlled ? ": AI controlled" : ": Not AI controlled");
		}
	}
}
