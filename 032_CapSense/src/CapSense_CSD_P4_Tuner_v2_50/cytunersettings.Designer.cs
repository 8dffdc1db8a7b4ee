namespace CapSense_CSD_P4_Tuner_v2_50 {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0." +
        "0.0")]
    internal sealed partial class cytunersettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static cytunersettings defaultInstance = ((cytunersettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new cytunersettings())));
        
        public static cytunersettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ToolWindowsLayout {
            get {
                return ((string)(this["ToolWindowsLayout"]));
            }
            set {
                this["ToolWindowsLayout"] = value;
            }
        }
    }
}
