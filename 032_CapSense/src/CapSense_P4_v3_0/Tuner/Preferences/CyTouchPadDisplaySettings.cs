/*
 * Describes how one touchpad widget is drawn in the tuner: display mode, data and value type,
 * flips, rotation, heat-map color range and read-only widget geometry. Each property is saved by
 * XmlSerializer under an element of the same name and shown in a property grid, where Category
 * groups it, DisplayName labels it, ReadOnly blocks editing and Browsable(false) hides it. The
 * constructor supplies start values, and CyTunerTouchpadPreferences keeps one instance per widget,
 * found by WidgetName. The PropertyChanged event is raised only through InvokePropertyChanged.
 */
using CapSense_P4_v3_0.Tuner.Controls.Options;

namespace CapSense_P4_v3_0.Tuner.Preferences
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// XmlType names the element "TouchpadDisplaySettings", which is how each list item appears
    /// inside the touchpad preferences XML.
    /// </summary>
    [Serializable]
    [XmlType("TouchpadDisplaySettings")]
    public class CyTouchpadDisplaySettings
    {
        /// <summary>
        /// Category texts for the property grid; FlipX, FlipY and Rotate90 use the literal "Display
        /// Settings", which matches the first constant, so they share its group only while the two
        /// strings stay equal.
        /// </summary>
        private const string CATEGORY_DISPLAY_SETTINGS = "Display Settings";
        private const string CATEGORY_HEATMAP_SETTINGS = "Heat Map Settings";
        private const string CATEGORY_WIDGET_SETTINGS = "Widget Settings";
        /// <summary>
        /// Members not set here keep their type defaults: false for FlipX, FlipY, Rotate90 and
        /// Multicolor, the enum zero value for the three mode properties, and null for WidgetName.
        /// A list lookup calls Equals on WidgetName, so an instance stored there needs a name
        /// first.
        /// </summary>
        public CyTouchpadDisplaySettings()
        {
            TxCount = 0;
            RxCount = 0;
            // The literal 100s equal MAX_POS_DEFAULT and NUMBER_OF_SAMPLES_DEFAULT, which the
            // DefaultValue attributes below refer to.
            MaxXAxisPos = 100;
            MaxYAxisPos = 100;
            NumberOfSamples = 100;
            ColorRangeMinValue = COLOR_RANGE_MIN_DEFAULT;
            ColorRangeMaxValue = COLOR_RANGE_MAX_DEFAULT;
            ShowHeatMap = true;
        }
        /// <summary>
        /// Display labels used by the DisplayName attributes; they differ from the property and XML
        /// element names, e.g. "Flip X" against FlipX, so code matching one must not use the other.
        /// </summary>
        public const string PROPERTY_DISPLAYMODE = "Display mode";
        public const string PROPERTY_DATATYPE = "Data type";
        public const string PROPERTY_VALUETYPE = "Value type";
        public const string PROPERTY_NUMBEROFSAMPLES = "Number of samples";
        public const string PROPERTY_TXCOUNT = "TX Count";
        public const string PROPERTY_RXCOUNT = "RX Count";
        public const string PROPERTY_MAXXAXISPOS = "Maximum X-Axis position";
        public const string PROPERTY_MAXYAXISPOS = "Maximum Y-Axis position";
        public const string PROPERTY_SENSINGMODE = "Sensing mode";
        public const string PROPERTY_FLIPX = "Flip X";
        public const string PROPERTY_FLIPY = "Flip Y";
        public const string PROPERTY_ROTATE = "Rotate";
        public const string PROPERTY_SHOWHEATMAP = "Show heat map";
        public const string PROPERTY_COLORRANGEMIN = "Color range min value";
        public const string PROPERTY_COLORRANGEMAX = "Color range max value";
        public const string PROPERTY_MULTICOLOR = "Multicolor";
        /// <summary>
        /// XmlSerializer omits an element whose value equals its DefaultValue and, on reading, a
        /// missing element leaves the constructor value in place; e.g. a max color of 300 is not
        /// written and comes back as 300. The property grid also shows values that differ from
        /// DefaultValue in bold.
        /// </summary>
        private const int MAX_POS_DEFAULT = 100;
        private const int NUMBER_OF_SAMPLES_DEFAULT = 100;
        private const int COLOR_RANGE_MIN_DEFAULT = 0;
        private const int COLOR_RANGE_MAX_DEFAULT = 300;
        /// <summary>
        ///  Triggers event on property change
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The auto-property setters never call this, so whoever changes a setting must invoke it
        /// for listeners to hear; the class does not implement INotifyPropertyChanged, so binding
        /// code will not find the event through that interface.
        /// </summary>
        public void InvokePropertyChanged(PropertyChangedEventArgs e)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Widget name
        /// </summary>
        [XmlElement("WidgetName")]
        public String WidgetName { get; set; }

        /// <summary>
        /// Display mode
        /// </summary>
        [Category(CATEGORY_DISPLAY_SETTINGS)]
        [DisplayName(PROPERTY_DISPLAYMODE)]
        [DefaultValue(CyETouchpadDisplayMode.TOUCH_REPORTING)]
        [XmlElement("DisplayMode")]
        [TypeConverter(typeof(CyEnumConverter))]
        public CyETouchpadDisplayMode DisplayMode { get; set; }

        /// <summary>
        ///  Raw counts or difference counts
        /// </summary>
        [XmlElement("DataType")]
        [DisplayName(PROPERTY_DATATYPE)]
        [DefaultValue(CyETouchpadDataType.DIFF_COUNT)]
        [Category(CATEGORY_DISPLAY_SETTINGS)]
        [TypeConverter(typeof(CyEnumConverter))]
        public CyETouchpadDataType DataType { get; set; }

        /// <summary>
        ///  Current or Peak or Baseline 
        /// </summary>
        [XmlElement("ValueType")]
        [TypeConverter(typeof(CyEnumConverter))]
        [DisplayName(PROPERTY_VALUETYPE)]
        [DefaultValue(CyETouchpadValueType.CURRENT)]
        [Category(CATEGORY_DISPLAY_SETTINGS)]
        public CyETouchpadValueType ValueType { get; set; }

        /// <summary>
        /// Number of samples 
        /// </summary>
        [DefaultValue(NUMBER_OF_SAMPLES_DEFAULT)]
        [DisplayName(PROPERTY_NUMBEROFSAMPLES)]
        [XmlElement("NumberOfSamples")]
        [Category(CATEGORY_DISPLAY_SETTINGS)]
        [ReadOnly(true)]
        public int NumberOfSamples { get; set; }

        /// <summary>
        /// Flip X
        /// </summary>
        [XmlElement("FlipX")]
        [DisplayName(PROPERTY_FLIPX)]
        [DefaultValue(false)]
        [Category("Display Settings")]
        public bool FlipX { get; set; }

        /// <summary>
        /// Flip Y
        /// </summary>
        [XmlElement("FlipY")]
        [Category("Display Settings")]
        [DisplayName(PROPERTY_FLIPY)]
        [DefaultValue(false)]
        public bool FlipY { get; set; }

        /// <summary>
        /// Rotate
        /// </summary>
        [XmlElement("Rotate90")]
        [DisplayName(PROPERTY_ROTATE)]
        [DefaultValue(false)]
        [Category("Display Settings")]
        public bool Rotate90 { get; set; }

        /// <summary>
        /// Show heat map
        /// </summary>
        [Category(CATEGORY_HEATMAP_SETTINGS)]
        [XmlElement("ShowHeatMap")]
        [DisplayName(PROPERTY_SHOWHEATMAP)]
        [DefaultValue(false)]
        public bool ShowHeatMap { get; set; }

        /// <summary>
        /// Color Range Min value.
        /// </summary>
        [Category(CATEGORY_HEATMAP_SETTINGS)]
        [XmlElement("ColorRangeMinValue")]
        [DisplayName(PROPERTY_COLORRANGEMIN)]
        [DefaultValue(COLOR_RANGE_MIN_DEFAULT)]
        public int ColorRangeMinValue { get; set; }

        /// <summary>
        /// Color Range Max value.
        ///  </summary>
        [DisplayName(PROPERTY_COLORRANGEMAX)]
        [Category(CATEGORY_HEATMAP_SETTINGS)]
        [XmlElement("ColorRangeMaxValue")]
        [DefaultValue(COLOR_RANGE_MAX_DEFAULT)]
        public int ColorRangeMaxValue { get; set; }

        /// <summary>
        /// Multicolor
        /// </summary>
        [DisplayName(PROPERTY_MULTICOLOR)]
        [XmlElement("Multicolor")]
        [DefaultValue(false)]
        [Category(CATEGORY_HEATMAP_SETTINGS)]
        public bool Multicolor { get; set; }
        
        /// <summary>
        /// RX Count.
        ///</summary>
        [ReadOnly(true)]
        [DisplayName(PROPERTY_RXCOUNT)]
        [CyDefaultValue( 0)]
        [Category(CATEGORY_WIDGET_SETTINGS)]
        [XmlElement("RxCount")]
        public int RxCount { get; set; }

        /// <summary>
        /// TX Count.
        ///</summary>
        [Category(CATEGORY_WIDGET_SETTINGS)]
        [DisplayName(PROPERTY_TXCOUNT)]
        [DefaultValue(0)]
        [ReadOnly(true)]
        [XmlElement("TxCount")]
        public int TxCount { get; set; }

        /// <summary>
        /// Maximum X-axis position.
        ///</summary>
        [Browsable(false)]
        [XmlElement("MaxXAxisPos")]
        [DisplayName(PROPERTY_MAXXAXISPOS)]
        [DefaultValue(MAX_POS_DEFAULT)]
        [Category(CATEGORY_WIDGET_SETTINGS)]
        [ReadOnly(true)]
        public int MaxXAxisPos { get; set; }

        /// <summary>
        /// Maximum Y-axis position.
        ///</summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [DisplayName(PROPERTY_MAXYAXISPOS)]
        [DefaultValue(MAX_POS_DEFAULT)]
        [Category(CATEGORY_WIDGET_SETTINGS)]
        [XmlElement("MaxYAxisPos")]
        public int MaxYAxisPos { get; set; }
    }
}
