using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
    /// Schematic node for creating combatant instances.
    /// </summary>
    [EditorHelp("Create Combatant", "Creates a new combatant instance and stores it in selected data.", "")]
    [NodeInfo("Combatant/Combatant", "Value/Selected Data")]
    public class CreateCombatantNode : BaseSchematicNode
    {
        /// <summary>
        /// The data settings.
        /// </summary>
        [EditorFoldout("Selected Data Settings", "Define which selected data will be changed.")]
        [EditorEndFoldout]
        public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();

        /// <summary>
        /// The battle system.
        /// </summary>
        [EditorSeparator()]
        [EditorTitleLabel("Combatant Settings")]
        [EditorCondition("dataChange.changeType", ListChangeType.Clear)]
        [EditorElseCondition]
        public BattleSystemSelection battleSystem = new BattleSystemSelection();

        /// <summary>
        /// The combatant settings.
        /// </summary>
        [EditorSeparator()]
        [EditorEndCondition]
        public BattleCombatant combatantSetting = new BattleCombatant();

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateCombatantNode"/> class.
        /// </summary>
        public CreateCombatantNode()
        {
        }

        /// <summary>
        /// Execute the node.
        /// </summary>
        /// <param name="schematic">The schematic.</param>
        public override void Execute(Schematic schematic)
        {
            // A clear change needs no new combatants, so the selected data is cleared with null
            // and nothing is created.
            if(ListChangeType.Clear == this.dataChange.changeType)
            {
                this.dataChange.Change(null, schematic, true);
            }
            else if(ORK.Access.Combatant.HasSpawnCreationAuthority)
            {
                // Without a player the group is created at the world origin.
                GameObject player = ORK.Game.GetPlayer();
                Group group = this.combatantSetting.GetGroup(true,
                    player != null ? player.transform.position : Vector3.zero);
                // No group when no combatant was created.
                if (group != null)
                {
                    // The battle system is set on the group before its members are stored.
                    group.BattleSystem = this.battleSystem.GetBattleSystem();
                    System.Collections.Generic.List<Combatant> newCombatants = new System.Collections.Generic.List<Combatant>();
                    // All members of the new group are collected, so a group setting with several
                    // members stores all of them.
                    group.GetMembers(MenuCombatantScope.Group, ref newCombatants);
                    // The created combatants are only stored in selected data, not registered; a
                    // Register Combatant node is needed for that.
                    this.dataChange.Change(newCombatants, schematic, true);
                }
            }

            // Always continues with next, even when nothing was created.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets the node's details.
        /// </summary>
        /// <returns>The node's details.</returns>
        public override string GetNodeDetails()
        {
            return this.dataChange.ToString() + ": " + this.combatantSetting.ToString();
        }
    }
}
