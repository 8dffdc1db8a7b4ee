/*
 * Models the FLL clock in the clock model. It is a fixed-function clock whose source must be one
 * of the path-mux clocks. It holds five config properties: multiplier, reference divider, output
 * selection, lock tolerance and a manual flag. The constructors seed defaults from the model, and
 * the config constructor restores stored values through range predicates from CyFLLSolver.
 * PerformSolve checks the reference first, then GetResultData runs the solver in automatic or
 * manual mode against the limits from GetLegalRange, and the solved values are written back.
 * CheckDRCs runs the checks in a fixed order and stops at the first one that reports a problem.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    class CyMxS40ClockInfoFLL : CyMxS40ClockInfo
    {
        #region Constructor(s)
        /// <summary>
        /// The defaults come from a static helper because they must be built before the base
        /// constructor runs. ACCURACY is passed for both accuracy arguments.
        /// </summary>
        public CyMxS40ClockInfoFLL(CyMxS40ClockModel model)
            : base(
            GUID,
            NAME,
            NAME,
            ACCURACY,
            ACCURACY,
            GetDefaults(model))
        {
        }

        public CyMxS40ClockInfoFLL(CyMxS40ClockModel model, CyDictionary<string, CyResourceEntry> config)
            : base(
            GUID,
            NAME,
            NAME,
            config,
            GetDefaults(model))
        {
            // A stored source that is not a path-mux GUID is replaced by path mux 0. For example,
            // a config naming any other clock is loaded as if path mux 0 were chosen.
            if (CyMxS40ClockInfoPathMux.GUIDS.Contains(SrcClkID) == false)
            {
                var defaultSource = GetDefaultSrcClk();
                SrcClkID = defaultSource.Item1;
                SrcClkName = defaultSource.Item2;
            }

            // Each stored number is read together with a CyFLLSolver predicate that decides
            // whether the value is in range.
            m_mult.InitValueFromStoredValue(config,
                mult => { return CyFLLSolver.MultInRange(mult); });
            m_divRef.InitValueFromStoredValue(config,
                refDiv => { return CyFLLSolver.RefDivInRange(refDiv); });

            // The boolean properties are read without a range predicate.
            m_useDdivOutput.InitValueFromStoredValue(config);
            m_lockTolerance.InitValueFromStoredValue(config,
                tolerance => { return CyFLLSolver.LockToleranceInRange(tolerance); });
            m_manual.InitValueFromStoredValue(config);
        }

        /// <summary>
        /// The defaults are: name "FLL" for both name arguments, true, local scope, fixed-function
        /// derivation, and a desired frequency taken from CyFLLPLLSolverHelper for this model. The
        /// source is path mux 0.
        /// </summary>
        private static CyClockInfoDefaults GetDefaults(CyMxS40ClockModel model)
        {
            Tuple<string, string> defaultSource = GetDefaultSrcClk();
            return new CyClockInfoDefaults(NAME, NAME, true, CyClockScope.LOCAL,
                CyClockDeriveType.FIXED_FUNCTION, 0, CyFLLPLLSolverHelper.GetDefaultDesiredFrequencyMHz(model),
                CLOCK_SOURCE_FIXED_FUNCTION, defaultSource.Item1, defaultSource.Item2, 0, 0, false);
        }

        /// <summary>
        /// Item1 is the source clock ID and Item2 is its display name, both for path-mux index 0.
        /// </summary>
        private static Tuple<string, string> GetDefaultSrcClk()
        {
            return new Tuple<string, string>(CyMxS40ClockInfoPathMux.GUIDS[0], CyMxS40ClockInfoPathMux.GetName(0));
        }

        /// <summary>
        /// New property objects are made from src's properties. This replaces the field
        /// initialisers, so the copy and the original do not share the same property instances.
        /// </summary>
        protected CyMxS40ClockInfoFLL(CyMxS40ClockInfoFLL src)
            : base(src)
        {
            m_mult = new CyClockInfoIntProperty(src.m_mult);
            m_divRef = new CyClockInfoIntProperty(src.m_divRef);
            m_useDdivOutput = new CyClockInfoBoolProperty(src.m_useDdivOutput);
            m_lockTolerance = new CyClockInfoIntProperty(src.m_lockTolerance);
            m_manual = new CyClockInfoBoolProperty(src.m_manual);
        }

        #endregion

        #region GUI Properties

        #region Public data
        public const string GUID = "343F3593-1AA2-4B14-BFF9-C9A56BDE27C9";
        public const string ID = GUID; // the name the model gives it
        public const string NAME = "FLL";
        #endregion

        #region Private and other overridden data

        /// <summary>
        /// The first constructor passes this value for both accuracy arguments.
        /// </summary>
        internal const double ACCURACY = 0.25;
        public const int DefaultTimeoutUs = 200000;
        private const string CLK_KEY_MULT = "MULTIPLIER";
        private const string CLK_KEY_REFERENCE = "REFERENCE";
        private const string CLK_KEY_OUTPUT = "OUTPUT";
        private const string CLK_KEY_LOCK_TOLERANCE = "LOCK_TOLERANCE";
        private const string CLK_KEY_MANUAL = "MANUAL";
        private const byte FREQ_UNIT_KHZ = 3;
        private const byte FREQ_UNIT_MHZ = 6;
        private const byte CLOCK_SOURCE_FIXED_FUNCTION = 6;

        /// <summary>
        /// These are the property keys and the starting values: multiplier 1, reference divider 1,
        /// output flag true, lock tolerance 20, manual false.
        /// </summary>
        private CyClockInfoIntProperty m_mult = new CyClockInfoIntProperty(CLK_KEY_MULT, 1);
        private CyClockInfoIntProperty m_divRef = new CyClockInfoIntProperty(CLK_KEY_REFERENCE, 1);
        private CyClockInfoBoolProperty m_useDdivOutput = new CyClockInfoBoolProperty(CLK_KEY_OUTPUT, true);
        private CyClockInfoIntProperty m_lockTolerance = new CyClockInfoIntProperty(CLK_KEY_LOCK_TOLERANCE, 20);
        private CyClockInfoBoolProperty m_manual = new CyClockInfoBoolProperty(CLK_KEY_MANUAL, false);

        /// <summary>
        /// The setters are private, so these values change only through Configure, PerformSolve or
        /// the constructors.
        /// </summary>
        public int Mult
        {
            get { return m_mult.Value; }
            private set { m_mult.Value = value; }
        }
        public int DivReference
        {
            get { return m_divRef.Value; }
            private set { m_divRef.Value = value; }
        }
        public bool UseDivOutput
        {
            get { return m_useDdivOutput.Value; }
            private set { m_useDdivOutput.Value = value; }
        }
        public int LockTolerance
        {
            get { return m_lockTolerance.Value; }
            private set { m_lockTolerance.Value = value; }
        }
        #endregion
        #endregion

        #region Sovler helper stuff

        /// <summary>
        /// The minimum output starts at 48 MHz and is raised to 2.5 times the desired frequency of
        /// the FLL's source. The minimum reference frequency is half the minimum output. For
        /// example, a 25 MHz source gives a 62.5 MHz output floor and a 31.25 MHz reference floor,
        /// while a 10 MHz source leaves 48 and 24.
        /// </summary>
        internal static CyFLLSolver.LegalRange GetLegalRange(CyMxS40ClockModel model)
        {
            CyFrequency opFreq = model.MaxCPUSpeed;
            double minOutputMHz = 48.0;

            var fllClk = model.GetClockInfo<CyMxS40ClockInfoFLL>(GUID);
            // The FLL is looked up from the model rather than taken from this, so the method can
            // stay static. If the FLL or its source is missing, the 48 MHz floor stays.
            if (fllClk != null)
            {
                var srcClk = model.GetClockInfoQueryByID(fllClk.SrcClkID);
                if (srcClk != null)
                {
                    double desiredSrcFreq = srcClk.DesiredFrequency.GetFrequencyIn(FREQ_UNIT_MHZ);
                    minOutputMHz = Math.Max(minOutputMHz, desiredSrcFreq * 2.5);
                }
            }

            const double MIN_INPUT_KHZ = 1;
            const double MAX_INPUT_FREQ = 100;
            double minFreqForRefFreqMHz = minOutputMHz / 2.0;
            const double MAX_REF_FREQ_MHZ = 100;
            const double MAX_OUTPUT_FREQ = 200;

            // Seven ranges are built in this order: input minimum and maximum, reference minimum
            // and maximum, output minimum and maximum, and the CPU maximum with its own accuracy.
            // All are expressed as periods in femtoseconds, so a higher frequency becomes a
            // shorter period. Only the reference ranges carry a nonzero accuracy of 3.
            return new CyFLLSolver.LegalRange(
                new CyClkRange(new CyFrequency(MIN_INPUT_KHZ, FREQ_UNIT_KHZ).ToPeriodfs(), 0, 0),
                new CyClkRange(new CyFrequency(MAX_INPUT_FREQ, FREQ_UNIT_MHZ).ToPeriodfs(), 0, 0),
                new CyClkRange(new CyFrequency(minFreqForRefFreqMHz, FREQ_UNIT_MHZ).ToPeriodfs(), 3, 3),
                new CyClkRange(new CyFrequency(MAX_REF_FREQ_MHZ, FREQ_UNIT_MHZ).ToPeriodfs(), 3, 3),
                new CyClkRange(new CyFrequency(minOutputMHz, FREQ_UNIT_MHZ).ToPeriodfs(), 0, 0),
                new CyClkRange(new CyFrequency(MAX_OUTPUT_FREQ, FREQ_UNIT_MHZ).ToPeriodfs(), 0, 0),
                new CyClkRange(opFreq.ToPeriodfs(), opFreq.AccuracyPercent, opFreq.AccuracyPercent));
        }

        #endregion

        #region CloneForEditor()
        /// <summary>
        /// The conjunction is true only when every compared field matches. Returning its negation
        /// reports a change when any one field differs. The cast throws if clk is not an FLL.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            var src = (CyMxS40ClockInfoFLL)clk;
            bool different =
                (SrcClkID == clk.SrcClkID) &&
                SrcClkName == clk.SrcClkName &&
                Manual == src.Manual &&
                CyFrequency.CompareFreqs(DesiredFrequency, clk.DesiredFrequency) == 0 &&
                Mult == src.Mult &&
                DivReference == src.DivReference &&
                UseDivOutput == src.UseDivOutput &&
                LockTolerance == src.LockTolerance &&
                Enabled == clk.Enabled;
            return !different;
        }
        #endregion

        #region CyClockInfo overrides

        /// <summary>
        /// Disabled FLLs are skipped entirely. Each reference check that returns true ends the
        /// checks. The solver check uses the current settings and the actual output frequency. If
        /// it fails, the error is recorded and the RackAtoD solution parts are cleared before the
        /// power-mode and auto-start checks are reached.
        /// </summary>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            if (Enabled)
            {
                if (DRC_ReferenceExists(model)) return;
                if (DRC_ReferenceEnabled(model)) return;
                if (DRC_ReferenceHasError(model)) return;

                var sourceClk = model.GetClockInfoQueryByID(SrcClkID);
                var sourceRange = new CyClkRange(
                    sourceClk.ActualPeriod,
                    sourceClk.MinusAccuracyPercent,
                    sourceClk.PlusAccuracyPercent);

                CyErr error = CyFLLSolver.CheckDRCs(
                    sourceRange,
                    Mult,
                    DivReference,
                    LockTolerance,
                    CyFrequency.PeriodToFreq(ActualPeriod),
                    UseDivOutput,
                    GetLegalRange ((CyMxS40ClockModel)model));

                if (error.IsNotOk)
                {
                    model.AddClockLevelError(this, error.Message);
                    ClearSolution(CyClkSolutionParts.RackAtoD);
                    return;
                }

                if (DRC_LegalDesiredFreqForPowerMode(model)) return;
                DRC_IsAutoStartedSrcAutoStarted(model);
            }
        }

        /// <summary>
        /// An error is returned only when the model maps SrcClkID to that one specific source
        /// clock. A null model or an unmapped ID counts as legal.
        /// </summary>
        private CyErr IsReferenceLegal(CyHobtoClockModel model)
        {
            if (model != null)
            {
                if (model.HasSourceClockID(SrcClkID))
                {
                    if (model.GetSourceClockId(SrcClkID) == "86410BAB-C607-4C16-A245-8987C7D5B200")
                    {
                        return new CyErr(cyp3fit.DWR_Error_ReferenceIllegal);
                    }
                }
            }
            return CyErr.Ok;
        }

        public bool Manual
        {
            get { return m_manual.Value; }
            private set { m_manual.Value = value; }
        }

        /// <summary>
        /// The source's actual period and accuracies form the input range. The dedicated-source
        /// flag depends on which clock feeds the source. Automatic mode solves for
        /// DesiredFrequency, while manual mode checks the stored multiplier, divider and tolerance.
        /// </summary>
        public CyErr GetResultData(
            ICyClockModel model,
            out CyFLLSolver.CyFLLSolvedData data)
        {
            var sourceClk = model.GetClockInfoQueryByID(SrcClkID);
            var sourceRange = new CyClkRange(
                sourceClk.ActualPeriod,
                sourceClk.MinusAccuracyPercent,
                sourceClk.PlusAccuracyPercent);

            var isDedicatedSource = sourceClk.SrcClkID == "3A033BA1-EB59-48AA-A483-E956063B58F7";

            if (!Manual)
            {
                return CyFLLSolver.SolveAutomatic(
                    DesiredFrequency,
                    sourceRange,
                    GetLegalRange((CyMxS40ClockModel)model),
                    isDedicatedSource,
                    out data);
            }

            return CyFLLSolver.SolveManual(
                 sourceRange,
                 Mult,
                 DivReference,
                 LockTolerance,
                 GetLegalRange((CyMxS40ClockModel)model),
                 isDedicatedSource,
                 out data);
        }

        /// <summary>
        /// An error whose ErrorId is 10 is reported as a warning rather than an error. If the
        /// reference is legal, the solved multiplier, divider and accuracy are copied back. In
        /// manual mode the desired period is set to the solved period, so the two match. If the
        /// solver returns no data, the solution is set with 0.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
        {
            CyFLLSolver.CyFLLSolvedData data = null;

            const int IS_REF_NOT_LEGAL = 10;
            var code = IsReferenceLegal((CyHobtoClockModel)model);
            if (code.IsOk)
            {
                code = GetResultData(model, out data);

                const double noHz = 0;
                double plusHz = noHz;
                if (data != null)
                {
                    Mult = data.Mult;

                    DivReference = data.DivRef;
                    PlusAccuracyPercent = data.Accuracy;
                    MinusAccuracyPercent = data.Accuracy;

                    if (Manual)
                        DesiredPeriod = data.ActualPeriod;

                    plusHz = data.ActualPeriod;
                }

                SetSolution(
                    SrcClkID,
                    SrcClkName,
                    0,
                    plusHz,
                    CyClockWaveform.FIFTY_PERCENT);
            }
            // Any other failure becomes an error. If solver data exists, SetError is given
            // CyClkSolutionParts.None.
            if (code.IsNotOk && code.ErrorId != IS_REF_NOT_LEGAL)
            {
                if (data == null)
                {
                    SetError(model, code.Message);
                    return;
                }

                SetError(model, code.Message, CyClkSolutionParts.None);
                return;
            }

            if (code.ErrorId == IS_REF_NOT_LEGAL)
            {
                CyHobtoClockModel clkModel = (CyHobtoClockModel)model;
                clkModel.AddClockLevelWarning(this, code.Message);
            }
        }

        /// <summary>
        /// Left empty because the accuracy is assigned from the solver results in PerformSolve.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
        }

        #endregion

        #region Cloneable

        /// <summary>
        /// This clears the same solution parts that a failed solver check clears.
        /// </summary>
        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.RackAtoD);
        }
        #endregion

        /// <summary>
        /// All editable settings are assigned together. No solve or check runs here.
        /// </summary>
        public void Configure(
            bool manual,
            CyFrequency desiredFreq,
            int mult,
            int divReference,
            bool useDivOutput,
            int lockTolerance,
            bool enabled)
        {
            Manual = manual;
            DesiredFrequency = desiredFreq;
            Mult = mult;
            DivReference = divReference;
            UseDivOutput = useDivOutput;
            LockTolerance = lockTolerance;
            Enabled = enabled;
        }
        /// <summary>
        /// The base properties come first, followed by the five FLL properties.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                return new List<ICyClockInfoProperty>(base.ConfigProperties)
                    {
                        m_manual,
                        m_mult,
                        m_divRef,
                        m_useDdivOutput,
                        m_lockTolerance
                    };
            }
        }
        /// <summary>
        /// The copy constructor clones all five FLL properties for the editor's instance.
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoFLL(this);
        }

        public override string GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipFLL;
        }
    }
}
