using System.Collections.Generic;

using VeldaRia.Makinom;
using static VeldaRia.Makinom.Maki;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
	/// Schematic node for checking if a combatant's input ID is set.
	/// </summary>
	[EditorHelp("Is Combatant Input ID Set", "Checks if the input ID of a combatant or a combatant's group is set.\n" +
		"If the check is true, 'Success' will be executed next, otherwise 'Failed'.", "")]
    [NodeInfo("Combatant/Combatant", "Check/Combatant", "Input", "Check/Input")]
	public class IsCombatantInputIDSetNode : BaseSchematicCheckNode
	{
        /// <summary>
        /// The combatant to check.
        /// </summary>
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// The group flag.
        /// </summary>
        [EditorHelp("Check Group Input ID", "Check the input ID of the combatant's group instead of the individual combatant.")]
		public bool checkGroup = false;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="IsCombatantInputIDSetNode"/> class.
		/// </summary>
		public IsCombatantInputIDSetNode()
		{
		}
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
            bool success = false;
			// Succeeds if any combatant, or its group when checkGroup is set, has an input ID set;
			// an empty selection goes to Failed.
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
			for(int i = 0; i < combatants.Count; i++)
			{
				// The group check looks at the group's own setting, ignoring the combatant's
				// individual ID.
				if(combatants[i] != null && (this.checkGroup ? combatants[i].Group.IsInputIDSet() : combatants[i].IsInputIDSet()))
				{
					success = true;
					break;
				}
			}

			if(success)
			{
				// Exactly one of the two outputs is taken.
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>The node's details.</returns>
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString() + (this.checkGroup ? " Group" : ""); 
		}

		/// <summary>
		/// Gets the editor color used by this node.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor
		{
			get
			{
				// Uses the input node colour to match the other input nodes.
				return Maki.EditorSettings.inputNodeColor;
			}
		}
	}
}
