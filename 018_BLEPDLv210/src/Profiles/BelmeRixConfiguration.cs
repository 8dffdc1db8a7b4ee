using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace BLE_PDL_v2_10.Profiles
{
    /// <summary>
    /// Class that contains all Stack related configuration.
    /// </summary>
    [Serializable]
    [XmlType("BelmeRixConfiguration_T2")]
    public class BelmeRixConfiguration
    {
        #region Constants

        // Configuration version
        private const double CONFIG_VERSION = 1.0;

        #endregion Constants

        #region Fileds

        private CyEOperationMode m_operationMode;
        private CyProfileExt m_profile;
        private CyGapConfiguration m_gapConfiguration;
        private CyHciConfiguration m_hciConfiguration;
        private CyL2capConfiguration m_l2capConfiguration;
        private CyAdvancedConfiguration m_advancedConfiguration;
        private CyESharingMode m_sharingMode;
        private byte m_connectionCount;
        private CyEStackModeVsCore m_cpuCore;
        private CyECores m_hciContrCore;

        #endregion Fileds

        #region Properties

        /// <summary>
        /// Option of the component mode.
        /// </summary>
        public CyEOperationMode OperationMode
        {
            get { return m_operationMode; }
            set { m_operationMode = value; }
        }

        /// <summary>
        /// BLE component profile model.
        /// </summary>
        [XmlElement("CyProfile")]
        public CyProfileExt Profile
        {
            get { return m_profile; }
            set { m_profile = value; }
        }

        /// <summary>
        /// Gap configuration setup options.
        /// </summary>
        public CyGapConfiguration GapConfiguration
        {
            get { return m_gapConfiguration; }
            set { m_gapConfiguration = value; }
        }

        /// <summary>
        /// Configuration setup options for the Host Controller Interface.
        /// </summary>
        public CyHciConfiguration HciConfiguration
        {
            get { return m_hciConfiguration; }
            set { m_hciConfiguration = value; }
        }

        /// <summary>
        /// List of component L2CAP settings.
        /// </summary>
        public CyL2capConfiguration L2capConfiguration
        {
            get { return m_l2capConfiguration; }
            set { m_l2capConfiguration = value; }
        }

        /// <summary>
        /// Options for stack tuning.
        /// </summary>
        public CyAdvancedConfiguration AdvancedConfiguration
        {
            get { return m_advancedConfiguration; }
            set { m_advancedConfiguration = value; }
        }
        
        /// <summary>
        /// Gets or sets the sharing mode.
        /// </summary>
        public CyESharingMode SharingMode
        {
            get { return m_sharingMode; }
            set { m_sharingMode = value; }
        }

        /// <summary>
        /// Gets or sets the connection count.
        /// </summary>
        public byte ConnectionCount
        {
            get { return m_connectionCount; }
            set { m_connectionCount = value; }
        }
        
        /// <summary>
        /// Gets or sets the CPU core stack mode.
        /// </summary>
        public CyEStackModeVsCore CpuCore
        {
            get { return m_cpuCore; }
            set { m_cpuCore = value; }
        }

        /// <summary>
        /// Gets or sets the HCI controller core.
        /// </summary>
        public CyECores HciContrCore
        {
            get { return m_hciContrCore; }
            set { m_hciContrCore = value; }
        }

        /// <summary>
        /// Returns whether the operating mode is profile or profile_HCI. 
        /// </summary>
        public bool IsProfileMode
        {
            get
            {
                // Both Profile and Profile_HCI count as profile mode; any other mode is HCI-only.
                return this.OperationMode == CyEOperationMode.Profile ||
                        this.OperationMode == CyEOperationMode.Profile_HCI;
            }
        }

        /// <summary>
        /// Determines whether this instance is connectable mode.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is connectable mode; otherwise, <c>false</c>.
        /// </returns>
        public bool IsProfileConnectableMode
        {
            get
            {
                // GapConfiguration must not be null here; RestoreConfiguration makes sure it is
                // set after deserialization.
                return this.IsProfileMode && this.GapConfiguration.IsGapRoleConnectable;
            }
        }

        /// <summary>
        /// Gets whether ' Multi-Link' is used or not.
        /// </summary>
        public bool IsSharingMode
        {
            get
            {
                // Sharing applies only in connectable profile mode, so a stored SharingMode is
                // ignored otherwise.
                return this.SharingMode != CyESharingMode.NONE && IsProfileConnectableMode;
            }
        }

        #endregion Properties

        /// <summary>
        /// Returns component version.
        /// </summary>
        [XmlAttribute("Version")]
        public string Version
        {
            // Format version value written to XML
            get
            {
                return this.m_version.ToString( "f2" );
            }
            set
            {
                double version;
                if (double.TryParse(value, out version))
                {
                    this.m_version = version;
                }
            }
        }
        private double m_version = CONFIG_VERSION;

        /// <summary>
        /// Creates a new instance of the <see cref="BelmeRixConfiguration" /> class.
        /// </summary>
        public BelmeRixConfiguration()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="BelmeRixConfiguration" /> class.
        /// </summary>
        public BelmeRixConfiguration(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            OperationMode = CyEOperationMode.Profile;
            // New configurations default to 4 connections.
            ConnectionCount = 4;
            CreateDefaultProfile(bleObjects);
            CreateDefaultGapConfig();
            CreateDefaultHciConfig();
            CreateDefaultL2capConfig();
            CreateDefaultAdvancedConfig();
        }

        /// <summary>
        /// Converts an older device configuration into this type. A null source returns early,
        /// leaving every section null until RestoreConfiguration fills them.
        /// </summary>
        public BelmeRixConfiguration(BelmeRixConfigurationP4 bleConfigP4, string serializedConfig)
        {
            if (bleConfigP4 == null)
            {
                return;
            }

            this.OperationMode = bleConfigP4.OperationMode;
            this.Profile = CyProfileExt.ConvertP4Profile(bleConfigP4.Profile);

            // Try to get GapRole
            CyEGapRole gapRole = CyEGapRole.PERIPHERAL;
            // The GapRole element is read from the raw XML because the older model has no such
            // property. DTD resolution is turned off; a missing or unknown value falls back to
            // PERIPHERAL.
            using (XmlTextReader reader = new XmlTextReader(new StringReader(serializedConfig)))
            {
                reader.XmlResolver = null;
                bool found = reader.ReadToFollowing("GapRole");
                if (found)
                {
                    string gapRoleStr = reader.ReadInnerXml();
                    bool isValidValue = Enum.TryParse(gapRoleStr, out gapRole);
                    if (!isValidValue)
                    {
                        gapRole = CyEGapRole.PERIPHERAL;
                    }
                }
            }

            this.GapConfiguration = new CyGapConfiguration(bleConfigP4.GapConfiguration, gapRole);
            // The L2CAP and HCI objects are shared with the source configuration by reference, not
            // copied.
            this.L2capConfiguration = bleConfigP4.L2capConfiguration;
            // This must be created before UseDeepSleep is copied into it, because the older model
            // kept that flag at the top level.
            CreateDefaultAdvancedConfig();
            this.AdvancedConfiguration.UseDeepSleep = bleConfigP4.UseDeepSleep;
            this.HciConfiguration = bleConfigP4.HciConfiguration;

        }
        
        /// <summary>
        /// Restores the passed configuration.
        /// </summary>
        /// <param name="bleObjects">List of the component objects.</param>
        public void RestoreConfiguration(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            // Sections missing from older or partial XML are filled with defaults before the
            // profile is linked to the component objects.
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

            if (AdvancedConfiguration == null)
            {
                CreateDefaultAdvancedConfig();
            }

            // This runs last and needs Profile to be non-null, which the earlier check guarantees.
            Profile.PostDeserialization(bleObjects);
        }

        /// <summary>
        /// Converts the current BLE configuration to only needed configuration for Export function
        /// for the particular operation mode.
        /// </summary>
        /// <param name="bleConfig">The current BLE configuration.</param>
        /// <returns></returns>
        public static BelmeRixConfiguration CreateExportConfiguration(BelmeRixConfiguration bleConfig)
        {
            BelmeRixConfiguration cfgExport = new BelmeRixConfiguration();
            cfgExport.OperationMode = bleConfig.OperationMode;
            cfgExport.ConnectionCount = bleConfig.ConnectionCount;
            cfgExport.CpuCore = bleConfig.CpuCore;
            cfgExport.HciContrCore= bleConfig.HciContrCore;
            // Sections are shared by reference with the source configuration, so changing the
            // export changes the live configuration.
            cfgExport.AdvancedConfiguration = bleConfig.AdvancedConfiguration;
            cfgExport.Version = bleConfig.Version;
            // Only the sections that matter for the mode are exported; the others stay null in the
            // result.
            if (cfgExport.IsProfileMode)
            {
                cfgExport.Profile = CyProfileExt.CreateExportProfile(bleConfig.Profile);
                cfgExport.GapConfiguration = bleConfig.GapConfiguration;
                cfgExport.L2capConfiguration = bleConfig.L2capConfiguration;
            }
            else
            {
                cfgExport.HciConfiguration = bleConfig.HciConfiguration;
            }

            return cfgExport;
        }

        /// <summary>
        /// Creates the default profile.
        /// </summary>
        public void CreateDefaultProfile(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            Profile = new CyProfileExt(bleObjects);
        }

        /// <summary>
        /// Creates the default gap configuration.
        /// </summary>
        public void CreateDefaultGapConfig()
        {
            GapConfiguration = new CyGapConfiguration(true);
        }

        /// <summary>
        /// Creates the default HCI configuration.
        /// </summary>
        public void CreateDefaultHciConfig()
        {
            HciConfiguration = new CyHciConfiguration();
        }

        /// <summary>
        /// Creates the default L2CAP configuration.
        /// </summary>
        public void CreateDefaultL2capConfig()
        {
            L2capConfiguration = new CyL2capConfiguration();
        }

        /// <summary>
        /// Creates the default advanced configuration.
        /// </summary>
        public void CreateDefaultAdvancedConfig()
        {
            AdvancedConfiguration = new CyAdvancedConfiguration();
        }
    }
}
