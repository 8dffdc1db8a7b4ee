/*
 * Implements the "Basic" settings tab, where the user picks the operation mode (profile,
 * broadcaster/observer or HCI), the profile, profile role and GAP role, a code-sharing mode and
 * the HCI baud rate. Most handlers write the choice into the shared BleConfiguration held by
 * m_parameters and save it, but only while GlobalEditMode is true. UpdateUI works the other way
 * and reloads every control from the configuration. The profile, profile-role and GAP-role combo
 * boxes form a chain: a profile change rebuilds the role list, and a role change rebuilds the
 * GAP-role list from the roles the profile nodes declare. Changes that would discard edited
 * profile data are confirmed with a Yes/No dialog, and a declined change is reverted with its
 * handler detached; the toolbar and Ctrl+S/Ctrl+O export or import the configuration as XML.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using NorleNo.Extensions.Common;
using System.Diagnostics;
using BLE_v3_10.Profiles;

namespace BLE_v3_10.Tabs
{
    /// <summary>
    /// General (basic) configuration tab
    /// </summary>
    public class CyGeneralTab : CyEditingWrapperControl
    {
        //! ComboBox items for component's profiles.
        /*! Key for this dictionary is profile name. */
        private Dictionary<string, string> m_cbProfileDictionary = new Dictionary<string, string>();
        //! ComboBox items for profiles roles.
        /*! Key for this dictionary is the role index in the profile. */
        private Dictionary<int, string> m_cbProfileRoleDictionary = new Dictionary<int, string>();
        //! ComboBox items for GATT roles.
        /*! Key for this dictionary is underlying GATT role. */
        private Dictionary<CyEGattRole, string> m_gattRoleDictionary = new Dictionary<CyEGattRole, string>();
        //! ComboBox items for GAP roles.
        private Dictionary<CyEGapRole, string> m_cbGapFullDictionary = new Dictionary<CyEGapRole, string>();
        //! ComboBox items for GAP roles for current profile role
        private Dictionary<CyEGapRole, string> m_cbGapDictionary = new Dictionary<CyEGapRole, string>();

        /// <summary>
        /// Content panels for the three modes. UpdatePanelsVisibility hides all of them, then shows
        /// the one whose mode radio button is checked.
        /// </summary>
        private List<Control> m_modePanels;
        /// <summary>
        /// The mode radio buttons sit in separate header panels, so Windows Forms does not group
        /// them. This list lets m_rbModeControl_CheckedChanged uncheck the others by hand.
        /// </summary>
        private List<RadioButton> m_modeRadioButtons;
        /// <summary>
        /// Order matters: a list index is cast to and from CyESharingMode (Disabled, Stack,
        /// Profile), so this order must match that enum's numeric values.
        /// </summary>
        private List<RadioButton> m_sharingRadioButtons;
        /// <summary>
        /// Set while controls are filled from the configuration and while a profile change is
        /// handled. While it is true, the profile-role handler skips its overwrite confirmation.
        /// </summary>
        private bool m_internalChanges;

        /// <summary>
        /// Shows an information icon, not an error, beside the Stack-only sharing option; see
        /// RefreshHeapSizeMsg.
        /// </summary>
        protected ErrorProvider m_infoProvider;

        private System.ComponentModel.IContainer components = null;
        private ComboBox m_cbBaudRate;
        private Label m_lblFlowControlValue;
        private Label m_lblBaudRate;
        private Label m_StopBitValue;
        private Label m_lblParityValue;
        private Label m_lblDataBitsValue;
        private Label m_lblDataBits;
        private Label m_lblFlowControl;
        private Label m_lblParity;
        private Label m_lblStopBit;
        private ToolStrip m_toolStrip;
        private ToolStripButton tsbOpenConfig;
        private ToolStripButton tsbSaveConfig;
        private ComboBox m_cbProfile;
        private Label m_lblProfileRole;
        private ComboBox m_cbGapRole;
        private Label m_lblGapRole;
        private ComboBox m_cbProfileRole;
        private Label label2;
        private Panel m_pnlProfileHeader;
        private RadioButton m_rbProfileCollection;
        private Panel m_pnlBroadcasterObserverHeader;
        private RadioButton m_rbBroadcasterObserver;
        private Panel m_pnlHciMode;
        private Panel m_pnlBroadcasterObserverMode;
        private RadioButton m_rbObserver;
        private RadioButton m_rbBroadcaster;
        private Label label3;
        private TableLayoutPanel m_tlpHciConfig;
        private Label label6;
        private TextBox m_tbImportFilePath;
        private Button m_btnBrowse;
        private GroupBox m_gbSharing;
        private FlowLayoutPanel m_flpImportFile;
        private RadioButton m_rbSharingStack;
        private RadioButton m_rbSharingProfile;
        private RadioButton m_rbSharingDisabled;
        private TableLayoutPanel m_tlp;
        private Panel m_pnlProfile;
        private Panel m_pnlHciHeader;
        private RadioButton m_rbHci;

        /// <summary>
        /// Runs only InitializeComponent; the dictionaries, combo box items and baud rate handler
        /// are not set up.
        /// </summary>
        public CyGeneralTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: the tab registers itself as m_parameters.GeneralTab first.
        /// InitDictionaries fills the GATT and GAP names that role labels need once a profile is
        /// selected. InitModeControls builds the lists that UpdatePanelsVisibility walks, and
        /// InitBaudRate attaches the baud rate handler only after the items are added.
        /// </summary>
        public CyGeneralTab(CyParameters parameters)
            : base(parameters)
        {
            InitializeComponent();

            m_infoProvider = new ErrorProvider();
            m_infoProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_infoProvider.Icon = ResourceGen.InformationIcon;
            m_infoProvider.SetIconPadding(m_rbSharingStack, 5);

            m_parameters.GeneralTab = this;

            InitDictionaries();
            InitCbProfiles();
            InitModeControls();
            InitBaudRate();
            UpdatePanelsVisibility();
        }

        /// <summary>
        /// Resyncs the GAP-related symbol parameters with the configuration once the control has
        /// loaded, after the base load processing.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            m_parameters.SyncGapSymbolParamsWithConfig();
        }

        public override string TabName
        {
            get { return "Basic"; }
        }

        /// <summary>
        /// Error checking.
        /// </summary>
        /// <returns>List of errors to present to the user</returns>
        public override IEnumerable<CyCustErr> GetErrors()
        {
            // Collects base-class errors first, then errors set on child controls such as the baud
            // rate combo, then configuration-wide validation results.
            List<CyCustErr> errs = new List<CyCustErr>(base.GetErrors());

            errs.AddRange(CheckControlForErrors(this.Controls));
            errs.AddRange(BLE_v3_10.Profiles.CyConfigValidation.ValidateAll(m_parameters.BleConfiguration, m_parameters.Ble256v2));

            return errs;
        }

        /// <summary>
        /// Updates UI according to current configuration.
        /// </summary>
        public void UpdateUI()
        {
            // Checking radio buttons here still fires the mode and sharing handlers. Outside
            // GlobalEditMode those handlers do not write back to the configuration.
            UpdateModeControls();

            // Update profile combobox.
            string profileId = m_parameters.BleConfiguration.Profile.StringID;
            // An empty profile ID, or one missing from the combo list, leaves the current
            // selection and enabled state unchanged.
            if (!string.IsNullOrEmpty(profileId) && m_cbProfileDictionary.ContainsKey(profileId))
            {
                // Changing SelectedValue can fire m_cbProfile_SelectedValueChanged, which rebuilds
                // the profile-role list.
                m_cbProfile.SelectedValue = profileId;
                // Enabled for Symbol reference sharing mode or no sharing mode.
                m_cbProfile.Enabled = m_parameters.BleConfiguration.SharingMode != CyESharingMode.ExportSharing;
            }

            // Update profile role combobox.
            UpdateProfileRoleIndex();

            // Update GAP roles combobox.
            InitCbGapRole();
            // The GAP-role list is rebuilt for the current profile nodes before a value is
            // selected. A stored role missing from the rebuilt list, such as BROADCASTER or
            // OBSERVER, is not selected in the combo.
            if (m_cbGapDictionary.ContainsKey(m_parameters.BleConfiguration.Profile.GapRole))
            {
                CyUtils.SetComboValue(m_cbGapRole, m_parameters.BleConfiguration.Profile.GapRole);
            }
            // Called unconditionally, so GAP-role listeners are notified after every UpdateUI even
            // when the combo did not change.
            m_parameters.OnGapRoleChanged();

            // Update Profiles tab
            m_parameters.ProfilesTab.UpdateUI();

            // Update Baud rate combobox
            UpdateBaudRate();
        }

        #region Mode and sharing controls
        private void InitModeControls()
        {
            m_modePanels = new List<Control>();
            m_modePanels.Add(m_pnlProfile);
            m_modePanels.Add(m_pnlBroadcasterObserverMode);
            m_modePanels.Add(m_pnlHciMode);

            m_modeRadioButtons = new List<RadioButton>();
            m_modeRadioButtons.Add(m_rbProfileCollection);
            m_modeRadioButtons.Add(m_rbBroadcasterObserver);
            m_modeRadioButtons.Add(m_rbHci);

            m_sharingRadioButtons = new List<RadioButton>();
            m_sharingRadioButtons.Add(m_rbSharingDisabled);
            m_sharingRadioButtons.Add(m_rbSharingStack);
            m_sharingRadioButtons.Add(m_rbSharingProfile);
        }

        /// <summary>
        /// Layout is suspended so the table relays out once. The header panels stay visible in
        /// every mode; only the content panels are toggled.
        /// </summary>
        private void UpdatePanelsVisibility()
        {
            m_tlp.SuspendLayout();
            for (int i = 0; i < m_modePanels.Count; i++)
            {
                m_modePanels[i].Visible = false;
            }
            if (m_rbProfileCollection.Checked)
            {
                m_pnlProfile.Visible = true;
            }
            if (m_rbBroadcasterObserver.Checked)
            {
                m_pnlBroadcasterObserverMode.Visible = true;
            }
            if (m_rbHci.Checked)
            {
                m_pnlHciMode.Visible = true;
            }
            m_tlp.ResumeLayout();
        }

        private void UpdateModeControls()
        {
            m_internalChanges = true;

            // HCI takes precedence, and the GAP role is not consulted when the operation mode is
            // HCI. Otherwise a non-connectable GAP role selects Broadcaster/Observer, and the
            // stored role decides which of its two radio buttons is set.
            if (m_parameters.BleConfiguration.OperationMode == CyEOperationMode.HCI)
            {
                m_rbHci.Checked = true;
            }
            else if (m_parameters.BleConfiguration.Profile.IsGapRoleNonconnectable())
            {
                m_rbBroadcasterObserver.Checked = true;
                if (m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.BROADCASTER)
                {
                    m_rbBroadcaster.Checked = true;
                }
                else
                {
                    m_rbObserver.Checked = true;
                }
                m_pnlBroadcasterObserverMode.Visible = true;
            }
            else
            {
                m_rbProfileCollection.Checked = true;
            }

            // Example: a SharingMode with numeric value 1 checks m_rbSharingStack, the second list
            // entry.
            m_sharingRadioButtons[(int)m_parameters.BleConfiguration.SharingMode].Checked = true;
            m_tbImportFilePath.Text = m_parameters.BleConfiguration.ImportFilepath;

            m_internalChanges = false;
        }

        private void m_rbModeControl_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Handle only selected radiobuttons (when one radiobutton is selected, others in this group are also reported as changed).
            if (!rb.Checked)
                return;

            // Special case: go to "Broadcaster" from "Observer" while being in "Broadcaster/Observer" mode.
            if (rb == m_rbBroadcasterObserver && m_rbBroadcaster.Checked && m_parameters.GlobalEditMode && !ConfirmBroadcasterMode())
            {
                // Declining unchecks the new button before the uncheck loop below runs. The
                // previous mode's button therefore stays checked and nothing is saved.
                m_rbBroadcasterObserver.Checked = false;
                return;
            }

            // Uncheck other mode radiobuttons
            for (int i = 0; i < m_modeRadioButtons.Count; i++)
            {
                if (rb != m_modeRadioButtons[i])
                {
                    m_modeRadioButtons[i].Checked = false;
                }
            }

            // The GAP role is written first because UpdateModeControls chooses the mode button
            // from the stored GAP role. Picking Broadcaster/Observer stores BROADCASTER or
            // OBSERVER, which are non-connectable, so the button stays checked instead of flipping
            // back to Profile. Outside GlobalEditMode nothing is stored, so UpdateModeControls
            // reverts the click.
            if (m_parameters.GlobalEditMode)
            {
                // Update profile role and GAP role radiobuttons
                UpdateProfileFromMode();
            }

            SaveMode();
            UpdatePanelsVisibility();
            UpdateModeControls();

            m_parameters.UpdateTabVisibility();
        }

        /// <summary>
        /// Broadcaster/Observer is not a separate operation mode: it is stored as Profile and told
        /// apart only by its non-connectable GAP role. The sharing mode is saved in the same call.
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
                // Profile mode
                m_parameters.BleConfiguration.OperationMode = CyEOperationMode.Profile;
            }

            m_parameters.SaveOperationMode();
            m_parameters.SaveSharingMode();
        }

        /// <summary>
        /// In Profile mode the role shown in the GAP combo is applied again, replacing a
        /// broadcaster or observer role left from the other mode. HCI mode leaves the GAP role
        /// untouched.
        /// </summary>
        private void UpdateProfileFromMode()
        {
            if (m_rbProfileCollection.Checked)
            {
                ChangeGapRole(CyUtils.GetComboValue<CyEGapRole>(m_cbGapRole));
            }
            else if (m_rbBroadcasterObserver.Checked)
            {
                ChangeGapRole(m_rbBroadcaster.Checked ? CyEGapRole.BROADCASTER : CyEGapRole.OBSERVER);
            }
        }
        #endregion

        #region Profile controls
        /// <summary>
        /// Initialize possible attribute database combobox items.
        /// </summary>
        private void InitCbProfiles()
        {
            m_cbProfile.DataSource = null;  // To avoid event firing
            m_cbProfileDictionary = m_parameters.ProfileData.GetBleObjectsIDList(CyEBleOblectType.PROFILE);

            CyUtils.FillComboFromDictionary(m_cbProfile, m_cbProfileDictionary);
        }

        /// <summary>
        /// Initialize possible GATT roles combobox items.
        /// </summary>
        private void InitCbProfileRole()
        {
            // Nothing can be built until a profile is selected.
            if (m_cbProfile.SelectedItem == null)
            {
                return;
            }
            m_cbProfileRole.DataSource = null;  // To avoid event firing
            m_cbProfileRoleDictionary.Clear();

            string key = CyUtils.GetComboValue<string>(m_cbProfile);
            // The combo key is the profile's string ID, looked up in the shared BleObjects table
            // and cast to CyProfile.
            CyProfile currentProfile = (CyProfile)CyProfileData.BleObjects[key];
            for (int i = 0; i < currentProfile.Role.Length; ++i)
            {
                CyProfileRole role = currentProfile.Role[i];
                CyEGattRole roleType = CyProfileRoleExt.GetRoleType(role);
                // The label joins the role name with its GATT role name. The dictionary key is the
                // role's index in currentProfile.Role, which the role handler later passes to
                // ChangeProfileRole.
                string str = string.Format("{0} (GATT {1})", role.name, m_gattRoleDictionary[roleType]);
                m_cbProfileRoleDictionary.Add(i, str);
            }

            CyUtils.FillComboFromDictionary(m_cbProfileRole, m_cbProfileRoleDictionary);
            // A profile with only one role gets a disabled combo that shows that role.
            m_cbProfileRole.Enabled = m_cbProfileRoleDictionary.Count > 1;
        }

        /// <summary>
        /// Initialize all dictionaries needed by this form.
        /// </summary>
        private void InitDictionaries()
        {
            m_gattRoleDictionary = CyUtils.GetEnumDictionary<CyEGattRole>(ResourceGen.EnumGattRole);

            // Create dictionaries from enumerated types
            m_cbGapFullDictionary = CyUtils.GetEnumDictionary<CyEGapRole>(ResourceGen.EnumDescGapRoles);
            // Broadcaster and observer are chosen with their own radio buttons, so they are
            // removed here. InitCbGapRole filters every declared role through this dictionary, so
            // neither can appear in the GAP combo.
            m_cbGapFullDictionary.Remove(CyEGapRole.BROADCASTER);
            m_cbGapFullDictionary.Remove(CyEGapRole.OBSERVER);
        }

        /// <summary>
        /// Initialize possible GAP roles combobox items.
        /// </summary>
        private void InitCbGapRole()
        {
            m_cbGapRole.DataSource = null;  // To avoid event firing
            // First pass: the union of GAP roles declared by every profile node, skipping
            // duplicates and roles missing from the full list.
            m_cbGapDictionary = new Dictionary<CyEGapRole, string>();
            for (int i = 0; i < m_parameters.BleConfiguration.Profile.Nodes.Count; i++)
            {
                CyProfileRoleExt node = (CyProfileRoleExt)m_parameters.BleConfiguration.Profile.Nodes[i];
                CyEGapRole[] roles = node.GetDeclaredGapRoles();
                for (int j = 0; j < roles.Length; j++)
                {
                    if (!m_cbGapDictionary.ContainsKey(roles[j]) && m_cbGapFullDictionary.ContainsKey(roles[j]))
                    {
                        m_cbGapDictionary.Add(roles[j], m_cbGapFullDictionary[roles[j]]);
                    }
                }
            }
            // With multiple profile roles, keep the declared roles in full-list order and always offer the dual role.
            if (m_parameters.BleConfiguration.Profile.Nodes.Count > 1)
            {
                // Example: two nodes declaring PERIPHERAL and CENTRAL produce those two plus
                // PERIPHERAL_AND_CENTRAL, three entries with the combo enabled. With a single
                // node, only its own declared roles remain.
                Dictionary<CyEGapRole, string> newGapDictionary = new Dictionary<CyEGapRole, string>();
                foreach (KeyValuePair<CyEGapRole, string> item in m_cbGapFullDictionary)
                {
                    if (m_cbGapDictionary.ContainsKey(item.Key))
                    {
                        newGapDictionary.Add(item.Key, item.Value);
                    }
                }
                if (!newGapDictionary.ContainsKey(CyEGapRole.PERIPHERAL_AND_CENTRAL))
                {
                    newGapDictionary.Add(CyEGapRole.PERIPHERAL_AND_CENTRAL, m_cbGapFullDictionary[CyEGapRole.PERIPHERAL_AND_CENTRAL]);
                }
                m_cbGapDictionary = newGapDictionary;
            }
            // If all else is removed, add back all GAP roles.
            if (m_cbGapDictionary.Count == 0)
            {
                // Example: a profile whose nodes declare only BROADCASTER or OBSERVER has
                // everything filtered out, so the combo then offers every role in the full list.
                m_cbGapDictionary = new Dictionary<CyEGapRole, string>(m_cbGapFullDictionary);
            }

            // Set before filling; a one-entry list is shown but cannot be changed.
            m_cbGapRole.Enabled = m_cbGapDictionary.Count > 1;
            CyUtils.FillComboFromDictionary(m_cbGapRole, m_cbGapDictionary);
        }

        /// <summary>
        /// Applies new profile.
        /// </summary>
        /// <param name="newProfileID"></param>
        private void ChangeProfile(string newProfileID)
        {
            // With the same ID nothing is reloaded or saved, but OnGapRoleChanged at the end still
            // runs.
            if (newProfileID != m_parameters.BleConfiguration.Profile.StringID)
            {
                // Computed before ChangeProfile, because afterwards Profile.StringID already holds
                // the new ID and the old one is lost.
                bool oldOrNewIsIP = (newProfileID == "org.bluetooth.profile.internet_protocol_support") || (m_parameters.BleConfiguration.Profile.StringID == "org.bluetooth.profile.internet_protocol_support");
                m_parameters.BleConfiguration.ChangeProfile(newProfileID, CyProfileData.BleObjects);
                m_parameters.BleConfiguration.Profile.SynchronizeSecurityPermission(
                    m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityMode,
                    m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityLevel);
                m_parameters.OnGapPPCPCharChanged();
                m_parameters.ProfilesTab.UpdateUI();
                if (oldOrNewIsIP)
                {
                    // L2CAP settings are reset when IP support is entered or left. The argument is
                    // true when entering; switching from IP support to any other profile passes
                    // false.
                    m_parameters.L2capTab.ResetToDefault(newProfileID == "org.bluetooth.profile.internet_protocol_support");
                }

                // Enabled for Symbol reference sharing mode or no sharing mode.
                m_cbProfile.Enabled = m_parameters.BleConfiguration.SharingMode != CyESharingMode.ExportSharing;

                m_parameters.SaveProfilesConfig();
            }
            m_parameters.OnGapRoleChanged();
        }

        /// <summary>
        /// Ignored outside GlobalEditMode, so the radio and combo handlers can call it while
        /// controls are being loaded.
        /// </summary>
        private void ChangeGapRole(CyEGapRole newGapRole)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.BleConfiguration.Profile.GapRole = newGapRole;
                m_parameters.SaveProfilesConfig();
                m_parameters.OnGapRoleChanged();
            }
        }

        /// <summary>
        /// Chooses the combo index: the selected role's index when exactly one role is selected,
        /// otherwise 2 for the custom profile and 0 for any other. If the combo has too few items,
        /// for example index 2 with only two roles, the selection is left unchanged.
        /// </summary>
        private void UpdateProfileRoleIndex()
        {
            int index = 0;
            List<int> roleIndexes = m_parameters.BleConfiguration.Profile.GetSelectedRoleIndex();
            if (roleIndexes.Count == 1)
            {
                index = roleIndexes[0];
            }
            else if (m_parameters.BleConfiguration.Profile.StringID == "org.bluetooth.profile.custom")
            {
                // Server by default for custom profile.
                index = 2;
            }
            if (m_cbProfileRole.Items.Count > index)
            {
                m_cbProfileRole.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Handles profile change.
        /// </summary>
        private void m_cbProfile_SelectedValueChanged(object sender, EventArgs e)
        {
            // Raised for the whole handler, so role changes caused by InitCbProfileRole skip their
            // own overwrite prompt.
            m_internalChanges = true;

            if (m_parameters.GlobalEditMode)
            {
                // The prompt appears only when profile data was edited and export sharing is off,
                // since export sharing locks the profile. On No, the combo is restored with this
                // handler detached so the revert does not prompt again.
                if (m_parameters.ProfileChanged && m_parameters.BleConfiguration.SharingMode != CyESharingMode.ExportSharing && !ConfirmProfileOverwrite())
                {
                    m_cbProfile.SelectedValueChanged -= m_cbProfile_SelectedValueChanged;
                    CyUtils.SetComboValue(m_cbProfile, m_parameters.BleConfiguration.Profile.StringID);
                    m_cbProfile.SelectedValueChanged += m_cbProfile_SelectedValueChanged;

                    m_internalChanges = false;
                    return;
                }
                string newProfile = CyUtils.GetComboValue<string>(m_cbProfile);
                ChangeProfile(newProfile);
            }
            // Runs even outside GlobalEditMode, so the role list always follows the profile shown.
            InitCbProfileRole();

            // Cleared after every pass that is not cancelled, so a later switch prompts only if
            // ProfileChanged becomes true again.
            m_parameters.ProfileChanged = false;
            m_internalChanges = false;
        }

        /// <summary>
        /// Handles profile role change.
        /// </summary>
        private void m_cbProfileRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored when no item is selected, for example right after DataSource is cleared.
            if (m_cbProfileRole.SelectedItem == null)
            {
                return;
            }

            if (m_parameters.GlobalEditMode)
            {
                // Unlike the profile handler, this one checks m_internalChanges, so a role change
                // caused by a profile switch is applied without a second prompt. On No,
                // UpdateProfileRoleIndex restores the stored role with the handler detached.
                if (m_parameters.ProfileChanged && !m_internalChanges && m_parameters.BleConfiguration.SharingMode != CyESharingMode.ExportSharing && !ConfirmProfileOverwrite())
                {
                    m_cbProfileRole.SelectedIndexChanged -= m_cbProfileRole_SelectedIndexChanged;
                    UpdateProfileRoleIndex();
                    m_cbProfileRole.SelectedIndexChanged += m_cbProfileRole_SelectedIndexChanged;
                    return;
                }
                // The role change and security sync come first, then the profiles tab refresh and
                // save. InitCbGapRole follows because the GAP-role choices depend on the nodes of
                // the new role, and the service-list and handle notifications come last.
                m_parameters.BleConfiguration.ChangeProfileRole(CyUtils.GetComboValue<int>(m_cbProfileRole));
                m_parameters.BleConfiguration.Profile.SynchronizeSecurityPermission(
                    m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityMode,
                    m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityLevel);

                m_parameters.ProfilesTab.UpdateUI();

                m_parameters.SaveProfilesConfig();
                InitCbGapRole();
                m_parameters.OnServiceListChanged();
                m_parameters.OnHandleChanged();
            }

            m_parameters.ProfileChanged = false;
        }

        /// <summary>
        /// Handles GAP role change.
        /// </summary>
        private void m_cbGapRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_cbGapRole.SelectedItem == null)
            {
                return;
            }
            ChangeGapRole(CyUtils.GetComboValue<CyEGapRole>(m_cbGapRole));
        }


        /// <summary>
        /// Both role radio buttons share this handler. Only the newly checked one gets past the
        /// check, so the role is written once per switch.
        /// </summary>
        private void m_rbBroadcasterObserverRole_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Handle only selected radiobuttons (when one radiobutton is selected, the other is also checked).
            if (!rb.Checked)
                return;

            ChangeGapRole(m_rbBroadcaster.Checked ? CyEGapRole.BROADCASTER : CyEGapRole.OBSERVER);
        }

        private static bool ConfirmProfileOverwrite()
        {
            DialogResult dialogResult = MessageBox.Show(
                ResourceGen.MsgProfileChange,
                ResourceGen.ConfirmDialogHeader,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Exclamation);
            return dialogResult == DialogResult.Yes;
        }

        /// <summary>
        /// Returns true without a dialog when advertising is already non-discoverable. Otherwise
        /// the message names the discovery mode from its resource description and, for connectable
        /// undirected advertising, adds an advertising-type note. The tab-number text is "2." with
        /// one note and "3." with both.
        /// </summary>
        private bool ConfirmBroadcasterMode()
        {
            CyEDiscoveryMode discoveryMode = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.AdvDiscoveryMode;
            CyEAdvertisingType advertisingType = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.AdvType;
            string discoveryModeName = CyUtils.GetEnumDescriptionFromRes(discoveryMode, ResourceGen.EnumDiscoveryMode);

            if (discoveryMode == CyEDiscoveryMode.NON_DISCOVERABLE)
            {
                return true;
            }

            string notification = string.Format(ResourceGen.MsgBroadcasterModeChangeDiscovery, discoveryModeName);
            string advtypeString = "";
            if (advertisingType == CyEAdvertisingType.CONNECTABLE_UNDIRECTED)
            {
                advtypeString = ResourceGen.MsgBroadcasterModeChangeAdvtype;
                notification += Environment.NewLine + advtypeString;
            }

            string tabNumber = string.IsNullOrEmpty(advtypeString) ? "2." : "3.";
            string message = string.Format(ResourceGen.MsgBroadcasterModeChange, notification, tabNumber);
            DialogResult dialogResult = MessageBox.Show(
                message,
                ResourceGen.ConfirmDialogHeader,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Exclamation);
            return dialogResult == DialogResult.Yes;
        }
        #endregion

        #region HCI configuration
        /// <summary>
        /// Items come from CyHciConfiguration.BAUD_RATE_VALUES. The combo keeps the default
        /// editable style, so other values can be typed.
        /// </summary>
        private void InitBaudRate()
        {
            m_cbBaudRate.Items.Clear();
            for (int i = 0; i < CyHciConfiguration.BAUD_RATE_VALUES.Length; i++)
            {
                m_cbBaudRate.Items.Add(CyHciConfiguration.BAUD_RATE_VALUES[i]);
            }
            m_cbBaudRate.TextChanged += new System.EventHandler(m_cbBaudRate_TextChanged);
        }

        public void UpdateBaudRate()
        {
            // Setting Text fires m_cbBaudRate_TextChanged, which revalidates the value and, in
            // GlobalEditMode, saves the same value back.
            m_cbBaudRate.Text = m_parameters.BleConfiguration.HciConfiguration.BaudRate.ToString();
        }

        private void ValidateBaudRate()
        {
            uint value;
            bool success = uint.TryParse(m_cbBaudRate.Text, out value);

            string errorMsg = string.Format("Baud rate: " + ResourceGen.MsgValueRange, 1, 1000000, ResourceGen.UnitBps);
            // There is no error in Profile mode. In HCI mode the text must parse as uint in
            // 1..1,000,000: "115200" clears the error, while "0", "2000000" and "fast" set it.
            if (m_parameters.BleConfiguration.OperationMode == CyEOperationMode.Profile || success && value >= 1u && value <= 1000000u)
            {
                errorMsg = string.Empty;
            }

            CyUtils.SetError(m_errorProvider, m_cbBaudRate, errorMsg);
        }

        private void m_cbBaudRate_TextChanged(object sender, EventArgs e)
        {
            uint value;
            bool success = uint.TryParse(m_cbBaudRate.Text, out value);

            if (m_parameters.GlobalEditMode)
            {
                // Any value that parses is stored and saved, including out-of-range ones such as
                // 2000000, which ValidateBaudRate then flags. Text that does not parse is not
                // stored.
                if (success)
                {
                    m_parameters.BleConfiguration.HciConfiguration.BaudRate = value;
                    m_parameters.SaveHciConfig();
                }
            }

            ValidateBaudRate();
        }
        #endregion

        #region Profile sharing controls
        /// <summary>
        /// Every edit of the path saves the whole sharing mode, including the path.
        /// </summary>
        private void m_tbImportFilePath_TextChanged(object sender, EventArgs e)
        {
            SaveSharingMode();
        }

        private void m_rbSharingMode_CheckedChanged(object sender, EventArgs e)
        {
            if (!((RadioButton)sender).Checked)
                return;

            // Only a switch to Stack only asks for confirmation, and only when profile data was
            // edited. All sharing handlers are detached while the stored mode's button is checked
            // again, because that raises CheckedChanged on two buttons.
            if (m_parameters.GlobalEditMode && m_parameters.ProfileChanged && m_rbSharingStack.Checked && !ConfirmProfileOverwrite())
            {
                // Disable events to prevent cyclic calls.
                for (int i = 0; i < m_sharingRadioButtons.Count; i++)
                {
                    m_sharingRadioButtons[i].CheckedChanged -= m_rbSharingMode_CheckedChanged;
                }

                m_sharingRadioButtons[(int)m_parameters.BleConfiguration.SharingMode].Checked = true;

                //Enable events after the radio button is set.
                for (int i = 0; i < m_sharingRadioButtons.Count; i++)
                {
                    m_sharingRadioButtons[i].CheckedChanged += m_rbSharingMode_CheckedChanged;
                }
                return;
            }

            // Saved first so that UpdateSharingModeProfile reads the new SharingMode from the
            // configuration.
            SaveSharingMode();
            RefreshHeapSizeMsg();

            if (m_parameters.GlobalEditMode)
            {
                UpdateSharingModeProfile();
            }

            m_gbSharing.SuspendLayout();
            m_flpImportFile.Visible = m_rbSharingProfile.Checked;
            // With Profile only selected, the group box ends 3 px past the import row. Otherwise
            // its right edge lines up with the profile combo; with the layout values, 90 - 12 +
            // 246 = 324.
            m_gbSharing.Width = m_rbSharingProfile.Checked ? m_flpImportFile.Left + m_flpImportFile.Width + 3 : m_cbProfile.Left - m_gbSharing.Left + m_cbProfile.Width;
            m_gbSharing.ResumeLayout();
        }

        private void SaveSharingMode()
        {
            if (!m_parameters.GlobalEditMode)
            {
                return;
            }

            for (int i = 0; i < m_sharingRadioButtons.Count; i++)
            {
                if (m_sharingRadioButtons[i].Checked)
                {
                    // Index-to-enum cast; it relies on the order of m_sharingRadioButtons.
                    m_parameters.BleConfiguration.SharingMode = (CyESharingMode)i;
                }
            }
            // The path is stored whatever the mode, so it survives switching away and back.
            m_parameters.BleConfiguration.ImportFilepath = m_tbImportFilePath.Text;

            m_parameters.SaveSharingMode();
        }

        /// <summary>
        /// Export sharing forces the bootloader profile and locks the combo. Leaving export while
        /// the bootloader profile is set moves the combo to its first item. Each of these
        /// selections runs m_cbProfile_SelectedValueChanged, which changes the profile in the
        /// configuration.
        /// </summary>
        private void UpdateSharingModeProfile()
        {
            if (m_parameters.BleConfiguration.SharingMode == CyESharingMode.ExportSharing)
            {
                CyUtils.SetComboValue(m_cbProfile, "org.bluetooth.profile.bootloader");
                m_cbProfile.Enabled = false;

                // Not edit for export SYMBOL reference sharing mode
                m_parameters.ProfileChanged = false;
            }
            else
            {
                if (m_parameters.BleConfiguration.Profile.StringID == "org.bluetooth.profile.bootloader")
                {
                    m_cbProfile.SelectedIndex = 0;

                    // Avoid second warning after profile change call.
                    m_parameters.ProfileChanged = false;
                }
            }
        }

        private void m_btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = ResourceGen.LoadDialogHeader;
                dlg.FileName = m_tbImportFilePath.Text;
                // A path to a file that does not exist yet is accepted; only its folder must
                // exist.
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                dlg.DefaultExt = ".cycsa";
                dlg.Filter = "Contoso Code Sharing Archive (*.cycsa)|*.cycsa";
                dlg.FilterIndex = 1;
                dlg.RestoreDirectory = true;
                dlg.Multiselect = false;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    m_tbImportFilePath.Text = dlg.FileName;
                }
            }
        }

        private void RefreshHeapSizeMsg()
        {
            // The note is shown only while Stack only is selected; an empty string clears it.
            if (m_rbSharingStack.Checked)
            {
                m_infoProvider.SetError(m_rbSharingStack, string.Format(ResourceGen.MsgHeapSize, "BELMERIX_STACK_RAM_SIZE"));
            }
            else
            {
                m_infoProvider.SetError(m_rbSharingStack, "");
            }
        }
        #endregion

        #region Configuration XML import/export
        private void tsbOpenConfig_Click(object sender, EventArgs e)
        {
            // A null result, when nothing was loaded, leaves the configuration untouched.
            BelmeRixConfiguration config = CyImportExport.LoadXmlObject<BelmeRixConfiguration>(CyEConfigFileType.FULL_CONFIG);
            if (config != null)
            {
                m_parameters.ImportConfiguration(config);
            }
        }

        private void tsbSaveConfig_Click(object sender, EventArgs e)
        {
            BelmeRixConfiguration exportConfig = new BelmeRixConfiguration();

            exportConfig.OperationMode = m_parameters.BleConfiguration.OperationMode;
            exportConfig.SharingMode = m_parameters.BleConfiguration.SharingMode;
            exportConfig.ImportFilepath = m_parameters.BleConfiguration.ImportFilepath;
            exportConfig.UseDeepSleep = m_parameters.BleConfiguration.UseDeepSleep;
            exportConfig.Version = m_parameters.BleConfiguration.Version;

            // IsProfileMode is read from the new object after OperationMode is copied onto it.
            // Only the active mode's settings are exported: profile, GAP and L2CAP in Profile
            // mode, HCI settings otherwise.
            if (exportConfig.IsProfileMode)
            {
                exportConfig.Profile = m_parameters.BleConfiguration.Profile;
                exportConfig.GapConfiguration = m_parameters.BleConfiguration.GapConfiguration;
                exportConfig.L2capConfiguration = m_parameters.BleConfiguration.L2capConfiguration;
            }
            else
            {
                exportConfig.HciConfiguration = m_parameters.BleConfiguration.HciConfiguration;
            }

            CyImportExport.SaveXmlObject<BelmeRixConfiguration>(exportConfig);
        }

        /// <summary>
        /// Process command key pressed.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true marks Ctrl+S and Ctrl+O as handled so they go no further. All other
            // keys follow the base behaviour.
            bool ret = true;

            if (keyData == (Keys.S | Keys.Control)) // Save configuration Ctrl-S
            {
                tsbSaveConfig_Click(null, EventArgs.Empty);
            }
            else if (keyData == (Keys.O | Keys.Control)) // Open configuration Ctrl-O
            {
                tsbOpenConfig_Click(null, EventArgs.Empty);
            }
            else
            {
                ret = base.ProcessCmdKey(ref msg, keyData);
            }
            return ret;
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out m_tlp as six rows: Profile header and panel, Broadcaster/Observer header and
        /// panel, then HCI header and panel. Only baud rate is editable in the HCI panel; data
        /// bits, parity, stop bits and flow control are fixed label texts. Defaults set here are
        /// sharing Disabled and Broadcaster checked, with the import-file row hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_cbBaudRate = new System.Windows.Forms.ComboBox();
            this.m_lblFlowControlValue = new System.Windows.Forms.Label();
            this.m_lblBaudRate = new System.Windows.Forms.Label();
            this.m_StopBitValue = new System.Windows.Forms.Label();
            this.m_lblParityValue = new System.Windows.Forms.Label();
            this.m_lblDataBitsValue = new System.Windows.Forms.Label();
            this.m_lblDataBits = new System.Windows.Forms.Label();
            this.m_lblFlowControl = new System.Windows.Forms.Label();
            this.m_lblParity = new System.Windows.Forms.Label();
            this.m_lblStopBit = new System.Windows.Forms.Label();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbOpenConfig = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveConfig = new System.Windows.Forms.ToolStripButton();
            this.m_cbProfile = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_lblProfileRole = new System.Windows.Forms.Label();
            this.m_cbGapRole = new System.Windows.Forms.ComboBox();
            this.m_lblGapRole = new System.Windows.Forms.Label();
            this.m_cbProfileRole = new System.Windows.Forms.ComboBox();
            this.m_pnlHciMode = new System.Windows.Forms.Panel();
            this.m_tlpHciConfig = new System.Windows.Forms.TableLayoutPanel();
            this.m_pnlBroadcasterObserverHeader = new System.Windows.Forms.Panel();
            this.m_rbBroadcasterObserver = new System.Windows.Forms.RadioButton();
            this.m_pnlProfileHeader = new System.Windows.Forms.Panel();
            this.m_rbProfileCollection = new System.Windows.Forms.RadioButton();
            this.m_gbSharing = new System.Windows.Forms.GroupBox();
            this.m_flpImportFile = new System.Windows.Forms.FlowLayoutPanel();
            this.label6 = new System.Windows.Forms.Label();
            this.m_tbImportFilePath = new System.Windows.Forms.TextBox();
            this.m_btnBrowse = new System.Windows.Forms.Button();
            this.m_rbSharingStack = new System.Windows.Forms.RadioButton();
            this.m_rbSharingProfile = new System.Windows.Forms.RadioButton();
            this.m_rbSharingDisabled = new System.Windows.Forms.RadioButton();
            this.m_pnlBroadcasterObserverMode = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.m_rbObserver = new System.Windows.Forms.RadioButton();
            this.m_rbBroadcaster = new System.Windows.Forms.RadioButton();
            this.m_tlp = new System.Windows.Forms.TableLayoutPanel();
            this.m_pnlHciHeader = new System.Windows.Forms.Panel();
            this.m_rbHci = new System.Windows.Forms.RadioButton();
            this.m_pnlProfile = new System.Windows.Forms.Panel();
            this.m_toolStrip.SuspendLayout();
            this.m_pnlHciMode.SuspendLayout();
            this.m_tlpHciConfig.SuspendLayout();
            this.m_pnlBroadcasterObserverHeader.SuspendLayout();
            this.m_pnlProfileHeader.SuspendLayout();
            this.m_gbSharing.SuspendLayout();
            this.m_flpImportFile.SuspendLayout();
            this.m_pnlBroadcasterObserverMode.SuspendLayout();
            this.m_tlp.SuspendLayout();
            this.m_pnlHciHeader.SuspendLayout();
            this.m_pnlProfile.SuspendLayout();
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
            // m_lblFlowControlValue
            // 
            this.m_lblFlowControlValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblFlowControlValue.AutoSize = true;
            this.m_lblFlowControlValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblFlowControlValue.Location = new System.Drawing.Point(99, 93);
            this.m_lblFlowControlValue.Name = "m_lblFlowControlValue";
            this.m_lblFlowControlValue.Size = new System.Drawing.Size(55, 13);
            this.m_lblFlowControlValue.TabIndex = 12;
            this.m_lblFlowControlValue.Text = "RTS/CTS";
            // 
            // m_lblBaudRate
            // 
            this.m_lblBaudRate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblBaudRate.AutoSize = true;
            this.m_lblBaudRate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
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
            this.m_StopBitValue.AutoSize = true;
            this.m_StopBitValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_StopBitValue.Location = new System.Drawing.Point(99, 71);
            this.m_StopBitValue.Name = "m_StopBitValue";
            this.m_StopBitValue.Size = new System.Drawing.Size(27, 13);
            this.m_StopBitValue.TabIndex = 11;
            this.m_StopBitValue.Text = "1 bit";
            // 
            // m_lblParityValue
            // 
            this.m_lblParityValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblParityValue.AutoSize = true;
            this.m_lblParityValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblParityValue.Location = new System.Drawing.Point(99, 49);
            this.m_lblParityValue.Name = "m_lblParityValue";
            this.m_lblParityValue.Size = new System.Drawing.Size(33, 13);
            this.m_lblParityValue.TabIndex = 10;
            this.m_lblParityValue.Text = "None";
            // 
            // m_lblDataBitsValue
            // 
            this.m_lblDataBitsValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblDataBitsValue.AutoSize = true;
            this.m_lblDataBitsValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblDataBitsValue.Location = new System.Drawing.Point(99, 27);
            this.m_lblDataBitsValue.Name = "m_lblDataBitsValue";
            this.m_lblDataBitsValue.Size = new System.Drawing.Size(13, 13);
            this.m_lblDataBitsValue.TabIndex = 9;
            this.m_lblDataBitsValue.Text = "8";
            // 
            // m_lblDataBits
            // 
            this.m_lblDataBits.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblDataBits.AutoSize = true;
            this.m_lblDataBits.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblDataBits.Location = new System.Drawing.Point(0, 27);
            this.m_lblDataBits.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblDataBits.Name = "m_lblDataBits";
            this.m_lblDataBits.Size = new System.Drawing.Size(52, 13);
            this.m_lblDataBits.TabIndex = 5;
            this.m_lblDataBits.Text = "Data bits:";
            // 
            // m_lblFlowControl
            // 
            this.m_lblFlowControl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblFlowControl.AutoSize = true;
            this.m_lblFlowControl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblFlowControl.Location = new System.Drawing.Point(0, 93);
            this.m_lblFlowControl.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblFlowControl.Name = "m_lblFlowControl";
            this.m_lblFlowControl.Size = new System.Drawing.Size(67, 13);
            this.m_lblFlowControl.TabIndex = 8;
            this.m_lblFlowControl.Text = "Flow control:";
            // 
            // m_lblParity
            // 
            this.m_lblParity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblParity.AutoSize = true;
            this.m_lblParity.ImeMode = System.Windows.Forms.ImeMode.NoControl;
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
            this.m_lblStopBit.AutoSize = true;
            this.m_lblStopBit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblStopBit.Location = new System.Drawing.Point(0, 71);
            this.m_lblStopBit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblStopBit.Name = "m_lblStopBit";
            this.m_lblStopBit.Size = new System.Drawing.Size(51, 13);
            this.m_lblStopBit.TabIndex = 7;
            this.m_lblStopBit.Text = "Stop bits:";
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbOpenConfig,
            this.tsbSaveConfig});
            this.m_toolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.Size = new System.Drawing.Size(532, 25);
            this.m_toolStrip.TabIndex = 11;
            this.m_toolStrip.Text = "toolStrip1";
            // 
            // tsbOpenConfig
            // 
            this.tsbOpenConfig.Image = ResourceGen.OpenFolder;
            this.tsbOpenConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbOpenConfig.Name = "tsbOpenConfig";
            this.tsbOpenConfig.Size = new System.Drawing.Size(128, 22);
            this.tsbOpenConfig.Text = "Load configuration";
            this.tsbOpenConfig.ToolTipText = "Load configuration  (Ctrl+O)";
            this.tsbOpenConfig.Click += new System.EventHandler(this.tsbOpenConfig_Click);
            // 
            // tsbSaveConfig
            // 
            this.tsbSaveConfig.Image = ResourceGen.Save;
            this.tsbSaveConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSaveConfig.Name = "tsbSaveConfig";
            this.tsbSaveConfig.Size = new System.Drawing.Size(126, 22);
            this.tsbSaveConfig.Text = "Save configuration";
            this.tsbSaveConfig.ToolTipText = "Save configuration (Ctrl+S)";
            this.tsbSaveConfig.Click += new System.EventHandler(this.tsbSaveConfig_Click);
            // 
            // m_cbProfile
            // 
            this.m_cbProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbProfile.DropDownWidth = 150;
            this.m_cbProfile.FormattingEnabled = true;
            this.m_cbProfile.Location = new System.Drawing.Point(90, 3);
            this.m_cbProfile.Name = "m_cbProfile";
            this.m_cbProfile.Size = new System.Drawing.Size(246, 21);
            this.m_cbProfile.TabIndex = 0;
            this.m_cbProfile.SelectedValueChanged += new System.EventHandler(this.m_cbProfile_SelectedValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(20, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Profile:";
            // 
            // m_lblProfileRole
            // 
            this.m_lblProfileRole.AutoSize = true;
            this.m_lblProfileRole.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblProfileRole.Location = new System.Drawing.Point(20, 33);
            this.m_lblProfileRole.Name = "m_lblProfileRole";
            this.m_lblProfileRole.Size = new System.Drawing.Size(59, 13);
            this.m_lblProfileRole.TabIndex = 2;
            this.m_lblProfileRole.Text = "Profile role:";
            // 
            // m_cbGapRole
            // 
            this.m_cbGapRole.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbGapRole.FormattingEnabled = true;
            this.m_cbGapRole.Location = new System.Drawing.Point(90, 57);
            this.m_cbGapRole.Name = "m_cbGapRole";
            this.m_cbGapRole.Size = new System.Drawing.Size(246, 21);
            this.m_cbGapRole.TabIndex = 2;
            this.m_cbGapRole.SelectedIndexChanged += new System.EventHandler(this.m_cbGapRole_SelectedIndexChanged);
            // 
            // m_lblGapRole
            // 
            this.m_lblGapRole.AutoSize = true;
            this.m_lblGapRole.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblGapRole.Location = new System.Drawing.Point(20, 60);
            this.m_lblGapRole.Name = "m_lblGapRole";
            this.m_lblGapRole.Size = new System.Drawing.Size(52, 13);
            this.m_lblGapRole.TabIndex = 3;
            this.m_lblGapRole.Text = "GAP role:";
            // 
            // m_cbProfileRole
            // 
            this.m_cbProfileRole.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbProfileRole.FormattingEnabled = true;
            this.m_cbProfileRole.Location = new System.Drawing.Point(90, 30);
            this.m_cbProfileRole.Name = "m_cbProfileRole";
            this.m_cbProfileRole.Size = new System.Drawing.Size(246, 21);
            this.m_cbProfileRole.TabIndex = 1;
            this.m_cbProfileRole.SelectedIndexChanged += new System.EventHandler(this.m_cbProfileRole_SelectedIndexChanged);
            // 
            // m_pnlHciMode
            // 
            this.m_pnlHciMode.Controls.Add(this.m_tlpHciConfig);
            this.m_pnlHciMode.Location = new System.Drawing.Point(3, 353);
            this.m_pnlHciMode.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
            this.m_pnlHciMode.Name = "m_pnlHciMode";
            this.m_pnlHciMode.Size = new System.Drawing.Size(229, 115);
            this.m_pnlHciMode.TabIndex = 5;
            // 
            // m_tlpHciConfig
            // 
            this.m_tlpHciConfig.AutoSize = true;
            this.m_tlpHciConfig.ColumnCount = 2;
            this.m_tlpHciConfig.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45.71429F));
            this.m_tlpHciConfig.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 54.28571F));
            this.m_tlpHciConfig.Controls.Add(this.m_lblFlowControlValue, 1, 4);
            this.m_tlpHciConfig.Controls.Add(this.m_cbBaudRate, 1, 0);
            this.m_tlpHciConfig.Controls.Add(this.m_StopBitValue, 1, 3);
            this.m_tlpHciConfig.Controls.Add(this.m_lblStopBit, 0, 3);
            this.m_tlpHciConfig.Controls.Add(this.m_lblParityValue, 1, 2);
            this.m_tlpHciConfig.Controls.Add(this.m_lblFlowControl, 0, 4);
            this.m_tlpHciConfig.Controls.Add(this.m_lblDataBitsValue, 1, 1);
            this.m_tlpHciConfig.Controls.Add(this.m_lblParity, 0, 2);
            this.m_tlpHciConfig.Controls.Add(this.m_lblDataBits, 0, 1);
            this.m_tlpHciConfig.Controls.Add(this.m_lblBaudRate, 0, 0);
            this.m_tlpHciConfig.Location = new System.Drawing.Point(16, 1);
            this.m_tlpHciConfig.Name = "m_tlpHciConfig";
            this.m_tlpHciConfig.RowCount = 5;
            this.m_tlpHciConfig.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlpHciConfig.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_tlpHciConfig.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_tlpHciConfig.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_tlpHciConfig.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_tlpHciConfig.Size = new System.Drawing.Size(210, 111);
            this.m_tlpHciConfig.TabIndex = 13;
            // 
            // m_pnlBroadcasterObserverHeader
            // 
            this.m_pnlBroadcasterObserverHeader.Controls.Add(this.m_rbBroadcasterObserver);
            this.m_pnlBroadcasterObserverHeader.Location = new System.Drawing.Point(3, 220);
            this.m_pnlBroadcasterObserverHeader.Name = "m_pnlBroadcasterObserverHeader";
            this.m_pnlBroadcasterObserverHeader.Size = new System.Drawing.Size(451, 23);
            this.m_pnlBroadcasterObserverHeader.TabIndex = 2;
            // 
            // m_rbBroadcasterObserver
            // 
            this.m_rbBroadcasterObserver.AutoSize = true;
            this.m_rbBroadcasterObserver.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_rbBroadcasterObserver.Location = new System.Drawing.Point(3, 3);
            this.m_rbBroadcasterObserver.Name = "m_rbBroadcasterObserver";
            this.m_rbBroadcasterObserver.Size = new System.Drawing.Size(160, 20);
            this.m_rbBroadcasterObserver.TabIndex = 0;
            this.m_rbBroadcasterObserver.TabStop = true;
            this.m_rbBroadcasterObserver.Text = "Broadcaster/Observer";
            this.m_rbBroadcasterObserver.UseVisualStyleBackColor = true;
            this.m_rbBroadcasterObserver.CheckedChanged += new System.EventHandler(this.m_rbModeControl_CheckedChanged);
            // 
            // m_pnlProfileHeader
            // 
            this.m_pnlProfileHeader.Controls.Add(this.m_rbProfileCollection);
            this.m_pnlProfileHeader.Location = new System.Drawing.Point(3, 0);
            this.m_pnlProfileHeader.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_pnlProfileHeader.Name = "m_pnlProfileHeader";
            this.m_pnlProfileHeader.Size = new System.Drawing.Size(451, 23);
            this.m_pnlProfileHeader.TabIndex = 0;
            // 
            // m_rbProfileCollection
            // 
            this.m_rbProfileCollection.AutoSize = true;
            this.m_rbProfileCollection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_rbProfileCollection.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_rbProfileCollection.Location = new System.Drawing.Point(3, 3);
            this.m_rbProfileCollection.Name = "m_rbProfileCollection";
            this.m_rbProfileCollection.Size = new System.Drawing.Size(64, 20);
            this.m_rbProfileCollection.TabIndex = 0;
            this.m_rbProfileCollection.TabStop = true;
            this.m_rbProfileCollection.Text = "Profile";
            this.m_rbProfileCollection.UseVisualStyleBackColor = true;
            this.m_rbProfileCollection.CheckedChanged += new System.EventHandler(this.m_rbModeControl_CheckedChanged);
            // 
            // m_gbSharing
            // 
            this.m_gbSharing.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_gbSharing.Controls.Add(this.m_flpImportFile);
            this.m_gbSharing.Controls.Add(this.m_rbSharingStack);
            this.m_gbSharing.Controls.Add(this.m_rbSharingProfile);
            this.m_gbSharing.Controls.Add(this.m_rbSharingDisabled);
            this.m_gbSharing.Location = new System.Drawing.Point(12, 91);
            this.m_gbSharing.Name = "m_gbSharing";
            this.m_gbSharing.Size = new System.Drawing.Size(324, 91);
            this.m_gbSharing.TabIndex = 15;
            this.m_gbSharing.TabStop = false;
            this.m_gbSharing.Text = "Over-The-Air bootloading with code sharing";
            // 
            // m_flpImportFile
            // 
            this.m_flpImportFile.AutoSize = true;
            this.m_flpImportFile.Controls.Add(this.label6);
            this.m_flpImportFile.Controls.Add(this.m_tbImportFilePath);
            this.m_flpImportFile.Controls.Add(this.m_btnBrowse);
            this.m_flpImportFile.Location = new System.Drawing.Point(89, 61);
            this.m_flpImportFile.Name = "m_flpImportFile";
            this.m_flpImportFile.Size = new System.Drawing.Size(343, 26);
            this.m_flpImportFile.TabIndex = 17;
            this.m_flpImportFile.Visible = false;
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label6.AutoSize = true;
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(0, 6);
            this.label6.Margin = new System.Windows.Forms.Padding(0, 0, 3, 1);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 13);
            this.label6.TabIndex = 11;
            this.label6.Text = "Stack dependency:";
            // 
            // m_tbImportFilePath
            // 
            this.m_tbImportFilePath.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_tbImportFilePath.Location = new System.Drawing.Point(106, 4);
            this.m_tbImportFilePath.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.m_tbImportFilePath.Name = "m_tbImportFilePath";
            this.m_tbImportFilePath.Size = new System.Drawing.Size(203, 20);
            this.m_tbImportFilePath.TabIndex = 0;
            this.m_tbImportFilePath.TextChanged += new System.EventHandler(this.m_tbImportFilePath_TextChanged);
            // 
            // m_btnBrowse
            // 
            this.m_btnBrowse.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnBrowse.Location = new System.Drawing.Point(315, 3);
            this.m_btnBrowse.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.Size = new System.Drawing.Size(25, 23);
            this.m_btnBrowse.TabIndex = 1;
            this.m_btnBrowse.Text = "...";
            this.m_btnBrowse.UseVisualStyleBackColor = true;
            this.m_btnBrowse.Click += new System.EventHandler(this.m_btnBrowse_Click);
            // 
            // m_rbSharingStack
            // 
            this.m_rbSharingStack.AutoSize = true;
            this.m_rbSharingStack.Location = new System.Drawing.Point(8, 42);
            this.m_rbSharingStack.Name = "m_rbSharingStack";
            this.m_rbSharingStack.Size = new System.Drawing.Size(75, 17);
            this.m_rbSharingStack.TabIndex = 1;
            this.m_rbSharingStack.Text = "Stack only";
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
            // m_pnlBroadcasterObserverMode
            // 
            this.m_pnlBroadcasterObserverMode.Controls.Add(this.label3);
            this.m_pnlBroadcasterObserverMode.Controls.Add(this.m_rbObserver);
            this.m_pnlBroadcasterObserverMode.Controls.Add(this.m_rbBroadcaster);
            this.m_pnlBroadcasterObserverMode.Location = new System.Drawing.Point(3, 249);
            this.m_pnlBroadcasterObserverMode.Name = "m_pnlBroadcasterObserverMode";
            this.m_pnlBroadcasterObserverMode.Size = new System.Drawing.Size(355, 71);
            this.m_pnlBroadcasterObserverMode.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(18, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "GAP role:";
            // 
            // m_rbObserver
            // 
            this.m_rbObserver.AutoSize = true;
            this.m_rbObserver.Location = new System.Drawing.Point(21, 47);
            this.m_rbObserver.Name = "m_rbObserver";
            this.m_rbObserver.Size = new System.Drawing.Size(68, 17);
            this.m_rbObserver.TabIndex = 1;
            this.m_rbObserver.Text = "Observer";
            this.m_rbObserver.UseVisualStyleBackColor = true;
            this.m_rbObserver.CheckedChanged += new System.EventHandler(this.m_rbBroadcasterObserverRole_CheckedChanged);
            // 
            // m_rbBroadcaster
            // 
            this.m_rbBroadcaster.AutoSize = true;
            this.m_rbBroadcaster.Checked = true;
            this.m_rbBroadcaster.Location = new System.Drawing.Point(21, 24);
            this.m_rbBroadcaster.Name = "m_rbBroadcaster";
            this.m_rbBroadcaster.Size = new System.Drawing.Size(82, 17);
            this.m_rbBroadcaster.TabIndex = 0;
            this.m_rbBroadcaster.TabStop = true;
            this.m_rbBroadcaster.Text = "Broadcaster";
            this.m_rbBroadcaster.UseVisualStyleBackColor = true;
            this.m_rbBroadcaster.CheckedChanged += new System.EventHandler(this.m_rbBroadcasterObserverRole_CheckedChanged);
            // 
            // m_tlp
            // 
            this.m_tlp.AutoSize = true;
            this.m_tlp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_tlp.ColumnCount = 1;
            this.m_tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tlp.Controls.Add(this.m_pnlBroadcasterObserverHeader, 0, 2);
            this.m_tlp.Controls.Add(this.m_pnlHciHeader, 0, 4);
            this.m_tlp.Controls.Add(this.m_pnlBroadcasterObserverMode, 0, 3);
            this.m_tlp.Controls.Add(this.m_pnlHciMode, 0, 5);
            this.m_tlp.Controls.Add(this.m_pnlProfileHeader, 0, 0);
            this.m_tlp.Controls.Add(this.m_pnlProfile, 0, 1);
            this.m_tlp.Location = new System.Drawing.Point(3, 28);
            this.m_tlp.Name = "m_tlp";
            this.m_tlp.RowCount = 6;
            this.m_tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tlp.Size = new System.Drawing.Size(457, 471);
            this.m_tlp.TabIndex = 12;
            // 
            // m_pnlHciHeader
            // 
            this.m_pnlHciHeader.Controls.Add(this.m_rbHci);
            this.m_pnlHciHeader.Location = new System.Drawing.Point(3, 326);
            this.m_pnlHciHeader.Name = "m_pnlHciHeader";
            this.m_pnlHciHeader.Size = new System.Drawing.Size(451, 23);
            this.m_pnlHciHeader.TabIndex = 4;
            // 
            // m_rbHci
            // 
            this.m_rbHci.AutoSize = true;
            this.m_rbHci.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_rbHci.Location = new System.Drawing.Point(3, 3);
            this.m_rbHci.Name = "m_rbHci";
            this.m_rbHci.Size = new System.Drawing.Size(201, 20);
            this.m_rbHci.TabIndex = 18;
            this.m_rbHci.TabStop = true;
            this.m_rbHci.Text = "Host Controller Interface (HCI)";
            this.m_rbHci.UseVisualStyleBackColor = true;
            this.m_rbHci.CheckedChanged += new System.EventHandler(this.m_rbModeControl_CheckedChanged);
            // 
            // m_pnlProfile
            // 
            this.m_pnlProfile.AutoSize = true;
            this.m_pnlProfile.Controls.Add(this.label2);
            this.m_pnlProfile.Controls.Add(this.m_gbSharing);
            this.m_pnlProfile.Controls.Add(this.m_lblProfileRole);
            this.m_pnlProfile.Controls.Add(this.m_cbProfile);
            this.m_pnlProfile.Controls.Add(this.m_cbGapRole);
            this.m_pnlProfile.Controls.Add(this.m_cbProfileRole);
            this.m_pnlProfile.Controls.Add(this.m_lblGapRole);
            this.m_pnlProfile.Location = new System.Drawing.Point(3, 29);
            this.m_pnlProfile.Name = "m_pnlProfile";
            this.m_pnlProfile.Size = new System.Drawing.Size(339, 185);
            this.m_pnlProfile.TabIndex = 1;
            // 
            // CyGeneralTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_tlp);
            this.Controls.Add(this.m_toolStrip);
            this.Name = "CyGeneralTab";
            this.Size = new System.Drawing.Size(532, 589);
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.m_pnlHciMode.ResumeLayout(false);
            this.m_pnlHciMode.PerformLayout();
            this.m_tlpHciConfig.ResumeLayout(false);
            this.m_tlpHciConfig.PerformLayout();
            this.m_pnlBroadcasterObserverHeader.ResumeLayout(false);
            this.m_pnlBroadcasterObserverHeader.PerformLayout();
            this.m_pnlProfileHeader.ResumeLayout(false);
            this.m_pnlProfileHeader.PerformLayout();
            this.m_gbSharing.ResumeLayout(false);
            this.m_gbSharing.PerformLayout();
            this.m_flpImportFile.ResumeLayout(false);
            this.m_flpImportFile.PerformLayout();
            this.m_pnlBroadcasterObserverMode.ResumeLayout(false);
            this.m_pnlBroadcasterObserverMode.PerformLayout();
            this.m_tlp.ResumeLayout(false);
            this.m_tlp.PerformLayout();
            this.m_pnlHciHeader.ResumeLayout(false);
            this.m_pnlHciHeader.PerformLayout();
            this.m_pnlProfile.ResumeLayout(false);
            this.m_pnlProfile.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
