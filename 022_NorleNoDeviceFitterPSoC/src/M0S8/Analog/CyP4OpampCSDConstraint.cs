/*
 * Keeps non-follower opamps and CSD blocks from claiming the same pin when a CSD's CMod or CshTank
 * pin site sits next to an opamp's Vminus. The constructor sorts the placer's cells into
 * non-follower opamps and CSDs that route CMod or CshTank to an IO. It then pairs each enabled CSD
 * slot with its nearest opamp and records which side of each pair must give way. Constrain later
 * blacklists cells from the recorded slots, so the constructor has to run first.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    internal class CyP4OpampCSDConstraint : CyPkPlcConstraint
    {
        /// <summary>
        /// Non-follower opamps only; their count is compared with the chip's opamp block count, and
        /// only these opamps are kept out of the paired slots.
        /// </summary>
        private List<CyPkCell> m_opampsNonTrivialVminus = new List<CyPkCell>();

        // CSDs to avoid placing in opamp slots
        private List<CyPkCell> m_csdWithCmod = new List<CyPkCell>();
        private List<CyPkCell> m_csdWithCsh = new List<CyPkCell>();

        // slots to avoid placing opamps in
        private List<CyPkPlcSlot> m_bannedCmodSlots = new List<CyPkPlcSlot>();
        private List<CyPkPlcSlot> m_bannedCshSlots = new List<CyPkPlcSlot>();
        private List<CyPkPlcSlot> m_bannedOpampSlots = new List<CyPkPlcSlot>();

        public CyP4OpampCSDConstraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer) :
            base(mgr, placer)
        {
            foreach (CyPkPlcCell plcCell in placer.PlacerComps)
            {
                var abuf = plcCell.InnerCell as CyP4AbufCell;
                var csdcell = plcCell.InnerCell as CyHobtoCSDCell;

                if (abuf != null && !abuf.IsFollower)
                {
                    m_opampsNonTrivialVminus.Add(abuf);
                }
                else if (csdcell != null)
                {
                    // A CSD counts as needing its CMod pin only when that terminal reaches an IO
                    // cell. CshTank is checked the same way below.
                    if (csdcell.CMod != null && csdcell.CMod.Targets.Exists(port => port.Comp is CyPkIOCell))
                    {
                        m_csdWithCmod.Add(csdcell);
                    }

                    if (csdcell.CshTank != null && csdcell.CshTank.Targets.Exists(port => port.Comp is CyPkIOCell))
                    {
                        m_csdWithCsh.Add(csdcell);
                    }
                }
            }

            CyHOBTOCompDefCSDCell sharedData = tr.MappedDesign.CompDefP4CSDCell;
            // The CMod and CshTank pin sites of each enabled CSD slot are looked up through the
            // shared CSD component definition. Slots of other block types are skipped.
            foreach (CyPkPlcSlot slot in placer.SlotDict.Values)
            {
                var loc = slot.Location as CyPkFFBLocation;
                if (!slot.Enabled || loc == null || loc.BlkType != CyPkFFBLocation.FFBType.CSD)
                {
                    continue;
                }

                // find where the paired csd pin site
                CyPkIOBoxLocation cModPinSite = tr.FindNearestPin(loc, sharedData.CMod, 0);
                CyPkIOBoxLocation cshTankPinSite = tr.FindNearestPin(loc, sharedData.CshTank, 0);


                // find the opamp block that is associated to the csd pins if it exists
                CyPkFFBLocation opampForCMod = cModPinSite == null ? null :
                    tr.NearestOfType(1, cModPinSite, CyPkFFBLocation.FFBType.OA, tr.MappedDesign.CompDefP4AbufCell.Vminus);

                CyPkFFBLocation opampForCshTank = cshTankPinSite == null ? null :
                    tr.NearestOfType(1, cshTankPinSite, CyPkFFBLocation.FFBType.OA , tr.MappedDesign.CompDefP4AbufCell.Vminus);

                // If either the pin site or the opamp is missing, that pin leaves the slot pair
                // unconstrained.
                if (opampForCMod != null)
                {
                    UpdateBannedLists(opampForCMod, slot.Location, m_csdWithCmod, m_bannedOpampSlots, m_bannedCmodSlots);
                }
                if (opampForCshTank != null)
                {
                    UpdateBannedLists(opampForCshTank, slot.Location, m_csdWithCsh, m_bannedOpampSlots, m_bannedCshSlots);
                }
            }
        }

        /// <summary>
        /// Decides for one CSD/opamp slot pair which side is taken. The opamp slot goes into the
        /// shared opamp ban list, and the CSD slot goes into the CMod or CshTank ban list,
        /// whichever was passed in.
        /// </summary>
        private void UpdateBannedLists(CyPkLocation opampLoc, CyPkLocation csdLoc, List<CyPkCell> csdList, 
                                       List<CyPkPlcSlot> bannedOpampSlots, List<CyPkPlcSlot> bannedCsdSlots)
        {
            int csdBlockCount = tr.MappedDesign.Chip.GetFFBsOfType(CyPkFFBLocation.FFBType.CSD).Count();
            int opampBlockCount = tr.MappedDesign.Chip.GetFFBsOfType(CyPkFFBLocation.FFBType.OA).Count();

            // if there is a fixed location on the list (i.e. count not reached), then ban the opamp
            bool csdSlotUsed = 
                csdList.Exists(cell => cell.FixedByUser && cell.Location.Equals(csdLoc)) ||
                    (csdBlockCount > 0 && csdList.Count == csdBlockCount);
            if (csdSlotUsed)
            {
                bannedOpampSlots.Add(m_placer.LocToSlot[opampLoc]);
            }

            // if there is a fixed abuf location on the list (i.e. count not reached), then ban the csd
            bool abufSlotUsed = m_opampsNonTrivialVminus.Exists(cell => cell.FixedByUser && cell.Location.Equals(opampLoc)) ||
                    m_opampsNonTrivialVminus.Count == opampBlockCount;

            if (abufSlotUsed)
            {
                bannedCsdSlots.Add(m_placer.LocToSlot[csdLoc]);
            }
        }

        public override IEnumerable<string> ApplicableCompDefs
        {
            get
            {
                // The names are yielded lazily, each time the property is enumerated.
                yield return "p4abufcell";
                yield return "p4csdcell";
                yield return "p4csdcell";
            }
        }

        public override CyErr Constrain(CyPkPlcCell cell)
        {
            var csd = cell.InnerCell as CyHobtoCSDCell;
            var abuf = cell.InnerCell as CyP4AbufCell;

            if (csd != null)
            {
                // CMod bans apply only when the terminal has more than one actual target, as
                // counted by CyHOBTOCell.GetActualTargetCount. The CshTank check below works the
                // same way.
                if (csd.CMod != null && CyHOBTOCell.GetActualTargetCount(csd.CMod) > 1)
                {
                    foreach (CyPkPlcSlot slot in m_bannedCmodSlots)
                    {
                        slot.Blacklist.Add(csd);
                    }                            
                }
                if (csd.CshTank != null && CyHOBTOCell.GetActualTargetCount(csd.CshTank) > 1)
                {
                    foreach (CyPkPlcSlot slot in m_bannedCshSlots)
                    {
                        slot.Blacklist.Add(csd);
                    }
                }
            }
            // Non-follower opamps are blacklisted from every opamp slot collected by either the
            // CMod or the CshTank pairing.
            if (abuf != null && !abuf.IsFollower)
            {
                foreach (CyPkPlcSlot slot in m_bannedOpampSlots)
                {
                    slot.Blacklist.Add(abuf);
                }
            }

            // Returns Ok in every case, because this constraint only narrows the allowed slots and
            // never reports a failure itself.
            return CyErr.Ok;
        }

    }
}
