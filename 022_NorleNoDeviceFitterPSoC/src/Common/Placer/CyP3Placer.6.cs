using System;
using System.Collections.Generic;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    internal partial class CyP3Placer : ICyPinUsage
    {
        private bool PartitionUdbContents()
        {
            // Build a hashtable of all the LAB's
            //
            NorleNo.Common.Base.CyDictionary<CyP3PlcLab, NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>> labs = 
                new NorleNo.Common.Base.CyDictionary<CyP3PlcLab, NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>>();
            NorleNo.Common.Base.CyLinkedList<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>> ublocks =
                new NorleNo.Common.Base.CyLinkedList<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>>();
            // Partition by lab, so that all the UDB's in an LAB are placed contiguously.  Fixed cells are ignored.
            //
            foreach (NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal> node in m_plcGraph.Nodes.NonNull)
            {
                if (node.Data.IsIO || node.Data.IsIntr || node.Data.IsDrq || node.Data.IsFFBlock)
                    continue;

                if (node.Data.IsLab)
                    labs.Add(node.Data.AsLab, node);
                ublocks.AddLast(node);

                CyP3PlcBlock block = node.Data;
                NorleNo.Device.FitterPSoC.Common.Arch.CyPkCell cell = null;
                if (block.IsDP)
                    cell = block.AsDP.DP;
                else if (block.IsStatus)
                    cell = block.AsStatus.IsStatusI ? block.AsStatusI.SCI : block.AsStatus.SC;
                else if (block.IsCtrl)
                    cell = block.AsCtrl.IsC7 ? block.AsCtrl.C7 : block.AsCtrl.CC;
                else if (block.IsSync)
                    cell = block.AsSync.Cell;
                if (cell != null && cell.IsFixed)
                {
                    block.Location = cell.Location;
                    SetFixedByFromCell(block, cell);
                }
            }

            // Insert all fixed blocks first
            for (LinkedListNode<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>> iter = ublocks.First; iter != null; )
            {
                CyP3PlcBlock plcBlock = iter.Value.Data;
                if (plcBlock.IsFixed)
                {
                    NorleNo.Device.FitterPSoC.Common.Arch.CyPkUdbLocation loc =
                        (NorleNo.Device.FitterPSoC.Common.Arch.CyPkUdbLocation)plcBlock.Location;
                    CyP3PlcUdb dest = null;
                    if (ChipParams.ValidUDBCoordinate((int)loc.RowId, (int)loc.ColId))
                    {
                        // Grid index is row-major with UDBColumnsInChop columns per row, offset by
                        // the chop's start column. For example, with 4 columns per row and a start
                        // column of 2, row 1 column 3 maps to 1*4 + 3 - 2 = 5.
                        int gridId = (loc.RowId * ChipParams.UDBColumnsInChop) + loc.ColId - ChipParams.UdbDsiGridUdbChopStartColumn;
                        dest = m_udbGrid[gridId];
                    }

                    if (dest != null && plcBlock.CanInsertIntoUdb(dest, iter.Value))
                    {
                        plcBlock.InsertIntoUdb(dest, iter.Value);

                        LinkedListNode<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>> nxt = iter;

                        // Remove from any hashtables
                        //
                        if (nxt.Value.Data.IsLab)
                            labs.Remove(nxt.Value.Data.AsLab);
                        // A placed fixed DP takes the rest of its chain with it, so those DPs are
                        // removed from ublocks here and are never packed again on their own.
                        if (nxt.Value.Data.IsDP)
                            PurgeDPChain(nxt.Value.Data.AsDP, ublocks);

                        // Advance before removing, because once nxt is unlinked from ublocks its
                        // Next is no longer usable.
                        iter = iter.Next;
                        ublocks.Remove(nxt);
                    }
                    else
                    {
                        NorleNo.Common.Base.CyApp app = NorleNo.Common.Base.CyApp.GetCurrentApp();
                        plm.FixedPlacementFail(Device.FitLib.Tools.CyFitter.DsFitMsgMgr, app.ExecutableName);

                        m_rptOutput.Write("Fixed location constraints could not be satisfied ");
                        m_rptOutput.WriteLine(" during UDB packing.");
                        m_rptOutput.Write("Constraint failure occurred when trying to place the ");
                        m_rptOutput.WriteLine("following component at location " + plcBlock.Location.ToString());

                        // Print the block we tried to place
                        //
                        NorleNo.Common.Base.CyPrintStyle style = new NorleNo.Common.Base.CyPrintStyle();
                        style.IncrIndent();
                        plcBlock.PrintUser(m_rptOutput, style);
                        style.DecrIndent();

                        m_rptOutput.WriteLine();
                        m_rptOutput.WriteLine("=== Existing UDB contents ===");
                        DumpPlacement(style);

                        return false;
                    }
                }
                else
                    iter = iter.Next;
            }

            // Pack all carry chains first
            //
            if (!PlaceCarryChains(labs, ublocks))
                return false;

            // Pack all datapaths next
            //
            if (!PackDatapaths(ublocks))
                return false;

            // Pack UDB chain by UDB chain, not using special
            // packing on the carry chains
            //
            int startIndex = 0;
            // Sorting and then reversing visits the chain heads in descending order of the pair,
            // so the chain with the largest first field is packed first.
            m_udbChainHeads.Sort();
            m_udbChainHeads.Reverse();
            CyP3PlcUdb udb = m_udbChainHeads.Count > 0 ? m_udbChainHeads[startIndex].Second : null;
            // The loop stops either when every block is placed or when every chain has been
            // walked. Anything left after that is a capacity failure.
            while (udb != null && ublocks.Count > 0)
            {
                PackUdb(udb, ublocks);
                udb = udb.NextInChain;

                // Go to next chain when its exhausted, and move to the next one
                // if we have some
                //
                if (udb == null)
                {
                    // When a chain runs out, move on to the next head. If there are no heads left,
                    // udb stays null and the loop ends.
                    startIndex++;
                    if (startIndex < m_udbChainHeads.Count)
                        udb = m_udbChainHeads[startIndex].Second;
                }
            }

            // Blocks that are still listed could not fit anywhere. They are reported all together,
            // with a count, rather than one at a time.
            if (ublocks.Count != 0)
            {
                // If this producted an unplaceble set, log it and return failure
                //
                NorleNo.Common.Base.CyApp app = NorleNo.Common.Base.CyApp.GetCurrentApp();
                plm.UdbCapacityExceeded(Device.FitLib.Tools.CyFitter.DsFitMsgMgr, app.ExecutableName, ublocks.Count);
                m_rptOutput.WriteLine("ERROR: Failed to place the following {0} blocks:", ublocks.Count);
                NorleNo.Common.Base.CyPrintStyle style = new NorleNo.Common.Base.CyPrintStyle();
                style.IncrIndent();
                foreach (NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal> node in ublocks)
                {
                    node.Data.PrintUser(m_rptOutput, style);
                    m_rptOutput.WriteLine();
                }
                style.DecrIndent();
            }
            return ublocks.Count == 0;
        }

        private bool PartitionFixedBlocks()
        {
            NorleNo.Common.Base.CyLinkedList<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>> fixedBlocks = 
                new NorleNo.Common.Base.CyLinkedList<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>>();

            // Partition all blocks into the appropriate lists
            //
            foreach (NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal> node in m_plcGraph.Nodes.NonNull)
            {
                if (!node.Data.IsFFBlock)
                    continue;

                fixedBlocks.AddLast(node);

                CyPkPlcFFBlock block = node.Data.AsFFBlock;
                if (block.Cell.IsFixed)
                {
                    block.Location = (NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation)block.Cell.Location;
                    SetFixedByFromCell(block, block.Cell);
                }
            }

            // Test for carry/pair constraints against fixed blocks
            //
            if (!FixIfCarried(fixedBlocks))
                return false;

            // Try to pack all fixed function blocks first
            //
            LinkedListNode<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>> prev = null;
            for (LinkedListNode<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>> iter = fixedBlocks.First;
                iter != null;
                )
            {
                CyP3PlcBlock plcBlock = iter.Value.Data;
                if (plcBlock.IsFixed)
                {
                    NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation loc =
                        (NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation)plcBlock.Location;

                    // Try to fit it in its location
                    //
                    CyP3PlcFFBlockHod ffBlock = m_ffBlocks[loc.BlkType];

                    // A fixed block whose type has no chip resource is left on the list, so the
                    // second pass below sends it to the unplaceable list.
                    if (ffBlock == null)
                        iter = iter.Next;
                    else if (ffBlock.CanAdd(iter.Value, loc.BlkId))
                    {
                        ffBlock.Add(iter.Value, loc.BlkId);
                        // prev holds the node so that it can be removed after iter has moved past
                        // it.
                        prev = iter;
                        iter = iter.Next;
                        fixedBlocks.Remove(prev);
                    }
                    else
                    {
                        NorleNo.Common.Base.CyApp app = NorleNo.Common.Base.CyApp.GetCurrentApp();
                        plm.FixedPlacementFail(Device.FitLib.Tools.CyFitter.DsFitMsgMgr, app.ExecutableName);

                        m_rptOutput.Write("Fixed location constrains could not be satisfied ");
                        m_rptOutput.WriteLine(" during Fixed Function block placement.");
                        m_rptOutput.Write("Constraint failure occurred when trying to place the ");
                        m_rptOutput.WriteLine(" following cell at location " + plcBlock.Location.ToString());

                        // Print the block we tried to place
                        //
                        NorleNo.Common.Base.CyPrintStyle style = new NorleNo.Common.Base.CyPrintStyle();
                        style.IncrIndent();
                        plcBlock.PrintUser(m_rptOutput, style);
                        style.DecrIndent();

                        m_rptOutput.WriteLine();
                        m_rptOutput.WriteLine("=== Existing contents ===");
                        DumpPlacement(style, false, false, false, true);

                        return false;
                    }
                }
                else
                    iter = iter.Next;
            }

            // Try to pack the rest of the blocks by type into remaining space.
            //
            {
                // One counter per enum value, all starting at zero, so that every type can be read
                // without a key check when the overflow is reported.
                NorleNo.Common.Base.CyDictionary<NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation.FFBType, int> overflowCounters =
                    new NorleNo.Common.Base.CyDictionary<NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation.FFBType, int>();
                foreach (NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation.FFBType tp
                            in Enum.GetValues(typeof(NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation.FFBType)))
                    overflowCounters[tp] = 0;
                for (LinkedListNode<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>> iter = fixedBlocks.First;
                    iter != null; )
                {
                    CyP3PlcFFBlockHod ffBlock = null;
                    NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation.FFBType blkType =
                        NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation.FFBType.OpAmp;

                    // Determine the chip block type for the current placeholder
                    //
                    bool ok = true;
                    CyP3PlcBlock plcBlock = iter.Value.Data;
                    // A block counts as an FF block here only if the chip has resources of its
                    // type. A clock block always maps to the Clock type. Everything else is
                    // unplaceable.
                    if (plcBlock is CyPkPlcFFBlock && 
                        m_ffBlocks[((CyPkPlcFFBlock)plcBlock).BlockType] != null)
                        blkType = ((CyPkPlcFFBlock)plcBlock).BlockType;
                    else if (plcBlock is CyPkPlcClockBlock)
                        blkType = NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation.FFBType.Clock;
                    else
                    {
                        // No chip block corresponds to this placeholder.
                        // Set its location to the dummy one, put it on the unplaceable
                        // list, and go on.
                        //
                        LinkedListNode<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>> nxt = iter;
                        // Unplaceable blocks are taken out of partitioning and keep their cell's
                        // location, so they are not counted as failures in the report below.
                        plcBlock.IsPartitionable = false;
                        m_unplaceableFFBlocks.Add(nxt.Value);
                        if (plcBlock.IsFFBlock)
                            plcBlock.Location = ((CyPkPlcFFBlock)plcBlock).Cell.Location;
                        iter = iter.Next;
                        fixedBlocks.Remove(nxt);

                        ok = false;
                    }

                    // If we dummied up the block, iteration should be complete
                    //
                    if (ok)
                    {
                        // For the Clock type this entry may be null. In that case the block stays
                        // in fixedBlocks and no overflow is counted for it.
                        ffBlock = m_ffBlocks[blkType];
                        prev = iter;
                        iter = iter.Next;
                        // If ok, and if the given block type has allocated chip
                        // resources, try to place the block on one of these resources
                        //
                        if (ffBlock != null)
                        {
                            if (ffBlock.CanAdd(prev.Value))
                            {
                                ffBlock.Add(prev.Value);
                                fixedBlocks.Remove(prev);
                            }
                            else
                            {
                                // The counter is per type, so the report can say how many blocks
                                // of each type did not fit.
                                overflowCounters[blkType] += 1;
                            }
                        }
                        // Otherwise, it fails placement.  It will eventually get put
                        // on the dummy location when we run out
                        //
                    }
                }

                // Mark the class as done - fixed function block placement can assume
                // the full range of blocks in now on the m_ffBlocks lists
                //
                m_unplaceableFFBlocks.LockIt();

                // Report any overflow and fail it if necessary
                //
                if (fixedBlocks.Count > 0)
                {
                    NorleNo.Common.Base.CyApp app = NorleNo.Common.Base.CyApp.GetCurrentApp();
                    foreach (NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation.FFBType tp in overflowCounters.Keys)
                    {
                        if (overflowCounters[tp] > 0)
                            plm.FFBlockCapacityExceeded(Device.FitLib.Tools.CyFitter.DsFitMsgMgr,
                                app.ExecutableName, ((object)tp).ToString(), overflowCounters[tp]);
                    }

                    m_rptOutput.WriteLine("Failed to place the following fixed block cells:");
                    NorleNo.Common.Base.CyPrintStyle style = new NorleNo.Common.Base.CyPrintStyle();
                    style.IncrIndent();
                    foreach (NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal> node in fixedBlocks)
                    {
                        CyPkPlcFFBlock ffBlock = node.Data.AsFFBlock;
                        ffBlock.PrintUser(m_rptOutput, style);
                        m_rptOutput.WriteLine();
                    }
                    style.DecrIndent();
                    return false;
                }
                else
                    return true;
            }
        }

        private bool PackDatapaths(NorleNo.Common.Base.CyLinkedList<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>> blocks)
        {

            // This works on a copy of the chain heads, so the free-length bookkeeping done during
            // DP placement leaves m_udbChainHeads unchanged for later UDB packing.
            NorleNo.Common.Base.CyVector<NorleNo.Common.Base.CySortedPair<int, CyP3PlcUdb>> udbChains =
                new NorleNo.Common.Base.CyVector<NorleNo.Common.Base.CySortedPair<int, CyP3PlcUdb>>(m_udbChainHeads.Count);
            for (int i = 0; i < m_udbChainHeads.Count; ++i)
                udbChains.Add(new NorleNo.Common.Base.CySortedPair<int, CyP3PlcUdb>(m_udbChainHeads[i].First, m_udbChainHeads[i].Second));

            // Generate the list of DPs in descending order
            //
            NorleNo.Common.Base.CyVector<NorleNo.Common.Base.CySortedPair<int, LinkedListNode<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>>>> dpBlocks =
                new NorleNo.Common.Base.CyVector<NorleNo.Common.Base.CySortedPair<int, System.Collections.Generic.LinkedListNode<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>>>>();
            for (LinkedListNode<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>> iter = blocks.First;
                    iter != null; iter = iter.Next)
            {
                // Only chain heads are collected, with the chain length counted by walking
                // NextDPInChain. For example, a head followed by two more DPs gets length 3.
                if ((iter.Value.Data.IsDP) && ((iter.Value.Data.AsDP.PrevDPInChain == null)))
                {
                    int chainLength = 0;
                    for (CyP3PlcDP current = iter.Value.Data.AsDP; current != null; current = current.NextDPInChain)
                        chainLength++;
                    dpBlocks.Add(new NorleNo.Common.Base.CySortedPair<int, LinkedListNode<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>>>(chainLength, iter));
                }
            }
            // Sorting and then reversing places the longest chains first, while free contiguous
            // space is still at its largest.
            dpBlocks.Sort();
            dpBlocks.Reverse();

            // Place all DPs
            //
            foreach (NorleNo.Common.Base.CySortedPair<int, LinkedListNode<NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal>>> dp in dpBlocks)
            {
                CyP3PlcUdb startingUdb;
                if (FindDPChainPlacement(udbChains, dp.Second.Value, dp.First, out startingUdb))
                {
                    // Put the DP in the appropriate UDB
                    //
                    startingUdb.Add(dp.Second.Value);

                    // Get rid of it in the block list, and any other DPs in its chain.  They might
                    // not be processed in order if the chain spans a chip block boundary.
                    //
                    blocks.Remove(dp.Second);
                    // Chain members may come before or after the head in blocks, so each one has
                    // to be purged from the list rather than skipped as it is reached.
                    PurgeDPChain(dp.Second.Value.Data.AsDP, blocks);
                }
                else
                {
                    NorleNo.Common.Base.CyApp app = NorleNo.Common.Base.CyApp.GetCurrentApp();
                    plm.CarryChainPlacementFailed(Device.FitLib.Tools.CyFitter.DsFitMsgMgr, app.ExecutableName);
                    m_rptOutput.WriteLine("ERROR: Failed to place the following DP:");
                    NorleNo.Common.Base.CyPrintStyle style = new NorleNo.Common.Base.CyPrintStyle();
                    style.IncrIndent();
                    dp.Second.Value.Data.AsDP.PrintUser(m_rptOutput, style);
                    m_rptOutput.WriteLine();
                    style.DecrIndent();

                    // One DP chain that cannot be placed fails the whole UDB partition at once.
                    return false;
                }
            }
            return true;
        }

        /// <summary> 
        /// Attempt to fit a single DP into the UDB slots provided.
        /// </summary>
        /// <param name="udbChains">A list of all of the datapath chains in the device (not just
        /// the one we're working with).  Each item is a pair containing in the first field the
        /// length of free space in the chain (where the sole UDB doesn't count in its own chain)
        /// and the second field is pointer to the head of the chain (to be used as a starting point)</param>
        /// <param name="dbNode">The node containing the placeable block to place somewhere.</param>
        /// <param name="startingUdb">Returned pointer to the UDB that may be used for chip resources</param>
        /// <returns>True if a fit was found.  False if not.  </returns>
        private bool FindDPChainPlacement(NorleNo.Common.Base.CyVector<NorleNo.Common.Base.CySortedPair<int, CyP3PlcUdb>> udbChains, NorleNo.Common.Base.CyHGraphNode<CyP3PlcBlock, NorleNo.Common.Db.DeviceDb.Arch.CySignal> dbNode, int chainLength, out CyP3PlcUdb startingUdb)
        {
            int chainIndex = 0;
            // The chains are re-sorted on every call because the free lengths shrink after each
            // placement. Each search therefore begins with the chain that has the most free space
            // left.
            udbChains.Sort();
            udbChains.Reverse();
            // This indexes element 0 without a count check, so it assumes there is at least one
            // chain.
            CyP3PlcUdb udb = udbChains[chainIndex].Second;
            startingUdb = null;
            bool found = false;
            while (!found && udb != null)
            {
                // CanInsertDP makes the decision for each UDB in turn. The chainLength argument is
                // not used in this search.
                if (udb.CanInsertDP(dbNode))
                {
                    found = true;
                    startingUdb = udb;
                }
                else
                    startingUdb = null;

                // Once a chain's UDBs are used up, the search moves to the next chain in sorted
                // order. After the last chain, udb is set to null, which ends the loop.
                if (!found && !GetNextOrderedDPSlot(ref udb))
                {
                    // We've exhausted the list, go on to the next DP chain
                    chainIndex += 1;
                    startingUdb = null;
                    if (chainIndex < udbChains.Count)
                        udb = udbChains[chainIndex].Second;
                    else
                        udb = null;
                }
            }

            // If we found a place to stick a DP in, take note of it and return true
            // Otherwise, return false;
            //
            if (found)
            {
                NorleNo.Common.Base.CySortedPair<int, CyP3PlcUdb> value = udbChains[chainIndex];
                // This lowers the chain's free length by the length of the placed DP chain. For
                // example, a chain with 6 free UDBs drops to 2 after a length-4 DP chain is
                // placed, which moves it lower in the next sort.
                value.First -= chainLength;

                return true;
            }
            else
            {
                return false;

            }
        }

        // From a given UDB, advance to the next UDB in the chain.  If there
        // are no more UDBs, advance to the next UDB in the overall chain.
        // If there is no next UDB, return false.
        //
        public static bool GetNextOrderedDPSlot(ref CyP3PlcUdb currUdb)
        {
            // This stays within one chain only. A null result tells the caller to move on to the
            // next chain head.
            currUdb = currUdb.NextInChain;
            return (currUdb != null);
        }

        public static bool IsGlobalOrBusClk(NorleNo.Common.Db.DeviceDb.Arch.CySignal sig)
        {
            // The null check comes first, so a missing signal gives false rather than throwing.
            return (sig != null && sig.IsDigital && sig.IsGlobalClock);
        }
    }
}
