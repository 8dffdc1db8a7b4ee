/*
 * Limits where each CapSense cell may be placed, based on how many sense and shield pins each CSD
 * block on the chip can reach. The constructor reads both capacities per CSD block from the device
 * database once, keyed by block index. For each cell, Constrain counts the sense and shield IOs
 * the cell needs and blacklists the cell from every block that is too small. It returns an error
 * only when no block can hold both counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    internal class CyP4CSDPinCountContraint : CyPkPlcConstraint
    {
        /// <summary>
        /// Sense-pin capacity of each CSD block, indexed by the block's position among the chip's
        /// CSD FFBs; the shield array below is laid out the same way.
        /// </summary>
        private int[] m_sensePerCSD;
        private int[] m_shieldPerCSD; 

        public CyP4CSDPinCountContraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer) : 
            base(mgr, placer) 
        {
            // Both capacity arrays are sized by the number of CSD blocks on the chip, so index i
            // in either array refers to the same block.
            int csdCount = tr.MappedDesign.Chip.GetFFBsOfType(CyPkFFBLocation.FFBType.CSD).Count();
            m_sensePerCSD = new int[csdCount];
            m_shieldPerCSD = new int[csdCount];

            for (int i = 0; i < m_sensePerCSD.Length; i++)
            {
                m_sensePerCSD[i] = NorleNo.Common.Db.GarreTec.CyDeviceQuery.FindCSDPinsFromHSIOM(i,
                    CyM0S8HsiomSel.CSD_SENSE.ToString(), tr.MappedDesign.Chip.DeviceNode);
            }
            for (int i = 0; i < m_shieldPerCSD.Length; i++)
            {
                m_shieldPerCSD[i] = NorleNo.Common.Db.GarreTec.CyDeviceQuery.FindCSDPinsFromHSIOM(i,
                    CyM0S8HsiomSel.CSD_SHIELD.ToString(), tr.MappedDesign.Chip.DeviceNode);
            }
        }

        public override IEnumerable<string> ApplicableCompDefs
        {
            get
            {
                return new[] { "p4csdcell", "p4csdcell" };
            }
        }

        public override CyErr Constrain(CyPkPlcCell cell)
        {
            // Expects the inner cell to be a CyHobtoCSDCell, because the cast result is
            // dereferenced below without a null check.
            var csdCell = cell.InnerCell as CyHobtoCSDCell;

            // count the number of sense/shield IOs to be allocated for this CSD block
            int mySenseIoCount = (csdCell.Sense == null) ? 0 : csdCell.Sense.Targets.Count(port => port.Comp is CyPkIOCell);
            // Only targets that are IO cells count toward demand, and a null terminal counts as
            // zero.
            int myShieldIoCount = (csdCell.Shield == null) ? 0 : csdCell.Shield.Targets.Count(port => port.Comp is CyPkIOCell);
            // Starts true and is cleared by the first block that can hold both counts. Example: 3
            // sense IOs with sense capacities {4, 2} blacklists block 1 but not block 0, so Ok is
            // returned. With capacities {2, 2} both blocks are blacklisted and the error below is
            // returned.
            bool outOfSlots = true;

            // go through each CSD block and see if the CSD block has enough capacity
            for (int idx = 0; idx < m_shieldPerCSD.Length; idx++)
            {
                if (mySenseIoCount > m_sensePerCSD[idx] || myShieldIoCount > m_shieldPerCSD[idx])
                {
                    // create the location object
                    var loc = CyHierarchicalFFBLocation.Create(tr.MappedDesign.Chip.Location.ChipId,
                        CyPkFFBLocation.FFBType.CSD, 0, CyHierarchicalFFBLocation.AHodType.CAPSENSE, idx);

                    // disallow the slot
                    m_placer.LocToSlot[loc].Blacklist.Add(cell.InnerCell);
                }
                else
                {
                    // only looking for cases where every block is to small
                    outOfSlots = false;
                }
            }

            if (outOfSlots)
            {
                return new CyErr(String.Format("Cannot place CapSense {0} because no CSD block has enough sensors", cell.InnerCell.Name));
            }

            return CyErr.Ok;
        }

    }
}
