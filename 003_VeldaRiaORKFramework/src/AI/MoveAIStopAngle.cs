using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.AI
{
	/// <summary>
	/// The stop angle of a move AI: the angle to the target (e.g. behind it) the combatant stops
	/// at when moving into range.
	/// </summary>
	/// <typeparam name="T">The object selection type of the call.</typeparam>
	public class MoveAIStopAngle<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorHelp("Angle", "The angle to the target's forward direction (e.g. 180 for behind the target).", "")]
		public FloatValue<T> angle = new FloatValue<T>();

		/// <summary>
		/// Creates a new stop angle.
		/// </summary>
		public MoveAIStopAngle()
		{
		}

		/// <summary>
		/// Gets the stop angle.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <returns>The angle.</returns>
		public virtual float? ToStopAngle(IDataCall call)
		{
			return this.angle.GetValue(call);
		}

		/// <summary>
		/// Returns the angle.
		/// </summary>
		public override string ToString()
		{
			return this.angle.ToString();
		}
	}
}
