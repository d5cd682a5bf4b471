namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Interface of content whose variables are set up by its settings (e.g. an item's or
	/// equipment's level variables), and can be set up again.
	/// </summary>
	public interface IVariableInit
	{
		/// <summary>
		/// Initializes the variables of the content.
		/// </summary>
		/// <param name="combatant">The combatant used for the variable changes, or <c>null</c>.</param>
		void InitVariables(Combatant combatant);
	}
}
