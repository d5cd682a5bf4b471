/*
 * Applies a configurable add, subtract or set change to one status value of a target combatant,
 * and also supplies the numbers used for use-cost checks, cost texts, HUD cost entries and change
 * previews. Most paths first resolve the selected status value asset and run the optional
 * user/target conditions through CheckConditions, and the cost paths pass the user as both user
 * and target. GetChange and the two display variants compute a raw amount (optionally a percent of
 * the status value's maximum) and hand it to GetModifiedChange. That method applies modifier
 * changes, status change modifiers, defend rate, efficiency, damage factor/multiplier and rounding
 * in that order. Use adds a block roll around the applied change, then handles aggression, damage
 * animations, cast/action cancelling and absorption.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Animations;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status change type for status values.
	/// </summary>
	[EditorSettingInfo("Status Value", "Changes a status value.")]
	public class StatusValueStatusChangeType : BaseStatusChangeType
	{
		/// <summary>
		/// Use, CanUse, GetHUDCost, GetChangeInfo and GetUnmodifiedStatusValueChanges skip their
		/// work while no asset is stored here; CanUse then returns true and GetChangeInfo returns
		/// false.
		/// </summary>
		[EditorHelp("Status Value", "Select the status value that will be changed.", "")]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();
		[EditorHelp("Ignore Limit", "Ignore the damage/refresh limits of 'Consumable' type status values.", "")]
		public bool ignoreLimit = false;
		[EditorHelp("Ignore Barrier", "Ignore the barrier values of 'Consumable' type status values and target the status value directly.\n" +
			"If disabled, any barrier status values will first try to consume damage.", "")]
		public bool ignoreBarrier = false;
		[EditorHelp("Ignore Change Modifier", "Ignore the status change modifier of the combatant's status value (i.e. uses 100 % modifier).\n" +
			"If disabled, status change modifier bonuses will be used.", "")]
		public bool ignoreStatusChangeModifier = false;
		/// <summary>
		/// Read only by CanUse: when true, CanUse returns true without computing the cost at all.
		/// </summary>
		[EditorHelp("Exceed Use Cost", "Use costs can exceed the status value's available amount.\n" +
			"The combatant can use the action even if the value of the status value isn't high enough.\n" +
			"E.g. user has 100 MP and use cost is 120, the ability can still be used.\n" +
			"This is only used by use cost checks.", "")]
		public bool exceedUseCost = false;
		[EditorHelp("Show Flying Text", "The status value's change flying text will be displayed (if defined).\n" +
			"If disabled, the no flying text will appear (e.g. use this for 'Use Costs' of abilities).", "")]
		public bool showFlyingText = true;
		[EditorHelp("Show Console", "The status value's change will be displayed in the console (if used).\n" +
			"If disabled, no notification will appear (e.g. use this for 'Use Costs' of abilities).", "")]
		public bool showConsole = true;

		/// <summary>
		/// Add and Sub apply the same computed amount in opposite directions, with Sub negating it
		/// when applying and previewing, while Set treats the computed amount as the new absolute
		/// value.
		/// </summary>
		[EditorHelp("Operator", "Decides how the status value will be changed.\n" +
			"- Add: The value will be added to the status value.\n" +
			"- Sub: The value will be subtracted from the status value.\n" +
			"- Set: The status value will be set to the value.", "")]
		[EditorSeparator]
		public SimpleOperator simpleOperator = SimpleOperator.Add;
		[EditorHelp("Change Value", "The value used to change the status value.\n" +
			"For 'Percent', this value defines the percent of the status value's maximum value that will be used.")]
		public FloatValue<GameObjectSelection> changeValue = new FloatValue<GameObjectSelection>();

		/// <summary>
		/// When enabled, GetDisplayChangeMin/Max read previewMinValue/previewMaxValue instead of
		/// changeValue; GetChange, used by Use and CanUse, always reads changeValue.
		/// </summary>
		[EditorHelp("Use Min/Max Preview", "Define values for minimum and maximum change that will be displayed for status change previews and use costs.\n" +
			"E.g. use this when using a formula or random value to be able to display a value range.\n" +
			"If disabled, uses the defined change value.")]
		[EditorSeparator]
		public bool useMinMaxPreview = false;
		[EditorHelp("Preview Minimum Value", "The minimum preview value that will be displayed.")]
		[EditorCondition("useMinMaxPreview", true)]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> previewMinValue;
		[EditorHelp("Preview Maximum Value", "The maximum preview value that will be displayed.")]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> previewMaxValue;

		/// <summary>
		/// Multiplied in last, together with damage factor and damage multiplier, after modifier
		/// changes, change modifiers and defend rate.
		/// </summary>
		[EditorHelp("Efficiency", "The value will be multiplied by this number before used on a status value.\n" +
			"E.g. 1.5 will increase the value by 50 %.", "")]
		[EditorSeparator]
		public FloatValue<GameObjectSelection> efficiency = new FloatValue<GameObjectSelection>(1);
		/// <summary>
		/// With Percent the configured amount is read as a percentage of GetMaxValue, e.g. 10 on a
		/// maximum of 250 gives 25 before any modifier.
		/// </summary>
		[EditorHelp("Change In", "Either use the value in percent or the defined value.\n" +
			"'Consumable' type status values use their maximum status value to calculate the percent value.", "")]
		public ValueSetter changeIn = ValueSetter.Value;
		[EditorHelp("Rounding", "Rounds the change value:\n" +
			"- Default: Uses the default rounding defined in 'Game > Game Settings'.\n" +
			"- None: No rounding.\n" +
			"- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n" +
			"- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n" +
			"- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		public Rounding rounding = Rounding.Default;

		[EditorHelp("Cancel Casting", "If the combatant is currently casting an action (and it's cancelable), the cast is canceled.", "")]
		[EditorSeparator]
		public bool cancelCasts = false;
		[EditorHelp("Cancel Action", "If the combatant is currently using an action (and it's use is cancelable), the action is canceled.", "")]
		public bool cancelActions = false;

		[EditorHelp("Blockable", "This status value change can be blocked (decided by the combatants block chance).", "")]
		public bool blockable = false;
		[EditorHelp("Ignore Defend", "The ability ignores if the combatant is currently defending.", "")]
		public bool ignoreDefend = false;

		[EditorHelp("Use Absorb Effect", "Absorb settings from status effects will be used to absorb damage dealt by this ability/item.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Absorb Settings")]
		public bool useAbsorbEffect = false;
		/// <summary>
		/// Only consulted when useAbsorbEffect is off; Use then asks absorbSettings.CanAbsorb with
		/// the computed change before absorbing.
		/// </summary>
		[EditorHelp("Absorb Damage", "The user of the ability/item absorbs the dealt damage.", "")]
		[EditorCondition("useAbsorbEffect", false)]
		[EditorDefaultValue(false)]
		public bool absorb = false;
		[EditorCondition("absorb", true)]
		[EditorAutoInit]
		[EditorEndCondition(2)]
		public AbsorbStatusValue absorbSettings;

		/// <summary>
		/// Modifier changes only take effect on status values where IsConsumable is true; while
		/// this is off, ContainsAttackModifier reports false.
		/// </summary>
		[EditorHelp("Use Modifier Changes", "Use attack/defence modifiers to influence the change value.", "")]
		[EditorSeparator]
		public bool useModifierChanges = false;
		[EditorSeparator]
		[EditorCondition("useModifierChanges", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StatusValueModifierChange modifierChanges;

		/// <summary>
		/// With Target, CheckConditions swaps the roles and builds the DataCall with the target as
		/// user and the user as target.
		/// </summary>
		[EditorHelp("Check On", "Select if conditions will be checked:\n" +
			"- None: No conditions will be used.\n" +
			"- User: The user will be checked (using the user as 'User' and the target as 'Target').\n" +
			"- Target: The target will be checked (using the target as 'User' and the user as 'Target').\n" +
			"The status value change will only happen if the conditions are valid.", "")]
		[EditorFoldout("Conditions", "Optionally check for valid conditions to determine if this value change will be used.\n" +
			"E.g. use combatant status or variable conditions on the user or target.", "", initialState = false)]
		public RequirementTargetType checkConditionOn = RequirementTargetType.None;
		/// <summary>
		/// Only read when checkConditionOn is User or Target; with None this setting is never
		/// touched.
		/// </summary>
		[EditorEndFoldout]

		[EditorSeparator]
		[EditorLabel("The 'Local' origin for variables and selected data will refer to the source of the status change, e.g. the local variables/selected data of the schematic animating the action.\n" +
			"The user and target are available as 'User' and 'Target' origins.")]
		[EditorCondition("checkConditionOn", RequirementTargetType.None)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit]
		public GeneralConditionSetting<GameObjectSelection> conditions;

		/// <summary>
		/// Only to support old file versions.
		/// </summary>
		/// <param name="data"></param>
		public override void SetData(DataObject data)
		{
			// The base load runs first, so the converted float below is what remains in efficiency
			// afterwards.
			base.SetData(data);

			// efficiency was a float in old files and is a float value now.
			if (data.Contains<float>(nameof(this.efficiency)))
			{
				// Starts at 1 (no scaling), which is kept if Get leaves the variable unchanged.
				float efficiency = 1;
				data.Get(nameof(this.efficiency), ref efficiency);
				this.efficiency = new FloatValue<GameObjectSelection>(efficiency);
			}
		}

		/// <summary>
		/// String of the type.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.status.ToString();
		}

		/// <summary>
		/// Uses the status change.
		/// </summary>
		/// <param name="user"></param>
		/// <param name="target"></param>
		/// <param name="flyingTextTargetObject"></param>
		/// <param name="damageFactor"></param>
		/// <param name="damageMultiplier"></param>
		/// <param name="changeSource">The source of the status change (e.g. an ability).</param>
		/// <param name="results"></param>
		/// <param name="isCritical"></param>
		/// <param name="damageType">The damage type of using the attribute change.</param>
		public override void Use(StatusChange parentChange, Combatant user, Combatant target, GameObject flyingTextTargetObject, float damageFactor, float damageMultiplier, object changeSource, ActionResults results, bool isCritical, DamageType damageType, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// A missing asset or failed condition makes the whole change a no-op, with no result
			// counters touched.
			if (this.status.StoredAsset != null && this.CheckConditions(user, target, localVariables, selectedData))
			{
				StatusValue statusValue = target.Status.Get(this.status.StoredAsset.Settings);

				// The block roll uses the target's block chance against this user; a blocked
				// change skips all value, aggression, cancel and absorb handling below.
				if (this.blockable && Maki.GameSettings.CheckRandom(target.Status.GetBlockChance(user)))
				{	// block
					// results is optional; counters are only incremented when a collector is
					// passed.
					if (results != null)
					{
						++results.block;
					}
					
					// The block animation plays only if battle settings allow damage animations
					// during actions or the target isn't currently in an action.
					if (damageType != null && damageType.useBlock && (ORK.BattleSettings.playDamageAnim || CombatantActionState.InAction != target.Actions.ActionState))
					{
						target.Animations.Play(damageType.blockAnimationType);
					}

					if (this.showFlyingText)
					{
						statusValue.Setting.ShowBlockFlyingText(target, flyingTextTargetObject);
					}
				}
				else
				{	// success
					// Each successful change counts once, as either a critical or a normal hit,
					// never both.
					if (results != null)
					{
						if (isCritical)
						{
							++results.critical;
						}
						else
						{
							++results.hit;
						}
					}

					// The same change source object goes to GetChange (and from there to the
					// modifier changes) and to the value access calls below.
					StatusValueChangeSource changeInfo = new StatusValueChangeSource(changeSource, user, flyingTextTargetObject, localVariables, selectedData);
					// showImmunityNotification is true only on this path; preview and cost paths
					// pass false.
					int change = this.GetChange(user, target, statusValue, damageFactor, damageMultiplier, localVariables, selectedData, changeInfo, true);
					// Captured before the change so the damage check below can compare it with
					// RealValue read afterwards.
					int oldValue = statusValue.RealValue;

					if (SimpleOperator.Add == this.simpleOperator)
					{   // add
						// Normal-type status values get the change on their base value as well as
						// on the current value; other types only on the current value.
						if (statusValue.IsNormal())
						{
							statusValue.AddBaseValueAccess(change);
						}
						statusValue.AddValueAccess(change, isCritical, false, false, this.ignoreLimit, this.ignoreBarrier, this.showFlyingText, this.showConsole, changeInfo);
					}
					else if (SimpleOperator.Sub == this.simpleOperator)
					{	// subtract
						if (statusValue.IsNormal())
						{
							statusValue.AddBaseValueAccess(-change);
						}
						// The computed amount is negated for Sub, so a configured 30 applies -30.
						statusValue.AddValueAccess(-change, isCritical, false, false, this.ignoreLimit, this.ignoreBarrier, this.showFlyingText, this.showConsole, changeInfo);
					}
					else if (SimpleOperator.Set == this.simpleOperator)
					{	// set
						if (statusValue.IsNormal())
						{
							statusValue.SetBaseValueAccess(change);
						}
						// Set passes the computed amount as the absolute target value, not as a
						// difference.
						statusValue.SetValueAccess(change, isCritical, this.ignoreLimit, this.ignoreBarrier, this.showFlyingText, this.showConsole, changeInfo);
					}

					// Called after every successful change, whichever operator ran.
					target.Status.MarkStatusBoundsCheck();

					// Only a drop of a consumable status value counts as damage, e.g. 100 to 70 is
					// damage and 70 to 100 is not; increases, unchanged values and other types
					// skip aggression and damage animation.
					if (statusValue.IsConsumable() && oldValue - statusValue.RealValue > 0)
					{	// did damage, no refresh
						// The target may turn aggressive on damage and records this user as its
						// attacker.
						ORK.Access.Combatant.CheckAggressive(target, AggressionType.OnDamage, user);
						ORK.Access.Combatant.SetAttackedBy(target, user, true);

						// The damage animation plays if battle settings allow it during actions or
						// the target isn't acting, or if this change or its parent change cancels
						// actions and the target's current action can be canceled; the actual
						// cancelling happens further down, after the animation is started.
						if (statusValue.Setting.animateDamage && damageType != null && ((ORK.BattleSettings.playDamageAnim || CombatantActionState.InAction != target.Actions.ActionState) ||
																						(this.cancelActions || parentChange.cancelActions) && target.Actions.Current != null && target.Actions.Current.CanCancelAction()))
						{
							// A critical without useCriticalDamage falls through to the normal
							// damage animation, if useDamage is enabled.
							if (isCritical && damageType.useCriticalDamage)
							{
								target.Animations.Play(damageType.criticalDamageAnimationType);
							}
							else if (damageType.useDamage)
							{
								target.Animations.Play(damageType.damageAnimationType);
							}
						}
					}

					// Requested whenever enabled, whether or not damage was dealt.
					if (this.cancelCasts)
					{
						target.Actions.CancelCastAccess();
					}

					// Only this change's own cancelActions flag is checked here, while the
					// animation test above also looks at the parent change.
					if (this.cancelActions && target.Actions.Current != null && target.Actions.Current.CanCancelAction())
					{
						target.Actions.Current.StopAction();
					}

					// absorb
					AbsorbStatusValue absorbSetting = null;
					// The absorb effect from the user's status effects takes precedence; local
					// absorbSettings are only used when it is off and absorb is on. Both receive
					// the computed amount before the Sub negation.
					if (this.useAbsorbEffect)
					{
						absorbSetting = user.Status.Effects.GetAbsorb(this.status.StoredAsset.Settings, change);
					}
					else if (this.absorb && this.absorbSettings.CanAbsorb(change))
					{
						absorbSetting = this.absorbSettings;
					}

					if (absorbSetting != null)
					{
						// Absorption uses the same limit, barrier, flying text and console flags
						// as the main change.
						absorbSetting.Absorb(user, target, localVariables, selectedData, this.status.StoredAsset.Settings, change, isCritical, this.ignoreLimit, this.ignoreBarrier, this.showFlyingText, this.showConsole,
											 changeSource);
					}
				}
			}
		}

		/// <summary>
		/// Returns true if the combatant has enough to use this action.
		/// </summary>
		/// <param name="user"></param>
		/// <returns></returns>
		public override bool CanUse(Combatant user, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// Conditions are tested with the user in both roles; a missing asset or failed
			// condition counts as usable, because the cost wouldn't apply.
			if (!this.exceedUseCost && this.status.StoredAsset != null && this.CheckConditions(user, user, localVariables, selectedData))
			{
				StatusValue statusValue = user.Status.Get(this.status.StoredAsset.Settings);

				int currentValue = statusValue.GetValue();
				// Damage factor and multiplier are 1 and there is no source, so the cost has no
				// damage scaling and shows no immunity notification.
				int change = this.GetChange(user, user, statusValue, 1, 1, localVariables, selectedData, null, false);

				// && binds tighter than ||, so these are two separate cases: Add with a negative
				// amount or Sub with a positive amount fails when the current value is below the
				// amount removed. E.g. Sub 120 on 100 fails, Add -120 on 100 fails too; Set never
				// fails here.
				if (this.IsAdd && 0 > change && currentValue < -change || this.IsSub && 0 < change && currentValue < change)
				{	// enough?
					return false;
				}
			}

			return true;
		}
		
		/// <summary>
		/// Gets the costs text.
		/// </summary>
		/// <param name="user"></param>
		/// <param name="actionCost"></param>
		/// <param name="localVariables"></param>
		/// <param name="selectedData"></param>
		/// <param name="builder"></param>
		public override void GetCostText(Combatant user, float actionCost, VariableHandler localVariables, SelectedDataHandler selectedData, ref StringBuilder builder)
		{
			// Only the conditions are checked here; the text itself is built by the use cost
			// display settings.
			if (this.CheckConditions(user, user, localVariables, selectedData))
			{
				ORK.TextDisplaySettings.useCostDisplay.AddStatusValueChange(ref builder, user, this, localVariables, selectedData);
			}
		}

		/// <summary>
		/// Adds the cost to the HUD cost list.
		/// </summary>
		/// <param name="user"></param>
		/// <param name="list"></param>
		/// <param name="localVariables"></param>
		/// <param name="selectedData"></param>
		public override void GetHUDCost(Combatant user, List<HUDBaseCostWrapper> list, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			if (this.status.StoredAsset != null && this.CheckConditions(user, user, localVariables, selectedData))
			{
				StatusValue statusValue = user.Status.Get(this.status.StoredAsset.Settings);

				int min = 0;
				int max = 0;

				// A range is shown only if the display settings ask for range text and this change
				// defines preview values; otherwise min and max are the single computed cost.
				if (ORK.TextDisplaySettings.useCostDisplay.useMinMaxRangeText && this.useMinMaxPreview)
				{
					min = this.GetDisplayChangeMin(user, user, statusValue, 1, 1, localVariables, selectedData);
					max = this.GetDisplayChangeMax(user, user, statusValue, 1, 1, localVariables, selectedData);
				}
				else
				{
					min = this.GetChange(user, user, statusValue, 1, 1, localVariables, selectedData, null, false);
					max = min;
				}

				// Entries for the same status value are merged: an existing entry only has its
				// needed quantity raised by max (min is not added), and the method returns without
				// adding a new wrapper.
				for (int i = 0; i < list.Count; ++i)
				{
					if (list[i].IsCost(this.status.StoredAsset.Settings))
					{
						list[i].NeededQuantity += max;
						return;
					}
				}

				// No entry matched, so a new one starts with this change's min and max.
				list.Add(new HUDStatusValueCostWrapper(user, this.status.StoredAsset.Settings, min, max));
			}
		}



		/// <summary>
		/// Adds the change info into the info class to be used by the hud.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="user"></param>
		/// <param name="target"></param>
		/// <param name="damageMultiplier"></param>
		public override bool GetChangeInfo(StatusChangeInformation.Changes info, Combatant user, Combatant target, float damageMultiplier, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// While collecting unmodified changes (isUnmodifiedChanges) the conditions are not
			// checked.
			if (this.status.StoredAsset != null && (info.isUnmodifiedChanges || this.CheckConditions(user, target, localVariables, selectedData)))
			{	// status value exists and conditions are fulfilled
				StatusValue statusValue = target.Status.Get(this.status.StoredAsset.Settings);
				// Previews use damage factor 1 but the passed damage multiplier.
				int changeMin = this.GetDisplayChangeMin(user, target, statusValue, 1, damageMultiplier, localVariables, selectedData);
				int changeMax = this.GetDisplayChangeMax(user, target, statusValue, 1, damageMultiplier, localVariables, selectedData);

				// Sub negates both ends, e.g. a preview of 20..30 gives changeMin -20 and
				// changeMax -30.
				if (this.IsSub)
				{	// negativ
					changeMin = -changeMin;
					changeMax = -changeMax;
				}
				else if (this.IsSet)
				{
					// Set previews become differences: against the current value for unmodified
					// changes, otherwise against the min/max already gathered for this status
					// value ID. E.g. Set 50 on a current 80 gives -30.
					if (info.isUnmodifiedChanges)
					{
						int currentValue = statusValue.GetValue();
						changeMin -= currentValue;
						changeMax -= currentValue;
					}
					else
					{
						changeMin -= info.statusValueMin[statusValue.Setting.ID];
						changeMax -= info.statusValueMax[statusValue.Setting.ID];
					}
				}

				// Unmodified changes overwrite the entries for this ID directly; otherwise both
				// ends go through AddValuePreview, which also receives the barrier flag.
				if (info.isUnmodifiedChanges)
				{
					info.statusValueMin[statusValue.Setting.ID] = changeMin;
					info.statusValueMax[statusValue.Setting.ID] = changeMax;
				}
				else
				{
					statusValue.AddValuePreview(changeMin, ref info.statusValueMin, this.ignoreBarrier);
					statusValue.AddValuePreview(changeMax, ref info.statusValueMax, this.ignoreBarrier);
				}

				// True only when both ends are non-zero, so a range like 0..10 reports no change.
				return changeMin != 0 && changeMax != 0;
			}

			return false;
		}

		/// <summary>
		/// Gets status change info that is not including modifiers.
		/// This includes the status value layer id.
		/// </summary>
		/// <param name="user"></param>
		/// <param name="target"></param>
		/// <param name="localVariables"></param>
		/// <param name="selectedData"></param>
		/// <param name="statusValueChanges"></param>
		public override void GetUnmodifiedStatusValueChanges(Combatant user, Combatant target, VariableHandler localVariables, SelectedDataHandler selectedData, ref int[] statusValueChanges)
		{
			// Unlike GetChangeInfo, conditions are always checked here.
			if (this.status.StoredAsset != null && this.CheckConditions(user, target, localVariables, selectedData))
			{
				StatusValue statusValue = target.Status.Get(this.status.StoredAsset.Settings);
				int change = this.GetChange(user, target, statusValue, 1, 1, localVariables, selectedData, null, false);

				if (this.IsSub)
				{	// negativ
					change = -change;
				}
				else if (this.IsSet)
				{
					change -= statusValue.GetValue();
				}

				// Adds into the slot indexed by the setting ID, so the caller's array must cover
				// that ID and several changes to one value add up, e.g. Sub 20 and Add 5 give -15.
				statusValueChanges[statusValue.Setting.ID] += change;
			}
		}

		/// <summary>
		/// Checks if this change contains the attack modifier.
		/// </summary>
		/// <param name="user"></param>
		/// <param name="modifier"></param>
		/// <param name="attributeID"></param>
		public override bool ContainsAttackModifier(Combatant user, AttackModifierSetting modifier, int attributeID)
		{
			// Without modifier changes this change never reports an attack modifier.
			if (this.useModifierChanges)
			{
				return this.modifierChanges.ContainsAttackModifier(user, modifier, attributeID);
			}

			return false;
		}



		/// <summary>
		/// Reads changeValue, turns Percent into an absolute amount and runs it through
		/// GetModifiedChange; the int cast truncates toward zero, which matters with Rounding None,
		/// e.g. 14.8 gives 14 and -14.8 gives -14.
		/// </summary>
		public virtual int GetChange(Combatant user, Combatant target, StatusValue statusValue, float damageFactor, float damageMultiplier, VariableHandler localVariables, SelectedDataHandler selectedData,
									StatusValueChangeSource source, bool showImmunityNotification)
		{
			DataCall call = null;
			// The DataCall is only built if the value needs one, and is handed on so
			// GetModifiedChange can reuse it.
			if (this.changeValue.NeedsCall) call = new DataCall(user, target, localVariables, selectedData);
			float change = this.changeValue.GetValue(call);

			if (this.changeIn == ValueSetter.Percent)
			{	// percent
				// E.g. a maximum of 200 and a change of 15 give 30; a negative percentage gives a
				// negative amount.
				float max = statusValue.GetMaxValue();
				max *= change/100f;
				change = max;
			}

			return (int)this.GetModifiedChange(call, change, user, target, statusValue, damageFactor, damageMultiplier, localVariables, selectedData, source, showImmunityNotification);
		}



		/// <summary>
		/// Same steps as GetChange, but reads previewMinValue when min/max preview is on, and never
		/// passes a source or shows immunity notifications.
		/// </summary>
		public virtual int GetDisplayChangeMin(Combatant user, Combatant target, StatusValue statusValue, float damageFactor, float damageMultiplier, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			DataCall call = null;

			float change = 0;
			if (this.useMinMaxPreview)
			{
				if (this.previewMinValue.NeedsCall) call = new DataCall(user, target, localVariables, selectedData);
				change = this.previewMinValue.GetValue(call);
			}
			else
			{
				if (this.changeValue.NeedsCall) call = new DataCall(user, target, localVariables, selectedData);
				change = this.changeValue.GetValue(call);
			}

			if (this.changeIn == ValueSetter.Percent)
			{	// percent
				float max = statusValue.GetMaxValue();
				max *= change/100f;
				change = max;
			}

			return (int)this.GetModifiedChange(call, change, user, target, statusValue, damageFactor, damageMultiplier, localVariables, selectedData, null, false);
		}

		/// <summary>
		/// Mirror of GetDisplayChangeMin for previewMaxValue; nothing here enforces that max is not
		/// below min.
		/// </summary>
		public virtual int GetDisplayChangeMax(Combatant user, Combatant target, StatusValue statusValue, float damageFactor, float damageMultiplier, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			DataCall call = null;

			float change = 0;
			if (this.useMinMaxPreview)
			{
				if (this.previewMaxValue.NeedsCall) call = new DataCall(user, target, localVariables, selectedData);
				change = this.previewMaxValue.GetValue(call);
			}
			else
			{
				if (this.changeValue.NeedsCall) call = new DataCall(user, target, localVariables, selectedData);
				change = this.changeValue.GetValue(call);
			}

			if (this.changeIn == ValueSetter.Percent)
			{	// percent
				float max = statusValue.GetMaxValue();
				max *= change/100f;
				change = max;
			}

			return (int)this.GetModifiedChange(call, change, user, target, statusValue, damageFactor, damageMultiplier, localVariables, selectedData, null, false);
		}

		/// <summary>
		/// E.g. Sub 50 with a negative change modifier of 80 gives 40; if the target defends at
		/// rate 50 that becomes 20; efficiency 1.5, factor 1 and multiplier 2 then give 60 before
		/// rounding.
		/// </summary>
		protected virtual float GetModifiedChange(DataCall call, float change, Combatant user, Combatant target, StatusValue statusValue, float damageFactor, float damageMultiplier, VariableHandler localVariables, SelectedDataHandler selectedData, StatusValueChangeSource source, bool isUse)
		{
			// Add and Sub both use GetChange on the unsigned amount; Set uses GetSetChange.
			if (this.useModifierChanges && statusValue.IsConsumable())
			{
				if (SimpleOperator.Add == this.simpleOperator)
				{	// add
					this.modifierChanges.GetChange(ref change, user, target, source, isUse);
				}
				else if (SimpleOperator.Sub == this.simpleOperator)
				{	// sub
					this.modifierChanges.GetChange(ref change, user, target, source, isUse);
				}
				else if (SimpleOperator.Set == this.simpleOperator)
				{
					this.modifierChanges.GetSetChange(ref change, user, target, source, isUse);
				}
			}

			// The modifier is picked by the effect on the status value: a raising change (positive
			// Add, negative Sub) uses the positive modifier, a lowering one the negative modifier.
			// Both are percentages; Set and a zero change are left untouched.
			if (!this.ignoreStatusChangeModifier)
			{	// use status modifier
				if (SimpleOperator.Add == this.simpleOperator)
				{	// add
					if (0 < change)
					{	// positiv
						change = change*target.Status.GetPositiveChangeModifier(statusValue.Setting)/100f;
					}
					else if (0 > change)
					{	// negativ - add negative value = decrease
						change = change*target.Status.GetNegativeChangeModifier(statusValue.Setting)/100f;
					}
				}
				else if (SimpleOperator.Sub == this.simpleOperator)
				{	// sub
					if (0 > change)
					{	// negativ
						change = change*target.Status.GetPositiveChangeModifier(statusValue.Setting)/100f;
					}
					else if (0 < change)
					{	// positiv - sub positive value = decrease
						change = change*target.Status.GetNegativeChangeModifier(statusValue.Setting)/100f;
					}
				}
			}

			// Defending only scales changes that lower the value, never Set; an existing DataCall
			// is reused.
			if (!this.ignoreDefend && target.Battle.Defending && ((SimpleOperator.Add == this.simpleOperator && 0 > change) || (SimpleOperator.Sub == this.simpleOperator && 0 < change)))
			{	// defend rate
				if (call == null && ORK.BattleSettings.defendRate.NeedsCall)
				{
					call = new DataCall(user, target, localVariables, selectedData);
				}
				// The defend rate is a percentage, e.g. 50 halves the change.
				change = change*ORK.BattleSettings.defendRate.GetValue(call)/100;
			}

			// consider efficiency
			if (call == null && this.efficiency.NeedsCall)
			{
				// Made only if no earlier step created a DataCall and efficiency needs one; the
				// product of change, efficiency, damage factor and multiplier is then rounded with
				// the rounding setting.
				call = new DataCall(user, target, localVariables, selectedData);
			}

			// consider damage factor and damage multiplier
			return ValueHelper.GetRounded(change*this.efficiency.GetValue(call)*damageFactor*damageMultiplier, this.rounding);
		}

		/// <summary>
		/// Returns true if this is an add operator.
		/// </summary>
		public virtual bool IsAdd
		{
			get
			{
				return (SimpleOperator.Add == this.simpleOperator);
			}
		}

		/// <summary>
		/// Returns true if this is a sub operator.
		/// </summary>
		public virtual bool IsSub
		{
			get
			{
				return (SimpleOperator.Sub == this.simpleOperator);
			}
		}

		/// <summary>
		/// Returns true if this is a set operator.
		/// </summary>
		public virtual bool IsSet
		{
			get
			{
				return (SimpleOperator.Set == this.simpleOperator);
			}
		}

		/// <summary>
		/// Checks the conditions.
		/// </summary>
		/// <param name="user"></param>
		/// <param name="target"></param>
		/// <param name="localVariables"></param>
		/// <param name="selectedData"></param>
		/// <returns></returns>
		public virtual bool CheckConditions(Combatant user, Combatant target, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// With None the conditions are never read; User and Target build a fresh DataCall on
			// each check.
			if (RequirementTargetType.None == this.checkConditionOn)
			{	// no check
				return true;
			}
			else if (RequirementTargetType.User == this.checkConditionOn)
			{	// user
				return this.conditions.Check(new DataCall(user, target, localVariables, selectedData));
			}
			else if (RequirementTargetType.Target == this.checkConditionOn)
			{	// target
				// Roles are swapped, so the conditions' 'User' is the target.
				return this.conditions.Check(new DataCall(target, user, localVariables, selectedData));
			}

			// fallback - should never happen
			return true;
		}
	}
}
