/*
 * Edits the general filter and miscellaneous options of a settings object through checkboxes and
 * numeric text boxes, with regular and proximity sensors handled in parallel. The constructor
 * hides controls for features the feature set does not support and subscribes to parameter events.
 * UpdateUI copies every stored value into its control, and then recomputes which controls are
 * enabled. From then on, each control's change handler writes straight back to m_settings, and
 * numeric fields are stored only when they parse and fall inside their range. Dispose detaches
 * every handler the constructor attached.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CapSense_P4_v3_0.Tabs
{
    /// <summary>
    /// Relies on m_parameters, m_settings, m_widgets, SetError and FilterDigits from CyTabBase.
    /// Every settings write happens inside a control event handler, so there is no separate apply
    /// step.
    /// </summary>
    public class CyGeneralTab : CyTabBase
    {
        /// <summary>
        /// Holds designer-created components; it is disposed in Dispose only when it is not null.
        /// </summary>
        private IContainer components;
        private GroupBox m_gbRegularFilterType;
        private Label m_lblRegularIirFilterRawCountN;
        private TextBox m_tbRegularIirFilterRawCountN;
        private CheckBox m_chbRegularCustomFilterEnable;
        private CheckBox m_chbRegularAverageFilterEnable;
        private CheckBox m_chbRegularMedianFilterEnable;
        private CheckBox m_chbRegularIirFilterEnable;
        private GroupBox m_gbProxFilterType;
        private Label m_lblProxIirRawCountCoeff;
        private TextBox m_tbProxIirFilterRawCountN;
        private CheckBox m_chbProxCustomFilterEnable;
        private CheckBox m_chbProxAverageFilterEnable;
        private CheckBox m_chbProxMedianFilterEnable;
        private CheckBox m_chbProxIirFilterEnable;
        private CheckBox m_chbSensorAutoResetEnable;
        private CheckBox m_chbMultiFreqScanEnable;
        private CheckBox m_chbSelfTestEnable;
        private GroupBox m_gbBaselineFilterSettings;
        private TextBox m_tbProxIirFilterBaselineN;
        private TextBox m_tbRegularIirFilterBaselineN;
        private Label m_lblProxIirFilterBaselineN;
        private Label m_lblRegularIirFilterBaselineN;
        /// <summary>
        /// Holds the sensor auto-reset, multi-frequency scan and self-test checkboxes, so hiding
        /// the optional ones only affects this panel.
        /// </summary>
        private Panel m_panelMisc;

        public CyGeneralTab(CyParameters parameters)
            : base(parameters)
        {
            InitializeComponent();

            // Feature checks run once, after InitializeComponent has created the controls, so the
            // set of visible controls is fixed for the tab's lifetime.
            if (!CyFeatureSet.IsFeatureSupported(CyEFeature.CustomFilter))
            {
                int hiddenHeight = CyGuiExtensions.HideControls(m_gbRegularFilterType,
                    new Control[] { m_chbRegularCustomFilterEnable });
                // The regular group sits above the proximity group, so the proximity group is
                // moved up by the height returned from hiding the regular custom-filter checkbox.
                m_gbProxFilterType.Top -= hiddenHeight;
                // The return value is not used here, so nothing below the proximity group is
                // moved.
                CyGuiExtensions.HideControls(m_gbProxFilterType, new Control[] { m_chbProxCustomFilterEnable });
            }
            if (!CyFeatureSet.IsFeatureSupported(CyEFeature.SelfTestLibrary))
            {
                CyGuiExtensions.HideControls(m_panelMisc, new Control[] { m_chbSelfTestEnable });
            }
            if (!CyFeatureSet.IsFeatureSupported(CyEFeature.MultiFreqScan))
            {
                CyGuiExtensions.HideControls(m_panelMisc, new Control[] { m_chbMultiFreqScanEnable });
            }

            // The same KeyPress filter guards all four numeric boxes, and Dispose removes exactly
            // these four subscriptions.
            m_tbRegularIirFilterRawCountN.KeyPress += FilterDigits;
            m_tbProxIirFilterRawCountN.KeyPress += FilterDigits;
            m_tbRegularIirFilterBaselineN.KeyPress += FilterDigits;
            m_tbProxIirFilterBaselineN.KeyPress += FilterDigits;

            // These subscriptions let the tab refresh enabled states when another part of the
            // program changes the widget layout or the CSD tuning mode.
            m_parameters.WidgetLayoutChanged += m_parameters_WidgetLayoutChanged;
            m_parameters.CsdTuningModeChanged += m_parameters_CsdTuningModeChanged;
        }

        public override void UpdateUI()
        {
            // Assigning Checked or Text raises the CheckedChanged and TextChanged handlers wired
            // in InitializeComponent whenever the value differs, and those handlers write the same
            // value back to m_settings.
            m_chbRegularIirFilterEnable.Checked = m_settings.RegularIirFilterEnable;
            m_tbRegularIirFilterRawCountN.Text = m_settings.RegularIirFilterRawCountN.ToString();
            m_chbRegularMedianFilterEnable.Checked = m_settings.RegularMedianFilterEnable;
            m_chbRegularAverageFilterEnable.Checked = m_settings.RegularAverageFilterEnable;
            m_chbRegularCustomFilterEnable.Checked = m_settings.RegularCustomFilterEnable;

            m_chbProxIirFilterEnable.Checked = m_settings.ProxIirFilterEnable;
            m_tbProxIirFilterRawCountN.Text = m_settings.ProxIirFilterRawCountN.ToString();
            m_chbProxMedianFilterEnable.Checked = m_settings.ProxMedianFilterEnable;
            m_chbProxAverageFilterEnable.Checked = m_settings.ProxAverageFilterEnable;
            m_chbProxCustomFilterEnable.Checked = m_settings.ProxCustomFilterEnable;

            m_chbSelfTestEnable.Checked = m_settings.SelfTestEnable;
            m_chbMultiFreqScanEnable.Checked = m_settings.MultiFreqScanEnable;
            m_chbSensorAutoResetEnable.Checked = m_settings.SensorAutoResetEnable;

            m_tbRegularIirFilterBaselineN.Text = m_settings.RegularIirFilterBaselineN.ToString();
            m_tbProxIirFilterBaselineN.Text = m_settings.ProxIirFilterBaselineN.ToString();

            // Enabled states are computed only after every value is loaded, because several of
            // them read settings that the assignments above may have just written back.
            UpdateRegularFiltersEnabledState();
            UpdateProxFiltersEnabledState();
            UpdateRegularIirFilterRawCountNEnabledState();
            UpdateProxIirFilterRawCountNEnabledState();
            UpdateAverageFilterLabels();
            UpdateSelfTestEnabledState();
            UpdateMultiFreqScanEnabledState();
            UpdateBaselineFiltersEnabledState();
        }

        private void UpdateRegularFiltersEnabledState()
        {
            // The regular group and its baseline controls are enabled only while at least one
            // regular sensor exists; no check is made here that the stored settings still fit the
            // new layout.
            bool enabled = m_widgets.HasRegularSensors;
            m_gbRegularFilterType.Enabled = enabled;
            m_lblRegularIirFilterBaselineN.Enabled = enabled;
            m_tbRegularIirFilterBaselineN.Enabled = enabled;
        }

        private void UpdateProxFiltersEnabledState()
        {
            bool enabled = m_widgets.HasProxSensors;
            m_gbProxFilterType.Enabled = enabled;
            m_lblProxIirFilterBaselineN.Enabled = enabled;
            m_tbProxIirFilterBaselineN.Enabled = enabled;
        }

        private void UpdateAverageFilterLabels()
        {
            // The stored sample size is cast to int before being formatted into the resource
            // label, so the checkbox text shows its numeric value.
            int regularSampleSize = (int)m_settings.RegularAverageFilterSampleSize;
            m_chbRegularAverageFilterEnable.Text = String.Format(ResourceGen.AverageFilterLabelFmt, regularSampleSize);
            int proxSampleSize = (int)m_settings.ProxAverageFilterSampleSize;
            m_chbProxAverageFilterEnable.Text = String.Format(ResourceGen.AverageFilterLabelFmt, proxSampleSize);
        }

        private void UpdateBaselineFiltersEnabledState()
        {
            // This is called only from UpdateUI, so it takes effect the next time the tab is
            // refreshed. A disabled group box also disables its children, so the baseline boxes
            // stay disabled here even when sensors of their kind exist.
            m_gbBaselineFilterSettings.Enabled = m_settings.BaselineType == CyEBaselineType.Iir;
        }

        #region Regular filters
        private void m_chbRegularIirFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.RegularIirFilterEnable = m_chbRegularIirFilterEnable.Checked;
            // The raw-count coefficient label and box follow the IIR checkbox immediately, not
            // only at the next UpdateUI.
            UpdateRegularIirFilterRawCountNEnabledState();
        }

        private void UpdateRegularIirFilterRawCountNEnabledState()
        {
            bool enabled = m_settings.RegularIirFilterEnable;
            m_lblRegularIirFilterRawCountN.Enabled = enabled;
            m_tbRegularIirFilterRawCountN.Enabled = enabled;
        }

        private void m_tbRegularIirFilterRawCountN_TextChanged(object sender, EventArgs e)
        {
            byte value;
            string errorMessage = String.Empty;
            CyRange range = CyConst.R_IIR_RAW_COUNT_N;
            // TryParse rejects empty text, non-digit text and anything above 255, and CheckRange
            // then applies the configured limits. On any failure the previous stored value is kept
            // while the box shows the range message.
            if (byte.TryParse(m_tbRegularIirFilterRawCountN.Text, out value) && range.CheckRange(value))
            {
                m_settings.RegularIirFilterRawCountN = value;
            }
            else
            {
                errorMessage = String.Format(ResourceGen.IirFilterRawCountNErrorFmt, range.Min, range.Max);
            }
            // SetError receives an empty message on success and the formatted range message
            // otherwise, so one call covers both outcomes.
            SetError(m_tbRegularIirFilterRawCountN, errorMessage);
        }

        private void m_chbRegularMedianFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.RegularMedianFilterEnable = m_chbRegularMedianFilterEnable.Checked;
        }

        private void m_chbRegularAverageFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.RegularAverageFilterEnable = m_chbRegularAverageFilterEnable.Checked;
        }

        private void m_chbRegularCustomFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.RegularCustomFilterEnable = m_chbRegularCustomFilterEnable.Checked;
        }
        #endregion

        #region Proximity filters
        private void m_chbProxIirFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.ProxIirFilterEnable = m_chbProxIirFilterEnable.Checked;
            UpdateProxIirFilterRawCountNEnabledState();
        }

        private void UpdateProxIirFilterRawCountNEnabledState()
        {
            bool enabled = m_settings.ProxIirFilterEnable;
            // Although this label has a different name from its regular twin, it carries the same
            // role and the same Tag as the proximity raw-count box.
            m_lblProxIirRawCountCoeff.Enabled = enabled;
            m_tbProxIirFilterRawCountN.Enabled = enabled;
        }

        private void m_tbProxIirFilterRawCountN_TextChanged(object sender, EventArgs e)
        {
            byte value;
            string errorMessage = String.Empty;
            CyRange range = CyConst.R_IIR_RAW_COUNT_N;
            // This follows the same parse-then-range rule as the regular box and uses the same
            // range constant, so both sensor kinds share one limit.
            if (byte.TryParse(m_tbProxIirFilterRawCountN.Text, out value) && range.CheckRange(value))
            {
                m_settings.ProxIirFilterRawCountN = value;
            }
            else
            {
                errorMessage = String.Format(ResourceGen.IirFilterRawCountNErrorFmt, range.Min, range.Max);
            }
            SetError(m_tbProxIirFilterRawCountN, errorMessage);
        }

        private void m_chbProxMedianFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.ProxMedianFilterEnable = m_chbProxMedianFilterEnable.Checked;
        }

        private void m_chbProxAverageFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.ProxAverageFilterEnable = m_chbProxAverageFilterEnable.Checked;
        }

        private void m_chbProxCustomFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.ProxCustomFilterEnable = m_chbProxCustomFilterEnable.Checked;
        }
        #endregion

        #region Misc
        private void UpdateSelfTestEnabledState()
        {
            // When CSD widgets exist and SmartSense auto mode is on, the checkbox stays enabled
            // with a warning while self-test is on, so it can still be switched off. It is
            // disabled while self-test is off, so it cannot be switched on. In every other case it
            // is enabled with no warning.
            bool enabled = true;
            string warning = String.Empty;
            if (m_settings.HasCsdWidgets && m_settings.IsSmartSenseAutoEnabled)
            {
                if (m_settings.SelfTestEnable)
                {
                    warning = ResourceGen.SelfTestEnabled;
                }
                else
                {
                    enabled = false;
                }
            }
            m_chbSelfTestEnable.Enabled = enabled;
            SetError(m_chbSelfTestEnable, warning);
        }

        private void UpdateMultiFreqScanEnabledState()
        {
            bool enabled = true;
            string warning = String.Empty;
            // This uses the same three-way rule as self-test. Unchecking in auto mode immediately
            // disables the box through the handler, so the change is one-way until the mode or the
            // widgets change.
            if (m_settings.HasCsdWidgets && m_settings.IsSmartSenseAutoEnabled)
            {
                if (m_settings.MultiFreqScanEnable)
                {
                    warning = ResourceGen.MultiFreqScanEnabled;
                }
                else
                {
                    enabled = false;
                }
            }
            m_chbMultiFreqScanEnable.Enabled = enabled;
            SetError(m_chbMultiFreqScanEnable, warning);
        }

        private void m_chbMultiFreqScanEnable_CheckedChanged(object sender, EventArgs e)
        {
            // The new value is stored and the enabled state is refreshed before the parameters
            // object is notified.
            m_settings.MultiFreqScanEnable = m_chbMultiFreqScanEnable.Checked;
            UpdateMultiFreqScanEnabledState();
            m_parameters.OnMultiFreqScanEnableChanged();
        }

        private void m_chbSelfTestEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.SelfTestEnable = m_chbSelfTestEnable.Checked;
            // The enabled state is re-evaluated right after the write, so unchecking self-test in
            // SmartSense auto mode with CSD widgets locks the box.
            UpdateSelfTestEnabledState();
        }

        private void m_chbSensorAutoResetEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.SensorAutoResetEnable = m_chbSensorAutoResetEnable.Checked;
        }
        #endregion

        #region Baseline filters
        private void m_tbRegularIirFilterBaselineN_TextChanged(object sender, EventArgs e)
        {
            byte value;
            string errorMessage = String.Empty;
            // Baseline coefficients use their own range constant and error format, separate from
            // the raw-count ones.
            CyRange range = CyConst.R_IIR_BASELINE_N;
            if (byte.TryParse(m_tbRegularIirFilterBaselineN.Text, out value) && range.CheckRange(value))
            {
                m_settings.RegularIirFilterBaselineN = value;
            }
            else
            {
                errorMessage = String.Format(ResourceGen.IirFilterBaselineNErrorFmt, range.Min, range.Max);
            }
            SetError(m_tbRegularIirFilterBaselineN, errorMessage);
        }

        private void m_tbProxIirFilterBaselineN_TextChanged(object sender, EventArgs e)
        {
            byte value;
            string errorMessage = String.Empty;
            CyRange range = CyConst.R_IIR_BASELINE_N;
            // This follows the same parse-then-range rule as the regular baseline box. An invalid
            // entry leaves ProxIirFilterBaselineN unchanged.
            if (byte.TryParse(m_tbProxIirFilterBaselineN.Text, out value) && range.CheckRange(value))
            {
                m_settings.ProxIirFilterBaselineN = value;
            }
            else
            {
                errorMessage = String.Format(ResourceGen.IirFilterBaselineNErrorFmt, range.Min, range.Max);
            }
            SetError(m_tbProxIirFilterBaselineN, errorMessage);
        }
        #endregion

        #region Parameter events
        private void m_parameters_WidgetLayoutChanged(object sender, EventArgs e)
        {
            // A layout change can add or remove sensors of either kind and can change whether CSD
            // widgets exist, so the two sensor groups and self-test are refreshed.
            UpdateRegularFiltersEnabledState();
            UpdateProxFiltersEnabledState();
            UpdateSelfTestEnabledState();
        }

        private void m_parameters_CsdTuningModeChanged(object sender, EventArgs e)
        {
            // Both checkboxes depend on IsSmartSenseAutoEnabled, so a tuning-mode change re-runs
            // both of their rules.
            UpdateSelfTestEnabledState();
            UpdateMultiFreqScanEnabledState();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_tbRegularIirFilterRawCountN.KeyPress -= FilterDigits;
                m_tbProxIirFilterRawCountN.KeyPress -= FilterDigits;
                m_tbRegularIirFilterBaselineN.KeyPress -= FilterDigits;
                m_tbProxIirFilterBaselineN.KeyPress -= FilterDigits;

                // Removing these handlers stops m_parameters from keeping a reference to this
                // disposed tab and calling into it.
                m_parameters.WidgetLayoutChanged -= m_parameters_WidgetLayoutChanged;
                m_parameters.CsdTuningModeChanged -= m_parameters_CsdTuningModeChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls from resources and wires each change handler. Each
        /// control's Tag holds the name of the settings property it edits. Handlers attached here
        /// are active before UpdateUI first runs.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CyGeneralTab));
            this.m_gbRegularFilterType = new GroupBox();
            this.m_chbRegularCustomFilterEnable = new CheckBox();
            this.m_chbRegularIirFilterEnable = new CheckBox();
            this.m_lblRegularIirFilterRawCountN = new Label();
            this.m_chbRegularAverageFilterEnable = new CheckBox();
            this.m_tbRegularIirFilterRawCountN = new TextBox();
            this.m_chbRegularMedianFilterEnable = new CheckBox();
            this.m_gbProxFilterType = new GroupBox();
            this.m_chbProxCustomFilterEnable = new CheckBox();
            this.m_chbProxIirFilterEnable = new CheckBox();
            this.m_chbProxAverageFilterEnable = new CheckBox();
            this.m_tbProxIirFilterRawCountN = new TextBox();
            this.m_lblProxIirRawCountCoeff = new Label();
            this.m_chbProxMedianFilterEnable = new CheckBox();
            this.m_chbSensorAutoResetEnable = new CheckBox();
            this.m_chbSelfTestEnable = new CheckBox();
            this.m_chbMultiFreqScanEnable = new CheckBox();
            this.m_gbBaselineFilterSettings = new GroupBox();
            this.m_tbProxIirFilterBaselineN = new TextBox();
            this.m_lblRegularIirFilterBaselineN = new Label();
            this.m_lblProxIirFilterBaselineN = new Label();
            this.m_tbRegularIirFilterBaselineN = new TextBox();
            this.m_panelMisc = new Panel();
            this.m_gbRegularFilterType.SuspendLayout();
            this.m_gbProxFilterType.SuspendLayout();
            this.m_gbBaselineFilterSettings.SuspendLayout();
            this.m_panelMisc.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_gbRegularFilterType
            // 
            this.m_gbRegularFilterType.Controls.Add(this.m_chbRegularCustomFilterEnable);
            this.m_gbRegularFilterType.Controls.Add(this.m_chbRegularIirFilterEnable);
            this.m_gbRegularFilterType.Controls.Add(this.m_lblRegularIirFilterRawCountN);
            this.m_gbRegularFilterType.Controls.Add(this.m_chbRegularAverageFilterEnable);
            this.m_gbRegularFilterType.Controls.Add(this.m_tbRegularIirFilterRawCountN);
            this.m_gbRegularFilterType.Controls.Add(this.m_chbRegularMedianFilterEnable);
            resources.ApplyResources(this.m_gbRegularFilterType, "m_gbRegularFilterType");
            this.m_gbRegularFilterType.Name = "m_gbRegularFilterType";
            this.m_gbRegularFilterType.TabStop = false;
            // 
            // m_chbRegularCustomFilterEnable
            // 
            resources.ApplyResources(this.m_chbRegularCustomFilterEnable, "m_chbRegularCustomFilterEnable");
            this.m_chbRegularCustomFilterEnable.Name = "m_chbRegularCustomFilterEnable";
            this.m_chbRegularCustomFilterEnable.Tag = "RegularCustomFilterEnable";
            this.m_chbRegularCustomFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbRegularCustomFilterEnable.CheckedChanged += new EventHandler(this.m_chbRegularCustomFilterEnable_CheckedChanged);
            // 
            // m_chbRegularIirFilterEnable
            // 
            resources.ApplyResources(this.m_chbRegularIirFilterEnable, "m_chbRegularIirFilterEnable");
            this.m_chbRegularIirFilterEnable.Name = "m_chbRegularIirFilterEnable";
            this.m_chbRegularIirFilterEnable.Tag = "RegularIirFilterEnable";
            this.m_chbRegularIirFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbRegularIirFilterEnable.CheckedChanged += new EventHandler(this.m_chbRegularIirFilterEnable_CheckedChanged);
            // 
            // m_lblRegularIirFilterRawCountN
            // 
            resources.ApplyResources(this.m_lblRegularIirFilterRawCountN, "m_lblRegularIirFilterRawCountN");
            this.m_lblRegularIirFilterRawCountN.Name = "m_lblRegularIirFilterRawCountN";
            this.m_lblRegularIirFilterRawCountN.Tag = "RegularIirFilterRawCountN";
            // 
            // m_chbRegularAverageFilterEnable
            // 
            resources.ApplyResources(this.m_chbRegularAverageFilterEnable, "m_chbRegularAverageFilterEnable");
            this.m_chbRegularAverageFilterEnable.Name = "m_chbRegularAverageFilterEnable";
            this.m_chbRegularAverageFilterEnable.Tag = "RegularAverageFilterEnable";
            this.m_chbRegularAverageFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbRegularAverageFilterEnable.CheckedChanged += new EventHandler(this.m_chbRegularAverageFilterEnable_CheckedChanged);
            // 
            // m_tbRegularIirFilterRawCountN
            // 
            resources.ApplyResources(this.m_tbRegularIirFilterRawCountN, "m_tbRegularIirFilterRawCountN");
            this.m_tbRegularIirFilterRawCountN.Name = "m_tbRegularIirFilterRawCountN";
            this.m_tbRegularIirFilterRawCountN.Tag = "RegularIirFilterRawCountN";
            this.m_tbRegularIirFilterRawCountN.TextChanged += new EventHandler(this.m_tbRegularIirFilterRawCountN_TextChanged);
            // 
            // m_chbRegularMedianFilterEnable
            // 
            resources.ApplyResources(this.m_chbRegularMedianFilterEnable, "m_chbRegularMedianFilterEnable");
            this.m_chbRegularMedianFilterEnable.Name = "m_chbRegularMedianFilterEnable";
            this.m_chbRegularMedianFilterEnable.Tag = "RegularMedianFilterEnable";
            this.m_chbRegularMedianFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbRegularMedianFilterEnable.CheckedChanged += new EventHandler(this.m_chbRegularMedianFilterEnable_CheckedChanged);
            // 
            // m_gbProxFilterType
            // 
            this.m_gbProxFilterType.Controls.Add(this.m_chbProxCustomFilterEnable);
            this.m_gbProxFilterType.Controls.Add(this.m_chbProxIirFilterEnable);
            this.m_gbProxFilterType.Controls.Add(this.m_chbProxAverageFilterEnable);
            this.m_gbProxFilterType.Controls.Add(this.m_tbProxIirFilterRawCountN);
            this.m_gbProxFilterType.Controls.Add(this.m_lblProxIirRawCountCoeff);
            this.m_gbProxFilterType.Controls.Add(this.m_chbProxMedianFilterEnable);
            resources.ApplyResources(this.m_gbProxFilterType, "m_gbProxFilterType");
            this.m_gbProxFilterType.Name = "m_gbProxFilterType";
            this.m_gbProxFilterType.TabStop = false;
            // 
            // m_chbProxCustomFilterEnable
            // 
            resources.ApplyResources(this.m_chbProxCustomFilterEnable, "m_chbProxCustomFilterEnable");
            this.m_chbProxCustomFilterEnable.Name = "m_chbProxCustomFilterEnable";
            this.m_chbProxCustomFilterEnable.Tag = "ProxCustomFilterEnable";
            this.m_chbProxCustomFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbProxCustomFilterEnable.CheckedChanged += new EventHandler(this.m_chbProxCustomFilterEnable_CheckedChanged);
            // 
            // m_chbProxIirFilterEnable
            // 
            resources.ApplyResources(this.m_chbProxIirFilterEnable, "m_chbProxIirFilterEnable");
            this.m_chbProxIirFilterEnable.Name = "m_chbProxIirFilterEnable";
            this.m_chbProxIirFilterEnable.Tag = "ProxIirFilterEnable";
            this.m_chbProxIirFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbProxIirFilterEnable.CheckedChanged += new EventHandler(this.m_chbProxIirFilterEnable_CheckedChanged);
            // 
            // m_chbProxAverageFilterEnable
            // 
            resources.ApplyResources(this.m_chbProxAverageFilterEnable, "m_chbProxAverageFilterEnable");
            this.m_chbProxAverageFilterEnable.Name = "m_chbProxAverageFilterEnable";
            this.m_chbProxAverageFilterEnable.Tag = "ProxAverageFilterEnable";
            this.m_chbProxAverageFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbProxAverageFilterEnable.CheckedChanged += new EventHandler(this.m_chbProxAverageFilterEnable_CheckedChanged);
            // 
            // m_tbProxIirFilterRawCountN
            // 
            resources.ApplyResources(this.m_tbProxIirFilterRawCountN, "m_tbProxIirFilterRawCountN");
            this.m_tbProxIirFilterRawCountN.Name = "m_tbProxIirFilterRawCountN";
            this.m_tbProxIirFilterRawCountN.Tag = "ProxIirFilterRawCountN";
            this.m_tbProxIirFilterRawCountN.TextChanged += new EventHandler(this.m_tbProxIirFilterRawCountN_TextChanged);
            // 
            // m_lblProxIirRawCountCoeff
            // 
            resources.ApplyResources(this.m_lblProxIirRawCountCoeff, "m_lblProxIirRawCountCoeff");
            this.m_lblProxIirRawCountCoeff.Name = "m_lblProxIirRawCountCoeff";
            this.m_lblProxIirRawCountCoeff.Tag = "ProxIirFilterRawCountN";
            // 
            // m_chbProxMedianFilterEnable
            // 
            resources.ApplyResources(this.m_chbProxMedianFilterEnable, "m_chbProxMedianFilterEnable");
            this.m_chbProxMedianFilterEnable.Name = "m_chbProxMedianFilterEnable";
            this.m_chbProxMedianFilterEnable.Tag = "ProxMedianFilterEnable";
            this.m_chbProxMedianFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbProxMedianFilterEnable.CheckedChanged += new EventHandler(this.m_chbProxMedianFilterEnable_CheckedChanged);
            // 
            // m_chbSensorAutoResetEnable
            // 
            resources.ApplyResources(this.m_chbSensorAutoResetEnable, "m_chbSensorAutoResetEnable");
            this.m_chbSensorAutoResetEnable.Name = "m_chbSensorAutoResetEnable";
            this.m_chbSensorAutoResetEnable.Tag = "SensorAutoResetEnable";
            this.m_chbSensorAutoResetEnable.UseVisualStyleBackColor = true;
            this.m_chbSensorAutoResetEnable.CheckedChanged += new EventHandler(this.m_chbSensorAutoResetEnable_CheckedChanged);
            // 
            // m_chbSelfTestEnable
            // 
            resources.ApplyResources(this.m_chbSelfTestEnable, "m_chbSelfTestEnable");
            this.m_chbSelfTestEnable.Name = "m_chbSelfTestEnable";
            this.m_chbSelfTestEnable.Tag = "SelfTestEnable";
            this.m_chbSelfTestEnable.UseVisualStyleBackColor = true;
            this.m_chbSelfTestEnable.CheckedChanged += new EventHandler(this.m_chbSelfTestEnable_CheckedChanged);
            // 
            // m_chbMultiFreqScanEnable
            // 
            resources.ApplyResources(this.m_chbMultiFreqScanEnable, "m_chbMultiFreqScanEnable");
            this.m_chbMultiFreqScanEnable.Name = "m_chbMultiFreqScanEnable";
            this.m_chbMultiFreqScanEnable.Tag = "MultiFreqScanEnable";
            this.m_chbMultiFreqScanEnable.UseVisualStyleBackColor = true;
            this.m_chbMultiFreqScanEnable.CheckedChanged += new EventHandler(this.m_chbMultiFreqScanEnable_CheckedChanged);
            // 
            // m_gbBaselineFilterSettings
            // 
            this.m_gbBaselineFilterSettings.Controls.Add(this.m_tbProxIirFilterBaselineN);
            this.m_gbBaselineFilterSettings.Controls.Add(this.m_lblRegularIirFilterBaselineN);
            this.m_gbBaselineFilterSettings.Controls.Add(this.m_lblProxIirFilterBaselineN);
            this.m_gbBaselineFilterSettings.Controls.Add(this.m_tbRegularIirFilterBaselineN);
            resources.ApplyResources(this.m_gbBaselineFilterSettings, "m_gbBaselineFilterSettings");
            this.m_gbBaselineFilterSettings.Name = "m_gbBaselineFilterSettings";
            this.m_gbBaselineFilterSettings.TabStop = false;
            // 
            // m_tbProxIirFilterBaselineN
            // 
            resources.ApplyResources(this.m_tbProxIirFilterBaselineN, "m_tbProxIirFilterBaselineN");
            this.m_tbProxIirFilterBaselineN.Name = "m_tbProxIirFilterBaselineN";
            this.m_tbProxIirFilterBaselineN.Tag = "ProxIirFilterBaselineN";
            this.m_tbProxIirFilterBaselineN.TextChanged += new EventHandler(this.m_tbProxIirFilterBaselineN_TextChanged);
            // 
            // m_lblRegularIirFilterBaselineN
            // 
            resources.ApplyResources(this.m_lblRegularIirFilterBaselineN, "m_lblRegularIirFilterBaselineN");
            this.m_lblRegularIirFilterBaselineN.Name = "m_lblRegularIirFilterBaselineN";
            this.m_lblRegularIirFilterBaselineN.Tag = "RegularIirFilterBaselineN";
            // 
            // m_lblProxIirFilterBaselineN
            // 
            resources.ApplyResources(this.m_lblProxIirFilterBaselineN, "m_lblProxIirFilterBaselineN");
            this.m_lblProxIirFilterBaselineN.Name = "m_lblProxIirFilterBaselineN";
            this.m_lblProxIirFilterBaselineN.Tag = "ProxIirFilterBaselineN";
            // 
            // m_tbRegularIirFilterBaselineN
            // 
            resources.ApplyResources(this.m_tbRegularIirFilterBaselineN, "m_tbRegularIirFilterBaselineN");
            this.m_tbRegularIirFilterBaselineN.Name = "m_tbRegularIirFilterBaselineN";
            this.m_tbRegularIirFilterBaselineN.Tag = "RegularIirFilterBaselineN";
            this.m_tbRegularIirFilterBaselineN.TextChanged += new EventHandler(this.m_tbRegularIirFilterBaselineN_TextChanged);
            // 
            // m_panelMisc
            // 
            this.m_panelMisc.Controls.Add(this.m_chbSensorAutoResetEnable);
            this.m_panelMisc.Controls.Add(this.m_chbMultiFreqScanEnable);
            this.m_panelMisc.Controls.Add(this.m_chbSelfTestEnable);
            resources.ApplyResources(this.m_panelMisc, "m_panelMisc");
            this.m_panelMisc.Name = "m_panelMisc";
            // 
            // CyGeneralTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_panelMisc);
            this.Controls.Add(this.m_gbBaselineFilterSettings);
            this.Controls.Add(this.m_gbRegularFilterType);
            this.Controls.Add(this.m_gbProxFilterType);
            this.DoubleBuffered = true;
            this.Name = "CyGeneralTab";
            this.m_gbRegularFilterType.ResumeLayout(false);
            this.m_gbRegularFilterType.PerformLayout();
            this.m_gbProxFilterType.ResumeLayout(false);
            this.m_gbProxFilterType.PerformLayout();
            this.m_gbBaselineFilterSettings.ResumeLayout(false);
            this.m_gbBaselineFilterSettings.PerformLayout();
            this.m_panelMisc.ResumeLayout(false);
            this.m_panelMisc.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
