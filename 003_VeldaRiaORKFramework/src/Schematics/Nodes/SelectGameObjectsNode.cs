using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Select game objects node.
	/// Get battle spot game objects of combatants.
	/// </summary>
	[EditorHelp("Select Combatant Battle Spot",
		"Uses a combatant's battle spot (game object) to change selected data.", "")]
	[NodeInfo("Value/Selected Data", "Combatant/Combatant")]
	public class SelectGameObjectsNode : BaseSchematicNode
	{
		#region Fields
		/// <summary>
		/// The data change.
		/// </summary>
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = 
			new SelectedDataChange<SchematicObjectSelection>();

		/// <summary>
		/// The combatant to use.
		/// </summary>
		[EditorFoldout("Combatant Settings", 
			"Define which combatant will be used.", "")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public SchematicObjectSelection usedObject = 
			new SchematicObjectSelection();
		
		/// <summary>
		/// Add combatant is there's no battle spot.
		/// </summary>
		[EditorHelp("No Spot Add Combatant", 
			"Add the combatant if no battle spot is available.")]
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorEndCondition]
		public bool noSpotAddCombatant = false;
		#endregion
		
		/// <summary>
		/// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.Schematics.Nodes.SelectGameObjectsNode"/> class.
		/// </summary>
		public SelectGameObjectsNode()
		{
		}

		/// <summary>
		/// Execute the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Clearing never reads the combatant selection; the node always continues on its
			// single next output.
			if (this.dataChange.IsClear)
			{
				this.dataChange.Change(null, schematic, true);
			}
			else
			{
				var objs = new List<GameObject>();
				// get combatants
				var combatants = ObjectSelectionExtensions.GetCombatants(this.usedObject, schematic);
				for (var i = 0; i < combatants.Count; i++)
				{
					// Null spots are skipped, and a spot already in the list is skipped, so
					// combatants sharing one spot give only one entry.
					if (null != combatants[i] && null != combatants[i].Object.BattleSpot && 
					    !objs.Contains(combatants[i].Object.BattleSpot))
					{
						// A battle spot equal to the combatant's own game object counts as having
						// no spot; it is only added when noSpotAddCombatant is set.
						if (this.noSpotAddCombatant ||
						    combatants[i].GameObject != combatants[i].Object.BattleSpot)
						{
							objs.Add(combatants[i].Object.BattleSpot);
						}
					}
				}
				this.dataChange.Change(objs, schematic, true);
				// The list is returned to the pool after the change, so the change must have taken
				// what it needs from it before this line.
				Maki.Pooling.GameObjectLists.Add(objs);
			}
			// execute next node
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			if (this.dataChange.IsClear) return this.dataChange.ToString();
			return this.dataChange + ": " + this.usedObject;
		}
		#region Internal
		/// <summary>
		/// Gets the color of the editor.
		/// </summary>
		/// <value>The color of the editor.</value>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
		#endregion
	}
}
