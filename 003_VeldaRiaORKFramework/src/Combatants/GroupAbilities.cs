using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The abilities a group learned: all members can use them.
	/// </summary>
	public class GroupAbilities
	{
		/// <summary>
		/// The group.
		/// </summary>
		protected Group owner;

		/// <summary>
		/// The learned abilities.
		/// </summary>
		protected List<AbilityShortcut> learned = new List<AbilityShortcut>();

		/// <summary>
		/// The abilities shown as preview.
		/// </summary>
		protected List<AbilityShortcut> preview = new List<AbilityShortcut>();

		/// <summary>
		/// The changed event.
		/// </summary>
		protected NotifyGroup changedHandler;

		/// <summary>
		/// Creates the abilities of the group.
		/// </summary>
		/// <param name="owner">The group.</param>
		public GroupAbilities(Group owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Fired when the group's abilities changed.
		/// </summary>
		public event NotifyGroup Changed
		{
			add { this.changedHandler += value; }
			remove { this.changedHandler -= value; }
		}

		/// <summary>
		/// Fires the changed event.
		/// </summary>
		protected virtual void FireChanged()
		{
			if (this.changedHandler != null)
			{
				this.changedHandler(this.owner);
			}
		}

		/// <summary>
		/// Gets the learned abilities.
		/// </summary>
		public virtual List<AbilityShortcut> GetAll()
		{
			return new List<AbilityShortcut>(this.learned);
		}

		/// <summary>
		/// Gets the learned ability, null if not learned.
		/// </summary>
		/// <param name="setting">The ability.</param>
		public virtual AbilityShortcut GetLearned(Ability setting)
		{
			for (int i = 0; i < this.learned.Count; i++)
			{
				if (this.learned[i].Setting == setting)
				{
					return this.learned[i];
				}
			}
			return null;
		}

		/// <summary>
		/// True if the ability is learned with at least the level.
		/// </summary>
		/// <param name="setting">The ability.</param>
		/// <param name="level">The level.</param>
		public virtual bool HasLearned(Ability setting, int level)
		{
			AbilityShortcut known = this.GetLearned(setting);
			return known != null && known.Level >= level;
		}

		/// <summary>
		/// The group learns an ability (a higher level replaces a learned lower level).
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <param name="showNotification">True, if notifications are shown.</param>
		/// <param name="showConsole">True, if console texts are shown.</param>
		/// <returns>True, if it was learned.</returns>
		public virtual bool Learn(AbilityShortcut ability, bool showNotification, bool showConsole)
		{
			if (ability == null)
			{
				return false;
			}
			AbilityShortcut known = this.GetLearned(ability.Setting);
			if (known != null)
			{
				if (known.Level >= ability.Level)
				{
					return false;
				}
				this.learned.Remove(known);
			}
			ability.State = AbilityState.Group;
			this.learned.Add(ability);
			this.ShowLearnNotifications(ability, showNotification, showConsole);
			this.FireChanged();
			return true;
		}

		/// <summary>
		/// The group forgets an ability.
		/// </summary>
		/// <param name="setting">The ability.</param>
		/// <param name="showNotification">True, if notifications are shown.</param>
		/// <param name="showConsole">True, if console texts are shown.</param>
		/// <returns>True, if it was forgotten.</returns>
		public virtual bool Forget(Ability setting, bool showNotification, bool showConsole)
		{
			AbilityShortcut known = this.GetLearned(setting);
			if (known != null)
			{
				this.learned.Remove(known);
				this.ShowForgetNotifications(known, showNotification, showConsole);
				this.FireChanged();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds an ability (learned, without notifications).
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual void Add(AbilityShortcut ability)
		{
			this.Learn(ability, false, false);
		}

		/// <summary>
		/// Removes a learned ability (without notifications).
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual void Remove(AbilityShortcut ability)
		{
			if (ability != null)
			{
				this.Forget(ability.Setting, false, false);
			}
		}

		/// <summary>
		/// Adds an ability shown as preview.
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual void AddPreview(AbilityShortcut ability)
		{
			if (ability != null && !this.preview.Contains(ability))
			{
				this.preview.Add(ability);
				this.FireChanged();
			}
		}

		/// <summary>
		/// Removes an ability shown as preview.
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual void RemovePreview(AbilityShortcut ability)
		{
			if (this.preview.Remove(ability))
			{
				this.FireChanged();
			}
		}

		/// <summary>
		/// Shows the learn notifications of the group's leader.
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <param name="showNotification">True, if notifications are shown.</param>
		/// <param name="showConsole">True, if console texts are shown.</param>
		public virtual void ShowLearnNotifications(AbilityShortcut ability, bool showNotification, bool showConsole)
		{
			if (this.owner.Leader != null)
			{
				this.owner.Leader.Abilities.ShowLearnNotifications(ability, showNotification, showConsole);
			}
		}

		/// <summary>
		/// Shows the forget notifications of the group's leader.
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <param name="showNotification">True, if notifications are shown.</param>
		/// <param name="showConsole">True, if console texts are shown.</param>
		public virtual void ShowForgetNotifications(AbilityShortcut ability, bool showNotification, bool showConsole)
		{
			if (this.owner.Leader != null)
			{
				this.owner.Leader.Abilities.ShowForgetNotifications(ability, showNotification, showConsole);
			}
		}
	}
}
