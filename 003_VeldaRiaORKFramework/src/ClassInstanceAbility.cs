/*
 * Holds one ability shortcut together with the level it is tied to and whether that level is the
 * class level. Learn, Forget, Add and Remove each send the ability to one of two places. If the
 * shortcut's state is GroupClassSlot, the call goes to the combatant's group abilities. Any other
 * state sends it to the combatant's own abilities. A null ability makes each of these calls do
 * nothing. The two Is overloads find an entry by matching its settings, and the entry's data is
 * written to and read back from a DataObject.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class instance ability.
	/// </summary>
	public class ClassInstanceAbility : ISaveData
	{
		/// <summary>
		/// The ability.
		/// </summary>
		protected AbilityShortcut ability;

		/// <summary>
		/// The level the ability is learned on.
		/// </summary>
		protected int atLevel = 1;

		/// <summary>
		/// Condition for at which class level the ability is learned.
		/// </summary>
		protected bool classLevel = false;

		public ClassInstanceAbility()
		{
		}

		public ClassInstanceAbility(AbilityShortcut ability, int atLevel, bool classLevel)
		{
			this.ability = ability;
			this.atLevel = atLevel;
			this.classLevel = classLevel;
		}

		#region Variables
		public virtual AbilityShortcut Ability
		{
			get
			{
				return this.ability;
			}
		}

		public virtual int AtLevel
		{
			get
			{
				return this.atLevel;
			}
		}

		public virtual bool ClassLevel
		{
			get
			{
				return this.classLevel;
			}
		}
		#endregion
		#region Functions
		/// <summary>
		/// Matches only when the stored level, class-level flag, ability setting and shortcut level
		/// all equal the arguments, and the state fits the group flag. For example, an entry stored
		/// at level 3 with classLevel false does not match a query for atLevel 3 with classLevel
		/// true.
		/// </summary>
		public virtual bool Is(Ability ability, int level, int atLevel, bool classLevel, bool isGroupAbility)
		{
			return this.atLevel == atLevel &&
				this.classLevel == classLevel &&
				this.ability != null &&
				ability == this.ability.Setting &&
				this.ability.Level == level &&
				(isGroupAbility ? AbilityState.GroupClassSlot == this.ability.State :
					AbilityState.LearnedClassSlot == this.ability.State);
		}

		/// <summary>
		/// Same match as the overload above, but ignores atLevel and classLevel, so entries that
		/// differ only in those values all match.
		/// </summary>
		public virtual bool Is(Ability ability, int level, bool isGroupAbility)
		{
			return this.ability != null &&
				ability == this.ability.Setting &&
				this.ability.Level == level &&
				(isGroupAbility ? AbilityState.GroupClassSlot == this.ability.State :
					AbilityState.LearnedClassSlot == this.ability.State);
		}

		public virtual void Learn(Combatant combatant)
		{
			if (this.ability != null)
			{
				if (AbilityState.GroupClassSlot == this.ability.State)
				{
					// Both flags are passed as false to the group's Learn.
					combatant.Group.Abilities.Learn(this.ability, false, false);
				}
				else
				{
					combatant.Abilities.Learn(this.ability, false, false);
				}
			}
		}

		public virtual void Forget(Combatant combatant)
		{
			if (this.ability != null)
			{
				if (AbilityState.GroupClassSlot == this.ability.State)
				{
					// Forget is given the ability setting rather than the shortcut, so the ability
					// is looked up by its setting.
					combatant.Group.Abilities.Forget(this.ability.Setting, false, false);
				}
				else
				{
					combatant.Abilities.Forget(this.ability.Setting, false, false);
				}
			}
		}

		public virtual void Add(Combatant combatant, bool isPreview)
		{
			if (this.ability != null)
			{
				if (AbilityState.GroupClassSlot == this.ability.State)
				{
					// isPreview picks AddPreview instead of Add on the same target collection.
					if (isPreview)
					{
						combatant.Group.Abilities.AddPreview(this.ability);
					}
					else
					{
						combatant.Group.Abilities.Add(this.ability);
					}
				}
				else
				{
					if (isPreview)
					{
						combatant.Abilities.AddPreview(this.ability);
					}
					else
					{
						combatant.Abilities.Add(this.ability);
					}
				}
			}
		}

		public virtual void Remove(Combatant combatant, bool isPreview)
		{
			if (this.ability != null)
			{
				if (AbilityState.GroupClassSlot == this.ability.State)
				{
					if (isPreview)
					{
						combatant.Group.Abilities.RemovePreview(this.ability);
					}
					else
					{
						combatant.Group.Abilities.Remove(this.ability);
					}
				}
				else
				{
					if (isPreview)
					{
						combatant.Abilities.RemovePreview(this.ability);
					}
					else
					{
						combatant.Abilities.Remove(this.ability);
					}
				}
			}
		}

		#region ISaveData implementation
		/// <summary>
		/// atLevel and classLevel are always written, while the ability is nested under "ability"
		/// only when one is set.
		/// </summary>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("atLevel", this.atLevel);
			data.Set("classLevel", this.classLevel);
			if (this.ability != null)
			{
				data.Set("ability", this.ability.SaveGame());
			}
			return data;
		}

		public virtual void LoadGame(DataObject data)
		{
			if (data != null)
			{
				data.Get("atLevel", ref this.atLevel);
				data.Get("classLevel", ref this.classLevel);
				DataObject subdata = data.GetFile("ability");
				if (subdata != null)
				{
					AbilityShortcut ability = new AbilityShortcut();
					ability.LoadGame(subdata);
					// A loaded shortcut whose Setting resolves to null is dropped, and any ability
					// already held is kept; a missing "ability" entry also leaves it unchanged.
					if (ability.Setting != null)
					{
						this.ability = ability;
					}
				}
			}
		}
		#endregion
		#endregion
	}
}
