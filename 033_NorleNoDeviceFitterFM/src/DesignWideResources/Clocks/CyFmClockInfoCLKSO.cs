/*
 * Models a fixed-function clock that defaults to 32.768 kHz with zero accuracy on both sides and
 * carries three extra settings. These are whether to use the WCO, an oscillator stabilization wait
 * given as a power-of-two cycle count, and whether that wait uses an internal source. The settings
 * are held as property objects that ConfigProperties lists with the base ones, the config
 * constructor restores, the copy constructor duplicates for the editor and DidDWREditorChange
 * compares. Create turns a stabilization choice into CyStabilizationData with both its numeric
 * value and its exponent. CheckDRCs range-checks the clock and, when enabled on a device with an
 * fm_vbat resource, requires an fm_vbat instance in the design.
 */
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;


namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyFMClockInfoCLKSO : CyFmClockInfo
    {
        #region Fields/Constants
        public const string GUID = "38BF601C-2F7B-4ECE-9C82-C5AAA6A7A3DD";
        internal const string NAME = "CLKSO";

        private const double ACCURACY = 0.0;

        private const string CLK_KEY_USE_WCO = "use_wco";
        private const string CLK_KEY_OSC_STABILIZATION_WAIT_CYCLES = "osc_stabilization_wait_cycles";
        private const string CLK_KEY_OSC_STABILIZATION_INTERNAL = "osc_stabilization_source_internal";

        private const double CLKSO_MINFREQ = 32e3;
        private const double CLKSO_MAXFREQ = 100e3;
        #endregion

        #region Enums

        /// <summary>
        /// Member order matters: CYCLES_2_10 is 0 through CYCLES_2_21 at 11, then CYCLES_2_1 at 12
        /// through CYCLES_2_4 at 15. Create passes that numeric value and, separately, the exponent
        /// parsed from the name, so reordering or renaming a member changes one without the other.
        /// </summary>
        internal enum CyOscStabilizationCycles
        {
            CYCLES_2_10,
            CYCLES_2_11,
            CYCLES_2_12,
            CYCLES_2_13,
            CYCLES_2_14,
            CYCLES_2_15,
            CYCLES_2_16,
            CYCLES_2_17,
            CYCLES_2_18,
            CYCLES_2_19,
            CYCLES_2_20,
            CYCLES_2_21,
            CYCLES_2_1,
            CYCLES_2_2,
            CYCLES_2_3,
            CYCLES_2_4
        }
        #endregion

        #region Constructor(s)

        /// <summary>
        /// For example CYCLES_2_14 gives value 4 and exponent 14, and CYCLES_2_1 gives value 12 and
        /// exponent 1; the last argument is true only when the source's Id equals the fixed
        /// identifier string.
        /// </summary>
        internal static CyStabilizationData<CyOscStabilizationCycles> Create(
            CyOscStabilizationCycles cycles, 
            ICyClockInfoQuery source)
        {
            return new CyStabilizationData<CyOscStabilizationCycles>(
                cycles,
                (int)cycles,
                GetExponent(cycles),
                source,
                source.Id == "63D5AA6B-B4BA-4DAC-9FDC-41333EAE1668");
        }

        /// <summary>
        /// Takes the text after the last underscore: "CYCLES_2_12" splits into CYCLES, 2 and 12 and
        /// yields 12; a member name not ending in digits would make int.Parse throw.
        /// </summary>
        private static int GetExponent(CyOscStabilizationCycles cycles)
        {
            string[] words = cycles.ToString().Split(new[] { '_' });
            return int.Parse(words[words.Length - 1]);
        }

        /// <summary>
        /// The frequency is fixed here at 32.768 kHz rather than taken from a parameter as CLKHC
        /// does.
        /// </summary>
        private static CyClockInfoDefaults CreateDefaults()
        {
            return new CyClockInfoDefaults(
                NAME,
                NAME,
                false,
                CyClockScope.LOCAL,
                CyClockDeriveType.FIXED_FUNCTION,
                0,
                32.768,
                CyFrequency.UnitConstants.UNIT_KHZ,
                string.Empty,
                string.Empty,
                0,
                0,
                false);
        }

        public CyFMClockInfoCLKSO()
            : base(
                GUID, 
                NAME,
                ACCURACY, 
                ACCURACY,
                CreateDefaults())
        {
        }

        
        
        /// <summary>
        /// Unlike the parameterless constructor, this one also passes the stored configuration to
        /// the base before the three extra settings are read back from it.
        /// </summary>
        public CyFMClockInfoCLKSO(CyDictionary<string, CyResourceEntry> config)
            : base(
                GUID,
                NAME,
                ACCURACY,
                ACCURACY,
                config,
                CreateDefaults())
        {
            m_useWco.InitValueFromStoredValue(config);
            m_oscStabilizationWaitCycles.InitValueFromStoredValue(config);
            m_oscStabilizationWaitTimeSourceInternal.InitValueFromStoredValue(config);
        }
        #endregion

        #region Copy
        /// <summary>
        /// Each property object is copied, so the editor clone can be changed without touching this
        /// instance.
        /// </summary>
        private CyFMClockInfoCLKSO(CyFMClockInfoCLKSO src)
            : base(src)
        {
            m_useWco = new CyClockInfoBoolProperty(src.m_useWco);
            m_oscStabilizationWaitCycles = new CyClockInfoEnumProperty<CyOscStabilizationCycles>(src.m_oscStabilizationWaitCycles);
            m_oscStabilizationWaitTimeSourceInternal = new CyClockInfoBoolProperty(src.m_oscStabilizationWaitTimeSourceInternal);
        }
        #endregion

        #region Properties
        public bool UseWco
        {
            get { return m_useWco.Value; }
            protected set { m_useWco.Value = value; }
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

        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                return new List<ICyClockInfoProperty>(base.ConfigProperties)
                {
                    m_useWco,
                    m_oscStabilizationWaitCycles,
                    m_oscStabilizationWaitTimeSourceInternal
                };
            }
        }

        #endregion

        #region Members

        /// <summary>
        /// Defaults used when nothing is stored: WCO on, a wait of 2^10 cycles and the internal
        /// wait source.
        /// </summary>
        private CyClockInfoBoolProperty m_useWco = new CyClockInfoBoolProperty(CLK_KEY_USE_WCO, true);
        private CyClockInfoEnumProperty<CyOscStabilizationCycles> m_oscStabilizationWaitCycles = new CyClockInfoEnumProperty<CyOscStabilizationCycles>(CLK_KEY_OSC_STABILIZATION_WAIT_CYCLES, CyOscStabilizationCycles.CYCLES_2_10);
        private CyClockInfoBoolProperty m_oscStabilizationWaitTimeSourceInternal = new CyClockInfoBoolProperty(CLK_KEY_OSC_STABILIZATION_INTERNAL, true);
        #endregion

        #region Configure
        /// <summary>
        /// The frequency is kept as a period via ToPeriodfs, so DidDWREditorChange later compares
        /// periods rather than frequencies.
        /// </summary>
        public void Configure(
            bool enabled,
            CyFrequency freq,
            bool useWco,
            CyOscStabilizationCycles oscStabilizationWaitCycles,
            bool oscStabilizationWaitTimeSourceInternal)
        {
            Enabled = enabled;
            DesiredPeriod = freq.ToPeriodfs();
            UseWco = useWco;
            OscStabilizationWaitCycles = oscStabilizationWaitCycles;
            OscStabilizationWaitTimeSourceInternal = oscStabilizationWaitTimeSourceInternal;
        }
        #endregion

        #region Functions/Methods

        protected override void CheckDRCs(CyFmClockModel model, CyElabInfo info)
        {
            // The range check always runs, even when disabled. The fm_vbat requirement below
            // applies only when the clock is enabled and the project, design and flat design are
            // all present, and is skipped when the project is not an LanlaToProjectPSoCExe.
            DRC_InRange(model, model.GetClockRange(NAME));
            if (Enabled && info != null && info.Project != null)
            {
                LanlaToProjectPSoCExe prj = info.Project.Project as LanlaToProjectPSoCExe;
                if (info.Design != null && info.Design.FlatDesign != null && prj != null)
                {
                    // A device without any fm_vbat resource has no such requirement.
                    if (prj.SelectedDevice.DeviceParams.FmData.GetResourceCount("fm_vbat") > 0)
                    {
                        bool found = false;
                        // Stops at the first flattened instance whose primitive base name is
                        // fm_vbat; if none matches, the VBAT requirement error is set.
                        foreach (var i in info.Design.FlatDesign.Insts)
                        {
                            CyPrimitiveBlockDef prim = prj.SelectedDevice.DeviceParams.GetPrimitive(i.ElabInst.ComponentName);
                            if (prim.Name.BaseName == "fm_vbat")
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            SetError(model, valreza.DRC_ClksoVbatRequirement);
                        }
                    }
                }
            }
        }
        #endregion

        #region interface ICyClockInfo

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // All five editable values are compared; the cast throws if a different clock type is
            // passed.
            CyFMClockInfoCLKSO other = (CyFMClockInfoCLKSO)clk;
            return Enabled != other.Enabled
                 || DesiredPeriod != other.DesiredPeriod
                 || UseWco != other.UseWco
                 || OscStabilizationWaitCycles != other.OscStabilizationWaitCycles
                 || OscStabilizationWaitTimeSourceInternal != other.OscStabilizationWaitTimeSourceInternal;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyFMClockInfoCLKSO(this);
        }

        #endregion

        internal override int ScmCtlRcs { get { return 5; } }
        internal override int ScmCtlBitOffset { get { return 3; } }
    }
}
