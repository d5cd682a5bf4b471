namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Interface for components that are damaged by actions (e.g. a combatant's hit zones).
	/// </summary>
	public interface IDamageZone
	{
		/// <summary>
		/// Damages the zone with an action.
		/// </summary>
		/// <param name="action">The action.</param>
		void Damage(BaseAction action);
	}
}
