// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	/// <summary>A scene: a name and an index; game objects know the scene they were made in.</summary>
	public struct Scene : IEquatable<Scene>
	{
		internal int id;

		internal string sceneName;

		internal int index;

		public int handle
		{
			get { return this.id; }
		}

		public string name
		{
			get { return this.sceneName; }
			set { this.sceneName = value; }
		}

		public string path
		{
			get { return this.sceneName != null ? "Assets/Scenes/" + this.sceneName + ".unity" : ""; }
		}

		/// <summary>The game objects of this scene without a parent.</summary>
		public GameObject[] GetRootGameObjects()
		{
			int me = this.id;
			return GameObject.All.FindAll(go => go.scene.id == me && go.transform.parent == null).ToArray();
		}

		public void GetRootGameObjects(List<GameObject> rootGameObjects)
		{
			rootGameObjects.Clear();
			rootGameObjects.AddRange(this.GetRootGameObjects());
		}

		public static bool operator ==(Scene a, Scene b) { return a.id == b.id; }

		public static bool operator !=(Scene a, Scene b) { return a.id != b.id; }

		public bool Equals(Scene other) { return this.id == other.id; }

		public override bool Equals(object other) { return other is Scene s && s.id == this.id; }

		public override int GetHashCode() { return this.id; }
	}

	/// <summary>How a scene is loaded.</summary>
	public enum LoadSceneMode
	{
		Single = 0, Additive = 1
	}

	/// <summary>Scene load options.</summary>
	public struct LoadSceneParameters
	{
		public LoadSceneParameters(LoadSceneMode mode)
		{
			this.loadSceneMode = mode;
		}

		public LoadSceneMode loadSceneMode { get; set; }
	}

	/// <summary>Loads scenes: a load makes a new, empty scene (Single destroys the game objects not kept with DontDestroyOnLoad) and fires sceneLoaded.</summary>
	public static class SceneManager
	{
		private static int nextId = 2;

		internal static List<Scene> loaded = new List<Scene> { new Scene { id = 1, sceneName = "Main", index = 0 } };

		private static Scene active = loaded[0];

		/// <summary>The scene names by build index (the host may add names).</summary>
		public static List<string> buildScenes = new List<string> { "Main" };

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static event Action<Scene> sceneUnloaded;

		public static event Action<Scene, Scene> activeSceneChanged;

		public static int sceneCount
		{
			get { return loaded.Count; }
		}

		public static Scene GetActiveScene()
		{
			return active;
		}

		public static Scene GetSceneAt(int index)
		{
			return loaded[index];
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			LoadScene(sceneBuildIndex >= 0 && sceneBuildIndex < buildScenes.Count ? buildScenes[sceneBuildIndex] : "Scene" + sceneBuildIndex, mode);
		}

		/// <summary>Loads a scene now and fires sceneLoaded.</summary>
		public static Scene LoadScene(string sceneName, LoadSceneParameters parameters)
		{
			LoadScene(sceneName, parameters.loadSceneMode);
			return active;
		}

		/// <summary>Loads a scene now and fires sceneLoaded.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			int index = buildScenes.IndexOf(sceneName);
			if(index < 0)
			{
				buildScenes.Add(sceneName);
				index = buildScenes.Count - 1;
			}
			Scene scene = new Scene { id = nextId++, sceneName = sceneName, index = index };
			if(mode == LoadSceneMode.Single)
			{
				foreach(Scene old in loaded.ToArray())
				{
					foreach(GameObject go in old.GetRootGameObjects())
					{
						if(go.keepOnLoad)
						{
							continue;
						}
						Object.DestroyImmediate(go);
					}
					loaded.Remove(old);
					if(sceneUnloaded != null)
					{
						sceneUnloaded(old);
					}
				}
			}
			loaded.Add(scene);
			Time.timeSinceLevelLoad = 0;
			if(mode == LoadSceneMode.Single)
			{
				Scene old = active;
				active = scene;
				if(activeSceneChanged != null)
				{
					activeSceneChanged(old, scene);
				}
			}
			if(sceneLoaded != null)
			{
				sceneLoaded(scene, mode);
			}
		}
	}
}
