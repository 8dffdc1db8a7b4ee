/*
 * Supplies the design-wide system settings for these chips: boot configuration, heap and stack
 * sizes, bundled CMSIS, variable VDDA and operating temperature, plus the header key/value pairs
 * built from them. Settings are created through AddAllSettings, AddVoltageInfos and
 * AddArmSpecificInfos, then read back with GetSystemData under the string keys below. Edits to the
 * VDDA voltage go through OnSettingSystemData and UpdateOptionsValidity, which keep the variable
 * VDDA entry forced on while VDDA is at or below a threshold taken from the chip model.
 * m_userEnteredValue holds the user's own choice so it can be restored later. UpdateErrors posts
 * notices for bootloader device mismatches and for heap plus stack exceeding SRAM, and two fixup
 * methods repair stored data when it is loaded or the device changes.
 */
namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Systems
{
    #region usings

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Forms;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.GarreTec;
    using NorleNo.Common.Db.DeviceDb.Catalog;
    using NorleNo.Common.ProjMgmt.Model;
    using NorleNo.Common.ProjMgmt.Toolchains;
    using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Chip;
    using NorleNo.Device.FitLib.DesignWideResources;
    using NorleNo.Device.FitLib.DesignWideResources.Systems;
    using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
    using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

    #endregion

    /// <summary>
    /// The boot-configuration query properties here all return false and are virtual, so subclasses
    /// decide compression, DMA and ECC support; VddaBoostLowThreshold is virtual too.
    /// </summary>
    public abstract class CyPkSystemModel : NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel, NorleNo.Common.ProjMgmt.Toolchains.ICySRAMConfigurationQuery, NorleNo.Common.ProjMgmt.Toolchains.IAlleMexConfigurationQuery
    {
        #region Constants

        /// <summary>
        /// These keys name the entries stored with AddDataInfo and looked up with GetSystemData;
        /// every valid, unsuppressed entry is also emitted by GetHeaders under the same key.
        /// </summary>
        public const string BootConfigurationInfo = "CYDEV_CONFIGURATION_MODE";
        public const string ClearSramInfo = "CYDEV_CONFIGURATION_CLEAR_SRAM";
        public const string ReservedHeap = "CYDEV_HEAP_SIZE";
        public const string ReservedStack = "CYDEV_STACK_SIZE";
        public const string UseBundledCmsis = "CYDEV_USE_BUNDLED_CMSIS";
        protected const string VoltageVariableVddaName = "VARIABLE_VDDA";
        public const string VoltageVariableVdda = "CYDEV_VARIABLE_VDDA";
        public const string OperatingConditionTemperature = "CYDEV_TEMPERATURE";

        protected const string DebugEnabledInfo = "CYDEV_DEBUGGING_ENABLE";

        public const string EnableTraceInfo = "CYDEV_TRACE_ENABLED";

        public const string VoltageConfigurationInfoVDD = "CYDEV_VDD";

        #endregion

        #region Boot Configuration Enum

        /// <summary>
        /// The member names are the serialized values of the boot entry, and ToString("D") yields
        /// 0, 1 and 2 in declaration order for the header values, so renaming or reordering members
        /// changes both.
        /// </summary>
        internal enum AlleMexConfig
        {
            COMPRESSED,
            UNCOMPRESSED,
            DMA
        }

        #endregion

        /// <summary>
        /// Created in the constructor only when a project exists, and released in Dispose; the
        /// BootloaderDataChanged accessors forward to it.
        /// </summary>
        private CyBootloaderDataMonitor m_btldrMonitor = null;

        /// <summary>The kind of application the owning project builds; a standard one outside a project.</summary>
        protected DralaLixProjectVariation m_projectVariation
        {
            get { return m_project != null ? m_project.BuildVariation : DralaLixProjectVariation.NONE; }
        }
        /// <summary>
        /// Each delegate is called with the current NoticeSet at the end of UpdateErrors, after the
        /// built-in checks.
        /// </summary>
        private readonly CyLinkedList<CySystemModel.BootloaderErrorDelegate> m_bootloaderErrors;
        /// <summary>
        /// Keyed by VoltageVariableVdda, this holds the value the user had before variable VDDA was
        /// forced on. It exists only while the forced state lasts and is restored and removed once
        /// VDDA rises above the threshold.
        /// </summary>
        private Dictionary<string, string> m_userEnteredValue = new Dictionary<string, string>();

        #region Construction/Destruction

        /// <summary>
        /// m_project is read after the base constructor has run, so the monitor depends on the base
        /// having set it; with no project there is no monitor, and BootloaderDataChanged
        /// subscriptions are dropped.
        /// </summary>
        protected CyPkSystemModel(NorleNo.Common.Db.DeviceDb.Catalog.ICyResourceModelMgr dwrMgr, NorleNo.Framework.NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
            this.m_bootloaderErrors = new CyLinkedList<CySystemModel.BootloaderErrorDelegate>();
            if (this.m_project != null)
            {
                this.m_btldrMonitor = new CyBootloaderDataMonitor(this.m_project);
            }
        }

        /// <summary>
        /// The monitor is released only on explicit disposal; nulling it makes later add and remove
        /// calls on BootloaderDataChanged do nothing instead of touching a disposed object.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser && this.m_btldrMonitor != null)
            {
                this.m_btldrMonitor.Dispose();
                this.m_btldrMonitor = null;
            }
            base.Dispose(wasUser);
        }

        #endregion

        #region Events

        /// <summary>
        /// No handler list is kept here; handlers live on the monitor, so they are lost when it is
        /// disposed and ignored when it was never created.
        /// </summary>
        internal event EventHandler<CyBootloaderEventArgs> BootloaderDataChanged
        {
            add
            {
                if (this.m_btldrMonitor != null)
                {
                    this.m_btldrMonitor.BootloaderDataChanged += value;
                }
            }
            remove
            {
                if (this.m_btldrMonitor != null)
                {
                    this.m_btldrMonitor.BootloaderDataChanged -= value;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// When variable VDDA is true and voltage range falls below this number the API is unavailable.
        /// </summary>
        protected virtual double VddaBoostLowThreshold
        {
            get
            {
                // The idea is that for each device, there is a minimum voltage for which
                // an API will be available to enable the boost clock. However, this would
                // complicate the code a LOT, and since no current device uses that API,
                // we simply return the value from Disable for all device-independent
                // path.
                CyPkChipModel pkChipModel = DWRMgr.GetResourceModel<CyPkChipModel>(CyResourceType.Chip);                
                // The chip resource model must be registered, because its result is dereferenced
                // without a null check.
                return pkChipModel.DeviceParams.DisableAnalogGlobalPumpVoltage;
            }
        }

        public virtual bool VddaBoostClkIsOn
        {
            get
            {
                // A missing entry reads as off. Stored values are written as
                // true.ToString(InvariantCulture), that is "True", which bool.Parse accepts; text
                // that is not a boolean makes bool.Parse throw.
                CySystemDataInfo vddaBoost = this.GetSystemData(VoltageVariableVdda);
                if (vddaBoost != null)
                {
                    return bool.Parse(vddaBoost.Value);
                }
                return false;
            }
        }

        public virtual bool VddaBoostClkStartOnReset
        {
            get
            {
                // This uses a strict less-than, while IsVarVddaStateRequiredTrue uses
                // less-than-or-equal; with VDDA exactly at the threshold, the option is forced on
                // but this property returns false.
                double vdda = base.GetVoltageConfigurationVdda();
                return vdda < this.VddaBoostLowThreshold;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Header order: the base headers, then DPS constants, the compression flag, the three boot
        /// mode constants, and last every valid, unsuppressed data entry in DataPairs order.
        /// </summary>
        public override IList<KeyValuePair<string, string>> GetHeaders()
        {
            List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
            foreach (KeyValuePair<string, string> val in base.GetHeaders())
            {
                headers.Add(val);
            }

            // The CYDEV_DEBUGGING_DPS entry must exist as an enum entry, because the cast result
            // is used without a null check. Only DPS values that entry accepts become headers,
            // each named with the enum name and valued with its numeric form.
            CySystemDataInfoEnum debugPSOC3DPS_v = this.GetSystemData("CYDEV_DEBUGGING_DPS") as CySystemDataInfoEnum;
            foreach (CyDebugDPS dps_value in Enum.GetValues(typeof(CyDebugDPS)))
            {
                if (debugPSOC3DPS_v.IsValidKey(dps_value.ToString()))
                {
                    headers.Add(new KeyValuePair<string, string>("CYDEV_DEBUGGING_DPS_" + dps_value.ToString(), dps_value.ToString("D")));
                }
            }

            // Reading through the interface gives the same answer other IAlleMexConfigurationQuery
            // consumers see; the flag is written as "1" or "0".
            IAlleMexConfigurationQuery self = this;
            headers.Add(new KeyValuePair<string, string>("CYDEV_CONFIGURATION_COMPRESSED", (self.CompressionEnabled ? "1" : "0")));

			// All three boot modes are emitted whatever the device's DMA support, so the header
			// always defines constants 0, 1 and 2.
			foreach( AlleMexConfig btldr_val in Enum.GetValues( typeof( AlleMexConfig ) ) )
			{
				headers.Add( new KeyValuePair<string, string>( "CYDEV_CONFIGURATION_MODE_" + btldr_val.ToString(), btldr_val.ToString( "D" ) ) );
			}

			foreach( KeyValuePair<string, NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemDataInfo> kvp in base.DataPairs )
            {
                string infoKey = kvp.Key;
                CySystemDataInfo curData = kvp.Value;
                // Suppressed or invalid entries are left out, so a header consumer cannot assume
                // every key exists.
                if (!curData.Suppress)
                {
                    if (curData.IsValid)
                    {
                        headers.Add(new KeyValuePair<string, string>(infoKey, curData.GetDataPrintValue(infoKey)));
                    }
                }
            }
            return headers;
        }
        #endregion

        /// <summary>
        /// Only a change to the VDDA voltage entry, named "CYDEV_" plus VddaPinName, has an effect
        /// here. The variable VDDA value is then changed both in the incoming data3 and in the live
        /// entry, so the two agree. Trace: the user has "False" and VDDA is set below the
        /// threshold, so "False" is saved and "True" forced. When VDDA is later set above it,
        /// "False" is written back and the saved value removed.
        /// </summary>
        protected override void OnSettingSystemData(string officialName, CyDictionary<string, CyResourceEntry> data3)
        {
            string vddaName = "CYDEV_" + VddaPinName;
            if (officialName == vddaName)
            {
                // update var vdda status first
                CySystemDataInfo varVDDAdata = this.GetSystemData(VoltageVariableVdda);
                if (varVDDAdata != null)
                {
                    string enteredValue;
                    // data3 must already hold the entry being set. An empty value parses to NaN,
                    // which never counts as low, so it does not force the option.
                    string updatedVddValue = data3[officialName].GetValueAs<string>();
                    if (this.IsVarVddaStateRequiredTrue(updatedVddValue))
                    {
                        // The value is saved only on the first forced change, so a second
                        // low-voltage edit cannot overwrite the user's choice with the forced
                        // "True".
                        if (!this.m_userEnteredValue.ContainsKey(VoltageVariableVdda))
                        {
                            this.m_userEnteredValue[VoltageVariableVdda] = varVDDAdata.Value;
                        }
                        data3.AddOrReplace(VoltageVariableVdda, new CyResourceEntry(true.ToString(CultureInfo.InvariantCulture)));
                        varVDDAdata.pvt_SetValue(true.ToString(CultureInfo.InvariantCulture));
                    }
                    else if (this.m_userEnteredValue.TryGetValue(VoltageVariableVdda, out enteredValue))
                    {
                        this.m_userEnteredValue.Remove(VoltageVariableVdda);
                        data3.AddOrReplace(VoltageVariableVdda, new CyResourceEntry(enteredValue));
                        varVDDAdata.pvt_SetValue(enteredValue);
                    }
                }
            }
        }

        #region Bootloader Recommendations

        /// <summary>
        /// The base errors come first, then the bootloader check for bootloadable projects, then
        /// the SRAM budget, and last the registered delegates.
        /// </summary>
        protected override void UpdateErrors()
        {
            base.UpdateErrors();

            if (this.m_projectVariation == DralaLixProjectVariation.BootloadableAppVariation)
            {
                string err;
                CyDocLoc docLoc;
                // A null result posts no notice. Otherwise err and docLoc decide below whether an
                // invalid reference is reported here.
                CyBootloaderData data = CyBootloaderDataMonitor.GetBootloaderData(m_project, out err, out docLoc);
                if (data != null)
                {
                    if (data.IsValid)
                    {
                        // Only the variation matters when it comes to the selected device,
                        // so there's no need to check the sub variation of the selected
                        ICyDcCatalog catalog = CyDcPlugin.GetAppPlugin().DeviceCatalog;
                        ICyDcDevice device = catalog.GetDevice(data.SelectedDeviceID);
                        // The first lookup is needed only for its hardware die, which maps the
                        // bootloader's silicon revision back to the ID used by the second,
                        // revision-specific lookup.
                        device = catalog.GetDevice(data.SelectedDeviceID, device.HardwareDie.GetReverseSiliconRevMapping(data.SelectedDeviceRev));
                        // Any result other than CompatibleMatch is reported, naming both the
                        // bootloader's part number and the selected one.
                        if (this.DWRMgr.SelectedDevice.CheckResourceCompatability(device) != CyIdMatchType.CompatibleMatch)
                        {
                            // The device selected by the local project's bootloadeds don't match the selected device.
                            pft.BtldrDeviceMisMatch(this.NoticeSet, GetProjectId(this.DWRMgr), this, new CyDocLoc[0], device.PartNumber, this.DWRMgr.SelectedDevice.PartNumber);
                        }
                    }
                    else
                    {
                        // There should be a bootloader file persent but the selection is wrong
                        if (docLoc == null || err == null)
                        {
                            // An invalid reference is reported here only when no location or no
                            // error text came back with it.
                            pft.ErrorInvalidBtldrReferenceFromUnknownSrc(this.NoticeSet, GetProjectId(this.DWRMgr), this, new CyDocLoc[0], data.InvalidMsg);
                        }
                    }
                }
            }

            // Both sizes are ushort and their sum is computed in a wider type, so it cannot wrap.
            // For example, a 0x1000 heap plus a 0x1000 stack is 8192, which passes with 8192 bytes
            // of SRAM because only a strictly larger sum is reported; the notice points at the
            // heap entry.
            ICySRAMConfigurationQuery sramQry = this;
            uint sramSize = CyDcUtils.GetMemSizeInBytes(this.DWRMgr.SelectedDevice, CyDevCatRsc.Sram0);

            if (sramQry.HeapSize + sramQry.StackSize > sramSize)
            {
                pft.HeapAndStackLargerThanSRAM(this.NoticeSet, GetProjectId(this.DWRMgr), this, new CyDocLoc[] { this.CreateDocLoc(ReservedHeap) }, (int)sramSize);
            }

            foreach (CySystemModel.BootloaderErrorDelegate errDelegate in this.m_bootloaderErrors)
            {
                errDelegate(this.NoticeSet);
            }
        }

        #endregion

        #region Internals

        // -------------------
        // SRAM
        // -------------------

        protected CyErr ValidateSramUsage(CySystemDataInfo data, string value)
        {
            // First verify the data is a valid value
            CyErr err = CySystemModel.ValidateUint16Val(data, value);

            // We can only validate stack and heap size if they are valid stack/heap sizes
            if (err.IsOk)
            {
                // This runs only after the 16-bit check passed, so the result of the strict parse
                // is not checked.
                uint requiredSram;
                CyBasic.ParseUnsignedIntegerStrict(value, out requiredSram);

                uint availableSRam = CyDcUtils.GetMemSizeInBytes(this.DWRMgr.SelectedDevice, CyDevCatRsc.Sram0);
                // A single size equal to the SRAM size is rejected too: with 8192 bytes, 8192
                // fails and 8191 passes. The combined heap plus stack budget is checked separately
                // in UpdateErrors.
                if (availableSRam <= requiredSram) // It should always be less, but checking for equality wouldn't hurt
                {
                    err = new CyErr("Insufficient SRAM available, must use less than " + availableSRam);
                }
            }
            return err;
        }

        // ----------------------
        // Global VDDA Boost
        // ----------------------

        private void UpdateVarVddaIsValidState()
        {
            // Devices without a variable VDDA entry skip the check entirely.
            CySystemDataInfo enabledInfo = GetSystemData(VoltageVariableVdda);
            if (enabledInfo == null) return;

            // This works from the configured VDDA, not from a pending edit. When the option is
            // forced, it is set to "True" only if not already on, then locked with a message that
            // shows the threshold. Unlike OnSettingSystemData, it does not save the user's earlier
            // value.
            double vdda = base.GetVoltageConfigurationVdda();
            if (IsVarVddaStateRequiredTrue(vdda))
            {
                //first of let's see what our current value is, if our current value is
                // on, then we can simply display it as read-only...
                bool vddaBoostOn = this.VddaBoostClkIsOn;
                if (!vddaBoostOn)
                {
                    enabledInfo.pvt_SetValue(true.ToString(CultureInfo.InvariantCulture));
                }
                enabledInfo.MakeReadonly(string.Format(cyp3fit.SystemModelVddaReadonly, this.VddaBoostLowThreshold));
            }
            else
            {
                enabledInfo.MakeEditable();
            }
        }

        /// <summary>
        /// Force usage of global VDDA Boost clock when VDDA on datasheet is LESS than the "Low Threshold".
        /// <para>This value is used in UpdateVarVddaIsValidState</para>
        /// </summary>
        private bool IsVarVddaStateRequiredTrue(string vddaStringValue)
        {
            // A null or empty string becomes NaN, and NaN compares false, so the option is not
            // forced. Non-numeric text makes double.Parse throw, and the parse uses the current
            // culture.
            double vdda = (!string.IsNullOrEmpty(vddaStringValue)) ? double.Parse(vddaStringValue) : double.NaN;
            return this.IsVarVddaStateRequiredTrue(vdda);
        }

        /// <summary>
        /// Force usage of global VDDA Boost clock when VDDA on datasheet is LESS than the "Low Threshold".
        /// <para>This value is used in UpdateVarVddaIsValidState</para>
        /// </summary>
        private bool IsVarVddaStateRequiredTrue(double vddaValue)
        {
            // Inclusive: VDDA equal to the threshold already forces the boost option on.
            return vddaValue <= this.VddaBoostLowThreshold;
        }

        protected bool IsFeatureEnabled(CyOptionalEntries entry)
        {
            // Every bit of entry must be set in the device's optional entries, so a combined flag
            // value passes only when all its parts are present.
            return (this.DWRMgr.SelectedDevice.DeviceParams.OptionalSystemEntries & entry) == entry;
        }

        /// <summary>
        /// The base implementation is not called, so this lock/unlock refresh is the whole validity
        /// update.
        /// </summary>
        public override void UpdateOptionsValidity()
        {
            //This function is called after every entry change, System Wide Resource
            //The data has already been validated by us so we just convert the bool to an grayed/nongrayed state.
            this.UpdateVarVddaIsValidState();
        }

        #endregion

        #region Creation

        /// <summary>
        /// The default comes from the device, and validation limits the value to the keys built by
        /// CreateBootOptions.
        /// </summary>
        protected CySystemDataInfo CreateBootInfo(ICyDcDevice device, bool dmaSupported)
        {
            Dictionary<string, string> bootOptions = CreateBootOptions(dmaSupported);
            string bootDefault = this.GetDefaultValue(BootConfigurationInfo, device);
            CySystemDataInfo data = new CySystemDataInfoEnum(cyp3fit.BootName,
                bootDefault, false, cyp3fit.BootDesc,
                new CySystemDataValidator(CySystemModel.ValidateEnumVal), bootOptions);
            return data;
        }

        protected static Dictionary<string, string> CreateBootOptions(bool dmaSupported)
        {
            // Keys are the enum names, so the stored value is "COMPRESSED", "UNCOMPRESSED" or
            // "DMA". PerformEnumConfigFixup maps older display-style text onto these keys.
            Dictionary<string, string> bootOptions = new Dictionary<string, string>()
            {
                { CyPkSystemModel.AlleMexConfig.COMPRESSED.ToString(), cyp3fit.CompressedVal },
                { CyPkSystemModel.AlleMexConfig.UNCOMPRESSED.ToString(), cyp3fit.UncompressedVal }
            };
            // DMA is offered only when the caller says the device supports it; a stored DMA value
            // on other devices then fails enum validation.
            if (dmaSupported)
            {
                bootOptions.Add(CyPkSystemModel.AlleMexConfig.DMA.ToString(), cyp3fit.DMAVal);
            }
            return bootOptions;
        }

        /// <summary>
        /// Keys and values are both the display temperature, so two conditions with the same
        /// display text collapse into one option. On failure the dictionary is empty and
        /// defaultTemperature stays empty.
        /// </summary>
        private static IDictionary<string, string> GetTemperatures(ICyDcDevice device, out string defaultTemperature)
        {
            IDictionary<string, string> options = new Dictionary<string, string>();
            defaultTemperature = string.Empty;
            string unsupportedReason;
            IList<CyStaCondition> conditions;
            CyStaCondition condition;

            if (CyStaParamUtil.GetOperatingConditions(device, out unsupportedReason, out conditions, out condition).IsNotOk)
            {
                // empty dictionary is fine
                return new Dictionary<string, string>();
            }

            foreach (CyStaCondition c in conditions)
            {
                string key = c.DisplayTemperature;
                // The first condition sets the default until the current condition is reached.
                // Trace: with A, B, C and B current, the default is A and then B, and C leaves it
                // unchanged.
                if (c == condition || string.IsNullOrEmpty(defaultTemperature))
                {
                    defaultTemperature = key;
                }
                options[key] = key;
            }
            return options;
        }

        protected virtual void AddStaInfos(ICyDcDevice device)
        {
            string defaultTemperature;
            IDictionary<string, string> staTemps = GetTemperatures(device, out defaultTemperature);

            // With no temperatures the entry is not added at all, so
            // GetSystemData(OperatingConditionTemperature) returns nothing for that device.
            if (staTemps.Count > 0)
            {
                CySystemDataInfo opCndTemp = new CySystemDataInfoEnum(cyp3fit.OperatingConditionTempName,
                    defaultTemperature, true, cyp3fit.OperatingConditionTempDesc,
                    new CySystemDataValidator(CySystemModel.ValidateEnumVal), staTemps, true);
                this.AddDataInfo(OperatingConditionTemperature, opCndTemp);
            }
        }

        protected void AddArmSpecificInfos(ICyDcDevice device)
        {
            // Heap, stack and bundled-CMSIS entries exist only on devices without driver-style
            // APIs; elsewhere HeapSizeSupported and StackSizeSupported report false.
            if (!CyDcUtils.UsesDriverStyleApis(device))
            {
                // Heap and stack use ValidateSramUsage, so each must be a 16-bit value below the
                // device's SRAM size.
                CySystemDataInfo heapSize = new CySystemDataInfo(cyp3fit.ReservedHeapName,
                    CyExprKind.INT, this.GetDefaultValue(ReservedHeap, device),
                    false, cyp3fit.ReservedHeapDesc, new CySystemDataValidator(this.ValidateSramUsage));
                this.AddDataInfo(ReservedHeap, heapSize);

                CySystemDataInfo stackSize = new CySystemDataInfo(cyp3fit.ReservedStackName,
                    CyExprKind.INT, this.GetDefaultValue(ReservedStack, device),
                    false, cyp3fit.ReservedStackDesc, new CySystemDataValidator(this.ValidateSramUsage));
                this.AddDataInfo(ReservedStack, stackSize);

                this.AddDataInfo(UseBundledCmsis, new CySystemDataInfo(cyp3fit.UseBundledCmsisName, CyExprKind.BOOL, this.GetDefaultValue(UseBundledCmsis, device), false,
                    cyp3fit.UseBundledCmsisDesc, new CySystemDataValidator(CySystemModel.ValidateBoolVal)));
            }
        }

        protected override void AddVoltageInfos(ICyDcDevice device)
        {
            base.AddVoltageInfos(device);

            string vddaBoostDefault = this.GetDefaultValue(VoltageVariableVdda, device);

            // The threshold is shown with one decimal in invariant culture, and M0S8 devices get
            // their own description text.
            string threshold = this.VddaBoostLowThreshold.ToString("F1", CultureInfo.InvariantCulture);
            string desc = (CyDcUtils.IsM0S8(device)) ? String.Format(cyp3fit.VariableVddaDescM0S8,
                threshold) : String.Format(cyp3fit.VariableVddaDesc, threshold);

            CySystemDataInfo vddaBoostInfo = new CySystemDataInfo(cyp3fit.VariableVddaName, CyExprKind.BOOL, vddaBoostDefault, false,
                desc, new CySystemDataValidator(CySystemModel.ValidateBoolVal));
            this.AddDataInfo(VoltageVariableVdda, vddaBoostInfo);
        }

        protected override void AddAllSettings(ICyDcDevice device)
        {
            // Temperatures are added after the base settings, so AddStaInfos can be overridden
            // without changing the base order.
            base.AddAllSettings(device);

            this.AddStaInfos(device);
        }

        protected override void ReloadDesignInfo(CyFullDesign design)
        {
            // The lock state is refreshed before the base reload, using the VDDA configuration
            // present at that point.
            this.UpdateVarVddaIsValidState();
            base.ReloadDesignInfo(design);
        }

        /// <summary>
        /// Do device specific data update fixup to ensure no breakage, in particular
        /// this sets up the data if the device suddenly doesn't contain a feature
        /// that was previously enabled.
        /// </summary>
        /// <param name="data"></param>
        protected override void DeviceChangedDataFixup(CyDictionary<string, CyResourceEntry> data)
        {
            string defaultTemp;
            // The temperatures come from the newly selected device, so a stored value it does not
            // offer is replaced with its default; an absent entry is left alone.
            var temps = GetTemperatures(DWRMgr.SelectedDevice, out defaultTemp);

            CyResourceEntry oldConfig;
            if (data.TryGetValue(OperatingConditionTemperature, out oldConfig))
            {
                if (!temps.ContainsKey(oldConfig.GetValueAs<string>()))
                {
                    data[OperatingConditionTemperature] = new CyResourceEntry(defaultTemp);
                }
            }
        }

        /// <summary>
        /// Do a guaranteed translation from serialized format to in-memory format
        /// for enumeration data types. If the key is no longer a valid entry the
        /// default value will be used.
        /// </summary>
        /// <param name="data"></param>
        protected override void PerformEnumConfigFixup(CyDictionary<string, CyResourceEntry> data)
        {
            // the original boot config enums were not codegenned and therefore some device have the value serialized as
            // the text, not the enumeration value. We need to coerce those back to valid values
            CyResourceEntry oldBootEntry;
            // Only these three older texts are rewritten; any other value stays unchanged and is
            // then handled by normal enum validation.
            if (data.TryGetValue(BootConfigurationInfo, out oldBootEntry))
            {
                string oldBootVal = oldBootEntry.GetValueAs<string>();
                if (oldBootVal == "Compressed")
                {
                    data.AddOrReplace(BootConfigurationInfo, new CyResourceEntry(AlleMexConfig.COMPRESSED.ToString()));
                }
                else if (oldBootVal == "UnCompressed")
                {
                    data.AddOrReplace(BootConfigurationInfo, new CyResourceEntry(AlleMexConfig.UNCOMPRESSED.ToString()));
                }
                else if (oldBootVal == "DMA")
                {
                    data.AddOrReplace(BootConfigurationInfo, new CyResourceEntry(AlleMexConfig.DMA.ToString()));
                }
            }

            CyResourceEntry oldStaTemp;
            data.TryGetValue(OperatingConditionTemperature, out oldStaTemp);
            CyResourceEntry oldUnusedIo;
            data.TryGetValue("CYDEV_CONFIG_UNUSED_IO", out oldUnusedIo);
        }
        #endregion

        #region ICyVoltageConfigurationQuery Members

        public override string GetVoltageConfigName()
        {
            // The VDD entry key is the name of the voltage configuration.
            return VoltageConfigurationInfoVDD;
        }
        #endregion

        #region ICySRAMConfigurationQuery Members

        bool NorleNo.Common.ProjMgmt.Toolchains.ICySRAMConfigurationQuery.HeapSizeSupported
        {
            get 
            {
                // The heap size is reported as supported only when the entry exists and currently
                // holds a valid value.
                var heapInfo = this.GetSystemData(ReservedHeap);
                return heapInfo != null && heapInfo.IsValid;
            }
        }

        ushort NorleNo.Common.ProjMgmt.Toolchains.ICySRAMConfigurationQuery.HeapSize
        {
            // The value comes from the heap entry through GetValueAsUshort; HeapSizeSupported
            // tells whether that entry exists and is valid.
            get { return this.GetValueAsUshort(ReservedHeap); }
        }

        bool NorleNo.Common.ProjMgmt.Toolchains.ICySRAMConfigurationQuery.StackSizeSupported
        {
            get 
            {
                // This matches HeapSizeSupported but for the stack entry.
                var stackInfo = this.GetSystemData(ReservedStack);
                return stackInfo != null && stackInfo.IsValid;
            }
        }

        ushort NorleNo.Common.ProjMgmt.Toolchains.ICySRAMConfigurationQuery.StackSize
        {
            get { return this.GetValueAsUshort(ReservedStack); }
        }
        #endregion

        #region IAlleMexConfigurationQuery Members

        /// <summary>
        /// The base answer is no compression, so GetHeaders writes "0" for
        /// CYDEV_CONFIGURATION_COMPRESSED unless a subclass overrides this.
        /// </summary>
        public virtual bool CompressionEnabled
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// Subclasses with DMA boot support override this; the base answer is false.
        /// </summary>
        public virtual bool DmaEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// ECC support, ECC enable and storing the configuration in ECC are all false here and are
        /// left to subclasses to override.
        /// </summary>
        public virtual bool EccSupported
        {
            get 
            {
                return false;
            }
        }

        public virtual bool EccEnabled
        {
            get
            {
                return false;
            }
        }

        public virtual bool StoreConfigInEcc
        {
            get 
            {
                return false;
            }
        }

        public virtual bool UseEeprom
        {
            get
            {
                // A device without an EEPROM resource model reports false; otherwise the EEPROM
                // model's hex-file setting decides.
                ICyEepromModel eepromModel = this.DWRMgr.GetResourceModel<ICyEepromModel>(CyResourceType.Eeprom);
                if (eepromModel == null) return false;
                return eepromModel.StoreInHexFile;
            }
        }

        /// <summary>
        /// Retrieves the current Trace Enabled value from the system wide resource page.
        /// Return false and failure if there is a problem retrieving this value.
        /// </summary>
        /// <param name="enabled"></param>
        /// <returns></returns>
        public override CyErr GetTraceEnabled(out bool enabled)
        {
            // The method always returns Ok. A missing entry or a value bool.TryParse rejects both
            // give enabled = false, so callers cannot tell those cases from a real "False".
            CySystemDataInfo data = GetSystemData(EnableTraceInfo);
            if (data != null)
            {
                if (!bool.TryParse(data.Value, out enabled))
                {
                    enabled = false;
                }
            }
            else
            {
                enabled = false;
            }

            return CyErr.Ok;
        }
        #endregion
    }
}
