/*
 * Models a PLL clock whose output comes from a source clock through two integer factors, P and Q,
 * which are stored with the base clock settings as config properties. An editor fills the values
 * through Configure, and DidDWREditorChange compares those same values with another instance.
 * PerformSolve reads the source clock's actual period and accuracy and passes them to CyPLLSolver,
 * along with fixed legal input and output ranges and a device ceiling. In manual mode the solver
 * works from the stored P and Q; otherwise it chooses P and Q for the desired frequency. It then
 * writes back P, Q and the period, and reports any solver error.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal abstract class CyM0S8ClockInfoPLL : CyHobtoClockInfo
    {
        /// <summary>
        /// Builds the defaults per call rather than as a static field, because the default source
        /// clock GUID and name come from the constructor's caller; the clock's own name fills both
        /// name fields.
        /// </summary>
        private static CyClockInfoDefaults GetDefaults(string name, string srcGuid, string srcName)
        {
            return new CyClockInfoDefaults(
                name,
                name,
                false,
                CyClockScope.Global,
                CyClockDeriveType.PredefinedFrequencyInMhz,
                0U, 24,
                6,
                srcGuid, srcName,
                0.0,
                0.0,
                false
                );
        }

        private const double DEVICE_TOLERANCE = 5; // 5%
        private const string CLK_KEY_P = "P";
        private const string CLK_KEY_Q = "Q";
        private const string CLK_KEY_MANUAL = "MANUAL";
        private readonly bool m_hasRoutedClocks;
        /// <summary>
        /// Each of these properties is keyed by its CLK_KEY constant. That lets the constructor
        /// read it from a stored config and lets ConfigProperties expose it. They start at 0, 0 and
        /// false until a config or Configure sets them.
        /// </summary>
        private CyClockInfoIntProperty m_p = new CyClockInfoIntProperty(CLK_KEY_P, 0);
        private CyClockInfoIntProperty m_q = new CyClockInfoIntProperty(CLK_KEY_Q, 0);
        private CyClockInfoBoolProperty m_manual = new CyClockInfoBoolProperty(CLK_KEY_MANUAL, false);

        protected CyM0S8ClockInfoPLL(string guid, string name, string srcGuid, string srcName, bool hasRoutedClocks)
            : base(guid, name, name, 0, 0, GetDefaults(name, srcGuid, srcName))
        {
            m_hasRoutedClocks = hasRoutedClocks;
        }

        /// <summary>
        /// The base reads its own settings from config first. Then P, Q and the manual flag each
        /// read their own key from the same dictionary.
        /// </summary>
        protected CyM0S8ClockInfoPLL(string guid, string name, string srcGuid, string srcName, CyDictionary<string, CyResourceEntry> config, bool hasRoutedClocks)
            : base(guid, name, name, config, GetDefaults(name, srcGuid, srcName))
        {
            m_hasRoutedClocks = hasRoutedClocks;
            m_p.InitValueFromStoredValue(config);
            m_q.InitValueFromStoredValue(config);
            m_manual.InitValueFromStoredValue(config);
        }

        /// <summary>
        /// Creates new property objects from the source's instead of reusing the same instances, so
        /// the clone holds its own P, Q and manual properties.
        /// </summary>
        protected CyM0S8ClockInfoPLL(CyM0S8ClockInfoPLL src)
            : base(src)
        {
            m_hasRoutedClocks = src.m_hasRoutedClocks;
            m_p = new CyClockInfoIntProperty(src.m_p);
            m_q = new CyClockInfoIntProperty(src.m_q);
            m_manual = new CyClockInfoBoolProperty(src.m_manual);
        }

        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                // The PLL's three properties are appended after the base ones, so consumers see
                // the base keys first.
                return new List<ICyClockInfoProperty>(base.ConfigProperties) { m_p, m_q, m_manual };
            }
        }

        public abstract string DsiClkID { get; }

        #region Configuration

        /// <summary>
        /// The frequency is stored as a period because the clock keeps DesiredPeriod. P and Q are
        /// saved even in automatic mode, where PerformSolve replaces them with the solver's choice.
        /// </summary>
        public void Configure(CyFrequency desiredFreq, int p, int q, bool pQEnteredManually, bool enabled)
        {
            DesiredPeriod = desiredFreq.ToPeriodfs();
            P = p;
            Q = q;
            PQEnteredManually = pQEnteredManually;
            Enabled = enabled;
        }

        /// <summary>
        /// The cast throws InvalidCastException if clk is not a PLL. DesiredPeriod uses
        /// CyBasic.DoubleEquals rather than ==, so a period that round-trips through a frequency
        /// conversion still counts as unchanged.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            CyM0S8ClockInfoPLL pll = (CyM0S8ClockInfoPLL)clk;
            bool equal = CyBasic.DoubleEquals(DesiredPeriod, clk.DesiredPeriod)
                            && P == pll.P
                            && Q == pll.Q
                            && PQEnteredManually == pll.PQEnteredManually
                            && Enabled == clk.Enabled;
            return !equal;
        }
        #endregion

        #region DRC Checks

        /// <summary>
        /// A disabled PLL is not checked. Each later check runs only while every earlier one has
        /// returned false. For example, a missing reference ends the chain before its enabled state
        /// or errors are looked at. The auto-start check runs last, and its result is not used.
        /// </summary>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            if (!Enabled)
            {
                return;
            }

            if (DRC_ReferenceExists(model))
            {
                return;
            }
            if (DRC_ReferenceEnabled(model))
            {
                return;
            }
            if (DRC_ReferenceHasError(model))
            {
                return;
            }
            if (DRC_NotFasterThanDevice(model, DEVICE_TOLERANCE))
            {
                return;
            }
            DRC_IsAutoStartedSrcAutoStarted(model);
        }

        #endregion

        /// <summary>
        /// The setters are private, so P, Q and the manual flag change only through Configure and
        /// PerformSolve.
        /// </summary>
        public int P
        {
            get { return m_p.Value; }
            private set { m_p.Value = value; }
        }

        public int Q
        {
            get { return m_q.Value; }
            private set { m_q.Value = value; }
        }

        public bool PQEnteredManually
        {
            get { return m_manual.Value; }
            private set { m_manual.Value = value; }
        }

        /// <summary>
        /// The limits are kept as periods, so the lower frequency limit gives the longer period.
        /// The output limits carry no accuracy margin.
        /// </summary>
        public static CyClkRange LegalPllOutputMin
        {
            get { return new CyClkRange(new CyFrequency(22.5, 6).ToPeriodfs(), 0, 0); }
        }

        public static CyClkRange LegalPllOutputMax
        {
            get { return new CyClkRange(new CyFrequency(104, 6).ToPeriodfs(), 0, 0); }
        }

        /// <summary>
        /// The input limits carry a 2 percent margin on their outer side: minus on the lower limit
        /// and plus on the upper. This matches the (period, minus, plus) order used for the source
        /// range in PerformSolve.
        /// </summary>
        public static CyClkRange LegalPllInputMin
        {
            get { return new CyClkRange(new CyFrequency(1, 6).ToPeriodfs(), 2, 0); }
        }

        public static CyClkRange LegalPllInputMax
        {
            get { return new CyClkRange(new CyFrequency(48, 6).ToPeriodfs(), 0, 2); }
        }

        /// <summary>
        /// Dividing the period by 1.05 shortens it, which raises the frequency ceiling by 5
        /// percent. For example, a MaxCPUSpeed of 48 MHz gives a ceiling of 50.4 MHz.
        /// </summary>
        public static CyClkRange LegalDeviceMax(CyM0S8ClockModel model)
        {
            const double tolerance = 1.05;    // specify 5% tolerance of device frequency
            return new CyClkRange(model.MaxCPUSpeed.ToPeriodfs() / tolerance, 0, 0);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // The source's ActualPeriod and its accuracy percentages form the input range, so the
            // result follows whatever the source clock last solved to.
            ICyClockInfoQuery srcInfo = model.GetClockInfoQueryByID(SrcClkID);
            CyClkRange srcRange = new CyClkRange(srcInfo.ActualPeriod, srcInfo.MinusAccuracyPercent, srcInfo.PlusAccuracyPercent);

            CyPLLSolver.CyPLLSolvedData pllData;
			CyErr err;
            // In manual mode the solver receives the entered P and Q and derives the output from
            // them. In automatic mode it receives DesiredFrequency and picks P and Q itself.
            if (PQEnteredManually)
			{
                err = CyPLLSolver.Solve(DisplayName,
                                        srcRange,
                                        LegalPllInputMin,
                                        LegalPllInputMax,
                                        LegalPllOutputMin,
                                        LegalPllOutputMax,
                                        LegalDeviceMax((CyM0S8ClockModel)model),
                                        P,
                                        Q,
                                        out pllData);
			}
			else
			{
				err = CyPLLSolver.Solve(DisplayName,
                                        DesiredFrequency,
                                        srcRange,
                                        LegalPllInputMin,
                                        LegalPllInputMax,
                                        LegalPllOutputMin,
                                        LegalPllOutputMax,
                                        LegalDeviceMax((CyM0S8ClockModel)model),
                                        out pllData);
			}

            // When the solver returns no data, the period stays 0.0 and is still passed to
            // SetSolution, so a previous period is not carried over.
            double newPeriod = 0.0;
            if (pllData != null)
            {
                P = pllData.P;
                Q = pllData.Q;
                // With manually entered P and Q, the desired period follows the period actually
                // produced, because the user did not enter a frequency.
                if (PQEnteredManually)
                {
                    DesiredPeriod = pllData.ActualPeriod;
                }
                newPeriod = pllData.ActualPeriod;
            }
            SetSolution(SrcClkID, SrcClkName, 0, newPeriod, CyClockWaveform.SquareWave);

            // Without solver data the error is set on the whole clock. When data exists, the error
            // is tied only to the Output part, since a solution was still recorded.
            if (err.IsNotOk)
            {
                if (pllData == null)
                {
                    SetError(model, err.Message);
                }
                else
                {
                    SetError(model, err.Message, CyClkSolutionParts.Output);
                }
            }
        }


        /// <summary>
        /// Accuracy is not fixed here; it is derived from the reference clock through the shared
        /// CyClockInfo helper.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }

        /// <summary>
        /// Only the Source part of the solution is cleared.
        /// </summary>
        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.Source);
        }
    }
}
