namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Interface for shortcuts with a target range (single, group or no target),
	/// e.g. abilities and items.
	/// </summary>
	public interface ITargetRange
	{
		/// <summary>
		/// Checks if the shortcut targets nothing.
		/// </summary>
		/// <returns><c>true</c> if no target.</returns>
		bool IsNoneTarget();

		/// <summary>
		/// Checks if the shortcut targets a single combatant.
		/// </summary>
		/// <returns><c>true</c> if a single target.</returns>
		bool IsSingleTarget();

		/// <summary>
		/// Checks if the shortcut targets a whole group.
		/// </summary>
		/// <returns><c>true</c> if a group target.</returns>
		bool IsGroupTarget();
	}
}
