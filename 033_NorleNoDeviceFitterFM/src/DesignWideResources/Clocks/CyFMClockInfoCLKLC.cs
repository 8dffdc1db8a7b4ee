/*
 * Describes the CLKLC clock as a fixed on-chip clock. It starts enabled with a desired 100 MHz and
 * solves to a constant 100 MHz period whatever is configured. It carries no settings of its own to
 * compare, so DidDWREditorChange always reports false. Both accuracy figures are 50, and
 * CloneForEditor builds a copy through the private copy constructor.
 */
#region Using Directives


using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;

using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyFMClockInfoCLKLC : CyFmClockInfo
    {
        #region Constants

        public const string GUID = "63D5AA6B-B4BA-4DAC-9FDC-41333EAE1668";

        #endregion

        #region Constants

        internal const string NAME = "CLKLC";

        /// <summary>
        /// Passed to the base as both the plus and the minus accuracy percent.
        /// </summary>
        private const double ACCURACY = 50;

        #endregion

        #region Types

        #endregion

        #region Fields

        #endregion

        #region Constructors

        private static CyClockInfoDefaults CreateDefaults()
        {
            // With a divider of 0 and empty source and phase-align ids, no other clock is named as
            // this one's source.
            return new CyClockInfoDefaults(
                    NAME,
                    NAME,                           // Name
                    true,                           // Enabled
                    CyClockScope.Unknown,           // Scope
                    CyClockDeriveType.OnChip,       // DeriveType
                    0,                              // Divider
                    100,                            // DesiredFreq
                    3,                              // DesiredUnits (matches freq unit DB '3' => MHz)         
                    string.Empty,                   // SrcClkID
                    string.Empty,                   // PhaseAlignSrcClkID
                    0.0,                            // PhaseStart
                    0.0,                            // DutyCycle
                    false);                         // StartOnReset
        }

        public CyFMClockInfoCLKLC() :
            base(GUID, NAME, ACCURACY, ACCURACY, CreateDefaults())
        {}

        public CyFMClockInfoCLKLC(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, NAME, ACCURACY, ACCURACY, config, CreateDefaults())
        {}

        private CyFMClockInfoCLKLC(CyFMClockInfoCLKLC src)
            : base(src)
        {}

        #endregion

        #region Methods

        protected override void CheckDRCs(CyFmClockModel model, CyElabInfo info)
        {
            DRC_Enabled(model);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // Ignores DesiredPeriod, unlike the base PerformSolve, so the solution is always the
            // period of 100 MHz.
            CyFrequency freq = new CyFrequency(100, CyFrequency.CyFreqUnits.MHZ);

            SetSolution(string.Empty, string.Empty, 0, freq.ToPeriodfs(), CyClockWaveform.Invalid);
        }

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // Compares nothing, so an edited copy of this clock never counts as changed.
            return false;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyFMClockInfoCLKLC(this);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Overrides the base default of -1; ScmCtlBitOffset keeps that default here.
        /// </summary>
        internal override int ScmCtlRcs { get { return 4; } }

        #endregion
    }
}
