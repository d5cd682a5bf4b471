/*
 * Changes the target lists of battle actions, taken either from selected data or from the action
 * that runs the schematic, as picked by useSelectedData. For each non-null action, changeType
 * decides the edit: Clear empties the list, Set empties it and then adds the combatants from
 * targetObject, Add appends them, and Remove takes them out. After every edit the action's
 * FireTargetsChanged is called, and the schematic always moves on to the next node, even when no
 * action was found.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{

	/// <summary>
	/// Change action targets node.
	/// 
	/// This is the change action targets node.
	/// </summary>
	[EditorHelp("Change Action Targets", 
	            "A combatant is added or removed as a target of the action, or all targets can be removed.\n" +
	            "The schematic must be started by a battle action, or actions stored in selected data " +
	            "can be used.", "")]
	[NodeInfo("Battle/Action")]
	public class AddTargetToActionNode : BaseSchematicNode
	{
		/// <summary>
		/// If battle actions in selected data are used.
		/// </summary>
		[EditorHelp("Use Selected Data", 
		            "Use battle actions stored in selected data.\n" +
		            "If disabled, uses the action this schematic animates.", "")]
		[EditorSeparator]
		public bool useSelectedData = false;
		/// <summary>
		/// The battle action selected data.
		/// </summary>
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		/// <summary>
		/// The combatants to add or remove.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Target Object")]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection targetObject;
		/// <summary>
		/// The target change type.
		/// </summary>
		[EditorHelp("Change Type", 
		            "Select how the targets will be changed:\n" +
		            "- Add: A combatant will be added as a target.\n" +
		            "- Remove: A combatant will be removed as a target.\n" +
		            "- Clear: All targets will be removed.\n" +
		            "- Set: A combatant will be set as a target, removing previous targets.", "")]
		public ListChangeType changeType = ListChangeType.Add;
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (this.useSelectedData)
			{
				var list = this.selectedData.GetSelectedData<BaseAction>(schematic, ORKSelectedDataHelper.GetBattleActions);
				for (int i = 0; i < list.Count; i++)
				{
					// Null entries in the selected data result are skipped rather than ending the
					// loop.
					if (list[i] != null)
					{
						if (ListChangeType.Clear == this.changeType)
						{
							list[i].target.Clear();
						}
						else
						{
							// Set is a Clear followed by an Add: with targets A and B and a
							// selection of C, Set leaves only C, while Add gives A, B and C.
							if (ListChangeType.Set == changeType)
							{
								list[i].target.Clear();
							}
							// Fetched inside the loop, so the target selection is evaluated again
							// for each selected action.
							var target = this.targetObject.GetCombatants(schematic);
							for (int j = 0; j < target.Count; j++)
							{
								if (this.changeType == ListChangeType.Add || ListChangeType.Set == changeType)
								{
									list[i].target.Add(target[j]);
								}
								else if (ListChangeType.Remove == changeType)
								{
									list[i].target.Remove(target[j]);
								}
							}
						}
						// Called for Clear too, and also when the selection held no combatants, so
						// the event follows every run of this node on a non-null action.
						list[i].FireTargetsChanged();
					}
				}
			}
			else
			{
				var action = schematic.GetBattleAction();
				// Without a schematic action, nothing is changed and no event is fired, but the
				// node still finishes below.
				if (action != null)
				{
					if (ListChangeType.Clear == this.changeType)
					{
						action.target.Clear();
					}
					else
					{
						if (ListChangeType.Set == changeType)
						{
							action.target.Clear();
						}
						var target = this.targetObject.GetCombatants(schematic);
						for (int j = 0; j < target.Count; j++)
						{
							if (this.changeType == ListChangeType.Add || ListChangeType.Set == changeType)
							{
								action.target.Add(target[j]);
							}
							else if (ListChangeType.Remove == changeType)
							{
								action.target.Remove(target[j]);
							}
						}
					}
					action.FireTargetsChanged();
				}
			}
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Returns the node details.
		/// </summary>
		public override string GetNodeDetails()
		{
			// Shows the change type's enum name, such as Set, as the node's detail text.
			return this.changeType.ToString();
		}
	}
}
