/*
 * Chooses and validates feedback, reference and output divider values for a PLL whose output
 * equals input × feedback / (reference × output). SolveAutomatic checks the input and desired
 * frequency, then scans every feedback/reference pair whose phase-detector and VCO frequencies
 * fall inside fixed windows, keeping the output divider whose ratio lands closest to the desired
 * frequency. SolveManual validates caller-supplied dividers instead. Both finish with the shared
 * actual-output check, let a warning from it pass, and return the dividers and resulting frequency
 * in a CyPLLSolvedData. LegalRange carries the caller's input, output and device limits through
 * these calls.
 */
using System;
using System.Linq;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.Core.Device.Database;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal static class CyPLLSolver
    {
        /// <summary>
        /// Bundle of the five limit ranges handed to the shared helper checks: InputMin and
        /// InputMax go to DrcCheckInput, and the other three go to the output checks.
        /// </summary>
        public class LegalRange
        {
            public readonly CyClkRange InputMin;
            public readonly CyClkRange InputMax;
            public readonly CyClkRange OutputMin;
            public readonly CyClkRange OutputMax;
            public readonly CyClkRange DeviceMax;

            public LegalRange(CyClkRange inputMin, CyClkRange inputMax,
                        CyClkRange outputMin, CyClkRange outputMax, CyClkRange deviceMax)
            {
                InputMin = inputMin;
                InputMax = inputMax;
                OutputMin = outputMin;
                OutputMax = outputMax;
                DeviceMax = deviceMax;
            }
        }

        /// <summary>
        /// Divider limits are inclusive. Only the feedback maximum depends on the mode, 56 in
        /// low-frequency mode and 112 otherwise.
        /// </summary>
        public const int FB_MIN = 22;
        public const int FB_MAX_NORM = 112;
        public const int FB_MAX_LF = 56;
        public const int REF_MIN = 1;
        public const int REF_MAX = 18;
        public const int OUT_MIN = 2;
        public const int OUT_MAX = 16;
        
        /// <summary>
        /// The VCO window is 170–200 MHz in low-frequency mode and 200–400 MHz otherwise. The error
        /// messages use these constants, while IsVcoInRange and IsPfdRefInRange test the same
        /// numbers written as literals.
        /// </summary>
        private const int VCO_MIN_LF = 170;  // MHz
        private const int VCO_MAX_LF = 200;  // MHz
        private const int VCO_MIN_NORM = 200;
        private const int VCO_MAX_NORM = 400;
        private const int PFD_MAX = 8;       // MHz
        private const int PFD_MIN = 4;       // MHz

        /// <summary>
        /// Result of a public PLLSolver Solve*() call. Feedback, Reference and Output divider values are used to
        /// define the generated clock from the PLL. ActualFreqMHz and PPMError show the result of the chosen
        /// divider values.
        /// </summary>
        public class CyPLLSolvedData
        {
            public readonly int Feedback;            // feedbackDivider
            public readonly int Reference;           // referenceDivider
            public readonly int Output;              // outputDivider
            public readonly bool LowFrequency;       // in LowFrequency Mode
            public readonly double ActualFreqMHz;   // calculated output value
            public readonly double PPMError;   // calculated error from ideal
            public readonly double ActualPeriod;    // calculated output value

            public CyPLLSolvedData(int feedback, int reference, int output,
                bool lowFrequency, double actualFreqMHz, double ppmError)
            {
                Feedback = feedback;
                Reference = reference;
                Output = output;
                LowFrequency = lowFrequency;
                ActualFreqMHz = actualFreqMHz;
                PPMError = ppmError;
                // The period is derived from the MHz value here, so ActualPeriod and ActualFreqMHz
                // describe the same frequency.
                ActualPeriod = CyFrequency.FreqToPeriod(actualFreqMHz, (byte)CyParamRange.FREQ_UNITS.MHz);
            }
        }

        #region DRC

        /// <summary>
        /// The VCO period is the source period × reference / feedback, so the VCO frequency is
        /// input × feedback / reference. An 8 MHz source with reference 1 and feedback 50 gives 400
        /// MHz, which is inside the normal window but outside the low-frequency one.
        /// </summary>
        private static CyErr DrcCheckVco(CyClkRange srcRange, int feedback, int reference, bool lowFrequency)
        {
            CyFrequency vcoFreqNom = CyFrequency.PeriodToFreq(srcRange.Period * reference / feedback);
            if (!IsVcoInRange(vcoFreqNom, lowFrequency))
            {
                return new CyErr("The internal VCO frequency is running at ({0}), which is outside the valid range of {1}-{2}MHz.", vcoFreqNom.ToString(), lowFrequency ? VCO_MIN_LF : VCO_MIN_NORM, lowFrequency ? VCO_MAX_LF : VCO_MAX_NORM);
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// The phase-detector input is the source frequency divided by reference: a 24 MHz source
        /// with reference 4 gives 6 MHz and passes, while reference 2 gives 12 MHz and fails.
        /// </summary>
        private static CyErr DrcCheckPfdRef(CyClkRange srcRange, int reference)
        {
            CyFrequency pfdRefNom = CyFrequency.PeriodToFreq(srcRange.Period * reference);
            if (!IsPfdRefInRange(pfdRefNom))
            {
                return new CyErr("The input reference frequency to the Phase Detector is running at ({0}), which is outside the valid range of {1}-{2}MHz.", pfdRefNom.ToString(), PFD_MIN, PFD_MAX);
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Both bounds are inclusive, so exactly 200 MHz passes in either mode.
        /// </summary>
        private static bool IsVcoInRange(CyFrequency vcoFreq, bool lowFrequency)
        {
            if(lowFrequency)
                return 170d <= vcoFreq.GetFrequencyIn((byte)CyParamRange.FREQ_UNITS.MHz) && vcoFreq.GetFrequencyIn((byte)CyParamRange.FREQ_UNITS.MHz) <= 200d;
            return 200d <= vcoFreq.GetFrequencyIn((byte)CyParamRange.FREQ_UNITS.MHz) && vcoFreq.GetFrequencyIn((byte)CyParamRange.FREQ_UNITS.MHz) <= 400d;
        }

        private static bool IsPfdRefInRange(CyFrequency pfdRefFrequency)
        {
            return 4d <= pfdRefFrequency.GetFrequencyIn((byte)CyParamRange.FREQ_UNITS.MHz) && pfdRefFrequency.GetFrequencyIn((byte)CyParamRange.FREQ_UNITS.MHz) <= 8d;
        }

        /// <summary>
        /// Checks run feedback, then reference, then output, and only the first out-of-range
        /// divider is reported.
        /// </summary>
        private static CyErr DrcCheckDividers(int feedback, int reference, int output, bool lowFrequency)
        {
            if (!FeedbackDivInRange(feedback, lowFrequency))
            {
                return new CyErr(CyFLLPLLSolverHelper.RANGE_ERROR, "Feedback", FB_MIN, lowFrequency ? FB_MAX_LF : FB_MAX_NORM);
            }
            if (!RefDivInRange(reference))
            {
                return new CyErr(CyFLLPLLSolverHelper.RANGE_ERROR, "Reference", REF_MIN, REF_MAX);
            }
            if (!OutDivInRange(output))
            {
                return new CyErr(CyFLLPLLSolverHelper.RANGE_ERROR, "Output", OUT_MIN, OUT_MAX);
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Validates a complete configuration in order: input range, VCO frequency, divider ranges,
        /// then actual output frequency, returning the first result that is not Ok. A warning from
        /// the last check is returned as is. No phase-detector check is made here.
        /// </summary>
        public static CyErr CheckDRCs(CyClkRange srcRange, int feedback, int reference, int output, 
                                        bool lowFrequency, CyFrequency outputFreq, LegalRange legalRange)
        {
            CyErr error;

            if ((error = CyFLLPLLSolverHelper.DrcCheckInput(srcRange, legalRange.InputMin, legalRange.InputMax)).IsNotOk)
                return error;
            if ((error = DrcCheckVco(srcRange, feedback, reference, lowFrequency)).IsNotOk)
                return error;
            if ((error = DrcCheckDividers(feedback, reference, output, lowFrequency)).IsNotOk)
                return error;
            if ((error = CyFLLPLLSolverHelper.DrcCheckActualOutput(outputFreq, legalRange.OutputMin, legalRange.OutputMax, legalRange.DeviceMax)).IsNotOk)
                return error;

            return CyErr.Ok;
        }

        #endregion DRC

        #region Solve

        public static CyErr SolveAutomatic(CyFrequency desiredFreq, bool lowFrequency, CyMxS40ClockInfoPLL.CyPLLSolverOptimization optimization,
            CyClkRange srcRange, LegalRange legalRange, out CyPLLSolvedData data)
        {
            CyErr ret = CyErr.Ok;
            // data stays null whenever an error is returned, including on input or desired-output
            // failure.
            data = null;

            if ((ret = CyFLLPLLSolverHelper.DrcCheckInput(srcRange, legalRange.InputMin, legalRange.InputMax)).IsNotOk)
                return ret;
            if ((ret = CyFLLPLLSolverHelper.DrcCheckDesiredOutput(desiredFreq, legalRange.OutputMin, legalRange.OutputMax, legalRange.DeviceMax)).IsNotOk)
                return ret;

            CyFrequency inputFreq = CyFrequency.PeriodToFreq(srcRange.Period);

            // Setup default values
            int FEEDBACK_DIV = FB_MIN, REFERENCE_DIV = REF_MIN, OUTPUT_DIV = OUT_MIN;
            double inputFreqMHz = inputFreq.GetFrequencyIn((byte)CyParamRange.FREQ_UNITS.MHz);
            double desiredFreqInMHz = desiredFreq.GetFrequencyIn((byte)CyParamRange.FREQ_UNITS.MHz);
            // Ratio of input to desired frequency; multiplying it by feedback / (reference ×
            // output) gives actual over desired, so 1 is an exact match.
            double divider = inputFreqMHz / desiredFreqInMHz;
            // Starting at double.MaxValue makes the first valid candidate replace the defaults. If
            // no pair passes the PFD and VCO filters, the FB_MIN, REF_MIN and OUT_MIN defaults
            // remain and PPMerror becomes positive infinity.
            double difference = double.MaxValue;
            int maxFeedback = lowFrequency ? FB_MAX_LF : FB_MAX_NORM;

            // SolveAutomatic
            for (int feedback = FB_MIN; feedback <= maxFeedback; feedback++)
            {
                for (int reference = REF_MIN; reference <= REF_MAX; reference++)
                {
                    // Reduce loops by early bailing
                    double periodr = srcRange.Period * reference;    // PhaseDetector_Period => reference period
                    CyFrequency vcoFreq = CyFrequency.PeriodToFreq(periodr / feedback);
                    CyFrequency pfdRef = CyFrequency.PeriodToFreq(periodr);

                    // The output divider does not change the PFD or VCO frequency, so failing
                    // pairs are skipped before the output loop.
                    if (IsPfdRefInRange(pfdRef) && IsVcoInRange(vcoFreq, lowFrequency))
                    {
                        // With the exclusive bound, the output divider runs from 2 through 15.
                        for (int output = OUT_MIN; output < OUT_MAX; output++)
                        {
                            // Example: with an 8 MHz input and 100 MHz desired, divider is 0.08.
                            // Feedback 50, reference 1 and output 4 give 0.08 × 50 / 4 = 1, so the
                            // difference is 0; VCO 400 MHz and PFD 8 MHz both pass in normal mode.
                            double newDifference = System.Math.Abs(1 - (divider * feedback / (reference * output)));

                            // Select best resulting divider settings, which keeps optimal divider output Feqout and also lowest power consumtion if possible
                            if (newDifference < difference ||
                                (CyBasic.DoubleEquals(newDifference, difference) &&
                                ((output < OUTPUT_DIV) == (optimization == CyMxS40ClockInfoPLL.CyPLLSolverOptimization.MIN_POWER))))
                            {
                                difference = newDifference;
                                FEEDBACK_DIV = feedback;
                                REFERENCE_DIV = reference;
                                OUTPUT_DIV = output;
                            }
                        } // End for(output)
                    }
                } // End for(reference)
            } // End for(feedback)

            // difference is a relative deviation, so 0.0005 becomes 500 ppm.
            double PPMerror = difference * 1000000;
            // Uses the chosen dividers, for example 8 × 50 / (1 × 4) = 100 MHz.
            double actualFrequency = inputFreq.GetFrequencyIn((byte)CyParamRange.FREQ_UNITS.MHz) * FEEDBACK_DIV / (REFERENCE_DIV * OUTPUT_DIV);

            // check <Actual> PLL val
            ret = CyFLLPLLSolverHelper.DrcCheckActualOutput(new CyFrequency(actualFrequency, (byte)CyParamRange.FREQ_UNITS.MHz, srcRange.PlusPercent), 
                                                    legalRange.OutputMin, legalRange.OutputMax, legalRange.DeviceMax);
            // A warning still fills data and is returned to the caller alongside it.
            if (ret.IsNotOk && ret.ErrorId != (int)CyCompDevParam.ERR_RTRNS.WARNING)
                return ret;

            data = new CyPLLSolvedData(FEEDBACK_DIV, REFERENCE_DIV, OUTPUT_DIV, lowFrequency, actualFrequency, PPMerror);
            return ret;
        }

        /// <summary>
        /// Checks run in order: input, divider ranges, actual output, phase-detector input, then
        /// VCO. data is filled only when all of them pass, with a PPM error of 0 since the dividers
        /// are given.
        /// </summary>
        public static CyErr SolveManual(CyClkRange srcRange, LegalRange legalRange, int feedback, int reference, int output,
                                        bool lowFrequency, out CyPLLSolvedData data)
        {
            data = null;

            CyErr ret = CyFLLPLLSolverHelper.DrcCheckInput(srcRange, legalRange.InputMin, legalRange.InputMax);
            if (ret.IsNotOk)
                return ret;

            // check dividers
            ret = DrcCheckDividers(feedback, reference, output, lowFrequency);
            if (ret.IsNotOk)
                return ret;

            CyFrequency inputFreq = CyFrequency.PeriodToFreq(srcRange.Period);
            double actualFrequency = inputFreq.GetFrequencyIn((byte)CyParamRange.FREQ_UNITS.MHz) * feedback / reference / output;

            // check <Actual> PLL val
            ret = CyFLLPLLSolverHelper.DrcCheckActualOutput(new CyFrequency(actualFrequency, (byte)CyParamRange.FREQ_UNITS.MHz, srcRange.PlusPercent),
                                                    legalRange.OutputMin, legalRange.OutputMax, legalRange.DeviceMax);
            // A warning lets execution continue, but ret is reassigned by the later checks and the
            // method ends with CyErr.Ok, so the warning does not reach the caller.
            if (ret.IsNotOk && ret.ErrorId != (int)CyCompDevParam.ERR_RTRNS.WARNING)
                return ret;

            ret = DrcCheckPfdRef(srcRange, reference);
            if (ret.IsNotOk)
                return ret;
            ret = DrcCheckVco(srcRange, feedback, reference, lowFrequency);
            if (ret.IsNotOk)
                return ret;

            data = new CyPLLSolvedData(feedback, reference, output, lowFrequency, actualFrequency, 0);
            return CyErr.Ok;
        }

        /// <summary>
        /// Inclusive bounds: 60 passes in normal mode but fails in low-frequency mode.
        /// </summary>
        public static bool FeedbackDivInRange(int feedback, bool lowFrequency)
        {
            int maxFeedback = lowFrequency ? FB_MAX_LF : FB_MAX_NORM;
            return FB_MIN <= feedback && feedback <= maxFeedback;
        }

        public static bool RefDivInRange(int reference)
        {
            return REF_MIN <= reference && reference <= REF_MAX;
        }

        public static bool OutDivInRange(int output)
        {
            // Inclusive bounds, so both 2 and 16 pass.
            return OUT_MIN <= output && output <= OUT_MAX;
        }

        #endregion Solve
    }
}
