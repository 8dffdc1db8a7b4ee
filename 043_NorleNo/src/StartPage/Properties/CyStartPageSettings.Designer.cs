namespace NorleNo.StartPage.Properties {
    using System.Configuration;
    using System.Diagnostics;
    using System.Xml.Serialization;
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    public partial class CyStartPageSettings : global::NorleNo.Common.Base.CyApplicationSettingsBase {
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public bool UpgradeRequired {
            get {
                return ((bool)(this["UpgradeRequired"]));
            }
            set {
                this["UpgradeRequired"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("257")]
        public int SplitterDistance {
            get {
                return ((int)(this[global::NorleNo.StartPage.Properties.CyStartPageSettings.SplitterDistancePropName]));
            }
            set {
                this[global::NorleNo.StartPage.Properties.CyStartPageSettings.SplitterDistancePropName] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int StartupPageViewCount {
            get {
                return ((int)(this[global::NorleNo.StartPage.Properties.CyStartPageSettings.StartupPageViewCountPropName]));
            }
            set {
                this[global::NorleNo.StartPage.Properties.CyStartPageSettings.StartupPageViewCountPropName] = value;
            }
        }
    }
}
