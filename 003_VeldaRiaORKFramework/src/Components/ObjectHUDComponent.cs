using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// Shows 'Object' type HUDs on its game object while their conditions hold: the HUD selections are
	/// registered while the component is enabled, ticked each frame and removed when it is destroyed.
	/// </summary>
	public class ObjectHUDComponent : MonoBehaviour
	{
		/// <summary>
		/// The 'Object' HUDs shown on the game object.
		/// </summary>
		[EditorArray("Add Object HUD", "Adds an 'Object' HUD that is shown on the game object.", "",
			"Remove", "Removes the 'Object' HUD.", "", isCopy = true, isMove = true)]
		public ObjectHUDSelection[] hud = new ObjectHUDSelection[0];

		/// <summary>
		/// The call of the HUDs' conditions (the game object).
		/// </summary>
		protected DataCall call;

		/// <summary>
		/// The variable handlers the conditions registered with.
		/// </summary>
		protected List<VariableHandler> unregisterHandlers;

		/// <summary>
		/// Registers the HUDs' conditions.
		/// </summary>
		protected virtual void OnEnable()
		{
			this.call = new DataCall(this.gameObject);
			for (int i = 0; i < this.hud.Length; i++)
			{
				this.hud[i].Register(this.call, ref this.unregisterHandlers);
			}
		}

		/// <summary>
		/// Ticks the HUDs: each is shown while its condition holds.
		/// </summary>
		protected virtual void Update()
		{
			for (int i = 0; i < this.hud.Length; i++)
			{
				this.hud[i].Tick(this.call, this.gameObject);
			}
		}

		/// <summary>
		/// Unregisters the HUDs' conditions.
		/// </summary>
		protected virtual void OnDisable()
		{
			for (int i = 0; i < this.hud.Length; i++)
			{
				this.hud[i].Unregister(this.call, this.unregisterHandlers);
			}
			Maki.Pooling.VariableHandlerLists.Add(this.unregisterHandlers);
			this.unregisterHandlers = null;
		}

		/// <summary>
		/// Removes the HUDs.
		/// </summary>
		protected virtual void OnDestroy()
		{
			for (int i = 0; i < this.hud.Length; i++)
			{
				this.hud[i].Remove();
			}
		}
	}
}
