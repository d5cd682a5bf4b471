/*
 * Branches a schematic on whether the selected combatant's player control state matches the
 * configured flag, following the success link on a match and the failed link otherwise.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Checks if a combatant is player controlled.
	/// </summary>
	[EditorHelp("Is Player Controlled", "Checks if a combatant is player controlled.\nA combatant is player controlled if it's part of the active player group.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", ""), NodeInfo("Battle/Action", "Check/Battle")]
	public class IsPlayerControlledNode : BaseSchematicCheckNode
	{
		[EditorHelp("Is Player Controlled", "The combatant is controlled by the player (i.e. part of the active player group).\nIf disabled, the combatant is not part of the player group.", "")]
		public bool playerControlled = true;
		[EditorSeparator, EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that called this node.</param>
		public override void Execute(Schematic schematic)
		{
			Combatant combatant = this.usedObject.GetCombatant(schematic);
			// A missing combatant always fails, even when the node checks for not player
			// controlled, so the two settings are not exact opposites.
			if (combatant != null && this.playerControlled == combatant.IsPlayerControlled())
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// Reads as the combatant selection followed by ": Player Controlled" or ": Not Player
			// Controlled".
			return this.usedObject.ToString() + (playerControlled == true ? ": Player Controlled" : ": Not Player Controlled");
		}
	}
}
