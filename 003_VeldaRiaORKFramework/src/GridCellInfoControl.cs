using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// An informational box control for battle grid cells.
	/// </summary>
	public class GridCellInfoControl : BaseData, IUIBoxControl
	{
		/// <summary>
		/// The UI box used.
		/// </summary>
		[EditorHelp("UI Box", "The UI box used to display the information.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		/// <summary>
		/// Hide the UI box if the cursor is over UIs.
		/// </summary>
		[EditorHelp("UI Hides Box", "Hide the UI box while the cursor is over a UI.", "")]
		public bool uiHidesBox = false;

		/// <summary>
		/// Stores the toggle key setting.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Toggle Key")]
		public ToggleKeySetting toggleKey = new ToggleKeySetting();

		/// <summary>
		/// Stores the setting for whether to show the box for empty cells.
		/// </summary>
		[EditorHelp("Show Empty Cells", "Show this information box for empty grid cells (i.e. without a combatant).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Show For Cells")]
		public bool showForEmpty = true;

		/// <summary>
		/// Stores the setting for whether to show the box for occupied cells.
		/// </summary>
		[EditorHelp("Show Occupied Cells", "Show this information box for grid cells occupied by a combatant.", "")]
		public bool showForOccupied = true;

		/// <summary>
		/// Stores the setting for whether to show the box for cells with a marking.
		/// </summary>
		[EditorHelp("Show Marked Cells", "Show this information box for grid cells marked for a combatant (e.g. target of a grid move).", "")]
		public bool showForMarked = true;

		/// <summary>
		/// Stores the setting for whether to show the box for cells with guest combatants.
		/// </summary>
		[EditorHelp("Show Guest Cells", "Show this information box for grid cells with guest combatants.", "")]
		public bool showForGuests = true;
		
		/// <summary>
		/// Stores the setting for whether to position the uis at a game object position.
		/// </summary>
		[EditorHelp("At Cell Position", "Display the dialogue at the position of the cell's game object.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Position")]
		public bool atCellObject = false;
		
		/// <summary>
		/// Stores the setting using which child object to use for the position of the cell game object.
		/// </summary>
		[EditorHelp("Child Object", "Use a child object of the cell to position the dialogue.", "")]
		[EditorCondition("atCellObject", true)]
		public ChildObjectSettings childObject = new ChildObjectSettings();

		/// <summary>
		/// Stores the screen offset used.
		/// </summary>
		[EditorHelp("Offset", "Offset added to the game object's position.", "")]
		[EditorEndCondition]
		public Vector2 positionOffset = Vector2.zero;
		
		/// <summary>
		/// Stores whether a title is used.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;

		/// <summary>
		/// Stores the title content.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nCell:\n<cellname> = name, <cellshortname> = short name, <celldescription> = description, <cellicon> = icon, <cellcustomcontent=KEY> = custom content 'KEY'\n<movecost> = move cost (0), <movecost1> = move cost (0.0), <movecost2> = move cost (0.00)\n<actioncost> = action cost (0), <actioncost1> = action cost (0.0), <actioncost2> = action cost (0.00)\nOccupant (Combatant):\n<occupantname> = name, <occupantshortname> = short name, <occupantdescription> = description, <occupanticon> = icon, <occupantcustomcontent=KEY> = custom content 'KEY'\n<occupanttypename> = type name, <occupanttypeshortname> = type short name, <occupanttypedescription> = type description, <occupanttypeicon> = type icon, <occupanttypecustomcontent=KEY> = type custom content 'KEY'\nMarked Combatant:\n<markedname> = name, <markedshortname> = short name, <markeddescription> = description, <markedicon> = icon, <markedcustomcontent=KEY> = custom content 'KEY'\n<markedtypename> = type name, <markedtypeshortname> = type short name, <markedtypedescription> = type description, <markedtypeicon> = type icon, <markedtypecustomcontent=KEY> = type custom content 'KEY'\nThe marked combatant of a cell is e.g. set when the cell is the target of a combatant's move command.")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;

		/// <summary>
		/// Stores the message content.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.", "")]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nCell:\n<cellname> = name, <cellshortname> = short name, <celldescription> = description, <cellicon> = icon, <cellcustomcontent=KEY> = custom content 'KEY'\n<movecost> = move cost (0), <movecost1> = move cost (0.0), <movecost2> = move cost (0.00)\n<actioncost> = action cost (0), <actioncost1> = action cost (0.0), <actioncost2> = action cost (0.00)\nOccupant (Combatant):\n<occupantname> = name, <occupantshortname> = short name, <occupantdescription> = description, <occupanticon> = icon, <occupantcustomcontent=KEY> = custom content 'KEY'\n<occupanttypename> = type name, <occupanttypeshortname> = type short name, <occupanttypedescription> = type description, <occupanttypeicon> = type icon, <occupanttypecustomcontent=KEY> = type custom content 'KEY'\nMarked Combatant:\n<markedname> = name, <markedshortname> = short name, <markeddescription> = description, <markedicon> = icon, <markedcustomcontent=KEY> = custom content 'KEY'\n<markedtypename> = type name, <markedtypeshortname> = type short name, <markedtypedescription> = type description, <markedtypeicon> = type icon, <markedtypecustomcontent=KEY> = type custom content 'KEY'\nThe marked combatant of a cell is e.g. set when the cell is the target of a combatant's move command.")]
		[EditorLanguageExport("Message")]
		public Content message = new Content();
		
		/// <summary>
		/// The UI box used when running.
		/// </summary>
		protected IUIBox box;
		
		/// <summary>
		/// Stores the current combatant.
		/// </summary>
		protected Combatant combatant;

		/// <summary>
		/// Stores the current grid cell.
		/// </summary>
		protected BattleGridCellComponent gridCell;

		/// <summary>
		/// Stores the setting for whether this control is turned on.
		/// </summary>
		protected bool toggleState = true;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="GridCellInfoControl"/> class.
		/// </summary>
		public GridCellInfoControl()
		{
		}
		
		/// <summary>
		/// Set the data of this setting.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			// Runs after base.SetData so that childObject can also read a "childName" entry from
			// the same data.
			this.childObject.Upgrade(data, "childName");
		}

		/// <summary>
		/// Gets the input identifier.
		/// </summary>
		/// <value>The input identifier.</value>
		public virtual int InputID
		{
			// Falls back to the global control's input ID while no combatant is set, i.e. before
			// the first Show and after BoxClosed.
			get { return this.combatant != null ? this.combatant.InputID : Maki.Control.InputID; }
		}

		/// <summary>
		/// Performs controls actions while the UI box is in focus.
		/// </summary>
		/// <param name="origin">The UI which called this method.</param>
		public virtual bool Tick(IUIBox origin)
		{
			// The box takes no input. Show opens it with IsControlable set to false.
			return false;
		}

		/// <summary>
		/// Performs controls actions while the UI box is not in focus.
		/// </summary>
		/// <param name="origin">The UI which called this method.</param>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Performs controls actions while the UI box control is not enabled.
		/// </summary>
		/// <returns><c>true</c> if the method performed an action, <c>false</c> otherwise.</returns>
		/// <param name="origin">The UI which called this method.</param>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Performs toggling calculations.
		/// </summary>
		public void TickToggle()
		{
			// The toggle key may flip toggleState through the ref. Visibility is applied again on
			// every call, which also tracks the cursor moving over or off a UI when uiHidesBox is
			// set.
			this.toggleKey.GetToggleState(ref this.toggleState);
			this.SetBoxVisibility();
		}
		
		/// <summary>
		/// Sets the visibility of the display box.
		/// </summary>
		protected void SetBoxVisibility()
		{
			// Without a box this does nothing. Show calls this again right after creating the box,
			// so the toggle state still takes effect.
			if (this.box != null)
			{
				if (this.uiHidesBox)
				{
					// The box stays open and is only hidden while toggled off or while the cursor
					// is over a UI.
					this.box.IsHidden = !this.toggleState ||
						Maki.UI.IsCursorOver;
				}
				else
				{
					this.box.IsHidden = !this.toggleState;
				}
			}
		}

		/// <summary>
		/// The UI box was opened.
		/// </summary>
		/// <param name="origin">The UI which called this method.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
		}

		/// <summary>
		/// The UI box was closed.
		/// </summary>
		/// <param name="origin">The UI which called this method.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			// Dropping both references means a closed box holds no combatant or cell, and InputID
			// goes back to the global control.
			this.combatant = null;
			this.gridCell = null;
		}

		/// <summary>
		/// The UI box gained focus, when multiple UIs are open.
		/// </summary>
		/// <param name="origin">The UI which called this method.</param>
		public virtual void FocusGained(IUIBox origin)
		{
		}

		/// <summary>
		/// The UI box lost focus, when multiple UIs are open.
		/// </summary>
		/// <param name="origin">The UI which called this method.</param>
		public virtual void FocusLost(IUIBox origin)
		{
		}

		/// <summary>
		/// Something was clicked outside the box while the UI is open.
		/// CAUTION: This method is not called when clicking into a different UI box.
		/// </summary>
		/// <param name="origin">The UI which called this method.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}

		/// <summary>
		/// Check whether to show the OK button.
		/// </summary>
		/// <param name="origin">The UI which called this method.</param>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Check whether to activate the OK button.
		/// </summary>
		/// <param name="origin">The UI which called this method.</param>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// The OK button was pressed.
		/// </summary>
		/// <param name="origin">The UI which called this method.</param>
		public virtual void Accepted(IUIBox origin)
		{
		}

		/// <summary>
		/// Check whether to show the cancel button.
		/// </summary>
		/// <param name="origin">The UI which called this method.</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Check whether to activate the cancel button.
		/// </summary>
		/// <param name="origin">The UI which called this method.</param>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// The cancel button was pressed.
		/// </summary>
		/// <param name="origin">The UI which called this method.</param>
		public virtual void Canceled(IUIBox origin)
		{
		}

		/// <summary>
		/// Fills every cell info placeholder in the given text. Cells have no type tags, so those
		/// tag names are empty. Costs, occupant and marked tags are only filled when both a cell
		/// and a combatant are given. Otherwise they are blanked.
		/// </summary>
		public static void CellInfoReplace(UIContent text, BattleGridCellComponent cell, Combatant combatant)
		{
			// combatant
			text.ReplaceContent(combatant);

			// cell
			text.ReplaceContent(cell != null ? cell.CellType : null,
				"<cellname>", "<cellshortname>", "<celldescription>", "<cellicon>", "<cellcustomcontent=",
				"", "", "", "", "");
			
			// occupant
			if (cell != null && combatant != null)
			{
				// Both costs are for the viewing combatant entering this cell, not for the cell's
				// occupant.
				float moveCost = cell.CellTypeSingle.GetMoveCost(combatant, cell, null);
				float actionCost = cell.CellTypeSingle.GetActionCost(combatant, cell, null);
				
				// Example: a cost of 1.456 gives "1.46", "1.5" and "1". ToString uses the current
				// culture, so the decimal separator can differ.
				text.Replace("<actioncost2>", actionCost.ToString("0.00"));
				text.Replace("<actioncost1>", actionCost.ToString("0.0"));
				text.Replace("<actioncost>", actionCost.ToString("0"));
				text.Replace("<movecost2>", moveCost.ToString("0.00"));
				text.Replace("<movecost1>", moveCost.ToString("0.0"));
				text.Replace("<movecost>", moveCost.ToString("0"));
				
				text.ReplaceContent(cell.MainOccupant,
					"<occupantname>", "<occupantshortname>", "<occupantdescription>", "<occupanticon>", "<occupantcustomcontent=",
					"<occupanttypename>", "<occupanttypeshortname>", "<occupanttypedescription>", "<occupanttypeicon>", "<occupanttypecustomcontent=");
				
				text.ReplaceContent(cell.MarkedForCombatant,
				                    "<markedname>", "<markedshortname>", "<markeddescription>", "<markedicon>", "<markedcustomcontent=",
				                    "<markedtypename>", "<markedtypeshortname>", "<markedtypedescription>", "<markedtypeicon>", "<markedtypecustomcontent=");
			}
			else
			{
				// Blanking keeps raw placeholders out of the box. This also clears occupant and
				// marked tags when a cell exists but no combatant was given.
				text.Replace("<actioncost2>", "");
				text.Replace("<actioncost1>", "");
				text.Replace("<actioncost>", "");
				text.Replace("<movecost2>", "");
				text.Replace("<movecost1>", "");
				text.Replace("<movecost>", "");
				
				// The cast picks the IContent overload for the null argument.
				text.ReplaceContent((IContent)null,
					"<occupantname>", "<occupantshortname>", "<occupantdescription>", "<occupanticon>", "<occupantcustomcontent=",
					"<occupanttypename>", "<occupanttypeshortname>", "<occupanttypedescription>", "<occupanttypeicon>", "<occupanttypecustomcontent=");
				
				text.ReplaceContent((IContent)null,
				                    "<markedname>", "<markedshortname>", "<markeddescription>", "<markedicon>", "<markedcustomcontent=",
				                    "<markedtypename>", "<markedtypeshortname>", "<markedtypedescription>", "<markedtypeicon>", "<markedtypecustomcontent=");
			}
		}

		/// <summary>
		/// Show the cell information box.
		/// </summary>
		/// <param name="combatant">The combatant checking the cell.</param>
		/// <param name="gridCell">The battle grid cell.</param>
		public virtual void Show(Combatant combatant, BattleGridCellComponent gridCell)
		{
			// The categories are combined with OR: a cell matching any enabled category shows the
			// box. For example, an occupied cell with showForOccupied off still shows if it is
			// marked and showForMarked is on. A null cell, or one matching no enabled category,
			// closes the box.
			if (gridCell != null &&
			    (this.showForEmpty && gridCell.IsEmpty ||
			         this.showForOccupied && gridCell.HasOccupant ||
			         this.showForMarked && gridCell.MarkedForCombatant != null ||
			         this.showForGuests && gridCell.HasGuests))
			{
				this.combatant = combatant;
				this.gridCell = gridCell;
				// The title is null when useTitle is off, and that null is handed to SetContent as
				// is.
				UIContent title = this.useTitle ? this.title.GetContent() : null;
				if (title != null)
				{
					CellInfoReplace(title, this.gridCell, this.combatant);
				}
				UIContent message = this.message.GetContent();
				CellInfoReplace(message, this.gridCell, this.combatant);
				
				// A box that is still open gets its content replaced in place instead of being
				// opened again.
				if (UIBoxSetting.IsActive(this.box))
				{
					this.box.SetContent(title, message);
				}
				else
				{
					// A fresh box is created whenever the previous one is no longer active. Create
					// may return null, in which case nothing opens and positioning is skipped.
					this.box = this.uiBox.Create();
					if (this.box != null)
					{
						// Control and visibility are set before Open, so a box toggled off opens
						// already hidden.
						this.box.Control = this;
						this.box.IsControlable = false;
						this.SetBoxVisibility();
						this.box.SetContent(title, message);
						this.box.InPause = true;
						this.box.Open();
					}
				}
				
				if (this.box != null)
				{
					// Applied on every Show so the box follows a newly shown cell. Without
					// atCellObject the box keeps its own placement.
					if (this.atCellObject && this.gridCell != null)
					{
						this.box.ScreenOffset = this.positionOffset;
						this.box.AtGameObject = this.childObject.GetChild(this.gridCell.gameObject);
					}
				}
			}
			else
			{
				// Only the box is closed; combatant and gridCell stay as they were here.
				this.Close();
			}
		}
		
		/// <summary>
		/// Close the cell information box, if it is open.
		/// </summary>
		public virtual void Close()
		{
			// Does nothing if the box was never created or is already closed, so repeated calls
			// are harmless.
			if (UIBoxSetting.IsActive(this.box))
			{
				this.box.Close();
			}
		}
	}
}
