using System;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    // Simple cell (no mapping) but has special node handling.
    [Guid("5A0274AD-F6DB-40a7-B9A3-7BDA7835B617")]
    [CySerializable(Version = 3)]
    [CyTypeMapperAttribute]
    internal class CyPkCount7Cell : CyPkCell, ICyPkClkdItem, ICyPkUdbContent, ICyPkResetableCell
    {
        #region constants

        /// <summary>
        /// Width of the status input mask handed to the status cell built for this counter.
        /// </summary>
        public const int SC_IN_MASK_WIDTH = 8;
        public const int REG_WIDTH = 7;

        #endregion constants


        #region constructors

        /// <summary>
        /// Used only when reading saved data; fields are filled by the archiver and then by
        /// DeserializationFixup.
        /// </summary>
        protected CyPkCount7Cell(CyArchiver ar) : base(ar) { }

        public CyPkCount7Cell(DralaLix design, CyName name) :
            base(design, design.CompDefMgr.Locate("count7cell"), name)
        {
            // New cells start with the clock enable mode and all period and initial value bits
            // cleared.
            m_alternateMode = false;
            m_extClkUsed = false;
            m_enableMode = CyEnableType.ClockEnable;
            // One flag per counter bit, so both arrays always hold REG_WIDTH (7) entries.
            m_period = new bool[REG_WIDTH];
            m_initValue = new bool[REG_WIDTH];
        }
        #endregion constructors

        #region public properties

        // The component definition for the cell.
        public CyPkCompDefCount7Cell MyCompDef { get { return (CyPkCompDefCount7Cell)CompDef; } }

        // Reset as a signal.  There is no parameter mechanism to configre the reset.
        public void SetReset(CySignal sig) { SetReset(sig, CyPolarity.Normal); }
        /// <summary>
        /// A removed reset carries no polarity, so a null signal always stores Normal whatever pol
        /// says.
        /// </summary>
        public void SetReset(CySignal sig, CyPolarity pol)
        {
            m_resetPol = (sig != null) ? pol : CyPolarity.Normal;
            SetSignal(sig, MyCompDef.Reset);
        }
        public CySignal GetReset(out CyPolarity pol)
        {
            pol = m_resetPol;
            return GetSignal(MyCompDef.Reset);
        }

        // Set the clock of a UDB component, along with a polarity since there
        // are limits on some placement options.  Set it to null if the clock comes from the
        // datapath.
        public void SetClock(CySignal sig) { SetClock(sig, CyPolarity.Normal); }
        /// <summary>
        /// As with reset, clearing the clock resets the stored polarity to Normal.
        /// </summary>
        public void SetClock(CySignal sig, CyPolarity pol)
        {
            m_clkPol = (sig != null) ? pol : CyPolarity.Normal;
            SetSignal(sig, MyCompDef.Clock);
        }

        public bool IsClockInverted
        {
            // Reports inverted only while a clock is connected; a stale negative polarity alone
            // does not count.
            get { return GetSignal(MyCompDef.Clock) != null && CyArchBasic.IsNegativePol(m_clkPol); }
        }

        // Reset count.
        public CySignal Load 
        { 
            get { return GetSignal(MyCompDef.Load); } 
            set { SetSignal(value, MyCompDef.Load); } 
        }

        // Clock enable in the path of the clock leading to the counter.
        // a New design that needs a clock enable will use ClkEnable and
        // the clock as a gated constant.  In that case, Enable will be null.
        public CySignal Enable 
        { 
            get { return GetSignal(MyCompDef.Enable); } 
            set { SetSignal(value, MyCompDef.Enable); } 
        }

        // Terminal count output.
        public CySignal TC
        {
            get { return GetSignal(MyCompDef.TC); }
            set { SetSignal(value, MyCompDef.TC); }
        }


        public bool AlternateMode 
        {
            get { return m_alternateMode; }
            set { m_alternateMode = value; }
        }


        // The bit outputs.
        public CySignal GetCount(int off)
        {
            // The upper bound is inclusive, so offsets 0 through 7 are passed on, one more than
            // the 7 register bits.
            if (off >= 0 && off <= CyPkCount7Cell.REG_WIDTH)
                return GetSignal(MyCompDef.Count, off);
            else
                return null;
        }

        public void SetCount(CySignal sig, int off)
        {
            if (off >= 0 && off <= CyPkCount7Cell.REG_WIDTH)
                SetSignal(sig, MyCompDef.Count, off);
        }

        // Some inputs are only acceptable as a constant 1.
        // These accessors say more clearly whether a resource is
        // needed for these inputs.
        public bool HasRoutedLoad { get { return (Load != null); } }
        public bool HasRoutedEnable { get { return (Enable != null); } }

        /// <summary>
        /// Prints the name, then a clock polarity line only when a clock is connected, then a clock
        /// enable line every time.
        /// </summary>
        public override void PrintUser(TextWriter tw, CyPrintStyle style)
        {
            base.PrintUser(tw, style);  // name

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
                 // A constant zero enable is shown as False; a null enable means always enabled
                 // and is shown as True.
                 if (ClkEnable.IsZero)
                     tw.WriteLine("Clock Enable: False");
                 else if (CyArchBasic.IsNegativePol(ClkEnablePolarity))
                     tw.WriteLine(string.Format("Clock Enable: NegEdge({0})", ClkEnable.Name));
                 else
                     tw.WriteLine(string.Format("Clock Enable: PosEdge({0})", ClkEnable.Name));
                        
            }
            else
                tw.WriteLine("Clock Enable: True");

            style.DecrIndent();
        }

        public bool[] InitValue { get { return m_initValue; } }

        public bool[] Period { get { return m_period; } }

        #endregion


        #region ICyPkClkdItem Members

        /// <summary>
        /// With routeableOnly set, a global non-analog clock is left out because it needs no routed
        /// clock resource.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            CySignal clk = GetSignal(MyCompDef.Clock);
            CySignal clkBus = (DB.MappedDesign as CyPkDesignMapped).ClkBus;

            // Include clock only if not global.  Check with fit watch if true.
            bool isGlobal = (clk != null && clk.IsGlobalClock && !clk.IsAnalogClock);

            // Add clk if not global/analog for a routable clock resource.
            // Global/analog signals don't go in the routing table.
            // Global signals show in the routing table if you ask for
            // all clocks.
            if (clk != null && (!isGlobal || !routeableOnly))
            {
                CyPkRoutingUtils.AddSignalToSet(inputs, clk);

                // The clock bus is added again only in the full listing and only when no external
                // clock is used.
                if (!routeableOnly && clk == clkBus && !this.ExtClkUsed)
                    CyPkRoutingUtils.AddSignalToSet(inputs, clkBus);
            }
        }

        /// <summary>
        /// Reset is added after the clocks; a null reset is passed on to AddSignalToSet as it is.
        /// </summary>
        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            GatherClockSignals(inputs, routeableOnly);
            CyPkRoutingUtils.AddSignalToSet(inputs, GetSignal(MyCompDef.Reset));
        }

        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            if (ClkEnable != null)
                CyPkRoutingUtils.AddSignalToSet(inputs, ClkEnable);
        }

        #endregion

        /// <summary>
        /// Collects the signals that need a routed input: a non-global clock, plus enable and reset
        /// only when they are not constant.
        /// </summary>
        public CyBag<CySignal> RCInNeeded()
        {
            CyBag<CySignal> inputs = new CyBag<CySignal>();

            CyPolarity pol;

            if (RoutedClockUsed)
            {
                CySignal clk = GetClock(out pol);
                inputs.Add(clk);
            }

            if (ClkEnable != null && !ClkEnable.IsConstant)
                inputs.Add(ClkEnable);

            CySignal rst = GetReset(out pol);
            if (rst != null && !rst.IsConstant)
                inputs.Add(rst);

            return inputs;
        }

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

        /// <summary>
        /// True when a clock is connected and is not a plain global clock; an analog clock counts
        /// as routed.
        /// </summary>
        public bool RoutedClockUsed
        {
            get
            {
                CyPolarity pol;
                CySignal clk = GetClock(out pol);

                bool isGlobal = (clk != null && clk.IsGlobalClock && !clk.IsAnalogClock);
                return (clk != null && !isGlobal);
            }
        }

        /// <summary>
        /// Clock enable attribute for a block without a routed clock.
        /// </summary>
        public CySignal ClkEnable
        {
            get { return GetSignal(MyCompDef.ClkEnable); }
            set { SetSignal(value, MyCompDef.ClkEnable); }
        }

        /// <summary>
        /// The polarity of the clock enable.  Edge triggered.
        /// </summary>
        public CyPolarity ClkEnablePolarity
        {
            get { return m_clkEnPol; }
            set { m_clkEnPol = value; }
        }

        public CySignal GetClock(out CyPolarity pol)
        {
            pol = m_clkPol;
            return GetSignal(MyCompDef.Clock);
        }
        #region CyOnDeserializationFixup

        /// <summary>
        /// Brings older saved cells up to the current version 3; the steps run in order, so a
        /// version 1 cell gets both.
        /// </summary>
        [CyOnDeserializationFixup]
        public void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            CyDebug.SuppressUnused(inst);

            // Before version 2 these fields were not saved, so they are given the same defaults as
            // the constructor.
            if (oldCD.Version < 2)
            {
                this.AlternateMode = false;
                this.ExtClkUsed = false;

                // This is a transition from a a UDB target instead of a mapped target.
                // So in that case treat it as a clock enable since there is no ClkEnable parameter.

                this.EnableMode = CyEnableType.ClockEnable;
            }

            if (oldCD.Version < 3)
            {
                // Version 2 did not save the enable polarity, so it is set to Normal.
                m_clkEnPol = CyPolarity.Normal; // not saved in version 2, inferred instead
            }
        }
        #endregion

        public bool m_route_ld;
        public bool m_route_en;
        public bool m_alternateMode;
        public bool[] m_period;
        public bool[] m_initValue;
        private bool m_extClkUsed;
        private CyEnableType m_enableMode;
        private CyPolarity m_clkPol = CyPolarity.Normal;
        private CyPolarity m_resetPol = CyPolarity.Normal;
        private CyPolarity m_clkEnPol = CyPolarity.Normal;
    }
}
