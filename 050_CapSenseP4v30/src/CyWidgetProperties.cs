/*
 * Holds the per-widget tuning settings of a capacitive sensing widget and exposes them to a
 * property grid and to XML serialization. Nearly every setting has a matching Has... predicate
 * built from the widget kind (Widget) and the inherited global state in m_settings and
 * m_parameters. FilterProperties uses those predicates to hide each descriptor, make it read-only,
 * or replace its shown value. GetPropertyError and GetPropertyRange supply validation, and
 * GetMergeCandidates picks which properties take part in a merge for a given strategy. Widget must
 * be set before any predicate, ObjectName or check is read, because they dereference it without a
 * null test.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;


using NorleNo.Extensions.Common;

using NorleNo.Extensions.Gde;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Implements ICyListProvider&lt;double&gt; so that the properties using
    /// CyListConverter&lt;double&gt; (the clock frequencies and FingerCap) can get their drop-down
    /// values from GetValueList and ask AllowsCustomValues whether typed entries are accepted.
    /// </summary>
    public class CyWidgetProperties : CyProperties, ICyListProvider<double>
    {
        /// <summary>
        /// Both IDAC objects are created once and the fields are readonly; the IdacMod and
        /// RowIdacMod setters pass incoming values to SetValue on these instances instead of
        /// replacing them, so the field references never change.
        /// </summary>
        private readonly CyIdac m_idacMod = new CyIdac("Modulator IDAC");
        private readonly CyIdac m_rowIdacMod = new CyIdac("Row modulator IDAC");

        /// <summary>
        /// Starts at the same value as FingerCap's CyDefaultValue attribute; it is assigned
        /// directly, so the 0.02 pF grid rounding in the FingerCap setter is not applied to this
        /// initial value.
        /// </summary>
        private double m_fingerCap = 0.16f;

        #region Default constructor

        /// <summary>
        /// Allocates Position with one slot per possible centroid (the Max of R_NUM_CENTROIDS) and
        /// fills every slot with ushort.MaxValue, the same value PosX and PosY declare as their
        /// default.
        /// </summary>
        private CyWidgetProperties()
        {
            Position = new int[CyConst.R_NUM_CENTROIDS.Max];
            for (int i = 0; i < Position.Length; i++)
            {
                Position[i] = ushort.MaxValue;
            }
        }

        /// <summary>
        /// Chains to the private constructor so Position is always allocated, then binds the widget
        /// whose kind drives every Has... predicate and the descriptor filtering.
        /// </summary>
        public CyWidgetProperties(CyWidget widget)
            : this()
        {
            Widget = widget;
        }

        #endregion Default constructor

        #region Widget

        /// <summary>
        /// Excluded from both XML and the grid; FilterProperties is the only member that tests it
        /// for null, so the other members need it set first.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public CyWidget Widget { get; set; }

        #endregion Widget

        #region Widget General Parameters

        #region FingerCap

        /// <summary>
        /// The list converter takes its choices from GetValueList for FingerCap, which depends on
        /// the current CSD tuning mode; AllowsCustomValues allows typed values only when SmartSense
        /// auto is enabled.
        /// </summary>
        [Category("\t\tWidget General Parameters")]
        [DisplayName("Finger capacitance (pF)")]
        [XmlElement("FingerCap")]
        [CyDefaultValue((double)0.16f)]
        [CyPropertyId(CyEPropertyId.FingerCap)]
        [TypeConverter(typeof(CyListConverter<double>))]
        public double FingerCap
        {
            get { return m_fingerCap; }
            // Snaps to a 0.02 pF step by scaling by 50, rounding, and dividing back, then rounds
            // to two decimals to trim binary leftovers; for example 0.173 gives 8.65, which rounds
            // to 9, which gives 0.18.
            set { m_fingerCap = Math.Round(Math.Round(value * 50) / 50, 2); /* values grid is 0.02 pF */ }
        }

        /// <summary>
        /// Finger capacitance applies only to CSD widgets while SmartSense is enabled;
        /// FilterProperties additionally hides it outside the tuner.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool HasFingerCap
        {
            get { return Widget.IsCsd && m_settings.IsSmartSenseEnabled; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public uint FingerCapFf
        {
            // Converts pF to whole fF by multiplying by 1000 and flooring, so 0.5 pF reads as 500.
            get { return (uint)Math.Floor(FingerCap * 1000); }
            // Converts fF back to pF and routes through UpdateFingerCap, so in SmartSenseManual
            // mode the value is snapped to the allowed list before the grid rounding; 500 becomes
            // 0.5 pF.
            set { UpdateFingerCap((double)value / 1000); }
        }

        #endregion FingerCap

        #region Diplexing

        /// <summary>
        /// Plain auto-property; it is shown only for linear sliders and is read-only in the tuner.
        /// </summary>
        [Category("\t\tWidget General Parameters")]
        [DisplayName("Diplexing")]
        [XmlElement("Diplexing")]
        [CyDefaultValue(false)]
        [CyPropertyId(CyEPropertyId.Diplexing)]
        public bool Diplexing { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasDiplexing
        {
            get { return Widget.IsLinearSlider; }
        }

        #endregion Diplexing

        #region MaxPosition

        [Category("\t\tWidget General Parameters")]
        [DisplayName("Maximum position")]
        [XmlElement("MaxPosition")]
        [CyDefaultValue(100)]
        [CyPropertyId(CyEPropertyId.MaxPosition)]
        public int MaxPosition { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasMaxPosition
        {
            // Any slider uses a single maximum position, while touchpads use the separate X and Y
            // maxima below.
            get { return Widget.IsSlider; }
        }

        #endregion MaxPosition

        #region MaxXPosition

        [Category("\t\tWidget General Parameters")]
        [DisplayName("Maximum X-Axis position")]
        [XmlElement("MaxXPosition")]
        [CyDefaultValue(100)]
        [CyPropertyId(CyEPropertyId.MaxXPosition)]
        public int MaxXPosition { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasMaxXPosition
        {
            // Touchpads use separate X and Y maxima; both use the 100 default and are
            // range-checked by R_MAX_X_POS and R_MAX_Y_POS.
            get { return Widget.IsTouchpad; }
        }

        #endregion MaxXPosition

        #region MaxYPosition

        [Category("\t\tWidget General Parameters")]
        [DisplayName("Maximum Y-Axis position")]
        [XmlElement("MaxYPosition")]
        [CyDefaultValue(100)]
        [CyPropertyId(CyEPropertyId.MaxYPosition)]
        public int MaxYPosition { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasMaxYPosition
        {
            get { return Widget.IsTouchpad; }
        }

        #endregion MaxYPosition

        #region PositionFilter

        [Category("\t\tWidget General Parameters")]
        [DisplayName("Position filter")]
        [XmlElement("PositionFilter")]
        [CyDefaultValue(CyEPositionFilter.None)]
        [TypeConverter(typeof(CyEnumConverter))]
        [CyPropertyId(CyEPropertyId.PositionFilter)]
        public CyEPositionFilter PositionFilter { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasPositionFilter
        {
            // Only centroid-producing widgets get a position filter.
            get { return Widget.IsCentroid; }
        }

        #endregion PositionFilter

        #region Multiphase Tx

        [Browsable(false)]
        [XmlIgnore]
        public bool HasMultiphaseTx
        {
            // Requires both a CSX touchpad and support for the multiphase Tx feature from the
            // inherited parameters; the row-count rule is applied separately in FilterProperties
            // and GetPropertyError.
            get { return Widget.IsCsxTouchpad && m_parameters.IsFeatureSupported(CyEFeature.MultiphaseTx); }
        }

        [Category("\t\tWidget General Parameters")]
        [DisplayName("Multiphase Tx")]
        [XmlElement("MultiphaseTx")]
        [CyDefaultValue(false)]
        [CyPropertyId(CyEPropertyId.MultiphaseTx)]
        public bool MultiphaseTx { get; set; }

        #endregion Multiphase Tx

        #region SenseClockFreq

        /// <summary>
        /// The -1 default is negative on purpose: FilterProperties shows any negative value as N/A
        /// and read-only until a real frequency is set.
        /// </summary>
        [Category("\tWidget Hardware Parameters")]
        [DisplayName("Sense clock frequency (kHz)")]
        [XmlElement("SenseClockFreq")]
        [CyDefaultValue(-1d)]
        [CyPropertyId(CyEPropertyId.SenseClockFreq)]
        [TypeConverter(typeof(CyListConverter<double>))]
        public double SenseClockFreq { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasSenseClockFreq
        {
            get { return Widget.IsCsd; }
        }

        /// <summary>
        /// Not serialized; FilterProperties shows it read-only, and only outside the tuner when it
        /// is positive and HasActualSenseClockFreq holds.
        /// </summary>
        [Category("\tWidget Hardware Parameters")]
        [DisplayName("Actual sense clock frequency (kHz)")]
        [XmlIgnore]
        [CyDefaultValue(-1d)]
        [CyPropertyId(CyEPropertyId.ActualSenseClockFreq)]
        public double ActualSenseClockFreq { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasActualSenseClockFreq
        {
            // The per-widget actual frequency is meaningful only when the widget uses its own
            // clock, so a common CSD sense clock or SmartSense hides it.
            get { return HasSenseClockFreq && !m_settings.CsdCommonSenseClockEnable && !m_settings.IsSmartSenseEnabled; }
        }

        #endregion SenseClockFreq

        #region RowSenseClockFreq

        [Category("\tWidget Hardware Parameters")]
        [DisplayName("Row sense clock frequency (kHz)")]
        [XmlElement("RowSenseClockFreq")]
        [CyDefaultValue(-1d)]
        [CyPropertyId(CyEPropertyId.RowSenseClockFreq)]
        [TypeConverter(typeof(CyListConverter<double>))]
        public double RowSenseClockFreq { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasRowSenseClockFreq
        {
            // Only 2D CSD widgets have a separate row clock; for them SenseClockFreq is relabelled
            // as the column clock in FilterProperties.
            get { return Widget.IsCsd && Widget.Is2D; }
        }

        [Category("\tWidget Hardware Parameters")]
        [DisplayName("Actual row sense clock frequency (kHz)")]
        [XmlIgnore]
        [CyDefaultValue(-1d)]
        [CyPropertyId(CyEPropertyId.ActualRowSenseClockFreq)]
        public double ActualRowSenseClockFreq { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasActualRowSenseClockFreq
        {
            // Same rule as the column clock: hidden when a common sense clock or SmartSense
            // supplies the frequency.
            get { return HasRowSenseClockFreq && !m_settings.CsdCommonSenseClockEnable && !m_settings.IsSmartSenseEnabled; }
        }

        #endregion RowSenseClockFreq

        #region TxClockFreq

        /// <summary>
        /// Defaults to 300 kHz rather than -1, so a new CSX widget starts with a usable Tx
        /// frequency.
        /// </summary>
        [Category("\tWidget Hardware Parameters")]
        [DisplayName("Tx clock frequency (kHz)")]
        [XmlElement("TxClockFreq")]
        [CyDefaultValue(300d)]
        [CyPropertyId(CyEPropertyId.TxClockFreq)]
        [TypeConverter(typeof(CyListConverter<double>))]
        public double TxClockFreq { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasTxClockFreq
        {
            get { return Widget.IsCsx; }
        }

        [Category("\tWidget Hardware Parameters")]
        [DisplayName("Actual Tx clock frequency (kHz)")]
        [XmlIgnore]
        [CyDefaultValue(300d)]
        [CyPropertyId(CyEPropertyId.ActualTxClockFreq)]
        public double ActualTxClockFreq { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasActualTxClockFreq
        {
            // Hidden when a common CSX Tx clock is used, because then the global CsxTxClockFreq is
            // shown in place of TxClockFreq instead.
            get { return HasTxClockFreq && !m_settings.CsxCommonTxClockEnable; }
        }

        #endregion TxClockFreq

        #region ScanResolution

        /// <summary>
        /// The enum's integer value is used directly as a bit count by
        /// GetMaxAllowedSenseClockDivider when checking the clock dividers against it.
        /// </summary>
        [Category("\tWidget Hardware Parameters")]
        [DisplayName("Scan resolution")]
        [XmlElement("ScanResolution")]
        [CyDefaultValue(CyEScanResolution._12)]
        [CyPropertyId(CyEPropertyId.ScanResolution)]
        [TypeConverter(typeof(CyEnumConverter))]
        public CyEScanResolution ScanResolution { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasScanResolution
        {
            get { return Widget.IsCsd; }
        }

        #endregion ScanResolution

        #region NumConversions

        /// <summary>
        /// The effective upper bound comes from GetNumConversionsRange, which can lower
        /// R_NUM_CONVERSIONS based on the actual clocks.
        /// </summary>
        [Category("\tWidget Hardware Parameters")]
        [DisplayName("Number of sub-conversions")]
        [XmlElement("NumConversions")]
        [CyDefaultValue(100)]
        [CyPropertyId(CyEPropertyId.NumConversions)]
        public int NumConversions { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasNumConversions
        {
            get { return Widget.IsCsx; }
        }

        #endregion NumConversions

        #region IdacMod

        /// <summary>
        /// No CyDefaultValue attribute here; FilterProperties supplies C_IDAC_DEF as the default
        /// instead.
        /// </summary>
        [Category("\tWidget Hardware Parameters")]
        [DisplayName("Modulator IDAC")]
        [XmlElement("IdacMod")]
        [CyPropertyId(CyEPropertyId.IdacMod)]
        public CyIdac IdacMod
        {
            get { return m_idacMod; }
            set { m_idacMod.SetValue(value); }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasIdacMod
        {
            get { return Widget.IsCsd; }
        }

        #endregion IdacMod

        #region RowIdacMod

        [Category("\tWidget Hardware Parameters")]
        [DisplayName("Row modulator IDAC")]
        [XmlElement("RowIdacMod")]
        [CyPropertyId(CyEPropertyId.RowIdacMod)]
        public CyIdac RowIdacMod
        {
            get { return m_rowIdacMod; }
            set { m_rowIdacMod.SetValue(value); }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasRowIdacMod
        {
            // Only 2D CSD widgets have a row modulator IDAC, matching the row sense clock rule.
            get { return Widget.IsCsd && Widget.Is2D; }
        }

        #endregion RowIdacMod

        #endregion Widget General Parameters

        #region Widget Threshold Parameters

        #region FingerThreshold

        /// <summary>
        /// Its valid range depends on the global ActualThresholdSize, and FilterProperties relabels
        /// it "Proximity threshold" for proximity widgets.
        /// </summary>
        [Category("Widget Threshold Parameters")]
        [DisplayName("Finger threshold")]
        [XmlElement("FingerThreshold")]
        [CyDefaultValue(100)]
        [CyPropertyId(CyEPropertyId.FingerThreshold)]
        public int FingerThreshold { get; set; }

        #endregion FingerThreshold

        #region ProxTouchThreshold

        [Category("Widget Threshold Parameters")]
        [DisplayName("Touch threshold")]
        [XmlElement("ProxTouchThreshold")]
        [CyDefaultValue(200)]
        [CyPropertyId(CyEPropertyId.ProxTouchThreshold)]
        public int ProxTouchThreshold { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasProxTouchThreshold
        {
            // The touch threshold exists only for proximity widgets; the other thresholds apply to
            // all widget kinds.
            get { return Widget.IsProximity; }
        }

        #endregion ProxTouchThreshold

        #region NoiseThreshold

        [Category("Widget Threshold Parameters")]
        [DisplayName("Noise threshold")]
        [XmlElement("NoiseThreshold")]
        [CyDefaultValue(40)]
        [CyPropertyId(CyEPropertyId.NoiseThreshold)]
        public int NoiseThreshold { get; set; }

        #endregion NoiseThreshold

        #region NegNoiseThreshold

        [Category("Widget Threshold Parameters")]
        [DisplayName("Negative noise threshold")]
        [XmlElement("NegNoiseThreshold")]
        [CyDefaultValue(40)]
        [CyPropertyId(CyEPropertyId.NegNoiseThreshold)]
        public int NegNoiseThreshold { get; set; }

        #endregion NegNoiseThreshold

        #region LowBaselineReset

        [Category("Widget Threshold Parameters")]
        [DisplayName("Low baseline reset")]
        [XmlElement("LowBaselineReset")]
        [CyDefaultValue(30)]
        [CyPropertyId(CyEPropertyId.LowBaselineReset)]
        public int LowBaselineReset { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasLowBaselineReset
        {
            // LowBaselineReset and BaselineReset are mutually exclusive: each is shown only for
            // its own auto-reset method, and RegLowBaselineReset reads and writes whichever one is
            // active.
            get { return m_settings.SensorAutoResetMethod == CyESensorAutoResetMethod.BaselineBased; }
        }

        #endregion LowBaselineReset

        #region BaselineReset

        [Category("Widget Threshold Parameters")]
        [DisplayName("Baseline reset")]
        [XmlElement("BaselineReset")]
        [CyDefaultValue(1000)]
        [CyPropertyId(CyEPropertyId.BaselineReset)]
        public int BaselineReset { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasBaselineReset
        {
            get { return m_settings.SensorAutoResetMethod == CyESensorAutoResetMethod.SampleBased; }
        }

        #endregion BaselineReset

        #region BaselineUpdateThreshold

        [Category("Widget Threshold Parameters")]
        [DisplayName("Baseline update threshold")]
        [XmlElement("BaselineUpdateThreshold")]
        [CyDefaultValue(100)]
        [CyPropertyId(CyEPropertyId.BaselineUpdateThreshold)]
        public int BaselineUpdateThreshold { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasBaselineUpdateThreshold
        {
            // Only the bucket baseline type uses an update threshold.
            get { return m_settings.BaselineType == CyEBaselineType.Bucket; }
        }

        #endregion BaselineUpdateThreshold

        #region Hysteresis

        [Category("Widget Threshold Parameters")]
        [DisplayName("Hysteresis")]
        [XmlElement("Hysteresis")]
        [CyDefaultValue(10)]
        [CyPropertyId(CyEPropertyId.Hysteresis)]
        public int Hysteresis { get; set; }

        #endregion Hysteresis

        #region ON/OFF debounce

        [Category("Widget Threshold Parameters")]
        [DisplayName("ON debounce")]
        [XmlElement("OnDebounce")]
        [CyDefaultValue(3)]
        [CyPropertyId(CyEPropertyId.OnDebounce)]
        public int OnDebounce { get; set; }

        [Category("Widget Threshold Parameters")]
        [DisplayName("OFF debounce")]
        [XmlElement("OffDebounce")]
        [CyDefaultValue(3)]
        [CyPropertyId(CyEPropertyId.OffDebounce)]
        public int OffDebounce { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasOffDebounce
        {
            // Needs the global OFF debounce switch, and then applies to CSX touchpads or to any
            // widget that is not a centroid widget, so CSD sliders and touchpads never show it.
            get { return m_settings.OffDebounceEnable && (Widget.IsCsxTouchpad || !Widget.IsCentroid); }
        }

        #endregion ON/OFF debounce

        #region Velocity Threshold

        /// <summary>
        /// Stored as UInt32 with a matching UInt32 default attribute; it is shown only for CSX
        /// touchpads.
        /// </summary>
        [Category("Widget Threshold Parameters")]
        [DisplayName("Velocity")]
        [XmlElement("Velocity")]
        [CyDefaultValue((UInt32)2500)]
        [CyPropertyId(CyEPropertyId.Velocity)]
        public UInt32 Velocity { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasVelocity
        {
            get { return Widget.IsCsxTouchpad; }
        }

        #endregion Velocity Threshold

        #endregion Widget Threshold Parameters

        #region Props

        /// <summary>
        /// Runtime position values are neither serialized nor shown; the array length is fixed by
        /// the constructor.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public int[] Position { get; set; }

        /// <summary>
        /// Row and column use byte.MaxValue as their default while X and Y use ushort.MaxValue.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [CyDefaultValue(ushort.MaxValue)]
        public int PosX { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        [CyDefaultValue(ushort.MaxValue)]
        public int PosY { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        [CyDefaultValue(byte.MaxValue)]
        public int PosRow { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        [CyDefaultValue(byte.MaxValue)]
        public int PosColumn { get; set; }

        #endregion Props

        #region Utility

        /// <summary>
        /// Maps a single value onto the reset field of the active auto-reset method; for example
        /// with SampleBased, setting 500 writes BaselineReset. For any other method the getter
        /// returns 0 and the setter discards the value.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public int RegLowBaselineReset
        {
            get
            {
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
                }
            }
        }

        /// <summary>
        /// Reads Widget.Name, so it needs a bound widget.
        /// </summary>
        public override string ObjectName { get { return Widget.Name; } }

        #endregion Utility

        #region Properties filtering

        /// <summary>
        /// Rebuilds the descriptor set for the grid. For each descriptor it looks up the property
        /// id, uses continue to drop properties whose predicate fails, and otherwise works out
        /// read-only state, a replacement display value, a default and a display name, then wraps
        /// the descriptor through ApplyAttributes. Ids without a case pass through with every
        /// option left at its initial value.
        /// </summary>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            // Without a widget no Has... predicate can be evaluated, so the input is returned
            // unfiltered.
            if (Widget == null)
            {
                return input;
            }

            PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor item in input)
            {
                // These are reset for every descriptor so that settings from one case never leak
                // into the next; forceApply marks a replacement value that must survive tuner
                // mode.
                bool readOnly = false;
                object customValue = null;
                bool forceApply = false;
                object defaultValue = null;
                string displayNameOverride = null;
                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(item);
                switch (propId)
                {
                    case CyEPropertyId.FingerCap:
                        // Finger capacitance is a tuner-only property and is editable only while
                        // the tuner reads in sync mode.
                        if (!m_parameters.IsTuner || !HasFingerCap)
                        {
                            continue;
                        }
                        readOnly = !m_parameters.SyncRead;
                        break;

                    case CyEPropertyId.Diplexing:
                        if (!HasDiplexing)
                        {
                            continue;
                        }
                        // Structural widget settings such as this one become read-only whenever
                        // running in the tuner.
                        readOnly = m_parameters.IsTuner;
                        break;

                    case CyEPropertyId.MaxPosition:
                        if (!HasMaxPosition)
                        {
                            continue;
                        }
                        readOnly = m_parameters.IsTuner;
                        break;

                    case CyEPropertyId.MaxXPosition:
                        if (!HasMaxXPosition)
                        {
                            continue;
                        }
                        readOnly = m_parameters.IsTuner;
                        break;

                    case CyEPropertyId.MaxYPosition:
                        if (!HasMaxYPosition)
                        {
                            continue;
                        }
                        readOnly = m_parameters.IsTuner;
                        break;

                    case CyEPropertyId.PositionFilter:
                        if (!HasPositionFilter)
                        {
                            continue;
                        }
                        readOnly = m_parameters.IsTuner;
                        break;

                    case CyEPropertyId.MultiphaseTx:
                        if (!HasMultiphaseTx)
                        {
                            continue;
                        }
                        // With fewer than 4 rows the property is locked only while it is off, so
                        // it cannot be turned on; if it is already on it stays editable so it can
                        // be turned off, and GetPropertyError reports that state.
                        if (m_parameters.IsTuner || (Widget.RowCount < 4 && !MultiphaseTx))
                        {
                            readOnly = true;
                        }
                        break;

                    case CyEPropertyId.SenseClockFreq:
                        if (!HasSenseClockFreq)
                        {
                            continue;
                        }
                        // The branch order sets the priority: SmartSense wins over a common sense
                        // clock, which wins over an unset (negative) value, and only the last
                        // branch looks at tuner sync.
                        if (m_settings.IsSmartSenseEnabled)
                        {
                            readOnly = true;
                            customValue = ResourceGen.SetBySmartSense;
                        }
                        else if (m_settings.CsdCommonSenseClockEnable)
                        {
                            readOnly = true;
                            // Shows the actual common CSD clock when positive, otherwise N/A;
                            // forceApply keeps this value visible even in the tuner.
                            customValue = m_parameters.ClockQuery.ActualCsdSenseClockFreq > 0 ? m_parameters.ClockQuery.ActualCsdSenseClockFreq
                                                                                              : (object)ResourceGen.NA;
                            forceApply = true;
                        }
                        else if (SenseClockFreq < 0)
                        {
                            readOnly = true;
                            customValue = ResourceGen.NA;
                            forceApply = true;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            readOnly = !m_parameters.SyncRead;
                        }
                        // The default comes from the clock query, and for 2D widgets the label
                        // names the column clock since the row clock has its own property.
                        defaultValue = m_parameters.ClockQuery.DefaultSenseClockFreq;
                        displayNameOverride = Widget.Is2D ? "Column sense clock frequency (kHz)" : "Sense clock frequency (kHz)";
                        break;

                    case CyEPropertyId.ActualSenseClockFreq:
                        // Shown only outside the tuner, when the widget has its own clock and the
                        // actual value is positive; the requested SenseClockFreq is passed as its
                        // default.
                        if (m_parameters.IsTuner || !HasActualSenseClockFreq || ActualSenseClockFreq <= 0)
                        {
                            continue;
                        }
                        readOnly = true;
                        defaultValue = SenseClockFreq;
                        break;

                    case CyEPropertyId.RowSenseClockFreq:
                        if (!HasRowSenseClockFreq)
                        {
                            continue;
                        }
                        // Same priority chain as the column clock, but with no relabelling.
                        if (m_settings.IsSmartSenseEnabled)
                        {
                            readOnly = true;
                            customValue = ResourceGen.SetBySmartSense;
                        }
                        else if (m_settings.CsdCommonSenseClockEnable)
                        {
                            readOnly = true;
                            customValue = m_parameters.ClockQuery.ActualCsdSenseClockFreq > 0 ? m_parameters.ClockQuery.ActualCsdSenseClockFreq
                                                                                              : (object)ResourceGen.NA;
                            forceApply = true;
                        }
                        else if (RowSenseClockFreq < 0)
                        {
                            readOnly = true;
                            customValue = ResourceGen.NA;
                            forceApply = true;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            readOnly = !m_parameters.SyncRead;
                        }
                        defaultValue = m_parameters.ClockQuery.DefaultSenseClockFreq;
                        break;

                    case CyEPropertyId.ActualRowSenseClockFreq:
                        if (m_parameters.IsTuner || !HasActualRowSenseClockFreq || ActualRowSenseClockFreq <= 0)
                        {
                            continue;
                        }
                        readOnly = true;
                        // The requested RowSenseClockFreq is passed as the default, mirroring the
                        // column case.
                        defaultValue = RowSenseClockFreq;
                        break;

                    case CyEPropertyId.TxClockFreq:
                        if (!HasTxClockFreq)
                        {
                            continue;
                        }
                        // With a common Tx clock the global frequency is shown, or N/A when it is
                        // not positive, and the property is locked.
                        if (m_settings.CsxCommonTxClockEnable)
                        {
                            readOnly = true;
                            customValue = m_settings.CsxTxClockFreq > 0 ? m_settings.CsxTxClockFreq : (object)ResourceGen.NA;
                            forceApply = true;
                        }
                        else if (TxClockFreq < 0)
                        {
                            readOnly = true;
                            customValue = ResourceGen.NA;
                            forceApply = true;
                        }
                        else if (m_settings.MultiFreqScanEnable)
                        {
                            // In multi-frequency scan mode it is locked in the tuner, and it is
                            // also locked whenever ActualTxClockFreq is within 1e-5 of the
                            // frequency the clock query expects for multi-scan.
                            readOnly = m_parameters.IsTuner;
                            double expected = m_parameters.ClockQuery.GetActualMultiScanCsxTxClockFreq();
                            if (Math.Abs(ActualTxClockFreq - expected) < 0.00001)
                            {
                                readOnly = true;
                            }
                        }
                        else if (m_parameters.IsTuner)
                        {
                            readOnly = !m_parameters.SyncRead;
                        }
                        break;

                    case CyEPropertyId.ActualTxClockFreq:
                        if (m_parameters.IsTuner || !HasActualTxClockFreq || ActualTxClockFreq <= 0)
                        {
                            continue;
                        }
                        readOnly = true;
                        defaultValue = TxClockFreq;
                        break;

                    // SmartSense sets the scan resolution; otherwise it is editable unless the
                    // tuner is not in sync read.
                    case CyEPropertyId.ScanResolution:
                        if (!HasScanResolution)
                        {
                            continue;
                        }
                        if (m_settings.IsSmartSenseEnabled)
                        {
                            readOnly = true;
                            customValue = ResourceGen.SetBySmartSense;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            readOnly = !m_parameters.SyncRead;
                        }
                        break;

                    case CyEPropertyId.NumConversions:
                        if (!HasNumConversions)
                        {
                            continue;
                        }
                        if (m_parameters.IsTuner)
                        {
                            readOnly = !m_parameters.SyncRead;
                        }
                        break;

                    case CyEPropertyId.IdacMod:
                    case CyEPropertyId.RowIdacMod:
                        // One case serves both IDACs, with each hidden by its own predicate.
                        if ((propId == CyEPropertyId.IdacMod && !HasIdacMod) || (propId == CyEPropertyId.RowIdacMod && !HasRowIdacMod))
                        {
                            continue;
                        }
                        // SmartSense takes priority over IDAC auto-calibration; both lock the
                        // value and show a label in its place.
                        if (m_settings.IsSmartSenseEnabled)
                        {
                            readOnly = true;
                            customValue = ResourceGen.SetBySmartSense;
                        }
                        else if (m_settings.CsdIdacAutoCalibrateEnable)
                        {
                            readOnly = true;
                            customValue = ResourceGen.IdacAutoCalibrated;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            readOnly = !m_parameters.SyncRead;
                        }
                        defaultValue = CyConst.C_IDAC_DEF;
                        // Only the column or single modulator IDAC is relabelled; null leaves
                        // RowIdacMod's DisplayName unchanged.
                        displayNameOverride = (propId == CyEPropertyId.IdacMod) ? (Widget.Is2D ? "Column modulator IDAC" : "Modulator IDAC") : null;
                        break;

                    case CyEPropertyId.FingerThreshold:
                    case CyEPropertyId.ProxTouchThreshold:
                    case CyEPropertyId.NoiseThreshold:
                    case CyEPropertyId.NegNoiseThreshold:
                        if (propId == CyEPropertyId.ProxTouchThreshold && !HasProxTouchThreshold)
                        {
                            continue;
                        }
                        // Thresholds are locked only by SmartSense auto on CSD widgets; unlike the
                        // hardware settings they are not tied to tuner sync.
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            readOnly = true;
                            customValue = ResourceGen.SetBySmartSense;
                        }
                        if (propId == CyEPropertyId.FingerThreshold)
                        {
                            displayNameOverride = Widget.IsProximity ? "Proximity threshold" : "Finger threshold";
                        }
                        break;

                    case CyEPropertyId.LowBaselineReset:
                    case CyEPropertyId.BaselineReset:
                    case CyEPropertyId.Hysteresis:
                    case CyEPropertyId.OnDebounce:
                    case CyEPropertyId.OffDebounce:
                        if ((propId == CyEPropertyId.LowBaselineReset && !HasLowBaselineReset)
                            || (propId == CyEPropertyId.BaselineReset && !HasBaselineReset)
                            || (propId == CyEPropertyId.OffDebounce && !HasOffDebounce))
                        {
                            continue;
                        }
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            readOnly = true;
                            customValue = ResourceGen.SetBySmartSense;
                        }
                        else if (m_parameters.IsTuner && (propId == CyEPropertyId.OnDebounce || propId == CyEPropertyId.OffDebounce))
                        {
                            readOnly = !m_parameters.SyncRead;
                        }
                        if (propId == CyEPropertyId.Hysteresis && Widget.IsProximity)
                        {
                            // Proximity widgets get a default hysteresis of 15 instead of the
                            // attribute's 10.
                            defaultValue = 15;
                        }
                        break;

                    case CyEPropertyId.BaselineUpdateThreshold:
                        if (!HasBaselineUpdateThreshold)
                        {
                            continue;
                        }
                        break;

                    case CyEPropertyId.Velocity:
                        if (!HasVelocity)
                        {
                            continue;
                        }
                        break;
                }
                // In the tuner, replacement labels such as SetBySmartSense are dropped unless
                // forceApply was set, as it is for common clocks and unset N/A values.
                if (m_parameters.IsTuner && !forceApply)
                {
                    customValue = null;
                }
                PropertyDescriptor descriptor = ApplyAttributes(item, readOnly, customValue, defaultValue, displayNameOverride);

                properties.Add(descriptor);
            }
            return properties;
        }

        /// <summary>
        /// Maps each property id to its validation; ids without a case return CyCustErr.Ok.
        /// </summary>
        protected override CyCustErr GetPropertyError(CyEPropertyId propId)
        {
            CyCustErr error = CyCustErr.Ok;
            switch (propId)
            {
                case CyEPropertyId.FingerCap:
                    error = GetFingerCapError();
                    break;

                case CyEPropertyId.MultiphaseTx:
                    // Mirrors the read-only rule in FilterProperties: an error is raised only when
                    // multiphase Tx is on for a widget with fewer than 4 rows.
                    if (HasMultiphaseTx && Widget.RowCount < 4 && MultiphaseTx)
                    {
                        error = new CyCustErr(ResourceGen.MultiphaseTxLimit);
                    }
                    break;

                case CyEPropertyId.ScanResolution:
                    error = GetScanResolutionError();
                    break;

                case CyEPropertyId.SenseClockFreq:
                    // The column and row clocks are both checked by the same CSD sense clock
                    // validator.
                    error = m_parameters.ClockQuery.CheckValidCsdSenseClockFreq(SenseClockFreq);
                    break;

                case CyEPropertyId.RowSenseClockFreq:
                    error = m_parameters.ClockQuery.CheckValidCsdSenseClockFreq(RowSenseClockFreq);
                    break;

                case CyEPropertyId.TxClockFreq:
                    error = m_parameters.ClockQuery.CheckValidCsxTxClockFreq(TxClockFreq);
                    break;

                case CyEPropertyId.IdacMod:
                    // Both IDACs are checked against the same R_IDAC_MOD range.
                    error = IdacMod.CheckValidValue(CyConst.R_IDAC_MOD);
                    break;

                case CyEPropertyId.RowIdacMod:
                    error = RowIdacMod.CheckValidValue(CyConst.R_IDAC_MOD);
                    break;

                // Noise threshold and hysteresis return warnings, not errors, built with the
                // warning prefix.
                case CyEPropertyId.NoiseThreshold:
                    error = GetNoiseThresholdRangeError();
                    break;

                case CyEPropertyId.Hysteresis:
                    error = GetHysteresisRangeError();
                    break;
            }
            return error;
        }

        /// <summary>
        /// Returns the allowed numeric range per id, or null when the property has no range check.
        /// Threshold and low-baseline ranges depend on global size settings, and the sub-conversion
        /// range is computed from the current clocks.
        /// </summary>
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
                    return GetNumConversionsRange();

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

                default:
                    return null;
            }
        }

        /// <summary>
        /// Lazily yields the properties that take part in a merge. Each one is marked firmware when
        /// SmartSense or IDAC auto-calibration currently owns its value; FirmwareOnly then skips
        /// marked items, RuntimeOnly skips unmarked ones, and any other strategy keeps both.
        /// </summary>
        public override IEnumerable<PropertyDescriptor> GetMergeCandidates(CyEMergeStrategy strategy)
        {
            foreach (PropertyDescriptor item in GetProperties())
            {
                bool firmware = false;
                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(item);
                switch (propId)
                {
                    case CyEPropertyId.SenseClockFreq:
                    case CyEPropertyId.RowSenseClockFreq:
                    case CyEPropertyId.ScanResolution:
                        // Clock and resolution values count as firmware only while SmartSense is
                        // enabled.
                        firmware = m_settings.IsSmartSenseEnabled;
                        break;

                    case CyEPropertyId.TxClockFreq:
                    case CyEPropertyId.NumConversions:
                        break; // Runtime settings

                    case CyEPropertyId.IdacMod:
                    case CyEPropertyId.RowIdacMod:
                        firmware = m_settings.CsdIdacAutoCalibrateEnable || m_settings.IsSmartSenseEnabled;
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
                        // Thresholds count as firmware only when SmartSense auto manages this CSD
                        // widget, matching the locking rule in FilterProperties.
                        firmware = Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled;
                        break;

                    case CyEPropertyId.BaselineUpdateThreshold:
                    case CyEPropertyId.Velocity:
                    case CyEPropertyId.IdacComp:
                    case CyEPropertyId.Idacs:
                        break; // Runtime settings

                    // These ids are skipped for every strategy, before the strategy check is
                    // reached.
                    case CyEPropertyId.UseDedicatedPin:
                    case CyEPropertyId.SelectedPins:
                        continue; // We want to skip properties that are intended to be aggregated and not to be merged
                }
                // Skip properties that should be either firmware-only or runtime-only, depending on merging strategy
                if ((firmware && strategy == CyEMergeStrategy.FirmwareOnly) || (!firmware && strategy == CyEMergeStrategy.RuntimeOnly))
                {
                    continue;
                }
                yield return item;
            }
            // FingerCap is fetched from the type's own unfiltered descriptors because
            // FilterProperties hides it outside the tuner; it is never added for RuntimeOnly.
            if (HasFingerCap && strategy != CyEMergeStrategy.RuntimeOnly) // We might have FingerCap in filtered properties
            {
                PropertyDescriptor fingerCap = TypeDescriptor.GetProperties(typeof(CyWidgetProperties))["FingerCap"];
                if (fingerCap != null)
                {
                    yield return fingerCap;
                }
            }
        }

        #endregion Properties filtering

        #region IDAC

        /// <summary>
        /// Copies the global auto-calibration and multi-frequency scan flags into both IDAC
        /// objects; they hold these flags themselves, so they reflect the settings only as of the
        /// last call.
        /// </summary>
        public void UpdateIdacs()
        {
            bool readOnly = m_settings.CsdIdacAutoCalibrateEnable;
            bool multiFreqScan = m_settings.MultiFreqScanEnable;
            IdacMod.IsReadonly = readOnly;
            RowIdacMod.IsReadonly = readOnly;
            IdacMod.IsMultiFreqScan = multiFreqScan;
            RowIdacMod.IsMultiFreqScan = multiFreqScan;
        }

        /// <summary>
        /// Caps the sub-conversion count so that conversions times the mod/Tx clock ratio fit in 16
        /// bits; for example a 48000 kHz mod clock and a 300 kHz Tx clock give 65535*300/48000 =
        /// 409.6, truncated to 409. A cap below the static maximum replaces it and clamps the
        /// default; if either frequency is not positive, the static range is returned.
        /// </summary>
        public CyRange GetNumConversionsRange()
        {
            CyRange range = CyConst.R_NUM_CONVERSIONS;
            double modClockFreq = m_parameters.ClockQuery.ActualCsxModClockFreq;
            if (modClockFreq > 0)
            {
                // The Tx frequency comes from the common clock when it is enabled, otherwise from
                // this widget's actual Tx frequency.
                double txClockFreq = m_settings.CsxCommonTxClockEnable ? m_parameters.ClockQuery.ActualCsxTxClockFreq : ActualTxClockFreq;
                if (txClockFreq > 0)
                {
                    int maxNumConversion = (int)(ushort.MaxValue * txClockFreq / modClockFreq);
                    if (maxNumConversion < range.Max)
                    {
                        int updatedDefault = Math.Min(range.Default, maxNumConversion);
                        range = new CyRange(updatedDefault, range.Min, maxNumConversion);
                    }
                }
            }
            return range;
        }

        #endregion IDAC

        #region Thresholds => Debounce/Hysteresis

        /// <summary>
        /// Warns when hysteresis plus noise threshold reaches the finger threshold; for example
        /// finger 100 with hysteresis 10 passes at noise 89 (99) but warns at noise 90 (100).
        /// SmartSense auto disables the check.
        /// </summary>
        public CyCustErr GetNoiseThresholdRangeError()
        {
            CyCustErr error = CyCustErr.Ok;
            if (!m_settings.IsSmartSenseAutoEnabled && Hysteresis + NoiseThreshold >= FingerThreshold)
            {
                error = new CyCustErr("{0}: {1}", ResourceGen.WarningPrefix, ResourceGen.NoiseThresholdWarning);
            }
            return error;
        }

        /// <summary>
        /// Warns when hysteresis is at or above half the finger threshold rounded up; finger 100
        /// gives (101)/2 = 50, so 49 passes and 50 warns, and finger 101 gives 51.
        /// </summary>
        public CyCustErr GetHysteresisRangeError()
        {
            CyCustErr error = CyCustErr.Ok;
            if (!m_settings.IsSmartSenseAutoEnabled && Hysteresis >= (FingerThreshold + 1) / 2)
            {
                error = new CyCustErr("{0}: {1}", ResourceGen.WarningPrefix, ResourceGen.HysteresisWarning);
            }
            return error;
        }

        #endregion Thresholds => Debounce/Hysteresis

        #region Smart Sense

        #region Finger capacitance

        /// <summary>
        /// Re-runs the snapping on the current value, for example after the tuning mode changes.
        /// </summary>
        public void UpdateFingerCap()
        {
            UpdateFingerCap(FingerCap);
        }

        /// <summary>
        /// In SmartSenseManual mode, snaps the value to the allowed list; in other modes only the
        /// setter's 0.02 pF grid rounding applies.
        /// </summary>
        public void UpdateFingerCap(double newFingerCap)
        {
            if (m_settings.CsdTuningMode == CyECsdTuningMode.SmartSenseManual)
            {
                double idealFit = -1;
                // Scans in list order and stops at the first value above the target, keeping the
                // closest value seen before it; with a list 0.10, 0.12, 0.14 and target 0.13, 0.14
                // stops the scan and 0.12 is kept.
                foreach (double value in CyConst.C_FINGER_CAP_VALUES(m_settings.CsdTuningMode))
                {
                    // The 1e-5 slack lets a list value that equals the target up to floating error
                    // count as not exceeding it.
                    if (value > newFingerCap + 0.00001)
                    {
                        break;
                    }
                    else if (Math.Abs(value - newFingerCap) < Math.Abs(idealFit - newFingerCap))
                    {
                        idealFit = value;
                    }
                }
                // idealFit stays -1 when even the first list value exceeds the target, and then
                // the target is kept unchanged.
                if (idealFit > 0)
                {
                    newFingerCap = idealFit;
                }
            }
            FingerCap = newFingerCap;
        }

        public CyCustErr GetFingerCapError()
        {
            CyCustErr error = CyCustErr.Ok;
            // Checked only while SmartSense auto uses finger capacitance; values from 0.1 to 1 pF
            // pass, with 1e-5 slack at both ends.
            if (HasFingerCap && m_settings.IsSmartSenseAutoEnabled)
            {
                double minCap = 0.1f;
                double maxCap = 1;
                if (FingerCap < minCap - 0.00001 || FingerCap > maxCap + 0.00001)
                {
                    error = new CyCustErr(string.Format(ResourceGen.FingerCapOutOfRangeFmt, minCap, maxCap));
                }
            }
            return error;
        }

        #endregion Finger capacitance

        #region Scan resolution

        /// <summary>
        /// Returns 2^n - 1 for the enum's integer value n, so a value of 8 gives 255.
        /// </summary>
        private static int GetMaxAllowedSenseClockDivider(CyEScanResolution resolution)
        {
            return (int)Math.Pow(2, (int)resolution) - 1;
        }

        /// <summary>
        /// Applies only to CSDv2 and CSD widgets: it takes the larger of the column and row clock
        /// dividers the clock query requires and reports an error when it exceeds what the chosen
        /// resolution allows.
        /// </summary>
        public CyCustErr GetScanResolutionError()
        {
            CyCustErr error = CyCustErr.Ok;
            if (m_parameters.ToolQuery.IsCsdV2 && HasScanResolution)
            {
                int maxRequiredSenseClockDivider = 0;
                if (HasSenseClockFreq)
                {
                    int senseClockDivider = m_parameters.ClockQuery.GetWidgetClockDivider(Widget);
                    maxRequiredSenseClockDivider = Math.Max(maxRequiredSenseClockDivider, senseClockDivider);
                }
                if (HasRowSenseClockFreq)
                {
                    int rowSenseClockDivider = m_parameters.ClockQuery.GetWidgetRowClockDivider(Widget);
                    maxRequiredSenseClockDivider = Math.Max(maxRequiredSenseClockDivider, rowSenseClockDivider);
                }
                int maxAllowSenseClockDivider = GetMaxAllowedSenseClockDivider(ScanResolution);
                if (maxRequiredSenseClockDivider > maxAllowSenseClockDivider)
                {
                    error = new CyCustErr(ResourceGen.ScanResolutionErr);
                }
            }
            return error;
        }

        #endregion Scan resolution

        #region TX clock frequency

        /// <summary>
        /// In multi-frequency scan mode, overwrites TxClockFreq with the clock query's multi-scan
        /// value; otherwise it does nothing.
        /// </summary>
        public void FixupTxClockFreq()
        {
            if (m_settings.MultiFreqScanEnable)
            {
                TxClockFreq = m_parameters.ClockQuery.GetMultiScanCsxTxClockFreq();
            }
        }

        #endregion TX clock frequency

        #endregion Smart Sense

        #region ICyListProvider<double>

        /// <summary>
        /// Supplies drop-down values for the list-converted properties: clock suggestions from the
        /// clock query, or the finger capacitance list for the current tuning mode; other ids get
        /// null.
        /// </summary>
        List<double> ICyListProvider<double>.GetValueList(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.SenseClockFreq:
                case CyEPropertyId.RowSenseClockFreq:
                    return m_parameters.ClockQuery.SuggestedSenseClockFreqs;

                case CyEPropertyId.TxClockFreq:
                    return m_parameters.ClockQuery.SuggestedTxClockFreqs;

                case CyEPropertyId.FingerCap:
                    return CyConst.C_FINGER_CAP_VALUES(m_settings.CsdTuningMode);
            }
            return null;
        }

        /// <summary>
        /// Clock frequencies always accept typed values; FingerCap accepts them only under
        /// SmartSense auto, and every other id returns false.
        /// </summary>
        public bool AllowsCustomValues(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.SenseClockFreq:
                case CyEPropertyId.RowSenseClockFreq:
                case CyEPropertyId.TxClockFreq:
                    return true;

                case CyEPropertyId.FingerCap:
                    return m_settings.IsSmartSenseAutoEnabled;
            }
            return false;
        }

        #endregion ICyListProvider<double>
    }
}
