/*******************************************************************************
* File Name: CSDTabs.cs
* Version 7.0
*
* Description:
*  This file contains the implementation of the Tabs and their UI events For
*  the CSD tab UI component of the CapSense customizer.
*
*******************************************************************************/

using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using NorleNo.Extensions.Common;

namespace CapSense.Tabs
{
    /// <summary>
    /// A <see cref="CyCsdTab"/> is a UI control that represents all CSD scan settings that
    /// are available to the customer for configuration.
    /// </summary>
    public class CyCsdTab : CyTabBase
    {
        /// <summary>
        /// Every step after InitializeComponent reads controls that it creates, so it must run
        /// first. The combo boxes are then filled, but nothing is selected yet; UpdateUI later
        /// pushes the model's values into them. Hiding rows and building the replacement panels has
        /// to come before the first UpdateUI, because the shield enabled-state methods toggle those
        /// panels.
        /// </summary>
        public CyCsdTab(CyParameters parameters)
            : base(parameters)
        {
            // Creates all controls, applies localized resources and wires the designer-side
            // handlers (TextChanged, SelectedIndexChanged, CheckedChanged, ValueChanged,
            // EnabledChanged). Every field below is null until this returns.
            this.InitializeComponent();

            // Filling comes before any selection: SelectedItem in UpdateUI only matches an item
            // that is already in the list.
            FillCsdModClockFreqComboBox();
            FillCsdSenseClockSourceComboBox();
            FillCsdSenseClockFreqComboBox();
            FillCsdInactiveSensorConnectionComboBox();
            FillCsdIdacConfigComboBox();
            
            FillCsdShieldPrechargeSourceComboBoxes();
            FillCsdShieldSwitchResComboBoxes();
            // Only one of the two optional rows stays in the CSD0 shield group. On CSD v2 the
            // precharge-source rows are hidden in both shield groups. Otherwise the
            // switch-resistance row is hidden. Each hide method also moves the CSD1 checkbox and
            // group up by the height it removed.
            if (m_toolQuery.IsCsdV2)
            {
                HideCsdShieldPrechangeSourceControls();
            }
            else
            {
                HideCsdShieldSwitchResControl();
            }

            // The same warning text is used for both replacement panels, which appear in place of
            // a shield group whose shield is switched off.
            string shieldWarning = Resources.ShieldElectrodeMessage;
            // These panels are built here rather than in InitializeComponent.
            // UpdateCsd0ShieldEnabledState and UpdateCsd1ShieldEnabledState dereference them, so
            // they must exist before those methods first run.
            m_panelCsd0ShieldReplace = CyGuiExtensions.GetInvisiblePanel(m_gbCsd0Shield, shieldWarning);
            m_panelCsd1ShieldReplace = CyGuiExtensions.GetInvisiblePanel(m_gbCsd1Shield, shieldWarning);

            if(!m_parameters.IsFeatureSupported(CyEFeature.Csd2x))
            { // When CSD2x is not supported hide the CSD2x control.
                // The 2x checkbox is hidden inside m_panelMisc. Its Checked state is still
                // assigned from the model in UpdateUI.
                CyGuiExtensions.HideControls(m_panelMisc, m_chbCsd2xEnable);
            }
            

            // Update UIs as required when events occur.
            m_cbCsdSenseClockSource.Format += updateCsdSenseClockSourceComboBox_Format;
            // The Format handlers turn enum list items into display text. The items stay enum
            // values, so the SelectedIndexChanged handlers can cast SelectedItem straight back to
            // the enum.
            m_cbCsdInactiveSensorConnection.Format += updateCsdInactiveSensorConnectionComboBox_Format;
            m_cbCsdIdacConfig.Format += updateCsdIdacConfigComboBox_Format;
            m_cbCsd0ShieldPrechargeSource.Format += updateCsdShieldPrechargeSourceComboxBoxes_Format;
            m_cbCsd1ShieldPrechargeSource.Format += updateCsdShieldPrechargeSourceComboxBoxes_Format;
            m_cbCsd0ShieldSwitchRes.Format += updateCsd0ShieldSwitchComboBox_Format;
            // Only the two frequency boxes take a key filter, because they are the only editable
            // combo boxes. The others are DropDownList and accept no typed text.
            m_cbCsdModClockFreq.KeyPress += FilterFloatingNumbers;
            m_cbCsdSenseClockFreq.KeyPress += FilterFloatingNumbers;
            // These subscriptions keep the tab in step with model changes made elsewhere. Each one
            // is removed again in Dispose.
            m_parameters.CsdTuningModeChanged += m_parameters_CsdTuningModeChanged;
            m_parameters.ClockUpdated += m_parameters_ClockUpdated;
            m_parameters.AvailablePinCountChanged += m_parameters_AvailablePinCountChanged;
            m_parameters.ClockConfigChanged += m_parameters_ClockConfigChanged;
            m_parameters.WidgetLayoutChanged += m_parameters_WidgetLayoutChanged;
            m_parameters.WidgetClockParamChanged += m_parameters_WidgetClockParamChanged;
        }

        /// <summary>
        /// Updates the UI of the tab to represent the current settings.
        /// </summary>
        public override void UpdateUI()
        {
            // The clock controls are loaded first, then the other settings. Assigning Text,
            // SelectedItem or Checked fires the wired change handlers whenever the value actually
            // differs. Those handlers write the same value back to m_settings and run their own
            // partial updates. The full enabled-state and validation pass at the end then settles
            // every control against the complete model.
            UpdateCsdModClockFreqComboBox();
            UpdateCsdSenseClockSourceComboBox();
            // The checkbox must be loaded before the sense clock frequency box is updated. Its
            // CheckedChanged handler rewrites the setting and refreshes the frequency box on its
            // own path.
            UpdateCsdCommonSenseClockCheckbox();
            UpdateCsdSenseClockFreqComboBox();

            // Start with formatting
            m_cbCsdInactiveSensorConnection.SelectedItem = m_settings.CsdInactiveSensorConnection;
            // If this selection changes, m_cbCsdIdacConfig_SelectedIndexChanged stores the value
            // back and recomputes the IDAC config enabled state and warning.
            m_cbCsdIdacConfig.SelectedItem = m_settings.CsdIdacConfig;
            
            // CheckedChanged fires only on a real change. When it does, the handler stores the
            // value and raises OnIdacAutoCalibrateEnableChanged on m_parameters.
            m_chbCsdIdacAutoCalibrateEnable.Checked = m_settings.CsdIdacAutoCalibrateEnable;
            m_chbCsdIdacCompEnable.Checked = m_settings.CsdIdacCompEnable;
            // The 2x checkbox is loaded before the shield checkboxes. Its CheckedChanged handler
            // re-runs the shield visibility and label updates that depend on it.
            m_chbCsd2xEnable.Checked = m_settings.Csd2xEnable;
            m_chbCsd0ShieldEnable.Checked = m_settings.Csd0ShieldEnable;
            m_chbCsd0ShieldTankEnable.Checked = m_settings.Csd0ShieldTankEnable;
            m_cbCsd0ShieldPrechargeSource.SelectedItem = m_settings.Csd0ShieldPrechargeSource;
            // The switch-resistance box shows CsdShieldSwitchRes, a single setting with no
            // per-block copy. Only a CSD0 box exists for it.
            UpdateCsd0ShieldSwitchComboBox();
            // The shield count boxes are loaded through the helper. That helper detaches
            // ValueChanged while assigning, so loading does not write back or raise
            // OnCsdShieldPinCountChanged.
            UpdateCsd0ShieldCountNumUpDown();
            m_chbCsd1ShieldEnable.Checked = m_settings.Csd1ShieldEnable;
            m_chbCsd1ShieldTankEnable.Checked = m_settings.Csd1ShieldTankEnable;
            m_cbCsd1ShieldPrechargeSource.SelectedItem = m_settings.Csd1ShieldPrechargeSource;
            UpdateCsd1ShieldCountNumUpDown();
            // Labels are refreshed after the 2x checkbox has been loaded, because their text
            // depends on Csd2xEnable.
            UpdateShieldLabels();

            // Perform validation and update enabled state afterwards
            UpdateEnableStateValidateAll();
        }

        /// <summary>
        /// Updates all enabled state and validation on the CSD tab.
        /// This order the tabs are updated in is very important so that downtream dependencies can update in the appropriate order.
        /// </summary>
        private void UpdateEnableStateValidateAll()
        {
            // The common sense clock, IDAC and 2x rules come first. The shield group states come
            // before the tank states, and those come before the precharge states. This follows the
            // settings chain: shield enable, then tank enable, then precharge source. Each method
            // reads m_settings directly, so a later step sees the same model as an earlier one.
            UpdateCsdCommonSenseClockEnabledState();
            UpdateCsdInactiveSensorConnectionError();
            UpdateCsdIdacConfigEnabledState();
            UpdateCsdIdacAutoCalibrateEnabledState();
            UpdateCsd2xEnabledState();
            // The CSD1 state depends on Csd2xEnable, which the previous line may just have
            // reported as unsupported.
            UpdateCsd0ShieldEnabledState();
            UpdateCsd1ShieldEnabledState();
            UpdateCsd0ShieldTankEnabledState();
            UpdateCsd1ShieldTankEnabledState();
            UpdateCsd0ShieldPrechargeSourceEnabledState();
            UpdateCsd1ShieldPrechargeSourceEnabledState();
            UpdateCsd0ShieldPrechargeSourceEnabledState();
            UpdateCsd1ShieldPrechargeSourceEnabledState();
        }

        /// <summary>
        /// This method filters the list of suggested modulator clock frequencies.
        /// Values that fail the minimum range check are removed.
        /// </summary>
        /// <returns>The filtered modulator clock frequencies.</returns>
        private IEnumerable<double> FilterCsdModClockFreqs()
        {
            // This is a lazy iterator, so the query is evaluated only when FillCollection
            // enumerates it, using the clock state at that moment. A suggestion is kept only when
            // the minimum-range check returns OK. The same check gives only a warning in
            // ValidateCsdModClockFreqComboBox, so a value excluded here can still be typed in by
            // hand.
            foreach (double freq in m_clockQuery.SuggestedModClockFreqs)
            {
                if (m_clockQuery.CheckCsdModClockFreqMinRange(freq) == NorleNo.Extensions.Common.CyCustErr.OK)
                {
                    yield return freq;
                }
            }
        }

        /// <summary>
        /// Fills the <see cref="m_cbCsdModClockFreq"/> combobox with available options.
        /// </summary>
        private void FillCsdModClockFreqComboBox()
        {
            // This is called again on tuning-mode and clock updates, so the list is recomputed
            // whenever the query's inputs change.
            CyGuiExtensions.FillCollection(m_cbCsdModClockFreq, FilterCsdModClockFreqs());
        }

        /// <summary>
        /// Updates <see cref="m_cbCsdModClockFreq"/> combobox to represent the settings model.
        /// </summary>
        private void UpdateCsdModClockFreqComboBox()
        {
            // A stored frequency of zero or less means there is no usable modulator clock. The box
            // then shows the NA text and is disabled. Changing Enabled fires
            // m_cbCsdModClockFreq_EnabledChanged, which re-validates without storing and re-checks
            // the sense clock source.
            if (m_settings.CsdModClockFreq > 0)
            {
                m_cbCsdModClockFreq.Enabled = true;
                // Assigning text fires TextChanged whenever the shown text differs. That path runs
                // ValidateCsdModClockFreqComboBox(true) and stores the parsed value.
                CyGuiExtensions.SetSelectedText(m_cbCsdModClockFreq, m_settings.CsdModClockFreq.ToString());
            }
            else
            {
                m_cbCsdModClockFreq.Text = Resources.NA;
                m_cbCsdModClockFreq.Enabled = false;
            }
            // Validation runs explicitly because TextChanged does not fire when the text is
            // already equal to the model value. This call refreshes the actual-frequency label and
            // messages without storing anything.
            ValidateCsdModClockFreqComboBox(false);
        }

        /// <summary>
        /// Validates <see cref="m_cbCsdModClockFreq"/> combobox and optionally sets the settings to represent the current state of it.
        /// </summary>
        private void ValidateCsdModClockFreqComboBox(bool setValue)
        {
            // With these defaults, a disabled box ends with no error, no warning and an
            // actual-frequency label reading NA.
            CyCustErr error = CyCustErr.Ok;
            CyCustErr warning = CyCustErr.Ok;
            string modClockActualFreq = Resources.NA;

            // A disabled box is not parsed at all. Its NA text would fail to parse and would
            // otherwise produce an input error.
            if (m_cbCsdModClockFreq.Enabled)
            {
                double csdModClockFreq;
                // The text is parsed with double.TryParse using the current culture. Text that
                // fails to parse gives InputParseErr, and nothing is stored.
                if (double.TryParse(m_cbCsdModClockFreq.Text, out csdModClockFreq))
                {
                    // The hard validity check runs first. The minimum-range check is consulted
                    // only for a valid value, and only as a warning. A valid value below the
                    // suggested minimum is therefore stored but flagged. An invalid value is never
                    // stored.
                    error = m_clockQuery.CheckValidCsdModClockFreq(csdModClockFreq);
                    if (error.IsOk)
                    {
                        warning = m_clockQuery.CheckCsdModClockFreqMinRange(csdModClockFreq);
                        // Only the TextChanged path passes true. The new value is stored before
                        // the config-changed event is raised and before the sense clock list is
                        // refilled, so both see the new modulator frequency.
                        if (setValue)
                        {
                            m_settings.CsdModClockFreq = csdModClockFreq;
                            m_parameters.OnCsdClockConfigChanged();
                            FillCsdSenseClockFreqComboBox();
                            UpdateCsdSenseClockFreqComboBox();
                        }

                        // The actual frequency comes from the clock query after any store above. A
                        // result of zero or less leaves the NA text in place.
                        if (m_clockQuery.ActualCsdModClockFreq > 0)
                        {
                            modClockActualFreq = m_clockQuery.ActualCsdModClockFreq.ToString();
                        }
                    }
                }
                else
                {
                    error = new CyCustErr(Resources.InputParseErr);
                }
            }

            // The label and both messages are written on every path, including disabled and
            // parse-failure cases, so stale values from an earlier call never remain.
            m_txtActualCsdModClockFreq.Text = modClockActualFreq;
            SetErrorSmart(m_cbCsdModClockFreq, error);
            SetWarning(m_cbCsdModClockFreq, warning);
        }

        /// <summary>
        /// This event handler catches <see cref="Control.TextChanged"/> events for the
        /// <see cref="m_cbCsdModClockFreq"/> combobox and redirects to the appropriate updater method.  
        /// </summary>
        private void m_cbCsdModClockFreq_TextChanged(object sender, EventArgs e)
        {
            // Both typing and picking a list item change Text, so both paths validate and store
            // the value.
            ValidateCsdModClockFreqComboBox(true);
        }

        /// <summary>
        /// This event handler catches <see cref="Control.EnabledChanged"/> events for the
        /// <see cref="m_cbCsdModClockFreq"/> combobox and redirects to the appropriate updater method.  
        /// </summary>
        private void m_cbCsdModClockFreq_EnabledChanged(Object sender, EventArgs e)
        {
            // A change in enabled state re-validates without storing. The sense clock source's
            // error and warning are then recomputed while its current selection is left as it is.
            ValidateCsdModClockFreqComboBox(false);
            UpdateCsdSenseClockSourceComboBox(false);
        }

        /// <summary>
        /// Fills the <see cref="m_cbCsdSenseClockSource"/> combobox with available options.
        /// </summary>
        private void FillCsdSenseClockSourceComboBox()
        {
            // Fill with the enumerations since the text is already formatted.
            m_cbCsdSenseClockSource.Items.Clear();
            // Only sources the clock query reports as supported are offered. The list holds the
            // enum values themselves, and updateCsdSenseClockSourceComboBox_Format turns them into
            // display text.
            foreach (CyEClockSource clockSource in CyFormat.GetClockSources())
            {
                if (m_clockQuery.IsSupportedCsdSenseClockSource(clockSource))
                {
                    m_cbCsdSenseClockSource.Items.Add(clockSource);
                }
            }
        }

        /// <summary>
        /// Updates <see cref="m_cbCsdSenseClockSource"/> combobox to represent the settings model.
        /// </summary>
        private void UpdateCsdSenseClockSourceComboBox(bool setValue = true)
        {
            // With setValue true, the model's source is selected only if it is supported. An
            // unsupported stored source leaves the previous selection unchanged; the check below
            // still reports on the stored setting.
            if (setValue)
            {
                CyEClockSource clockSource = m_settings.CsdSenseClockSource;
                if (m_clockQuery.IsSupportedCsdSenseClockSource(clockSource))
                {
                    m_cbCsdSenseClockSource.SelectedItem = clockSource;
                }
            }
            
            // The error and warning come from the clock query's view of the settings, not from the
            // box's selection. A warning is looked up only when there is no error, so at most one
            // kind of message is produced per call.
            CyCustErr error = m_clockQuery.CheckValidCsdSenseClockSource();
            CyCustErr warning = CyCustErr.Ok;
            if (error.IsOk)
            { // Only give warning when no errors
                warning = m_clockQuery.GetCsdSenseClockSourceWarning();
            }

            // Both messages are applied on every call, so a cleared condition replaces an earlier
            // message.
            SetErrorSmart(m_cbCsdSenseClockSource, error);
            SetWarning(m_cbCsdSenseClockSource, warning);

            // Note: This method does not update the CSD Sense Clock so users must be explictly responsible for this
        }

        /// <summary>
        /// This event handler creates <see cref="ListControl.Format"/> events for the
        /// <see cref="m_cbCsdSenseClockSource"/> combobox and inserts formatted objects to represent the control.  
        /// </summary>
        private void updateCsdSenseClockSourceComboBox_Format(Object sender, ListControlConvertEventArgs e)
        {
            // The cast assumes every list item is a CyEClockSource, which holds because
            // FillCsdSenseClockSourceComboBox adds only those.
            e.Value = CyFormat.ClockSourceFormat((CyEClockSource)e.ListItem);
        }

        /// <summary>
        /// This event handler catches selection index changes for the <see cref="m_cbCsdSenseClockSource"/> and 
        /// redirects to the appropriate updater methods.
        /// </summary>
        private void m_cbCsdSenseClockSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The model is updated first and the source messages are recomputed with setValue
            // false, which avoids reselecting and re-entering this handler. The frequency box is
            // refreshed because PRS sources change its labels. Only then are listeners notified.
            m_settings.CsdSenseClockSource = (CyEClockSource)m_cbCsdSenseClockSource.SelectedItem;
            UpdateCsdSenseClockSourceComboBox(false);
            UpdateCsdSenseClockFreqComboBox();
            m_parameters.OnCsdClockConfigChanged();
        }

        /// <summary>
        /// Updates <see cref="m_chbCsdCommonSenseClockEnable"/> <see cref="CheckBox"/> to represent the settings model.
        /// </summary>
        private void UpdateCsdCommonSenseClockCheckbox()
        {
            // A real change to Checked fires m_chbCsdCommonSenseClockEnable_CheckedChanged, which
            // stores the value and refreshes the sense clock controls.
            m_chbCsdCommonSenseClockEnable.Checked = m_settings.CsdCommonSenseClockEnable;
        }

        /// <summary>
        /// Enables or disables <see cref="m_chbCsdCommonSenseClockEnable"/>.
        /// For Smart Sense.
        /// </summary>
        private void UpdateCsdCommonSenseClockEnabledState()
        {
            // With SmartSense on, a common sense clock that is already enabled leaves the checkbox
            // enabled and shows an error, so the user can clear it. Once it is off, the checkbox
            // is locked. Without SmartSense the checkbox is always enabled and carries no error.
            CyCustErr error = CyCustErr.Ok;
            bool enable = true;

            if (m_settings.IsSmartSenseEnabled)
            {
                if (m_settings.CsdCommonSenseClockEnable)
                {
                    error = new CyCustErr(Resources.CsdCommonSenseClockEnabled);
                }
                else
                {
                    enable = false;
                }
            }
            m_chbCsdCommonSenseClockEnable.Enabled = enable;
            SetErrorSmart(m_chbCsdCommonSenseClockEnable, error);
        }

        /// <summary>
        /// An event handler that handles changes for <see cref="m_chbCsdCommonSenseClockEnable"/>.
        /// </summary>
        private void m_chbCsdCommonSenseClockEnable_CheckedChanged(object sender, EventArgs e)
        {
            // The stored value is re-checked first so the checkbox locks at once under SmartSense.
            // The frequency box then switches between the per-widget text and a value, the source
            // messages are refreshed, and the change event is raised last.
            m_settings.CsdCommonSenseClockEnable = m_chbCsdCommonSenseClockEnable.Checked;
            UpdateCsdCommonSenseClockEnabledState();
            UpdateCsdSenseClockFreqComboBox();
            UpdateCsdSenseClockSourceComboBox(false);
            m_parameters.OnCsdCommonSenseClockChanged();
        }

        /// <summary>
        /// Fills the <see cref="m_cbCsdSenseClockFreq"/> combobox with the suggested values, typically coming from
        /// power budgeting.
        /// </summary>
        private void FillCsdSenseClockFreqComboBox()
        {
            // The suggestions are read from the clock query at call time. The list is refilled
            // after the modulator clock or clock configuration changes, so it tracks the current
            // clock setup.
            CyGuiExtensions.FillCollection(m_cbCsdSenseClockFreq, m_clockQuery.SuggestedSenseClockFreqs);
        }

        /// <summary>
        /// Updates <see cref="m_cbCsdSenseClockFreq"/> combobox to represent the settings model.
        /// </summary>
        private void UpdateCsdSenseClockFreqComboBox()
        {
            // Precedence applies: SmartSense wins, then per-widget clocks, then the stored value.
            // For example, with SmartSense on and the common clock enabled, the box shows
            // SetBySmartSense and is disabled.
            bool enable = true;
            if (m_settings.IsSmartSenseEnabled)
            {
                enable = false;
                m_cbCsdSenseClockFreq.Text = Resources.SetBySmartSense;
            }
            else if (!m_settings.CsdCommonSenseClockEnable)
            {
                enable = false;
                m_cbCsdSenseClockFreq.Text = Resources.SetPerWidget;
            }
            else
            {
                // A stored frequency of zero or less shows NA and disables the box, just as the
                // modulator clock box does.
                if (m_settings.CsdSenseClockFreq > 0)
                {
                    CyGuiExtensions.SetSelectedText(m_cbCsdSenseClockFreq, m_settings.CsdSenseClockFreq.ToString());
                }
                else
                {
                    m_cbCsdSenseClockFreq.Text = Resources.NA;
                    enable = false;
                }
            }


            // The label, the box and the three actual-frequency controls share one enabled state,
            // so the readouts grey out together with the input.
            m_lblCsdSenseClockFreq.Enabled = enable;
            m_cbCsdSenseClockFreq.Enabled = enable;
            m_lblActualCsdSenseClockFreq.Enabled = enable;
            m_txtActualCsdSenseClockFreq.Enabled = enable;
            m_txtPrgAveCsdSenseClockFreq.Enabled = enable;
            // The average-frequency label is shown only for the two PRS sources. For every other
            // source it is hidden, although its text is still written.
            bool senseClockSourceIsPrs = m_settings.CsdSenseClockSource == CyEClockSource.Prs8 ||
                m_settings.CsdSenseClockSource == CyEClockSource.Prs12;
            m_txtPrgAveCsdSenseClockFreq.Visible = senseClockSourceIsPrs;
            // Validation without storing refreshes the actual-frequency readouts for the state
            // just applied.
            ValidateCsdSenseClockFreqComboBox(false);

            // Enforce a redraw of the combobox.
            m_cbCsdSenseClockFreq.Refresh();
        }

        /// <summary>
        /// Validates <see cref="m_cbCsdSenseClockFreq"/> combobox and optionally sets the settings to represent the current state of it.
        /// </summary>
        private void ValidateCsdSenseClockFreqComboBox(bool setValue)
        {
            // With these defaults, a disabled box shows NA in both readouts and has no error.
            CyCustErr error = CyCustErr.Ok;
            var rawFreqSource = m_settings.CsdSenseClockSource;
            // For PRS sources the actual frequency is wrapped in CsdSenseClockMaxLblFmt, and the
            // average label carries the second figure.
            bool freqMaxSourceSelected = (rawFreqSource == CyEClockSource.Prs8 || rawFreqSource == CyEClockSource.Prs12);
            var senseClockActualFreq = Resources.NA;
            var senseClockAvgActualFreq = string.Format(Resources.CsdSenseClockAvgLblFmt, Resources.NA);
            if (m_cbCsdSenseClockFreq.Enabled)
            {
                double csdSenseClockFreq;
                // Parsing follows the same culture rules as the modulator clock. Text such as the
                // SetBySmartSense message cannot reach this point, because the box is disabled
                // whenever such text is shown.
                if (double.TryParse(m_cbCsdSenseClockFreq.Text, out csdSenseClockFreq))
                {
                    // Only a valid value is stored. Storing raises OnCsdCommonSenseClockChanged,
                    // not the clock-config event that a modulator clock change raises.
                    error = m_clockQuery.CheckValidCsdSenseClockFreq(csdSenseClockFreq);
                    if (error.IsOk)
                    {
                        if (setValue)
                        {
                            m_settings.CsdSenseClockFreq = csdSenseClockFreq;
                            m_parameters.OnCsdCommonSenseClockChanged();
                        }

                        // Both readouts come from the clock query after any store. Zero or less
                        // leaves both at NA.
                        if (m_clockQuery.ActualCsdSenseClockFreq > 0)
                        {
                            senseClockActualFreq = m_clockQuery.ActualCsdSenseClockFreq.ToString();
                            senseClockAvgActualFreq = string.Format(Resources.CsdSenseClockAvgLblFmt, m_clockQuery.ActualCsdSenseClockAvgFreq);
                        }
                    }
                }
                else
                {
                    error = new CyCustErr(Resources.InputParseErr);
                }
            }

            // The max format is applied even when the value is NA, so PRS sources always show the
            // wrapped form.
            m_txtActualCsdSenseClockFreq.Text = (freqMaxSourceSelected) ?
                 string.Format(Resources.CsdSenseClockMaxLblFmt, senseClockActualFreq) : senseClockActualFreq;
            m_txtPrgAveCsdSenseClockFreq.Text = senseClockAvgActualFreq;

            // Unlike the modulator clock box, this box has no range warning; it only reports
            // errors.
            SetErrorSmart(m_cbCsdSenseClockFreq, error);
        }

        /// <summary>
        /// This event handler catches <see cref="Control.TextChanged"/> events for the
        /// <see cref="m_cbCsdSenseClockFreq"/> combobox and redirects to the appropriate updater method.  
        /// </summary>
        private void m_cbCsdSenseClockFreq_TextChanged(object sender, EventArgs e)
        {
            // The value is stored first so the source check that follows sees the new frequency.
            ValidateCsdSenseClockFreqComboBox(true);
            UpdateCsdSenseClockSourceComboBox(false);
        }

        /// <summary>
        /// This event handler catches <see cref="Control.EnabledChanged"/> events for the
        /// <see cref="m_cbCsdSenseClockFreq"/> combobox and redirects to the appropriate updater method.  
        /// </summary>
        private void m_cbCsdSenseClockFreq_EnabledChanged(Object sender, EventArgs e)
        {
            // A change in enabled state refreshes the readouts and error without storing anything.
            ValidateCsdSenseClockFreqComboBox(false);
        }

        /// <summary>
        /// Fills <see cref="m_cbCsdInactiveSensorConnection"/> with the available options.
        /// </summary>
        private void FillCsdInactiveSensorConnectionComboBox()
        {
            // Every value of the enum is offered; FillEnum is given only the type, with no filter.
            CyGuiExtensions.FillEnum(m_cbCsdInactiveSensorConnection, typeof(CyESensorConnection));
        }

        /// <summary>
        /// Validates and updates the errors related to <see cref="m_cbCsdInactiveSensorConnection"/>.
        /// </summary>
        private void UpdateCsdInactiveSensorConnectionError()
        {
            // Validity is decided by m_parameters from the whole configuration. For that reason
            // the shield and 2x handlers also call this method, not only the selection handler.
            CyCustErr error = m_parameters.CheckValidCsdInactiveSensorConnection();
            SetErrorSmart(m_cbCsdInactiveSensorConnection, error);
        }

        /// <summary>
        /// This event handler creates <see cref="ListControl.Format"/> events for the
        /// <see cref="m_cbCsdInactiveSensorConnection"/> combobox and inserts formatted objects 
        /// to represent the control.  
        /// </summary>
        private void updateCsdInactiveSensorConnectionComboBox_Format(Object sender, ListControlConvertEventArgs e)
        {
            // The cast assumes every item is a CyESensorConnection, matching the enum fill above.
            e.Value = CyFormat.SensorConnectionFormat((CyESensorConnection)e.ListItem);
        }

        /// <summary>
        /// This event handler catches selection index changes for the <see cref="m_cbCsdInactiveSensorConnection"/> and 
        /// redirects to the appropriate updater methods.
        /// </summary>
        private void m_cbCsdInactiveSensorConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selection is stored first so the validity check that follows sees it.
            m_settings.CsdInactiveSensorConnection = (CyESensorConnection)m_cbCsdInactiveSensorConnection.SelectedItem;
            UpdateCsdInactiveSensorConnectionError();
        }

        /// <summary>
        /// Fills <see cref="m_cbCsdIdacConfig"/> with the available options.
        /// </summary>
        private void FillCsdIdacConfigComboBox()
        {
            // All CyEIdacConfig values are listed. Availability is controlled through the enabled
            // state, not by removing items.
            CyGuiExtensions.FillCollection(m_cbCsdIdacConfig, Enum.GetValues(typeof(CyEIdacConfig)));
        }

        /// <summary>
        /// Enables or disables <see cref="m_cbCsdIdacConfig"/>.
        /// </summary>
        private void UpdateCsdIdacConfigEnabledState()
        {
            // With SmartSense on, a config of IdacSinking leaves the box enabled and flagged, so
            // the user can change it. Any other value locks the box. Without SmartSense the box is
            // always enabled and unflagged.
            string warning = string.Empty;
            bool enable = true;

            if (m_settings.IsSmartSenseEnabled)
            {
                if (m_settings.CsdIdacConfig == CyEIdacConfig.IdacSinking)
                {
                    warning = Resources.CsdIdacConfigDisabled;
                }
                else
                {
                    enable = false;
                }
            }
            m_cbCsdIdacConfig.Enabled = enable;
            // A string message is passed here, and string.Empty when there is nothing to report.
            SetErrorSmart(m_cbCsdIdacConfig, warning);
        }

        /// <summary>
        /// This event handler creates <see cref="ListControl.Format"/> events for the
        /// <see cref="m_cbCsdIdacConfig"/> combobox and inserts formatted objects 
        /// to represent the control.  
        /// </summary>
        private void updateCsdIdacConfigComboBox_Format(Object sender, ListControlConvertEventArgs e)
        {
            // The cast assumes every item is a CyEIdacConfig, which FillCsdIdacConfigComboBox
            // guarantees.
            e.Value = CyFormat.CsdIdacConfigFormat((CyEIdacConfig)e.ListItem);
        }

        /// <summary>
        /// This event handler catches selection index changes for the <see cref="m_cbCsdIdacConfig"/> and 
        /// redirects to the appropriate updater methods.
        /// </summary>
        private void m_cbCsdIdacConfig_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The warning is recomputed immediately, so leaving IdacSinking under SmartSense locks
            // the box at once.
            m_settings.CsdIdacConfig = (CyEIdacConfig)m_cbCsdIdacConfig.SelectedItem;
            UpdateCsdIdacConfigEnabledState();
        }

        /// <summary>
        /// Enables or disables <see cref="m_chbCsdIdacAutoCalibrateEnable"/>.
        /// </summary>
        private void UpdateCsdIdacAutoCalibrateEnabledState()
        {
            // With SmartSense on, auto-calibration that is switched off leaves the checkbox
            // enabled with a warning. Switching it on locks the checkbox. Without SmartSense it is
            // always enabled.
            string warning = string.Empty;
            bool enable = true;

            if (m_settings.IsSmartSenseEnabled)
            {
                if (!m_settings.CsdIdacAutoCalibrateEnable)
                {
                    warning = Resources.CsdIdacAutoCalibrateDisabled;
                }
                else
                {
                    enable = false;
                }
            }
            m_chbCsdIdacAutoCalibrateEnable.Enabled = enable;
            SetErrorSmart(m_chbCsdIdacAutoCalibrateEnable, warning);
        }

        /// <summary>
        /// An event handler that handles changes for <see cref="m_chbCsdIdacAutoCalibrateEnable"/>.
        /// </summary>
        private void m_chbCsdIdacAutoCalibrateEnable_CheckedChanged(object sender, EventArgs e)
        {
            // The stored value is re-checked before listeners are notified, so the checkbox locks
            // before other tabs react.
            m_settings.CsdIdacAutoCalibrateEnable = m_chbCsdIdacAutoCalibrateEnable.Checked;
            UpdateCsdIdacAutoCalibrateEnabledState();
            m_parameters.OnIdacAutoCalibrateEnableChanged();
        }

        /// <summary>
        /// An event handler that handles changes for <see cref="m_chbCsdIdacCompEnable"/>.
        /// </summary>
        private void m_chbCsdIdacCompEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Compensation has no enabled-state rule on this tab. The change is only stored and
            // announced.
            m_settings.CsdIdacCompEnable = m_chbCsdIdacCompEnable.Checked;
            m_parameters.OnCsdIdacCompEnableChanged();
        }

        /// <summary>
        /// Enables or disables <see cref="m_chbCsd2xEnable"/>.
        /// </summary>
        private void UpdateCsd2xEnabledState()
        {
            // 2x needs at least two blocks and no CSX widgets. In either case the checkbox stays
            // enabled with an error while 2x is on, so it can be cleared, and is locked once off.
            // For example, BlockCount 1 with 2x off disables the checkbox with no message.
            string error = string.Empty;

            bool enable = true;

            if (m_toolQuery.BlockCount < 2)
            {
                if (m_settings.Csd2xEnable)
                {
                    error = Resources.Csd2xUnsupported;
                }
                else
                {
                    enable = false;
                }
            }
            else if (m_settings.HasCsxWidgets)
            {
                if (m_settings.Csd2xEnable)
                {
                    error = Resources.Csd2xCsxIncompatible;
                }
                else
                {
                    enable = false;
                }
            }

            // With two or more blocks and no CSX widgets, the checkbox ends enabled and without an
            // error.
            m_chbCsd2xEnable.Enabled = enable;
            SetErrorSmart(m_chbCsd2xEnable, error);
        }

        /// <summary>
        /// An event handler that handles changes for <see cref="m_chbCsd2xEnable"/>.
        /// </summary>
        private void m_chbCsd2xEnable_CheckedChanged(object sender, EventArgs e)
        {
            // 2x controls whether the CSD1 shield is shown at all and how the CSD0 shield is
            // labelled. The steps run in this order: re-check the checkbox, redo both shield
            // groups, re-check the inactive sensor connection, relabel, then raise the pin-count
            // and slot-layout events.
            m_settings.Csd2xEnable = m_chbCsd2xEnable.Checked;
            UpdateCsd2xEnabledState();
            UpdateCsd0ShieldEnabledState();
            UpdateCsd1ShieldEnabledState();
            UpdateCsdInactiveSensorConnectionError();
            UpdateShieldLabels();
            m_parameters.OnCsdShieldPinCountChanged();
            m_parameters.OnSlotLayoutChanged();
        }

        /// <summary>
        /// Enables or disabled <see cref="m_gbCsd0Shield"/>.
        /// </summary>
        private void UpdateCsd0ShieldEnabledState()
        {
            // A disabled CSD0 shield greys out its group and shows the replacement panel holding
            // the shield warning text.
            bool enable = m_settings.Csd0ShieldEnable;
            m_gbCsd0Shield.Enabled = enable;
            m_panelCsd0ShieldReplace.Visible = !enable;
        }

        /// <summary>
        /// Enables or disables <see cref="m_gbCsd1Shield"/>.
        /// </summary>
        private void UpdateCsd1ShieldEnabledState()
        {
            // The CSD1 shield exists only with 2x. With 2x off, the checkbox and group are hidden
            // and no panel is shown. With 2x on and the shield off, the group is disabled and the
            // panel shows. With both on, the group is enabled and the panel is hidden.
            bool csd2xEnable = m_settings.Csd2xEnable;
            bool csd1ShieldEnable = m_settings.Csd1ShieldEnable;

            m_chbCsd1ShieldEnable.Visible = csd2xEnable;
            m_gbCsd1Shield.Visible = csd2xEnable;
            m_gbCsd1Shield.Enabled = (csd2xEnable && csd1ShieldEnable);
            m_panelCsd1ShieldReplace.Visible = (csd2xEnable && !csd1ShieldEnable);
        }

        /// <summary>
        /// An event handler that handles changes for <see cref="m_chbCsd0ShieldEnable"/>.
        /// </summary>
        private void m_chbCsd0ShieldEnable_CheckedChanged(object sender, EventArgs e)
        {
            // The shield affects which inactive-sensor connections are valid and how many pins are
            // used. Both are refreshed after the store.
            m_settings.Csd0ShieldEnable = m_chbCsd0ShieldEnable.Checked;
            UpdateCsd0ShieldEnabledState();
            UpdateCsdInactiveSensorConnectionError();
            m_parameters.OnCsdShieldPinCountChanged();
        }

        /// <summary>
        /// An event handler that handles changes for <see cref="m_chbCsd1ShieldEnable"/>.
        /// </summary>
        private void m_chbCsd1ShieldEnable_CheckedChanged(object sender, EventArgs e)
        {
            // This mirrors the CSD0 handler. CSD1 visibility also depends on 2x, which
            // UpdateCsd1ShieldEnabledState reads again.
            m_settings.Csd1ShieldEnable = m_chbCsd1ShieldEnable.Checked;
            UpdateCsd1ShieldEnabledState();
            UpdateCsdInactiveSensorConnectionError();
            m_parameters.OnCsdShieldPinCountChanged();
        }

        /// <summary>
        /// Enables or disabled <see cref="m_chbCsd0ShieldTankEnable"/>.
        /// </summary>
        private void UpdateCsd0ShieldTankEnabledState()
        {
            // Outside CSD v2 the tank checkbox is always enabled. On v2 with CSX or ISX widgets,
            // an enabled tank stays editable but flagged, and a disabled one is locked. When both
            // widget kinds are present, both messages are joined with a newline, giving the CSX
            // message followed by the ISX message.
            bool enable = true;
            string warning = string.Empty;

            if (m_parameters.ToolQuery.IsCsdV2)
            {
                if(m_settings.HasCsxWidgets || m_settings.HasIsxWidgets)
                { // Where they're both present keep both warnings.
                    if (m_settings.Csd0ShieldTankEnable)
                    {
                        // The separator is set only after the CSX message. An ISX-only layout
                        // therefore gets its message without a leading newline.
                        string separator = string.Empty;
                        if (m_settings.HasCsxWidgets)
                        {
                            warning = Resources.ShieldTankCsxError;
                            separator = "\n";
                        }
                        if (m_settings.HasIsxWidgets)
                        {
                            warning = warning + separator + Resources.ShieldTankIsxError;
                        }
                    }
                    else 
                    {
                        enable = false;
                    }   
                }
            }
            
            m_chbCsd0ShieldTankEnable.Enabled = enable;
            SetErrorSmart(m_chbCsd0ShieldTankEnable, warning);
            
        }

        /// <summary>
        /// Enables or disables <see cref="m_chbCsd1ShieldTankEnable"/>.
        /// </summary>
        private void UpdateCsd1ShieldTankEnabledState()
        {
            // The CSD1 tank follows the same lock-or-flag rule, but only CSX widgets trigger it
            // here.
            bool shield1TankEnable = true;
            string warning = string.Empty;

            if (m_parameters.ToolQuery.IsCsdV2)
            {
                if (m_settings.HasCsxWidgets)
                {
                    if (m_settings.Csd1ShieldTankEnable)
                    {
                        warning = Resources.ShieldTankCsxError;
                    }
                    else
                    {
                        shield1TankEnable = false;
                    }
                }
            }

            m_chbCsd1ShieldTankEnable.Enabled = shield1TankEnable;
            SetErrorSmart(m_chbCsd1ShieldTankEnable, warning);

        }

        /// <summary>
        /// An event handler that handles changes for 
        /// <see cref="m_chbCsd0ShieldTankEnable"/>.
        /// </summary>
        private void m_chbCsd0ShieldTankEnable_CheckedChanged(object sender, EventArgs e)
        {
            // The precharge source's availability starts from the tank setting, so it is
            // re-evaluated right after the tank changes.
            m_settings.Csd0ShieldTankEnable = m_chbCsd0ShieldTankEnable.Checked;
            UpdateCsd0ShieldTankEnabledState();
            UpdateCsd0ShieldPrechargeSourceEnabledState();
            m_parameters.OnCsdShieldPinCountChanged();
        }

        /// <summary>
        /// An event handler that handles changes for 
        /// <see cref="m_chbCsd1ShieldTankEnable"/>.
        /// </summary>
        private void m_chbCsd1ShieldTankEnable_CheckedChanged(object sender, EventArgs e)
        {
            // This mirrors the CSD0 handler for the second block.
            m_settings.Csd1ShieldTankEnable = m_chbCsd1ShieldTankEnable.Checked;
            UpdateCsd1ShieldTankEnabledState();
            UpdateCsd1ShieldPrechargeSourceEnabledState();
            m_parameters.OnCsdShieldPinCountChanged();
        }

        /// <summary>
        /// Fills compoboboxes with the available options.
        /// </summary>
        private void FillCsdShieldPrechargeSourceComboBoxes()
        {
            // Both blocks offer every CyEShieldPrechargeSource value. Availability is decided in
            // the enabled-state methods.
            CyGuiExtensions.FillEnum(m_cbCsd0ShieldPrechargeSource, typeof(CyEShieldPrechargeSource));
            CyGuiExtensions.FillEnum(m_cbCsd1ShieldPrechargeSource, typeof(CyEShieldPrechargeSource));
        }

        /// <summary>
        /// Removes the CSD Shield Precharge Source controls because they are not supported in CSD 2.0.
        /// </summary>
        private void HideCsdShieldPrechangeSourceControls()
        {
            // HideControls returns how far the CSD0 group shrank. The CSD1 checkbox and group sit
            // below it and move up by the same amount. The CSD1 group's own shrink needs no
            // further shift.
            int pixelsShifted = CyGuiExtensions.HideControls(m_gbCsd0Shield, 
                m_lblCsd0ShieldPrechargeSource, m_cbCsd0ShieldPrechargeSource);
            m_gbCsd1Shield.Top -= pixelsShifted;
            m_chbCsd1ShieldEnable.Top -= pixelsShifted;
            CyGuiExtensions.HideControls(m_gbCsd1Shield, m_lblCsd1ShieldPrechargeSource, 
                m_cbCsd1ShieldPrechargeSource);
        }

        /// <summary>
        /// Enables or disables the controls for <see cref="m_cbCsd0ShieldPrechargeSource"/>.
        /// </summary>
        private void UpdateCsd0ShieldPrechargeSourceEnabledState()
        {
            // Without CSX widgets, the source is enabled exactly when the tank is enabled. With
            // CSX widgets it locks, unless CSD widgets exist, the shield and tank are both on and
            // the source is IoBuffer. In that case it stays enabled with a warning so the user can
            // change it. For example, CSX widgets with the tank off give disabled and no warning.
            string warning = string.Empty;
            bool enable = m_settings.Csd0ShieldTankEnable;
            

            if (m_settings.HasCsxWidgets)
            {
                if (m_settings.HasCsdWidgets &&
                    m_settings.Csd0ShieldEnable &&
                    m_settings.Csd0ShieldTankEnable &&
                    m_settings.Csd0ShieldPrechargeSource == CyEShieldPrechargeSource.IoBuffer)
                {
                    warning = Resources.CsdShieldPrechargeSourceCsxError;
                }
                else
                {
                    enable = false;
                }
            }


            // The label and the box share the enabled state.
            m_lblCsd0ShieldPrechargeSource.Enabled = enable;
            m_cbCsd0ShieldPrechargeSource.Enabled = enable;
            SetErrorSmart(m_cbCsd0ShieldPrechargeSource, warning);
        }

        /// <summary>
        /// Enables or disables the controls for <see cref="m_cbCsd1ShieldPrechargeSource"/>.
        /// </summary>
        private void UpdateCsd1ShieldPrechargeSourceEnabledState()
        {
            // This is the same rule as for CSD0, applied to the CSD1 shield, tank and source
            // settings.
            string warning = string.Empty;
            bool enable = m_settings.Csd1ShieldTankEnable;

            if (m_settings.HasCsxWidgets)
            {
                if (m_settings.HasCsdWidgets &&
                    m_settings.Csd1ShieldEnable &&
                    m_settings.Csd1ShieldTankEnable &&
                    m_settings.Csd1ShieldPrechargeSource == CyEShieldPrechargeSource.IoBuffer)
                {
                    warning = Resources.CsdShieldPrechargeSourceCsxError;
                }
                else
                {
                    enable = false;
                }
            }

            // The label and the box share the enabled state.
            m_lblCsd1ShieldPrechargeSource.Enabled = enable;
            m_cbCsd1ShieldPrechargeSource.Enabled = enable;
            SetErrorSmart(m_cbCsd1ShieldPrechargeSource, warning);
        }

        /// <summary>
        /// This event handler creates <see cref="ListControl.Format"/> events for the
        /// <see cref="m_cbCsd0ShieldPrechargeSource"/> or
        /// <see cref="m_cbCsd1ShieldPrechargeSource"/> comboboxes and inserts formatted objects 
        /// to represent those controls.  
        /// </summary>
        private void updateCsdShieldPrechargeSourceComboxBoxes_Format(Object sender, ListControlConvertEventArgs e)
        {
            // One handler serves both precharge boxes. The cast holds because both are filled from
            // the same enum.
            e.Value = CyFormat.ShieldPrechargeSourceFormat((CyEShieldPrechargeSource)e.ListItem);
        }

        /// <summary>
        /// This event handler catches selection index changes for the <see cref="m_cbCsd0ShieldPrechargeSource"/> and 
        /// redirects to the appropriate updater methods.
        /// </summary>
        private void m_cbCsd0ShieldPrechargeSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The store comes first, because the warning depends on whether the new value is
            // IoBuffer.
            m_settings.Csd0ShieldPrechargeSource = (CyEShieldPrechargeSource)m_cbCsd0ShieldPrechargeSource.SelectedItem;
            UpdateCsd0ShieldPrechargeSourceEnabledState();
        }

        /// <summary>
        /// This event handler catches selection index changes for the <see cref="m_cbCsd1ShieldPrechargeSource"/> and 
        /// redirects to the appropriate updater methods.
        /// </summary>
        private void m_cbCsd1ShieldPrechargeSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The store comes first, because the warning depends on whether the new value is
            // IoBuffer.
            m_settings.Csd1ShieldPrechargeSource = (CyEShieldPrechargeSource)m_cbCsd1ShieldPrechargeSource.SelectedItem;
            UpdateCsd1ShieldPrechargeSourceEnabledState();
        }

        /// <summary>
        /// Fills <see cref="m_cbCsd0ShieldSwitchRes"/> with the available options.
        /// </summary>
        private void FillCsdShieldSwitchResComboBoxes()
        {
            // Only the CSD0 box is filled, because a single switch-resistance setting covers the
            // shield.
            CyGuiExtensions.FillEnum(m_cbCsd0ShieldSwitchRes, typeof(CyEShieldSwitchRes));
        }

        /// <summary>
        /// Updates <see cref="m_cbCsd0ShieldSwitchRes"/> combobox to represent the settings model.
        /// </summary>
        private void UpdateCsd0ShieldSwitchComboBox()
        {
            // If this selection changes, the SelectedIndexChanged handler stores the same value
            // back; there is no follow-up validation.
            m_cbCsd0ShieldSwitchRes.SelectedItem = m_settings.CsdShieldSwitchRes;
        }

        /// <summary>
        /// Removes the CSD Shield Switch Resistance controls when they are not supported.
        /// </summary>
        private void HideCsdShieldSwitchResControl()
        {
            // The CSD1 checkbox and group are moved up by the removed height, just as when the
            // precharge rows are hidden.
            int pixelsShifted = CyGuiExtensions.HideControls(m_gbCsd0Shield,
                m_lblCsd0ShieldSwitchRes, m_cbCsd0ShieldSwitchRes);
            m_gbCsd1Shield.Top -= pixelsShifted;
            m_chbCsd1ShieldEnable.Top -= pixelsShifted;
        }

        /// <summary>
        /// This event handler creates <see cref="ListControl.Format"/> events for the
        /// <see cref="m_cbCsd0ShieldSwitchRes"/> comboboxes and inserts formatted objects 
        /// to represent those controls.  
        /// </summary>
        private void updateCsd0ShieldSwitchComboBox_Format(Object sender, ListControlConvertEventArgs e)
        {
            // The cast assumes every item is a CyEShieldSwitchRes, matching FillEnum.
            e.Value = CyFormat.ShieldSwitchResFormat((CyEShieldSwitchRes)e.ListItem);
        }

        /// <summary>
        /// This event handler catches selection index changes for the <see cref="m_cbCsd0ShieldSwitchRes"/> and 
        /// redirects to the appropriate updater methods.
        /// </summary>
        private void m_cbCsd0ShieldSwitchRes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // There is no enabled-state or error logic for this setting; it is only stored.
            m_settings.CsdShieldSwitchRes = (CyEShieldSwitchRes)m_cbCsd0ShieldSwitchRes.SelectedItem;
        }

        /// <summary>
        /// A general method to update the ranges and error for <see cref="m_numCsd0TotalShieldCount"/> and <see cref="m_numCsd1TotalShieldCount"/>.
        /// </summary>
        private void UpdateCsdTotalShieldCountNumUpDown(CyECsdBlock block, NumericUpDown numUpDown, bool setValue = true)
        {
            // The stored count is checked against the range from m_parameters. The numeric bounds
            // are then widened to include the stored count, because NumericUpDown rejects a Value
            // outside Minimum..Maximum. For example, a range of 1..4 with a stored 6 gives bounds
            // 1..6, shows 6 and reports the range error.
            string invalidRangeErr = string.Empty;
            int totalShieldCount = m_settings.GetCsdTotalShieldCount(block);
            CyRange range = m_parameters.GetShieldCountRange(block);
            if (!range.CheckRange(totalShieldCount))
            {
                invalidRangeErr = range.GetErrorMessage(Resources.TotalShieldCount);
            }
            numUpDown.Minimum = Math.Min(range.Min, totalShieldCount);
            numUpDown.Maximum = Math.Max(range.Max, totalShieldCount);
            if (setValue)
            {
                // ValueChanged is detached during the assignment so that showing the model value
                // does not store it back or raise OnCsdShieldPinCountChanged.
                numUpDown.ValueChanged -= m_numCsdTotalShieldCount_ValueChanged;
                numUpDown.Value = totalShieldCount;
                numUpDown.ValueChanged += m_numCsdTotalShieldCount_ValueChanged;
            }
            // An empty string is passed when the count is in range.
            SetErrorSmart(numUpDown, invalidRangeErr);
        }

        /// <summary>
        /// Updates <see cref="m_numCsd0TotalShieldCount"/> to represent the settings model.
        /// </summary>
        private void UpdateCsd0ShieldCountNumUpDown(bool setValue = true)
        {
            // Passing setValue false refreshes only the bounds and error, which is what the
            // ValueChanged handler needs.
            UpdateCsdTotalShieldCountNumUpDown(CyECsdBlock.CSD0, m_numCsd0TotalShieldCount, setValue);
        }

        /// <summary>
        /// Updates <see cref="m_numCsd1TotalShieldCount"/> to represent the settings model.
        /// </summary>
        private void UpdateCsd1ShieldCountNumUpDown(bool setValue = true)
        {
            // Passing setValue false refreshes only the bounds and error, which is what the
            // ValueChanged handler needs.
            UpdateCsdTotalShieldCountNumUpDown(CyECsdBlock.CSD1, m_numCsd1TotalShieldCount, setValue);
        }

        /// <summary>
        /// General event handler that updates the csd shield control's total shield count.
        /// </summary>
        private void m_numCsdTotalShieldCount_ValueChanged(object sender, EventArgs e)
        {
            // One handler serves both boxes, and the sender picks the block. The new count is
            // stored, then the bounds and error are recomputed without reassigning Value, which
            // avoids recursion. The pin-count event fires for either block.
            if (sender == m_numCsd0TotalShieldCount)
            {
                m_settings.Csd0TotalShieldCount = (int)m_numCsd0TotalShieldCount.Value;
                UpdateCsd0ShieldCountNumUpDown(false);
            }
            else if (sender == m_numCsd1TotalShieldCount)
            {
                m_settings.Csd1TotalShieldCount = (int)m_numCsd1TotalShieldCount.Value;
                UpdateCsd1ShieldCountNumUpDown(false);
            }
            m_parameters.OnCsdShieldPinCountChanged();
        }

        /// <summary>
        /// Updates all labels to match the current setup.
        /// </summary>
        private void UpdateShieldLabels()
        {
            // The CSD1 shield name is fixed. The CSD0 name changes with 2x, so a single-block
            // setup shows the plain name.
            string shield0;
            const string shield1 = "Csh1";

            if (m_settings.Csd2xEnable)
            {
                // With 2x on, the CSD0 checkbox names its block, matching the CSD1 checkbox text
                // set below.
                m_chbCsd0ShieldEnable.Text = string.Format("{0} - {1}", 
                    Resources.ShieldElectrodeEnable, Resources.ShieldElectrodeCsdBlock0);
                shield0 = "Csh0";
            }
            else
            {
                m_chbCsd0ShieldEnable.Text = Resources.ShieldElectrodeEnable;
                shield0 = "Csh";
            }

            // Both the tank and precharge labels embed the shield name through format strings.
            m_chbCsd0ShieldTankEnable.Text = string.Format(Resources.ShieldTankEnableFmt, shield0);
            m_lblCsd0ShieldPrechargeSource.Text = string.Format(Resources.ShieldTankPrechargeSourceFmt, shield0);
            // The CSD1 text is set even while its checkbox is hidden, so it is already correct
            // when 2x turns on.
            m_chbCsd1ShieldEnable.Text = string.Format("{0} - {1}", 
                Resources.ShieldElectrodeEnable, Resources.ShieldElectrodeCsdBlock1);
            m_chbCsd1ShieldTankEnable.Text = string.Format(Resources.ShieldTankEnableFmt, shield1);
            m_lblCsd1ShieldPrechargeSource.Text = string.Format(Resources.ShieldTankPrechargeSourceFmt, shield1);
        }

        /// <summary>
        /// This event handler catches changes in the tuning mode and updates values accordingly.
        /// </summary>
        private void m_parameters_CsdTuningModeChanged(object sender, EventArgs e)
        {
            // A tuning-mode change can turn SmartSense on or off. Every SmartSense-dependent
            // control is refreshed, and the modulator clock list is refilled from the updated
            // suggestions.
            FillCsdModClockFreqComboBox();
            UpdateCsdCommonSenseClockEnabledState();
            UpdateCsdSenseClockSourceComboBox();
            UpdateCsdSenseClockFreqComboBox();
            UpdateCsdIdacConfigEnabledState();
            UpdateCsdIdacAutoCalibrateEnabledState();
        }

        /// <summary>
        /// This event handler catches clock value updates and refreshes the clock values shown in the UI.
        /// </summary>
        private void m_parameters_ClockUpdated(object sender, EventArgs e)
        {
            // The lists are refilled before the boxes are updated, so a restored selection can
            // match the new items.
            FillCsdModClockFreqComboBox();
            UpdateCsdModClockFreqComboBox();
            FillCsdSenseClockFreqComboBox();
            UpdateCsdSenseClockFreqComboBox();
        }

        /// <summary>
        /// This event handler catches changes in the pin count and updates values accordingly.
        /// </summary>
        private void m_parameters_AvailablePinCountChanged(object sender, EventArgs e)
        {
            // Shield count is based off available pins, so update those when pin count updates.
            UpdateCsdTotalShieldCountNumUpDown(CyECsdBlock.CSD0, m_numCsd0TotalShieldCount, false);
            // Only the bounds and error change. The shown value is kept, because the pin count
            // changes the allowed range but not the stored count.
            UpdateCsdTotalShieldCountNumUpDown(CyECsdBlock.CSD1, m_numCsd1TotalShieldCount, false);
            
        }

        /// <summary>
        /// This event handler catches changes in the clock configuration and updates values accordingly.
        /// </summary>
        private void m_parameters_ClockConfigChanged(object sender, EventArgs e)
        {
            // The suggestions are refilled before the value and readouts are updated.
            FillCsdSenseClockFreqComboBox();
            UpdateCsdSenseClockFreqComboBox();
        }

        /// <summary>
        /// This event handler catches changes in the layout configuration and updates values accordingly.
        /// </summary>
        private void m_parameters_WidgetLayoutChanged(object sender, EventArgs e)
        {
            // The layout decides which widget kinds exist (CSD, CSX, ISX). Those drive the 2x,
            // tank and precharge rules, so all five are recomputed.
            UpdateCsd2xEnabledState();
            UpdateCsd0ShieldTankEnabledState();
            UpdateCsd1ShieldTankEnabledState();
            UpdateCsd0ShieldPrechargeSourceEnabledState();
            UpdateCsd1ShieldPrechargeSourceEnabledState();
        }

        /// <summary>
        /// This event handler catches changes in widget clock parameters and updates values accordingly.
        /// </summary>
        private void m_parameters_WidgetClockParamChanged(object sender, EventArgs e)
        {
            // Only the source messages are refreshed; the selection is kept as it is.
            UpdateCsdSenseClockSourceComboBox(false);
        }

        /// <summary>
        /// This event handler re-evaluates the enabled state and validation of all controls on the tab
        /// when the enabled state of the tab changes.
        /// </summary>
        private void CyCsdTab_EnabledChanged(object sender, EventArgs e)
        {
            // When the tab's enabled state changes, the whole enabled-state and validation pass
            // re-runs. That pass sets each control's own Enabled state from the model again.
            UpdateEnableStateValidateAll();
        }
        
        #region Dispose and InitializeComponent
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The handlers are removed only on an explicit dispose. Each subscription to
            // m_parameters holds a delegate referring to this tab, so removing them stops further
            // callbacks into disposed controls.
            if (disposing)
            {
                m_cbCsdSenseClockSource.Format -= updateCsdSenseClockSourceComboBox_Format;
                m_cbCsdInactiveSensorConnection.Format -= updateCsdInactiveSensorConnectionComboBox_Format;
                m_cbCsd0ShieldPrechargeSource.Format -= updateCsdShieldPrechargeSourceComboxBoxes_Format;
                m_cbCsd1ShieldPrechargeSource.Format -= updateCsdShieldPrechargeSourceComboxBoxes_Format;
                m_cbCsd0ShieldSwitchRes.Format -= updateCsd0ShieldSwitchComboBox_Format;
                m_cbCsdModClockFreq.KeyPress -= FilterFloatingNumbers;
                m_cbCsdSenseClockFreq.KeyPress -= FilterFloatingNumbers;
                m_parameters.CsdTuningModeChanged -= m_parameters_CsdTuningModeChanged;
                m_parameters.ClockUpdated -= m_parameters_ClockUpdated;
                m_parameters.AvailablePinCountChanged -= m_parameters_AvailablePinCountChanged;
                m_parameters.ClockConfigChanged -= m_parameters_ClockConfigChanged;
                m_parameters.WidgetLayoutChanged -= m_parameters_WidgetLayoutChanged;
                m_parameters.WidgetClockParamChanged -= m_parameters_WidgetClockParamChanged;

                // The null check covers a container that was never created.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base class finishes disposal in both the disposing and finalizer paths.
            base.Dispose(disposing);
        }

        /// <summary>
        /// The attribute suppresses a code-analysis rule on the designer method that follows.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(CyCsdTab));
            this.m_chbCsd1ShieldEnable = new System.Windows.Forms.CheckBox();
            this.m_chbCsd0ShieldEnable = new System.Windows.Forms.CheckBox();
            this.m_gbCsd0Shield = new System.Windows.Forms.GroupBox();
            this.m_cbCsd0ShieldSwitchRes = new System.Windows.Forms.ComboBox();
            this.m_lblCsd0ShieldSwitchRes = new System.Windows.Forms.Label();
            this.m_numCsd0TotalShieldCount = new System.Windows.Forms.NumericUpDown();
            this.m_chbCsd0ShieldTankEnable = new System.Windows.Forms.CheckBox();
            this.m_lblCsd0TotalShieldCount = new System.Windows.Forms.Label();
            this.m_cbCsd0ShieldPrechargeSource = new System.Windows.Forms.ComboBox();
            this.m_lblCsd0ShieldPrechargeSource = new System.Windows.Forms.Label();
            this.m_chbCsd2xEnable = new System.Windows.Forms.CheckBox();
            this.m_chbCsdIdacCompEnable = new System.Windows.Forms.CheckBox();
            this.m_chbCsdIdacAutoCalibrateEnable = new System.Windows.Forms.CheckBox();
            this.m_gbScanSettings = new System.Windows.Forms.GroupBox();
            this.m_cbCsdModClockFreq = new System.Windows.Forms.ComboBox();
            this.m_cbCsdSenseClockFreq = new System.Windows.Forms.ComboBox();
            this.m_lblSplitter = new System.Windows.Forms.Label();
            this.m_txtPrgAveCsdSenseClockFreq = new System.Windows.Forms.Label();
            this.m_txtActualCsdSenseClockFreq = new System.Windows.Forms.Label();
            this.m_lblActualCsdSenseClockFreq = new System.Windows.Forms.Label();
            this.m_txtActualCsdModClockFreq = new System.Windows.Forms.Label();
            this.m_lblActualCsdModClockFreq = new System.Windows.Forms.Label();
            this.m_cbCsdInactiveSensorConnection = new System.Windows.Forms.ComboBox();
            this.m_lblCsdModClockFreq = new System.Windows.Forms.Label();
            this.m_lblCsdInactiveSensorConnection = new System.Windows.Forms.Label();
            this.m_lblCsdSenseClockSource = new System.Windows.Forms.Label();
            this.m_cbCsdSenseClockSource = new System.Windows.Forms.ComboBox();
            this.m_chbCsdCommonSenseClockEnable = new System.Windows.Forms.CheckBox();
            this.m_lblCsdSenseClockFreq = new System.Windows.Forms.Label();
            this.m_gbCsd1Shield = new System.Windows.Forms.GroupBox();
            this.m_chbCsd1ShieldTankEnable = new System.Windows.Forms.CheckBox();
            this.m_numCsd1TotalShieldCount = new System.Windows.Forms.NumericUpDown();
            this.m_lblCsd1TotalShieldCount = new System.Windows.Forms.Label();
            this.m_lblCsd1ShieldPrechargeSource = new System.Windows.Forms.Label();
            this.m_cbCsd1ShieldPrechargeSource = new System.Windows.Forms.ComboBox();
            this.m_panelMisc = new System.Windows.Forms.Panel();
            this.m_cbCsdIdacConfig = new System.Windows.Forms.ComboBox();
            this.m_lblCsdIdacConfig = new System.Windows.Forms.Label();
            this.m_gbCsd0Shield.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numCsd0TotalShieldCount)).BeginInit();
            this.m_gbScanSettings.SuspendLayout();
            this.m_gbCsd1Shield.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numCsd1TotalShieldCount)).BeginInit();
            this.m_panelMisc.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_chbCsd1ShieldEnable
            // 
            resources.ApplyResources(this.m_chbCsd1ShieldEnable, "m_chbCsd1ShieldEnable");
            this.m_chbCsd1ShieldEnable.Name = "m_chbCsd1ShieldEnable";
            this.m_chbCsd1ShieldEnable.Tag = "Csd1ShieldEnable";
            this.m_chbCsd1ShieldEnable.UseVisualStyleBackColor = true;
            this.m_chbCsd1ShieldEnable.CheckedChanged += new System.EventHandler(this.m_chbCsd1ShieldEnable_CheckedChanged);
            // 
            // m_chbCsd0ShieldEnable
            // 
            resources.ApplyResources(this.m_chbCsd0ShieldEnable, "m_chbCsd0ShieldEnable");
            this.m_chbCsd0ShieldEnable.Name = "m_chbCsd0ShieldEnable";
            this.m_chbCsd0ShieldEnable.Tag = "Csd0ShieldEnable";
            this.m_chbCsd0ShieldEnable.UseVisualStyleBackColor = true;
            this.m_chbCsd0ShieldEnable.CheckedChanged += new System.EventHandler(this.m_chbCsd0ShieldEnable_CheckedChanged);
            // 
            // m_gbCsd0Shield
            // 
            this.m_gbCsd0Shield.Controls.Add(this.m_cbCsd0ShieldSwitchRes);
            this.m_gbCsd0Shield.Controls.Add(this.m_lblCsd0ShieldSwitchRes);
            this.m_gbCsd0Shield.Controls.Add(this.m_numCsd0TotalShieldCount);
            this.m_gbCsd0Shield.Controls.Add(this.m_chbCsd0ShieldTankEnable);
            this.m_gbCsd0Shield.Controls.Add(this.m_lblCsd0TotalShieldCount);
            this.m_gbCsd0Shield.Controls.Add(this.m_cbCsd0ShieldPrechargeSource);
            this.m_gbCsd0Shield.Controls.Add(this.m_lblCsd0ShieldPrechargeSource);
            resources.ApplyResources(this.m_gbCsd0Shield, "m_gbCsd0Shield");
            this.m_gbCsd0Shield.Name = "m_gbCsd0Shield";
            this.m_gbCsd0Shield.TabStop = false;
            // 
            // m_cbCsd0ShieldSwitchRes
            // 
            this.m_cbCsd0ShieldSwitchRes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsd0ShieldSwitchRes.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsd0ShieldSwitchRes, "m_cbCsd0ShieldSwitchRes");
            this.m_cbCsd0ShieldSwitchRes.Name = "m_cbCsd0ShieldSwitchRes";
            this.m_cbCsd0ShieldSwitchRes.Tag = "CsdShieldSwitchRes";
            this.m_cbCsd0ShieldSwitchRes.SelectedIndexChanged += new System.EventHandler(this.m_cbCsd0ShieldSwitchRes_SelectedIndexChanged);
            // 
            // m_lblCsd0ShieldSwitchRes
            // 
            resources.ApplyResources(this.m_lblCsd0ShieldSwitchRes, "m_lblCsd0ShieldSwitchRes");
            this.m_lblCsd0ShieldSwitchRes.Name = "m_lblCsd0ShieldSwitchRes";
            this.m_lblCsd0ShieldSwitchRes.Tag = "CsdShieldSwitchRes";
            // 
            // m_numCsd0TotalShieldCount
            // 
            resources.ApplyResources(this.m_numCsd0TotalShieldCount, "m_numCsd0TotalShieldCount");
            this.m_numCsd0TotalShieldCount.Name = "m_numCsd0TotalShieldCount";
            this.m_numCsd0TotalShieldCount.Tag = "Csd0TotalShieldCount";
            this.m_numCsd0TotalShieldCount.ValueChanged += new System.EventHandler(this.m_numCsdTotalShieldCount_ValueChanged);
            // 
            // m_chbCsd0ShieldTankEnable
            // 
            resources.ApplyResources(this.m_chbCsd0ShieldTankEnable, "m_chbCsd0ShieldTankEnable");
            this.m_chbCsd0ShieldTankEnable.Name = "m_chbCsd0ShieldTankEnable";
            this.m_chbCsd0ShieldTankEnable.Tag = "Csd0ShieldTankEnable";
            this.m_chbCsd0ShieldTankEnable.UseVisualStyleBackColor = true;
            this.m_chbCsd0ShieldTankEnable.CheckedChanged += new System.EventHandler(this.m_chbCsd0ShieldTankEnable_CheckedChanged);
            // 
            // m_lblCsd0TotalShieldCount
            // 
            resources.ApplyResources(this.m_lblCsd0TotalShieldCount, "m_lblCsd0TotalShieldCount");
            this.m_lblCsd0TotalShieldCount.Name = "m_lblCsd0TotalShieldCount";
            this.m_lblCsd0TotalShieldCount.Tag = "Csd0TotalShieldCount";
            // 
            // m_cbCsd0ShieldPrechargeSource
            // 
            this.m_cbCsd0ShieldPrechargeSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsd0ShieldPrechargeSource.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsd0ShieldPrechargeSource, "m_cbCsd0ShieldPrechargeSource");
            this.m_cbCsd0ShieldPrechargeSource.Name = "m_cbCsd0ShieldPrechargeSource";
            this.m_cbCsd0ShieldPrechargeSource.Tag = "Csd0ShieldPrechargeSource";
            this.m_cbCsd0ShieldPrechargeSource.SelectedIndexChanged += new System.EventHandler(this.m_cbCsd0ShieldPrechargeSource_SelectedIndexChanged);
            // 
            // m_lblCsd0ShieldPrechargeSource
            // 
            resources.ApplyResources(this.m_lblCsd0ShieldPrechargeSource, "m_lblCsd0ShieldPrechargeSource");
            this.m_lblCsd0ShieldPrechargeSource.Name = "m_lblCsd0ShieldPrechargeSource";
            this.m_lblCsd0ShieldPrechargeSource.Tag = "Csd0ShieldPrechargeSource";
            // 
            // m_chbCsd2xEnable
            // 
            resources.ApplyResources(this.m_chbCsd2xEnable, "m_chbCsd2xEnable");
            this.m_chbCsd2xEnable.Name = "m_chbCsd2xEnable";
            this.m_chbCsd2xEnable.Tag = "Csd2xEnable";
            this.m_chbCsd2xEnable.UseVisualStyleBackColor = true;
            this.m_chbCsd2xEnable.CheckedChanged += new System.EventHandler(this.m_chbCsd2xEnable_CheckedChanged);
            // 
            // m_chbCsdIdacCompEnable
            // 
            resources.ApplyResources(this.m_chbCsdIdacCompEnable, "m_chbCsdIdacCompEnable");
            this.m_chbCsdIdacCompEnable.Name = "m_chbCsdIdacCompEnable";
            this.m_chbCsdIdacCompEnable.Tag = "CsdIdacCompEnable";
            this.m_chbCsdIdacCompEnable.UseVisualStyleBackColor = true;
            this.m_chbCsdIdacCompEnable.CheckedChanged += new System.EventHandler(this.m_chbCsdIdacCompEnable_CheckedChanged);
            // 
            // m_chbCsdIdacAutoCalibrateEnable
            // 
            resources.ApplyResources(this.m_chbCsdIdacAutoCalibrateEnable, "m_chbCsdIdacAutoCalibrateEnable");
            this.m_chbCsdIdacAutoCalibrateEnable.Name = "m_chbCsdIdacAutoCalibrateEnable";
            this.m_chbCsdIdacAutoCalibrateEnable.Tag = "CsdIdacAutoCalibrateEnable";
            this.m_chbCsdIdacAutoCalibrateEnable.UseVisualStyleBackColor = true;
            this.m_chbCsdIdacAutoCalibrateEnable.CheckedChanged += new System.EventHandler(this.m_chbCsdIdacAutoCalibrateEnable_CheckedChanged);
            // 
            // m_gbScanSettings
            // 
            this.m_gbScanSettings.Controls.Add(this.m_cbCsdModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_cbCsdSenseClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblSplitter);
            this.m_gbScanSettings.Controls.Add(this.m_txtPrgAveCsdSenseClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_txtActualCsdSenseClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblActualCsdSenseClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_txtActualCsdModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblActualCsdModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_cbCsdInactiveSensorConnection);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsdModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsdInactiveSensorConnection);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsdSenseClockSource);
            this.m_gbScanSettings.Controls.Add(this.m_cbCsdSenseClockSource);
            this.m_gbScanSettings.Controls.Add(this.m_chbCsdCommonSenseClockEnable);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsdSenseClockFreq);
            resources.ApplyResources(this.m_gbScanSettings, "m_gbScanSettings");
            this.m_gbScanSettings.Name = "m_gbScanSettings";
            this.m_gbScanSettings.TabStop = false;
            // 
            // m_cbCsdModClockFreq
            // 
            this.m_cbCsdModClockFreq.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsdModClockFreq, "m_cbCsdModClockFreq");
            this.m_cbCsdModClockFreq.Name = "m_cbCsdModClockFreq";
            this.m_cbCsdModClockFreq.Tag = "CsdModClockFreq";
            this.m_cbCsdModClockFreq.EnabledChanged += new System.EventHandler(this.m_cbCsdModClockFreq_EnabledChanged);
            this.m_cbCsdModClockFreq.TextChanged += new System.EventHandler(this.m_cbCsdModClockFreq_TextChanged);
            // 
            // m_cbCsdSenseClockFreq
            // 
            this.m_cbCsdSenseClockFreq.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsdSenseClockFreq, "m_cbCsdSenseClockFreq");
            this.m_cbCsdSenseClockFreq.Name = "m_cbCsdSenseClockFreq";
            this.m_cbCsdSenseClockFreq.Tag = "CsdSenseClockFreq";
            this.m_cbCsdSenseClockFreq.EnabledChanged += new System.EventHandler(this.m_cbCsdSenseClockFreq_EnabledChanged);
            this.m_cbCsdSenseClockFreq.TextChanged += new System.EventHandler(this.m_cbCsdSenseClockFreq_TextChanged);
            // 
            // m_lblSplitter
            // 
            resources.ApplyResources(this.m_lblSplitter, "m_lblSplitter");
            this.m_lblSplitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_lblSplitter.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_lblSplitter.Name = "m_lblSplitter";
            // 
            // m_txtPrgAveCsdSenseClockFreq
            // 
            resources.ApplyResources(this.m_txtPrgAveCsdSenseClockFreq, "m_txtPrgAveCsdSenseClockFreq");
            this.m_txtPrgAveCsdSenseClockFreq.Name = "m_txtPrgAveCsdSenseClockFreq";
            this.m_txtPrgAveCsdSenseClockFreq.Tag = "CsdSenseClockActualFreq";
            // 
            // m_txtActualCsdSenseClockFreq
            // 
            resources.ApplyResources(this.m_txtActualCsdSenseClockFreq, "m_txtActualCsdSenseClockFreq");
            this.m_txtActualCsdSenseClockFreq.Name = "m_txtActualCsdSenseClockFreq";
            this.m_txtActualCsdSenseClockFreq.Tag = "CsdSenseClockActualFreq";
            // 
            // m_lblActualCsdSenseClockFreq
            // 
            resources.ApplyResources(this.m_lblActualCsdSenseClockFreq, "m_lblActualCsdSenseClockFreq");
            this.m_lblActualCsdSenseClockFreq.Name = "m_lblActualCsdSenseClockFreq";
            this.m_lblActualCsdSenseClockFreq.Tag = "CsdSenseClockActualFreq";
            // 
            // m_txtActualCsdModClockFreq
            // 
            resources.ApplyResources(this.m_txtActualCsdModClockFreq, "m_txtActualCsdModClockFreq");
            this.m_txtActualCsdModClockFreq.Name = "m_txtActualCsdModClockFreq";
            this.m_txtActualCsdModClockFreq.Tag = "CsdModClockActualFreq";
            // 
            // m_lblActualCsdModClockFreq
            // 
            resources.ApplyResources(this.m_lblActualCsdModClockFreq, "m_lblActualCsdModClockFreq");
            this.m_lblActualCsdModClockFreq.Name = "m_lblActualCsdModClockFreq";
            this.m_lblActualCsdModClockFreq.Tag = "CsdModClockActualFreq";
            // 
            // m_cbCsdInactiveSensorConnection
            // 
            this.m_cbCsdInactiveSensorConnection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsdInactiveSensorConnection.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsdInactiveSensorConnection, "m_cbCsdInactiveSensorConnection");
            this.m_cbCsdInactiveSensorConnection.Name = "m_cbCsdInactiveSensorConnection";
            this.m_cbCsdInactiveSensorConnection.Tag = "CsdInactiveSensorConnection";
            this.m_cbCsdInactiveSensorConnection.SelectedIndexChanged += new System.EventHandler(this.m_cbCsdInactiveSensorConnection_SelectedIndexChanged);
            // 
            // m_lblCsdModClockFreq
            // 
            resources.ApplyResources(this.m_lblCsdModClockFreq, "m_lblCsdModClockFreq");
            this.m_lblCsdModClockFreq.Name = "m_lblCsdModClockFreq";
            this.m_lblCsdModClockFreq.Tag = "CsdModClockFreq";
            // 
            // m_lblCsdInactiveSensorConnection
            // 
            resources.ApplyResources(this.m_lblCsdInactiveSensorConnection, "m_lblCsdInactiveSensorConnection");
            this.m_lblCsdInactiveSensorConnection.Name = "m_lblCsdInactiveSensorConnection";
            this.m_lblCsdInactiveSensorConnection.Tag = "CsdInactiveSensorConnection";
            // 
            // m_lblCsdSenseClockSource
            // 
            resources.ApplyResources(this.m_lblCsdSenseClockSource, "m_lblCsdSenseClockSource");
            this.m_lblCsdSenseClockSource.Name = "m_lblCsdSenseClockSource";
            this.m_lblCsdSenseClockSource.Tag = "CsdSenseClockSource";
            // 
            // m_cbCsdSenseClockSource
            // 
            this.m_cbCsdSenseClockSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsdSenseClockSource.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsdSenseClockSource, "m_cbCsdSenseClockSource");
            this.m_cbCsdSenseClockSource.Name = "m_cbCsdSenseClockSource";
            this.m_cbCsdSenseClockSource.Tag = "CsdSenseClockSource";
            this.m_cbCsdSenseClockSource.SelectedIndexChanged += new System.EventHandler(this.m_cbCsdSenseClockSource_SelectedIndexChanged);
            // 
            // m_chbCsdCommonSenseClockEnable
            // 
            resources.ApplyResources(this.m_chbCsdCommonSenseClockEnable, "m_chbCsdCommonSenseClockEnable");
            this.m_chbCsdCommonSenseClockEnable.Name = "m_chbCsdCommonSenseClockEnable";
            this.m_chbCsdCommonSenseClockEnable.Tag = "CsdCommonSenseClockEnable";
            this.m_chbCsdCommonSenseClockEnable.UseVisualStyleBackColor = true;
            this.m_chbCsdCommonSenseClockEnable.CheckedChanged += new System.EventHandler(this.m_chbCsdCommonSenseClockEnable_CheckedChanged);
            // 
            // m_lblCsdSenseClockFreq
            // 
            resources.ApplyResources(this.m_lblCsdSenseClockFreq, "m_lblCsdSenseClockFreq");
            this.m_lblCsdSenseClockFreq.Name = "m_lblCsdSenseClockFreq";
            this.m_lblCsdSenseClockFreq.Tag = "CsdSenseClockFreq";
            // 
            // m_gbCsd1Shield
            // 
            resources.ApplyResources(this.m_gbCsd1Shield, "m_gbCsd1Shield");
            this.m_gbCsd1Shield.Controls.Add(this.m_chbCsd1ShieldTankEnable);
            this.m_gbCsd1Shield.Controls.Add(this.m_numCsd1TotalShieldCount);
            this.m_gbCsd1Shield.Controls.Add(this.m_lblCsd1TotalShieldCount);
            this.m_gbCsd1Shield.Controls.Add(this.m_lblCsd1ShieldPrechargeSource);
            this.m_gbCsd1Shield.Controls.Add(this.m_cbCsd1ShieldPrechargeSource);
            this.m_gbCsd1Shield.Name = "m_gbCsd1Shield";
            this.m_gbCsd1Shield.TabStop = false;
            // 
            // m_chbCsd1ShieldTankEnable
            // 
            resources.ApplyResources(this.m_chbCsd1ShieldTankEnable, "m_chbCsd1ShieldTankEnable");
            this.m_chbCsd1ShieldTankEnable.Name = "m_chbCsd1ShieldTankEnable";
            this.m_chbCsd1ShieldTankEnable.Tag = "Csd1ShieldTankEnable";
            this.m_chbCsd1ShieldTankEnable.UseVisualStyleBackColor = true;
            this.m_chbCsd1ShieldTankEnable.CheckedChanged += new System.EventHandler(this.m_chbCsd1ShieldTankEnable_CheckedChanged);
            // 
            // m_numCsd1TotalShieldCount
            // 
            resources.ApplyResources(this.m_numCsd1TotalShieldCount, "m_numCsd1TotalShieldCount");
            this.m_numCsd1TotalShieldCount.Name = "m_numCsd1TotalShieldCount";
            this.m_numCsd1TotalShieldCount.Tag = "Csd1TotalShieldCount";
            this.m_numCsd1TotalShieldCount.ValueChanged += new System.EventHandler(this.m_numCsdTotalShieldCount_ValueChanged);
            // 
            // m_lblCsd1TotalShieldCount
            // 
            resources.ApplyResources(this.m_lblCsd1TotalShieldCount, "m_lblCsd1TotalShieldCount");
            this.m_lblCsd1TotalShieldCount.Name = "m_lblCsd1TotalShieldCount";
            this.m_lblCsd1TotalShieldCount.Tag = "Csd1TotalShieldCount";
            // 
            // m_lblCsd1ShieldPrechargeSource
            // 
            resources.ApplyResources(this.m_lblCsd1ShieldPrechargeSource, "m_lblCsd1ShieldPrechargeSource");
            this.m_lblCsd1ShieldPrechargeSource.Name = "m_lblCsd1ShieldPrechargeSource";
            this.m_lblCsd1ShieldPrechargeSource.Tag = "Csd1ShieldPrechargeSource";
            // 
            // m_cbCsd1ShieldPrechargeSource
            // 
            this.m_cbCsd1ShieldPrechargeSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsd1ShieldPrechargeSource.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsd1ShieldPrechargeSource, "m_cbCsd1ShieldPrechargeSource");
            this.m_cbCsd1ShieldPrechargeSource.Name = "m_cbCsd1ShieldPrechargeSource";
            this.m_cbCsd1ShieldPrechargeSource.Tag = "Csd1ShieldPrechargeSource";
            this.m_cbCsd1ShieldPrechargeSource.SelectedIndexChanged += new System.EventHandler(this.m_cbCsd1ShieldPrechargeSource_SelectedIndexChanged);
            // 
            // m_panelMisc
            // 
            this.m_panelMisc.Controls.Add(this.m_cbCsdIdacConfig);
            this.m_panelMisc.Controls.Add(this.m_lblCsdIdacConfig);
            this.m_panelMisc.Controls.Add(this.m_chbCsdIdacAutoCalibrateEnable);
            this.m_panelMisc.Controls.Add(this.m_chbCsdIdacCompEnable);
            this.m_panelMisc.Controls.Add(this.m_chbCsd2xEnable);
            resources.ApplyResources(this.m_panelMisc, "m_panelMisc");
            this.m_panelMisc.Name = "m_panelMisc";
            // 
            // m_cbCsdIdacConfig
            // 
            this.m_cbCsdIdacConfig.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsdIdacConfig.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsdIdacConfig, "m_cbCsdIdacConfig");
            this.m_cbCsdIdacConfig.Name = "m_cbCsdIdacConfig";
            this.m_cbCsdIdacConfig.Tag = "CsdIdacConfig";
            this.m_cbCsdIdacConfig.SelectedIndexChanged += new System.EventHandler(this.m_cbCsdIdacConfig_SelectedIndexChanged);
            // 
            // m_lblCsdIdacConfig
            // 
            resources.ApplyResources(this.m_lblCsdIdacConfig, "m_lblCsdIdacConfig");
            this.m_lblCsdIdacConfig.Name = "m_lblCsdIdacConfig";
            this.m_lblCsdIdacConfig.Tag = "CsdIdacConfig";
            // 
            // CyCsdTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_panelMisc);
            this.Controls.Add(this.m_chbCsd1ShieldEnable);
            this.Controls.Add(this.m_gbScanSettings);
            this.Controls.Add(this.m_chbCsd0ShieldEnable);
            this.Controls.Add(this.m_gbCsd1Shield);
            this.Controls.Add(this.m_gbCsd0Shield);
            this.DoubleBuffered = true;
            this.Name = "CyCsdTab";
            this.EnabledChanged += new System.EventHandler(this.CyCsdTab_EnabledChanged);
            this.m_gbCsd0Shield.ResumeLayout(false);
            this.m_gbCsd0Shield.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numCsd0TotalShieldCount)).EndInit();
            this.m_gbScanSettings.ResumeLayout(false);
            this.m_gbScanSettings.PerformLayout();
            this.m_gbCsd1Shield.ResumeLayout(false);
            this.m_gbCsd1Shield.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numCsd1TotalShieldCount)).EndInit();
            this.m_panelMisc.ResumeLayout(false);
            this.m_panelMisc.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// This panel is created in the constructor and replaces the CSD0 shield group while that
        /// shield is off.
        /// </summary>
        private System.Windows.Forms.Panel m_panelCsd0ShieldReplace;
        /// <summary>
        /// This panel replaces the CSD1 shield group only while 2x is on and the CSD1 shield is
        /// off.
        /// </summary>
        private System.Windows.Forms.Panel m_panelCsd1ShieldReplace;
        /// <summary>
        /// This container is disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox m_gbScanSettings;
        private System.Windows.Forms.CheckBox m_chbCsdCommonSenseClockEnable;
        private System.Windows.Forms.ComboBox m_cbCsdSenseClockSource;
        private System.Windows.Forms.ComboBox m_cbCsdInactiveSensorConnection;
        /// <summary>
        /// This box is editable, so its text is parsed in ValidateCsdModClockFreqComboBox rather
        /// than taken from a list item.
        /// </summary>
        private System.Windows.Forms.ComboBox m_cbCsdModClockFreq;
        private System.Windows.Forms.Label m_lblCsdSenseClockFreq;
        private System.Windows.Forms.Label m_lblCsdSenseClockSource;
        private System.Windows.Forms.Label m_lblCsdModClockFreq;
        private System.Windows.Forms.CheckBox m_chbCsd2xEnable;
        private System.Windows.Forms.CheckBox m_chbCsdIdacCompEnable;
        private System.Windows.Forms.CheckBox m_chbCsdIdacAutoCalibrateEnable;
        private System.Windows.Forms.Label m_lblCsd0TotalShieldCount;
        private System.Windows.Forms.CheckBox m_chbCsd1ShieldEnable;
        private System.Windows.Forms.CheckBox m_chbCsd0ShieldEnable;
        private System.Windows.Forms.GroupBox m_gbCsd0Shield;
        private System.Windows.Forms.Label m_lblCsdInactiveSensorConnection;
        private System.Windows.Forms.ComboBox m_cbCsd0ShieldPrechargeSource;
        private System.Windows.Forms.Label m_lblCsd0ShieldPrechargeSource;
        /// <summary>
        /// The bounds of this box are set at runtime and widened to include the stored count.
        /// </summary>
        private System.Windows.Forms.NumericUpDown m_numCsd0TotalShieldCount;
        private System.Windows.Forms.CheckBox m_chbCsd0ShieldTankEnable;
        private System.Windows.Forms.GroupBox m_gbCsd1Shield;
        private System.Windows.Forms.Label m_lblCsd1TotalShieldCount;
        private System.Windows.Forms.CheckBox m_chbCsd1ShieldTankEnable;
        private System.Windows.Forms.Label m_lblCsd1ShieldPrechargeSource;
        /// <summary>
        /// The bounds of this box are set at runtime and widened to include the stored count.
        /// </summary>
        private System.Windows.Forms.NumericUpDown m_numCsd1TotalShieldCount;
        private System.Windows.Forms.ComboBox m_cbCsd1ShieldPrechargeSource;
        private System.Windows.Forms.Label m_lblSplitter;
        private System.Windows.Forms.Panel m_panelMisc;
        private System.Windows.Forms.Label m_txtActualCsdModClockFreq;
        private System.Windows.Forms.Label m_lblActualCsdModClockFreq;
        private System.Windows.Forms.Label m_txtActualCsdSenseClockFreq;
        private System.Windows.Forms.Label m_lblActualCsdSenseClockFreq;
        /// <summary>
        /// This is the only switch-resistance box; its row is hidden when the tool is not CSD v2.
        /// </summary>
        private System.Windows.Forms.ComboBox m_cbCsd0ShieldSwitchRes;
        private System.Windows.Forms.Label m_lblCsd0ShieldSwitchRes;
        /// <summary>
        /// This box is editable, like the modulator clock box, and shows descriptive text when it
        /// is disabled.
        /// </summary>
        private System.Windows.Forms.ComboBox m_cbCsdSenseClockFreq;
        private System.Windows.Forms.ComboBox m_cbCsdIdacConfig;
        private System.Windows.Forms.Label m_lblCsdIdacConfig;
        /// <summary>
        /// This label shows the average frequency and is visible only for PRS sense clock sources.
        /// </summary>
        private System.Windows.Forms.Label m_txtPrgAveCsdSenseClockFreq;
        #endregion
    }
}
