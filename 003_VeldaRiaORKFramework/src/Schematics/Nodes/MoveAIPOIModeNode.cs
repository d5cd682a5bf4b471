/*
 * Sets or clears the point of interest on the move AI of each selected combatant. Unless clearing,
 * it looks for a PointOfInterest component on the selected objects within the chosen component
 * scope. It passes that component, or null when clearing, to each combatant's move AI. When the
 * lookup finds nothing and clear is off, no combatant is changed. The node always continues with
 * its next node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
    /// Schematic node that changes the point of interest of a move AI.
    /// </summary>
	[EditorHelp("Move AI POI", "Changes the point of interest of a combatant's move AI.")]
	[NodeInfo("Movement/Move AI")]
	public class MoveAIPOIModeNode : BaseSchematicNode
	{
		[EditorHelp("Clear", "Remove the current point of interest.")]
		[EditorSeparator]
		[EditorTitleLabel("Point Of Interest")]
		public bool clear = false;
		[EditorCondition("clear", false)]
		[EditorEndCondition]
		public SchematicObjectSelection pointOfInterest = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of the component that will be used:\n- In Object: A component attached to the game object.\n- In Children: A component attached to the game object or any child object.\n- In Parent: A component attached to the game object or any parent object.\n- From Root: A component attached to the game object's root or any child object (from the root).")]
		public ComponentScopeSingle componentScope = ComponentScopeSingle.InObject;

		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Schematics.Nodes.MoveAIPOIModeNode"/> class.
		/// </summary>
		public MoveAIPOIModeNode()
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
			// When clear is set, the selection is never queried and poi stays null, which is what
			// SetPointOfInterest receives to remove the current point.
			PointOfInterest poi = this.clear ? null : 
				ComponentHelper.Get<PointOfInterest>(this.pointOfInterest.GetObjects(schematic), this.componentScope);

			// This guard keeps a failed lookup from wiping an existing point of interest; only an
			// explicit clear passes null on.
			if (this.clear == true || poi != null)
			{
				List<Combatant> combatant = this.usedObject.GetCombatants(schematic);
				int u;
				for (u = 0; u < combatant.Count; ++u)
				{
					// Null entries and combatants without a move AI are skipped without any
					// message.
					if (combatant[u] != null && combatant[u].Object.MoveAI != null)
					{
						combatant[u].Object.MoveAI.SetPointOfInterest(poi);
					}
				}
			}
			// There is no fail path, so the schematic continues the same way whether any combatant
			// was changed or not.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Get the node details.
		/// </summary>
		/// <returns>Node details.</returns>
		public override string GetNodeDetails()
		{
			// Shows the combatant selection followed by either "Clear" or the point of interest
			// selection, matching the branch Execute takes.
			return this.usedObject.ToString() + (this.clear == true ? ": Clear" : ": " + this.pointOfInterest.ToString());
		}
	}
}
