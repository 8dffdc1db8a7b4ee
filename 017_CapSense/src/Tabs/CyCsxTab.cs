/*
 * Edits the CSX scan settings in a Windows Forms tab: modulator clock frequency, Tx clock source,
 * common Tx clock frequency, inactive sensor connection, maximum fingers, IDAC auto-calibration
 * and the 2x option. The constructor fills the lists from m_clockQuery and constants and
 * subscribes to m_parameters events, so UpdateUI can later select stored values out of filled
 * lists. User edits go through handlers that write m_settings, raise a notification on
 * m_parameters and revalidate the dependent controls. Events coming from m_parameters refill or
 * refresh only the controls whose contents depend on them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense.Tabs
{
    // CyCsxTab
    public class CyCsxTab : CyTabBase
    {
        /// <summary>
        /// Lists are filled once here; values are not selected until UpdateUI copies m_settings
        /// into the controls.
        /// </summary>
        public CyCsxTab(CyParameters parameters)
            : base(parameters)
        {
            InitializeComponent();

            // Fill combo boxes;
            FillCsxModClockFreqComboBox();
            // When the device has no Tx clock source, this call hides that row and moves
            // m_panelMisc up by the freed height instead of filling the list.
            FillCsxTxClockSourceComboBox();
            FillCsxTxClockFreqComboBox();
            FillCsxInactiveSensorConnectionComboBox();
            FillCsxMaxFingersComboBox();
            
            // hide CSX 2x Enable checkbox if not supported
            if (!m_parameters.IsFeatureSupported(CyEFeature.Csx2x)) 
                CyGuiExtensions.HideControls(m_panelMisc, m_chbCsx2xEnable);
 
            // Delegate setups
            m_cbCsxTxClockSource.Format += new ListControlConvertEventHandler(m_cbCsxTxClockSource_Format);
            // Both handlers turn boxed enum items into display text; the stored item stays the
            // enum value, so SelectedItem can be cast straight back.
            m_cbCsxInactiveSensorConnection.Format += new ListControlConvertEventHandler(m_cbCsxInactiveSensorConnection_Format);

            // Key press setups
            m_cbCsxModClockFreq.KeyPress += new KeyPressEventHandler(FilterFloatingNumbers);
            // Only the two frequency combo boxes are editable (not DropDownList), so only their
            // typed keys are filtered before the text is parsed as a double.
            m_cbCsxTxClockFreq.KeyPress += new KeyPressEventHandler(FilterFloatingNumbers);

            // Hook handlers
            m_parameters.ClockUpdated += new EventHandler(m_parameters_ClockUpdated);
            // Change handlers for the controls themselves are wired in InitializeComponent; these
            // are the outside notifications that can invalidate what the tab shows.
            m_parameters.ClockConfigChanged += new EventHandler(m_parameters_ClockConfigChanged);
            m_parameters.WidgetLayoutChanged += new EventHandler(m_parameters_WidgetLayoutChanged);
            m_parameters.WidgetClockParamChanged += new EventHandler(m_parameters_WidgetClockParamChanged);
            m_parameters.MultiFreqScanEnableChanged += new EventHandler(m_parameters_MultiFreqScanEnableChanged);
        }

        /// <summary>
        /// Setting Checked or SelectedItem fires the matching change handler, which writes the same
        /// value back to m_settings and raises its notification.
        /// </summary>
        public override void UpdateUI()
        {
            UpdateCsxModClockFreqComboBox();
            UpdateCsxTxClockSourceComboBox();
            
            m_chbCsxCommonTxClockEnable.Checked = m_settings.CsxCommonTxClockEnable;
            // Called explicitly because CheckedChanged does not fire when the stored flag already
            // equals the checkbox state.
            UpdateCsxTxClockFreqComboBox();
            
            m_cbCsxInactiveSensorConnection.SelectedItem = m_settings.CsxInactiveSensorConnection;
            m_cbCsxMaxFingers.SelectedItem = m_settings.CsxMaxFingers;
            m_chbCsxIdacAutoCalibrateEnable.Checked = m_settings.CsxIdacAutoCalibrateEnable;
            m_chbCsx2xEnable.Checked = m_settings.Csx2xEnable;

            // Runs last, since its checks read values the steps above have just pushed into
            // m_settings.
            UpdateEnableStateValidateAll();
        }

        private void UpdateEnableStateValidateAll()
        {
            UpdateCsxInactiveSensorConnectionError();
            UpdateCsxMaxFingersEnabledState();
            UpdateCsx2xEnabledState();
        }

        #region CsxModClockFreq Combobox

        /// <summary>
        /// Offers the suggested frequencies; the box stays editable, so any typed value is still
        /// checked by ValidateCsxModClockFreqComboBox.
        /// </summary>
        private void FillCsxModClockFreqComboBox()
        {
            CyGuiExtensions.FillCollection(m_cbCsxModClockFreq, m_clockQuery.SuggestedModClockFreqs);
        }

        /// <summary>
        /// A stored value of zero or less shows the NA text and disables the box, leaving
        /// m_settings.CsxModClockFreq unchanged. Writing NA while still enabled makes TextChanged
        /// report a parse error, then disabling clears it; the closing validation makes the error
        /// match the final enabled state.
        /// </summary>
        private void UpdateCsxModClockFreqComboBox()
        {
            if (m_settings.CsxModClockFreq > 0)
            {
                CyGuiExtensions.SetSelectedText(m_cbCsxModClockFreq, m_settings.CsxModClockFreq.ToString());
                m_cbCsxModClockFreq.Enabled = true;
            }
            else
            {
                m_cbCsxModClockFreq.Text = Resources.NA;
                m_cbCsxModClockFreq.Enabled = false; // N/A, but gotta keep the value
            }

            // Force validation
            ValidateCsxModClockFreqComboBox(false);
        }

        /// <summary>
        /// setValue is true only from TextChanged, so refreshes never write back. A disabled box
        /// gives Ok and NA; text that fails to parse gives InputParseErr; a parsed value is checked
        /// by the clock query. Invalid input leaves m_settings holding the last accepted frequency.
        /// </summary>
        private void ValidateCsxModClockFreqComboBox(bool setValue)
        {
            double modFreq;
            CyCustErr err = CyCustErr.Ok;
            string str = Resources.NA;

            if (m_cbCsxModClockFreq.Enabled)
            {
                // Parsing follows the current culture, e.g. "24" becomes 24.0 before the range
                // check.
                if (double.TryParse(m_cbCsxModClockFreq.Text, out modFreq))
                {
                    err = m_clockQuery.CheckValidCsxModClockFreq(modFreq);
                    if (err.IsOk)
                    {
                        // Normal stuff begin
                        if (setValue)
                        {
                            m_settings.CsxModClockFreq = modFreq;
                            // The new mod clock is stored and announced before the Tx frequency
                            // list is rebuilt, so the refill reads the updated clock query.
                            m_parameters.OnCsxClockConfigChanged();

                            FillCsxTxClockFreqComboBox();
                            UpdateCsxTxClockFreqComboBox();
                        }

                        // The actual frequency comes from the clock query; zero or less keeps the
                        // NA read-out.
                        if (m_clockQuery.ActualCsxModClockFreq > 0)
                            str = m_clockQuery.ActualCsxModClockFreq.ToString();
                        // Normal stuff end
                    }
                }
                else
                {
                    err = new CyCustErr(Resources.InputParseErr);
                }
            }

            // Don't change Freq value

            m_txtActualCsxModClockFreq.Text = str;
            // Receives Ok when the box is disabled or the value passed, otherwise the parse or
            // range error.
            SetError(m_cbCsxModClockFreq, err);
        }

        #endregion CsxModClockFreq Combobox

        // Handlers

        private void m_cbCsxModClockFreq_TextChanged(object sender, EventArgs e)
        {
            // Stores a valid typed value, then rechecks the Tx source error and warning without
            // reselecting the source, because those checks are computed by the clock query after
            // the change.
            ValidateCsxModClockFreqComboBox(true);
            UpdateCsxTxClockSourceComboBox(false);
        }

        private void m_cbCsxModClockFreq_EnabledChanged(object sender, EventArgs e)
        {
            // Revalidates without storing, so toggling Enabled alone never changes the setting.
            ValidateCsxModClockFreqComboBox(false);
        }

        #region CsxTxClockSource Combobox

        /// <summary>
        /// Only sources the clock query supports are added, in the order CyFormat.GetClockSources
        /// returns them.
        /// </summary>
        private void FillCsxTxClockSourceComboBox()
        {
            if (m_clockQuery.HasCsxTxClockSource())
            {
                m_cbCsxTxClockSource.Items.Clear();
                foreach (CyEClockSource clock in CyFormat.GetClockSources())
                {
                    if (m_clockQuery.IsSupportedCsxTxClockSource(clock))
                        m_cbCsxTxClockSource.Items.Add(clock);
                }
            }
            else
            {
                int hideHeight = CyGuiExtensions.HideControls(m_gbScanSettings, m_lblCsxTxClockSource, m_cbCsxTxClockSource);
                m_panelMisc.Top -= hideHeight;
            }
        }

        /// <summary>
        /// With setValue true the stored source is selected only if supported; otherwise the
        /// previous selection stays. Handlers pass false, which avoids setting SelectedItem from
        /// inside SelectedIndexChanged.
        /// </summary>
        private void UpdateCsxTxClockSourceComboBox(bool setValue = true)
        {
            if (!m_clockQuery.HasCsxTxClockSource())
                return;
          
            if (setValue)
            {
                CyEClockSource clock = m_settings.CsxTxClockSource;
                if (m_clockQuery.IsSupportedCsxTxClockSource(clock))
                {
                    m_cbCsxTxClockSource.SelectedItem = clock;
                }                
            }

            // Validate state
            CyCustErr errClockSrc = m_clockQuery.CheckValidCsxTxClockSource();

            // The warning is fetched only when the source is valid, so an error and a warning are
            // never both shown.
            CyCustErr warnClockSrc = CyCustErr.Ok;
            if (errClockSrc.IsOk)
                warnClockSrc = m_clockQuery.GetCsxTxClockSourceWarning();
           
            SetError(m_cbCsxTxClockSource, errClockSrc);
            SetWarning(m_cbCsxTxClockSource, warnClockSrc);
        }

        #endregion CsxTxClockSource Combobox
        
        // Handlers

        private void m_cbCsxTxClockSource_Format(object sender, ListControlConvertEventArgs e)
        {
            // ListItem holds the boxed CyEClockSource added in FillCsxTxClockSourceComboBox.
            e.Value = CyFormat.ClockSourceFormat((CyEClockSource)e.ListItem);
        }

        private void m_cbCsxTxClockSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the choice, refreshes error and warning without reselecting, then notifies
            // that the CSX clock configuration changed.
            m_settings.CsxTxClockSource = (CyEClockSource)m_cbCsxTxClockSource.SelectedItem;
            UpdateCsxTxClockSourceComboBox(false);
            m_parameters.OnCsxClockConfigChanged();
        }

        #region CsxCommonTxClockFreq Combobox
        
        /// <summary>
        /// The checkbox decides whether one Tx frequency is shared or set per widget, so the
        /// frequency box is refreshed first, then source validation, then the change is announced.
        /// </summary>
        private void m_chbCsxCommonTxClockEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.CsxCommonTxClockEnable = m_chbCsxCommonTxClockEnable.Checked;
            UpdateCsxTxClockFreqComboBox();
            UpdateCsxTxClockSourceComboBox(false);
            m_parameters.OnCsxCommonTxClockChanged();
        }

        /// <summary>
        /// Suggestions come from the clock query at call time, so this is rerun whenever the mod
        /// clock or clock configuration changes.
        /// </summary>
        private void FillCsxTxClockFreqComboBox()
        {
            CyGuiExtensions.FillCollection(m_cbCsxTxClockFreq, m_clockQuery.SuggestedCsxTxClockFreqs);
        }

        /// <summary>
        /// Three cases: common clock off shows SetPerWidget and disables; a stored frequency above
        /// zero is selected and enabled; zero or less shows NA and disables. The labels and actual
        /// read-out follow the same enabled flag.
        /// </summary>
        private void UpdateCsxTxClockFreqComboBox()
        {
            bool enabled = true;
            if (!m_settings.CsxCommonTxClockEnable)
            {
                enabled = false;
                m_cbCsxTxClockFreq.Text = Resources.SetPerWidget;
            }
            else if (m_settings.CsxCommonTxClockFreq > 0)
            {
                CyGuiExtensions.SetSelectedText(m_cbCsxTxClockFreq, m_settings.CsxCommonTxClockFreq.ToString());
            }
            else
            {
                m_cbCsxTxClockFreq.Text = Resources.NA;
                enabled = false;
            }

            m_lblCsxTxClockFreq.Enabled = enabled;
            m_cbCsxTxClockFreq.Enabled = enabled;
            m_lblActualCsxTxClockFreq.Enabled = enabled;
            m_txtActualCsxTxClockFreq.Enabled = enabled;

            // Force validation, based on Text. Don't change value
            ValidateCsxTxClockFreqComboBox(false);
        }

        /// <summary>
        /// Same flow as the mod clock validation, but a stored value only raises
        /// OnCsxCommonTxClockChanged and no list is refilled.
        /// </summary>
        private void ValidateCsxTxClockFreqComboBox(bool setValue)
        {
            double csxTxClockFreq;
            CyCustErr err = CyCustErr.Ok;
            string str = Resources.NA;

            if (m_cbCsxTxClockFreq.Enabled)
            {
                if (double.TryParse(m_cbCsxTxClockFreq.Text, out csxTxClockFreq))
                {
                    err = m_clockQuery.CheckValidCsxTxClockFreq(csxTxClockFreq);
                    if (err.IsOk)
                    {
                        // Normal stuff begin
                        if (setValue)
                        {
                            m_settings.CsxCommonTxClockFreq = csxTxClockFreq;
                            m_parameters.OnCsxCommonTxClockChanged();
                        }

                        if (m_clockQuery.ActualCsxTxClockFreq > 0)
                            str = m_clockQuery.ActualCsxTxClockFreq.ToString();
                        // Normal stuff end
                    }
                }
                else
                {
                    err = new CyCustErr("Input string is not in a correct format");
                }
            }

            // Don't change Freq value

            m_txtActualCsxTxClockFreq.Text = str;
            SetError(m_cbCsxTxClockFreq, err);
        }

        #endregion CsxCommonTxClockFreq Combobox

        // Handlers

        private void m_cbCsxTxClockFreq_TextChanged(object sender, EventArgs e)
        {
            // Stores a valid typed frequency, then rechecks the Tx source error and warning.
            ValidateCsxTxClockFreqComboBox(true);
            UpdateCsxTxClockSourceComboBox(false);
        }

        private void m_cbCsxTxClockFreq_EnabledChanged(object sender, EventArgs e)
        {
            // Revalidates only, so enabling the box does not overwrite m_settings.
            ValidateCsxTxClockFreqComboBox(false);
        }

        #region CsxInactiveSensorConnection Combobox

        private void FillCsxInactiveSensorConnectionComboBox()
        {
            // Items are every value of CyCsxEltdConnection, displayed through the Format handler.
            CyGuiExtensions.FillEnum(m_cbCsxInactiveSensorConnection, typeof(CyCsxEltdConnection));
        }

        private void UpdateCsxInactiveSensorConnectionError()
        {
            // Validity is decided by m_parameters, so it can change with settings outside this tab
            // and is rechecked from UpdateEnableStateValidateAll.
            CyCustErr err = m_parameters.CheckValidCsxInactiveSensorConnection();
            SetErrorSmart(m_cbCsxInactiveSensorConnection, err);
        }
        
        #endregion CsxInactiveSensorConnection Combobox

        // Handlers
        
        private void m_cbCsxInactiveSensorConnection_Format(object sender, ListControlConvertEventArgs e)
        {
            e.Value = CyFormat.SensorConnectionFormat((CyCsxEltdConnection)e.ListItem);
        }

        private void m_cbCsxInactiveSensorConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the selection, then rechecks it at once.
            m_settings.CsxInactiveSensorConnection = (CyCsxEltdConnection)m_cbCsxInactiveSensorConnection.SelectedItem;
            UpdateCsxInactiveSensorConnectionError();
        }

        #region CsxMaxFingers Combobox

        private void FillCsxMaxFingersComboBox()
        {
            // The read-only text box is placed exactly over the combo box, with AutoSize off so
            // its size sticks; only one of the two is visible at a time.
            CyGuiExtensions.FillCollection(m_cbCsxMaxFingers, CyConst.R_CSX_FINGERS_AVAIL);
            m_txtCsxMaxFingers.AutoSize = false;
            m_txtCsxMaxFingers.Location = m_cbCsxMaxFingers.Location;
            m_txtCsxMaxFingers.Size = m_cbCsxMaxFingers.Size;
        }

        private void UpdateCsxMaxFingersEnabledState()
        {
            // When unsupported, the label is greyed and the read-only text box replaces the combo
            // box.
            bool enabled = m_parameters.IsCsxMaxFingersSupported();
            m_lblCsxMaxFingers.Enabled = enabled;
            m_cbCsxMaxFingers.Visible = enabled;
            m_txtCsxMaxFingers.Visible = !enabled;
        }

        #endregion CsxMaxFingers Combobox

        // Handlers

        private void m_cbCsxMaxFingers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items come from CyConst.R_CSX_FINGERS_AVAIL and are unboxed as int.
            m_settings.CsxMaxFingers = (int)m_cbCsxMaxFingers.SelectedItem;
            m_parameters.OnCsxMaxFingersChanged();
        }

        private void m_chbCsxIdacAutoCalibrateEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Stores the flag and notifies listeners of IDAC auto-calibration.
            m_settings.CsxIdacAutoCalibrateEnable = m_chbCsxIdacAutoCalibrateEnable.Checked;
            m_parameters.OnIdacAutoCalibrateEnableChanged();
        }

        #region Csx2xEnable Checkbox

        /// <summary>
        /// With fewer than two blocks a checked box stays enabled and shows a hint so it can still
        /// be cleared; an unchecked box is disabled. E.g. BlockCount 1 with the flag set gives
        /// enabled plus hint; once unchecked, the next call disables it with an empty hint.
        /// </summary>
        private void UpdateCsx2xEnabledState()
        {
            bool enabled = true;
            string hint = string.Empty;
            if (m_toolQuery.BlockCount < 2)
            {
                if (m_settings.Csx2xEnable)
                {
                    hint = Resources.Csx2xUnsupported;
                }
                else
                {
                    enabled = false;
                }
            }
            m_chbCsx2xEnable.Enabled = enabled;
            SetErrorSmart(m_chbCsx2xEnable, hint);
        }

        #endregion Csx2xEnable Checkbox

        // Handlers

        private void m_chbCsx2xEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Refreshes its own enabled state before announcing the slot layout change.
            m_settings.Csx2xEnable = m_chbCsx2xEnable.Checked;
            UpdateCsx2xEnabledState();
            m_parameters.OnSlotLayoutChanged();
        }

        private void m_parameters_ClockUpdated(object sender, EventArgs e)
        {
            // Both frequency lists are rebuilt before the stored values are reselected and
            // validated.
            FillCsxModClockFreqComboBox();
            UpdateCsxModClockFreqComboBox();
            FillCsxTxClockFreqComboBox();
            UpdateCsxTxClockFreqComboBox();
        }

        private void m_parameters_ClockConfigChanged(object sender, EventArgs e)
        {
            // Only the Tx frequency list is rebuilt here; the mod clock list stays as it was.
            FillCsxTxClockFreqComboBox();
            UpdateCsxTxClockFreqComboBox();
        }

        private void m_parameters_WidgetLayoutChanged(object sender, EventArgs e)
        {
            UpdateCsxMaxFingersEnabledState();
        }

        private void m_parameters_WidgetClockParamChanged(object sender, EventArgs e)
        {
            // Refreshes without refilling, since only the Tx frequency state is rechecked.
            UpdateCsxTxClockFreqComboBox();
        }

        private void m_parameters_MultiFreqScanEnableChanged(object sender, EventArgs e)
        {
            // Rechecks the Tx source error and warning without changing the selection.
            UpdateCsxTxClockSourceComboBox(false);
        }

        private void CyCsxTab_EnabledChanged(object sender, EventArgs e)
        {
            // Reruns the enabled-state and error checks whenever the whole tab is enabled or
            // disabled.
            UpdateEnableStateValidateAll();
        }

        // IDisposable overrides

        protected override void Dispose(bool disposing)
        {
            // Detaches the handlers attached in the constructor, so m_parameters no longer calls
            // into the disposed tab.
            if (disposing)
            {
                m_cbCsxTxClockSource.Format -= new ListControlConvertEventHandler(m_cbCsxTxClockSource_Format);

                m_cbCsxModClockFreq.KeyPress -= new KeyPressEventHandler(FilterFloatingNumbers);
                m_cbCsxTxClockFreq.KeyPress -= new KeyPressEventHandler(FilterFloatingNumbers);

                m_parameters.ClockUpdated -= new EventHandler(m_parameters_ClockUpdated);
                m_parameters.ClockConfigChanged -= new EventHandler(m_parameters_ClockConfigChanged);
                m_parameters.WidgetLayoutChanged -= new EventHandler(m_parameters_WidgetLayoutChanged);
                m_parameters.MultiFreqScanEnableChanged -= new EventHandler(m_parameters_MultiFreqScanEnableChanged);


                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer container; InitializeComponent never assigns it, hence the null check in
        /// Dispose.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Designer layout: each input shares its Tag value with its label, and the control change
        /// handlers are wired here.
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
            this.m_lblSplitter = new System.Windows.Forms.Label();
            this.m_cbCsxInactiveSensorConnection = new System.Windows.Forms.ComboBox();
            this.m_lblCsxInactiveSensorConnection = new System.Windows.Forms.Label();
            this.m_cbCsxModClockFreq = new System.Windows.Forms.ComboBox();
            this.m_txtActualCsxModClockFreq = new System.Windows.Forms.Label();
            this.m_lblActualCsxModClockFreq = new System.Windows.Forms.Label();
            this.m_txtActualCsxTxClockFreq = new System.Windows.Forms.Label();
            this.m_lblActualCsxTxClockFreq = new System.Windows.Forms.Label();
            this.m_chbCsxCommonTxClockEnable = new System.Windows.Forms.CheckBox();
            this.m_cbCsxTxClockFreq = new System.Windows.Forms.ComboBox();
            this.m_lblCsxModClockFreq = new System.Windows.Forms.Label();
            this.m_lblCsxTxClockFreq = new System.Windows.Forms.Label();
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
            this.m_gbScanSettings.Controls.Add(this.m_lblSplitter);
            this.m_gbScanSettings.Controls.Add(this.m_cbCsxInactiveSensorConnection);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsxInactiveSensorConnection);
            this.m_gbScanSettings.Controls.Add(this.m_cbCsxModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_txtActualCsxModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblActualCsxModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_txtActualCsxTxClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblActualCsxTxClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_chbCsxCommonTxClockEnable);
            this.m_gbScanSettings.Controls.Add(this.m_cbCsxTxClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsxModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsxTxClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_cbCsxTxClockSource);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsxTxClockSource);
            resources.ApplyResources(this.m_gbScanSettings, "m_gbScanSettings");
            this.m_gbScanSettings.Name = "m_gbScanSettings";
            this.m_gbScanSettings.TabStop = false;
            // 
            // m_lblSplitter
            // 
            resources.ApplyResources(this.m_lblSplitter, "m_lblSplitter");
            this.m_lblSplitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_lblSplitter.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_lblSplitter.Name = "m_lblSplitter";
            // 
            // m_cbCsxInactiveSensorConnection
            // 
            this.m_cbCsxInactiveSensorConnection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsxInactiveSensorConnection.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsxInactiveSensorConnection, "m_cbCsxInactiveSensorConnection");
            this.m_cbCsxInactiveSensorConnection.Name = "m_cbCsxInactiveSensorConnection";
            this.m_cbCsxInactiveSensorConnection.Tag = "CsxInactiveSensorConnection";
            this.m_cbCsxInactiveSensorConnection.SelectedIndexChanged += new System.EventHandler(this.m_cbCsxInactiveSensorConnection_SelectedIndexChanged);
            // 
            // m_lblCsxInactiveSensorConnection
            // 
            resources.ApplyResources(this.m_lblCsxInactiveSensorConnection, "m_lblCsxInactiveSensorConnection");
            this.m_lblCsxInactiveSensorConnection.Name = "m_lblCsxInactiveSensorConnection";
            this.m_lblCsxInactiveSensorConnection.Tag = "CsxInactiveSensorConnection";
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
            this.EnabledChanged += new System.EventHandler(this.CyCsxTab_EnabledChanged);
            this.m_panelMisc.ResumeLayout(false);
            this.m_panelMisc.PerformLayout();
            this.m_gbScanSettings.ResumeLayout(false);
            this.m_gbScanSettings.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel m_panelMisc;
        private System.Windows.Forms.Label m_lblCsxMaxFingers;
        private System.Windows.Forms.CheckBox m_chbCsx2xEnable;
        private System.Windows.Forms.ComboBox m_cbCsxMaxFingers;
        private System.Windows.Forms.CheckBox m_chbCsxIdacAutoCalibrateEnable;
        private System.Windows.Forms.GroupBox m_gbScanSettings;
        /// <summary>
        /// Despite the txt prefix, the actual-frequency read-outs are labels set only by the
        /// validation methods.
        /// </summary>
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
        private System.Windows.Forms.TextBox m_txtCsxMaxFingers;
        private System.Windows.Forms.Label m_lblSplitter;
        private System.Windows.Forms.Label m_lblCsxInactiveSensorConnection;
        private System.Windows.Forms.ComboBox m_cbCsxInactiveSensorConnection;
    }
}
