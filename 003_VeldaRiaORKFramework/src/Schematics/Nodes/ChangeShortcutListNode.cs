/*
 * Switches which shortcut list is active, either for each selected combatant or for its group. The
 * change mode picks a relative step of +1 or −1, where loop decides what happens at the ends, or
 * an absolute index read from a float value. Null combatants are skipped, and the flow always
 * continues to next.
 */
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Change Shortcut List",
			    "Changes a combatant's or group's currently active shortcut list.",
			    "")]
	[NodeInfo("Combatant/Shortcut")]
	public class ChangeShortcutListNode : BaseSchematicNode
	{
		[EditorSeparator]
		[EditorHelp("List Index", "Define the index of the shortcut list.")]
        [EditorCondition("change", ShortcutListChange.DefinedIndex)]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> index;
		
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
			
		[EditorHelp("Group Shortcuts",
					"Change the combatant group's active shortcut list.\n" +
					"If disabled, the combatant's individual shortcut list will be changed.", "")]
		public bool isGroupShortcut = false;
					
		[EditorHelp("Change", "Select how the list will be changed:\n" +
				    "- Next: Changes to the next shortcut list (i.e. current index + 1).\n" +
					"- Previous: Changes to the previous shortcut list (i.e. current index - 1).\n" +
					"- Defined Index: Changes to a defined shortcut list.", "")]
		public ShortcutListChange change = ShortcutListChange.Next;
			
		[EditorHelp("Loop", "Changing the list index will loop, i.e. going to the previous list from index 0 " +
				    "will go to the highest index, going to the next list from the highest index will go to index 0.", "")]
        [EditorElseCondition]
        [EditorEndCondition]
		public bool loop = false;
		
	 	public override void Execute(Schematic schematic)
		{
            var combatants = usedObject.GetCombatants(schematic);
            for (int i = 0; i < combatants.Count; i++)
            {
                if (combatants[i] == null)
                {
                    continue;
                }
                // The three branches differ only in the call. Next passes +1 and Previous passes
                // −1 to ChangeList, and Defined Index passes an absolute value to SetList.
                if (change == ShortcutListChange.Next)
                {
                    if (isGroupShortcut)
                    {
                        combatants[i].Group.Shortcuts.ChangeList(1, loop);
                    }
                    else
                    {
                        combatants[i].Shortcuts.ChangeList(1, loop);
                    }
                }
                else if (ShortcutListChange.Previous == change)
                {
                    if (isGroupShortcut)
                    {
                        combatants[i].Group.Shortcuts.ChangeList(-1, loop);
                    }
                    else
                    {
                        combatants[i].Shortcuts.ChangeList(-1, loop);
                    }
                }
                else if (ShortcutListChange.DefinedIndex == change)
                {
                    if (isGroupShortcut)
                    {
                        // index.GetValue is evaluated again for every combatant. A value that
                        // changes during the loop can therefore give different combatants
                        // different lists.
                        combatants[i].Group.Shortcuts.SetList((int)index.GetValue(schematic));
                    }
                    else
                    {
                        combatants[i].Shortcuts.SetList((int)index.GetValue(schematic));
                    }
                }
            }
			schematic.NodeFinished(this.next);
		}
	
	 	public override string GetNodeDetails()
		{
			// Gives, for example, "Player (Group): Next", or the index value's text when Defined
			// Index is selected.
			return this.usedObject.ToString() + (isGroupShortcut ? " (Group)" : "") + ": " + (
				ShortcutListChange.DefinedIndex == this.change ? this.index.ToString() : this.change.ToString());
		}
	}
}
