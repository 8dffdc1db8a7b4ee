using System;
using System.Collections.Generic;

using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    internal abstract partial class CyPkMapInternal
    {
        /// <summary>
        /// Repeats until a full pass makes no conversion. Each conversion removes a macrocell that
        /// is only a wire or inversion of another macrocell's Q and rebuilds it as a duplicate of
        /// that source. The duplicate has its inversion flipped where the polarity requires it.
        /// Users of the source's output are rewritten to match.
        /// </summary>
        private void PushInversionsBack()
        {
            CyPkCompDefMacroCell macrocell = CompDefMacroCell;
            bool inVREG = m_options.IsCustomArgSet((CyOptions.CustomOption)CyP3FitOptions.MP_IN_VREG);

            bool convertFound = true;

            // We would like to keep the inverted version, and get rid
            // of the uninverted source.
            while (convertFound)
            {
                convertFound = false;

                foreach (CyComp comp in m_mapped.CompMgr)
                {
                    // Each conversion destroys and creates components in CompMgr. The scan stops
                    // as soon as one is made, and the outer loop starts a fresh enumeration.
                    if (convertFound)
                        break;

                    CyCompDef compDef = comp.CompDef;
                    if (compDef != macrocell
                        || comp == m_enableKeeper
                        || IsPushed(comp))
                        continue;

                    CyPkMacroCell mc = comp as CyPkMacroCell;

                    CyPort targetPort;

                    // We ignore conversions that will break the dynamic clock
                    // cross over the VREG.
                    if (mc.CChain != null
                        || mc.Output == null
                        || mc.InvMode == CyPkMacroCell.InvertMode.CC
                        || mc.RegMode != CyPkMacroCell.RegisterMode.COMB
                        || (mc.Cout != null && mc.Cout.NumTargets > 0)
                        || (mc.Output != null && mc.Output.NumTargets > 0))
                        continue;

                    CyEqn equation = mc.GetMainEqn();
                    // The cell must be a single product term, so that IsWire can reduce it to one
                    // signal and a polarity.
                    if (equation == null
                        || equation.IsConstant
                        || equation.PtermCount != 1)
                        continue;

                    CyPolarity pol = 0;
                    CySignal signal = equation.IsWire(ref pol);
                    if (signal == null
                        || signal == mc.Output)
                        continue;

                    // A cell with inversion ON inverts its single input again, so the effective
                    // polarity flips.
                    if (mc.InvMode == CyPkMacroCell.InvertMode.ON)
                        pol = InvertPolarity(pol);
                    targetPort = signal.Source;

                    // Folding happens only when the wired signal comes from another macrocell's Q.
                    if (targetPort == null
                        || targetPort.PortDef != macrocell.Q)
                        continue;

                    int optimize = GetOptLevel(signal);
                    if (optimize == 0)
                        continue;

                    CyPkMacroCell target = targetPort.Comp as CyPkMacroCell;
                    if (target == mc
                        || target.CChain != null
                        || target.InvMode == CyPkMacroCell.InvertMode.CC
                        || (!inVREG && target.RegMode != CyPkMacroCell.RegisterMode.COMB))
                        continue;

                    // Let it be known
                    signal = mc.Output;
                    if (m_options.VerboseLevel > 1)
                    {
                        m_rpt.Write("    Convert MacroCell:");
                        m_rpt.Write(mc.Name.Value);
                        if (CyArchBasic.IsNegativePol(pol))
                            m_rpt.Write(" ==> Inversion of MacroCell:");
                        else
                            m_rpt.Write(" ==> Wire of MacroCell:");
                        m_rpt.WriteLine(target.Name.Value);
                    }
                    // The old cell is destroyed before the duplicate is built. The duplicate is
                    // then built on the old cell's output signal, so existing readers of that
                    // signal keep it as their source.
                    DestroyComp(mc);
                    mc = target.Dup(signal);
                    if (mc == null)
                        MAPIERR("Macrocell duplication failed");

                    if (CyArchBasic.IsNegativePol(pol))
                    {
                        // The output is inverted relative to the source. Reset now yields the
                        // value preset used to yield, so the two equations are swapped along with
                        // their polarities.
                        mc.InvMode = (target.InvMode == CyPkMacroCell.InvertMode.OFF)
                            ? CyPkMacroCell.InvertMode.ON : CyPkMacroCell.InvertMode.OFF;
                        CyPolarity cp = CyPolarity.LOW;
                        CyPolarity polr = cp;
                        CyPolarity polp = cp;
                        CyEqn reset, preset;
                        reset = mc.GetReset(out polr);
                        preset = mc.GetPreset(out polp);
                        if (reset != null || preset != null)
                        {
                            mc.SetReset(preset, polp);
                            mc.SetPreset(reset, polr);
                        }
                    }

                    // Now make all enumerations of target equal to new
                    // macrocell
                    List<CyPkMacroCell> tgtset = new List<CyPkMacroCell>();
                    signal = target.Output;
                    int tgts = signal.NumTargets;
                    // A reader that is not a macrocell cannot be rewritten here. Such a reader
                    // keeps the source alive.
                    bool willKeep = false;
                    for (int i = 0; i < tgts; i++)
                    {
                        targetPort = signal.GetTarget(i);
                        if (targetPort.Comp.CompDef != macrocell)
                            willKeep = true;
                        else
                        {
                            CyPkMacroCell currMC = targetPort.Comp as CyPkMacroCell;
                            // The same macrocell may read the signal through several ports. It is
                            // collected once so its equations are rewritten only once.
                            if (tgtset.IndexOf(currMC) < 0)
                                tgtset.Add(currMC);
                        }
                    }

                    tgts = tgtset.Count;
                    if (tgts > 0)
                    {
                        // We have to tranform all extant instances of target's output
                        CyEqn equx;
                        CyDictionary<CySignal, _SigAlias> sigset = new CyDictionary<CySignal, _SigAlias>();
                        // Readers of the source output are redirected to the new cell's output.
                        // The alias polarity is the opposite of pol's negativity, so an inverting
                        // duplicate is read back through a compensating inversion.
                        _SigAlias sainvert = new _SigAlias(mc.Output, (CyPolarity)(CyArchBasic.IsNegativePol(pol) ? 0 : 1));
                        sigset.AddOrReplace(signal, sainvert);
                        while (tgts-- > 0)
                        {
                            CyPkMacroCell currMC = tgtset[tgts];
                            // In CC mode the logic sits in Cpt0 and Cpt1 rather than in the main
                            // equation.
                            if (currMC.IsCCModeOn)
                            {
                                equation = currMC.Cpt0;
                                if (equation != null && equation.Exists(signal))
                                {
                                    equx = ReplaceWires(equation, sigset);
                                    currMC.Cpt0 = equx;
                                }
                                equation = currMC.Cpt1;
                                if (equation != null && equation.Exists(signal))
                                {
                                    equx = ReplaceWires(equation, sigset);
                                    currMC.Cpt1 = equx;
                                }
                            }
                            else
                            {
                                equation = currMC.GetMainEqn();
                                if (equation != null && equation.Exists(signal))
                                {
                                    equx = ReplaceWires(equation, sigset);
                                    currMC.SetMainEqn(equx);
                                }
                            }
                            CyPolarity polarity;
                            equation = currMC.GetReset(out polarity);
                            if (equation != null && equation.Exists(signal))
                            {
                                equx = ReplaceWires(equation, sigset);
                                currMC.SetReset(equx, polarity);
                            }
                            equation = currMC.GetPreset(out polarity);
                            if (equation != null && equation.Exists(signal))
                            {
                                equx = ReplaceWires(equation, sigset);
                                currMC.SetPreset(equx, polarity);
                            }
                            equation = currMC.GetClockEqn(out polarity);
                            if (equation != null && equation.Exists(signal))
                            {
                                equx = ReplaceWires(equation, sigset);
                                currMC.SetClock(equx, polarity);
                            }
                            // Rewriting can leave reset, preset or clock in a non-canonical form,
                            // so each touched cell is normalised again.
                            CanonicalizeResetPresetClock(currMC);
                        }
                    }
                    // If there are no targets left, get rid of it.
                    // Otherwise keep it.
                    int targetCount = signal.NumTargets;
                    // The source is removed only when nothing outside macrocells reads it and no
                    // targets remain after the rewrite. Otherwise it is marked pushed, and later
                    // passes skip it.
                    if (!willKeep && targetCount == 0)
                    {
                        RemovedComponentMsg(target);
                        DestroyComp(target);
                    }
                    else
                    {
                        MarkPushed(target);
                    }
                    // This forces another pass. The changed component set can expose further
                    // conversions, and the current enumeration is no longer usable.
                    convertFound = true;
                }
            }
        }


        // We need to enhance the way SIOs are implemented. Currently each SIO
        // is a separate port masquerading as a single pin. This is for historical
        // reasons. Now that we support multi-pin ports, we should be able to 
        // inform the designer about the logic embedded from the SIO, while presenting
        // the SIOs a single pin, for implementation purposes at least. The job of
        // this routine is to ensure that SIOs are positioned as a single port where
        // they legitimately can be treated that way.
        private void PositionContigousSIOs()
        {
            // We will need to place contiguous ports first. We will accumulate them first,
            // then sort by size.
            CyVector<CySortedPair<int, CyPkLogicalPort>> bigPorts = new CyVector<CySortedPair<int, CyPkLogicalPort>>();
            foreach (CyComp comp in m_mapped.CompMgr)
            {
                CyPkLogicalPort lPort = comp as CyPkLogicalPort;
                if (lPort == null || !lPort.Contiguous)
                    continue;

                foreach(CyPkIOCell ioCell in lPort.Pins.NonNull)
                    if (ioCell.IsSIO)
                    {
                        bigPorts.Add(new CySortedPair<int, CyPkLogicalPort>(lPort.Width, lPort));
                        break;
                    }
            }

            // Without such ports, device SIOs are not gathered at all.
            if (bigPorts.Count == 0)
                return;

            // We will need to assign pins from side one and two on the Cydevice side.
            // Gather up all SIOs from the device, arranged by groups of contiguous
            // SIOs
            CyVector<CySortedPair<int, CyVector<CyPair<CyPad, CyPkIOCell>>>> sioPool = GatherSIOsFromDevice();
            MarkNonContiguousFixedInSIO(sioPool);
            // Now sort the pin descriptions
            bigPorts.Sort((comp0, comp1) => comp0.Second.Name.CompareTo(comp1.Second.Name));
            bigPorts.Sort();
            bigPorts.Reverse();

            // Now we are going to go get the largest port and try to place it.
            for (int portCtr = 0; portCtr < bigPorts.Count; ++portCtr)
            {
                CyPkLogicalPort lPort = bigPorts[portCtr].Second;
                int chosenEntry = -1;
                int chosenOffset = -1;

                // Here we do a light mapping to find fixed IO and mark them as such.
                // We also try to figure out if we are starting on an even or odd cell
                // if there are any pins assigned by LOC constraint.
                if (!MarkFixedInPort(lPort))
                {
                    CyApp app = CyApp.GetCurrentApp();
                    mpr.SIOLayoutFailed(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)lPort.Name);
                    // A port whose fixed pins conflict is reported and skipped. The remaining
                    // ports are still placed.
                    continue;
                }
                CyPkIOBoxLocation loc = null;
                CyPkIOCell refCell = null;
                foreach(CyPkIOCell ioCell in lPort.Pins.NonNull)
                    if (ioCell.IsFixed)
                    {
                        loc = ioCell.Location as CyPkIOBoxLocation;
                        refCell = ioCell;
                        break;
                    }
                bool foundPlacement = false;
                // An unconstrained port tries even phase first and then odd. A fixed reference pin
                // limits the search to the phase of its IoId.
                if (refCell == null || loc != null && (loc.IoId & 1) == 0)
                {
                    // We have not nailed down the phase we are in. We assume even until
                    // we get any evidence to the contrary.
                    foundPlacement = CheckSIOLayout(lPort, true);
                    if (foundPlacement)
                        foundPlacement = WillFitInSIOSet(lPort, true, sioPool, out chosenEntry, out chosenOffset);
                }
                if (!foundPlacement && (refCell == null || loc != null && (loc.IoId & 1) == 1))
                {
                    foundPlacement = CheckSIOLayout(lPort, false);
                    if (foundPlacement)
                        foundPlacement = WillFitInSIOSet(lPort, false, sioPool, out chosenEntry, out chosenOffset);
                }
                if (foundPlacement)
                    AssignSIOLocations(lPort, sioPool, chosenEntry, chosenOffset);
                else
                {
                    CyApp app = CyApp.GetCurrentApp();
                    mpr.SIOLayoutFailed(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)lPort.Name);
                }
            }
        }

        private bool MarkFixedInPort(CyPkLogicalPort lPort)
        {
            // If no pin has a box location, nothing is marked and true is returned.
            int basePos = 0;
            CyPkIOBoxLocation loc = null;
            bool ret = true;

            bool foundBase = false;
            for (int i = 0; i < lPort.Width; ++i)
                if (lPort.Pins[i] != null && lPort.Pins[i].IsFixed)
                {
                    loc = lPort.Pins[i].Location as CyPkIOBoxLocation;
                    if (loc != null)
                    {
                        // This is the position of pin 0 implied by the first fixed pin. For
                        // example, bit 2 fixed at IoId 5 gives a base of 3.
                        basePos = loc.IoId - i;
                        foundBase = true;
                        break;
                    }
                }

            if (foundBase)
            {
                // The whole port must fit inside one physical port. With a base of 3, width 6 and
                // 8 IO boxes per port, 3 + 6 > 8 fails.
                if (basePos < 0 || basePos + lPort.Width > m_mapped.Chip.Params.NumIoBoxesPerPort)
                    ret = false;
                else for (int i = 0; i < lPort.Width; ++i)
                    {
                        if (lPort.Pins[i] != null)
                        {
                            if (lPort.Pins[i].IsFixed)
                            {
                                CyPkIOBoxLocation ioLoc = lPort.Pins[i].Location as CyPkIOBoxLocation;
                                // basePos advances with i. Every fixed pin must sit exactly at
                                // base + its bit index.
                                if (ioLoc == null || basePos != ioLoc.IoId)
                                    ret = false;
                            }
                            else
                            {
                                // Pins that are not fixed are pinned to their derived box in the
                                // same physical port. They are marked as user fixed so later
                                // placement treats them as LOC constrained.
                                lPort.Pins[i].Location = new CyPkIOBoxLocation(loc.ChipId, loc.PortId, loc.RealPortId, (byte)basePos);
                                lPort.Pins[i].FixedByUser = true;
                            }
                        }
                        ++basePos;
                    }
            }

            return ret;
        }


        // We need to give the SIO assigner a list of SIOs it intends to populate. The assigner
        // will place one or more ports, in any order, into the SIO positions. It may place them
        // next to each other or put the another port between SIOs that are normally bonded out 
        // together. Each SIO pad will be presented in the order they appear
        // on the chip, even ports and odd ports separated. 
        // If there are any pads that are not contiguous, they are recorded in the
        // the description of those contiguous runs of pins. This keeps the assignment
        // code simpler and allows us to support mixed SIO/non-SIO pin-id as supported
        // on some devservice entities.
        private CyVector<CySortedPair<int, CyVector<CyPair<CyPad, CyPkIOCell>>>> GatherSIOsFromDevice()
        {
            CyVector<CySortedPair<int, CyVector<CyPair<CyPad, CyPkIOCell>>>> epin = new CyVector<CySortedPair<int, CyVector<CyPair<CyPad, CyPkIOCell>>>>();
            CyDWRMgr dwrMgr = DB.DWRMgr;
            CyPkChip opchip = DB.MappedDesign.Chip;
            CyPkPinModel pinModel = dwrMgr.GetResourceModel<CyPkPinModel>(CyResourceType.PIN);
            for (int port = 0; port < m_mapped.Chip.Params.NumPorts; ++port)
            {
                CyVector<CyPair<CyPad, CyPkIOCell>> entries = new CyVector<CyPair<CyPad, CyPkIOCell>>();
                int last = -1;
                for (int pin = 0; pin < m_mapped.Chip.Params.NumIoBoxesPerPort; ++pin)
                {
                    // We need to set up the CyPad instances in each port,
                    // accounting for contiguous and non-contiguous IO boxes
                    // on the real die. Port 12 is a good example, having
                    // two separate regions of odd pins (different port-pin-bits,
                    // obviously, but that is a packaging technicality) with
                    // a gap in between.
                    CyPad pad = pinModel.GetPadFromPackageOrFitter(opchip.GetRealPortId(port), pin);
                    // Pins that are not SIO, or that have no pad, split runs but are never
                    // recorded.
                    if (pad == null || !pad.IsSIO)
                        continue;
                    // When last != pin - 1, we have a port pin bit discontinuity. forget the last
                    // entry and allocate a new entry.
                    if (pin - 1 != last)
                    {
                        epin.Add(new CySortedPair<int,CyVector<CyPair<CyPad,CyPkIOCell>>>(entries.Count, entries));
                        entries = new CyVector<CyPair<CyPad, CyPkIOCell>>();
                    }
                    // The IO cell half starts out null. It is filled in when a port is assigned.
                    entries.Add(new CyPair<CyPad, CyPkIOCell>(pad, null));
                    last = pin;
                }
                // The last run of each physical port is added here, because no later gap closes
                // it.
                if (entries.Count > 0)
                    epin.Add(new CySortedPair<int, CyVector<CyPair<CyPad, CyPkIOCell>>>(entries.Count, entries));
            }

            return epin;
        }


        private static bool CheckSIOLayout(CyPkLogicalPort lPort, bool startEven)
        {
            bool ret = true;
            bool evenCell = startEven;
            int position = 0;
            for (int bitPos = 0; bitPos < lPort.Width; ++bitPos)
            {
                if (lPort.Pins[bitPos] == null || !lPort.Pins[bitPos].IsSIO)
                {
                    // A bit that is not SIO still takes a cell, so parity keeps alternating across
                    // it.
                    evenCell = !evenCell;
                    continue;
                }
                CyPkSIORef siR = lPort.GetSIORefCell(position);
                // Within an SIO pair, the first IO whose partner is also used must fall on an even
                // cell. The second IO whose first slot is empty must fall on an odd cell. Any
                // other combination means this phase cannot work.
                if (siR.GetIO(0) == lPort.Pins[bitPos]
                    && siR.GetIO(1) != null
                    && !evenCell
                    || siR.GetIO(0) == null
                    && siR.GetIO(1) == lPort.Pins[bitPos]
                    && evenCell)
                {
                    ret = false;
                    break;
                }
                // Move to the next SIO pair only after its last used IO has been consumed.
                if (siR.GetIO(0) == lPort.Pins[bitPos]
                    && siR.GetIO(1) == null
                    || siR.GetIO(1) == lPort.Pins[bitPos])
                    ++position;
                evenCell = !evenCell;
            }
            if (ret)
            {
                // Every even/odd pair of the port, starting at the chosen phase, must be
                // combinable in one SIO pair. A trailing unpaired bit is not checked.
                for (int i = startEven ? 0 : 1; i < lPort.Width - 1; i += 2)
                {
                    if (!CyPkPortWideConstraint.AreIOsPairableinSIO(lPort.Pins[i], lPort.Pins[i + 1]))
                    {
                        ret = false;
                        break;
                    }
                }
            }
            return ret;
        }
    }
}
