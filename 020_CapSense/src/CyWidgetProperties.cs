using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Extensions.Common;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace CapSense
{
    /// <summary>
    /// Defines properties for CapSense widgets.
    /// </summary>
    public class CyWidgetProperties: CyProperties, ICyListProvider<double>
    {
        readonly CyIdac m_idacMod = new CyIdac("Modulator IDAC");
        readonly CyIdac m_rowIdacMod = new CyIdac("Row modulator IDAC");
        /// <summary>
        /// This is the initial value before any setter runs. It is a float literal widened to
        /// double, so it is not exactly 0.16; the attribute default uses the same (double)0.16f so
        /// the two match.
        /// </summary>
        double m_fingerCap = 0.16f;

        #region Constructor

        CyWidgetProperties()
        {
            //Position initialization
            Position = new int[CyConst.R_NUM_CENTROIDS.Max];

            // The marker 65535 fills every centroid slot until a real position is written.
            for (int i = 0; i < Position.Length; i++)
            {
                Position[i] = 65535;
            }
        }

        /// <summary>
        /// Creates a widget properties object associated with the specified widget.
        /// </summary>
        /// <param name="widget">Parent widget object.</param>
        public CyWidgetProperties(CyWidget widget) : this()
        {
            Widget = widget;
        }

        #endregion
        #region Public properties

        /// <summary>
        /// Gets the widget whose properties are represented by this object.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public CyWidget Widget { get; set; }

        /// <summary>
        /// If true, the widget provides gestures support.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasGestures
        {
            // Both the global gesture setting and the widget's own gesture switch must be on.
            get { return m_settings.GestureEnable && Widget.Gestures.Enabled; }
        }

        /// <summary>
        /// Gets or sets the finger capacitance value of the widget.
        /// </summary>
        [CyCategory("Widget General Parameters", 24),
        TypeConverter(typeof(CyListConverter<double>)),
        CyPropertyId(CyEPropertyId.FingerCap),
        DisplayName("Finger capacitance (pF)"),
        CyDefaultValue((double)0.16f),
        XmlElement(ElementName = "FingerCap")]
        public double FingerCap
        {
            get { return m_fingerCap; }
            set
            {
                // Snaps the value down to a multiple of 0.02 pF. The 1e-05 nudge keeps values such
                // as 0.14, which are stored just below the true number in binary floating point,
                // from falling one step. Example: 0.15 becomes floor(7.5005) = 7, so it is stored
                // as 0.14; 0.16 becomes floor(8.0005) = 8, so it stays 0.16.
                double floored = Math.Floor((value + 1e-05) * 50);
                // The rounding to two decimals removes binary noise left by the division, so the
                // stored value compares and prints cleanly. Example: 7 / 50 gives 0.14, not
                // 0.14000000000000001.
                m_fingerCap = Math.Round(floored / 50, 2);
            }
        }

        /// <summary>
        /// If true, the widget has a valid value for the FingerCap property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasFingerCap
        {
            get { return Widget.IsCsd && m_settings.IsSmartSenseEnabled; }
        }

        /// <summary>
        /// Gets the finger capacitance in femtofarads if set; otherwise, returns 0.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public uint FingerCapFf
        {
            // Truncates rather than rounds. Because 0.16 is not exact in binary, 0.16 * 1000 can
            // land just below 160 and come out as 159 fF instead of 160.
            get { return (uint)Math.Floor(FingerCap * 1000); }
            // The value goes through UpdateFingerCap, so in SmartSense manual mode it is snapped
            // to the nearest allowed list value before the setter's own 0.02 pF flooring. Example:
            // 150 fF becomes 0.15 pF and is stored as 0.14 unless the list snapping picks another
            // value.
            set { UpdateFingerCap(value / 1000.0); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether diplexing is enabled for the widget.
        /// </summary>
        [CyCategory("Widget General Parameters", 24),
        DisplayName("Diplexing"),
        CyPropertyId(CyEPropertyId.Diplexing),
        CyDefaultValue(false),
        XmlElement(ElementName = "Diplexing")]
        public bool Diplexing { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the Diplexing property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasDiplexing
        {
            get { return Widget.IsLinearSlider; }
        }

        /// <summary>
        /// Gets or sets the maximum position of the slider.
        /// </summary>
        [CyPropertyId(CyEPropertyId.MaxPosition), CyCategory("Widget General Parameters", 24),
        DisplayName("Maximum position"), CyDefaultValue(100),
        XmlElement(ElementName = "MaxPosition")]
        public int MaxPosition { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the MaxPosition property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasMaxPosition
        {
            get { return Widget.IsSlider; }
        }

        /// <summary>
        /// Gets or sets the maximum X position of the widget.
        /// </summary>
        [CyPropertyId(CyEPropertyId.MaxXPosition)]
        [CyCategory("Widget General Parameters", 24), DisplayName("Maximum X-Axis position"),
        CyDefaultValue(100), XmlElement(ElementName = "MaxXPosition")]
        public int MaxXPosition { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the MaxXPosition property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasMaxXPosition
        {
            get { return Widget.IsTouchpad; }
        }

        /// <summary>
        /// Gets or sets the maximum Y position of the widget.
        /// </summary>
        [CyPropertyId(CyEPropertyId.MaxYPosition)]
        [CyCategory("Widget General Parameters", 24), DisplayName("Maximum Y-Axis position"),
        CyDefaultValue(100), XmlElement(ElementName = "MaxYPosition")]
        public int MaxYPosition { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the MaxYPosition property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasMaxYPosition
        {
            get { return Widget.IsTouchpad; }
        }

        /// <summary>
        /// Gets or sets the position filter applied to the widget slots.
        /// </summary>
        [CyPropertyId(CyEPropertyId.PositionFilter), Browsable(false)]
        [CyCategory("Widget General Parameters", 24), DisplayName("Position filter"),
        TypeConverter(typeof(CyEnumConverter)), CyDefaultValue(CyEPositionFilter.None),
        XmlElement(ElementName = "PositionFilter")]
        public CyEPositionFilter PositionFilter { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the PositionFilter property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasPositionFilter
        {
            get { return Widget.IsCentroid; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether Tx multiphase scanning is enabled.
        /// </summary>
        [CyPropertyId(CyEPropertyId.MultiphaseTx)]
        [CyCategory("Widget General Parameters", 24), DisplayName("Multiphase Tx"),
        CyDefaultValue(false), XmlElement(ElementName = "MultiphaseTx")]
        public bool MultiphaseCsxTx { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the MultiphaseCsxTx property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasMultiphaseCsxTx
        {
            get { return Widget.IsCsxTouchpad && m_parameters.IsFeatureSupported(CyEFeature.MultiphaseTx); }
        }

        /// <summary>
        /// Gets or sets the number of simultaneous targets supported by the widget.
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23), CyPropertyId(CyEPropertyId.NumberOfTargets),
        DisplayName("Number of targets"), CyDefaultValue(4),
        XmlElement(ElementName = "NumberOfTargets")]
        public int NumberOfTargets { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the NumberOfTargets property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasNumberOfTargets { get { return Widget.IsEncoderDial; } }
        
        /// <summary>
        /// Gets or sets the clock frequency of the widget sense clock (kHz).
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23), CyPropertyId(CyEPropertyId.SenseClockFreq),
        DisplayName("Sense clock frequency (kHz)"), TypeConverter(typeof(CyListConverter<double>)),
        CyDefaultValue(-1.0), // by default, the actual value should be the maximum in the list
        XmlElement(ElementName = "SenseClockFreq")]
        public double SenseClockFreq { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the SenseClockFreq property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasSenseClockFreq
        {
            get { return Widget.IsCsd; }
        }

        /// <summary>
        /// Gets the actual value of the clock frequency of the sense clock (kHz).
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23),
        CyPropertyId(CyEPropertyId.ActualSenseClockFreq), XmlIgnore(), 
        DisplayName("Actual sense clock frequency (kHz)"),
        CyDefaultValue(-1.0)]
        public double ActualSenseClockFreq { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the ActualSenseClockFreq property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasActualSenseClockFreq
        {
            //Smart sense may override this property
            get { return HasSenseClockFreq && 
                !m_settings.CsdCommonSenseClockEnable && !m_settings.IsSmartSenseEnabled; }
        }

        /// <summary>
        /// Gets the actual value of the average clock frequency of the sense clock when PRS is used (kHz).
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23),
        CyPropertyId(CyEPropertyId.ActualAvgPrsSenseClockFreq), XmlIgnore(), 
        DisplayName("Actual average sense clock frequency (kHz)"),
        CyDefaultValue(-1.0)]
        public double ActualAvgPrsSenseClockFreq { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the ActualAvgPrsSenseClockFreq property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasActualAvgPrsSenseClockFreq
        {
            get { return HasActualSenseClockFreq &&
                (m_settings.CsdSenseClockSource == CyEClockSource.Prs8 ||
                m_settings.CsdSenseClockSource == CyEClockSource.Prs12); }
        }

        /// <summary>
        /// Gets or sets the clock frequency of the widget row sense clock (kHz).
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23), CyPropertyId(CyEPropertyId.RowSenseClockFreq),
        DisplayName("Row sense clock frequency (kHz)"), TypeConverter(typeof(CyListConverter<double>)),
        CyDefaultValue(-1.0), // by default, the actual value should be the maximum in the list
        XmlElement(ElementName = "RowSenseClockFreq")]
        public double RowSenseClockFreq { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the RowSenseClockFreq property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasRowSenseClockFreq
        {
            get { return Widget.IsCsd && Widget.Is2D; }
        }

        /// <summary>
        /// Gets the actual value of the row clock frequency of the sense clock (kHz).
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23),
        CyPropertyId(CyEPropertyId.ActualRowSenseClockFreq), XmlIgnore(), 
        DisplayName("Actual row sense clock frequency (kHz)"),
        CyDefaultValue(-1.0)]
        public double ActualRowSenseClockFreq { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the ActualRowSenseClockFreq property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasActualRowSenseClockFreq
        {
            //Smart sense may override this property
            get
            {
                return HasRowSenseClockFreq && !m_settings.CsdCommonSenseClockEnable
                    && !m_settings.IsSmartSenseEnabled;
            }
        }

        /// <summary>
        /// Gets or sets the clock frequency of the CSX widget transmit clock (kHz).
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23), CyPropertyId(CyEPropertyId.CsxTxClockFreq),
        DisplayName("Tx clock frequency (kHz)"), TypeConverter(typeof(CyListConverter<double>)),
        CyDefaultValue(300.0), XmlElement(ElementName = "TxClockFreq")]
        public double CsxTxClockFreq { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the CsxTxClockFreq property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasCsxTxClockFreq
        {
            get { return Widget.IsCsx; }
        }

        /// <summary>
        /// Gets the actual value of the CSX widget transmit clock (kHz).
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23),
        CyPropertyId(CyEPropertyId.ActualCsxTxClockFreq), XmlIgnore(), 
        DisplayName("Actual Tx clock frequency (kHz)"),
        CyDefaultValue(300.0)]
        public double ActualCsxTxClockFreq { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the ActualCsxTxClockFreq property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasActualCsxTxClockFreq
        {
            get { return HasCsxTxClockFreq && !m_settings.CsxCommonTxClockEnable; }
        }

        /// <summary>
        /// Gets or sets the transmit clock frequency of the widget for the ISX widget (kHz).
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23), CyPropertyId(CyEPropertyId.IsxTxClockFreq),
        DisplayName("Lx clock frequency (kHz)"), TypeConverter(typeof(CyListConverter<double>)),
        CyDefaultValue(1000.0),
        XmlElement(ElementName = "IsxTxClockFreq")]
        public double IsxTxClockFreq { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the IsxTxClockFreq property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasIsxTxClockFreq
        {
            get { return Widget.IsIsx && !Widget.IsEncoderDial; }
        }

        /// <summary>
        /// Gets the actual transmit clock frequency of the widget for the ISX widget (kHz).
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23),
        CyPropertyId(CyEPropertyId.ActualIsxTxClockFreq), XmlIgnore(), 
        DisplayName("Actual Lx clock frequency (kHz)"),
        CyDefaultValue(1000.0)]
        public double ActualIsxTxClockFreq { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the ActualIsxTxClockFreq property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasActualIsxTxClockFreq
        {
            get { return HasIsxTxClockFreq && !Widget.IsEncoderDial; }
        }

        /// <summary>
        /// Gets or sets the bit resolution that is used in all enabled scan slots.
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23),
        CyPropertyId(CyEPropertyId.ScanResolution), DisplayName("Scan resolution"),
        TypeConverter(typeof(CyEnumConverter)), CyDefaultValue(CyEScanResolution._12),
        XmlElement(ElementName = "ScanResolution")]
        public CyEScanResolution ScanResolution { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the ScanResolution property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasScanResolution
        {
            get { return Widget.IsCsd; }
        }

        /// <summary>
        /// Gets or sets the number of sub-conversions that are performed for the widget.
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23), CyPropertyId(CyEPropertyId.NumConversions),
        DisplayName("Number of sub-conversions"), CyDefaultValue(100),
        XmlElement(ElementName = "NumConversions")]
        public int NumConversions { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the NumConversions property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasNumConversions
        {
            get { return Widget.IsCsx || Widget.IsIsx; }
        }

        /// <summary>
        /// Gets a value that indicates the modulator IDAC.
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23), CyPropertyId(CyEPropertyId.IdacMod),
        DisplayName("Modulator IDAC"), XmlElement(ElementName = "IdacMod")]
        public CyIdac IdacMod
        {
            get { return m_idacMod; }
            // The setter copies the value into the existing instance, so the object reference
            // never changes and its label survives deserialization.
            set { m_idacMod.SetValue(value); }
        }

        /// <summary>
        /// If true, the widget has a valid value for the IdacMod property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasIdacMod
        {
            get { return Widget.IsCsd || 
                (Widget.IsIsx && !Widget.IsEncoderDial); }
        }

        /// <summary>
        /// Gets a value that indicates the row modulator IDAC for supported column scan purposes.
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23), CyPropertyId(CyEPropertyId.RowIdacMod),
        DisplayName("Row modulator IDAC"), XmlElement(ElementName = "RowIdacMod")]
        public CyIdac RowIdacMod
        {
            get { return m_rowIdacMod; }
            set { m_rowIdacMod.SetValue(value); }
        }

        /// <summary>
        /// If true, the widget has a valid value for the RowIdacMod property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasRowIdacMod
        {
            //Smart sense may override this property
            get { return Widget.IsCsd && Widget.Is2D; }
        }

        /// <summary>
        /// Gets the scan time for the widget.
        /// </summary>
        [CyCategory("Widget Hardware Parameters", 23), CyPropertyId(CyEPropertyId.WidgetScanTime),
        DisplayName("Scan time (ms)"), XmlIgnore()]
        public string ScanTime { get; set; }

        /// <summary>
        /// Gets or sets the finger touch threshold for the widget.
        /// </summary>
        [CyCategory("Widget Threshold Parameters", 22), CyPropertyId(CyEPropertyId.FingerThreshold),
        DisplayName("Finger threshold"), CyDefaultValue(100),
        XmlElement(ElementName = "FingerThreshold")]
        public int FingerThreshold { get; set; }

        /// <summary>
        /// Gets or sets the Proximity threshold for the widget.
        /// </summary>
        [CyCategory("Widget Threshold Parameters", 22), CyPropertyId(CyEPropertyId.ProxTouchThreshold),
        DisplayName("Touch threshold"), CyDefaultValue(200),
        XmlElement(ElementName = "ProxTouchThreshold")]
        public int ProxTouchThreshold { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the ProxTouchThreshold property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasProxTouchThreshold
        {
            get { return Widget.IsProximity; }
        }

        /// <summary>
        /// Gets or sets the noise threshold for the widget.
        /// </summary>
        [CyCategory("Widget Threshold Parameters", 22), CyPropertyId(CyEPropertyId.NoiseThreshold),
        DisplayName("Noise threshold"), CyDefaultValue(40),
        XmlElement(ElementName = "NoiseThreshold")]
        public int NoiseThreshold { get; set; }

        /// <summary>
        /// Gets or sets the negative noise threshold for the widget.
        /// </summary>
        [CyCategory("Widget Threshold Parameters", 22), CyPropertyId(CyEPropertyId.NegNoiseThreshold),
        DisplayName("Negative noise threshold"), CyDefaultValue(40),
        XmlElement(ElementName = "NegNoiseThreshold")]
        public int NegNoiseThreshold { get; set; }

        /// <summary>
        /// Gets or sets the low baseline reset for the widget.
        /// </summary>
        [CyCategory("Widget Threshold Parameters", 22), CyPropertyId(CyEPropertyId.LowBaselineReset),
        DisplayName("Low baseline reset"), CyDefaultValue(30),
        XmlElement(ElementName = "LowBaselineReset")]
        public int LowBaselineReset { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the LowBaselineReset property.
        /// SmartSense may override this property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasLowBaselineReset
        {
            get
            {
                return m_settings.SensorAutoResetMethod == CyESensorAutoResetMethod.BaselineBased;
            }
        }

        /// <summary>
        /// Gets or sets the baseline reset count for the widget.
        /// </summary>
        [CyCategory("Widget Threshold Parameters", 22), CyPropertyId(CyEPropertyId.BaselineReset),
        DisplayName("Baseline reset"), CyDefaultValue(1000),
        XmlElement(ElementName = "BaselineReset")]
        public int BaselineReset { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the BaselineReset property.
        /// SmartSense may override this property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasBaselineReset
        {
            get
            {
                return m_settings.SensorAutoResetMethod == CyESensorAutoResetMethod.SampleBased;
            }
        }

        /// <summary>
        /// Gets or sets the baseline update threshold for the widget.
        /// </summary>
        [CyCategory("Widget Threshold Parameters", 22),
        CyPropertyId(CyEPropertyId.BaselineUpdateThreshold),
        DisplayName("Baseline update threshold"), CyDefaultValue(100),
        XmlElement(ElementName = "BaselineUpdateThreshold")]
        public int BaselineUpdateThreshold { get; set; }
        
        /// <summary>
        /// If true, the widget has a valid value for the BaselineUpdateThreshold property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasBaselineUpdateThreshold
        {
            get { return m_settings.BaselineType == CyEBaselineType.Bucket; }
        }

        /// <summary>
        /// Gets or sets the hysteresis for the widget.
        /// </summary>
        [CyCategory("Widget Threshold Parameters", 22), CyPropertyId(CyEPropertyId.Hysteresis),
        DisplayName("Hysteresis"), CyDefaultValue(10),
        XmlElement(ElementName = "Hysteresis")]
        public int Hysteresis { get; set; }

        /// <summary>
        /// Gets or sets the ON debounce for the widget.
        /// </summary>
        [CyCategory("Widget Threshold Parameters", 22), CyPropertyId(CyEPropertyId.OnDebounce),
        DisplayName("ON debounce"), CyDefaultValue(3),
        XmlElement(ElementName = "OnDebounce")]
        public int OnDebounce { get; set; }

        /// <summary>
        /// Gets or sets the OFF debounce for the widget.
        /// </summary>
        [CyCategory("Widget Threshold Parameters", 22), CyPropertyId(CyEPropertyId.OffDebounce),
        DisplayName("OFF debounce"), CyDefaultValue(3),
        XmlElement(ElementName = "OffDebounce")]
        public int OffDebounce { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the OffDebounce property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasOffDebounce
        {
            get
            {
                return m_settings.OffDebounceEnable &&
                    (Widget.IsCsxTouchpad || !Widget.IsCentroid);
            }
        }

        /// <summary>
        /// Gets or sets the ALP ON threshold for the proximity widget.
        /// </summary>
        [CyCategory("Widget Threshold Parameters", 22), CyPropertyId(CyEPropertyId.AlpOnThreshold),
        DisplayName("ALP ON threshold"), CyDefaultValue(60),
        XmlElement(ElementName = "AlpOnThreshold")]
        public int AlpOnThreshold { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the AlpOnThreshold property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasAlpOnThreshold
        {
            get { return m_settings.IsAlpFilterEnabled(Widget.IsProximity); }
        }

        /// <summary>
        /// Gets or sets the ALP OFF threshold for the proximity widget.
        /// </summary>
        [CyCategory("Widget Threshold Parameters", 22), CyPropertyId(CyEPropertyId.AlpOffThreshold),
        DisplayName("ALP OFF threshold"), CyDefaultValue(20),
        XmlElement(ElementName = "AlpOFFThreshold")]
        public int AlpOffThreshold { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the AlpOffThreshold property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasAlpOffThreshold
        {
            get { return m_settings.IsAlpFilterEnabled(Widget.IsProximity); }
        }

        /// <summary>
        /// Gets or sets the velocity for the CSX touchpad widget.
        /// </summary>
        [CyCategory("Widget Threshold Parameters", 22), CyPropertyId(CyEPropertyId.Velocity),
        DisplayName("Velocity"), CyDefaultValue(2500u),
        XmlElement(ElementName = "Velocity")]
        public uint Velocity { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the Velocity property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasVelocity
        {
            get { return Widget.IsCsxTouchpad; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the median filter is enabled for the widget.
        /// </summary>
        [CyCategory("Position Filter Parameters", 21), CyPropertyId(CyEPropertyId.MedianFilter),
        DisplayName("Median filter"), CyDefaultValue(false),
        XmlElement(ElementName = "MedianFilter")]
        public bool MedianFilter { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the MedianFilter property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasMedianFilter
        {
            get { return Widget.IsCentroid; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the IIR filter is enabled for the widget.
        /// </summary>
        [CyCategory("Position Filter Parameters", 21), CyPropertyId(CyEPropertyId.IirFilter),
        DisplayName("IIR filter"), CyDefaultValue(false),
        XmlElement(ElementName = "IirFilter")]
        public bool IirFilter { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the IirFilter property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasIirFilter
        {
            get { return Widget.IsCentroid; }
        }

        /// <summary>
        /// Gets or sets the IIR filter coefficient for the widget.
        /// </summary>
        [CyCategory("Position Filter Parameters", 21), CyPropertyId(CyEPropertyId.IirFilterCoeff),
        DisplayName("IIR filter coefficient"), CyDefaultValue(128),
        XmlElement(ElementName = "IirFilterCoeff")]
        public int IirFilterCoeff { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the IirFilterCoeff property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasIirFilterCoeff
        {
            get { return HasIirFilter; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the adaptive IIR filter is enabled for the widget.
        /// </summary>
        [CyCategory("Position Filter Parameters", 21), CyPropertyId(CyEPropertyId.AIirFilter),
        DisplayName("Adaptive IIR filter"), CyDefaultValue(false),
        XmlElement(ElementName = "AIirFilter")]
        public bool AIirFilter { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the AIirFilter property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasAIIrFilter
        {
            get { return Widget.IsCentroid; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the average filter is enabled for the widget.
        /// </summary>
        [CyCategory("Position Filter Parameters", 21), CyPropertyId(CyEPropertyId.AverageFilter),
        DisplayName("Average filter"), CyDefaultValue(false),
        XmlElement(ElementName = "AverageFilter")]
        public bool AverageFilter { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the AverageFilter property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasAverageFilter
        {
            get { return Widget.IsCentroid; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the jitter filter is enabled for the widget.
        /// </summary>
        [CyCategory("Position Filter Parameters", 21), CyPropertyId(CyEPropertyId.JitterFilter),
        DisplayName("Jitter filter"), CyDefaultValue(false),
        XmlElement(ElementName = "JitterFilter")]
        public bool JitterFilter { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the JitterFilter property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasJitterFilter
        {
            get { return Widget.IsCentroid; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the ballistic multiplier is enabled for the widget.
        /// </summary>
        [CyCategory("Position Filter Parameters", 21),
        CyPropertyId(CyEPropertyId.BallisticMultiplier), DisplayName("Ballistic multiplier"),
        CyDefaultValue(false),
        XmlElement(ElementName = "BallisticMultiplier")]
        public bool BallisticMultiplier { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the BallisticMultiplier property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasBallisticMultiplier
        {
            get { return Widget.IsCsdTouchpad; }
        }

        /// <summary>
        /// Gets or sets the IIR filter coefficient in the absence of finger movement.
        /// </summary>
        [CyCategory("Adaptive IIR Filter Parameters", 20), DisplayName("Position movement threshold"),
        CyPropertyId(CyEPropertyId.AIirPositionMoveTh), CyDefaultValue(3),
        XmlElement(ElementName = "AIirPositionMoveTh")]
        public int AIirPositionMoveTh { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the AIirPositionMoveTh property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasAIirPositionMoveTh
        {
            get
            {
                return HasAIIrFilter && m_parameters.ToolQuery.IsGestureSupported;
            }
        }

        /// <summary>
        /// Gets or sets the IIR filter coefficient when slow finger movement is detected.
        /// </summary>
        [CyCategory("Adaptive IIR Filter Parameters", 20),
        CyPropertyId(CyEPropertyId.AIirPositionSlowMoveTh),
        DisplayName("Position slow movement threshold"),
        CyDefaultValue(7),
        XmlElement(ElementName = "AIirPositionSlowMoveTh")]
        public int AIirPositionSlowMoveTh { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the AIirPositionSlowMoveTh property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasAIirPositionSlowMoveTh
        {
            get
            {
                return HasAIIrFilter && m_parameters.ToolQuery.IsGestureSupported;
            }
        }

        /// <summary>
        /// Gets or sets the IIR filter coefficient when fast finger movement is detected.
        /// </summary>
        [CyCategory("Adaptive IIR Filter Parameters", 20),
        CyPropertyId(CyEPropertyId.AIirPositionFastMoveTh),
        DisplayName("Position fast movement threshold"),
        CyDefaultValue(12),
        XmlElement(ElementName = "AIirPositionFastMoveTh")]
        public int AIirPositionFastMoveTh { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the AIirPositionFastMoveTh property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasAIirPositionFastMoveTh
        {
            get
            {
                return HasAIIrFilter && m_parameters.ToolQuery.IsGestureSupported;
            }
        }

        /// <summary>
        /// Gets or sets the maximum limit for the IIR filter coefficient.
        /// </summary>
        [CyCategory("Adaptive IIR Filter Parameters", 20),
        CyPropertyId(CyEPropertyId.AIirCoeffMaxLimit), DisplayName("IIR coefficient maximum limit"),
        CyDefaultValue(60),
        XmlElement(ElementName = "AIirCoeffMaxLimit")]
        public int AIirCoeffMaxLimit { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the AIirCoeffMaxLimit property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasAIirCoeffMaxLimit
        {
            get
            {
                return HasAIIrFilter && m_parameters.ToolQuery.IsGestureSupported;
            }
        }

        /// <summary>
        /// Gets or sets the minimum limit for the IIR filter coefficient.
        /// </summary>
        [CyCategory("Adaptive IIR Filter Parameters", 20),
        CyPropertyId(CyEPropertyId.AIirCoeffMinLimit), DisplayName("IIR coefficient minimum limit"),
        CyDefaultValue(1),
        XmlElement(ElementName = "AIirCoeffMinLimit")]
        public int AIirCoeffMinLimit { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the AIirCoeffMinLimit property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasAIirCoeffMinLimit
        {
            get
            {
                return HasAIIrFilter && m_parameters.ToolQuery.IsGestureSupported;
            }
        }

        /// <summary>
        /// Gets or sets the common divider of the IIR filter coefficients.
        /// </summary>
        [CyCategory("Adaptive IIR Filter Parameters", 20),
        CyPropertyId(CyEPropertyId.AIirCoeffDivisor), DisplayName("IIR coefficient divisor"),
        CyDefaultValue(64),
        XmlElement(ElementName = "AIirCoeffDivisor")]
        public int AIirCoeffDivisor { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the AIirCoeffDivisor property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasAIirCoeffDivisor
        {
            get
            {
                return HasAIIrFilter && m_parameters.ToolQuery.IsGestureSupported;
            }
        }

        /// <summary>
        /// Gets or sets the CSD touchpad centroid type.
        /// </summary>
        [CyCategory("Centroid Parameters", 18),
        CyPropertyId(CyEPropertyId.CentroidType), DisplayName("Centroid type"),
        TypeConverter(typeof(CyEnumConverter)), CyDefaultValue(CyECentroidType.Csd3x3),
        XmlElement(ElementName = "CentroidType")]
        public CyECentroidType CentroidType { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the CentroidType property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasCentroidType
        {
            get { return Widget.IsCsdTouchpad; }
        }

        /// <summary>
        /// Gets or sets the cross-coupling position threshold.
        /// </summary>
        [CyCategory("Centroid Parameters", 18),
        CyPropertyId(CyEPropertyId.CrossCouplingPosTh), DisplayName("Cross-coupling position threshold"),
        CyDefaultValue(5),
        XmlElement(ElementName = "CrossCouplingPosTh")]
        public int CrossCouplingPosTh { get; set; }
        
        /// <summary>
        /// If true, the widget has a valid value for the CrossCouplingPosTh property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasCrossCouplingPosTh
        {
            get { return Widget.IsCsdTouchpad && m_parameters.ToolQuery.IsGestureSupported; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the enhanced linearity correction (edge correction) is enabled
        /// in centroid calculation.
        /// </summary>
        [CyCategory("Centroid Parameters", 18),
        CyPropertyId(CyEPropertyId.EdgeCorrectionEnable), DisplayName("Edge correction"),
        CyDefaultValue(true), XmlElement(ElementName = "EdgeCorrectionEnable")]
        public bool EdgeCorrectionEnable { get; set; }

        /// <summary>
        /// If true, the widget has a valid value for the EdgeCorrection property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasEdgeCorrectionEnable
        {
            get { return Widget.IsCsdTouchpad && Widget.Properties.CentroidType != CyECentroidType.Simple &&
                m_parameters.ToolQuery.IsGestureSupported; }
        }

        /// <summary>
        /// Gets or sets the virtual sensor threshold for enhanced linearity correction.
        /// </summary>
        [CyCategory("Centroid Parameters", 18),
        CyPropertyId(CyEPropertyId.EdgeVirtualSensorTh), DisplayName("Virtual sensor threshold"),
        CyDefaultValue(100), XmlElement(ElementName = "EdgeVirtualSensorTh")]
        public int EdgeVirtualSensorTh { get; set; }
        
        /// <summary>
        /// If true, the widget has a valid value for the EdgeVirtualSensorTh property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasEdgeVirtualSensorTh
        {
            get { return Widget.IsCsdTouchpad && m_parameters.ToolQuery.IsGestureSupported; }
        }

        /// <summary>
        /// Gets or sets the penultimate threshold for enhanced linearity correction.
        /// </summary>
        [CyCategory("Centroid Parameters", 18),
        CyPropertyId(CyEPropertyId.EdgePenultimateTh), DisplayName("Penultimate threshold"),
        CyDefaultValue(100), XmlElement(ElementName = "EdgePenultimateTh")]
        public int EdgePenultimateTh { get; set; }
        
        /// <summary>
        /// If true, the widget has a valid value for the EdgePenultimateTh property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasEdgePenultimateTh
        {
            get { return Widget.IsCsdTouchpad && m_parameters.ToolQuery.IsGestureSupported; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether two-finger detection is enabled for the widget
        /// in centroid calculation.
        /// </summary>
        [CyCategory("Centroid Parameters", 18),
        CyPropertyId(CyEPropertyId.TwoFingerDetection), DisplayName("Two finger detection"),
        CyDefaultValue(false), XmlElement(ElementName = "TwoFingerDetection")]
        public bool TwoFingerDetection { get; set; }
        
        /// <summary>
        /// If true, the widget has a valid value for the TwoFingerDetection property.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public bool HasTwoFingerDetection
        {
            get { return Widget.IsCsdTouchpad && m_parameters.ToolQuery.IsGestureSupported; }
        }

        /// <summary>
        /// Gets or sets the value of the acceleration coefficient.
        /// </summary>
        [CyCategory("Ballistic Multiplier Parameters", 19),
        CyPropertyId(CyEPropertyId.AccelerationCoeff), DisplayName("Acceleration coefficient"),
        CyDefaultValue((byte)9),
        XmlElement(ElementName = "FastMovementMult")]
        public byte AccelerationCoeff { get; set; }
        
        /// <summary>
        /// Gets or sets the peek value of the speed coefficient.
        /// </summary>
        [CyCategory("Ballistic Multiplier Parameters", 19),
        CyPropertyId(CyEPropertyId.SpeedCoeff), DisplayName("Speed coefficient"),
        CyDefaultValue((byte)2),
        XmlElement(ElementName = "SlowMovementMult")]
        public byte SpeedCoeff { get; set; }
        
        /// <summary>
        /// Gets or sets the value of the speed coefficient divider.
        /// </summary>
        [CyCategory("Ballistic Multiplier Parameters", 19),
        CyPropertyId(CyEPropertyId.DivisorValue),
        DisplayName("Divisor value"), CyDefaultValue((byte)4),
        XmlElement(ElementName = "DivisorValue")]
        public byte DivisorValue { get; set; }

        /// <summary>
        /// Gets or sets the speed threshold from which the ballistic multiplier begins to operate over the X-axis.
        /// </summary>
        [CyCategory("Ballistic Multiplier Parameters", 19),
        CyPropertyId(CyEPropertyId.SpeedThresholdX), DisplayName("X-axis speed threshold"),
        CyDefaultValue((byte)3), XmlElement(ElementName = "SpeedThresholdX")]
        public byte SpeedThresholdX { get; set; }
        
        /// <summary>
        /// Gets or sets the speed threshold from which the ballistic multiplier begins to operate over the Y-axis.
        /// </summary>
        [CyCategory("Ballistic Multiplier Parameters", 19),
        CyPropertyId(CyEPropertyId.SpeedThresholdY), DisplayName("Y-axis speed threshold"),
        CyDefaultValue((byte)4), XmlElement(ElementName = "SpeedThresholdY")]
        public byte SpeedThresholdY { get; set; }

        /// <summary>
        /// Gets or sets an array that stiores raw position data if sensors created in CSX mode.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public int[] Position { get; set; }

        /// <summary>
        /// Gets or sets a new position for the X-axis of settings.
        /// </summary>
        [CyDefaultValue((ushort)65535), XmlIgnore(), Browsable(false)]
        public int PosX { get; set; }

        /// <summary>
        /// Gets or sets a new position for the Y-axis of settings.
        /// </summary>
        [Browsable(false), XmlIgnore(), CyDefaultValue((ushort)65535)]
        public int PosY { get; set; }

        /// <summary>
        /// Gets or sets a new row position of sensor.
        /// </summary>
        [CyDefaultValue((byte)255), Browsable(false), XmlIgnore()]
        public int PosRow { get; set; }

        /// <summary>
        /// Gets or sets a new column position of sensor.
        /// </summary>
        [Browsable(false), CyDefaultValue((byte)255), XmlIgnore()]
        public int PosColumn { get; set; }

        /// <summary>
        /// Gets scan data of the widget.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public CyWidgetLogProperties Log { get; set; }

        /// <summary>
        /// This flag is not read anywhere here.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        internal bool MergeGestureProps { get; set; }

        /// <summary>
        /// Gets or sets the scroll counter value. Used by slider/touchpad widgets with 
        /// continuous output on the scroll property set.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public byte ScrollCnt { get; set; }

        /// <summary>
        /// Gets or sets the low baseline reset or baseline reset value depending on the auto reset method.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public int RegLowBaselineReset
        {
            get
            {
                // Only the field that matches the current auto-reset method is read or written.
                // Any other method reads 0 and ignores writes.
                switch (m_settings.SensorAutoResetMethod)
                {
                    case CyESensorAutoResetMethod.BaselineBased:
                        return LowBaselineReset;
                    case CyESensorAutoResetMethod.SampleBased:
                        return BaselineReset;
                    default:
                        return 0;
                }
            }
            set
            {
                switch (m_settings.SensorAutoResetMethod)
                {
                    case CyESensorAutoResetMethod.BaselineBased:
                        LowBaselineReset = value;
                        break;
                    case CyESensorAutoResetMethod.SampleBased:
                        BaselineReset = value;
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion
        #region Overrides

        //!Override that adds gesture properties.
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection propertyCollection = base.GetProperties(attributes);

            // Gesture properties are merged only in the tuner, and only when both the settings and
            // the widget enable gestures.
            if (m_parameters.IsTuner && HasGestures)
            {
                foreach (CyGestureProperties gestureProps in GetGestureProps())
                {
                    foreach (PropertyDescriptor pd in gestureProps.GetProperties())
                    {
                        propertyCollection.Add(pd);
                    }
                }
            } // if

            return propertyCollection;
        } //GetProperties

        //!Override that returns a combined error from gesture mode, if available.
        public override CyCustErr GetError(PropertyDescriptor pd)
        {
            // Errors for merged gesture descriptors are delegated to the gesture object that owns
            // them.
            CyProperties owner = GetOwner(pd);

            if (owner == this)
            {
                return base.GetError(pd);
            }
            else
            {
                return owner.GetError(pd);
            }
        } //GetError

        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            // With no widget yet, for example during XML deserialization through the private
            // constructor, every Has check would fail, so the input is returned unfiltered.
            if (Widget == null) return input;

            PropertyDescriptorCollection output =
                new PropertyDescriptorCollection(null);

            //Now add disabled/changed properties
            foreach (PropertyDescriptor pd in input)
            {
                //Is there any reason we have to disable this property?
                bool isReadonly = false;
                // valueOverride replaces the shown value with text such as a SmartSense or N/A
                // marker. Unless valueExplicitlySet is also true, it is dropped in the tuner.
                object valueOverride = null;
                bool valueExplicitlySet = false;
                object impliedValue = null;
                string displayName = null;

                //Get advanced properties
                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(pd);

                // Each case either skips the property with continue, so it is not shown at all, or
                // works out its read-only state, shown override, implied value and display name.
                // Properties without a case pass through unchanged.
                switch (propId)
                {
                    case CyEPropertyId.FingerCap:
                        if (!m_parameters.IsTuner || !HasFingerCap) continue;
                        isReadonly = !m_parameters.SyncRead; //Can't change without sync reading
                        break;
                    case CyEPropertyId.Diplexing:
                        if (!HasDiplexing) continue;
                        isReadonly = m_parameters.IsTuner; //Can only be change (editable) in creator
                        break;
                    case CyEPropertyId.MaxPosition:
                        if (!HasMaxPosition) continue;
                        isReadonly = m_parameters.IsTuner; //Can only be changed (editable) in creator
                        break;
                    case CyEPropertyId.MaxXPosition:
                        if (!HasMaxXPosition) continue;
                        isReadonly = m_parameters.IsTuner; //Can only be changed (editable) in creator
                        break;
                    case CyEPropertyId.MaxYPosition:
                        if (!HasMaxYPosition) continue;
                        isReadonly = m_parameters.IsTuner; //Can only be changed (editable) in creator
                        break;
                    case CyEPropertyId.PositionFilter:
                        if (!HasPositionFilter) continue;
                        isReadonly = m_parameters.IsTuner;
                        break;
                    case CyEPropertyId.MultiphaseTx:
                        if (!HasMultiphaseCsxTx) continue;
                        // Enabling Multiphase Tx is blocked below 4 rows. A widget already set to
                        // true stays editable so it can be turned off; GetPropertyError flags that
                        // state.
                        if (m_parameters.IsTuner ||
                            //Need at least 4 rows for this capability
                            (Widget.RowCount < 4 &&
                            !MultiphaseCsxTx)) //If already true, can stay as is
                        {
                            isReadonly = true;
                        }
                        break;
                    case CyEPropertyId.SenseClockFreq:
                        if (!HasSenseClockFreq) continue;
                        if (m_settings.IsSmartSenseEnabled)
                        {
                            isReadonly = true;
                            // No valueExplicitlySet here, so this marker appears only outside the
                            // tuner.
                            valueOverride = Resources.SetBySmartSense;
                        }
                        else if (m_settings.CsdCommonSenseClockEnable)
                        {
                            isReadonly = true; //Can't be changed (readonly) - read only, because it doesn't matter
                            // The common clock value is shown only when it is positive. Zero or
                            // negative means it has not been calculated yet, so N/A is shown.
                            if (m_parameters.ClockQuery.ActualCsdSenseClockFreq > 0)
                            {
                                valueOverride = m_parameters.ClockQuery.ActualCsdSenseClockFreq;
                            }
                            else
                            {
                                valueOverride = Resources.NA;
                            }
                            valueExplicitlySet = true;
                        }
                        else if (SenseClockFreq < 0)
                        {
                            isReadonly = true; //Can't be changed (readonly) - no clocks to choose
                            valueOverride = Resources.NA;
                            valueExplicitlySet = true;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            isReadonly = !m_parameters.SyncRead; //Can't change without sync reading
                        }
                        // The implied value is the clock query's default frequency rather than the
                        // -1.0 attribute default.
                        impliedValue = m_parameters.ClockQuery.DefaultSenseClockFreq;
                        displayName = (Widget.Is2D) ? "Column sense clock frequency (kHz)" :
                                                        "Sense clock frequency (kHz)";
                        break;
                    case CyEPropertyId.ActualSenseClockFreq:
                        // Actual values are hidden in the tuner and whenever they are not yet
                        // known (zero or negative).
                        if (m_parameters.IsTuner || !HasActualSenseClockFreq ||
                            ActualSenseClockFreq <= 0) continue;
                        isReadonly = true; //Read-only - cannot directly operate on this property
                        impliedValue = SenseClockFreq;
                        displayName = HasActualAvgPrsSenseClockFreq ?
                            "Actual maximum sense clock frequency (kHz)" :
                            "Actual sense clock frequency (kHz)";
                        break;
                    case CyEPropertyId.ActualAvgPrsSenseClockFreq:
                        if (m_parameters.IsTuner || !HasActualAvgPrsSenseClockFreq ||
                            ActualAvgPrsSenseClockFreq <= 0) continue;
                        isReadonly = true; //Read-only - cannot directly operate on this property
                        // The implied average for PRS sources is taken as half of the set sense
                        // clock frequency.
                        impliedValue = SenseClockFreq / 2;
                        break;
                    case CyEPropertyId.RowSenseClockFreq:
                        if (!HasRowSenseClockFreq) continue;
                        if (m_settings.IsSmartSenseEnabled)
                        {
                            isReadonly = true;
                            valueOverride = Resources.SetBySmartSense;
                        }
                        else if (m_settings.CsdCommonSenseClockEnable)
                        {
                            isReadonly = true; //Can't be changed (readonly) - read only, because it doesn't matter
                            if (m_parameters.ClockQuery.ActualCsdSenseClockFreq > 0)
                            {
                                valueOverride = m_parameters.ClockQuery.ActualCsdSenseClockFreq;
                            }
                            else
                            {
                                valueOverride = Resources.NA;
                            }
                            valueExplicitlySet = true;
                        }
                        else if (RowSenseClockFreq < 0)
                        {
                            isReadonly = true; //Can't be changed (readonly) - no clocks to choose
                            valueOverride = Resources.NA;
                            valueExplicitlySet = true;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            isReadonly = !m_parameters.SyncRead; //Can't change without sync reading
                        }
                        impliedValue = m_parameters.ClockQuery.DefaultSenseClockFreq;
                        break;
                    case CyEPropertyId.ActualRowSenseClockFreq:
                        if (m_parameters.IsTuner || !HasActualRowSenseClockFreq
                            || ActualRowSenseClockFreq <= 0) continue;
                        isReadonly = true; //Read-only - cannot directly operate on this property
                        impliedValue = RowSenseClockFreq;
                        break;
                    case CyEPropertyId.CsxTxClockFreq:
                        if (!HasCsxTxClockFreq) continue;
                        if (m_settings.CsxCommonTxClockEnable)
                        {
                            isReadonly = true; //Can't be changed (readonly) - read only, because it doesn't matter
                            if (m_settings.CsxCommonTxClockFreq > 0)
                            {
                                valueOverride = m_settings.CsxCommonTxClockFreq;
                            }
                            else
                            {
                                valueOverride = Resources.NA;
                            }
                            valueExplicitlySet = true;
                        }
                        else if (CsxTxClockFreq < 0)
                        {
                            isReadonly = true; //Can't be changed (readonly) - no clocks to choose
                            valueOverride = Resources.NA;
                            valueExplicitlySet = true;
                        }
                        else if (m_settings.MultiFreqScanEnable)
                        {
                            isReadonly = m_parameters.IsTuner;
                            double newCsxTxClockFreq = m_parameters.ClockQuery.GetActualMultiScanCsxTxClockFreq();
                            //Read-only while the actual clock matches the multi-frequency scan clock
                            if (Math.Abs(ActualCsxTxClockFreq - newCsxTxClockFreq) < 1e-05)
                            {
                                isReadonly = true;
                            }
                        }
                        else if (m_parameters.IsTuner)
                        {
                            isReadonly = !m_parameters.SyncRead; //Can't change without sync reading
                        }
                        break;
                    case CyEPropertyId.ActualCsxTxClockFreq:
                        if (m_parameters.IsTuner || !HasActualCsxTxClockFreq ||
                            ActualCsxTxClockFreq <= 0) continue;
                        isReadonly = true; //Read-only - cannot directly operate on this property
                        impliedValue = CsxTxClockFreq;
                        break;
                    case CyEPropertyId.IsxTxClockFreq:
                        if (!HasIsxTxClockFreq) continue;
                        if (IsxTxClockFreq < 0)
                        {
                            isReadonly = true; //Can't be changed (readonly) - no clocks to choose
                            valueOverride = Resources.NA;
                            valueExplicitlySet = true;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            // In the tuner, the Lx clock is also locked while ISX IDAC
                            // auto-calibration is on, not only when sync reading is off.
                            isReadonly = (!m_parameters.SyncRead ||
                                m_settings.IsxIdacAutoCalibrateEnable); //Can't change without sync reading
                        }
                        break;
                    case CyEPropertyId.ActualIsxTxClockFreq:
                        if (m_parameters.IsTuner || !HasActualIsxTxClockFreq ||
                            ActualIsxTxClockFreq <= 0) continue;
                        isReadonly = true; //Read-only - cannot directly operate on this property
                        impliedValue = IsxTxClockFreq;
                        break;
                    case CyEPropertyId.ScanResolution:
                        if (!HasScanResolution) continue;
                        if (m_settings.IsSmartSenseEnabled)
                        {
                            isReadonly = true;
                            valueOverride = Resources.SetBySmartSense;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            isReadonly = !m_parameters.SyncRead; //Can't change without sync reading
                        }
                        break;
                    case CyEPropertyId.NumConversions:
                        if (!HasNumConversions) continue;
                        if (m_parameters.IsTuner)
                        {
                            isReadonly = !m_parameters.SyncRead; //Can't change without sync reading
                        }
                        break;
                    case CyEPropertyId.IdacMod:
                        if (!HasIdacMod) continue;
                        // Only CSD and ISX are handled. A CSX widget never passes HasIdacMod, so
                        // no other mode reaches this switch.
                        switch (Widget.Mode)
                        {
                            case CyESensingMode.CSD:
                                if (m_settings.IsSmartSenseEnabled)
                                {
                                    isReadonly = true;
                                    valueOverride = Resources.SetBySmartSense;
                                }
                                else if (m_settings.CsdIdacAutoCalibrateEnable)
                                {
                                    isReadonly = true;
                                    valueOverride = Resources.IdacAutoCalibrated;
                                }
                                else if (m_parameters.IsTuner)
                                {
                                    isReadonly = !m_parameters.SyncRead; //Can't change without sync reading
                                }
                                break;
                            case CyESensingMode.ISX:
                                if (m_settings.IsxIdacAutoCalibrateEnable)
                                {
                                    isReadonly = true;
                                    valueOverride = Resources.IdacAutoCalibrated;
                                }
                                else if (m_parameters.IsTuner)
                                {
                                    isReadonly = !m_parameters.SyncRead; //Can't change without sync reading
                                }
                                break;
                        }
                        impliedValue = CyConst.C_IDAC_DEF;
                        //Show different names for column scan IDACs
                        displayName = (Widget.Is2D) ? "Column modulator IDAC" :
                                                        "Modulator IDAC";
                        break;
                    case CyEPropertyId.RowIdacMod:
                        if (!HasRowIdacMod) continue;
                        if (m_settings.IsSmartSenseEnabled)
                        {
                            isReadonly = true;
                            valueOverride = Resources.SetBySmartSense;
                        }
                        else if (m_settings.CsdIdacAutoCalibrateEnable)
                        {
                            isReadonly = true;
                            valueOverride = Resources.IdacAutoCalibrated;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            isReadonly = !m_parameters.SyncRead; //Can't change without sync reading
                        }
                        impliedValue = CyConst.C_IDAC_DEF;
                        break;
                    case CyEPropertyId.WidgetScanTime:
                        if (!m_parameters.IsTuner) continue;
                        isReadonly = true; //Always read only
                        break;
                    case CyEPropertyId.FingerThreshold:
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            isReadonly = true;
                            valueOverride = Resources.SetBySmartSense;
                        }
                        displayName = (Widget.IsProximity) ? "Proximity threshold" :
                                                "Finger threshold";
                        break;
                    case CyEPropertyId.ProxTouchThreshold:
                        if (!HasProxTouchThreshold) continue;
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            isReadonly = true;
                            valueOverride = Resources.SetBySmartSense;
                        }
                        break;
                    case CyEPropertyId.NoiseThreshold:
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            isReadonly = true;
                            valueOverride = Resources.SetBySmartSense;
                        }
                        break;
                    case CyEPropertyId.NegNoiseThreshold:
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            isReadonly = true;
                            valueOverride = Resources.SetBySmartSense;
                        }
                        break;
                    case CyEPropertyId.LowBaselineReset:
                        if (!HasLowBaselineReset) continue;
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            isReadonly = true;
                            valueOverride = Resources.SetBySmartSense;
                        }
                        break;
                    case CyEPropertyId.BaselineReset:
                        if (!HasBaselineReset) continue;
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            isReadonly = true;
                            valueOverride = Resources.SetBySmartSense;
                        }
                        break;
                    case CyEPropertyId.BaselineUpdateThreshold:
                        if (!HasBaselineUpdateThreshold)
                        {
                            continue;
                        }
                        break;
                    case CyEPropertyId.Hysteresis:
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            isReadonly = true;
                            valueOverride = Resources.SetBySmartSense;
                        }
                        if (Widget.IsProximity)
                        {
                            // Proximity widgets imply a hysteresis of 15 instead of the attribute
                            // default of 10.
                            impliedValue = 15;
                        }
                        break;
                    case CyEPropertyId.OnDebounce:
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            isReadonly = true;
                            valueOverride = Resources.SetBySmartSense;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            isReadonly = !m_parameters.SyncRead; //Can't change without sync reading
                        }
                        break;
                    case CyEPropertyId.OffDebounce:
                        if (!HasOffDebounce) continue;
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            isReadonly = true;
                            valueOverride = Resources.SetBySmartSense;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            isReadonly = !m_parameters.SyncRead; //Can't change without sync reading
                        }
                        break;
                    case CyEPropertyId.AlpOnThreshold:
                        if (!HasAlpOnThreshold) continue;
                        break;
                    case CyEPropertyId.AlpOffThreshold:
                        if (!HasAlpOffThreshold) continue;
                        break;
                    case CyEPropertyId.Velocity:
                        if (!HasVelocity) continue;
                        break;
                    case CyEPropertyId.MedianFilter:
                        if (!HasMedianFilter) continue;
                        isReadonly = m_parameters.IsTuner; //Can only be change (editable) in creator
                        break;
                    case CyEPropertyId.IirFilter:
                        if (!HasIirFilter) continue;
                        isReadonly = m_parameters.IsTuner; //Can only be change (editable) in creator
                        break;
                    case CyEPropertyId.IirFilterCoeff:
                        if (!HasIirFilterCoeff) continue;
                        isReadonly = (m_parameters.IsTuner || !HasIirFilter || !IirFilter);
                        break;
                    case CyEPropertyId.AIirFilter:
                        if (!HasAIIrFilter) continue;
                        if (m_parameters.ToolQuery.IsGestureSupported)
                        {
                            isReadonly = m_parameters.IsTuner; //Can only be change (disable via editor) in creator
                        }
                        else
                        {
                            // Without gesture support, the adaptive IIR filter is hidden in the
                            // tuner. In the editor, it can only be switched off, never on, which
                            // matches the error GetPropertyError raises when it is enabled.
                            if (m_parameters.IsTuner) continue;
                            isReadonly = !AIirFilter; //Can only be change in creator
                        }
                        break;
                    case CyEPropertyId.AverageFilter:
                        if (!HasAverageFilter) continue;
                        isReadonly = m_parameters.IsTuner; //Can only be change (editable) in creator
                        break;
                    case CyEPropertyId.JitterFilter:
                        if (!HasJitterFilter) continue;
                        isReadonly = m_parameters.IsTuner; //Can only be change (editable) in creator
                        break;
                    case CyEPropertyId.BallisticMultiplier:
                        if (!HasBallisticMultiplier) continue;
                        if (m_parameters.ToolQuery.IsGestureSupported)
                        {
                            isReadonly = m_parameters.IsTuner;
                        }
                        else
                        {   //Can only be changed in creator
                            // The same rule as for adaptive IIR: without gesture support, the
                            // property is hidden in the tuner, and outside it an enabled
                            // multiplier can only be cleared.
                            if (m_parameters.IsTuner) continue;
                            isReadonly = !BallisticMultiplier;
                        }
                        break;
                    case CyEPropertyId.AIirPositionMoveTh:
                        if (!HasAIirPositionMoveTh) continue;
                        isReadonly = !AIirFilter ||
                            (m_parameters.IsTuner && !m_parameters.SyncRead); //Can't change without sync reading
                        break;
                    case CyEPropertyId.AIirPositionSlowMoveTh:
                        if (!HasAIirPositionSlowMoveTh) continue;
                        isReadonly = !AIirFilter ||
                            (m_parameters.IsTuner && !m_parameters.SyncRead); //Can't change without sync reading
                        break;
                    case CyEPropertyId.AIirPositionFastMoveTh:
                        if (!HasAIirPositionFastMoveTh) continue;
                        isReadonly = !AIirFilter ||
                            (m_parameters.IsTuner && !m_parameters.SyncRead); //Can't change without sync reading
                        break;
                    case CyEPropertyId.AIirCoeffMaxLimit:
                        if (!HasAIirCoeffMaxLimit) continue;
                        isReadonly = !AIirFilter ||
                            (m_parameters.IsTuner && !m_parameters.SyncRead); //Can't change without sync reading
                        break;
                    case CyEPropertyId.AIirCoeffMinLimit:
                        if (!HasAIirCoeffMinLimit) continue;
                        isReadonly = !AIirFilter ||
                            (m_parameters.IsTuner && !m_parameters.SyncRead); //Can't change without sync reading
                        break;
                    case CyEPropertyId.AIirCoeffDivisor:
                        if (!HasAIirCoeffDivisor) continue;
                        isReadonly = !AIirFilter ||
                            (m_parameters.IsTuner && !m_parameters.SyncRead); //Can't change without sync reading
                        break;
                    case CyEPropertyId.CentroidType:
                        // CSX touchpads show the centroid type even though HasCentroidType covers
                        // CSD touchpads only.
                        if (!HasCentroidType && !Widget.IsCsxTouchpad) continue;
                        if (m_parameters.IsTuner)
                        {
                            isReadonly = true; //Read-only
                        }
                        else
                        {
                            if (m_parameters.ToolQuery.IsGestureSupported)
                            {
                                // With gesture support, only a CSX touchpad already set to Csd3x3
                                // is locked. Without it, any widget set to Csd3x3 is locked.
                                isReadonly = (Widget.Mode == CyESensingMode.CSX &&
                                                CentroidType == CyECentroidType.Csd3x3);
                            }
                            else
                            {
                                isReadonly = (CentroidType == CyECentroidType.Csd3x3);
                            }
                        }
                        break;
                    case CyEPropertyId.CrossCouplingPosTh:
                        if (!HasCrossCouplingPosTh) continue;
                        isReadonly = (m_parameters.IsTuner || CentroidType == CyECentroidType.Csd3x3);
                        break;
                    case CyEPropertyId.EdgeCorrectionEnable:
                        if (!HasEdgeCorrectionEnable) continue;
                        isReadonly = (m_parameters.IsTuner || CentroidType == CyECentroidType.Csd3x3);
                        break;
                    case CyEPropertyId.EdgeVirtualSensorTh:
                        if (!HasEdgeVirtualSensorTh) continue;
                        isReadonly = (m_parameters.IsTuner || CentroidType == CyECentroidType.Simple
                            || !EdgeCorrectionEnable);
                        break;
                    case CyEPropertyId.EdgePenultimateTh:
                        if (!HasEdgePenultimateTh) continue;
                        isReadonly = (m_parameters.IsTuner || CentroidType == CyECentroidType.Simple
                            || !EdgeCorrectionEnable);
                        break;
                    case CyEPropertyId.TwoFingerDetection:
                        if (!HasTwoFingerDetection) continue;
                        isReadonly = (m_parameters.IsTuner || CentroidType == CyECentroidType.Csd3x3);
                        break;
                    case CyEPropertyId.AccelerationCoeff:
                        if (!HasBallisticMultiplier) continue;
                        isReadonly = !BallisticMultiplier;
                        break;
                    case CyEPropertyId.SpeedCoeff:
                        if (!HasBallisticMultiplier) continue;
                        isReadonly = !BallisticMultiplier;
                        break;
                    case CyEPropertyId.DivisorValue:
                        if (!HasBallisticMultiplier) continue;
                        isReadonly = !BallisticMultiplier;
                        break;
                    case CyEPropertyId.SpeedThresholdX:
                        if (!HasBallisticMultiplier) continue;
                        isReadonly = !BallisticMultiplier;
                        break;
                    case CyEPropertyId.SpeedThresholdY:
                        if (!HasBallisticMultiplier) continue;
                        isReadonly = !BallisticMultiplier;
                        break;
                    case CyEPropertyId.NumberOfTargets:
                        if (!HasNumberOfTargets) continue;
                        // This is always false here, since the line above already skipped the
                        // property when HasNumberOfTargets is false.
                        isReadonly = !HasNumberOfTargets;
                        break;
                } //switch

                //In tuner, only explicitly set override values are shown
                if (m_parameters.IsTuner && !valueExplicitlySet)
                {
                    valueOverride = null;
                }

                //Clone with attribute changes, if needed
                PropertyDescriptor pdmod = ApplyAttributes(pd, isReadonly,
                    valueOverride, impliedValue, displayName);
                output.Add(pdmod);
            } //foreach
            return output;
        } //FilterProperties

        protected override CyCustErr GetPropertyError(CyEPropertyId propId)
        {
            CyCustErr err = CyCustErr.Ok;

            switch (propId)
            {
                case CyEPropertyId.FingerCap:
                    err = GetFingerCapError();
                    break;
                case CyEPropertyId.MultiphaseTx:
                    //Check if Multiphase Tx is enabled when it is not supported
                    if (HasMultiphaseCsxTx &&
                        Widget.RowCount < 4 && MultiphaseCsxTx)
                    {
                        err = new CyCustErr(Resources.MultiphaseTxLimit);
                    }
                    break;
                case CyEPropertyId.ScanResolution:
                    err = GetScanResolutionError();
                    break;
                case CyEPropertyId.SenseClockFreq:
                    err = m_parameters.ClockQuery.CheckValidCsdSenseClockFreq(SenseClockFreq);
                    break;
                case CyEPropertyId.RowSenseClockFreq:
                    err = m_parameters.ClockQuery.CheckValidCsdSenseClockFreq(RowSenseClockFreq);
                    break;
                case CyEPropertyId.CsxTxClockFreq:
                    err = m_parameters.ClockQuery.CheckValidCsxTxClockFreq(CsxTxClockFreq);
                    break;
                case CyEPropertyId.IsxTxClockFreq:
                    err = m_parameters.ClockQuery.CheckValidIsxTxClockFreq(IsxTxClockFreq);
                    break;
                case CyEPropertyId.IdacMod:
                    if (Widget.IsIsx)
                    {
                        err = IdacMod.CheckValidValue(CyConst.R_IDAC_ISX);
                    }
                    else
                    {
                        err = IdacMod.CheckValidValue(CyConst.R_IDAC_MOD);
                    }
                    break;
                case CyEPropertyId.RowIdacMod:
                    err = RowIdacMod.CheckValidValue(CyConst.R_IDAC_MOD);
                    break;
                case CyEPropertyId.NoiseThreshold:
                    err = GetNoiseThresholdRangeError();
                    break;
                case CyEPropertyId.Hysteresis:
                    err = GetHysteresisRangeError();
                    break;
                case CyEPropertyId.AlpOnThreshold:
                case CyEPropertyId.AlpOffThreshold:
                    err = GetAlpThresholdError();
                    break;
                case CyEPropertyId.BallisticMultiplier:
                    // The ballistic multiplier needs gesture support. Beyond that, at most one
                    // widget across the whole project may enable it.
                    if (BallisticMultiplier && !m_parameters.ToolQuery.IsGestureSupported)
                    {
                        err = new CyCustErr(Resources.BallisticMultiplierError);
                        break;
                    }
                    //Check if Ballistic multiplier is enabled on more than one widget
                    if (m_parameters.Widgets.Where(
                        w => w.Properties.BallisticMultiplier).Count() > 1)
                    {
                        err = new CyCustErr(Resources.BallisticMultiplierMultError);
                    }
                    break;
                case CyEPropertyId.AIirFilter:
                    if (AIirFilter && !m_parameters.ToolQuery.IsGestureSupported)
                    {
                        err = new CyCustErr(Resources.AdaptiveIIrError);
                    }
                    break;
                case CyEPropertyId.AIirPositionMoveTh:
                    // The three movement thresholds must satisfy move ≤ slow ≤ fast. Each property
                    // reports only the comparison with its own neighbours.
                    if (AIirPositionMoveTh > AIirPositionSlowMoveTh)
                    {
                        err = new CyCustErr(string.Format(CultureInfo.CurrentCulture,
                            Resources.ThresholdLessEqualErrFmt,
                            "Position movement threshold",
                            "Position slow movement threshold"));
                    }
                    break;
                case CyEPropertyId.AIirPositionSlowMoveTh:
                    if (AIirPositionSlowMoveTh < AIirPositionMoveTh)
                    {
                        err = new CyCustErr(string.Format(CultureInfo.CurrentCulture,
                            Resources.ThresholdGreaterEqualErrFmt,
                            "Position slow movement threshold",
                            "Position movement threshold"));
                    }
                    else if (AIirPositionSlowMoveTh > AIirPositionFastMoveTh)
                    {
                        err = new CyCustErr(string.Format(CultureInfo.CurrentCulture,
                            Resources.ThresholdLessEqualErrFmt,
                            "Position slow movement threshold",
                            "Position fast movement threshold"));
                    }
                    break;
                case CyEPropertyId.AIirPositionFastMoveTh:
                    if (AIirPositionFastMoveTh < AIirPositionSlowMoveTh)
                    {
                        err = new CyCustErr(string.Format(CultureInfo.CurrentCulture,
                            Resources.ThresholdGreaterEqualErrFmt,
                            "Position fast movement threshold",
                            "Position slow movement threshold"));
                    }
                    break;
                case CyEPropertyId.AIirCoeffMaxLimit:
                    // The rule is min < max < divisor, with strict inequalities. Equal values are
                    // errors.
                    if (AIirCoeffMaxLimit <= AIirCoeffMinLimit)
                    {
                        err = new CyCustErr(string.Format(CultureInfo.CurrentCulture,
                            Resources.ThresholdGreaterErrFmt,
                            "IIR coefficient maximum limit",
                            "IIR coefficient minimum limit"));
                    }
                    // This check runs after the minimum check and overwrites its error, so only
                    // the divisor message is shown when both fail.
                    if (AIirCoeffMaxLimit >= AIirCoeffDivisor)
                    {
                        err = new CyCustErr(string.Format(CultureInfo.CurrentCulture,
                            Resources.ThresholdGreaterErrFmt,
                            "IIR coefficient divisor",
                            "IIR coefficient maximum limit"));
                    }
                    break;
                case CyEPropertyId.AIirCoeffMinLimit:
                    if (AIirCoeffMaxLimit <= AIirCoeffMinLimit)
                    {
                        err = new CyCustErr(string.Format(CultureInfo.CurrentCulture,
                            Resources.ThresholdLessErrFmt,
                            "IIR coefficient minimum limit",
                            "IIR coefficient maximum limit"));
                    }
                    break;
                case CyEPropertyId.AIirCoeffDivisor:
                    if (AIirCoeffMaxLimit >= AIirCoeffDivisor)
                    {
                        err = new CyCustErr(string.Format(CultureInfo.CurrentCulture,
                            Resources.ThresholdGreaterErrFmt,
                            "IIR coefficient divisor",
                            "IIR coefficient maximum limit"));
                    }
                    break;
                case CyEPropertyId.CentroidType:
                    //Check if advanced centroid is used without gesture support or in CSX mode
                    if (CentroidType == CyECentroidType.Csd5x5)
                    {
                        if (!m_parameters.ToolQuery.IsGestureSupported)
                        {
                            err = new CyCustErr(Resources.AdvancedCentroidError);
                        }
                        else if (Widget.IsCsx)
                        {
                            err = new CyCustErr(Resources.AdvancedCentroidCsxError);
                        }
                    }
                    break;
                case CyEPropertyId.MaxPosition:
                case CyEPropertyId.MaxXPosition:
                case CyEPropertyId.MaxYPosition:
                case CyEPropertyId.PositionFilter:
                case CyEPropertyId.ActualSenseClockFreq:
                case CyEPropertyId.ActualAvgPrsSenseClockFreq:
                case CyEPropertyId.ActualRowSenseClockFreq:
                case CyEPropertyId.ActualCsxTxClockFreq:
                case CyEPropertyId.ActualIsxTxClockFreq:
                case CyEPropertyId.NumConversions:
                case CyEPropertyId.WidgetScanTime:
                case CyEPropertyId.BaselineUpdateThreshold:
                case CyEPropertyId.Velocity:
                case CyEPropertyId.MedianFilter:
                case CyEPropertyId.NegNoiseThreshold:
                case CyEPropertyId.LowBaselineReset:
                case CyEPropertyId.BaselineReset:
                case CyEPropertyId.FingerThreshold:
                case CyEPropertyId.ProxTouchThreshold:
                case CyEPropertyId.OnDebounce:
                case CyEPropertyId.OffDebounce:
                case CyEPropertyId.IirFilter:
                case CyEPropertyId.IirFilterCoeff:
                case CyEPropertyId.Diplexing:
                case CyEPropertyId.AverageFilter:
                case CyEPropertyId.JitterFilter:
                case CyEPropertyId.NumberOfTargets:
                default:
                    break;
            } //switch

            return err;
        } //GetPropertyError

        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.MaxPosition:
                    return CyConst.R_MAX_POS;
                case CyEPropertyId.MaxXPosition:
                    return CyConst.R_MAX_X_POS;
                case CyEPropertyId.MaxYPosition:
                    return CyConst.R_MAX_Y_POS;
                case CyEPropertyId.NumConversions:
                    // Any mode other than ISX uses the CSX limit. This property is shown only for
                    // CSX and ISX widgets.
                    if (Widget.Mode == CyESensingMode.ISX)
                    {
                        return GetIsxNumConversionsRange();
                    }
                    else
                    {
                        return GetCsxNumConversionsRange();
                    }
                case CyEPropertyId.IsxTxClockFreq:
                    return CyConst.R_ISX_LX_CLOCK;
                case CyEPropertyId.FingerThreshold:
                    return CyConst.R_FINGER_TH(m_settings.ActualThresholdSize);
                case CyEPropertyId.ProxTouchThreshold:
                    return CyConst.R_PROX_TOUCH_TH(m_settings.ActualThresholdSize);
                case CyEPropertyId.NoiseThreshold:
                    return CyConst.R_NOISE_TH;
                case CyEPropertyId.NegNoiseThreshold:
                    return CyConst.R_NEG_NOISE_TH;
                case CyEPropertyId.LowBaselineReset:
                    return CyConst.R_LOW_BSLN_RESET(m_settings.LowBaselineResetSize);
                case CyEPropertyId.BaselineReset:
                    return CyConst.R_BSLN_RESET;
                case CyEPropertyId.BaselineUpdateThreshold:
                    return CyConst.R_BSLN_UPDATE_TH;
                case CyEPropertyId.Hysteresis:
                    return CyConst.R_HYSTERESIS;
                case CyEPropertyId.OnDebounce:
                    return CyConst.R_ON_DEBOUNCE;
                case CyEPropertyId.OffDebounce:
                    return CyConst.R_OFF_DEBOUNCE;
                case CyEPropertyId.IirFilterCoeff:
                    return CyConst.R_IIR_FILTER_COEFF;
                case CyEPropertyId.AIirPositionMoveTh:
                    return CyConst.R_AIIR_POS_MOVE_TH;
                case CyEPropertyId.AIirPositionSlowMoveTh:
                    return CyConst.R_AIIR_POS_SLOW_MOVE_TH;
                case CyEPropertyId.AIirPositionFastMoveTh:
                    return CyConst.R_AIIR_POS_FAST_MOVE_TH;
                case CyEPropertyId.AIirCoeffMaxLimit:
                    return CyConst.R_AIIR_COEFF_MAX_LIMIT;
                case CyEPropertyId.AIirCoeffMinLimit:
                    return CyConst.R_AIIR_COEFF_MIN_LIMIT;
                case CyEPropertyId.AIirCoeffDivisor:
                    return CyConst.R_AIIR_COEFF_DIVISOR;
                case CyEPropertyId.AccelerationCoeff:
                    return CyConst.R_BALLISTIC_ACCELERATION_COEFF;
                case CyEPropertyId.SpeedCoeff:
                    return CyConst.R_BALLISTIC_SPEED_COEFF;
                case CyEPropertyId.DivisorValue:
                    return CyConst.R_BALLISTIC_DIVISOR_VALUE;
                case CyEPropertyId.SpeedThresholdX:
                    return CyConst.R_BALLISTIC_SPEED_TH_X;
                case CyEPropertyId.SpeedThresholdY:
                    return CyConst.R_BALLISTIC_SPEED_TH_Y;
                case CyEPropertyId.CrossCouplingPosTh:
                    return CyConst.R_CROSS_COUPLING_POS_TH;
                case CyEPropertyId.EdgeVirtualSensorTh:
                    return CyConst.R_EDGE_VIRTUAL_SNS_POS;
                case CyEPropertyId.EdgePenultimateTh:
                    return CyConst.R_EDGE_PENULTIMATE;
                case CyEPropertyId.NumberOfTargets:
                    return CyConst.R_NUM_TARGETS;
                default:
                    // Null means no range is enforced for that property.
                    return null;
            }
        } //GetPropertyRange

        public override IEnumerable<CyDiffItem> GetDiffItems(CyProperties srcObj)
        {
            //Only differences between the widget's properties
            //and this objects properties must be returned
            foreach (PropertyDescriptor pd in base.GetProperties(CyProperties.ATTRS_BROWSABLE))
            {
                bool doSyncRead = false;
                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(pd);
                switch (propId)
                {
                    case CyEPropertyId.None:
                    case CyEPropertyId.Diplexing:
                    case CyEPropertyId.MaxPosition:
                    case CyEPropertyId.MaxXPosition:
                    case CyEPropertyId.MaxYPosition:
                    case CyEPropertyId.PositionFilter:
                    case CyEPropertyId.MultiphaseTx:
                    case CyEPropertyId.ActualSenseClockFreq:
                    case CyEPropertyId.ActualAvgPrsSenseClockFreq:
                    case CyEPropertyId.ActualRowSenseClockFreq:
                    case CyEPropertyId.ActualCsxTxClockFreq:
                    case CyEPropertyId.ActualIsxTxClockFreq:
                    case CyEPropertyId.WidgetScanTime:
                    case CyEPropertyId.MedianFilter:
                    case CyEPropertyId.IirFilter:
                    case CyEPropertyId.IirFilterCoeff:
                    case CyEPropertyId.AIirFilter:
                    case CyEPropertyId.AverageFilter:
                    case CyEPropertyId.JitterFilter:
                    case CyEPropertyId.AIirPositionMoveTh:
                    case CyEPropertyId.AIirPositionSlowMoveTh:
                    case CyEPropertyId.AIirPositionFastMoveTh:
                    case CyEPropertyId.AIirCoeffMaxLimit:
                    case CyEPropertyId.AIirCoeffMinLimit:
                    case CyEPropertyId.AIirCoeffDivisor:
                    case CyEPropertyId.CentroidType:
                    case CyEPropertyId.CrossCouplingPosTh:
                    case CyEPropertyId.EdgeCorrectionEnable:
                    case CyEPropertyId.EdgeVirtualSensorTh:
                    case CyEPropertyId.EdgePenultimateTh:
                    case CyEPropertyId.TwoFingerDetection:
                    case CyEPropertyId.UseDedicatedPin:
                    case CyEPropertyId.SelectedPins:
                        //Not compared at the widget level
                        continue;
                    case CyEPropertyId.SenseClockFreq:
                    case CyEPropertyId.RowSenseClockFreq:
                    case CyEPropertyId.ScanResolution:
                        // These are marked as read back from the device when SmartSense computes
                        // them, rather than written to it.
                        doSyncRead = m_settings.IsSmartSenseEnabled;
                        break;
                    case CyEPropertyId.IsxTxClockFreq:
                    case CyEPropertyId.IdacMod:
                    case CyEPropertyId.RowIdacMod:
                        if (Widget.IsIsx)
                        {
                            // For ISX widgets, the IDAC values are read back only in the tuner and
                            // only with auto-calibration on. In the editor, they are never read
                            // back.
                            doSyncRead = m_parameters.IsTuner
                                            ? m_settings.IsxIdacAutoCalibrateEnable
                                            : false;
                        }
                        else
                        {
                            doSyncRead = m_settings.CsdIdacAutoCalibrateEnable
                                                || m_settings.IsSmartSenseEnabled;
                        }
                        break;
                    case CyEPropertyId.FingerThreshold:
                    case CyEPropertyId.ProxTouchThreshold:
                    case CyEPropertyId.NoiseThreshold:
                    case CyEPropertyId.NegNoiseThreshold:
                    case CyEPropertyId.LowBaselineReset:
                    case CyEPropertyId.BaselineReset:
                    case CyEPropertyId.Hysteresis:
                    case CyEPropertyId.OnDebounce:
                    case CyEPropertyId.OffDebounce:
                        doSyncRead = Widget.IsCsd &&
                                        m_settings.IsSmartSenseAutoEnabled;
                        break;
                    default:
                        break;
                } //switch
                // Each descriptor is paired with its owner on both sides, so gesture properties
                // compare against the matching gesture objects.
                yield return new CyDiffItem(srcObj.GetOwner(pd), GetOwner(pd), pd, doSyncRead);
            }

            //Finger cap ignores disable attributes in case the value is out of range
            if (HasFingerCap)
            {
                PropertyDescriptor pdfc =
                    TypeDescriptor.GetProperties(typeof(CyWidgetProperties))["FingerCap"];
                if (pdfc != null)
                {
                    yield return new CyDiffItem(srcObj.GetOwner(pdfc), GetOwner(pdfc), pdfc, false);
                }
            }
        } //GetDiffItems

        public override CyProperties GetOwner(PropertyDescriptor pd)
        {
            if (pd != null)
            {
                Type componentType = pd.ComponentType;
                // Only direct subclasses of CyGestureProperties are matched. Any other descriptor,
                // or one whose type has no matching gesture object, belongs to this object.
                if (componentType.BaseType == typeof(CyGestureProperties))
                {
                    foreach (CyGestureProperties gestureProps in GetGestureProps())
                    {
                        if (componentType == gestureProps.GetType())
                        {
                            return gestureProps;
                        }
                    }
                }
            }
            return this;
        }

        #endregion
        #region Auxiliary methods for generating validation rules

        public IEnumerable<CyGestureProperties> GetGestureProps()
        {
            return Widget.Gestures.Properties;
        } //GetGestureProps

        #endregion
        #region UpdateScanTime

        //!Updates the scan time.
        public void UpdateScanTime()
        {
            double scanTimeUsec = 0;
            foreach (CySensor sensor in Widget.Sensors)
            {
                double sensorTime = sensor.Properties.CalculateScanTimeUsec();
                // A zero or negative time means the sensor could not be calculated. It shows N/A
                // and adds nothing to the widget total.
                if (sensorTime > 0)
                {
                    sensor.Properties.ScanTime =
                        string.Format(CultureInfo.InvariantCulture, "{0:0.##}",
                        sensorTime / 1000);
                    scanTimeUsec += sensorTime;
                }
                else
                {
                    sensor.Properties.ScanTime = Resources.NA;
                }
            }
            if (scanTimeUsec > 0)
            {
                // Microseconds are converted to milliseconds with up to two decimals, using
                // invariant culture. Example: 1234.5 µs becomes "1.23".
                ScanTime = string.Format(CultureInfo.InvariantCulture, "{0:0.##}",
                scanTimeUsec / 1000);
            }
            else
            {
                ScanTime = Resources.NA;
            }
        } //UpdateScanTime

        #endregion
        #region UpdateIdacs
        /// <summary>
        /// Updates the IDAC properties according to the selected operation mode.
        /// </summary>
        public void UpdateIdacs()
        {
            switch (Widget.Mode)
            {
                case CyESensingMode.ISX:
                    bool isReadOnlyIdacIsx = m_settings.IsxIdacAutoCalibrateEnable;
                    IdacMod.IsReadonly = isReadOnlyIdacIsx;
                    RowIdacMod.IsReadonly = isReadOnlyIdacIsx;
                    break;
                default:
                    bool isCsd = m_settings.CsdIdacAutoCalibrateEnable;
                    bool isMultiFreqScan = m_settings.MultiFreqScanEnable;
                    // In any mode other than ISX, CSD auto-calibration locks both IDACs, and the
                    // multi-frequency scan flag is passed down as well.
                    IdacMod.IsReadonly = isCsd;
                    RowIdacMod.IsReadonly = isCsd;
                    IdacMod.IsMultiFreqScan = isMultiFreqScan;
                    RowIdacMod.IsMultiFreqScan = isMultiFreqScan;
                    break;
            }
        }  //UpdateIdacs

        #endregion
        #region GetCsxNumConversionsRange

        /// <summary>
        /// Calculates the range of the conversion numbers to avoid overflow on COUNTER_VAL
        /// </summary>
        /// <returns>The calculated range for the NumConversions property.</returns>
        public CyRange GetCsxNumConversionsRange()
        {
            CyRange range = CyConst.R_NUM_CONVERSIONS;
            double clockFreqMod = m_parameters.ClockQuery.ActualCsxModClockFreq;
            // When the common Tx clock is on, the shared actual Tx frequency decides the limit,
            // not this widget's own value.
            double clockFreqTx = (m_settings.CsxCommonTxClockEnable)
                                    ? m_parameters.ClockQuery.ActualCsxTxClockFreq
                                    : ActualCsxTxClockFreq;
            // If either frequency is unknown (zero or negative), the static range is returned
            // unchanged instead of dividing by zero or giving a negative limit.
            if (clockFreqMod > 0 && clockFreqTx > 0)
            {
                const int C_COUNTER_MAX = 65535;   //COUNTER_VAL is 16-bit unsigned in HW
                // Caps sub-conversions so the mod-clock count for one scan fits in the 16-bit
                // counter. The count is conversions × (mod clock / Tx clock), so the maximum is
                // 65535 × Tx / Mod. Example: Tx 300 kHz with Mod 48000 kHz gives (int)(65535 × 300
                // / 48000) = 409.
                int numConsMax = (int)(C_COUNTER_MAX * clockFreqTx / clockFreqMod);
                // The range is only narrowed, never widened past the static maximum.
                if (numConsMax < range.Max)
                {
                    // The default is clamped too, so it never lies above the new maximum.
                    int defCons = Math.Min(range.Default, numConsMax);
                    range = new CyRange(defCons, range.Min, numConsMax);
                }
            }

            return range;
        } //GetCsxNumConversionsRange

        /// <summary>
        /// Calculates the range of conversion numbers to avoid overflow on ISX_GPIO_COUNTER_VAL
        /// </summary>
        /// <returns>The calculated range for the NumConversions of ISX widget property.</returns>
        public CyRange GetIsxNumConversionsRange()
        {
            CyRange isxRange = CyConst.R_NUM_CONVERSIONS;
            double isxModClockFreq = m_parameters.ClockQuery.ActualIsxModClockFreq;
            // The limit uses the actual Lx frequency, so the range stays the static one until
            // ActualIsxTxClockFreq has been filled in with a positive value.
            double isxTxClockFreq = ActualIsxTxClockFreq;  //Lx clock freq
            if (isxModClockFreq > 0 && isxTxClockFreq > 0)
            {
                const uint C_COUNTER_MAX = 65535;   //ISX_GPIO_COUNTER_VAL
                // This is the same overflow limit as in the CSX version, based on the ISX mod
                // clock and the actual Lx clock. The uint constant makes the multiplication
                // double, so it cannot overflow as an integer.
                int numConsMax = (int)(C_COUNTER_MAX * isxTxClockFreq / isxModClockFreq);
                if (numConsMax < isxRange.Max)
                {
                    int defCons = Math.Min(isxRange.Default, numConsMax);
                    isxRange = new CyRange(defCons, isxRange.Min, numConsMax);
                }
            }

            return isxRange;
        } //GetIsxNumConversionsRange

        #endregion
        #region CheckError
        /// <summary>
        /// This is a float literal widened to double, slightly off 0.1. The comparisons below
        /// absorb that with a 1e-05 tolerance.
        /// </summary>
        const double C_MIN_FING_CAP = 0.1f;
        const double C_MAX_FING_CAP = 1;

        //!Return the noise threshold range error.
        public CyCustErr GetNoiseThresholdRangeError()
        {
            CyCustErr err = CyCustErr.Ok;

            if (!Widget.IsCsd || !m_settings.IsSmartSenseAutoEnabled)
            {
                // The warning is skipped when SmartSense auto sets the thresholds on a CSD widget.
                if (Hysteresis + NoiseThreshold >= FingerThreshold)
                {
                    err = new CyCustErr("{0}: {1}", Resources.WarningPrefix, Resources.NoiseThresholdWarning);
                }
            }

            return err;
        } //GetNoiseThresholdRangeError

        //!Return the hysteresis range error.
        public CyCustErr GetHysteresisRangeError()
        {
            CyCustErr err = CyCustErr.Ok;

            if (!Widget.IsCsd || !m_settings.IsSmartSenseAutoEnabled)
            {
                // The hysteresis must stay below half the finger threshold, rounded up. Example: a
                // finger threshold of 100 gives a limit of 50, so a hysteresis of 50 or more
                // warns.
                if (Hysteresis >= (FingerThreshold + 1) / 2)
                {
                    err = new CyCustErr("{0}: {1}", Resources.WarningPrefix, Resources.HysteresisWarning);
                }
            }

            return err;
        } //GetHysteresisRangeError

        //!Return the ALP threshold range error.
        public CyCustErr GetAlpThresholdError()
        {
            CyCustErr err = CyCustErr.Ok;

            // This is checked only when the ALP filter is enabled. OFF must not exceed ON, but
            // equal values are allowed.
            if (HasAlpOffThreshold && AlpOffThreshold > AlpOnThreshold)
            {
                err = new CyCustErr(Resources.AlpThresholdErrFmt,
                    "ALP OFF threshold",
                    "ALP ON threshold");
            }

            return err;
        } //GetAlpThresholdError

        #region Finger capacitance

        //!Updates finger capacitance value.
        public void UpdateFingerCap()
        {
            UpdateFingerCap(FingerCap);
        } //UpdateFingerCap

        //!Updates finger capacitance value within property range
        public void UpdateFingerCapWithinRange()
        {
            // Clamping happens only in SmartSense auto mode and only when the value is out of
            // range. In-range values are never touched.
            if (Widget.IsCsd && 
                m_settings.CsdTuningMode == CyECsdTuningMode.SmartSenseAuto &&
                GetFingerCapError() != CyCustErr.OK)
            {
                //Find the closest value in the range if exceeded
                if (this.FingerCap < C_MIN_FING_CAP)
                {
                    // The assignment goes through the setter. The constant is (double)0.1f, which
                    // floors to 0.1 because of the setter's 1e-05 nudge.
                    this.FingerCap = C_MIN_FING_CAP;
                }
                else if (this.FingerCap > C_MAX_FING_CAP)
                {
                    this.FingerCap = C_MAX_FING_CAP;
                }
            }
        } //UpdateFingerCapWithinRange

        //!Updates finger capacitance from external changes.
        public void UpdateFingerCap(double newFingerCap)
        {
            //Round to nearest list value
            if (Widget.IsCsd &&
                m_settings.CsdTuningMode == CyECsdTuningMode.SmartSenseManual)
            {

                // In manual mode, values below the smallest list entry are lifted to that entry
                // first, so the search below always finds a candidate.
                double minCap = CyConst.C_FINGER_CAP_VALUES(m_settings.CsdTuningMode).Min();

                if (newFingerCap < minCap)
                {
                    newFingerCap = minCap;
                }
                
                // The -1 is a sentinel. Every positive option is closer than it, so the first
                // option within range replaces it. If it survives, the input is left unchanged.
                double nextCap = -1;
                foreach (double capOption in
                    CyConst.C_FINGER_CAP_VALUES(m_settings.CsdTuningMode))
                {
                    // Relies on the list being in ascending order. The loop stops at the first
                    // option above the input, so the result is the largest option not above the
                    // input, plus a 1e-05 tolerance. Example: with options 0.1, 0.2 and 0.3, an
                    // input of 0.25 gives 0.2.
                    if (capOption > newFingerCap + 1e-05)
                    {
                        break;
                    }
                    // Since every visited option is at or below the input, the closest one is
                    // always the last one visited.
                    if (Math.Abs(capOption-newFingerCap) < Math.Abs(nextCap - newFingerCap))
                    {
                        nextCap = capOption;
                    }
                }
                if (nextCap > 0)
                {
                    newFingerCap = nextCap;
                }
            }

            // Every path ends in the FingerCap setter, so the 0.02 pF flooring is always applied,
            // even after list snapping.
            FingerCap = newFingerCap;
        } //UpdateFingerCap

        //!Return the finger capacitance error.
        public CyCustErr GetFingerCapError()
        {
            CyCustErr err = CyCustErr.Ok;

            // The range is enforced only in SmartSense auto mode. In manual mode, the value comes
            // from the fixed list instead.
            if (HasFingerCap && m_settings.IsSmartSenseAutoEnabled)
            {
                const double minCap = C_MIN_FING_CAP;
                const double maxCap = C_MAX_FING_CAP;

                // The 1e-05 tolerance stops the float-derived bounds and the floored value from
                // reporting an error exactly at 0.1 or 1.0.
                if (FingerCap < minCap - 1e-05 ||
                    FingerCap > maxCap + 1e-05)
                {
                    err = new CyCustErr(string.Format(CultureInfo.CurrentCulture,
                        Resources.FingerCapOutOfRangeFmt, minCap, maxCap));
                }
            }

            return err;
        } //GetFingerCapError

        #endregion
        #region ScanResolution

        //!Gets the maximum allowed divider for specified scan resolution.
        static int GetMaxAllowedSenseClockDivider(CyEScanResolution resolution)
        {
            //With 6-bit resolution, max clock divider is 63 (111111b), not 64
            int ret = (int)Math.Pow(2, (int)resolution) - 1;
            return ret;
        } //GetMaxAllowedSenseClockDivider

        //!Checks if when the clock frequency is changed if required, the scan achieves required number of conversions. 
        public CyCustErr GetScanResolutionError()
        {
            CyCustErr error = CyCustErr.Ok;
            // The check runs only on CSD v2 hardware. On other hardware, ScanResolution never
            // produces an error from here.
            if (m_parameters.ToolQuery.IsCsdV2 && HasScanResolution)
            {
                int maxSenseClockDivider = 0;

                if (HasSenseClockFreq)
                {   // clock frequency changes if value of resolution changes
                    int cs_clk_divider =
                        m_parameters.ClockQuery.GetWidgetClockDivider(Widget);
                    maxSenseClockDivider = Math.Max(maxSenseClockDivider, cs_clk_divider);
                }
                if (HasRowSenseClockFreq)
                {   // clock frequency changes if value of resolution changes
                    int cs_row_clk_divider =
                        m_parameters.ClockQuery.GetWidgetRowClockDivider(Widget);
                    maxSenseClockDivider = Math.Max(maxSenseClockDivider, cs_row_clk_divider);
                }

                // Only the larger of the column and row dividers matters. If neither clock
                // applies, the maximum stays 0 and no error is raised.
                if (maxSenseClockDivider > GetMaxAllowedSenseClockDivider(this.ScanResolution))
                {
                    error = new CyCustErr(Resources.ScanResolutionErr);
                }
            } //if (HasScanResolution)

            return error;
        } //GetScanResolutionError

        #endregion
        #region Clocks

        public void FixupCsxTxClockFreq()
        {
            if (m_settings.MultiFreqScanEnable)
            {
                // Under multi-frequency scan, the Tx clock is forced to the shared multi-scan
                // value. Otherwise it is left unchanged.
                CsxTxClockFreq = m_parameters.ClockQuery.GetMultiScanCsxTxClockFreq();
            }
        }

        public void FixupIsxTxClockFreq()
        {
            if (m_settings.MultiFreqScanEnable)
            {
                IsxTxClockFreq = m_parameters.ClockQuery.GetMultiScanIsxTxClockFreq();
            }
        }

        #endregion

        #endregion
        #region Implementation of ICyListProvider<double>

        List<double> ICyListProvider<double>.GetValueList(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.SenseClockFreq:
                case CyEPropertyId.RowSenseClockFreq:
                    // The column and row sense clocks share one list of suggested frequencies.
                    return m_parameters.ClockQuery.SuggestedSenseClockFreqs;
                case CyEPropertyId.CsxTxClockFreq:
                    return m_parameters.ClockQuery.SuggestedCsxTxClockFreqs;
                case CyEPropertyId.IsxTxClockFreq:
                    return m_parameters.ClockQuery.SuggestedIsxTxClockFreqs;
                case CyEPropertyId.FingerCap:
                    // The list depends on the tuning mode, so it must be fetched again whenever
                    // the mode changes.
                    return CyConst.C_FINGER_CAP_VALUES(m_settings.CsdTuningMode);
                default:
                    return null;
            }
        } //GetValueList

        public bool AllowsCustomValues(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.SenseClockFreq:
                case CyEPropertyId.RowSenseClockFreq:
                case CyEPropertyId.CsxTxClockFreq:
                case CyEPropertyId.IsxTxClockFreq:
                    return true;
                case CyEPropertyId.FingerCap:
                    // Custom finger capacitance values are accepted only in SmartSense auto mode.
                    // In manual mode, only list values are allowed.
                    return m_settings.IsSmartSenseAutoEnabled;
                default:
                    return false;
            }
        }

        #endregion
    }
}
