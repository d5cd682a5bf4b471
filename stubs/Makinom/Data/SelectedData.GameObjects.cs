// Stand-in for the base framework (VeldaRia.Makinom): the game objects kept in selected data.
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	public partial class SelectedDataHandler
	{
		/// <summary>
		/// The game objects of a key: stored game objects and the game objects of stored components.
		/// </summary>
		public virtual List<GameObject> GetGameObjects(string key)
		{
			return this.FindGameObjects(key, false);
		}

		/// <summary>
		/// The game objects of a key: only stored game objects.
		/// </summary>
		public virtual List<GameObject> GetOnlyGameObjects(string key)
		{
			return this.FindGameObjects(key, true);
		}

		/// <summary>
		/// The first game object of a key (stored game object or a stored component's), or null.
		/// </summary>
		public virtual GameObject GetGameObject(string key)
		{
			List<GameObject> list = this.FindGameObjects(key, false);
			return list.Count > 0 ? list[0] : null;
		}

		/// <summary>
		/// The first stored game object of a key, or null.
		/// </summary>
		public virtual GameObject GetOnlyGameObject(string key)
		{
			List<GameObject> list = this.FindGameObjects(key, true);
			return list.Count > 0 ? list[0] : null;
		}

		protected virtual List<GameObject> FindGameObjects(string key, bool onlyGameObjects)
		{
			List<GameObject> list = new List<GameObject>();
			List<object> stored;
			if(key != null && this.data.TryGetValue(key, out stored))
			{
				for(int i = 0; i < stored.Count; i++)
				{
					GameObject gameObject = stored[i] as GameObject;
					if(gameObject == null && !onlyGameObjects && stored[i] is Component)
					{
						gameObject = ((Component)stored[i]).gameObject;
					}
					if(gameObject != null && !list.Contains(gameObject))
					{
						list.Add(gameObject);
					}
				}
			}
			return list;
		}
	}
}
