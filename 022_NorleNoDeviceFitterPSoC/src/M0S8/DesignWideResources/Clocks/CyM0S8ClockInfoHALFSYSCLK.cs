// Written from its callers (the PSoC 4 clock model, its HALFSYSCLK control, the mapper and the clock block cell): the
// half system clock.
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    /// <summary>
    /// SYSCLK divided by one or two (the clock block's field holds the divider less one). On parts where it is
    /// only a buffer of SYSCLK it does not divide.
    /// </summary>
    internal class CyM0S8ClockInfoHALFSYSCLK : CyHobtoClockInfo
    {
        public const string GUID = "F0E37851-1284-42a2-B1DB-9D4E0792717A";
        internal const string NAME = "HalfSysClk";

        private readonly bool m_isBuffer;

        private static readonly CyClockInfoDefaults DEFAULTS = new CyClockInfoDefaults(NAME, NAME, true,
            CyClockScope.INTERNAL, CyClockDeriveType.DIVIDED, 1, 0, 0,
            CyM0S8ClockInfoSYSCLK.GUID, CyM0S8ClockInfoSYSCLK.NAME, 0, 0, false);

        public CyM0S8ClockInfoHALFSYSCLK(bool isBuffer)
            : base(GUID, NAME, NAME, 0, 0, DEFAULTS)
        {
            m_isBuffer = isBuffer;
        }

        public CyM0S8ClockInfoHALFSYSCLK(bool isBuffer, CyDictionary<string, CyResourceEntry> config)
            : base(GUID, config, DEFAULTS)
        {
            m_isBuffer = isBuffer;
            SrcClkID = CyM0S8ClockInfoSYSCLK.GUID;
            SrcClkName = CyM0S8ClockInfoSYSCLK.NAME;
            if (m_isBuffer)
            {
                Divider = 1;
            }
        }

        private CyM0S8ClockInfoHALFSYSCLK(CyM0S8ClockInfoHALFSYSCLK src)
            : base(src)
        {
            m_isBuffer = src.m_isBuffer;
        }

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            if (DRC_ReferenceExists(model)) return;
            if (DRC_ReferenceEnabled(model)) return;
            if (DRC_ReferenceHasError(model)) return;
            DRC_LegalClkDivider(model, 1, m_isBuffer ? 1u : 2u);
        }

        #region Solving

        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.Clk);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            ICyClockInfoQuery sysClk = model.GetClockInfoQueryByID(SrcClkID);
            if (sysClk != null)
            {
                SetSolution(SrcClkID, SrcClkName, Divider, sysClk.ActualPeriod * Divider, CyClockWaveform.SquareWave);
                DesiredPeriod = ActualPeriod;
            }
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }

        #endregion

        #region Configuration

        /// <summary>Divides SYSCLK by two when asked and the clock is no mere buffer, else by one.</summary>
        public void Configure(bool dividerSYSCLKBy2)
        {
            Divider = (dividerSYSCLKBy2 && !m_isBuffer) ? 2u : 1u;
        }

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            return Divider != clk.Divider;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoHALFSYSCLK(this);
        }

        #endregion
    }
}
