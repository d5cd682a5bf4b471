using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Checks if targets are in a battle range of users: the range comes from a battle range
	/// template or is defined here.
	/// </summary>
	/// <typeparam name="T">The object selection type of the call.</typeparam>
	public class UseRangeCheck<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorHelp("Use Template", "Use a battle range template.", "")]
		public bool useTemplate = false;

		[EditorHelp("Battle Range Template", "The battle range template used.", "")]
		[EditorCondition("useTemplate", true)]
		public AssetSelection<BattleRangeTemplateAsset> template = new AssetSelection<BattleRangeTemplateAsset>();

		/// <summary>
		/// The range used without a template.
		/// </summary>
		[EditorElseCondition]
		[EditorEndCondition]
		public BattleRangeSetting range = new BattleRangeSetting();

		/// <summary>
		/// Creates a new range check.
		/// </summary>
		public UseRangeCheck()
		{
		}

		/// <summary>
		/// Gets the battle range used for a user.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="call">The call.</param>
		/// <returns>The battle range.</returns>
		public virtual BattleRangeSetting GetRange(Combatant user, IDataCall call)
		{
			if (this.useTemplate && this.template.StoredAsset != null)
			{
				return this.template.StoredAsset.Settings.range;
			}
			return this.range;
		}

		/// <summary>
		/// Checks if a target object (a combatant or grid cell) is in range of a user.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target object.</param>
		/// <param name="call">The call.</param>
		/// <returns><c>true</c> if in range.</returns>
		public virtual bool Check(Combatant user, GameObject target, IDataCall call)
		{
			if (user == null || target == null)
			{
				return false;
			}
			BattleRangeSetting battleRange = this.GetRange(user, call);
			Combatant combatant = ORKComponentHelper.GetCombatant(target);
			if (combatant != null)
			{
				return battleRange.InRange(user, combatant);
			}
			BattleGridCellComponent cell = target.GetComponent<BattleGridCellComponent>();
			if (cell != null)
			{
				return battleRange.InRange(user, cell);
			}
			return !battleRange.useMax || battleRange.maxRange == null || user.GameObject == null ||
				battleRange.maxRange.InRange(target.transform.position, user.GameObject);
		}

		/// <summary>
		/// Checks if any target is in range of any user.
		/// </summary>
		/// <param name="users">The users.</param>
		/// <param name="targets">The target objects.</param>
		/// <param name="call">The call.</param>
		/// <returns><c>true</c> if a target is in range.</returns>
		public virtual bool Check(List<Combatant> users, List<GameObject> targets, IDataCall call)
		{
			for (int i = 0; i < users.Count; i++)
			{
				for (int j = 0; j < targets.Count; j++)
				{
					if (this.Check(users[i], targets[j], call))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Adds the users that are (or aren't) in range of a target to a list.
		/// </summary>
		/// <param name="users">The users.</param>
		/// <param name="target">The target object.</param>
		/// <param name="list">The list the users are added to.</param>
		/// <param name="inRange">Add users in range, otherwise users out of range.</param>
		/// <param name="call">The call.</param>
		public virtual void CheckGetUsers(List<Combatant> users, GameObject target, ref List<Combatant> list, bool inRange, IDataCall call)
		{
			for (int i = 0; i < users.Count; i++)
			{
				if (users[i] != null && !list.Contains(users[i]) &&
					this.Check(users[i], target, call) == inRange)
				{
					list.Add(users[i]);
				}
			}
		}

		/// <summary>
		/// Returns the range used.
		/// </summary>
		public override string ToString()
		{
			if (this.useTemplate)
			{
				return this.template.ToString();
			}
			return this.range.gridSettings.gridShapeType + " " + this.range.gridSettings.gridRange;
		}
	}
}
