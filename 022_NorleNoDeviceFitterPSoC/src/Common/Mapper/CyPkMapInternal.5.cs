/*
 * Places the unfixed pins of logical ports onto SIO pad slots, and keeps a list of mapper clock
 * records. Each SIO set entry pairs a count of free slots with an ordered vector of pad/cell
 * pairs. MarkNonContiguousFixedInSIO first claims slots for pins already fixed on SIO pads.
 * WillFitInSIOSet then searches for a free run of slots that fits a port, and AssignSIOLocations
 * writes pad locations into its pins and claims the run, decrementing the free count. AddClockInfo
 * appends records to m_clkInfos and resolves each source signal from records added earlier;
 * GetSrcClockSignal and ClockInfoUsesForSrc query that list by linear search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;

using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    abstract internal partial class CyPkMapInternal
    {
        #region SIA handling 
        // returns true if adjacent IO pairs are found for all unfixed ports pins in the port.
        // sets the index of the lPort's 0th pin in sioSet and the offset into that entry
        private static bool WillFitInSIOSet(CyPkLogicalPort lPort, Boolean startEven, CyVector<CySortedPair<int, CyVector<CyPair<CyPad, CyPkIOCell>>>> sioSet, out int resIdx, out int resOffset)
        {
            // The result stays false, with both outs at -1, when no entry holds a fitting run; the
            // outer loop stops at the first entry that fits.
            Boolean willFit = false;
            resIdx = -1;
            resOffset = -1;
            // The first pin must land on a pad whose PortPin parity matches: 0 when startEven, 1
            // otherwise.
            Int32 sameParity = startEven ? 0 : 1;
            for (int setIdx = 0; setIdx < sioSet.Count; setIdx++)
            {
                int start = sioSet[setIdx].First;
                int i = 0;
                // Entry First is the count of free slots; an entry with fewer free slots than the
                // port width is skipped without scanning.
                if (lPort.Width <= start)
                {
                    while (!willFit && i < sioSet[setIdx].Second.Count)
                    {
                        // A candidate start slot must be free and of the required parity,
                        // otherwise the scan moves to the next slot.
                        if (sioSet[setIdx].Second[i].Second != null || sioSet[setIdx].Second[i].First.PortPin % 2 != sameParity)
                        {
                            i++;
                            continue;
                        }
                        // The run needs Width slots from i to the end of the vector, e.g. Width 3
                        // at i 5 needs Count of at least 8.
                        if (i < sioSet[setIdx].Second.Count && lPort.Width <= sioSet[setIdx].Second.Count - i)
                        {
                            // adjacent pins, fits here
                            willFit = true;
                            // check port is contiguous
                            for (int checkIdx = 1; willFit && checkIdx < lPort.Width; checkIdx++)
                            {
                                // Every following slot in the run must also be free; any occupant
                                // rejects this start.
                                if (sioSet[setIdx].Second[i + checkIdx].Second != null) willFit = false;
                            }
                            // check adjacency to other IOCells in SIO
                            if (!startEven && i > 0 && sioSet[setIdx].Second[i - 1].Second != null &&
                                !CyPkPortWideConstraint.AreIOsPairableinSIO(sioSet[setIdx].Second[i - 1].Second, sioSet[setIdx].Second[i].Second))
                                willFit = false;
                            // nextOffset is the slot of the port's last pin, e.g. i 4 and Width 3
                            // give 6.
                            Int32 nextOffset = i + lPort.Width - 1;
                            // With an even start and odd width, or an odd start and even width,
                            // the last pin shares a pair with the next slot (e.g. even start,
                            // Width 3: even, odd, even), so an occupant there must be pairable,
                            // mirroring the check on the slot before an odd start.
                            if ((startEven && lPort.Width % 2 == 1) || ((!startEven) && lPort.Width % 2 == 0))
                            {
                                // The bound check keeps the look-ahead inside the vector; a run
                                // ending at the last slot has no partner to test.
                                if (nextOffset + 1 < sioSet[setIdx].Second.Count && sioSet[setIdx].Second[nextOffset + 1].Second != null &&
                                    !CyPkPortWideConstraint.AreIOsPairableinSIO(
                                        sioSet[setIdx].Second[nextOffset].Second, 
                                        sioSet[setIdx].Second[nextOffset + 1].Second)) willFit = false;
                            }
                        }
                        // A rejected start advances i; on success i is kept as the result offset
                        // and the while loop ends.
                        if (!willFit) i++;
                    }
                }
                if (willFit)
                {
                    resIdx = setIdx;
                    // resOffset is the slot index in the entry's vector where the port's pin 0
                    // goes.
                    resOffset = i;
                    break;
                }
            }
            return willFit;
        }

        private void AssignSIOLocations(CyPkLogicalPort lPort, CyVector<CySortedPair<int
                        , CyVector<CyPair<CyPad, CyPkIOCell>>>> sioSet, int setIdx, int setOffset)
        {
            // Each new location combines this chip id with the pad's package port, the chip's
            // internal id for that port, and the pad's pin number.
            Byte chipId = m_mapped.Chip.Location.ChipId;
            CyVector<CyPair<CyPad, CyPkIOCell>> ioArray = sioSet[setIdx].Second;
            for (int i = 0; i < lPort.Width; i++)
            {
                IList<CyPkIOCell> lpins = lPort.Pins;
                // Null or already fixed pins keep their location but still consume a slot, so pin
                // index i and setOffset advance together.
                if (lpins[i] != null && !lpins[i].IsFixed)
                {
                    int pkgID = ioArray[setOffset].First.Port;
                    int internalPortID = DB.MappedDesign.Chip.GetInternalPortId(pkgID);
                    int pkgPin = ioArray[setOffset].First.PortPin;
                    lpins[i].Location = new CyPkIOBoxLocation(chipId, internalPortID, pkgID, (Byte)pkgPin);
                    lpins[i].FixedByAnalogPR = true;
                }
                // A null pin leaves its slot empty, yet the whole width is still subtracted from
                // the free count below.
                ioArray[setOffset].Second = lpins[i];
                setOffset++;
            }

            // decrease the SIO resource available by the port width
            sioSet[setIdx].First -= lPort.Width;
        }

        private void MarkNonContiguousFixedInSIO(CyVector<CySortedPair<int, CyVector<CyPair<CyPad, CyPkIOCell>>>> sioSet)
        {
            #region MarkNonContiguousFixedInSIO1

            // we need to check which pins are fixed and on an SIO. we need to do this up
            // front so that the dynamic SIO determination can take them into account
            CyDWRMgr dwrMgr = DB.DWRMgr;
            var chip = DB.MappedDesign.Chip;

            // The pin model maps a fixed location back to its pad so it can be compared with the
            // pads held in the SIO set.
            var pinModel = dwrMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pins);
            foreach (CyComp comp in m_mapped.CompMgr)
            {
                CyPkLogicalPort lPort = comp as CyPkLogicalPort;

                // Only logical ports are considered; other components are skipped.
                if (lPort == null) continue;
                
                // get all fixed pins on this port
                foreach (CyPkIOCell aCap in lPort.Pins.NonNull)
                {
                    // For a contiguous port, reaching a pin already flagged SIO stops processing
                    // the rest of that port's pins.
                    if (aCap.IsSIO && lPort.Contiguous)  // if the cap is already placed on an SIO, we expect the whole
                        break;                           // port to follow suite (in check stage later)

                    CyPkIOBoxLocation boxLoc = aCap.Location as CyPkIOBoxLocation;

                    // Only fixed pins with an IO box location can be matched to a pad.
                    if (!aCap.IsFixed || boxLoc == null) 
                        continue;

                    // The stored port id is converted to the real port id before the pad lookup.
                    CyPad pad = pinModel.GetPadFromPackageOrFitter(chip.GetRealPortId(boxLoc.PortId), (int) boxLoc.IoId);
                    // Fixed pins on non-SIO pads take no SIO slot.
                    if (pad == null || !pad.IsSIO)
                        continue;

                    for (int i = 0; i < sioSet.Count; ++i)
                    {
                        for (int j = 0; j < sioSet[i].Second.Count; ++j)
                        {
                            // Pads are compared by reference; the first matching slot anywhere in
                            // the set is claimed.
                            if (sioSet[i].Second[j].First == pad)
                            {
                                sioSet[i].Second[j].Second = aCap;
                                sioSet[i].First--; // decrease resource available
                                pad = null;        // don't find this again
                                break;
                            }
                        } // for j
                        // Ends the search over entries once the pad has been claimed.
                        if (pad == null) break;
                    } // for i
                } // foreach cap
            } // foreach comp
            #endregion
        }

        #endregion

        #region Clock Info handling
        // determines if there is at least one clock info with the clkSig as source
        private bool ClockInfoUsesForSrc(CySignal sig)
        {
            // Linear search over all records; returns true as soon as one record's input signal is
            // sig.
            for (int i = 0; i < m_clkInfos.Count; i++)
            {
                CyMapperClockInfo info = m_clkInfos[i];
                if (info.InSignal == sig)
                    return true;
            }
            return false;
        }
        protected virtual void AddClockInfo(ICyClockInfoQuery clkInfo, CySignal clkSig, CySignal aDigClkSig = null, CyPkClockCtrlCell clkCell = null)
        {
            if (clkInfo.Scope == CyClockScope.Low)  // no handling of LowFrequency clocks
                return;

            CySignal srcSig = null;
            CyDWRMgr dwrMgr = DB.DWRMgr;
            ICyClockModel clkModel = dwrMgr.GetResourceModel<ICyClockModel>(CyResourceType.Clocks);
            ICyClockInfoQuery srcClkInfo = null;

            // The source is resolved only for an enabled clock that names a source.
            if (clkInfo.HasSrcClk && clkInfo.Enabled)
            {
                srcClkInfo = clkModel.GetClockInfoQueryByID(clkInfo.SrcClkID);
                // A low-scope source never gets a record here, so its signal comes from
                // GetSourceOnlySig.
                if (srcClkInfo.Scope == CyClockScope.Low)
                {
                    srcSig = GetSourceOnlySig(srcClkInfo);
                }
            }
            // Otherwise the source signal is the output of the record already added for that
            // source, so a source must be added before the clocks it feeds, or srcSig stays null.
            if (srcSig == null && srcClkInfo != null) // either is DIGCLK or srcClock is non-clkSync
            {
                foreach (CyMapperClockInfo cInfo in m_clkInfos)
                {
                    if (srcClkInfo == cInfo.Info) // merged DigClock with its input ClkSync
                    {
                        srcSig = cInfo.OutSignal;
                        break;
                    }
                }
            }
            // Mid scope replaces any passed clkCell with a new clock control cell driven by
            // clkSig, named from m_clkCell's name plus "_" and the netlist name; High scope keeps
            // the passed cell, which may be null.
            switch (clkInfo.Scope)
            {
                case CyClockScope.Mid: // PLD Clocks and DIGCLK get a clockblock
                    CyName name = GetNewMappedCompName(m_clkCell.Name, "_" + clkInfo.NetlistName, m_mapped);
                    clkCell = new CyPkClockCtrlCell(m_mapped, name);
                    clkCell.SetClock(clkSig);
                    break;
                case CyClockScope.High:
                    break;
            }
            m_clkInfos.Add(new CyMapperClockInfo(clkInfo, srcSig, clkSig, aDigClkSig, clkCell));
        }

        // find the clock signal which is adequate to feed the clkID.
        private CySignal GetSrcClockSignal(ICyClockInfoQuery clkInfo)
        {
            // Returns null when the clock names no source or when no record exists yet for that
            // source; unlike AddClockInfo, it checks neither Enabled nor the source's scope.
            if (!clkInfo.HasSrcClk) 
                return null;
            string strClkID = clkInfo.SrcClkID;
            CyDWRMgr dwrMgr = DB.DWRMgr;
            ICyClockModel clkModel = dwrMgr.GetResourceModel<ICyClockModel>(CyResourceType.Clocks);
            ICyClockInfoQuery srcClkInfo = clkModel.GetClockInfoQueryByID(strClkID);
            foreach (CyMapperClockInfo cInfo in m_clkInfos)
            {
                if (srcClkInfo == cInfo.Info)
                    return cInfo.OutSignal;
            }
            return null;
        }
        #endregion

    }
}
