namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	/// <summary>
	/// In camera transition node.
	/// </summary>
	[EditorHelp("In Camera Transition", "Checks if the camera control is currently in transition " +
		"(between targets).\nIf the camera control is in transition, 'In Transition' will be executed, otherwise 'Not In Transition'.")]
	[NodeInfo("Game Object/Camera")]
	public class InCameraTransitionNode : BaseSchematicCheckNode
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="InCameraTransitionNode"/> class.
		/// </summary>
		public InCameraTransitionNode()
			: base()
		{
			
		}

		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// 'In Transition' uses next and 'Not In Transition' uses nextFail.
			if (ORK.Control.IsCameraTargetTransition())
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Gets the name of the next.
		/// </summary>
		/// <returns>The next name.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "In Transition";
			}

			// Output 1 is the check base's fail output, renamed here.
			if (index == 1)
			{
				return "Not In Transition";
			}

			return "";
		}
	}
}
