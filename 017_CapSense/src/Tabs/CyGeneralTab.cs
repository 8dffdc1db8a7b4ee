/*
 * Edits the filter, baseline and miscellaneous settings through a Windows Forms tab. Each checkbox
 * or text box handler writes its value into m_settings and then recomputes which related controls
 * may be used. UpdateUI works the other way: it loads every setting into the controls and then
 * calls each enabled-state helper. Enabled states depend on the settings flags, the widget list
 * (regular versus proximity, CSD or not) and the tuning mode, so the tab also listens to
 * WidgetLayoutChanged and CsdTuningModeChanged and re-runs the helpers those affect. A conflicting
 * option is disabled while it is off, but stays usable and shows an error if it is already on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CapSense.Tabs
{
    /// <summary>
    /// The tab keeps two parallel sets of controls, one for regular sensors and one for proximity
    /// sensors, each with matching handlers and helpers. A change to one side's rules usually needs
    /// the same change on the other side.
    /// </summary>
    public class CyGeneralTab : CyTabBase
    {
        #region Controls
        /// <summary>
        /// Designer container, disposed at the end of Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox m_gbRegularFilterType;
        private System.Windows.Forms.Label m_lblRegularIirFilterRawCountN;
        private System.Windows.Forms.TextBox m_tbRegularIirFilterRawCountN;
        private System.Windows.Forms.CheckBox m_chbRegularCustomFilterEnable;
        private System.Windows.Forms.CheckBox m_chbRegularAverageFilterEnable;
        private System.Windows.Forms.CheckBox m_chbRegularMedianFilterEnable;
        private System.Windows.Forms.CheckBox m_chbRegularIirFilterEnable;
        private System.Windows.Forms.GroupBox m_gbProxFilterType;
        private System.Windows.Forms.Label m_lblProxIirRawCountCoeff;
        private System.Windows.Forms.TextBox m_tbProxIirFilterRawCountN;
        private System.Windows.Forms.CheckBox m_chbProxCustomFilterEnable;
        private System.Windows.Forms.CheckBox m_chbProxAverageFilterEnable;
        private System.Windows.Forms.CheckBox m_chbProxMedianFilterEnable;
        private System.Windows.Forms.CheckBox m_chbProxIirFilterEnable;
        private System.Windows.Forms.CheckBox m_chbSensorAutoResetEnable;
        private System.Windows.Forms.CheckBox m_chbSelfTestEnable;
        private System.Windows.Forms.GroupBox m_gbBaselineFilterSettings;
        private System.Windows.Forms.TextBox m_tbProxIirFilterBaselineN;
        private System.Windows.Forms.TextBox m_tbRegularIirFilterBaselineN;
        private System.Windows.Forms.Label m_lblProxIirFilterBaselineN;
        private System.Windows.Forms.Label m_lblRegularIirFilterBaselineN;
        private System.Windows.Forms.CheckBox m_chbRegularAlpFilterEnable;
        private System.Windows.Forms.Label m_lblRegularAlpFilterCoeff;
        private System.Windows.Forms.TextBox m_tbRegularAlpFilterCoeff;
        private System.Windows.Forms.CheckBox m_chbProxAlpFilterEnable;
        private System.Windows.Forms.Label m_lblProxAlpFilterCoeff;
        private System.Windows.Forms.TextBox m_tbProxAlpFilterCoeff;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.CheckBox m_chbMultiFreqScanEnable;
        private System.Windows.Forms.Panel m_panelMisc;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        #endregion


        public CyGeneralTab(CyParameters parameters)
            : base(parameters)
        {
            // InitializeComponent must run first, because it creates every control that the
            // feature checks below hide and wires the CheckedChanged and TextChanged handlers.
            InitializeComponent();

            if (!m_parameters.IsFeatureSupported(CyEFeature.AlpFilter))
            {
                // HideControls returns the height freed in the regular group. The proximity group
                // sits below it, so it is moved up by that amount to close the gap. The value
                // returned for the proximity group itself is not used.
                int deltaHeight = CyGuiExtensions.HideControls(m_gbRegularFilterType,
                    m_chbRegularAlpFilterEnable, m_lblRegularAlpFilterCoeff, m_tbRegularAlpFilterCoeff);
                m_gbProxFilterType.Top -= deltaHeight;
                CyGuiExtensions.HideControls(m_gbProxFilterType,
                    m_chbProxAlpFilterEnable, m_lblProxAlpFilterCoeff, m_tbProxAlpFilterCoeff);
            }

            // Same hide-and-shift step for the custom filter checkboxes. If both features are
            // missing, the proximity group is moved up twice, once for each removed set of
            // controls.
            if (!m_parameters.IsFeatureSupported(CyEFeature.CustomFilter))
            {
                int deltaHeight = CyGuiExtensions.HideControls(m_gbRegularFilterType,
                    m_chbRegularCustomFilterEnable);
                m_gbProxFilterType.Top -= deltaHeight;
                CyGuiExtensions.HideControls(m_gbProxFilterType,
                    m_chbProxCustomFilterEnable);
            }


            // Without CSD or CSX support, the multi-frequency scan checkbox is hidden from the
            // misc table.
            if (IsMagSenseOnly())
            {
                CyGuiExtensions.HideControls(tableLayoutPanel3, m_chbMultiFreqScanEnable);

            }
            // Each numeric text box gets the shared FilterDigits key handler. The TextChanged
            // handlers below still parse and range-check whatever text ends up in the box.
            m_tbRegularIirFilterRawCountN.KeyPress += FilterDigits;
            m_tbRegularAlpFilterCoeff.KeyPress += FilterDigits;
            m_tbProxIirFilterRawCountN.KeyPress += FilterDigits;
            m_tbProxAlpFilterCoeff.KeyPress += FilterDigits;

            m_tbRegularIirFilterBaselineN.KeyPress += FilterDigits;
            m_tbProxIirFilterBaselineN.KeyPress += FilterDigits;

            // Both subscriptions are removed in Dispose, so the parameters object stops calling
            // into a disposed tab.
            m_parameters.WidgetLayoutChanged += m_parameters_WidgetLayoutChanged;
            m_parameters.CsdTuningModeChanged += m_parameters_CsdTuningModeChanged;
        }

        /// <summary>
        /// Setting Checked or Text raises CheckedChanged or TextChanged only when the value
        /// actually changes, so the handlers may or may not run here. The explicit update calls at
        /// the end make every enabled state and error correct either way. Any handler that does run
        /// stores the value just loaded from settings.
        /// </summary>
        public override void UpdateUI()
        {
            m_chbRegularIirFilterEnable.Checked = m_settings.RegularIirFilterEnable;
            m_tbRegularIirFilterRawCountN.Text = m_settings.RegularIirFilterRawCountN.ToString();
            m_chbRegularMedianFilterEnable.Checked = m_settings.RegularMedianFilterEnable;
            m_chbRegularAverageFilterEnable.Checked = m_settings.RegularAverageFilterEnable;
            m_chbRegularAlpFilterEnable.Checked = m_settings.RegularAlpFilterEnable;
            m_tbRegularAlpFilterCoeff.Text = m_settings.RegularAlpFilterCoeff.ToString();
            m_chbRegularCustomFilterEnable.Checked = m_settings.RegularCustomFilterEnable;

            m_chbProxIirFilterEnable.Checked = m_settings.ProxIirFilterEnable;
            m_tbProxIirFilterRawCountN.Text = m_settings.ProxIirFilterRawCountN.ToString();
            m_chbProxMedianFilterEnable.Checked = m_settings.ProxMedianFilterEnable;
            m_chbProxAverageFilterEnable.Checked = m_settings.ProxAverageFilterEnable;
            m_chbProxAlpFilterEnable.Checked = m_settings.ProxAlpFilterEnable;
            m_tbProxAlpFilterCoeff.Text = m_settings.ProxAlpFilterCoeff.ToString();
            m_chbProxCustomFilterEnable.Checked = m_settings.ProxCustomFilterEnable;

            m_chbSelfTestEnable.Checked = m_settings.SelfTestEnable;
            m_chbMultiFreqScanEnable.Checked = m_settings.MultiFreqScanEnable;
            m_chbSensorAutoResetEnable.Checked = m_settings.SensorAutoResetEnable;

            m_tbRegularIirFilterBaselineN.Text = m_settings.RegularIirFilterBaselineN.ToString();
            m_tbProxIirFilterBaselineN.Text = m_settings.ProxIirFilterBaselineN.ToString();

            // These helpers read only m_settings and m_widgets, never control state, so their
            // order here does not change the result.
            UpdateRegularFiltersEnabledState();
            UpdateRegularAlpFilterEnabledState();
            UpdateProxFiltersEnabledState();
            UpdateRegularIirFilterRawCountNEnabledState();
            UpdateRegularAlpFilterCoeffEnabledState();
            UpdateProxIirFilterRawCountNEnabledState();
            UpdateProxAlpFilterCoeffEnabledState();
            UpdateAverageFilterLabels();
            UpdateSelfTestEnabledState();
            UpdateMultiFreqScanEnabledState();
            UpdateBaselineFiltersEnabledState();
            UpdateMiscParametersEnabledState();
        }

        #region Enable/disable controls
        /// <summary>
        /// With no regular sensors, the whole regular filter group and the regular baseline N
        /// inputs are disabled. Separately, ALP being on disables the IIR, median and average
        /// checkboxes, because ALP excludes them. The custom filter checkbox is not affected.
        /// </summary>
        private void UpdateRegularFiltersEnabledState()
        {
            bool enable = m_widgets.HasRegularSensors;
            bool mutex = m_settings.RegularAlpFilterEnable;

            m_gbRegularFilterType.Enabled = enable;

            m_lblRegularIirFilterBaselineN.Enabled = enable;
            m_tbRegularIirFilterBaselineN.Enabled = enable;
            m_chbRegularIirFilterEnable.Enabled = !mutex;
            m_chbRegularMedianFilterEnable.Enabled = !mutex;
            m_chbRegularAverageFilterEnable.Enabled = !mutex;
        }

        /// <summary>
        /// Proximity counterpart of UpdateRegularFiltersEnabledState, driven by HasProxSensors and
        /// ProxAlpFilterEnable.
        /// </summary>
        private void UpdateProxFiltersEnabledState()
        {
            bool enable = m_widgets.HasProxSensors;
            bool mutex = m_settings.ProxAlpFilterEnable;

            m_gbProxFilterType.Enabled = enable;

            m_lblProxIirFilterBaselineN.Enabled = enable;
            m_tbProxIirFilterBaselineN.Enabled = enable;
            m_chbProxIirFilterEnable.Enabled = !mutex;
            m_chbProxMedianFilterEnable.Enabled = !mutex;
            m_chbProxAverageFilterEnable.Enabled = !mutex;
        }

        /// <summary>
        /// Formats the configured sample size into each average filter checkbox caption through the
        /// AverageFilterLabelFmt resource, so the label tracks the setting.
        /// </summary>
        private void UpdateAverageFilterLabels()
        {
            int sizeRegular = (int)m_settings.RegularAverageFilterSampleSize;
            m_chbRegularAverageFilterEnable.Text = String.Format(Resources.AverageFilterLabelFmt, sizeRegular);

            int sizeProx = (int)m_settings.ProxAverageFilterSampleSize;
            m_chbProxAverageFilterEnable.Text = String.Format(Resources.AverageFilterLabelFmt, sizeProx);
        }

        /// <summary>
        /// The baseline N boxes are usable only with the IIR baseline type and at least one regular
        /// or proximity sensor. Each box is also gated per sensor kind by the filter helpers above.
        /// </summary>
        private void UpdateBaselineFiltersEnabledState()
        {

            m_gbBaselineFilterSettings.Enabled =
                m_settings.BaselineType == CyEBaselineType.Iir &&
                (m_widgets.HasRegularSensors || m_widgets.HasProxSensors);
        }

        /// <summary>
        /// With an empty widget list, the whole misc panel (auto reset, self test, multi-frequency
        /// scan) is disabled.
        /// </summary>
        private void UpdateMiscParametersEnabledState()
        {
            m_panelMisc.Enabled = m_widgets.Count > 0;
        }

        #endregion

        #region Regular sensor UI handlers
        /// <summary>
        /// IIR controls both its own raw count N input and whether the ALP checkbox is available,
        /// because ALP is blocked while any of IIR, median or average is on.
        /// </summary>
        private void m_chbRegularIirFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.RegularIirFilterEnable = m_chbRegularIirFilterEnable.Checked;

            UpdateRegularIirFilterRawCountNEnabledState();
            UpdateRegularAlpFilterEnabledState();
        }

        private void UpdateRegularIirFilterRawCountNEnabledState()
        {
            bool enable = m_settings.RegularIirFilterEnable;

            m_lblRegularIirFilterRawCountN.Enabled = enable;
            m_tbRegularIirFilterRawCountN.Enabled = enable;
        }

        /// <summary>
        /// byte.TryParse rejects empty text, signs, non-digits and anything above 255, and
        /// CheckRange then applies the IIR raw count bounds. On failure the setting keeps its last
        /// valid value, and the error text is formatted with the range limits. For example, "300"
        /// fails at parsing, before the range is checked. On success errorText stays empty.
        /// </summary>
        private void m_tbRegularIirFilterRawCountN_TextChanged(object sender, EventArgs e)
        {
            byte value;
            string errorText = String.Empty;
            CyRange range = CyConst.R_IIR_RAW_COUNT_N;

            if (byte.TryParse(m_tbRegularIirFilterRawCountN.Text, out value) && range.CheckRange(value))
            {
                m_settings.RegularIirFilterRawCountN = value;
            }
            else
            {
                errorText = String.Format(Resources.IirFilterRawCountNErrorFmt, range.Min, range.Max);
            }

            SetError(m_tbRegularIirFilterRawCountN, errorText);
        }

        /// <summary>
        /// Median affects only ALP availability, because it has no parameter input of its own on
        /// this tab.
        /// </summary>
        private void m_chbRegularMedianFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.RegularMedianFilterEnable = m_chbRegularMedianFilterEnable.Checked;

            UpdateRegularAlpFilterEnabledState();
        }

        private void m_chbRegularAverageFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.RegularAverageFilterEnable = m_chbRegularAverageFilterEnable.Checked;

            UpdateRegularAlpFilterEnabledState();
        }

        /// <summary>
        /// Decides whether the regular ALP checkbox may be used. If another filter is on and ALP is
        /// off, the checkbox is disabled. If another filter is on and ALP is also on, it stays
        /// enabled with the mutual exclusion error so it can be unchecked. With no other filter but
        /// full auto tuning, the same two outcomes apply with the full-auto error. Otherwise it is
        /// enabled with no error. Example: median on and ALP off gives enable = false.
        /// </summary>
        private void UpdateRegularAlpFilterEnabledState()
        {
            String errorText = String.Empty;
            bool enable = true;
            bool alpFilter = m_settings.RegularAlpFilterEnable;
            bool anyFilter =
                m_settings.RegularIirFilterEnable || m_settings.RegularMedianFilterEnable || m_settings.RegularAverageFilterEnable;
            // Full auto counts only when at least one non-proximity CSD widget exists. Proximity
            // and non-CSD widgets do not trigger it.
            bool fullAuto = m_settings.IsSmartSenseAutoEnabled &&
                m_widgets.Any(w => !w.IsProximity && w.IsCsd);

            if (anyFilter)
            {
                if (alpFilter)
                {
                    errorText = Resources.AlpFilterMutualExclusive;

                }
                else
                {
                    // Disable if other filter is enabled.
                    enable = false;
                }
            }
            else if (fullAuto)
            {
                if (alpFilter)
                {
                    errorText = Resources.AlpFilterFullAutoTune;
                }
                else
                {
                    enable = false;
                }
            }

            m_chbRegularAlpFilterEnable.Enabled = enable;
            SetError(m_chbRegularAlpFilterEnable, errorText);
        }

        /// <summary>
        /// Turning ALP on or off changes the exclusion on the other filter checkboxes, the ALP
        /// checkbox's own error, and whether its coefficient input is usable, so all three helpers
        /// run again.
        /// </summary>
        private void m_chbRegularAlpFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.RegularAlpFilterEnable = m_chbRegularAlpFilterEnable.Checked;

            UpdateRegularFiltersEnabledState();
            UpdateRegularAlpFilterEnabledState();
            UpdateRegularAlpFilterCoeffEnabledState();
        }

        private void UpdateRegularAlpFilterCoeffEnabledState()
        {
            bool enable = m_settings.RegularAlpFilterEnable;

            m_lblRegularAlpFilterCoeff.Enabled = enable;
            m_tbRegularAlpFilterCoeff.Enabled = enable;
        }

        /// <summary>
        /// Same parse-and-range pattern as the raw count N box, using the ALP coefficient range.
        /// Invalid text leaves RegularAlpFilterCoeff unchanged.
        /// </summary>
        private void m_tbRegularAlpFilterCoeff_TextChanged(object sender, EventArgs e)
        {
            byte value;
            string errorText = String.Empty;
            CyRange range = CyConst.R_ALP_COEFF;

            if (byte.TryParse(m_tbRegularAlpFilterCoeff.Text, out value) && range.CheckRange(value))
            {
                m_settings.RegularAlpFilterCoeff = value;
            }
            else
            {
                errorText = String.Format(Resources.AlpFilterCoeffErrorFmt, range.Min, range.Max);
            }

            SetError(m_tbRegularAlpFilterCoeff, errorText);
        }

        /// <summary>
        /// The custom filter affects no other control, so only the setting is written.
        /// </summary>
        private void m_chbRegularCustomFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.RegularCustomFilterEnable = m_chbRegularCustomFilterEnable.Checked;
        }
        #endregion

        #region Proximity sensor UI handlers
        /// <summary>
        /// Proximity counterpart of the regular IIR handler: it updates the raw count N input and
        /// ALP availability.
        /// </summary>
        private void m_chbProxIirFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.ProxIirFilterEnable = m_chbProxIirFilterEnable.Checked;

            UpdateProxIirFilterRawCountNEnabledState();
            UpdateProxAlpFilterEnabledState();
        }

        private void UpdateProxIirFilterRawCountNEnabledState()
        {
            bool enable = m_settings.ProxIirFilterEnable;

            m_lblProxIirRawCountCoeff.Enabled = enable;
            m_tbProxIirFilterRawCountN.Enabled = enable;
        }

        /// <summary>
        /// Same validation as the regular raw count N box, with the same range and error resource,
        /// writing ProxIirFilterRawCountN.
        /// </summary>
        private void m_tbProxIirFilterRawCountN_TextChanged(object sender, EventArgs e)
        {
            byte value;
            string errorText = String.Empty;
            CyRange range = CyConst.R_IIR_RAW_COUNT_N;

            if (byte.TryParse(m_tbProxIirFilterRawCountN.Text, out value) && range.CheckRange(value))
            {
                m_settings.ProxIirFilterRawCountN = value;
            }
            else
            {
              errorText = String.Format(Resources.IirFilterRawCountNErrorFmt, range.Min, range.Max);
            }

            SetError(m_tbProxIirFilterRawCountN, errorText);
        }

        private void m_chbProxMedianFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.ProxMedianFilterEnable = m_chbProxMedianFilterEnable.Checked;

            UpdateProxAlpFilterEnabledState();
        }

        private void m_chbProxAverageFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.ProxAverageFilterEnable = m_chbProxAverageFilterEnable.Checked;

            UpdateProxAlpFilterEnabledState();

        }

        /// <summary>
        /// Same case table as UpdateRegularAlpFilterEnabledState, but it reads the Prox settings,
        /// and full auto tuning counts only proximity CSD widgets.
        /// </summary>
        private void UpdateProxAlpFilterEnabledState()
        {
            String errorText = String.Empty;
            bool enable = true;
            bool alpFilter = m_settings.ProxAlpFilterEnable;
            bool anyFilter =
                m_settings.ProxIirFilterEnable || m_settings.ProxMedianFilterEnable || m_settings.ProxAverageFilterEnable;
            bool fullAuto = m_settings.IsSmartSenseAutoEnabled &&
              m_widgets.Any(w => w.IsProximity && w.IsCsd);

            if (anyFilter)
            {
                if (alpFilter)
                {
                    errorText = Resources.AlpFilterMutualExclusive;

                }
                else
                {
                    // Disable if other filter is enabled.
                    enable = false;
                }
            }
            else if (fullAuto)
            {
                if (alpFilter)
                {
                    errorText = Resources.AlpFilterFullAutoTune;
                }
                else
                {
                    enable = false;
                }
            }

            m_chbProxAlpFilterEnable.Enabled = enable;
            SetError(m_chbProxAlpFilterEnable, errorText);
        }

        /// <summary>
        /// Proximity counterpart of the regular ALP handler. It reruns the same three helpers for
        /// the proximity side.
        /// </summary>
        private void m_chbProxAlpFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.ProxAlpFilterEnable = m_chbProxAlpFilterEnable.Checked;

            UpdateProxFiltersEnabledState();
            UpdateProxAlpFilterEnabledState();
            UpdateProxAlpFilterCoeffEnabledState();
        }

        private void UpdateProxAlpFilterCoeffEnabledState()
        {
            bool enable = m_settings.ProxAlpFilterEnable;

            m_lblProxAlpFilterCoeff.Enabled = enable;
            m_tbProxAlpFilterCoeff.Enabled = enable;
        }

        /// <summary>
        /// Validates against R_ALP_COEFF. Out-of-range or unparsable text keeps ProxAlpFilterCoeff
        /// at its last valid value.
        /// </summary>
        private void m_tbProxAlpFilterCoeff_TextChanged(object sender, EventArgs e)
        {
            byte value;
            string errorText = String.Empty;
            CyRange range = CyConst.R_ALP_COEFF;

            if (byte.TryParse(m_tbProxAlpFilterCoeff.Text, out value) && range.CheckRange(value))
            {
                m_settings.ProxAlpFilterCoeff = value;
            }
            else
            {
                errorText = String.Format(Resources.AlpFilterCoeffErrorFmt, range.Min, range.Max);
            }

            SetError(m_tbProxAlpFilterCoeff, errorText);
        }

        private void m_chbProxCustomFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.ProxCustomFilterEnable = m_chbProxCustomFilterEnable.Checked;
        }

        #endregion

        /// <summary>
        /// Under full auto tuning with CSD widgets, self test cannot be newly enabled. The checkbox
        /// is disabled while it is off. If it is already on, it stays enabled with the
        /// SelfTestEnabled message so it can be cleared. The error is reported through
        /// SetErrorSmart rather than SetError.
        /// </summary>
        private void UpdateSelfTestEnabledState()
        {
            bool enable = true;
            string errorText = String.Empty;

            if (m_settings.HasCsdWidgets && m_settings.IsSmartSenseAutoEnabled)
            {
                if (m_settings.SelfTestEnable)
                {
                    errorText = Resources.SelfTestEnabled;
                }
                else
                {
                    enable = false;
                }
            }
            m_chbSelfTestEnable.Enabled = enable;
            SetErrorSmart(m_chbSelfTestEnable, errorText);

        }

        /// <summary>
        /// The state is re-evaluated after each change, so unchecking under full auto tuning
        /// disables the box at once, and it cannot be checked again until the condition clears.
        /// </summary>
        private void m_chbSelfTestEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.SelfTestEnable = m_chbSelfTestEnable.Checked;

            UpdateSelfTestEnabledState();
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the restriction applies in two cases: CSD widgets
        /// under full auto tuning, or ISX supported with neither CSD nor CSX widgets. It follows
        /// the same disable-if-off, error-if-on pattern as self test.
        /// </summary>
        private void UpdateMultiFreqScanEnabledState()
        {
            bool enable = true;
            string errorText = String.Empty;
            
            if (m_settings.HasCsdWidgets && m_settings.IsSmartSenseAutoEnabled ||
                m_settings.IsIsxSupported && !m_settings.HasCsdWidgets && !m_settings.HasCsxWidgets)
            {
                // Multi-frequency scan is enabled in Full Auto Tune 
                if (m_settings.MultiFreqScanEnable)
                {
                    errorText = Resources.MultiFreqScanEnabled;
                }
                else
                {
                    enable = false;
                }
            }
           
            m_chbMultiFreqScanEnable.Enabled = enable;
           
            SetError(m_chbMultiFreqScanEnable, errorText);

        }

        /// <summary>
        /// After storing the value and re-checking its own state, the tab calls
        /// OnMultiFreqScanEnableChanged on the parameters object. The call comes last so anything
        /// reacting to it sees the stored value.
        /// </summary>
        private void m_chbMultiFreqScanEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.MultiFreqScanEnable = m_chbMultiFreqScanEnable.Checked;

            UpdateMultiFreqScanEnabledState();

            m_parameters.OnMultiFreqScanEnableChanged();
        }

        /// <summary>
        /// Auto reset has no dependants on this tab, so only the setting is written.
        /// </summary>
        private void m_chbSensorAutoResetEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.SensorAutoResetEnable = m_chbSensorAutoResetEnable.Checked;
        }

        /// <summary>
        /// Same parse-and-range pattern, using R_IIR_BASELINE_N and the baseline error resource.
        /// Invalid text leaves RegularIirFilterBaselineN unchanged.
        /// </summary>
        private void m_tbRegularIirFilterBaselineN_TextChanged(object sender, EventArgs e)
        {
            byte value;
            string errorText = String.Empty;
            CyRange range = CyConst.R_IIR_BASELINE_N;

            if (byte.TryParse(m_tbRegularIirFilterBaselineN.Text, out value) && range.CheckRange(value))
            {
                m_settings.RegularIirFilterBaselineN = value;
            }
            else
            {
                errorText = String.Format(Resources.IirFilterBaselineNErrorFmt, range.Min, range.Max);
            }

            SetError(m_tbRegularIirFilterBaselineN, errorText);
        }

        /// <summary>
        /// Proximity counterpart of the baseline N handler, with the same range and error resource.
        /// </summary>
        private void m_tbProxIirFilterBaselineN_TextChanged(object sender, EventArgs e)
        {
            byte value;
            string errorText = String.Empty;
            CyRange range = CyConst.R_IIR_BASELINE_N;

            if (byte.TryParse(m_tbProxIirFilterBaselineN.Text, out value) && range.CheckRange(value))
            {
                m_settings.ProxIirFilterBaselineN = value;
            }
            else
            {
                errorText = String.Format(Resources.IirFilterBaselineNErrorFmt, range.Min, range.Max);
            }

            SetError(m_tbProxIirFilterBaselineN, errorText);
        }

        /// <summary>
        /// A widget change can alter HasRegularSensors, HasProxSensors, the widget count and which
        /// CSD widgets exist. So every helper that reads m_widgets or the widget-derived flags runs
        /// again. The raw count and coefficient helpers read only filter enable flags and are
        /// skipped.
        /// </summary>
        private void m_parameters_WidgetLayoutChanged(object sender, EventArgs e)
        {
            UpdateRegularFiltersEnabledState();
            UpdateProxFiltersEnabledState();
            UpdateBaselineFiltersEnabledState();

            UpdateRegularAlpFilterEnabledState();
            UpdateProxAlpFilterEnabledState();

            UpdateSelfTestEnabledState();
            UpdateMiscParametersEnabledState();
            UpdateMultiFreqScanEnabledState();
        }

        /// <summary>
        /// The tuning mode feeds IsSmartSenseAutoEnabled, which only the ALP, self test and
        /// multi-frequency scan helpers read.
        /// </summary>
        private void m_parameters_CsdTuningModeChanged(object sender, EventArgs e)
        {
            UpdateRegularAlpFilterEnabledState();
            UpdateProxAlpFilterEnabledState();

            UpdateSelfTestEnabledState();
            UpdateMultiFreqScanEnabledState();
        }

        /// <summary>
        /// Re-runs the two checks for controls inside the misc panel whenever that panel's enabled
        /// state flips.
        /// </summary>
        private void m_panelMisc_EnabledChanged(object sender, EventArgs e)
        {
            UpdateSelfTestEnabledState();
            UpdateMultiFreqScanEnabledState();
        }

        /// <summary>
        /// True when the settings report neither CSD nor CSX support. It reads Settings through
        /// m_parameters directly.
        /// </summary>
        private bool IsMagSenseOnly()
        {
            return !m_parameters.Settings.IsCsdSupported && !m_parameters.Settings.IsCsxSupported;
        }

        /// <summary>
        /// Handlers are detached before base disposal. The unsubscription from m_parameters matters
        /// because that object can outlive the tab and would otherwise keep it reachable and invoke
        /// its handlers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_tbRegularIirFilterRawCountN.KeyPress -= FilterDigits;
                m_tbProxIirFilterRawCountN.KeyPress -= FilterDigits;
                m_tbRegularIirFilterBaselineN.KeyPress -= FilterDigits;
                m_tbProxIirFilterBaselineN.KeyPress -= FilterDigits;

                m_parameters.WidgetLayoutChanged -= m_parameters_WidgetLayoutChanged;
                m_parameters.CsdTuningModeChanged -= m_parameters_CsdTuningModeChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyGeneralTab));
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.m_panelMisc = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.m_chbSensorAutoResetEnable = new System.Windows.Forms.CheckBox();
            this.m_chbSelfTestEnable = new System.Windows.Forms.CheckBox();
            this.m_chbMultiFreqScanEnable = new System.Windows.Forms.CheckBox();
            this.m_gbBaselineFilterSettings = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_tbProxIirFilterBaselineN = new System.Windows.Forms.TextBox();
            this.m_lblRegularIirFilterBaselineN = new System.Windows.Forms.Label();
            this.m_lblProxIirFilterBaselineN = new System.Windows.Forms.Label();
            this.m_tbRegularIirFilterBaselineN = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_gbRegularFilterType = new System.Windows.Forms.GroupBox();
            this.m_chbRegularAlpFilterEnable = new System.Windows.Forms.CheckBox();
            this.m_lblRegularAlpFilterCoeff = new System.Windows.Forms.Label();
            this.m_tbRegularAlpFilterCoeff = new System.Windows.Forms.TextBox();
            this.m_chbRegularCustomFilterEnable = new System.Windows.Forms.CheckBox();
            this.m_chbRegularIirFilterEnable = new System.Windows.Forms.CheckBox();
            this.m_lblRegularIirFilterRawCountN = new System.Windows.Forms.Label();
            this.m_chbRegularAverageFilterEnable = new System.Windows.Forms.CheckBox();
            this.m_tbRegularIirFilterRawCountN = new System.Windows.Forms.TextBox();
            this.m_chbRegularMedianFilterEnable = new System.Windows.Forms.CheckBox();
            this.m_gbProxFilterType = new System.Windows.Forms.GroupBox();
            this.m_chbProxAlpFilterEnable = new System.Windows.Forms.CheckBox();
            this.m_lblProxAlpFilterCoeff = new System.Windows.Forms.Label();
            this.m_tbProxAlpFilterCoeff = new System.Windows.Forms.TextBox();
            this.m_chbProxCustomFilterEnable = new System.Windows.Forms.CheckBox();
            this.m_chbProxIirFilterEnable = new System.Windows.Forms.CheckBox();
            this.m_chbProxAverageFilterEnable = new System.Windows.Forms.CheckBox();
            this.m_tbProxIirFilterRawCountN = new System.Windows.Forms.TextBox();
            this.m_lblProxIirRawCountCoeff = new System.Windows.Forms.Label();
            this.m_chbProxMedianFilterEnable = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel4.SuspendLayout();
            this.m_panelMisc.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.m_gbBaselineFilterSettings.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_gbRegularFilterType.SuspendLayout();
            this.m_gbProxFilterType.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.m_panelMisc, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.m_gbBaselineFilterSettings, 0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // m_panelMisc
            // 
            resources.ApplyResources(this.m_panelMisc, "m_panelMisc");
            this.m_panelMisc.Controls.Add(this.tableLayoutPanel3);
            this.m_panelMisc.Name = "m_panelMisc";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.m_chbSensorAutoResetEnable, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.m_chbSelfTestEnable, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.m_chbMultiFreqScanEnable, 0, 2);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // m_chbSensorAutoResetEnable
            // 
            resources.ApplyResources(this.m_chbSensorAutoResetEnable, "m_chbSensorAutoResetEnable");
            this.m_chbSensorAutoResetEnable.Name = "m_chbSensorAutoResetEnable";
            this.m_chbSensorAutoResetEnable.Tag = "SensorAutoResetEnable";
            this.m_chbSensorAutoResetEnable.UseVisualStyleBackColor = true;
            this.m_chbSensorAutoResetEnable.CheckedChanged += new System.EventHandler(this.m_chbSensorAutoResetEnable_CheckedChanged);
            // 
            // m_chbSelfTestEnable
            // 
            resources.ApplyResources(this.m_chbSelfTestEnable, "m_chbSelfTestEnable");
            this.m_chbSelfTestEnable.Name = "m_chbSelfTestEnable";
            this.m_chbSelfTestEnable.Tag = "SelfTestEnable";
            this.m_chbSelfTestEnable.UseVisualStyleBackColor = true;
            this.m_chbSelfTestEnable.CheckedChanged += new System.EventHandler(this.m_chbSelfTestEnable_CheckedChanged);
            // 
            // m_chbMultiFreqScanEnable
            // 
            resources.ApplyResources(this.m_chbMultiFreqScanEnable, "m_chbMultiFreqScanEnable");
            this.m_chbMultiFreqScanEnable.Name = "m_chbMultiFreqScanEnable";
            this.m_chbMultiFreqScanEnable.Tag = "MultiFreqScanEnable";
            this.m_chbMultiFreqScanEnable.UseVisualStyleBackColor = true;
            this.m_chbMultiFreqScanEnable.CheckedChanged += new System.EventHandler(this.m_chbMultiFreqScanEnable_CheckedChanged);
            // 
            // m_gbBaselineFilterSettings
            // 
            resources.ApplyResources(this.m_gbBaselineFilterSettings, "m_gbBaselineFilterSettings");
            this.m_gbBaselineFilterSettings.Controls.Add(this.tableLayoutPanel2);
            this.m_gbBaselineFilterSettings.Name = "m_gbBaselineFilterSettings";
            this.m_gbBaselineFilterSettings.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.m_tbProxIirFilterBaselineN, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.m_lblRegularIirFilterBaselineN, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.m_lblProxIirFilterBaselineN, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.m_tbRegularIirFilterBaselineN, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // m_tbProxIirFilterBaselineN
            // 
            resources.ApplyResources(this.m_tbProxIirFilterBaselineN, "m_tbProxIirFilterBaselineN");
            this.m_tbProxIirFilterBaselineN.Name = "m_tbProxIirFilterBaselineN";
            this.m_tbProxIirFilterBaselineN.Tag = "ProxIirFilterBaselineN";
            this.m_tbProxIirFilterBaselineN.TextChanged += new System.EventHandler(this.m_tbProxIirFilterBaselineN_TextChanged);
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
            this.m_tbRegularIirFilterBaselineN.TextChanged += new System.EventHandler(this.m_tbRegularIirFilterBaselineN_TextChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_gbRegularFilterType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_gbProxFilterType, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // m_gbRegularFilterType
            // 
            this.m_gbRegularFilterType.Controls.Add(this.m_chbRegularAlpFilterEnable);
            this.m_gbRegularFilterType.Controls.Add(this.m_lblRegularAlpFilterCoeff);
            this.m_gbRegularFilterType.Controls.Add(this.m_tbRegularAlpFilterCoeff);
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
            // m_chbRegularAlpFilterEnable
            // 
            resources.ApplyResources(this.m_chbRegularAlpFilterEnable, "m_chbRegularAlpFilterEnable");
            this.m_chbRegularAlpFilterEnable.Name = "m_chbRegularAlpFilterEnable";
            this.m_chbRegularAlpFilterEnable.Tag = "RegularAlpFilterEnable";
            this.m_chbRegularAlpFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbRegularAlpFilterEnable.CheckedChanged += new System.EventHandler(this.m_chbRegularAlpFilterEnable_CheckedChanged);
            // 
            // m_lblRegularAlpFilterCoeff
            // 
            resources.ApplyResources(this.m_lblRegularAlpFilterCoeff, "m_lblRegularAlpFilterCoeff");
            this.m_lblRegularAlpFilterCoeff.Name = "m_lblRegularAlpFilterCoeff";
            this.m_lblRegularAlpFilterCoeff.Tag = "RegularAlpFilterCoeff";
            // 
            // m_tbRegularAlpFilterCoeff
            // 
            resources.ApplyResources(this.m_tbRegularAlpFilterCoeff, "m_tbRegularAlpFilterCoeff");
            this.m_tbRegularAlpFilterCoeff.Name = "m_tbRegularAlpFilterCoeff";
            this.m_tbRegularAlpFilterCoeff.Tag = "RegularAlpFilterCoeff";
            this.m_tbRegularAlpFilterCoeff.TextChanged += new System.EventHandler(this.m_tbRegularAlpFilterCoeff_TextChanged);
            // 
            // m_chbRegularCustomFilterEnable
            // 
            resources.ApplyResources(this.m_chbRegularCustomFilterEnable, "m_chbRegularCustomFilterEnable");
            this.m_chbRegularCustomFilterEnable.Name = "m_chbRegularCustomFilterEnable";
            this.m_chbRegularCustomFilterEnable.Tag = "RegularCustomFilterEnable";
            this.m_chbRegularCustomFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbRegularCustomFilterEnable.CheckedChanged += new System.EventHandler(this.m_chbRegularCustomFilterEnable_CheckedChanged);
            // 
            // m_chbRegularIirFilterEnable
            // 
            resources.ApplyResources(this.m_chbRegularIirFilterEnable, "m_chbRegularIirFilterEnable");
            this.m_chbRegularIirFilterEnable.Name = "m_chbRegularIirFilterEnable";
            this.m_chbRegularIirFilterEnable.Tag = "RegularIirFilterEnable";
            this.m_chbRegularIirFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbRegularIirFilterEnable.CheckedChanged += new System.EventHandler(this.m_chbRegularIirFilterEnable_CheckedChanged);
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
            this.m_chbRegularAverageFilterEnable.CheckedChanged += new System.EventHandler(this.m_chbRegularAverageFilterEnable_CheckedChanged);
            // 
            // m_tbRegularIirFilterRawCountN
            // 
            resources.ApplyResources(this.m_tbRegularIirFilterRawCountN, "m_tbRegularIirFilterRawCountN");
            this.m_tbRegularIirFilterRawCountN.Name = "m_tbRegularIirFilterRawCountN";
            this.m_tbRegularIirFilterRawCountN.Tag = "RegularIirFilterRawCountN";
            this.m_tbRegularIirFilterRawCountN.TextChanged += new System.EventHandler(this.m_tbRegularIirFilterRawCountN_TextChanged);
            // 
            // m_chbRegularMedianFilterEnable
            // 
            resources.ApplyResources(this.m_chbRegularMedianFilterEnable, "m_chbRegularMedianFilterEnable");
            this.m_chbRegularMedianFilterEnable.Name = "m_chbRegularMedianFilterEnable";
            this.m_chbRegularMedianFilterEnable.Tag = "RegularMedianFilterEnable";
            this.m_chbRegularMedianFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbRegularMedianFilterEnable.CheckedChanged += new System.EventHandler(this.m_chbRegularMedianFilterEnable_CheckedChanged);
            // 
            // m_gbProxFilterType
            // 
            this.m_gbProxFilterType.Controls.Add(this.m_chbProxAlpFilterEnable);
            this.m_gbProxFilterType.Controls.Add(this.m_lblProxAlpFilterCoeff);
            this.m_gbProxFilterType.Controls.Add(this.m_tbProxAlpFilterCoeff);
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
            // m_chbProxAlpFilterEnable
            // 
            resources.ApplyResources(this.m_chbProxAlpFilterEnable, "m_chbProxAlpFilterEnable");
            this.m_chbProxAlpFilterEnable.Name = "m_chbProxAlpFilterEnable";
            this.m_chbProxAlpFilterEnable.Tag = "ProxAlpFilterEnable";
            this.m_chbProxAlpFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbProxAlpFilterEnable.CheckedChanged += new System.EventHandler(this.m_chbProxAlpFilterEnable_CheckedChanged);
            // 
            // m_lblProxAlpFilterCoeff
            // 
            resources.ApplyResources(this.m_lblProxAlpFilterCoeff, "m_lblProxAlpFilterCoeff");
            this.m_lblProxAlpFilterCoeff.Name = "m_lblProxAlpFilterCoeff";
            this.m_lblProxAlpFilterCoeff.Tag = "ProxAlpFilterCoeff";
            // 
            // m_tbProxAlpFilterCoeff
            // 
            resources.ApplyResources(this.m_tbProxAlpFilterCoeff, "m_tbProxAlpFilterCoeff");
            this.m_tbProxAlpFilterCoeff.Name = "m_tbProxAlpFilterCoeff";
            this.m_tbProxAlpFilterCoeff.Tag = "ProxAlpFilterCoeff";
            this.m_tbProxAlpFilterCoeff.TextChanged += new System.EventHandler(this.m_tbProxAlpFilterCoeff_TextChanged);
            // 
            // m_chbProxCustomFilterEnable
            // 
            resources.ApplyResources(this.m_chbProxCustomFilterEnable, "m_chbProxCustomFilterEnable");
            this.m_chbProxCustomFilterEnable.Name = "m_chbProxCustomFilterEnable";
            this.m_chbProxCustomFilterEnable.Tag = "ProxCustomFilterEnable";
            this.m_chbProxCustomFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbProxCustomFilterEnable.CheckedChanged += new System.EventHandler(this.m_chbProxCustomFilterEnable_CheckedChanged);
            // 
            // m_chbProxIirFilterEnable
            // 
            resources.ApplyResources(this.m_chbProxIirFilterEnable, "m_chbProxIirFilterEnable");
            this.m_chbProxIirFilterEnable.Name = "m_chbProxIirFilterEnable";
            this.m_chbProxIirFilterEnable.Tag = "ProxIirFilterEnable";
            this.m_chbProxIirFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbProxIirFilterEnable.CheckedChanged += new System.EventHandler(this.m_chbProxIirFilterEnable_CheckedChanged);
            // 
            // m_chbProxAverageFilterEnable
            // 
            resources.ApplyResources(this.m_chbProxAverageFilterEnable, "m_chbProxAverageFilterEnable");
            this.m_chbProxAverageFilterEnable.Name = "m_chbProxAverageFilterEnable";
            this.m_chbProxAverageFilterEnable.Tag = "ProxAverageFilterEnable";
            this.m_chbProxAverageFilterEnable.UseVisualStyleBackColor = true;
            this.m_chbProxAverageFilterEnable.CheckedChanged += new System.EventHandler(this.m_chbProxAverageFilterEnable_CheckedChanged);
            // 
            // m_tbProxIirFilterRawCountN
            // 
            resources.ApplyResources(this.m_tbProxIirFilterRawCountN, "m_tbProxIirFilterRawCountN");
            this.m_tbProxIirFilterRawCountN.Name = "m_tbProxIirFilterRawCountN";
            this.m_tbProxIirFilterRawCountN.Tag = "ProxIirFilterRawCountN";
            this.m_tbProxIirFilterRawCountN.TextChanged += new System.EventHandler(this.m_tbProxIirFilterRawCountN_TextChanged);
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
            this.m_chbProxMedianFilterEnable.CheckedChanged += new System.EventHandler(this.m_chbProxMedianFilterEnable_CheckedChanged);
            // 
            // CyGeneralTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel4);
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Name = "CyGeneralTab";
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.m_panelMisc.ResumeLayout(false);
            this.m_panelMisc.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.m_gbBaselineFilterSettings.ResumeLayout(false);
            this.m_gbBaselineFilterSettings.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.m_gbRegularFilterType.ResumeLayout(false);
            this.m_gbRegularFilterType.PerformLayout();
            this.m_gbProxFilterType.ResumeLayout(false);
            this.m_gbProxFilterType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
