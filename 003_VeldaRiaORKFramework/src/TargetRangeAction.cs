using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The base of actions that use a target range (single, group or none) of a shortcut,
	/// e.g. abilities and items.
	/// </summary>
	/// <seealso cref="BaseAction"/>
	public abstract class TargetRangeAction : BaseAction
	{
		/// <summary>
		/// The shortcut defining the target range.
		/// </summary>
		protected ITargetRange targetRange;

		/// <summary>
		/// Initializes a new instance of the <see cref="TargetRangeAction"/> class.
		/// </summary>
		public TargetRangeAction()
		{
		}

		/// <summary>
		/// Sets the shortcut defining the target range.
		/// </summary>
		/// <param name="range">The target range shortcut.</param>
		protected virtual void SetTargetRange(ITargetRange range)
		{
			this.targetRange = range;
		}

		/// <summary>
		/// Checks if the action targets a whole group.
		/// </summary>
		/// <returns><c>true</c> if a group target.</returns>
		public virtual bool IsGroupTarget()
		{
			return this.targetRange != null && this.targetRange.IsGroupTarget();
		}

		/// <summary>
		/// Checks if the action targets nothing.
		/// </summary>
		/// <returns><c>true</c> if it has no targets.</returns>
		public override bool TargetNone()
		{
			return this.targetRange == null || this.targetRange.IsNoneTarget();
		}
	}
}
