/*
 * Defines two clock objects for a device clock model: a divided watchdog/timer clock and an
 * ISR-generation setting that sits beside it. Static factories build the timer clock with
 * per-instance defaults (name, divider index, mode, source clock) and either start fresh or load
 * stored config. Each instance keeps its raw divider index in the base Divider, and turns it into
 * a real division ratio according to its Id and mode. Solving multiplies the source clock period
 * by that ratio. DRC checks report errors against the model when the period limit, the
 * low-frequency clock component or the global signal wiring do not fit. Copy constructors give the
 * editor independent copies that it can discard on cancel.
 */
using System;
using System.Collections.Generic;
using System.Text;

using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    /// <summary>
    /// Watchdog timer clock info object
    /// </summary>
    internal class CyM0S8ClockInfoWDT : CyHobtoClockInfo
    {
        #region public types
        /// <summary>
        /// Operating modes of a watchdog timer
        /// </summary>
        public enum WDTMode
        {
            /// <summary>
            /// Values are cast to and from the int held by the mode property, so renumbering
            /// changes how stored configs are read.
            /// </summary>
            FREE_RUNNING_TIMER = 0,
            PERIODIC_TIMER = 1,
            WATCHDOG = 2,
            WATCHDOG_WITH_ISR = 3,
            /// <summary>
            /// An alias with the same value as WATCHDOG (2), so a stored 2 reads back as WATCHDOG.
            /// </summary>
            RESET_ONLY = WATCHDOG,
            DISABLED = 4,
        }
        #endregion

        #region public constant data
        /// <summary>
        /// Instance IDs; Id is compared against these to choose the modes, divider formula and
        /// period check for each instance.
        /// </summary>
        public const string GUID_WDT0 = "D09AF12C-2C44-4974-99B3-662843C5DC35";
        public const string GUID_WDT1 = "002F1065-3E80-4855-857A-F0028A50C622";
        public const string GUID_WDT2 = "6237B83A-0D23-454D-B9E0-FDDE55BDD181";
        public const string GUID_LITE = "0C5A9DA2-ABCF-49C5-BDF2-461FB7FBA6E1";
        public const string GUID_0 = GUID_WDT0, GUID_2 = GUID_WDT2; // the names the bitstream gives them
        // The names the clock model gives them.
        public const string WDTi_FULL_WDT0_ID = GUID_WDT0;
        public const string WDTi_FULL_WDT1_ID = GUID_WDT1;
        public const string WDTi_FULL_WDT2_ID = GUID_WDT2;
        public const string LITE_WDT_FULL_ID = GUID_LITE;
        #endregion

        #region private const data
        /// <summary>
        /// Key under which the operation mode is stored in and read from config.
        /// </summary>
        const string CLK_KEY_MODE = "operation_mode";

        const string NAME_LITE = "Timer (WDT)";
        /// <summary>
        /// A divider index, not a ratio: Divider turns the default 14 into 2U &lt;&lt; 14 = 32768.
        /// </summary>
        const uint DEFAULT_DIV_LITE = 14;
        const WDTMode DEFAULT_MODE_LITE = WDTMode.FREE_RUNNING_TIMER;

        const string NAME_WDT0 = "Timer0 (WDT0)";
        /// <summary>
        /// Used directly as the division ratio in non-free-running modes, so the default periodic
        /// WDT0 divides by 32.
        /// </summary>
        const uint DEFAULT_DIV_WDT0 = 32;
        const WDTMode DEFAULT_MODE_WDT0 = WDTMode.PERIODIC_TIMER;

        const string NAME_WDT1 = "Timer1 (WDT1)";
        const uint DEFAULT_DIV_WDT1 = 32;
        const WDTMode DEFAULT_MODE_WDT1 = WDTMode.PERIODIC_TIMER;

        const string NAME_WDT2 = "Timer2 (WDT2)";
        /// <summary>
        /// An index for WDT2 (1U &lt;&lt; 15 = 32768), and also the base that DRC_MaxPeriod
        /// subtracts DividerIdx from.
        /// </summary>
        const uint DEFAULT_DIV_WDT2 = 15;
        const WDTMode DEFAULT_MODE_WDT2 = WDTMode.PERIODIC_TIMER;

        /// <summary>
        /// Names for the Timer0-2 variants built by the CreateTimer* factories, which share the
        /// WDT0-2 IDs and defaults.
        /// </summary>
        const string NAME_TIMER0 = "Timer0";
        const string NAME_TIMER1 = "Timer1";
        const string NAME_TIMER2 = "Timer2";
        #endregion

        #region private data
        /// <summary>
        /// Operation mode, held as an int property so it is included in ConfigProperties and saved
        /// with the other config values.
        /// </summary>
        private CyClockInfoIntProperty m_mode;
        /// <summary>
        /// True for clocks made by the Timer factories; it limits WDT0/WDT1 to the two timer modes
        /// in AvailableOperatingModes.
        /// </summary>
        bool m_isWcoBased;
        #endregion

        #region factory methods
        /// <summary>
        /// LITE instance sourced from "LFClk"; a null config gives a fresh clock with default
        /// divider index 14 in free-running mode.
        /// </summary>
        public static CyM0S8ClockInfoWDT CreateWDTLite(CyDictionary<string, CyResourceEntry> config = null)
        {
            return CreateWDT(NAME_LITE, GUID_LITE, DEFAULT_DIV_LITE, DEFAULT_MODE_LITE, false, config);
        }

        /// <summary>
        /// The Timer factories go through CreateTimer (source "Timer_Sel") and pass isWcoBased
        /// true; otherwise they reuse the WDT0-2 IDs, dividers and modes.
        /// </summary>
        public static CyM0S8ClockInfoWDT CreateTimer0(CyDictionary<string, CyResourceEntry> config = null)
        {
            return CreateTimer(NAME_TIMER0, GUID_WDT0, DEFAULT_DIV_WDT0, DEFAULT_MODE_WDT0, true, config);
        }

        public static CyM0S8ClockInfoWDT CreateTimer1(CyDictionary<string, CyResourceEntry> config = null)
        {
            return CreateTimer(NAME_TIMER1, GUID_WDT1, DEFAULT_DIV_WDT1, DEFAULT_MODE_WDT1, true, config);
        }


        public static CyM0S8ClockInfoWDT CreateTimer2(CyDictionary<string, CyResourceEntry> config = null)
        {
            return CreateTimer(NAME_TIMER2, GUID_WDT2, DEFAULT_DIV_WDT2, DEFAULT_MODE_WDT2, true, config);
        }

        /// <summary>
        /// WDT0-2 factories go through CreateWDT with source "LFClk" and isWcoBased false, so
        /// WDT0/WDT1 offer all four non-disabled modes.
        /// </summary>
        public static CyM0S8ClockInfoWDT CreateWDT0(CyDictionary<string, CyResourceEntry> config = null)
        {
            return CreateWDT(NAME_WDT0, GUID_WDT0, DEFAULT_DIV_WDT0, DEFAULT_MODE_WDT0, false, config);
        }

        public static CyM0S8ClockInfoWDT CreateWDT1(CyDictionary<string, CyResourceEntry> config = null)
        {
            return CreateWDT(NAME_WDT1, GUID_WDT1, DEFAULT_DIV_WDT1, DEFAULT_MODE_WDT1, false, config);
        }


        public static CyM0S8ClockInfoWDT CreateWDT2(CyDictionary<string, CyResourceEntry> config = null)
        {
            return CreateWDT(NAME_WDT2, GUID_WDT2, DEFAULT_DIV_WDT2, DEFAULT_MODE_WDT2, false, config);
        }

        /// <summary>
        /// Name doubles as the netlist name, and the divider goes in as the default divider index;
        /// the remaining arguments set scope, derive type and the source clock ID and name.
        /// </summary>
        static CyM0S8ClockInfoWDT CreateWDT(string name, string guid, uint divider, WDTMode defaultMode, bool isWcoBased, CyDictionary<string, CyResourceEntry> config)
        {
            var defaults = new CyClockInfoDefaults(
                name,
                name,
                false,
                CyClockScope.LOCAL,
                CyClockDeriveType.DIVIDED,
                divider,
                0,
                0,
                "9A908CA6-5BB3-4db0-B098-959E5D90882B",
                "LFClk");
            // A null config builds from the defaults alone; otherwise the stored values are loaded
            // over them.
            return config == null
                   ? new CyM0S8ClockInfoWDT(guid, defaultMode, isWcoBased, defaults)
                   : new CyM0S8ClockInfoWDT(guid, config, defaultMode, isWcoBased, defaults);
        }

        /// <summary>
        /// Same as CreateWDT except for the fixed source clock ID and name "Timer_Sel" put into the
        /// defaults.
        /// </summary>
        static CyM0S8ClockInfoWDT CreateTimer(string name, string guid, uint divider, WDTMode defaultMode, bool isWcoBased, CyDictionary<string, CyResourceEntry> config)
        {
            var defaults = new CyClockInfoDefaults(
                name,
                name,
                false,
                CyClockScope.LOCAL,
                CyClockDeriveType.DIVIDED,
                divider,
                0,
                0,
                "6FEFBF8B-CD68-4A03-9B3B-AF12F4DEFE3F",
                "Timer_Sel");
            return config == null
                   ? new CyM0S8ClockInfoWDT(guid, defaultMode, isWcoBased, defaults)
                   : new CyM0S8ClockInfoWDT(guid, config, defaultMode, isWcoBased, defaults);
        }
        #endregion

        #region construction
        /// <summary>
        /// Fresh construction: passes defaults.Name and defaults.NetlistName to the base together
        /// with the defaults, then sets the mode property to the given default.
        /// </summary>
        private CyM0S8ClockInfoWDT(string guid, WDTMode defaultMode, bool isWcoBased, CyClockInfoDefaults defaults)
            : base(guid, defaults.Name, defaults.NetlistName, 0, 0, defaults)
        {
            m_mode = new CyClockInfoIntProperty(CLK_KEY_MODE, (int)defaultMode);
            m_isWcoBased = isWcoBased;
        }

        private CyM0S8ClockInfoWDT(string guid, CyDictionary<string, CyResourceEntry> config, WDTMode defaultMode, bool isWcoBased, CyClockInfoDefaults defaults)
            : base(guid, config, defaults)
        {
            // Set after base construction, so the source clock ID and name always come from the
            // factory defaults whatever the config held.
            m_srcClkID.Value = defaults.SrcClkID;
            m_srcClkName.Value = defaults.SrcClkName;
            // Built with the default value first and then initialised from config, so the default
            // stays in place if the stored read leaves it unset.
            m_mode = new CyClockInfoIntProperty(CLK_KEY_MODE, (int)defaultMode);
            m_mode.InitValueFromStoredValue(config);
            m_isWcoBased = isWcoBased;
        }

        /// <summary>
        /// Used by CloneForEditor; it makes a new mode property object so editor changes to the
        /// copy do not reach the original.
        /// </summary>
        private CyM0S8ClockInfoWDT(CyM0S8ClockInfoWDT src)
            : base(src)
        {
            m_mode = new CyClockInfoIntProperty(src.m_mode);
            m_isWcoBased = src.m_isWcoBased;
        }

        #endregion

        #region public properties
        /// <summary>
        /// Maps the three full WDT IDs to indices 0-2; GUID_LITE has no entry.
        /// </summary>
        public static readonly Dictionary<string, int> GUIDS_FULL = new Dictionary<string, int>()
        {
            {GUID_WDT0,   0},
            {GUID_WDT1,   1},
            {GUID_WDT2,   2},
        };

        /// <summary>
        /// Clock's config properties (everything written to static configs).
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                // The base properties come first and the mode is appended, so the mode is written
                // along with every inherited config value.
                return (new List<ICyClockInfoProperty>(base.ConfigProperties)
                {
                    m_mode,
                });
            }
        }

        /// <summary>
        /// Tracks what mode the clock is operating in
        /// </summary>
        public WDTMode OperationMode
        {
            get
            {
                // Casts the stored int straight back to WDTMode, so it reads whatever int config
                // supplied.
                return (WDTMode)m_mode.Value;
            }
            protected set
            {
                m_mode.Value = (int)value;
            }
        }

        /// <summary>
        /// The list of operating modes available to this WDT instance.
        /// </summary>
        public IEnumerable<WDTMode> AvailableOperatingModes
        {
            get
            {
                // LITE allows free-running or watchdog-with-ISR. WDT0/WDT1 allow two modes if
                // built by a Timer factory and four otherwise. WDT2 allows only periodic. Any
                // other Id gets an empty list.
                if (Id == GUID_LITE)
                {
                    return new[] { WDTMode.FREE_RUNNING_TIMER, WDTMode.WATCHDOG_WITH_ISR };
                }
                else if (Id == GUID_WDT0 || Id == GUID_WDT1)
                {
                    return (m_isWcoBased == true) ? new[] { WDTMode.FREE_RUNNING_TIMER, WDTMode.PERIODIC_TIMER }
                                                  : new[] { WDTMode.FREE_RUNNING_TIMER, WDTMode.PERIODIC_TIMER, WDTMode.WATCHDOG, WDTMode.WATCHDOG_WITH_ISR };
                }
                else if (Id == GUID_WDT2)
                {
                    return new[] { WDTMode.PERIODIC_TIMER };
                }

                return new WDTMode[] { };
            }
        }

        #endregion

        #region public overloads
        /// <summary>
        /// Retrieve the static divide value represented by this clock instance
        /// </summary>
        public override uint Divider
        {
            get
            {
                // Examples with the default indices: LITE with 14 gives 2U << 14 = 32768, and WDT2
                // with 15 gives 1U << 15 = 32768. The LITE and WDT2 branches come before the mode
                // check, so their mode never changes the ratio.
                if (Id == GUID_LITE)
                {
                    return 2U << (int)base.Divider;
                }
                else if (Id == GUID_WDT2)
                {
                    return 1U << (int)base.Divider;
                }
                else if (OperationMode == WDTMode.FREE_RUNNING_TIMER)
                {
                    // A free-running WDT0/WDT1 divides by a fixed 65536, ignoring its stored
                    // index.
                    return 65536;
                }

                // Periodic and watchdog modes of WDT0/WDT1 use the stored value directly as the
                // ratio, e.g. the default 32.
                return base.Divider;
            }
            // Writes through Divider have no effect; the stored value can only be changed through
            // DividerIdx or Configure.
            protected set {}
        }


        /// <summary>
        /// Retrieve the divider index value for this clock instance
        /// </summary>
        public uint DividerIdx
        {
            get
            {
                // The raw value held by the base, before the per-instance conversion that Divider
                // applies.
                return base.Divider;
            }
            protected set
            {
                base.Divider = value;
            }
        }
        #endregion

        #region CDRC_* overloads
        /// <summary>
        /// DRC checks for this clock.
        /// </summary>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            // Only do some DRCs if we are enabled.
            if (!Enabled)
            {
                // A disabled clock skips all checks, including the period limit.
                return;
            }

            // Check DRCs that result in a reference killing errors first.
            // Warning, order is important as a killing errors
            // prevents other ref related checks from outputting.
            if (DRC_ReferenceExists(model)) { return; }
            // Each reference check returns true when it reports a failure, which stops the later
            // checks.
            if (DRC_ReferenceEnabled(model)) { return; }
            if (DRC_ReferenceHasError(model)) { return; }

            // Now check everything else
            DRC_MaxPeriod(model);
        }

        /// <summary>
        /// Verifies the WDT timer is not bigger than it can be for this device.
        /// Only need to do this in LITE mode because it's needed by the watchdog.
        /// </summary>
        /// <returns>True if a failed check occurred, false otherwise.</returns>
        bool DRC_MaxPeriod(CyHobtoClockModel model)
        {
            // Runs only for LITE, and only when a device query and a selected device are present;
            // every other case returns false with no error.
            if (Id == GUID_LITE && model.DeviceQuery != null)
            {
                ICyDcDevice device = model.DeviceQuery.SelectedDevice;
                if (device != null)
                {
                    // Reads the WDT_MATCH_MASK parameter of the "s8srsslt" IP block as a strict
                    // unsigned integer; if parsing fails, no error is raised.
                    ICyHardwareIPBlock watchdogIfc = device.IpBlocks.GetIPBlockInfo("s8srsslt");
                    string matchMask = watchdogIfc.GetParameterValue(0, "WDT_MATCH_MASK");
                    uint match;
                    if (CyBasic.ParseUnsignedIntegerStrict(matchMask, out match))
                    {
                        // WDT2-normalized divider index
                        uint divider = DEFAULT_DIV_WDT2 - DividerIdx;
                        if (divider < match)
                        {
                            ICyClockInfoQuery refClk = model.GetClockInfoQueryByID(SrcClkID);
                            if (refClk != null)
                            {
                                // The period is the source clock period times 2 << (15 - match),
                                // scaled by 1e-12 and formatted to three significant digits; for a
                                // match of 3 the factor is 2 << 12 = 8192.
                                double newPeriod = refClk.ActualPeriod * (uint)(2 << (15 - (int)match));
                                string strPeriodNs = String.Format("{0:g3} ms", newPeriod * 1e-12);

                                // Returns true only when the error is added, which needs the
                                // source clock to be found in the model.
                                model.AddClockLevelError(this, String.Format(cyp3fit.DWR_wdt_max_period_srsslt, strPeriodNs));
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        #endregion

        #region solving methods
        public override void ResetSolution()
        {
            // Clears only the derived waveform and design-changed parts of the solution.
            ClearSolution(CyClkSolutionParts.DERIVED_CLK_WAVERFORM | CyClkSolutionParts.DESIGN_CHANGED_DWR);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // The solution's period is the source clock's actual period times the derived Divider;
            // for example a free-running WDT0 with source period P gives 65536·P and a 50% duty
            // waveform.
            ICyClockInfoQuery refClk = model.GetClockInfoQueryByID(SrcClkID);

            SetSolution(
                SrcClkID, SrcClkName,
                Divider, (refClk.ActualPeriod * Divider),
                CyClockWaveform.PERIOD_50_DUTY_CLK
                );
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            // Accuracy is taken from the source clock through the shared helper.
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }
        #endregion

        #region CyHOBTO-specific methods
        /// <summary>
        /// Sets enabled state, mode and raw divider index in one call; Divider recomputes the ratio
        /// from these on each read.
        /// </summary>
        public void Configure(bool enabled, WDTMode mode, uint dividerIdx)
        {
            Enabled = enabled;
            OperationMode = mode;
            DividerIdx = dividerIdx;
        }

        /// <summary>
        /// Determines if the specified clock's parameters are different than this clock's parameters.
        /// Used by the DWR clock editor for SourceClockID drop down filtering.
        /// </summary>
        /// <param name="clk">The clock instance to check against</param>
        /// <returns>True if the there is a change to the clock parameters, false otherwise</returns>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // Casts without a type check, so the caller must pass another CyM0S8ClockInfoWDT. The
            // result is true when the divider index, mode or enabled state differs.
            CyM0S8ClockInfoWDT lfClk = (CyM0S8ClockInfoWDT)clk;
            bool retVal = (this.DividerIdx == lfClk.DividerIdx &&
                           this.OperationMode == lfClk.OperationMode &&
                           this.Enabled == lfClk.Enabled);
            return (!retVal);
        }

        /// <summary>
        /// Method to clone the clock info object, used by the DWR editor to
        /// create a temporary copy of the clock info object so cancel operations 
        /// can work.
        /// </summary>
        /// <returns>A deep copy of the clock instance data</returns>
        public override CyClockInfo CloneForEditor()
        {
            // The copy constructor gives the clone its own mode property object.
            return new CyM0S8ClockInfoWDT(this);
        }
        #endregion
    }

    /// <summary>
    /// Holds one stored flag, generate_isr, that decides whether the WDT/Timer ISR is generated. It
    /// is hidden from the DWR view, has no solution, and only adds DRC errors and warnings.
    /// </summary>
    internal class CyM0S8ClockInfoWdtIsr : CyHobtoClockInfo
    {
        #region public constant data

        /// <summary>
        /// A single shared ID for both the WDT and timer-only variants; only the name and
        /// m_isTimerOnly tell them apart.
        /// </summary>
        public const string GUID = "BBDA22A0-AAD6-4AD0-B78B-036251C15373";

        internal const string NAME_WDT = "Timer (WDT) ISR";
        internal const string NAME_TIMER = "Timer ISR";

        const string CLK_KEY_GENERATE_ISR = "generate_isr";

        /// <summary>
        /// The component GUID of the cy_sys_wdt_isr.cysym symbol file. 
        /// </summary>
        internal const string COMP_ID = "3511A335-93CE-45F8-AEA7-1597EC9801AC";

        /// <summary>
        /// The name of the isr.
        /// </summary>
        internal const string COMP_NAME = "CySysWdtIsr";
        #endregion

        #region private data

        /// <summary>
        /// Stored under "generate_isr" and written with the config properties.
        /// </summary>
        private CyClockInfoBoolProperty m_generateIsr;

        /// <summary>
        /// Chooses the display name and which global signal reference ID DRC_GenerateIsr treats as
        /// a conflict.
        /// </summary>
        private bool m_isTimerOnly;
        #endregion

        #region factory methods

        /// <summary>
        /// Name and netlist name are the same string; the remaining arguments are fixed values
        /// shared by both variants.
        /// </summary>
        private static CyClockInfoDefaults CreateDefaults(string name)
        {
            var defaults = new CyClockInfoDefaults(name,
                                                   name,
                                                   true,
                                                   CyClockScope.LOCAL,
                                                   CyClockDeriveType.DIVIDED,
                                                   0,
                                                   0,
                                                   3);

            return defaults;
        }

        /// <summary>
        /// Example: data version 1 gives false, and version 2 or higher gives true.
        /// </summary>
        private static bool GetDefaultGenerateIsrValue(int dwrDataVersion)
        {
            // Versions 2 and above default to generating the isr.
            return dwrDataVersion > 1 ? true : false;
        }

        public static CyM0S8ClockInfoWdtIsr Create(bool isTimerOnly, int dwrDataVersion, CyDictionary<string, CyResourceEntry> config = null)
        {
            // The timer-only variant is named "Timer ISR" and the other "Timer (WDT) ISR"; a null
            // config builds a fresh object.
            string name = isTimerOnly ? NAME_TIMER : NAME_WDT;

            return config == null
                   ? new CyM0S8ClockInfoWdtIsr(name, isTimerOnly, dwrDataVersion)
                   : new CyM0S8ClockInfoWdtIsr(name, isTimerOnly, dwrDataVersion, config);
        }

        #endregion

        #region construction
        private CyM0S8ClockInfoWdtIsr(string name, bool isTimerOnly, int dwrDataVersion)
            : base(CyM0S8ClockInfoWdtIsr.GUID, name, name, 0, 0, CreateDefaults(name))
        {
            // The default comes from the DWR data version, since there is no stored value.
            m_generateIsr = new CyClockInfoBoolProperty(CLK_KEY_GENERATE_ISR, GetDefaultGenerateIsrValue(dwrDataVersion));

            m_isTimerOnly = isTimerOnly;
        }

        private CyM0S8ClockInfoWdtIsr(string name, bool isTimerOnly, int dwrDataVersion, CyDictionary<string, CyResourceEntry> config)
            : base(CyM0S8ClockInfoWdtIsr.GUID, config, CreateDefaults(name))
        {
            // The version-based default is set first and then initialised from the stored config.
            m_generateIsr = new CyClockInfoBoolProperty(CLK_KEY_GENERATE_ISR, GetDefaultGenerateIsrValue(dwrDataVersion));
            m_generateIsr.InitValueFromStoredValue(config);

            m_isTimerOnly = isTimerOnly;
        }

        /// <summary>
        /// Call after construction to re-initialise generate_isr from a different config
        /// dictionary.
        /// </summary>
        internal void PerformGenerateIsrFixup(CyDictionary<string, CyResourceEntry> oldIsrWdtConfig)
        {
            // Reset the value from a carry over from the M8C ISRs.
            m_generateIsr.InitValueFromStoredValue(oldIsrWdtConfig);
        }


        /// <summary>
        /// Used by CloneForEditor; the flag property is a new object, so the clone can be discarded
        /// on cancel without touching the original.
        /// </summary>
        private CyM0S8ClockInfoWdtIsr(CyM0S8ClockInfoWdtIsr src)
            : base(src)
        {
            m_generateIsr = new CyClockInfoBoolProperty(src.m_generateIsr);
            m_isTimerOnly = src.m_isTimerOnly;
        }
        #endregion

        #region CyHobtoClockInfo overrides
        /// <summary>
        /// Clock's config properties (everything written to static configs).
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                // The base properties come first and generate_isr is appended.
                return (new List<ICyClockInfoProperty>(base.ConfigProperties)
                {
                    m_generateIsr,
                });
            }
        }

        public override bool ShowInDWR
        {
            get
            {
                // Always hidden from the DWR clock editor.
                return false;
            }
        }

        /// <summary>
        /// Solving, accuracy and reset are empty overrides, so this clock never has a solution of
        /// its own.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
            {}
        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
            {}
        public override void ResetSolution()
            {}

        /// <summary>
        /// Determines if the specified clock's parameters are different than this clock's parameters.
        /// Used by the DWR clock editor for SourceClockID drop down filtering.
        /// </summary>
        /// <param name="clk">The clock instance to check against</param>
        /// <returns>True if the there is a change to the clock parameters, false otherwise</returns>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // Only generate_isr counts as an editor change; the cast requires the argument to be
            // the same type.
            return this.GenerateIsr != ((CyM0S8ClockInfoWdtIsr)clk).GenerateIsr;
        }

        /// <summary>
        /// Method to clone the clock info object, used by the DWR editor to
        /// create a temporary copy of the clock info object so cancel operations 
        /// can work.
        /// </summary>
        /// <returns>A deep copy of the clock instance data</returns>
        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoWdtIsr(this);
        }
        #endregion

        #region public properties

        public bool GenerateIsr
        {
            get
            {
                return m_generateIsr.Value;
            }

            set
            {
                m_generateIsr.Value = value;
            }
        }

        #endregion

        #region checking methods

        /// <summary>
        /// Unlike the timer clock, these checks run whether or not the clock is enabled, and
        /// neither check stops the other.
        /// </summary>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            DRC_GenerateIsr(model, info);
            DRC_InterruptTypeGenerated(model);
        }

        private void DRC_InterruptTypeGenerated(CyHobtoClockModel model)
        {
            // Warns only when ISR generation is off and the clock with the fixed ID, cast to
            // CyM0S8ClockInfoRTC_Sel, exists with a non-empty source clock ID.
            if (!GenerateIsr)
            {
                CyM0S8ClockInfoRTC_Sel rtcSelInfo = (CyM0S8ClockInfoRTC_Sel)model.GetClockInfo2QueryByID("94835B23-A1C6-4386-9A1F-A6C9073F9668");

                if (rtcSelInfo != null && rtcSelInfo.SrcClkID != "")
                {
                    model.AddClockLevelWarning(this, cyp3fit.DWR_Warning_WdtIsrNotValidForRtcUse);
                }
            }
        }

        private void DRC_GenerateIsr(CyHobtoClockModel model, CyElabInfo info)
        {
            // Everything below needs ISR generation on and a DWR manager. The component check and
            // the global signal check are independent blocks, so the signal check still runs when
            // the component model or owning project is missing.
            if (GenerateIsr && model.DWRMgr != null)
            {
                NorleNo.Common.ProjMgmt.Model.IDralaZaModel componentModel =
                        model.DWRMgr.GetResourceModel<NorleNo.Common.ProjMgmt.Model.IDralaZaModel>(
                                CyResourceType.INST_NAME_SUPPORTED);

                // The component check needs both a component model and an owning project.
                if ((componentModel != null) && model.DWRMgr.GetOwningProject<object>() != null)
                {
                    {
                        // Check for cy_lfclk.
                        bool hasLfclk = false;

                        // Looks through the selected supported components for any in the
                        // SYSTEM_LOW_FREQ_OSC_CLK set; if there is none, an error is reported.
                        IDictionary<string, CyCompName> selected = componentModel.GetSelectedSupportedComponents();

                        foreach (CyCompName compName in selected.Values)
                        {
                            if (CySystemComponents.IsValidSystemComponent(compName.ComponentName, CySystemComponents.Set.SYSTEM_LOW_FREQ_OSC_CLK))
                            {
                                hasLfclk = true;
                                break;
                            }
                        }

                        if (!hasLfclk)
                        {
                            model.AddClockLevelError(this, cyp3fit.DWR_Lfclk_doesntExist, model.CreateDocLoc(this));
                        }
                        else
                        {
                            // With no elaboration info, the validity check is given an empty set
                            // of design components.
                            ISet<CyCompName> compsInDesign = info != null
                                                             ? NorleNo.Common.Db.GarreTec.CyBGElaborator.GetInstCompNamesInDesign(info.Design)
                                                             : new HashSet<CyCompName>();

                            IDictionary<CyCompName, CyErr> invalidComps = componentModel.CheckIsValid(compsInDesign, selected.Values);

                            // Starts from an error carrying a fixed message, and takes the
                            // checker's error for the first invalid component in
                            // SYSTEM_LOW_FREQ_OSC_CLK.
                            CyErr err = new CyErr("cy_lfclk not found.");

                            foreach (KeyValuePair<CyCompName, CyErr> invalidComp in invalidComps)
                            {
                                CyCompName compName = invalidComp.Key;
                                CyErr invalidMessage = invalidComp.Value;

                                // Found it.
                                if (CySystemComponents.IsValidSystemComponent(compName.ComponentName, CySystemComponents.Set.SYSTEM_LOW_FREQ_OSC_CLK))
                                {
                                    err = invalidMessage;
                                    break;
                                }
                            }

                            // The error points both to the schematic cut location and to this
                            // clock.
                            if (err.IsNotOk)
                            {
                                List<CyDocLoc> docLocs = new List<CyDocLoc>();
                                docLocs.Add(CySchematic.CreateDocLocForCut());
                                docLocs.AddRange(model.CreateDocLoc(this));
                                model.AddClockLevelError(this, string.Format(cyp3fit.DWR_Lfclk_notValid, err.Message), docLocs);
                            }
                        }
                    }
                }

                {
                    // Check for wdt_isr in GlobalSignalRef
                    NorleNo.Device.FitLib.DesignWideResources.GlobalSignals.CyGlobalSignalRefModel signalModel =
                        model.DWRMgr.GetResourceModel<NorleNo.Device.FitLib.DesignWideResources.GlobalSignals.CyGlobalSignalRefModel>(
                            CyResourceType.GLOBALSIGNALREF);

                    // Skipped unless the signal model, the elaboration info, its design and the
                    // flat design are all present.
                    if ((signalModel != null) && (info != null) && (info.Design != null) && (info.Design.FlatDesign != null))
                    {
                        CyFlatDesign flatDes = info.Design.FlatDesign;

                        foreach (string instID in signalModel.InstIDs)
                        {
                            CyInst inst = signalModel.GetInstance(instID);
                            CyFlatInst fInst = flatDes.GetInstByElabInst(inst);

                            // Instances with no flat counterpart, or whose global signal reference
                            // cannot be read, are skipped.
                            if (fInst == null)
                            {
                                // Ignore, corrupted data?
                                continue;
                            }

                            NorleNo.Device.FitLib.DesignWideResources.GlobalSignals.CyGlobalSignalRefInfo signalInfo = new NorleNo.Device.FitLib.DesignWideResources.GlobalSignals.CyGlobalSignalRefInfo();

                            if (!signalInfo.SetGlobalSignalRef(fInst))
                            {
                                continue;
                            }

                            // Check it's a GlobalSignalRef of type wdt_isr, AND make sure that type matches our type, either
                            // WDT for WDT clock, or Timer for Timer clock.
                            if ((signalInfo.Id == "1563FAA8-0748-4a1c-9785-CED309984BE3" && !m_isTimerOnly) ||
                                (signalInfo.Id == "7B2E145C-E366-4278-8F1E-F71F55A2C199" && m_isTimerOnly))
                            {
                                // The separator is the current culture's list separator plus a
                                // space, e.g. "isr_1, isr_2" with a comma culture.
                                string delimitedList = CyApp.GetCurrentApp().CurrentCulture.TextInfo.ListSeparator + " ";
                                StringBuilder connectedToWdtIsr = new StringBuilder();

                                for (int termIdx = 0; termIdx < signalInfo.TargetCount; termIdx++)
                                {
                                    CyFlatInst termInst = signalInfo.GetTerminal(termIdx).Inst;

                                    // Collects the names of targets whose component is in either
                                    // the WDT ISR or timer ISR set; the separator goes before
                                    // every name except the first.
                                    if (CySystemComponents.IsValidSystemComponent(termInst.ElabInst.SharedMaster.CompName, CySystemComponents.Set.SYSTEM_WDT_ISR_CLK, CySystemComponents.Set.SYSTEM_TIMER_ISR_CLK))
                                    {
                                        if (connectedToWdtIsr.Length != 0)
                                        {
                                            connectedToWdtIsr.Append(delimitedList);
                                        }

                                        connectedToWdtIsr.Append(termInst.Name);
                                    }
                                }

                                // One error for each matching reference, listing the conflicting
                                // ISR instances and naming the reference instance.
                                if (connectedToWdtIsr.Length != 0)
                                {
                                    model.AddClockLevelError(this, string.Format(cyp3fit.DWR_wdt_isr_conflict_gsref, connectedToWdtIsr, fInst.Name), model.CreateDocLoc(this));
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }


}
