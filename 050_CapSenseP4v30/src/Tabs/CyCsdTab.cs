/*
 * Binds the CSD settings tab to the shared settings object. Each list is filled once in the
 * constructor, and UpdateUI copies every setting into its control before recomputing enabled
 * states and errors. Each control handler writes the new value back to m_settings, re-checks the
 * controls that depend on it, and raises the matching m_parameters notification. Events from
 * m_parameters flow the other way and refresh only the controls affected by tuning mode, clock,
 * pin count, clock config or widget layout. A common rule applies where a mode forbids a setting:
 * the control is disabled if the setting is off, but stays enabled with an error if it is on, so
 * the user can still turn it off.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense_P4_v3_0.Tabs
{
    public partial class CyCsdTab : CyTabBase
    {
        # region Local Fields

        /// <summary>
        /// Cover panel built from the CSD0 shield group with the shield message; it is shown in
        /// place of the group while that shield is off (see UpdateCsd0ShieldEnabledState).
        /// </summary>
        private Panel m_panelCsd0ShieldReplace;
        /// <summary>
        /// Same for the CSD1 group; UpdateCsd1ShieldEnabledState shows it only while Csd2xEnable is
        /// on and the CSD1 shield is off.
        /// </summary>
        private Panel m_panelCsd1ShieldReplace;

        # endregion

        # region Constructor

        /// <summary>
        /// Builds the controls and fills every list before any value is selected. It then removes
        /// the controls that don't apply to this block version and subscribes to format, key and
        /// parameter events. Setting values are not loaded here; UpdateUI does that.
        /// </summary>
        public CyCsdTab(CyParameters parameters)
            : base(parameters)
        {
            this.InitializeComponent();

            // Prepopulate relevant combo-boxes:
            this.FillCsdModClockFreqComboBox();

            this.FillCsdSenseClockSourceComboBox();

            this.FillCsdSenseClockFreqComboBox();

            this.FillCsdInactiveSensorConnectionComboBox();
            this.FillCsdIdacConfigComboBox();

            this.FillCsdShieldPrechargeSourceComboBoxes();

            this.FillCsdShieldDelayComboBoxes();

            this.FillCsdShieldSwitchResComboBoxes();

            // Extra responsibilities related to CSDv2:
            if (m_toolQuery.IsCsdV2)
            {
                // CSDv2 has no shield precharge source choice. Removing those rows moves the CSD1
                // shield checkbox and group up by the height that was freed.
                this.HideCsdShieldPrechangeSourceControls();
            }
            else
            {
                // The shield switch resistance list is shown only on CSDv2, so here it is removed
                // the same way, with the same upward shift of the CSD1 controls.
                this.HideCsdShieldSwitchResControl();
            }

            String hiddenMsg = ResourceGen.ShieldElectrodeMessage; 
            // Both panels carry the same message; their visibility is set later by the shield
            // enabled-state methods, not here.
            m_panelCsd0ShieldReplace = m_gbCsd0Shield.GetInvisiblePanel(hiddenMsg);
            m_panelCsd1ShieldReplace = m_gbCsd1Shield.GetInvisiblePanel(hiddenMsg);

            if (!m_parameters.IsFeatureSupported(CyEFeature.Csd2x))
            {
                // Without the Csd2x feature the 2x checkbox is removed from the misc panel.
                // UpdateCsd2xEnabledState still sets its enabled state and error.
                m_panelMisc.HideControls(m_chbCsd2xEnable);
            }

            if (m_toolQuery.IsCsdV2)
            {
                // The designer tags these four controls with the V1 delay names. On CSDv2 the
                // lists hold V2 delay values, so the tags are switched to the V2 names to match
                // the settings they edit.
                m_lblCsd0ShieldDelay.Tag = "Csd0ShieldDelayV2";
                m_cbCsd0ShieldDelay.Tag = "Csd0ShieldDelayV2";
                m_lblCsd1ShieldDelay.Tag = "Csd1ShieldDelayV2";
                m_cbCsd1ShieldDelay.Tag = "Csd1ShieldDelayV2";
            }

            // Hook up custom format handling for all relevant WinForms controls:
            this.m_cbCsdSenseClockSource.Format   += this.m_cbCsdSenseClockSource_Format;
            // Format handlers turn each enum item into display text through CyFormat. The two
            // precharge lists share one handler, and so do the two delay lists.
            this.m_cbCsdInactiveSensorConnection.Format  += this.m_cbCsdInactiveSensorConnection_Format;
            this.m_cbCsdIdacConfig.Format += this.m_cbCsdIdacConfig_Format;
            this.m_cbCsd0ShieldPrechargeSource.Format    += this.m_cbCsdShieldPrechargeSource_Format;
            this.m_cbCsd0ShieldDelay.Format              += this.m_cbCsdShieldDelay_Format;
            this.m_cbCsd1ShieldPrechargeSource.Format    += this.m_cbCsdShieldPrechargeSource_Format;
            this.m_cbCsd0ShieldSwitchRes.Format          += this.m_cbCsd0ShieldSwitchRes_Format;
            this.m_cbCsd1ShieldDelay.Format              += this.m_cbCsdShieldDelay_Format;

            // Hook up custom filtering to remove characters that are illegal when using floating-point numbers:
            this.m_cbCsdModClockFreq.KeyPress   += this.FilterFloatingNumbers;
            // Both clock frequency boxes are editable text rather than DropDownList, so key
            // presses are filtered before the text is parsed as a Double.
            this.m_cbCsdSenseClockFreq.KeyPress += this.FilterFloatingNumbers;

            // Hook up parameter events:
            this.m_parameters.CsdTuningModeChanged   += this.m_parameters_CsdTuningModeChanged;
            // These parameter subscriptions are undone in Dispose, so m_parameters stops calling
            // into this tab once it is disposed.
            this.m_parameters.ClockUpdated           += this.m_parameters_ClockUpdated;
            this.m_parameters.AvailablePinCountChanged   += this.m_parameters_AvailablePinCountChanged;
            this.m_parameters.CsdClockConfigChanged      += this.m_parameters_CsdClockConfigChanged;
            this.m_parameters.WidgetLayoutChanged        += this.m_parameters_WidgetLayoutChanged;
        }

        # endregion

        # region UI Related

        /// <summary>
        /// Copies every CSD setting into its control, then recomputes enabled states and errors.
        /// Assigning Checked, SelectedItem or Text raises the control's change handler when the
        /// value differs, which writes the same value back to m_settings and may raise m_parameters
        /// notifications. The enabled-state pass comes last so that it reads fully loaded settings.
        /// </summary>
        public override void UpdateUI()
        {
            this.UpdateCsdModClockFreqComboBox();
            this.UpdateCsdSenseClockSourceComboBox();
            this.UpdateCsdCommonSenseClockCheckbox();
            this.UpdateCsdSenseClockFreqComboBox();
            
            // CSD Inactive Sensor Connection:
            m_cbCsdInactiveSensorConnection.SelectedItem = m_settings.CsdInactiveSensorConnection;

            this.m_cbCsdIdacConfig.SelectedItem = this.m_settings.CsdIdacConfig;
            this.m_chbCsdIdacAutoCalibrateEnable.Checked = this.m_settings.CsdIdacAutoCalibrateEnable;
            this.m_chbCsdIdacCompEnable.Checked = this.m_settings.CsdIdacCompEnable;

            // CSD x2:
            m_chbCsd2xEnable.Checked = this.m_settings.Csd2xEnable;

            // Shield Config:
            m_chbCsd0ShieldEnable.Checked = m_settings.Csd0ShieldEnable;
            m_chbCsd0ShieldTankEnable.Checked = m_settings.Csd0ShieldTankEnable;
            m_cbCsd0ShieldPrechargeSource.SelectedItem = m_settings.Csd0ShieldPrechargeSource;
            // Delay and switch resistance go through helpers because the setting that is read
            // depends on IsCsdV2.
            this.UpdateCsd0ShieldDelayComboBox();
            this.UpdateCsd0ShieldSwitchComboBox();
            // Shield counts go through the range-aware helper, which widens the spinner limits
            // before assigning the value.
            this.UpdateCsd0ShieldCountNumUpDown();

            m_chbCsd1ShieldEnable.Checked = m_settings.Csd1ShieldEnable;
            m_chbCsd1ShieldTankEnable.Checked = m_settings.Csd1ShieldTankEnable;
            m_cbCsd1ShieldPrechargeSource.SelectedItem = m_settings.Csd1ShieldPrechargeSource;
            // CSD1 has no switch resistance list; the single CSD0 list edits the shared
            // CsdShieldSwitchRes.
            this.UpdateCsd1ShieldDelayComboBox();
            this.UpdateCsd1ShieldCountNumUpDown();

            // Update enabled state of everything that might need to be updated due to other controls:
            this.UpdateCsdCommonSenseClockEnabledState();
            // These methods read m_settings rather than control state, so they depend on the
            // values assigned above.
            this.UpdateCsdInactiveSensorConnectionError();
            this.UpdateCsdIdacConfigEnabledState();
            this.UpdateCsdIdacAutoCalibrateEnabledState();
            this.UpdateCsd2xEnabledState();
            // CSD1 shield visibility depends on Csd2xEnable, which is loaded above.
            this.UpdateCsd0ShieldEnabledState();
            this.UpdateCsd1ShieldEnabledState();
            this.UpdateCsd0ShieldTankEnabledState();
            this.UpdateCsd1ShieldTankEnabledState();
            this.UpdateCsd0ShieldPrechargeSourceEnabledState();
            this.UpdateCsd1ShieldPrechargeSourceEnabledState();

            this.UpdateCsd0ShieldPrechargeSourceEnabledState();
            this.UpdateCsd1ShieldPrechargeSourceEnabledState();

            // Labels are rebuilt last because their text depends on Csd2xEnable.
            this.UpdateShieldLabels();
        }

        # endregion

        # region CSD Modulator Clock

        private void FillCsdModClockFreqComboBox()
        {
            // Replaces the list with the clock query's current suggestions. ClockUpdated calls
            // this again so the list follows clock changes.
            m_cbCsdModClockFreq.FillCollection(m_clockQuery.SuggestedModClockFreqs);
        }

        /// <summary>
        /// Shows the stored modulator frequency and enables the box, or shows NA with the box
        /// disabled when the value is zero or less. Text is assigned before Enabled. If NA lands
        /// while the box is still enabled, TextChanged validates with setValue true, fails to parse
        /// and shows a parse error. The following Enabled=false raises EnabledChanged, whose
        /// validation skips the disabled box and clears the error, so the end state is NA with no
        /// error.
        /// </summary>
        private void UpdateCsdModClockFreqComboBox()
        {
            if (m_settings.CsdModClockFreq > 0.0)
            {
                m_cbCsdModClockFreq.Text = m_settings.CsdModClockFreq.ToString();
                m_cbCsdModClockFreq.Enabled = true;
            }
            else
            {
                m_cbCsdModClockFreq.Text = ResourceGen.NA;
                m_cbCsdModClockFreq.Enabled = false;
            }

            // Refreshes the actual frequency and error even when neither Text nor Enabled changed,
            // without writing back to settings.
            this.ValidateCsdModClockFreqComboBox(false);
        }


        /// <summary>
        /// Parses the box text, checks it with the clock query and shows the actual frequency. With
        /// setValue true, which is used while typing, a valid value is also stored and
        /// OnCsdClockConfigChanged is raised; with false only the display is refreshed. A disabled
        /// box gives no error and NA. Example: text "abc" gives InputParseErr and NA. A number the
        /// query rejects keeps the query's error, leaves the setting unchanged and shows NA.
        /// </summary>
        private void ValidateCsdModClockFreqComboBox(bool setValue)
        {
            CyCustErr csdModClockFreqErr = CyCustErr.Ok;
            String actualModClockFreqText = ResourceGen.NA;

            if (m_cbCsdModClockFreq.Enabled)
            {
                Double modClockFreq;

                if (Double.TryParse(m_cbCsdModClockFreq.Text, out modClockFreq))
                {
                    csdModClockFreqErr = m_clockQuery.CheckValidCsdModClockFreq(modClockFreq);

                    if (csdModClockFreqErr.IsOk)
                    {
                        if (setValue)
                        {
                            m_settings.CsdModClockFreq = modClockFreq;
                            m_parameters.OnCsdClockConfigChanged();
                        }

                        // A non-positive actual frequency from the query is shown as NA rather
                        // than as a number.
                        if (m_clockQuery.ActualCsdModClockFreq > 0.0)
                        {
                            actualModClockFreqText = m_clockQuery.ActualCsdModClockFreq.ToString();
                        }
                    }
                }
                else
                {
                    csdModClockFreqErr = new CyCustErr(ResourceGen.InputParseErr);
                }
            }

            m_txtActualCsdModClockFreq.Text = actualModClockFreqText;
            this.SetError(m_cbCsdModClockFreq, csdModClockFreqErr);
        }

        /// <summary>
        /// Each keystroke stores the value only if it parses and passes validation, so partial or
        /// invalid text leaves the last good setting in place.
        /// </summary>
        private void m_cbCsdModClockFreq_TextChanged(object sender, EventArgs e)
        {
            this.ValidateCsdModClockFreqComboBox(true);
        }
        /// <summary>
        /// Re-validates without storing, so enabling or disabling the box updates the error and the
        /// actual frequency.
        /// </summary>
        private void m_cbCsdModClockFreq_EnabledChanged(object sender, EventArgs e)
        {
            this.ValidateCsdModClockFreqComboBox(false);
        }

        # endregion

        # region CSD Sense Clock Source

        /// <summary>
        /// Lists only the sources the clock query accepts for the sense clock, in the order
        /// CyFormat.GetClockSources returns them. The items are the enum values themselves, so
        /// SelectedItem can be cast back directly.
        /// </summary>
        private void FillCsdSenseClockSourceComboBox()
        {
            m_cbCsdSenseClockSource.Items.Clear();

            foreach (CyEClockSource clockSource in CyFormat.GetClockSources())
            {
                if (m_clockQuery.IsSupportedCsdSenseClockSource(clockSource))
                {
                    this.m_cbCsdSenseClockSource.Items.Add(clockSource);
                }
            }
        }

        /// <summary>
        /// With setValue true, selects the stored source, but only if it is one the list holds;
        /// otherwise the previous selection stays. The error always comes from the clock query, so
        /// an unsupported stored source can still be flagged. The selection handler passes false so
        /// that it does not reselect during its own change.
        /// </summary>
        private void UpdateCsdSenseClockSourceComboBox(bool setValue = true)
        {
            if (setValue)
            {
                CyEClockSource csdSenseClockSource = m_settings.CsdSenseClockSource;

                if (m_clockQuery.IsSupportedCsdSenseClockSource(csdSenseClockSource))
                {
                    m_cbCsdSenseClockSource.SelectedItem = csdSenseClockSource;
                }
            }

            CyCustErr csdSenseClockSourceError = this.m_clockQuery.CheckValidCsdSenseClockSource();

            this.SetError(m_cbCsdSenseClockSource, csdSenseClockSourceError);
        }

        private void m_cbCsdSenseClockSource_Format(Object sender, ListControlConvertEventArgs e)
        {
            e.Value = CyFormat.ClockSourceFormat((CyEClockSource)e.ListItem);
        }

        /// <summary>
        /// Stores the choice, refreshes the error without reselecting, then notifies m_parameters
        /// of the clock config change.
        /// </summary>
        private void m_cbCsdSenseClockSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_settings.CsdSenseClockSource = (CyEClockSource)m_cbCsdSenseClockSource.SelectedItem;
            this.UpdateCsdSenseClockSourceComboBox(false);
            m_parameters.OnCsdClockConfigChanged();
        }

        # endregion

        # region CSD Common Sense Clock

        private void UpdateCsdCommonSenseClockCheckbox()
        {
            // Assigning Checked raises CheckedChanged only on a real change, so loading can run
            // the handler below and refresh the frequency box.
            m_chbCsdCommonSenseClockEnable.Checked = m_settings.CsdCommonSenseClockEnable;
        }

        /// <summary>
        /// Under SmartSense, the checkbox is disabled while common sense clock is off. If it is on,
        /// the box stays enabled with an error so the user can clear it. Outside SmartSense it is
        /// enabled with no error.
        /// </summary>
        private void UpdateCsdCommonSenseClockEnabledState()
        {
            CyCustErr error = CyCustErr.Ok;
            bool enabled = true;

            if (this.m_settings.IsSmartSenseEnabled)
            {
                if (m_settings.CsdCommonSenseClockEnable)
                {
                    error = new CyCustErr(ResourceGen.CsdCommonSenseClockEnabled);
                }
                else
                {
                    enabled = false;
                }
            }

            this.m_chbCsdCommonSenseClockEnable.Enabled = enabled;
            this.SetError(m_chbCsdCommonSenseClockEnable, error);
        }

        /// <summary>
        /// Stores the flag, then refreshes the frequency box, whose text and enabled state depend
        /// on it: it shows the per-widget text when the flag is off.
        /// </summary>
        private void m_chbCsdCommonSenseClockEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.CsdCommonSenseClockEnable = m_chbCsdCommonSenseClockEnable.Checked;
            this.UpdateCsdCommonSenseClockEnabledState();
            this.UpdateCsdSenseClockFreqComboBox();
            m_parameters.OnCsdCommonSenseClockChanged();
        }



        # endregion

        # region CSD Sense Clock Frequency

        private void FillCsdSenseClockFreqComboBox()
        {
            // Suggestions come from the clock query; the list is refilled on ClockUpdated and
            // CsdClockConfigChanged.
            m_cbCsdSenseClockFreq.FillCollection(m_clockQuery.SuggestedSenseClockFreqs);
        }

        /// <summary>
        /// Picks the text in priority order: the SmartSense text, then the per-widget text when
        /// common sense clock is off, then the stored frequency if positive, else NA. Only the
        /// stored-frequency case leaves the box editable. Example: SmartSense off, common clock on,
        /// CsdSenseClockFreq 0 gives NA with the box disabled.
        /// </summary>
        private void UpdateCsdSenseClockFreqComboBox()
        {
            bool enabled = true;

            if (this.m_settings.IsSmartSenseEnabled)
            {
                enabled = false;
                m_cbCsdSenseClockFreq.Text = ResourceGen.SetBySmartSense;
            }
            else if (!m_settings.CsdCommonSenseClockEnable)
            {
                enabled = false;
                m_cbCsdSenseClockFreq.Text = ResourceGen.SetPerWidget;
            }
            else if (m_settings.CsdSenseClockFreq > 0.0)
            {
                m_cbCsdSenseClockFreq.Text = m_settings.CsdSenseClockFreq.ToString();
            }
            else
            {
                m_cbCsdSenseClockFreq.Text = ResourceGen.NA;
                enabled = false;
            }

            // The label and the actual-frequency display follow the box, so the whole row greys
            // out together.
            m_lblCsdSenseClockFreq.Enabled = enabled;
            m_cbCsdSenseClockFreq.Enabled = enabled;
            m_lblActualCsdSenseClockFreq.Enabled = enabled;
            m_txtActualCsdSenseClockFreq.Enabled = enabled;

            // Final refresh without storing. It also clears any parse error raised when
            // placeholder text was assigned while the box was still enabled.
            this.ValidateCsdSenseClockFreqComboBox(false);
            // Forces a repaint after the text and enabled changes.
            this.m_cbCsdSenseClockFreq.Refresh();
        }

        /// <summary>
        /// Follows the same flow as the modulator validation, but storing a valid value raises
        /// OnCsdCommonSenseClockChanged instead.
        /// </summary>
        private void ValidateCsdSenseClockFreqComboBox(bool setValue)
        {
            CyCustErr csdSenseClockFreqErr = CyCustErr.Ok;
            String actualSenseClockFreqText = ResourceGen.NA;

            if (m_cbCsdSenseClockFreq.Enabled)
            {
                Double senseClockFreq;

                if (Double.TryParse(m_cbCsdSenseClockFreq.Text, out senseClockFreq))
                {
                    csdSenseClockFreqErr = m_clockQuery.CheckValidCsdSenseClockFreq(senseClockFreq);

                    if (csdSenseClockFreqErr.IsOk)
                    {
                        if (setValue)
                        {
                            m_settings.CsdSenseClockFreq = senseClockFreq;
                            m_parameters.OnCsdCommonSenseClockChanged();
                        }

                        if (m_clockQuery.ActualCsdSenseClockFreq > 0.0)
                        {
                            actualSenseClockFreqText = m_clockQuery.ActualCsdSenseClockFreq.ToString();
                        }
                    }
                }
                else
                {
                    csdSenseClockFreqErr = new CyCustErr(ResourceGen.InputParseErr);
                }
            }

            m_txtActualCsdSenseClockFreq.Text = actualSenseClockFreqText;
            this.SetError(m_cbCsdSenseClockFreq, csdSenseClockFreqErr);
        }

        /// <summary>
        /// Typing stores only values that parse and pass the clock query.
        /// </summary>
        private void m_cbCsdSenseClockFreq_TextChanged(object sender, EventArgs e)
        {
            this.ValidateCsdSenseClockFreqComboBox(true);
        }
        /// <summary>
        /// Display-only refresh; the stored frequency is not touched.
        /// </summary>
        private void m_cbCsdSenseClockFreq_EnabledChanged(object sender, EventArgs e)
        {
            this.ValidateCsdSenseClockFreqComboBox(false);
        }

        #endregion

        # region CSD Inactive Sensor Connection

        private void FillCsdInactiveSensorConnectionComboBox()
        {
            m_cbCsdInactiveSensorConnection.FillEnum(typeof(CyESensorConnection));
        }

        /// <summary>
        /// Validity is decided by m_parameters, so this check is re-run by every handler whose
        /// change can affect it: this list, both shield enables and 2x.
        /// </summary>
        private void UpdateCsdInactiveSensorConnectionError()
        {
            CyCustErr csdInactiveSensorConnectionError = m_parameters.CheckValidCsdInactiveSensorConnection();
            this.SetError(m_cbCsdInactiveSensorConnection, csdInactiveSensorConnectionError);
        }

        private void m_cbCsdInactiveSensorConnection_Format(Object sender, ListControlConvertEventArgs e)
        {
            e.Value = CyFormat.SensorConnectionFormat((CyESensorConnection)e.ListItem);
        }

        /// <summary>
        /// Stores the selection and updates only its error; no notification is raised.
        /// </summary>
        private void m_cbCsdInactiveSensorConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_settings.CsdInactiveSensorConnection = (CyESensorConnection)m_cbCsdInactiveSensorConnection.SelectedItem;
            this.UpdateCsdInactiveSensorConnectionError();
        }

        # endregion

        # region CSD IdacConfig

        private void FillCsdIdacConfigComboBox()
        {
            // Lists every CyEIdacConfig value. Restrictions are applied later as errors or
            // disabling in UpdateCsdIdacConfigEnabledState.
            m_cbCsdIdacConfig.FillCollection(System.Enum.GetValues(typeof(CyEIdacConfig)));
        }

        /// <summary>
        /// Checks three cases in order. Any sensing-config error from m_parameters is shown, and
        /// the list stays editable. Under SmartSense, IdacSinking is flagged while the list stays
        /// editable, and any other value locks the list. Otherwise the list is locked without an
        /// error when sinking isn't supported. Example: SmartSense on with IdacSinking gives the
        /// CsdIdacConfigDisabled error with the list enabled.
        /// </summary>
        private void UpdateCsdIdacConfigEnabledState()
        {
            String errMsg = String.Empty;
            bool changeable = true;
            CyCustErr err = m_parameters.CheckValidIdacSensingConfig();

            if (err.IsNotOk)
            {
                errMsg = err.Message;
            }
            // IdacSourcing only config is permitted for SmartSense Tuning:
            else if (this.m_settings.IsSmartSenseEnabled)
            {
                if (this.m_settings.CsdIdacConfig == CyEIdacConfig.IdacSinking)
                {
                    errMsg = ResourceGen.CsdIdacConfigDisabled;
                }
                else
                {
                    changeable = false;
                }
            }
            else if (!this.m_parameters.CheckIdacSinkingSupported())
            {
                changeable = false;
            }

            m_cbCsdIdacConfig.Enabled = changeable;
            this.SetError(m_cbCsdIdacConfig, errMsg);
        }

        private void m_cbCsdIdacConfig_Format(Object sender, ListControlConvertEventArgs e)
        {
            e.Value = CyFormat.CsdIdacConfigFormat((CyEIdacConfig)e.ListItem);
        }

        /// <summary>
        /// Re-checks at once, so choosing a non-sinking value under SmartSense clears the error and
        /// locks the list.
        /// </summary>
        private void m_cbCsdIdacConfig_SelectedIndexChanged(Object sender, EventArgs e)
        {
            m_settings.CsdIdacConfig = (CyEIdacConfig)m_cbCsdIdacConfig.SelectedItem;
            this.UpdateCsdIdacConfigEnabledState();
        }

        # endregion

        # region CSD IdacAutoCalibrate

        /// <summary>
        /// SmartSense needs auto-calibration on. If it is off, an error is shown and the box stays
        /// editable; if it is on, the box is locked.
        /// </summary>
        private void UpdateCsdIdacAutoCalibrateEnabledState()
        {
            string errMsg = String.Empty;
            bool enabled = true;

            if (this.m_settings.IsSmartSenseEnabled)
            {
                if (!m_settings.CsdIdacAutoCalibrateEnable)
                {
                    errMsg = ResourceGen.CsdIdacAutoCalibrateDisabled;
                }
                else
                {
                    enabled = false;
                }
            }

            this.m_chbCsdIdacAutoCalibrateEnable.Enabled = enabled;
            this.SetError(m_chbCsdIdacAutoCalibrateEnable, errMsg);
        }

        /// <summary>
        /// Stores, re-checks the SmartSense rule, then notifies m_parameters.
        /// </summary>
        private void m_chbCsdIdacAutoCalibrateEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.CsdIdacAutoCalibrateEnable = m_chbCsdIdacAutoCalibrateEnable.Checked;
            this.UpdateCsdIdacAutoCalibrateEnabledState();
            m_parameters.OnIdacAutoCalibrateEnableChanged();
        }

        # endregion

        # region CSD IdacComp

        /// <summary>
        /// Only stores the flag and notifies; this tab applies no enabled-state rule to it.
        /// </summary>
        private void m_chbCsdIdacCompEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.CsdIdacCompEnable = m_chbCsdIdacCompEnable.Checked;
            m_parameters.OnCsdIdacCompEnableChanged();
        }

        # endregion

        # region CSD x2

        /// <summary>
        /// Two conditions forbid 2x: fewer than two CSD blocks, checked first, and any CSX widgets.
        /// In either case the box stays enabled with an error while 2x is on and is disabled while
        /// it is off. Example: BlockCount 1 with Csd2xEnable true gives the Csd2xUnsupported error
        /// and leaves the box enabled.
        /// </summary>
        private void UpdateCsd2xEnabledState()
        {
            String errMsg = String.Empty;
            bool enabled = true;

            if (m_toolQuery.BlockCount < 2)
            {
                if (m_settings.Csd2xEnable)
                {
                    errMsg = ResourceGen.Csd2xUnsupported;
                }
                else
                {
                    enabled = false;
                }
            }
            else if (m_settings.HasCsxWidgets)
            {
                if (m_settings.Csd2xEnable)
                {
                    errMsg = ResourceGen.Csd2xCsxIncompatible;
                }
                else
                {
                    enabled = false;
                }
            }

            m_chbCsd2xEnable.Enabled = enabled;
            this.SetError(m_chbCsd2xEnable, errMsg);
        }

        /// <summary>
        /// 2x changes CSD1 shield visibility, the inactive-connection check and the labels. All of
        /// these are refreshed before the shield pin count and slot layout changes are announced.
        /// </summary>
        private void m_chbCsd2xEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.Csd2xEnable = m_chbCsd2xEnable.Checked;
            this.UpdateCsd2xEnabledState();
            this.UpdateCsd0ShieldEnabledState();
            this.UpdateCsd1ShieldEnabledState();
            this.UpdateCsdInactiveSensorConnectionError();
            this.UpdateShieldLabels();
            m_parameters.OnCsdShieldPinCountChanged();
            m_parameters.OnSlotLayoutChanged();
        }

        # endregion

        # region CSD Shield Enable

        /// <summary>
        /// The group is greyed out and covered by the message panel while the shield is off.
        /// </summary>
        private void UpdateCsd0ShieldEnabledState()
        {
            bool newState = m_settings.Csd0ShieldEnable;
            m_gbCsd0Shield.Enabled = newState;
            m_panelCsd0ShieldReplace.Visible = !newState;
        }

        /// <summary>
        /// CSD1 shield controls appear only with 2x. The group is enabled only when 2x is on and
        /// Csd1ShieldEnable is set. The cover shows only when 2x is on and the shield is off.
        /// Example: 2x on with the shield off gives a visible but disabled group under the cover.
        /// With 2x off, the group and the cover are both hidden whatever the shield setting.
        /// </summary>
        private void UpdateCsd1ShieldEnabledState()
        {
            bool csd2xEnabled = m_settings.Csd2xEnable;
            bool isEnabled = m_settings.Csd1ShieldEnable;

            m_chbCsd1ShieldEnable.Visible = csd2xEnabled;
            m_gbCsd1Shield.Visible = csd2xEnabled;

            m_gbCsd1Shield.Enabled = !csd2xEnabled ? false : isEnabled;
            m_panelCsd1ShieldReplace.Visible = csd2xEnabled && !isEnabled;
        }

        /// <summary>
        /// Shield state feeds both the inactive-connection check and the pin count, so both are
        /// updated.
        /// </summary>
        private void m_chbCsd0ShieldEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.Csd0ShieldEnable = m_chbCsd0ShieldEnable.Checked;
            this.UpdateCsd0ShieldEnabledState();
            this.UpdateCsdInactiveSensorConnectionError();
            m_parameters.OnCsdShieldPinCountChanged();
        }

        private void m_chbCsd1ShieldEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.Csd1ShieldEnable = m_chbCsd1ShieldEnable.Checked;
            this.UpdateCsd1ShieldEnabledState();
            this.UpdateCsdInactiveSensorConnectionError();
            m_parameters.OnCsdShieldPinCountChanged();
        }

        # endregion

        # region CSD Shield Tank Enable

        /// <summary>
        /// On CSDv2 with CSX widgets, the tank box is disabled while the tank is off and flagged
        /// with an error while it is on. In every other case it is enabled with no error.
        /// </summary>
        private void UpdateCsd0ShieldTankEnabledState()
        {
            bool enabled = true;
            String errMsg = String.Empty;

            if (m_parameters.ToolQuery.IsCsdV2 && m_settings.HasCsxWidgets)
            {
                if (m_settings.Csd0ShieldTankEnable)
                {
                    errMsg = ResourceGen.ShieldTankCsxError;
                }
                else
                {
                    enabled = false;
                }
            }

            m_chbCsd0ShieldTankEnable.Enabled = enabled;
            this.SetError(m_chbCsd0ShieldTankEnable, errMsg);
        }

        /// <summary>
        /// Same rule as UpdateCsd0ShieldTankEnabledState, applied to CSD1.
        /// </summary>
        private void UpdateCsd1ShieldTankEnabledState()
        {
            bool enabled = true;
            String errMsg = String.Empty;

            if (m_parameters.ToolQuery.IsCsdV2 && m_settings.HasCsxWidgets)
            {
                if (m_settings.Csd1ShieldTankEnable)
                {
                    errMsg = ResourceGen.ShieldTankCsxError;
                }
                else
                {
                    enabled = false;
                }
            }

            m_chbCsd1ShieldTankEnable.Enabled = enabled;
            this.SetError(m_chbCsd1ShieldTankEnable, errMsg);
        }

        /// <summary>
        /// Tank state also gates the precharge source, so both are refreshed before the pin count
        /// is announced.
        /// </summary>
        private void m_chbCsd0ShieldTankEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.Csd0ShieldTankEnable = m_chbCsd0ShieldTankEnable.Checked;
            this.UpdateCsd0ShieldTankEnabledState();
            this.UpdateCsd0ShieldPrechargeSourceEnabledState();
            m_parameters.OnCsdShieldPinCountChanged();
        }

        private void m_chbCsd1ShieldTankEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.Csd1ShieldTankEnable = m_chbCsd1ShieldTankEnable.Checked;
            this.UpdateCsd1ShieldTankEnabledState();
            this.UpdateCsd1ShieldPrechargeSourceEnabledState();
            m_parameters.OnCsdShieldPinCountChanged();
        }

        # endregion

        # region CSD Shield Precharge Source

        private void FillCsdShieldPrechargeSourceComboBoxes()
        {
            m_cbCsd0ShieldPrechargeSource.FillEnum(typeof(CyEShieldPrechargeSource));
            // Both lists hold every CyEShieldPrechargeSource value.
            m_cbCsd1ShieldPrechargeSource.FillEnum(typeof(CyEShieldPrechargeSource));
        }

        /// <summary>
        /// Removes the precharge row from the CSD0 group. HideControls returns the height it freed,
        /// which is used to move the CSD1 checkbox and group up so no gap remains. The CSD1 group
        /// loses its row too.
        /// </summary>
        private void HideCsdShieldPrechangeSourceControls()
        {
            int yOffset = m_gbCsd0Shield.HideControls(m_lblCsd0ShieldPrechargeSource, m_cbCsd0ShieldPrechargeSource);
            m_gbCsd1Shield.Top -= yOffset;
            m_chbCsd1ShieldEnable.Top -= yOffset;
            m_gbCsd1Shield.HideControls(m_lblCsd1ShieldPrechargeSource, m_cbCsd1ShieldPrechargeSource);
        }

        /// <summary>
        /// Starts from the tank setting: without the tank the source is greyed out. When CSX
        /// widgets exist, the list is disabled unless CSD widgets also exist, the shield and tank
        /// are on, and IoBuffer is chosen; in that case it stays enabled with an error. Example:
        /// CSX widgets, tank on, shield off gives a disabled list with no error.
        /// </summary>
        private void UpdateCsd0ShieldPrechargeSourceEnabledState()
        {
            String errMsg = String.Empty;
            bool enabled = m_settings.Csd0ShieldTankEnable;

            if (m_settings.HasCsxWidgets)
            {
                if (m_settings.HasCsdWidgets
                 && m_settings.Csd0ShieldEnable
                 && m_settings.Csd0ShieldTankEnable
                 && m_settings.Csd0ShieldPrechargeSource == CyEShieldPrechargeSource.IoBuffer)
                {
                    errMsg = ResourceGen.CsdShieldPrechargeSourceCsxError;
                }
                else
                {
                    enabled = false;
                }
            }

            this.SetError(m_cbCsd0ShieldPrechargeSource, errMsg);
            m_lblCsd0ShieldPrechargeSource.Enabled = enabled;
            m_cbCsd0ShieldPrechargeSource.Enabled = enabled;
        }

        /// <summary>
        /// Same rules as the CSD0 version, reading the Csd1 settings.
        /// </summary>
        private void UpdateCsd1ShieldPrechargeSourceEnabledState()
        {
            String errMsg = String.Empty;
            bool enabled = m_settings.Csd1ShieldTankEnable;

            if (m_settings.HasCsxWidgets)
            {
                if (m_settings.HasCsdWidgets
                 && m_settings.Csd1ShieldEnable
                 && m_settings.Csd1ShieldTankEnable
                 && m_settings.Csd1ShieldPrechargeSource == CyEShieldPrechargeSource.IoBuffer)
                {
                    errMsg = ResourceGen.CsdShieldPrechargeSourceCsxError;
                }
                else
                {
                    enabled = false;
                }
            }

            this.SetError(m_cbCsd1ShieldPrechargeSource, errMsg);
            m_lblCsd1ShieldPrechargeSource.Enabled = enabled;
            m_cbCsd1ShieldPrechargeSource.Enabled = enabled;
        }

        private void m_cbCsdShieldPrechargeSource_Format(Object sender, ListControlConvertEventArgs e)
        {
            e.Value = CyFormat.ShieldPrechargeSourceFormat((CyEShieldPrechargeSource)e.ListItem);
        }

        /// <summary>
        /// Re-checks at once, since choosing IoBuffer can raise the CSX error.
        /// </summary>
        private void m_cbCsd0ShieldPrechargeSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_settings.Csd0ShieldPrechargeSource = (CyEShieldPrechargeSource)m_cbCsd0ShieldPrechargeSource.SelectedItem;
            this.UpdateCsd0ShieldPrechargeSourceEnabledState();
        }
        private void m_cbCsd1ShieldPrechargeSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_settings.Csd1ShieldPrechargeSource = (CyEShieldPrechargeSource)m_cbCsd1ShieldPrechargeSource.SelectedItem;
            this.UpdateCsd1ShieldPrechargeSourceEnabledState();
        }

        # endregion

        # region CSD Shield Delay

        private void FillCsdShieldDelayComboBoxes()
        {
            // Both lists use V2 values on CSDv2 and V1 otherwise. The format and selection
            // handlers branch on the same IsCsdV2 flag, so their casts match what was filled.
            if (m_toolQuery.IsCsdV2)
            {
                m_cbCsd0ShieldDelay.FillEnum(typeof(CyEShieldDelayV2));
                m_cbCsd1ShieldDelay.FillEnum(typeof(CyEShieldDelayV2));
            }
            else
            {
                m_cbCsd0ShieldDelay.FillEnum(typeof(CyEShieldDelayV1));
                m_cbCsd1ShieldDelay.FillEnum(typeof(CyEShieldDelayV1));
            }
        }

        /// <summary>
        /// Selects the stored delay for the active version; the other version's value is not shown.
        /// </summary>
        private void UpdateCsd0ShieldDelayComboBox()
        {
            if (m_toolQuery.IsCsdV2)
            {
                m_cbCsd0ShieldDelay.SelectedItem = m_settings.Csd0ShieldDelayV2;
            }
            else
            {
                m_cbCsd0ShieldDelay.SelectedItem = m_settings.Csd0ShieldDelayV1;
            }
        }

        private void UpdateCsd1ShieldDelayComboBox()
        {
            if (m_toolQuery.IsCsdV2)
            {
                m_cbCsd1ShieldDelay.SelectedItem = m_settings.Csd1ShieldDelayV2;
            }
            else
            {
                m_cbCsd1ShieldDelay.SelectedItem = m_settings.Csd1ShieldDelayV1;
            }
        }

        private void m_cbCsdShieldDelay_Format(Object sender, ListControlConvertEventArgs e)
        {
            // The cast must match the enum used in FillCsdShieldDelayComboBoxes, or it fails at
            // runtime.
            if (m_toolQuery.IsCsdV2)
            {
                e.Value = CyFormat.ShieldDelayV2Format((CyEShieldDelayV2)e.ListItem);
            }
            else
            {
                e.Value = CyFormat.ShieldDelayV1Format((CyEShieldDelayV1)e.ListItem);
            }
        }

        /// <summary>
        /// Writes only the setting for the active version; the other version's value is left
        /// untouched.
        /// </summary>
        private void m_cbCsd0ShieldDelay_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_toolQuery.IsCsdV2)
            {
                m_settings.Csd0ShieldDelayV2 = (CyEShieldDelayV2)m_cbCsd0ShieldDelay.SelectedItem;
            }
            else
            {
                m_settings.Csd0ShieldDelayV1 = (CyEShieldDelayV1)m_cbCsd0ShieldDelay.SelectedItem;
            }
        }

        private void m_cbCsd1ShieldDelay_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_toolQuery.IsCsdV2)
            {
                m_settings.Csd1ShieldDelayV2 = (CyEShieldDelayV2)m_cbCsd1ShieldDelay.SelectedItem;
            }
            else
            {
                m_settings.Csd1ShieldDelayV1 = (CyEShieldDelayV1)m_cbCsd1ShieldDelay.SelectedItem;
            }
        }

        # endregion

        # region CSD Shield Switch Resistance

        private void FillCsdShieldSwitchResComboBoxes()
        {
            // Only CSD0 has this list; it edits the single shared CsdShieldSwitchRes.
            m_cbCsd0ShieldSwitchRes.FillEnum(typeof(CyEShieldSwitchRes));
        }

        private void UpdateCsd0ShieldSwitchComboBox()
        {
            m_cbCsd0ShieldSwitchRes.SelectedItem = m_settings.CsdShieldSwitchRes;
        }

        /// <summary>
        /// Same shift as for the precharge controls: the CSD1 checkbox and group move up by the
        /// freed height.
        /// </summary>
        private void HideCsdShieldSwitchResControl()
        {
            int yOffset = m_gbCsd0Shield.HideControls(m_lblCsd0ShieldSwitchRes, m_cbCsd0ShieldSwitchRes);
            m_gbCsd1Shield.Top -= yOffset;
            m_chbCsd1ShieldEnable.Top -= yOffset;
        }

        private void m_cbCsd0ShieldSwitchRes_Format(Object sender, ListControlConvertEventArgs e)
        {
            e.Value = CyFormat.ShieldSwitchResFormat((CyEShieldSwitchRes)e.ListItem);
        }

        private void m_cbCsd0ShieldSwitchRes_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_settings.CsdShieldSwitchRes = (CyEShieldSwitchRes)m_cbCsd0ShieldSwitchRes.SelectedItem;
        }

        # endregion

        # region CSD Shield Count

        /// <summary>
        /// Reads the stored count and the allowed range for the block. An out-of-range count is
        /// kept and shown with the range error. Minimum and Maximum are widened to include it,
        /// because NumericUpDown throws when Value falls outside them. Example: a range of 0 to 2
        /// with a stored count of 4 gives limits 0 and 4, value 4, and the error.
        /// </summary>
        private void UpdateCsdTotalShieldCountNumUpDown(CyECsdBlock block, NumericUpDown numUpDown, bool setValue = true)
        {
            string errMsg = String.Empty;

            int numElectrodes = m_settings.GetCsdTotalShieldCount(block);
            CyRange range = m_parameters.GetShieldCountRange(block);

            if (!range.CheckRange(numElectrodes))
            {
                errMsg = range.GetErrorMessage(ResourceGen.TotalShieldCount);
            }

            numUpDown.Minimum = Math.Min(range.Min, numElectrodes);
            numUpDown.Maximum = Math.Max(range.Max, numElectrodes);

            // setValue false is used by the spinner's own handler and by the pin-count event,
            // where only the limits and error need to change.
            if (setValue)
            {
                // NOTE: must detach for setting value to prevent overwriting setting value:
                numUpDown.ValueChanged -= this.m_numCsdTotalShieldCount_ValueChanged;
                numUpDown.Value = numElectrodes;
                numUpDown.ValueChanged += this.m_numCsdTotalShieldCount_ValueChanged;
            }

            this.SetError(numUpDown, errMsg);
        }

        private void UpdateCsd0ShieldCountNumUpDown(bool setValue = true)
        {
            this.UpdateCsdTotalShieldCountNumUpDown(CyECsdBlock.CSD0, m_numCsd0TotalShieldCount, setValue);
        }

        private void UpdateCsd1ShieldCountNumUpDown(bool setValue = true)
        {
            this.UpdateCsdTotalShieldCountNumUpDown(CyECsdBlock.CSD1, m_numCsd1TotalShieldCount, setValue);
        }

        /// <summary>
        /// One handler serves both spinners, and the sender picks the block. It passes setValue
        /// false so the spinner is not reassigned while its value is changing; only its limits and
        /// error are refreshed.
        /// </summary>
        private void m_numCsdTotalShieldCount_ValueChanged(object sender, EventArgs e)
        {
            if (sender == this.m_numCsd0TotalShieldCount)
            {
                m_settings.Csd0TotalShieldCount = (int)m_numCsd0TotalShieldCount.Value;
                this.UpdateCsd0ShieldCountNumUpDown(false);
            }
            else if (sender == this.m_numCsd1TotalShieldCount)
            {
                m_settings.Csd1TotalShieldCount = (int)m_numCsd1TotalShieldCount.Value;
                this.UpdateCsd1ShieldCountNumUpDown(false);
            }

            // Raised for a change on either spinner.
            m_parameters.OnCsdShieldPinCountChanged();
        }


        # endregion

        # region Update Shield Labels

        /// <summary>
        /// With 2x, the CSD0 shield checkbox names block 0 and the capacitor name becomes Csh0;
        /// without 2x, the generic text and Csh are used. The CSD1 labels always name block 1 and
        /// Csh1, since they are visible only with 2x.
        /// </summary>
        private void UpdateShieldLabels()
        {
            string cshName;

            if (m_settings.Csd2xEnable)
            {
                m_chbCsd0ShieldEnable.Text = String.Format("{0} - {1}", ResourceGen.ShieldElectrodeEnable, ResourceGen.ShieldElectrodeCsdBlock0);
                cshName = "Csh" + "0";
            }
            else
            {
                m_chbCsd0ShieldEnable.Text = ResourceGen.ShieldElectrodeEnable;
                cshName = "Csh";
            }

            // The tank and precharge texts are built from resource formats filled with the chosen
            // capacitor name.
            m_chbCsd0ShieldTankEnable.Text = String.Format(ResourceGen.ShieldTankEnableFmt, cshName);
            m_lblCsd0ShieldPrechargeSource.Text = String.Format(ResourceGen.ShieldTankPrechargeSourceFmt, cshName);

            // label naming for Csh1
            m_chbCsd1ShieldEnable.Text = String.Format("{0} - {1}", ResourceGen.ShieldElectrodeEnable, ResourceGen.ShieldElectrodeCsdBlock1);

            cshName = "Csh1";

            m_chbCsd1ShieldTankEnable.Text = String.Format(ResourceGen.ShieldTankEnableFmt, cshName);
            m_lblCsd1ShieldPrechargeSource.Text = String.Format(ResourceGen.ShieldTankPrechargeSourceFmt, cshName);

        }


        #endregion

        # region Event Handlers

        /// <summary>
        /// Tuning mode decides IsSmartSenseEnabled, so every control with a SmartSense rule is
        /// refreshed, and the sense clock source is reselected from settings.
        /// </summary>
        void m_parameters_CsdTuningModeChanged(object sender, EventArgs e)
        {
            this.UpdateCsdCommonSenseClockEnabledState();
            this.UpdateCsdSenseClockSourceComboBox();
            this.UpdateCsdSenseClockFreqComboBox();
            this.UpdateCsdIdacConfigEnabledState();
            this.UpdateCsdIdacAutoCalibrateEnabledState();
        }

        /// <summary>
        /// Clock changes alter the suggestions, so each list is refilled before its displayed value
        /// is reapplied.
        /// </summary>
        void m_parameters_ClockUpdated(object sender, EventArgs e)
        {
            this.FillCsdModClockFreqComboBox();
            this.UpdateCsdModClockFreqComboBox();
            this.FillCsdSenseClockFreqComboBox();
            this.UpdateCsdSenseClockFreqComboBox();
        }

        /// <summary>
        /// Pin availability changes only the allowed range, so setValue is false: the limits and
        /// error update and the displayed count is not reassigned.
        /// </summary>
        void m_parameters_AvailablePinCountChanged(object sender, EventArgs e)
        {
            this.UpdateCsdTotalShieldCountNumUpDown(CyECsdBlock.CSD0, m_numCsd0TotalShieldCount, false);
            this.UpdateCsdTotalShieldCountNumUpDown(CyECsdBlock.CSD1, m_numCsd1TotalShieldCount, false);
        }

        /// <summary>
        /// Sense clock suggestions depend on the CSD clock configuration, so the list is refilled
        /// and the value redisplayed.
        /// </summary>
        void m_parameters_CsdClockConfigChanged(object sender, EventArgs e)
        {
            this.FillCsdSenseClockFreqComboBox();
            this.UpdateCsdSenseClockFreqComboBox();
        }

        /// <summary>
        /// Widget layout decides HasCsxWidgets and HasCsdWidgets, which the 2x, tank and precharge
        /// rules read.
        /// </summary>
        void m_parameters_WidgetLayoutChanged(Object sender, EventArgs e)
        {
            this.UpdateCsd2xEnabledState();
            this.UpdateCsd0ShieldTankEnabledState();
            this.UpdateCsd1ShieldTankEnabledState();
            this.UpdateCsd0ShieldPrechargeSourceEnabledState();
            this.UpdateCsd1ShieldPrechargeSourceEnabledState();
        }

        # endregion

        # region Dispose

        /// <summary>
        /// Removes the event subscriptions listed here, then disposes the designer components
        /// before the base class runs its own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.m_cbCsdSenseClockSource.Format -= this.m_cbCsdSenseClockSource_Format;
                this.m_cbCsdInactiveSensorConnection.Format -= this.m_cbCsdInactiveSensorConnection_Format;
                this.m_cbCsd0ShieldPrechargeSource.Format -= this.m_cbCsdShieldPrechargeSource_Format;
                this.m_cbCsd0ShieldDelay.Format -= this.m_cbCsdShieldDelay_Format;
                this.m_cbCsd1ShieldPrechargeSource.Format -= this.m_cbCsdShieldPrechargeSource_Format;
                this.m_cbCsd0ShieldSwitchRes.Format -= this.m_cbCsd0ShieldSwitchRes_Format;
                this.m_cbCsd1ShieldDelay.Format -= this.m_cbCsdShieldDelay_Format;

                this.m_cbCsdModClockFreq.KeyPress -= this.FilterFloatingNumbers;
                this.m_cbCsdSenseClockFreq.KeyPress -= this.FilterFloatingNumbers;

                // m_parameters holds references to these handlers, which would keep this tab
                // reachable and let it be called after disposal.
                this.m_parameters.CsdTuningModeChanged -= this.m_parameters_CsdTuningModeChanged;
                this.m_parameters.ClockUpdated -= this.m_parameters_ClockUpdated;
                this.m_parameters.AvailablePinCountChanged -= this.m_parameters_AvailablePinCountChanged;
                this.m_parameters.CsdClockConfigChanged -= this.m_parameters_CsdClockConfigChanged;
                this.m_parameters.WidgetLayoutChanged -= this.m_parameters_WidgetLayoutChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
