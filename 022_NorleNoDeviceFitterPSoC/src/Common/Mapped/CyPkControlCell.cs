/*
 * Models the 8-bit control-register cells of the mapped design. CyPkCompDefControlPOCell is a
 * definition with only an 8-bit control output. CyPkControlPOCell instances it, and its Create
 * moves the POut signals of a datapath cell onto a new PO cell. CyPkControlCell is the clocked
 * control cell: its signals live in the base through SetSignal/GetSignal, while clock, reset and
 * enable polarities, per-bit init and mode arrays and enable settings are kept in fields here.
 * Both cell classes locate their definition by CyPkConsts name and pass width 8, which sizes the
 * inherited ModeSelect.
 */
using System.IO;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("AF93F6A5-D9AC-4f9c-8495-65909F4DDA49")]
    [CySerializable, CyTypeMapper]
    class CyPkCompDefControlPOCell : CyCompDef
    {
        #region Constructors

        internal const string RawName = CyPkConsts.CONTROLPO_REG_CELL;
        internal CyPkCompDefControlPOCell(DralaLix design)
            : base(design, RawName)
        {
            Control = AddPortDef(CyPkCompDefControlCell.CONTROL_OUTPUT, CyDirection.OUT, null, 8);
        }

        #endregion

        #region Ports
        public readonly CyPortDef Control;

        #endregion

        protected CyPkCompDefControlPOCell(CyArchiver ar) : base(ar) { }
    }

    [Guid("5D667408-9140-425c-AFE0-8099730F362E")]
    [CySerializable, CyTypeMapper]
    class CyPkControlPOCell : CyPkStatusControlData
    {
        #region Constructors

        public CyPkControlPOCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkConsts.CONTROLPO_REG_CELL), name, 8)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Names the new cell after the datapath cell plus "_PO", made unique by NameMgr. For each
        /// of the 8 POut bits that has a port, the signal moves to the PO cell's Control bit at the
        /// same index, so bit 3 of POut becomes bit 3 of Control. Bits with no port are left
        /// untouched.
        /// </summary>
        public static CyPkControlPOCell Create(CyPkDatapathCell dpCell)
        {
            CyPkControlPOCell poCell = new CyPkControlPOCell(dpCell.Design,
                dpCell.Design.NameMgr.GetUniqueName((string)dpCell.Name + "_PO"));
            CyPkCompDefDatapathCell dpDef = dpCell.CompDef as CyPkCompDefDatapathCell;
            for (int i = 0; i < 8; ++i)
            {
                CySignal sig = dpCell.GetSignal(dpDef.POut, i);
                CyPort port = dpCell.GetPort(dpDef.POut, i);
                if (port != null)
                {
                    // The signal was read above before this line clears the port, so it still
                    // reaches the PO cell after leaving the datapath.
                    port.Signal = null;
                    poCell.SetSignal(sig, (poCell.CompDef as CyPkCompDefControlPOCell).Control, i);
                }
            }
            return poCell;
        }

        #endregion

        protected CyPkControlPOCell(CyArchiver ar) : base(ar) { }
    }

    [Guid("D35FACA5-4791-4577-8BBB-16C6FB2BFF70")]
    [CySerializable(Version=3), CyTypeMapper]
    class CyPkControlCell : CyPkStatusControlData, ICyPkClkdItem, ICyPkUdbContent, ICyPkResetableCell
    {
        #region Constructors

        public CyPkControlCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkConsts.CONTROL_REG_CELL), name, 8)
        {
            // All three arrays match the 8-bit control width and start all false; DirectOnly
            // relies on Mode0 and Mode1 having equal length.
            this.m_initValue = new bool[8];
            this.m_mode0 = new bool[8];
            this.m_mode1 = new bool[8];
            m_extClkUsed = false;
            m_extResMode = false;
            // ClockEnable matches what DeserializationFixup assigns to data stored below version
            // 2.
            m_enableMode = CyEnableType.ClockEnable;
        }

        #endregion

        #region Properties

        public CyPkCompDefControlCell MyCompDef
        {
            get { return (CyPkCompDefControlCell)this.CompDef; }
        }

        public CySignal GetControl(int i)
        {
            return GetSignal(MyCompDef.Control, i);
        }

        public void SetControl(int i, CySignal sig)
        {
            SetSignal(sig, MyCompDef.Control, i);
        }

        public void SetReset(CySignal sig)
        {   // Default to ACTIVE_HIGH
            SetReset(sig, CyPolarity.ACTIVE_HIGH);
        }

        public void SetReset(CySignal sig, CyPolarity pol)
        {
            // A null signal clears the port, so the polarity falls back to active high:
            // SetReset(null, ACTIVE_LOW) stores ACTIVE_HIGH.
            m_resetPol = (sig == null) ? CyPolarity.ACTIVE_HIGH : pol;
            SetSignal(sig, MyCompDef.Reset);
        }

        public CySignal GetReset(out CyPolarity pol)
        {
            pol = m_resetPol;
            return GetSignal(MyCompDef.Reset);
        }

        public void SetClock(CySignal sig)
        {   // Default to ACTIVE_HIGH
            SetClock(sig, CyPolarity.ACTIVE_HIGH);
        }

        public void SetClock(CySignal sig, CyPolarity pol)
        {
            // As in SetReset, clearing the clock also resets its polarity to active high.
            m_clkPol = (sig == null) ? CyPolarity.ACTIVE_HIGH : pol;
            SetSignal(sig, MyCompDef.Clock);
        }

        public CySignal GetClock(out CyPolarity pol)
        {
            pol = m_clkPol;
            return GetSignal(MyCompDef.Clock);
        }

        public bool IsClockInverted
        {
            // False whenever no clock is connected, whatever m_clkPol holds.
            get { return (GetSignal(MyCompDef.Clock) != null) && CyArchBasic.IsNegativePol(m_clkPol); }
        }

        /// <summary>
        /// Returns false when no clock is connected. A global, non-analog clock counts as on the
        /// bus: it is synchronous if it is the design's ClkBus or if ClkCell.IsClockSynchronous
        /// accepts its source, and asynchronous otherwise. Any other clock is asynchronous only
        /// when IsPortSyncToBus reports that its source is not synced to the bus.
        /// </summary>
        public bool ClockIsAsync()
        {
            CySignal clock = GetSignal(MyCompDef.Clock);
            if (clock != null)
            {
                CySignal busClk = (DB.MappedDesign as CyPkDesignMapped).ClkBus;
                bool clkOnBus = (clock != null) && (clock.IsGlobalClock && (!clock.IsAnalogClock));
                if (clkOnBus)
                {   // asynchronous only if driven from a different clock
                    if ((clock == busClk) || (DB.MappedDesign as CyPkDesignMapped).ClkCell.IsClockSynchronous(clock.Source))
                        return false;
                    return true;
                }
                else
                {   // asynchronous only if different from clock sync signal
                    CySignal syncClk;
                    if (!(DB.MappedDesign as CyPkDesignMapped).IsPortSyncToBus(clock.Source, out syncClk))
                        return true;
                }
            }
            return false;
        }

        public bool ExtRes
        {
            get { return m_extResMode; }
            set { m_extResMode = value; }
        }

        public bool[] InitValue
        {
            get { return m_initValue; }
        }

        public bool[] Mode0
        {
            get { return m_mode0; }
        }

        public bool[] Mode1
        {
            get { return m_mode1; }
        }
        /// <summary>
        /// Tests if outputs are only routed locally, not as universal signals
        /// </summary>
        public bool DirectOnly()
        {
            // Mode1 is indexed with Mode0's length, so both arrays must keep the same size. Any
            // bit with either mode flag set returns false; only all 16 flags clear gives true.
            for (int i = 0; i < Mode0.Length; ++i)
            {
                if(Mode0[i] == true || Mode1[i] == true)
                    return false;
            }
            return true;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// After the base output, this adds an indented clock-polarity line only when a clock is
        /// connected, then always adds one clock-enable line.
        /// </summary>
        public override void PrintUser(TextWriter tw, CyPrintStyle style)
        {   // print all the basic stuff
            base.PrintUser(tw, style);

            CyPolarity clkPol;
            CySignal clk = GetClock(out clkPol);
            if (clk != null)
            {
                style.IncrIndent();
                style.PrintIndent(tw);
                if (CyArchBasic.IsNegativePol(clkPol))
                {
                    tw.WriteLine("Clock Polarity: Active Low");
                }
                else
                {
                    tw.WriteLine("Clock Polarity: Active High");
                }
                style.DecrIndent();
            }

            style.IncrIndent();
            style.PrintIndent(tw);
            // No enable signal prints True and a constant-zero enable prints False. Any other
            // enable prints NegEdge or PosEdge with its name, chosen by ClkEnablePolarity.
            if (this.ClkEnable != null)
            {
                if (this.ClkEnable.IsZero)
                {
                    tw.WriteLine("Clock Enable: False");
                }
                else if (CyArchBasic.IsNegativePol(this.ClkEnablePolarity))
                {
                    tw.WriteLine(string.Format("Clock Enable: NegEdge({0})", this.ClkEnable.Name));
                }
                else
                {
                    tw.WriteLine(string.Format("Clock Enable: PosEdge({0})", this.ClkEnable.Name));
                }
            }
            else
            {
                tw.WriteLine("Clock Enable: True");
            }
            style.DecrIndent();
        }

        #region ICyPkClkdItem Members
        // Get the clock signal(s) for this item
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            // With routeableOnly set, a clock on the bus (global and non-analog) is skipped,
            // leaving only clocks that need routing. Without it, the clock is added, and ClkBus is
            // also added when the clock is ClkBus and ExtClkUsed is false.
            CyPolarity pol;
            CySignal clk = GetClock(out pol);
            CySignal busClk = (DB.MappedDesign as CyPkDesignMapped).ClkBus;
            bool clkOnBus = (clk != null) && (clk.IsGlobalClock && (!clk.IsAnalogClock));

            if (clk != null)
            {
                if (!clkOnBus || !routeableOnly)
                {
                    CyPkRoutingUtils.AddSignalToSet(inputs, clk);
                    if (!routeableOnly && (clk == busClk) && (!this.ExtClkUsed))
                    {
                        CyPkRoutingUtils.AddSignalToSet(inputs, busClk);
                    }
                }
            }
        }

        // Get the clock signals used by this item
        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            GatherClockSignals(inputs, routeableOnly);
            // The reset signal is added whatever routeableOnly says.
            CyPkRoutingUtils.AddSignalToSet(inputs, GetSignal(MyCompDef.Reset));
        }

        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            if (this.ClkEnable != null)
            {
                CyPkRoutingUtils.AddSignalToSet(inputs, this.ClkEnable);
            }
        }
        #endregion

        #region ICyPkUdbContent Members
        /// <summary>
        /// Collects the clock only when RoutedClockUsed is true, that is connected and off the bus.
        /// The clock enable and reset are added only when connected and not constant, so tying
        /// reset to a constant keeps it out.
        /// </summary>
        public CyBag<CySignal> RCInNeeded()
        {
            CyBag<CySignal> rcIn = new CyBag<CySignal>();

            CyPolarity ignore;
            CySignal clock = GetClock(out ignore);
            if (RoutedClockUsed)
            {
                rcIn.Add(clock);
            }
            if (this.ClkEnable != null)
            {
                if (!this.ClkEnable.IsConstant)
                {
                    rcIn.Add(this.ClkEnable);
                }
            }
            CyPolarity ignore2;
            CySignal resetSig = GetReset(out ignore2);
            if (resetSig != null)
            {
                if (!resetSig.IsConstant)
                {
                    rcIn.Add(resetSig);
                }
            }
            return rcIn;
        }
        #endregion

        #endregion

        #region Serialization / Deserialization

        /// <summary>
        /// oldCD.Version is the version of the stored data, compared against the current Version=3.
        /// Data at version 1 takes both branches: enable settings return to the constructor
        /// defaults and the clock-enable polarity becomes active high.
        /// </summary>
        [CyOnDeserializationFixup]
        public void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            CyDebug.SuppressUnused(inst);

            if (oldCD.Version < 2)
            {   // version 0, 1 did not handle clk_en internal/external
                ExtClkUsed = false;
                EnableMode = CyEnableType.ClockEnable;
            }

            if (oldCD.Version < 3)
            {   // version defaults to high polarity
                ClkEnablePolarity = CyPolarity.ACTIVE_HIGH;
            }
        }

        #endregion

        #region CyControlCell Members


        public bool ExtClkUsed
        {
            get { return m_extClkUsed; }
            set { m_extClkUsed = value; }
        }

        public CyEnableType EnableMode
        {
            get { return m_enableMode; }
            set { m_enableMode = value; }
        }
        #endregion

        protected CyPkControlCell(CyArchiver ar) : base(ar) { }

        #region Private property members

        /// <summary>
        /// InitValue, Mode0 and Mode1 return these same arrays, so callers change bits in place.
        /// </summary>
        public bool[] m_initValue;
        public bool[] m_mode0;
        public bool[] m_mode1;

        /// <summary>
        /// m_clkPol and m_resetPol change only through SetClock and SetReset, which force active
        /// high when the signal is null.
        /// </summary>
        private CyPolarity m_clkPol   = CyPolarity.ACTIVE_HIGH;
        private CyPolarity m_resetPol = CyPolarity.ACTIVE_HIGH;
        private CyPolarity m_clkEnPol = CyPolarity.ACTIVE_HIGH;

        private bool m_extClkUsed;
        private bool m_extResMode;
        private CyEnableType m_enableMode;

        #endregion

        #region Public property members
        public CyPolarity ClkEnablePolarity
        {
            get { return m_clkEnPol; }
            set { m_clkEnPol = value; }
        }

        /// <summary>
        /// Uses the same on-bus test as ClockIsAsync and GatherClockSignals. Changing the test in
        /// one place but not the others would make them disagree about which clocks are routed.
        /// </summary>
        public bool RoutedClockUsed
        {
            get
            {
                CyPolarity pol;
                CySignal clk = this.GetClock(out pol);
                bool clkOnBus = (clk != null) && (clk.IsGlobalClock && (!clk.IsAnalogClock));
                return (clk != null) && (!clkOnBus);
            }
        }

        /// <summary>
        /// A null result means no enable is connected; PrintUser prints that as True and
        /// GatherClockEnableSignal adds nothing.
        /// </summary>
        public CySignal ClkEnable
        {
            set { SetSignal(value, MyCompDef.ClkEnable); }
            get { return GetSignal(MyCompDef.ClkEnable); }
        }
        #endregion
    }

}
