using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A move detection: the user detects a target within its detection range and its field of view
	/// (the angle around the user's forward direction).
	/// </summary>
	public class MoveDetection : BaseData
	{
		[EditorHelp("Detection Range", "The distance the target is detected in.", "")]
		public RangeValue range = new RangeValue(10);

		[EditorHelp("Detection Angle", "The field of view (in degrees) around the user's forward direction the target is detected in.\n" +
			"360 detects targets all around the user.", "")]
		[EditorLimit(0.0f, 360.0f)]
		public float angle = 360;

		/// <summary>
		/// Creates a new move detection.
		/// </summary>
		public MoveDetection()
		{
		}

		/// <summary>
		/// Checks if the user detects the target.
		/// </summary>
		/// <param name="user">The user combatant.</param>
		/// <param name="target">The target combatant.</param>
		/// <returns><c>true</c> if the target is detected.</returns>
		public virtual bool DetectedCombatant(Combatant user, Combatant target)
		{
			if (user == null || target == null || user.GameObject == null || target.GameObject == null)
			{
				return false;
			}
			Vector3 direction = target.GameObject.transform.position - user.GameObject.transform.position;
			if (!this.range.IsInfinity && direction.magnitude > this.range.GetValue())
			{
				return false;
			}
			return this.angle >= 360 || direction == Vector3.zero ||
				Vector3.Angle(user.GameObject.transform.forward, direction) <= this.angle / 2;
		}
	}
}
