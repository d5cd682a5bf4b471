/*
 * Sets or clears the stop angle on the move AI of each selected combatant. Restoring assigns null
 * rather than copying a value, so the move AI falls back to whatever it does without an override.
 */
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Move AI Stop Angle",
			    "Changes the stop angle of a combatant's move AI.\n" +
				"The stop angle is used by hunting and caution modes to optionally move to a specific position around " +
				"the target.\n" +
				"The used angle value defined here is calcualted only when setting the stop angle, not for each time " +
				"it's used by the move AI.",
			    "")]
	[NodeInfo("Movement/Move AI")]
	public class ChangeMoveAIStopAngleNode : BaseSchematicNode
	{
		[EditorHelp("Restore Default", "Restore the default stop angle (defined in the move AI's settings).", "")]
		public bool restore = false;

		[EditorCondition("restore", false)]
		[EditorEndCondition]
		public MoveAIStopAngle<SchematicObjectSelection> stopAngle =
				new MoveAIStopAngle<SchematicObjectSelection>();
		
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public ChangeMoveAIStopAngleNode()
		{
			this.executeOnStop = true;
		}

		public override void Execute(Schematic schematic)
		{
			var combatants = usedObject.GetCombatants(schematic);
            for (int i = 0; i < combatants.Count; i++)
            {
                if (combatants[i] == null || combatants[i].Object.MoveAI == null)
                {
                    continue;
                }
                // ToStopAngle is called separately for each combatant inside the loop. With three
                // combatants, the angle setup is turned into a stop angle three times, each
                // against the schematic's state at that moment. The result is then stored on the
                // move AI, not recomputed each time it is used.
                combatants[i].Object.MoveAI.StopAngle = this.restore ? null : this.stopAngle.ToStopAngle(schematic);
            }
			
			schematic.NodeFinished(this.next);
		}
	
	 	public override string GetNodeDetails()
		{
			// When restore is off, the details show the stop angle setup's own text after the
			// selection.
			return this.usedObject.ToString() + 
				(restore ? ": Restore" : ": " + this.stopAngle.ToString());
		}
	}
}
