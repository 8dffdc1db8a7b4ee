/*
 * Models the LF clock mux, whose default source is the clock named ILO. Design-rule checks run
 * only while the clock is enabled, in this order: the source exists, the source is legal, the
 * source is enabled, the source has an error; the first check that returns true ends the chain. A
 * legal source is one of four IDs: the default source, one further fixed ID, WCO or AltLF. Any
 * other selection adds an error and clears the frequency and waveform solution.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40ClockInfoLFCLK : CyMxS40ClockInfoMux
    {
        #region Constants

        public const string GUID = "1BBDCBF8-BEDC-475F-91D6-B7000D3ACFC0";
        public const string ID = GUID; // the name the model gives it
        public const string NAME = "Clk_LF";
        private const string NETLIST_NAME = "LFClk";
        public const uint MIN_DIV = 1;

        private const string SRC_GUID = "86410BAB-C607-4C16-A245-8987C7D5B200";
        private const string SRC_NAME = "ILO";

        #endregion

        public CyMxS40ClockInfoLFCLK()
            : base(GUID, NAME, NETLIST_NAME, SRC_GUID, SRC_NAME) { }

        public CyMxS40ClockInfoLFCLK(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, NAME, NETLIST_NAME, SRC_GUID, SRC_NAME, config)
        {
            // Replaces any stored name and netlist name with the fixed constants after the base
            // has read config.
            m_name.Value = NAME;
            m_netlistName.Value = NETLIST_NAME;
        }

        protected CyMxS40ClockInfoLFCLK(CyMxS40ClockInfoLFCLK src)
            : base(src) { }

        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoLFCLK(this);
        }

        #region DRCs
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            // A disabled LF clock gets no design-rule messages at all, even when its source is
            // illegal.
            if (Enabled)
            {
                if (DRC_ReferenceExists(model)) return;
                if (DRC_IsReferenceLegal(model)) return;
                
                if (DRC_ReferenceEnabled(model)) return;
                DRC_ReferenceHasError(model);
            }
        }

        protected bool DRC_IsReferenceLegal(CyHobtoClockModel model)
        {
            // True only when SrcClkID matches none of the four allowed IDs; the match is exact
            // string equality, so an ID that differs only in letter case counts as illegal.
            if (SrcClkID != SRC_GUID
                && SrcClkID != "5B1637F6-006C-4FD5-94A0-99A2269F6E18"
                && SrcClkID != CyMxS40ClockInfoWCO.GUID
                && SrcClkID != CyMxS40ClockInfoAltLF.GUID)
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_ReferenceIllegal);
                ClearSolution(CyClkSolutionParts.ActualFreq | CyClkSolutionParts.Waveform);
                return true;
            }
            return false;
        }

        #endregion

        
        #region Tooltip
        public override string GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipLFClk;
        }
        #endregion
    }
}
