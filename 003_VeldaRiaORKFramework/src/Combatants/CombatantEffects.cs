using UnityEngine;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Animations;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// Combatant status effects class.
	/// </summary>
	public class CombatantEffects : ISaveData
	{
		/// <summary>
		/// The owner.
		/// </summary>
		private Combatant owner;

		/// <summary>
		/// The effect IDs already added when combining stacked effects.
		/// </summary>
		private HashSet<int> stacked;

		/// <summary>
		/// The effects.
		/// </summary>
		private GUIDCollection<StatusEffect> effect = new GUIDCollection<StatusEffect>();

		/// <summary>
		/// The remove list.
		/// </summary>
		private List<StatusEffect> removeList = new List<StatusEffect>();

		/// <summary>
		/// Stores the status effects, that were applied to others by this combatant.
		/// </summary>
		private List<StatusEffect> appliedToOthers = new List<StatusEffect>();
		
		/// <summary>
		/// The last timestamp.
		/// </summary>
		private float lastTimestamp = -1f;

		/// <summary>
		/// The block effects blocking all actions.
		/// </summary>
		private int blockAllActions = 0;

		/// <summary>
		/// The stop movement effects.
		/// </summary>
		private int stopMovement = 0;

		/// <summary>
		/// The auto attack effects.
		/// </summary>
		private int autoAttack = 0;

		/// <summary>
		/// The auto attack allies effects.
		/// </summary>
		private int attackAllies = 0;

		/// <summary>
		/// The block effects blocking attacks.
		/// </summary>
		private int blockAttack = 0;

		/// <summary>
		/// The block effects blocking abilities.
		/// </summary>
		private int blockAbilities = 0;

		/// <summary>
		/// The block effects blocking items.
		/// </summary>
		private int blockItems = 0;

		/// <summary>
		/// The block effects blocking defends.
		/// </summary>
		private int blockDefend = 0;

		/// <summary>
		/// The block effects blocking escapes.
		/// </summary>
		private int blockEscape = 0;

		/// <summary>
		/// The block effects blocking the equipment change.
		/// </summary>
		private int blockEquipmentChange = 0;

		/// <summary>
		/// The block effects blocking the class slot change.
		/// </summary>
		private int blockClassSlotChange = 0;

		/// <summary>
		/// The block effects blocking the command selection.
		/// </summary>
		private int blockCommand = 0;

		/// <summary>
		/// The reflect effects.
		/// </summary>
		private int reflectAbilities = 0;

		/// <summary>
		/// The no turnorder change effects.
		/// </summary>
		private int noTurnOrderChange = 0;

		/// <summary>
		/// The no turn remove effects.
		/// </summary>
		private int noTurnRemove = 0;

		/// <summary>
		/// The force ai controlled effects.
		/// </summary>
		private int forceAIControlled = 0;

		/// <summary>
		/// The block cast cancel effects.
		/// </summary>
		private int blockCastCancel = 0;

		/// <summary>
		/// The block action cancel effects.
		/// </summary>
		private int blockActionCancel = 0;
		
		/// <summary>
		/// The update animations.
		/// </summary>
		private bool updateAnimations = false;
		
		/// <summary>
		/// The mark start effect check.
		/// </summary>
		private bool markStartEffectCheck = false;

		/// <summary>
		/// The mark auto effect check.
		/// </summary>
		private bool markAutoEffectCheck = false;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Combatants.CombatantEffects"/> class.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public CombatantEffects(Combatant owner)
		{
			// Keeps the owning combatant. Every bonus, event, UI and status call in this class
			// goes through it, so it must not be null.
			this.owner = owner;
		}
		
		/// <summary>
		/// Gets the <see cref="VeldaRia.ORKFramework.StatusEffect"/> with the specified index.
		/// </summary>
		/// <param name="index">Index.</param>
		public StatusEffect this[int index]
		{
			get
			{
				// Indexes into the effect collection. The index must be within Count.
				return this.effect[index];
			}
		}
		
		/// <summary>
		/// Gets the status effect of the specified setting.
		/// </summary>
		/// <returns>The status effect.</returns>
		/// <param name="effect">StatusEffect.</param>
		public StatusEffect Get(StatusEffectSetting effect)
		{
			// Returns the first instance using this setting, or null. Stacked copies beyond the
			// first are not returned.
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting == effect)
				{
					return effectList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the status count.
		/// </summary>
		/// <value>The count.</value>
		public int Count
		{
			get
			{
				return this.effect.Count;
			}
		}
		
		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <returns>The count.</returns>
		/// <param name="addHidden">Add hidden.</param>
		public int GetCount(IncludeCheckType addHidden)
		{
			if (IncludeCheckType.No == addHidden)
			{
				int count = 0;
				List<StatusEffect> list = this.effect.Values;
				for (int i = 0; i < list.Count; i++)
				{
					if (!list[i].Setting.hidden)
					{
						count++;
					}
				}
				return count;
			}
			else if (IncludeCheckType.Only == addHidden)
			{
				int count = 0;
				List<StatusEffect> list = this.effect.Values;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].Setting.hidden)
					{
						count++;
					}
				}
				return count;
			}
			// IncludeCheckType.Yes, or any other value, counts every effect.
			return this.effect.Count;
		}
		
		/// <summary>
		/// Gets the effects.
		/// </summary>
		/// <returns>The effects.</returns>
		public List<StatusEffect> GetEffects()
		{
			return this.effect.Values;
		}
		
		/// <summary>
		/// Sets the effects.
		/// </summary>
		/// <param name="list">List.</param>
		public void SetEffects(List<StatusEffect> list)
		{
			// The list is replaced without touching the block counters, prefabs or events.
			this.effect.Clear();
			this.effect.AddRange(list);
		}
		
		/// <summary>
		/// Gets the status effect with the specified guid.
		/// </summary>
		/// <returns>The status effect or null.</returns>
		/// <param name="guid">GUID.</param>
		public StatusEffect Get(string guid)
		{
			return this.effect.Get(guid);
		}

		/// <summary>
		/// Marks the start effect check.
		/// </summary>
		public void MarkStartEffectCheck()
		{
			this.markStartEffectCheck = true;
		}
		
		/// <summary>
		/// Marks the auto effect check.
		/// </summary>
		public void MarkAutoEffectCheck()
		{
			this.markAutoEffectCheck = true;
		}

		/// <summary>
		/// Fires the checks.
		/// </summary>
		public void FireChecks()
		{
			if (this.markStartEffectCheck)
			{
				// The start flag is cleared inside SetStartEffects, and only when it actually
				// runs. The auto flag is cleared here before the check, so a mark made during
				// CheckAuto is kept for the next call.
				this.SetStartEffects();
			}
			if (this.markAutoEffectCheck)
			{
				this.markAutoEffectCheck = false;
				ORK.StatusEffects.CheckAuto(this.owner);
			}
		}
		
		/// <summary>
		/// Adds the components.
		/// </summary>
		public void AddComponents()
		{
			List<StatusEffect> list = this.effect.Values;
			for (int i = 0; i < list.Count; i++)
			{
				list[i].AddPrefabs(this.owner);
			}
		}
		
		/// <summary>
		/// Ends the battle.
		/// </summary>
		public void EndBattle()
		{
			// Effects marked to end with the battle are removed. The battle text settings decide
			// whether removal text is shown.
			if (this.effect.Count > 0)
			{
				List<StatusEffect> effectList = this.effect.Values;
				for (int i = 0; i < effectList.Count; i++)
				{
					if (effectList[i].Setting.endWithBattle)
					{
						this.removeList.Add(effectList[i]);
					}
				}

				if (this.removeList.Count > 0)
				{
					List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
					this.removeList.Clear();
					
					for (int i = 0; i < removeList.Count; i++)
					{
						removeList[i].RemoveEffect(false, ORK.BattleTexts.effectRemoveTextEndBattle, true, EffectRemoveOrigin.EndWithBattle);
					}
				}
			}
		}
		
		/// <summary>
		/// Resets the change.
		/// </summary>
		/// <param name="isCombined">If set to <c>true</c> is combined.</param>
		public void ResetChange(bool isCombined)
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				effectList[i].ResetChange(false, isCombined);
			}
			// Effects this combatant applied to others are reset too, with the flag telling them
			// they are on another combatant.
			for (int i = 0; i < this.appliedToOthers.Count; i++)
			{
				this.appliedToOthers[i].ResetChange(true, isCombined);
			}
		}

		/// <summary>
		/// Previews the reset change.
		/// </summary>
		/// <param name="preview">Preview.</param>
		/// <param name="isCombined">If set to <c>true</c> is combined.</param>
		public void PreviewResetChange(StatusPreview preview, bool isCombined)
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				effectList[i].PreviewResetChange(preview, false, isCombined);
			}
			for (int i = 0; i < this.appliedToOthers.Count; i++)
			{
				this.appliedToOthers[i].PreviewResetChange(preview, true, isCombined);
			}
		}
		
		/// <summary>
		/// Gets the status changes.
		/// </summary>
		/// <param name="info">Info.</param>
		public void GetStatusChanges(ref StatusPreviewInformation info)
		{
			List<StatusEffect> effectList = this.effect.Values;
			// Bonuses are collected from the last effect back to the first.
			for (int i = effectList.Count - 1; i >= 0; i--)
			{
				effectList[i].GetStatusBonus(ref info);
			}
		}

		/// <summary>
		/// Sets the timestamp.
		/// </summary>
		/// <param name="shortcut">Shortcut.</param>
		private void SetTimestamp(ITimestamp shortcut)
		{
			// Timestamps never repeat and always grow, even when several effects are stamped in
			// the same frame. For example, with lastTimestamp at 12.00 and game time still 12.00,
			// the stamp becomes 12.01. RemoveType's First and Last modes depend on this strict
			// order to pick one effect.
			float gt = Maki.Game.GameTime;
			if (gt <= this.lastTimestamp)
			{
				// A game time that stands still or goes backwards, for example after loading,
				// still yields a larger stamp than the last one.
				gt = this.lastTimestamp + 0.01f;
			}
			this.lastTimestamp = gt;
			shortcut.Timestamp = gt;
		}

		/// <summary>
		/// Gets the attack modifiers.
		/// </summary>
		/// <returns>The attack modifiers.</returns>
		public int[] GetAttackModifiers()
		{
			// The array has one slot per attack modifier, filled with -1 meaning no override. The
			// modifier's Settings.ID is used directly as the index, so IDs must stay below
			// ORK.AttackModifiers.Count.
			int[] index = new int[ORK.AttackModifiers.Count];
			for (int i = 0; i < index.Length; i++)
			{
				index[i] = -1;
			}
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				for (int m = 0; m < effectList[i].Setting.setAttackModifier.Length; m++)
				{
					// The first effect in list order that sets a modifier wins. Later effects
					// never overwrite a slot once it is set.
					if (effectList[i].Setting.setAttackModifier[m].modifier.StoredAsset != null
						&& index[effectList[i].Setting.setAttackModifier[m].modifier.StoredAsset.Settings.ID] == -1)
					{
						index[effectList[i].Setting.setAttackModifier[m].modifier.StoredAsset.Settings.ID] = effectList[i].Setting.setAttackModifier[m].index;
					}
				}
			}
			return index;
		}
		
		/// <summary>
		/// Gets the effect attack modifier.
		/// </summary>
		/// <param name="modifiers">Modifiers.</param>
		/// <param name="useType">Use type.</param>
		public void GetEffectAttackModifiers(Dictionary<int, List<int>> modifiers, EffectModifierUseType useType)
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				for (int m = 0; m < effectList[i].Setting.setAttackModifier.Length; m++)
				{
					effectList[i].Setting.setAttackModifier[m].GetModifier(modifiers, useType);
				}
			}
		}
		
		/// <summary>
		/// Contains the effect attack modifier.
		/// </summary>
		/// <returns><c>true</c>, if effect attack modifier was containsed, <c>false</c> otherwise.</returns>
		/// <param name="modifier">Modifier.</param>
		/// <param name="attributeID">Attribute I.</param>
		/// <param name="ignore">Ignore.</param>
		public virtual bool ContainsEffectAttackModifier(AttackModifierSetting modifier, int attributeID, HashSet<AttackModifierSetting> ignore)
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				for (int m = 0; m < effectList[i].Setting.setAttackModifier.Length; m++)
				{
					if (effectList[i].Setting.setAttackModifier[m].Is(modifier, attributeID)
					    && (ignore == null || !ignore.Contains(effectList[i].Setting.setAttackModifier[m].modifier.StoredAsset.Settings)))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the effects show in the HUD count.
		/// </summary>
		/// <value>The HUD effects count.</value>
		public int GetHUDEffectsCount()
		{
			int count = 0;
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (!effectList[i].Setting.hidden)
				{
					count++;
				}
			}
			return count;
		}
		
		/// <summary>
		/// Gets the HUD effects.
		/// </summary>
		/// <returns>The HUD effects.</returns>
		/// <param name="addHidden">Add hidden.</param>
		/// <param name="combineStacked">Combine stacked.</param>
		/// <param name="types">Types.</param>
		public List<StatusEffect> GetHUDEffects(bool addHidden, bool combineStacked, List<StatusEffectTypeAsset> types)
		{
			List<StatusEffect> list = new List<StatusEffect>();
			if (combineStacked)
			{
				// The set is created lazily and cleared after each use, so it is empty again on
				// the next call.
				if (this.stacked == null)
				{
					this.stacked = new HashSet<int>();
				}
				List<StatusEffect> effectList = this.effect.Values;
				for (int i = 0; i < effectList.Count; i++)
				{
					if ((addHidden || !effectList[i].Setting.hidden)
					    && (types == null || types.Contains(effectList[i].Setting.type))
					    && !this.stacked.Contains(effectList[i].ID))
					{
						list.Add(effectList[i]);
						
						this.stacked.Add(effectList[i].ID);
					}
				}
				this.stacked.Clear();
			}
			else
			{
				List<StatusEffect> effectList = this.effect.Values;
				for (int i = 0; i < effectList.Count; i++)
				{
					if ((addHidden || !effectList[i].Setting.hidden)
						&& (types == null || types.Contains(effectList[i].Setting.type)))
					{
						list.Add(effectList[i]);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Sets the start effects.
		/// </summary>
		public void SetStartEffects()
		{
			// Without status authority nothing happens, and the start-effect mark stays set for a
			// later FireChecks call.
			if (ORK.Access.Combatant.HasStatusAuthority)
			{
				this.markStartEffectCheck = false;
				this.owner.Setting.bonus.ChangeEffects(this.owner, this, null, null);
				// The global default bonuses are applied only when the combatant's own setting
				// does not replace them. The same rule holds in every bonus chain in this class.
				if (!this.owner.Setting.replaceDefaultBonuses)
				{
					ORK.Combatants.bonus.ChangeEffects(this.owner, this, null, null);
				}
				this.owner.Class.SetStartEffects();
				List<StatusEffect> effectList = this.effect.Values;
				for (int i = 0; i < effectList.Count; i++)
				{
					effectList[i].Setting.bonus.ChangeEffects(this.owner, effectList[i], null, null);
				}
				this.owner.Equipment.SetStartEffects();
				this.owner.Abilities.SetStartEffects();
			}
		}
		
		/// <summary>
		/// Determines whether this instance [can apply effect] the specified effect.
		/// </summary>
		/// <returns><c>true</c> if this instance [can apply effect] the specified effect; otherwise, <c>false</c>.</returns>
		/// <param name="effect">Effect.</param>
		public bool CanApplyEffect(StatusEffectSetting effect)
		{
			// Without status authority this check always allows the effect. Otherwise any one
			// bonus source or active effect can veto it.
			if (ORK.Access.Combatant.HasStatusAuthority)
			{
				if (!this.owner.Setting.bonus.CanApplyEffect(this.owner, effect, this.owner.Variables, this.owner.SelectedData)
					|| (!this.owner.Setting.replaceDefaultBonuses && !ORK.Combatants.bonus.CanApplyEffect(this.owner, effect, this.owner.Variables, this.owner.SelectedData))
				    || !this.owner.Class.CanApplyEffect(effect)
				    || !this.owner.Equipment.CanApplyEffect(effect)
				    || !this.owner.Abilities.CanApplyEffect(effect))
				{
					return false;
				}
				List<StatusEffect> effectList = this.effect.Values;
				for (int i = 0; i < effectList.Count; i++)
				{
					if (!effectList[i].CanChangeStatusEffect(effect, true)
					    || !effectList[i].Setting.bonus.CanApplyEffect(this.owner, effect, this.owner.Variables, this.owner.SelectedData))
					{
						return false;
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// Determines whether this instance [can remove effect] the specified effect.
		/// </summary>
		/// <returns><c>true</c> if this instance [can remove effect] the specified effect; otherwise, <c>false</c>.</returns>
		/// <param name="effect">Effect.</param>
		public bool CanRemoveEffect(StatusEffectSetting effect)
		{
			// Without status authority removal is always allowed. Otherwise any source can prevent
			// it.
			if (ORK.Access.Combatant.HasStatusAuthority)
			{
				if (!this.owner.Setting.bonus.CanRemoveEffect(this.owner, effect, this.owner.Variables, this.owner.SelectedData)
					|| (!this.owner.Setting.replaceDefaultBonuses && !ORK.Combatants.bonus.CanRemoveEffect(this.owner, effect, this.owner.Variables, this.owner.SelectedData))
				    || !this.owner.Class.CanRemoveEffect(effect)
				    || !this.owner.Equipment.CanRemoveEffect(effect)
				    || !this.owner.Abilities.CanRemoveEffect(effect))
				{
					return false;
				}
				List<StatusEffect> effectList = this.effect.Values;
				for (int i = 0; i < effectList.Count; i++)
				{
					if (!effectList[i].CanChangeStatusEffect(effect, false)
					    || !effectList[i].Setting.bonus.CanRemoveEffect(this.owner, effect, this.owner.Variables, this.owner.SelectedData))
					{
						return false;
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// Uses the attack effects.
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="isBlocked">If set to <c>true</c> is blocked.</param>
		/// <param name="isCritical">If set to <c>true</c> is critical.</param>
		public void UseAttackEffects(Combatant target, bool isBlocked, bool isCritical)
		{
			// Triggered attack effects run in a fixed order: class, combatant bonus, default
			// bonus, abilities, equipment, and then each active effect.
			this.owner.Class.UseAttackEffects(target, isBlocked, isCritical);
			this.owner.Setting.bonus.UseAttackEffects(this.owner, target, isBlocked, isCritical, null, null);
			if (!this.owner.Setting.replaceDefaultBonuses)
			{
				ORK.Combatants.bonus.UseAttackEffects(this.owner, target, isBlocked, isCritical, null, null);
			}
			this.owner.Abilities.UseAttackEffects(target, isBlocked, isCritical);
			this.owner.Equipment.UseAttackEffects(target, isBlocked, isCritical);
			
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				effectList[i].Setting.bonus.UseAttackEffects(this.owner, target, isBlocked, isCritical, null, null);
			}
		}
		
		/// <summary>
		/// Uses the defence effects.
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="isBlocked">If set to <c>true</c> is blocked.</param>
		/// <param name="isCritical">If set to <c>true</c> is critical.</param>
		public void UseDefenceEffects(Combatant target, bool isBlocked, bool isCritical)
		{
			this.owner.Class.UseDefenceEffects(target, isBlocked, isCritical);
			this.owner.Setting.bonus.UseDefenceEffects(this.owner, target, isBlocked, isCritical, null, null);
			if (!this.owner.Setting.replaceDefaultBonuses)
			{
				ORK.Combatants.bonus.UseDefenceEffects(this.owner, target, isBlocked, isCritical, null, null);
			}
			this.owner.Abilities.UseDefenceEffects(target, isBlocked, isCritical);
			this.owner.Equipment.UseDefenceEffects(target, isBlocked, isCritical);
			
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				effectList[i].Setting.bonus.UseDefenceEffects(this.owner, target, isBlocked, isCritical, null, null);
			}
		}

		/// <summary>
		/// Checks the effect replacement.
		/// </summary>
		/// <returns><c>true</c>, if effect replacement was checked, <c>false</c> otherwise.</returns>
		/// <param name="effect">Effect.</param>
		public bool CheckEffectReplacement(ref StatusEffectSetting effect)
		{
			// Sources are asked in a fixed order, and the first one that reports a replacement
			// stops the search. The effect passed by reference may already have been swapped along
			// the way.
			if (ORK.Access.Combatant.HasStatusAuthority)
			{
				if (effect.CheckEffectReplacement(this.owner, ref effect)
					|| this.owner.Setting.bonus.CheckEffectReplacement(this.owner, ref effect)
				    || (!this.owner.Setting.replaceDefaultBonuses && ORK.Combatants.bonus.CheckEffectReplacement(this.owner, ref effect))
					|| this.owner.Class.CheckEffectReplacement(ref effect)
					|| this.owner.Equipment.CheckEffectReplacement(ref effect)
				    || this.owner.Abilities.CheckEffectReplacement(ref effect))
				{
					return true;
				}
				List<StatusEffect> effectList = this.effect.Values;
				for (int i = 0; i < effectList.Count; i++)
				{
					// An active effect may replace the new effect only if it is itself allowed to
					// change it.
					if (effectList[i].CanChangeStatusEffect(effect, true)
					    && effectList[i].Setting.bonus.CheckEffectReplacement(this.owner, ref effect))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Adds the effect.
		/// </summary>
		/// <param name="effect">Effect.</param>
		/// <param name="user">User.</param>
		/// <param name="cast">Cast.</param>
		/// <param name="force">If set to <c>true</c> force.</param>
		/// <param name="isAutoEffect">If set to <c>true</c> is auto effect.</param>
		/// <param name="source">Source.</param>
		/// <param name="castLocalVariables">Cast local variables.</param>
		/// <param name="castSelectedData">Cast selected data.</param>
		public void Add(StatusEffectSetting effect, Combatant user, IStatusEffectCast cast, bool force, bool isAutoEffect, object source,
		                VariableHandler castLocalVariables, SelectedDataHandler castSelectedData)
		{
			// The replacement check runs first, so all later stacking and reapply checks look at
			// the effect after replacement.
			this.CheckEffectReplacement(ref effect);
			// If the effect is already applied and cannot stack, the existing instance is
			// reapplied rather than a new one being added. Auto effects skip the reapply entirely.
			if (this.IsApplied(effect) && !this.IsStackable(effect, user, source, isAutoEffect))
			{
				if (!isAutoEffect)
				{
					List<StatusEffect> effectList = this.effect.Values;
					for (int i = 0; i < effectList.Count; i++)
					{
						if (effectList[i].Setting == effect
						    && (EffectStacking.OncePerCombatant != effectList[i].Setting.stackable || effectList[i].User == user))
						{
							// The stack recast, new timestamp, console text and events only happen
							// when the reapply reports success. The break still ends the search
							// after the first match either way.
							if (effectList[i].ReApply(user, cast, castLocalVariables, castSelectedData))
							{
								this.RecastStack(effectList[i], user, castLocalVariables, castSelectedData);
								this.SetTimestamp(effectList[i]);
								// The !isAutoEffect part always holds inside this branch. Console
								// output depends only on the display setting and the hidden flag.
								if (!isAutoEffect && ORK.ConsoleSettings.displayStatus
								    && !effectList[i].Setting.hidden)
								{
									// The effect's own reapply text comes first, then its type's
									// text, then the global default.
									if (effectList[i].Setting.ownConsoleReapply)
									{
										effectList[i].Setting.consoleReapply.Print(this.owner, effectList[i]);
									}
									else if (effectList[i].Setting.TypeData != null && effectList[i].
									         Setting.TypeData.ownConsoleReapply)
									{
										effectList[i].Setting.TypeData.consoleReapply.Print(this.owner, effectList[i]);
									}
									else
									{
										ORK.ConsoleSettings.statusReapplyEffect.Print(this.owner, effectList[i]);
									}
								}
								
								this.owner.Events.FireStatusEffectReAdded(effectList[i]);
								this.owner.FireChanged(false);
							}
							break;
						}
					}
				}
			}
			else
			{
				StatusEffect se = new StatusEffect(effect);
				if (se.ApplyEffect(user, this.owner, cast, isAutoEffect, force, source, castLocalVariables, castSelectedData))
				{
					// The recast and the timestamp are applied before Add(se) inserts the new
					// instance. Because of that order, the recast loop cannot reach the new effect
					// itself.
					this.RecastStack(se, user, castLocalVariables, castSelectedData);
					this.SetTimestamp(se);

					this.Add(se);
				}
			}
		}
		
		/// <summary>
		/// Add the specified status effect.
		/// </summary>
		/// <param name="se">Se.</param>
		public void Add(StatusEffect se)
		{
			if (se != null)
			{
				this.effect.Add(se);
				// The list is sorted again after every insert. Lookups that take the first match,
				// such as the attack-modifier index and absorb, depend on this order.
				this.effect.Values.Sort(new StatusEffectSorter());
				se.ShowAddText(this.owner, true, true, false);
				se.AddPrefabs(this.owner);
				if (se.Setting.animations.HasAnimations(this.owner))
				{
					this.updateAnimations = true;
				}
				// Each Add(StatusEffect) raises the block counters once, and each
				// Remove(StatusEffect) lowers them once. These calls must stay paired, or a block
				// would remain after its effect is gone.
				this.ChangeCounters(se.Setting, 1);
				this.owner.Status.MarkResetStatus();
				
				this.owner.Events.FireStatusEffectAdded(se);
				this.owner.FireChanged(false);
			}
		}
		
		/// <summary>
		/// Checks the recast.
		/// </summary>
		/// <param name="se">Se.</param>
		/// <param name="user">User.</param>
		/// <param name="castLocalVariables">Cast local variables.</param>
		/// <param name="castSelectedData">Cast selected data.</param>
		public void RecastStack(StatusEffect se, Combatant user, VariableHandler castLocalVariables, SelectedDataHandler castSelectedData)
		{
			// Only effects that stack as separate instances, and have recastOnStack set, refresh
			// their siblings when a new copy arrives.
			if ((EffectStacking.Enabled == se.Setting.stackable || EffectStacking.OncePerCombatant == se.Setting.stackable)
			    && se.Setting.recastOnStack)
			{
				List<StatusEffect> effectList = this.effect.Values;
				for (int i = 0; i < effectList.Count; i++)
				{
					// The instance passed in is skipped, so only the other copies with the same ID
					// are refreshed.
					if (effectList[i].ID == se.ID && effectList[i] != se)
					{
						// Each sibling keeps its own user. The caller's user is used only when the
						// sibling has none. No cast is passed, so the cast data is not repeated.
						if (effectList[i].ReApply(effectList[i].User != null ? effectList[i].User : user, null, castLocalVariables, castSelectedData))
						{
							this.SetTimestamp(effectList[i]);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Remove the specified effect, force, single and singleRemoveCount.
		/// </summary>
		/// <param name="effect">Effect.</param>
		/// <param name="force">If set to <c>true</c> force.</param>
		/// <param name="source">Source.</param>
		public void Remove(StatusEffectSetting effect, bool force, object source)
		{
			this.Remove(effect, force, false, 1, source, EffectRemoveOrigin.Other);
		}
		
		/// <summary>
		/// Remove the specified effect, force, single and singleRemoveCount.
		/// </summary>
		/// <param name="effect">Effect.</param>
		/// <param name="force">If set to <c>true</c> force.</param>
		/// <param name="single">If set to <c>true</c> single.</param>
		/// <param name="singleRemoveCount">Single remove count.</param>
		/// <param name="source">Source.</param>
		public void Remove(StatusEffectSetting effect, bool force, bool single, int singleRemoveCount, object source)
		{
			this.Remove(effect, force, single, singleRemoveCount, source, EffectRemoveOrigin.Other);
		}
		
		/// <summary>
		/// Remove the specified effect, force, single and singleRemoveCount.
		/// </summary>
		/// <param name="effect">Effect.</param>
		/// <param name="force">If set to <c>true</c> force.</param>
		/// <param name="single">If set to <c>true</c> single.</param>
		/// <param name="singleRemoveCount">Single remove count.</param>
		/// <param name="source">Source.</param>
		/// <param name="removeOrigin">Remove Origin.</param>
		public void Remove(StatusEffectSetting effect, bool force, bool single, int singleRemoveCount, object source, EffectRemoveOrigin removeOrigin)
		{
			// Counts the removed copies when single is set. Removal stops once singleRemoveCount
			// copies have been queued.
			int count = 0;
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting == effect)
				{
					if (EffectStacking.SingleInstance == effectList[i].Setting.stackable)
					{
						// Single-instance effects lose stacks instead of whole instances. For
						// example, StackCount 3 minus 2 leaves 1 and the effect stays; StackCount
						// 1 minus 2 gives -1, which is clamped to 0 and the effect is removed.
						effectList[i].StackCount -= singleRemoveCount;
						this.owner.UI.MarkChangeEffectTime();
						if (effectList[i].StackCount <= 0)
						{
							effectList[i].StackCount = 0;
							this.removeList.Add(effectList[i]);
						}
						else if (effectList[i].Setting.stackSingleReapplyOnRemove)
						{
							effectList[i].ReApply(effectList[i].User, null, effectList[i].Variables, effectList[i].SelectedData);
						}
						break;
					}
					else
					{
						this.removeList.Add(effectList[i]);
						// A non-stackable effect has only one instance, so removal stops after the
						// first match.
						if (effectList[i].Setting.stackable == EffectStacking.None)
						{
							break;
						}
						if (single)
						{
							count++;
							if (count >= singleRemoveCount)
							{
								break;
							}
						}
					}
				}
			}

			// Removal is split into two passes, collect first and remove second, so the list is
			// never changed while it is being scanned.
			if (this.removeList.Count > 0)
			{
				// The shared removeList is copied and cleared before any removal runs. Nested
				// removals then start with an empty list, and this loop works from its own copy.
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();
				
				for (int i = 0; i < removeList.Count; i++)
				{
					this.DoRemove(removeList[i], force, source, removeOrigin);
				}
			}
		}
		
		/// <summary>
		/// Removes the type.
		/// </summary>
		/// <param name="effectType">Effect type.</param>
		/// <param name="removeType">Remove type.</param>
		/// <param name="force">If set to <c>true</c> force.</param>
		/// <param name="source">Source.</param>
		public void RemoveType(StatusEffectTypeAsset effectType, EffectTypeRemoveType removeType, bool force, object source)
		{
			List<StatusEffect> list = this.effect.Values;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Setting.type.Is(effectType))
				{
					this.removeList.Add(list[i]);
				}
			}
			
			if (this.removeList.Count > 0)
			{
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();

				if (removeType == EffectTypeRemoveType.All)
				{
					for (int i = 0; i < removeList.Count; i++)
					{
						this.DoRemove(removeList[i], force, source, EffectRemoveOrigin.Other);
					}
				}
				else if (EffectTypeRemoveType.Random == removeType)
				{
					// Picks one matching effect at random. Random.Range with int arguments never
					// returns the upper bound, so the index always stays in range.
					this.DoRemove(removeList[UnityEngine.Random.Range(0, removeList.Count)], force, source, EffectRemoveOrigin.Other);
				}
				else if (EffectTypeRemoveType.First == removeType)
				{
					int index = -1;
					float min = Mathf.Infinity;
					for (int i = 0; i < removeList.Count; i++)
					{
						// The oldest timestamp wins. A strict comparison keeps the earlier index
						// on equal stamps, though SetTimestamp keeps stamps unique.
						if (removeList[i].Timestamp < min)
						{
							index = i;
							min = removeList[i].Timestamp;
						}
					}
					if (index != -1)
					{
						this.DoRemove(removeList[index], force, source, EffectRemoveOrigin.Other);
					}
				}
				else if (EffectTypeRemoveType.Last == removeType)
				{
					int index = -1;
					float max = Mathf.NegativeInfinity;
					for (int i = 0; i < removeList.Count; i++)
					{
						// The newest timestamp wins.
						if (max < removeList[i].Timestamp)
						{
							index = i;
							max = removeList[i].Timestamp;
						}
					}
					if (index != -1)
					{
						this.DoRemove(removeList[index], force, source, EffectRemoveOrigin.Other);
					}
				}
			}
		}

		/// <summary>
		/// Dos the remove.
		/// </summary>
		/// <param name="effect">Effect.</param>
		private void DoRemove(StatusEffect effect, bool force, object source, EffectRemoveOrigin removeOrigin)
		{
			// A stackable effect removed without force, by the same source that applied it, is
			// removed as if forced. A plain removal can therefore always undo an effect's own
			// source.
			if (!force && EffectStacking.None != effect.Setting.stackable
			    && effect.Source != null && effect.Source == source)
			{
				effect.RemoveEffect(true, true, true, removeOrigin);
			}
			else
			{
				effect.RemoveEffect(force, true, true, removeOrigin);
			}
		}
		
		/// <summary>
		/// Remove the specified status effect.
		/// </summary>
		/// <param name="se">Se.</param>
		public void Remove(StatusEffect se, bool showFlyingText, bool showConsole)
		{
			if (se != null)
			{
				this.effect.Remove(se);
				se.ShowRemoveText(this.owner, showFlyingText, showConsole);
				se.DestroyPrefabs();
				if (se.Setting.animations.HasAnimations(this.owner))
				{
					this.updateAnimations = true;
				}
				this.ChangeCounters(se.Setting, -1);
				this.owner.Status.MarkResetStatus();

				this.owner.Events.FireStatusEffectRemoved(se);
				this.owner.FireChanged(false);
			}
		}

		/// <summary>
		/// Determines whether this instance is applied the specified effect.
		/// </summary>
		/// <returns><c>true</c> if this instance is applied the specified effect; otherwise, <c>false</c>.</returns>
		/// <param name="effect">Effect.</param>
		public bool IsApplied(StatusEffectSetting effect)
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting == effect)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance is applied by the specified effect combatant.
		/// </summary>
		/// <returns><c>true</c> if this instance is applied by the specified effect combatant; otherwise, <c>false</c>.</returns>
		/// <param name="effect">Effect.</param>
		/// <param name="combatant">Combatant.</param>
		public bool IsAppliedBy(StatusEffectSetting effect, Combatant combatant)
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting == effect && effectList[i].User == combatant)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance is type applied the specified effectType.
		/// </summary>
		/// <returns><c>true</c> if this instance is type applied the specified effectType; otherwise, <c>false</c>.</returns>
		/// <param name="effectType">Effect type.</param>
		/// <param name="addHidden">Add hidden.</param>
		public bool IsTypeApplied(StatusEffectTypeAsset effectType, IncludeCheckType addHidden)
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting.type.Is(effectType)
				    && (IncludeCheckType.No == addHidden && !effectList[i].Setting.hidden || IncludeCheckType.Only == addHidden && effectList[i].Setting.hidden
				    || IncludeCheckType.Yes == addHidden))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Gets the type applied count.
		/// </summary>
		/// <returns>The type applied count.</returns>
		/// <param name="effectType">Effect type.</param>
		/// <param name="addHidden">Add hidden.</param>
		public int GetTypeAppliedCount(StatusEffectTypeAsset effectType, IncludeCheckType addHidden)
		{
			int count = 0;
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting.type.Is(effectType)
				    && (IncludeCheckType.No == addHidden && !effectList[i].Setting.hidden
				        || IncludeCheckType.Only == addHidden && effectList[i].Setting.hidden || IncludeCheckType.Yes == addHidden))
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Determines whether this instance is stackable the specified effect user isAutoEffect source.
		/// </summary>
		/// <returns><c>true</c> if this instance is stackable the specified effect user isAutoEffect source; otherwise, <c>false</c>.</returns>
		/// <param name="effect">Effect.</param>
		/// <param name="user">User.</param>
		/// <param name="isAutoEffect">If set to <c>true</c> is auto effect.</param>
		/// <param name="source">Source.</param>
		protected bool IsStackable(StatusEffectSetting effect, Combatant user, object source, bool isAutoEffect)
		{
			if (EffectStacking.Enabled == effect.stackable)
			{
				int count = 0;
				List<StatusEffect> effectList = this.effect.Values;
				for (int i = 0; i < effectList.Count; i++)
				{
					if (effectList[i].Setting == effect)
					{
						// An auto effect that already exists from the same source never stacks
						// again. Without this, repeated auto checks would keep piling up copies.
						if (isAutoEffect && effectList[i].Source != null && effectList[i].Source == source)
						{
							return false;
						}
						count++;
					}
				}
				
				// When setMaxStack is off, any number of copies may stack. Otherwise, for example
				// with maxStack 2 and two copies present, count 2 < 2 fails and the new one is
				// refused.
				return !effect.setMaxStack || count < effect.maxStack;
			}
			else if (EffectStacking.OncePerCombatant == effect.stackable)
			{
				int count = 0;
				int userCount = 0;
				List<StatusEffect> effectList = this.effect.Values;
				for (int i = 0; i < effectList.Count; i++)
				{
					if (effectList[i].Setting == effect)
					{
						if (isAutoEffect && effectList[i].Source != null && effectList[i].Source == source)
						{
							return false;
						}
						if (effectList[i].User == user)
						{
							userCount++;
						}
						count++;
					}
				}

				// Each user may hold at most one copy, and the total count is still limited by
				// maxStack.
				return userCount == 0 && (!effect.setMaxStack || count < effect.maxStack);
			}
			else if (EffectStacking.SingleInstance == effect.stackable)
			{
				List<StatusEffect> effectList = this.effect.Values;
				for (int i = 0; i < effectList.Count; i++)
				{
					if (effectList[i].Setting == effect)
					{
						if (isAutoEffect && effectList[i].Source != null && effectList[i].Source == source)
						{
							return false;
						}
						// A single-instance effect never adds a second StatusEffect. It raises
						// StackCount on the existing one, up to maxStack when setMaxStack is set.
						// For example, with maxStack 3, counts go 1, 2, 3 and then stay at 3.
						if (!effect.setMaxStack || effectList[i].StackCount < effect.maxStack)
						{
							effectList[i].StackCount++;
							this.owner.UI.MarkChangeEffectTime();
						}
					}
				}
			}
			// Every single-instance path falls through to false even after raising the count. That
			// sends Add into its reapply branch instead of creating a new instance, so this check
			// has a side effect and must only be called when an effect is really being added.
			return false;
		}
		
		/// <summary>
		/// Gets the stacked count.
		/// </summary>
		/// <returns>The stacked count.</returns>
		/// <param name="effect">Effect.</param>
		public int GetStackedCount(StatusEffectSetting effect)
		{
			int count = 0;
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting == effect)
				{
					// Separate instances add up their StackCount values, so the total covers both
					// stacking kinds.
					count += effectList[i].StackCount;
				}
			}
			return count;
		}

		/// <summary>
		/// Adds the specified status effect.
		/// </summary>
		/// <param name="effect">Effect.</param>
		public void AddAppliedToOthers(StatusEffect effect)
		{
			this.appliedToOthers.Add(effect);
		}
		
		/// <summary>
		/// Remove the specified status effect.
		/// </summary>
		/// <param name="effect">Effect.</param>
		public void RemoveAppliedToOthers(StatusEffect effect)
		{
			// Removing an effect that is not in the list does nothing and does not reset the
			// status.
			if (this.appliedToOthers.Contains(effect))
			{
				this.appliedToOthers.Remove(effect);
				this.owner.Status.MarkResetStatus();
			}
		}
		
		/// <summary>
		/// Removes from users.
		/// </summary>
		public void RemoveFromUsers()
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				// Each active effect detaches itself from the combatant that applied it.
				effectList[i].RemoveAppliedToOthers();
			}
		}

		/// <summary>
		/// Checks the time.
		/// </summary>
		/// <param name="t">The time.</param>
		public void CheckTime(float t)
		{
			bool change = false;
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				// Each effect reports whether its duration has run out, and whether a status bound
				// may have changed through the ref flag. Expired effects are ended only after the
				// scan.
				if (effectList[i].TimeCheck(t, ref change))
				{
					this.removeList.Add(effectList[i]);
				}
			}
			
			if (this.removeList.Count > 0)
			{
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();
				
				for (int i = 0; i < removeList.Count; i++)
				{
					// Expired effects end through DurationEnd rather than a plain removal.
					removeList[i].DurationEnd();
				}
			}
			
			if (change)
			{
				// A time check only marks the bounds check for later. Turn, action and phase
				// checks run the bounds check at once.
				this.owner.Status.MarkStatusBoundsCheck();
			}
		}
		
		/// <summary>
		/// Checks the turn.
		/// </summary>
		/// <param name="turnStart">If set to <c>true</c> turn start.</param>
		public void CheckTurn(bool turnStart)
		{
			bool change = false;
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].TurnCheck(turnStart, ref change))
				{
					this.removeList.Add(effectList[i]);
				}
			}
			
			if (this.removeList.Count > 0)
			{
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();
				
				for (int i = 0; i < removeList.Count; i++)
				{
					removeList[i].DurationEnd();
				}
			}
			
			if (change)
			{
				this.owner.Status.CheckStatusBounds();
			}
		}
		
		/// <summary>
		/// Checks the battle turn.
		/// </summary>
		/// <param name="turnStart">If set to <c>true</c> turn start.</param>
		public void CheckBattleTurn(bool turnStart)
		{
			bool change = false;
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].BattleTurnCheck(turnStart, ref change))
				{
					this.removeList.Add(effectList[i]);
				}
			}
			
			if (this.removeList.Count > 0)
			{
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();
				
				for (int i = 0; i < removeList.Count; i++)
				{
					removeList[i].DurationEnd();
				}
			}
			
			if (change)
			{
				this.owner.Status.CheckStatusBounds();
			}
		}
		
		/// <summary>
		/// Checks when an action starts or ends.
		/// </summary>
		/// <param name="action">Action.</param>
		/// <param name="actionStart">If set to <c>true</c> action start.</param>
		/// <param name="isUser">If set to <c>true</c> the action is used by this combatant.</param>
		public void CheckAction(BaseAction action, bool actionStart, bool isUser)
		{
			bool change = false;
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].ActionCheck(action, actionStart, isUser, ref change))
				{
					this.removeList.Add(effectList[i]);
				}
			}
			
			if (this.removeList.Count > 0)
			{
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();
				
				for (int i = 0; i < removeList.Count; i++)
				{
					removeList[i].DurationEnd();
				}
			}
			
			if (change)
			{
				this.owner.Status.CheckStatusBounds();
			}
		}

		/// <summary>
		/// Checks the end attack.
		/// </summary>
		public void CheckEndAttack()
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting.endOnAttack)
				{
					this.removeList.Add(effectList[i]);
				}
			}
			
			if (this.removeList.Count > 0)
			{
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();
				
				for (int i = 0; i < removeList.Count; i++)
				{
					// Effects that end on attack are removed without force, with flying text and
					// console text shown.
					removeList[i].RemoveEffect(false, true, true, EffectRemoveOrigin.EndOnAttack);
				}
			}
		}
		
		/// <summary>
		/// Checks the end ability.
		/// </summary>
		/// <param name="ability">Ability.</param>
		public void CheckEndAbility(AbilityShortcut ability)
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting.EndOnAbility(ability))
				{
					this.removeList.Add(effectList[i]);
				}
			}
			
			if (this.removeList.Count > 0)
			{
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();
				
				for (int i = 0; i < removeList.Count; i++)
				{
					removeList[i].RemoveEffect(false, true, true, EffectRemoveOrigin.EndOnAbility);
				}
			}
		}
		
		/// <summary>
		/// Checks the end item.
		/// </summary>
		/// <param name="item">Item.</param>
		public void CheckEndItem(ItemShortcut item)
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting.EndOnItem(item))
				{
					this.removeList.Add(effectList[i]);
				}
			}
			
			if (this.removeList.Count > 0)
			{
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();
				
				for (int i = 0; i < removeList.Count; i++)
				{
					removeList[i].RemoveEffect(false, true, true, EffectRemoveOrigin.EndOnItem);
				}
			}
		}

		/// <summary>
		/// Checks the end death.
		/// </summary>
		public void CheckEndDeath()
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting.endOnDeath)
				{
					this.removeList.Add(effectList[i]);
				}
			}
			
			if (this.removeList.Count > 0)
			{
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();
				
				for (int i = 0; i < removeList.Count; i++)
				{
					// Whether removal text is shown on death comes from the battle text settings.
					removeList[i].RemoveEffect(false, ORK.BattleTexts.effectRemoveTextEndDeath, true, EffectRemoveOrigin.EndOnDeath);
				}
			}
		}

		/// <summary>
		/// Checks the battle phases.
		/// </summary>
		/// <param name="phaseStart">If set to <c>true</c> phase start.</param>
		public void CheckPhase(bool phaseStart)
		{
			bool change = false;
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].PhaseCheck(phaseStart, ref change))
				{
					this.removeList.Add(effectList[i]);
				}
			}
			
			if (this.removeList.Count > 0)
			{
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();
				
				for (int i = 0; i < removeList.Count; i++)
				{
					removeList[i].DurationEnd();
				}
			}
			
			if (change)
			{
				this.owner.Status.CheckStatusBounds();
			}
		}
		
		/// <summary>
		/// Performs a check with a specific key.
		/// </summary>
		/// <param name="key">Key.</param>
		public void CheckCustom(string key)
		{
			bool change = false;
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].CustomCheck(key, ref change))
				{
					this.removeList.Add(effectList[i]);
				}
			}
			
			if (this.removeList.Count > 0)
			{
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();
				
				for (int i = 0; i < removeList.Count; i++)
				{
					removeList[i].DurationEnd();
				}
			}
			
			if (change)
			{
				this.owner.Status.CheckStatusBounds();
			}
		}

		/// <summary>
		/// Checks the status value change.
		/// </summary>
		/// <param name="status">Status.</param>
		/// <param name="change">Change.</param>
		public void CheckStatusValueChange(StatusValueSetting status, int change)
		{
			bool checkStatusBounds = false;
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].StatusValueChangeCheck(status, change, ref checkStatusBounds))
				{
					this.removeList.Add(effectList[i]);
				}
			}
			
			if (this.removeList.Count > 0)
			{
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();
				
				for (int i = 0; i < removeList.Count; i++)
				{
					removeList[i].DurationEnd();
				}
			}
			
			if (checkStatusBounds)
			{
				this.owner.Status.CheckStatusBounds();
			}
		}
		
		/// <summary>
		/// Checks the selected as target.
		/// </summary>
		/// <param name="action">Action.</param>
		public void CheckSelectedAsTarget(BaseAction action)
		{
			bool change = false;
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].SelectedAsTargetCheck(action, ref change))
				{
					this.removeList.Add(effectList[i]);
				}
			}
			
			if (this.removeList.Count > 0)
			{
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();
				
				for (int i = 0; i < removeList.Count; i++)
				{
					removeList[i].DurationEnd();
				}
			}
			
			if (change)
			{
				this.owner.Status.CheckStatusBounds();
			}
		}
		
		/// <summary>
		/// Checks the combatant death.
		/// </summary>
		public void CheckDeath()
		{
			bool change = false;
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].DeathCheck(ref change))
				{
					this.removeList.Add(effectList[i]);
				}
			}
			
			if (this.removeList.Count > 0)
			{
				List<StatusEffect> removeList = new List<StatusEffect>(this.removeList);
				this.removeList.Clear();
				
				for (int i = 0; i < removeList.Count; i++)
				{
					removeList[i].DurationEnd();
				}
			}
			
			if (change)
			{
				// Death only marks the bounds check for later.
				this.owner.Status.MarkStatusBoundsCheck();
			}
		}

		/// <summary>
		/// Changes the counters.
		/// </summary>
		/// <param name="setting">Setting.</param>
		/// <param name="change">Change.</param>
		public void ChangeCounters(StatusEffectSetting setting, int change)
		{
			// Counters record how many active effects set each flag, so overlapping effects don't
			// clear one another. For example, two stun effects give 2, and removing one still
			// leaves the block on.
			if (setting.blockAllActions)
			{
				// When the first block-all-actions effect arrives while this combatant is choosing
				// a command in battle, the pending command input is ended. The counter is raised
				// before that call, so the combatant already counts as blocked during it.
				if (this.blockAllActions == 0 && change > 0 && this.owner.Battle.InBattle && this.owner.Actions.IsChoosing)
				{
					this.blockAllActions += change;
					this.owner.Battle.EndTurnCommand(true);
				}
				else
				{
					this.blockAllActions += change;
				}
			}
			if (setting.stopMovement)
			{
				this.stopMovement += change;
			}
			if (setting.autoAttack)
			{
				this.autoAttack += change;
			}
			if (setting.attackAllies)
			{
				this.attackAllies += change;
			}
			if (setting.blockAttack)
			{
				this.blockAttack += change;
			}
			if (setting.blockAbilities)
			{
				this.blockAbilities += change;
			}
			if (setting.blockItems)
			{
				this.blockItems += change;
			}
			if (setting.blockDefend)
			{
				this.blockDefend += change;
			}
			if (setting.blockEscape)
			{
				this.blockEscape += change;
			}
			if (setting.blockEquipmentChange)
			{
				this.blockEquipmentChange += change;
			}
			if (setting.blockClassSlotChange)
			{
				this.blockClassSlotChange += change;
			}
			if (setting.blockCommand)
			{
				this.blockCommand += change;
			}
			if (setting.reflectAbilities)
			{
				this.reflectAbilities += change;
			}
			if (setting.noTurnOrderChange)
			{
				this.noTurnOrderChange += change;
			}
			if (setting.noTurnRemove)
			{
				this.noTurnRemove += change;
			}
			if (setting.forceAIControlled)
			{
				this.forceAIControlled += change;
			}
			if (setting.blockCastCancel)
			{
				this.blockCastCancel += change;
			}
			if (setting.blockActionCancel)
			{
				this.blockActionCancel += change;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance has reflect.
		/// </summary>
		/// <value><c>true</c> if this instance has reflect; otherwise, <c>false</c>.</value>
		public bool Reflect
		{
			get
			{
				return this.reflectAbilities > 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance has noTurnOrderChange.
		/// </summary>
		/// <value><c>true</c> if this instance has noTurnOrderChange; otherwise, <c>false</c>.</value>
		public bool NoTurnOrderChange
		{
			get
			{
				return this.noTurnOrderChange > 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has noTurnRemove.
		/// </summary>
		/// <value><c>true</c> if this instance has noTurnRemove; otherwise, <c>false</c>.</value>
		public bool NoTurnRemove
		{
			get
			{
				return this.noTurnRemove > 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has forceAIControlled.
		/// </summary>
		/// <value><c>true</c> if this instance has forceAIControlled; otherwise, <c>false</c>.</value>
		public bool ForceAIControlled
		{
			get
			{
				return this.forceAIControlled > 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is cast cancel blocked.
		/// </summary>
		/// <value><c>true</c> if this instance is cast cancel blocked; otherwise, <c>false</c>.</value>
		public bool BlockCastCancel
		{
			get
			{
				return this.blockCastCancel > 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is action cancel blocked.
		/// </summary>
		/// <value><c>true</c> if this instance is action cancel blocked; otherwise, <c>false</c>.</value>
		public bool BlockActionCancel
		{
			get
			{
				return this.blockActionCancel > 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance has blockAllActions.
		/// </summary>
		/// <value><c>true</c> if this instance has blockAllActions; otherwise, <c>false</c>.</value>
		public bool BlockAllActions
		{
			get
			{
				return this.blockAllActions > 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has stopMovement.
		/// </summary>
		/// <value><c>true</c> if this instance has stopMovement; otherwise, <c>false</c>.</value>
		public bool StopMovement
		{
			get
			{
				return this.stopMovement > 0;
			}
		}
		
		/// <summary>
		/// Changes the stop movement.
		/// </summary>
		/// <param name="add">Add.</param>
		public void ChangeStopMovement(int add)
		{
			// This is the only counter clamped at 0, so outside changes cannot drive it negative.
			// The counters kept by ChangeCounters are not clamped.
			this.stopMovement += add;
			if (this.stopMovement < 0)
			{
				this.stopMovement = 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has autoAttack.
		/// </summary>
		/// <value><c>true</c> if this instance has autoAttack; otherwise, <c>false</c>.</value>
		public bool AutoAttack
		{
			get
			{
				return this.autoAttack > 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance has attackAllies.
		/// </summary>
		/// <value><c>true</c> if this instance has attackAllies; otherwise, <c>false</c>.</value>
		public bool AttackAllies
		{
			get
			{
				return this.attackAllies > 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has blockAttack.
		/// </summary>
		/// <value><c>true</c> if this instance has blockAttack; otherwise, <c>false</c>.</value>
		public bool BlockAttack
		{
			get
			{
				// Block-all-actions implies this specific block as well.
				return this.blockAllActions > 0 || this.blockAttack > 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has blockAbilities.
		/// </summary>
		/// <value><c>true</c> if this instance has blockAbilities; otherwise, <c>false</c>.</value>
		public bool BlockAbilities
		{
			get
			{
				return this.blockAllActions > 0 || this.blockAbilities > 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has blockItems.
		/// </summary>
		/// <value><c>true</c> if this instance has blockItems; otherwise, <c>false</c>.</value>
		public bool BlockItems
		{
			get
			{
				return this.blockAllActions > 0 || this.blockItems > 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has blockDefend.
		/// </summary>
		/// <value><c>true</c> if this instance has blockDefend; otherwise, <c>false</c>.</value>
		public bool BlockDefend
		{
			get
			{
				// Defend and escape are also blocked while the battle delay time is above zero,
				// even when no effect blocks them.
				return (this.owner.Battle.DelayTime > 0 || this.blockAllActions > 0) || this.blockDefend > 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has blockEscape.
		/// </summary>
		/// <value><c>true</c> if this instance has blockEscape; otherwise, <c>false</c>.</value>
		public bool BlockEscape
		{
			get
			{
				return (this.owner.Battle.DelayTime > 0 || this.blockAllActions > 0) || this.blockEscape > 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has blockEquipmentChange.
		/// </summary>
		/// <value><c>true</c> if this instance has blockEquipmentChange; otherwise, <c>false</c>.</value>
		public bool BlockEquipmentChange
		{
			get
			{
				return this.blockAllActions > 0 || this.blockEquipmentChange > 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has blockClassSlotChange.
		/// </summary>
		/// <value><c>true</c> if this instance has blockClassSlotChange; otherwise, <c>false</c>.</value>
		public bool BlockClassSlotChange
		{
			get
			{
				return this.blockAllActions > 0 || this.blockClassSlotChange > 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has blockCommand.
		/// </summary>
		/// <value><c>true</c> if this instance has blockCommand; otherwise, <c>false</c>.</value>
		public bool BlockCommand
		{
			get
			{
				return this.blockAllActions > 0 || this.blockCommand > 0;
			}
		}

		/// <summary>
		/// Determines whether this instance can change statusValue the specified statusValue change.
		/// </summary>
		/// <returns><c>true</c> if this instance can change statusValue the specified statusValue change; otherwise, <c>false</c>.</returns>
		/// <param name="statusValue">Status value.</param>
		/// <param name="change">Change.</param>
		public bool CanChangeStatusValue(StatusValueSetting statusValue, int change)
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (!effectList[i].CanChangeStatusValue(statusValue, change))
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Gets the absorb.
		/// </summary>
		/// <returns>The absorb.</returns>
		/// <param name="statusValue">Status value.</param>
		/// <param name="change">Change.</param>
		public AbsorbStatusValue GetAbsorb(StatusValueSetting statusValue, int change)
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				// The first active effect that yields an absorb is used, and the rest are not
				// asked.
				AbsorbStatusValue absorb = effectList[i].GetEffectAbsorb(statusValue, change);
				if (absorb != null)
				{
					return absorb;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Determines whether this instance is ability type blocked the specified abilityType.
		/// </summary>
		/// <returns><c>true</c> if this instance is ability type blocked the specified abilityType; otherwise, <c>false</c>.</returns>
		/// <param name="abilityType">Ability type.</param>
		public bool IsAbilityTypeBlocked(AbilityType abilityType)
		{
			// A general ability block wins before any per-type rule is checked.
			if (this.BlockAbilities)
			{
				return true;
			}
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting.IsAbilityTypeBlocked(abilityType))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance is ability use blocked the specified ability.
		/// </summary>
		/// <returns><c>true</c> if this instance is ability use blocked the specified ability; otherwise, <c>false</c>.</returns>
		/// <param name="ability">Ability.</param>
		public bool IsAbilityUseBlocked(AbilityShortcut ability)
		{
			if (this.BlockAbilities)
			{
				return true;
			}
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting.IsAbilityUseBlocked(ability))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance is item type blocked the specified itemType.
		/// </summary>
		/// <returns><c>true</c> if this instance is item type blocked the specified itemType; otherwise, <c>false</c>.</returns>
		/// <param name="itemType">Item type.</param>
		public bool IsItemTypeBlocked(ItemType itemType)
		{
			if (this.BlockItems)
			{
				return true;
			}
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting.IsItemTypeBlocked(itemType))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance is item use blocked the specified item.
		/// </summary>
		/// <returns><c>true</c> if this instance is item use blocked the specified item; otherwise, <c>false</c>.</returns>
		/// <param name="item">Item.</param>
		public bool IsItemUseBlocked(ItemShortcut item)
		{
			if (this.BlockItems)
			{
				return true;
			}
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting.IsItemUseBlocked(item))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether this instance is attack changes blocked.
		/// </summary>
		/// <returns><c>true</c> if this instance is attack changes blocked; otherwise, <c>false</c>.</returns>
		public bool IsAttackChangesBlocked()
		{
			if (this.owner.Setting.bonus.IsAttackChangesBlocked(this.owner)
			    || (!this.owner.Setting.replaceDefaultBonuses && ORK.Combatants.bonus.IsAttackChangesBlocked(this.owner))
				|| this.owner.Class.IsAttackChangesBlocked()
				|| this.owner.Equipment.IsAttackChangesBlocked()
				|| this.owner.Abilities.IsAttackChangesBlocked())
			{
                return true;
			}
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting.bonus.IsAttackChangesBlocked(this.owner))
				{
                    return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance is ability changes blocked the specified ability.
		/// </summary>
		/// <returns><c>true</c> if this instance is ability changes blocked; otherwise, <c>false</c>.</returns>
		/// <param name="ability">Ability.</param>
		public bool IsAbilityChangesBlocked(AbilityShortcut ability)
		{
			if (this.owner.Setting.bonus.IsAbilityChangesBlocked(this.owner, ability)
				|| (!this.owner.Setting.replaceDefaultBonuses && ORK.Combatants.bonus.IsAbilityChangesBlocked(this.owner, ability))
				|| this.owner.Class.IsAbilityChangesBlocked(ability)
				|| this.owner.Equipment.IsAbilityChangesBlocked(ability)
				|| this.owner.Abilities.IsAbilityChangesBlocked(ability))
			{
                return true;
			}
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting.bonus.IsAbilityChangesBlocked(this.owner, ability))
				{
                    return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance is item changes blocked the specified item.
		/// </summary>
		/// <returns><c>true</c> if this instance is item changes blocked; otherwise, <c>false</c>.</returns>
		/// <param name="item">Item.</param>
		public bool IsItemChangesBlocked(ItemShortcut item)
		{
			if (this.owner.Setting.bonus.IsItemChangesBlocked(this.owner, item)
				|| (!this.owner.Setting.replaceDefaultBonuses && ORK.Combatants.bonus.IsItemChangesBlocked(this.owner, item))
				|| this.owner.Class.IsItemChangesBlocked(item)
				|| this.owner.Equipment.IsItemChangesBlocked(item)
				|| this.owner.Abilities.IsItemChangesBlocked(item))
			{
                return true;
			}
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				if (effectList[i].Setting.bonus.IsItemChangesBlocked(this.owner, item))
				{
                    return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="VeldaRia.ORKFramework.Combatants.CombatantEffects"/> update animations.
		/// </summary>
		/// <value><c>true</c> if update animations; otherwise, <c>false</c>.</value>
		public bool UpdateAnimations
		{
			get
			{
				return this.updateAnimations;
			}
			set
			{
				this.updateAnimations = value;
			}
		}
		
		/// <summary>
		/// Gets the animation settings.
		/// </summary>
		/// <param name="list">List.</param>
		public void GetAnimationSettings(ref List<AnimationSetting> list)
		{
			List<StatusEffect> effectList = this.effect.Values;
			for (int i = 0; i < effectList.Count; i++)
			{
				effectList[i].Setting.animations.GetAnimations(this.owner, ref list);
			}
			// Reading the animations clears the update flag. Adding or removing an effect with
			// animations sets it again.
			this.updateAnimations = false;
		}

		/// <summary>
		/// Saves game data.
		/// </summary>
		/// <returns>The game data structure.</returns>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			
			// With no active effects, neither the list nor the last timestamp is written.
			if (effect.Count > 0)
			{
				List<DataObject> effects = new List<DataObject>();
			
				List<StatusEffect> effectList = this.effect.Values;
				for (int i = 0; i < effectList.Count; i++)
				{
					// Effects not flagged saveGame are left out, so they do not survive a load.
					if (effectList[i].Setting.saveGame)
					{
						effects.Add(effectList[i].SaveGame());
					}
				}
				data.Set("effect", effects.ToArray());
				data.Set("lastTimestamp", this.lastTimestamp);
			}
			
			return data;
		}

		/// <summary>
		/// Loads game data.
		/// </summary>
		/// <param name="data">Data.</param>
		public void LoadGame(DataObject data)
		{
			// Loading replaces the current effects. The block counters are only raised for loaded
			// effects, and are not reset here.
			this.effect.Clear();
			
			if (data != null)
			{
				DataObject[] effects = data.GetFileArray("effect");
				if (effects != null)
				{
					for (int i = 0; i < effects.Length; i++)
					{
						StatusEffect effect = new StatusEffect(effects[i], this.owner);
						// Entries whose setting cannot be resolved, or that are no longer flagged
						// saveGame, are dropped.
						if (effect.Setting != null && effect.Setting.saveGame)
						{
							this.effect.Add(effect);
							this.ChangeCounters(effect.Setting, 1);
						}
					}
					// The last timestamp is only restored when the effect list is present,
					// matching the way SaveGame writes both together.
					data.Get("lastTimestamp", ref this.lastTimestamp);
				}
			}
		}
	}
}
