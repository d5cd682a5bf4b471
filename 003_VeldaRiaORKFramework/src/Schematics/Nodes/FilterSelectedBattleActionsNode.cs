/*
 * Schematic node that narrows the battle actions stored under one selected data key, keeping only
 * actions that pass the target type, user, target and action checks. Execute resolves the optional
 * user and target combatant lists once, runs Filter on every handler of the selected data, then
 * returns the handler list to the pool. Filter reads the key's battle actions, removes failing
 * ones and writes the remainder back with a Set change. The checks short-circuit in a fixed order,
 * so later checks only see actions that passed the earlier ones.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Filter Selected Battle Actions", "Filters battle actions stored in selected data and only keeps actions matching the defined conditions.\n"
	                                              + "E.g. filter for specific actions, check the action's user or targets, etc.\n"
	                                              + "Other data (e.g. game objects or variable handlers) will be removed.", "")]
	[NodeInfo("Battle/Action", "Value/Selected Data")]
	public class FilterSelectedBattleActionsNode : BaseSchematicNode
	{
		/// <summary>
		/// Only read when checkUser is enabled.
		/// </summary>
		[EditorCondition("checkUser", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection userObject;
		
		[EditorCondition("checkTargets", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection targetObject;

		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.\n"
		                                         + "Please note that anything that isn't a battle action will be removed from the selected data.", "")]
		[EditorEndFoldout]
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		/// <summary>
		/// When enabled, any action for which TargetSelectionSettings.Get returns null fails the
		/// check, as does any action whose target type differs from targetType.
		/// </summary>
		[EditorHelp("Check Target Type", "Check the 'Target Type' of the ability/item of the damage dealer hitting this damage zone.\n"
		                                 + "This allows checking if the action is targeting allies or enemies (e.g. to only start the schematic when hit by an attack damaging enemies).")]
		[EditorFoldout("Target Type", "Optionally check the target type of the action (e.g. targeting enemies or allies).\n"
		                              + "Any action that isn't an ability or item will automatically be filtered out when using this check.")]
		public bool checkTargetType = false;

		[EditorHelp("Target Type", "Select which target type the ability/item must use:\n"
		                           + "- Self: The combatant itself.\n"
		                           + "- Ally: Allies of the combatant.\n"
		                           + "- Enemy: Enemies of the combatant.\n"
		                           + "- All: Any combatant.")]
		[EditorEndFoldout]
		[EditorCondition("checkTargetType", true)]
		[EditorEndCondition]
		public TargetType targetType = TargetType.Enemy;
		
		[EditorHelp("Check User", "Check if the action's user is a defined combatant.")]
		[EditorFoldout("Action User", "Optionally check for the action's user being a defined combatant or the check the user for defined conditions.")]
		public bool checkUser = false;
		
		[EditorSeparator]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings userConditions = new CombatantGeneralConditionSettings();
		
		[EditorHelp("Check Targets", "Check if the action's targets contains a defined combatant.")]
		[EditorFoldout("Action Targets", "Optionally check for the action's targets containing a defined combatant or the check the targets for defined conditions.")]
		public bool checkTargets = false;
		
		[EditorSeparator]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings targetConditions = new CombatantGeneralConditionSettings();
		
		[EditorFoldout("Action Checks", "Filter by defined actions.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Action Check", "Add an action to check for.", "", "Remove", "Remove this action check.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new[] {"Action Check", "Define the action that will be checked for.", ""})]
		public ActionCheck[] actionCheck = new ActionCheck[0];

		public override void Execute(Schematic schematic)
		{
			// These lists are null when the matching check is off; CheckUser and CheckTargets only
			// read them when their own flag is set.
			List<Combatant> userList = checkUser ? userObject.GetCombatants(schematic) : null;
			List<Combatant> targetList = checkTargets ? targetObject.GetCombatants(schematic) : null;
			
			// The key is evaluated once and shared by all handlers.
			string tmpKey = this.selectedData.key.GetValue(schematic);
			List<SelectedDataHandler> handlers = this.selectedData.GetHandlers(schematic);

			for (int i = 0; i < handlers.Count; ++i)
			{
				if (handlers[i] != null)
				{
					Filter(tmpKey, handlers[i], schematic, userList, targetList);
				}
			}
			
			// Hands the handler list back to the pool, so handlers must not be used after this
			// point.
			Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
			
			schematic.NodeFinished(next);
		}
		
		protected virtual void Filter(string tmpKey, SelectedDataHandler dataHandler, Schematic schematic, List<Combatant> userList, List<Combatant> targetList)
		{
			// Only battle actions end up in this list, and the Set below replaces the key's
			// content with the kept actions. The Set is skipped when no actions were read.
			List<BaseAction> tmpList = ORKSelectedDataHelper.GetBattleActions(dataHandler.Get(tmpKey));
			
			if (tmpList.Count > 0)
			{
				for (int i = 0; i < tmpList.Count; ++i)
				{
					// The || chain stops at the first failing check, and the null test comes first
					// so the checks never receive a null action.
					if (tmpList[i] == null
					    || !CheckTargetType(tmpList[i])
					    || !CheckUser(tmpList[i], userList)
					    || !CheckTargets(tmpList[i], targetList)
					    || !ActionCheck.Check(actionCheck, tmpList[i]))
					{
						// Decrementing i after removal makes the loop revisit the same index,
						// which now holds the next element; e.g. after removing index 2 of 5, the
						// old index 3 is checked at index 2.
						tmpList.RemoveAt(i--);
					}
				}
				
				dataHandler.Change(tmpKey, tmpList, ListChangeType.Set);
			}
		}
		
		protected virtual bool CheckTargetType(BaseAction action)
		{
			if (this.checkTargetType)
			{
				TargetSelectionSettings tmpTargetSelection = TargetSelectionSettings.Get(action.Shortcut);
				return tmpTargetSelection != null && tmpTargetSelection.targetType == this.targetType;
			}
			
			return true;
		}
		
		/// <summary>
		/// The user list is only checked when checkUser is set, but userConditions are always
		/// evaluated on the action's user, so the result also depends on them when checkUser is
		/// off.
		/// </summary>
		protected virtual bool CheckUser(BaseAction action, List<Combatant> userList)
		{
			if (this.checkUser)
			{
				if (!userList.Contains(action.User))
				{
					return false;
				}
			}
			
			return this.userConditions.Check(action.User);
		}

		/// <summary>
		/// When checkTargets is set, at least one listed combatant must be among the targets. If
		/// target conditions are defined, at least one target must also meet them, and an action
		/// with a null target list then fails.
		/// </summary>
		protected virtual bool CheckTargets(BaseAction action, List<Combatant> targetList)
		{
			if (this.checkTargets)
			{
				if (!action.ContainsAnyTarget(targetList))
				{
					return false;
				}
			}
			
			if (this.targetConditions.Has)
			{
				if (action.target != null)
				{
					for (int i = 0; i < action.target.Count; ++i)
					{
						if (this.targetConditions.Check(action.target[i]))
						{
							return true;
						}
					}
				}
				
				return false;
			}
			
			return true;
		}
		
		public override string GetNodeDetails()
		{
			return this.selectedData.ToString();
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
	}
}
