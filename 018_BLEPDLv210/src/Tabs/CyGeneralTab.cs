/*
 * A WinForms tab edits the basic BLE settings. It switches between full protocol (profile) mode
 * and HCI-over-UART controller mode, and it holds GAP roles, connection count, code-sharing mode,
 * CPU cores and the HCI UART options. Control events write into m_parameters.BleConfiguration and
 * then call the matching save or notify method on m_parameters, but they do so only while
 * m_parameters.GlobalEditMode is set. UpdateUI works the other way and copies the configuration
 * into the controls. InitControls builds the radio-button lists that UpdateUI and the handlers
 * index into, so it must run first. The toolbar and Ctrl+O/Ctrl+S load or export the full
 * configuration as XML.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using BLE_PDL_v2_10.Profiles;

namespace BLE_PDL_v2_10.Tabs
{
    /// <summary>
    /// General (basic) settings tab.
    /// </summary>
    public class CyGeneralTab : CyEditingWrapperControl
    {
        /// <summary>
        /// Mode panels in the same order as m_modeRadioButtons: index 0 is the profile panel, index
        /// 1 the HCI panel.
        /// </summary>
        private List<Control> m_modePanels;
        private List<RadioButton> m_modeRadioButtons;
        /// <summary>
        /// Sharing buttons are indexed by the integer value of CyESharingMode; UpdateUI and
        /// m_rbSharingMode_CheckedChanged convert between index and enum by casting.
        /// </summary>
        private List<RadioButton> m_sharingRadioButtons;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private ComboBox m_cbBaudRate;
        private Label m_lblBaudRate;
        /// <summary>
        /// These value labels get fixed texts in the designer (1 bit, None, 8), and no code in this
        /// class changes them.
        /// </summary>
        private Label m_StopBitValue;
        private Label m_lblParityValue;
        private Label m_lblDataBitsValue;
        private Label m_lblDataBits;
        private Label m_lblParity;
        private Label m_lblStopBit;
        private ToolStrip m_toolStripGeneral;
        private ToolStripButton tsbOpenConfig;
        private ToolStripButton tsbSaveConfig;
        private Panel m_pnlProfileHeader;
        private RadioButton m_rbProfileMode;
        private Panel m_pnlHciMode;
        private TableLayoutPanel m_tlpHciConfig;
        private TableLayoutPanel m_tlp;
        private Panel m_pnlProfile;
        private Panel m_pnlHciHeader;
        private RadioButton m_rbHci;
        /// <summary>
        /// InitHciControls replaces this map with the enum-to-text map from resources and uses it
        /// as the item source for both the CTS and the RTS polarity combos.
        /// </summary>
        private Dictionary<CyEUartPolarityType, string> m_cbUartPolarityDictionary = new Dictionary<CyEUartPolarityType, string>();
        private GroupBox m_grpControlFlow;
        private GroupBox m_gbGapRole;
        private Label m_lblNumConnections;
        private Label m_lblNumConnectionsNA;
        private CheckBox m_chbGapRoleObserver;
        private CheckBox m_chbGapRoleBroadcaster;
        private CheckBox m_chbGapRoleCentral;
        private CheckBox m_chbGapRolePeripheral;
        private Panel m_pnlCts;
        private ComboBox m_cbCtsPolarity;
        private Label m_lblCtsPolarity;
        private Panel m_pnlRts;
        private Label m_lblRtsPolarity;
        private ComboBox m_cbRtsPolarity;
        private Label m_lblRxFifoTrigger;
        private NumericUpDown m_numRtsTriggerLevel;
        private CheckBox m_chbCts;
        private CheckBox m_chbRts;
        private Label m_lblGapRoleError;
        private Panel m_pnlCores;
        private Label m_lblCore;
        private ComboBox m_cbCores;
        private Panel m_pnlHciCores;
        private Label m_lblHciCore;
        private ComboBox m_cbHciCore;
        /// <summary>
        /// Core choices without CyEStackModeVsCore.Other; m_cbCoresDictionaryExt below keeps Other,
        /// and UpdateCores picks between the two.
        /// </summary>
        private Dictionary<CyEStackModeVsCore, string> m_cbCoresDictionary = new Dictionary<CyEStackModeVsCore, string>();
        private Dictionary<CyEStackModeVsCore, string> m_cbCoresDictionaryExt = new Dictionary<CyEStackModeVsCore, string>();
        private Dictionary<CyECores, string> m_cbHciCoresDictionary = new Dictionary<CyECores, string>();
        private NumericUpDown m_numConnectionCount;
        private GroupBox m_gbSharing;
        private RadioButton m_rbSharingStack;
        private RadioButton m_rbSharingProfile;
        private RadioButton m_rbSharingDisabled;
        private ToolTip m_toolTip;

        /// <summary>
        /// Builds only the designer controls; no parameters are bound and the mode and sharing
        /// lists are not created.
        /// </summary>
        public CyGeneralTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: controls exist after InitializeComponent, the lists and combo contents
        /// after InitControls and InitHciControls, and only then can panel visibility be computed.
        /// </summary>
        public CyGeneralTab(CyParameters parameters)
            : base(parameters)
        {
            InitializeComponent();

            // Publishes this tab through the shared parameters object so other code can reach it
            // there.
            m_parameters.GeneralTab = this;

            InitControls();
            InitHciControls();
            // The designer checks neither mode button, so this hides both panels until UpdateUI or
            // the user checks one, which runs it again through the mode handler.
            UpdatePanelsVisibility();
        }

        /// <summary>
        /// Tab name
        /// </summary>
        public override string TabName
        {
            get { return "Basic"; }
        }

        /// <summary>
        /// Collects errors of the tab and of the whole configuration
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<CyCustErr> GetErrors()
        {
            // Starts from the base tab errors and appends the validation of the whole
            // configuration, not just this tab.
            List<CyCustErr> errs = new List<CyCustErr>(base.GetErrors());

            errs.AddRange(CyConfigValidation.ValidateAll(m_parameters));
            return errs;
        }

        /// <summary>
        /// Update UI
        /// </summary>
        public override void UpdateUI()
        {
            // Setting Checked raises m_rbModeControl_CheckedChanged only when the state actually
            // changes; that handler saves the mode (in edit mode), refreshes the panels and
            // notifies mode listeners.
            if (m_parameters.BleConfiguration.OperationMode == CyEOperationMode.HCI)
            {
                m_rbHci.Checked = true;
            }
            else
            {
                m_rbProfileMode.Checked = true;
            }

            // The following assignments raise the same change handlers as user input; those
            // handlers write back to the configuration only while GlobalEditMode is set.
            UpdateConnectionCount();

            UpdateCores();

            // The stored enum value picks the button; for example a value of 1 checks "Stack and
            // Profile", since the list order is Disabled, Stack, Profile.
            m_sharingRadioButtons[(int)m_parameters.BleConfiguration.SharingMode].Checked = true;

            List<CyEGapRole> gapRoles = m_parameters.BleConfiguration.GapConfiguration.GapRoles;

            // Each box mirrors whether its role is in the stored list; a role that is absent
            // leaves its box unchecked.
            m_chbGapRolePeripheral.Checked = gapRoles.Contains(CyEGapRole.PERIPHERAL);
            m_chbGapRoleCentral.Checked = gapRoles.Contains(CyEGapRole.CENTRAL);
            m_chbGapRoleBroadcaster.Checked = gapRoles.Contains(CyEGapRole.BROADCASTER);
            m_chbGapRoleObserver.Checked = gapRoles.Contains(CyEGapRole.OBSERVER);

            // Runs after all four boxes are set so the error label reflects the final role set.
            ValidateGapRole();

            UpdateHciSettings();
        }

        #region Control Initialization

        /// <summary>
        /// Perform control initialization
        /// </summary>
        private void InitControls()
        {
            // The order must match m_modeRadioButtons and the profile/HCI checks in
            // UpdatePanelsVisibility.
            m_modePanels = new List<Control>();
            m_modePanels.Add(m_pnlProfile);
            m_modePanels.Add(m_pnlHciMode);

            m_modeRadioButtons = new List<RadioButton>();
            m_modeRadioButtons.Add(m_rbProfileMode);
            m_modeRadioButtons.Add(m_rbHci);

            // The order must equal the numeric values of CyESharingMode, because buttons are
            // looked up and saved by index.
            m_sharingRadioButtons = new List<RadioButton>();
            m_sharingRadioButtons.Add(m_rbSharingDisabled);
            m_sharingRadioButtons.Add(m_rbSharingStack);
            m_sharingRadioButtons.Add(m_rbSharingProfile);

            m_toolTip.SetToolTip(m_rbSharingDisabled, ResourceGen.TooltipSharingDisabled);
            m_toolTip.SetToolTip(m_rbSharingStack, ResourceGen.TooltipSharingStack);
            m_toolTip.SetToolTip(m_rbSharingProfile, ResourceGen.TooltipSharingProfile);

            InitNumConnections();
            InitCbCores();
        }

        /// <summary>
        /// Init numeric connection count
        /// </summary>
        private void InitNumConnections()
        {
            // The count is limited to 1..4, and TextChanged is used so that typed text is checked
            // as it changes, not only after the control commits a value.
            CyUtils.SetNumericMinMax(m_numConnectionCount, 1d, 4d);
            m_numConnectionCount.TextChanged += new EventHandler(m_numConnectionCount_TextChanged);
        }

        /// <summary>
        /// Update UI settings for connection count
        /// </summary>
        public void UpdateConnectionCount()
        {
            // Copies the stored count into the spinner, then decides whether the spinner or the
            // N/A label is shown.
            CyUtils.SetNudValueExt(m_numConnectionCount, m_parameters.BleConfiguration.ConnectionCount);
            UpdateNumConnectionsVisibility();
        }

        /// <summary>
        /// Show number of connections selector?
        /// </summary>
        private void UpdateNumConnectionsVisibility()
        {
            // The spinner and the N/A label sit in the same spot; which one is visible follows
            // whether the current GAP roles are connectable.
            bool visible = m_parameters.BleConfiguration.GapConfiguration.IsGapRoleConnectable;
            m_numConnectionCount.Visible = visible;
            m_lblNumConnectionsNA.Visible = !visible;
        }

        /// <summary>
        /// Shared by all four role boxes. It rebuilds the whole role list from every box rather
        /// than toggling the one that changed, so the list is ordered Peripheral, Central,
        /// Broadcaster, Observer.
        /// </summary>
        private void m_chbGapRole_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                List<CyEGapRole> gapRoles = new List<CyEGapRole>();
                if (m_chbGapRolePeripheral.Checked)
                {
                    gapRoles.Add(CyEGapRole.PERIPHERAL);
                }
                if (m_chbGapRoleCentral.Checked)
                {
                    gapRoles.Add(CyEGapRole.CENTRAL);
                }
                if (m_chbGapRoleBroadcaster.Checked)
                {
                    gapRoles.Add(CyEGapRole.BROADCASTER);
                }
                if (m_chbGapRoleObserver.Checked)
                {
                    gapRoles.Add(CyEGapRole.OBSERVER);
                }

                // After the roles change, the error label and the connection-count visibility are
                // refreshed, because connectability depends on the roles. Listeners are then
                // notified and the profile and GAP configuration are saved.
                m_parameters.BleConfiguration.GapConfiguration.ChangeGapRole(gapRoles);
                ValidateGapRole();

                UpdateNumConnectionsVisibility();

                m_parameters.OnGapRoleChanged();
                m_parameters.SaveProfilesConfig();
                m_parameters.SaveGapConfig();
            }
        }

        /// <summary>
        /// Range validation runs even outside edit mode. A value is stored only when the text
        /// parses as a byte and lies within 1..4; "7" parses but fails the range, and "300" fails
        /// the byte parse, so neither is stored.
        /// </summary>
        private void m_numConnectionCount_TextChanged(object sender, EventArgs e)
        {
            CyUtils.ValidateNumeric(m_numConnectionCount, new decimal(1), new decimal(4), m_errorProvider);
            if (m_parameters.GlobalEditMode)
            {
                string val = m_numConnectionCount.Text;
                byte bVal;
                if (byte.TryParse(val, out bVal))
                {
                    if (CyUtils.ValidateDoubleString(val, (double)m_numConnectionCount.Minimum, (double)m_numConnectionCount.Maximum))
                    {
                        m_parameters.BleConfiguration.ConnectionCount = bVal;
                        // Both the configuration object and the parameters-level copy are updated
                        // before listeners are told.
                        m_parameters.ConnectionCount = bVal;
                        m_parameters.OnConnectionCountChanged();
                        ValidateGapRole();
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// CheckedChanged fires for the button being cleared as well as the one being checked;
        /// returning on the cleared one makes the body run once per selection.
        /// </summary>
        private void m_rbSharingMode_CheckedChanged(object sender, EventArgs e)
        {
            if (!((RadioButton)sender).Checked)
                return;

            if (m_parameters.GlobalEditMode && m_rbSharingStack.Checked)
            {
                // Choosing "Stack and Profile" in edit mode asks for confirmation. On No, the
                // handler is detached from all three buttons while the stored mode's button is
                // re-checked, so the revert neither prompts again nor saves. The stored mode stays
                // unchanged.
                if (!ConfirmProfileOverwrite())
                {
                    for (int i = 0; i < m_sharingRadioButtons.Count; i++)
                    {
                        m_sharingRadioButtons[i].CheckedChanged -= m_rbSharingMode_CheckedChanged;
                    }

                    m_sharingRadioButtons[(int)m_parameters.BleConfiguration.SharingMode].Checked = true;

                    for (int i = 0; i < m_sharingRadioButtons.Count; i++)
                    {
                        m_sharingRadioButtons[i].CheckedChanged += m_rbSharingMode_CheckedChanged;
                    }

                    return;
                }
            }

            if (m_parameters.GlobalEditMode)
            {
                // The index of the checked button is cast straight to CyESharingMode and saved
                // both in the configuration and on the parameters object.
                for (int i = 0; i < m_sharingRadioButtons.Count; i++)
                {
                    RadioButton rb = m_sharingRadioButtons[i];

                    if (rb.Checked)
                    {
                        m_parameters.BleConfiguration.SharingMode = (CyESharingMode)i;
                        m_parameters.SharingMode = m_parameters.BleConfiguration.SharingMode;
                        
                        break;
                    }
                }

                m_parameters.OnSharingModeChanged();
            }
        }

        /// <summary>
        /// Shows a Yes/No warning and returns true only when the answer is Yes.
        /// </summary>
        private static bool ConfirmProfileOverwrite()
        {
            DialogResult answer = MessageBox.Show(ResourceGen.MsgProfileChange, ResourceGen.ConfirmDialogHeader,
                                          MessageBoxButtons.YesNo,
                                          MessageBoxIcon.Warning);

            return answer == DialogResult.Yes;
        }

        private void ValidateGapRole()
        {
            CyCustErr err = CyConfigValidation.ValidateGapRole(m_parameters.BleConfiguration);
            // An OK result passes an empty string, which clears any error shown on the label.
            CyUtils.SetError(m_errorProvider, m_lblGapRoleError, err.IsOK ? "" : err.Message);
        }

        /// <summary>
        /// Hides every mode panel and then shows the one for the checked button; if neither is
        /// checked, both stay hidden. Suspending layout makes the table lay out once.
        /// </summary>
        private void UpdatePanelsVisibility()
        {
            m_tlp.SuspendLayout();

            for (int i = 0; i < m_modePanels.Count; i++)
            {
                m_modePanels[i].Visible = false;
            }

            if (m_rbProfileMode.Checked)
            {
                m_pnlProfile.Visible = true;
            }

            if (m_rbHci.Checked)
            {
                m_pnlHciMode.Visible = true;
            }
            m_tlp.ResumeLayout();
        }

        /// <summary>
        /// The two mode buttons sit in separate header panels, so WinForms does not group them
        /// automatically; this handler unchecks the other button itself and ignores the event
        /// raised when a button is cleared.
        /// </summary>
        private void m_rbModeControl_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;

            if (!rb.Checked)
            {
                return;
            }

            for (int i = 0; i < m_modeRadioButtons.Count; i++)
            {
                if (rb != m_modeRadioButtons[i])
                {
                    m_modeRadioButtons[i].Checked = false;
                }
            }

            SaveMode();

            UpdatePanelsVisibility();

            m_parameters.OnComponentModeChanged();
            // Core validation reads the configuration that SaveMode just updated.
            ValidateCores();
        }

        /// <summary>
        /// Does nothing outside edit mode. Otherwise it stores HCI when that button is checked and
        /// Profile in every other case, then persists the mode.
        /// </summary>
        private void SaveMode()
        {

            if (!m_parameters.GlobalEditMode)
            {
                return;
            }

            if (m_rbHci.Checked)
            {
                m_parameters.BleConfiguration.OperationMode = CyEOperationMode.HCI;
            }
            else
            {
                m_parameters.BleConfiguration.OperationMode = CyEOperationMode.Profile;
            }
            m_parameters.SaveOperationMode();
        }
        #endregion

        #region HCI Tab
        /// <summary>
        /// The baud rate combo keeps its default editable style, so the preset values are only
        /// suggestions and typed text goes through the same TextChanged handler.
        /// </summary>
        private void InitHciControls()
        {
            m_cbBaudRate.Items.Clear();

            for (int i = 0; i < CyHciConfiguration.BAUD_RATE_VALUES.Length; i++)
            {
                m_cbBaudRate.Items.Add(CyHciConfiguration.BAUD_RATE_VALUES[i]);
            }

            m_cbBaudRate.TextChanged += new EventHandler(m_cbBaudRate_TextChanged);

            m_cbCtsPolarity.Items.Clear();
            m_cbRtsPolarity.Items.Clear();

            m_cbUartPolarityDictionary = CyUtils.GetEnumDictionary<CyEUartPolarityType>(ResourceGen.EnumUartPolarity);
            CyUtils.FillComboFromDictionary<CyEUartPolarityType>(m_cbCtsPolarity, m_cbUartPolarityDictionary);
            CyUtils.FillComboFromDictionary<CyEUartPolarityType>(m_cbRtsPolarity, m_cbUartPolarityDictionary);

            // The RTS trigger level is limited to 0..127.
            CyUtils.SetNumericMinMax(m_numRtsTriggerLevel, 0d, 127d);
        }

        /// <summary>
        /// Update HCI settings in UI
        /// </summary>
        public void UpdateHciSettings()
        {
            // Copies the HCI settings into the controls; the change handlers this raises save only
            // in edit mode.
            CyHciConfiguration hci = m_parameters.BleConfiguration.HciConfiguration;

            m_cbBaudRate.Text = hci.BaudRate.ToString();

            m_chbCts.Checked = hci.EnableCts;
            m_chbRts.Checked = hci.EnableRts;

            CyUtils.SetComboValue(m_cbCtsPolarity, hci.CtsPolarity);
            CyUtils.SetComboValue(m_cbRtsPolarity, hci.RtsPolarity);

            CyUtils.SetNudValue(m_numRtsTriggerLevel, hci.RtsTriggerLevel);

            // Called directly because the checkbox handlers do not fire when Checked already had
            // the new value.
            UpdateHciEnableState();

            // Attached after SetNudValue, so that assignment does not reach
            // m_numRtsTriggerLevel_TextChanged through this subscription.
            m_numRtsTriggerLevel.TextChanged += new EventHandler(m_numRtsTriggerLevel_TextChanged);
        }

        /// <summary>
        /// Validate baud rate
        /// </summary>
        private void ValidateBaudRate()
        {
            // The error message is built first and cleared when the tab is in Profile mode or the
            // text parses to 1..1,000,000. For example, "2000000" parses but is out of range, and
            // "abc" fails to parse; both show the error in HCI mode.
            uint iVal;
            bool isOk = uint.TryParse(m_cbBaudRate.Text, out iVal);
            string message = string.Format("Baud rate: " + ResourceGen.MsgValueRange, 1, 1000000, ResourceGen.UnitBps);
            if (m_parameters.BleConfiguration.OperationMode == CyEOperationMode.Profile || (isOk && (iVal >= 1u && iVal <= 1000000u)))
            {
                message = string.Empty;
            }
            CyUtils.SetError(m_errorProvider, m_cbBaudRate, message);
        }

        private void ValidateRtsTriggerLevel()
        {
            CyUtils.ValidateNumeric(m_numRtsTriggerLevel, m_numRtsTriggerLevel.Minimum, m_numRtsTriggerLevel.Maximum, m_errorProvider);
        }

        /// <summary>
        /// Enabled state follows the stored configuration, not the checkboxes, so outside edit mode
        /// a checkbox change does not enable its panel.
        /// </summary>
        private void UpdateHciEnableState()
        {
            m_pnlRts.Enabled = m_parameters.BleConfiguration.HciConfiguration.EnableRts;
            m_pnlCts.Enabled = m_parameters.BleConfiguration.HciConfiguration.EnableCts;
        }

        /// <summary>
        /// In edit mode, any text that parses as a uint is stored and saved, including 0 or values
        /// above 1,000,000; the range is only reported through ValidateBaudRate.
        /// </summary>
        private void m_cbBaudRate_TextChanged(object sender, EventArgs e)
        {
            uint val;
            bool isUintVal = uint.TryParse(m_cbBaudRate.Text, out val);

            if (m_parameters.GlobalEditMode)
            {
                if (isUintVal)
                {
                    m_parameters.BleConfiguration.HciConfiguration.BaudRate = val;
                    m_parameters.SaveHciConfig();
                }
            }

            ValidateBaudRate();
        }

        /// <summary>
        /// Shared by the CTS and RTS boxes; the sender decides which flag is written, and the HCI
        /// configuration is saved in either case.
        /// </summary>
        private void m_chbRtsCtsEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                if (sender == m_chbCts)
                {
                    m_parameters.BleConfiguration.HciConfiguration.EnableCts = m_chbCts.Checked;
                }
                else if (sender == m_chbRts)
                {
                    m_parameters.BleConfiguration.HciConfiguration.EnableRts = m_chbRts.Checked;
                }
                m_parameters.SaveHciConfig();
            }

            UpdateHciEnableState();
        }

        /// <summary>
        /// Assignment is skipped while a combo has no selected value, for example while it is being
        /// refilled.
        /// </summary>
        private void m_cbRtsCtsPolarity_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                if (sender == m_cbCtsPolarity && m_cbCtsPolarity.SelectedValue != null)
                {
                    m_parameters.BleConfiguration.HciConfiguration.CtsPolarity = CyUtils.GetComboValue<CyEUartPolarityType>(m_cbCtsPolarity);
                }
                else if (sender == m_cbRtsPolarity && m_cbRtsPolarity.SelectedValue != null)
                {
                    m_parameters.BleConfiguration.HciConfiguration.RtsPolarity = CyUtils.GetComboValue<CyEUartPolarityType>(m_cbRtsPolarity);
                }
                m_parameters.SaveHciConfig();
            }
        }

        /// <summary>
        /// The error is shown before anything is stored. Storing needs edit mode, a byte parse and
        /// a value within 0..127; "200" parses as a byte but fails the range check.
        /// </summary>
        private void m_numRtsTriggerLevel_TextChanged(object sender, EventArgs e)
        {
            ValidateRtsTriggerLevel();

            byte val;
            if (m_parameters.GlobalEditMode && byte.TryParse(m_numRtsTriggerLevel.Text, out val) && CyUtils.ValidateDoubleString(m_numRtsTriggerLevel.Text, (double)m_numRtsTriggerLevel.Minimum, (double)m_numRtsTriggerLevel.Maximum))
            {
                m_parameters.BleConfiguration.HciConfiguration.RtsTriggerLevel = (byte)m_numRtsTriggerLevel.Value;
                m_parameters.SaveHciConfig();
            }
        }
        #endregion

        #region Core Controls
        /// <summary>
        /// Both core maps come from the same resource, and Other is removed only from the short
        /// one; HCI cores use their own map.
        /// </summary>
        private void InitCbCores()
        {
            m_cbCoresDictionaryExt = CyUtils.GetEnumDictionary<CyEStackModeVsCore>(ResourceGen.EnumStackModeVsCores);
            m_cbCoresDictionary = CyUtils.GetEnumDictionary<CyEStackModeVsCore>(ResourceGen.EnumStackModeVsCores);
            m_cbCoresDictionary.Remove(CyEStackModeVsCore.Other);

            m_cbHciCoresDictionary = CyUtils.GetEnumDictionary<CyECores>(ResourceGen.EnumHciCores);

            CyUtils.FillComboFromDictionary<CyEStackModeVsCore>(m_cbCores, m_cbCoresDictionary);
            CyUtils.FillComboFromDictionary<CyECores>(m_cbHciCore, m_cbHciCoresDictionary);
        }

        /// <summary>
        /// If the stored core is in the short list, that list is shown with the core selected.
        /// Otherwise the extended list is loaded and Other is selected, so a stored value of Other
        /// is shown as Other. The short list is reloaded each time because an earlier call may have
        /// left the extended one in place.
        /// </summary>
        public void UpdateCores()
        {
            if (m_cbCoresDictionary.ContainsKey(m_parameters.BleConfiguration.CpuCore))
            {
                CyUtils.FillComboFromDictionary<CyEStackModeVsCore>(m_cbCores, m_cbCoresDictionary);
                CyUtils.SetComboValue(m_cbCores, m_parameters.BleConfiguration.CpuCore);
            }
            else
            {
                CyUtils.FillComboFromDictionary<CyEStackModeVsCore>(m_cbCores, m_cbCoresDictionaryExt);
                CyUtils.SetComboValue(m_cbCores, CyEStackModeVsCore.Other);
            }

            CyUtils.FillComboFromDictionary<CyECores>(m_cbHciCore, m_cbHciCoresDictionary);
            CyUtils.SetComboValue(m_cbHciCore, m_parameters.BleConfiguration.HciContrCore);

            ValidateCores();
        }

        /// <summary>
        /// Both checks depend on whether the device is single-core; an OK result clears the error
        /// on its combo.
        /// </summary>
        private void ValidateCores()
        {
            CyCustErr err = CyConfigValidation.ValidateCpuCore(m_parameters.BleConfiguration, m_parameters.IsSingleCore);
            CyUtils.SetError(m_errorProvider, m_cbCores, err.IsOK ? "" : err.Message);

            err = CyConfigValidation.ValidateHciCpuCore(m_parameters.BleConfiguration, m_parameters.IsSingleCore);
            CyUtils.SetError(m_errorProvider, m_cbHciCore, err.IsOK ? "" : err.Message);
        }

        /// <summary>
        /// Writes both the configuration and the parameters-level copy in edit mode; validation
        /// runs either way.
        /// </summary>
        private void m_cbCores_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.BleConfiguration.CpuCore = CyUtils.GetComboValue<CyEStackModeVsCore>(m_cbCores);
                m_parameters.CpuCore = m_parameters.BleConfiguration.CpuCore;
            }
            ValidateCores();
        }

        private void m_cbHciCore_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.BleConfiguration.HciContrCore = CyUtils.GetComboValue<CyECores>(m_cbHciCore);
                m_parameters.HciContrCore = m_parameters.BleConfiguration.HciContrCore;
            }
            ValidateCores();
        }
        #endregion

        #region Import/Export
        /// <summary>
        /// A null result from the loader leaves the current configuration untouched.
        /// </summary>
        private void tsbOpenConfig_Click(object sender, EventArgs e)
        {
            BelmeRixConfiguration obj = CyImportExport.LoadXmlObject<BelmeRixConfiguration>(CyEConfigFileType.FULL_CONFIG);
            if (obj != null) { m_parameters.ImportConfiguration(obj); }
        }

        /// <summary>
        /// LoadDefaultTabsParameters runs on the current configuration before the export object is
        /// built from it.
        /// </summary>
        private void tsbSaveConfig_Click(object sender, EventArgs e)
        {
            m_parameters.LoadDefaultTabsParameters(m_parameters.BleConfiguration);
            BelmeRixConfiguration obj = BelmeRixConfiguration.CreateExportConfiguration(m_parameters.BleConfiguration);
            CyImportExport.SaveXmlObject<BelmeRixConfiguration>(obj);
        }
        #endregion

        #region Toolstrip
        /// <summary>
        /// Ctrl+S and Ctrl+O are handled at this control and reported as handled by returning true;
        /// any other key goes to the base. The click handlers ignore their sender, so passing null
        /// is fine.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool result = true;
            if (keyData == (Keys.Control | Keys.S))
            {
                tsbSaveConfig_Click(null, EventArgs.Empty);
            }
            else if (keyData == (Keys.Control | Keys.O))
            {
                tsbOpenConfig_Click(null, EventArgs.Empty);
            }
            else
            {
                result = base.ProcessCmdKey(ref msg, keyData);
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing the designer container also releases the tooltip created with it.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_cbBaudRate = new System.Windows.Forms.ComboBox();
            this.m_lblBaudRate = new System.Windows.Forms.Label();
            this.m_StopBitValue = new System.Windows.Forms.Label();
            this.m_lblParityValue = new System.Windows.Forms.Label();
            this.m_lblDataBitsValue = new System.Windows.Forms.Label();
            this.m_lblDataBits = new System.Windows.Forms.Label();
            this.m_lblParity = new System.Windows.Forms.Label();
            this.m_lblStopBit = new System.Windows.Forms.Label();
            this.m_toolStripGeneral = new System.Windows.Forms.ToolStrip();
            this.tsbOpenConfig = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveConfig = new System.Windows.Forms.ToolStripButton();
            this.m_pnlHciMode = new System.Windows.Forms.Panel();
            this.m_pnlHciCores = new System.Windows.Forms.Panel();
            this.m_lblHciCore = new System.Windows.Forms.Label();
            this.m_cbHciCore = new System.Windows.Forms.ComboBox();
            this.m_grpControlFlow = new System.Windows.Forms.GroupBox();
            this.m_pnlCts = new System.Windows.Forms.Panel();
            this.m_cbCtsPolarity = new System.Windows.Forms.ComboBox();
            this.m_lblCtsPolarity = new System.Windows.Forms.Label();
            this.m_pnlRts = new System.Windows.Forms.Panel();
            this.m_lblRtsPolarity = new System.Windows.Forms.Label();
            this.m_cbRtsPolarity = new System.Windows.Forms.ComboBox();
            this.m_lblRxFifoTrigger = new System.Windows.Forms.Label();
            this.m_numRtsTriggerLevel = new System.Windows.Forms.NumericUpDown();
            this.m_chbCts = new System.Windows.Forms.CheckBox();
            this.m_chbRts = new System.Windows.Forms.CheckBox();
            this.m_tlpHciConfig = new System.Windows.Forms.TableLayoutPanel();
            this.m_pnlProfileHeader = new System.Windows.Forms.Panel();
            this.m_rbProfileMode = new System.Windows.Forms.RadioButton();
            this.m_tlp = new System.Windows.Forms.TableLayoutPanel();
            this.m_pnlProfile = new System.Windows.Forms.Panel();
            this.m_gbSharing = new System.Windows.Forms.GroupBox();
            this.m_rbSharingStack = new System.Windows.Forms.RadioButton();
            this.m_rbSharingProfile = new System.Windows.Forms.RadioButton();
            this.m_rbSharingDisabled = new System.Windows.Forms.RadioButton();
            this.m_numConnectionCount = new System.Windows.Forms.NumericUpDown();
            this.m_pnlCores = new System.Windows.Forms.Panel();
            this.m_lblCore = new System.Windows.Forms.Label();
            this.m_cbCores = new System.Windows.Forms.ComboBox();
            this.m_lblGapRoleError = new System.Windows.Forms.Label();
            this.m_lblNumConnectionsNA = new System.Windows.Forms.Label();
            this.m_gbGapRole = new System.Windows.Forms.GroupBox();
            this.m_chbGapRoleObserver = new System.Windows.Forms.CheckBox();
            this.m_chbGapRoleBroadcaster = new System.Windows.Forms.CheckBox();
            this.m_chbGapRoleCentral = new System.Windows.Forms.CheckBox();
            this.m_chbGapRolePeripheral = new System.Windows.Forms.CheckBox();
            this.m_lblNumConnections = new System.Windows.Forms.Label();
            this.m_pnlHciHeader = new System.Windows.Forms.Panel();
            this.m_rbHci = new System.Windows.Forms.RadioButton();
            this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_toolStripGeneral.SuspendLayout();
            this.m_pnlHciMode.SuspendLayout();
            this.m_pnlHciCores.SuspendLayout();
            this.m_grpControlFlow.SuspendLayout();
            this.m_pnlCts.SuspendLayout();
            this.m_pnlRts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numRtsTriggerLevel)).BeginInit();
            this.m_tlpHciConfig.SuspendLayout();
            this.m_pnlProfileHeader.SuspendLayout();
            this.m_tlp.SuspendLayout();
            this.m_pnlProfile.SuspendLayout();
            this.m_gbSharing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnectionCount)).BeginInit();
            this.m_pnlCores.SuspendLayout();
            this.m_gbGapRole.SuspendLayout();
            this.m_pnlHciHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_cbBaudRate
            // 
            this.m_cbBaudRate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_cbBaudRate.FormattingEnabled = true;
            this.m_cbBaudRate.Location = new System.Drawing.Point(99, 1);
            this.m_cbBaudRate.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.m_cbBaudRate.Name = "m_cbBaudRate";
            this.m_cbBaudRate.Size = new System.Drawing.Size(84, 21);
            this.m_cbBaudRate.TabIndex = 0;
            // 
            // m_lblBaudRate
            // 
            this.m_lblBaudRate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblBaudRate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblBaudRate.AutoSize = true;
            this.m_lblBaudRate.Location = new System.Drawing.Point(0, 4);
            this.m_lblBaudRate.Margin = new System.Windows.Forms.Padding(0, 0, 3, 1);
            this.m_lblBaudRate.Name = "m_lblBaudRate";
            this.m_lblBaudRate.Size = new System.Drawing.Size(82, 13);
            this.m_lblBaudRate.TabIndex = 2;
            this.m_lblBaudRate.Text = "Baud rate (bps):";
            // 
            // m_StopBitValue
            // 
            this.m_StopBitValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_StopBitValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_StopBitValue.AutoSize = true;
            this.m_StopBitValue.Location = new System.Drawing.Point(99, 72);
            this.m_StopBitValue.Name = "m_StopBitValue";
            this.m_StopBitValue.Size = new System.Drawing.Size(27, 13);
            this.m_StopBitValue.TabIndex = 11;
            this.m_StopBitValue.Text = "1 bit";
            // 
            // m_lblParityValue
            // 
            this.m_lblParityValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblParityValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblParityValue.AutoSize = true;
            this.m_lblParityValue.Location = new System.Drawing.Point(99, 49);
            this.m_lblParityValue.Name = "m_lblParityValue";
            this.m_lblParityValue.Size = new System.Drawing.Size(33, 13);
            this.m_lblParityValue.TabIndex = 10;
            this.m_lblParityValue.Text = "None";
            // 
            // m_lblDataBitsValue
            // 
            this.m_lblDataBitsValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblDataBitsValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblDataBitsValue.AutoSize = true;
            this.m_lblDataBitsValue.Location = new System.Drawing.Point(99, 27);
            this.m_lblDataBitsValue.Name = "m_lblDataBitsValue";
            this.m_lblDataBitsValue.Size = new System.Drawing.Size(13, 13);
            this.m_lblDataBitsValue.TabIndex = 9;
            this.m_lblDataBitsValue.Text = "8";
            // 
            // m_lblDataBits
            // 
            this.m_lblDataBits.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblDataBits.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblDataBits.AutoSize = true;
            this.m_lblDataBits.Location = new System.Drawing.Point(0, 27);
            this.m_lblDataBits.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblDataBits.Name = "m_lblDataBits";
            this.m_lblDataBits.Size = new System.Drawing.Size(52, 13);
            this.m_lblDataBits.TabIndex = 5;
            this.m_lblDataBits.Text = "Data bits:";
            // 
            // m_lblParity
            // 
            this.m_lblParity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblParity.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblParity.AutoSize = true;
            this.m_lblParity.Location = new System.Drawing.Point(0, 49);
            this.m_lblParity.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblParity.Name = "m_lblParity";
            this.m_lblParity.Size = new System.Drawing.Size(36, 13);
            this.m_lblParity.TabIndex = 6;
            this.m_lblParity.Text = "Parity:";
            // 
            // m_lblStopBit
            // 
            this.m_lblStopBit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblStopBit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblStopBit.AutoSize = true;
            this.m_lblStopBit.Location = new System.Drawing.Point(0, 72);
            this.m_lblStopBit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblStopBit.Name = "m_lblStopBit";
            this.m_lblStopBit.Size = new System.Drawing.Size(51, 13);
            this.m_lblStopBit.TabIndex = 7;
            this.m_lblStopBit.Text = "Stop bits:";
            // 
            // m_toolStripGeneral
            // 
            this.m_toolStripGeneral.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStripGeneral.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbOpenConfig,
            this.tsbSaveConfig});
            this.m_toolStripGeneral.Location = new System.Drawing.Point(0, 0);
            this.m_toolStripGeneral.Name = "m_toolStripGeneral";
            this.m_toolStripGeneral.Size = new System.Drawing.Size(496, 25);
            this.m_toolStripGeneral.TabIndex = 11;
            this.m_toolStripGeneral.Text = "toolStrip1";
            // 
            // tsbOpenConfig
            // 
            this.tsbOpenConfig.Image = global::BLE_PDL_v2_10.ResourceGen.OpenFolder;
            this.tsbOpenConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbOpenConfig.Name = "tsbOpenConfig";
            this.tsbOpenConfig.Size = new System.Drawing.Size(128, 22);
            this.tsbOpenConfig.Text = "Load configuration";
            this.tsbOpenConfig.ToolTipText = "Load configuration  (Ctrl+O)";
            this.tsbOpenConfig.Click += new System.EventHandler(this.tsbOpenConfig_Click);
            // 
            // tsbSaveConfig
            // 
            this.tsbSaveConfig.Image = global::BLE_PDL_v2_10.ResourceGen.Save;
            this.tsbSaveConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSaveConfig.Name = "tsbSaveConfig";
            this.tsbSaveConfig.Size = new System.Drawing.Size(126, 22);
            this.tsbSaveConfig.Text = "Save configuration";
            this.tsbSaveConfig.ToolTipText = "Save configuration (Ctrl+S)";
            this.tsbSaveConfig.Click += new System.EventHandler(this.tsbSaveConfig_Click);
            // 
            // m_pnlHciMode
            // 
            this.m_pnlHciMode.Controls.Add(this.m_pnlHciCores);
            this.m_pnlHciMode.Controls.Add(this.m_grpControlFlow);
            this.m_pnlHciMode.Controls.Add(this.m_tlpHciConfig);
            this.m_pnlHciMode.Location = new System.Drawing.Point(3, 294);
            this.m_pnlHciMode.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
            this.m_pnlHciMode.Name = "m_pnlHciMode";
            this.m_pnlHciMode.Size = new System.Drawing.Size(467, 214);
            this.m_pnlHciMode.TabIndex = 6;
            // 
            // m_pnlHciCores
            // 
            this.m_pnlHciCores.AutoSize = true;
            this.m_pnlHciCores.Controls.Add(this.m_lblHciCore);
            this.m_pnlHciCores.Controls.Add(this.m_cbHciCore);
            this.m_pnlHciCores.Location = new System.Drawing.Point(16, 186);
            this.m_pnlHciCores.Name = "m_pnlHciCores";
            this.m_pnlHciCores.Size = new System.Drawing.Size(248, 24);
            this.m_pnlHciCores.TabIndex = 15;
            // 
            // m_lblHciCore
            // 
            this.m_lblHciCore.AutoSize = true;
            this.m_lblHciCore.Location = new System.Drawing.Point(0, 3);
            this.m_lblHciCore.Name = "m_lblHciCore";
            this.m_lblHciCore.Size = new System.Drawing.Size(56, 13);
            this.m_lblHciCore.TabIndex = 4;
            this.m_lblHciCore.Text = "CPU core:";
            // 
            // m_cbHciCore
            // 
            this.m_cbHciCore.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbHciCore.FormattingEnabled = true;
            this.m_cbHciCore.Location = new System.Drawing.Point(59, 0);
            this.m_cbHciCore.Name = "m_cbHciCore";
            this.m_cbHciCore.Size = new System.Drawing.Size(160, 21);
            this.m_cbHciCore.TabIndex = 0;
            this.m_cbHciCore.SelectedValueChanged += new System.EventHandler(this.m_cbHciCore_SelectedValueChanged);
            // 
            // m_grpControlFlow
            // 
            this.m_grpControlFlow.Controls.Add(this.m_pnlCts);
            this.m_grpControlFlow.Controls.Add(this.m_pnlRts);
            this.m_grpControlFlow.Controls.Add(this.m_chbCts);
            this.m_grpControlFlow.Controls.Add(this.m_chbRts);
            this.m_grpControlFlow.Location = new System.Drawing.Point(10, 98);
            this.m_grpControlFlow.Name = "m_grpControlFlow";
            this.m_grpControlFlow.Size = new System.Drawing.Size(398, 82);
            this.m_grpControlFlow.TabIndex = 14;
            this.m_grpControlFlow.TabStop = false;
            this.m_grpControlFlow.Text = "Flow control";
            // 
            // m_pnlCts
            // 
            this.m_pnlCts.AutoSize = true;
            this.m_pnlCts.Controls.Add(this.m_cbCtsPolarity);
            this.m_pnlCts.Controls.Add(this.m_lblCtsPolarity);
            this.m_pnlCts.Location = new System.Drawing.Point(66, 47);
            this.m_pnlCts.Name = "m_pnlCts";
            this.m_pnlCts.Size = new System.Drawing.Size(162, 28);
            this.m_pnlCts.TabIndex = 18;
            // 
            // m_cbCtsPolarity
            // 
            this.m_cbCtsPolarity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCtsPolarity.FormattingEnabled = true;
            this.m_cbCtsPolarity.Location = new System.Drawing.Point(53, 3);
            this.m_cbCtsPolarity.Name = "m_cbCtsPolarity";
            this.m_cbCtsPolarity.Size = new System.Drawing.Size(106, 21);
            this.m_cbCtsPolarity.TabIndex = 1;
            this.m_cbCtsPolarity.SelectedValueChanged += new System.EventHandler(this.m_cbRtsCtsPolarity_SelectedValueChanged);
            // 
            // m_lblCtsPolarity
            // 
            this.m_lblCtsPolarity.AutoSize = true;
            this.m_lblCtsPolarity.Location = new System.Drawing.Point(3, 6);
            this.m_lblCtsPolarity.Name = "m_lblCtsPolarity";
            this.m_lblCtsPolarity.Size = new System.Drawing.Size(44, 13);
            this.m_lblCtsPolarity.TabIndex = 5;
            this.m_lblCtsPolarity.Text = "Polarity:";
            // 
            // m_pnlRts
            // 
            this.m_pnlRts.AutoSize = true;
            this.m_pnlRts.Controls.Add(this.m_lblRtsPolarity);
            this.m_pnlRts.Controls.Add(this.m_cbRtsPolarity);
            this.m_pnlRts.Controls.Add(this.m_lblRxFifoTrigger);
            this.m_pnlRts.Controls.Add(this.m_numRtsTriggerLevel);
            this.m_pnlRts.Location = new System.Drawing.Point(66, 20);
            this.m_pnlRts.Name = "m_pnlRts";
            this.m_pnlRts.Size = new System.Drawing.Size(330, 27);
            this.m_pnlRts.TabIndex = 1;
            // 
            // m_lblRtsPolarity
            // 
            this.m_lblRtsPolarity.AutoSize = true;
            this.m_lblRtsPolarity.Location = new System.Drawing.Point(3, 6);
            this.m_lblRtsPolarity.Name = "m_lblRtsPolarity";
            this.m_lblRtsPolarity.Size = new System.Drawing.Size(44, 13);
            this.m_lblRtsPolarity.TabIndex = 4;
            this.m_lblRtsPolarity.Text = "Polarity:";
            // 
            // m_cbRtsPolarity
            // 
            this.m_cbRtsPolarity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbRtsPolarity.FormattingEnabled = true;
            this.m_cbRtsPolarity.Location = new System.Drawing.Point(53, 3);
            this.m_cbRtsPolarity.Name = "m_cbRtsPolarity";
            this.m_cbRtsPolarity.Size = new System.Drawing.Size(106, 21);
            this.m_cbRtsPolarity.TabIndex = 0;
            this.m_cbRtsPolarity.SelectedValueChanged += new System.EventHandler(this.m_cbRtsCtsPolarity_SelectedValueChanged);
            // 
            // m_lblRxFifoTrigger
            // 
            this.m_lblRxFifoTrigger.AutoSize = true;
            this.m_lblRxFifoTrigger.Location = new System.Drawing.Point(172, 6);
            this.m_lblRxFifoTrigger.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.m_lblRxFifoTrigger.Name = "m_lblRxFifoTrigger";
            this.m_lblRxFifoTrigger.Size = new System.Drawing.Size(83, 13);
            this.m_lblRxFifoTrigger.TabIndex = 6;
            this.m_lblRxFifoTrigger.Text = "RTS FIFO level:";
            // 
            // m_numRtsTriggerLevel
            // 
            this.m_numRtsTriggerLevel.Location = new System.Drawing.Point(261, 3);
            this.m_numRtsTriggerLevel.Margin = new System.Windows.Forms.Padding(3, 0, 15, 0);
            this.m_numRtsTriggerLevel.Name = "m_numRtsTriggerLevel";
            this.m_numRtsTriggerLevel.Size = new System.Drawing.Size(54, 20);
            this.m_numRtsTriggerLevel.TabIndex = 1;
            // 
            // m_chbCts
            // 
            this.m_chbCts.AutoSize = true;
            this.m_chbCts.Location = new System.Drawing.Point(9, 51);
            this.m_chbCts.Name = "m_chbCts";
            this.m_chbCts.Size = new System.Drawing.Size(47, 17);
            this.m_chbCts.TabIndex = 2;
            this.m_chbCts.Text = "CTS";
            this.m_chbCts.UseVisualStyleBackColor = true;
            this.m_chbCts.CheckedChanged += new System.EventHandler(this.m_chbRtsCtsEnabled_CheckedChanged);
            // 
            // m_chbRts
            // 
            this.m_chbRts.AutoSize = true;
            this.m_chbRts.Location = new System.Drawing.Point(9, 24);
            this.m_chbRts.Name = "m_chbRts";
            this.m_chbRts.Size = new System.Drawing.Size(48, 17);
            this.m_chbRts.TabIndex = 0;
            this.m_chbRts.Text = "RTS";
            this.m_chbRts.UseVisualStyleBackColor = true;
            this.m_chbRts.CheckedChanged += new System.EventHandler(this.m_chbRtsCtsEnabled_CheckedChanged);
            // 
            // m_tlpHciConfig
            // 
            this.m_tlpHciConfig.AutoSize = true;
            this.m_tlpHciConfig.ColumnCount = 2;
            this.m_tlpHciConfig.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45.71429F));
            this.m_tlpHciConfig.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 54.28571F));
            this.m_tlpHciConfig.Controls.Add(this.m_cbBaudRate, 1, 0);
            this.m_tlpHciConfig.Controls.Add(this.m_lblBaudRate, 0, 0);
            this.m_tlpHciConfig.Controls.Add(this.m_lblStopBit, 0, 3);
            this.m_tlpHciConfig.Controls.Add(this.m_StopBitValue, 1, 3);
            this.m_tlpHciConfig.Controls.Add(this.m_lblParityValue, 1, 2);
            this.m_tlpHciConfig.Controls.Add(this.m_lblDataBitsValue, 1, 1);
            this.m_tlpHciConfig.Controls.Add(this.m_lblParity, 0, 2);
            this.m_tlpHciConfig.Controls.Add(this.m_lblDataBits, 0, 1);
            this.m_tlpHciConfig.Location = new System.Drawing.Point(16, 1);
            this.m_tlpHciConfig.Name = "m_tlpHciConfig";
            this.m_tlpHciConfig.RowCount = 4;
            this.m_tlpHciConfig.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlpHciConfig.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.m_tlpHciConfig.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.m_tlpHciConfig.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.m_tlpHciConfig.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tlpHciConfig.Size = new System.Drawing.Size(210, 91);
            this.m_tlpHciConfig.TabIndex = 13;
            // 
            // m_pnlProfileHeader
            // 
            this.m_pnlProfileHeader.Controls.Add(this.m_rbProfileMode);
            this.m_pnlProfileHeader.Location = new System.Drawing.Point(3, 0);
            this.m_pnlProfileHeader.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_pnlProfileHeader.Name = "m_pnlProfileHeader";
            this.m_pnlProfileHeader.Size = new System.Drawing.Size(451, 23);
            this.m_pnlProfileHeader.TabIndex = 0;
            // 
            // m_rbProfileMode
            // 
            this.m_rbProfileMode.AutoSize = true;
            this.m_rbProfileMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_rbProfileMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_rbProfileMode.Location = new System.Drawing.Point(3, 3);
            this.m_rbProfileMode.Name = "m_rbProfileMode";
            this.m_rbProfileMode.Size = new System.Drawing.Size(165, 20);
            this.m_rbProfileMode.TabIndex = 0;
            this.m_rbProfileMode.TabStop = true;
            this.m_rbProfileMode.Text = "Complete BLE Protocol";
            this.m_rbProfileMode.UseVisualStyleBackColor = true;
            this.m_rbProfileMode.CheckedChanged += new System.EventHandler(this.m_rbModeControl_CheckedChanged);
            // 
            // m_tlp
            // 
            this.m_tlp.AutoSize = true;
            this.m_tlp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_tlp.ColumnCount = 1;
            this.m_tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tlp.Controls.Add(this.m_pnlProfileHeader, 0, 0);
            this.m_tlp.Controls.Add(this.m_pnlProfile, 0, 1);
            this.m_tlp.Controls.Add(this.m_pnlHciHeader, 0, 2);
            this.m_tlp.Controls.Add(this.m_pnlHciMode, 0, 3);
            this.m_tlp.Location = new System.Drawing.Point(3, 28);
            this.m_tlp.Name = "m_tlp";
            this.m_tlp.RowCount = 4;
            this.m_tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tlp.Size = new System.Drawing.Size(473, 511);
            this.m_tlp.TabIndex = 12;
            // 
            // m_pnlProfile
            // 
            this.m_pnlProfile.AutoSize = true;
            this.m_pnlProfile.Controls.Add(this.m_gbSharing);
            this.m_pnlProfile.Controls.Add(this.m_numConnectionCount);
            this.m_pnlProfile.Controls.Add(this.m_pnlCores);
            this.m_pnlProfile.Controls.Add(this.m_lblGapRoleError);
            this.m_pnlProfile.Controls.Add(this.m_lblNumConnectionsNA);
            this.m_pnlProfile.Controls.Add(this.m_gbGapRole);
            this.m_pnlProfile.Controls.Add(this.m_lblNumConnections);
            this.m_pnlProfile.Location = new System.Drawing.Point(3, 29);
            this.m_pnlProfile.Name = "m_pnlProfile";
            this.m_pnlProfile.Size = new System.Drawing.Size(435, 232);
            this.m_pnlProfile.TabIndex = 1;
            // 
            // m_gbSharing
            // 
            this.m_gbSharing.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_gbSharing.Controls.Add(this.m_rbSharingStack);
            this.m_gbSharing.Controls.Add(this.m_rbSharingProfile);
            this.m_gbSharing.Controls.Add(this.m_rbSharingDisabled);
            this.m_gbSharing.Location = new System.Drawing.Point(10, 138);
            this.m_gbSharing.Name = "m_gbSharing";
            this.m_gbSharing.Size = new System.Drawing.Size(269, 91);
            this.m_gbSharing.TabIndex = 4;
            this.m_gbSharing.TabStop = false;
            this.m_gbSharing.Text = "Over-The-Air bootloading with code sharing";
            // 
            // m_rbSharingStack
            // 
            this.m_rbSharingStack.AutoSize = true;
            this.m_rbSharingStack.Location = new System.Drawing.Point(8, 42);
            this.m_rbSharingStack.Name = "m_rbSharingStack";
            this.m_rbSharingStack.Size = new System.Drawing.Size(106, 17);
            this.m_rbSharingStack.TabIndex = 1;
            this.m_rbSharingStack.Text = "Stack and Profile";
            this.m_rbSharingStack.UseVisualStyleBackColor = true;
            this.m_rbSharingStack.CheckedChanged += new System.EventHandler(this.m_rbSharingMode_CheckedChanged);
            // 
            // m_rbSharingProfile
            // 
            this.m_rbSharingProfile.AutoSize = true;
            this.m_rbSharingProfile.Location = new System.Drawing.Point(8, 65);
            this.m_rbSharingProfile.Name = "m_rbSharingProfile";
            this.m_rbSharingProfile.Size = new System.Drawing.Size(76, 17);
            this.m_rbSharingProfile.TabIndex = 2;
            this.m_rbSharingProfile.Text = "Profile only";
            this.m_rbSharingProfile.UseVisualStyleBackColor = true;
            this.m_rbSharingProfile.CheckedChanged += new System.EventHandler(this.m_rbSharingMode_CheckedChanged);
            // 
            // m_rbSharingDisabled
            // 
            this.m_rbSharingDisabled.AutoSize = true;
            this.m_rbSharingDisabled.Checked = true;
            this.m_rbSharingDisabled.Location = new System.Drawing.Point(8, 19);
            this.m_rbSharingDisabled.Name = "m_rbSharingDisabled";
            this.m_rbSharingDisabled.Size = new System.Drawing.Size(66, 17);
            this.m_rbSharingDisabled.TabIndex = 0;
            this.m_rbSharingDisabled.TabStop = true;
            this.m_rbSharingDisabled.Text = "Disabled";
            this.m_rbSharingDisabled.UseVisualStyleBackColor = true;
            this.m_rbSharingDisabled.CheckedChanged += new System.EventHandler(this.m_rbSharingMode_CheckedChanged);
            // 
            // m_numConnectionCount
            // 
            this.m_numConnectionCount.Location = new System.Drawing.Point(207, 4);
            this.m_numConnectionCount.Margin = new System.Windows.Forms.Padding(3, 0, 15, 0);
            this.m_numConnectionCount.Name = "m_numConnectionCount";
            this.m_numConnectionCount.Size = new System.Drawing.Size(54, 20);
            this.m_numConnectionCount.TabIndex = 0;
            // 
            // m_pnlCores
            // 
            this.m_pnlCores.AutoSize = true;
            this.m_pnlCores.Controls.Add(this.m_lblCore);
            this.m_pnlCores.Controls.Add(this.m_cbCores);
            this.m_pnlCores.Location = new System.Drawing.Point(17, 108);
            this.m_pnlCores.Name = "m_pnlCores";
            this.m_pnlCores.Size = new System.Drawing.Size(415, 24);
            this.m_pnlCores.TabIndex = 2;
            // 
            // m_lblCore
            // 
            this.m_lblCore.AutoSize = true;
            this.m_lblCore.Location = new System.Drawing.Point(0, 3);
            this.m_lblCore.Name = "m_lblCore";
            this.m_lblCore.Size = new System.Drawing.Size(56, 13);
            this.m_lblCore.TabIndex = 4;
            this.m_lblCore.Text = "CPU core:";
            // 
            // m_cbCores
            // 
            this.m_cbCores.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCores.FormattingEnabled = true;
            this.m_cbCores.Location = new System.Drawing.Point(59, 0);
            this.m_cbCores.Name = "m_cbCores";
            this.m_cbCores.Size = new System.Drawing.Size(332, 21);
            this.m_cbCores.TabIndex = 0;
            this.m_cbCores.SelectedValueChanged += new System.EventHandler(this.m_cbCores_SelectedValueChanged);
            // 
            // m_lblGapRoleError
            // 
            this.m_lblGapRoleError.AutoSize = true;
            this.m_lblGapRoleError.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblGapRoleError.Location = new System.Drawing.Point(64, 32);
            this.m_lblGapRoleError.Name = "m_lblGapRoleError";
            this.m_lblGapRoleError.Size = new System.Drawing.Size(0, 13);
            this.m_lblGapRoleError.TabIndex = 13;
            // 
            // m_lblNumConnectionsNA
            // 
            this.m_lblNumConnectionsNA.AutoSize = true;
            this.m_lblNumConnectionsNA.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblNumConnectionsNA.Location = new System.Drawing.Point(204, 9);
            this.m_lblNumConnectionsNA.Name = "m_lblNumConnectionsNA";
            this.m_lblNumConnectionsNA.Size = new System.Drawing.Size(27, 13);
            this.m_lblNumConnectionsNA.TabIndex = 0;
            this.m_lblNumConnectionsNA.Text = "N/A";
            // 
            // m_gbGapRole
            // 
            this.m_gbGapRole.Controls.Add(this.m_chbGapRoleObserver);
            this.m_gbGapRole.Controls.Add(this.m_chbGapRoleBroadcaster);
            this.m_gbGapRole.Controls.Add(this.m_chbGapRoleCentral);
            this.m_gbGapRole.Controls.Add(this.m_chbGapRolePeripheral);
            this.m_gbGapRole.Location = new System.Drawing.Point(10, 30);
            this.m_gbGapRole.Name = "m_gbGapRole";
            this.m_gbGapRole.Size = new System.Drawing.Size(398, 72);
            this.m_gbGapRole.TabIndex = 1;
            this.m_gbGapRole.TabStop = false;
            this.m_gbGapRole.Text = "GAP role";
            // 
            // m_chbGapRoleObserver
            // 
            this.m_chbGapRoleObserver.AutoSize = true;
            this.m_chbGapRoleObserver.Location = new System.Drawing.Point(133, 42);
            this.m_chbGapRoleObserver.Name = "m_chbGapRoleObserver";
            this.m_chbGapRoleObserver.Size = new System.Drawing.Size(69, 17);
            this.m_chbGapRoleObserver.TabIndex = 3;
            this.m_chbGapRoleObserver.Text = "Observer";
            this.m_chbGapRoleObserver.UseVisualStyleBackColor = true;
            this.m_chbGapRoleObserver.CheckedChanged += new System.EventHandler(this.m_chbGapRole_CheckedChanged);
            // 
            // m_chbGapRoleBroadcaster
            // 
            this.m_chbGapRoleBroadcaster.AutoSize = true;
            this.m_chbGapRoleBroadcaster.Location = new System.Drawing.Point(133, 19);
            this.m_chbGapRoleBroadcaster.Name = "m_chbGapRoleBroadcaster";
            this.m_chbGapRoleBroadcaster.Size = new System.Drawing.Size(83, 17);
            this.m_chbGapRoleBroadcaster.TabIndex = 2;
            this.m_chbGapRoleBroadcaster.Text = "Broadcaster";
            this.m_chbGapRoleBroadcaster.UseVisualStyleBackColor = true;
            this.m_chbGapRoleBroadcaster.CheckedChanged += new System.EventHandler(this.m_chbGapRole_CheckedChanged);
            // 
            // m_chbGapRoleCentral
            // 
            this.m_chbGapRoleCentral.AutoSize = true;
            this.m_chbGapRoleCentral.Location = new System.Drawing.Point(10, 42);
            this.m_chbGapRoleCentral.Name = "m_chbGapRoleCentral";
            this.m_chbGapRoleCentral.Size = new System.Drawing.Size(59, 17);
            this.m_chbGapRoleCentral.TabIndex = 1;
            this.m_chbGapRoleCentral.Text = "Central";
            this.m_chbGapRoleCentral.UseVisualStyleBackColor = true;
            this.m_chbGapRoleCentral.CheckedChanged += new System.EventHandler(this.m_chbGapRole_CheckedChanged);
            // 
            // m_chbGapRolePeripheral
            // 
            this.m_chbGapRolePeripheral.AutoSize = true;
            this.m_chbGapRolePeripheral.Location = new System.Drawing.Point(10, 19);
            this.m_chbGapRolePeripheral.Name = "m_chbGapRolePeripheral";
            this.m_chbGapRolePeripheral.Size = new System.Drawing.Size(73, 17);
            this.m_chbGapRolePeripheral.TabIndex = 0;
            this.m_chbGapRolePeripheral.Text = "Peripheral";
            this.m_chbGapRolePeripheral.UseVisualStyleBackColor = true;
            this.m_chbGapRolePeripheral.CheckedChanged += new System.EventHandler(this.m_chbGapRole_CheckedChanged);
            // 
            // m_lblNumConnections
            // 
            this.m_lblNumConnections.AutoSize = true;
            this.m_lblNumConnections.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblNumConnections.Location = new System.Drawing.Point(17, 6);
            this.m_lblNumConnections.Name = "m_lblNumConnections";
            this.m_lblNumConnections.Size = new System.Drawing.Size(188, 13);
            this.m_lblNumConnections.TabIndex = 12;
            this.m_lblNumConnections.Text = "Maximum number of BLE connections:";
            // 
            // m_pnlHciHeader
            // 
            this.m_pnlHciHeader.Controls.Add(this.m_rbHci);
            this.m_pnlHciHeader.Location = new System.Drawing.Point(3, 267);
            this.m_pnlHciHeader.Name = "m_pnlHciHeader";
            this.m_pnlHciHeader.Size = new System.Drawing.Size(451, 23);
            this.m_pnlHciHeader.TabIndex = 5;
            // 
            // m_rbHci
            // 
            this.m_rbHci.AutoSize = true;
            this.m_rbHci.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_rbHci.Location = new System.Drawing.Point(3, 3);
            this.m_rbHci.Name = "m_rbHci";
            this.m_rbHci.Size = new System.Drawing.Size(243, 20);
            this.m_rbHci.TabIndex = 18;
            this.m_rbHci.TabStop = true;
            this.m_rbHci.Text = "BLE Controller only (HCI over UART)";
            this.m_rbHci.UseVisualStyleBackColor = true;
            this.m_rbHci.CheckedChanged += new System.EventHandler(this.m_rbModeControl_CheckedChanged);
            // 
            // CyGeneralTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_tlp);
            this.Controls.Add(this.m_toolStripGeneral);
            this.Name = "CyGeneralTab";
            this.Size = new System.Drawing.Size(496, 563);
            this.m_toolStripGeneral.ResumeLayout(false);
            this.m_toolStripGeneral.PerformLayout();
            this.m_pnlHciMode.ResumeLayout(false);
            this.m_pnlHciMode.PerformLayout();
            this.m_pnlHciCores.ResumeLayout(false);
            this.m_pnlHciCores.PerformLayout();
            this.m_grpControlFlow.ResumeLayout(false);
            this.m_grpControlFlow.PerformLayout();
            this.m_pnlCts.ResumeLayout(false);
            this.m_pnlCts.PerformLayout();
            this.m_pnlRts.ResumeLayout(false);
            this.m_pnlRts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numRtsTriggerLevel)).EndInit();
            this.m_tlpHciConfig.ResumeLayout(false);
            this.m_tlpHciConfig.PerformLayout();
            this.m_pnlProfileHeader.ResumeLayout(false);
            this.m_pnlProfileHeader.PerformLayout();
            this.m_tlp.ResumeLayout(false);
            this.m_tlp.PerformLayout();
            this.m_pnlProfile.ResumeLayout(false);
            this.m_pnlProfile.PerformLayout();
            this.m_gbSharing.ResumeLayout(false);
            this.m_gbSharing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnectionCount)).EndInit();
            this.m_pnlCores.ResumeLayout(false);
            this.m_pnlCores.PerformLayout();
            this.m_gbGapRole.ResumeLayout(false);
            this.m_gbGapRole.PerformLayout();
            this.m_pnlHciHeader.ResumeLayout(false);
            this.m_pnlHciHeader.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
