/*
 * Spawns battle combatants that have no game object yet, either on a battle grid cell or at their
 * battle spot. With the all option it runs twice: first over the active group's battle members,
 * then over every battle combatant from the game's combatant list. Spawn picks a grid cell only
 * when the battle has a grid. It tries the combatant's own cell first, then the nearest deployment
 * cell, then the nearest free cell.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Spawn Battle Combatants", "Spawns combatants participating in battle at their battle spots.\nNote that only combatants that aren't already in the scene will be spawned.", "")]
	[NodeInfo("Battle/Spawn")]
	public class SpawnBattleCombatantsNode : BaseSchematicNode
	{
		[EditorHelp("Spawn All", "All combatants participating in battle will be spawned at their battle spots.\nNote that only combatants that aren't already in the scene will be spawned.", "")]
		public bool all = true;
		[EditorSeparator]
		[EditorTitleLabel("Group")]
		[EditorCondition("all", false)]
		[EditorEndCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		public override void Execute(Schematic schematic)
		{
			if (this.all)
			{
				this.Spawn(ORK.Game.ActiveGroup.GetBattle());
				this.Spawn(ORK.Game.Combatants.Get(true, Consider.Ignore, Consider.Yes));
			}
			else
			{
				this.Spawn(this.usedObject.GetCombatants(schematic));
			}
			schematic.NodeFinished(this.next);
		}
		private void Spawn(List<Combatant> combatants)
		{
			for (int i = 0; i < combatants.Count; i++)
			{
				// Only combatants with a battle spot are spawned, even when a grid cell is used
				// instead of the spot.
				if (combatants[i] != null && combatants[i].GameObject == null && !combatants[i].IsBodyPart && combatants[i].Object.BattleSpot != null)
				{
					BattleGridCellComponent battleGridCellComponent = null;
					if (ORK.Battle.Grid != null)
					{
						battleGridCellComponent = combatants[i].Grid.Cell;
						if (battleGridCellComponent == null)
						{
							battleGridCellComponent = ORK.Battle.Grid.GetNearestDeploymentCell(combatants[i], true);
						}
						if (battleGridCellComponent == null)
						{
							battleGridCellComponent = ORK.Battle.Grid.GetNearestFreeCell(combatants[i]);
						}
					}
					// The cell is given the combatant before the combatant is placed on it.
					// Without a grid or any usable cell, the combatant is spawned at its battle
					// spot transform instead.
					if (battleGridCellComponent != null)
					{
						battleGridCellComponent.SetCombatant(combatants[i], false);
						battleGridCellComponent.Place(combatants[i], true, true);
					}
					else
					{
						combatants[i].Object.SpawnAccess(combatants[i].Object.BattleSpot.transform.position, ORK.BattleSpots.useRotation, combatants[i].Object.BattleSpot.transform.eulerAngles, ORK.BattleSpots.useScale, combatants[i].Object.BattleSpot.transform.localScale);
					}
				}
			}
		}
		public override string GetNodeDetails()
		{
			return this.all ? "All" : this.usedObject.ToString();
		}
	}
}
