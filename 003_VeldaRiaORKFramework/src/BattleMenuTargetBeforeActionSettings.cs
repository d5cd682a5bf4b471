/*
 * Plain settings data for picking a target before picking an action in the battle menu. Four flags
 * choose which groups of combatants go into the target list. A set of per-command flags lets a
 * command stay usable when the chosen target is someone other than the user. The class has no
 * logic of its own; it only holds values, and the editor attributes describe how each field is
 * labelled, grouped and explained.
 */
using VeldaRia.Makinom;
using System;
namespace VeldaRia.ORKFramework
{
    public class BattleMenuTargetBeforeActionSettings : VeldaRia.Makinom.BaseData
    {
        /// <summary>
        /// The four Add flags all default to true, so every category of combatant is offered unless
        /// one is turned off; each flag covers one category and is set on its own.
        /// </summary>
        [EditorHelp("Add Self", "The available targets include the user itself.")]
        public bool addSelf = true;
        [EditorHelp("Add Group", "The available targets include group members of the user (exlcuding the user itself).")]
        public bool addGroup = true;
        [EditorHelp("Add Allies", "The available targets include allies of the user (i.e. excluding the user's group).")]
        public bool addAllies = true;
        [EditorHelp("Add Enemies", "The available targets include enemies of the user.")]
        public bool addEnemies = true;
        /// <summary>
        /// Every Always flag defaults to false, so by default each listed action is only offered
        /// once the user has picked itself as the target. Setting one flag to true lifts that limit
        /// for that single action and leaves the others restricted.
        /// </summary>
        [EditorSeparator()]
        [EditorTitleLabel("Always Allow 'Self' Actions")]
        [EditorHelp("Always Self Ability", "Always allow abilities that use target type 'Self', ignoring if the user is selected as target.\nIf disabled, 'Self' targeting abilities can only be used when the user itself is selected as target.")]
        public bool alwaysSelfAbility = false;
        [EditorHelp("Always Self Item", "Always allow items that use target type 'Self', ignoring if the user is selected as target.\nIf disabled, 'Self' targeting items can only be used when the user itself is selected as target.")]
        public bool alwaysSelfItem = false;
        [EditorHelp("Always Defend", "Always allow using the defend command.\nIf disabled, the defend command can only be used when the user itself is selected as target.")]
        public bool alwaysDefend = false;
        [EditorHelp("Always Escape", "Always allow using the escape command.\nIf disabled, the escape command can only be used when the user itself is selected as target.")]
        public bool alwaysEscape = false;
        [EditorHelp("Always None/End", "Always allow using the none command ('End' battle menu option).\nIf disabled, the none command can only be used when the user itself is selected as target.")]
        public bool alwaysNone = false;
        [EditorHelp("Always Change Member", "Always allow using the change member command.\nIf disabled, the change member command can only be used when the user itself is selected as target.")]
        public bool alwaysChangeMember = false;
        [EditorHelp("Always Grid Move", "Always allow using the grid move command.\nIf disabled, the grid move command can only be used when the user itself is selected as target.")]
        [EditorSeparator()]
        public bool alwaysGridMove = false;
        [EditorHelp("Always Grid Orientation", "Always allow using the grid orientation command.\nIf disabled, the grid orientation command can only be used when the user itself is selected as target.")]
        public bool alwaysGridOrientation = false;
        [EditorHelp("Always Grid Examine", "Always allow using the grid examine command.\nIf disabled, the grid examine command can only be used when the user itself is selected as target.")]
        public bool alwaysGridExamine = false;
        [EditorHelp("Always Equipment", "Always allow changing the equipment of the user.\nIf disabled, the equipment can only be changed when the user itself is selected as target.")]
        [EditorSeparator()]
        public bool alwaysEquipment = false;
        [EditorHelp("Always Class (Single)", "Always allow changing the class (single) of the user.\nIf disabled, the class (single) can only be changed when the user itself is selected as target.")]
        public bool alwaysClassSingle = false;
        [EditorHelp("Always Class Slots", "Always allow changing the class slots of the user.\nIf disabled, the class slots can only be changed when the user itself is selected as target.")]
        public bool alwaysClassSlots = false;
        [EditorHelp("Always AI Behaviours", "Always allow changing the AI behaviours of the user.\nIf disabled, the AI behaviours can only be changed when the user itself is selected as target.")]
        public bool alwaysAIBehaviours = false;
        [EditorHelp("Always AI Rulesets", "Always allow changing the AI rulesets of the user.\nIf disabled, the AI rulesets can only be changed when the user itself is selected as target.")]
        public bool alwaysAIRulesets = false;
    }
}
