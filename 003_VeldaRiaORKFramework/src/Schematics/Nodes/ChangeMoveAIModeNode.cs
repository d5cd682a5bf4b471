/*
 * Sets the use mode of the move AI on each selected combatant. It either forces the mode chosen in
 * this node or puts back the mode from the move AI's own settings. Combatants that are null or
 * have no move AI are skipped, and the flow always continues to the next node.
 */
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Move AI Mode",
			    "Changes the use mode of a combatant's move AI.",
			    "")]	
	[NodeInfo("Movement/Move AI")]
	public class ChangeMoveAIModeNode : BaseSchematicNode
	{
		[EditorHelp("Restore Default", "Restore the default use mode of the move AI (defined in the move AI's settings).", "")]
		public bool restore = false;
		
		[EditorHelp("Use Mode", "Select the use mode of the move AI:\n" +
				"- Auto: Automatically uses the different behaviours (e.g. hunting, fleeing).\n" +
				"- Idle: Forces idle mode, only following waypoints (if used).\n" +
				"- Hunt: Forces hunting.\n" +
				"- Flee: Forces fleeing.\n" +
				"- Caution: Forces caution.\n" +
				"- Protect: Forces protecting group members.", "")]	
		[EditorCondition("restore", false)]
		[EditorEndCondition]
		public MoveAIUseMode useMode = MoveAIUseMode.Auto;
		
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public ChangeMoveAIModeNode()
		{
			// The constructor turns on the inherited executeOnStop flag for this node type. The
			// other move AI change nodes do the same.
			this.executeOnStop = true;
		}

		public override void Execute(Schematic schematic)
		{
			var combatants = usedObject.GetCombatants(schematic);
            for (int i = 0; i < combatants.Count; i++)
            {
                // Both checks are needed before the assignment, because it dereferences the
                // combatant's Object.MoveAI.
                if (combatants[i] == null || combatants[i].Object.MoveAI == null)
                {
                    continue;
                }

                // On restore, the value comes from the settings object the move AI holds when the
                // node runs, not from any value stored in this node. The useMode field is only
                // read when restore is off.
                combatants[i].Object.MoveAI.UseMode =
						restore ? combatants[i].Object.MoveAI.settings.useMode : this.useMode;
            }
			
			schematic.NodeFinished(this.next);
		}
	
	 	public override string GetNodeDetails()
		{
			// Gives, for example, "Enemy: Restore" or "Enemy: Hunt".
			return this.usedObject.ToString() + 
				(restore ? ": Restore" : ": " + this.useMode.ToString());
		}
	}
}
