using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace BLE_v3_10.Profiles
{
    /// <summary>
    /// Top level class holding whole BLE configuration.
    /// </summary>
    public class BelmeRixConfiguration
    {
        /// <summary>
        /// Version of BLE Configurator the configuration has been created with.
        /// </summary>
        [XmlAttribute("Version")]
        public string Version
        {
            // Formats with two decimals in invariant culture, so 3.0 is written as "3.00" whatever
            // the machine's locale is.
            get { return m_version.ToString("f2", CultureInfo.InvariantCulture); }
            set
            {
                // A value that fails to parse leaves m_version unchanged, so a damaged attribute
                // keeps CONFIG_VERSION instead of throwing during deserialization.
                double val;
                // Double.TryParse should use period (Invariant Culture) as decimal separator, regardless to CultureInfo.CurrentCulture
                // but we don't want to exception in case of wrongly edited hex file, however this shouldn't happen
                if (Double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                {
                    m_version = val;
                }
            }            
        }

        /// <summary>
        /// Version of BLE Configurator the configuration has been created with.
        /// </summary>
        private double m_version = CONFIG_VERSION;

        /// <summary>
        /// Current version of BLE Configurator. Do not change this value.
        /// </summary>
        private const double CONFIG_VERSION = 3.0;

        /// <summary>
        /// Container for stack operation mode.
        /// </summary>
        private CyEOperationMode m_operationMode;

        /// <summary>
        /// Container for GAP, GATT and custom service and attributes configuration.
        /// </summary>
        private CyProfileExt m_profile;

        /// <summary>
        /// Container for GAP configuration.
        /// </summary>
        private CyGapConfiguration m_gapConfiguration;

        /// <summary>
        /// Container for HCI configuration.
        /// </summary>
        private CyHciConfiguration m_hciConfiguration;

        /// <summary>
        /// Container for L2CAP configuration.
        /// </summary>
        private CyL2capConfiguration m_l2capConfiguration;

        /// <summary>
        /// Container for profile sharing mode.
        /// </summary>
        private CyESharingMode m_sharingMode;

        /// <summary>
        /// Container for profile import file path.
        /// </summary>
        private string m_importFilePath;

        /// <summary>
        /// Container for deep sleep state
        /// </summary>
        private bool m_useDeepSleep;

        /// <summary>
        /// Container for PA control state
        /// </summary>
        private bool m_enablePaControl;
               
        /// <summary>
        /// Operation mode configured in middleware.
        /// </summary>
        public CyEOperationMode OperationMode
        {
            get { return m_operationMode; }
            set { m_operationMode = value; }
        }

        /// <summary>
        /// GATT profile (including service and attribute definition).
        /// </summary>
        [XmlElement("CyProfile")]
        public CyProfileExt Profile
        {
            get { return m_profile; }
            set { m_profile = value; }
        }

        /// <summary>
        /// GAP configuration.
        /// </summary>
        public CyGapConfiguration GapConfiguration
        {
            get { return m_gapConfiguration; }
            set { m_gapConfiguration = value; }
        }

        /// <summary>
        /// HCI configuration.
        /// </summary>
        public CyHciConfiguration HciConfiguration
        {
            get { return m_hciConfiguration; }
            set { m_hciConfiguration = value; }
        }

        /// <summary>
        /// L2CAP configuration.
        /// </summary>
        public CyL2capConfiguration L2capConfiguration
        {
            get { return m_l2capConfiguration; }
            set { m_l2capConfiguration = value; }
        }

        /// <summary>
        /// Sharing mode configured in middleware only in BLE Profile mode.
        /// </summary>
        [XmlIgnore]
        public CyESharingMode SharingMode
        {
            get { return m_sharingMode; }
            set { m_sharingMode = value; }
        }

        /// <summary>
        /// Path to imported profile, if any.
        /// </summary>
        [XmlIgnore]
        public string ImportFilepath
        {
            get { return m_importFilePath ?? string.Empty; }
            set { m_importFilePath = value; }
        }
        
        /// <summary>
        /// Indicates whether to use BLESS DeepSleep state or not.
        /// </summary>
        public bool UseDeepSleep
        {
            get { return m_useDeepSleep; }
            set { m_useDeepSleep = value; }
        }

        /// <summary>
        /// Indicates whether to enable support of PA and LNA in TX or not.
        /// </summary>
        public bool EnablePAControl
        {
            get { return m_enablePaControl; }
            set { m_enablePaControl = value; }
        }

        /// <summary>
        /// Indicates whether Profile - Custom mode is selected.
        /// </summary>
        public bool IsCustomMode
        {
            // Profile is dereferenced only after IsProfileMode is true, so in HCI-only modes a
            // null Profile does not throw here.
            get { return IsProfileMode && Profile.StringID == "org.bluetooth.profile.custom"; }
        }

        /// <summary>
        /// Indicates whether Profile mode is selected.
        /// </summary>
        public bool IsProfileMode
        {
            get { return OperationMode == CyEOperationMode.Profile || OperationMode == CyEOperationMode.Profile_HCI; }
        }

        /// <summary>
        /// Indicates whether Profile mode is selected and device must be connectable.
        /// </summary>
        public bool IsProfileConnectableMode
        {
            // IsProfileMode is checked first so Profile is touched only in Profile or Profile_HCI
            // mode.
            get { return IsProfileMode && !Profile.IsGapRoleNonconnectable(); }
        }

        /// <summary>
        /// Indicates if profile sharing mode is selected, meaning that more projects can share one stack.
        /// </summary>
        public bool IsSharingMode
        {
            // Sharing needs all three conditions; a sharing mode other than NONE is ignored in
            // non-profile modes or when the GAP role is nonconnectable.
            get { return SharingMode != CyESharingMode.NoneSharing && IsProfileMode && !Profile.IsGapRoleNonconnectable(); }
        }

        /// <summary>
        /// Default constructor is required for deserialization.
        /// </summary>
        public BelmeRixConfiguration()
        {
        }

        /// <summary>
        /// Constructor for new object initialization.
        /// </summary>
        /// <param name="bleObjects">List of available BLE IDs and their respective references.</param>
        public BelmeRixConfiguration(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            // New configurations start in Profile mode. The Create calls below fill every section,
            // so none of them is null after this constructor.
            m_operationMode = CyEOperationMode.Profile;

            CreateDefaultProfile(bleObjects);
            CreateDefaultGapConfig();
            CreateDefaultHciConfig();
            CreateDefaultL2capConfig();
        }


        /// <summary>
        /// Restores objects, which are not defined in config file, with their default values.
        /// </summary>
        /// <param name="bleObjects">List of available BLE IDs and their respective references.</param>
        public void RestoreConfiguration(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            // The XML may leave out whole sections; each missing one is rebuilt with defaults
            // before the post-deserialization steps below, which dereference Profile and
            // GapConfiguration.
            if (Profile == null)
            {
                CreateDefaultProfile(bleObjects);
            }

            if (GapConfiguration == null)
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
            
            // Must run after the null checks above, otherwise a file without a CyProfile element
            // would throw here.
            Profile.PostDeserialization(bleObjects);
            // Passing an empty string makes migrationNeeded false in
            // CyGapConfiguration.PostDeserialization, so the 2.30 security migration never runs
            // from this call.
            GapConfiguration.PostDeserialization(string.Empty);
        }

        /// <summary>
        /// Changes currently selected profile.
        /// Re-uses GAP service from currently selected profile if it exists.
        /// </summary>
        /// <param name="profileID">GUID of the profile to be created.</param>
        /// <param name="bleObjects">List of available BLE IDs and their respective references.</param>
        public void ChangeProfile(string profileID, Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            // The GAP service is captured before m_profile is replaced, so its characteristic
            // values can be copied into the new profile.
            CyProfileTreeItem currentGap = m_profile != null ? m_profile.GetGapService() : null;

            // An unknown profileID leaves the current profile unchanged, and no exception is
            // thrown.
            if (bleObjects.ContainsKey(profileID))
            {
                m_profile = new CyProfileExt((CyProfile)bleObjects[profileID], bleObjects);
                m_profile.AssignGapServiceCharValues(currentGap);
            }            
        }

        /// <summary>
        /// Changes currently selected role of the profile.
        /// </summary>
        /// <param name="index">Index of the role to be selected.</param>
        public void ChangeProfileRole(int index)
        {
            // By default the selected role list holds only the passed index.
            List<int> list = new List<int>(new int[] { index });

            if (IsCustomMode || CyProfileData.HasServerAndClientGattRole(Profile))
            {
                // Index 2 is expanded to two roles, 1 and then 0, but only for Custom mode or
                // profiles that have both GATT server and client roles; for any other profile, 2
                // is passed on unchanged.
                if (index == 2)
                {
                    list.Clear();

                    list.Add(1);
                    list.Add(0);
                }
            }

            Profile.SetSelectedRoleIndex(list);
        }

        /// <summary>
        /// Creates default profile configuration.
        /// </summary>
        /// <param name="bleObjects">List of available BLE IDs and their respective references.</param>
        public void CreateDefaultProfile(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            // Uses the first entry of CyProfileData.BLE_IDS as the default; throws
            // KeyNotFoundException if bleObjects has no entry for that ID.
            m_profile = new CyProfileExt((CyProfile)bleObjects[CyProfileData.BLE_IDS[0]], bleObjects);
        }

        /// <summary>
        /// Creates default GAP configuration.
        /// </summary>
        public void CreateDefaultGapConfig()
        {
            m_gapConfiguration = new CyGapConfiguration();
        }

        /// <summary>
        /// Creates default HCI configuration.
        /// </summary>
        public void CreateDefaultHciConfig()
        {
            m_hciConfiguration = new CyHciConfiguration();
        }

        /// <summary>
        /// Creates default L2CAP configuration.
        /// </summary>
        public void CreateDefaultL2capConfig()
        {
            m_l2capConfiguration = new CyL2capConfiguration();
        }
    }
}
