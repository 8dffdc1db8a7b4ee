/*
 * Keeps the design-wide system settings for one device family: it registers boolean and enum
 * setting entries, derives their defaults, switches their validity and read-only state, and turns
 * them into header pairs and customer NVL bytes. AddConfigInfos and AddDebugInfos build the
 * entries from GetDefaultValue, and UpdateOptionsValidity plus the bootloader-change handler then
 * adjust them from the project variation and bootloader data. PerformDataFixup,
 * HandleProjectFullyLoaded and DeviceChangedDataFixup rewrite stored dictionaries from older key
 * layouts and value texts before they are parsed. m_bootConfigurationEccChanged is shared by
 * OnSettingSystemData and UpdateEccOptionsValidity so that boot-config-in-ECC, cleared when ECC is
 * switched on, can be restored later.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.DRC;
using NorleNo.Framework;


namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Systems
{
    /// <summary>
    /// Implements ICyP3NVLQuery explicitly, so its NVL getters are reached only through an
    /// interface reference; GetSWVEnabled, IsReservedForSystem and GetCustNvlWithoutPor take one
    /// from this.
    /// </summary>
    internal class CyP35SystemModel : CyPkSystemModel, ICyP3NVLQuery
    {
        #region Public Data Members

        /// <summary>
        /// These official names are the keys for GetSystemData, AddDataInfo, the header list and
        /// the stored data dictionaries, so a changed string no longer matches entries saved under
        /// the old name.
        /// </summary>
        public const string BootConfigurationEcc = "CYDEV_CONFIGURATION_ECC";
        public const string InstructCacheEnabledInfo = "CYDEV_INSTRUCT_CACHE_ENABLED";
        public const string ECCEnabledInfo = "CYDEV_ECC_ENABLE";
        public const string FastIMOEnabledInfo = "CYDEV_CONFIG_FASTBOOT_ENABLED";
        public const string DeviceProtectionEnableInfo = "CYDEV_PROTECTION_ENABLE";
        /// <summary>
        /// No data info is registered under this name here; it is only read and removed from stored
        /// data by ConvertDPSEntryForPSoC3AndLP and has a default in GetDefaultValue.
        /// </summary>
        public const string SWVInfo = "CYDEV_SWV_ENABLED";
        public const string WriteOnceNvlInfo = "CYDEV_WO_NVL_ENABLED";
        public const string DebugXRESInfo = "CYDEV_DEBUGGING_XRES";

        #endregion

        #region Private Data Members

        /// <summary>
        /// Returned through the VddaBoostLowThreshold override.
        /// </summary>
        protected const double VDDA_BOOST_LOW_THRESHOLD = 2.7;

        /// <summary>
        /// Set when switching ECC on forced boot-config-in-ECC from True to False; a later
        /// switch-off of ECC clears it and may put True back, so an automatic change is undone at
        /// most once.
        /// </summary>
        private bool m_bootConfigurationEccChanged;
        /// <summary>
        /// Makes ValidateXRESNoDedicatedPin write its warning at most once for the life of this
        /// model instance.
        /// </summary>
        private bool m_hasWarnedNoXRES;

        #endregion

        #region Public Properties

        /// <summary>
        /// True only when the boot configuration entry's text equals cyp3fit.CompressedVal exactly;
        /// any other choice reads as false.
        /// </summary>
        public override bool CompressionEnabled
        {
            get
            {
                return GetSystemData(CyPkSystemModel.BootConfigurationInfo).Value
                    == cyp3fit.CompressedVal;
            }
        }

        /// <summary>
        /// Compares the boot configuration entry with cyp3fit.DMA; GetHeaders reads DMA state
        /// through the IAlleMexConfigurationQuery interface instead.
        /// </summary>
        public override bool DmaEnabled
        {
            get
            {
                return GetSystemData(CyPkSystemModel.BootConfigurationInfo).Value
                    == cyp3fit.DMA;
            }
        }

        public override bool EccSupported { get { return true; } }

        /// <summary>
        /// A missing entry or a value bool.TryParse rejects both give false, so ECC counts as off
        /// unless the stored text parses as true.
        /// </summary>
        public override bool EccEnabled
        {
            get
            {
                bool result;
                CySystemDataInfo dataInfo = GetSystemData(ECCEnabledInfo);
                if (dataInfo != null &&
                    bool.TryParse(dataInfo.Value, out result))
                {
                    return result;
                }
                return false;
            }
        }

        /// <summary>
        /// Needs all five checks: the entry exists, is valid, IsEccConfigValid holds, it is not
        /// read-only and its text parses; any failure gives false, so a read-only entry never
        /// counts as enabled.
        /// </summary>
        public override bool StoreConfigInEcc
        {
            get
            {
                bool enabled;
                CySystemDataInfo dataInfo = GetSystemData(BootConfigurationEcc);
                if (dataInfo != null &&
                    dataInfo.IsValid &&
                    IsEccConfigValid() &&
                    !dataInfo.IsReadOnly &&
                    bool.TryParse(dataInfo.Value, out enabled))
                {
                    return enabled;
                }
                return false;
            }
        }

        /// <summary>
        /// Reads the bootloader data for m_project; for example 2 application images gives true,
        /// while 1 image or no bootloader data gives false.
        /// </summary>
        private bool IsMultiAppLoader
        {
            get
            {
                CyBootloaderData loaderData = CyBootloaderDataMonitor.GetBootloaderData(m_project);
                return loaderData != null && loaderData.ApplicationImages > 1;
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Subscribes to bootloader changes so each change reruns UpdateBootloadableNvlValidity;
        /// Dispose removes the same handler.
        /// </summary>
        public CyP35SystemModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
            BootloaderDataChanged += DoBootloaderDataChanged;
        }

        /// <summary>
        /// The handler is detached only on the explicit-dispose path, before base cleanup runs.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                BootloaderDataChanged -= DoBootloaderDataChanged;
            }
            base.Dispose(wasUser);
        }

        #endregion

        #region Protected overrides

        protected override double VddaBoostLowThreshold { get { return VDDA_BOOST_LOW_THRESHOLD; } }
        protected override void AddConfigInfos(ICyDcDevice device)
        {
            // The boot configuration entry is kept out of the GUI for a PSoC5 project loaded as a
            // multi-app image, the same case UpdateP5DMAConfigValid restricts.
            bool createBootInGui = !IsPSoC5MultiAppLoadable(device);
            CySystemDataInfo bootInfo = CreateBootInfo(device, createBootInGui);
            AddDataInfo(BootConfigurationInfo, bootInfo);

            // ECC must be registered before the boot ECC entry, because IsEccConfigValid on the
            // next lines reads ECCEnabledInfo to set the boot entry's validity.
            string defaultVal = GetDefaultValue(ECCEnabledInfo, device);
            CySystemDataInfo eccInfo = new CySystemDataInfo(cyp3fit.EccName, CyExprKind.BOOL, defaultVal,
                false, cyp3fit.EccDesc, ValidateBoolVal);
            AddDataInfo(ECCEnabledInfo, eccInfo);

            defaultVal = GetDefaultValue(BootConfigurationEcc, device);
            CySystemDataInfo bootCompressInfo = new CySystemDataInfo(cyp3fit.BootEccName, CyExprKind.BOOL, defaultVal,
                false, cyp3fit.BootEccDesc, ValidateBoolVal);
            // With ECC defaulting to False this is true unless the project variation is one of the
            // three excluded by IsEccConfigValid.
            bootCompressInfo.IsValid = IsEccConfigValid();
            AddDataInfo(BootConfigurationEcc, bootCompressInfo);

            defaultVal = GetDefaultValue(InstructCacheEnabledInfo, device);
            CySystemDataInfo instructCachInfo = new CySystemDataInfo(cyp3fit.InstructCacheName, CyExprKind.BOOL, defaultVal,
                false, cyp3fit.InstructCacheDesc, ValidateBoolVal);
            instructCachInfo.IsValid = true;
            AddDataInfo(InstructCacheEnabledInfo, instructCachInfo);

            CyDcResource sysClk = device.GetResource(CyDevCatRsc.IMO_FREQ);
            // Fast IMO boot is offered only when the IMO frequency resource is above 48.0; at
            // exactly 48.0 no entry exists, and GetHeaders then writes "0" for it while
            // GetCfgSpeed reports false.
            if (sysClk.DoubleValue > 48.0)
            {
                defaultVal = GetDefaultValue(FastIMOEnabledInfo, device);
                CySystemDataInfo fastIMOInfo = new CySystemDataInfo(cyp3fit.FastIMOName, CyExprKind.BOOL, defaultVal,
                    false, cyp3fit.FastIMODesc, ValidateBoolVal);
                AddDataInfo(FastIMOEnabledInfo, fastIMOInfo);
            }

            // Clear-SRAM is registered only on PSoC3 devices, so UpdateErrors finds no clear-SRAM
            // entry on other devices and skips that version check.
            if (CyDcUtils.IsPSoC3(device))
            {
                defaultVal = GetDefaultValue(ClearSramInfo, device);
                CySystemDataInfo clearSramInfo = new CySystemDataInfo(cyp3fit.ClearSramName, CyExprKind.BOOL, defaultVal,
                    false, cyp3fit.ClearSramDesc, ValidateBoolVal);
                AddDataInfo(ClearSramInfo, clearSramInfo);
            }

            // Registered under a literal key; GetDefaultValue gives FLOATING for the same literal.
            CySystemDataInfo unusedBondedIOInfo = CreateUnusedBondedIOInfo(device);
            AddDataInfo("CYDEV_CONFIG_UNUSED_IO", unusedBondedIOInfo);
            
            if (CyDcUtils.IsPSoC5(device))
            {
                AddArmSpecificInfos(device);
            }
        }

        protected override void AddDebugInfos(ICyDcDevice device)
        {
            // The base entries are added first, then protection, write-once NVL, optional trace
            // and the XRES option, each with its default from GetDefaultValue.
            base.AddDebugInfos(device);
            string val = GetDefaultValue(DeviceProtectionEnableInfo, device);
            CySystemDataInfo protectionInfo = new CySystemDataInfo(cyp3fit.DeviceProtectName, CyExprKind.BOOL, val,
                false, cyp3fit.DeviceProtectDesc, ValidateBoolVal);
            AddDataInfo(DeviceProtectionEnableInfo, protectionInfo);
            
            val = GetDefaultValue(WriteOnceNvlInfo, device);
            CySystemDataInfo wontInfo = new CySystemDataInfo(cyp3fit.EnableFullChipLockdownName, CyExprKind.BOOL, val,
                false, cyp3fit.EnableFullChipLockdownDesc, ValidateBoolVal);
            AddDataInfo(WriteOnceNvlInfo, wontInfo);
            
            // The trace entry exists only when the optional trace feature is enabled, which also
            // decides whether IsReservedForSystem can ever claim trace pads.
            if (IsFeatureEnabled(CyOptionalEntries.TRACE_ENABLED))
            {
                val = GetDefaultValue(EnableTraceInfo, device);
                CySystemDataInfo traceInfo = new CySystemDataInfo(cyp3fit.EnableTraceDisplayName, CyExprKind.BOOL, val,
                    true, cyp3fit.EnableTraceDesc, ValidateBoolVal);
                AddDataInfo(EnableTraceInfo, traceInfo);
            }

            // Scans all bonded pads; if several match, the last optional-XRES pad and the last
            // dedicated-XRES pad win, and a pad flagged optional is never also taken as dedicated
            // because of the else-if.
            CyPad circuitEmu = null;
            CyPad dedXres = null;
            foreach (CyPad p in device.PinPackage.BondedPads)
            {
                if (p.IsOptionalXres)
                {
                    circuitEmu = p;
                }
                else if (p.IsDedicatedXres)
                {
                    dedXres = p;
                }
            }
            string dispName, dispDesc;
            CySystemDataValidator validator;

            // Whether a dedicated XRES pad exists picks the label, the description and the
            // validator; without one, ValidateXRESNoDedicatedPin is used so unchecking the option
            // writes a warning. A null circuitEmu formats as an empty string.
            if (dedXres != null)
            {
                dispName = cyp3fit.OptionalXRESDedicated;
                dispDesc = string.Format(cyp3fit.OptionalXRESDedicatedDesc, circuitEmu);
                validator = ValidateBoolVal;
            }
            else
            {
                dispName = cyp3fit.OptionalXRESNoDedicated;
                dispDesc = string.Format(cyp3fit.OptionalXRESNoDedicatedDesc, circuitEmu);
                validator = ValidateXRESNoDedicatedPin;
            }

            // GetDefaultValue gives "False" here when any package pin name starts with "XRES", and
            // otherwise falls out of its switch to "True".
            string xresDef = GetDefaultValue(DebugXRESInfo, device);
            CySystemDataInfo xresenInfo = new CySystemDataInfo(dispName, CyExprKind.BOOL,
                xresDef, false, dispDesc, validator);
            AddDataInfo(DebugXRESInfo, xresenInfo);
        }

        protected override string GetDebugDPSDesc(ICyDcDevice device) { return cyp3fit.DebugDPSDesc; }

        public override IList<KeyValuePair<string, string>> GetHeaders()
        {
            bool debugEnabled;
            string settingName;
            // Appends to the base header list; each pair is a name and a text value.
            IList<KeyValuePair<string, string>> headers = base.GetHeaders();
            // GetDebugEnabled returns the inverse of device protection, so protection "False"
            // yields header value "1".
            GetDebugEnabled(out debugEnabled, out settingName);
            headers.Add(new KeyValuePair<string, string>(DebugEnabledInfo, debugEnabled ? "1" : "0"));
            // Fast IMO is registered only above the 48.0 IMO threshold, so when it is absent a "0"
            // is written here to keep the name always present.
            if (!ContainsInfo(FastIMOEnabledInfo))
            {
                headers.Add(new KeyValuePair<string, string>(FastIMOEnabledInfo, "0"));
            }
            CySystemDataInfo bootEccInfo = GetSystemData(BootConfigurationEcc);
            // The boot ECC value is emitted only while its entry is invalid, for instance when ECC
            // is on or the variation excludes it.
            if (!bootEccInfo.IsValid)
            {
                headers.Add(new KeyValuePair<string, string>(BootConfigurationEcc, bootEccInfo.GetDataPrintValue(BootConfigurationEcc)));
            }
            // The value written here is the official name of the fast IMO entry, not its setting.
            headers.Add(new KeyValuePair<string, string>("CYDEV_CONFIGURATION_IMOENABLED", FastIMOEnabledInfo));
            // Reads DmaEnabled through the interface implementation this class carries, not
            // through the public override above.
            IAlleMexConfigurationQuery bootQuery = this;
            headers.Add(new KeyValuePair<string, string>("CYDEV_CONFIGURATION_DMA", bootQuery.DmaEnabled ? "1" : "0"));
            // Each of the four I/O supply pins gets a voltage header and a millivolt header from
            // the pin voltage helpers.
            headers.Add(new KeyValuePair<string, string>("CYDEV_VIO0", GetPinVoltage("VDDIO0")));
            headers.Add(new KeyValuePair<string, string>("CYDEV_VIO1", GetPinVoltage("VDDIO1")));
            headers.Add(new KeyValuePair<string, string>("CYDEV_VIO2", GetPinVoltage("VDDIO2")));
            headers.Add(new KeyValuePair<string, string>("CYDEV_VIO3", GetPinVoltage("VDDIO3")));
            headers.Add(new KeyValuePair<string, string>("CYDEV_VIO0_MV", GetMilliVoltValue("VDDIO0")));
            headers.Add(new KeyValuePair<string, string>("CYDEV_VIO1_MV", GetMilliVoltValue("VDDIO1")));
            headers.Add(new KeyValuePair<string, string>("CYDEV_VIO2_MV", GetMilliVoltValue("VDDIO2")));
            headers.Add(new KeyValuePair<string, string>("CYDEV_VIO3_MV", GetMilliVoltValue("VDDIO3")));
            return headers;
        }

        /// <summary>
        /// After the base stores a setting, a change to ECC is propagated to boot-config-in-ECC,
        /// both in the pending data3 dictionary and in the live entry, so saved data and model
        /// agree.
        /// </summary>
        protected override void OnSettingSystemData(string officialName, CyDictionary<string, CyResourceEntry> data3)
        {
            base.OnSettingSystemData(officialName, data3);
            if (officialName == ECCEnabledInfo)
            {
                CySystemDataInfo bootInfo = GetSystemData(BootConfigurationEcc);
                CySystemDataInfo eccInfo = GetSystemData(ECCEnabledInfo);
                if (bootInfo != null && eccInfo != null)
                {
                    // Comparisons use the exact text "True" or "False" from bool.ToString, so a
                    // value spelled in other case does not match here.
                    if (eccInfo.Value == true.ToString())
                    {
                        // Example: ECC set to "True" while boot ECC is valid and "True" writes
                        // "False" into data3 and the entry and sets the flag for a later restore.
                        if (bootInfo.IsValid && bootInfo.Value == true.ToString())
                        {
                            m_bootConfigurationEccChanged = true;
                            data3.AddOrReplace(BootConfigurationEcc, new CyResourceEntry(false.ToString()));
                            bootInfo.pvt_SetValue(false.ToString());
                        }
                    }
                    else
                    {
                        // Restoring needs the flag from an earlier forced change and the boot
                        // entry still valid and "False"; the flag is cleared either way so the
                        // restore is tried only once.
                        if (m_bootConfigurationEccChanged)
                        {
                            m_bootConfigurationEccChanged = false;
                            if (bootInfo.IsValid && bootInfo.Value == false.ToString())
                            {
                                data3.AddOrReplace(BootConfigurationEcc, new CyResourceEntry(true.ToString()));
                                bootInfo.pvt_SetValue(true.ToString());
                            }
                        }
                    }
                    // Validity is recomputed last so it reflects the ECC value just stored.
                    bootInfo.IsValid = IsEccConfigValid();
                }
            }
        }

        /// <summary>
        /// WOL first forces the write-once entry invalid and False; the bootloadable step may copy
        /// ECC from bootloader NVL, so the ECC pass runs last to see that value.
        /// </summary>
        public override void UpdateOptionsValidity()
        {
            base.UpdateOptionsValidity();
            UpdateWOLIsValidState();
            UpdateP5DMAConfigValid();
            UpdateBootloadableNvlValidity();
            UpdateEccOptionsValidity();
        }

        public override void HandleProjectFullyLoaded()
        {
            // Converts the old DPS and SWV layout in stored data before the base finishes load
            // handling and parses it.
            PerformPSoC35Fixup();
            base.HandleProjectFullyLoaded();
        }

        /// <summary>
        /// Converts older stored layouts to the DEVICE_20 key. Example: DataVersion 1 with only
        /// DEVICE_CONFIG data takes that dictionary, adds instruction cache "True" on a PSoC5
        /// device or "False" otherwise, runs the 2-to-3 conversions, stores the result under
        /// DEVICE_20 and removes DEVICE_CONFIG.
        /// </summary>
        public override void PerformDataFixup(ICyDWRDataFixup dataFixup)
        {
            CyDictionary<string, CyResourceEntry> newData3;
            CyDictionary<string, CyResourceEntry> newData2;
            CyDictionary<string, CyResourceEntry> newData1;
            if (!DWRMgr.TryGetAssociatedData(CyResourceDWRKey.DEVICE_20, out newData3))
            {
                if (!DWRMgr.TryGetAssociatedData(CyResourceDWRKey.DEVICE_10, out newData2))
                {
                    if (!DWRMgr.TryGetAssociatedData(CyResourceDWRKey.DEVICE_CONFIG, out newData1))
                    {
                        // With no stored data at all, versions 0 and 1 start from an empty
                        // dictionary; later versions leave conversion to the base.
                        if (dataFixup.DataVersion == 0 || dataFixup.DataVersion == 1)
                        {
                            newData1 = new CyDictionary<string, CyResourceEntry>();
                        }
                        else
                        {
                            base.PerformDataFixup(dataFixup);
                            return;
                        }
                    }
                    newData2 = newData1;
                    // The instruction cache default is added only on this path, so DEVICE_10 data
                    // is converted without it.
                    if (dataFixup.DataVersion < 2)
                    {
                        bool p5 = CyDcUtils.IsPSoC5(((ICySelectedDeviceQuery)DWRMgr).SelectedDevice);
                        CyResourceEntry entry = new CyResourceEntry(p5.ToString());
                        newData2.AddOrReplace(InstructCacheEnabledInfo, entry);
                    }
                }

                newData3 = PerformVersion2ToVersion3Fixup(newData2);

                dataFixup.FixupAssociatedData(CyResourceType.DEVICE_CONFIG,
                    CyResourceDWRKey.DEVICE_20, newData3);
            }

            // The legacy keys are removed whenever DWRMgr still reports them, also when DEVICE_20
            // already existed and no conversion ran.
            if (DWRMgr.TryGetAssociatedData(CyResourceDWRKey.DEVICE_10, out newData2))
                dataFixup.RemoveAssociatedData(CyResourceType.DEVICE_CONFIG, CyResourceDWRKey.DEVICE_10);

            if (DWRMgr.TryGetAssociatedData(CyResourceDWRKey.DEVICE_CONFIG, out newData1))
                dataFixup.RemoveAssociatedData(CyResourceType.DEVICE_CONFIG, CyResourceDWRKey.DEVICE_CONFIG);

            base.PerformDataFixup(dataFixup);
        }

        protected override void UpdateErrors()
        {
            base.UpdateErrors();

            // Adds an error at the boot ECC entry when both ECC and store-config-in-ECC read as
            // true.
            if (EccEnabled && StoreConfigInEcc)
            {
                IEnumerable<CyDocLoc> fixes = base.CreateDocLocs(BootConfigurationEcc);

                const string Key =
                    "Cannot store configuration data in ECC memory when error correction is enabled";
                pft.EccError(base.NoticeSet, CyResourceModel.GetProjectId(base.DWRMgr), this, fixes, Key);
            }
            // Checks the boot component's version against two thresholds; for example version 1.10
            // is below both, so clear-SRAM True and, on PSoC5, bundled CMSIS False each add an
            // error, while version 2.0 only triggers the CMSIS check.
            if (m_project != null && m_project.BootComponent != null)
            {
                string bootCompName = m_project.BootComponent.ComponentName;
                if (!string.IsNullOrEmpty(bootCompName))
                {
                    CyCompName bootComponentName = new CyCompName(bootCompName);
                    CyVersion bootComponentVersion = bootComponentName.Version;
    
                    CyVersion badVersionCheck = new CyVersion(1, 20);
                    CyVersion oldVersionCheck = new CyVersion(3, 30);
                    if (bootComponentVersion.CompareTo(badVersionCheck) < 0)
                    {
                        CySystemDataInfo dataInfo = GetSystemData(ClearSramInfo);
                        if (dataInfo != null)
                        {
                            // The error is raised only when clear-SRAM parses as true.
                            if (bool.TryParse(dataInfo.Value, out bool clearSram) && clearSram)
                            {
                                AddComponentTooOldForSettingError(ClearSramInfo, bootCompName, badVersionCheck);
                            }
                        }
                    }

                    if (bootComponentVersion.CompareTo(oldVersionCheck) < 0)
                    {
                        // The bundled CMSIS check applies to PSoC5 devices only and fires when the
                        // entry is exactly "False".
                        if (CyDcUtils.IsPSoC5(((ICySelectedDeviceQuery)DWRMgr).SelectedDevice))
                        {
                            CySystemDataInfo useBundledCmsis = GetSystemData(UseBundledCmsis);
                            if (useBundledCmsis != null)
                            {
                                if (useBundledCmsis.Value == false.ToString())
                                {
                                    AddComponentTooOldForSettingError(UseBundledCmsis, bootCompName, oldVersionCheck);
                                }
                            }
                        }    
                    }                   
                }
            }

        }

        #endregion

        #region Support Methods

        /// <summary>
        /// In the two multi-application variations, fast IMO, ECC and optional XRES become
        /// read-only and, when the bootloader's device fully matches the selected one, take their
        /// values from the bootloader's customer NVL; other variations make them and DPS editable
        /// again. Listeners are notified at the end in every case.
        /// </summary>
        private void UpdateBootloadableNvlValidity()
        {
            CySystemDataInfo fastIMOData = GetSystemData(FastIMOEnabledInfo);
            CySystemDataInfo ECCData = GetSystemData(ECCEnabledInfo);
            CySystemDataInfo optionalXResenData = GetSystemData(DebugXRESInfo);
            CySystemDataInfo dpsData = GetSystemData("CYDEV_DEBUGGING_DPS");
            if (m_projectVariation == DralaLixProjectVariation.MULTI_AP || m_projectVariation == DralaLixProjectVariation.MULTI_AP_C2)
            {
                string ReadOnlyForBootloadable = cyp3fit.NotValidForBootloadable;

                CyBootloaderData loaderConfig = CyBootloaderDataMonitor.GetBootloaderData(m_project);
                if (loaderConfig != null &&
                    loaderConfig.IsValid)
                {
                    // The bootloader stores a numeric silicon revision, which is mapped back to a
                    // revision object to fetch the exact device before comparing resources.
                    ICyDcCatalog catalog = CyDcPlugin.GetAppPlugin().DeviceCatalog;
                    ICyDcDevice dev = catalog.GetDevice(loaderConfig.SelectedDeviceID);
                    CyDcSiliconRev revision = dev.HardwareDie.GetReverseSiliconRevMapping((int)loaderConfig.SelectedDeviceRev);
                    ICyDcDevice device = catalog.GetDevice(loaderConfig.SelectedDeviceID, revision);
                    if (device.CheckResourceCompatability(((ICySelectedDeviceQuery)DWRMgr).SelectedDevice) == CyIdMatchType.FULL_MATCH)
                    {
                        fastIMOData.pvt_SetValue(loaderConfig.CustomerNvlSettings.FastIMO.ToString());
                        ECCData.pvt_SetValue(loaderConfig.CustomerNvlSettings.EccEnabled.ToString());
                        optionalXResenData.pvt_SetValue(loaderConfig.CustomerNvlSettings.OptionalXres.ToString());
                        CySystemDataInfoEnum dpsDataEnum = dpsData as CySystemDataInfoEnum;
                        // JTAG and disabled DPS are fixed and read-only; SWD, SWD with SWV or
                        // remapped none let the user pick between the two SWD choices; any other
                        // value selects SWD with SWV and leaves the editable state as it was.
                        switch (loaderConfig.CustomerNvlSettings.DPS)
                        {
                            case CyP3CustNvl.DebugPortSelect.DPS_5_WIRE_JTAG:
                                dpsDataEnum.pvt_SetValidValues(AllBootloadableDebugDPS());
                                dpsData.pvt_SetValue(cyfitlib.DPSFiveWireJTAGValue);
                                dpsData.MakeReadonly(ReadOnlyForBootloadable);
                                break;
                            case CyP3CustNvl.DebugPortSelect.DPS_4_WIRE_JTAG:
                                dpsDataEnum.pvt_SetValidValues(AllBootloadableDebugDPS());
                                dpsData.pvt_SetValue(cyfitlib.DPSFourWireJTAGValue);
                                dpsData.MakeReadonly(ReadOnlyForBootloadable);
                                break;
                            case CyP3CustNvl.DebugPortSelect.DPS_SWD_OR_SWD_SWV:
                            case CyP3CustNvl.DebugPortSelect.DPS_NONE_REMAP:
                                {
                                    Dictionary<string, string> validVals = new Dictionary<string, string>();
                                    validVals[CySystemModel.CyDebugDPS.DPS_SWD.ToString()] = cyfitlib.DPSSWDValue;
                                    validVals[CySystemModel.CyDebugDPS.DPS_SWD_SWV.ToString()] = cyfitlib.DPSSWDSWVValue;
                                    dpsDataEnum.pvt_SetValidValues(validVals);

                                    // A value outside the two SWD choices is replaced with SWD
                                    // plus SWV so the selection stays within the new valid list.
                                    if (dpsData.Value != cyfitlib.DPSSWDSWVValue && dpsData.Value != cyfitlib.DPSSWDValue)
                                    {
                                        dpsData.pvt_SetValue(cyfitlib.DPSSWDSWVValue);
                                    }
                                    dpsData.MakeEditable();
                                }
                                break;
                            case CyP3CustNvl.DebugPortSelect.DPS_DISABLED:
                                dpsDataEnum.pvt_SetValidValues(AllBootloadableDebugDPS());
                                dpsData.pvt_SetValue(cyfitlib.DPSDisableValue);
                                dpsData.MakeReadonly(ReadOnlyForBootloadable);
                                break;
                            default:
                                dpsDataEnum.pvt_SetValidValues(AllBootloadableDebugDPS());
                                dpsData.pvt_SetValue(cyfitlib.DPSSWDSWVValue);
                                break;
                        }
                    }
                }
                // These three become read-only in multi-application projects even when bootloader
                // data is missing, invalid or for another device, in which case they keep their
                // current values.
                fastIMOData.MakeReadonly(ReadOnlyForBootloadable);
                ECCData.MakeReadonly(ReadOnlyForBootloadable);
                optionalXResenData.MakeReadonly(ReadOnlyForBootloadable);
            }
            else
            {
                fastIMOData.MakeEditable();
                ECCData.MakeEditable();
                optionalXResenData.MakeEditable();
                dpsData.MakeEditable();
            }
            this.OnModelChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Builds a new map from each of the five DPS enum names to its display value on every
        /// call, so callers can hand it straight to pvt_SetValidValues.
        /// </summary>
        private Dictionary<string, string> AllBootloadableDebugDPS()
        {
            Dictionary<string, string> validVals = new Dictionary<string, string>();
            validVals[CySystemModel.CyDebugDPS.DPS_SWD.ToString()] = cyfitlib.DPSSWDValue;
            validVals[CySystemModel.CyDebugDPS.DPS_SWD_SWV.ToString()] = cyfitlib.DPSSWDSWVValue;
            validVals[CySystemModel.CyDebugDPS.DPS_4_WIRE_JTAG.ToString()] = cyfitlib.DPSFourWireJTAGValue;
            validVals[CySystemModel.CyDebugDPS.DPS_5_WIRE_JTAG.ToString()] = cyfitlib.DPSFiveWireJTAGValue;
            validVals[CySystemModel.CyDebugDPS.DPS_DISABLED.ToString()] = cyfitlib.DPSDisableValue;
            return validVals;
        }

        private void UpdateP5DMAConfigValid()
        {
            // PSoC5LP DMA isn't supported if we're in multiapp loadable mode, so remove the option for the user
            CySystemDataInfoEnum bootData = (CySystemDataInfoEnum)GetSystemData(CyPkSystemModel.BootConfigurationInfo);
            // When a PSoC5 multi-app loadable project has DMA as value or as an option, the
            // options are rebuilt without DMA; a DMA selection becomes compressed, a message is
            // written and the project is marked modified.
            if (IsPSoC5MultiAppLoadable(((ICySelectedDeviceQuery)DWRMgr).SelectedDevice))
            {
                if (bootData != null && (bootData.Value == cyp3fit.DMAVal || IsContainDMA(bootData)))
                {
                    Dictionary<string, string> validValues = CreateBootOptions(false);
                    bootData.pvt_SetValidValues(validValues);
                    if (bootData.Value == cyp3fit.DMAVal)
                    {
                        bootData.pvt_SetValue(cyp3fit.CompressedVal);
                        DWRMgr.MsgMgr.WriteLine(cyp3fit.PSoC5NoDMA);
                        ((CyDWRMgr)DWRMgr).SetIsModifiedState(true);
                    }
                }
            }
            else if (!IsContainDMA(bootData))
            {
                // Outside that case the full option set with DMA is restored only if DMA is
                // currently missing from the options.
                Dictionary<string, string> validValues = CreateBootOptions(true);
                bootData.pvt_SetValidValues(validValues);
            }
        }

        /// <summary>
        /// Scans every valid display value for cyp3fit.DMAVal; the loop runs to the end, but the
        /// result is the same as stopping at the first match.
        /// </summary>
        private static bool IsContainDMA(CySystemDataInfoEnum info)
        {
            bool dmaContains = false;
            foreach (string validValue in info.ValidValues.Values)
            {
                if (validValue == cyp3fit.DMAVal)
                {
                    dmaContains = true;
                }
            }
            return dmaContains;
        }

        /// <summary>
        /// False for the 1P8 multi-AP, 1P8 multi-AP C2 and custom DWR variations; otherwise true
        /// when the ECC entry is absent or parses as false. Example: variation MULTI_AP with ECC
        /// "False" gives true, and ECC "True" or unparsable text gives false.
        /// </summary>
        private bool IsEccConfigValid()
        {
            bool eccEnabled;
            CySystemDataInfo eccEnabledData = GetSystemData(ECCEnabledInfo);
            return (m_projectVariation != DralaLixProjectVariation.PSOC_1P8_MULTI_AP &&
                m_projectVariation != DralaLixProjectVariation.PSOC_1P8_MULTI_AP_C2 &&
                m_projectVariation != DralaLixProjectVariation.CUSTOM_DWR &&
                (eccEnabledData == null ||
                (bool.TryParse(eccEnabledData.Value, out eccEnabled) && !eccEnabled)));
        }

        /// <summary>
        /// Repeats the ECC-to-boot-ECC rule of OnSettingSystemData, but changes only the live
        /// entries and writes nothing into stored data.
        /// </summary>
        private void UpdateEccOptionsValidity()
        {
            CySystemDataInfo bootInfo = GetSystemData(BootConfigurationEcc);
            CySystemDataInfo eccInfo = GetSystemData(ECCEnabledInfo);
            if (bootInfo != null && eccInfo != null)
            {
                if (eccInfo.Value == true.ToString())
                {
                    if (bootInfo.IsValid && bootInfo.Value == true.ToString())
                    {
                        m_bootConfigurationEccChanged = true;
                        bootInfo.pvt_SetValue(false.ToString());
                    }
                }
                else if (m_bootConfigurationEccChanged)
                {
                    m_bootConfigurationEccChanged = false;
                    if (bootInfo.IsValid && bootInfo.Value == false.ToString())
                    {
                        bootInfo.pvt_SetValue(true.ToString());
                    }
                }

                // The three excluded variations always leave boot-config-in-ECC invalid; other
                // variations follow IsEccConfigValid.
                if (m_projectVariation == DralaLixProjectVariation.PSOC_1P8_MULTI_AP ||
                    m_projectVariation == DralaLixProjectVariation.PSOC_1P8_MULTI_AP_C2 ||
                    m_projectVariation == DralaLixProjectVariation.CUSTOM_DWR)
                {
                    bootInfo.IsValid = false;
                }
                else
                {
                    bootInfo.IsValid = IsEccConfigValid();
                }
            }
        }

        /// <summary>
        /// True for a PSoC5 device with a project that is either MULTI_AP with more than one
        /// application image, or MULTI_AP_C2 whatever its image count.
        /// </summary>
        private bool IsPSoC5MultiAppLoadable(ICyDcDevice device)
        {
            return IsPSoC5(device) && m_project != null &&
                ((m_project.BuildVariation == DralaLixProjectVariation.MULTI_AP && IsMultiAppLoader) ||
                 m_project.BuildVariation == DralaLixProjectVariation.MULTI_AP_C2);
        }

        /// <summary>
        /// A null device gives false instead of reaching CyDcUtils.
        /// </summary>
        internal static bool IsPSoC5(ICyDcDevice device)
        {
            return device != null && CyDcUtils.IsPSoC5(device);
        }

        /// <summary>
        /// Runs on each validity update and design reload, forcing the write-once entry to invalid
        /// and "False", so GetIsDesignLocked reads false and GetWoNvl picks its second word.
        /// </summary>
        private void UpdateWOLIsValidState()
        {
            CySystemDataInfo data = GetSystemData(WriteOnceNvlInfo);
            if (data != null)
            {
                data.IsValid = false;
                data.pvt_SetValue(false.ToString());
            }
        }

        private void PerformPSoC35Fixup(CyDictionary<string, CyResourceEntry> data)
        {
            // The DRC model is used only to receive a conversion message when one is found.
            ICyResourceModel drc = DWRMgr.GetResourceModel(CyResourceType.DRC);
            ICyPSoCConversionNotifier conversionNotifier = null;
            if (drc != null)
            {
                conversionNotifier = drc as ICyPSoCConversionNotifier;
            }

            // An empty dictionary needs no conversion.
            if (data.Keys.Count <= 0)
            {
                return;
            }

            // These changes need to be in here to convert the old .cydwr files before they are parsed
            if (ConvertDPSEntryForPSoC3AndLP(data))
            {
                if (conversionNotifier != null)
                {
                    conversionNotifier.AppendToConverstionMessage(cyp3fit.PSoC35DebugSelectConversion, true);
                }
            }
        }

        /// <summary>
        /// Convert the old versions where the SWD and SWV were in separate selectors to the new versions
        /// where there is only one debug mode selector
        /// </summary>
        private bool ConvertDPSEntryForPSoC3AndLP(CyDictionary<string, CyResourceEntry> data)
        {
            // Example: stored {DPS "DPS_SWD", SWV "True"} becomes {DPS "DPS_SWD_SWV"}, the live
            // DPS entry takes the SWD plus SWV display value and the dictionary is written back.
            // Stored data uses enum names while the live entry uses display text, and the SWV test
            // needs exactly "True".
            bool dataWasChanged = false;
            if (data.TryGetValue("CYDEV_DEBUGGING_DPS", out CyResourceEntry entry))
            {
                string value2 = entry.GetValueAs<string>();
                if (value2 == NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel.CyDebugDPS.DPS_SWD.ToString() &&
                    data.TryGetValue(NorleNo.Device.FitterPSoC.P35.DesignWideResources.Systems.CyP35SystemModel.SWVInfo, out CyResourceEntry swvEntry))
                {
                    string swvVal = swvEntry.GetValueAs<string>();
                    if (swvVal == bool.TrueString)
                    {
                        if (TryGetDataInfo("CYDEV_DEBUGGING_DPS", out CySystemDataInfo dpsInfo) &&
                            dpsInfo != null &&
                            dpsInfo.Value != cyfitlib.DPSSWDSWVValue)
                        {
                            dpsInfo.pvt_SetValue(cyfitlib.DPSSWDSWVValue);
                        }
                        data.AddOrReplace("CYDEV_DEBUGGING_DPS", new CyResourceEntry(NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel.CyDebugDPS.DPS_SWD_SWV.ToString()));
                        // We don't have a data info for this, so just remove it
                        data.Remove(SWVInfo);
                        SetDataInDWRMgr(data);
                        dataWasChanged = true;
                    }
                }
            }
            return dataWasChanged;
        }

        private void PerformPSoC35Fixup()
        {
            // Reads the stored DEVICE_20 dictionary and passes it to the DPS conversion.
            CyDictionary<string, CyResourceEntry> data = GetStoredData(CyResourceDWRKey.DEVICE_20);
            if (data == null)
            {
                data = GetStoredData(CyResourceDWRKey.DEVICE_20);
            }

            PerformPSoC35Fixup(data);
        }

        protected override void ReloadDesignInfo(CyFullDesign design)
        {
            // The write-once entry is reset before the base reloads design info.
            UpdateWOLIsValidState();
            base.ReloadDesignInfo(design);
        }

        private void DoBootloaderDataChanged(object sender, CyBootloaderEventArgs e)
        {
            // Bootloader changes can alter the copied NVL values and read-only states, so they are
            // recomputed each time.
            UpdateBootloadableNvlValidity();
        }

        #region ICyP3NVLQuery Members

        CyErr ICyP3NVLQuery.GetXresmen(out bool xresmen)
        {
            // Always returns Ok; a missing entry or unparsable text reads as XRES disabled.
            CySystemDataInfo info = GetSystemData(CyP35SystemModel.DebugXRESInfo);
            if (info == null ||
                !bool.TryParse(info.Value, out xresmen))
            {
                xresmen = false;
            }
            return CyErr.Ok;
        }

        CyErr ICyP3NVLQuery.GetDps(out int dps)
        {
            CyDebugDPS dpsData;
            // Passes the enum lookup's error back but still gives SWD plus SWV as a value when it
            // fails.
            CyErr err = GetEnumData("CYDEV_DEBUGGING_DPS", out dpsData);
            dps = err.IsOk ? (int)dpsData : (int)CyDebugDPS.DPS_SWD_SWV;
            return err;
        }

        CyErr ICyP3NVLQuery.GetCfgSpeed(out bool cfgspeed)
        {
            // False, with Ok, when the fast IMO entry does not exist, for example at an IMO
            // frequency of 48.0 or below, or when its text does not parse.
            CySystemDataInfo info = GetSystemData(CyP35SystemModel.FastIMOEnabledInfo);
            cfgspeed = (info == null || !bool.TryParse(info.Value, out cfgspeed)) ? false : cfgspeed;
            return CyErr.Ok;
        }

        CyErr ICyP3NVLQuery.GetWoNvl(out uint woNvl)
        {
            bool lockDesign;
            CyErr err = GetIsDesignLocked(out lockDesign);
            // Chooses between two fixed 32-bit words: the first only when the lock flag was read
            // without error as true, the second otherwise, including a parse error.
            woNvl = (err.IsOk && lockDesign != false) ? 0x50536F43u : 0xAFAC90BCu;
            return err;
        }

        CyErr ICyP3NVLQuery.GetCustNvl(out byte[] custNvl)
        {
            CyErr err = CyErr.Ok;

            // Starts from the POR and phase-delay bytes read from the fit file; when that read
            // fails its error is returned and no setting bits are merged.
            err = GetNVLDataFromFitFile(out custNvl);

            if (err.IsOk)
            {
                byte[] custNvlWithoutPor = GetCustNvlWithoutPor();
                // Both arrays are 4 bytes, and the setting bits are ORed in byte by byte without
                // clearing POR bits.
                for (int i = 0; i < custNvl.Length; i++)
                {
                    custNvl[i] |= custNvlWithoutPor[i];
                }
            }
            return err;
        }

        #endregion

        public override CyDocLoc CreateDocLoc(CySystemModelDocLocIssue reason)
        {
            string loc = string.Empty;

            // Protection and debug-enabled both point at the protection entry, because debug
            // enabled is derived as its inverse; reasons not listed give an empty location.
            switch (reason)
            {
                case CySystemModelDocLocIssue.DeviceProtection:
                case CySystemModelDocLocIssue.DebugEnabled:
                    loc = CyP35SystemModel.DeviceProtectionEnableInfo;
                    break;
                case CySystemModelDocLocIssue.DesignLocked:
                    loc = CyP35SystemModel.WriteOnceNvlInfo;
                    break;
            }
            return CreateDocLoc(loc);
        }

        public override bool IsReservedForSystem(CyPad pad, out string sysUse)
        {
            bool systemEnabled;
            CyErr err;
            // Checks run in order and the first claim wins: trace pads when trace is on, SWV pads
            // when SWV is on, the optional XRES pad when XRES is enabled, then pads for the DPS
            // mode.
            err = GetTraceEnabled(out systemEnabled);
            if (err.IsOk)
            {
                if (systemEnabled && pad.IsTrace)
                {
                    sysUse = "Trace Debug";
                    return true;
                }
            }
            err = GetSWVEnabled(out systemEnabled);
            if (err.IsOk)
            {
                if (systemEnabled && pad.IsSwv)
                {
                    sysUse = "SWD Debug";
                    return true;
                }
            }
            ICyP3NVLQuery query = this as ICyP3NVLQuery;
            if (query != null)
            {
                bool xres;
                err = query.GetXresmen(out xres);
                if (err.IsOk)
                {
                    if (xres && pad.IsOptionalXres)
                    {
                        sysUse = "XRES";
                        return true;
                    }
                }
                int dps;
                err = query.GetDps(out dps);
                if (err.IsOk)
                {
                    switch ((CyDebugDPS)dps)
                    {
                        // For the JTAG and SWD cases sysUse is set even when the pad is not
                        // claimed and false is returned; SWD claims exclude USB I/O pads, and a
                        // disabled DPS claims nothing.
                        case CyDebugDPS.DPS_5_WIRE_JTAG:
                            sysUse = "JTAG Debug";
                            return pad.IsJtag5;

                        case CyDebugDPS.DPS_4_WIRE_JTAG:
                            sysUse = "JTAG Debug";
                            return pad.IsJtag4;

                        case CyDebugDPS.DPS_SWD:
                        case CyDebugDPS.DPS_SWD_SWV:
                            sysUse = "SWD Debug";
                            return (!pad.IsUSBIO && pad.IsSwd);
                    }
                }
            }
            sysUse = string.Empty;
            return false;
        }

        private CyErr ValidateXRESNoDedicatedPin(CySystemDataInfo data, string value)
        {
            // Boolean validation runs first; the warning below fires only for a valid exact
            // "False", once per instance.
            CyErr err = ValidateBoolVal(data, value);

            // Notify the user as they need to provide a way to remove pins for XRES
            // While the Hardware Design Guidelines for PSOC3 states that can have a pin be
            // XRES in project if there's no dedicated XRES pin though project it doesn't work 
            // in 3APIs. Additionally using a XRES pin to program in PSOC 3 through 3APIs only gives a
            // warning "critical -- XRES". While the Hardware Design Guidelines for PSOC5 states that you
            // can use GPIO pin in your design for xres, it doesn't seem to work in 3apis. 
            // This device may not be programmable if XRES pin is changed in code. OK?
            if (err.IsOk && !m_hasWarnedNoXRES && value == bool.FalseString)
            {
                m_hasWarnedNoXRES = true;

                CyStsMsgMgr msgMgr = CyApp.GetCurrentApp().MessageManager;
                msgMgr.WriteLine(cyp3fit.OptionalXRESNoDedicatedUnchecked);

                // In the graphical application the build output display is selected and activated
                // so the warning is seen.
                if (CyApp.GetCurrentApp().IsGraphical)
                {
                    CyOutputWindow tWindow = CyOutputPlugin.GetAppPlugin().OutputWindow;
                    tWindow.SetSelectedDisplay(CyAutoFwkOutputDisplay.BUILD);
                    tWindow.UserActivate();
                }
            }

            return err;
        }

        protected override string GetDefaultValue(string infoOfficialName, ICyDcDevice device)
        {
            // Boolean defaults are the texts "True" or "False" from bool.ToString; names not
            // listed return an empty string.
            switch (infoOfficialName)
            {
                case BootConfigurationInfo:
                    return CyPkSystemModel.AlleMexConfig.COMPRESSED.ToString();

                case BootConfigurationEcc:
                    bool eccCompress = true;
                    return eccCompress.ToString();

                case "CYDEV_CONFIG_UNUSED_IO":
                    return CyUnusedBondedIOsOption.FLOATING.ToString();

                case CyPkSystemModel.ReservedHeap:
                    return "0x80";

                // Example: if the SRAM size comes back as 4096 bytes, 4096 / 4 = 1024 gives
                // "0x0400"; 65536 bytes gives 16384, capped to 2048, so "0x0800".
                case CyPkSystemModel.ReservedStack:
                    return String.Format("0x{0:x4}",
                        Math.Min(CyDcUtils.GetMemSizeInBytes(device, CyDevCatRsc.SRAM_KB) / 4u, 2048u));

                case CyP35SystemModel.FastIMOEnabledInfo:
                case CyP35SystemModel.ClearSramInfo:
                case CyP35SystemModel.SWVInfo:
                    bool enabled = true;
                    return enabled.ToString();

                case CyP35SystemModel.WriteOnceNvlInfo:
                case CyP35SystemModel.DeviceProtectionEnableInfo:
                case CyP35SystemModel.ECCEnabledInfo:
                case CyPkSystemModel.EnableTraceInfo:
                case CyPkSystemModel.VoltageVariableVdda:
                    bool bool_false = false;
                    return bool_false.ToString();

                case CyPkSystemModel.UseBundledCmsis:
                case CyP35SystemModel.InstructCacheEnabledInfo:
                    bool bool_true = true;
                    return bool_true.ToString();

                // "False" when any package pin name starts with "XRES"; otherwise the switch falls
                // through to the "True" after it.
                case CyP35SystemModel.DebugXRESInfo:
                    foreach (CyPin pin in device.PinPackage.Pins)
                    {
                        if (pin.Name.StartsWith("XRES"))
                        {
                            bool optionalResxPinEnabled = false;
                            return optionalResxPinEnabled.ToString();
                        }
                    }
                    break;

                case "CYDEV_DEBUGGING_DPS":
                    return CyPkSystemModel.CyDebugDPS.DPS_SWD_SWV.ToString();

                case CyPkSystemModel.VoltageConfigurationInfoVDD:
                    return "5.0";

                default:
                    return string.Empty;
            }
            return true.ToString();
        }

        protected override void DeviceChangedDataFixup(CyDictionary<string, CyResourceEntry> data)
        {
            // The DPS conversion runs on the new device's data before the base applies its own
            // fixups.
            PerformPSoC35Fixup(data);
            base.DeviceChangedDataFixup(data);
        }

        #endregion

        #region Special fixup methods for data conversion

        // map device 2.0 to 3.0
        private CyDictionary<string, CyResourceEntry> PerformVersion2ToVersion3Fixup(CyDictionary<string, CyResourceEntry> data2)
        {
            // Builds a new dictionary from data2 and applies in order: VDDIO key renames,
            // debug-enable to protection, DMA removal for PSoC5 multi-app, then enum text to enum
            // names.
            CyDictionary<string, CyResourceEntry> newEntries = new CyDictionary<string, CyResourceEntry>(data2);
            PerformVddioFixup(newEntries);
            PerformDebugEnableFixup(newEntries);
            PerformP5DMAConfigFixup(newEntries);
            PerformEnumConfigFixup(newEntries);
            return newEntries;
        }

        private static bool PerformVddioFixup(CyDictionary<string, CyResourceEntry> data)
        {
            // Keys are the new VDDIO names and values the old VIO names, so the loop moves each
            // old entry's text under its new key and drops the old key, overwriting any VDDIO
            // value already there.
            Dictionary<string, string> conversion = new Dictionary<string, string>()
            {
                {"VDDIO0", "VIO0"},
                {"VDDIO1", "VIO1"},
                {"VDDIO2", "VIO2"},
                {"VDDIO3", "VIO3"}
            };
            bool changed = false;
            foreach (string entryv3 in conversion.Keys)
            {
                string entryv2 = conversion[entryv3];
                if (data.ContainsKey(entryv2))
                {
                    changed = true;
                    string str = data[entryv2].GetValueAs<string>();
                    CyResourceEntry entry = new CyResourceEntry(str);
                    data.AddOrReplace(entryv3, entry);
                    data.Remove(entryv2);
                }
            }
            return changed;
        }

        private static bool PerformDebugEnableFixup(CyDictionary<string, CyResourceEntry> data)
        {
            bool changed = false;
            // Runs only when the old debug-enabled key exists and no protection key does; for
            // example debug "True" becomes protection "False".
            if (data.ContainsKey(DebugEnabledInfo) &&
                !data.ContainsKey(DeviceProtectionEnableInfo))
            {
                changed = true;

                CyResourceEntry debugEnableEntry = data[DebugEnabledInfo];
                string debugEnabledValue = debugEnableEntry.GetValueAs<string>();

                // Unparsable text leaves both keys untouched, although changed is already true.
                if (bool.TryParse(debugEnabledValue, out bool conversionVal))
                {
                    CyResourceEntry newEntry = new CyResourceEntry((!conversionVal).ToString());
                    data.AddOrReplace(DeviceProtectionEnableInfo, newEntry);
                    data.Remove(DebugEnabledInfo);
                }
            }
            return changed;
        }

        private bool PerformP5DMAConfigFixup(CyDictionary<string, CyResourceEntry> data)
        {
            bool changed = false;
            // PSoC5LP DMA isn't supported if we're in multiapp loadable mode, so remove the option for the user
            if (IsPSoC5MultiAppLoadable(((ICySelectedDeviceQuery)DWRMgr).SelectedDevice))
            {
                CyResourceEntry bootEntry;
                if (data.TryGetValue(CyPkSystemModel.BootConfigurationInfo, out bootEntry) &&
                    bootEntry.GetValueAs<string>() == cyp3fit.DMAVal)
                {
                    CyResourceEntry entry = new CyResourceEntry(cyp3fit.CompressedVal);
                    data.AddOrReplace(CyPkSystemModel.BootConfigurationInfo, entry);
                    changed = true;
                }
            }
            return changed;
        }

        // Do a fixup of the Combobox values used to the current ones
        protected override void PerformEnumConfigFixup(CyDictionary<string, CyResourceEntry> data)
        {
            // After the base conversion, DPS display texts become enum names; two legacy disabled
            // texts both map to DPS_DISABLED, and any other value, such as an enum name already,
            // stays as it is.
            base.PerformEnumConfigFixup(data);
            CyResourceEntry entry;

            if (data.TryGetValue("CYDEV_DEBUGGING_DPS", out entry))
            {
                string str = entry.GetValueAs<string>();
                if (str == cyfitlib.DPSSWDValue)
                {
                    data.AddOrReplace("CYDEV_DEBUGGING_DPS", new CyResourceEntry(NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel.CyDebugDPS.DPS_SWD.ToString()));
                }
                else if (str == cyfitlib.DPSSWDSWVValue)
                {
                    data.AddOrReplace("CYDEV_DEBUGGING_DPS", new CyResourceEntry(NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel.CyDebugDPS.DPS_SWD_SWV.ToString()));
                }
                else if (str == "Debug ports disabled" || str == "Debug disabled")
                {
                    data.AddOrReplace("CYDEV_DEBUGGING_DPS", new CyResourceEntry(NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel.CyDebugDPS.DPS_DISABLED.ToString()));
                }
                else if (str == cyfitlib.DPSFiveWireJTAGValue)
                {
                    data.AddOrReplace("CYDEV_DEBUGGING_DPS", new CyResourceEntry(NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel.CyDebugDPS.DPS_5_WIRE_JTAG.ToString()));
                }
                else if (str == cyfitlib.DPSFourWireJTAGValue)
                {
                    data.AddOrReplace("CYDEV_DEBUGGING_DPS", new CyResourceEntry(NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel.CyDebugDPS.DPS_4_WIRE_JTAG.ToString()));
                }
            }
        }

        #endregion

        #region Getting nvl info

        public override CyErr GetDebugEnabled(out bool enabled, out string settingName)
        {
            // Reads protection and returns its inverse. Protection "False" gives debug enabled
            // true with no setting name; protection "True", missing or unparsable gives debug
            // disabled, with the entry's last display text as the setting name when the entry
            // exists.
            settingName = string.Empty;
            CySystemDataInfo info = GetSystemData(CyP35SystemModel.DeviceProtectionEnableInfo);
            if (info != null)
            {
                if (!bool.TryParse(info.Value, out enabled))
                {
                    enabled = true;
                }
                if (enabled)
                {
                    settingName = info.DisplayInfo[info.DisplayInfo.Length - 1];
                }
            }
            else
            {
                enabled = true;
            }
            enabled = !enabled;
            return CyErr.Ok;
        }

        public override CyErr GetSWVEnabled(out bool enabled)
        {
            // True only for DPS_SWD_SWV; a GetDps error is returned with enabled left false.
            enabled = false;

            int dps;
            ICyP3NVLQuery query = this;
            CyErr err = query.GetDps(out dps);
            if (err.IsOk)
            {
                if (dps == (int)CyDebugDPS.DPS_SWD_SWV)
                {
                    enabled = true;
                }
            }
            return err;
        }

        public override CyErr GetIsDesignLocked(out bool locked)
        {
            // Unparsable text returns an error and locked stays false, which GetWoNvl turns into
            // its second word.
            locked = false;

            CyErr err = CyErr.Ok;
            CySystemDataInfo info = GetSystemData(CyP35SystemModel.WriteOnceNvlInfo);
            if (!bool.TryParse(info.Value, out locked))
            {
                err = new CyErr("unable to parse boolean value");
                locked = false;
            }
            return err;
        }

        internal byte[] GetCustNvlWithoutPor()
        {
            // Builds the 4 setting bytes: byte 2 has 0x80 for XRES and 0x40 for debug enabled;
            // byte 3 has DPS in bits 1 and 2, 0x01 for fast IMO and 0x08 for ECC. Each bit is set
            // only when its getter succeeds and reads true.
            byte[] save = new byte[4];

            ICyP3NVLQuery query = this as ICyP3NVLQuery;
            if (query != null)
            {
                bool dataBool;
                if (query.GetXresmen(out dataBool).IsOk)
                {
                    if (dataBool)
                        save[2] |= 0x80;
                }
                int dataVal;
                if (query.GetDps(out dataVal).IsOk)
                {
                    // SWD plus SWV is written as plain SWD, then only its two low bits are shifted
                    // up by one; for instance an enum value of 2 gives 0x04.
                    if (dataVal == (int)CyDebugDPS.DPS_SWD_SWV)
                        dataVal = (int)CyDebugDPS.DPS_SWD;
                    save[3] |= (byte)((dataVal & 3) << 1);
                }
                if (query.GetCfgSpeed(out dataBool).IsOk)
                {
                    if (dataBool)
                        save[3] |= 0x01;
                }
                CySystemDataInfo ecc = GetSystemData(CyP35SystemModel.ECCEnabledInfo);
                if (ecc != null &&
                    bool.TryParse(ecc.Value, out dataBool))
                {
                    if (dataBool)
                        save[3] |= 0x08;
                }
                if (GetDebugEnabled(out dataBool, out string settingName).IsOk)
                {
                    if (dataBool)
                        save[2] |= 0x40;
                }
            }
            return save;
        }

        private CyErr GetNVLDataFromFitFile(out byte[] custNvl)
        {
            // The output stays all zero unless both fit-file reads succeed; with no project the
            // path is empty and the missing-file error is returned.
            custNvl = new byte[4];

            CyErr err = CyErr.Ok;
            var fitterPath = (m_project != null) ? m_project.GetFitterDBCanonicalName() : "";
            if (fitterPath.Length > 0 && File.Exists(fitterPath))
            {
                // POR modes are read first and phase delay is read only if that succeeds, so the
                // first error is the one returned.
                var porsRes = CyPkFitFile.ReadPortPor(fitterPath);
                err = porsRes.Error;
                if (err.IsOk)
                {
                    var phaseRes = CyPkFitFile.ReadDigitalPhaseDelay(fitterPath);
                    err = phaseRes.Error;
                    if (err.IsOk)
                    {
                        ConvertPorDataForNvl(porsRes.Value, phaseRes.Value, out custNvl);
                    }
                }
            }
            else
            {
                err = new CyErr(cyp3fit.SystemModelPriraDexFileDoesNotExist, fitterPath);
            }
            return err;
        }

        internal void ConvertPorDataForNvl(IDictionary<int, CyPkIOCell.PORModes> porDict, int digPhaseDly, out byte[] custNvl) //P5LP
        {
            // Starts from four zero bytes, so POR bits are the only content besides the phase
            // delay.
            custNvl = new byte[4];
            const byte P5_NVL_DELAY_MASK = 0xF0;
            const int P5_NVL_DELAY_SHIFT = 4;

            // Only the low four bits of the delay land in the high nibble of byte 3; for example 3
            // gives 0x30, and 17 keeps only 1, giving 0x10.
            custNvl[3] |= (byte)((byte)(P5_NVL_DELAY_MASK & (digPhaseDly << P5_NVL_DELAY_SHIFT)));

            foreach (KeyValuePair<int, CyPkIOCell.PORModes> pin in porDict)
            {
                int idx = pin.Key;
                // Keys 0 to 6 map directly, 12 and 15 move to slots 7 and 8, and every other key
                // is skipped.
                if (idx < 0 || idx > 6)
                {
                    if (idx == 12) idx = 7; // Shift XTL_OUT bits to end of NVL row 3.
                    else if (idx == 15) idx = 8; // Shift XTL_IN bits to end of NVL row 3.
                    else continue; // Don't include PRT15 (XRES).
                }
                // Each slot takes two bits, four to a byte; for example key 5 with mode 2 gives
                // byte 1, shift 2, value 0x08, and key 15 as slot 8 lands in byte 2 bits 0 and 1.
                int por_byte_index = idx / 4;
                int por_bit_shift = 2 * (idx % 4);
                custNvl[por_byte_index] |= (byte)(((int)pin.Value & 3) << por_bit_shift);
            }
        }

        #endregion
    }
}
