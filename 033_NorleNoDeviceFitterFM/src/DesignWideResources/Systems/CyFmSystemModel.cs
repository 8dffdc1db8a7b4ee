/*
 * Supplies this device's system settings to the shared system model. It gives defaults for the VCC
 * voltage and debug DPS entries and the two debug DPS choices. It also points debug-related issues
 * at the DPS setting. Whether debugging is on comes from the selected DPS value, and that decides
 * whether SWD-capable pads count as reserved. The VCC setting can also be read back as a number.
 */
using System;
using System.Collections.Generic;

using NorleNo.Device.FitLib.DesignWideResources.Systems;

using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;

using NorleNo.Common.ProjMgmt.Library;

using NorleNo.Device.FitterFM;
using NorleNo.Common.Db;

using NorleNo.Device.FitLib;

namespace NorleNo.Device.FitterFM.DesignWideResources.Systems
{
    internal class CyFmSystemModel : CySystemModel
    {
        /// <summary>
        /// Official name of the VCC setting. It is the voltage config name, a key in
        /// GetDefaultValue, and the entry parsed by GetVCCVoltage.
        /// </summary>
        public const string VoltageConfigurationInfoVCC = "CYDEV_VCC";
       
        public CyFmSystemModel(
            ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        /// <summary>
        /// Only two names have defaults here: VCC gets "3.3" and the debug DPS entry gets the SWD
        /// enum name. Any other name gets an empty string.
        /// </summary>
        protected override string GetDefaultValue(string infoOfficialName, ICyDcDevice device)
        {
            switch (infoOfficialName)
            {
                case VoltageConfigurationInfoVCC:
                    return "3.3";
                case "CYDEV_DEBUGGING_DPS":
                    return CyDebugDPS.DPSSWD.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// The keys are the enum names as strings, matching the value GetDefaultValue returns for
        /// the DPS setting. The values are the localized display texts.
        /// </summary>
        protected override IDictionary<string, string> GetDebugDPSOptions(ICyDcDevice device)
        {
            var retVal = new Dictionary<string, string>();

            retVal.Add(CyDebugDPS.DPSSWD.ToString(), cyfitlib.DPSSWDValue);
            retVal.Add(CyDebugDPS.DPSOff.ToString(), cyfitlib.DPSDisableValue);
            return retVal;
        }

        protected override string GetDebugDPSDesc(ICyDcDevice device)
        {
            return cyfitter_fm.DebugDPSDesc;
        }

        protected override void OnSettingSystemData(string officialName, CyDictionary<string, CyResourceEntry> data)
        {
            // nothing to do
        }

        protected override void AddConfigInfos(ICyDcDevice device)
        {
        }

        protected override void AddVoltageInfos(ICyDcDevice device)
        {
            base.AddVoltageInfos(device);
        }
        
        /// <summary>
        /// Both debug-related reasons lead to the CYDEV_DEBUGGING_DPS setting. Every other reason
        /// gets a location built from an empty name.
        /// </summary>
        public override CyDocLoc CreateDocLoc(CySystemModelDocLocIssue reason)
        {
            switch (reason)
            {
                case CySystemModelDocLocIssue.ViolatesDesignationRequirement:
                case CySystemModelDocLocIssue.DeviceDoesNotHaveDebugPins:
                    return base.CreateDocLoc("CYDEV_DEBUGGING_DPS");
                default:
                    break;
            }

            return base.CreateDocLoc(string.Empty);
        }
        /// <summary>
        /// Returns Ok in every case. debugEnabled is true only when the selected value is DPSSWD,
        /// so a selection of DPSOff gives false.
        /// </summary>
        public override CyErr GetDebugEnabled(out bool debugEnabled, out string settingName)
        {
            string srlName;
            var val = GetDebugSelectValue(out srlName);

            settingName = srlName;
            // Debug is enabled if the set DebugDPS value is DPSSWD
            debugEnabled = val == CyDebugDPS.DPSSWD;
            return CyErr.Ok;
        }

        /// <summary>
        /// A pad counts as reserved only while SWD debugging is on and the pad can serve SWDIO or
        /// SWCLK of fm_debug. sysUse is set to "SWD Debug" whatever the result.
        /// </summary>
        public override bool IsReservedForSystem(CyPad pad, out string sysUse)
        {
            bool debugEnabled;
            string srlName;

            GetDebugEnabled(out debugEnabled, out srlName);
            sysUse = "SWD Debug";
            return debugEnabled && (pad.HasRequiredFunctions("fm_debug", "SWDIO") || pad.HasRequiredFunctions("fm_debug", "SWCLK"));
        }

        public override string GetVoltageConfigName()
        {
            return VoltageConfigurationInfoVCC;
        }

        /// <summary>
        /// Returns NaN when the VCC entry is missing or its value does not parse, so callers must
        /// test with double.IsNaN. For example, the default "3.3" yields 3.3.
        /// </summary>
        internal double GetVCCVoltage()
        {
            double voltage;

            var data = GetSystemData(VoltageConfigurationInfoVCC);
            if (data == null ||
                double.TryParse(data.Value, out voltage) == false)
            {
                return Double.NaN;
            }

            return voltage;
        }
    }
}
