using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Cancels a combatant's ability cast.
	/// </summary>
	[EditorHelp("Cancel Ability Cast", "Cancels casting an ability on a combatant.", ""), NodeInfo("Combatant/Ability")]
	public class CancelAbilityCastNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();


		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that called this node.</param>
		public override void Execute(Schematic schematic)
		{
			// Every combatant the selection yields has its cast cancelled, not only the first one.
			// Null entries are skipped.
			List<Combatant> combatants = this.onObject.GetCombatants(schematic);

			for (int i = 0; i < combatants.Count; i++)
			{
				if (combatants[i] != null)
				{
					combatants[i].Actions.CancelCastAccess();
				}
			}
			// The node always continues with next, even when no combatant was found.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return onObject.ToString();
		}
	}
}
