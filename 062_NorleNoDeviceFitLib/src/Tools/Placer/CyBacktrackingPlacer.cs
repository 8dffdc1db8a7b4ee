// Written from its callers (parts 033 and 022): the fitters' backtracking placer, its search state
// and the rules base the fitters' placement rules derive from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.Tools.Placer
{
    /// <summary>
    /// The rules a placement obeys. The base checks hold for every fitter: a block must be enabled,
    /// of the cell's type, and a cell and a block each take part in one placement.
    /// </summary>
    public abstract class CyBacktrackingPlacementRulesBase
    {
        /// <summary>Whether the cell must be given a block; every cell by default.</summary>
        public virtual bool IsBlockTypePlaceable(ICyBacktrackingPlacerCell cell)
        {
            return true;
        }

        /// <summary>
        /// Tells the rules the placements made so far while the candidates are updated; disposing the
        /// handle (none by default) withdraws them.
        /// </summary>
        public virtual IDisposable SetIntermediatePlacements(ICyBacktrackingPlacementQuery placements)
        {
            return null;
        }

        /// <summary>
        /// The order cells are guessed in: the cells the first filter takes before those of the next
        /// (by default one filter, every cell).
        /// </summary>
        public virtual IEnumerable<Predicate<ICyBacktrackingPlacerCell>> GetCellPriorityFilters(ICyBacktrackingBlockProvider chip)
        {
            return new Predicate<ICyBacktrackingPlacerCell>[] { cell => true };
        }

        /// <summary>
        /// An unplaced cell's candidates once a block was used: by default those the rules still allow,
        /// the preferred ones left as they were (null).
        /// </summary>
        public virtual void GetUpdatedPlacements(ICyBacktrackingPlacerCell cell, IList<ICyBacktrackingBlock> existingPlacements,
            ICyBacktrackingPlacementQuery placement,
            out IList<ICyBacktrackingBlock> valid, out IList<ICyBacktrackingBlock> preferred)
        {
            valid = existingPlacements.Where(block => CanPlaceAt(cell, block, placement).IsOk).ToList();
            preferred = null;
        }

        /// <summary>The search's start: each cell's candidate blocks, with the user's fixed placements applied.</summary>
        public abstract CyRsltOrErr<CyPlacementData> CreateStartData(ICyPlacerInputData inputData, TextWriter rptFile, bool verboseLogging);

        public virtual CyErr CanPlaceAt(ICyBacktrackingPlacerCell cell, ICyBacktrackingBlock block, ICyBacktrackingPlacementQuery placement)
        {
            if (!block.IsEnabled)
            {
                return new CyErr("{0} cannot be placed at {1}: the location is not available", cell.Name, block.Location);
            }
            if (cell.BlockType != block.BlockType)
            {
                return new CyErr("{0} cannot be placed at {1}: the location is of another type", cell.Name, block.Location);
            }
            ICyBacktrackingBlock currentLocation = placement.GetLocation(cell);
            if (currentLocation != null && !currentLocation.Location.Equals(block.Location))
            {
                return new CyErr("{0} cannot be placed at {1}: it is already placed at {2}", cell.Name, block.Location, currentLocation.Location);
            }
            ICyBacktrackingPlacerCell cellAtLocation = placement.GetCellAt(block);
            if (cellAtLocation != null && cellAtLocation != cell)
            {
                return new CyErr("{0} cannot be placed at {1}: {2} is placed there", cell.Name, block.Location, cellAtLocation.Name);
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Assigns the user's fixed placements in order. A constraint naming no cell of the design is only
        /// reported; one naming no usable block, or one the rules refuse, fails the start.
        /// </summary>
        protected CyRsltOrErr<CyPlacementData> ApplyFixedPlacements(CyPlacementData data, ICyPlacerInputData inputData,
            TextWriter rptFile, bool verboseLogging)
        {
            CyPlacementData rslt = data.Clone();
            CyErr firstError = CyErr.Ok;
            foreach (KeyValuePair<string, object> constraint in inputData.UserConstraints)
            {
                ICyBacktrackingPlacerCell cell = inputData.Design.GetCell(constraint.Key);
                ICyBacktrackingBlock block = inputData.Chip.GetBlock(constraint.Value, true);
                CyErr err = CyErr.Ok;
                if (cell == null)
                {
                    if (rptFile != null)
                    {
                        rptFile.WriteLine("Warning: placement directive names no cell of the design: {0}", constraint.Key);
                    }
                }
                else if (block == null)
                {
                    err = new CyErr("{0} cannot be placed at {1}: the location is not available", cell.Name, constraint.Value);
                }
                else
                {
                    err = rslt.Assign(block, cell);
                    if (err.IsOk && verboseLogging && rptFile != null)
                    {
                        rptFile.WriteLine("Fixed placement: {0} at {1}", cell.Name, inputData.Chip.GetLocationDisplayName(block));
                    }
                }
                if (err.IsNotOk && firstError.IsOk)
                {
                    firstError = err;
                }
            }
            return firstError.IsOk ? new CyRsltOrErr<CyPlacementData>(rslt) : new CyRsltOrErr<CyPlacementData>(firstError);
        }
    }

    /// <summary>
    /// A search state: candidate blocks per unplaced cell plus the two-way map of placed cells and
    /// blocks, and which candidate the next guess from this state tries.
    /// </summary>
    public class CyPlacementData : ICyBacktrackingPlacementQuery
    {
        public readonly IDictionary<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>> UnplacedCells;
        public readonly IDictionary<ICyBacktrackingPlacerCell, ICyBacktrackingBlock> CellPlacements;
        public readonly CyBacktrackingPlacementRulesBase Rules;
        /// <summary>Per cell, the candidates tried first; may be null.</summary>
        public readonly IDictionary<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>> PreferredPlacements;
        private readonly IDictionary<ICyBacktrackingBlock, ICyBacktrackingPlacerCell> m_blockContents;

        public IEnumerable<KeyValuePair<ICyBacktrackingPlacerCell, ICyBacktrackingBlock>> CurrentPlacements
        {
            get { return CellPlacements; }
        }
        private int m_backtrackCounter;

        public CyPlacementData(IDictionary<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>> candidates,
            CyBacktrackingPlacementRulesBase rules,
            IDictionary<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>> preferredPlacements,
            int backtrackCounter = 0)
        {
            UnplacedCells = candidates;
            Rules = rules;
            PreferredPlacements = preferredPlacements;
            CellPlacements = new Dictionary<ICyBacktrackingPlacerCell, ICyBacktrackingBlock>();
            m_blockContents = new Dictionary<ICyBacktrackingBlock, ICyBacktrackingPlacerCell>();
            m_backtrackCounter = backtrackCounter;
        }

        public ICyBacktrackingPlacerCell GetCellAt(ICyBacktrackingBlock block)
        {
            ICyBacktrackingPlacerCell cell;
            m_blockContents.TryGetValue(block, out cell);
            return cell;
        }

        public ICyBacktrackingBlock GetLocation(ICyBacktrackingPlacerCell cell)
        {
            ICyBacktrackingBlock block;
            CellPlacements.TryGetValue(cell, out block);
            return block;
        }

        /// <summary>Places the cell when the rules allow it, then prunes every other cell's candidates.</summary>
        public CyErr Assign(ICyBacktrackingBlock block, ICyBacktrackingPlacerCell cell)
        {
            CyErr err = Rules.CanPlaceAt(cell, block, this);
            if (err.IsOk)
            {
                CellPlacements.Add(cell, block);
                m_blockContents.Add(block, cell);
                UnplacedCells.Remove(cell);
                UpdatePlacementAvailability(block);
            }
            return err;
        }

        /// <summary>
        /// Removes the block just used (none when null) from every candidate list, then lets the rules
        /// update each cell's candidates (by default: drop each one they no longer allow), with this
        /// state's placements given to them meanwhile.
        /// </summary>
        public void UpdatePlacementAvailability(ICyBacktrackingBlock usedBlock)
        {
            using (Rules.SetIntermediatePlacements(this))
            {
                foreach (ICyBacktrackingPlacerCell cell in UnplacedCells.Keys.ToList())
                {
                    IList<ICyBacktrackingBlock> candidates = UnplacedCells[cell];
                    if (usedBlock != null)
                    {
                        candidates.Remove(usedBlock);
                    }
                    IList<ICyBacktrackingBlock> valid, preferred;
                    Rules.GetUpdatedPlacements(cell, candidates, this, out valid, out preferred);
                    UnplacedCells[cell] = valid;
                    if (preferred != null && PreferredPlacements != null)
                    {
                        PreferredPlacements[cell] = preferred;
                    }
                }
            }
        }

        public void Backtrack()
        {
            m_backtrackCounter++;
        }

        public void ResetBacktrackCounter()
        {
            m_backtrackCounter = 0;
        }

        public int NextPlacementOption
        {
            get { return m_backtrackCounter; }
        }

        /// <summary>A copy whose candidate lists can be pruned without touching this state's.</summary>
        public CyPlacementData Clone()
        {
            var cells = new Dictionary<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>>(UnplacedCells.Count);
            foreach (KeyValuePair<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>> kvp in UnplacedCells)
            {
                cells.Add(kvp.Key, new List<ICyBacktrackingBlock>(kvp.Value));
            }
            CyPlacementData rslt = new CyPlacementData(cells, Rules, PreferredPlacements == null ? null :
                new Dictionary<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>>(PreferredPlacements), m_backtrackCounter);
            foreach (KeyValuePair<ICyBacktrackingPlacerCell, ICyBacktrackingBlock> kvp in CellPlacements)
            {
                rslt.CellPlacements.Add(kvp.Key, kvp.Value);
                rslt.m_blockContents.Add(kvp.Value, kvp.Key);
            }
            return rslt;
        }

        /// <summary>The unplaced cell's candidates in the order they are tried: preferred ones first.</summary>
        internal IList<ICyBacktrackingBlock> GetOrderedCandidates(ICyBacktrackingPlacerCell cell)
        {
            IList<ICyBacktrackingBlock> candidates = UnplacedCells[cell];
            IList<ICyBacktrackingBlock> preferred;
            if (PreferredPlacements == null || !PreferredPlacements.TryGetValue(cell, out preferred))
            {
                return candidates;
            }
            return candidates.Where(preferred.Contains).Concat(candidates.Where(b => !preferred.Contains(b))).ToList();
        }
    }

    /// <summary>
    /// Places every cell of a design on a block of the chip: the rules give the start state; cells
    /// with a single candidate are placed at once, then the most constrained cell is guessed, and a
    /// guess that leads to a dead end is undone and the next candidate tried.
    /// </summary>
    public static class CyBacktrackingPlacer
    {
        public static readonly CyErr TIMEOUT_ERROR = new CyErr("Placement gave up: too many backtracks");

        public static CyRsltOrErr<CyPlacementData> Place(ICyPlacerInputData inputData, TextWriter rptFile, long maxBacktracks,
            bool verboseLogging = false)
        {
            CyRsltOrErr<CyPlacementData> start = inputData.Rules.CreateStartData(inputData, rptFile, verboseLogging);
            if (start.IsNotOk)
            {
                return start;
            }

            List<Predicate<ICyBacktrackingPlacerCell>> filters = inputData.Rules.GetCellPriorityFilters(inputData.Chip).ToList();
            CyRsltOrErr<CyPlacementData> rslt = Search(start.Value, filters, rptFile, maxBacktracks, verboseLogging);
            if (rslt.IsNotOk)
            {
                return rslt;
            }
            CyErr err = Validate(inputData.Rules, inputData.Design, rslt.Value);
            return err.IsOk ? rslt : new CyRsltOrErr<CyPlacementData>(err);
        }

        private static CyRsltOrErr<CyPlacementData> Search(CyPlacementData startData, IList<Predicate<ICyBacktrackingPlacerCell>> filters,
            TextWriter rptFile, long maxBacktracks,
            bool verboseLogging)
        {
            var stages = new Stack<CyPlacementData>();
            CyRsltOrErr<CyPlacementData> forced = PlaceCellsWithOneOption(startData.Clone());
            if (forced.IsNotOk)
            {
                return forced;
            }
            CyErr lastError = CyErr.Ok;
            long backtracks = 0;
            stages.Push(forced.Value);
            while (stages.Count > 0 && stages.Peek().UnplacedCells.Count > 0)
            {
                CyPlacementData current = stages.Peek();
                ICyBacktrackingPlacerCell cell = GetMostConstrainedCell(current, filters);
                IList<ICyBacktrackingBlock> candidates = current.GetOrderedCandidates(cell);
                CyErr err;
                if (current.NextPlacementOption < candidates.Count)
                {
                    CyPlacementData next = current.Clone();
                    ICyBacktrackingBlock block = candidates[current.NextPlacementOption];
                    err = next.Assign(block, cell);
                    if (err.IsOk)
                    {
                        if (verboseLogging && rptFile != null)
                        {
                            rptFile.WriteLine("Cell {0} is assigned to {1} of {2} options", cell.Name, block.Location, candidates.Count);
                        }
                        forced = PlaceCellsWithOneOption(next);
                        err = forced.Error;
                        if (err.IsOk)
                        {
                            forced.Value.ResetBacktrackCounter();
                            stages.Push(forced.Value);
                            continue;
                        }
                    }
                    // This guess leads nowhere: the next pass tries the next candidate.
                    current.Backtrack();
                }
                else
                {
                    // Every candidate of this state failed: drop it and advance its parent.
                    err = new CyErr("Unable to place {0}", cell.Name);
                    stages.Pop();
                    if (stages.Count > 0)
                    {
                        stages.Peek().Backtrack();
                    }
                }
                if (lastError.IsOk)
                {
                    lastError = err;
                }
                if (verboseLogging && rptFile != null)
                {
                    rptFile.WriteLine("Backtracking: {0}", err.Message);
                }
                if (++backtracks > maxBacktracks)
                {
                    return new CyRsltOrErr<CyPlacementData>(TIMEOUT_ERROR);
                }
            }
            return stages.Count > 0 ? new CyRsltOrErr<CyPlacementData>(stages.Peek()) : new CyRsltOrErr<CyPlacementData>(lastError);
        }

        /// <summary>Places, over and over, any cell with a single candidate; fails when a cell is left with none.</summary>
        private static CyRsltOrErr<CyPlacementData> PlaceCellsWithOneOption(CyPlacementData data)
        {
            while (true)
            {
                KeyValuePair<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>> empty =
                    data.UnplacedCells.FirstOrDefault(kvp => kvp.Value.Count == 0);
                if (empty.Key != null)
                {
                    return new CyRsltOrErr<CyPlacementData>(new CyErr("Unable to place {0}: no location is left for it", empty.Key.Name));
                }
                KeyValuePair<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>> single =
                    data.UnplacedCells.FirstOrDefault(kvp => kvp.Value.Count == 1);
                if (single.Key == null)
                {
                    return new CyRsltOrErr<CyPlacementData>(data);
                }
                CyErr err = data.Assign(single.Value[0], single.Key);
                if (err.IsNotOk)
                {
                    return new CyRsltOrErr<CyPlacementData>(err);
                }
            }
        }

        /// <summary>
        /// Of the unplaced cells the first filter that takes any of them takes, the one with the fewest
        /// candidates, the first found on ties.
        /// </summary>
        private static ICyBacktrackingPlacerCell GetMostConstrainedCell(CyPlacementData data, IList<Predicate<ICyBacktrackingPlacerCell>> filters)
        {
            foreach (Predicate<ICyBacktrackingPlacerCell> filter in filters)
            {
                ICyBacktrackingPlacerCell rslt = null;
                int min = int.MaxValue;
                foreach (KeyValuePair<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>> kvp in data.UnplacedCells)
                {
                    if (filter(kvp.Key) && kvp.Value.Count < min)
                    {
                        min = kvp.Value.Count;
                        rslt = kvp.Key;
                    }
                }
                if (rslt != null)
                {
                    return rslt;
                }
            }
            return data.UnplacedCells.Keys.First();
        }

        /// <summary>Each placeable cell must have a location the rules allow.</summary>
        private static CyErr Validate(CyBacktrackingPlacementRulesBase rules, ICyMappedDesign design, ICyBacktrackingPlacementQuery placement)
        {
            foreach (ICyBacktrackingPlacerCell cell in design.GetCells())
            {
                if (rules.IsBlockTypePlaceable(cell))
                {
                    ICyBacktrackingBlock block = placement.GetLocation(cell);
                    if (block == null)
                    {
                        return new CyErr("{0} does not have a location", cell.Name);
                    }
                    CyErr err = rules.CanPlaceAt(cell, block, placement);
                    if (err.IsNotOk)
                    {
                        return err;
                    }
                }
            }
            return CyErr.Ok;
        }
    }
}
