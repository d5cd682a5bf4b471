namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Interface for shortcuts with a reuse time (e.g. abilities and items).
	/// </summary>
	public interface IReuseTime
	{
		/// <summary>
		/// Gets the reuse time settings used for the user.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns>The reuse time settings, or null.</returns>
		ReuseTime GetReuseTimeSetting(Combatant user);

		/// <summary>
		/// Gets the remaining reuse time of the user as text.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="decimals">The decimals.</param>
		/// <returns>The text.</returns>
		string GetReuseTimeText(Combatant user, int decimals);

		/// <summary>
		/// Checks if the reuse time currently blocks the user from using the shortcut.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns><c>true</c> if the use is blocked.</returns>
		bool IsReuseBlocked(Combatant user);

		/// <summary>
		/// Formats a reuse time.
		/// </summary>
		/// <param name="seconds">The time in seconds.</param>
		/// <returns>The formatted time.</returns>
		string GetReuseTimeFormatted(float seconds);

		/// <summary>
		/// Gets the remaining reuse time of the user.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns>The remaining reuse time.</returns>
		float GetReuseTime(Combatant user);

		/// <summary>
		/// Gets the full reuse time of the user.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns>The full reuse time.</returns>
		float GetMaxReuseTime(Combatant user);
	}
}
