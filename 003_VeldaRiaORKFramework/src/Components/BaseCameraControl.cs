using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// The base of camera controls following a target: the target can be changed with a
	/// transition (the followed position moves from the old to the new target over time).
	/// </summary>
	public abstract class BaseCameraControl : MonoBehaviour
	{
		/// <summary>
		/// The target followed by the camera.
		/// </summary>
		protected GameObject cameraTarget;

		/// <summary>
		/// The target set when the camera control started (e.g. the player).
		/// </summary>
		protected GameObject originalTarget;

		/// <summary>
		/// The position the transition started at.
		/// </summary>
		protected Vector3 transitionStart;

		/// <summary>
		/// The time the transition takes.
		/// </summary>
		protected float transitionTime = 0;

		/// <summary>
		/// The time passed since the transition started.
		/// </summary>
		protected float transitionTimer = 0;

		/// <summary>
		/// The target followed by the camera.
		/// </summary>
		public GameObject CameraTarget
		{
			get { return this.cameraTarget; }
			set
			{
				if (this.originalTarget == null)
				{
					this.originalTarget = value;
				}
				this.cameraTarget = value;
			}
		}

		/// <summary>
		/// The camera moves between targets.
		/// </summary>
		public bool IsCameraTargetTransition
		{
			get { return this.transitionTimer < this.transitionTime; }
		}

		/// <summary>
		/// The position the camera follows (moving between targets during a transition).
		/// </summary>
		public Vector3 TargetPosition
		{
			get
			{
				Vector3 position = this.cameraTarget != null ? this.cameraTarget.transform.position : this.transform.position;
				if (this.IsCameraTargetTransition)
				{
					return Vector3.Lerp(this.transitionStart, position, this.transitionTimer / this.transitionTime);
				}
				return position;
			}
		}

		/// <summary>
		/// Changes the target followed by the camera.
		/// </summary>
		/// <param name="target">The new target.</param>
		/// <param name="transition">The transition, null to switch at once.</param>
		public virtual void SetCameraControlTarget(GameObject target, CameraControlTargetTransition transition)
		{
			this.transitionStart = this.TargetPosition;
			this.transitionTime = transition != null ? transition.Duration : 0;
			this.transitionTimer = 0;
			this.CameraTarget = target;
		}

		/// <summary>
		/// Returns to the original target.
		/// </summary>
		/// <param name="transition">The transition, null to switch at once.</param>
		public virtual void ResetCurrentCameraTarget(CameraControlTargetTransition transition)
		{
			this.SetCameraControlTarget(this.originalTarget, transition);
		}

		/// <summary>
		/// Advances the transition.
		/// </summary>
		protected virtual void LateUpdate()
		{
			if (this.IsCameraTargetTransition)
			{
				this.transitionTimer += Time.deltaTime;
			}
		}
	}
}
