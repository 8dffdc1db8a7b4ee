/*
 * Models PCLK0, a clock made by dividing the clock named by CyFMClockInfoCLKBase's GUID and NAME,
 * which CreateDefaults sets as its default source. PerformSolve multiplies that source's actual
 * period by Divider, and Configure sets the divider. DidDWREditorChange and CloneForEditor let an
 * editor copy be made and then compared back against the live instance. CheckDRCs runs only the
 * source-validity check.
 */
#region

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyFMClockInfoCLKAPB0 : CyFmClockInfo
    {
        #region Conforming implementation

        /// <summary>
        /// Allowed divider values for this clock, returned through the Dividers override.
        /// </summary>
        internal static readonly uint[] DIVIDERS = new uint[] { 1, 2, 4, 8 };

        internal const string NAME = "PCLK0";
        public const string GUID = "601747CC-D77E-46E3-BF88-5F4E79456602";

        private static CyClockInfoDefaults CreateDefaults()
        {
            return new CyClockInfoDefaults(NAME, NAME, true, 
                CyClockScope.Source, 
                CyClockDeriveType.ClockInfo, 1, 0.0,
                6,
                CyFMClockInfoCLKBase.GUID, CyFMClockInfoCLKBase.NAME
                , 0, 0, false);
        }

        public CyFMClockInfoCLKAPB0()
            : base(GUID, NAME, 0, 0, CreateDefaults())
        {
        }

        public CyFMClockInfoCLKAPB0(CyDictionary<string, CyResourceEntry> config)
          : base(GUID, NAME, 0, 0, config, CreateDefaults())
        {
        }

        private CyFMClockInfoCLKAPB0(CyFMClockInfoCLKAPB0 src)
            : base(src)
        {
        }

        /// <summary>
        /// The period grows with the divider. A source period of 25 with Divider 4 gives 100, a
        /// quarter of the source frequency, and Divider is also recorded in the solution.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
        {
            // Retrieve data for solver
            ICyClockInfoQuery src = model.GetClockInfoQueryByID(SrcClkID);

            // Solve
            SetSolution(SrcClkID, SrcClkName, Divider, 
                src.ActualPeriod * Divider, CyClockWaveform.WaveInfoSquare);
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            SetAccuracyBasedOnRefClk(this, model);
        }

        /// <summary>
        /// Only Divider is compared, because it is the one value Configure can set on this clock.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            return Divider != clk.Divider;
        }

        /// <summary>
        /// Goes through the private copy constructor, which passes the instance to base(src), so
        /// the editor works on a separate object.
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            return new CyFMClockInfoCLKAPB0(this);
        }

        #endregion

        internal void Configure(uint divider)
        {
            Divider = divider;
        }

        protected override void CheckDRCs(CyFmClockModel model, CyElabInfo info)
        {
            DRC_ValidSource(model);
        }

        internal override uint[] Dividers
        {
            get { return DIVIDERS; }
        }

        internal override string DividerValueMacro
        {
            get { return "APBC0_PSR_Val"; }
        }

        private const double ACCURACY = 0;      // ppm (0.0%)
    }
}
