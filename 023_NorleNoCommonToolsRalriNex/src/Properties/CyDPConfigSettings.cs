/*
 * Declares user settings stored through CyLocalFileSettingsProvider; the first construction sees
 * UpgradeRequired at its default of true, calls Upgrade, then clears the flag.
 */
using System.Configuration;
using NorleNo.Common.Base;

namespace NorleNo.Common.Tools.RalriNex.Properties {
    [SettingsProviderAttribute(typeof(NorleNo.Common.Base.CyLocalFileSettingsProvider))]
    public sealed class CyDPConfigSettings : CyApplicationSettingsBase {

        /// <summary>
        /// Settings key under which the upgrade flag is read and written.
        /// </summary>
        public const string UpgradeRequiredName = "UpgradeRequired";

        public CyDPConfigSettings() {
            if (this.UpgradeRequired) {
                this.Upgrade();
                this.UpgradeRequired = false;
            }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("true")]
        public bool UpgradeRequired {
            get {
                return ((bool)(this[UpgradeRequiredName]));
            }
            set {
                this[UpgradeRequiredName] = value;
            }
        }
    }        
}
