using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Calls the orientation selection for a combatant.<br />
	/// AI controlled combatants (e.g. enemies) will automatically select an
	/// orientation based on their AI settings.
	/// </summary>
	[EditorHelp("Grid Orientation Selection", "Calls the orientation selection for a combatant.\nAI controlled combatants (e.g. enemies) will automatically select an orientation based on their AI settings.", ""),
	 NodeInfo("Battle/Grid", "Movement/Rotation")]
	public class GridOrientationSelectionNode : BaseSchematicNode
	{
		/// <summary>
		/// The combatant to choose an orientation for.
		/// </summary>
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection	combatantObject = new SchematicObjectSelection();
		
		
		/// <summary>
		/// Creates the node.
		/// </summary>
		public GridOrientationSelectionNode()
		{
		}
		
		/// <summary>
		/// Executes the node based on schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Nothing to orient finishes the node at once; otherwise the runtime node finishes it
			// when the last combatant is done.
			var list = this.combatantObject.GetCombatants(schematic);
			
			if (list.Count > 0)
			{
				// The runtime node is not stored; the callback passed to each combatant keeps it
				// alive until the list is done.
				new Runtime(this, schematic, list);
			}
			else
			{
				schematic.NodeFinished(this.next);
			}
		}
		
		/// <summary>
		/// Gets the details of the node (for debugging).
		/// </summary>
		/// <returns>Name of the node, that shows the details.</returns>
		public override string GetNodeDetails()
		{
			return this.combatantObject.ToString();
		}
		
		/// <summary>
		/// Runtime node.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<GridOrientationSelectionNode>
		{
			/// <summary>
			/// Combatants handled one after another, each only after the previous one's orientation
			/// selection has ended.
			/// </summary>
			private List<Combatant> list;
			private int index = 0;
			
			/// <summary>
			/// Creates the runtime node.
			/// </summary>
			/// <param name="settings">The node's settings.</param>
			/// <param name="schematic">The schematic.</param>
			/// <param name="list">The list of combatants.</param>
			public Runtime(GridOrientationSelectionNode settings, Schematic schematic, List<Combatant> list) : base(settings, schematic)
			{
				this.list = list;

				// The first combatant is started here; each following one starts from the
				// completion callback.
				this.RotateNext();
			}
			
			/// <summary>
			/// Starts the rotation of the next combatant or finishes the node.
			/// </summary>
			public void RotateNext()
			{
				// This recurses through the list: each finished selection calls RotateNext again,
				// until the index passes the end.
				if (this.index < this.list.Count)
				{
					if (this.list[this.index] != null)
					{
						// The index is moved on before the call, so a callback that fires at once
						// already sees the next combatant.
						this.list[this.index++].Battle.ChooseGridOrientation(this.RotateNext, true);
					}
					else
					{
						// Null entries are skipped without waiting; many null entries in a row
						// recurse once for each.
						++this.index;
						
						this.RotateNext();
					}
				}
				else if (this.schematic != null)
				{
					this.schematic.NodeFinished(this.settings.next);
				}
			}
		}
	}
}
