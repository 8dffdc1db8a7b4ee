using System;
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

        /// <summary>The workspaces opened last, the latest first, one a line.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string RecentPrjFiles
        {
            get { return (string)this["RecentPrjFiles"]; }
            set { this["RecentPrjFiles"] = value; }
        }

        /// <summary>The workspaces opened last, the latest first.</summary>
        public CyRecentList RecentPrjs
        {
            get
            {
                CyRecentList list = new CyRecentList();
                list.AddRange((RecentPrjFiles ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
                return list;
            }
            set
            {
                RecentPrjFiles = string.Join("\n", value);
                OnPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("RecentPrjs"));
            }
        }
    }

    /// <summary>Recently opened files, the latest first.</summary>
    public class CyRecentList : System.Collections.Generic.List<string>
    {
        /// <summary>The latest count files.</summary>
        public System.Collections.Generic.IEnumerable<string> GetList(int count)
        {
            return System.Linq.Enumerable.Take(this, count);
        }

        /// <summary>A list with the file first and the others after it.</summary>
        public CyRecentList WithFirst(string fileName)
        {
            CyRecentList list = new CyRecentList { fileName };
            list.AddRange(FindAll(f => !string.Equals(f, fileName, StringComparison.OrdinalIgnoreCase)));
            return list;
        }
    }
}

namespace NorleNo.Common.ProjMgmt.GUI.Properties
{
    /// <summary>The New Project dialog's user settings.</summary>
    [SettingsProvider(typeof(CyLocalFileSettingsProvider))]
    public sealed class CyNewProjectDialogSettings : CyApplicationSettingsBase
    {
        /// <summary>The folder new projects go into; the user's documents folder when none is set.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DefaultLocation
        {
            get
            {
                string location = (string)this["DefaultLocation"];
                return string.IsNullOrEmpty(location) ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) : location;
            }
            set { this["DefaultLocation"] = value; }
        }
    }
}
