// Stand-in for the base framework (VeldaRia.Makinom): the object selections of values, formulas
// and schematics. A selection tells where game objects come from (user, target, actors, selected
// data, grids, ...) and returns them for a call.
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Formulas;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Where a game object selection takes its game objects from.
	/// </summary>
	public enum GameObjectType
	{
		User, Target, ActiveGroup, SelectedData, SelectedGameObject, GridGroup, GridIndex, Player
	}

	/// <summary>
	/// Where a formula object selection takes its game objects from.
	/// </summary>
	public enum FormulaObjectType
	{
		User, Target, ActiveGroup, SelectedData, SelectedGameObject, GridGroup, GridIndex, Player
	}

	/// <summary>
	/// A selection of game objects (values, formulas and schematics each have their own kind).
	/// </summary>
	public interface IObjectSelection
	{
	}

	/// <summary>
	/// An object selection that finds game objects.
	/// </summary>
	public abstract class BaseObjectSelection : BaseData, IObjectSelection
	{
		/// <summary>
		/// Returns the selected game objects for a call.
		/// </summary>
		public abstract List<GameObject> GetGameObjects(IDataCall call);

		/// <summary>
		/// The game objects of a selection for a call (none when it finds no game objects).
		/// </summary>
		public static List<GameObject> GetGameObjects(IObjectSelection selection, IDataCall call)
		{
			BaseObjectSelection objectSelection = selection as BaseObjectSelection;
			return objectSelection != null ? objectSelection.GetGameObjects(call) : new List<GameObject>();
		}
	}

	/// <summary>
	/// The fields shared by the object selections: selected data, grids, root and child object.
	/// </summary>
	public abstract class BaseObjectSelection<T> : BaseObjectSelection where T : IObjectSelection, new()
	{
		/// <summary>
		/// The selected data holding the objects (selected data type).
		/// </summary>
		public SelectedData<T> selectedData = new SelectedData<T>();

		/// <summary>
		/// Only use game objects from the selected data.
		/// </summary>
		public bool selectedOnlyGameObjects = false;

		/// <summary>
		/// The key of the grid (grid types).
		/// </summary>
		public StringValue<T> gridKey = new StringValue<T>();

		/// <summary>
		/// The cell of the grid (grid index type).
		/// </summary>
		public GridCellSelection<T> gridIndex = new GridCellSelection<T>();

		/// <summary>
		/// Use the root of the found game objects.
		/// </summary>
		public bool useRoot = false;

		/// <summary>
		/// Use a child object of the found game objects.
		/// </summary>
		public ChildObjectSettings childObject = new ChildObjectSettings();

		/// <summary>
		/// Adds the game objects of the selected data.
		/// </summary>
		protected void AddSelectedData(List<GameObject> list, IDataCall call)
		{
			List<object> data = this.selectedData.GetData(call);
			for(int i = 0; i < data.Count; i++)
			{
				GameObject gameObject = ComponentHelper.ToGameObject(data[i]);
				if(gameObject != null)
				{
					list.Add(gameObject);
				}
			}
		}

		/// <summary>
		/// Adds the game objects of a grid (the grid's object, or its cell).
		/// </summary>
		protected void AddGrid(List<GameObject> list, IDataCall call, bool cell)
		{
			if(cell)
			{
				GameObject gameObject = this.gridIndex.GetFirstCellObject(call);
				if(gameObject != null)
				{
					list.Add(gameObject);
				}
			}
			else
			{
				GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(call));
				if(grid != null && grid.GameObject != null)
				{
					list.Add(grid.GameObject);
				}
			}
		}

		/// <summary>
		/// Adds the player and the other players.
		/// </summary>
		protected static void AddPlayers(List<GameObject> list)
		{
			if(Maki.Game.Player.GameObject != null)
			{
				list.Add(Maki.Game.Player.GameObject);
			}
			list.AddRange(Maki.Game.Player.OtherPlayers);
		}

		/// <summary>
		/// Replaces the found game objects by their root or child object.
		/// </summary>
		protected void UseRootAndChild(List<GameObject> list)
		{
			for(int i = list.Count - 1; i >= 0; i--)
			{
				GameObject gameObject = list[i];
				if(gameObject != null && this.useRoot)
				{
					gameObject = gameObject.transform.root.gameObject;
				}
				if(gameObject != null && this.childObject.UseChild)
				{
					gameObject = this.childObject.GetChild(gameObject);
				}
				if(gameObject == null)
				{
					list.RemoveAt(i);
				}
				else
				{
					list[i] = gameObject;
				}
			}
		}

		/// <summary>
		/// The first selected game object, or null.
		/// </summary>
		public GameObject GetObject(IDataCall call)
		{
			List<GameObject> list = this.GetGameObjects(call);
			return list.Count > 0 ? list[0] : null;
		}

		/// <summary>
		/// The selected game objects.
		/// </summary>
		public List<GameObject> GetObjects(IDataCall call)
		{
			return this.GetGameObjects(call);
		}

		/// <summary>
		/// The selected game objects as objects.
		/// </summary>
		public List<object> GetAllAsObjects(IDataCall call)
		{
			List<object> list = new List<object>();
			List<GameObject> gameObjects = this.GetGameObjects(call);
			for(int i = 0; i < gameObjects.Count; i++)
			{
				list.Add(gameObjects[i]);
			}
			return list;
		}

		/// <summary>
		/// The first component of a type on the selected game objects.
		/// </summary>
		public C GetFirstComponent<C>(IDataCall call, ComponentScope scope) where C : class
		{
			List<C> list = ComponentHelper.Get<C>(this.GetGameObjects(call), scope);
			return list.Count > 0 ? list[0] : null;
		}

		/// <summary>
		/// The first component of a type on the selected game objects (in a single scope).
		/// </summary>
		public C GetFirstComponent<C>(IDataCall call, ComponentScopeSingle scope) where C : class
		{
			List<GameObject> gameObjects = this.GetGameObjects(call);
			for(int i = 0; i < gameObjects.Count; i++)
			{
				C component = ComponentHelper.Get<C>(gameObjects[i], scope);
				if(component != null)
				{
					return component;
				}
			}
			return null;
		}

		/// <summary>
		/// All components of a type on the selected game objects.
		/// </summary>
		public List<C> GetAllComponents<C>(IDataCall call, ComponentScope scope) where C : class
		{
			return ComponentHelper.Get<C>(this.GetGameObjects(call), scope);
		}
	}

	/// <summary>
	/// A game object selection of values (user, target, selected data, grids, ...).
	/// </summary>
	public class GameObjectSelection : BaseObjectSelection<GameObjectSelection>
	{
		/// <summary>
		/// Where the game objects come from.
		/// </summary>
		public GameObjectType type = GameObjectType.User;

		public GameObjectSelection()
		{
		}

		/// <summary>
		/// Returns the selected game objects for a call.
		/// </summary>
		public override List<GameObject> GetGameObjects(IDataCall call)
		{
			List<GameObject> list = new List<GameObject>();
			if(GameObjectType.User == this.type)
			{
				ComponentHelper.AddGameObject(list, call != null ? call.User : null);
			}
			else if(GameObjectType.Target == this.type)
			{
				ComponentHelper.AddGameObject(list, call != null ? call.Target : null);
			}
			else if(GameObjectType.ActiveGroup == this.type || GameObjectType.Player == this.type)
			{
				BaseObjectSelection<GameObjectSelection>.AddPlayers(list);
			}
			else if(GameObjectType.SelectedData == this.type)
			{
				this.AddSelectedData(list, call);
			}
			else if(GameObjectType.SelectedGameObject == this.type)
			{
				if(Maki.Game.Interactions.Selected != null)
				{
					list.Add(Maki.Game.Interactions.Selected.gameObject);
				}
			}
			else
			{
				this.AddGrid(list, call, GameObjectType.GridIndex == this.type);
			}
			this.UseRootAndChild(list);
			return list;
		}

		public override string ToString()
		{
			return this.type.ToString();
		}
	}
}

namespace VeldaRia.Makinom.Formulas
{
	/// <summary>
	/// A game object selection of formulas.
	/// </summary>
	public class FormulaObjectSelection : BaseObjectSelection<FormulaObjectSelection>
	{
		/// <summary>
		/// Where the game objects come from.
		/// </summary>
		public FormulaObjectType type = FormulaObjectType.User;

		public FormulaObjectSelection()
		{
		}

		/// <summary>
		/// Returns the selected game objects for a call.
		/// </summary>
		public override List<GameObject> GetGameObjects(IDataCall call)
		{
			List<GameObject> list = new List<GameObject>();
			if(FormulaObjectType.User == this.type)
			{
				ComponentHelper.AddGameObject(list, call != null ? call.User : null);
			}
			else if(FormulaObjectType.Target == this.type)
			{
				ComponentHelper.AddGameObject(list, call != null ? call.Target : null);
			}
			else if(FormulaObjectType.ActiveGroup == this.type || FormulaObjectType.Player == this.type)
			{
				BaseObjectSelection<FormulaObjectSelection>.AddPlayers(list);
			}
			else if(FormulaObjectType.SelectedData == this.type)
			{
				this.AddSelectedData(list, call);
			}
			else if(FormulaObjectType.SelectedGameObject == this.type)
			{
				if(Maki.Game.Interactions.Selected != null)
				{
					list.Add(Maki.Game.Interactions.Selected.gameObject);
				}
			}
			else
			{
				this.AddGrid(list, call, FormulaObjectType.GridIndex == this.type);
			}
			this.UseRootAndChild(list);
			return list;
		}

		public override string ToString()
		{
			return this.type.ToString();
		}
	}
}

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Where a schematic object selection takes its game objects from.
	/// </summary>
	public enum SchematicObjectType
	{
		Machine, StartingObject, FixedActor, AnyPrefab, ActiveGroup, DefaultCamera, SelectedData,
		SelectedGameObject, GridGroup, GridIndex, Player
	}

	/// <summary>
	/// A game object selection of schematics (machine, starting object, actors, prefabs, ...).
	/// </summary>
	public class SchematicObjectSelection : BaseObjectSelection<SchematicObjectSelection>
	{
		/// <summary>
		/// Where the game objects come from.
		/// </summary>
		public SchematicObjectType type = SchematicObjectType.Machine;

		/// <summary>
		/// The actor (fixed actor type).
		/// </summary>
		public int actorID = 0;

		/// <summary>
		/// The prefab (any prefab type).
		/// </summary>
		public int prefabID = 0;

		/// <summary>
		/// The spawned instance of the prefab, -1 for all (any prefab type).
		/// </summary>
		public int prefabID2 = -1;

		public SchematicObjectSelection()
		{
		}

		/// <summary>
		/// A selection of an actor.
		/// </summary>
		public SchematicObjectSelection(int actorID)
		{
			this.type = SchematicObjectType.FixedActor;
			this.actorID = actorID;
		}

		/// <summary>
		/// A selection of selected data stored with a key.
		/// </summary>
		public SchematicObjectSelection(string key)
		{
			this.type = SchematicObjectType.SelectedData;
			this.selectedData = new SelectedData<SchematicObjectSelection>(key);
		}

		/// <summary>
		/// A selection of selected data stored with a key, from an origin.
		/// </summary>
		public SchematicObjectSelection(string key, SelectedDataOriginType origin)
		{
			this.type = SchematicObjectType.SelectedData;
			this.selectedData = new SelectedData<SchematicObjectSelection>(key, origin);
		}

		/// <summary>
		/// Returns the selected game objects for a call (a schematic).
		/// </summary>
		public override List<GameObject> GetGameObjects(IDataCall call)
		{
			List<GameObject> list = new List<GameObject>();
			Schematic schematic = call as Schematic;
			if(SchematicObjectType.Machine == this.type)
			{
				if(schematic != null)
				{
					list.AddRange(schematic.MachineObject.Get(schematic));
				}
				else if(call != null)
				{
					ComponentHelper.AddGameObject(list, call.User);
				}
			}
			else if(SchematicObjectType.StartingObject == this.type)
			{
				if(schematic != null)
				{
					list.AddRange(schematic.StartingObject.Get(schematic));
				}
				else if(call != null)
				{
					ComponentHelper.AddGameObject(list, call.Target);
				}
			}
			else if(SchematicObjectType.FixedActor == this.type)
			{
				if(schematic != null && schematic.GetActor(this.actorID) != null)
				{
					list.AddRange(schematic.GetActor(this.actorID).Get(schematic));
				}
			}
			else if(SchematicObjectType.AnyPrefab == this.type)
			{
				if(schematic != null)
				{
					if(this.prefabID2 < 0)
					{
						list.AddRange(schematic.GetSpawnedPrefab(this.prefabID));
					}
					else
					{
						ComponentHelper.AddGameObject(list, schematic.GetFirstSpawnedPrefab(this.prefabID, this.prefabID2));
					}
				}
			}
			else if(SchematicObjectType.ActiveGroup == this.type || SchematicObjectType.Player == this.type)
			{
				BaseObjectSelection<SchematicObjectSelection>.AddPlayers(list);
			}
			else if(SchematicObjectType.DefaultCamera == this.type)
			{
				if(Maki.Game.Camera != null)
				{
					list.Add(Maki.Game.Camera.gameObject);
				}
			}
			else if(SchematicObjectType.SelectedData == this.type)
			{
				this.AddSelectedData(list, call);
			}
			else if(SchematicObjectType.SelectedGameObject == this.type)
			{
				if(Maki.Game.Interactions.Selected != null)
				{
					list.Add(Maki.Game.Interactions.Selected.gameObject);
				}
			}
			else
			{
				this.AddGrid(list, call, SchematicObjectType.GridIndex == this.type);
			}
			this.UseRootAndChild(list);
			return list;
		}

		public override string ToString()
		{
			return SchematicObjectType.FixedActor == this.type ? "Actor " + this.actorID :
				SchematicObjectType.SelectedData == this.type ? this.selectedData.ToString() :
				this.type.ToString();
		}
	}
}
