/*
 * Shared base for clocks that pass another clock through unchanged: each mux names one source
 * clock and takes its period from that clock. GetDefaults builds the default settings from the
 * subclass's names and default source, and Configure changes the selected source. PerformSolve
 * copies the source's actual period as a square wave and makes it the desired period as well,
 * while accuracy is taken from the reference clock.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    abstract class CyMxS40ClockInfoMux : CyMxS40ClockInfo
    {
        #region DEFAULTS

        /// <summary>
        /// Built on each call because each subclass supplies its own names and default source; the
        /// remaining values are the same for every mux.
        /// </summary>
        private static CyClockInfoDefaults GetDefaults(string name, string netlistName, string srcGuid, string srcName)
        {
            return new CyClockInfoDefaults(
                name,
                netlistName,
                true,
                CyClockScope.Global,
                CyClockDeriveType.SameAsClockName,
                0,
                100,
                6,
                srcGuid,
                srcName,
                0,
                0,
                false);
        }

        #endregion

        #region Instantiation

        public CyMxS40ClockInfoMux(string guid, string name, string netlistName, string srcGuid, string srcName)
            : base(guid, name, netlistName, 0, 0, GetDefaults(name, netlistName, srcGuid, srcName)) {}

        public CyMxS40ClockInfoMux(string guid, string name, string netlistName, string srcGuid, string srcName,
                                   CyDictionary<string, CyResourceEntry> config)
            : base(guid, config, GetDefaults(name, netlistName, srcGuid, srcName)) {}

        protected CyMxS40ClockInfoMux(CyMxS40ClockInfoMux src)
            : base(src) {}

        #endregion
        #region Single Editor

        public void Configure(string srcID, string srcName)
        {
            SrcClkID = srcID;
            SrcClkName = srcName;
        }

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // Only the source ID and name are compared, so a change to any other setting, such as
            // Enabled, reports no change.
            bool isEqual = SrcClkID == clk.SrcClkID && SrcClkName == clk.SrcClkName;
            return !isEqual;
        }

        #endregion

        #region DRCs

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            // Each check that returns true ends the chain, so the error check runs only when the
            // source exists and is enabled.
            if (DRC_ReferenceExists(model)) return;
            if (DRC_ReferenceEnabled(model)) return;
            DRC_ReferenceHasError(model);
        }

        #endregion

        #region Solution

        protected override void PerformSolve(ICyClockModel model)
        {
            ICyClockInfoQuery referencedClk = model.GetClockInfoQueryByID(SrcClkID);
            // If the model has no clock with SrcClkID, no solution is set here and the existing
            // solution state is left as it is.
            if (referencedClk != null)
            {
                base.SetSolution(SrcClkID, SrcClkName, 0, referencedClk.ActualPeriod, CyClockWaveform.Square);
                // The desired period is set to the period just taken from the source, so no gap
                // between requested and achieved period is reported for the mux.
                DesiredPeriod = ActualPeriod;
            }
        }

        #endregion

        #region Accuracy

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }

        #endregion

        public override void ResetSolution()
        {
            base.ClearSolution(CyClkSolutionParts.ActualFreq | CyClkSolutionParts.Waveform);
        }
    }
}
