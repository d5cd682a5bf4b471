using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Removes battle actions node.
	/// 
	/// This is the remove battle actions node.
	/// </summary>
	[EditorHelp("Remove Battle Actions", 
	            "Removes battle actions that are scheduled with the system but not yet " +
	            "performing or casting.\n" +
	            "Removes either all actions, the actions of a defined combatant or actions stored in selected data.", "")]
	[NodeInfo("Battle/Action")]
	public class RemoveBattleActionsNode : BaseSchematicNode
	{
		/// <summary>
		/// The node type.
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// The numeric order matters: StopBattleActionsNode maps old saved data onto its own
			/// enum by value, and keeping the same order here keeps the two nodes consistent.
			/// </summary>
			All,
			Combatant,
			SelectedData
		}
		
		/// <summary>
		/// The node type. Affects which selected actions will be removed.
		/// </summary>
		[EditorHelp("Remove Actions",
		            "Select which actions to remove:\n" +
		            "- All: All battle actions will be removed.\n" +
		            "- Combatant: A combatant's battle actions will be removed.\n" +
		            "- Selected Data: Battle actions stored in selected data will be removed.")]
		public Type type = Type.All;
		/// <summary>
		/// The combatant that has the battle actions to remove.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		[EditorCondition("type", Type.Combatant)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject;
		/// <summary>
		/// The selected data that has battle actions to remove.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Selected Data")]
		[EditorCondition("type", Type.SelectedData)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (this.type == Type.All)
			{
				// Only scheduled actions are removed; casting or performing actions are not
				// touched.
				ORK.Battle.Actions.RemoveAllScheduledActions();
			}
			else if (Type.Combatant == this.type)
			{
				if (this.usedObject != null)
				{
					// A selection can resolve to several combatants; each one has all of its
					// scheduled actions removed.
					var combatants = this.usedObject.GetCombatants(schematic);
					for (int i = 0; i < combatants.Count; i++)
					{
						if (combatants[i] != null)
						{
							// Null entries in the combatant list are skipped rather than failing
							// the whole node.
							ORK.Battle.Actions.RemoveFromUser(combatants[i]);
						}
					}
				}
			}
			else if (Type.SelectedData == this.type)
			{
				if (this.selectedData != null)
				{
					// Actions in selected data that are not scheduled any more are passed on as
					// they are; removal only affects what is still scheduled.
					var actions = this.selectedData.GetSelectedData<BaseAction>(
						schematic, ORKSelectedDataHelper.GetBattleActions);
					for (int i = 0; i < actions.Count; i++)
					{
						if (actions[i] != null)
						{
							ORK.Battle.Actions.RemoveScheduledAction(actions[i]);
						}
					}
				}
			}
			// Any mode, including one whose selection is null, ends on the same output.
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Returns the node details.
		/// </summary>
		public override string GetNodeDetails()
		{
			if (this.type == Type.All)
			{
				return "All";
			}
			else if (Type.Combatant == this.type)
			{
				return this.usedObject != null ? this.usedObject.ToString() : "";
			}
			else if (Type.SelectedData == this.type)
			{
				return this.selectedData != null ? this.selectedData.ToString() : "";
			}
			// Reached only by an enum value outside the three defined cases.
			return "";
		}
	}
}
