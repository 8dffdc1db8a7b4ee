// Written from its callers (parts 022 and 033: the families' system models): the system settings by their official
// names (e.g. CYDEV_VCC), each the user's stored value or the family's default for the device, and the debug port
// setting. Only the members the callers use.
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitLib.DesignWideResources.Systems
{
    /// <summary>The debug port settings (the names the families use).</summary>
    public enum CyDebugDPS
    {
        DPSSWD,
        DPSOff,
    }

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

    /// <summary>One system setting: its official name and its value (text).</summary>
    public class CySystemDataInfo
    {
        public CySystemDataInfo(string officialName, string value)
        {
            OfficialName = officialName;
            Value = value;
        }

        public string OfficialName { get; private set; }
        public string Value { get; private set; }
    }

    public partial class CySystemModel
    {
        /// <summary>The official name of the debug port setting.</summary>
        public const string DebugSelectInfo = "CYDEV_DEBUGGING_DPS";

        /// <summary>The setting as the user stored it, else the family's default for the device.</summary>
        public CySystemDataInfo GetSystemData(string officialName)
        {
            CyResourceEntry entry;
            if (GetStoredData(CyResourceDWRKey.DEVICE_CONFIG).TryGetValue(officialName, out entry))
            {
                return new CySystemDataInfo(officialName, entry.Value);
            }
            return new CySystemDataInfo(officialName, GetDefaultValue(officialName, DWRMgr != null ? DWRMgr.SelectedDevice : null));
        }

        /// <summary>The debug port setting; its official name.</summary>
        protected CyDebugDPS GetDebugSelectValue(out string settingName)
        {
            settingName = DebugSelectInfo;
            CyDebugDPS dps;
            return System.Enum.TryParse(GetSystemData(DebugSelectInfo).Value, true, out dps) ? dps : CyDebugDPS.DPSOff;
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

        /// <summary>The family's voltage settings of the device; none in the base.</summary>
        protected virtual void AddVoltageInfos(ICyDcDevice device)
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
