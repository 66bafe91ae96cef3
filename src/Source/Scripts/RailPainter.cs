/*
 * Turns pointer moves into a painted rail path over grid cells, shows it as preview rails, and on
 * release spawns timed rail builders and charges the player. A caller drives it with StartPath,
 * then MoveToCell, then FinishPath or CancelPath. MoveToCell cuts the path back, appends a cell
 * from the available set, or follows an A* detour. After each change, prices are recomputed first
 * and then RebuildPathRails and UpdateRail re-fit the preview Rail objects to the path. MoveToCell
 * refreshes the available set itself only while walking a detour, so otherwise the set reflects
 * the last RebuildAvailableCellsList call.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class RailPainter
{
    /// <summary>
    /// The painter is a plain class, so its UI component is placed on a new scene object created
    /// here.
    /// </summary>
    public RailPainter()
    {
        GameObject obj = new GameObject("RailPainter");
        UI = obj.AddComponent<RailPainterUI>();
    }

    /// <summary>
    /// Cells the path may extend into next, or, with an empty path, the rail cells it may start
    /// from; only RebuildAvailableCellsList fills this set.
    /// </summary>
    public IEnumerable<Cell> AvailableCells
    {
        get { return _availableCells; }
    }
    
    public RailPainterUI UI { get; private set; }


    // Semi-Private
    
    private bool CanBuildRails(Cell cell)
    {
        // A null cell is rejected first, and then the cell must have none of the four blocking
        // flags set.
        return cell != null && !cell.buildRestricted && !cell.deep && !cell.high && !cell.OutOfBuildArea;
    }

    // Checks possibility of Rail in cell mixed with PaintedMask
    private bool CanAddRail(Cell cell, int direction, bool shouldBeUnique, int paintedMask = 0, bool checkingNotStarted = false)
    {
        // The direction is tested together with everything already on the cell plus the preview
        // mask, so a piece that cannot coexist with existing rails is rejected.
        int mask = cell.RailPair.Mask | paintedMask | direction;
        bool result = Rail.IsMaskValid(mask);
        if (!result)
        {
            // If the stub alone is invalid, the opposite direction is added to try a straight
            // piece through the cell; this fallback is off while the path has at most one cell
            // unless checkingNotStarted is set, so a path can only begin from an end that connects
            // as is.
            if (_path.Count > 1 || checkingNotStarted)    // Use opposite dir if not the first item
            {
                mask |= Dir.GetOpposite(direction);
                result = Rail.IsMaskValid(mask);
            }
        }
        // shouldBeUnique requires the final mask to add at least one direction the cell and
        // preview did not have, so a link already present gives false.
        if (result && shouldBeUnique)
        {
            result &= (mask != (cell.RailPair.Mask | paintedMask));
        }
        return result;
    }

    // Checks the direction from one cell to another
    private bool CanBuildRails(Cell from, Cell to, int paintedMask = 0)
    {
        // Both endpoints must be buildable before any mask is checked.
        bool result = CanBuildRails(from) && CanBuildRails(to);
        if (result)
        {
            // First attempt: from may reuse a direction it already has, while to must be empty or
            // gain a genuinely new link back toward from, with the straight-piece fallback
            // allowed.
            result = CanAddRail(from, from.DirectionToCell(to), false, paintedMask) && (to.RailPair.Mask == 0 || CanAddRail(to, to.DirectionToCell(from), true, 0, true));

            // Try to change existing rails
            if (!result)
            {
                // The second attempt swaps the strictness: from must gain something new and to may
                // already hold the link, which lets a path run along or join rails already laid.
                result = CanAddRail(from, from.DirectionToCell(to), true, paintedMask) && CanAddRail(to, to.DirectionToCell(from), false, 0, true);
            }
        }
            
        return result;
    }
    
    private bool WillClosePath(Cell from, Cell to, int paintedMask = 0)
    {
        // True when to can accept the link back to from only because that link is already there,
        // i.e. adding it would change nothing on to.
        return CanAddRail(to, to.DirectionToCell(from), false) && !CanAddRail(to, to.DirectionToCell(from), true);
    }

    public void RebuildAvailableCellsList()
    {
        int pathLen = _path.Count;

        // The set is rebuilt from scratch on every call.
        _availableCells.Clear();

        // With no path yet, the candidates are existing rail cells that have at least one
        // neighbour the rail could extend to; break stops at the first such neighbour.
        if (pathLen == 0)
        {
            foreach (Rail rail in The.Game.Rails)
            {
                foreach (int dir in Dir.All)
                {
                    Cell cell = rail.Cell.GetSibling(dir);
                    if (CanBuildRails(rail.Cell, cell))
                    {
                        _availableCells.Add(rail.Cell);
                        break;
                    }
                }
            }
        }
        else
        {
            // Extension always starts at the last path cell, and its preview rail mask is included
            // in the checks.
            PathElement last = pathLen == 0 ? null : _path[pathLen - 1];
            int last_mask = last.rail == null ? 0 : last.rail.Mask;
            Cell last_cell = last.cell;

            // The direction from the last cell back to the previous one; it is 0 for a one-cell
            // path, which turns off the turn filter below.
            int beforeLastDir = pathLen > 1 ? last_cell.DirectionToCell(_path[pathLen - 2].cell) : 0;

            // The path counts as closed when it has two or more cells, the last cell's preview
            // plus existing rails are not a crossroad, and the last cell either already carries
            // rails or the cell straight ahead holds a rail pointing back at it.
            _pathClosed = pathLen > 1 && !Rail.IsCrossroad(last_mask | last_cell.RailPair.Mask) &&
                (last.cell.RailPair.Mask != 0 || (last_cell.GetSibling(Dir.GetOpposite(beforeLastDir)).RailPair.Mask & beforeLastDir) == beforeLastDir);

            foreach (int dir in Dir.All)
            {
                Cell cell = last_cell.GetSibling(dir);
                // Directions that cannot form a valid piece with the entry side are skipped, so
                // the path never bends more sharply than one rail piece allows.
                if (beforeLastDir != 0 && !Rail.IsMaskValid(beforeLastDir | dir))
                {
                    continue;
                }
                if (CanBuildRails(last_cell, cell, last_mask))
                {
                    _availableCells.Add(cell);
                }
            }
        }
    }
    
    private void RebuildPathRails()
    {
        // Previews are re-fitted to every cell on each call, and UpdateRail keeps those whose mask
        // has not changed.
        if (_path.Count == 0) return;
        // A lone start cell shows no preview: a temporary rail is destroyed, while one of the
        // cell's own built rails is only unlinked.
        if (_path.Count == 1)
        {
            PathElement pe = _path[0];
            if (pe.rail != null)
            {
                if (pe.rail != pe.cell.RailPair.Primary && pe.rail != pe.cell.RailPair.Secondary)
                {
                    pe.rail.Destroy();
                }
                pe.rail = null;
            }
            return;
        }
        Cell from = _path[0].cell;
        Cell to = _path[1].cell;
        int mask = 0;
        int fromDirection = from.DirectionToCell(to);
        int fromDirectionOpposite;
        int oldMask1, oldMask2;
        // The first cell may already hold rails, so its mask is split relative to the outgoing
        // direction, and the first part that forms a valid piece with that direction is kept,
        // letting the new link branch off the existing track.
        Rail.SplitMask(from.RailPair.Mask, out oldMask1, out oldMask2, fromDirection);

        if (Rail.IsMaskValid(oldMask1 | fromDirection))
        {
            mask = oldMask1;
        }
        else if (Rail.IsMaskValid(oldMask2 | fromDirection))
        {
            mask = oldMask2;
        }
        else
        {
            // If neither half fits, the second half is split once more and tried again; if nothing
            // fits, mask stays 0 and the first piece is a bare stub toward the second cell.
            Rail.SplitMask(oldMask2, out oldMask1, out oldMask2, fromDirection);
            if ( Rail.IsMaskValid(oldMask1 | fromDirection))
            {
                mask = oldMask1;
            }
            else if (Rail.IsMaskValid(oldMask2 | fromDirection))
            {
                mask = oldMask2;
            }
        }
        UpdateRail(_path[0], mask | fromDirection);
        // Each middle cell gets a piece joining the side it was entered from (the opposite of the
        // previous step) to the side leading on; for example, entering while moving east and
        // leaving north gives west|north.
        for (int i = 1; i < _path.Count - 1; i++)
        {
            PathElement pe = _path[i];
            to = _path[i + 1].cell;
            fromDirectionOpposite = Dir.GetOpposite(fromDirection);
            fromDirection = pe.cell.DirectionToCell(to);
            UpdateRail(pe, fromDirectionOpposite | fromDirection);
        }
        if (_path.Count > 1)
        {
            // If the last cell has no rails, fromDirection is still the last step direction and
            // the end piece is straight; for example, a path moving east ends with west|east.
            PathElement pe = _path[_path.Count - 1];
            fromDirectionOpposite = Dir.GetOpposite(fromDirection);
            // On a cell that has rails, the exit side is instead taken from the existing
            // directions, so the end piece bends into the track it meets.
            if (pe.cell.RailPair.Mask != 0)
            {
                int direction1, direction2;
                Rail.SplitMask(pe.cell.RailPair.Mask, out direction1, out direction2);

                if (!Rail.IsMaskValid(direction2))
                {
                    if (Rail.IsMaskValid(fromDirectionOpposite | direction1))
                    {
                        fromDirection = direction1;
                    }
                    else if (Rail.IsMaskValid(fromDirectionOpposite | direction2))
                    {
                        fromDirection = direction2;
                    }
                    // If the chosen value is not a single direction, the opposites of the split
                    // parts are tried; if none fits, only a log line is written and the end piece
                    // keeps the last step direction.
                    if (Array.IndexOf(Dir.All, fromDirection) == -1)
                    {
                        Rail.SplitMask(pe.cell.RailPair.Mask, out direction1, out direction2);
                        direction1 = Dir.GetOpposite(direction1);
                        direction2 = Dir.GetOpposite(direction2);
                        if (Rail.IsMaskValid(fromDirectionOpposite | direction1))
                        {
                            fromDirection = direction1;
                        }
                        else if (Rail.IsMaskValid(fromDirectionOpposite | direction2))
                        {
                            fromDirection = direction2;
                        }
                        else
                        {
                            Debug.Log("Crappy rails");
                        }
                    }
                }
            }
            UpdateRail(pe, fromDirectionOpposite | fromDirection);
        }
    }
    
    private void UpdateRail(PathElement pe, int mask)
    {
        // A preview is dropped when its mask no longer matches, or when it is red and the current
        // total has become affordable, so that it is recreated with a fresh colour.
        if (pe.rail != null)
        {
            if (pe.rail.Mask != mask || (pe.rail.Mode == Rail.VisualMode.Redprint && TotalPrice < The.Game.Money.Value))
            {
                // Only temporary rails are destroyed; a cell's own Primary or Secondary rail is
                // just unlinked from the path element.
                if (pe.cell.RailPair.Primary != pe.rail && pe.cell.RailPair.Secondary != pe.rail)
                {
                    pe.rail.Destroy();
                }
                pe.rail = null;
            }
        }
        if (pe.rail == null)
        {
            // A built rail that already has exactly the wanted mask is reused instead of a new
            // preview being created.
            if (pe.cell.RailPair.Primary != null && pe.cell.RailPair.Primary.Mask == mask)
            {
                pe.rail = pe.cell.RailPair.Primary;
            }
            else if (pe.cell.RailPair.Secondary != null && pe.cell.RailPair.Secondary.Mask == mask)
            {
                pe.rail = pe.cell.RailPair.Secondary;
            }
            else
            {
                // Gathers the deletable objects from every cell the new piece would cover, and the
                // set keeps each object once.
                HashSet<Deletable> deletables = new HashSet<Deletable>();
                IEnumerable<Cell> affected = PremadeRails.AffectedCells(pe.cell, mask);
                foreach (Cell cell in affected)
                {
                    foreach (Deletable d in cell.deletables)
                    {
                        deletables.Add(d);
                    }
                }
                // The check starts from the current total and adds penalties only for deletables
                // that UpdateVisualData has not already counted; for example, a total of 50 plus
                // one new penalty of 20 gives 70.
                int demPrice = deletables.Except(_countedDeletables).Aggregate(TotalPrice, (p, d) => p + d.penalty);
                // In zen mode the piece is always a blueprint; otherwise it is red when that price
                // reaches the player's money.
                pe.rail = new Rail(pe.cell, mask, false, 0f, The.ZenMode || demPrice < The.Game.Money.Value ? Rail.VisualMode.Blueprint : Rail.VisualMode.Redprint);
            }
        }
    }

    public void StartPath()
    {
        // Only marks the grid mesh for redraw; the path itself begins with the first MoveToCell.
        The.Game.GridMeshIsDirty = true;
    }
    
    /**
     * @return True if was able to place cell on the path
     */
    public bool MoveToCell(Cell cell, float distance = 0)
    { 
        // Public moves may fall back to an A* detour.
        return MoveToCell(cell, true, distance);
    }
    
    private bool MoveToCell(Cell cell, bool allowSearch, float distance = 0)
    {
        // Removing interconnecting cells
        for (int i = _path.Count - 1; i >= 0; i--)
        {
            // Moving onto a cell already on the path cuts everything after it, so dragging back
            // undoes the tail and that cell becomes the new end.
            if (_path[i].cell == cell)
            {
                i++;
                while (_path.Count > i)
                {
                    PopPath();
                }

                UpdateVisualData();
                RebuildPathRails();
                The.Game.GridMeshIsDirty = true;
                return true;
            }
        }

        // Adding new cell from list of available cells
        if (_availableCells.Contains(cell))
        {
            if (_path.Count > 0)
            {
                int deltaX = cell.X - _path.Last().cell.X;
                int deltaY = cell.Y - _path.Last().cell.Y;
                // A neighbouring cell, diagonals included, is refused while distance is above the
                // square of 30% of a cell size; for example, with cellSize 10 the limit is 9.
                if (Mathf.Abs(deltaX) <= 1 && Mathf.Abs(deltaY) <= 1 && distance > MathUtils.Sqr(The.Game.config.cellSize * 0.3f))
                {
                    return false;
                }
            }
            
            PathElement pe = new PathElement();
            pe.cell = cell;
            _path.Add(pe);

            // Prices are refreshed before the rails so that UpdateRail colours pieces against the
            // new rail count.
            UpdateVisualData();
            RebuildPathRails();
            The.Game.GridMeshIsDirty = true;

            // The second cell is the first real link, so it starts the building sound; later cells
            // play the placement sound only on direct moves, because detour steps pass allowSearch
            // false and the sound is played once afterwards.
            if (_path.Count == 2)
            {
                CommonAudio.StartBuilding();
            }
            else if (_path.Count > 2 && allowSearch)
            {
                CommonAudio.PutRail();
            }

            return true;
        }

        // A target cell that is not in the available set starts a detour search, unless the path
        // has already met the network.
        if (_path.Count > 0 && allowSearch && CanBuildRails(cell) && !_pathClosed)
        {
            Cell pathEnd = _path.Last().cell;
            // The search may leave the path end only in directions that lead to currently
            // available cells.
            HashSet<int> possibleDirections = new HashSet<int>();
            foreach (Cell available in _availableCells)
            {
                possibleDirections.Add(Dir.FromDelta(available.X - pathEnd.X, available.Y - pathEnd.Y));
            }
            List<int> path = AStar.Find(new IntPoint(pathEnd.X, pathEnd.Y), new IntPoint(cell.X, cell.Y),
                (x, y, dir) => 
                {
                    Cell c = The.Game.World.GetCell(x, y);
                    // A step is allowed only when the cell it enters can carry rails.
                    return c != null && CanBuildRails(c.GetSibling(dir));
                }, 0, false, possibleDirections);

            bool movedAround = false;
            // The detour is taken only if its length squared is at most the straight-line distance
            // squared plus 16; for example, a target 3 cells east (9 + 16 = 25) accepts a path of
            // up to 5 steps.
            if ((cell.X - pathEnd.X) * (cell.X - pathEnd.X) + (cell.Y - pathEnd.Y) * (cell.Y - pathEnd.Y) + 16 >= path.Count * path.Count)
            {
                // Each step re-enters MoveToCell without search and then refreshes the available
                // set, because the next step is checked against it; the walk stops at the first
                // refused cell.
                foreach (int dir in path)
                {
                    pathEnd = pathEnd.GetSibling(dir);
                    if (pathEnd == null || !MoveToCell(pathEnd, false))
                    {
                        break;
                    }
                    movedAround = true;
                    RebuildAvailableCellsList();
                }

                if (movedAround) CommonAudio.PutRail();
            }

            UpdateVisualData();
            // Returns true even when no detour step was made.
            return true;
        }

        UpdateVisualData();
        return false;
    }
    
    public void FinishPath()
    {
        UpdateVisualData(); // the price with the cell just reached, when released in the frame it is reached
        // A path that never left its start cell builds nothing.
        if (_path.Count == 1)
        {
            PopPath();
            UpdateVisualData();
            return;
        }

        // Check redundancy
        bool valid = true;
        // If every preview mask is already contained in its cell's rails, the path adds nothing
        // and is dropped without cost.
        foreach (PathElement el in _path)
        {
            if (el.rail != null)
            {
                if ((el.rail.Mask | el.cell.RailPair.Mask) != el.cell.RailPair.Mask)
                {
                    valid = false;
                    break;
                }
            }
        }
        if (valid)
        {
            while (_path.Count > 0)
            {
                PopPath();
            }
            UpdateVisualData();
            return;
        }

        // Zen mode ignores money; otherwise the total must stay below the player's funds.
        if (The.ZenMode || TotalPrice < The.Game.Money.Value)
        {
            if (_path.Count > 0)
            {
                SteamStats.RailTilesBuilt(_path.Count);
                PathElement pe = null;
                
                PathElement peFirst = _path.First();
                // Only the two ends can overlap existing track, so they are merged with the rails
                // they touch before popping starts.
                int startMask = MergeRails(peFirst.cell, peFirst.rail.Mask);
                
                PathElement peLast = _path.Last();
                int endMask = MergeRails(peLast.cell, peLast.rail.Mask);
                
                // Builds queue behind any that are still running: the next free time is at least
                // now, and each cell reserves half a second; for example, 3 cells starting at time
                // 10 occupy the queue until 11.5.
                _nextRailbuildTime = Mathf.Max(The.Game.LevelTime, _nextRailbuildTime);
                float startDelay = _nextRailbuildTime;
                _nextRailbuildTime += 0.5f * _path.Count;

                // Elements are popped from the end, so the remaining count sets each delay: the
                // first path cell builds at startDelay and the last at startDelay + 0.5 × (n - 1).
                while (_path.Count > 0)
                {
                    pe = PopPath();
                    int mask = pe.rail.Mask;
                    bool forceOverlap = false;

                    // The first popped element is the path end and takes the merged end mask; the
                    // element popped when the list becomes empty is the start and takes the merged
                    // start mask; both may replace the rails already there.
                    if (endMask != 0)
                    {
                        mask = endMask;
                        forceOverlap = true;
                        endMask = 0;
                    }
                    else if (_path.Count == 0)
                    {
                        mask = startMask;
                        forceOverlap = true;
                    }

                    // A builder is spawned only if the mask adds directions the cell lacks.
                    if ((mask & pe.cell.RailPair.Mask) != mask)
                    {
                        PremadeRails prails = new GameObject("PaintedRails").AddComponent<PremadeRails>();
                        prails.madeByUser = true;
                        prails.Mask = mask;
                        prails.gameObject.transform.position = pe.cell.Bounds.center;
                        prails.BuildDelay = startDelay + 0.5f * _path.Count;
                        prails.RemoveOtherRails = forceOverlap;
                    }
                }

                if (!The.ZenMode)
                {
                    // The deduction is shown at the last path cell.
                    The.Game.Money.Change(-TotalPrice, pe == null ? Vector3.zero : peLast.cell.Bounds.center);
                }

                if (The.Game.ObjectsDestroyed != null)
                {
                    The.Game.ObjectsDestroyed(DemolitionPrice);
                }

                CommonAudio.BuildSuccessful();
                UpdateVisualData();
                return;
            }
        }

        // An unaffordable path is dropped with the failure sound.
        while (_path.Count > 0)
        {
            PopPath();
        }
        CommonAudio.BuildFailed();
        UpdateVisualData();
    }
    
    public void CancelPath()
    {
        // Popping every element destroys all temporary previews and leaves built rails in place.
        while (_path.Count > 0)
        {
            PopPath();
        }
        UpdateVisualData();
    }
    
    private int MergeRails(Cell cell, int newMask)
    {
        // The union of old and new rails is kept when it equals the new mask or forms a crossroad.
        int resultMask = cell.RailPair.Mask | newMask;
        if (resultMask != newMask && !Rail.IsCrossroad(resultMask))
        {
            // Otherwise the old-only part is checked: if there is no neighbour that way, the cell
            // keeps its old rails; if the neighbour has no rail pointing back, the old branch
            // leads nowhere and the new mask replaces it.
            int shared = cell.RailPair.Mask & newMask;
            int onlyOld = cell.RailPair.Mask & ~shared;
            Cell neighbour = cell.GetSibling(onlyOld);
            if (neighbour == null)
            {
                resultMask = cell.RailPair.Mask;
            }
            else if ((neighbour.RailPair.Mask & Dir.GetOpposite(onlyOld)) == 0)
            {
                resultMask = newMask;
            }
        }
        return resultMask;
    }

    private bool PathContains(Cell cell)
    {
        for (int i = _path.Count - 1; i >= 0; i--)
        {
            if (_path[i].cell == cell)
            {
                return true;
            }
        }
        return false;
    }

    private PathElement PopPath()
    {
        // Callers check for a non-empty path first; the removed element is returned so that
        // FinishPath can read its cell and preview mask.
        PathElement pe = _path[_path.Count - 1];
        if (pe.rail != null && pe.rail != pe.cell.RailPair.Primary && pe.rail != pe.cell.RailPair.Secondary)
        {
            pe.rail.Destroy();
        }
        _path.RemoveAt(_path.Count - 1);
        return pe;
    }

    private bool ValidRails(Cell cell, int buildedMask, int direction)
    {
        // True when the cell, with buildedMask added, can take the direction and the neighbour
        // that way can carry rails and accept the link back, either because it is empty, as a
        // stub, or as a straight piece that adds a new direction.
        int destedMask = cell.RailPair.Mask | buildedMask;
        if (!Rail.IsMaskValid(destedMask | direction))
        {
            return false;
        }

        cell = cell.GetSibling(direction);
        direction = Dir.GetOpposite(direction);

        if (cell == null)
        {
            return false;
        }

        if (!CanBuildRails(cell))
        {
            return false;
        }

        destedMask = cell.RailPair.Mask;
        if (destedMask == 0)
        {
            return true;
        }

        int mask = destedMask | direction;

        bool valid1 = Rail.IsMaskValid(mask);
        direction |= Dir.GetOpposite(direction);
        int mask2 = destedMask | direction;
        bool valid2 = Rail.IsMaskValid(mask2) && !((mask2 | destedMask) == destedMask); // Second one is needed to be changed

        return valid1 || valid2;
    }

    private void UpdateVisualData()
    {
        // Recomputes both prices from scratch, and the set counts a cell touched by several pieces
        // only once.
        _affectedCellsWithDeletables.Clear();
        foreach (PathElement pe in _path)
        {
            if (pe.cell != null && pe.rail != null)
            {
                IEnumerable<Cell> cells = PremadeRails.AffectedCells(pe.cell, pe.rail.Mask);
                foreach (Cell c in cells)
                {
                    if (c.deletables.Count > 0)
                    {
                        _affectedCellsWithDeletables.Add(c);
                    }
                }
            }
        }

        // n path cells form n - 1 links; for example, 4 cells cost 3 × railCost and a single cell
        // costs 0.
        _railPrice = (int)(The.Game.Config.railCost * (_path.Count - 1));

        _demolitionPrice = 0;
        // Each deletable is counted once even if it lies in several affected cells; UpdateRail
        // also reads this set.
        _countedDeletables.Clear();

        foreach (Cell cell in _affectedCellsWithDeletables)
        {
            foreach (Deletable deletable in cell.deletables)
            {
                _countedDeletables.Add(deletable);
            }
        }

        foreach (Deletable deletable in _countedDeletables)
        {
            _demolitionPrice += deletable.penalty;
        }
    }

    /// <summary>
    /// rail is either a temporary preview or one of the cell's own built rails, and only a preview
    /// may be destroyed.
    /// </summary>
    private class PathElement
    {
        public Cell cell;
        public Rail rail;
    }

    /// <summary>
    /// Skips the start cell, which was chosen from the existing rail cells.
    /// </summary>
    public IEnumerable<Cell> PathCells
    {
        get
        {
            foreach (PathElement elt in _path.Skip(1))
            {
                yield return elt.cell;
            }
        }
    }

    public int RailPrice
    {
        get { return _railPrice; }
    }

    public int DemolitionPrice
    {
        get { return _demolitionPrice; }
    }

    public int TotalPrice
    {
        get { return RailPrice + DemolitionPrice; }
    }

    public HashSet<Cell> AffectedCellsWithDeletables
    {
        get { return _affectedCellsWithDeletables; }
    }

    /// <summary>
    /// False for an empty path, even if the flag from an earlier path is still set.
    /// </summary>
    public bool PathClosed
    {
        get { return _path.Count > 0 && _pathClosed; }
    }

    /// <summary>
    /// Needs a non-empty path, because Last throws otherwise.
    /// </summary>
    public Vector3 PathClosedMarkerPosition
    {
        get { return _path.Last().cell.Bounds.center; }
    }

    private int _railPrice;
    private int _demolitionPrice;

    private HashSet<Cell> _affectedCellsWithDeletables = new HashSet<Cell>();
    private HashSet<Deletable> _countedDeletables = new HashSet<Deletable>();
    private List<PathElement> _path = new List<PathElement>();
    private HashSet<Cell> _availableCells = new HashSet<Cell>();
    private bool _pathClosed;
    /// <summary>
    /// Kept across paths so that consecutive builds queue one after another.
    /// </summary>
    private float _nextRailbuildTime;
}
