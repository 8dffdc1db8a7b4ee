/*
 * An abstract system model that builds the design-wide system settings (boot configuration, read
 * accelerator, unused IO, voltages, temperature, chip protection, debug port and trace pins) and
 * answers questions from them. The Add*Infos overrides register entries with AddDataInfo, marking
 * several valid or invalid through IsFeatureEnabled. GetDebugEnabled, GetHeaders,
 * IsReservedForSystem and CreateDocLoc later read those entries back through GetSystemData and
 * GetDebugSelectValue. Trace pin entries are also kept in m_tracePinOpts, so IsReservedForSystem
 * and UpdateOptionsValidity find pads only after AddDebugInfos has run. Subclasses supply the
 * protection enum type, options and setting name, and DeviceChangedDataFixup rewrites stale saved
 * values when the device changes.
 */
#region Using declarations

using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Chip;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitLib;
using NorleNo.Framework;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Systems
{
    internal abstract class CyHobtoSystemModel : CyPkSystemModel
    {
        /// <summary>
        /// Matched against pad IO supply names when building the VBUS setting, and against the pin
        /// name in CheckVoltage.
        /// </summary>
        private const string VBUS_NAME = "VBUS";
        /// <summary>
        /// Key used both for the read-accelerator setting and for its header entry.
        /// </summary>
        public const string BootConfigReadAccelerator = "CYDEV_CONFIG_READ_ACCELERATOR";

        protected internal CyHobtoSystemModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        /// <summary>
        /// Debug is reported enabled only when chip protection allows it and the debug port select
        /// is not DPS_DISABLED. In the disabled case settingName is overwritten with the name from
        /// GetDebugSelectValue, so the debug port setting wins over the protection setting. The
        /// method always returns Ok.
        /// </summary>
        public override CyErr GetDebugEnabled(out bool debugEnabled, out string settingName)
        {
            debugEnabled = ChipProtectionAllowsDebug(out settingName);

            string unusedUse;
            CyDebugDPS dps = GetDebugSelectValue(out unusedUse);
            switch (dps)
            {
                case CyDebugDPS.DPS_DISABLED:
                    settingName = unusedUse;
                    debugEnabled = false;
                    break;
                default:
                    break;
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Debug is allowed only when the protection value equals the open or normal value.
        /// Otherwise settingName is taken from the last element of the setting's DisplayInfo.
        /// </summary>
        protected virtual bool ChipProtectionAllowsDebug(out string settingName)
        {
            bool debugEnabled = true;
            settingName = string.Empty;
            CySystemDataInfo chipProtectInfo = GetSystemData(ChipProtectSettingName);
            if (chipProtectInfo.Value != cyp3fit.SysDwrChipProtectOpen && chipProtectInfo.Value != cyp3fit.SysDwrChipProtectNormal)
            {
                settingName = chipProtectInfo.DisplayInfo[chipProtectInfo.DisplayInfo.Length - 1];
                debugEnabled = false;
            }
            return debugEnabled;
        }

        /// <summary>
        /// Appends to the base headers: a "0"/"1" debug-enabled flag, and one entry per member of
        /// the protection enum. Enum.Format with "D" gives the member's underlying number, so a
        /// member OPEN = 1 yields key ChipProtectSettingName + "_OPEN" with value "1".
        /// </summary>
        public override IList<KeyValuePair<string, string>> GetHeaders()
        {
            string unusedUse;
            IList<KeyValuePair<string, string>> result = base.GetHeaders();
            result.Add(new KeyValuePair<string, string>(DebugEnabledInfo, (GetDebugSelectValue(out unusedUse) == CyDebugDPS.DPS_DISABLED) ? "0" : "1"));
            Type enumType = GetProtectionType();
            if (enumType != null)
            {
                foreach (object enumValue in Enum.GetValues(enumType))
                {
                    result.Add(new KeyValuePair<string, string>(ChipProtectSettingName + "_" + enumValue.ToString(),
                        Enum.Format(enumType, enumValue, "D")));
                }
            }
            // When this feature is off, AddConfigInfos creates no read-accelerator setting, so the
            // header is fixed at "1" instead of being read from one.
            if (!IsFeatureEnabled(CyOptionalEntries.USBFS_IExisting))
            {
                result.Add(new KeyValuePair<string, string>(BootConfigReadAccelerator, "1"));
            }
            return result;
        }

        public override bool CompressionEnabled
        {
            get
            {
                // True only when the boot configuration value equals the compressed value.
                return (GetSystemData(BootConfigurationInfo).Value == cyp3fit.CompressedVal);
            }
        }

        public abstract CyErr GetChipProtection(out byte protection);
        protected abstract Type GetProtectionType();
        protected abstract string ChipProtectSettingName
        {
            get;
        }

        /// <summary>
        /// The boot setting is always added. The read accelerator is added only with the USBFS
        /// feature. The unused-IO setting is always added but is marked invalid unless the USBMIDI
        /// feature is enabled.
        /// </summary>
        protected override void AddConfigInfos(ICyDcDevice device)
        {
            CySystemDataInfo bootInfo = CreateBootInfo(device, false);
            AddDataInfo(BootConfigurationInfo, bootInfo);

            if (IsFeatureEnabled(CyOptionalEntries.USBFS_IExisting))
            {
                string readAccelDefault = GetDefaultValue(BootConfigReadAccelerator, device);
                CySystemDataInfo readAccelInfo = new CySystemDataInfo(cyp3fit.SysDwrReadAccelName, CyExprKind.BOOL,
                    readAccelDefault, false, cyp3fit.SysDwrReadAccelDesc, ValidateBoolVal);
                AddDataInfo(BootConfigReadAccelerator, readAccelInfo);
            }

            CySystemDataInfo unusedIOInfo = CreateUnusedBondedIOInfo(device);
            unusedIOInfo.IsValid = IsFeatureEnabled(CyOptionalEntries.USBMIDI_IExisting);
            AddDataInfo("CYDEV_CONFIG_UNUSED_IO", unusedIOInfo);

            AddArmSpecificInfos(device);
        }

        /// <summary>
        /// After the base entries, the Vdda entry's validity follows the UDB feature. When the
        /// device has at least one m0s8usbdss block, bonded dedicated-IO pads supplied by VBUS add
        /// a float voltage setting that defaults to 5.0.
        /// </summary>
        protected override void AddVoltageInfos(ICyDcDevice device)
        {
            base.AddVoltageInfos(device);

            CySystemDataInfo voltageInfo;
            if (TryGetDataInfo(VoltageVariableVdda, out voltageInfo))
            {
                voltageInfo.IsValid = IsFeatureEnabled(CyOptionalEntries.UDB_IExisting);
            }

            if (device.IpBlocks.GetIPBlockInfo("m0s8usbdss").HwCount != 0)
            {
                foreach (CyPad pad in device.PinPackage.BondedPads)
                {
                    if (pad.Function == CyPadType.DEDICATED_IO && pad.IOSupply == VBUS_NAME)
                    {
                        // Several pads can share the VBUS supply; this guard creates the
                        // CYDEV_VBUS setting and its m_voltageOptions entry only once.
                        if (!ContainsInfo("CYDEV_VBUS"))
                        {
                            CySystemDataInfo vbusInfo = new CySystemDataInfo(String.Format(global::NorleNo.Device.FitLib.cyfitlib.VoltageConfigName, pad.IOSupply),
                                CyExprKind.FLOAT, "5.0", false,
                                String.Format(global::NorleNo.Device.FitLib.cyfitlib.VoltageConfigDesc, pad.IOSupply), ValidateFloatVal);
                            AddDataInfo("CYDEV_VBUS", vbusInfo);
                            this.m_voltageOptions.Add(pad.IOSupply, "CYDEV_VBUS");
                        }
                        // Each pad name is mapped to its supply once, which is what VdddPinName
                        // falls back on.
                        if (!this.m_voltagePadToSupplyMap.ContainsKey(pad.Name))
                        {
                            this.m_voltagePadToSupplyMap.Add(pad.Name, pad.IOSupply);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the bandgap voltage from the currently selected device's parameters.
        /// </summary>
        protected double GetVoltageConfigurationBandgap()
        {
            return DWRMgr.SelectedDevice.DeviceParams.BandgapVoltage;
        }

        protected override void AddStaInfos(ICyDcDevice device)
        {
            base.AddStaInfos(device);

            CySystemDataInfo temperatureInfo;
            // The temperature entry stays but is valid only when the temperature feature is
            // enabled.
            if (TryGetDataInfo(OperatingConditionTemperature, out temperatureInfo))
            {
                temperatureInfo.IsValid = IsFeatureEnabled(CyOptionalEntries.TEMPERATURE_IExisting);
            }
        }

        /// <summary>
        /// Trace pin settings keyed by their C-friendly setting name. They are filled in
        /// AddDebugInfos and read by IsReservedForSystem and UpdateOptionsValidity.
        /// </summary>
        private Dictionary<string, CySystemDataInfoEnum> m_tracePinOpts = new Dictionary<string, CySystemDataInfoEnum>();

        protected override void AddDebugInfos(ICyDcDevice device)
        {
            base.AddDebugInfos(device);
            AddChipProtectInfos(device);
            // Trace settings are created only when the USB feature is enabled.
            if (IsFeatureEnabled(CyOptionalEntries.USB_IExisting))
            {
                string enableTraceDefault = GetDefaultValue(EnableTraceInfo, device);
                CySystemDataInfo enableTraceInfo = new CySystemDataInfo(cyp3fit.EnableTraceDisplayName, CyExprKind.BOOL, enableTraceDefault, true, cyp3fit.EnableTraceDesc, ValidateBoolVal);
                AddDataInfo(EnableTraceInfo, enableTraceInfo);
                bool hasMultipleTraceOptions = false;
                // Groups trace-capable pads by fixed-function string. The sorted dictionary gives
                // a stable signal order.
                SortedDictionary<string, List<CyPad>> traceSignalPinOptions = new SortedDictionary<string, List<CyPad>>();
                foreach (CyPin pin in device.PinPackage.Pins)
                {
                    foreach (CyPad pad in pin.Pads)
                    {
                        if (pad.HasIoCapability(CyIOCapability.IO_CAPABILITY_TRACE))
                        {
                            foreach (CyFixedFunction functionInfo in pad.FixedFunctions)
                            {
                                if (functionInfo.FFB.Equals("trace", StringComparison.InvariantCultureIgnoreCase) || functionInfo.Signal.StartsWith("trace", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    List<CyPad> availableTracePins;
                                    if (!traceSignalPinOptions.TryGetValue(functionInfo.ToString(), out availableTracePins))
                                    {
                                        availableTracePins = new List<CyPad>();
                                        traceSignalPinOptions[functionInfo.ToString()] = availableTracePins;
                                    }
                                    else
                                    {
                                        // Set as soon as any one trace signal is found on a second
                                        // pad.
                                        hasMultipleTraceOptions = true;
                                    }
                                    availableTracePins.Add(pad);
                                }
                            }
                        }
                    }
                }

                foreach (KeyValuePair<string, List<CyPad>> kvp in traceSignalPinOptions)
                {
                    // Trace pin entries are created for every signal only if some signal had more
                    // than one pad. Signals with a single pad then get a read-only entry, and if
                    // no signal had more than one pad, no trace pin entries are created at all.
                    if (hasMultipleTraceOptions)
                    {
                        // Orders pads by port, then pin, so the first pad becomes the default. For
                        // example, port 2 pin 5 sorts before port 3 pin 1.
                        kvp.Value.Sort(delegate(CyPad first, CyPad second)
                        {
                            int comparison = first.Port.CompareTo(second.Port);
                            if (comparison == 0)
                            {
                                comparison = first.PortPin.CompareTo(second.PortPin);
                            }
                            return comparison;
                        });
                        Dictionary<string, string> tracePinOptionValues = new Dictionary<string, string>();
                        foreach (CyPad tracePad in kvp.Value)
                        {
                            string valueName = ConvertSignalNameForC(tracePad.ToString());
                            tracePinOptionValues.Add(valueName, tracePad.ToString());
                        }

                        string defaultValue = GetDefaultValue(EnableTraceInfo, device);
                        // Drops the key's text up to and including the first '.'; "a.b" becomes
                        // "b". With no '.', IndexOf returns -1 and the whole key is kept.
                        string ffbAndSignalName = kvp.Key.Substring(kvp.Key.IndexOf('.') + 1);
                        string tracePinDisplayName = cyp3fit.TracePinSelectionDisplayNameBase + " " + ffbAndSignalName;
                        string tracePinDefault = ConvertSignalNameForC(kvp.Value[0].ToString());
                        CySystemDataInfoEnum tracePin = new CySystemDataInfoEnum(tracePinDisplayName, tracePinDefault,
                            false, cyp3fit.TracePinSelectionDesc, ValidateEnumVal, tracePinOptionValues);
                        if (tracePinOptionValues.Count == 1)
                        {
                            tracePin.MakeReadonly("Only one pin is available for this signal.");
                        }
                        // Validity starts from the current trace enable state and is refreshed
                        // later by UpdateOptionsValidity.
                        UpdateTracePinEnablement(tracePin);
                        // For example, key "x.y[0]" becomes "CYDEV_X.Y[0]" and then "CYDEV_X_Y0".
                        string tracePinName = "CYDEV_" + kvp.Key.ToUpper();
                        tracePinName = ConvertSignalNameForC(tracePinName);
                        m_tracePinOpts.Add(tracePinName, tracePin);
                        AddDataInfo(tracePinName, tracePin);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the chip protection enum setting from the subclass's options and the device
        /// default.
        /// </summary>
        protected virtual void AddChipProtectInfos(ICyDcDevice device)
        {
            string protectDefault = GetDefaultValue(ChipProtectSettingName, device);
            CySystemDataInfo chipProtectInfo = new CySystemDataInfoEnum(cyp3fit.SysDwrChipProtectName, protectDefault, false, cyp3fit.SysDwrChipProtectDesc, ValidateEnumVal, GetProtectionOptions());
            AddDataInfo(ChipProtectSettingName, chipProtectInfo);
        }

        protected abstract Dictionary<string, string> GetProtectionOptions();

        /// <summary>
        /// Removes square brackets and turns dots into underscores; "a.b[3]" becomes "a_b3".
        /// </summary>
        private static string ConvertSignalNameForC(string name)
        {
            return name.Replace("[", "").Replace("]", "").Replace(".", "_");
        }

        /// <summary>
        /// The trace pin is valid only when the trace query succeeds and reports trace enabled.
        /// </summary>
        private void UpdateTracePinEnablement(CySystemDataInfoEnum tracePin)
        {
            bool isEnabled;
            tracePin.IsValid = GetTraceEnabled(out isEnabled).IsOk && isEnabled;
        }

        /// <summary>
        /// Saved data is adjusted before the base fixup runs. A DMA boot configuration becomes
        /// compressed, and any debug port value other than SWD or disabled is reset to SWD.
        /// </summary>
        protected override void DeviceChangedDataFixup(CyDictionary<string, CyResourceEntry> data)
        {
            if (data.Keys.Contains(BootConfigurationInfo) && data[BootConfigurationInfo].GetValueAs<string>() == cyp3fit.DMAVal)
            {
                data[BootConfigurationInfo] = new CyResourceEntry(cyp3fit.CompressedVal);
            }

            CyResourceEntry resource;
            if (data.TryGetValue("CYDEV_DEBUGGING_DPS", out resource))
            {
                string dpsVal = resource.GetValueAs<string>();
                if (dpsVal != CyDebugDPS.DPS_SWD.ToString() && dpsVal != CyDebugDPS.DPS_DISABLED.ToString())
                {
                    data["CYDEV_DEBUGGING_DPS"] = new CyResourceEntry(CyDebugDPS.DPS_SWD.ToString());
                }
            }

            base.DeviceChangedDataFixup(data);
        }

        #region Document Ethod

        /// <summary>
        /// Picks the setting a documentation location should point to. Clock and voltage issues
        /// point to chip protection. A configs-category issue points to chip protection when it is
        /// neither open nor normal, but a disabled debug port overrides that. Any other reason
        /// passes an empty name.
        /// </summary>
        public override CyDocLoc CreateDocLoc(CySystemModelDocLocIssue reason)
        {
            string settingName = String.Empty;
            switch (reason)
            {
                case CySystemModelDocLocIssue.CLOCK_ISSUE:
                    settingName = ChipProtectSettingName;
                    break;

                case CySystemModelDocLocIssue.CONFIGS_CATEGORY_ISSUE:
                    {
                        CySystemDataInfo garbeRiaInfo = GetSystemData(ChipProtectSettingName);
                        if (garbeRiaInfo.Value != cyp3fit.SysDwrChipProtectOpen && garbeRiaInfo.Value != cyp3fit.SysDwrChipProtectNormal)
                        {
                            settingName = ChipProtectSettingName;
                        }
                    }

                    string debugUse;
                    CyDebugDPS dps = GetDebugSelectValue(out debugUse);
                    if (dps == CyDebugDPS.DPS_DISABLED)
                    {
                        settingName = "CYDEV_DEBUGGING_DPS";
                    }
                    break;

                case CySystemModelDocLocIssue.VOLTAGE_INFOS_ISSUE:
                    settingName = ChipProtectSettingName;
                    break;
            }

            return base.CreateDocLoc(settingName);
        }

        #endregion

        /// <summary>
        /// Checks are made in order: SWD, then JTAG, then trace. SWDIO pads are reserved for SWD or
        /// SWD-plus-JTAG, but SWCLK pads only for SWD-plus-JTAG. TCK_SWCLK pads are reserved for
        /// either JTAG mode, but TMS_SWDIO pads only for 4-wire JTAG.
        /// </summary>
        public override bool IsReservedForSystem(CyPad pad, out string sysUse)
        {
            string unused;
            CyDebugDPS dps = GetDebugSelectValue(out unused);
            if (((dps == CyDebugDPS.DPS_SWD || dps == CyDebugDPS.DPS_SWDAndJTAGEx) && pad.HasIoCapability(CyIOCapability.IO_CAPABILITY_SWDIO)) ||
                (dps == CyDebugDPS.DPS_SWDAndJTAGEx && pad.HasIoCapability(CyIOCapability.IO_CAPABILITY_SWCLK)))
            {
                sysUse = "SWD Debug";
                return true;
            }
            if (((dps == CyDebugDPS.DPS_JTAG_5WIRE || dps == CyDebugDPS.DPS_JTAG_4WIRE) && pad.HasIoCapability(CyIOCapability.IO_CAPABILITY_TCK_SWCLK)) ||
                (dps == CyDebugDPS.DPS_JTAG_4WIRE && pad.HasIoCapability(CyIOCapability.IO_CAPABILITY_TMS_SWDIO)))
            {
                sysUse = "JTAG Debug";
                return true;
            }

            bool traceEnabled;
            // A trace-capable pad is reserved only when the trace query succeeds, trace is
            // enabled, and the pad's string equals the current value of some trace pin setting.
            if (pad.HasIoCapability(CyIOCapability.IO_CAPABILITY_TRACE)
                && GetTraceEnabled(out traceEnabled).IsOk)
            {
                if (traceEnabled)
                {
                    foreach (CySystemDataInfoEnum traceInfo in this.m_tracePinOpts.Values)
                    {
                        if (pad.ToString() == traceInfo.Value)
                        {
                            sysUse = "Trace Debug";
                            return true;
                        }
                    }
                }
            }

            sysUse = string.Empty;
            return false;
        }

        public override void UpdateOptionsValidity()
        {
            // Trace pin validity depends on the trace enable setting, so it is refreshed before
            // the base update.
            foreach (CySystemDataInfoEnum tracePin in m_tracePinOpts.Values)
            {
                UpdateTracePinEnablement(tracePin);
            }

            base.UpdateOptionsValidity();
        }

        protected override void CheckVoltage(string pinName, double minVal, double maxVal, string reasonForMax)
        {
            // For VBUS the caller's range and reason are replaced by the analog voltage range with
            // an empty reason.
            if (pinName == VBUS_NAME)
            {
                // VBUS pin functions as a control pin only and cannot
                // be enabled as general purpose I/O; thus, the High voltage
                // range limitation is not required.
                base.CheckVoltage(pinName, m_minAnalogVolt, m_maxAnalogVolt, String.Empty);
            }
            else
            {
                base.CheckVoltage(pinName, minVal, maxVal, reasonForMax);
            }
        }

        /// <summary>
        /// Device voltage limit resources; they start as null.
        /// </summary>
        protected CyDcResource m_deviceMinAnalogVolt = null;
        protected CyDcResource m_deviceMinDigitalVolt = null;
        protected CyDcResource m_deviceMaxAnalogVolt = null;
        protected CyDcResource m_deviceMaxDigitalVolt = null;

        /// <summary>
        /// Parses the Vddd setting value with the invariant culture, and Double.Parse throws if the
        /// value is not a number. The result is true when that voltage is at or above the device's
        /// DisableExternalRegulatorVoltage; with a hypothetical 4.6 V threshold, 5.0 gives true and
        /// 3.3 gives false.
        /// </summary>
        internal bool IsInternallyRegulated
        {
            get
            {
                CyPkChipModel chipModel = DWRMgr.GetResourceModel<CyPkChipModel>(CyResourceType.Chip);
                CyDcDeviceParams deviceParams = chipModel.DeviceParams;

                CySystemDataInfo vdddData = GetSystemData("CYDEV_" + VdddPinName);
                double vdddVoltage = Double.Parse(vdddData.Value, System.Globalization.CultureInfo.InvariantCulture);
                return (vdddVoltage >= deviceParams.DisableExternalRegulatorVoltage);
            }
        }

        /// <summary>
        /// Falls back to the Vddd name when the base Vdda name has no voltage option.
        /// </summary>
        public override string VddaPinName
        {
            get
            {
                if (this.m_voltageOptions.ContainsKey(base.VddaPinName))
                {
                    return base.VddaPinName;
                }
                return VdddPinName;
            }
        }

        /// <summary>
        /// Uses the base name if it has a voltage option, else the supply mapped from a pad of that
        /// name, else "VDD".
        /// </summary>
        public override string VdddPinName
        {
            get
            {
                string vdddPinName = "VDD";
                if (this.m_voltageOptions.ContainsKey(base.VdddPinName))
                {
                    vdddPinName = base.VdddPinName;
                }
                else if (this.m_voltagePadToSupplyMap.ContainsKey(base.VdddPinName))
                {
                    vdddPinName = this.m_voltagePadToSupplyMap[base.VdddPinName];
                }
                return vdddPinName;
            }
        }
    }
}
