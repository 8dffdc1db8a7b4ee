using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace BLE_v3_64.Profiles
{
    /// <summary>
    /// Root of the saved settings: each section is created on construction or restored by
    /// RestoreConfiguration, so callers can assume none is null after either.
    /// </summary>
    [Serializable]
    public class BelmeRixConfiguration
    {
        #region constants

        /// <summary>Current version of the configuration xml file.</summary>
        private const double CONFIG_VERSION = 3.0;

        #endregion

        #region private members

        /// <summary>Version of a component configuration file.</summary>
        private double m_version = CONFIG_VERSION;

        /// <summary>Current operational mode.</summary>
        private CyEOperationMode m_operationMode;

        /// <summary>Configuration of the GATT profile.</summary>
        private CyProfileExt m_profile;

        /// <summary>Configuration of the GAP</summary>
        private CyGapConfiguration m_gapConfiguration;

        /// <summary>Configuration of the HCI mode.</summary>
        private CyHciConfiguration m_hciConfiguration;

        /// <summary>Configuration of the L2cap feature.</summary>
        private CyL2capConfiguration m_l2capConfiguration;

        /// <summary>Configuration of the sharing mode.</summary>
        private CyESharingMode m_sharingMode;

        /// <summary>Enable/disable the smart mesh project updating</summary>
        private bool m_smartMesh;

        /// <summary>Absolute path to import project for BLE HCI to HCI+.</summary>
        private string m_importFilePath;
 
        /// <summary>True if the Deep Sleep mode is enabled.</summary>
        private bool m_useDeepSleep;

        /// <summary>Specify if PaLna control is enabled.</summary>
        private bool m_enablePaControl;

        /// <summary>Specify if PA power level is controlled by the user application.</summary>
        private bool m_enablePaLnaOutput;

        /// <summary>Specify if PA TX power level is controlled by the user application.</summary>
        private bool m_enablePaTxOutput;

        /// <summary>Specify if LNA RX power level is controlled by the user application.</summary>
        private bool m_enableLnaRxOutput;

        #endregion

        #region public properties

        /// <summary>
        /// Get Operation mode of the component.
        /// </summary>
        public CyEOperationMode OperationMode
        {
            get { return m_operationMode; }
            set { m_operationMode = value; }
        }

        /// <summary>
        /// Get the customized files.
        /// </summary>
        [XmlElement("CyProfile")]
        public CyProfileExt Profile
        {
            get { return m_profile; }
            set { m_profile = value; }
        }

        /// <summary>
        /// Get GAP Configuration of the component.
        /// </summary>
        public CyGapConfiguration GapConfiguration
        {
            get { return m_gapConfiguration; }
            set { m_gapConfiguration = value; }
        }

        /// <summary>
        /// Get HCI configuration of the component.
        /// </summary>
        public CyHciConfiguration HciConfiguration
        {
            get { return m_hciConfiguration; }
            set { m_hciConfiguration = value; }
        }

        /// <summary>
        /// Get L2cap configuration of the component.
        /// </summary>
        public CyL2capConfiguration L2capConfiguration
        {
            get { return m_l2capConfiguration; }
            set { m_l2capConfiguration = value; }
        }

        /// <summary>
        /// Get the sharing mode.
        /// </summary>
        public CyESharingMode SharingMode
        {
            get { return m_sharingMode; }
            set { m_sharingMode = value; }
        }

        /// <summary>
        /// Get the path to import project.
        /// </summary>
        public string ImportFilepath
        {
            // Returns an empty string for both null and empty, so callers never need a null check.
            get { return (!string.IsNullOrEmpty(m_importFilePath)) ? m_importFilePath : string.Empty; }
            set { m_importFilePath = value; }
        }

        /// <summary>
        /// Get and set a flag to switch between Active and Deep Sleep modes.
        /// </summary>
        public bool UseDeepSleep
        {
            get { return m_useDeepSleep; }
            set { m_useDeepSleep = value; }
        }

        /// <summary>
        /// Get or set if PA Control is enabled.
        /// </summary>
        public bool EnablePAControl
        {
            get { return m_enablePaControl; }
            set { m_enablePaControl = value; }
        }

        /// <summary>
        /// Gets or sets PA and LNA output power control.
        /// </summary>
        [XmlIgnore]
        public bool EnablePaLnaOutput
        {
            get { return m_enablePaLnaOutput; }
            set { m_enablePaLnaOutput = value; }
        }

        /// <summary>
        /// Gets or sets PA TX output power control
        /// </summary>
        [XmlIgnore]
        public bool EnablePaTxOutput
        {
            get { return m_enablePaTxOutput; }
            set { m_enablePaTxOutput = value; }
        }

        /// <summary>
        /// Gets or sets LNA RX output power control
        /// </summary>
        [XmlIgnore]
        public bool EnableLnaRxOutput
        {
            get { return m_enableLnaRxOutput; }
            set { m_enableLnaRxOutput = value; }
        }

        /// <summary>Get a flag telling if the operational mode is set to custom mode.</summary>
        public bool IsCustomMode
        {
            get
            {
                // Evaluated after IsProfileMode, so Profile is only read when a profile mode is
                // selected; outside those modes this returns false even if Profile is null.
                return (IsProfileMode && Profile.StringID == "org.bluetooth.profile.custom");
            }
        }

        /// <summary>Get a flag telling if a profile mode is selected.</summary>
        public bool IsProfileMode
        {
            get
            {
                // Profile_HCI counts as a profile mode, so it is never also reported by IsHciMode.
                return (OperationMode == CyEOperationMode.Profile || OperationMode == CyEOperationMode.Profile_HCI);
            }
        }

        /// <summary>Get a flag telling if pure HCI mode is selected.</summary>
        public bool IsHciMode
        {
            get
            {
                return (OperationMode == CyEOperationMode.HCI);
            }
        }

        /// <summary>Get a flag telling if the profile is connectable.</summary>
        public bool IsProfileConnectableMode
        {
            // Short-circuits before touching Profile when the mode is HCI, where the profile may
            // not be in use.
            get { return (IsProfileMode && !Profile.IsGapRoleNonconnectable()); }
        }

        /// <summary>Get a flag telling if the component is opened in the shared mode.</summary>
        public bool IsSharingMode
        {
            // Sharing needs all three conditions: a sharing mode other than NONE, a profile mode,
            // and a connectable GAP role.
            get { return (SharingMode != CyESharingMode.NONE && IsProfileMode && !Profile.IsGapRoleNonconnectable()); }
        }

        #endregion


        /// <summary>Getter and setter for the version.</summary>
        [XmlAttribute("Version")]
        public string Version
        {
            // Written with two decimals, so version 3.0 is saved as "3.00" in the Version
            // attribute.
            get { return m_version.ToString("f2"); }
            set
            {
                double d;
                // An unparsable attribute is ignored and the version keeps its previous value, the
                // current version for a fresh object.
                if (Double.TryParse(value, out d))
                {
                    m_version = d;
                }
            }
        }

        #region Constructors

        /// <summary>Default constructor.</summary>
        public BelmeRixConfiguration()
        {
        }

        /// <summary>
        /// Creates default parameters.
        /// </summary>
        /// <param name="bleObjects">BLE object database.</param>
        public BelmeRixConfiguration(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            // Starts in Profile mode; the four sections are then built so a new configuration has
            // no null parts.
            m_operationMode = CyEOperationMode.Profile;

            CreateDefaultProfile(bleObjects);
            CreateDefaultGapConfig();
            CreateDefaultHciConfig();
            CreateDefaultL2capConfig();
        }

        #endregion

        /// <summary>
        /// Initializes parameters that are not part of the component configuration because they are not serializable.
        /// This method is provided for backward compatibility. When a query string contains all configurations and the 
        /// desired configuration is not contained (component upgraded), the configuration will be restored from the
        /// parameters of previous component.
        /// </summary>
        /// <param name="bleObjects">BLE BLE object database.</param>
        public void RestoreConfiguration(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            /* Restore profile configuration in case it does not exist in file */
            if (Profile == null)
            {
                // Each section is rebuilt only when the saved XML lacked it, so upgraded files
                // keep their stored sections.
                CreateDefaultProfile(bleObjects);
            }

            if (null == GapConfiguration)
            {
                CreateDefaultGapConfig();
            }

            if (HciConfiguration == null)
            {
                CreateDefaultHciConfig();
            }

            if (L2capConfiguration == null)
            {
                CreateDefaultL2capConfig();
            }

            // Runs after the null checks above, so both objects exist here. An empty string is
            // passed, so the 2.30 security upgrade in CyGapConfiguration.PostDeserialization is
            // skipped on this path.
            Profile.PostDeserialization(bleObjects);
            GapConfiguration.PostDeserialization(string.Empty);
        }

        /// <summary>
        /// Sets a new profile for the component.
        /// </summary>
        /// <param name="profileID">Profile ID in the file.</param>
        /// <param name="bleObjects">BLE object database.</param>
        public void ChangeProfile(string profileID, Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            // The old GAP service is captured before m_profile is replaced, so its characteristic
            // values can be carried into the new profile.
            CyProfileTreeItem gapService = (m_profile != null) ? m_profile.GetGapService() : null;
            // An unknown profile ID leaves the current profile unchanged.
            if (bleObjects.ContainsKey(profileID))
            {
                m_profile = new CyProfileExt((CyProfile)bleObjects[profileID], bleObjects);
                m_profile.AssignGapServiceCharValues(gapService);
            }
        }

        /// <summary>
        /// Changes the profile role to specified value.
        /// </summary>
        /// <param name="index">New role index.</param>
        public void ChangeProfileRole(int index)
        {
            List<int> selectedIndexes = new List<int>(new[] { index });
            // Index 2 means "both roles" only for custom profiles or those with server and client
            // GATT roles; elsewhere the index is passed through as a single role.
            if (IsCustomMode || CyProfileData.HasServerAndClientGattRole(Profile))
            {
                if (index == 2)
                {
                    // Both roles are stored as indexes 1 then 0; this order is what
                    // SetSelectedRoleIndex receives.
                    selectedIndexes.Clear();
                    selectedIndexes.Add(1);
                    selectedIndexes.Add(0);
                }
            }
            Profile.SetSelectedRoleIndex(selectedIndexes);
        }

        /// <summary>
        /// Creates default profile.
        /// </summary>
        /// <param name="bleObjects">The list of Ble Objects.</param>
        public void CreateDefaultProfile(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            // Throws KeyNotFoundException if the first entry of BLE_IDS is missing from
            // bleObjects.
            m_profile = new CyProfileExt((CyProfile)bleObjects[CyProfileData.BLE_IDS[0]], bleObjects);
        }

        /// <summary>
        /// Creates defaults GAP configuration.
        /// </summary>
        public void CreateDefaultGapConfig()
        {
            m_gapConfiguration = new CyGapConfiguration();
        }

        /// <summary>
        /// Creates defaults HCI configuration.
        /// </summary>
        public void CreateDefaultHciConfig()
        {
            m_hciConfiguration = new CyHciConfiguration();
        }

        /// <summary>
        /// Creates default L2cap configuration.
        /// </summary>
        public void CreateDefaultL2capConfig()
        {
            m_l2capConfiguration = new CyL2capConfiguration();
        }
    }
}
