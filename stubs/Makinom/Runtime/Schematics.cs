// Stand-in for the base framework (VeldaRia.Makinom): schematics. A schematic runs the nodes of a
// schematic asset: it starts at the first node and goes on with the node each node finishes with,
// until no next node follows (finished) or it is stopped. It keeps its actors (those of the
// asset's actor settings get their actor type, created by its type), local variables, selected
// data, the node it was told to go next, and calls its finished callbacks. Its move node moves
// game objects through a move component type.
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// The state of a schematic.
	/// </summary>
	public enum SchematicState
	{
		None, Running, Stopped, Finished, Failed
	}

	/// <summary>
	/// How a machine's schematic is updated.
	/// </summary>
	public enum MachineUpdateType
	{
		Default, None, Normal, Update
	}

	/// <summary>
	/// An object that starts schematics and is told when they finish.
	/// </summary>
	public interface ISchematicStarter
	{
		/// <summary>
		/// The schematic finished.
		/// </summary>
		void SchematicFinished(Schematic schematic);
	}

	/// <summary>
	/// An actor of a running schematic: its objects and game objects.
	/// </summary>
	public class SchematicRuntimeActor
	{
		/// <summary>
		/// The actor's objects (e.g. combatants).
		/// </summary>
		public List<object> Objects = new List<object>();

		/// <summary>
		/// The actor's game objects.
		/// </summary>
		public List<GameObject> GameObjects = new List<GameObject>();

		/// <summary>
		/// The type that finds the actor's game objects, or null.
		/// </summary>
		public BaseActorType ActorType;

		public SchematicRuntimeActor()
		{
		}

		public SchematicRuntimeActor(object value)
		{
			this.Add(value);
		}

		/// <summary>
		/// Adds an object (its game object is added too).
		/// </summary>
		public void Add(object value)
		{
			if(value == null)
			{
				return;
			}
			if(value is System.Collections.IEnumerable && !(value is string))
			{
				foreach(object entry in (System.Collections.IEnumerable)value)
				{
					this.Add(entry);
				}
				return;
			}
			this.Objects.Add(value);
			GameObject gameObject = ComponentHelper.ToGameObject(value);
			if(gameObject != null && !this.GameObjects.Contains(gameObject))
			{
				this.GameObjects.Add(gameObject);
			}
		}

		/// <summary>
		/// The actor's game objects (a pooled list).
		/// </summary>
		public List<GameObject> Get(Schematic schematic)
		{
			List<GameObject> list = Maki.Pooling.GameObjectLists.Get();
			if(this.ActorType != null)
			{
				list.AddRange(this.ActorType.Get(this, schematic));
			}
			else
			{
				for(int i = 0; i < this.GameObjects.Count; i++)
				{
					if(this.GameObjects[i] != null)
					{
						list.Add(this.GameObjects[i]);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// The objects connected to the actor by its type (a pooled list).
		/// </summary>
		public List<object> GetObjects(Schematic schematic)
		{
			List<object> list = Maki.Pooling.ObjectLists.Get();
			if(this.ActorType != null)
			{
				list.AddRange(this.ActorType.GetObjects(this, schematic));
			}
			return list;
		}

		/// <summary>
		/// The actor's first game object, or null.
		/// </summary>
		public GameObject GetFirst(Schematic schematic)
		{
			if(this.ActorType != null)
			{
				return this.ActorType.GetFirst(this, schematic);
			}
			return this.GameObjects.Count > 0 ? this.GameObjects[0] : null;
		}
	}

	/// <summary>
	/// A type of actor that finds its game objects when the schematic runs.
	/// </summary>
	public abstract class BaseActorType : BaseData
	{
		/// <summary>
		/// Use a child object of the actor's game objects.
		/// </summary>
		public ChildObjectSettings childObject = new ChildObjectSettings();

		/// <summary>
		/// The name shown for the actor type.
		/// </summary>
		public virtual string EditorName
		{
			get { return this.GetType().Name; }
		}

		/// <summary>
		/// The actor's first game object.
		/// </summary>
		public abstract GameObject GetFirst(SchematicRuntimeActor runtimeActor, Schematic schematic);

		/// <summary>
		/// The actor's game objects.
		/// </summary>
		public abstract List<GameObject> Get(SchematicRuntimeActor runtimeActor, Schematic schematic);

		/// <summary>
		/// The actor's objects.
		/// </summary>
		public virtual List<object> GetObjects(SchematicRuntimeActor runtimeActor, Schematic schematic)
		{
			return new List<object>(runtimeActor.Objects);
		}

		/// <summary>
		/// The actor's game objects and objects as objects.
		/// </summary>
		public virtual List<object> GetAllAsObjects(SchematicRuntimeActor runtimeActor, Schematic schematic)
		{
			List<object> list = new List<object>(this.Get(runtimeActor, schematic).ToArray());
			list.AddRange(this.GetObjects(runtimeActor, schematic));
			return list;
		}
	}

	/// <summary>
	/// A running schematic.
	/// </summary>
	public class Schematic : IDataCall
	{
		private const int NoNext = -2;

		private MakinomSchematicAsset asset;

		private List<BaseSchematicNode> nodes = new List<BaseSchematicNode>();

		private SchematicState state = SchematicState.None;

		private int currentNode = -1;

		private int nextNode = -1;

		private int pendingNext = Schematic.NoNext;

		private bool executing = false;

		private bool stopping = false;

		private HashSet<int> executedNodes = new HashSet<int>();

		private VariableHandler variables;

		private SelectedDataHandler selectedData;

		private SchematicRuntimeActor machineObject = new SchematicRuntimeActor();

		private SchematicRuntimeActor startingObject = new SchematicRuntimeActor();

		private Dictionary<int, SchematicRuntimeActor> actors = new Dictionary<int, SchematicRuntimeActor>();

		private Dictionary<int, List<GameObject>> spawnedPrefabs = new Dictionary<int, List<GameObject>>();

		private Dictionary<int, GameObject> prefabs = new Dictionary<int, GameObject>();

		private List<IUIBox> boxes = new List<IUIBox>();

		private List<Notify> finished = new List<Notify>();

		private List<IStoppable> runtimeNodes = new List<IStoppable>();

		private ISchematicStarter schematicStarter;

		/// <summary>
		/// The object that started the schematic (e.g. an action or menu).
		/// </summary>
		protected object starter;

		private bool blocking = true;

		/// <summary>
		/// The object that started the schematic (e.g. an action or menu).
		/// </summary>
		public object Source
		{
			get { return this.starter; }
			set { this.starter = value; }
		}

		/// <summary>
		/// True when the schematic's camera changes are performed.
		/// </summary>
		public virtual bool PerformCamera
		{
			get { return true; }
		}

		/// <summary>
		/// The schematic runs while the game is paused.
		/// </summary>
		public bool InPause = false;

		/// <summary>
		/// The input ID of the schematic.
		/// </summary>
		public int InputID
		{
			get;
			set;
		}

		/// <summary>
		/// How the schematic is updated.
		/// </summary>
		public MachineUpdateType UpdateType = MachineUpdateType.Default;

		/// <summary>
		/// A schematic of a schematic asset.
		/// </summary>
		public Schematic(MakinomSchematicAsset asset)
		{
			this.asset = asset;
			this.LoadNodes();
			this.LoadActors();
		}

		/// <summary>
		/// A schematic of nodes.
		/// </summary>
		public Schematic(List<BaseSchematicNode> nodes)
		{
			if(nodes != null)
			{
				this.nodes.AddRange(nodes);
			}
		}

		/// <summary>
		/// Plays a schematic asset: creates and starts the schematic, null without an asset.
		/// With endCheck the schematic is a blocking one (the game counts it as running until it
		/// ends); variables are its local variables.
		/// </summary>
		public static Schematic Play(MakinomSchematicAsset asset, object source, ISchematicStarter starter,
			object machineObject, object startingObject, bool endCheck = true,
			VariableHandler variables = null, SelectedDataHandler selectedData = null, Notify finished = null)
		{
			if(asset == null)
			{
				if(finished != null)
				{
					finished();
				}
				return null;
			}
			Schematic schematic = new Schematic(asset);
			schematic.variables = variables;
			schematic.selectedData = selectedData;
			schematic.Notify(finished);
			schematic.PlaySchematic(source, starter, machineObject, startingObject, endCheck,
				MachineUpdateType.Default, Maki.Control.InputID);
			return schematic;
		}

		/// <summary>
		/// Starts the schematic, true when it started (it is not running and has nodes).
		/// </summary>
		public bool PlaySchematic(object source, ISchematicStarter starter, object machineObject, object startingObject,
			bool blocking, MachineUpdateType updateType, int inputID)
		{
			if(SchematicState.Running == this.state)
			{
				return false;
			}
			this.Source = source;
			this.schematicStarter = starter;
			this.blocking = blocking;
			this.UpdateType = updateType;
			this.InputID = inputID;
			this.machineObject = new SchematicRuntimeActor(machineObject);
			this.startingObject = new SchematicRuntimeActor(startingObject);
			this.state = SchematicState.Running;
			this.stopping = false;
			this.executedNodes.Clear();
			if(this.blocking)
			{
				Maki.Control.SetMachineBlock(1);
			}
			this.StartSetup();
			this.RunFrom(this.nodes.Count > 0 ? 0 : -1);
			return true;
		}

		/// <summary>
		/// Loads the nodes of the asset: a data array 'nodes', each entry holding its node type.
		/// </summary>
		private void LoadNodes()
		{
			this.nodes.Clear();
			if(this.asset == null || this.asset.Data == null)
			{
				return;
			}
			DataObject[] data = this.asset.Data.GetFileArray("nodes");
			if(data == null)
			{
				return;
			}
			for(int i = 0; i < data.Length; i++)
			{
				string typeName = null;
				if(data[i] != null && data[i].Get(BaseData.TypeKey, ref typeName))
				{
					Type type = Maki.ReflectionHandler.GetTypeOrInterface(typeName, typeof(BaseSchematicNode));
					if(type != null)
					{
						BaseSchematicNode node = (BaseSchematicNode)Activator.CreateInstance(type);
						node.SetData(data[i]);
						this.nodes.Add(node);
					}
				}
			}
		}

		/// <summary>
		/// Sets the actors of the asset: a data array 'actors' by actor ID, each entry holding its
		/// actor type (an entry without one keeps its actor, e.g. the machine object at 0).
		/// </summary>
		private void LoadActors()
		{
			if(this.asset == null || this.asset.Data == null)
			{
				return;
			}
			DataObject[] data = this.asset.Data.GetFileArray("actors");
			for(int i = 0; data != null && i < data.Length; i++)
			{
				string typeName = null;
				if(data[i] != null && data[i].Get(BaseData.TypeKey, ref typeName))
				{
					Type type = Maki.ReflectionHandler.GetTypeOrInterface(typeName, typeof(BaseActorType));
					if(type != null)
					{
						SchematicRuntimeActor actor = new SchematicRuntimeActor();
						actor.ActorType = (BaseActorType)Activator.CreateInstance(type);
						actor.ActorType.SetData(data[i]);
						this.SetActor(i, actor);
					}
				}
			}
		}

		/// <summary>
		/// The schematic asset.
		/// </summary>
		public MakinomSchematicAsset StoredAsset
		{
			get { return this.asset; }
		}

		/// <summary>
		/// The nodes of the schematic.
		/// </summary>
		public List<BaseSchematicNode> Nodes
		{
			get { return this.nodes; }
		}

		/// <summary>
		/// The state of the schematic.
		/// </summary>
		public SchematicState State
		{
			get { return this.state; }
		}

		/// <summary>
		/// True while the schematic is being stopped.
		/// </summary>
		public bool Stopping
		{
			get { return this.stopping; }
		}

		/// <summary>
		/// True when the schematic blocks other machines while it runs.
		/// </summary>
		public bool IsBlocking
		{
			get { return this.blocking; }
		}

		/// <summary>
		/// The index of the node that runs.
		/// </summary>
		public int CurrentNode
		{
			get { return this.currentNode; }
		}

		/// <summary>
		/// The node the schematic was told to go on with (SetNextNode).
		/// </summary>
		public int NextNode
		{
			get { return this.nextNode; }
		}

		/// <summary>
		/// The local variables.
		/// </summary>
		public VariableHandler Variables
		{
			get
			{
				if(this.variables == null)
				{
					this.variables = new VariableHandler();
				}
				return this.variables;
			}
			set { this.variables = value; }
		}

		/// <summary>
		/// The local selected data.
		/// </summary>
		public SelectedDataHandler SelectedData
		{
			get
			{
				if(this.selectedData == null)
				{
					this.selectedData = new SelectedDataHandler();
				}
				return this.selectedData;
			}
			set { this.selectedData = value; }
		}

		/// <summary>
		/// The machine object (the object running the schematic).
		/// </summary>
		public SchematicRuntimeActor MachineObject
		{
			get { return this.machineObject; }
		}

		/// <summary>
		/// The starting object (the object that started the schematic).
		/// </summary>
		public SchematicRuntimeActor StartingObject
		{
			get { return this.startingObject; }
		}

		/// <summary>
		/// The user of the schematic's calls: the machine object's first object.
		/// </summary>
		public object User
		{
			get { return this.machineObject.Objects.Count > 0 ? this.machineObject.Objects[0] : null; }
		}

		/// <summary>
		/// The target of the schematic's calls: the starting object's first object.
		/// </summary>
		public object Target
		{
			get { return this.startingObject.Objects.Count > 0 ? this.startingObject.Objects[0] : null; }
		}

		/// <summary>
		/// The machine object's first game object, or null.
		/// </summary>
		public GameObject UserGameObject
		{
			get { return this.machineObject.GameObjects.Count > 0 ? this.machineObject.GameObjects[0] : null; }
		}

		/// <summary>
		/// The starting object's first game object, or null.
		/// </summary>
		public GameObject TargetGameObject
		{
			get { return this.startingObject.GameObjects.Count > 0 ? this.startingObject.GameObjects[0] : null; }
		}

		/// <summary>
		/// Adds a callback called when the schematic finished or was stopped.
		/// </summary>
		public void Notify(Notify callback)
		{
			if(callback != null)
			{
				if(SchematicState.Finished == this.state || SchematicState.Stopped == this.state)
				{
					callback();
				}
				else
				{
					this.finished.Add(callback);
				}
			}
		}

		/// <summary>
		/// A node finished: the schematic goes on with the next node (none: the schematic finished).
		/// </summary>
		public void NodeFinished(int next)
		{
			if(SchematicState.Running != this.state || this.stopping)
			{
				return;
			}
			if(this.executing)
			{
				this.pendingNext = next;
			}
			else
			{
				this.RunFrom(next);
			}
		}

		/// <summary>
		/// Tells the schematic the node it goes on with when it is continued.
		/// </summary>
		public void SetNextNode(int next)
		{
			this.nextNode = next;
		}

		/// <summary>
		/// Goes on with the node set by SetNextNode.
		/// </summary>
		public void Continue()
		{
			this.NodeFinished(this.nextNode);
		}

		/// <summary>
		/// Calls a runtime node's Continue after a time in seconds.
		/// </summary>
		public void StartContinue(float time, IContinueable node)
		{
			if(time <= 0)
			{
				node.Continue();
			}
			else
			{
				Maki.StartCoroutine(this.ContinueAfter(time, node));
			}
		}

		private System.Collections.IEnumerator ContinueAfter(float time, IContinueable node)
		{
			yield return new WaitForSeconds(time);
			if(SchematicState.Running == this.state)
			{
				node.Continue();
			}
		}

		private void RunFrom(int next)
		{
			this.executing = true;
			while(true)
			{
				if(next < 0 || next >= this.nodes.Count)
				{
					this.executing = false;
					this.Finish(SchematicState.Finished);
					return;
				}
				this.currentNode = next;
				this.pendingNext = Schematic.NoNext;
				this.executedNodes.Add(next);
				this.nodes[next].Execute(this);
				if(SchematicState.Running != this.state || Schematic.NoNext == this.pendingNext)
				{
					break;
				}
				next = this.pendingNext;
			}
			this.executing = false;
		}

		/// <summary>
		/// Registers a runtime node; it is stopped when the schematic stops.
		/// </summary>
		public void AddRuntimeNode(IStoppable node)
		{
			if(node != null && !this.runtimeNodes.Contains(node))
			{
				this.runtimeNodes.Add(node);
			}
		}

		/// <summary>
		/// Stops the schematic: its runtime nodes stop, its UI boxes close, the finished callbacks are called.
		/// </summary>
		public void Stop()
		{
			if(SchematicState.Running == this.state && !this.stopping)
			{
				this.stopping = true;
				for(int i = 0; i < this.runtimeNodes.Count; i++)
				{
					this.runtimeNodes[i].Stop();
				}
				// Nodes marked to execute on stop that were not reached still run once.
				for(int i = 0; i < this.nodes.Count; i++)
				{
					if(this.nodes[i] != null && this.nodes[i].executeOnStop && !this.executedNodes.Contains(i))
					{
						this.executedNodes.Add(i);
						this.nodes[i].Execute(this);
					}
				}
				for(int i = this.boxes.Count - 1; i >= 0; i--)
				{
					this.boxes[i].Close();
				}
				this.Finish(SchematicState.Stopped);
			}
		}

		private void Finish(SchematicState endState)
		{
			if(SchematicState.Running != this.state)
			{
				return;
			}
			this.state = endState;
			this.stopping = false;
			if(this.blocking)
			{
				Maki.Control.SetMachineBlock(-1);
			}
			this.EndSetup();
			if(this.schematicStarter != null)
			{
				this.schematicStarter.SchematicFinished(this);
			}
			List<Notify> callbacks = new List<Notify>(this.finished);
			this.finished.Clear();
			for(int i = 0; i < callbacks.Count; i++)
			{
				callbacks[i]();
			}
		}

		/// <summary>
		/// Prepares the schematic when it starts running.
		/// </summary>
		protected virtual void StartSetup()
		{
			this.currentNode = -1;
			this.nextNode = -1;
			this.spawnedPrefabs.Clear();
		}

		/// <summary>
		/// Cleans up when the schematic stopped or finished: its runtime nodes and UI boxes are released.
		/// </summary>
		protected virtual void EndSetup()
		{
			this.runtimeNodes.Clear();
			this.boxes.Clear();
		}

		/// <summary>
		/// Sets an actor.
		/// </summary>
		public void SetActor(int actorID, SchematicRuntimeActor actor)
		{
			this.actors[actorID] = actor;
		}

		/// <summary>
		/// An actor (0: the machine object, 1: the starting object), or null.
		/// </summary>
		public SchematicRuntimeActor GetActor(int actorID)
		{
			SchematicRuntimeActor actor;
			if(this.actors.TryGetValue(actorID, out actor))
			{
				return actor;
			}
			return actorID == 0 ? this.machineObject : (actorID == 1 ? this.startingObject : null);
		}

		/// <summary>
		/// The first game object of an actor, or null.
		/// </summary>
		public GameObject GetFirstActorObject(int actorID)
		{
			SchematicRuntimeActor actor = this.GetActor(actorID);
			return actor != null ? actor.GetFirst(this) : null;
		}

		/// <summary>
		/// The name of an actor's first object (its content name or game object name).
		/// </summary>
		public string GetActorName(int actorID)
		{
			SchematicRuntimeActor actor = this.GetActor(actorID);
			if(actor != null && actor.Objects.Count > 0)
			{
				IContent content = actor.Objects[0] as IContent;
				if(content != null)
				{
					return content.GetName();
				}
			}
			GameObject gameObject = this.GetFirstActorObject(actorID);
			return gameObject != null ? gameObject.name : "";
		}

		/// <summary>
		/// The short name of an actor's first object.
		/// </summary>
		public string GetActorShortName(int actorID)
		{
			SchematicRuntimeActor actor = this.GetActor(actorID);
			if(actor != null && actor.Objects.Count > 0)
			{
				IContent content = actor.Objects[0] as IContent;
				if(content != null)
				{
					return content.GetShortName();
				}
			}
			return this.GetActorName(actorID);
		}

		/// <summary>
		/// The camera used by the schematic.
		/// </summary>
		public Camera GetCamera()
		{
			return Maki.Game.Camera;
		}

		/// <summary>
		/// Sets a prefab of the schematic.
		/// </summary>
		public void SetPrefab(int prefabID, GameObject prefab)
		{
			this.prefabs[prefabID] = prefab;
		}

		/// <summary>
		/// A prefab of the schematic, or null.
		/// </summary>
		public GameObject GetPrefab(int prefabID)
		{
			GameObject prefab;
			return this.prefabs.TryGetValue(prefabID, out prefab) ? prefab : null;
		}

		/// <summary>
		/// Adds a spawned instance of a prefab.
		/// </summary>
		public void AddSpawnedPrefab(int prefabID, GameObject instance)
		{
			List<GameObject> list;
			if(!this.spawnedPrefabs.TryGetValue(prefabID, out list))
			{
				list = new List<GameObject>();
				this.spawnedPrefabs.Add(prefabID, list);
			}
			list.Add(instance);
		}

		/// <summary>
		/// The spawned instances of a prefab.
		/// </summary>
		public List<GameObject> GetSpawnedPrefab(int prefabID)
		{
			List<GameObject> list;
			return this.spawnedPrefabs.TryGetValue(prefabID, out list) ? new List<GameObject>(list) : new List<GameObject>();
		}

		/// <summary>
		/// The spawned instances of a prefab: all (index -1) or the one at an index.
		/// </summary>
		public List<GameObject> GetSpawnedPrefab(int prefabID, int index)
		{
			List<GameObject> list = this.GetSpawnedPrefab(prefabID);
			if(index >= 0)
			{
				GameObject instance = index < list.Count ? list[index] : null;
				list.Clear();
				if(instance != null)
				{
					list.Add(instance);
				}
			}
			return list;
		}

		/// <summary>
		/// A spawned instance of a prefab (by index, -1: the first), or null.
		/// </summary>
		public GameObject GetFirstSpawnedPrefab(int prefabID, int index)
		{
			List<GameObject> list = this.GetSpawnedPrefab(prefabID);
			if(index < 0)
			{
				return list.Count > 0 ? list[0] : null;
			}
			return index < list.Count ? list[index] : null;
		}

		/// <summary>
		/// Adds a UI box of the schematic; it closes when the schematic stops.
		/// </summary>
		public void AddUIBox(IUIBox box)
		{
			if(box != null && !this.boxes.Contains(box))
			{
				this.boxes.Add(box);
			}
		}

		/// <summary>
		/// Removes a UI box of the schematic.
		/// </summary>
		public void RemoveUIBox(IUIBox box)
		{
			this.boxes.Remove(box);
		}

		/// <summary>
		/// True when the schematic has nodes to run.
		/// </summary>
		public bool HasSchematic()
		{
			return this.nodes.Count > 0;
		}
	}

	/// <summary>
	/// A runtime node that can be stopped.
	/// </summary>
	public interface IStoppable
	{
		/// <summary>
		/// Stops the node.
		/// </summary>
		void Stop();
	}

	/// <summary>
	/// A runtime node that can be continued.
	/// </summary>
	public interface IContinueable
	{
		/// <summary>
		/// Continues the node.
		/// </summary>
		void Continue();
	}

	/// <summary>
	/// The running part of a node that waits (e.g. for a dialogue), registered with its schematic.
	/// </summary>
	public abstract class SchematicRuntimeNode<T> : IStoppable, IContinueable where T : BaseSchematicNode
	{
		/// <summary>
		/// The node's settings.
		/// </summary>
		protected T settings;

		/// <summary>
		/// The schematic.
		/// </summary>
		protected Schematic schematic;

		public SchematicRuntimeNode(T settings, Schematic schematic)
		{
			this.settings = settings;
			this.schematic = schematic;
			if(schematic != null)
			{
				schematic.AddRuntimeNode(this);
			}
		}

		/// <summary>
		/// Stops the node (the schematic stopped).
		/// </summary>
		public virtual void Stop()
		{
		}

		/// <summary>
		/// Continues the node.
		/// </summary>
		public virtual void Continue()
		{
		}
	}

	/// <summary>
	/// The input ID a schematic uses: the global one, a fixed one or the one of an object.
	/// </summary>
	public class SchematicInputID : BaseData
	{
		/// <summary>
		/// Uses a fixed input ID.
		/// </summary>
		public bool useFixed = false;

		/// <summary>
		/// The fixed input ID.
		/// </summary>
		public int inputID = 0;

		/// <summary>
		/// The input ID (the global one unless fixed).
		/// </summary>
		public int GetInputID()
		{
			return this.useFixed ? this.inputID : Maki.Control.InputID;
		}

		/// <summary>
		/// The input ID for a schematic (its input ID unless fixed).
		/// </summary>
		public int GetInputID(Schematic schematic)
		{
			return this.useFixed ? this.inputID : (schematic != null ? schematic.InputID : Maki.Control.InputID);
		}

		/// <summary>
		/// The input ID for a user and target.
		/// </summary>
		public int GetInputID(object user, object target)
		{
			return this.GetInputID();
		}

		public override string ToString()
		{
			return this.useFixed ? this.inputID.ToString() : "Global";
		}
	}

	/// <summary>
	/// A global machine: a schematic that is called by key.
	/// </summary>
	public class GlobalMachine : BaseIndexData
	{
		/// <summary>
		/// The schematic.
		/// </summary>
		public AssetSelection<MakinomSchematicAsset> schematic = new AssetSelection<MakinomSchematicAsset>();

		/// <summary>
		/// The machine blocks its calls.
		/// </summary>
		public bool Blocked = false;

		/// <summary>
		/// Calls the machine with a user and target, returns the started schematic (or null).
		/// </summary>
		public Schematic Call(object user, object target, Notify finished)
		{
			if(this.Blocked)
			{
				if(finished != null)
				{
					finished();
				}
				return null;
			}
			return Schematic.Play(this.schematic.StoredAsset, this, null, user, target, false, null, null, finished);
		}
	}
}

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Moves the game objects of a selection by a change, or sets their position, through the
	/// node's move component settings.
	/// </summary>
	public class MoveObjectNode : BaseSchematicNode
	{
		/// <summary>
		/// The moved game objects.
		/// </summary>
		public SchematicObjectSelection moveObject = new SchematicObjectSelection();

		/// <summary>
		/// Sets the position instead of moving by a change.
		/// </summary>
		public bool setPosition = false;

		/// <summary>
		/// The change (or the position set).
		/// </summary>
		public Vector3 position = Vector3.zero;

		/// <summary>
		/// How the game objects are moved (e.g. by a combatant's movement component).
		/// </summary>
		public MoveComponentSettings moveComponent = new MoveComponentSettings();

		public MoveObjectNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = this.moveObject.GetGameObjects(schematic);
			for(int i = 0; i < list.Count; i++)
			{
				MoveComponentSettings.Instance mover = new MoveComponentSettings.Instance(this.moveComponent, list[i]);
				if(this.setPosition)
				{
					mover.SetPosition(this.position);
				}
				else
				{
					mover.ChangePosition(this.position);
				}
			}
			schematic.NodeFinished(this.next);
		}
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Starts a machine when a notification fires (e.g. a combatant's status changed).
	/// </summary>
	public abstract class BaseNotifyMachineStart : BaseTypeData
	{
		/// <summary>
		/// Registers the notification for a machine object.
		/// </summary>
		public abstract void Register(GameObject machineObject, Notify notify);

		/// <summary>
		/// Unregisters the notification.
		/// </summary>
		public abstract void Unregister(GameObject machineObject, Notify notify);
	}

	/// <summary>
	/// A key and the schematic it starts.
	/// </summary>
	public class KeySchematicSetting : BaseData
	{
		/// <summary>
		/// The key the schematic is called with.
		/// </summary>
		public string callKey = "";

		/// <summary>
		/// The schematic.
		/// </summary>
		public AssetSelection<MakinomSchematicAsset> schematic = new AssetSelection<MakinomSchematicAsset>();

		/// <summary>
		/// Starts the schematic, null without one.
		/// </summary>
		public Schematic StartSchematic(object machineObject, object startingObject, SelectedDataHandler selectedData,
			VariableHandler localVariables, Notify finishedCallback)
		{
			return Schematic.Play(this.schematic.StoredAsset, this, null, machineObject, startingObject, true,
				localVariables, selectedData, finishedCallback);
		}

		/// <summary>
		/// True when a schematic is set.
		/// </summary>
		public bool HasSchematic(object machineObject)
		{
			return this.schematic.StoredAsset != null;
		}
	}

	/// <summary>
	/// The asset of a global machine.
	/// </summary>
	public class GlobalMachineAsset : MakinomGenericAsset<GlobalMachine>
	{
	}

	/// <summary>
	/// An object that starts its schematics by key.
	/// </summary>
	public interface IKeySchematicStarter
	{
		/// <summary>
		/// Starts the schematic of a key.
		/// </summary>
		void StartKeySchematic(string callKey, object machineObject, object startingObject,
			VariableHandler localVariables, Notify finishedCallback);
	}
}
