// Stand-in for the base framework (VeldaRia.Makinom): Maki, the static access to the framework's
// handler component, its project data and its handlers (Maki.Game, Maki.UI, Maki.Control, ...).
// The handlers are nested static classes, so a file can import one with `using static`.
using System.Collections;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The static access to the base framework.
	/// </summary>
	public static partial class Maki
	{
		private static MakiHandler handler;

		private static MakiDataHandler data = new MakiDataHandler();

		/// <summary>
		/// The handler component of the framework, created on first use on its own game object.
		/// </summary>
		public static MakiHandler Handler
		{
			get
			{
				if(Maki.handler == null)
				{
					GameObject gameObject = new GameObject("Maki");
					Maki.handler = gameObject.AddComponent<MakiHandler>();
				}
				return Maki.handler;
			}
		}

		/// <summary>
		/// The running instance, its events fire when the host runs a frame or loads a scene.
		/// </summary>
		public static MakiHandler Instance
		{
			get { return Maki.Handler; }
		}

		/// <summary>
		/// The project data: the host sets Maki.Data.ProjectAsset before the core starts.
		/// </summary>
		public static MakiDataHandler Data
		{
			get { return Maki.data; }
		}

		/// <summary>
		/// Starts a coroutine on the handler component.
		/// </summary>
		public static Coroutine StartCoroutine(IEnumerator routine)
		{
			return Maki.Handler.StartCoroutine(routine);
		}
	}

	/// <summary>
	/// Holds the project data the framework runs with.
	/// </summary>
	public class MakiDataHandler
	{
		private MakinomProjectAsset projectAsset;

		/// <summary>
		/// The project asset (host-side: set by the host before the core is initialized); the
		/// project's input keys and HUDs are taken from it.
		/// </summary>
		public MakinomProjectAsset ProjectAsset
		{
			get { return this.projectAsset; }
			set
			{
				this.projectAsset = value;
				Maki.InputKeys.Load(value);
				Maki.HUDs.Load(value);
			}
		}
	}
}
