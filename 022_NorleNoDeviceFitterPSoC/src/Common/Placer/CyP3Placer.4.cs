/*
 * Builds the placer's working model of the chip, checks blocks that already sit on hardware, runs
 * the first partitioning pass, and writes the final placement back onto the mapped chip.
 * BuildPlacementGrid must run first. It fills the shared state that the other methods read:
 * m_udbGrid, the UDB carry-chain heads, the IO ports by logical and by DSI order, and the
 * interrupt, DRQ and fixed-function holders. FixIfCarried and DoInitialPartitioning then work on
 * placer blocks. The CommitPlacement_* methods go the other way, giving each chip cell its Owner
 * and Carrier from the placed locations. Defining CODE_ANALYSIS keeps the SuppressMessage
 * attributes below in the build, since that attribute is conditional on this symbol.
 */
#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.MxS40;
using NorleNo.Device.FitterPSoC.MxS40.Arch;
using NorleNo.Device.FitterPSoC.P35.Arch;
using System.IO;
using NorleNo.Common.Base.Xml;
using System.Diagnostics.CodeAnalysis;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    partial class CyP3Placer : ICyPinUsage
    {


        /// <summary>
        /// For each interrupt holder, finds the matching chip holder by IntrHodId. Each placed
        /// interrupt in it is then attached to the box at its IntrId, and the box's lock flag is
        /// copied from whether the placer held that interrupt fixed.
        /// </summary>
        void CommitPlacement_IRQ()
        {
            foreach (CyP3PlcIntrHod p3IntrHod in m_intrHods)
            {
                CyPkIntrHod intrHod = m_mapped.Chip.GetInterruptAt(p3IntrHod.Location.IntrHodId);
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> intrNode in p3IntrHod.Ints.NonNull)
                {
                    CyP3PlcIntr p3Intr = intrNode.Data.AsIntr;
                    CyPkInterruptCell intr = p3Intr.Intr;
                    intr.Owner = null;

                    CyPkIntrBox intrBox = intrHod.GetInterruptBox(p3Intr.Location.IntrId);
                    intrBox.IsCarriedLocked = p3Intr.IsFixed;
                    intr.Carrier = intrBox;
                }
            }
        }

        /// <summary>
        /// Walks the ports in DSI order and places each port's IO cells on the chip port with the
        /// same PortId.
        /// </summary>
        void CommitPlacement_IO()
        {

            foreach (CyPkPlcIOPort p3IOPort in m_ioPortsByDSI)
            {
                CyPkIOPort pkIOPort = m_mapped.Chip.GetPortAt(p3IOPort.Location.PortId);
                // A port that raises its own interrupt has its interrupt logical port carried by
                // the IDACHO fixed-function block at the same port id. If the chip has no such
                // block, the logical port is left as it was.
                if (p3IOPort.GeneratesPortSpecificInterrupt)
                {
                    CyPkFixedFunctionBlockBox idacho = m_mapped.Chip.GetFFBAt(CyPkFFBLocation.FFBType.IDACHO, p3IOPort.Location.PortId);
                    if (idacho != null)
                    {
                        CyPkLogicalPort lp = p3IOPort.InterruptPort;
                        lp.Owner = null;
                        lp.Carrier = idacho;
                    }
                }

                // Null entries are IO slots of the port that hold nothing; only occupied slots get
                // an IO box, chosen by the IO's IoId.
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> ioNode in p3IOPort.IOs.Where(i => i != null))
                {
                    CyP3PlcIO p3IO = ioNode.Data.AsIO;
                    CyPkIOCell io = p3IO.IO;
                    io.Owner = null;
                    CyPkIOBox box = pkIOPort.GetIo(p3IO.Location.IoId);
                    io.Carrier = box;
                }

            }


        }

        /// <summary>
        /// For every instantiated placer UDB, makes a new CyPkUdbBlock at the chip UDB's location
        /// and makes it the owner of that UDB's LAB macrocells, datapath, status, sync and control
        /// cells. Each of these is put on the UDB's matching resource.
        /// </summary>
        void CommitPlacement_UDB()
        {
            foreach (CyP3PlcUdb p3Udb in m_udbGrid.NonNull)
            {
                CyPkUdb pkUdb = m_mapped.Chip.GetUdbAt(p3Udb.Location.RowId, p3Udb.Location.ColId);
                CyPkUdbBlock pkUdbBlock = new CyPkUdbBlock(m_mapped, pkUdb.Location);
                // The same index selects both the placer LAB and the chip LAB box, so LAB n of the
                // placer maps to LAB n of the UDB.
                for (int laby = 0; laby < p3Udb.Labs.Count; laby++)
                {
                    if (p3Udb.Labs[laby] != null)
                    {
                        CyP3PlcLab p3Lab = p3Udb.Labs[laby].Data.AsLab;
                        CyPkLabBox pkLabBox = pkUdb.GetLabAt(laby);
                        CySignal resetSignal = null, clockSignal = null, presetSignal = null;
                        CyPolarity resetSignalPolarity = CyPolarity.Positive, clockSignalPolarity = CyPolarity.Positive, presetSignalPolarity = CyPolarity.Positive;
                        // The polarities passed to CyPkLabBlock come from these out parameters.
                        // The polarity that IsWire writes into its ref local below is not passed
                        // on.
                        CyEqn resetEqn = p3Lab.GetResetEqn(out resetSignalPolarity);
                        CyEqn clockEqn = p3Lab.GetClockEqn(out clockSignalPolarity);


                        bool clockIsExternal = p3Lab.ExtClkUsed;
                        CySignal clockEnableSig = p3Lab.ClkEnable;
                        CyPolarity clockEnablePolarity = p3Lab.ClkEnablePolarity;
                        CyEnableType enableMode = p3Lab.EnableMode;
                        if (resetEqn != null)
                        {
                            CyPolarity resetPolarity = CyPolarity.Positive;
                            resetSignal = resetEqn.IsWire(ref resetPolarity);
                        }
                        if (clockEqn != null)
                        {
                            CyPolarity clockPolarity = CyPolarity.Positive;
                            clockSignal = clockEqn.IsWire(ref clockPolarity);
                        }
                        CyEqn presetEqn = p3Lab.GetPresetEqn(out presetSignalPolarity);
                        if (presetEqn != null)
                        {
                            CyPolarity presetPolarity = CyPolarity.Positive;
                            presetSignal = presetEqn.IsWire(ref presetPolarity);
                        }
                        CyPkLabBlock pkLabBlock = new CyPkLabBlock(pkUdbBlock, pkLabBox, m_mapped, clockSignal, clockSignalPolarity, clockIsExternal, clockEnableSig, clockEnablePolarity, enableMode, resetSignal, resetSignalPolarity, presetSignal, presetSignalPolarity);
                        // Visits every macrocell slot of the LAB and skips empty ones.
                        for (int mcy = 0; mcy < CyPkChipParams.MacroCellsPerLab; mcy++)
                        {
                            CyP3PlcMC p3MC = p3Lab.GetMacrocell(mcy);
                            if (p3MC != null)
                            {
                                CyPkMacroCell pkMC = p3MC.MC;
                                pkMC.Owner = pkLabBlock;
                                CyPkLabLocation labLoc = pkLabBlock.Location;
                                // Macrocells that the user fixed keep their location. Any other
                                // macrocell is placed by slot index, so the one in slot 2 gets
                                // CyPkMacroCellLocation(labLoc, 2).
                                if (!pkMC.FixedByUser)
                                {
                                    pkMC.Location = new CyPkMacroCellLocation(labLoc, (byte)mcy);
                                }
                            }
                        }
                    }
                }


                if (p3Udb.DP != null)
                {
                    CyPkDatapathCell dp = p3Udb.DP.Data.AsDP.DP;
                    dp.Owner = pkUdbBlock;
                    dp.Carrier = pkUdb.Dp;
                    // A datapath that uses parallel input gets an extra status PI cell on the
                    // UDB's status resource. One that uses parallel output gets a control PO cell
                    // on the control resource.
                    if (dp.UsesParallelIn)
                    {
                        CyPkStatusPICell statusPI = CyPkStatusPICell.Create(dp);
                        statusPI.Owner = pkUdbBlock;
                        statusPI.Carrier = pkUdb.Status;
                    }
                    if (dp.UsesParallelOut)
                    {
                        CyPkControlPOCell controlPO = CyPkControlPOCell.Create(dp);
                        controlPO.Owner = pkUdbBlock;
                        controlPO.Carrier = pkUdb.Control;
                    }
                }

                if (p3Udb.Status != null)
                {
                    CyP3PlcBlock statusBlock = p3Udb.Status.Data;
                    // The status node holds either a StatusI block or a plain status block, so the
                    // cell is taken from whichever form it has.
                    CyPkCell statusCell = statusBlock.IsStatusI ? (CyPkCell)statusBlock.AsStatusI.SCI : statusBlock.AsStatus.SC;
                    statusCell.Owner = pkUdbBlock;
                    statusCell.Carrier = pkUdb.Status;
                }

                // At most one sync block is made per UDB, and only when the first sync is met; a
                // UDB with no syncs gets none.
                CyPkSyncBlock pkSyncBlock = null;
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> hnode in p3Udb.Syncs.NonNull)
                {
                    CyP3PlcBlock hub = hnode.Data;
                    CyP3PlcSync p3Sync = hub.AsSync;
                    if (pkSyncBlock == null)
                        pkSyncBlock = new CyPkSyncBlock(pkUdbBlock, pkUdb.Status, m_mapped);
                    // The sync slot is stored relative to SYNC_SLOT_0, so a sync at SYNC_SLOT_0 +
                    // 1 gets local index 1.
                    p3Sync.Cell.Location = new CyPkSyncLocation(pkUdb.Location, (byte)(p3Sync.Location.SyncSlot - CyP3PlcUdb.SYNC_SLOT_0));
                    p3Sync.Cell.Owner = pkSyncBlock;
                }

                if (p3Udb.Ctrl != null)
                {
                    bool isC7 = p3Udb.Ctrl.Data.AsCtrl.IsC7;
                    if (isC7)
                    {
                        CyPkCount7Cell count7 = p3Udb.Ctrl.Data.AsCtrl.C7;
                        count7.Owner = pkUdbBlock;
                        count7.Carrier = pkUdb.Control;

                        // A count7 with a routed enable or load also needs a status count7 cell,
                        // which goes on the UDB's status resource.
                        if (count7.HasRoutedEnable || count7.HasRoutedLoad)
                        {
                            CyPkStatusCount7Cell sCount7 = CyPkStatusCount7Cell.Create(count7);
                            sCount7.Owner = pkUdbBlock;
                            sCount7.Carrier = pkUdb.Status;
                        }
                    }
                    else
                    {
                        CyPkControlCell conControl = p3Udb.Ctrl.Data.AsCtrl.CC;
                        conControl.Owner = pkUdbBlock;
                        conControl.Carrier = pkUdb.Control;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a placer UDB at row r, column c of this chip and initialises it with the shared
        /// signal list.
        /// </summary>
        CyP3PlcUdb CreatePlcUdb(byte r, byte c)
        {
            CyPkLocation udbGridLoc = new CyPkUdbLocation(m_mapped.Chip.Location, r, c);

            CyP3PlcUdb plcUdb = new CyP3PlcUdb(udbGridLoc);
            plcUdb.Init(m_signals, null, null);
            return plcUdb;
        }

        void BuildPlacementGrid(CyPkPinModel pinModel)
        {
            m_udbGrid = new CyVector<CyP3PlcUdb>();
            // The grid holds every UDB position of the chop. Only (0,0), when allowed, and the
            // wound region below are filled; all other slots stay unset.
            m_udbGrid.SetSize(ChipParams.UDBRowsInChop * ChipParams.UDBColumnsInChop);

            if (ChipParams.IsSoftwareWoundedUdbAllowedForHiddenUse(0, 0))
            {
                // Unlike the wound loop, this writes index 0 directly without applying the chop
                // start column.
                m_udbGrid[0] = CreatePlcUdb(0, 0);
            }
            // Columns here are in DSI-grid terms, and the index below subtracts the chop start
            // again. Example: 4 columns in the chop, chop start 2, wound start column 0: row 1,
            // column 2 gives index 1*4 + 2 - 2 = 4. GetPlcUdb uses the same formula.
            int start = ChipParams.UDBWoundStartColumn + ChipParams.UdbDsiGridUdbChopStartColumn;
            // {{ Instantiate Plc Udb Objects for Chip/Pin Placement
            for (int udbRow = ChipParams.UDBWoundStartRow;
                udbRow < ChipParams.UDBRowsInWound + ChipParams.UDBWoundStartRow;
                udbRow++)
                for (int udbColumn = start;
                    udbColumn < start + ChipParams.UDBColumnsInWound; udbColumn++)
                {
                    int index = udbRow * ChipParams.UDBColumnsInChop + udbColumn - ChipParams.UdbDsiGridUdbChopStartColumn;
                    m_udbGrid[index] = CreatePlcUdb((byte)udbRow, (byte)(udbColumn));
                }

            // }}

            List<List<CyPair<int, int>>> udbCarryChains = ChipParams.UdbCarryChains;
            m_udbChainHeads = new CyVector<CySortedPair<int, CyP3PlcUdb>>();

            {//setup carry chains
                // Links the UDBs of each carry chain through NextInChain/PrevInChain and records
                // each chain's length and head. Every chain coordinate must name a UDB
                // instantiated above, since cur is dereferenced without a check.
                int ln = 0;
                CyP3PlcUdb head = null;
                for (int ichain = 0; ichain < udbCarryChains.Count; ichain++)
                {
                    CyP3PlcUdb cur = null, prev = null;
                    for (int ilab = 0; ilab < udbCarryChains[ichain].Count; ilab++)
                    {
                        cur = GetPlcUdb(udbCarryChains[ichain][ilab].First, udbCarryChains[ichain][ilab].Second);
                        if (prev != null)
                            prev.NextInChain = cur;
                        else
                        {
                            head = cur;

                            ln = 0;
                        }
                        cur.PrevInChain = prev;
                        ln++;
                        prev = cur;
                    }

                    m_udbChainHeads.Add(new CySortedPair<int, CyP3PlcUdb>(ln, head));
                }
                // Sorting and then reversing leaves the pairs in descending order, so index 0
                // holds the largest pair.
                m_udbChainHeads.Sort();
                m_udbChainHeads.Reverse();
            }

            // Head of the first chain after sorting, or null when the chip lists no carry chains.
            CyP3PlcUdb headHead = m_udbChainHeads.Count > 0 ? m_udbChainHeads[0].Second : null;

            // We want the indices on these arrays to follow the DSI ordering of the ports:
            // ports are sorted by their DSI side and column relative to the UDB columns.

            byte p = 1;
            // p picks which DSI side counts as the near side when ordering ports. It is 1, or 3
            // when the first chain's head sits above row 1.
            if (headHead != null && headHead.Location.RowId > 1)
                p = 3;

            m_ioPortsByDSI = new CyVector<CyPkPlcIOPort>();
            m_ioPortsByDSI.SetSize(ChipParams.NumPorts);
            m_ioPortsByPort = new CyVector<CyPkPlcIOPort>();
            m_ioPortsByPort.SetSize(ChipParams.NumPorts);
            m_pinUsage = new Dictionary<string, CyP3PlcIO>();
            // Holds one sort key per port, paired with the port, and is used to build the DSI
            // ordering.
            CyVector<CySortedPair<int, CyPkPlcIOPort>> xx = new CyVector<CySortedPair<int, CyPkPlcIOPort>>();
            xx.SetSize(ChipParams.NumPorts);


            for (int ip = 0; ip < ChipParams.NumPorts; ip++)
            {
                // The location carries both the logical index ip and the chip's real port id for
                // it.
                CyPkIOPortLocation v = new CyPkIOPortLocation(m_mapped.Chip.Location, ip, m_mapped.Chip.GetRealPortId(ip));
                CyPkPlcIOPort port = null;

                // The port subclass depends on the chip family; any other chip type stops the
                // build with NotSupportedException.
                if (m_mapped.Chip is CyP3Chip)
                {
                    port = new CyP3PlcIOPort(v, pinModel, m_mapped.Chip, this);
                }
                else if (m_mapped.Chip is CyMxS40SrssChip)
                {
                    port = new CyMxS40PlcIOPort(v, pinModel, m_mapped.Chip, this);
                }
                else if (m_mapped.Chip is CyM0S8Chip)
                {
                    port = new CyM0S8PlcIOPort(v, pinModel, m_mapped.Chip, this);
                }
                else
                {
                    throw new NotSupportedException(m_mapped.Chip.GetType().FullName + " not supported");
                }
                // m_ioPortsByPort keeps logical port order, while m_ioPortsByDSI below is
                // reordered.
                m_ioPortsByPort[ip] = port;
                port.Init(m_signals, null, null);
                byte side = port.DSISide(0, "in");
                byte col = port.DSIColumn(0, "in");

                // Ports on side p get key UDBColumnsInChop - col; others get UDBColumnsInChop +
                // col + 1. With 6 columns, a side-p port at column 2 gets 4 and an other-side port
                // at column 2 gets 9. Side-p ports therefore come first in falling column order,
                // then the rest in rising order. The key uses IO 0's "in" DSI position.
                int x0 = (side == p) ? ChipParams.UDBColumnsInChop - col : ChipParams.UDBColumnsInChop + col + 1;
                xx[ip] = new CySortedPair<int, CyPkPlcIOPort>(x0, port);

            }

            xx.Sort();


            for (int i = 0; i < ChipParams.NumPorts; i++)
                m_ioPortsByDSI[i] = xx[i].Second;



            // {{ Instantiate Plc Interrupt Objects
            m_intrHods = new CyVector<CyP3PlcIntrHod>();
            // One holder per chip interrupt entry; its index is stored as a byte in the location.
            m_intrHods.SetSize(m_mapped.Chip.Interrupts.Count);
            for (int ihod = 0; ihod < m_intrHods.Count; ihod++)
            {
                CyPkIntrHodLocation intrHodLoc = new CyPkIntrHodLocation(m_mapped.Chip.Location, (byte)ihod);
                this.m_intrHods[ihod] = new CyP3PlcIntrHod(intrHodLoc, ChipParams);

                m_intrHods[ihod].Init(m_signals, null, null);
            }
            // }}

            // {{ Instantiate Plc DRQ Objects
            m_drqHods = new CyVector<CyP3PlcDrqHod>();
            // One DRQ holder per chip DRQ entry, built the same way as the interrupt holders.
            m_drqHods.SetSize(m_mapped.Chip.DRQs.Count);
            for (int idrqHod = 0; idrqHod < m_drqHods.Count; idrqHod++)
            {
                CyPkDrqHodLocation drqHodLoc = new CyPkDrqHodLocation(m_mapped.Chip.Location, (byte)idrqHod);
                this.m_drqHods[idrqHod] = new CyP3PlcDrqHod(drqHodLoc, m_mapped.Chip);

                m_drqHods[idrqHod].Init(m_signals, null, null);
            }
            // }}

            // {{ Instantiate Plc FFB's Objects
            m_ffBlocks = new CyDictionary<CyPkFFBLocation.FFBType, CyP3PlcFFBlockHod>();
            // Every FFB type gets a dictionary entry. When the chip reports -1 as the max index,
            // the type has no blocks and its entry is null, so readers must check for null.
            foreach (CyPkFFBLocation.FFBType ffBlockType in System.Enum.GetValues(typeof(CyPkFFBLocation.FFBType)))
            {
                int maxIndex = m_mapped.Chip.GetMaxFFBIndex(ffBlockType);
                if (maxIndex != -1)
                {
                    CyPkFFBLocation ffBlockLoc = new CyPkFFBLocation(m_mapped.Chip.Location, ffBlockType, 0);
                    this.m_ffBlocks[ffBlockType] = new CyP3PlcFFBlockHod(ffBlockLoc, m_mapped.Chip);

                    m_ffBlocks[ffBlockType].Init(m_signals, null, null);
                }
                else
                {
                    m_ffBlocks[ffBlockType] = null;
                }
            }
            // }}


            m_unplaceableFFBlocks = new CyP3PlcUnplaceableFFBlockHod();

        }

        /// <summary>
        /// Maps a row and a column in DSI-grid terms to m_udbGrid with the same index formula that
        /// BuildPlacementGrid used to fill it.
        /// </summary>
        CyP3PlcUdb GetPlcUdb(int r, int c)
        {

            return m_udbGrid[r * ChipParams.UDBColumnsInChop + c - ChipParams.UdbDsiGridUdbChopStartColumn];
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        CyP3PlcIntrHod GetIntrHod(int hod)
        {
            return m_intrHods[hod];
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        CyP3PlcDrqHod GetDrqHod(int hod)
        {
            return m_drqHods[hod];
        }

        /// <summary>
        /// For each block whose chip cell already has a carrier, an unfixed block is moved to the
        /// carrier's location and its fixed-by data is taken from the cell. Returns false after
        /// reporting a message if a contiguous IO bundle cannot be laid out; any blocks handled
        /// before that point stay changed.
        /// </summary>
        bool FixIfCarried(CyLinkedList<CyHGraphNode<CyP3PlcBlock, CySignal>> blocks)
        {
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> hnode in blocks)
            {
                CyP3PlcBlock block = hnode.Data;
                CyPkCell cell = null;
                // Block kinds not matched here leave cell null and are skipped.
                if (block.IsDP)
                    cell = block.AsDP.DP;
                else if (block.IsStatus)
                    cell = block.AsStatus.IsStatusI ? (CyPkCell)block.AsStatusI.SCI : (CyPkCell)block.AsStatus.SC;
                else if (block.IsCtrl)
                    cell = block.AsCtrl.IsC7 ? (CyPkCell)block.AsCtrl.C7 : (CyPkCell)block.AsCtrl.CC;
                else if (block.IsIO)
                    cell = block.AsIO.IO;
                else if (block.IsFFBlock)
                    cell = block.AsFFBlock.Cell;

                if (cell != null && cell.Carrier != null)
                {
                    CyLocation cellIsCarriedAt = null;
                    if (block.IsDP)
                        cellIsCarriedAt = block.AsDP.DP.Carrier.Location;
                    else if (block.IsStatus)
                        cellIsCarriedAt = block.AsStatus.IsStatusI ? block.AsStatusI.SCI.Carrier.Location : block.AsStatus.SC.Carrier.Location;
                    else if (block.IsCtrl)
                        cellIsCarriedAt = block.AsCtrl.IsC7 ? block.AsCtrl.C7.Carrier.Location : block.AsCtrl.CC.Carrier.Location;
                    else if (block.IsIO)
                        cellIsCarriedAt = block.AsIO.IO.Carrier.Location;
                    else if (block.IsFFBlock)
                        cellIsCarriedAt = block.AsFFBlock.Cell.Carrier.Location;

                    if (!block.IsFixed)
                    {
                        block.Location = (CyPkLocation)cellIsCarriedAt;
                        SetFixedByFromCell(block, cell);
                    }
                    if (block.IsIO)
                    {
                        CyP3PlcIO io = block.AsIO;
                        if (io.ContiguousLayout)
                        {
                            // Walks back to the first member of the bundle, lowering the id once
                            // per step. An IO at IoId 5 with two predecessors starts the bundle at
                            // id 3, so its members take 3, 4, 5, 6 and so on in order.
                            CyP3PlcIO lowestIntraBundle = io;
                            byte lowestIntraBundleId = io.Location.IoId;
                            while ((lowestIntraBundle.PrevInBundle) != null)
                            {
                                lowestIntraBundle = lowestIntraBundle.PrevInBundle;
                                lowestIntraBundleId--;
                            }
                            for (; null != lowestIntraBundle; lowestIntraBundle = lowestIntraBundle.NextInBundle)
                            {
                                // The block itself was placed above, so only the other bundle
                                // members are moved.
                                if (lowestIntraBundleId != io.Location.IoId)
                                {
                                    CyPkIOBoxLocation newInterLocation = new CyPkIOBoxLocation(io.Location.ChipId, io.Location.PortId, io.Location.RealPortId, lowestIntraBundleId);

                                    // A member that is already fixed elsewhere cannot be moved to
                                    // keep the bundle contiguous, so a message is reported and the
                                    // whole method fails.
                                    if (lowestIntraBundle.IsFixed && !lowestIntraBundle.Location.Equals(newInterLocation))
                                    {
                                        CyApp ida = CyApp.GetCurrentApp();
                                        CyPkLogicalPort pkLogicalPort = lowestIntraBundle.LogicalPort;
                                        plm.FixedPortNotContiguous(CyFitter.DsFitMsgMgr, ida.ExecutableName, lowestIntraBundle.IO.Name, pkLogicalPort != null ? pkLogicalPort.Name : lowestIntraBundle.IO.Name);
                                        return false;
                                    }
                                    lowestIntraBundle.Location = newInterLocation;
                                    // Moved members take the anchor block's Fixed value.
                                    lowestIntraBundle.Fixed = block.Fixed;
                                }
                                lowestIntraBundleId++;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the UDB, IO, interrupt, DRQ and fixed-block partitioning steps in that order and
        /// stops at the first one that returns false.
        /// </summary>
        bool DoInitialPartitioning()
        {

            if (!PartitionUdbContents())
                return false;
            if (!PartitionIOs())
                return false;
            if (!PartitionInts())
                return false;
            if (!PartitionDrqs())
                return false;
            if (!PartitionFixedBlocks())
                return false;
            return true;
        }
    }
}
