/*
 * Implements a settings tab that edits the shared BLE configuration reached through m_parameters.
 * It has three operating modes (profile collection, broadcaster/observer and HCI), the profile,
 * profile-role and GAP-role choices, a code-sharing mode with an import path, and the HCI UART
 * settings. The parameterised constructor fills the lookup dictionaries and combos before any
 * handler reads them. UpdateUI later pushes the stored configuration back into the controls. Each
 * control handler writes to m_parameters.BleConfiguration and calls the matching Save method, but
 * only while GlobalEditMode is set. Combo handlers are detached while their lists are refilled,
 * then called once by hand, so each refill yields exactly one update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BLE_v3_64.Profiles;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace BLE_v3_64.Tabs
{
    /// <summary>
    /// Hosts the mode panels inside m_tlp, one row per header and per body. Only the body that
    /// belongs to the checked mode radio is visible.
    /// </summary>
    public class CyGeneralTab : CyEditingWrapperControl
    {
        #region variables

        //map profiles with their descriptions
        private Dictionary<string, string> m_cbProfileDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Kept in the same order as m_modeRadioButtons: profile, broadcaster/observer, HCI.
        /// </summary>
        private List<Control> m_modePanels; //Used to access mode panels of 'General' tab
        private List<RadioButton> m_modeRadioButtons; //Used to access mode radiobuttons of 'General' tab
        /// <summary>
        /// The list index is used as a CyESharingMode value in both directions (in SaveSharingMode
        /// and UpdateModeControls), so the order must follow the enum's numeric order.
        /// </summary>
        private List<RadioButton> m_sharingRadioButtons;  //Used to access sharing radiobuttons of 'General' tab
        /// <summary>
        /// Keys are positions in the selected profile's Role array. The selected key is passed
        /// straight to ChangeProfileRole.
        /// </summary>
        private Dictionary<int, string> m_cbProfileRoleDictionary = new Dictionary<int, string>();
        private Dictionary<CyEGattRole, string> m_gattRoleDictionary = new Dictionary<CyEGattRole, string>();
        /// <summary>
        /// Holds every GAP role description except Broadcaster and Observer, which InitDictionaries
        /// removes. It is the pool that InitCbGapRole draws from.
        /// </summary>
        private Dictionary<CyEGapRole, string> m_cbGapFullDictionary = new Dictionary<CyEGapRole, string>();
        /// <summary>
        /// The subset of m_cbGapFullDictionary that InitCbGapRole currently offers in m_cbGapRole.
        /// </summary>
        private Dictionary<CyEGapRole, string> m_cbGapDictionary = new Dictionary<CyEGapRole, string>();
        private Dictionary<CyEUartPolarityType, string> m_cbUartPolarityDictionary = new Dictionary<CyEUartPolarityType, string>();
        /// <summary>
        /// Only the profile-role handler reads this flag, to skip its overwrite prompt when the
        /// profile combo handler already asked.
        /// </summary>
        private bool m_internalChanges; //internal flag set while controls are updated programmatically
        protected ErrorProvider m_infoProvider; //Used to point infomation messages

        #endregion

        #region constructors

        /// <summary>
        /// Builds the designer controls only and skips all the wiring and filling that the
        /// parameterised constructor performs.
        /// </summary>
        public CyGeneralTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The order matters. InitDictionaries must run before InitCbProfiles, because filling the
        /// profile combo fires its handler, which builds profile-role descriptions from
        /// m_gattRoleDictionary. InitModeControls must run before UpdatePanelsVisibility, which
        /// walks m_modePanels.
        /// </summary>
        public CyGeneralTab(CyParameters parameters)
            : base(parameters)
        {
            InitializeComponent();
            m_infoProvider = new ErrorProvider();
            m_infoProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_infoProvider.Icon = ResourceGen.InformationIcon;
            // The information icon sits 5 pixels to the right of the "Stack only" radio button;
            // RefreshHeapSizeMsg sets its text.
            m_infoProvider.SetIconPadding(m_rbSharingStack, 5);

            m_parameters.GeneralTab = this;
            InitDictionaries();
            InitCbProfiles();
            InitModeControls();
            InitBaudRate();
            InitUartFlowControl();
            UpdatePanelsVisibility();
        }

        #endregion


        #region Overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Brings the GAP-related symbol parameters in line with the configuration each time
            // the tab is loaded.
            m_parameters.SyncGapSymbolParamsWithConfig();
        }

        /// <summary>
        /// Gets the tab name to display.
        /// </summary>
        public override string TabName
        {
            get { return "Basic"; }
        }

        /// <summary>
        /// Gathers errors from three sources: the base control, the child controls' error checks,
        /// and a validation pass over the whole configuration together with Ble256v2.
        /// </summary>
        public override IEnumerable<CyCustErr> GetErrors()
        {
            var errors = new List<CyCustErr>(base.GetErrors());
            errors.AddRange(CheckControlForErrors(Controls));
            errors.AddRange(CyConfigValidation.ValidateAll(m_parameters.BleConfiguration, m_parameters.Ble256v2));
            return errors;
        }

        /// <summary>
        /// Refreshes the controls from the configuration: mode radios first, then profile, profile
        /// role and GAP role, then the UART panel.
        /// </summary>
        public void UpdateUI()
        {
            UpdateModeControls();

            string currProfileID = m_parameters.BleConfiguration.Profile.StringID;
            // An empty or unknown profile ID leaves the profile combo as it is. If the selection
            // does change, the profile combo handler runs; because the new value equals the stored
            // ID, ChangeProfile finds no difference and only raises the GAP-role notification.
            if ((!string.IsNullOrEmpty(currProfileID)) && (m_cbProfileDictionary.ContainsKey(currProfileID)))
            {
                m_cbProfile.SelectedValue = currProfileID;
                m_cbProfile.Enabled = (m_parameters.BleConfiguration.SharingMode != CyESharingMode.ExportSharing);
            }

            UpdateProfileRoleIndex();

            // Rebuilding the GAP list also fires the GAP role handler once. The stored role is
            // then selected only if the rebuilt subset contains it.
            InitCbGapRole();
            if (m_cbGapDictionary.ContainsKey(m_parameters.BleConfiguration.Profile.GapRole))
            {
                CyUtils.SetComboValue(m_cbGapRole, m_parameters.BleConfiguration.Profile.GapRole);
            }
            m_parameters.OnGapRoleChanged();
            m_parameters.ProfilesTab.UpdateUI();
            UpdateUartSettings();
        }
        #endregion

        #region General mode
        /// <summary>
        /// Initialize mode panels and radio buttons
        /// </summary>
        private void InitModeControls()
        {
            //Fill panels
            m_modePanels = new List<Control>();
            m_modePanels.Add(m_pnlProfile);
            m_modePanels.Add(m_pnlBroadcasterObserverMode);
            m_modePanels.Add(m_pnlHciMode);
            //Fill radiobuttons
            m_modeRadioButtons = new List<RadioButton>();
            m_modeRadioButtons.Add(m_rbProfileCollection);
            m_modeRadioButtons.Add(m_rbBroadcasterObserver);
            m_modeRadioButtons.Add(m_rbHci);
            //Fill sharing radiobuttons
            m_sharingRadioButtons = new List<RadioButton>();
            m_sharingRadioButtons.Add(m_rbSharingDisabled);
            m_sharingRadioButtons.Add(m_rbSharingStack);
            m_sharingRadioButtons.Add(m_rbSharingProfile);
        }

        /// <summary>
        /// Hides/displays mode panels depending on selected radiobutton.
        /// </summary>
        private void UpdatePanelsVisibility()
        {
            // Layout is suspended so that hiding every panel and showing one costs a single layout
            // pass. If no mode radio is checked, all three panels stay hidden.
            m_tlp.SuspendLayout();

            foreach (Control panel in m_modePanels)
            {
                panel.Visible = false;
            }

            if (m_rbProfileCollection.Checked) { m_pnlProfile.Visible = true; }
            if (m_rbBroadcasterObserver.Checked) { m_pnlBroadcasterObserverMode.Visible = true; }
            if (m_rbHci.Checked) { m_pnlHciMode.Visible = true; }

            m_tlp.ResumeLayout();
        }

        /// <summary>
        /// Initialize mode and sharing controls
        /// </summary>
        private void UpdateModeControls()
        {
            // Setting the radios below raises their CheckedChanged handlers. The mode handler
            // calls this method again, but setting Checked to the value it already has raises no
            // event, so the nesting stops after one level.
            m_internalChanges = true;

            {
                // HCI mode takes priority. A non-connectable GAP role comes next and selects
                // broadcaster/observer, with the inner radio showing which of the two roles.
                // Anything else selects profile collection.
                if (m_parameters.BleConfiguration.IsHciMode)
                {
                    m_rbHci.Checked = true;
                }
                else if (m_parameters.BleConfiguration.Profile.IsGapRoleNonconnectable())
                {
                    m_rbBroadcasterObserver.Checked = true;
                    //Set GAP role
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
            }

            // Checks the sharing radio whose list index equals the stored enum value. A value
            // outside 0–2 would throw here.
            m_sharingRadioButtons[(int)m_parameters.BleConfiguration.SharingMode].Checked = true;
            m_tbImportFilePath.Text = m_parameters.BleConfiguration.ImportFilepath;
            m_internalChanges = false;
        }

        /// <summary>
        /// Shared by the three mode radios. Each radio sits in its own header panel, so Windows
        /// Forms does not clear the others automatically, and this handler does it by hand.
        /// </summary>
        private void m_rbModeControl_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (!rb.Checked) //Called twice for each change: first from the radiobutton that was checked and second from the radiobutton that got checked
            {
                return;
            }
            // Entering broadcaster/observer with Broadcaster selected asks the user about the
            // advertising settings. If the user declines, only this radio is unchecked. The
            // previous mode radio is still checked because the unchecking loop below has not run
            // yet.
            if ((rb == m_rbBroadcasterObserver) && m_rbBroadcaster.Checked && m_parameters.GlobalEditMode && !ConfirmBroadcasterMode())
            {
                m_rbBroadcasterObserver.Checked = false;
                return;
            }
            //Uncheck all other radiobuttons, because only one can be checked at a time. 
            foreach (RadioButton modeRB in m_modeRadioButtons)
            {
                // Unchecking a radio fires this handler again with Checked false, which returns at
                // once.
                if (rb != modeRB)
                {
                    modeRB.Checked = false;
                }
            }
            if (m_parameters.GlobalEditMode)
            {
                // The GAP role must be written before SaveMode, because broadcaster/observer is
                // told apart from profile mode only by a non-connectable GAP role.
                UpdateProfileFromMode();
            }

            SaveMode();

            UpdatePanelsVisibility();
            // Re-reads the configuration so the radios match what was stored, including a GAP role
            // that changed the mode.
            UpdateModeControls();
            m_parameters.OnComponentModeChanged();
        }

        /// <summary>
        /// Update component parameters based on selected mode.
        /// </summary>
        private void SaveMode()
        {
            // Nothing is stored outside edit mode, although the caller still refreshes the panels.
            if (!m_parameters.GlobalEditMode)
            {
                return;
            }
            // Only two operation modes are stored. Broadcaster/observer is saved as Profile and is
            // recognised later by its GAP role.
            if (m_rbHci.Checked)
            {
                m_parameters.BleConfiguration.OperationMode = CyEOperationMode.HCI;
            }
            else
            {
                m_parameters.BleConfiguration.OperationMode = CyEOperationMode.Profile;
            }
            m_parameters.SaveOperationMode();
            m_parameters.SaveSharingMode();
        }

        /// <summary>
        /// In profile-collection mode this re-applies the GAP role chosen in the combo; in
        /// broadcaster/observer mode it applies the one chosen by the inner radios. HCI mode leaves
        /// the role unchanged.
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

        #region Profile mode

        /// <summary>
        /// Fill profile combobox
        /// </summary>
        private void InitCbProfiles()
        {
            // Clearing the data source first lets FillComboFromDictionary bind the new dictionary
            // cleanly.
            m_cbProfile.DataSource = null;
            // Keys are profile string IDs and values are display texts. The selected value is
            // therefore an ID that CyProfileData.BleObjects can look up.
            m_cbProfileDictionary = CyProfileData.GetBleObjectsIDList(CyEBleOblectType.PROFILE);
            CyUtils.FillComboFromDictionary(m_cbProfile, m_cbProfileDictionary);
            // Attached in code rather than in the designer, so that the list is filled before the
            // handler can ever run.
            m_cbProfile.SelectedValueChanged += new System.EventHandler(m_cbProfile_SelectedValueChanged);
            // Called once by hand so that the profile-role combo is built for whichever profile
            // the refill left selected.
            m_cbProfile_SelectedValueChanged(m_cbProfile, EventArgs.Empty);
        }

        /// <summary>
        /// Fill profile role combobox
        /// </summary>
        private void InitCbProfileRole()
        {
            if (m_cbProfile.SelectedItem == null) { return; }

            // Detached so that refilling does not fire the handler for each intermediate
            // selection. It is reattached and called exactly once at the end.
            m_cbProfileRole.SelectedIndexChanged -= new System.EventHandler(m_cbProfileRole_SelectedIndexChanged);
            m_cbProfileRole.DataSource = null;
            m_cbProfileRoleDictionary.Clear();
            string selectedProfileID = CyUtils.GetComboValue<string>(m_cbProfile);

            CyProfile selectedProfile = (CyProfile)CyProfileData.BleObjects[selectedProfileID];
            for (int i = 0; i < selectedProfile.Role.Length; i++)
            {
                CyProfileRole profileRole = selectedProfile.Role[i];
                CyEGattRole role = CyProfileRoleExt.GetRoleType(profileRole);
                // Joins the role name with its GATT role description, for example "Sensor" and
                // "Server" give "Sensor (GATT Server)". Every role type must have an entry in
                // m_gattRoleDictionary or the indexer throws.
                string description = string.Format("{0} (GATT {1})", profileRole.name, m_gattRoleDictionary[role]);
                m_cbProfileRoleDictionary.Add(i, description);
            }

            CyUtils.FillComboFromDictionary(m_cbProfileRole, m_cbProfileRoleDictionary);
            // A profile with a single role (or none) leaves the combo disabled, since there is
            // nothing to choose.
            m_cbProfileRole.Enabled = (m_cbProfileRoleDictionary.Count > 1);

            m_cbProfileRole.SelectedIndexChanged += new System.EventHandler(m_cbProfileRole_SelectedIndexChanged);
            m_cbProfileRole_SelectedIndexChanged(m_cbProfileRole, EventArgs.Empty);
        }

        /// <summary>
        /// Fill GAP role dictionaries
        /// </summary>
        private void InitDictionaries()
        {
            //NB! It is forbidden to use OrderBy or something similar to sort dictionary elements, because resorting enumerators
            //could cause problems with correct work of WF form designer

            m_gattRoleDictionary = CyUtils.GetEnumDictionary<CyEGattRole>(ResourceGen.EnumGattRole);
            // Broadcaster and Observer are taken out because they are chosen through the
            // broadcaster/observer radios, not through the GAP role combo.
            m_cbGapFullDictionary = CyUtils.GetEnumDictionary<CyEGapRole>(ResourceGen.EnumDescGapRoles);
            //remove Broadcaster/Observer from full gap role dictionary here and add them later one level higher
            m_cbGapFullDictionary.Remove(CyEGapRole.BROADCASTER);
            m_cbGapFullDictionary.Remove(CyEGapRole.OBSERVER);
        }

        /// <summary>
        /// Fill GAP role combobox
        /// </summary>
        private void InitCbGapRole()
        {
            // Same detach–refill–reattach–fire pattern as InitCbProfileRole.
            m_cbGapRole.SelectedIndexChanged -= new System.EventHandler(m_cbGapRole_SelectedIndexChanged);
            m_cbGapRole.DataSource = null;

            /* If there is only one role than subset contains all available roles of selected profile.
             * Else it means that observer and broadcaster roles should be removed and special message should be shown
             * But if full dictionary is cleared in this case than do not show gap role combo */

            m_cbGapDictionary = new Dictionary<CyEGapRole, string>();
            // Collects, from every profile node, the declared GAP roles that exist in the full
            // dictionary. Duplicates and Broadcaster/Observer are skipped.
            for (int i = 0; i < m_parameters.BleConfiguration.Profile.Nodes.Count; i++)
            {
                CyProfileRoleExt prof_role = (CyProfileRoleExt)m_parameters.BleConfiguration.Profile.Nodes[i];
                CyEGapRole[] gap_roles = prof_role.GetDeclaredGapRoles();
                foreach (CyEGapRole role in gap_roles)
                {
                    if (!m_cbGapDictionary.ContainsKey(role) && m_cbGapFullDictionary.ContainsKey(role))
                    {
                        m_cbGapDictionary.Add(role, m_cbGapFullDictionary[role]);
                    }
                }
            }

            // With several nodes the subset is rebuilt by filtering the full dictionary.
            // PERIPHERAL_AND_CENTRAL is always added, so nodes that declare only PERIPHERAL and
            // CENTRAL still offer the combined role.
            if (m_parameters.BleConfiguration.Profile.Nodes.Count > 1)
            {
                var tempDictionary = new Dictionary<CyEGapRole, string>();
                foreach (var element in m_cbGapFullDictionary)
                {
                    if (m_cbGapDictionary.ContainsKey(element.Key))
                    {
                        tempDictionary.Add(element.Key, element.Value);
                    }
                }

                if (!tempDictionary.ContainsKey(CyEGapRole.PERIPHERAL_AND_CENTRAL))
                {
                    tempDictionary.Add(CyEGapRole.PERIPHERAL_AND_CENTRAL, m_cbGapFullDictionary[CyEGapRole.PERIPHERAL_AND_CENTRAL]);
                }

                m_cbGapDictionary = tempDictionary;
            }

            // If no node declares a usable role, the whole reduced list is offered instead of an
            // empty combo.
            if (m_cbGapDictionary.Count == 0)
            {
                m_cbGapDictionary = new Dictionary<CyEGapRole, string>(m_cbGapFullDictionary);
            }

            // With one choice or none, the combo is shown disabled.
            m_cbGapRole.Enabled = m_cbGapDictionary.Count > 1;
            CyUtils.FillComboFromDictionary(m_cbGapRole, m_cbGapDictionary);
            m_cbGapRole.SelectedIndexChanged += new System.EventHandler(m_cbGapRole_SelectedIndexChanged);

            // Fires once so that, in edit mode, the configuration takes the GAP role the refilled
            // combo now shows.
            m_cbGapRole_SelectedIndexChanged(m_cbGapRole, EventArgs.Empty);
        }

        /// <summary>
        /// Change profile event
        /// </summary>
        /// <param name="newProfileID"></param>
        private void ChangeProfile(string newProfileID)
        {
            // Selecting the current profile again skips the rebuild, but the GAP role notification
            // below still runs.
            if (newProfileID != m_parameters.BleConfiguration.Profile.StringID)
            {
                // Tracks whether the change enters or leaves the internet protocol support
                // profile. Either way the L2CAP tab is reset, with the flag telling it which of
                // the two directions applies.
                bool defaultL2cap = ((newProfileID == "org.bluetooth.profile.internet_protocol_support") || 
                                (m_parameters.BleConfiguration.Profile.StringID == "org.bluetooth.profile.internet_protocol_support"));
                
                m_parameters.BleConfiguration.ChangeProfile(newProfileID, CyProfileData.BleObjects);
                // The new profile's permissions are brought in line with the GAP security mode and
                // level currently configured.
                m_parameters.BleConfiguration.Profile.SynchronizeSecurityPermission(
                      m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityMode,
                      m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityLevel);

                m_parameters.OnGapPPCPCharChanged();
                m_parameters.ProfilesTab.UpdateUI();

                if (defaultL2cap)
                {
                    m_parameters.L2capTab.ResetToDefault(newProfileID == "org.bluetooth.profile.internet_protocol_support");
                }
                // While export sharing is active the profile combo stays locked.
                m_cbProfile.Enabled = (m_parameters.BleConfiguration.SharingMode != CyESharingMode.ExportSharing);
                m_parameters.SaveProfilesConfig();
            }
            m_parameters.OnGapRoleChanged();
        }

        /// <summary>
        /// Update GAP role
        /// </summary>
        /// <param name="newGapRole"></param>
        private void ChangeGapRole(CyEGapRole newGapRole)
        {
            // Outside edit mode the role is neither stored nor announced.
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.BleConfiguration.Profile.GapRole = newGapRole;
                m_parameters.SaveProfilesConfig();
                m_parameters.OnGapRoleChanged();
            }
        }

        /// <summary>
        /// Update profile role selection
        /// </summary>
        private void UpdateProfileRoleIndex()
        {
            // Index 0 is the default. Exactly one selected role in the profile picks that role's
            // index. A custom profile with zero or several selected roles picks index 2. If the
            // combo has too few items, for example a two-role list where index 2 is out of range,
            // the selection is left unchanged.
            int profileRoleIndexToSelect = 0;
            List<int> selectedRoleIndex = m_parameters.BleConfiguration.Profile.GetSelectedRoleIndex();
            if (selectedRoleIndex.Count == 1)
            {
                profileRoleIndexToSelect = selectedRoleIndex[0];
            }
            else if (m_parameters.BleConfiguration.Profile.StringID == "org.bluetooth.profile.custom")
            {
                //Select bootloadable role for empty custom profile 
                profileRoleIndexToSelect = 2;
            }

            if (m_cbProfileRole.Items.Count > profileRoleIndexToSelect)
            {
                m_cbProfileRole.SelectedIndex = profileRoleIndexToSelect;
            }
        }

        #region EventHandlers
        private void m_cbProfile_SelectedValueChanged(object sender, EventArgs e)
        {
            // The flag stays set through InitCbProfileRole, so the profile-role handler that it
            // fires does not prompt a second time.
            m_internalChanges = true;

            if (m_parameters.GlobalEditMode)
            {
                // A pending profile edit (ProfileChanged) needs confirmation, except under export
                // sharing. If the user declines, the combo is restored to the stored ID with the
                // handler detached, so no second prompt appears.
                if (m_parameters.ProfileChanged && m_parameters.BleConfiguration.SharingMode != CyESharingMode.ExportSharing && !ConfirmProfileOverwrite())
                {
                    m_cbProfile.SelectedValueChanged -= new System.EventHandler(this.m_cbProfile_SelectedValueChanged);
                    CyUtils.SetComboValue(m_cbProfile, m_parameters.BleConfiguration.Profile.StringID);
                    m_cbProfile.SelectedValueChanged += new System.EventHandler(this.m_cbProfile_SelectedValueChanged);
                    m_internalChanges = false;
                    return;
                }

                string newProfileID = CyUtils.GetComboValue<string>(m_cbProfile);
                ChangeProfile(newProfileID);
            }

            // The role combo is rebuilt even outside edit mode, so that it always lists the
            // selected profile's roles.
            InitCbProfileRole();
            m_parameters.ProfileChanged = false;
            m_internalChanges = false;
        }

        /// <summary>
        /// In edit mode this applies the chosen role and then refreshes everything that depends on
        /// it: security permissions, the profiles tab, the saved configuration, the GAP role list,
        /// services and handles.
        /// </summary>
        private void m_cbProfileRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_cbProfileRole.SelectedItem == null) { return; }

            if (m_parameters.GlobalEditMode)
            {
                // Asks for confirmation only when the user changed the role directly, because
                // m_internalChanges is set when the profile combo handler triggers this. If the
                // user declines, the index is taken back from the configuration with the handler
                // detached.
                if (m_parameters.ProfileChanged && !m_internalChanges && m_parameters.BleConfiguration.SharingMode != CyESharingMode.ExportSharing && !ConfirmProfileOverwrite())
                {
                    m_cbProfileRole.SelectedIndexChanged -= new System.EventHandler(m_cbProfileRole_SelectedIndexChanged);
                    UpdateProfileRoleIndex();
                    m_cbProfileRole.SelectedIndexChanged += new System.EventHandler(m_cbProfileRole_SelectedIndexChanged);
                    return;
                }

                int roleIndex = CyUtils.GetComboValue<int>(m_cbProfileRole);
                m_parameters.BleConfiguration.ChangeProfileRole(roleIndex);
                m_parameters.BleConfiguration.Profile.SynchronizeSecurityPermission(
                    m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityMode,
                    m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityLevel);

                m_parameters.ProfilesTab.UpdateUI();
                m_parameters.SaveProfilesConfig();
                // Must run after ChangeProfileRole, because the GAP subset is built from the
                // profile's updated nodes.
                InitCbGapRole();
                m_parameters.OnServiceListChanged();
                m_parameters.OnHandleChanged();
            }
            m_parameters.ProfileChanged = false;
        }

        private void m_cbGapRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped while the combo is empty or being refilled.
            if (m_cbGapRole.SelectedItem == null) { return; }

            ChangeGapRole(CyUtils.GetComboValue<CyEGapRole>(m_cbGapRole));
        }

        private void m_rbBroadcasterObserverRole_CheckedChanged(object sender, EventArgs e)
        {
            if (!(sender as RadioButton).Checked) //Called twice for each change: first from the radio button that was checked and second from the radio button that got checked
            {
                return;
            }
            // Both role radios share this handler and a parent panel, so only the one that became
            // checked gets past the early return.
            ChangeGapRole(m_rbBroadcaster.Checked ? CyEGapRole.BROADCASTER : CyEGapRole.OBSERVER);
        }

        /// <summary>
        /// Returns true only when the user answers Yes.
        /// </summary>
        private static bool ConfirmProfileOverwrite()
        {
            return (MessageBox.Show(ResourceGen.MsgProfileChange,
                ResourceGen.ConfirmDialogHeader, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes);
        }

        /// <summary>
        /// Returns true without asking when advertising is already non-discoverable. Otherwise the
        /// message names the current discovery mode and adds an advertising-type line when the type
        /// is CONNECTABLE_UNDIRECTED. "3." or "2." is passed as the second format argument
        /// depending on whether that line was added.
        /// </summary>
        private bool ConfirmBroadcasterMode()
        {
            CyEDiscoveryMode mode = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.AdvDiscoveryMode;
            CyEAdvertisingType type = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.AdvType;
            string advDiscoveryModeDescription = CyUtils.GetEnumDescriptionFromRes(mode, ResourceGen.EnumDiscoveryMode);
            if (mode == CyEDiscoveryMode.NON_DISCOVERABLE)
            {
                return true;
            }
            string mesage = string.Format(ResourceGen.MsgBroadcasterModeChangeDiscovery, advDiscoveryModeDescription);
            string messageAdvType = "";
            if (type == CyEAdvertisingType.CONNECTABLE_UNDIRECTED)
            {
                messageAdvType = ResourceGen.MsgBroadcasterModeChangeAdvtype;
                mesage += Environment.NewLine + messageAdvType;
            }
            string numberOfStepsString = string.IsNullOrEmpty(messageAdvType) ? "2." : "3.";
            return (MessageBox.Show(string.Format(ResourceGen.MsgBroadcasterModeChange, mesage, numberOfStepsString),
                ResourceGen.ConfirmDialogHeader, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes);
        }
        #endregion
        #endregion


        #region HCI Mode
        private void InitBaudRate()
        {
            // The values come from CyHciConfiguration.BAUD_RATE_VALUES. Because the combo uses the
            // default editable style, the user can also type a rate that is not in the list.
            m_cbBaudRate.Items.Clear();
            for (int i = 0; i < CyHciConfiguration.BAUD_RATE_VALUES.Length; i++)
            {
                m_cbBaudRate.Items.Add(CyHciConfiguration.BAUD_RATE_VALUES[i]);
            }
            // Hooking TextChanged, rather than a selection event, covers both typed and picked
            // rates.
            m_cbBaudRate.TextChanged += new System.EventHandler(m_cbBaudRate_TextChanged);
        }

        /// <summary>
        /// Initialize the RTS and CTS controls
        /// </summary>
        private void InitUartFlowControl()
        {
            m_cbCtsPolarity.Items.Clear();
            m_cbRtsPolarity.Items.Clear();
            // Both polarity combos are filled from the same enum dictionary, so their values are
            // CyEUartPolarityType.
            m_cbUartPolarityDictionary = CyUtils.GetEnumDictionary<CyEUartPolarityType>(ResourceGen.EnumUartPolarity);
            CyUtils.FillComboFromDictionary(m_cbCtsPolarity, m_cbUartPolarityDictionary);
            CyUtils.FillComboFromDictionary(m_cbRtsPolarity, m_cbUartPolarityDictionary);
            // The trigger level is limited to 0–7, and ValidateRtsTriggerLevel checks against
            // these same bounds.
            m_numRtsTriggerLevel.Minimum = 0;
            m_numRtsTriggerLevel.Maximum = 7;
        }

        /// <summary>
        /// Update GUI with configuration parameters
        /// </summary>
        public void UpdateUartSettings()
        {
            // Setting these controls fires their handlers, which in edit mode write the same
            // values back and save them again.
            CyHciConfiguration config = m_parameters.BleConfiguration.HciConfiguration;

            if (config.HciMode == CyEHciInterface.HciUart)
            {
                m_rbHciUart.Checked = true;
            }
            else
            {
                m_rbHciSoftTransport.Checked = true;
            }
            m_cbBaudRate.Text = config.BaudRate.ToString();
            m_chbCts.Checked = config.EnableCts;
            m_chbRts.Checked = config.EnableRts;
            CyUtils.SetComboValue(m_cbCtsPolarity, config.CtsPolarity);
            CyUtils.SetComboValue(m_cbRtsPolarity, config.RtsPolarity);
            CyUtils.SetNudValue(m_numRtsTriggerLevel, config.RtsTriggerLevel);
            // Called last, because the enabled state is read from the configuration and not from
            // the controls just set.
            UpdateHciEnableState();
        }

        #region Validation
        private void ValidateBaudRate()
        {
            uint tempBaudRate;
            // TryParse rejects text, negative numbers and values above the uint range, and each of
            // these counts as invalid.
            bool lralHciValid = uint.TryParse(m_cbBaudRate.Text, out tempBaudRate);
            // The label is joined to the resource text before formatting, so the placeholders
            // receive 1, 1000000 and the unit.
            string currentErr = string.Format("Baud rate: " + ResourceGen.MsgValueRange, 1, 1000000, ResourceGen.UnitBps);
            // No error is shown in Profile mode. Otherwise "115200" passes, while "0", "2000000"
            // or "abc" leave the range message on the combo.
            if ((m_parameters.BleConfiguration.OperationMode == CyEOperationMode.Profile) || (lralHciValid && ((tempBaudRate >= 1) && (tempBaudRate <= 1000000))))
            {
                currentErr = string.Empty;
            }
            CyUtils.SetError(m_errorProvider, m_cbBaudRate, currentErr);
        }

        private void ValidateRtsTriggerLevel()
        {
            // Checks against the 0–7 bounds that InitUartFlowControl set.
            CyUtils.ValidateNumeric(m_numRtsTriggerLevel, m_numRtsTriggerLevel.Minimum, m_numRtsTriggerLevel.Maximum, m_errorProvider);
        }
        #endregion

        #region UI State Updaters

        /// <summary>
        /// Reads only the stored configuration. Outside edit mode the handlers do not store
        /// anything, so these panels keep following the saved values rather than the checkboxes.
        /// </summary>
        private void UpdateHciEnableState()
        {
            m_pnlHciUart.Enabled = (m_parameters.BleConfiguration.HciConfiguration.HciMode == CyEHciInterface.HciUart);
            m_pnlRts.Enabled = m_parameters.BleConfiguration.HciConfiguration.EnableRts;
            m_pnlCts.Enabled = m_parameters.BleConfiguration.HciConfiguration.EnableCts;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Wired only to m_rbHciUart. It shares a parent panel with m_rbHciSoftTransport, so
        /// selecting either one toggles m_rbHciUart and this handler runs.
        /// </summary>
        private void m_rbHciUartSw_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.BleConfiguration.HciConfiguration.HciMode = m_rbHciUart.Checked ? CyEHciInterface.HciUart : 
                    CyEHciInterface.HciSoftTransport;
                m_parameters.SaveHciConfig();
            }

            UpdateHciEnableState();
            ValidateBaudRate();
        }

        private void m_cbBaudRate_TextChanged(object sender, EventArgs e)
        {
            uint newBaudRate;
            bool baudRateParsed = uint.TryParse(m_cbBaudRate.Text, out newBaudRate);
            // Text that cannot be parsed is not stored, but the validation below still runs and
            // shows the error.
            if (m_parameters.GlobalEditMode && baudRateParsed)
            {
                m_parameters.BleConfiguration.HciConfiguration.BaudRate = newBaudRate;
                m_parameters.SaveHciConfig();
            }
            ValidateBaudRate();
        }

        private void m_chbRtsCtsEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                // The sender tells the two checkboxes apart, and the config is written before the
                // panels are re-enabled from it.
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

        private void m_cbRtsCtsPolarity_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                // SelectedValue is null while a combo is being refilled. In that case the polarity
                // is left as stored, although the configuration is still saved.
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

        private void m_numRtsTriggerLevel_ValueChanged(object sender, EventArgs e)
        {
            // Validation runs first so that the error mark is updated even outside edit mode.
            ValidateRtsTriggerLevel();
            if (m_parameters.GlobalEditMode)
            {
                // The 0–7 range fits in a byte, so the cast keeps the value.
                m_parameters.BleConfiguration.HciConfiguration.RtsTriggerLevel = (byte)m_numRtsTriggerLevel.Value;
                m_parameters.SaveHciConfig();
            }
        }
        #endregion

        #endregion

        #region Sharing mode
        private void m_tbImportFilePath_TextChanged(object sender, EventArgs e)
        {
            // Each edit of the path, whether typed or set by the browse dialog, is saved at once
            // through SaveSharingMode.
            SaveSharingMode();
        }

        private void m_rbSharingMode_CheckedChanged(object sender, EventArgs e)
        {
            if (!(sender as RadioButton).Checked)
            {
                return;
            }

            // Choosing "Stack only" asks whether to overwrite the profile. If the user declines,
            // the handlers of all three sharing radios are detached while the radio for the stored
            // mode is checked again, so the restore does not prompt again.
            if (m_parameters.GlobalEditMode && m_rbSharingStack.Checked && !ConfirmProfileOverwrite())
            {
                for (int i = 0; i < m_sharingRadioButtons.Count; i++)
                {
                    m_sharingRadioButtons[i].CheckedChanged -= new System.EventHandler(m_rbSharingMode_CheckedChanged);
                }

                m_sharingRadioButtons[(int)m_parameters.BleConfiguration.SharingMode].Checked = true; //restore previous selection.

                for (int i = 0; i < m_sharingRadioButtons.Count; i++)
                {
                    m_sharingRadioButtons[i].CheckedChanged += new System.EventHandler(m_rbSharingMode_CheckedChanged);
                }
                return;
            }
            // Stores the mode before UpdateSharingModeProfile reads it back from the
            // configuration.
            SaveSharingMode();
            RefreshHeapSizeMsg();

            if (m_parameters.GlobalEditMode)
            {
                UpdateSharingModeProfile();
            }

            m_gbSharing.SuspendLayout();
            m_flpImportFile.Visible = m_rbSharingProfile.Checked;
            // In "Profile only" mode the group box widens to the import row's right edge plus 3.
            // Otherwise it ends where the profile combo ends, since both sit in m_pnlProfile.
            m_gbSharing.Width = m_rbSharingProfile.Checked ? //Reduce GB width when user simply disable Sharing
                  m_flpImportFile.Left + m_flpImportFile.Width + 3
                : m_cbProfile.Left - m_gbSharing.Left + m_cbProfile.Width;
            m_gbSharing.ResumeLayout();
        }

        /// <summary>
        /// Update component parameters based on selection
        /// </summary>
        private void SaveSharingMode()
        {
            if (!m_parameters.GlobalEditMode)
            {
                return;
            }

            // Radios sharing the group box are exclusive, so at most one index is cast to the
            // mode. If none is checked, the stored mode is kept.
            for (int i = 0; i < m_sharingRadioButtons.Count; i++)
            {
                if (m_sharingRadioButtons[i].Checked)
                {
                    m_parameters.BleConfiguration.SharingMode = (CyESharingMode)i;
                }
            }
            // The path is stored whatever the mode, so it survives switching away from "Profile
            // only" and back.
            m_parameters.BleConfiguration.ImportFilepath = m_tbImportFilePath.Text;
            m_parameters.SaveSharingMode();
        }

        private void UpdateSharingModeProfile()
        {
            // Export sharing forces the bootloader profile through the combo, which fires the
            // profile handler, and then locks the combo. Leaving export sharing while the
            // bootloader profile is active moves the combo to its first entry.
            if (m_parameters.BleConfiguration.SharingMode == CyESharingMode.ExportSharing) //lock it
            {
                CyUtils.SetComboValue(m_cbProfile, "org.bluetooth.profile.bootloader");
                m_cbProfile.Enabled = false;
                m_parameters.ProfileChanged = false;
            }
            else
            {
                if (m_parameters.BleConfiguration.Profile.StringID == "org.bluetooth.profile.bootloader")
                {
                    m_cbProfile.SelectedIndex = 0;
                    m_parameters.ProfileChanged = false;
                }
            }
        }

        private void m_btnBrowse_Click(object sender, EventArgs e)
        {
            // The chosen file need not exist, but its folder must. Cancelling leaves the path
            // unchanged.
            using (OpenFileDialog fd = new OpenFileDialog())
            {
                fd.Title = ResourceGen.LoadDialogHeader;
                fd.FileName = m_tbImportFilePath.Text;
                fd.CheckFileExists = false;
                fd.CheckPathExists = true;
                fd.DefaultExt = ".cycsa";
                fd.Filter = "Fernleaf Code Sharing Archive (*.cycsa)|*.cycsa";
                fd.FilterIndex = 1;
                fd.RestoreDirectory = true;
                fd.Multiselect = false;

                if (fd.ShowDialog() == DialogResult.OK)
                {
                    m_tbImportFilePath.Text = fd.FileName;
                }
            }
        }

        private void RefreshHeapSizeMsg()
        {
            if (m_rbSharingStack.Checked)
            {
                // Shows the heap-size information next to "Stack only". Passing an empty string
                // removes the icon.
                m_infoProvider.SetError(m_rbSharingStack, string.Format(ResourceGen.MsgHeapSize, "BELMERIX_STACK_RAM_SIZE"));
            }
            else
            {
                m_infoProvider.SetError(m_rbSharingStack, "");
            }
        }
        #endregion

        #region Configuratino ToolStrip
        /// <summary>
        /// Load BLE configuration from XML file
        /// </summary>
        private void tsbOpenConfig_Click(object sender, EventArgs e)
        {
            // A null result ends the load without changing anything.
            BelmeRixConfiguration cfg = CyImportExport.LoadXmlObject<BelmeRixConfiguration>(CyEConfigFileType.FULL_CONFIG);
            if (cfg != null)
            {
                m_parameters.ImportConfiguration(cfg);
            }
        }

        /// <summary>
        /// Save BLE configuration to XML file
        /// </summary>
        private void tsbSaveConfig_Click(object sender, EventArgs e)
        {
            // Copies the settings shared by all modes. After that, profile mode adds the profile,
            // GAP and L2CAP sections and HCI mode adds only the HCI section.
            BelmeRixConfiguration cfg = new BelmeRixConfiguration();
            cfg.OperationMode    = m_parameters.BleConfiguration.OperationMode;
            cfg.SharingMode      = m_parameters.BleConfiguration.SharingMode;
            cfg.ImportFilepath   = m_parameters.BleConfiguration.ImportFilepath;
            cfg.UseDeepSleep     = m_parameters.BleConfiguration.UseDeepSleep;
            cfg.EnablePAControl  = m_parameters.BleConfiguration.EnablePAControl;
            cfg.Version          = m_parameters.BleConfiguration.Version;

            if (cfg.IsProfileMode)
            {
                cfg.Profile             = m_parameters.BleConfiguration.Profile;
                cfg.GapConfiguration    = m_parameters.BleConfiguration.GapConfiguration;
                cfg.L2capConfiguration  = m_parameters.BleConfiguration.L2capConfiguration;
            }
            else
            {
                cfg.HciConfiguration    = m_parameters.BleConfiguration.HciConfiguration;
            }

            CyImportExport.SaveXmlObject<BelmeRixConfiguration>(cfg);
        }
        #endregion

        #region Ctrl keys combinations
        /// <summary>
        /// Ctrl+S and Ctrl+O run the toolbar actions and return true to mark the key as handled.
        /// All other keys go to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool result = true;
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
                result = base.ProcessCmdKey(ref msg, keyData);
            }
            return result;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Frees the designer component container, if one exists, before the base class
            // disposes the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer stuff
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox m_cbBaudRate;
        private System.Windows.Forms.Label m_lblBaudRate;
        /// <summary>
        /// These labels carry fixed text for the UART frame (8 data bits, no parity, 1 stop bit),
        /// and no code in this class changes them.
        /// </summary>
        private System.Windows.Forms.Label m_StopBitValue;
        private System.Windows.Forms.Label m_lblParityValue;
        private System.Windows.Forms.Label m_lblDataBitsValue;
        private System.Windows.Forms.Label m_lblDataBits;
        private System.Windows.Forms.Label m_lblParity;
        private System.Windows.Forms.Label m_lblStopBit;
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
        /// <summary>
        /// Each mode radio sits alone in its own header panel, which is why
        /// m_rbModeControl_CheckedChanged clears the other two itself.
        /// </summary>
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
        /// <summary>
        /// The three sharing radios share m_gbSharing, so Windows Forms keeps them mutually
        /// exclusive.
        /// </summary>
        private RadioButton m_rbSharingStack;
        private RadioButton m_rbSharingProfile;
        private RadioButton m_rbSharingDisabled;
        private TableLayoutPanel m_tlp;
        private Panel m_pnlProfile;
        private Panel m_pnlHciHeader;
        private RadioButton m_rbHci;
        private GroupBox m_grpControlFlow;
        private Label m_lblCtsPolarity;
        private ComboBox m_cbCtsPolarity;
        private CheckBox m_chbCts;
        private CheckBox m_chbRts;
        private Label m_lblRtsPolarity;
        private ComboBox m_cbRtsPolarity;
        private Label m_lblRxFifoTrigger;
        private NumericUpDown m_numRtsTriggerLevel;
        private Panel m_pnlRts;
        private Panel m_pnlCts;
        private Panel m_pnlHciUart;
        private RadioButton m_rbHciSoftTransport;
        private RadioButton m_rbHciUart;

        /// <summary>
        /// Builds the layout: a six-row table with header and body panels for each mode, plus the
        /// toolbar. It wires most handlers, but the profile combo's SelectedValueChanged and the
        /// baud-rate TextChanged are attached later in InitCbProfiles and InitBaudRate. "Disabled"
        /// sharing and "Broadcaster" start checked, and the import row starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_cbBaudRate = new System.Windows.Forms.ComboBox();
            this.m_lblBaudRate = new System.Windows.Forms.Label();
            this.m_StopBitValue = new System.Windows.Forms.Label();
            this.m_lblParityValue = new System.Windows.Forms.Label();
            this.m_lblDataBitsValue = new System.Windows.Forms.Label();
            this.m_lblDataBits = new System.Windows.Forms.Label();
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
            this.m_pnlHciUart = new System.Windows.Forms.Panel();
            this.m_tlpHciConfig = new System.Windows.Forms.TableLayoutPanel();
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
            this.m_rbHciSoftTransport = new System.Windows.Forms.RadioButton();
            this.m_rbHciUart = new System.Windows.Forms.RadioButton();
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
            this.m_pnlProfile = new System.Windows.Forms.Panel();
            this.m_pnlHciHeader = new System.Windows.Forms.Panel();
            this.m_rbHci = new System.Windows.Forms.RadioButton();
            this.m_toolStrip.SuspendLayout();
            this.m_pnlHciMode.SuspendLayout();
            this.m_pnlHciUart.SuspendLayout();
            this.m_tlpHciConfig.SuspendLayout();
            this.m_grpControlFlow.SuspendLayout();
            this.m_pnlCts.SuspendLayout();
            this.m_pnlRts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numRtsTriggerLevel)).BeginInit();
            this.m_pnlBroadcasterObserverHeader.SuspendLayout();
            this.m_pnlProfileHeader.SuspendLayout();
            this.m_gbSharing.SuspendLayout();
            this.m_flpImportFile.SuspendLayout();
            this.m_pnlBroadcasterObserverMode.SuspendLayout();
            this.m_tlp.SuspendLayout();
            this.m_pnlProfile.SuspendLayout();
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
            this.m_StopBitValue.Location = new System.Drawing.Point(99, 72);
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
            this.m_lblStopBit.Location = new System.Drawing.Point(0, 72);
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
            this.m_toolStrip.Size = new System.Drawing.Size(496, 25);
            this.m_toolStrip.TabIndex = 11;
            this.m_toolStrip.Text = "toolStrip1";
            // 
            // tsbOpenConfig
            // 
            this.tsbOpenConfig.Image = global::BLE_v3_64.ResourceGen.OpenFolder;
            this.tsbOpenConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbOpenConfig.Name = "tsbOpenConfig";
            this.tsbOpenConfig.Size = new System.Drawing.Size(128, 22);
            this.tsbOpenConfig.Text = "Load configuration";
            this.tsbOpenConfig.ToolTipText = "Load configuration  (Ctrl+O)";
            this.tsbOpenConfig.Click += new System.EventHandler(this.tsbOpenConfig_Click);
            // 
            // tsbSaveConfig
            // 
            this.tsbSaveConfig.Image = global::BLE_v3_64.ResourceGen.Save;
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
            this.m_pnlHciMode.Controls.Add(this.m_pnlHciUart);
            this.m_pnlHciMode.Controls.Add(this.m_rbHciSoftTransport);
            this.m_pnlHciMode.Controls.Add(this.m_rbHciUart);
            this.m_pnlHciMode.Location = new System.Drawing.Point(3, 353);
            this.m_pnlHciMode.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
            this.m_pnlHciMode.Name = "m_pnlHciMode";
            this.m_pnlHciMode.Size = new System.Drawing.Size(467, 243);
            this.m_pnlHciMode.TabIndex = 6;
            // 
            // m_pnlHciUart
            // 
            this.m_pnlHciUart.AutoSize = true;
            this.m_pnlHciUart.Controls.Add(this.m_tlpHciConfig);
            this.m_pnlHciUart.Controls.Add(this.m_grpControlFlow);
            this.m_pnlHciUart.Location = new System.Drawing.Point(21, 53);
            this.m_pnlHciUart.Name = "m_pnlHciUart";
            this.m_pnlHciUart.Size = new System.Drawing.Size(413, 184);
            this.m_pnlHciUart.TabIndex = 17;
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
            this.m_tlpHciConfig.Location = new System.Drawing.Point(15, 3);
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
            // m_grpControlFlow
            // 
            this.m_grpControlFlow.Controls.Add(this.m_pnlCts);
            this.m_grpControlFlow.Controls.Add(this.m_pnlRts);
            this.m_grpControlFlow.Controls.Add(this.m_chbCts);
            this.m_grpControlFlow.Controls.Add(this.m_chbRts);
            this.m_grpControlFlow.Location = new System.Drawing.Point(10, 99);
            this.m_grpControlFlow.Name = "m_grpControlFlow";
            this.m_grpControlFlow.Size = new System.Drawing.Size(395, 82);
            this.m_grpControlFlow.TabIndex = 14;
            this.m_grpControlFlow.TabStop = false;
            this.m_grpControlFlow.Text = "Flow control";
            // 
            // m_pnlCts
            // 
            this.m_pnlCts.AutoSize = true;
            this.m_pnlCts.Controls.Add(this.m_cbCtsPolarity);
            this.m_pnlCts.Controls.Add(this.m_lblCtsPolarity);
            this.m_pnlCts.Location = new System.Drawing.Point(63, 47);
            this.m_pnlCts.Name = "m_pnlCts";
            this.m_pnlCts.Size = new System.Drawing.Size(162, 28);
            this.m_pnlCts.TabIndex = 3;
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
            this.m_pnlRts.Location = new System.Drawing.Point(63, 20);
            this.m_pnlRts.Name = "m_pnlRts";
            this.m_pnlRts.Size = new System.Drawing.Size(318, 27);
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
            this.m_numRtsTriggerLevel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.m_numRtsTriggerLevel.Name = "m_numRtsTriggerLevel";
            this.m_numRtsTriggerLevel.Size = new System.Drawing.Size(54, 20);
            this.m_numRtsTriggerLevel.TabIndex = 1;
            this.m_numRtsTriggerLevel.ValueChanged += new System.EventHandler(this.m_numRtsTriggerLevel_ValueChanged);
            // 
            // m_chbCts
            // 
            this.m_chbCts.AutoSize = true;
            this.m_chbCts.Location = new System.Drawing.Point(6, 51);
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
            this.m_chbRts.Location = new System.Drawing.Point(6, 24);
            this.m_chbRts.Name = "m_chbRts";
            this.m_chbRts.Size = new System.Drawing.Size(48, 17);
            this.m_chbRts.TabIndex = 0;
            this.m_chbRts.Text = "RTS";
            this.m_chbRts.UseVisualStyleBackColor = true;
            this.m_chbRts.CheckedChanged += new System.EventHandler(this.m_chbRtsCtsEnabled_CheckedChanged);
            // 
            // m_rbHciSoftTransport
            // 
            this.m_rbHciSoftTransport.AutoSize = true;
            this.m_rbHciSoftTransport.Location = new System.Drawing.Point(20, 7);
            this.m_rbHciSoftTransport.Name = "m_rbHciSoftTransport";
            this.m_rbHciSoftTransport.Size = new System.Drawing.Size(88, 17);
            this.m_rbHciSoftTransport.TabIndex = 15;
            this.m_rbHciSoftTransport.Text = "Software HCI";
            this.m_rbHciSoftTransport.UseVisualStyleBackColor = true;
            // 
            // m_rbHciUart
            // 
            this.m_rbHciUart.AutoSize = true;
            this.m_rbHciUart.Checked = true;
            this.m_rbHciUart.Location = new System.Drawing.Point(20, 30);
            this.m_rbHciUart.Name = "m_rbHciUart";
            this.m_rbHciUart.Size = new System.Drawing.Size(100, 17);
            this.m_rbHciUart.TabIndex = 16;
            this.m_rbHciUart.TabStop = true;
            this.m_rbHciUart.Text = "HCI over UART";
            this.m_rbHciUart.UseVisualStyleBackColor = true;
            this.m_rbHciUart.CheckedChanged += new System.EventHandler(this.m_rbHciUartSw_CheckedChanged);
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
            this.m_tlp.Controls.Add(this.m_pnlBroadcasterObserverMode, 0, 3);
            this.m_tlp.Controls.Add(this.m_pnlProfileHeader, 0, 0);
            this.m_tlp.Controls.Add(this.m_pnlProfile, 0, 1);
            this.m_tlp.Controls.Add(this.m_pnlHciMode, 0, 5);
            this.m_tlp.Controls.Add(this.m_pnlHciHeader, 0, 4);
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
            this.m_tlp.Size = new System.Drawing.Size(473, 599);
            this.m_tlp.TabIndex = 12;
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
            // m_pnlHciHeader
            // 
            this.m_pnlHciHeader.Controls.Add(this.m_rbHci);
            this.m_pnlHciHeader.Location = new System.Drawing.Point(3, 326);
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
            this.m_rbHci.Size = new System.Drawing.Size(201, 20);
            this.m_rbHci.TabIndex = 18;
            this.m_rbHci.TabStop = true;
            this.m_rbHci.Text = "Host Controller Interface (HCI)";
            this.m_rbHci.UseVisualStyleBackColor = true;
            this.m_rbHci.CheckedChanged += new System.EventHandler(this.m_rbModeControl_CheckedChanged);
            // 
            // CyGeneralTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_tlp);
            this.Controls.Add(this.m_toolStrip);
            this.Name = "CyGeneralTab";
            this.Size = new System.Drawing.Size(496, 704);
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.m_pnlHciMode.ResumeLayout(false);
            this.m_pnlHciMode.PerformLayout();
            this.m_pnlHciUart.ResumeLayout(false);
            this.m_pnlHciUart.PerformLayout();
            this.m_tlpHciConfig.ResumeLayout(false);
            this.m_tlpHciConfig.PerformLayout();
            this.m_grpControlFlow.ResumeLayout(false);
            this.m_grpControlFlow.PerformLayout();
            this.m_pnlCts.ResumeLayout(false);
            this.m_pnlCts.PerformLayout();
            this.m_pnlRts.ResumeLayout(false);
            this.m_pnlRts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numRtsTriggerLevel)).EndInit();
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
            this.m_pnlProfile.ResumeLayout(false);
            this.m_pnlProfile.PerformLayout();
            this.m_pnlHciHeader.ResumeLayout(false);
            this.m_pnlHciHeader.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Designer stuff
    }
}
