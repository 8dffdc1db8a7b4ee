/*
 * Defines the mapped-design component definitions and cell instances for three kinds of cell: an
 * SPC cell with three output bits, a status cell with an 8-bit status input, and a
 * status-interrupt cell with a 7-bit status input plus an interrupt output. It also gives the port
 * layout of a status PI cell. Each CompDef class builds its named port definitions in its design
 * constructor, and each cell class locates its CompDef by RawName through the design's CompDefMgr,
 * then reads or writes signals through those port definitions. The two status cell classes keep
 * clock, clock-enable and reset polarity in private fields beside the connected signals, and hand
 * the clock, enable and reset signals to routing through their gather methods and RCInNeeded.
 * Protected archive constructors and the deserialization fixups let saved instances load, with the
 * fixups filling defaults for fields that older archive versions lacked.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

#pragma warning disable 1591

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    /// Port layout of the spccell: three single-bit outputs, registered through the base
    /// constructor as a fixed-function block of type SPCCell.
    /// </summary>
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("870A95CB-8AF6-44f2-B4DD-D75E8BB55C3D")]
    class CyPkCompDefSpcCell : CyPkFFBCompDef
    {
        /// <summary>
        /// Name under which CyPkSpcCell locates this definition in the design's CompDefMgr, so the
        /// two uses stay tied to this one constant.
        /// </summary>
        public const String RawName = "spccell";
        public readonly CyPortDef DataReady;
        public readonly CyPortDef EepromFault;
        public readonly CyPortDef Idle;

        /// <summary>
        /// Registers data_ready, eeprom_fault_int and idle in that order; the readonly fields keep
        /// the returned definitions so a cell can address each signal without looking a port up by
        /// name.
        /// </summary>
        public CyPkCompDefSpcCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.SPCCell)
        {
            DataReady = AddPortDef("data_ready", CyDirection.OUT, CySignalType.BIT);
            EepromFault = AddPortDef("eeprom_fault_int", CyDirection.OUT, CySignalType.BIT);
            Idle = AddPortDef("idle", CyDirection.OUT, CySignalType.BIT);
        }

        /// <summary>
        /// Archive constructor; unlike the design constructor it adds no ports itself.
        /// </summary>
        protected CyPkCompDefSpcCell(CyArchiver ar)
            : base(ar)
        {
        }
    }

    /// <summary>
    /// One placed SPC cell whose three output signals are read and replaced through the port
    /// definitions held by its CyPkCompDefSpcCell.
    /// </summary>
    [CyTypeMapper]
    [CySerializable(Version=1)]
    [Guid("18D6F41F-1D52-46f5-8BA1-65BA75F9F1D8")]
    class CyPkSpcCell : CyPkFFBCell
    {
        /// <summary>
        /// The definition is found by RawName in the design's CompDefMgr rather than passed in, so
        /// every SPC cell shares the one spccell definition registered there.
        /// </summary>
        public CyPkSpcCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefSpcCell.RawName), name)
        { }

        protected CyPkSpcCell(CyArchiver ar)
            : base(ar)
        { }

        /// <summary>
        /// Factory that forwards to the public constructor and returns the new cell.
        /// </summary>
        public static CyPkSpcCell Create(DralaLix d, CyName nm)
        {
            return (new CyPkSpcCell(d, nm));
        }

        /// <summary>
        /// Typed view of the base CompDef; the cast throws if CompDef is some other definition
        /// type.
        /// </summary>
        public CyPkCompDefSpcCell MyCompDef
        {
            get
            {
                return ((CyPkCompDefSpcCell)CompDef);
            }
        }

        /// <summary>
        /// Each signal property reads or replaces the signal on one output port, keyed by the port
        /// definition stored in MyCompDef rather than by port name.
        /// </summary>
        public CySignal DataReady
        {
            get
            {
                return (GetSignal(MyCompDef.DataReady));
            }
            set
            {
                SetSignal(value, MyCompDef.DataReady);
            }
        }

        public CySignal EepromFault
        {
            get
            {
                return (GetSignal(MyCompDef.EepromFault));
            }
            set
            {
                SetSignal(value, MyCompDef.EepromFault);
            }
        }

        public CySignal Idle
        {
            get
            {
                return (GetSignal(MyCompDef.Idle));
            }
            set
            {
                SetSignal(value, MyCompDef.Idle);
            }
        }
    }


    /// <summary>
    /// Port layout of the statuscell: an 8-bit status input bus and single-bit clock, reset and
    /// clock-enable inputs, with no output ports.
    /// </summary>
    [CySerializable()]
    [Guid("2CCDA947-5BDF-4bea-A885-E284EB458389")]
    [CyTypeMapper]
    class CyPkCompDefStatusCell : CyCompDef
    {
        internal const String RawName = "statuscell";
        /// <summary>
        /// Port name of the status bus, kept as a constant so the definition and any code naming
        /// the port agree.
        /// </summary>
        internal const String STATUS_INPUT = "status";
        public readonly CyPortDef Status;
        public readonly CyPortDef Clock;
        public readonly CyPortDef Reset;
        public readonly CyPortDef ClkEnable;

        protected CyPkCompDefStatusCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Only the clock port receives clock flags; the status, reset and clock-enable ports are
        /// plain bit inputs.
        /// </summary>
        internal CyPkCompDefStatusCell(DralaLix design)
            : base(design, RawName)
        {
            // The extra arguments give the status port a width of 8 bits, the same width the
            // status cell passes to its base.
            Status = AddPortDef(STATUS_INPUT, CyDirection.IN, null, 8, CySignalType.BIT);
            Clock = AddPortDef("clock", CyDirection.IN, CySignalType.BIT);
            Clock.ClockFlags = PortDefClockFlags.DEFAULT_FLAGS;
            Reset = AddPortDef("reset", CyDirection.IN, CySignalType.BIT);
            ClkEnable = AddPortDef("clk_en", CyDirection.IN, CySignalType.BIT);
        }
    }



    /// <summary>
    /// Represent an instance of a statuscell MBC.
    /// </summary>
    [Guid("6BCCCA6A-EE1A-4f24-B1C4-DEA5D4801278")]
    [CySerializable(Version = 3)]
    [CyTypeMapper]
    class CyPkStatusCell : CyPkStatusControlData, ICyPkClkdItem, ICyPkUdbContent, ICyPkResetableCell
    {
        /// <summary>
        /// When false, GatherClockSignals adds the bus clock a second time for a clock that equals
        /// it; the fixup forces false for archives older than version 2.
        /// </summary>
        private Boolean m_extClkUsed = false;
        /// <summary>
        /// Defaults to TRUE, and the fixup sets TRUE again for archives older than version 2.
        /// </summary>
        private CyEnableType m_enableMode = CyEnableType.TRUE;
        /// <summary>
        /// Polarities are kept here because a port connection carries only the signal; each starts
        /// as non-inverting.
        /// </summary>
        private CyPolarity m_clkPol = CyPolarity.NON_INVERTING;
        private CyPolarity m_clkEnPol = CyPolarity.NON_INVERTING;
        private CyPolarity m_resetPol = CyPolarity.NON_INVERTING;

        protected CyPkStatusCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Passes 8 to the base, matching the 8-bit status port of the statuscell definition.
        /// </summary>
        public CyPkStatusCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefStatusCell.RawName), name, 8)
        {
        }

        public CyPkCompDefStatusCell MyCompDef
        {
            get
            {
                return ((CyPkCompDefStatusCell)CompDef);
            }
        }

        /// <summary>
        /// Get the status signal at the given bit index.
        /// </summary>
        public CySignal GetStatus(int i)
        {
            // i indexes a bit of the status bus, which the definition declares 8 bits wide.
            return GetSignal(MyCompDef.Status, i);
        }

        /// <summary>
        /// Set the reset signal for this control instance. 
        /// </summary>
        public void SetReset(CySignal sig, CyPolarity pol)
        {
            // Polarity collapses to two values: INVERTING only when a signal is given and pol
            // counts as negative. Passing null stores NON_INVERTING whatever pol says, so GetReset
            // then reports non-inverting.
            m_resetPol = (sig != null && CyArchBasic.IsNegativePol(pol)) ? CyPolarity.INVERTING : CyPolarity.NON_INVERTING;    // Enable signals really need only one bit of information: inverting/non-inverting

            SetSignal(sig, MyCompDef.Reset);
        }

        /// <summary>
        /// Get the reset signal for this control instance.
        /// </summary>
        public CySignal GetReset(out CyPolarity pol)
        {
            // The polarity comes from the field SetReset stored, not from the signal itself.
            pol = m_resetPol;
            return GetSignal(MyCompDef.Reset);
        }

        /// <summary>
        /// Set the clock signal for this control instance. 
        /// </summary>
        public void SetClock(CySignal sig)
        {
            // Connecting a clock through this overload always stores a non-inverting clock
            // polarity.
            this.SetClock(sig, CyPolarity.NON_INVERTING);
        }

        /// <summary>
        /// Set the clock signal for this control instance. 
        /// </summary>
        public void SetClock(CySignal sig, CyPolarity pol)
        {
            // Unlike SetReset, the given polarity is stored unchanged when a signal is present; a
            // null signal reverts it to NON_INVERTING.
            m_clkPol = (sig != null) ? pol : CyPolarity.NON_INVERTING;

            SetSignal(sig, MyCompDef.Clock);
        }

        /// <summary>
        /// The cell counts as used as soon as any non-output port carries a signal that has a
        /// source or is constant. A port with no signal, or with a signal that has neither, leaves
        /// the cell unused.
        /// </summary>
        public override Boolean IsUnused
        {
            get
            {
                Boolean unused = true;

                foreach (CyPort port in Ports)
                {
                    CyPortDef portDef = port.PortDef;

                    if (portDef.Direction == CyDirection.OUT)
                        continue;

                    if (port.Signal != null)
                    {
                        if (port.Signal.Source != null || port.Signal.IsConstant)
                        {
                            unused = false;
                            break;
                        }
                    }
                }

                return (unused);
            }
        }

        /// <summary>
        /// No clock gives false. A global, non-analog clock is synchronous when it is the bus clock
        /// itself or the clock cell reports its source as synchronous, and asynchronous otherwise.
        /// Any other clock is asynchronous unless IsPortSyncToBus confirms its source is
        /// synchronized to the bus.
        /// </summary>
        public Boolean ClockIsAsync()
        {
            CySignal clk = GetSignal(MyCompDef.Clock);

            if (clk != null)
            {
                CySignal clkBus = (DB.MappedDesign as CyPkDesignMapped).ClkBus;

                // Assumption (documented): For these types of cells, a dedicated clock will only be used if it comes from
                // a sync2bus cell synchronized to the "primary" bus clock.
                if (clk.IsGlobalClock && !clk.IsAnalogClock)
                {
                    if ((clk == clkBus) || ((DB.MappedDesign as CyPkDesignMapped).ClkCell.IsClockSynchronous(clk.Source)))
                        return (false);

                    return (true);
                }

                CySignal syncBusClk;
                // The bus clock returned in syncBusClk is not used afterwards; only the yes/no
                // result decides.
                if (!(DB.MappedDesign as CyPkDesignMapped).IsPortSyncToBus(clk.Source, out syncBusClk))
                {
                    // This should be an external I/O
                    // Routed Clock
                    return (true);
                }
            }

            return (false);
        }

        /// <summary>
        /// Appends clock details one indent level below the base output. The polarity line appears
        /// only when a clock is connected, while a clock-enable line is always written.
        /// </summary>
        public override void PrintUser(System.IO.TextWriter tw, CyPrintStyle style)
        {
            base.PrintUser(tw, style);

            CyPolarity pol;
            CySignal clk = GetClock(out pol);
            if (clk != null)
            {
                style.IncrIndent();
                style.PrintIndent(tw);
                if (CyArchBasic.IsNegativePol(pol))
                    tw.WriteLine("Clock Polarity: Active Low");
                else
                    tw.WriteLine("Clock Polarity: Active High");
                style.DecrIndent();
            }

            style.IncrIndent();
            style.PrintIndent(tw);
            // No enable signal prints True and a zero signal prints False. A named signal prints
            // NegEdge(name) when ClkEnablePolarity is negative, otherwise PosEdge(name).
            if (ClkEnable != null)
            {
                if (ClkEnable.IsZero)
                    tw.WriteLine("Clock Enable: False");
                else if (CyArchBasic.IsNegativePol(ClkEnablePolarity))
                    tw.WriteLine(String.Format("Clock Enable: NegEdge({0})", ClkEnable.Name));
                else
                    tw.WriteLine(String.Format("Clock Enable: PosEdge({0})", ClkEnable.Name));
            }
            else
                tw.WriteLine("Clock Enable: True");
            style.DecrIndent();
        }

        /// <summary>
        /// With routeableOnly set, a global non-analog clock is left out, so only clocks that need
        /// routing are collected. Without it, any connected clock is added, and the bus clock is
        /// added as well when the clock is the bus clock and ExtClkUsed is false.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, Boolean routeableOnly)
        {
            CyPolarity pol;
            var clk = GetClock(out pol);
            CySignal clkBus = (DB.MappedDesign as CyPkDesignMapped).ClkBus;
            Boolean globalClkUsed = (clk != null && clk.IsGlobalClock && !clk.IsAnalogClock);

            if (clk != null)        // If not, this signal is the common VM_AUTO_CLOCK_SIGNAL
            {
                if (!globalClkUsed || !routeableOnly)
                {
                    CyPkRoutingUtils.AddSignalToSet(inputs, clk);

                    // But: In general, the dedicated clock should only be used if the dedicated clock is a bus clock.
                    if (!routeableOnly && clk == clkBus && !ExtClkUsed)
                        CyPkRoutingUtils.AddSignalToSet(inputs, clkBus);
                }
            }
        }

        /// <summary>
        /// The reset signal is added whether or not routeableOnly is set, and its stored polarity
        /// plays no part.
        /// </summary>
        public void GatherClockResetSignals(CySet<CySignal> inputs, Boolean routeableOnly)
        {
            GatherClockSignals(inputs, routeableOnly);

            CyPkRoutingUtils.AddSignalToSet(inputs, GetSignal(MyCompDef.Reset));
        }

        /// <summary>
        /// A constant enable is still added here, unlike in RCInNeeded.
        /// </summary>
        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            if (ClkEnable != null)
                CyPkRoutingUtils.AddSignalToSet(inputs, ClkEnable);
        }

        /// <summary>
        /// Collects the signals that must be routed into the cell: the clock when it is routed
        /// rather than global, and the enable and reset only when present and not constant.
        /// Example: a routed clock, a constant-zero enable and a live reset yield the clock and the
        /// reset.
        /// </summary>
        public CyBag<CySignal> RCInNeeded()
        {
            CyBag<CySignal> routingNeeds = new CyBag<CySignal>();

            if (RoutedClockUsed)
            {
                CyPolarity pol;
                var clk = GetClock(out pol);
                routingNeeds.Add(clk);
            }

            if ((ClkEnable != null) && !ClkEnable.IsConstant)
                routingNeeds.Add(ClkEnable);

            CyPolarity resetPol;
            var rst = GetReset(out resetPol);
            if ((rst != null) && !rst.IsConstant)
                routingNeeds.Add(rst);

            return (routingNeeds);
        }

        public Boolean ExtClkUsed
        {
            get
            {
                return (m_extClkUsed);
            }
            set
            {
                m_extClkUsed = value;
            }
        }

        public CyEnableType EnableMode
        {
            get
            {
                return (m_enableMode);
            }
            set
            {
                m_enableMode = value;
            }
        }

        /// <summary>
        /// True when a clock is connected and it is not a global non-analog clock; a global clock
        /// that is analog therefore counts as routed.
        /// </summary>
        public Boolean RoutedClockUsed
        {
            get
            {
                CyPolarity pol;
                var clk = GetClock(out pol);

                Boolean globalClkUsed = (clk != null && clk.IsGlobalClock && !clk.IsAnalogClock);
                return (clk != null && !globalClkUsed);
            }
        }

        /// <summary>
        /// Access to the clock enable signal for this control instance. 
        /// </summary>
        public CySignal ClkEnable
        {
            get
            {
                return (GetSignal (MyCompDef.ClkEnable));
            }
            set
            {
                SetSignal (value, MyCompDef.ClkEnable);
            }
        }

        /// <summary>
        /// Held apart from the ClkEnable signal: assigning a new enable signal leaves this polarity
        /// unchanged.
        /// </summary>
        public CyPolarity ClkEnablePolarity
        {
            get
            {
                return m_clkEnPol;
            }
            set
            {
                m_clkEnPol = value;
            }
        }

        /// <summary>
        /// Access to the clock signal for this control instance.
        /// </summary>
        public CySignal GetClock(out CyPolarity pol)
        {
            // Returns the polarity SetClock stored, which is non-inverting when the clock was last
            // set to null.
            pol = m_clkPol;
            return GetSignal(MyCompDef.Clock);
        }

        /// <summary>
        /// Version 1 data gets ExtClkUsed false and EnableMode TRUE, and any data before version 3
        /// gets a non-inverting clock-enable polarity. A version 1 archive runs both branches.
        /// </summary>
        [CyOnDeserializationFixup]
        public void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            // inst is not needed here; this call only marks it as used.
            CyDebug.SuppressUnused(inst);

			if (oldCD.Version < 2)
            {
                ExtClkUsed = false;
                EnableMode = CyEnableType.TRUE;
            }
            if (oldCD.Version < 3)
            {
                m_clkEnPol = CyPolarity.NON_INVERTING;
            }

        }
    }



    /// <summary>
    /// Port layout of the statusicell: like the statuscell but with a 7-bit status bus and an added
    /// single-bit interrupt output.
    /// </summary>
    [CySerializable()]
    [Guid("553FE1CD-2B38-4f8c-8E11-340CB46DDA6B")]
    [CyTypeMapper]
    class CyPkCompDefStatusICell : CyCompDef
    {
        internal const String RawName = "statusicell";
        internal const String STATUS_INPUT = "status";
        internal const String INTERRUPT_OUTPUT = "interrupt";
        public readonly CyPortDef Status;
        public readonly CyPortDef Clock;
        public readonly CyPortDef Reset;
        public readonly CyPortDef ClkEnable;
        public readonly CyPortDef Interrupt;

        protected CyPkCompDefStatusICell(CyArchiver ar)
            : base(ar)
        {
        }

        internal CyPkCompDefStatusICell(DralaLix design)
            : base(design, RawName)
        {
            // Status is 7 bits wide here, equal to INT_MASK_WIDTH in CyPkStatusICell.
            Status = AddPortDef(STATUS_INPUT, CyDirection.IN, null, 7, CySignalType.BIT);
            Clock = AddPortDef("clock", CyDirection.IN, CySignalType.BIT);
            Clock.ClockFlags = PortDefClockFlags.DEFAULT_FLAGS;
            Reset = AddPortDef("reset", CyDirection.IN, CySignalType.BIT);
            // The interrupt output is registered before clk_en, so port order differs from the
            // statuscell definition.
            Interrupt = AddPortDef(INTERRUPT_OUTPUT, CyDirection.OUT, CySignalType.BIT);
            ClkEnable = AddPortDef("clk_en", CyDirection.IN, CySignalType.BIT);
        }
    }


    /// <summary>
    /// Represent an instance of a statusicell MBC.
    /// </summary>
    [Guid("47F14ACA-000E-46ee-B182-77F2677086B7")]
    [CySerializable(Version = 3)]
    [CyTypeMapper]
    class CyPkStatusICell : CyPkStatusControlData, ICyPkClkdItem, ICyPkUdbContent, ICyPkResetableCell
    {
        /// <summary>
        /// Width of both the status bus and the interrupt mask. It is passed to the base and sizes
        /// m_int_mask.
        /// </summary>
        public const Int32 INT_MASK_WIDTH = 7;
        /// <summary>
        /// One flag per status bit; only the design constructor allocates it, and the archive
        /// constructor leaves it untouched.
        /// </summary>
        public Boolean[] m_int_mask;
        private Boolean m_extClkUsed = false;
        private CyEnableType m_enableMode = CyEnableType.TRUE;
        private CyPolarity m_clkPol = CyPolarity.NON_INVERTING;
        private CyPolarity m_clkEnPol = CyPolarity.NON_INVERTING;
        private CyPolarity m_resetPol = CyPolarity.NON_INVERTING;

        protected CyPkStatusICell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Passes the same width of 7 to the base as the status port carries, and allocates a mask
        /// of 7 flags, all initially false.
        /// </summary>
        public CyPkStatusICell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefStatusICell.RawName), name, INT_MASK_WIDTH)
        {
            m_int_mask = new Boolean[INT_MASK_WIDTH];
        }

        public CyPkCompDefStatusICell MyCompDef
        {
            get
            {
                return ((CyPkCompDefStatusICell)CompDef);
            }
        }

        /// <summary>
        /// Get the status signal at the given bit index.
        /// </summary>
        public CySignal GetStatus(int i)
        {
            // i indexes a bit of the status bus, which this definition declares 7 bits wide.
            return GetSignal(MyCompDef.Status, i);
        }

        /// <summary>
        /// Set the reset signal for this control instance. 
        /// </summary>
        public void SetReset(CySignal sig, CyPolarity pol)
        {
            // Same two-value rule as the status cell: INVERTING only for a non-null signal with
            // negative pol.
            m_resetPol = (sig != null && CyArchBasic.IsNegativePol(pol)) ? CyPolarity.INVERTING : CyPolarity.NON_INVERTING;    // Enable signals really need only one bit of information: inverting/non-inverting

            SetSignal(sig, MyCompDef.Reset);
        }

        /// <summary>
        /// Get the reset signal for this control instance.
        /// </summary>
        public CySignal GetReset(out CyPolarity pol)
        {
            pol = m_resetPol;
            return GetSignal(MyCompDef.Reset);
        }

        /// <summary>
        /// Set the clock signal for this control instance. 
        /// </summary>
        public void SetClock(CySignal sig)
        {
            this.SetClock(sig, CyPolarity.NON_INVERTING);
        }

        /// <summary>
        /// Set the clock signal for this control instance. 
        /// </summary>
        public void SetClock(CySignal sig, CyPolarity pol)
        {
            // The polarity is kept as given for a non-null signal and reset to NON_INVERTING for
            // null.
            m_clkPol = (sig != null) ? pol : CyPolarity.NON_INVERTING;

            SetSignal(sig, MyCompDef.Clock);
        }

        /// <summary>
        /// Only ports whose direction is IN are checked, so a connected interrupt output never
        /// marks the cell as used.
        /// </summary>
        public override Boolean IsUnused
        {
            get
            {
                Boolean unused = true;

                foreach (CyPort port in Ports)
                {
                    CyPortDef portDef = port.PortDef;

                    if (portDef.Direction != CyDirection.IN)
                        continue;

                    if (port.Signal != null)
                    {
                        if (port.Signal.Source != null || port.Signal.IsConstant)
                        {
                            unused = false;
                            break;
                        }
                    }
                }

                return (unused);
            }
        }

        /// <summary>
        /// Same decision as in CyPkStatusCell. Example: a global non-analog clock that is not the
        /// bus clock, and whose source the clock cell does not report as synchronous, returns true.
        /// </summary>
        public Boolean ClockIsAsync()
        {
            CySignal clk = GetSignal(MyCompDef.Clock);

            if (clk != null)
            {
                CySignal clkBus = (DB.MappedDesign as CyPkDesignMapped).ClkBus;

                // Assumption (documented): For these types of cells, a dedicated clock will only be used if it comes from
                // a sync2bus cell synchronized to the "primary" bus clock.
                if (clk.IsGlobalClock && !clk.IsAnalogClock)
                {
                    if ((clk == clkBus) || ((DB.MappedDesign as CyPkDesignMapped).ClkCell.IsClockSynchronous(clk.Source)))
                        return (false);

                    return (true);
                }

                CySignal syncBusClk;
                if (!(DB.MappedDesign as CyPkDesignMapped).IsPortSyncToBus(clk.Source, out syncBusClk))
                {
                    // This should be an external I/O
                    // Routed Clock
                    return (true);
                }
            }

            return (false);
        }

        /// <summary>
        /// Output matches the status cell: clock polarity only for a connected clock, then one
        /// clock-enable line.
        /// </summary>
        public override void PrintUser(System.IO.TextWriter tw, CyPrintStyle style)
        {
            base.PrintUser(tw, style);

            CyPolarity pol;
            CySignal clk = GetClock(out pol);
            if (clk != null)
            {
                style.IncrIndent();
                style.PrintIndent(tw);
                if (CyArchBasic.IsNegativePol(pol))
                    tw.WriteLine("Clock Polarity: Active Low");
                else
                    tw.WriteLine("Clock Polarity: Active High");
                style.DecrIndent();
            }

            style.IncrIndent();
            style.PrintIndent(tw);
            if (ClkEnable != null)
            {
                if (ClkEnable.IsZero)
                    tw.WriteLine("Clock Enable: False");
                else if (CyArchBasic.IsNegativePol(ClkEnablePolarity))
                    tw.WriteLine(String.Format("Clock Enable: NegEdge({0})", ClkEnable.Name));
                else
                    tw.WriteLine(String.Format("Clock Enable: PosEdge({0})", ClkEnable.Name));
            }
            else
                tw.WriteLine("Clock Enable: True");
            style.DecrIndent();
        }

        /// <summary>
        /// Same rules as the status cell. For example, with routeableOnly true and a global
        /// non-analog clock, nothing is added.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, Boolean routeableOnly)
        {
            CyPolarity pol;
            var clk = GetClock(out pol);
            CySignal clkBus = (DB.MappedDesign as CyPkDesignMapped).ClkBus;
            Boolean globalClkUsed = (clk != null && clk.IsGlobalClock && !clk.IsAnalogClock);

            if (clk != null)        // If not, this signal is the common VM_AUTO_CLOCK_SIGNAL
            {
                if (!globalClkUsed || !routeableOnly)
                {
                    CyPkRoutingUtils.AddSignalToSet(inputs, clk);

                    // But: In general, the dedicated clock should only be used if the dedicated clock is a bus clock.
                    if (!routeableOnly && clk == clkBus && !ExtClkUsed)
                        CyPkRoutingUtils.AddSignalToSet(inputs, clkBus);
                }
            }
        }

        /// <summary>
        /// Reset is added after the clock signals regardless of routeableOnly.
        /// </summary>
        public void GatherClockResetSignals(CySet<CySignal> inputs, Boolean routeableOnly)
        {
            GatherClockSignals(inputs, routeableOnly);

            CyPkRoutingUtils.AddSignalToSet(inputs, GetSignal(MyCompDef.Reset));
        }

        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            if (ClkEnable != null)
                CyPkRoutingUtils.AddSignalToSet(inputs, ClkEnable);
        }

        /// <summary>
        /// Example: a global clock, a live enable and no reset yield only the enable, since a
        /// global clock is not routed.
        /// </summary>
        public CyBag<CySignal> RCInNeeded()
        {
            CyBag<CySignal> routingNeeds = new CyBag<CySignal>();

            if (RoutedClockUsed)
            {
                CyPolarity pol;
                var clk = GetClock(out pol);
                routingNeeds.Add(clk);
            }

            if ((ClkEnable != null) && !ClkEnable.IsConstant)
                routingNeeds.Add(ClkEnable);

            CyPolarity resetPol;
            var rst = GetReset(out resetPol);
            if ((rst != null) && !rst.IsConstant)
                routingNeeds.Add(rst);

            return (routingNeeds);
        }

        public Boolean ExtClkUsed
        {
            get
            {
                return (m_extClkUsed);
            }
            set
            {
                m_extClkUsed = value;
            }
        }

        public CyEnableType EnableMode
        {
            get
            {
                return (m_enableMode);
            }
            set
            {
                m_enableMode = value;
            }
        }

        /// <summary>
        /// True only for a connected clock that is not a global non-analog clock.
        /// </summary>
        public Boolean RoutedClockUsed
        {
            get
            {
                CyPolarity pol;
                var clk = GetClock(out pol);

                Boolean globalClkUsed = (clk != null && clk.IsGlobalClock && !clk.IsAnalogClock);
                return (clk != null && !globalClkUsed);
            }
        }

        /// <summary>
        /// Access to the clock enable signal for this control instance. 
        /// </summary>
        public CySignal ClkEnable
        {
            get
            {
                return (GetSignal(MyCompDef.ClkEnable));
            }
            set
            {
                SetSignal(value, MyCompDef.ClkEnable);
            }
        }

        public CyPolarity ClkEnablePolarity
        {
            get
            {
                return m_clkEnPol;
            }
            set
            {
                m_clkEnPol = value;
            }
        }

        /// <summary>
        /// Access to the clock signal for this control instance.
        /// </summary>
        public CySignal GetClock(out CyPolarity pol)
        {
            pol = m_clkPol;
            return GetSignal(MyCompDef.Clock);
        }

        /// <summary>
        /// Same version fixups as the status cell; m_int_mask is not changed here.
        /// </summary>
        [CyOnDeserializationFixup]
        public void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            CyDebug.SuppressUnused(inst);

			if (oldCD.Version < 2)
            {
                ExtClkUsed = false;
                EnableMode = CyEnableType.TRUE;
            }

            if (oldCD.Version < 3)
                m_clkEnPol = CyPolarity.NON_INVERTING;
        }
    }


    /// <summary>
    /// Port layout of the statuspicell: a single 8-bit status input and no other ports.
    /// </summary>
    [CySerializable()]
    [Guid("7288B4A2-7112-4e2d-994B-C21C8959C386")]
    [CyTypeMapper]
    class CyPkCompDefStatusPICell : CyCompDef
    {
        internal const String RawName = "statuspicell";
        public readonly CyPortDef m_status;

        protected CyPkCompDefStatusPICell(CyArchiver ar)
            : base(ar)
        {
        }

        internal CyPkCompDefStatusPICell(DralaLix design)
            : base(design, RawName)
        {
            // The status definition is kept in m_status, the only port this definition declares.
            m_status = AddPortDef("status", CyDirection.IN, null, 8, CySignalType.BIT);
        }
    }
}
