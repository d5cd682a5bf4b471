namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Interface for components on target raycast cursor prefabs: they are notified when the
	/// target selection starts and stops.
	/// </summary>
	public interface ITargetRaycastCursorPrefab
	{
		/// <summary>
		/// The target selection started.
		/// </summary>
		/// <param name="user">The combatant selecting a target.</param>
		/// <param name="action">The action the target is selected for.</param>
		void StartSelection(Combatant user, BaseAction action);

		/// <summary>
		/// The target selection stopped.
		/// </summary>
		void StopSelection();
	}
}
