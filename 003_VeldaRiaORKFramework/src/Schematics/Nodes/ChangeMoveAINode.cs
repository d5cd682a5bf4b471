/*
 * Swaps the move AI settings of the selected combatants. It either switches them to a chosen
 * MoveAIAsset or back to the settings the move AI keeps as originalSettings. Combatants that are
 * null or have no move AI are skipped.
 */
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Move AI",
			    "Changes the move AI used by a combatant.",
			    "")]
	[NodeInfo("Movement/Move AI")]
	public class ChangeMoveAINode : BaseSchematicNode
	{
		[EditorHelp("Restore Move AI", "Restore the move AI to the one originally used by the combatant.", "")]
		public bool restore = false;
		
		[EditorHelp("Move AI", "Select the move AI that will be used.", "")]
		[EditorCondition("restore", false)]
		[EditorEndCondition]
		public AssetSelection<MoveAIAsset> move = new AssetSelection<MoveAIAsset>();
		
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public ChangeMoveAINode()
		{
			this.executeOnStop = true;
		}

		public override void Execute(Schematic schematic)
		{
			var combatants = usedObject.GetCombatants(schematic);
            for (int i = 0; i < combatants.Count; i++)
            {
                // The loop continues past a combatant without a move AI, so one invalid entry does
                // not stop the others from being changed.
                if (combatants[i] == null || combatants[i].Object.MoveAI == null)
                {
                    continue;
                }
                if (restore)
                {
                    combatants[i].Object.MoveAI.ChangeMoveAI(combatants[i].Object.MoveAI.originalSettings);
                }
                else if (this.move.StoredAsset != null)
                {
                    combatants[i].Object.MoveAI.ChangeMoveAI(this.move.StoredAsset.Settings);
                }
            }
			
			schematic.NodeFinished(this.next);
		}
	
	 	public override string GetNodeDetails()
		{
			// The details end in ": Restore" or in the asset selection's own text.
			return this.usedObject.ToString() + 
				(restore ? ": Restore" : ": " + this.move.ToString());
		}
	}
}
