/*
 * Applies user-forced locations to mapped cells, inserts synchronizer cells on signals, reads IO
 * pin locations from the control file, and hashes macrocells by their control terms.
 * ApplyLocationInformation runs ProcessLocation over the component manager. ProcessLocation takes
 * a location from pin editor data or from a cell property, checks it against the chip for the
 * cell's kind, and reports any problem through the fitter message manager. InsertSync creates a
 * sync cell for a signal and runs it through ProcessLocation. It then moves the signal's UDB
 * targets onto the sync cell's output. The macrocell hash helpers build a bucket of a master
 * macrocell and its duplicates, keyed by an XOR hash of that macrocell's pterms and polarities.
 */
#region Using directives

using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    internal abstract partial class CyPkMapInternal
    {
        #region Location processing
        
        /// <summary>
        /// Apply Location Information (from ctrl file)
        /// </summary>
        private void ProcessLocation(NorleNo.Device.FitterPSoC.Common.Arch.CyPkCell cell)
        {
            // Returning here keeps a cell from being parsed and reported twice. The flag is set
            // further down as soon as any location source is found, even if that location then
            // proves illegal.
            if (cell.LocationPropertyApplied == true)
            {
                return;
            }

            // Holds pin editor data as a pair: First is the real port number and Second is the pin
            // number within that port. It stays null for non-IO cells and for pins without an
            // entry.
            CyPair<int, int> forcedPlacement = null;
            if (cell.CompDef == CompDefIOCell) // pinEditor overriding control file
            {
                // DF20906048  - (port_location property is in the .ctrlfile) Pin Editor is overriding device.ctrlfile when 
                //               ctrlfile contains ioc and Pin Editor has a placementforce gui config
                NorleNo.Device.FitterPSoC.Common.Mapped.CyPkIOCell ioCell = cell as NorleNo.Device.FitterPSoC.Common.Mapped.CyPkIOCell;
                // Pin editor data applies only to IO cells inside a logical port whose id has an
                // entry. The inner dictionary is keyed by the pin's index as a decimal string, so
                // pin index 3 is looked up as "3".
                if (ioCell.InLogicalPort && m_logicalPortInfo != null && m_logicalPortInfo.ContainsKey(ioCell.LogicalPort.Id))
                {
                    CyDictionary<string, CyPair<int, int>> pinInfo = m_logicalPortInfo[ioCell.LogicalPort.Id];
                    int pinIdx = ioCell.LogicalPort.PinIdx(ioCell);
                    if (pinInfo.ContainsKey(pinIdx.ToString()))
                    {
                        forcedPlacement = pinInfo[pinIdx.ToString()];
                    }
                }
            }

            // Continues when the cell carries properties or pin editor data was found. Pin editor
            // data alone is enough to reach the IO branch below.
            if (cell.IsPropSet || forcedPlacement != null)
            {
                NorleNo.Common.Db.DeviceDb.Arch.CyProp forcedPlacementProperty = null;
                // IO cells are located only through the port-location attribute. Every other cell
                // kind uses the placement-force attribute instead.
                if (cell.CompDef == CompDefIOCell)
                {                    
                    forcedPlacementProperty = cell.PropSet.Locate(PORT_LOCATION_ATTRIBUTE_NAME);
                }
                if (forcedPlacementProperty == null && cell.CompDef != CompDefIOCell)
                {
                    forcedPlacementProperty = cell.PropSet.Locate(PLACEMENT_FORCE_ATTRIBUTE_NAME);
                }

                if (forcedPlacementProperty != null || forcedPlacement != null)
                {
                    // Marked before validation, so an illegal location is reported once and is not
                    // retried on a later call.
                    cell.LocationPropertyApplied = true;

                    CyApp thisApp = NorleNo.Common.Base.CyApp.GetCurrentApp();
                    CyPkLocation location = null;
                    bool illegalLocation = false;
                    // Every location parser receives this chip id, so each parsed location refers
                    // to the mapped chip.
                    byte chipId = m_mapped.Chip.Location.ChipId;
                    // For FFB blocks the string must parse as an FFB location. A block type
                    // mismatch is reported but checking continues. If no block of the parsed type
                    // and id exists on the chip, the method reports and returns.
                    if (cell.CompDef is NorleNo.Device.FitterPSoC.Common.Mapped.CyPkFFBCompDef)
                    {
                        string locString = forcedPlacementProperty.GetAs<CyName>().Value;
                        CyPkFFBLocation ffbLoc = ParseFFBLocation(locString, chipId);
                        if (ffbLoc == null)
                        {
                            mpr.InvalidPlacementForceAttribute(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, locString, cell.Name, cell.CompDef.Name);
                            illegalLocation = true;
                        }
                        else
                        {
                            CyPkFFBLocation.FFBType blkType = (cell.CompDef as CyPkFFBCompDef).FFBType;
                            if (ffbLoc.BlkType != blkType)
                            {
                                string blkTypeStr = blkType.ToString();
                                mpr.IllegalFFBLocationType(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, cell.Name, locString, blkTypeStr);
                                illegalLocation = true;
                            }
                            // This lookup uses the parsed type, not the cell's type. So a string
                            // naming another type that does exist gets only the type-mismatch
                            // message.
                            if (m_mapped.Chip.GetFFBAt(ffbLoc.BlkType, ffbLoc.BlkId) == null)
                            {
                                illegalLocation = true;
                                string locType = "BlkId";
                                mpr.IllegalPlacementForceLocation(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, locType, locString, cell.Name);
                                return;
                            }
                            location = ffbLoc;
                        }
                    }
                    else if (cell.CompDef == CompDefIOCell)
                    {
                        // IO branch: pin editor data takes precedence over the control file
                        // string. When both exist, a warning is issued and the pin editor pair is
                        // used.
                        CyPkIOBoxLocation ioBoxLoc = null;
                        String locString = null;
                        if (forcedPlacement != null)
                        {
                            if (forcedPlacementProperty != null)
                            {
                                mpr.PinEditorOverridingControlFile(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, cell.Name.ToString());
                            }
                            // The internal port id is derived from the real port number. The pin
                            // number is narrowed to a byte.
                            ioBoxLoc = new CyPkIOBoxLocation(chipId, m_mapped.Chip.GetInternalPortId(forcedPlacement.First), forcedPlacement.First, (byte)forcedPlacement.Second);
                        }
                        else
                        {
                            locString = forcedPlacementProperty.GetAs<CyName>().Value;
                            ioBoxLoc = CyPkIOBoxLocation.CreateFromString(locString, m_mapped.Chip);

                            if (ioBoxLoc == null)
                            {
                                mpr.InvalidPlacementForceAttribute(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, locString, cell.Name, "Pin");
                                return;
                            }
                        }

                        String locType = null;
                        // Checks run in order: port range first, then pin range and whether the
                        // package has a pad at that real port and pin. locType names the first
                        // failing part for the message.
                        if (ioBoxLoc.PortId < 0 || ioBoxLoc.PortId >= m_mapped.Chip.Params.NumPorts)
                        {
                            illegalLocation = true;
                            locType = "PortId";
                        }
                        else if (ioBoxLoc.IoId < 0 || ioBoxLoc.IoId >= m_mapped.Chip.Params.NumIoBoxesPerPort || m_mapped.Chip.DeviceNode.PinPackage.GetPad(ioBoxLoc.RealPortId, ioBoxLoc.IoId) == null)
                        {
                            illegalLocation = true;
                            locType = "IoId";
                        }

                        // Check to see if the pin is within range of the legal SIO IDs and that it lies on a valid pair.                        
                        CyPkIOCell curCell = cell as CyPkIOCell;
                        bool isSIOPlace = false;
                        // Only when the location is otherwise legal: the first pin of a multi-bit
                        // SIO logical port with one SIO group must be on an even pin. For example,
                        // pin 3 is rejected and pin 2 is accepted.
                        if (!illegalLocation && (curCell.IsSIO == true && curCell.LogicalPort.PinIdx(curCell) == 0 && curCell.LogicalPort.SIOGroups == 1 
                            && ioBoxLoc.IoId % 2 != 0 && curCell.LogicalPort.Width > 1))
                        {
                            illegalLocation = true;
                            locType = "SIOPort";
                            isSIOPlace = true;
                        }

                        // The message is chosen by cause: SIO pairing first, then pin editor data
                        // (reported with real port and pin), else the control file string. In that
                        // last case locString is always set, because forcedPlacement was null.
                        if (illegalLocation == true)
                        {
                            if (isSIOPlace)
                            {
                                CyPkChip chip = DB.MappedDesign.Chip;
                                mpr.IllegalSIOPortLocation(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, chip.GetRealPortId(ioBoxLoc.PortId), ioBoxLoc.IoId, curCell.LogicalPort.Name);
                            }
                            else if (forcedPlacement != null)
                            {
                                CyPkChip chip = DB.MappedDesign.Chip;
                                mpr.IllegalPinEdtiorLocation(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, chip.GetRealPortId(ioBoxLoc.PortId), ioBoxLoc.IoId, cell.Name);
                            }
                            else 
                            {
                                CyPkChip chip = DB.MappedDesign.Chip;
                                mpr.IllegalPlacementForceLocation(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, locType, locString, cell.Name);
                            }
                        }
                        else
                        {                            
                            location = ioBoxLoc;
                        }

                    }
                    else if (cell.CompDef == CompDefDPCell ||
                             cell.CompDef == CompDefSyncCell ||
                             cell.CompDef == CompDefControlCell ||
                             cell.CompDef == CompDefCount7Cell ||
                             cell.CompDef == CompDefStatusCell ||
                             cell.CompDef == CompDefStatusICell ||
                             cell.CompDef == CompDefMacroCell)
                    {
                        String locString = forcedPlacementProperty.GetAs<CyName>().Value;
                        CyPkUdbLocation cellLoc = null;

                        // A macrocell location is accepted only with MacroCellId below 4. A string
                        // that fails to parse as a macrocell is retried as a LAB location with
                        // LogBlkId below 2.
                        if (cell.CompDef == CompDefMacroCell)
                        {
                            CyPkMacroCellLocation macroCellLoc = CyPkMacroCellLocation.CreateFromString(locString, chipId);
                            if (macroCellLoc == null)
                            {
                                illegalLocation = true;

                                // Maybe a LAB location was accepted ?
                                CyPkLabLocation labLoc = CyPkLabLocation.CreateFromString(locString, chipId);
                                if ( labLoc != null && labLoc.LogBlkId < 2 )
                                {
                                    cellLoc = labLoc;
                                }
                            }
                            else if (macroCellLoc.MacroCellId < 4)
                            {
                                cellLoc = macroCellLoc;
                            }
                        }
                        else if (cell.CompDef == CompDefSyncCell)
                        {
                            // A sync location is accepted only if it parses and its SyncSlot is
                            // below 4. Otherwise cellLoc stays null and the UDB invalid-attribute
                            // message follows.
                            CyPkSyncLocation synCellLoc = CyPkSyncLocation.CreateFromString(locString, chipId);

                            if (synCellLoc != null && synCellLoc.SyncSlot < 4) 
                            {
                                cellLoc = synCellLoc;
                            }
                        }
                        else
                        {
                            // The remaining UDB cell kinds share the generic UDB location syntax.
                            // The parsed location is then rewrapped: datapath cells become a DP
                            // location, control and count7 cells a CC location, and status cells
                            // an SC location.
                            cellLoc = CyPkUdbLocation.CreateFromString(locString, chipId);
                            if (cellLoc != null)
                            {
                                if (cell.CompDef == CompDefDPCell)
                                {
                                    // Only the head of a datapath chain may carry the attribute. A
                                    // cell that has a previous link gets the non-head message and
                                    // keeps no location.
                                    if ((cell as CyPkDatapathCell).GetPrevInChain() != null)
                                    {
                                        mpr.AttributeOnNonHeadDP(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, PLACEMENT_FORCE_ATTRIBUTE_NAME, cell.Name);
                                        return;
                                    }
                                    cellLoc = new CyPkDPLocation(cellLoc);
                                }
                                else if (cell.CompDef == CompDefControlCell || cell.CompDef == CompDefCount7Cell)
                                {
                                    cellLoc = new CyPkCCLocation(cellLoc);                                    
                                }
                                else
                                {
                                    cellLoc = new CyPkSCLocation(cellLoc);
                                }
                            }
                        }

                        if (cellLoc == null)
                        {
                            mpr.InvalidPlacementForceAttribute(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, locString, cell.Name, "UDB");
                            illegalLocation = true;
                        }
                        else
                        {
                            String locType = null;
                            bool wrongPlacedown = false;
                            
                            // The legal UDB area is rows [UDBWoundStartRow, UDBWoundStartRow +
                            // UDBRowsInWound) and columns [left, left + UDBColumnsInWound). For
                            // example, a wound start column of 0, a chop start of 2 and 4 columns
                            // allow columns 2 through 5.
                            int leftColInWound = m_mapped.Chip.Params.UDBWoundStartColumn + m_mapped.Chip.Params.UdbDsiGridUdbChopStartColumn;
                            if (cellLoc.RowId < m_mapped.Chip.Params.UDBWoundStartRow || cellLoc.RowId >= (m_mapped.Chip.Params.UDBRowsInWound + m_mapped.Chip.Params.UDBWoundStartRow))
                            {
                                wrongPlacedown = true;
                                locType = "row";
                            }
                            else if (cellLoc.ColId < leftColInWound || cellLoc.ColId >= (leftColInWound + m_mapped.Chip.Params.UDBColumnsInWound))
                            {
                                wrongPlacedown = true;
                                locType = "column";
                            }

                            if (wrongPlacedown)
                            {
                                illegalLocation = true;
                                mpr.IllegalPlacementForceLocation(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, locType, locString, cell.Name);
                                return;
                            }
                            location = cellLoc;
                        }
                    }
                    else if (cell.CompDef == CompDefInterruptCell)
                    {
                        String locString = forcedPlacementProperty.GetAs<CyName>().Value;
                        CyPkIntrBoxLocation intrLoc = CyPkIntrBoxLocation.CreateFromString(locString, chipId);
                        if (intrLoc == null)
                        {
                            mpr.InvalidPlacementForceAttribute(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, locString, cell.Name, "Interrupt");
                            illegalLocation = true;
                        }
                        else
                        {
                            String locType = "Interrupt";
                            // The controller index must be below the chip's interrupt controller
                            // count. The vector index must be below NumInterruptsPerController.
                            // The first failure decides the message text.
                            if (intrLoc.IntrHodId >= m_mapped.Chip.Interrupts.Count)
                            {
                                illegalLocation = true;
                                locType = "Interrupt controller";
                            }
                            else if (intrLoc.IntrId >= m_mapped.Chip.Params.NumInterruptsPerController)
                            {
                                illegalLocation = true;
                                locType = "Interrupt vector";
                            }

                            if (illegalLocation)
                            {
                                mpr.IllegalPlacementForceLocation(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, locType, locString, cell.Name);
                                return;
                            }
                            location = intrLoc;
                        }
                    }
                    else if (cell.CompDef == CompDefDrqCell)
                    {
                        String locString = forcedPlacementProperty.GetAs<CyName>().Value;
                        CyPkDrqBoxLocation drqLoc = CyPkDrqBoxLocation.CreateFromString(locString, chipId);
                        if (drqLoc == null)
                        {
                            mpr.InvalidPlacementForceAttribute(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, locString, cell.Name, "DMA");
                            illegalLocation = true;
                        }
                        else
                        {
                            String locType = "DMA";
                            // The channel check runs only after the controller index is known to
                            // be in range, so GetDrqAt is never given an index past the DRQ list.
                            if (drqLoc.DrqHodId >= m_mapped.Chip.DRQs.Count)
                            {
                                illegalLocation = true;
                                locType = "DMA controller";
                            }
                            else if (drqLoc.DrqId >= m_mapped.Chip.GetDrqAt(drqLoc.DrqHodId).DrqBoxCount)
                            {
                                illegalLocation = true;
                                locType = "DMA channel";
                            }

                            if (illegalLocation)
                            {
                                mpr.IllegalPlacementForceLocation(CyFitter.DsFitMsgMgr, thisApp.ExecutableName, locType, locString, cell.Name);
                                return;
                            }
                            location = drqLoc;
                        }
                    }
                    else
                    {
                        // Cell kinds not handled above get no location. Because the applied flag
                        // is already set, they are not examined again.
                        illegalLocation = true;
                        return;
                    }

                    // Location and FixedByUser are set together, and only when no check above
                    // marked the location illegal.
                    if (illegalLocation == false)
                    {
                        cell.Location = location;
                        cell.FixedByUser = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the location step over every component in the mapped component manager, each one
        /// cast to a cell.
        /// </summary>
        protected void ApplyLocationInformation()
        {
            foreach (CyComp comp in m_mapped.CompMgr)
            {
                CyPkCell cell = comp as CyPkCell;
                this.ProcessLocation(cell);
            }
        }

        #endregion

        #region clock sync
        /// <summary>
        /// A cell counts as UDB-resident when it is not an IO, interrupt, DRQ or FFB cell.
        /// InsertSync reroutes only targets that pass this test.
        /// </summary>
        private static bool CompInUdb(CyComp comp)
        {
            return comp.IsCell && !(comp is CyPkIOCell) && !(comp is CyPkInterruptCell) && !(comp is CyPkDrqCell) && !(comp is CyPkFFBCell);
        }

        /// <summary>
        /// Null, source-less and constant signals are skipped. Non-UDB targets keep the original
        /// signal. UDB targets on clocked items are grouped by their effective global clock in
        /// portsMap, and the other UDB targets go into ports.
        /// </summary>
        protected void InsertSync(CySignal sig)
        {
            if (sig == null || sig.Source == null || sig.IsConstant)
                return;
            CyDictionary<CySignal, IList<CyPort>> portsMap = new CyDictionary<CySignal, IList<CyPort>>();
            IList<CyPort> ports = new List<CyPort>();
            foreach (CyPort port in sig.Targets)
            {
                if (CompInUdb(port.Comp))
                {
                    if (port.Comp is NorleNo.Device.FitterPSoC.Common.Mapped.ICyPkClkdItem)
                    {
                        CySet<CySignal> clocks = new CySet<CySignal>();
                        (port.Comp as NorleNo.Device.FitterPSoC.Common.Mapped.ICyPkClkdItem).GatherClockSignals(clocks, false);
                        // A clocked item that reports no clock signals is treated like an
                        // unclocked target and rerouted without grouping.
                        if (clocks.Count == 0)
                        {
                            ports.Add(port);
                        }
                        else
                        {
                            foreach (CySignal clk in clocks)
                            {
                                CySignal newClk = clk;
                                // If the clk feeding this input isn't global (ie. it's going through some 
                                // routing), then try to
                                // find the global clk that ultimately feeds into the input port so as to 
                                // establish a _SYNC that is most compatible w/ Classic (whose algorithm 
                                // uses the target global clk as partition criteria).  
                                if (newClk != null && !(newClk.IsGlobalClock))
                                {
                                    // Trace back clkBus pass thorough
                                    CySignal nextClk = newClk;
                                    // The walk stops at a global clock, at a signal with no
                                    // source, or at a clock control cell. Each step moves to the
                                    // source's global clock if it has one, otherwise to its first
                                    // gathered clock. A non-clocked source ends the walk with
                                    // null.
                                    while ((nextClk != null) && (!(nextClk.IsGlobalClock)) &&
                                           (nextClk.Source != null) &&
                                           (!(nextClk.Source.Comp is CyPkClockCtrlCell)))
                                    {
                                        if (nextClk.Source.Comp is NorleNo.Device.FitterPSoC.Common.Mapped.ICyPkClkdItem)
                                        {
                                            CySet<CySignal> nextClkBuses = new CySet<CySignal>();
                                            (nextClk.Source.Comp as NorleNo.Device.FitterPSoC.Common.Mapped.ICyPkClkdItem).GatherClockSignals(nextClkBuses, false);
                                            nextClk = null;
                                            foreach (CySignal nextClocks in nextClkBuses)
                                            {
                                                if (nextClocks.IsGlobalClock)
                                                {
                                                    nextClk = nextClocks;
                                                    break;
                                                }
                                            }
                                            if (nextClk == null && nextClkBuses.Count > 0)
                                            {
                                                // Just take the first item for this search
                                                nextClk = nextClkBuses[0];
                                            }
                                        }
                                        else
                                        {
                                            nextClk = null;
                                        }
                                    }
                                    // If the walk ended on null, the original non-global clock
                                    // stays as the grouping key.
                                    if (nextClk != null)
                                    {
                                        newClk = nextClk;
                                    }
                                }

                                if (newClk != null)
                                {
                                    // When the signal being synchronized is itself the clock, the
                                    // key becomes the global clock bus instead.
                                    if (sig == newClk)
                                    {
                                        // ClockBus is the master
                                        newClk = m_clkCell.GetClkBusGlb();
                                    }

                                    if (!portsMap.ContainsKey(newClk))
                                    {
                                        portsMap[newClk] = new List<CyPort>();
                                    }
                                    (portsMap[newClk] as List<CyPort>).Add(port);
                                }
                            }
                        }
                    }
                    else
                    {
                        ports.Add(port);
                    }
                }
            }

            // The synchronized signal's source is taken as a cell. The new sync cell and output
            // signal get unique names built from the source cell name and the signal name.
            CyPkCell master_mc = sig.Source.Comp as CyPkCell;
            CySignal clock = m_clkCell.GetClkBusGlb();
            CyName newSyncName = m_mapped.NameMgr.GetUniqueName(master_mc.Name, "_SYNC");
            CyName newSigName = m_mapped.NameMgr.GetUniqueName(sig.Name, "_SYNCOUT");
            CyPkSyncCell newCell = new CyPkSyncCell(master_mc.Design, newSyncName);
            // The new cell goes through the same location step as mapped cells, so it is marked as
            // applied like them.
            this.ProcessLocation(newCell);

            CySignal newSig = m_mapped.SigMgr.Create(newSigName, sig.SignalType);
            // The new output copies the original signal's attributes, so the rerouted targets see
            // the same signal properties.
            newSig.CloneAttributesMergeProps(sig, true);
            newCell.In = sig;
            newCell.Out = newSig;
            // The sync cell is always clocked by the global clock bus, whatever clocks were used
            // for grouping above.
            newCell.SetClock(clock);

            // An external clock link is requested only for a global, non-analog clock. That clock
            // must either differ from the clock cell's global bus or have a source that the clock
            // cell reports as not synchronous.
            if (clock != null && clock.IsGlobalClock && clock.IsAnalogClock == false && (clock != ClockCell.GetClkBusGlb() || !ClockCell.IsClockSynchronous(clock.Source)))
            {
                newCell.ExtClkUsed = true;	//Tell the CyPkDesign to link the clock
            }

            // Reconnect only the clock port's neighbors that are driven by master.
            foreach (CySignal inClk in portsMap.Keys)
            {
                IList<CyPort> removablePorts = portsMap[inClk];
                foreach (CyPort deadPort in removablePorts)
                {
                    // Macrocells have the old signal replaced inside the macrocell itself. Other
                    // components simply have their port's signal reassigned.
                    if (deadPort.Comp is CyPkMacroCell)
                    {
                        CyPkMacroCell mc = deadPort.Comp as CyPkMacroCell;
                        mc.ReplaceInput(sig, newSig);
                    }
                    else
                    {
                        deadPort.Signal = newSig;
                    }
                }
            }

            // Reconnect the other ports
            foreach (CyPort deadPort in ports)
            {
                // Same rewiring as above, for targets that had no clock or are not clocked items.
                if (deadPort.Comp is CyPkMacroCell)
                {
                    CyPkMacroCell mc = deadPort.Comp as CyPkMacroCell;
                    mc.ReplaceInput(sig, newSig);
                }
                else
                {
                    deadPort.Signal = newSig;
                }
            }
        }
        #endregion clock sync
        
        #region Import ctrl file and pin editor data
        /// <summary>
        /// Reads only the control file's port-location attribute and ignores pin editor data. It
        /// returns null when the attribute is absent or its string does not parse for this chip.
        /// </summary>
        public static CyPkIOBoxLocation GetForcedPlacementFromCtrlFile(CyPkIOCell ioCell, CyPkChip chip)
        {
            CyPkIOBoxLocation ctrlFileLocation = null;
            // DF20906048  - (port_location property is in the .ctrlfile) Pin Editor is overriding device.ctrlfile when 
            //               ctrlfile contains ioc and Pin Editor has a placementforce gui config
            NorleNo.Common.Db.DeviceDb.Arch.CyProp stringProperty = ioCell.PropSet.Locate(PORT_LOCATION_ATTRIBUTE_NAME);			
            if (stringProperty != null)
            {
                String locString = stringProperty.GetAs<CyName>().Value;
                ctrlFileLocation = CyPkIOBoxLocation.CreateFromString(locString, chip);
            }
            return ctrlFileLocation;
        }
        #endregion
        /// <summary>
        /// Flag values 1 and 2 occupy distinct bits.
        /// </summary>
        private static byte CD_MAPPED = 1;
        private static byte CD_PUSHED = 2;

        /// <summary>
        /// Thirty port names in a fixed order.
        /// </summary>
        private static readonly String[] DP_CHAIN_PORT_NAMES =
                        {
                          "sor" ,"sil" ,"msbo","msbi"
                        , "ci" ,"co" ,"sir" ,"sol"
                        , "cei_1" ,"ceo_1","cei_0" ,"ceo_0"
                        , "cli_1" ,"clo_1","cli_0" ,"clo_0"
                        , "zi_1" ,"zo_1" ,"zi_0" ,"zo_0"
                        , "fi_1" ,"fo_1" ,"fi_0" ,"fo_0"
                        , "capi_0" ,"capo_0" ,"capi_1", "capo_1"
                        , "cfbi" ,"cfbo"
                        };

        /*
         * Class Name	:  _CyMCHash
         * 
         * Purpose    :	This class defines the _CyMCHash class that is used to
         *				establish hashing of macrocells.
         */
        private class _CyMCHashItem
        {
            /// <summary>
            /// The macrocell that this bucket is keyed on. Further macrocells are added as
            /// duplicates.
            /// </summary>
            protected NorleNo.Device.FitterPSoC.Common.Mapped.CyPkMacroCell m_pMaster;
            /// <summary>
            /// Duplicates in insertion order. Add performs no check for repeats.
            /// </summary>
            protected List<NorleNo.Device.FitterPSoC.Common.Mapped.CyPkMacroCell> m_aDups;
            /// <summary>
            /// Link supplied at construction, so items can form a singly linked chain.
            /// </summary>
            protected _CyMCHashItem m_pNext;
            /// <summary>
            /// Hash value computed for the master, fixed at construction.
            /// </summary>
            protected UInt32 m_nHash;

            public _CyMCHashItem(NorleNo.Device.FitterPSoC.Common.Mapped.CyPkMacroCell mc, UInt32 hash, _CyMCHashItem nxt)
            {
                m_pMaster = mc;
                m_nHash = hash;
                m_pNext = nxt;
                m_aDups = new List<NorleNo.Device.FitterPSoC.Common.Mapped.CyPkMacroCell>();
            }

            #region Properties
            public _CyMCHashItem Next
            {
                get
                {
                    return m_pNext;
                }
            }

            public UInt32 Hash
            {
                get
                {
                    return m_nHash;
                }
            }

            public NorleNo.Device.FitterPSoC.Common.Mapped.CyPkMacroCell Master
            {
                get
                {
                    return m_pMaster;
                }
            }

            /// <summary>
            /// Number of duplicates added so far. Valid GetDup indices are 0 to NDups - 1.
            /// </summary>
            public int NDups
            {
                get
                {
                    return m_aDups.Count;
                }
            }
            #endregion

            /// <summary>
            /// An index outside 0 to NDups - 1 throws ArgumentOutOfRangeException from the list.
            /// </summary>
            public NorleNo.Device.FitterPSoC.Common.Mapped.CyPkMacroCell GetDup(int i)
            {
                return m_aDups[i];
            }

            /// <summary>
            /// Appends without checking whether the macrocell is the master or is already present.
            /// </summary>
            public void Add(NorleNo.Device.FitterPSoC.Common.Mapped.CyPkMacroCell mc)
            {
                m_aDups.Add(mc);
            }
        }

        private partial class _CyMCHash
        {
            public List<_CyMCHashItem> m_aItems;
            public List<_CyMCHashItem> m_aHaveDups;

            /// <summary>
            /// A missing pterm contributes 0, which leaves an XOR unchanged. Negative hash codes
            /// wrap on the cast; for example, -1 becomes 0xFFFFFFFF.
            /// </summary>
            private static UInt32 PtermHash(NorleNo.Common.Db.DeviceDb.Arch.CyPterm pt)
            {
                if (pt == null)
                    return 0;

                return (UInt32)pt.GetHashCode();
            }

            /// <summary>
            /// Combines with XOR the hashes and polarities of the clock, reset and preset pterms,
            /// the two Cpt pterms, the clock enable and its polarity, and every main-equation
            /// pterm. Because XOR cancels, two equal contributions such as matching reset and
            /// preset terms leave no trace in the result.
            /// </summary>
            protected static UInt32 Hash(NorleNo.Device.FitterPSoC.Common.Mapped.CyPkMacroCell mc)
            {
                NorleNo.Common.Db.DeviceDb.Arch.CyPolarity polarity;
                UInt32 hash = PtermHash(mc.GetClockPterm( out polarity));
                hash ^= (UInt32)polarity;

                hash ^= PtermHash(mc.GetResetPterm(out polarity));
                hash ^= (UInt32)polarity;

                hash ^= PtermHash(mc.GetPresetPterm(out polarity));
                hash ^= (UInt32)polarity;

                hash ^= PtermHash(mc.Cpt0Pterm);
                hash ^= PtermHash(mc.Cpt1Pterm);

                // A null clock enable adds nothing, but its polarity is still mixed in below.
                if (mc.ClkEnable != null) 
                {
                    hash ^= (UInt32)mc.ClkEnable.GetHashCode();
                }

                hash ^= (UInt32)mc.ClkEnablePolarity;

                NorleNo.Common.Db.DeviceDb.Arch.CyEqn eqn = mc.GetMainEqn();
                // A null equation or zero pterms skips the loop. Otherwise indices run from
                // PtermCount - 1 down to 0.
                int i = eqn != null ? eqn.PtermCount : 0;
                while (i-- > 0)
                {
                    NorleNo.Common.Db.DeviceDb.Arch.CyPterm pt = eqn.GetPterm(i);
                    int val = pt.GetHashCode();
                    // Adding the index makes position matter. The same pterm at index 0 and index
                    // 2 contributes val and val + 2, so the two do not cancel out.
                    hash ^= (UInt32)(val + i);
                }

                return hash;
            }
        }
    }
}
