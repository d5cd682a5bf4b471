namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Combatant save option.
	/// </summary>
	public enum CombatantSaveOption
	{
		/// <summary>
		/// None.
		/// </summary>
    	None,
		/// <summary>
		/// Current.
		/// </summary>
    	Current,
	    /// <summary>
	    /// All.
	    /// </summary>
	    All
	}
}
