/*
 * Asks the current battle arena to ground its battle spots and then continues. With no arena the
 * call is skipped, but the schematic still proceeds to the next node.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Place Spots On Ground", "Tries to place the battle spots on ground (when using 'Place On Ground' settings in the battle spot settings).\nPlease note that this is only done in battles using the 'Battle' component (or started through the auto battle settings of a combatant). I.e. 'Real Time Area Battles' don't use battle spots.", "")]
	[NodeInfo("Battle/Spawn")]
	public class PlaceSpotsOnGroundNode : BaseSchematicNode
	{
		public override void Execute(Schematic schematic)
		{
			if (ORK.Battle.BattleArena != null)
			{
				ORK.Battle.BattleArena.PlaceSpotsOnGround();
			}
			schematic.NodeFinished(this.next);
		}
	}
}
