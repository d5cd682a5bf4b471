// Stand-in for the base framework (VeldaRia.Makinom): game object settings and scene objects:
// child objects, grids, scene targets and the scene changer, points of interest, navigation
// markers, local space offsets, raycasts and the component bases of the framework.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Uses a child object (found by name or path) instead of the game object.
	/// </summary>
	public class ChildObjectSettings : BaseData
	{
		/// <summary>
		/// The name or path of the child object, empty for the game object itself.
		/// </summary>
		public string childName = "";

		public ChildObjectSettings()
		{
		}

		/// <summary>
		/// True when a child object is used.
		/// </summary>
		public bool UseChild
		{
			get { return !string.IsNullOrEmpty(this.childName); }
		}

		/// <summary>
		/// The child object of a game object, or the game object when it has no such child.
		/// </summary>
		public GameObject GetChild(GameObject gameObject)
		{
			if(gameObject != null && this.UseChild)
			{
				Transform child = gameObject.transform.Find(this.childName);
				if(child != null)
				{
					return child.gameObject;
				}
			}
			return gameObject;
		}

		/// <summary>
		/// The child transform of a transform, or the transform when it has no such child.
		/// </summary>
		public Transform GetChild(Transform transform)
		{
			if(transform != null && this.UseChild)
			{
				Transform child = transform.Find(this.childName);
				if(child != null)
				{
					return child;
				}
			}
			return transform;
		}

		/// <summary>
		/// Takes the child name from older data stored under a key.
		/// </summary>
		public void Upgrade(DataObject data, string key)
		{
			string name = null;
			if(data != null && data.Get(key, ref name) && name != null)
			{
				this.childName = name;
			}
		}

		/// <summary>
		/// Takes the settings of another child object setting.
		/// </summary>
		public void Upgrade(ChildObjectSettings other)
		{
			if(other != null)
			{
				this.childName = other.childName;
			}
		}
	}

	/// <summary>
	/// A grid of game objects, registered with a key in Maki.Game.
	/// </summary>
	public class GameObjectGrid
	{
		/// <summary>
		/// The grid's game object.
		/// </summary>
		public GameObject GameObject;

		/// <summary>
		/// The game objects of the grid's cells.
		/// </summary>
		public List<GameObject> Cells = new List<GameObject>();

		public GameObjectGrid()
		{
		}

		public GameObjectGrid(GameObject gameObject)
		{
			this.GameObject = gameObject;
		}

		/// <summary>
		/// The game object of a cell, or null.
		/// </summary>
		public GameObject GetCell(int index)
		{
			return index >= 0 && index < this.Cells.Count ? this.Cells[index] : null;
		}
	}

	/// <summary>
	/// A cell of a grid stored in Maki.Game.
	/// </summary>
	public class GridCellSelection<T> : BaseData where T : IObjectSelection, new()
	{
		/// <summary>
		/// The key of the grid.
		/// </summary>
		public StringValue<T> gridKey = new StringValue<T>();

		/// <summary>
		/// The index of the cell.
		/// </summary>
		public FloatValue<T> index = new FloatValue<T>();

		/// <summary>
		/// Adds the game object of the cell to a list.
		/// </summary>
		public void GetCellObjects(ref List<GameObject> gameObjects, IDataCall call)
		{
			GameObject cell = this.GetFirstCellObject(call);
			if(cell != null)
			{
				if(gameObjects == null)
				{
					gameObjects = new List<GameObject>();
				}
				gameObjects.Add(cell);
			}
		}

		/// <summary>
		/// The game object of the cell, or null.
		/// </summary>
		public GameObject GetFirstCellObject(IDataCall call)
		{
			GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(call));
			return grid != null ? grid.GetCell((int)this.index.GetValue(call)) : null;
		}
	}

	/// <summary>
	/// A scene to load and where to place the player in it.
	/// </summary>
	public class SceneTargetInstance
	{
		/// <summary>
		/// The scene's name.
		/// </summary>
		public string sceneName;

		/// <summary>
		/// The spawn point, -1 to use the position.
		/// </summary>
		public int spawnID = 0;

		/// <summary>
		/// How the scene is loaded.
		/// </summary>
		public LoadSceneMode loadType = LoadSceneMode.Single;

		/// <summary>
		/// The position (when no spawn point is used).
		/// </summary>
		public Vector3 position;

		/// <summary>
		/// The rotation (euler angles) at the position.
		/// </summary>
		public Vector3 rotation;

		public SceneTargetInstance(string sceneName, int spawnID)
		{
			this.sceneName = sceneName;
			this.spawnID = spawnID;
		}

		public SceneTargetInstance(string sceneName, Vector3 position, Vector3 rotation)
		{
			this.sceneName = sceneName;
			this.spawnID = -1;
			this.position = position;
			this.rotation = rotation;
		}

		public override string ToString()
		{
			return this.sceneName + (this.spawnID >= 0 ? " (" + this.spawnID + ")" : " " + this.position);
		}
	}

	/// <summary>
	/// A scene target in the settings: a scene name and a spawn point.
	/// </summary>
	public class SceneTarget<T> : BaseData where T : IObjectSelection, new()
	{
		/// <summary>
		/// The scene's name.
		/// </summary>
		public StringValue<T> sceneName = new StringValue<T>();

		/// <summary>
		/// The spawn point.
		/// </summary>
		public int spawnID = 0;

		/// <summary>
		/// Creates the scene target for a call.
		/// </summary>
		public SceneTargetInstance Create(IDataCall call)
		{
			return new SceneTargetInstance(this.sceneName.GetValue(call), this.spawnID);
		}
	}

	/// <summary>
	/// Loads a scene: blocks control while loading, loads the target scene, places the scene
	/// position and calls the scene loaded notifications.
	/// </summary>
	public class SceneChanger : MonoBehaviour
	{
		/// <summary>
		/// The scene change settings.
		/// </summary>
		public SceneChangerSettings settings = new SceneChangerSettings();

		/// <summary>
		/// The scene to load.
		/// </summary>
		public SceneTargetInstance Target;

		private List<Notify> sceneLoaded = new List<Notify>();

		/// <summary>
		/// Adds a notification called after the scene was loaded.
		/// </summary>
		public void NotifySceneLoaded(Notify notify)
		{
			if(notify != null)
			{
				this.sceneLoaded.Add(notify);
			}
		}

		/// <summary>
		/// Starts the scene change.
		/// </summary>
		public void StartInteraction(GameObject startingObject)
		{
			if(this.Target == null || string.IsNullOrEmpty(this.Target.sceneName))
			{
				return;
			}
			UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
			Maki.Control.ChangingScene = true;
			if(this.settings.blockPlayerControl)
			{
				Maki.Control.SetBlockPlayer(1, true);
			}
			if(this.settings.blockCameraControl)
			{
				Maki.Control.SetBlockCamera(1, true);
			}
			if(this.Target.spawnID < 0)
			{
				SceneTargetInstance position = new SceneTargetInstance(this.Target.sceneName, this.Target.position, this.Target.rotation);
				Maki.Game.Scene.SetScenePosition(this.Target.sceneName, position);
			}
			SceneManager.LoadScene(this.Target.sceneName, this.Target.loadType);
			Maki.Control.ChangingScene = false;
			if(this.settings.blockPlayerControl)
			{
				Maki.Control.SetBlockPlayer(-1, true);
			}
			if(this.settings.blockCameraControl)
			{
				Maki.Control.SetBlockCamera(-1, true);
			}
			for(int i = 0; i < this.sceneLoaded.Count; i++)
			{
				this.sceneLoaded[i]();
			}
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// The settings of a scene change.
	/// </summary>
	public class SceneChangerSettings : BaseData
	{
		/// <summary>
		/// Blocks player control during the scene change.
		/// </summary>
		public bool blockPlayerControl = true;

		/// <summary>
		/// Blocks camera control during the scene change.
		/// </summary>
		public bool blockCameraControl = true;

		/// <summary>
		/// Uses its own screen fade.
		/// </summary>
		public bool ownScreenFade = false;

		/// <summary>
		/// The own screen fade.
		/// </summary>
		public ScreenFadeSettings screenFade;
	}

	/// <summary>
	/// What a scene ID change refers to.
	/// </summary>
	public enum SceneIDChangeType
	{
		Item, Battle, Machine
	}

	/// <summary>
	/// A marker shown on navigation bars: a position (or a named game object) in a scene.
	/// </summary>
	public class NavigationMarker : BaseData
	{
		/// <summary>
		/// The type of the marker (navigation bars show the markers of their type).
		/// </summary>
		public string markerType = "";

		/// <summary>
		/// The scene of the marker, empty for any scene.
		/// </summary>
		public string sceneName = "";

		/// <summary>
		/// The name of the game object marked, empty to use the position.
		/// </summary>
		public string objectName = "";

		/// <summary>
		/// The marked position (when no game object is used).
		/// </summary>
		public Vector3 position = Vector3.zero;

		/// <summary>
		/// The marker's content.
		/// </summary>
		public IContent content;

		private bool found = false;

		private GameObject gameObject;

		public NavigationMarker()
		{
		}

		/// <summary>
		/// True when the marker was found in the last check.
		/// </summary>
		public bool Found
		{
			get { return this.found; }
		}

		/// <summary>
		/// The marker's current position.
		/// </summary>
		public Vector3 Position
		{
			get { return this.gameObject != null ? this.gameObject.transform.position : this.position; }
		}

		/// <summary>
		/// Checks if the marker is in the scene: its game object is searched again when
		/// recalculating (or not found yet).
		/// </summary>
		public void Check(DataCall call, Vector3 checkPosition, string sceneName, bool recalculate)
		{
			if(!string.IsNullOrEmpty(this.sceneName) && this.sceneName != sceneName)
			{
				this.found = false;
				this.gameObject = null;
				return;
			}
			if(string.IsNullOrEmpty(this.objectName))
			{
				this.found = true;
			}
			else
			{
				if(recalculate || this.gameObject == null)
				{
					this.gameObject = GameObject.Find(this.objectName);
				}
				this.found = this.gameObject != null;
			}
		}
	}

	/// <summary>
	/// A point of interest in the scene, a component on its game object.
	/// </summary>
	public class PointOfInterest : MonoBehaviour
	{
		/// <summary>
		/// The point's content.
		/// </summary>
		public string poiName = "";

		/// <summary>
		/// The point's position.
		/// </summary>
		public Vector3 Position
		{
			get { return this.transform.position; }
		}
	}

	/// <summary>
	/// An offset in the local space of a transform or in world space.
	/// </summary>
	public class LocalSpace : BaseData
	{
		/// <summary>
		/// The offset is in the transform's local space.
		/// </summary>
		public bool local = true;

		public LocalSpace()
		{
		}

		public LocalSpace(bool local)
		{
			this.local = local;
		}

		/// <summary>
		/// The position of a transform with an offset.
		/// </summary>
		public Vector3 GetOffsetPosition(Transform transform, Vector3 offset)
		{
			if(transform == null)
			{
				return offset;
			}
			return this.local ? transform.TransformPoint(offset) : transform.position + offset;
		}

		/// <summary>
		/// The position of a game object with an offset.
		/// </summary>
		public Vector3 GetOffsetPosition(GameObject gameObject, Vector3 offset)
		{
			return this.GetOffsetPosition(gameObject != null ? gameObject.transform : null, offset);
		}
	}

	/// <summary>
	/// The result of a raycast.
	/// </summary>
	public class RaycastOutput
	{
		/// <summary>
		/// The hit point.
		/// </summary>
		public Vector3 point;

		/// <summary>
		/// The hit normal.
		/// </summary>
		public Vector3 normal;

		/// <summary>
		/// The distance to the hit.
		/// </summary>
		public float distance;

		/// <summary>
		/// The hit transform.
		/// </summary>
		public Transform transform;

		public RaycastOutput(Vector3 point, Vector3 normal, float distance, Transform transform)
		{
			this.point = point;
			this.normal = normal;
			this.distance = distance;
			this.transform = transform;
		}
	}

	/// <summary>
	/// Raycasts in 3D.
	/// </summary>
	public static class RaycastHelper
	{
		/// <summary>
		/// Casts a ray, the output is set on a hit.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastOutput output, float distance, int layerMask)
		{
			RaycastHit hit;
			if(Physics.Raycast(origin, direction, out hit, distance, layerMask))
			{
				output = new RaycastOutput(hit.point, hit.normal, hit.distance, hit.transform);
				return true;
			}
			output = null;
			return false;
		}
	}

	/// <summary>
	/// A bool for each axis.
	/// </summary>
	public class AxisBool : BaseData
	{
		/// <summary>
		/// The X-axis.
		/// </summary>
		public bool x = false;

		/// <summary>
		/// The Y-axis.
		/// </summary>
		public bool y = false;

		/// <summary>
		/// The Z-axis.
		/// </summary>
		public bool z = false;
	}

	/// <summary>
	/// An axis.
	/// </summary>
	public enum AxisType
	{
		X, Y, Z
	}

	/// <summary>
	/// Moves a game object (e.g. a character controller).
	/// </summary>
	public interface IMovementComponent
	{
		/// <summary>
		/// Moves by a change.
		/// </summary>
		void Move(Vector3 change);

		/// <summary>
		/// Sets the position.
		/// </summary>
		void SetPosition(Vector3 position);
	}

	/// <summary>
	/// A component with a radius (the size of its game object).
	/// </summary>
	public class RadiusComponent : MonoBehaviour
	{
		/// <summary>
		/// The radius.
		/// </summary>
		public float radius = 0.5f;

		/// <summary>
		/// The radius.
		/// </summary>
		public float Radius
		{
			get { return this.radius; }
		}

		/// <summary>
		/// The radius of a game object's radius component, 0 without one.
		/// </summary>
		public static float GetRadius(GameObject gameObject)
		{
			RadiusComponent component = gameObject != null ? gameObject.GetComponentInChildren<RadiusComponent>() : null;
			return component != null ? component.Radius : 0;
		}
	}
}

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// The local variables of a game object.
	/// </summary>
	public class ObjectVariablesComponent : MonoBehaviour
	{
		private VariableHandler handler = new VariableHandler();

		private SelectedDataHandler selectedData = new SelectedDataHandler();

		/// <summary>
		/// The component's settings.
		/// </summary>
		public Settings settings = new Settings();

		/// <summary>
		/// The game object's variables (can be replaced by another handler, e.g. a combatant's).
		/// </summary>
		public VariableHandler Handler
		{
			get { return this.handler; }
			set { this.handler = value != null ? value : new VariableHandler(); }
		}

		/// <summary>
		/// The game object's selected data.
		/// </summary>
		public SelectedDataHandler SelectedData
		{
			get { return this.selectedData; }
			set { this.selectedData = value != null ? value : new SelectedDataHandler(); }
		}

		/// <summary>
		/// The settings of object variables.
		/// </summary>
		public class Settings : BaseData
		{
			/// <summary>
			/// The variables are local to this game object (else shared by the object ID).
			/// </summary>
			public bool isLocal = true;

			/// <summary>
			/// The ID of shared object variables.
			/// </summary>
			public string objectID = "";
		}
	}
}
