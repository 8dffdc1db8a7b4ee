using System.Configuration;

namespace NorleNo.Common.Tools.RalriNex.Properties
{
    /// <summary>
    /// The tool's user settings: one instance for the program, saved when the main window closes.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Whether the splash screen opens with the main window; its "don't show" box clears it.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool ShowSplashScreen
        {
            get { return ((bool)(this["ShowSplashScreen"])); }
            set { this["ShowSplashScreen"] = value; }
        }
    }
}
