/*
 * Finds K, M and N settings for a PLL fed by a given input clock. The checked Solve validates one
 * triple against the limits, then SolveForClkPll computes the output and discards it when
 * SolveForPllOut finds the divided input or the multiplied frequency outside the given range. The
 * searching Solve runs triples through the checked one and keeps the one whose period is closest
 * to the desired period. Both return a CyRsltOrErr holding either the chosen triple with its
 * achieved period or an error.
 */
using System;

using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyPLLSolver
    {
        #region Constants

        public const int MAX_K = 16;
        public const int MIN_K_M_N = 1;
        public const int MAX_N = 50;
        public const int MAX_M = 16;

        #endregion
        #region Data Structures
        /// <summary>
        /// Immutable result; ActualPeriod is the period actually reached by this K, M, N, which may
        /// differ from the requested one.
        /// </summary>
        public class CyPLLSolvedData
        {
            public readonly int K;
            public readonly int M;
            public readonly int N;
            public readonly double ActualPeriod;
            
            public CyPLLSolvedData(int k, int m, int n, double actualPeriod)
            {
                this.K = k;
                this.M = m;
                this.N = n;
                this.ActualPeriod = actualPeriod;
            }

            public override string ToString()
            {
                CyFrequency f = CyFrequency.PeriodToFreq(ActualPeriod);
                return string.Format("{0}, K={1}, M={2}, N={3}", f.ToString(), K, M, N);
            }
        }
        #endregion
        #region Solver
        internal static CyRsltOrErr<CyPLLSolvedData> Solve(CyClkRange input, int k, int m, int n, CyPLLInOutRange range)
        {
            // Each of K, M and N must lie between 1 and its own maximum (16, 16 and 50),
            // inclusive.
            if (k > MAX_K || m > MAX_M || n > MAX_N ||
                k < MIN_K_M_N || m < MIN_K_M_N || n < MIN_K_M_N)
            {
                return new CyRsltOrErr<CyPLLSolvedData>(new CyErr(
                    valreza.PLL_KMNValueError, 
                    MAX_K,
                    MAX_M,
                    MAX_N,
                    MIN_K_M_N));

            }
            var inputVal = CyFrequency.PeriodToFreq(input.Period);
            var output = SolveForClkPll(inputVal, k, m, n, range);
            if (output.Undefined)
            {
                return new CyRsltOrErr<CyPLLSolvedData>(new CyErr("Invalid solution."));
            }

            return new CyRsltOrErr<CyPLLSolvedData>(
                new CyPLLSolvedData(k, m, n, output.ToPeriodfs()));

        }

        internal static CyRsltOrErr<CyPLLSolvedData> Solve(CyFrequency desiredFreq, CyClkRange input, CyPLLInOutRange range)
        {
            var inputVal = CyFrequency.PeriodToFreq(input.Period);
            // Holds the desired period, and candidates are ranked by their absolute difference
            // from it.
            var totalMult = desiredFreq.ToPeriodfs();

            CyPLLSolvedData result = null;
            double bestDiff = 0;
            for (int k = MIN_K_M_N; k < MAX_K; ++k)
            {
                for (int m = MIN_K_M_N; m < MAX_M; ++m)
                {
                    for (int n = MIN_K_M_N; n < MAX_N; ++n)
                    {
                        var solution = Solve(input, k, m, n, range);
                        if (solution.IsOk)
                        {
                            var diff = Math.Abs(totalMult - solution.Value.ActualPeriod);
                            // A candidate replaces the best only when CompareDoubles finds its
                            // difference smaller, so among equal differences the first one found,
                            // lowest k then m then n, is kept.
                            if (null == result
                                || CyBasic.CompareDoubles(diff, bestDiff) < 0)
                            {
                                result = solution.Value;
                                bestDiff = diff;
                            }
                        }
                    }
                }
            }
            if (null != result)
            {
                return new CyRsltOrErr<CyPLLSolvedData>(result);
            }
            return new CyRsltOrErr<CyPLLSolvedData>(new CyErr("No legal solution found."));
        }

        private static CyFrequency SolveForClkPll(CyFrequency inputFreq, int k, int m, int n, CyPLLInOutRange range)
        {
            var freq = inputFreq.GetFrequencyIn(CyFrequency.UnitConstants.UNIT_MHZ);

            // This equals freq × n / k because M cancels: 8 MHz with k=2, m=4, n=12 gives 8/2 = 4,
            // × 48 = 192, / 4 = 48 MHz. M still matters through the range check in SolveForPllOut.
            double result = freq / k * (m * n) / m;
            var resultFreq = (double.IsInfinity(result)
                           || double.IsNaN(result)
                           || CyFrequency.UndefinedFreq == SolveForPllOut(inputFreq, k, m, n, range))
                                 ? CyFrequency.UndefinedFreq
                                 : new CyFrequency(result, CyFrequency.UnitConstants.UNIT_MHZ);

            return resultFreq;
        }

        internal static CyFrequency SolveForPllOut(CyFrequency inputFreq, int k, int m, int n, CyPLLInOutRange range)
        {
            var freq = inputFreq.GetFrequencyIn(CyFrequency.UnitConstants.UNIT_HZ);

            // Works in Hz, so the range limits are compared as Hz values: for an 8 MHz input, k=2
            // gives 4 MHz into the PLL and m=4, n=12 gives 192 MHz out, and either value outside
            // its range yields UndefinedFreq.
            double interTemp = freq / k;
            double outTemp = interTemp * (m * n);
            
            // Double division does not throw, so a zero k gives infinity or NaN, which is turned
            // into UndefinedFreq here; this method does not check K, M and N against the limits
            // itself.
            return (double.IsInfinity(outTemp) || double.IsNaN(outTemp)
                    || CyBasic.CompareDoubles(interTemp, range.PllInMin) < 0
                    || CyBasic.CompareDoubles(interTemp, range.PllInMax) > 0
                    || CyBasic.CompareDoubles(outTemp, range.PllOutMin) < 0
                    || CyBasic.CompareDoubles(outTemp, range.PllOutMax) > 0)
                           ? CyFrequency.UndefinedFreq
                           : new CyFrequency(outTemp, CyFrequency.UnitConstants.UNIT_HZ); 
        }
        #endregion
    }
}
