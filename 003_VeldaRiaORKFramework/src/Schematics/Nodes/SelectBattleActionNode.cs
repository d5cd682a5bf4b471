/*
 * Reads one battle action from each combatant picked by the object selection and stores the result
 * as selected data. For each combatant it takes the current action if that is allowed and present.
 * Otherwise it takes the combatant's next action, and if there is none, the AI's next queued
 * action. A single found action is stored as a single object, and several are stored as a list.
 * Clear mode empties the selected data instead, and the node then continues on the success branch
 * or the failed branch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Select combatant action node.
	/// </summary>
	[EditorHelp("Select Combatant Action",
		"Use the current or next (single) battle action of a combatant as selected data.\n" +
		"If an action was found/stored, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Battle/Action", "Value/Selected Data")]
	public class SelectBattleActionNode : BaseSchematicCheckNode
	{
		#region Fields
		/// <summary>
		/// The data change.
		/// </summary>
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange =
			new SelectedDataChange<SchematicObjectSelection>("action", 
				SelectedDataOriginType.Default);
		
		/// <summary>
		/// The use current action flag.
		/// </summary>
		[EditorHelp("Use Current Action", 
			"Use the combatant's current action.\n" +
			"Current action is checked before next action - only one will be used.")]
		[EditorSeparator]
		[EditorTitleLabel("Action Settings")]
		public bool useCurrentAction = true;
		
		/// <summary>
		/// The use next action flag.
		/// </summary>
		[EditorHelp("Use Next Action", 
			"Use the combatant's next action.\n" +
			"This can come from actions added as 'Next Action' of the combatant " +
			"or queued from battle AI.\n\n" +
			"This doesn't include actions already scheduled with the battle system " +
			"(i.e. selected by the combatant).\n" +
			"Current action is checked before next action - only one will be used.")]
		public bool useNextAction = true;
		
		/// <summary>
		/// The combatant to use.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = 
			new SchematicObjectSelection();
		#endregion
		
		/// <summary>
		/// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.Schematics.Nodes.SelectBattleActionNode"/> class.
		/// </summary>
		public SelectBattleActionNode()
		{
		}

		/// <summary>
		/// Execute the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Stays false unless the data is cleared or at least one action is found, which sends
			// execution to the failed branch below.
			bool success = false;
			// setting nothing
			if (ListChangeType.Clear == this.dataChange.changeType)
			{
				success = true;
				// Clear mode ignores the combatants and both action flags; passing null makes the
				// data change clear the selected data.
				this.dataChange.Change(null, schematic, true);
			}
			else
			{
				var objs = new List<BaseAction>();
				// get combatants
				var combatants = ObjectSelectionExtensions.GetCombatants(this.usedObject, schematic);
				for (var i = 0; i < combatants.Count; i++)
				{
					// Null entries from the selection are skipped, so they add nothing and don't
					// cause a failure by themselves.
					if (null != combatants[i])
					{
						// At most one action is collected per combatant: the current action wins,
						// and the next action is only looked for when current is disabled or null.
						BaseAction action = null;
						if (this.useCurrentAction &&
							null != combatants[i].Actions.Current)
						{
							action = combatants[i].Actions.Current;
						}
						if (null == action && this.useNextAction)
						{
							// Example: with both flags on and no current action, GetNextAction is
							// tried first, and the AI queue is only peeked if that also returns
							// null.
							action = combatants[i].Actions.GetNextAction();
							if (null == action)
							{
								action = combatants[i].AI.PeekNextQueuedAction();
							}
						}
						if (null != action)
						{
							objs.Add(action);
						}
					}
				}
				// Example: two combatants with actions store a list of two, one stores the action
				// itself, and none leaves the selected data unchanged and success false.
				if (1 == objs.Count)
				{
					success = true;
					this.dataChange.Change(objs[0], schematic, true);
				}
				else if (0 < objs.Count)
				{
					success = true;
					this.dataChange.Change(objs, schematic, true);
				}
			}
			// execute next node
			if (success)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// Shows the data change followed by the combatant selection.
			return this.dataChange + ": " + this.usedObject;
		}
	}
}
