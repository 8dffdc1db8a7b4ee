/*
 * Holds per-user settings stored through CyLocalFileSettingsProvider: an upgrade flag, a default
 * company name with three address lines, and the current user. Each property reads and writes the
 * indexer entry with the same key. All of them default to an empty string except UpgradeRequired,
 * which defaults to true.
 */
using System.Configuration;
using System.Windows;
using System.Windows.Forms;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Properties
{
    /// <summary>
    /// Sends the loading and saving of these values to the named provider class instead of the
    /// default one.
    /// </summary>
    [SettingsProvider(typeof(CyLocalFileSettingsProvider))]
    public sealed class CySsModelSettings : CyApplicationSettingsBase
    {
        /// <summary>
        /// UpgradeRequired defaults to true, so an instance whose stored flag is still true calls
        /// Upgrade and then sets the flag to false. Instances that read false skip this step.
        /// </summary>
        public CySsModelSettings()
        {
            if (UpgradeRequired)
            {
                Upgrade();
                UpgradeRequired = false;
            }
        }
        /// <summary>
        /// A single key shared by the CurrentUser getter and setter, so both reach the same indexer
        /// entry.
        /// </summary>
        public const string CURRENT_USER = "CurrentUser";
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public bool UpgradeRequired
        {
            get
            {
                // The cast expects a bool. When nothing is stored, the default attribute gives
                // true.
                return ((bool)(this["UpgradeRequired"]));
            }
            set
            {
                this["UpgradeRequired"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultCompanyName
        {
            get
            {
                // Returns an empty string until a value is stored, because of the default
                // attribute.
                return ((string)(this["DefaultCompanyName"]));
            }
            set
            {
                this["DefaultCompanyName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultCompanyAddr1
        {
            get
            {
                return ((string)(this["DefaultCompanyAddr1"]));
            }
            set
            {
                this["DefaultCompanyAddr1"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultCompanyAddr2
        {
            get
            {
                return ((string)(this["DefaultCompanyAddr2"]));
            }
            set
            {
                this["DefaultCompanyAddr2"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultCompanyAddr3
        {
            get
            {
                return ((string)(this["DefaultCompanyAddr3"]));
            }
            set
            {
                this["DefaultCompanyAddr3"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CurrentUser
        {
            get
            {
                // The key comes from CURRENT_USER rather than a literal. Its value matches the
                // property name, which settings entries are keyed by.
                return ((string)(this[CURRENT_USER]));
            }
            set
            {
                this[CURRENT_USER] = value;
            }
        }
    }
}
