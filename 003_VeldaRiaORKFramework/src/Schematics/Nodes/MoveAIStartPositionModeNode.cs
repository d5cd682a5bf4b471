/*
 * Sets the move AI start position of each selected combatant. The new position is either the
 * combatant's current game object position or a Vector3 value taken from the schematic. Null
 * entries and combatants without a move AI are skipped. The node always continues with its next
 * node.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
    /// Schematic node that changes the start position of a move AI.
    /// </summary>
	[EditorHelp("Move AI Start Position", "Changes the start position of a combatant's move AI.\nThis can influence range checks of the move AI, e.g. the hunting range.")]
	[NodeInfo("Movement/Move AI")]
	public class MoveAIStartPositionModeNode : BaseSchematicNode
	{
		[EditorHelp("Use Current Position", "Use the current position of the combatant.")]
		[EditorSeparator]
		[EditorTitleLabel("Position Setting")]
		public bool useCurrentPosition = true;
        /// <summary>
        /// Only read when useCurrentPosition is false.
        /// </summary>
        [EditorCondition("useCurrentPosition", false)]
        [EditorEndCondition]
        [EditorAutoInit]
        public Vector3Value<SchematicObjectSelection> position;

        [EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		/// <summary>
		/// Initializes a new instance of the <see cref="Schematics.Nodes.MoveAIStartPositionModeNode"/> class.
		/// </summary>
		public MoveAIStartPositionModeNode()
			: base()
		{
			this.executeOnStop = true;
		}

		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic object.</param>
		public override void Execute(Schematic schematic)
		{
			List<Combatant> combatant = this.usedObject.GetCombatants(schematic);
			int u;
			for (u = 0; u < combatant.Count; ++u)
			{
                if (combatant[u] != null && combatant[u].Object.MoveAI != null)
                {
                    if (this.useCurrentPosition == true)
				    {
				        // Takes the position at the moment the node runs. GameObject is read
				        // without a null check, so a selected combatant with a move AI is expected
				        // to have a spawned game object.
				        combatant[u].Object.MoveAI.startPosition = combatant[u].GameObject.transform.position;
                    }
				    else
				    {
				        // GetValue is called once for each combatant inside the loop rather than
				        // once before it, so a value that depends on schematic state is read again
				        // for each one.
				        combatant[u].Object.MoveAI.startPosition = this.position.GetValue(schematic);
				    }
                }
            }
			// The node finishes the same way whether any start position was changed or not.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Get the node details.
		/// </summary>
		/// <returns>Node details.</returns>
		public override string GetNodeDetails()
		{
			// Shows "Current Position" or the configured position value, matching the branch
			// Execute takes.
			return this.usedObject.ToString() + (this.useCurrentPosition == true ? ": Current Position" : ": " + this.position.ToString());
		}
	}
}
