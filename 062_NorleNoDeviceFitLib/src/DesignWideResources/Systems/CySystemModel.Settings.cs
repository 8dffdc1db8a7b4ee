// Written from its callers (parts 022 and 033: the families' system models): the system settings by their official
// names (e.g. CYDEV_VCC), each the user's stored value or the family's default for the device, and the debug port
// setting. Only the members the callers use.
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitLib.DesignWideResources.Systems
{
    /// <summary>What a system setting's message is about, so that it shows on that setting.</summary>
    public enum CySystemModelDocLocIssue
    {
        ViolatesDesignationRequirement,
        DeviceDoesNotHaveDebugPins,
        DebugEnabled,
        DesignLocked,
        DeviceProtection,
        CLOCK_ISSUE,
        CONFIGS_CATEGORY_ISSUE,
        VOLTAGE_INFOS_ISSUE,
    }

    /// <summary>
    /// What the unused bonded I/O setting says of the device's bonded pins that the design leaves unused, under
    /// the names of each family and tool: left floating (high-Z, disconnected; the analog router may route through
    /// them, with a warning), routed through only where the I/Os are in use (information), or kept as disabled
    /// inputs (the router may not use them; an error, trimmed from its tracks).
    /// </summary>
    public enum CyUnusedBondedIOsOption
    {
        FLOATING,
        LIMIT_TO_IOS_IN_USE,
        AS_DISABLED_INPUT,
        UNLIMITED = FLOATING, IGNORE = FLOATING, HighZ = FLOATING, CYDEV_SYSDEFAULT_UNUSED_IO_DISCONNECTED = FLOATING,
        COMPUTE = LIMIT_TO_IOS_IN_USE,
        DISALLOW = AS_DISABLED_INPUT, ERROR = AS_DISABLED_INPUT, TRIM = AS_DISABLED_INPUT,
    }

    public partial class CySystemModel
    {
        /// <summary>The official name of the debug port setting.</summary>
        public const string DebugSelectInfo = "CYDEV_DEBUGGING_DPS";

        /// <summary>
        /// The debug port settings, by the names the families use (one value for each choice): serial wire debug, with
        /// the serial wire viewer, 4- and 5-wire JTAG, both SWD and JTAG, or off.
        /// </summary>
        public enum CyDebugDPS
        {
            DPS_5_WIRE_JTAG,
            DPS_JTAG_5WIRE = DPS_5_WIRE_JTAG, JTAG_5_WIRE = DPS_5_WIRE_JTAG,
            DPS_4_WIRE_JTAG,
            DPS_JTAG_4WIRE = DPS_4_WIRE_JTAG, JTAG_4_WIRE = DPS_4_WIRE_JTAG,
            DPS_SWD,
            DPSSWD = DPS_SWD, SWD = DPS_SWD, CY_DBG_DPS_ALLOW_DEBUG = DPS_SWD, DS_OK = DPS_SWD,
            DPS_DISABLED,
            DPSOff = DPS_DISABLED, DISABLED = DPS_DISABLED, CY_DBG_DPS_DISABLED = DPS_DISABLED,
            DPS_SWD_SWV,
            SWD_SWV = DPS_SWD_SWV,
            DPS_SWDAndJTAGEx,
        }

        /// <summary>
        /// The setting of that official name (the family added it for the device), its value as stored; null when the
        /// family has no such setting.
        /// </summary>
        public CySystemDataInfo GetSystemData(string officialName)
        {
            CySystemDataInfo info;
            return TryGetDataInfo(officialName, out info) ? info : null;
        }

        /// <summary>The debug port setting (its stored choice); off when there is none; its official name.</summary>
        protected CyDebugDPS GetDebugSelectValue(out string settingName)
        {
            settingName = DebugSelectInfo;
            CySystemDataInfo info = GetSystemData(DebugSelectInfo);
            var choices = info as CySystemDataInfoEnum;
            string key = choices != null ? choices.pvt_GetKeyFromValue(info.Value) : info != null ? info.Value : null;
            CyDebugDPS dps;
            return key != null && System.Enum.TryParse(key, true, out dps) ? dps : CyDebugDPS.DPS_DISABLED;
        }

        /// <summary>The official name of the unused bonded I/O setting.</summary>
        public const string UnusedBondedIOInfo = "CYDEV_CONFIG_UNUSED_IO";

        /// <summary>The unused bonded I/O setting (its stored choice); floating when there is none.</summary>
        public CyUnusedBondedIOsOption GetUnusedBondedIosOptions()
        {
            CySystemDataInfo info = GetSystemData(UnusedBondedIOInfo);
            var choices = info as CySystemDataInfoEnum;
            string key = choices != null ? choices.pvt_GetKeyFromValue(info.Value) : info != null ? info.Value : null;
            CyUnusedBondedIOsOption option;
            return key != null && System.Enum.TryParse(key, true, out option) ? option : CyUnusedBondedIOsOption.FLOATING;
        }

        /// <summary>
        /// The unused bonded I/O setting: a choice of the three options, by default the family's default value
        /// for the device.
        /// </summary>
        protected CySystemDataInfo CreateUnusedBondedIOInfo(ICyDcDevice device)
        {
            var options = new Dictionary<string, string>
            {
                { CyUnusedBondedIOsOption.FLOATING.ToString(), "Floating (analog routing may use them)" },
                { CyUnusedBondedIOsOption.LIMIT_TO_IOS_IN_USE.ToString(), "Analog routing through the I/Os in use only" },
                { CyUnusedBondedIOsOption.AS_DISABLED_INPUT.ToString(), "Disabled inputs (no analog routing)" },
            };
            string defaultKey = GetDefaultValue(UnusedBondedIOInfo, device);
            CyUnusedBondedIOsOption option;
            defaultKey = defaultKey != null && System.Enum.TryParse(defaultKey, true, out option)
                ? option.ToString() : CyUnusedBondedIOsOption.FLOATING.ToString();
            return new CySystemDataInfoEnum("Unused Bonded IO", defaultKey, false,
                "How the bonded pins the design does not use are left, and whether the analog router may route through them.",
                ValidateEnumVal, options);
        }

        /// <summary>The family's default value of the setting for the device; none in the base.</summary>
        protected virtual string GetDefaultValue(string infoOfficialName, ICyDcDevice device)
        {
            return string.Empty;
        }

        /// <summary>The debug port choices (value, text) the device offers; none in the base.</summary>
        protected virtual IDictionary<string, string> GetDebugDPSOptions(ICyDcDevice device)
        {
            return new Dictionary<string, string>();
        }

        protected virtual string GetDebugDPSDesc(ICyDcDevice device)
        {
            return string.Empty;
        }

        /// <summary>A setting is stored (the settings as they will be); the family adds what follows from it.</summary>
        protected virtual void OnSettingSystemData(string officialName, CyDictionary<string, CyResourceEntry> data)
        {
        }

        /// <summary>The family's configuration settings of the device; none in the base.</summary>
        protected virtual void AddConfigInfos(ICyDcDevice device)
        {
        }

        /// <summary>The official name of the supply voltage setting the clocks' ranges depend on.</summary>
        public virtual string GetVoltageConfigName()
        {
            return string.Empty;
        }

        /// <summary>Where a message of that issue shows; on the system tab by default.</summary>
        public virtual CyDocLoc CreateDocLoc(CySystemModelDocLocIssue reason)
        {
            return CreateDocLoc(string.Empty);
        }

        /// <summary>Where a message about the setting shows: its row in the system tab.</summary>
        protected CyDocLoc CreateDocLoc(string officialName)
        {
            return DWRMgr.CreateDocLoc(ResourceLocalizedName, officialName, officialName);
        }
    }
}
