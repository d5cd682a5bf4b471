namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Description:
    /// Interface for event classes that show the combatant selection.
    /// </summary>
	public interface ICallCombatantSelection
	{
        /// <summary>
        /// Called by an event class to open the combatant selection from the given origin (e.g. a menu part).
        /// </summary>
        void CallCombatantSelection(ICombatantSelectionOrigin parent, bool useAction);
    }
}
