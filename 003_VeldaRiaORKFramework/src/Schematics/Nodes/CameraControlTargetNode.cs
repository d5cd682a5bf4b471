namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	/// <summary>
	/// Camera control target node.
	/// </summary>
	[EditorHelp("Camera Control Target", "Changes the camera control target to a selected object.\n" +
		"The camera control must descent from the 'BaseCameraControl' class (like all built-in camera controls).")]
	[NodeInfo(new string[2] { "Game Object/Camera", "Input" })]
	public class CameraControlTargetNode : BaseSchematicNode
	{

		/// <summary>
		/// Target type used.
		/// </summary>
		public enum TargetType
		{
			/// <summary>
			/// Defined game object is used.
			/// </summary>
			GameObject,

			/// <summary>
			/// Resets to the current target.
			/// </summary>
			ResetCurrent,

			/// <summary>
			/// Resets the current target to the player's combatant.
			/// </summary>
			ResetToPlayer
		}


		/// <summary>
		/// Target type.
		/// </summary>
		[EditorHelp("Target Type", "Select the target that will be used:\n" +
			"- Game Object: A defined game object.\n" +
			"- Reset Current: Reset to the current target (transitions back to it).\n" +
			"- Reset To Player: Resets to the player combatant.")]
		public TargetType type = TargetType.GameObject;

		/// <summary>
		/// Target game object.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Target Object")]
		[EditorCondition("type", TargetType.GameObject)]
		[EditorEndCondition]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();

		/// <summary>
		/// Use a special control target transition.
		/// </summary>
		[EditorHelp("Own Transition", "Use a custom camera control transition when changing the camera control target.\n" +
			"If disabled, the default transition defined in 'Base/Control > Game Controls' will be used.")]
		[EditorFoldout("Control Target Transition", "You can optionally use a transition when changing the camera control target.")]
		public bool ownControlTargetTransition = false;

		/// <summary>
		/// The own control target transition.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownControlTargetTransition", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public CameraControlTargetTransition controlTargetTransition;


		/// <summary>
		/// Initializes a new instance of the <see cref="CameraControlTargetNode"/> class.
		/// </summary>
		public CameraControlTargetNode()
			: base()
		{
			
		}

		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			if (this.type == TargetType.GameObject)
			{
				// Only the first non-null object becomes the target; the rest are ignored.
				var objs = this.onObject.GetObjects(schematic);
				for (int i = 0; i < objs.Count; i++)
				{
					if (objs[i] != null)
					{
						// A null transition means the default transition from the game controls
						// settings.
						ORK.Control.SetCameraControlTarget(objs[i],
							this.ownControlTargetTransition ? this.controlTargetTransition : null);

						// Stops after one object so the target is set only once.
						break;
					}
				}
			}
			else if (TargetType.ResetCurrent == this.type)
			{
				ORK.Control.ResetCameraControlTarget(
					this.ownControlTargetTransition ? this.controlTargetTransition : null);
			}
			else if (TargetType.ResetToPlayer == this.type)
			{
				// Passing null as target makes this the reset to the player.
				ORK.Control.SetCameraControlTarget(null,
					this.ownControlTargetTransition ? this.controlTargetTransition : null);
			}

			// Continues right away; the transition may still be running, which In Camera
			// Transition can check.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// The object selection is only shown for the Game Object type.
			return this.type == TargetType.GameObject ? this.onObject.ToString() : this.type.ToString();
		}
	}
}
