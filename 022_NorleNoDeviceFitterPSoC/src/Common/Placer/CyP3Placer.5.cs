/*
 * Three partitioning passes assign the intr, drq and IO blocks of m_plcGraph to m_intrHods,
 * m_drqHods and the IO ports. Each pass first collects its blocks and copies the cell's fixed
 * location onto the block. It then takes the first container whose CanAdd accepts each block,
 * removing placed blocks from a working list. The IO pass also places fixed IOs first and reorders
 * the ports so those holding fixed IOs come first. It packs the remaining bundles by capability
 * bucket through PackIOBundle, FindIOBundlePlacement and PurgeIOBundle. Any pass that cannot place
 * a block reports through plm and m_rptOutput and returns false.
 */
using System;
using System.Collections.Generic;

using NorleNo.Device.FitLib.Tools;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    internal partial class CyP3Placer
    {
        /* ------------------------------------------------------------ *
         *  P A R T I T I O N      I N T R                              *
         * ------------------------------------------------------------ */
        
        private bool PartitionInts()
        {
            // Working list of every intr block still to place. It shrinks as blocks are placed, so
            // the loop below ends either empty or at the first unplaceable block.
            CyLinkedList<CyHGraphNode<CyP3PlcBlock, CySignal>> plcIntrs = new CyLinkedList<CyHGraphNode<CyP3PlcBlock, CySignal>>();
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> node in m_plcGraph.Nodes.NonNull)
                if (node.Data.IsIntr)
                {
                    plcIntrs.AddLast(node);
                    if (node.Data.AsIntr.Intr.IsFixed)
                    {
                        // The `as` cast gives a null Location if the cell's location is not a
                        // CyPkIntrBoxLocation. This copy happens before packing, so the fixed
                        // index read below comes from the block, not the cell.
                        node.Data.Location = node.Data.AsIntr.Intr.Location as CyPkIntrBoxLocation;
                        SetFixedByFromCell(node.Data, node.Data.AsIntr.Intr);
                    }
                }

            // First-fit over m_intrHods in list order. The loop has no increment; it moves forward
            // only by stepping past a placed node, or it leaves by returning false.
            for (LinkedListNode<CyHGraphNode<CyP3PlcBlock, CySignal>> node = plcIntrs.First; node != null;)
            {
                // intr hod to add
                CyP3PlcIntrHod intrHod = null;
                // find the intr hod with space
                for (int i = 0; i < m_intrHods.Count; i++)
                {
                    // -1 means no requested index. For a fixed block, its location's IntrId is
                    // passed, so CanAdd judges the block against that index.
                    int startingIntrIdx = -1;
                    if (node.Value.Data.IsFixed)
                        startingIntrIdx = node.Value.Data.AsIntr.Location.IntrId;
                    if (m_intrHods[i].CanAdd(node.Value, startingIntrIdx))
                    {
                        intrHod = m_intrHods[i];
                        break;
                    }
                }
                // if found, do it, otherwise failure
                if (intrHod != null)
                {
                    // Fixed blocks are added at their own IntrId, while free blocks let the hod
                    // choose the slot.
                    if (node.Value.Data.IsFixed)
                        intrHod.Add(node.Value, node.Value.Data.AsIntr.Location.IntrId);
                    else
                        intrHod.Add(node.Value);
                    // Next is read before Remove, because a node taken out of a LinkedList no
                    // longer links to its neighbours.
                    LinkedListNode<CyHGraphNode<CyP3PlcBlock, CySignal>> tmpNode = node;
                    node = node.Next;
                    plcIntrs.Remove(tmpNode);
                }
                else
                {
                    // No hod accepts this intr. The pass stops at the first failure and leaves
                    // earlier placements in their hods. It prints the cell and the current hod
                    // contents and flushes the report before returning.
                    CyApp app = CyApp.GetCurrentApp();
                    plm.IntrCellPlacementFailed(CyFitter.DsFitMsgMgr, app.ExecutableName);
                    m_rptOutput.WriteLine("Failed to pack the following intr cell:");
                    CyPrintStyle printStyle = new CyPrintStyle();
                    printStyle.IncrIndent();
                    node.Value.Data.AsIntr.Intr.PrintUser(m_rptOutput, printStyle);
                    printStyle.DecrIndent();
                    m_rptOutput.WriteLine("Existing intr hod contents:");
                    DumpPlacement(printStyle, false, false, true, false);
                    m_rptOutput.Flush();
                    return false;
                }
            }

            return true;
        }


        /* ------------------------------------------------------------ *
         *  P A R T I T I O N      D R Q                                *
         * ------------------------------------------------------------ */

        private bool PartitionDrqs()
        {
            // Same scheme as the intr pass, applied to drq blocks with their DrqId and m_drqHods.
            CyLinkedList<CyHGraphNode<CyP3PlcBlock, CySignal>> plcDrqs = new CyLinkedList<CyHGraphNode<CyP3PlcBlock, CySignal>>();
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> node in m_plcGraph.Nodes.NonNull)
                if (node.Data.IsDrq)
                {
                    plcDrqs.AddLast(node);
                    if (node.Data.AsDrq.Drq.IsFixed)
                    {
                        node.Data.Location = node.Data.AsDrq.Drq.Location as CyPkDrqBoxLocation;
                        SetFixedByFromCell(node.Data, node.Data.AsDrq.Drq);
                    }
                }

            // First-fit over m_drqHods in list order. A placed node is removed after the pointer
            // steps to Next, and a block that fits nowhere ends the pass.
            for (LinkedListNode<CyHGraphNode<CyP3PlcBlock, CySignal>> node = plcDrqs.First; node != null; )
            {
                // drq hod to add
                CyP3PlcDrqHod drqHod = null;

                // find the drq hod with space
                for (int i = 0; i < m_drqHods.Count; ++i)
                {
                    int startingDrqIdx = -1;
                    if (node.Value.Data.IsFixed)
                        startingDrqIdx = node.Value.Data.AsDrq.Location.DrqId;
                    if (m_drqHods[i].CanAdd(node.Value, startingDrqIdx))
                    {
                        drqHod = m_drqHods[i];
                        break;
                    }
                }
                // if found, do it, otherwise failure
                if (drqHod != null)
                {
                    if (node.Value.Data.IsFixed)
                        drqHod.Add(node.Value, node.Value.Data.AsDrq.Location.DrqId);
                    else
                        drqHod.Add(node.Value);
                    LinkedListNode<CyHGraphNode<CyP3PlcBlock, CySignal>> tmpNode = node;
                    node = node.Next;
                    plcDrqs.Remove(tmpNode);
                }
                else
                {
                    // Failure path for a drq that no hod accepts. It prints the cell and the hod
                    // contents and flushes the report.
                    CyApp app = CyApp.GetCurrentApp();
                    plm.DrqCellPlacementFailed(CyFitter.DsFitMsgMgr, app.ExecutableName);
                    m_rptOutput.WriteLine("Failed to pack the following drq cell:");
                    CyPrintStyle printStyle = new CyPrintStyle();
                    printStyle.IncrIndent();
                    node.Value.Data.AsDrq.Drq.PrintUser(m_rptOutput, printStyle);
                    printStyle.DecrIndent();
                    m_rptOutput.WriteLine("Existing drq hod contents:");
                    DumpPlacement(printStyle, false, false, true, false);
                    m_rptOutput.Flush();
                    return false;
                }
            }

            return true;
        }

        /* ------------------------------------------------------------ *
         *  P A R T I T I O N      I O                                  *
         * ------------------------------------------------------------ */

        private bool PartitionIOs()
        {
            // These hold either the stored m_ioPortsByDSI and m_ioPortsByPort orders, or rebuilt
            // copies with the ports holding fixed IOs moved to the front.
            CyVector<CyPkPlcIOPort> ioPortsByDSI;
            CyVector<CyPkPlcIOPort> ioPortsByPortAbsolute;

            // Every port named by a fixed IO's location is recorded here, even one whose CanAdd
            // then refuses it; in that case the pass returns false anyway.
            CySet<CyPkPlcIOPort> ioPortsWithFixedPlacement = new CySet<CyPkPlcIOPort>();
            CyLinkedList<CyHGraphNode<CyP3PlcBlock, CySignal>> plcIOs = new CyLinkedList<CyHGraphNode<CyP3PlcBlock, CySignal>>();
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> node in m_plcGraph.Nodes.NonNull)
                if (node.Data.IsIO)
                {
                    plcIOs.AddLast(node);

                    CyP3PlcIO io = node.Data.AsIO;
                    if (io.IO.IsFixed)
                    {
                        io.Location = io.IO.Location as CyPkIOBoxLocation;
                        SetFixedByFromCell(io, io.IO);
                    }
                }

            // If FixIfCarried reports failure, the pass ends before any IO is added to a port.
            if (!FixIfCarried(plcIOs))
                return false;

            // before trying to place freely, take care of the fixed ios
            for (LinkedListNode<CyHGraphNode<CyP3PlcBlock, CySignal>> node = plcIOs.First; node != null; )
            {
                CyP3PlcBlock block = node.Value.Data;
                if (block.IsFixed)
                {
                    // A fixed block's location selects the port by PortId through m_ioPortsByPort
                    // and the pin by IoId.
                    CyPkIOBoxLocation location = (CyPkIOBoxLocation)block.Location;
                    CyPkPlcIOPort port = m_ioPortsByPort[location.PortId];
                    ioPortsWithFixedPlacement.Add(port);
                    if (port.CanAdd(node.Value, true, location.IoId))
                    {
                        port.Add(node.Value, location.IoId);
                        LinkedListNode<CyHGraphNode<CyP3PlcBlock, CySignal>> tmpNode = node;
                        // The purge runs before node.Next is read. Bundle members it removes from
                        // plcIOs are therefore never visited by this loop.
                        PurgeIOBundle(tmpNode.Value.Data.AsIO, plcIOs);
                        node = node.Next;
                        plcIOs.Remove(tmpNode);
                    }
                    else
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        plm.FixedPlacementFail(CyFitter.DsFitMsgMgr, app.ExecutableName);
                        m_rptOutput.Write("Fixed location constrains could not be satisfied ");
                        m_rptOutput.WriteLine("during IO placement.");
                        CyP3PlcIO io = node.Value.Data.AsIO;
                        // The extra hint applies only to a pin that is not the first of its
                        // bundle, inside a logical port with a contiguous layout.
                        if ((io.PrevInBundle != null) && io.InLogicalPort && io.ContiguousLayout)
                        {
                            m_rptOutput.Write("Fixed location constrains can only be applied to the ");
                            m_rptOutput.WriteLine("first pin of a logical port when it has a contiguous layout.");
                        }
                        m_rptOutput.Write("Constraint failure occurred when trying to place the ");
                        m_rptOutput.WriteLine("following cell at location " + block.Location.ToString());
                        CyPrintStyle printStyle = new CyPrintStyle();
                        printStyle.IncrIndent();
                        block.PrintUser(m_rptOutput, printStyle);
                        printStyle.DecrIndent();
                        m_rptOutput.WriteLine();
                        m_rptOutput.WriteLine("=== Existing contents ===");
                        // This path ends without flushing m_rptOutput, unlike the intr and drq
                        // failures.
                        DumpPlacement(printStyle, false, true, false, false);
                        return false;
                    }
                }
                else
                    node = node.Next;
            }

            /* if we have fixed placements, we have to modify the capacity of each port, we'll need new port orders */
            if (ioPortsWithFixedPlacement.Count > 0)
            {
                // Ports with fixed IOs are ordered by their pair, built from EmptySlots first, and
                // then all other ports follow in their stored order. For example, with stored
                // order P0,P1,P2 and a fixed IO only in P2, the index order becomes P2,P0,P1.
                CyVector<CySortedPair<int, CyPkPlcIOPort>> temp = new CyVector<CySortedPair<int, CyPkPlcIOPort>>();
                foreach (CyPkPlcIOPort port in ioPortsWithFixedPlacement)
                    temp.Add(new CySortedPair<int, CyPkPlcIOPort>(port.EmptySlots, port));
                temp.Sort();
                ioPortsByDSI = new CyVector<CyPkPlcIOPort>();
                ioPortsByPortAbsolute = new CyVector<CyPkPlcIOPort>();
                for (int i = 0; i < temp.Count; i++)
                {
                    ioPortsByDSI.Add(temp[i].Second);
                    ioPortsByPortAbsolute.Add(temp[i].Second);
                }
                foreach (CyPkPlcIOPort port in m_ioPortsByDSI)
                    if (!ioPortsByDSI.Contains(port))
                        ioPortsByDSI.Add(port);
                foreach (CyPkPlcIOPort port in m_ioPortsByPort)
                    if (!ioPortsByPortAbsolute.Contains(port))
                        ioPortsByPortAbsolute.Add(port);
            }
            else  /* we're done */
            {
                ioPortsByDSI = m_ioPortsByDSI;
                ioPortsByPortAbsolute = m_ioPortsByPort;
            }

            /* With only more information, we could use pairing heaps for priority queues, but we still need to handle
             * cases with different capability levels which makes the distinct priority queues more efficient */
            CyDictionary<ulong, CyVector<CySortedPair<int, LinkedListNode<CyHGraphNode<CyP3PlcBlock, CySignal>>>>> bucketedIOs = new CyDictionary<ulong, CyVector<CySortedPair<int, LinkedListNode<CyHGraphNode<CyP3PlcBlock, CySignal>>>>>();
            // One bucket entry is made per bundle head, or per IO whose cell has TreatAsPin set.
            // The key is the largest RequiredCapabilities over the bundle, and the entry pairs the
            // bundle size with the head node. For example, a three-pin bundle with capabilities 1,
            // 4 and 2 goes under key 4 with size 3.
            for (LinkedListNode<CyHGraphNode<CyP3PlcBlock, CySignal>> node = plcIOs.First; node != null; node = node.Next)
            {
                ulong ioMaxCapabilities = 0;
                int ioInBundle = 0;
                bool ioInLogicalPort = node.Value.Data.AsIO.IO.TreatAsPin;

                // Non-head bundle members are skipped, because their head's entry covers them and
                // purging the head removes them.
                if ((node.Value.Data.AsIO.PrevInBundle != null) && !ioInLogicalPort)
                    continue; // don't count in bundle pins for adding to buckets

                CyPkIOCell currentIO = node.Value.Data.AsIO.IO;
                while (currentIO != null)
                {
                    ioMaxCapabilities = Math.Max(ioMaxCapabilities, (ulong)currentIO.RequiredCapabilities);
                    ioInBundle++;

                    // A TreatAsPin IO is counted alone (size 1) and its NextInBundle chain is not
                    // followed.
                    if (ioInLogicalPort)
                        currentIO = null;
                    else
                        currentIO = currentIO.NextInBundle;
                }
                if (!bucketedIOs.ContainsKey(ioMaxCapabilities))
                    bucketedIOs.Add(ioMaxCapabilities, new CyVector<CySortedPair<int, LinkedListNode<CyHGraphNode<CyP3PlcBlock, CySignal>>>>());
                bucketedIOs[ioMaxCapabilities].Add(new CySortedPair<int, LinkedListNode<CyHGraphNode<CyP3PlcBlock, CySignal>>>(ioInBundle, node));
            }

            /* Now order the buckets by capabilities, highest first */
            CyVector<ulong> bucketCapabilitiesKeyList = new CyVector<ulong>(bucketedIOs.Keys);
            // Ascending sort, then reverse, gives the numerically largest capability key first;
            // keys 1, 4 and 2 are tried as 4, 2, 1.
            bucketCapabilitiesKeyList.Sort();
            bucketCapabilitiesKeyList.Reverse();

            /* Place starting with the most constrining bucket sets of io, least capable to most capapble */
            bool success = true;

            for (int i = 0; success && (i < bucketCapabilitiesKeyList.Count); i++)
            {
                bucketedIOs[bucketCapabilitiesKeyList[i]].Sort();
                bucketedIOs[bucketCapabilitiesKeyList[i]].Reverse(); /* largest bundle first */
                for (int j = 0; success && (j < bucketedIOs[bucketCapabilitiesKeyList[i]].Count); j++)
                {
                    // The first bundle that cannot be packed stops both loops. Whatever is still
                    // in plcIOs, whether tried or not, is reported below.
                    if (!PackIOBundle(bucketedIOs[bucketCapabilitiesKeyList[i]][j].Second, plcIOs, ioPortsByDSI, ioPortsByPortAbsolute))
                    {
                        success = false;
                        break;
                    }
                }
            }
            // Any IO left unplaced is reported as port capacity exceeded, with the leftover count
            // passed to plm.
            if (plcIOs.Count > 0)
            {
                CyApp app = CyApp.GetCurrentApp();
                plm.IOPortCapacityExceeded(CyFitter.DsFitMsgMgr, app.ExecutableName, plcIOs.Count);
                m_rptOutput.WriteLine("Failed to place the following IO cells:");
                CyPrintStyle printStyle = new CyPrintStyle();
                printStyle.IncrIndent();
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> node in plcIOs)
                {
                    CyP3PlcIO io = node.Data.AsIO;
                    io.PrintUser(m_rptOutput, printStyle);
                    m_rptOutput.WriteLine();
                }
                printStyle.DecrIndent();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Places one bundle head in the first port FindIOBundlePlacement offers. It then removes
        /// the head from blocks and, through PurgeIOBundle, the rest of its bundle. A failure
        /// outside a logical port writes nothing here and relies on PartitionIOs' final report of
        /// the leftover IOs.
        /// </summary>
        private bool PackIOBundle(LinkedListNode<CyHGraphNode<CyP3PlcBlock, CySignal>> ioBlock, CyLinkedList<CyHGraphNode<CyP3PlcBlock, CySignal>> blocks, CyVector<CyPkPlcIOPort> portsByDSI, CyVector<CyPkPlcIOPort> portsByIdx)
        {
            CyPkPlcIOPort startingPort;
            if (FindIOBundlePlacement(portsByDSI, portsByIdx, ioBlock.Value, out startingPort))
            {
                // The add uses no pin index, so the port chooses where the bundle starts.
                startingPort.Add(ioBlock.Value);
                blocks.Remove(ioBlock);
                PurgeIOBundle(ioBlock.Value.Data.AsIO, blocks);
            }
            else
            {
                CyApp app = CyApp.GetCurrentApp();
                if (ioBlock.Value.Data.AsIO.InLogicalPort)
                {
                    plm.LogicalPortPlacementFailed(CyFitter.DsFitMsgMgr, app.ExecutableName);
                    m_rptOutput.WriteLine("ERROR: Failed to place the following logical port:");
                    CyPrintStyle printStyle = new CyPrintStyle();
                    printStyle.IncrIndent();
                    ioBlock.Value.Data.AsIO.IO.LogicalPort.PrintUser(m_rptOutput, printStyle);
                    m_rptOutput.WriteLine();
                    printStyle.DecrIndent();
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// A TreatAsPin IO is left untouched. Otherwise the head and every member reached through
        /// NextInBundle are marked not partitionable. Only the members after the head are removed
        /// from blocks; both callers remove the head themselves.
        /// </summary>
        private static void PurgeIOBundle(CyP3PlcIO ioBundleStart, CyLinkedList<CyHGraphNode<CyP3PlcBlock, CySignal>> blocks)
        {
            if (ioBundleStart.IO.TreatAsPin)
                return;
            CyP3PlcIO next = ioBundleStart.NextInBundle;
            ioBundleStart.IsPartitionable = false;
            while (next != null)
            {
                next.IsPartitionable = false;
                blocks.Remove(next.WrapperNode);
                next = next.NextInBundle;
            }
        }

        /// <summary>
        /// Contiguous, spanning logical ports search the ports in index order; all other IOs use
        /// the DSI order. The first port whose CanAdd accepts the IO's WrapperNode is returned. If
        /// no port accepts it, startingPort is null and the method returns false.
        /// </summary>
        private bool FindIOBundlePlacement(CyVector<CyPkPlcIOPort> portsByDSI, CyVector<CyPkPlcIOPort> portsByIdx, CyHGraphNode<CyP3PlcBlock, CySignal> ioNode, out CyPkPlcIOPort startingPort)
        {
            CyP3PlcIO io = ioNode.Data.AsIO;
            CyVector<CyPkPlcIOPort> ports;
            if (io.InLogicalPort && io.ContiguousLayout && io.SpanningLayout)
                ports = portsByIdx;
            else
                ports = portsByDSI;
            foreach (CyPkPlcIOPort port in ports)
            {
                if (port.CanAdd(io.WrapperNode))
                {
                    startingPort = port;
                    return true;
                }
            }
            startingPort = null;
            return false;
        }
    }
}
