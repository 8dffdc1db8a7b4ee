using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace CapSense_CSD_P4_v2_40
{
    /// <summary>
    /// Widget kinds as the API generator counts them (one counter per value). A touchpad and a
    /// matrix button count once per part; a trackpad with gestures counts as a touchpad as well.
    /// </summary>
    public enum CyWidgetAPITypes
    {
        All = 0,
        Button,
        SliderLinear,
        SliderLinearDiplexed,
        SliderRadial,
        Touchpad,
        TrackpadGesture,
        MatrixButton,
        Proximity,
        Generic
    }

    /// <summary>The widget resolution in bits; the parameter holds the number.</summary>
    public enum CyWidgetResolution
    {
        Res8 = 8,
        Res16 = 16
    }

    public enum CyEnableValue
    {
        [Description("Disabled")]
        Disable = 0,
        [Description("Enabled")]
        Enable = 1
    }

    /// <summary>
    /// Thresholds, debounce and resolutions of one widget (or one part of a two-part widget).
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CyColsProperties))]
    [XmlInclude(typeof(CyRowsProperties))]
    public class CyTuningProperties
    {
        public int m_fingerThreshold = CyCsConst.C_FINGER_THRESHOLD_DEF;
        public int m_noiseThreshold = CyCsConst.C_NOISE_THRESHOLD_DEF;
        public int m_hysteresis = CyCsConst.C_HYSTERESIS_DEF;
        public int m_debounce = CyCsConst.C_DEBOUNCE_DEF;
        public CyScanResolutionType m_scanResolution = CyScanResolutionType._8;
        public int m_apiResolution = CyCsConst.C_API_RESOLUTION_DEF;
        public bool m_isCentroid;

        public CyTuningProperties()
        {
        }

        public CyTuningProperties(bool isCentroid)
        {
            m_isCentroid = isCentroid;
        }

        [Category(CyCsText.CATEGORY_TUNING)]
        [DisplayName(CyCsText.PROPS_NAME_FINGER_THRESHOLD)]
        [XmlIgnore]
        public int FingerThreshold
        {
            get { return m_fingerThreshold; }
            set { m_fingerThreshold = value; }
        }

        [Category(CyCsText.CATEGORY_TUNING)]
        [DisplayName(CyCsText.PROPS_NAME_NOISE_THRESHOLD)]
        [XmlIgnore]
        public int NoiseThreshold
        {
            get { return m_noiseThreshold; }
            set { m_noiseThreshold = value; }
        }

        [Category(CyCsText.CATEGORY_TUNING)]
        [DisplayName(CyCsText.PROPS_NAME_HYSTERESIS)]
        [XmlIgnore]
        public int Hysteresis
        {
            get { return m_hysteresis; }
            set { m_hysteresis = value; }
        }

        [Category(CyCsText.CATEGORY_TUNING)]
        [DisplayName(CyCsText.PROPS_NAME_DEBOUNCE)]
        [XmlIgnore]
        public virtual int Debounce
        {
            get { return m_debounce; }
            set { m_debounce = value; }
        }

        [Category(CyCsText.CATEGORY_TUNING)]
        [DisplayName(CyCsText.PROPS_NAME_RESOLUTION)]
        [TypeConverter(typeof(CyCsEnumConverter))]
        [XmlIgnore]
        public virtual CyScanResolutionType ScanResolution
        {
            get { return m_scanResolution; }
            set { m_scanResolution = value; }
        }

        /// <summary>The centroid resolution; a value out of its range is dropped.</summary>
        [Category(CyCsText.CATEGORY_TUNING)]
        [DisplayName(CyCsText.PROPS_NAME_API_RESOLUTION)]
        [XmlIgnore]
        public virtual int ApiResolution
        {
            get { return m_apiResolution; }
            set
            {
                if (CyCsConst.C_API_RESOLUTION.CheckRange(value))
                    m_apiResolution = value;
            }
        }
    }

    /// <summary>
    /// One widget, or one part (column or row) of a touchpad or matrix button. Its sensors are
    /// the terminals the widget list makes for it.
    /// </summary>
    [Serializable]
    public abstract class CyWidget : ICyPropertiesWrapper
    {
        public string m_name;
        public CySensorType m_type;
        public CyTuningProperties m_properties;

        protected CyWidget()
        {
        }

        protected CyWidget(string name, CySensorType type)
        {
            m_name = name;
            m_type = type;
            if (type != CySensorType.Generic)
                m_properties = new CyTuningProperties(CyCsConst.IsCentroid(type));
        }

        [Category(CyCsText.CATEGORY_GENERAL)]
        [DisplayName(CyCsText.PROPS_NAME_SS_NAME)]
        [ReadOnly(true)]
        [XmlIgnore]
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>The number of sensors of this widget (part).</summary>
        public abstract int GetCount();

        public virtual CyTuningProperties GetWidgetProperties()
        {
            return m_properties;
        }

        /// <summary>The tuning properties the grid shows beside the widget; none for a generic widget.</summary>
        public virtual object[] GetAdditionalProperties()
        {
            if (m_properties == null)
                return new object[0];
            return new object[] { m_properties };
        }

        /// <summary>The centroid resolution of a slider or touchpad part; 0 for other widgets.</summary>
        public int GetFullResolution()
        {
            if (m_properties == null || !CyCsConst.IsCentroid(m_type))
                return 0;
            return m_properties.ApiResolution;
        }

        /// <summary>The widget's define name, e.g. "Button0__BTN".</summary>
        public string GetWidgetDefine()
        {
            return m_name + "__" + GetTypeSuffix(m_type);
        }

        /// <summary>The define name of one part, e.g. "Touchpad0_col__TP".</summary>
        public string GetWidgetDefine(CySensorType type)
        {
            string prefix = CyCsConst.GetDWidgetPrefix(type);
            return m_name + (prefix.Length > 0 ? "_" + prefix : string.Empty) + "__" + GetTypeSuffix(type);
        }

        /// <summary>The name of sensor index: the widget's define name for a one-sensor widget.</summary>
        public string GetSensorName(int index)
        {
            string prefix = CyCsConst.GetDWidgetPrefix(m_type);
            if (prefix.Length == 0 && GetCount() == 1)
                return GetWidgetDefine();
            return m_name + "_" + (prefix.Length > 0 ? prefix : "e") + index + "__" + GetTypeSuffix(m_type);
        }

        public static string GetTypeSuffix(CySensorType type)
        {
            switch (type)
            {
                case CySensorType.Button: return "BTN";
                case CySensorType.SliderLinear: return "LS";
                case CySensorType.SliderRadial: return "RS";
                case CySensorType.TouchpadColumn:
                case CySensorType.TouchpadRow: return "TP";
                case CySensorType.MatrixButtonsColumn:
                case CySensorType.MatrixButtonsRow: return "MB";
                case CySensorType.Proximity: return "PROX";
                default: return "GEN";
            }
        }

        public override string ToString()
        {
            return m_name;
        }
    }

    /// <summary>A button, a proximity sensor or a generic widget.</summary>
    [Serializable]
    public class CyButton : CyWidget
    {
        private uint m_buttonCount = CyCsConst.C_RB_COUNT_DEF;

        public CyButton()
        {
        }

        public CyButton(string name, CySensorType type)
            : base(name, type)
        {
        }

        [Category(CyCsText.CATEGORY_GENERAL)]
        [DisplayName(CyCsText.PROPS_NAME_SENSORS_NUM)]
        public uint ButtonCount
        {
            get { return m_buttonCount; }
            set { m_buttonCount = value; }
        }

        public override int GetCount()
        {
            return (int)m_buttonCount;
        }
    }

    /// <summary>A linear or radial slider.</summary>
    [Serializable]
    public class CySlider : CyWidget
    {
        public bool m_diplexing;
        public CyPosFilterOptions m_filterPropertiesPos = CyPosFilterOptions.FirstOrderIIR0_75;
        private int m_countSlider = CyCsConst.C_WIDGET_COUNT_DEF;

        public CySlider()
        {
        }

        public CySlider(string name, CySensorType type)
            : base(name, type)
        {
        }

        [Category(CyCsText.CATEGORY_GENERAL)]
        [DisplayName(CyCsText.PROPS_NAME_SENSORS_NUM)]
        public int CountSlider
        {
            get { return m_countSlider; }
            set { m_countSlider = value; }
        }

        [Category(CyCsText.CATEGORY_GENERAL)]
        [DisplayName(CyCsText.PROPS_NAME_DIPLEXING)]
        [TypeConverter(typeof(CyCsEnumConverter))]
        [XmlIgnore]
        public CyEnableValue Diplexing
        {
            get { return m_diplexing ? CyEnableValue.Enable : CyEnableValue.Disable; }
            set { m_diplexing = value == CyEnableValue.Enable; }
        }

        [Category(CyCsText.CATEGORY_GENERAL)]
        [DisplayName(CyCsText.PROPS_NAME_POSITION_NOISE_FILTER)]
        [TypeConverter(typeof(CyCsEnumConverter))]
        [XmlIgnore]
        public CyPosFilterOptions PositionNoiseFilter
        {
            get { return m_filterPropertiesPos; }
            set { m_filterPropertiesPos = value; }
        }

        public override int GetCount()
        {
            return m_countSlider;
        }

        /// <summary>
        /// The sensor scanned at each position of a diplexed slider: the first half runs through
        /// the sensors in order, the second half through the even ones and then the odd ones, so
        /// that no two neighbouring positions share neighbouring sensors twice. Empty when the
        /// slider is not diplexed.
        /// </summary>
        public int[] GenerateDiplexIndexes()
        {
            if (!m_diplexing)
                return new int[0];
            int[] indexes = new int[m_countSlider * 2];
            for (int i = 0; i < m_countSlider; i++)
                indexes[i] = i;
            int k = m_countSlider;
            for (int i = 0; i < m_countSlider; i += 2)
                indexes[k++] = i;
            for (int i = 1; i < m_countSlider; i += 2)
                indexes[k++] = i;
            return indexes;
        }
    }

    /// <summary>
    /// One part (columns or rows) of a touchpad. Both parts share the extension: the edge accuracy
    /// thresholds and, for a trackpad with gestures, the gesture position filters.
    /// </summary>
    [Serializable]
    public class CyTouchPad : CyWidget
    {
        public CyTouchPadExtension m_touchpadExtension = new CyTouchPadExtension();
        public CyPosFilterOptions m_positionFilter = CyPosFilterOptions.FirstOrderIIR0_75;
        private int m_count = CyCsConst.C_WIDGET_COUNT_DEF;

        public CyTouchPad()
        {
        }

        public CyTouchPad(string name, CySensorType type)
            : base(name, type)
        {
            if (type == CySensorType.TouchpadColumn)
                m_properties = new CyColsProperties(true);
            else
                m_properties = new CyRowsProperties(true);
        }

        [Category(CyCsText.CATEGORY_GENERAL)]
        [DisplayName(CyCsText.PROPS_NAME_SENSORS_NUM)]
        public int Count
        {
            get { return m_count; }
            set { m_count = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public CyTouchPadExtension TouchpadExtension
        {
            get { return m_touchpadExtension; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool IsTrackpadGesture
        {
            get { return m_touchpadExtension.IsTrackpadGesture; }
            set { m_touchpadExtension.IsTrackpadGesture = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public CyTouchpadGestureFilterProperties FilterProperties
        {
            get { return m_touchpadExtension.FilterProperties; }
        }

        [Category(CyCsText.CATEGORY_GENERAL)]
        [DisplayName(CyCsText.PROPS_NAME_POSITION_NOISE_FILTER)]
        [TypeConverter(typeof(CyCsEnumConverter))]
        [XmlIgnore]
        public CyPosFilterOptions PositionFilter
        {
            get { return m_positionFilter; }
            set { m_positionFilter = value; }
        }

        public override int GetCount()
        {
            return m_count;
        }

        /// <summary>The gesture filters' mask for a trackpad with gestures, else the position filter.</summary>
        public byte GetPosFilterMask()
        {
            if (IsTrackpadGesture)
                return FilterProperties.GetPosFilterMask();
            return (byte)m_positionFilter;
        }

        public override object[] GetAdditionalProperties()
        {
            List<object> list = new List<object>(base.GetAdditionalProperties());
            if (CyCsConst.IsMainPartOfWidget(m_type))
            {
                list.Add(m_touchpadExtension);
                if (IsTrackpadGesture)
                    list.Add(FilterProperties);
            }
            return list.ToArray();
        }
    }

    /// <summary>One part (columns or rows) of a matrix of buttons.</summary>
    [Serializable]
    public class CyMatrixButton : CyWidget
    {
        private int m_count = 2;

        public CyMatrixButton()
        {
        }

        public CyMatrixButton(string name, CySensorType type)
            : base(name, type)
        {
        }

        [Category(CyCsText.CATEGORY_GENERAL)]
        [DisplayName(CyCsText.PROPS_NAME_SENSORS_NUM)]
        public int Count
        {
            get { return m_count; }
            set { m_count = value; }
        }

        public override int GetCount()
        {
            return m_count;
        }
    }
}
