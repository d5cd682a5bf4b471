using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The base of all battle actions.
	/// An action is used by its user on its targets: it consumes its costs, plays its battle
	/// animations (or calculates right away without them) and ends, notifying the battle system.
	/// </summary>
	public abstract class BaseAction : ISchematicStarter
	{
		/// <summary>
		/// The targets of the action.
		/// </summary>
		public List<Combatant> target = new List<Combatant>();

		/// <summary>
		/// The combatants that countered the action.
		/// </summary>
		public List<Combatant> counter = new List<Combatant>();

		/// <summary>
		/// The game object hit by the target raycast.
		/// </summary>
		public GameObject rayObject;

		/// <summary>
		/// The position hit by the target raycast.
		/// </summary>
		public Vector3 rayPoint = Vector3.zero;

		/// <summary>
		/// A raycast target has been set.
		/// </summary>
		public bool rayTargetSet = false;

		/// <summary>
		/// The multiplier used on the action's damage.
		/// </summary>
		public float damageMultiplier = 1;

		/// <summary>
		/// The action is performing (dynamic combat notified the battle system).
		/// </summary>
		public bool isPerforming = false;

		/// <summary>
		/// The battle system has been notified about the end of the action.
		/// </summary>
		public bool notifiedFinished = false;

		/// <summary>
		/// The action is an auto attack.
		/// </summary>
		public bool autoAttackFlag = false;

		/// <summary>
		/// The action ends the user's turn.
		/// </summary>
		public bool endTurnFlag = false;

		/// <summary>
		/// Battle camera changes are blocked for this action.
		/// </summary>
		public bool blockBattleCamera = false;

		/// <summary>
		/// Only the found targets can be used, no other targets are searched.
		/// </summary>
		public bool forceFoundTargets = false;

		/// <summary>
		/// The action is used outside of the battle order, i.e. it doesn't consume time.
		/// </summary>
		public bool outsideBattleOrder = false;

		/// <summary>
		/// Called when the action has finished.
		/// </summary>
		public ActionFinished finishedCallback;

		/// <summary>
		/// Called when the action has finished as a sub action of another action.
		/// </summary>
		public ActionFinished subActionFinishedCallback;

		/// <summary>
		/// The user of the action.
		/// </summary>
		protected Combatant user;

		/// <summary>
		/// Targets that are out of range.
		/// </summary>
		protected List<Combatant> outOfRange;

		/// <summary>
		/// The action cost (e.g. timebar or actions per turn).
		/// </summary>
		protected float actionCost = 1;

		/// <summary>
		/// The action cost at the creation of the action.
		/// </summary>
		protected float originalActionCost = 1;

		/// <summary>
		/// The action consumes time (action cost).
		/// </summary>
		protected bool consumeTime = true;

		/// <summary>
		/// The use costs have been consumed.
		/// </summary>
		protected bool userConsumeDone = false;

		/// <summary>
		/// Use requirements are ignored.
		/// </summary>
		protected bool ignoreCanUse = false;

		/// <summary>
		/// Dead combatants can be targeted.
		/// </summary>
		protected bool targetDead = false;

		/// <summary>
		/// The target raycast settings of the action.
		/// </summary>
		protected TargetRaycastSetting targetRaycast;

		/// <summary>
		/// The predetermined results of the action.
		/// </summary>
		protected ActionResultsPredetermined predeterminedResults;

		/// <summary>
		/// Status change information of the targets (used by console texts).
		/// </summary>
		protected Dictionary<Combatant, StatusChangeInformation> statusChangesTarget;

		/// <summary>
		/// The battle animation schematics of the action.
		/// </summary>
		protected List<KeyValuePair<BattleAnimation, Schematic>> schematics = new List<KeyValuePair<BattleAnimation, Schematic>>();

		/// <summary>
		/// The battle animation that is currently played.
		/// </summary>
		protected BattleAnimation activeAnimation = new BattleAnimation();

		/// <summary>
		/// The battle animation schematic that is currently played.
		/// </summary>
		protected Schematic activeSchematic;

		/// <summary>
		/// The index of the next battle animation schematic.
		/// </summary>
		protected int schematicIndex = 0;

		/// <summary>
		/// The action has finished.
		/// </summary>
		protected bool actionFinished = false;

		/// <summary>
		/// The action was stopped, its battle animations don't continue.
		/// </summary>
		protected bool stopped = false;

		/// <summary>
		/// The action is performing its animations.
		/// </summary>
		protected bool performing = false;

		/// <summary>
		/// The sub actions started by this action.
		/// </summary>
		protected List<BaseAction> subActions;

		/// <summary>
		/// The action is performed as a sub action of another action (not by the battle system).
		/// </summary>
		protected bool isSubAction = false;

		/// <summary>
		/// The local variables of the action.
		/// </summary>
		protected VariableHandler variables;

		/// <summary>
		/// The selected data of the action.
		/// </summary>
		protected SelectedDataHandler selectedData;

		/// <summary>
		/// The grid path of the action.
		/// </summary>
		protected GridPath gridPath;

		/// <summary>
		/// True once the action's cast time was checked (and the casting started if it has one).
		/// </summary>
		protected bool castChecked = false;

		/// <summary>
		/// Fired when the targets of the action changed.
		/// </summary>
		public event Notify TargetsChanged;

		/// <summary>
		/// Creates a new action.
		/// </summary>
		public BaseAction()
		{
		}


		/*
		============================================================================
		Properties
		============================================================================
		*/

		/// <summary>
		/// The user of the action.
		/// </summary>
		public virtual Combatant User
		{
			get { return this.user; }
		}

		/// <summary>
		/// The shortcut used by the action (e.g. an ability or item), <c>null</c> if none.
		/// </summary>
		public virtual IShortcut Shortcut
		{
			get { return null; }
		}

		/// <summary>
		/// The action cost.
		/// </summary>
		public virtual float ActionCost
		{
			get { return this.actionCost; }
			set { this.actionCost = value; }
		}

		/// <summary>
		/// The action cost at the creation of the action.
		/// </summary>
		public virtual float OriginalActionCost
		{
			get { return this.originalActionCost; }
		}

		/// <summary>
		/// The action consumes time (action cost).
		/// </summary>
		public virtual bool ConsumeTime
		{
			get { return this.consumeTime && !this.outsideBattleOrder; }
			set { this.consumeTime = value; }
		}

		/// <summary>
		/// The use costs have already been consumed.
		/// </summary>
		public virtual bool ConsumeDone
		{
			get { return this.userConsumeDone; }
			set { this.userConsumeDone = value; }
		}

		/// <summary>
		/// Use requirements are ignored.
		/// </summary>
		public virtual bool IgnoreCanUse
		{
			get { return this.ignoreCanUse; }
			set { this.ignoreCanUse = value; }
		}

		/// <summary>
		/// The predetermined results of the action.
		/// </summary>
		public virtual ActionResultsPredetermined PredeterminedResults
		{
			get { return this.predeterminedResults; }
			set { this.predeterminedResults = value; }
		}

		/// <summary>
		/// The grid path the user moves along.
		/// </summary>
		public virtual GridPath GridPath
		{
			get { return this.gridPath; }
			set { this.gridPath = value; }
		}

		/// <summary>
		/// The local variables of the action.
		/// </summary>
		public virtual VariableHandler Variables
		{
			get
			{
				if (this.variables == null)
				{
					this.variables = new VariableHandler(false);
				}
				return this.variables;
			}
			set { this.variables = value; }
		}

		/// <summary>
		/// The selected data of the action.
		/// </summary>
		public virtual SelectedDataHandler SelectedData
		{
			get
			{
				if (this.selectedData == null)
				{
					this.selectedData = new SelectedDataHandler();
				}
				return this.selectedData;
			}
			set { this.selectedData = value; }
		}

		/// <summary>
		/// The action has finished.
		/// </summary>
		public virtual bool IsActionFinished
		{
			get { return this.actionFinished; }
		}

		/// <summary>
		/// The action is used before other actions.
		/// </summary>
		public virtual bool IsPriorityAction
		{
			get { return false; }
		}

		/// <summary>
		/// The priority of a priority action.
		/// </summary>
		public virtual int PriorityActionValue
		{
			get { return 0; }
		}


		/*
		============================================================================
		Setup
		============================================================================
		*/

		/// <summary>
		/// Gets the name of the action.
		/// </summary>
		/// <returns>The name.</returns>
		public abstract string GetName();

		/// <summary>
		/// Checks if the action is of the given action type.
		/// </summary>
		/// <param name="t">The action type.</param>
		/// <returns><c>true</c> if it is the type.</returns>
		public abstract bool IsType(ActionType t);

		/// <summary>
		/// Gets the content (name, description, icon) of the action: its shortcut.
		/// </summary>
		/// <returns>The content.</returns>
		public virtual IContent GetContent()
		{
			return this.Shortcut;
		}

		/// <summary>
		/// Returns the name of the action.
		/// </summary>
		public override string ToString()
		{
			return this.GetName();
		}

		/// <summary>
		/// Sets the costs of the action from the battle system and checks if the action ends the
		/// user's turn.
		/// </summary>
		/// <param name="cost">The action cost.</param>
		protected virtual void SetActionCost(float cost)
		{
			this.actionCost = cost;
			this.originalActionCost = cost;
		}

		/// <summary>
		/// Checks the affiliation of the action, i.e. actions of player controlled combatants
		/// are never auto attacks and a user that can't act doesn't end its turn through it.
		/// </summary>
		protected virtual void CheckActionAffiliation()
		{
			if (this.user != null && this.user.IsPlayerControlled() && !this.user.IsAIControlled())
			{
				this.autoAttackFlag = false;
			}
		}


		/*
		============================================================================
		Targets
		============================================================================
		*/

		/// <summary>
		/// Fires the targets changed event.
		/// </summary>
		public virtual void FireTargetsChanged()
		{
			if (this.TargetsChanged != null)
			{
				this.TargetsChanged();
			}
		}

		/// <summary>
		/// Sets the target.
		/// </summary>
		/// <param name="t">The target.</param>
		public virtual void SetTarget(Combatant t)
		{
			this.target = new List<Combatant>();
			if (t != null)
			{
				this.target.Add(t);
			}
			this.FireTargetsChanged();
		}

		/// <summary>
		/// Sets the targets.
		/// </summary>
		/// <param name="t">The targets.</param>
		public virtual void SetTargets(List<Combatant> t)
		{
			this.target = t != null ? t : new List<Combatant>();
			this.FireTargetsChanged();
		}

		/// <summary>
		/// Checks if a target stands for a none target (a target selection without targets),
		/// e.g. a raycast target. Returns <c>true</c> when the target was used as a none target.
		/// </summary>
		/// <param name="t">The target.</param>
		/// <param name="selection">The target selection.</param>
		/// <returns><c>true</c> if the target was used as the none target.</returns>
		protected virtual bool CheckNoneTarget(Combatant t, TargetSelectionSettings selection)
		{
			if (t != null && selection != null && selection.TargetNone() &&
				!this.rayTargetSet && t.GameObject != null)
			{
				this.rayTargetSet = true;
				this.rayObject = t.GameObject;
				this.rayPoint = t.GameObject.transform.position;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Automatically finds targets.
		/// </summary>
		/// <param name="preferredTargets">Targets that are used first if possible.</param>
		/// <param name="allies">The allies of the user.</param>
		/// <param name="enemies">The enemies of the user.</param>
		/// <returns><c>true</c> if a target was found.</returns>
		public virtual bool AutoTarget(List<Combatant> preferredTargets, List<Combatant> allies, List<Combatant> enemies)
		{
			return true;
		}

		/// <summary>
		/// Finds targets only from the given targets.
		/// </summary>
		/// <param name="preferredTargets">The found targets.</param>
		/// <param name="allies">The allies of the user.</param>
		/// <param name="enemies">The enemies of the user.</param>
		/// <returns><c>true</c> if a target was found.</returns>
		public virtual bool ForceFoundTargets(List<Combatant> preferredTargets, List<Combatant> allies, List<Combatant> enemies)
		{
			return this.AutoTarget(preferredTargets, allies, enemies);
		}

		/// <summary>
		/// Sets the group's selected target as target.
		/// </summary>
		/// <returns><c>true</c> if a target was set.</returns>
		public virtual bool SetGroupTarget()
		{
			return false;
		}

		/// <summary>
		/// Sets the user's selected target as target.
		/// </summary>
		/// <returns><c>true</c> if a target was set.</returns>
		public virtual bool SetIndividualTarget()
		{
			return false;
		}

		/// <summary>
		/// Sets random targets (from all combatants in battle range).
		/// </summary>
		public virtual void SetRandomTarget()
		{
			List<Combatant> allies = new List<Combatant>();
			List<Combatant> enemies = new List<Combatant>();
			ORK.Game.Combatants.Get(ref allies, ref enemies, this.user,
				true, VeldaRia.ORKFramework.Battle.BattleRange, Consider.Ignore, Consider.Yes, null);
			this.AutoTarget(null, allies, enemies);
			this.FireTargetsChanged();
		}

		/// <summary>
		/// Checks if the action targets nothing.
		/// </summary>
		/// <returns><c>true</c> if it has no targets.</returns>
		public virtual bool TargetNone()
		{
			return true;
		}

		/// <summary>
		/// Checks if a combatant can be targeted by the action.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if it can be targeted.</returns>
		public virtual bool CanTarget(Combatant combatant)
		{
			return combatant != null && (!combatant.Status.IsDead || this.targetDead);
		}

		/// <summary>
		/// Removes all targets that can't be targeted by the action.
		/// </summary>
		public virtual void CheckCanTarget()
		{
			if (this.target != null)
			{
				for (int i = 0; i < this.target.Count; i++)
				{
					if (!this.CanTarget(this.target[i]))
					{
						this.target.RemoveAt(i--);
					}
				}
				this.FireTargetsChanged();
			}
		}

		/// <summary>
		/// Checks the targets before performing: targets out of range are moved to the out of
		/// range list and dead targets are replaced by new targets (unless forced).
		/// </summary>
		public virtual void PerformCheckTargets()
		{
			if (this.target == null)
			{
				this.target = new List<Combatant>();
			}
			for (int i = 0; i < this.target.Count; i++)
			{
				if (this.target[i] == null ||
					(this.target[i].Status.IsDead && !this.targetDead))
				{
					this.target.RemoveAt(i--);
				}
				else if (!this.InRange(this.target[i]))
				{
					if (this.outOfRange == null)
					{
						this.outOfRange = new List<Combatant>();
					}
					this.outOfRange.Add(this.target[i]);
					this.target.RemoveAt(i--);
				}
			}
			if (this.target.Count == 0 && !this.TargetNone() && !this.rayTargetSet)
			{
				this.SetRandomTarget();
			}
		}

		/// <summary>
		/// Checks if the action can be calculated on targets: at least one target is given, or
		/// the action has no targets.
		/// </summary>
		/// <param name="targets">The targets.</param>
		/// <returns><c>true</c> if the action can be calculated.</returns>
		public virtual bool HasTargets(List<Combatant> targets)
		{
			if (targets != null)
			{
				for (int i = 0; i < targets.Count; i++)
				{
					if (targets[i] != null)
					{
						return true;
					}
				}
			}
			return this.TargetNone();
		}

		/// <summary>
		/// Checks if a combatant is the main target (first target) of the action.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if it is the main target.</returns>
		public virtual bool IsMainTarget(Combatant combatant)
		{
			return this.target != null && this.target.Count > 0 && this.target[0] == combatant;
		}

		/// <summary>
		/// Checks if any of the combatants is a target of the action.
		/// </summary>
		/// <param name="list">The combatants.</param>
		/// <returns><c>true</c> if one of them is a target.</returns>
		public virtual bool ContainsAnyTarget(List<Combatant> list)
		{
			if (this.target != null && list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (this.target.Contains(list[i]))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the targets extended by the affect range of the target selection.
		/// </summary>
		/// <param name="type">The current phase (calculation or execution).</param>
		/// <param name="selection">The target selection.</param>
		/// <param name="targets">The targets.</param>
		/// <returns>The targets in the affect range.</returns>
		protected virtual List<Combatant> GetTargetsWithAffectRange(AffectRangeType type, TargetSelectionSettings selection, List<Combatant> targets)
		{
			if (targets == null)
			{
				targets = new List<Combatant>();
			}
			if (selection != null && selection.affectRange != null &&
				selection.affectRange.type == type && this.user != null)
			{
				return selection.affectRange.GetInRange(this.user, targets, this.Shortcut as IVariableSource,
					this.targetDead ? Consider.Ignore : Consider.No, this.CanTargetCheck);
			}
			return targets;
		}

		/// <summary>
		/// Checks if the user can target a combatant with this action.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if it can be targeted.</returns>
		protected virtual bool CanTargetCheck(Combatant user, Combatant combatant)
		{
			return this.CanTarget(combatant);
		}

		/// <summary>
		/// Checks if a target is in range of the action.
		/// </summary>
		/// <param name="t">The target.</param>
		/// <returns><c>true</c> if in range.</returns>
		public virtual bool InRange(Combatant t)
		{
			return true;
		}

		/// <summary>
		/// Checks if a position is in range of the action.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <returns><c>true</c> if in range.</returns>
		public virtual bool InRange(Vector3 position)
		{
			return true;
		}

		/// <summary>
		/// Checks if the targets of the action are in range, i.e. at least one target is in
		/// range (or the action has no targets).
		/// </summary>
		/// <returns><c>true</c> if in range.</returns>
		public virtual bool InRange()
		{
			if (this.target == null || this.target.Count == 0)
			{
				return this.TargetNone();
			}
			for (int i = 0; i < this.target.Count; i++)
			{
				if (this.InRange(this.target[i]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Clamps a position to the range of the action.
		/// </summary>
		/// <param name="position">The position.</param>
		public virtual void ClampToRange(ref Vector3 position)
		{
			if (!this.InRange(position) && this.user != null && this.user.GameObject != null)
			{
				position = this.user.GameObject.transform.position;
			}
		}

		/// <summary>
		/// Checks the targets for the bestiary, i.e. the user's group learns about enemies it
		/// attacks.
		/// </summary>
		/// <param name="targets">The targets.</param>
		protected virtual void CheckBestiary(List<Combatant> targets)
		{
			if (this.user != null && this.user.IsPlayerControlled() && targets != null)
			{
				for (int i = 0; i < targets.Count; i++)
				{
					if (targets[i] != null && targets[i].IsEnemy(this.user))
					{
						ORK.Game.Bestiary.Attack(targets[i]);
					}
				}
			}
		}

		/// <summary>
		/// Creates the status change information of the targets.
		/// </summary>
		protected virtual void CreateStatusChangeInfos()
		{
			if (this.target != null && this.target.Count > 0)
			{
				if (this.statusChangesTarget == null)
				{
					this.statusChangesTarget = new Dictionary<Combatant, StatusChangeInformation>();
				}
				for (int i = 0; i < this.target.Count; i++)
				{
					if (this.target[i] != null && !this.statusChangesTarget.ContainsKey(this.target[i]))
					{
						this.statusChangesTarget.Add(this.target[i],
							new StatusChangeInformation(this.Shortcut, this.user, this.target[i]));
					}
				}
			}
		}


		/*
		============================================================================
		Damage dealers
		============================================================================
		*/

		/// <summary>
		/// Activates the user's damage dealers that activate automatically.
		/// </summary>
		/// <param name="activate">Activate or deactivate.</param>
		public virtual void AutoActivateUserDamageDealers(bool activate)
		{
			if (this.user != null && this.user.GameObject != null)
			{
				DamageDealer[] dealers = this.user.GameObject.GetComponentsInChildren<DamageDealer>(true);
				for (int i = 0; i < dealers.Length; i++)
				{
					if (dealers[i].settings.CheckAutoActivate(this.user) &&
						this.CheckDamageDealer(dealers[i], true))
					{
						dealers[i].SetAction(activate ? this : null);
						if (DamageDealerAutoActivationType.Activate == this.activeAnimation.autoDamageDealers)
						{
							dealers[i].SetDamageActive(activate);
						}
					}
				}
			}
		}

		/// <summary>
		/// Activates the user's damage dealers.
		/// </summary>
		/// <param name="activate">Activate or deactivate.</param>
		public virtual void ActivateUserDamageDealers(bool activate)
		{
			if (this.user != null && this.user.GameObject != null)
			{
				DamageDealer[] dealers = this.user.GameObject.GetComponentsInChildren<DamageDealer>(true);
				for (int i = 0; i < dealers.Length; i++)
				{
					if (!dealers[i].settings.alwaysOn && this.CheckDamageDealer(dealers[i], true))
					{
						dealers[i].SetAction(activate ? this : null);
						dealers[i].SetDamageActive(activate);
					}
				}
			}
		}

		/// <summary>
		/// Checks if a damage dealer can be used by this action.
		/// </summary>
		/// <param name="dealer">The damage dealer.</param>
		/// <param name="useTags">Check the activation tags.</param>
		/// <returns><c>true</c> if it can be used.</returns>
		public virtual bool CheckDamageDealer(DamageDealer dealer, bool useTags)
		{
			return useTags && dealer.settings.activationTag.Length > 0 &&
				dealer.CheckTags(this.GetActivationTags());
		}

		/// <summary>
		/// Gets the damage dealer activation tags of the action.
		/// </summary>
		/// <returns>The tags.</returns>
		public virtual string[] GetActivationTags()
		{
			return new string[0];
		}

		/// <summary>
		/// Gets the damage dealer activation settings of the action.
		/// </summary>
		/// <returns>The activation settings, <c>null</c> if none.</returns>
		public virtual DamageDealerActivation GetDamageDealerActivation()
		{
			return null;
		}


		/*
		============================================================================
		Use
		============================================================================
		*/

		/// <summary>
		/// Checks if the action can be used.
		/// </summary>
		/// <returns><c>true</c> if it can be used.</returns>
		public virtual bool CanUse()
		{
			return this.ignoreCanUse || (this.user != null && !this.user.Status.IsDead);
		}

		/// <summary>
		/// Checks if the action can be cancelled.
		/// </summary>
		/// <returns><c>true</c> if it can be cancelled.</returns>
		public virtual bool CanCancelAction()
		{
			return this.user == null || !this.user.Status.Effects.BlockActionCancel;
		}

		/// <summary>
		/// Checks if the action is still casting (uses a cast time).
		/// The first check starts the user's casting when the action has a cast time,
		/// the user's cast time tick finishes it.
		/// </summary>
		/// <returns><c>true</c> if casting.</returns>
		public virtual bool IsCasting()
		{
			if (this.user == null)
			{
				return false;
			}
			if (!this.castChecked)
			{
				this.castChecked = true;
				float time = this.GetCastTime();
				if (time > 0)
				{
					this.user.Actions.StartCasting(this, time);
				}
			}
			return this.user.Actions.GetCastingAction() == this;
		}

		/// <summary>
		/// Gets the cast time of the action in seconds from the shortcut's cast time settings
		/// (0 if the action has no cast time for the user).
		/// </summary>
		/// <returns>The cast time.</returns>
		public virtual float GetCastTime()
		{
			ICastTime castTime = this.Shortcut as ICastTime;
			if (castTime != null)
			{
				CastTime setting = castTime.GetCastTimeSetting(this.user);
				if (setting != null)
				{
					return setting.GetTime(this.user);
				}
			}
			return 0;
		}

		/// <summary>
		/// Predetermines the results of the action.
		/// </summary>
		/// <param name="useOnce">The results are used for one calculation only.</param>
		/// <param name="usedTargets">The targets.</param>
		public virtual void PredetermineResults(bool useOnce, List<Combatant> usedTargets)
		{
			// Actions without calculation have nothing to predetermine.
			this.predeterminedResults = null;
		}

		/// <summary>
		/// Consumes the use costs of the action.
		/// </summary>
		public virtual void ConsumeCosts()
		{
			this.userConsumeDone = true;
		}

		/// <summary>
		/// Informs the action that it has been added to the battle.
		/// </summary>
		public virtual void ActionAdded()
		{
			this.PlayActionAddedSchematic();
		}

		/// <summary>
		/// Calculates the action's results on the targets.
		/// </summary>
		/// <param name="ts">The targets.</param>
		/// <param name="damageFactor">The damage factor.</param>
		/// <param name="calculationOptions">The calculation options.</param>
		/// <param name="flyingTextTargetObject">The flying text object.</param>
		/// <param name="notify">Called with the results.</param>
		public virtual void Calculate(List<Combatant> ts, float damageFactor,
			ActionCalculationOptions calculationOptions, GameObject flyingTextTargetObject,
			ActionCalculationFinished notify)
		{
			if (notify != null)
			{
				notify(null);
			}
		}

		/// <summary>
		/// Sets up the action before it is performed (costs, animations); the user turns to its
		/// first target.
		/// </summary>
		protected virtual void ActionStartSetup()
		{
			if (this.target != null && this.target.Count > 0 && this.target[0] != null &&
				this.target[0] != this.user && this.target[0].GameObject != null)
			{
				this.user.Object.LookAt(this.target[0]);
			}
		}

		/// <summary>
		/// Ends the action after it was performed; the targets become the user's last targets.
		/// </summary>
		protected virtual void ActionEndSetup()
		{
			if (this.target != null && this.target.Count > 0)
			{
				this.user.Battle.ClearLastTargets();
				for (int i = 0; i < this.target.Count; i++)
				{
					if (this.target[i] != null && this.target[i] != this.user)
					{
						this.user.Battle.AddToLastTargets(this.target[i]);
					}
				}
			}
		}

		/// <summary>
		/// Performs the action: sets it up, plays its battle animations one after the other and
		/// ends it. Without battle animations the results are calculated right away.
		/// </summary>
		public virtual void PerformAction()
		{
			if (this.performing || this.actionFinished)
			{
				return;
			}
			this.performing = true;
			if (this.user == null || !this.CanUse())
			{
				this.EndAction();
				return;
			}
			this.PerformCheckTargets();
			this.schematics.Clear();
			this.schematicIndex = 0;
			this.ActionStartSetup();
			this.user.Actions.Current = this;
			this.PlayStartPerformingSchematic();

			if (this.schematics.Count == 0)
			{
				this.Calculate(this.target, 1, null, null, this.CalculationFinished);
			}
			else
			{
				this.PlayNextSchematic();
			}
		}

		/// <summary>
		/// Called when the calculation without battle animations finished.
		/// </summary>
		/// <param name="results">The results.</param>
		protected virtual void CalculationFinished(ActionResults results)
		{
			this.EndAction();
		}

		/// <summary>
		/// Plays the next battle animation schematic, ending the action after the last one.
		/// </summary>
		protected virtual void PlayNextSchematic()
		{
			if (this.stopped)
			{
				return;
			}
			if (this.schematicIndex < this.schematics.Count)
			{
				KeyValuePair<BattleAnimation, Schematic> pair = this.schematics[this.schematicIndex++];
				this.activeAnimation = pair.Key != null ? pair.Key : new BattleAnimation();
				this.activeSchematic = pair.Value;
				this.activeSchematic.Variables = this.Variables;
				this.activeSchematic.SelectedData = this.SelectedData;
				this.AutoActivateUserDamageDealers(true);
				if (!this.activeSchematic.PlaySchematic(this, this, this.user.GameObject, this.target,
					false, MachineUpdateType.Update, this.user.InputID))
				{
					this.SchematicFinished(this.activeSchematic);
				}
			}
			else
			{
				this.AutoActivateUserDamageDealers(false);
				this.EndAction();
			}
		}

		/// <summary>
		/// A battle animation schematic started by the action finished, the next one is played.
		/// </summary>
		/// <param name="schematic">The finished schematic.</param>
		public virtual void SchematicFinished(Schematic schematic)
		{
			if (schematic != null && schematic == this.activeSchematic)
			{
				this.activeSchematic = null;
				this.PlayNextSchematic();
			}
		}

		/// <summary>
		/// Stops the action (e.g. when the battle ends or the user dies).
		/// </summary>
		public virtual void StopAction()
		{
			if (!this.actionFinished)
			{
				this.stopped = true;
				for (int i = 0; i < this.schematics.Count; i++)
				{
					this.schematics[i].Value.Stop();
				}
				this.PlayStopPerformingSchematic();
				this.EndAction();
			}
		}

		/// <summary>
		/// Ends the action right away (e.g. by a schematic), while its remaining battle
		/// animation schematics continue.
		/// </summary>
		public virtual void SetActionFinished()
		{
			// The action ends now, its remaining battle animation schematics still play.
			this.EndAction();
		}

		/// <summary>
		/// Clears the battle animation schematics of the action.
		/// </summary>
		public virtual void ClearSchematics()
		{
			this.schematics.Clear();
			this.schematicIndex = 0;
		}

		/// <summary>
		/// Ends the action: the battle system removes its cost (actions in the battle order), the
		/// callbacks are called and the battle system is notified (all but sub actions).
		/// </summary>
		protected virtual void EndAction()
		{
			if (this.actionFinished)
			{
				return;
			}
			this.actionFinished = true;
			this.performing = false;
			if (this.user != null)
			{
				this.ActionEndSetup();
				this.user.Actions.ActionDone(this);
			}
			this.PlayFinishPerformingSchematic();

			if (!this.outsideBattleOrder && ORK.Battle.System != null)
			{
				ORK.Battle.System.settings.EndCombatantAction(this);
			}
			if (this.subActions != null)
			{
				for (int i = 0; i < this.subActions.Count; i++)
				{
					if (!this.subActions[i].IsActionFinished)
					{
						this.subActions[i].StopAction();
					}
				}
			}
			if (this.finishedCallback != null)
			{
				this.finishedCallback(this);
			}
			if (this.subActionFinishedCallback != null)
			{
				this.subActionFinishedCallback(this);
			}
			if (!this.isSubAction && ORK.Battle.System != null)
			{
				ORK.Battle.System.settings.ActionFinished(this);
			}
		}

		/// <summary>
		/// Adds and performs a sub action of this action.
		/// </summary>
		/// <param name="action">The sub action.</param>
		/// <param name="shareVariables">The sub action uses this action's local variables.</param>
		/// <param name="shareSelectedData">The sub action uses this action's selected data.</param>
		public virtual void AddSubAction(BaseAction action, bool shareVariables, bool shareSelectedData)
		{
			if (action != null)
			{
				if (this.subActions == null)
				{
					this.subActions = new List<BaseAction>();
				}
				if (shareVariables)
				{
					action.Variables = this.Variables;
				}
				if (shareSelectedData)
				{
					action.SelectedData = this.SelectedData;
				}
				action.outsideBattleOrder = true;
				action.isSubAction = true;
				this.subActions.Add(action);
				action.PerformAction();
			}
		}


		/*
		============================================================================
		System action schematics
		============================================================================
		*/

		/// <summary>
		/// Plays a schematic for a state of the action (e.g. added, casting, performing).
		/// </summary>
		/// <param name="asset">The schematic asset.</param>
		protected virtual void PlaySystemActionSchematic(MakinomSchematicAsset asset)
		{
			if (asset != null && this.user != null)
			{
				Schematic schematic = new Schematic(asset);
				schematic.PlaySchematic(this, null, this.user.GameObject, this.target,
					false, MachineUpdateType.Update, Maki.Control.InputID);
			}
		}

		/// <summary>
		/// The system action schematics of the battle system.
		/// </summary>
		protected virtual BattleSystemActionSchematicsSettings SystemActionSchematics
		{
			get
			{
				return ORK.Battle.System != null ? ORK.Battle.System.systemActionSchematics : null;
			}
		}

		/// <summary>
		/// Plays the schematic for an added action.
		/// </summary>
		public virtual void PlayActionAddedSchematic()
		{
			if (this.SystemActionSchematics != null)
			{
				this.PlaySystemActionSchematic(this.SystemActionSchematics.addedSchematicAsset.StoredAsset);
			}
		}

		/// <summary>
		/// Plays the schematic for a removed action.
		/// </summary>
		public virtual void PlayActionRemovedSchematic()
		{
			if (this.SystemActionSchematics != null)
			{
				this.PlaySystemActionSchematic(this.SystemActionSchematics.removedSchematicAsset.StoredAsset);
			}
		}

		/// <summary>
		/// Plays the schematic for starting to cast.
		/// </summary>
		public virtual void PlayStartCastingSchematic()
		{
			if (this.SystemActionSchematics != null)
			{
				this.PlaySystemActionSchematic(this.SystemActionSchematics.startCastingSchematicAsset.StoredAsset);
			}
		}

		/// <summary>
		/// Plays the schematic for a cancelled cast.
		/// </summary>
		public virtual void PlayCancelCastingSchematic()
		{
			if (this.SystemActionSchematics != null)
			{
				this.PlaySystemActionSchematic(this.SystemActionSchematics.cancelCastingSchematicAsset.StoredAsset);
			}
		}

		/// <summary>
		/// Plays the schematic for a finished cast.
		/// </summary>
		public virtual void PlayFinishCastingSchematic()
		{
			if (this.SystemActionSchematics != null)
			{
				this.PlaySystemActionSchematic(this.SystemActionSchematics.finishCastingSchematicAsset.StoredAsset);
			}
		}

		/// <summary>
		/// Plays the schematic for starting to perform.
		/// </summary>
		public virtual void PlayStartPerformingSchematic()
		{
			if (this.SystemActionSchematics != null)
			{
				this.PlaySystemActionSchematic(this.SystemActionSchematics.startPerformingSchematicAsset.StoredAsset);
			}
		}

		/// <summary>
		/// Plays the schematic for a stopped action.
		/// </summary>
		public virtual void PlayStopPerformingSchematic()
		{
			if (this.SystemActionSchematics != null)
			{
				this.PlaySystemActionSchematic(this.SystemActionSchematics.stopPerformingSchematicAsset.StoredAsset);
			}
		}

		/// <summary>
		/// Plays the schematic for a finished action.
		/// </summary>
		public virtual void PlayFinishPerformingSchematic()
		{
			if (this.SystemActionSchematics != null)
			{
				this.PlaySystemActionSchematic(this.SystemActionSchematics.finishPerformingSchematicAsset.StoredAsset);
			}
		}
	}
}
