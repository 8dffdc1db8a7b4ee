/*
 * Models HCLK, a clock that divides the clock named by CyFMClockInfoCLKMaster's GUID and NAME, its
 * default source. Solving multiplies the source period by Divider, which Configure sets and which
 * is meant to come from a fixed list of hardware-supported values. After the source check,
 * CheckDRCs also tests the solved clock against the range the model returns for NAME.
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
    internal class CyFMClockInfoCLKBase : CyFmClockInfo
    {
        #region Conforming implementation

        // Hardware constraint
        internal static readonly uint[] DIVIDERS = new uint[] { 1, 2, 3, 4, 6, 8, 16 };

        internal const string NAME = "HCLK";
        public const string GUID = "0208EEB9-AA27-4869-8125-B6747B18C2D3";

        private static CyClockInfoDefaults CreateDefaults()
        {
            // Default clock parameters
            return new CyClockInfoDefaults(NAME, NAME, true, 
                CyClockScope.Source, CyClockDeriveType.ClockInfo, 1, HCLK_MINFREQ, 
                6,
                CyFMClockInfoCLKMaster.GUID, CyFMClockInfoCLKMaster.NAME,
                0, 0, false);
        }

        public CyFMClockInfoCLKBase()
            : base(GUID, NAME, 0, 0, CreateDefaults())
        {
        }

        public CyFMClockInfoCLKBase(CyDictionary<string, CyResourceEntry> config)
          : base(GUID, NAME, 0, 0, config, CreateDefaults())
        {
        }

        private CyFMClockInfoCLKBase(CyFMClockInfoCLKBase src)
            : base(src)
        {
        }

        /// <summary>
        /// A source period of 10 with Divider 3 gives a solution period of 30, a third of the
        /// source frequency. Divider is also recorded in the solution.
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

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // Only Divider is compared, because it is the sole value Configure changes on this
            // clock.
            return Divider != clk.Divider;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyFMClockInfoCLKBase(this);
        }

        #endregion

        internal void Configure(uint divider)
        {
            Divider = divider;
        }

        /// <summary>
        /// The checks run in order. A true result from DRC_ValidSource ends CheckDRCs, so the range
        /// check runs only when the source check returned false.
        /// </summary>
        protected override void CheckDRCs(CyFmClockModel model, CyElabInfo info)
        {
            if (DRC_ValidSource(model))
            {
                return;
            }

            // The range is fetched from the model by clock name, so NAME must match the key the
            // model uses for this clock.
            if (DRC_InRange(model, model.GetClockRange(NAME)))
            {
                return;
            }
        }

        internal override uint[] Dividers
        {
            get { return DIVIDERS; }
        }

        internal override string DividerValueMacro
        {
            get { return "BSC_PSR_Val"; }
        }

        private const double ACCURACY = 0;           // ppm (0.0%)
        private const double HCLK_MINFREQ = 0;       // Hz
        private const double HCLK_MAXFREQ = 40.8E6;  // Hz
    }
}
