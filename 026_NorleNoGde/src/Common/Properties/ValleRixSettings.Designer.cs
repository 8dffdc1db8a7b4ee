using NorleNo.Common.Base;

namespace NorleNo.Gde.Common.Properties
{
    [global::System.Configuration.SettingsProviderAttribute(typeof(CyLocalFileSettingsProvider))]
    public sealed class ValleRixSettings : CyApplicationSettingsBase {
        
        public ValleRixSettings() {
            if (UpgradeRequired)
            {
                this.Upgrade();
                UpgradeRequired = false;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public global::System.Boolean UpgradeRequired {
            get {
                return ((global::System.Boolean)(this["UpgradeRequired"]));
            }
            set {
                this["UpgradeRequired"] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string LastSchematicSheetTemplateUsed
        {
            get
            {
                return ((string)(this["LastSchematicSheetTemplateUsed"]));
            }
            set
            {
                this["LastSchematicSheetTemplateUsed"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("-16776961")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int MarginColorArgb
        {
            get
            {
                return ((int)(this["MarginColorArgb"]));
            }
            set
            {
                this["MarginColorArgb"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-16777216")]
        public int FontColorArgb
        {
            get
            {
                return ((int)(this["FontColorArgb"]));
            }
            set
            {
                this["FontColorArgb"] = value;
            }
        }

        public System.Drawing.Color FontColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(FontColorArgb);
            }
            set
            {
                FontColorArgb = value.ToArgb();
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Microsoft Sans Serif, 10pt")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Font Font {
            get {
                return ((global::System.Drawing.Font)(this["Font"]));
            }
            set {
                this["Font"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("Near")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.StringAlignment FontAlignment
        {
            get {
                return ((global::System.Drawing.StringAlignment)(this["FontAlignment"]));
            }
            set
            {
                this["FontAlignment"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("-16777216")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int LineColorArgb {
            get {
                return ((int)(this["LineColorArgb"]));
            }
            set {
                this["LineColorArgb"] = value;
            }
        }

        public System.Drawing.Color LineColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(LineColorArgb);
            }
            set
            {
                LineColorArgb = value.ToArgb();
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool NoLine {
            get {
                return ((bool)(this["NoLine"]));
            }
            set {
                this["NoLine"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float LineWeight {
            get {
                return ((float)(this["LineWeight"]));
            }
            set {
                this["LineWeight"] = value;
            }
        }

        public System.Drawing.Pen CreateLinePen()
        {
            if (NoLine)
            {
                return null;
            }
            return new System.Drawing.Pen(LineColor) { Width = LineWeight };
        }

        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int FillColorArgb
        {
            get
            {
                return ((int)(this["FillColorArgb"]));
            }
            set
            {
                this["FillColorArgb"] = value;
            }
        }

        public System.Drawing.Color FillColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(FillColorArgb);
            }
            set
            {
                FillColorArgb = value.ToArgb();
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool NoFill
        {
            get
            {
                return ((bool)(this["NoFill"]));
            }
            set
            {
                this["NoFill"] = value;
            }
        }

        public System.Drawing.Brush CreateFillBrush()
        {
            if (NoFill)
            {
                return null;
            }
            return new System.Drawing.SolidBrush(FillColor);
        }
    }
}
