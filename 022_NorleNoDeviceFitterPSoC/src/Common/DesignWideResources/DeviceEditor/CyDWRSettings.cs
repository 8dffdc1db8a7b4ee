// Written from its caller (CyAnalogDeviceEditor: its page setup kept between sessions), on the pattern of the
// device viewer's CyDvSettings.
using System.Configuration;
using System.Drawing;
using System.Drawing.Printing;

using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    /// <summary>The page setup the analog device editor prints with: orientation, margins (hundredths of an inch), paper size and source.</summary>
    [SettingsProvider(typeof(CyLocalFileSettingsProvider))]
    public sealed class CyDWRSettings : CyApplicationSettingsBase
    {
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("false")]
        public bool PrintLandscape
        {
            get { return (bool)(this["PrintLandscape"]); }
            set { this["PrintLandscape"] = value; }
        }

        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("50, 50, 50, 50")]
        public Margins Margins
        {
            get { return (Margins)(this["Margins"]); }
            set { this["Margins"] = value; }
        }

        /// <summary>Letter by default (8.5 x 11 inches).</summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("850, 1100")]
        public Size PaperSize
        {
            get { return (Size)(this["PaperSize"]); }
            set { this["PaperSize"] = value; }
        }

        /// <summary>The paper source's name; empty for the printer's own choice.</summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("")]
        public string PaperSource
        {
            get { return (string)(this["PaperSource"]); }
            set { this["PaperSource"] = value; }
        }
    }
}
