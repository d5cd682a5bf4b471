/*
 * Resolves which affect range applies to an action and uses it to collect grid cells or extra
 * combatants around the user or each target. The conditional ranges are checked in array order,
 * and the first whose Check passes supplies the range; otherwise the base range is used. The
 * public methods do nothing when type is None or the base range is null, so the base range also
 * acts as the on/off switch for conditional ranges. fromUser moves the centre of the area from the
 * target or origin cell to the user.
 */
using System;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Target affect range settings.
	/// </summary>
	[Serializable]
	public class TargetAffectRangeSettings : Makinom.BaseData
	{
		/// <summary>
		/// Base affect range.
		/// </summary>
		[Makinom.EditorSeparator]
		[Makinom.EditorAutoInit]
		public UseRangeSettings range;
		/// <summary>
		/// Conditional affect ranges.
		/// </summary>
		[Makinom.EditorArray("Add Conditional Range",
			"Adds a conditional affect range.\n" +
			"A conditional affect range can be used based on status and variable conditions.\n" +
			"The first conditional affect range with valid conditions will be used. If none is valid, the base affect range " +
			"will be used.",
			"", "Remove", "Removes this conditional affect range.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Conditional Affect Range", "A conditional affect range can be used based on status and variable conditions.\n" +
				"The first conditional affect range with valid conditions will be used. If none is valid, the base affect range " +
				"will be used.", "" })]
		[Makinom.EditorEndCondition]
		[Makinom.EditorAutoInit]
		public ConditionalAffectRange[] conditionalRange;

		/// <summary>
		/// The affect range type.
		/// </summary>
		[Makinom.EditorHelp("Affect Range", "Select if affect range is used and when affected targets will be selected:\n" +
			"- None: No affect range is used.\n" +
			"- Calculation: Each time the outcome is calculated (targets not available in schematic).\n" +
			"- Execution: When the action is started (targets available in schematic).", "")]
		public AffectRangeType type = AffectRangeType.None;

		/// <summary>
		/// The range is from user instead of targets.
		/// </summary>
		[Makinom.EditorHelp("From User",
			"The affect range is based on the user instead of the targets.", "")]
		[Makinom.EditorCondition("type", AffectRangeType.None)]
		[Makinom.EditorElseCondition]
		public bool fromUser = false;

		/// <summary>
		/// Gets the conditional range.
		/// </summary>
		/// <returns>The conditional range.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="variableSource">Variable source.</param>
		public virtual UseRange GetConditionalRange(Combatant user, Combatant target,
			Makinom.IVariableSource variableSource)
		{
			// If type is None or the base range is null, this returns null without checking any
			// condition, so callers must handle a null range.
			if ((this.type != AffectRangeType.None) && (this.range != null))
			{
				return this.GetConditionalRangeInternal(user, target, variableSource);
			}
			return null;
		}

		/// <summary>
		/// Gets the conditional range.
		/// </summary>
		/// <returns>The conditional range.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="variableSource">Variable source.</param>
		protected virtual UseRange GetConditionalRangeInternal(Combatant user, Combatant target,
			Makinom.IVariableSource variableSource)
		{
			if ((this.conditionalRange != null) && (this.conditionalRange.Length > 0))
			{
				// One DataCall is built and shared by every conditional check in the loop below.
				var dataCall = new Makinom.DataCall(user, target, Makinom.VariableTool.GetHandler(variableSource), null);
				for (var i = 0; i < this.conditionalRange.Length; ++i)
				{
					// The order of the array matters: with ranges [X, Y] where both pass, X wins
					// and Y is never checked.
					if (this.conditionalRange[i].Check(dataCall, user, target, variableSource))
					{
						return this.conditionalRange[i].range.GetUseRange(user);
					}
				}
			}
			// This fallback is also reached when the array is null or empty. It relies on range
			// not being null, which the public callers check first.
			return this.range.GetUseRange(user);
		}

		/// <summary>
		/// Gets the conditional range.
		/// </summary>
		/// <returns>The conditional range.</returns>
		/// <param name="user">User.</param>
		/// <param name="originCell">Origin cell.</param>
		/// <param name="variableSource">Variable source.</param>
		protected virtual UseRange GetConditionalRangeInternal(Combatant user, Components.BattleGridCellComponent originCell,
			Makinom.IVariableSource variableSource)
		{
			if ((this.conditionalRange != null) && (this.conditionalRange.Length > 0))
			{
				// This works like the overload for combatants, but the conditions receive the
				// origin cell in place of a target combatant.
				var dataCall = new Makinom.DataCall(user, originCell,
					Makinom.VariableTool.GetHandler(variableSource), null);
				for (var i = 0; i < this.conditionalRange.Length; ++i)
				{
					if (this.conditionalRange[i].Check(dataCall, user, originCell, variableSource))
					{
						return this.conditionalRange[i].range.GetUseRange(user);
					}
				}
			}
			return this.range.GetUseRange(user);
		}

		/// <summary>
		/// Gets the cells.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="originCell">Origin cell.</param>
		/// <param name="variableSource">Variable source.</param>
		/// <param name="list">List.</param>
		/// <param name="check">Check.</param>
		public void GetCells(Combatant user, Components.BattleGridCellComponent originCell,
			Makinom.IVariableSource variableSource, ref List<Components.BattleGridCellComponent> list, GridCellCheck check)
		{
			if ((this.type != AffectRangeType.None) && (this.range != null))
			{
				if (this.fromUser)
				{
					// With fromUser, the conditions are still checked against originCell, but the
					// cells are collected around the user.
					this.GetConditionalRangeInternal(user, originCell, variableSource).GetCells(user, user,
						ref list, check);
				}
				else
				{
					this.GetConditionalRangeInternal(user, originCell, variableSource).GetCells(user, originCell,
						ref list, check);
				}
			}
		}

		/// <summary>
		/// Gets the cells.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="variableSource">Variable source.</param>
		/// <param name="list">List.</param>
		/// <param name="check">Check.</param>
		public void GetCells(Combatant user, Combatant target,
			Makinom.IVariableSource variableSource, ref List<Components.BattleGridCellComponent> list, GridCellCheck check)
		{
			if ((this.type != AffectRangeType.None) && (this.range != null))
			{
				if (this.fromUser)
				{
					// With fromUser, the user is passed as the target too, so the conditions are
					// checked against the user rather than the real target.
					this.GetConditionalRangeInternal(user, user, variableSource).GetCells(user, user,
						ref list, check);
				}
				else
				{
					this.GetConditionalRangeInternal(user, target, variableSource).GetCells(user, target,
						ref list, check);
				}
			}
		}

		/// <summary>
		/// Gets the in range.
		/// </summary>
		/// <returns>The in range.</returns>
		/// <param name="user">User.</param>
		/// <param name="targets">Targets.</param>
		/// <param name="variableSource">Variable source.</param>
		/// <param name="isDead">Is dead.</param>
		/// <param name="canTarget">Can target.</param>
		public List<Combatant> GetInRange(Combatant user, List<Combatant> targets, Makinom.IVariableSource variableSource,
			Consider isDead, CheckCombatant2 canTarget)
		{
			if ((this.type != AffectRangeType.None) && (this.range != null))
			{
				if (this.fromUser)
				{
					// This defaults to Yes, so an empty target list counts enemies as affected.
					var considerEnemies = Consider.Yes;
					// Only the first target decides. If it is not an enemy of the user, enemies
					// are left out of the area around the user.
					if ((targets.Count > 0) && !user.IsEnemy(targets[0]))
					{
						considerEnemies = Consider.No;
					}
					// This branch returns only the combatants found around the user. The incoming
					// targets are not merged in, and canTarget is not applied here.
					return this.GetConditionalRangeInternal(user, user, variableSource).GetTargets(user, user,
						considerEnemies, isDead, (user.Battle.InBattle ? Consider.Yes : Consider.Ignore));
				}
				else
				{
					// The copy keeps the original targets first and in order, and extra combatants
					// are appended after them.
					var rangeTargets = new List<Combatant>(targets);
					for (var i = 0; i < targets.Count; ++i)
					{
						// Each target can get a different range, because the conditions are
						// checked per target. The last argument is Yes in battle and Ignore
						// outside it.
						var inRange = this.GetConditionalRangeInternal(user, targets[i], variableSource)
							.GetTargets(targets[i], user, Consider.No, isDead, (user.Battle.InBattle ? Consider.Yes : Consider.Ignore));
						for (var j = 0; j < inRange.Count; ++j)
						{
							// Contains stops a combatant found by several targets from being added
							// twice. For example, with targets [A] and an area around A yielding
							// [A, B], where B passes canTarget, the result is [A, B].
							if (!rangeTargets.Contains(inRange[j]) && canTarget(user, inRange[j]))
							{
								rangeTargets.Add(inRange[j]);
							}
						}
					}
					return rangeTargets;
				}
			}
			// When no affect range is in effect, the same list instance is returned unchanged.
			return targets;
		}
	}
}
