using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;


namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyM0S8ClockInfoTimer_Sel : CyM0S8ClockInfoMux
    {
        internal const string NAME = "Timer_Sel";
        public const string GUID = "6FEFBF8B-CD68-4A03-9B3B-AF12F4DEFE3F";

        private static CyClockInfoDefaults DEFAULTS = new CyClockInfoDefaults(NAME, NAME, true, CyClockScope.INTERNAL, CyClockDeriveType.DIVIDED,
                                                            0, 0.0F, 0, "D231CDB6-1E83-48bf-9FBA-0584D07512BE", CyM0S8ClockInfoILO.NAME, 0, 0, false);

        public CyM0S8ClockInfoTimer_Sel() :
            base(GUID, NAME, InitLegalClkSrcs(), DEFAULTS)
        {

        }

        public CyM0S8ClockInfoTimer_Sel(CyDictionary<string, CyResourceEntry> config) :
            base(GUID, NAME, config, InitLegalClkSrcs(), DEFAULTS)
        {
        }

        private CyM0S8ClockInfoTimer_Sel(CyM0S8ClockInfoTimer_Sel src) :
            base(src)
        {
        }

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            //this is just a mux - only check the drcs if one of the legal source clocks is enabled
            if (model.GetClockInfoQueryByID("D231CDB6-1E83-48bf-9FBA-0584D07512BE").Enabled ||
                model.GetClockInfoQueryByID("238B4C77-851C-44d4-8040-C396F09E3440").Enabled)
            {
                base.CheckDRCs(model, info);
            }
        }

        private static CyVector<string> InitLegalClkSrcs()
        {
            CyVector<string> legals = new CyVector<string>();
            legals.Add("D231CDB6-1E83-48bf-9FBA-0584D07512BE");
            legals.Add("238B4C77-851C-44d4-8040-C396F09E3440");
            return legals;
        }


        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoTimer_Sel(this);
        }
    }
}
