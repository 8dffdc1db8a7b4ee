/*
 * Models SWDOGCLK, a clock that divides the clock named by CyFMClockInfoCLKAPB0's GUID and NAME,
 * its default source. PerformSolve multiplies that source's period by Divider, and Configure sets
 * the divider. CheckDRCs validates only the source. The editor copy from CloneForEditor is
 * compared back through Divider alone.
 */
namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    #region

    using NorleNo.Common.Base;
    using NorleNo.Common.Db;
    using NorleNo.Common.Db.GarreTec;
    using NorleNo.Common.Db.DeviceDb;
    using NorleNo.Common.Db.DeviceDb.Catalog;
    using NorleNo.Device.FitLib.DesignWideResources;
    using NorleNo.Device.FitLib.DesignWideResources.Clocks;

    #endregion

    internal class CyFMClockInfoCLKSWDOGCLK : CyFmClockInfo
    {
        #region Conforming implementation

        /// <summary>
        /// Allowed divider values for this clock, exposed through the Dividers override. Configure
        /// assigns its argument directly and does not look at this list.
        /// </summary>
        internal static readonly uint[] DIVIDERS = new uint[] { 1, 2, 4, 8 };

        internal const string NAME = "SWDOGCLK";
        public const string GUID = "CC242A08-C8B3-48A8-BB0E-928F07FDD445";

        private static CyClockInfoDefaults CreateDefaults()
        {
            // Default clock parameters
            return new CyClockInfoDefaults(NAME, NAME, true, 
                CyClockScope.Source, CyClockDeriveType.ClockInfo,
                1,
                0.0, 6,
                CyFMClockInfoCLKAPB0.GUID, CyFMClockInfoCLKAPB0.NAME
                , 0, 0, false);
        }

        public CyFMClockInfoCLKSWDOGCLK()
            : base(GUID, NAME, 0, 0, CreateDefaults())
        {
        }

        public CyFMClockInfoCLKSWDOGCLK(CyDictionary<string, CyResourceEntry> config)
          : base(GUID, NAME, 0, 0, config, CreateDefaults())
        {
        }

        private CyFMClockInfoCLKSWDOGCLK(CyFMClockInfoCLKSWDOGCLK src)
            : base(src)
        {
        }

        /// <summary>
        /// A source period of 20 with Divider 8 gives 160, an eighth of the source frequency.
        /// Divider is also recorded in the solution.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
        {
            // Retrieve data for solver
            ICyClockInfoQuery src = model.GetClockInfoQueryByID(SrcClkID);

            // Solve
            SetSolution(SrcClkID, SrcClkName, Divider, src.ActualPeriod * Divider, 
                CyClockWaveform.WaveInfoSquare);
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            SetAccuracyBasedOnRefClk(this, model);
        }

        /// <summary>
        /// Only Divider is compared, the one value Configure sets, so a change of source alone is
        /// not reported as an edit.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            return Divider != clk.Divider;
        }

        /// <summary>
        /// Creates a separate copy through the private constructor, for the editor to change.
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            return new CyFMClockInfoCLKSWDOGCLK(this);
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
            get { return "SWC_PSR_Val"; }
        }

        private const double ACCURACY = 0;           // ppm (0.0%)
    }
}
