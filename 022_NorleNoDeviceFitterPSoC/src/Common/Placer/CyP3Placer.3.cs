/*
 * Checks placed interrupts for conflicts on shared DSI locations, writes placement results as a
 * pin constraint file, and commits placed cells to their chip boxes. RepartitionM0S8IRQ uses
 * IrqIsDrivenByFFB to find IRQs whose source has a direct index from a fixed-function block (FFB).
 * It uses FFBPortIsOnDSI to see whether such a source can also reach the DSI, and
 * ValidM0S8SharedIRQPair to accept or reject two IRQs landing on one DSI location. GeneratePcf and
 * CommitPlacement walk the same placer state (UDB grid, IO ports, interrupt and DRQ HoDs, FFB
 * HoDs) and read locations off the mapped chip. GeneratePcf writes cells whose IsFixed is set as
 * hard location commands and all others as hints.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    internal partial class CyP3Placer : ICyPinUsage
    {
        /// <summary>
        /// Returns false at once when an IRQ has no location. Every other conflict is reported and
        /// sets the result to false while the scan goes on, so one call can report several
        /// problems. compMap maps netlist components to their placed blocks and is used to find the
        /// block carrying an FFB source.
        /// </summary>
        private bool RepartitionM0S8IRQ(IDictionary<CyComp, CyP3PlcBlock> compMap)
        {
            // Cleared by any reported conflict and never set back to true.
            bool succeed = true;

            // Map every port-specific interrupt signal to the IO port that generates it.
            var irqToPortMap = new CyDictionary<CySignal, CyPkPlcIOPort>();
            // Only ports that generate a port-specific interrupt and have an interrupt signal are
            // keyed here; IrqIsDrivenByFFB uses this map to recognise IRQs whose source signal
            // comes from a port's PICU.
            foreach (CyPkPlcIOPort port in m_ioPortsByDSI)
            {
                if (port.GeneratesPortSpecificInterrupt && port.InterruptPort.Interrupt != null)
                {
                    irqToPortMap.Add(port.InterruptPort.Interrupt, port);
                }
            }

            // Check IRQs connected to fixed function blocks w/ PICU
            foreach (CyP3PlcIntrHod hod in m_intrHods.NonNull)
            {
                // Find all PICU IRQs driven by an FFB
                var directIRQs = new Dictionary<CyHGraphNode<CyP3PlcBlock, CySignal>, int>();   // Mapping from IRQ node to direct IRQ from PICU
                // Only IRQs for which IrqIsDrivenByFFB finds a direct index are recorded, so an
                // IRQ missing from directIRQs has no fixed direct index; null slots are skipped.
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> irq in hod.Ints)                  // For each IRQ on this HoD
                {
                    int directIRQ;
                    if (irq != null && IrqIsDrivenByFFB(irq, irqToPortMap, compMap, out directIRQ)) // If it hits an FFB on the PICU
                    {
                        directIRQs[irq] = directIRQ;                                            // Map IRQ node to direct PICU index
                    }
                }

                // If two IRQs share a DSI location, match their configuration
                var outputLocs = new Dictionary<CyDSILocation, CyHGraphNode<CyP3PlcBlock, CySignal>>(); // Mapping from location on DSI (and implicitly PICU) to IRQ node
                // An index loop is used because irqIdx, the slot's position in the HoD, is both
                // compared with the direct index and used to look up the DSI location.
                for (int irqIdx = 0; irqIdx < hod.Ints.Count; ++irqIdx)                                 // For each IRQ on this HoD
                {
                    CyHGraphNode<CyP3PlcBlock, CySignal> irq = hod.Ints[irqIdx];
                    if (irq != null)
                    {
                        // Every IRQ must have a location
                        if (irq.Data.Location == null)
                        {
                            // The rest of the check, including any remaining HoDs, is skipped and
                            // the caller gets false.
                            plm.LocationMissing(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, irq.Data.CarriedName());
                            return false;
                        }

                        // FFB output signals on DSI have to match as direct IRQ will arbitrarily choose one signal
                        CyPkInterruptCell plcIRQ = irq.Data.AsIntr.Intr;
                        bool keepDirectMatch = false;
                        int directIRQ;
                        if (directIRQs.TryGetValue(irq, out directIRQ))
                        {
                            // An FFB-driven IRQ placed exactly at its direct index, e.g. direct
                            // index 5 in slot 5, keeps the direct path and is left out of the DSI
                            // sharing check below; in slot 6 it must instead reach its interrupt
                            // through the DSI.
                            keepDirectMatch = directIRQ == irqIdx;

                            // Check for FFB output on PICU DSI
                            if (!keepDirectMatch && plcIRQ.Interrupt != null)
                            {
                                // The FFB source must have a DSI location; otherwise the mismatch
                                // is reported with the port, component and interrupt names and the
                                // check fails.
                                if (!FFBPortIsOnDSI(compMap, plcIRQ.Interrupt.Source))
                                {
                                    plm.FFBSignalNotOnDSI(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, plcIRQ.Interrupt.Source.PortDef.Name, plcIRQ.Interrupt.Source.Comp.Name, plcIRQ.Name);
                                    succeed = false;
                                }
                            }
                        }
                        // Non-FFB IRQs and FFB-driven IRQs away from their direct index both take
                        // part in the DSI sharing check.
                        if (!keepDirectMatch)
                        {
                            // DSI which is dominated by an FFB interrupt cannot be shared w/ another interrupt
                            CyDSILocation interruptLoc = ChipParams.LocationOnDSI("Interrupt", hod.Location.IntrHodId, "intr", irqIdx);
                            if (interruptLoc != null)
                            {
                                CyHGraphNode<CyP3PlcBlock, CySignal> possibleFFBIntNode;
                                if (outputLocs.TryGetValue(interruptLoc, out possibleFFBIntNode))
                                {
                                    // ok if not an FFB driven IRQ and if IRQ has valid M0 S8 pairing
                                    int possibleFFBIRQ = possibleFFBIntNode.Data.AsIntr.Location.IntrId;
                                    // The stored IRQ is identified by its own placed interrupt id,
                                    // while the current one is identified by its slot index
                                    // irqIdx.
                                    if (!ValidM0S8SharedIRQPair(irq, irqIdx, possibleFFBIntNode, possibleFFBIRQ, directIRQs))
                                    {
                                        succeed = false;
                                    }
                                }
                                else
                                {
                                    outputLocs[interruptLoc] = irq;
                                }
                            }
                        }
                    }
                }
            }

            return succeed;
        }

        /// <summary>
        /// Accepts two IRQs sharing one DSI location. If either one sits at the index recorded for
        /// it in ffbDirectIrqs, the pair passes. Otherwise both must be fed by the same interrupt
        /// signal with the same interrupt type. For example, two IRQs of equal type driven by one
        /// signal pass, while two distinct signals fail. A failing pair is reported with both names
        /// and locations.
        /// </summary>
        private static bool ValidM0S8SharedIRQPair(CyHGraphNode<CyP3PlcBlock, CySignal> irq0, int loc0, CyHGraphNode<CyP3PlcBlock, CySignal> irq1, int loc1, IDictionary<CyHGraphNode<CyP3PlcBlock, CySignal>, int> ffbDirectIrqs)
        {
            int idx0;
            int idx1;
            if ((ffbDirectIrqs.TryGetValue(irq0, out idx0) && idx0 == loc0) ||
                (ffbDirectIrqs.TryGetValue(irq1, out idx1) && idx1 == loc1))
            {
                // A pair involving a direct PICU IRQ is accepted
                return true;
            }

            bool ok = (irq0.Data.AsIntr.Intr.Interrupt == irq1.Data.AsIntr.Intr.Interrupt &&
                irq0.Data.AsIntr.Intr.IntType == irq1.Data.AsIntr.Intr.IntType);

            if (!ok)
            {
                plm.IntrSharedDsi(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, irq0.Data.AsIntr.Intr.Name, loc0.ToString(), irq1.Data.AsIntr.Intr.Name, loc1.ToString());
            }

            return ok;
        }

        /// <summary>
        /// Finds the direct interrupt index an IRQ's source gets from an FFB. directIrq stays -1
        /// and false is returned when the IRQ or its interrupt signal is null, when the source is
        /// neither a PICU port signal nor a non-DRQ FFB cell, when the FFB cell's mapped block is
        /// not an FFB block, or when ChipParams.LocateFFBinIRQ returns -1.
        /// </summary>
        private bool IrqIsDrivenByFFB(CyHGraphNode<CyP3PlcBlock, CySignal> irq, CyDictionary<CySignal, CyPkPlcIOPort> irqToPort, IDictionary<CyComp, CyP3PlcBlock> compMap, out int directIrq)
        {
            CyPort ffbPort = null;
            directIrq = -1;
            if (irq != null && irq.Data.AsIntr.Intr.Interrupt != null)
            {
                ffbPort = irq.Data.AsIntr.Intr.Interrupt.Source;
            }

            // Interrupt can be driven either directly by an IO or
            // by a logic signal which is routed to an FFB
            if (irq != null && ffbPort != null)
            {
                // Signals in irqToPort are port-specific interrupts, so the PICU is located by the
                // generating IO port's id rather than by a placed block.
                if (irqToPort.ContainsKey(ffbPort.Signal))
                {
                    // IRQ is driven by a logic signal on the DSI
                    String signalName = ffbPort.PortDef.Name;
                    directIrq = ChipParams.LocateFFBinIRQ(CyPkFFBLocation.FFBType.PICU, irqToPort[ffbPort.Signal].Location.PortId, signalName, ffbPort.Offset);
                }
                else if (ffbPort.Comp is CyPkFFBCell && !(ffbPort.Comp is CyPkDrqCell))
                {
                    // FFB created by VIM (prob doesn't need to exist).
                    CyPkPlcFFBlock resourceFFBlock = compMap[ffbPort.Comp] as CyPkPlcFFBlock;
                    // A component mapped to anything other than an FFB block leaves directIrq at
                    // -1.
                    if (resourceFFBlock != null)
                    {
                        CyP3PlcFFBlockHod ffbHod = m_ffBlocks[resourceFFBlock.Location.BlkType];
                        CyPkFFBLocation.FFBType ffbType = resourceFFBlock.Location.BlkType;
                        String signalName = ffbPort.PortDef.Name;
                        // The lookup uses the placed block type and id, so the result depends on
                        // where the placer put the FFB, together with the port name and offset.
                        directIrq = ChipParams.LocateFFBinIRQ(ffbType, resourceFFBlock.Location.BlkId, signalName, ffbPort.Offset);
                    }
                }
                if (directIrq != -1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reports whether a source port has a DSI location. For a non-DRQ FFB cell it looks on the
        /// placed block's HoD by block id and port name. For an IO's interrupt output it looks on
        /// the IO's port. Any other component, or a missing block, IO location or port, gives
        /// false.
        /// </summary>
        private bool FFBPortIsOnDSI(IDictionary<CyComp, CyP3PlcBlock> compMap, CyPort port)
        {
            CyDSILocation dsiLoc = null;
            if (port.Comp is CyPkFFBCell && !(port.Comp is CyPkDrqCell))
            {
                // FFB created by VIM (prob doesn't need to exist).
                CyPkPlcFFBlock block = compMap[port.Comp] as CyPkPlcFFBlock;
                if (block != null)
                {
                    CyP3PlcFFBlockHod hod = m_ffBlocks[block.Location.BlkType];
                    String name = port.PortDef.Name;
                    // Wide ports get the offset appended, e.g. name "out" with offset 3 becomes
                    // "out<3>", so each bit resolves to its own DSI location.
                    if (port.PortDef.IsWide)
                        name += ("<" + port.Offset + ">");

                    dsiLoc = hod.DSILocation(block.Location.BlkId, name);
                }
            }
            else if (port.Comp is CyPkLogicalPort && port.PortDef.Name == CyP3PlcIO.INTERRUPT_NAME)
            {
                // Search IOs for one outputting this port
                CyP3PlcIO io = compMap[port.Comp] as CyP3PlcIO;
                if (io != null && io.Location != null)
                {
                    // The IO's port is found by the IO's port id, and its interrupt output is
                    // looked up at index 0.
                    CyPkPlcIOPort plcPort = m_ioPortsByPort[io.Location.PortId];
                    if (plcPort != null)
                    {
                        dsiLoc = plcPort.DSILocation(0, CyP3PlcIO.INTERRUPT_NAME);
                    }
                }
            }

            return dsiLoc != null;
        }

        #region 4 - Pin Constraint File
        /// <summary>
        /// Writes the placement to filename, one command per placed cell, using the hint form for
        /// cells not marked fixed. Disabled resources go first, then each UDB's macrocells,
        /// datapath, status, sync and control cells. After those come IOs with their port interrupt
        /// cells, then IRQs, DRQs (CyP3Chip only), and last the FFBs. The using block disposes the
        /// writer even if a write throws.
        /// </summary>
        private void GeneratePcf(String filename)
        {
            using (TextWriter tw = new StreamWriter(filename))
            {
                CyPkSjPcf sjPcfGen = new CyPkSjPcf(m_mapped.DB, false);
                sjPcfGen.WriteDisabled(m_mapped.Chip, false, tw);

                // UDBs
                foreach (CyP3PlcUdb plcUDB in m_udbGrid.NonNull)
                {
                    var udb = m_mapped.Chip.GetUdbAt(plcUDB.Location.RowId, plcUDB.Location.ColId);

                    // LABs
                    for (int i = 0; i < plcUDB.Labs.Count; ++i)
                    {
                        var lab = plcUDB.Labs[i];
                        if (lab != null)
                        {
                            // Macrocells
                            CyP3PlcLab plcLab = lab.Data.AsLab;
                            var labBox = udb.GetLabAt(i);
                            // Each LAB is walked over macrocell slots 0 to 3, and empty slots are
                            // skipped.
                            for (int mcIdx = 0; mcIdx < 4; ++mcIdx)
                            {
                                CyP3PlcMC mc = plcLab.GetMacrocell(mcIdx);
                                if (mc != null)
                                {
                                    var pkMC = mc.MC;
                                    var labLoc = labBox.Location;
                                    var mcLoc = pkMC.Location;
                                    // A user-fixed macrocell keeps its own location; any other is
                                    // written at the LAB slot the placer chose, e.g. slot 2 of
                                    // this LAB. The command kind still follows IsFixed, so a cell
                                    // fixed without FixedByUser gets a hard constraint at the
                                    // placer's slot.
                                    if (!pkMC.FixedByUser)
                                    {
                                        // If not fixed by user, use placer's algorithm to fit MCs in LABs.
                                        mcLoc = new CyPkMacroCellLocation(labLoc, (byte)mcIdx);
                                    }

                                    sjPcfGen.WriteLocation(pkMC.IsFixed ? CySjPcfCommand.set_location : CySjPcfCommand.set_location_hint,
                                        tw, CyPkVh2Gen.EscapeIdentifier(pkMC.Name), pkMC.CompDef.Name,
                                        mcLoc, null, null, pkMC);
                                }
                            }

                        }
                    }

                    // Datapath
                    if (plcUDB.DP != null)
                    {
                        var dp = plcUDB.DP.Data.AsDP.DP;
                        sjPcfGen.WriteLocation(dp.IsFixed ? CySjPcfCommand.set_location : CySjPcfCommand.set_location_hint,
                            tw, CyPkVh2Gen.EscapeIdentifier(dp.Name), dp.CompDef.Name,
                            udb.Dp.Location, null, null, null);
                    }

                    // Status
                    if (plcUDB.Status != null)
                    {
                        CyP3PlcBlock statusBlock = plcUDB.Status.Data;
                        // A status block holds either a status-interrupt cell or a plain status
                        // cell; both are written at the UDB's status location.
                        CyPkCell stat = statusBlock.IsStatusI ? (CyPkCell)statusBlock.AsStatusI.SCI : (CyPkCell)statusBlock.AsStatus.SC;
                        sjPcfGen.WriteLocation(stat.IsFixed ? CySjPcfCommand.set_location : CySjPcfCommand.set_location_hint,
                            tw, CyPkVh2Gen.EscapeIdentifier(stat.Name), stat.CompDef.Name,
                            udb.Status.Location, null, null, null);
                    }

                    // Sync and Count7
                    foreach (var sync in plcUDB.Syncs.NonNull)
                    {
                        CyP3PlcSync plcSync = sync.Data.AsSync;
                        // The sync slot is offset by 10 to give the index within the UDB, e.g.
                        // slot 12 is written as sync 2.
                        CyPkSyncLocation loc = new CyPkSyncLocation(udb.Location, (byte)(plcSync.Location.SyncSlot - 10));
                        sjPcfGen.WriteLocation(plcSync.IsFixed ? CySjPcfCommand.set_location : CySjPcfCommand.set_location_hint,
                            tw, CyPkVh2Gen.EscapeIdentifier(plcSync.Cell.Name), plcSync.Cell.CompDef.Name,
                            loc);
                    }

                    // Control
                    if (plcUDB.Ctrl != null)
                    {
                        // The control slot holds either a Count7 cell or a control cell; both are
                        // written at the UDB's control location.
                        if (plcUDB.Ctrl.Data.AsCtrl.IsC7)
                        {
                            CyPkCount7Cell c7 = plcUDB.Ctrl.Data.AsCtrl.C7;
                            sjPcfGen.WriteLocation(c7.IsFixed ? CySjPcfCommand.set_location : CySjPcfCommand.set_location_hint,
                                tw, CyPkVh2Gen.EscapeIdentifier(c7.Name), c7.CompDef.Name,
                                udb.Control.Location);
                        }
                        else
                        {
                            var cc = plcUDB.Ctrl.Data.AsCtrl.CC;
                            sjPcfGen.WriteLocation(cc.IsFixed ? CySjPcfCommand.set_location : CySjPcfCommand.set_location_hint,
                                tw, CyPkVh2Gen.EscapeIdentifier(cc.Name), cc.CompDef.Name,
                                udb.Control.Location);
                        }
                    }
                }

                // IOs
                foreach (CyPkPlcIOPort plcPort in m_ioPortsByDSI)
                {
                    var port = m_mapped.Chip.GetPortAt(plcPort.Location.PortId);
                    // A port's interrupt cell is written only when the chip has a PICU block for
                    // this port id, and it is written at that block's location.
                    if (plcPort.GeneratesPortSpecificInterrupt)
                    {
                        var _icell = m_mapped.Chip.GetFFBAt(CyPkFFBLocation.FFBType.PICU, plcPort.Location.PortId);
                        if (_icell != null)
                        {
                            var plcIntCell = plcPort.InterruptPort;
                            sjPcfGen.WriteLocation(plcIntCell.IsFixed ? CySjPcfCommand.set_location : CySjPcfCommand.set_location_hint,
                                tw, CyPkVh2Gen.EscapeIdentifier(plcIntCell.Name), plcIntCell.CompDef.Name, _icell.Location);
                        }
                    }
                    foreach (var io in plcPort.IOs.Where(i => i != null))
                    {
                        CyP3PlcIO plcIO = io.Data.AsIO;
                        CyPkIOCell ioCell = plcIO.IO;
                        CyPkIOBox pkIO = port.GetIo(plcIO.Location.IoId);
                        // IO cells use set_io and set_io_hint rather than the set_location
                        // commands used elsewhere.
                        sjPcfGen.WriteLocation(ioCell.IsFixed ? CySjPcfCommand.set_io : CySjPcfCommand.set_io_hint,
                            tw, CyPkVh2Gen.EscapeIdentifier(ioCell.Name), ioCell.CompDef.Name, pkIO.Location);
                    }
                }

                // IRQs
                foreach (CyP3PlcIntrHod plcHod in m_intrHods)
                {
                    var hod = m_mapped.Chip.GetInterruptAt(plcHod.Location.IntrHodId);
                    foreach (var intr in plcHod.Ints.NonNull)
                    {
                        CyP3PlcIntr plcIntr = intr.Data.AsIntr;
                        CyPkInterruptCell cell = plcIntr.Intr;
                        var pkIRQ = hod.GetInterruptBox(plcIntr.Location.IntrId);

                        sjPcfGen.WriteLocation(cell.IsFixed ? CySjPcfCommand.set_location : CySjPcfCommand.set_location_hint,
                            tw, CyPkVh2Gen.EscapeIdentifier(cell.Name), cell.CompDef.Name,
                            pkIRQ.Location);
                    }
                }

                // DRQs
                if (m_mapped.Chip is CyP3Chip)
                {
                    // Reached only on a CyP3Chip; each placed DRQ is written at the box of its DRQ
                    // id on its HoD.
                    foreach (CyP3PlcDrqHod plcHod in m_drqHods)
                    {
                        var hod = m_mapped.Chip.GetDrqAt(plcHod.Location.DrqHodId);
                        foreach (var drq in plcHod.Drqs.NonNull)
                        {
                            CyP3PlcDrq plcdrq = drq.Data.AsDrq;
                            CyPkCell cell = plcdrq.Cell;
                            var pkdrq = hod.GetDrqBox(plcdrq.Location.DrqId);

                            sjPcfGen.WriteLocation(cell.IsFixed ? CySjPcfCommand.set_location : CySjPcfCommand.set_location_hint,
                                tw, CyPkVh2Gen.EscapeIdentifier(cell.Name), cell.CompDef.Name,
                                pkdrq.Location);
                        }
                    }
                }

                // Handle FFBs
                CyStaModel ffbSta = CyPkFactory.CreateStaModel(m_mapped.DB, new CyStaCondition(String.Empty), m_mapped.Chip.DeviceNode, TextWriter.Null, new CyConfigBits(), new CyStaFileCache());
                foreach (CyP3PlcFFBlockHod plcHod in m_ffBlocks.Values)
                {
                    if (plcHod != null)
                    {
                        foreach (var ff in plcHod.Blocks.NonNull)
                        {
                            CyPkPlcFFBlock blk = ff.Data.AsFFBlock;
                            var pkblk = m_mapped.Chip.GetFFBAt(plcHod.Location.BlkType, blk.Location.BlkId);
                            // Placed FFBs with no matching box on the chip get no constraint.
                            if (pkblk != null)
                            {
                                var cell = blk.Cell;
                                // ffbSta is built only to ask which component definitions are
                                // ignored; ignored FFB cells are not written, and if the factory
                                // returns null every placed FFB is written.
                                if (ffbSta == null || !ffbSta.IsIgnoredComp(cell.CompDef.Name))
                                {
                                    sjPcfGen.WriteLocation(cell.IsFixed ? CySjPcfCommand.set_location : CySjPcfCommand.set_location_hint,
                                        tw, CyPkVh2Gen.EscapeIdentifier(cell.Name), cell.CompDef.Name,
                                        pkblk.Location);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 3 - Commit Placement
        /// <summary>
        /// Moves the placer's results onto the mapped chip one category at a time. On a CyP3Chip it
        /// then hands unplaceable FFBs that have no digital signals to the chip's analog blocks.
        /// </summary>
        private void CommitPlacement()
        {
            CommitPlacement_UDB();
            CommitPlacement_IO();
            CommitPlacement_IRQ();
            CommitPlacement_DRQ();
            CommitPlacement_FFB();

            if (m_mapped.Chip is CyP3Chip)
            {
                // Move un-placeable FFBs with no Digital signals back to Analog space
                var digitalSignals = new CySet<CySignal>();
                // digitalSignals is reused for each block and cleared after each check, so the
                // count reflects one cell at a time; a cell whose GatherDigitalSignals leaves the
                // set empty is added to AnalogBlocks.
                foreach (var plcBlock in m_unplaceableFFBlocks.Blocks.NonNull)
                {
                    CyPkPlcFFBlock ffBlock = plcBlock.Data.AsFFBlock;
                    if (ffBlock != null)
                    {
                        ffBlock.Cell.GatherDigitalSignals(digitalSignals);
                        if (digitalSignals.Count == 0)
                        {
                            ((CyP3Chip)m_mapped.Chip).AnalogBlocks.Add(ffBlock.Cell);
                        }
                        digitalSignals.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Binds each placed FFB cell to its chip box by clearing Owner and setting Carrier to the
        /// box; blocks whose type and id have no box on the chip are left unchanged.
        /// </summary>
        private void CommitPlacement_FFB()
        {
            foreach (CyP3PlcFFBlockHod hod in m_ffBlocks.Values)
            {
                if (hod != null)
                {
                    foreach (var node in hod.Blocks.NonNull)
                    {
                        CyPkPlcFFBlock ffBlock = node.Data.AsFFBlock;
                        CyPkFixedFunctionBlockBox pkBlock = m_mapped.Chip.GetFFBAt(hod.Location.BlkType, ffBlock.Location.BlkId);
                        if (pkBlock != null)
                        {
                            var cell = ffBlock.Cell;
                            cell.Owner = null;
                            cell.Carrier = pkBlock;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Binds each placed DRQ cell to the box at its DRQ id on its HoD. It clears Owner first
        /// and copies the placer's fixed flag into IsCarriedLocked, so a fixed DRQ's box is marked
        /// locked.
        /// </summary>
        private void CommitPlacement_DRQ()
        {
            foreach (CyP3PlcDrqHod plcHod in m_drqHods)
            {
                var hod = m_mapped.Chip.GetDrqAt(plcHod.Location.DrqHodId);
                foreach (var node in plcHod.Drqs.NonNull)
                {
                    CyP3PlcDrq plcDrq = node.Data.AsDrq;
                    CyPkCell cell = plcDrq.Cell;
                    cell.Owner = null;
                    var drqBox = hod.GetDrqBox(plcDrq.Location.DrqId);
                    drqBox.IsCarriedLocked = plcDrq.IsFixed;
                    cell.Carrier = drqBox;
                }
            }
        }

        #endregion
    }
}
