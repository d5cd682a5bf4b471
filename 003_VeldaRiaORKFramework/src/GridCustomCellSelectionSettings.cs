/*
 * Grid Custom Cell Selection Settings
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Runs a configurable grid cell selection. A caller starts it with a combatant, a list of
	/// selectable cells and a callback. Tick then reads input each frame through either this
	/// object's own GridCellSelectionSettings or the battle grid's, and those call back into
	/// SelectCell, AcceptCell and CheckAcceptCell. SelectCell moves the shared
	/// ORK.BattleGridSettings.SelectedCell and updates highlights, camera target, rotation and
	/// schematics, building selectedCells from the cell or a range template. Accepting may pass
	/// through an accept schematic and a question dialogue before Close hands a copy of the
	/// selected cells to the callback, while cancelling hands null.
	/// </summary>
	public class GridCustomCellSelectionSettings : BaseData
	{
		[EditorHelp("Allow Cancel", "The cell selection can be canceled using the 'Cancel' key defined in the UI boxes.", "")]
		public bool
			allowCancel = false;

		[EditorHelp("Own Cancel Key", "Define an input key that can be used to cancel the cell selection.\nIf disabled, the default cancel key (defined in 'UI > UI Boxes > General Settings') will be used.")]
		[EditorIndent]
		[EditorCondition("allowCancel", true)]
		public bool
			ownCancelKey = false;
		/// <summary>
		/// Only read by Tick when both allowCancel and ownCancelKey are set; otherwise the UI
		/// boxes' cancel key is used.
		/// </summary>
		[EditorHelp("Cancel Key", "Select the input key that will be used to cancel the cell selection.")]
		[EditorIndent, EditorCondition("ownCancelKey", true), EditorAutoInit, EditorEndCondition(2)]
		public AssetSelection<InputKeyAsset>
			cancelKey = null;

		/// <summary>
		/// Start also falls back to the user's cell when no cell was selected before, whatever this
		/// flag says.
		/// </summary>
		[EditorHelp("Start From User", "The cell selection will always start from the user's cell.\nIf disabled, a previously selected cell (also from other cell selections) will be used.", "")]
		public bool
			startFromUser = true;

		/// <summary>
		/// When set, SelectCell turns the selecting combatant toward each newly selected cell and
		/// then re-applies the use range highlight to the available cells.
		/// </summary>
		[EditorHelp("Rotate To Cell", "Rotate the user to the selected cell.\nIf disabled, a previously selected cell (also from other cell selections) will be used.", "")]
		public bool
			rotateToCell = false;

		[EditorHelp("Grid Rotation", "Limit the rotation to the nearest grid rotation during grid battles.", "")]
		[EditorIndent, EditorCondition("rotateToCell", true), EditorEndCondition]
		public bool
			gridRotation = false;

		[EditorHelp("Examine Cell", "Display the cell info text for the selected cell ('Examine Grid' settings).", "")]
		public bool
			examineCell = false;

		[EditorHelp("Examine Cell Combatant", "Display the combatant info dialogue for the selected cell's combatant ('Examine Grid' settings).\nPlease note that this only shows the information dialogue and doesn't show cell highlights (e.g. move range of a combatant).", "")]
		public bool
			examineCellCombatant = false;

		[EditorHelp("Use Range Template", "Use a battle range template to select cells based on the selected cell.\nThe cells selected by the battle range template will be used.\nIf disabled, only uses the selected cell.")]
		[EditorSeparator]
		public bool
			useRangeTemplate = false;
		/// <summary>
		/// Only used when the flag is set and an asset is stored; with no stored asset SelectCell
		/// falls back to the single selected cell.
		/// </summary>
		[EditorHelp("Battle Range Template", "Select the battle range template that will be used.", "")]
		[EditorCondition("useRangeTemplate", true), EditorEndCondition, EditorAutoInit]
		public AssetSelection<BattleRangeTemplateAsset>
			rangeTemplate;

		/// <summary>
		/// Only non-hover selections move the camera; ResetCameraControlTarget later restores the
		/// target captured in Start.
		/// </summary>
		[EditorHelp("Camera Control Target", "Changes the camera control target to the selected cell.\nThe camera control must descent from the 'BaseCameraControl' class (like all built-in camera controls).", "")]
		[EditorFoldout("Camera Control Target", "Optionally change the camera control target to the selected cell.\nThe camera control must descent from the 'BaseCameraControl' class (like all built-in camera controls).", "")]
		public bool
			cameraControlTarget = false;

		[EditorHelp("Own Transition", "Use a custom camera control transition when changing the camera control target.\nIf disabled, the default transition defined in 'Base/Control > Game Controls' will be used.", "")]
		[EditorCondition("cameraControlTarget", true)]
		public bool
			ownControlTargetTransition = false;
		[EditorEndFoldout, EditorCondition("ownControlTargetTransition", true), EditorEndCondition(2), EditorAutoInit]
		public CameraControlTargetTransition
			controlTargetTransition = null;

		[EditorHelp("Show Info Text", "An info text will be displayed while selecting a cell.", "")]
		[EditorFoldout("Info Text", "Optionally display an info text box while the player selects a cell.", "")]
		public bool
			showInfo = false;
		[EditorSeparator]
		[EditorEndFoldout, EditorLabel("User (Combatant):\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("showInfo", true), EditorEndCondition, EditorAutoInit]
		public InfoBoxControl
			info;

		[EditorHelp("Show Accept Question", "A question dialogue will be displayed when a cell was accepted.\nIf the player accepts the question, the cell will be used, otherwise the cell selection will be resumed.", "")]
		[EditorFoldout("Accept Question Dialogue", "Optionally display an accept question dialogue to ask if the player wants to use the accepted cell.", "")]
		public bool
			showAcceptQuestion = false;
		[EditorEndFoldout, EditorCondition("showAcceptQuestion", true), EditorEndCondition]
		[EditorAutoInit]
		public QuestionControl
			acceptQuestion;

		/// <summary>
		/// Decides which GridCellSelectionSettings handles input and cancel audio in Tick, and
		/// whose schematics run, through the CellSelection property.
		/// </summary>
		[EditorHelp("Own Cell Selection", "The cell selection uses a different cell selection setup.\nIf disabled, the cell selection will be used.", "")]
		[EditorFoldout("Cell Selection", "The cell selection can optionally override the cell selection settings.", "")]
		public bool
			ownCellSelection = false;
		[EditorEndFoldout, EditorCondition("ownCellSelection", true), EditorEndCondition]
		[EditorAutoInit]
		public GridCellSelectionSettings
			selection;

		/// <summary>
		/// Captured in Start before anything changes, restored in ResetCameraControlTarget and
		/// forgotten in Clear.
		/// </summary>
		GameObject
			previousCameraControlTarget = null;

		/// <summary>
		/// Called once per selection from Close with a copy of the selected cells on accept, or
		/// with null on cancel.
		/// </summary>
		NotifyCellList
			notify = null;
		/// <summary>
		/// Holds the caller's list itself, not a copy, so StopHighlights clearing it also empties
		/// the list the caller passed to Start.
		/// </summary>
		List<BattleGridCellComponent>
			availableCells = null;
		/// <summary>
		/// Filled by SelectCell only when the selected cell is one of availableCells, either with
		/// that cell alone or with the range template's cells around it.
		/// </summary>
		List<BattleGridCellComponent>
			selectedCells = null;
		
		/// <summary>
		/// The three delegates are created on the first Start only, so the same instances are
		/// passed to the cell selection on every Tick.
		/// </summary>
		SelectGridCellBool
			selectCellFunction = null;
		SelectGridCell
			acceptCellFunction = null;
		GridCellCheck
			acceptCheckFunction = null;

		// The enemies that could attack the selected cell are highlighted (e.g. the move command's).
		GridCellPotentialAttackedSettings
			potentialAttacked = null;

		/// <summary>
		/// Blocks Tick while a cancel or accept schematic or the accept question is pending.
		/// </summary>
		bool
			canSelect = true;
		/// <summary>
		/// True between the end of Start and Close, so Tick does nothing before Start or after
		/// closing.
		/// </summary>
		bool
			isSelecting = false;

		public GridCustomCellSelectionSettings()
		{}

		/// <summary>
		/// Resets UI, highlights and flags, but keeps notify and the cached delegates for a later
		/// Start.
		/// </summary>
		public void Clear()
		{
			this.CloseInfoBox();

			ORK.TargetSettings.CloseTargetInformation();
			this.StopHighlights();

			if(this.isSelecting == true)
			{
				this.isSelecting = false;
			}
			this.canSelect = true;

			this.previousCameraControlTarget = null;
		}

		/// <summary>
		/// The cell selection used: the own cell selection or the battle grid's.
		/// </summary>
		GridCellSelectionSettings CellSelection
		{
			// Everything that runs schematics reads through this property, so switching
			// ownCellSelection changes which schematics are used.
			get{ return (this.ownCellSelection == true ? this.selection : ORK.BattleGridSettings.cellSelection); }
		}

		void InfoReplace(UIContent content)
		{
			// Replaces the user placeholders listed in the info field's label with the selecting
			// combatant's data.
			content.ReplaceContent(ORK.BattleGridSettings.SelectingCombatant);
		}

		void ShowInfoBox()
		{
			if(this.showInfo == true)
			{
				// The title is only built and filled in when the info box is set to use a title.
				UIContent
					title = (this.info.useTitle == true ? this.info.title.GetContent() : null);
				if(title != null)
				{
					this.InfoReplace(title);
				}
				UIContent
					message = this.info.message.GetContent();
				this.InfoReplace(message);
				this.info.Show(title, message, null);
			}
		}

		void CloseInfoBox()
		{
			if(this.showInfo == true)
			{
				this.info.Close();
			}
		}

		/// <summary>
		/// The camera target is captured first, and InitCustomSelection receives this object and
		/// the combatant before SelectingCombatant is read in the following lines.
		/// </summary>
		public void Start(Combatant combatant, List<BattleGridCellComponent> availableCells, NotifyCellList notify,
			GridCellPotentialAttackedSettings potentialAttacked = null)
		{
			this.potentialAttacked = potentialAttacked;
			this.previousCameraControlTarget = ORK.Control.CameraControlTarget;
			ORK.BattleGridSettings.InitCustomSelection(this, combatant);
			this.availableCells = availableCells;
			this.notify = notify;

			ORK.BattleGridSettings.SelectingCombatant.Actions.SelectingGridHighlight(ORK.BattleGridHighlights.selectingCombatantTargetSelection);

			if(this.selectCellFunction == null)
			{
				this.selectCellFunction = this.SelectCell;
				this.acceptCellFunction = this.AcceptCell;
				this.acceptCheckFunction = this.CheckAcceptCell;
			}

			this.ShowInfoBox();
			BattleGridHelper.Highlight(this.availableCells, GridCellHighlight.UseRange);

			BattleGridCellComponent
				cell = ORK.BattleGridSettings.SelectedCell;
			ORK.BattleGridSettings.SelectedCell = null;
			// Passed as hover, so starting never moves the camera control target.
			this.SelectCell((this.startFromUser == true || cell == null) ? ORK.BattleGridSettings.SelectingCombatant.Grid.Cell : cell, true);

			// Set last, so Tick ignores input while Start is still setting up.
			this.isSelecting = true;
		}

		void Close(bool accepted)
		{
			// The copy is taken before StopHighlights clears selectedCells; otherwise the callback
			// would receive an empty list.
			List<BattleGridCellComponent>
				cells = (accepted == true ? new List<BattleGridCellComponent>(this.selectedCells) : null);
			this.StopHighlights();

			Maki.InputKeys.ResetInputAxes(true);

			// ResetCameraControlTarget reads SelectedCell, so it runs before ClearCellSelection.
			this.ResetCameraControlTarget();

			this.isSelecting = false;
			ORK.BattleGridSettings.ClearCellSelection();
			this.Clear();

			// The callback runs after every flag and highlight is reset, so it can start a new
			// selection.
			if(this.notify != null)
			{
				this.notify(cells);
			}
		}

		void StopHighlights()
		{
			this.StopSelectedCellHighlight();
			if(this.potentialAttacked != null && ORK.BattleGridSettings.SelectingCombatant != null)
			{
				// Stopped and dropped once, so the potential attack highlights are cleared only
				// once per selection.
				this.potentialAttacked.StopHighlight(ORK.BattleGridSettings.SelectingCombatant, ORK.BattleGridSettings.SelectedCell);
				this.potentialAttacked.ClearCache();
				this.potentialAttacked = null;
			}
			if(this.availableCells != null && this.availableCells.Count > 0)
			{
				BattleGridHelper.StopHighlight(this.availableCells, GridCellHighlight.UseRange);
				this.availableCells.Clear();
			}
			if(this.selectedCells != null && this.selectedCells.Count > 0)
			{
				BattleGridHelper.StopHighlight(this.selectedCells, GridCellHighlight.AffectRange);
				this.selectedCells.Clear();
			}
		}

		/// <summary>
		/// All five variants are stopped because GetSelectionHighlight decides which one was
		/// applied to the cell.
		/// </summary>
		void StopSelectedCellHighlight()
		{
			if(ORK.BattleGridSettings.SelectedCell != null)
			{
				BattleGridHelper.StopHighlight(ORK.BattleGridSettings.SelectedCell, GridCellHighlight.TargetCellSelection);
				BattleGridHelper.StopHighlight(ORK.BattleGridSettings.SelectedCell, GridCellHighlight.NoTargetCellSelection);
				BattleGridHelper.StopHighlight(ORK.BattleGridSettings.SelectedCell, GridCellHighlight.TargetCellSelectionPlayer);
				BattleGridHelper.StopHighlight(ORK.BattleGridSettings.SelectedCell, GridCellHighlight.TargetCellSelectionAlly);
				BattleGridHelper.StopHighlight(ORK.BattleGridSettings.SelectedCell, GridCellHighlight.TargetCellSelectionEnemy);
			}
		}

		void UseSelectedCell()
		{
			this.Close(true);
		}

		void ResetCameraControlTarget()
		{
			// The previous target is restored only when no cell is selected or the camera still
			// follows the selected cell; a target changed elsewhere is left alone.
			if(this.cameraControlTarget == true && (ORK.BattleGridSettings.SelectedCell == null || ORK.Control.CameraControlTarget == ORK.BattleGridSettings.SelectedCell.gameObject))
			{
				ORK.Control.SetCameraControlTarget(this.previousCameraControlTarget, this.ownControlTargetTransition == true ? this.controlTargetTransition : null);
				ORK.BattleGridSettings.ResetToSelectingCombatantCell();
			}
		}

		/// <summary>
		/// Called each frame; it acts only while selecting, with input not blocked and a selecting
		/// combatant present.
		/// </summary>
		public void Tick()
		{
			if(this.canSelect == true && this.isSelecting == true && ORK.BattleGridSettings.SelectingCombatant != null)
			{
				// The cancel key is read for the selecting combatant's input ID.
				if(this.allowCancel == true && InputKey.GetButton((this.ownCancelKey == true ? this.cancelKey.StoredAsset : Maki.UIBoxes.controls.cancelKey.StoredAsset), ORK.BattleGridSettings.SelectingCombatant.InputID) == true)
				{
					if(this.ownCellSelection == true)
					{
						this.selection.PlayCancelAudio();
					}
					else
					{
						ORK.BattleGridSettings.cellSelection.PlayCancelAudio();
					}

					// Input waits while the cancel schematic plays, Clear sets it back on close.
					this.canSelect = false;
					// When no cancel schematic starts, the selection is cancelled at once;
					// otherwise CancelSelection runs as the schematic's callback.
					if(this.CellSelection.schematics.StartCancelCellSchematic(ORK.BattleGridSettings.SelectingCombatant,
						ORK.BattleGridSettings.SelectedCell, null, null, this.CancelSelection) == false)
					{
						this.CancelSelection();
					}
				}
				else
				{
					// Re-selects the user's cell whenever no cell is selected, so the cell
					// selection always gets a current cell.
					if(ORK.BattleGridSettings.SelectedCell == null)
					{
						this.SelectCell(ORK.BattleGridSettings.SelectingCombatant.Grid.Cell, true);
					}

					// The user's cell, the current cell and the three delegates go to whichever
					// cell selection is active, which calls SelectCell or AcceptCell in response.
					if(this.ownCellSelection == true)
					{
						this.selection.SelectCell(ORK.BattleGridSettings.SelectingCombatant.Grid.Cell, ORK.BattleGridSettings.SelectedCell,
							this.selectCellFunction, this.acceptCellFunction, this.acceptCheckFunction);
					}
					else
					{
						ORK.BattleGridSettings.cellSelection.SelectCell(ORK.BattleGridSettings.SelectingCombatant.Grid.Cell, ORK.BattleGridSettings.SelectedCell,
							this.selectCellFunction, this.acceptCellFunction, this.acceptCheckFunction);
					}
				}
			}
		}

		void CancelSelection()
		{
			this.Close(false);
		}

		/// <summary>
		/// Does nothing when the cell is already selected. A null cell only clears highlights and
		/// resets the camera; a cell outside availableCells runs the invalid schematic instead of
		/// filling selectedCells.
		/// </summary>
		public void SelectCell(BattleGridCellComponent cell, bool isHover)
		{
			if(ORK.BattleGridSettings.SelectedCell != cell)
			{
				// The previous affect range is only cleared here when that highlight is enabled.
				if(ORK.BattleGridHighlights.affectRangeHighlight.enable == true && this.selectedCells != null)
				{
					BattleGridHelper.StopHighlight(this.selectedCells, GridCellHighlight.AffectRange);
					this.selectedCells.Clear();
				}
				this.StopSelectedCellHighlight();

				ORK.BattleGridSettings.SelectedCell = cell;
				if(ORK.BattleGridSettings.SelectedCell != null)
				{
					if(this.cameraControlTarget == true && isHover == false)
					{
						ORK.Control.SetCameraControlTarget(ORK.BattleGridSettings.SelectedCell.gameObject, this.ownControlTargetTransition == true ? this.controlTargetTransition : null);
					}
					if(this.rotateToCell == true)
					{
						ORK.BattleGridSettings.RotateToSelectedCell(this.gridRotation);
						if(this.availableCells != null && this.availableCells.Count > 0)
						{
							BattleGridHelper.Highlight(this.availableCells, GridCellHighlight.UseRange);
						}
					}

					// Requires Start to have set availableCells; membership decides between the
					// valid and invalid branches.
					if(this.availableCells.Contains(ORK.BattleGridSettings.SelectedCell) == true)
					{
						ArrayHelper.GetBlank(ref this.selectedCells);
						if(this.useRangeTemplate == true && this.rangeTemplate.StoredAsset != null)
						{
							this.rangeTemplate.StoredAsset.Settings.range.gridSettings.GetCells(ORK.BattleGridSettings.SelectingCombatant,
								ORK.BattleGridSettings.SelectedCell, -1, ref this.selectedCells);
						}
						else
						{
							this.selectedCells.Add(ORK.BattleGridSettings.SelectedCell);
						}

						if(ORK.BattleGridHighlights.affectRangeHighlight.enable == true)
						{
							BattleGridHelper.Highlight(this.selectedCells, GridCellHighlight.AffectRange);
						}
						if(ORK.BattleGridHighlights.targetCellSelectionHighlight.enable == true)
						{
							BattleGridHelper.Highlight(ORK.BattleGridSettings.SelectedCell, ORK.BattleGridHighlights.GetSelectionHighlight(GridCellHighlight.TargetCellSelection, ORK.BattleGridSettings.SelectedCell));
						}
						this.CellSelection.schematics.StartValidCellSchematic(ORK.BattleGridSettings.SelectingCombatant, ORK.BattleGridSettings.SelectedCell, null, null);
						if(this.potentialAttacked != null)
						{
							this.potentialAttacked.Highlight(ORK.BattleGridSettings.SelectingCombatant, ORK.BattleGridSettings.SelectedCell);
						}
					}
					else
					{
						this.CellSelection.schematics.StartInvalidCellSchematic(ORK.BattleGridSettings.SelectingCombatant, ORK.BattleGridSettings.SelectedCell, null, null);
						if(this.potentialAttacked != null)
						{
							this.potentialAttacked.StopHighlight(ORK.BattleGridSettings.SelectingCombatant, ORK.BattleGridSettings.SelectedCell);
						}
						if(ORK.BattleGridHighlights.noTargetCellSelectionHighlight.enable == true)
						{
							BattleGridHelper.Highlight(ORK.BattleGridSettings.SelectedCell, ORK.BattleGridHighlights.GetSelectionHighlight(GridCellHighlight.NoTargetCellSelection, ORK.BattleGridSettings.SelectedCell));
						}
					}
				}
				else
				{
					this.ResetCameraControlTarget();
				}

				// Also runs for a null cell, so the examine display follows the selection when it
				// is cleared.
				if(this.examineCell == true || this.examineCellCombatant == true)
				{
					ORK.BattleGridSettings.examine.ExternalExamine(ORK.BattleGridSettings.SelectedCell, this.examineCell, this.examineCellCombatant);
				}
			}
		}

		/// <summary>
		/// An invalid or null cell is only selected, not accepted, so the cursor can still move
		/// onto cells that cannot be used.
		/// </summary>
		public void AcceptCell(BattleGridCellComponent cell)
		{
			if(this.CheckAcceptCell(cell) == true)
			{
				this.CloseInfoBox();

				// Blocks Tick from handling input while the accept schematic plays or the accept question is open.
				// AcceptQuestionClosed sets it back on decline, and Clear sets it back on close.
				this.canSelect = false;
				// A non-selected accepted cell is selected first, so selectedCells and highlights
				// match the cell being accepted.
				if(ORK.BattleGridSettings.SelectedCell != cell)
				{
					this.SelectCell(cell, true);
				}

				// The accepted cell is used after the accept schematic, if it waits for it.
				if(this.CellSelection.schematics.StartAcceptCellSchematic(ORK.BattleGridSettings.SelectingCombatant, cell, null, null, this.AcceptSchematicFinished) == false)
				{
					this.AcceptSchematicFinished();
				}
			}
			else
			{
				this.SelectCell(cell, true);
			}
		}

		void AcceptSchematicFinished()
		{
			// Either asks the player first or closes straight away with the current selected
			// cells.
			if(this.showAcceptQuestion == true)
			{
				this.acceptQuestion.Show(ORK.BattleGridSettings.SelectingCombatant.GetName(), ORK.BattleGridSettings.SelectingCombatant.InputID, this.AcceptQuestionClosed);
			}
			else
			{
				this.UseSelectedCell();
			}
		}

		/// <summary>
		/// On decline, the selection, highlights and selectedCells stay as they were; only the info
		/// box returns and input is unblocked.
		/// </summary>
		public void AcceptQuestionClosed(bool accepted)
		{
			if(accepted == true)
			{
				this.UseSelectedCell();
			}
			else
			{
				this.ShowInfoBox();
				this.canSelect = true;
			}
		}

		public bool CheckAcceptCell(BattleGridCellComponent cell)
		{
			// After Close, availableCells is empty, so every cell fails this check until the next
			// Start.
			return(cell != null && this.availableCells.Contains(cell));
		}
	}
}
