using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Node for performing grid cell events.
	/// </summary>
	[EditorHelp("Grid Cell Event", "Performs grid cell events on a grid cell.", "")]
	[NodeInfo("Battle/Grid Cell Event")]
	public class GridCellEventNode : BaseSchematicNode
	{
		/********** EDITOR VARIABLES BEGIN **********/
		/// <summary>Select cell events that'll be played.</summary>
		[EditorHelp("Start Type", "Select which cell events will be started.", "")]
		public GridCellEventStartType startType = GridCellEventStartType.None;
		/// <summary>If the node should wait for the movement to finish, before executing the next node.</summary>
		[EditorHelp("Wait", "Wait for the cell events to finish before executing the next node.", "")]
		public bool wait = false;
		/// <summary>Separate next slot for grid cell events.</summary>
		[EditorHelp("Use Event Next Slot", "Use a separate 'Next' slot when a grid cell event was used.", "")]
		public bool useEventNextSlot = false;

		/// <summary>Grid cell object that is used.</summary>
		[EditorSeparator]
		[EditorTitleLabel("Cell Object")]
		public SchematicObjectSelection cellObject = new SchematicObjectSelection("cell");
		/// <summary>Combatant object that is used.</summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection combatantObject = new SchematicObjectSelection();

		/// <summary>Next slot if grid cell events were used.</summary>
		[EditorHide]
		public int nextEvent = -1;
		/********** EDITOR VARIABLES END **********/

		/// <summary>
		/// Executes the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic that executes this node.</param>
		public override void Execute(Schematic schematic)
		{
			// All matching events of every selected cell are gathered into one handler, so they
			// start together.
			GridCellEventHandler gridCellEvents = new GridCellEventHandler(BattleGridHelper.GetCells(this.cellObject.GetObjects(schematic)), this.startType);
			// With no events, the node always leaves through slot 0, regardless of the separate
			// event slot.
			if (gridCellEvents.HasEvents)
			{
				// When waiting, the schematic is continued only from the callback, so the node
				// stays active until the events report completion.
				if (this.wait)
				{
					// wait for finish
					gridCellEvents.Start(this.combatantObject.GetCombatants(schematic), () => {
						// nextEvent defaults to -1, so enabling the event slot without connecting
						// it passes -1 on.
						schematic.NodeFinished(this.useEventNextSlot ? this.nextEvent : next);
					});
				}
				else
				{
					// Without waiting, the events are started and the node continues at once while
					// they still run.
					gridCellEvents.Start(this.combatantObject.GetCombatants(schematic));
					schematic.NodeFinished(this.useEventNextSlot ? this.nextEvent : next);
				}
			}
			else
			{
				schematic.NodeFinished(this.next);
			}
		}
		/// <summary>
		/// Returns the details text.
		/// </summary>
		/// <returns>Details text.</returns>
		public override string GetNodeDetails()
		{
			return this.cellObject.ToString() + ": " + this.startType.ToString();
		}
		/// <summary>
		/// Returns the name for a next slot.
		/// </summary>
		/// <param name="index">Index of a next slot.</param>
		/// <returns><cref>string</cref> name for a next slot.</returns>
		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "No Event";
			}
			else if (index == 1)
			{
				return "Event Used";
			}
			return "";
		}
		/// <summary>
		/// Returns the number of next slots.
		/// </summary>
		/// <returns>The number of next slots.</returns>
		public override int GetNextCount()
		{
			// The second slot only exists when useEventNextSlot is enabled; GetNext and SetNext
			// still answer index 1 either way.
			return (this.useEventNextSlot ? 2 : 1);
		}
		/// <summary>
		/// Returns a next slot entry.
		/// </summary>
		/// <param name="index">Index of the next slot.</param>
		/// <returns><cref>int</cref> Node for the next slot.</returns>
		public override int GetNext(int index)
		{
			// Slot 0 is 'No Event' (next) and slot 1 'Event Used' (nextEvent), matching
			// GetNextName.
			if (index == 0)
			{
				return this.next;
			}
			else if (index == 1)
			{
				return this.nextEvent;
			}
			return -1;
		}
		/// <summary>
		/// Sets a next slot entry.
		/// </summary>
		/// <param name="index">Index of the next slot.</param>
		/// <param name="next"><cref>int</cref> Node for the next slot.</param>
		public override void SetNext(int index, int next)
		{
			if (index == 0)
			{
				this.next = next;
			}
			else if (index == 1)
			{
				this.nextEvent = next;
			}
		}
	}

	/// <summary>
	/// Node for adding temporary cell events to a grid cell.
	/// </summary>
	[EditorHelp("Add Temporary Cell Event", "Adds a temporary grid cell event to a grid cell.", "")]
	[NodeInfo("Battle/Grid Cell Event")]
	public class AddTemporaryCellEventNode : BaseSchematicNode
	{
		/********** EDITOR VARIABLES BEGIN **********/
		/// <summary>Grid cell object that is used.</summary>
		[EditorTitleLabel("Cell Object")]
		public SchematicObjectSelection cellObject = new SchematicObjectSelection("cell");
		/// <summary>Indicates if the user object should be used.</summary>
		[EditorHelp("Use User", "Define a user combatant for the cell event (only used by 'Ability' and 'Status Effect' events).\n" +
				"This'll also use the defined user for the enemy/ally checks of the cell event (all event types).\n"+
				"If disabled or no combatant is found on the used object, the defined combatant of the event settings is used (only for 'Ability' events).")]
		[EditorSeparator]
		[EditorTitleLabel("User Combatant")]
		public bool useUser = false;
		/// <summary>Combatant object that is used.</summary>
		[EditorCondition("useUser", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection userObject;

		/// <summary>The event key.</summary>
		[EditorSeparator]
		[EditorHelp("Event Key", "Used to identify the grid cell event on the cell - can be used to check or replace it.")]
		public StringValue<SchematicObjectSelection> eventKey = new StringValue<SchematicObjectSelection>();

		/// <summary>Cell event that is added.</summary>
		[EditorSeparator]
		[EditorTitleLabel("Event Settings")]
		public GridCellEvent cellEvent = new GridCellEvent();
		
		/// <summary>Removal setting.</summary>
		[EditorHelp("Auto Remove After", "The grid cell event will automatically be removed after:" +
			"- None: Doesn't remove the event automatically.\n" +
			"- Turn: Removes the event after a defined amount of turns (only in 'Turn Based' and 'Phase' battles).\n" +
			"- Time: Removes the event after a defined amount of time in seconds.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Remove After")]
		public TemporaryGridCellEvent.EndAfter removeType = TemporaryGridCellEvent.EndAfter.None;
		/// <summary>The time/turns until the event is removed.</summary>
		[EditorHelp("Remove After Time/Turns", "The time/turns until the event will be removed.", "")]
		[EditorCondition("removeType", TemporaryGridCellEvent.EndAfter.None)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> removeAfter;

		/// <summary>Asset to use for the schematic.</summary>
		[EditorHelp("Remove Schematic", "Select a schematic asset that will be started when the temporary cell event is removed.\n" +
				"The cell will be used as 'Machine Object' and 'Starting Object'.", "")]
		[EditorSeparator]
		public AssetSource<MakinomSchematicAsset> removeSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		/********** EDITOR VARIABLES END **********/

		/// <summary>
		/// Executes the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic that executes this node.</param>
		public override void Execute(Schematic schematic)
		{
			// A new temporary event is built per cell, so cells never share one instance.
			List<BattleGridCellComponent> cells = BattleGridHelper.GetCells(this.cellObject.GetObjects(schematic));
			for (int n = 0; n < cells.Count; n++)
			{
				if (cells[n] != null)
				{
					// Key, remove time and user are evaluated again for each cell; -1 is passed as
					// the time when no automatic removal is set, since removeAfter is then hidden.
					TemporaryGridCellEvent temporaryCellEvent = new TemporaryGridCellEvent(this.eventKey.GetValue(schematic), this.cellEvent, 
						this.removeType, this.removeType != TemporaryGridCellEvent.EndAfter.None ? this.removeAfter.GetValue(schematic) : -1f,
						this.removeSchematicAsset.StoredAsset);
					// If useUser is off, User is left unset and the event falls back to its own
					// settings.
					if (this.useUser)
					{
						temporaryCellEvent.User = this.userObject.GetCombatant(schematic);
					}
					cells[n].AddTemporaryCellEvent(temporaryCellEvent);
				}
			}
			// finish node
			schematic.NodeFinished(this.next);
		}
		/// <summary>
		/// Returns the details text.
		/// </summary>
		/// <returns>Details text.</returns>
		public override string GetNodeDetails()
		{
			// Shows the event type, not the key, as the key may only be known at runtime.
			return this.cellObject.ToString() + ": " + this.cellEvent.type.ToString();
		}
	}
	/// <summary>
	/// Node for checking if a grid cell is a temporary cell event is on a defined grid cell.
	/// </summary>
	[EditorHelp("Has Temp. Cell Event", "Checks if a defined or any temporary grid cell event is on a grid cell.", "")]
	[NodeInfo("Battle/Grid Cell Event", 
		"Check/Battle")]
	public class HasTemporaryCellEventNode : BaseSchematicCheckNode
	{
		/********** EDITOR VARIABLES BEGIN **********/
		/// <summary>Check for any cell event.</summary>
		[EditorHelp("Any", "Checks if any temporary grid cell event is on the grid cell.", "")]
		public bool any = false;
		/// <summary>The event key of the temporary cell event.</summary>
		[EditorSeparator]
		[EditorHelp("Event Key", "Used to identify the grid cell event on the cell.")]
		[EditorCondition("any", false)]
		[EditorEndCondition]
		public StringValue<SchematicObjectSelection> eventKey = new StringValue<SchematicObjectSelection>();

		/// <summary>Grid cell object that is used.</summary>
		[EditorSeparator]
		[EditorTitleLabel("Cell Object")]
		public SchematicObjectSelection cellObject = new SchematicObjectSelection("cell");
		/********** EDITOR VARIABLES END **********/

		/// <summary>
		/// Executes the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic that executes this node.</param>
		public override void Execute(Schematic schematic)
		{
			if (this.Check(schematic))
			{
				// valid
				schematic.NodeFinished(this.next);
			}
			else
			{
				// invalid
				schematic.NodeFinished(this.nextFail);
			}
		}
		/// <summary>
		/// Performs the check.
		/// </summary>
		/// <param name="schematic">Schematic used.</param>
		/// <returns>The check result.</returns>
		private bool Check(Schematic schematic)
		{
			// The key is read once before the loop, so every cell is checked against the same
			// value.
			List<BattleGridCellComponent> cells = BattleGridHelper.GetCells(this.cellObject.GetObjects(schematic));
			// get key
			string key = (any ? "" : this.eventKey.GetValue(schematic));
			// Returns true at the first cell that matches; no cells or only nulls give false.
			for (int n = 0; n < cells.Count; n++)
			{
				if (cells[n] != null)
				{
					// With 'any', the key is ignored and any temporary event on a cell counts.
					if (any)
					{
						// has any cell event
						if (cells[n].HasAnyTemporaryCellEvents())
						{
							return true;
						}
					}
					else
					{
						// check key
						if (cells[n].HasTemporaryCellEvent(key))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Returns the details text.
		/// </summary>
		/// <returns>Details text.</returns>
		public override string GetNodeDetails()
		{
			// Key is shown only when a specific key is checked.
			return this.cellObject + (any ? ": Any" : ": " + this.eventKey);
		}
	}
	/// <summary>
	/// Node for removing temporary cell events from a grid cell.
	/// </summary>
	[EditorHelp("Remove Temp. Cell Event", "Removes a defined or all temporary grid cell events from a grid cell.", "")]
	[NodeInfo("Battle/Grid Cell Event")]
	public class RemoveTemporaryCellEventNode : BaseSchematicNode
	{
		/********** EDITOR VARIABLES BEGIN **********/
		/// <summary>Remove all cell events.</summary>
		[EditorHelp("Remove All", "Removes all temporary grid cell events from the grid cell.", "")]
		public bool all = false;
		/// <summary>The event key of the temporary cell event.</summary>
		[EditorSeparator]
		[EditorHelp("Event Key", "Used to identify the grid cell event on the cell.")]
		[EditorCondition("all", false)]
		[EditorEndCondition]
		public StringValue<SchematicObjectSelection> eventKey = new StringValue<SchematicObjectSelection>();

		/// <summary>Grid cell object that is used.</summary>
		[EditorSeparator]
		[EditorTitleLabel("Cell Object")]
		public SchematicObjectSelection cellObject = new SchematicObjectSelection("cell");
		/********** EDITOR VARIABLES END **********/

		/// <summary>
		/// Executes the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic that executes this node.</param>
		public override void Execute(Schematic schematic)
		{
			// The key is evaluated once and reused for every cell; in 'all' mode it stays empty
			// and unused.
			List<BattleGridCellComponent> cells = BattleGridHelper.GetCells(this.cellObject.GetObjects(schematic));
			// get key
			string key = (this.all ? "" : this.eventKey.GetValue(schematic));
			// Each non-null cell is handled alone; no cells means nothing is removed and the node
			// still finishes.
			for (int n = 0; n < cells.Count; n++)
			{
				if (cells[n] != null)
				{
					if (this.all)
					{
						// clear all
						cells[n].ClearTemporaryCellEvents();
					}
					else
					{
						// remove key
						cells[n].RemoveTemporaryCellEvent(key);
					}
				}
			}
			// finish node
			schematic.NodeFinished(this.next);
		}
		/// <summary>
		/// Returns the details text.
		/// </summary>
		/// <returns>Details text.</returns>
		public override string GetNodeDetails()
		{
			// Shows 'All' or the key setting, matching the mode used in Execute.
			return this.cellObject + (this.all ? ": All" : ": " + this.eventKey);
		}
	}
}
