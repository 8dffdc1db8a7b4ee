/*
 * Layers placement edits over another placement query without changing it. Each lookup checks the
 * local cell-to-block or block-to-cell map first and falls back to the wrapped query only when
 * that key has no local entry. SetLocation records an edit in both maps and returns the same
 * object so calls can be chained.
 */
using System.Collections.Generic;

namespace NorleNo.Device.FitterFM
{
    internal class CyFmModifiablePlacement : ICyFmPlacementQuery
    {
        private ICyFmPlacementQuery m_origPlacement;
        private Dictionary<CyFmCell, CyFmBlock> m_placements = new Dictionary<CyFmCell, CyFmBlock>();
        private Dictionary<CyFmBlock, CyFmCell> m_reversePlacements = new Dictionary<CyFmBlock, CyFmCell>();

        public CyFmModifiablePlacement(ICyFmPlacementQuery origPlacement)
        {
            m_origPlacement = origPlacement;
        }

        public CyFmModifiablePlacement SetLocation(CyFmCell cell, CyFmBlock block)
        {
            CyFmBlock origBlock = GetLocation(cell);
            if (origBlock != null)
            {
                // Storing null instead of removing the key hides the block's old occupant from the
                // wrapped query as well, so GetCellAt then reports that block as empty.
                m_reversePlacements[origBlock] = null;
            }
            m_placements[cell] = block;
            m_reversePlacements[block] = cell;
            return this;
        }

        public CyFmCell GetCellAt(CyFmBlock block)
        {
            CyFmCell cell;
            if (!m_reversePlacements.TryGetValue(block, out cell))
            {
                cell = m_origPlacement.GetCellAt(block);
            }
            return cell;
        }

        public CyFmBlock GetLocation(CyFmCell cell)
        {
            CyFmBlock block;
            if (!m_placements.TryGetValue(cell, out block))
            {
                block = m_origPlacement.GetLocation(cell);
            }
            return block;
        }
    }
}
