/*
 * Builds the M0S8 system design-wide settings: PRB voltage entries, debug DPS options, chip
 * protection, default values, upgrades of stored data and error checks. AddVoltageInfos registers
 * the PRB entries only when the device has the named IP block. UpdateOptionsValidity later
 * rebuilds their option lists from the current voltages. GetHeaders,
 * GetVoltageConfigurationSystemReference and UpdateErrors read the chosen option keys back out of
 * those entries. The PRB output is one of 16 equal steps of either the gained bandgap or VDDA.
 * PerformDataFixup rewrites stored resource data before handing off to the base fixup.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Systems;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Systems
{
    /// <summary>
    /// System design-wide resource model for the M0S8 device
    /// </summary>
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    // ReSharper disable once CheckNamespace
    internal class CyM0S8SystemModel : CyHobtoSystemModel
    {
        #region Constants
        /// <summary>
        /// Keys of the PRB settings; AddVoltageInfos, GetDefaultValue and GetHeaders use the same
        /// keys to register, default and emit each entry.
        /// </summary>
        public const string SystemPrbSourceInfo = "CYDEV_SYSTEM_PRB_SOURCE";
        public const string SystemPrbMultiplierInfo = "CYDEV_BANDGAP_REF_GAIN";
        public const string SystemPrbValueInfo = "CYDEV_SYSTEM_PRB_VALUE";
        public const string SystemPrbSleepInfo = "CYDEV_PRB_VDDA_SLEEP";
        /// <summary>
        /// Key of the chip protection setting; the stored value is a ChipProtection member name
        /// such as "OPEN".
        /// </summary>
        public const string DebugChipProtect = "CYDEV_DEBUG_PROTECT";
        /// <summary>
        /// Values are distinct powers of two and are cast to a byte, so they compare directly with
        /// the bootloader's protection byte in UpdateErrors.
        /// </summary>
        public enum ChipProtection
        {
            OPEN = 1,
            PROTECTED = 2,
            KILL = 4
        }

        /// <summary>
        /// Option keys for the PRB source: 0 selects the gained bandgap and 1 selects VDDA in
        /// GetPrbOutputVoltage.
        /// </summary>
        internal const int PRB_REFERENCE_VBGR = 0;
        internal const int PRB_REFERENCE_VDDA = 1;
        /// <summary>
        /// Number of taps per reference and also the divisor in GetPrbOutputVoltage, so tap 15
        /// gives the full reference voltage.
        /// </summary>
        internal const int PRB_TAP_POINTS_PER_REFERENCE = 16;
        #endregion

        #region PrbInfo
        protected internal CyM0S8SystemModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {

        }

        /// <summary>
        /// Adds the PRB headers only when the source entry exists, which depends on AddVoltageInfos
        /// having run for a device with the named block. Each header value is the option key, e.g.
        /// "0" or "1" for the source and "1" or "2" for the multiplier. The bandgap voltage header
        /// is always added, formatted with three decimals.
        /// </summary>
        public override IList<KeyValuePair<string, string>> GetHeaders()
        {
            var headers = base.GetHeaders();
            var sysPrbInfo = (CySystemDataInfoEnum)GetSystemData(SystemPrbSourceInfo);
            if (sysPrbInfo != null)
            {
                var sysPrbValInfo = (CySystemDataInfoEnum)GetSystemData(SystemPrbValueInfo);
                var sysPrbMultInfo = (CySystemDataInfoEnum)GetSystemData(SystemPrbMultiplierInfo);
                headers.Add(new KeyValuePair<string, string>(SystemPrbSourceInfo, sysPrbInfo.pvt_GetKeyFromValue(sysPrbInfo.Value)));
                headers.Add(new KeyValuePair<string, string>(SystemPrbValueInfo, sysPrbValInfo.pvt_GetKeyFromValue(sysPrbValInfo.Value)));
                headers.Add(new KeyValuePair<string, string>(SystemPrbMultiplierInfo, sysPrbMultInfo.pvt_GetKeyFromValue(sysPrbMultInfo.Value)));
            }

            headers.Add(new KeyValuePair<string, string>("CYDEV_BANDGAP_VOLTAGE", GetVoltageConfigurationBandgap().ToString("F3")));
            return headers;
        }

        /// <summary>
        /// Registers four PRB entries (source, multiplier, tap value, sleep) only when the device
        /// reports at least one instance of the named IP block; otherwise none of them exist and
        /// later lookups return null.
        /// </summary>
        protected override void AddVoltageInfos(ICyDcDevice device)
        {
            base.AddVoltageInfos(device);

            if (device.IpBlocks.GetIPBlockInfo("m0s8pass4b").HwCount > 0)
            {
                //System PRB Source Info
                var value = GetDefaultValue(SystemPrbSourceInfo, device);
                var sysPrbSource = new CySystemDataInfoEnum(cyp3fit.SystemPrbSourceName,
                    value, false, cyp3fit.SystemPrbSourceDesc, CySystemModel.ValidateEnumVal,
                                                       GetPrbOptions(GetPrbReferences()),
                                                       true);
                AddDataInfo(SystemPrbSourceInfo, sysPrbSource);

                //System PRB Multiplier Info
                double vbgr = GetVoltageConfigurationBandgap();
                // Multiplier keys are the gain digits themselves, which
                // GetVoltageConfigurationBandgapWithGain parses as an int; with a bandgap of 1.2 V
                // the labels read "1x (1.20 V)" and "2x (2.40 V)".
                var validValues = new Dictionary<string, string>
                                        {
                                            {"1", string.Format("1x ({0} V)", vbgr.ToString("F2"))},
                                            {"2", string.Format("2x ({0} V)", (2*vbgr).ToString("F2"))}
                                        };

                value = GetDefaultValue(SystemPrbMultiplierInfo, device);
                var sysPrbMult = new CySystemDataInfoEnum(cyp3fit.SystemPrbMultiplerName, value, false,
                    string.Format(cyp3fit.SystemPrbMultiplerDesc, GetVoltageConfigurationBandgap().ToString("F2")), CySystemModel.ValidateEnumVal, validValues, true);
                AddDataInfo(SystemPrbMultiplierInfo, sysPrbMult);

                // System PRB Value Info
                value = GetDefaultValue(SystemPrbValueInfo, device);
                // The initial tap list is always built against the bandgap reference;
                // UpdateOptionsValidity rebuilds it for whichever source is selected.
                var sysPrbVal = new CySystemDataInfoEnum(cyp3fit.SystemPrbValueName, value, false,
                    cyp3fit.SystemPrbValueDesc, CySystemModel.ValidateEnumVal,
                                                       GetPrbOptions(GetPrbReferenceTaps(PRB_REFERENCE_VBGR)),
                                                       true);
                AddDataInfo(SystemPrbValueInfo, sysPrbVal);

                // System PRB Sleep Info
                value = GetDefaultValue(SystemPrbSleepInfo, device);
                var sysPrbSleep = new CySystemDataInfo(cyp3fit.SystemPrbSleepName, CyExprKind.BOOL,
                    value, false, cyp3fit.SystemPrbSleepDesc, CySystemModel.ValidateBoolVal);
                AddDataInfo(SystemPrbSleepInfo, sysPrbSleep);
            }
        }

        /// <summary>
        /// Parses the selected multiplier key ("1" or "2") as an int and scales the bandgap by it,
        /// e.g. 1.2 V with key "2" gives 2.4 V. It needs the multiplier entry that AddVoltageInfos
        /// creates.
        /// </summary>
        private double GetVoltageConfigurationBandgapWithGain()
        {
            double vbgr = GetVoltageConfigurationBandgap();
            var sysPrbMult = (CySystemDataInfoEnum)GetSystemData(SystemPrbMultiplierInfo);
            int gain = int.Parse(sysPrbMult.pvt_GetKeyFromValue(sysPrbMult.Value));
            return vbgr * gain;
        }

        /// <summary>
        /// Lazy iterator: the bandgap and VDDA values are read when the sequence is enumerated, so
        /// each call to GetPrbOptions picks up the current voltages.
        /// </summary>
        internal IEnumerable<Tuple<int, string>> GetPrbReferences()
        {
            var vbgr = GetVoltageConfigurationBandgap();
            var vdda = GetVoltageConfigurationVdda();

            yield return Tuple.Create(PRB_REFERENCE_VBGR, string.Format("Bandgap ({0} V)", vbgr.ToString("F2")));
            yield return Tuple.Create(PRB_REFERENCE_VDDA, string.Format("VDDA ({0} V)", vdda.ToString("F2")));
        }

        /// <summary>
        /// Yields 16 entries keyed 0 to 15, each labelled with that tap's output voltage, e.g.
        /// "2.40V" for tap 15 when the reference is 2.4 V.
        /// </summary>
        internal IEnumerable<Tuple<int, string>> GetPrbReferenceTaps(int reference)
        {
            for (int i = 0; i < PRB_TAP_POINTS_PER_REFERENCE; i++)
            {
                var display = GetPrbOutputVoltage((uint)reference, (uint)i).ToString("F2") + "V";
                yield return new Tuple<int, string>(i, display);
            }
        }

        /// <summary>
        /// Output is reference * (tap + 1) / 16. Source 0 uses the gained bandgap and any other
        /// value uses VDDA. Example: a gained bandgap of 2.4 V at tap 7 gives 2.4 * 8 / 16 = 1.2 V.
        /// </summary>
        private double GetPrbOutputVoltage(uint source, uint tap)
        {
            double bandgapReference = GetVoltageConfigurationBandgapWithGain();
            double vddaReference = GetVoltageConfigurationVdda();

            // tap is unsigned, and tap + 1 is computed before the multiplication with the double
            // reference, so the division stays in floating point.
            double prbLv = source == PRB_REFERENCE_VBGR
                ? bandgapReference * (tap + 1) / PRB_TAP_POINTS_PER_REFERENCE
                : vddaReference * (tap + 1) / PRB_TAP_POINTS_PER_REFERENCE;
            return prbLv;
        }

        /// <summary>
        /// Turns (key, label) pairs into a dictionary keyed by the int's string form;
        /// Dictionary.Add throws on a duplicate key.
        /// </summary>
        internal IDictionary<string, string> GetPrbOptions(IEnumerable<Tuple<int, string>> raw)
        {
            var options = new Dictionary<string, string>();
            foreach (var i in raw)
            {
                options.Add(i.Item1.ToString(), i.Item2);
            }
            return options;
        }

        /// <summary>
        /// Parses the selected source and tap keys and computes the voltage from them. For example,
        /// source "1" with tap "15" returns the full VDDA.
        /// </summary>
        public override double GetVoltageConfigurationSystemReference()
        {
            var sysPrbInfo = (CySystemDataInfoEnum)GetSystemData(SystemPrbSourceInfo);
            var sysPrbValInfo = (CySystemDataInfoEnum)GetSystemData(SystemPrbValueInfo);

            uint source = uint.Parse(sysPrbInfo.pvt_GetKeyFromValue(sysPrbInfo.Value));
            uint tap = uint.Parse(sysPrbValInfo.pvt_GetKeyFromValue(sysPrbValInfo.Value));
            return GetPrbOutputVoltage(source, tap);
        }
        #endregion

        #region Debug/Programming

        protected override IDictionary<string, string> GetDebugDPSOptions(ICyDcDevice device)
        {
            return new Dictionary<string, string> {
                {CyDebugDPS.CY_DBG_DPS_ALLOW_DEBUG.ToString(), cyfitlib.DPSSWDValue},
                {CyDebugDPS.CY_DBG_DPS_DISABLED.ToString(), cyfitlib.DPSDisableValue},
            };
        }

        protected override string GetDebugDPSDesc(ICyDcDevice device)
        {
            return cyp3fit.DPSM0S8Desc;
        }
        #endregion

        #region PerformDataFixup
        /// <summary>
        /// Relabels the PRB options after voltages change while keeping the user's choice. It reads
        /// the selected key, replaces the valid values, then maps that key back to its new value.
        /// The source must be refreshed first because the tap list depends on the chosen source.
        /// </summary>
        public override void UpdateOptionsValidity()
        {
            base.UpdateOptionsValidity();
            var sysPrbInfo = (CySystemDataInfoEnum)GetSystemData(SystemPrbSourceInfo);
            var sysPrbValInfo = (CySystemDataInfoEnum)GetSystemData(SystemPrbValueInfo);
            if (sysPrbInfo != null && sysPrbValInfo != null)
            {
                var val = sysPrbInfo.pvt_GetKeyFromValue(sysPrbInfo.Value);
                var prbOptions = GetPrbOptions(GetPrbReferences());
                sysPrbInfo.pvt_SetValidValues(prbOptions);
                sysPrbInfo.pvt_SetValue(sysPrbInfo.GetValueFromKey(val));

                int sourcePrb = int.Parse(sysPrbInfo.pvt_GetKeyFromValue(sysPrbInfo.Value));
                val = sysPrbValInfo.pvt_GetKeyFromValue(sysPrbValInfo.Value);
                prbOptions = GetPrbOptions(GetPrbReferenceTaps(sourcePrb));
                sysPrbValInfo.pvt_SetValidValues(prbOptions);
                sysPrbValInfo.pvt_SetValue(sysPrbValInfo.GetValueFromKey(val));
            }
        }

        /// <summary>
        /// The first step runs only when there is no original DWR data but modified interconnect
        /// data exists. It builds original data from it through the enum upgrade. The debug-enable
        /// conversion then runs on the original data, both interconnect entries are removed, and
        /// the base fixup runs last.
        /// </summary>
        public override void PerformDataFixup(ICyDWRDataFixup dataFixup)
        {
            CyDictionary<string, CyResourceEntry> data;
            if (!DWRMgr.TryGetAssociatedData(CyResourceDWRKey.ORIGINAL_DWR, out data) && DWRMgr.TryGetAssociatedData(CyResourceDWRKey.MODIFIED_INTERCONNECT_DWR, out data))
            {
                var data2 = PerformVersion2ToVersion3Fixup(data);
                dataFixup.FixupAssociatedData(CyResourceType.DESIGN_WIDE_RESOURCES, CyResourceDWRKey.ORIGINAL_DWR, data2);
            }

            // The original data is written back only when PerformDebugEnableFixup reports a
            // change.
            if (DWRMgr.TryGetAssociatedData(CyResourceDWRKey.ORIGINAL_DWR, out data) && PerformDebugEnableFixup(data))
            {
                dataFixup.FixupAssociatedData(CyResourceType.DESIGN_WIDE_RESOURCES, CyResourceDWRKey.ORIGINAL_DWR, data);
            }

            if(DWRMgr.TryGetAssociatedData(CyResourceDWRKey.MODIFIED_INTERCONNECT_DWR, out data))
            {
                dataFixup.RemoveAssociatedData(CyResourceType.DESIGN_WIDE_RESOURCES, CyResourceDWRKey.MODIFIED_INTERCONNECT_DWR);
            }

            if (DWRMgr.TryGetAssociatedData(CyResourceDWRKey.INTERCONNECT_DWR, out data))
            {
                dataFixup.RemoveAssociatedData(CyResourceType.DESIGN_WIDE_RESOURCES, CyResourceDWRKey.INTERCONNECT_DWR);
            }

            base.PerformDataFixup(dataFixup);
        }

        /// <summary>
        /// Returns true whenever the old debug-enable key exists, so the caller writes the data
        /// back. A parseable bool becomes a DPS entry: true allows debug and false disables it. An
        /// unparseable value is only removed and no DPS entry is set.
        /// </summary>
        private static bool PerformDebugEnableFixup(CyDictionary<string, CyResourceEntry> data)
        {
            //Earlier versions had a seperate setting for enabling DPS, convert that to DPS enumeration
            if (data.ContainsKey(DebugEnabledInfo))
            {
                var debugEntry = data[DebugEnabledInfo];
                string valueStr = debugEntry.GetValueAs<string>();
                bool value;
                if (bool.TryParse(valueStr, out value))
                {
                    var dps = value ? new CyResourceEntry(CyDebugDPS.CY_DBG_DPS_ALLOW_DEBUG.ToString()) : new CyResourceEntry(CyDebugDPS.CY_DBG_DPS_DISABLED.ToString());
                    data["CYDEV_DEBUGGING_DPS"] = dps;
                }

                data.Remove(DebugEnabledInfo);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a new dictionary from data2, applies the enum fixup to that new one and returns
        /// it.
        /// </summary>
        private CyDictionary<string, CyResourceEntry> PerformVersion2ToVersion3Fixup(CyDictionary<string, CyResourceEntry> data2)
        {
            var data3 = new CyDictionary<string, CyResourceEntry>(data2);
            PerformEnumConfigFixup(data3);
            return data3;
        }

        /// <summary>
        /// Rewrites the display strings "Open", "Protected" and "Kill" to the enum member names
        /// "OPEN", "PROTECTED" and "KILL". Any other stored value, including one already in the new
        /// form, is left unchanged.
        /// </summary>
        protected override void PerformEnumConfigFixup(CyDictionary<string, CyResourceEntry> data)
        {
            base.PerformEnumConfigFixup(data);
            //Performs chip protect upgrades for enum.
            //Keep the UI strings consistent with the systemheader strings.
            //Needed for: BELMERIX-458
            if (data.TryGetValue(DebugChipProtect, out var cp))
            {
                var cpVal = cp.GetValueAs<string>();
                if (cpVal == "Open")
                {
                    data.AddOrReplace(DebugChipProtect, new CyResourceEntry(CyM0S8SystemModel.ChipProtection.OPEN.ToString()));
                }
                else if (cpVal == "Protected")
                {
                    data.AddOrReplace(DebugChipProtect, new CyResourceEntry(CyM0S8SystemModel.ChipProtection.PROTECTED.ToString()));
                }
                else if (cpVal == "Kill")
                {
                    data.AddOrReplace(DebugChipProtect, new CyResourceEntry(CyM0S8SystemModel.ChipProtection.KILL.ToString()));
                }
            }
        }
        #endregion

        /// <summary>
        /// Names not listed here return an empty string.
        /// </summary>
        protected override string GetDefaultValue(string infoOfficialName, ICyDcDevice device)
        {
            switch(infoOfficialName)
            {
                case BootConfigurationInfo:
                    return CyPkSystemModel.AlleMexConfig.COMPRESSED.ToString();
                case "CYDEV_CONFIG_UNUSED_IO":
                    return CyUnusedBondedIOsOption.CYDEV_SYSDEFAULT_UNUSED_IO_DISCONNECTED.ToString();
                case ReservedHeap:
                    return "0x80";
                case ReservedStack:
                     // Stack is a quarter of SRAM capped at 2048 bytes, written as four hex
                     // digits. For example, 4096 bytes of SRAM gives "0x0400", and 16384 gives
                     // 4096, which is capped to "0x0800".
                     var stackSize = Math.Min(CyDcUtils.GetMemSizeInBytes(device, CyDevCatRsc.SRAM) / 4u, 2048u);
                     return "0x" + stackSize.ToString("x4");
                case DebugChipProtect:
                     return CyM0S8SystemModel.ChipProtection.OPEN.ToString();
                // Both settings share the "True" default through case fall-through.
                case BootConfigReadAccelerator:
                case UseBundledCmsis:
                     bool bundle = true;
                     return bundle.ToString();
                case VoltageVariableVdda:
                    bool variableVdda = false;
                    return variableVdda.ToString();
                case SystemPrbSourceInfo:
                    int source = 0;
                    return source.ToString();
                case SystemPrbMultiplierInfo:
                     return "1";
                case SystemPrbValueInfo:
                     // Tap 15 is the top tap, so the default output equals the full selected
                     // reference.
                     return 15.ToString();
                case SystemPrbSleepInfo:
                     return bool.FalseString;
                case VoltageConfigurationInfoVDD:
                    return "3.3";
                case "CYDEV_DEBUGGING_DPS":
                    return CyDebugDPS.CY_DBG_DPS_ALLOW_DEBUG.ToString();
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Adds three checks to the base errors. The first applies to bootloadable projects and
        /// compares the design's protection byte with a valid bootloader's. The second flags a boot
        /// component older than 3.30 when the bundled setting is "False". The third flags a gained
        /// bandgap that comes within 0.3 V of VDDA.
        /// </summary>
        protected override void UpdateErrors()
        {
            base.UpdateErrors();

            if (m_projectVariation == DralaLixProjectVariation.BOOTLOADABLE)
            {
                var bootloaderData = CyBootloaderDataMonitor.GetBootloaderData(m_project);
                if (bootloaderData != null && bootloaderData.IsValid)
                {
                    byte protection;
                    if (GetChipProtection(out protection).IsOk)
                    {
                        if (protection != bootloaderData.ChipProtection)
                        {
                            var locs = CreateDocLocs(DebugChipProtect);
                            var dwrProt = GetSystemData(DebugChipProtect);
                            string actualProt = "Unknown";
                            // The bootloader byte is mapped to a display name for the notice; any
                            // value other than 1, 2 or 4 is reported as "Unknown".
                            switch ((CyM0S8SystemModel.ChipProtection)bootloaderData.ChipProtection)
                            {
                                case CyM0S8SystemModel.ChipProtection.OPEN:
                                    actualProt = cyp3fit.SysDwrChipProtectOpen;
                                    break;
                                case CyM0S8SystemModel.ChipProtection.PROTECTED:
                                    actualProt = cyp3fit.SysDwrChipProtectProtected;
                                    break;
                                case CyM0S8SystemModel.ChipProtection.KILL:
                                    actualProt = cyp3fit.SysDwrChipProtectKill;
                                    break;
                            }
                            pft.NVLatchMisMatch(NoticeSet, GetProjectId(DWRMgr),
                                this, locs, cyp3fit.SysDwrChipProtectName, actualProt, m_project.DisplayName, dwrProt.Value);
                        }
                    }
                }
            }

            if (m_project != null && m_project.BootComponent != null)
            {
                var bootVer = m_project.BootComponent.ComponentName;
                if (!string.IsNullOrEmpty(bootVer))
                {
                    var bootCName = new CyCompName(bootVer);
                    var bootloadVersion = bootCName.Version;
                    var removeGaldeniaConstsVersion = new CyVersion(3, 30);
                    // CompareTo below zero means the boot component version is older than 3.30.
                    if (bootloadVersion.CompareTo(removeGaldeniaConstsVersion) < 0)
                    {
                        var useGaldeniaConstsProp = GetSystemData(UseBundledCmsis);
                        if (useGaldeniaConstsProp != null)
                        {
                            // The stored value is compared with bool's string form "False".
                            if (useGaldeniaConstsProp.Value == false.ToString())
                            {
                                AddComponentTooOldForSettingError(UseBundledCmsis, bootVer, removeGaldeniaConstsVersion);
                            }
                        }
                    }
                }
            }

            // Runs only when the multiplier entry exists. A notice is raised when the gained
            // bandgap plus 0.3 V exceeds VDDA, e.g. 2.4 + 0.3 = 2.7 > 2.5 V.
            var gainData = (CySystemDataInfoEnum)GetSystemData(SystemPrbMultiplierInfo);
            if (gainData != null)
            {
                var effectiveVddaReference = GetVoltageConfigurationBandgapWithGain();
                var vdda = GetVoltageConfigurationVdda();
                if (effectiveVddaReference + 0.3 > vdda)
                {
                    pft.BandgapGainTooHigh(NoticeSet, GetProjectId(DWRMgr), this,
                        CreateDocLocs(SystemPrbMultiplierInfo), effectiveVddaReference.ToString("F2"),
                        0.3.ToString("F2"), vdda.ToString("F2"));
                }
            }

        }
        #region Chip Protection
        protected override string ChipProtectSettingName
        {
            get { return DebugChipProtect; }
        }

        protected override Type GetProtectionType()
        {
            return typeof(ChipProtection);
        }

        /// <summary>
        /// Keys are enum member names, matching what PerformEnumConfigFixup and GetDefaultValue
        /// store.
        /// </summary>
        protected override Dictionary<string, string> GetProtectionOptions()
        {
            return new Dictionary<string, string>
            {
                {CyM0S8SystemModel.ChipProtection.OPEN.ToString(), cyp3fit.SysDwrChipProtectOpen},
                {CyM0S8SystemModel.ChipProtection.PROTECTED.ToString(), cyp3fit.SysDwrChipProtectProtected},
                {CyM0S8SystemModel.ChipProtection.KILL.ToString(), cyp3fit.SysDwrChipProtectKill},
            };
        }

        /// <summary>
        /// Reports locked only when the setting reads successfully and equals KILL; the read result
        /// is returned unchanged.
        /// </summary>
        public override CyErr GetIsDesignLocked(out bool locked)
        {
            ChipProtection prot;
            var res = GetEnumData(DebugChipProtect, out prot);
            locked = (res.IsOk && (prot == ChipProtection.KILL));
            return res;
        }

        /// <summary>
        /// On a failed read the output falls back to OPEN (byte 1), but the failing result is still
        /// returned, so callers such as UpdateErrors check IsOk before using the byte.
        /// </summary>
        public override CyErr GetChipProtection(out byte protection)
        {
            ChipProtection prot;
            var res = GetEnumData(DebugChipProtect, out prot);
            protection = res.IsOk ? (byte)prot : (byte)ChipProtection.OPEN;

            return res;
        }

       

        #endregion
    }
}
