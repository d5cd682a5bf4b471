/*
 * Rearranges shortcuts for every combatant that the selection yields, skipping null entries. The
 * groupShortcuts flag decides whether each combatant's own shortcut set or its group's set is
 * arranged.
 */
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Auto Arrange Shortcuts",
			    "A combatant's or group's shortcuts will be arranged automatically.\n" +
				"Auto arranging is used based on the auto arrange slot settings of the combatant and default " +
				"settings in 'UI > Shortcut Settings'.", "")]
	[NodeInfo("Combatant/Shortcut")]
	public class AutoArrangeShortcutsNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
			
		[EditorHelp("Group Shortcuts",
					"Auto arrange the shortcuts of the combatant's group.\n" +
					"If disabled, the combatant's shortcuts are arranged.", "")]
		public bool groupShortcuts = false;
		
	 	public override void Execute(Schematic schematic)
		{
			// The selection is resolved when the node runs, so it reflects the schematic's current
			// state. An empty list only moves the flow on.
			var combatants = usedObject.GetCombatants(schematic);
            for (int i = 0; i < combatants.Count; i++)
            {
                if (combatants[i] == null)
                {
                    continue;
                }
                // When several selected combatants share a group, that group's AutoArrange is
                // called once for each of them.
                if (groupShortcuts)
                {
                    combatants[i].Group.Shortcuts.AutoArrange();
                }
                else
                {
                    combatants[i].Shortcuts.AutoArrange();
                }
            }
			schematic.NodeFinished(this.next);
		}
	
	 	public override string GetNodeDetails()
		{
			// A selection that prints as "Player" with the group flag on gives "Player (Group)".
			return this.usedObject.ToString() + (groupShortcuts ? " (Group)" : "");
		}
	}
}
