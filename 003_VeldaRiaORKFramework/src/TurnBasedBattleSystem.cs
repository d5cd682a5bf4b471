using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Turn based battle system.
	/// Each turn the combatants are ordered by their turn value; one after the other chooses and
	/// performs actions until its actions per turn are used up.
	/// </summary>
	[EditorSettingInfo("Turn Based", "Combatants take turns, ordered by their turn value.")]
	public class TurnBasedBattleSystem : BaseBattleSystem
	{
		[EditorHelp("Turn Value", "The value deciding the order of the combatants in a turn (e.g. using a formula).\nCombatants with higher values act first.", "")]
		[EditorFoldout("Turn Settings", "Define the turn order and the actions per turn of the combatants.", "")]
		public FloatValue<GameObjectSelection> turnValue = new FloatValue<GameObjectSelection>();

		[EditorHelp("Actions Per Turn", "The actions per turn (APT) a combatant can use in each of its turns (e.g. using a formula).", "")]
		[EditorEndFoldout]
		public FloatValue<GameObjectSelection> actionsPerTurn = new FloatValue<GameObjectSelection>(1);

		[EditorFoldout("Default Action Cost", "The actions per turn used by an action.\nAbilities and items can override it.", "")]
		[EditorEndFoldout]
		public ActionCost defaultActionCost = new ActionCost();

		[EditorFoldout("Auto End Turn", "A combatant's turn ends automatically when it can't do anything more.", "")]
		[EditorEndFoldout]
		public AutoEndTurnSettings autoEndTurn = new AutoEndTurnSettings();

		/// <summary>
		/// The combatants still to act this turn, in order.
		/// </summary>
		protected List<Combatant> order = new List<Combatant>();

		/// <summary>
		/// The combatants that finished their turn.
		/// </summary>
		protected List<Combatant> finished = new List<Combatant>();

		/// <summary>
		/// The combatant whose turn it is.
		/// </summary>
		protected Combatant current;

		/// <summary>
		/// The current combatant started choosing in this turn.
		/// </summary>
		protected bool currentChose = false;

		/// <summary>
		/// The battle is running.
		/// </summary>
		protected bool running = false;

		/// <summary>
		/// An action is performed.
		/// </summary>
		protected bool performingActions = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="TurnBasedBattleSystem"/> class.
		/// </summary>
		public TurnBasedBattleSystem()
		{
		}

		/// <summary>
		/// Type of this battle system.
		/// </summary>
		public override BattleSystemType Type
		{
			get { return BattleSystemType.TurnBased; }
		}

		/// <summary>
		/// The combatant whose turn it is.
		/// </summary>
		public override Combatant SelectingCombatant
		{
			get { return this.current; }
			set
			{
				if (value != null && this.order.Contains(value) && value != this.current &&
					(this.current == null || !this.currentChose))
				{
					this.order.Remove(value);
					if (this.current != null)
					{
						this.order.Insert(0, this.current);
					}
					this.current = value;
				}
			}
		}


		/*
		============================================================================
		Battle
		============================================================================
		*/

		/// <summary>
		/// Starts the battle with the first turn.
		/// </summary>
		/// <param name="changed">The battle system changed during a running battle.</param>
		public override void StartBattle(bool changed)
		{
			base.StartBattle(changed);
			this.order.Clear();
			this.finished.Clear();
			this.current = null;
			this.performingActions = false;
			this.running = true;
			this.NewTurn();
		}

		/// <summary>
		/// Ends this battle system.
		/// </summary>
		public override void EndBattle()
		{
			this.running = false;
			this.order.Clear();
			this.finished.Clear();
			this.current = null;
		}

		/// <summary>
		/// Calculates the turn value of a combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public override void CalculateStartValue(Combatant combatant)
		{
			combatant.Battle.TurnValue = this.turnValue.GetValue(combatant.Call);
			combatant.Battle.ActionBar = 0;
			combatant.Battle.UsedActionBar = 0;
		}

		/// <summary>
		/// Checks if a combatant can take part in a turn.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <returns><c>true</c> if it can act.</returns>
		protected virtual bool CanAct(Combatant combatant)
		{
			return combatant != null && combatant.Battle.InBattle &&
				!combatant.Status.IsDead && !combatant.IsPassive &&
				!combatant.Status.Effects.BlockAllActions;
		}

		/// <summary>
		/// Gets the combatants taking part in the next turn.
		/// </summary>
		/// <returns>The combatants.</returns>
		protected virtual List<Combatant> GetTurnCombatants()
		{
			return ORK.Game.Combatants.GetInBattle();
		}

		/// <summary>
		/// Starts a new turn: the combatants are ordered by their turn values.
		/// </summary>
		protected virtual void NewTurn()
		{
			this.order.Clear();
			this.finished.Clear();
			List<Combatant> combatants = this.GetTurnCombatants();
			for (int i = 0; i < combatants.Count; i++)
			{
				if (this.CanAct(combatants[i]))
				{
					combatants[i].Battle.TurnValue = this.turnValue.GetValue(combatants[i].Call);
					this.order.Add(combatants[i]);
				}
			}
			this.SortOrder();
			this.NextBattleTurn();
		}

		/// <summary>
		/// Sorts the order by turn value, highest first (stable for equal values).
		/// </summary>
		protected virtual void SortOrder()
		{
			List<Combatant> sorted = new List<Combatant>(this.order);
			this.order.Clear();
			for (int i = 0; i < sorted.Count; i++)
			{
				int index = 0;
				while (index < this.order.Count &&
					this.order[index].Battle.TurnValue >= sorted[i].Battle.TurnValue)
				{
					index++;
				}
				this.order.Insert(index, sorted[i]);
			}
		}

		/// <summary>
		/// The battle tick: performs waiting actions, ends the current combatant's turn when its
		/// actions per turn are used up and starts the next combatant's turn.
		/// </summary>
		public override void Tick()
		{
			if (!this.running || ORK.Battle.BattleEnd || ORK.Battle.BlockTick)
			{
				return;
			}
			if (ORK.Battle.Actions.Has() || ORK.Battle.Actions.HasActive())
			{
				if (!this.performingActions && ORK.Battle.Actions.Has())
				{
					this.DoPerformNextAction();
				}
				return;
			}
			if (this.current != null)
			{
				if (!this.CanAct(this.current) ||
					this.current.Battle.ActionBar <= 0)
				{
					this.EndCurrentTurn();
				}
				else if (!this.current.Actions.IsChoosing &&
					this.current.Battle.ActionBar - this.current.Battle.UsedActionBar > 0)
				{
					// Actions per turn are left: the combatant chooses again.
					this.Choose(this.current, false);
				}
			}
			if (this.current == null && !ORK.Battle.BattleEnd)
			{
				this.NextCombatant();
			}
			ORK.Battle.FireHUDUpdate();
		}

		/// <summary>
		/// Lets a combatant choose its actions, or ends its turn when it can't do anything more (auto end turn).
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="first">The first choice of the turn.</param>
		protected virtual void Choose(Combatant combatant, bool first)
		{
			if (this.autoEndTurn.CheckEndTurn(combatant))
			{
				this.EndCurrentTurn();
				return;
			}
			this.currentChose = true;
			if (ORK.Battle.IsGroupAuto(combatant))
			{
				combatant.Actions.ChooseAutoAccess(first);
			}
			else
			{
				combatant.Actions.ChooseAccess(first, true);
			}
		}

		/// <summary>
		/// Starts the turn of the next combatant, starting a new turn when all have acted.
		/// </summary>
		protected virtual void NextCombatant()
		{
			while (this.order.Count > 0 && !this.CanAct(this.order[0]))
			{
				this.order.RemoveAt(0);
			}
			if (this.order.Count == 0)
			{
				this.NewTurn();
				if (this.order.Count == 0)
				{
					return;
				}
			}
			this.current = this.order[0];
			this.order.RemoveAt(0);
			this.current.Battle.ActionBar = this.actionsPerTurn.GetValue(this.current.Call);
			this.current.Battle.UsedActionBar = 0;
			this.current.Actions.Fired = false;
			this.CombatantTurnStarted(this.current);
			if (this.CanAct(this.current))
			{
				this.Choose(this.current, true);
			}
		}

		/// <summary>
		/// Ends the turn of the current combatant.
		/// </summary>
		protected virtual void EndCurrentTurn()
		{
			Combatant combatant = this.current;
			this.current = null;
			this.currentChose = false;
			if (combatant != null)
			{
				combatant.Battle.ActionBar = 0;
				combatant.Battle.UsedActionBar = 0;
				this.finished.Add(combatant);
				this.CombatantTurnEnded(combatant);
			}
		}

		/// <summary>
		/// Checks if a combatant can select battle actions.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <returns><c>true</c> if it's the combatant's turn and it has actions left.</returns>
		public override bool CanChoose(Combatant combatant)
		{
			return combatant == this.current &&
				combatant.Battle.ActionBar - combatant.Battle.UsedActionBar > 0;
		}


		/*
		============================================================================
		Turn order
		============================================================================
		*/

		/// <summary>
		/// Gets the turn order.
		/// </summary>
		/// <param name="list">The list the order is added to.</param>
		/// <param name="addSelecting">Add the current combatant.</param>
		/// <param name="addFinished">Add combatants that finished their turn.</param>
		/// <param name="limit">Maximum number of combatants, -1 for all.</param>
		/// <param name="preview">Use the next turn's order (all combatants by turn value).</param>
		public override void GetTurnOrder(ref List<Combatant> list, bool addSelecting, bool addFinished, int limit, bool preview)
		{
			if (addFinished)
			{
				list.AddRange(this.finished);
			}
			if (addSelecting && this.current != null)
			{
				list.Add(this.current);
			}
			for (int i = 0; i < this.order.Count; i++)
			{
				list.Add(this.order[i]);
			}
			if (preview)
			{
				for (int i = 0; i < this.finished.Count; i++)
				{
					if (!list.Contains(this.finished[i]))
					{
						list.Add(this.finished[i]);
					}
				}
			}
			if (limit >= 0 && list.Count > limit)
			{
				list.RemoveRange(limit, list.Count - limit);
			}
		}

		/// <summary>
		/// Moves a combatant in the turn order.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="change">The change (negative moves forward).</param>
		public override void OrderChange(Combatant combatant, float change)
		{
			int index = this.order.IndexOf(combatant);
			if (index >= 0)
			{
				this.order.RemoveAt(index);
				index += (int)change;
				if (index < 0)
				{
					index = 0;
				}
				else if (index > this.order.Count)
				{
					index = this.order.Count;
				}
				this.order.Insert(index, combatant);
				ORK.Battle.FireHUDUpdate();
			}
		}

		/// <summary>
		/// Removes a combatant from the turn order.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public override void RemoveFromOrder(Combatant combatant)
		{
			this.order.Remove(combatant);
			base.RemoveFromOrder(combatant);
		}

		/// <summary>
		/// The turn values changed, the remaining order is sorted again.
		/// </summary>
		public override void TurnValuesUpdated()
		{
			this.SortOrder();
			base.TurnValuesUpdated();
		}

		/// <summary>
		/// A combatant joins the battle and is added to the current turn's order.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public override void CombatantJoinTurnOrder(Combatant combatant)
		{
			base.CombatantJoinTurnOrder(combatant);
			if (this.running && !this.order.Contains(combatant) && combatant != this.current)
			{
				this.order.Add(combatant);
				this.SortOrder();
			}
		}

		/// <summary>
		/// A combatant was removed from the battle.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public override void CombatantRemovedFromBattle(Combatant combatant)
		{
			base.CombatantRemovedFromBattle(combatant);
			this.finished.Remove(combatant);
			if (combatant == this.current)
			{
				this.EndCurrentTurn();
			}
		}


		/*
		============================================================================
		Action costs
		============================================================================
		*/

		/// <summary>
		/// Gets the defend action cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <returns>The action cost.</returns>
		public override float GetDefendActionCost(Combatant user)
		{
			return this.defaultActionCost.GetCost(user);
		}

		/// <summary>
		/// Gets the escape action cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <returns>The action cost.</returns>
		public override float GetEscapeActionCost(Combatant user)
		{
			return this.defaultActionCost.GetCost(user);
		}

		/// <summary>
		/// Gets the none action cost (a none action uses the remaining actions per turn).
		/// </summary>
		/// <param name="user">User.</param>
		/// <returns>The action cost.</returns>
		public override float GetNoneActionCost(Combatant user)
		{
			return user.Battle.ActionBar - user.Battle.UsedActionBar;
		}

		/// <summary>
		/// Gets the change member action cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <returns>The action cost.</returns>
		public override float GetChangeMemberActionCost(Combatant user)
		{
			return this.defaultActionCost.GetCost(user);
		}

		/// <summary>
		/// Gets the grid move action cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <returns>The action cost.</returns>
		public override float GetGridMoveActionCost(Combatant user)
		{
			return this.defaultActionCost.GetCost(user);
		}

		/// <summary>
		/// Gets the ability action cost: the ability level's own cost or the default cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="ability">Ability.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		/// <returns>The action cost.</returns>
		public override float GetAbilityActionCost(Combatant user, AbilityShortcut ability, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			ActiveAbility active = ability.GetActiveLevel();
			if (active != null && active.ownTurnActionCost)
			{
				return active.turnActionCostSetting.GetCost(user, localVariables, selectedData);
			}
			return this.defaultActionCost.GetCost(user, localVariables, selectedData);
		}

		/// <summary>
		/// Gets the default item action cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <returns>The action cost.</returns>
		public override float GetDefaultItemActionCost(Combatant user)
		{
			return this.defaultActionCost.GetCost(user);
		}

		/// <summary>
		/// Gets the item action cost: the item's own cost or the default cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="item">Item.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		/// <returns>The action cost.</returns>
		public override float GetItemActionCost(Combatant user, ItemShortcut item, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			return this.GetItemActionCostSettings(item).GetCost(user, localVariables, selectedData);
		}

		/// <summary>
		/// Gets the action cost settings of an item.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <returns>The action cost settings.</returns>
		public override ActionCost GetItemActionCostSettings(ItemShortcut item)
		{
			if (item.Setting.ownTurnActionCost)
			{
				return item.Setting.turnActionCostSetting;
			}
			return this.defaultActionCost;
		}


		/*
		============================================================================
		Actions
		============================================================================
		*/

		/// <summary>
		/// Adds a battle action of a combatant. Actions that cost more than the combatant's
		/// remaining actions per turn are replaced by a none action.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="action">Battle action.</param>
		public override void AddCombatantAction(Combatant combatant, BaseAction action)
		{
			if (combatant.Status.IsDead || action.IsType(ActionType.CounterAttack) ||
				action.autoAttackFlag || action.outsideBattleOrder)
			{
				ORK.Battle.Actions.AddAccess(action);
			}
			else if (combatant.Battle.UsedActionBar + action.ActionCost <= combatant.Battle.ActionBar ||
				action is NoneAction)
			{
				combatant.Battle.UsedActionBar += action.ActionCost;
				combatant.Actions.Fired = true;
				ORK.Battle.Actions.AddAccess(action);
			}
			else
			{
				NoneAction none = new NoneAction(combatant, false);
				combatant.Battle.UsedActionBar += none.ActionCost;
				ORK.Battle.Actions.AddAccess(none);
			}
		}

		/// <summary>
		/// The end of an action: its cost is removed from the user's actions per turn, an action
		/// ending the turn uses all of them.
		/// </summary>
		/// <param name="action">Battle action used.</param>
		public override void EndCombatantAction(BaseAction action)
		{
			if (action != null && action.User != null && !action.outsideBattleOrder &&
				!action.IsType(ActionType.CounterAttack) && !action.autoAttackFlag)
			{
				action.User.Battle.UsedActionBar -= action.OriginalActionCost;
				if (action.User.Battle.UsedActionBar < 0)
				{
					action.User.Battle.UsedActionBar = 0;
				}
				if (action.ConsumeTime)
				{
					action.User.Battle.ActionBar -= action.ActionCost;
				}
				if (action.endTurnFlag)
				{
					action.User.Battle.ActionBar = 0;
				}
				this.LimitActionBar(action.User);
			}
			this.CheckActionEffects(action, false);
		}

		/// <summary>
		/// Performs the next ready action.
		/// </summary>
		protected override void DoPerformNextAction()
		{
			if (!ORK.Battle.BattleEnd && ORK.Battle.Actions.Has())
			{
				BaseAction action = ORK.Battle.Actions.NextPerformable();
				if (action != null)
				{
					this.performingActions = true;
					this.PerformAction(action);
				}
			}
		}

		/// <summary>
		/// Notifies the battle system that an action has finished, the next action is performed.
		/// </summary>
		/// <param name="action">Finished action.</param>
		public override void ActionFinished(BaseAction action)
		{
			if (action != null)
			{
				if (action.notifiedFinished)
				{
					return;
				}
				action.notifiedFinished = true;
			}
			this.performingActions = false;
			ORK.Battle.CheckBattleEnd();
			if (!ORK.Battle.BattleEnd && ORK.Battle.Actions.Has())
			{
				this.PerformNextAction();
			}
		}
	}
}
