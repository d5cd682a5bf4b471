using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	///	This class represents an ability action (including base and counter attacks).
	/// </summary>
	/// <seealso cref="TargetRangeAction"/>
	public class AbilityAction : TargetRangeAction
	{
		/// <summary>
		///	Stores the ability.
		/// </summary>
		protected AbilityShortcut ability;

		/// <summary>
		///	Initializes a new instance of the <see cref="AbilityAction"/> class.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="ability">The ability.</param>
		public AbilityAction(Combatant user, AbilityShortcut ability)
		{
			this.user = user;
			this.ability = ability;
			this.SetTargetRange(this.ability);
			ActiveAbility active = this.ability.GetActiveLevel();
			if (active != null)
			{
				this.targetDead = active.TargetSelection.isDead;
				this.targetRaycast = active.TargetSelection.targetRaycast;
			}
			this.actionCost = ORK.Battle.System != null ?
				ORK.Battle.System.settings.GetAbilityActionCost(this.user, this.ability, this.Variables, this.SelectedData) : 0;
			this.originalActionCost = this.actionCost;
			if (ORK.Battle.System != null && active != null)
			{
				ActionCost cost = ORK.Battle.IsPhase() ?
					(active.ownPhaseActionCost ? active.phaseActionCostSetting : null) :
					(active.ownTurnActionCost ? active.turnActionCostSetting : null);
				if (cost != null && cost.endTurn)
				{
					this.endTurnFlag = true;
				}
			}
			this.CheckActionAffiliation();
		}

		/// <summary>
		/// Converts an ability action type to the ability state used by ability shortcuts.
		/// </summary>
		/// <param name="type">The action type.</param>
		/// <returns>The ability state.</returns>
		public static AbilityState ToState(AbilityActionType type)
		{
			if (AbilityActionType.BaseAttack == type)
			{
				return AbilityState.BaseAttack;
			}
			else if (AbilityActionType.CounterAttack == type)
			{
				return AbilityState.CounterAttack;
			}
			return AbilityState.None;
		}

		/// <summary>
		///	Gets the name of the action.
		/// </summary>
		/// <returns>The name of the ability.</returns>
		public override string GetName()
		{
			return this.ability != null ? this.ability.GetName() : "Ability";
		}

		/// <summary>
		/// Checks if the action is the given action type; base attacks are attacks, counter
		/// attacks are counter attacks.
		/// </summary>
		/// <param name="t">The action type.</param>
		/// <returns>True, if the action is the given type.</returns>
		public override bool IsType(ActionType t)
		{
			if (AbilityState.BaseAttack == this.ability.State)
			{
				return ActionType.Attack == t;
			}
			else if (AbilityState.CounterAttack == this.ability.State)
			{
				return ActionType.CounterAttack == t;
			}
			return ActionType.Ability == t;
		}

		/// <summary>
		///	Gets a value indicating whether the action is a priority action.
		/// </summary>
		public override bool IsPriorityAction
		{
			get { return this.ability.Setting.isPriorityAction; }
		}

		/// <summary>
		///	Gets a value defining the priority of the action.
		/// </summary>
		public override int PriorityActionValue
		{
			get { return this.ability.Setting.priorityActionValue; }
		}

		/// <summary>
		///	Gets the shortcut.
		/// </summary>
		public override IShortcut Shortcut
		{
			get { return this.ability; }
		}

		/// <summary>
		///	Gets the ability shortcut.
		/// </summary>
		public AbilityShortcut Ability
		{
			get { return this.ability; }
		}

		/// <summary>
		/// The target selection of the ability's current level.
		/// </summary>
		protected virtual TargetSelectionSettings TargetSelection
		{
			get
			{
				ActiveAbility active = this.ability.GetActiveLevel();
				return active != null ? active.TargetSelection : null;
			}
		}

		/// <summary>
		///	Predetermines the results.
		/// </summary>
		/// <param name="useOnce">The results are only used for one calculation.</param>
		/// <param name="usedTargets">The used targets.</param>
		public override void PredetermineResults(bool useOnce, List<Combatant> usedTargets)
		{
			usedTargets = this.GetTargetsWithAffectRange(AffectRangeType.Calculation,
				this.TargetSelection, usedTargets);
			ActiveAbility active = this.ability.GetActiveLevel();
			if (active != null && this.user != null &&
				(!this.user.Status.IsDead || this.ability.Setting.allowDeadUser) &&
				usedTargets.Count > 0 && usedTargets[0] != null)
			{
				this.predeterminedResults = active.PredetermineResults(this.ability, this.user, usedTargets,
					this.Variables, this.SelectedData);
				this.predeterminedResults.useOnce = useOnce;
			}
		}

		/// <summary>
		///	Sets the target.
		/// </summary>
		/// <param name="t">The target.</param>
		public override void SetTarget(Combatant t)
		{
			this.target = new List<Combatant>();
			this.target.Add(t);
			this.CheckNoneTarget(t, this.TargetSelection);
			this.FireTargetsChanged();
		}

		/// <summary>
		/// Sets the targets.
		/// </summary>
		/// <param name="t">The targets.</param>
		public override void SetTargets(List<Combatant> t)
		{
			this.target = t;
			if (this.target != null)
			{
				for (int i = 0; i < this.target.Count; i++)
				{
					if (this.CheckNoneTarget(this.target[i], this.TargetSelection))
					{
						break;
					}
				}
			}
			this.FireTargetsChanged();
		}

		/// <summary>
		///	Automatically finds the targets.
		/// </summary>
		/// <param name="preferredTargets">Targets used first if possible.</param>
		/// <param name="allies">All allies.</param>
		/// <param name="enemies">All enemies.</param>
		/// <returns>True if at least one target was found.</returns>
		public override bool AutoTarget(List<Combatant> preferredTargets,
			List<Combatant> allies, List<Combatant> enemies)
		{
			if (this.user.Status.Effects.AttackAllies)
			{
				enemies = allies;
			}
			TargetSelectionSettings selection = this.TargetSelection;
			return selection != null && selection.SetAutoTargets(this, preferredTargets, allies, enemies);
		}

		/// <summary>
		///	Finds targets only from the preferred targets.
		/// </summary>
		/// <param name="preferredTargets">The found targets.</param>
		/// <param name="allies">All allies.</param>
		/// <param name="enemies">All enemies.</param>
		/// <returns>True if at least one target was found.</returns>
		public override bool ForceFoundTargets(List<Combatant> preferredTargets,
			List<Combatant> allies, List<Combatant> enemies)
		{
			TargetSelectionSettings selection = this.TargetSelection;
			if (selection == null)
			{
				return false;
			}
			else if (selection.TargetSelf())
			{
				return this.AutoTarget(preferredTargets, allies, enemies);
			}
			else if (selection.TargetEnemy())
			{
				return this.AutoTarget(preferredTargets, allies, preferredTargets);
			}
			else if (selection.TargetAlly())
			{
				return this.AutoTarget(preferredTargets, preferredTargets, enemies);
			}
			else if (selection.TargetAll())
			{
				return this.AutoTarget(preferredTargets, preferredTargets, preferredTargets);
			}
			return false;
		}

		/// <summary>
		///	Sets the group's selected target.
		/// </summary>
		/// <returns>True, if there was a valid target.</returns>
		public override bool SetGroupTarget()
		{
			return this.SetSelectedTarget(this.user.Group.SelectedTargets);
		}

		/// <summary>
		///	Sets the user's own selected target.
		/// </summary>
		/// <returns>True, if there was a valid target.</returns>
		public override bool SetIndividualTarget()
		{
			return this.SetSelectedTarget(this.user.SelectedTargets);
		}

		/// <summary>
		/// Sets the target from selected targets; group abilities use all possible targets when
		/// they contain the selected target.
		/// </summary>
		/// <param name="selected">The selected targets.</param>
		/// <returns>True, if there was a valid target.</returns>
		protected virtual bool SetSelectedTarget(SelectedTargets selected)
		{
			Combatant t = selected.GetAbilityTarget(this.user, this.ability);
			if (t != null)
			{
				if (this.ability.IsGroupTarget())
				{
					List<Combatant> targets = this.ability.GetPossibleTargets(this.user, null);
					if (targets.Contains(t))
					{
						this.SetTargets(targets);
						return true;
					}
				}
				this.SetTarget(t);
				return true;
			}
			return false;
		}

		/// <summary>
		///	Checks if the given combatant can be targeted by the action.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns>True, if it can be targeted.</returns>
		public override bool CanTarget(Combatant combatant)
		{
			return this.user.Status.Effects.AttackAllies || this.ability.CanTarget(this.user, combatant);
		}

		/// <summary>
		///	Checks if the action can be cancelled.
		/// </summary>
		/// <returns>True if cancelable.</returns>
		public override bool CanCancelAction()
		{
			ActiveAbility active = this.ability.GetActiveLevel();
			return !this.user.Status.Effects.BlockActionCancel && active != null && active.cancelable;
		}

		/// <summary>
		/// Checks if a damage dealer can be used by the ability (by tag).
		/// </summary>
		/// <param name="dealer">The damage dealer.</param>
		/// <param name="useTags">Check the tags.</param>
		/// <returns><c>true</c> if it can be used.</returns>
		public override bool CheckDamageDealer(DamageDealer dealer, bool useTags)
		{
			return useTags && dealer.settings.activationTag.Length > 0 &&
				dealer.CheckTags(this.GetActivationTags());
		}

		/// <summary>
		/// Gets the damage dealer activation tags.
		/// </summary>
		/// <returns>The tags.</returns>
		public override string[] GetActivationTags()
		{
			ActiveAbility active = this.ability.GetActiveLevel();
			return active != null ? active.activationTags : new string[0];
		}

		/// <summary>
		/// Gets the damage dealer activation settings.
		/// </summary>
		/// <returns>The damage dealer activation.</returns>
		public override DamageDealerActivation GetDamageDealerActivation()
		{
			ActiveAbility active = this.ability.GetActiveLevel();
			return active != null ? active.ddActivation : null;
		}

		/// <summary>
		/// Checks if it targets none.
		/// </summary>
		/// <returns><c>true</c> if no target.</returns>
		public override bool TargetNone()
		{
			return this.ability.IsNoneTarget();
		}

		/// <summary>
		/// Checks if the target is in range.
		/// </summary>
		/// <param name="t">The target.</param>
		/// <returns>True, if in range.</returns>
		public override bool InRange(Combatant t)
		{
			return this.user == null || t == null || this.ability.InRange(this.user, t);
		}

		/// <summary>
		/// Checks if the position is in range.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <returns>True, if in range.</returns>
		public override bool InRange(Vector3 position)
		{
			TargetSelectionSettings selection = this.TargetSelection;
			return this.user == null || selection == null ||
				selection.InUseRange(this.user, position, this.ability);
		}

		/// <summary>
		/// Clamps a position to the use range.
		/// </summary>
		/// <param name="position">The position.</param>
		public override void ClampToRange(ref Vector3 position)
		{
			TargetSelectionSettings selection = this.TargetSelection;
			if (this.user != null && selection != null)
			{
				selection.ClampToUseRange(this.user, ref position, this.ability);
			}
		}

		/// <summary>
		///	Checks if the action can be used.
		/// </summary>
		/// <returns><c>true</c> if it can be used.</returns>
		public override bool CanUse()
		{
			return this.ignoreCanUse || (this.user != null &&
				(!this.user.Status.IsDead || this.ability.Setting.allowDeadUser) &&
				this.ability.CanUse(this.user, false, !this.userConsumeDone) &&
				(this.ability.IsNoneTarget() || (this.target != null && this.target.Count > 0)));
		}

		/// <summary>
		/// Informs that the action has been added, the costs are consumed on selection.
		/// </summary>
		public override void ActionAdded()
		{
			base.ActionAdded();
			if (ORK.ConsoleSettings.displayActions && this.ability.Setting.ownConsoleAddAction)
			{
				this.CreateStatusChangeInfos();
				this.ability.Setting.consoleAddAction.Print(this.user, this.target,
					this.statusChangesTarget, this.ability);
			}
			ActiveAbility active = this.ability.GetActiveLevel();
			if (active != null && UseCostAutoConsumeType.OnSelection == active.autoConsumeType)
			{
				this.ConsumeCosts();
			}
		}

		/// <summary>
		///	Starts the action: console text, reuse time, costs and battle animations.
		/// </summary>
		protected override void ActionStartSetup()
		{
			ActiveAbility active = this.ability.GetActiveLevel();
			if (ORK.ConsoleSettings.displayActions && this.ability.Setting.ownConsoleAction)
			{
				this.CreateStatusChangeInfos();
				this.ability.Setting.consoleAction.Print(this.user, this.target,
					this.statusChangesTarget, this.ability);
			}
			if (active == null)
			{
				return;
			}
			active.SetReuseAfter(this.user, this.ability, this.Variables, this.SelectedData,
				ActionReuseStartType.Start, false);
			this.target = this.GetTargetsWithAffectRange(AffectRangeType.Execution,
				active.TargetSelection, this.target);
			if (UseCostAutoConsumeType.Always == active.autoConsumeType ||
				(UseCostAutoConsumeType.WithoutTargets == active.autoConsumeType &&
				(this.target == null || this.target.Count == 0)))
			{
				this.ConsumeCosts();
			}
			if (active.useStartAnimation)
			{
				this.user.GetBattleAnimation(BattleAnimationType.AbilityStart, ref this.schematics);
			}
			active.battleAnimation.GetBattleAnimation(this.user, ref this.schematics);
			if (active.useEndAnimation)
			{
				this.user.GetBattleAnimation(BattleAnimationType.AbilityEnd, ref this.schematics);
			}
		}

		/// <summary>
		///	Calculates the ability's results on the targets.
		/// </summary>
		/// <param name="ts">The targets.</param>
		/// <param name="damageFactor">Additional damage factor.</param>
		/// <param name="calculationOptions">The calculation options.</param>
		/// <param name="flyingTextTargetObject">Additional flying text object.</param>
		/// <param name="notify">A callback for the results.</param>
		public override void Calculate(List<Combatant> ts, float damageFactor,
			ActionCalculationOptions calculationOptions, GameObject flyingTextTargetObject,
			ActionCalculationFinished notify)
		{
			ActiveAbility active = this.ability.GetActiveLevel();
			ts = this.GetTargetsWithAffectRange(AffectRangeType.Calculation,
				active != null ? active.TargetSelection : null, ts);
			if (active != null && this.user != null &&
				(!this.user.Status.IsDead || this.ability.Setting.allowDeadUser))
			{
				this.CheckBestiary(ts);
				// Costs are paid on the first calculation only.
				bool consume = !this.userConsumeDone;
				this.userConsumeDone = true;
				this.user.Abilities.LastAbility = this.ability;
				active.UseAccess(this.ability, this.user, ts, flyingTextTargetObject, true,
					!this.IsType(ActionType.CounterAttack), consume,
					damageFactor, this.damageMultiplier, calculationOptions, this.Variables, this.SelectedData,
					(results) =>
					{
						if (results != null)
						{
							results.GetCounter(this.counter);
						}
						if (notify != null)
						{
							notify(results);
						}
					}, this);
			}
			else if (notify != null)
			{
				notify(null);
			}
		}

		/// <summary>
		///	Consumes the ability's use costs.
		/// </summary>
		public override void ConsumeCosts()
		{
			ActiveAbility active = this.ability.GetActiveLevel();
			if (active != null && this.user != null)
			{
				active.UseCosts(this.user, this.ability, this.Variables, this.SelectedData, true);
			}
			this.userConsumeDone = true;
		}

		/// <summary>
		///	Ends the action: the reuse time after the action starts.
		/// </summary>
		protected override void ActionEndSetup()
		{
			base.ActionEndSetup();
			ActiveAbility active = this.ability.GetActiveLevel();
			if (active != null)
			{
				active.SetReuseAfter(this.user, this.ability, this.Variables, this.SelectedData,
					ActionReuseStartType.End, false);
			}
		}

		/// <summary>
		///	Plays the schematic of the added state.
		/// </summary>
		public override void PlayActionAddedSchematic()
		{
			ActiveAbility active = this.ability.GetActiveLevel();
			if (active == null || !active.replaceSystemActionSchematics)
			{
				base.PlayActionAddedSchematic();
			}
			if (active != null)
			{
				this.PlaySystemActionSchematic(active.systemActionSchematics.addedSchematicAsset.StoredAsset);
			}
		}

		/// <summary>
		///	Plays the schematic of the start performing state.
		/// </summary>
		public override void PlayStartPerformingSchematic()
		{
			ActiveAbility active = this.ability.GetActiveLevel();
			if (active == null || !active.replaceSystemActionSchematics)
			{
				base.PlayStartPerformingSchematic();
			}
			if (active != null)
			{
				this.PlaySystemActionSchematic(active.systemActionSchematics.startPerformingSchematicAsset.StoredAsset);
			}
		}

		/// <summary>
		///	Plays the schematic of the finish performing state.
		/// </summary>
		public override void PlayFinishPerformingSchematic()
		{
			ActiveAbility active = this.ability.GetActiveLevel();
			if (active == null || !active.replaceSystemActionSchematics)
			{
				base.PlayFinishPerformingSchematic();
			}
			if (active != null)
			{
				this.PlaySystemActionSchematic(active.systemActionSchematics.finishPerformingSchematicAsset.StoredAsset);
			}
		}
	}
}
