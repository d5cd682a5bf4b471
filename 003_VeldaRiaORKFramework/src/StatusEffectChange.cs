/*
 * Holds one configured status effect change (add, remove or toggle either a single status effect
 * or every effect of a status effect type) and applies it from a user to a target combatant.
 * ChangeEffect is the entry point: it may swap user and target, checks the optional conditions
 * through CheckRequirements, then either removes effects by type directly or hands each selected
 * effect to the private Change, which evaluates the counts and calls the target's effect list.
 * When hit chance or duration is overridden, the instance itself is passed to that list's Add,
 * which is what its CheckHit, GetHitChance and GetDuration members provide. CanApplyEffect,
 * CanRemoveEffect and RemoveEffect let a change block or undo effects, while GetBonus and
 * GetChangeInfo only fill preview and change information.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Describes status effect changes.
	/// </summary>
	public class StatusEffectChange : Makinom.BaseData, Makinom.IFoldoutInfo, IStatusEffectCast
	{
		/* data */
		[Makinom.EditorHelp("Status Effect Type", "Select the status effect type that will be used.\nAll status effects of the selected type will be used.", "")]
		[Makinom.EditorCondition("useType", true)]
		[Makinom.EditorAutoInit]
		public Makinom.AssetSelection<StatusEffectTypeAsset> type;
		
		/// <summary>
		/// Only read when useHitChance is set: CheckHit rolls against it, and GetHitChance returns
		/// it when ownHitChance is also set.
		/// </summary>
		[Makinom.EditorHelp("Hit Chance (%)", "Define the hit chance.\nThe status effect applies if a random float number between two values (default 0 and 100, you can change this in the game settings) is less or equal to this value.", "")]
		[Makinom.EditorIndent]
		[Makinom.EditorCondition("useHitChance", true)]
		[Makinom.EditorEndCondition(2)]
		[Makinom.EditorAutoInit]
		public Makinom.FloatValue<Makinom.GameObjectSelection> hitChance;
		
		/// <summary>
		/// Returned by GetDuration only while ownDuration is set; otherwise GetDuration yields 0.
		/// </summary>
		[Makinom.EditorHelp("Turn/Time Duration", "The turns or time (in seconds) until the effect will end.", "")]
		[Makinom.EditorIndent]
		[Makinom.EditorCondition("ownDuration", true)]
		[Makinom.EditorEndCondition(2)]
		[Makinom.EditorAutoInit]
		public Makinom.FloatValue<Makinom.GameObjectSelection> duration;
		
		[Makinom.EditorHelp("Change", "Select how the status effect will be changed:\n" +
		                    "- Add: The status effect is added to the combatant.\n" +
		                    "- Remove: The status effect is removed from the combatant.\n" +
		                    "- Toggle: The status effect is toggled, i.e. if the effect is added, it will be removed, if the effect isn't added, it will be added.", "")]
		public EffectCast effectCast = EffectCast.Add;

		[Makinom.EditorHelp("Switch User/Target", "User and target will be switched, i.e. the user will become the target and the target become the user.\n" +
		                    "E.g. for 'Attack Status Effects', the status effect will be applied to the attacker instead of the target.\n" +
		                    "Please note that this also switches user and target for the (optional) requirement checks.", "")]
		public bool switchUserTarget = false;
		
		[Makinom.EditorHelp("Use Effect Type", "Use all status effects of a selected status effect type.\nIf disabled, " +
		                    "a single selected status effect will be used.", "")]
		public bool useType = false;
		
		/// <summary>
		/// In type mode with Remove, All makes ChangeEffect issue a single RemoveType call, while
		/// Random, First or Last repeat the call typeRemoveCount times.
		/// </summary>
		[Makinom.EditorHelp("Remove Type", "Select which status effects of the defined type should be removed:\n" +
		                    "- All: Removes all effects of the type.\n" +
		                    "- Random: Removes a random effect of the type.\n" +
		                    "- First: Removes the first added (oldest) effect of the type.\n" +
		                    "- Last: Removes the last added (newest) effect of the type.", "")]
		[Makinom.EditorCondition("effectCast", EffectCast.Remove)]
		public EffectTypeRemoveType typeRemoveType = EffectTypeRemoveType.All;
		
		/// <summary>
		/// Evaluated in ChangeEffect, truncated to int and raised to at least 1, e.g. 2.9 gives 2
		/// calls and 0.4 gives 1.
		/// </summary>
		[Makinom.EditorHelp("Remove Count", "Define the number of times an effect of this status effect type will be removed.\n" +
		                    "The minimum value is 1.")]
		[Makinom.EditorCondition("typeRemoveType", EffectTypeRemoveType.All)]
		[Makinom.EditorElseCondition]
		[Makinom.EditorEndCondition(2)]
		public Makinom.FloatValue<Makinom.GameObjectSelection> typeRemoveCount = new Makinom.FloatValue<Makinom.GameObjectSelection>(1);
		
		[Makinom.EditorHelp("Add Random", "Add a random status effect of the defined status effect type.")]
		[Makinom.EditorCondition("effectCast", EffectCast.Add)]
		public bool typeAddRandom = false;
		
		/// <summary>
		/// Number of random picks from the type in ChangeEffect; each pick may hit an effect
		/// already picked, and each pick also goes through addCount in Change.
		/// </summary>
		[Makinom.EditorHelp("Add Count", "Define the number of times an effect of this status effect type will be added.\n" +
		                    "The minimum value is 1.")]
		[Makinom.EditorCondition("typeAddRandom", true)]
		[Makinom.EditorEndCondition(2)]
		public Makinom.FloatValue<Makinom.GameObjectSelection> typeAddCount = new Makinom.FloatValue<Makinom.GameObjectSelection>(1);
		
		[Makinom.EditorHelp("Status Effect", "Select the status effect that will be used.", "")]
		[Makinom.EditorElseCondition]
		[Makinom.EditorEndCondition]
		public Makinom.AssetSelection<StatusEffectAsset> effect = new Makinom.AssetSelection<StatusEffectAsset>();
		
		/// <summary>
		/// Evaluated per call in Change and GetBonus, truncated to int and clamped to at least 1;
		/// values above 1 only repeat the add for effects whose stackable setting is not None.
		/// </summary>
		[Makinom.EditorHelp("Add Count (Stack)", "Define the number of times the effect will be added.\n" +
		                    "Only used by stackable status effects.\n" +
		                    "The minimum value is 1" )]
		[Makinom.EditorCondition("effectCast", EffectCast.Add)]
		[Makinom.EditorEndCondition]
		public Makinom.FloatValue<Makinom.GameObjectSelection> addCount = new Makinom.FloatValue<Makinom.GameObjectSelection>(1);

		/// <summary>
		/// Together with ownDuration, decides whether this instance is passed to the target's Add
		/// as the cast carrying overrides, or null is passed.
		/// </summary>
		[Makinom.EditorHelp("Override Hit Chance", "Override the status effect's hit chance.\n" +
		                    "If disabled, the status effect's hit chance is used.", "")]
		[Makinom.EditorSeparator]
		[Makinom.EditorCondition("effectCast", EffectCast.Add)]
		[Makinom.EditorCondition("effectCast", EffectCast.Toggle)]
		[Makinom.EditorDefaultValue(false)]
		public bool ownHitChance = false;
		/// <summary>
		/// Without this, CheckHit always succeeds and GetHitChance returns the game's
		/// maxRandomRange.
		/// </summary>
		[Makinom.EditorHelp("Calculate Hit Chance", "If the status effect is applied will be decided by a formula.\n" +
		                    "If disabled, the status effect will always be applied.", "")]
		[Makinom.EditorIndent]
		[Makinom.EditorCondition("ownHitChance", true)]
		[Makinom.EditorDefaultValue(false)]
		public bool useHitChance = false;
		
		[Makinom.EditorHelp("Override Duration", "Override the status effect's time/turn duration value.\n" +
		                    "The status effect's duration setup is used as is, only replacing the duration value.")]
		[Makinom.EditorSeparator]
		public bool ownDuration = false;
		
		[Makinom.EditorHelp("Force", "The status effect change is forced and ignores the target's status effect immunities.\n" +
		                    "The hit chance is still used.", "")]
		[Makinom.EditorSeparator]
		public bool force = false;
		
		/// <summary>
		/// Passed straight to the target's Remove in Change together with removeSingleCount; it
		/// does not affect Toggle, which uses the shorter Remove overload.
		/// </summary>
		[Makinom.EditorHelp("Remove Single (Stack)", "Only a single instance of this status effect will be removed.\n" +
		                    "If disabled, all applied instances will be removed.\n" +
		                    "Use this option if you only want to remove one effect from stacked effects." , "")]
		[Makinom.EditorCondition(new string[]{"useType", "effectCast"}, new object[]{false, EffectCast.Remove})]
		public bool removeSingle = false;
		
		/// <summary>
		/// Evaluated in Change for every Remove cast, even when removeSingle is off, truncated to
		/// int and clamped to at least 1.
		/// </summary>
		[Makinom.EditorHelp("Remove Count", "Define the number of times the effect will be removed.\n" +
		                    "The minimum value is 1.")]
		[Makinom.EditorCondition("removeSingle", true)]
		[Makinom.EditorEndCondition(2)]
		public Makinom.FloatValue<Makinom.GameObjectSelection> removeSingleCount = new Makinom.FloatValue<Makinom.GameObjectSelection>(1);
		
		/// <summary>
		/// Decides which combatant CheckRequirements puts in the 'User' role of the condition
		/// check; None skips the conditions entirely.
		/// </summary>
		[Makinom.EditorHelp("Check On", "Select if conditions will be checked:\n" +
		                    "- None: No conditions will be used.\n" +
		                    "- User: The user will be checked (using the user as 'User' and the target as 'Target').\n" +
		                    "- Target: The target will be checked (using the target as 'User' and the user as 'Target').\n" +
		                    "The status effect change will only happen if the conditions are valid.", "")]
		[Makinom.EditorFoldout("Conditions", "Optionally check for valid conditions to determine if this status effect change will be used.\n" +
		                                     "E.g. use combatant status or variable conditions on the user or target.", "", initialState = false)]
		public RequirementTargetType checkConditionOn = RequirementTargetType.None;
		/// <summary>
		/// Only evaluated by CheckRequirements when checkConditionOn is User or Target.
		/// </summary>
		[Makinom.EditorEndFoldout]
		[Makinom.EditorSeparator]
		[Makinom.EditorLabel("The 'Local' origin for variables and selected data will refer to the source of the status effect change, e.g. a passive ability or equipment.\n" +
		                     "The user and target are available as 'User' and 'Target' origins.")]
		[Makinom.EditorCondition("checkConditionOn", RequirementTargetType.None)]
		[Makinom.EditorElseCondition]
		[Makinom.EditorEndCondition]
		[Makinom.EditorAutoInit]
		public Makinom.GeneralConditionSetting<Makinom.GameObjectSelection> conditions;

		public StatusEffectChange()
		{
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(Makinom.DataObject data)
		{
			// Runs the regular field loading first, so the int handling below replaces whatever
			// value the base loading put into these two fields.
			base.SetData(data);

			// Data may hold this count as a plain int; it is then wrapped into a constant
			// FloatValue so the rest of the class can always evaluate it the same way.
			if (data.Contains<int>("removeSingleCount") == true)
			{
				// Default used if Get leaves the value unchanged, keeping the minimum of 1.
				int count = 1;
				data.Get("removeSingleCount", ref count);
				this.removeSingleCount = new Makinom.FloatValue<Makinom.GameObjectSelection>(count);
			}
			if (data.Contains<int>("addCount") == true)
			{
				int count = 1;
				data.Get("addCount", ref count);
				this.addCount = new Makinom.FloatValue<Makinom.GameObjectSelection>(count);
			}
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.StatusEffectChange"></see>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.StatusEffectChange"></see>.</returns>
		public override string ToString()
		{
			// Produces text such as "Add " followed by the selected effect or type, e.g. for
			// foldout labels through GetFoldoutInfo.
			return this.effectCast + " " + (this.useType ? this.type.ToString() : this.effect.ToString());
		}

		#region IFoldoutInfo implementation
		/// <summary>
		/// Gets the foldout info.
		/// </summary>
		/// <returns>The foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
			return this.ToString();
		}
		#endregion

		#region IStatusEffectCast implementation
		/// <summary>
		/// Gets the type of the cast.
		/// </summary>
		/// <value>The type of the cast.</value>
		public EffectCast CastType
		{
			get 
			{
				return this.effectCast;
			}
		}
		/// <summary>
		/// Checks if the effect can be applied.
		/// </summary>
		/// <returns><c>true</c>, if the effect can be applied, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="effect">Effect.</param>
		/// <param name="handler">Optional variable handler.</param>
		/// <param name="selectedData">Optional selected data handler.</param>
		public bool CanApplyEffect(Combatant combatant, StatusEffectSetting effect, Makinom.VariableHandler handler, Makinom.SelectedDataHandler selectedData)
		{
			// Only a Remove change can veto adding an effect; Add and Toggle changes always allow
			// it.
			if(EffectCast.Remove == this.effectCast)
			{
				if(this.useType == true)
				{
					// In type mode any effect of the selected type is blocked; conditions are
					// checked with the combatant in both the user and the target role.
					if(effect.type.Is(this.type) == true
						&& this.CheckRequirements(combatant, combatant, handler, selectedData) == true)
					{
						// A matching Remove change whose conditions pass means this effect must
						// not be applied to the combatant.
						return false;
					}
				}
				else if(this.effect.Is(effect) == true
					&& this.CheckRequirements(combatant, combatant, handler, selectedData) == true)
				{
					return false;
				}
			}
			// Reached for non-matching effects, failed conditions and every non-Remove change.
			return true;
		}
		/// <summary>
		/// Checks if the effect can be removed.
		/// </summary>
		/// <returns><c>true</c>, if the effect can be removed, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="effect">Effect.</param>
		/// <param name="handler">Optional variable handler.</param>
		/// <param name="selectedData">Optional selected data handler.</param>
		public bool CanRemoveEffect(Combatant combatant, StatusEffectSetting effect, Makinom.VariableHandler handler, Makinom.SelectedDataHandler selectedData)
		{
			// Mirror of CanApplyEffect: only an Add change can veto removal of a matching effect,
			// again checking conditions with the combatant as user and target.
			if(EffectCast.Add == this.effectCast)
			{
				if(this.useType == true)
				{
					if(effect.type.Is(this.type) == true
						&& this.CheckRequirements(combatant, combatant, handler, selectedData) == true)
					{
						return false;
					}
				}
				else if(this.effect.Is(effect) == true
					&& this.CheckRequirements(combatant, combatant, handler, selectedData) == true)
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Casts the status effect change.
		/// </summary>
		/// <param name="user">Effect user.</param>
		/// <param name="target">Effect target.</param>
		/// <param name="isAutoEffect"><c>true</c> if the effect is an auto effect, <c>false</c> otherwise.</param>
		/// <param name="source">The effect initiator.</param>
		/// <param name="castLocalVariables">Cast local variables.</param>
		/// <param name="castSelectedData">Cast selected data.</param>
		public void ChangeEffect(Combatant user, Combatant target, bool isAutoEffect, object source, Makinom.VariableHandler castLocalVariables, Makinom.SelectedDataHandler castSelectedData)
		{
			// The swap happens before the null check and the conditions, so CheckRequirements and
			// every later call see the swapped roles.
			if(this.switchUserTarget == true)
			{
				Combatant buffer = user;
				user = target;
				target = buffer;
			}

			// A missing user or target, or failed conditions, makes the whole call do nothing.
			if(user != null && target != null
			   && this.CheckRequirements(user, target, castLocalVariables, castSelectedData) == true)
			{
				if(this.useType == true)
				{
					if(EffectCast.Remove == this.effectCast)
					{
						// All removes every matching effect in one call; the other remove types
						// each remove one effect per call, hence the loop below.
						if(this.typeRemoveType == EffectTypeRemoveType.All)
						{
							target.Status.Effects.RemoveType(this.type, this.typeRemoveType, this.force, source);
						}
						else
						{
							// Values needing a data call are evaluated with user, target and the
							// cast's variables and selected data; constants are read without a
							// call.
							int count = (int)(this.typeRemoveCount.NeedsCall == true ? this.typeRemoveCount.GetValue(new Makinom.DataCall(user, target, castLocalVariables, castSelectedData)) : this.typeRemoveCount.GetValue(null));
							if(count < 1)
							{
								count = 1;
							}
							for(int i = 0; i < count; ++i)
							{
								target.Status.Effects.RemoveType(this.type, this.typeRemoveType, this.force, source);
							}
						}
					}
					else if(EffectCast.Add == this.effectCast && this.typeAddRandom == true)
					{
						List<StatusEffectSetting> effects = ORK.StatusEffects.GetEffectsByType(this.type);
						if(effects.Count > 0)
						{
							int count = (int)(this.typeAddCount.NeedsCall == true ? this.typeAddCount.GetValue(new Makinom.DataCall(user, target, castLocalVariables, castSelectedData)) : this.typeAddCount.GetValue(null));
							if(count < 1)
							{
								count = 1;
							}

							// Example: typeAddCount 2 and addCount 3 on a stackable effect give
							// two picks, each adding up to three stacks.
							for(int i = 0; i < count; ++i)
							{
								// UnityEngine.Random.Range with int arguments excludes the upper
								// bound, so the index stays within 0 to Count - 1.
								this.Change(effects[UnityEngine.Random.Range(0, effects.Count)], user, target, isAutoEffect, source, castLocalVariables, castSelectedData);
							}
						}
					}
					else
					{
						// Reached for Add without random and for Toggle in type mode: every
						// registered effect of the type is changed, each through Change.
						for(int i = 0; i < ORK.StatusEffects.Count; ++i)
						{
							StatusEffectSetting effect = ORK.StatusEffects.Get(i);
							if(effect.type.Is(this.type) == true)
							{
								this.Change(effect, user, target, isAutoEffect, source, castLocalVariables, castSelectedData);
							}
						}
					}
				}
				else if(this.effect.StoredAsset != null)
				{
					this.Change(this.effect.StoredAsset.Settings, user, target, isAutoEffect, source, castLocalVariables, castSelectedData);
				}
			}
		}
		/// <summary>
		/// Causes the change.
		/// </summary>
		/// <param name="effect">Effect.</param>
		/// <param name="user">Effect user.</param>
		/// <param name="target">Effect target.</param>
		/// <param name="isAutoEffect"><c>true</c> if the effect is an auto effect, <c>false</c> otherwise.</param>
		/// <param name="source">Source.</param>
		/// <param name="castLocalVariables">Cast local variables.</param>
		/// <param name="castSelectedData">Cast selected data.</param>
		private void Change(StatusEffectSetting effect, Combatant user, Combatant target, bool isAutoEffect, object source,
		                    Makinom.VariableHandler castLocalVariables, 
		                    Makinom.SelectedDataHandler castSelectedData)
		{
			if(this.effectCast == EffectCast.Add)
			{
				// Same truncate-and-clamp rule as the other counts, e.g. 3.7 becomes 3 and -2
				// becomes 1.
				int count = (int)(this.addCount.NeedsCall == true ? this.addCount.GetValue(new Makinom.DataCall(user, target, castLocalVariables, castSelectedData)) : this.addCount.GetValue(null));
				if(count < 1)
				{
					count = 1;
				}
				
				// A count of 1 or a non-stackable effect gets a single Add call; otherwise the
				// effect is added count times to build up stacks.
				if(count <= 1 || effect.stackable == EffectStacking.None)
				{
					target.Status.Effects
						.Add(effect, user,
						     (this.ownHitChance == true || this.ownDuration == true) ? this : null,
						     this.force, isAutoEffect, source,
						     castLocalVariables, castSelectedData);
				}
				else
				{
					for(int i = 0; i < count; ++i)
					{
						target.Status.Effects
							.Add(effect, user,
							     (this.ownHitChance == true || this.ownDuration == true) ? this : null,
							     this.force, isAutoEffect, source,
							     castLocalVariables, castSelectedData);
					}
				}
			}
			else if(EffectCast.Remove == this.effectCast)
			{
				int count = (int)(this.removeSingleCount.NeedsCall == true ? this.removeSingleCount.GetValue(new Makinom.DataCall(user, target, castLocalVariables, castSelectedData)) : this.removeSingleCount.GetValue(null));
				if(count < 1)
				{
					count = 1;
				}

				// The count is passed even when removeSingle is false; how it is used is left to
				// the target's Remove.
				target.Status.Effects.Remove(effect, this.force, this.removeSingle, count, source);
			}
			else if(EffectCast.Toggle == this.effectCast)
			{
				// Toggle looks at the current state of the target: applied effects are removed,
				// others are added with the same override rule as Add.
				if(target.Status.Effects.IsApplied(effect) == true)
				{
					target.Status.Effects.Remove(effect, this.force, source);
				}
				else
				{
					target.Status.Effects
						.Add(effect, user,
						     (this.ownHitChance == true || this.ownDuration == true) ? this : null,
						     this.force, isAutoEffect, source,
						     castLocalVariables, castSelectedData);
				}
			}
		}
		/// <summary>
		/// Check requirements for this effect.
		/// </summary>
		/// <returns><c>true</c>, if requirements were met, <c>false</c> otherwise.</returns>
		/// <param name="user">Effect user.</param>
		/// <param name="target">Effect target.</param>
		/// <param name="handler">Variable handler.</param>
		/// <param name="selectedData">Selected data handler.</param>
		public bool CheckRequirements(Combatant user, Combatant target,
		                              Makinom.VariableHandler handler, Makinom.SelectedDataHandler selectedData)
		{
			// RequirementTargetType.None skips the conditions, so changes without conditions
			// always pass.
			if(RequirementTargetType.None == this.checkConditionOn)
			{
				return true;
			}
			else if(RequirementTargetType.User == this.checkConditionOn)
			{
				// The user is checked as 'User' and the target as 'Target'.
				return this.conditions.Check(new Makinom.DataCall(user, target, handler, selectedData));
			}
			else if(RequirementTargetType.Target == this.checkConditionOn)
			{
				// Roles are swapped so the target is checked as 'User' and the user as 'Target'.
				return this.conditions.Check(new Makinom.DataCall(target, user, handler, selectedData));
			}
			// Fallback for any other enum value, treated as no conditions.
			return true;
		}
		/// <summary>
		/// Removes the effect from the target.
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="source">Source.</param>
		public void RemoveEffect(Combatant target, object source)
		{
			// Only undoes Add changes; Remove and Toggle changes leave the target unchanged here.
			if(this.effectCast == EffectCast.Add)
			{
				if(this.useType == true)
				{
					for(int i = 0; i < ORK.StatusEffects.Count; ++i)
					{
						StatusEffectSetting effect = ORK.StatusEffects.Get(i);
						if(effect.type.Is(this.type) == true)
						{
							// Removal is always forced here, independent of this change's force
							// setting, so immunities do not keep the effect on the target.
							target.Status.Effects
								.Remove(effect, true, source);
						}
					}
				}
				else if(this.effect.StoredAsset != null)
				{
					target.Status.Effects
						.Remove(this.effect.StoredAsset.Settings, true, source);
				}
			}
		}
		/// <summary>
		/// Gets the bool value to determine if the status has its own hit chance usage.
		/// </summary>
		public bool OwnHitChance
		{
			get 
			{
				return this.ownHitChance;
			}
		}
		/// <summary>
		/// Determines if hit occurred.
		/// </summary>
		/// <returns><c>true</c> if the effect hits, <c>false</c> otherwise.</returns>
		/// <param name="user">Effect user.</param>
		/// <param name="target">Effect target.</param>
		public bool CheckHit(Combatant user, Combatant target)
		{
			// With useHitChance off the hit is certain; otherwise the game settings' random check
			// decides with the evaluated hit chance. ownHitChance is not tested here.
			return this.useHitChance == false
					|| Makinom.Maki.GameSettings.CheckRandom(
						this.hitChance.GetValue(this.hitChance.NeedsCall == true
						                        ? new Makinom.DataCall(user, target)
						                        : null));
		}
		/// <summary>
		/// Gets the hit chance.
		/// </summary>
		/// <returns>The hit chance.</returns>
		/// <param name="user">Effect user.</param>
		/// <param name="target">Effect target.</param>
		public float GetHitChance(Combatant user, Combatant target)
		{
			// Both flags must be set to report the own chance; otherwise the maximum of the random
			// range is returned, e.g. 100 with the default range, meaning a certain hit.
			return (this.ownHitChance == true && this.useHitChance == true)
				? this.hitChance.GetValue(this.hitChance.NeedsCall == true
				                             ? new Makinom.DataCall(user, target)
				                             : null)
				: Makinom.Maki.GameSettings.maxRandomRange;
		}
		/// <summary>
		/// Gets the own duration usage.
		/// </summary>
		/// <value><c>true</c> if own duration; otherwise, <c>false</c>.</value>
		public bool OwnDuration
		{
			get 
			{
				return this.ownDuration;
			}
		}
		/// <summary>
		/// Gets the duration.
		/// </summary>
		/// <returns>The duration.</returns>
		/// <param name="call">Data call.</param>
		public float GetDuration(Makinom.IDataCall call)
		{
			// Returns 0 when no own duration is set, so the value is only meaningful when
			// OwnDuration is true.
			return this.ownDuration == true
					? this.duration.GetValue(call)
					: 0f;
		}
		/// <summary>
		/// Gets if a maximum duration is used. Always <c>false</c>.
		/// </summary>
		public bool OtherMaxDuration
		{
			// This change never supplies its own maximum duration, which is why GetMaxDuration
			// always returns 0.
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Gets the maximum duration.
		/// </summary>
		/// <returns>The maximum duration.</returns>
		/// <param name="call">Data call.</param>
		public float GetMaxDuration(Makinom.IDataCall call)
		{
			return 0f;
		}
		#endregion

		#region status preview info implementation
		/// <summary>
		/// Gets the bonus.
		/// </summary>
		/// <param name="info">Info.</param>
		public void GetBonus(ref StatusPreviewInformation info)
		{
			// Preview only: Add changes are listed as auto effects, Remove changes as immunities,
			// and Toggle contributes nothing.
			if(this.effectCast == EffectCast.Add)
			{
				if(this.useType == true)
				{
					for(int i = 0; i < ORK.StatusEffects.Count; ++i)
					{
						StatusEffectSetting effect = ORK.StatusEffects.Get(i);
						if(effect.type.Is(this.type) == true)
						{
							// The count is evaluated with only the previewed combatant in the data
							// call, since no user and target exist here.
							int count = (int)(this.addCount.NeedsCall == true ? this.addCount.GetValue(new Makinom.DataCall(info.combatant)) : this.addCount.GetValue(null));
							if(count < 1)
							{
								count = 1;
							}
							// Mirrors Change: stackable effects with a count above 1 are listed
							// count times, others once.
							if(count <= 1 || effect.stackable == EffectStacking.None)
							{
								info.AddAutoEffect(effect);
							}
							else
							{
								for(int j = 0; j < count; ++j)
								{
									info.AddAutoEffect(effect);
								}
							}
						}
					}
				}
				else if(this.effect.StoredAsset != null)
				{
					int count = (int)(this.addCount.NeedsCall == true ? this.addCount.GetValue(new Makinom.DataCall(info.combatant)) : this.addCount.GetValue(null));
					if(count < 1)
					{
						count = 1;
					}
					if(count <= 1 || this.effect.StoredAsset.Settings.stackable == EffectStacking.None)
					{
						info.AddAutoEffect(this.effect.StoredAsset.Settings);
					}
					else
					{
						for(int j = 0; j < count; ++j)
						{
							info.AddAutoEffect(this.effect.StoredAsset.Settings);
						}
					}
				}
			}
			else if(EffectCast.Remove == this.effectCast)
			{
				if(this.useType == true)
				{
					for(int i = 0; i < ORK.StatusEffects.Count; ++i)
					{
						StatusEffectSetting effect = ORK.StatusEffects.Get(i);
						if(effect.type.Is(this.type) == true)
						{
							// Listing removed effects as immunities in the preview, for every
							// effect of the type.
							info.AddImmunityEffect(effect);
						}
					}
				}
				else if(this.effect.StoredAsset != null)
				{
					info.AddImmunityEffect(this.effect.StoredAsset.Settings);
				}
			}
		}
		/// <summary>
		/// Adds the status effect changes to the change information.
		/// </summary>
		/// <returns><c>true</c> if a change was added, <c>false</c> otherwise.</returns>
		/// <param name="info">Status change info.</param>
		/// <param name="user">Effect user.</param>
		/// <param name="target">Effect target.</param>
		/// <param name="selectedData">Optional selected data handler.</param>
		public virtual bool GetChangeInfo(
			StatusChangeInformation.Changes info,
			Combatant user, Combatant target,
			Makinom.SelectedDataHandler selectedData)
		{
			// Stays false unless at least one AddEffectChange call reports that a change was
			// added.
			bool result = false;
			if(this.useType == true)
			{
				// The loop continues after a success, so every effect of the type is offered to
				// the change info; effectCast is not checked here.
				for(int i = 0; i < ORK.StatusEffects.Count; ++i)
				{
					StatusEffectSetting effect = ORK.StatusEffects.Get(i);
					if(effect.type.Is(this.type) == true
						&& info.AddEffectChange(effect, user, target, this, selectedData) == true)
					{
						result = true;
					}
				}
			}
			else if(this.effect.StoredAsset != null
				&& info.AddEffectChange(this.effect.StoredAsset.Settings, user, target, this, selectedData) == true)
			{
				result = true;
			}
			return result;
		}
		#endregion
	}
}
