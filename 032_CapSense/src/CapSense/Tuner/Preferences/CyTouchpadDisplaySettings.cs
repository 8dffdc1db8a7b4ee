/*
 * Holds the touchpad view's display, heat map and widget choices, stored as XML under the type
 * name TouchpadDisplaySettings. The constructor sets defaults for sample count, the Csx axis
 * range, colour range, heat map visibility and position display. Members it does not set start at
 * their type's zero value. Clone gives a copy that can be changed without altering the original's
 * values.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace CapSense.Tuner.Preferences
{
    [Serializable]
    [XmlType(TypeName = "TouchpadDisplaySettings")]
    public class CyTouchpadDisplaySettings : ICloneable
    {
        #region Constants
        // Categories
        private const string CATEGORY_DISPLAY_SETTINGS = "Display Settings";
        private const string CATEGORY_HEATMAP_SETTINGS = "Heat Map Settings";
        private const string CATEGORY_WIDGET_SETTINGS = "Widget Settings";

        // Display Settings
        public const string PROPERTY_DISPLAYMODE = "Display mode";
        public const string PROPERTY_DATATYPE = "Data type";
        public const string PROPERTY_VALUETYPE = "Value type";
        public const string PROPERTY_NUMBEROFSAMPLES = "Number of samples";
        public const string PROPERTY_TXCOUNT = "TX Count";
        public const string PROPERTY_RXCOUNT = "RX Count";
        public const string PROPERTY_MAXXAXISPOS = "Maximum X-Axis position";
        public const string PROPERTY_MAXYAXISPOS = "Maximum Y-Axis position";

        // Widget Settings
        public const string PROPERTY_SENSINGMODE = "Sensing mode";

        // Heat Map settings
        public const string PROPERTY_FLIPX = "Flip X";
        public const string PROPERTY_FLIPY = "Flip Y";
        public const string PROPERTY_ROTATE = "Rotate";
        public const string PROPERTY_SHOWHEATMAP = "Show heat map";
        public const string PROPERTY_COLORRANGEMIN = "Color range min value";
        public const string PROPERTY_COLORRANGEMID = "Color range mid value";
        public const string PROPERTY_COLORRANGEMAX = "Color range max value";
        public const string PROPERTY_MULTICOLOR = "Multicolor";

        // Default values
        const int MAX_POS_DEFAULT = 100;
        const int NUMBER_OF_SAMPLES_DEFAULT = 100;
        const int COLOR_RANGE_MIN_DEFAULT = 0;
        const int COLOR_RANGE_MAX_DEFAULT = 300;
        #endregion

        #region IClonable Members
        /// <summary>
        /// MemberwiseClone copies every value here, since each field is a value type or an
        /// immutable string. The PropertyChanged handlers are copied too, so the clone notifies the
        /// same subscribers.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given arguments only when a handler is attached.
        /// </summary>
        public void InvokePropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
        #endregion

        [XmlElement("SelectedCsxWidgetName")]
        public string SelectedCsxWidgetName { get; set; }

        [XmlElement("SelectedCsdWidgetName")]
        public string SelectedCsdWidgetName { get; set; }

        /// <summary>
        /// With XmlSerializer, DefaultValue lets an enum element be left out when the property
        /// holds that value.
        /// </summary>
        [DefaultValue(CyETouchpadDisplayMode.TOUCH_REPORTING)]
        [TypeConverter(typeof(CapSense.CyEnumConverter))]
        [XmlElement("DisplayMode")]
        public CyETouchpadDisplayMode DisplayMode { get; set; }

        [TypeConverter(typeof(CapSense.CyEnumConverter))]
        [XmlElement("DataType")]
        [DefaultValue(CyETouchpadDataType.DIFF_COUNT)]
        public CyETouchpadDataType DataType { get; set; }

        [DefaultValue(CyETouchpadValueType.CURRENT)]
        [TypeConverter(typeof(CapSense.CyEnumConverter))]
        [XmlElement("ValueType")]
        public CyETouchpadValueType ValueType { get; set; }

        [XmlElement("NumberOfSamples")]
        public int NumberOfSamples { get; set; }

        [XmlElement("ShowHeatMap")]
        public bool ShowHeatMap { get; set; }

        [XmlElement("ColorRangeMinValue")]
        public int ColorRangeMinValue { get; set; }

        [XmlElement("ColorRangeMaxValue")]
        public int ColorRangeMaxValue { get; set; }

        [XmlElement("Multicolor")]
        public bool Multicolor { get; set; }

        /// <summary>
        /// The Csx maximum positions default to 100 each. The constructor does not set the Csd
        /// pair, so it starts at 0.
        /// </summary>
        [XmlElement("CsxMaxXAxisPos")]
        public int CsxMaxXAxisPos { get; set; }

        [XmlElement("CsxMaxYAxisPos")]
        public int CsxMaxYAxisPos { get; set; }

        [XmlElement("CsdMaxXAxisPos")]
        public int CsdMaxXAxisPos { get; set; }

        [XmlElement("CsdMaxYAxisPos")]
        public int CsdMaxYAxisPos { get; set; }

        [XmlElement("TouchpadPositionDisplaying")]
        public CyETouchPositionDisplaying TouchpadPositionDisplaying { get; set; }

        /// <summary>
        /// Has no XmlElement attribute, but as a public read-write property XmlSerializer still
        /// writes it under its own name. It starts at 0.
        /// </summary>
        public int CsxMaxFingers { get; set; }

        /// <summary>
        /// When XmlSerializer reads this type it calls this constructor first, so elements missing
        /// from the XML keep these defaults.
        /// </summary>
        public CyTouchpadDisplaySettings()
        {
            CsxMaxXAxisPos = MAX_POS_DEFAULT;
            CsxMaxYAxisPos = MAX_POS_DEFAULT;
            NumberOfSamples = NUMBER_OF_SAMPLES_DEFAULT;
            ColorRangeMinValue = COLOR_RANGE_MIN_DEFAULT;
            ColorRangeMaxValue = COLOR_RANGE_MAX_DEFAULT;
            ShowHeatMap = true;
            TouchpadPositionDisplaying = CyETouchPositionDisplaying.DISPLAY_BOTH;
        }
    }
}
