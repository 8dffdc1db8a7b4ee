using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BLE_PDL_v2_10.Profiles
{
    /// <summary>
    /// Class that contains all Stack related configuration for P4 devices.
    /// </summary>
    [XmlType("BelmeRixConfiguration")]
    public class BelmeRixConfigurationP4
    {
        #region Constants

        // Configuration version
        private const double CONFIG_VERSION = 3.0;

        #endregion Constants

        #region Fileds

        /// <summary>
        /// The configuration version is 3.0, and the class is serialized under the XML type name
        /// "BelmeRixConfiguration".
        /// </summary>
        private CyEOperationMode m_operationMode;
        private CyProfileExt m_profile;
        private CyGapConfigurationP4 m_gapConfiguration;
        private CyHciConfiguration m_hciConfiguration;
        private CyL2capConfiguration m_l2capConfiguration;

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
        public CyGapConfigurationP4 GapConfiguration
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

        private bool m_useDeepSleep;
        public bool UseDeepSleep
        {
            get { return m_useDeepSleep; }
            set { m_useDeepSleep = value; }
        }

        private bool m_enablePaControl;
        /// <summary> Enable/Disable Power Amplifier Control</summary>
        public bool EnablePAControl
        {
            get { return m_enablePaControl; }
            set { m_enablePaControl = value; }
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
                // Written as two decimals, e.g. 3.0 becomes "3.00". TryParse uses the current
                // culture, while "f2" formats with the current culture too.
                return this.m_version.ToString( "f2" );
            }
            set
            {
                double version;
                // An unparseable version is ignored and the previous value is kept.
                if ( double.TryParse( value, out version ) )
                    this.m_version = version;
            }
        }
        private double m_version = CONFIG_VERSION;


        /// <summary>
        /// Class constructor.
        /// </summary>
        public BelmeRixConfigurationP4()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="BelmeRixConfigurationP4" /> class.
        /// </summary>
        public BelmeRixConfigurationP4(Dictionary<string, ICyBaseBleObject> bleObjects, Dictionary<string, ICyBaseBleObject> smObjects)
        {
            OperationMode = CyEOperationMode.Profile;
            CreateDefaultProfile(bleObjects);
            CreateDefaultGapConfig();
            CreateDefaultHciConfig();
            CreateDefaultL2capConfig();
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
            GapConfiguration = new CyGapConfigurationP4();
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
    }
}
