/*
 * Holds the start page's locally stored settings. On construction, while UpgradeRequired is true
 * (its default), Upgrade pulls in earlier stored values and the flag is then cleared, so this
 * happens once.
 */
using System.Configuration;

using NorleNo.Common.Base;

namespace NorleNo.StartPage.Properties
{
    [SettingsProvider(typeof(CyLocalFileSettingsProvider))]
    public partial class CyStartPageSettings : CyApplicationSettingsBase
    {
        public const string SplitterDistancePropName = "SplitterDistance";
        public const string StartupPageViewCountPropName = "StartupPageViewCount";

        public CyStartPageSettings()
        {
            if (UpgradeRequired)
            {
                Upgrade();
                UpgradeRequired = false;
            }
        }
    }
}
