/*
 * Picks a reference clock and an integer divider for an automatic clock, in two separate solvers.
 * Both walk the sorted candidate list and skip references that fail the scope, domain and feedback
 * checks, and skip ECO-scope references. Each end by calling SetSolution or SetError on the clock.
 * CyAutoClockSolver_v1 ranks candidates by a rounded inverse relative period error and rejects any
 * whose period range overlaps the master clock's range. CyAutoClockSolver_v2 ranks candidates by
 * DRC warning flags and then by frequency error in Hz, and may retry a reference with a derived
 * period. It also keeps a separate best among synchronous references. In both solvers a full tie
 * keeps the earlier candidate, so the order of sortedClocks decides ties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using NorleNo.Common.Db;
using GarreTec = NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    /// <summary>
    /// Ranks candidates by how large the requested period is relative to the period error, after
    /// Math.Round to three decimals; a larger value means a closer match.
    /// </summary>
    static class CyAutoClockSolver_v1
    {
        /// <summary>
        /// The model is looked up with this ID to get the master clock's period and accuracy
        /// percentages.
        /// </summary>
        const string MasterClkId = "61737EF6-3B74-48f9-8B91-F7473A442AE7";

        /// <summary>
        /// Returns null when the bool overload reports failure; otherwise it wraps its divider and
        /// period, with 0 passed as the third constructor argument.
        /// </summary>
        public static CyClkSolutionInfo FindDivisor(CyP35ClockInfo clk, CyP35ClockInfo clkRef)
        {
            if (FindDivisor(clk, clkRef, out double period, out double absErr, out double invErrRel, out uint divider))
            {
                return new CyClkSolutionInfo(divider, period, 0);
            }
            return null;
        }

        /// <summary>
        /// Tries the two integer dividers around the ratio of requested period to reference period.
        /// Example: reference 10, requested 35 gives a ratio of 3.5. Divider 3 gives period 30 and
        /// divider 4 gives period 40; both have error 5 and ratio 7.0. The values are equal, so
        /// divider 4 is kept. When the ratio is an exact integer, the lower divider has zero error
        /// and a ratio of double.MaxValue, so it wins.
        /// </summary>
        public static bool FindDivisor(CyP35ClockInfo clk, CyP35ClockInfo clkRef, out double period, out double absErr, out double invErrRel, out uint divider)
        {
            divider = 0;
            period = absErr = invErrRel = 0;

            double clkRefPeriod = clkRef.ActualPeriod;
            double clkReqPeriod = clk.DesiredPeriod;

            // The cast truncates toward zero, so candidateDividerIntPart is the lower neighbour
            // and can be 0 when the reference is slower than requested.
            double candidateDivider = clkReqPeriod / clkRefPeriod;
            uint candidateDividerIntPart = (uint)candidateDivider;
            double candidatePeriod = clkRefPeriod * candidateDividerIntPart;
            double candidateAbsErr = clkReqPeriod > candidatePeriod ? clkReqPeriod - candidatePeriod : candidatePeriod - clkReqPeriod;
            //assumes periods are > zero, which rules out multipliers
            double candidateInvErrRel = candidateAbsErr > 0 ? (double)clkReqPeriod / candidateAbsErr : double.MaxValue;
            // Rounding makes near-equal errors compare as equal, and equal values leave the upper
            // divider in place.
            candidateInvErrRel = Math.Round(candidateInvErrRel, 3);

            //need one greater and one lesser solution
            //we will check which one is better given all the data
            //firstly we always just take the result given by this simple rounding
            divider = candidateDividerIntPart + 1;
            period = clkRefPeriod * divider;
            absErr = clkReqPeriod > period ? clkReqPeriod - period : period - clkReqPeriod;
            invErrRel = absErr > 0 ? (double)clkReqPeriod / absErr : double.MaxValue;
            invErrRel = Math.Round(invErrRel, 3);

            //no we check if we should use the next lesser solution
            if ((candidateDividerIntPart > 0) && (candidateInvErrRel.CompareTo(invErrRel) > 0))
            {
                divider = candidateDividerIntPart;
                period = candidatePeriod;
                absErr = candidateAbsErr;
                invErrRel = candidateInvErrRel;
            }

            // The result is the comparison of the chosen rounded ratio against
            // clk.DesiredInvRelErr; the out values are filled in either way.
            return invErrRel <= clk.DesiredInvRelErr;
        }
        
        /// <summary>
        /// The out values are zero and null, and the result is false, when no candidate survives
        /// every filter. The filters run in this order: reference legality, ECO scope,
        /// FindDivisor's bool, CyP35ClockInfo.IsLegalDivider, and the master-range overlap.
        /// </summary>
        public static bool GetSolveResults(CyClockInfoAuto clock, CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks,
                                        out CyP35ClockInfo solvedSrc, out uint solvedDivider, out double solvedPeriod)
        {
            CyP35ClockInfo bestSrcClk = null;
            uint bestDivider = 0;
            double bestPeriod = 0;
            double bestInvErrRel = 0;
            bool bestCandidateIsSynchronous = false;

            foreach (CyP35ClockInfo cr in sortedClocks)
            {
                if (!IsLegalLocalOrDesignWideReference(clock, cr))
                {
                    continue;
                }

                //hard filter the ECO clocks
                if (cr.Scope == GarreTec.CyClockScope.ECO)
                {
                    continue;
                }

                double period;
                double absErr;
                double invErrRel;
                uint divider;
                if (!FindDivisor(clock, cr, out period, out absErr, out invErrRel, out divider))
                {
                    continue;
                }
                
                if (!CyP35ClockInfo.IsLegalDivider(divider))
                {
                    continue;
                }
                
                // A candidate whose accuracy range intersects the master clock's range is dropped.
                // The master itself as source, a zero divider, or a model without the master clock
                // are not checked.
                if (IsNotEqualToMasterClkDRCResult(model, period, cr.MinusAccuracyPercent, cr.PlusAccuracyPercent, divider, cr.Id))
                {
                    continue;
                }

                // With no desired period (0.0), the required range is centred on the found period
                // itself.
                double reqPeriod = clock.DesiredPeriod == 0.0 ? period : clock.DesiredPeriod;
                var actualRange = new CyClkRange(period, cr.MinusAccuracyPercent, cr.PlusAccuracyPercent);
                var reqRange = new CyClkRange(reqPeriod, clock.MinusTolerancePercent, clock.PlusTolerancePercent);
                // When CheckTolerance is off, every candidate counts as within tolerance, so the
                // ranking falls through to error and divider.
                bool withinTolerance = clock.CheckTolerance ? reqRange.Contains(actualRange) : true;

                // The first survivor is adopted without comparison. Later ones replace it only
                // when IsBetterSolution returns true.
                if (bestSrcClk == null)
                {
                    bestSrcClk = cr;
                    bestDivider = divider;
                    bestPeriod = period;
                    bestInvErrRel = invErrRel;
                    bestCandidateIsSynchronous = withinTolerance;
                }
                else
                {
                    if (IsBetterSolution(bestCandidateIsSynchronous, bestInvErrRel, bestDivider, withinTolerance, invErrRel, divider))
                    {
                        bestSrcClk = cr;
                        bestDivider = divider;
                        bestPeriod = period;
                        bestInvErrRel = invErrRel;
                        bestCandidateIsSynchronous = withinTolerance;
                    }
                }
            }

            if (bestSrcClk == null)
            {
                solvedDivider = 0;
                solvedPeriod = 0;
                solvedSrc = null;
                return false;
            }
            else
            {
                solvedDivider = bestDivider;
                solvedPeriod = bestPeriod;
                solvedSrc = bestSrcClk;
                return true;
            }
        }

        /// <summary>
        /// Writes the winning source ID, display name, divider and period into the clock with the
        /// IMO waveform. If no candidate survived, it records the can't-find-solution error against
        /// the reference part.
        /// </summary>
        public static void PerformSolve(CyClockInfoAuto clock, CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            if (GetSolveResults(clock, model, sortedClocks, out CyP35ClockInfo solvedSrc, out uint solvedDivider, out double solvedPeriod))
            {
                clock.SetSolution(solvedSrc.Id, solvedSrc.DisplayName, solvedDivider, 
                                    solvedPeriod, CyClockWaveform.IMO);
            }
            else
            {
                clock.SetError(cyp3fit.DWR_Error_CantFindSolution, 
                                CyClockInfo.CyClkSolutionParts.ReferenceClk);
            }
        }

        // this will return true of candidate is a better solution to the current best solution
        static bool IsBetterSolution(bool currBestWithinTolerance, double currBestInvErrRel, uint currBestDivider,
                                     bool withinTolerance, double invErrRel, uint divider)
        {
            //is the candidate essential (however solved) within tolerance?
            if (!currBestWithinTolerance && withinTolerance)
            {
                // The order of precedence is: within tolerance, then larger rounded ratio, then
                // 50/50 duty cycle. After that, a lower divider wins when both are 50/50 and a
                // higher divider wins when neither is.
                return true;
            }

            //is the current, best quality compared to candidate Worst?
            if (currBestWithinTolerance && !withinTolerance)
            {
                return false;
            }

            //both have the same quality, is the candidate preferred on that basis
            int invErrRelRes = invErrRel.CompareTo(currBestInvErrRel);

            //does the candidate have more precise results?
            if (invErrRelRes > 0)
            {
                return true;
            }

            //does the current, best solution have more precise results compared to candidate
            if (invErrRelRes < 0)
            {
                return false;
            }

            // Despite the variable names, these hold Is5050DutyCycle results, which are true for
            // even dividers and for 1.
            bool divIsOdd = Is5050DutyCycle(divider);
            bool bestDivIsOdd = Is5050DutyCycle(currBestDivider);
            //favor 50/50 duty cycle dividers here (regardless of who's better in the absolute sense)
            if (divIsOdd)
            {
                if (!bestDivIsOdd)
                {
                    // candidate is 50/50, current best is not, candidate it is
                    return true;
                }
                //both are 50/50, favor the lower divider
                if (divider < currBestDivider)
                {
                    return true;
                }
            }
            else
            {
                // candidate is not 50/50
                if (bestDivIsOdd)
                {
                    // candidate is not 50/50, current best is, current best it is
                    return false;
                }
                //neither candidate nor current best is 50/50, favor the higher divider
                if (divider > currBestDivider)
                {
                    return true;
                }
            }
            // A full tie, including equal dividers, keeps the current best.
            return false;
        }

        /// <summary>
        /// Examples: 1 gives true, 2 gives true, 3 gives false, 4 gives true.
        /// </summary>
        static bool Is5050DutyCycle(uint divider)
        {
            // even values for the divider, OR a divider of 1, 
            // provide a 50% duty cycle when divided down
            return ((divider % 2 == 0) || (divider == 1));
        }

        /// <summary>
        /// A clock can never reference itself, and the reference must pass the legality check
        /// matching the clock's scope. Clocks with another scope fail.
        /// </summary>
        static bool IsLegalLocalOrDesignWideReference(CyClockInfoAuto clock, CyP35ClockInfo clkRef)
        {
            bool notFeedbackLoop = !ReferenceEquals(clock, clkRef);

            //scope validation
            bool scopeValid = (clock.Scope == GarreTec.CyClockScope.Design_Wide && clkRef.IsLegalDesignWideReference()) ||
                              (clock.Scope == GarreTec.CyClockScope.Local && clkRef.IsLegalLocalReference());

            // The reference must be Digital whether the clock is Digital or Analog. An Analog
            // reference, or a clock in any other domain, fails.
            bool domainValid = (clock.Domain == GarreTec.CyClockDomains.Digital && clkRef.Domain == GarreTec.CyClockDomains.Digital) ||
                               (clock.Domain == GarreTec.CyClockDomains.Analog && clkRef.Domain == GarreTec.CyClockDomains.Digital);
            return notFeedbackLoop && scopeValid && domainValid;
        }

        /// <summary>
        /// Convenience overload that discards the two computed ranges.
        /// </summary>
        static bool IsNotEqualToMasterClkDRCResult(CyP35ClockModel model, double period, double minusPercent, double plusPercent, uint divider, string srcClkId)
        {
            CyClkRange masterRange;
            CyClkRange thisRange;
            return IsNotEqualToMasterClkDRCResult(model, period, minusPercent, plusPercent, divider, srcClkId, out masterRange, out thisRange);
        }

        /// <summary>
        /// Returns true when the candidate's accuracy range intersects the master's range. Returns
        /// false, with both ranges null, when the check does not apply.
        /// </summary>
        static bool IsNotEqualToMasterClkDRCResult(CyP35ClockModel model, double period, double minusPercent, double plusPercent, uint divider, string srcClkId,
                                                   out CyClkRange masterRange, out CyClkRange thisRange)
        {
            // The check applies only if the model knows the master clock, the divider is non-zero
            // and the source is not the master itself.
            if(model.IsKnownClockID(MasterClkId) && 
                (divider != 0) && (srcClkId != MasterClkId))
            {
                double mPeriod = model.GetClockActualPeriod(MasterClkId);
                double mMinusPct = model.GetClockMinusAccuracyPercent(MasterClkId);
                double mPlusPct = model.GetClockPlusAccuracyPercent(MasterClkId);
                masterRange = new CyClkRange(mPeriod, mMinusPct, mPlusPct);
                thisRange = new CyClkRange(period, minusPercent, plusPercent);
                return masterRange.IntersectsWith(thisRange);
            }

            // Both out ranges are null here, so callers of this overload must not assume they are
            // set.
            masterRange = thisRange = null;
            return false;
        }
    }

    /// <summary>
    /// Ranks candidates by DRC warning flags and frequency error in Hz, rather than by period
    /// error.
    /// </summary>
    static class CyAutoClockSolver_v2
    {
        const string MasterClkId = "61737EF6-3B74-48f9-8B91-F7473A442AE7";
        /// <summary>
        /// A small margin added to each derived period so that the derived period lands just beyond
        /// the computed range boundary.
        /// </summary>
        const double PeriodSlop = 2.384185791015625e-07;

        /// <summary>
        /// Pairs a reference clock with one divider solution and the warning flags computed for it.
        /// Each bool property is true when its warning bit is clear.
        /// </summary>
        [DebuggerDisplay("*Name:{RefClk.DisplayName}")]
        class CyClkRefInfo
        {
            public readonly ICyClockInfoQuery RefClk;
            private readonly CyClkSolutionInfo SolutionInfo;
            public readonly CyClockInfoAuto.CyClockWarning Warnings;

            public uint Divider { get { return SolutionInfo.Divider; } }
            public double Period { get { return SolutionInfo.Period; } }
            public double HzErr { get { return SolutionInfo.HzErr; } }
            public bool WithinTolerance { get { return (Warnings & CyClockInfoAuto.CyClockWarning.NotWithinTolerance) == 0; } }
            public bool IsNotFasterThanHalfSyncFreq { get { return (Warnings & CyClockInfoAuto.CyClockWarning.NotFasterThanHalfSyncFreq) == 0; } }
            public bool DigitalAnalogCheckPassed { get { return (Warnings & CyClockInfoAuto.CyClockWarning.DigitalAnalogCheck) == 0; } }

            public CyClkRefInfo(ICyClockInfoQuery refClk, CyClkSolutionInfo solutionInfo, CyClockInfoAuto.CyClockWarning warnings)
            {
                RefClk = refClk;
                SolutionInfo = solutionInfo;
                Warnings = warnings;
            }
        }

        /// <summary>
        /// Reports whether the owning project was last saved with an application version below 2.2.
        /// For example, 1.9 and 2.1 give true, and 2.2 and 3.0 give false. A null model, DWR
        /// manager or project gives false.
        /// </summary>
        public static bool BwcCheckNeeded(CyP35ClockModel model)
        {
            if (model != null)
            {
                if (model.DWRMgr != null)
                {
                    var prj = model.DWRMgr.GetOwningProject<NorleNo.Common.ProjMgmt.Model.LanlaToProject>();
                    if (prj != null)
                    {
                        if ((prj.AppVersionLastSavedWith.Major < 2) ||
                            ((prj.AppVersionLastSavedWith.Major == 2) && (prj.AppVersionLastSavedWith.Minor < 2)))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the clock's desired period both to pick the dividers and to measure the error, and
        /// discards the alternate solution.
        /// </summary>
        public static CyClkSolutionInfo FindDivisor(CyP35ClockInfo clk, CyP35ClockInfo clkRef)
        {
            FindDivisors(clk.DesiredPeriod, clk.DesiredPeriod, clkRef, out CyClkSolutionInfo bestSolution, out CyClkSolutionInfo alternateSolution);
            return bestSolution;
        }

        /// <summary>
        /// legalDesiredPeriod chooses the dividers, while clkDesiredPeriod is the target the error
        /// is measured against, so the two can differ on a retry. A zero or negative period gives
        /// two null outputs.
        /// </summary>
        static void FindDivisors(double legalDesiredPeriod, double clkDesiredPeriod, CyP35ClockInfo clkRef, out CyClkSolutionInfo bestSolution, out CyClkSolutionInfo alternateSolution)
        {
            //both candidate reference period and our desired period must be non-zero
            if (NorleNo.Common.Base.CyBasic.CompareDoubles(legalDesiredPeriod, 0) <= 0 || NorleNo.Common.Base.CyBasic.CompareDoubles(clkRef.ActualPeriod, 0) <= 0 || NorleNo.Common.Base.CyBasic.CompareDoubles(clkDesiredPeriod, 0) <= 0)
            {
                bestSolution = null;
                alternateSolution = null;
                return;
            }

            double refPeriod = clkRef.ActualPeriod;
            double candidateDivider = legalDesiredPeriod / refPeriod;
            // Floor and ceiling bracket the ratio. For an integral ratio both are the same
            // divider, so the best and alternate solutions are equal.
            var solution_1 = _findDivisor(refPeriod, clkDesiredPeriod, (UInt32)Math.Floor(candidateDivider));
            var solution_2 = _findDivisor(refPeriod, clkDesiredPeriod, (UInt32)Math.Ceiling(candidateDivider));

            if (solution_1 == null && solution_2 == null)
            {
                bestSolution = null;
                alternateSolution = null;
                return;
            }

            if (solution_1 != null && solution_2 == null)
            {
                bestSolution = solution_1;
                alternateSolution = null;
                return;
            }

            if (solution_1 == null && solution_2 != null)
            {
                bestSolution = solution_2;
                alternateSolution = null;
                return;
            }

            // Ties in Hz error go to the floor divider. Example: reference 10, target 35. The
            // period errors are equal at 5 for dividers 3 and 4, but 1/35 − 1/40 is smaller than
            // 1/30 − 1/35, so divider 4 is best.
            if (NorleNo.Common.Base.CyBasic.CompareDoubles(solution_1.HzErr, solution_2.HzErr) <= 0)
            {
                bestSolution = solution_1;
                alternateSolution = solution_2;
            }
            else
            {
                bestSolution = solution_2;
                alternateSolution = solution_1;
            }
        }

        /// <summary>
        /// Builds a solution for one divider, clamped into the usable range. It returns null if
        /// either period equals zero.
        /// </summary>
        static CyClkSolutionInfo _findDivisor(double refPeriod, double tgtPeriod, uint candidateDivider)
        {
            //handle the error conditions
            if (NorleNo.Common.Base.CyBasic.DoubleEquals(tgtPeriod, 0))
            {
                return null;
            }
            if (NorleNo.Common.Base.CyBasic.DoubleEquals(refPeriod, 0))
            {
                return null;
            }

            //clamp the divider
            const uint HighestUsableDivider = 65536;
            const uint LowestUsableDivider = 1;
            uint clampedDivider;
            // Example: a ratio of 0.4 floors to 0 and becomes 1, so both floor and ceiling give
            // divider 1. Anything above 65536 is capped at 65536.
            if (candidateDivider > HighestUsableDivider)
            {
                clampedDivider = HighestUsableDivider;
            }
            else if (candidateDivider == 0)
            {
                clampedDivider = LowestUsableDivider;
            }
            else
            {
                clampedDivider = candidateDivider;
            }

            double candidatePeriod = refPeriod * clampedDivider;

            var targetFreq = NorleNo.Common.Base.CyFrequency.PeriodToFreq(tgtPeriod);
            var candidateFreq = NorleNo.Common.Base.CyFrequency.PeriodToFreq(candidatePeriod);

            // The error is the absolute difference of the two frequencies after both are converted
            // to Hz, so it is comparable across references.
            double hzErr = Math.Abs(targetFreq.GetFrequencyIn(NorleNo.Common.Base.CyFrequency.Units.HZ) - candidateFreq.GetFrequencyIn(NorleNo.Common.Base.CyFrequency.Units.HZ));

            return new CyClkSolutionInfo(clampedDivider, candidatePeriod, hzErr);
        }
        /// <summary>
        /// For each legal, non-ECO reference, the clock's own desired period is tried first. A
        /// derived legal period is used only if none of those dividers passed the DRC error check.
        /// </summary>
        public static void PerformSolve(CyClockInfoAuto clock, CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            CyClkRefInfo currBestRef = null;
            CyClkRefInfo currBestSyncRef = null;

            foreach (CyP35ClockInfo cr in sortedClocks)
            {
                if (!clock.IsLegalLocalOrDesignWideReference(cr))
                {
                    continue;
                }

                //hard filter the ECO clocks
                if (cr.Scope == GarreTec.CyClockScope.ECO)
                {
                    continue;
                }

                bool resultFoundWithDesiredPeriod = UpdateBestRefs(clock, model, cr, clock.DesiredPeriod, ref currBestRef, ref currBestSyncRef);

                if (!resultFoundWithDesiredPeriod)
                {
                    double period;
                    if (GetLegalDesiredPeriod(model, cr, clock.SyncWithMasterClk, out period))
                    {
                        UpdateBestRefs(clock, model, cr, period, ref currBestRef, ref currBestSyncRef);
                    }
                }
            }

            // The synchronous best is used only when master sync is requested and that best is
            // within tolerance. Otherwise the overall best is used, even when it is out of
            // tolerance.
            var best = (clock.SyncWithMasterClk && currBestSyncRef != null && currBestSyncRef.WithinTolerance)
                       ? currBestSyncRef : currBestRef;

            if (best == null)
            {
                clock.SetError(cyp3fit.DWR_Error_CantFindSolution, CyClockInfo.CyClkSolutionParts.ReferenceClk);
                return;
            }

            clock.SetSolution(best.RefClk.Id, best.RefClk.DisplayName, best.Divider, best.Period, CyClockWaveform.IMO);
        }

        /// <summary>
        /// Submits up to two divider solutions for one reference and period, then returns whether
        /// any passed the error check.
        /// </summary>
        static bool UpdateBestRefs(
            CyClockInfoAuto clock,
            CyP35ClockModel model,
            CyP35ClockInfo clkRef,
            double period,
            ref CyClkRefInfo currBestRef,
            ref CyClkRefInfo currBestSyncRef)
        {
            CyClkSolutionInfo solution_1, solution_2;
            FindDivisors(period, clock.DesiredPeriod, clkRef, out solution_1, out solution_2);

            bool resultFoundWithThisPeriod = false;

            if (solution_1 != null)
            {
                // A solution with any solve-related DRC error is never submitted. Solutions that
                // only raise warnings are still ranked.
                if (!(CyClockInfoAuto.CheckSolveRelatedDrcErrors(clock.DisplayName, clock.Id, clock.Scope, solution_1.Period,
                            clkRef.MinusAccuracyPercent, clkRef.PlusAccuracyPercent, solution_1.Divider,
                            clock.SyncWithMasterClk, clkRef.Id, model, null)))
                {
                    resultFoundWithThisPeriod = true;
                    UpdateBestRefs(clock, model, clkRef, solution_1, ref currBestRef, ref currBestSyncRef);
                }
            }

            if (solution_2 != null)
            {
                if (!(CyClockInfoAuto.CheckSolveRelatedDrcErrors(clock.DisplayName, clock.Id, clock.Scope, solution_2.Period,
                            clkRef.MinusAccuracyPercent, clkRef.PlusAccuracyPercent, solution_2.Divider,
                            clock.SyncWithMasterClk, clkRef.Id, model, null)))
                {
                    resultFoundWithThisPeriod = true;
                    UpdateBestRefs(clock, model, clkRef, solution_2, ref currBestRef, ref currBestSyncRef);
                }
            }

            return resultFoundWithThisPeriod;
        }

        /// <summary>
        /// Gathers up to three candidate periods from the master-sync, device-speed and
        /// master-speed limits. It fails when none applies.
        /// </summary>
        static bool GetLegalDesiredPeriod(CyP35ClockModel model, CyP35ClockInfo clkRef, bool sync, out double period)
        {
            List<double> legalDesiredPeriods = new List<double>();

            //first see which periods are valid for this reference
            double legalPeriod;
            if (GetLegalNotEqualToMasterPeriod(model, clkRef, sync, out legalPeriod))
            {
                legalDesiredPeriods.Add(legalPeriod);
            }
            if (GetLegalNotFasterThanDevicePeriod(model, clkRef, out legalPeriod))
            {
                legalDesiredPeriods.Add(legalPeriod);
            }
            if (GetLegalNotFasterThanMasterPeriod(model, out legalPeriod))
            {
                legalDesiredPeriods.Add(legalPeriod);
            }

            if (legalDesiredPeriods.Count == 0)
            {
                period = 0;
                return false;
            }

            //next find the worst-case 

            //lowest frequency is actually the highest period
            double legalDesiredPeriod = legalDesiredPeriods[0];
            // The largest period is the most conservative of the limits, so it satisfies every
            // limit that produced one.
            for (int idx = 1; idx < legalDesiredPeriods.Count; idx++)
            {
                legalDesiredPeriod = Math.Max(legalDesiredPeriod, legalDesiredPeriods[idx]);
            }

            var legalDesiredFreq = NorleNo.Common.Base.CyFrequency.PeriodToFreq(legalDesiredPeriod);

            // A derived period whose frequency is not positive is rejected, so no retry happens.
            if (NorleNo.Common.Base.CyBasic.CompareDoubles(legalDesiredFreq.GetFrequencyIn(NorleNo.Common.Base.CyFrequency.Units.HZ), 0) <= 0)
            {
                period = 0;
                return false;
            }

            period = legalDesiredPeriod;

            return true;
        }

        /// <summary>
        /// Fails when the model has no maximum CPU frequency defined.
        /// </summary>
        static bool GetLegalNotFasterThanDevicePeriod(CyP35ClockModel model, CyP35ClockInfo clkRef, out double period)
        {
            //this test is designed to be secondary in order to assure
            //that we cover the case of using a high reference when
            //this is not needed to meet any DRC, and the ref is a valid,
            //low-accuracy ref that we do need to configure the IMO ref
            //mux to support

            //to do this we compute the "tightest" acc tolerance
            //that still meet the desired absolute rules

            if (model.MaxCPUSeed.Undefined)
            {
                //no design information available 
                //no frame of reference to rate them so all bets are off
                period = 0;
                return false;
            }
            // Converts the maximum CPU frequency to a period in the unit it was given in.
            double devicePeriod = NorleNo.Common.Base.CyFrequency.FreqToPeriod(model.MaxCPUSeed.GetFrequencyIn(model.MaxCPUSeed.Unit), model.MaxCPUSeed.Unit);

            // The reference's plus accuracy is passed in the first percentage slot and 0 in the
            // second.
            var rangeToMatchDevice = new CyClkRange(devicePeriod, clkRef.PlusAccuracyPercent, 0);

            //add a small slop
            //this will ensure we err on the side of using the high speed IMO
            period = rangeToMatchDevice.MaxPeriod + PeriodSlop;
            return true;
        }

        /// <summary>
        /// Applies only when master sync is requested and the model contains the master clock.
        /// </summary>
        static bool GetLegalNotEqualToMasterPeriod(CyP35ClockModel model, CyP35ClockInfo clkRef, bool syncWithMaster, out double period)
        {
            var master = model.pvt_GetClockById(MasterClkId);
            if (master == null || !syncWithMaster)
            {
                period = 0;
                return false;
            }
            // The master's own accuracy range; its MaxPeriod becomes the centre of the next range.
            var rangeMatchingMaster = new CyClkRange(master.ActualPeriod, master.MinusAccuracyPercent, master.PlusAccuracyPercent);

            //next we need a range that doesn't have a prayer of sliding inside this one
            var rangeToEliminateMaster = new CyClkRange(rangeMatchingMaster.MaxPeriod, clkRef.PlusAccuracyPercent, 0);

            //add a small slop
            period = rangeToEliminateMaster.MaxPeriod + PeriodSlop; 
            // The result is that second range's MaxPeriod plus the slop.
            return true;
        }

        /// <summary>
        /// Unlike the master-sync limit, this applies whenever the master clock exists.
        /// </summary>
        static bool GetLegalNotFasterThanMasterPeriod(CyP35ClockModel model, out double period)
        {
            var master = model.pvt_GetClockById(MasterClkId);
            if (master == null)
            {
                period = 0;
                return false;
            }
            //add a small slop
            period = master.ActualPeriod + PeriodSlop; 
            return true;
        }

        /// <summary>
        /// Computes the warning flags for one solution and offers it to the overall best. If sync
        /// is requested and the reference is synchronous, it also offers it to the synchronous
        /// best, so one candidate object can hold both slots.
        /// </summary>
        static void UpdateBestRefs(CyClockInfoAuto clock, CyP35ClockModel model, ICyClockInfoQuery clkRef,
                                    CyClkSolutionInfo solution, ref CyClkRefInfo currBestRef, ref CyClkRefInfo currBestSyncRef)
        {
            // The flags computed here drive WithinTolerance, IsNotFasterThanHalfSyncFreq and
            // DigitalAnalogCheckPassed in the ranking.
            var warnings = CyClockInfoAuto.CheckSolveRelatedDrcWarnings(clock.DisplayName, clock.Id, solution.Divider, solution.Period,
                                                                        clock.DesiredPeriod, clock.SyncWithMasterClk, clock.Domain, true,
                                                                        clkRef.Id, clock.CheckTolerance, clock.IsToleranceUsed,
                                                                        clock.MinusTolerancePercent, clock.PlusTolerancePercent, model, null);
            var testCandidate = new CyClkRefInfo(clkRef, solution, warnings);

            // An empty slot takes the candidate without comparison; later candidates need a
            // strictly better result.
            if (currBestRef == null)
            {
                currBestRef = testCandidate;
            }
            else if (IsBetterSolution(currBestRef, testCandidate))
            {
                currBestRef = testCandidate;
            }

            // The synchronous slot stays null unless master sync is requested.
            if (clock.SyncWithMasterClk &&
                clkRef.IsSynchronous(model))
            {
                if (currBestSyncRef == null)
                {
                    currBestSyncRef = testCandidate;
                }
                else if (IsBetterSolution(currBestSyncRef, testCandidate))
                {
                    currBestSyncRef = testCandidate;
                }
            }
        }

        /// <summary>
        /// The order of precedence is: within tolerance, then the half-sync-frequency flag, then
        /// the digital/analog flag, then smaller Hz error. After that come default reference scope,
        /// then 50/50 duty cycle, then lower divider among 50/50 dividers or higher divider
        /// otherwise.
        /// </summary>
        static bool IsBetterSolution(CyClkRefInfo currBestRef, CyClkRefInfo canidateRef)
        {
            //is the candidate essential (however solved) within tolerance?
            if (!currBestRef.WithinTolerance && canidateRef.WithinTolerance)
            {
                return true;
            }

            //is the current, best quality compared to candidate Worst?
            if (currBestRef.WithinTolerance && !canidateRef.WithinTolerance)
            {
                return false;
            }

            //both the same quality, check the sync
            if (!currBestRef.IsNotFasterThanHalfSyncFreq && canidateRef.IsNotFasterThanHalfSyncFreq)
            {
                return true;
            }
            if (currBestRef.IsNotFasterThanHalfSyncFreq && !canidateRef.IsNotFasterThanHalfSyncFreq)
            {
                return false;
            }

            //both the same quality, check whether both pass or both fail the digital/analog check
            if (!currBestRef.DigitalAnalogCheckPassed && canidateRef.DigitalAnalogCheckPassed)
            {
                return true;
            }
            if (currBestRef.DigitalAnalogCheckPassed && !canidateRef.DigitalAnalogCheckPassed)
            {
                return false;
            }

            //no joy on any checks, now look for frequency closeness
            int hzErrRes = NorleNo.Common.Base.CyBasic.CompareDoubles(canidateRef.HzErr, currBestRef.HzErr);

            //does the candidate have more precise results?
            if (hzErrRes < 0)
            {
                // CompareDoubles is used for the Hz error, so a difference it treats as equal
                // falls through to the scope and divider rules.
                return true;
            }

            //does the current, best solution have more precise results compared to candidate
            if (hzErrRes > 0)
            {
                return false;
            }

            //favor no local ref over local ref
            if ((currBestRef.RefClk.Scope != default(GarreTec.CyClockScope)) && 
                (canidateRef.RefClk.Scope == default(GarreTec.CyClockScope)))
            {
                // default(CyClockScope) is the enum's zero value; a reference with that scope
                // beats one with any other scope.
                return true;
            }
            if ((currBestRef.RefClk.Scope == default(GarreTec.CyClockScope)) && 
                (canidateRef.RefClk.Scope != default(GarreTec.CyClockScope)))
            {
                return false;
            }

            //favor 50/50 duty cycle dividers here (regardless of who's better in the absolute sense)
            if (Is5050DutyCycle(canidateRef.Divider))
            {
                // Example: a candidate with divider 4 beats a current best with divider 3; between
                // dividers 2 and 4, divider 2 wins.
                if (!Is5050DutyCycle(currBestRef.Divider))
                {
                    // candidate is 50/50, current best is not, candidate it is
                    return true;
                }
                //both are 50/50, favor the lower divider
                if (canidateRef.Divider < currBestRef.Divider)
                {
                    return true;
                }
                if (canidateRef.Divider > currBestRef.Divider)
                {
                    return false;
                }
            }
            else
            {
                // candidate is not 50/50
                if (Is5050DutyCycle(currBestRef.Divider))
                {
                    // candidate is not 50/50, current best is, current best it is
                    return false;
                }
                //neither candidate nor current best is 50/50, favor the higher divider
                if (canidateRef.Divider > currBestRef.Divider)
                {
                    return true;
                }
                if (canidateRef.Divider < currBestRef.Divider)
                {
                    return false;
                }
            }

            // A full tie keeps the current best, so the earlier reference in sortedClocks stays.
            return false;
        }

        /// <summary>
        /// Same rule as in the first solver: true for even dividers and for 1.
        /// </summary>
        static bool Is5050DutyCycle(uint divider)
        {
            // even values for the divider, OR a divider of 1, 
            // provide a 50% duty cycle when divided down
            return ((divider % 2 == 0) || (divider == 1));
        }
    }
}
