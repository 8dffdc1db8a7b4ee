using System;
using System.Collections.Generic;
using System.Security;

using BLE_PDL_v2_10.Controls;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace BLE_PDL_v2_10.Profiles {
	/// <summary>
	/// Holds scan and connection timing as entered in the editor, in milliseconds, and exposes each
	/// value converted to radio units through the Api properties.
	/// </summary>
	[Serializable]
	public class CyScanConfiguration {
		#region Public Properties

		private double m_scanFastWindow;
		private double m_scanFastInterval;
		private double m_scanReducedWindow;
		private double m_scanReducedInterval;
		private UInt16 m_scanFastTimeout;
		private bool m_enableReducedScan;
		private CyEDiscoveryMode m_scanDiscoveryProcedure;
		private UInt16 m_scanReducedTimeout;
		private CyEScanningState m_scanningState;
		private CyEScanFilterPolicy m_scanFilterPolicy;
		private bool m_duplicateFiltering;
		private CyInterval m_connectionInterval;
        private int m_connectionSlaveLatency;
        private double m_connectionTimeout;
        
        public double ScanFastWindow
		{
            get 
            { 
                return m_scanFastWindow; 
            }
            set 
            { 
                m_scanFastWindow = value; 
            }
        }
        public double ScanFastInterval
		{
            get 
            { 
                return m_scanFastInterval; 
            }
            set 
            { 
                m_scanFastInterval = value; 
            }
        }
        /// <summary>
        /// The XML element keeps the name "ScanTimeout", so renaming it would stop existing saved
        /// settings from loading into this property.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ScanTimeout")]
        public UInt16 ScanFastTimeout
		{
            get 
            { 
                return m_scanFastTimeout; 
            }
            set 
            { 
                m_scanFastTimeout = value; 
            }
        }
        public bool EnableReducedScan
		{
            get 
            { 
                return m_enableReducedScan; 
            }
            set 
            { 
                m_enableReducedScan = value; 
            }
        }
        public double ScanReducedWindow
		{
            get 
            { 
                return m_scanReducedWindow; 
            }
            set 
            { 
                m_scanReducedWindow = value; 
            }
        }
        public double ScanReducedInterval
		{
            get 
            { 
                return m_scanReducedInterval; 
            }
            set 
            { 
                m_scanReducedInterval = value; 
            }
        }
        public UInt16 ScanReducedTimeout
		{
            get 
            { 
                return m_scanReducedTimeout; 
            }
            set 
            { 
                m_scanReducedTimeout = value; 
            }
        }
        public CyEDiscoveryMode ScanDiscoveryMode
		{
            get
			{
                // A stored value of zero reads back as GENERAL, so data that never set the
                // discovery mode still yields a usable default.
                return m_scanDiscoveryProcedure == 0 ? CyEDiscoveryMode.GENERAL : m_scanDiscoveryProcedure;
            }
            set
			{
                m_scanDiscoveryProcedure = value;
            }
        }
        public CyEScanningState ScanningState
		{
            get 
            { 
                return m_scanningState; 
            }
            set 
            { 
                m_scanningState = value; 
            }
        }
        public CyEScanFilterPolicy ScanFilterPolicy
		{
            get 
            { 
                return m_scanFilterPolicy; 
            }
            set
			{
                m_scanFilterPolicy = value;
            }
        }
        public bool DuplicateFiltering
		{
            get 
            { 
                return m_duplicateFiltering; 
            }
            set 
            { 
                m_duplicateFiltering = value; 
            }
        }
        #region Read-only properties

        /// <summary>
        /// Scan window and interval use 0.625 ms units, for example 30 ms becomes 30 / 0.625 = 48.
        /// </summary>
        public UInt16 ScanFastWindowApi
		{
            get { return GetApiTime(ScanFastWindow, 0.625); }
        }
        public UInt16 ScanFastIntervalApi
		{
            get { return GetApiTime(ScanFastInterval, 0.625); }
        }
        public UInt16 ScanReducedWindowApi
		{
            get { return GetApiTime(ScanReducedWindow, 0.625); }
        }
        public UInt16 ScanReducedIntervalApi
		{
            get { return GetApiTime(ScanReducedInterval, 0.625); }
        }
       
        #endregion

		#region Connection Parameters

        public CyInterval ConnectionInterval 
        {
	        get { return m_connectionInterval; }
	        set { m_connectionInterval = value; }
        }
        public int ConnectionSlaveLatency 
        {
	        get { return m_connectionSlaveLatency; }
	        set { m_connectionSlaveLatency = value; }
        }
		/// <summary>
		///  Connection SupervisionTimeout - in millisec.
		/// </summary>
		public double ConnectionTimeout
		{
			get { return m_connectionTimeout; }
			set { m_connectionTimeout = value; }
		}

        /// <summary>
        /// Connection interval uses 1.25 ms units, for example 7.5 ms becomes 6 and 50 ms becomes
        /// 40.
        /// </summary>
        public CyIntervalInt ConnectionIntervalApi
        {
            get { return GetApiTime(ConnectionInterval, 1.25); }
        }
      
        /// <summary>
        /// Supervision timeout uses 10 ms units, for example 10000 ms becomes 1000.
        /// </summary>
        public UInt16 ConnectionTimeoutApi
		{
            get { return GetApiTime(ConnectionTimeout, 10); }
        }

		#endregion

		#endregion Public Properties

		#region Creation and Initialization
		
        /// <summary>
        /// Creates default value class
        /// </summary>
        public CyScanConfiguration()
        {
            // The parameterless constructor sets all defaults, so the role overload only adjusts
            // the scan values afterwards.
            InitScanParameters();
            InitConnectionParameters();
        }

        public CyScanConfiguration(CyEGapRole gapRole)
            : this()
        {
            // This runs after this() has already set the defaults, so the scan values are reset
            // once more and then adjusted for the role.
            InitScanParameters(gapRole);
        }

        /// <summary>
        /// Initializes scan member with recommended by spec default values.
        /// </summary>
        public void InitScanParameters()
        {
            m_scanFastInterval = 30.0;
            m_scanReducedInterval = 1280.0;
            m_scanFastWindow = 30.0;
            m_scanReducedWindow = 1125.0;
            m_scanFastTimeout = 30;
            m_scanReducedTimeout = 150;
            m_enableReducedScan = true;
            m_scanDiscoveryProcedure = CyEDiscoveryMode.GENERAL;
            m_scanningState = CyEScanningState.ACTIVE;
            m_scanFilterPolicy = CyEScanFilterPolicy.ACCEPT_ALL_ADV_PACKETS;
            m_duplicateFiltering = false;
        }

        /// <summary>
        /// Initializes scan member with recommended by spec default values in accordance with GAP role.
        /// </summary>
        public void InitScanParameters(CyEGapRole gapRole)
        {
            // The role overload starts from the general defaults and changes only the discovery
            // mode, so other defaults stay shared between roles.
            InitScanParameters();

            if (gapRole == CyEGapRole.OBSERVER)
            {
                m_scanDiscoveryProcedure = CyEDiscoveryMode.NON_DISCOVERABLE;
            }
        }

        /// <summary>
        /// Initializes connection member
        /// </summary>
        public void InitConnectionParameters()
        {
            // A new interval object is created on every reset, so a caller holding the old
            // instance does not see the new limits.
            m_connectionInterval = new CyInterval();
            m_connectionInterval.Minimum = 7.5;
            m_connectionInterval.Maximum = 50;
            m_connectionSlaveLatency = 0;
            m_connectionTimeout = 10000;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Time converter GUI:BLE_API
        /// </summary>
        /// <param name="value">time in miliseconds</param>
        /// <param name="multiplier">BLE_API multiplier</param>
        /// <returns>time in BLE units</returns>
        public static UInt16 GetApiTime(double value, double multiplier)
        {
            // The result is rounded to the nearest unit and cast to UInt16 without range checks,
            // so results above 65535 or below zero do not fit and must not be passed in. A
            // multiplier of zero is not guarded here.
            return (UInt16)Math.Round(value / multiplier);
        }

        /// <summary>
        /// Interval converter GUI:BLE_API
        /// </summary>
        /// <param name="value">interval in miliseconds</param>
        /// <param name="multiplier">BLE_API multiplier</param>
        /// <returns>interval in BLE units</returns>
        public static CyIntervalInt GetApiTime(CyInterval value, double multiplier)
        {
            // Minimum and maximum are converted independently, so rounding can move them closer
            // together or make them equal.
            return new CyIntervalInt(GetApiTime(value.Minimum, multiplier), GetApiTime(value.Maximum, multiplier));
        }

        #endregion
    }

    /// <summary>
    /// Keeps connection parameters already in radio units, and derives the millisecond values from
    /// them for display and validation.
    /// </summary>
    public class CyConnectionConfig
    {
        private CyIntervalInt m_connectionIntervalApi;
        ///<summary>
        /// Slave latency 
        ///</summary> 
        private int m_connectionSlaveLatencyApi;
        private UInt16 m_connectionTimeoutApi;

        public CyIntervalInt ConnectionIntervalApi
        {
            get { return m_connectionIntervalApi; }
            set { m_connectionIntervalApi = value; }
        }

        public int ConnectionSlaveLatencyApi
        {
            get { return m_connectionSlaveLatencyApi; }
            set { m_connectionSlaveLatencyApi = value; }
        }

        public UInt16 ConnectionTimeoutApi
        {
            get { return m_connectionTimeoutApi; }
            set { m_connectionTimeoutApi = value; }
        }

        public CyInterval ConnectionInterval
        {
            get { return GetFromApiTime(ConnectionIntervalApi, 1.25); }
        }
        
        public double ConnectionTimeout
        {
            get { return GetFromApiTime(ConnectionTimeoutApi, 10); }
        }
        
        public string ConnectionIntervalMinStr
        {
            // 0xFFFF marks an unset value and is shown as the undefined cell text instead of a
            // number of milliseconds.
            get { return ConnectionIntervalApi.Minimum != 0xFFFF ? ConnectionInterval.Minimum.ToString() : ResourceGen.CellTextUndefined; }
        }
		public string ConnectionIntervalMaxStr
        {
            get { return ConnectionIntervalApi.Maximum != 0xFFFF ? ConnectionInterval.Maximum.ToString() : ResourceGen.CellTextUndefined; }
        }

        public CyConnectionConfig()
        {
            m_connectionIntervalApi = new CyIntervalInt();
            // The defaults match CyScanConfiguration, 7.5 ms and 50 ms, which are stored as 6 and
            // 40 units.
            m_connectionIntervalApi.Minimum = GetApiTime(7.5, 1.25);
            m_connectionIntervalApi.Maximum = GetApiTime(50, 1.25);

            m_connectionSlaveLatencyApi = 0;
            // 10000 ms becomes 1000 units of 10 ms.
            m_connectionTimeoutApi = GetApiTime(10000, 10);
        }

        /// <summary>
        /// GUI-BLE_API converter.
        /// </summary>
        /// <param name="value">Value in GUI.</param>
        /// <param name="multiplier">Multiplier object.</param>
        /// <returns>Timeout in API.</returns>
        public static UInt16 GetApiTime(double value, double multiplier)
        {
            // If multiplier = 0, value = 0
            if (Math.Abs(multiplier) < 0.00001)
            {
                // A multiplier near zero returns 0 instead of dividing by it.
                return 0;
            }
            return (UInt16)Math.Round(value / multiplier);
        }

        /// <summary>
        /// GUI-BLE_API converter.
        /// </summary>
        /// <param name="value">Value in GUI.</param>
        /// <param name="multiplier">Multiplier object.</param>
        /// <returns>Timeout in API.</returns>
        public static CyIntervalInt GetApiTime(CyInterval value, double multiplier)
        {
            return new CyIntervalInt(GetApiTime(value.Minimum, multiplier), GetApiTime(value.Maximum, multiplier));
        }

        /// <summary>
        /// API-GUI converter.
        /// </summary>
        /// <param name="value">Value in API.</param>
        /// <param name="multiplier">Multiplier object.</param>
        /// <returns>Timeout in GUI.</returns>
        public static double GetFromApiTime(UInt16 value, double multiplier)
        {
            // The product is never rounded, so 6 units of 1.25 gives 7.5 ms exactly.
            return (value * multiplier);
        }

        /// <summary>
        /// API-GUI converter.
        /// </summary>
        /// <param name="value">Value in API.</param>
        /// <param name="multiplier">Multiplier object.</param>
        /// <returns>Timeout in GUI.</returns>
        public static CyInterval GetFromApiTime(CyIntervalInt value, double multiplier)
        {
            return new CyInterval(GetFromApiTime(value.Minimum, multiplier), GetFromApiTime(value.Maximum, multiplier));
        }

        /// <summary>
        /// Validates Connection interval in accordance with min >< max.
        /// </summary>
        /// <returns></returns>
        public List<CyCustErr> Validate()
        {
            CyCustErr result;
            List<CyCustErr> listErrors = new List<CyCustErr>();

            //Check possibility of non - infinite timeout
            if (ConnectionIntervalApi.Maximum != 0xFFFF && ConnectionIntervalApi.Maximum != 0 &&
                ConnectionTimeoutApi != 0xFFFF && ConnectionTimeoutApi != 0)
            {
                // This runs only when both the interval maximum and the timeout are real values,
                // because 0 and 0xFFFF mean unset and would give a meaningless comparison.
                listErrors.Add(CyConnectionEditor.ValidateConnSupervisionTimeout(ConnectionSlaveLatencyApi.ToString(),
                    ConnectionInterval.Maximum.ToString(), ConnectionTimeout.ToString()));
            }
            
            // (connIntervalMax >= connIntervalMin)
            if (ConnectionIntervalApi.Minimum != 0xFFFF && ConnectionIntervalApi.Minimum != 0 &&
                ConnectionIntervalApi.Maximum != 0xFFFF && ConnectionIntervalApi.Maximum != 0 &&
                ConnectionIntervalApi.Minimum > ConnectionIntervalApi.Maximum)
            {
                result = new CyCustErr(ResourceGen.ErrorMinGreaterMaxFormat, "Connection");
                listErrors.Add(result);
            }

            // An empty list means no errors. The supervision check may add whatever the editor
            // returns.
            return listErrors;
        }
    }

    /// <summary>
    /// Holds a minimum and maximum in milliseconds. Nothing here checks that the minimum is not
    /// greater than the maximum.
    /// </summary>
    [Serializable]
    public class CyInterval
    {
        private double m_minimum;
        private double m_maximum;

        /// <summary>
        /// Connection Parameters.
        /// </summary>
        public double Minimum
        {
            get { return m_minimum; }
            set { m_minimum = value; }
        }

        /// <summary>
        /// Connection Parameters.
        /// </summary>
        public double Maximum
        {
            get { return m_maximum; }
            set { m_maximum = value; }
        }

        /// <summary>
        /// Default ctor
        /// </summary>
        public CyInterval()
        {
        }

        /// <summary>
        /// Ctor with all  params
        /// </summary>
        public CyInterval(double min, double max)
        {
            Minimum = min;
            Maximum = max;
        }
    }

    /// <summary>
    /// Holds the same pair in radio units, where 0xFFFF means an undefined value.
    /// </summary>
    [Serializable]
    public class CyIntervalInt
    {
        private UInt16 m_minimum;
        private UInt16 m_maximum;

        /// <summary>
        /// Connection Parameters.
        /// </summary>
        public UInt16 Minimum
        {
            get { return m_minimum; }
            set { m_minimum = value; }
        }

        /// <summary>
        /// Connection Parameters.
        /// </summary>
        public UInt16 Maximum
        {
            get { return m_maximum; }
            set { m_maximum = value; }
        }

        /// <summary>
        /// Default ctor
        /// </summary>
        public CyIntervalInt()
        {
        }

        /// <summary>
        /// Ctor with all  params
        /// </summary>
        public CyIntervalInt(UInt16 min, UInt16 max)
        {
            Minimum = min;
            Maximum = max;
        }
    }

	/// <summary>
	/// Class that keeps security configuration in component.
	/// </summary>
	[Serializable]
    public class CySecurityConfiguration
    {
        #region Constants
        /// <summary>
        /// Authentication error value meaning no error.
        /// </summary>
        public const string AUTH_ERROR_NONE = "CY_BLE_GAP_AUTH_ERROR_NONE";

        /// <summary>
        /// Minimal value of "Minimum Encyption Key Size" in bytes.
        /// </summary>
        public const byte ENCRYPTION_SIZE_MIN = 7;

        /// <summary>
        /// Maximum value of "Minimum Encyption Key Size" in bytes.
        /// </summary>
        public const byte ENCRYPTION_SIZE_MAX = 16;

        /// <summary>
        /// Minimal value of "Bond List" size.
        /// </summary>
        public const byte BOND_LIST_SIZE_MIN = 1;

        /// <summary>
        /// Maximum value of "Bond List" size.
        /// </summary>
        public const byte BOND_LIST_SIZE_MAX = 128;

        /// <summary>
        /// Default value of "Bond List" size.
        /// </summary>
        public const byte BONDED_LIST_SIZE_DEFAULT = 16;

        /// <summary>
        /// Minimal value of Whitelist size.
        /// </summary>
        public const byte WHITELIST_SIZE_MIN = 1;

        /// <summary>
        /// Maximum value of Whitelist size.
        /// </summary>
        public const byte WHITELIST_SIZE_MAX = 16;

        /// <summary>
        /// Default value of Whitelist size.
        /// </summary>
        public const byte WHITELIST_SIZE_DEFAULT = 16;

        /// <summary>
        /// Default value of "Checkbox Enable LinkLayer Privacy".
        /// </summary>
        public const bool ENABLE_LL_PRIVACY_DEFAULT = true;

        /// <summary>
        /// Minimal value of "Resolving List Size" parameter.
        /// </summary>
        public const byte RESOLVING_LIST_SIZE_MIN = 1;

        /// <summary>
        /// Maximum value of "Resolving List Size" parameter.
        /// </summary>
        public const byte RESOLVING_LIST_SIZE_MAX = 16;

        /// <summary>
        /// Default value of "Resolving List Size" parameter.
        /// </summary>
        public const byte RESOLVING_LIST_SIZE_DEFAULT = 16;
        #endregion

        #region Bit offset in pairing properties
        /// <summary>
		/// Bit offset of MITM protection in pairing properties.
		/// </summary>
		public const int MITM_BIT = 0;

        /// <summary>
        /// Bit offset of keypress notification in pairing properties.
        /// </summary>
        public const int KEYPRESS_BIT = 1;

        #endregion

        #region Public Members

        /// <summary>
        /// Security mode.
        /// </summary>
        public CyESecurityMode SecurityMode { get; set; }

        /// <summary>
        /// Security level.
        /// </summary>
        public CyESecurityLevel SecurityLevel { get; set; }

        /// <summary>
        /// Parameter "Strict pairing".
        /// </summary>
        public bool StrictPairing { get; set; }

        /// <summary>
        /// Parameter "Keypress notifications".
        /// </summary>
        public bool KeypressNotifications { get; set; }

        /// <summary>
        /// Parameter "IO capabilities"
        /// </summary>
        public CyEIOCapability IOCapability { get; set; }

        /// <summary>
        /// Parameter "Pairing method".
        /// </summary>
        public CyEPairingMethod PairingMethod { get; set; }

        /// <summary>
        /// Parameter "Bonding"
        /// </summary>
        public CyEBonding Bonding { get; set; }

        /// <summary>
        /// Size of "Bond list".
        /// </summary>
        public byte BondListSize { get; set; }

        /// <summary>
        /// Size of "Whitelist".
        /// </summary>
        public byte WhitelistSize { get; set; }
        
        /// <summary>
        /// Parameter "Link layer privacy".
        /// </summary>
        public bool EnableLinkLayerPrivacy { get; set; }
        
        /// <summary>
        /// Size of "Resolving list".
        /// </summary>
        public byte ResolvingListSize { get; set; }

        /// <summary>
        /// Size of minimum encryption key in bytes.
        /// </summary>
        public byte EncryptionKeySize { get; set; }

		#endregion

		#region Computed Properties

        public bool MitmProtection
        {
            // MITM protection is derived from the IO capability, so no input and no output always
            // disables it.
            get { return IOCapability != CyEIOCapability.NO_INPUT_NO_OUTPUT; }
        }
		#endregion

		#region Creation

		/// <summary>
		/// Creates default value class
		/// </summary>
		public CySecurityConfiguration()
		{
            InitSecurityConfiguration();
		}

        #endregion

        #region Initializations

        /// <summary>
        /// Initializes security configuration component properly.
        /// </summary>
        public void InitSecurityConfiguration()
        {
            SecurityMode = CyESecurityMode.SECURITY_MODE_1;
            SecurityLevel = CyESecurityLevel.NO_SECURITY;
            StrictPairing = false;
            KeypressNotifications = false;
            IOCapability = CyEIOCapability.DISPLAY;
            PairingMethod = CyEPairingMethod.JUST_WORKS;
            Bonding = CyEBonding.BOND;
            EncryptionKeySize = ENCRYPTION_SIZE_MAX;
            BondListSize = BONDED_LIST_SIZE_DEFAULT;
            WhitelistSize = WHITELIST_SIZE_DEFAULT;
            ResolvingListSize = RESOLVING_LIST_SIZE_DEFAULT;
            EnableLinkLayerPrivacy = ENABLE_LL_PRIVACY_DEFAULT;
        }

        #endregion

        #region Pairing Properties

        /// <summary>
        /// Calculates pairin properties out of parameters
        /// </summary>
        public Byte PairingProperties
        {
            get
            {
                // Bit 0 (MITM_BIT) holds MITM and bit 1 (KEYPRESS_BIT) holds keypress
                // notification. For example, both enabled gives 0x03.
                return (Byte)(CyUtils.ConvertBoolToByte(MitmProtection) |
                    (CyUtils.ConvertBoolToByte(KeypressNotifications) << 1));
            }
        }

        #endregion

        #region Definitions

		//Resource is not using enumerated types
		//so following constants are workaround
        public static readonly string[] ApiSecModeDef =
		 	new string[] { "CY_BLE_GAP_SEC_MODE_1", "CY_BLE_GAP_SEC_MODE_2" };

        /// <summary>
        /// These arrays are indexed by the enum order, so reordering either the array or the enum
        /// changes the emitted names.
        /// </summary>
        public static readonly string[] ApiSecLevelDef =
                new string[] { "CY_BLE_GAP_SEC_LEVEL_1", "CY_BLE_GAP_SEC_LEVEL_2", "CY_BLE_GAP_SEC_LEVEL_3", "CY_BLE_GAP_SEC_LEVEL_4" };

		public static readonly string[] ApiBondingDef =
			new string[] { "CY_BLE_GAP_BONDING", "CY_BLE_GAP_BONDING_NONE" };

		#endregion
    }
}
