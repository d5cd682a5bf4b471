/*
 * Configures an automatic attack and turns it into an ability action aimed at a target. GetAbility
 * resolves the ability from the attack type. GetInterval and GetAction both call it, so the
 * interval formula and the built action work on the same ability. GetAction then picks a target
 * according to the target type and flags the action as an auto attack. It returns null when the
 * ability can't be used, is out of range or ends up with no target.
 */
using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
    public class AutoAttack : BaseData
    {
        [EditorHelp("Auto Attack Type", "Select the type of auto attack that will be used:\n- None: No auto attack is used.\n- Base Attack: Uses the combatant's base attack.\n- Counter Attack: Uses the combatant's counter attack.\n- Abiltiy: Uses a defined ability, can also use abilities not available to the combatant.\n- Shortcut Slot Ability: Uses an ability stored in a shortcut slot.")]
        public AutoAttackType type = AutoAttackType.None;
        [EditorHelp("Target Type", "Select the possible targets for auto attacks:\n- All: All combatants can be targeted (group/individual targets are prioritized).\n- Group Targets: Only a selected group target is used.\n- Individual Targets: Only a selected individual target is used.\n- Group and Individual: Only a selected group or individual target is used."), 
        EditorCondition("type", AutoAttackType.None), EditorElseCondition(), EditorEndCondition()]
        public AutoAttackTargetType targetType = AutoAttackTargetType.All;
        [EditorSeparator(), EditorCondition("type", AutoAttackType.Ability), EditorEndCondition()]
        public ActiveAbilitySelection ability = new ActiveAbilitySelection();
        [EditorSeparator(), EditorAutoInit(), EditorCondition("type", AutoAttackType.ShortcutSlotAbility), EditorEndCondition()]
        public ShortcutSlot shortcutSlot;
        [EditorHelp("Time Interval (s)", "The time in seconds between 2 auto attacks.\nThe time starts counting after an auto attack (battle animation) is finished.\nUsing a formula has the used ability available as (local) selected data via the selected key 'action'."),
        EditorCondition("type", AutoAttackType.None), EditorElseCondition(), EditorEndCondition()]
        public FloatValue<GameObjectSelection> intervalValue = new FloatValue<GameObjectSelection>(0.0f);

        /// <summary>
        /// Returns null for None. It also returns null for a shortcut slot whose content isn't an
        /// ability shortcut or whose reported combatant isn't the user.
        /// </summary>
        public AbilityShortcut GetAbility(Combatant user)
        {
            if (type == AutoAttackType.BaseAttack)
                return user.Abilities.GetCurrentBaseAttack();
            else if (type == AutoAttackType.CounterAttack)
                return user.Abilities.GetCounterAttack();
            else if (type == AutoAttackType.Ability)
            {
                AbilityShortcut abilityShortcut = this.ability.GetAbility(user);
                // If the user doesn't hold the selected ability, a new shortcut is created, so the
                // auto attack can still use it.
                if (abilityShortcut == null)
                    abilityShortcut = this.ability.CreateShortcut(AbilityState.None);
                return abilityShortcut;
            }
            else if (type == AutoAttackType.ShortcutSlotAbility)
            {
                Combatant c = null;
                AbilityShortcut abilityShortcut = this.shortcutSlot.GetShortcut(user, out c) as AbilityShortcut;
                // The slot's shortcut is used only when the combatant returned through c is the
                // user itself.
                if (abilityShortcut != null && user == c)
                    return abilityShortcut;
            }
            return null;
        }

        public float GetInterval(Combatant user)
        {
            AbilityShortcut ability = this.GetAbility(user);
            // A DataCall carrying the ability's selected data is built only when an ability exists
            // and the interval value needs a call. Otherwise the user's own call is used.
            return this.intervalValue.GetValue(ability != null && this.intervalValue.NeedsCall ? new DataCall(user, null, ability.GetSelectedData()) : user.Call);
        }

        public BaseAction GetAction(Combatant user)
        {
            BaseAction action = null;
            AbilityShortcut ability = this.GetAbility(user);
            // The ability must not be usable in UseableIn.None and must pass CanUse. Otherwise
            // action stays null and null is returned.
            if (ability != null && !ability.IsUseable(UseableIn.None) && ability.CanUse(user, false, true))
                action = new AbilityAction(user, ability);
            if (action != null)
            {
                // All tries the group's target first and then the user's own target. If neither
                // can be targeted, it falls back to automatic targeting.
                if (this.targetType == AutoAttackTargetType.All)
                {
                    Combatant autoAttackTarget = user.Group.SelectedTargets.GetAutoAttackTarget(user);
                    if(autoAttackTarget == null || !ability.CanTarget(user, autoAttackTarget))
                        autoAttackTarget = user.SelectedTargets.GetAutoAttackTarget(user);
                    if (autoAttackTarget != null && ability.CanTarget(user, autoAttackTarget))
                        action.SetTarget(autoAttackTarget);
                    else
                    {
                        List<Combatant> enemyList = new List<Combatant>();
                        List<Combatant> friendlyList = new List<Combatant>();
                        // Gathers enemy and friendly combatants in battle range around the user.
                        // AutoTarget gets these lists together with the user's last targets.
                        ORK.Game.Combatants.Get(ref enemyList, ref friendlyList, user, true, Battle.BattleRange, Consider.Ignore, Consider.Yes);
                        action.AutoTarget(user.Battle.LastTargets, enemyList, friendlyList);
                    }
                }
                else if (this.targetType == AutoAttackTargetType.GroupTargets)
                {
                    Combatant autoAttackTarget = user.Group.SelectedTargets.GetAutoAttackTarget(user);
                    if (autoAttackTarget != null && ability.CanTarget(user, autoAttackTarget))
                        action.SetTarget(autoAttackTarget);
                }
                else if (this.targetType == AutoAttackTargetType.IndividualTargets)
                {
                    Combatant autoAttackTarget = user.SelectedTargets.GetAutoAttackTarget(user);
                    if (autoAttackTarget != null && ability.CanTarget(user, autoAttackTarget))
                        action.SetTarget(autoAttackTarget);
                }
                else if (this.targetType == AutoAttackTargetType.GroupAndIndividual)
                {
                    Combatant autoAttackTarget = user.Group.SelectedTargets.GetAutoAttackTarget(user);
                    if (autoAttackTarget == null || !ability.CanTarget(user, autoAttackTarget))
                        autoAttackTarget = user.SelectedTargets.GetAutoAttackTarget(user);
                    if (autoAttackTarget != null && ability.CanTarget(user, autoAttackTarget))
                        action.SetTarget(autoAttackTarget);
                }
                action.autoAttackFlag = true;
                // The action is discarded when it is out of range, has a null target, or has an
                // empty target list. The null check comes first, so Count is read only on a
                // non-null target.
                if(!(action.InRange() && action.target != null) || action.target.Count == 0)
                    action = null;
            }
            return action;
        }
    }
}
