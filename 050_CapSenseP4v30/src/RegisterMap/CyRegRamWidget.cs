namespace CapSense_P4_v3_0.RegisterMap
{
    /// <summary>
    /// RAM structure for a CapSense widget.
    /// </summary>
    public class CyRegRamWidget : CyRegWidgetBase
    {
        private readonly bool m_hasCsd2dWidgets;

        /// <summary>
        /// Initializes a new instance of the CyRegRamWidget class.
        /// </summary>
        /// <param name="parameters">The device wide CapSense parameters.</param>
        /// <param name="widget">The widget for this RAM structure.</param>
        public CyRegRamWidget(CyParameters parameters, CyWidget widget)
            : base(parameters, widget)
        {
            BaseName = string.Format(@"{0}_RAM_STRUCT", Macro);
            Description = string.Format(@"{0} widget RAM structure", Widget.Name);
            ApiType = string.Format(@"{0}_{1}", m_instanceName, CyApiConst.RAM_WD_STRUCT(Widget.Type, Widget.Mode));

            // This scans every widget in the design, not just this one. So if any CSD 2D widget
            // exists, every widget's RAM struct gets the row registers, and the structs keep the
            // same layout.
            m_hasCsd2dWidgets = m_widgets.Find(wd => wd.IsCsd && wd.Is2D) != null;
            // Keep this after the m_hasCsd2dWidgets assignment. HasRowIdacMod, HasRowSnsClk and
            // HasRowSnsClkSource read that field when registers are collected.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the Crc register.
        /// </summary>
        public CyRegister Crc { get; private set; }
        /// <summary>
        /// Gets or sets the Resolution register.
        /// </summary>
        public CyRegister Resolution { get; private set; }
        /// <summary>
        /// Gets or sets the FingerTh register.
        /// </summary>
        public CyRegister FingerTh { get; private set; }
        /// <summary>
        /// Gets or sets the NoiseTh register.
        /// </summary>
        public CyRegister NoiseTh { get; private set; }
        /// <summary>
        /// Gets or sets the NegNoiseTh register.
        /// </summary>
        public CyRegister NegNoiseTh { get; private set; }
        /// <summary>
        /// Gets or sets the Hysteresis register.
        /// </summary>
        public CyRegister Hysteresis { get; private set; }
        /// <summary>
        /// Gets or sets the OnDebounce register.
        /// </summary>
        public CyRegister OnDebounce { get; private set; }
        /// <summary>
        /// Gets or sets the LowBslnRst register.
        /// </summary>
        public CyRegister LowBslnRst { get; private set; }
        /// <summary>
        /// Gets or sets the PosBslnRst register.
        /// </summary>
        public CyRegister PosBslnRst { get; private set; }
        /// <summary>
        /// Gets or sets the BslnCoeff register.
        /// </summary>
        public CyRegister BslnCoeff { get; private set; }
        /// <summary>
        /// Gets or sets the IdacMod register.
        /// </summary>
        public CyRegArray IdacMod { get; private set; }
        /// <summary>
        /// Gets or sets the RowIdacMod register.
        /// </summary>
        public CyRegArray RowIdacMod { get; private set; }
        /// <summary>
        /// Gets or sets the SnsClkSource register.
        /// </summary>
        public CyRegister SnsClkSource { get; private set; }
        /// <summary>
        /// Gets or sets the RowSnsClkSource register.
        /// </summary>
        public CyRegister RowSnsClkSource { get; private set; }
        /// <summary>
        /// Gets or sets the SnsClk register.
        /// </summary>
        public CyRegister SnsClk { get; private set; }
        /// <summary>
        /// Gets or sets the RowSnsClk register.
        /// </summary>
        public CyRegister RowSnsClk { get; private set; }
        /// <summary>
        /// Gets or sets the FingerCap register.
        /// </summary>
        public CyRegister FingerCap { get; private set; }
        /// <summary>
        /// Gets or sets the SigPFC register.
        /// </summary>
        public CyRegister SigPFC { get; private set; }
        /// <summary>
        /// Gets or sets the OffDebounce register.
        /// </summary>
        public CyRegister OffDebounce { get; private set; }

        /// <summary>
        /// Gets or sets the Position register.
        /// </summary>
        public CyRegArray Position { get; private set; }
        /// <summary>
        /// Gets or sets the PosCol register.
        /// </summary>
        public CyRegister PosCol { get; private set; }
        /// <summary>
        /// Gets or sets the PosRow register.
        /// </summary>
        public CyRegister PosRow { get; private set; }
        /// <summary>
        /// Gets or sets the PosSnsId register.
        /// </summary>
        public CyRegister PosSnsId { get; private set; }
        /// <summary>
        /// Gets or sets the PosX register.
        /// </summary>
        public CyRegister PosX { get; private set; }
        /// <summary>
        /// Gets or sets the PosY register.
        /// </summary>
        public CyRegister PosY { get; private set; }
        /// <summary>
        /// Gets or sets the Velocity register.
        /// </summary>
        public CyRegister Velocity { get; private set; }
        /// <summary>
        /// Gets or sets the Touch register.
        /// </summary>
        public CyRegCsxTouchList Touch { get; private set; }
        /// <summary>
        /// Gets or sets the ProxTouchTh register.
        /// </summary>
        public CyRegister ProxTouchTh { get; private set; }

        /// <summary>
        /// Gets if the Crc register is required.
        /// </summary>
        public bool HasCrc
        {
            get { return m_settings.SelfTestEnable; }
        }
        /// <summary>
        /// Gets if the PosBslnRst register is required.
        /// </summary>
        public bool HasPosBslnRst
        {
            // && binds tighter than ||. Doxygen mode therefore includes the register whatever the
            // auto-reset settings are.
            get { return m_settings.SensorAutoResetEnable &&
                         m_settings.SensorAutoResetMethod == CyESensorAutoResetMethod.SampleBased ||
                         m_doxygenMode; }
        }
        /// <summary>
        /// Gets if the IdacMod register is required.
        /// </summary>
        public bool HasIdacMod
        {
            // This is a device-wide setting. A CSX widget still gets IdacMod when any CSD widget
            // exists anywhere in the design.
            get { return m_settings.HasCsdWidgets || m_doxygenMode; }
        }
        /// <summary>
        /// Gets if the RowIdacMod register is required.
        /// </summary>
        public bool HasRowIdacMod
        {
            // This is also device-wide. A 1D or CSX widget carries RowIdacMod whenever some CSD 2D
            // widget exists.
            get { return m_hasCsd2dWidgets || m_doxygenMode; }
        }
        /// <summary>
        /// Gets if the SnsClk register is required.
        /// </summary>
        public bool HasSnsClk
        {
            get
            {
                // Each sensing mode has its own common clock flag. The register is kept while
                // either mode that is present still uses per-widget dividers.
                return m_settings.HasCsdWidgets && !m_settings.CsdCommonSenseClockEnable ||
                       m_settings.HasCsxWidgets && !m_settings.CsxCommonTxClockEnable ||
                       m_doxygenMode;
            }
        }
        /// <summary>
        /// Gets if the RowSnsClk register is required.
        /// </summary>
        public bool HasRowSnsClk
        {
            get { return m_hasCsd2dWidgets && !m_settings.CsdCommonSenseClockEnable || m_doxygenMode; }
        }
        /// <summary>
        /// Gets if the RowSnsClkSource register is required.
        /// </summary>
        public bool HasRowSnsClkSource
        {
            get { return m_hasCsd2dWidgets || m_doxygenMode; }
        }
        /// <summary>
        /// Gets if the FingerCap register is required.
        /// </summary>
        public bool HasFingerCap
        {
            // FingerCap and SigPFC are only collected when SmartSense can set them. Doxygen mode
            // lists every optional register so the generated documentation covers all of them.
            get { return m_settings.HasCsdWidgets && m_settings.IsSmartSenseEnabled || m_doxygenMode; }
        }
        /// <summary>
        /// Gets if the SigPFC register is required.
        /// </summary>
        public bool HasSigPFC
        {
            get { return m_settings.HasCsdWidgets && m_settings.IsSmartSenseEnabled || m_doxygenMode; }
        }
        /// <summary>
        /// Gets if the OffDebounce register is required.
        /// </summary>
        public bool HasOffDebounce
        {
            get { return m_settings.OffDebounceEnable || m_doxygenMode; }
        }
        /// <summary>
        /// Gets if the Position register is required.
        /// </summary>
        public bool HasPosition
        {
            get { return Widget.IsSlider; }
        }
        /// <summary>
        /// Gets if the PosCol register is required.
        /// </summary>
        public bool HasPosCol
        {
            get { return Widget.IsCsdMatrixButtons; }
        }
        /// <summary>
        /// Gets if the PosRow register is required.
        /// </summary>
        public bool HasPosRow
        {
            get { return Widget.IsCsdMatrixButtons; }
        }
        /// <summary>
        /// Gets if the PosSnsId register is required.
        /// </summary>
        public bool HasPosSnsId
        {
            get { return Widget.IsCsdMatrixButtons; }
        }
        /// <summary>
        /// Gets if the PosX register is required.
        /// </summary>
        public bool HasPosX
        {
            get { return Widget.IsCsdTouchpad; }
        }
        /// <summary>
        /// Gets if the PosY register is required.
        /// </summary>
        public bool HasPosY
        {
            get { return Widget.IsCsdTouchpad; }
        }
        /// <summary>
        /// Gets if the Velocity register is required.
        /// </summary>
        public bool HasVelocity
        {
            get { return Widget.IsCsxTouchpad; }
        }
        /// <summary>
        /// Gets if the Touch register is required.
        /// </summary>
        public bool HasTouch
        {
            get { return Widget.IsCsxTouchpad; }
        }
        /// <summary>
        /// Gets if the ProxTouchTh register is required.
        /// </summary>
        public bool HasProxTouchTh
        {
            get { return Widget.IsProximity; }
        }

        /// <summary>
        /// Collect the widget RAM registers.
        /// </summary>
        protected override void Collect()
        {
            // The Crc register is optional depending on if self-test is enabled
            // The Resolution register is required for all widgets
            // The FingerTh register is required for all widgets
            // The NoiseTh register is required for all widgets
            // The NegNoiseTh register is required for all widgets
            // The Hysteresis register is required for all widgets
            // The OnDebounce register is required for all widgets
            // The LowBslnRst register is required for all widgets
            // The PosBslnRst register is optional depending on sensor auto reset settings
            // The BslnCoeff register is required for all widgets
            // The IdacMod register is optional depending on if there are CSD widgets
            // The RowIdacMod register is optional depending on if there are 2D CSD widgets
            // The FingerCap register is optional depending on if there are CSD widgets and if SmartSense is enabled
            // The SigPFC register is optional depending on if there are CSD widgets and if SmartSense is enabled
            // The OffDebounce register is optional depending on OffDebounce setting
            // The Position register is optional depending if the widget is a slider
            // The PosCol register is optional depending if the widget is a CSD matrix buttons
            // The PosRow register is optional depending if the widget is a CSD matrix buttons
            // The PosSnsId register is optional depending if the widget is a CSD matrix buttons
            // The PosX register is optional depending if the widget is a CSD touchpad
            // The PosY register is optional depending if the widget is a CSD touchpad
            // The Velocity register is optional depending if the widget is a CSX touchpad
            // The Touch register is optional depending if the widget is a CSX touchpad
            // The ProxTouchTh register is optional depending if the widget is a proximity

            // Determine the threshold register size and API type
            CyERegSize thresholdSize = CyRegUtils.GetRegSize(m_settings.GetThresholdByteSize());
            // With an instance name of CapSense this gives CapSense_THRESHOLD_TYPE. The emitted C
            // type then follows the device-wide threshold byte size rather than a fixed width.
            string thresholdType = string.Format(@"{0}_{1}", m_instanceName, @"THRESHOLD_TYPE");

            // Determine the low baseline reset register size and API type
            CyERegSize lowBslnRstSize = CyRegUtils.GetRegSize(m_settings.GetBaselineResetByteSize());
            string lowBslnRstType = string.Format(@"{0}_{1}", m_instanceName, @"LOW_BSLN_RST_TYPE");

            // Determine the array sizes of registers whose array size is based a variable
            // and determine the host access of registers that have dynamic access
            int numScanFreqs = m_settings.GetNumScanFreqs();
            // The IDAC arrays are sized by this count but declared with this macro, so the C
            // declaration and the count must agree.
            string numScanFreqsMacro = string.Format(@"{0}_{1}", m_instanceName, @"NUM_SCAN_FREQS");
            int numCentroids = m_settings.GetNumCentroids();
            string numCentroidsMacro = string.Format(@"{0}_{1}", m_instanceName, @"NUM_CENTROIDS");
            // Auto SmartSense makes the thresholds, debounce and baseline reset read-only for CSD
            // widgets. CSX widgets are never affected, because Widget.IsCsd is part of the test.
            CyEAccess smartSenseAutoAccess = Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled ?
                CyEAccess.RO : CyEAccess.RW;
            // This is broader than the auto case above. Any SmartSense mode locks the hardware
            // settings (resolution, IDAC, clock) of CSD widgets.
            CyEAccess smartSenseAccess = Widget.IsCsd && m_settings.IsSmartSenseEnabled ?
                CyEAccess.RO : CyEAccess.RW;

            // This register is optional and user selectable.
            if (HasCrc)
            {
                Crc = new CyRegister(CyERegSize.UInt16, @"CRC", @"crc", CyEAccess.RO);
                Append(Crc);
            }

            // This column does not apply to SmartSense, but SmartSense requires specific values for hardware.
            Resolution = new CyRegister(CyERegSize.UInt16, @"RESOLUTION", @"resolution");
            // HostAccess is assigned after construction. The constructor used here takes no access
            // argument.
            Resolution.HostAccess = smartSenseAccess;    // Not allowed to change for SmartSense
            Append(Resolution);

            FingerTh = new CyRegister(thresholdSize, @"FINGER_TH", @"fingerTh", smartSenseAutoAccess);
            // Threshold-style registers are flagged as not needing re-initialization when they
            // change. OnDebounce and OffDebounce keep the default flag.
            FingerTh.ReInitRequired = false;
            FingerTh.ApiType = thresholdType;
            Append(FingerTh);

            NoiseTh = new CyRegister(CyERegSize.UInt8, @"NOISE_TH", @"noiseTh", smartSenseAutoAccess);
            NoiseTh.ReInitRequired = false;
            Append(NoiseTh);

            NegNoiseTh = new CyRegister(CyERegSize.UInt8, @"NNOISE_TH", @"nNoiseTh", smartSenseAutoAccess);
            NegNoiseTh.ReInitRequired = false;
            Append(NegNoiseTh);

            Hysteresis = new CyRegister(CyERegSize.UInt8, @"HYSTERESIS", @"hysteresis", smartSenseAutoAccess);
            Hysteresis.ReInitRequired = false;
            Append(Hysteresis);

            OnDebounce = new CyRegister(CyERegSize.UInt8, @"ON_DEBOUNCE", @"onDebounce", smartSenseAutoAccess);
            Append(OnDebounce);

            LowBslnRst = new CyRegister(lowBslnRstSize, @"LOW_BSLN_RST", @"lowBslnRst", smartSenseAutoAccess);
            LowBslnRst.ReInitRequired = false;
            LowBslnRst.ApiType = lowBslnRstType;
            Append(LowBslnRst);

            // This register is optional and user selectable.
            if (HasPosBslnRst)
            {
                PosBslnRst = new CyRegister(CyERegSize.UInt16, @"POS_BSLN_RST", @"posBslnRst", smartSenseAutoAccess);
                PosBslnRst.ReInitRequired = false;
                Append(PosBslnRst);
            }

            // This column does not apply to SmartSense.
            BslnCoeff = new CyRegister(CyERegSize.UInt8, @"BSLN_COEFF", @"bslnCoeff");
            Append(BslnCoeff);

            // This register is optional and user selectable.
            if (HasIdacMod)
            {
                // There is one IDAC value per scan frequency. With three scan frequencies the
                // array holds three bytes.
                IdacMod = new CyRegArray(CyERegSize.UInt8, numScanFreqs, @"IDAC_MOD", @"idacMod", numScanFreqsMacro);
                // Auto-calibration owns the IDAC values, so the host may only read them. Otherwise
                // SmartSense decides the access.
                IdacMod.HostAccess = m_settings.IsIdacAutoCalibrateEnabled(Widget.Mode)
                    ? CyEAccess.RO
                    : smartSenseAccess;    // Not allowed to change for SmartSense
                IdacMod.MultiMacro = true;
                Append(IdacMod);
            }

            // This register is optional and user selectable.
            if (HasRowIdacMod)
            {
                RowIdacMod = new CyRegArray(CyERegSize.UInt8, numScanFreqs, @"ROW_IDAC_MOD", @"rowIdacMod",
                    numScanFreqsMacro);
                // A widget that is not 2D carries the row IDAC only because some other widget is
                // 2D. Its copy is always read-only.
                RowIdacMod.HostAccess = m_settings.IsIdacAutoCalibrateEnabled(Widget.Mode) || !Widget.Is2D
                    ? CyEAccess.RO
                    : smartSenseAccess;    // Not allowed to change for SmartSense
                RowIdacMod.MultiMacro = true;
                Append(RowIdacMod);
            }

            // This register is optional and user selectable.
            if (HasSnsClk)
            {
                SnsClk = new CyRegister(CyERegSize.UInt8, @"SNS_CLK", @"snsClk", smartSenseAccess);
                // Common clocks uses the divider from another clock
                SnsClk.TunerAccess = m_settings.IsCommonClockEnabled(Widget.Mode) ? CyEAccess.RO : smartSenseAccess;
                Append(SnsClk);
            }

            // This register is optional and user selectable.
            if (HasRowSnsClk)
            {
                RowSnsClk = new CyRegister(CyERegSize.UInt8, @"ROW_SNS_CLK", @"rowSnsClk", smartSenseAccess);
                // Unlike SnsClk, the row clock restricts HostAccess. It also locks non-2D widgets,
                // whose row clock is unused.
                RowSnsClk.HostAccess =
                    m_settings.IsCommonClockEnabled(Widget.Mode) || !Widget.Is2D
                        ? CyEAccess.RO
                        : smartSenseAccess;
                Append(RowSnsClk);
            }

            // This register is read only so no need to check allow control divider.
            SnsClkSource = new CyRegister(CyERegSize.UInt8, @"SNS_CLK_SOURCE", @"snsClkSource", CyEAccess.RO);
            Append(SnsClkSource);

            // This register is optional and user selectable.
            if (HasRowSnsClkSource)
            {
                // This register is read-only in every case, so no access depends on SmartSense.
                RowSnsClkSource = new CyRegister(CyERegSize.UInt8, @"ROW_SNS_CLK_SOURCE", @"rowSnsClkSource",
                    CyEAccess.RO);
                Append(RowSnsClkSource);
            }

            // This register is optional and user selectable.
            if (HasFingerCap)
            {
                FingerCap = new CyRegister(CyERegSize.UInt16, @"FINGER_CAP", @"fingerCap");
                Append(FingerCap);
            }

            // This register is optional and user selectable.
            if (HasSigPFC)
            {
                SigPFC = new CyRegister(CyERegSize.UInt16, @"SIGPFC", @"sigPFC");
                Append(SigPFC);
            }

            // This register is optional and user selectable.
            if (HasOffDebounce)
            {
                OffDebounce = new CyRegister(CyERegSize.UInt8, @"OFF_DEBOUNCE", @"offDebounce", smartSenseAutoAccess);
                Append(OffDebounce);
            }

            // This register is optional for sliders only
            if (HasPosition)
            {
                // There is one position per centroid, declared with the NUM_CENTROIDS macro.
                Position = new CyRegArray(CyERegSize.UInt16, numCentroids, @"POSITION", @"position", numCentroidsMacro);
                Position.HostAccess = CyEAccess.RO;
                // A position of 300 is written as (0x012Cu).
                Position.ValueFormat = @"(0x{0:X4}u)";
                Append(Position);
            }

            // This register is optional for CSD matrix buttons only
            if (HasPosCol)
            {
                PosCol = new CyRegister(CyERegSize.UInt8, @"POS_COL", @"posCol", CyEAccess.RO);
                // A column value of 10 is written as (0x0Au).
                PosCol.ValueFormat = @"(0x{0:X2}u)";
                Append(PosCol);
            }

            // This register is optional for CSD matrix buttons only
            if (HasPosRow)
            {
                PosRow = new CyRegister(CyERegSize.UInt8, @"POS_ROW", @"posRow", CyEAccess.RO);
                PosRow.ValueFormat = @"(0x{0:X2}u)";
                Append(PosRow);
            }

            // This register is read only for CSD matrix buttons only
            if (HasPosSnsId)
            {
                PosSnsId = new CyRegister(CyERegSize.UInt8, @"POS_SNS_ID", @"posSnsId", CyEAccess.RO);
                Append(PosSnsId);
            }

            // This register is optional for CSD touchpads only
            if (HasPosX)
            {
                PosX = new CyRegister(CyERegSize.UInt16, @"POS_X", @"posX", CyEAccess.RO);
                PosX.ValueFormat = @"(0x{0:X4}u)";
                Append(PosX);
            }

            // This register is optional for CSD touchpads only
            if (HasPosY)
            {
                PosY = new CyRegister(CyERegSize.UInt16, @"POS_Y", @"posY", CyEAccess.RO);
                PosY.ValueFormat = @"(0x{0:X4}u)";
                Append(PosY);
            }

            // This register is optional for CSX touchpads
            if (HasVelocity)
            {
                // Velocity and the CSX touch list have no access argument here, so they use the
                // register defaults.
                Velocity = new CyRegister(CyERegSize.UInt32, @"VELOCITY", @"velocity");
                Append(Velocity);
            }

            // This register is optional for CSX touchpads
            if (HasTouch)
            {
                // The CSX touch list builds its own layout from the parameters and the widget.
                Touch = new CyRegCsxTouchList(m_parameters, Widget);
                Append(Touch);
            }

            // This register is optional for Proximities
            if (HasProxTouchTh)
            {
                // The proximity touch threshold shares the finger threshold's size and C type. A
                // threshold size change therefore affects both.
                ProxTouchTh = new CyRegister(thresholdSize, @"PROX_TOUCH_TH", @"proxTouchTh");
                ProxTouchTh.ReInitRequired = false;
                ProxTouchTh.ApiType = thresholdType;
                Append(ProxTouchTh);
            }
        }

        /// <summary>
        /// Set the register values from the current widget properties.
        /// </summary>
        /// <param name="recursive">Flag to recurse or not.</param>
        protected override void SetValues(bool recursive)
        {
            CyWidgetProperties props = Widget.Properties;

            // Set the values based on widget type
            if (Widget.IsCsd)
            {
                // In SmartSense, the Resolution is always 4096
                if (m_settings.IsSmartSenseEnabled)
                {
                    // The _12 value is the 12-bit resolution that SmartSense requires, which gives
                    // 4096 counts.
                    Resolution.SetValue(CyEScanResolution._12);
                }
                else
                {
                    Resolution.SetValue(props.ScanResolution);
                }
            }
            else
            {
                // For non-CSD widgets the Resolution register holds the conversion count instead
                // of a scan resolution.
                Resolution.SetValue(props.NumConversions);
            }

            // Fill the global register default values for the rest of the registers.
            // Then reset the specific values if SmartSense is enabled.
            BslnCoeff.SetValue(props.BaselineUpdateThreshold);

            if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
            {
                // These are fixed starting values used when auto SmartSense owns the thresholds.
                // The stored widget properties are ignored in this case.
                FingerTh.SetValue(100);
                ProxTouchTh.SetValue(200);
                NoiseTh.SetValue(40);
                NegNoiseTh.SetValue(40);
                Hysteresis.SetValue(CyConst.C_HYSTERESIS_DEF(CyCsUtils.GetFilterSensorType(Widget.Type)));
                OnDebounce.SetValue(3);
                OffDebounce.SetValue(3);
                // The low baseline reset default depends on the device-wide auto-reset method.
                LowBslnRst.SetValue(CyConst.REG_LOW_BSLN_RESET_DEF(m_settings.SensorAutoResetMethod));
            }
            else
            {
                FingerTh.SetValue(props.FingerThreshold);
                ProxTouchTh.SetValue(props.ProxTouchThreshold);
                NoiseTh.SetValue(props.NoiseThreshold);
                NegNoiseTh.SetValue(props.NegNoiseThreshold);
                Hysteresis.SetValue(props.Hysteresis);
                OnDebounce.SetValue(props.OnDebounce);
                OffDebounce.SetValue(props.OffDebounce);
                LowBslnRst.SetValue(props.RegLowBaselineReset);
            }

            // Set the IdacMod list
            if (m_settings.IsIdacAutoCalibrateEnabled(Widget.Mode))
            {
                // With auto-calibration enabled, the default IDACs are emitted instead of the
                // user-entered ones.
                IdacMod.SetValues(props.IdacMod.GetDefaultIdacs());
                RowIdacMod.SetValues(props.RowIdacMod.GetDefaultIdacs());
            }
            else
            {
                IdacMod.SetValues(props.IdacMod.GetIdacs());
                RowIdacMod.SetValues(props.RowIdacMod.GetIdacs());
            }

            // SnsClk is always fixed in SmartSense mode.
            if (Widget.IsCsd && m_settings.IsSmartSenseEnabled)
            {
                // In SmartSense the CSD sense clock divider is fixed at 4 for both column and row.
                SnsClk.SetValue(4);
                RowSnsClk.SetValue(4);
            }
            else
            {
                // Outside SmartSense the dividers come from the clock query, not from the widget
                // properties.
                SnsClk.SetValue(m_parameters.ClockQuery.GetWidgetClockDivider(Widget));
                RowSnsClk.SetValue(m_parameters.ClockQuery.GetWidgetRowClockDivider(Widget));
            }

            // Set the Finger Cap
            FingerCap.SetValue(props.FingerCapFf);

            // Set the position values
            Position.SetValues(props.Position);
            PosCol.SetValue(props.PosColumn);
            PosRow.SetValue(props.PosRow);
            PosX.SetValue(props.PosX);
            PosY.SetValue(props.PosY);
            Velocity.SetValue(props.Velocity);

            // Resolution uses a macro that has re-used names
            if (Resolution != null)
            {
                // This runs after SetValue, so a non-null ValueString takes the place of the
                // numeric resolution with a named macro. For CSX it resets ValueString to null.
                Resolution.ValueString = GetResolutionValueString();
            }

            // Sns clk uses a macro that has re-used names
            if (SnsClk != null)
            {
                // This passes the string SetValue produced. It is replaced only when a common
                // clock is enabled for this widget's mode.
                SnsClk.ValueString = GetSnsClkValueString(SnsClk.ValueString);
            }

            // Row Sns clk uses a macro that has re-used names
            if (RowSnsClk != null)
            {
                // The row clock only follows the CSD common sense clock. No CSX counterpart exists
                // here.
                RowSnsClk.ValueString = GetColSnsClkValueString(RowSnsClk.ValueString);
            }
        }

        /// <summary>
        /// Get the current widget properties from the register values.
        /// </summary>
        /// <param name="recursive">Flag to recurse or not.</param>
        protected override void GetValues(bool recursive)
        {
            CyWidgetProperties props = Widget.Properties;

            // The current property value is passed to GetValue along with the register, and the
            // result replaces the property.
            props.FingerCapFf = FingerCap.GetValue(props.FingerCapFf);

            // Reading back runs in this order: hardware settings, then IDACs, thresholds and
            // positions.
            GetHardwareValues(props);
            // This reads the IDACs unconditionally. GetRuntimeValues reads them only when CSD
            // auto-calibration is on.
            GetIdacValues(props);
            GetThresholdValues(props);
            GetPositionValues(props);
        }

        /// <summary>
        /// Update the run-time values that might change after tuning.
        /// </summary>
        public void GetRuntimeValues()
        {
            // Only values that tuning can change for the active modes are read back. User-owned
            // settings are left alone.
            CyWidgetProperties props = Widget.Properties;

            // IdacAutoCalibrate changes IdacMod and RowIdacMod
            if (Widget.IsCsd && m_settings.CsdIdacAutoCalibrateEnable)
            {
                // This tests the CSD auto-calibrate flag directly rather than
                // IsIdacAutoCalibrateEnabled with the widget mode.
                GetIdacValues(props);
            }

            // If SmartSense then those values are adjusted
            if (Widget.IsCsd && m_settings.IsSmartSenseEnabled)
            {
                // SmartSense adjusts the resolution and clock dividers, so those are refreshed.
                GetHardwareValues(props);
            }

            if (Widget.IsCsd && m_settings.IsSmartSenseAutoEnabled)
            {
                // The thresholds are read back only when auto SmartSense computed them.
                GetThresholdValues(props);
            }

            // Positions are runtime outputs, so they are always refreshed.
            GetPositionValues(props);
        }

        /// <summary>
        /// Get the hardware values.
        /// </summary>
        /// <param name="props">The widget properties.</param>
        private void GetHardwareValues(CyWidgetProperties props)
        {
            if (Widget.IsCsd)
            {
                // The Resolution register meaning depends on widget type, matching the split in
                // SetValues.
                props.ScanResolution = Resolution.GetValue(props.ScanResolution);
            }
            else
            {
                props.NumConversions = Resolution.GetValue(props.NumConversions);
            }

            // These clock dividers will have no effect when in CommonTx or CommonSense mode.
            if (SnsClk != null)
            {
                // The divider is written back through the clock query rather than into the widget
                // properties. In common clock mode the stored divider is not used.
                m_parameters.ClockQuery.SetWidgetClockDivider(Widget, SnsClk.Value);
            }

            if (RowSnsClk != null)
            {
                m_parameters.ClockQuery.SetWidgetRowClockDivider(Widget, RowSnsClk.Value);
            }
        }

        /// <summary>
        /// Both IDAC arrays are copied in full into the widget properties.
        /// </summary>
        private void GetIdacValues(CyWidgetProperties props)
        {
            props.IdacMod.SetValues(IdacMod.GetValues<int>(null));
            props.RowIdacMod.SetValues(RowIdacMod.GetValues<int>(null));
        }

        /// <summary>
        /// BslnCoeff is read back with the thresholds, though SmartSense never sets it.
        /// </summary>
        private void GetThresholdValues(CyWidgetProperties props)
        {
            props.BaselineUpdateThreshold = BslnCoeff.GetValue(props.BaselineUpdateThreshold);
            props.FingerThreshold = FingerTh.GetValue(props.FingerThreshold);
            props.ProxTouchThreshold = ProxTouchTh.GetValue(props.ProxTouchThreshold);
            props.NoiseThreshold = NoiseTh.GetValue(props.NoiseThreshold);
            props.NegNoiseThreshold = NegNoiseTh.GetValue(props.NegNoiseThreshold);
            props.Hysteresis = Hysteresis.GetValue(props.Hysteresis);
            props.RegLowBaselineReset = LowBslnRst.GetValue(props.RegLowBaselineReset);
            props.OnDebounce = OnDebounce.GetValue(props.OnDebounce);
            props.OffDebounce = OffDebounce.GetValue(props.OffDebounce);
        }

        /// <summary>
        /// This method is public so callers can refresh only position outputs.
        /// </summary>
        public void GetPositionValues(CyWidgetProperties props)
        {
            props.Position = Position.GetValues(props.Position);
            props.PosColumn = PosCol.GetValue(props.PosColumn);
            props.PosRow = PosRow.GetValue(props.PosRow);
            props.PosX = PosX.GetValue(props.PosX);
            props.PosY = PosY.GetValue(props.PosY);
        }

        /// <summary>
        /// Get the value string to use for the Resolution register.
        /// </summary>
        /// <returns>The value string.</returns>
        private string GetResolutionValueString()
        {
            if (Widget.IsCsd)
            {
                // The resolution is emitted as a parenthesized macro prefixed with the instance
                // name and chosen from the stored scan resolution.
                return string.Format(@"({0}_{1})", m_instanceName, CyApiConst.RESOLUTION(Widget.Properties.ScanResolution));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get the value string to use for the SnsClk register.
        /// </summary>
        /// <param name="value">The default value string.</param>
        /// <returns>The value string.</returns>
        private string GetSnsClkValueString(string value)
        {
            if (Widget.IsCsd)
            {
                if (m_settings.CsdCommonSenseClockEnable)
                {
                    value = GetCsdSnsClkDividerMacro();
                }
            }
            else if (Widget.IsCsx)
            {
                if (m_settings.CsxCommonTxClockEnable)
                {
                    // The CSX common clock macro is emitted without parentheses, unlike the CSD
                    // divider macro.
                    value = string.Format(@"{0}_{1}", m_instanceName, @"CSX_TX_CLK_DIVIDER");
                }
            }

            return value;
        }

        /// <summary>
        /// Get the value string to use for the RowSnsClk register.
        /// </summary>
        /// <param name="value">The default value string.</param>
        /// <returns>The value string.</returns>
        private string GetColSnsClkValueString(string value)
        {
            if (Widget.IsCsd && m_settings.CsdCommonSenseClockEnable)
            {
                value = GetCsdSnsClkDividerMacro();
            }

            return value;
        }

        /// <summary>
        /// Get the name of the divider that supplies sense clocks to CapSense when in common sense mode.
        /// </summary>
        /// <returns>The divider macro.</returns>
        private string GetCsdSnsClkDividerMacro()
        {
            // With an instance name of CapSense this yields (CapSense_CSD_SNS_CLK_DIVIDER), which
            // both column and row clocks use.
            return string.Format(@"({0}_{1})", m_instanceName, @"CSD_SNS_CLK_DIVIDER");
        }
    }
}
