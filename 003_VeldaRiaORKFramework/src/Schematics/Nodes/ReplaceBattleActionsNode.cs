using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	
	/// <summary>
	/// Replace battle action node.
	/// 
	/// This is the replace battle action node.
	/// </summary>
	[EditorHelp("Replace Battle Action", 
	            "Replaces scheduled battle actions with a new battle action.\n" +
	            "This can only be used to replaces battle actions that have been added to the system but are not yet casting or performing.\n" +
	            "If more than one action is replaced, the first found action will be replaced and the others will be removed.", "")]
	[NodeInfo("Battle/Action")]
	public class ReplaceBattleActionsNode : BaseSchematicNode
	{
		/// <summary>
		/// If battle actions in selected data are used.
		/// </summary>
		[EditorHelp("Use Selected Data", 
		            "Replace an action stored in selected data.\n" +
		            "If disabled, uses the action the schematic was started by.\n" +
		            "Please note that replacing the action is only possible for scheduled actions, " +
		            "when not using selected data, this is only possible during the 'Action Added Schematic' " +
		            "defined by your battle system setup.")]
		[EditorFoldout("Original Action(s)",
		               "Define which actions will be replaced.\n" +
		               "Either use the battle action the schematic uses or battle actions stored in selected data.")]
		public bool useSelectedData = false;
		/// <summary>
		/// The battle action selected data.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("useSelectedData", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		/// <summary>
		/// The battle action selection.
		/// </summary>
		[EditorFoldout("Replacement Action",
		               "Define the new action that will replace the action")]
		public ActionSelection actionSettings = new ActionSelection();
		/// <summary>
		/// If the user must be enabled to use the action.
		/// </summary>
		[EditorHelp("Check Time", 
		            "Checks if the combatant can use the action due to timebar consume " +
		            "(in 'Active Time Battles') or if it's the combatant's turn " +
		            "('Turn Based Battles' and 'Phase Battles').")]
		[EditorSeparator]
		public bool checkTime = true;
		/// <summary>
		/// No use costs for the new action.
		/// </summary>
		[EditorHelp("No Use Costs", 
		            "The action will not consume use costs, e.g. consume items or use cost status changes.")]
		public bool noUseCosts = false;
		/// <summary>
		/// No time consume for the new action.
		/// </summary>
		[EditorHelp("No Time Consume", 
		            "The action will not consume time, i.e.:" +
		            "In 'Active Time Battles', the timebar will not be reduced by the actions costs.\n" +
		            "In 'Turn Based Battles', the action cost will not reduce the actions per turn.\n" +
		            "In 'Turn Based Battles' using 'Multi Turns', the 'Turn Value' will not be reset after the action.")]
		public bool noTimeConsume = false;
		/// <summary>
		/// If the use requirements will be checked.
		/// </summary>
		[EditorHelp("Can Use", 
		            "The user must be able to use the action in this moment.\n" +
		            "If disabled, this will only be checked when the user actually tries to use the action.")]
		public bool checkCanUse = false;
		/// <summary>
		/// If the use requirements will be ignored.
		/// </summary>
		[EditorHelp("Ignore Can Use", 
		            "The action will ignore use requirements completey.")]
		[EditorIndent]
		[EditorCondition("checkCanUse", false)]
		[EditorEndCondition]
		public bool ignoreCanUse = false;
		/// <summary>
		/// If the action must be in range.
		/// </summary>
		[EditorHelp("In Range", 
		            "Targets must be in range in this moment.")]
		public bool checkInRange = false;
		/// <summary>
		/// If only try to add targets that can be targeted.
		/// </summary>
		[EditorHelp("Only Can Target", 
		            "Only use target combatants that can be targeted by the action.")]
		public bool onlyCanTarget = false;
		/// <summary>
		/// If the battle camera change should be blocked for the new action.
		/// </summary>
		[EditorHelp("Block Battle Camera", 
		            "Block battle camera changes for this action.\n" +
		            "The battle camera settings can be found in 'Battle System > Battle Settings'.")]
		[EditorEndFoldout]
		public bool blockBattleCamera = false;
		/// <summary>
		/// The combatant that will use the new action.
		/// </summary>
		[EditorFoldout("User (Combatant)",
		               "Define the user of the new action.")]
		[EditorEndFoldout]
		public SchematicObjectSelection userObject = new SchematicObjectSelection();
		/// <summary>
		/// If targets will be forced.
		/// </summary>
		[EditorHelp("Force Targets", 
		            "The action will only have the defined targets available.\n" +
		            "It can't fall back to other targets based on the combatant's AI settings if none of the targets is in range.")]
		[EditorFoldout("Targets (Combatant)",
		               "Define the target(s) of the new action.\n" +
		               "Only used by ability, item and change member actions.")]
		public bool forceTargets = false;
		/// <summary>
		/// The targets.
		/// </summary>
		[EditorEndFoldout]
		public SchematicObjectSelection targetObject = new SchematicObjectSelection();
		/// <summary>
		/// If the new action should be stored.
		/// </summary>
		[EditorHelp("Store Action", 
		            "Store the new battle action into selected data.")]
		[EditorFoldout("Store New Action",
		               "Optionally store the new action into selected data.", "")]
		public bool storeAction = false;
		/// <summary>
		/// The selected data change used to store the new action.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("storeAction", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SelectedDataChange<SchematicObjectSelection> dataChange;

		/// <summary>
		/// Executes the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			// The first entry is replaced and every later entry is removed, so list order decides
			// which scheduled slot the new action takes.
			var replace = new List<BaseAction>();
			if (this.useSelectedData)
			{
				// The list is filled in place; with an empty selection the count stays zero and
				// nothing is replaced.
				this.selectedData.GetSelectedData(ref replace, schematic, ORKSelectedDataHelper.GetBattleActions);
			}
			else
			{
				var schematicAction = schematic.GetBattleAction();
				if (schematicAction != null)
				{
					replace.Add(schematicAction);
				}
			}
			// If nothing is found to replace, no new action is created and the user selection is
			// never evaluated.
			if (replace.Count > 0)
			{
				var user = this.userObject.GetCombatant(schematic);
				if (user != null)
				{
					// Cost checking is passed as the inverse of noUseCosts, so a cost-free
					// replacement is not rejected for lacking resources.
					var action = this.actionSettings.GetAction(
						user, this.checkTime, !this.noUseCosts, this.checkCanUse, this.blockBattleCamera);
					if (action != null)
					{
						if(this.noUseCosts)
						{
							// Marking costs as already consumed stops later calculations from
							// charging them.
							action.ConsumeDone = true;
						}
						if(this.noTimeConsume)
						{
							action.ConsumeTime = false;
						}
						// Only these action types take explicit targets; others keep whatever
						// targets GetAction gave them.
						if (action is AbilityAction || action is ItemAction || action is ChangeMemberAction)
						{
							action.SetTargets(this.targetObject.GetCombatants(schematic));
							action.forceFoundTargets = this.forceTargets;
						}
						if (this.onlyCanTarget)
						{
							// Runs after targets are set so that filtering applies to the targets
							// just assigned.
							action.CheckCanTarget();
						}
						if (this.checkCanUse)
						{
							// Target checking only happens when Can Use is on, before CanUse is
							// asked below.
							action.PerformCheckTargets();
						}
						// A failed CanUse or range test leaves the scheduled actions as they are.
						if ((!this.checkCanUse || action.CanUse()) && (!this.checkInRange || action.InRange()))
						{
							// Ignore Can Use is honoured only when Can Use checking is off,
							// matching the editor, which hides it otherwise.
							if (!this.checkCanUse && this.ignoreCanUse)
							{
								action.IgnoreCanUse = true;
							}
							// Starts at 1 because index 0 is kept for the replacement below.
							for (int i = 1; i < replace.Count; i++)
							{
								ORK.Battle.Actions.RemoveScheduledAction(replace[i]);
							}
							// Removals happen first so that only the replaced slot is left holding the
							// new action.
							ORK.Battle.Actions.ReplaceScheduledAction(replace[0], action);
							if (this.storeAction)
							{
								// A clearing data change empties the stored data instead of storing
								// the new action.
								if (this.dataChange.IsClear)
								{
									this.dataChange.Change(null, schematic, true);
								}
								else
								{
									this.dataChange.Change(action, schematic, true);
								}
							}
						}
					}
				}
			}
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Returns the node details.
		/// </summary>
		public override string GetNodeDetails()
		{
			// Also called on a node with selected data off, where selectedData may still be unset.
			return (this.useSelectedData ? this.selectedData.ToString() : "Schematic Action") 
				+ ": "+ this.actionSettings.ToString();
		}
	}
}
