/*
 * Schematic nodes for battle grid cells: they store cells, cell positions or the combatants on
 * cells into selected data, check cells for being empty, blocked or diagonal, and change cell
 * occupants or cell types. Each Execute reads its object selections from the running schematic,
 * resolves BattleGridCellComponent instances from those game objects and acts on them. It then
 * continues with next, or with nextFail for check nodes. The three check nodes share one Needed
 * loop: under One the first match returns true, under All the first miss returns false, and
 * otherwise the result is whether anything matched.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;
using VeldaRia.ORKFramework.Components;
using static VeldaRia.Makinom.Maki.Pooling;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// defines which cells will be selected
	/// used for SelectGridCells
	/// </summary>
	public enum StoreGridCellType
	{
		/// <summary>
		/// Each value picks one branch in SelectGridCellsNode.Execute; the same value also picks
		/// which text GetNodeDetails appends.
		/// </summary>
		BattleRangeTemplate,
		Custom,
		/// <summary>
		/// Builds the cell list with a GridPathFinder from the acting combatant to the target cell,
		/// so it needs a combatant.
		/// </summary>
		Path
	}

	//##################################################
	[EditorHelp("Select Grid Cells", "Stores cells (or combatants on those cells) into selected data.")]
	[NodeInfo("Battle/Grid Cell",
			  "Value/Selected Data")]
	/// <summary>
	/// Changes the selected data to grid cells in a shape defined by a battle range template.
	/// </summary>
	public class SelectGridCellsNode : BaseSchematicNode
	{
		/// <summary>
		/// Only read when useSeparateUser is on; if it yields no combatant, the origin cell's main
		/// occupant stays the actioner.
		/// </summary>
		[EditorCondition("useSeparateUser", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection userObject;
		/// <summary>
		/// Only read for the Custom type, where its GetCells fills the list instead of a template's
		/// grid settings.
		/// </summary>
		[EditorFoldout("Grid Shape",
					   "Define the grid shape that will be used.\n" +
					   "The grid shape is only used in battles that use a 'Battle Grid'.")]
		[EditorCondition("type", StoreGridCellType.Custom)]
		[EditorEndCondition]
		[EditorEndFoldout]
		[EditorAutoInit]
		public GridRangeSetting gridRange;
		/// <summary>
		/// Target of the Path type; it is resolved to a single cell with BattleGridHelper.GetCell,
		/// and nothing is stored if that gives null.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Target Cell/Combatant")]
		[EditorCondition("type", StoreGridCellType.Path)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public SchematicObjectSelection pathObject;
		/// <summary>
		/// When on, every cell is asked for its combatants and their game objects are stored; empty
		/// cells then add nothing.
		/// </summary>
		[EditorHelp("Store Combatants", "Store combatants placed on the cells instead of the cells.")]
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.")]
		public bool storeCombatants = false;
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange =
			new SelectedDataChange<SchematicObjectSelection>("cell", SelectedDataOriginType.Main);

		/// <summary>
		/// Supplies the origin cell; a Clear change never reads it, which is why the editor hides
		/// it in that case.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Origin Object (Grid Cell)")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Separate User",
					"Use a different combatant as the user of the used grid shape.\n" +
			        "If disabled, the origin cell's combatant will be used.")]
		[EditorSeparator]
		public bool useSeparateUser = false;
		[EditorHelp("Store Cells",
					"Select which cells to store:\n" +
					"- Battle Range Template: Cells defined by a battle range template.\n" +
					"- Custom: A custom grid shape.\n" +
					"- Path: A path to a defined cell, requires the origin object to be a combatant or cell with a combatant.")]
		[EditorSeparator]
		public StoreGridCellType type = StoreGridCellType.BattleRangeTemplate;
		[EditorHelp("Battle Range Template", "Select the battle range template that will be used.")]
		[EditorCondition("type", StoreGridCellType.BattleRangeTemplate)]
		[EditorEndCondition]
		public AssetSelection<BattleRangeTemplateAsset> template =
			new AssetSelection<BattleRangeTemplateAsset>();

		public SelectGridCellsNode() : base()
		{

		}

		/// <summary>
		/// Resolves the origin cell and the actioner, fills a cell list by the chosen type, turns
		/// the cells or their combatants into game objects, and hands them to dataChange. If no
		/// origin cell is found, the selected data is left as it was, but the node still continues.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			// Clearing needs no cells, so the selections are never evaluated and null is passed.
			if (this.dataChange.IsClear)
			{
				this.dataChange.Change(null, schematic);
			}
			else
			{
				// An origin object that resolves to no grid cell skips the whole selection step.
				var origin = BattleGridHelper.GetCell(this.usedObject.GetObjects(schematic));
				if (origin != null)
				{
					// Defaults to the cell's main occupant, which is null on an empty cell; the
					// range GetCells calls still receive that null as the user.
					var actioner = origin.MainOccupant;
					if (this.useSeparateUser)
					{
						var user = this.userObject.GetCombatant(schematic);
						if (user != null)
						{
							actioner = user;
						}
					}
					// Pooled list; it goes back to GameObjectLists only after Change has consumed
					// it.
					var list = GameObjectLists.Get();
					var cells = new List<BattleGridCellComponent>();
					if (StoreGridCellType.BattleRangeTemplate == this.type)
					{
						if (this.template.StoredAsset != null)
						{
							// When the actioner stands on the origin cell, the combatant itself is
							// passed as the range origin instead of the cell. For example, a
							// separate user standing elsewhere makes the range start at the origin
							// cell.
							if (actioner != null && origin.IsOccupant(actioner))
							{
								this.template.StoredAsset.Settings.range.gridSettings.GetCells(actioner, actioner,
																							   -1, ref cells);
							}
							else
							{
								this.template.StoredAsset.Settings.range.gridSettings.GetCells(actioner, origin,
																							   -1, ref cells);
							}
							// Orders the result by distance from the origin cell, so the stored
							// objects run from near to far.
							cells.Sort(new GridDistanceSorter(origin, false));
						}
					}
					else if (StoreGridCellType.Custom == this.type)
					{
						if (actioner != null && origin.IsOccupant(actioner))
						{
							this.gridRange.GetCells(actioner, actioner, -1, ref cells);
						}
						else
						{
							this.gridRange.GetCells(actioner, origin, -1, ref cells);
						}
						cells.Sort(new GridDistanceSorter(origin, false));
					}
					else if (StoreGridCellType.Path == this.type)
					{
						// A null actioner, such as an empty origin cell without a separate user,
						// leaves the Path list empty.
						if (actioner != null)
						{
							var target = BattleGridHelper.GetCell(this.pathObject.GetObjects(schematic));
							if (target != null)
							{
								var pathfinder = new GridPathFinder();
								pathfinder.CreatePathTo(actioner, target);
								pathfinder.GetPath(target, false, ref cells);
							}
						}
					}
					// Even with no cells found, Change below still runs with the empty list.
					if (cells.Count > 0)
					{
						if (this.storeCombatants)
						{
							// Combatants are gathered across all cells first, then null entries
							// are filtered out while their game objects are added.
							var combatants = new List<Combatant>();
							for (int i = 0; i < cells.Count; ++i)
							{
								if (cells[i] != null)
								{
									cells[i].GetCombatants(ref combatants);
								}
							}
							for (int i = 0; i < combatants.Count; ++i)
							{
								if (combatants[i] != null)
								{
									list.Add(combatants[i].GameObject);
								}
							}
						}
						else
						{
							// Null cells are skipped, so the stored count can be lower than
							// cells.Count.
							for (int i = 0; i < cells.Count; ++i)
							{
								if (cells[i] != null)
								{
									list.Add(cells[i].gameObject);
								}
							}
						}
					}
					// The list is applied before being returned to the pool; reversing these two
					// calls would hand Change a pooled list.
					this.dataChange.Change(list, schematic);
					GameObjectLists.Add(list);
				}
			}
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Summarises the change plus the setting that matters for the current type; a type outside
		/// the three known ones returns an empty string.
		/// </summary>
		public override string GetNodeDetails()
		{
			if (StoreGridCellType.BattleRangeTemplate == this.type)
			{
				return this.dataChange + " " + this.template;
			}
			else if (StoreGridCellType.Custom == this.type)
			{
				return this.dataChange + " " + this.gridRange.gridShapeType;
			}
			else if (StoreGridCellType.Path == this.type)
			{
				return this.dataChange + " " + this.pathObject;
			}
			return "";
		}
	}

	//##################################################
	[EditorHelp("Select Grid Cell Position", "Stores the cell position game object for a combatant into selected data.\n" +
										   "Cell positions are defined on a grid cell using a 'Battle Grid Cell Positions' " +
										   "component on it's prefab.\n" +
										   "If no cell positions are found on a cell, or the combatant exceeds the defined positions, " +
										   "the cell's game object is used.")]
	[NodeInfo("Battle/Grid Cell",
			  "Value/Selected Data")]
	/// <summary>
	/// Changes the selected data grid a cell.
	/// </summary>
	public class SelectGridCellPositionNode : BaseSchematicNode
	{
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange =
			new SelectedDataChange<SchematicObjectSelection>("position", SelectedDataOriginType.Main);

		[EditorSeparator]
		[EditorTitleLabel("Grid Cell")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public SchematicObjectSelection usedObject =
			new SchematicObjectSelection("cell");
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection userObject = new SchematicObjectSelection();

		public SelectGridCellPositionNode()
			: base()
		{

		}

		/// <summary>
		/// Stores one game object: the cell position assigned to the combatant, or the cell itself
		/// as a fallback.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (this.dataChange.IsClear)
			{
				// Clear needs neither cell nor combatant, so neither selection is read.
				this.dataChange.Change(null, schematic);
			}
			else
			{
				var cell = BattleGridHelper.GetCell(this.usedObject.GetObjects(schematic));
				var combatant = this.userObject.GetCombatant(schematic);
				// Both a cell and a combatant are required; if either is missing the selected data
				// stays unchanged.
				if (cell != null && combatant != null)
				{
					// Falls back to the cell's own game object when the cell returns no position
					// or the position has no positionObject.
					var position = cell.GetCellPosition(combatant);
					var gameObject = position != null &&
						position.positionObject != null ? position.positionObject : cell.gameObject;
						this.dataChange.Change(gameObject, schematic);
				}
			}
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.dataChange + " " + this.usedObject + ", " + this.userObject;
		}
	}

	//##################################################
	[EditorHelp("Is Grid Cell Empty", "Checks if a battle grid cell on a game object is empty (i.e. no combatant is " +
									 "occupying it).\n" +
									 "If the cell is empty, 'Success' will be executed, otherwise (or if no cell " +
									 "on the game object) 'Failed'.")]
	[NodeInfo("Battle/Grid Cell",
			  "Check/Battle")]
	/// <summary>
	/// Checks if a grid cell on a game object is empty.
	/// </summary>
	public class IsGridCellEmptyNode : BaseSchematicCheckNode
	{
		[EditorHelp("Needed", "Either all or only one of the used cells must be empty.")]
		public Needed needed = Needed.All;
		[EditorSeparator]
		[EditorTitleLabel("Cell Object")]
		public SchematicObjectSelection cellObject =
			new SchematicObjectSelection("cell");

		public IsGridCellEmptyNode()
			: base()
		{
			
		}
		
		/// <summary>
		/// Success goes to next and failure to nextFail; an empty selection counts as failure.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (this.DoCheck(this.cellObject.GetObjects(schematic)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Walks the objects in order and skips null entries. Under All, an object without a cell
		/// or with an occupied cell returns false at once. Under One, the first empty cell returns
		/// true. Example under All with [empty, empty] gives true, while [empty, occupied] stops at
		/// index 1 with false. Under One, [occupied, empty] returns true at index 1.
		/// </summary>
		private bool DoCheck(List<GameObject> list)
		{
			bool hasCheck = false;
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i] != null)
				{
					var cell = list[i].GetComponent<BattleGridCellComponent>();
					if (cell != null && cell.IsEmpty)
					{
						if (Needed.One == this.needed)
						{
							return true;
						}
						hasCheck = true;
					}
					else if (Needed.All == this.needed)
					{
						return false;
					}
				}
			}
			// Reached only if no early return fired, so it is true when at least one empty cell
			// was seen.
			return hasCheck;
		}
		
		public override string GetNodeDetails()
		{
			return this.cellObject.ToString();
		}
	}

	//##################################################
	[EditorHelp("Is Grid Cell Diagonal", "Checks if two grid cells are diagonal to each other ('Square' grids only).\n" +
										 "If the check is valid, 'Success' is executed, otherwise 'Failed'.")]
	[NodeInfo("Battle/Grid Cell",
			  "Check/Battle")]
	/// <summary>
	/// Checks if two grid cells are diagonal to each other.
	/// </summary>
	public class IsGridCellDiagonalNode : BaseSchematicCheckNode
	{
		[EditorHelp("Needed", "Either all or only one of the cells checks must be valid.")]
		public Needed needed = Needed.All;
		[EditorSeparator]
		[EditorTitleLabel("Cell Object")]
		public SchematicObjectSelection cellObject =
			new SchematicObjectSelection("cell");
		[EditorHelp("Check Cell Combatant", "The diagonal check uses the combatant placed on the cell, taking the combatant's " +
											 "size cells into account.\n" +
											 "The check fails if no combatant is on the cell.")]
		public bool checkCellCombatant = false;
		[EditorSeparator]
		[EditorTitleLabel("Cell Object 2")]
		public SchematicObjectSelection cellObject2 =
			new SchematicObjectSelection("cell2");
		[EditorHelp("Check Cell Combatant", "The diagonal check uses the combatant placed on the cell, taking the combatant's " +
											 "size cells into account.\n" +
											 "The check fails if no combatant is on the cell.")]
		public bool checkCellCombatant2 = false;
		
		public IsGridCellDiagonalNode()
			: base()
		{
			
		}
		
		/// <summary>
		/// On grids that are not square, DoCheck is never called and the node always fails.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (ORK.BattleGridSettings.IsSquare && this.DoCheck(schematic))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Compares every cell of the first selection with every cell of the second. For example, 2
		/// and 3 cells give 6 pairs. Under All, each compared pair must be diagonal; under One, a
		/// single diagonal pair suffices. A cell skipped because its occupant is required but
		/// missing is not compared at all. It therefore neither fails an All check nor counts as a
		/// match.
		/// </summary>
		private bool DoCheck(Schematic schematic)
		{
			var list = BattleGridHelper.GetCells(this.cellObject.GetObjects(schematic));
			var list2 = BattleGridHelper.GetCells(this.cellObject2.GetObjects(schematic));
			bool hasCheck = false;
			for (int i = 0; i < list.Count; ++i)
			{
				var cell = list[i];
				// With checkCellCombatant on, only occupied cells pass here, which guarantees
				// combatant below is non-null whenever it is used.
				if (cell != null && (!this.checkCellCombatant || cell.HasOccupant))
				{
					// Can be null when the combatant check is off; it is only dereferenced in the
					// branch where checkCellCombatant is true.
					var combatant = cell.MainOccupant;
					for (int j = 0; j < list2.Count; ++j)
					{
						var cell2 = list2[j];
						if (cell2 != null && (!this.checkCellCombatant2 || cell2.HasOccupant))
						{
							var diagonal = false;
							if (this.checkCellCombatant)
							{
								if (this.checkCellCombatant2)
								{
									// Both sides use combatants, so both occupants' grid
									// footprints take part in the check.
									if (combatant.Grid.CheckDiagonal(cell2.MainOccupant))
									{
										diagonal = true;
									}
								}
								else if (combatant.Grid.CheckDiagonal(cell2))
								{
									diagonal = true;
								}
							}
							else
							{
								if (this.checkCellCombatant2)
								{
									// HasOccupant was required for cell2 when checkCellCombatant2
									// is on, so MainOccupant is set here.
									if (cell2.MainOccupant.Grid.CheckDiagonal(cell))
									{
										diagonal = true;
									}
								}
								else if (CubeCoord.IsSquareDiagonal(cell.CubeCoord, cell2.CubeCoord))
								{
									diagonal = true;
								}
							}
							if (diagonal)
							{
								if (Needed.One == this.needed)
								{
									return true;
								}
								hasCheck = true;
							}
							else if (Needed.All == this.needed)
							{
								return false;
							}
						}
					}
				}
			}
			// True only if at least one compared pair was diagonal; no pairs at all gives false.
			return hasCheck;
		}
		
		public override string GetNodeDetails()
		{
			return this.cellObject + ": " + this.cellObject2;
		}
	}

	//##################################################
	[EditorHelp("Is Grid Cell Blocked", "Checks if a battle grid cell on a game object is blocked (i.e. 'Blocked' enabled " +
	                                    "in the settings of the grid cell type).\n" +
										"If the cell is blocked, 'Success' will be executed, otherwise (or if no cell " +
										"on the game object) 'Failed'.")]
	[NodeInfo("Battle/Grid Cell",
			  "Check/Battle")]
	/// <summary>
	/// Checks if a grid cell on a game object is blocked.
	/// </summary>
	public class IsGridCellBlockedNode : BaseSchematicCheckNode
	{
		[EditorHelp("Needed", "Either all or only one of the used cells must be blocked.")]
		public Needed needed = Needed.All;
		[EditorSeparator]
		[EditorTitleLabel("Cell Object")]
		public SchematicObjectSelection cellObject =
			new SchematicObjectSelection("cell");

		public IsGridCellBlockedNode()
			: base()
		{
			
		}
		
		public override void Execute(Schematic schematic)
		{
			if (this.DoCheck(this.cellObject.GetObjects(schematic)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Same Needed loop as the empty check, testing IsBlocked instead. Under All, a non-cell
		/// object fails the check, and an empty list returns false.
		/// </summary>
		private bool DoCheck(List<GameObject> list)
		{
			bool hasCheck = false;
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i] != null)
				{
					var cell = list[i].GetComponent<BattleGridCellComponent>();
					if (cell != null && cell.IsBlocked)
					{
						if (Needed.One == this.needed)
						{
							return true;
						}
						hasCheck = true;
					}
					else if (Needed.All == this.needed)
					{
						return false;
					}
				}
			}
			return hasCheck;
		}
		
		public override string GetNodeDetails()
		{
			return this.cellObject.ToString();
		}
	}

	//##################################################
	[EditorHelp("Set Grid Cell Combatant", "Set's a combatant to occupy a battle grid cell.\n" +
		                                   "Only possible if the combatant is spawned and the cell is not blocked " +
										   "and currently not occupied by another combatant.\n" +
										   "This will only be performed during grid battles.")]
	[NodeInfo("Battle/Grid Cell")]
	/// <summary>
	/// Sets the combatant of a grid cell.
	/// </summary>
	public class SetGridCellCombatantNode : BaseSchematicNode
	{
		[EditorHelp("Place At Cell", "Place the combatant at the position of the grid cell.")]
		[EditorTitleLabel("Combatant Settings")]
		public bool placeAtCell = false;
		public SchematicObjectSelection combatantObject = new SchematicObjectSelection();
		[EditorHelp("Set As", "Select how the combatant will use the cell:\n" +
							  "- Combatant: The combatant will be set as the cell's occupying combatant (only done " +
							  "on free cells).\n" +
						      "- Guest: The combatant will be a guest on the cell, while occupying another cell.\n" +
						      "- Move: The combatant is currently moving over the cell.\n" +
							  "- Remove: The combatant is removed from the cell.")]
		[EditorSeparator]
		[EditorTitleLabel("Grid Cell Settings")]
		public SetCellCombatantType setType = SetCellCombatantType.Combatant;
		[EditorHelp("Use Nearest Cell", "Use the nearest grid cell that isn't blocked and not occupied by another combatant.")]
		public bool useNearestCell = false;
		[EditorCondition("useNearestCell", false)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection cellObject = new SchematicObjectSelection("cell");
		
		public SetGridCellCombatantNode()
			: base()
		{
			
		}
		
		/// <summary>
		/// Does nothing without an active battle grid or when the combatant has no spawned game
		/// object, but always continues to next.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (ORK.Battle.Grid != null)
			{
				var combatant = this.combatantObject.GetCombatant(schematic);
				if (combatant != null && combatant.GameObject != null)
				{
					if (this.useNearestCell)
					{
						// Searches the whole grid with no distance limit for a cell near the
						// combatant's position. The cell must be unblocked, and it must also be
						// empty only when setting as Combatant. If no cell matches, Set receives
						// null and does nothing.
						this.Set(ORK.Battle.Grid.GetNearestCell(combatant.GameObject.transform.position, 
						                                        float.PositiveInfinity, 
						                                        c => BattleGridHelper.IsUnblockedCell(c) && 
						                                             (SetCellCombatantType.Combatant != this.setType || 
						                                              BattleGridHelper.IsEmptyCell(c))), 
						         combatant);
					}
					else
					{
						var list = this.cellObject.GetObjects(schematic);
						// Stops at the first cell where Set succeeds, except for Guest, which
						// keeps going and adds the combatant as a guest on every valid cell.
						for (int i = 0; i < list.Count; ++i)
						{
							if (list[i] != null && this.Set(BattleGridHelper.GetCell(list[i]), combatant) 
							    && SetCellCombatantType.Guest != this.setType)
							{
								break;
							}
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Applies setType to one cell and reports whether it was applied. Null or blocked cells
		/// are rejected. Only the Combatant type also requires the cell to be empty, so Guest, Move
		/// and Remove work on occupied cells.
		/// </summary>
		private bool Set(BattleGridCellComponent cell, Combatant combatant)
		{
			if (cell != null && !cell.IsBlocked && 
				(SetCellCombatantType.Combatant != this.setType || BattleGridHelper.IsEmptyCell(cell)))
			{
				if (SetCellCombatantType.Combatant == this.setType)
				{
					cell.SetCombatant(combatant, false);
				}
				else if (SetCellCombatantType.Guest == this.setType)
				{
					cell.AddGuest(combatant);
				}
				else if (SetCellCombatantType.Move == this.setType)
				{
					combatant.Grid.SetMoveCell(cell);
				}
				else if (SetCellCombatantType.Remove == this.setType)
				{
					cell.RemoveCombatant(combatant);
				}
				// Placement runs after the cell state changes, for every type including Remove.
				if (this.placeAtCell)
				{
					cell.Place(combatant, false, true);
				}
				return true;
			}
			return false;
		}
		
		public override string GetNodeDetails()
		{
			return this.combatantObject + (this.useNearestCell ? ": nearest cell"
													 : ": " + this.cellObject);
		}
	}
	
	//##################################################
	[EditorHelp("Swap Grid Cell Combatants", "Exchange the combatants of two grid cells.\n" +
						                     "If one cell is empty, the combatant will be moved to the empty cell " +
						                     "(if it's not blocked).\n" +
						                     "Can only only be used by single occupant cells. This will only " +
						                     "be performed during grid battles.")]
	[NodeInfo("Battle/Grid Cell")]
	/// <summary>
	/// Swaps two cell's combatants.
	/// </summary>
	public class SwapGridCellCombatantsNode : BaseSchematicNode
	{
		[EditorHelp("Place At Cell", "Place the combatant at the position of the grid cell.")]
		public bool placeAtCell = false;
		[EditorSeparator]
		[EditorTitleLabel("Cell 1")]
		public SchematicObjectSelection cellObject = new SchematicObjectSelection("cell");
		[EditorSeparator]
		[EditorTitleLabel("Cell 2")]
		public SchematicObjectSelection cellObject2 = new SchematicObjectSelection("cell2");
		
		public SwapGridCellCombatantsNode()
			: base()
		{
			
		}
		
		/// <summary>
		/// Only the first cell is checked for being unblocked; the second is passed as resolved,
		/// which may be null.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (ORK.Battle.Grid != null)
			{
				var cell = BattleGridHelper.GetCell(this.cellObject.GetObjects(schematic));
				if (cell != null && !cell.IsBlocked)
				{
					cell.SwapCombatants(BattleGridHelper.GetCell(this.cellObject2.GetObjects(schematic)), 
					                    this.placeAtCell);
				}
			}
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.cellObject + " - " + this.cellObject2;
		}
	}

	//##################################################
	[EditorHelp("Change Grid Cell Type", "Changes or resets the grid cell type of a cell (or combatant's cell).\n" +
								         "If the cell's prefab is shown, the prefab will be destroyed and the new prefab is spawned.")]
	[NodeInfo("Battle/Grid Cell")]
	/// <summary>
	/// Changes the grid cell type of a cell.
	/// </summary>
	public class ChangeGridCellTypeNode : BaseSchematicNode
	{
		[EditorTitleLabel("Cell Object")]
		public SchematicObjectSelection cellObject = new SchematicObjectSelection("cell");
		[EditorHelp("Reset Cell Type", "Resets the cell to use it's original cell type.")]
		[EditorSeparator]
		public bool reset = false;
		[EditorHelp("Grid Cell Type", "Select the grid cell type that will be used.")]
		[EditorCondition("reset", false)]
		[EditorEndCondition]
		public AssetSelection<BattleGridCellTypeAsset> gridCellType = new AssetSelection<BattleGridCellTypeAsset>();

		public ChangeGridCellTypeNode()
			: base()
		{

		}

		/// <summary>
		/// Runs only when resetting or when a cell type asset is selected; otherwise no cells are
		/// touched.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (this.reset || this.gridCellType.StoredAsset != null)
			{
				var list = this.cellObject.GetObjects(schematic);
				for (int i = 0; i < list.Count; ++i)
				{
					if (list[i] != null)
					{
						var cell = BattleGridHelper.GetCell(list[i]);
						// Cells that already have the chosen type are skipped, while reset always
						// applies.
						if (cell != null && (this.reset || !this.gridCellType.Is(cell.CellType)))
						{
							if (this.reset)
							{
								// Clearing the override hands control back to the cell's own type.
								cell.CellTypeOverride = null;
							}
							else
							{
								// Assigns the asset's settings object as the override; the help
								// text says a shown prefab is then replaced.
								cell.CellTypeOverride = this.gridCellType.StoredAsset.Settings;
							}
						}
					}
				}
				// Returns the selection list to GameObjectLists after all cells are processed; a
				// list that never reaches this loop is not returned.
				GameObjectLists.Add(list);
			}
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Shows the cell selection plus either "reset" or the chosen cell type.
		/// </summary>
		public override string GetNodeDetails()
		{
			return this.cellObject + ": " + (this.reset ? "reset" : this.gridCellType.ToString());
		}
	}
}
