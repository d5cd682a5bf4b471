using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle grid settings and the state of the grid's cell selection: the grid type, the cell
	/// occupation, the cell selection, the move, orientation, examine and placement commands, the selected cell and the
	/// combatant selecting it.
	/// </summary>
	public class BattleGridSettings : BaseData
	{
		[EditorHelp("Grid Type", "Select the shape of the battle grid's cells.", "")]
		[EditorFoldout("Base Settings", "Base settings of battle grids.", "")]
		public BattleGridType type = BattleGridType.Square;

		[EditorHelp("Cell Size", "The size of a grid cell in world units.", "")]
		[EditorLimit(0.01f, false)]
		public float cellSize = 1.0f;

		[EditorEndFoldout]
		public HorizontalPlaneOverride horizontalPlane = new HorizontalPlaneOverride();

		[EditorFoldout("Cell Occupation", "How many combatants can occupy a cell.", "")]
		[EditorEndFoldout]
		public GridCellOccupation occupation = new GridCellOccupation();

		[EditorFoldout("Cell Selection", "The default cell selection.", "")]
		[EditorEndFoldout]
		public GridCellSelectionSettings cellSelection = new GridCellSelectionSettings();

		[EditorFoldout("Move Command", "Moving on the grid.", "")]
		[EditorEndFoldout]
		public GridMoveCommandSettings moveCommand = new GridMoveCommandSettings();

		[EditorFoldout("Orientation Selection", "Selecting the orientation of a combatant.", "")]
		[EditorEndFoldout]
		public GridOrientationSelectionSettings orientationSelection = new GridOrientationSelectionSettings();

		[EditorFoldout("Examine", "Examining grid cells and the combatants on them.", "")]
		[EditorEndFoldout]
		public GridExamineSettings examine = new GridExamineSettings();

		[EditorFoldout("Combatant Placement", "The player placing the battle group's combatants on deployment cells.", "")]
		[EditorEndFoldout]
		public GridPlacementSettings combatantPlacement = new GridPlacementSettings();

		private BattleGridCellComponent selectedCell;

		private BattleGridCellComponent cursorCell;

		private Combatant selectingCombatant;

		private GridCustomCellSelectionSettings customSelection;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.BattleGridSettings"/> class.
		/// </summary>
		public BattleGridSettings()
		{

		}

		/// <summary>
		/// Gets a value indicating whether the grid's cells are squares.
		/// </summary>
		public bool IsSquare
		{
			get { return BattleGridType.Square == this.type; }
		}

		/// <summary>
		/// Gets the radius of a grid cell.
		/// </summary>
		public float CellRadius
		{
			get { return this.cellSize * 0.5f; }
		}

		/// <summary>
		/// Gets or sets the selected cell.
		/// </summary>
		public BattleGridCellComponent SelectedCell
		{
			get { return this.selectedCell; }
			set { this.selectedCell = value; }
		}

		/// <summary>
		/// Gets the combatant selecting a cell.
		/// </summary>
		public Combatant SelectingCombatant
		{
			get { return this.selectingCombatant; }
		}

		/// <summary>
		/// Starts a cell selection of a combatant; the battle ticks the selection until it's cleared.
		/// </summary>
		/// <param name="selection">The cell selection.</param>
		/// <param name="combatant">The selecting combatant.</param>
		public void InitCustomSelection(GridCustomCellSelectionSettings selection, Combatant combatant)
		{
			this.customSelection = selection;
			this.selectingCombatant = combatant;
			this.selectedCell = combatant != null ? combatant.Grid.Cell : null;
			ORK.Battle.SelectingCombatant = combatant;
		}

		/// <summary>
		/// Ends the cell selection.
		/// </summary>
		public void ClearCellSelection()
		{
			if (this.selectingCombatant != null && ORK.Battle.SelectingCombatant == this.selectingCombatant)
			{
				ORK.Battle.SelectingCombatant = null;
			}
			this.customSelection = null;
			this.selectingCombatant = null;
			this.selectedCell = null;
		}

		/// <summary>
		/// Ticks the running cell selection.
		/// </summary>
		public void Tick()
		{
			if (this.customSelection != null)
			{
				this.customSelection.Tick();
			}
		}

		/// <summary>
		/// Selects the cell of the selecting combatant again.
		/// </summary>
		public void ResetToSelectingCombatantCell()
		{
			if (this.selectingCombatant != null)
			{
				this.selectedCell = this.selectingCombatant.Grid.Cell;
			}
		}

		/// <summary>
		/// Rotates the selecting combatant towards the selected cell.
		/// </summary>
		/// <param name="gridRotation">If set to <c>true</c> the rotation snaps to the grid's directions.</param>
		public void RotateToSelectedCell(bool gridRotation)
		{
			if (this.selectingCombatant != null && this.selectingCombatant.GameObject != null &&
				this.selectedCell != null && this.selectedCell != this.selectingCombatant.Grid.Cell)
			{
				Transform transform = this.selectingCombatant.GameObject.transform;
				Vector3 direction = this.selectedCell.transform.position - transform.position;
				direction.y = 0;
				if (direction != Vector3.zero)
				{
					float angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
					if (gridRotation)
					{
						float step = this.IsSquare ? 90.0f : 60.0f;
						angle = Mathf.Round(angle / step) * step;
					}
					transform.rotation = Quaternion.Euler(0, angle, 0);
				}
			}
		}

		/// <summary>
		/// Shows the target cell cursor on a cell (null hides it).
		/// </summary>
		/// <param name="cell">The cell.</param>
		public void TargetCellSelectionCursor(BattleGridCellComponent cell)
		{
			if (this.cursorCell != cell)
			{
				if (this.cursorCell != null)
				{
					BattleGridHelper.StopHighlight(this.cursorCell, GridCellHighlight.TargetCellSelection);
				}
				this.cursorCell = cell;
				if (cell != null && ORK.BattleGridHighlights.targetCellSelectionHighlight.enable)
				{
					BattleGridHelper.Highlight(cell, GridCellHighlight.TargetCellSelection);
				}
			}
		}
	}

	/// <summary>
	/// Moving on the grid: which cells a combatant can move to, the selection of the move's cell and
	/// the enemies highlighted that could attack the selected cell.
	/// </summary>
	public class GridMoveCommandSettings : BaseData
	{
		[EditorHelp("Move Range", "The number of cells a combatant can move (the combatant's grid move range bonuses are added).", "")]
		public FloatValue<GameObjectSelection> moveRange = new FloatValue<GameObjectSelection>(3);

		[EditorHelp("Move Over Allies", "Combatants can move through cells of allies.", "")]
		public bool moveOverAllies = true;

		[EditorHelp("Move Over Enemies", "Combatants can move through cells of enemies.", "")]
		public bool moveOverEnemies = false;

		[EditorHelp("Move To Own Cells", "Combatants occupying more than one cell can move onto their own cells.", "")]
		public bool moveToOwnCells = true;

		[EditorHelp("Cost Status Value", "The status value a grid move consumes (e.g. movement points).\n" +
			"Select none to move without costs.", "")]
		public AssetSelection<StatusValueAsset> costStatusValue = new AssetSelection<StatusValueAsset>();

		[EditorFoldout("Cell Selection", "The selection of the move's cell.", "")]
		[EditorEndFoldout]
		public GridCustomCellSelectionSettings selection = new GridCustomCellSelectionSettings();

		[EditorFoldout("Potential Attacked", "While a move cell is selected, the enemies that could attack it are highlighted.", "")]
		[EditorEndFoldout]
		public GridCellPotentialAttackedSettings potentialAttacked = new GridCellPotentialAttackedSettings();

		/// <summary>
		/// Starts selecting a cell a combatant moves to; the move becomes a sub action of an action.
		/// </summary>
		/// <param name="action">The action the move belongs to.</param>
		/// <param name="combatant">The moving combatant.</param>
		/// <param name="availableCells">The cells that can be selected, null for every cell the combatant can move to.</param>
		/// <param name="canCancel">If set to <c>true</c> the selection can be canceled.</param>
		/// <param name="notify">Called with <c>true</c> when a cell was accepted, <c>false</c> when canceled.</param>
		public void Start(BaseAction action, Combatant combatant, List<BattleGridCellComponent> availableCells,
			bool canCancel, NotifyBool notify)
		{
			if (availableCells == null)
			{
				availableCells = new List<BattleGridCellComponent>();
				if (ORK.Battle.Grid != null)
				{
					ORK.Battle.Grid.GetCells(ref availableCells, null);
					availableCells.RemoveAll(cell => !combatant.Grid.CanMoveTo(cell, true, -1));
				}
			}
			this.Start(combatant, availableCells, canCancel, delegate(List<BattleGridCellComponent> cells)
			{
				bool accepted = cells != null && cells.Count > 0;
				if (accepted)
				{
					action.AddSubAction(new GridMoveAction(combatant, cells[0], null), true, true);
				}
				if (notify != null)
				{
					notify(accepted);
				}
			});
		}

		/// <summary>
		/// Starts selecting a cell a combatant moves to (e.g. from the battle menu).
		/// </summary>
		/// <param name="combatant">The moving combatant.</param>
		/// <param name="availableCells">The cells that can be selected.</param>
		/// <param name="canCancel">If set to <c>true</c> the selection can be canceled.</param>
		/// <param name="notify">Called with the accepted cell, null when canceled.</param>
		public void Start(Combatant combatant, List<BattleGridCellComponent> availableCells, bool canCancel, NotifyCellList notify)
		{
			this.selection.allowCancel = canCancel;
			this.selection.Start(combatant, availableCells, notify, this.potentialAttacked);
		}
	}

	/// <summary>
	/// Selecting the orientation of a combatant on the grid.
	/// </summary>
	public class GridOrientationSelectionSettings : BaseData
	{
		[EditorHelp("Block Diagonal Rotation", "Combatants only rotate in the grid's main directions, not diagonally.", "")]
		public bool blockDiagonalRotation = true;
	}

	/// <summary>
	/// Examining grid cells and the combatants on them.
	/// </summary>
	public class GridExamineSettings : BaseData
	{
		[EditorFoldout("Cell Info", "The information box of an examined cell.", "")]
		[EditorEndFoldout]
		public GridCellInfoControl cellInfo = new GridCellInfoControl();

		[EditorFoldout("Combatant Info", "The information box of an examined combatant.", "")]
		[EditorEndFoldout]
		public GridExamineBestiaryControl combatantInfo = new GridExamineBestiaryControl();

		/// <summary>
		/// Examines a cell and the combatant on it from outside the examine command, e.g. a cell selection.
		/// </summary>
		/// <param name="cell">The cell, null closes the information.</param>
		/// <param name="examineCell">If set to <c>true</c> the cell's information is shown.</param>
		/// <param name="examineCombatant">If set to <c>true</c> the information of the combatant on the cell is shown.</param>
		public void ExternalExamine(BattleGridCellComponent cell, bool examineCell, bool examineCombatant)
		{
			Combatant occupant = cell != null ? cell.MainOccupant : null;
			if (examineCell && cell != null)
			{
				this.cellInfo.Show(occupant, cell);
			}
			else
			{
				this.cellInfo.Close();
			}
			if (examineCombatant && occupant != null)
			{
				this.combatantInfo.Show(occupant, false, true, null, null, Maki.Control.InputID);
			}
			else
			{
				this.CloseCombatantInfoBox(false);
			}
		}

		/// <summary>
		/// Closes the combatant's information box.
		/// </summary>
		/// <param name="playAudio">If set to <c>true</c> the close audio is played.</param>
		public void CloseCombatantInfoBox(bool playAudio)
		{
			if (playAudio)
			{
				this.combatantInfo.PlayCloseAudio();
			}
			this.combatantInfo.Close();
		}
	}

	/// <summary>
	/// The player placing the combatants of the battle group on free deployment cells, one after another.
	/// </summary>
	public class GridPlacementSettings : BaseData
	{
		[EditorFoldout("Cell Selection", "The selection of a combatant's cell.", "")]
		[EditorEndFoldout]
		public GridCustomCellSelectionSettings selection = new GridCustomCellSelectionSettings();

		/// <summary>
		/// Starts placing the player group's battle members.
		/// </summary>
		/// <param name="finished">Called with <c>true</c> when the placement finished, <c>false</c> when canceled.</param>
		/// <param name="allowCancel">If set to <c>true</c> the placement can be canceled.</param>
		/// <param name="cancelReset">If set to <c>true</c> canceling puts the placed combatants back on their cells.</param>
		/// <param name="needsOnePlaced">If set to <c>true</c> canceling needs at least one placed combatant.</param>
		public void Start(NotifyBool finished, bool allowCancel, bool cancelReset, bool needsOnePlaced)
		{
			List<Combatant> members = ORK.Game.ActiveGroup.GetBattle();
			Dictionary<Combatant, BattleGridCellComponent> startCells = new Dictionary<Combatant, BattleGridCellComponent>();
			for (int i = 0; i < members.Count; i++)
			{
				startCells[members[i]] = members[i].Grid.Cell;
			}
			this.selection.allowCancel = allowCancel;
			this.Place(members, 0, startCells, finished, cancelReset, needsOnePlaced);
		}

		private void Place(List<Combatant> members, int index, Dictionary<Combatant, BattleGridCellComponent> startCells,
			NotifyBool finished, bool cancelReset, bool needsOnePlaced)
		{
			if (index >= members.Count)
			{
				if (finished != null)
				{
					finished(true);
				}
				return;
			}
			Combatant combatant = members[index];
			List<BattleGridCellComponent> cells = new List<BattleGridCellComponent>();
			ORK.Battle.Grid.GetCells(ref cells, null);
			cells.RemoveAll(cell => !cell.CanOccupy(combatant));
			this.selection.Start(combatant, cells, delegate(List<BattleGridCellComponent> selected)
			{
				if (selected != null && selected.Count > 0)
				{
					combatant.Grid.Cell = selected[0];
					this.Place(members, index + 1, startCells, finished, cancelReset, needsOnePlaced);
				}
				else if (needsOnePlaced && index == 0)
				{
					this.Place(members, index, startCells, finished, cancelReset, needsOnePlaced);
				}
				else
				{
					if (cancelReset)
					{
						foreach (KeyValuePair<Combatant, BattleGridCellComponent> pair in startCells)
						{
							pair.Key.Grid.Cell = pair.Value;
						}
					}
					if (finished != null)
					{
						finished(false);
					}
				}
			});
		}
	}
}
