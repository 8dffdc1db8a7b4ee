/*
 * Reorders the request slots of each DMA hod and the interrupt slots of each interrupt hod so that
 * blocks tied to a particular hardware line sit at that line's index. Both methods follow the same
 * pattern. They build an empty replacement vector the size of the hod's slot list, then run
 * ordered passes that move each node out of the old list into the new one. The final step copies
 * the new vector back into the hod. The order of the passes is the priority: fixed blocks first,
 * then signals with a dedicated slot, then blocks that can keep their current index, and last
 * anything left over.
 */
using System;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.Common.Placer;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    internal partial class CyP3Placer : ICyPinUsage
    {
        /// <summary>
        /// For every non-null DMA hod, the request nodes in Drqs are placed into newDrqs; a node's
        /// location is rewritten only when it moves to a different index.
        /// </summary>
        private void RepartitionDMA(CyDictionary<CyComp, CyP3PlcBlock> compMap)
        {
            foreach (var dmaHod in m_drqHods.NonNull)
            {
                // newDrqs is filled with nulls so that it can be indexed by slot number; a null
                // entry means the slot is still free.
                CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> newDrqs = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>(dmaHod.Drqs.Count);
                for (int i = 0; i < dmaHod.Drqs.Count; ++i) newDrqs.Add(null);

                // Assign all fixed blocks to their positions
                for (int i = 0; i < dmaHod.Drqs.Count; ++i)
                {
                    var node = dmaHod.Drqs[i];
                    // Fixed blocks go first so that no later pass can claim their slot.
                    if (node != null && node.Data.IsFixed)
                    {
                        // move to new location
                        dmaHod.Drqs[i] = null;
                        newDrqs[i] = node;
                    }
                }

                // Move DMA channels that came from FFB cells into their natural locations
                for (int i = 0; i < dmaHod.Drqs.Count; ++i)
                {
                    var node = dmaHod.Drqs[i];
                    CyPort p = null;
                    // A DRQ block whose request signal is driven by an FFB cell has a slot chosen
                    // by the chip's wiring rather than by the placer.
                    if (node != null && node.Data.AsDrq.Drq.Drq != null)
                    {
                        p = node.Data.AsDrq.Drq.Drq.Source;
                    }
                    if (node != null && p != null && p.Comp is CyPkFFBCell)
                    {
                        // compMap resolves the mapped component to its placed block, which gives
                        // the FFB type and instance id needed for the DSI lookup.
                        CyPkPlcFFBlock ffb = compMap[p.Comp] as CyPkPlcFFBlock;
                        if (ffb != null)
                        {
                            CyP3PlcFFBlockHod ffbHod = m_ffBlocks[ffb.Location.BlkType];
                            string name = p.PortDef.Name;
                            // A wide port is addressed by bit, so its name gets the port offset as
                            // a suffix, for example "<3>".
                            if (p.PortDef.IsWide) name += "<" + p.Offset + ">";
                            // LocateFFBinDMA returns -1 when the FFB's DSI output has no DMA
                            // request line; the node is then left for a later pass.
                            int idx = ChipParams.LocateFFBinDMA(ffbHod.DSILocation(ffb.Location.BlkId, name));
                            // If the dedicated slot is already taken by a fixed block or an
                            // earlier FFB node, this node stays in Drqs and is placed by a later
                            // pass.
                            if (idx != -1 && newDrqs[idx] == null)
                            {
                                dmaHod.Drqs[i] = null;
                                newDrqs[idx] = node;
                                node.Data.AsDrq.Location = new CyPkDrqBoxLocation(dmaHod.Location, (byte)idx);
                            }
                        }
                    }
                }

                // Distribute only peripheral NON-DSI driven DMA channels starting from channel 2. All peripheral DSI driven DMA channels reside in their own place.
                for (int i = 2; i < dmaHod.Drqs.Count; ++i)
                {
                    var node = dmaHod.Drqs[i];
                    // Slots 0 and 1 are skipped, so a non-fixed, non-FFB node sitting there is
                    // always moved by the last pass. A node at index 2 or above keeps its index
                    // only if no earlier pass filled that slot.
                    if (node != null && newDrqs[i] == null)
                    {
                        dmaHod.Drqs[i] = null;
                        newDrqs[i] = node;
                    }
                }

                // Distribute remaining DMA channels that came from non-FFB, non-DSI cells
                for (int i = 0; i < dmaHod.Drqs.Count; ++i)
                {
                    var node = dmaHod.Drqs[i];
                    if (node != null)
                    {
                        // Leftovers are packed from the highest free slot downward. For example,
                        // with 8 slots where 0 is fixed and 5 holds an FFB request, a node left at
                        // index 1 lands in slot 7.
                        for (int j = dmaHod.Drqs.Count - 1; j > -1; j--)
                        {
                            if (newDrqs[j] == null)
                            {
                                dmaHod.Drqs[i] = null;
                                newDrqs[j] = node;
                                node.Data.AsDrq.Location = new CyPkDrqBoxLocation(dmaHod.Location, (byte)j);
                                break;
                            }
                        }
                    }
                }
                
                // The hod's list is replaced wholesale, so any node not copied into newDrqs is no
                // longer in the hod.
                for (int i = 0; i < dmaHod.Drqs.Count; ++i)
                {
                    dmaHod.Drqs[i] = newDrqs[i];
                }
            }
        }

        private bool RepartitionIRQ(CyDictionary<CyComp, CyP3PlcBlock> compMap)
        {
            // The chip family decides the strategy; any chip other than M0S8 takes the P35 path.
            if (m_mapped.Chip is CyM0S8Chip)
            {
                return RepartitionM0S8IRQ(compMap);
            }
            else
            {
                return RepartitionP35IRQ(compMap);
            }
        }

        /// <summary>
        /// Interrupt counterpart of RepartitionDMA. It adds port-specific I/O interrupts and DMA
        /// controller interrupts as sources with dedicated slots, and it reports FFB interrupts
        /// that cannot reach the interrupt controller.
        /// </summary>
        private bool RepartitionP35IRQ(CyDictionary<CyComp, CyP3PlcBlock> compMap)
        {
            // Build PSI Sig -> PortDesc map
            CyDictionary<CySignal, CyPkPlcIOPort> k_PSISigs = new CyDictionary<CySignal, CyPkPlcIOPort>();

            foreach (CyPkPlcIOPort ioPort in m_ioPortsByDSI)
            {
                // Only ports that generate a port-specific interrupt and have a non-null interrupt
                // signal are mapped; the map is keyed by that signal.
                if (ioPort.GeneratesPortSpecificInterrupt && ioPort.InterruptPort.Interrupt != null)
                {
                    k_PSISigs.Add(ioPort.InterruptPort.Interrupt, ioPort);
                }
            }

            foreach (CyP3PlcIntrHod intrHod in m_intrHods.NonNull)
            {
                CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> newInts =
                    new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>(intrHod.Ints.Count);
                // Same null-initialised slot vector as in the DMA pass; a null entry marks a free
                // interrupt line.
                for (int i = 0; i < intrHod.Ints.Count; ++i) newInts.Add(null);

                // Assign all fixed blocks to their positions
                for (int i = 0; i < intrHod.Ints.Count; ++i)
                {
                    var node = intrHod.Ints[i];
                    if (node != null && node.Data.IsFixed)
                    {
                        // move to new location
                        intrHod.Ints[i] = null;
                        newInts[i] = node;
                    }
                }

                // Move interrupts that came from PSI into their natural locations
                for (int i = 0; i < intrHod.Ints.Count; ++i)
                {
                    var node = intrHod.Ints[i];
                    CyPort p = null;
                    if (node != null && node.Data.AsIntr.Intr.Interrupt != null)
                    {
                        p = node.Data.AsIntr.Intr.Interrupt.Source;
                    }
                    if (node != null && p != null)
                    {
                        int idx = -1;
                        // A port-specific I/O interrupt is matched first and located as a PICU
                        // block by the owning port's id, name and offset. Other FFB sources are
                        // located by block type and id, and DRQ cells are left to the next pass.
                        if (k_PSISigs.ContainsKey(p.Signal))
                        {
                            string name = p.PortDef.Name;
                            idx = ChipParams.LocateFFBinIRQ(CyPkFFBLocation.FFBType.PICU, k_PSISigs[p.Signal].Location.PortId, name, p.Offset);
                        }
                        else if (p.Comp is CyPkFFBCell && !(p.Comp is CyPkDrqCell))
                        {
                            CyPkPlcFFBlock ffb = compMap[p.Comp] as CyPkPlcFFBlock;
                            if (ffb != null)
                            {
                                CyP3PlcFFBlockHod ffbHod = m_ffBlocks[ffb.Location.BlkType];
                                string name = p.PortDef.Name;
                                idx = ChipParams.LocateFFBinIRQ(ffb.Location.BlkType, ffb.Location.BlkId, name, p.Offset);
                            }
                        }
                        // -1 or an already-occupied slot leaves the node in Ints for the later
                        // passes.
                        if (idx != -1 && newInts[idx] == null)
                        {
                            intrHod.Ints[i] = null;
                            newInts[idx] = node;
                            node.Data.AsIntr.Location = new CyPkIntrBoxLocation(intrHod.Location, (byte)idx);
                        }
                    }
                }

                // Move interrupts that came from DMAC DSIs into their natural locations
                for (int i = 0; i < intrHod.Ints.Count; ++i)
                {
                    var node = intrHod.Ints[i];
                    CyPort p = null;
                    if (node != null && node.Data.AsIntr.Intr.Interrupt != null)
                    {
                        p = node.Data.AsIntr.Intr.Interrupt.Source;
                    }
                    // Interrupts from DMA request cells map through their DRQ hod's DSI location
                    // to a fixed DMAC interrupt line.
                    if (node != null && p != null && p.Comp is CyPkDrqCell)
                    {
                        CyP3PlcDrq drqBlk = compMap[p.Comp] as CyP3PlcDrq;
                        if (drqBlk != null)
                        {
                            // DrqHodId selects the DMA hod that owns this request block, so that
                            // its DSI location can be looked up.
                            CyP3PlcDrqHod drqHod = m_drqHods[drqBlk.Location.DrqHodId];
                            string name = p.PortDef.Name;
                            if (p.PortDef.IsWide) name += "<" + p.Offset + ">";
                            int idx = ChipParams.LocateDMACinIRQ(drqHod.DSILocation(drqBlk.Location.DrqId, name));
                            if (idx != -1 && newInts[idx] == null)
                            {
                                intrHod.Ints[i] = null;
                                newInts[idx] = node;
                                node.Data.AsIntr.Location = new CyPkIntrBoxLocation(intrHod.Location, (byte)idx);
                            }
                        }
                    }
                }

                // Keep remaining interrupts whose current location is free, reporting FFB signals that are not on DSI
                for (int i = 0; i < intrHod.Ints.Count; ++i)
                {
                    var node = intrHod.Ints[i];
                    CyPort p = null;
                    // A node whose current index is still free keeps it. Its location is not
                    // rewritten because the index does not change.
                    if (node != null && newInts[i] == null)
                    {
                        if (node.Data.AsIntr.Intr.Interrupt != null)
                        {
                            p = node.Data.AsIntr.Intr.Interrupt.Source;
                        }
                        // need to see if this FFB is hooked to DSI
                        if (p != null && p.Comp is CyPkFFBCell && !(p.Comp is CyPkDrqCell) && !FFBPortIsOnDSI(compMap, p))
                        {
                            // An FFB source that is not routed through DSI cannot reach a free
                            // interrupt line. The problem is reported through the fit message
                            // manager, and the node is left out of newInts.
                            var app = CyApp.GetCurrentApp();
                            plm.FFBSignalNotOnDSI(CyFitter.DsFitMsgMgr, app.ExecutableName, p.PortDef.Name, (string)p.Comp.Name, (string)((CyComp)node.Data.AsIntr.Intr).Name);
                        }
                        else
                        {
                            newInts[i] = node;
                        }
                        // The node is cleared whether it was kept or reported, so the next pass
                        // only sees nodes whose slot was taken.
                        intrHod.Ints[i] = null;
                    }
                }

                // Place remaining interrupt blocks (e.g. PLD interrupts)
                for (int i = 0; i < intrHod.Ints.Count; ++i)
                {
                    var node = intrHod.Ints[i];
                    if (node != null)
                    {
                        CyPort p = null;
                        if (node.Data.AsIntr.Intr.Interrupt != null)
                        {
                            p = node.Data.AsIntr.Intr.Interrupt.Source;
                        }
                        // The same DSI check is repeated for nodes that lost their slot to an
                        // earlier pass.
                        if (p != null && p.Comp is CyPkFFBCell && !(p.Comp is CyPkDrqCell) && !FFBPortIsOnDSI(compMap, p))
                        {
                            // Error
                            var app = CyApp.GetCurrentApp();
                            plm.FFBSignalNotOnDSI(CyFitter.DsFitMsgMgr, app.ExecutableName, p.PortDef.Name, (string)p.Comp.Name,
                                                  (string)((CyComp)node.Data.AsIntr.Intr).Name);
                        }
                        else
                        {
                            // Unlike the DMA pass, leftover interrupts fill the lowest free slot
                            // first.
                            for (int j = 0; j < intrHod.Ints.Count; ++j)
                            {
                                if (newInts[j] == null)
                                {
                                    // move to new location
                                    newInts[j] = node;
                                    node.Data.AsIntr.Location = new CyPkIntrBoxLocation(intrHod.Location, (byte)j);
                                    break;
                                }
                            }
                        }
                        // The node is cleared even if no free slot was found, so only what reached
                        // newInts survives the copy below.
                        intrHod.Ints[i] = null;
                    }
                }
                for (int i = 0; i < intrHod.Ints.Count; ++i)
                {
                    intrHod.Ints[i] = newInts[i];
                }
            }
            // This path has no failure return; problems are reported only through the message
            // manager.
            return true;
        }
    }
}
