/*
 * Saves, loads or clears the grid cell record that each selected combatant keeps, then always
 * continues through 'next'. Save writes the combatant's current cell, Load hands the combatant to
 * its stored record to restore, and Clear drops the record.
 */
using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Store Combatant Cell", "The combatant's current cell coordinate and direction will be stored, loaded or removes the stored cell data.\n" +
                                        "The cell's data is stored per combatant (also saved with save games), use it to remember the combatant's cell between battles.\n" +
                                        "Loading the stored cell data will place or spawn the combatant on that cell, if possible (i.e. cell is empty and not a blocked).", "")]
    [NodeInfo("Battle/Grid Cell")]
    public class StoreCombatantCellNode : BaseSchematicNode
    {
        [EditorHelp("Store Type", "Select if the data is stored, loaded or cleared:\n" +
                                  "- Save: Stores the combatant's current cell.\n" +
                                  "- Load: Loads the combatant's stored cell (places/spawns the combatant on the cell).\n" +
                                  "- Clear: Removes the stored cell data.", "")]
        public DataStoreType type = DataStoreType.Save;
        [EditorSeparator]
        [EditorTitleLabel("Combatant")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public StoreCombatantCellNode()
            : base()
        {
        }

        public override void Execute(Schematic schematic)
        {
            // Clear acts only on combatants with a stored cell. Save and Load share the second
            // loop.
            if (DataStoreType.Clear == type)
            {
                var list = usedObject.GetCombatants(schematic);
                for (int i = 0; i < list.Count; i++)
                {
                    // The HasStoredCell guard avoids clearing a combatant that has nothing stored.
                    if (list[i] != null && list[i].Grid.HasStoredCell)
                    {
                        list[i].Grid.Stored.Clear();
                    }
                }
            }
            else
            {
                var list = usedObject.GetCombatants(schematic);
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        // Save and Load run for every non-null combatant; Load does not check
                        // HasStoredCell here. Any other type value does nothing inside this loop.
                        if (type == DataStoreType.Save)
                        {
                            list[i].Grid.Stored.Store(list[i]);
                        }
                        else if (DataStoreType.Load == type)
                        {
                            list[i].Grid.Stored.Restore(list[i]);
                        }
                    }
                }
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject + ": " + type;
        }
    }
}
