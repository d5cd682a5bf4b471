using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Changes the grid move state of a combatant, making grid movement available or unavailable.<br />
	/// If used by a grid move action's schematic, prevents the grid move from using 'Use Only Once' setup.
	/// </summary>
	[EditorHelp("Change Grid Move State", "Changes the grid move state of a combatant, making grid movement available or unavailable.\nIf used by a grid move action's schematic, prevents the grid move from using 'Use Only Once' setup.", ""),
	 NodeInfo("Battle/Grid", "Battle/Combatant", "Combatant/Battle")]
	public class ChangeGridMoveStateNode : BaseSchematicNode
	{
		/// <summary>
		/// The grid move state to change to.
		/// </summary>
		[EditorHelp("Available/Performed", "If enabled, sets the combatant's grid move state to 'Available', allowing grid movement.\nIf disabled, sets the combatant's grid move state to 'Performed', not allowing further grid movement.")]
		public bool		available = false;
		
		/// <summary>
		/// The user combatant.
		/// </summary>
		[EditorTitleLabel("User Object"), EditorSeparator]
		public SchematicObjectSelection user = new SchematicObjectSelection();
		
		
		/// <summary>
		/// Creates the node.
		/// </summary>
		public ChangeGridMoveStateNode()
		{
		}
		
		/// <summary>
		/// Executes the node based on schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Null entries are skipped; all other users get the same state.
			List<Combatant> list = this.user.GetCombatants(schematic);
			
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i] != null)
				{
					list[i].Battle.GridMoveState = this.available
						? GridMoveState.Available : GridMoveState.Performed;
				}
			}
			
			// This is set even when no combatant was changed, so its effect on 'Use Only Once'
			// depends only on this node running inside a grid move action.
			GridMoveAction gridMove = schematic.GetBattleAction() as GridMoveAction;
			
			if (gridMove != null)
			{
				// This flag tells the grid move action not to set the move state itself, so the
				// state set here is kept.
				gridMove.blockGridMoveStateChange = true;
			}
			
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Gets the details of the node (for debugging).
		/// </summary>
		/// <returns>Name of the node, that shows the details.</returns>
		public override string GetNodeDetails()
		{
			return this.user.ToString() + (this.available ? ": Available" : ": Performed");
		}
	}
}
