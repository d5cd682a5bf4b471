/*
 * Applies one configured status value change from a status effect to a combatant and can later
 * undo it. SetChange rolls the optional chance, then GetChange turns the setting into a
 * whole-number change: a percent or flat value, clamped, modified, rounded, with any fraction
 * carried in overflow. The change is added, subtracted or set on the target's status value, and
 * changeDone keeps the net amount applied. ResetChange and PreviewResetChange use changeDone to
 * reverse it on non-consumable values. The On* methods let callers test which trigger the setting
 * uses, and SaveGame/LoadGame persist the three runtime fields.
 */
using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Animations;

namespace VeldaRia.ORKFramework
{
	public class EffectStatusValueChange : ISaveData
	{
		private StatusEffect parent;
		private EffectStatusValueChangeSetting setting;
		
		/// <summary>
		/// Saved with the game; SetChange refills it from setEvery for time-triggered changes that
		/// repeat.
		/// </summary>
		private float setAfter = 0f;
		
		/// <summary>
		/// Net amount this instance has moved the status value: Add adds the change, Sub subtracts
		/// it, Set adds the real difference. ResetChange reverses this total.
		/// </summary>
		private int changeDone = 0;
		/// <summary>
		/// Fractional remainder carried between calls when keepOverflow is on; otherwise GetChange
		/// clears it first.
		/// </summary>
		private float overflow = 0;
		
		public EffectStatusValueChange(StatusEffect parent, EffectStatusValueChangeSetting setting)
		{
			this.parent = parent;
			this.setting = setting;
		}
		
		public EffectStatusValueChangeSetting Setting
		{
			get
			{
				return(this.setting);
			}
		}
		
		public float SetAfter
		{
			get
			{
				return(this.setAfter);
			}
			set
			{
				this.setAfter = value;
			}
		}
		
		
		/// <summary>
		/// True only when the setting has no change block and does not absorb.
		/// </summary>
		public bool IsChangeStatus()
		{
			return(this.setting.changeBlock == ChangeBlock.None && !this.setting.absorb);
		}
		
		public bool OnApply()
		{
			return(EffectStatusValueSetOn.Apply == this.setting.setOn);
		}
		
		public bool OnRemove()
		{
			return(EffectStatusValueSetOn.Remove == this.setting.setOn);
		}
		
		public bool OnTurnStart()
		{
			return(EffectStatusValueSetOn.TurnStart == this.setting.setOn);
		}
		
		public bool OnTurnEnd()
		{
			return(EffectStatusValueSetOn.TurnEnd == this.setting.setOn);
		}
		
		public bool OnBattleTurnStart()
		{
			return(EffectStatusValueSetOn.BattleTurnStart == this.setting.setOn);
		}
		
		public bool OnBattleTurnEnd()
		{
			return(EffectStatusValueSetOn.BattleTurnEnd == this.setting.setOn);
		}
		
		public bool OnTime()
		{
			return(EffectStatusValueSetOn.Time == this.setting.setOn);
		}
		
		public bool OnActionStart()
		{
			return(EffectStatusValueSetOn.ActionStart == this.setting.setOn);
		}
		
		public bool OnActionEnd()
		{
			return(EffectStatusValueSetOn.ActionEnd == this.setting.setOn);
		}
		
		/// <summary>
		/// Chooses the in-battle or field time flag from the target's current battle state.
		/// </summary>
		public bool CanChangeTime(Combatant target)
		{
			return(target.Battle.InBattle ? this.setting.timeInBattle : this.setting.timeInField);
		}
		
		
		/// <summary>
		/// Percent of a consumable value uses its maximum, e.g. max 200 at 5% gives 10; a
		/// non-consumable value uses its current value. Any other setter leaves the change at 0.
		/// The minimum is applied before the maximum, so the maximum wins if the two overlap.
		/// </summary>
		private int GetChange(Combatant user, Combatant target, StatusValueChangeSource source, DataCall call)
		{
			if(!this.setting.keepOverflow)
			{
				this.overflow = 0;
			}
			float changeValue = 0;
			if(ValueSetter.Percent == this.setting.setter)
			{
				StatusValue statusValue = target.Status.Get(this.setting.status.StoredAsset.Settings);
				if(statusValue.IsConsumable())
				{
					changeValue = statusValue.GetMaxValue() * this.setting.value.GetValue(call) / 100f;
				}
				else
				{
					changeValue = statusValue.GetValue() * this.setting.value.GetValue(call) / 100f;
				}
			}
			else if(ValueSetter.Value == this.setting.setter)
			{
				changeValue = this.setting.value.GetValue(call);
			}
			
			if(this.setting.useMinValue && this.setting.minValue != null)
			{
				float min = this.setting.minValue.GetValue(call);
				if(changeValue < min)
				{
					changeValue = min;
				}
			}
			if(this.setting.useMaxValue && this.setting.maxValue != null)
			{
				float max = this.setting.maxValue.GetValue(call);
				if(changeValue > max)
				{
					changeValue = max;
				}
			}
			
			if(this.setting.useModifierChanges)
			{
				this.setting.modifierChanges.GetChange(ref changeValue, user, target, source, true);
			}
			
			//calculate rounding (and overflow)
			this.overflow += ValueHelper.GetRounded(changeValue, setting.rounding);
			int change = 0;
			// The integer part is cut toward zero and the rest stays in overflow. If rounding
			// gives 2.4 on each call with keepOverflow on, the calls return 2, 2 and 3, and
			// overflow goes 0.4, 0.8, 0.2; -2.7 gives -2 and keeps -0.7.
			if(this.overflow < 0)
			{
				change = (int)Mathf.Ceil(this.overflow);
			}
			else if(this.overflow > 0)
			{
				change = (int)Mathf.Floor(this.overflow);
			}
			this.overflow -= change;
			return(change);
		}
		
		public void SetChange(Combatant user, Combatant target, DataCall call)
		{
			// Without a status asset, or on a failed chance roll, nothing happens, and setAfter is
			// not refilled either.
			if(null != this.setting.status.StoredAsset &&
			   (!this.setting.useChance || Maki.GameSettings.CheckRandom(
				   this.setting.chance.GetValue(call))))
			{
				StatusValue statusValue = target.Status.Get(this.setting.status.StoredAsset.Settings);
				if(this.OnTime() && !this.setting.timeOnlyOnce)
				{
					this.setAfter = this.setting.setEvery.GetValue(call);
				}
				StatusValueChangeSource source = new StatusValueChangeSource(this.parent, user);
				int change = this.GetChange(user, target, source, call);
				// A negative Add lowers the value, so it plays the damage animation; for Sub, a
				// positive change does this.
				if(SimpleOperator.Add == this.setting.simpleOperator)
				{
					statusValue.AddValueAccess(change, false, false, false, 
					                           this.setting.ignoreLimit, this.setting.ignoreBarrier,
					                           this.setting.showText, this.setting.showConsole, source);
					this.changeDone += change;
					if(change < 0)
					{
						this.PlayDamageAnimation(target);
					}
				}
				else if(SimpleOperator.Sub == this.setting.simpleOperator)
				{
					statusValue.AddValueAccess(-change, false, false, false, 
					                           this.setting.ignoreLimit, this.setting.ignoreBarrier,
					                           this.setting.showText, this.setting.showConsole, source);
					this.changeDone -= change;
					if(change > 0)
					{
						this.PlayDamageAnimation(target);
					}
				}
				else if(SimpleOperator.Set == this.setting.simpleOperator)
				{
					// The value is read before the set, so changeDone holds the real movement and
					// not the requested target.
					int before = statusValue.GetValue();
					statusValue.SetValueAccess(change, false, 
					                           this.setting.ignoreLimit, this.setting.ignoreBarrier,
					                           this.setting.showText, this.setting.showConsole, source);
					// For Set, changeDone adds what the set moved the value by.
					this.changeDone += statusValue.GetValue() - before;
					// This compares the requested value, not the stored result, with the old
					// value.
					if((change - before) < 0)
					{
						this.PlayDamageAnimation(target);
					}
				}
				// Death is checked after every applied change, whatever the operator.
				target.Status.CheckDeath(user);
			}
		}
		
		/// <summary>
		/// Acts only on non-consumable values whose combined flag matches isCombined. It removes
		/// changeDone, ignoring limit and barrier, with no text, console output or source.
		/// </summary>
		public void ResetChange(Combatant target, bool isCombined)
		{
			if(null != this.setting.status.StoredAsset)
			{
				StatusValue statusValue = target.Status.Get(this.setting.status.StoredAsset.Settings);
				if(!statusValue.IsConsumable() && statusValue.IsCombined() == isCombined)
				{
					if(SimpleOperator.Add == this.setting.simpleOperator ||
					   SimpleOperator.Sub == this.setting.simpleOperator)
					{
						statusValue.AddValueAccess(-this.changeDone, false, false, false, true, true, false, false, null);
					}
					else if(SimpleOperator.Set == this.setting.simpleOperator)
					{
						// For Set, it stores the current value minus changeDone.
						statusValue.SetValueAccess(statusValue.GetValue() - this.changeDone, false, true, true, false, false, null);
					}
				}
			}
		}
		
		/// <summary>
		/// Mirrors ResetChange on a preview: it lowers the min and max bounds for this status
		/// value's ID by changeDone and leaves the real value alone.
		/// </summary>
		public void PreviewResetChange(StatusPreview preview, Combatant target, bool isCombined)
		{
			if(null != this.setting.status.StoredAsset)
			{
				StatusValue statusValue = target.Status.Get(this.setting.status.StoredAsset.Settings);
				if(!statusValue.IsConsumable() && statusValue.IsCombined() == isCombined)
				{
					if(SimpleOperator.Add == this.setting.simpleOperator ||
					   SimpleOperator.Sub == this.setting.simpleOperator)
					{
						preview.statusChanges.statusValueMin[statusValue.ID] -= this.changeDone;
						preview.statusChanges.statusValueMax[statusValue.ID] -= this.changeDone;
					}
					else if(SimpleOperator.Set == this.setting.simpleOperator)
					{
						preview.statusChanges.statusValueMin[statusValue.ID] -= this.changeDone;
						preview.statusChanges.statusValueMax[statusValue.ID] -= this.changeDone;
					}
				}
			}
		}
		
		/// <summary>
		/// Plays only when the effect and the status value both animate damage, the damage type
		/// exists and uses damage, and either battle settings allow it during actions or the target
		/// is not in an action.
		/// </summary>
		private void PlayDamageAnimation(Combatant target)
		{
			if(this.setting.animateDamage &&
			   this.setting.status.StoredAsset != null &&
			   target.Status.Get(this.setting.status.StoredAsset.Settings).Setting.animateDamage &&
			   this.setting.damageType.StoredAsset != null &&
			   this.setting.damageType.StoredAsset.Settings.useDamage &&
			   (ORK.BattleSettings.playDamageAnim || CombatantActionState.InAction != target.Actions.ActionState))
			{
				target.Animations.Play(this.setting.damageType.StoredAsset.Settings.damageAnimationType);
			}
		}
		
		/// <summary>
		/// Only runtime state is saved. parent and setting come from the constructor.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			
			data.Set("setAfter", this.setAfter);
			
			data.Set("changeDone", this.changeDone);
			data.Set("overflow", this.overflow);
			
			return(data);
		}
		
		/// <summary>
		/// Null data leaves the current values as they are.
		/// </summary>
		public void LoadGame(DataObject data)
		{
			if(null != data)
			{
				data.Get("setAfter", ref this.setAfter);
				
				data.Get("changeDone", ref this.changeDone);
				data.Get("overflow", ref this.overflow);
			}
		}
	}
}
