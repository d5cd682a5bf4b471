// Stand-in for the base framework (VeldaRia.Makinom): data that shows a summary on its editor foldout.

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Gives the summary text shown on a data's foldout.
	/// </summary>
	public interface IFoldoutInfo
	{
		/// <summary>
		/// Returns the foldout summary.
		/// </summary>
		string GetFoldoutInfo();
	}
}
