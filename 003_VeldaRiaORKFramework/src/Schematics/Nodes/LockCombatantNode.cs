/*
 * Gets the combatants chosen by usedObject and locks or unlocks each one in ORK.Game.Combatants,
 * as the doLock flag decides, then passes control on to the next node. Null entries in the
 * selection are skipped. The node has no failure path, so it continues even when nothing was
 * found.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
    /// Schematic node for locking combatants.
    /// </summary>
    [EditorHelp("Lock Combatant", "Locks a registered combatant from scene-change removing.\n" +
        "Registered combatants will receive time updates and can be found by other systems (e.g. for target selection).\n" +
        "Non-player group combatants will be removed from the system upon scene changes, locking a combatant will prevent this.\n" +
        "Battles using scene changes (e.g. fighting in a different scene) automatically lock and unlock the combatants participating in battle.", "")]
    [NodeInfo("Combatant/Combatant")]
    public class LockCombatantNode : BaseSchematicNode
    {
        /// <summary>
        /// The combatant.
        /// </summary>
        [EditorTitleLabel("Combatant")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// The lock flag.
        /// </summary>
        [EditorHelp("Lock/Unlock", "If enabled, locks the combatant and prevents scene-change removing.\n" +
            "If disabled, unlocks the combatant and allows scene-change removing.")]
        [EditorSeparator()]
        public bool doLock = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="LockCombatantNode"/> class.
        /// </summary>
        public LockCombatantNode()
        {
        }

        /// <summary>
        /// Execute the node.
        /// </summary>
        /// <param name="schematic">The schematic.</param>
        public override void Execute(Schematic schematic)
        {
            // An empty selection skips the loop, and the node still finishes normally.
            List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
            for(int i = 0; i < combatants.Count; i++)
            {
                // Skipping null entries keeps one missing combatant from stopping the rest of the
                // selection.
                if(combatants[i] != null)
                {
                    // The flag applies to every combatant in this run, so one node never locks
                    // some and unlocks others. The default of false unlocks.
                    if(this.doLock)
                    {
                        ORK.Game.Combatants.Lock(combatants[i]);
                    }
                    else
                    {
                        ORK.Game.Combatants.Unlock(combatants[i]);
                    }
                }
            }

            // Reached after the whole list is processed, however many combatants were locked or
            // unlocked.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets the node's details.
        /// </summary>
        /// <returns>The node's details.</returns>
        public override string GetNodeDetails()
        {
            // bool.ToString yields "True" or "False", so a locking node shows the selection text
            // followed by ": True".
            return this.usedObject.ToString() + ": " + this.doLock.ToString();
        }
    }
}
