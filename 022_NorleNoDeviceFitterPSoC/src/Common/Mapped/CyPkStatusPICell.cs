/*
 * Holds a status cell built from a datapath cell's parallel inputs, and the sync component
 * definition with its cell. CyPkStatusPICell.Create moves up to eight PIn signals off the datapath
 * cell onto bits of its own m_status port, detaching them from the datapath. CyPkSyncCell keeps
 * clock polarity, clock-enable polarity, external-clock and enable-mode settings beside its port
 * signals. It reports its clock and enable to routing through the clocked-item methods and
 * restores defaults for settings missing from older serialized versions.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Placer;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("FB854E00-1EC2-47d5-9CB1-3C446E5DC9E8")]
    [CySerializable]
    [CyTypeMapper]
    class CyPkStatusPICell : CyPkStatusControlData
    {
        #region Serialization Routines

        [Obsolete, CySerializationCtorWorkAround]
        protected CyPkStatusPICell(CyArchiver ar): base(ar) { }

        #endregion

        /// <summary>
        /// One flag per status bit, eight in all, every entry false after construction.
        /// </summary>
        public bool[] m_int_mask;
        
        #region Constructors

        public CyPkStatusPICell(DralaLix design, CyName name) :
            base(design, design.CompDefMgr.Locate("statuspicell"), name, 8)
        {
            m_int_mask = new bool[8];
        }

        #endregion

        #region Factories

        /// <summary>
        /// Builds the status cell for a datapath cell and moves that cell's parallel-input signals
        /// at indices 0 to 7 onto it.
        /// </summary>
        public static CyPkStatusPICell Create(CyPkDatapathCell dpCell)
        {
            // The name is the datapath name plus _PI, made unique by the design's name manager.
            CyPkStatusPICell cell = new CyPkStatusPICell(dpCell.Design, dpCell.Design.NameMgr.GetUniqueName(dpCell.Name + "_PI"));

            CyPkCompDefDatapathCell dpCompDef = dpCell.CompDef as CyPkCompDefDatapathCell;
            for (int i = 0; i < 8; i++)
            {
                // The signal is read before the port is cleared so it can be rebound to the new
                // cell.
                var signal = dpCell.GetSignal(dpCompDef.PIn, i);
                var port = dpCell.GetPort(dpCompDef.PIn, i);
                // Only indices with an existing port move. The datapath port is detached first and
                // the signal is then bound to bit i of the status definition's m_status port, so
                // each signal ends up on just one of the two cells. For example, a signal on
                // PIn[3] moves to m_status[3].
                if(port != null)
                {
                    port.Signal = null;
                    cell.SetSignal(signal, (cell.CompDef as CyPkCompDefStatusPICell).m_status, i);
                }
            }

            return cell;
        }

        #endregion
    }

    [CySerializable]
    [Guid("DFA3EF5A-5069-4495-8F94-651D6277FB59")]
    [CyTypeMapper]
    class CyPkCompDefSyncCell : CyCompDef
    {
        #region Constructors

        internal const string RawName = "synccell";
        internal const string NAME_PORT_IN = "in";
        internal const string NAME_PORT_OUT = "out";

        [Obsolete, CySerializationCtorWorkAround]
        protected CyPkCompDefSyncCell(CyArchiver ar) : base(ar) { }

        #endregion
        #region Public Members
        public readonly CyPortDef In;
        public readonly CyPortDef Clock;
        public readonly CyPortDef ClkEnable;

        public readonly CyPortDef Out;
        #endregion
        #region Constructors

        internal CyPkCompDefSyncCell(DralaLix design): base(design, RawName)
        {
            // Create the ports
            In = AddPortDef(NAME_PORT_IN, CyDirection.INPUT, CySignalType.STD);
            Clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.STD);
            Clock.ClockFlags = PortDefClockFlags.CLASSIFIED_AS_CLOCK | PortDefClockFlags.USER_CAN_CONNECT | PortDefClockFlags.CREATE_SEPARATE_PORT | PortDefClockFlags.USE_ON_INSTANCE_CLOCK;
            
            Out = AddPortDef(NAME_PORT_OUT, CyDirection.OUTPUT, CySignalType.STD);
            ClkEnable = AddPortDef("clk_en", CyDirection.INPUT, CySignalType.STD);
        }

        #endregion
    }

    [CySerializable(Version = 3)]
    [Guid("1F53081F-7C93-4521-AE79-0A5F6E18D53D")]
    [CyTypeMapper]
    class CyPkSyncCell : CyPkCell, ICyPkClkdItem, ICyPkUdbContent
    {
        #region Serialization Routines

        [Obsolete, CySerializationCtorWorkAround]
        protected CyPkSyncCell(CyArchiver ar) : base(ar) { }

        #endregion
        #region Ivars

        private bool m_extClkUsed;
        private CyEnableType m_enableMode;
        /// <summary>
        /// Clock polarity changes only through SetClock and is read back through GetClock(out pol).
        /// </summary>
        private CyPolarity m_clkPol = CyPolarity.POS;
        private CyPolarity m_clkEnPol = CyPolarity.POS;

        #endregion

        #region Constructors

        public CyPkSyncCell(DralaLix design, CyName name) :
            base(design, design.CompDefMgr.Locate(CyPkCompDefSyncCell.RawName), name)
        {
            m_extClkUsed = false;
            m_enableMode = CyEnableType.ALWAYS;
        }

        #endregion

        #region Basic

        public CyPkCompDefSyncCell MyCompDef
        {
            get { return (CyPkCompDefSyncCell)CompDef; }
        }

        #endregion
        #region Signals
        
        public CySignal In
        {
            get { return GetSignal(MyCompDef.In); }
            set { SetSignal(value, MyCompDef.In); }
        }

        public CySignal Out
        {
            get { return GetSignal(MyCompDef.Out); }
            set { SetSignal(value, MyCompDef.Out); }
        }
        
        public void SetClock(CySignal sig)
        {
            SetClock(sig, CyPolarity.POS);
        }

        public void SetClock(CySignal sig, CyPolarity pol)
        {
            // Clearing the clock resets polarity to POS, so a negative polarity doesn't outlive
            // the clock it described.
            m_clkPol = (sig != null) ? pol : CyPolarity.POS;
            SetSignal(sig, MyCompDef.Clock);
        }

        #endregion
        #region Printing

        public override void PrintUser(System.IO.TextWriter tw, CyPrintStyle style)
        {
            base.PrintUser(tw, style);

            CyPolarity pol;
            CySignal signal = GetClock(out pol);
            if (signal != null)
            {
                // The polarity line is printed only when a clock is attached, one indent level
                // deeper.
                style.IncrIndent();
                style.PrintIndent(tw);
                if (CyArchBasic.IsNegativePol(pol))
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
            // No enable signal prints True, and a constant-zero enable prints False. Otherwise
            // ClkEnablePolarity chooses NegEdge or PosEdge around the signal's name.
            if (ClkEnable != null)
            {
                if (ClkEnable.IsZero)
                {
                    tw.WriteLine("Clock Enable: False");
                }
                else if(CyArchBasic.IsNegativePol(ClkEnablePolarity))
                {
                    tw.WriteLine(string.Format("Clock Enable: NegEdge({0})", ClkEnable.Name));
                }
                else
                {
                    tw.WriteLine(string.Format("Clock Enable: PosEdge({0})", ClkEnable.Name));                
                }
            }
            else
            {
                tw.WriteLine("Clock Enable: True");
            }
            style.DecrIndent();

        }

        #endregion
        #region ICyPkClkdItem Members

        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {            
            CyPolarity pol;
            CySignal clockSignal = GetClock(out pol);
            CySignal commonClkSig = (DB.MappedDesign as CyPkDesignMapped).ClkBus;

            // With routeableOnly true, a global non-analog clock is left out and any other clock
            // is added. With routeableOnly false, any attached clock is added. If that clock is
            // the design's clock bus and ExtClkUsed is false, the clock bus is added again, which
            // is the same signal.
            bool isGlobalClockNonAnalogClock = clockSignal != null && clockSignal.IsGlobalClock && !clockSignal.IsAnalogClock;
            if (clockSignal != null &&
                    (!isGlobalClockNonAnalogClock || !routeableOnly))
            {
                CyPkRoutingUtils.AddSignalToSet(inputs, clockSignal);

                if (!routeableOnly &&
                    clockSignal == commonClkSig && !ExtClkUsed)
                {
                    CyPkRoutingUtils.AddSignalToSet(inputs, commonClkSig);
                }
            }
        }

        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            GatherClockSignals(inputs, routeableOnly);
        }

        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            // A null enable contributes nothing.
            if (ClkEnable != null)
            {
                CyPkRoutingUtils.AddSignalToSet(inputs, ClkEnable);
            }
        }

        /// <summary>
        /// Collects the clock when RoutedClockUsed holds and the clock enable when it is attached
        /// and not constant. Because the result is a bag, it keeps both entries if they are the
        /// same signal.
        /// </summary>
        public CyBag<CySignal> RCInNeeded()
        {
            CyBag<CySignal> result = new CyBag<CySignal>();

            if (RoutedClockUsed)
            {

                CyPolarity pol;
                CySignal clockSignal = GetClock(out pol);

                result.Add(clockSignal);
            }

            if (ClkEnable != null && !ClkEnable.IsConstant)
            {
                result.Add(ClkEnable);
            }
            return result;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// If we are using the clock bus signal, this returns whether we need to use the external clock (e.g. IOSetup)
        /// or if we can use mapped clock that is derived from RC's logical clock
        /// </summary>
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
        /// True for an attached clock that is not a global non-analog clock, the same test
        /// GatherClockSignals applies with routeableOnly; false with no clock.
        /// </summary>
        public bool RoutedClockUsed
        {
            get
            {
                CyPolarity pol;
                CySignal clockSignal = GetClock(out pol);

                bool isGlobalClockNonAnalogClock = clockSignal != null && clockSignal.IsGlobalClock && !clockSignal.IsAnalogClock;

                return clockSignal != null && !isGlobalClockNonAnalogClock;
            }
        }

        public CySignal ClkEnable
        {
            get { return GetSignal(MyCompDef.ClkEnable); }
            set { SetSignal(value, MyCompDef.ClkEnable); }
        }

        /// <summary>
        /// The setter only stores the value; it is not tied to ClkEnable and stays as set when the
        /// enable is cleared.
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
        /// Retrieves the clock signal and stores the clock's parameterized polarity in pol
        /// </summary>
        /// <param name="pol">If there's a clock on this component, this will contain its polarity</param>
        public CySignal GetClock(out CyPolarity pol)
        {
            pol = m_clkPol;
            return GetSignal(MyCompDef.Clock);
        }
        #endregion

        /// <summary>
        /// Settings added in later versions get their constructor defaults. Data from version 1
        /// takes both branches; version 2 data takes only the clock-enable polarity branch.
        /// </summary>
        [CyOnDeserializationFixup]
        public void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            CyDebug.SuppressUnused(inst);

            if (oldCD.Version < 2)
            {
                ExtClkUsed = false;
                EnableMode = CyEnableType.ALWAYS;
            }

            if (oldCD.Version < 3)
            {
                m_clkEnPol = CyPolarity.POS;
            }

        }
    }
}
