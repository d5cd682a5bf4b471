/*
 * Tracks the battle grid cell a combatant stands on, plus the extra cells it covers when a
 * cell-size area applies, and keeps the occupant and guest records, highlights, battle spot and
 * grid formation of those cells in step with it. The Cell setter is the main path: it stops
 * highlights on the old cells, restores other occupants' highlights, releases the size cells and
 * the old cell, then occupies the new cell, claims size cells, highlights them and moves the
 * battle spot. SetMoveCell and AddGuestCell write the field directly for cases where the combatant
 * is only a guest. The distance, range, diagonal and cell-type queries treat the combatant as the
 * set of its main cell plus its size cells, and the Combatant overloads widen this to the target's
 * cells too.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Combatants
{
   public class CombatantGrid
   {
      /// <summary>
      /// The combatant whose grid position this instance tracks; every occupant, guest and
      /// highlight call is made on its behalf.
      /// </summary>
      private Combatant owner;
      /// <summary>
      /// Main cell. The setter, SetMoveCell and AddGuestCell all write it, and when it is null
      /// every query in the class returns its empty result.
      /// </summary>
      private BattleGridCellComponent gridCell;
      /// <summary>
      /// Extra cells covered by the cell-size area, excluding the main cell. The list is created
      /// once and then reused, since RemoveSizeCells clears it but keeps the instance.
      /// </summary>
      private List<BattleGridCellComponent> sizeGridCells;
      /// <summary>
      /// Cell this combatant has reserved for AI use. It is mirrored in that cell's MarkedForAI.
      /// </summary>
      private BattleGridCellComponent cellMarkedForAI;
      /// <summary>
      /// Cells joined as a guest through AddGuestCell. It is created lazily and kept free of
      /// duplicates.
      /// </summary>
      private List<BattleGridCellComponent> guestGridCells;
      /// <summary>
      /// Created lazily by Stored, so a null value means no cell has been stored yet.
      /// </summary>
      private StoredCell storedCell;

      public CombatantGrid(Combatant owner)
      {
         this.owner = owner;
      }

      /// <summary>
      /// The combatant's own setting wins when ownGridMoveOver is set; otherwise the global move
      /// command setting applies. MoveOverEnemies follows the same rule.
      /// </summary>
      public virtual bool MoveOverAllies
      {
         get
         {
            return owner.Setting.ownGridMoveOver ? owner.Setting.gridMoveOverAllies : ORK.BattleGridSettings.moveCommand.moveOverAllies;
         }
      }
      public virtual bool MoveOverEnemies
      {
         get
         {
            return owner.Setting.ownGridMoveOver ? owner.Setting.gridMoveOverEnemies : ORK.BattleGridSettings.moveCommand.moveOverEnemies;
         }
      }

      public BattleGridCellComponent Cell
      {
         get
         {
            return this.gridCell;
         }
         set
         {
            if (this.gridCell != value)
            {
               // Any open target tooltip shortcut is taken and cleared here so it can be reapplied
               // once the highlights have been rebuilt for the new cell.
               IShortcut shortcut = owner.Battle.BattleMenu != null ? owner.Battle.BattleMenu.TargetHighlight.GetAndClearTooltipShortcut() : null;
               // This is read before the highlights are stopped, so the selection highlight is
               // turned off on the old cell and back on for the new one only if it was active.
               bool flag = owner.Actions.IsSelectingCellHighlight;
               if (this.gridCell != null)
               {
                  this.StopHighlightCells(ORK.BattleGridHighlights.GetCombatantCellHighlight(this.owner));
                  if (flag)
                  {
                     this.owner.Actions.SelectingGridHighlight(false);
                  }
                  if (this.sizeGridCells != null)
                  {
                     // The owner's highlight has just been stopped on all its cells. Cells where
                     // the owner was only a guest of another main occupant get that occupant's
                     // highlight reapplied.
                     for (int index = 0; index < this.sizeGridCells.Count; ++index)
                     {
                        Combatant mainOccupant = this.sizeGridCells[index].MainOccupant;
                        if (mainOccupant != null && mainOccupant != this.owner && !this.sizeGridCells[index].IsOccupant(this.owner))
                        {
                           BattleGridHelper.Highlight(this.sizeGridCells[index], ORK.BattleGridHighlights.GetCombatantCellHighlight(this.sizeGridCells[index].MainOccupant));
                        }
                     }
                  }
                  this.RemoveSizeCells();
                  if (this.gridCell.IsOccupant(this.owner))
                  {
                     // The field is cleared before the cell releases the owner, so any read of
                     // Cell during the release sees no cell.
                     BattleGridCellComponent gridCell = this.gridCell;
                     this.gridCell = null;
                     gridCell.SetCombatant(this.owner, false, true);
                  }
                  else if (this.gridCell.HasOccupant)
                  {
                     // Here the owner was not an occupant but someone else is, so that combatant's
                     // highlight is restored on the cell being left.
                     BattleGridHelper.Highlight(this.gridCell, ORK.BattleGridHighlights.GetCombatantCellHighlight(this.gridCell.MainOccupant));
                  }
               }
               // The field is set before SetCombatant runs. An assignment of the same cell during
               // that call therefore fails the inequality check and does nothing.
               this.gridCell = value;
               if (this.gridCell != null)
               {
                  // The main cell is occupied with false, while size cells are occupied with true
                  // in AddSizeCells.
                  this.gridCell.SetCombatant(this.owner, false);
                  this.AddSizeCells();
                  this.HighlightCells(ORK.BattleGridHighlights.GetCombatantCellHighlight(this.owner));
                  if (flag)
                  {
                     this.owner.Actions.SelectingGridHighlight(true);
                  }
                  // The position is only set when the battle spot is not the cell's own object.
                  if (this.owner.Object.BattleSpot != this.gridCell.gameObject)
                  {
                     this.owner.Object.SetBattleSpotPosition(this.gridCell.transform.position);
                  }
                  if (this.owner.Group.InGridFormation)
                  {
                     this.owner.Group.GridFormation.CombatantCellChanged(this.owner);
                  }
               }
               // This restores the tooltip taken at the start. It runs even when the new value is
               // null.
               if (shortcut != null)
               {
                  this.owner.Battle.BattleMenu.TargetHighlight.TooltipAction(shortcut);
               }
            }
         }
      }

      public BattleGridCellComponent CellMarkedForAI
      {
         get
         {
            return this.cellMarkedForAI;
         }
         // Only one cell is marked at a time. The old cell's mark is cleared only if it still
         // names this owner, so a mark another combatant has since taken over stays in place. The
         // field is nulled first so re-entrant reads see no marked cell.
         set
         {
            if (this.cellMarkedForAI != value)
            {
               if (this.cellMarkedForAI != null && this.cellMarkedForAI.MarkedForAI == this.owner)
               {
                  BattleGridCellComponent markedForAi = this.cellMarkedForAI;
                  this.cellMarkedForAI = null;
                  markedForAi.MarkedForAI = null;
               }
               this.cellMarkedForAI = value;
               if (this.cellMarkedForAI != null)
               {
                  this.cellMarkedForAI.MarkedForAI = this.owner;
               }
            }
         }
      }

      /// <summary>
      /// Moves the combatant onto a cell, or makes it a guest there when the cell can't be
      /// occupied. A null cell is ignored and the current cell is kept.
      /// </summary>
      public void SetMoveCell(BattleGridCellComponent cell)
      {
         if (cell != null)
         {
            if (this.gridCell != null)
            {
               // Leaving as a guest also releases the size cells here. Leaving as an occupant only
               // releases the main cell at this point.
               if (this.gridCell.IsGuest(this.owner))
               {
                  this.gridCell.RemoveGuest(this.owner);
                  this.RemoveSizeCells();
               }
               if (this.gridCell.IsOccupant(this.owner))
               {
                  this.gridCell.SetCombatant(this.owner, false, true);
               }
               this.gridCell = null;
            }
            // On the occupy branch the field stays null here. Only the guest branch below assigns
            // it directly, which skips the setter's highlight handling.
            if (cell.CanOccupy(this.owner))
            {
               cell.SetCombatant(this.owner, false);
            }
            else
            {
               this.gridCell = cell;
               this.gridCell.AddGuest(this.owner);
               this.AddSizeCells();
               if (this.owner.Object.BattleSpot != this.gridCell.gameObject)
               {
                  this.owner.Object.SetBattleSpotPosition(this.gridCell.transform.position);
               }
               if (this.owner.Group.InGridFormation)
               {
                  this.owner.Group.GridFormation.CombatantCellChanged(this.owner);
               }
            }
         }
      }

      /// <summary>
      /// Moving needs a cell, a move range above zero, no status effect that blocks all actions or
      /// stops movement, and a move state of Available. For example, a range of 0 gives false even
      /// with everything else met.
      /// </summary>
      public bool CanMove
      {
         get
         {
            return this.gridCell != null && this.owner.Battle.GridMoveRange > 0.0f && (!this.owner.Status.Effects.BlockAllActions && !this.owner.Status.Effects.StopMovement) && (this.owner.Battle.GridMoveState == GridMoveState.Available);
         }
      }
      /// <summary>
      /// As with the move-over flags, the combatant's own setting overrides the global combatant
      /// setting when ownGridCellSize is set.
      /// </summary>
      protected virtual bool UseGridCellSize
      {
         get
         {
            return owner.Setting.ownGridCellSize ? owner.Setting.useGridCellSize : ORK.Combatants.useGridCellSize;
         }
      }
      /// <summary>
      /// Returns null whenever UseGridCellSize is false, so every caller checks UseGridCellSize
      /// before using this.
      /// </summary>
      protected virtual GridCellAreaSettings GridCellSize
      {
         get
         {
            if (owner.Setting.ownGridCellSize)
            {
               if (this.owner.Setting.useGridCellSize)
               {
                  return owner.Setting.gridCellSize;
               }
            }
            else if (ORK.Combatants.useGridCellSize)
            {
               return ORK.Combatants.gridCellSize;
            }
            return null;
         }
      }

      /// <summary>
      /// Fills sizeGridCells from the area around the main cell, then claims each one. A cell that
      /// is free, or already held by the owner, is occupied. A cell held by someone else only gets
      /// the owner as a guest. Nothing happens without a main cell or with the size area off.
      /// </summary>
      public void AddSizeCells()
      {
         if (this.UseGridCellSize && this.gridCell != null)
         {
            if (this.sizeGridCells == null)
            {
               this.sizeGridCells = new List<BattleGridCellComponent>();
            }
            // Direction -1 is passed here, while the highlight helpers pass a caller-given
            // direction.
            GridCellSize.GetCells(this.owner, this.owner.Call, this.gridCell, -1, null, true, ref this.sizeGridCells);
            // The area may include the origin. The main cell is removed so the list holds only the
            // extra cells, which CellCount and GetCell depend on.
            this.sizeGridCells.Remove(this.gridCell);
            for (int index = 0; index < this.sizeGridCells.Count; ++index)
            {
               if (!this.sizeGridCells[index].HasOccupant || this.sizeGridCells[index].IsOccupant(this.owner))
               {
                  this.sizeGridCells[index].SetCombatant(this.owner, true);
               }
               else
               {
                  this.sizeGridCells[index].AddGuest(this.owner);
               }
            }
         }
      }

      /// <summary>
      /// This undoes AddSizeCells cell by cell, releasing occupancy or guest status to match how
      /// each cell was claimed. It then empties the list.
      /// </summary>
      public void RemoveSizeCells()
      {
         if (this.UseGridCellSize && this.sizeGridCells != null)
         {
            for (int index = 0; index < this.sizeGridCells.Count; ++index)
            {
               if (this.sizeGridCells[index].IsOccupant(this.owner))
               {
                  this.sizeGridCells[index].SetCombatant(this.owner, true, true);
               }
               else
               {
                  this.sizeGridCells[index].RemoveGuest(this.owner);
               }
            }
            this.sizeGridCells.Clear();
         }
      }

      /// <summary>
      /// In local space the covered cells depend on orientation. Releasing and re-occupying the
      /// same main cell lets them be worked out again. The local keeps a handle on that cell across
      /// the two calls.
      /// </summary>
      public void UpdateSizeCells()
      {
         if (this.InLocalSpace && this.gridCell != null)
         {
            BattleGridCellComponent gridCell = this.gridCell;
            gridCell.SetCombatant(this.owner, false, true);
            gridCell.SetCombatant(this.owner, false);
         }
      }

      public bool HasGuestCells
      {
         get
         {
            return this.guestGridCells != null && this.guestGridCells.Count > 0;
         }
      }

      /// <summary>
      /// Adding the same cell twice has no effect. The first guest cell becomes the main cell if
      /// there is none, together with its size cells, battle spot and formation update.
      /// </summary>
      public void AddGuestCell(BattleGridCellComponent cell)
      {
         if (this.guestGridCells == null)
         {
            this.guestGridCells = new List<BattleGridCellComponent>();
         }
         if (!this.guestGridCells.Contains(cell))
         {
            this.guestGridCells.Add(cell);
            cell.AddGuest(this.owner);
            if (this.gridCell == null)
            {
               this.gridCell = cell;
               this.AddSizeCells();
               if (this.owner.Object.BattleSpot != this.gridCell.gameObject)
               {
                  this.owner.Object.SetBattleSpotPosition(this.gridCell.transform.position);
               }
               if (this.owner.Group.InGridFormation)
               {
                  this.owner.Group.GridFormation.CombatantCellChanged(this.owner);
               }
            }
         }
      }

      /// <summary>
      /// The cell is only dropped from the guest list. The main cell stays as it is even when it is
      /// this same cell.
      /// </summary>
      public void RemoveGuestCell(BattleGridCellComponent cell)
      {
         if (this.guestGridCells != null && this.guestGridCells.Contains(cell))
         {
            this.guestGridCells.Remove(cell);
            cell.RemoveGuest(this.owner);
         }
      }

      /// <summary>
      /// Reapplies the owner's highlight on all its cells. The cell-selection highlight is also
      /// reapplied when selection is active. StopHighlights is the exact reverse.
      /// </summary>
      public void StartHighlights()
      {
         this.HighlightCells(ORK.BattleGridHighlights.GetCombatantCellHighlight(this.owner));
         if (this.owner.Actions.IsSelectingCellHighlight)
         {
            this.owner.Actions.SelectingGridHighlight(true);
         }
      }

      public void StopHighlights()
      {
         this.StopHighlightCells(ORK.BattleGridHighlights.GetCombatantCellHighlight(this.owner));
         if (this.owner.Actions.IsSelectingCellHighlight)
         {
            this.owner.Actions.SelectingGridHighlight(false);
         }
      }

      public void HighlightCells(GridCellHighlight type)
      {
         if (this.gridCell != null)
         {
            BattleGridHelper.Highlight(this.gridCell, type);
         }
         if (this.sizeGridCells != null && this.sizeGridCells.Count > 0)
         {
            BattleGridHelper.Highlight(this.sizeGridCells, type);
         }
      }

      public void StopHighlightCells(GridCellHighlight type)
      {
         if (this.gridCell != null)
         {
            BattleGridHelper.StopHighlight(this.gridCell, type);
         }
         if (this.sizeGridCells != null && this.sizeGridCells.Count > 0)
         {
            BattleGridHelper.StopHighlight(this.sizeGridCells, type);
         }
      }

      /// <summary>
      /// Preview variant for a cell the combatant is not on, oriented by direction. A new list is
      /// built per call, and the origin cell is added if the area left it out, so the target cell
      /// is always highlighted.
      /// </summary>
      public void HighlightCells(BattleGridCellComponent cell, int direction, GridCellHighlight type)
      {
         if (cell != null)
         {
            if (this.UseGridCellSize)
            {
               List<BattleGridCellComponent> battleGridCellComponentList = new List<BattleGridCellComponent>();
               GridCellSize.GetCells(this.owner, this.owner.Call, cell, direction, null, true, ref battleGridCellComponentList);
               if (!battleGridCellComponentList.Contains(cell))
               {
                  battleGridCellComponentList.Add(cell);
               }
               BattleGridHelper.Highlight(battleGridCellComponentList, type);
            }
            else
            {
               BattleGridHelper.Highlight(cell, type);
            }
         }
      }

      /// <summary>
      /// Mirror of the preview highlight above. It must get the same cell and direction to stop the
      /// same set of cells.
      /// </summary>
      public void StopHighlightCells(BattleGridCellComponent cell, int direction, GridCellHighlight type)
      {
         if (cell != null)
         {
            if (this.UseGridCellSize)
            {
               List<BattleGridCellComponent> battleGridCellComponentList = new List<BattleGridCellComponent>();
               GridCellSize.GetCells(this.owner, this.owner.Call, cell, direction, null, true, ref battleGridCellComponentList);
               if (!battleGridCellComponentList.Contains(cell))
               {
                  battleGridCellComponentList.Add(cell);
               }
               BattleGridHelper.StopHighlight(battleGridCellComponentList, type);
            }
            else
            {
               BattleGridHelper.StopHighlight(cell, type);
            }
         }
      }

      /// <summary>
      /// Returns true if any pair of this combatant's cells and the target's cells has a distance
      /// that passes CheckValue and the optional origin check. The target's main cell is tried
      /// first, then each of its size cells.
      /// </summary>
      public bool CheckDistance(Combatant combatant, bool blockDiagonalDistance1, int checkFor, int checkFor2, ValueCheckType valueCheck, GridCellOriginCheck check = null)
      {
         if (this.gridCell != null && combatant != null && combatant.Grid.Cell != null)
         {
            if (this.CheckDistance(combatant.Grid.Cell, blockDiagonalDistance1, checkFor, checkFor2, valueCheck, check))
            {
               return true;
            }
            if (combatant.Grid.sizeGridCells != null)
            {
               for (int index = 0; index < combatant.Grid.sizeGridCells.Count; ++index)
               {
                  if (this.CheckDistance(combatant.Grid.sizeGridCells[index], blockDiagonalDistance1, checkFor, checkFor2, valueCheck, check))
                  {
                     return true;
                  }
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Tries this combatant's main cell, then each size cell, against the one cell. The first
      /// pair that passes both the value check and the origin check ends the search.
      /// </summary>
      public bool CheckDistance(BattleGridCellComponent cell, bool blockDiagonalDistance1, int checkFor, int checkFor2, ValueCheckType valueCheck, GridCellOriginCheck check = null)
      {
         if (this.gridCell != null && cell != null)
         {
            if (ValueHelper.CheckValue(this.gridCell.CubeCoord.Distance(cell.CubeCoord, blockDiagonalDistance1), checkFor, checkFor2, valueCheck) && (check == null || check(this.owner, this.gridCell, cell)))
            {
               return true;
            }
            if (this.sizeGridCells != null)
            {
               for (int index = 0; index < this.sizeGridCells.Count; ++index)
               {
                  if (ValueHelper.CheckValue(this.sizeGridCells[index].CubeCoord.Distance(cell.CubeCoord, blockDiagonalDistance1), checkFor, checkFor2, valueCheck) && (check == null || check(this.owner, this.sizeGridCells[index], cell)))
                  {
                     return true;
                  }
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Compares only the two main cells. Both bounds are inclusive, so min 1 and max 1 accept
      /// only distance 1.
      /// </summary>
      public bool InRangeNoCellSize(Combatant combatant, bool blockDiagonalDistance1, int minDistance, int maxDistance, GridCellOriginCheck check)
      {
         if (this.gridCell != null && combatant != null && combatant.Grid.Cell != null)
         {
            int num = this.gridCell.CubeCoord.Distance(combatant.Grid.Cell.CubeCoord, blockDiagonalDistance1);
            if (num >= minDistance && num <= maxDistance && (check == null || check(this.owner, this.gridCell, combatant.Grid.Cell)))
            {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// True if the cell-level InRange holds for the target's main cell or for any one of its size
      /// cells.
      /// </summary>
      public bool InRange(Combatant combatant, bool blockDiagonalDistance1, int minDistance, int maxDistance, GridCellOriginCheck check)
      {
         if (this.gridCell != null && combatant != null && combatant.Grid.Cell != null)
         {
            if (this.InRange(combatant.Grid.Cell, blockDiagonalDistance1, minDistance, maxDistance, check))
            {
               return true;
            }
            if (combatant.Grid.sizeGridCells != null)
            {
               for (int index = 0; index < combatant.Grid.sizeGridCells.Count; ++index)
               {
                  if (this.InRange(combatant.Grid.sizeGridCells[index], blockDiagonalDistance1, minDistance, maxDistance, check))
                  {
                     return true;
                  }
               }
            }
         }
         return false;
      }

      /// <summary>
      /// The minimum must hold for every one of this combatant's cells, while the maximum only has
      /// to hold for one cell that also passes the check. For example, with min 2, max 3 and cells
      /// at distances 1 and 3, the result is false because one cell is too close. With min 0 the
      /// minimum test is skipped.
      /// </summary>
      public bool InRange(BattleGridCellComponent cell, bool blockDiagonalDistance1, int minDistance, int maxDistance, GridCellOriginCheck check)
      {
         if (this.gridCell != null && cell != null)
         {
            if (minDistance > 0)
            {
               if (this.gridCell.CubeCoord.Distance(cell.CubeCoord, blockDiagonalDistance1) < minDistance)
               {
                  return false;
               }
               if (this.sizeGridCells != null)
               {
                  for (int index = 0; index < this.sizeGridCells.Count; ++index)
                  {
                     if (this.sizeGridCells[index].CubeCoord.Distance(cell.CubeCoord, blockDiagonalDistance1) < minDistance)
                     {
                        return false;
                     }
                  }
               }
            }
            if (this.gridCell.CubeCoord.Distance(cell.CubeCoord, blockDiagonalDistance1) <= maxDistance && (check == null || check(this.owner, this.gridCell, cell)))
            {
               return true;
            }
            if (this.sizeGridCells != null)
            {
               for (int index = 0; index < this.sizeGridCells.Count; ++index)
               {
                  if (this.sizeGridCells[index].CubeCoord.Distance(cell.CubeCoord, blockDiagonalDistance1) <= maxDistance && (check == null || check(this.owner, this.sizeGridCells[index], cell)))
                  {
                     return true;
                  }
               }
            }
         }
         return false;
      }

      /// <summary>
      /// The smallest distance over all pairs of this combatant's cells and the target's cells.
      /// Without a cell on either side it returns int.MaxValue.
      /// </summary>
      public int GetLowestDistance(Combatant combatant, bool blockDiagonalDistance1)
      {
         int num = int.MaxValue;
         if (this.gridCell != null && combatant != null && combatant.Grid.Cell != null)
         {
            num = this.GetLowestDistance(combatant.Grid.Cell, blockDiagonalDistance1);
            if (combatant.Grid.sizeGridCells != null)
            {
               for (int index = 0; index < combatant.Grid.sizeGridCells.Count; ++index)
               {
                  int distance = this.GetLowestDistance(combatant.Grid.sizeGridCells[index], blockDiagonalDistance1);
                  if (distance < num)
                  {
                     num = distance;
                  }
               }
            }
         }
         return num;
      }

      /// <summary>
      /// The main cell's distance is the start, and any size cell that is closer replaces it.
      /// </summary>
      public int GetLowestDistance(BattleGridCellComponent cell, bool blockDiagonalDistance1)
      {
         int num = int.MaxValue;
         if (this.gridCell != null && cell != null)
         {
            num = this.gridCell.CubeCoord.Distance(cell.CubeCoord, blockDiagonalDistance1);
            if (this.sizeGridCells != null)
            {
               for (int index = 0; index < this.sizeGridCells.Count; ++index)
               {
                  int distance = this.sizeGridCells[index].CubeCoord.Distance(cell.CubeCoord, blockDiagonalDistance1);
                  if (distance < num)
                  {
                     num = distance;
                  }
               }
            }
         }
         return num;
      }

      /// <summary>
      /// The largest distance over all pairs of cells. As with the lowest distance, it returns
      /// int.MaxValue when either side has no cell, not zero.
      /// </summary>
      public int GetFarthestDistance(Combatant combatant, bool blockDiagonalDistance1)
      {
         int num = int.MaxValue;
         if (this.gridCell != null && combatant != null && combatant.Grid.Cell != null)
         {
            num = this.GetFarthestDistance(combatant.Grid.Cell, blockDiagonalDistance1);
            if (combatant.Grid.sizeGridCells != null)
            {
               for (int index = 0; index < combatant.Grid.sizeGridCells.Count; ++index)
               {
                  int distance = this.GetFarthestDistance(combatant.Grid.sizeGridCells[index], blockDiagonalDistance1);
                  if (num < distance)
                  {
                     num = distance;
                  }
               }
            }
         }
         return num;
      }

      /// <summary>
      /// For example, if the main cell is at 2 and the size cells are at 4 and 3, the result is 4.
      /// </summary>
      public int GetFarthestDistance(BattleGridCellComponent cell, bool blockDiagonalDistance1)
      {
         int num = int.MaxValue;
         if (this.gridCell != null && cell != null)
         {
            num = this.gridCell.CubeCoord.Distance(cell.CubeCoord, blockDiagonalDistance1);
            if (this.sizeGridCells != null)
            {
               for (int index = 0; index < this.sizeGridCells.Count; ++index)
               {
                  int distance = this.sizeGridCells[index].CubeCoord.Distance(cell.CubeCoord, blockDiagonalDistance1);
                  if (num < distance)
                  {
                     num = distance;
                  }
               }
            }
         }
         return num;
      }

      /// <summary>
      /// Averages the per-cell averages of the target's cells, using integer division. For example,
      /// per-cell averages of 3 for the target's main cell and 2 and 2 for its two size cells give
      /// 7 / 3 = 2. It returns 0 when either side has no cell.
      /// </summary>
      public int GetAverageDistance(Combatant combatant, bool blockDiagonalDistance1)
      {
         int num = 0;
         if (this.gridCell != null && combatant != null && combatant.Grid.Cell != null)
         {
            num = this.GetAverageDistance(combatant.Grid.Cell, blockDiagonalDistance1);
            if (combatant.Grid.sizeGridCells != null && combatant.Grid.sizeGridCells.Count > 0)
            {
               for (int index = 0; index < combatant.Grid.sizeGridCells.Count; ++index)
               {
                  num += this.GetAverageDistance(combatant.Grid.sizeGridCells[index], blockDiagonalDistance1);
               }
               num /= combatant.Grid.sizeGridCells.Count + 1;
            }
         }
         return num;
      }

      /// <summary>
      /// Integer average of the distances from this combatant's cells to the cell, truncated. For
      /// example, distances 2, 3 and 3 give 8 / 3 = 2. With no size cells the single distance is
      /// returned as is.
      /// </summary>
      public int GetAverageDistance(BattleGridCellComponent cell, bool blockDiagonalDistance1)
      {
         int num = 0;
         if (this.gridCell != null && cell != null)
         {
            num = this.gridCell.CubeCoord.Distance(cell.CubeCoord, blockDiagonalDistance1);
            if (this.sizeGridCells != null && this.sizeGridCells.Count > 0)
            {
               for (int index = 0; index < this.sizeGridCells.Count; ++index)
               {
                  num += this.sizeGridCells[index].CubeCoord.Distance(cell.CubeCoord, blockDiagonalDistance1);
               }
               num /= this.sizeGridCells.Count + 1;
            }
         }
         return num;
      }

      /// <summary>
      /// True if any of this combatant's cells lies square-diagonal to any of the target's cells.
      /// </summary>
      public bool CheckDiagonal(Combatant combatant)
      {
         if (this.gridCell != null && combatant != null && combatant.Grid.Cell != null)
         {
            if (this.CheckDiagonal(combatant.Grid.Cell))
            {
               return true;
            }
            if (combatant.Grid.sizeGridCells != null)
            {
               for (int index = 0; index < combatant.Grid.sizeGridCells.Count; ++index)
               {
                  if (this.CheckDiagonal(combatant.Grid.sizeGridCells[index]))
                  {
                     return true;
                  }
               }
            }
         }
         return false;
      }

      public bool CheckDiagonal(BattleGridCellComponent cell)
      {
         if (this.gridCell != null && cell != null)
         {
            if (CubeCoord.IsSquareDiagonal(this.gridCell.CubeCoord, cell.CubeCoord))
            {
               return true;
            }
            if (this.sizeGridCells != null)
            {
               for (int index = 0; index < this.sizeGridCells.Count; ++index)
               {
                  if (CubeCoord.IsSquareDiagonal(this.sizeGridCells[index].CubeCoord, cell.CubeCoord))
                  {
                     return true;
                  }
               }
            }
         }
         return false;
      }

      /// <summary>
      /// True only when the size area is on and defined in local space. Only then does orientation
      /// change the covered cells.
      /// </summary>
      public bool InLocalSpace
      {
         get
         {
            return this.UseGridCellSize && GridCellSize.InLocalSpace;
         }
      }

      /// <summary>
      /// 0 without a main cell, otherwise 1 plus the number of size cells. Valid GetCell indices
      /// run from 0 to CellCount minus 1.
      /// </summary>
      public int CellCount
      {
         get
         {
            return this.gridCell != null ? (this.sizeGridCells != null ? this.sizeGridCells.Count + 1 : 1) : 0;
         }
      }

      /// <summary>
      /// Index 0 or any negative index gives the main cell, which may be null. Higher indices map
      /// to sizeGridCells[index - 1]. For example, with two size cells, index 2 gives
      /// sizeGridCells[1] and index 3 gives null.
      /// </summary>
      public BattleGridCellComponent GetCell(int index)
      {
         if (index <= 0)
         {
            return this.gridCell;
         }
         if (this.sizeGridCells != null)
         {
            index--;
            if (index < this.sizeGridCells.Count)
            {
               return this.sizeGridCells[index];
            }
         }
         return null;
      }

      /// <summary>
      /// A blocked cell always fails. Otherwise the cell passes if the owner can occupy it, or if
      /// moving onto its own cells is enabled globally and the owner already occupies it.
      /// </summary>
      public bool OccupyCheck(BattleGridCellComponent cell)
      {
         return !cell.IsBlocked && (cell.CanOccupy(this.owner) || ORK.BattleGridSettings.moveCommand.moveToOwnCells && cell.IsOccupant(this.owner));
      }

      /// <summary>
      /// The origin has to pass OccupyCheck. When a size area applies, every size cell for the
      /// given direction has to pass the same check as well.
      /// </summary>
      public bool CanOccupy(BattleGridCellComponent cell, int direction)
      {
         if (this.OccupyCheck(cell))
         {
            return !this.UseGridCellSize || GridCellSize.CheckSizeCells(this.owner, this.owner.Call, cell, direction, new GridCellCheck(this.OccupyCheck));
         }
         return false;
      }

      /// <summary>
      /// Outside local space rotation never changes the covered cells, so it is always allowed.
      /// Otherwise the current cell's area is checked in the new direction.
      /// </summary>
      public bool CanRotateTo(int direction)
      {
         return !this.InLocalSpace || GridCellSize.CheckSizeCells(this.owner, this.owner.Call, this.gridCell, direction, new GridCellCheck(this.OccupyCheck));
      }

      /// <summary>
      /// The current main cell is never a move target. The origin test matches OccupyCheck without
      /// the blocked test, and the size check, which does include the blocked test through
      /// CanOccupy, runs only when checkSize is set.
      /// </summary>
      public bool CanMoveTo(BattleGridCellComponent cell, bool checkSize, int direction)
      {
         return this.gridCell != cell && (cell.CanOccupy(this.owner) || ORK.BattleGridSettings.moveCommand.moveToOwnCells && cell.IsOccupant(this.owner)) && (!checkSize || this.CanOccupy(cell, direction));
      }

      public bool IsOnCell(BattleGridCellComponent cell)
      {
         return cell != null && (this.gridCell == cell || this.sizeGridCells != null && this.sizeGridCells.Contains(cell));
      }

      /// <summary>
      /// Same pattern as CanOccupy, but with a caller-given check applied to the origin and, when a
      /// size area applies, to its size cells.
      /// </summary>
      public bool CheckCells(BattleGridCellComponent cell, int direction, GridCellCheck check)
      {
         if (check(cell))
         {
            return !this.UseGridCellSize || GridCellSize.CheckSizeCells(this.owner, this.owner.Call, cell, direction, check);
         }
         return false;
      }

      /// <summary>
      /// True if the origin check passes with any of this combatant's cells as origin, trying the
      /// main cell first.
      /// </summary>
      public bool CheckCells(GridCellOriginCheck check, BattleGridCellComponent cell)
      {
         if (this.gridCell != null)
         {
            if (check(this.owner, this.gridCell, cell))
            {
               return true;
            }
            if (this.sizeGridCells != null)
            {
               for (int index = 0; index < this.sizeGridCells.Count; ++index)
               {
                  if (check(this.owner, this.sizeGridCells[index], cell))
                  {
                     return true;
                  }
               }
            }
         }
         return false;
      }

      /// <summary>
      /// True if the main cell or any size cell matches one of the given cell types.
      /// </summary>
      public bool IsOnCellType(AssetSelection<BattleGridCellTypeAsset>[] cellTypes)
      {
         if (this.gridCell != null)
         {
            if (BattleGridHelper.IsCellType(this.gridCell, cellTypes))
            {
               return true;
            }
            if (this.sizeGridCells != null)
            {
               for (int index = 0; index < this.sizeGridCells.Count; ++index)
               {
                  if (BattleGridHelper.IsCellType(this.sizeGridCells[index], cellTypes))
                  {
                     return true;
                  }
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Unlike Stored, this never creates the stored cell, so it can be used to test for one
      /// without allocating.
      /// </summary>
      public bool HasStoredCell
      {
         get
         {
            return this.storedCell != null;
         }
      }

      public StoredCell Stored
      {
         get
         {
            if (this.storedCell == null)
            {
               this.storedCell = new StoredCell();
            }
            return this.storedCell;
         }
      }
   }
}
