/*
 * Describes one configurable change to a combatant's status effects and carries it out on a
 * target: either a single effect or every effect of a type, cast as add, remove or toggle.
 * ChangeEffect can swap user and target, then picks effects by type or by the single asset, and
 * passes each one through Change, which reads the add or remove counts and calls the target's
 * effect list. CanApplyEffect and CanRemoveEffect let a remove cast block matching effects from
 * being applied and let an add cast block them from being removed. GetBonus mirrors this for
 * previews as auto or immunity entries. The hit chance and duration members expose override
 * values, and Change hands this object to Add only when one of those overrides is on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Simple change to a combatant's status effects.
	/// </summary>
	public class StatusEffectChangeSimple : BaseData, IFoldoutInfo, IStatusEffectCast
	{
		#region Fields
		/// <summary>
		/// Only read when useType is set; matching uses Is against the type of each entry in the
		/// global status effect list.
		/// </summary>
		[EditorHelp("Status Effect Type", "Select the status effect type that will be used.\nAll status effects of the selected type will be used.", "")]
		[EditorCondition("useType", true)]
		[EditorAutoInit]
		public AssetSelection<StatusEffectTypeAsset> type;
		/// <summary>
		/// Rolled in CheckHit and returned by GetHitChance, in both cases only while useHitChance
		/// is on.
		/// </summary>
		[EditorHelp("Hit Chance (%)", "Define the hit chance.\nThe status effect applies if a random float number between two values (default 0 and 100, you can change this in the game settings) is less or equal to this value.", "")]
		[EditorIndent] [EditorCondition("useHitChance", true)] [EditorEndCondition(2)] [EditorAutoInit]
		public FloatValue<GameObjectSelection> hitChance;
		/// <summary>
		/// Returned by GetDuration only while ownDuration is on; otherwise GetDuration gives 0.
		/// </summary>
		[EditorHelp("Turn/Time Duration", "The turns or time (in seconds) until the effect will end.", "")]
		[EditorIndent] [EditorCondition("ownDuration", true)] [EditorEndCondition(2)] [EditorAutoInit]
		public FloatValue<GameObjectSelection> duration;
		[EditorHelp("Change", "Select how the status effect will be changed:\n- Add: The status effect is added to the combatant.\n- Remove: The status effect is removed from the combatant.\n- Toggle: The status effect is toggled, i.e. if the effect is added, it will be removed; if the effect isn't added, it will be added.", "")]
		public EffectCast effectCast = EffectCast.Add;
		[EditorHelp("Switch User/Target", "User and target will be switched, i.e. the user will become the target and the target become the user.\nE.g. for 'Attack Status Effects', the status effect will be applied to the attacker instead of the target.\nPlease note that this also switches user and target for the (optional) requirement checks.", "")]
		public bool switchUserTarget = false;
		[EditorHelp("Use Effect Type", "Use all status effects of a selected status effect type.\nIf disabled, a single selected status effect will be used.", "")]
		public bool useType = false;
		/// <summary>
		/// With All, ChangeEffect makes one RemoveType call; the other modes repeat RemoveType
		/// typeRemoveCount times.
		/// </summary>
		[EditorHelp("Remove Type", "Select which status effects of the defined type should be removed:\n- All: Removes all effects of the type.\n- Random: Removes a random effect of the type.\n- First: Removes the first added (oldest) effect of the type.\n- Last: Removes the last added (newest) effect of the type.", "")]
		[EditorCondition("effectCast", EffectCast.Remove)]
		public EffectTypeRemoveType typeRemoveType = EffectTypeRemoveType.All;
		/// <summary>
		/// Truncated to an int and clamped to at least 1, so 2.7 removes twice and 0.4 removes
		/// once.
		/// </summary>
		[EditorHelp("Remove Count", "Define the number of times an effect of this status effect type will be removed.\nThe minimum value is 1.")]
		[EditorCondition("typeRemoveType", EffectTypeRemoveType.All)] [EditorElseCondition] [EditorEndCondition(2)]
		public FloatValue<GameObjectSelection> typeRemoveCount = new FloatValue<GameObjectSelection>(1.0f);
		/// <summary>
		/// When set, ChangeEffect picks effects of the type at random instead of adding all of
		/// them. Each pick is independent, so the same effect can be chosen more than once.
		/// </summary>
		[EditorHelp("Add Random", "Add a random status effect of the defined status effect type.")]
		[EditorCondition("effectCast", EffectCast.Add)]
		public bool typeAddRandom = false;
		[EditorHelp("Add Count", "Define the number of times an effect of this status effect type will be added.\nThe minimum value is 1.")]
		[EditorCondition("typeAddRandom", true)] [EditorEndCondition(2)]
		public FloatValue<GameObjectSelection> typeAddCount = new FloatValue<GameObjectSelection>(1.0f);
		[EditorHelp("Status Effect", "Select the status effect that will be used.", "")]
		[EditorElseCondition] [EditorEndCondition]
		public AssetSelection<StatusEffectAsset> effect = new AssetSelection<StatusEffectAsset>();
		/// <summary>
		/// Also used for each effect when a whole type is added. The count only repeats the add for
		/// stacking effects, so 3 on a non-stacking effect still adds it once.
		/// </summary>
		[EditorHelp("Add Count (Stack)", "Define the number of times the effect will be added.\nOnly used by stackable status effects.\nThe minimum value is 1")]
		[EditorCondition("effectCast", EffectCast.Add)] [EditorEndCondition]
		public FloatValue<GameObjectSelection> addCount = new FloatValue<GameObjectSelection>(1.0f);
		
		[EditorHelp("Override Hit Chance", "Override the status effect's hit chance.\nIf disabled, the status effect's hit chance is used.", "")]
		[EditorSeparator]
		[EditorCondition("effectCast", EffectCast.Add)]
		[EditorCondition("effectCast", EffectCast.Toggle)] 
		[EditorDefaultValue(false)]
		public bool ownHitChance = false;
		[EditorHelp("Calculate Hit Chance", "If the status effect is applied will be decided by a formula.\nIf disabled, the status effect will always be applied.", "")]
		[EditorIndent] [EditorCondition("ownHitChance", true)] [EditorDefaultValue(false)] 
		public bool useHitChance = false;

		[EditorHelp("Override Duration", "Override the status effect's time/turn duration value.\nThe status effect's duration setup is used as is, only replacing the duration value.")]
		[EditorSeparator]
		public bool ownDuration = false;

		[EditorHelp("Force", "The status effect change is forced and ignores the target's status effect immunities.\nThe hit chance is still used.", "")]
		[EditorSeparator]
		public bool force = false;
		/// <summary>
		/// Passed to Remove together with removeSingleCount; that count is computed even when this
		/// flag is off.
		/// </summary>
		[EditorHelp("Remove Single (Stack)", "Only a single instance of this status effect will be removed.\nIf disabled, all applied instances will be removed.\nUse this option if you only want to remove one effect from stacked effects.", "")]
		[EditorCondition(new string[] { "useType", "effectCast" }, new object[] { false, EffectCast.Remove })]
		public bool removeSingle = false;
		[EditorHelp("Remove Count", "Define the number of times the effect will be removed.\nThe minimum value is 1")]
		[EditorCondition("removeSingle", true)] [EditorEndCondition(2)]
		public FloatValue<GameObjectSelection> removeSingleCount = new FloatValue<GameObjectSelection>(1.0f);
		#endregion
		#region Constructors
		public StatusEffectChangeSimple()
		{
		}
		#endregion
		#region Methods
		#region public override void SetData(DataObject data)
		/// <summary>
		/// After the base load, counts stored as plain ints are rewrapped as fixed FloatValues.
		/// This only happens when removeSingle is on for the remove count, or when the cast is Add
		/// for the add count.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (removeSingle && data.Contains<int>("removeSingleCount"))
			{
				int value = 1;
				data.Get("removeSingleCount", ref value);
				this.removeSingleCount = new FloatValue<GameObjectSelection>(value);
			}
			if (effectCast == EffectCast.Add && data.Contains<int>("addCount"))
			{
				int value = 1;
				data.Get("addCount", ref value);
				this.addCount = new FloatValue<GameObjectSelection>(value);
			}
		}
		#endregion
		#region public override string ToString()
		/// <summary>
		/// Gives the cast name followed by the selected type or effect, and GetFoldoutInfo reuses
		/// this text.
		/// </summary>
		public override string ToString()
		{
			return this.effectCast + " " + (this.useType ? this.type.ToString() : this.effect.ToString());
		}
		#endregion
		#region public virtual string GetFoldoutInfo()
		public virtual string GetFoldoutInfo()
		{
			return ToString();
		}
		#endregion
		#region IStatusEffectCast Member

		#region EffectCast CastType
		public EffectCast CastType {
			get {
				return effectCast;
			}
		}
		#endregion
		#region public bool CanApplyEffect(Combatant combatant, StatusEffectSetting effect, VariableHandler handler, SelectedDataHandler selectedData)
		/// <summary>
		/// Returns false, vetoing the application, when this is a remove cast that targets the
		/// given effect, either through its type or as the single effect; every other cast or
		/// effect returns true. Requirements are checked with the combatant as both user and
		/// target.
		/// </summary>
		public bool CanApplyEffect(Combatant combatant, StatusEffectSetting effect, VariableHandler handler, SelectedDataHandler selectedData)
		{
			// if first should be removed, check if requirements are fullfilled
			if (EffectCast.Remove == effectCast)
			{
				// check if effect type to be removed
				if (this.useType)
				{
					if (effect.type.Is(this.type) && this.CheckRequirements(combatant, combatant, handler, selectedData))
					{
						return false;
					}
				}
				// check if effect to be removed
				else
				{
					if (this.effect.Is(effect) && this.CheckRequirements(combatant, combatant, handler, selectedData))
					{
						return false;
					}
				}
			}
			// check for add
			return true;
		}
		#endregion
		#region public bool CanRemoveEffect(Combatant combatant, StatusEffectSetting effect, VariableHandler handler, SelectedDataHandler selectedData)
		/// <summary>
		/// Counterpart of CanApplyEffect: an add cast that matches the given effect returns false
		/// to veto its removal. Remove and toggle casts never veto.
		/// </summary>
		public bool CanRemoveEffect(Combatant combatant, StatusEffectSetting effect, VariableHandler handler, SelectedDataHandler selectedData)
		{
			// if effect should be added, check if requirements are fullfilled
			if (this.effectCast == EffectCast.Add)
			{
				// check if effect type to be checked
				if (this.useType)
				{
					if (effect.type.Is(this.type) && this.CheckRequirements(combatant, combatant, handler, selectedData))
					{
						return false;
					}
				}
				// check if effect to be checked
				else
				{
					if (this.effect.Is(effect) && this.CheckRequirements(combatant, combatant, handler, selectedData))
					{
						return false;
					}
				}
			}
			// check for remove
			return true;
		}
		#endregion
		#region public void ChangeEffect(Combatant user, Combatant target, bool isAutoEffect, object source, VariableHandler castLocalVariables, SelectedDataHandler castSelectedData)
		/// <summary>
		/// Both combatants must be non-null after the optional swap, so a null user stops the
		/// change even though only the target is affected. Type-based removals go straight to
		/// RemoveType, while every other path calls Change once per effect.
		/// </summary>
		public void ChangeEffect(Combatant user, Combatant target, bool isAutoEffect, object source, VariableHandler castLocalVariables, SelectedDataHandler castSelectedData)
		{
			// user/target switch
			if (this.switchUserTarget)
			{
				// The swap happens before the null check, the requirement check and the count
				// evaluation, so all of them see the switched roles.
				Combatant switchCombatant = user;
				user = target;
				target = switchCombatant;
			}
			// check if user and target are valid
			if (user != null && target != null && CheckRequirements(user, target, castLocalVariables, castSelectedData))
			{
				// use effect type
				if (this.useType)
				{
					// remove effect method
					if (EffectCast.Remove == this.effectCast)
					{
						//select all status effects of type to be removed
						if (this.typeRemoveType == EffectTypeRemoveType.All)
						{
							// A single call in All mode; RemoveType receives the mode and handles
							// removing the type's effects.
							target.Status.Effects.RemoveType(this.type, this.typeRemoveType, this.force, source);
						}
						// for type, random, first, last
						else
						{
							// A count that needs a data call is evaluated against the possibly
							// switched user and target; otherwise it is read without a call.
							int count = (int) (this.typeRemoveCount.NeedsCall ? this.typeRemoveCount.GetValue(new DataCall(user, target, castLocalVariables, castSelectedData)) : this.typeRemoveCount.GetValue(null));
							if (count < 1)
							{
								count = 1;
							}
							for (int i = 0; i < count; i++)
							{
								target.Status.Effects.RemoveType(this.type, this.typeRemoveType, this.force, source);
							}
						}
					}
					// random add
					else if (this.effectCast == EffectCast.Add && this.typeAddRandom)
					{
						// randomly add known status effects, of the defined type
						List<StatusEffectSetting> effects = ORK.StatusEffects.GetEffectsByType(this.type);
						// An empty type list skips the add entirely, so Random.Range is never
						// called with an empty range.
						if (effects.Count > 0)
						{
							int count = (int) (this.typeAddCount.NeedsCall ? this.typeAddCount.GetValue(new DataCall(user, target, castLocalVariables, castSelectedData)) : this.typeAddCount.GetValue(null));
							if (count < 1)
							{
								count = 1;
							}
							for (int i = 0; i < count; i++)
							{
								// Random.Range with int arguments excludes the upper bound, so the
								// index stays within 0 to Count - 1.
								this.Change(effects[UnityEngine.Random.Range(0, effects.Count)], user, target, isAutoEffect, source, castLocalVariables, castSelectedData);
							}
						}
					}
					// add
					// toggle
					else
					{
						// add/toggle all defined known effects
						for (int i = 0; i < ORK.StatusEffects.Count; i++)
						{
							// Walks the full status effect list and changes each effect whose type
							// matches. This covers Add without random selection and Toggle, where
							// each matching effect is toggled on its own.
							StatusEffectSetting temp = ORK.StatusEffects.Get(i);
							if (temp.type.Is(this.type))
							{
								this.Change(temp, user, target, isAutoEffect, source, castLocalVariables, castSelectedData);
							}
						}
					}
				}
				// use single effect
				else if (this.effect.StoredAsset != null)
				{
					// Nothing happens when no single effect asset is selected.
					this.Change(this.effect.StoredAsset.Settings, user, target, isAutoEffect, source, castLocalVariables, castSelectedData);
				}
			}
		}
		#endregion
		#region private void Change(StatusEffectSetting effect, Combatant user, Combatant target, bool isAutoEffect, object source, VariableHandler castLocalVariables, SelectedDataHandler castSelectedData)
		/// <summary>
		/// Applies the cast to one effect. The Remove branch here is only reached from the
		/// single-effect path, because ChangeEffect sends type-based removals to RemoveType.
		/// </summary>
		private void Change(StatusEffectSetting effect, Combatant user, Combatant target, bool isAutoEffect, object source, VariableHandler castLocalVariables, SelectedDataHandler castSelectedData)
		{
			// effect add
			if (this.effectCast == EffectCast.Add)
			{
				int count = (int) (this.addCount.NeedsCall ? this.addCount.GetValue(new DataCall(user, target, castLocalVariables, castSelectedData)) : this.addCount.GetValue(null));
				if (count < 1)
				{
					count = 1;
				}
				// One add when the count is 1 or the effect doesn't stack; otherwise Add is called
				// count times, so a count of 3 on a stacking effect makes three calls.
				if (count <= 1 || effect.stackable == EffectStacking.None)
				{
					// This object is passed as the override argument only when a hit chance or
					// duration override is on; otherwise null is passed.
					target.Status.Effects.Add(
						effect,
						user,
						this.ownHitChance || this.ownDuration ? this : null,
						this.force,
						isAutoEffect,
						source,
						castLocalVariables,
						castSelectedData);
				}
				else
				{
					for (int i = 0; i < count; ++i)
					{
						target.Status.Effects.Add(
							effect,
							user,
							this.ownHitChance || this.ownDuration ? this : null,
							this.force,
							isAutoEffect,
							source,
							castLocalVariables,
							castSelectedData);
					}
				}
			}
			// effect remove
			else if (EffectCast.Remove == this.effectCast)
			{
				// Clamped like the add count; Remove receives it together with the removeSingle
				// flag.
				int count = (int) (this.removeSingleCount.NeedsCall ? this.removeSingleCount.GetValue(new DataCall(user, target, castLocalVariables, castSelectedData)) : this.removeSingleCount.GetValue(null));
				if (count < 1)
				{
					count = 1;
				}
				target.Status.Effects.Remove(effect, this.force, this.removeSingle, count, source);
			}
			// effect toggle
			else if (EffectCast.Toggle == this.effectCast)
			{
				// Toggle decides from the target's current state. Removal uses the overload
				// without a count or single flag, and adding follows the same override rule as a
				// plain add.
				if (target.Status.Effects.IsApplied(effect))
				{
					target.Status.Effects.Remove(effect, this.force, source);
				}
				else
				{
					target.Status.Effects.Add(
						effect,
						user,
						this.ownHitChance || this.ownDuration ? this : null,
						this.force,
						isAutoEffect,
						source,
						castLocalVariables,
						castSelectedData);
				}
			}
		}
		#endregion
		#region public bool CheckRequirements(Combatant user, Combatant target, VariableHandler handler, SelectedDataHandler selectedData)
		/// <summary>
		/// Returns true for every input, so the requirement conditions in the methods above reduce
		/// to matching the effect or type.
		/// </summary>
		public bool CheckRequirements(Combatant user, Combatant target, VariableHandler handler, SelectedDataHandler selectedData)
		{
			return true;
		}
		#endregion
		#region public void RemoveEffect(Combatant target, object source)
		/// <summary>
		/// Undoes an add cast by removing the same single effect, or every effect of the type, from
		/// the target. Remove and toggle casts do nothing here.
		/// </summary>
		public void RemoveEffect(Combatant target, object source)
		{
			if (this.effectCast == EffectCast.Add)
			{
				// by type
				if (this.useType)
				{
					// remove from self known effects
					for (int i = 0; i < ORK.StatusEffects.Count; i++)
					{
						StatusEffectSetting temp = ORK.StatusEffects.Get(i);
						if (temp.type.Is(this.type))
						{
							target.Status.Effects.Remove(temp, this.force, source);
						}
					}
				}
				// remove the effect
				else if (this.effect.StoredAsset != null)
				{
					target.Status.Effects.Remove(this.effect.StoredAsset.Settings, this.force, source);
				}
			}
		}
		#endregion

		#region HitChance
		#region public bool OwnHitChance
		public bool OwnHitChance {
			get {
				return this.ownHitChance;
			}
		}
		#endregion
		#region public bool CheckHit(Combatant user, Combatant target)
		/// <summary>
		/// Passes without a roll when useHitChance is off; otherwise the hit chance is rolled
		/// through the game settings' random check. Only useHitChance is checked here, while
		/// GetHitChance also requires ownHitChance.
		/// </summary>
		public bool CheckHit(Combatant user, Combatant target)
		{
			return !this.useHitChance || Maki.GameSettings.CheckRandom(
				this.hitChance.GetValue(this.hitChance.NeedsCall ? new DataCall(user, target) : null));
		}
		#endregion
		#region public float GetHitChance(Combatant user, Combatant target)
		/// <summary>
		/// When either flag is off, this returns the game settings' maximum random value, the top
		/// of the range the help text describes, such as 100 for the default 0 to 100 range.
		/// </summary>
		public float GetHitChance(Combatant user, Combatant target)
		{
			return !this.ownHitChance || !this.useHitChance ?
				Maki.GameSettings.maxRandomRange : this.hitChance.GetValue(this.hitChance.NeedsCall ? new DataCall(user, target) : null);
		}
		#endregion
		#endregion

		#region Duration
		#region public bool OwnDuration
		public bool OwnDuration {
			get {
				return this.ownDuration;
			}
		}
		#endregion
		#region public float GetDuration(IDataCall call)
		/// <summary>
		/// Returns 0 while ownDuration is off, so OwnDuration tells whether the value is
		/// meaningful.
		/// </summary>
		public float GetDuration(IDataCall call)
		{
			return this.ownDuration ? this.duration.GetValue(call) : 0.0f;
		}
		#endregion
		#region public bool OtherMaxDuration
		/// <summary>
		/// No separate maximum duration is provided: this is always false, and GetMaxDuration
		/// always returns 0.
		/// </summary>
		public bool OtherMaxDuration {
			get {
				return false;
			}
		}
		#endregion
		#region public float GetMaxDuration(IDataCall call)
		public float GetMaxDuration(IDataCall call)
		{
			return 0.0f;
		}
		#endregion
		#endregion

		#region Preview
		#region public void GetBonus(ref StatusPreviewInformation info)
		/// <summary>
		/// Fills preview information. An add cast lists each affected effect as an auto effect,
		/// repeated by the add count for stacking effects, and a remove cast lists them as
		/// immunities, matching the veto in CanApplyEffect. Toggle casts add nothing. Counts are
		/// evaluated with only the previewed combatant in the data call.
		/// </summary>
		public void GetBonus(ref StatusPreviewInformation info)
		{
			// effect add
			if (this.effectCast == EffectCast.Add)
			{
				// add type
				if (this.useType)
				{
					for (int i = 0; i < ORK.StatusEffects.Count; i++)
					{
						StatusEffectSetting temp = ORK.StatusEffects.Get(i);
						if (temp.type.Is(this.type))
						{
							// The count is evaluated inside the loop, so a count that needs a call
							// is recomputed for each matching effect.
							int count = (int) (this.addCount.NeedsCall ? this.addCount.GetValue(new DataCall(info.combatant)) : this.addCount.GetValue(null));
							if (count < 1)
							{
								count = 1;
							}
							if (count <= 1 || temp.stackable == EffectStacking.None)
							{
								info.AddAutoEffect(temp);
							}
							else
							{
								for (int j = 0; j < count; ++j)
								{
									info.AddAutoEffect(temp);
								}
							}
						}
					}
				}
				else if (this.effect.StoredAsset != null)
				{
					int count = (int) (this.addCount.NeedsCall ? this.addCount.GetValue(new DataCall(info.combatant)) : this.addCount.GetValue(null));
					if (count < 1)
					{
						count = 1;
					}
					if (count <= 1 || this.effect.StoredAsset.Settings.stackable == EffectStacking.None)
					{

						info.AddAutoEffect(this.effect.StoredAsset.Settings);
					}
					else
					{
						for (int j = 0; j < count; ++j)
						{
							info.AddAutoEffect(this.effect.StoredAsset.Settings);
						}
					}
				}
			}
			// effect remove
			else if (EffectCast.Remove == this.effectCast)
			{
				// remove type
				if (this.useType)
				{
					for (int i = 0; i < ORK.StatusEffects.Count; i++)
					{
						StatusEffectSetting temp = ORK.StatusEffects.Get(i);
						if (temp.type.Is(this.type))
						{
							info.AddImmunityEffect(temp);
						}
					}
				}
				// remove effect
				else if (this.effect.StoredAsset != null)
				{
					info.AddImmunityEffect(this.effect.StoredAsset.Settings);
				}
			}
		}
		#endregion
		#endregion
		#endregion
		#endregion
	}
}
