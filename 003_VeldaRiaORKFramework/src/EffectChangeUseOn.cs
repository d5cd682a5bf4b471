/*
 * Holds the "Use On" settings that decide when an owning EffectStatusChange fires, and answers two
 * of its questions: whether a removal origin counts and whether the current phase counts.
 * EffectStatusChange reads these fields in its On* methods: it first requires settings.HasUseOn
 * and a matching useOn value, then consults the group of fields for that event. Only the fields
 * grouped under the chosen useOn value matter; the editor conditions tie each group to that value.
 * The remove flags feed CheckRemoveOrigin and the phase flags feed CheckPhase; the action, target,
 * custom and status value fields are checked directly by EffectStatusChange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Define when a status change is used
	/// </summary>
	public class EffectChangeUseOn
		: BaseData
	{
		#region Fields
		
		/// <summary>
		/// A single enum value, so one status change reacts to exactly one kind of event; for more
		/// events, several status changes are needed.
		/// </summary>
		[EditorHelp("Use On", "Select when the status change will be used:\n- Apply: When the status effect is applied.\n- Remove: When the status effect is removed.\n- Turn Start: At the start of every turn (while applied).\n- Turn End: At the end of every turn (while applied).\n- Time: Every defined seconds.\n- Action Start: When the target starts an action (while applied).\n- Action End: When the target ends an action (while applied).\n- Battle Turn Start: At the start of every battle turn (while applied).\n- Battle Turn End: At the end of every battle turn (while applied).\n- Phase Start: At the start of a phase ('Phase' battles only).\n- Phase End: At the end of a phase ('Phase' battles only).\n- Custom: When a schematic uses a 'Custom Status Effect' node with a matching key on the combatant.\n- Status Value Change: When a defined status value of the target was changed.\n- Selected As Target: When the target was selected as a target of an action.\n- Death: When the target died (but before adding a death action, can be used to stop death).\n\nPlease note that battle turns are only used in 'Turn Based', 'Active Time' and 'Phase' battles and are independent of individual combatants.\nIn 'Active Time' battles, a battle turn lasts until each combatant (that's able to) has performed 1 action.\nEnd and start happen at the same time, as when a battle turn ends, the next starts immediately.", "")]
		[EditorSeparator]
		public EffectStatusValueSetOn useOn = EffectStatusValueSetOn.Apply;

		#region Time
		/// <summary>
		/// Read by EffectStatusChange.GetTime through GetValue(call), and only while useOn is Time;
		/// otherwise GetTime returns -1.
		/// </summary>
		[EditorHelp("Use Every (s)", "The time between uses in seconds.")]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> useEvery;

		[EditorHelp("Initial Use", "The first use happens when the status effect is applied.\nIf disabled, the first use happens after the defined time.", "")]
		[EditorCondition("useOn", EffectStatusValueSetOn.Time)]
		[EditorSeparator]
		public bool timeInitialUse = true;

		[EditorHelp("Only Once", "The status change will only be used once.", "")]
		public bool timeOnlyOnce = false;

		/// <summary>
		/// EffectStatusChange.CanChangeTime returns this when the target is not in battle and
		/// timeInBattle when it is.
		/// </summary>
		[EditorHelp("In Field", "The time will be reduced and start the status change in the field.\nThis also includes the 'Initial Use' setting.")]
		[EditorIndent]
		public bool timeInField = true;

		[EditorHelp("In Battle", "The time will be reduced and start the status change in battles.\nThis also includes the 'Initial Use' setting.")]
		[EditorIndent]
		[EditorEndCondition]
		public bool timeInBattle = true;
		#endregion

		#region Apply
		/// <summary>
		/// EffectStatusChange.OnApply picks onReApply for a reapply and onApply otherwise, so
		/// enabling both makes the change fire on first application and on every reapplication.
		/// </summary>
		[EditorHelp("On Apply", "Used when the status effect is applied (i.e. not yet applied).")]
		[EditorSeparator]
		[EditorCondition("useOn", EffectStatusValueSetOn.Apply)]
		public bool onApply = true;

		[EditorHelp("On Reapply", "Used when the status effect is reapplied (i.e. already applied but added again).")]
		[EditorEndCondition]
		public bool onReApply = false;
		#endregion

		#region Remove
		/// <summary>
		/// Each flag is returned by CheckRemoveOrigin for its matching EffectRemoveOrigin, so
		/// disabling one suppresses the change only for that removal cause.
		/// </summary>
		[EditorHelp("By Duration", "Used when the status effect is removed by the duration ending (time/turns).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Effect Removed By")]
		[EditorCondition("useOn", EffectStatusValueSetOn.Remove)]
		public bool removeDuration = true;

		[EditorHelp("By End With Battle", "Used when the status effect is removed by the end of a battle ('End With Battle' setting).", "")]
		public bool removeEndWithBattle = true;

		[EditorHelp("By End On Attack", "Used when the status effect is removed by the an attack ('End On Attack' setting).", "")]
		public bool removeEndOnAttack = true;

		[EditorHelp("By End On Death", "Used when the status effect is removed by death ('End On Death' setting).", "")]
		public bool removeEndOnDeath = true;

		[EditorHelp("By End On Ability", "Used when the status effect is removed by an ability being used ('End On Ability' settings).\nPlease note that this only applies to the 'End On Ability' settings of the effect, not status effect changes from an ability.", "")]
		public bool removeEndOnAbility = true;

		[EditorHelp("By End On Item", "Used when the status effect is removed by an item being used ('End On Item' settings).\nPlease note that this only applies to the 'End On Item' settings of the effect, not status effect changes from an item.", "")]
		public bool removeEndOnItem = true;

		[EditorHelp("By Other", "Used when the status effect is removed any other way.\nE.g. status effect changes from abilities or items, schematics, turn bonuses, etc.", "")]
		[EditorEndCondition]
		public bool removeOther = true;
		#endregion

		#region Phase
		/// <summary>
		/// When enabled, CheckPhase accepts any phase and userPhase/targetPhase are ignored.
		/// </summary>
		[EditorHelp("Any Phase", "Used during any faction's phase.")]
		[EditorSeparator]
		[EditorCondition("useOn", EffectStatusValueSetOn.PhaseStart)]
		[EditorCondition("useOn", EffectStatusValueSetOn.PhaseEnd)]
		public bool anyPhase = true;

		[EditorHelp("User Phase", "Used during the user's phase.\nThe user is the combatant who applied the status effect to the target.")]
		[EditorCondition("anyPhase", false)]
		public bool userPhase = false;

		[EditorHelp("Target Phase", "Used during the target's phase.\nThe target is the combatant with the status effect applied.")]
		[EditorEndCondition(2)]
		public bool targetPhase = true;
		#endregion

		#region Custom
		/// <summary>
		/// OnCustom compares this with the node's key using string equality, so the match is exact
		/// and case-sensitive.
		/// </summary>
		[EditorHelp("Custom Key", "The status change is used when a 'Custom Status Effect' node with a matching key is used.")]
		[EditorSeparator]
		[EditorWidth(true)]
		[EditorCondition("useOn", EffectStatusValueSetOn.Custom)]
		[EditorEndCondition]
		public string customKey = "";
		#endregion

		#region StatusValueChange
		/// <summary>
		/// EffectStatusChange.OnStatusValueChange passes the changed status, the change amount and
		/// either the effect's normal or switched call, depending on switchUserTarget.
		/// </summary>
		[EditorAutoInit]
		[EditorCondition("useOn", EffectStatusValueSetOn.StatusValueChange)]
		[EditorEndCondition]
		public StatusValueChangeCheck statusValueChange;
		#endregion

		#region SelectedAsTarget
		/// <summary>
		/// When true, OnSelectedAsTarget passes only if the effect's user is the action's user, and
		/// the ally/enemy flags below are not consulted.
		/// </summary>
		[EditorHelp("Only By User", "Only used when effect's user selects the effect's target as a target of an action.\nThe user is the combatant who applied the status effect to the target.")]
		[EditorSeparator]
		[EditorCondition("useOn", EffectStatusValueSetOn.SelectedAsTarget)]
		public bool selectedAsTargetOnlyUser = true;

		/// <summary>
		/// Chosen by whether the effect's target counts the action's user as an enemy: enemies read
		/// selectedAsTargetEnemies, everyone else reads this flag.
		/// </summary>
		[EditorHelp("By Allies", "Used when allies select the effect's target as a target of an action.")]
		[EditorCondition("selectedAsTargetOnlyUser", false)]
		public bool selectedAsTargetAllies = false;

		[EditorHelp("By Enemies", "Used when enemies select the effect's target as a target of an action.")]
		[EditorEndCondition(2)]
		public bool selectedAsTargetEnemies = true;
		#endregion

		#region ActionEnd
		/// <summary>
		/// In EffectStatusChange.CheckAction, when the effect's target is the action user only this
		/// flag decides; the target flags below are used only when it is not the user.
		/// </summary>
		[EditorHelp("Is Action User", "The effect's target is the user of the action.")]
		[EditorSeparator]
		[EditorCondition("useOn", EffectStatusValueSetOn.ActionStart)]
		[EditorCondition("useOn", EffectStatusValueSetOn.ActionEnd)]
		public bool isActionUser = true;

		[EditorHelp("Is Action Target", "The effect's target is a target of the action.")]
		public bool isActionTarget = false;

		/// <summary>
		/// Mirrors selectedAsTargetOnlyUser: when true the action's user must be the effect's user,
		/// otherwise actionTargetAllies or actionTargetEnemies is picked by the target's enemy
		/// test.
		/// </summary>
		[EditorHelp("Only By User", "Only used when effect's user is the user of the action.\nThe user is the combatant who applied the status effect to the target.")]
		[EditorIndent]
		[EditorCondition("isActionTarget", true)]
		public bool actionTargetOnlyUser = true;

		[EditorHelp("By Allies", "Used when an ally of the effect's target is the user of the action.")]
		[EditorIndent]
		[EditorCondition("actionTargetOnlyUser", false)]
		public bool actionTargetAllies = false;

		[EditorHelp("By Enemies", "Used when an enemy of the effect's target is the user of the action.")]
		[EditorIndent]
		[EditorEndCondition(3)]
		public bool actionTargetEnemies = true;
		#endregion

		#region Action Check
		/// <summary>
		/// Shared by ActionStart, ActionEnd and SelectedAsTarget; in every case its CheckAction
		/// must also pass, on top of the user/target flags.
		/// </summary>
		[EditorFoldout("Action Checks", "Define which actions will be allowed.\nDon't add any action check to use any action.")]
		[EditorAutoInit]
		[EditorCondition("useOn", EffectStatusValueSetOn.ActionStart)]
		[EditorCondition("useOn", EffectStatusValueSetOn.ActionEnd)]
		[EditorCondition("useOn", EffectStatusValueSetOn.SelectedAsTarget)]
		[EditorEndFoldout]
		[EditorEndCondition]
		public EffectActionCheckSettings actionCheck;
		#endregion
		
		#endregion

		#region Public

		#region CheckRemoveOrigin(EffectRemoveOrigin removeOrigin)
		/// <summary>
		/// Checks if the effect is removed by the removeOrigin.
		/// </summary>
		/// <returns><c>false</c> if the effect is not removed by the origin, <c>true</c> otherwise.</returns>
		/// <param name="removeOrigin">Remove origin.</param>
		public virtual bool CheckRemoveOrigin(EffectRemoveOrigin removeOrigin)
		{
			// Example: a removal by duration with removeDuration set to false returns false, so
			// OnRemove returns false and the change is skipped.
			if(EffectRemoveOrigin.Duration == removeOrigin)
			{
				return this.removeDuration;
			}
			else if(EffectRemoveOrigin.EndWithBattle == removeOrigin)
			{
				return this.removeEndWithBattle;
			}
			else if(EffectRemoveOrigin.EndOnAttack == removeOrigin)
			{
				return this.removeEndOnAttack;
			}
			else if(EffectRemoveOrigin.EndOnDeath == removeOrigin)
			{
				return this.removeEndOnDeath;
			}
			else if(EffectRemoveOrigin.EndOnAbility == removeOrigin)
			{
				return this.removeEndOnAbility;
			}
			else if(EffectRemoveOrigin.EndOnItem == removeOrigin)
			{
				return this.removeEndOnItem;
			}
			else if(EffectRemoveOrigin.Other == removeOrigin)
			{
				return this.removeOther;
			}
			// Origins not matched above fall through to true, so they never suppress the change.
			return true;
		}
		#endregion

		#region CheckPhase(StatusEffect effect)
		/// <summary>
		/// Checks if the current phase allows using the status change.
		/// </summary>
		/// <returns><c>true</c>, if phase was allowed, <c>false</c> otherwise.</returns>
		/// <param name="effect">Status effect.</param>
		public virtual bool CheckPhase(StatusEffect effect)
		{
			// Outside a phase battle this returns false, so OnPhaseStart and OnPhaseEnd never fire
			// in other battle systems or in the field.
			if(ORK.Battle.IsPhase())
			{
				if(this.anyPhase)
				{
					return true;
				}
				else
				{
					// The cast relies on IsPhase having confirmed a phase battle. Either enabled
					// side may match; example: userPhase false, targetPhase true and the target's
					// faction is current gives true, even if the user's faction is not.
					return (this.userPhase && ((PhaseBattleSystem)ORK.Battle.System.settings).IsCurrentFaction(effect.User.Faction))
						|| (this.targetPhase && ((PhaseBattleSystem)ORK.Battle.System.settings).IsCurrentFaction(effect.Target.Faction));
				}
			}
			return false;
		}
		#endregion
		
		#endregion
	}
}
