using System.Configuration;
using NorleNo.Common.Base;

namespace NorleNo.Common.ProjMgmt
{
    /// <summary>The project manager's user settings.</summary>
    [SettingsProvider(typeof(CyLocalFileSettingsProvider))]
    public sealed class LanlaToSettings : CyApplicationSettingsBase
    {
        /// <summary>When set, the Keil plug-in does not check the Keil registration at start-up.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool NoKeilRegistrationDialog
        {
            get { return (bool)this["NoKeilRegistrationDialog"]; }
            set { this["NoKeilRegistrationDialog"] = value; }
        }
    }
}
