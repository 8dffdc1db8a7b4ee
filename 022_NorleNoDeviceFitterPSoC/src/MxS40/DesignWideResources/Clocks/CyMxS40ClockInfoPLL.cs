/*
 * Models one PLL clock in the clock tree. It holds the PLL's feedback, reference and output
 * dividers, low-frequency flag, optimization choice and manual flag as stored properties, and
 * derives its output period from its source clock. An instance is built from defaults, from a
 * stored configuration dictionary, or as an editor copy. PerformSolve reads the source clock's
 * actual period and accuracy and passes them, with LegalRange, to the manual or automatic solver.
 * It then writes the solved dividers back and records the period, error or warning. CheckDRCs
 * reruns the solver's checks against the same LegalRange and reports clock-level errors.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40ClockInfoPLL : CyMxS40ClockInfo
    {
        /// <summary>
        /// Both public constructors index this table with idx, so idx must be 0 to 14. The 15
        /// entries match MAX_PLL_CLOCKS.
        /// </summary>
        internal static readonly string[] GUIDS =
            {"A6AA470B-43FB-48E8-AAE4-172941809D61",
             "8D346923-BA4B-4C81-BD5D-CCEC46F80433",
             "F013B1DB-FBE6-4E38-8A9A-6896409F26EE",
             "3923A300-9ABA-46C2-9D09-37938674492B",
             "EE4973DD-0C38-426D-A30D-091387080FB1",
             "5E5FE448-83BE-4C5E-AF18-FA9CB67A01A1",
             "385E9162-4754-44E6-B68B-EC6B1E85DFEC",
             "07B74E3B-6045-47D6-9666-FFCDDAD7DCF2",
             "EA336B56-88E9-41F4-8BA2-1CB501675EDF",
             "FF5A2592-124D-422D-BB15-EC0BE31831C0",
             "4D80525F-D8F2-42F5-AFF3-660D4DDA94B8",
             "E9BDFFDE-AE50-457F-B109-66025F9EC97E",
             "2E9293CC-78CE-4DE1-9BAD-292B1F905D35",
             "6FEB72D6-264B-4846-8FC7-709D3A6D64ED",
             "B1EF71D1-3EC3-45BA-A520-86E99F953D83",
            };

        /// <summary>
        /// GetName appends the index to this base, so idx 3 yields "PLL3". That string serves as
        /// both the name and the display name.
        /// </summary>
        internal const string BASENAME = "PLL";
        /// <summary>
        /// These keys name the stored configuration entries that the property objects below read
        /// and write.
        /// </summary>
        private const string CLK_KEY_FEEDBACK = "FEEDBACK";
        private const string CLK_KEY_REFERENCE = "REFERENCE";
        private const string CLK_KEY_OUTPUT = "OUTPUT";
        private const string CLK_KEY_OPTIMIZATION = "OPTIMIZATION";
        private const string CLK_KEY_MANUAL = "MANUAL";
        private const string CLK_KEY_LOWFREQUENCY = "LOW_FREQUENCY";
        public const int MAX_PLL_CLOCKS = 15;
        public const int DefaultTimeoutUs = 10000;

        //
        // PLL CONSTRAINTS
        public readonly CyPLLSolver.LegalRange LegalRange;

        #region Properties

        /// <summary>
        /// A default of 22 holds until InitValueFromStoredValue, Configure or a solve replaces it.
        /// The private setters mean only Configure and PerformSolve change the dividers after
        /// construction.
        /// </summary>
        CyClockInfoIntProperty m_divFeedback = new CyClockInfoIntProperty(CLK_KEY_FEEDBACK, 22);
        public int DivFeedback
        {
            get { return m_divFeedback.Value; }
            private set { m_divFeedback.Value = value; }
        }

        CyClockInfoIntProperty m_divReference = new CyClockInfoIntProperty(CLK_KEY_REFERENCE, 1);
        public int DivReference
        {
            get { return m_divReference.Value; }
            private set { m_divReference.Value = value; }
        }

        CyClockInfoIntProperty m_divOutput = new CyClockInfoIntProperty(CLK_KEY_OUTPUT, 2);
        public int DivOutput
        {
            get { return m_divOutput.Value; }
            private set { m_divOutput.Value = value; }
        }

        CyClockInfoBoolProperty m_lowFrequency = new CyClockInfoBoolProperty(CLK_KEY_LOWFREQUENCY, false);
        public bool LowFrequency
        {
            get { return m_lowFrequency.Value; }
            private set { m_lowFrequency.Value = value; }
        }

        /// <summary>
        /// The chosen value is handed to CyPLLSolver.SolveAutomatic; it plays no part in manual
        /// solving.
        /// </summary>
        internal enum CyPLLSolverOptimization
        {
            MIN_POWER = 0,
            MIN_JITTER = 1,
        }

        //
        // PLL OPTIMIZATION
        CyClockInfoEnumProperty<CyPLLSolverOptimization> m_optimization = new
            CyClockInfoEnumProperty<CyPLLSolverOptimization>(
            CLK_KEY_OPTIMIZATION,
            CyPLLSolverOptimization.MIN_POWER);
        public CyPLLSolverOptimization Optimization
        {
            get { return m_optimization.Value; }
            private set { m_optimization.Value = value; }
        }

        //
        // PLL MANUAL ENTRY
        CyClockInfoBoolProperty m_manual = new CyClockInfoBoolProperty(
            CLK_KEY_MANUAL,
            false);
        public bool Manual
        {
            get { return m_manual.Value; }
            private set { m_manual.Value = value; }
        }

        #endregion

        /// <summary>
        /// GetDefaults and GetName are static because they must run inside the base constructor
        /// call, before this instance's fields are usable. LegalRange is fixed here from the model
        /// and is never recomputed.
        /// </summary>
        public CyMxS40ClockInfoPLL(int idx, CyMxS40ClockModel model)
            : base(GUIDS[idx], GetName(idx), GetName(idx), 0, 0, GetDefaults(model, idx))
        {
            LegalRange = GetLegalRange(model);
        }

        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="src"></param>
        protected CyMxS40ClockInfoPLL(CyMxS40ClockInfoPLL src)
           : base(src)
        {
            // Each property object is rebuilt through its copy constructor, so the clone holds its
            // own property instances. Edits made in the editor then leave the source's property
            // objects alone.
            LegalRange = src.LegalRange;

            //
            // PLL CONFIGURATION
            m_divFeedback = new CyClockInfoIntProperty(src.m_divFeedback);
            m_divReference = new CyClockInfoIntProperty(src.m_divReference);
            m_divOutput = new CyClockInfoIntProperty(src.m_divOutput);
            m_lowFrequency = new CyClockInfoBoolProperty(src.m_lowFrequency);

            // PLL OPTIMIZATION
            m_optimization = new CyClockInfoEnumProperty<CyPLLSolverOptimization>(src.m_optimization);

            // MANUAL ENTRY
            m_manual = new CyClockInfoBoolProperty(src.m_manual);
        }

        /// <summary>
        /// Loads a PLL from a stored configuration. Stored values that fail their range check are
        /// left at their defaults or handled by InitValueFromStoredValue.
        /// </summary>
        public CyMxS40ClockInfoPLL(
            int idx,
            CyDictionary<String, CyResourceEntry> config,
            CyMxS40ClockModel model)
            : base(GUIDS[idx], config, GetDefaults(model, idx))
        {
            // A PLL may only be fed from a path mux. If the stored source is not one of the path
            // mux GUIDS, it falls back to the path mux that GetDefaultSrcClk picks for this index.
            if (!CyMxS40ClockInfoPathMux.GUIDS.Contains(SrcClkID))
            {
                var def = GetDefaultSrcClk(idx);
                SrcClkID = def.Item1;
                SrcClkName = def.Item2;
            }

            LegalRange = GetLegalRange(model);

            //
            // PLL CONFIGURATION
            m_lowFrequency.InitValueFromStoredValue(config, lp => true);
            // The low-frequency flag is read first because the feedback range check depends on
            // m_lowFrequency.Value. Swapping these two steps would check the feedback against the
            // default flag instead.
            m_divFeedback.InitValueFromStoredValue(
                config, fb => CyPLLSolver.FeedbackDivInRange(fb, m_lowFrequency.Value));
            m_divReference.InitValueFromStoredValue(
                config, refDiv => CyPLLSolver.RefDivInRange(refDiv));
            m_divOutput.InitValueFromStoredValue(
                config, outDiv => CyPLLSolver.OutDivInRange(outDiv));

            //
            // MANUAL ENTRY
            m_manual.InitValueFromStoredValue(config);
        }

        /// <summary>
        /// Checks run only for an enabled PLL. A true result from any DRC_ helper stops further
        /// checks, since a missing, disabled or failing reference leaves no frequency to test.
        /// </summary>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            if (Enabled)
            {
                //
                // Reference clock must exist
                //
                if (DRC_ReferenceExists(model))
                    return;

                //
                // Need ref clock to be enabled for further checks
                //
                if (DRC_ReferenceEnabled(model))
                    return;

                //
                // Need ref clock WITHOUT ERROR to check frequencies
                //
                if (DRC_ReferenceHasError(model))
                    return;

                CyErr err;

                // The reference period and its minus/plus accuracy percentages form the input
                // range that the solver checks against LegalRange.
                ICyClockInfoQuery srcClk = model.GetClockInfoQueryByID(SrcClkID);
                CyClkRange range = new CyClkRange(srcClk.ActualPeriod, srcClk.MinusAccuracyPercent, srcClk.PlusAccuracyPercent);

                // In manual mode the frequency checked is the one that ActualPeriod converts to,
                // because the dividers decide the output there. In automatic mode it is the
                // desired frequency.
                err = CyPLLSolver.CheckDRCs(range,
                        DivFeedback,
                        DivReference,
                        DivOutput,
                        LowFrequency,
                        Manual ? CyFrequency.PeriodToFreq(ActualPeriod) : DesiredFrequency,
                        LegalRange);

                if (err.IsNotOk)
                {
                    // A failed solver check drops the output frequency and accuracy. Other clocks
                    // then do not build on a value this PLL cannot legally produce.
                    model.AddClockLevelError(this, err.Message);
                    ClearSolution(CyClkSolutionParts.F_OUT | CyClkSolutionParts.ACCURACY);
                }
                else
                {
                    // The power-mode and auto-start checks run only after the solver check passes,
                    // and each stops the remaining checks when it returns true.
                    if (DRC_LegalDesiredFreqForPowerMode(model))
                        return;

                    //
                    // Check "Always Enabled" source(be it digital or analog) that is enabled.
                    //
                    if (DRC_IsAutoStartedSrcAutoStarted(model))
                        return;
                }
            }
        }

        /// <summary>
        /// Builds the five ranges the solver checks against. When ULPOrHT is false, the third range
        /// is 1 MHz ±3% and the fourth is 400 MHz. When it is true, they are 10.625 MHz ±3% and 200
        /// MHz. The first two ranges, 4 and 64 MHz, are the same in both cases.
        /// </summary>
        private static CyPLLSolver.LegalRange GetLegalRange(CyMxS40ClockModel model)
        {
            CyFrequency maxCpuSpeed = model.MaxCPUSpeed;
            // The last range follows the model's maximum CPU speed, with its accuracy percentage
            // used on both the minus and plus sides.
            CyClkRange pllOutDomain = new CyClkRange(maxCpuSpeed.ToPeriodfs(), maxCpuSpeed.AccuracyPercent, maxCpuSpeed.AccuracyPercent);
            if (!model.ULPOrHT)
            {
                return new CyPLLSolver.LegalRange(
                   new CyClkRange(new CyFrequency(4, 6).ToPeriodfs(), 0, 0), //MHz
                   new CyClkRange(new CyFrequency(64, 6).ToPeriodfs(), 0, 0), //MHz
                   new CyClkRange(new CyFrequency(1, 6).ToPeriodfs(), 3, 3), //MHz, +-3%
                   new CyClkRange(new CyFrequency(400, 6).ToPeriodfs(), ACCURACY_ABOVE_100MHZ, ACCURACY_ABOVE_100MHZ), //need to do this because accuracy is calculated compared to 100 MHz
                   pllOutDomain //MHz
                );
            }

            return new CyPLLSolver.LegalRange(
                  new CyClkRange(new CyFrequency(4, 6).ToPeriodfs(), 0, 0), //MHz
                  new CyClkRange(new CyFrequency(64, 6).ToPeriodfs(), 0, 0), //MHz
                  new CyClkRange(new CyFrequency(10.625, 6).ToPeriodfs(), 3, 3), //MHz, +-3%
                  new CyClkRange(new CyFrequency(200, 6).ToPeriodfs(), ACCURACY_ABOVE_100MHZ, ACCURACY_ABOVE_100MHZ), //need to do this because accuracy is calculated compared to 100 MHz
                  pllOutDomain //MHz
               );
        }


        internal static string GetName(int idx)
        {
            return BASENAME + idx;
        }

        /// <summary>
        /// Any value outside the two named members yields an empty string.
        /// </summary>
        internal static string GetPLLOptimizationDisplayName(CyPLLSolverOptimization value)
        {
            switch (value)
            {
                case CyPLLSolverOptimization.MIN_JITTER:
                    return "Min Jitter";
                case CyPLLSolverOptimization.MIN_POWER:
                    return "Min Power";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Sets every editable field at once, including Enabled. Nothing is solved or checked here;
        /// that happens when the model next solves or runs its DRCs.
        /// </summary>
        public void Configure(CyFrequency desiredFreq,
                              int divFb,
                              int divRef,
                              int divOut,
                              bool lowFrequency,
                              CyPLLSolverOptimization optimization,
                              bool enteredManually,
                              bool enabled)
        {
            DesiredFrequency = desiredFreq;
            DivFeedback = divFb;
            DivReference = divRef;
            DivOutput = divOut;
            LowFrequency = lowFrequency;
            Optimization = optimization;
            Manual = enteredManually;
            Enabled = enabled;
        }


        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // The cast throws InvalidCastException if clk is not a PLL, so callers must pass the
            // matching clock.
            CyMxS40ClockInfoPLL pll = (CyMxS40ClockInfoPLL)clk;

            // Frequencies are compared with CompareFreqs rather than ==, and any single difference
            // in source, frequency, dividers, flags or enable state counts as a change.
            bool match = SrcClkID == clk.SrcClkID
                && SrcClkName == clk.SrcClkName
                && CyFrequency.CompareFreqs(DesiredFrequency, clk.DesiredFrequency) == 0
                && DivFeedback == pll.DivFeedback
                && DivReference == pll.DivReference
                && DivOutput == pll.DivOutput
                && LowFrequency == pll.LowFrequency
                && Manual == pll.Manual
                && Enabled == clk.Enabled;

            return !match;
        }

        /// <summary>
        /// Derives this PLL's output from its source. Manual mode checks the given dividers, while
        /// automatic mode searches for dividers that reach DesiredFrequency under the chosen
        /// optimization.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
        {
            ICyClockInfoQuery srcClk = model.GetClockInfoQueryByID(SrcClkID);
            CyClkRange range = new CyClkRange(srcClk.ActualPeriod, srcClk.MinusAccuracyPercent, srcClk.PlusAccuracyPercent);

            CyPLLSolver.CyPLLSolvedData solved;
            CyErr err;

            if(Manual)
            {
                err = CyPLLSolver.SolveManual(
                        range,
                        LegalRange,
                        DivFeedback,
                        DivReference,
                        DivOutput,
                        LowFrequency,
                        out solved);
            }
            else
            {
                err = CyPLLSolver.SolveAutomatic(
                      DesiredFrequency,
                      LowFrequency,
                      Optimization,
                      range,
                      LegalRange,
                      out solved);
            }

            // When the solver returns no data, the period stays 0. SetSolution then records no
            // usable output.
            double actualPeriod = 0;

            if (solved != null)
            {
                // Solved dividers are written back, so in automatic mode the stored values are the
                // ones the solver picked.
                DivFeedback = solved.Feedback;
                DivReference = solved.Reference;
                DivOutput = solved.Output;

                // In manual mode the desired period is made to match what the dividers actually
                // give, so later comparisons against the desired frequency agree.
                if (Manual)
                {
                    DesiredPeriod = solved.ActualPeriod;
                }

                actualPeriod = solved.ActualPeriod;
            }

            // The solution is recorded before errors are applied, so SetError below acts on an
            // already set solution.
            SetSolution(SrcClkID, SrcClkName, 0, actualPeriod, CyClockWaveform.NONE);

            // handle the warnings (AND errors that cannot be stored)
            if (err.IsNotOk && err.ErrorId != CyErr.PLL_IN_FREQUENCY_HAS_ERROR)
            {
                // Without any solved data the whole solution carries the error. With partial data
                // only the output frequency part is marked.
                if (solved == null)
                {
                    SetError(model, err.Message);
                }
                else
                {
                    SetError(model, err.Message, CyClkSolutionParts.F_OUT);
                }
            }
            else if (err.ErrorId == CyErr.PLL_IN_FREQUENCY_HAS_ERROR)
            {
                // An input-frequency error is reported as a clock-level warning rather than an
                // error. The cast throws if the model is not a CyHobtoClockModel.
                var mxs40 = (CyHobtoClockModel)model;
                mxs40.AddClockLevelWarning(this, err.Message);
            }
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            // Accuracy is taken from the reference clock through the shared base helper rather
            // than computed from the dividers here.
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }

        public override void ResetSolution()
        {
            // Clears the same parts that a failed DRC check clears.
            ClearSolution(CyClkSolutionParts.F_OUT | CyClkSolutionParts.ACCURACY);
        }

        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                // Extends the base list with the six PLL properties, including m_optimization,
                // which the config constructor does not initialise from storage.
                return new List<ICyClockInfoProperty>(base.ConfigProperties)
                {
                    m_divFeedback, m_divReference, m_divOutput,
                    m_lowFrequency,
                    m_optimization,
                    m_manual
                };
            }
        }

        private static CyClockInfoDefaults GetDefaults(CyMxS40ClockModel model, int idx)
        {
            var src = GetDefaultSrcClk(idx);
            // The default name and display name are both "PLL" plus the index. The desired
            // frequency comes from the shared FLL/PLL helper for this model, and the default
            // source is a path mux.
            var defs = new CyClockInfoDefaults(GetName(idx),
                                   GetName(idx),
                                   false,
                                   CyClockScope.LOCAL,
                                   CyClockDeriveType.INTERNAL,
                                   0U,
                                   CyFLLPLLSolverHelper.GetDefaultDesiredFrequencyMHz(model),
                                   6,
                                   src.Item1,
                                   src.Item2,
                                   0,
                                   0,
                                   false);
            return defs;
        }

        private static Tuple<string, string> GetDefaultSrcClk(int idx)
        {
            // The offset maps each PLL to the path mux one index higher, so PLL0 defaults to path
            // mux GUIDS[1] and PLL14 to GUIDS[15]. That table therefore needs at least 16 entries.
            const int offset = 1;
            return new Tuple<string, string>(CyMxS40ClockInfoPathMux.GUIDS[offset + idx], CyMxS40ClockInfoPathMux.GetName(offset + idx));
        }

        public override CyClockInfo CloneForEditor()
        {
            // Uses the copy constructor, so the editor gets separate property objects while
            // LegalRange is shared.
            return new CyMxS40ClockInfoPLL(this);
        }

        public override string GetToolTip()
        {
            // Reads the tooltip text from the cyp3fit resource.
            return cyp3fit.MxS40ClockToolTipPLL;
        }
    }
}
