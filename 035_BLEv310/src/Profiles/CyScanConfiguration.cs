using System;
using System.Xml.Serialization;

namespace BLE_v3_10.Profiles
{
    /// <summary>
    /// Scan configuration data structure.
    /// </summary>
    public class CyScanConfiguration
    {
        #region Members

        /// <summary>
        /// Windows and intervals are in ms, timeouts in seconds; the *Api properties convert them
        /// into firmware units.
        /// </summary>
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
        private Double m_connectionTimeout;

        #endregion

        #region Properties

        /// <summary>
        /// Scan window time, 30ms default.
        /// </summary>
        public double ScanFastWindow
        {
            get { return m_scanFastWindow; }
            set { m_scanFastWindow = value; }
        }

        /// <summary>
        /// Scan interval time, 30ms default.
        /// </summary>
        public double ScanFastInterval
        {
            get { return m_scanFastInterval; }
            set { m_scanFastInterval = value; }
        }

        /// <summary>
        /// Scanning fast duration in seconds. 
        /// 0 is BELMERIX_GAP_SCAN_T_TIMEOUT -> switch to slow duration, then to idle.
        /// UInt16.MaxValue is BELMERIX_GAP_SCAN_T_DISABLE -> stay in fast duration, never switch to slow one.
        /// </summary>
        [XmlElement("ScanTimeout")]
        public UInt16 ScanFastTimeout
        {
            get { return m_scanFastTimeout; }
            set { m_scanFastTimeout = value; }
        }

        /// <summary>
        /// Scan window time, 1.125s default. Used in reduced power profiles (not a destination of computing).
        /// </summary>
        public double ScanReducedWindow
        {
            get { return m_scanReducedWindow; }
            set { m_scanReducedWindow = value; }
        }

        /// <summary>
        /// Scan interval time, 1.28s default. Used in reduced power profiles (not a destination of computing).
        /// </summary>
        public double ScanReducedInterval
        {
            get { return m_scanReducedInterval; }
            set { m_scanReducedInterval = value; }
        }

        /// <summary>
        /// Scanning slow duration in seconds. 
        /// 0 is BELMERIX_GAP_SCAN_T_TIMEOUT -> switch to idle.
        /// UInt16.MaxValue is BELMERIX_GAP_SCAN_T_DISABLE -> stay in fast duration, never switch to idle.
        /// This parameter is not valid in connecting state.
        /// </summary>
        public UInt16 ScanReducedTimeout
        {
            get { return m_scanReducedTimeout; }
            set { m_scanReducedTimeout = value; }
        }

        /// <summary>
        /// Flag indicating whether the reduced power operation is enabled or not.
        /// </summary>
        public bool EnableReducedScan
        {
            get { return m_enableReducedScan; }
            set { m_enableReducedScan = value; }
        }

        /// <summary>
        /// Discovery mode for scanning.
        /// </summary>
        public CyEDiscoveryMode ScanDiscoveryMode
        {
            // NONE is never returned; it is reported as GENERAL, while the stored field keeps NONE
            // until it is set again.
            get { return m_scanDiscoveryProcedure != CyEDiscoveryMode.NON_DISCOVERABLE ? m_scanDiscoveryProcedure : CyEDiscoveryMode.GENERAL; }
            set { m_scanDiscoveryProcedure = value; }
        }

        /// <summary>
        /// GAP Scanning State
        /// </summary>
        public CyEScanningState ScanningState
        {
            get { return m_scanningState; }
            set { m_scanningState = value; }
        }

        /// <summary>
        /// GAP Scan Filter policy.
        /// </summary>
        public CyEScanFilterPolicy ScanFilterPolicy
        {
            get { return m_scanFilterPolicy; }
            set { m_scanFilterPolicy = value; }
        }
        
        /// <summary>
        /// Duplicate filtering feature enabled/disabled. Values 0 - disabled, 1 - enabled. Default is 0.
        /// </summary>
        public bool DuplicateFiltering
        {
            get { return m_duplicateFiltering; }
            set { m_duplicateFiltering = value; }
        }

        /// <summary>
        /// Scan window time in 0.625ms multiplications.
        /// For description see BelmeRixScanConfiguration.ScanFastWindow.
        /// </summary>
        public UInt16 ScanFastWindowApi
        {
            // Uses the same rounding as CyAdvertisementConfiguration.GetApiTime: 30 ms / 0.625 =
            // 48.
            get { return GetApiTime(ScanFastWindow, 0.625); }
        }

        /// <summary>
        /// Scan interval time in 0.625ms multiplications.
        /// For description see BelmeRixScanConfiguration.ScanFastInterval.
        /// </summary>
        public UInt16 ScanFastIntervalApi
        {
            get { return GetApiTime(ScanFastInterval, 0.625); }
        }

        /// <summary>
        /// Scan window time in 0.625ms multiplications.
        /// For description see BelmeRixScanConfiguration.ScanReducedWindow.
        /// </summary>
        public UInt16 ScanReducedWindowApi
        {
            // 1125 ms / 0.625 = 1800.
            get { return GetApiTime(ScanReducedWindow, 0.625); }
        }

        /// <summary>
        /// Scan interval time in 0.625ms multiplications.
        /// For description see BelmeRixScanConfiguration.ScanReducedInterval.
        /// </summary>
        public UInt16 ScanReducedIntervalApi
        {
            // 1280 ms / 0.625 = 2048.
            get { return GetApiTime(ScanReducedInterval, 0.625); }
        }


        /// <summary>
        /// Minimum and maximum values of connection interval (in ms/1.25).
        /// </summary>
        public CyInterval ConnectionInterval
        {
            get { return m_connectionInterval; }
            set { m_connectionInterval = value; }
        }

        /// <summary>
        /// Connection slave latency in events.
        /// </summary>
        public int ConnectionSlaveLatency
        {
            get { return m_connectionSlaveLatency; }
            set { m_connectionSlaveLatency = value; }
        }

        /// <summary>
        /// Connection supervision timeout in ms.
        /// </summary>
        public Double ConnectionTimeout
        {
            get { return m_connectionTimeout; }
            set { m_connectionTimeout = value; }
        }

        /// <summary>
        /// Minimum and maximum values of connection interval (in 1.25ms multiplications).
        /// </summary>
        public CyIntervalInt ConnectionIntervalApi
        {
            // Throws NullReferenceException if ConnectionInterval was deserialized as null.
            get { return GetApiTime(ConnectionInterval, 1.25); }
        }

        /// <summary>
        /// Connection supervision timeout (in 10ms multiplicities).
        /// </summary>
        public UInt16 ConnectionTimeoutApi
        {
            get { return GetApiTime(ConnectionTimeout, 10); }
        }


        #endregion

        /// <summary>
        /// Constructor with default values.
        /// </summary>
        public CyScanConfiguration()
        {
            InitScanParameters();
            InitConnectionParameters();
        }

        /// <summary>
        /// Initializes scan parameters to default values.
        /// </summary>
        public void InitScanParameters()
        {
            // With equal fast window and interval (30 ms each) the scan runs continuously; the
            // reduced defaults, 1125 ms in 1280 ms, leave gaps.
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
        /// Initializes connection parameters to default values.
        /// </summary>
        public void InitConnectionParameters()
        {
            m_connectionInterval = new CyInterval();
            m_connectionInterval.Minimum = 7.5;
            m_connectionInterval.Maximum = 50.0;
            m_connectionSlaveLatency = 0;
            m_connectionTimeout = 10000.0;
        }

        /// <summary>
        /// Converter of a time value into API-required one.
        /// Time value is rounded to the closest API-coded value.
        /// </summary>
        /// <param name="value">Time interval</param>
        /// <param name="multiplier">Time interval.</param>
        /// <returns>Time to be used in API.</returns>
        public static UInt16 GetApiTime(double value, double multiplier)
        {
            // Rounds to the nearest unit, with ties going to the even number. Values above 65535
            // units wrap when cast.
            return (UInt16)Math.Round(value/ multiplier);
        }

        /// <summary>
        /// Converter of a time interval into API-required one.
        /// Time interval is rounded to the closest API-coded value.
        /// </summary>
        /// <param name="value">Time interval</param>
        /// <param name="multiplier">Time interval.</param>
        /// <returns>Time to be used in API.</returns>
        public static CyIntervalInt GetApiTime(CyInterval value, double multiplier)
        {
            return new CyIntervalInt(GetApiTime(value.Minimum, multiplier), GetApiTime(value.Maximum, multiplier));
        }
    }
}
