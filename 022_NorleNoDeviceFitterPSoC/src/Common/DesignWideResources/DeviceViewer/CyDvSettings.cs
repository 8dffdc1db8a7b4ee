/*
 * User-scoped device viewer settings, stored through CyLocalFileSettingsProvider, that control
 * whether the rats nest is shown and which wires are drawn.
 */
using System.Configuration;

using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    [SettingsProvider(typeof(CyLocalFileSettingsProvider))]
    public sealed class CyDvSettings : CyApplicationSettingsBase
    {
        public enum WireDetailLevel
        {
            ALL_WIRES,
            USED_WIRES,
            SELECTED_WIRES
        }


        public const string DISPLAY_RATS_NEST_NAME = "DisplayRatsNest";
        public const string WIRE_DISPLAY_NAME = "WireDisplayLevel";

        public CyDvSettings()
        {
            // UpgradeRequired defaults to true, so when no value is stored yet, Upgrade pulls
            // values from an earlier settings version; the flag is then cleared so later instances
            // skip this step.
            if (UpgradeRequired)
            {
                Upgrade();
                UpgradeRequired = false;
            }
        }

        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("true")]
        public bool UpgradeRequired
        {
            get
            {
                return (bool)(this["UpgradeRequired"]);
            }
            set
            {
                this["UpgradeRequired"] = value;
            }
        }

        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("false")]
        public bool DisplayRatsNest
        {
            get
            {
                return (bool)(this[DISPLAY_RATS_NEST_NAME]);
            }
            set
            {
                this[DISPLAY_RATS_NEST_NAME] = value;
            }
        }

        /// <summary>
        /// The default of 0 is ALL_WIRES, the first member, so every wire is drawn until the user
        /// picks another level.
        /// </summary>
        [UserScopedSettingAttribute]
        [DefaultSettingValueAttribute("0")]
        public WireDetailLevel WireDisplayLevel
        {
            get
            {
                return (WireDetailLevel)(this[WIRE_DISPLAY_NAME]);
            }
            set
            {
                this[WIRE_DISPLAY_NAME] = value;
            }
        }

    }
}
