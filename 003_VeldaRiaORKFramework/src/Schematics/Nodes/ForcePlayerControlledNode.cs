/*
 * Sets or clears the forced player control flag on the group of every combatant found by the
 * object selection, then continues to the next node. Null entries in the combatant list are
 * skipped, and combatants that share a group write the same value to it again.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Force Player Controlled", "Changes if a non-player controlled group is player controlled or not.\nThis allows giving battle commands to non-player controlled groups when forcing player controls on them.\nPlease note that this doesn't add player controls or calls menu screens on the forced group.\nThe player group is always considered player controlled.", "")]
	[NodeInfo("Group/Group")]
	public class ForcePlayerControlledNode : Makinom.Schematics.Nodes.BaseSchematicNode
	{
		[EditorHelp("Force Player Controlled", "The combatant's group will be player controlled.\nIf disabled, the combatant isn't AI controlled.")]
		public bool force = false;

		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Makinom.Schematics.Schematic schematic)
		{
			var combatants = this.usedObject.GetCombatants(schematic);
			for (var i = 0; i < combatants.Count; i++)
			{
				if (combatants[i] != null)
				{
					// The flag is set on the group, not on the combatant, so changing it through
					// one member affects every member of that group.
					combatants[i].Group.ForcePlayerControlled = this.force;
				}
			}
			schematic.NodeFinished(this.next);
		}
		public override string GetNodeDetails() 
		{
			// When force is false, the details text reads 'Release Player Control'.
			return this.usedObject.ToString() + (this.force ? ": Force Player Control" : ": Release Player Control");
		}
	}
}
