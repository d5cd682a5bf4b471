/*
 * Implements schematic nodes that work on battle actions: they check use range and targeting
 * between combatants, teach an action's ability, read or change action cost, clear scheduled next
 * actions and store a use range in a float variable. Each Execute reads its combatants, objects or
 * actions from the running schematic, acts on them, and then hands control on with
 * schematic.NodeFinished. The check nodes pass next on success and nextFail otherwise; the other
 * nodes always pass next. Action nodes use either the schematic's own battle action or, when
 * useSelectedData is set, the actions stored in selected data.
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
    /// Runs 'In Range' (next) when at least one user/target pair passes useRangeCheck, and 'Out Of
    /// Range' (nextFail) otherwise. When storeUsers or storeTargets is set, the node checks every
    /// pair so it can collect all matches.
    /// </summary>
    [EditorHelp("In Use Range", "Checks if a combatant, grid cell or game object (position) is within use range of a combatant's base/counter attack, ability, class " +
                                "ability, item shortcut slot (assigned with an ability or item), battle range template or a custom battle range." +
                                "\nCells are only checked in grid battles." +
                                "\nIf the check is valid, 'In Range' will be executed, otherwise 'Out Of Range'.")]
    [NodeInfo(new[] {"Battle/Action", "Check/Battle"})]
    public class InUseRangeNode: BaseSchematicCheckNode
    {
        // Receives the users that had at least one target in range. It is only used when
        // storeUsers is set.
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorFoldout("Selected Data Settings", "Define which selected data will be changed.")]
        [EditorEndFoldout(2)]
        [EditorCondition("storeUsers", true)]
        public SelectedDataChange<SchematicObjectSelection> userDataChange;
        
        // Receives the targets found in range, either as game objects or as combatants, depending
        // on storeTargetCombatants. It is only used when storeTargets is set.
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorFoldout("Selected Data Settings", "Define which selected data will be changed.")]
        [EditorEndFoldout(2)]
        public SelectedDataChange<SchematicObjectSelection> targetDataChange;
        
        // In storing mode this is called once per user/target pair; otherwise it is called once
        // with the whole user and target lists.
        public UseRangeCheck<SchematicObjectSelection> useRangeCheck = new UseRangeCheck<SchematicObjectSelection>();
        
        [EditorFoldout("User (Combatant)", "Define the user combatant which's actions will be used.")]
        public SchematicObjectSelection userObject = new SchematicObjectSelection();
        
        [EditorHelp("Store Users", "Store the users that have targets in use range in selected data." +
                                   "\nIn this case, all user/target combinations will be checked to find all targets in use range." +
                                   "\nIf neither user or targets are stored in selected data, the check will exit when finding the first target in use range.")]
        [EditorSeparator]
        public bool storeUsers = false;

        [EditorFoldout("Target (Combatant or Grid Cell)", "Define the targets that will be checked." +
                                                          "\nSupports combatants and grid cells (also coming from game objects).")]
        public SchematicObjectSelection targetObject = new SchematicObjectSelection();
        
        [EditorHelp("Store Targets", "Store the targets that are in use range in selected data." +
                                     "\nIn this case, all user/target combinations will be checked to find all targets in use range." +
                                     "\nIf neither user or targets are stored in selected data, the check will exit when finding the first target in use range.")]
        [EditorSeparator]
        public bool storeTargets = false;
        
        // Stored game objects are turned into combatants through GetCombatant. Objects that have
        // no combatant are left out.
        [EditorHelp("Store Combatants", "Store combatants into selected data, otherwise it'll store game objects.")]
        [EditorCondition("storeTargets", true)]
        public bool storeTargetCombatants = false;

        
        public InUseRangeNode() {}

        public override void Execute(Schematic schematic)
        {
            // Storing mode has no early exit, so the work grows with users × targets. For example,
            // 3 users and 4 targets make 12 checks.
            if (this.storeUsers || this.storeTargets) { // ..store users and/or targets
                bool valid = false;
                
                List<Combatant> user = this.userObject.GetCombatants(schematic);
                List<GameObject> target = this.targetObject.GetObjects(schematic);
                
                // A list is null when its flag is off, and each list is only read under the same
                // flag.
                List<Combatant> storedUsers = this.storeUsers ? new List<Combatant>() : null;
                List<GameObject> storedTargets = this.storeTargets ? new List<GameObject>() : null;

                for (int i = 0; i < user.Count; i++) {
                    // Null users and null targets are skipped. The Contains checks keep each user
                    // and each target once, even when several pairs match. For example, users A
                    // and B that both reach target T give storedUsers [A, B] and storedTargets
                    // [T].
                    if (user[i] != null) {
                        for (int j = 0; j < target.Count; j++) {
                            if (target[j] != null
                                && this.useRangeCheck.Check(user[i], target[j], schematic)) {
                                valid = true;
                                if (this.storeUsers && !storedUsers.Contains(user[i])) {
                                    storedUsers.Add(user[i]);
                                }
                                if (this.storeTargets && !storedTargets.Contains(target[j])) {
                                    storedTargets.Add(target[j]);
                                }
                            }
                        }
                    }
                }
                
                if (this.storeUsers) {
                    // A Clear change type passes null whatever was found. Otherwise exactly one
                    // match is passed as a single item, and any other count passes the list. That
                    // includes an empty list when no user had a target in range.
                    if (ListChangeType.Clear == this.userDataChange.changeType) {
                        this.userDataChange.Change(null, schematic);
                    } else if (storedUsers.Count == 1) {
                        this.userDataChange.Change(storedUsers[0], schematic);
                    } else {
                        this.userDataChange.Change(storedUsers, schematic);
                    }
                }
                if (this.storeTargets) {
                    // The count-of-one decision is made on the converted list c. Because objects
                    // without a combatant are dropped, c can be shorter than storedTargets, for
                    // example 1 combatant out of 2 stored objects.
                    if (this.storeTargetCombatants) {
                        List<Combatant> c = new List<Combatant>();
                        for (int i = 0; i < storedTargets.Count; i++) {
                            Combatant combatant = storedTargets[i].GetCombatant();
                            if (combatant != null) {
                                c.Add(combatant);
                            }
                        }
                        
                        if (ListChangeType.Clear == this.targetDataChange.changeType) {
                            this.targetDataChange.Change(null, schematic);
                        } else if (c.Count == 1) {
                            this.targetDataChange.Change(c[0], schematic);
                        } else {
                            this.targetDataChange.Change(c, schematic);
                        }
                    } else {
                        if (ListChangeType.Clear == this.targetDataChange.changeType) {
                            this.targetDataChange.Change(null, schematic);
                        } else if (storedTargets.Count == 1) {
                            this.targetDataChange.Change(storedTargets[0], schematic);
                        } else {
                            this.targetDataChange.Change(storedTargets, schematic);
                        }
                    }
                }
                
                // The result depends only on whether any pair passed. The selected-data changes
                // above have already been applied either way, including a Clear.
                if (valid) {    // one is in range..
                    schematic.NodeFinished(this.next);
                } else {
                    schematic.NodeFinished(this.nextFail);
                }
            } else {
                // Without storing, the full user and target lists go to useRangeCheck, which
                // decides across all combinations itself.
                if (this.useRangeCheck.Check(this.userObject.GetCombatants(schematic), this.targetObject.GetObjects(schematic), schematic)) {
                    schematic.NodeFinished(this.next);
                } else {
                    schematic.NodeFinished(this.nextFail);
                }
            }
        }

        // Index 0 names the next slot and index 1 names nextFail. Any other index gets an empty
        // name.
        public override string GetNextName(int index)
        {
            switch (index) {
                case 0: return "In Range";
                case 1: return "Out Of Range";
            }
            return "";
        }

        // Builds the editor summary as "user: check on target".
        public override string GetNodeDetails()
        {
            return this.userObject.ToString() + ": " + this.useRangeCheck + " on " + this.targetObject;
        }
    }
    
    /// <summary>
    /// Runs 'Learned' (next) when at least one learn call succeeds, and 'Not Learned' (nextFail)
    /// otherwise. Actions that are not abilities never succeed.
    /// </summary>
    [EditorHelp("Learn Action Ability", "Learns the ability of the used battle action." +
                                        "\nOnly used if the used battle action is an ability action." +
                                        "\nIf the ability was learned by a combatant, 'Learned' will be executed next, otherwise 'Not Learned'." +
                                        "\nThe schematic must be started by a battle action, or actions stored in selected data can be used.")]
    [NodeInfo("Battle/Action")]
    public class LearnActionAbilityNode : BaseSchematicCheckNode {
        /// <summary>
        /// Only read when useSelectedData is set.
        /// </summary>
        [EditorCondition("useSelectedData", true)]
        [EditorAutoInit]
        public SelectedData<SchematicObjectSelection> selectedData;
        /// <summary>
        /// Chooses between learning a copy of the shortcut taken with GetCopy(0) and learning by
        /// the shortcut's Setting and Level.
        /// </summary>
        [EditorHelp("Use Copy", "Learn a copy of the ability, i.e. including all progress and variables of the used ability." +
                                " Progress and variables are only copied if the ability wasn't yet learned by the combatant." +
                                "\nIf disabled, learns the ability at the same level, without copying progress and variables.")]
        public bool useCopy = false;
        /// <summary>
        /// Passed straight to each LearnAbility call.
        /// </summary>
        [EditorHelp("Group Ability", "The ability will be learned by the group of the actor, i.e. all group members will have access to it." +
                                     "\nIf disabled, only individual combatants learn the ability.")]
        public bool isGroupAbility = false;
        [EditorHelp("Show Notification", "Learning the ability will display a notification.")]
        public bool showNotification = true;
        [EditorHelp("Show Console", "Learning the ability will be displayed in the console.")]
        public bool showConsole = true;
        /// <summary>
        /// Every non-null combatant in this selection tries to learn the ability.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Combatant")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorSeparator]
        [EditorHelp("Use Selected Data", "Use battle actions stored in selected data." +
                                         "\nIf disabled, uses the action this schematic animates.")]
        public bool useSelectedData = false;
        
        public LearnActionAbilityNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            bool valid = false;
            // Each ability action in selected data is taught to every selected combatant. The
            // combatant list is fetched again for each action, so N actions and M combatants make
            // up to N × M learn calls.
            if (this.useSelectedData) {
                List<BaseAction> actions = this.selectedData.GetSelectedData<BaseAction>(schematic, ORKSelectedDataHelper.GetBattleActions);
                for (int i = 0; i < actions.Count; i++) {
                    // Null actions, actions of other types and shortcuts that are not an
                    // AbilityShortcut are skipped silently.
                    if (actions[i] != null && actions[i].IsType(ActionType.Ability)) {
                        AbilityShortcut shortcut = actions[i].Shortcut as AbilityShortcut;
                        if (shortcut != null) {
                            List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
                            for (int j = 0; j < combatants.Count; j++) {
                                if (combatants[j] != null) {
                                    if (this.useCopy) {
                                        if (ORK.Access.Combatant.LearnAbility(combatants[j],
                                            this.isGroupAbility, (AbilityShortcut)shortcut.GetCopy(0),
                                            this.showNotification, this.showConsole
                                        )) {
                                            // One success among many calls is enough to report
                                            // 'Learned'. Later calls still run after a success.
                                            valid = true;
                                        }
                                    } else {
                                        if (ORK.Access.Combatant.LearnAbility(combatants[j],
                                            this.isGroupAbility, shortcut.Setting, shortcut.Level,
                                            this.showNotification, this.showConsole
                                        )) {
                                            valid = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            } else {
                // Uses the action this schematic was started for. If there is none, or it is not
                // an ability, valid stays false and the node runs 'Not Learned'.
                BaseAction action = schematic.GetBattleAction();
                if (action != null && action.IsType(ActionType.Ability)) {
                    AbilityShortcut shortcut = action.Shortcut as AbilityShortcut;
                    if (shortcut != null) {
                        List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
                        for (int j = 0; j < combatants.Count; j++) {
                            if (combatants[j] != null) {
                                if (this.useCopy) {
                                    if (ORK.Access.Combatant.LearnAbility(combatants[j],
                                        this.isGroupAbility, (AbilityShortcut)shortcut.GetCopy(0),
                                        this.showNotification, this.showConsole
                                    )) {
                                        valid = true;
                                    }
                                } else {
                                    if (ORK.Access.Combatant.LearnAbility(combatants[j],
                                        this.isGroupAbility, shortcut.Setting, shortcut.Level,
                                        this.showNotification, this.showConsole
                                    )) {
                                        valid = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (valid) {
                schematic.NodeFinished(this.next);
            } else {
                schematic.NodeFinished(this.nextFail);
            }
        }

        public override string GetNextName(int index)
        {
            switch (index) {
                case 0: return "Learned";
                case 1: return "Not Learned";
            }
            return "";
        }

        public override string GetNodeDetails()
        {
            return this.usedObject.ToString();
        }
    }
    
    /// <summary>
    /// Writes a new ActionCost to the schematic's battle action or to the actions in selected data,
    /// then always continues with next.
    /// </summary>
    [EditorHelp("Change Action Cost", "Change the action cost of the battle action." +
                                      "\nThe action cost is only used in 'Turn Based', 'Active Time' and 'Phase' battles." +
                                      "\nThe schematic must be started by a battle action, or actions stored in selected data can be used.")]
    [NodeInfo(new[] {"Battle/Action"})]
    public class ChangeActionCostNode : BaseSchematicNode {
        [EditorCondition("useSelectedData", true)]
        [EditorAutoInit]
        public SelectedData<SchematicObjectSelection> selectedData;
        
        // Evaluated through GetValue each time a cost is assigned.
        [EditorHelp("Action Cost", "Define the action cost that will be used.")]
        public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();
        [EditorSeparator]
        [EditorHelp("Use Selected Data", "Use battle actions stored in selected data." +
                                         "\nIf disabled, uses the action this schematic animates.")]
        public bool useSelectedData = false;
        
        public ChangeActionCostNode()
        {
            // The only node in this document that turns on executeOnStop, and it does so for every
            // new instance.
            this.executeOnStop = true;
        }

        public override void Execute(Schematic schematic)
        {
            if (this.useSelectedData) {
                List<BaseAction> actions = this.selectedData.GetSelectedData<BaseAction>(
                    schematic, ORKSelectedDataHelper.GetBattleActions
                );
                for (int i = 0; i < actions.Count; i++) {
                    if (actions[i] != null) {
                        // The value is evaluated once per action rather than once for the whole
                        // loop.
                        actions[i].ActionCost = this.value.GetValue(schematic);
                    }
                }
            } else {
                BaseAction action = schematic.GetBattleAction();
                if (action != null) {
                    action.ActionCost = this.value.GetValue(schematic);
                }
            }
            // Continues with next even when no action was found and nothing was changed.
            schematic.NodeFinished(this.next);
        }

        public override string GetNodeDetails()
        {
            return this.value.ToString();
        }
    }
    
    /// <summary>
    /// Runs 'Success' (next) when the action cost passes the value check, and 'Failed' (nextFail)
    /// otherwise.
    /// </summary>
    [EditorHelp("Check Action Cost", "Checks the acion cost of the battle action." +
                                     "\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'." +
                                     "\nThe action cost is only used in 'Turn Based', 'Active Time' and 'Phase' battles." +
                                     "\nThe schematic must be started by a battle action, or actions stored in selected data can be used.")]
    [NodeInfo(new[] {"Battle/Action", "Check/Battle"})]
    public class CheckActionCostNode : BaseSchematicCheckNode
    {
        [EditorCondition("useSelectedData", true)]
        [EditorAutoInit]
        public SelectedData<SchematicObjectSelection> selectedData;
        
        // Compares an action's ActionCost against the configured value.
        public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();
        [EditorSeparator]
        [EditorHelp("Use Selected Data", "Use battle actions stored in selected data." +
                                         "\nIf disabled, uses the action this schematic animates.")]
        public bool useSelectedData = false;
        
        public CheckActionCostNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            bool valid = false;
            if (this.useSelectedData) {
                List<BaseAction> actions = this.selectedData.GetSelectedData<BaseAction>(schematic, ORKSelectedDataHelper.GetBattleActions);
                for (int i = 0; i < actions.Count; i++) {
                    // Any single action that passes is enough, and the loop stops at the first
                    // one. An empty list, or a list holding only nulls, gives 'Failed'.
                    if (actions[i] != null && this.check.Check(actions[i].ActionCost, schematic)) {
                        valid = true;
                        break;
                    }
                }
            } else {
                BaseAction action = schematic.GetBattleAction();
                // A missing battle action gives 'Failed' without running the check.
                valid = action != null && this.check.Check(action.ActionCost, schematic);
            }
            if (valid) {
                schematic.NodeFinished(this.next);
            } else {
                schematic.NodeFinished(this.nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            return this.check.ToString();
        }
    }
    
    /// <summary>
    /// Clears the scheduled next actions of every non-null combatant in the selection, then
    /// continues with next.
    /// </summary>
    [EditorHelp("Clear Next Actions", "Removes all scheduled next actions of a combatant." +
                                      "\nNext actions can be scheduled by status effects (end action), 'Use Battle Action' nodes and the 'Command' battle menu item.")]
    [NodeInfo(new[] {"Battle/Action"})]
    public class ClearNextActionsNode : BaseSchematicNode {
        [EditorTitleLabel("Combatant")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        public ClearNextActionsNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            // An empty selection clears nothing, and the node still continues.
            List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
            for (int i = 0; i < combatants.Count; i++) {
                if (combatants[i] != null) {
                    combatants[i].Actions.ClearNextActions();
                }
            }
            schematic.NodeFinished(this.next);
        }
        
        public override string GetNodeDetails()
        {
            return this.usedObject.ToString();
        }
    }

    /// <summary>
    /// Runs 'Success' when any user has a registered battle action aimed at any target, and
    /// 'Failed' otherwise.
    /// </summary>
    [EditorHelp("Is Targeting Combatant", "Checks if a combatant is targeting another combatant." +
                                          "\nChecks battle actions registered with the system (scheduled, casting and active) for the involved user and target." +
                                          "\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo(new[] {"Battle/Action", "Check/Battle"})]
    public class IsTargetingCombatantNode : BaseSchematicCheckNode
    {
        // This and the two flags below are passed to HasUserTarget as scheduled, casting and
        // active, in that order.
        [EditorHelp("Check Active Actions", "Checks actions currently being performed by combatants.")]
        public bool checkActive = true;
        [EditorHelp("Check Casting Actions", "Check actions currently being casted by combatants.")]
        public bool checkCasting = true;
        [EditorHelp("Check Scheduled Actions", "Check actions that have been selected by combatants and are scheduled for performing.")]
        public bool checkScheduled = true;
        
        [EditorSeparator]
        [EditorTitleLabel("User (Combatant)")]
        public SchematicObjectSelection userObject = new SchematicObjectSelection();
        
        [EditorSeparator]
        [EditorTitleLabel("Target (Combatant)")]
        public SchematicObjectSelection targetObject = new SchematicObjectSelection();
        
        public IsTargetingCombatantNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            if (this.Check(
                this.userObject.GetCombatants(schematic),
                this.targetObject.GetCombatants(schematic))
            ) {
                schematic.NodeFinished(this.next);
            } else {
                schematic.NodeFinished(this.nextFail);
            }
        }

        // Returns true at the first matching user/target pair. Empty lists, or users that are all
        // null, give false. Only user entries are checked for null here.
        protected virtual bool Check(List<Combatant> user, List<Combatant> target)
        {
            for (int i = 0; i < user.Count; i++) {
                if (user[i] != null) {
                    for (int j = 0; j < target.Count; j++) {
                        if (ORK.Battle.Actions.HasUserTarget(user[i], target[j],
                            this.checkScheduled, this.checkCasting, this.checkActive)) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public override string GetNodeDetails()
        {
            return this.userObject.ToString() + ": " + this.targetObject.ToString();
        }
    }

    /// <summary>
    /// Stores the use range of the first ability, item or action found in selected data into a
    /// float variable on each variable handler, then continues with next.
    /// </summary>
    [EditorHelp("Store Use Range", "Stores the use range of an ability, item or action stored in selected data into a float variable.")] 
    [NodeInfo(new[] {"Battle/Action", "Value/Variable"})]
    public class StoreUseRangeNode : BaseSchematicNode
    {
        // Searched in a fixed order: ability shortcut first, then item shortcut, then battle
        // action.
        [EditorFoldout("Selected Data Settings", "Define the selected data that contains the ability, item or action.")]
        [EditorEndFoldout]
        public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
        
        [EditorFoldout("Variable Settings", "Define the float variable that will be changed.")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        // Defaults to a SetFloatOperator, which is how the range is combined with the variable's
        // current value.
        [EditorEndFoldout]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
        
        // Only a single combatant is taken from this selection, through GetCombatant. It is used
        // to resolve conditional ranges and range values.
        [EditorFoldout("User (Combatant)", "The user that'll be used to determine the use range.")]
        public SchematicObjectSelection userObject = new SchematicObjectSelection();

        
        public StoreUseRangeNode()
        {
        }
        
        public override void Execute(Schematic schematic)
        {
            float value = this.GetRange(schematic);
            // A negative range becomes positive infinity, so the stored value is never negative.
            // For example, a range of -1 is stored as infinity.
            if (value < 0) {
                value = float.PositiveInfinity;
            }
            // The key is evaluated once and applied to every handler.
            string key = this.variable.key.GetValue(schematic);
            var handlers = this.variable.GetHandlers(schematic);
            for (int i = 0; i < handlers.Count; i++) {
                this.variable.ChangeFloat(schematic, handlers[i], key, value, this.floatOperator);
            }
            // The handler list goes back to the pool once all handlers are changed, so it must not
            // be used after this line.
            Maki.Pooling.VariableHandlerLists.Add(handlers);
            schematic.NodeFinished(this.next);
        }
        
        // Returns the range from the first source found. If none is found, or the chosen source
        // has no use range, it returns positive infinity.
        protected virtual float GetRange(Schematic schematic)
        {
            Combatant combatant = this.userObject.GetCombatant(schematic);
            AbilityShortcut ab = this.selectedData.GetSelectedDataSingle<AbilityShortcut>(
                schematic, SelectedDataHelper.GetFirst<AbilityShortcut>
            );
            // When an ability is found, item and action are never looked at, even if the ability
            // gives no use range. In that case the result is infinity.
            if (ab != null) {
                TargetSelectionSettings targetSettings = TargetSelectionSettings.Get(ab);
                // GetConditionalRange picks the use range that applies to this combatant and
                // ability. A null result falls through to infinity.
                UseRange useRange = targetSettings.useRange.GetConditionalRange(combatant, ab);
                if (useRange != null) {
                    return useRange.GetRangeValue(combatant);
                }
            } else {
                ItemShortcut item = this.selectedData.GetSelectedDataSingle<ItemShortcut>(
                    schematic, SelectedDataHelper.GetFirst<ItemShortcut>
                );
                if (item != null) {
                    TargetSelectionSettings targetSettings = TargetSelectionSettings.Get(item);
                    UseRange useRange = targetSettings.useRange.GetConditionalRange(combatant, item);
                    if (useRange != null) {
                        return useRange.GetRangeValue(combatant);
                    }
                } else {
                    BaseAction action = this.selectedData.GetSelectedDataSingle<BaseAction>(
                        schematic, SelectedDataHelper.GetFirst<BaseAction>
                    );
                    if (action != null) {
                        TargetSelectionSettings targetSettings = TargetSelectionSettings.Get(action);
                        // The action's Shortcut is passed as an IVariableSource. A shortcut that
                        // is not one arrives as null.
                        UseRange useRange = targetSettings.useRange.GetConditionalRange(combatant, action.Shortcut as IVariableSource);
                        if (useRange != null) {
                            return useRange.GetRangeValue(combatant);
                        }
                    }
                }
            }
            
            // Reached when no source was found or when the chosen source had no use range.
            return float.PositiveInfinity;
        }

        public override string GetNodeDetails()
        {
            return this.userObject.ToString() + ": " + this.selectedData + " " + this.floatOperator + " " + this.variable;
        }
    }
}
