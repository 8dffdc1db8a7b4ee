// Written from its callers (parts 033 and 022): what the backtracking placer asks of a fitter's
// cells, blocks, chip and mapped design. Only the members the callers use.
using System.Collections.Generic;

namespace NorleNo.Device.FitLib.Tools.Placer
{
    /// <summary>A cell of the mapped design that needs a block.</summary>
    public interface ICyBacktrackingPlacerCell
    {
        string Name { get; }
        string BlockType { get; }
        string PartialFitterName { get; }
    }

    /// <summary>A block of the chip a cell can be placed on.</summary>
    public interface ICyBacktrackingBlock
    {
        string BlockType { get; }
        bool IsEnabled { get; }
        /// <summary>The fitter's own location of the block; user constraints name blocks by it.</summary>
        object Location { get; }
    }

    /// <summary>The chip's blocks.</summary>
    public interface ICyBacktrackingBlockProvider
    {
        /// <summary>The block at the location; null when there is none (or it is disabled and requireEnabled is set).</summary>
        ICyBacktrackingBlock GetBlock(object location, bool requireEnabled = true);
        string GetLocationDisplayName(ICyBacktrackingBlock blk);
    }

    /// <summary>The cells of a mapped design.</summary>
    public interface ICyMappedDesign
    {
        IEnumerable<ICyBacktrackingPlacerCell> GetCells(string blkType);
        ICyBacktrackingPlacerCell GetCell(string cellName);
        IEnumerable<ICyBacktrackingPlacerCell> GetCells();
    }

    /// <summary>Lookups in both directions; either returns null when nothing is placed.</summary>
    public interface ICyBacktrackingPlacementQuery
    {
        /// <summary>Every placed cell with its block.</summary>
        IEnumerable<KeyValuePair<ICyBacktrackingPlacerCell, ICyBacktrackingBlock>> CurrentPlacements { get; }
        ICyBacktrackingPlacerCell GetCellAt(ICyBacktrackingBlock block);
        ICyBacktrackingBlock GetLocation(ICyBacktrackingPlacerCell cell);
    }

    /// <summary>What one placement run needs.</summary>
    public interface ICyPlacerInputData
    {
        CyBacktrackingPlacementRulesBase Rules { get; }
        ICyBacktrackingBlockProvider Chip { get; }
        ICyMappedDesign Design { get; }
        /// <summary>Cell name and block location pairs the user fixed; applied before any search.</summary>
        IEnumerable<KeyValuePair<string, object>> UserConstraints { get; }
    }

    public class CyBacktrackingPlacementInput : ICyPlacerInputData
    {
        public CyBacktrackingPlacementInput(CyBacktrackingPlacementRulesBase rules, ICyBacktrackingBlockProvider chip,
            ICyMappedDesign design, IEnumerable<KeyValuePair<string, object>> userConstraints)
        {
            Rules = rules;
            Chip = chip;
            Design = design;
            UserConstraints = userConstraints ?? new KeyValuePair<string, object>[0];
        }

        public CyBacktrackingPlacementRulesBase Rules { get; private set; }
        public ICyBacktrackingBlockProvider Chip { get; private set; }
        public ICyMappedDesign Design { get; private set; }
        public IEnumerable<KeyValuePair<string, object>> UserConstraints { get; private set; }
    }

    /// <summary>An overlay of trial placements over another placement, leaving that placement unchanged.</summary>
    public class CyBacktrackingModifiablePlacement : ICyBacktrackingPlacementQuery
    {
        private readonly ICyBacktrackingPlacementQuery m_origPlacement;
        private readonly Dictionary<ICyBacktrackingPlacerCell, ICyBacktrackingBlock> m_placements =
            new Dictionary<ICyBacktrackingPlacerCell, ICyBacktrackingBlock>();
        private readonly Dictionary<ICyBacktrackingBlock, ICyBacktrackingPlacerCell> m_reversePlacements =
            new Dictionary<ICyBacktrackingBlock, ICyBacktrackingPlacerCell>();

        public CyBacktrackingModifiablePlacement(ICyBacktrackingPlacementQuery origPlacement)
        {
            m_origPlacement = origPlacement;
        }

        public CyBacktrackingModifiablePlacement SetLocation(ICyBacktrackingPlacerCell cell, ICyBacktrackingBlock block)
        {
            ICyBacktrackingBlock origBlock = GetLocation(cell);
            if (origBlock != null)
            {
                // The old block is emptied in the overlay, so the lookup does not fall through to the original.
                m_reversePlacements[origBlock] = null;
            }
            m_placements[cell] = block;
            m_reversePlacements[block] = cell;
            return this;
        }

        public ICyBacktrackingPlacerCell GetCellAt(ICyBacktrackingBlock block)
        {
            ICyBacktrackingPlacerCell cell;
            return m_reversePlacements.TryGetValue(block, out cell) ? cell : m_origPlacement.GetCellAt(block);
        }

        public ICyBacktrackingBlock GetLocation(ICyBacktrackingPlacerCell cell)
        {
            ICyBacktrackingBlock block;
            return m_placements.TryGetValue(cell, out block) ? block : m_origPlacement.GetLocation(cell);
        }

        /// <summary>The original placements this overlay neither moved nor emptied, then the overlay's.</summary>
        public IEnumerable<KeyValuePair<ICyBacktrackingPlacerCell, ICyBacktrackingBlock>> CurrentPlacements
        {
            get
            {
                foreach (KeyValuePair<ICyBacktrackingPlacerCell, ICyBacktrackingBlock> kvp in m_origPlacement.CurrentPlacements)
                {
                    if (!m_placements.ContainsKey(kvp.Key) && !m_reversePlacements.ContainsKey(kvp.Value))
                    {
                        yield return kvp;
                    }
                }
                foreach (KeyValuePair<ICyBacktrackingPlacerCell, ICyBacktrackingBlock> kvp in m_placements)
                {
                    yield return kvp;
                }
            }
        }
    }
}
