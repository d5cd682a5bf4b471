/*
 * Schematic node that sets or clears the grid of the current battle. 'No Grid' removes it,
 * 'Defined Grid' takes a grid component from the selected objects or their children, and 'Nearest
 * Grid' takes the grid component nearest to the first selected object. Execution always continues
 * to the next node.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Set Battle Grid", "Sets the grid for a running battle.", "")]
	[NodeInfo("Battle/Grid")]
	public class SetBattleGridNode : BaseSchematicNode
	{
		[EditorSeparator()]
		[EditorTitleLabel("Game Object")]
		[EditorCondition("gridUseType", GridUseBattleType.NoGrid)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit()]
		public SchematicObjectSelection usedObject;

		[EditorHelp("Grid Use Type", "Select which grid to use:"
			+ "\n"
			+ "- No Grid: Doesn't use a grid, an already set grid will be removed."
			+ "\n"
			+ "- Nearest Grid: Uses the nearest grid to a defined game object (e.g. the battle arena)."
			+ "\n"
			+ "- Defined Grid: Uses a grid on a defined game object.", "")]
		public GridUseBattleType gridUseType = GridUseBattleType.NearestGrid;

		public SetBattleGridNode()
		{
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (this.gridUseType == GridUseBattleType.NoGrid)
			{
				ORK.Battle.Grid = null;
			}
			else if (GridUseBattleType.DefinedGrid == this.gridUseType)
			{
				// The lookup's result is assigned directly, replacing any earlier grid.
				ORK.Battle.Grid = ComponentHelper.GetInChildren<BattleGridComponent>(this.usedObject.GetObjects(schematic));
			}
			else if (GridUseBattleType.NearestGrid == this.gridUseType)
			{
				var objects = this.usedObject.GetObjects(schematic);
				// Only the first non-null object is used as the reference position. If there is
				// none, the current grid is left unchanged.
				for (int i = 0; i < objects.Count; i++)
				{
					if (objects[i] != null)
					{
						ORK.Battle.Grid = ComponentHelper.GetNearest<BattleGridComponent>(objects[i].transform.position);
						break;
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node's details.
		/// </summary>
		public override string GetNodeDetails()
		{
			// The object is listed only for 'Defined Grid', although 'Nearest Grid' uses it too.
			return this.gridUseType + (this.gridUseType == GridUseBattleType.DefinedGrid ? " " + this.usedObject : "");
		}
	}
}
