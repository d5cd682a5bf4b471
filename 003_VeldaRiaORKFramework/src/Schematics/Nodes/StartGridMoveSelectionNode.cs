/*
 * Lets the player pick a grid move path for the selected combatant through the move command in the
 * battle grid settings, then branches on the outcome. The node does not finish when Execute
 * returns. Instead, the callback passed to Start calls NodeFinished later: to Success if the
 * selection was accepted, and to Failed otherwise.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Start Grid Move Selection", "Starts a grid move selection, allowing the player to select " +
		"a grid move path using the 'Move Command' settings defined in 'Battles > Battle Grid Settings'.\n" +
		"The selected path is set as the grid path of the action.\n" +
		"If a path was selected, 'Success' will be executed, otherwise (e.g. canceled) 'Failed'.\n" +
		"The schematic must be started by a battle action to use this node.", "")]
	[NodeInfo("Battle/Grid Path")]
	public class StartGridMoveSelectionNode : BaseSchematicCheckNode
	{
		[EditorHelp("Can Cancel", "The grid move selection can be canceled.")]
		public bool canCancel = true;

		[EditorFoldout("User (Combatant)", "Define the combatant who'll be the user of the " +
			"grid move selection.\nA user is required, the cell selection will otherwise fail."), EditorEndFoldout]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that executes the node.</param>
		public override void Execute(Schematic schematic)
		{
			BaseAction baction = schematic.GetBattleAction();
			var combatant = this.usedObject.GetCombatant(schematic);
			// Without a battle action or a user combatant no selection starts, and the node goes
			// straight to Failed.
			if (baction != null && combatant != null)
			{
				// canCancel is handed to the selection so the player may abort it, which ends in
				// the Failed branch.
				ORK.BattleGridSettings.moveCommand.Start(baction, combatant, null, this.canCancel, delegate (bool accepted) {
					if (accepted == true)
					{
						schematic.NodeFinished(this.next);
					}
					else
					{
						schematic.NodeFinished(this.nextFail);
					}
				});
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Gets the node's description.
		/// </summary>
		/// <returns></returns>
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}
	}
}
