/*
 * Gets the combatants chosen by usedObject and, depending on the register flag, adds each one to
 * ORK.Game.Combatants or removes it, then moves on to the next node. Null entries are skipped and
 * there is no failure branch. The editor text points to pairing it with 'Create Combatant'
 * (registering afterwards) and 'Lock Combatant'.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
    /// Schematic node for registering combatants.
    /// </summary>
    [EditorHelp("Register Combatant", "Registers a combatant with ORK's system.\n" +
        "Registered combatants will receive time updates and can be found by other systems (e.g. for target selection).\n" +
        "Spawned combatants and the player group members are automatically registered.\n" +
        "E.g. use this to register a combatant created with the 'Create Combatant' node.\n" +
        "Please note that registered combatants will be removed on scene changes (except player group members and locked combatants). " +
        "To prevent this, use a 'Lock Combatant' node to lock the combatant.", "")]
    [NodeInfo("Combatant/Combatant")]
    public class RegisterCombatantNode : BaseSchematicNode
    {
        /// <summary>
        /// The combatant.
        /// </summary>
        [EditorTitleLabel("Combatant")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// The register flag.
        /// </summary>
        [EditorHelp("Register/Unregister", "If enabled, registers the combatant with the system.\n" +
            "If disabled, unregisters the combatant from the system.")]
        [EditorSeparator()]
        public bool register = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterCombatantNode"/> class.
        /// </summary>
        public RegisterCombatantNode()
        {
        }

        /// <summary>
        /// Execute the node.
        /// </summary>
        /// <param name="schematic">The schematic.</param>
        public override void Execute(Schematic schematic)
        {
            // Combatants are resolved from the schematic each time the node runs, so the same node
            // can act on different objects in different runs.
            List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
            // With an empty selection nothing is added or removed, but execution still continues.
            for(int i = 0; i < combatants.Count; i++)
            {
                // A null entry is ignored rather than passed to Add or Remove.
                if(combatants[i] != null)
                {
                    // One flag sets the direction for the whole selection. The default of false
                    // removes the combatants.
                    if(this.register)
                    {
                        // The second argument is fixed to false for every combatant this node
                        // registers.
                        ORK.Game.Combatants.Add(combatants[i], false);
                    }
                    else
                    {
                        ORK.Game.Combatants.Remove(combatants[i]);
                    }
                }
            }

            // Always continues with next after the loop, whether or not any combatant changed.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets the node's details.
        /// </summary>
        /// <returns>The node's details.</returns>
        public override string GetNodeDetails()
        {
            // Shows the selection and the flag as "True" (register) or "False" (unregister).
            return this.usedObject.ToString() + ": " + this.register.ToString();
        }
    }
}
