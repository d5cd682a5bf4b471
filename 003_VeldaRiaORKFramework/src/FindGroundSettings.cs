using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Find ground settings.
	/// </summary>
	public class FindGroundSettings : BaseData
	{
		///////////////////
		// config
		///////////////////
		
		/// <summary>
		/// The on ground check type.
		/// </summary>
		[EditorHelp("On Ground Check", "Define how to check if the combatant is on the ground:\n" +
			"- None: No check, combatant is always on ground.\n" +
			"- Character Controller: Use the 'Is Grounded' property of a 'Character Controller' component. Please note that " +
			"this is only set if the character controller is actually used to move the game object. Will not checked if a 'NavMesh Agent' component is attached.\n" +
			"- Raycast: Use a raycast.", "")]
		public FindGroundType type = FindGroundType.None;
		
		/// <summary>
		/// The distance.
		/// </summary>
		[EditorHelp("Distance", "The distance the raycast will use.\n" +
		            "If nothing is hit within this distance, the combatant is in the air.", "")]
		[EditorCondition("type", FindGroundType.Raycast)]
		public float rayDistance = 0.1f;
		
		/// <summary>
		/// The ray layer mask.
		/// </summary>
		[EditorHelp("Layer Mask", "Select the layer the raycast will use.\n" +
		            "Only objects on this layer can be hit by the raycast.", "")]
		public LayerMask rayLayerMask = -1;
		
		/// <summary>
		/// The ray child object.
		/// </summary>
		[EditorHelp("Child Object", "Use the position of a child object of the combatant.", "")]
		[EditorSeparator()]
		public ChildObjectSettings rayChildObject = new ChildObjectSettings();
		
		/// <summary>
		/// The offset.
		/// </summary>
		[EditorHelp("Origin Offset", "The offset will be added to the origin position of the raycast.", "")]
		public Vector3 rayOffset = Vector3.zero;
		
		/// <summary>
		/// The ray offset is in local space.
		/// </summary>
		[EditorHelp("Local Space", "The direction is in local space of the combatant, otherwise in world space.", "")]
		[EditorIndent()]
		public bool rayOffsetLocalSpace = false;

		/// <summary>
		/// The direction.
		/// </summary>
		[EditorHelp("Direction", "The direction the raycast will be sent to.\nE.g. X=0, Y=-1, Z=0 will send the raycast downward (3D)", "")]
		[EditorSeparator()]
		public Vector3 rayDirection = Vector3.down;
		
		/// <summary>
		/// The ray direction is in local space.
		/// </summary>
		[EditorHelp("Local Space", "The direction is in local space of the combatant, otherwise in world space.", "")]
		[EditorIndent()]
		[EditorEndCondition()]
		public bool rayDirectionLocalSpace = false;
		
		///////////////////
		// constructor
		///////////////////
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.FindGroundSettings"/> class.
		/// </summary>
		public FindGroundSettings()
		{
		}
		
		///////////////////
		// public
		///////////////////
		
		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Upgrades older data that stored only a child name into the child object settings;
			// must run after base.SetData so the loaded data is available.
			this.rayChildObject.Upgrade(data, "rayChildName");
		}
		
		/// <summary>
		/// Raycast the specified transform.
		/// </summary>
		/// <param name="transform">Transform.</param>
		public bool Raycast(Transform transform)
		{
			RaycastOutput output;
			// The ray starts at the child object's position plus the offset; with local space, the
			// offset is rotated into the combatant's orientation.
			if (RaycastHelper.Raycast(this.rayChildObject.GetChild(transform).position + 
			    (this.rayOffsetLocalSpace ? transform.TransformDirection(this.rayOffset) : this.rayOffset), 
				this.rayDirectionLocalSpace ? transform.TransformDirection(this.rayDirection) : this.rayDirection,
				out output, this.rayDistance, this.rayLayerMask))
			{
				// Any hit within rayDistance on rayLayerMask counts as ground; nothing hit means
				// the combatant is in the air.
				return true;
			}
			return false;
		}
	}
}
