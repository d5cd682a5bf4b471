// Stand-in for the base framework (VeldaRia.Makinom): Maki.Pooling, list pools and game object pools.
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	public static partial class Maki
	{
		/// <summary>
		/// Pools of lists and of game object instances.
		/// </summary>
		public static class Pooling
		{
			private static ListPool<GameObject> gameObjectLists = new ListPool<GameObject>();

			private static ListPool<VariableHandler> variableHandlerLists = new ListPool<VariableHandler>();

			private static ListPool<SelectedDataHandler> selectedDataHandlerLists = new ListPool<SelectedDataHandler>();

			private static ListPool<object> objectLists = new ListPool<object>();

			private static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

			/// <summary>
			/// Pooled lists of game objects.
			/// </summary>
			public static ListPool<GameObject> GameObjectLists
			{
				get { return Pooling.gameObjectLists; }
			}

			/// <summary>
			/// Pooled lists of variable handlers.
			/// </summary>
			public static ListPool<VariableHandler> VariableHandlerLists
			{
				get { return Pooling.variableHandlerLists; }
			}

			/// <summary>
			/// Pooled lists of selected data handlers.
			/// </summary>
			public static ListPool<SelectedDataHandler> SelectedDataHandlerLists
			{
				get { return Pooling.selectedDataHandlerLists; }
			}

			/// <summary>
			/// Pooled lists of objects.
			/// </summary>
			public static ListPool<object> ObjectLists
			{
				get { return Pooling.objectLists; }
			}

			/// <summary>
			/// Gets an instance of a prefab from its pool: an inactive pooled instance is enabled
			/// and handed out again, else a new instance joins the pool.
			/// A pooled instance goes back to the pool by being disabled.
			/// </summary>
			public static GameObject Get(GameObject prefab)
			{
				if(prefab == null)
				{
					return null;
				}
				List<GameObject> pool;
				if(!Pooling.pools.TryGetValue(prefab, out pool))
				{
					pool = new List<GameObject>();
					Pooling.pools.Add(prefab, pool);
				}
				for(int i = 0; i < pool.Count; i++)
				{
					if(pool[i] == null)
					{
						pool.RemoveAt(i--);
					}
					else if(!pool[i].activeSelf)
					{
						pool[i].SetActive(true);
						return pool[i];
					}
				}
				GameObject instance = UnityWrapper.Instantiate(prefab);
				pool.Add(instance);
				return instance;
			}

			/// <summary>
			/// True when the prefab has a pool.
			/// </summary>
			public static bool IsPooled(GameObject prefab)
			{
				return prefab != null && Pooling.pools.ContainsKey(prefab);
			}

			/// <summary>
			/// True when the instance belongs to the prefab's pool.
			/// </summary>
			public static bool IsPooled(GameObject prefab, GameObject instance)
			{
				List<GameObject> pool;
				return prefab != null && instance != null &&
					Pooling.pools.TryGetValue(prefab, out pool) && pool.Contains(instance);
			}
		}
	}

	/// <summary>
	/// A pool of lists: Get hands out an empty list, Add takes it back.
	/// </summary>
	public class ListPool<T>
	{
		private Stack<List<T>> lists = new Stack<List<T>>();

		/// <summary>
		/// Gets an empty list from the pool, or a new one.
		/// </summary>
		public List<T> Get()
		{
			return this.lists.Count > 0 ? this.lists.Pop() : new List<T>();
		}

		/// <summary>
		/// Takes a list back into the pool, clearing it.
		/// </summary>
		public void Add(List<T> list)
		{
			if(list != null && !this.lists.Contains(list))
			{
				list.Clear();
				this.lists.Push(list);
			}
		}
	}
}
