using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
	/// Schematic node for changing a combatant's passive state.
	/// </summary>
	[EditorHelp("Change Combatant Passive State", "Changes the passive state of a combatant.\n" +
        "Passive combatants are not part of the battle order, i.e. they don't use any actions but can still be targeted.", "")]
    [NodeInfo("Combatant/Combatant")]
	public class ChangeCombatantPassiveStateNode : BaseSchematicNode
	{
        /// <summary>
        /// The combatant.
        /// </summary>
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// The passive state.
        /// </summary>
		[EditorHelp("Is Passive", "The combatant will be passive and not part of the battle order, i.e. not use any actions but can still be targeted.\n" +
            "E.g. use this for creating destructable objects like crates.\n" +
            "Please note that a passive combatant's turns don't increase, i.e. turn-based status effects will not have any effect on them.")]
		[EditorSeparator()]
		public bool isPassive = false;

        /// <summary>
        /// The must defeat flag.
        /// </summary>
		[EditorIndent()]
		[EditorHelp("Must Defeat", "The passive combatant has to be defeated for a battle to end.")]
		[EditorCondition("isPassive", true)]
		[EditorEndCondition]
		public bool mustDefeat = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangeCombatantPassiveStateNode"/> class.
		/// </summary>
		public ChangeCombatantPassiveStateNode()
		{
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
            // Every non-null combatant of the selection is changed.
            List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
            for(int i = 0; i < combatants.Count; i++)
            {
                if(combatants[i] != null)
                {
                    // mustDefeat is passed even when isPassive is false; the editor only hides it
                    // in that case.
                    combatants[i].SetPassive(this.isPassive, this.mustDefeat);
                }
            }

			// Always continues with next.
			schematic.NodeFinished(next);
		}
		
		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>The node's details.</returns>
		public override string GetNodeDetails()
		{
			// Must Defeat is only shown for passive combatants, matching the editor condition.
			return this.usedObject.ToString() + ": " + (this.isPassive
				? (this.mustDefeat ? "Passive (Defeat)" : "Passive")
				: "Active"); 
		}
	}
}
