/*
 * Models the Master clock, which passes its selected source through without dividing it. The
 * solution period is converted from the source's actual frequency by ToPeriodfs, with a divider of
 * 0. The source is the only editable setting here. Configure sets SrcClkID and SrcClkName, and
 * DidDWREditorChange compares exactly those two.
 */
#region

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyFMClockInfoCLKMaster : CyFmClockInfo
    {
        #region Conforming implementation

        internal const string NAME = "Master";
        public const string GUID = "4777399F-0D21-4383-AE66-117DD4E153A8";

        private static CyClockInfoDefaults CreateDefaults()
        {
            // The default source is given as a literal GUID and name rather than another class's
            // constants. This clock has no divider list.
            return new CyClockInfoDefaults(NAME, NAME, true, CyClockScope.Source, CyClockDeriveType.ClockInfo, 0,
                       0.0, 6,
                       "28131A44-9F90-4B83-BD39-C2341EE94301", "CLKHC",
                       0, 0, false);
        }

        public CyFMClockInfoCLKMaster()
            : base(GUID, NAME, 0, 0, CreateDefaults())
        {
        }

        public CyFMClockInfoCLKMaster(CyDictionary<string, CyResourceEntry> config)
          : base(GUID, NAME, 0, 0, config, CreateDefaults())
        {
        }

        private CyFMClockInfoCLKMaster(CyFMClockInfoCLKMaster src)
            : base(src)
        {
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // Divider 0 is passed because no division takes place. The period comes straight from
            // the source's actual frequency, not from a stored divider.
            SetSolution(SrcClkID, SrcClkName, 0,
                        model.GetClockActualFreq(SrcClkID).ToPeriodfs(),
                        CyClockWaveform.WaveInfoSquare);
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            SetAccuracyBasedOnRefClk(this, model);
        }

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // Both the ID and the name are compared, so a change to either one counts as an edit.
            return SrcClkID != clk.SrcClkID || SrcClkName != clk.SrcClkName;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyFMClockInfoCLKMaster(this);
        }

        #endregion

        internal void Configure(string srcId, string srcName)
        {
            SrcClkID = srcId;
            SrcClkName = srcName;
        }

        /// <summary>
        /// Only the source is checked here; there is no range check as HCLK has.
        /// </summary>
        protected override void CheckDRCs(CyFmClockModel model, CyElabInfo info)
        {
            DRC_ValidSource(model);
        }

        private const double ACCURACY = 0; // ppm (0.0%)
    }
}
