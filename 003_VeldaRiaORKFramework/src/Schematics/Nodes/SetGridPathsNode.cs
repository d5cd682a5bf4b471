/*
 * Builds a new grid path for the battle action that started the schematic from the selected
 * objects, and makes the selected combatant its mover. The objects are turned into grid cells,
 * each cell is wrapped as a path cell in the returned order, and the path is created with a move
 * cost evaluated once here. Without an action or a mover nothing changes, but the schematic still
 * continues.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Set Grid Path", "Sets the action's grid path.\n" +
		"The schematic must be started by a battle action to use this node.", "")]
	[NodeInfo("Battle/Grid Path")]
	public class SetGridPathsNode : BaseSchematicNode
	{
		[EditorHelp("Move Cost", "Define the move cost sthat will be used.")]
		public FloatValue<SchematicObjectSelection> moveCost = new FloatValue<SchematicObjectSelection>();

		[EditorSeparator, EditorTitleLabel("User Object")]
		public SchematicObjectSelection moverObject = new SchematicObjectSelection();

		[EditorSeparator, EditorTitleLabel("Grid Path Objects")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection("cell");

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that executes the node.</param>
		public override void Execute(Schematic schematic)
		{
			BaseAction baction = schematic.GetBattleAction();
			if (baction != null)
			{
				// Only a single combatant is taken as the mover.
				var combatant = this.moverObject.GetCombatant(schematic);
				if (combatant != null)
				{
					var cells = BattleGridHelper.GetCells(this.usedObject.GetObjects(schematic));
					var pcells = new List<GridPath.PathCell>();
					for (int i = 0; i < cells.Count; i++)
					{
						pcells.Add(new GridPath.PathCell(cells[i]));
					}
					// Replaces any grid path the action already held.
					baction.GridPath = new GridPath(baction, combatant, pcells,
						this.moveCost.GetValue(schematic));
				}
			}
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node's description.
		/// </summary>
		/// <returns></returns>
		public override string GetNodeDetails()
		{
			return this.moverObject.ToString() + ": " + this.usedObject.ToString() + ", cost " + this.moveCost.ToString();
		}
	}
}
