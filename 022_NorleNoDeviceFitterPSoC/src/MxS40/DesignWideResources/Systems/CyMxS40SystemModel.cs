/*
 * Defines the design-wide system options for this device family: power mode, PMIC, backup supply
 * and the analog reference. It registers each option with a default, turns the chosen values into
 * header defines, and answers questions about pin reservation and reference voltage.
 * AddVoltageInfos builds the option entries from GetDefaultValue and the option dictionaries, then
 * calls UpdatePowerModeValidity. GetHeaders, the reservation checks and the voltage queries read
 * the stored choices back by the same info keys. Enum member names double as stored option keys,
 * so renaming a member changes saved values and generated defines. The chip-protection members
 * return fixed empty or permissive results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Systems;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Systems
{
    #region enums

#pragma warning disable 1591
    internal partial class CyMxS40SystemModel
    {
        /// <summary>
        /// The member names are the option keys used by GetPowerModeOptions and GetDefaultValue,
        /// and IsUltraLowPower groups the two 0.9V members apart from the two 1.1V members.
        /// </summary>
        internal enum CyPowerMode
        {
            SIMO_BUCK_0_9V,
            SIMO_BUCK_1_1V,
            LDO_LINEAR_REG_1_1V,
            LDO_LINEAR_REG_0_9V,
        }

        internal enum CyPmicMode
        {
            DISABLED,
            ENABLED,
        }

        internal enum CyVBACSupply
        {
            VDDD,
            DEDICATED,
        }

        /// <summary>
        /// GetHeaders adds the member name to a prefix, so LOCAL_1_2V becomes
        /// CY_SYSANALOG_VREF_SOURCE_LOCAL_1_2V.
        /// </summary>
        internal enum CyArefSource
        {
            SRSS,
            LOCAL_1_2V,
            EXTERNAL,
        }

        /// <summary>
        /// Declaration order fixes the numbers GetHeaders writes out: LOW is 0 and HIGH is 1, so
        /// reordering these members changes the generated defines.
        /// </summary>
        internal enum CyArefCurrent
        {
            LOW,
            HIGH,
        }
    }
#pragma warning restore 1591

    #endregion

    internal partial class CyMxS40SystemModel : CyHobtoSystemModel
    {
        /// <summary>
        /// These info names are the keys for both AddDataInfo and the GetDefaultValue switch, so
        /// each must stay the same in both places.
        /// </summary>
        public const string PowerModeInfo = "CYDEV_POWER_MODE";
        public const string PowerPmicInfo = "CYDEV_PMIC_MODE";

        internal const string DEFINE_CORE_VOLTAGE_VALUE = "CYDEV_CORE_VOLTAGE";
        internal const string DEFINE_ENABLE_SIMO_VALUE = "CYDEV_ENABLE_SIMO_BUCK";
        internal const string DEFINE_PMIC_ENABLED_VALUE = "CYDEV_PMIC_ENABLED";

        public const string PowerVBACInfo = "CYDEV_VBAC_SUPPLY";

        /// <summary>
        /// SystemArefSourceInfo is also used as the name of the source define in GetHeaders.
        /// </summary>
        public const string SystemArefSourceInfo = "CYDEV_SYSTEM_AREF_SOURCE";
        public const string SystemArefDeepSleepInfo = "CYDEV_SYSTEM_AREF_DEEPSLEEP";
        public const string SystemArefReferenceCurrentInfo = "CYDEV_SYSTEM_AREF_CURRENT";

        /// <summary>
        /// These are reference voltages in volts. GetVoltageConfigurationSystemReference returns
        /// them, and GetARefOptions uses them in its labels.
        /// </summary>
        private const double AREF_VOLTAGE_SYSTEM = 0.8;
        private const double AREF_VOLTAGE_LOCAL = 1.2;

        protected internal CyMxS40SystemModel(ICyResourceModelMgr dwrMgr, NorleNo.Framework.NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        #region Instance Member Overrides

        #region Instance Protect Member Overrides

        // No specific implementation
        protected override bool ChipProtectionAllowsDebug(out string settingName)
        {
            // With no protection model, debug is always allowed and no setting name is reported.
            settingName = string.Empty;
            return true;
        }

        protected override string ChipProtectSettingName
        {
            get { return string.Empty; }
        }

        protected override Type GetProtectionType()
        {
            return null;
        }

        protected override void AddChipProtectInfos(ICyDcDevice device)
        {
        }

        protected override Dictionary<string, string> GetProtectionOptions()
        {
            return new Dictionary<string, string>();
        }

        #endregion

        // This method can either be done here or in the placement.  Placement allows us to display
        // an error even if the fitter is not run after setting this value. Where to do the
        // work depends on when it needs to be checked and how we set the value.
        public override CyErr GetIsDesignLocked(out bool locked)
        {
            // The design is never reported as locked, and the call always succeeds.
            locked = false;
            return CyErr.Ok;
        }

        protected override bool IsSupplyPad(CyPad pad)
        {
            // VBACKUP counts as a supply pad on top of whatever the base class already treats as
            // one.
            return base.IsSupplyPad(pad) || pad.Name == "VBACKUP";
        }

        // Return a list of all of the headers and defines that are needed to generated the
        // project headers.  This is a list in case there are things that are not in the system model
        // object (e.g. has nothing to do with the system wide resources) that need to be added to the
        // header file.
        public override IList<KeyValuePair<string, string>> GetHeaders()
        {
            // The base class headers come first in the list, and this method appends the power and
            // reference defines after them.
            IList<KeyValuePair<string, string>> retIList = base.GetHeaders();

            string blank;

            // The out message from GetSelectedEnumValue is not used anywhere in this method.
            CyPowerMode cyPowerMode = GetSelectedEnumValue<CyPowerMode>(PowerModeInfo, out blank);

            string voltageDefine;

            // SIMO_BUCK_0_9V maps to the buck 0.9V define, and so on for the next two branches.
            // LDO_LINEAR_REG_1_1V, and any value no branch names, falls through to
            // CY_SYSPM_LDO_VOLTAGE_1_1V.
            if (cyPowerMode == CyPowerMode.SIMO_BUCK_0_9V)
            {
                voltageDefine = "CY_SYSPM_SIMO_BUCK_OUT1_VOLTAGE_0_9V";
            }
            else if (CyPowerMode.SIMO_BUCK_1_1V == cyPowerMode)
            {
                voltageDefine = "CY_SYSPM_SIMO_BUCK_OUT1_VOLTAGE_1_1V";
            }
            else if (CyPowerMode.LDO_LINEAR_REG_0_9V == cyPowerMode)
            {
                voltageDefine = "CY_SYSPM_LDO_VOLTAGE_0_9V";
            }
            else
            {
                voltageDefine = "CY_SYSPM_LDO_VOLTAGE_1_1V";
            }

            retIList.Add(new KeyValuePair<String, String>(DEFINE_CORE_VOLTAGE_VALUE, voltageDefine));

            // This is "true" only for the two SIMO buck modes; both LDO modes give "false".
            string enableSimo = (cyPowerMode == CyPowerMode.SIMO_BUCK_0_9V ||
                                 cyPowerMode == CyPowerMode.SIMO_BUCK_1_1V)
                                    ? "true"
                                    : "false";
            retIList.Add(new KeyValuePair<String, String>(DEFINE_ENABLE_SIMO_VALUE, enableSimo));

            CyPmicMode pmicMode = GetSelectedEnumValue<CyPmicMode>(PowerPmicInfo, out blank);
            // This is "1" only when the PMIC is ENABLED; DISABLED or any other value gives "0".
            string pmicEnabled = CyPmicMode.ENABLED != pmicMode ? "0" : "1";
            retIList.Add(new KeyValuePair<String, String>(DEFINE_PMIC_ENABLED_VALUE, pmicEnabled));

            // Add current defines
            foreach (CyArefCurrent cur in Enum.GetValues(typeof(CyArefCurrent)))
            {
                // Emits one define per current level, giving CYDEV_SYSTEM_AREF_CURRENT_LOW = "0"
                // and CYDEV_SYSTEM_AREF_CURRENT_HIGH = "1".
                retIList.Add(new KeyValuePair<String, String>("CYDEV_SYSTEM_AREF_CURRENT_" + cur.ToString(), ((int)cur).ToString()));
            }

            var source = GetSelectedEnumValue<CyArefSource>(SystemArefSourceInfo, out blank);
            // For example, an SRSS choice writes CYDEV_SYSTEM_AREF_SOURCE =
            // CY_SYSANALOG_VREF_SOURCE_SRSS.
            retIList.Add(new KeyValuePair<String, String>(SystemArefSourceInfo, "CY_SYSANALOG_VREF_SOURCE_" + source.ToString()));

            return retIList;
        }

        protected override void DeviceChangedDataFixup(CyDictionary<string, CyResourceEntry> data)
        {
        }

        public override CyErr GetChipProtection(out byte protection)
        {
            // Protection is always reported as 0, matching the empty protection members above.
            protection = 0;
            return CyErr.Ok;
        }

        protected override string GetDefaultValue(string infoOfficialName, ICyDcDevice device)
        {
            // Defaults are strings that match enum member names or option keys. Any info name not
            // listed here gets an empty string.
            switch (infoOfficialName)
            {
                case SystemArefSourceInfo:
                    return CyArefSource.LOCAL_1_2V.ToString();

                case SystemArefReferenceCurrentInfo:
                    return CyArefCurrent.HIGH.ToString();

                case SystemArefDeepSleepInfo:
                    bool sleepEnabled = false;
                    // This yields "False", so the reference stays off in deep sleep unless the
                    // user changes it.
                    return sleepEnabled.ToString(CultureInfo.InvariantCulture);

                case BootConfigurationInfo:
                    return CyPkSystemModel.AlleMexConfig.COMPRESSED.ToString();

                case PowerModeInfo:
                    // The default depends on the device's power mapping. A ulp device defaults to
                    // SIMO_BUCK_0_9V. Any other mapping, or a missing or non-enum resource,
                    // defaults to LDO_LINEAR_REG_1_1V.
                    CyDcResource powerModeMapping = device.GetResource(CyDevCatRsc.PowerModesMapping);
                    if (powerModeMapping != null && powerModeMapping.IsEnum<CyDcPowerMode>())
                    {
                        CyDcPowerMode powerMode = powerModeMapping.EnumValue<CyDcPowerMode>();
                        if (powerMode == CyDcPowerMode.ulp)
                        {
                            return CyPowerMode.SIMO_BUCK_0_9V.ToString();
                        }
                    }
                    return CyPowerMode.LDO_LINEAR_REG_1_1V.ToString();

                case PowerPmicInfo:
                    return CyPmicMode.DISABLED.ToString();

                case PowerVBACInfo:
                    return CyVBACSupply.VDDD.ToString();

                case "CYDEV_CONFIG_UNUSED_IO":
                    return CyUnusedBondedIOsOption.HighZ.ToString();

                // Bool values
                case VoltageVariableVdda:
                case EnableTraceInfo:
                    // Both flags default to "False".
                    return false.ToString();

                // Flt values
                case VoltageConfigurationInfoVDD:
                    // The VDD default is stored as the text "3.3".
                    return "3.3";

                // System Resource default values  
                case "CYDEV_DEBUGGING_DPS":
                    return CyDebugDPS.DS_OK.ToString();

                default:
                    return string.Empty;
            }
        }

        private void UpdatePowerModeValidity()
        {
            // The cast requires the entry stored under PowerModeInfo to be this enum info type, so
            // this method must run only after AddVoltageInfos has registered that entry.
            NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemDataInfoEnum powerModeEnum = (NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemDataInfoEnum)GetSystemData(PowerModeInfo);

            // With a single valid value there is nothing to choose, so the option is locked with
            // the message. Any other count, including zero, leaves it editable.
            if (powerModeEnum.ValidValues.Count == 1)
            {
                powerModeEnum.MakeReadonly("No configuration available for Ultra Low Power (ULP) devices");
            }
            else
            {
                powerModeEnum.MakeEditable();
            }
        }

        public override void UpdateOptionsValidity()
        {
            // The base checks run first, and then the power-mode lock is applied again.
            base.UpdateOptionsValidity();

            UpdatePowerModeValidity();
        }

        protected override void AddVoltageInfos(ICyDcDevice device)
        {
            // The power mode entry is registered before UpdatePowerModeValidity runs, because that
            // method looks the entry up by key.
            string defaultValue = GetDefaultValue(PowerModeInfo, device);
            CySystemDataInfoEnum systemPowerModeData = new CySystemDataInfoEnum(cyp3fit.SystemPowerModeName, defaultValue, 
                false, cyp3fit.SystemPowerModeDesc, ValidateEnumVal, GetPowerModeOptions(device));
            AddDataInfo(PowerModeInfo, systemPowerModeData);

            UpdatePowerModeValidity();

            defaultValue = GetDefaultValue(PowerPmicInfo, device);
            CySystemDataInfoEnum systemPmicSupportData = new CySystemDataInfoEnum(cyp3fit.SystemPowerPmicName, defaultValue, 
                false, cyp3fit.SystemPowerPmicDesc, ValidateEnumVal, GetPowerPmicOptions());
            AddDataInfo(PowerPmicInfo, systemPmicSupportData);

            defaultValue = GetDefaultValue(PowerVBACInfo, device);
            CySystemDataInfoEnum systemVBACSupplyData = new CySystemDataInfoEnum(cyp3fit.SystemPowerVBACSourceName, defaultValue,
                false, cyp3fit.SystemPowerVBACSourceDesc, ValidateEnumVal, GetVBACSupplyOptions());
            AddDataInfo(PowerVBACInfo, systemVBACSupplyData);

            // The base voltage entries are added after the three power entries and before the
            // analog reference entries.
            base.AddVoltageInfos(device);

            // The three analog reference options exist only when the device has at least one
            // mxs40pass block.
            if (device.IpBlocks.GetIPBlockInfo("mxs40pass").HwCount > 0)
            {
                defaultValue = GetDefaultValue(SystemArefSourceInfo, device);
                CySystemDataInfoEnum systemArefSourceData = new CySystemDataInfoEnum(cyp3fit.SystemArefSourceName, defaultValue, false,
                    cyp3fit.SystemArefSourceDesc, ValidateEnumVal, GetARefOptions(device), true);
                AddDataInfo(SystemArefSourceInfo, systemArefSourceData);

                defaultValue = GetDefaultValue(SystemArefReferenceCurrentInfo, device);
                CySystemDataInfo systemArefReferenceCurrentData = new CySystemDataInfoEnum(cyp3fit.SystemArefCurrentName,
                    defaultValue, false, cyp3fit.SystemArefCurrentDesc, ValidateEnumVal, GetArefCurrentOptions());
                AddDataInfo(SystemArefReferenceCurrentInfo, systemArefReferenceCurrentData);

                defaultValue = GetDefaultValue(SystemArefDeepSleepInfo, device);
                CySystemDataInfo systemArefSleepData = new CySystemDataInfo(cyp3fit.SystemArefSleepName, CyExprKind.BOOL,
                    defaultValue, false, cyp3fit.SystemArefSleepDesc, ValidateBoolVal);
                AddDataInfo(SystemArefDeepSleepInfo, systemArefSleepData);
            }
        }

        /// <summary>
        /// Each key is an enum member name and each value is its display label. buckAndLdo gives
        /// all four modes, ulp gives only the 0.9V pair and core11V gives only the 1.1V pair. A
        /// missing or non-enum resource gives an empty dictionary.
        /// </summary>
        internal static IDictionary<string, string> GetPowerModeOptions(ICyDcDevice device)
        {
            var dict = new Dictionary<string, string>();

            var powerModeMapping = device.GetResource(CyDevCatRsc.PowerModesMapping);
            if (powerModeMapping != null && powerModeMapping.IsEnum<CyDcPowerMode>())
            {
                CyDcPowerMode powerMode = powerModeMapping.EnumValue<CyDcPowerMode>();
                if (powerMode == CyDcPowerMode.buckAndLdo || powerMode == CyDcPowerMode.ulp)
                {
                    dict.Add(CyPowerMode.SIMO_BUCK_0_9V.ToString(), "0.9V SIMO Buck");
                    dict.Add(CyPowerMode.LDO_LINEAR_REG_0_9V.ToString(), "0.9V LDO Linear Regulator");
                }

                if (powerMode == CyDcPowerMode.buckAndLdo || powerMode == CyDcPowerMode.core11V)
                {
                    dict.Add(CyPowerMode.SIMO_BUCK_1_1V.ToString(), "1.1V SIMO Buck");
                    dict.Add(CyPowerMode.LDO_LINEAR_REG_1_1V.ToString(), "1.1V LDO Linear Regulator");
                }
            }

            return dict;
        }

        /// <summary>
        /// The 0.9V modes count as ultra low power. The 1.1V modes, and any value outside the four
        /// members, return false.
        /// </summary>
        internal static bool IsUltraLowPower(CyPowerMode mode)
        {
            switch (mode)
            {
                case CyPowerMode.SIMO_BUCK_1_1V:
                case CyPowerMode.LDO_LINEAR_REG_1_1V:
                    return false;

                case CyPowerMode.SIMO_BUCK_0_9V:
                case CyPowerMode.LDO_LINEAR_REG_0_9V:
                    return true;
            }

            return false;
        }

        internal static IDictionary<string, string> GetArefCurrentOptions()
        {
            // HIGH is shown as 1 μA and LOW as 100 nA. HIGH is also the default in
            // GetDefaultValue.
            return new Dictionary<string, string>()
            {
                { CyArefCurrent.HIGH.ToString(), "1 μA" },
                { CyArefCurrent.LOW.ToString(), "100 nA" },
            };
        }

        internal static IDictionary<string, string> GetPowerPmicOptions()
        {
            return new Dictionary<string, string>()
            {
                { CyPmicMode.DISABLED.ToString(), "Disabled" },
                { CyPmicMode.ENABLED.ToString(), "Enabled" },
            };
        }

        internal static IDictionary<string, string> GetVBACSupplyOptions()
        {
            return new Dictionary<string, string>()
            {
                { CyVBACSupply.VDDD.ToString(), "VDDD" },
                { CyVBACSupply.DEDICATED.ToString(), "Dedicated supply" },
            };
        }

        internal IDictionary<string, string> GetARefOptions(ICyDcDevice device)
        {
            // The "F2" format makes the labels read like "System (0.80 V)" and "Local (1.20 V)",
            // using the current culture's decimal separator.
            var retVal = new Dictionary<string, string>()
            {
                { CyArefSource.SRSS.ToString(), string.Format("System ({0} V)", AREF_VOLTAGE_SYSTEM.ToString("F2")) },
                { CyArefSource.LOCAL_1_2V.ToString(), string.Format("Local ({0} V)", AREF_VOLTAGE_LOCAL.ToString("F2")) },
            };

            // EXTERNAL is offered only when the package has a pad carrying the AREF ext_vref
            // function, and its label names that pin.
            var arefPin = GetArefPin(device);
            if (arefPin != null)
            {
                retVal.Add(CyArefSource.EXTERNAL.ToString(), string.Format("External Pin ({0})", arefPin.Name));
            }

            return retVal;
        }

        public override bool IsReservedForSystem(CyPad pad, out string sysUse)
        {
            // PMIC spec doesn't include a wakeup pin as fixed.  We need to protect this pin separately.
            string ignore;
            // The PMIC check runs before the base check, so a PMIC wakeup pad is claimed for
            // "PMIC" first.
            var pmicEnabled = GetSelectedEnumValue<CyPmicMode>(PowerPmicInfo, out ignore);

            // PMIC pin switch was put under the 'on' switch
            if (pmicEnabled == CyPmicMode.ENABLED)
            {
                // The PMIC wake pad is not always present inside the pad structure, but we should reserve it if the
                // PMIC is enabled regardless
                if (pad.FixedFunctions.Any(f => f.Signal.Contains("pmic_wakeup_out")))
                {
                    sysUse = "PMIC";
                    return true;
                }
            }

            // Pads that are not claimed by the PMIC check are left to the base class rules.
            return base.IsReservedForSystem(pad, out sysUse);
        }

        public override bool IsReservedForAref(CyPad pad)
        {
            var cySystemDataInfoEnum = (CySystemDataInfoEnum)GetSystemData(SystemArefSourceInfo);
            // The entry's current Value is turned back into an option key so it can be compared
            // with the enum name.
            var source = cySystemDataInfoEnum.pvt_GetKeyFromValue(cySystemDataInfoEnum.Value);
            // A pad is held for the reference only when EXTERNAL is selected and the pad has the
            // AREF ext_vref function.
            return (source == CyArefSource.EXTERNAL.ToString() && pad.HasRequiredFunctions("AREF", "ext_vref"));
        }

        public CyPin GetArefPin(ICyDcDevice device)
        {
            // Returns the first pin, in package order, that has any pad with the external
            // reference function, or null if no pin has one.
            foreach (var devicePin in device.PinPackage.Pins)
            {
                foreach (var devicePad in devicePin.Pads)
                {
                    if (devicePad.HasRequiredFunctions("AREF", "ext_vref"))
                    {
                        return devicePin;
                    }
                }
            }

            return null;
        }

        public override double GetVoltageConfigurationSystemReference()
        {
            string ignore;
            CyArefSource source = GetSelectedEnumValue<CyArefSource>(SystemArefSourceInfo, out ignore);
            // LOCAL_1_2V gives 1.2 and SRSS gives 0.8. EXTERNAL, or any other value, gives NaN
            // because no fixed voltage is known here.
            switch (source)
            {
                case CyArefSource.LOCAL_1_2V: return AREF_VOLTAGE_LOCAL;
                case CyArefSource.SRSS: return AREF_VOLTAGE_SYSTEM;
                default: return Double.NaN;
            }
        }

        public override Extensions.Gde.CyArefCurrent_v1 GetVoltageConfigurationReferenceCurrent()
        {
            string ignore;
            CyArefCurrent cur = GetSelectedEnumValue<CyArefCurrent>(SystemArefReferenceCurrentInfo, out ignore);
            // Maps the local current level onto the Gde enum. Any value other than HIGH or LOW
            // becomes AREF_CURRENT_INVALID.
            switch (cur)
            {
                case CyArefCurrent.HIGH: return Extensions.Gde.CyArefCurrent_v1.AREF_CURRENT_HIGH;
                case CyArefCurrent.LOW: return Extensions.Gde.CyArefCurrent_v1.AREF_CURRENT_LOW;
                default: return Extensions.Gde.CyArefCurrent_v1.AREF_CURRENT_INVALID;
            }
        }

        #endregion
    }
}
