using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Defines a custom target type that can be used to select targets.
	/// </summary>
	public abstract class BaseCustomTargetType : BaseTypeData
	{
		/// <summary>
		/// Determines the fitting target for this action from a given list of valid targets.
		/// This method should only return a target from the given target list.
		/// </summary>
		/// <returns>The single target.</returns>
		/// <param name="action">The action that this targeting is used for.</param>
		/// <param name="targets">The list of valid targets.</param>
		public abstract Combatant GetSingleTarget(BaseAction action, List<Combatant> targets);

		/// <summary>
		/// Determines the fitting targets for this action from a given list of targets.
		/// This method should only return targets from the given target list.
		/// </summary>
		/// <returns>The group target.</returns>
		/// <param name="action">The action that this targeting is used for.</param>
		/// <param name="targets">Targets.</param>
		public abstract List<Combatant> GetGroupTarget(BaseAction action, List<Combatant> targets);
	}
}
