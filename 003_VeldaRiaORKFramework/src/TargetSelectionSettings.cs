using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Target selection settings of an ability or item: which combatants it targets (self,
	/// allies, enemies or all), how many (single, group or none), its use and affect range and
	/// how targets are found automatically.
	/// </summary>
	public class TargetSelectionSettings : BaseData
	{
		/// <summary>
		/// The target type is toggled (allies and enemies swapped) for toggleable selections.
		/// </summary>
		public static bool TargetTypeToggle = false;

		private static TargetSelectionSettings defaultSettings;

		[EditorHelp("Target Type", "Select which combatants can be targeted:\n" +
			"- Self: The user itself.\n" +
			"- Ally: Allies of the user.\n" +
			"- Enemy: Enemies of the user.\n" +
			"- All: All combatants.", "")]
		[EditorFoldout("Target Settings", "Define the targets of the action.", "")]
		public TargetType targetType = TargetType.Enemy;

		[EditorHelp("Target Range", "Select the number of targets:\n" +
			"- None: No target (e.g. a raycast or grid cell is selected).\n" +
			"- Single: A single target.\n" +
			"- Group: All possible targets.", "")]
		public TargetRange targetRange = TargetRange.Single;

		[EditorHelp("Target Dead", "Dead combatants can be targeted.", "")]
		public bool isDead = false;

		[EditorHelp("Target Range Toggle", "The target range can be toggled between single and group.", "")]
		public bool targetRangeToggle = false;

		[EditorHelp("Target Type Toggle", "The target type can be toggled between allies and enemies.", "")]
		public bool targetTypeToggle = false;

		[EditorHelp("Select Grid Cell", "Without targets, a grid cell is selected in grid battles.", "")]
		[EditorCondition("targetRange", TargetRange.None)]
		public bool noneSelectGridCell = false;

		[EditorHelp("Target Raycast", "Without targets, a position is selected through a raycast.", "")]
		[EditorEndCondition]
		[EditorAutoInit]
		public TargetRaycastSetting targetRaycast;

		[EditorFoldout("Use Range", "The maximum distance between user and target to use the action.", "")]
		[EditorEndFoldout]
		public TargetUseRangeSettings useRange = new TargetUseRangeSettings();

		[EditorFoldout("Affect Range", "Combatants around the targets are affected as well.", "")]
		[EditorEndFoldout]
		public TargetAffectRangeSettings affectRange = new TargetAffectRangeSettings();

		[EditorFoldout("Auto Damage Multipliers", "Multiply the damage depending on the number of targets.", "")]
		[EditorEndFoldout]
		public AutoDamageMultipliers autoDamageMultipliers = new AutoDamageMultipliers();

		[EditorFoldout("Auto Target Conditions", "Conditions automatically found targets must meet.", "")]
		[EditorEndFoldout(2)]
		public CombatantGeneralConditionSettings autoTargetConditions = new CombatantGeneralConditionSettings();

		/// <summary>
		/// Creates new target selection settings.
		/// </summary>
		public TargetSelectionSettings()
		{
		}

		/// <summary>
		/// Creates new target selection settings.
		/// </summary>
		/// <param name="targetType">The target type.</param>
		/// <param name="targetRange">The target range.</param>
		public TargetSelectionSettings(TargetType targetType, TargetRange targetRange)
		{
			this.targetType = targetType;
			this.targetRange = targetRange;
		}

		/// <summary>
		/// The fallback target selection: a single enemy.
		/// </summary>
		public static TargetSelectionSettings Default
		{
			get
			{
				if (TargetSelectionSettings.defaultSettings == null)
				{
					TargetSelectionSettings.defaultSettings = new TargetSelectionSettings(TargetType.Enemy, TargetRange.Single);
				}
				return TargetSelectionSettings.defaultSettings;
			}
		}

		/// <summary>
		/// Gets the target selection of an ability or item shortcut.
		/// </summary>
		/// <param name="shortcut">The shortcut.</param>
		/// <returns>The target selection, or null.</returns>
		public static TargetSelectionSettings Get(IShortcut shortcut)
		{
			if (shortcut is AbilityLinkShortcut)
			{
				shortcut = ((AbilityLinkShortcut)shortcut).Shortcut;
			}
			if (shortcut is AbilityShortcut)
			{
				ActiveAbility active = ((AbilityShortcut)shortcut).GetActiveLevel();
				return active != null ? active.TargetSelection : null;
			}
			else if (shortcut is ItemShortcut)
			{
				return ((ItemShortcut)shortcut).Setting.TargetSelection;
			}
			return null;
		}

		/// <summary>
		/// Gets the target selection of an action's shortcut.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns>The target selection, or null.</returns>
		public static TargetSelectionSettings Get(BaseAction action)
		{
			return action != null ? TargetSelectionSettings.Get(action.Shortcut) : null;
		}


		/*
		============================================================================
		Target type and range
		============================================================================
		*/

		/// <summary>
		/// The target type is toggled.
		/// </summary>
		/// <returns><c>true</c> if toggled.</returns>
		public virtual bool IsTargetTypeToggled()
		{
			return this.targetTypeToggle && TargetSelectionSettings.TargetTypeToggle &&
				(TargetType.Ally == this.targetType || TargetType.Enemy == this.targetType);
		}

		/// <summary>
		/// The target type can be toggled.
		/// </summary>
		/// <returns><c>true</c> if it can be toggled.</returns>
		public virtual bool CanToggleTargetType()
		{
			return this.targetTypeToggle &&
				(TargetType.Ally == this.targetType || TargetType.Enemy == this.targetType);
		}

		/// <summary>
		/// The target range can be toggled.
		/// </summary>
		/// <returns><c>true</c> if it can be toggled.</returns>
		public virtual bool CanToggleTargetRange()
		{
			return this.targetRangeToggle && TargetRange.None != this.targetRange;
		}

		/// <summary>
		/// The current target type, allies and enemies swapped when toggled.
		/// </summary>
		protected virtual TargetType UsedTargetType
		{
			get
			{
				if (this.IsTargetTypeToggled())
				{
					return TargetType.Ally == this.targetType ? TargetType.Enemy : TargetType.Ally;
				}
				return this.targetType;
			}
		}

		/// <summary>
		/// Targets the user.
		/// </summary>
		public virtual bool TargetSelf()
		{
			return TargetType.Self == this.UsedTargetType;
		}

		/// <summary>
		/// Targets allies.
		/// </summary>
		public virtual bool TargetAlly()
		{
			return TargetType.Ally == this.UsedTargetType;
		}

		/// <summary>
		/// Targets enemies.
		/// </summary>
		public virtual bool TargetEnemy()
		{
			return TargetType.Enemy == this.UsedTargetType;
		}

		/// <summary>
		/// Targets all combatants.
		/// </summary>
		public virtual bool TargetAll()
		{
			return TargetType.All == this.UsedTargetType;
		}

		/// <summary>
		/// Has no target.
		/// </summary>
		public virtual bool IsNoneTarget()
		{
			return TargetRange.None == this.targetRange;
		}

		/// <summary>
		/// Has no target.
		/// </summary>
		public virtual bool TargetNone()
		{
			return this.IsNoneTarget();
		}

		/// <summary>
		/// Targets a single combatant.
		/// </summary>
		public virtual bool IsSingleTarget()
		{
			return TargetRange.Single == this.targetRange;
		}

		/// <summary>
		/// Targets a group.
		/// </summary>
		public virtual bool IsGroupTarget()
		{
			return TargetRange.Group == this.targetRange;
		}


		/*
		============================================================================
		Target checks
		============================================================================
		*/

		/// <summary>
		/// Checks if the user can target a combatant.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <returns><c>true</c> if it can be targeted.</returns>
		public virtual bool CanTarget(Combatant user, Combatant target)
		{
			return this.CanTarget(user, target, this.UsedTargetType);
		}

		/// <summary>
		/// Checks if the user can target a combatant with the toggled target type.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <returns><c>true</c> if it can be targeted.</returns>
		public virtual bool CanTargetToggled(Combatant user, Combatant target)
		{
			TargetType type = this.targetType;
			if (TargetType.Ally == type)
			{
				type = TargetType.Enemy;
			}
			else if (TargetType.Enemy == type)
			{
				type = TargetType.Ally;
			}
			return this.CanTarget(user, target, type);
		}

		/// <summary>
		/// Checks if the user can target a combatant with a target type.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <param name="type">The target type.</param>
		/// <returns><c>true</c> if it can be targeted.</returns>
		protected virtual bool CanTarget(Combatant user, Combatant target, TargetType type)
		{
			if (user == null || target == null ||
				(target.Status.IsDead && !this.isDead))
			{
				return false;
			}
			if (TargetType.Self == type)
			{
				return target == user;
			}
			if (user.Battle.InBattle && !target.Battle.InBattle)
			{
				return false;
			}
			if (TargetType.Ally == type)
			{
				return !target.IsEnemy(user);
			}
			else if (TargetType.Enemy == type)
			{
				return target.IsEnemy(user);
			}
			return true;
		}

		/// <summary>
		/// Checks if the user can target any of the combatants.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="list">The combatants.</param>
		/// <returns><c>true</c> if one can be targeted.</returns>
		public virtual bool CanTargetAny(Combatant user, List<Combatant> list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (this.CanTarget(user, list[i]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the possible targets of the user.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="available">The available combatants, null for all combatants in battle range.</param>
		/// <param name="variableSource">The variable source (ability or item).</param>
		/// <returns>The possible targets.</returns>
		public virtual List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available, IVariableSource variableSource)
		{
			List<Combatant> list = new List<Combatant>();
			if (this.TargetSelf())
			{
				if (this.CanTarget(user, user) && (available == null || available.Contains(user)))
				{
					list.Add(user);
				}
				return list;
			}
			if (available == null)
			{
				available = ORK.Game.Combatants.Get(user, true, Battle.BattleRange, Consider.Ignore,
					this.isDead ? Consider.Ignore : Consider.No,
					user.Battle.InBattle ? Consider.Yes : Consider.Ignore, null);
				if (!available.Contains(user))
				{
					available.Add(user);
				}
			}
			for (int i = 0; i < available.Count; i++)
			{
				if (this.CanTarget(user, available[i]) && !list.Contains(available[i]))
				{
					list.Add(available[i]);
				}
			}
			return list;
		}

		/// <summary>
		/// Adds the possible targets of the user to a list (each once).
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="user">The user.</param>
		/// <param name="available">The available combatants, null for all combatants in battle range.</param>
		/// <param name="variableSource">The variable source (ability or item).</param>
		public virtual void GetPossibleTargets(ref List<Combatant> list, Combatant user, List<Combatant> available, IVariableSource variableSource)
		{
			List<Combatant> possible = this.GetPossibleTargets(user, available, variableSource);
			for (int i = 0; i < possible.Count; i++)
			{
				if (!list.Contains(possible[i]))
				{
					list.Add(possible[i]);
				}
			}
		}

		/// <summary>
		/// Checks if the user has possible targets.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="available">The available combatants, null for all combatants in battle range.</param>
		/// <param name="variableSource">The variable source (ability or item).</param>
		/// <returns><c>true</c> if there are possible targets (or no targets are needed).</returns>
		public virtual bool HasPossibleTargets(Combatant user, List<Combatant> available, IVariableSource variableSource)
		{
			return this.IsNoneTarget() || this.GetPossibleTargets(user, available, variableSource).Count > 0;
		}

		/// <summary>
		/// Removes the targets that can't be targeted; a single target selection keeps only the
		/// first valid target.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="targets">The targets.</param>
		/// <param name="variableSource">The variable source (ability or item).</param>
		public virtual void CheckTargets(Combatant user, ref List<Combatant> targets, IVariableSource variableSource)
		{
			List<Combatant> list = new List<Combatant>();
			for (int i = 0; i < targets.Count; i++)
			{
				if (this.CanTarget(user, targets[i]) && !list.Contains(targets[i]))
				{
					list.Add(targets[i]);
					if (this.IsSingleTarget())
					{
						break;
					}
				}
			}
			targets = list;
		}

		/// <summary>
		/// Sets the targets of an action: a group action uses all valid targets, a single
		/// action the first valid target.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="user">The user.</param>
		/// <param name="targets">The targets.</param>
		public virtual void SetTargets(BaseAction action, Combatant user, List<Combatant> targets)
		{
			List<Combatant> list = new List<Combatant>(targets);
			this.CheckTargets(user, ref list, action.Shortcut as IVariableSource);
			if (this.IsGroupTarget())
			{
				action.SetTargets(list);
			}
			else if (list.Count > 0)
			{
				action.SetTarget(list[0]);
			}
			else
			{
				action.SetTargets(list);
			}
		}

		/// <summary>
		/// Finds the targets of an action automatically: preferred targets first, otherwise the
		/// allies or enemies of the user (only targets in use range).
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="preferredTargets">Targets used first, can be null.</param>
		/// <param name="allies">The allies of the user.</param>
		/// <param name="enemies">The enemies of the user.</param>
		/// <returns><c>true</c> if a target in use range was found (or no target is needed).</returns>
		public virtual bool SetAutoTargets(BaseAction action, List<Combatant> preferredTargets,
			List<Combatant> allies, List<Combatant> enemies)
		{
			if (this.IsNoneTarget())
			{
				return true;
			}
			Combatant user = action.User;
			List<Combatant> candidates = new List<Combatant>();
			if (this.TargetSelf())
			{
				candidates.Add(user);
			}
			else
			{
				if ((this.TargetAlly() || this.TargetAll()) && allies != null)
				{
					candidates.AddRange(allies);
					if (!candidates.Contains(user))
					{
						candidates.Add(user);
					}
				}
				if ((this.TargetEnemy() || this.TargetAll()) && enemies != null)
				{
					candidates.AddRange(enemies);
				}
			}

			List<Combatant> valid = new List<Combatant>();
			List<Combatant> inRange = new List<Combatant>();
			if (preferredTargets != null)
			{
				this.AddAutoTargets(action, preferredTargets, valid, inRange);
			}
			if (inRange.Count == 0 || this.IsGroupTarget())
			{
				this.AddAutoTargets(action, candidates, valid, inRange);
			}

			if (this.IsGroupTarget())
			{
				action.SetTargets(inRange);
			}
			else if (inRange.Count > 0)
			{
				action.SetTarget(inRange[0]);
			}
			else
			{
				action.SetTargets(new List<Combatant>());
			}
			return inRange.Count > 0;
		}

		/// <summary>
		/// Adds the combatants an action can target automatically.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="combatants">The combatants.</param>
		/// <param name="valid">Receives the valid targets.</param>
		/// <param name="inRange">Receives the valid targets in use range.</param>
		protected virtual void AddAutoTargets(BaseAction action, List<Combatant> combatants,
			List<Combatant> valid, List<Combatant> inRange)
		{
			for (int i = 0; i < combatants.Count; i++)
			{
				Combatant target = combatants[i];
				if (target != null && !valid.Contains(target) &&
					action.CanTarget(target) && this.CanTarget(action.User, target) &&
					(!this.autoTargetConditions.Has || this.autoTargetConditions.Check(target)))
				{
					valid.Add(target);
					if (action.InRange(target))
					{
						inRange.Add(target);
					}
				}
			}
		}


		/*
		============================================================================
		Use range
		============================================================================
		*/

		/// <summary>
		/// Checks if a target is in use range of the user.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <param name="variableSource">The variable source (ability or item).</param>
		/// <returns><c>true</c> if in range.</returns>
		public virtual bool InUseRange(Combatant user, Combatant target, IVariableSource variableSource)
		{
			return user == target || this.useRange.InRange(user, target, variableSource);
		}

		/// <summary>
		/// Checks if a position is in use range of the user.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="position">The position.</param>
		/// <param name="variableSource">The variable source (ability or item).</param>
		/// <returns><c>true</c> if in range.</returns>
		public virtual bool InUseRange(Combatant user, Vector3 position, IVariableSource variableSource)
		{
			return this.useRange.InRange(user, position, variableSource);
		}

		/// <summary>
		/// Clamps a position to the use range of the user.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="position">The position.</param>
		/// <param name="variableSource">The variable source (ability or item).</param>
		public virtual void ClampToUseRange(Combatant user, ref Vector3 position, IVariableSource variableSource)
		{
			this.useRange.ClampToRange(user, ref position, variableSource);
		}
	}
}
