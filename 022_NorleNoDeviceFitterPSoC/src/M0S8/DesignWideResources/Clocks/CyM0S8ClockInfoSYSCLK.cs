// Written from its callers (the PSoC 4 clock model, its SYSCLK control and automation, the clock block cell): the
// system clock.
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    /// <summary>
    /// The system (CPU) clock: HFCLK divided by a power of two from 1 to 128 (the clock block's SYSCLK_DIV holds
    /// its log2). It may not run faster than the device.
    /// </summary>
    internal class CyM0S8ClockInfoSYSCLK : CyHobtoClockInfo
    {
        public const string GUID = "5A84F528-323D-4eda-8141-58D504D70A4B";
        internal const string NAME = "SysClk";

        private static readonly uint[] DIVIDERS = { 1, 2, 4, 8, 16, 32, 64, 128 };

        private readonly bool m_hasRoutedOutputClocks;
        private readonly bool m_isSRSSLite;

        private static readonly CyClockInfoDefaults DEFAULTS = new CyClockInfoDefaults(NAME, NAME, true,
            CyClockScope.INTERNAL, CyClockDeriveType.DIVIDED, 1, 0, 0,
            CyM0S8ClockInfoHFCLK.GUID, CyM0S8ClockInfoHFCLK.NAME, 0, 0, false);

        public CyM0S8ClockInfoSYSCLK(bool hasRoutedOutputClocks, bool isSRSSLite)
            : base(GUID, NAME, NAME, 0, 0, DEFAULTS)
        {
            m_hasRoutedOutputClocks = hasRoutedOutputClocks;
            m_isSRSSLite = isSRSSLite;
        }

        public CyM0S8ClockInfoSYSCLK(CyDictionary<string, CyResourceEntry> config, bool hasRoutedOutputClocks, bool isSRSSLite)
            : base(GUID, config, DEFAULTS)
        {
            m_hasRoutedOutputClocks = hasRoutedOutputClocks;
            m_isSRSSLite = isSRSSLite;
            // The source is fixed: a stored one does not move it.
            SrcClkID = CyM0S8ClockInfoHFCLK.GUID;
            SrcClkName = CyM0S8ClockInfoHFCLK.NAME;
        }

        private CyM0S8ClockInfoSYSCLK(CyM0S8ClockInfoSYSCLK src)
            : base(src)
        {
            m_hasRoutedOutputClocks = src.m_hasRoutedOutputClocks;
            m_isSRSSLite = src.m_isSRSSLite;
        }

        /// <summary>The dividers SYSCLK may take.</summary>
        public IEnumerable<uint> LegalDividers
        {
            get { return DIVIDERS; }
        }

        public bool IsSRSSLite
        {
            get { return m_isSRSSLite; }
        }

        public override bool IsValidExistingLocalClkSrc
        {
            get { return m_hasRoutedOutputClocks; }
        }

        public override bool IsValidPhaseAlignClkSrc
        {
            get { return true; }
        }

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            if (DRC_ReferenceExists(model)) return;
            if (DRC_ReferenceEnabled(model)) return;
            if (DRC_ReferenceHasError(model)) return;
            if (DRC_LegalClkDivider(model, LegalDividers)) return;
            DRC_NotFasterThanDevice(model);
        }

        #region Solving

        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.Clk);
        }

        /// <summary>HFCLK's period times the divider; with HFCLK missing the solution stays as it was.</summary>
        protected override void PerformSolve(ICyClockModel model)
        {
            ICyClockInfoQuery hfClk = model.GetClockInfoQueryByID(SrcClkID);
            if (hfClk != null)
            {
                SetSolution(SrcClkID, SrcClkName, Divider, hfClk.ActualPeriod * Divider, CyClockWaveform.SquareWave);
                DesiredPeriod = ActualPeriod;
            }
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }

        #endregion

        #region Configuration

        public void Configure(uint divider)
        {
            Divider = divider;
        }

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            return Divider != clk.Divider;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoSYSCLK(this);
        }

        #endregion
    }
}
