/*
 * Models one M0S8 I/O port for the fitter and produces its configuration bytes and code-generation
 * defines. CreateHodsAndBuses builds two three-wire control buses and six dummy buses, one wire
 * per mux input. CreateBoxes, which needs those buses already built, adds six one-of-N muxes
 * (input and output clock, clock enable and reset) and ties their outputs and the IO boxes to the
 * control buses. ConnectPA_DSI then feeds DSI wires into the muxes. GeneratePhysicalBitstream
 * reads the mux settings and the carried IO cells to fill the pin registers and the port adapter
 * section. GenerateHeader writes register and mask defines into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Arch
{
    /// <summary>
    /// Port type that adds port adapter clock, enable and reset muxes on top of CyPkIOPort. The
    /// register block name is cached after its first computation.
    /// </summary>
    internal class CyM0S8IOPort : CyPkIOPort
    {
        #region Local Enumerations

        /// <summary>
        /// Two-bit per-pin codes that GeneratePortAdapterPhysicalBitstream packs into the input
        /// data sync word with SetPaBits.
        /// </summary>
        private enum InSyncMode
        {
            TRANSPARENT = 0,
            SINGLESYNC = 1,
            DOUBLESYNC = 2,
        }

        /// <summary>
        /// Two-bit per-pin codes packed into the output data sync word. The clock-out codes are
        /// used when the cell's output mode is not HWONLY.
        /// </summary>
        private enum OutSyncMode
        {
            TRANSPARENT = 0,
            SINGLESYNC = 1,
            CLOCKOUT = 2,
            CLOCKOUTINV = 3,
        }

        private enum OESyncMode
        {
            TRANSPARENT = 0,
            SINGLESYNC = 1,
            CONSTANT1 = 2,
            CONSTANT0 = 3,
        }

        /// <summary>
        /// Values written into the CLKIN_EN_MODE and CLKOUT_EN_MODE fields. The numbers match the
        /// register notes further down: 0=OFF, 1=ON, 2=POSEDGE, 3=LEVEL.
        /// </summary>
        private enum ClkEnableSetting
        {
            OFF = 0,
            ON = 1,
            POSEDGE = 2,
            LEVEL = 3,
        }

        /// <summary>
        /// Indices of 32-bit words in the temporary pin section, which uses word size FOUR. Pc = 2
        /// is the third word, so SetBit(Pc, n) sets bit n of that word.
        /// </summary>
        private enum PortRegisterOffset
        {
            Dr = 0,
            Ps = 1,
            Pc = 2,
            IntCfg = 3,
            IntStat = 4,
            DrSrcOrSioV2 = 5,
            OeSrcOrPC2 = 6,
            SioV1 = 7
        }

        /// <summary>
        /// Settings of the clock muxes, written into CLKIN_SEL and CLKOUT_SEL. Values 8, 10 and 11
        /// have no name here. DSI_0..DSI_2 (13..15) are the jacks that ConnectPA_DSI wires.
        /// </summary>
        public enum PortAdapterClockSource
        {
            DCLK_0 = 0,
            DCLK_1 = 1,
            DCLK_2 = 2,
            DCLK_3 = 3,
            DCLK_4 = 4,
            DCLK_5 = 5,
            DCLK_6 = 6,
            DCLK_7 = 7,
            HF_CLK = 9,
            PIN_RC = 12,
            DSI_0 = 13,
            DSI_1 = 14,
            DSI_2 = 15,
        }

        /// <summary>
        /// Settings of the enable and reset muxes. Callers report 0 (PIN_RC) when the mux is unset.
        /// 1..3 are the jacks that ConnectPA_DSI wires to DSI.
        /// </summary>
        public enum PortAdapterClockEnableSource
        {
            PIN_RC = 0,
            DSI_0 = 1,
            DSI_1 = 2,
            DSI_2 = 3,
        }

        /// <summary>
        /// Byte offsets inside the PA_REGISTER_COUNT-byte port adapter section. A Low/High pair
        /// holds one 16-bit value, written with ConfigBitsWordSize.TWO at the Low offset.
        /// </summary>
        internal enum PaRegister
        {
            DataInClockControl = 0,
            DataOutClockControl = 1,
            ClockSelect = 2,
            ResetSelect = 3,
            ResetEnable = 4,
            ResetPinSelect = 5,
            InputDataSyncLow = 6,
            InputDataSyncHigh = 7,
            OutputDataSyncLow = 8,
            OutputDataSyncHigh = 9,
            OutputDataSelectLow = 10,
            OutputDataSelectHigh = 11,
            OutputEnableSelectLow = 12,
            OutputEnableSelectHigh = 13,
            OutputEnableSync = 14
        }

        #endregion

        #region Constants

        /// <summary>
        /// Number of 32-bit pin words in a port without the extra SIO word. Multiplied by 4 to size
        /// byte sections.
        /// </summary>
        private const int GPIO_REGISTER_COUNT = 7;
        /// <summary>
        /// One more word than the GPIO count. Word 7 (PortRegisterOffset.SioV1) holds the SIO pair
        /// settings.
        /// </summary>
        private const int SIO_REGISTER_COUNT = 8;
        /// <summary>
        /// Bytes in the port adapter section. This equals the 15 PaRegister offsets 0..14.
        /// </summary>
        private const int PA_REGISTER_COUNT = 15;
        /// <summary>
        /// Wire count of each control bus. CLOCK_WIRE, ENABLE_WIRE and RESET_WIRE index into these
        /// wires.
        /// </summary>
        private const int CONTROLS_SIGNALS_PER_DIRECTION = 3;
        /// <summary>
        /// Input count of each clock mux, and wire count of each dummy clock bus. Jacks 0..15 are
        /// inputs.
        /// </summary>
        private const int CLOCK_INPUTS = 16;
        /// <summary>
        /// Input count of the clock-enable muxes. Enable jacks 1..3 receive DSI wires in
        /// ConnectPA_DSI.
        /// </summary>
        private const int ENABLE_INPUTS = 4;
        private const int RESET_INPUTS = 4;
        private const int CLOCK_WIRE = 0;    // Wire Ordering in Port Control Bus - Clock
        private const int ENABLE_WIRE = 1;   // Wire Ordering in Port Control Bus - Clock Enable
        private const int RESET_WIRE = 2;    // Wire Ordering in Port Control Bus - Clock Reset
        /// <summary>
        /// In ConnectPA_DSI this is added to DSI offsets 4..6, which gives clock mux jacks 13..15.
        /// </summary>
        private const int BUS_CLK_APP = 9;
        /// <summary>
        /// Bit width of one pin's drive-mode field in the PC register, so pin n starts at bit 3n.
        /// ConnectPA_DSI also subtracts it from offsets 4..6, which gives enable and reset jacks
        /// 1..3.
        /// </summary>
        private const int PIN_DM_FIELD_WIDTH = 3;
        /// <summary>
        /// Register map prefix of the port adapter instance. Index 3 gives "UDB_PA3", and the
        /// config section is named "UDB_PA_3".
        /// </summary>
        protected const string PA_PREFIX = "UDB_PA";

        #endregion

        #region CY_P4_GPIO.h constants

        /// <summary>
        /// GPIO IP versions are compared numerically. Code uses &lt;= GEN4, == P4A and &gt;=
        /// HOBTO_COMPLIANT to choose register layouts, so their order matters.
        /// </summary>
        private const int IP_VERSION_GEN4 = 1;          // CY_P4_IP_VERSION_GEN4
        private const int IP_VERSION_P4A = 2;           // CY_P4_IP_VERSION_P4A
        private const int IP_VERSION_HOBTO_COMPLIANT = 3;   // CY_P4_IP_VERSION_HOBTO_COMPLIANT

        private const string INTR_CONFIG_SUFFIX_PRE_HOBTO = "INTCFG"; // GPIOv1 suffix is INTCFG
        private const string INTR_CONFIG_SUFFIX_HOBTO = "INTR_CFG";   // GPIOv2+ suffix is INTR_CFG
        private const string INTR_STATUS_SUFFIX_PRE_HOBTO = "INTSTAT"; // GPIOv1 suffix is INTSTAT
        private const string INTR_STATUS_SUFFIX_HOBTO = "INTR";   // GPIOv2+ suffix is INTR

        /// <summary>
        /// PC register field names. When a field is absent, GpioConfig uses fixed bit positions for
        /// the hysteresis and slew fields and skips the input buffer mode.
        /// </summary>
        private const string PORT_OVT_HYST = "PORT_HYST_TRIM";
        private const string PORT_OVT_SLEW = "PORT_SLEW_CTL";
        private const string PORT_IBMODE = "PORT_IB_MODE_SEL";

        #endregion

        #region Members

        /// <summary>
        /// The six muxes built in CreateBoxes. Each selects one input jack, and the jack at index
        /// NumMJacks drives a control bus wire.
        /// </summary>
        private CyMuxBox m_inClockMux;
        private CyMuxBox m_inClockEnableMux;
        private CyMuxBox m_inResetMux;
        private CyMuxBox m_outClockMux;
        private CyMuxBox m_outClockEnableMux;
        private CyMuxBox m_outResetMux;
        /// <summary>
        /// Three-wire buses, one per direction. Wires 0, 1 and 2 carry clock, enable and reset from
        /// the muxes.
        /// </summary>
        private CyPkBus m_inClockResetBus;
        private CyPkBus m_outClockResetBus;
        /// <summary>
        /// Buses with one wire per mux input, so every input jack is bound to a wire even when
        /// nothing else drives it.
        /// </summary>
        private CyPkBus m_dummyInClockMuxBus;
        private CyPkBus m_dummyInClockEnMuxBus;
        private CyPkBus m_dummyInResetMuxBus;
        private CyPkBus m_dummyOutClockMuxBus;
        private CyPkBus m_dummyOutClockEnMuxBus;
        private CyPkBus m_dummyOutResetMuxBus;
        /// <summary>
        /// Prefix put before register block names. It is empty when the three-argument constructor
        /// is used.
        /// </summary>
        protected readonly string ParentRdlPrefix;

        /// <summary>
        /// Holds the value RdlPrefix computes on first read. Null means not yet computed.
        /// </summary>
        protected string m_rdlPrefix;

        #endregion

        #region Constructors

        /// <summary>
        /// Passes an empty parent prefix, so register names begin directly with "PRT" or "SIOPRT".
        /// </summary>
        public CyM0S8IOPort(CyM0S8Chip owner, CyPkIOPortLocation loc, string ioPortName) :
            this(owner, loc, ioPortName, string.Empty)
        {
        }

        /// <summary>
        /// Only stores the parent prefix. Buses, muxes and wiring are built later by the
        /// CreateHodsAndBuses and CreateBoxes overrides.
        /// </summary>
        public CyM0S8IOPort(CyM0S8Chip owner, CyPkIOPortLocation loc, string ioPortName, string parentRdlBlock)
            : base(owner, loc, ioPortName)
        {
            ParentRdlPrefix = parentRdlBlock;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Names this port's register block. Gen4 devices use the pin model's SIO index ("SIOPRT1"
        /// for SIO index 1). Otherwise they use the GPIO index, or PortId when that is negative
        /// ("PRT2"). Other devices use RealPortId. The result is cached, so later pin model changes
        /// do not alter it.
        /// </summary>
        private string RdlPrefix
        {
            get
            {
                if (m_rdlPrefix == null)
                {
                    if (CyDcUtils.IsPSoC4Gen4(Chip.DeviceNode))
                    {
                        var pinModel = PinModel;
                        int idx = pinModel.GetSIOPortIndex(Location.PortId);
                        // A non-negative SIO index means the port is an SIO port, and that takes
                        // priority over a GPIO index.
                        if (idx >= 0)
                        {
                            m_rdlPrefix = String.Format("{0}SIOPRT{1}", ParentRdlPrefix, idx);
                        }
                        else
                        {
                            idx = pinModel.GetGPIOPortIndex(Location.PortId);
                            if (idx < 0)
                            {
                                // With neither a GPIO nor an SIO index, the logical PortId becomes
                                // the register index.
                                idx = Location.PortId;
                            }
                            m_rdlPrefix = String.Format("{0}PRT{1}", ParentRdlPrefix, (int) idx);
                        }
                    }
                    else
                    {
                        m_rdlPrefix = String.Format("{0}PRT{1}", ParentRdlPrefix, Location.RealPortId);
                    }
                }
                return m_rdlPrefix;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the base setup first, then allocates eight buses. Each bus takes a fresh id from
        /// chip.GetNextBusAllocId, so every bus gets its own location. CreateBoxes reads wires from
        /// all eight buses, so it needs this method to have run.
        /// </summary>
        protected override void CreateHodsAndBuses()
        {
            base.CreateHodsAndBuses();

            CyPkChip chip = CyPkChip.FindRoot(this);

            /*need 3 wires in the bus, one for clock, one for enable, one for reset*/
            CyPkBusLocation busLoc = new CyPkBusLocation(chip.Location.ChipId,
                (int)chip.GetNextBusAllocId(), (CyPkLocation)this.Location);
            // Input-side control bus. The mux outputs for input clock, enable and reset attach to
            // its three wires.
            m_inClockResetBus = new CyPkBus(this, busLoc, CONTROLS_SIGNALS_PER_DIRECTION,
                CLOCK_WIRE, ENABLE_WIRE, CyPkBus.BusType.IO, Name + "_in_ctrl_bus");

            busLoc = new CyPkBusLocation(chip.Location.ChipId,
                (int)chip.GetNextBusAllocId(), (CyPkLocation)this.Location);
            // Output-side control bus for the three output muxes.
            m_outClockResetBus = new CyPkBus(this, busLoc, CONTROLS_SIGNALS_PER_DIRECTION,
                CLOCK_WIRE, ENABLE_WIRE, CyPkBus.BusType.IO, Name + "_out_ctrl_bus");

            busLoc = new CyPkBusLocation(chip.Location.ChipId,
                (int)chip.GetNextBusAllocId(), (CyPkLocation)this.Location);
            // One wire per clock mux input, 16 in all. The enable and reset dummy buses get 4
            // each.
            m_dummyInClockMuxBus = new CyPkBus(this, busLoc, CLOCK_INPUTS,
                0, 1, CyPkBus.BusType.IO, Name + "_in_clk_mux_dummy_bus");

            busLoc = new CyPkBusLocation(chip.Location.ChipId,
                (int)chip.GetNextBusAllocId(), (CyPkLocation)this.Location);
            m_dummyInClockEnMuxBus = new CyPkBus(this, busLoc, ENABLE_INPUTS,
                0, 1, CyPkBus.BusType.IO, Name + "_in_clk_en_mux_dummy_bus");

            busLoc = new CyPkBusLocation(chip.Location.ChipId,
                (int)chip.GetNextBusAllocId(), (CyPkLocation)this.Location);
            m_dummyInResetMuxBus = new CyPkBus(this, busLoc, RESET_INPUTS,
                0, 1, CyPkBus.BusType.IO, Name + "_in_reset_mux_dummy_bus");

            busLoc = new CyPkBusLocation(chip.Location.ChipId,
                (int)chip.GetNextBusAllocId(), (CyPkLocation)this.Location);
            m_dummyOutClockMuxBus = new CyPkBus(this, busLoc, CLOCK_INPUTS,
                0, 1, CyPkBus.BusType.IO, Name + "_out_clk_mux_dummy_bus");

            busLoc = new CyPkBusLocation(chip.Location.ChipId,
                (int)chip.GetNextBusAllocId(), (CyPkLocation)this.Location);
            m_dummyOutClockEnMuxBus = new CyPkBus(this, busLoc, ENABLE_INPUTS,
                0, 1, CyPkBus.BusType.IO, Name + "_out_clk_en_mux_dummy_bus");

            busLoc = new CyPkBusLocation(chip.Location.ChipId,
                (int)chip.GetNextBusAllocId(), (CyPkLocation)this.Location);
            m_dummyOutResetMuxBus = new CyPkBus(this, busLoc, RESET_INPUTS,
                0, 1, CyPkBus.BusType.IO, Name + "_out_reset_mux_dummy_bus");

            // Each control bus gets wires 0..2, each spanning the bus's own track range.
            for (int inClkResetWireIndex = 0; inClkResetWireIndex < CONTROLS_SIGNALS_PER_DIRECTION; inClkResetWireIndex++)
            {
                new CyWire(m_inClockResetBus, inClkResetWireIndex,
                    m_inClockResetBus.OwnedTrackStart, m_inClockResetBus.OwnedTrackEnd);   // bus will remain as a proxy for in clock sources
                new CyWire(m_outClockResetBus, inClkResetWireIndex,
                    m_outClockResetBus.OwnedTrackStart, m_outClockResetBus.OwnedTrackEnd); // bus will remain as a proxy for out clock sources
            }

            // Wires 0..15 on both dummy clock buses. CreateBoxes connects clock mux input jack i
            // to wire i.
            for (int inClkMuxWireIndex = 0; inClkMuxWireIndex < CLOCK_INPUTS; inClkMuxWireIndex++)
            {
                new CyWire(m_dummyInClockMuxBus, inClkMuxWireIndex,
                    m_dummyInClockMuxBus.OwnedTrackStart, m_dummyInClockMuxBus.OwnedTrackEnd);
                new CyWire(m_dummyOutClockMuxBus, inClkMuxWireIndex,
                    m_dummyOutClockMuxBus.OwnedTrackStart, m_dummyOutClockMuxBus.OwnedTrackEnd);
            }
            // Wires 0..3 on both dummy enable buses.
            for (int inClkEnMuxWireIndex = 0; inClkEnMuxWireIndex < ENABLE_INPUTS; inClkEnMuxWireIndex++)
            {
                new CyWire(m_dummyInClockEnMuxBus, inClkEnMuxWireIndex,
                  m_dummyInClockEnMuxBus.OwnedTrackStart, m_dummyInClockEnMuxBus.OwnedTrackEnd);
                new CyWire(m_dummyOutClockEnMuxBus, inClkEnMuxWireIndex,
                    m_dummyOutClockEnMuxBus.OwnedTrackStart, m_dummyOutClockEnMuxBus.OwnedTrackEnd);
            }
            // Wires 0..3 on both dummy reset buses.
            for (int resetMuxWireIndex = 0; resetMuxWireIndex < RESET_INPUTS; resetMuxWireIndex++)
            {
                new CyWire(m_dummyInResetMuxBus, resetMuxWireIndex,
                    m_dummyInResetMuxBus.OwnedTrackStart, m_dummyInResetMuxBus.OwnedTrackEnd);
                new CyWire(m_dummyOutResetMuxBus, resetMuxWireIndex,
                    m_dummyOutResetMuxBus.OwnedTrackStart, m_dummyOutResetMuxBus.OwnedTrackEnd);
            }
        }

        /// <summary>
        /// Builds CyM0S8IOBox instances. CreateBoxes casts m_ioBoxes entries to that type and uses
        /// their control jacks.
        /// </summary>
        protected override CyPkIOBox CreateIoBox(CyPkIOBoxLocation loc, int idx)
        {
            return new CyM0S8IOBox(this, loc, "IO_" + idx);
        }

        /// <summary>
        /// Builds the six muxes in a fixed order: in clock, in enable, in reset, out clock, out
        /// enable, out reset. Their location indices are 0..5. Each output jack goes to its control
        /// bus wire, each input jack to a dummy bus wire, and then each IO box's control jacks go
        /// to control bus wires.
        /// </summary>
        protected override void CreateBoxes()
        {
            base.CreateBoxes();

            // Post-increment gives the six muxes location indices 0 through 5 in creation order.
            byte muxIdx = 0;
            CyPkIOPortMuxLocation muxLoc = new CyPkIOPortMuxLocation(Location, muxIdx++);
            m_inClockMux = new CyMuxBox(this, muxLoc, "inClock_" + CLOCK_INPUTS + "_to_1_mux", CLOCK_INPUTS, 1);// default mux config for chop-level clocks
            // Initialize is called before jacks are read, so GetOwnedJackAt is used only after it.
            m_inClockMux.Initialize();

            // Connect the mux output jack to the control bus wire; needed only for verilog netlist generation.
            CyWire wire = m_inClockResetBus.GetOwnedWireAt(CLOCK_WIRE, 0);
            // The jack at index NumMJacks is the mux output. Input jacks 0..N-1 are wired to the
            // dummy bus in the loops below.
            CyJack jack = m_inClockMux.GetOwnedJackAt(m_inClockMux.SwitchPattern.NumMJacks);
            jack.ConnectToWire(wire);

            muxLoc = new CyPkIOPortMuxLocation(Location, muxIdx++);
            m_inClockEnableMux = new CyMuxBox(this, muxLoc, "inClockEnable_" + ENABLE_INPUTS + "_to_1_mux", ENABLE_INPUTS, 1);// default mux config for chop-level clock enables
            m_inClockEnableMux.Initialize();

            // Connect the mux output jack to the control bus wire; needed only for verilog netlist generation.
            wire = m_inClockResetBus.GetOwnedWireAt(ENABLE_WIRE, 0);
            jack = m_inClockEnableMux.GetOwnedJackAt(m_inClockEnableMux.SwitchPattern.NumMJacks);
            jack.ConnectToWire(wire);

            muxLoc = new CyPkIOPortMuxLocation(Location, muxIdx++);
            m_inResetMux = new CyMuxBox(this, muxLoc, "inReset_" + RESET_INPUTS + "_to_1_mux", RESET_INPUTS, 1);// default mux config for chop-level resets
            m_inResetMux.Initialize();

            // Connect the mux output jack to the control bus wire; needed only for verilog netlist generation.
            wire = m_inClockResetBus.GetOwnedWireAt(RESET_WIRE, 0);
            jack = m_inResetMux.GetOwnedJackAt(m_inResetMux.SwitchPattern.NumMJacks);
            jack.ConnectToWire(wire);

            muxLoc = new CyPkIOPortMuxLocation(Location, muxIdx++);
            m_outClockMux = new CyMuxBox(this, muxLoc, "outClock_" + CLOCK_INPUTS + "_to_1_mux", CLOCK_INPUTS, 1);// default mux config for chop-level clocks
            m_outClockMux.Initialize();

            // Connect the mux output jack to the control bus wire; needed only for verilog netlist generation.
            wire = m_outClockResetBus.GetOwnedWireAt(CLOCK_WIRE, 0);
            jack = m_outClockMux.GetOwnedJackAt(m_outClockMux.SwitchPattern.NumMJacks);
            jack.ConnectToWire(wire);

            muxLoc = new CyPkIOPortMuxLocation(Location, muxIdx++);
            m_outClockEnableMux = new CyMuxBox(this, muxLoc, "outClockEnable_" + ENABLE_INPUTS + "_to_1_mux", ENABLE_INPUTS, 1);// default mux config for chop-level clock enables
            m_outClockEnableMux.Initialize();

            // Connect the mux output jack to the control bus wire; needed only for verilog netlist generation.
            wire = m_outClockResetBus.GetOwnedWireAt(ENABLE_WIRE, 0);
            jack = m_outClockEnableMux.GetOwnedJackAt(m_outClockEnableMux.SwitchPattern.NumMJacks);
            jack.ConnectToWire(wire);

            muxLoc = new CyPkIOPortMuxLocation(Location, muxIdx++);
            m_outResetMux = new CyMuxBox(this, muxLoc, "outReset_" + RESET_INPUTS + "_to_1_mux", RESET_INPUTS, 1);// default mux config for chop-level resets
            m_outResetMux.Initialize();

            // Connect the mux output jack to the control bus wire; needed only for verilog netlist generation.
            wire = m_outClockResetBus.GetOwnedWireAt(RESET_WIRE, 0);
            jack = m_outResetMux.GetOwnedJackAt(m_outResetMux.SwitchPattern.NumMJacks);
            jack.ConnectToWire(wire);

            // Clock mux input jack i goes to dummy wire i on both sides. ConnectPA_DSI later also
            // attaches jacks 13..15 to DSI wires.
            for (int clkIdx = 0; clkIdx < CLOCK_INPUTS; clkIdx++)
            {
                wire = m_dummyInClockMuxBus.GetOwnedWireAt(clkIdx, 0);
                jack = m_inClockMux.GetOwnedJackAt(clkIdx);
                jack.ConnectToWire(wire);

                wire = m_dummyOutClockMuxBus.GetOwnedWireAt(clkIdx, 0);
                jack = m_outClockMux.GetOwnedJackAt(clkIdx);
                jack.ConnectToWire(wire);
            }
            // Same per-input wiring for the four-input clock-enable muxes.
            for (int enIdx = 0; enIdx < ENABLE_INPUTS; enIdx++)
            {
                wire = m_dummyInClockEnMuxBus.GetOwnedWireAt(enIdx, 0);
                jack = m_inClockEnableMux.GetOwnedJackAt(enIdx);
                jack.ConnectToWire(wire);

                wire = m_dummyOutClockEnMuxBus.GetOwnedWireAt(enIdx, 0);
                jack = m_outClockEnableMux.GetOwnedJackAt(enIdx);
                jack.ConnectToWire(wire);
            }
            // Same per-input wiring for the four-input reset muxes.
            for (int reserstIdx = 0; reserstIdx < RESET_INPUTS; reserstIdx++)
            {
                wire = m_dummyInResetMuxBus.GetOwnedWireAt(reserstIdx, 0);
                jack = m_inResetMux.GetOwnedJackAt(reserstIdx);
                jack.ConnectToWire(wire);

                wire = m_dummyOutResetMuxBus.GetOwnedWireAt(reserstIdx, 0);
                jack = m_outResetMux.GetOwnedJackAt(reserstIdx);
                jack.ConnectToWire(wire);
            }

            // Loops over the device's IO box count per port, taken from the root chip's
            // parameters. Entries are cast to CyM0S8IOBox and dereferenced, so each slot up to
            // that count must hold one.
            for (int i = 0; i < CyPkChip.FindRoot(this).DeviceNode.DeviceParams.NumIoBoxesPerPort; i++)
            {
                CyM0S8IOBox ioBox = this.m_ioBoxes[i] as CyM0S8IOBox;

                // Connect IOBox and PortAdapter
                wire = m_inClockResetBus.GetOwnedWireAt(CLOCK_WIRE, 0);
                ioBox.InClock.ConnectToWire(wire);

                wire = m_inClockResetBus.GetOwnedWireAt(ENABLE_WIRE, 0);
                ioBox.InClockEnable.ConnectToWire(wire);

                wire = m_inClockResetBus.GetOwnedWireAt(RESET_WIRE, 0);
                ioBox.InReset.ConnectToWire(wire);

                // The Out* jacks of the IO box are also attached to wires of m_inClockResetBus,
                // the same wires as the In* jacks above.
                wire = m_inClockResetBus.GetOwnedWireAt(CLOCK_WIRE, 0);
                ioBox.OutClock.ConnectToWire(wire);

                wire = m_inClockResetBus.GetOwnedWireAt(ENABLE_WIRE, 0);
                ioBox.OutClockEnable.ConnectToWire(wire);

                wire = m_inClockResetBus.GetOwnedWireAt(RESET_WIRE, 0);
                ioBox.OutReset.ConnectToWire(wire);
            }
        }

        /// <summary>
        /// Feeds three DSI wires into all six muxes. It must run after CreateBoxes, because it
        /// reads the mux fields. If the DSI location of this port cannot be found, it asserts in
        /// debug builds and returns without wiring anything.
        /// </summary>
        public void ConnectPA_DSI()
        {
            CyPkChip chip = CyPkChip.FindRoot(this);

            CyDSILocation dsiLoc = chip.DeviceNode.DeviceParams.LocationOnDSI(DSI_BLOCK_NAME, Location.PortId, DSI_SIGNAL_NAME_IN, 0);
            Debug.Assert(dsiLoc != null);
            if (dsiLoc == null)
                return;

            // Offsets 4..6 give DSI signal ids 28..30. Clock mux jacks are offset+9 = 13..15
            // (DSI_0..DSI_2 in PortAdapterClockSource). Enable and reset jacks are offset-3 = 1..3
            // (DSI_0..DSI_2 in PortAdapterClockEnableSource).
            for (byte dsiSigOffset = 4; dsiSigOffset <= 6; dsiSigOffset++)
            {
                byte dsiSigId = (byte)(24 + dsiSigOffset);
                // Keeps the column and side of the port's DSI location and changes only the signal
                // id.
                CyDSILocation dsiLocForConn = new CyDSILocation(dsiLoc.Column, dsiLoc.Side, dsiSigId);

                if (dsiLocForConn != null)
                {
                    // The same chip DSI wire is fanned into the in and out variants of each mux,
                    // so both directions can select it.
                    CyWire dsiWireForConn = chip.GetDsiWire(dsiLocForConn);

                    CyJack jack = m_inClockMux.GetOwnedJackAt(dsiSigOffset + BUS_CLK_APP);

                    jack.ConnectToWire(dsiWireForConn);
                    jack = m_inClockEnableMux.GetOwnedJackAt(dsiSigOffset - PIN_DM_FIELD_WIDTH);
                    jack.ConnectToWire(dsiWireForConn);
                    jack = m_inResetMux.GetOwnedJackAt(dsiSigOffset - PIN_DM_FIELD_WIDTH);
                    jack.ConnectToWire(dsiWireForConn);

                    jack = m_outClockMux.GetOwnedJackAt(dsiSigOffset + BUS_CLK_APP);
                    jack.ConnectToWire(dsiWireForConn);
                    jack = m_outClockEnableMux.GetOwnedJackAt(dsiSigOffset - PIN_DM_FIELD_WIDTH);
                    jack.ConnectToWire(dsiWireForConn);
                    jack = m_outResetMux.GetOwnedJackAt(dsiSigOffset - PIN_DM_FIELD_WIDTH);
                    jack.ConnectToWire(dsiWireForConn);
                }
            }
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Accessors for the six muxes. They return null until CreateBoxes has run.
        /// </summary>
        protected CyMuxBox InClockMux
        {
            get { return m_inClockMux; }
        }

        protected CyMuxBox InClockEnableMux
        {
            get { return m_inClockEnableMux; }
        }

        protected CyMuxBox InResetMux
        {
            get { return m_inResetMux; }
        }

        protected CyMuxBox OutClockMux
        {
            get { return m_outClockMux; }
        }

        protected CyMuxBox OutClockEnableMux
        {
            get { return m_outClockEnableMux; }
        }

        protected CyMuxBox OutResetMux
        {
            get { return m_outResetMux; }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The enable mux's setting used as the CLKIN_EN_SEL value. An unset mux gives PIN_RC (0).
        /// </summary>
        private PortAdapterClockEnableSource PAClockInputEnable
        {
            get
            {
                if (InClockEnableMux.IsSet)
                {
                    return (PortAdapterClockEnableSource)InClockEnableMux.GetValue();
                }
                else
                {
                    return PortAdapterClockEnableSource.PIN_RC;
                }
            }
        }

        /// <summary>
        /// The first carrying cell with an FB and a need for input sync decides the mode. With a
        /// selected enable mux, POSEDGE or LEVEL comes from InEnableMode; any other mode lets the
        /// scan go on. With no selection, a missing or constant-one enable gives ON, else OFF. No
        /// match gives OFF.
        /// </summary>
        private ClkEnableSetting PAClockInputEnableMode
        {
            get
            {
                for (byte i = 0; i < this.IoBoxes.Count; i++)
                {
                    CyPkIOBox ioBox = (CyPkIOBox)this.IoBoxes[i];

                    if (ioBox != null && ioBox.IsCarryingCell)
                    {
                        CyPkIOCell ioCell = ioBox.CarriedAsCell as CyPkIOCell;
                        Debug.Assert(ioCell != null);

                        if (ioCell.FB != null && ioCell.InSyncNeeded)
                        {
                            // A negative mux value is taken as no selection throughout this class;
                            // unused output muxes are compared with -1 the same way.
                            if (InClockEnableMux.GetValue() >= 0)
                            {
                                if (ioCell.InEnableMode == CyEnableType.POSEDGE)
                                {
                                    return ClkEnableSetting.POSEDGE;
                                }
                                else if (ioCell.InEnableMode == CyEnableType.LEVEL)
                                {
                                    return ClkEnableSetting.LEVEL;
                                }
                            }
                            else
                            {
                                if (ioCell.InClkEnable == null || ioCell.InClkEnable.IsOne)
                                {
                                    return ClkEnableSetting.ON;
                                }
                                else
                                {
                                    return ClkEnableSetting.OFF;
                                }
                            }
                        }
                    }
                }
                return ClkEnableSetting.OFF;
            }
        }

        /// <summary>
        /// True if any qualifying input-sync cell has negative enable polarity while the input
        /// enable mux has a selection. Otherwise false.
        /// </summary>
        private bool PAClockInputEnableInverted
        {
            get
            {
                for (byte i = 0; i < this.IoBoxes.Count; i++)
                {
                    CyPkIOBox ioBox = (CyPkIOBox)this.IoBoxes[i];

                    if (ioBox != null && ioBox.IsCarryingCell)
                    {
                        CyPkIOCell ioCell = ioBox.CarriedAsCell as CyPkIOCell;
                        Debug.Assert(ioCell != null);

                        if (ioCell.FB != null && ioCell.InSyncNeeded)
                        {
                            if (InClockEnableMux.GetValue() >= 0
                                && CyArchBasic.IsNegativePol(ioCell.InClkEnablePolarity))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True if any carrying cell that needs input sync and has an FB reports an inverted input
        /// clock. Otherwise false.
        /// </summary>
        private bool PAClockInputInverted
        {
            get
            {
                for (byte i = 0; i < this.IoBoxes.Count; i++)
                {
                    CyPkIOBox ioBox = (CyPkIOBox)this.IoBoxes[i];

                    if (ioBox != null && ioBox.IsCarryingCell)
                    {
                        CyPkIOCell ioCell = ioBox.CarriedAsCell as CyPkIOCell;
                        Debug.Assert(ioCell != null);

                        if (ioCell.FB != null && ioCell.InSyncNeeded)
                        {
                            if (ioCell.IsInClockInverted)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Output counterpart of PAClockInputEnable. An unset output enable mux gives PIN_RC.
        /// </summary>
        private PortAdapterClockEnableSource PAClockOutputEnable
        {
            get
            {
                if (OutClockEnableMux.IsSet)
                {
                    return (PortAdapterClockEnableSource)OutClockEnableMux.GetValue();
                }
                else
                {
                    return PortAdapterClockEnableSource.PIN_RC;
                }
            }
        }

        /// <summary>
        /// Same rules as PAClockInputEnableMode, but cells qualify through NeedsOutClock and read
        /// OutEnableMode and OutClkEnable.
        /// </summary>
        private ClkEnableSetting PAClockOutputEnableMode
        {
            get
            {
                for (byte i = 0; i < this.IoBoxes.Count; i++)
                {
                    CyPkIOBox ioBox = (CyPkIOBox)this.IoBoxes[i];

                    if (ioBox != null && ioBox.IsCarryingCell)
                    {
                        CyPkIOCell ioCell = ioBox.CarriedAsCell as CyPkIOCell;
                        Debug.Assert(ioCell != null);
                        if (NeedsOutClock(ioCell))
                        {
                            if (OutClockEnableMux.GetValue() >= 0)
                            {
                                if (ioCell.OutEnableMode == CyEnableType.POSEDGE)
                                {
                                    return ClkEnableSetting.POSEDGE;
                                }
                                else if (ioCell.OutEnableMode == CyEnableType.LEVEL)
                                {
                                    return ClkEnableSetting.LEVEL;
                                }
                            }
                            else
                            {
                                if (ioCell.OutClkEnable == null || ioCell.OutClkEnable.IsOne)
                                {
                                    return ClkEnableSetting.ON;
                                }
                                else
                                {
                                    return ClkEnableSetting.OFF;
                                }
                            }
                        }
                    }
                }
                return ClkEnableSetting.OFF;
            }
        }

        /// <summary>
        /// True if any cell that needs the output clock has negative output enable polarity while
        /// the output enable mux has a selection.
        /// </summary>
        private bool PAClockOutputEnableInverted
        {
            get
            {
                for (byte i = 0; i < this.IoBoxes.Count; i++)
                {
                    CyPkIOBox ioBox = (CyPkIOBox)this.IoBoxes[i];

                    if (ioBox != null && ioBox.IsCarryingCell)
                    {
                        CyPkIOCell ioCell = ioBox.CarriedAsCell as CyPkIOCell;
                        Debug.Assert(ioCell != null);
                        bool isNeedOutClk = NeedsOutClock(ioCell);
                        if (isNeedOutClk)
                        {
                            if (OutClockEnableMux.GetValue() >= 0
                                && CyArchBasic.IsNegativePol(ioCell.OutClkEnablePolarity))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True if any cell that needs the output clock reports an inverted output clock.
        /// </summary>
        private bool PAClockOutputInverted
        {
            get
            {
                for (byte i = 0; i < this.IoBoxes.Count; i++)
                {
                    CyPkIOBox ioBox = (CyPkIOBox)this.IoBoxes[i];

                    if (ioBox != null && ioBox.IsCarryingCell)
                    {
                        CyPkIOCell ioCell = ioBox.CarriedAsCell as CyPkIOCell;
                        Debug.Assert(ioCell != null);
                        bool isNeedOutClk = NeedsOutClock(ioCell);
                        if (isNeedOutClk)
                        {
                            if (ioCell.IsOutClockInverted)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// A cell needs the port's output clock in three cases. Its Input is driven and output sync
        /// is needed. Or it has an OE signal with SYNC chosen. Or its output mode is CLOCK. Checks
        /// run in that order and stop at the first true one.
        /// </summary>
        private static bool NeedsOutClock(CyPkIOCell ioCell)
        {
            if (ioCell.Input != null && ioCell.OutSyncNeeded)
            {
                return true;
            }

            bool oeEnable;
            if (ioCell.GetOE(out oeEnable) != null && ioCell.OESyncOption == CyPkIOCell.SyncSetting.SYNC)
            {
                return true;
            }

            return ioCell.OutputMode == CyPkIOCell.OutModeSetting.CLOCK;
        }

        /// <summary>
        /// CLKIN_SEL value. An unset mux gives HF_CLK (9). For settings 0..7 it returns the ClockId
        /// of the signal on that jack, not the jack number. So setting 2 with a clock whose ClockId
        /// is 5 gives 5. Other settings, such as 13 for DSI_0, pass through.
        /// </summary>
        public PortAdapterClockSource PAClockInputSource
        {
            get
            {
                if (!InClockMux.IsSet)
                {
                    return PortAdapterClockSource.HF_CLK;
                }
                // For Input clock case
                else
                {
                    int inClockMuxConfigSetting = InClockMux.GetValue();
                    if (inClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_0
                        || inClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_1
                        || inClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_2
                        || inClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_3
                        || inClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_4
                        || inClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_5
                        || inClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_6
                        || inClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_7)
                    {
                        // Reads the signal on the selected jack, so a clock must be connected
                        // there when one of settings 0..7 is chosen.
                        CyJack dataClk = InClockMux.GetOwnedJackAt((int)inClockMuxConfigSetting);
                        return (PortAdapterClockSource)dataClk.Signal.ClockId;
                    }
                    else
                    {
                        return (PortAdapterClockSource)inClockMuxConfigSetting;
                    }
                }
            }
        }

        /// <summary>
        /// CLKOUT_SEL value. It follows the same rules as PAClockInputSource, using the output
        /// clock mux.
        /// </summary>
        public PortAdapterClockSource PAClockOutputSource
        {
            get
            {
                if (!OutClockMux.IsSet)
                {
                    return PortAdapterClockSource.HF_CLK;
                }
                // For Output clock case
                else
                {
                    int outClockMuxConfigSetting = OutClockMux.GetValue();
                    if (outClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_0
                        || outClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_1
                        || outClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_2
                        || outClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_3
                        || outClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_4
                        || outClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_5
                        || outClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_6
                        || outClockMuxConfigSetting == (int)PortAdapterClockSource.DCLK_7)
                    {
                        CyJack dataClk = OutClockMux.GetOwnedJackAt((int)outClockMuxConfigSetting);
                        return (PortAdapterClockSource)dataClk.Signal.ClockId;
                    }
                    else
                    {
                        return (PortAdapterClockSource)outClockMuxConfigSetting;
                    }
                }
            }
        }

        /// <summary>
        /// RES_IN_SEL value. It is the input reset mux setting, or PIN_RC when the mux is unset.
        /// </summary>
        private PortAdapterClockEnableSource PAResetInputSource
        {
            get
            {
                if (InResetMux.IsSet)
                {
                    return (PortAdapterClockEnableSource)InResetMux.GetValue();
                }
                else
                {
                    return PortAdapterClockEnableSource.PIN_RC;
                }
            }
        }

        /// <summary>
        /// Only the first carrying IO box in box order is checked. Its input reset polarity
        /// decides, and later boxes are never looked at. With no reset selection the result is
        /// false.
        /// </summary>
        private bool PAResetInputInverted
        {
            get
            {
                if (InResetMux.GetValue() >= 0)
                {
                    for (byte i = 0; i < this.IoBoxes.Count; i++)
                    {
                        CyPkIOBox ioBox = (CyPkIOBox)this.IoBoxes[i];

                        if (ioBox != null && ioBox.IsCarryingCell)
                        {
                            CyPkIOCell ioCell = ioBox.CarriedAsCell as CyPkIOCell;
                            Debug.Assert(ioCell != null);

                            CyPolarity pol;
                            ioCell.GetInReset(out pol);
                            return CyArchBasic.IsNegativePol(pol);
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// RES_OUT_SEL value. It is the output reset mux setting, or PIN_RC when unset.
        /// </summary>
        private PortAdapterClockEnableSource PAResetOutputSource
        {
            get
            {
                if (OutResetMux.IsSet)
                {
                    return (PortAdapterClockEnableSource)OutResetMux.GetValue();
                }
                else
                {
                    return PortAdapterClockEnableSource.PIN_RC;
                }
            }
        }

        /// <summary>
        /// Output counterpart of PAResetInputInverted. The first carrying box's output reset
        /// polarity decides.
        /// </summary>
        private bool PAResetOutputInverted
        {
            get
            {
                if (OutResetMux.GetValue() >= 0)
                {
                    for (byte i = 0; i < this.IoBoxes.Count; i++)
                    {
                        CyPkIOBox ioBox = (CyPkIOBox)this.IoBoxes[i];

                        if (ioBox != null && ioBox.IsCarryingCell)
                        {
                            CyPkIOCell ioCell = ioBox.CarriedAsCell as CyPkIOCell;
                            Debug.Assert(ioCell != null);

                            CyPolarity pol;
                            ioCell.GetOutReset(out pol);
                            return CyArchBasic.IsNegativePol(pol);
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Depends only on whether the input reset mux has a setting. No cell is consulted.
        /// </summary>
        private bool PAResetInputEnabled
        {
            get
            {
                return InResetMux.IsSet;
            }
        }

        /// <summary>
        /// With an output reset selection, the first carrying box's UseOutputReset flag decides.
        /// Otherwise false.
        /// </summary>
        private bool PAResetOutputEnabled
        {
            get
            {
                if (OutResetMux.GetValue() >= 0)
                {
                    for (byte i = 0; i < this.IoBoxes.Count; i++)
                    {
                        CyPkIOBox ioBox = (CyPkIOBox)this.IoBoxes[i];

                        if (ioBox != null && ioBox.IsCarryingCell)
                        {
                            CyPkIOCell ioCell = ioBox.CarriedAsCell as CyPkIOCell;
                            Debug.Assert(ioCell != null);

                            return ioCell.UseOutputReset;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// With an output reset selection, the first carrying box's UseOEReset flag decides.
        /// Otherwise false.
        /// </summary>
        private bool PAResetOEEnabled
        {
            get
            {
                if (OutResetMux.GetValue() >= 0)
                {
                    for (byte i = 0; i < this.IoBoxes.Count; i++)
                    {
                        CyPkIOBox ioBox = (CyPkIOBox)this.IoBoxes[i];

                        if (ioBox != null && ioBox.IsCarryingCell)
                        {
                            CyPkIOCell ioCell = ioBox.CarriedAsCell as CyPkIOCell;
                            Debug.Assert(ioCell != null);

                            return ioCell.UseOEReset;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Fetched from the design-wide resource manager on every read, not cached.
        /// </summary>
        private CyPkPinModel PinModel
        {
            get
            {
                CyDWRMgr dwrMgr = ((CyPkDB)Design.DB).DWRMgr;
                return dwrMgr.GetResourceModel<CyPkPinModel>(CyResourceType.PIN_E);
            }
        }

        /// <summary>
        /// The pin model's GPIO index of this port, or its SIO index when there is no GPIO index.
        /// It can stay negative if neither exists. The header __PORT defines print this value.
        /// </summary>
        private int RealPortIdx
        {
            get
            {
                var pinModel = PinModel;

                int idx = pinModel.GetGPIOPortIndex(Location.PortId);
                if (idx < 0)
                {
                    idx = pinModel.GetSIOPortIndex(Location.PortId);
                }
                return idx;
            }
        }

        /// <summary>
        /// True when any non-null IO box is burned for one of the given reasons. An empty list
        /// gives false.
        /// </summary>
        private bool ContainedBurnedPin(params CyPkIOBox.BurnReason[] burnReasons)
        {
            foreach (CyPkIOBox io in IoBoxes.NonNull)
            {
                foreach (CyPkIOBox.BurnReason burnReason in burnReasons)
                {
                    if (io.Burned == burnReason)
                    {
                        return true;
                    } 
                }
            }
            return false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Port adapter number. It is the horizontal channel hardware number at the side and column
        /// of the port's DSI location. It is -1 when there is no DSI location, or on a device
        /// matched by CyDcUtils.IsPSoC4A for port 4. Callers treat a negative result as having no
        /// port adapter.
        /// </summary>
        protected int GetPortAdapterIndex()
        {
            CyDSILocation dsiLocForConn = Chip.DeviceNode.DeviceParams.LocationOnDSI(DSI_BLOCK_NAME, Location.PortId, DSI_SIGNAL_NAME_IN, 0);
            if ((dsiLocForConn == null) || (CyDcUtils.IsPSoC4A(Chip.DeviceNode) && (Location.PortId == 4)))
            {
                return -1;
            }
            return CyPkHozChanSwitch.GetHVCHardwareNumber((byte)dsiLocForConn.Side, dsiLocForConn.Column,
                Chip.DeviceNode);
        }

        /// <summary>
        /// Builds the port's configuration. Ports that carry no pin and have no XRES, SWD or
        /// external-clock burn get default sections and return early. Otherwise the adapter section
        /// comes first, then the pin registers are filled as 32-bit words and copied byte by byte
        /// into the final section.
        /// </summary>
        public override CyConfigBits GeneratePhysicalBitstream()
        {
            var ipVersion = ((CyPkChip) Chip).Params.GpioVersion;

            CyConfigBits configBits = new CyConfigBits();
            CyDWRMgr dwrMgr = ((CyPkDB)Design.DB).DWRMgr;
            CyPkPinModel pinModel = dwrMgr.GetResourceModel<CyPkPinModel>(CyResourceType.PIN_E);

            bool isVdda2x = false;
            // Stops at the first pad whose function is VDDA2x. That one pad switches the whole
            // port to the longer SIO register count.
            for (int io = 0; io < (int) m_ioBoxes.Count && !isVdda2x; ++io)
            {
                var pad = pinModel.GetPadFromPackageOrFitter(Location.RealPortId, io);
                isVdda2x = pad != null && pad.Function == CyPadType.VDDA2x;
            }

            //*********** IO Configs and PA Configs that can exist at the same time. ***************
            int pinConfigWordCount = (isVdda2x && ipVersion <= IP_VERSION_GEN4) ? SIO_REGISTER_COUNT : GPIO_REGISTER_COUNT;
            // A negative index leaves paReg null, and then no adapter section is emitted on either
            // path.
            var portAdapterConfig = GetPortAdapterIndex();
            // address of PortAdapterReg
            CyBlockElement paReg = (portAdapterConfig >= 0)
                ? Chip.DeviceNode.RegisterMap.GetElementByFullName(PA_PREFIX + (int) portAdapterConfig)
                : null;

            // can't burn pin and burn PA
            // Use this inverse test since there are some different "keep out" conditions
            if (!IsCarryingAPin && !ContainedBurnedPin(CyPkIOBox.BurnReason.XresEnabled,
                CyPkIOBox.BurnReason.SWDDebugEnabled, CyPkIOBox.BurnReason.ExtClkEnabled))
            {
                // not carrying a pin
                bool isHsiom = false;
                // Stops at the first pad with VREF capability. One such pad selects the
                // split-section layout below.
                foreach (CyPkIOBox io in IoBoxes.NonNull)
                {
                    var pad = pinModel.GetPadFromPackageOrFitter(Location.PortId, io.Location.IoId);
                    if (pad != null && pad.HasIoCapability(CyIOCapability.VREF))
                    {
                        isHsiom = true;
                        break;
                    }
                }
                if (isHsiom)
                {
                    // Three sections start at _DR, _PC and the interrupt config register, with 8,
                    // 4 and (words-3)*4 bytes. With 7 words the last one spans 16 bytes. All three
                    // share the name "IOPINS0_" plus the PortId.
                    var settingsReg = Chip.DeviceNode.RegisterMap.GetElementByFullName(RdlPrefix + "_DR");
                    var modeReg = Chip.DeviceNode.RegisterMap.GetElementByFullName(RdlPrefix + "_PC");
                    var isrMaskReg = Chip.DeviceNode.RegisterMap.GetElementByFullName(IntCfgName);

                    var drSec = new CyConfigBitsSection("IOPINS0_" + Location.PortId, settingsReg, CyDevSection.DEV_REG, 
                        ConfigBitsWordSize.ONE, SIO_REGISTER_COUNT, this)
                                    {
                                        InitializationType = CyConfigBitsSection.InitType.UNMASKED
                                    };
                    var pcSec = new CyConfigBitsSection("IOPINS0_" + Location.PortId, modeReg, CyDevSection.DEV_REG, 
                        ConfigBitsWordSize.ONE, 4, this)
                                    {
                                        InitializationType = CyConfigBitsSection.InitType.SIO
                                    };
                    var cfgSec = new CyConfigBitsSection("IOPINS0_" + Location.PortId, isrMaskReg, CyDevSection.DEV_REG, 
                        ConfigBitsWordSize.ONE, (pinConfigWordCount - 3)*4, this)
                                     {
                                         InitializationType = CyConfigBitsSection.InitType.UNMASKED
                                     };
                    configBits.Append(drSec);
                    configBits.Append(pcSec);
                    configBits.Append(cfgSec);
                }

                // IO is not carrying a pin
                else
                {
                    // Without VREF pads, one section covers all pin words, words*4 bytes from the
                    // port base register.
                    var cfgSec = new CyConfigBitsSection("IOPINS0_" + Location.PortId, GetPrtPinsBaseReg(),
                        CyDevSection.DEV_REG, ConfigBitsWordSize.ONE, pinConfigWordCount*4, this)
                                     {
                                         InitializationType = CyConfigBitsSection.InitType.UNMASKED,
                                     };
                    configBits.Append(cfgSec);
                }

                // The adapter section is still emitted, with default contents and no computed
                // fields.
                if (paReg != null)
                {
                    var portAdapterCfgSec = new CyConfigBitsSection(PA_PREFIX + "_" + portAdapterConfig, paReg, CyDevSection.DEV_PA_GPIO, 
                        ConfigBitsWordSize.ONE, PA_REGISTER_COUNT, this)
                                                {InitializationType = CyConfigBitsSection.InitType.UNMASKED};
                    configBits.Append(portAdapterCfgSec);
                }
                return configBits;
            }

            // The adapter section is appended before the pin section, so the emitted order is
            // adapter then pins.
            if (paReg != null)
            {
                configBits.Append(GeneratePortAdapterPhysicalBitstream(paReg));
            }

            #region PinConfig
            //
            // Construct a table collecting the pin controls and their associated settings in the desired order
            //
            var pinConfigFlipped = new CyConfigBitsSection("TMP_IOPINS0_" + Location.PortId, GetPrtPinsBaseReg(),
                CyDevSection.DEV_REG, ConfigBitsWordSize.FOUR, pinConfigWordCount, this);

            // Bit n of the Dr word takes the InitValue of the cell on IO n. Cells with value 1 on
            // IO 0 and IO 3 give 0b1001 = 9.
            uint pd = 0;
            foreach (CyPkIOBox io in IoBoxes.NonNull)
            {
                var ioCell = io.Carrying as CyPkIOCell;
                if (ioCell == null)
                {
                    continue;
                }
                int n = io.Location.IoId;
                pd |= (uint) (ioCell.InitValue << n);
            }
            pinConfigFlipped.SetWord(0, pd);

            // GpioConfig builds this up across pins. It is written to the IntCfg word after the
            // loop.
            uint intCfg = 0;
            CyRegister intCfgMask = (CyRegister) Chip.DeviceNode.RegisterMap.GetElementByFullName(IntCfgName);
            CyRegister intStatReg = (CyRegister) Chip.DeviceNode.RegisterMap.GetElementByFullName(RdlPrefix + "_DR");
            CyRegister pcReg = (CyRegister) Chip.DeviceNode.RegisterMap.GetElementByFullName(RdlPrefix + "_PC");
            // These stay null when the PC register is not in the map. GpioConfig then uses fixed
            // bit positions for hysteresis and slew, and skips the input buffer mode.
            CyRegField ovtHystField = pcReg == null ? null : pcReg.GetFieldByName(PORT_OVT_HYST);
            CyRegField ovtSlewField = pcReg == null ? null : pcReg.GetFieldByName(PORT_OVT_SLEW);
            CyRegField ibModeField = pcReg == null ? null : pcReg.GetFieldByName(PORT_IBMODE);
            CyRegister sioReg = (CyRegister)Chip.DeviceNode.RegisterMap.GetElementByFullName(RdlPrefix + "_SIO");
            // Word index of the SIO register, from its byte distance to the port base divided by
            // 4. A register at base+0x1C gives 7. Without an SIO register, 7 (SioV1) is used.
            int sioWordOffset = sioReg == null ? 7 : (int)((sioReg.Address - ((CyBlockInst)GetPrtPinsBaseReg()).Address) / 4);

            foreach (CyPkIOBox io in IoBoxes.NonNull)
            {
                int ioIndex = io.Location.IoId;
                var pad = pinModel.GetPadFromPackageOrFitter(Location.PortId, ioIndex);

                // Non-carrying
                if (!io.IsCarryingCell)
                {
                    if (io.Burned == CyPkIOBox.BurnReason.SWDDebugEnabled)
                    {
                        // this pushes the drive mode, but no other fields
                        SetDriveMode(pinConfigFlipped, ioIndex, CyPkIOCell.DriveModes.CMOS_OUT);
                    }
                    else if (io.Burned == CyPkIOBox.BurnReason.ExtClkEnabled)
                    {
                        SetDriveMode(pinConfigFlipped, ioIndex, CyPkIOCell.DriveModes.HI_Z_DIGITAL);
                    }
                    else if (pad != null && pad.HasIoCapability(CyIOCapability.VREF))
                    {
                        SetDriveMode(pinConfigFlipped, ioIndex, CyPkIOCell.DriveModes.HI_Z_ANALOG);
                    }
                    continue;
                }

                // Are carrying
                var ioCell = io.CarriedAsCell as CyPkIOCell;
                // A carrying box whose cell is not a CyPkIOCell is skipped and adds nothing to any
                // word.
                if (ioCell == null)
                {
                    continue;
                }

                GpioConfig(ioCell, ioIndex, pad, pinConfigFlipped, ipVersion, intCfgMask, ref intCfg, 
                    ovtHystField, ovtSlewField, ibModeField);

                // SIO pair bits are written only for the cell whose SIOPairIdx is 0, on ports
                // found to have a VDDA2x pad.
                if (isVdda2x && ioCell.SIOPairIdx == 0)
                {
                    SioConfig(ioCell, ioIndex, ipVersion, sioReg, pinConfigFlipped, sioWordOffset);
                }
            }

            // On P4A, GpioConfig packs the raw two-bit codes. Here the whole value is placed into
            // the INTTYPE field of an empty word.
            if (ipVersion == IP_VERSION_P4A)
            {
                intCfg = intCfgMask.SetField(0, intCfgMask.GetFieldByName("INTTYPE"), intCfg);
            }
            pinConfigFlipped.SetWord((int) PortRegisterOffset.IntCfg, intCfg);

            // Final byte-wide section at the port base, with words*4 bytes and EDGE
            // initialization. This is what is actually emitted for the pin registers.
            CyConfigBitsSection pinConfig = new CyConfigBitsSection("IOPINS0_" + Location.PortId, GetPrtPinsBaseReg(),
                CyDevSection.DEV_REG, ConfigBitsWordSize.ONE, pinConfigWordCount*4, this)
                                                {InitializationType = CyConfigBitsSection.InitType.EDGE};

            // pos advances by 1 << (int)WordSize for each word, so the numeric value of the word
            // size enum is used as a log2 byte count when the words are laid out.
            int pos = 0;
            for (int i = 0; i < pinConfigFlipped.NumWords; i++)
            {
                pinConfig.SetWords(pos, pinConfigFlipped.GetWord(i), pinConfigFlipped.WordSize);
                pos += 1 << (int) pinConfigFlipped.WordSize;
            }
            configBits.Append(pinConfig);

            return configBits;
            #endregion
        }

        /// <summary>
        /// Writes one pin's fields into the temporary word section and accumulates its interrupt
        /// mode into intCfg. Per-pin fields are indexed by io. Port-wide bits in the Pc word are
        /// only ever set, so any pin that needs them turns them on.
        /// </summary>
        private void GpioConfig(CyPkIOCell ioCell, int io, CyPad padInfo, CyConfigBitsSection tmpSec, int ipVersion, 
            CyRegister intCfgReg, ref uint intCfg,
            CyRegField ovtHystField, CyRegField ovtSlewField, CyRegField ibModeField)
        {
            // P4A packs two bits per pin, so IO 3's mode lands in bits 6..7.
            if (ipVersion == IP_VERSION_P4A)
            {
                intCfg |= (uint) ioCell.InterruptMode << 2*io;
            }
            else
            {
                // HOBTO-compliant registers name the field EDGE{io}_SEL. Older ones use
                // INTTYPE{io}. Both are set through the register's own field layout.
                var intCfgField = ipVersion >= IP_VERSION_HOBTO_COMPLIANT
                    ? intCfgReg.GetFieldByName("EDGE" + io + "_SEL")
                    : intCfgReg.GetFieldByName("INTTYPE" + io);
                intCfg = intCfgReg.SetField(intCfg, intCfgField, (uint)ioCell.InterruptMode);
            }
            
            // Drive mode is left alone for USB IO pads. The later input-disable bit is skipped for
            // them as well.
            if (!padInfo.IsUSBIO)
            {
                SetDriveMode(tmpSec, io, ioCell.DriveMode);
            }

            // define if port uses Lower ViH/ViL threshold (VTRIP=1)
            if (ioCell.VTrip == CyPkIOCell.VTripSetting.LVTTL)
            {
                // Bit 24 of the Pc word is shared by the whole port. Setting it for one LVTTL cell
                // affects every pin.
                tmpSec.SetBit((int)PortRegisterOffset.Pc, 24, true);
            }

            // define if port uses SLOW_STRONG (SLOW=1), default is FAST_STRONG
            if (ioCell.IsOutputUsed)
            {
                if (ioCell.Slew == CyPkIOCell.SlewSetting.SLOW)
                {
                    // Bit 25 of the Pc word is also port-wide. It is set only when an output cell
                    // requests the slow slew.
                    tmpSec.SetBit((int)PortRegisterOffset.Pc, 25, true);
                }
            }

            if((ioCell.RequiredCapabilities & CyIOCapability.OVT_SLEW_CTRL) == CyIOCapability.OVT_SLEW_CTRL)
            {
                // The field offset and width come from the register map when present, else bit 27
                // with width 1. The field is written only for non-DISABLED settings.
                var hystOffset = ovtHystField != null ? ovtHystField.Offset : 27;
                var hystWidth = ovtHystField != null ? ovtHystField.Width : 1;
                if (ioCell.OvtHystSetting != CyPkIOCell.OvtHysteresis.DISABLED)
                {
                    SetBits(tmpSec, (int)PortRegisterOffset.Pc, (int)hystOffset, (int)hystWidth, (byte)ioCell.OvtHystSetting);
                }

                // Slew control uses the map field or else bits 28..29. It is written only when the
                // setting is above MIN.
                var slewctlOffset = ovtSlewField != null ? ovtSlewField.Offset : 28;
                var slewctlWidth = ovtSlewField != null ? ovtSlewField.Width : 2;
                if (ioCell.OvtSlewCtlSetting != CyPkIOCell.OvtSlewControl.MIN)
                {
                    SetBits(tmpSec, (int)PortRegisterOffset.Pc, (int)slewctlOffset, (int)slewctlWidth, (byte)ioCell.OvtSlewCtlSetting);
                }
            }

            // Written only when the PC register defines the field and the mode differs from CMOS.
            // The zero bits stay otherwise.
            if (ibModeField != null && ioCell.GPIOv2IBModeSetting != CyPkIOCell.GPIOv2InputBufferMode.CMOS)
            {
                SetBits(tmpSec, (int)PortRegisterOffset.Pc, (int)ibModeField.Offset, (int)ibModeField.Width, (byte)ioCell.GPIOv2IBModeSetting);
            }

            if (ipVersion <= IP_VERSION_GEN4)
            {
                // && binds tighter than ||, so CLOCK output mode alone sets the bit. The other
                // cases need an input, visible hardware output or bidirectional mode, plus a set
                // output mux and no routed analog control.
                if ((ioCell.Input != null || ioCell.HWOutVisible || 
                    (ioCell.PinMode & CyPkLogicalPort.PortMode.BIDIRECTIONAL) != 0) 
                    && OMuxes[io].IsSet && ioCell.HasRoutedAnalogControl == 0
                    || ioCell.OutputMode == CyPkIOCell.OutModeSetting.CLOCK)
                {
                    // Word 5, bit io*4: IO 2 uses bit 8. This pin's bit is written in both
                    // branches, so it never keeps an earlier value.
                    tmpSec.SetBit(5, io * 4, true);
                }
                else
                {
                    tmpSec.SetBit(5, io * 4, false);
                }

                // Analog switch control for the pin
                bool aswitch = false;
                if ((ioCell.Input != null)
                    && ioCell.HasRoutedAnalogControl != 0)
                {
                    if (!ioCell.InCapSensePort)
                    {
                        aswitch = true;
                    }
                }
                else
                {
                    bool ent;
                    CySignal oe = ioCell.GetOE(out ent);
                    if (!(oe == null))
                    {
                        aswitch = true;
                    }
                }

                tmpSec.SetBit((int)PortRegisterOffset.OeSrcOrPC2, io, aswitch);
            }
            else if (ipVersion >= IP_VERSION_P4A)
            {
                if (!padInfo.IsUSBIO)
                {
                    // On P4A and later, word 6 bit io carries the cell's DisableInput flag.
                    tmpSec.SetBit((int)PortRegisterOffset.OeSrcOrPC2, io, ioCell.DisableInput);
                }
            }
        }

        /// <summary>
        /// Writes the shared settings of the SIO pair that contains io. IO 5 gives pair index 2,
        /// pins 4 and 5, and field names such as PAIR_VREG45_EN. Older IP keeps four bits per pair
        /// at indexNum*4, bits 8..11 for pair 2. Newer IP uses field offsets from the register map.
        /// </summary>
        private void SioConfig(CyPkIOCell ioCell, int io, int ipVersion, CyRegister sioReg, CyConfigBitsSection tmpSec,
            int sioWordOffset)
        {
            int indexNum = io/2;
            int upPinIdx = indexNum*2;
            int downPinIdx = indexNum*2 + 1;

            // Field lookups run for every IP version, but only the newer branch uses the results.
            CyRegField sioOutMode = sioReg.GetFieldByName(string.Format("PAIR_VREG{0}{1}_EN", upPinIdx, downPinIdx));
            CyRegField sioInBuf = sioReg.GetFieldByName(string.Format("PAIR_IBUF{0}{1}_SEL", upPinIdx, downPinIdx));
            CyRegField sioVTrip = sioReg.GetFieldByName(string.Format("PAIR_VTRIP{0}{1}_SEL", upPinIdx, downPinIdx));
            CyRegField sioRefSel = sioReg.GetFieldByName(string.Format("PAIR_VREF{0}{1}_SEL", upPinIdx, downPinIdx));
            CyRegField sioVoh = sioReg.GetFieldByName(string.Format("PAIR_VOH{0}{1}_SEL", upPinIdx, downPinIdx));

            if (ipVersion <= IP_VERSION_GEN4)
            {
                // define if pin uses SIO hysteresis
                if (ioCell.SioHystSetting == CyPkIOCell.SioHysteresis.ENABLED)
                {
                    // Bits 30 and 31 of the SIO word apply to all pairs. They are only ever set,
                    // never cleared.
                    tmpSec.SetBit(sioWordOffset, 30, true);
                }

                // define if pin uses high speed mode
                if (ioCell.SioHiFreqSetting == CyPkIOCell.SioHiFreq.HIGH)
                {
                    tmpSec.SetBit(sioWordOffset, 31, true);
                }

                // define whether buffer works in Regulated mode or VDD push-pull mode (default)
                if (ioCell.SioOutputBuf == CyPkIOCell.SioOutputBuffer.REGULATED)
                {
                    tmpSec.SetBit(sioWordOffset, indexNum*4, true);
                }

                // define if pin uses differential input buffer
                if (ioCell.SioInputBuf == CyPkIOCell.SioInputBuffer.DIFFERENTIAL)
                {
                    // Differential input sets the pair's second bit. Only then do the trip
                    // multiplier and the VOH reference choice set the third and fourth bits.
                    tmpSec.SetBit(sioWordOffset, indexNum*4 + 1, true);

                    // define if pin uses Half Vref level for 4/5 trip-point instead of 1/2
                    if (ioCell.SioVtripSetting == CyPkIOCell.SioVtrip.MULTIPLIER_0_4_OR_1)
                    {
                        tmpSec.SetBit(sioWordOffset, indexNum*4 + 2, true);
                    }

                    if (ioCell.SioRefSelSetting == CyPkIOCell.SioRefSel.VOHREF)
                    {
                        tmpSec.SetBit(sioWordOffset, indexNum*4 + 3, true);
                    }
                }
                else if (ioCell.VTrip == CyPkIOCell.VTripSetting.LVTTL)
                {
                    // Without a differential buffer, an LVTTL trip setting reuses the pair's third
                    // bit.
                    tmpSec.SetBit(sioWordOffset, indexNum * 4 + 2, true);
                }
            }
            else
            {
                // Single-bit fields are written in both directions, from comparisons with the
                // cell's settings.
                tmpSec.SetBit(sioWordOffset, (int)sioOutMode.Offset, ioCell.SioOutputBuf == CyPkIOCell.SioOutputBuffer.REGULATED);

                tmpSec.SetBit(sioWordOffset, (int)sioInBuf.Offset, ioCell.SioInputBuf == CyPkIOCell.SioInputBuffer.DIFFERENTIAL);
                tmpSec.SetBit(sioWordOffset, (int)sioVTrip.Offset, ioCell.SioVtripSetting == CyPkIOCell.SioVtrip.MULTIPLIER_0_4_OR_1);
                // Multi-bit fields go through SetField on the word already built, so other pairs'
                // bits written earlier are kept.
                var setting = (byte)ioCell.SioRefSelSetting;
                var originalWord = tmpSec.GetWord(sioWordOffset);
                var newWord = sioReg.SetField(originalWord, sioRefSel, (uint) setting);
                tmpSec.SetWord(sioWordOffset, newWord);

                originalWord = tmpSec.GetWord(sioWordOffset);
                newWord = sioReg.SetField(originalWord, sioVoh, (uint)(byte) ioCell.SioVohSel);
                tmpSec.SetWord(sioWordOffset, newWord);
            }
        }

        /// <summary>
        /// Interrupt config register name. Before HOBTO it ends in "_INTCFG", from then on in
        /// "_INTR_CFG". With prefix "PRT2" that gives "PRT2_INTCFG" or "PRT2_INTR_CFG".
        /// </summary>
        private string IntCfgName
        {
            get
            {
                return ((CyPkChip) Chip).Params.GpioVersion < IP_VERSION_HOBTO_COMPLIANT 
                    ? RdlPrefix + "_" + INTR_CONFIG_SUFFIX_PRE_HOBTO 
                    : RdlPrefix + "_" + INTR_CONFIG_SUFFIX_HOBTO;
            }
        }

        /// <summary>
        /// Fills the port adapter section. Bytes 0..4 come from the clock, enable and reset
        /// properties above, written only where the CFG0..CFG4 registers exist. The loop over IO
        /// boxes gives per-pin sync and clock codes, the interrupt pin and OE sync. The output and
        /// OE mux settings fill the select words.
        /// </summary>
        protected CyConfigBitsSection GeneratePortAdapterPhysicalBitstream(CyBlockElement portAdapter)
        {
            // For each group of output muxes, find an input that no mux in the group uses.
            int udbCounter = OMuxes[0].NumInputs; // need to know the max input
            int[] unusedInlet = new int[(OMuxes.Count + udbCounter - 1) / udbCounter];
            int group;
            for (group = 0; group < unusedInlet.Length; group++)
            {
                unusedInlet[group] = -1;
                for (int inputIdx = 0; inputIdx < udbCounter; inputIdx++)
                {
                    bool used = false;
                    for (int outMuxIdx = group * udbCounter; !used && outMuxIdx < (group + 1) * udbCounter && outMuxIdx < OMuxes.Count; outMuxIdx++)
                    {
                        if (OMuxes[outMuxIdx].GetValue() == inputIdx)
                        {
                            used = true;
                        }
                    }
                    if (!used)
                    {
                        unusedInlet[group] = inputIdx;
                        break;
                    }
                }
            }

            // Address of PA
            int portAdapterConfig = GetPortAdapterIndex();
            // Fifteen bytes at the adapter's base. The index is computed again here, so it matches
            // the caller's only if GetPortAdapterIndex gives the same result.
            var portAdapterCfgSec = new CyConfigBitsSection(PA_PREFIX + "_" + portAdapterConfig, portAdapter, CyDevSection.DEV_PA_GPIO, 
                ConfigBitsWordSize.ONE, PA_REGISTER_COUNT, this) 
                                        {InitializationType = CyConfigBitsSection.InitType.UNMASKED};

            // GPIO Input Control signals
            string configRegName = PA_PREFIX + portAdapterConfig + '_';
            // bits0_3 GPIO_CFG.GPIO_IN_CLK_EN_SEL  	GPIO input clk enable mux select 0=PIN_RC, 1-3=SEL_DSI[0..2]
            // bits4_5 GPIO_CFG.GPIO_IN_CLK_EN_MODE	  GPIO input edge mode 0=OFF, 1=ON, 2=POSEDGE, 3=LEVEL
            // bit7 GPIO_CFG.GPIO_IN_CLK_EN_INV                   invert GPIO input clk enable
            // bit15 GPIO_CFG.GPIO_IN_CLK_INV                     invert GPIO input clk
            // define input clock signal and polarity
            CyBlockElement prtReg = portAdapter.GetElementByFullName(configRegName + "CFG0");
            byte data;
            // Each byte is built from zero with field-wise SetField, so only the named fields can
            // be non-zero. A missing register leaves its byte at the section default.
            if (prtReg != null)
            {
                data = 0;
                CyRegField regfld = ((CyRegister)prtReg).GetFieldByName("CLKIN_EN_SEL");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)PAClockInputEnable);

                regfld = ((CyRegister)prtReg).GetFieldByName("CLKIN_EN_MODE");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)PAClockInputEnableMode);

                regfld = ((CyRegister)prtReg).GetFieldByName("CLKIN_EN_INV");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)(PAClockInputEnableInverted ? 1 : 0));

                regfld = ((CyRegister)prtReg).GetFieldByName("CLKIN_INV");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)(PAClockInputInverted ? 1 : 0));

                portAdapterCfgSec.SetWords(0, data, ConfigBitsWordSize.ONE);
            }

            // GPIO Output Control signals
            // bits0_3 GPIO_CFG2.GPIO_OUT_CLK_EN_SEL            GPIO output clk enable mux select 0=PIN_RC, 1-3=SEL_DSI[0..2]
            // bits4_5 GPIO_CFG2.GPIO_OUT_CLK_EN_MODE   GPIO output edge mode 0=OFF, 1=ON, 2=POSEDGE, 3=LEVEL
            // bit7 GPIO_CFG2.GPIO_OUT_CLK_EN_INV               invert GPIO output clk enable
            // bit15 GPIO_CFG2.GPIO_OUT_CLK_INV                 invert GPIO output clk
            // define output clock signal and polarity
            prtReg = portAdapter.GetElementByFullName(configRegName + "CFG1");
            if (prtReg != null)
            {
                data = 0;
                CyRegField regfld = ((CyRegister) prtReg).GetFieldByName("CLKOUT_EN_SEL");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)PAClockOutputEnable);

                regfld = ((CyRegister)prtReg).GetFieldByName("CLKOUT_EN_MODE");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)PAClockOutputEnableMode);

                regfld = ((CyRegister)prtReg).GetFieldByName("CLKOUT_EN_INV");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)(PAClockOutputEnableInverted ? 1 : 0));

                regfld = ((CyRegister)prtReg).GetFieldByName("CLKOUT_INV");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)(PAClockOutputInverted ? 1 : 0));

                portAdapterCfgSec.SetWords(1, data, ConfigBitsWordSize.ONE);
            }

            // input and output clock source
            prtReg = portAdapter.GetElementByFullName(configRegName + "CFG2");
            if (prtReg != null)
            {
                data = 0;
                CyRegField regfld = ((CyRegister)prtReg).GetFieldByName("CLKIN_SEL");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)PAClockInputSource);

                regfld = ((CyRegister)prtReg).GetFieldByName("CLKOUT_SEL");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)PAClockOutputSource);
                portAdapterCfgSec.SetWords(2, data, ConfigBitsWordSize.ONE);
            }

            // bits0_3 GPIO_CFG3.GPIO_IN_RES_SEL        Reset Input mux select 0=PIN_RC. 1-3=SEL_DSI[0..2]
            // bit7 GPIO_CFG3.GPIO_IN_RES_INV               Reset Input polarity
            // bits8_11 GPIO_CFG3.GPIO_OUT_RES_SEL   Reset Output mux select 0=PIN_RC. 1-3=SEL_DSI[0..2]
            // bit15 GPIO_CFG3.GPIO_OUT_RES_INV              Reset Output polarity
            prtReg = portAdapter.GetElementByFullName(configRegName + "CFG3");
            if (prtReg != null)
            {
                data = 0;
                CyRegField regfld = ((CyRegister)prtReg).GetFieldByName("RES_IN_SEL");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)PAResetInputSource);

                regfld = ((CyRegister)prtReg).GetFieldByName("RES_IN_INV");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)(PAResetInputInverted ? 1 : 0));

                regfld = ((CyRegister)prtReg).GetFieldByName("RES_OUT_SEL");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)PAResetOutputSource);

                regfld = ((CyRegister)prtReg).GetFieldByName("RES_OUT_INV");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)(PAResetOutputInverted ? 1 : 0));

                portAdapterCfgSec.SetWords(3, data, ConfigBitsWordSize.ONE);
            }

            // bit1 GPIO_CFG4.GPIO_IN_RES_EN           Reset Input enable
            // bit5 GPIO_CFG4.GPIO_OUT_RES_EN          Reset Output enable
            // bit9 GPIO_CFG4.GPIO_OE_RES_EN           Reset OE enable
            prtReg = portAdapter.GetElementByFullName(configRegName + "CFG4");
            if (prtReg != null)
            {
                data = 0;
                CyRegField regfld = ((CyRegister)prtReg).GetFieldByName("RES_IN_EN");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)(PAResetInputEnabled ? 1 : 0));

                regfld = ((CyRegister)prtReg).GetFieldByName("RES_OUT_EN");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)(PAResetOutputEnabled ? 1 : 0));

                regfld = ((CyRegister)prtReg).GetFieldByName("RES_OE_EN");
                data = ((CyRegister)prtReg).SetField(data, regfld, (byte)(PAResetOEEnabled ? 1 : 0));

                portAdapterCfgSec.SetWords(4, data, ConfigBitsWordSize.ONE);
            }

            // Index of the last carrying cell flagged as port adapter output pin. Later pins
            // overwrite earlier ones.
            byte intrVal = 8; // start with no interrupt
            ushort paSync = 0;
            UInt16 paClock = 0;
            byte oeSyncEn = 0;
            for (byte io = 0; io < this.IoBoxes.Count; io++)
            {
                CyPkIOBox ioBox = (CyPkIOBox)this.IoBoxes[io];

                if (ioBox != null && ioBox.IsCarryingCell)
                {
                    CyPkIOCell ioCell = ioBox.CarriedAsCell as CyPkIOCell;
                    Debug.Assert(ioCell != null);

                    if (ioCell.IsPaOutputPin)
                    {
                        intrVal = io;
                    }

                    // If a switch below matches no case, syncVal keeps its previous value: 0 for
                    // input, or the input code for the output field.
                    int syncVal = 0;
                    // data input
                    switch (ioCell.InSyncMode)
                    {
                        case CyPkIOCell.InSyncModeSetting.NONE:
                            syncVal = (int)InSyncMode.TRANSPARENT;
                            break;
                        case CyPkIOCell.InSyncModeSetting.SINGLE:
                            syncVal = (int)InSyncMode.SINGLESYNC;
                            break;
                        case CyPkIOCell.InSyncModeSetting.DOUBLE:
                            syncVal = (int)InSyncMode.DOUBLESYNC;
                            break;
                    }

                    // fill it in
                    paSync = SetPaBits(syncVal, paSync, io);

                    // data output control
                    if (ioCell.OutputMode == CyPkIOCell.OutModeSetting.HWONLY)
                    {
                        // Hardware-only outputs use the sync codes. Any other output mode uses the
                        // clock-out codes chosen by OutputAsClockMode.
                        switch (ioCell.OutSyncOption)
                        {
                            case CyPkIOCell.SyncSetting.NOSYNC:
                            case CyPkIOCell.SyncSetting.AUTO:
                                syncVal = (int) OutSyncMode.TRANSPARENT;
                                break;
                            case CyPkIOCell.SyncSetting.SYNC:
                                syncVal = (int)OutSyncMode.SINGLESYNC;
                                break;
                        }
                    }
                    else
                    {
                        switch (ioCell.OutputAsClockMode)
                        {
                            case CyPkIOCell.OutClockModeSetting.NORMAL:
                                syncVal = (int) OutSyncMode.CLOCKOUT;
                                break;
                            case CyPkIOCell.OutClockModeSetting.INVERTED:
                                syncVal = (int)OutSyncMode.CLOCKOUTINV;
                                break;
                        }
                    }

                    paClock = SetPaBits(syncVal, paClock, io);

                    // oe sync control
                    bool oeEnable;
                    CySignal oe = ioCell.GetOE(out oeEnable);
                    // Only cells whose OE exists and whose oeEnable flag is false take part. The
                    // first OE mux listing that signal among its inputs gives idx.
                    if (oe != null && !oeEnable)
                    {
                        int idx = -1;
                        for (int outIdx = 0; outIdx < OeMuxes.Count && idx == -1; outIdx++)
                        {
                            if (OeMuxes[outIdx].IsSet)
                            {
                                var inputSigs = OeMuxes[outIdx].GetSignalList();
                                foreach (CySignal sig in inputSigs.Values)
                                {
                                    if (sig != null && sig == oe)
                                    {
                                        idx = outIdx;
                                        break;
                                    }
                                }
                            }
                        }
                        if (idx != -1 && ioCell.OESyncOption == CyPkIOCell.SyncSetting.SYNC)
                        {
                            // Bit idx*2 in the OE sync byte, so mux 2 sets bit 4 (0x10). Only
                            // SYNC-chosen OEs set a bit.
                            oeSyncEn |= (byte)(1 << (idx*2));
                        }
                    }
                }
            }

            // GPIO_InterruptSel   0 is Left, 1-7 is Right, 8 is None
            portAdapterCfgSec.SetWords((int) PaRegister.ResetPinSelect, (uint) (intrVal & 7), ConfigBitsWordSize.ONE);

            // bits15-_0 GPIO_SYNC     data input sync (clk)
            portAdapterCfgSec.SetWords((int)PaRegister.InputDataSyncLow, paSync, ConfigBitsWordSize.TWO);

            // bits15-_0 GPIO_CLOCK    data output and oe sync(clk)
            portAdapterCfgSec.SetWords((int)PaRegister.OutputDataSyncLow, paClock, ConfigBitsWordSize.TWO);

            // GPIO_OE_SYNC     OE Sync control. 2 bits for each pin.
            portAdapterCfgSec.SetWords((int)PaRegister.OutputEnableSync, oeSyncEn, ConfigBitsWordSize.ONE);

            // GPIO_OutputSel
            ushort val = GetPAOutputSelect(this, unusedInlet, udbCounter);
            portAdapterCfgSec.SetWords((int)PaRegister.OutputDataSelectLow, val, ConfigBitsWordSize.TWO);

            // GPIO_OE_Output_Select
            ushort outputEnable = 0;
            for (int outIdx = 0; outIdx < OeMuxes.Count; outIdx++)
            {
                int tmpVal = OeMuxes[outIdx].GetValue();
                if (tmpVal != -1)
                {
                    outputEnable = SetPaBits(tmpVal, outputEnable, outIdx);
                }
            }
            portAdapterCfgSec.SetWords((int)PaRegister.OutputEnableSelectLow, outputEnable, ConfigBitsWordSize.TWO);

            return portAdapterCfgSec;
        }

        /// <summary>
        /// Packs each output mux's setting into two bits at 2*index. An unset mux (-1) takes its
        /// group's unused input. If the group has none, its field stays 0. With group size 4 and
        /// group 1's free input 2, an unset mux 5 puts 2 into bits 10..11 (0x0800).
        /// </summary>
        internal static ushort GetPAOutputSelect(CyM0S8IOPort port, int[] unusedInput, int grpSize)
        {
            // based on the bits from the Data Output Mux, 2 bits for each pin
            ushort paOutputSelect = 0;
            for (int outIdx = 0; outIdx < port.OMuxes.Count; outIdx++)
            {
                int tmpVal = port.OMuxes[outIdx].GetValue();
                if (tmpVal == -1)
                {
                    // Hook up unused ODATA
                    tmpVal = unusedInput[outIdx / grpSize];
                }
                if (tmpVal != -1)
                {
                    paOutputSelect = SetPaBits(tmpVal, paOutputSelect, outIdx);
                }
            }
            return paOutputSelect;
        }

        /// <summary>
        /// Writes the three drive-mode bits of pin io at bit 3*io of the Pc word, LSB first. Each
        /// bit is written both ways, so an earlier mode is overwritten. IO 2 with mode 6 sets bits
        /// 6, 7, 8 to 0, 1, 1.
        /// </summary>
        private static void SetDriveMode(CyConfigBitsSection sec, int io, CyPkIOCell.DriveModes mode)
        {
            sec.SetBit((int) PortRegisterOffset.Pc, 0 + 3*io, ((byte) mode & 1) == 1);
            sec.SetBit((int) PortRegisterOffset.Pc, 1 + 3*io, ((byte) mode & 2) == 2);
            sec.SetBit((int) PortRegisterOffset.Pc, 2 + 3*io, ((byte) mode & 4) == 4);
        }

        /// <summary>
        /// Copies the low count bits of val to consecutive bits from start, LSB first. count is
        /// clamped to 8 because val is a byte.
        /// </summary>
        private static void SetBits(CyConfigBitsSection sec, int offset, int start, int count, byte val)
        {
            byte mask = 1;
            int bit = start;
            // safety catch to make sure we don't go off the edge without knowing
            if (count > 8)
            {
                count = 8;
            }

            for (int s = 0; s < count; s++)
            {
                sec.SetBit(offset, bit, (val & mask) == mask);

                mask <<= 1;
                bit++;
            }
        }

        /// <summary>
        /// ORs newBits into the two-bit slot at 2*pinNumber and never clears bits. Values 0..3 stay
        /// in their slot. newBits 3 at pin 5 gives 0x0C00. Wider values overlap the next pin.
        /// Shifts past bit 15 are dropped by the ushort cast.
        /// </summary>
        private static ushort SetPaBits(int newBits, ushort paOutputSelectAndOutputEnable, int pinNumber)
        {
            newBits <<= (2 * pinNumber);
            // fill it in
            return (ushort)(paOutputSelectAndOutputEnable | newBits);
        }

        /// <summary>
        /// The port's register block, found by RdlPrefix. Pin sections start at its address, and
        /// the SIO word offset is measured from it.
        /// </summary>
        private CyBlockInst GetPrtPinsBaseReg()
        {
            CyBlockInst prtPinsRegister = (CyBlockInst)Chip.DeviceNode.RegisterMap.GetElementByFullName(RdlPrefix);
            return prtPinsRegister;
        }

        #endregion

        /// <summary>
        /// Adds per-pin defines for each carrying IO cell: port, mask, port adapter output select
        /// and HSIOM. Then once per logical port met here it adds bundle defines. Dictionary.Add
        /// throws on a repeated key, so each generated name must be unique within cgDict.
        /// </summary>
        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            var ipVersion = ((CyPkChip) Chip).Params.GpioVersion;
            var pinModel = PinModel;
            List<CyPkLogicalPort> ports = new List<CyPkLogicalPort>();
            foreach (CyPkIOBox ioBox in m_ioBoxes)
            {
                if (ioBox.IsCarryingCell)
                {
                    var ioCell = ioBox.CarriedAsCell as CyPkIOCell;
                    if (ioCell != null)
                    {
                        // __PORT defines use RealPortIdx, the pin model's index, not the port
                        // location's PortId.
                        int port = RealPortIdx;
                        string pinName = null;
                        string alias = null;
                        if (ioCell.LogicalPort != null)
                        {
                            string portName = CyRTLUtils.ConvertRTLNameToHierName(ioCell.LogicalPort.Name);
                            int portIndex = ioCell.LogicalPort.PinIdx(ioCell);
                            // Pin names join the hierarchical port name and the pin's index in
                            // that port with "__", so pin 2 of port "X" becomes "X__2".
                            pinName = String.Format("{0}__{1}", portName, portIndex);
                            if (!string.IsNullOrEmpty(ioCell.Alias))
                                alias = String.Format("{0}__{1}", portName, ioCell.Alias);
                            if (!ports.Contains(ioCell.LogicalPort))
                            {
                                ports.Add(ioCell.LogicalPort);
                            }

                            if (ioCell.Input != null)
                            {
                                int portAdapterConfig = GetPortAdapterIndex();
                                // Pins at index 0..3 in their logical port read CFG10, others
                                // CFG11. The shift comes from IoId*2, the two-bit slot of that IO.
                                string paRegName = (portIndex < 4 ? "UDB_PA{0}_CFG10" : "UDB_PA{0}_CFG11");
                                paRegName = string.Format(paRegName, portAdapterConfig);
                                int shift = ioBox.Location.IoId;
                                var paReg = Chip.DeviceNode.RegisterMap.GetElementByFullName(paRegName) as CyRegister;
                                if (paReg != null)
                                {
                                    cgDict.Add(pinName + "__OUT_SEL", paReg.ShortDefineAddress);
                                    cgDict.Add(pinName + "__OUT_SEL_VAL", string.Format("{0}u", OMuxes[shift].GetValue()));
                                    cgDict.Add(pinName + "__OUT_SEL_SHIFT", string.Format("{0}u", shift*2));
                                }
                            }
                        }
                        else
                        {
                            // Cells with no logical port use their own name with parentheses
                            // turned into "__", so "a(3)" becomes "a__3".
                            pinName = ioCell.Name.Replace("(", "__").Replace(")", ""); //dangling
                        }

                        int io = ioBox.Location.IoId;
                        cgDict.Add(pinName + "__PORT", string.Format("{0}u", port));
                        GenerateHeaderMask(cgDict, pinName, io, 1);

                        if (alias != null)
                        {
                            cgDict.Add(alias + "__PORT", string.Format("{0}u", port));
                            GenerateHeaderMask(cgDict, alias, io, 1);
                        }

                        // The HSIOM select register is chosen by PortId. The field is tried as
                        // IO{n}_SEL, then SEL{n}. Shift and mask are added only when a field is
                        // found, the mask as eight hex digits.
                        string regName = String.Format("HSIOM_PORT_SEL{0}", ioBox.Location.PortId);
                        var reg = Chip.DeviceNode.RegisterMap.GetElementByFullName(regName) as CyRegister;
                        if (reg != null)
                        {
                            CyRegField selfld = reg.GetFieldByName(String.Format("IO{0}_SEL", ioBox.Location.IoId))
                                                ?? reg.GetFieldByName("SEL" + ioBox.Location.IoId);
                            cgDict.Add(pinName + "__HSIOM", reg.ShortDefineAddress);
                            if (selfld != null)
                            {
                                cgDict.Add(pinName + "__HSIOM_SHIFT", string.Format("{0}u", selfld.Offset));
                                cgDict.Add(pinName + "__HSIOM_MASK", string.Format("0x{0:X8}u", selfld.Mask));
                            }
                        }
                        AddHsiomDefines(ioCell, pinName, cgDict, pinModel);
                    }
                }
            }

            // Bundle Defines need to be output once
            foreach (CyPkLogicalPort logPort in ports)
            {
                string busName = CyRTLUtils.ConvertRTLNameToHierName(logPort.Name);
                bool isBusOnlyOnThisPort = true;
                // The flag clears as soon as one pin is found carried on a different port. Such
                // buses get no bus-wide register or mask defines here.
                foreach (CyPkIOCell io in logPort.Pins)
                {
                    var box = io.Carrier as CyPkIOBox;
                    if (box != null && box.Location.PortId != Location.PortId)
                    {
                        isBusOnlyOnThisPort = false;
                        break;
                    }
                }
                // Interrupt-generating ports get a __SNAP define pointing at the status register.
                // Its name ends in "_INTR" from HOBTO on, else "_INTSTAT".
                if (logPort.GeneratesInterrupt)
                {
                    string intStatRegName = ipVersion >= IP_VERSION_HOBTO_COMPLIANT 
                        ? RdlPrefix + "_" + INTR_STATUS_SUFFIX_HOBTO
                        : RdlPrefix + "_" + INTR_STATUS_SUFFIX_PRE_HOBTO;

                    CyRegister intStatReg =
                        (CyRegister) Chip.DeviceNode.RegisterMap.GetElementByFullName(intStatRegName);
                    cgDict.Add(busName + "__SNAP", intStatReg.ShortDefineAddress);
                }

                if (isBusOnlyOnThisPort)
                {
                    GenerateHeaderRegs(cgDict, busName);
                    cgDict.Add(busName + "__PORT", string.Format("{0}u", RealPortIdx));
                    // The mask starts at the IoId of the first pin and spans Width bits.
                    // Non-contiguous hardware-only multi-pin ports without interrupts get none.
                    if (logPort.Contiguous || logPort.Width == 1 || !logPort.IsHWOnly || logPort.GeneratesInterrupt)
                    {
                        GenerateHeaderMask(cgDict, busName, ((CyPkIOBox)logPort.Pins[0].Carrier).Location.IoId, logPort.Width);
                    }
                }

                var prtReg = Chip.DeviceNode.RegisterMap.GetElementByFullName(RdlPrefix) as CyBlockInst;

                // Per-pin register aliases are made for pins carried on this port. The DM mask is
                // three bits at 3*IoId, so IoId 4 gives bits 12..14.
                for (int i = 0; i < logPort.Pins.Count; i++ )
                {
                    var io = logPort.Pins[i];
                    if (io != null)
                    {
                        var iob = io.Carrier as CyPkIOBox;
                        // only do it on the right port
                        if (iob != null && iob.Location.PortId == Location.PortId)
                        {
                            GenerateHeaderRegs(cgDict, string.Format("{0}__{1}", busName, i));

                            // add register bits and masks
                            CyRegister reg = prtReg.GetRegisterByName("PC");
                            CyRegField pinDmReg = null;
                            if (reg != null)
                            {
                                pinDmReg = reg.GetFieldByName("DM");
                                if (pinDmReg != null)
                                {
                                    GenerateHeaderMask(cgDict, string.Format("{0}__{1}__{2}", busName, i, pinDmReg.Name),
                                        PIN_DM_FIELD_WIDTH*iob.Location.IoId, PIN_DM_FIELD_WIDTH);
                                }
                            }

                            if (!string.IsNullOrEmpty(io.Alias))
                            {
                                GenerateHeaderRegs(cgDict, string.Format("{0}__{1}", busName, io.Alias));
                                if (pinDmReg != null)
                                {
                                    GenerateHeaderMask(cgDict,
                                        string.Format("{0}__{1}__{2}", busName, io.Alias, pinDmReg.Name),
                                        PIN_DM_FIELD_WIDTH*iob.Location.IoId, PIN_DM_FIELD_WIDTH);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For every signal on the cell that comes from or goes to an SCB cell, the SCB's block id
        /// n gives the prefix "SCB[n].". Each HSIOM entry of the pad with that prefix becomes a
        /// __HSIOM_ define. If several targets are SCBs, the last one wins. A __HSIOM_GPIO define
        /// follows for each such signal.
        /// </summary>
        private void AddHsiomDefines(CyPkIOCell io, string name, Dictionary<string, string> cgDict,
            CyPkPinModel pinModel)
        {
            string scbAssignment = null;

            foreach (CyPort port in io.Ports)
            {
                CySignal sig = port.Signal;

                if (sig == null) continue;

                CyComp scbCell = null;
                if (sig.Source != null && sig.Source.Comp is CyP4ScbCell)
                {
                    scbCell = sig.Source.Comp;
                }
                else if (sig.Targets != null)
                {
                    foreach (CyPort toPort in sig.Targets)
                    {
                        if (toPort.Comp is CyP4ScbCell)
                        {
                            scbCell = toPort.Comp;
                        }
                    }
                }

                if (scbCell != null)
                {
                    int scbNumber = ((CyPkFixedFunctionBlockBox)scbCell.Carrier).Location.BlkId;
                    scbAssignment = string.Format("SCB[{0}].", scbNumber);

                    // find all the HSIOM settings to the pin for the right component
                    var ioBox = (CyPkIOBox)io.Carrier;
                    var chipParms = ((CyPkChip)Chip).Params;
                    var pad = pinModel.GetPadFromPackageOrFitter(ioBox.Location.PortId, ioBox.Location.IoId);
                    var hsioms = chipParms.GetHsiomForPad(pad.Number);
                    foreach (var hsiom in hsioms)
                    {
                        // filter out the component for the scb
                        if (hsiom.Second.StartsWith(scbAssignment))
                        {
                            var hsiomSel = (CyM0S8HsiomSel)(int)hsiom.First;
                            // The part after the first dot, without brackets and upper-cased,
                            // becomes the suffix: "SCB[1].uart_rx" gives "UART_RX".
                            var define = hsiom.Second.Split('.')[1];
                            define = define.Replace("[", "").Replace("]", "");
                            define = define.ToUpper();
                            cgDict.Add(name + "__HSIOM_" + define, string.Format("{0}u", (int) hsiomSel));

                            // add in remove family defines
                            var remove = define.IndexOf('_');
                            if (remove > 0)
                            {
                                var smallDef = define.Substring(0, remove);
                                cgDict.Add(name + "__HSIOM_" + smallDef, string.Format("{0}u", (int)hsiomSel));
                            }
                        }
                    }

                    cgDict.Add(name + "__HSIOM_GPIO", string.Format("{0}u", (int)CyM0S8HsiomSel.GPIO));
                }
            }
        }

        /// <summary>
        /// Quadrant of the port adapter within the UDB grid. A 2x2 grid gives 0. A 2x4 grid gives
        /// (index % 4) / 2, so index 6 gives 1. A 4x4 grid gives index / 2, so index 5 gives 2.
        /// Other sizes give -1.
        /// </summary>
        public int QuadrantNumber
        {
            get
            {
                int rows = Chip.DeviceNode.DeviceParams.UDBRowsInChop;
                int columns = Chip.DeviceNode.DeviceParams.UDBColumnsInChop;
                var portAdapterConfig = GetPortAdapterIndex();
                if (rows == 2 && columns == 2)
                {
                    return 0;
                }
                if (rows == 2 && columns == 4)
                {
                    return ((portAdapterConfig % 4) / 2);
                }
                if (rows == 4 && columns == 4)
                {
                    return portAdapterConfig / 2;
                }
                return -1;
            }
        }

        /// <summary>
        /// Adds a define for each register in the port block as name__REG. HOBTO names get the
        /// extra aliases __INTSTAT and __INTCFG. Each port adapter register follows as
        /// name__PA__REG when the adapter instance exists.
        /// </summary>
        private void GenerateHeaderRegs(Dictionary<string, string> cgDict, string name)
        {
            var prtReg = Chip.DeviceNode.RegisterMap.GetElementByFullName(RdlPrefix) as CyBlockInst;

            foreach (CyRegister reg in prtReg.Registers)
            {
                cgDict.Add(name + "__" + reg.Name, reg.ShortDefineAddress);
                if (reg.Name == INTR_STATUS_SUFFIX_HOBTO)
                {
                    cgDict.Add(name + "__INTSTAT", reg.ShortDefineAddress);
                }
                if (reg.Name == INTR_CONFIG_SUFFIX_HOBTO)
                {
                    cgDict.Add(name + "__INTCFG", reg.ShortDefineAddress);
                }
            }

            int portAdapterConfig = GetPortAdapterIndex();
            var paInstance = Chip.DeviceNode.RegisterMap.GetElementByFullName(PA_PREFIX + portAdapterConfig) as CyBlockInst;

            if (paInstance != null)
            {
                foreach (CyRegister reg in paInstance.Registers)
                {
                    cgDict.Add(name + "__PA__" + reg.Name, reg.ShortDefineAddress);
                }
            }
        }
    }
}
