/*
 * Edits the basic BLE settings: the operation mode (profile collection, broadcaster/observer or
 * HCI), the profile with its profile role and GAP role, the UART baud rate and the low-power flag.
 * Changes go into m_parameters.BleConfiguration and are persisted through the m_parameters Save
 * calls, but only while GlobalEditMode is on; UpdateUI does the reverse and pushes the model into
 * the controls. The constructor's steps must run in order: register the tab, build the
 * dictionaries, fill the profiles, relocate the mode panels, then fill the baud rates.
 * m_internalChanges is raised while the code itself changes controls, so the profile role handler
 * can skip its overwrite prompt. Ctrl+S and Ctrl+O save and load the whole configuration as XML.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using NorleNo.Toolkit.Controls;
using BLE_v2_0.Profiles;

namespace BLE_v2_0.Tabs
{
    public partial class CyGeneralTab : CyEditingWrapperControl
    {
        /// <summary>
        /// Profile string IDs mapped to display names, replaced in InitCbProfiles; UpdateUI selects
        /// a stored profile only if its ID is a key here.
        /// </summary>
        private Dictionary<string, string> m_cbProfileDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Maps an index in the selected profile's Role array to its "name (GATT role)" text; the
        /// key is the value later passed to ChangeProfileRole.
        /// </summary>
        private Dictionary<int, string> m_cbProfileRoleDictionary = new Dictionary<int, string>();
        /// <summary>
        /// GATT role to display text, used only to build the profile role descriptions in
        /// InitCbProfileRole.
        /// </summary>
        private Dictionary<CyEGattRole, string> m_gattRoleDictionary = new Dictionary<CyEGattRole, string>();
        /// <summary>
        /// Every GAP role from the resources except BROADCASTER and OBSERVER, which
        /// InitDictionaries removes because those two are picked with radio buttons instead of the
        /// combo.
        /// </summary>
        private Dictionary<CyEGapRole, string> m_cbGapFullDictionary = new Dictionary<CyEGapRole, string>();
        /// <summary>
        /// The subset of m_cbGapFullDictionary currently offered in the GAP role combo, rebuilt by
        /// InitCbGapRole.
        /// </summary>
        private Dictionary<CyEGapRole, string> m_cbGapDictionary = new Dictionary<CyEGapRole, string>();

        /// <summary>
        /// Profile, broadcaster/observer and HCI panels, in the same order as m_modeRadioButtons.
        /// </summary>
        private List<Control> m_modePanels;
        /// <summary>
        /// Each of these buttons sits in its own header panel, so WinForms does not make them
        /// exclusive; m_rbModeControl_CheckedChanged unchecks the others itself.
        /// </summary>
        private List<RadioButton> m_modeRadioButtons;

        /// <summary>
        /// True while this class changes controls itself; m_cbProfileRole_SelectedIndexChanged
        /// reads it to avoid prompting for role changes caused by a profile switch.
        /// </summary>
        private bool m_internalChanges = false;

        #region Tab management

        /// <summary>
        /// Initializes a new instance of the CyGeneralTab class
        /// </summary>
        public CyGeneralTab()
        {
            // Builds only the designer controls; the dictionaries, mode lists and baud rate items
            // stay unset, so UpdateUI and the mode handlers need the other constructor.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the CyGeneralTab class
        /// </summary>
        /// <param name="parameters">Management class</param>
        public CyGeneralTab(CyParameters parameters) : base(parameters)
        {
            InitializeComponent();
            // Registers this tab so code holding m_parameters can reach it.
            m_parameters.GeneralTab = this;
            // Must precede InitCbProfiles, because a profile selection leads to InitCbProfileRole,
            // which looks up m_gattRoleDictionary.
            InitDictionaries();
            InitCbProfiles();
            // Until this runs m_modePanels is null, so UpdateModeControls cannot be called
            // earlier.
            InitModeControls();
            InitBaudRate();
        }


        /// <summary>
        /// Gets the tab name
        /// </summary>
        public override string TabName
        {
            get
            {
                return "Basic";
            }
        }


        /// <summary>
        /// Check for errors
        /// </summary>
        /// <returns>List of CyCustErr errors</returns>
        public override IEnumerable<CyCustErr> GetErrors()
        {
            // Combines the base errors, errors collected from this tab's controls and a validation
            // of the whole BLE configuration.
            List<CyCustErr> localErrorsList = new List<CyCustErr>(base.GetErrors());
            localErrorsList.AddRange(CheckControlForErrors(Controls));
            localErrorsList.AddRange(CyConfigValidation.ValidateAll(m_parameters.BleConfiguration));
            return localErrorsList;
        }

        /// <summary>
        /// Update all controls on tab
        /// </summary>
        public void UpdateUI()
        {
            // Mode comes first so the right panel is showing; the profile selection can then
            // rebuild the role list, which must exist before UpdateProfileRoleIndex picks an
            // index.
            UpdateModeControls();

            string profileName = this.m_parameters.BleConfiguration.Profile.StringID;
            // A stored ID the combo does not list leaves the combo's current selection as it is.
            if (!string.IsNullOrEmpty( profileName) && this.m_cbProfileDictionary.ContainsKey(profileName))
            {
                this.m_cbProfile.SelectedValue = profileName;
            }

            UpdateProfileRoleIndex();
            // The GAP list depends on the profile's nodes, so it is rebuilt after the profile and
            // role are set.
            this.InitCbGapRole();
            // A stored role missing from the list, such as BROADCASTER, which is never offered,
            // leaves the combo on whatever the fill selected.
            if (this.m_cbGapDictionary.ContainsKey(this.m_parameters.BleConfiguration.Profile.GapRole))
            {
                CyUtils.SetComboValue(this.m_cbGapRole, this.m_parameters.BleConfiguration.Profile.GapRole);
            }
            // Listeners are told of the GAP role even when the combo was not changed.
            this.m_parameters.OnGapRoleChanged();

            this.m_parameters.ProfilesTab.UpdateUI();

            UpdateBaudRate();
            UpdateUseDeepSleep();
        }

        #endregion

        #region Section: Mode

        /// <summary>
        /// Initializes mode controls on page
        /// </summary>
        private void InitModeControls()
        {
            // Order here must match m_modeRadioButtons below.
            this.m_modePanels = new List<Control>();
            this.m_modePanels.Add(this.m_pnlProfile);
            this.m_modePanels.Add(this.m_pnlBroadcasterObserverMode);
            this.m_modePanels.Add(this.m_pnlHciMode);

            for (int i = 0; i < this.m_modePanels.Count; i++)
            {
                // Each panel is moved out of its designer parent and docked into m_gbConfig so all
                // three share one area; UpdateModeControls then shows just one.
                this.m_modePanels[i].Parent.Controls.Remove(this.m_modePanels[i]);
                this.m_modePanels[i].Dock = DockStyle.Fill;
                this.m_gbConfig.Controls.Add(this.m_modePanels[i]);
                this.m_modePanels[i].Visible = false;
            }

            this.m_modeRadioButtons = new List<RadioButton>();
            this.m_modeRadioButtons.Add(this.m_rbProfileCollection);
            this.m_modeRadioButtons.Add(this.m_rbBroadcasterObserver);
            this.m_modeRadioButtons.Add(this.m_rbHci);
        }


        /// <summary>
        /// Updates mode controls visibility according to selection
        /// </summary>
        private void UpdateModeControls()
        {
            // The Checked assignments below raise CheckedChanged handlers; setting a mode button
            // raises m_rbModeControl_CheckedChanged, which re-enters this method, and the repeated
            // assignment fires nothing because the button is already checked.
            this.m_internalChanges = true; 
            for (int i = 0; i < this.m_modePanels.Count; i++)
            {
                this.m_modePanels[i].Visible = false;
            }

            // HCI mode takes priority over the GAP role; otherwise a nonconnectable GAP role
            // selects the broadcaster/observer panel, and anything else selects the profile panel.
            if (this.m_parameters.BleConfiguration.OperationMode == CyEOperationMode.HCI)
            {
                this.m_rbHci.Checked = true;
                this.m_pnlHciMode.Visible = true;
            }
            else if (this.m_parameters.BleConfiguration.Profile.IsGapRoleNonconnectable())
            {
                this.m_rbBroadcasterObserver.Checked = true;
                // Any nonconnectable role other than BROADCASTER is shown as Observer.
                if (this.m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.BROADCASTER)
                {
                    this.m_rbBroadcaster.Checked = true;
                }
                else
                {
                    this.m_rbObserver.Checked = true;
                }
                this.m_pnlBroadcasterObserverMode.Visible = true;
            }
            else
            {
                this.m_rbProfileCollection.Checked = true;
                this.m_pnlProfile.Visible = true;
            }

            // The group box title follows whichever mode button ended up checked.
            if (this.m_rbProfileCollection.Checked)
            {
                m_gbConfig.Text = "Profile configuration";
            }
            else if (this.m_rbBroadcasterObserver.Checked)
            {
                m_gbConfig.Text = "Broadcaster/Observer configuration";
            }
            else if (this.m_rbHci.Checked)
            {
                m_gbConfig.Text = "UART configuration";
            }
            this.m_internalChanges = false;
        }

        /// <summary>
        /// Shared by the three mode radio buttons wired in the designer.
        /// </summary>
        private void m_rbModeControl_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Each switch also raises this for the button being unchecked; only the newly checked
            // one acts.
            if (!rb.Checked)
            {
                return;
            }

            // Manual exclusivity, since the buttons live in separate panels.
            for (int i = 0; i < this.m_modeRadioButtons.Count; i++)
            {
                if (rb != this.m_modeRadioButtons[i])
                {
                    this.m_modeRadioButtons[i].Checked = false;
                }
            }

            // The GAP role is adjusted before the mode is saved, so switching to
            // broadcaster/observer stores BROADCASTER or OBSERVER along with the mode.
            if (this.m_parameters.GlobalEditMode)
            {
                UpdateProfileFromMode();
            }
            SaveMode();
            UpdateModeControls();
            m_parameters.UpdateTabVisibility();
        }


        /// <summary>
        /// Save mode to component
        /// </summary>
        private void SaveMode()
        {
            // Outside global edit mode the controls change but the model is left alone.
            if (!this.m_parameters.GlobalEditMode)
            {
                return;
            }

            // Broadcaster/observer is stored as Profile mode too; the difference lives only in the
            // GAP role.
            if (this.m_rbHci.Checked)
            {
                this.m_parameters.BleConfiguration.OperationMode = CyEOperationMode.HCI;
            }
            else
            {
                this.m_parameters.BleConfiguration.OperationMode = CyEOperationMode.Profile;
            }
            m_parameters.SaveOperationMode();
            m_parameters.SaveSharingMode();
        }


        /// <summary>
        /// Changes profile according to current mode
        /// </summary>
        private void UpdateProfileFromMode()
        {
            // Profile collection restores the role currently shown in the GAP combo,
            // broadcaster/observer takes it from its radio buttons, and HCI leaves the GAP role
            // unchanged.
            if (this.m_rbProfileCollection.Checked)
            {
                ChangeGapRole(CyUtils.GetComboValue<CyEGapRole>(m_cbGapRole));
            }
            else if (this.m_rbBroadcasterObserver.Checked)
            {
                ChangeGapRole(m_rbBroadcaster.Checked ? CyEGapRole.BROADCASTER : CyEGapRole.OBSERVER);
            }
        }
        #endregion

        #region Section: Profile

        /// <summary>
        /// Fills the profile combo box with available profiles
        /// </summary>
        private void InitCbProfiles()
        {
            // The old binding is dropped before the dictionary is replaced and the combo refilled.
            this.m_cbProfile.DataSource = null;
            this.m_cbProfileDictionary = this.m_parameters.ProfileData.GetBleObjectsIDList(CyEBleOblectType.PROFILE);
            CyUtils.FillComboFromDictionary(this.m_cbProfile, this.m_cbProfileDictionary);
        }

        /// <summary>
        /// Updates list of profile roles by selected profile id
        /// </summary>
        private void InitCbProfileRole()
        {
            // With no profile selected the previous role list is kept.
            if (this.m_cbProfile.SelectedItem == null)
            {
                return;
            }

            this.m_cbProfileRole.DataSource = null;
            this.m_cbProfileRoleDictionary.Clear();

            string profileId = CyUtils.GetComboValue<string>(this.m_cbProfile);
            // The selected ID is looked up in the shared BleObjects table and cast to CyProfile.
            CyProfile profile = (CyProfile)CyProfileData.BleObjects[profileId];

            for (int i = 0; i < profile.Role.Length; i++)
            {
                CyProfileRole role = profile.Role[i];
                CyEGattRole roleType = CyProfileRoleExt.GetRoleType(role);
                // A role named N whose type maps to text T becomes "N (GATT T)".
                string roleDescriptor = string.Format("{0} (GATT {1})", role.name, this.m_gattRoleDictionary[roleType]);
                // The key is the position in profile.Role, not an ID.
                this.m_cbProfileRoleDictionary.Add(i, roleDescriptor);
            }
            CyUtils.FillComboFromDictionary(this.m_cbProfileRole, this.m_cbProfileRoleDictionary);
        }


        /// <summary>
        /// Initializes all used data dictionaries 
        /// </summary>
        private void InitDictionaries()
        {
            this.m_gattRoleDictionary = CyUtils.GetEnumDictionary<CyEGattRole>(ResourceGen.EnumGattRole);
            this.m_cbGapFullDictionary = CyUtils.GetEnumDictionary<CyEGapRole>(ResourceGen.EnumDescGapRoles);
            // These two are picked with radio buttons in broadcaster/observer mode, so the combo
            // never offers them.
            this.m_cbGapFullDictionary.Remove(CyEGapRole.BROADCASTER);
            this.m_cbGapFullDictionary.Remove(CyEGapRole.OBSERVER);
        }


        /// <summary>
        /// Updates list of GAP roles by selected profile and roles
        /// </summary>
        private void InitCbGapRole()
        {
            // Clearing DataSource makes the combo's SelectedItem null during refill, which the GAP
            // role handler ignores.
            this.m_cbGapRole.DataSource = null;
            this.m_cbGapDictionary = new Dictionary<CyEGapRole, string>();
            for (int i = 0; i < this.m_parameters.BleConfiguration.Profile.Nodes.Count; i++)
            {
                CyProfileRoleExt role = (CyProfileRoleExt)this.m_parameters.BleConfiguration.Profile.Nodes[i];
                CyEGapRole[] roleGaps = role.GetDeclaredGapRoles();
                for (int g = 0; g < roleGaps.Length; g++)
                {
                    // Collects each GAP role declared by any node once, skipping roles the combo
                    // never offers.
                    if (!this.m_cbGapDictionary.ContainsKey(roleGaps[g]) && this.m_cbGapFullDictionary.ContainsKey(roleGaps[g]))
                    {
                        this.m_cbGapDictionary.Add(roleGaps[g], this.m_cbGapFullDictionary[roleGaps[g]]);
                    }
                }
            }

            // The collected roles are re-added by walking the full dictionary, so their order
            // follows it rather than the order the nodes declared them.
            if (this.m_parameters.BleConfiguration.Profile.Nodes.Count > 0)
            {
                Dictionary<CyEGapRole, string> filteredGaps = new Dictionary<CyEGapRole, string>();
                foreach (KeyValuePair<CyEGapRole, string> pair in this.m_cbGapFullDictionary)
                {
                    if (this.m_cbGapDictionary.ContainsKey(pair.Key))
                    {
                        filteredGaps.Add(pair.Key, pair.Value);
                    }
                }
                this.m_cbGapDictionary = filteredGaps;
            }

            // No nodes, or no offerable role declared, falls back to offering every role in the
            // full dictionary.
            if (this.m_cbGapDictionary.Count == 0)
            {
                this.m_cbGapDictionary = new Dictionary<CyEGapRole, string>(this.m_cbGapFullDictionary);
            }

            // Disabled when there is nothing to choose; for example, if every node declares the
            // same single role, one entry remains and the combo is greyed out.
            this.m_cbGapRole.Enabled = this.m_cbGapDictionary.Count > 1;
            CyUtils.FillComboFromDictionary(this.m_cbGapRole, this.m_cbGapDictionary);
        }

        /// <summary>
        /// Changes and saves selected profile
        /// </summary>
        /// <param name="newProfileID">New profile ID</param>
        private void ChangeProfile(string newProfileID)
        {
            // Re-selecting the current profile skips the change and save but still notifies
            // listeners of the GAP role below.
            if (newProfileID != this.m_parameters.BleConfiguration.Profile.StringID)
            {
                // Computed before ChangeProfile, because afterwards the old profile ID is no
                // longer available for the comparison.
                bool needResetL2Cap = newProfileID == "org.bluetooth.profile.internet_protocol_support" ||
                    this.m_parameters.BleConfiguration.Profile.StringID == "org.bluetooth.profile.internet_protocol_support";

                this.m_parameters.BleConfiguration.ChangeProfile(newProfileID, CyProfileData.BleObjects);
                // Aligns the new profile's security permissions with the current GAP security mode
                // and level.
                this.m_parameters.BleConfiguration.Profile.SynchronizeSecurityPermission(
                    this.m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityMode,
                    this.m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityLevel);
                this.m_parameters.OnGapPPCPCharChanged();
                this.m_parameters.ProfilesTab.UpdateUI();
                if (needResetL2Cap)
                {
                    bool isIpsProfile = newProfileID == "org.bluetooth.profile.internet_protocol_support";
                    // L2CAP settings are reset whenever the switch enters or leaves the IPS
                    // profile; the flag says which direction.
                    this.m_parameters.L2capTab.ResetToDefault(isIpsProfile);
                }

                this.m_parameters.SaveProfilesConfig();
            }
            this.m_parameters.OnGapRoleChanged();
 
        }

        /// <summary>
        /// Changes and saves GAP role
        /// </summary>
        /// <param name="newGapRole">New GAP role</param>
        private void ChangeGapRole(CyEGapRole newGapRole)
        {
            // Outside global edit mode a GAP role change is ignored entirely, including the
            // notification.
            if (this.m_parameters.GlobalEditMode)
            {
                this.m_parameters.BleConfiguration.Profile.GapRole = newGapRole;
                this.m_parameters.SaveProfilesConfig();
                this.m_parameters.OnGapRoleChanged();
            }
        }


        /// <summary>
        /// Update profile role combo index 
        /// </summary>
        private void UpdateProfileRoleIndex()
        {
            // Default is the first role.
            int index = 0;

            List<int> selectedRoleIndexes = this.m_parameters.BleConfiguration.Profile.GetSelectedRoleIndex();
            // Exactly one selected role gives its index; with zero or several, the custom profile
            // uses index 2 and any other profile index 0.
            if (selectedRoleIndexes.Count == 1)
            {
                index = selectedRoleIndexes[0];
            }
            else if (this.m_parameters.BleConfiguration.Profile.StringID == "org.bluetooth.profile.custom")
            {
                index = 2;
            }

            // An index beyond the list leaves the selection unchanged; for example, index 2 with
            // two roles listed.
            if (this.m_cbProfileRole.Items.Count > index)
            {
                this.m_cbProfileRole.SelectedIndex = index;
            }
        }

        private void m_cbProfile_SelectedValueChanged(object sender, EventArgs e)
        {
            // Raised so the role combo refill in InitCbProfileRole does not trigger a second
            // overwrite prompt.
            this.m_internalChanges = true; 
            if (this.m_parameters.GlobalEditMode)
            {
                // When the profile has unsaved edits and the user declines, the combo is set back
                // to the stored ID with this handler detached, so the revert does not re-enter it.
                if (this.m_parameters.ProfileChanged && !ConfirmProfileOverwrite())
                {
                    this.m_cbProfile.SelectedValueChanged -= new EventHandler(this.m_cbProfile_SelectedValueChanged);
                    CyUtils.SetComboValue(this.m_cbProfile, this.m_parameters.BleConfiguration.Profile.StringID);
                    this.m_cbProfile.SelectedValueChanged += new EventHandler(this.m_cbProfile_SelectedValueChanged);
                    // Cleared before the early return, otherwise the role handler would keep
                    // skipping its prompt.
                    this.m_internalChanges = false;
                    return;
                }

                string newProfileId = CyUtils.GetComboValue<string>(this.m_cbProfile);
                ChangeProfile(newProfileId);
            }
             
            // The role list is rebuilt even outside edit mode so it always matches the selected
            // profile.
            InitCbProfileRole();
            // Reached after a profile change or an accepted overwrite, so pending edits no longer
            // count.
            this.m_parameters.ProfileChanged = false;
            this.m_internalChanges = false;   
        }

        private void m_cbProfileRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null while InitCbProfileRole clears the combo.
            if (this.m_cbProfileRole.SelectedItem == null)
            {
                return;
            }

            if (this.m_parameters.GlobalEditMode)
            {

                // Prompts only for a change the user made; declining restores the index from the
                // model with this handler detached to avoid recursion.
                if (this.m_parameters.ProfileChanged && !m_internalChanges && !ConfirmProfileOverwrite())
                {
                    this.m_cbProfileRole.SelectedIndexChanged -= new EventHandler(this.m_cbProfileRole_SelectedIndexChanged);
                    UpdateProfileRoleIndex();
                    this.m_cbProfileRole.SelectedIndexChanged += new EventHandler(this.m_cbProfileRole_SelectedIndexChanged);
                    return;
                }

                // The combo value is the index into the profile's Role array built in
                // InitCbProfileRole.
                this.m_parameters.BleConfiguration.ChangeProfileRole(CyUtils.GetComboValue<int>(this.m_cbProfileRole));
                this.m_parameters.BleConfiguration.Profile.SynchronizeSecurityPermission(
                    this.m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityMode,
                    this.m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityLevel);

                this.m_parameters.ProfilesTab.UpdateUI();
                this.m_parameters.SaveProfilesConfig();
                // The offered GAP roles depend on the nodes the new role produces.
                this.InitCbGapRole();
                this.m_parameters.OnServiceListChanged();
            }

            this.m_parameters.ProfileChanged = false;
        }

        /// <summary>
        /// Event handler for GAP role changed
        /// </summary>
        private void m_cbGapRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Null while InitCbGapRole rebinds the combo.
            if (this.m_cbGapRole.SelectedItem == null)
            {
                return;
            }

            ChangeGapRole(CyUtils.GetComboValue<CyEGapRole>(this.m_cbGapRole));
        }

        #endregion

        #region Section: Role

        /// <summary>
        /// Handler for change GAP role for Broadcaster/Observer
        /// </summary>
        private void m_rbBroadcasterObserverRole_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Both role buttons fire on a switch; only the checked one acts, so the role is saved
            // once.
            if (!rb.Checked)
            {
                return;
            }

            ChangeGapRole(this.m_rbBroadcaster.Checked ? CyEGapRole.BROADCASTER : CyEGapRole.OBSERVER);
        }


        /// <summary>
        /// Shows message box to confirm profile overwrite
        /// </summary>
        /// <returns>True if user confirms overwrite</returns>
        private static bool ConfirmProfileOverwrite()
        {
            DialogResult result = MessageBox.Show
                (
                    ResourceGen.MsgProfileChange,
                    ResourceGen.ConfirmDialogHeader, 
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Exclamation
                );
            // Only an explicit Yes counts as confirmation.
            return result == DialogResult.Yes;
        }
        #endregion

        #region Section: HCI

        /// <summary>
        /// Initializes combo boxes for UART/HCI configuration
        /// </summary>
        private void InitBaudRate()
        {
            m_cbBaudRate.Items.Clear();

            for (int i = 0; i < CyHciConfiguration.BAUD_RATE_VALUES.Length; i++)
            {
                m_cbBaudRate.Items.Add(CyHciConfiguration.BAUD_RATE_VALUES[i]);
            }

            // From here on every text change, typed or set by UpdateBaudRate, goes through
            // m_cbBaudRate_TextChanged.
            m_cbBaudRate.TextChanged += new EventHandler(this.m_cbBaudRate_TextChanged);
        }

        /// <summary>
        /// Updates uart/Hci configuration UI
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public void UpdateBaudRate()
        {
            // Setting Text raises TextChanged when the text differs, which in edit mode writes the
            // same value back, saves and validates.
            m_cbBaudRate.Text = m_parameters.BleConfiguration.HciConfiguration.BaudRate.ToString();
        }

        /// <summary>
        /// Checks value for baud rate combo
        /// </summary>
        private void ValidateBaudRate()
        {
            uint value;
            // Accepts whole numbers 1 to 1000000; for example "115200" clears the error, while "0"
            // or "abc" shows it.
            bool isCorrectUint = uint.TryParse(m_cbBaudRate.Text, out value);
            string errorText = string.Format("Baud rate: " + ResourceGen.MsgValueRange,
                1, 1000000, ResourceGen.UnitBps);

            // In Profile mode the baud rate is not used, so no error is ever shown there.
            if(m_parameters.BleConfiguration.OperationMode == CyEOperationMode.Profile
                || (isCorrectUint && value >= 1u && value <= 1000000u))
            {
                errorText = string.Empty;
            }
            // An empty text clears any error on the combo.
            CyUtils.SetError(this.m_errorProvider, this.m_cbBaudRate, errorText);
        }


        /// <summary>
        /// Event handler for text change for baud rate combo
        /// </summary>
        private void m_cbBaudRate_TextChanged(object sender, System.EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            uint value;
            bool isCorrectUint = uint.TryParse(cb.Text, out value);
            if (this.m_parameters.GlobalEditMode)
            {
                // Text that does not parse as uint is not stored and the model keeps its previous
                // rate; parsable values outside 1 to 1000000 are stored and then flagged by
                // ValidateBaudRate.
                if (isCorrectUint)
                {
                    this.m_parameters.BleConfiguration.HciConfiguration.BaudRate = value;
                    this.m_parameters.SaveHciConfig();
                }
            }

            ValidateBaudRate();
        }


        #endregion

        #region Section: Additional Settings

        public void UpdateUseDeepSleep()
        {
            // Assigning Checked raises CheckedChanged only when the value differs, which in edit
            // mode saves it back.
            this.m_chbUseDeepSleep.Checked = this.m_parameters.BleConfiguration.UseDeepSleep;
        }


        /// <summary>
        /// Handler for changing use deep sleep checkBox
        /// </summary>
        private void m_chbUseDeepSleep_CheckedChanged(object sender, EventArgs e)
        {
            // Outside global edit mode the checkbox change is not stored.
            if (this.m_parameters.GlobalEditMode)
            {
                this.m_parameters.BleConfiguration.UseDeepSleep = this.m_chbUseDeepSleep.Checked;
                this.m_parameters.SaveUseDeepSleep();
            }
        }


        #endregion

        #region Import/Export

        private void tsbOpenConfig_Click(object sender, EventArgs e)
        {
            BelmeRixConfiguration result = CyImportExport.LoadXmlObject<BelmeRixConfiguration>(CyEConfigFileType.FULL_CONFIG);

            // A null result leaves the current configuration untouched.
            if (result != null)
            {
                m_parameters.ImportConfiguration(result);
            }
        }

        private void tsbSaveConfig_Click(object sender, EventArgs e)
        {
            // Settings shared by both modes are always copied in.
            BelmeRixConfiguration config = new BelmeRixConfiguration();
            config.OperationMode = this.m_parameters.BleConfiguration.OperationMode;
            config.SharingMode = this.m_parameters.BleConfiguration.SharingMode;
            config.ImportFilepath = this.m_parameters.BleConfiguration.ImportFilepath;
            config.UseDeepSleep = this.m_parameters.BleConfiguration.UseDeepSleep;
            config.Version = this.m_parameters.BleConfiguration.Version;
            // IsProfileMode is read after OperationMode is set; profile mode exports profile, GAP
            // and L2CAP settings, while HCI mode exports only the HCI settings.
            if (config.IsProfileMode)
            {
                config.Profile = this.m_parameters.BleConfiguration.Profile;
                config.GapConfiguration = this.m_parameters.BleConfiguration.GapConfiguration;
                config.L2capConfiguration = this.m_parameters.BleConfiguration.L2capConfiguration;
            }
            else
            {
                config.HciConfiguration = this.m_parameters.BleConfiguration.HciConfiguration;
            }

            CyImportExport.SaveXmlObject(config);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool result = true;
            // Ctrl+S and Ctrl+O are handled here and reported as processed, so they go no further;
            // the handlers ignore their null sender.
            if (keyData == (Keys.S | Keys.Control))
            {
                tsbSaveConfig_Click(null, EventArgs.Empty);
            }
            else if (keyData == (Keys.O | Keys.Control))
            {
                tsbOpenConfig_Click(null, EventArgs.Empty);
            }
            else
            {
                // Every other key goes through the default processing.
                result = base.ProcessCmdKey(ref msg, keyData);
            }

            return result;
        }

        #endregion
    }
}
