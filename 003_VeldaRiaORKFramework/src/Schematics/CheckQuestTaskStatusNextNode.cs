using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Schematics
{
	/// <summary>
	/// Base class for decision nodes that check the states of a quest task.
	/// Used for quick node replacement.
	/// </summary>
	public class CheckQuestTaskStatusNextNode : CheckQuestTaskStatus
	{
		/// <summary>
		/// The next id in the sequence.
		/// </summary>
		[EditorHide]
		public int next = -1;
	}
}
