using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Description:
    /// Interface for event classes that show the combatant selection.
    /// </summary>
	public interface ICallCombatantSelection
	{
        /// <summary>
        /// Called by an event class to open the combatant selection from the given menu part.
        /// </summary>
        void CallCombatantSelection(BaseMenuPart parent, bool useAction);
    }
}
