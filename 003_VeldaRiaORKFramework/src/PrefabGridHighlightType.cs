/*
 * Shows a prefab on a battle grid cell while it is highlighted, keeping one instance per cell that
 * is registered on the cell under this highlight's prefab setting so it can be found and reused.
 * The global hideUnusedPrefabs setting picks the switching style: with it on, instances are
 * toggled by visibility; with it off, by their active state. Preload can create the instance in
 * its hidden state ahead of time, Highlight shows it, and StopHighlight hides it again without
 * destroying it.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using VeldaRia.ORKFramework.Components;
	using UnityEngine;
	/// <summary>
	/// Grid highlight type prefab.
	/// </summary>
	[EditorSettingInfo("Prefab", "Use a prefab to mark highlighted cells.\nOnly use one prefab per highlight.")]
	public class PrefabGridHighlightType : BaseGridHighlightType
	{
		#region Fields
		/// <summary>
		/// When true, the cell's own prefab instance is hidden or deactivated for the length of the
		/// highlight and restored by StopHighlight.
		/// </summary>
		[EditorHelp("Replace Cell Prefab", "A highlighted cell's prefab (defined by it's cell type) will be replaced by the highlight prefab.\nIf disabled, the highlight prefab will be added additionally to the cell's prefab.", "")]
		public bool replaceCellPrefab = false;
		/// <summary>
		/// The prefab.
		/// </summary>
		public GridCellPrefab prefab = new GridCellPrefab();
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="VeldaRia.ORKFramework.PrefabGridHighlightType"/> class.
		/// </summary>
		public PrefabGridHighlightType()
		{
		}
		#endregion
		
		#region Methods
		/// @cond ORK_INTERNAL
		/// <summary>
		/// Returns a <see cref="System.String"/>
		/// that represents the current <see cref="VeldaRia.ORKFramework.PrefabGridHighlightType"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current
		/// <see cref="VeldaRia.ORKFramework.PrefabGridHighlightType"/>.</returns>
		public override string ToString()
		{
			// Appends the stored asset in parentheses only when one is set; with no asset the
			// result is just "Prefab".
			return "Prefab" + (this.prefab.prefab.StoredAsset != null ? " (" + this.prefab.prefab + ")" : "");
		}
		/// <summary>
		/// Prepares the highlight.
		/// </summary>
		/// <param name="cell">Cell.</param>
		public override void Highlight(BattleGridCellComponent cell)
		{
			// Nothing happens without a cell or a stored asset, and StopHighlight and Preload use
			// the same guard.
			if (cell != null && this.prefab.prefab.StoredAsset != null)
			{
				var obj = cell.GetHighlightPrefabInstance(this.prefab);
				// In this mode objects stay active and only their visibility changes.
				if (ORK.BattleGridHighlights.hideUnusedPrefabs)
				{
					if (this.replaceCellPrefab && cell.PrefabInstance != null) 
					{
						cell.PrefabInstance.SetVisible(false);
					}
					if (obj == null)
					{
						// The first highlight on this cell creates the instance and registers it,
						// so later calls find it through GetHighlightPrefabInstance.
						obj = this.prefab.CreatePrefabInstance(cell, true);
						cell.SetHighlightPrefabInstance(this.prefab, obj);
						cell.HighlightPrefabInstance = obj;
					}
					else
					{
						// An existing instance may be inactive, so it is activated before it is
						// made visible.
						if (!obj.activeSelf)
						{
							obj.SetActive(true);
						}
						obj.SetVisible(true);
					}
				}
				else
				{
					if (this.replaceCellPrefab && cell.PrefabInstance != null)
					{
						cell.PrefabInstance.SetActive(false);
					}
					if (obj == null)
					{
						obj = this.prefab.CreatePrefabInstance(cell, true);
						cell.SetHighlightPrefabInstance(this.prefab, obj);
						cell.HighlightPrefabInstance = obj;
					}
					else
					{
						obj.SetActive(true);
					}
				}
			}
		}
		/// <summary>
		/// Stops the highlight.
		/// </summary>
		/// <param name="cell">Cell.</param>
		public override void StopHighlight(BattleGridCellComponent cell)
		{
			if (cell != null && this.prefab.prefab.StoredAsset != null)
			{
				// The registered instance is only hidden or deactivated here, so the next
				// Highlight reuses it.
				var obj = cell.GetHighlightPrefabInstance(this.prefab);
				if (ORK.BattleGridHighlights.hideUnusedPrefabs)
				{
					if (this.replaceCellPrefab && cell.PrefabInstance != null)
					{
						cell.PrefabInstance.SetVisible(true);
					}
					if (obj != null)
					{
						obj.SetVisible(false);
					}
				}
				else
				{
					if (this.replaceCellPrefab && cell.PrefabInstance != null)
					{
						cell.PrefabInstance.SetActive(true);
					}
					if (obj != null)
					{
						obj.SetActive(false);
					}
				}
			}
		}
		/// <summary>
		/// Preloads the highlight.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="cell">Cell.</param>
		public override void Preload(GridCellHighlight type, BattleGridCellComponent cell)
		{
			if (cell != null && this.prefab.prefab.StoredAsset != null)
			{
				var obj = cell.GetHighlightPrefabInstance(this.prefab);
				// Preload creates an instance only if none is registered, so repeated preloads
				// don't make duplicates.
				if (obj == null)
				{
					obj = this.prefab.CreatePrefabInstance(cell, true);
					if (ORK.BattleGridHighlights.hideUnusedPrefabs)
					{
						obj.SetVisible(false);
					}
					else
					{
						obj.SetActive(false);
					}
					cell.SetHighlightPrefabInstance(this.prefab, obj);
				}
			}
		}
		#endregion
		/// @endcond
	}
}
