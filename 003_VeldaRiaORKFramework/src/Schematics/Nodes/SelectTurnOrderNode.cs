using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Select turn order node.
	/// </summary>
	[EditorHelp("Select Turn Order",
		"Uses a turn based battle's turn order (combatants) to change selected data.\n" +
		"The combatants are stored into selected data in the order of the current turn order.\n" +
		"Please note that this is only available in running 'Turn Based' battles.", "")]
	[NodeInfo("Value/Selected Data", "Combatant/Combatant", "Battle/Battle")]
	public class SelectTurnOrderNode : BaseSchematicNode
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
		/// Preview flag.
		/// </summary>
		[EditorHelp("Allow Preview", 
			"Takes preview values into account when getting the turn order.", "")]
		[EditorFoldout("Turn Order Settings", "Define what part of the turn order will be used.", "")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public bool allowPreview = false;
		
		/// <summary>
		/// Invert group settings.
		/// </summary>
		[EditorHelp("Invert Order", 
			"Invert the order of the combatants.\n" +
			"The last combatant will be first, the first will be last.\n" +
			"If disabled, the combatants will be used in normal order.", "")]
		public bool invertGroup = false;

		/// <summary>
		/// The add prepared combatant state.
		/// </summary>
		[EditorHelp("Add Selecting Combatant", 
			"Add the combatant currently selecting actions.\n" +
			"The selecting combatant will be the first in the list.", "")]
		public bool addSelectingCombatant = true;

		/// <summary>
		/// The add finished combatant state.
		/// </summary>
		[EditorHelp("Add Finished Combatants", 
			"Add combatants that already finished selecting actions.\n" +
			"They'll be added at the start of the list (before the selecting combatant) " +
			"in the order they performed their turns.\n" +
			"Please note that this isn't use in 'Multi Turns' battles.", "")]
		public bool addFinishedCombatants = false;
		
		/// <summary>
		/// The start offset.
		/// </summary>
		[EditorHelp("Start Index Offset", 
			"Define which combatant will be the first in the list.\n" +
			"You can use this settings to skip a defined quantity of combatants at the start of the list.", "")]
		[EditorLimit(0, false)]
		public int startOffset = 0;
		
		/// <summary>
		/// The limit the turn order combatant list.
		/// </summary>
		[EditorHelp("Limit List Length",
			"Limit the quantity of combatants in the turn order list.\n" +
			"If disabled, all combatants in the turn order will be used.\n" +
			"When using 'Multi Turns', the unlimited list will be as long as needed " +
			"to include each combatant at least once.", "")]
		public bool limitTurnOrder = false;
		
		/// <summary>
		/// The quantity of combatants in the turn order.
		/// </summary>
		[EditorHelp("Maximum Length", 
			"The maximum combatants in the turn order list.\n" +
			"When using 'Multi Turns', the list will be filled up to this quantity.", "")]
		[EditorEndFoldout]
		[EditorIndent]
		[EditorCondition("limitTurnOrder", true)]
		[EditorEndCondition(2)]
		[EditorLimit(1, false)]
		public int turnOrderLimit = 10;
		#endregion
		
		/// <summary>
		/// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.Schematics.Nodes.SelectTurnOrderNode"/> class.
		/// </summary>
		public SelectTurnOrderNode()
		{
		}

		/// <summary>
		/// Execute the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Outside a running turn based battle nothing is changed and the node still continues
			// on next, with no failed path.
			if (this.dataChange.IsClear)
			{
				this.dataChange.Change(null, schematic, true);
			}
			else if (ORK.Battle.IsTurnBased() && ORK.Battle.IsBattleRunning())
			{
				// The limit passed on includes the offset, so enough entries remain after
				// skipping. For example, offset 2 and limit 10 request 12 combatants, and 10
				// remain after the first 2 are removed. -1 requests an unlimited list.
				List<Combatant> order = ORK.Battle.System.settings.GetTurnOrder(
					this.addSelectingCombatant, this.addFinishedCombatants,
					(this.limitTurnOrder ? this.startOffset + this.turnOrderLimit : 
						-1),
					this.allowPreview);
				if (this.startOffset > 0)
				{
					// An offset of at least the list length empties the list instead of calling
					// RemoveRange with an out-of-range count.
					if (this.startOffset < order.Count)
					{
						order.RemoveRange(0, this.startOffset);
					}
					else
					{
						order.Clear();
					}
				}
				// Inverting happens after the offset is removed, so the offset always skips from
				// the front of the turn order and never from the end.
				if (this.invertGroup)
				{
					order.Reverse();
				}
				// change data
				this.dataChange.Change(order, schematic, true);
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
			return this.dataChange.ToString();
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
				return Maki.EditorSettings.valueNodeColor;
			}
		}
		#endregion
	}
}
