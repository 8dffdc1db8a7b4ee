/*
 * Models a clock whose source and divider are picked by a solver to meet a desired frequency.
 * Constructors apply shared defaults for the given scope, then store the desired frequency and
 * unit, either as passed or converted from a period. Solving goes to CyAutoClockSolver_v1 or
 * CyAutoClockSolver_v2 with this clock, the model and the sorted clock list. CheckDRCs runs design
 * rule checks in a fixed order and stops at the first that returns true. The solve-related error
 * and warning groups are static and take every value and the reporting delegate as parameters, so
 * they don't read this instance.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    [DebuggerDisplay("{ToString()}")]
    internal class CyClockInfoAuto : CyP35ClockInfo
    {
        /// <summary>
        /// Builds a new defaults object on each call because the scope varies per clock; the derive
        /// type is minimum and placement is auto whatever the scope.
        /// </summary>
        private static CyP35ClockInfoDefaults CreateDefaults(CyClockScope scope)
        {
            return new CyP35ClockInfoDefaults(string.Empty,
                        string.Empty,
                        true,
                        scope,
                        CyClockDeriveType.minimum,
                        0u,
                        0.0,
                        0,
                        string.Empty,
                        string.Empty,
                        5.0,
                        5.0,
                        true,
                        true,
                        CyClockPlacement.auto);
        }
        /// <summary>
        /// The base constructor applies the defaults first, so the desired frequency and unit set
        /// here replace whatever the defaults put there.
        /// </summary>
        public CyClockInfoAuto(string clkID, string name, string netlistName, CyClockScope scope, double freq, byte unit) :
                base(clkID, name, netlistName, CreateDefaults(scope))
        {
            m_desiredFreq.Value = freq;
            m_desiredUnit.Value = unit;
        }

        /// <summary>
        /// The period is turned into a frequency and unit pair by CyFrequency.PeriodToFreq, so the
        /// clock stores the same pair as the frequency-based constructor.
        /// </summary>
        public CyClockInfoAuto(string clkID, string name, string netlistName, CyClockScope scope, double desiredPeriod) :
            base(clkID, name, netlistName, CreateDefaults(scope))
        {
            double freq;
            byte unit;
            CyFrequency.PeriodToFreq(desiredPeriod, out freq, out unit);

            m_desiredFreq.Value = freq;
            m_desiredUnit.Value = unit;
        }

        /// <summary>
        /// Only the id and scope are given, so the desired frequency and unit stay as the base and
        /// the defaults leave them.
        /// </summary>
        internal CyClockInfoAuto(string clkID, CyClockScope scope)
            : base(clkID, CreateDefaults(scope))
        {
        }

        /// <summary>
        /// Copy constructor used by CloneForEditor.
        /// </summary>
        protected CyClockInfoAuto(CyClockInfoAuto src)
            : base(src)
        {
        }

        /// <summary>
        /// Lets a derived type pass its own defaults instead of those from CreateDefaults, while
        /// still setting the desired frequency and unit.
        /// </summary>
        protected CyClockInfoAuto(
                string clkID,
                string name,
                string netlistName,
                CyP35ClockInfoDefaults defaults,
                double freq, byte unit)
            : base(clkID, name, netlistName, defaults)
        {
            m_desiredFreq.Value = freq;
            m_desiredUnit.Value = unit;
        }

        /// <summary>
        /// Adds no config properties beyond those of the base class.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<ICyClockInfoProperty> GetDerivedConfigProperties(bool onlyPersistedProperties)
        {
            yield break;
        }

        /// <summary>
        /// An auto clock can't be disabled and can't be driven by source-only clocks, but its
        /// placement can be configured.
        /// </summary>
        public override bool CanBeDisabled { get { return false; } }
        public override bool CanBeDrivenBySourceOnlyClocks { get { return false; } }
        public override bool CanConfigurePlacement { get { return true; } }
        /// <summary>
        /// Each reference check requires DESIGN_WIDE scope, so an auto clock of any other scope is
        /// never offered or accepted as a reference clock.
        /// </summary>
        public override bool IsValidDesignWideReferenceSelection() { return Scope == CyClockScope.DESIGN_WIDE; }
        public override bool IsValidNewLocalReferenceSelection() { return Scope == CyClockScope.DESIGN_WIDE; }
        public override bool IsValidExistingLocalReferenceSelection() { return Scope == CyClockScope.DESIGN_WIDE; }
        /// <summary>
        /// Keeps the base rule and adds the scope rule, so both must hold.
        /// </summary>
        protected internal override bool IsLegalDesignWideReference() { return base.IsLegalDesignWideReference() && Scope == CyClockScope.DESIGN_WIDE; }
        protected internal override bool IsLegalLocalReference() { return base.IsLegalLocalReference() && Scope == CyClockScope.DESIGN_WIDE; }
        public override bool IsToleranceUsed { get { return true; } }

        /// <summary>
        /// Accuracy is not computed here but taken from the reference clock through
        /// CyClockInfo.SetAccuracyBasedOnRefClk.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(CyP35ClockModel model)
        {
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }

        public override void ResetSolution()
        {
            this.ClearSolution();
        }

        /// <summary>
        /// The v1 and v2 overrides differ only in which solver class they call.
        /// </summary>
        protected override void PerformSolve_v1(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            CyAutoClockSolver_v1.PerformSolve(this, model, sortedClocks);
        }

        protected override void PerformSolve_v2(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            CyAutoClockSolver_v2.PerformSolve(this, model, sortedClocks);
        }

        /// <summary>
        /// Each check returns true when it has found a problem, and the method then returns, so a
        /// check runs only on a clock that passed every check before it.
        /// </summary>
        public override void CheckDRCs(CyP35ClockModel model, CyElabInfo info)
        {
            if (DRC_Enabled(model))
            {
                return;
            }

            // Zero actual period or zero divider counts as no solution, and the check reports
            // CantFindSolution.
            if (DRC_HasSolution())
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

            // SetError is passed as the delegate so the static check reports against this clock.
            if (CheckSolveRelatedDrcErrors(
                    DisplayName, Id, Scope, ActualPeriod,
                    MinusAccuracyPercent, PlusAccuracyPercent,
                    Divider, SyncWithMasterClk, SrcClkID,
                    model, SetError))
            {
                return;
            }

            if (DRC_IsAutoStartedSrcAutoStarted(model))
            {
                return;
            }

            // Only design-wide clocks get these two checks. The reference is looked up by
            // SrcClkID, and the signal check runs only when that reference is source-only.
            if (Scope == CyClockScope.DESIGN_WIDE)
            {
                var refClk = model.pvt_GetClockById(SrcClkID);

                if (refClk.Scope == CyClockScope.SOURCE_ONLY
                        && DRC_RefSignalExistsInDesign(model, info))
                {
                    return;
                }

                if (DRC_IsPreservedClockName(model))
                {
                    return;
                }
            }

            // Any warning flag ends the method here, so DRC_ReferenceMisusingIMODoubler runs only
            // when no warning was found.
            if (CheckSolveRelatedDrcWarnings(DisplayName, Id, Divider, ActualPeriod, DesiredPeriod,
                    SyncWithMasterClk, Domain, HasSrcClk, SrcClkID,
                    CheckTolerance, IsToleranceUsed, MinusTolerancePercent, PlusTolerancePercent,
                    model, SetWarning) != CyClockWarning.None)
            {
                return;
            }

            DRC_ReferenceMisusingIMODoubler(model);
        }

        /// <summary>
        /// Unlike the error group, all three warning checks run and their results are ORed into
        /// flags. For example, a digital-analog warning (4) plus a tolerance warning (1) returns 5.
        /// </summary>
        internal protected static CyClockWarning CheckSolveRelatedDrcWarnings(
                    string displayName,
                    string id, uint divider, double actualPeriod, double desiredPeriod, bool syncWithMaster,
                    CyClockDomains domain, bool hasSrcClk, string srcClkId, bool checkTolerance, bool isToleranceUsed,
                    double minusTolerancePercent, double plusTolerancePercent,
                    CyP35ClockModel model, CySetWarningDel setWarningDel)
        {
            CyClockWarning warningsFound = CyClockWarning.None;

            if (DRC_DigitalAnalogCheck(domain, srcClkId, model, setWarningDel))
            {
                warningsFound |= CyClockWarning.DigitalAnalogCheck;
            }

            if (DRC_NotFasterThanHalfSyncFreq(
                    id, divider, actualPeriod,
                    syncWithMaster, srcClkId, model, setWarningDel))
            {
                warningsFound |= CyClockWarning.NotFasterThanHalfSyncFreq;
            }

            // checkTolerance gates the call and is also passed in, so the helper is reached only
            // when it is true.
            if (checkTolerance && DRC_WithinTolerance(
                    displayName, checkTolerance, isToleranceUsed,
                    minusTolerancePercent, plusTolerancePercent,
                    actualPeriod, desiredPeriod,
                    hasSrcClk, srcClkId,
                    model, setWarningDel))
            {
                warningsFound |= CyClockWarning.NotWithinTolerance;
            }

            return warningsFound;
        }

        /// <summary>
        /// Errors are checked in order and the first hit returns true. LOCAL scope adds the check
        /// that the reference is not a source.
        /// </summary>
        internal protected static bool CheckSolveRelatedDrcErrors(
                    string displayName,
                    string clkId, CyClockScope scope,
                    double actualPeriod,
                    double minusAccuracyPercent, double plusAccuracyPercent,
                    uint divider, bool syncWithMaster, string srcClkId,
                    CyP35ClockModel model, CySetErrorDel setErrDel)
        {
            if (DRC_LegalDivider(divider, setErrDel))
            {
                return true;
            }

            if (DRC_AutoLegalReference(srcClkId, model, setErrDel))
            {
                return true;
            }

            if (DRC_NotFasterThanMasterClk(displayName, clkId, actualPeriod, model, setErrDel))
            {
                return true;
            }

            if (DRC_NotFasterThanDevice(displayName, actualPeriod, minusAccuracyPercent, plusAccuracyPercent, model, setErrDel))
            {
                return true;
            }

            if (DRC_NotEqualToMasterClk(
                    displayName, divider, srcClkId, syncWithMaster,
                    actualPeriod, minusAccuracyPercent, plusAccuracyPercent, model, setErrDel))
            {
                return true;
            }

            if (scope == CyClockScope.LOCAL)
            {
                if (DRC_ReferenceNotSource(srcClkId, model, setErrDel))
                {
                    return true;
                }
            }

            return false;
        }

        public override CyClockInfo CloneForEditor()
        {
            var retVal = new CyClockInfoAuto(this);
            return retVal;
        }

        /// <summary>
        /// Records CantFindSolution under ModelIsSane when either part of the solution is zero.
        /// </summary>
        private bool DRC_HasSolution()
        {
            if (ActualPeriod == 0.0 || Divider == 0)
            {
                SetError(cyp3fit.DWR_Error_CantFindSolution, CyClkSolutionParts.ModelIsSane);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A reference whose scope is LOCAL is rejected. When setErrDel is null, the result is
        /// still returned but nothing is reported.
        /// </summary>
        private static bool DRC_AutoLegalReference(string srcClkId, CyP35ClockModel model, CySetErrorDel setErrDel)
        {
            var refClk = model.pvt_GetClockById(srcClkId);
            if (refClk.Scope == CyClockScope.LOCAL)
            {
                if (setErrDel != null)
                {
                    setErrDel(cyp3fit.DWR_Error_BadConfiguration, CyClkSolutionParts.ModelIsSane);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Virtual so a derived clock can change the rule. The error message is formatted with the
        /// clock's display name.
        /// </summary>
        protected virtual bool DRC_IsPreservedClockName(CyP35ClockModel model)
        {
            if (model.IsPreservedClockName(DisplayName))
            {
                SetError(
                        string.Format(cyp3fit.DWR_Error_ClockNamePreserved, DisplayName),
                        CyClkSolutionParts.ModelIsSane);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Values are distinct powers of two so several warnings can be combined in one result.
        /// </summary>
        [Flags]
        internal protected enum CyClockWarning
        {
            None = 0,
            NotWithinTolerance = 1,
            NotFasterThanHalfSyncFreq = 2,
            DigitalAnalogCheck = 4
        }
    }
}
