using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.UI;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	///	This class represents a item action.
	/// </summary>
	/// <seealso cref="TargetRangeAction"/>
	public class ItemAction : TargetRangeAction
	{
		#region Main class
		/// <summary>
		///	Stores the item.
		/// </summary>
		protected ItemShortcut item;
		/// <summary>
		///	Initializes a new instance of the <see cref="ItemAction"/> class.
		/// </summary>
		public ItemAction(Combatant user, ItemShortcut item)
		{
			this.user = user;
			this.item = item;
			SetTargetRange(this.item);
			this.targetDead = this.item.Setting.TargetSelection.isDead;
			this.targetRaycast = this.item.Setting.TargetSelection.targetRaycast;
			// When the item uses an ability, whether dead combatants can be targeted comes from
			// that ability's level instead of the item; targetRaycast stays the item's own. The
			// level setting is passed minus one, so level 1 is requested as 0.
			if (ItemAbilityType.Use == this.item.Setting.itemAbility
			&& null != this.item.Setting.useAbility.StoredAsset)
			{
				AbilityLevel abilityLevel = this.item.Setting.useAbility.StoredAsset.Settings.GetLevel(
					this.item.Setting.abilityLevel - 1);
				if (null != abilityLevel && null != abilityLevel.active)
				{
					this.targetDead = abilityLevel.active.TargetSelection.isDead;
				}
			}
			this.actionCost = this.item.GetActionCost(this.user, ORK.Battle.System);
			// Keeps the cost as computed at creation, separate from later changes to actionCost.
			this.originalActionCost = this.actionCost;
			// Outside a battle system, endTurnFlag is left as it was.
			if (null != ORK.Battle.System)
			{
				ActionCost cost = ORK.Battle.System.settings.GetItemActionCostSettings(this.item);
				if (null != cost && cost.endTurn)
				{
					this.endTurnFlag = true;
				}
			}
			this.CheckActionAffiliation();
		}
		#endregion

		#region Setup
		/// <summary>
		///	Gets the name of the action.
		/// </summary>
		/// <returns>The name of the item</returns>
		public override string GetName()
		{
			return (null != this.item) ? this.item.GetName() : "Item";
		}
		/// <summary>
		/// Checks if the action is the given action type.
		/// </summary>
		/// <param name="t">The action type</param>
		/// <returns>True, if the action is the given type</returns>
		public override bool IsType(ActionType t)
		{
			return ActionType.Item == t;
		}
		#endregion

		#region Priority Action
		/// <summary>
		///	Gets a value indicating whether the action is a priority action.
		/// </summary>
		/// <value>True if a priority action</value>
		public override bool IsPriorityAction
		{
			get { return this.item.Setting.isPriorityAction; }
		}
		/// <summary>
		///	Gets a value defining the priority of the action.
		/// </summary>
		/// <value>The priority value</value>
		public override int PriorityActionValue
		{
			get { return this.item.Setting.priorityActionValue; }
		}
		#endregion

		#region Shortcut
		/// <summary>
		///	Gets the shortcut.
		/// </summary>
		/// <value>The shortcut</value>
		public override IShortcut Shortcut
		{
			get { return this.item; }
		}
		/// <summary>
		///	Gets the item shortcut.
		/// </summary>
		/// <value>The item shortcut</value>
		public ItemShortcut Item
		{
			get { return this.item; }
		}
		#endregion

		#region Calculate
		/// <summary>
		///	Predetermines the results.
		/// </summary>
		/// <param name="useOnce">If set to <c>true</c> the action will be used just for the calculation</param>
		/// <param name="usedTargets">The used targets</param>
		/// <seealso cref="ActionResults"/>
		public override void PredetermineResults(bool useOnce, List<Combatant> usedTargets)
		{
			// Reassigning the parameter leaves the caller's list untouched. When the user is dead
			// (and dead users are not allowed) or the first target is null, predeterminedResults
			// keeps its previous value.
			usedTargets = this.GetTargetsWithAffectRange(AffectRangeType.Calculation,
				this.item.Setting.TargetSelection, usedTargets);
			if (null != this.user &&
				(!this.user.Status.IsDead || this.item.Setting.allowDeadUser)
			&& usedTargets.Count > 0 && null != usedTargets[0])
			{
				this.predeterminedResults = this.item.Setting.PredetermineResults(this.item, this.user, usedTargets,
					this.Variables, this.SelectedData);
				this.predeterminedResults.useOnce = useOnce;
			}
		}
		/// <summary>
		///	Sets the target.
		/// </summary>
		/// <param name="t">The target</param>
		public override void SetTarget(Combatant t)
		{
			// Always a new one-element list, even when t is null.
			this.target = new List<Combatant>();
			this.target.Add(t);
			this.CheckNoneTarget(t, this.item.Setting.TargetSelection);
			this.FireTargetsChanged();
		}
		/// <summary>
		/// Sets the targets.
		/// </summary>
		/// <param name="t">The targets</param>
		public override void SetTargets(List<Combatant> t)
		{
			// The caller's list is stored as is, not copied. The scan stops at the first target
			// for which CheckNoneTarget returns true. A null list is kept and still fires the
			// change event.
			this.target = t;
			if (null != this.target)
			{
				for (int i = 0; i < this.target.Count; i++)
				{
					if (this.CheckNoneTarget(this.target[i], this.item.Setting.TargetSelection))
					{
						break;
					}
				}
			}
			this.FireTargetsChanged();
		}
		/// <summary>
		///	Automatically determines the targets by arguments.
		/// </summary>
		/// <param name="preferredTargets">An optional list of preferred targets</param>
		/// <param name="allies">All allies</param>
		/// <param name="enemies">All enemies</param>
		/// <returns>True if at least one target was found</returns>
		public override bool AutoTarget(List<Combatant> preferredTargets,
			List<Combatant> allies, List<Combatant> enemies)
		{
			// Under AttackAllies, allies are handed in as enemies, so enemy-targeting items pick
			// from the user's own side.
			if (this.user.Status.Effects.AttackAllies)
			{
				enemies = allies;
			}
			return this.item.Setting.TargetSelection.SetAutoTargets(this, preferredTargets, allies, enemies);
		}
		/// <summary>
		///	Forces to find targets.
		/// </summary>
		/// <param name="preferredTargets">An optional list of preferred targets</param>
		/// <param name="allies">All allies</param>
		/// <param name="enemies">All enemies</param>
		/// <returns>True if at least one target was found</returns>
		public override bool ForceFoundTargets(List<Combatant> preferredTargets,
			List<Combatant> allies, List<Combatant> enemies)
		{
			// Preferred targets replace the list of the side the item aims at. Self targeting is
			// checked first and keeps the given lists. No matching target type returns false.
			if (this.item.Setting.TargetSelection.TargetSelf())
			{
				return this.AutoTarget(preferredTargets, allies, enemies);
			}
			else if (this.item.Setting.TargetSelection.TargetEnemy())
			{
				return this.AutoTarget(preferredTargets, allies, preferredTargets);
			}
			else if (this.item.Setting.TargetSelection.TargetAlly())
			{
				return this.AutoTarget(preferredTargets, preferredTargets, enemies);
			}
			else if (this.item.Setting.TargetSelection.TargetAll())
			{
				return this.AutoTarget(preferredTargets, preferredTargets, preferredTargets);
			}
			return false;
		}
		/// <summary>
		///	Sets the group target, if there is one.
		/// </summary>
		/// <returns>True, if there was a valid target</returns>
		public override bool SetGroupTarget()
		{
			// For group-target items, the whole possible-target list is used only if it contains
			// the selected target. Otherwise the selected target is used alone.
			Combatant target = this.user.Group.SelectedTargets.GetItemTarget(this.user, this.item);
			if (null != target)
			{
				if (this.item.IsGroupTarget())
				{
					List<Combatant> targets = this.item.GetPossibleTargets(this.user, null);
					if (targets.Contains(target))
					{
						this.SetTargets(targets);
					}
					else
					{
						this.SetTarget(target);
					}
				}
				else
				{
					this.SetTarget(target);
				}
				return true;
			}
			return false;
		}
		/// <summary>
		///	Sets the individual target, if there is one.
		/// </summary>
		/// <returns>True, if there was a valid target</returns>
		public override bool SetIndividualTarget()
		{
			// Same rules as SetGroupTarget, but reads the user's own selection instead of the
			// group's.
			Combatant target = this.user.SelectedTargets.GetItemTarget(this.user, this.item);
			if (null != target)
			{
				if (this.item.IsGroupTarget())
				{
					List<Combatant> targets = this.item.GetPossibleTargets(this.user, null);
					if (targets.Contains(target))
					{
						this.SetTargets(targets);
					}
					else
					{
						this.SetTarget(target);
					}
				}
				else
				{
					this.SetTarget(target);
				}
				return true;
			}
			return false;
		}
		/// <summary>
		///	Creates the status change infos.
		/// </summary>
		protected override void CreateStatusChangeInfos()
		{
			// Entries are added only for targets not yet present. Calling this from both
			// ActionAdded and ActionStartSetup never duplicates entries, and entries for removed
			// targets stay.
			if (null != this.target && 0 < this.target.Count)
			{
				if (null == this.statusChangesTarget)
				{
					this.statusChangesTarget = new Dictionary<Combatant, StatusChangeInformation>();
				}
				for (int i = 0; i < this.target.Count; i++)
				{
					if (!this.statusChangesTarget.ContainsKey(this.target[i]))
					{
						this.statusChangesTarget.Add(this.target[i],
							new StatusChangeInformation(this.item, this.user, this.target[i]));
					}
				}
			}
		}
		#endregion

		#region Action
		/// <summary>
		///	Checks if the given combatant can targeted by the action.
		/// </summary>
		/// <param name="combatant">The target to check</param>
		/// <returns>True, if target can be set</returns>
		public override bool CanTarget(Combatant combatant)
		{
			// AttackAllies makes every combatant targetable and bypasses the item's own check.
			return (this.user.Status.Effects.AttackAllies || this.item.CanTarget(this.user, combatant));
		}
		/// <summary>
		///	Checks if the action can be cancelled.
		/// </summary>
		/// <returns>True if cancelable</returns>
		public override bool CanCancelAction()
		{
			// A status effect that blocks cancelling overrides the item's cancelable setting.
			if (this.user.Status.Effects.BlockActionCancel)
			{
				return false;
			}
			return this.item.Setting.cancelable;
		}
		/// <summary>
		/// Automatically activates the damage dealer of user.
		/// </summary>
		/// <param name="activate">If set to true the ddamage deale will be set active for this action</param>
		public override void AutoActivateUserDamageDealers(bool activate)
		{
			if (null != this.user && null != this.user.GameObject)
			{
				// The true argument includes inactive child objects.
				DamageDealer[] dealers = this.user.GameObject.GetComponentsInChildren<DamageDealer>(true);
				for (int i = 0; i < dealers.Length; i++)
				{
					if (dealers[i].settings.CheckAutoActivate(this.user) &&
					    this.CheckDamageDealer(dealers[i], true))
					{
						dealers[i].SetAction(activate ? this : null);
						// Matched dealers are registered with the item's activation list on both
						// activate and deactivate calls.
						this.item.Setting.ddActivation.Add(dealers[i], this.user);
						// Damage is switched on or off only when the animation's auto setting is
						// Activate. Otherwise the dealer just receives the action.
						if (DamageDealerAutoActivationType.Activate == this.activeAnimation.autoDamageDealers)
						{
							dealers[i].SetDamageActive(activate);
						}
					}
				}
			}
		}
		/// <summary>
		/// Activates the damage dealer of user.
		/// </summary>
		/// <param name="activate">If set to true the ddamage deale will be set active for this action</param>
		public override void ActivateUserDamageDealers(bool activate)
		{
			if (null != this.user && null != this.user.GameObject)
			{
				DamageDealer[] dealers = this.user.GameObject.GetComponentsInChildren<DamageDealer>(true);
				for (int i = 0; i < dealers.Length; i++)
				{
					// Always-on dealers are skipped because their damage state is never toggled
					// here.
					if (!dealers[i].settings.alwaysOn && this.CheckDamageDealer(dealers[i], true))
					{
						dealers[i].SetAction(activate ? this : null);
						this.item.Setting.ddActivation.Add(dealers[i], this.user);
						dealers[i].SetDamageActive(activate);
					}
				}
			}
		}
		/// <summary>
		/// Checks the damage dealer.
		/// </summary>
		/// <returns><c>true</c>, if damage dealer was checkded, <c>false</c> otherwise.</returns>
		/// <param name="dealer">The damage dealer.</param>
		/// <param name="useTags">If set to <c>true</c> the damage dealer will be checked using the tags.</param>
		public override bool CheckDamageDealer(DamageDealer dealer, bool useTags)
		{
			// Tags are compared only when the dealer defines activation tags. Otherwise only the
			// dealer's item list can match.
			if (useTags && 0 < dealer.settings.activationTag.Length &&
			    dealer.CheckTags(this.item.Setting.activationTags))
			{
				return true;
			}
			for (int i = 0; i < dealer.settings.item.Length; i++)
			{
				if (dealer.settings.item[i].Is(this.item.Setting))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Gets the damage dealer activation tags.
		/// </summary>
		/// <returns>The damage dealer activation tags.</returns>
		public override string[] GetActivationTags()
		{
			return this.item.Setting.activationTags;
		}
		/// <summary>
		/// Gets the damage dealer activation settings.
		/// </summary>
		/// <returns>The damage dealer activation.</returns>
		public override DamageDealerActivation GetDamageDealerActivation()
		{
			return this.item.Setting.ddActivation;
		}
		#endregion

		#region Targeting
		/// <summary>
		/// Sets a random target.
		/// </summary>
		public override void SetRandomTarget()
		{
			// Forced search pools the current and out-of-range targets and clears both lists. The
			// pool stands in for the side the item aims at, and the other side comes from
			// ORK.Game.Combatants within battle range.
			if (this.forceFoundTargets)
			{
				List<Combatant> foundTargets = new List<Combatant>();
				if (null != this.target)
				{
					foundTargets.AddRange(this.target);
					this.target = null;
				}
				if (null != this.outOfRange)
				{
					foundTargets.AddRange(this.outOfRange);
					this.outOfRange = null;
				}
				if (this.item.Setting.TargetSelection.TargetSelf())
				{
					this.AutoTarget(foundTargets, foundTargets, foundTargets);
				}
				else if (this.item.Setting.TargetSelection.TargetEnemy())
				{
					this.AutoTarget(foundTargets,
						ORK.Game.Combatants.Get(this.user, true, VeldaRia.ORKFramework.Battle.BattleRange, Consider.No,
							Consider.Ignore, Consider.Ignore, null), foundTargets);
				}
				else if (this.item.Setting.TargetSelection.TargetAlly())
				{
					this.AutoTarget(foundTargets, foundTargets,
						ORK.Game.Combatants.Get(this.user, true, VeldaRia.ORKFramework.Battle.BattleRange, Consider.Yes,
							Consider.Ignore, Consider.Ignore, null));
				}
				else if (this.item.Setting.TargetSelection.TargetAll())
				{
					this.AutoTarget(foundTargets, foundTargets, foundTargets);
				}
			}
			else
			{
				// Without forced search, every combatant within battle range is split into allies
				// and enemies for auto targeting.
				List<Combatant> targetAllies = new List<Combatant>();
				List<Combatant> targetEnemies = new List<Combatant>();
				ORK.Game.Combatants.Get(ref targetAllies, ref targetEnemies, this.user,
					true, VeldaRia.ORKFramework.Battle.BattleRange, Consider.Ignore, Consider.Yes, null);
				this.AutoTarget(null, targetAllies, targetEnemies);
			}
			this.FireTargetsChanged();
		}
		/// <summary>
		/// Checks if it targets none.
		/// </summary>
		/// <returns><c>true</c>, if it is none, <c>false</c> otherwise.</returns>
		public override bool TargetNone()
		{
			return this.item.IsNoneTarget();
		}
		/// <summary>
		/// Checks if the targets are in range
		/// </summary>
		/// <param name="t">The target</param>
		/// <returns>True, if the target is in range</returns>
		public override bool InRange(Combatant t)
		{
			// A missing user or target counts as in range.
			if (null != this.user && null != t && !this.item.InRange(this.user, t))
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Checks if the position is in range.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <returns><c>true</c>, if the position is in range, <c>false</c> otherwise.</returns>
		public override bool InRange(Vector3 position)
		{
			// Without a user, any position counts as in range.
			if (null != this.user)
			{
				return this.item.Setting.TargetSelection.InUseRange(this.user, position, this.item);
			}
			return true;
		}
		/// <summary>
		/// Clamps to range.
		/// </summary>
		/// <param name="position">The position.</param>
		public override void ClampToRange(ref Vector3 position)
		{
			if (null != this.user)
			{
				this.item.Setting.TargetSelection.ClampToUseRange(this.user, ref position, this.item);
			}
		}
		#endregion

		#region Execution
		/// <summary>
		///	Checks if the action can be used.
		/// </summary>
		/// <returns><c>true</c>, if it can be used</returns>
		public override bool CanUse()
		{
			// ignoreCanUse skips every check. Once costs are consumed, the last CanUse argument is
			// false. Unless the item targets none, at least one target is needed.
			return this.ignoreCanUse || (null != this.user && !this.user.Status.IsDead &&
				this.item.CanUse(this.user, false, !this.userConsumeDone)
				&& (this.item.IsNoneTarget() || (null != this.target && this.target.Count > 0)));
		}
		/// <summary>
		/// Informs that the action has been added.
		/// </summary>
		public override void ActionAdded()
		{
			base.ActionAdded();
			// The console text is taken from the item first, then from its item type, then from
			// the global default.
			if (ORK.ConsoleSettings.displayActions)
			{
				this.CreateStatusChangeInfos();
				if (this.item.Setting.ownConsoleAddAction)
				{
					this.item.Setting.consoleAddAction.Print(this.user, this.target,
						this.statusChangesTarget, this.item);
				}
				else if (null != this.item.Setting.TypeData && this.item.Setting.TypeData.itemOwnConsoleAddAction)
				{
					this.item.Setting.TypeData.itemConsoleAddAction.Print(this.user, this.target,
						this.statusChangesTarget, this.item);
				}
				else
				{
					ORK.ConsoleSettings.actionAddItem.Print(this.user, this.target,
						this.statusChangesTarget, this.item);
				}
			}
			if (null != this.item)
			{
				// OnSelection pays as soon as the action is added, before it starts.
				if (UseCostAutoConsumeType.OnSelection == this.item.Setting.autoConsumeType)
				{
					this.ConsumeCosts();
				}
			}
		}
		/// <summary>
		///	Starts the action by removing the costs.
		/// </summary>
		protected override void ActionStartSetup()
		{
			ActionInfoNotifications notification =
				AlliedStateSettings<ActionInfoNotifications>.GetForCombatant(this.user,
					ORK.BattleTexts.actionInfos);
			// The battle info text follows the same order: the item first, then the item type,
			// then the default. Nothing is shown when no notification applies to this combatant.
			if (null != notification)
			{
				if (this.item.Setting.ownBattleInfoText)
				{
					ActionInfo info =
						AlliedStateSettings<ActionInfo>.GetForCombatant(this.user,
							this.item.Setting.actionInfo);
					if (null != info)
					{
						info.Show(notification, this.user, this.item, this.target);
					}
				}
				else if (null != this.item.Setting.TypeData && this.item.Setting.TypeData.itemOwnBattleInfoText)
				{
					ActionInfo info =
						AlliedStateSettings<ActionInfo>.GetForCombatant(this.user,
							this.item.Setting.TypeData.itemActionInfo);
					if (null != info)
					{
						info.Show(notification, this.user, this.item, this.target);
					}
				}
				else
				{
					notification.itemInfo.Show(notification, this.user,
						this.item, this.target);
				}
			}
			if (ORK.ConsoleSettings.displayActions)
			{
				this.CreateStatusChangeInfos();
				if (this.item.Setting.ownConsoleAction)
				{
					this.item.Setting.consoleAction.Print(this.user, this.target,
						this.statusChangesTarget, this.item);
				}
				else if (null != this.item.Setting.TypeData && this.item.Setting.TypeData.itemOwnConsoleAction)
				{
					this.item.Setting.TypeData.itemConsoleAction.Print(this.user, this.target,
						this.statusChangesTarget, this.item);
				}
				else
				{
					ORK.ConsoleSettings.actionItem.Print(this.user, this.target,
						this.statusChangesTarget, this.item);
				}
			}
			// The reuse timer for Start begins here. The End timer begins in ActionEndSetup.
			this.item.Setting.SetReuseAfter(this.user, this.Variables, this.SelectedData, ActionReuseStartType.Start,
				false);
			// check for never auto targets
			this.target = this.GetTargetsWithAffectRange(AffectRangeType.Execution,
				this.item.Setting.TargetSelection, this.target);
			// auto consume
			if (UseCostAutoConsumeType.Always == this.item.Setting.autoConsumeType ||
			    (UseCostAutoConsumeType.WithoutTargets == this.item.Setting.autoConsumeType
			    && (null == this.target || 0 == this.target.Count)))
			{
				this.ConsumeCosts();
			}
			// animation
			if (this.item.Setting.useStartAnimation)
			{
				this.user.GetBattleAnimation(BattleAnimationType.ItemStart, ref this.schematics);
			}
			if (!this.user.GetItemAnimation(this.item, ref this.schematics))
			{
				this.item.Setting.battleAnimation.GetBattleAnimation(this.user, ref this.schematics);
			}
			if (this.item.Setting.useEndAnimation)
			{
				this.user.GetBattleAnimation(BattleAnimationType.ItemEnd, ref this.schematics);
			}
		}
		/// <summary>
		///	Does calculation only.
		/// </summary>
		/// <param name="ts">The target</param>
		/// <param name="damageFactor">Additional damage factor</param>
		/// <param name="calculationOptions">The calculation options</param>
		/// <param name="flyingTextTargetObject">Additional flying text object</param>
		/// <param name="notify">A callback for the results</param>
		public override void Calculate(List<Combatant> ts, float damageFactor,
			ActionCalculationOptions calculationOptions, GameObject flyingTextTargetObject,
			ActionCalculationFinished notify)
		{
			// check for never auto targets
			ts = this.GetTargetsWithAffectRange(AffectRangeType.Calculation,
				this.item.Setting.TargetSelection, ts);
			// A single target makes the camera look at that target. Several targets use the group
			// centre, and an empty list leaves the camera unchanged.
			if (!this.blockBattleCamera
				&& !ORK.BattleCamera.IsNone
				&& !ORK.BattleCamera.latestDamageActionBlock.IsBlocked(this))
			{
				if (1 == ts.Count && null != ts[0] && null != ts[0].GameObject)
				{
					ORK.BattleCamera.SetLatestDamage(
						(null != this.user.GameObject) ? this.user.GameObject.transform : null,
						ts[0].GameObject.transform);
				}
				else if (1 < ts.Count)
				{
					ORK.BattleCamera.SetLatestDamage(
						(null != this.user.GameObject) ? this.user.GameObject.transform : null,
						ORK.Battle.GetGroupCenter(ts).transform);
				}
			}
			if (null != this.user && (!this.user.Status.IsDead || this.item.Setting.allowDeadUser))
			{
				this.CheckBestiary(ts);
				// Costs are paid only on the first Calculate call. The flag is set before
				// UseAccess runs, so later calls for the same action never pay again.
				bool consume = !this.userConsumeDone;
				this.userConsumeDone = true;
				this.item.Setting.UseAccess(this.item, this.user, ts, flyingTextTargetObject, true, consume,
					damageFactor, this.damageMultiplier, calculationOptions, this.Variables, this.SelectedData,
					(results) =>
					{
						if (null != results)
						{
							// The counter is collected before the caller's callback runs.
							results.GetCounter(this.counter);
						}
						if (null != notify)
						{
							notify(results);
						}
					}, this);
			}
			else if (null != notify)
			{
				// The callback still fires, with null, when the user is missing or dead, so
				// callers are not left waiting.
				notify(null);
			}
		}
		/// <summary>
		///	Consumes the item costs.
		/// </summary>
		public override void ConsumeCosts()
		{
			if (null != this.item && null != this.user)
			{
				this.item.Setting.UseCosts(this.user, this.item, this.Variables, this.SelectedData, true);
			}
			this.userConsumeDone = true;
		}
		/// <summary>
		///	Ends the action by setup.
		/// </summary>
		protected override void ActionEndSetup()
		{
			// Item use clears the user's last ability.
			this.user.Abilities.LastAbility = null;
			this.item.Setting.SetReuseAfter(this.user, this.Variables, this.SelectedData,
				ActionReuseStartType.End, false);
		}
		/// <summary>
		///	Plays the schematic of actionAdded state.
		/// </summary>
		public override void PlayActionAddedSchematic()
		{
			// Replacing system schematics skips only the base ones. The item's own schematic
			// always plays afterwards.
			if (!this.item.Setting.replaceSystemActionSchematics)
			{
				base.PlayActionAddedSchematic();
			}
			this.PlaySystemActionSchematic(this.item.Setting.systemActionSchematics.addedSchematicAsset.StoredAsset);
		}
		/// <summary>
		///	Plays the schematic of removed state.
		/// </summary>
		public override void PlayActionRemovedSchematic()
		{
			if (!this.item.Setting.replaceSystemActionSchematics)
			{
				base.PlayActionRemovedSchematic();
			}
			this.PlaySystemActionSchematic(
				this.item.Setting.systemActionSchematics.removedSchematicAsset.StoredAsset);
		}
		/// <summary>
		///	Plays the schematic of startCasting state.
		/// </summary>
		public override void PlayStartCastingSchematic()
		{
			if (!this.item.Setting.replaceSystemActionSchematics)
			{
				base.PlayStartCastingSchematic();
			}
			this.PlaySystemActionSchematic(
				this.item.Setting.systemActionSchematics.startCastingSchematicAsset.StoredAsset);
		}
		/// <summary>
		///	Plays the schematic of cancelCasting state.
		/// </summary>
		public override void PlayCancelCastingSchematic()
		{
			if (!this.item.Setting.replaceSystemActionSchematics)
			{
				base.PlayCancelCastingSchematic();
			}
			this.PlaySystemActionSchematic(
				this.item.Setting.systemActionSchematics.cancelCastingSchematicAsset.StoredAsset);
		}
		/// <summary>
		///	Plays the schematic of finishCasting state.
		/// </summary>
		public override void PlayFinishCastingSchematic()
		{
			if (!this.item.Setting.replaceSystemActionSchematics)
			{
				base.PlayFinishCastingSchematic();
			}
			this.PlaySystemActionSchematic(
				this.item.Setting.systemActionSchematics.finishCastingSchematicAsset.StoredAsset);
		}
		/// <summary>
		///	Plays the schematic of start state.
		/// </summary>
		public override void PlayStartPerformingSchematic()
		{
			if (!this.item.Setting.replaceSystemActionSchematics)
			{
				base.PlayStartPerformingSchematic();
			}
			this.PlaySystemActionSchematic(
				this.item.Setting.systemActionSchematics.startPerformingSchematicAsset.StoredAsset);
		}
		/// <summary>
		///	Plays the schematic of stop state.
		/// </summary>
		public override void PlayStopPerformingSchematic()
		{
			if (!this.item.Setting.replaceSystemActionSchematics)
			{
				base.PlayStopPerformingSchematic();
			}
			this.PlaySystemActionSchematic(
				this.item.Setting.systemActionSchematics.stopPerformingSchematicAsset.StoredAsset);
		}
		/// <summary>
		///	Plays the schematic of finishPerforming state.
		/// </summary>
		public override void PlayFinishPerformingSchematic()
		{
			if (!this.item.Setting.replaceSystemActionSchematics)
			{
				base.PlayFinishPerformingSchematic();
			}
			this.PlaySystemActionSchematic(
				this.item.Setting.systemActionSchematics.finishPerformingSchematicAsset.StoredAsset);
		}
		#endregion
	}
}
