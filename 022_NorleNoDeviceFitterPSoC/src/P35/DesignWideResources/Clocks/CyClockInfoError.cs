/*
 * Represents a clock that carries only an error message. It is created disabled, and it takes no
 * part in solving, accuracy updates, DRCs or reference selection. The constructor records the
 * message as a Feasibility error. Every solve, reset and DRC override is empty, so nothing in this
 * class clears that error.
 */
using System.Diagnostics;

using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    [DebuggerDisplay("{ToString()}")]
    internal class CyClockInfoError : CyP35ClockInfo
    {
        /// <summary>
        /// Defaults use autoLegal derive type and auto placement for the given scope.
        /// </summary>
        private static CyP35ClockInfoDefaults CreateDefaults(CyClockScope scope)
        {
            return new CyP35ClockInfoDefaults(string.Empty,
                        string.Empty,
                        true,
                        scope,
                        CyClockDeriveType.autoLegal,
                        0,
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
        /// Disables the clock before wrapping errMsg in a CyErr and setting it as the Feasibility
        /// error.
        /// </summary>
        public CyClockInfoError(string clkID, string name, string netlistName, CyClockScope scope, string errMsg)
            : base(clkID, name, netlistName, CreateDefaults(scope))
        {
            Enabled = false;
            this.SetError(new NorleNo.Common.Base.CyErr(errMsg), CyClkSolutionParts.Feasibility);
        }

        /// <summary>
        /// The copy is disabled again after the base copy, so an editor clone is disabled whatever
        /// the base copied.
        /// </summary>
        private CyClockInfoError(CyClockInfoError src)
            : base(src)
        {
            Enabled = false;
        }

        protected override System.Collections.Generic.IEnumerable<ICyClockInfoProperty> GetDerivedConfigProperties(bool onlyPersistedProperties)
        {
            yield break;
        }

        public override bool CanBeDisabled { get { return true; } }
        /// <summary>
        /// Every reference check returns false, so this clock is never offered or accepted as a
        /// reference.
        /// </summary>
        public override bool IsValidDesignWideReferenceSelection() { return false; }
        public override bool IsValidNewLocalReferenceSelection() { return false; }
        public override bool IsValidExistingLocalReferenceSelection() { return false; }
        protected internal override bool IsLegalDesignWideReference() { return false; }
        protected internal override bool IsLegalLocalReference() { return false; }
        public override bool CanBeDrivenBySourceOnlyClocks { get { return false; } }
        public override bool CanConfigurePlacement { get { return true; } }
        /// <summary>
        /// Tolerance is not used for this clock.
        /// </summary>
        public override bool IsToleranceUsed { get { return false; } }

        /// <summary>
        /// Accuracy update and ResetSolution are empty, so no calculated values change.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(CyP35ClockModel model)
        {
        }

        public override void ResetSolution()
        {
        }

        protected override void PerformSolve_v1(CyP35ClockModel model, System.Collections.Generic.IEnumerable<CyP35ClockInfo> sortedClocks)
        {
        }

        /// <summary>
        /// Forwards to v1, which does nothing, so both solve versions leave the clock unsolved.
        /// </summary>
        protected override void PerformSolve_v2(CyP35ClockModel model, System.Collections.Generic.IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            PerformSolve_v1(model, sortedClocks);
        }

        /// <summary>
        /// Runs no design rule checks.
        /// </summary>
        public override void CheckDRCs(CyP35ClockModel model, CyElabInfo info)
        {
        }

        public override CyClockInfo CloneForEditor()
        {
            var retVal = new CyClockInfoError(this);
            return retVal;
        }
    }
}
