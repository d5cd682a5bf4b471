using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Stop battle action node.
	/// 
	/// This is the stop battle actions node.
	/// </summary>
	[EditorHelp("Stop Battle Actions", 
	            "Stops currently performing battle actions.\n" +
	            "Stops either all actions, the actions of a defined combatant or actions stored in " +
	            "selected data.", "")]
	[NodeInfo("Battle/Action")]
	public class StopBattleActionsNode : BaseSchematicNode
	{
		/// <summary>
		/// The node type.
		/// </summary>
		public enum Type
		{
			All,
			Combatant,
			SelectedData
		}
		
		/// <summary>
		/// The node type. Affects which selected actions will be stopped.
		/// </summary>
		[EditorHelp("Stop Actions",
		            "Select which actions to stop:\n" +
		            "- All: All battle actions will be stopped.\n" +
		            "- Combatant: A combatant's battle actions will be stopped.\n" +
		            "- Selected Data: Battle actions stored in selected data will be stopped.")]
		public Type type = Type.All;
		/// <summary>
		/// The combatant that has the battle actions to stop.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		[EditorCondition("type", Type.Combatant)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject;
		/// <summary>
		/// The selected data that has battle actions to stop.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Selected Data")]
		[EditorCondition("type", Type.SelectedData)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		
		/// <summary>
		/// Sets the data.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Older data stored a bool "all" rather than a type; it is mapped to All when true and
			// Combatant when false.
			if (data.Contains<bool>("all")) // bool to type conversion
			{
				// The default of true means a key present but unreadable results in All.
				var all = true;
				data.Get("all", ref all);
				this.type = all ? Type.All : Type.Combatant;
			}
		}

		/// <summary>
		/// Executes the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (this.type == Type.All)
			{
				// Only actions that are currently active are stopped; scheduled ones stay queued.
				ORK.Battle.Actions.StopActiveActions();
			}
			else if (Type.Combatant == this.type)
			{
				if (this.usedObject != null)
				{
					var combatants = this.usedObject.GetCombatants(schematic);
					for (int i = 0; i < combatants.Count; i++)
					{
						if (combatants[i] != null)
						{
							// Each resolved combatant is stopped on its own; null entries are
							// skipped.
							ORK.Battle.Actions.StopActiveActions(combatants[i]);
						}
					}
				}
			}
			else if (Type.SelectedData == this.type)
			{
				if (this.selectedData != null)
				{
					var actions = this.selectedData.GetSelectedData<BaseAction>(
						schematic, ORKSelectedDataHelper.GetBattleActions);
					for (int i = 0; i < actions.Count; i++)
					{
						if (actions[i] != null)
						{
							// Stops each selected action directly rather than through the battle's
							// action list.
							actions[i].StopAction();
						}
					}
				}
			}
			// Continues on the same output in every mode.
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
