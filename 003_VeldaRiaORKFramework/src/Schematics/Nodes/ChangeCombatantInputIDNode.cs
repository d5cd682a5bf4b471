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
	/// Schematic node for changing a combatant's input ID.
	/// </summary>
	[EditorHelp("Change Combatant Input ID", "Changes the input ID of a combatant or a combatant's group.\n" +
        "Input IDs are used to define which inputs are used in an input key.\n" +
        "The combatant/group's input ID is e.g. used in menu screens and battle menus the combatant is the user of, or schematics animating actions of a combatant.", "")]
    [NodeInfo("Combatant/Combatant", "Input")]
	public class ChangeCombatantInputIDNode : BaseSchematicNode
	{
        /// <summary>
        /// The reset flag.
        /// </summary>
        [EditorHelp("Reset", "Reset the input ID.\n" +
            "When setting the combatant's input ID, resetting will use the group's input ID if set, otherwise the global input ID.\n" +
            "When setting the group's input ID, resetting will use the global input ID.")]
		public bool reset = false;

		/// <summary>
		/// The input ID.
		/// </summary>
		[EditorCondition("reset", false)]
		[EditorEndCondition]
		public SchematicInputID inputID = new SchematicInputID();

		/// <summary>
		/// The object to change.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// The group flag.
		/// </summary>
		[EditorHelp("Set Group Input ID", "Set the input ID of the combatant's group instead of the individual combatant.\n" +
			"Any combatant that previously had their individual input ID changed will keep their set input ID (unless it was reset).")]
		public bool setGroup = false;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ChangeCombatantInputIDNode"/> class.
		/// </summary>
		public ChangeCombatantInputIDNode()
		{
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// -1 marks a reset, so the combatant falls back to the group ID and the group to the
			// global ID.
			int inputID = this.reset ? -1 : this.inputID.GetInputID(schematic);

			List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
			if(this.setGroup)
			{
				// Tracks groups already changed so combatants sharing a group set its ID only
				// once.
				HashSet<Group> groups = new HashSet<Group>();
				for(int i = 0; i < combatants.Count; i++)
				{
					if(combatants[i] != null && !groups.Contains(combatants[i].Group))
					{
						// Combatants with their own input ID keep it; only the group value
						// changes.
						combatants[i].Group.InputID = inputID;
						groups.Add(combatants[i].Group);
					}
				}
			}
			else
			{
				for(int i = 0; i < combatants.Count; i++)
				{
					if(combatants[i] != null)
					{
						// Each non-null combatant gets its own input ID, which wins over the
						// group's.
						combatants[i].InputID = inputID;
					}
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
			return this.usedObject.ToString() + (this.setGroup ? " Group: " : ": ") + (this.reset ? "Reset" : this.inputID.ToString()); 
		}

		/// <summary>
		/// Gets the editor color used by this node.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor
		{
			get
			{
				// Uses the input node colour so the node groups visually with other input nodes.
				return Maki.EditorSettings.inputNodeColor;
			}
		}
	}
}
