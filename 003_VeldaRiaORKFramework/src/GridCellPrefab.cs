using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A prefab placed on grid cells (e.g. a highlight marker).
	/// </summary>
	public class GridCellPrefab : BaseData
	{
		[EditorHelp("Prefab", "The prefab placed on the cell.", "")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		[EditorHelp("Offset", "The offset to the cell's position.", "")]
		public Vector3 offset = Vector3.zero;

		/// <summary>
		/// Creates new cell prefab settings.
		/// </summary>
		public GridCellPrefab()
		{
		}

		/// <summary>
		/// Creates an instance of the prefab on a cell.
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <param name="mount">The instance is a child of the cell.</param>
		/// <returns>The instance, or null without prefab.</returns>
		public virtual GameObject CreatePrefabInstance(BattleGridCellComponent cell, bool mount)
		{
			if (this.prefab.StoredAsset != null && cell != null)
			{
				GameObject instance = Object.Instantiate(this.prefab.StoredAsset,
					cell.transform.position + this.offset, cell.transform.rotation);
				if (mount)
				{
					instance.transform.SetParent(cell.transform, true);
				}
				return instance;
			}
			return null;
		}
	}
}
