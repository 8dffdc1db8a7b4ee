/*
 * Models the interrupt, DMA-request and I/O resources of the chip as boxes, plus a switch box that
 * joins a local bus to a channel bus. Each box builds a fixed set of jacks in CreateJacks, and
 * GetOwnedJacksForPort turns a port of the cell the box carries into one of those jacks by index.
 * It returns an empty list when the box carries no cell of the expected type.
 * CyPkIntrHod.CreateBoxes makes one interrupt box and one mux per interrupt and joins them through
 * wire i of m_irqBus, so that bus must already be set when it runs. I/O burn reasons get display
 * names by enum position.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    #region CyPkIntrBox

    /// <summary>
    /// Box with a single input jack at index 0 that takes the signal of a carried interrupt cell.
    /// </summary>
    [CySerializable]
    [Guid("8F45E314-4EBC-4fe9-B9C3-263DC8AEE7AB")]
    [DebuggerDisplay("Name={Name}")]
    [CyTypeMapper]
    class CyPkIntrBox : CyBox
    {
        public CyPkIntrBox(CyHod owner, CyPkLocation loc, string boxName)
            : base(owner, loc, boxName)
        {
        }

        protected CyPkIntrBox(CyArchiver ar)
            : base(ar)
        {
        }

        public void ConnectToWire(CyWire wire)
        {
            // Jack 0 is the only jack CreateJacks makes, so this wires the box's whole input.
            GetOwnedJackAt(0).ConnectToWire(wire);
        }

        protected override void CreateJacks()
        {
            int nextJackIdx = 0;
            // The post-increment gives the jack index 0 and then makes nextJackIdx 1 before the
            // name is built, so the only jack is named "input_1".
            new CyJack(this, CyDirection.INPUT, nextJackIdx++, "input_" + nextJackIdx);
        }

        #region Interrupt Box Information

        /// <summary>
        /// Only stored here; this class reads it nowhere itself.
        /// </summary>
        public bool IsCarriedLocked
        {
            get { return m_bIsCarriedLocked; }
            set { m_bIsCarriedLocked = value; }
        }

        public CyPkIntrBoxLocation Location
        {
            // The cast throws InvalidCastException if the box was built with a location of another
            // type.
            get { return (CyPkIntrBoxLocation)m_location; }
        }

        #endregion

        #region ICyPkComp Members

        /// <summary>
        /// Only the first port of a carried interrupt cell maps to a jack. Any other port, or a box
        /// not carrying a CyPkInterruptCell, gives an empty list.
        /// </summary>
        public override ICollection<CyJack> GetOwnedJacksForPort(CyPort port)
        {
            List<CyJack> jacks = new List<CyJack>();

            CyPkInterruptCell interruptCell = Carrying as CyPkInterruptCell;
            if (interruptCell == null)
                return jacks; // shouldn't happen

            List<CyPort> ports = interruptCell.Ports;

            // This compares references, so the port must be the very object held in the cell's
            // Ports list.
            if (port == ports[0])
                jacks.Add(GetOwnedJackAt(0));

            return jacks;
        }
        #endregion

        private bool m_bIsCarriedLocked;
    }

    #endregion

    #region DRQ

    /// <summary>
    /// Box for one DMA request channel with jacks 0 "dmareq" (in), 1 "termin" (in) and 2 "termout"
    /// (out). The ConnectTo* methods and GetOwnedJacksForPort hard-code these indexes.
    /// </summary>
    [CySerializable]
    [Guid("7CFDB2DA-016F-48d8-8968-04C7924BFC9F")]
    [DebuggerDisplay("Name={Name}")]
    [CyTypeMapper]
    class CyPkDrqBox : CyBox
    {
        public CyPkDrqBox(CyHod owner, CyPkLocation loc, string boxName)
            : base(owner, loc, boxName)
        {
        }

        protected CyPkDrqBox(CyArchiver ar)
            : base(ar)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void CreateJacks()
        {
            int nextJackIdx = 0;

            // The order of these three calls fixes the jack indexes the rest of the class uses, so
            // reordering them would rewire every connection.
            new CyJack(this, CyDirection.INPUT, nextJackIdx++, "dmareq");
            new CyJack(this, CyDirection.INPUT, nextJackIdx++, "termin");
            new CyJack(this, CyDirection.OUTPUT, nextJackIdx++, "termout");
        }

        #region DRQ Box Information

        public bool IsCarriedLocked
        {
            get { return m_bIsCarriedLocked; }
            set { m_bIsCarriedLocked = value; }
        }

        public CyPkDrqBoxLocation Location
        {
            get { return (CyPkDrqBoxLocation)m_location; }
        }

        #endregion

        private bool m_bIsCarriedLocked;

        public void ConnectToDrq(CyWire wire)
        {
            GetOwnedJackAt(0).ConnectToWire(wire);
        }

        public void ConnectToTermin(CyWire wire)
        {
            GetOwnedJackAt(1).ConnectToWire(wire);
        }

        public void ConnectToTermout(CyWire wire)
        {
            GetOwnedJackAt(2).ConnectToWire(wire);
        }

        #region ICyPkComp Members

        public override ICollection<CyJack> GetOwnedJacksForPort(CyPort port)
        {
            List<CyJack> jacks = new List<CyJack>();

            CyPkDrqCell drqCell = Carrying as CyPkDrqCell;
            if (drqCell == null)
                return jacks;

            CyPkCompDefDrqCell drqCompDef = drqCell.CompDef as CyPkCompDefDrqCell;

            // The port is checked against the cell's Drq, Termin and Termout ports in that order,
            // and the first match picks jack 0, 1 or 2. A port matching none gives an empty list.
            if (port == drqCell.GetPort(drqCompDef.Drq))
                jacks.Add(GetOwnedJackAt(0));
            else if (port == drqCell.GetPort(drqCompDef.Termin))
                jacks.Add(GetOwnedJackAt(1));
            else if (port == drqCell.GetPort(drqCompDef.Termout))
                jacks.Add(GetOwnedJackAt(2));
                
            return jacks;
        }
        #endregion
    }

    #endregion

    /// <summary>
    /// Holder for one interrupt controller: it owns the interrupt boxes, their input muxes and the
    /// bus between them. Subclasses supply the DSI and FFB wiring, routing checks, header and
    /// bitstream output.
    /// </summary>
    [CySerializable]
    [Guid("B3931F89-C4B7-4539-B70F-B901B2C3BD48")]
    [DebuggerDisplay("Name={Name}")]
    [CyTypeMapper]
    abstract class CyPkIntrHod : CyHod, ICyPhysicalBitstreamGenerator, ICyPkCgSpecialCell
    {
        protected CyPkIntrHod(CyHod owner, CyPkIntrHodLocation loc, string ioInterruptName)
            : base(owner, loc)
        {
            // Kept only so GenerateBaseName can return it as the holder's base name.
            m_interruptName = ioInterruptName;
        }

        protected CyPkIntrHod(CyArchiver ar)
            : base(ar)
        {
        }

        protected CyPkIntrHodLocation Location
        {
            get { return (CyPkIntrHodLocation)m_location; }
        }

        /// <summary>
        /// Hides the base Chip property with a typed view, and throws if the chip isn't a CyPkChip.
        /// </summary>
        internal new CyPkChip Chip
        {
            get { return (CyPkChip)base.Chip; }
        }

        /// <summary>
        /// The device parameters of the root chip set both the interrupt count and the mux width.
        /// For example, if the device reports 4 mux inputs, box 3 is named "interrupt3" and its mux
        /// "irq_3_4_to_1_mux".
        /// </summary>
        protected override void CreateBoxes()
        {
            // The list is created here, so IrqMuxes is null until CreateBoxes has run.
            // m_interrupts is instead created with the object.
            m_irqMuxes = new CyVector<CyMuxBox>();

            CyDcDeviceParams deviceParams = CyPkChip.FindRoot(this).DeviceNode.DeviceParams;

            for (int i = 0; i < deviceParams.NumInterruptsPerController; ++i)
            {
                // Interrupt i's box location carries i as its IntrId, and that is the index
                // EdgeRequired and DriverOnDSI later use in m_interrupts.
                CyPkIntrBoxLocation boxLoc = new CyPkIntrBoxLocation(Location, (byte)i);
                CyPkIntrMuxLocation muxLoc = new CyPkIntrMuxLocation(boxLoc, 0);

                CyPkIntrBox intrBox = new CyPkIntrBox(this, boxLoc, "interrupt" + i);
                m_interrupts.Add(intrBox);
                intrBox.Initialize();

                // Each mux has NumInterruptMuxInputs inputs and one output.
                CyMuxBox irqMuxBox = new CyMuxBox(this, muxLoc, "irq_" + i + "_" + deviceParams.NumInterruptMuxInputs + "_to_1_mux",
                                                  deviceParams.NumInterruptMuxInputs, 1);
                irqMuxBox.Initialize();
                m_irqMuxes.Add(irqMuxBox);

                // connect the below
                CyWire wire = m_irqBus.GetOwnedWireAt(i, 0);

                // The jack numbered SwitchPattern.NumMJacks, the one right after the first
                // NumMJacks jacks, is used as the mux's output.
                CyJack muxOutJack = irqMuxBox.GetOwnedJackAt(irqMuxBox.SwitchPattern.NumMJacks);
                CyJack intrJack = intrBox.GetOwnedJackAt(0);

                // Both jacks go on wire (i, 0) of m_irqBus, which joins mux i's output to
                // interrupt box i's input.
                muxOutJack.ConnectToWire(wire);
                intrJack.ConnectToWire(wire);
            }

            // The base step runs only after the interrupt boxes and muxes exist.
            base.CreateBoxes();
        }

        public override string GenerateBaseName()
        {
            return m_interruptName;
        }

        public int InterruptBoxCount
        {
            get { return m_interrupts.Count; }
        }

        public CyPkIntrBox GetInterruptBox(int idx)
        {
            return m_interrupts[idx];
        }

        public CyVector<CyMuxBox> IrqMuxes
        {
            [DebuggerStepThrough]
            get { return m_irqMuxes; }
        }

        /// <summary>
        /// True only when the indexed box exists, carries a cell and that cell's IntType is EDGE.
        /// An empty box gives false.
        /// </summary>
        public bool EdgeRequired(CyPkIntrBoxLocation boxLoc)
        {
            int index = boxLoc.IntrId;

            return (m_interrupts[index] != null &&
                    m_interrupts[index].IsCarryingCell &&
                    (m_interrupts[index].CarriedAsCell as CyPkInterruptCell).IntType == CyPkInterruptCell.InterruptType.EDGE);
        }

        /// <summary>
        /// Returns false only when the interrupt's source is an FFB cell or logical port and no DSI
        /// location is found for the source's signal name. Empty boxes, cells with no interrupt or
        /// source, and other source types all give true.
        /// </summary>
        public bool DriverOnDSI(CyPkIntrBoxLocation boxLoc)
        {
            int index = boxLoc.IntrId;
            CyPkChipParams Params = ((CyPkChip)Chip).Params;

            if (m_interrupts[index] != null && m_interrupts[index].IsCarryingCell)
            {
                CyPkInterruptCell interruptCell = m_interrupts[index].CarriedAsCell as CyPkInterruptCell;

                if (interruptCell.Interrupt != null &&
                    interruptCell.Interrupt.Source != null)
                {
                    if (interruptCell.Interrupt.Source.Comp is CyPkFFBCell ||
                        interruptCell.Interrupt.Source.Comp is CyPkLogicalPort)
                    {
                        CyDSILocation dsiLoc;

                        if (interruptCell.Interrupt.Source.Comp is CyPkFFBCell)
                        {
                            // An FFB cell source is looked up directly on the fixed-function box
                            // that carries it.
                            dsiLoc = Params.LocationOnDSI((interruptCell.Interrupt.Source.Comp as CyLogObject).Carrier as CyPkFixedFunctionBlockBox,
                                                          interruptCell.Interrupt.Source.Name);
                        }
                        else
                        {
                            // A logical port source is looked up on the chip's DSI-type FFB with
                            // the same block id as the box carrying the port, not on that box
                            // itself.
                            CyPkChip chip = CyPkChip.FindRoot(this);
                            CyPkLogicalPort logicalPort = interruptCell.Interrupt.Source.Comp as CyPkLogicalPort;
                            CyPkFixedFunctionBlockBox ffbBox = (logicalPort as CyLogObject).Carrier as CyPkFixedFunctionBlockBox;

                            CyPkFixedFunctionBlockBox ffbBoxDSI = chip.GetFFBAt(
                                CyPkFFBLocation.FFBType.DSI,
                                ffbBox.Location.BlkId);

                            dsiLoc = Params.LocationOnDSI(ffbBoxDSI, interruptCell.Interrupt.Source.Name);
                        }

                        if (dsiLoc == null)
                            return false;
                    }
                }
            }

            return true;
        }

        private string m_interruptName;
        /// <summary>
        /// Filled in CreateBoxes order, so index i holds "interrupt" + i.
        /// </summary>
        protected CyVector<CyPkIntrBox> m_interrupts = new CyVector<CyPkIntrBox>();

        protected CyVector<CyMuxBox> m_irqMuxes;
        /// <summary>
        /// One wire per interrupt at track i, index 0. CreateBoxes reads it but never assigns it.
        /// </summary>
        protected CyPkBus m_irqBus;
        protected CyPkBus m_dummyFFBBus;

        /// <summary>
        /// Device-specific members that each controller subclass must implement.
        /// </summary>
        public abstract void ConnectIrqDsiWire(int idx, CyWire wire);
        public abstract void ConnectFFBWires();
        public abstract bool InterruptIsRouted(int idx);
        public abstract void GenerateHeader(Dictionary<string, string> cgDict);
        public abstract CyConfigBits GeneratePhysicalBitstream();
    }

    /// <summary>
    /// Holder for a DMA-request controller. The chip parameters and base name are fixed at
    /// construction, and the subclass supplies the DRQ box list and all wiring.
    /// </summary>
    [CySerializable]
    [Guid("62B0F4F5-3645-4b4f-A28C-34D1FB8DFE7C")]
    [DebuggerDisplay("Name={Name}")]
    [CyTypeMapper]
    abstract class CyPkDrqHod : CyHod, ICyPkCgSpecialCell
    {
        public CyPkDrqHod(CyHod owner, CyPkDrqHodLocation loc, CyPkChipParams parms, string drqName)
            : base(owner, loc)
        {
            Params = parms;
            DrqName = drqName;
        }

        protected CyPkDrqHod(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkDrqHodLocation Location
        {
            get { return (CyPkDrqHodLocation)m_location; }
        }

        public int DrqBoxCount
        {
            get { return Drqs.Count; }
        }

        public CyPkDrqBox GetDrqBox(int idx)
        {
            return Drqs[idx];
        }

        public override string GenerateBaseName()
        {
            return DrqName;
        }

        /// <summary>
        /// The default never asks for an edge; subclasses may override this.
        /// </summary>
        public virtual bool EdgeRequired(CyPkDrqBoxLocation boxLoc)
        {
            return ( false );
        }

        #region +++ Abstract Methods +++

        public abstract void ConnectFFBWires();
        public abstract void ConnectDrqDsiWire(string signal, int idx, CyWire wire);
        public abstract void ConnectTerminWire(int idx, CyWire wire);
        public abstract void ConnectTermout0Wire(int idx, CyWire wire);
        public abstract void ConnectTermout1Wire(int idx, CyWire wire);
        public abstract void GenerateHeader(Dictionary<string, string> cgDict);

        #endregion

        protected readonly CyPkChipParams Params;
        protected readonly string         DrqName;
        /// <summary>
        /// DrqBoxCount and GetDrqBox both read through this subclass-supplied list.
        /// </summary>
        protected abstract IList<CyPkDrqBox> Drqs { get; }
    }

    /// <summary>
    /// Switch box whose jacks come first from the local bus tracks and then from the channel bus
    /// tracks. Its pattern links each channel track to every eighth local track.
    /// </summary>
    class CyPkIntHodSwitchBox : CySwitchBox
    {
        public CyPkIntHodSwitchBox(CyHod owner, CyPkLocation loc, string boxName, CyPkBus localBus, CyPkBus channelBus)
            : base(owner, loc, boxName)
        {
            m_localBus = localBus;
            m_channelBus = channelBus;
        }

        public override CySwitchPattern SwitchPattern
        {
            get { return m_switchPattern; }
        }

        /// <summary>
        /// The base initialization runs first. Then jack t is joined to local track t at the local
        /// bus's owned start, and jack localTracks + t to the channel wire crossing at the
        /// channel's owned start.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            for (var track = 0; track < m_localBus.TrackCount; track++)
            {
                CyJack jack = GetOwnedJackAt(track);
                CyWire wire = m_localBus.GetOwnedWireAt(track, m_localBus.OwnedTrackStart);

                jack.ConnectToWire(wire);
            }

            for (int track = 0; track < m_channelBus.TrackCount; ++track)
            {
                CyJack     jack = GetOwnedJackAt(m_localBus.TrackCount + track);
                // A new empty vector is passed on each call, so nothing gathered in one lookup
                // carries over to the next.
                CyWire     wire = m_channelBus.GetIntersectWire(track, m_channelBus.OwnedTrackStart, new CyVector<CyWire>());

                jack.ConnectToWire(wire);
            }
        }

        /// <summary>
        /// Uses both buses, so the constructor must set them before the jacks are built.
        /// </summary>
        protected override void CreateJacks()
        {
            int localTracks   = m_localBus.TrackCount;
            int channelTracks = m_channelBus.TrackCount;
            int trackNum;
            for (trackNum = 0; trackNum < localTracks; trackNum++)
            {
                new CyJack(this, CyDirection.INOUT, trackNum, "local_inout_" + trackNum);
            }

            for (trackNum = 0; trackNum < channelTracks; trackNum++)
            {
                new CyJack(this, CyDirection.INOUT, trackNum + localTracks, "channel_inout_" + trackNum);
            }

            // Channel track t connects to local tracks t % 8, t % 8 + 8, and so on. With 16 local
            // tracks, channel track 10 starts at 2 and gets {2, 10}.
            var connectionList = new int[channelTracks][];
            for (int trackNum2 = 0; trackNum2 < channelTracks; trackNum2++)
            {
                // Ceiling division gives room for one local track out of each group of eight, for
                // example (16 + 7) / 8 = 2.
                connectionList[trackNum2] = new int[(localTracks + 7) / 8];

                int maskIdx = 0;

                for (int trackNum1 = trackNum2 % 8; trackNum1 < localTracks; trackNum1 += 8)
                {
                    connectionList[trackNum2][maskIdx++] = trackNum1;
                }
            }

            // The channel count is passed before the local count, matching the rows of
            // connectionList.
            m_switchPattern = new CySwitchPattern(channelTracks, localTracks, connectionList);
        }

        private CySwitchPattern m_switchPattern;
        private CyPkBus m_localBus;
        private CyPkBus m_channelBus;
    }

    /// <summary>
    /// Box for one I/O pin with jacks 0 input, 1 output and 2 control. It also records why the pin
    /// may be burned and which analog mux bus it uses.
    /// </summary>
    [CySerializable]
    [Guid("F110666E-656F-4ffa-9E86-3F72B31C9846")]
    [DebuggerDisplay("Name={Name}")]
    [CyTypeMapper]
    class CyPkIOBox : CyBox
    {
        protected CyPkIOBox(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkIOBox(CyHod owner, CyPkIOBoxLocation loc, string boxName)
            : base(owner, loc, boxName)
        {
        }

        /// <summary>
        /// NotBurned and None are the same value, 0. Each member's integer value indexes
        /// BURN_REASON_NAME.
        /// </summary>
        [Guid("803025C9-5A03-4b2e-980F-85B8B6722A79")]
        [CyTypeMapper]
        public enum BurnReason
        {
            NotBurned = 0, None = NotBurned,
            AnalogAbuf,
            MhzXtalEnabled,
            KhzXtalEnabled,
            XresEnabled,
            UsbEnabled,
            SWDDebugEnabled,
            JTAGDebugEnabled,
            AnalogTrackJump,
            TraceEnabled,
            ExtClkEnabled,
            AnalogLockedRoute,
            ExtWakeup,
            SmartIoRouting,
            ExtAref,
            NOT_AVAILABLE
        }

        private BurnReason m_burned;

        public BurnReason Burned
        {
            get { return m_burned; }
            set { m_burned = value; }
        }

        /// <summary>
        /// Indexed by the integer value of BurnReason, so the entries must stay in enum order. For
        /// example, AnalogAbuf (1) shows as "Opamp". A new enum member needs a name at the same
        /// position.
        /// </summary>
        private static readonly String[] BURN_REASON_NAME =
        {
            "None",
            "Opamp",
            "external MHz oscillator",
            "external KHz oscillator",
            "XRES",
            "USB",
            "SWD debug",
            "JTAG debug",
            "Analog track jump",
            "Trace Enabled",
            "External clock Enabled",
            "Analog locked route",
            "External wakeup",
            "Smart IO routing",
            "External aref",
            "Not available"
        };

        public static string GetBurnReasonName(BurnReason reason)
        {
            // A value outside the enum's declared range throws IndexOutOfRangeException.
            return BURN_REASON_NAME[(int)reason];
        }

        private bool m_isAG0;

        public bool IsAG0
        {
            get { return m_isAG0; }
            set { m_isAG0 = value; }
        }

        public CyPkIOBoxLocation Location
        {
            get { return (CyPkIOBoxLocation)m_location; }
        }

        //
        // Generate the jacks associated with this box
        //
        protected override void CreateJacks()
        {
            int nextJackIdx = 0;

            for (int i = 0; i < NUM_IO_INPUTS; ++i)
            {
                new CyJack(this, CyDirection.INPUT, nextJackIdx++, "input_" + i);
            }

            for (int i = 0; i < NUM_IO_OUTPUTS; ++i)
            {
                new CyJack(this, CyDirection.OUTPUT, nextJackIdx++, "output_" + i);
            }

            for (int i = 0; i < NUM_IO_CONTROLS; ++i)
            {
                new CyJack(this, CyDirection.INPUT, nextJackIdx++, "control_" + i);
            }
        }

        internal const int NUM_IO_INPUTS = 1;
        internal const int NUM_IO_OUTPUTS = 1;
        internal const int NUM_IO_CONTROLS = 1;

        /// <summary>
        /// -1 stays until a bus index is assigned.
        /// </summary>
        private int m_amuxbusIndex = -1;

        public int AmuxbusIndex
        {
            get { return m_amuxbusIndex; }
            set { m_amuxbusIndex = value; }
        }

        #region ICyPkComp Members

        /// <summary>
        /// The port is matched against the cell's Input, FB and Oe ports in that order, and the
        /// match picks the input, output or control jack. For example, an FB port with Offset -1
        /// gives jack 1 + 0 = 1.
        /// </summary>
        public override ICollection<CyJack> GetOwnedJacksForPort(CyPort port)
        {
            List<CyJack> jacks = new List<CyJack>();

            CyPkIOCell ioCell = Carrying as CyPkIOCell;
            if (ioCell == null)
                return jacks;

            int startInput = 0;
            int startFB = startInput + NUM_IO_INPUTS;
            int startOE = startFB + NUM_IO_OUTPUTS;

            // An offset of -1 is treated as 0 for the jack index, but GetPort below still gets the
            // raw Offset.
            int offset = port.Offset == -1 ? 0 : port.Offset;

            CyPkCompDefIOCell compDef = ioCell.CompDef as CyPkCompDefIOCell;
            if (port == ioCell.GetPort(compDef.Input, port.Offset))
                jacks.Add(GetOwnedJackAt(startInput + offset));
            else if (port == ioCell.GetPort(compDef.FB, port.Offset))
                jacks.Add(GetOwnedJackAt(startFB + offset));
            else if (port == ioCell.GetPort(compDef.Oe, port.Offset))
                jacks.Add(GetOwnedJackAt(startOE + offset));

            return jacks;
        }
        #endregion
    }
}
