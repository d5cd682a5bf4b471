namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// User defined delegate to get the name of an entry.
	/// </summary>
	/// <param name="index">The index of the entry.</param>
	public delegate string GetName(int index);
}
