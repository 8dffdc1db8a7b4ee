/*
 * Describes one widget's configuration structure in flash for the generated C code, as an ordered
 * list of registers that each carry a C initializer expression. The constructor sets the
 * structure's names and then calls Initialize. Collect builds the registers, including the
 * single-bit fields packed into StaticConfig. SetValues fills them from the widget's properties
 * and the component settings. Whether a field exists depends on conditions over all widgets or the
 * component parameters. Whether it gets a real initializer or a zero or null one depends on this
 * widget alone, through the private Has…Macro properties and the Get…Macro helpers.
 */
using System;
using System.Linq;
using System.Text;
using NorleNo.Extensions.Common;

namespace CapSense.RegisterMap
{
    /// <summary>
    /// Each register pairs a size and names with an optional C type (ApiType), a C expression
    /// (Macro) and, for computed constants, a ValueString that holds a multi-line C expression.
    /// </summary>
    public class CyRegFlashWidget : CyRegWidgetBase
    {
        /// <summary>
        /// Macro, Widget and m_instanceName come from the base class, so the base constructor must
        /// have run before these names are built.
        /// </summary>
        public CyRegFlashWidget(CyParameters parameters, CyWidget widget)
            : base(parameters, widget)
        {
            // Set other attributes
            BaseName = string.Format("{0}_FLASH_STRUCT", Macro);
            Description = string.Format("{0} widget FLASH structure", Widget.Name);
            ApiType = string.Format("{0}_{1}", m_instanceName, "FLASH_WD_STRUCT");

            // Initialize comes last so that whatever it does already sees the names set above.
            Initialize();
        }

        public CyRegister Ptr2SnsFlash { get; private set; }
        public CyRegister Ptr2WdgtRam { get; private set; }
        public CyRegister Ptr2SnsRam { get; private set; }
        public CyRegister Ptr2FltrHistory { get; private set; }
        public CyRegister Ptr2DebounceArr { get; private set; }
        /// <summary>
        /// StaticConfig holds no macro of its own; its content is the fifteen one-bit fields below,
        /// appended to it in Collect.
        /// </summary>
        public CyRegister StaticConfig { get; private set; }
        public CyRegBitField Diplexing { get; private set; }
        public CyRegBitField SnsFreq { get; private set; }
        public CyRegBitField GangedSns { get; private set; }
        public CyRegBitField SharedIo { get; private set; }
        public CyRegBitField PosIirFilter { get; private set; }
        public CyRegBitField PosMedianFilter { get; private set; }
        public CyRegBitField PosAverageFilter { get; private set; }
        public CyRegBitField PosJitterFilter { get; private set; }
        public CyRegBitField MultiphaseTx { get; private set; }
        public CyRegBitField AIirFilter { get; private set; }
        public CyRegBitField Ballistic { get; private set; }
        public CyRegBitField Centroid3x3 { get; private set; }
        public CyRegBitField Centroid5x5 { get; private set; }
        public CyRegBitField EdgeCorrection { get; private set; }
        public CyRegBitField TwoFingerDetection { get; private set; }
        public CyRegister TotalNumSns { get; private set; }
        public CyRegister WdgtType { get; private set; }
        public CyRegister Csdblk { get; private set; }
        public CyRegister SlotIndex { get; private set; }
        public CyRegister SenseMethod { get; private set; }
        public CyRegister NumCols { get; private set; }
        public CyRegister NumRows { get; private set; }
        public CyRegister XResolution { get; private set; }
        public CyRegister YResolution { get; private set; }
        public CyRegister XCentroidMultiplier { get; private set; }
        public CyRegister YCentroidMultiplier { get; private set; }
        public CyRegister Ptr2SnsCpArr { get; private set; }
        public CyRegister Ptr2NoiseEnvlp { get; private set; }
        public CyRegister Ptr2DiplexTable { get; private set; }
        public CyRegister Ptr2CsxTouchpad { get; private set; }
        public CyRegister Ptr2PosHistory { get; private set; }
        public CyRegister Ptr2TxMultiphaseCoeff { get; private set; }
        public CyRegister TxMultiphaseSign { get; private set; }
        public CyRegister IirFilterCoeff { get; private set; }
        public CyRegister NumberOfTargets { get; private set; }

        /// <summary>
        /// These gates decide whether a field is added at all. Most look at the whole widget
        /// collection (m_widgets) or the component parameters rather than at this widget. So a
        /// field such as XResolution is present whenever any widget has centroids, even for a
        /// widget that has none; such a widget then gets a zero initializer.
        /// </summary>
        public bool HasCsdBlk { get { return m_parameters.IsDualBlock(); } }
        public bool HasSlotIndex { get { return m_parameters.IsDualBlock(); } }
        public bool HasSenseMethod { get { return m_widgets.HasMultipleSensingMethods(); } }
        public bool HasNumRows { get { return m_widgets.HasDualWidgets; } }
        public bool HasXResolution { get { return m_widgets.HasCentroids; } }
        public bool HasYResolution { get { return m_widgets.HasTouchpads; } }
        public bool HasXCentroidMultiplier { get { return m_widgets.HasCentroids; } }
        public bool HasYCentroidMultiplier { get { return m_widgets.HasTouchpads; } }
        public bool HasTxMultiphaseSign { get { return m_widgets.HasMultiphaseCsxTxWidgets; } }
        /// <summary>
        /// True if at least one widget in the collection reports an IIR filter coefficient
        /// property; an empty collection gives false.
        /// </summary>
        public bool HasIirFilterCoeff { get { return m_widgets.Any(w => w.Properties.HasIirFilterCoeff); } }

        /// <summary>
        /// Gated by the self-test sensor-capacitance setting alone, independent of any widget's
        /// type or mode.
        /// </summary>
        public bool HasPtr2SnsCpArr { get { return m_parameters.IsSelfTestSnsCapEnabled; } }
        /// <summary>
        /// The documentation mode forces the noise-envelope pointer to be present even without CSD
        /// widgets or SmartSense auto-tuning, so the generated docs show the full structure.
        /// </summary>
        public bool HasPtr2NoiseEnvlp { get { return (m_settings.HasCsdWidgets && m_settings.IsSmartSenseAutoEnabled) || m_doxygenMode; } }
        public bool HasPtr2DiplexTable { get { return m_widgets.HasDiplexedWidgets; } }
        public bool HasPtr2CsxTouchpad { get { return m_widgets.HasCsxTouchpads; } }
        public bool HasPtr2PosHistory { get { return m_widgets.Any(w => w.HasAnyPositionFilter); } }
        public bool HasPtr2TxMultiphaseCoeff { get { return m_widgets.HasMultiphaseCsxTxWidgets; } }
        public bool HasNumberOfTargets { get { return m_widgets.HasNumberOfTargets; } }

        /// <summary>
        /// Registers are added in the order of the Append calls below, so moving a block changes
        /// the order of fields in the structure. The optional blocks keep their place relative to
        /// the fixed ones.
        /// </summary>
        protected override void Collect()
        {
            // Pointer fields are declared 32 bits wide and given an explicit C pointer type.
            // SkipMacro is set so the expression from the Get…Macro helper is used as the
            // initializer directly.
            Ptr2SnsFlash = new CyRegister(CyERegSize.UInt32, "PTR2SNS_FLASH", "ptr2SnsFlash");
            Ptr2SnsFlash.ApiType = "void const *";
            Ptr2SnsFlash.Macro = GetPtr2SnsFlashMacro();
            Ptr2SnsFlash.SkipMacro = true;
            Append(Ptr2SnsFlash);

            Ptr2WdgtRam = new CyRegister(CyERegSize.UInt32, "PTR2WD_RAM", "ptr2WdgtRam");
            Ptr2WdgtRam.ApiType = "void *";
            Ptr2WdgtRam.Macro = GetPtr2WdgtRamMacro();
            Ptr2WdgtRam.SkipMacro = true;
            Append(Ptr2WdgtRam);

            Ptr2SnsRam = new CyRegister(CyERegSize.UInt32, "PTR2SNS_RAM", "ptr2SnsRam");
            // The RAM sensor pointer is typed against the instance-prefixed sensor RAM struct
            // rather than void, so its C type follows the instance name.
            Ptr2SnsRam.ApiType = string.Format("{0}_{1} *", m_instanceName, "RAM_SNS_STRUCT");
            Ptr2SnsRam.Macro = GetPtr2SnsRamMacro();
            Ptr2SnsRam.SkipMacro = true;
            Append(Ptr2SnsRam);

            Ptr2FltrHistory = new CyRegister(CyERegSize.UInt32, "PTR2FLTR_HISTORY", "ptr2FltrHistory");
            Ptr2FltrHistory.ApiType = "void *";
            Ptr2FltrHistory.Macro = GetFilterHistoryMacro();
            Ptr2FltrHistory.SkipMacro = true;
            Append(Ptr2FltrHistory);

            Ptr2DebounceArr = new CyRegister(CyERegSize.UInt32, "PTR2DEBOUNCE", "ptr2DebounceArr");
            Ptr2DebounceArr.ApiType = "uint8 *";
            Ptr2DebounceArr.Macro = GetDebounceArrMacro();
            Ptr2DebounceArr.SkipMacro = true;
            Append(Ptr2DebounceArr);

            // StaticConfig is the only register here without a macro or ApiType; its value comes
            // entirely from its bit fields.
            StaticConfig = new CyRegister(CyERegSize.UInt32, "STATIC_CONFIG", "staticConfig");
            Append(StaticConfig);

            // Bits go to StaticConfig in append order: SnsFreq is appended before Diplexing even
            // though the Diplexing property is declared first. Reordering these Append calls
            // changes the bit layout.
            SnsFreq = new CyRegBitField(1, "SNS_FREQ");
            StaticConfig.Append(SnsFreq);

            Diplexing = new CyRegBitField(1, "DIPLEXING");
            StaticConfig.Append(Diplexing);

            GangedSns = new CyRegBitField(1, "GANGED_SNS");
            StaticConfig.Append(GangedSns);

            SharedIo = new CyRegBitField(1, "SHARED_IO");
            StaticConfig.Append(SharedIo);

            PosIirFilter = new CyRegBitField(1, "POS_IIR_FILTER");
            StaticConfig.Append(PosIirFilter);

            PosMedianFilter = new CyRegBitField(1, "POS_MEDIAN_FILTER");
            StaticConfig.Append(PosMedianFilter);

            PosAverageFilter = new CyRegBitField(1, "POS_AVERAGE_FILTER");
            StaticConfig.Append(PosAverageFilter);

            PosJitterFilter = new CyRegBitField(1, "POS_JITTER_FILTER");
            StaticConfig.Append(PosJitterFilter);

            MultiphaseTx = new CyRegBitField(1, "MULTIPHASE_TX");
            StaticConfig.Append(MultiphaseTx);

            AIirFilter = new CyRegBitField(1, "AIIR_FILTER");
            StaticConfig.Append(AIirFilter);

            Ballistic = new CyRegBitField(1, "BALLISTIC");
            StaticConfig.Append(Ballistic);

            Centroid3x3 = new CyRegBitField(1, "CENTROID_3X3");
            StaticConfig.Append(Centroid3x3);

            Centroid5x5 = new CyRegBitField(1, "CENTROID_5X5");
            StaticConfig.Append(Centroid5x5);

            EdgeCorrection = new CyRegBitField(1, "EDGE_CORRECTION");
            StaticConfig.Append(EdgeCorrection);

            TwoFingerDetection = new CyRegBitField(1, "TWO_FINGER_DETECTION");
            StaticConfig.Append(TwoFingerDetection);

            // Sensor count is 16 bits and widget type 8 bits. Both take their initializer from
            // macros that do not depend on any gate.
            TotalNumSns = new CyRegister(CyERegSize.UInt16, "TOTAL_NUM_SNS", "totalNumSns");
            TotalNumSns.Macro = GetNumSensorsMacro();
            TotalNumSns.SkipMacro = true;
            Append(TotalNumSns);

            WdgtType = new CyRegister(CyERegSize.UInt8, "TYPE", "wdgtType");
            WdgtType.Macro = GetWidgetTypeMacro();
            WdgtType.SkipMacro = true;
            Append(WdgtType);

            // The CSD block and slot index fields exist only when the parameters report a
            // dual-block configuration.
            if (HasCsdBlk)
            {
                Csdblk = new CyRegister(CyERegSize.UInt8, "CSD_BLOCK", "csdblk");
                Append(Csdblk);
            }

            if (HasSlotIndex)
            {
                SlotIndex = new CyRegister(CyERegSize.UInt16, "SLOT_INDEX", "slotIndex");
                Append(SlotIndex);
            }

            if (HasSenseMethod)
            {
                SenseMethod = new CyRegister(CyERegSize.UInt8, "SENSE_METHOD", "senseMethod");
                SenseMethod.Macro = GetSenseMethodMacro();
                SenseMethod.SkipMacro = true;
                Append(SenseMethod);
            }

            // NumCols is always present and, unlike the other fixed fields, keeps SkipMacro at its
            // default value.
            NumCols = new CyRegister(CyERegSize.UInt8, "NUM_COLS", "numCols");
            NumCols.Macro = GetNumColsMacro();
            Append(NumCols);

            // NumRows appears when any widget in the collection has dual dimensions. SkipMacro is
            // cleared only when this particular widget has the row macro; otherwise the row-count
            // helper supplies the initializer.
            if (HasNumRows)
            {
                NumRows = new CyRegister(CyERegSize.UInt8, "NUM_ROWS", "numRows");
                NumRows.Macro = GetNumRowsMacro();
                NumRows.SkipMacro = !HasNumRowsMacro;
                Append(NumRows);
            }

            if (HasXResolution)
            {
                XResolution = new CyRegister(CyERegSize.UInt16, "X_RESOLUTION", "xResolution");
                XResolution.Macro = GetXResolutionMacro();
                // The same pattern applies to every optional scalar: the collection-wide gate adds
                // the field, and the per-widget Has…Macro flag chooses between the default macro
                // and the helper's "0u".
                XResolution.SkipMacro = !HasXResolutionMacro;
                Append(XResolution);
            }

            if (HasYResolution)
            {
                YResolution = new CyRegister(CyERegSize.UInt16, "Y_RESOLUTION", "yResolution");
                YResolution.Macro = GetYResolutionMacro();
                YResolution.SkipMacro = !HasYResolutionMacro;
                Append(YResolution);
            }

            if (HasXCentroidMultiplier)
            {
                XCentroidMultiplier = new CyRegister(CyERegSize.UInt32, "X_CENT_MULT", "xCentroidMultiplier");
                XCentroidMultiplier.Macro = GetXCentroidMultiplierMacro();
                XCentroidMultiplier.SkipMacro = !HasXCentroidMultiplierMacro;
                // The centroid multipliers also carry a ValueString: a multi-line C expression
                // built from the resolution and sensor-count macros, which lets the multiplier be
                // computed by the C preprocessor rather than stored as a literal.
                XCentroidMultiplier.ValueString = GetXCentroidMultiplierValueString();
                Append(XCentroidMultiplier);
            }

            if (HasYCentroidMultiplier)
            {
                YCentroidMultiplier = new CyRegister(CyERegSize.UInt32, "Y_CENT_MULT", "yCentroidMultiplier");
                YCentroidMultiplier.Macro = GetYCentroidMultiplierMacro();
                YCentroidMultiplier.SkipMacro = !HasYCentroidMultiplierMacro;
                YCentroidMultiplier.ValueString = GetYCentroidMultiplierValueString();
                Append(YCentroidMultiplier);
            }

            if (HasPtr2SnsCpArr)
            {
                Ptr2SnsCpArr = new CyRegister(CyERegSize.UInt32, "PTR2SNS_CP", "ptr2SnsCpArr");
                Ptr2SnsCpArr.ApiType = "uint32 *";
                Ptr2SnsCpArr.Macro = GetSnsCpMacro();
                Ptr2SnsCpArr.SkipMacro = true;
                Append(Ptr2SnsCpArr);
            }

            if (HasPtr2NoiseEnvlp)
            {
                Ptr2NoiseEnvlp = new CyRegister(CyERegSize.UInt32, "PTR2NOISE_ENVLP", "ptr2NoiseEnvlp");
                // The noise envelope pointer is typed with a struct name that has no instance
                // prefix, unlike the CSX touchpad and sensor RAM pointers.
                Ptr2NoiseEnvlp.ApiType = string.Format("{0} *", "SMARTSENSE_CSD_NOISE_ENVELOPE_STRUCT");
                Ptr2NoiseEnvlp.Macro = GetNoiseEnvelopeMacro();
                Ptr2NoiseEnvlp.SkipMacro = true;
                Append(Ptr2NoiseEnvlp);
            }

            if (HasPtr2DiplexTable)
            {
                Ptr2DiplexTable = new CyRegister(CyERegSize.UInt32, "PTR2DIPLEX_TABLE", "ptr2DiplexTable");
                Ptr2DiplexTable.ApiType = "const uint8 *";
                Ptr2DiplexTable.Macro = GetDiplexTableMacro();
                Ptr2DiplexTable.SkipMacro = true;
                Append(Ptr2DiplexTable);
            }

            if (HasPtr2CsxTouchpad)
            {
                Ptr2CsxTouchpad = new CyRegister(CyERegSize.UInt32, "PTR2CSX_TOUCHPAD", "ptr2CsxTouchpad");
                Ptr2CsxTouchpad.ApiType = string.Format("{0}_{1} *", m_instanceName, "CSX_TOUCHPAD_DATA_STRUCT");
                Ptr2CsxTouchpad.Macro = GetPtr2CsxTouchpadMacro();
                Ptr2CsxTouchpad.SkipMacro = true;
                Append(Ptr2CsxTouchpad);
            }

            if (HasPtr2PosHistory)
            {
                Ptr2PosHistory = new CyRegister(CyERegSize.UInt32, "PTR2POS_HISTORY", "ptr2PosHistory");
                Ptr2PosHistory.ApiType = "void *";
                Ptr2PosHistory.Macro = GetPtr2PosHistoryMacro();
                Ptr2PosHistory.SkipMacro = true;
                Append(Ptr2PosHistory);
            }

            if (HasPtr2TxMultiphaseCoeff)
            {
                Ptr2TxMultiphaseCoeff = new CyRegister(CyERegSize.UInt32, "PTR2MPTX_TABLE", "ptr2TxMultiphaseCoeff");
                Ptr2TxMultiphaseCoeff.ApiType = "const int16 *";
                Ptr2TxMultiphaseCoeff.Macro = GetPtr2TxMultiphaseCoeffMacro();
                Ptr2TxMultiphaseCoeff.SkipMacro = true;
                Append(Ptr2TxMultiphaseCoeff);
            }

            if (HasTxMultiphaseSign)
            {
                TxMultiphaseSign = new CyRegister(CyERegSize.UInt32, "MPTX_SIGN", "txMultiphaseSign");
                TxMultiphaseSign.Macro = GetTxMultiphaseSignMacro();
                TxMultiphaseSign.SkipMacro = !HasTxMultiphaseSignMacro;
                // The multiphase Tx sign is a precomputed constant, so its ValueString is a
                // hexadecimal literal rather than an expression.
                TxMultiphaseSign.ValueString = GetTxMultiphaseSignValueString();
                Append(TxMultiphaseSign);
            }

            if (HasIirFilterCoeff)
            {
                // The IIR coefficient field is one byte; SetValues puts 128 into it whenever the
                // IIR filter is off.
                IirFilterCoeff = new CyRegister(CyERegSize.UInt8, "IIR_FILTER_COEFF", "iirFilterCoeff");
                IirFilterCoeff.Macro = GetIirFilterCoeffMacro();
                IirFilterCoeff.SkipMacro = !HasIirFilterCoeffMacro;
                Append(IirFilterCoeff);
            }
        }

        /// <summary>
        /// Fills every register from the current widget and settings. The recursive flag is not
        /// consulted here.
        /// </summary>
        protected override void SetValues(bool recursive)
        {
            // The sensing-frequency bit is 1 when the common clock for the widget's mode is
            // disabled. For example, a widget whose mode has a common clock enabled gets SnsFreq =
            // 0.
            SnsFreq.SetValue(!m_settings.IsCommonClockEnabled(Widget.Mode));
            // Each optional flag reads the widget property only if the widget actually has that
            // property; otherwise the bit is 0, so widget types lacking a feature never set its
            // bit.
            Diplexing.SetValue(Widget.Properties.HasDiplexing ? Widget.Properties.Diplexing : false);
            GangedSns.SetValue(Widget.HasGangedSensors);
            // SharedIo is set if at least one of this widget's electrodes is claimed by a ganged
            // pin list in another widget; see EltdHasSharedIo.
            SharedIo.SetValue(Widget.Electrodes.Any(eltd => EltdHasSharedIo(eltd)));
            PosMedianFilter.SetValue(Widget.Properties.HasMedianFilter ? Widget.Properties.MedianFilter : false);
            PosIirFilter.SetValue(Widget.Properties.HasIirFilter ? Widget.Properties.IirFilter : false);
            PosAverageFilter.SetValue(Widget.Properties.HasAverageFilter ? Widget.Properties.AverageFilter : false);
            PosJitterFilter.SetValue(Widget.Properties.HasJitterFilter ? Widget.Properties.JitterFilter : false);
            MultiphaseTx.SetValue(Widget.Properties.HasMultiphaseCsxTx ? Widget.Properties.MultiphaseCsxTx : false);
            AIirFilter.SetValue(Widget.Properties.HasAIIrFilter ? Widget.Properties.AIirFilter : false);
            Ballistic.SetValue(Widget.Properties.HasBallisticMultiplier ? Widget.Properties.BallisticMultiplier : false);
            // Both centroid bits are derived from one CentroidType value, so at most one of
            // CENTROID_3X3 and CENTROID_5X5 is set.
            Centroid3x3.SetValue(Widget.Properties.CentroidType == CyECentroidType.Csd3x3);
            Centroid5x5.SetValue(Widget.Properties.CentroidType == CyECentroidType.Csd5x5);
            // Edge correction is the one flag whose fallback is true: a widget without the
            // EdgeCorrectionEnable property still gets the bit set.
            EdgeCorrection.SetValue(Widget.Properties.HasEdgeCorrectionEnable ? Widget.Properties.EdgeCorrectionEnable : true);
            TwoFingerDetection.SetValue(Widget.Properties.HasTwoFingerDetection ? Widget.Properties.TwoFingerDetection : false);
            TotalNumSns.SetValue(Widget.SensorCount);
            WdgtType.SetValue(Widget.Type);
            // Without dual-channel mode for the widget's sensing method, every widget is assigned
            // CSD0 regardless of its own CsdBlock.
            Csdblk.SetValue(m_settings.IsDualChannelEnabled(Widget.Mode) ? Widget.CsdBlock : CyECsdBlock.CSD0);
            SlotIndex.SetValue(Widget.SlotIndex);
            SenseMethod.SetValue(Widget.Mode);
            NumCols.SetValue(GetNumColsValue());
            NumRows.SetValue(GetNumRowsValue());
            XResolution.SetValue(GetXResolutionValue());
            YResolution.SetValue(GetYResolutionValue());
            TxMultiphaseSign.SetValue(GetTxMultiphaseSignValue());
            // The IIR coefficient is the widget's configured value only when the widget has the
            // IIR filter and it is enabled; otherwise it is 128.
            IirFilterCoeff.SetValue((Widget.Properties.HasIirFilter && Widget.Properties.IirFilter) ? Widget.Properties.IirFilterCoeff : 128);
        }

        /// <summary>
        /// Reading values back into the widget is not done for this structure; the override does
        /// nothing.
        /// </summary>
        protected override void GetValues(bool recursive)
        {
        }

        /// <summary>
        /// Returns 0 when the common clock for the widget's mode is enabled and 1 otherwise. ISX
        /// always yields 1, and any other mode throws ArgumentException.
        /// </summary>
        private uint GetSnsFreqValue()
        {
            switch (Widget.Mode)
            {
                case CyESensingMode.CSD: return (m_settings.CsdCommonSenseClockEnable ? 0u : 1u);
                case CyESensingMode.CSX: return (m_settings.CsxCommonTxClockEnable ? 0u : 1u);
                case CyESensingMode.ISX: return 1u;
                default: throw new ArgumentException("GetSnsFreqValue mode");
            }
        }

        /// <summary>
        /// Maps the widget's diplexing flag to 0 or 1 without checking HasDiplexing, unlike
        /// SetValues.
        /// </summary>
        private uint GetDiplexingValue()
        {
            if (!Widget.Properties.Diplexing)
                return (0u);
            return (1u);
        }

        private uint GetGangedSnsValue()
        {
            if (!Widget.HasGangedSensors)
                return (0u);
            return (1u);
        }

        /// <summary>
        /// An electrode counts as shared only if it uses a dedicated pin and its name appears in
        /// the GangedPins list of some electrode in a different widget. Widgets are told apart by
        /// name, so a widget with the same name as this electrode's own widget is skipped. The
        /// search stops at the first match and runs over every electrode of every other widget.
        /// </summary>
        private bool EltdHasSharedIo(CyElectrode eltd)
        {
            if (!eltd.Properties.UseDedicatedPin)
                return false;

            foreach (CyWidget widget in m_widgets)
            {
                if (eltd.Widget.Name != widget.Name)
                {
                    foreach (CyElectrode e in widget.Electrodes)
                    {
                        if (e.Properties.GangedPins.Contains(eltd.Name))
                            return true;
                    }
                }
            }

            return false;
        }

        private uint GetSharedIoValue()
        {
            // List.Find returns null when no electrode matches, which gives 0; any shared
            // electrode gives 1.
            if (Widget.Electrodes.Find(eltd => EltdHasSharedIo(eltd)) == null)
                return (0u);
            return (1u);
        }

        /// <summary>
        /// Yields 1 only when the widget's single PositionFilter setting equals the requested
        /// filter, so at most one filter kind reports 1 for a given widget.
        /// </summary>
        private uint GetPosFilterValue(CyEPositionFilter posFilter)
        {
            if (Widget.Properties.PositionFilter != posFilter)
                return (0u);
            return (1u);
        }

        private uint GetMultiphaseTxValue()
        {
            if (!Widget.IsMultiphaseCsxTx)
                return (0u);
            return (1u);
        }

        /// <summary>
        /// Ganged widgets point into the instance's flash electrode list at this structure's field
        /// name. Other widgets point at their first pin in the IO list; for example, FirstPinIndex
        /// 3 on an instance with name prefix P gives "&amp;P_ioList[3u]".
        /// </summary>
        private string GetPtr2SnsFlashMacro()
        {
            return Widget.HasGangedSensors ?
                string.Format("{0}_dsFlash.eltdList.{1}", m_instanceName, FieldName) :
                string.Format("&{0}_ioList[{1}u]", m_instanceName, Widget.FirstPinIndex);
        }

        /// <summary>
        /// The widget and sensor RAM pointers both index the instance RAM data structure by this
        /// structure's FieldName, so the flash and RAM entries for a widget share one field name.
        /// </summary>
        private string GetPtr2WdgtRamMacro()
        {
            return string.Format("(void *)&{0}_dsRam.wdgtList.{1}", m_instanceName, FieldName);
        }

        private string GetPtr2SnsRamMacro()
        {
            return string.Format("{0}_dsRam.snsList.{1}", m_instanceName, FieldName);
        }

        /// <summary>
        /// CSX touchpads get a null debounce pointer; every other widget points at a per-widget
        /// debounce array named after the widget.
        /// </summary>
        private string GetDebounceArrMacro()
        {
            if (Widget.IsCsxTouchpad)
                return "(void *)0u";

            return string.Format("{0}_debounce{1}", m_instanceName, Widget.Name);
        }

        /// <summary>
        /// The regular filter history takes precedence: if any filter is enabled for this widget's
        /// proximity class, the ALP history is not used even when ALP is also enabled. With
        /// neither, the pointer is null.
        /// </summary>
        private string GetFilterHistoryMacro()
        {
            bool isUsedFilterHistory = m_settings.IsAnyFilterEnabled(Widget.IsProximity);
            bool isUsedAlpHistory = m_settings.IsAlpFilterEnabled(Widget.IsProximity);

            if (isUsedFilterHistory)
                return string.Format("(void *){0}_fltrHistory{1}", m_instanceName, Widget.Name);
            else if (isUsedAlpHistory)
                return string.Format("(void *){0}_alpHistory{1}", m_instanceName, Widget.Name);
            else
                return "(void *)0u";
        }

        /// <summary>
        /// Converts the widget type to its C enumerator name and casts it to uint8 with the
        /// instance prefix; GetSenseMethodMacro below does the same for the sensing mode.
        /// </summary>
        private string GetWidgetTypeMacro()
        {
            string typeStr = CyApiConst.WD_TYPE_E(Widget.Type);
            return string.Format("(uint8){0}_{1}", m_instanceName, typeStr);
        }

        private string GetSenseMethodMacro()
        {
            string senseTypeStr = CyApiConst.SENSE_METHOD_E(Widget.Mode);
            return string.Format("(uint8){0}_{1}", m_instanceName, senseTypeStr);
        }

        /// <summary>
        /// Touchpads report their X maximum position; every other widget type reports its single
        /// maximum position. GetYResolutionValue mirrors this with the Y maximum.
        /// </summary>
        private int GetXResolutionValue()
        {
            switch (Widget.Type)
            {
                case CyEWidgetType.Touchpad: return Widget.Properties.MaxXPosition;
                default: return Widget.Properties.MaxPosition;
            }
        }

        /// <summary>
        /// Only centroid widgets get a real X resolution macro; a button in a collection that also
        /// holds sliders gets "0u".
        /// </summary>
        private bool HasXResolutionMacro { get { return Widget.IsCentroid; } }

        private string GetXResolutionMacro()
        {
            if (HasXResolutionMacro)
                return GetDefaultMacro(XResolution);
            else
                return "0u";
        }

        private int GetYResolutionValue()
        {
            switch (Widget.Type)
            {
                case CyEWidgetType.Touchpad: return Widget.Properties.MaxYPosition;
                default: return Widget.Properties.MaxPosition;
            }
        }

        /// <summary>
        /// Y resolution is real only for touchpads, so a slider leaves it at "0u" even though
        /// GetYResolutionValue would return its MaxPosition.
        /// </summary>
        private bool HasYResolutionMacro { get { return Widget.IsTouchpad; } }

        private string GetYResolutionMacro()
        {
            if (HasYResolutionMacro)
                return GetDefaultMacro(YResolution);
            else
                return "0u";
        }

        private bool HasXCentroidMultiplierMacro { get { return Widget.IsCentroid; } }

        private string GetXCentroidMultiplierMacro()
        {
            if (HasXCentroidMultiplierMacro)
                return GetDefaultMacro(XCentroidMultiplier);
            else
                return "0u";
        }

        /// <summary>
        /// Builds "((RES * 256u) / \" followed by a 48-column indented divisor line. The trailing
        /// backslash continues the C macro onto the next line. For example, resolution 100 and 5
        /// columns give 25600 / 5 = 5120. With the minus-one type this becomes 25600 / 4 = 6400,
        /// and a diplexed slider with minus one gives 25600 / (2 * 5 - 1) = 2844 in integer
        /// division.
        /// </summary>
        private string GetXCentroidMultiplierValueString()
        {
            if (HasXCentroidMultiplierMacro)
            {
                string resX = GetXResolutionMacro();
                string numCols = GetNumColsMacro();
                StringBuilder sb = new StringBuilder();
                sb.AppendFormatLine("(({0} * 256u) / \\", resX);
                sb.AppendIndent(48, " (");

                // The multiplier type is looked up per widget type from the settings; only
                // SnsNumMinus1 subtracts one from the divisor.
                bool isMultMinusOne = (m_settings.GetWidgetMultiplierType(Widget.Type) ==
                                      CyECentroidMultiplierType.SnsNumMinus1);
                // Diplexing doubles the column count only for linear sliders, since a diplexed
                // slider spans twice as many positions as it has sensors.
                bool isDiplexingEnabled = Widget.IsLinearSlider && Widget.IsDiplexed;

                if (isDiplexingEnabled)
                    sb.Append("(2u * ");

                sb.Append(numCols);

                if (isDiplexingEnabled)
                    sb.Append(")");

                if (isMultMinusOne)
                    sb.Append(" - 1u");

                sb.Append("))");

                return sb.ToString();
            }
            else
                return "(0u)";
        }

        private bool HasYCentroidMultiplierMacro { get { return Widget.IsTouchpad; } }

        private string GetYCentroidMultiplierMacro()
        {
            if (HasYCentroidMultiplierMacro)
                return GetDefaultMacro(YCentroidMultiplier);
            else
                return "0u";
        }

        /// <summary>
        /// Same shape as the X multiplier but divides by the row-count macro, with no diplexing
        /// term; it is used only for touchpads.
        /// </summary>
        private string GetYCentroidMultiplierValueString()
        {
            if (HasYCentroidMultiplierMacro)
            {
                string resY = GetYResolutionMacro();
                string numRows = GetNumRowsMacro();
                bool isMultMinusOne = (m_settings.GetWidgetMultiplierType(Widget.Type) ==
                                      CyECentroidMultiplierType.SnsNumMinus1);
                StringBuilder sb = new StringBuilder();
                sb.AppendFormatLine("(({0} * 256u) / \\", resY);
                sb.AppendIndentFormat(48, " ({0}", numRows);

                // The "- 1u" is appended with no leading space, giving for example " (ROWS- 1u))",
                // which is the same C expression.
                if (isMultMinusOne)
                    sb.Append("- 1u");

                sb.Append("))");
                return sb.ToString();
            }
            else
                return "(0u)";
        }

        /// <summary>
        /// Points at element 0 of this widget's entry in the sensor capacitance array inside the
        /// RAM data structure.
        /// </summary>
        private string GetSnsCpMacro()
        {
            return string.Format("&{0}_dsRam.snsCp.{1}[0u]", m_instanceName, FieldName);
        }

        /// <summary>
        /// Only CSD widgets point at a per-widget noise envelope; other widgets get a null pointer
        /// cast to the envelope struct type so the initializer type-checks.
        /// </summary>
        private string GetNoiseEnvelopeMacro()
        {
            return Widget.IsCsd ?
                string.Format("{0}_noiseEnvlp{1}", m_instanceName, Widget.Name) :
                string.Format("({0} *)0u", "SMARTSENSE_CSD_NOISE_ENVELOPE_STRUCT");
        }

        private string GetDiplexTableMacro()
        {
            return Widget.IsDiplexed ?
                string.Format("{0}_diplexTable{1}", m_instanceName, Widget.Name) :
                "(const uint8 *)0u";
        }

        /// <summary>
        /// CSX touchpads point at their per-widget touchpad data; all others get a null pointer of
        /// the instance-prefixed touchpad struct type.
        /// </summary>
        private string GetPtr2CsxTouchpadMacro()
        {
            return Widget.IsCsxTouchpad ?
                string.Format("&{0}_csxTouchpadData_{1}", m_instanceName, Widget.Name) :
                string.Format("({0}_{1} *)0u", m_instanceName, "CSX_TOUCHPAD_DATA_STRUCT");
        }

        /// <summary>
        /// A per-widget position history exists only when the widget has at least one position
        /// filter; otherwise the pointer is null.
        /// </summary>
        private string GetPtr2PosHistoryMacro()
        {
            return Widget.HasAnyPositionFilter ?
                string.Format("(void *)&{0}_posHistory{1}", m_instanceName, Widget.Name) :
                "(void *)0u";
        }

        /// <summary>
        /// Multiphase Tx widgets point at their per-widget coefficient table; others get a null
        /// int16 pointer.
        /// </summary>
        private string GetPtr2TxMultiphaseCoeffMacro()
        {
            return Widget.IsMultiphaseCsxTx ?
                string.Format("{0}_txMpCoeff{1}", m_instanceName, Widget.Name) :
                "(int16 *)0u";
        }

        /// <summary>
        /// The preferred Tx sequence depends only on the widget's row count, and the sign register
        /// is derived from that sequence. Widgets without multiphase Tx give 0.
        /// </summary>
        private uint GetTxMultiphaseSignValue()
        {
            if (Widget.IsMultiphaseCsxTx)
            {
                int rows = Widget.RowCount;

                // Calculate the set of Tx signs that will be used
                var txSequence = CyMultiPhase.GetPreferredTxSequence(rows);
                uint txSignRegister = CyMultiPhase.GetTxSignRegister(txSequence);

                return txSignRegister;
            }
            else
                return 0u;
        }

        private string GetTxMultiphaseSignValueString()
        {
            if (Widget.IsMultiphaseCsxTx)
            {
                uint txSignRegister = GetTxMultiphaseSignValue();
                // Formats the sign register as eight uppercase hex digits with a C unsigned
                // suffix; for example, a register value of 45 becomes "(0x0000002Du)".
                return string.Format("(0x{0:X8}u)", txSignRegister);
            }
            else
                return "(0u)";
        }

        private bool HasTxMultiphaseSignMacro { get { return Widget.IsMultiphaseCsxTx; } }

        private string GetTxMultiphaseSignMacro()
        {
            if (Widget.IsMultiphaseCsxTx)
                return GetDefaultMacro(TxMultiphaseSign);
            else
                return "0u";
        }

        /// <summary>
        /// Per-widget flags for the IIR coefficient and number of targets, used below to choose
        /// between the default macro and "0u".
        /// </summary>
        private bool HasIirFilterCoeffMacro { get { return Widget.Properties.HasIirFilterCoeff; } }
        private bool HasNumberOfTargetsMacro { get { return Widget.Properties.HasNumberOfTargets; } }

        private string GetIirFilterCoeffMacro()
        {
            if (HasIirFilterCoeffMacro)
                return GetDefaultMacro(IirFilterCoeff);
            else
                return "0u";
        }

        /// <summary>
        /// Returns the default macro for NumberOfTargets when the widget has that property, and
        /// "0u" otherwise.
        /// </summary>
        private string GetNumberOfTargetsMacro()
        {
            if (HasNumberOfTargetsMacro)
                return GetDefaultMacro(NumberOfTargets);
            else
                return "0u";
        }
    }
}
