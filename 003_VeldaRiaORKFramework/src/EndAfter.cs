namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// End after.
	/// </summary>
	public enum EndAfter
	{
	    /// <summary>
	    /// None.
	    /// </summary>
	    None,
	    /// <summary>
	    /// Turn.
	    /// </summary>
	    Turn,
		/// <summary>
		/// Time.
		/// </summary>
	    Time
	}
}
