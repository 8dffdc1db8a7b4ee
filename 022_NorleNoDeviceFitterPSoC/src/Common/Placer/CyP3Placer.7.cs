using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools;

using plc = NorleNo.Device.FitterPSoC.Common.Placer;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
	/// <summary>
	/// This class is responsible for the placement of UDB components (i.e., UDB blocks, status grids, control
	/// grids, the clock block).
	/// </summary>
	partial class CyP3Placer : ICyPinUsage
	{
        #region Carry chain placement

        /// <summary>
        /// Place the carry chains on the chip using a non-backtracking "first solution" algorithm. That is,
        /// blocks are removed from the available blocks without putting the removed block's neighbors back
        /// in the available blocks.
        /// </summary>
        /// <param name="labToNodeMap">The map a lab to its base node.</param>
        /// <param name="blocks">The blocks to be positioned.</param>
        /// <returns>True for success, false otherwise.</returns>
        bool PlaceCarryChains (CyDictionary<CyP3PlcLab, CyHGraphNode<CyP3PlcBlock, CySignal>> labToNodeMap,
                               CyLinkedList<CyHGraphNode<CyP3PlcBlock, CySignal>> blocks)
        {
            // Create a copy of the UDB chain heads with their priority numbers.
            CyVector<CySortedPair<int, CyP3PlcUdb>> udbChains =
                new CyVector<CySortedPair<int, CyP3PlcUdb>>(m_udbChainHeads.Count);
            // Priorities are copied into a new vector so the doubling and the per-placement
            // decrements below change only this local copy, not m_udbChainHeads.
            for (int i = 0; i < m_udbChainHeads.Count; i++)
            {
                udbChains.Add (
                    new CySortedPair<int, CyP3PlcUdb> (m_udbChainHeads[i].First, m_udbChainHeads[i].Second));
            }

            // Double the priority numbers of the UDB chains.
            for (int i = 0; i < udbChains.Count; i++)
            {
                CySortedPair<int, CyP3PlcUdb> pair = udbChains[i];
                // Doubling comes before any chain is placed; FindLabChainPlacement then subtracts
                // each placed chain's lab count. For example, priority 3 becomes 6, and after a
                // 4-lab chain is placed on that UDB chain it drops to 2.
                pair.First *= 2;
            }

            // Sort the carry sub-chains in reverse order by their priority number.
            m_carrySubChainHeads.Sort();
            // Sort gives ascending order and Reverse turns it into descending, so the sub-chain
            // with the highest priority number is placed first.
            m_carrySubChainHeads.Reverse();

            // Iterate over the chain heads, those with the highest priority number being placed first.
            foreach (CySortedPair<int, CyP3PlcCarrySubChain> pair in m_carrySubChainHeads)
            {
                CyP3PlcCarrySubChain p = pair.Second;
                // Only sub-chains with a Next link are placed here. The others are skipped and
                // stay in blocks for later packing.
                if (p.Next != null)
                {
                    // Create a vector of lab nodes for the sub-chain. The vector assumes the order of the
                    // node is the same as the order of the labs in the chain.
                    CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> labChain =
                        new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();
                    // The lab order follows NextCarry from the owner. FindLabChainPlacement and
                    // the insert loop both rely on labChain[0] being the chain's first lab.
                    for (CyP3PlcLab lab = p.Owner; lab != null; lab = lab.NextCarry)
                    {
                        // Every lab reachable through NextCarry must have an entry in
                        // labToNodeMap; a missing key throws here.
                        labChain.Add (labToNodeMap[lab]);
                    }

                    // Find a placement for the chain.
                    CyP3PlcUdb startingUdb;
                    int startingLabSlot;
                    // On success the whole run of slots, starting at startingUdb/startingLabSlot,
                    // has already been checked with CanInsertLab. The insert loop below therefore
                    // ignores the return value of GetNextOrderedLabSlot.
                    if (FindLabChainPlacement (udbChains, labChain, out startingUdb, out startingLabSlot))
                    {
                        // Insert the labs one at a time. 
                        for (int labIndex  = 0; labIndex < labChain.Count; labIndex++)
                        {
                            // Mark the labs for future processing.
                            labChain[labIndex].Data.IsPartitionable = false;

                            // Insert it.
                            startingUdb.InsertLab (labChain[labIndex], startingLabSlot);

                            // Get the next unit in the chain.
                            GetNextOrderedLabSlot (ref startingUdb, ref startingLabSlot);

                            // Remove the lab from the list of unplaced elements.
                            blocks.Remove (labChain[labIndex]);
                        }
                    }
                    else
                    {
                        // Placement stops at the first chain that cannot be placed. Chains
                        // inserted before it stay inserted and removed from blocks.
                        CyApp app = CyApp.GetCurrentApp();
                        plm.CarryChainPlacementFailed (CyFitter.DsFitMsgMgr, app.ExecutableName);

                        m_rptOutput.WriteLine ("ERROR: Failed to place carry chain with the following first macrocell:");
                        CyPrintStyle style = new CyPrintStyle();
                        style.IncrIndent();
                        // The report identifies the failed chain only by its first macrocell.
                        CyP3PlcMC mc = p.GetAt (0);
                        mc.MC.PrintUser (m_rptOutput, style);
                        m_rptOutput.WriteLine();
                        style.DecrIndent();
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Find the placement of a chain of labs: a run of consecutive lab slots along a single UDB chain
        /// that can hold every lab of the chain in order.
        /// </summary>
        /// <param name="udbChains">The UDB chains to search, with their priority numbers.</param>
        /// <param name="labChain">The labs to place.</param>
        /// <param name="startingUdb">Output param: the UDB in which the first lab of the chain should be placed to
        /// yield the desired alignment.</param>
        /// <param name="startingLabSlot">Output param: the index in startingUdb where the first lab should be
        /// placed to yield the desired alignment.</param>
        /// <returns>True if a viable placement is found, false otherwise.</returns>
		bool FindLabChainPlacement (CyVector<CySortedPair<int, CyP3PlcUdb>> udbChains,
									CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> labChain,
									out CyP3PlcUdb startingUdb, out int startingLabSlot)
		{
            // udbChainsIndex must still point at the chain where the run was found when the loop
            // ends, because the priority decrement below uses it.
            int udbChainsIndex = 0;

            int maxChainLength = labChain.Count;

            // Sort chains in reverse order so we start with the highest priority number.
            udbChains.Sort();
            // The chains are sorted again on every call, because the previous call lowered one
            // chain's priority. That can change which chain is tried first.
            udbChains.Reverse();
			// At least one UDB chain is required, since index 0 is read without a check.
			CyP3PlcUdb currUdb = udbChains[udbChainsIndex].Second;
			int currUdbLabSlot = 0;

            startingUdb = null;
            startingLabSlot = -1;

            int labChainIndex = 0;
            while (labChainIndex < maxChainLength && currUdb != null)
            {
                // A run is a contiguous sequence of slots in GetNextOrderedLabSlot order. Lab i
                // must fit in the i-th slot of the run.
                if (currUdb.CanInsertLab (labChain[labChainIndex], currUdbLabSlot))
                {
                    // If starting (not continuing) the chain, remember where.
                    if (labChainIndex == 0)
                    {
                        startingUdb = currUdb;
                        startingLabSlot = currUdbLabSlot;
                    }

                    ++labChainIndex;
                }
                else
                {
                    // One slot that does not fit resets the run. Matching restarts from
                    // labChain[0] at the next slot, not at the slot after the old run's start.
                    startingUdb = null;
                    startingLabSlot = -1;
                    labChainIndex = 0;
                }

                // The slot advances only while labs remain. After the last lab fits, the loop
                // exits with the run's start still recorded.
                if ((labChainIndex < maxChainLength) &&
                    !GetNextOrderedLabSlot (ref currUdb, ref currUdbLabSlot))
                {
                    // A run never spans two UDB chains. Reaching the end of a chain discards any
                    // partial match and moves on to the next chain in priority order.
                    ++udbChainsIndex;
                    labChainIndex = 0;
                    startingUdb = null;
                    startingLabSlot = -1;
                    if (udbChainsIndex < udbChains.Count)
                    {
                        currUdb = udbChains[udbChainsIndex].Second;
                        currUdbLabSlot = 0;
                    }
                    else
                    {
                        currUdb = null;
                    }
                }
            }

            // startingUdb is non-null here only if the loop ended with a complete match. If it
            // ended because the chains ran out, every reset path has already cleared it.
            if (startingUdb != null)
            {
                // Lower the priority of the chosen UDB chain by the length of the placed chain.
                CySortedPair<int, CyP3PlcUdb> pair = udbChains[udbChainsIndex];
                pair.First -= maxChainLength;
                return true;
            }
			return false;
		}

        /// <summary>
        /// Increment to the next position along UDB row. 
        /// </summary>
        /// <param name="currUdb">The UDB containing the current slot.</param>
        /// <param name="currSlot">The number of the current slot among all the slots.</param>
        /// <returns>
        /// False if the end of the row was reached, true if not
        /// </returns>
        public static bool GetNextOrderedLabSlot (ref CyP3PlcUdb currUdb, ref int currSlot)
        {
            // Each UDB has two lab slots, 0 and 1. The walk goes (U,0) → (U,1) →
            // (U.NextInChain,0).
            if (currSlot == 0)
            {
                currSlot = 1;
                return true;
            }
            else
            {
                // Switch to the next UDB but return false if already at the last one.
                currUdb = currUdb.NextInChain;
                // When this returns false, currUdb is null and the caller must not use it.
                currSlot = 0;
                return currUdb != null;
            }
        }

        #endregion

        #region UDB packing

        /// <summary>
        /// Pack a UDB.
        /// </summary>
        /// <param name="udb">The UDB to pack.</param>
        /// <param name="blocks">The blocks to package.</param>
        /// <returns>True when packing stopped.</returns>
        /// <remarks>The UDB blocks aren't actually placed here, just assigned to a specific UDB.</remarks>
        bool PackUdb (CyP3PlcUdb udb, CyLinkedList<CyHGraphNode<CyP3PlcBlock, CySignal>> blocks)
        {
            // node is not reset to blocks.First after a block is added. The scan resumes after the
            // added block, so blocks rejected earlier in this call are not tried again.
            LinkedListNode<CyHGraphNode<CyP3PlcBlock, CySignal>> node = blocks.First;

            bool done = false;
            while (!done)
            {
                if (blocks.Count == 0)
                {
                    // Everything is packed, so we're done.
                    done = true;
                    break;
                }

                // Find the first block that will fit in this UDB.
                LinkedListNode<CyHGraphNode<CyP3PlcBlock, CySignal>> fitting = null;
                // The for-update runs once more after a match, which leaves node on fitting.Next.
                // Removing fitting from the list therefore does not invalidate node.
                for (;
                     (node != null) && (fitting == null); 
                     node = node.Next)
                {
                    if (udb.CanAdd (node.Value))
                    {
                        fitting = node;
                    }
                }

                // If there is a fitter, add it.
                if (fitting != null)
                {
                    udb.Add (fitting.Value);
                    blocks.Remove (fitting);
                    if (fitting.Value.Data.IsDP)
                    {
                        // A data path block brings its chain with it. Its peers are removed so
                        // they are never packed on their own into another UDB.
                        PurgeDPChain (fitting.Value.Data.AsDP, blocks);
                    }
                }
                else
                {
                    // No block will fit, so the UDB isn't packed. We're done.
                    done = true;
                }
            }

            // This value is true whenever the loop exits, whether every block was packed or no
            // remaining block fits.
            return done;
        }

        /// <summary>
        /// Purge all of a DP's remaining peers from a block list.
        /// </summary>
        /// <param name="dpChainHead">The head of the chain of DPs to purge.</param>
        /// <param name="blocks">The unplaced block list to purge from.</param>
        void PurgeDPChain (CyP3PlcDP dpChainHead, CyLinkedList<CyHGraphNode<CyP3PlcBlock, CySignal>> blocks)
        {
            // The chain head is flagged as non-partitionable so a later partitioning pass does not
            // move it away from its peers.
            dpChainHead.IsPartitionable = false;
            for (CyP3PlcDP dp = dpChainHead.NextDPInChain; dp != null; dp = dp.NextDPInChain)
            {
                blocks.Remove (dp.WrapperNode);
            }

            // If the underlying DP is chained further, the wrapper node is flagged too, which
            // excludes it from partitioning as well.
            if (dpChainHead.DP.GetNextInChain() != null)
            {
                // Not only remove all the DPs assigned to the pass-only chain, also mark the fixed peer
                // so that it is (for the time being) ignored as well. 
                dpChainHead.WrapperNode.Data.IsPartitionable = false;
            }
        }

        #endregion

        #region Partitioning pass

        /// <summary>
        /// Do the partitioning step.
        /// </summary>
        /// <param name="bmw">The bookmark writer.</param>
		bool DoPartitioning (CyBookmarkWriter bmw)
		{
            if (!m_options.Quiet)
            {
                CyPrintStyle.CoutStatus ("Computing initial partitioning.");
            }
			// Initial partitioning must succeed before any report or refinement. A failure there
			// aborts without writing either summary.
			if (!DoInitialPartitioning())
			{
				return false;
			}

            CyPrintStyle normalStyle = new CyPrintStyle();
            bmw.WriteStart ("Initial Partitioning Summary");
            if (m_options.VerboseLevel >= 3)
            {
                CyPrintStyle.PrintHeader (m_rptOutput, normalStyle, "Initial Partitioning Summary");
                DumpPlacement (normalStyle);
            }
            else
            {
                m_rptOutput.Write (
                    "Initial Partitioning Summary not displayed at this verbose level.");
            }
            bmw.WriteEnd();

            if (!m_options.Quiet)
            {
                CyPrintStyle.CoutStatus ("Improving initial partitioning.");
            }
			// Set up to do final partitioning.
            CyVector<ICyP3FMPartition<CyP3PlcBlock, CySignal>> partitions =
                new CyVector<ICyP3FMPartition<CyP3PlcBlock, CySignal>>();
            // The partition list determines which resources the solver may move blocks between.
            // Every resource kind that can hold a block must be added here.
            foreach (CyP3PlcUdb udb in m_udbGrid.NonNull)
            {
                partitions.Add (udb);
            }
            foreach (CyPkPlcIOPort dsiHod in m_ioPortsByDSI)
            {
                partitions.Add (dsiHod);
            }
            foreach (CyP3PlcIntrHod intrHod in m_intrHods)
            {
                partitions.Add (intrHod);
            }
            foreach (CyP3PlcDrqHod drqHod in m_drqHods)
            {
                partitions.Add (drqHod);
            }
            foreach (CyP3PlcFFBlockHod hod in m_ffBlocks.Values)
            {
                // m_ffBlocks can hold null values, which are skipped so that only existing blocks
                // become partitions.
                if (hod != null)
                {
                    partitions.Add (hod);
                }
            }
            // Blocks that cannot be placed still form a partition, so the solver can take them
            // into account.
            partitions.Add (m_unplaceableFFBlocks);

            // Call the partitioner.
            CyP3FMSolver<CyP3PlcBlock, CySignal> partitioner =
                new CyP3FMSolver<CyP3PlcBlock,CySignal> (m_plcGraph, partitions);
            // The final summary is written only after Solve, so it shows the refined assignment.
            partitioner.Solve (m_options.Quiet);
            bmw.WriteStart ("Final Partitioning Summary");
            if (m_options.VerboseLevel >= 3)
            {
                CyPrintStyle.PrintHeader (m_rptOutput, normalStyle, "Final Partitioning Summary");
                DumpPlacement (normalStyle);
            }
            else
            {
                m_rptOutput.Write ("Final Partitioning Summary not displayed at this verbose level.");
            }
            bmw.WriteEnd();
            return true;
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Print a summary of the placement.
        /// </summary>
        /// <param name="style">The print style to use.</param>
        void DumpPlacement (CyPrintStyle style)
        {
            DumpPlacement (style, true, true, true, true);
        }

        /// <summary>
        /// Print a summary of the placement.
        /// </summary>
        /// <param name="style">The print style to use.</param>
        /// <param name="dumpUDBs">True to dump UDBs, false otherwise.</param>
        /// <param name="dumpIOs">True to dump IOs, false otherwise.</param>
        /// <param name="dumpIntDrqs">True to dump interrupt and DRQ HODs, false otherwise.</param>
        /// <param name="dumpFFBlocks">True to dump FF HODs, false otherwise.</param>
        void DumpPlacement (CyPrintStyle style, bool dumpUDBs, bool dumpIOs, bool dumpIntDrqs, bool dumpFFBlocks)
        {
            if (dumpUDBs)
            {
                foreach (CyP3PlcUdb udb in m_udbGrid.NonNull)
                {
                    udb.PrintUser (m_rptOutput, style);
                }
            }

            if (dumpIntDrqs)
            {
                foreach (CyP3PlcIntrHod intrHod in m_intrHods)
                {
                    intrHod.PrintUser (m_rptOutput, style);
                }
            }

            if (dumpIntDrqs)
            {
                foreach (CyP3PlcDrqHod drqHod in m_drqHods)
                {
                    drqHod.PrintUser (m_rptOutput, style);
                }
            }

            if (dumpIOs)
            {
                foreach (CyPkPlcIOPort port in m_ioPortsByPort)
                {
                    port.PrintUser (m_rptOutput, style);
                }
            }

            if (dumpFFBlocks)
            {
                foreach (CyP3PlcFFBlockHod ffBlock in m_ffBlocks.Values)
                {
                    if (ffBlock != null)
                    {
                        ffBlock.PrintUser(m_rptOutput, style);
                    }
                }

                // The unplaced-blocks section is written only when at least one such block exists.
                if (m_unplaceableFFBlocks.Blocks.Count > 0)
                {
                    style.PrintIndent (m_rptOutput);
                    m_rptOutput.WriteLine();
                    m_rptOutput.WriteLine ("Blocks not positioned by the digital component placer:");
                    style.IncrIndent();
                    foreach (CyHGraphNode<CyP3PlcBlock, CySignal> block in m_unplaceableFFBlocks.Blocks.NonNull)
                    {
                        // Only entries that are FF blocks are printed; other block kinds in this
                        // list are skipped.
                        CyPkPlcFFBlock fb = block.Data.AsFFBlock;
                        if (fb != null)
                        {
                            style.PrintIndent (m_rptOutput);
                            fb.PrintUser (m_rptOutput, style);
                        }
                    }
                    style.DecrIndent();
                }
            }
        }

        #endregion

        #region Port reporting

        /// <summary>
        /// Create and write the port configuration report.
        /// </summary>
        /// <param name="style">The print style to use.</param>
        /// <param name="bmw">The bookmark writer.</param>
        void DumpPortReport (CyPrintStyle style, CyBookmarkWriter bmw)
        {
            // -1 never equals a real port number, so the first pin printed always starts a new
            // port group.
            int lastPort = -1;

            // Minimum width of the name column.
            int nameFieldWidth = 4;

            // Minimum width of the connections column.
            int connectionsFieldWidth = 11;

            bmw.WriteStart ("Port Configuration Details");

            // Iterate over all the ports to computed the column sizes.
            foreach (CyPkPlcIOPort port in m_ioPortsByPort)
            {
                // IOs can contain null slots, which are unused pins.
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> nodeIO in port.IOs.Where (x => x != null))
                {
                    CyP3PlcIO io = nodeIO.Data.AsIO;

                    if (io.IO.Name.Value.Length > nameFieldWidth)
                    {
                        nameFieldWidth = io.IO.Name.Value.Length;
                    }

                    int length = 0;
                    if (io.IO.FB != null)
                    {
                        // The widths match the printed forms. "FB(" plus ")" adds 4 characters, ",
                        // " adds 2, and "Analog(" plus ")" adds 8. For example, FB "clk" and In
                        // "a" give 7 + 2 + 5 = 14.
                        length += 4 + io.IO.FB.Name.Value.Length;
                    }
                    if (io.IO.Input != null)
                    {
                        if (length != 0)
                        {
                            length += 2;
                        }
                        length += 4 + io.IO.Input.Name.Value.Length;
                    }
                    if(io.IO.AnalogTerminal != null)
                    {
                        if (length != 0)
                        {
                            length += 2;
                        }
                        length += 8 + io.IO.AnalogTerminal.Name.Value.Length;
                    }
                    bool wasSet;
                    CySignal oe = io.IO.GetOE (out wasSet);
                    // OE is counted only when wasSet is false, the same condition the printing
                    // loop uses, so the width and the output stay consistent.
                    if (oe != null && !wasSet)
                    {
                        if (length != 0)
                        {
                            length += 2;
                        }
                        length += 4 + oe.Name.Value.Length;
                    }
                    if (length > connectionsFieldWidth)
                    {
                        connectionsFieldWidth = length;
                    }
                }
            }

            // Only the name column's width is computed. The connections column is last, so it is
            // left unpadded and the computed width is used only for the ruling line.
            string headerFormat = "{0,4} | {1,3} | {2,5} | {3,9} | {4,16} | {5," + nameFieldWidth + "} | {6}";
            // The dashes match the fixed widths of columns 0–4 plus the " | " separators. Changing
            // a width in headerFormat requires the same change here.
            string bodyHorizOneLine = "-----+-----+-------+-----------+------------------+-";
            string bodyHoriz = "-------------------------------------------------------";

            string nameHoriz = "";
            for (int i = 0; i < nameFieldWidth; i++)
            {
                nameHoriz = nameHoriz + "-";
            }

            string connectionsFieldHoriz = "";
            for (int i = 0; i < connectionsFieldWidth; i++)
            {
                connectionsFieldHoriz = connectionsFieldHoriz + "-";
            }

            bodyHorizOneLine += nameHoriz + "-+-" + connectionsFieldHoriz;
            bodyHoriz += nameHoriz + connectionsFieldHoriz;

            // Write the header.
            CyPrintStyle.PrintHeader (m_rptOutput, style, "Port Configuration report");
            // This first header line puts "Interrupt" above "Type", which together read as the
            // column title.
            m_rptOutput.WriteLine (headerFormat, "", "", "", "Interrupt", "", "", "");
            m_rptOutput.WriteLine (headerFormat, "Port", "Pin", "Fixed", "Type", "Drive Mode", "Name", "Connections");

            // Iterate over all the ports to print and print their attributes.
            foreach (CyPkPlcIOPort port in m_ioPortsByPort)
            {
                // Rows are grouped by the real port id, not by Location.PortId.
                int portNumber = m_mapped.Chip.GetRealPortId (port.Location.PortId);
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> nodeIO in port.IOs.Where (x => x != null))
                {
                    CyP3PlcIO io = nodeIO.Data.AsIO;

                    // The port number and the ruling line are printed only for the first used pin
                    // of each port. Later pins of that port leave the Port cell blank.
                    if (portNumber != lastPort)
                    {
                        m_rptOutput.WriteLine (bodyHorizOneLine);
                        // The last argument is an empty string, so the connections are written
                        // directly after the row on the same line.
                        m_rptOutput.Write (headerFormat,
                                           portNumber,
                                           io.Location.IoId,
                                           io.IsFixed ?
                                              io.FixedByUser ?
                                                 "*" :                   // Fixed and set by user.
                                                 "" :                    // Fixed but not by user.
                                              "",                        // Not fixed.
                                           io.IO.InterruptMode.ToString(),
                                           io.IO.DriveMode.ToString(),
                                           io.IO.Name.Value, "");
                    }
                    else
                    {
                        m_rptOutput.Write (headerFormat,
                                           "",
                                           io.Location.IoId,
                                           io.IsFixed ?
                                              io.FixedByUser ?
                                                 "*" :                   // Fixed and set by user.
                                                 "" :                    // Fixed but not by user.
                                              "",                        // Not fixed.
                                           io.IO.InterruptMode.ToString(),
                                           io.IO.DriveMode.ToString(),
                                           io.IO.Name.Value, "");
                    }

                    // Handle connections.
                    string separator = "";
                    if (io.IO.FB != null)
                    {
                        // Connections are printed in the order FB, In, OE, Analog. The width loop
                        // uses a different order, but its total is the same.
                        m_rptOutput.Write ("FB({0})", io.IO.FB.Name.ToString());
                        separator = ", ";
                    }
                    if (io.IO.Input != null)
                    {
                        m_rptOutput.Write ("{0}In({1})", separator, io.IO.Input.Name.ToString());
                        separator = ", ";
                    }
                    bool wasSet;
                    CySignal oe = io.IO.GetOE (out wasSet);
                    if (oe != null && !wasSet)
                    {
                        m_rptOutput.Write ("{0}OE({1})", separator, oe.Name.ToString());
                        separator = ", ";
                    }
                    if (io.IO.AnalogTerminal != null)
                    {
                        m_rptOutput.Write ("{0}Analog({1})", separator, io.IO.AnalogTerminal.Name.ToString());
                        separator = ", ";
                    }
                    m_rptOutput.WriteLine (""); //   End the line after each pin.

                    lastPort = portNumber;
                }
            }
            m_rptOutput.WriteLine (bodyHoriz);
            bmw.WriteEnd();
        }

        #endregion

        #region ICyPinUsage implementation

        /// <summary>
        /// Add all the signals associated with a given component.
        /// </summary>
        /// <typeparam name="T">The component type.</typeparam>
        /// <param name="comp">The component to iterate through.</param>
        /// <param name="exGClocks">True to ignore global clocks, false to include them.</param>
        private void AddSignalsForComp<T> (T comp, bool exGClocks = true) where T : CyComp
        {
            CySet<CySignal> signals = new CySet<CySignal>();
            comp.GatherDigitalSignals (signals, exGClocks);

            // The mapped design is expected to be a CyPkDesignMapped; any other type gives null
            // and ClkBus then throws.
            CySignal clkBus = (comp.DB.MappedDesign as CyPkDesignMapped).ClkBus;

            foreach (CySignal signal in signals)
            {
                // When global clocks are excluded, the clock bus is also filtered out here, in
                // case GatherDigitalSignals returned it.
                if (!exGClocks || (signal != clkBus))
                {
                    m_signals.Add (signal);
                }
            }
        }

        #endregion
    }
}
