/*
 * Schematic node that shows, hides or destroys the cell prefabs of a battle grid, either the
 * current battle's grid or grid components on selected game objects. Execute picks the grids and
 * hands each one to Show, which maps the two flags to one of three grid calls. Execution continues
 * to the next node even when no grid is found.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Show Battle Grid", "Shows or hides the current battle's grid or a grid on a defined game object.", "")]
	[NodeInfo("Battle/Grid")]
	public class ShowBattleGridNode : BaseSchematicNode
	{
		[EditorCondition("useObject", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public SchematicObjectSelection onObject;

		[EditorHelp("Show/Hide", "If enabled, the grid will be displayed (i.e. spawning/enabling the grid cell prefabs)."
			+ "\nIf disabled, the grid will be hidden (i.e. disabling the grid cell prefabs).", "")]
		public bool show = true;
		[EditorHelp("Destroy", "Destroy the spawned prefabs instead of disabling them.", "")]
		[EditorCondition("show", false)]
		[EditorEndCondition()]
		public bool destroy = false;
		
		[EditorHelp("Use Game Object", "Use a grid attached to a defined game object instead of the current battle's grid.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Game Object")]
		public bool useObject = false;

		public ShowBattleGridNode()
		{
		}
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (this.useObject == true)
			{
				var objects = this.onObject.GetObjects(schematic);

				for (int i = 0; i < objects.Count; i++)
				{
					if (objects[i] != null)
					{
						// Only a component on the object itself is used, not one on its children,
						// and every selected object that has a grid is handled.
						BattleGridComponent grid = objects[i].GetComponent<BattleGridComponent>();
						if (grid != null)
						{
							this.Show(grid);
						}
					}
				}
			}
			else if (ORK.Battle.Grid != null)
			{
				this.Show(ORK.Battle.Grid);
			}
			schematic.NodeFinished(this.next);
		}

		private void Show(BattleGridComponent grid)
		{
			// 'Show' takes priority, so 'Destroy' only matters when showing is off: show false
			// with destroy true removes the prefabs, and both false disables them.
			if (this.show == true)
			{
				grid.ShowGridPrefabs();
			}
			else if (this.destroy == true)
			{
				grid.RemoveGridPrefabs();
			}
			else
			{
				grid.HideGridPrefabs();
			}
		}

		/// <summary>
		/// Gets the node's details.
		/// </summary>
		public override string GetNodeDetails()
		{
			return (this.useObject ? this.onObject.ToString() : "Battle Grid")
				+ (this.show ? ": Show" : this.destroy ? ": Destroy" : ": Hide");
		}
	}
}
