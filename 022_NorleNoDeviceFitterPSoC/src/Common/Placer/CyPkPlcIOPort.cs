using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using System.Collections.Specialized;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    [DebuggerDisplay("Location={" + nameof(Location) + "}")]
    internal abstract class CyPkPlcIOPort : CyP3PlcBlock, ICyP3FMPartition<CyP3PlcBlock, CySignal>, CyP3PlcAnneal.ICyPlcAnnealGridComponent
    {
        #region Data

        /// <summary>
        /// Port's cell items.  The index corresponds to the slot ID and the valid range is
        /// 0 .. NumIoBoxesPerPort-1.
        /// </summary>
        public CyHGraphNode<CyP3PlcBlock, CySignal>[] IOs { get; private set; }

        /// <summary>
        /// Pad information for each slot.
        /// </summary>
        private readonly CyPad[] m_padInfo;

        /// <summary>
        /// Tracks which slot serves pins coming from UDB.
        /// </summary>
        private BitVector32 m_pinRouteable;

        /// <summary>
        /// The output enable signals used by this port, one per OE slot.
        /// </summary>
        private CySignal[] OEUsed { get; set; }

        /// <summary>
        /// A dictionary the stream signals and the number of times the signal is in part of an OE.
        /// </summary>
        private Dictionary<CySignal, int> OEUsage { get; set; }

        public CyPkLogicalPort InterruptPort { get; private set; }

        /// <summary>
        /// The chip with this port in it.
        /// </summary>
        private readonly CyPkChip m_chip;

        /// <summary>
        /// True if any pad of this port is an SIO pad.
        /// </summary>
        protected bool IsSIOPort { get; private set; }

        /// <summary>
        /// The port for this model object.
        /// </summary>
        private readonly CyPkIOPort m_port;

        /// <summary>
        /// A list of the VIO supply voltages, and the VIO value if specified.
        /// </summary>
        private readonly Dictionary<string, float> m_vioValues;

        /// <summary>
        /// Maps pin numbers to io cells.
        /// </summary>
        private readonly ICyPinUsage m_pinUsage;

        /// <summary>
        /// The "realized" port ID is an ASCII string; as opposed to the logical/file port ID that is ordinal.  So the
        /// first port maps to logical 0, but maps to ASCII Port0.
        /// </summary>
        protected string RealId { get; set; }

        #endregion

        #region Methods


        /// <summary>
        /// Tests if IO meets port-wide constraints, ignoring skipIO if set.
        /// </summary>
        protected abstract bool CheckPortWideSettings(CyP3PlcIO checkIO, CyP3PlcIO skipIO = null, bool report = false);

        /// <summary>
        /// Builds a port item.
        /// </summary>
        protected CyPkPlcIOPort(CyPkIOPortLocation loc, CyPkPinModel pinModel, CyPkChip chip, ICyPinUsage pinUsage)
            : base(loc, FixedBy.NONE)
        {
            m_chip = chip;
            IOs = new CyHGraphNode<CyP3PlcBlock, CySignal>[m_chip.DeviceNode.DeviceParams.NumIoBoxesPerPort];
            OEUsed = new CySignal[4];
            OEUsage = new Dictionary<CySignal, int>();

            m_vioValues = new Dictionary<string, float>();
            m_padInfo = new CyPad[m_chip.DeviceNode.DeviceParams.NumIoBoxesPerPort];
            m_pinUsage = pinUsage;
            var dMgr = ((CyPkDB)m_chip.DB).DWRMgr;
            CySystemModel dwrSys = dMgr.GetResourceModel<CySystemModel>(CyResourceType.ICYRESOURCEMODEL_TYPE_CYSYSTEMMODEL_CLASS);
            for (int i = 0; i < m_chip.DeviceNode.DeviceParams.NumIoBoxesPerPort; i++)
            {
                int logPort = chip.GetRealPortId(loc.PortId);
                RealId = logPort.ToString();
                // Every slot starts as DSI-routable; DSILocation clears a slot's bit when the
                // device has no DSI location for it.
                m_pinRouteable[1 << i] = true;
                m_padInfo[i] = pinModel.GetPadFromPackageOrFitter(logPort, i);
                if (m_padInfo[i] != null && m_padInfo[i].IsSIO)
                {
                    IsSIOPort = true;
                }

                // Determine what the pad's supply voltages are
                if (m_padInfo[i] != null)
                {
                    string iosupply = m_padInfo[i].IOSupply;
                    if (!m_vioValues.ContainsKey(iosupply))
                    {
                        string dcvoltage = dwrSys.PinSupplyVoltage(m_padInfo[i]);
                        if (dcvoltage != String.Empty)
                        {
                            // float.Parse uses the current culture, so the voltage string must
                            // match its number format.
                            m_vioValues[iosupply]=float.Parse(dcvoltage);                        
                        }
                        else
                        {
                            // A USB pad with no configured voltage is assumed to be 5V. Other pads
                            // with no configured voltage get no entry, and SlotCanSupport would
                            // throw on them.
                            if (m_padInfo[i].IsUSBIO)
                            {
                                // USB pads are assumed to be 5V
                                m_vioValues[iosupply] = 5;
                            }
                        }
                    }
                }
            }
            m_port = chip.GetPortAt(loc.PortId);
        }

        /// <summary>
        /// Calculates how the vtrip should be setup for this port, sans the IO sent to it as an argument.
        /// </summary>
        /// <param name="skipIO">IO to not include in the VTrip of this port</param>
        /// <returns></returns>
        protected CyPkIOCell.VTripSetting VTrip(CyP3PlcIO skipIO)
        {
            // The first cell whose VTrip differs from EITHER decides the port's setting. Cells are
            // taken in slot order, skipping skipIO, and EITHER stands when none differs.
            CyPkIOCell.VTripSetting result = CyPkIOCell.VTripSetting.EITHER;
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> i in IOs.Where(i => i != null))
            {
                if (i.Data.AsIO != skipIO && i.Data.AsIO.IO.VTrip != result)
                {
                    result = i.Data.AsIO.IO.VTrip;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Calculates how the hysteresis should be setup for this port, sans the IO sent to it as an argument.
        /// </summary>
        /// <param name="skipIO">IO to not include in the hyst of this port</param>
        /// <returns></returns>
        protected CyP3PlcIO.SioHysteresis SioHystSetting(CyP3PlcIO skipIO)
        {
            var result = CyP3PlcIO.SioHysteresis.NONE;
            // Hysteresis is only a port setting on SIO ports. Other ports always report NONE.
            if (IsSIOPort)
            {
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> i in IOs.Where(i => i != null))
                {
                    if (i.Data.AsIO != skipIO && i.Data.AsIO.SioHystSetting != result)
                    {
                        result = i.Data.AsIO.SioHystSetting;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Nothing to initialize for an I/O port.
        /// </summary>
        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms,
            CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
        }

        /// <summary>
        /// Answers question Does the this block represent an I/O port?
        /// </summary>
        public override bool IsIoPort
        {
            get { return true; }
        }

        public int EmptySlots
        {
            get { return IOs.Count(i => i == null); }
        }

        /// <summary>
        /// User print a myriad of interest but not be useful fields.
        /// </summary>
        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            CyPrintStyle.PrintIndent(dst, style);
            CyPkLogicalPort iPort = null;
            // Ports with no pads on the package are not printed at all.
            if (m_padInfo.All(i => i == null))
            {
                return;
            }
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> io in IOs.Where(i => i != null))
            {
                if (io.Data.AsIO.InInterruptPort)
                {
                    iPort = io.Data.AsIO.IO.LogicalPort;
                    break;
                }
            }

            if (iPort != null)
            {
                dst.WriteLine("Port {0} generates interrupt for logical port:", RealId);
                style.IncrIndent();
                iPort.PrintUser(dst, style);
                style.PrintIndent(dst);
                dst.WriteLine("and contains the following IO cells:");
                style.DecrIndent();
            }
            else
            {
                dst.WriteLine("Port {0} contains the following IO cells:", RealId);
            }
            for (int i = 0; i < IOs.Length; i++)
            {
                // Skip unused slots
                if (m_padInfo[i] == null)
                {
                    continue;
                }
                CyHGraphNode<CyP3PlcBlock, CySignal> io = IOs[i];
                if (io == null)
                {
                    continue;
                }

                CyPrintStyle.PrintIndent(dst, style);
                dst.WriteLine("[IoId={0}]: ", i);
                io.Data.AsIO.PrintUser(dst, style);
                dst.WriteLine();
            }
        }

        /// <summary>
        /// Gets the DSI side.
        /// </summary>
        public byte DSISide(int ioSlotId, string portDef)
        {
            CyDSILocation DSIloc = DSILocation(ioSlotId, portDef);

            // A missing DSI location is treated as the left side (1). The right side is 3.
            return DSIloc != null ? DSIloc.Side == CyDSILocation.DSISide.Right ? (byte)3 : (byte)1 : (byte)1;
        }

        /// <summary>
        /// Gets the DSI column.
        /// </summary>
        public byte DSIColumn(int ioSlotId, string portDef)
        {
            CyDSILocation DSIloc = DSILocation(ioSlotId, portDef);

            return DSIloc != null ? DSIloc.Column : (byte)0;
        }

        public bool SameDSISegment(int fromSlot, CyPkPlcIOPort dstPort, int toSlot)
        {
            if (IOs[fromSlot] == null)
            {
                return false;
            }
            CyP3PlcIO srcIo = IOs[fromSlot].Data.AsIO;
            // Check all defined pins for DSI compatibility
            // If an Io defines an input pin, its connection to DSI must be compatible
            if (srcIo.IO.Input != null)
            {
                if (DSISide(fromSlot, CyP3PlcIO.INPUT_NAME) != dstPort.DSISide(toSlot, CyP3PlcIO.INPUT_NAME))
                {
                    return false;
                }
                if (DSIColumn(fromSlot, CyP3PlcIO.INPUT_NAME) != dstPort.DSIColumn(toSlot, CyP3PlcIO.INPUT_NAME))
                {
                    return false;
                }
            }
            // If an Io defines an output pin, its connection to DSI must be compatible
            if (srcIo.IO.FB != null)
            {
                if (DSISide(fromSlot, CyP3PlcIO.OUTPUT_NAME) != dstPort.DSISide(toSlot, CyP3PlcIO.OUTPUT_NAME))
                {
                    return false;
                }
                if (DSIColumn(fromSlot, CyP3PlcIO.OUTPUT_NAME) != dstPort.DSIColumn(toSlot, CyP3PlcIO.OUTPUT_NAME))
                {
                    return false;
                }
            }
            srcIo.IO.GetOE(out bool found);
            return true;
        }

        /// <summary>
        /// Gets the DSI location.  null if undefined.
        /// </summary>
        public CyDSILocation DSILocation(int ioSlotId, string portDef)
        {           
            CyDSILocation DSIloc = null;

            // The bit shift limits slots to 0..31; BitVector32 has 32 bits.
            if (m_pinRouteable[1 << ioSlotId])
            {
                if (portDef == CyP3PlcIO.INTERRUPT_NAME)
                {
                    string DSIType = "PICU";
                    DSIloc = m_chip.DeviceNode.DeviceParams.LocationOnDSI(DSIType, Location.PortId, portDef);
                    // No interrupt dsi definition available
                    if (DSIloc == null)
                    {
                        // Mark the slot as unroutable, so later lookups return null without asking
                        // the device again.
                        m_pinRouteable[1 << ioSlotId] = false;
                    }
                }
                else
                {
                    string DSIType = "IO";
                    DSIloc = m_chip.DeviceNode.DeviceParams.LocationOnDSI(DSIType, Location.PortId, portDef, ioSlotId);
                    // No DSI definition available
                    if (DSIloc == null)
                    {
                        m_pinRouteable[1 << ioSlotId] = false;
                    }
                }
            }

            return DSIloc;
        }

        /// <summary>
        /// True if any IO cell in this port requires port aliasing (ABUF/TB, Comparator etc).
        /// </summary>
        private bool PortAliasRequired()
        {
            foreach (var io in IOs.Where(i => i != null))
            {
                if (io.Data.AsIO.PortAliasRequired)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True if the provided PlcIo is required port alias-compatible with this port.
        /// </summary>
        /// <param name="chk">The IO to check</param>
        private bool PortAliasGroupCompatible(CyP3PlcIO chk)
        {
            if ((chk != null) && chk.PortAliasRequired)
            {
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> iter in IOs.Where(i => i != null))
                {
                    if (iter.Data.AsIO.PortAliasRequired && !iter.Data.AsIO.PortAliasGroupCompatible(chk))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public bool GeneratesPortSpecificInterrupt { get { return InterruptPort != null; } }

        /// <summary>
        /// Returns a list of all pin numbers the IO at the slot occupies.
        /// </summary>
        private IList<string> GetPinNumbers(int slotId)
        {
            return m_chip.DeviceNode.PinPackage.GetPins(m_padInfo[slotId]).Select(p => p.Name).ToList();
        }

        private bool CheckPinUsage(CyP3PlcIO io, CyP3PlcIO ignoreIo, bool reportError, int slotId)
        {
            IList<string> pins = GetPinNumbers(slotId);
            foreach (var p in pins)
            {
                // Each pin may hold one IO. The IO itself and ignoreIo, the swap partner, are not
                // counted as conflicts.
                CyP3PlcIO up = m_pinUsage.GetInstanceAt(p);
                if ((up != null) && (up != io) && (up != ignoreIo))
                {
                    if (reportError)
                    {
                        CyPkIOBoxLocation loc = up.Location;
                        plm.PadsHaveSamePin(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName,
                            io.CarriedName(),
                            String.Format("P{0}[{1}]", Location.RealPortId, slotId),
                            up.CarriedName(), String.Format("P{0}[{1}]", loc.RealPortId, loc.IoId), p);
                    }
                    return false;
                }
            }
            return true;
        }

        public bool Contains(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            return IOs.Contains(cell);
        }

        public bool CanAdd(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            return CanAdd(cell, false, -1);
        }

        public bool CanAdd(CyHGraphNode<CyP3PlcBlock, CySignal> cell, bool report, int ioSlotId)
        {
            return CanAdd(cell.Data, report, ioSlotId);
        }

        /// <summary>
        /// ioSlotId is optional parameter allowing placement at a particular location.  Most uses should leave it at
        /// -1.
        /// </summary>
        public bool CanAdd(CyP3PlcBlock block, bool report, int ioSlotId)
        {
            // Only IO blocks can be placed in a port.
            if (!block.IsIO)
            {
                return false;
            }

            CyP3PlcIO io = block.AsIO;
            // report is always true here, so port-wide failures are reported even when the caller
            // passed report=false.
            if (!CheckPortWideSettings(io, null, true))
            {
                return false;
            }
            if (PortAliasRequired() && io.PortAliasRequired && !PortAliasGroupCompatible(io))
            {
                return false;
            }
            if (ioSlotId < 0)
            {
                bool foundEmpty = false;
                // This picks the first empty slot that is structurally able and has free pins.
                // foundEmpty decides between the two error messages.
                for (int i = 0; i < IOs.Length && ioSlotId < 0; i++)
                {
                    if (IOs[i] == null)
                    {
                        foundEmpty = true;
                    }
                    if ((IOs[i] == null) && SlotCanSupport(i, io) && CheckPinUsage(io, null, false, i))
                    {
                        ioSlotId = i;
                    }
                }
                if (ioSlotId < 0)
                {
                    if (report)
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        if (!foundEmpty)
                        {
                            plm.NoFreeLocationInPort(CyFitter.DsFitMsgMgr, app.ExecutableName, RealId,
                                io.IO.Name);
                        }
                        else
                        {
                            plm.PortCannotSupport(CyFitter.DsFitMsgMgr, app.ExecutableName, RealId, io.IO.Name);
                        }
                    }
                }
            }
            else
            {
                if (!SlotCanSupport(ioSlotId, io))
                {
                    if (report)
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        if (IOExists(ioSlotId))
                        {
                            plm.PortEntryCannotSupport(CyFitter.DsFitMsgMgr, app.ExecutableName, ioSlotId,
                                RealId, io.IO.Name);
                        }
                        else
                        {
                            plm.IONotOnDevice(CyFitter.DsFitMsgMgr, app.ExecutableName, ioSlotId, RealId);
                        }
                    }
                    ioSlotId = -1;
                }
                // With ioSlotId already -1, GetPinNumbers would index m_padInfo[-1] and throw.
                if (!CheckPinUsage(io, null, report, ioSlotId))
                {
                    ioSlotId = -1;
                }
            }
            if (ioSlotId < 0)
            {
                return false;
            }
            bool treatAsPin = io.TreatAsPin;
            // Non-pin cells that are not bundle heads are placed only through their head.
            if (io.PrevInBundle != null && !treatAsPin)
            {
                return false;
            }
            if (io.GeneratesInterrupt)
            {
                if (InterruptPort != null)
                {
                    if (report)
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        plm.PortAlreadyContainsIRQ(CyFitter.DsFitMsgMgr, app.ExecutableName,
                            RealId, io.IO.Name, InterruptPort.Name);
                    }
                    return false;
                }

                // Check that other port items aren't already generating port-specific interrupt
                if (io.InLogicalPort && io.LogicalPort.GeneratesPortSpecificInterrupt)
                {
                    foreach (var cIo in IOs.Where(i => i != null))
                    {
                        CyPkIOCell c = cIo.Data.AsIO.IO;
                        if (c.GeneratesInterrupt)
                        {
                            if (report)
                            {
                                CyApp app = CyApp.GetCurrentApp();
                                plm.PortAlreadyContainsIRQ(CyFitter.DsFitMsgMgr, app.ExecutableName,
                                    RealId, io.IO.Name, c.Name);
                            }
                            return false;
                        }
                    }
                }
            }
            CyPkIOBoxLocation ioLoc = io.Location;
            if ((io.IsFixed) && ioLoc.PortId != Location.PortId)
            {
                return false;
            }
            
            // OE check
            CyDictionary<CySignal, int> newOeUsed = GatherOE(io);

            if (newOeUsed.Count > 0)
            {
                int uOE = UniqueOE(newOeUsed, inSetOnly: false);
                // The port has 4 OE slots. The distinct signals already used plus the new ones
                // from this chain must fit. For example, 3 in use plus 2 new gives 5, which is
                // rejected.
                if (OEUsage.Count + uOE > 4)
                {
                    if (report)
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        plm.NoAvailableOE(CyFitter.DsFitMsgMgr, app.ExecutableName, RealId, io.IO.Name);
                    }
                    return false;
                }
            }

            // Check that there's room
            int numNeeded = 1;
            if (io.NextInBundle != null && !treatAsPin)
            {
                numNeeded = io.BundleSize;
            }

            // A bundle needs consecutive free slots that each support the matching chain cell, for
            // example a 3-cell bundle at slot 2 uses slots 2..4.
            int nextSlot = ioSlotId;
            CyP3PlcIO nextIo = io;
            while (numNeeded > 0)
            {
                if ((nextSlot >= IOs.Length) || (IOs[nextSlot] != null) || !SlotCanSupport(nextSlot, nextIo))
                {
                    if (report)
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        if (nextSlot >= IOs.Length)
                        {
                            plm.InsufficientRoomForLogicalPort(CyFitter.DsFitMsgMgr, app.ExecutableName, RealId, ioSlotId.ToString(),
                                nextIo.IO.LogicalPort.Name);
                        }
                        else if (!SlotCanSupport(nextSlot, nextIo))
                        {
                            plm.PortCannotSupport(CyFitter.DsFitMsgMgr, app.ExecutableName, RealId, nextIo.IO.Name);
                        }
                        else if (IOs[nextSlot] != null)
                        {
                            plm.PortEntryOccupied(CyFitter.DsFitMsgMgr, app.ExecutableName, ioSlotId, RealId,
                                IOs[nextSlot].Data.AsIO.IO.Name, nextIo.IO.Name);
                        }
                    }
                    return false;
                }
                if (!CheckPinUsage(nextIo, null, true, nextSlot))
                {
                    return false;
                }
                numNeeded--;
                nextSlot++;
                nextIo = nextIo.NextInBundle;
            }

            if (!CheckSIOPairing(io, this, ioSlotId))
            {
                if (report)
                {
                    plm.CannotPlaceWithSIO(CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName,
                        io.IO.Name, RealId);
                }
                return false;
            }
            // The last check is that the chosen slot is still empty.
            return ((ioSlotId >= 0) && (IOs[ioSlotId] == null));
        }

        public bool CanRemove(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            return CanRemove(cell.Data);
        }

        /// <summary>
        /// Determines if IO can be removed - there are a lot of reasons.
        /// </summary>
        private bool CanRemove(CyP3PlcBlock block)
        {
            if (!block.IsIO)
            {
                return false;
            }

            // separate terminal pad inputs must be kept together
            if (!block.IsPartitionable)
            {
                return false;
            }

            // treat-as-pin ios MUST be multiples
            // other ios cannot be long of next in bundle
            if (block.AsIO.PrevInBundle != null && !block.AsIO.TreatAsPin)
            {
                return false;
            }

            // user fixed
            return !block.IsFixed;
        }

        /// <summary>
        /// Given a location to swap with (by batch interchange) where is NOT a block, but rather a slot
        /// Is the swap condition satisfied?
        /// </summary>
        public bool CanSwap(int srcSlot, CyPkPlcIOPort destPort, int destSlot)
        {
            CyP3PlcIO srcIo = IOs[srcSlot] != null ? IOs[srcSlot].Data.AsIO : null;

            // Fixed cells and non-head bundle members cannot be moved on their own.
            if (srcIo != null && srcIo.IsFixed)
            {
                return false;
            }
            
            if (srcIo != null && srcIo.PrevInBundle != null && !srcIo.TreatAsPin)
            {
                return false;
            }
            int numNeeded = 1;
            if (srcIo != null && !srcIo.TreatAsPin)
            {
                numNeeded = srcIo.BundleSize;
            }
            
            int availableRoom = 0;
            // The bundle must fit inside the destination port.
            if (destSlot + numNeeded > destPort.IOs.Length)
            {
                return false;
            }
            // first, gather available room
            int endAt = destSlot + numNeeded - 1; // inclusive
            int i;
            // gather available room, or test destSlot as empty (covers the srcIO single move case)
            for (i = destSlot; i <= endAt && destPort.IOs[i] == null; i++)
            {
            }
            if (i > endAt)
            {
                i = destSlot; // Room available, so don't let destSlot move
            }
            // check that all the entries properly consume the free space
            if (destPort.IOs[i] != null)
            {
                if (destPort.IOs[i].Data.AsIO.PrevInBundle != null && !destPort.IOs[i].Data.AsIO.TreatAsPin)
                {
                    return false;
                }
                availableRoom = 1;
                if (!destPort.IOs[i].Data.AsIO.TreatAsPin)
                {
                    availableRoom = destPort.IOs[i].Data.AsIO.BundleSize;
                    if (i + availableRoom - 1 > endAt)
                    {
                        return false; // The item would overlap ends of where my room is
                    }
                }
                for (int k = i + availableRoom; k <= endAt; k++)
                {
                    if (destPort.IOs[k] != null)
                    {
                        return false; // The item IS NOT surrounded by empty space
                    }
                }
            }
            if (destPort.IOs[i] != null && destPort.IOs[i].Data.AsIO.IsFixed)
            {
                return false;
            }

            if (srcIo != null)
            {
                // Check port wide conditions
                CyP3PlcIO srcSkipIo = null;

                if (destPort.IOs[i] != null)
                {
                    srcSkipIo = destPort.IOs[i].Data.AsIO;
                }
                // The destination's port-wide settings are checked as if its current occupant were
                // already gone.
                if (!destPort.CheckPortWideSettings(srcIo, srcSkipIo))
                {
                    return false;
                }
            }
            else
            {
                // Check port wide conditions
                if (destPort.IOs[i] != null && !CheckPortWideSettings(destPort.IOs[i].Data.AsIO, srcIo))
                {
                    return false;
                }
            }

            // check port alias compatibility - check if src dst are alias compatible
            if (destPort.IOs[i] != null && destPort.IOs[i].Data.AsIO.PortAliasRequired)
            {
                int j;
                int endPortAlias = srcSlot + numNeeded - 1;
                for (j = 0; j < IOs.Length; j++)
                {
                    // j is not in this swap range
                    if (j >= srcSlot && j <= endPortAlias)
                    {
                        continue;
                    }

                    // if this IO exists
                    if (IOs[j] == null)
                    {
                        continue;
                    }

                    if (IOs[j].Data.AsIO.PortAliasRequired)
                    {
                        if (IOs[j].Data.AsIO.PortAliasGroupCompatible(destPort.IOs[i].Data.AsIO))
                        {
                            break;
                        }
                        return false;
                    }
                }
            }

            // check port alias compatibility - check if dst src are alias compatible
            if (srcIo != null && srcIo.PortAliasRequired)
            {
                int j;
                int endPortAlias = destSlot + numNeeded - 1;
                for (j = 0; j < destPort.IOs.Length; j++)
                {
                    // j is not in this swap range
                    if (j >= destSlot && j <= endPortAlias)
                    {
                        continue;
                    }

                    // if this IO does not exist
                    if (destPort.IOs[j] == null)
                    {
                        continue;
                    }

                    // check compatibility with IO not in the swap range
                    if (destPort.IOs[j].Data.AsIO.PortAliasRequired)
                    {
                        if (srcIo.PortAliasGroupCompatible(destPort.IOs[j].Data.AsIO))
                        {
                            break;
                        }
                        return false;
                    }
                }
            }

            // Check each free spot (at same seq. number) to see if it could accomodate one of the items from the other
            int sourceSlot = srcSlot;
            int testAt = destSlot;
            // Slot by slot, each side's cell must fit the other's slot structurally. Pin sharing
            // is checked with the swapped partner ignored.
            for (int k = 0; k < numNeeded; k++)
            {
                CyP3PlcIO destItem = null;
                CyP3PlcIO srcItem = null;
                if (destPort.IOs[testAt] != null)
                {
                    destItem = destPort.IOs[testAt].Data.AsIO;
                    // Would the item in the port fit at srcPos?
                    if (!SlotCanSupport(sourceSlot, destItem))
                    {
                        return false;
                    }
                }
                if (IOs[sourceSlot] != null)
                {
                    srcItem = IOs[sourceSlot].Data.AsIO;
                    // Would srcItem fit in this port at testAt?
                    if (!destPort.SlotCanSupport(testAt, srcItem))
                    {
                        return false;
                    }
                }

                if (!CheckPinUsage(destItem, srcItem, false, sourceSlot)
                    || !CheckPinUsage(srcItem, destItem, false, testAt))
                {
                    return false;
                }
                sourceSlot++;
                testAt++;
            }

            // Interrupt ownership is checked for both ports. When both sides carry a port-specific
            // interrupt they simply trade, so no check is needed.
            bool srcGeneratesIrq = srcIo != null && !srcIo.TreatAsPin && srcIo.InInterruptPort &&
                                   srcIo.LogicalPort.Interrupt != null;
            CyPkLogicalPort srcPortIrqGenerator = srcGeneratesIrq ? srcIo.LogicalPort : null;
            bool srcPortIrqFound = srcGeneratesIrq;
            for (int k = srcSlot; k < srcSlot + numNeeded && !srcPortIrqFound; k++)
            {
                srcPortIrqFound |= (IOs[k] != null) && IOs[k].Data.AsIO.GeneratesInterrupt;
            }

            bool dstGeneratesIrq = false;
            CyPkLogicalPort dstPortIrqGenerator = null;
            bool dstPortGeneratesOwnIrq = false;
            for (int k = i; k < i + availableRoom; k++)
            {
                var destIo = (destPort.IOs[k] != null) ? destPort.IOs[k].Data.AsIO : null;
                if (destIo != null)
                {
                    dstPortGeneratesOwnIrq |= (destIo.GeneratesInterrupt);
                    if (!destIo.TreatAsPin && destIo.InInterruptPort && destIo.LogicalPort.Interrupt != null)
                    {
                        dstGeneratesIrq = true;
                        dstPortIrqGenerator = destIo.LogicalPort;
                    }
                }
            }

            // Check port-specific interrupt - no check needed when both sides generate a port-specific interrupt
            if (!srcGeneratesIrq || !dstGeneratesIrq)
            {
                // Check interrupts in destination port
                if (srcPortIrqFound)
                {
                    // if destPort already generates a port-specific irq, and it isn't part of the entries we're swapping
                    if (destPort.InterruptPort != null && destPort.InterruptPort != dstPortIrqGenerator)
                    {
                        return false;
                    }
                    // Additionally, the dst port shouldn't have any other ios that generate another interrupt
                    if (srcGeneratesIrq)
                    {
                        for (int k = 0; k < destPort.IOs.Length; k++)
                        {
                            if (k >= i && k < i + availableRoom)
                            {
                                continue;
                            }
                            if (destPort.IOs[k] != null && destPort.IOs[k].Data.AsIO.GeneratesInterrupt)
                            {
                                return false;
                            }
                        }
                    }
                }
                // Now check the source port for interrupt conflict
                if (dstPortGeneratesOwnIrq)
                {
                    // if this port already generates a port-specific irq, and it isn't part of the entries we're swapping
                    if (InterruptPort != null && InterruptPort != srcPortIrqGenerator)
                    {
                        return false;
                    }
                    // Additionally, this port shouldn't have any other ios that generate another interrupt
                    if (dstGeneratesIrq)
                    {
                        for (int k = 0; k < IOs.Length; k++)
                        {
                            if (k >= srcSlot && k < srcSlot + numNeeded)
                            {
                                continue;
                            }

                            if (IOs[k] != null && IOs[k].Data.AsIO.GeneratesInterrupt)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            // OE check
            CyDictionary<CySignal, int> availableOe = GatherOE(srcIo);

            CyP3PlcIO destIo2 = null;
            if (destPort.IOs[i] != null)
            {
                destIo2 = destPort.IOs[i].Data.AsIO;
            }
            CyDictionary<CySignal, int> newOeUsed = GatherOE(destIo2);
            
            // Check if we can just swap destination in place and
            // do not need to do the more complex check (or don't need to check OE at all)
            
            bool dstCanSwapInPlace = false;

            // Identical OE signal sets mean the swap leaves both ports' OE counts unchanged.
            if (newOeUsed.Count == availableOe.Count)
            {
                int dstIndex = 0;
                foreach (CySignal sig in availableOe.Keys)
                {
                    if (!newOeUsed.ContainsKey(sig))
                    {
                        break;
                    }
                    dstIndex++;
                }
                if (dstIndex == availableOe.Count)
                {
                    dstCanSwapInPlace = true;
                }
            }

            if (!dstCanSwapInPlace)
            {
                if (availableOe.Count > 0)
                {
                    int uOE = destPort.UniqueOE(availableOe, inSetOnly: false);
                    int usOE = destPort.UniqueOE(newOeUsed, inSetOnly: true);
                    // The destination after the swap is its current distinct OEs, minus those that
                    // only the outgoing cells use, plus those the incoming set brings. The result
                    // must not exceed 4.
                    if (destPort.OEUsage.Count - usOE + uOE > 4)
                    {
                        return false;
                    }
                }

                if (newOeUsed.Count > 0)
                {
                    int uOE = UniqueOE(availableOe, inSetOnly: true);
                    int uUsOE = UniqueOE(newOeUsed, inSetOnly: false);
                    if (OEUsage.Count - uUsOE + uOE > 4)
                    {
                        return false;
                    }
                }
            }
            #region SIO pairing
            // SIO pairing
            return (CheckSIOPairing(srcIo, destPort, destSlot));
            #endregion
        }

        /// <summary>
        /// Tests if the struct body exists at that IO ID.
        /// </summary>
        public bool IOExists(int slotId)
        {
            // Slots without pad information do not exist on this package.
            return (m_padInfo != null && slotId >= 0 && slotId < m_padInfo.Length && m_padInfo[slotId] != null);
        }

        /// <summary>
        /// Returns the "struct body" - pad information for the port at that slot number.  Not every slot has pad info.
        /// </summary>
        private CyPad PadInfo(int slotId)
        {
            if (m_padInfo == null || slotId < 0 || slotId >= m_padInfo.Length)
            {
                return null;
            }
            return m_padInfo[slotId];
        }

        /// <summary>
        /// For all ios on the bundle chain, maps OE signals to the total number of times that they are in an OE.
        /// </summary>
        /// <param name="io">the bundle chain head</param>
        private CyDictionary<CySignal, int> GatherOE(CyP3PlcIO io)
        {
            var oeUses = new CyDictionary<CySignal, int>();
            while (io != null)
            {
                CySignal drive = io.IO.GetOE(out bool found);
                if (drive != null)  // terminals and no OE allowed
                {
                    if (!oeUses.ContainsKey(drive))
                    {
                        oeUses.Add(drive, 0);
                    }
                    // The counts are per signal across the chain. For example, 3 cells sharing one
                    // OE signal give {sig: 3}.
                    oeUses[drive] = oeUses[drive] + 1;
                }

                // A treat-as-pin cell stands alone, so its bundle neighbours are not counted.
                if (io.TreatAsPin)
                {
                    break;
                }
                io = io.NextInBundle;
            }
            return oeUses;
        }

        /// <summary>
        /// Computes how many OE's the specified oeSet adds to the current port.
        /// </summary>
        private int UniqueOE(CyDictionary<CySignal, int> oeSet, bool inSetOnly)
        {
            int unique = 0;
            if (oeSet != null)
            {
                foreach (CySignal oe in oeSet.Keys)
                {
                    // A signal not yet used here would take a new OE slot.
                    if (!OEUsage.ContainsKey(oe))
                    {
                        unique++;
                    }
                    else
                    {
                        if (inSetOnly)
                        {
                            /* Subtract oeSet's usage by comparing how many times the signal is in an oe, should subtracting the
                             * provided set of oe's from this set of oe's equal 0, the signal already exists in this port, but only
                             * in the set of relevant oe's so increment count.
                             */
                            if (OEUsage[oe] - oeSet[oe] == 0)
                            {
                                unique++;
                            }
                        }
                    }
                }
            }
            return unique;
        }

        /// <summary>
        /// Tests if the IO can be placed at that IO ID (based on structure: not by sophisticated if
        /// pin usages permit, etc).
        /// </summary>
        private bool SlotCanSupport(int slotId, CyP3PlcIO io)
        {
            CySignal oeSig = io.IO.GetOE(out bool found); // Don't care if not found

            if (m_port != null)
            {
                // A burned IO box only takes its own cell, and only for analog buffer or USB use
                CyPkIOBox ioBox = m_port.GetIo(slotId);
                if (ioBox != null)
                {
                    if (ioBox.Burned != CyPkIOBox.BurnReason.None)
                    {
                        // A burned box accepts only the cell it already carries, and only when it
                        // was burned for an analog buffer or USB. Any other burn reason, or any
                        // other cell, rejects the slot.
                        if (ioBox != ((CyLogObject)io.IO).Carrier
                            || ioBox.Burned != CyPkIOBox.BurnReason.AnalogAbuf
                            && ioBox.Burned != CyPkIOBox.BurnReason.UsbEnabled)
                        {
                            return false;
                        }
                    }
                }
            }

            if (!IOExists(slotId))
            {
                return false;
            }
            // The slot is rejected when the cell's IO voltage exceeds the pad supply voltage;
            // CompareFloats returning 1 means greater. The lookup throws when the supply has no
            // recorded voltage, for example a non-USB pad whose supply voltage string came back
            // empty.
            if (CyBasic.CompareFloats(io.IO.IOVoltage, m_vioValues[m_padInfo[slotId].IOSupply]) == 1)
            {
                return false;
            }
            // Enabled SIO hysteresis can only be honoured on an SIO port.
            bool hystOk = IsSIOPort || io.SioHystSetting != CyP3PlcIO.SioHysteresis.ENABLED;
            // On an SIO port, adjacent even/odd pads must be pairable.
            bool sioCompatibility = !IsSIOPort || CheckSIOPairing(io, this, slotId);
            bool isUsbPad = m_padInfo[slotId].IsUSBIO;
            // USB pads need a USB block on the chip
            if (isUsbPad && !m_chip.GetFFBsOfType(CyPkFFBLocation.FFBType.USB).Any())
            {
                return false;
            }
            // USB and SIO pads cannot hold cells of an LCD or EMIF port
            bool portOk = !isUsbPad && !IsSIOPort || !io.InP35LcdPort && !io.InEMIFPort;
            // Check driver: the OE of a USB pad may not be driven by logic or by another pin
            bool driveOk = oeSig == null || oeSig.Source == null && !oeSig.IsExternalPin || !isUsbPad;
            // USB-specific capabilities
            bool usbCapability = ((long)io.IO.RequiredCapabilities & 0x800000L) != 0L
                                 || ((long)io.IO.RequiredCapabilities & 0x400000L) != 0L;
            // Other uses of a USB pad are limited to some drive modes, depending on the device family
            bool driveModeOk = true;
            // Families not listed here leave driveModeOk true.
            if (isUsbPad && !usbCapability)
            {
                ICyDcDevice device = io.IO.Chip.DeviceNode;
                CyPkIOCell.DriveModes driveMode = io.IO.DriveMode;
                if (CyDcUtils.IsP35(device))
                {
                    driveModeOk = driveMode == CyPkIOCell.DriveModes.CMOS_OUT ||
                                  driveMode == CyPkIOCell.DriveModes.OPEN_DRAIN_LO;
                }
                else if (CyDcUtils.IsM0S8(device))
                {
                    driveModeOk = driveMode == CyPkIOCell.DriveModes.HI_Z_ANALOG ||
                                  driveMode == CyPkIOCell.DriveModes.HI_Z_DIGITAL ||
                                  driveMode == CyPkIOCell.DriveModes.RES_PULL_UP ||
                                  driveMode == CyPkIOCell.DriveModes.OPEN_DRAIN_LO ||
                                  driveMode == CyPkIOCell.DriveModes.CMOS_OUT;
                }
                else if (CyDcUtils.IsMxS40(device))
                {
                    driveModeOk = driveMode == CyPkIOCell.DriveModes.CMOS_OUT ||
                                  driveMode == CyPkIOCell.DriveModes.HI_Z_ANALOG;
                }
            }
            return driveOk && driveModeOk && portOk && hystOk && sioCompatibility &&
                   m_padInfo[slotId].HasIoCapability(io.IO.RequiredCapabilities);
        }

        /// <summary>
        /// Checks to see if item is smart enough to work at required location.
        /// </summary>
        private bool CheckSIOPairing(CyP3PlcIO srcIO, CyPkPlcIOPort destPort, int destSlot)
        {
            // SIO pairing
            // goal is to check if all collecting IOs are SIO_pairable
            // so lets just check all the IOs we are aggregating in this action
            bool ifSIOPairable = true;
            // Slot indices for the bundle's first and last cells, taken as if srcIO sits at
            // destSlot. For example, if srcIO is the second cell of a 3-cell bundle placed at 5,
            // the chain spans slots 4..6.
            int bundlechain_start = destSlot;
            int bundlechain_end = destSlot;
            // leftmost IO in the set of given srcIOs is the IO w/o a PrevInBundle
            // RightMost IO in the set of given srcIOs is the IO w/o a NextInBundle
            CyP3PlcIO io1 = srcIO;
            CyP3PlcIO io2 = srcIO;
            // srcIO is dereferenced without a null check; CanSwap passes it through even when the
            // source slot is empty.
            if (!srcIO.TreatAsPin)
            {
                while (io1.PrevInBundle != null)
                {
                    io1 = io1.PrevInBundle;
                    bundlechain_start -= 1;
                }
                while (io2.NextInBundle != null)
                {
                    io2 = io2.NextInBundle;
                    bundlechain_end += 1;
                }
            }
            // check IO at an odd pos and its left neighbour
            // if these 2 pads are SIO ioes then SIO_pairing rules apply
            if (bundlechain_start % 2 == 1)
            {
                int leftOfFirst = bundlechain_start - 1;
                if (destPort.IOExists(leftOfFirst) && destPort.PadInfo(leftOfFirst).IsSIO &&
                    destPort.IOs[leftOfFirst] != null)
                {
                    ifSIOPairable = AreIOsPairableinSIO(io1, destPort.IOs[leftOfFirst].Data.AsIO);
                }
            }
            // check IO at an even pos and its right neighbour
            // if these 2 pads are SIO ioes then SIO_pairing rules apply
            if (bundlechain_end % 2 == 0)
            {
                int rightOfLast = bundlechain_end + 1;
                if (destPort.IOExists(rightOfLast) && destPort.PadInfo(rightOfLast).IsSIO
                    && destPort.IOs[rightOfLast] != null)
                {
                    // This overwrites the left-side result. If both ends have SIO neighbours, only
                    // the right-side check decides.
                    ifSIOPairable = AreIOsPairableinSIO(io2, destPort.IOs[rightOfLast].Data.AsIO);
                }
            }
            return ifSIOPairable;
        }

        /// <summary>
        /// Assumes that both input IOs are adjacent, with plcIo1 having the next even position if plcIo2 set to be SIO
        /// </summary>
        /// <param name="plcIo1"></param>
        /// <param name="plcIo2"></param>
        /// <returns>true/false if the 2 IOs are SIO compatible</returns>
        private bool AreIOsPairableinSIO(CyP3PlcIO plcIo1, CyP3PlcIO plcIo2)
        {
            CyPkIOCell cell1 = plcIo1 == null ? null : plcIo1.IO;
            CyPkIOCell cell2 = plcIo2 == null ? null : plcIo2.IO;
            return CyPkPortWideConstraint.AreIOsPairableinSIO(cell1, cell2);
        }

        /// <summary>
        /// Updates the OEUsed and OEUsage "list" to include the contents of the oeSet - generally called before placing an IO block.
        /// </summary>
        /// <param name="oeSet">the oe set to add</param>
        private void AddOEUsage(CyDictionary<CySignal, int> oeSet)
        {
            if (oeSet != null)
            {
                foreach (CySignal oe in oeSet.Keys)
                {
                    // A signal already in use only raises its count. It does not take another
                    // OEUsed slot.
                    if (OEUsage.ContainsKey(oe))
                    {
                        OEUsage[oe] = OEUsage[oe] + oeSet[oe];
                        continue;
                    }
                    OEUsage[oe] = oeSet[oe];
                    // A new signal takes the first free OEUsed slot. CanAdd/CanSwap keep the
                    // distinct count at 4 or fewer, so a slot is found.
                    for (int i = 0; i < OEUsed.Length; i++)
                    {
                        if (OEUsed[i] == null)
                        {
                            OEUsed[i] = oe;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the OEUsed and OEUsage "list" to subtract the contents of the oeSet - generally called when removing
        /// an IO block.
        /// </summary>
        /// <param name="oeSet">the oe set to remove</param>
        private void DropOEUsage(CyDictionary<CySignal, int> oeSet)
        {
            if (oeSet != null)
            {
                foreach (CySignal oe in oeSet.Keys)
                {
                    if (OEUsage.ContainsKey(oe))
                    {
                        OEUsage[oe] = OEUsage[oe] - oeSet[oe];
                        // Once a signal's count reaches zero, its OEUsed slot is freed for reuse
                        // by the anneal grid.
                        if (OEUsage[oe] == 0)
                        {
                            OEUsage.Remove(oe);
                            // Every key in OEUsage has an OEUsed entry, so pos is not -1 here.
                            int pos = Array.IndexOf(OEUsed, oe);
                            OEUsed[pos] = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the cell (intelligent, will continue to collect others in bundle) at the first slot that fits.
        /// </summary>
        public void Add(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            Add(cell, -1);
        }

        /// <summary>
        /// Adds the cell.  ioSlotId is the first physical slot on the port for this IO, or -1 to pick one.
        /// </summary>
        /// <param name="cell">the IO cell</param>
        /// <param name="ioSlotId">the slot to place it in</param>
        public void Add(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int ioSlotId)
        {
            CyP3PlcIO io = cell.Data.AsIO;
            bool treatAsPin = io.TreatAsPin;
            if (ioSlotId < 0)
            {
                for (int i = 0; i < IOs.Length && ioSlotId < 0; i++)
                {
                    if ((IOs[i] == null) && SlotCanSupport(i, io) && CheckPinUsage(io, null, false, i))
                    {
                        ioSlotId = i;
                    }
                }
            }
            else
            {
                if (!SlotCanSupport(ioSlotId, io) || !CheckPinUsage(io, null, false, ioSlotId))
                {
                    ioSlotId = -1;
                }
            }

            #region Update OE Information
            // Call before IO has been added to port, otherwise OE count with be bad
            CyDictionary<CySignal, int> oeSet = GatherOE(io);
            AddOEUsage(oeSet);
            #endregion
            // Only a non-pin cell of an interrupt-generating logical port claims the port
            // interrupt.
            if (!treatAsPin && io.InInterruptPort && io.LogicalPort.GeneratesPortSpecificInterrupt)
            {
                InterruptPort = io.IO.LogicalPort;
            }
           
            // Account for port bundles
            int numNeeded = 1;
            if (io.NextInBundle != null && !treatAsPin)
            {
                numNeeded = io.BundleSize;
            }

            // ioSlotId stays -1 when no slot fits. IOs[-1] would then throw, so callers must check
            // CanAdd first.
            int nextSlot = ioSlotId;
            while (numNeeded > 0)
            {
                // The bundle occupies consecutive slots starting at the first one, and each cell
                // records its slot and claims its pins.
                IOs[nextSlot] = io.WrapperNode;
                io.Owner = this;
                io.Location = new CyPkIOBoxLocation(Location, (byte)nextSlot);
                foreach (string pin in GetPinNumbers(nextSlot))
                {
                    m_pinUsage.SetInstanceAt(pin, io);
                }
                io = io.NextInBundle;
                numNeeded--;
                nextSlot++;
            }

            // No need to update analyzed DSI resources count because we don't analyze them any more
        }

        /// <summary>
        /// Removes the cell. Do not remove this method - it is called.
        /// </summary>
        public int Remove(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            CyP3PlcIO io = cell.Data.AsIO;
            bool treatAsPin = io.TreatAsPin;
            CyP3PlcIO currIo = io;
            // The returned position is the slot of the given cell, before any clearing.
            int position = Array.IndexOf(IOs, currIo.WrapperNode);
            while (currIo != null)
            {
                // IndexOf returns -1 when a chain member is not in this port, which makes the
                // indexing throw. Every cell in the chain must be placed here.
                int slotId = Array.IndexOf(IOs, currIo.WrapperNode);
                IOs[slotId] = null;
                foreach (string pin in GetPinNumbers(slotId))
                {
                    m_pinUsage.SetInstanceAt(pin, null);
                }
                currIo.Owner = null;
                // Cheeky break!
                if (treatAsPin)
                {
                    currIo = null;
                    continue;
                }
                currIo = currIo.NextInBundle;
            }

            #region Update OE Information
            // GatherOE only reads the chain, so running it after the slots are cleared gives the
            // same set.
            CyDictionary<CySignal, int> oeSet = GatherOE(io);
            DropOEUsage(oeSet);
            #endregion

            if (!treatAsPin && io.InInterruptPort && io.LogicalPort.GeneratesPortSpecificInterrupt)
            {
                InterruptPort = null;
            }

            return position;
        }

        #endregion

        #region Annealing Specific

        public CyPkIOPortLocation Location
        {
            get { return (CyPkIOPortLocation) m_location; }
            set { m_location = value; }
        }

        public int AnnealGridRow(int slot, CySignal sig, CyVector<string> locations)
        {
            byte side = 1;
            if (locations.Count > 0)
            {
                if (locations[0] == CyP3PlcIO.OE_NAME)
                {
                    // An OE signal already used here maps to its own OE index. Otherwise an index
                    // is chosen the same way AnnealGridCol does.
                    int oeUsesIndex = Array.IndexOf(OEUsed, sig);
                    // target port doesn't already use oe, let's find one
                    if (oeUsesIndex < 0)
                    {
                        // Check if we can be smart - if so, use this IO's OE which will most likely have another IO used
                        // with it
                        if (IOs[slot] != null)
                        {
                            CySignal oe = IOs[slot].Data.AsIO.IO.GetOE(out bool found);
                            if (oe != null)
                            {
                                int testIndex = Array.IndexOf(OEUsed, oe);
                                // Reuse the OE of the cell at this slot only while fewer than 2
                                // cells share it.
                                if ((testIndex >= 0) && OEUsage[oe] < 2)
                                {
                                    oeUsesIndex = testIndex;
                                }
                            }
                        }
                        // If you can't find an OE that we already use, use a new one
                        if (oeUsesIndex < 0)
                        {
                            // Take the first free OE index. If all 4 are taken the index becomes
                            // 4, which is then passed to DSISide.
                            oeUsesIndex = 0;
                            while (oeUsesIndex < OEUsed.Length && OEUsed[oeUsesIndex] != null)
                            {
                                oeUsesIndex++;
                            }
                        }
                    }
                    side = DSISide(oeUsesIndex, CyP3PlcIO.OE_NAME);
                }
                else
                {
                    side = DSISide(slot, locations[0]);
                }
            }
            // Side 1 (left, or no DSI location) maps to row -1. The right side maps to
            // UDBRowsInChop, just past the last row.
            return (side == 1) ? -1 : m_chip.DeviceNode.DeviceParams.UDBRowsInChop;
        }

        /// <summary>
        /// Assumes that if sig is not null, then locations contains at least one entry.
        /// Allows locations.Count > 0.
        /// </summary>
        /// <param name="slot">Used to calculate wire location</param>
        /// <param name="sig">If not null, only locations[0] used</param>
        /// <param name="locations"></param>
        public int AnnealGridCol(int slot, CySignal sig, CyVector<string> locations)
        {
            if (locations.Count > 0)
            {
                if (locations[0] == CyP3PlcIO.OE_NAME)
                {
                    int oeUsesIndex = Array.IndexOf(OEUsed, sig);
                    // target port doesn't already use oe, let's find one
                    if (oeUsesIndex < 0)
                    {
                        // Check if we can be smart - if so, use this IO's OE which will most likely have another IO used
                        // with it
                        if (IOs[slot] != null)
                        {
                            CySignal oe = IOs[slot].Data.AsIO.IO.GetOE(out bool found);
                            if (oe != null)
                            {
                                int testIndex = Array.IndexOf(OEUsed, oe);
                                if ((testIndex >= 0) && OEUsage[oe] < 2)
                                {
                                    oeUsesIndex = testIndex;
                                }
                            }
                        }
                        // If you can't find an OE that we already use, use a new one
                        if (oeUsesIndex < 0)
                        {
                            oeUsesIndex = 0;
                            while (oeUsesIndex < OEUsed.Length && OEUsed[oeUsesIndex] != null)
                            {
                                oeUsesIndex++;
                            }
                        }
                    }
                    return DSIColumn(oeUsesIndex, CyP3PlcIO.OE_NAME);
                }
                return DSIColumn(slot, locations[0]);
            }
            return -1;
        }

        public int AnnealGridKey(int slot, CySignal sig, CyVector<string> locations)
        {
            ushort kind = CyCarrierTypeHash.GetHash(typeof(CyPkIOPort));
            // The key packs the carrier type into bits 16 and up, the port into bits 8..15, the
            // slot into bits 4..7 and the locations hash into the low bits. The fields overlap if
            // the slot is 16 or more, or the hash is 16 or more.
            return ((kind << 16) | (Location.PortId << 8) | (slot << 4) | CyP3PlcIO.SignalLocationsHash(locations));
        }

        /// <summary>
        /// Gets the I/O Cell at the provided slot
        /// </summary>
        /// <param name="slot">The slot at which to look at</param>
        public CyHGraphNode<CyP3PlcBlock, CySignal> AnnealGridGetSlot(int slot)
        {
            // The slot is reduced modulo the per-port box count, so a grid-wide slot number maps
            // into this port.
            slot = slot % m_chip.DeviceNode.DeviceParams.NumIoBoxesPerPort;
            return IOs[slot];
        }

        public void AnnealGridClearSlot(int slot)
        {
            slot = slot % m_chip.DeviceNode.DeviceParams.NumIoBoxesPerPort;
            IOs[slot] = null;
        }

        /// <summary>
        /// The DSI I/O port is not capable of swapping cells quickly into and out of positions so we
        /// need to use a 'jammer' method that allows us to assign cells while also being able to get
        /// the cell that was in the slot being assigned.
        /// 
        /// This method assumes that the provided slot is actually valid (it is done elsewhere, so that it
        /// can be tested without calling this method often).
        /// </summary>
        /// <param name="slot">The slot that will gain the new cell.</param>
        /// <param name="cell">The cell being awarded the position</param>
        /// <param name="replacedCell">The cell that was in the provided slot (if any).</param>
        public void AnnealGridJam(int slot, CyHGraphNode<CyP3PlcBlock, CySignal> cell,
            out CyHGraphNode<CyP3PlcBlock, CySignal> replacedCell)
        {
            CyPkPlcIOPort destPort = null;
            int destSlot = -1;
            CyDictionary<CySignal, int> oeSet = null;

            slot = slot % m_chip.DeviceNode.DeviceParams.NumIoBoxesPerPort;
            CyP3PlcIO io = cell.Data.AsIO;
            // OE usage is tracked once per bundle: it is dropped when the head leaves a port and
            // added when the tail arrives. So the OE set is gathered only for a treat-as-pin cell,
            // a bundle head or a bundle tail. Middle cells leave oeSet null and never touch the OE
            // counts.
            if ((io.TreatAsPin) || (io.PrevInBundle == null) || (io.NextInBundle == null))
            {
                CyP3PlcIO head = io;
                // For a tail cell, walk back to the head so that GatherOE covers the whole chain.
                // GatherOE only follows NextInBundle.
                if ((!io.TreatAsPin) && (io.NextInBundle == null))
                {
                    while (head.PrevInBundle != null)
                    {
                        head = head.PrevInBundle;
                    }
                }
                oeSet = GatherOE(head);
            }
            // First remove the current owner
            if (io.Owner != null)
            {
                destPort = (io.Owner);
                // IndexOf returns -1 if the cell is not in its owner's IOs. Indexing with -1 would
                // then throw.
                destSlot = Array.IndexOf(destPort.IOs, cell);
                destPort.IOs[destSlot] = null;
                io.Owner = null;
                if (oeSet != null)
                {
                    // Only a treat-as-pin cell or a bundle head drops the chain's OE usage from
                    // its old port. This pairs with the add at the tail, so a chain moved cell by
                    // cell is counted once in each port.
                    if ((io.TreatAsPin) || (io.PrevInBundle == null))
                    {
                        destPort.DropOEUsage(oeSet);
                    }
                }
                // The interrupt ownership is cleared for every non-pin cell of an
                // interrupt-generating logical port. The new port only takes it again when the
                // tail lands.
                if ((!io.TreatAsPin) && io.InInterruptPort && io.LogicalPort.GeneratesPortSpecificInterrupt)
                {
                    destPort.InterruptPort = null;
                }
                foreach (string pin in destPort.GetPinNumbers(destSlot))
                {
                    m_pinUsage.SetInstanceAt(pin, null);
                }
            }
            // The cell already in the target slot is handed back to the caller, who is responsible
            // for placing it somewhere.
            replacedCell = IOs[slot];
            // Now remove owner
            if (replacedCell != null && replacedCell.Data.AsIO.Owner == this)
            {
                CyP3PlcIO jamIo = replacedCell.Data.AsIO;
                IOs[slot] = null;
                jamIo.Owner = null;
                if ((jamIo.TreatAsPin) || (jamIo.PrevInBundle == null))
                {
                    CyDictionary<CySignal, int> jamoeSet = GatherOE(jamIo);
                    DropOEUsage(jamoeSet);
                }
                if ((!jamIo.TreatAsPin) && (jamIo.PrevInBundle == null) && jamIo.InInterruptPort &&
                    jamIo.LogicalPort.GeneratesPortSpecificInterrupt)
                {
                    InterruptPort = null;
                }
                foreach (string pin in GetPinNumbers(slot))
                {
                    m_pinUsage.SetInstanceAt(pin, null);
                }
            }

            // Now add to the selected slot
            IOs[slot] = cell;
            io.Owner = this;
            // IoId is ordinal, not the realized id
            io.Location = new CyPkIOBoxLocation(Location, (byte)slot);
            if (oeSet != null)
            {
                // Pairs with the drop at the head: the OE set is added when a treat-as-pin cell or
                // the bundle tail arrives.
                if ((io.TreatAsPin) || (io.NextInBundle == null))
                {
                    AddOEUsage(oeSet);
                }
            }
            // The port-specific interrupt is claimed when the bundle tail lands. This is the same
            // point at which OE usage is added.
            if ((!io.TreatAsPin) && (io.NextInBundle == null) && io.InInterruptPort &&
                io.LogicalPort.GeneratesPortSpecificInterrupt)
            {
                InterruptPort = io.IO.LogicalPort;
            }
            foreach (string pin in GetPinNumbers(slot))
            {
                m_pinUsage.SetInstanceAt(pin, io);
            }
        }

        #endregion
    }
}
