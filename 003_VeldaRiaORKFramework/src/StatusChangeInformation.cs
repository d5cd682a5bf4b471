using VeldaRia.Makinom;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class to get a status change preview for a user and his target.
	/// </summary>
    public class StatusChangeInformation
    {
		/// <summary>
		/// Changes for a normal hit.
		/// </summary>
		public Changes normalChanges;

		/// <summary>
		/// Changes for a critical hit.
		/// </summary>
		public Changes criticalChanges;

		/// <summary>
		/// A flag to indicate if there is a chance to hit the target.
		/// <c>True</c>: the target will not always be hit.
		/// <c>False</c> otherwise.
		/// </summary>
		public bool useHitChance = false;

		/// <summary>
		/// The target hit chance.
		/// </summary>
		public float hitChance = 100.0f;

		/// <summary>
		/// A flag to indicate if the hit has a critical hit chance.
		/// <c>True</c>: the target has a chance for a critical hit.
		/// <c>False</c> otherwise.
		/// </summary>
		public bool hasCritical = false;

		/// <summary>
		/// The target critical hit chance.
		/// </summary>
		public float criticalChance = 0.0f;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusChangeInformation"/> class.
        /// </summary>
        public StatusChangeInformation()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusChangeInformation"/> class.
		/// Sets the bonus chance information for a user.
		/// </summary>
		/// <param name="shortcut">The command shortcut.</param>
		/// <param name="user">The user.</param>
		public StatusChangeInformation(IShortcut shortcut, Combatant user)
			: this(shortcut, user, false)
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusChangeInformation"/> class.
		/// Sets the bonus chance information for a user.
		/// </summary>
		/// <param name="shortcut">The command shortcut.</param>
		/// <param name="user">The user.</param>
		/// <param name="isUnmodifiedChange">A flag to indicate if the status change is unmodified, so cannot be changed from the outside.</param>
		public StatusChangeInformation(IShortcut shortcut, Combatant user, bool isUnmodifiedChange)
		{
			// Only ability and item shortcuts produce a preview; any other shortcut leaves hit
			// chance at 100, no critical and both change sets null.
			if (shortcut is AbilityShortcut)
			{
				var abilityShortcut = (AbilityShortcut)shortcut;
				var active = abilityShortcut.GetActiveLevel();

				// A null active level means nothing is filled in, so normalChanges and
				// criticalChanges stay null.
				if (active != null)
				{
					var selectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, abilityShortcut);

					// The hit chance is shown for the user only when the setting both uses a hit
					// chance and applies it to the user; otherwise the user is always treated as
					// hit.
					if (active.hitChance.useHitChance && active.hitChance.useUserHitChance)
					{
						this.useHitChance = true;
						this.hitChance = active.hitChance.GetChance(user, user.Call);
					}

					// normal change, target self change
					GetStatusChange(active.useCost, ref this.normalChanges, user, user, 1.0f, selectedData, isUnmodifiedChange);
					// Use cost and user change both add into the same normalChanges, so the
					// preview shows their combined effect on the user.
					GetStatusChange(active.userChange, ref this.normalChanges, user, user, 1.0f, selectedData, isUnmodifiedChange);

					if (active.criticalChance.hasCritical)
					{
						this.hasCritical = true;
						// When the hit chance is already at or below the lowest random value, the
						// critical chance is pinned to that lowest value instead of being
						// computed, since a critical cannot beat a hit that cannot land.
						this.criticalChance = (this.useHitChance && this.hitChance <= Maki.GameSettings.minRandomRange) ? Maki.GameSettings.minRandomRange : active.criticalChance.GetChance(user, user.Call);

						// critical change, target self change
						if (active.userCriticalUseRegular)
						{
							// The regular user change is reused for the critical preview, scaled
							// by the critical damage multiplier; a DataCall is built only when the
							// multiplier needs one.
							GetStatusChange(active.userChange, ref this.criticalChanges, user, user, active.userCriticalDamageMultiplier.GetValue(active.userCriticalDamageMultiplier.NeedsCall ? new DataCall(user, null, selectedData) : null), selectedData, isUnmodifiedChange);
						}

						// The critical-only user change is added after the scaled regular change
						// and is never multiplied.
						GetStatusChange(active.userCriticalChange, ref this.criticalChanges, user, user, 1.0f, selectedData, isUnmodifiedChange);
					}
				}
			}
			else if (shortcut is ItemShortcut)
			{
				var itemShortcut = (ItemShortcut)shortcut;
				var selectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, itemShortcut);

				// Same rule as for abilities: the user hit chance counts only when both flags are
				// set.
				if (itemShortcut.Setting.hitChance.useHitChance && itemShortcut.Setting.hitChance.useUserHitChance)
				{
					this.useHitChance = true;
					this.hitChance = itemShortcut.Setting.hitChance.GetChance(user, user.Call);
				}

				// normal change, target self change
				GetStatusChange(itemShortcut.Setting.useCost, ref this.normalChanges, user, user, 1.0f, selectedData, isUnmodifiedChange);
				GetStatusChange(itemShortcut.Setting.userChange, ref this.normalChanges, user, user, 1.0f, selectedData, isUnmodifiedChange);

				if (itemShortcut.Setting.criticalChance.hasCritical)
				{
					this.hasCritical = true;
					// Same pinning as for abilities: at or below the lowest random value the
					// critical chance equals that value.
					this.criticalChance = (this.useHitChance && this.hitChance <= Maki.GameSettings.minRandomRange) ? Maki.GameSettings.minRandomRange : itemShortcut.Setting.criticalChance.GetChance(user, user.Call);

					// critical change, target self change
					if (itemShortcut.Setting.userCriticalUseRegular)
					{
						GetStatusChange(itemShortcut.Setting.userChange, ref this.criticalChanges, user, user, itemShortcut.Setting.userCriticalDamageMultiplier.GetValue(itemShortcut.Setting.userCriticalDamageMultiplier.NeedsCall ? new DataCall(user, null, selectedData) : null), selectedData, isUnmodifiedChange);
					}

					GetStatusChange(itemShortcut.Setting.userCriticalChange, ref this.criticalChanges, user, user, 1.0f, selectedData, isUnmodifiedChange);
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusChangeInformation"/> class.
		/// Sets the bonus chance information for the target of the user.
		/// </summary>
		/// <param name="shortcut">The command shortcut.</param>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		public StatusChangeInformation(IShortcut shortcut, Combatant user, Combatant target)
			: this(shortcut, user, target, false)
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusChangeInformation"/> class.
		/// Sets the bonus chance information for the target of the user.
		/// </summary>
		/// <param name="shortcut">The command shortcut.</param>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <param name="isUnmodifiedChange">A flag to indicate if the status change is unmodified, so cannot be changed from the outside.</param>
        public StatusChangeInformation(IShortcut shortcut, Combatant user, Combatant target, bool isUnmodifiedChange)
		{
			if (shortcut is AbilityShortcut)
			{
				var abilityShortcut = (AbilityShortcut)shortcut;
				var active = abilityShortcut.GetActiveLevel();

				if (active != null)
				{
					var selectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, abilityShortcut);
					// One DataCall is shared by the hit chance, critical chance and multiplier,
					// and is created only if one of them needs it; otherwise null is passed.
					var targetCall = (active.hitChance.NeedsCall || active.criticalChance.NeedsCall) || (active.criticalChance.hasCritical && (active.targetCriticalUseRegular && active.targetCriticalDamageMultiplier.NeedsCall)) ? new DataCall(user, target) : null;

					if (active.hitChance.useHitChance)
					{
						this.useHitChance = true;
						this.hitChance = active.hitChance.GetChance(user, targetCall);
					}

					// normal change, target changes
					for (int i = 0; i < active.targetChange.Length; i++)
					{
						// Unmodified previews list every target change; otherwise each change must
						// pass CanUse for this user and target.
						if (isUnmodifiedChange || active.targetChange[i].CanUse(user, target))
						{
							GetStatusChange(active.targetChange[i], ref this.normalChanges, user, target, 1.0f, selectedData, isUnmodifiedChange);
						}
					}

					if (active.criticalChance.hasCritical)
					{
						this.hasCritical = true;
						// The critical chance is pinned to the lowest random value when the hit
						// chance is already at or below it.
						this.criticalChance = (this.useHitChance && this.hitChance <= Maki.GameSettings.minRandomRange) ? Maki.GameSettings.minRandomRange : active.criticalChance.GetChance(user, targetCall);

						// critical change, target changes
						if (active.targetCriticalUseRegular)
						{
							for (int i = 0; i < active.targetChange.Length; i++)
							{
								if (isUnmodifiedChange || active.targetChange[i].CanUse(user, target))
								{
									// With regular use on critical, the normal target changes are
									// repeated into criticalChanges, scaled by the critical
									// multiplier.
									GetStatusChange(active.targetChange[i], ref this.criticalChanges, user, target, active.targetCriticalDamageMultiplier.GetValue(targetCall), selectedData, isUnmodifiedChange);
								}
							}
						}

						// critical change, target critical changes
						if (active.targetCriticalChange != null)
						{
							for (int i = 0; i < active.targetCriticalChange.Length; i++)
							{
								if (isUnmodifiedChange || active.targetCriticalChange[i].CanUse(user, target))
								{
									GetStatusChange(active.targetCriticalChange[i], ref this.criticalChanges, user, target, 1.0f, selectedData, isUnmodifiedChange);
								}
							}
						}
					}
				}
			}
			else if (shortcut is ItemShortcut)
			{
				var itemShortcut = (ItemShortcut)shortcut;
				var selectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, itemShortcut);
				// Unlike the ability branch, the critical chance only forces a DataCall when the
				// item actually has a critical.
				var targetCall = (itemShortcut.Setting.hitChance.NeedsCall || (itemShortcut.Setting.criticalChance.hasCritical && (itemShortcut.Setting.criticalChance.NeedsCall || (itemShortcut.Setting.targetCriticalUseRegular && itemShortcut.Setting.targetCriticalDamageMultiplier.NeedsCall)))) ? new DataCall(user, target) : null;

				if (itemShortcut.Setting.hitChance.useHitChance)
				{
					this.useHitChance = true;
					this.hitChance = itemShortcut.Setting.hitChance.GetChance(user, targetCall);
				}

				// normal change, target changes
				for (int i = 0; i < itemShortcut.Setting.targetChange.Length; i++)
				{
					if (isUnmodifiedChange || itemShortcut.Setting.targetChange[i].CanUse(user, target))
					{
						GetStatusChange(itemShortcut.Setting.targetChange[i], ref this.normalChanges, user, target, 1.0f, selectedData, isUnmodifiedChange);
					}
				}

				if (itemShortcut.Setting.criticalChance.hasCritical)
				{
					this.hasCritical = true;
					this.criticalChance = (this.useHitChance && this.hitChance <= Maki.GameSettings.minRandomRange) ? Maki.GameSettings.minRandomRange : itemShortcut.Setting.criticalChance.GetChance(user, targetCall);

					// critical change, target changes
					if (itemShortcut.Setting.targetCriticalUseRegular)
					{
						for (int i = 0; i < itemShortcut.Setting.targetChange.Length; i++)
						{
							if (isUnmodifiedChange || itemShortcut.Setting.targetChange[i].CanUse(user, target))
							{
								GetStatusChange(itemShortcut.Setting.targetChange[i], ref this.criticalChanges, user, target, itemShortcut.Setting.targetCriticalDamageMultiplier.GetValue(targetCall), selectedData, isUnmodifiedChange);
							}
						}
					}

					// critical change, target critical changes
					if (itemShortcut.Setting.targetCriticalChange != null)
					{
						for (int i = 0; i < itemShortcut.Setting.targetCriticalChange.Length; i++)
						{
							if (isUnmodifiedChange || itemShortcut.Setting.targetCriticalChange[i].CanUse(user, target))
							{
								GetStatusChange(itemShortcut.Setting.targetCriticalChange[i], ref this.criticalChanges, user, target, 1.0f, selectedData, isUnmodifiedChange);
							}
						}
					}
				}
			}
		}

        /// <summary>
        /// Gets one status change.
        /// </summary>
        private static void GetStatusChange(StatusChange statusChange, ref Changes info, Combatant user, Combatant target, float damageFactor, SelectedDataHandler selectedData, bool isUnmodifiedChange)
        {
            if (statusChange != null)
            {
                // A change with no entries leaves info untouched, so info can still be null
                // afterwards.
                if (statusChange.change.Length != 0)
                {
                    if (info == null)
                    {
						// info is created lazily through the ref parameter, so several calls
						// accumulate into one Changes object.
						info = new Changes(isUnmodifiedChange);
                    }

                    // Unmodified previews take the change info as reported; modified ones turn
                    // absolute results into deltas.
                    if (isUnmodifiedChange)
                    {
                        statusChange.GetChangeInfo(info, user, target, damageFactor, null, selectedData);
                    }
                    else
                    {
                        // Adding the target's current values to min and max, then subtracting
                        // them afterwards, leaves only the accumulated change. Example: value 50, result range
                        // 30 to 40, stored as -20 to -10.
                        for (int i = 0; i < info.statusValueMin.Length; i++)
                        {
                            int value = target.Status[i].GetValue();
                            info.statusValueMin[i] += value;
                            info.statusValueMax[i] += value;
                        }

                        statusChange.GetChangeInfo(info, user, target, damageFactor, null, selectedData);

                        for (int i = 0; i < info.statusValueMin.Length; i++)
                        {
                            int value = target.Status[i].GetValue();
                            info.statusValueMin[i] -= value;
                            info.statusValueMax[i] -= value;
                        }
                    }

                    // Reorders each pair so min holds the smaller absolute change.
                    info.CheckStatusValues();
                }
            }
        }

		/// <summary>
		/// Class to store changes that will occure while preformed.
		/// </summary>
		public class Changes
		{
			/// <summary>
			/// Flag to indicate if the changes are unmodified.
			/// Unmodified changes is useful if the change should not be edited from outside.
			/// </summary>
			public bool isUnmodifiedChanges = false;

			/// <summary>
			/// Collection of status effects that will be applied with a chance.
			/// </summary>
			public List<KeyValuePair<StatusEffectSetting, float>> applyStatusEffects;

			/// <summary>
			/// Mirrors the effects in applyStatusEffects for fast duplicate checks; it is created
			/// and filled together with that list.
			/// </summary>
			private HashSet<StatusEffectSetting> applyEffectContains;

			/// <summary>
			/// Collection of status effects that will be removed.
			/// </summary>
			public List<StatusEffectSetting> removeStatusEffects;

			/// <summary>
			/// Array of the status value changes.
			/// Index is the id of the status value in ORK.StatusValues.
			/// </summary>
			public int[] statusValueMin = new int[ORK.StatusValues.Count];

			/// <summary>
			/// Array of the status value changes.
			/// Index is the id of the status value in ORK.StatusValues.
			/// </summary>
			public int[] statusValueMax = new int[ORK.StatusValues.Count];

			/// <summary>
			/// Gets a value indicating if the information has status value changes.
			/// </summary>
			/// <value><c>true</c> if has status value changes; otherwise, <c>false</c>.</value>
			public bool HasStatusValueChanges
			{
				get
				{
					for (int i = 0; i < this.statusValueMin.Length; i++)
					{
						// Any non-zero bound counts as a change, even if the other bound is zero.
						if (this.statusValueMin[i] != 0 || this.statusValueMax[i] != 0)
						{
							return true;
						}
					}

					return false;
				}
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="Changes"/> class.
			/// </summary>
			/// <param name="isUnmodifiedChanges">The isUnchangeable.</param>
			public Changes(bool isUnmodifiedChanges)
			{
				this.isUnmodifiedChanges = isUnmodifiedChanges;
			}

			/// <summary>
			/// Checks the status value that min is lower then max, otherwise switch them.
			/// </summary>
			public void CheckStatusValues()
			{
				for (int i = 0; i < this.statusValueMin.Length; i++)
				{
					// Ordering is by magnitude, not sign. Example: min -5 and max 2 become min 2
					// and max -5.
					if (Mathf.Abs(this.statusValueMin[i]) > Mathf.Abs(this.statusValueMax[i]))
					{
						int temp = this.statusValueMin[i];
						this.statusValueMin[i] = this.statusValueMax[i];
						this.statusValueMax[i] = temp;
					}
				}
			}

			/// <summary>
			/// Gets the status value information to the lower limited final value.
			/// </summary>
			/// <returns>The status value information.</returns>
			/// <param name="combatant">Combatant to change.</param>
			/// <param name="index">Index of the status value.</param>
			public int GetStatusValueMin(Combatant combatant, int index)
			{
				// Adds the stored delta to the current value and clamps it to the status value's
				// own min and max.
				int statusValue = combatant.Status[index].GetValue() + this.statusValueMin[index];
				ValueHelper.Limit(ref statusValue, combatant.Status[index].GetMinValue(), combatant.Status[index].GetMaxValue());

				return statusValue;
			}

			/// <summary>
			/// Gets the status value information to the upper limited final value.
			/// </summary>
			/// <returns>The status value information.</returns>
			/// <param name="combatant">Combatant to change.</param>
			/// <param name="index">Index of the status value.</param>
			public int GetStatusValueMax(Combatant combatant, int index)
			{
				int statusValue = combatant.Status[index].GetValue() + this.statusValueMax[index];
				ValueHelper.Limit(ref statusValue, combatant.Status[index].GetMinValue(), combatant.Status[index].GetMaxValue());

				return statusValue;
			}

			/// <summary>
			/// Adds the effect change.
			/// </summary>
			/// <param name="effect">The effect.</param>
			/// <param name="user">The user.</param>
			/// <param name="target">The target.</param>
			/// <param name="cast">The cast.</param>
			/// <param name="selectedData">The selected data.</param>
			public bool AddEffectChange(StatusEffectSetting effect, Combatant user, Combatant target, IStatusEffectCast cast, SelectedDataHandler selectedData)
			{
				var applied = false;

				// Unmodified changes skip the cast requirements; otherwise failing requirements
				// adds nothing and returns false.
				if (this.isUnmodifiedChanges || cast.CheckRequirements(user, target, null, selectedData))
				{
					if (cast.CastType == EffectCast.Add)
					{
						if (this.applyStatusEffects == null)
						{
							this.applyStatusEffects = new List<KeyValuePair<StatusEffectSetting, float>>();
							this.applyEffectContains = new HashSet<StatusEffectSetting>();
						}

						// Each effect is listed at most once; later casts of the same effect are
						// ignored and return false.
						if (!this.applyEffectContains.Contains(effect))
						{
							applied = true;
							// Without its own or the effect's hit chance, the chance defaults to
							// the top of the random range, meaning a sure hit.
							float hitchance = Maki.GameSettings.maxRandomRange;

							// The cast's own hit chance takes priority over the effect's hit
							// chance.
							if (cast.OwnHitChance)
							{
								hitchance = cast.GetHitChance(user, target);
							}
							else if (effect.useHitChance)
							{
								hitchance = effect.hitChance.GetValue(effect.hitChance.NeedsCall ? new DataCall(user, target) : null);
							}

							this.applyStatusEffects.Add(new KeyValuePair<StatusEffectSetting, float>(effect, hitchance));
							this.applyEffectContains.Add(effect);
						}
					}
					else if (EffectCast.Remove == cast.CastType)
					{
						if (this.removeStatusEffects == null)
						{
							this.removeStatusEffects = new List<StatusEffectSetting>();
						}

						if (!this.removeStatusEffects.Contains(effect))
						{
							applied = true;
							this.removeStatusEffects.Add(effect);
						}
					}
					else if (EffectCast.Toggle == cast.CastType)
					{
						// Toggle previews a removal when the target already has the effect and an
						// application when it does not.
						if (target.Status.Effects.IsApplied(effect))
						{
							if (this.removeStatusEffects == null)
							{
								this.removeStatusEffects = new List<StatusEffectSetting>();
							}

							if (!this.removeStatusEffects.Contains(effect))
							{
								applied = true;
								this.removeStatusEffects.Add(effect);
							}
						}
						else
						{
							if (this.applyStatusEffects == null)
							{
								this.applyStatusEffects = new List<KeyValuePair<StatusEffectSetting, float>>();
								this.applyEffectContains = new HashSet<StatusEffectSetting>();
							}

							if (!this.applyEffectContains.Contains(effect))
							{
								applied = true;
								float hitchance = Maki.GameSettings.maxRandomRange;

								if (cast.OwnHitChance)
								{
									hitchance = cast.GetHitChance(user, target);
								}
								else if (effect.useHitChance)
								{
									hitchance = effect.hitChance.GetValue(effect.hitChance.NeedsCall ? new DataCall(user, target) : null);
								}

								this.applyStatusEffects.Add(new KeyValuePair<StatusEffectSetting, float>(effect, hitchance));
								this.applyEffectContains.Add(effect);
							}
						}
					}
				}

				// True only when this call added a new entry to one of the lists.
				return applied;
			}
		}
    }
}
