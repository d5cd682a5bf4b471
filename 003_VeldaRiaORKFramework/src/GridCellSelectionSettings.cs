using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Called with the cells selected by a grid cell selection, null when it was cancelled.
	/// </summary>
	/// <param name="cells">The selected cells.</param>
	public delegate void NotifyCellList(List<BattleGridCellComponent> cells);

	/// <summary>
	/// Called when a grid cell is accepted.
	/// </summary>
	/// <param name="cell">The cell.</param>
	public delegate void SelectGridCell(BattleGridCellComponent cell);

	/// <summary>
	/// Called when a grid cell is selected (highlighted).
	/// </summary>
	/// <param name="cell">The cell.</param>
	/// <param name="isHover">The cell is selected by hovering over it.</param>
	public delegate void SelectGridCellBool(BattleGridCellComponent cell, bool isHover);

	/// <summary>
	/// Grid cell selection with input keys: the selection moves between neighbouring cells, the
	/// accept key accepts the selected cell; its schematics play on the selection's cells.
	/// </summary>
	public class GridCellSelectionSettings : BaseData
	{
		[EditorHelp("Accept Key", "The input key accepting the selected cell.", "")]
		public AudioInputSelection acceptKey = new AudioInputSelection(UIBoxAudioType.Accept);

		[EditorHelp("Left Key", "The input key moving the selection left.", "")]
		public AssetSelection<InputKeyAsset> leftKey = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Right Key", "The input key moving the selection right.", "")]
		public AssetSelection<InputKeyAsset> rightKey = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Forward Key", "The input key moving the selection forward.", "")]
		public AssetSelection<InputKeyAsset> forwardKey = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Back Key", "The input key moving the selection back.", "")]
		public AssetSelection<InputKeyAsset> backKey = new AssetSelection<InputKeyAsset>();

		/// <summary>
		/// The sound played when a selection is cancelled.
		/// </summary>
		public UIAudioSelection cancelAudio = new UIAudioSelection();

		[EditorFoldout("Schematics", "Schematics played on a valid, invalid, accepted or canceled cell.", "")]
		[EditorEndFoldout]
		public GridCellSelectionSchematics schematics = new GridCellSelectionSchematics();

		/// <summary>
		/// Creates new cell selection settings.
		/// </summary>
		public GridCellSelectionSettings()
		{
		}

		/// <summary>
		/// Plays the cancel sound.
		/// </summary>
		public virtual void PlayCancelAudio()
		{
			this.cancelAudio.PlayClip();
		}

		/// <summary>
		/// Handles the input of a cell selection: moves the selection to a neighbouring cell or
		/// accepts the selected cell.
		/// </summary>
		/// <param name="origin">The cell the selection starts at.</param>
		/// <param name="selected">The selected cell, null if none.</param>
		/// <param name="select">Called to select a cell.</param>
		/// <param name="accept">Called to accept a cell.</param>
		/// <param name="acceptCheck">Checks if a cell can be accepted, null for all cells.</param>
		public virtual void SelectCell(BattleGridCellComponent origin, BattleGridCellComponent selected,
			SelectGridCellBool select, SelectGridCell accept, GridCellCheck acceptCheck)
		{
			if (selected == null)
			{
				if (origin != null && select != null)
				{
					select(origin, false);
				}
				return;
			}
			if (this.acceptKey.GetButton())
			{
				if (accept != null && (acceptCheck == null || acceptCheck(selected)))
				{
					accept(selected);
				}
				return;
			}
			int x = this.GetDirection(this.rightKey, this.leftKey);
			int y = this.GetDirection(this.forwardKey, this.backKey);
			if ((x != 0 || y != 0) && selected.Grid != null && select != null)
			{
				CubeCoord coord = selected.CubeCoord;
				BattleGridCellComponent next = selected.Grid.GetCell(
					BattleGridType.Square == ORK.BattleGridSettings.type ?
						new CubeCoord(coord.x + x, coord.y + y, 0) :
						new CubeCoord(coord.x + x, coord.y + y, coord.z - x - y));
				if (next != null)
				{
					select(next, false);
				}
			}
		}

		/// <summary>
		/// Gets the direction of two input keys (1 for the positive key, -1 for the negative key).
		/// </summary>
		/// <param name="positive">The positive key.</param>
		/// <param name="negative">The negative key.</param>
		/// <returns>The direction.</returns>
		protected virtual int GetDirection(AssetSelection<InputKeyAsset> positive, AssetSelection<InputKeyAsset> negative)
		{
			if (positive.StoredAsset != null && InputKey.GetButton(positive.StoredAsset, Maki.Control.InputID))
			{
				return 1;
			}
			if (negative.StoredAsset != null && InputKey.GetButton(negative.StoredAsset, Maki.Control.InputID))
			{
				return -1;
			}
			return 0;
		}
	}
}
