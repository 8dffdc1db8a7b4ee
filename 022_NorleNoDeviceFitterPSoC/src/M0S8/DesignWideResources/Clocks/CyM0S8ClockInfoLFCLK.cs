// Written from its callers (the PSoC 4 clock model, its LFCLK control and automation, the watchdog timers, the clock
// block cell and the bitstream): the low-frequency clock.
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    /// <summary>
    /// The low-frequency clock the watchdog timers count: a select of the ILO, the WCO or (BLE parts) the RC
    /// oscillator, passed through undivided. It is on while one of its sources is; the model keeps that so.
    /// </summary>
    internal class CyM0S8ClockInfoLFCLK : CyM0S8ClockInfoMux
    {
        public const string GUID = "9A908CA6-5BB3-4db0-B098-959E5D90882B";
        internal const string NAME = "LFClk";

        private readonly bool m_hasRoutedOutputClocks;

        /// <summary>On a part whose ECO is inside the BLE block the WCO drives LFCLK by default, else the ILO.</summary>
        private static CyClockInfoDefaults CreateDefaults(bool isEcoInternalToBleBlock)
        {
            return new CyClockInfoDefaults(NAME, NAME, true, CyClockScope.INTERNAL, CyClockDeriveType.FROM, 0, 0, 0,
                isEcoInternalToBleBlock ? CyM0S8ClockInfoWCO.GUID : CyM0S8ClockInfoILO.GUID,
                isEcoInternalToBleBlock ? CyM0S8ClockInfoWCO.NAME : CyM0S8ClockInfoILO.NAME,
                0, 0, false);
        }

        private static CyVector<string> InitLegalClkSrcs()
        {
            CyVector<string> legals = new CyVector<string>();
            legals.Add(CyM0S8ClockInfoILO.GUID);
            legals.Add(CyM0S8ClockInfoWCO.GUID);
            legals.Add(CyM0S8ClockInfoRCOSC.GUID);
            return legals;
        }

        public CyM0S8ClockInfoLFCLK(bool isEcoInternalToBleBlock, bool hasRoutedOutputClocks)
            : base(GUID, NAME, InitLegalClkSrcs(), CreateDefaults(isEcoInternalToBleBlock))
        {
            m_hasRoutedOutputClocks = hasRoutedOutputClocks;
        }

        public CyM0S8ClockInfoLFCLK(bool isEcoInternalToBleBlock, CyDictionary<string, CyResourceEntry> config,
            bool hasRoutedOutputClocks)
            : base(GUID, NAME, config, InitLegalClkSrcs(), CreateDefaults(isEcoInternalToBleBlock))
        {
            m_hasRoutedOutputClocks = hasRoutedOutputClocks;
        }

        private CyM0S8ClockInfoLFCLK(CyM0S8ClockInfoLFCLK src)
            : base(src)
        {
            m_hasRoutedOutputClocks = src.m_hasRoutedOutputClocks;
        }

        /// <summary>A local clock may run from LFCLK where the part routes its system clocks out.</summary>
        public override bool IsValidExistingLocalClkSrc
        {
            get { return m_hasRoutedOutputClocks; }
        }

        /// <summary>With no source on, LFCLK is off and nothing is checked.</summary>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            if (Enabled)
            {
                base.CheckDRCs(model, info);
            }
        }

        public void Configure(string srcID, string srcName, bool enabled)
        {
            Configure(srcID, srcName);
            Enabled = enabled;
        }

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            return base.DidDWREditorChange(clk) || Enabled != clk.Enabled;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoLFCLK(this);
        }
    }
}
