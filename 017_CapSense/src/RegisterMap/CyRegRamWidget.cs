/*
 * Builds the RAM register structure for one CapSense widget and keeps it in step with that
 * widget's properties. Collect uses the Has* gates, which read component-wide settings, the list
 * of all widgets and this widget's kind, to decide which registers exist, then appends them in a
 * fixed order with their size, access and CRC flag. SetValues copies properties, or fixed
 * SmartSense values, into the registers, derives macro strings, the IDAC gain index and per-sensor
 * ISX values, and computes the CRC last. GetValues and GetRuntimeValues copy register contents
 * back into the widget properties and the clock settings. Registers whose gate is false stay null;
 * code that uses one directly first checks it for null or tests the same condition as its gate.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CapSense.RegisterMap
{
    /// <summary>
    /// Register layout of one widget's RAM structure; m_widgets, m_settings and m_parameters come
    /// from CyRegWidgetBase and describe the whole component, while Widget is the widget this
    /// structure belongs to.
    /// </summary>
    public class CyRegRamWidget : CyRegWidgetBase
    {
        /// <summary>
        /// True when any widget in the component is both CSD and 2D, not just this one. It adds the
        /// row registers to every widget's structure.
        /// </summary>
        private readonly bool m_hasCsd2dWidgets;

        /// <summary>
        /// Sets the names used for the generated structure, its description and its C type, then
        /// computes the CSD 2D flag and calls Initialize().
        /// </summary>
        public CyRegRamWidget(CyParameters parameters, CyWidget widget) : base(parameters, widget)
        {
            // Set base properties
            BaseName = String.Format("{0}_RAM_STRUCT", Macro);
            Description = String.Format("{0} widget RAM structure", Widget.Name);
            ApiType = String.Format("{0}_{1}", m_instanceName, CyApiConst.RAM_WD_STRUCT(Widget.Type, Widget.Mode));

            // Find returns null when no widget matches, so the flag is false for a component
            // without CSD 2D widgets.
            m_hasCsd2dWidgets = m_widgets.Find( wd => wd.IsCsd && wd.Is2D  ) != null;

            // Called after m_hasCsd2dWidgets is assigned. Until then the readonly field holds
            // false, so every row gate would read false.
            Initialize();
        }

        #region Stored registers
        /// <summary>
        /// Each register below is assigned only in Collect, and only when its matching Has* gate is
        /// true. Otherwise it stays null.
        /// </summary>
        public CyRegister Crc { get; private set; }
        public CyRegister Resolution { get; private set; }
        public CyRegister FingerTh { get; private set; }
        public CyRegister NoiseTh { get; private set; }
        public CyRegister NegNoiseTh { get; private set; }
        public CyRegister Hysteresis { get; private set; }
        public CyRegister OnDebounce { get; private set; }
        public CyRegister LowBslnRst { get; private set; }
        public CyRegister PosBslnRst { get; private set; }
        public CyRegister BslnCoeff { get; private set; }
        /// <summary>
        /// Holds one entry per scan frequency, with the count given by GetNumScanFreqs.
        /// </summary>
        public CyRegArray IdacMod { get; private set; }
        public CyRegArray RowIdacMod { get; private set; }
        public CyRegister IdacGainIndex { get; private set; }
        public CyRegister SnsClkSource { get; private set; }
        public CyRegister RowSnsClkSource { get; private set; }
        public CyRegister SnsClk { get; private set; }
        public CyRegister RowSnsClk { get; private set; }
        public CyRegister FingerCap { get; private set; }
        public CyRegister SigPFC { get; private set; }
        public CyRegister AlpOnThreshold { get; private set; }
        public CyRegister AlpOffThreshold { get; private set; }
        public CyRegister OffDebounce { get; private set; }
        public CyRegister GestureId { get; private set; }
        public CyRegister ScrollCnt { get; private set; }
        /// <summary>
        /// Holds one entry per centroid, with the count given by GetNumCentroids.
        /// </summary>
        public CyRegArray Position { get; private set; }
        public CyRegArray SensorClockDivs { get; private set; }
        public CyRegArray SensorIdacs { get; private set; }
        public CyRegister PosCol { get; private set; }
        public CyRegister PosRow { get; private set; }
        public CyRegister PosSnsId { get; private set; }
        public CyRegister PosX { get; private set; }
        public CyRegister PosY { get; private set; }
        /// <summary>
        /// Stored as UInt16 but exposed with the int16 API type, so the delta is signed on the
        /// firmware side.
        /// </summary>
        public CyRegister PosXDelta { get; private set; }
        public CyRegister PosYDelta { get; private set; }
        public CyRegister Velocity { get; private set; }
        public CyRegCentroidTouch AdvPosition { get; private set; }
        public CyRegister EdgeVirtualSensorTh { get; private set; }
        public CyRegister EdgePenultimateTh { get; private set; }
        public CyRegister CrossCouplingPosTh { get; private set; }
        public CyRegCsxTouchList CsxTouch { get; private set; }
        public CyRegAIirConfig AiirConfig { get; private set; }
        public CyRegister ProxTouchTh { get; private set; }
        #endregion 

        #region Use to decide how to collect data
        /// <summary>
        /// Some gates read only component-wide settings and give the same answer for every widget.
        /// Others combine this widget's kind with a search over all widgets.
        /// </summary>
        public bool HasCrc
        {
            get { return m_settings.SelfTestEnable; }
        }
        public bool HasPosBslnRst
        {
            get { return m_settings.SensorAutoResetEnable && m_settings.SensorAutoResetMethod == CyESensorAutoResetMethod.SampleBased; }
        }
        public bool HasBslnCoeff
        {
            get { return m_settings.WidgetBaselineCoeffEnable; }
        }
        /// <summary>
        /// True for every widget whenever the component has any CSD or ISX widget, whatever this
        /// widget's own sensing mode is.
        /// </summary>
        public bool HasIdacMod
        {
            get { return m_settings.HasCsdWidgets || m_settings.HasIsxWidgets; }
        }
        public bool HasRowIdacMod
        {
            get { return m_hasCsd2dWidgets; }
        }
        /// <summary>
        /// Tests all widgets, so a widget without IDAC gain still gets the register when another
        /// widget has one.
        /// </summary>
        public bool HasIdacGain
        {
            get { return m_widgets.Any(w => w.Properties.HasIdacGainV1 || w.Properties.HasIdacGainV2); }
        }
        /// <summary>
        /// A per-widget sense clock exists when CSD widgets don't share a common sense clock, when
        /// CSX widgets don't share a common Tx clock, or whenever ISX widgets are present.
        /// </summary>
        public bool HasSnsClk
        {
            get { return ( m_settings.HasCsdWidgets && !m_settings.CsdCommonSenseClockEnable ) || 
                         ( m_settings.HasCsxWidgets && !m_settings.CsxCommonTxClockEnable ) || 
                         m_settings.HasIsxWidgets;
            }
        }
        /// <summary>
        /// Suppressed when CSD widgets share a common sense clock, because the row divider would
        /// then come from the common clock macro.
        /// </summary>
        public bool HasRowSnsClk
        {
            get { return m_hasCsd2dWidgets && !m_settings.CsdCommonSenseClockEnable; }
        }
        public bool HasRowSnsClkSource
        {
            get { return m_hasCsd2dWidgets; }
        }
        public bool HasFingerCap
        {
            get { return m_settings.HasCsdWidgets && m_settings.IsSmartSenseEnabled; }
        }
        public bool HasSigPFC
        {
            get { return m_settings.HasCsdWidgets && m_settings.IsSmartSenseEnabled; }
        }
        public bool HasAlpOnThreshold
        {
            get { return m_settings.IsAlpFilterEnabled(); }
        }
        public bool HasAlpOffThreshold
        {
            get { return m_settings.IsAlpFilterEnabled(); }
        }
        public bool HasOffDebounce
        {
            get { return m_settings.OffDebounceEnable; }
        }
        public bool HasGestureId
        {
            get { return m_parameters.HasGestures; }
        }
        /// <summary>
        /// Needs gestures enabled for the component and at least one widget with gestures on and
        /// one- or two-finger scroll enabled.
        /// </summary>
        public bool HasScrollCnt
        {
            get { return m_parameters.HasGestures && 
                m_widgets.Any(w => w.Gestures.Enabled &&
                         ( w.Gestures.OneFingerScroll.Enabled ||
                           w.Gestures.TwoFingerScroll.Enabled) );
            }
        }
        public bool HasPosition
        {
            get { return Widget.IsSlider || Widget.IsEncoderDial; }
        }

        public bool HasSensorClockDivs
        {
            get { return Widget.IsEncoderDial; }
        }
        public bool HasSensorIdacs
        {
            get { return Widget.IsEncoderDial; }
        }
        public bool HasPosCol
        {
            get { return Widget.IsCsdMatrixButtons; }
        }
        public bool HasPosRow
        {
            get { return Widget.IsCsdMatrixButtons; }
        }
        public bool HasPosSnsId
        {
            get { return Widget.IsCsdMatrixButtons; }
        }
        public bool HasPosX
        {
            get { return Widget.IsCsdTouchpad; }
        }
        public bool HasPosY
        {
            get { return Widget.IsCsdTouchpad; }
        }
        public bool HasVelocity
        {
            get { return Widget.IsCsxTouchpad; }
        }
        /// <summary>
        /// This widget must be a centroid widget, but the AIIR filter check passes if any widget
        /// has the filter available and switched on.
        /// </summary>
        public bool HasAiirConfig
        {
            get { return Widget.IsCentroid && m_widgets.Any(w => w.Properties.HasAIIrFilter && w.Properties.AIirFilter); }
        }
        /// <summary>
        /// This widget must be a CSD touchpad, and some widget in the component must use the Csd5x5
        /// centroid type. The three edge and cross-coupling gates below reuse this result.
        /// </summary>
        public bool HasAdvPosition
        {
            get { return Widget.IsCsdTouchpad && m_widgets.Any(w => w.Properties.HasCentroidType && w.Properties.CentroidType == CyECentroidType.Csd5x5); }
        }
        public bool HasEdgeVirtualSensorTh
        {
            get { return HasAdvPosition; }
        }
        public bool HasEdgePenultimateThreshold
        {
            get { return HasAdvPosition; }
        }
        public bool HasCrossCouplingPosTh
        {
            get { return HasAdvPosition; }
        }

        public bool HasTouch
        {
            get { return Widget.IsCsxTouchpad; }
        }
        public bool HasProxTouchTh
        {
            get { return Widget.IsProximity; }
        }
        #endregion

        #region Abstract properties

        /// <summary>
        /// Creates the registers in the order they appear in the RAM structure. Registers from
        /// Resolution up to SnsClkSource, or RowSnsClkSource when present, are marked AffectsCrc.
        /// That span is what GetWidgetCrcAreaStart and GetWidgetCrcAreaEnd bound, so a register
        /// inserted inside it changes the CRC area.
        /// </summary>
        protected override void Collect()
        {
            // The finger and proximity thresholds take their width from the configured threshold
            // byte size. The other thresholds are fixed UInt8.
            CyERegSize thSize = CyRegUtils.GetRegSize(m_settings.GetThresholdByteSize());
            string thApiType = String.Format("{0}_{1}", m_instanceName, "THRESHOLD_TYPE");

            CyERegSize baselineResetSize = CyRegUtils.GetRegSize(m_settings.GetBaselineResetByteSize());
            string lowBaselineResetApiType = String.Format("{0}_{1}", m_instanceName, "LOW_BSLN_RST_TYPE");

            int numScanFreqs = m_settings.GetNumScanFreqs();
            string numScanFreqsValueString = String.Format("{0}_{1}", m_instanceName, "NUM_SCAN_FREQS"); 

            int numCentroids = m_settings.GetNumCentroids();
            string numCentroidsValueString = String.Format("{0}_{1}", m_instanceName, "NUM_CENTROIDS"); 

            // Thresholds become read-only for a CSD widget when SmartSense runs in auto mode,
            // because SetValues then writes fixed values and GetRuntimeValues reads them back.
            CyEAccess thAccess = (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled) ? CyEAccess.RO : 
                                 CyEAccess.RW;
            // Host access for hardware registers such as resolution and clocks is read-only for a
            // CSD widget whenever SmartSense is enabled. Those are the cases in which
            // GetRuntimeValues reads the hardware values back.
            CyEAccess hostAccess = (Widget.IsCsd && m_settings.IsSmartSenseEnabled) ? CyEAccess.RO : 
                                 CyEAccess.RW;

            // The CRC register, when present, comes before Resolution and so lies outside the area
            // it covers.
            if (HasCrc)
            {
                Crc = new CyRegister(CyERegSize.UInt16, "CRC", "crc", CyEAccess.RO);
                Crc.ValueFormat = "(0x{0:X4}u)";
                Append(Crc);
            }

            // Always created. Its offset is the start of the CRC area.
            Resolution = new CyRegister(CyERegSize.UInt16, "RESOLUTION", "resolution");
            Resolution.HostAccess = hostAccess;
            Resolution.AffectsCrc = true;
            Append(Resolution);
                
            // ReInitRequired is cleared on the threshold registers but not on OnDebounce.
            FingerTh = new CyRegister(thSize, "FINGER_TH", "fingerTh", thAccess);
            FingerTh.ReInitRequired = false;
            FingerTh.AffectsCrc = true;
            FingerTh.ApiType = thApiType;
            Append(FingerTh);

            NoiseTh = new CyRegister(CyERegSize.UInt8, "NOISE_TH", "noiseTh", thAccess);
            NoiseTh.ReInitRequired = false;
            NoiseTh.AffectsCrc = true;
            Append(NoiseTh);

            NegNoiseTh = new CyRegister(CyERegSize.UInt8, "NNOISE_TH", "nNoiseTh", thAccess);
            NegNoiseTh.ReInitRequired = false;
            NegNoiseTh.AffectsCrc = true;
            Append(NegNoiseTh);

            Hysteresis = new CyRegister(CyERegSize.UInt8, "HYSTERESIS", "hysteresis", thAccess);
            Hysteresis.ReInitRequired = false;
            Hysteresis.AffectsCrc = true;
            Append(Hysteresis);

            OnDebounce = new CyRegister(CyERegSize.UInt8, "ON_DEBOUNCE", "onDebounce", thAccess);
            OnDebounce.AffectsCrc = true;
            Append(OnDebounce);

            // Sized from the baseline reset byte size and given its own API type, like FingerTh.
            LowBslnRst = new CyRegister(baselineResetSize, "LOW_BSLN_RST", "lowBslnRst", thAccess);
            LowBslnRst.ReInitRequired = false;
            LowBslnRst.AffectsCrc = true;
            LowBslnRst.ApiType = lowBaselineResetApiType;
            Append(LowBslnRst);

            if (HasBslnCoeff)
            {
                BslnCoeff = new CyRegister(CyERegSize.UInt8, "BSLN_COEFF", "bslnCoeff");
                // For an instance named X, a proximity widget gets X_PROX_IIR_BL_N and any other
                // widget gets X_REGULAR_IIR_BL_N.
                BslnCoeff.Macro = String.Format("{0}_{1}_IIR_BL_N", m_instanceName, Widget.IsProximity ? "PROX" : "REGULAR");
                BslnCoeff.AffectsCrc = true;
                BslnCoeff.SkipMacro = true;
                Append(BslnCoeff);
            }

            if (HasIdacMod)
            {
                IdacMod = new CyRegArray(CyERegSize.UInt8, numScanFreqs, "IDAC_MOD", "idacMod", numScanFreqsValueString);
                // Read-only whenever IDAC auto-calibration is enabled for this widget's sensing
                // mode. Otherwise it follows the SmartSense host access.
                IdacMod.HostAccess = m_settings.IsIdacAutoCalibrateEnabled(Widget.Mode) ? CyEAccess.RO : hostAccess;
                IdacMod.MultiMacro = true;
                IdacMod.AffectsCrc = true;
                Append(IdacMod);
            }

            if (HasRowIdacMod)
            {
                RowIdacMod = new CyRegArray(CyERegSize.UInt8, numScanFreqs, "ROW_IDAC_MOD", "rowIdacMod", numScanFreqsValueString);
                // Also read-only when this widget is not 2D. The register exists only because some
                // other widget is a CSD 2D widget.
                RowIdacMod.HostAccess = m_settings.IsIdacAutoCalibrateEnabled(Widget.Mode) || !Widget.Is2D ? CyEAccess.RO : hostAccess;
                RowIdacMod.MultiMacro = true;
                RowIdacMod.AffectsCrc = true;
                Append(RowIdacMod);
            }

            if (HasIdacGain)
            {
                IdacGainIndex = new CyRegister(CyERegSize.UInt8, "IDAC_GAIN_INDEX", "idacGainIndex");
                // Read-only when this widget's IDAC gain is autoset, since SetValues then derives
                // the index from the preferred gain.
                IdacGainIndex.HostAccess = 
                    Widget.Properties.IdacGainAutoset ? CyEAccess.RO : hostAccess;
                IdacGainIndex.AffectsCrc = true;
                Append(IdacGainIndex);
            }

            if (HasSnsClk)
            {
                SnsClk = new CyRegister(CyERegSize.UInt16, "SNS_CLK", "snsClk", hostAccess);
                // Host access follows SmartSense, while tuner access becomes read-only when the
                // common clock for this widget's mode is enabled.
                SnsClk.TunerAccess = m_settings.IsCommonClockEnabled(Widget.Mode) ? CyEAccess.RO : hostAccess;
                SnsClk.AffectsCrc = true;
                Append(SnsClk);
            }
            
            if (HasRowSnsClk)
            {
                RowSnsClk = new CyRegister(CyERegSize.UInt16, "ROW_SNS_CLK", "rowSnsClk", hostAccess);
                // Host access is overridden here. It is read-only under a common clock or for a
                // widget that is not 2D, the same rule as RowIdacMod.
                RowSnsClk.HostAccess = m_settings.IsCommonClockEnabled(Widget.Mode) || !Widget.Is2D ? CyEAccess.RO : hostAccess;
                RowSnsClk.AffectsCrc = true;
                Append(RowSnsClk);
            }

            // Always created and read-only. Without a row source it ends the CRC area.
            SnsClkSource = new CyRegister(CyERegSize.UInt8, "SNS_CLK_SOURCE", "snsClkSource", CyEAccess.RO);
            SnsClkSource.AffectsCrc = true;
            Append(SnsClkSource);

            if (HasRowSnsClkSource)
            {
                RowSnsClkSource = new CyRegister(CyERegSize.UInt8, "ROW_SNS_CLK_SOURCE", "rowSnsClkSource", CyEAccess.RO);
                RowSnsClkSource.AffectsCrc = true;
                Append(RowSnsClkSource);
            }

            // FingerCap and SigPFC are created only for SmartSense with CSD widgets, and they lie
            // after the CRC area.
            if (HasFingerCap)
            {
                FingerCap = new CyRegister(CyERegSize.UInt16, "FINGER_CAP", "fingerCap");
                Append(FingerCap);
            }

            if (HasSigPFC)
            {
                SigPFC = new CyRegister(CyERegSize.UInt16, "SIGPFC", "sigPFC");
                Append(SigPFC);
            }

            if (HasAlpOnThreshold)
            {
                AlpOnThreshold = new CyRegister(CyERegSize.UInt16, "ALP_ON_THRESHOLD", "alpOnTh", thAccess);
                Append(AlpOnThreshold);
            }

            if (HasAlpOffThreshold)
            {
                AlpOffThreshold = new CyRegister(CyERegSize.UInt16, "ALP_OFF_THRESHOLD", "alpOffTh", thAccess);
                Append(AlpOffThreshold);
            }

            if (HasOffDebounce)
            {
                OffDebounce = new CyRegister(CyERegSize.UInt8, "OFF_DEBOUNCE", "offDebounce", thAccess);
                Append(OffDebounce);
            }

            if (HasGestureId)
            {
                GestureId = new CyRegister(CyERegSize.UInt8, "GESTURE_ID", "gestureId");
                GestureId.Macro = String.Format("{0}_NO_GESTURE", m_instanceName);
                GestureId.SkipMacro = true;
                Append(GestureId);
            }

            if (HasScrollCnt)
            {
                ScrollCnt = new CyRegister(CyERegSize.UInt8, "SCROLL_CNT", "scrollCnt");
                Append(ScrollCnt);
            }

            if (HasPosition)
            {
                // Read-only for the host and printed as four-digit hex.
                Position = new CyRegArray(CyERegSize.UInt16, numCentroids, "POSITION", "position", numCentroidsValueString);
                Position.HostAccess = CyEAccess.RO;
                Position.ValueFormat = "(0x{0:X4}u)";
                Append(Position);
            }

            if (HasSensorClockDivs)
            {
                // Encoder dials get exactly two per-sensor dividers. GetIsxSensorClockDiv and
                // GetHardwareValues index entries 0 and 1.
                SensorClockDivs = new CyRegArray(CyERegSize.UInt16, 2, "SENSOR_CLOCK_DIVIDER", "sensorClockDiv", "2");
                SensorClockDivs.HostAccess = CyEAccess.RW;
                SensorClockDivs.TunerAccess = CyEAccess.RW;
                SensorClockDivs.MultiMacro = true;
                Append(SensorClockDivs);
            }

            if (HasSensorIdacs)
            {
                SensorIdacs = new CyRegArray(CyERegSize.UInt16, 2, "SENSOR_IDACS", "sensorIdacs", "2");
                SensorIdacs.MultiMacro = true;
                SensorIdacs.HostAccess = CyEAccess.RW;
                SensorIdacs.TunerAccess = CyEAccess.RW;
                Append(SensorIdacs);
            }

            if (HasPosCol)
            {
                PosCol = new CyRegister(CyERegSize.UInt8, "POS_COL", "posCol", CyEAccess.RO);
                PosCol.ValueFormat = "(0x{0:X2}u)";
                Append(PosCol);
            }

            if (HasPosRow)
            {
                PosRow = new CyRegister(CyERegSize.UInt8, "POS_ROW", "posRow", CyEAccess.RO);
                PosRow.ValueFormat = "(0x{0:X2}u)";
                Append(PosRow);
            }

            if (HasPosSnsId)
            {
                PosSnsId = new CyRegister(CyERegSize.UInt8, "POS_SNS_ID", "posSnsId", CyEAccess.RO);
                Append(PosSnsId);
            }

            if (HasPosX)
            {
                PosX = new CyRegister(CyERegSize.UInt16, "POS_X", "posX", CyEAccess.RO);
                PosX.ValueFormat = "(0x{0:X4}u)";
                Append(PosX);
            }

            if (HasPosY)
            {
                PosY = new CyRegister(CyERegSize.UInt16, "POS_Y", "posY", CyEAccess.RO);
                PosY.ValueFormat = "(0x{0:X4}u)";
                Append(PosY);
            }

            if (HasAdvPosition)
            {
                AdvPosition = new CyRegCentroidTouch(m_parameters, Widget);
                Append(AdvPosition);
            }

            // Gated by a component-wide flag rather than by this widget's kind, so every widget
            // gets both delta registers when the flag is set.
            if (m_parameters.HasBallisticMultiplier)
            {
                PosXDelta = new CyRegister(CyERegSize.UInt16, "POS_X_DELTA", "posXDelta", CyEAccess.RO);
                // The value format prints a plain number, matching the signed API type rather than
                // the hex format used by the unsigned position registers.
                PosXDelta.ApiType = "int16";
                PosXDelta.ValueFormat = "({0})";
                Append(PosXDelta);

                PosYDelta = new CyRegister(CyERegSize.UInt16, "POS_Y_DELTA", "posYDelta", CyEAccess.RO);
                PosYDelta.ApiType = "int16";
                PosYDelta.ValueFormat = "({0})";
                Append(PosYDelta);            
            }

            if (HasEdgeVirtualSensorTh)
            {
                EdgeVirtualSensorTh = new CyRegister(CyERegSize.UInt16, "EDGE_VIRTUAL_SENSOR_TH", "edgeVirtualSensorTh");
                Append(EdgeVirtualSensorTh);
            }

            if (HasEdgePenultimateThreshold)
            {
                EdgePenultimateTh = new CyRegister(CyERegSize.UInt16, "EDGE_PENULTIMATE_TH", "edgePenultimateTh");
                Append(EdgePenultimateTh);
            }

            if (HasCrossCouplingPosTh)
            {
                CrossCouplingPosTh = new CyRegister(CyERegSize.UInt8, "CROSS_COUPLING_POS_TH", "crossCouplingPosTh");
                Append(CrossCouplingPosTh);
            }

            if (HasVelocity)
            {
                Velocity = new CyRegister(CyERegSize.UInt32, "VELOCITY", "velocity");
                Append(Velocity);
            }

            if (HasTouch)
            {
                CsxTouch = new CyRegCsxTouchList(m_parameters, Widget);
                Append(CsxTouch);
            }

            if (HasAiirConfig)
            {
                AiirConfig = new CyRegAIirConfig(m_parameters, Widget);
                Append(AiirConfig);
            }

            if (HasProxTouchTh)
            {
                // Uses the same size and API type as FingerTh and, like it, does not require
                // re-initialization.
                ProxTouchTh = new CyRegister(thSize, "PROX_TOUCH_TH", "proxTouchTh");
                ProxTouchTh.ReInitRequired = false;
                ProxTouchTh.ApiType = thApiType;
                Append(ProxTouchTh);
            }
        }

        /// <summary>
        /// Writes property values into the registers, then fills the derived ones. Several
        /// registers may be null here because Collect skipped them. The CRC is computed after every
        /// other value is written so that it covers the final contents. With recursive set, the
        /// AIIR child list is filled as well.
        /// </summary>
        protected override void SetValues(bool recursive)
        {
            // To reduce typing and make code more readable
            CyWidgetProperties props = Widget.Properties;

            // Hardware
            if (Widget.IsCsd)
            {
                // CSD widgets store the scan resolution and other modes store the number of
                // conversions in the same register. For CSD, the value string is later replaced by
                // a resolution macro.
                CyRegisterExt.SetValue(Resolution, props.ScanResolution);
            }
            else
            {
                CyRegisterExt.SetValue(Resolution, props.NumConversions);
            }

            // Thresholds 
            if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
            {
                // Set SmartSense custom values
                CyRegisterExt.SetValue(FingerTh, 100);
                // In SmartSense auto mode the fixed values replace the widget's own threshold
                // properties. Hysteresis and the low baseline reset come from defaults chosen by
                // the filter sensor type and the auto-reset method.
                CyRegisterExt.SetValue(ProxTouchTh, 200);
                CyRegisterExt.SetValue(NoiseTh, 40);
                CyRegisterExt.SetValue(NegNoiseTh, 40);
                CyRegisterExt.SetValue(Hysteresis, CyConst.C_HYSTERESIS_DEF(CyCsUtils.GetFilterSensorType(Widget.Type)));
                CyRegisterExt.SetValue(OnDebounce, 3);
                CyRegisterExt.SetValue(OffDebounce, 3);
                CyRegisterExt.SetValue(LowBslnRst, CyConst.REG_LOW_BSLN_RESET_DEF(m_settings.SensorAutoResetMethod));
            }
            else
            {
                CyRegisterExt.SetValue(FingerTh, props.FingerThreshold);
                CyRegisterExt.SetValue(ProxTouchTh, props.ProxTouchThreshold);
                CyRegisterExt.SetValue(NoiseTh, props.NoiseThreshold);
                CyRegisterExt.SetValue(NegNoiseTh, props.NegNoiseThreshold);
                CyRegisterExt.SetValue(Hysteresis, props.Hysteresis);
                CyRegisterExt.SetValue(OnDebounce, props.OnDebounce);
                CyRegisterExt.SetValue(OffDebounce, props.OffDebounce);
                CyRegisterExt.SetValue(LowBslnRst, props.RegLowBaselineReset);
            }

            // Clocks
            if (Widget.IsCsd && m_settings.IsSmartSenseEnabled)
            {
                // SmartSense gives CSD widgets a fixed divider of 4. Other widgets ask ClockQuery
                // for their divider.
                CyRegisterExt.SetValue(SnsClk, 4);
                CyRegisterExt.SetValue(RowSnsClk, 4);
            }
            else
            {
                CyRegisterExt.SetValue(SnsClk, m_parameters.ClockQuery.GetWidgetClockDivider(Widget));
                CyRegisterExt.SetValue(RowSnsClk, m_parameters.ClockQuery.GetWidgetRowClockDivider(Widget));
            }

            // Idac
            if (m_settings.IsIdacAutoCalibrateEnabled(Widget.Mode))
            {
                // With auto-calibration enabled, the default IDAC values are written instead of
                // the stored ones.
                CyRegArrayExt.SetValues(IdacMod, props.IdacMod.GetDefaultIdacs());
                CyRegArrayExt.SetValues(RowIdacMod, props.RowIdacMod.GetDefaultIdacs());
            }
            else
            {
                CyRegArrayExt.SetValues(IdacMod, props.IdacMod.GetIdacs());
                CyRegArrayExt.SetValues(RowIdacMod, props.RowIdacMod.GetIdacs());
            }

            // SmartSense
            CyRegisterExt.SetValue(FingerCap, props.FingerCapFf);

            // Filters
            CyRegisterExt.SetValue(AlpOnThreshold, props.AlpOnThreshold);
            CyRegisterExt.SetValue(AlpOffThreshold, props.AlpOffThreshold);

            // Position values
            CyRegArrayExt.SetValues(Position, props.Position);
            CyRegisterExt.SetValue(PosCol, props.PosColumn);
            CyRegisterExt.SetValue(PosRow, props.PosRow);
            CyRegisterExt.SetValue(PosX, props.PosX);
            CyRegisterExt.SetValue(PosY, props.PosY);
            CyRegisterExt.SetValue(CrossCouplingPosTh, props.CrossCouplingPosTh);
            CyRegisterExt.SetValue(EdgePenultimateTh, props.EdgePenultimateTh);
            CyRegisterExt.SetValue(EdgeVirtualSensorTh, props.EdgeVirtualSensorTh);

            // Ballistic values
            CyRegisterExt.SetValue(Velocity, props.Velocity);

            // Calculate dynamic values
            if (Resolution != null)
            {
                // Null for widgets that are not CSD.
                Resolution.ValueString = GetResolutionValueString();
            }

            // For example, a CSD widget with the common sense clock enabled gets
            // "(X_CSD_SNS_CLK_DIVIDER)" for instance X instead of its own divider value.
            if (SnsClk != null )
            {
                // Usually its only to change value, 
                // sometimes its to indicate the config matches the common clock setting
                SnsClk.ValueString = GetSnsClkValueString(SnsClk.ValueString);
            }

            if (RowSnsClk != null)
            {
                RowSnsClk.ValueString = GetColSnsClkValueString(RowSnsClk.ValueString);
            }

            if (IdacGainIndex != null)
            {
                // Computed here rather than copied from a property, because autoset replaces the
                // user's gain with the preferred index.
                CyRegisterExt.SetValue(IdacGainIndex, GetIdacGainIndexValue());
            }

            if (SensorIdacs != null)
            {
                // Per-sensor IDAC and divider values are rebuilt from the sensors' own ISX
                // properties on every call.
                CyRegArrayExt.SetValues(SensorIdacs, GetIsxSensorIdacs());
            }

            if (SensorClockDivs != null)
            {
                CyRegArrayExt.SetValues(SensorClockDivs, GetIsxSensorClockDiv());
            }

            // Calculate CRC
            CyRegisterExt.SetValue(Crc, GetWidgetCrcValue());

            // Recurse child lists
            if (recursive)
            {
                // Only the AIIR list is handled here. CsxTouch and AdvPosition are not walked by
                // this method.
                if (AiirConfig != null)
                {
                    AiirConfig.SetValues();
                }
            }            
        }

        /// <summary>
        /// Reads register contents back into the widget properties. The filter and edge values are
        /// read here directly, and the helpers cover hardware, IDAC, gain, threshold and position
        /// values. With recursive set, the AIIR child list is read as well.
        /// </summary>
        protected override void GetValues(bool recursive)
        {
            // To save typing and thereby equations more readable:
            CyWidgetProperties props = Widget.Properties;

            // Filters
            props.FingerCapFf = CyRegisterExt.GetValue(FingerCap, props.FingerCapFf);
            // Each GetValue call receives the current property as its second argument, and that
            // value is passed in the same way for registers that are never created.
            props.AlpOnThreshold = CyRegisterExt.GetValue(AlpOnThreshold, props.AlpOnThreshold);
            props.AlpOffThreshold = CyRegisterExt.GetValue(AlpOffThreshold, props.AlpOffThreshold);
            props.CrossCouplingPosTh = CyRegisterExt.GetValue(CrossCouplingPosTh, props.CrossCouplingPosTh);
            props.EdgePenultimateTh = CyRegisterExt.GetValue(EdgePenultimateTh, props.EdgePenultimateTh);
            props.EdgeVirtualSensorTh = CyRegisterExt.GetValue(EdgeVirtualSensorTh, props.EdgeVirtualSensorTh);

            // GetHardwareValues also pushes clock dividers into ClockQuery, so a plain GetValues
            // changes clock settings, not just widget properties.
            GetHardwareValues(props);
            GetIdacValues(props);
            GetGainIdacValues(props);
            GetThresholdValues(props);
            GetPositionValues(props);

            if (recursive)
            {
                if (AiirConfig != null)
                {
                    AiirConfig.GetValues();
                }
           }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Reads back only the values the firmware may have changed at run time. These are
        /// auto-calibrated IDACs, autoset gain, SmartSense hardware and auto thresholds, the scroll
        /// count and positions. The conditions mirror the read-only access chosen in Collect.
        /// </summary>
        public void GetRuntimeValues()
        {
            // To save typing and thereby equations more readable:
            CyWidgetProperties props = Widget.Properties;

            // Only when CSD idac auto-calibration enabled and CSD widget
            if (Widget.IsCsd && m_settings.CsdIdacAutoCalibrateEnable)
            {
                // Tests the CSD auto-calibration setting directly, whereas Collect and SetValues
                // ask IsIdacAutoCalibrateEnabled for this widget's mode.
                GetIdacValues(props);
            }

            // Only if IdacGain is auto set
            if (Widget.Properties.IdacGainAutoset)
            {
                GetGainIdacValues(props);
            }

            // Only if SmartSense enabled
            if (Widget.IsCsd && m_settings.IsSmartSenseEnabled)
            {
                // Under SmartSense the resolution and clock dividers are computed on the device,
                // so they are copied back into the properties and ClockQuery.
                GetHardwareValues(props);
            }

            // Only if SmartSense auto enabled
            if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
            {
                // Thresholds are read back only in auto mode, the case in which SetValues wrote
                // fixed values.
                GetThresholdValues(props);
            }

            if (ScrollCnt != null)
            {
                props.ScrollCnt = CyRegisterExt.GetValue(ScrollCnt, props.ScrollCnt);
            }


            // Positions are read back on every call.
            GetPositionValues(props);
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Copies resolution and clock dividers back, the reverse of the hardware part of
        /// SetValues. Each clock register is null-checked because it exists only when its gate was
        /// true.
        /// </summary>
        private void GetHardwareValues(CyWidgetProperties props)
        {
            if (Widget.IsCsd)
            {
                props.ScanResolution = CyRegisterExt.GetValue(Resolution, props.ScanResolution);
            }
            else
            {
                props.NumConversions = CyRegisterExt.GetValue(Resolution, props.NumConversions);
            }

            if (SnsClk != null)
            {
                // The divider goes back through ClockQuery, the same source SetValues reads it
                // from, so the round trip keeps ClockQuery as the owner of the value.
                m_parameters.ClockQuery.SetWidgetClockDivider(Widget, SnsClk.Value);
            }

            if (RowSnsClk != null)
            {
                m_parameters.ClockQuery.SetWidgetRowClockDivider(Widget, RowSnsClk.Value);
            }

            if (Widget.IsEncoderDial)
            {
                // Encoder dials always have SensorClockDivs, because it is gated by the same
                // IsEncoderDial test. Both entries are passed as one array.
                m_parameters.ClockQuery.SetWidgetSensorsClockDividers(Widget, new uint[] { SensorClockDivs[0].Value, SensorClockDivs[1].Value } );
            }
        }

        /// <summary>
        /// Copies the modulator IDAC arrays back into the widget properties and, for encoder dials,
        /// each sensor's IDAC.
        /// </summary>
        private void GetIdacValues(CyWidgetProperties props)
        {
            // Null is passed as the fallback when the register array is absent.
            props.IdacMod.SetValues(CyRegArrayExt.GetValues<int>(IdacMod, null));
            props.RowIdacMod.SetValues(CyRegArrayExt.GetValues<int>(RowIdacMod, null));

            if (Widget.IsEncoderDial)
            {
                // Sensor i takes entry i of the two-entry SensorIdacs array.
                for (int sensorIndex=0; sensorIndex < Widget.SensorCount; ++sensorIndex)
                {
                    CyIsxSensorProperties isxProps = Widget.Sensors[sensorIndex].Properties as CyIsxSensorProperties;
                    isxProps.Idac.SetValue((int)SensorIdacs[sensorIndex].Value); 
                }
            }
        }

        /// <summary>
        /// Chooses the property to fill from the gain version the widget supports: V1, then CSD V2,
        /// and otherwise CSX V2.
        /// </summary>
        private void GetGainIdacValues(CyWidgetProperties props)
        {
            // Set Idac gain
            if (Widget.Properties.HasIdacGainV1)
            {
                // For V1 the register content is stored directly as the gain.
                props.IdacGainV1 =
                    CyRegisterExt.GetValue(IdacGainIndex, props.IdacGainV1);
            }
            else if (Widget.Properties.HasIdacGainCsdV2)
            {
                // For V2 the register holds an index, which GetIdacGainValueFromIndex turns back
                // into a gain value. The conversion depends on whether the target device is
                // PSoC4AS3, matching the reverse conversion in GetIdacGainIndexValue.
                props.IdacGainCsdV2 =
                    CyConst.GetIdacGainValueFromIndex(
                        (int)CyRegisterExt.GetValue(IdacGainIndex, props.IdacGainV2),
                        m_parameters.ToolQuery.IsPSoC4AS3);
            }
            else
            {
                props.IdacGainCsxV2 =
                    CyConst.GetIdacGainValueFromIndex(
                        (int)CyRegisterExt.GetValue(IdacGainIndex, props.IdacGainV2),
                        m_parameters.ToolQuery.IsPSoC4AS3);
            }
        }

        /// <summary>
        /// Copies every threshold and debounce register back into its property, the reverse of the
        /// threshold part of SetValues.
        /// </summary>
        private void GetThresholdValues(CyWidgetProperties props)
        {
            props.FingerThreshold = CyRegisterExt.GetValue(FingerTh, props.FingerThreshold);
            props.ProxTouchThreshold = CyRegisterExt.GetValue(ProxTouchTh, props.ProxTouchThreshold);
            props.NoiseThreshold = CyRegisterExt.GetValue(NoiseTh, props.NoiseThreshold);
            props.NegNoiseThreshold = CyRegisterExt.GetValue(NegNoiseTh, props.NegNoiseThreshold);
            props.Hysteresis = CyRegisterExt.GetValue(Hysteresis, props.Hysteresis);
            props.RegLowBaselineReset = CyRegisterExt.GetValue(LowBslnRst, props.RegLowBaselineReset);
            props.OnDebounce = CyRegisterExt.GetValue(OnDebounce, props.OnDebounce);
            props.OffDebounce = CyRegisterExt.GetValue(OffDebounce, props.OffDebounce);
        }

        /// <summary>
        /// Public so that callers can refresh only the position outputs.
        /// </summary>
        public void GetPositionValues(CyWidgetProperties props)
        {
            props.Position = CyRegArrayExt.GetValues(Position, props.Position);
            props.PosColumn = CyRegisterExt.GetValue(PosCol, props.PosColumn);
            props.PosRow = CyRegisterExt.GetValue(PosRow, props.PosRow);
            props.PosX = CyRegisterExt.GetValue(PosX, props.PosX);
            props.PosY = CyRegisterExt.GetValue(PosY, props.PosY);
        }

        /// <summary>
        /// For a CSD widget this returns "(X_" followed by the name CyApiConst.RESOLUTION gives for
        /// the scan resolution and ")", for instance X.
        /// </summary>
        private string GetResolutionValueString()
        {
            // Only calculate value string for CSD widgets
            if (Widget.IsCsd)
            {
                return String.Format("({0}_{1})", m_instanceName,
                    CyApiConst.RESOLUTION(Widget.Properties.ScanResolution));
            }
            return null;
        }

        /// <summary>
        /// Keeps the incoming numeric string unless the widget's mode shares a common clock. In
        /// that case it returns the common divider macro, bracketed for CSD and unbracketed for
        /// CSX.
        /// </summary>
        private string GetSnsClkValueString(string value)
        {
            // For CSD widgets
            if (Widget.IsCsd)
            {
                if (m_settings.CsdCommonSenseClockEnable)
                {
                    value = GetCsdSnsClkDividerMacro();
                }
            }
            // For CSX widgets
            else if (Widget.IsCsx)
            {
                if (m_settings.CsxCommonTxClockEnable)
                {
                    // A CSX widget with a common Tx clock gets "X_CSX_TX_CLK_DIVIDER" for instance
                    // X.
                    value = String.Format("{0}_{1}", m_instanceName, "CSX_TX_CLK_DIVIDER");

                }                
            }
            return value;
        }

        /// <summary>
        /// Only CSD with a common sense clock swaps in the macro. Any other case returns the value
        /// unchanged.
        /// </summary>
        private string GetColSnsClkValueString(string value)
        {
            // Only for 2D CSD widgets
            if (Widget.IsCsd && m_settings.CsdCommonSenseClockEnable)
            {
                value = GetCsdSnsClkDividerMacro();
            }
            return value;
        }

        /// <summary>
        /// Returns the index written to IdacGainIndex.
        /// </summary>
        private int GetIdacGainIndexValue()
        {
            int idx = 0;

            // Autoset takes the preferred CSD gain index from the settings, whatever this widget's
            // mode is.
            if (Widget.Properties.IdacGainAutoset)
            {
                // Star from the prefered index
                idx = m_settings.GetCsdGainIndex(m_parameters.ToolQuery);
            }
            else
            {
                // User defined index
                if (Widget.Properties.HasIdacGainV2)
                {
                    // A user-defined V2 gain is converted to its index with the same device flag
                    // used by GetGainIdacValues.
                    idx = CyConst.GetIdacGainIndexFromValue(
                            Widget.Properties.IdacGainV2, m_parameters.ToolQuery.IsPSoC4AS3 );
                }
                else
                {
                    // A widget with neither autoset nor a V2 gain gets index 0.
                    idx = 0;
                }
            }

            return idx;
        }

        /// <summary>
        /// Shared by the sense and row clock value strings so that both name the same common
        /// divider.
        /// </summary>
        private string GetCsdSnsClkDividerMacro()
        {
            return String.Format("({0}_{1})", m_instanceName, "CSD_SNS_CLK_DIVIDER");
        }

        /// <summary>
        /// Size in bytes of the CRC area. For example, a start of 2 and an end of 14 give 12.
        /// </summary>
        public int GetWidgetCrcAreaSize()
        {
            return GetWidgetCrcAreaEnd() - GetWidgetCrcAreaStart();
        }

        /// <summary>
        /// Resolution is always created, so the start is always defined.
        /// </summary>
        public int GetWidgetCrcAreaStart()
        {       
            return Resolution.Offset;
        }

        /// <summary>
        /// Returns an exclusive end offset rounded up to the next even address past the last
        /// clock-source register.
        /// </summary>
        public int GetWidgetCrcAreaEnd()
        {
            // For example, with the last register at offset 12 or 13, 12/2+1 or 13/2+1 both give
            // 7, and 2*7 gives 14.
            int lastRegisterOffset = HasRowSnsClkSource ? RowSnsClkSource.Offset : SnsClkSource.Offset;

            // Each row is 2 bytes. Add 1 row to include the specified register. 
            // This sets the offset to the next even address.
            return 2 * (lastRegisterOffset/2+1);
        }

        /// <summary>
        /// Returns 0 when CRC is disabled. Collect creates no Crc register in that case.
        /// </summary>
        private ushort GetWidgetCrcValue()
        {
            if (HasCrc)
            {
                // Regenerate Crc
                int startOffset = GetWidgetCrcAreaStart();
                int endOffset = GetWidgetCrcAreaEnd();

                // Computed over m_regList between the start and the exclusive end, after SetValues
                // has written every covered register.
                return CyRegUtils.GetRegItemsCrc16(m_regList, startOffset, endOffset);

            }
            
            return 0;
        }

        /// <summary>
        /// Maps the numeric source codes 0 to 6 and 255 to clock source values. Any other code
        /// falls back to Direct.
        /// </summary>
        private CyEClockSource ConvertClockSourceFromApi(uint value)
        {
            CyEClockSource clockSource = CyEClockSource.Direct;

            switch (value)
            {
                case 0:
                    clockSource = CyEClockSource.Direct;
                    break;
                case 1:
                    clockSource = CyEClockSource.Ssc6;
                    break;
                case 2:
                    clockSource = CyEClockSource.Ssc7;
                    break;
                case 3:
                    clockSource = CyEClockSource.Ssc9;
                    break;
                case 4:
                    clockSource = CyEClockSource.Ssc10;
                    break;
                case 5:
                    clockSource = CyEClockSource.Prs8;
                    break;
                case 6:
                    clockSource = CyEClockSource.Prs12;
                    break;
                case 255:
                    clockSource = CyEClockSource.PrsAuto;
                    break;

            }

            return clockSource;
        }

        /// <summary>
        /// Takes Idac0 from the ISX properties of sensors 0 and 1, the two entries of SensorIdacs.
        /// </summary>
        public int[] GetIsxSensorIdacs()
        {
            return new int[] 
            { 
                (Widget.Sensors[0].Properties as CyIsxSensorProperties).Idac.Idac0,
                (Widget.Sensors[1].Properties as CyIsxSensorProperties).Idac.Idac0 
            }; 
        }

        /// <summary>
        /// For each of the first two sensors, finds the closest integer divider from the modulator
        /// clock frequency to the sensor's Lx clock frequency. The two numeric arguments are passed
        /// to GetClosestIntegerDivider as they stand.
        /// </summary>
        public int[] GetIsxSensorClockDiv()
        {
            return new int[] 
            { 
                CyClockUtils.GetClosestIntegerDivider( (Widget.Sensors[0].Properties as CyIsxSensorProperties).IsxSnsLxClockFreq,
                    m_parameters.Settings.IsxModClockFreq,
                    45d, 3000d ),
                CyClockUtils.GetClosestIntegerDivider( (Widget.Sensors[1].Properties as CyIsxSensorProperties).IsxSnsLxClockFreq,
                    m_parameters.Settings.IsxModClockFreq,
                   45d, 3000d )               
            };
        }

        #endregion
    }
}
