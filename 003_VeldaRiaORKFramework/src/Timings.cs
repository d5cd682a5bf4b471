using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.Schematics;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Delay time settings.
	/// </summary>
	public class DelayTimeSettings : BaseData
	{
		#region Fields

		/// <summary>
		/// The array is empty by default, so GetDelayTime returns null until entries are added.
		/// </summary>
		[EditorArray("Add Delay Time",
		 "Add a delay time.\nA combatant can't perform actions (e.g. attack, use an ability or item) during the delay time.", "",
		 "Remove", "Remove this delay time.", "",
		 isMove = true, isCopy = true,
		 foldout = true, foldoutText = new string[]
		             {
			"Delay Time",
			"Define the delay time and battle systems it'll be used in.\nA combatant can't perform actions (e.g. attack, use an ability or item) during the delay time.",
			""
		})]
		public DelayTime[] delayTime = new DelayTime[0];
		#endregion

		#region Methods

		/// <summary>
		/// Returns the delay time for the defined start type.
		/// </summary>
		/// <returns>The delay time.</returns>
		/// <param name="user">User.</param>
		/// <param name="startType">The delay time start type.</param>
		/// <param name="forceStart">Set to true to ignore the start type.</param>
		public virtual DelayTime GetDelayTime(Combatant user, ActionReuseStartType startType, bool forceStart)
		{
			for (int i = 0; i < this.delayTime.Length; i++)
			{
				// Array order decides, and the first entry matching the user's battle system wins.
				// forceStart skips the start type check but never the battle system check.
				if (this.delayTime[i].CheckBattleSystem(user) && (forceStart || this.delayTime[i].setOn == startType))
				{
					return this.delayTime[i];
				}
			}
			// Returns null when the array is empty or no entry matches, and callers have to handle
			// that.
			return null;
		}
		#endregion
	}
	/// <summary>
	/// Settings used for timed reuses.
	/// </summary>
	public class ReuseTimeSettings : BaseData
	{
		#region Fields

		[EditorArray("Add Reuse Time", "Add a reuse time.", "",
		 "Remove", "Remove this reuse time.", "",
		 isMove = true, isCopy = true,
		 foldout = true, foldoutText = new string[]
		             {
			"Reuse Time",
			"Define the reuse time and battle systems it'll be used in.",
			""
		})]
		public ReuseTime[] reuseTime = new ReuseTime[0];

		[EditorHelp("Multi Use", "Optionally allow using multiple reuse times.\nIf disabled, the first available reuse time will be used (based on current battle system).\nPlease note that displaying reuse times in UI will always display the first found reuse time (i.e. not using 'Multi Use').")]
		public bool multiUse = false;
		#endregion

		#region Methods

		/// <summary>
		/// Returns the first found reuse time for the defined start type.
		/// </summary>
		/// <returns>The reuse time.</returns>
		/// <param name="user">The user.</param>
		/// <param name="startType">The reuse time start type.</param>
		/// <param name="ignoreStartType">Set to true to ignore the start type.</param>
		public virtual ReuseTime GetReuseTime(Combatant user, ActionReuseStartType startType, bool ignoreStartType)
		{
			for (int i = 0; i < this.reuseTime.Length; i++)
			{
				// This follows the same first-match rule as delay times, so only the earliest
				// matching entry is returned even when multiUse is on.
				if (this.reuseTime[i].CheckBattleSystem(user) && (ignoreStartType || this.reuseTime[i].setOn == startType))
				{
					return this.reuseTime[i];
				}
			}
			return null;
		}
		/// <summary>
		/// Sets the ability reuse time progress.
		/// </summary>
		/// <param name="user">The user using the ability.</param>
		/// <param name="startType">The reuse start type.</param>
		/// <param name="ignoreStartType">Set to true to ignore the start type.</param>
		/// <param name="abilityID">The ability's id.</param>
		/// <param name="call">The call used.</param>
		public virtual void SetAbility(Combatant user, ActionReuseStartType startType, bool ignoreStartType, int abilityID, IDataCall call)
		{
			for (int i = 0; i < this.reuseTime.Length; i++)
			{
				if (this.reuseTime[i].CheckBattleSystem(user) && (ignoreStartType || this.reuseTime[i].setOn == startType))
				{
					this.reuseTime[i].reuse.SetAbility(user, abilityID, call);
					// Without multiUse, only the first matching entry starts its reuse. With it,
					// every entry matching the battle system and start type starts, in array
					// order.
					if (!this.multiUse)
					{
						break;
					}
				}
			}
		}
		/// <summary>
		/// Sets the item reuse time progress.
		/// </summary>
		/// <param name="user">The user using the item.</param>
		/// <param name="startType">The reuse start type.</param>
		/// <param name="ignoreStartType">Set to true to ignore the start type.</param>
		/// <param name="itemID">The item's id.</param>
		/// <param name="call">The call used.</param>
		public virtual void SetItem(Combatant user, ActionReuseStartType startType, bool ignoreStartType, int itemID, IDataCall call)
		{
			for (int i = 0; i < this.reuseTime.Length; i++)
			{
				if (this.reuseTime[i].CheckBattleSystem(user) && (ignoreStartType || this.reuseTime[i].setOn == startType))
				{
					this.reuseTime[i].reuse.SetItem(user, itemID, call);
					// Same rule as SetAbility: only the first match is used unless multiUse is on.
					if (!this.multiUse)
					{
						break;
					}
				}
			}
		}
		#endregion
	}
}
