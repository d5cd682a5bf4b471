using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The transition of a camera control to a new target: the camera moves to the new target
	/// over a time instead of switching at once.
	/// </summary>
	public class CameraControlTargetTransition : BaseData
	{
		[EditorHelp("Use Transition", "The camera moves to the new target over time.\nIf disabled, the camera switches to the new target at once.", "")]
		public bool useTransition = true;

		[EditorHelp("Time (s)", "The time in seconds the transition takes.", "")]
		[EditorCondition("useTransition", true)]
		[EditorEndCondition]
		[EditorLimit(0.0f, false)]
		public float time = 0.5f;

		/// <summary>
		/// Creates a new transition.
		/// </summary>
		public CameraControlTargetTransition()
		{
		}

		/// <summary>
		/// The time the transition takes (0 for none).
		/// </summary>
		public float Duration
		{
			get { return this.useTransition ? this.time : 0; }
		}
	}
}
