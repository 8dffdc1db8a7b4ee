/*
 * Holds one sensing widget's settings and presents them through a property grid and XML. Each
 * setting is an auto property paired with a Has… predicate. The predicate is computed from the
 * widget's kind (CSD, CSX or ISX, slider, touchpad, proximity and so on) and from the inherited
 * m_settings and m_parameters objects. FilterProperties walks the base descriptors, drops those
 * whose predicate fails and adjusts the rest for tuner mode, SmartSense and IDAC auto-calibration.
 * GetPropertyError and GetPropertyRange feed validation, and gesture descriptors are appended in
 * GetProperties and routed back through GetOwner. Widget must be assigned before most members run,
 * since nearly every predicate reads it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using System.Globalization;

namespace CapSense
{
    /// <summary>
    /// Implements ICyListProvider&lt;double&gt; so that properties edited with
    /// CyListConverter&lt;double&gt; get a suggested value list from GetValueList. These are finger
    /// capacitance and the clock frequencies. AllowsCustomValues tells the converter whether typed
    /// values are accepted. Nearly every member dereferences Widget. An instance whose Widget is
    /// still null passes through FilterProperties unchanged, but any Has… predicate read on it
    /// throws a NullReferenceException.
    /// </summary>
    public class CyWidgetProperties : CyProperties, ICyListProvider<double>
    {
        /// <summary>
        /// The first two constants use the F suffix, so they are float literals widened to double
        /// and carry float precision rather than the exact decimals. GetFingerCapError compares
        /// against them with a 1E-5 margin. UpdateFingerCapWithinRange clamps to them through the
        /// FingerCap setter, which snaps them back to 0.1 and 1.
        /// </summary>
        private const double DEFAULT_FINGER_CAP = 0.16F;
        private const double FINGER_CAP_MIN = 0.1F;
        private const double FINGER_CAP_MAX = 1D;

        /// <summary>
        /// Both IDAC objects are created once and never replaced, because the fields are readonly.
        /// The IdacMod and RowIdacMod setters hand incoming objects to SetValue, so a reference
        /// obtained from either getter keeps pointing at this widget's IDAC. UpdateIdacs later
        /// toggles their IsReadonly and IsMultiFreqScan flags.
        /// </summary>
        private readonly CyIdac m_idacMod = new CyIdac("Modulator IDAC");
        private readonly CyIdac m_rowIdacMod = new CyIdac("Row modulator IDAC");
        /// <summary>
        /// The initializer assigns the default directly, so the starting value does not go through
        /// the setter's 0.02 pF snapping.
        /// </summary>
        private double m_fingerCap = DEFAULT_FINGER_CAP; // Default input used to configure csd widget.

        /// <summary>
        /// Sizes Position to R_NUM_CENTROIDS.Max entries and fills them. Widget is left null here.
        /// The public constructor chains to this one before attaching its widget, so every instance
        /// starts with the same runtime position buffer.
        /// </summary>
        private CyWidgetProperties()
        {
            // init customizer's data fields
            Position = new int[CyConst.R_NUM_CENTROIDS.Max];
            for (int i = 0; i < Position.Length; i++)
            {
                // 65535 is the largest ushort value and equals the CyDefaultValue declared on PosX
                // and PosY, so every centroid slot starts out equal to those defaults.
                Position[i] = 65535;
            }
        }

        /// <summary>
        /// Chains to the private constructor first so that Position exists before Widget is set.
        /// The widget passed in becomes the source of every Has… predicate, and nothing here checks
        /// it for null.
        /// </summary>
        public CyWidgetProperties(CyWidget widget)
            : this()
        {
            Widget = widget;
        }

        #region Customizer Data Members

        /// <summary>
        /// Not serialized and hidden from the grid. The owning widget supplies the sensing mode,
        /// shape flags, row count, sensors and gestures that the rest of the class queries.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public CyWidget Widget { get; set; }

        /// <summary>
        /// Indicates whether the widget has any gestures enabled.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool HasGestures
        {
            // Both the global gesture switch in m_settings and the widget's own gesture set must
            // be enabled. GetProperties additionally requires tuner mode before it appends any
            // gesture descriptors.
            get { return m_settings.GestureEnable && Widget.Gestures.Enabled; }
        }

        #endregion

        #region GeneralParameters

        /// <summary>
        /// Edited through a list converter: GetValueList supplies C_FINGER_CAP_VALUES for the
        /// current CSD tuning mode. AllowsCustomValues accepts typed entries only while SmartSense
        /// auto is enabled. FilterProperties keeps this row only in tuner mode with HasFingerCap.
        /// GetDiffItems appends it as a separate diff item.
        /// </summary>
        [XmlElement("FingerCap")]
        [DisplayName("Finger capacitance (pF)")]
        [CyDefaultValue(DEFAULT_FINGER_CAP), CyCategory("Widget General Parameters", 24)]
        [TypeConverter(typeof(CyListConverter<double>)), CyPropertyId(CyEPropertyId.FingerCap)]
        public double FingerCap
        {
            get
            {
                return m_fingerCap;
            }
            // The setter snaps down to a multiple of 0.02 pF, which is 1 / STEPS_PER_PF. Example:
            // 0.17 gives (0.17 + 0.00001) * 50 = 8.5005, floored to 8, then 8 / 50 = 0.16.
            // Likewise 1.1 gives 55.0005, floored to 55, then 1.1. No range check happens here.
            // UpdateFingerCapWithinRange and GetFingerCapError deal with the 0.1 to 1 pF bounds.
            set
            {
                const double STEPS_PER_PF = 50D;
                // Added small value of 1E-5 to correct for rounding errors. E.g. (1.1 - 1)*50 => 5.0000000000000044
                double val = Math.Floor((value + 1E-5) * STEPS_PER_PF);
                // round the result to 2 digits to correct for rounding errors. E.g. 5 * 0.05 => 0.25000000000000006
                m_fingerCap = Math.Round(val / STEPS_PER_PF, 2);
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasFingerCap
        {
            // True only for CSD widgets while SmartSense is enabled. It gates the FingerCap row in
            // FilterProperties, the range check in GetFingerCapError and the extra diff item in
            // GetDiffItems.
            get { return Widget.IsCsd && m_settings.IsSmartSenseEnabled; }
        }

        /// <summary>
        /// Non xml: show both units (pF and fF) - for test @ runtime
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public uint FingerCapFf
        {
            get
            {
                // Converts picofarads to whole femtofarads by truncation, so 0.16 pF reads as 160.
                return (uint)Math.Floor(FingerCap * 1000);
            }
            set
            {
                // Dividing by 1000D turns the integer femtofarad value into fractional picofarads;
                // for example 250 becomes 0.25. The value then goes through UpdateFingerCap, which
                // in SmartSense manual mode snaps it to the allowed list before the FingerCap
                // setter rounds it to 0.02 pF steps. Assigning FingerCap directly skips the list
                // snapping.
                UpdateFingerCap(value / 1000D);
            }
        }

        /// <summary>
        /// Kept only for linear sliders through HasDiplexing. FilterProperties passes set = IsTuner
        /// for it, and GetDiffItems ignores it.
        /// </summary>
        [XmlElement("Diplexing")]
        [DisplayName("Diplexing")]
        [CyDefaultValue(false), CyCategory("Widget General Parameters", 24)]
        [CyPropertyId(CyEPropertyId.Diplexing)]
        public bool Diplexing
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasDiplexing
        {
            get { return Widget.IsLinearSlider; }
        }

        /// <summary>
        /// The range comes from CyConst.R_MAX_POS in GetPropertyRange. The row is kept only for
        /// sliders, while touchpads get MaxXPosition and MaxYPosition instead. GetDiffItems skips
        /// all three.
        /// </summary>
        [XmlElement("MaxPosition")]
        [DisplayName("Maximum position")]
        [CyDefaultValue(100), CyCategory("Widget General Parameters", 24)]
        [CyPropertyId(CyEPropertyId.MaxPosition)]
        public int MaxPosition
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasMaxPosition
        {
            get { return Widget.IsSlider; }
        }

        /// <summary>
        /// The range is R_MAX_X_POS, and the row is kept only for touchpads. MaxYPosition below
        /// follows the same rules with R_MAX_Y_POS.
        /// </summary>
        [XmlElement("MaxXPosition")]
        [DisplayName("Maximum X-Axis position")]
        [CyDefaultValue(100), CyCategory("Widget General Parameters", 24)]
        [CyPropertyId(CyEPropertyId.MaxXPosition)]
        public int MaxXPosition
        {
            get;
            set;
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool HasMaxXPosition
        {
            get { return Widget.IsTouchpad; }
        }

        [XmlElement("MaxYPosition")]
        [DisplayName("Maximum Y-Axis position")]
        [CyDefaultValue(100), CyCategory("Widget General Parameters", 24)]
        [CyPropertyId(CyEPropertyId.MaxYPosition)]
        public int MaxYPosition
        {
            get;
            set;
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool HasMaxYPosition
        {
            get { return Widget.IsTouchpad; }
        }

        /// <summary>
        /// Carries Browsable(false), unlike its neighbours. FilterProperties still has a case for
        /// it that keeps it only for centroid widgets and passes set = IsTuner whenever its
        /// descriptor is among the input.
        /// </summary>
        [XmlElement("PositionFilter")]
        [Browsable(false)]
        [DisplayName("Position filter")]
        [CyDefaultValue(CyEPositionFilter.None), CyCategory("Widget General Parameters", 24)]
        [TypeConverter(typeof(CyEnumConverter)), CyPropertyId(CyEPropertyId.PositionFilter)]
        public CyEPositionFilter PositionFilter
        {
             get;
             set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasPositionFilter
        {
            get { return Widget.IsCentroid; }
        }

        /// <summary>
        /// Outside the tuner, FilterProperties raises set only when the widget has fewer than four
        /// rows and the option is off. GetPropertyError reports MultiphaseTxLimit when the option
        /// is on with fewer than four rows. In tuner mode set is raised regardless of row count.
        /// </summary>
        [XmlElement("MultiphaseTx"), DisplayName("Multiphase Tx")]
        [CyDefaultValue(false), CyCategory("Widget General Parameters", 24)]
        [CyPropertyId(CyEPropertyId.MultiphaseTx)]
        public bool MultiphaseCsxTx // csx touchpad only
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasMultiphaseCsxTx
        {
            // Needs both a CSX touchpad and the MultiphaseTx feature as reported by
            // m_parameters.IsFeatureSupported.
            get { return Widget.IsCsxTouchpad && m_parameters.IsFeatureSupported(CyEFeature.MultiphaseTx); }
        }

        #endregion

        #region Hardware Parameters

        /// <summary>
        /// Only encoder dials keep this row, and its range comes from R_NUM_TARGETS.
        /// </summary>
        [XmlElement("NumberOfTargets")]
        [DisplayName("Number of targets")]
        [CyDefaultValue(4), CyCategory("Widget Hardware Parameters", 23)]
        [CyPropertyId(CyEPropertyId.NumberOfTargets)]
        public int NumberOfTargets
        {
            get;
            set;
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool HasNumberOfTargets
        {
            get { return Widget.IsEncoderDial; }
        }

        /// <summary>
        /// CSD: the sense clock frequency parameter (in kHz)
        /// </summary>
        [XmlElement("SenseClockFreq")]
        [DisplayName("Sense clock frequency (kHz)")]
        [CyDefaultValue(-1D), CyCategory("Widget Hardware Parameters", 23)]
        [TypeConverter(typeof(CyListConverter<double>)), CyPropertyId(CyEPropertyId.SenseClockFreq)]
        public double SenseClockFreq
        {
            get;
            set;
        }

        /// <summary>
        /// SenseClockFreq defaults to -1, and FilterProperties shows any negative value as
        /// Resources.NA. Its validity is checked by ClockQuery.CheckValidCsdSenseClockFreq, and its
        /// suggested list comes from SuggestedSenseClockFreqs. This predicate only requires a CSD
        /// widget.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool HasSenseClockFreq
        {
            get { return Widget.IsCsd; }
        }

        /// <summary>
        /// CSD: the actual sense clock frequency (in kHz) - for read only purposes
        /// </summary>
        [XmlIgnore]
        [DisplayName("Actual sense clock frequency (kHz)")]
        [CyDefaultValue(-1D), CyCategory("Widget Hardware Parameters", 23)]
        [CyPropertyId(CyEPropertyId.ActualSenseClockFreq)]
        public double ActualSenseClockFreq
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasActualSenseClockFreq
        {
            // The actual-frequency row is offered only when the widget runs its own clock, meaning
            // neither the common CSD sense clock nor SmartSense is enabled. FilterProperties also
            // hides it in tuner mode and while the stored actual value is zero or negative.
            get { return HasSenseClockFreq && !m_settings.CsdCommonSenseClockEnable && !m_settings.IsSmartSenseEnabled; }
        }

        // For random modulation algorithms (PRS and PRS_PAIR), this value is a lower limit of average value.
        // For FM modulation algorithm, it's a direct value that the hardware runs with.
        [XmlIgnore]
        [DisplayName("Actual average sense clock frequency (kHz)")]
        [CyDefaultValue(-1D), CyCategory("Widget Hardware Parameters", 23)]
        [CyPropertyId(CyEPropertyId.ActualAvgPrsSenseClockFreq)]
        public double ActualAvgPrsSenseClockFreq
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasActualAvgPrsSenseClockFreq
        {
            // Narrows HasActualSenseClockFreq to the Prs8 and Prs12 clock sources. For these
            // sources FilterProperties relabels the actual value as a maximum and shows this
            // average next to it.
            get { return HasActualSenseClockFreq && (m_settings.CsdSenseClockSource == CyEClockSource.Prs8 || m_settings.CsdSenseClockSource == CyEClockSource.Prs12); }
        }

        /// <summary>
        /// The row counterpart of SenseClockFreq, kept for 2D CSD widgets only. It shares the -1
        /// default, the NA display for negative values, the validity check and the suggested list
        /// with the column clock.
        /// </summary>
        [XmlElement("RowSenseClockFreq")]
        [DisplayName("Row sense clock frequency (kHz)")]
        [CyDefaultValue(-1D), CyCategory("Widget Hardware Parameters", 23)]
        [TypeConverter(typeof(CyListConverter<double>)), CyPropertyId(CyEPropertyId.RowSenseClockFreq)]
        public double RowSenseClockFreq
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasRowSenseClockFreq
        {
            get { return Widget.IsCsd && Widget.Is2D; }
        }

        [XmlIgnore]
        [DisplayName("Actual row sense clock frequency (kHz)")]
        [CyDefaultValue(-1D), CyCategory("Widget Hardware Parameters", 23)]
        [CyPropertyId(CyEPropertyId.ActualRowSenseClockFreq)]
        public double ActualRowSenseClockFreq
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasActualRowSenseClockFreq
        {
            // The same conditions as HasActualSenseClockFreq, applied to the row clock. No PRS
            // average row exists for the row clock.
            get { return HasRowSenseClockFreq && !m_settings.CsdCommonSenseClockEnable && !m_settings.IsSmartSenseEnabled; }
        }

        /// <summary>
        /// Defaults to 300 and is validated by CheckValidCsxTxClockFreq. When multi-frequency scan
        /// is enabled, FixupCsxTxClockFreq overwrites it with the value from ClockQuery.
        /// </summary>
        [XmlElement("TxClockFreq")]
        [DisplayName("Tx clock frequency (kHz)")]
        [CyDefaultValue(300D), CyCategory("Widget Hardware Parameters", 23)]
        [TypeConverter(typeof(CyListConverter<double>)), CyPropertyId(CyEPropertyId.CsxTxClockFreq)]
        public double CsxTxClockFreq
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasCsxTxClockFreq
        {
            get { return Widget.IsCsx; }
        }

        [XmlIgnore]
        [DisplayName("Actual Tx clock frequency (kHz)")]
        [CyDefaultValue(300D), CyCategory("Widget Hardware Parameters", 23)]
        [CyPropertyId(CyEPropertyId.ActualCsxTxClockFreq)]
        public double ActualCsxTxClockFreq
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasActualCsxTxClockFreq
        {
            // Shown only when the widget has its own Tx clock. With the common Tx clock enabled,
            // FilterProperties shows CsxCommonTxClockFreq in the CsxTxClockFreq row instead.
            get { return HasCsxTxClockFreq && !m_settings.CsxCommonTxClockEnable; }
        }

        /// <summary>
        /// Defaults to 1000 and takes its range from R_ISX_LX_CLOCK. FixupIsxTxClockFreq replaces
        /// it when multi-frequency scan is enabled.
        /// </summary>
        [XmlElement("IsxTxClockFreq")]
        [DisplayName("Lx clock frequency (kHz)")]
        [CyDefaultValue(1000D), CyCategory("Widget Hardware Parameters", 23)]
        [TypeConverter(typeof(CyListConverter<double>)), CyPropertyId(CyEPropertyId.IsxTxClockFreq)]
        public double IsxTxClockFreq
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasIsxTxClockFreq
        {
            // ISX widgets other than encoder dials. HasIdacMod applies the same exclusion on the
            // ISX side.
            get { return Widget.IsIsx && !Widget.IsEncoderDial; }
        }

        [XmlIgnore]
        [DisplayName("Actual Lx clock frequency (kHz)")]
        [CyDefaultValue(1000D), CyCategory("Widget Hardware Parameters", 23)]
        [CyPropertyId(CyEPropertyId.ActualIsxTxClockFreq)]
        public double ActualIsxTxClockFreq
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasActualIsxTxClockFreq
        {
            get { return HasIsxTxClockFreq && !Widget.IsEncoderDial; }
        }

        /// <summary>
        /// CSD: the scan resolution parameter
        /// </summary>
        [XmlElement("ScanResolution")]
        [DisplayName("Scan resolution")]
        [CyDefaultValue(CyEScanResolution._12), CyCategory("Widget Hardware Parameters", 23)]
        [TypeConverter(typeof(CyEnumConverter)), CyPropertyId(CyEPropertyId.ScanResolution)]
        public CyEScanResolution ScanResolution
        {
            get;
            set;
        }

        /// <summary>
        /// Scan resolution bounds the CSD V2 clock divider. GetScanResolutionError allows at most
        /// 2^n − 1, where n is the enum's underlying value.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool HasScanResolution
        {
            get { return Widget.IsCsd; }
        }

        /// <summary>
        /// CSX and ISX: the number of sub conversions parameter
        /// </summary>
        [XmlElement("NumConversions")]
        [DisplayName("Number of sub-conversions")]
        [CyDefaultValue(100), CyCategory("Widget Hardware Parameters", 23)]
        [CyPropertyId(CyEPropertyId.NumConversions)]
        public int NumConversions
        {
            get;
            set;
        }

        /// <summary>
        /// Shared by CSX and ISX. GetPropertyRange narrows its maximum from the current Tx or Lx
        /// clock and the modulator clock through GetCsxNumConversionsRange or
        /// GetIsxNumConversionsRange.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool HasNumConversions
        {
            get { return Widget.IsCsx || Widget.IsIsx; }
        }

        /// <summary>
        /// IDACMod stands for modulator IDAC. This IDAC value contributes to basic sensor sensitivity.
        /// The parameter is used in both CSD and ISX modes. The IDAC clock frequency was set for 6 MHz 
        /// for CSDV1 and PSoC5LP, for 3 MHz for CSDV2 and PSoC4A, and for 12 MHz for ISX mode.
        /// The parameter may be used for fine tuning CSD and ISX applications.
        /// </summary>
        [XmlElement("IdacMod")]
        [DisplayName("Modulator IDAC")]
        [CyCategory("Widget Hardware Parameters", 23)]
        [CyPropertyId(CyEPropertyId.IdacMod)]
        public CyIdac IdacMod
        {
            get { return m_idacMod; }
            // The setter hands the incoming object to SetValue on the existing IDAC instead of
            // swapping the readonly field.
            set { m_idacMod.SetValue(value); }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasIdacMod
        {
            // CSD widgets of any shape, and ISX widgets except encoder dials. GetPropertyError
            // checks the value against R_IDAC_ISX for ISX widgets and against R_IDAC_CSD
            // otherwise.
            get { return Widget.IsCsd || (Widget.IsIsx && !Widget.IsEncoderDial); }
        }

        [XmlElement("RowIdacMod")]
        [DisplayName("Row modulator IDAC")]
        [CyCategory("Widget Hardware Parameters", 23)]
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
            // Only 2D CSD widgets have a row IDAC. It is always checked against the CSD IDAC
            // range.
            get { return Widget.IsCsd && Widget.Is2D; }
        }

        /// <summary>
        /// A preformatted millisecond string filled by UpdateScanTime, or Resources.NA when no
        /// sensor has a positive scan time. It is not serialized, and FilterProperties keeps it
        /// only in tuner mode.
        /// </summary>
        [XmlIgnore]
        [DisplayName("Scan time (ms)")]
        [CyCategory("Widget Hardware Parameters", 23)]
        [CyPropertyId(CyEPropertyId.WidgetScanTime)]
        public string ScanTime
        {
            get;
            set;
        }

        /// <summary>
        /// Affects the sensitivity of the direct ADC sampling method. The Gain setting has two functions.
        /// First, it controls the input gain on the ADC, since the ADC is set to 1.024V internal reference. 
        /// Second, it's an IDAC reference that controls the switched capacitor resistance that drives the ADC. 
        /// The switch capacitance was chosen to slow the charging rate by 1/2 per each next Gain 
        /// step to keep the wide range of the sampling delay within reasonable limits.
        /// </summary>
        [XmlElement("IdacGainV1")]
        [DisplayName("Gain IDAC")]
        [CyDefaultValue(CyEIdacGainV1Prop._1200), CyCategory("Widget Hardware Parameters", 23)]
        [TypeConverter(typeof(CyEnumConverter)), CyPropertyId(CyEPropertyId.IdacGainV1)]
        public CyEIdacGainV1Prop IdacGainV1
        {
            get;
            set;
        }

        /// <summary>
        /// Affects the sensitivity of the ADC sampling and sigma delta methods. The Gain setting has three 
        /// functions. First, it sets a multiplication for the capacitance value in the equivalent 
        /// sigma-delta modulation that takes place while sampling. Second, it controls the ADC full scale 
        /// when CMOD is sampled. Third, it provides the range of the CSDAdc, which is a net value of 
        /// the sigma-delta counter and gain times N of the Modulator IDAC.
        /// </summary>
        [XmlElement("IdacGainCsdV2")]
        [DisplayName("Gain IDAC")]
        [CyDefaultValue(CyEIdacGainV2Prop._2400), CyCategory("Widget Hardware Parameters", 23)]
        [TypeConverter(typeof(CyEnumConverter)), CyPropertyId(CyEPropertyId.IdacGainCsdV2)]
        public CyEIdacGainV2Prop IdacGainCsdV2
        {
            get;
            set;
        }

        /// <summary>
        /// The CSX gain is stored separately from the CSD gain with its own default. IdacGainV2
        /// reads whichever one matches the widget's mode.
        /// </summary>
        [XmlElement("IdacGainCsxV2")]
        [DisplayName("Gain IDAC")]
        [CyDefaultValue(CyEIdacGainV2Prop._300), CyCategory("Widget Hardware Parameters", 23)]
        [TypeConverter(typeof(CyEnumConverter)), CyPropertyId(CyEPropertyId.IdacGainCsxV2)]
        public CyEIdacGainV2Prop IdacGainCsxV2
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public CyEIdacGainV2Prop IdacGainV2
        {
            // Any mode other than CSD, ISX included, returns the CSX gain.
            get { return Widget.Mode == CyESensingMode.CSD ? IdacGainCsdV2 : IdacGainCsxV2; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasIdacGainV1
        {
            // V1 and V2 gain properties exclude each other. HasIdacGainV1 is the negation of
            // IsCsdV2, and HasIdacGainV2 is IsCsdV2 itself.
            get { return !m_parameters.ToolQuery.IsCsdV2; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasIdacGainCsdV2
        {
            // Together with the mode checks, at most one of the three gain rows survives
            // FilterProperties for any widget. ISX widgets on a V2 tool keep none of them.
            get { return HasIdacGainV2 && Widget.Mode == CyESensingMode.CSD; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasIdacGainCsxV2
        {
            get { return HasIdacGainV2 && Widget.Mode == CyESensingMode.CSX; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasIdacGainV2
        {
            get { return m_parameters.ToolQuery.IsCsdV2; }
        }

        /// <summary>
        /// In PSoC4AS it supports only 10x and 20x values for the IDAC Gain
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool HasIdacGainV2Ver2
        {
            // When this holds, GetIdacGainV2Error accepts the _1200 gain setting; otherwise that
            // setting is reported as an error on V2 tools.
            get { return HasIdacGainV2 && m_parameters.ToolQuery.IsPSoC4AS3; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool IdacGainAutoset
        {
            // True only for CSD widgets while IDAC auto-calibration for that mode, or SmartSense,
            // is enabled.
            get { return Widget.Mode == CyESensingMode.CSD && (m_settings.IsIdacAutoCalibrateEnabled(Widget.Mode) || m_settings.IsSmartSenseEnabled); }
        }

        #endregion

        #region Thresholds

        /// <summary>
        /// Always listed. FilterProperties relabels it "Proximity threshold" on proximity widgets
        /// and replaces its value with the SmartSense label on CSD widgets under SmartSense auto.
        /// Its range scales with m_settings.ActualThresholdSize. GetNoiseThresholdRangeError and
        /// GetHysteresisRangeError both compare against it.
        /// </summary>
        [XmlElement("FingerThreshold")]
        [DisplayName("Finger threshold")]
        [CyDefaultValue(100), CyCategory("Widget Threshold Parameters", 22)]
        [CyPropertyId(CyEPropertyId.FingerThreshold)]
        public int FingerThreshold
        {
            get;
            set;
        }

        [XmlElement("ProxTouchThreshold")]
        [DisplayName("Touch threshold")]
        [CyDefaultValue(200), CyCategory("Widget Threshold Parameters", 22)]
        [CyPropertyId(CyEPropertyId.ProxTouchThreshold)]
        public int ProxTouchThreshold
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasProxTouchThreshold
        {
            // The touch threshold exists only on proximity widgets. Those widgets also show the
            // finger threshold, labelled as the proximity threshold.
            get { return Widget.IsProximity; }
        }

        /// <summary>
        /// The noise and negative noise thresholds are always listed. Only the positive one takes
        /// part in the warning that requires Hysteresis + NoiseThreshold to stay below
        /// FingerThreshold.
        /// </summary>
        [XmlElement("NoiseThreshold")]
        [DisplayName("Noise threshold")]
        [CyDefaultValue(40), CyCategory("Widget Threshold Parameters", 22)]
        [CyPropertyId(CyEPropertyId.NoiseThreshold)]
        public int NoiseThreshold
        {
            get;
            set;
        }

        [XmlElement("NegNoiseThreshold")]
        [DisplayName("Negative noise threshold")]
        [CyDefaultValue(40), CyCategory("Widget Threshold Parameters", 22)]
        [CyPropertyId(CyEPropertyId.NegNoiseThreshold)]
        public int NegNoiseThreshold
        {
            get;
            set;
        }

        [XmlElement("LowBaselineReset")]
        [DisplayName("Low baseline reset")]
        [CyDefaultValue(30), CyCategory("Widget Threshold Parameters", 22)]
        [CyPropertyId(CyEPropertyId.LowBaselineReset)]
        public int LowBaselineReset
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasLowBaselineReset
        {
            // The low baseline reset and the baseline reset exclude each other by sensor
            // auto-reset method. RegLowBaselineReset reads and writes whichever one is active.
            get { return m_settings.SensorAutoResetMethod == CyESensorAutoResetMethod.BaselineBased; }
        }

        [XmlElement("BaselineReset")]
        [DisplayName("Baseline reset")]
        [CyDefaultValue(1000), CyCategory("Widget Threshold Parameters", 22)]
        [CyPropertyId(CyEPropertyId.BaselineReset)]
        public int BaselineReset
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasBaselineReset
        {
            get { return m_settings.SensorAutoResetMethod == CyESensorAutoResetMethod.SampleBased; }
        }

        [XmlElement("BaselineUpdateThreshold")]
        [DisplayName("Baseline update threshold")]
        [CyDefaultValue(100), CyCategory("Widget Threshold Parameters", 22)]
        [CyPropertyId(CyEPropertyId.BaselineUpdateThreshold)]
        public int BaselineUpdateThreshold
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasBaselineUpdateThreshold
        {
            // Only the bucket baseline type uses this threshold, and its range is
            // R_BSLN_UPDATE_TH.
            get { return m_settings.BaselineType == CyEBaselineType.Bucket; }
        }

        /// <summary>
        /// The declared default is 10, but FilterProperties passes a default of 15 for proximity
        /// widgets.
        /// </summary>
        [XmlElement("Hysteresis")]
        [DisplayName("Hysteresis")]
        [CyDefaultValue(10), CyCategory("Widget Threshold Parameters", 22)]
        [CyPropertyId(CyEPropertyId.Hysteresis)]
        public int Hysteresis
        {
            get;
            set;
        }

        [XmlElement("OnDebounce")]
        [DisplayName("ON debounce")]
        [CyDefaultValue(3), CyCategory("Widget Threshold Parameters", 22)]
        [CyPropertyId(CyEPropertyId.OnDebounce)]
        public int OnDebounce
        {
            get;
            set;
        }

        [XmlElement("OffDebounce")]
        [DisplayName("OFF debounce")]
        [CyDefaultValue(3), CyCategory("Widget Threshold Parameters", 22)]
        [CyPropertyId(CyEPropertyId.OffDebounce)]
        public int OffDebounce
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasOffDebounce
        {
            // Needs the global OFF debounce enable. It is then kept for CSX touchpads and for
            // non-centroid widgets, so other centroid widgets never show it.
            get { return m_settings.OffDebounceEnable && (Widget.IsCsxTouchpad || !Widget.IsCentroid); }
        }

        [XmlElement("AlpOnThreshold")]
        [DisplayName("ALP ON threshold")]
        [CyDefaultValue(60), CyCategory("Widget Threshold Parameters", 22)]
        [CyPropertyId(CyEPropertyId.AlpOnThreshold)]
        public int AlpOnThreshold
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasAlpOnThreshold
        {
            // Both ALP thresholds depend on the ALP filter being enabled for this widget's
            // proximity or non-proximity class. GetAlpThresholdError then requires OFF not to
            // exceed ON.
            get { return m_settings.IsAlpFilterEnabled(Widget.IsProximity); }
        }

        [XmlElement("AlpOFFThreshold")]
        [DisplayName("ALP OFF threshold")]
        [CyDefaultValue(20), CyCategory("Widget Threshold Parameters", 22)]
        [CyPropertyId(CyEPropertyId.AlpOffThreshold)]
        public int AlpOffThreshold
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasAlpOffThreshold
        {
            get { return m_settings.IsAlpFilterEnabled(Widget.IsProximity); }
        }

        /// <summary>
        /// Only CSX touchpads show the velocity, and GetPropertyRange gives it no range.
        /// </summary>
        [XmlElement("Velocity")]
        [DisplayName("Velocity")]
        [CyDefaultValue(2500u), CyCategory("Widget Threshold Parameters", 22)]
        [CyPropertyId(CyEPropertyId.Velocity)]
        public uint Velocity
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasVelocity
        {
            get { return Widget.IsCsxTouchpad; }
        }

        #endregion

        #region FilterParameters

        /// <summary>
        /// The median, IIR, adaptive IIR, average and jitter filters are offered only for centroid
        /// widgets. FilterProperties passes set = IsTuner for most of them, and GetDiffItems
        /// ignores them all.
        /// </summary>
        [XmlElement("MedianFilter")]
        [DisplayName("Median filter")]
        [CyDefaultValue(false), CyCategory("Position Filter Parameters", 21)]
        [CyPropertyId(CyEPropertyId.MedianFilter)]
        public bool MedianFilter
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasMedianFilter
        {
            get { return Widget.IsCentroid; }
        }

        [XmlElement("IirFilter")]
        [DisplayName("IIR filter")]
        [CyDefaultValue(false), CyCategory("Position Filter Parameters", 21)]
        [CyPropertyId(CyEPropertyId.IirFilter)]
        public bool IirFilter
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasIirFilter
        {
            get { return Widget.IsCentroid; }
        }

        [XmlElement("IirFilterCoeff")]
        [DisplayName("IIR filter coefficient")]
        [CyDefaultValue(128), CyCategory("Position Filter Parameters", 21)]
        [CyPropertyId(CyEPropertyId.IirFilterCoeff)]
        public int IirFilterCoeff
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasIirFilterCoeff
        {
            // Follows its filter's visibility. Once that guard passes, FilterProperties raises set
            // for the coefficient in the tuner or while the IIR filter is off.
            get { return HasIirFilter; }
        }

        [XmlElement("AIirFilter")]
        [DisplayName("Adaptive IIR filter")]
        [CyDefaultValue(false), CyCategory("Position Filter Parameters", 21)]
        [CyPropertyId(CyEPropertyId.AIirFilter)]
        public bool AIirFilter
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasAIIrFilter
        {
            get { return Widget.IsCentroid; }
        }

        [XmlElement("AverageFilter")]
        [DisplayName("Average filter")]
        [CyDefaultValue(false), CyCategory("Position Filter Parameters", 21)]
        [CyPropertyId(CyEPropertyId.AverageFilter)]
        public bool AverageFilter
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasAverageFilter
        {
            get { return Widget.IsCentroid; }
        }

        [XmlElement("JitterFilter")]
        [DisplayName("Jitter filter")]
        [CyDefaultValue(false), CyCategory("Position Filter Parameters", 21)]
        [CyPropertyId(CyEPropertyId.JitterFilter)]
        public bool JitterFilter
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasJitterFilter
        {
            get { return Widget.IsCentroid; }
        }

        [XmlElement("BallisticMultiplier")]
        [DisplayName("Ballistic multiplier")]
        [CyDefaultValue(false), CyCategory("Position Filter Parameters", 21)]
        [CyPropertyId(CyEPropertyId.BallisticMultiplier)]
        public bool BallisticMultiplier
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasBallisticMultiplier
        {
            // The ballistic multiplier and its five parameters belong to CSD touchpads.
            // GetPropertyError allows the multiplier only with tool gesture support, and on no
            // more than one widget across m_parameters.Widgets.
            get { return Widget.IsCsdTouchpad; }
        }

        #endregion

        #region AdvancedCsdFilterParameters

        /// <summary>
        /// Adaptive IIR filter: 
        /// The filter parameters that could be modified to change the smoothness are the Position Movement, 
        /// the IIR Filter Coefficient (low_speed and high_speed) and the divisor while calculating the 
        /// the ratio of x (horizontal movement) and y (vertical movement) On the same lines, the user can 
        /// vary the coefficients (updated coefficient, in effect, = coefficient/divisor 
        /// (determined from the PSoC Creator Customizer)). When the new point is given to the IIR filter, 
        /// the movement distance (X or Y) is calculated, and the Adaptive IIR filter coefficient is determined.
        /// This coefficient depends on the Low and High Speed coefficient and the movement pattern.
        /// The PFR movement displacement is dynamically adjusted based on the velocity vector as 
        /// determined using the movement change per refresh interval.
        /// “FailAIIRPositionMoveTh” is the displacement level where no position filtering is applied. 
        /// A small value (such as 3 counts) is used to remove jitters, “low speed” updates introduce minimal 
        /// latency, lower speed takes more refresh intervals to reach the lowest position resolution, 
        /// but the distance threshold is smaller and filtering less is involved when the movement stops (or is smalle.
        /// </summary>
        [XmlElement("AIirPositionMoveTh")]
        [DisplayName("Position movement threshold")]
        [CyDefaultValue(3), CyCategory("Adaptive IIR Filter Parameters", 20)]
        [CyPropertyId(CyEPropertyId.AIirPositionMoveTh)]
        public int AIirPositionMoveTh
        {
            // GetPropertyError keeps the chain move ≤ slow move ≤ fast move. Each member of the
            // chain reports the bound it breaks. The defaults 3, 7 and 12 satisfy it.
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasAIirPositionMoveTh
        {
            // Every adaptive IIR parameter requires a centroid widget and tool gesture support.
            // FilterProperties raises set for these parameters while the adaptive filter is off,
            // or in tuner mode while SyncRead is false.
            get { return HasAIIrFilter && m_parameters.ToolQuery.IsGestureSupported; }
        }

        /// <summary>
        /// Adaptive IIR filter: 
        /// The filter parameters that could be modified to change the smoothness are the Position Movement, 
        /// the IIR Filter Coefficient (low_speed and high_speed) and the divisor while calculating the 
        /// the ratio of x (horizontal movement) and y (vertical movement) On the same lines, the user can 
        /// vary the coefficients (updated coefficient, in effect, = coefficient/divisor 
        /// (determined from the PSoC Creator Customizer)). When the new point is given to the IIR filter, 
        /// the movement distance (X or Y) is calculated, and the Adaptive IIR filter coefficient is determined.
        /// This coefficient depends on the Low and High Speed coefficient and the movement pattern.
        /// The PFR movement displacement is dynamically adjusted based on the velocity vector as 
        /// determined using the movement change per refresh interval.
        /// “FailAIIRPositionMoveTh” is the displacement level where no position filtering is applied. 
        /// A small value (such as 3 counts) is used to remove jitters, “low speed” updates introduce minimal 
        /// latency, lower speed takes more refresh intervals to reach the lowest position resolution, 
        /// but the distance threshold is smaller and filtering less is involved when the movement stops (or is smalle.
        /// </summary>
        [XmlElement("AIirPositionSlowMoveTh")]
        [DisplayName("Position slow movement threshold")]
        [CyDefaultValue(7), CyCategory("Adaptive IIR Filter Parameters", 20)]
        [CyPropertyId(CyEPropertyId.AIirPositionSlowMoveTh)]
        public int AIirPositionSlowMoveTh
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasAIirPositionSlowMoveTh
        {
            get { return HasAIIrFilter && m_parameters.ToolQuery.IsGestureSupported; }
        }

        /// <summary>
        /// Adaptive IIR filter: 
        /// The filter parameters that could be modified to change the smoothness are the Position Movement, 
        /// the IIR Filter Coefficient (low_speed and high_speed) and the divisor while calculating the 
        /// the ratio of x (horizontal movement) and y (vertical movement) On the same lines, the user can 
        /// vary the coefficients (updated coefficient, in effect, = coefficient/divisor 
        /// (determined from the PSoC Creator Customizer)). When the new point is given to the IIR filter, 
        /// the movement distance (X or Y) is calculated, and the Adaptive IIR filter coefficient is determined.
        /// This coefficient depends on the Low and High Speed coefficient and the movement pattern.
        /// The PFR movement displacement is dynamically adjusted based on the velocity vector as 
        /// determined using the movement change per refresh interval.
        /// “FailAIIRPositionMoveTh” is the displacement level where no position filtering is applied. 
        /// A small value (such as 3 counts) is used to remove jitters, “low speed” updates introduce minimal 
        /// latency, lower speed takes more refresh intervals to reach the lowest position resolution, 
        /// but the distance threshold is smaller and filtering less is involved when the movement stops (or is smalle.
        /// </summary>
        [XmlElement("AIirPositionFastMoveTh")]
        [DisplayName("Position fast movement threshold")]
        [CyDefaultValue(12), CyCategory("Adaptive IIR Filter Parameters", 20)]
        [CyPropertyId(CyEPropertyId.AIirPositionFastMoveTh)]
        public int AIirPositionFastMoveTh
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasAIirPositionFastMoveTh
        {
            get { return HasAIIrFilter && m_parameters.ToolQuery.IsGestureSupported; }
        }

        /// <summary>
        /// Adaptive IIR filter: 
        /// The filter parameters that could be modified to change the smoothness are the Position Movement, 
        /// the IIR Filter Coefficient (low_speed and high_speed) and the divisor while calculating the 
        /// the ratio of x (horizontal movement) and y (vertical movement) On the same lines, the user can 
        /// vary the coefficients (updated coefficient, in effect, = coefficient/divisor 
        /// (determined from the PSoC Creator Customizer)). When the new point is given to the IIR filter, 
        /// the movement distance (X or Y) is calculated, and the Adaptive IIR filter coefficient is determined.
        /// This coefficient depends on the Low and High Speed coefficient and the movement pattern.
        /// The PFR movement displacement is dynamically adjusted based on the velocity vector as 
        /// determined using the movement change per refresh interval.
        /// “FailAIIRPositionMoveTh” is the displacement level where no position filtering is applied. 
        /// A small value (such as 3 counts) is used to remove jitters, “low speed” updates introduce minimal 
        /// latency, lower speed takes more refresh intervals to reach the lowest position resolution, 
        /// but the distance threshold is smaller and filtering less is involved when the movement stops (or is smalle.
        /// </summary>
        [XmlElement("AIirCoeffMaxLimit")]
        [DisplayName("IIR coefficient maximum limit")]
        [CyDefaultValue(60), CyCategory("Adaptive IIR Filter Parameters", 20)]
        [CyPropertyId(CyEPropertyId.AIirCoeffMaxLimit)]
        public int AIirCoeffMaxLimit
        {
            // GetPropertyError requires minimum limit < maximum limit < divisor. The defaults 1,
            // 60 and 64 satisfy this, and equality on either side is an error.
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasAIirCoeffMaxLimit
        {
            get { return HasAIIrFilter && m_parameters.ToolQuery.IsGestureSupported; }
        }

        /// <summary>
        /// Adaptive IIR filter: 
        /// The filter parameters that could be modified to change the smoothness are the Position Movement, 
        /// the IIR Filter Coefficient (low_speed and high_speed) and the divisor while calculating the 
        /// the ratio of x (horizontal movement) and y (vertical movement) On the same lines, the user can 
        /// vary the coefficients (updated coefficient, in effect, = coefficient/divisor 
        /// (determined from the PSoC Creator Customizer)). When the new point is given to the IIR filter, 
        /// the movement distance (X or Y) is calculated, and the Adaptive IIR filter coefficient is determined.
        /// This coefficient depends on the Low and High Speed coefficient and the movement pattern.
        /// The PFR movement displacement is dynamically adjusted based on the velocity vector as 
        /// determined using the movement change per refresh interval.
        /// “FailAIIRPositionMoveTh” is the displacement level where no position filtering is applied. 
        /// A small value (such as 3 counts) is used to remove jitters, “low speed” updates introduce minimal 
        /// latency, lower speed takes more refresh intervals to reach the lowest position resolution, 
        /// but the distance threshold is smaller and filtering less is involved when the movement stops (or is smalle.
        /// </summary>
        [XmlElement("AIirCoeffMinLimit")]
        [DisplayName("IIR coefficient minimum limit")]
        [CyDefaultValue(1), CyCategory("Adaptive IIR Filter Parameters", 20)]
        [CyPropertyId(CyEPropertyId.AIirCoeffMinLimit)]
        public int AIirCoeffMinLimit
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasAIirCoeffMinLimit
        {
            get { return HasAIIrFilter && m_parameters.ToolQuery.IsGestureSupported; }
        }

        /// <summary>
        /// Adaptive IIR filter: 
        /// The filter parameters that could be modified to change the smoothness are the Position Movement, 
        /// the IIR Filter Coefficient (low_speed and high_speed) and the divisor while calculating the 
        /// the ratio of x (horizontal movement) and y (vertical movement) On the same lines, the user can 
        /// vary the coefficients (updated coefficient, in effect, = coefficient/divisor 
        /// (determined from the PSoC Creator Customizer)). When the new point is given to the IIR filter, 
        /// the movement distance (X or Y) is calculated, and the Adaptive IIR filter coefficient is determined.
        /// This coefficient depends on the Low and High Speed coefficient and the movement pattern.
        /// The PFR movement displacement is dynamically adjusted based on the velocity vector as 
        /// determined using the movement change per refresh interval.
        /// “FailAIIRPositionMoveTh” is the displacement level where no position filtering is applied. 
        /// A small value (such as 3 counts) is used to remove jitters, “low speed” updates introduce minimal 
        /// latency, lower speed takes more refresh intervals to reach the lowest position resolution, 
        /// but the distance threshold is smaller and filtering less is involved when the movement stops (or is smalle.
        /// </summary>
        [XmlElement("AIirCoeffDivisor")]
        [DisplayName("IIR coefficient divisor")]
        [CyDefaultValue(64), CyCategory("Adaptive IIR Filter Parameters", 20)]
        [CyPropertyId(CyEPropertyId.AIirCoeffDivisor)]
        public int AIirCoeffDivisor
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasAIirCoeffDivisor
        {
            get { return HasAIIrFilter && m_parameters.ToolQuery.IsGestureSupported; }
        }

        #endregion

        #region AdvCentroidSelect

        /// <summary>
        /// GetPropertyError rejects Csd5x5 when the tool lacks gesture support and, failing that,
        /// on CSX widgets. Csd3x3 is the default.
        /// </summary>
        [XmlElement("CentroidType")]
        [DisplayName("Centroid type")]
        [CyDefaultValue(CyECentroidType.Csd3x3), CyCategory("Centroid Parameters", 18)]
        [TypeConverter(typeof(CyEnumConverter)), CyPropertyId(CyEPropertyId.CentroidType)]
        public CyECentroidType CentroidType
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasCentroidType
        {
            // Centroid type is a CSD touchpad setting, but FilterProperties also keeps the row for
            // CSX touchpads.
            get { return Widget.IsCsdTouchpad; }
        }

        [XmlElement("CrossCouplingPosTh")]
        [DisplayName("Cross-coupling position threshold")]
        [CyDefaultValue(5), CyCategory("Centroid Parameters", 18)]
        [CyPropertyId(CyEPropertyId.CrossCouplingPosTh)]
        public int CrossCouplingPosTh
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasCrossCouplingPosTh
        {
            // The cross-coupling, virtual sensor, penultimate and two-finger rows all require a
            // CSD touchpad with tool gesture support.
            get { return Widget.IsCsdTouchpad && m_parameters.ToolQuery.IsGestureSupported; }
        }

        [XmlElement("EdgeCorrectionEnable")]
        [DisplayName("Edge correction")]
        [CyDefaultValue(true), CyCategory("Centroid Parameters", 18)]
        [CyPropertyId(CyEPropertyId.EdgeCorrectionEnable)]
        public bool EdgeCorrectionEnable
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasEdgeCorrectionEnable
        {
            // Edge correction additionally requires a centroid type other than Csd3x3. That type
            // is read through Widget.Properties rather than from this instance directly.
            get { return Widget.IsCsdTouchpad && Widget.Properties.CentroidType != CyECentroidType.Csd3x3 && m_parameters.ToolQuery.IsGestureSupported; }
        }

        [XmlElement("EdgeVirtualSensorTh")]
        [DisplayName("Virtual sensor threshold")]
        [CyDefaultValue(100), CyCategory("Centroid Parameters", 18)]
        [CyPropertyId(CyEPropertyId.EdgeVirtualSensorTh)]
        public int EdgeVirtualSensorTh
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasEdgeVirtualSensorTh
        {
            get { return Widget.IsCsdTouchpad && m_parameters.ToolQuery.IsGestureSupported; }
        }

        [XmlElement("EdgePenultimateTh")]
        [DisplayName("Penultimate threshold")]
        [CyDefaultValue(100), CyCategory("Centroid Parameters", 18)]
        [CyPropertyId(CyEPropertyId.EdgePenultimateTh)]
        public int EdgePenultimateTh
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasEdgePenultimateTh
        {
            get { return Widget.IsCsdTouchpad && m_parameters.ToolQuery.IsGestureSupported; }
        }

        [XmlElement("TwoFingerDetection")]
        [DisplayName("Two finger detection")]
        [CyDefaultValue(false), CyCategory("Centroid Parameters", 18)]
        [CyPropertyId(CyEPropertyId.TwoFingerDetection)]
        public bool TwoFingerDetection
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasTwoFingerDetection
        {
            get { return Widget.IsCsdTouchpad && m_parameters.ToolQuery.IsGestureSupported; }
        }

        #endregion

        #region BallisticMultiplierParameters

        /// <summary>
        /// In the cursor acceleration algorithm there are two adjustable coefficients and one adjustable threshold.
        /// </summary>
        [XmlElement("FastMovementMult")]
        [DisplayName("Acceleration coefficient")]
        [CyDefaultValue((byte)9), CyCategory("Ballistic Multiplier Parameters", 19)]
        [CyPropertyId(CyEPropertyId.AccelerationCoeff)]
        public byte AccelerationCoeff
        {
            // The XML element names FastMovementMult and SlowMovementMult differ from the property
            // names, so changing either element name stops saved values from loading.
            // FilterProperties raises set for all five ballistic parameters while the multiplier
            // is off.
            get;
            set;
        }

        /// <summary>
        /// In the cursor acceleration algorithm there are two adjustable coefficients and one adjustable threshold.
        /// </summary>
        [XmlElement("SlowMovementMult")]
        [DisplayName("Speed coefficient")]
        [CyDefaultValue((byte)2), CyCategory("Ballistic Multiplier Parameters", 19)]
        [CyPropertyId(CyEPropertyId.SpeedCoeff)]
        public byte SpeedCoeff
        {
            get;
            set;
        }

        /// <summary>
        /// This parameter together with “FastMovementMult” and “SlowMovementMult” is used to adjust 
        /// the cursor movement value after the cursor delta values has been calculated using 
        /// the new touchpad API (<register.h> file).
        /// </summary>
        [XmlElement("DivisorValue")]
        [DisplayName("Divisor value")]
        [CyDefaultValue((byte)4), CyCategory("Ballistic Multiplier Parameters", 19)]
        [CyPropertyId(CyEPropertyId.DivisorValue)]
        public byte DivisorValue
        {
            get;
            set;
        }

        /// <summary>
        /// This parameter is a X-axis threshold value for finger movement. If the calculated speed value 
        /// in X-axis of the finger is higher than this threshold the X delta value is multiplied 
        /// by the acceleration coefficient. If speed value for X is lower than this threshold 
        /// the X delta value is multiplied by speed parameter. 
        /// </summary>
        [XmlElement("SpeedThresholdX")]
        [DisplayName("X-axis speed threshold")]
        [CyDefaultValue((byte)3), CyCategory("Ballistic Multiplier Parameters", 19)]
        [CyPropertyId(CyEPropertyId.SpeedThresholdX)]
        public byte SpeedThresholdX
        {
            get;
            set;
        }

        /// <summary>
        /// This parameter is a Y-axis threshold value for finger movement. If the calculated speed value 
        /// in Y-axis of the finger is higher than this threshold the Y delta value is multiplied 
        /// by the acceleration coefficient. If speed value for Y is lower than this threshold 
        /// the Y delta value is multiplied by speed parameter.
        /// </summary>
        [XmlElement("SpeedThresholdY")]
        [DisplayName("Y-axis speed threshold")]
        [CyDefaultValue((byte)4), CyCategory("Ballistic Multiplier Parameters", 19)]
        [CyPropertyId(CyEPropertyId.SpeedThresholdY)]
        public byte SpeedThresholdY
        {
            get;
            set;
        }

        #endregion

        #region Log

        /// <summary>
        /// Widget's runtime data
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public int[] Position
        {
            // The runtime position buffer, sized and filled by the private constructor. It is
            // neither serialized nor shown.
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        [CyDefaultValue((ushort)65535)]
        public int PosX
        {
            // Runtime position values are held as int even though their declared defaults are
            // ushort and byte. Nothing here limits them to those types' ranges.
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        [CyDefaultValue((ushort)65535)]
        public int PosY
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        [CyDefaultValue((byte)255)]
        public int PosRow
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        [CyDefaultValue((byte)255)]
        public int PosColumn
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public CyWidgetLogProperties Log
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        internal bool MergeGestureProps
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public byte ScrollCnt
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Exposes one number for whichever reset setting the current auto-reset method uses:
        /// BaselineBased maps to LowBaselineReset, and SampleBased maps to BaselineReset. Under any
        /// other method the getter returns 0 and the setter discards the value.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public int RegLowBaselineReset
        {
            get 
            {
                switch (m_settings.SensorAutoResetMethod)
                {
                    case CyESensorAutoResetMethod.BaselineBased: return LowBaselineReset;
                    case CyESensorAutoResetMethod.SampleBased: return BaselineReset;
                    default: return 0;
                }
            }
            set
            {
                switch (m_settings.SensorAutoResetMethod)
                {
                    case CyESensorAutoResetMethod.BaselineBased: LowBaselineReset = value; break;
                    case CyESensorAutoResetMethod.SampleBased: BaselineReset = value; break;
                }
            }
        }

        #region CyProperties

        /// <summary>
        /// Starts from the base descriptors. In tuner mode with gestures enabled, it appends every
        /// descriptor of every gesture properties object, so one grid shows widget and gesture
        /// settings together. GetOwner resolves those appended descriptors back to their gesture
        /// object by component type.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = base.GetProperties(attributes);

            // add gesture props
            if (m_parameters.IsTuner && HasGestures)
            {
                foreach (CyGestureProperties gesture in GetGestureProps())
                {
                    foreach (PropertyDescriptor pd in gesture.GetProperties())
                    {
                        pdc.Add(pd);
                    }
                }
            }
            return pdc;
        }

        /// <summary>
        /// Descriptors owned by a gesture object take their error from that object. Every other
        /// descriptor goes to the base lookup.
        /// </summary>
        public override CyCustErr GetError(PropertyDescriptor pd)
        {
            CyProperties owner = GetOwner(pd);
            return owner == (CyProperties)this ? base.GetError(pd) : owner.GetError(pd);
        }

        /// <summary>
        /// Each incoming descriptor is either dropped with continue or rebuilt by ApplyAttributes
        /// with four overrides: the set flag, a replacement value, a default value and a display
        /// name. Identifiers without a case keep all four at their initial values. Within a case,
        /// the visibility predicate comes first, then SmartSense, then common clocks or
        /// auto-calibration, and then tuner state.
        /// </summary>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            // Without an attached widget no predicate can be evaluated, so the descriptors pass
            // through untouched.
            if (Widget == null)
            {
                return input;
            }

            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor pd in input)
            {
                // value replaces the shown value, and keepValue protects it from being cleared in
                // tuner mode. defValue and displayName stay null unless a case supplies them.
                bool set = false;
                object value = null;
                bool keepValue = false;
                object defValue = null;
                string displayName = null;

                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(pd);
                switch (propId)
                {
                    case CyEPropertyId.FingerCap:
                        // Finger capacitance appears only in the tuner. Its set flag follows the
                        // absence of a synchronised read.
                        if (!m_parameters.IsTuner || !HasFingerCap)
                        {
                            continue;
                        }
                        set = !m_parameters.SyncRead;
                        break;
                    case CyEPropertyId.Diplexing:
                        if (!HasDiplexing)
                        {
                            continue;
                        }
                        set = m_parameters.IsTuner;
                        break;
                    case CyEPropertyId.MaxPosition:
                        if (!HasMaxPosition)
                        {
                            continue;
                        }
                        set = m_parameters.IsTuner;
                        break;
                    case CyEPropertyId.MaxXPosition:
                        if (!HasMaxXPosition)
                        {
                            continue;
                        }
                        set = m_parameters.IsTuner;
                        break;
                    case CyEPropertyId.MaxYPosition:
                        if (!HasMaxYPosition)
                        {
                            continue;
                        }
                        set = m_parameters.IsTuner;
                        break;
                    case CyEPropertyId.PositionFilter:
                        if (!HasPositionFilter)
                        {
                            continue;
                        }
                        set = m_parameters.IsTuner;
                        break;
                    case CyEPropertyId.MultiphaseTx:
                        if (!HasMultiphaseCsxTx)
                        {
                            continue;
                        }
                        // Example: with three rows and the option off, set is raised. With three
                        // rows and the option on, set stays false and GetPropertyError reports the
                        // limit. With four or more rows, set stays false outside the tuner.
                        if (m_parameters.IsTuner || (Widget.RowCount < 4 && !MultiphaseCsxTx))
                        {
                            set = true;
                        }
                        break;
                    case CyEPropertyId.SenseClockFreq:
                        if (!HasSenseClockFreq)
                        {
                            continue;
                        }
                        // The branches are exclusive and ordered: the SmartSense label first, then
                        // the common CSD clock (its actual frequency, or NA when ClockQuery
                        // reports none), then NA for a negative own value, and only then the
                        // tuner's SyncRead rule. keepValue on the middle two branches lets their
                        // values survive the tuner-mode clearing after the switch. The SmartSense
                        // label does not survive it.
                        if (m_settings.IsSmartSenseEnabled)
                        {
                            set = true;
                            value = Resources.SetBySmartSense;
                        }
                        else if (m_settings.CsdCommonSenseClockEnable)
                        {
                            set = true;
                            if (m_parameters.ClockQuery.ActualCsdSenseClockFreq > 0)
                            {
                                value = m_parameters.ClockQuery.ActualCsdSenseClockFreq;
                            }
                            else
                            {
                                value = Resources.NA;
                            }
                            keepValue = true;
                        }
                        else if (SenseClockFreq < 0)
                        {
                            set = true;
                            value = Resources.NA;
                            keepValue = true;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            set = !m_parameters.SyncRead;
                        }
                        // The default always comes from ClockQuery. On 2D widgets this row is
                        // labelled as the column clock, since RowSenseClockFreq covers the other
                        // axis.
                        defValue = m_parameters.ClockQuery.DefaultSenseClockFreq;
                        displayName = Widget.Is2D ? "Column sense clock frequency (kHz)" : "Sense clock frequency (kHz)";
                        break;
                    case CyEPropertyId.ActualSenseClockFreq:
                        // Actual-frequency rows are dropped in the tuner, when the matching Has…
                        // predicate fails, and until a positive actual value has been computed.
                        // When shown, their default is set to the requested frequency.
                        if (m_parameters.IsTuner || !HasActualSenseClockFreq || ActualSenseClockFreq <= 0)
                        {
                            continue;
                        }
                        set = true;
                        defValue = SenseClockFreq;
                        // With a PRS source the average row appears as well, so this row is
                        // labelled as the maximum.
                        displayName = HasActualAvgPrsSenseClockFreq ? "Actual maximum sense clock frequency (kHz)" : "Actual sense clock frequency (kHz)";
                        break;
                    case CyEPropertyId.ActualAvgPrsSenseClockFreq:
                        if (m_parameters.IsTuner || !HasActualAvgPrsSenseClockFreq || ActualAvgPrsSenseClockFreq <= 0)
                        {
                            continue;
                        }
                        set = true;
                        // Example: a requested 4000 kHz gives the average row a default of 2000
                        // kHz.
                        defValue = SenseClockFreq / 2D;
                        break;
                    case CyEPropertyId.RowSenseClockFreq:
                        if (!HasRowSenseClockFreq)
                        {
                            continue;
                        }
                        // Mirrors the column clock chain above, including the NA and common clock
                        // values that survive in tuner mode, but with no relabelling.
                        if (m_settings.IsSmartSenseEnabled)
                        {
                            set = true;
                            value = Resources.SetBySmartSense;
                        }
                        else if (m_settings.CsdCommonSenseClockEnable)
                        {
                            set = true;
                            if (m_parameters.ClockQuery.ActualCsdSenseClockFreq > 0)
                            {
                                value = m_parameters.ClockQuery.ActualCsdSenseClockFreq;
                            }
                            else
                            {
                                value = Resources.NA;
                            }
                            keepValue = true;
                        }
                        else if (RowSenseClockFreq < 0)
                        {
                            set = true;
                            value = Resources.NA;
                            keepValue = true;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            set = !m_parameters.SyncRead;
                        }
                        defValue = m_parameters.ClockQuery.DefaultSenseClockFreq;
                        break;
                    case CyEPropertyId.ActualRowSenseClockFreq:
                        if (m_parameters.IsTuner || !HasActualRowSenseClockFreq || ActualRowSenseClockFreq <= 0)
                        {
                            continue;
                        }
                        set = true;
                        defValue = RowSenseClockFreq;
                        break;
                    case CyEPropertyId.CsxTxClockFreq:
                        if (!HasCsxTxClockFreq)
                        {
                            continue;
                        }
                        // The common Tx clock value is read from m_settings.CsxCommonTxClockFreq,
                        // unlike the CSD common clock, which comes from ClockQuery.
                        if (m_settings.CsxCommonTxClockEnable)
                        {
                            set = true;
                            if (m_settings.CsxCommonTxClockFreq > 0)
                            {
                                value = m_settings.CsxCommonTxClockFreq;
                            }
                            else
                            {
                                value = Resources.NA;
                            }
                            keepValue = true;
                        }
                        else if (CsxTxClockFreq < 0)
                        {
                            set = true;
                            value = Resources.NA;
                            keepValue = true;
                        }
                        else if (m_settings.MultiFreqScanEnable)
                        {
                            // With multi-frequency scan enabled, FixupCsxTxClockFreq supplies the
                            // value, and set follows IsTuner alone instead of SyncRead.
                            set = m_parameters.IsTuner;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            set = !m_parameters.SyncRead;
                        }
                        break;
                    case CyEPropertyId.ActualCsxTxClockFreq:
                        if (m_parameters.IsTuner || !HasActualCsxTxClockFreq || ActualCsxTxClockFreq <= 0)
                        {
                            continue;
                        }
                        set = true;
                        defValue = CsxTxClockFreq;
                        break;
                    case CyEPropertyId.IsxTxClockFreq:
                        if (!HasIsxTxClockFreq)
                        {
                            continue;
                        }
                        if (IsxTxClockFreq < 0)
                        {
                            set = true;
                            value = Resources.NA;
                            keepValue = true;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            // In the tuner, ISX IDAC auto-calibration raises set even during a
                            // synchronised read.
                            set = !m_parameters.SyncRead || m_settings.IsxIdacAutoCalibrateEnable;
                        }
                        break;
                    case CyEPropertyId.ActualIsxTxClockFreq:
                        if (m_parameters.IsTuner || !HasActualIsxTxClockFreq || ActualIsxTxClockFreq <= 0)
                        {
                            continue;
                        }
                        set = true;
                        defValue = IsxTxClockFreq;
                        break;
                    case CyEPropertyId.ScanResolution:
                        if (!HasScanResolution)
                        {
                            continue;
                        }
                        if (m_settings.IsSmartSenseEnabled)
                        {
                            set = true;
                            value = Resources.SetBySmartSense;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            set = !m_parameters.SyncRead;
                        }
                        break;
                    case CyEPropertyId.NumConversions:
                        if (!HasNumConversions)
                        {
                            continue;
                        }
                        if (m_parameters.IsTuner)
                        {
                            set = !m_parameters.SyncRead;
                        }
                        break;
                    case CyEPropertyId.IdacMod:
                        if (!HasIdacMod)
                        {
                            continue;
                        }
                        // The CSD branch checks SmartSense before auto-calibration. The ISX branch
                        // has no SmartSense check and relies on the ISX auto-calibration flag
                        // alone.
                        switch (Widget.Mode)
                        {
                            case CyESensingMode.CSD:
                                if (m_settings.IsSmartSenseEnabled)
                                {
                                    set = true;
                                    value = Resources.SetBySmartSense;
                                }
                                else if (m_settings.CsdIdacAutoCalibrateEnable)
                                {
                                    set = true;
                                    value = Resources.IdacAutoCalibrated;
                                }
                                else if (m_parameters.IsTuner)
                                {
                                    set = !m_parameters.SyncRead;
                                }
                                break;
                            case CyESensingMode.ISX:
                                if (m_settings.IsxIdacAutoCalibrateEnable)
                                {
                                    set = true;
                                    value = Resources.IdacAutoCalibrated;
                                }
                                else if (m_parameters.IsTuner)
                                {
                                    set = !m_parameters.SyncRead;
                                }
                                break;
                        }
                        defValue = CyConst.C_IDAC_DEF;
                        // On 2D CSD widgets this row is labelled as the column IDAC, pairing it
                        // with RowIdacMod.
                        displayName = Widget.Is2D ? "Column modulator IDAC" : "Modulator IDAC";
                        break;
                    case CyEPropertyId.RowIdacMod:
                        if (!HasRowIdacMod)
                        {
                            continue;
                        }
                        if (m_settings.IsSmartSenseEnabled)
                        {
                            set = true;
                            value = Resources.SetBySmartSense;
                        }
                        else if (m_settings.CsdIdacAutoCalibrateEnable)
                        {
                            set = true;
                            value = Resources.IdacAutoCalibrated;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            set = !m_parameters.SyncRead;
                        }
                        defValue = CyConst.C_IDAC_DEF;
                        break;
                    case CyEPropertyId.WidgetScanTime:
                        if (!m_parameters.IsTuner)
                        {
                            continue;
                        }
                        set = true;
                        break;
                    case CyEPropertyId.IdacGainV1:
                    case CyEPropertyId.IdacGainCsdV2:
                    case CyEPropertyId.IdacGainCsxV2:
                        // All three gain identifiers share this case. The guard drops whichever
                        // one does not fit the tool version and mode. The CSD branch then follows
                        // the IDAC pattern, using IsIdacAutoCalibrateEnabled for the widget's
                        // mode.
                        if ((propId == CyEPropertyId.IdacGainV1 && !HasIdacGainV1) ||
                            (propId == CyEPropertyId.IdacGainCsdV2 && !HasIdacGainCsdV2) ||
                            (propId == CyEPropertyId.IdacGainCsxV2 && !HasIdacGainCsxV2))
                        {
                            continue;
                        }
                        if (Widget.Mode == CyESensingMode.CSD)
                        {
                            if (m_settings.IsSmartSenseEnabled)
                            {
                                set = true;
                                value = Resources.SetBySmartSense;
                            }
                            else if (m_settings.IsIdacAutoCalibrateEnabled(Widget.Mode))
                            {
                                set = true;
                                value = Resources.IdacAutoCalibrated;
                            }
                            else if (m_parameters.IsTuner)
                            {
                                set = !m_parameters.SyncRead;
                            }
                        }
                        else if (m_parameters.IsTuner)
                        {
                            set = !m_parameters.SyncRead;
                        }
                        break;
                    case CyEPropertyId.FingerThreshold:
                        // For the threshold cases, SmartSense auto on a CSD widget replaces the
                        // value with the label. Otherwise set stays false even in the tuner,
                        // except for ON and OFF debounce, which follow SyncRead.
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            set = true;
                            value = Resources.SetBySmartSense;
                        }
                        displayName = Widget.IsProximity ? "Proximity threshold" : "Finger threshold";
                        break;
                    case CyEPropertyId.ProxTouchThreshold:
                        if (!HasProxTouchThreshold)
                        {
                            continue;
                        }
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            set = true;
                            value = Resources.SetBySmartSense;
                        }
                        break;
                    case CyEPropertyId.NoiseThreshold:
                    case CyEPropertyId.NegNoiseThreshold:
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            set = true;
                            value = Resources.SetBySmartSense;
                        }
                        break;
                    case CyEPropertyId.LowBaselineReset:
                        if (!HasLowBaselineReset)
                        {
                            continue;
                        }
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            set = true;
                            value = Resources.SetBySmartSense;
                        }
                        break;
                    case CyEPropertyId.BaselineReset:
                        if (!HasBaselineReset)
                        {
                            continue;
                        }
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            set = true;
                            value = Resources.SetBySmartSense;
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
                            set = true;
                            value = Resources.SetBySmartSense;
                        }
                        // Proximity widgets get a hysteresis default of 15 instead of the declared
                        // 10.
                        if (Widget.IsProximity) defValue = 15;
                        break;
                    case CyEPropertyId.OnDebounce:
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            set = true;
                            value = Resources.SetBySmartSense;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            set = !m_parameters.SyncRead;
                        }
                        break;
                    case CyEPropertyId.OffDebounce:
                        if (!HasOffDebounce)
                        {
                            continue;
                        }
                        if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
                        {
                            set = true;
                            value = Resources.SetBySmartSense;
                        }
                        else if (m_parameters.IsTuner)
                        {
                            set = !m_parameters.SyncRead;
                        }
                        break;
                    case CyEPropertyId.AlpOnThreshold:
                        if (!HasAlpOnThreshold)
                        {
                            continue;
                        }
                        break;
                    case CyEPropertyId.AlpOffThreshold:
                        if (!HasAlpOffThreshold)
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
                    case CyEPropertyId.IirFilter:
                        if (!HasIirFilter)
                        {
                            continue;
                        }
                        set = m_parameters.IsTuner;
                        break;
                    case CyEPropertyId.IirFilterCoeff:
                        if (!HasIirFilterCoeff)
                        {
                            continue;
                        }
                        // After the guard HasIirFilter is true, so this reduces to IsTuner or the
                        // IIR filter being off.
                        set = m_parameters.IsTuner || !HasIirFilter || !IirFilter;
                        break;
                    case CyEPropertyId.MedianFilter:
                        if (!HasMedianFilter)
                        {
                            continue;
                        }
                        set = m_parameters.IsTuner;
                        break;
                    case CyEPropertyId.AverageFilter:
                        if (!HasAverageFilter)
                        {
                            continue;
                        }
                        set = m_parameters.IsTuner;
                        break;
                    case CyEPropertyId.JitterFilter:
                        if (!HasJitterFilter)
                        {
                            continue;
                        }
                        set = m_parameters.IsTuner;
                        break;
                    case CyEPropertyId.BallisticMultiplier:
                        if (!HasBallisticMultiplier)
                        {
                            continue;
                        }
                        // With gesture support, set follows IsTuner. Without it, the row is
                        // dropped in the tuner, and in the configurator set is raised only while
                        // the option is off. An enabled multiplier therefore keeps set false while
                        // GetPropertyError reports it as unsupported. The adaptive IIR case below
                        // follows the same pattern.
                        if (m_parameters.ToolQuery.IsGestureSupported)
                        {
                            set = m_parameters.IsTuner;
                        }
                        else
                        {
                            if (m_parameters.IsTuner)
                            {
                                continue;
                            }
                            set = !BallisticMultiplier;
                        }
                        break;
                    case CyEPropertyId.AIirFilter:
                        if (!HasAIIrFilter)
                        {
                            continue;
                        }
                        if (m_parameters.ToolQuery.IsGestureSupported)
                        {
                            set = m_parameters.IsTuner;
                        }
                        else
                        {
                            if (m_parameters.IsTuner)
                            {
                                continue;
                            }
                            set = !AIirFilter;
                        }
                        break;
                    case CyEPropertyId.AIirPositionMoveTh:
                        if (!HasAIirPositionMoveTh)
                        {
                            continue;
                        }
                        set = !AIirFilter || (m_parameters.IsTuner && !m_parameters.SyncRead);
                        break;
                    case CyEPropertyId.AIirPositionSlowMoveTh:
                        if (!HasAIirPositionSlowMoveTh)
                        {
                            continue;
                        }
                        set = !AIirFilter || (m_parameters.IsTuner && !m_parameters.SyncRead);
                        break;
                    case CyEPropertyId.AIirPositionFastMoveTh:
                        if (!HasAIirPositionFastMoveTh)
                        {
                            continue;
                        }
                        set = !AIirFilter || (m_parameters.IsTuner && !m_parameters.SyncRead);
                        break;
                    case CyEPropertyId.AIirCoeffMaxLimit:
                        if (!HasAIirCoeffMaxLimit)
                        {
                            continue;
                        }
                        set = !AIirFilter || (m_parameters.IsTuner && !m_parameters.SyncRead);
                        break;
                    case CyEPropertyId.AIirCoeffMinLimit:
                        if (!HasAIirCoeffMinLimit)
                        {
                            continue;
                        }
                        set = !AIirFilter || (m_parameters.IsTuner && !m_parameters.SyncRead);
                        break;
                    case CyEPropertyId.AIirCoeffDivisor:
                        if (!HasAIirCoeffDivisor)
                        {
                            continue;
                        }
                        set = !AIirFilter || (m_parameters.IsTuner && !m_parameters.SyncRead);
                        break;
                    case CyEPropertyId.CentroidType:
                        // Kept for CSD touchpads and for CSX touchpads. Every other widget loses
                        // the row.
                        if (!HasCentroidType && !Widget.IsCsxTouchpad)
                        {
                            continue;
                        }
                        if (m_parameters.IsTuner)
                        {
                            set = true;
                        }
                        else if (m_parameters.ToolQuery.IsGestureSupported)
                        {
                            // Outside the tuner with gesture support, set requires a CSX widget on
                            // Csd3x3. Without gesture support, Csd3x3 alone raises it.
                            set = Widget.Mode == CyESensingMode.CSX && CentroidType == CyECentroidType.Csd3x3;
                        }
                        else
                        {
                            set = CentroidType == CyECentroidType.Csd3x3;
                        }
                        break;
                    case CyEPropertyId.CrossCouplingPosTh:
                        if (!HasCrossCouplingPosTh)
                        {
                            continue;
                        }
                        // The centroid parameters raise set in the tuner or on Csd3x3.
                        set = m_parameters.IsTuner || CentroidType == CyECentroidType.Csd3x3;
                        break;
                    case CyEPropertyId.EdgeCorrectionEnable:
                        if (!HasEdgeCorrectionEnable)
                        {
                            continue;
                        }
                        set = m_parameters.IsTuner || CentroidType == CyECentroidType.Csd3x3;
                        break;
                    case CyEPropertyId.EdgeVirtualSensorTh:
                        if (!HasEdgeVirtualSensorTh)
                        {
                            continue;
                        }
                        // The two edge thresholds also raise set while edge correction is off.
                        set = m_parameters.IsTuner || CentroidType == CyECentroidType.Csd3x3 || !EdgeCorrectionEnable;
                        break;
                    case CyEPropertyId.EdgePenultimateTh:
                        if (!HasEdgePenultimateTh)
                        {
                            continue;
                        }
                        set = m_parameters.IsTuner || CentroidType == CyECentroidType.Csd3x3 || !EdgeCorrectionEnable;
                        break;
                    case CyEPropertyId.TwoFingerDetection:
                        if (!HasTwoFingerDetection)
                        {
                            continue;
                        }
                        set = m_parameters.IsTuner || CentroidType == CyECentroidType.Csd3x3;
                        break;
                    case CyEPropertyId.AccelerationCoeff:
                    case CyEPropertyId.SpeedCoeff:
                    case CyEPropertyId.DivisorValue:
                    case CyEPropertyId.SpeedThresholdX:
                    case CyEPropertyId.SpeedThresholdY:
                        if (!HasBallisticMultiplier)
                        {
                            continue;
                        }
                        // All five ballistic parameters share one rule: set is raised while the
                        // multiplier is off.
                        set = !BallisticMultiplier;
                        break;
                    case CyEPropertyId.NumberOfTargets:
                        if (!HasNumberOfTargets)
                        {
                            continue;
                        }
                        // The guard above already ensured HasNumberOfTargets is true, so set is
                        // false here.
                        set = !HasNumberOfTargets;
                        break;
                }

                // In the tuner, every replacement value is dropped unless its case set keepValue.
                // SmartSense and auto-calibration labels therefore appear only outside the tuner,
                // while common clock and NA values appear in both. Every descriptor that reaches
                // this point, including identifiers without a case, is rebuilt through
                // ApplyAttributes.
                if (m_parameters.IsTuner && !keepValue)
                {
                    value = null;
                }
                PropertyDescriptor newPd = ApplyAttributes(pd, set, value, defValue, displayName);
                pdc.Add(newPd);
            }

            return pdc;
        }

        /// <summary>
        /// Returns CyCustErr.Ok for identifiers without a rule. Clock frequencies are delegated to
        /// ClockQuery, IDACs to the CyIdac range check, and gain and threshold rules to the helper
        /// methods below. Rules linking two properties are checked from both properties, so each
        /// member of a pair reports a violation.
        /// </summary>
        protected override CyCustErr GetPropertyError(CyEPropertyId propId)
        {
            CyCustErr err = CyCustErr.Ok;

            switch (propId)
            {
                case CyEPropertyId.FingerCap:
                    err = GetFingerCapError();
                    break;
                case CyEPropertyId.MultiphaseTx:
                    // Only relevant when the option exists, and only an enabled option on a widget
                    // with fewer than four rows is an error.
                    if (HasMultiphaseCsxTx && Widget.RowCount < 4)
                    {
                        if (MultiphaseCsxTx)
                        {
                            err = new CyCustErr(Resources.MultiphaseTxLimit);
                        }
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
                    // ISX widgets use R_IDAC_ISX. Every other widget uses the CSD range chosen by
                    // the IsCsdV2 and IsCsdV1Ver1 tool flags.
                    if (Widget.IsIsx)
                    {
                        err = IdacMod.CheckValidValue(CyConst.R_IDAC_ISX);
                    }
                    else
                    {
                        err = IdacMod.CheckValidValue(CyConst.R_IDAC_CSD(m_parameters.ToolQuery.IsCsdV2, m_parameters.ToolQuery.IsCsdV1Ver1));
                    }
                    break;
                case CyEPropertyId.RowIdacMod:
                    err = RowIdacMod.CheckValidValue(CyConst.R_IDAC_CSD(m_parameters.ToolQuery.IsCsdV2, m_parameters.ToolQuery.IsCsdV1Ver1));
                    break;
                case CyEPropertyId.IdacGainCsdV2:
                case CyEPropertyId.IdacGainCsxV2:
                    err = GetIdacGainV2Error();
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
                // Enabling the multiplier without gesture support takes precedence. Otherwise, the
                // count includes this widget. Once two or more widgets enable the multiplier,
                // every widget checking this property reports the error, whether or not its own
                // multiplier is on.
                case CyEPropertyId.BallisticMultiplier:
                    if (BallisticMultiplier && !m_parameters.ToolQuery.IsGestureSupported)
                    {
                        err = new CyCustErr(Resources.BallisticMultiplierError);
                    }
                    else if (m_parameters.Widgets.Count(w => w.Properties.BallisticMultiplier) > 1)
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
                // Example: move 8, slow 7 and fast 12 make this row report against the slow
                // threshold, and the slow row reports against the move threshold.
                case CyEPropertyId.AIirPositionMoveTh:
                    if (AIirPositionMoveTh > AIirPositionSlowMoveTh)
                    {
                        err = new CyCustErr(String.Format(Resources.ThresholdLessEqualErrFmt, "Position movement threshold", "Position slow movement threshold"));
                    }
                    break;
                case CyEPropertyId.AIirPositionSlowMoveTh:
                    if (AIirPositionSlowMoveTh < AIirPositionMoveTh)
                    {
                        err = new CyCustErr(String.Format(Resources.ThresholdGreaterEqualErrFmt, "Position slow movement threshold", "Position movement threshold"));
                    }
                    else if (AIirPositionSlowMoveTh > AIirPositionFastMoveTh)
                    {
                        err = new CyCustErr(String.Format(Resources.ThresholdLessEqualErrFmt, "Position slow movement threshold", "Position fast movement threshold"));
                    }
                    break;
                case CyEPropertyId.AIirPositionFastMoveTh:
                    if (AIirPositionFastMoveTh < AIirPositionSlowMoveTh)
                    {
                        err = new CyCustErr(String.Format(Resources.ThresholdGreaterEqualErrFmt, "Position fast movement threshold", "Position slow movement threshold"));
                    }
                    break;
                case CyEPropertyId.AIirCoeffMaxLimit:
                    // Both checks run, and the second overwrites the first. With minimum 70,
                    // maximum 65 and divisor 64, only the divisor message remains.
                    if (AIirCoeffMaxLimit <= AIirCoeffMinLimit)
                    {
                        err = new CyCustErr(String.Format(Resources.ThresholdGreaterErrFmt, "IIR coefficient maximum limit", "IIR coefficient minimum limit"));
                    }
                    if (AIirCoeffMaxLimit >= AIirCoeffDivisor)
                    {
                        err = new CyCustErr(String.Format(Resources.ThresholdGreaterErrFmt, "IIR coefficient divisor", "IIR coefficient maximum limit"));
                    }
                    break;
                case CyEPropertyId.AIirCoeffMinLimit:
                    if (AIirCoeffMaxLimit <= AIirCoeffMinLimit)
                    {
                        err = new CyCustErr(String.Format(Resources.ThresholdLessErrFmt, "IIR coefficient minimum limit", "IIR coefficient maximum limit"));
                    }
                    break;
                case CyEPropertyId.AIirCoeffDivisor:
                    if (AIirCoeffMaxLimit >= AIirCoeffDivisor)
                    {
                        err = new CyCustErr(String.Format(Resources.ThresholdGreaterErrFmt, "IIR coefficient divisor", "IIR coefficient maximum limit"));
                    }
                    break;
                case CyEPropertyId.CentroidType:
                    // Only Csd5x5 is checked. Missing gesture support takes precedence over the
                    // CSX message.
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
            }

            return err;
        }

        /// <summary>
        /// Identifiers without an entry return null. The finger, proximity touch and low baseline
        /// reset ranges depend on sizes held in m_settings. NumConversions is computed from the
        /// current clocks.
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
                    // ISX mode uses the Lx-clock helper, and every other mode uses the CSX helper.
                    return Widget.Mode == CyESensingMode.ISX ? GetIsxNumConversionsRange() : GetCsxNumConversionsRange();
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
                    return null;
            }
        }

        /// <summary>
        /// Produces one CyDiffItem per browsable base descriptor, except the ignored identifiers,
        /// pairing the owner found in srcObj with the owner found here. The base GetProperties is
        /// called directly, so the gesture descriptors appended by this class's GetProperties
        /// override are not added by it.
        /// </summary>
        public override IEnumerable<CyDiffItem> GetDiffItems(CyProperties srcObj)
        {
            foreach (PropertyDescriptor pd in base.GetProperties(CyProperties.ATTRS_BROWSABLE))
            {
                bool laneAware = false;
                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(pd);
                switch (propId)
                {
                    // don't care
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
                        continue;

                    // should get by member when smart sense enabled
                    case CyEPropertyId.SenseClockFreq:
                    case CyEPropertyId.RowSenseClockFreq:
                    case CyEPropertyId.ScanResolution:
                        // These are marked lane aware whenever SmartSense is enabled, whatever the
                        // widget's mode.
                        laneAware = m_settings.IsSmartSenseEnabled;
                        break;

                    // should get by member when lane aware
                    case CyEPropertyId.IsxTxClockFreq:
                    case CyEPropertyId.IdacMod:
                    case CyEPropertyId.RowIdacMod:
                        // The Lx clock shares this case with the IDACs. On ISX widgets they are
                        // lane aware only in the tuner with ISX auto-calibration. On other widgets
                        // they are lane aware whenever CSD auto-calibration or SmartSense is on,
                        // in or out of the tuner.
                        if (Widget.IsIsx)
                        {
                            laneAware = m_parameters.IsTuner && m_settings.IsxIdacAutoCalibrateEnable;
                        }
                        else
                        {
                            laneAware = m_settings.CsdIdacAutoCalibrateEnable || m_settings.IsSmartSenseEnabled;
                        }
                        break;

                    // should get by member when lane aware or smart sense enabled
                    case CyEPropertyId.IdacGainV1:
                    case CyEPropertyId.IdacGainCsdV2:
                    case CyEPropertyId.IdacGainCsxV2:
                        // CSX gains become lane aware only through SmartSense, since the
                        // auto-calibration term requires a CSD widget.
                        laneAware = (Widget.IsCsd && m_settings.CsdIdacAutoCalibrateEnable) || m_settings.IsSmartSenseEnabled;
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
                        // Thresholds and debounces are lane aware only on CSD widgets under
                        // SmartSense auto, matching the cases where FilterProperties shows the
                        // SmartSense label.
                        laneAware = Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled;
                        break;
                }

                // Owners are resolved on both sides, so each item refers to the object that
                // actually holds the property in each widget.
                yield return new CyDiffItem(srcObj.GetOwner(pd), GetOwner(pd), pd, laneAware);
            }
            if (HasFingerCap)
            {
                // FingerCap is looked up by name from this type's descriptors and compared with
                // laneAware false. The null check covers a lookup that finds no descriptor.
                PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(CyWidgetProperties))["FingerCap"];
                if (pd != null)
                {
                    yield return new CyDiffItem(srcObj.GetOwner(pd), GetOwner(pd), pd, false);
                }
            }
            yield break;
        }
        #endregion

        /// <summary>
        /// Matches only descriptors whose component type derives directly from CyGestureProperties,
        /// comparing exact runtime types against the widget's gesture objects. A null descriptor, a
        /// deeper subclass or an unmatched type resolves to this object.
        /// </summary>
        public override CyProperties GetOwner(PropertyDescriptor pd)
        {
            if (pd != null)
            {
                Type type = pd.ComponentType;
                if (type.BaseType == typeof(CyGestureProperties))
                {
                    foreach (CyGestureProperties props in GetGestureProps())
                    {
                        if (type == props.GetType())
                        {
                            return props;
                        }
                    }
                }
            }
            return this;
        }

        public IEnumerable<CyGestureProperties> GetGestureProps()
        {
            // Returns the widget's gesture property objects as they are, so Widget and its
            // Gestures must be non-null.
            return Widget.Gestures.Properties;
        }

        /// <summary>
        /// Refreshes the readonly property for IIdac and RowIdac based on the IDAC AutoCalibration
        /// </summary>
        public void UpdateIdacs()
        {
            switch (Widget.Mode)
            {
                case CyESensingMode.ISX:
                    // ISX: both IDACs take their read-only flag from ISX auto-calibration, and
                    // multi-frequency scan is forced off for both.
                    bool flag = m_settings.IsxIdacAutoCalibrateEnable;

                    this.IdacMod.IsReadonly = flag;
                    this.RowIdacMod.IsReadonly = flag;
                    this.IdacMod.IsMultiFreqScan = false;
                    this.RowIdacMod.IsMultiFreqScan = false;
                    break;
                default:
                    // Every other mode follows the CSD auto-calibration flag and the global
                    // multi-frequency scan flag. The row IDAC is updated even on widgets where
                    // HasRowIdacMod is false.
                    bool toolFlag = m_settings.CsdIdacAutoCalibrateEnable;
                    bool multiFreqScan = m_settings.MultiFreqScanEnable;
                    this.IdacMod.IsReadonly = toolFlag;
                    this.RowIdacMod.IsReadonly = toolFlag;
                    this.IdacMod.IsMultiFreqScan = multiFreqScan;
                    this.RowIdacMod.IsMultiFreqScan = multiFreqScan;
                    break;
            }
        }

        #region Range helpers

        public CyCustErr GetIdacGainV2Error()
        {
            CyCustErr err = CyCustErr.Ok;
            // Only V2 tools without the Ver2 gain set reject _1200. V1 tools and Ver2 tools always
            // return Ok. The value checked follows the widget's mode through IdacGainV2, so the
            // CSD and CSX gain rows both get the same answer.
            if (HasIdacGainV2 && !HasIdacGainV2Ver2)
            {
                if (IdacGainV2 == CyEIdacGainV2Prop._1200)
                {
                    err = new CyCustErr(Resources.IdacGainV2PropertyError);
                }
            }
            return err;
        }

        /// <summary>
        /// for csx - maximum is: 65535 * txclk / modclk
        /// </summary>
        public CyRange GetCsxNumConversionsRange()
        {
            // Starts from the static R_NUM_CONVERSIONS range and can only lower its maximum.
            // Example with clocks in the same unit: Tx 300 and modulator 48000 give (int)(65535 *
            // 300 / 48000) = 409. If 409 is below the static maximum, the result is (min(default,
            // 409), min, 409). A modulator or Tx clock of zero or less leaves the static range.
            CyRange range = CyConst.R_NUM_CONVERSIONS;

            double modClkFreq = m_parameters.ClockQuery.ActualCsxModClockFreq;  // modclk
            if (modClkFreq > 0)
            {
                // With the common Tx clock enabled, the actual common frequency from ClockQuery is
                // used. Otherwise this widget's ActualCsxTxClockFreq is used.
                double widgetTxClockFreq = m_settings.CsxCommonTxClockEnable ? m_parameters.ClockQuery.ActualCsxTxClockFreq : ActualCsxTxClockFreq;
                if (widgetTxClockFreq > 0)
                {
                    int maxValue = (int)(65535D * widgetTxClockFreq / modClkFreq);
                    if (maxValue < range.Max)
                    {
                        range = new CyRange(Math.Min(range.Default, maxValue), range.Min, maxValue);
                    }
                }
            }
            return range;
        }

        /// <summary>
        /// for isx - maximum is: 65535 * lxclk / modclk
        /// </summary>
        public CyRange GetIsxNumConversionsRange()
        {
            CyRange range = CyConst.R_NUM_CONVERSIONS;

            double modClkFreq = m_parameters.ClockQuery.ActualIsxModClockFreq;  // modclk
            if (modClkFreq > 0)
            {
                // The ISX variant has no common clock option and always uses this widget's actual
                // Lx clock.
                double widgetTxClockFreq = ActualIsxTxClockFreq;
                if(widgetTxClockFreq > 0)
                {
                    int maxValue = (int)(65535D * widgetTxClockFreq / modClkFreq);
                    if (maxValue < range.Max)
                    {
                        range = new CyRange(Math.Min(range.Default, maxValue), range.Min, maxValue);
                    }
                }
            }
            return range;
        }

        public CyCustErr GetNoiseThresholdRangeError()
        {
            CyCustErr err = CyCustErr.Ok;
            // Skipped for CSD widgets under SmartSense auto, where these thresholds carry the
            // SmartSense label. The result is built as a warning by prefixing
            // Resources.WarningPrefix.
            if (!Widget.IsCsd || !m_settings.IsSmartSenseAutoEnabled)
            {
                // Example: the defaults 10 + 40 = 50 stay below 100 and pass. A finger threshold
                // of 50 gives 50 ≥ 50 and triggers the warning.
                if (Hysteresis + NoiseThreshold >= FingerThreshold)
                {
                    err = new CyCustErr("{0}: {1}", Resources.WarningPrefix, Resources.NoiseThresholdWarning);
                }
            }
            return err;
        }

        public CyCustErr GetHysteresisRangeError()
        {
            CyCustErr err = CyCustErr.Ok;
            if (!Widget.IsCsd || !m_settings.IsSmartSenseAutoEnabled)
            {
                // (FingerThreshold + 1) / 2 is integer division, so it is half the finger
                // threshold rounded up. A finger threshold of 100 gives 50, so hysteresis 49
                // passes and 50 warns; 101 gives 51.
                if (Hysteresis >= (FingerThreshold + 1) / 2)
                {
                    err = new CyCustErr("{0}: {1}", Resources.WarningPrefix, Resources.HysteresisWarning);
                }
            }
            return err;
        }

        public CyCustErr GetAlpThresholdError()
        {
            CyCustErr err = CyCustErr.Ok;
            // Equal ALP thresholds pass, and so do the defaults 20 and 60. No error is reported
            // while the ALP filter is off for this widget.
            if (HasAlpOffThreshold && AlpOffThreshold > AlpOnThreshold)
            {
                err = new CyCustErr(Resources.AlpThresholdErrFmt, "ALP OFF threshold", "ALP ON threshold");
            }
            return err;
        }
        #endregion

        #region CalcCaps
        /// <summary>
        /// Re-applies the current value through UpdateFingerCap(double). After a switch to
        /// SmartSense manual, this snaps an existing value onto the allowed list.
        /// </summary>
        public void UpdateFingerCap()
        {
            UpdateFingerCap(FingerCap);
        }

        public void UpdateFingerCapWithinRange()
        {
            // Acts only on CSD widgets in SmartSense auto, and only when GetFingerCapError's
            // result differs from CyCustErr.OK. Example: 1.3 is clamped to FINGER_CAP_MAX, giving
            // 1. Likewise 0.05 is clamped to FINGER_CAP_MIN, which the setter turns into
            // floor((0.1 + 0.00001) * 50) / 50 = 0.1.
            if (Widget.IsCsd && m_settings.CsdTuningMode == CyECsdTuningMode.SmartSenseAuto)
            {
                if (NorleNo.Extensions.Common.CyCustErr.OK != GetFingerCapError())
                {
                    if (FingerCap < FINGER_CAP_MIN)
                    {
                        FingerCap = FINGER_CAP_MIN;
                    }
                    else if (FingerCap > FINGER_CAP_MAX)
                    {
                        FingerCap = FINGER_CAP_MAX;
                    }
                }
            }
        }

        public void UpdateFingerCap(double newFingerCap)
        {
            // List snapping happens only for CSD widgets in SmartSense manual. In every other case
            // the value goes straight to the FingerCap setter. Min() throws an
            // InvalidOperationException if C_FINGER_CAP_VALUES returns an empty list.
            if (Widget.IsCsd && m_settings.CsdTuningMode == CyECsdTuningMode.SmartSenseManual)
            {
                double minFingerCap = CyConst.C_FINGER_CAP_VALUES(m_settings.CsdTuningMode).Min();
                if (newFingerCap < minFingerCap)
                {
                    newFingerCap = minFingerCap;
                }

                // Starting at -1 makes the first entry win its comparison for any positive input.
                // The loop stops at the first entry above the input plus 1E-5. For an ascending
                // list this keeps the largest entry not above the input. Example: with 0.1, 0.2,
                // 0.3 and input 0.27, it keeps 0.1, then 0.2, stops at 0.3 and picks 0.2.
                double fingerCap = -1;
                foreach (double cap in CyConst.C_FINGER_CAP_VALUES(m_settings.CsdTuningMode))
                {
                    if (cap > newFingerCap + 1E-5)
                    {
                        break;
                    }
                    if (Math.Abs(cap - newFingerCap) < Math.Abs(fingerCap - newFingerCap))
                    {
                        fingerCap = cap;
                    }
                }
                if (fingerCap > 0)
                {
                    newFingerCap = fingerCap;
                }
            }
            // The setter still applies its 0.02 pF snapping to whatever value reaches this point.
            FingerCap = newFingerCap;
        }

        public NorleNo.Extensions.Common.CyCustErr GetFingerCapError()
        {
            CyCustErr err = NorleNo.Extensions.Common.CyCustErr.Ok;
            // Only checked when the row exists and SmartSense auto is enabled. Values within 1E-5
            // outside 0.1 to 1 pF still pass.
            if (HasFingerCap && m_settings.IsSmartSenseAutoEnabled)
            {
                double min = FINGER_CAP_MIN, max = FINGER_CAP_MAX;
                if (FingerCap < min - 1E-5 || FingerCap > max + 1E-5)
                {
                    err = new CyCustErr(String.Format(Resources.FingerCapOutOfRangeFmt, min, max));
                }
            }
            return err;
        }

        private static int GetMaxAllowedSenseClockDivider(CyEScanResolution resolution)
        {
            // The byte cast takes the enum's underlying value n, and the result is 2^n − 1. For
            // example, an underlying value of 8 gives 255.
            return (int)Math.Pow(2, (byte)resolution) - 1;
        }

        public NorleNo.Extensions.Common.CyCustErr GetScanResolutionError()
        {
            CyCustErr err = CyCustErr.Ok;
            // for csd v2 + non-lane aware
            if (m_parameters.ToolQuery.IsCsdV2 && HasScanResolution)
            {
                // Applies only to V2 tools and CSD widgets. The larger of the column divider and,
                // for 2D widgets, the row divider is compared against the resolution limit.
                // Example: dividers 100 and 300 against a limit of 255 give an error. A widget
                // with neither clock keeps 0 and passes.
                int dividerValue = 0;
                if (HasSenseClockFreq)
                {
                    int clockDivider = m_parameters.ClockQuery.GetWidgetClockDivider(Widget);    // for lane 0
                    dividerValue = Math.Max(dividerValue, clockDivider);
                }
                if (HasRowSenseClockFreq)
                {
                    int clockDivider = m_parameters.ClockQuery.GetWidgetRowClockDivider(Widget); // for lane 1
                    dividerValue = Math.Max(dividerValue, clockDivider);
                }

                int maxValue = GetMaxAllowedSenseClockDivider(ScanResolution);
                if (dividerValue > maxValue)
                {
                    err = new CyCustErr(Resources.ScanResolutionErr);
                }
            }
            return err;
        }
        #endregion

        #region ClockFreqFixups
        public void FixupCsxTxClockFreq()
        {
            // Only with multi-frequency scan enabled. The widget's value is then replaced by the
            // shared multi-scan frequency; otherwise it is left as set.
            if(m_settings.MultiFreqScanEnable)
            {
                CsxTxClockFreq = m_parameters.ClockQuery.GetMultiScanCsxTxClockFreq();
            }
        }

        public void FixupIsxTxClockFreq()
        {
            // Same rule for the ISX Lx clock, using the multi-scan ISX frequency from ClockQuery.
            if (m_settings.MultiFreqScanEnable)
            {
                IsxTxClockFreq = m_parameters.ClockQuery.GetMultiScanIsxTxClockFreq();
            }
        }
        #endregion

        #region CalcTimes
        public void UpdateScanTime()
        {
            // Sums the sensor scan times in microseconds and shows each time in milliseconds, with
            // up to two decimals in the invariant culture. Example: sensors at 1234.5 µs and 800
            // µs show "1.23" and "0.8", and the widget shows "2.03".
            double totalScanTimeUsec = 0;
            foreach (CySensor sensor in Widget.Sensors)
            {
                double scanTimeUsec = sensor.Properties.CalculateScanTimeUsec();
                // A sensor with a scan time of zero or less shows NA and adds nothing to the
                // total.
                if (scanTimeUsec > 0)
                {
                    sensor.Properties.ScanTime = String.Format(CultureInfo.InvariantCulture, "{0:0.##}", scanTimeUsec/1000);
                    totalScanTimeUsec += scanTimeUsec;
                }
                else
                {
                    sensor.Properties.ScanTime = Resources.NA;
                }
            }
            // With no sensors, or none with a positive time, the widget's ScanTime becomes NA as
            // well.
            if (totalScanTimeUsec > 0)
            {
                ScanTime = String.Format(CultureInfo.InvariantCulture, "{0:0.##}", totalScanTimeUsec/1000);
            }
            else
            {
                ScanTime = Resources.NA;
            }
        }
        #endregion

        #region IListProvider Members

        List<double> ICyListProvider<double>.GetValueList(CyEPropertyId propId)
        {
            // Both sense clocks share the same suggested list. Identifiers other than the four
            // list-converted properties return null.
            switch (propId)
            {
                case CyEPropertyId.SenseClockFreq:
                case CyEPropertyId.RowSenseClockFreq:
                    return m_parameters.ClockQuery.SuggestedSenseClockFreqs;
                case CyEPropertyId.CsxTxClockFreq:
                    return m_parameters.ClockQuery.SuggestedCsxTxClockFreqs;
                case CyEPropertyId.IsxTxClockFreq:
                    return m_parameters.ClockQuery.SuggestedIsxTxClockFreqs;
                case CyEPropertyId.FingerCap:
                    return CyConst.C_FINGER_CAP_VALUES(m_settings.CsdTuningMode);
                default:
                    return null;
            }
        }

        public bool AllowsCustomValues(CyEPropertyId propId)
        {
            // All four clock frequencies accept typed values, which GetPropertyError then checks
            // against ClockQuery. Finger capacitance accepts typed values only under SmartSense
            // auto, where GetFingerCapError range-checks them.
            switch (propId)
            {
                case CyEPropertyId.SenseClockFreq:
                case CyEPropertyId.RowSenseClockFreq:
                case CyEPropertyId.CsxTxClockFreq:
                case CyEPropertyId.IsxTxClockFreq:
                    return true;
                case CyEPropertyId.FingerCap:
                    return m_settings.IsSmartSenseAutoEnabled;
                default:
                    return false;
            }
        }
        #endregion
    }
}
