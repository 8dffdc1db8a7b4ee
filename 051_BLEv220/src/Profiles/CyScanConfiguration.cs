/*
 * Holds the scan settings (fast and reduced window, interval and timeout, discovery mode,
 * filtering) plus connection parameters. The constructor fills them with defaults through the two
 * Init methods. Times are in milliseconds. The Api properties divide by 0.625 for scan timing,
 * 1.25 for the connection interval and 10 for the timeout, then round to ushort. The advertisement
 * configuration also uses its static GetApiTime overloads.
 */
using System.Xml.Serialization;
using BLE_v2_20.Controls.Gap;

namespace BLE_v2_20.Profiles
{
    /// <summary>
    /// Represents a GAP Scan Parameters.
    /// </summary>
    public class CyScanConfiguration
    {

        public CyScanConfiguration()
        {
            InitScanParameters();
            InitConnectionParameters();
        }

        #region Properties

        public double ScanFastWindow
        {
            get { return m_scanFastWindow; }
            set { m_scanFastWindow = value; }
        }

        public double ScanFastInterval
        {
            get { return m_scanFastInterval; }
            set { m_scanFastInterval = value; }
        }

        /// <summary>
        /// Serialized under the element name ScanTimeout, so changing that name would stop saved
        /// files from loading this value.
        /// </summary>
        [XmlElement("ScanTimeout")]
        public ushort ScanFastTimeout
        {
            get { return m_scanFastTimeout; }
            set { m_scanFastTimeout = value; }
        }

        public double ScanReducedWindow
        {
            get { return m_scanReducedWindow; }
            set { m_scanReducedWindow = value; }
        }

        public double ScanReducedInterval
        {
            get { return m_scanReducedInterval; }
            set { m_scanReducedInterval = value; }
        }

        public ushort ScanReducedTimeout
        {
            get { return m_scanReducedTimeout; }
            set { m_scanReducedTimeout = value; }
        }

        /// <summary>
        /// Only stored here; no Api property depends on it.
        /// </summary>
        public bool EnableReducedScan
        {
            get { return m_enableReducedScan; }
            set { m_enableReducedScan = value; }
        }

        public CyEDiscoveryMode ScanDiscoveryMode
        {
            // OFF is stored but read back as GENERAL, so callers and XML serialization never see
            // OFF.
            get
            {
                if (m_scanDiscoveryProcedure == CyEDiscoveryMode.OFF)
                {
                    return CyEDiscoveryMode.GENERAL;
                }
                return m_scanDiscoveryProcedure;
            }

            set { m_scanDiscoveryProcedure = value; }
        }

        public CyEScanningState ScanningState
        {
            get { return m_scanningState; }
            set { m_scanningState = value; }
        }

        public CyEScanFilterPolicy ScanFilterPolicy
        {
            get { return m_scanFilterPolicy; }
            set { m_scanFilterPolicy = value; }
        }

        public bool DuplicateFiltering
        {
            get { return m_duplicateFiltering; }
            set { m_duplicateFiltering = value; }
        }

        #endregion

        #region API Parameters

        public ushort ScanFastWindowApi
        {
            // The 30 ms default becomes 48.
            get { return GetApiTime(ScanFastWindow, 0.625); }
        }

        public ushort ScanFastIntervalApi
        {
            get { return GetApiTime(ScanFastInterval, 0.625); }
        }

        public ushort ScanReducedWindowApi
        {
            // The 1125 ms default becomes 1800.
            get { return GetApiTime(ScanReducedWindow, 0.625); }
        }

        public ushort ScanReducedIntervalApi
        {
            // The 1280 ms default becomes 2048.
            get { return GetApiTime(ScanReducedInterval, 0.625); }
        }

        #endregion

        #region  Connection Parameters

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

        public double ConnectionTimeout
        {
            get { return m_connectionTimeout; }
            set { m_connectionTimeout = value; }
        }

        #endregion

        #region API Connection Parameters

        public CyIntervalInt ConnectionIntervalApi
        {
            // The defaults 7.5 and 50 ms become 6 and 40.
            get { return GetApiTime(ConnectionInterval, 1.25); }
        }

        public ushort ConnectionTimeoutApi
        {
            // The 10000 ms default becomes 1000.
            get { return GetApiTime(ConnectionTimeout, 10); }
        }

        #endregion


        /// <summary>
        /// The fast window equals the fast interval at 30, while the reduced window, 1125, stays
        /// below the reduced interval, 1280.
        /// </summary>
        public void InitScanParameters()
        {
            m_scanFastInterval = 30; //ms
            m_scanReducedInterval = 1280; //ms           
            m_scanFastWindow = 30; //ms
            m_scanReducedWindow = 1125; //ms
            // The timeouts carry no unit comment, unlike the times above, and no Api property
            // converts them.
            m_scanFastTimeout = 30;
            m_scanReducedTimeout = 150;
            m_enableReducedScan = true;
            m_scanDiscoveryProcedure = CyEDiscoveryMode.GENERAL;
            m_scanningState = CyEScanningState.ACTIVE;
            m_scanFilterPolicy = CyEScanFilterPolicy.ACCEPT_ALL_ADV_PACKETS;
            m_duplicateFiltering = false;
        }

        /// <summary>
        /// Replaces the interval object, so references to the old one stop following this
        /// configuration. The defaults match the advertisement configuration.
        /// </summary>
        public void InitConnectionParameters()
        {
            m_connectionInterval = new CyInterval();
            m_connectionInterval.Minimum = 7.5; //ms
            m_connectionInterval.Maximum = 50; //ms
            m_connectionSlaveLatency = 0;
            m_connectionTimeout = 10000; //ms
        }

        public static ushort GetApiTime(double value, double multiplier)
        {
            // Math.Round sends halves to even: 1.5625 ms at 0.625 is 2.5 steps and gives 2, not 3.
            // The cast to ushort follows the rounding.
            return (ushort)(System.Math.Round(value / multiplier));
        }

        public static CyIntervalInt GetApiTime(CyInterval value, double multiplier)
        {
            // Converts each bound on its own, so an unordered CyInterval stays unordered.
            return new CyIntervalInt
            {
                Minimum = GetApiTime(value.Minimum, multiplier),
                Maximum = GetApiTime(value.Maximum, multiplier)
            };
        }

        #region Variables

        private double m_scanFastWindow;
        private double m_scanFastInterval;
        private double m_scanReducedWindow;
        private double m_scanReducedInterval;
        private ushort m_scanFastTimeout;
        private bool m_enableReducedScan;
        private CyEDiscoveryMode m_scanDiscoveryProcedure;
        private ushort m_scanReducedTimeout;
        private CyEScanningState m_scanningState;
        private CyEScanFilterPolicy m_scanFilterPolicy;
        private bool m_duplicateFiltering;

        private CyInterval m_connectionInterval;
        private int m_connectionSlaveLatency;
        private double m_connectionTimeout;

        #endregion
    }
}
