using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// Combatant actions: the action state, choosing state, the chosen, next and queued actions,
	/// the current and casting action and the action combos of a combatant.
	/// </summary>
	public class CombatantActions
	{
		/// <summary>
		/// The owner.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// The action state.
		/// </summary>
		protected CombatantActionState actionState = CombatantActionState.Available;

		/// <summary>
		/// The actions chosen this turn.
		/// </summary>
		protected List<BaseAction> chosen = new List<BaseAction>();

		/// <summary>
		/// The actions forced as next actions (e.g. by status effects).
		/// </summary>
		protected List<BaseAction> nextActions = new List<BaseAction>();

		/// <summary>
		/// The queued actions (e.g. attack queues of real time battles).
		/// </summary>
		protected Queue<BaseAction> queue = new Queue<BaseAction>();

		/// <summary>
		/// The action that is performed.
		/// </summary>
		protected BaseAction current;

		/// <summary>
		/// The action that is cast.
		/// </summary>
		protected BaseAction casting;

		/// <summary>
		/// The elapsed cast time.
		/// </summary>
		protected float castTime = 0;

		/// <summary>
		/// The cast time of the casting action.
		/// </summary>
		protected float castTimeMax = 0;

		/// <summary>
		/// The action combos of the combatant.
		/// </summary>
		protected List<ActionComboSettings> combos = new List<ActionComboSettings>();

		/// <summary>
		/// The stage reached in each action combo.
		/// </summary>
		protected Dictionary<ActionComboSettings, int> comboStage = new Dictionary<ActionComboSettings, int>();

		/// <summary>
		/// True while the combatant chooses actions.
		/// </summary>
		protected bool isChoosing = false;

		/// <summary>
		/// True while the combatant waits to choose (e.g. for its battle menu to open).
		/// </summary>
		protected bool isPreChoosing = false;

		/// <summary>
		/// True while the selecting combatant's cell is highlighted.
		/// </summary>
		protected bool isSelectingCellHighlight = false;

		/// <summary>
		/// Creates the action handler of the combatant.
		/// </summary>
		/// <param name="owner">The combatant.</param>
		public CombatantActions(Combatant owner)
		{
			this.owner = owner;
		}

		#region States
		/// <summary>
		/// Gets or sets the action state.
		/// </summary>
		public virtual CombatantActionState ActionState
		{
			get { return this.actionState; }
			set
			{
				if (this.actionState != value)
				{
					this.actionState = value;
					this.owner.Events.FireActionStateChanged();
				}
			}
		}

		/// <summary>
		/// True if all actions of the turn were chosen.
		/// </summary>
		public virtual bool FinishedChoosing
		{
			get;
			set;
		}

		/// <summary>
		/// True if the chosen actions were handed to the battle.
		/// </summary>
		public virtual bool Fired
		{
			get;
			set;
		}

		/// <summary>
		/// True if the attack queue ends after the current action.
		/// </summary>
		public virtual bool FinishAttackQueue
		{
			get;
			set;
		}

		/// <summary>
		/// True if the combatant can't use actions (dead or actions blocked by status effects).
		/// </summary>
		public virtual bool BlockActionUse
		{
			get { return this.owner.Status.IsDead || this.owner.Status.Effects.BlockAllActions; }
		}

		/// <summary>
		/// True while the combatant chooses actions.
		/// </summary>
		public virtual bool IsChoosing
		{
			get { return this.isChoosing; }
		}

		/// <summary>
		/// True while the combatant waits to choose actions.
		/// </summary>
		public virtual bool IsPreChoosing
		{
			get { return this.isPreChoosing; }
		}

		/// <summary>
		/// True if the combatant can start choosing actions.
		/// </summary>
		public virtual bool CanChoose
		{
			get
			{
				return !this.isChoosing && !this.FinishedChoosing && !this.BlockActionUse &&
					CombatantActionState.Available == this.actionState &&
					!this.owner.Status.Effects.BlockCommand;
			}
		}

		/// <summary>
		/// True while the combatant waits for its queued or chosen actions to be performed.
		/// </summary>
		public virtual bool IsWaiting
		{
			get { return this.Fired && (this.chosen.Count > 0 || this.queue.Count > 0); }
		}

		/// <summary>
		/// True while the combatant casts an action.
		/// </summary>
		public virtual bool IsCasting
		{
			get { return CombatantActionState.Casting == this.actionState && this.casting != null; }
		}

		/// <summary>
		/// True while the selecting combatant's cell is highlighted.
		/// </summary>
		public virtual bool IsSelectingCellHighlight
		{
			get { return this.isSelectingCellHighlight; }
		}

		/// <summary>
		/// Highlights (or stops highlighting) the combatant's cell as the selecting combatant.
		/// </summary>
		/// <param name="highlight">True to highlight.</param>
		public virtual void SelectingGridHighlight(bool highlight)
		{
			GridCellHighlight type = this.owner.IsPlayerControlled() ? GridCellHighlight.SelectingPlayer :
				(this.owner.IsEnemy(ORK.Game.ActiveGroup.Leader) ? GridCellHighlight.SelectingEnemy : GridCellHighlight.SelectingAlly);
			this.isSelectingCellHighlight = highlight;
			if (highlight)
			{
				this.owner.Grid.HighlightCells(type);
			}
			else
			{
				this.owner.Grid.StopHighlightCells(type);
			}
		}
		#endregion

		#region Actions
		/// <summary>
		/// Gets the action that is performed, null if none.
		/// </summary>
		public virtual BaseAction Current
		{
			get { return this.current; }
			set
			{
				if (this.current != value)
				{
					this.current = value;
					this.ActionState = value != null ? CombatantActionState.InAction : CombatantActionState.Available;
					this.owner.Events.FireCurrentActionChanged();
				}
			}
		}

		/// <summary>
		/// Gets the number of chosen actions.
		/// </summary>
		public virtual int Count
		{
			get { return this.chosen.Count; }
		}

		/// <summary>
		/// Gets the number of next actions.
		/// </summary>
		public virtual int NextActionCount
		{
			get { return this.nextActions.Count; }
		}

		/// <summary>
		/// Adds a chosen action: it's handed to the battle's actions and uses the action bar.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="first">True, if the action is performed before the other chosen actions.</param>
		public virtual void AddAccess(BaseAction action, bool first)
		{
			if (action == null)
			{
				return;
			}
			// in battle the battle system uses the action bar and adds (or queues) the action
			if (this.owner.Battle.InBattle && ORK.Battle.System != null)
			{
				ORK.Battle.System.settings.AddCombatantAction(this.owner, action);
			}
			else
			{
				ORK.Battle.Actions.AddAccess(action);
			}
			if (first)
			{
				this.chosen.Insert(0, action);
			}
			else
			{
				this.chosen.Add(action);
			}
			this.isChoosing = false;
			this.isPreChoosing = false;
			if (this.owner.Battle.InBattle)
			{
				if (!ORK.Battle.System.settings.CanChoose(this.owner) || action.endTurnFlag)
				{
					this.FinishedChoosing = true;
				}
			}
			else
			{
				this.FinishedChoosing = true;
			}
			this.Fired = true;
			this.owner.Events.FireNextActionChanged();
		}

		/// <summary>
		/// Called when a chosen action was performed (or removed): it's no longer chosen. The next
		/// queued action is fired; when none is left, the actions of the turn are done and the
		/// combatant can choose again.
		/// </summary>
		/// <param name="action">The action.</param>
		public virtual void ActionDone(BaseAction action)
		{
			if (this.chosen.Remove(action))
			{
				if (this.queue.Count > 0)
				{
					this.DequeueAction();
				}
				else if (this.chosen.Count == 0)
				{
					this.Fired = false;
					this.FinishedChoosing = false;
				}
			}
			if (this.current == action)
			{
				this.Current = null;
			}
			this.owner.Events.FireNextActionChanged();
		}

		/// <summary>
		/// Adds an action that is performed next instead of choosing.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="change">Adds, sets (replaces the others) or adds the action first.</param>
		public virtual void AddNextAction(BaseAction action, NextBattleActionChange change)
		{
			if (NextBattleActionChange.Set == change)
			{
				this.nextActions.Clear();
				this.nextActions.Add(action);
			}
			else if (NextBattleActionChange.First == change)
			{
				this.nextActions.Insert(0, action);
			}
			else
			{
				this.nextActions.Add(action);
			}
			this.owner.Events.FireNextActionChanged();
		}

		/// <summary>
		/// Takes the first next action, null if none.
		/// </summary>
		public virtual BaseAction GetNextAction()
		{
			if (this.nextActions.Count > 0)
			{
				BaseAction action = this.nextActions[0];
				this.nextActions.RemoveAt(0);
				this.owner.Events.FireNextActionChanged();
				return action;
			}
			return null;
		}

		/// <summary>
		/// Clears the chosen and next actions.
		/// </summary>
		public virtual void ClearNextActions()
		{
			this.chosen.Clear();
			this.nextActions.Clear();
			this.owner.Events.FireNextActionChanged();
		}

		/// <summary>
		/// Queues an action (attack queue).
		/// </summary>
		/// <param name="action">The action.</param>
		public virtual void EnqueueAction(BaseAction action)
		{
			this.queue.Enqueue(action);
		}

		/// <summary>
		/// Takes the first queued action and hands it to the battle's actions (fired), null if none.
		/// </summary>
		public virtual BaseAction DequeueAction()
		{
			if (this.queue.Count > 0)
			{
				BaseAction action = this.queue.Dequeue();
				this.Fired = true;
				ORK.Battle.Actions.AddAccess(action);
				if (this.queue.Count == 0)
				{
					this.FinishAttackQueue = false;
				}
				return action;
			}
			return null;
		}
		#endregion

		#region Choosing
		/// <summary>
		/// The combatant starts choosing its actions: a next action is used, AI controlled combatants
		/// choose by AI, others open their battle menu.
		/// </summary>
		/// <param name="newTurn">True, if a new turn starts (the chosen actions are reset, defending ends).</param>
		/// <param name="openMenu">True, if the battle menu is opened for player controlled combatants.</param>
		public virtual void ChooseAccess(bool newTurn, bool openMenu)
		{
			if (newTurn)
			{
				this.chosen.Clear();
				this.FinishedChoosing = false;
				this.Fired = false;
				this.owner.Battle.UsedActionBar = 0;
				this.owner.Battle.Defending = false;
			}
			if (this.BlockActionUse)
			{
				this.FinishedChoosing = true;
				return;
			}
			BaseAction next = this.GetNextAction();
			if (next != null)
			{
				this.AddAccess(next, true);
			}
			else if (this.owner.IsAIControlled())
			{
				this.ChooseAutoAccess(newTurn);
			}
			else
			{
				this.isChoosing = true;
				this.owner.Events.FireChoosingStateChanged();
				if (openMenu)
				{
					this.owner.Battle.BattleMenu.Show(true);
				}
			}
		}

		/// <summary>
		/// The combatant chooses its action by its AI.
		/// </summary>
		/// <param name="newTurn">True, if a new turn starts (defending ends).</param>
		public virtual void ChooseAutoAccess(bool newTurn)
		{
			if (newTurn)
			{
				this.FinishedChoosing = false;
				this.owner.Battle.Defending = false;
			}
			BaseAction action = this.owner.AI.GetAction();
			if (action != null)
			{
				this.AddAccess(action, false);
			}
			else
			{
				this.AddAccess(new NoneAction(this.owner, false), false);
			}
		}
		#endregion

		#region Casting
		/// <summary>
		/// Starts casting an action.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="time">The cast time.</param>
		public virtual void StartCasting(BaseAction action, float time)
		{
			this.casting = action;
			this.castTime = 0;
			this.castTimeMax = time;
			this.ActionState = CombatantActionState.Casting;
			action.PlayStartCastingSchematic();
			this.owner.Events.FireCastingStateChanged();
		}

		/// <summary>
		/// Gets the elapsed cast time.
		/// </summary>
		public virtual float CastTime
		{
			get { return this.castTime; }
		}

		/// <summary>
		/// Gets the cast time of the casting action.
		/// </summary>
		public virtual float CastTimeMax
		{
			get { return this.castTimeMax; }
		}

		/// <summary>
		/// Gets the casting action, null if none.
		/// </summary>
		public virtual BaseAction GetCastingAction()
		{
			return this.casting;
		}

		/// <summary>
		/// True if the combatant casts the shortcut.
		/// </summary>
		/// <param name="shortcut">The shortcut.</param>
		public virtual bool IsCastingShortcut(IShortcut shortcut)
		{
			return this.casting != null && this.casting.Shortcut == shortcut;
		}

		/// <summary>
		/// Cancels the casting action (if it can be canceled).
		/// </summary>
		public virtual void CancelCastAccess()
		{
			if (this.casting != null && !this.owner.Status.Effects.BlockCastCancel)
			{
				this.casting.PlayCancelCastingSchematic();
				ORK.Battle.Actions.RemoveScheduledAction(this.casting);
				this.chosen.Remove(this.casting);
				this.casting = null;
				this.castTime = 0;
				this.ActionState = CombatantActionState.Available;
				this.owner.Events.FireCastingStateChanged();
			}
		}
		#endregion

		#region Action combos
		/// <summary>
		/// Initializes the action combos: the combatant starts without action combos (they're added by schematics).
		/// </summary>
		public virtual void InitActionCombos()
		{
			this.combos.Clear();
			this.comboStage.Clear();
		}

		/// <summary>
		/// Adds an action combo.
		/// </summary>
		/// <param name="combo">The action combo.</param>
		public virtual void AddActionCombo(ActionComboSettings combo)
		{
			if (combo != null && !this.combos.Contains(combo))
			{
				this.combos.Add(combo);
				this.comboStage[combo] = 0;
			}
		}

		/// <summary>
		/// Removes an action combo.
		/// </summary>
		/// <param name="combo">The action combo.</param>
		public virtual void RemoveActionCombo(ActionComboSettings combo)
		{
			this.combos.Remove(combo);
			this.comboStage.Remove(combo);
		}

		/// <summary>
		/// True if the combatant has the action combo.
		/// </summary>
		/// <param name="combo">The action combo.</param>
		public virtual bool HasActionCombo(ActionComboSettings combo)
		{
			return this.combos.Contains(combo);
		}

		/// <summary>
		/// Resets the stages of all action combos.
		/// </summary>
		public virtual void ResetActionCombos()
		{
			for (int i = 0; i < this.combos.Count; i++)
			{
				this.comboStage[this.combos[i]] = 0;
			}
		}
		#endregion

		#region Tick
		/// <summary>
		/// Counts the cast time; a finished cast performs the action.
		/// </summary>
		/// <param name="time">The battle time since the last tick.</param>
		public virtual void Tick(float time)
		{
			if (this.IsCasting)
			{
				this.castTime += time;
				this.owner.Events.FireCastingTimeChanged();
				if (this.castTime >= this.castTimeMax)
				{
					BaseAction action = this.casting;
					this.casting = null;
					this.castTime = 0;
					this.ActionState = CombatantActionState.Available;
					action.PlayFinishCastingSchematic();
					this.owner.Events.FireCastingStateChanged();
				}
			}
		}
		#endregion
	}
}
