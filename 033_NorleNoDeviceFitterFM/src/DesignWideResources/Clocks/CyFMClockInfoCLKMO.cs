/*
 * Describes the CLKMO clock, which adds three stored settings to the common clock data: whether
 * ECO is used, an oscillator stabilization wait length, and whether that wait's time source is
 * internal. Each setting lives in a property object. The config constructor loads these objects,
 * ConfigProperties lists them after the base ones, the copy constructor rebuilds them, and
 * Configure sets them together with Enabled and the desired period. The DRC check stops at the
 * subclock or low-speed mode error and otherwise tests the actual frequency against the model's
 * range for CLKMO.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;

using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyFMClockInfoCLKMO : CyFmClockInfo
    {
        #region Constants

        public const string GUID = "13C42818-71FB-46DD-ABBD-94319557B216";

        #endregion

        #region Constants

        internal const string NAME = "CLKMO";

        const double ACCURACY = 0;

        /// <summary>
        /// Keys under which the three settings are read from the stored configuration.
        /// </summary>
        private const string CLK_KEY_USE_ECO = "use_eco";
        private const string CLK_KEY_OSC_STABILIZATION_WAIT_CYCLES = "osc_stabilization_wait_cycles";
        private const string CLK_KEY_OSC_STABILIZATION_INTERNAL = "osc_stabilization_source_internal";

        private const double CLKMO_MINFREQ = 4e6;
        private const double CLKMO_MAXFREQ = 48e6;

        #endregion

        #region Types

        /// <summary>
        /// Each name must end in an underscore and an integer, which GetExponent parses. Create
        /// also passes the ordinal, so renaming or reordering members changes the values handed on.
        /// </summary>
        internal enum CyOscStabilizationCycles
        {
            CYCLES_2_1,
            CYCLES_2_5,
            CYCLES_2_6,
            CYCLES_2_7,
            CYCLES_2_8,
            CYCLES_2_9,
            CYCLES_2_10,
            CYCLES_2_11,
            CYCLES_2_12,
            CYCLES_2_13,
            CYCLES_2_14,
            CYCLES_2_15,
            CYCLES_2_17,
            CYCLES_2_19,
            CYCLES_2_21,
            CYCLES_2_23,
        }

        #endregion

        #region Fields

        /// <summary>
        /// Defaults hold until the config constructor initialises them from config: ECO on,
        /// CYCLES_2_1, and an internal source.
        /// </summary>
        private CyClockInfoBoolProperty m_useEco = new CyClockInfoBoolProperty(CLK_KEY_USE_ECO, true);

        private CyClockInfoEnumProperty<CyOscStabilizationCycles> m_oscStabilizationWaitCycles =
            new CyClockInfoEnumProperty<CyOscStabilizationCycles>(
                CLK_KEY_OSC_STABILIZATION_WAIT_CYCLES, CyOscStabilizationCycles.CYCLES_2_1);

        private CyClockInfoBoolProperty m_oscStabilizationWaitTimeSourceInternal = 
            new CyClockInfoBoolProperty(CLK_KEY_OSC_STABILIZATION_INTERNAL, true);

        #endregion

        #region Constructors

        internal static CyStabilizationData<CyOscStabilizationCycles> Create(CyOscStabilizationCycles cycles, ICyClockInfoQuery source)
        {
            // The last argument is true only when the source's Id equals the fixed identifier
            // written here.
            return new CyStabilizationData<CyOscStabilizationCycles>(
                cycles, (int)cycles, GetExponent(cycles), source, source.Id == "28131A44-9F90-4B83-BD39-C2341EE94301");
        }

        private static int GetExponent(CyOscStabilizationCycles cycles)
        {
            // Example: CYCLES_2_12 splits into "CYCLES", "2" and "12", and the last part parses to
            // 12. A name without a trailing integer would make int.Parse throw.
            string[] parts = cycles.ToString().Split(new char[]{'_'});
            return int.Parse(parts[parts.Length - 1]);
        }

        private static CyClockInfoDefaults CreateDefaults()
        {
            // Starts disabled with a desired value of 8.0 in units 6, no divider and no source
            // ids.
            return new CyClockInfoDefaults(NAME, NAME, false, CyClockScope.Unknown, CyClockDeriveType.OnChip, 0,
                8.0, 6, string.Empty, string.Empty, 0.0, 0.0, false);
        }

        public CyFMClockInfoCLKMO() : base(GUID, NAME, ACCURACY, ACCURACY, CreateDefaults())
        {}

        public CyFMClockInfoCLKMO(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, NAME, ACCURACY, ACCURACY, config, CreateDefaults())
        {
            // Runs after the base constructor has read the common settings from the same config.
            // Each property already holds its field default before being initialised from config.
            m_useEco.InitValueFromStoredValue(config);
            m_oscStabilizationWaitCycles.InitValueFromStoredValue(config);
            m_oscStabilizationWaitTimeSourceInternal.InitValueFromStoredValue(config);
        }

        private CyFMClockInfoCLKMO(CyFMClockInfoCLKMO src)
            : base(src)
        {
            // New property objects are built from the source's, so the editor copy does not share
            // property instances with the original.
            m_useEco = new CyClockInfoBoolProperty(src.m_useEco);
            m_oscStabilizationWaitCycles = new CyClockInfoEnumProperty<CyOscStabilizationCycles>(
                src.m_oscStabilizationWaitCycles);
            m_oscStabilizationWaitTimeSourceInternal = new CyClockInfoBoolProperty(
                src.m_oscStabilizationWaitTimeSourceInternal);
        }

        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                // Base properties come first, followed by the three CLKMO settings.
                var retProps = new List<ICyClockInfoProperty>(base.ConfigProperties);
                retProps.AddRange(new ICyClockInfoProperty[] 
                    {m_useEco, m_oscStabilizationWaitCycles, m_oscStabilizationWaitTimeSourceInternal});

                return retProps;
            }
        }

        #endregion

        #region Properties

        public bool UseEco
        {
            get { return m_useEco.Value; }
            protected set { m_useEco.Value = value; }
        }

        public CyOscStabilizationCycles OscStabilizationWaitCycles
        {
            get { return m_oscStabilizationWaitCycles.Value; }
            protected set { m_oscStabilizationWaitCycles.Value = value; }
        }

        public bool OscStabilizationWaitTimeSourceInternal
        {
            get { return m_oscStabilizationWaitTimeSourceInternal.Value; }
            protected set { m_oscStabilizationWaitTimeSourceInternal.Value = value; }
        }

        #endregion

        #region Methods

        public void Configure(bool enabled, CyFrequency freq, bool useEco, CyOscStabilizationCycles oscStabilizationWaitCycles
            , bool oscStabilizationWaitTimeSourceInternal)
        {
            this.Enabled = enabled;
            // The frequency is kept only as a period, so DidDWREditorChange compares DesiredPeriod
            // rather than a frequency.
            this.DesiredPeriod = freq.ToPeriodfs();
            this.UseEco = useEco;
            this.OscStabilizationWaitCycles = oscStabilizationWaitCycles;
            this.OscStabilizationWaitTimeSourceInternal = oscStabilizationWaitTimeSourceInternal;
        }

        protected override void CheckDRCs(CyFmClockModel model, CyElabInfo info)
        {
            // Once this DRC has recorded an error, the range check is skipped, so at most one of
            // the two errors is set per check.
            if(DRC_DisabledInSubclockOrLowspeedCRMode(model))
                return;

            DRC_InRange(model, model.GetClockRange(NAME));
        }

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // The cast throws InvalidCastException unless clk is a CyFMClockInfoCLKMO. The five
            // values compared are exactly the ones Configure sets.
            CyFMClockInfoCLKMO clkMO = (CyFMClockInfoCLKMO)clk;
            return Enabled != clkMO.Enabled
                || DesiredPeriod != clkMO.DesiredPeriod
                || UseEco != clkMO.UseEco
                || OscStabilizationWaitCycles != clkMO.OscStabilizationWaitCycles
                || OscStabilizationWaitTimeSourceInternal != clkMO.OscStabilizationWaitTimeSourceInternal;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyFMClockInfoCLKMO(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Both override the base default of -1.
        /// </summary>
        internal override int ScmCtlRcs { get { return 1; } }
        internal override int ScmCtlBitOffset { get { return 1; } }

        #endregion
    }
}
