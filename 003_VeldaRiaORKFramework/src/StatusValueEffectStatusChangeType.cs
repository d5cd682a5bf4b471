using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <edit-settinginfo>
	/// <title>Status Value</title>
	/// <description>Changes a status value.</description>
	/// </edit-settinginfo>
	[EditorSettingInfo("Status Value", "Changes a status value.")]
	public class StatusValueEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{
		#region --- SUB ---

		/// <summary>
		/// Instance.
		/// </summary>
		public class StatusValueInstance : Instance<StatusValueEffectStatusChangeType>
		{
			/// <summary>
			/// Running total of what this instance has applied to the status value, positive for a
			/// raise, so that a reset or a reapply can work from it.
			/// </summary>
			protected int changeDone = 0;
			/// <summary>
			/// Fraction left over after rounding to a whole change. It stays in the range between
			/// -1 and 1 and is carried into the next change only when keepOverflow is set.
			/// </summary>
			protected float overflow = 0;
			
			/// <summary>
			/// Create.
			/// </summary>
			public StatusValueInstance(
				StatusEffect effect, EffectStatusChange settings,
				StatusValueEffectStatusChangeType typeSettings) :
				base(effect, settings, typeSettings)
			{
				
			}

			/// <summary>
			/// Use change.
			/// </summary>
			public override void UseChange()
			{
				// With switchUserTarget the roles swap: the effect's target acts as the user, the
				// change lands on the effect's user, and the switched data call is used.
				if (settings.switchUserTarget)
				{
					// from target to user
					this.DoChange(this.effect.Target, this.effect.User,
						this.effect.CallSwitched);
				}
				else
				{
					// from user to target
					this.DoChange(this.effect.User, this.effect.Target,
						this.effect.Call);
				}
			}
			
			/// <summary>
			/// Reset change.
			/// </summary>
			public override void ResetChange(bool isUser, bool isCombined)
			{
				// Only the combatant that actually received the change is undone, so isUser must
				// match switchUserTarget. Permanent changes to normal values are never reverted.
				if (this.typeSettings.status.StoredAsset != null &&
					isUser == this.settings.switchUserTarget &&
					false == this.typeSettings.normalPermanentChange)
				{
					// The changed combatant is the user when the roles are switched, otherwise the
					// target, which mirrors DoChange.
					StatusValue value = (this.settings.switchUserTarget ?
						this.effect.User.Status.Get(this.typeSettings.status.StoredAsset.Settings) :
						this.effect.Target.Status.Get(this.typeSettings.status.StoredAsset.Settings));
					
					// the status change was from a changeable type
					if (value.IsNormal() && value.IsCombined() == isCombined)
					{
						// adding value
						if (SimpleOperator.Add == this.typeSettings.simpleOperator ||
							SimpleOperator.Sub == this.typeSettings.simpleOperator)
						{
							// undo change
							value.AddValueAccess(-this.changeDone,
								false, false, false, true, true, false, false);
						}
						// setting value
						else if (SimpleOperator.Set == this.typeSettings.simpleOperator)
						{
							// reset value
							value.SetValueAccess(value.GetValue() - this.changeDone,
								false, true, true);
						}
					}
				}
			}

			/// <summary>
			/// Preview reset change.
			/// </summary>
			public override void PreviewResetChange(StatusPreview preview,
				bool isUser, bool isCombined)
			{
				// Same guards as ResetChange, so the preview shows exactly what a reset would do.
				if (this.typeSettings.status.StoredAsset != null &&
					isUser == this.settings.switchUserTarget &&
					false == this.typeSettings.normalPermanentChange)
				{
					StatusValue value = (this.settings.switchUserTarget ?
						this.effect.User.Status.Get(this.typeSettings.status.StoredAsset.Settings) :
						this.effect.Target.Status.Get(this.typeSettings.status.StoredAsset.Settings));

					// the status change was from a changeable type
					if (value.IsNormal() && value.IsCombined() == isCombined)
					{
						// adding value
						if (SimpleOperator.Add == this.typeSettings.simpleOperator ||
							SimpleOperator.Sub == this.typeSettings.simpleOperator)
						{
							// Min and max move together because an undone change is a fixed
							// amount. For example, a changeDone of -15 raises both bounds by 15.
							preview.statusChanges.statusValueMin[value.ID] -= this.changeDone;
							preview.statusChanges.statusValueMax[value.ID] -= this.changeDone;
						}
						// setting value
						else if (SimpleOperator.Set == this.typeSettings.simpleOperator)
						{
							// For Set changeDone is the offset the sets made, undone like an
							// added change.
							preview.statusChanges.statusValueMin[value.ID] -= this.changeDone;
							preview.statusChanges.statusValueMax[value.ID] -= this.changeDone;
						}
					}
				}
			}
			
			/// <summary>
			/// Change status value.
			/// </summary>
			protected virtual void DoChange(Combatant user, Combatant target, DataCall call)
			{
				// Without a selected status value nothing is changed, and changeDone and overflow
				// are left as they are.
				if (this.typeSettings.status.StoredAsset != null)
				{
					StatusValue value = target.Status.Get(typeSettings.status.StoredAsset.Settings);
					StatusValueChangeSource changeSource = 
						new StatusValueChangeSource(this.effect, user);
					
					// GetChange also updates the carried overflow, so it must be called exactly
					// once for each apply.
					int change = this.GetChange(user, target, changeSource, call);
					
					// When the effect is reapplied, only the difference from earlier applies is
					// used. For example, a first add of 10 followed by a new change of 11 applies
					// 1.
					if (this.typeSettings.reapplyDifference &&
						0 != this.changeDone && settings.OnApply(true))
					{
						// subtract change done with last change
						if (SimpleOperator.Add == this.typeSettings.simpleOperator)
						{
							change -= this.changeDone;
						}
						// add change done with last change 
						// (because it is used a negative value when subtracting)
						else if (SimpleOperator.Sub == this.typeSettings.simpleOperator)
						{
							// With Sub, changeDone builds up negatively (it is reduced by change),
							// so adding it here subtracts the amount already taken.
							change += this.changeDone;
						}
					}

					if (SimpleOperator.Add == this.typeSettings.simpleOperator)
					{
						// A permanent change to a normal value also moves the base value.
						// ResetChange skips these changes, so they are never undone.
						if (value.IsNormal() && this.typeSettings.normalPermanentChange)
						{
							value.AddBaseValueAccess(change);
						}
						
						value.AddValueAccess(
							change,
							false,
							false,
							false,
							this.typeSettings.ignoreLimit,
							this.typeSettings.ignoreBarrier,
							this.typeSettings.showText,
							this.typeSettings.showConsole,
							changeSource
						);
						// changeDone is kept as a signed total in the direction of the status
						// value, so that reset and reapply can undo it by adding.
						this.changeDone += change;
						
						// damage
						if (0 > change)
						{
							this.PlayDamageAnimation(target);
						}
					}
					else if (SimpleOperator.Sub == this.typeSettings.simpleOperator)
					{
						if (value.IsNormal() && this.typeSettings.normalPermanentChange)
						{
							value.AddBaseValueAccess(-change);
						}
						
						// here a negative value is used, because the change done and reset of
						// this change is with a positive value
						value.AddValueAccess(
							-change,
							false,
							false,
							false,
							this.typeSettings.ignoreLimit,
							this.typeSettings.ignoreBarrier,
							this.typeSettings.showText,
							this.typeSettings.showConsole,
							changeSource
						);
						// The negative was applied, so the stored total moves down to match.
						this.changeDone -= change;
						
						// damage
						if (0 < change)
						{
							this.PlayDamageAnimation(target);
						}
					}
					else if (SimpleOperator.Set == this.typeSettings.simpleOperator)
					{
						// The old value is read before the set so the damage check can see whether
						// the value went down.
						int oldValue = value.GetValue();
						
						if (value.IsNormal() && this.typeSettings.normalPermanentChange)
						{
							value.SetBaseValueAccess(change);
						}
						
						value.SetValueAccess(
							change,
							false,
							this.typeSettings.ignoreLimit,
							this.typeSettings.ignoreBarrier,
							this.typeSettings.showText,
							this.typeSettings.showConsole,
							changeSource
						);
						// For Set the running total keeps what the sets moved the value by.
						this.changeDone += value.GetValue() - oldValue;
						
						// damage
						if (0 > (change - oldValue))
						{
							this.PlayDamageAnimation(target);
						}
					}
					
					// Death is checked after every kind of change, with user passed on.
					target.Status.CheckDeath(user);
				}
			}
			
			/// <summary>
			/// Get change.
			/// </summary>
			protected virtual int GetChange(Combatant user, Combatant target,
				StatusValueChangeSource source, DataCall call)
			{
				// reset overflow
				if (!this.typeSettings.keepOverflow)
				{
					// Without keepOverflow, every change starts from a whole number and drops
					// earlier fractions.
					this.overflow = 0f;
				}
				
				float value = 0f;
				
				// percent
				if (ValueSetter.Percent == this.typeSettings.setter)
				{
					// Percent is worked out on the target's own status value. Consumable values
					// use the maximum: 20 % of a maximum of 250 gives 50.
					StatusValue statusValue = target.Status.Get(
						this.typeSettings.status.StoredAsset.Settings);

					if (statusValue.IsConsumable())
					{
						// use max
						value = statusValue.GetMaxValue() *
							this.typeSettings.value.GetValue(call) / 100f;
					}
					else
					{
						value = statusValue.GetValue() *
							this.typeSettings.value.GetValue(call) / 100f;
					}
				}
				// value
				else if (ValueSetter.Value == this.typeSettings.setter)
				{
					value = this.typeSettings.value.GetValue(call);
				}
				
				// limit value
				
				// min
				if (this.typeSettings.useMinValue && null != this.typeSettings.minValue)
				{
					// Min and max clamp the raw value before the modifiers and change modifiers
					// are applied, so the final change can still fall outside them.
					float min = this.typeSettings.minValue.GetValue(call);
					
					if (value < min)
					{
						value = min;
					}
				}
				
				// max
				if (this.typeSettings.useMaxValue && null != this.typeSettings.maxValue)
				{
					float max = this.typeSettings.maxValue.GetValue(call);
					
					if (value > max)
					{
						value = max;
					}
				}
				
				// use influence
				if (this.typeSettings.useModifierChanges)
				{
					this.typeSettings.modifierChanges.GetChange(ref value,
						user, target, source, true);
				}
				
				// status change modifier
				if (false == this.typeSettings.ignoreStatusChangeModifier)
				{
					// Positive or negative modifier is chosen by the direction of the effect on
					// the value. For Sub a negative value raises the status, so it uses the
					// positive modifier. With a modifier of 150, an Add of 20 becomes 30.
					if (SimpleOperator.Add == this.typeSettings.simpleOperator)
					{
						// add
						if (0 < value)
							value = value * target.Status.GetPositiveChangeModifier(
								this.typeSettings.status.StoredAsset.Settings) / 100f;
						// sub
						else if (0 > value)
							value = value * target.Status.GetNegativeChangeModifier(
								this.typeSettings.status.StoredAsset.Settings) / 100f;
					}
					else if (SimpleOperator.Sub == this.typeSettings.simpleOperator)
					{
						// sub
						if (0 > value)
							value = value * target.Status.GetPositiveChangeModifier(
								this.typeSettings.status.StoredAsset.Settings) / 100f;
						// add
						else if (0 < value)
							value = value * target.Status.GetNegativeChangeModifier(
								this.typeSettings.status.StoredAsset.Settings) / 100f;
					}
				}
				
				// use overflow rounding
				this.overflow += ValueHelper.GetRounded(value, this.typeSettings.rounding);
				
				// The value is cut toward zero so that the fraction keeps its sign. An overflow of
				// 5.25 gives 5 with 0.25 left, and -5.25 gives -5 with -0.25 left.
				int change = 0;
				
				if (0 > this.overflow)
				{
					change = (int)Mathf.Ceil(this.overflow);
				}
				else if (0 < this.overflow)
				{
					change = (int)Mathf.Floor(this.overflow);
				}
				
				// update overflow
				this.overflow -= change;
				
				return change;
			}
			
			/// <summary>
			/// Play damage animation.
			/// </summary>
			protected void PlayDamageAnimation(Combatant target)
			{
				// All of these must hold: both the effect and the status value allow damage
				// animation, a damage type using damage is set, and the target is not in an action
				// unless the battle settings allow damage animation during one.
				if (this.typeSettings.animateDamage &&
					this.typeSettings.status.StoredAsset != null &&
					target.Status.Get(this.typeSettings.status.StoredAsset.Settings).Setting.animateDamage &&
					null != this.typeSettings.damageType.StoredAsset && 
					this.typeSettings.damageType.StoredAsset.Settings.useDamage &&
					(ORK.BattleSettings.playDamageAnim ||
					CombatantActionState.InAction != target.Actions.ActionState))
				{
					target.Animations.Play(
						this.typeSettings.damageType.StoredAsset.Settings.damageAnimationType
					);
				}
			}
			
			#region [Savegame]
			
			/// <summary>
			/// Save.
			/// </summary>
			public override DataObject SaveGame()
			{
				// overflow is saved along with changeDone so that loading keeps the same rounding
				// carry-over as before.
				DataObject data = base.SaveGame();
				
				// (int)
				data.Set("changeDone", this.changeDone);
				// (float): set overflow, because could be different cause of rounding when applied
				data.Set("overflow", this.overflow);

				return data;
			}
			
			/// <summary>
			/// Load.
			/// </summary>
			public override void LoadGame(DataObject data)
			{
				base.LoadGame(data);
				
				if (null != data)
				{
					// Older saves kept this value under the key "setAfter", and it is read into
					// useAfter here.
					if (data.Contains<float>("setAfter")) // change before 1.9.2
					{
						data.Get("setAfter", ref useAfter);
					}

					data.Get("changeDone", ref this.changeDone);
					data.Get("overflow", ref this.overflow);
				}
			}
			
			#endregion [Savegame]
		}

		#endregion --- SUB ---

		/// <edit-help>
		/// <title>Status Value</title>
		/// <description>Select the status value that will be changed by the status effect.</description>
		/// </edit-help>
		/// <edit-foldout>
		/// <foldout>Status Value</foldout>
		/// <description>Define the status value and how it'll be changed.</description>
		/// </edit-foldout>
		[EditorHelp("Status Value", "Select the status value that will be changed by the status effect.", "")]
		[EditorFoldout("Status Value", "Define the status value and how it'll be changed.")]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();
		
		/// <edit-help>
		/// <title>Damage Type</title>
		/// <description>Select the damage type of this item.
		/// The damage type defines the animation types that are used for damage,
		/// critical damage and evasion.
		/// Override's the item type's damage type.</description>
		/// </edit-help>
		/// <edit-condition>
		/// <field-name>animateDamage</field-name>
		/// <field-value>true</field-value>
		/// </edit-condition>
		[EditorHelp("Damage Type", "Select the damage type of this item.\nThe damage type defines the animation types that are used for damage, critical damage and evasion.\nOverride's the item type's damage type.", "")]
		[EditorCondition("animateDamage", true)]
		[EditorEndCondition()]
		[EditorAutoInit]
		[EditorIndent]
		public AssetSelection<DamageTypeAsset> damageType;

		/// <edit-help>
		/// <title>Permanent Change (Normal)</title>
		/// <description>Changes to 'Normal' type status values are permanent and
		/// not reset when the status effect is removed.
		/// Changes to 'Consumable' or 'Experience' type status values are always permanent.</description>
		/// </edit-help>
		[EditorHelp("Permanent Change (Normal)", "Changes to 'Normal' type status values are permanent and not reset when the status effect is removed.\nChanges to 'Consumable' or 'Experience' type status values are always permanent.")]
		[EditorSeparator]
		public bool normalPermanentChange = false;
		
		/// <edit-help>
		/// <title>Reapply Difference</title>
		/// <description>Reapplying will only use the difference between the new change value
		/// and the already performed changes.
		/// E.g. if first apply adds 10 and reapplying would add 11,
		/// it'll only add the difference of 1.</description>
		/// </edit-help>
		[EditorHelp("Reapply Difference", "Reapplying will only use the difference between the new change value and the already performed changes.\nE.g. if first apply adds 10 and reapplying would add 11, it'll only add the difference of 1.")]
		public bool reapplyDifference = false;

		/// <edit-help>
		/// <title>Ignore Limit</title>
		/// <description>Ignore the damage/refresh limits of 'Consumable' type status values.</description>
		/// </edit-help>
		[EditorHelp("Ignore Limit", "Ignore the damage/refresh limits of 'Consumable' type status values.", "")]
		public bool ignoreLimit = false;
		
		/// <edit-help>
		/// <title>Ignore Barrier</title>
		/// <description>Ignore the barrier values of 'Consumable' type status values
		/// and target the status value directly.
		/// If disabled, any barrier status values will first try to consume damage.</description>
		/// </edit-help>
		[EditorHelp("Ignore Barrier", "Ignore the barrier values of 'Consumable' type status values and target the status value directly.\nIf disabled, any barrier status values will first try to consume damage.", "")]
		public bool ignoreBarrier = false;
		
		/// <edit-help>
		/// <title>Ignore Change Modifier</title>
		/// <description>Ignore the status change modifier of the combatant's status value
		/// (i.e. uses 100 % modifier).
		/// If disabled, status change modifier bonuses will be used.</description>
		/// </edit-help>
		[EditorHelp("Ignore Change Modifier", "Ignore the status change modifier of the combatant's status value (i.e. uses 100 % modifier).\nIf disabled, status change modifier bonuses will be used.", "")]
		public bool ignoreStatusChangeModifier = false;

		/// <edit-help>
		/// <title>Show Flying Text</title>
		/// <description>The status value's refresh/damage flying text will be displayed.</description>
		/// </edit-help>
		[EditorHelp("Show Flying Text", "The status value's refresh/damage flying text will be displayed.", "")]
		public bool showText = true;

		/// <edit-help>
		/// <title>Show Console</title>
		/// <description>The status value's change will be displayed in the console.</description>
		/// </edit-help>
		[EditorHelp("Show Console", "The status value's change will be displayed in the console.", "")]
		public bool showConsole = true;

		/// <edit-help>
		/// <title>Keep Overflow</title>
		/// <description>Changes exceeding the possible changes for status values will be
		/// remembered and added to the next change.
		/// E.g. 5.25 can only do a change of 5,
		/// 0.25 will be remembered and added to the next change.</description>
		/// </edit-help>
		[EditorHelp("Keep Overflow", "Changes exceeding the possible changes for status values will be remembered and added to the next change.\nE.g. 5.25 can only do a change of 5, 0.25 will be remembered and added to the next change.", "")]
		public bool keepOverflow = false;
		
		/// <edit-help>
		/// <title>Animate Damage</title>
		/// <description>Animate damage taken by this status effect.
		/// If disabled, damage (i.e. negative change) to a status value
		/// won't play a damage animation on the combatant.</description>
		/// </edit-help>
		[EditorHelp("Animate Damage", "Animate damage taken by this status effect.\nIf disabled, damage (i.e. negative change) to a status value won't play a damage animation on the combatant.", "")]
		[EditorSeparator]
		public bool animateDamage = false;
		
		/// <edit-help>
		/// <title>Change Value</title>
		/// <description>The value used to change the status value.
		/// When using a formula, the combatant that casted the
		/// status effect is used as user, the combatant whith the
		/// applied effect is the target of the formula.</description>
		/// </edit-help>
		[EditorHelp("Change Value", "The value used to change the status value.\nWhen using a formula, the combatant that casted the status effect is used as user, the combatant whith the applied effect is the target of the formula.")]
		[EditorSeparator]
		public FloatValue<GameObjectSelection> value = new FloatValue<GameObjectSelection>();
		
		/// <edit-help>
		/// <title>Operator</title>
		/// <description>Either 'Add' or subtract ('Sub') the value,
		/// or 'Set' the status value to the change value.</description>
		/// </edit-help>
		[EditorHelp("Operator", "Either 'Add' or subtract ('Sub') the value, or 'Set' the status value to the change value.", "")]
		[EditorIndent]
		public SimpleOperator simpleOperator = SimpleOperator.Add;
		
		/// <edit-help>
		/// <title>Set In</title>
		/// <description>Either set the value in 'Percent' or the given 'Value'.
		/// 'Consumable' type status values use their maximum status value
		/// to calculate the 'Percent' value.</description>
		/// </edit-help>
		[EditorHelp("Set In", "Either set the value in 'Percent' or the given 'Value'.\n'Consumable' type status values use their maximum status value to calculate the 'Percent' value.", "")]
		[EditorIndent]
		public ValueSetter setter = ValueSetter.Percent;
		
		/// <edit-help>
		/// <title>Rounding</title>
		/// <description>Define how the final change value should be rounded:
		/// - Default: Uses the default rounding defined in 'Game > Game Settings'.
		/// - None: No rounding.
		/// - Ceil: The value will be rounded up (e.g. 14.2 will become 15).
		/// - Floor: The value will be rounded down (e.g. 14.8 will become 14).
		/// - Round: The value will be rounded to the nearest integer
		/// (e.g. 14.2 will become 14, 14.8 will become 15).</description>
		/// </edit-help>
		[EditorHelp("Rounding", "Define how the final change value should be rounded:\n- Default: Uses the default rounding defined in 'Game > Game Settings'.\n- None: No rounding.\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		[EditorIndent]
		public Rounding rounding = Rounding.Default;
		
		/// <edit-help>
		/// <title>Use Mininum Value</title>
		/// <description>The change will have a minimum value.
		/// Used before using attack/defence modifiers.</description>
		/// </edit-help>
		/// <edit-foldout>
		/// <foldout>Min/Max Change</foldout>
		/// <description>Optionally define a minimum or maximum value the status value change can have.</description>
		/// </edit-foldout>
		[EditorHelp("Use Mininum Value", "The change will have a minimum value.\nUsed before using attack/defence modifiers.", "")]
		[EditorFoldout("Min/Max Change", "Optionally define a minimum or maximum value the status value change can have.")]
		public bool useMinValue = false;
		
		/// <edit-help>
		/// <title>Use Maximum Value</title>
		/// <description>The change will have a maximum value.
		/// Used before using attack/defence modifiers.</description>
		/// </edit-help>
		[EditorHelp("Use Maximum Value", "The change will have a maximum value.\nUsed before using attack/defence modifiers.", "")]
		[EditorSeparator]
		public bool useMaxValue = false;

		/// <edit-help>
		/// <title>Minimum Value</title>
		/// <description>If the change value is below this value,
		/// it will be set to this value.
		/// Used before using attack/defence modifiers.</description>
		/// </edit-help>
		/// <edit-condition>
		/// <field>useMinValue</field>
		/// <field-value>true</field-value>
		/// </edit-condition>
		[EditorHelp("Minimum Value", "If the change value is below this value, it will be set to this value.\nUsed before using attack/defence modifiers.", "")]
		[EditorCondition("useMinValue", true)]
		[EditorEndCondition()]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> minValue;
		
		/// <edit-help>
		/// <title>Maximum Value</title>
		/// <description>If the change value is above this value,
		/// it will be set to this value.
		/// Used before using attack/defence modifiers.</description>
		/// </edit-help>
		/// <edit-endfoldout />
		/// <edit-condition>
		/// <field>useMaxValue</field>
		/// <field-value>true</field-value>
		/// </edit-condition>
		[EditorHelp("Maximum Value", "If the change value is above this value, it will be set to this value.\nUsed before using attack/defence modifiers.", "")]
		[EditorEndFoldout]
		[EditorCondition("useMaxValue", true)]
		[EditorEndCondition()]
		[EditorAutoInit]
		[EditorLimit("minValue", false)]
		public FloatValue<GameObjectSelection> maxValue;
		
		/// <edit-help>
		/// <title>Use Modifier Changes</title>
		/// <description>Use attack/defence modifiers
		/// to influence the change value.</description>
		/// </edit-help>
		/// <edit-foldout>
		/// <foldout>Attack/Defence Modifiers</foldout>
		/// <description>Optionally use attack/defence modifiers to influence the change value.</description>
		/// </edit-foldout>
		[EditorHelp("Use Modifier Changes", "Use attack/defence modifiers to influence the change value.", "")]
		[EditorFoldout("Attack/Defence Modifiers", "Optionally use attack/defence modifiers to influence the change value.", "")]
		public bool useModifierChanges = false;

		/// <edit-settings-button />
		/// <edit-endfoldout />
		/// <edit-condition>
		/// <field>useModifierChanges</field>
		/// <field-value>true</field-value>
		/// </edit-condition>
		[EditorSeparator()]
		[EditorEndFoldout(2)]
		[EditorCondition("useModifierChanges", true)]
		[EditorEndCondition()]
		[EditorAutoInit]
		public StatusValueModifierChange modifierChanges;


		#region [Creation]

		/// <summary>
		/// Create.
		/// </summary>
		public StatusValueEffectStatusChangeType()
		{
		}
			
		/// <summary>
		/// To string.
		/// </summary>
		public override string ToString()
		{
			return this.status + " " + this.simpleOperator + " " + this.value +
				(ValueSetter.Percent == this.setter ? " %" : "");
		}
		
		/// <summary>
		/// Can apply change to others.
		/// Allows status change types to be applied to other combatants.
		/// </summary>
		public override bool CanApplyToOthers
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// Create instance.
		/// </summary>
		public override BaseEffectStatusChangeType.Instance CreateInstance(
			StatusEffect effect, EffectStatusChange settings)
		{
			return new StatusValueInstance(effect, settings, this);
		}
		
		#endregion [Creation]
	}
}
