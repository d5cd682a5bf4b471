/*
 * Moves combatants that already have a game object onto their assigned battle spots. These are
 * either all battle combatants from the game's combatant list or those of a schematic selection.
 * Place copies the spot transform's position, euler rotation and local scale, and the global
 * battle spot flags decide whether rotation and scale are used.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Place At Spots", "Place combatants participating in battle at their battle spots.", "")]
	[NodeInfo("Battle/Spawn")]
	public class PlaceAtSpotsNode : BaseSchematicNode
	{
		[EditorHelp("Place All", "All combatants participating in battle will be placed at their battle spots.\nNote that only combatants that are already in the scene will be placed.", "")]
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
				this.Place(ORK.Game.Combatants.Get(true, Consider.Ignore, Consider.Yes));
			}
			else
			{
				this.Place(this.usedObject.GetCombatants(schematic));
			}
			schematic.NodeFinished(this.next);
		}
		private void Place(List<Combatant> combatants)
		{
			for (int i = 0; i < combatants.Count; i++)
			{
				// Combatants without a game object, body parts and combatants with no battle spot
				// are skipped, so nothing gets spawned here.
				if (combatants[i] != null && combatants[i].GameObject != null && !combatants[i].IsBodyPart && combatants[i].Object.BattleSpot != null)
				{
					combatants[i].Object.PlaceAtAccess(combatants[i].Object.BattleSpot.transform.position, ORK.BattleSpots.useRotation, combatants[i].Object.BattleSpot.transform.eulerAngles, ORK.BattleSpots.useScale, combatants[i].Object.BattleSpot.transform.localScale);
				}
			}
		}
		public override string GetNodeDetails()
		{
			return this.all ? "All" : this.usedObject.ToString();
		}
	}
}
