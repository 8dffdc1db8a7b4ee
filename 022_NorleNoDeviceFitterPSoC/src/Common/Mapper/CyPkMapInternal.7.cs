using System;
using System.IO;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.Tools;

using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;


namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    internal abstract partial class CyPkMapInternal
    {
        /// <summary>
        /// Folds a pass-through clock into its source: finds the m_clkInfos entry whose Info is
        /// srcInfo, moves every target of mInfo's output onto that entry's output, destroys mInfo's
        /// clock cell and removes index count from m_clkInfos. Returns true when a fold happened,
        /// otherwise hands back isModified unchanged.
        /// </summary>
        protected bool _eliminateDirectClock(bool isModified, int count, CyMapperClockInfo mInfo, ICyClockInfoQuery clkInfo, ICyClockInfoQuery srcInfo)
        {
            foreach (CyMapperClockInfo info in m_clkInfos)
            {
                // Only the first entry matching srcInfo is used; the break below stops the search,
                // which also keeps the foreach from running on after m_clkInfos was changed.
                if (info.Info == srcInfo)
                {
                    CySignal oldSig = mInfo.OutSignal;
                    CySignal newSig = info.OutSignal;

                    // Move every target of the pass-through clock over to its source clock
                    while (oldSig.NumTargets > 0)
                    {
                        // Index 0 is always read because each reassignment below takes the port
                        // off oldSig, so the count shrinks by one per pass. A target that did not
                        // detach would keep this loop spinning.
                        CyPort target = oldSig.Targets[0];
                        // Macrocells hold the clock inside their equations, so they go through
                        // ReplaceInput rather than a plain signal swap.
                        if (target.Comp is CyPkMacroCell)
                        {
                            (target.Comp as CyPkMacroCell).ReplaceInput(oldSig, newSig, true);
                        }
                        else
                        {
                            target.Signal = newSig;
                        }
                    }

                    // The clock cell is destroyed only after all its targets have moved, so
                    // nothing is left pointing at a signal without a driver.
                    DestroyComp(mInfo.ClkCell);
                    m_rpt.WriteLine("Assigning clock {0} to clock {1} because it is a pass-through", clkInfo.DisplayName, srcInfo.DisplayName);
                    // count must be mInfo's own index in m_clkInfos; removing it means a caller
                    // walking the list by index has to take into account that the following
                    // entries shift down by one.
                    m_clkInfos.RemoveAt(count);
                    isModified = true;
                    break;
                }
            }

            return isModified;
        }

        #region Remap UDB Clock/Enable cells
        /// <summary>
        /// Remaps every UDB clock/enable cell in order, each cell only after whatever drives its
        /// clock has been remapped. Returns false when any wiring or timing rule violation was
        /// reported, true otherwise, including when a cycle left cells unremapped.
        /// </summary>
        protected bool RemapUDBClockEnableCells()
        {
            // make sure we print out the wall clock and the marker to the rpt
            CyBookmarkWriter writer = new CyBookmarkWriter(m_rpt);
            writer.WriteStart("UDB Clock/Enable Remapping Results");

            CyPrintStyle style = new CyPrintStyle();
            style.IncrIndent();

            // Create class that likes to root the sources to clock sources.
            // Ignore global clock and internal clock - only concerned with routed clocks
            //   Global Clock -> Profile
            //   internal Clock (Count7, Status, UDB) -> Profile
            //   Routed Clock -> Profile
            CyP3ClockFinder clkFinder = new CyP3ClockFinder(m_mapped);

            // Get all the UDB clock/enable cells into a seperate list
            // This is because we will be removing cells from the design as we go
            CyCompMgr compMgr = m_mapped.CompMgr;
            CyCompDef compDef;

            // ceCells is a snapshot taken before cells start being destroyed; ignoreList collects
            // the cells remapped in one pass so they are only removed once that pass is over.
            CyVector<CyComp> ceCells = new CyVector<CyComp>();
            CyVector<CyComp> ignoreList = new CyVector<CyComp>();

            // Create list of all the UDB Clock Enable Cells
            foreach (CyComp comp in compMgr)
            {
                compDef = comp.CompDef;
                if (compDef == CompDefUdbClockEnableCell)
                {
                    ceCells.Add(comp);
                }
            }

            // Keep looping until there are no clock enables to remap
            bool keepGoing = true;
            // Despite its name, this is true when at least one cell in the pass was free to remap.
            // A pass where none was means every cell left is fed by another clock/enable cell.
            bool hasCycle = false;    // Set if any cell could be remapped in this pass
            bool drcFound = false;

            // A single violation stops further passes, so the cells already remapped in that pass
            // are not destroyed.
            while (keepGoing && !drcFound)
            {
                // Set to true again when a cell still waits on a chained source or when a remap
                // succeeds.
                keepGoing = false;

                hasCycle = false;
                foreach (CyComp comp in ceCells)
                {
                    CyPkUdbClockEnableCell ceCell = comp as CyPkUdbClockEnableCell;
                    if (ceCell == null)
                    {
                        continue;
                    }

                    CyPolarity clkPol;
                    CySignal clk = ceCell.GetClock(out clkPol);

                    // A clock driven by another clock/enable cell has to wait until that source
                    // has been remapped and destroyed in an earlier pass.
                    if ((clk != null) && (clk.Source != null) && (clk.Source.Comp is CyPkUdbClockEnableCell))
                    {
                        // Need to do this one after the other!
                        keepGoing = true;
                    }
                    else
                    {
                        // We're good to remap it
                        hasCycle = true;

                        bool foundDrc;
                        if (RemapUDBClockEnable(clkFinder, ceCell, out foundDrc))
                        {
                            keepGoing = true;
                            ignoreList.Add(ceCell);     // Ignore this one next time through
                        }

                        // Not an else-if: a remap can give back false and still have reported a
                        // violation.
                        if (foundDrc)
                        {
                            drcFound = true;
                        }
                    }
                }

                // Nothing could be remapped in this pass, so any cells still left are fed only by
                // one another. Further passes would change nothing.
                if (!hasCycle)
                {
                    break;
                }

                if (!drcFound)
                {
                    // Remove in bottom up order (as you would be doing the optimization)
                    foreach (CyComp comp in ignoreList)
                    {
                        ceCells.Remove(comp);
                        DestroyComp(comp);
                    }
                }

                ignoreList.Clear();
            }

            // Leftover cells together with a pass that remapped nothing means the chain loops back
            // on itself; every name in it goes into one message.
            if ((ceCells.Count > 0) && !hasCycle)
            {
                string udbList = "";
                foreach (CyComp comp in ceCells)
                {
                    udbList += " " + comp.Name;
                }

                CyApp app = CyApp.GetCurrentApp();
                mpr.UnableToRemapUDBClockEnableCycle(CyFitter.DsFitMsgMgr, app.ExecutableName, udbList);
            }
           

            // make sure we print the closing marker into the rpt
            writer.WriteEnd();

            if (drcFound)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Remaps a single clock/enable cell: checks its outputs and its source clock against the
        /// rules, works out the new clock and enable (putting in sync cells where needed), rewires
        /// every output target and logs the result to the report. Returns false, with no changes
        /// made, when a violation is found.
        /// </summary>
        bool RemapUDBClockEnable(CyP3ClockFinder clkFinder, CyPkUdbClockEnableCell ceCell, out bool drcFound)
        {
            drcFound = false;   // Less noise 

            CyPrintStyle style = new CyPrintStyle();
            style.IncrIndent();

            bool retValue = false;

            // ----------------------------------------------------------------
            // We need to walk backwards up the chain until we get
            // to a Clock Source. Our source might be Internal, Routed,
            // or a Global Clock

            // ClockCell.GetClkBusGlb() (Internal clock from UDB or Count7) should not be originally in design
            // We need to make our targets for this signal (in the end)
            // Therefore - we need to determine is the ClockIn (this memember) is either
            // from the Global Clock, Internal clock, or Routed Clock.

            // Either we insert 2 sync cells, or 1 sync cell:

            // Internal/Global/Routed            Clk -----> Output 1
            //                     |                      
            //                     +-------------> Sync -> Output 2

            // PLD/UDB Clock Enable   Enable -------------> Output 1
            //                               |             
            //                               +---> Sync -> Output 2

            // Example:
            // (before)
            //   Clk  -> Tgt 1
            //   En   -> Tgt 2
            // (after)
            //   Clk  -> Tgt 1 (unchanged)
            //   {EN & Clk} -> Tgt 2  - if the clock is an internal clock

            //   Clk -> Sync -> Tgt 1
            //   En  ->      -> Tgt 2  - if the clock is a global clock

            // There are 2 detection methods here: 
            //    ClockIn (Source) and VDCellMustDriveUDBBus indicate that this is an Internal Clock
            //    Source is a ClockCell in a UDB location
            // ----------------------------------------------------------------

            // Make sure we are not outputting this unsynchronized to a pin
            if (ceCell.ClockOut != null)
            {
                bool drc;
                // The cell's output may only feed clock ports of UDB content or of other
                // clock/enable cells, and must not reach a pin unsynchronized.
                foreach (CyPort outPort in ceCell.ClockOut.Targets.NonNull)
                {
                    drc = false;
                    // If it is a register
                    // If it is a port, must be a port that internally coud use synchronous ce
                    if ((!(outPort.Comp is ICyPkUdbContent) && !(outPort.Comp is CyPkUdbClockEnableCell)) || !(outPort.PortDef.IsDigitalClockPort))
                    {
                        drc = true;
                    }
                    else if (outPort.Comp is ICyPkClkdItem)
                    {
                        // If our port is a clock port to the component, and the clock
                        // signal is used externally in a data path, then we want to throw the DRC
                        var set = new CySet<CySignal>();
                        (outPort.Comp as ICyPkClkdItem).GatherClockSignals(set, false);

                        // Treated as a violation unless the component lists this exact output
                        // among its own clock signals; a port that only uses it as data fails.
                        drc = true;
                        // Every output is checked, and none of them is left out after the first
                        // failure, so each bad connection is reported.
                        foreach (var sig in set) // Usually 1 -or- 2 entry loop, but who knows what could happen
                        {
                            if (sig == ceCell.ClockOut)
                            {
                                drc = false;
                                break;
                            }
                        }
                    }

                    if (drc)
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        mpr.BadUDBClockEnableConnection(CyFitter.DsFitMsgMgr, app.ExecutableName, ceCell.Name, outPort.Name, outPort.Comp.Name);
                        retValue = true;
                        drcFound = true;
                    }
                }
            }

            // ----------------------------------------------------------------
            // Exception check: There is an exception where we cannot do SYNC,
            // as determined by our timing analyzer.
            // ----------------------------------------------------------------
            {
                CyPolarity clkPol;
                CySignal   clk = ceCell.GetClock(out clkPol);

                if ((clk != null) && (clk.Source != null))
                {
                    CyPkClockBlockCell clockBlock = clk.Source.Comp as CyPkClockBlockCell;
                    if (clockBlock != null)
                    {
                        // if source clock is being synchrnonized
                        if (ceCell.Synchronous)
                        {
                            CyDWRMgr dwrMgr = DB.DWRMgr;
                            ICyClockModel clockModel = dwrMgr.GetResourceModel<ICyClockModel>(CyResourceType.CLOCK);
                            ICyClockInfoQuery queryClockInfo = clockBlock.GetClockInfo(clk.Source);
                            ICyClockInfoQuery queryClockInfoClkBus = m_mapped.ClkCell.GetClockInfo(m_mapped.ClkCell.GetClkBusGlbPort());

                            // is the clock info for the source and the clock_local valid?
                            // also only warn if the frequency is significantly too fast
                            bool fullFitter = (clockModel.ActiveClockSolver > 0) || (clockModel.ActiveClockSolver == (clockModel.NumClockSolvers - 1));
                            // Only checked on the last clock solver run or once a solver is
                            // active, and only when the source is asynchronous and half its period
                            // is below the bus clock period plus one. Example: source period 10,
                            // bus period 4; 10/2 = 5 < 4+1 = 5 is false, so no warning is raised.
                            if (fullFitter && (queryClockInfo != null) && (queryClockInfoClkBus != null) &&
                                (!queryClockInfo.IsSynchronous(clockModel)) &&
                                (queryClockInfo.ActualPeriod/2 < queryClockInfoClkBus.ActualPeriod+1))
                            {
                                // warn!, can't put a fast local clock on a sync cell
                                CyFrequency queryFreqBckup = CyFrequency.PeriodToFreq(queryClockInfo.ActualPeriod);      
                                CyFrequency queryFreqBus = CyFrequency.PeriodToFreq(queryClockInfoClkBus.ActualPeriod);  

                                mpr.SourceClockTooFastToSync(CyFitter.DsFitMsgMgr, m_appName, ceCell.Name, queryClockInfo.DisplayName, queryFreqBckup.ToString(), queryClockInfoClkBus.DisplayName, queryFreqBus.ToString());
                                retValue = true;
                                drcFound = true;
                            }
                        }
                    }
                }
            }

            // Opportunity: You could insert a sync block that is clocked by multiple clocks (that saves a sync block), but 
            //              that means you would need to do P4 for both clocks. For simplicity, that will be opportunity

            if (retValue)
            {
                // Nothing has been changed yet, so the design is left as it was before this call.
                return false;       // Cannot remap unless user changes something
            }

            // ClockIn is still an input to the UDB Clock/Enable at this point
            CyPolarity clockInPol;
            CySignal clockIn = ceCell.GetClock(out clockInPol);
            CySignal enableIn = ceCell.Enable;
            // Read now, before the helpers below run, so that what the cell originally asked for
            // is what gets logged.
            bool requestedSyncFlag = ceCell.Synchronous; // We write this at the end because DetermineClk() and DetermineEnable() may change it
            bool clockInIsGlobal = ((clockIn != null) && (clockIn.IsGlobalClock && !clockIn.IsAnalogClock));

            CySignal clockInSyncTo;    // This is the synchronous clock for the clock, if it exists
            CySignal enableClock;      // This is the clock that the enable is synchonous to
                                   
            // Is the clock synchronous to bus?
            bool clockInSyncFlag = IsSyncToBus(clkFinder, ceCell.GetPort(ceCell.MyCompDef.Clock), out clockInSyncTo);

            // What is the Enable Signal synchronous to?
            bool enableSyncFlag;
            // A clock already synchronous to the bus lets the enable be judged against the bus;
            // otherwise the enable only counts as synchronous when the incoming clock itself
            // clocks it.
            if (clockInSyncFlag)
            {
                enableSyncFlag = IsSyncToBus(clkFinder, ceCell.GetPort(ceCell.MyCompDef.Enable), out enableClock);
            }
            else
            {
                // Check to see if we are synchronous to the signal. If yes - that is a quality enable
                enableSyncFlag = IsSyncToSignal(clkFinder, ceCell.GetPort(ceCell.MyCompDef.Enable), clockIn, out enableClock);
            }

            // Check for a DRC: Can't do global+Sync
            if (!clockInSyncFlag && clockInIsGlobal)
            {
                // An asynchronous global clock cannot be given a sync cell, so asking for a
                // synchronous output is a violation; asking for an asynchronous output is allowed
                // to go on.
                if (requestedSyncFlag)
                {
                    CyApp app = CyApp.GetCurrentApp();
                    mpr.CantSyncAnAsyncGlobalClock(CyFitter.DsFitMsgMgr, app.ExecutableName, ceCell.Name, ClockSourceName(clockIn));

                    drcFound = true;
                    return false;   // Cannot do good for zero sync blocks
                }   
            }

            // Determine the Enable Type Enum
            CyEnableType enableType;
            // The enable is worked out before the clock; both use the same inputs and neither
            // depends on the other's result.
            CySignal chsFreeEnable = DetermineUdbEnable(ceCell.Name, requestedSyncFlag, enableIn, enableSyncFlag, clockIn, clockInPol, clockInSyncFlag, clockInSyncTo, clockInIsGlobal, out enableType);

            // We say this because the old output flop required ExtClkUsed = true (That was then used for P4)
            bool syncOut;
            CySignal chSfreeClock = DetermineUdbClock(requestedSyncFlag, clockIn, clockInSyncFlag, clockInSyncTo, clockInIsGlobal, out syncOut);
            
            // UDB Clock/Enables that remain have synchronous outputs
            chSfreeClock.PropSet.Insert(m_mapped.NameMgr.FindName(UDB_CLK_ENABLE_SIGNAL_PROP), ceCell.Synchronous.ToString());

            // At this point we must connect everything to the new clock/enable
            // Note that we need to make a static copy so that we can destroy the CE Cell
            CyVector<CyPort> ceOutPorts = new CyVector<CyPort>();
            // The targets are copied first because SetUDBClock and the enable changes below rewire
            // them, and that would alter ClockOut.Targets while it is being walked.
            if (ceCell.ClockOut != null)
            {
                // Move all the outputs (Usually only 1)
                foreach (CyPort p in ceCell.ClockOut.Targets.NonNull)
                {
                    ceOutPorts.Add(p);
                }
            }

            // Now move all the outputs
            foreach (CyPort p in ceOutPorts)
            {
                //! Set the clock 
                SetUDBClock(p.Comp, chSfreeClock, clockInPol);

                // Set the enable
                if (p.Comp is CyPkUdbClockEnableCell)
                {
                    // Not sure about general occurance, but if you end up with a mapped signal
                    // CyPkUdbClockEnableCell (vs CyPkMacroCell), you have the luxury of handling
                    // the synchronization yourself (example: two of these cells in your design)
                    var target = p.Comp as CyPkUdbClockEnableCell;
                    
                    // A chained clock/enable cell gets its own enable ANDed with the new one, and
                    // the synchronizing is left to its own remap in a later pass.
                    CySignal enableSig = AndTogether(target.Name, target.Enable, chsFreeEnable);
                    target.Enable = enableSig;
                }
                else
                {
                    // This is the normal case.
                    var target = p.Comp as ICyPkUdbContent;
                    // A constant-one enable is not written, so the target's existing ClkEnable
                    // stays in place.
                    if ((chsFreeEnable != null) && (!chsFreeEnable.IsOne))
                    {
                        target.ClkEnable = chsFreeEnable;
                    }

                    target.EnableMode = enableType;
                    target.ExtClkUsed = syncOut;
                }
            }

            CyPrintStyle.PrintIndent(m_rpt, style);
            m_rpt.WriteLine(string.Format("UDB Clk/Enable {0}: with output requested to be {1}", ceCell.Name, requestedSyncFlag ? "synchronous" : "asynchronous"));
            style.IncrIndent();

            {
                string clkInInfo = string.Format("ClockIn: {0} was determined to be a {1} clock that is {2}", ClockSourceName(clockIn), clockInIsGlobal ? "global" : "routed", clockInSyncFlag ? "synchronous to" : "asynchronous");
                if (clockInSyncFlag)
                {
                    clkInInfo += string.Format(" {0}", ClockSourceName(clockInSyncTo));
                }
                CyPrintStyle.PrintIndent(m_rpt, style);
                m_rpt.WriteLine(clkInInfo);
            }

            {
                string enInInfo = string.Format("EnableIn: {0} was determined to be {1} to ClockIn", ClockSourceName(enableIn), enableSyncFlag ? "synchronous" : "asynchronous");
                CyPrintStyle.PrintIndent(m_rpt, style);
                m_rpt.WriteLine(enInInfo);
            }

            {
                CyPrintStyle.PrintIndent(m_rpt, style);
                m_rpt.WriteLine(string.Format("ClockOut: {0}, EnableOut: {1}", ClockSourceName(chSfreeClock), ClockSourceName(chsFreeEnable)));
            }

            style.DecrIndent();

            return true;
        }

        /// <summary>
        /// Works out the enable a target should use and its mode. The mode is SYNC only when sync
        /// was requested on a clock that is not global, in which case clock and enable are ANDed;
        /// an enable that is not synchronous always gets a sync cell. An enable that is already
        /// synchronous, with no sync requested or on a global clock, is returned unchanged in LEVEL
        /// mode.
        /// </summary>
        private CySignal DetermineUdbEnable(CyName baseName, bool syncRequested, CySignal enable, bool enableIsSync, 
                            CySignal clockIn, CyPolarity clockInPol, bool clockInIsSync, CySignal clockInSyncTo, bool clockInIsGlobal,
                            out CyEnableType enableMode)
        {
            CySignal enableInput = enable;

            enableMode = CyEnableType.LEVEL;

            // If the enable is a sync cell with our clock, we're fine
            if (!enableIsSync)         // Might be one or zero
            {
                // Derive a valid UDB Enable if we need it - Combine clock and enable
                CySignal syncToClock = clockIn;
                
                // If we are globally clocked (we need to insert our clock), or if we don't
                // request sync mode, then skip all of this, as we don't need an ANDed
                // enable and a sync cell
                if (syncRequested && !clockInIsGlobal)
                {
                    // In SYNC mode the sync cell has to sample the clock ANDed with the enable,
                    // not the bare enable.
                    enableInput = AndTogether(baseName, clockIn, enable);

                    // If we're going to be using SYNC, our clock-to-sync is going to be the syncToClock
                    if (clockInIsSync)
                    {
                        syncToClock = clockInSyncTo;
                    }
                    else
                    {
                        // If we have a non-sync'able clock in UDB internal space, just sync on clkbus. Need to do other wonkyness
                        // but don't have to double sync.

                        syncToClock = ClockCell.GetClkBusGlb();
                    }

            
                    enableMode = CyEnableType.SYNC;
                    // The inserted sync cell takes its name from the AND output rather than from
                    // the cell.
                    baseName = enableInput.Name;
                }

                enableInput = InsertDoubleSync(baseName, enableInput, syncToClock, clockInPol, null, CyPolarity.POS_POLARITY, CyEnableType.LEVEL);
            }
            else if (syncRequested && !clockInIsGlobal)
            {
                enableInput = AndTogether(baseName, clockIn, enable);
                enableMode = CyEnableType.SYNC;
                // An AND on an unsynchronized clock still has to be brought onto the bus clock
                // before it can be used.
                if (!clockInIsSync)
                {
                    // We are not synchronous, so sync us to the CLKBUSGLB
                    enableInput = InsertDoubleSync(enableInput.Name, enableInput, ClockCell.GetClkBusGlb(), clockInPol, null, CyPolarity.POS_POLARITY, CyEnableType.LEVEL);
                }
            }

            return enableInput;
        }
        
        /// <summary>
        /// Works out the clock targets should use. Global clocks pass through unchanged; routed
        /// clocks keep the clock that came in, using the external clock path, when sync is not
        /// requested, and are otherwise swapped for their synchronous clock or the bus clock.
        /// </summary>
        CySignal DetermineUdbClock(bool syncRequested, CySignal clockIn, bool clockInIsSync, CySignal clockInSyncTo, bool clockInIsGlobal, out bool useExtClk)
        {
            CySignal chsFreeClock = clockIn;
            useExtClk = false;

            // If we are routed, the only way we can use that directly
            // is if we are clocked by clkbus, but that only works if we
            // are clocked via GCLK_BUS_GLOBAL
            if (!clockInIsGlobal)
            {
                if (!syncRequested)
                {
                    useExtClk = true;
                }
                else if (clockInIsSync)
                {
                    chsFreeClock = clockInSyncTo;
                }
                else
                {
                    // If we have a non-sync'able clock in UDB internal space, just sync to clkbusglb.
                    chsFreeClock = ClockCell.GetClkBusGlb();
                }
            }

            return chsFreeClock;
        }

        // -------------------------- Helper Functions ---------------------------

         CySignal InsertDoubleSync(CyName baseName, CySignal sig, CySignal clk, CyPolarity pol, CySignal en, CyPolarity enPol, CyEnableType enType)
        {
            // 1st Sync
            return InsertStatusSync(baseName, sig, clk, pol, en, enPol, enType);
        }

        /// <summary>
        /// Creates a sync cell named after baseName, with unique "__SYNC" and "__SYNC_OUT" names,
        /// and gives back its new output signal; the signal passed in becomes the cell's input.
        /// </summary>
        private CySignal InsertStatusSync(CyName baseName, CySignal sig, CySignal clk, CyPolarity pol, CySignal en, CyPolarity enPol, CyEnableType enType)
        {
            CyName name = m_nmMgr.GetUniqueName(baseName, "__SYNC");
            var syncCell = new CyPkSyncCell(m_mapped, name);

            name = m_nmMgr.GetUniqueName(baseName, "__SYNC_OUT");
            CySignal outSig = m_mapped.SigMgr.Create(name, sig.SignalType);
            syncCell.In = sig;
            syncCell.Out = outSig;
            syncCell.SetClock(clk, pol);
            // Routed or analog clocks have to reach the cell by way of the external clock path;
            // only global, non-analog clocks use the direct one.
            syncCell.ExtClkUsed = (!clk.IsGlobalClock || clk.IsAnalogClock);  // If it is analog or routed, will output clk be on sync state caused by UDB
            syncCell.ClkEnable = en;
            syncCell.ClkEnablePolarity = enPol;
            syncCell.EnableMode = enType;

            return outSig;

        }

        private CySignal InsertDFF(CyName baseName, CySignal sig, CySignal clk, CyPolarity pol, bool usesExtClk, CySignal en, CyPolarity enPol, CyEnableType enType)
        {
            CyName name = m_nmMgr.GetUniqueName(baseName, "__SYNC");
            CyName opName = m_nmMgr.GetUniqueName(baseName, "__SYNC_OUT");
            var macroCell = new CyPkMacroCell(m_mapped, name);
            CySignal outSig = m_mapped.SigMgr.Create(opName, sig.SignalType);
            macroCell.Output = outSig;
            macroCell.MergePropSet(outSig);
            macroCell.SetMainEqn(CreateEqn(sig));
            macroCell.RegMode = CyPkMacroCell.RegisterMode.DTYPE;
            macroCell.SetClock(CreateEqn(clk), pol);
            macroCell.ExtClkUsed = usesExtClk;
            macroCell.ClkEnable = en;
            macroCell.ClkEnablePolarity = enPol;
            macroCell.EnableMode = enType;

            return outSig;
        }

        /// <summary>
        /// Reports whether the port is synchronous to a global, non-analog clock the bus can sync
        /// to, giving that clock through syncClock. A constant signal always counts as synchronous
        /// to the bus clock.
        /// </summary>
        bool IsSyncToBus(CyP3ClockFinder clkFinder, CyPort port, out CySignal syncClock)
        {
            if (port.Signal.IsConstant)
            {
                syncClock = ClockCell.GetClkBusGlb();
                return true;
            }

            // For the design clock - we need to find a synchronous clock - regardless of timing - for ZC we need to add the idea of *can really sync*
            // Common clock will return the first sync (clkbusglb has highest priority)
            syncClock = clkFinder.CommonClock(port);  
            
            // The same null test appears twice; the one that matters is that the clock is global
            // and not analog.
            if ((syncClock != null) && (syncClock != null) && (syncClock.IsGlobalClock && !syncClock.IsAnalogClock))
            {
                if ((syncClock == ClockCell.GetClkBusGlb()) || ClockCell.IsClockSynchronous(syncClock.Source))
                {
                    // The special singal ClockCell.GetClkBusGlb() is returned by CommonClock(), 
                    // but we do care about the difference between direct connect to GLOBAL_CLK
                    if ((port.Signal == syncClock) && (syncClock != ClockCell.GetClkBusGlb()))
                    {
                        syncClock = ClockCell.GetClkBusGlb();
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A constant signal counts as synchronous to any clock. Otherwise, when the clock finder
        /// does not confirm syncTo, syncClock stays null and false is returned.
        /// </summary>
        bool IsSyncToSignal(CyP3ClockFinder clkFinder, CyPort port, CySignal syncTo, out CySignal syncClock)
        {
            syncClock = null;
            if (port.Signal.IsConstant)
            {
                syncClock = syncTo;
                return true;
            }

            bool syncFlag = clkFinder.IsClockedBy(port, syncTo);
            if (syncFlag)
            {
                syncClock = syncTo;
            }
            return syncFlag;
        }

        /// <summary>
        /// Sets the clock on whichever kind of UDB component this is. Macrocells take an equation
        /// rather than a signal, and components of any kind not listed here are left alone without
        /// a word.
        /// </summary>
        private void SetUDBClock(CyComp udbComp, CySignal clk, CyPolarity pol)
        {
            if (udbComp is CyPkMacroCell)
            {
                var item = udbComp as CyPkMacroCell;
                item.SetClock(CreateEqn(clk), pol);
            }
            else if (udbComp is CyPkDatapathCell)
            {
                var item = udbComp as CyPkDatapathCell;
                item.SetClock(clk, pol);
            }
            else if (udbComp is CyPkCount7Cell)
            {
                var item = udbComp as CyPkCount7Cell;
                item.SetClock(clk, pol);
            }
            else if (udbComp is CyPkStatusCell)
            {
                var item = udbComp as CyPkStatusCell;
                item.SetClock(clk, pol);
            }
           else if (udbComp is CyPkStatusICell)
            {
                var item = udbComp as CyPkStatusICell;
                item.SetClock(clk, pol);
            }
            else if (udbComp is CyPkSyncCell)
            {
                var item = udbComp as CyPkSyncCell;
                item.SetClock(clk, pol);
            }
            else if (udbComp is CyPkControlCell)
            {
                var item = udbComp as CyPkControlCell;
                item.SetClock(clk, pol);
            }
            // This should handle chained ce/clk bus signals
            else if (udbComp is CyPkUdbClockEnableCell)
            {
                var item = udbComp as CyPkUdbClockEnableCell;
                item.SetClock(clk, pol);
            }
        }
        #endregion

    }
}
