/*
 * A Windows Forms tab for CSX scan settings: the mod clock frequency, the Tx clock source and
 * frequency (common or per widget), max fingers, IDAC auto-calibration and 2x mode. The
 * constructor fills the lists from m_clockQuery, hides rows for unsupported features and
 * subscribes to m_parameters events. UpdateUI pushes m_settings into the controls. Control
 * handlers write user changes back into m_settings and raise notifications on m_parameters. Those
 * notifications can return as ClockUpdated, CsxClockConfigChanged, WidgetLayoutChanged or
 * MultiFreqScanEnableChanged, which refresh this tab. Each frequency box's text is parsed and
 * checked by m_clockQuery, with the error shown through SetError and the achieved frequency shown
 * beside the box.
 */
namespace CapSense_P4_v3_0.Tabs
{
    public class CyCsxTab : CyTabBase
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the max-fingers, 2x and IDAC auto-calibrate controls; it is moved up when the Tx
        /// clock source row is hidden in FillCsxTxClockSourceComboBox.
        /// </summary>
        private System.Windows.Forms.Panel m_panelMisc;
        private System.Windows.Forms.Label m_lblCsxMaxFingers;
        private System.Windows.Forms.CheckBox m_chbCsx2xEnable;
        private System.Windows.Forms.ComboBox m_cbCsxMaxFingers;
        private System.Windows.Forms.CheckBox m_chbCsxIdacAutoCalibrateEnable;
        private System.Windows.Forms.GroupBox m_gbScanSettings;
        private System.Windows.Forms.Label m_txtActualCsxTxClockFreq;
        private System.Windows.Forms.Label m_lblActualCsxTxClockFreq;
        private System.Windows.Forms.CheckBox m_chbCsxCommonTxClockEnable;
        private System.Windows.Forms.ComboBox m_cbCsxTxClockFreq;
        private System.Windows.Forms.Label m_lblCsxModClockFreq;
        private System.Windows.Forms.Label m_lblCsxTxClockFreq;
        private System.Windows.Forms.ComboBox m_cbCsxModClockFreq;
        private System.Windows.Forms.ComboBox m_cbCsxTxClockSource;
        private System.Windows.Forms.Label m_lblCsxTxClockSource;
        private System.Windows.Forms.Label m_txtActualCsxModClockFreq;
        private System.Windows.Forms.Label m_lblActualCsxModClockFreq;
        /// <summary>
        /// Read-only box laid over m_cbCsxMaxFingers at the same position and size;
        /// UpdateCsxMaxFingersEnabledState shows exactly one of the two.
        /// </summary>
        private System.Windows.Forms.TextBox m_txtCsxMaxFingers;

        public CyCsxTab(CyParameters parameters) : base(parameters)
        {
            // Must run first: the Fill and Hide calls and the event hookups below all use the
            // controls it creates.
            InitializeComponent();

            //
            // Local initialization
            //
            FillCsxModClockFreqComboBox();
            // When there is no Tx clock source, this hides that row and shifts m_panelMisc, so it
            // runs once here and never on refresh.
            FillCsxTxClockSourceComboBox();
            FillCsxTxClockFreqComboBox();
            FillCsxMaxFingersComboBox();

            //
            // Feature enabling
            //
            if (!CyFeatureSet.IsFeatureSupported(CyEFeature.CsxTouchpad))
            {
                // Without touchpad support the label, combo and overlay box are hidden, and
                // UpdateCsxMaxFingersEnabledState then leaves them alone.
                CyGuiExtensions.HideControls(
                     m_panelMisc,
                    m_lblCsxMaxFingers, m_cbCsxMaxFingers, m_txtCsxMaxFingers);
            }

            if (!CyFeatureSet.IsFeatureSupported(CyEFeature.Csx2x))
            {
                CyGuiExtensions.HideControls(m_panelMisc, m_chbCsx2xEnable);
            }

            //
            // Set event handlers
            //
            m_cbCsxTxClockSource.Format += new System.Windows.Forms.ListControlConvertEventHandler(m_cbCsxTxClockSource_Format);
            // Only the two editable frequency combos need the inherited key filter; the source and
            // fingers combos are DropDownList and take no typed text.
            m_cbCsxModClockFreq.KeyPress += new System.Windows.Forms.KeyPressEventHandler(FilterFloatingNumbers);
            m_cbCsxTxClockFreq.KeyPress += new System.Windows.Forms.KeyPressEventHandler(FilterFloatingNumbers);

            // These subscriptions let m_parameters reach this tab until Dispose removes them, so
            // each one added here needs a matching removal there.
            m_parameters.ClockUpdated += new System.EventHandler(m_parameters_ClockUpdated);
            m_parameters.CsxClockConfigChanged += new System.EventHandler(m_parameters_CsxClockConfigChanged);
            m_parameters.WidgetLayoutChanged += new System.EventHandler(m_parameters_WidgetLayoutChanged);
            m_parameters.MultiFreqScanEnableChanged += new System.EventHandler(m_parameters_MultiFreqScanEnableChanged);
        }

        #region UpdateUI

        /// <summary>
        /// Each assignment fires the control's own change handler when the value differs, so the
        /// handlers write the same values back and raise their m_parameters notifications. For
        /// example, the check boxes raise OnCsxCommonTxClockChanged and
        /// OnIdacAutoCalibrateEnableChanged.
        /// </summary>
        public override void UpdateUI()
        {
            UpdateCsxModClockFreqComboBox();
            UpdateCsxTxClockSourceComboBox();

            m_chbCsxCommonTxClockEnable.Checked = m_settings.CsxCommonTxClockEnable;
            UpdateCsxTxClockFreqComboBox();
            
            // Matching is by Equals on the boxed ints put in by FillCsxMaxFingersComboBox, so the
            // stored count must be an int of that list to be selected.
            m_cbCsxMaxFingers.SelectedItem = m_settings.CsxMaxFingers;
            m_chbCsxIdacAutoCalibrateEnable.Checked = m_settings.CsxIdacAutoCalibrateEnable;
            m_chbCsx2xEnable.Checked = m_settings.Csx2xEnable;

            // Run last so enable and visibility reflect the values just loaded;
            // UpdateCsx2xEnabledState reads Csx2xEnable.
            UpdateCsxMaxFingersEnabledState();
            UpdateCsx2xEnabledState();
        }
        #endregion

        #region Mod clock frequency
        /// <summary>
        /// Fills the mod clock frequency combo box.
        /// </summary>
        private void FillCsxModClockFreqComboBox()
        {
            // Refilled on ClockUpdated because the suggestions come from m_clockQuery.
            CyGuiExtensions.FillCollection(m_cbCsxModClockFreq, m_clockQuery.SuggestedModClockFreqs);
        }

        /// <summary>
        /// Updates the mod clock frequency combo box.
        /// </summary>
        private void UpdateCsxModClockFreqComboBox()
        {
            // A setting of zero or below means there is no mod clock value, so the box shows NA
            // and is disabled.
            if (m_settings.CsxModClockFreq > 0)
            {
                m_cbCsxModClockFreq.Text = m_settings.CsxModClockFreq.ToString();
                m_cbCsxModClockFreq.Enabled = true;
            }
            else
            {
                m_cbCsxModClockFreq.Text = ResourceGen.NA;
                m_cbCsxModClockFreq.Enabled = false;
            }
            // Setting Text fires TextChanged and setting Enabled fires EnabledChanged only when
            // the value changes, and Text is set before Enabled. This trailing call recomputes the
            // error and actual label with the final state either way.
            ValidateCsxModClockFreqComboBox(false);
        }

        /// <summary>
        /// Validates the mod clock frequency combo box.
        /// </summary>
        /// <param name="setValue">if set to <c>true</c> then new value will be set</param>
        private void ValidateCsxModClockFreqComboBox(bool setValue)
        {
            // Starting from Ok and NA means a disabled box clears any earlier error and shows NA
            // as the actual value.
            NorleNo.Extensions.Common.CyCustErr err = NorleNo.Extensions.Common.CyCustErr.Ok;

            string actVal = ResourceGen.NA;

            if (m_cbCsxModClockFreq.Enabled)
            {
                double text;
                // TryParse uses the current culture, so the decimal separator follows the user's
                // locale.
                if (double.TryParse(m_cbCsxModClockFreq.Text, out text))
                {
                    err = m_clockQuery.CheckValidCsxModClockFreq(text);
                    if(err.IsOk)
                    {
                        // setValue is true only from TextChanged, which also fires for the Text
                        // assignments in UpdateCsxModClockFreqComboBox; invalid or unparsable text
                        // is never stored.
                        if (setValue)
                        {
                            m_settings.CsxModClockFreq = text;
                            // Raised after the setting is stored, so listeners see the new
                            // frequency.
                            m_parameters.OnCsxClockConfigChanged();
                        }

                        // Read after the setting is stored; a result of zero or below keeps the NA
                        // text.
                        if (m_clockQuery.ActualCsxModClockFreq > 0)
                        {
                            actVal = m_clockQuery.ActualCsxModClockFreq.ToString();
                        }
                    }
                }
                else
                {
                    err = new NorleNo.Extensions.Common.CyCustErr(ResourceGen.InputParseErr);
                }
            }
            m_txtActualCsxModClockFreq.Text = actVal;
            // SetError gets Ok whenever the box is disabled or the value passed, replacing any
            // message from an earlier failure.
            SetError(m_cbCsxModClockFreq, err);
        }

        private void m_cbCsxModClockFreq_TextChanged(object sender, System.EventArgs e)
        {
            ValidateCsxModClockFreqComboBox(true);
        }

        /// <summary>
        /// Enabling or disabling only rechecks; nothing is stored.
        /// </summary>
        private void m_cbCsxModClockFreq_EnabledChanged(object sender, System.EventArgs e)
        {
            ValidateCsxModClockFreqComboBox(false);
        }

        #endregion

        #region Csx Tx clock source

        /// <summary>
        /// Fills the Csx tx clock source combo box.
        /// </summary>
        private void FillCsxTxClockSourceComboBox()
        {
            if (m_clockQuery.HasCsxTxClockSource())
            {
                m_cbCsxTxClockSource.Items.Clear();
                // Only sources the clock query accepts are listed, in the order GetClockSources
                // returns them; Clear keeps a repeat call from duplicating items.
                foreach (CyEClockSource cs in CyFormat.GetClockSources())
                {
                    if (m_clockQuery.IsSupportedCsxTxClockSource(cs))
                    {
                        m_cbCsxTxClockSource.Items.Add(cs);
                    }
                }
            }
            else
            {
                // Widget doesn't have a Csx Tx clock source terminal. Hide Csx Tx clock source
                int height = CyGuiExtensions.HideControls(m_gbScanSettings,
                    m_lblCsxTxClockSource, m_cbCsxTxClockSource);

                // The panel moves up by the height HideControls returns, so no gap is left where
                // the hidden row was.
                m_panelMisc.Top -= height;
            }
        }

        /// <summary>
        /// Updates the Csx tx clock source combo box
        /// </summary>
        /// <param name="setValue">whether the displayed value is also set internally</param>
        private void UpdateCsxTxClockSourceComboBox(bool setValue = true)
        {
            // Does nothing when the Tx clock source row was hidden by
            // FillCsxTxClockSourceComboBox.
            if (m_clockQuery.HasCsxTxClockSource())
            {
                // False when called from the combo's own SelectedIndexChanged, where selecting the
                // item again would only re-enter that handler.
                if (setValue)
                {
                    CyEClockSource src = m_settings.CsxTxClockSource;

                    // An unsupported stored source is not selected, so the combo keeps whatever it
                    // showed before.
                    if (m_clockQuery.IsSupportedCsxTxClockSource(src))
                    {
                        m_cbCsxTxClockSource.SelectedItem = src;
                    }
                }

                NorleNo.Extensions.Common.CyCustErr err = m_clockQuery.CheckValidCsxTxClockSource();
                SetError(m_cbCsxTxClockSource, err);
            }
        }

        /// <summary>
        /// Handles the Format event of the m_cbCsxTxClockSource control.
        /// </summary>
        private void m_cbCsxTxClockSource_Format(object sender, System.Windows.Forms.ListControlConvertEventArgs e)
        {
            // Items are only CyEClockSource values, so the cast holds; the list shows CyFormat's
            // text while each item stays the enum.
            e.Value = CyFormat.ClockSourceFormat((CyEClockSource)e.ListItem);
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the m_cbCsxTxClockSource control.
        /// </summary>
        private void m_cbCsxTxClockSource_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Stored first, so CheckValidCsxTxClockSource and the OnCsxClockConfigChanged
            // listeners see the new source.
            m_settings.CsxTxClockSource = (CyEClockSource)m_cbCsxTxClockSource.SelectedItem;
            UpdateCsxTxClockSourceComboBox(false);
            m_parameters.OnCsxClockConfigChanged();
        }

        #endregion

        #region Csx Tx clock frequency
        /// <summary>
        /// Handles the CheckedChanged event of the m_chbCsxCommonClockEnable control.
        /// The user can select whether to use common sensor-driving clock for all widgets or set it per widget.
        /// </summary>
        private void m_chbCsxCommonTxClockEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            // Stored before refreshing because UpdateCsxTxClockFreqComboBox reads
            // CsxCommonTxClockEnable to choose between the per-widget text and the common
            // frequency.
            m_settings.CsxCommonTxClockEnable = m_chbCsxCommonTxClockEnable.Checked;
            UpdateCsxTxClockFreqComboBox();
            m_parameters.OnCsxCommonTxClockChanged();
        }

        /// <summary>
        /// Fills the combo box with sensor-driving frequency values.
        /// </summary>
        private void FillCsxTxClockFreqComboBox()
        {
            CyGuiExtensions.FillCollection(m_cbCsxTxClockFreq, m_clockQuery.SuggestedTxClockFreqs);
        }

        /// <summary>
        /// Updates the combo box for sensor-driving frequency.
        /// </summary>
        private void UpdateCsxTxClockFreqComboBox()
        {
            bool enabled = true;

            // In case multi-scan is enabled, we don't allow it to be modifiable.
            if (m_settings.MultiFreqScanEnable)
            {
                // The box is locked when the actual Tx frequency equals the multi-scan one.
                // Example: actual 1500 and multi-scan 1500 differ by less than 1E-5, so enabled
                // becomes false; with 1500 against 1400 it stays editable.
                double msf = m_clockQuery.ActualCsxTxClockFreq;
                if (msf > 0)
                {
                    double multiScanFreq = m_clockQuery.GetMultiScanCsxTxClockFreq();
                    if (System.Math.Abs(msf - multiScanFreq) < 1E-5)
                    {
                        enabled = false;
                    }
                }
            }

            // This chain can only clear enabled. Per-widget mode and a non-positive frequency
            // disable the box, and a multi-scan lock from above survives the branch that shows a
            // positive frequency.
            if (!m_settings.CsxCommonTxClockEnable)
            {
                enabled = false;
                m_cbCsxTxClockFreq.Text = ResourceGen.SetPerWidget;
            }
            else if (m_settings.CsxTxClockFreq > 0)
            {
                m_cbCsxTxClockFreq.Text = m_settings.CsxTxClockFreq.ToString();
            }
            else
            {
                m_cbCsxTxClockFreq.Text = ResourceGen.NA;
                enabled = false;
            }

            // The label and the actual-frequency pair follow the combo, so the whole row greys out
            // together.
            m_lblCsxTxClockFreq.Enabled = enabled;
            m_cbCsxTxClockFreq.Enabled = enabled;
            m_lblActualCsxTxClockFreq.Enabled = enabled;
            m_txtActualCsxTxClockFreq.Enabled = enabled;

            // Same reason as in UpdateCsxModClockFreqComboBox: Text and Enabled changes have
            // already fired validations, and this one uses the final Enabled state.
            ValidateCsxTxClockFreqComboBox(false);
        }

        /// <summary>
        /// Validates the combo-box for CapSense sensor driving frequency.
        /// </summary>
        /// <param name="setValue">iff set to <c>true</c> then user has changed displayed text</param>
        private void ValidateCsxTxClockFreqComboBox(bool setValue)
        {
            NorleNo.Extensions.Common.CyCustErr err = NorleNo.Extensions.Common.CyCustErr.Ok;
            string actVal = ResourceGen.NA;
            // A disabled box, for example in per-widget mode, gets no error and shows NA as the
            // actual value.
            if (m_cbCsxTxClockFreq.Enabled)
            {
                double text;
                if (double.TryParse(m_cbCsxTxClockFreq.Text, out text))
                {
                    err = m_clockQuery.CheckValidCsxTxClockFreq(text);
                    if (err.IsOk)
                    {
                        if (setValue)
                        {
                            m_settings.CsxTxClockFreq = text;
                            // Unlike the mod clock, a Tx frequency edit raises
                            // OnCsxCommonTxClockChanged, the same notification as toggling the
                            // common-clock check box.
                            m_parameters.OnCsxCommonTxClockChanged();
                        }

                        if (m_clockQuery.ActualCsxTxClockFreq > 0)
                        {
                            actVal = m_clockQuery.ActualCsxTxClockFreq.ToString();
                        }
                    }
                }
                else
                {
                    err = new NorleNo.Extensions.Common.CyCustErr("Input string is not in a correct format");
                }
            }
            m_txtActualCsxTxClockFreq.Text = actVal;
            SetError(m_cbCsxTxClockFreq, err);
        }

        private void m_cbCsxTxClockFreq_TextChanged(object sender, System.EventArgs e)
        {
            ValidateCsxTxClockFreqComboBox(true);
        }

        private void m_cbCsxTxClockFreq_EnabledChanged(object sender, System.EventArgs e)
        {
            ValidateCsxTxClockFreqComboBox(false);
        }
        #endregion

        #region Max Fingers
        /// <summary>
        /// Fills the max fingers combo box.
        /// </summary>
        private void FillCsxMaxFingersComboBox()
        {
            // Items are boxed ints, which m_cbCsxMaxFingers_SelectedIndexChanged unboxes.
            CyGuiExtensions.FillCollection(m_cbCsxMaxFingers, CyConst.R_CSX_FINGERS_AVAIL);
            // With AutoSize off, the text box takes the combo's height instead of one set by its
            // font, so the overlay covers the combo exactly.
            m_txtCsxMaxFingers.AutoSize = false;
            m_txtCsxMaxFingers.Location = m_cbCsxMaxFingers.Location;
            m_txtCsxMaxFingers.Size = m_cbCsxMaxFingers.Size;
        }

        /// <summary>
        /// Updates the enable state of the max fingers widgets.
        /// When max fingers is not supported, "N/A" is shown instead of the combo box.
        /// </summary>
        private void UpdateCsxMaxFingersEnabledState()
        {
            // Without touchpad support the constructor has already hid these controls. Otherwise
            // IsCsxMaxFingersSupported picks either the editable combo or the read-only box, with
            // the label greyed for the latter.
            if (CyFeatureSet.IsFeatureSupported(CyEFeature.CsxTouchpad))
            {
                bool enabled = m_parameters.IsCsxMaxFingersSupported();
                m_lblCsxMaxFingers.Enabled = enabled;
                m_cbCsxMaxFingers.Visible = enabled;
                m_txtCsxMaxFingers.Visible = !enabled;
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the m_cbCsxMaxFingers control.
        /// </summary>
        private void m_cbCsxMaxFingers_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The unbox requires int items, as FillCsxMaxFingersComboBox supplies.
            m_settings.CsxMaxFingers = (int)m_cbCsxMaxFingers.SelectedItem;
        }
        #endregion

        #region Csx Idac auto calibrate enable
        /// <summary>
        /// Handles the CheckedChanged event of the m_chbCsxIdacAutoCalibrateEnable control.
        /// </summary>
        private void m_chbCsxIdacAutoCalibrateEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            m_settings.CsxIdacAutoCalibrateEnable = m_chbCsxIdacAutoCalibrateEnable.Checked;
            // Raised after the setting is stored, so listeners read the new state.
            m_parameters.OnIdacAutoCalibrateEnableChanged();
        }
        #endregion

        #region Csx2x enable
        /// <summary>
        /// Updates the enable state of the check box for csx2x enable.
        /// </summary>
        private void UpdateCsx2xEnabledState()
        {
            bool enabled = true;
            string err = string.Empty;

            // With fewer than two blocks, 2x is flagged as unsupported. Example: BlockCount 1 with
            // Csx2xEnable true keeps the box enabled and shows Csx2xUnsupported so the user can
            // clear it. After unchecking, the handler calls here again, the box is disabled and
            // err stays empty.
            if (m_toolQuery.BlockCount < 2)
            {
                if (m_settings.Csx2xEnable)
                {
                    err = ResourceGen.Csx2xUnsupported;
                }
                else
                {
                    enabled = false;
                }
            }

            m_chbCsx2xEnable.Enabled = enabled;
            SetError(m_chbCsx2xEnable, err);
        }

        private void m_chbCsx2xEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            // Stored before UpdateCsx2xEnabledState, which reads Csx2xEnable; OnSlotLayoutChanged
            // then informs listeners of the change.
            m_settings.Csx2xEnable = m_chbCsx2xEnable.Checked;
            UpdateCsx2xEnabledState();
            m_parameters.OnSlotLayoutChanged();
        }
        #endregion

        #region Event handling
        /// <summary>
        /// Handles the ClockUpdated event of the m_parameters control.
        /// When the clocks are changed, this tab needs to be updated.
        /// </summary>
        private void m_parameters_ClockUpdated(object sender, System.EventArgs e)
        {
            // Both suggestion lists are rebuilt before their displays are refreshed, so the new
            // clock's values are offered and rechecked.
            FillCsxModClockFreqComboBox();
            UpdateCsxModClockFreqComboBox();

            FillCsxTxClockFreqComboBox();
            UpdateCsxTxClockFreqComboBox();
        }

        /// <summary>
        /// Handles the CsxClockConfigChanged event of the m_parameters control.
        /// When any changes (e.g., TxClockSource) in clock configuration is made,
        /// Csx Tx frequency needs to be updated. 
        /// </summary>
        private void m_parameters_CsxClockConfigChanged(object sender, System.EventArgs e)
        {
            // Only the Tx frequency list and display are rebuilt; the mod clock entry stays as it
            // is.
            FillCsxTxClockFreqComboBox();
            UpdateCsxTxClockFreqComboBox();
        }

        /// <summary>
        /// Handles the WidgetLayoutChanged event of the m_parameters control.
        /// When any changes in widget's layout is made, the max fingers widget need to update
        /// each time to know whether to show its combo box, or the "N/A" text box.
        /// </summary>
        private void m_parameters_WidgetLayoutChanged(object sender, System.EventArgs e)
        {
            // The layout decides IsCsxMaxFingersSupported, so the combo and overlay swap may
            // change here.
            UpdateCsxMaxFingersEnabledState();
        }

        /// <summary>
        /// Handles the MultiFreqScanEnableChanged event of the m_parameters control.
        /// </summary>
        private void m_parameters_MultiFreqScanEnableChanged(object sender, System.EventArgs e)
        {
            // The multi-scan lock in UpdateCsxTxClockFreqComboBox depends on MultiFreqScanEnable.
            UpdateCsxTxClockFreqComboBox();
        }
        #endregion

        #region Cleanup

        protected override void Dispose(bool disposing)
        {
            // Removing with new delegate instances works because delegates compare equal by target
            // and method. This list must mirror the constructor's subscriptions, while handlers
            // wired in InitializeComponent on child controls are left in place.
            if (disposing)
            {
                //
                // Remove event handlers
                //
                m_cbCsxTxClockSource.Format -= new System.Windows.Forms.ListControlConvertEventHandler(m_cbCsxTxClockSource_Format);
                m_cbCsxModClockFreq.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(FilterFloatingNumbers);
                m_cbCsxTxClockFreq.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(FilterFloatingNumbers);

                m_parameters.ClockUpdated -= new System.EventHandler(m_parameters_ClockUpdated);
                m_parameters.CsxClockConfigChanged -= new System.EventHandler(m_parameters_CsxClockConfigChanged);
                m_parameters.WidgetLayoutChanged -= new System.EventHandler(m_parameters_WidgetLayoutChanged);
                m_parameters.MultiFreqScanEnableChanged -= new System.EventHandler(m_parameters_MultiFreqScanEnableChanged);

                if(components != null)
                {
                   components.Dispose();
                }
            }
            // Runs in both paths so the base class releases its own resources.
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyCsxTab));
            this.m_panelMisc = new System.Windows.Forms.Panel();
            this.m_lblCsxMaxFingers = new System.Windows.Forms.Label();
            this.m_chbCsx2xEnable = new System.Windows.Forms.CheckBox();
            this.m_cbCsxMaxFingers = new System.Windows.Forms.ComboBox();
            this.m_chbCsxIdacAutoCalibrateEnable = new System.Windows.Forms.CheckBox();
            this.m_txtCsxMaxFingers = new System.Windows.Forms.TextBox();
            this.m_gbScanSettings = new System.Windows.Forms.GroupBox();
            this.m_txtActualCsxModClockFreq = new System.Windows.Forms.Label();
            this.m_lblActualCsxModClockFreq = new System.Windows.Forms.Label();
            this.m_txtActualCsxTxClockFreq = new System.Windows.Forms.Label();
            this.m_lblActualCsxTxClockFreq = new System.Windows.Forms.Label();
            this.m_chbCsxCommonTxClockEnable = new System.Windows.Forms.CheckBox();
            this.m_cbCsxTxClockFreq = new System.Windows.Forms.ComboBox();
            this.m_lblCsxModClockFreq = new System.Windows.Forms.Label();
            this.m_lblCsxTxClockFreq = new System.Windows.Forms.Label();
            this.m_cbCsxModClockFreq = new System.Windows.Forms.ComboBox();
            this.m_cbCsxTxClockSource = new System.Windows.Forms.ComboBox();
            this.m_lblCsxTxClockSource = new System.Windows.Forms.Label();
            this.m_panelMisc.SuspendLayout();
            this.m_gbScanSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelMisc
            // 
            this.m_panelMisc.Controls.Add(this.m_lblCsxMaxFingers);
            this.m_panelMisc.Controls.Add(this.m_chbCsx2xEnable);
            this.m_panelMisc.Controls.Add(this.m_cbCsxMaxFingers);
            this.m_panelMisc.Controls.Add(this.m_chbCsxIdacAutoCalibrateEnable);
            this.m_panelMisc.Controls.Add(this.m_txtCsxMaxFingers);
            resources.ApplyResources(this.m_panelMisc, "m_panelMisc");
            this.m_panelMisc.Name = "m_panelMisc";
            // 
            // m_lblCsxMaxFingers
            // 
            resources.ApplyResources(this.m_lblCsxMaxFingers, "m_lblCsxMaxFingers");
            this.m_lblCsxMaxFingers.Name = "m_lblCsxMaxFingers";
            this.m_lblCsxMaxFingers.Tag = "CsxMaxFingers";
            // 
            // m_chbCsx2xEnable
            // 
            resources.ApplyResources(this.m_chbCsx2xEnable, "m_chbCsx2xEnable");
            this.m_chbCsx2xEnable.Name = "m_chbCsx2xEnable";
            this.m_chbCsx2xEnable.Tag = "Csx2xEnable";
            this.m_chbCsx2xEnable.UseVisualStyleBackColor = true;
            this.m_chbCsx2xEnable.CheckedChanged += new System.EventHandler(this.m_chbCsx2xEnable_CheckedChanged);
            // 
            // m_cbCsxMaxFingers
            // 
            this.m_cbCsxMaxFingers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsxMaxFingers.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsxMaxFingers, "m_cbCsxMaxFingers");
            this.m_cbCsxMaxFingers.Name = "m_cbCsxMaxFingers";
            this.m_cbCsxMaxFingers.Tag = "CsxMaxFingers";
            this.m_cbCsxMaxFingers.SelectedIndexChanged += new System.EventHandler(this.m_cbCsxMaxFingers_SelectedIndexChanged);
            // 
            // m_chbCsxIdacAutoCalibrateEnable
            // 
            resources.ApplyResources(this.m_chbCsxIdacAutoCalibrateEnable, "m_chbCsxIdacAutoCalibrateEnable");
            this.m_chbCsxIdacAutoCalibrateEnable.Name = "m_chbCsxIdacAutoCalibrateEnable";
            this.m_chbCsxIdacAutoCalibrateEnable.Tag = "CsxIdacAutoCalibrateEnable";
            this.m_chbCsxIdacAutoCalibrateEnable.UseVisualStyleBackColor = true;
            this.m_chbCsxIdacAutoCalibrateEnable.CheckedChanged += new System.EventHandler(this.m_chbCsxIdacAutoCalibrateEnable_CheckedChanged);
            // 
            // m_txtCsxMaxFingers
            // 
            resources.ApplyResources(this.m_txtCsxMaxFingers, "m_txtCsxMaxFingers");
            this.m_txtCsxMaxFingers.Name = "m_txtCsxMaxFingers";
            this.m_txtCsxMaxFingers.ReadOnly = true;
            this.m_txtCsxMaxFingers.TabStop = false;
            this.m_txtCsxMaxFingers.Tag = "CsxMaxFingers";
            // 
            // m_gbScanSettings
            // 
            this.m_gbScanSettings.Controls.Add(this.m_txtActualCsxModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblActualCsxModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_txtActualCsxTxClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblActualCsxTxClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_chbCsxCommonTxClockEnable);
            this.m_gbScanSettings.Controls.Add(this.m_cbCsxTxClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsxModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsxTxClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_cbCsxModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_cbCsxTxClockSource);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsxTxClockSource);
            resources.ApplyResources(this.m_gbScanSettings, "m_gbScanSettings");
            this.m_gbScanSettings.Name = "m_gbScanSettings";
            this.m_gbScanSettings.TabStop = false;
            // 
            // m_txtActualCsxModClockFreq
            // 
            resources.ApplyResources(this.m_txtActualCsxModClockFreq, "m_txtActualCsxModClockFreq");
            this.m_txtActualCsxModClockFreq.Name = "m_txtActualCsxModClockFreq";
            this.m_txtActualCsxModClockFreq.Tag = "CsxModClockActualFreq";
            // 
            // m_lblActualCsxModClockFreq
            // 
            resources.ApplyResources(this.m_lblActualCsxModClockFreq, "m_lblActualCsxModClockFreq");
            this.m_lblActualCsxModClockFreq.Name = "m_lblActualCsxModClockFreq";
            this.m_lblActualCsxModClockFreq.Tag = "CsxModClockActualFreq";
            // 
            // m_txtActualCsxTxClockFreq
            // 
            resources.ApplyResources(this.m_txtActualCsxTxClockFreq, "m_txtActualCsxTxClockFreq");
            this.m_txtActualCsxTxClockFreq.Name = "m_txtActualCsxTxClockFreq";
            this.m_txtActualCsxTxClockFreq.Tag = "CsxTxClockActualFreq";
            // 
            // m_lblActualCsxTxClockFreq
            // 
            resources.ApplyResources(this.m_lblActualCsxTxClockFreq, "m_lblActualCsxTxClockFreq");
            this.m_lblActualCsxTxClockFreq.Name = "m_lblActualCsxTxClockFreq";
            this.m_lblActualCsxTxClockFreq.Tag = "CsxTxClockActualFreq";
            // 
            // m_chbCsxCommonTxClockEnable
            // 
            resources.ApplyResources(this.m_chbCsxCommonTxClockEnable, "m_chbCsxCommonTxClockEnable");
            this.m_chbCsxCommonTxClockEnable.Name = "m_chbCsxCommonTxClockEnable";
            this.m_chbCsxCommonTxClockEnable.Tag = "CsxCommonTxClockEnable";
            this.m_chbCsxCommonTxClockEnable.UseVisualStyleBackColor = true;
            this.m_chbCsxCommonTxClockEnable.CheckedChanged += new System.EventHandler(this.m_chbCsxCommonTxClockEnable_CheckedChanged);
            // 
            // m_cbCsxTxClockFreq
            // 
            this.m_cbCsxTxClockFreq.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsxTxClockFreq, "m_cbCsxTxClockFreq");
            this.m_cbCsxTxClockFreq.Name = "m_cbCsxTxClockFreq";
            this.m_cbCsxTxClockFreq.Tag = "CsxTxClockFreq";
            this.m_cbCsxTxClockFreq.EnabledChanged += new System.EventHandler(this.m_cbCsxTxClockFreq_EnabledChanged);
            this.m_cbCsxTxClockFreq.TextChanged += new System.EventHandler(this.m_cbCsxTxClockFreq_TextChanged);
            // 
            // m_lblCsxModClockFreq
            // 
            resources.ApplyResources(this.m_lblCsxModClockFreq, "m_lblCsxModClockFreq");
            this.m_lblCsxModClockFreq.Name = "m_lblCsxModClockFreq";
            this.m_lblCsxModClockFreq.Tag = "CsxModClockFreq";
            // 
            // m_lblCsxTxClockFreq
            // 
            resources.ApplyResources(this.m_lblCsxTxClockFreq, "m_lblCsxTxClockFreq");
            this.m_lblCsxTxClockFreq.Name = "m_lblCsxTxClockFreq";
            this.m_lblCsxTxClockFreq.Tag = "CsxTxClockFreq";
            // 
            // m_cbCsxModClockFreq
            // 
            this.m_cbCsxModClockFreq.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsxModClockFreq, "m_cbCsxModClockFreq");
            this.m_cbCsxModClockFreq.Name = "m_cbCsxModClockFreq";
            this.m_cbCsxModClockFreq.Tag = "CsxModClockFreq";
            this.m_cbCsxModClockFreq.EnabledChanged += new System.EventHandler(this.m_cbCsxModClockFreq_EnabledChanged);
            this.m_cbCsxModClockFreq.TextChanged += new System.EventHandler(this.m_cbCsxModClockFreq_TextChanged);
            // 
            // m_cbCsxTxClockSource
            // 
            this.m_cbCsxTxClockSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsxTxClockSource.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsxTxClockSource, "m_cbCsxTxClockSource");
            this.m_cbCsxTxClockSource.Name = "m_cbCsxTxClockSource";
            this.m_cbCsxTxClockSource.Tag = "CsxTxClockSource";
            this.m_cbCsxTxClockSource.SelectedIndexChanged += new System.EventHandler(this.m_cbCsxTxClockSource_SelectedIndexChanged);
            // 
            // m_lblCsxTxClockSource
            // 
            resources.ApplyResources(this.m_lblCsxTxClockSource, "m_lblCsxTxClockSource");
            this.m_lblCsxTxClockSource.Name = "m_lblCsxTxClockSource";
            this.m_lblCsxTxClockSource.Tag = "CsxTxClockSource";
            // 
            // CyCsxTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_panelMisc);
            this.Controls.Add(this.m_gbScanSettings);
            this.DoubleBuffered = true;
            this.Name = "CyCsxTab";
            this.m_panelMisc.ResumeLayout(false);
            this.m_panelMisc.PerformLayout();
            this.m_gbScanSettings.ResumeLayout(false);
            this.m_gbScanSettings.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
