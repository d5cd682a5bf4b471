/*
 * Holds the editor settings for how a status effect changes one status value, and applies them in
 * three ways. CanChange and Absorbs let callers test a proposed integer change against this
 * setting's block and absorb options, but only for the status value it targets.
 * GetUnmodifiedChange computes the effect's own change in a fixed order and adds it to a
 * caller-owned array indexed by status value ID. The order is: percent or plain base, minimum
 * clamp, maximum clamp, optional attack/defence modifiers, rounding, truncation toward zero, and
 * finally the operator. A setting that blocks changes or absorbs damage adds nothing to that
 * array.
 */
using VeldaRia.Makinom;
using System;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class for damaging/healing caused by status effects.
	/// </summary>
	public class EffectStatusValueChangeSetting : BaseData, IFoldoutInfo							//V2.5.2
	{
		/// <summary>
		/// The single status value this setting targets. CanChange and Absorbs treat any other
		/// status value as unaffected, and GetUnmodifiedChange writes only to this value's ID slot.
		/// </summary>
		[EditorHelp("Status Value", "Select the status value that will be changed by the status effect.", "")]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// Any value other than None makes GetUnmodifiedChange skip its whole computation, so a
		/// blocking setting never produces a change of its own.
		/// </summary>
		[EditorHelp("Change Block", "Select if changes to this status value are blocked:\n- None: All changes are allowed.\n- Negative: Negative changes (i.e. reducing the status value) are not allowed.\n- Positive: Positive changes (i.e. increasing the status value) are not allowed.\n- All: No changes are allowed at all.", "")]
		public ChangeBlock changeBlock = ChangeBlock.None;													//V2.5.15

		/// <summary>
		/// When enabled, this also makes GetUnmodifiedChange skip its computation, so an absorbing
		/// setting only reacts to incoming changes through Absorbs.
		/// </summary>
		[EditorHelp("Absorb Damage", "The combatant absorbs damage to the selected status value dealt by abilities/items with 'Use Absorb Effect' enabled.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Absorb Settings")]
		[EditorCondition("changeBlock", VeldaRia.ORKFramework.ChangeBlock.None)]	//V2.5.15
		public bool absorb = false;

		/// <summary>
		/// Read only in Absorbs, and only after the status match and the absorb flag have both
		/// passed.
		/// </summary>
		[EditorAutoInit()]
		[EditorCondition("absorb", true)]																	//V2.5.15
		public AbsorbStatusValue absorbSettings;

		[EditorHelp("Set On", "The change of the status value will be made on:\n- Apply: When the status effect is applied.\n- Remove: When the status effect is removed.\n- Turn Start: At the start of every turn (while applied).\n- Turn End: At the end of every turn (while applied).\n- Time: Every defined seconds.\n- Action Start: When the target starts an action (while applied).\n- Action End: When the target ends an action (while applied).\n- Battle Turn Start: At the start of every battle turn (while applied).\n- Battle Turn End: At the end of every battle turn (while applied).\n\nPlease note that battle turns are only used in 'Turn Based', 'Active Time' and 'Phase' battles and are independent of individual combatants.\nIn 'Active Time' battles, a battle turn lasts until each combatant (that's able to) has performed 1 action.\nEnd and start happen at the same time, as when a battle turn ends, the next starts immediately.", "")]
		[EditorSeparator()]																	//V2.5.4
		[EditorTitleLabel("Change Settings")]												//V2.5
		[EditorElseCondition()]
		public EffectStatusValueSetOn setOn = EffectStatusValueSetOn.Apply;

		[EditorFoldout("Action Checks", "Define which actions will be allowed.\nDon't add any action check to use any action.")]
		[EditorEndFoldout()]
		[EditorCondition("setOn", VeldaRia.ORKFramework.EffectStatusValueSetOn.ActionStart)]
		[EditorCondition("setOn", VeldaRia.ORKFramework.EffectStatusValueSetOn.ActionEnd)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public EffectActionCheckSettings actionCheck;

		[EditorHelp("Initial Use", "The first use happens when the status effect is applied.\nIf disabled, the first use happens after the defined time.", "")]
		[EditorCondition("setOn", VeldaRia.ORKFramework.EffectStatusValueSetOn.Time)]	//V2.5
		public bool timeInitialUse = true;

		[EditorHelp("Set Every (s)", "The time between changes in seconds.")]			//V2.5
		[EditorAutoInit()]
		public FloatValue<GameObjectSelection> setEvery;

		[EditorHelp("Only Once", "The status value change will only happen once.", "")]
		public bool timeOnlyOnce = false;													//V2.5

		[EditorHelp("In Field", "The time will be reduced and cause changes in the field.\nThis also includes the 'Initial Use' setting.")]
		[EditorIndent()]
		public bool timeInField = true;														//V2.5

		[EditorHelp("In Battle", "The time will be reduced and cause changes in battles.\nThis also includes the 'Initial Use' setting.")]
		[EditorIndent()]
		[EditorEndCondition()]																//V2.5
		public bool timeInBattle = true;													//V2.5

		[EditorHelp("Ignore Limit", "Ignore the damage/refresh limits of 'Consumable' type status values.", "")]
		[EditorSeparator()]
		public bool ignoreLimit = false;

		[EditorHelp("Ignore Barrier", "Ignore the barrier values of 'Consumable' type status values and target the status value directly.\nIf disabled, any barrier status values will first try to consume damage.", "")]
		public bool ignoreBarrier = false;

		[EditorHelp("Show Flying Text", "The status value's refresh/damage flying text will be displayed.", "")]
		public bool showText = true;

		[EditorHelp("Show Console", "The status value's change will be displayed in the console.", "")]
		public bool showConsole = true;

		[EditorHelp("Keep Overflow", "Changes exceeding the possible changes for status values will be remembered and added to the next change.\nE.g. 5.25 can only do a change of 5, 0.25 will be remembered and added to the next change.", "")]
		[EditorCondition("setOn", VeldaRia.ORKFramework.EffectStatusValueSetOn.TurnStart)]	//V2.5
		[EditorCondition("setOn", VeldaRia.ORKFramework.EffectStatusValueSetOn.TurnEnd)]	//V2.5
		[EditorCondition("setOn", VeldaRia.ORKFramework.EffectStatusValueSetOn.ActionStart)] //V2.5.15
		[EditorCondition("setOn", VeldaRia.ORKFramework.EffectStatusValueSetOn.ActionEnd)]	//V2.5.15
		[EditorCondition("setOn", VeldaRia.ORKFramework.EffectStatusValueSetOn.BattleTurnStart)]	//V2.6
		[EditorCondition("setOn", VeldaRia.ORKFramework.EffectStatusValueSetOn.BattleTurnEnd)]	//V2.6
		[EditorCondition("setOn", VeldaRia.ORKFramework.EffectStatusValueSetOn.Time)]	//V2.5
		[EditorEndCondition()]
		[EditorDefaultValue(false)]
		public bool keepOverflow = false;													//V2.5

		[EditorHelp("Animate Damage", "Animate damage taken by this status effect.\nIf disabled, damage (i.e. negative change) to a status value won't play a damage animation on the combatant.", "")]
		public bool animateDamage = false;

		[EditorHelp("Damage Type", "Select the damage type of this item.\nThe damage type defines the animation types that are used for damage, critical damage and evasion.\nOverride's the item type's damage type.", "")]
		[EditorCondition("animateDamage", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		[EditorIndent()]
		public AssetSelection<DamageTypeAsset> damageType;

		/// <summary>
		/// Read according to the setter. Percent takes that share of the target's maximum (for
		/// consumables) or of its current value, while Value uses the number directly.
		/// </summary>
		[EditorHelp("Change Value", "The value used to change the status value.\nWhen using a formula, the combatant that casted the status effect is used as user, the combatant whith the applied effect is the target of the formula.")]
		[EditorSeparator()]
		public FloatValue<GameObjectSelection> value = new FloatValue<GameObjectSelection>();

		/// <summary>
		/// Applied after rounding and truncation. Sub negates the change, and Set turns the value
		/// into a difference from the target's current status value.
		/// </summary>
		[EditorHelp("Operator", "Either 'Add' or subtract ('Sub') the value, or 'Set' the status value to the change value.", "")]
		[EditorIndent()]
		public SimpleOperator simpleOperator = SimpleOperator.Add;

		[EditorHelp("Set In", "Either set the value in 'Percent' or the given 'Value'.\n'Consumable' type status values use their maximum status value to calculate the 'Percent' value.", "")]
		[EditorIndent()]
		public ValueSetter setter = ValueSetter.Percent;

		[EditorHelp("Rounding", "Define how the final change value should be rounded:\n- Default: Uses the default rounding defined in 'Game > Game Settings'.\n- None: No rounding.\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		[EditorIndent()]
		public Rounding rounding = Rounding.Default;

		/// <summary>
		/// The minimum clamp runs before the maximum clamp. If the maximum is below the minimum,
		/// the maximum wins: with min 10, max 5 and result 3, the result becomes 10 and then 5.
		/// </summary>
		[EditorHelp("Use Mininum Value", "The change will have a minimum value.\nUsed before using attack/defence modifiers.", "")]
		[EditorSeparator()]																	//V2.5
		[EditorTitleLabel("Min/Max Change")]
		public bool useMinValue = false;													//V2.5

		[EditorHelp("Minimum Value", "If the change value is below this value, it will be set to this value.\nUsed before using attack/defence modifiers.", "")]
		[EditorCondition("useMinValue", true)]												//V2.6
		[EditorEndCondition()]
		[EditorAutoInit()]																	//V2.5.6
		public FloatValue<GameObjectSelection> minValue;										//V2.5

		[EditorHelp("Use Maximum Value", "The change will have a maximum value.\nUsed before using attack/defence modifiers.", "")]
		[EditorSeparator()]
		public bool useMaxValue = false;													//V2.5

		[EditorHelp("Maximum Value", "If the change value is above this value, it will be set to this value.\nUsed before using attack/defence modifiers.", "")]
		[EditorCondition("useMaxValue", true)]												//V2.6
		[EditorEndCondition()]
		[EditorAutoInit()]																	//V2.5.6
		[EditorLimit("minValue", false)]
		public FloatValue<GameObjectSelection> maxValue;									//V2.5

		/// <summary>
		/// Modifiers run after both clamps, so they can push the change outside the configured
		/// min/max range.
		/// </summary>
		[EditorHelp("Use Modifier Changes", "Use attack/defence modifiers to influence the change value.", "")]
		[EditorFoldout("Attack/Defence Modifiers", "Optionally use attack/defence modifiers to influence the change value.", "")]
		public bool useModifierChanges = false;

		[EditorSeparator()]
		[EditorEndFoldout()]
		[EditorAutoInit()]																	//V2.5.6
		[EditorCondition("useModifierChanges", true)]										//V2.6
		[EditorEndCondition(2)]
		public StatusValueModifierChange modifierChanges;

		[EditorHelp("Use Chance", "A chance is used to determine if the status value change is used.", "")]
		[EditorFoldout("Chance", "Optionally use a chance check to determine if the status value change is used.\nThe change will be used if a random float number between two values (default 0 and 100, you can change this in the game settings) is less or equal to this value.", "")]
		public bool useChance = false;

		[EditorHelp("Chance (%)", "The chance that will be used.")]
		[EditorCondition("useChance", true)]												//V2.6
		[EditorEndCondition(2)]
		[EditorEndFoldout()]
		[EditorAutoInit()]																	//V2.5.6
		public FloatValue<GameObjectSelection> chance;

		/// <summary>
		/// Gets the info text for the editor.
		/// </summary>
		/// <returns>The info text.</returns>
		public virtual string GetFoldoutInfo()												//V2.5.2
		{
			// Uses the selected status value's text as the foldout label.
			return this.status.ToString();
		}

		/// <summary>
		/// Checks if the status value change can be changed by this setting.
		/// </summary>
		/// <param name="statusValue">The status value.</param>
		/// <param name="change">The change value.</param>
		/// <returns><c>true</c> if it can be changed, <c>false</c> otherwise.</returns>
		public bool CanChange(StatusValueSetting statusValue, int change)
		{
			// A status value other than the selected one always passes with true, whatever the
			// block setting.
			if (this.status.Is(statusValue))
			{
				// A zero change is blocked only by All. For example, a Negative block rejects -5
				// but allows +5 and 0.
				if (ChangeBlock.All == this.changeBlock ||
					ChangeBlock.Positive == this.changeBlock && 0 < change ||
					ChangeBlock.Negative == this.changeBlock && 0 > change)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Checks if this setting absorbs the status value damage.
		/// </summary>
		/// <param name="statusValue">The status value.</param>
		/// <param name="change">The change value.</param>
		/// <returns><c>true</c>, if incoming damage gets absorbed, <c>false</c> otherwise.</returns>
		public bool Absorbs(StatusValueSetting statusValue, int change)
		{
			// The && chain stops early, so absorbSettings is not consulted unless the status value
			// matches and absorb is enabled.
			return this.status.Is(statusValue) && this.absorb && 
				this.absorbSettings.CanAbsorb(change);
		}

		/// <summary>
		/// Gets the unmodified changes made to the status values.
		/// </summary>
		/// <param name="statusValueChanges">The status value changes (will store the change).</param>
		/// <param name="user">The effect's user.</param>
		/// <param name="target">The effect's target.</param>
		/// <param name="source">The source used to start the change.</param>
		/// <param name="castLocalVariables">The local variables used when casting the status effect.</param>
		/// <param name="castSelectedData">The selected data used when casting the status effect.</param>
		public void GetUnmodifiedChange(ref int[] statusValueChanges, Combatant user, 
			Combatant target, StatusValueChangeSource source, VariableHandler castLocalVariables,
			SelectedDataHandler castSelectedData)
		{
			// This requires a selected status asset with no block and no absorb. In any other case
			// the array is left untouched.
			if (null != this.status.StoredAsset && ChangeBlock.None == this.changeBlock &&
				false == this.absorb)
			{
				// The DataCall is built only if the change value's formula needs it. The min and
				// max steps create it later if they need it and it is still null.
				DataCall dataCall = (this.value.NeedsCall == true) ? new DataCall(user, 
					target, castLocalVariables, castSelectedData) : null;
				float result = 0;
				if (ValueSetter.Percent == this.setter)
				{
					// The percent base is read from the target combatant's current state of this
					// status value.
					StatusValue currentStatus = target.Status.Get(this.status.StoredAsset.Settings);
					if (currentStatus.IsConsumable())
					{
						// Consumables use their maximum. For example, a maximum of 200 with a
						// value of 10 gives 20.
						result = currentStatus.GetMaxValue() * this.value.GetValue(dataCall) / 100;
					}
					else
					{
						// Other status values use their current value. For example, a current
						// value of 50 with a value of 10 gives 5.
						result = currentStatus.GetValue() * this.value.GetValue(dataCall) / 100;
					}
				}
				else if (ValueSetter.Value == this.setter)
				{
					result = this.value.GetValue(dataCall);
				}
				//min/max
				if (true == this.useMinValue && null != this.minValue)
				{
					// Creates the DataCall lazily here too, for the case where the change value
					// itself needed none.
					if (null == dataCall && true == this.minValue.NeedsCall)
					{
						dataCall = new DataCall(user, target, castLocalVariables, castSelectedData);
					}
					float minValue = this.minValue.GetValue(dataCall);
					if (result < minValue)
					{
						result = minValue;
					}
				}
				if (true == this.useMaxValue && null != this.maxValue)
				{
					if (null == dataCall && true == this.maxValue.NeedsCall)
					{
						dataCall = new DataCall(user, target, castLocalVariables, castSelectedData);
					}
					float maxValue = this.maxValue.GetValue(dataCall);
					if (result > maxValue)
					{
						result = maxValue;
					}
				}
				//modifiers
				if (true == this.useModifierChanges)
				{
					// The modifiers adjust result in place, using the user, target and source of
					// the change.
					this.modifierChanges.GetChange(ref result, user, target, source,
						false);
				}
				//rounding
				result = ValueHelper.GetRounded(result, this.rounding);
				int change = 0;
				// Ceil for negatives and Floor for positives truncate toward zero. If rounding
				// leaves fractions (for example with None), -5.7 becomes -5 and 5.7 becomes 5, and
				// the fraction is dropped.
				if (0 > result)
				{
					change = (int)Mathf.Ceil(result);
				}
				else if (0 < result)
				{
					change = (int)Mathf.Floor(result);
				}
				//operators
				if (SimpleOperator.Sub == this.simpleOperator)
				{
					// The negation comes after truncation, so a value of 5.7 with no rounding
					// yields -5.
					change = -change;
				}
				else if (SimpleOperator.Set == this.simpleOperator)
				{
					// Set stores the distance to the target value, not the value itself. For
					// example, a target of 30 against a current value of 80 gives -50.
					change -= target.Status.Get(this.status.StoredAsset.Settings
						).GetValue();
				}
				//change
				statusValueChanges[this.status.StoredAsset.Settings.ID] += change;
			}
		}
	}
}
