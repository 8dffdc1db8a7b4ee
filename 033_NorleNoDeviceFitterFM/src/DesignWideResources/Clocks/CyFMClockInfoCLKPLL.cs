/*
 * Models CLKPLL, a clock produced from a source clock by CyPLLSolver using the K, N and M factors
 * held here. In automatic mode the solver searches for factors that reach DesiredFrequency; in
 * manual mode it uses the stored K, M and N. In both modes the returned factors are written back.
 * The five extra settings are kept as config properties and copied for the editor. The allowed
 * input and output ranges come from a dictionary keyed by source display name, with a fixed
 * fallback.
 */
#region

using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyFMClockInfoCLKPLL : CyFmClockInfo
    {
        #region Conforming implementation

        /// <summary>
        /// Wait-cycle choices named CYCLES_2_x. Each member's value is its index, 0 to 7.
        /// GetExponent reads the exponent back from the member name, so renaming a member changes
        /// the result.
        /// </summary>
        internal enum CyOscStabilizationCycles
        {
            CYCLES_2_9  = 0,
            CYCLES_2_10 = 1,
            CYCLES_2_11 = 2,
            CYCLES_2_12 = 3,
            CYCLES_2_13 = 4,
            CYCLES_2_14 = 5,
            CYCLES_2_15 = 6,
            CYCLES_2_16 = 7
        }

        internal const string NAME = "CLKPLL";
        public const string GUID = "A78C8073-701C-48A8-BBA2-5C9603557584";

        /// <summary>
        /// Packs a wait-cycle choice with its integer code, its exponent and the source query. The
        /// last flag is true only when the source's Id equals this PLL's GUID. For CYCLES_2_12 the
        /// code is 3 and the exponent is 12.
        /// </summary>
        internal static CyStabilizationData<CyOscStabilizationCycles> Create(CyOscStabilizationCycles cycles,
                                                                             ICyClockInfoQuery source)
        {
            return new CyStabilizationData<CyOscStabilizationCycles>(cycles, (int) cycles, GetExponent(cycles), source,
                                                                     source.Id == GUID);
        }

        private static int GetExponent(CyOscStabilizationCycles cycles)
        {
            // Splits the enum name on '_' and parses the last piece. CYCLES_2_14 splits into
            // CYCLES, 2 and 14, so 14 is returned. A member name whose last piece is not a number
            // would make int.Parse throw.
            string[] comps = cycles.ToString().Split('_');
            return int.Parse(comps[comps.Length - 1]);
        }

        private static CyClockInfoDefaults CreateDefaults()
        {
            return new CyClockInfoDefaults(NAME, NAME, false, CyClockScope.Source, CyClockDeriveType.ClockInfo, 0,
                                           8.0, 6,
                                           "13C42818-71FB-46DD-ABBD-94319557B216", "CLKMO",
                                           0, 0, false);
        }

        /// <summary>
        /// Builds a PLL with the property defaults declared at the bottom of the class: K 1, N 10,
        /// M 1, manual off and CYCLES_2_9.
        /// </summary>
        public CyFMClockInfoCLKPLL(IDictionary<string, CyPLLInOutRange> range)
            : base(GUID, NAME, 0, 0, CreateDefaults())
        {
            m_PllInOutRange = range;
        }

        public CyFMClockInfoCLKPLL(IDictionary<string, CyPLLInOutRange> range, CyDictionary<string, CyResourceEntry> config)
          : base(GUID, NAME, 0, 0, config, CreateDefaults())
        {
            m_PllInOutRange = range;

            // Each property reads its stored value from config under its own key, so a saved
            // design restores K, N, M, the mode and the wait cycles.
            m_k.InitValueFromStoredValue(config);
            m_n.InitValueFromStoredValue(config);
            m_m.InitValueFromStoredValue(config);
            m_manual.InitValueFromStoredValue(config);
            m_oscStabilizationWaitCycles.InitValueFromStoredValue(config);
        }

        private CyFMClockInfoCLKPLL(CyFMClockInfoCLKPLL src)
            : base(src)
        {
            // The range dictionary is shared with the source object, but every property gets a new
            // object. Edits to the editor copy therefore do not write through to the original's
            // properties.
            m_PllInOutRange = src.m_PllInOutRange;
            m_k = new CyClockInfoIntProperty(src.m_k);
            m_n = new CyClockInfoIntProperty(src.m_n);
            m_m = new CyClockInfoIntProperty(src.m_m);
            m_manual = new CyClockInfoBoolProperty(src.m_manual);
            m_oscStabilizationWaitCycles = new CyClockInfoEnumProperty<CyOscStabilizationCycles>(src.m_oscStabilizationWaitCycles);
        }

        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                // Adds the five PLL properties after the base set, so anything that walks
                // ConfigProperties also sees them.
                return new List<ICyClockInfoProperty>(base.ConfigProperties)
                {
                    m_k, m_n, m_m, m_manual, m_oscStabilizationWaitCycles
                };
            }
        }

        public int K
        {
            get { return m_k.Value; }
            protected set { m_k.Value = value; }
        }

        public int N
        {
            get { return m_n.Value; }
            protected set { m_n.Value = value; }
        }

        public int M
        {
            get { return m_m.Value; }
            protected set { m_m.Value = value; }
        }

        public bool Manual
        {
            get { return m_manual.Value; }
            protected set { m_manual.Value = value; }
        }

        public CyOscStabilizationCycles OscStabilizationWaitCycles
        {
            get { return m_oscStabilizationWaitCycles.Value; }
            protected set { m_oscStabilizationWaitCycles.Value = value; }
        }

        // Public methods
        public void Configure(bool enabled, string srcId, string srcName,
                                CyFrequency desiredFreq, int k, int n, int m, bool manual, CyOscStabilizationCycles oscStabilizationWaitCycles)
        {
            // Sets every editable field in one call. K, N and M are stored even in automatic mode,
            // where PerformSolve replaces them with the solver's values.
            Enabled = enabled;
            SrcClkID = srcId;
            SrcClkName = srcName;
            DesiredFrequency = desiredFreq;
            K = k;
            N = n;
            M = m;
            Manual = manual;
            OscStabilizationWaitCycles = oscStabilizationWaitCycles;
        }

        protected override void CheckDRCs(CyFmClockModel model, CyElabInfo info)
        {
            // When this check returns true the source check is skipped.
            if (DRC_DisabledInSubclockOrLowspeedCRMode(model))
            {
                return;
            }

            DRC_ValidSource(model);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // Retrieve data for solver
            ICyClockInfoQuery src = model.GetClockInfoQueryByID(SrcClkID);
            // The input and output range is looked up by the source's display name, not by its ID.
            CyPLLInOutRange range = GetPLLInOutRange(src.DisplayName);
            // The source's actual period and its minus and plus accuracy percentages form the
            // input range handed to the solver.
            CyClkRange srcRange = new CyClkRange(src.ActualPeriod, src.MinusAccuracyPercent, src.PlusAccuracyPercent);

            // Solve
            CyRsltOrErr<CyPLLSolver.CyPLLSolvedData> solveRes =
                Manual ? CyPLLSolver.Solve(srcRange, K, M, N, range) : CyPLLSolver.Solve(DesiredFrequency, srcRange, range);

            // Process solver results
            if (solveRes.IsOk)
            {
                // On success, the solver's K, M and N replace the stored values, so in automatic
                // mode the chosen factors become the PLL's settings. The solution is set with
                // divider 0 and the solved period.
                CyPLLSolver.CyPLLSolvedData res = (CyPLLSolver.CyPLLSolvedData) solveRes.Value;
                K = res.K;
                M = res.M;
                N = res.N;
                SetSolution(SrcClkID, SrcClkName, 0, res.ActualPeriod, CyClockWaveform.WaveInfoSquare);
                return;
            }

            // On failure, the solver's message becomes the clock's error, with
            // CyClkSolutionParts.None passed as the solution parts.
            SetError(model, solveRes.Error.Message, CyClkSolutionParts.None);
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            SetAccuracyBasedOnRefClk(this, model);
        }

        internal CyPLLInOutRange GetPLLInOutRange(string clkName)
        {
            // A source name missing from the dictionary gets a fixed default range instead of an
            // error.
            if (m_PllInOutRange.ContainsKey(clkName))
                return this.m_PllInOutRange[clkName];
            else
                return new CyPLLInOutRange(8000000, 16000000, 75000000, 150000000);
        }

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // The cast requires clk to be a CyFMClockInfoCLKPLL; any other type throws
            // InvalidCastException.
            CyFMClockInfoCLKPLL pll = (CyFMClockInfoCLKPLL)clk;

            // Every setting that Configure can change is compared. DesiredPeriod is a double, so
            // it goes through CyBasic.DoubleEquals instead of !=.
            return
                Enabled                                   != pll.Enabled                   ||
                SrcClkID                                  != pll.SrcClkID                  ||
                SrcClkName                                != pll.SrcClkName                ||
                K                                         != pll.K                         ||
                N                                         != pll.N                         ||
                M                                         != pll.M                         ||
                Manual                                    != pll.Manual                    ||
                !CyBasic.DoubleEquals(DesiredPeriod, pll.DesiredPeriod)                    ||
                OscStabilizationWaitCycles!= pll.OscStabilizationWaitCycles;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyFMClockInfoCLKPLL(this);
        }

        internal override int ScmCtlRcs
        {
            get { return 2; }
        }

        internal override int ScmCtlBitOffset
        {
            get { return 4; }
        }

        private const double ACCURACY = 0; // ppm (0.0%)
        /// <summary>
        /// Keys under which the PLL properties are stored in the config dictionary.
        /// </summary>
        private const string CLK_KEY_K = "K";
        private const string CLK_KEY_N = "N";
        private const string CLK_KEY_M = "M";
        private const string CLK_KEY_MANUAL = "manual_data_entry";
        private const string CLK_KEY_OSC_STABILIZATION_WAIT_CYCLES = "osc_stabilization_wait_cycles";

        #endregion

        private readonly CyClockInfoIntProperty m_k = new CyClockInfoIntProperty(CLK_KEY_K, 1);
        private readonly CyClockInfoIntProperty m_n = new CyClockInfoIntProperty(CLK_KEY_N, 10);
        private readonly CyClockInfoIntProperty m_m = new CyClockInfoIntProperty(CLK_KEY_M, 1);
        private readonly CyClockInfoBoolProperty m_manual = new CyClockInfoBoolProperty(CLK_KEY_MANUAL, false);

        private readonly CyClockInfoEnumProperty<CyOscStabilizationCycles> m_oscStabilizationWaitCycles =
            new CyClockInfoEnumProperty<CyOscStabilizationCycles>(CLK_KEY_OSC_STABILIZATION_WAIT_CYCLES,
                                                                  CyOscStabilizationCycles.CYCLES_2_9);

        /// <summary>
        /// Maps a source display name to its allowed PLL input and output range. The constructors
        /// set it, and GetPLLInOutRange reads it during solving.
        /// </summary>
        private IDictionary<string, CyPLLInOutRange> m_PllInOutRange;
    }
}
