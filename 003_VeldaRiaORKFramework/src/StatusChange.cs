using UnityEngine;
using System.Text;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.Animations;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A set of grouped status changes.
	/// </summary>
	///
	public class StatusChange : BaseData
	{
		[EditorCondition("blockable", true)]
		[EditorArray("Add Blocked Change", "Add a change that will be used when the status changes where blocked, e.g. changing a status value or status effect.", "", "Remove", "Remove this blocked change.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Blocked Change", "Define the change that will be used when the status changes where blocked.", "" })]
		[EditorAutoInit]
		[EditorEndCondition]
		public StatusChangeType[] blockedChange;

		[EditorHelp("Cancel Casting", "If the combatant is currently casting an action (and it's cancelable), the cast is canceled.\nCasting can also be canceled by status changes individually.", "")]
		public bool cancelCasts = false;
		[EditorHelp("Cancel Action", "If the combatant is currently using an action (and it's use is cancelable), the action is canceled.\nActions can also be canceled by status changes individually.", "")]
		public bool cancelActions = false;
		[EditorHelp("Blockable", "The status changes can be blocked (decided by the combatants block chance).\nIf the combatant blocks, all status value and status effect changes will be blocked.\nStatus changes can also be blocked individually.", "")]
		public bool blockable = false;

		[EditorHelp("Use Attack Effects", "Use the user's attack status effects on the target.\nAttack status effects can come from status effects, equipment, passive abilities, combatants and classes.\nFor use costs, the user is also the target.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Status Effects")]
		public bool useAttackEffects = false;
		[EditorHelp("Use Defence Effects", "Use the target's defence status effects on the user.\nDefence status effects can come from status effects, equipment, passive abilities, combatants and classes.\nFor use costs, the user is also the target.", "")]
		public bool useDefenceEffects = false;

		[EditorSeparator]
		[EditorTitleLabel("Audio Settings")]
		public PlayAudioCombatant audioSetting = new PlayAudioCombatant();

		[EditorArray("Add Status Change", "Add a change that will be used, e.g. changing a status value or status effect.", "", "Remove", "Remove this change.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Status Change", "Define the change that will be used.", "" })]
		public StatusChangeType[] change = new StatusChangeType[0];

		#region StartSchematic
		/// <summary>
		/// Starts the schematic.
		/// </summary>
		/// <param name="schematicAsset">Schematic asset.</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="selectedData">Selected data.</param>
		/// <param name="localVariables">Local variables.</param>
		protected virtual void StartSchematic(MakinomSchematicAsset schematicAsset, Combatant user, Combatant target, SelectedDataHandler selectedData, VariableHandler localVariables)
		{
			// A null schematic asset is ignored without starting anything.
			if (schematicAsset != null)
			{
				Schematic.Play(schematicAsset, this, null, user, target, true, localVariables, selectedData);
			}
		}
		#endregion

		#region PredetermineBlocked
		/// <summary>
		/// Predetermines if the status changes are yet to be blocked.
		/// </summary>
		/// <returns><c>true</c>, if blocked was predetermined, <c>false</c> otherwise.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public virtual bool PredetermineBlocked(Combatant user, Combatant target)
		{
			// Rolls the target's block chance against the user; always false when the changes are
			// not blockable.
			return this.blockable && Maki.GameSettings.CheckRandom(target.Status.GetBlockChance(user));
		}
		#endregion

		#region Use
		/// <summary>
		/// Uses the status changes.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="flyingTextTargetObject">Flying text target object.</param>
		/// <param name="damageFactor">Disposition damage factor.</param>
		/// <param name="damageMultiplier">Multiplier (will show up in the flying text result.</param>
		/// <param name="changeSource">Change source.</param>
		/// <param name="results">Results to write to.</param>
		/// <param name="isCritical">Will be called as critical.</param>
		/// <param name="damageType">Damage type.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data</param>
		public virtual void Use(Combatant user, Combatant target, GameObject flyingTextTargetObject, float damageFactor, float damageMultiplier, object changeSource, ActionResults results, bool isCritical, DamageType damageType, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// Audio plays before the block roll, so the sound is heard whether or not the changes
			// are blocked.
			this.audioSetting.Play(target);

			// The block roll happens here, independently of PredetermineBlocked, so a caller that
			// already predetermined a block does not force this branch; each call rolls the
			// target's block chance against the user again.
			if (this.blockable && Maki.GameSettings.CheckRandom(target.Status.GetBlockChance(user)))
			{
				if (results != null)
				{
					results.block++;
				}

				// The block animation plays only if the damage type enables it and either damage
				// animations are allowed during actions or the target is not currently in an
				// action.
				if (damageType != null && damageType.useBlock &&
					(ORK.BattleSettings.playDamageAnim || (CombatantActionState.InAction != target.Actions.ActionState)))
				{
					target.Animations.Play(damageType.blockAnimationType);
				}

				// The target's own setting can suppress the block flying text.
				if (!target.Setting.blockFlyingTextsBlocking)
				{
					ORK.Access.Battle.ShowBlockFlyingText("", target, flyingTextTargetObject, changeSource as IContent);
				}

				// On a block, attack and defence effects are still applied, but with the blocked
				// flag set to true; the normal branch passes false.
				if (this.useAttackEffects)
				{
					user.Status.Effects.UseAttackEffects(target, true, isCritical);
				}
				if (this.useDefenceEffects)
				{
					target.Status.Effects.UseDefenceEffects(user, true, isCritical);
				}

				// Only the blocked changes run on a block; the regular change array is skipped
				// entirely. blockedChange has no default array, so it relies on editor auto-init
				// to be non-null when blockable is used.
				for (int i = 0; i < this.blockedChange.Length; i++)
				{
					this.blockedChange[i].settings.Use(this, user, target, flyingTextTargetObject, damageFactor, damageMultiplier, changeSource, results, isCritical, damageType, localVariables, selectedData);
				}

				// Death is checked after all changes so a single check covers every value change
				// made in this branch.
				target.Status.CheckDeath(user);
			}
			else
			{
				// Cast and action cancelling only happen when the changes are not blocked.
				if (this.cancelCasts)
				{
					target.Actions.CancelCastAccess();
				}

				// The current action is stopped only when one exists and reports that it can be
				// cancelled.
				if (this.cancelActions && target.Actions.Current != null && target.Actions.Current.CanCancelAction())
				{
					target.Actions.Current.StopAction();
				}

				if (this.useAttackEffects)
				{
					user.Status.Effects.UseAttackEffects(target, false, isCritical);
				}
				if (this.useDefenceEffects)
				{
					target.Status.Effects.UseDefenceEffects(user, false, isCritical);
				}

				for (int i = 0; i < this.change.Length; i++)
				{
					this.change[i].settings.Use(this, user, target, flyingTextTargetObject, damageFactor, damageMultiplier, changeSource, results, isCritical, damageType, localVariables, selectedData);
				}

				target.Status.CheckDeath(user);
			}
		}
		#endregion

		#region CanUse
		/// <summary>
		/// Checks if the status changes can be used (all values, effects are checked).
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data</param>
		public virtual bool CanUse(Combatant user, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// Every change must be usable; the first failing change returns false. An empty change
			// array always returns true. Blocked changes are not checked.
			for (int i = 0; i < this.change.Length; i++)
			{
				if (!this.change[i].settings.CanUse(user, localVariables, selectedData))
				{
					return false;
				}
			}

			return true;
		}
		#endregion

		#region GetCostText
		/// <summary>
		/// Gets the use cost text that will be appended to the use text.
		/// </summary>
		/// <param name="builder">String builder that the text will be generated in.</param>
		/// <param name="user">User.</param>
		/// <param name="ability">Ability.</param>
		/// <param name="actionCost">Action cost.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data</param>
		public virtual void GetCostText(ref StringBuilder builder, Combatant user, AbilityShortcut ability, float actionCost, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// Use count and action cost go either before or after the change texts, depending on
			// the display flags; each is added exactly once, since the before and after checks are
			// negations of the same flag.
			if (ORK.TextDisplaySettings.useCostDisplay.useCountFirst)
			{
				ORK.TextDisplaySettings.useCostDisplay.AddUseCount(ref builder, ability);
			}
			// With both flags set the order is use count, action cost, changes; with neither it is
			// changes, action cost, use count.
			if (ORK.TextDisplaySettings.useCostDisplay.actionCostFirst)
			{
				ORK.TextDisplaySettings.useCostDisplay.AddActionCost(ref builder, actionCost);
			}

			for (int i = 0; i < this.change.Length; i++)
			{
				this.change[i].settings.GetCostText(user, actionCost, localVariables, selectedData, ref builder);
			}

			if (!ORK.TextDisplaySettings.useCostDisplay.actionCostFirst)
			{
				ORK.TextDisplaySettings.useCostDisplay.AddActionCost(ref builder, actionCost);
			}
			if (!ORK.TextDisplaySettings.useCostDisplay.useCountFirst)
			{
				ORK.TextDisplaySettings.useCostDisplay.AddUseCount(ref builder, ability);
			}
		}

		/// <summary>
		/// Gets the use cost text that will be appended to the use text.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="item">Item.</param>
		/// <param name="actionCost">Action cost.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data</param>
		public virtual string GetCostText(Combatant user, ItemShortcut item, float actionCost, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// Same ordering as the ability overload, but this one builds and returns its own text
			// instead of appending to a caller's builder.
			StringBuilder builder = new StringBuilder();

			if (ORK.TextDisplaySettings.useCostDisplay.useCountFirst)
			{
				ORK.TextDisplaySettings.useCostDisplay.AddUseCount(ref builder, item);
			}
			if (ORK.TextDisplaySettings.useCostDisplay.actionCostFirst)
			{				
				ORK.TextDisplaySettings.useCostDisplay.AddActionCost(ref builder, actionCost);
			}

			for (int i = 0; i < this.change.Length; i++)
			{
				this.change[i].settings.GetCostText(user, actionCost, localVariables, selectedData, ref builder);
			}

			if (!ORK.TextDisplaySettings.useCostDisplay.actionCostFirst)
			{
				ORK.TextDisplaySettings.useCostDisplay.AddActionCost(ref builder, actionCost);
			}
			if (!ORK.TextDisplaySettings.useCostDisplay.useCountFirst)
			{
				ORK.TextDisplaySettings.useCostDisplay.AddUseCount(ref builder, item);
			}

			return builder.ToString();
		}
		#endregion

		#region GetHUDCost
		/// <summary>
		/// Gets the hud cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="ability">Ability.</param>
		/// <param name="actionCost">Action cost.</param>
		/// <param name="list">List.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data</param>
		public virtual void GetHUDCost(Combatant user, AbilityShortcut ability, float actionCost, List<HUDBaseCostWrapper> list, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// The use count entry is added only when the ability has a use count.
			if (ORK.TextDisplaySettings.useCostDisplay.useCountFirst && ability.HasUseCount)
			{
				list.Add(new HUDUseCountCostWrapper(user, ability.UseCount, ability.MaxUseCount));
			}
			// An action cost of zero is left out unless showing zero costs is enabled;
			// Mathf.Approximately treats values very close to 0 as zero.
			if (ORK.TextDisplaySettings.useCostDisplay.actionCostFirst &&
				(ORK.TextDisplaySettings.useCostDisplay.showZeroActionCost || !Mathf.Approximately(0, actionCost)))
			{
				list.Add(new HUDActionCostWrapper(user, actionCost));
			}

			for (int i = 0; i < this.change.Length; i++)
			{
				this.change[i].settings.GetHUDCost(user, list, localVariables, selectedData);
			}

			// The mirrored check after the changes guarantees the action cost entry appears at
			// most once.
			if (!ORK.TextDisplaySettings.useCostDisplay.actionCostFirst &&
				(ORK.TextDisplaySettings.useCostDisplay.showZeroActionCost || !Mathf.Approximately(0, actionCost)))
			{
				list.Add(new HUDActionCostWrapper(user, actionCost));
			}
			if (!ORK.TextDisplaySettings.useCostDisplay.useCountFirst && ability.HasUseCount)
			{
				list.Add(new HUDUseCountCostWrapper(user, ability.UseCount, ability.MaxUseCount));
			}
		}

		/// <summary>
		/// Gets the hud cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="item">Item.</param>
		/// <param name="actionCost">Action cost.</param>
		/// <param name="list">List.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data</param>
		public virtual void GetHUDCost(Combatant user, ItemShortcut item, float actionCost, List<HUDBaseCostWrapper> list, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// Item version of the HUD cost list, using the same ordering and zero-cost rules as
			// the ability version.
			if (ORK.TextDisplaySettings.useCostDisplay.useCountFirst && item.HasUseCount)
			{
				list.Add(new HUDUseCountCostWrapper(user, item.UseCount, item.MaxUseCount));
			}
			if (ORK.TextDisplaySettings.useCostDisplay.actionCostFirst &&
				(ORK.TextDisplaySettings.useCostDisplay.showZeroActionCost || !Mathf.Approximately(0, actionCost)))
			{
				list.Add(new HUDActionCostWrapper(user, actionCost));
			}

			for (int i = 0; i < this.change.Length; i++)
			{
				this.change[i].settings.GetHUDCost(user, list, localVariables, selectedData);
			}

			if (!ORK.TextDisplaySettings.useCostDisplay.actionCostFirst &&
				(ORK.TextDisplaySettings.useCostDisplay.showZeroActionCost || !Mathf.Approximately(0, actionCost)))
			{
				list.Add(new HUDActionCostWrapper(user, actionCost));
			}
			if (!ORK.TextDisplaySettings.useCostDisplay.useCountFirst && item.HasUseCount)
			{
				list.Add(new HUDUseCountCostWrapper(user, item.UseCount, item.MaxUseCount));
			}
		}
		#endregion

		#region GetChangeInfo
		/// <summary>
		/// Compiles a summary of all changes this setting can cause.
		/// </summary>
		/// <returns>The change info.</returns>
		/// <param name="info">Info.</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="damageMultiplier">Damage multiplier.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data</param>
		public virtual bool GetChangeInfo(StatusChangeInformation.Changes info, Combatant user, Combatant target, float damageMultiplier, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// Every change is queried, even after one reports a critical, so the info collects all
			// changes; the result is true if any change reported true.
			bool isCritical = false;

			for (int i = 0; i < this.change.Length; i++)
			{
				if (this.change[i].settings.GetChangeInfo(info, user, target, damageMultiplier, localVariables, selectedData))
				{
					isCritical = true;
				}
			}

			return isCritical;
		}
		#endregion

		#region GetUnmodifiedStatusValueChanges
		/// <summary>
		/// Compiles a summary of all numeric changes this setting can cause.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data</param>
		/// <param name="statusValueChanges">Status value changes.</param>
		public virtual void GetUnmodifiedStatusValueChanges(Combatant user, Combatant target, VariableHandler localVariables, SelectedDataHandler selectedData, ref int[] statusValueChanges)
		{
			// Each change adds into the shared array passed by reference, so the caller must size
			// and reset it beforehand.
			for (int i = 0; i < this.change.Length; i++)
			{
				this.change[i].settings.GetUnmodifiedStatusValueChanges(user, target, localVariables, selectedData, ref statusValueChanges);
			}
		}
		#endregion

		#region GetStatusEffectChanges
		/// <summary>
		/// Gets the status effect information.
		/// </summary>
		/// <returns>The status effect changes.</returns>
		/// <param name="castType">Cast type.</param>
		public virtual List<StatusEffectSetting> GetStatusEffectChanges(EffectCast castType)
		{
			// A new list is filled on each call; the ref overload can be used to gather from
			// several sources into one list.
			List<StatusEffectSetting> statusEffectChanges = new List<StatusEffectSetting>();
			this.GetStatusEffectChanges(castType, ref statusEffectChanges);
			return statusEffectChanges;
		}

		/// <summary>
		/// Gets the status effect information.
		/// </summary>
		/// <param name="castType">Cast type.</param>
		/// <param name="list">Information list.</param>
		public virtual void GetStatusEffectChanges(EffectCast castType, ref List<StatusEffectSetting> list)
		{
			for (int i = 0; i < this.change.Length; i++)
			{
				this.change[i].settings.GetStatusEffectChanges(castType, ref list);
			}
		}
		#endregion

		#region ContainsAttackModifier
		/// <summary>
		/// Determines whether the status changes contain an attack modifier change.
		/// </summary>
		/// <returns><c>true</c> if contains attack modifier the specified user target modifier attributeID; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="modifier">Modifier.</param>
		/// <param name="attributeID">Attribute ID.</param>
		public virtual bool ContainsAttackModifier(Combatant user, Combatant target, AttackModifierSetting modifier, int attributeID)
		{
			// Only the user, modifier and attribute are passed on to each change; target is not
			// used in this check.
			for (int i = 0; i < this.change.Length; i++)
			{
				if (this.change[i].settings.ContainsAttackModifier(user, modifier, attributeID))
				{
					return true;
				}
			}

			return false;
		}
		#endregion
	}
}
