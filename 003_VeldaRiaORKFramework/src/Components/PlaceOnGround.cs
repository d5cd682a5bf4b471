using System;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Places its game object on the ground below it when enabled (e.g. dropped items or spawned prefabs).
	/// Prefab views disable it, since their prefabs aren't placed in the scene.
	/// </summary>
	public class PlaceOnGround : MonoBehaviour
	{
		/// <summary>
		/// The distance above the object the ground is searched from.
		/// </summary>
		public float startHeight = 1;

		/// <summary>
		/// The maximum distance the ground is searched down.
		/// </summary>
		public float distance = 100;

		/// <summary>
		/// The offset added to the ground position.
		/// </summary>
		public Vector3 offset = Vector3.zero;

		/// <summary>
		/// Places the game object on the ground.
		/// </summary>
		protected virtual void Start()
		{
			this.Place();
		}

		/// <summary>
		/// Places the game object on the ground below it (if there is ground).
		/// </summary>
		public virtual void Place()
		{
			RaycastHit hit;
			if (Physics.Raycast(this.transform.position + Vector3.up * this.startHeight, Vector3.down, out hit, this.distance + this.startHeight))
			{
				this.transform.position = hit.point + this.offset;
			}
		}
	}
}
