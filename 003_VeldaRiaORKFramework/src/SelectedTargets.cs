using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The targets selected by a combatant or a group (e.g. by clicking them), used first by
	/// actions that need a target.
	/// </summary>
	public class SelectedTargets
	{
		/// <summary>
		/// The combatant owning the selection, null for a group selection.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// The selected targets.
		/// </summary>
		protected List<Combatant> targets = new List<Combatant>();

		/// <summary>
		/// The selected targets are highlighted.
		/// </summary>
		protected bool highlighted = false;

		/// <summary>
		/// Creates the selected targets of a combatant.
		/// </summary>
		/// <param name="owner">The combatant.</param>
		public SelectedTargets(Combatant owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Creates the selected targets of a group.
		/// </summary>
		public SelectedTargets()
		{
		}

		/// <summary>
		/// The number of selected targets.
		/// </summary>
		public int Count
		{
			get { return this.targets.Count; }
		}

		/// <summary>
		/// The selected target at an index.
		/// </summary>
		/// <param name="index">The index.</param>
		public Combatant this[int index]
		{
			get { return index >= 0 && index < this.targets.Count ? this.targets[index] : null; }
			set
			{
				// Each index is one target selection (group or individual); missing entries are
				// empty until they are set.
				while (this.targets.Count <= index)
				{
					this.targets.Add(null);
				}
				if (this.targets[index] != value)
				{
					this.targets[index] = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Selects a target.
		/// </summary>
		/// <param name="target">The target.</param>
		public virtual void Select(Combatant target)
		{
			if (target != null && !this.targets.Contains(target))
			{
				this.targets.Add(target);
				this.Changed();
			}
		}

		/// <summary>
		/// Removes a target from the selection.
		/// </summary>
		/// <param name="target">The target.</param>
		public virtual void Remove(Combatant target)
		{
			int index = this.targets.IndexOf(target);
			if (target != null && index >= 0)
			{
				this.targets[index] = null;
				this.Changed();
			}
		}

		/// <summary>
		/// Removes all targets.
		/// </summary>
		public virtual void Clear()
		{
			if (this.targets.Count > 0)
			{
				this.targets.Clear();
				this.Changed();
			}
		}

		/// <summary>
		/// The selection changed: the owner is notified.
		/// </summary>
		protected virtual void Changed()
		{
			if (this.owner != null)
			{
				this.owner.Events.FireSelectedTargetsChanged();
			}
			if (this.highlighted)
			{
				this.SetCursors();
			}
		}

		/// <summary>
		/// Checks if a combatant is selected.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if selected.</returns>
		public virtual bool IsTarget(Combatant combatant)
		{
			return combatant != null && this.targets.Contains(combatant);
		}

		/// <summary>
		/// Empties the entries of dead targets and targets that left the battle.
		/// </summary>
		protected virtual void Check()
		{
			for (int i = 0; i < this.targets.Count; i++)
			{
				if (this.targets[i] != null && (this.targets[i].Status.IsDead ||
					(this.owner != null && this.owner.Battle.InBattle && !this.targets[i].Battle.InBattle)))
				{
					this.targets[i] = null;
				}
			}
		}

		/// <summary>
		/// Gets the first selected target the user can attack.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns>The target, or null.</returns>
		public virtual Combatant GetAutoAttackTarget(Combatant user)
		{
			this.Check();
			for (int i = 0; i < this.targets.Count; i++)
			{
				if (this.targets[i] != null && (this.targets[i].IsEnemy(user) || user.Status.Effects.AttackAllies))
				{
					return this.targets[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the first selected target an ability can target.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="ability">The ability.</param>
		/// <returns>The target, or null.</returns>
		public virtual Combatant GetAbilityTarget(Combatant user, AbilityShortcut ability)
		{
			this.Check();
			for (int i = 0; i < this.targets.Count; i++)
			{
				if (this.targets[i] != null && ability.CanTarget(user, this.targets[i]))
				{
					return this.targets[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the first selected target an item can target.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="item">The item.</param>
		/// <returns>The target, or null.</returns>
		public virtual Combatant GetItemTarget(Combatant user, ItemShortcut item)
		{
			this.Check();
			for (int i = 0; i < this.targets.Count; i++)
			{
				if (this.targets[i] != null && item.CanTarget(user, this.targets[i]))
				{
					return this.targets[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the first selected target of an ability or item shortcut.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="shortcut">The shortcut.</param>
		/// <returns>The target, or null.</returns>
		public virtual Combatant GetShortcutTarget(Combatant user, IShortcut shortcut)
		{
			if (shortcut is AbilityLinkShortcut)
			{
				return this.GetAbilityTarget(user, ((AbilityLinkShortcut)shortcut).Shortcut);
			}
			else if (shortcut is AbilityShortcut)
			{
				return this.GetAbilityTarget(user, (AbilityShortcut)shortcut);
			}
			else if (shortcut is ItemShortcut)
			{
				return this.GetItemTarget(user, (ItemShortcut)shortcut);
			}
			return null;
		}

		/// <summary>
		/// Shows or hides the highlight of the selected targets.
		/// </summary>
		/// <param name="highlight">Highlight or not.</param>
		public virtual void Highlight(bool highlight)
		{
			this.highlighted = highlight;
			for (int i = 0; i < this.targets.Count; i++)
			{
				if (this.targets[i] != null)
				{
					if (highlight)
					{
						ORK.TargetSettings.targetHighlight.Highlight(this.owner, this.targets[i], null);
					}
					else
					{
						ORK.TargetSettings.targetHighlight.StopHighlight(this.owner, this.targets[i], null);
					}
				}
			}
		}

		/// <summary>
		/// Updates the target cursors of the selected targets.
		/// </summary>
		public virtual void SetCursors()
		{
			this.Check();
			this.Highlight(true);
		}
	}
}
