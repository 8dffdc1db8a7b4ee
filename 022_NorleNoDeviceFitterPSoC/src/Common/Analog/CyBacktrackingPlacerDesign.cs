/*
 * Indexes the placeable cells of a mapped design for the backtracking placer. The constructor
 * walks the component manager once and keeps only IO and fixed-function cells that are not analog
 * mux cells. Each kept cell is wrapped and stored both by name and under a block-type key that
 * uses the same strings as CyBacktrackingPlacerBlock. The system pin model is also kept, so pin
 * names can be turned into document locations.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitLib.Tools.Placer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    internal class CyBacktrackingPlacerDesign : ICyMappedDesign
    {
        private readonly Dictionary<string, List<CyPkPlcCell>> m_cellsByType;
        private readonly Dictionary<string, CyPkPlcCell> m_cellsByName;
        private readonly CyPinModel m_pinModel;

        public CyBacktrackingPlacerDesign(CyPkDesignMapped mapped)
        {
            m_cellsByType = new Dictionary<string, List<CyPkPlcCell>>();
            m_cellsByName = new Dictionary<string, CyPkPlcCell>();

            foreach (CyPkCell cell in mapped.CompMgr)
            {
                // Any cell that is not an IO or FFB cell is skipped.
                if (!(cell is CyPkIOCell || cell is CyPkFFBCell))
                {
                    continue;
                }
                // Analog mux cells are left out, even when they are FFB cells.
                if (cell is ICyPkAnalogMuxCell)
                {
                    continue;
                }

                CyPkPlcCell plcCell = new CyPkPlcCell(cell);
                // A later cell with the same name replaces the earlier one in the name index.
                m_cellsByName[cell.Name] = plcCell;

                CyPkIOCell io = cell as CyPkIOCell;
                CyPkFFBCell ffb = cell as CyPkFFBCell;

                if (io == null && ffb == null)
                {
                    continue;
                }

                // IO cells use the IO_BLOCK_TYPE constant, and FFB cells use their FFB type's
                // ToString text as the grouping key.
                string blockType = (io != null) ? CyBacktrackingPlacerBlock.IO_BLOCK_TYPE : ffb.FFBType.ToString();
                m_cellsByType.AddToList(blockType, plcCell);
            }

            m_pinModel = mapped.DB.DWRMgr.GetResourceModel<CyPinModel>(CyResourceType.SYSTEM_PINS);
        }

        public IEnumerable<ICyBacktrackingPlacerCell> GetCells(string blkType)
        {
            List<CyPkPlcCell> cells;
            // An unknown block type gives an empty array rather than null.
            return m_cellsByType.TryGetValue(blkType, out cells) ? cells : new ICyBacktrackingPlacerCell[0];
        }

        public ICyBacktrackingPlacerCell GetCell(string cellName)
        {
            CyPkPlcCell c;
            // Returns null for an unknown cell name.
            m_cellsByName.TryGetValue(cellName, out c);
            return c;
        }

        public IEnumerable<ICyBacktrackingPlacerCell> GetCells()
        {
            return m_cellsByName.Values;
        }

        public IEnumerable<CyDocLoc> CreateDocLocsForPin(string name)
        {
            return m_pinModel.CreateDocLocFor(name);
        }
    }
}
