using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Schematics
{
	/// <summary>
	/// Base class for decision nodes that check the states of a quest.
	/// Used for quick node replacement.
	/// </summary>
	public class CheckQuestStatusNextNode : CheckQuestStatus
	{
		/// <summary>
		/// The next id in the sequence.
		/// </summary>
		[EditorHide]
		public int next = -1;
	}
}
