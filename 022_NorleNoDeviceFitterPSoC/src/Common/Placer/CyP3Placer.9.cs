/*
 * Prepares placer data from the mapped design. It applies user force-placement and placement-group
 * properties to macrocell blocks, and checks that capsense pins sharing an analog mux bus agree on
 * precharge clock and mode before copying them onto the capsense cell. It also splits carry chains
 * into linked sub chains of at most four macrocells and builds a hypergraph whose nodes are placer
 * blocks and whose edges are signals. It keeps a pin-number-to-IO-block table for the pin-usage
 * interface. Errors are reported through the fit message manager; the caller learns of them from a
 * false return or simply because no placement was applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.Common.Placer 
{
    internal partial class CyP3Placer : ICyPinUsage 
    {
        /// <summary>
        /// Reads the force-placement and placement-group properties from the macrocell's output
        /// signal. Any reported error returns early, and the group property is then not read
        /// either.
        /// </summary>
        private void ProcessMCLocation(CyP3PlcMC mc)
        {
            CySignal plc = mc.MC.Output;
            if (plc == null || !plc.IsPropSet)
                return;

            CyProp propPlacementForce = plc.PropSet.Locate (PLACEMENT_FORCE_ATTRIBUTE_NAME);

            if (propPlacementForce != null) 
            {
                string forceLoc = propPlacementForce.GetAs<CyName> ().Value;
                byte executableID = m_mapped.Chip.Location.ChipId;

                CyApp executable = CyApp.GetCurrentApp ();
                // Make sure that carry chains that are force placed have all the macro cells
                // listed in the same order as the force placement.
                if (!mc.MC.IsCCModeOff && !mc.MC.IsCCModeFirst)
                {
                    // A forced cell inside a carry chain that is not its first cell is rejected,
                    // and the message names the chain's first cell.
                    CyPkMacroCell cc0 = (CyPkMacroCell)mc.MC.CChain.GetAt (0);
                    plm.PlaceAtStartOfCC (CyFitter.DsFitMsgMgr, executable.ExecutableName, forceLoc, cc0.Name, mc.MC.Name);
                    return;
                }
                else
                {
                    // The string is parsed first as a macrocell location, then as a LAB location.
                    CyPkLabLocation userLoc = CyPkMacroCellLocation.CreateFromString (forceLoc, executableID);
                    if (userLoc == null)
                    {
                        userLoc = CyPkLabLocation.CreateFromString (forceLoc, executableID);
                        // A LAB location for a carry chain longer than four cells is pinned to
                        // macrocell 0 of that LAB, so the chain can start at the beginning of the
                        // block.
                        if (userLoc != null && !mc.MC.IsCCModeOff && mc.MC.CChain.Count > 4)
                            userLoc = new CyPkMacroCellLocation (userLoc, 0);
                    }
                    if (userLoc == null)
                    {
                        plm.InvalidLabForceAttribute (CyFitter.DsFitMsgMgr, executable.ExecutableName, forceLoc, plc.Name);
                        return;
                    }
                    else 
                    {
                        bool illegalPlacement   = false;
                        string dimensionString  = null;

                        // The valid column range starts at the sum of two offsets; for example 1 +
                        // 2 gives start 3, and with 4 wound columns the allowed columns are 3 to
                        // 6.
                        int wuColumnStart = m_mapped.Chip.Params.UDBWoundStartColumn + m_mapped.Chip.Params.UdbDsiGridUdbChopStartColumn;

                        // The bounds checks run only when the location may not be used as a hidden
                        // wounded UDB. The checks run in the order row, column, PLD, index, and
                        // only the first failing dimension is reported.
                        if (!ChipParams.IsSoftwareWoundedUdbAllowedForHiddenUse(userLoc.RowId, userLoc.ColId ))
                        {
                            // The allowed rows are the half-open range [start row, start row +
                            // rows in wound); for example start 0 with 4 rows allows rows 0 to 3.
                            if (userLoc.RowId < ChipParams.UDBWoundStartRow || userLoc.RowId >= ChipParams.UDBRowsInWound + ChipParams.UDBWoundStartRow)
                            {
                                illegalPlacement = true;
                                dimensionString = "row";
                            }
                            else if (userLoc.ColId < wuColumnStart || userLoc.ColId >= ChipParams.UDBColumnsInWound + wuColumnStart)
                            {
                                illegalPlacement = true;
                                dimensionString = "column";
                            }
                            else if (userLoc.LogBlkId >= 2)
                            {
                                illegalPlacement = true;
                                dimensionString = "PLD";
                            }
                            else if (userLoc is CyPkMacroCellLocation)
                            {
                                CyPkMacroCellLocation mcLocation = userLoc as CyPkMacroCellLocation;
                                if (mcLocation.MacroCellId >= 4)
                                {
                                    illegalPlacement = true;
                                    dimensionString = "idx";
                                }
                           }
                        }

                        if (illegalPlacement)
                        {
                            plm.IllegalLabForceLocation (CyFitter.DsFitMsgMgr, executable.ExecutableName, dimensionString, forceLoc, plc.Name);
                            return;
                        }
                        else
                        {
                            mc.Location = userLoc;

                            // A full macrocell location is also written onto the mapped cell, and
                            // the fixed-by flags are copied from it. A LAB-only location is marked
                            // as user fixed, since only the LAB is chosen.
                            if (mc.Location is CyPkMacroCellLocation)
                            {
                                mc.MC.Location = mc.Location as CyPkMacroCellLocation;
                                SetFixedByFromCell (mc, mc.MC);
                            }
                            else
                            {
                                mc.FixedByUser = true;
                            }
                        }
                    }                
                }              
            }

            // The group name is read whether or not a force property exists.
            CyProp placementGroup = plc.PropSet.Locate("placement_group");
            if (placementGroup != null)
            {
                string placementGroupName = placementGroup.GetAs<CyName>().Value;
                mc.Group = placementGroupName;
            }
        }

        // Precharge/CS mode 
        // For the purpose of this function amux index 0 corresponds to a0 bus and
        // index 1 corresponds to a1 bus
        private bool AssignCapSensePrecharge()
        {
            // Returns true when there is no capsense cell. It returns false after reporting an
            // error when two ports with precharge signals put pins on the same amux bus with a
            // different precharge signal or capsense mode.
            CyApp app = CyApp.GetCurrentApp();

            // see if the device contains the capsense cell
            CyPkCapSenseCell capsense = null;

            // Only the first capsense cell found is used.
            foreach (CyComp comp in m_mapped.CompMgr)
            {
                if (comp is CyPkCapSenseCell)
                {
                    capsense = comp as CyPkCapSenseCell;
                    break;
                }
            }

            if (capsense != null)
            {
                // amux index is key
                CyDictionary<int, CySignal> presignals   = new CyDictionary<int, CySignal>();
                CyDictionary<int, CyPkIOCell.CapSenseMode> cssignals  = new CyDictionary<int, CyPkIOCell.CapSenseMode>();
                foreach (CyPkLogicalPort logPort in capsense.LogicalPorts)
                {
                    CySignal precharge                      = logPort.Precharge;
                    CyPkIOCell.CapSenseMode csMode          = logPort.CSMode;
                    if (precharge != null)
                    {
                        // Pins that have neither a carrier nor a location are skipped, because no
                        // IO box and so no bus can be found for them.
                        foreach (CyPkIOCell ioCell in logPort.Pins.NonNull)
                        {
                            if (ioCell.Carrier != null || ioCell.Location != null)
                            {   
                                CyPkIOBox box;
                                if (ioCell.Carrier == null)
                                {
                                    // An unplaced pin with a fixed location is resolved to its box
                                    // through the chip's port and IO indices.
                                    CyPkIOPort port             = m_mapped.Chip.GetPortAt((ioCell.Location as CyPkIOBoxLocation).PortId);
                                    box                         = port.GetIo((ioCell.Location as CyPkIOBoxLocation).IoId);
                                }
                                else
                                {
                                    box                         = ioCell.Carrier as CyPkIOBox;
                                }
                                int amuxIndex                   = box.AmuxbusIndex;
                                // A negative bus index means the box is not on an amux bus, and
                                // the pin is ignored.
                                if (amuxIndex >= 0)
                                {   
                                    if (amuxIndex >= 0 && presignals.ContainsKey(amuxIndex))
                                    {
                                        if (presignals[amuxIndex] != precharge ||
                                            cssignals[amuxIndex] != csMode)
                                        {
                                                // the clock and cs mode must be the same on each amux bus
                                                string capsensePorts = null;
                                                // The error message lists the names of every logical
                                                // port of the capsense cell, joined with ", ".
                                                foreach (CyPkLogicalPort port in capsense.LogicalPorts)
                                                {
                                                    if (capsensePorts == null)
                                                    {
                                                        capsensePorts = port.Name;
                                                    }
                                                    else
                                                    {
                                                        capsensePorts = capsensePorts + ", " + port.Name;
                                                    }
                                                }
                                                // When both values differ, only the precharge clock
                                                // mismatch is reported.
                                                if (presignals[amuxIndex] != precharge)
                                                {
                                                    plm.MultiPrechargeClocks(CyFitter.DsFitMsgMgr, app.ExecutableName, amuxIndex.ToString(), capsensePorts);
                                                }
                                                else
                                                {
                                                    plm.MultiCapSenseModes(CyFitter.DsFitMsgMgr, app.ExecutableName, amuxIndex.ToString(), capsensePorts);
                                                }
                                                return false;   
                                        }
                                    }
                                    else
                                    {
                                        if (amuxIndex >= 0)
                                        {
                                            presignals.Add(amuxIndex, precharge);
                                            cssignals.Add(amuxIndex, csMode);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // set the precharge and cs mode values for each side of the device
                foreach (int side in presignals.Keys)
                {
                    // Key 0 sets the left side; every other key, including 1, sets the right side.
                    if (side == 0)
                    {
                        capsense.LeftClk        = presignals[side];
                        capsense.LeftCtrl       = cssignals[side];
                    }
                    else
                    {
                        capsense.RightClk       = presignals[side];
                        capsense.RightCtrl      = cssignals[side];
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Splits a carry chain into sub chains of at most four macrocells, links them through
        /// Next, and stores the head keyed by the chain length. Example: 10 cells, with the first
        /// fixed at macrocell 2, give sub chains of 2, 4 and 4 cells at levels 0, 2 and 6.
        /// </summary>
        private void CreateCarrySubChains(CyPkCCCell cc)
        {
            CyP3PlcCarrySubChain firstPlcSubChain  = null;
            CyP3PlcCarrySubChain lastPlcSubChain   = null;

            // The level is the index in the full chain of each sub chain's first cell.
            int subChainCCLevel = 0;
            int numMCs = cc.Count;

            while (numMCs > 0)
            {
                // how many macro cells will we add to the sub chain
                int mcInsertIndex = 0;
                // Only the first sub chain is shortened by a fixed start cell, so that it ends at
                // the LAB's last macrocell.
                if (firstPlcSubChain == null && cc.GetAt(0).IsFixed && cc.GetAt(0).Location != null)
                {
                    mcInsertIndex = cc.GetAt(0).Location.MacroCellId;
                }

                int numMCinSubChain = Math.Min(4 - mcInsertIndex, numMCs);

                CyP3PlcCarrySubChain plcSubChain = new CyP3PlcCarrySubChain(cc, numMCinSubChain, subChainCCLevel);
                numMCs -= numMCinSubChain;
                subChainCCLevel += numMCinSubChain;

                // we will just want to store one head for the cc
                if (firstPlcSubChain == null)
                    firstPlcSubChain = plcSubChain;

                // if this is not the first chain in the cc, then connect this cc chain
                // to the previous cc chain
                if (lastPlcSubChain != null)
                    lastPlcSubChain.Next = plcSubChain;

                // this will essentially create a linked list connecting all the cc 
                // branches together
                lastPlcSubChain = plcSubChain;
            }

            // add the branch to this cc's vector
            m_carrySubChainHeads.Add(new CySortedPair<int, CyP3PlcCarrySubChain>(cc.Count, firstPlcSubChain));
        }

        /// <summary>
        /// Edges are added only for signals that touch two or more blocks, because a signal seen in
        /// only one block connects nothing.
        /// </summary>
        private void BuildPlcGraph()
        {
            m_plcGraph = new CyHyperGraph<CyP3PlcBlock, CySignal>();

            CyDictionary<CySignal, CyBitSet> sigNodeConnectionsMap = new CyDictionary<CySignal, CyBitSet>();

            BuildPlcGraphNodes(sigNodeConnectionsMap);

            foreach (KeyValuePair<CySignal, CyBitSet> pair in sigNodeConnectionsMap)
            {
                if (pair.Value.Count <= 1)
                    continue;

                m_plcGraph.AddEdge(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Adds one graph node per placer block. For each signal a block uses, it sets that node's
        /// bit in the signal's set in the map. It needs m_plcGraph to be created first.
        /// </summary>
        private void BuildPlcGraphNodes(CyDictionary<CySignal, CyBitSet> sigNodeConnectionsMap)
        {
            foreach (CyP3PlcBlock plcBlck in m_placerBlocks)
            {
                CyHGraphNode<CyP3PlcBlock, CySignal> node = m_plcGraph.AddNode(plcBlck);

                // DP and IO blocks keep a link to their own graph node.
                if (plcBlck.IsDP)
                    plcBlck.AsDP.WrapperNode = node;
                if (plcBlck.IsIO)
                    plcBlck.AsIO.WrapperNode = node;

                // The signal set is sized by the largest signal id so that every id gathered from
                // the block fits.
                CyBitSet sigIdSet = new CyBitSet(m_signals.MaxId);
                plcBlck.GatherSignalIds(m_signals, sigIdSet);
                foreach (int signalId in sigIdSet)
                {
                    CySignal signal = m_signals.GetKeyById(signalId);

                    CyBitSet nodeSet;
                    if (!sigNodeConnectionsMap.TryGetValue(signal, out nodeSet))
                    {
                        // Node sets are sized by the block count and indexed by node id.
                        nodeSet = new CyBitSet(m_placerBlocks.Count);
                        sigNodeConnectionsMap[signal] = nodeSet;
                    }
                    nodeSet[node.Id] = true;
                }
            }
        }

        /// <summary>
        /// Copies at most one fixed-by flag, in the order user, analog PR, initial analog PR, then
        /// external placer. Both analog flags map to FixedByAnalogPR. Nothing is set when the cell
        /// is not fixed.
        /// </summary>
        private void SetFixedByFromCell(CyP3PlcBlock plcBlk, CyPkCell cell)
        {
            if (cell.IsFixed)
            {
                if (cell.FixedByUser)
                {
                    plcBlk.FixedByUser = true;
                    return;
                }

                if (cell.FixedByAnalogPR)
                {
                    plcBlk.FixedByAnalogPR = true;
                    return;
                }

                if (cell.FixedByInitialAnalogPR)
                {
                    plcBlk.FixedByAnalogPR = true;
                    return;
                }

                if (cell.FixedByExtPlacer)
                {
                    plcBlk.FixedByExtPlacer = true;
                }
            }
        }

        #region ICyPinUsage Members

        /// <summary>
        /// Returns null both for a null pin number and for a pin with no entry, since TryGetValue
        /// leaves the out value at its default.
        /// </summary>
        public CyP3PlcIO GetInstanceAt(string pinNumber)
        {
            // no need to throw exception, AB library does not want exception thrown
            if (pinNumber == null)
                return null;

            CyP3PlcIO plcIO;
            m_pinUsage.TryGetValue(pinNumber, out plcIO);

            return plcIO;
        }

        public void SetInstanceAt(string pinNumber, CyP3PlcIO instance)
        {
            // Assigning replaces any block already stored for that pin.
            m_pinUsage[pinNumber] = instance;
        }

        #endregion
    }
}
