/*
 * Keeps per-user display preferences for wires, terminals, grid, annotation text, state shapes and
 * assorted toggles as typed properties over a keyed settings store. Each property reads and writes
 * the base indexer under a string constant declared at the top of the class. Its default comes
 * from the text in DefaultSettingValueAttribute, converted to the property's type when nothing is
 * stored. Constructing an instance first checks UpgradeRequired, so Upgrade has run before the
 * caller reads any other setting.
 */
namespace NorleNo.Common.Db.GarreTec.Properties
{
    /// <summary>
    /// Storage goes through CyLocalFileSettingsProvider instead of the default settings provider.
    /// The class also implements IDralaLixEntryPrefs_v1, whose members are these properties or come
    /// from the base.
    /// </summary>
    [global::System.Configuration.SettingsProviderAttribute(typeof(Common.Base.CyLocalFileSettingsProvider))]
    public sealed class GarreTecSettings : Common.Base.CyApplicationSettingsBase, NorleNo.Extensions.Gde.IDralaLixEntryPrefs_v1
    {
        /// <summary>
        /// Each constant is the key one property passes to the indexer, and its text equals that
        /// property's name. Keep the two equal when renaming either one.
        /// </summary>
        public const string WIRE_DOT_SIZE = "WireDotSize";
        public const string WIRE_BUS_SIZE = "WireBusSize";
        public const string WIRE_SIZE = "WireSize";
        public const string TERMINAL_CONTACT_SIZE = "TerminalContactSize";
        public const string TERMINAL_CONTACT_COLOR = "TerminalContactColor";
        public const string TERMINAL_CONNECT_COLOR = "TerminalConnectColor";
        public const string DIGITAL_WIRE_COLOR = "DigitalWireColor";
        public const string SYMBOL_DIGITAL_TERMINAL_COLOR = "SymbolDigitalTerminalColor";
        public const string SCHEMATIC_DIGITAL_TERMINAL_COLOR = "SchematicDigitalTerminalColor";
        public const string ANALOG_WIRE_COLOR = "AnalogWireColor";
        public const string SYMBOL_ANALOG_TERMINAL_COLOR = "SymbolAnalogTerminalColor";
        public const string SCHEMATIC_ANALOG_TERMINAL_COLOR = "SchematicAnalogTerminalColor";
        public const string ANNOTATION_WIRE_COLOR = "AnnotationWireColor";
        public const string SYMBOL_ANNOTATION_TERMINAL_COLOR = "SymbolAnnotationTerminalColor";
        public const string SCHEMATIC_ANNOTATION_TERMINAL_COLOR = "SchematicAnnotationTerminalColor";
        public const string ANNOTATION_WIRE_STYLE = "AnnotationWireStyle";
        public const string SCHEMATIC_RUBBER_BANDING = "SchematicRubberBanding";
        public const string SCHEMATIC_RUBBER_BANDING_NOTICE_CHECKED = "SchematicRubberBandingNoticeChecked";
        public const string SCHEMATIC_RUBBER_BANDING_RATS_NEST_COLOR = "SchematicRubberBandingRatsNestColor";
        public const string SCHEMATIC_RUBBER_BANDING_MANHATTAN_COLOR = "SchematicRubberBandingManhattanColor";
        public const string MAJOR_GRID_COLOR = "MajorGridColor";
        public const string MINOR_GRID_COLOR = "MinorGridColor";
        /// <summary>
        /// The constant names say ANNOTATION, but the key texts are TerminalFontColor,
        /// TerminalFont, WireFontColor and WireFont, matching the properties in the Schematic
        /// Annotation region that use them.
        /// </summary>
        public const string TERMINAL_ANNOTATION_COLOR = "TerminalFontColor";
        public const string TERMINAL_ANNOTATION_FONT = "TerminalFont";
        public const string WIRE_ANNOTATION_COLOR = "WireFontColor";
        public const string WIRE_ANNOTATION_FONT = "WireFont";
        /// <summary>
        /// These constants use mixed-case names. What the store sees are the texts
        /// EnableTermNameDialog and EnableDEPTerminal, equal to their property names.
        /// </summary>
        public const string Enable_TERMINAL_NAME_Dialog = "EnableTermNameDialog";
        public const string Enable_DEP_TERMINAL = "EnableDEPTerminal";
        public const string CANVAS_BACKCOLOR_NAME = "CanvasBackColor";
        public const string SHOW_GRID_NAME = "ShowGrid";
        public const string SHOW_GRID_AS_LINES_NAME = "ShowGridAsLines";
        public const string TemplatePaths1Name = "TemplatePaths1";
        public const string DISPLAY_UNEVALUATED_EXPRESSION = "DisplayUnevaluatedExpression";
        public const string OWNER_LINE_COLOR = "OwnerLineColor";
        public const string STATE_FILL_COLOR = "StateFillColor";
        public const string STATE_TEXT_COLOR = "StateTextColor";
        public const string STATE_TEXT_FONT = "StateTextFont";
        public const string STATE_TEXT_FONT_SIZE = "StateTextFontSize";
        public const string STATE_TEXT_FONT_STYLE = "StateTextFontStyle";
        public const string SCHEMATIC_EXPRESS_DEP_COLOR = "SchematicExpressDepColor";
        public const string SHOW_HIDDEN_COMPONENTS = "ShowHiddenComponents";
        public const string Enable_Param_Edit_Views = "EnableParamEditViews";
        /// <summary>
        /// These two keys back a string array and a Size array kept under separate entries.
        /// RememberCustomizerDialogSizes is a separate bool.
        /// </summary>
        public const string CUSTOMIZER_DIALOG_SIZE_KEYS = "CustomizerDialogSizeKeys";
        public const string CUSTOMIZER_DIALOG_SIZE_VALUES = "CustomizerDialogSizeValues";
        public const string REMEMBER_CUSTOMIZER_DIALOG_SIZES = "RememberCustomizerDialogSizes";
        public const string ONLY_SHOW_SOLDER_DOTS_ON_WIRES = "OnlyShowSolderDotsOnWires";
        public const string UDB_FSM_DISPLAY_ASSIGNMENTS = "UdbFsmDisplayAssignments";

        /// <summary>
        /// Runs the upgrade check on every construction, before any caller can read a setting
        /// through this instance.
        /// </summary>
        public GarreTecSettings()
        {
            // With nothing saved, this reads the default text true, so a fresh store always takes
            // this branch once.
            if (UpgradeRequired)
            {
                Upgrade();
                // Cleared only after Upgrade returns, so if Upgrade throws, the flag stays true
                // and the next construction tries again. The false value reaches storage only if
                // the settings are later saved.
                UpgradeRequired = false;
            }
        }

        /// <summary>
        /// This is the one setting keyed by a literal string instead of a constant, so
        /// "UpgradeRequired" in the accessors must stay equal to the property name.
        /// </summary>
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool UpgradeRequired
        {
            get
            {
                // Unboxing cast: a value stored under this key that is not a bool throws
                // InvalidCastException on read.
                return ((bool)(this["UpgradeRequired"]));
            }
            set
            {
                this["UpgradeRequired"] = value;
            }
        }

        #region Wire settings
        /// <summary>
        /// Default text 5 is converted to a float. The getter's (float) unboxing cast needs a boxed
        /// float, which holds for every float setting in this class.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public float WireDotSize
        {
            get
            {
                return ((float)(this[WIRE_DOT_SIZE]));
            }
            set
            {
                this[WIRE_DOT_SIZE] = value;
            }
        }

        /// <summary>
        /// Default 2, stored and read as a float under WireBusSize.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public float WireBusSize
        {
            get
            {
                return ((float)(this[WIRE_BUS_SIZE]));
            }
            set
            {
                this[WIRE_BUS_SIZE] = value;
            }
        }

        /// <summary>
        /// Default text .25 has no leading zero but still converts to the float 0.25.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".25")]
        public float WireSize
        {
            get
            {
                return ((float)(this[WIRE_SIZE]));
            }
            set
            {
                this[WIRE_SIZE] = value;
            }
        }

        /// <summary>
        /// Default 6, a float like the wire sizes above.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("6")]
        public float TerminalContactSize
        {
            get
            {
                return ((float)(this[TERMINAL_CONTACT_SIZE]));
            }
            set
            {
                this[TERMINAL_CONTACT_SIZE] = value;
            }
        }

        /// <summary>
        /// With four components the Color converter reads alpha, red, green, blue. So 255,255,0,0
        /// gives alpha 255 and red 255 with green and blue 0.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,255,0,0")]
        public System.Drawing.Color TerminalContactColor
        {
            get
            {
                return ((System.Drawing.Color)(this[TERMINAL_CONTACT_COLOR]));
            }
            set
            {
                this[TERMINAL_CONTACT_COLOR] = value;
            }
        }

        /// <summary>
        /// Alpha 255 with red, green and blue all 128. OwnerLineColor further down uses the same
        /// default text.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,128,128,128")]
        public System.Drawing.Color TerminalConnectColor
        {
            get
            {
                return ((System.Drawing.Color)(this[TERMINAL_CONNECT_COLOR]));
            }
            set
            {
                this[TERMINAL_CONNECT_COLOR] = value;
            }
        }

        /// <summary>
        /// This setting and the two digital terminal settings below share the default 255,0,128,0
        /// (alpha 255, green 128). They match until one is changed, since each has its own key.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,0,128,0")]
        public System.Drawing.Color DigitalWireColor
        {
            get
            {
                return ((System.Drawing.Color)(this[DIGITAL_WIRE_COLOR]));
            }
            set
            {
                this[DIGITAL_WIRE_COLOR] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,0,128,0")]
        public System.Drawing.Color SymbolDigitalTerminalColor
        {
            get
            {
                return ((System.Drawing.Color)(this[SYMBOL_DIGITAL_TERMINAL_COLOR]));
            }
            set
            {
                this[SYMBOL_DIGITAL_TERMINAL_COLOR] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,0,128,0")]
        public System.Drawing.Color SchematicDigitalTerminalColor
        {
            get
            {
                return ((System.Drawing.Color)(this[SCHEMATIC_DIGITAL_TERMINAL_COLOR]));
            }
            set
            {
                this[SCHEMATIC_DIGITAL_TERMINAL_COLOR] = value;
            }
        }

        /// <summary>
        /// The three analog settings share the default 255,192,64,0: alpha 255, red 192, green 64,
        /// blue 0. Changing one leaves the other two as they are.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,192,64,0")]
        public System.Drawing.Color AnalogWireColor
        {
            get
            {
                return ((System.Drawing.Color)(this[ANALOG_WIRE_COLOR]));
            }
            set
            {
                this[ANALOG_WIRE_COLOR] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,192,64,0")]
        public System.Drawing.Color SymbolAnalogTerminalColor
        {
            get
            {
                return ((System.Drawing.Color)(this[SYMBOL_ANALOG_TERMINAL_COLOR]));
            }
            set
            {
                this[SYMBOL_ANALOG_TERMINAL_COLOR] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,192,64,0")]
        public System.Drawing.Color SchematicAnalogTerminalColor
        {
            get
            {
                return ((System.Drawing.Color)(this[SCHEMATIC_ANALOG_TERMINAL_COLOR]));
            }
            set
            {
                this[SCHEMATIC_ANALOG_TERMINAL_COLOR] = value;
            }
        }

        /// <summary>
        /// The annotation wire and its two terminal settings share 255,0,0,255, which is alpha 255
        /// with only blue at 255.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,0,0,255")]
        public System.Drawing.Color AnnotationWireColor
        {
            get
            {
                return ((System.Drawing.Color)(this[ANNOTATION_WIRE_COLOR]));
            }
            set
            {
                this[ANNOTATION_WIRE_COLOR] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,0,0,255")]
        public System.Drawing.Color SymbolAnnotationTerminalColor
        {
            get
            {
                return ((System.Drawing.Color)(this[SYMBOL_ANNOTATION_TERMINAL_COLOR]));
            }
            set
            {
                this[SYMBOL_ANNOTATION_TERMINAL_COLOR] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,0,0,255")]
        public System.Drawing.Color SchematicAnnotationTerminalColor
        {
            get
            {
                return ((System.Drawing.Color)(this[SCHEMATIC_ANNOTATION_TERMINAL_COLOR]));
            }
            set
            {
                this[SCHEMATIC_ANNOTATION_TERMINAL_COLOR] = value;
            }
        }

        /// <summary>
        /// Default text Dash must stay equal to a CyAnnotationWireStyle member name, because the
        /// stored text is converted to that enum by name.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Dash")]
        public NorleNo.Common.Db.GarreTec.CyAnnotationWireStyle AnnotationWireStyle
        {
            get
            {
                return ((NorleNo.Common.Db.GarreTec.CyAnnotationWireStyle)(this[ANNOTATION_WIRE_STYLE]));
            }
            set
            {
                this[ANNOTATION_WIRE_STYLE] = value;
            }
        }

        /// <summary>
        /// Default On is converted by name to a CyRubberBandingOffOn member, the same way as
        /// AnnotationWireStyle.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("On")]
        public CyRubberBandingOffOn SchematicRubberBanding
        {
            get
            {
                return ((CyRubberBandingOffOn)(this[SCHEMATIC_RUBBER_BANDING]));
            }
            set
            {
                this[SCHEMATIC_RUBBER_BANDING] = value;
            }
        }

        /// <summary>
        /// Default true: with nothing stored, this reads as checked.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public bool SchematicRubberBandingNoticeChecked
        {
            get
            {
                return ((bool)(this[SCHEMATIC_RUBBER_BANDING_NOTICE_CHECKED]));
            }
            set
            {
                this[SCHEMATIC_RUBBER_BANDING_NOTICE_CHECKED] = value;
            }
        }

        /// <summary>
        /// Only three components here, so the Color converter reads 255,192,203 as red, green and
        /// blue and sets alpha to 255. The four-part defaults above read alpha first.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,192,203")]
        public System.Drawing.Color SchematicRubberBandingRatsNestColor
        {
            get
            {
                return ((System.Drawing.Color)(this[SCHEMATIC_RUBBER_BANDING_RATS_NEST_COLOR]));
            }
            set
            {
                this[SCHEMATIC_RUBBER_BANDING_RATS_NEST_COLOR] = value;
            }
        }

        /// <summary>
        /// Also three components: red 255, green 0, blue 255, with alpha 255.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,0,255")]
        public System.Drawing.Color SchematicRubberBandingManhattanColor
        {
            get
            {
                return ((System.Drawing.Color)(this[SCHEMATIC_RUBBER_BANDING_MANHATTAN_COLOR]));
            }
            set
            {
                this[SCHEMATIC_RUBBER_BANDING_MANHATTAN_COLOR] = value;
            }
        }

        /// <summary>
        /// MinorGridColor below has the same red, green and blue of 169 but alpha 100 instead of
        /// 255, so the two grid colors differ only in alpha.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,169,169,169")]
        public System.Drawing.Color MajorGridColor
        {
            get
            {
                return ((System.Drawing.Color)(this[MAJOR_GRID_COLOR]));
            }
            set
            {
                this[MAJOR_GRID_COLOR] = value;
            }
        }

        /// <summary>
        /// Alpha 100 out of 255 makes this the partly transparent one of the two grid colors.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100,169,169,169")]
        public System.Drawing.Color MinorGridColor
        {
            get
            {
                return ((System.Drawing.Color)(this[MINOR_GRID_COLOR]));
            }
            set
            {
                this[MINOR_GRID_COLOR] = value;
            }
        }

        #region Schematic Annotation

        /// <summary>
        /// Alpha 255 with every channel 0. WireFontColor below starts from the same text under its
        /// own key.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,0,0,0")]
        public System.Drawing.Color TerminalFontColor {
            get {
                return ((System.Drawing.Color)(this[TERMINAL_ANNOTATION_COLOR]));
            }
            set {
                this[TERMINAL_ANNOTATION_COLOR] = value;
            }
        }

        /// <summary>
        /// The Font converter reads the default text as a family name followed by a 10-point size.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Microsoft Sans Serif, 10pt")]
        public System.Drawing.Font TerminalFont {
            get {
                return ((System.Drawing.Font)(this[TERMINAL_ANNOTATION_FONT]));
            }
            set {
                this[TERMINAL_ANNOTATION_FONT] = value;
            }
        }

        /// <summary>
        /// Same default as TerminalFontColor but stored separately, so wire and terminal text
        /// colors can diverge.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,0,0,0")]
        public System.Drawing.Color WireFontColor {
            get {
                return ((System.Drawing.Color)(this[WIRE_ANNOTATION_COLOR]));
            }
            set {
                this[WIRE_ANNOTATION_COLOR] = value;
            }
        }

        /// <summary>
        /// Same default font text as TerminalFont, kept under the WireFont key.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Microsoft Sans Serif, 10pt")]
        public System.Drawing.Font WireFont {
            get {
                return ((System.Drawing.Font)(this[WIRE_ANNOTATION_FONT]));
            }
            set {
                this[WIRE_ANNOTATION_FONT] = value;
            }
        }

        #endregion

		/// <summary>
		/// Default true: with nothing stored, the terminal name dialog setting reads as enabled.
		/// </summary>
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("true")]
		public bool EnableTermNameDialog
		{
			get
			{
				return ((bool)(this[Enable_TERMINAL_NAME_Dialog]));
			}
			set
			{
				this[Enable_TERMINAL_NAME_Dialog] = value;
			}
		}
        /// <summary>
        /// Default false until a user turns it on.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        public bool EnableDEPTerminal
        {
            get
            {
                return ((bool)(this[Enable_DEP_TERMINAL]));
            }
            set
            {
                this[Enable_DEP_TERMINAL] = value;
            }
        }

        /// <summary>
        /// Alpha and every channel are 255, so the canvas starts fully opaque with all channels at
        /// maximum.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,255,255,255")]
        public System.Drawing.Color CanvasBackColor
        {
            get
            {
                return ((System.Drawing.Color)(this[CANVAS_BACKCOLOR_NAME]));
            }
            set
            {
                this[CANVAS_BACKCOLOR_NAME] = value;
            }
        }

        /// <summary>
        /// Grid display defaults to on. ShowGridAsLines below defaults to false, a separate choice
        /// stored under its own key.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public bool ShowGrid
        {
            get
            {
                return ((bool)(this[SHOW_GRID_NAME]));
            }
            set
            {
                this[SHOW_GRID_NAME] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        public bool ShowGridAsLines
        {
            get
            {
                return ((bool)(this[SHOW_GRID_AS_LINES_NAME]));
            }
            set
            {
                this[SHOW_GRID_AS_LINES_NAME] = value;
            }
        }

        #endregion

        /// <summary>
        /// The default is an XML-serialized string array holding one entry, templates\sheets. The
        /// attribute text must stay valid serialized XML for that default to be produced.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3." +
            "org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <stri" +
            "ng>templates\\sheets</string>\r\n</ArrayOfString>")]
        public string[] TemplatePaths1 {
            get {
                return ((string[])(this[TemplatePaths1Name]));
            }
            set {
                this[TemplatePaths1Name] = value;
            }
        }

        /// <summary>
        /// Default false when nothing is stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        public bool DisplayUnevaluatedExpression
        {
            get
            {
                return ((bool)(this[DISPLAY_UNEVALUATED_EXPRESSION]));
            }
            set
            {
                this[DISPLAY_UNEVALUATED_EXPRESSION] = value;
            }
        }

        /// <summary>
        /// Same default text as TerminalConnectColor: alpha 255 with red, green and blue at 128.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255,128,128,128")]
        public System.Drawing.Color OwnerLineColor
        {
            get
            {
                return ((System.Drawing.Color)(this[OWNER_LINE_COLOR]));
            }
            set
            {
                this[OWNER_LINE_COLOR] = value;
            }
        }

        /// <summary>
        /// Written with spaces after the commas. The four parts give alpha 50 with red 255, green
        /// 128 and blue 0, so the default fill is mostly transparent.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50, 255, 128, 0")]
        public System.Drawing.Color StateFillColor
        {
            get
            {
                return ((System.Drawing.Color)(this[STATE_FILL_COLOR]));
            }
            set
            {
                this[STATE_FILL_COLOR] = value;
            }
        }

        /// <summary>
        /// Same red, green and blue as StateFillColor, but alpha 150 instead of 50.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("150, 255, 128, 0")]
        public System.Drawing.Color StateTextColor
        {
            get
            {
                return ((System.Drawing.Color)(this[STATE_TEXT_COLOR]));
            }
            set
            {
                this[STATE_TEXT_COLOR] = value;
            }
        }

        /// <summary>
        /// A plain string setting. Its default is the literal text FontFamily.GenericSansSerif, not
        /// an evaluated font family, so whatever reads it has to interpret that text itself.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("FontFamily.GenericSansSerif")]
        public string StateTextFont
        {
            get
            {
                return ((string)(this[STATE_TEXT_FONT]));
            }
            set
            {
                this[STATE_TEXT_FONT] = value;
            }
        }

        /// <summary>
        /// Default text 8.0 converts to a float, like the other size settings.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8.0")]
        public float StateTextFontSize
        {
            get
            {
                return ((float)(this[STATE_TEXT_FONT_SIZE]));
            }
            set
            {
                this[STATE_TEXT_FONT_SIZE] = value;
            }
        }

        /// <summary>
        /// Default Bold names a FontStyle member. FontStyle is a flags enum, so a stored value may
        /// combine several styles.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Bold")]
        public System.Drawing.FontStyle StateTextFontStyle
        {
            get
            {
                return ((System.Drawing.FontStyle)(this[STATE_TEXT_FONT_STYLE]));
            }
            set
            {
                this[STATE_TEXT_FONT_STYLE] = value;
            }
        }

        /// <summary>
        /// Four parts, so alpha 128 with red 255 and green and blue 0: half-transparent.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128,255,0,0")]
        public System.Drawing.Color SchematicExpressDepColor
        {
            get
            {
                return ((System.Drawing.Color)(this[SCHEMATIC_EXPRESS_DEP_COLOR]));
            }
            set
            {
                this[SCHEMATIC_EXPRESS_DEP_COLOR] = value;
            }
        }

        /// <summary>
        /// Default false when nothing is stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        public bool ShowHiddenComponents
        {
            get
            {
                return ((bool)(this[SHOW_HIDDEN_COMPONENTS]));
            }
            set
            {
                this[SHOW_HIDDEN_COMPONENTS] = value;
            }
        }

		/// <summary>
		/// Default false when nothing is stored.
		/// </summary>
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("false")]
		public bool EnableParamEditViews
		{
			get
			{
				return ((bool)(this[Enable_Param_Edit_Views]));
			}
			set
			{
				this[Enable_Param_Edit_Views] = value;
			}
		}

        /// <summary>
        /// No default text is given, so with nothing saved this reads null. Code indexing the array
        /// has to check for null first.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(null)]
        public string[] CustomizerDialogSizeKeys
        {
            get
            {
                return ((string[])(this[CUSTOMIZER_DIALOG_SIZE_KEYS]));
            }
            set
            {
                this[CUSTOMIZER_DIALOG_SIZE_KEYS] = value;
            }
        }

        /// <summary>
        /// Also null when nothing is saved. It is stored apart from CustomizerDialogSizeKeys, and
        /// this class does nothing to keep the two arrays the same length.
        /// </summary>
        [global::System.Configuration.DefaultSettingValueAttribute(null)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Size[] CustomizerDialogSizeValues
        {
            get
            {
                return ((global::System.Drawing.Size[])(this[CUSTOMIZER_DIALOG_SIZE_VALUES]));
            }
            set
            {
                this[CUSTOMIZER_DIALOG_SIZE_VALUES] = value;
            }
        }

        /// <summary>
        /// Default true when nothing is stored.
        /// </summary>
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool RememberCustomizerDialogSizes
        {
            get
            {
                return ((bool)(this[REMEMBER_CUSTOMIZER_DIALOG_SIZES]));
            }
            set
            {
                this[REMEMBER_CUSTOMIZER_DIALOG_SIZES] = value;
            }
        }

        /// <summary>
        /// Default false when nothing is stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        public bool OnlyShowSolderDotsOnWires
        {
            get
            {
                return ((bool)(this[ONLY_SHOW_SOLDER_DOTS_ON_WIRES]));
            }
            set
            {
                this[ONLY_SHOW_SOLDER_DOTS_ON_WIRES] = value;
            }
        }

        /// <summary>
        /// Default false when nothing is stored.
        /// </summary>
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool UdbFsmDisplayAssignments
        {
            get
            {
                return ((bool)(this[UDB_FSM_DISPLAY_ASSIGNMENTS]));
            }
            set
            {
                this[UDB_FSM_DISPLAY_ASSIGNMENTS] = value;
            }
        }
	}
}
