using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The base of all battle systems.
	/// A battle system orders the turns of the combatants in battle, adds their actions to the
	/// battle and performs them one after the other.
	/// </summary>
	public abstract class BaseBattleSystem : BaseTypeData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseBattleSystem"/> class.
		/// </summary>
		public BaseBattleSystem()
		{
		}

		/// <summary>
		/// The combatant selecting actions.
		/// </summary>
		protected Combatant selectingCombatantSingle;

		/// <summary>
		/// Type of this battle system.
		/// </summary>
		public abstract BattleSystemType Type
		{
			get;
		}


		/*
		============================================================================
		Battle
		============================================================================
		*/

		/// <summary>
		/// Starts the battle: every combatant in battle gets its start value.
		/// </summary>
		/// <param name="changed">The battle system changed during a running battle.</param>
		public virtual void StartBattle(bool changed)
		{
			List<Combatant> combatants = ORK.Game.Combatants.GetInBattle();
			for (int i = 0; i < combatants.Count; i++)
			{
				if (!changed || combatants[i].Battle.ActionBar == 0)
				{
					this.CalculateStartValue(combatants[i]);
				}
			}
		}

		/// <summary>
		/// Ends this battle system.
		/// </summary>
		public abstract void EndBattle();

		/// <summary>
		/// The battle tick, called every frame while the battle is running.
		/// </summary>
		public abstract void Tick();

		/// <summary>
		/// Calculates the start value (e.g. timebar or actions per turn) of a combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public abstract void CalculateStartValue(Combatant combatant);

		/// <summary>
		/// Checks if combatants should tick (e.g. status effect durations).
		/// </summary>
		/// <returns><c>true</c> if combatants tick.</returns>
		public virtual bool CanCombatantTick()
		{
			return !ORK.Battle.BlockTick;
		}

		/// <summary>
		/// Checks if a cast time tick should be executed.
		/// </summary>
		public virtual bool IsCastTimeTick
		{
			get { return !ORK.Battle.BlockTick; }
		}

		/// <summary>
		/// Uses the control map of the selecting combatant instead of the player's.
		/// </summary>
		/// <returns><c>true</c> if the player's control map is not used.</returns>
		public virtual bool UseControlMap()
		{
			return false;
		}


		/*
		============================================================================
		Combatants
		============================================================================
		*/

		/// <summary>
		/// The combatant currently selecting actions through the battle menu.
		/// </summary>
		public virtual Combatant SelectingCombatant
		{
			get { return this.selectingCombatantSingle; }
			set { this.selectingCombatantSingle = value; }
		}

		/// <summary>
		/// Checks if a combatant can select battle actions.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <returns><c>true</c> if the combatant can choose.</returns>
		public abstract bool CanChoose(Combatant combatant);

		/// <summary>
		/// Checks whether a combatant can decrease its action time.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <returns><c>true</c> if it can decrease.</returns>
		public virtual bool CanDecreaseActionTime(Combatant combatant)
		{
			return false;
		}

		/// <summary>
		/// A combatant was clicked (e.g. selecting the next combatant in a phase).
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void CombatantClicked(Combatant combatant)
		{
			if (combatant != null && combatant.Battle.InBattle && this.CanChoose(combatant))
			{
				this.SelectingCombatant = combatant;
			}
		}

		/// <summary>
		/// A combatant's turn starts: its turn counts up (in turn), it can move on the grid again and
		/// its status effects check the turn start.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		protected virtual void CombatantTurnStarted(Combatant combatant)
		{
			combatant.Battle.Turn++;
			combatant.Battle.TurnState = CombatantTurnState.InTurn;
			combatant.Battle.ResetGridMove();
			combatant.Status.Effects.CheckTurn(true);
		}

		/// <summary>
		/// A combatant ended its turn: its status effects check the turn end and its turn reuse
		/// times count down.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void CombatantTurnEnded(Combatant combatant)
		{
			combatant.Status.Effects.CheckTurn(false);
			combatant.Battle.TurnEnded();
			ORK.Battle.FireHUDUpdate();
		}

		/// <summary>
		/// A combatant was removed from the battle (e.g. died or escaped).
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void CombatantRemoved(Combatant combatant)
		{
			this.RemoveFromOrder(combatant);
		}

		/// <summary>
		/// A combatant left the battle, its actions are removed.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void CombatantRemovedFromBattle(Combatant combatant)
		{
			ORK.Battle.Actions.RemoveFromUser(combatant);
			this.RemoveFromOrder(combatant);
		}

		/// <summary>
		/// A combatant joined the battle and is added to the turn order.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void CombatantJoinTurnOrder(Combatant combatant)
		{
			this.CalculateStartValue(combatant);
		}

		/// <summary>
		/// Limits the action bar (timebar or actions per turn) of a combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void LimitActionBar(Combatant combatant)
		{
			if (combatant.Battle.ActionBar < 0)
			{
				combatant.Battle.ActionBar = 0;
			}
		}


		/*
		============================================================================
		Turn order
		============================================================================
		*/

		/// <summary>
		/// Gets the turn order.
		/// </summary>
		/// <param name="addSelecting">Add the currently selecting combatant.</param>
		/// <param name="addFinished">Add combatants that finished their turn.</param>
		/// <param name="limit">Maximum number of combatants, -1 for all.</param>
		/// <param name="preview">Use the next turn's order as preview.</param>
		/// <returns>The turn order.</returns>
		public virtual List<Combatant> GetTurnOrder(bool addSelecting, bool addFinished, int limit, bool preview)
		{
			List<Combatant> list = new List<Combatant>();
			this.GetTurnOrder(ref list, addSelecting, addFinished, limit, preview);
			return list;
		}

		/// <summary>
		/// Gets the turn order.
		/// </summary>
		/// <param name="list">The list the order is added to.</param>
		/// <param name="addSelecting">Add the currently selecting combatant.</param>
		/// <param name="addFinished">Add combatants that finished their turn.</param>
		/// <param name="limit">Maximum number of combatants, -1 for all.</param>
		/// <param name="preview">Use the next turn's order as preview.</param>
		public virtual void GetTurnOrder(ref List<Combatant> list, bool addSelecting, bool addFinished, int limit, bool preview)
		{
			List<Combatant> combatants = ORK.Game.Combatants.GetInBattle();
			for (int i = 0; i < combatants.Count && (limit < 0 || list.Count < limit); i++)
			{
				if (!combatants[i].Status.IsDead && !list.Contains(combatants[i]))
				{
					list.Add(combatants[i]);
				}
			}
		}

		/// <summary>
		/// Gets the position of a combatant in the turn order as text.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="preview">Use the next turn's order.</param>
		/// <returns>The position (starting at 1), empty if not in the order.</returns>
		public virtual string GetTurnOrderInfo(Combatant combatant, bool preview)
		{
			List<Combatant> order = this.GetTurnOrder(true, false, -1, preview);
			int index = order.IndexOf(combatant);
			return index >= 0 ? (index + 1).ToString() : "";
		}

		/// <summary>
		/// Changes the position of a combatant in the turn order.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="change">The change (negative moves forward).</param>
		public virtual void OrderChange(Combatant combatant, float change)
		{
			combatant.Battle.TurnValue -= change;
			this.TurnValuesUpdated();
		}

		/// <summary>
		/// Removes a combatant from the current turn order.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void RemoveFromOrder(Combatant combatant)
		{
			ORK.Battle.FireHUDUpdate();
		}

		/// <summary>
		/// The turn values of combatants changed.
		/// </summary>
		public virtual void TurnValuesUpdated()
		{
			ORK.Battle.FireHUDUpdate();
		}

		/// <summary>
		/// A new battle turn starts: the status effects of the combatants in battle check the end of
		/// the battle turn before (if one ran) and the start of the new one.
		/// </summary>
		protected virtual void NextBattleTurn()
		{
			List<Combatant> combatants = new List<Combatant>(ORK.Game.Combatants.GetInBattle());
			if (ORK.Battle.Turn > 0)
			{
				for (int i = 0; i < combatants.Count; i++)
				{
					combatants[i].Status.Effects.CheckBattleTurn(false);
				}
			}
			ORK.Battle.Turn++;
			for (int i = 0; i < combatants.Count; i++)
			{
				combatants[i].Status.Effects.CheckBattleTurn(true);
			}
		}

		/// <summary>
		/// Clears the current faction of a phase battle.
		/// </summary>
		public virtual void ClearCurrentFaction()
		{
			this.selectingCombatantSingle = null;
			ORK.Battle.FireHUDUpdate();
		}


		/*
		============================================================================
		Timebar
		============================================================================
		*/

		/// <summary>
		/// The border that must be reached to use battle menus.
		/// </summary>
		public virtual float TimebarMenuBorder
		{
			get { return 0; }
		}

		/// <summary>
		/// The border that must be reached to use battle actions.
		/// </summary>
		public virtual float TimebarActionBorder
		{
			get { return 0; }
		}

		/// <summary>
		/// The maximum value of the timebar.
		/// </summary>
		public virtual float TimebarMax
		{
			get { return 0; }
		}

		/// <summary>
		/// Using dynamic combat (multiple actions at the same time).
		/// </summary>
		public virtual bool IsDynamicCombat
		{
			get { return false; }
		}

		/// <summary>
		/// Using action times.
		/// </summary>
		public virtual bool UseActionTime
		{
			get { return false; }
		}

		/// <summary>
		/// Is the open battle menu of a combatant blocking his auto attacks.
		/// </summary>
		public virtual bool MenuBlockAutoAttack
		{
			get { return true; }
		}

		/// <summary>
		/// Combatants can auto attack.
		/// </summary>
		public virtual bool CanAutoAttack
		{
			get { return false; }
		}

		/// <summary>
		/// The battle menu's back can be used.
		/// </summary>
		public virtual bool IsMenuBackAllowed
		{
			get { return false; }
		}

		/// <summary>
		/// The battle menu's back ends the turn.
		/// </summary>
		public virtual bool MenuBackEndsTurn
		{
			get { return false; }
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
		public abstract float GetDefendActionCost(Combatant user);

		/// <summary>
		/// Gets the escape action cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <returns>The action cost.</returns>
		public abstract float GetEscapeActionCost(Combatant user);

		/// <summary>
		/// Gets the none action cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <returns>The action cost.</returns>
		public abstract float GetNoneActionCost(Combatant user);

		/// <summary>
		/// Gets the change member action cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <returns>The action cost.</returns>
		public abstract float GetChangeMemberActionCost(Combatant user);

		/// <summary>
		/// Gets the grid move action cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <returns>The action cost.</returns>
		public abstract float GetGridMoveActionCost(Combatant user);

		/// <summary>
		/// Gets the ability action cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="ability">Ability.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		/// <returns>The action cost.</returns>
		public abstract float GetAbilityActionCost(Combatant user, AbilityShortcut ability, VariableHandler localVariables, SelectedDataHandler selectedData);

		/// <summary>
		/// Gets the default item action cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <returns>The action cost.</returns>
		public abstract float GetDefaultItemActionCost(Combatant user);

		/// <summary>
		/// Gets the item action cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="item">Item.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		/// <returns>The action cost.</returns>
		public abstract float GetItemActionCost(Combatant user, ItemShortcut item, VariableHandler localVariables, SelectedDataHandler selectedData);

		/// <summary>
		/// Gets the action cost settings of an item (<c>null</c> if the system uses no action
		/// cost settings).
		/// </summary>
		/// <param name="item">Item.</param>
		/// <returns>The action cost settings.</returns>
		public virtual ActionCost GetItemActionCostSettings(ItemShortcut item)
		{
			return null;
		}

		/// <summary>
		/// Checks if a combatant has enough action bar left to use an action.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="action">The action.</param>
		/// <returns><c>true</c> if the action can be used.</returns>
		public virtual bool CheckActionCost(Combatant user, BaseAction action)
		{
			return user.Battle.UsedActionBar + action.ActionCost <= user.Battle.ActionBar;
		}


		/*
		============================================================================
		Actions
		============================================================================
		*/

		/// <summary>
		/// Checks if a combatant should perform an action.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="isAutoAttack">Checks for an auto attack.</param>
		/// <returns><c>true</c> if the action can be performed.</returns>
		public virtual bool AllowPerformingAction(Combatant combatant, bool isAutoAttack)
		{
			return !isAutoAttack || this.CanAutoAttack;
		}

		/// <summary>
		/// An action has been added to the battle.
		/// </summary>
		/// <param name="action">The action.</param>
		public virtual void ActionAdded(BaseAction action)
		{
			if (action != null)
			{
				ORK.Battle.FireHUDUpdate();
			}
		}

		/// <summary>
		/// Adds a battle action of a combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="action">Battle action.</param>
		public abstract void AddCombatantAction(Combatant combatant, BaseAction action);

		/// <summary>
		/// The end of an action, its cost is removed from the user.
		/// </summary>
		/// <param name="action">Battle action used.</param>
		public abstract void EndCombatantAction(BaseAction action);

		/// <summary>
		/// Performs the next action.
		/// </summary>
		public virtual void PerformNextAction()
		{
			this.DoPerformNextAction();
		}

		/// <summary>
		/// Performs the next ready action.
		/// </summary>
		protected virtual void DoPerformNextAction()
		{
			if (!ORK.Battle.BattleEnd && ORK.Battle.Actions.Has())
			{
				BaseAction action = ORK.Battle.Actions.NextPerformable();
				if (action != null)
				{
					this.PerformAction(action);
				}
			}
		}

		/// <summary>
		/// Performs an action.
		/// </summary>
		/// <param name="action">The action.</param>
		protected virtual void PerformAction(BaseAction action)
		{
			this.CheckActionEffects(action, true);
			action.PerformAction();
		}

		/// <summary>
		/// The status effects of an action's user and targets check the start or end of the action.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="actionStart"><c>true</c> when the action starts, <c>false</c> when it ends.</param>
		protected virtual void CheckActionEffects(BaseAction action, bool actionStart)
		{
			if (action != null && action.User != null)
			{
				action.User.Status.Effects.CheckAction(action, actionStart, true);
				for (int i = 0; i < action.target.Count; i++)
				{
					if (action.target[i] != null && action.target[i] != action.User)
					{
						action.target[i].Status.Effects.CheckAction(action, actionStart, false);
					}
				}
			}
		}

		/// <summary>
		/// Notifies the battle system that an action is performed.
		/// </summary>
		/// <param name="action">Performed action.</param>
		public virtual void PerformingAction(BaseAction action)
		{
			if (action != null)
			{
				action.isPerforming = true;
			}
		}

		/// <summary>
		/// Notifies the battle system that an action has finished.
		/// </summary>
		/// <param name="action">Finished action.</param>
		public abstract void ActionFinished(BaseAction action);
	}
}
