using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// What a status condition checks.
	/// </summary>
	public enum StatusConditionType { StatusValue, StatusEffect, Level, ClassLevel, Death }

	/// <summary>
	/// A condition on a combatant's status: a status value, status effect, level, class level or death state.
	/// </summary>
	public class StatusCondition : BaseData
	{
		/// <summary>
		/// What is checked.
		/// </summary>
		[EditorHelp("Condition Type", "Select what will be checked:\n- Status Value: The value of a status value.\n- Status Effect: If a status effect is applied.\n- Level: The combatant's level.\n- Class Level: The combatant's class level.\n- Death: If the combatant is dead.", "")]
		public StatusConditionType type = StatusConditionType.StatusValue;

		/// <summary>
		/// The checked status value.
		/// </summary>
		[EditorHelp("Status Value", "Select the status value that will be checked.", "")]
		[EditorCondition("type", StatusConditionType.StatusValue)]
		[EditorEndCondition]
		public AssetSelection<StatusValueAsset> statusValue = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// The checked status effect.
		/// </summary>
		[EditorHelp("Status Effect", "Select the status effect that will be checked.", "")]
		[EditorCondition("type", StatusConditionType.StatusEffect)]
		public AssetSelection<StatusEffectAsset> statusEffect = new AssetSelection<StatusEffectAsset>();

		/// <summary>
		/// The status effect must be applied (or not applied).
		/// </summary>
		[EditorHelp("Is Applied", "The status effect must be applied.\nIf disabled, the status effect must not be applied.", "")]
		[EditorEndCondition]
		public bool applied = true;

		/// <summary>
		/// The combatant must be dead (or alive).
		/// </summary>
		[EditorHelp("Is Dead", "The combatant must be dead.\nIf disabled, the combatant must be alive.", "")]
		[EditorCondition("type", StatusConditionType.Death)]
		[EditorEndCondition]
		public bool isDead = true;

		/// <summary>
		/// The check of the status value, level or class level.
		/// </summary>
		[EditorCondition("type", StatusConditionType.StatusValue)]
		[EditorCondition("type", StatusConditionType.Level)]
		[EditorCondition("type", StatusConditionType.ClassLevel)]
		[EditorEndCondition]
		public ValueCheck<GameObjectSelection> check = new ValueCheck<GameObjectSelection>();

		/// <summary>
		/// Creates a new status condition.
		/// </summary>
		public StatusCondition()
		{
		}

		/// <summary>
		/// The text of the condition (e.g. in node details).
		/// </summary>
		public override string ToString()
		{
			if (StatusConditionType.StatusValue == this.type)
			{
				return this.statusValue.ToString() + " " + this.check.ToString();
			}
			else if (StatusConditionType.StatusEffect == this.type)
			{
				return this.statusEffect.ToString() + (this.applied ? " applied" : " not applied");
			}
			else if (StatusConditionType.Death == this.type)
			{
				return this.isDead ? "Dead" : "Alive";
			}
			return this.type.ToString() + " " + this.check.ToString();
		}

		/// <summary>
		/// Checks the condition on the combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual bool Check(Combatant combatant)
		{
			if (StatusConditionType.StatusValue == this.type)
			{
				return this.statusValue.StoredAsset != null &&
					this.check.Check(combatant.Status.Get(this.statusValue.StoredAsset.Settings).GetValue(), combatant.Call);
			}
			else if (StatusConditionType.StatusEffect == this.type)
			{
				return this.statusEffect.StoredAsset != null &&
					(combatant.Status.Effects.Get(this.statusEffect.StoredAsset.Settings) != null) == this.applied;
			}
			else if (StatusConditionType.Level == this.type)
			{
				return this.check.Check(combatant.Status.Level, combatant.Call);
			}
			else if (StatusConditionType.ClassLevel == this.type)
			{
				return this.check.Check(combatant.Class.Level, combatant.Call);
			}
			return combatant.Status.IsDead == this.isDead;
		}

		/// <summary>
		/// Registers the notify with the changes of what the condition checks.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="notify">The notify.</param>
		public virtual void RegisterStatusChanges(Combatant combatant, Notify notify)
		{
			if (StatusConditionType.StatusValue == this.type)
			{
				if (this.statusValue.StoredAsset != null)
				{
					combatant.Status.Get(this.statusValue.StoredAsset.Settings).SimpleChanged += notify;
				}
			}
			else if (StatusConditionType.StatusEffect == this.type)
			{
				combatant.Events.StatusEffectsChanged += notify;
			}
			else if (StatusConditionType.Level == this.type)
			{
				combatant.Events.LevelChangedSimple += notify;
			}
			else if (StatusConditionType.ClassLevel == this.type)
			{
				combatant.Events.ClassLevelChangedSimple += notify;
			}
			else
			{
				combatant.Events.DeathStateChangedSimple += notify;
			}
		}

		/// <summary>
		/// Unregisters the notify from the changes of what the condition checks.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="notify">The notify.</param>
		public virtual void UnregisterStatusChanges(Combatant combatant, Notify notify)
		{
			if (StatusConditionType.StatusValue == this.type)
			{
				if (this.statusValue.StoredAsset != null)
				{
					combatant.Status.Get(this.statusValue.StoredAsset.Settings).SimpleChanged -= notify;
				}
			}
			else if (StatusConditionType.StatusEffect == this.type)
			{
				combatant.Events.StatusEffectsChanged -= notify;
			}
			else if (StatusConditionType.Level == this.type)
			{
				combatant.Events.LevelChangedSimple -= notify;
			}
			else if (StatusConditionType.ClassLevel == this.type)
			{
				combatant.Events.ClassLevelChangedSimple -= notify;
			}
			else
			{
				combatant.Events.DeathStateChangedSimple -= notify;
			}
		}

		/// <summary>
		/// Registers the listener with the changes of what the condition checks.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="notify">The listener.</param>
		public virtual void RegisterStatusChanges(Combatant combatant, IStatusChanged notify)
		{
			if (StatusConditionType.StatusValue == this.type)
			{
				if (this.statusValue.StoredAsset != null)
				{
					combatant.Status.Get(this.statusValue.StoredAsset.Settings).ValueChanged += notify.NotifyStatusChanged;
				}
			}
			else if (StatusConditionType.StatusEffect == this.type)
			{
				combatant.Events.StatusEffectAdded += notify.NotifyStatusChanged;
				combatant.Events.StatusEffectRemoved += notify.NotifyStatusChanged;
			}
			else if (StatusConditionType.Level == this.type)
			{
				combatant.Events.LevelChanged += notify.NotifyStatusChanged;
			}
			else if (StatusConditionType.ClassLevel == this.type)
			{
				combatant.Events.ClassLevelChanged += notify.NotifyStatusChanged;
			}
			else
			{
				combatant.Events.DeathStateChanged += notify.NotifyStatusChanged;
			}
		}

		/// <summary>
		/// Unregisters the listener from the changes of what the condition checks.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="notify">The listener.</param>
		public virtual void UnregisterStatusChanges(Combatant combatant, IStatusChanged notify)
		{
			if (StatusConditionType.StatusValue == this.type)
			{
				if (this.statusValue.StoredAsset != null)
				{
					combatant.Status.Get(this.statusValue.StoredAsset.Settings).ValueChanged -= notify.NotifyStatusChanged;
				}
			}
			else if (StatusConditionType.StatusEffect == this.type)
			{
				combatant.Events.StatusEffectAdded -= notify.NotifyStatusChanged;
				combatant.Events.StatusEffectRemoved -= notify.NotifyStatusChanged;
			}
			else if (StatusConditionType.Level == this.type)
			{
				combatant.Events.LevelChanged -= notify.NotifyStatusChanged;
			}
			else if (StatusConditionType.ClassLevel == this.type)
			{
				combatant.Events.ClassLevelChanged -= notify.NotifyStatusChanged;
			}
			else
			{
				combatant.Events.DeathStateChanged -= notify.NotifyStatusChanged;
			}
		}
	}

	/// <summary>
	/// A list of status conditions, all or one of them must be valid.
	/// </summary>
	public class StatusConditionSettings : BaseData
	{
		/// <summary>
		/// All or one of the conditions must be valid.
		/// </summary>
		[EditorHelp("Needed", "Either all or just one of the status conditions must be valid.", "")]
		public Needed needed = Needed.All;

		/// <summary>
		/// The conditions.
		/// </summary>
		[EditorArray("Add Status Condition", "Adds a status condition.", "",
			"Remove", "Removes the status condition.", "", isCopy = true, isMove = true)]
		public StatusCondition[] condition = new StatusCondition[0];

		/// <summary>
		/// Creates new status conditions.
		/// </summary>
		public StatusConditionSettings()
		{
		}

		/// <summary>
		/// Checks the conditions on the combatant (no conditions are valid).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual bool Check(Combatant combatant)
		{
			if (this.condition.Length == 0)
			{
				return true;
			}
			for (int i = 0; i < this.condition.Length; i++)
			{
				bool valid = this.condition[i].Check(combatant);
				if (Needed.One == this.needed && valid)
				{
					return true;
				}
				else if (Needed.All == this.needed && !valid)
				{
					return false;
				}
			}
			return Needed.All == this.needed;
		}

		/// <summary>
		/// Registers the notify with the changes the conditions check.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="notify">The notify.</param>
		public virtual void RegisterStatusChanges(Combatant combatant, Notify notify)
		{
			for (int i = 0; i < this.condition.Length; i++)
			{
				this.condition[i].RegisterStatusChanges(combatant, notify);
			}
		}

		/// <summary>
		/// Unregisters the notify from the changes the conditions check.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="notify">The notify.</param>
		public virtual void UnregisterStatusChanges(Combatant combatant, Notify notify)
		{
			for (int i = 0; i < this.condition.Length; i++)
			{
				this.condition[i].UnregisterStatusChanges(combatant, notify);
			}
		}

		/// <summary>
		/// Registers the listener with the changes the conditions check.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="notify">The listener.</param>
		public virtual void RegisterStatusChanges(Combatant combatant, IStatusChanged notify)
		{
			for (int i = 0; i < this.condition.Length; i++)
			{
				this.condition[i].RegisterStatusChanges(combatant, notify);
			}
		}

		/// <summary>
		/// Unregisters the listener from the changes the conditions check.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="notify">The listener.</param>
		public virtual void UnregisterStatusChanges(Combatant combatant, IStatusChanged notify)
		{
			for (int i = 0; i < this.condition.Length; i++)
			{
				this.condition[i].UnregisterStatusChanges(combatant, notify);
			}
		}
	}

	/// <summary>
	/// General conditions (status, variables, game state, ...) checked on a combatant.
	/// </summary>
	public class CombatantGeneralConditionSettings : BaseData
	{
		/// <summary>
		/// The conditions, checked with the combatant as user and target.
		/// </summary>
		public GeneralConditionSetting<GameObjectSelection> conditions = new GeneralConditionSetting<GameObjectSelection>();

		/// <summary>
		/// Creates new conditions.
		/// </summary>
		public CombatantGeneralConditionSettings()
		{
		}

		/// <summary>
		/// True if conditions are defined.
		/// </summary>
		public virtual bool Has
		{
			get { return this.conditions.Has; }
		}

		/// <summary>
		/// Checks the conditions on the combatant (no conditions are valid).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual bool Check(Combatant combatant)
		{
			return !this.conditions.Has || (combatant != null && this.conditions.Check(combatant.Call));
		}

		/// <summary>
		/// Checks the conditions with a data call (no conditions are valid).
		/// </summary>
		/// <param name="call">The data call.</param>
		public virtual bool Check(IDataCall call)
		{
			return !this.conditions.Has || this.conditions.Check(call);
		}

		/// <summary>
		/// Removes the combatants that don't meet the conditions from the list.
		/// </summary>
		/// <param name="list">The combatants.</param>
		public virtual void FilterList(List<Combatant> list)
		{
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (!this.Check(list[i]))
				{
					list.RemoveAt(i);
				}
			}
		}
	}
}
