using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using static VeldaRia.Makinom.Maki;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
	/// Schematic node for checking a combatant's input ID.
	/// </summary>
	[EditorHelp("Check Combatant Input ID", "Checks the input ID of a combatant or a combatant's group.\n" +
        "If the check is true, 'Success' will be executed next, otherwise 'Failed'.", "")]
    [NodeInfo("Combatant/Combatant", "Check/Combatant", "Input", "Check/Input")]
	public class CheckInputIDNode : BaseSchematicCheckNode
	{
        /// <summary>
        /// The value check.
        /// </summary>
		[EditorHelp("Check Type", "Checks if the input ID is equal, not equal, less or greater than a defined value.\n" +
			"Range inclusive checks if the input ID is between two defined values, including the values.\n" +
			"Range exclusive checks if the input ID is between two defined values, excluding the values.\n" +
			"Approximately checks if the input ID is similar to the defined value.", "")]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		/// <summary>
		/// The combatant.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// The group flag.
		/// </summary>
		[EditorHelp("Check Group Input ID", "Check the input ID of the combatant's group instead of the individual combatant.")]
		public bool checkGroup = false;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CheckInputIDNode"/> class.
		/// </summary>
		public CheckInputIDNode()
		{
		}
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
        {
            bool success = false;
			// Succeeds if any combatant passes the check; an empty selection goes to Failed.
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
			for(int i = 0; i < combatants.Count; i++)
			{
				// The group ID is checked as stored on the group, not the value the combatant
				// falls back to.
				if(combatants[i] != null && this.check.Check((this.checkGroup ? combatants[i].Group.InputID : combatants[i].InputID), schematic))
				{
					// The first match is enough; remaining combatants are not checked.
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
			return this.usedObject.ToString() + (this.checkGroup ? " Group: " : ": ") + this.check.ToString(); 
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
