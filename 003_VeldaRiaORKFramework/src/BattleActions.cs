using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The actions of the running battle: scheduled actions wait (or cast) until the battle system
	/// performs them, performing actions are active until they're finished.
	/// </summary>
	public class BattleActions
	{
		private List<BaseAction> scheduled = new List<BaseAction>();

		private List<BaseAction> active = new List<BaseAction>();

		private HashSet<BaseAction> castingStarted = new HashSet<BaseAction>();

		/// <summary>
		/// Fired when actions are added, removed, started or finished.
		/// </summary>
		public event Notify Changed;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.BattleActions"/> class.
		/// </summary>
		public BattleActions()
		{

		}

		/// <summary>
		/// Fires the changed event.
		/// </summary>
		protected virtual void FireChanged()
		{
			if (this.Changed != null)
			{
				this.Changed();
			}
		}

		/// <summary>
		/// Removes finished actions from the active actions.
		/// </summary>
		protected virtual void RemoveFinished()
		{
			if (this.active.RemoveAll(a => a == null || a.IsActionFinished) > 0)
			{
				this.FireChanged();
			}
		}

		#region Add, remove
		/// <summary>
		/// Schedules an action; the action and the battle system are told that it was added.
		/// </summary>
		/// <param name="action">The action.</param>
		public virtual void AddAccess(BaseAction action)
		{
			if (action != null)
			{
				this.scheduled.Add(action);
				action.ActionAdded();
				if (ORK.Battle.System != null)
				{
					ORK.Battle.System.settings.ActionAdded(action);
				}
				this.FireChanged();
			}
		}

		/// <summary>
		/// Starts casting the scheduled actions that cast and haven't started casting yet.
		/// </summary>
		public virtual void StartCasting()
		{
			for (int i = 0; i < this.scheduled.Count; i++)
			{
				// IsCasting starts the user's casting (CombatantActions.StartCasting plays the start casting schematic)
				if (this.scheduled[i].IsCasting() && this.castingStarted.Add(this.scheduled[i]))
				{
					this.FireChanged();
				}
			}
		}

		/// <summary>
		/// Takes the next action that can be performed (priority actions first, then in the order they
		/// were scheduled; casting actions wait) and makes it active.
		/// </summary>
		/// <returns>The action, or null if none can be performed now.</returns>
		public virtual BaseAction NextPerformable()
		{
			BaseAction next = null;
			for (int i = 0; i < this.scheduled.Count; i++)
			{
				BaseAction action = this.scheduled[i];
				if (!action.IsCasting() &&
					(next == null ||
						(action.IsPriorityAction &&
							(!next.IsPriorityAction || action.PriorityActionValue > next.PriorityActionValue))))
				{
					next = action;
				}
			}
			if (next != null)
			{
				this.scheduled.Remove(next);
				this.castingStarted.Remove(next);
				this.active.Add(next);
				this.FireChanged();
			}
			return next;
		}

		/// <summary>
		/// Removes a scheduled action.
		/// </summary>
		/// <param name="action">The action.</param>
		public virtual void RemoveScheduledAction(BaseAction action)
		{
			if (this.scheduled.Remove(action))
			{
				this.castingStarted.Remove(action);
				action.PlayActionRemovedSchematic();
				this.FireChanged();
			}
		}

		/// <summary>
		/// Replaces a scheduled action by another, which takes its place.
		/// </summary>
		/// <param name="action">The scheduled action.</param>
		/// <param name="newAction">The new action.</param>
		public virtual void ReplaceScheduledAction(BaseAction action, BaseAction newAction)
		{
			int index = this.scheduled.IndexOf(action);
			if (index >= 0 && newAction != null)
			{
				this.castingStarted.Remove(action);
				action.PlayActionRemovedSchematic();
				this.scheduled[index] = newAction;
				newAction.ActionAdded();
				this.FireChanged();
			}
		}

		/// <summary>
		/// Removes every scheduled action.
		/// </summary>
		public virtual void RemoveAllScheduledActions()
		{
			for (int i = 0; i < this.scheduled.Count; i++)
			{
				this.scheduled[i].PlayActionRemovedSchematic();
			}
			this.scheduled.Clear();
			this.castingStarted.Clear();
			this.FireChanged();
		}

		/// <summary>
		/// Removes the scheduled actions of a combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void RemoveFromUser(Combatant combatant)
		{
			for (int i = this.scheduled.Count - 1; i >= 0; i--)
			{
				if (this.scheduled[i].User == combatant)
				{
					this.RemoveScheduledAction(this.scheduled[i]);
				}
			}
		}

		/// <summary>
		/// Stops every performing action.
		/// </summary>
		public virtual void StopActiveActions()
		{
			this.StopActiveActions(null);
		}

		/// <summary>
		/// Stops the performing actions of a combatant; null stops every performing action.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void StopActiveActions(Combatant combatant)
		{
			List<BaseAction> list = new List<BaseAction>(this.active);
			for (int i = 0; i < list.Count; i++)
			{
				if (combatant == null || list[i].User == combatant)
				{
					list[i].StopAction();
				}
			}
			this.RemoveFinished();
		}

		/// <summary>
		/// Clears the scheduled and active actions without stopping them.
		/// </summary>
		public virtual void ClearStack()
		{
			this.scheduled.Clear();
			this.active.Clear();
			this.castingStarted.Clear();
			this.FireChanged();
		}
		#endregion

		#region Checks
		/// <summary>
		/// Checks if actions are scheduled.
		/// </summary>
		public virtual bool Has()
		{
			return this.scheduled.Count > 0;
		}

		/// <summary>
		/// Checks if a combatant has scheduled actions.
		/// </summary>
		public virtual bool Has(Combatant combatant)
		{
			return this.Has(combatant, null);
		}

		/// <summary>
		/// Checks if a combatant has scheduled actions passing action checks (none checks every action).
		/// </summary>
		public virtual bool Has(Combatant combatant, ActionCheck[] check)
		{
			return BattleActions.Contains(this.scheduled, combatant, check);
		}

		/// <summary>
		/// Checks if scheduled actions are casting.
		/// </summary>
		public virtual bool HasCasting()
		{
			for (int i = 0; i < this.scheduled.Count; i++)
			{
				if (this.scheduled[i].IsCasting())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if actions are performing.
		/// </summary>
		public virtual bool HasActive()
		{
			this.RemoveFinished();
			return this.active.Count > 0;
		}

		/// <summary>
		/// Checks if a combatant has performing actions.
		/// </summary>
		public virtual bool HasActive(Combatant combatant)
		{
			return this.HasActive(combatant, null);
		}

		/// <summary>
		/// Checks if a combatant has performing actions passing action checks (none checks every action).
		/// </summary>
		public virtual bool HasActive(Combatant combatant, ActionCheck[] check)
		{
			this.RemoveFinished();
			return BattleActions.Contains(this.active, combatant, check);
		}

		private static bool Contains(List<BaseAction> list, Combatant combatant, ActionCheck[] check)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].User == combatant &&
					(check == null || check.Length == 0 || ActionCheck.Check(check, list[i])))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if an action of a user targeting a combatant is scheduled, casting or performing.
		/// </summary>
		public virtual bool HasUserTarget(Combatant user, Combatant target, bool checkScheduled, bool checkCasting, bool checkActive)
		{
			List<BaseAction> list = new List<BaseAction>();
			this.GetActions(ref list, checkScheduled, checkCasting, checkActive, false, -1, null, null);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].User == user && list[i].IsMainTarget(target))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if an action is the latest action that started performing.
		/// </summary>
		public virtual bool IsLatestActive(BaseAction action)
		{
			this.RemoveFinished();
			return action != null && this.active.Count > 0 && this.active[this.active.Count - 1] == action;
		}
		#endregion

		#region Get
		/// <summary>
		/// Adds the scheduled, casting and performing actions to a list, performing actions first.
		/// </summary>
		/// <param name="list">The list the actions are added to.</param>
		/// <param name="addScheduled">Add scheduled actions that don't cast.</param>
		/// <param name="addCasting">Add casting actions.</param>
		/// <param name="addActive">Add performing actions.</param>
		/// <param name="addSubActions">Unused: sub actions belong to their performing action.</param>
		/// <param name="limit">The maximum number of actions in the list, -1 for no limit.</param>
		/// <param name="check">Checks the actions, null adds every action.</param>
		/// <param name="checkUser">Checks the actions' users, null adds every action.</param>
		public virtual void GetActions(ref List<BaseAction> list, bool addScheduled, bool addCasting, bool addActive,
			bool addSubActions, int limit, CheckAction check, CheckCombatant checkUser)
		{
			if (addActive)
			{
				this.RemoveFinished();
				BattleActions.Add(ref list, this.active, limit, check, checkUser);
			}
			for (int i = 0; i < this.scheduled.Count; i++)
			{
				bool casting = this.scheduled[i].IsCasting();
				if ((casting && addCasting) || (!casting && addScheduled))
				{
					BattleActions.Add(ref list, this.scheduled[i], limit, check, checkUser);
				}
			}
		}

		private static void Add(ref List<BaseAction> list, List<BaseAction> actions, int limit, CheckAction check, CheckCombatant checkUser)
		{
			for (int i = 0; i < actions.Count; i++)
			{
				BattleActions.Add(ref list, actions[i], limit, check, checkUser);
			}
		}

		private static void Add(ref List<BaseAction> list, BaseAction action, int limit, CheckAction check, CheckCombatant checkUser)
		{
			if ((limit < 0 || list.Count < limit) &&
				(check == null || check(action)) &&
				(checkUser == null || checkUser(action.User)))
			{
				list.Add(action);
			}
		}

		/// <summary>
		/// Adds the actions of a user to a list.
		/// </summary>
		public virtual void GetActionsWithUser(Combatant user, ref List<BaseAction> list, bool addScheduled, bool addCasting,
			bool addActive, bool addSubActions, int limit, CheckAction check, CheckCombatant checkUser)
		{
			this.GetActions(ref list, addScheduled, addCasting, addActive, addSubActions, limit, check,
				delegate(Combatant combatant)
				{
					return combatant == user && (checkUser == null || checkUser(combatant));
				});
		}

		/// <summary>
		/// Adds the actions targeting a combatant to a list.
		/// </summary>
		public virtual void GetActionsWithTarget(Combatant target, ref List<BaseAction> list, bool addScheduled, bool addCasting,
			bool addActive, bool addSubActions, int limit, CheckAction check, CheckCombatant checkUser)
		{
			this.GetActions(ref list, addScheduled, addCasting, addActive, addSubActions, limit,
				delegate(BaseAction action)
				{
					return action.IsMainTarget(target) && (check == null || check(action));
				}, checkUser);
		}
		#endregion
	}
}
