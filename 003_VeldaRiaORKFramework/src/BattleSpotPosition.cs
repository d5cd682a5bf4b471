using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle spot position data.
	/// </summary>
	public class BattleSpotPosition : BaseData
	{
		/// <summary>
		/// The position of the spot in local space of the arena.
		/// </summary>
		[EditorHelp("Spot Position", "The position of the spot in local space of the battle arena.")]
		public Vector3 spot = Vector3.zero;

		/// <summary>
		/// Ignore the battle's lossy scale when placing the battle spots.
		/// </summary>
		[EditorHelp("Ignore Scale", "Ignore the battle game object's scale when placing the battle spots.\nIf disabled, the position of the battle spot is influenced by the scale of the battle (and it's parent game objects).")]
		public bool ignoreScale = false;

		/// <summary>
		/// Add random value to the spot position.
		/// </summary>
		[EditorHelp("Add Random", "Add a random offset to the position of this spot.")]
		public bool addRandom = false;
		/// <summary>
		/// Random offset.
		/// </summary>
		[EditorTitleLabel("Random Offset")]
		[EditorCondition("addRandom", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public RandomVector3 random;

		/// <summary>
		/// Set the rotation of the battle spot.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Set Rotation", "Set the rotation of this spot.")]
		[EditorTitleLabel("Rotation Settings")]
		public bool setRotation = false;
		/// <summary>
		/// Rotate to the center of the battle arena.
		/// </summary>
		[EditorCondition("setRotation", true)]
		[EditorHelp("Rotate To Center", "Rotate to the battle arena's center (i.e. the position of the 'Battle' component's game object).")]
		public bool rotateToCenter = false;
		/// <summary>
		/// Rotate to center - ignore height.
		/// </summary>
		[EditorIndent]
		[EditorCondition("rotateToCenter", true)]
		[EditorHelp("Ignore Height", "Ignore height differences between the battle spot and the battle arena.")]
		public bool rotateToCenterIgnoreHeight = true;
		/// <summary>
		/// The spot rotation.
		/// </summary>
		[EditorElseCondition]
		[EditorHelp("Rotation", "The rotation of this spot.")]
		[EditorEndCondition(2)]
		public Vector3 rotation = Vector3.zero;

		/// <summary>
		/// Set the scale of the battle spot.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Set Scale", "Set the local scale of this spot.")]
		[EditorTitleLabel("Scale Settings")]
		public bool setScale = false;
		/// <summary>
		/// The spot scale.
		/// </summary>
		[EditorCondition("setScale", true)]
		[EditorHelp("Scale", "The local scale of this spot.")]
		[EditorEndCondition]
		public Vector3 scale = Vector3.one;

		/// <summary>
		/// Sets the spot to the given local position and rotation in the given parent.
		/// </summary>
		public void SetSpot(Transform arenaTransform, Transform spotTransform)
		{
			// default position
			var pos = this.spot;
			// add random offset
			if (this.addRandom)
			{
				// The offset is added in the arena's local space before conversion, so it is
				// rotated with the arena and, unless scale is ignored, scaled with it too.
				pos += this.random.GetValue();
			}
			// ignore battle arena scale
			if (this.ignoreScale)
			{
				// Converts to world space without the arena's scale, so the spot distance stays as
				// entered whatever the arena or its parents are scaled to.
				pos = TransformHelper.TransformPointUnscaled(arenaTransform, pos);
			}
			else
			{
				// The arena's position, rotation and lossy scale all apply. For example, spot (2,
				// 0, 0) in an arena at the origin with scale 2 lands at world (4, 0, 0).
				pos = arenaTransform.TransformPoint(pos);
			}
			// rotation
			if (this.setRotation)
			{
				if (this.rotateToCenter)
				{
					// The position must be assigned first, because the look-at below reads it back
					// from the transform.
					spotTransform.position = pos;
					if (this.rotateToCenterIgnoreHeight)
					{
						pos = spotTransform.position;
						// The height axis is z on an XY horizontal plane and y otherwise. Matching
						// it to the arena makes the facing purely horizontal. For example, spot
						// (3, 5, 0) facing an arena at the origin looks from (3, 0, 0).
						if (HorizontalPlaneType.XY == Maki.GameSettings.horizontalPlane)
						{
							pos.z = arenaTransform.position.z;
						}
						else
						{
							pos.y = arenaTransform.position.y;
						}
						// Only the rotation uses the flattened point. The spot keeps its real
						// height.
						spotTransform.rotation = VectorHelper.LookAt(pos, arenaTransform.position);
					}
					else
					{
						spotTransform.rotation = VectorHelper.LookAt(spotTransform.position, arenaTransform.position);
					}
				}
				else
				{
					// apply spot rotation
					spotTransform.SetPositionAndRotation(pos, arenaTransform.rotation * Quaternion.Euler(this.rotation));
				}
			}
			else
			{
				// only set position
				spotTransform.position = pos;
			}
			// and scale
			if (this.setScale)
			{
				// Scale is applied in every rotation branch and is local, so the spot's parent
				// still affects the final size.
				spotTransform.localScale = this.scale;
			}
		}
	}
}
