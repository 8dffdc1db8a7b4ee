/*
 * Models the backup clock mux, which starts out fed from LFCLK and may select only WCO or LFCLK as
 * its source. Solving, accuracy and editor comparison come from the mux base, and this class adds
 * its own design-rule chain and tooltip. CheckDRCs runs its checks in a fixed order and stops at
 * the first one that returns true, so a missing or illegal source suppresses the later enabled,
 * error and WCO checks.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40ClockInfoBakClk : CyMxS40ClockInfoMux
    {
        #region Constants
        public const string GUID = "9409D4F0-F30E-4F72-8632-37B364B69CCA";
        public const string ID = GUID; // the name the model gives it
        public const string NAME = "Clk_Bak";
        private const string NETLIST_NAME = "BakClk";

        #endregion

        public CyMxS40ClockInfoBakClk()
            : base(GUID, NAME, NETLIST_NAME, CyMxS40ClockInfoLFCLK.GUID, CyMxS40ClockInfoLFCLK.NAME) { }

        public CyMxS40ClockInfoBakClk(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, NAME, NETLIST_NAME, CyMxS40ClockInfoLFCLK.GUID, CyMxS40ClockInfoLFCLK.NAME, config)
        {
            // The base has already loaded stored values from config, and these assignments put the
            // fixed name and netlist name back over whatever was stored.
            m_name.Value = NAME;
            m_netlistName.Value = NETLIST_NAME;
        }

        protected CyMxS40ClockInfoBakClk(CyMxS40ClockInfoBakClk src)
            : base(src) { }

        #region DRCs Check
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            if (DRC_ReferenceExists(model)) return;
            // Select error if a clk other than WCO or LFCLK is selected.
            if (DRC_IsReferenceLegal(model)) return;

            if (DRC_ReferenceEnabled(model)) return;
            if (DRC_ReferenceHasError(model)) return;
            // Reached only when every earlier check returned false; its result is not used because
            // nothing follows it.
            DRC_IsWCOSelectedThruLFClk(model);
        }

        protected bool DRC_IsReferenceLegal(CyHobtoClockModel model)
        {
            if (SrcClkID != CyMxS40ClockInfoWCO.GUID
                && SrcClkID != CyMxS40ClockInfoLFCLK.GUID)
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_ReferenceIllegal);
                // Clears the frequency and waveform parts of the solution, so a clock whose source
                // is rejected shows no leftover result.
                ClearSolution(CyClkSolutionParts.ActualFreq | CyClkSolutionParts.Waveform);
                return true;
            }
            return false;
        }

        private bool DRC_IsWCOSelectedThruLFClk(CyHobtoClockModel model)
        {
            if (SrcClkID == CyMxS40ClockInfoLFCLK.GUID)
            {
                // Check if the WCO is directly connected to the LF clk.
                ICyClockInfoQuery clkLF = model.GetClockInfoQueryByID(CyMxS40ClockInfoLFCLK.GUID);
                if (clkLF.SrcClkID == CyMxS40ClockInfoWCO.GUID)
                {
                    model.AddClockLevelWarning(this, cyp3fit.DWR_Warning_WCONeedsDirectlySelectedForBakClk);
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Single Editor
        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoBakClk(this);
        }

        #region Tooltip
        public override string GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipBakClk;
        }
        #endregion

        #endregion
    }
}
