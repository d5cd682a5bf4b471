// Stand-in for the base framework (VeldaRia.Makinom): the handler component. Its Tick and GUITick
// events fire each frame and GUI pass, its scene events when a scene is loaded.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The framework's handler component, the game object that runs the frame events.
	/// </summary>
	public class MakiHandler : MonoBehaviour
	{
		/// <summary>
		/// Fired every frame.
		/// </summary>
		public event Notify Tick;

		/// <summary>
		/// Fired every GUI pass.
		/// </summary>
		public event Notify GUITick;

		/// <summary>
		/// Fired when a scene has been loaded.
		/// </summary>
		public event Notify SceneLoaded;

		/// <summary>
		/// Fired with the scene's name when a scene has been loaded.
		/// </summary>
		public event System.Action<string> SceneNameLoaded;

		/// <summary>
		/// Keeps the handler over scene loads and listens to the loaded scenes.
		/// </summary>
		protected virtual void Awake()
		{
			UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
			SceneManager.sceneLoaded += this.UnitySceneLoaded;
		}

		/// <summary>
		/// Stops listening to the loaded scenes.
		/// </summary>
		protected virtual void OnDestroy()
		{
			SceneManager.sceneLoaded -= this.UnitySceneLoaded;
		}

		private void UnitySceneLoaded(Scene scene, LoadSceneMode mode)
		{
			this.FireSceneLoaded(scene.name);
		}

		/// <summary>
		/// Runs the framework's frame: the control handlers, the interaction key, then the Tick event.
		/// </summary>
		protected virtual void Update()
		{
			this.FireTick();
		}

		/// <summary>
		/// Runs the GUI pass: fires the GUITick event.
		/// </summary>
		protected virtual void OnGUI()
		{
			this.FireGUITick();
		}

		/// <summary>
		/// Host-side: runs one frame of the framework (EngineHost.Frame calls it through Update).
		/// </summary>
		public virtual void FireTick()
		{
			Maki.Game.UpdateGameTime();
			Maki.Control.Tick();
			Maki.Game.Interactions.Tick();
			if(this.Tick != null)
			{
				this.Tick();
			}
		}

		/// <summary>
		/// Host-side: runs one GUI pass of the framework (EngineHost.GUI calls it through OnGUI).
		/// </summary>
		public virtual void FireGUITick()
		{
			if(this.GUITick != null)
			{
				this.GUITick();
			}
		}

		/// <summary>
		/// Host-side: tells the framework that a scene was loaded, fires SceneLoaded and SceneNameLoaded
		/// (SceneManager.LoadScene calls it through sceneLoaded).
		/// </summary>
		public virtual void FireSceneLoaded(string sceneName)
		{
			Maki.Control.ChangingScene = false;
			if(this.SceneLoaded != null)
			{
				this.SceneLoaded();
			}
			if(this.SceneNameLoaded != null)
			{
				this.SceneNameLoaded(sceneName);
			}
		}
	}
}
