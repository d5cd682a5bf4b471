// Stand-in for Feel (MoreMountains.Feedbacks): a feedback player that keeps what it was asked to play; shows and plays nothing.
using UnityEngine;

namespace MoreMountains.Feedbacks
{
	/// <summary>Plays a list of feedbacks (camera shakes, flashes...): here it records each play (position, intensity, count).</summary>
	public class MMF_Player : MonoBehaviour
	{
		/// <summary>How many times the feedbacks were played.</summary>
		public int PlayCount { get; private set; }

		/// <summary>The position of the last play.</summary>
		public Vector3 LastPlayPosition { get; private set; }

		/// <summary>The intensity of the last play.</summary>
		public float LastPlayIntensity { get; private set; }

		/// <summary>Plays the feedbacks at a position with an intensity.</summary>
		public void PlayFeedbacks(Vector3 position, float feedbacksIntensity = 1f)
		{
			this.PlayCount++;
			this.LastPlayPosition = position;
			this.LastPlayIntensity = feedbacksIntensity;
		}
	}
}
