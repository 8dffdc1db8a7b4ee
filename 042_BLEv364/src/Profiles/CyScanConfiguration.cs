/*
 * Holds the scanning settings and the connection parameters requested when connecting, with times
 * in milliseconds and timeouts in seconds. Every read of an Api getter converts these into integer
 * API units. The constructor applies the scan defaults and then the connection defaults. The
 * static GetApiTime pair performs the conversion, and CyAdvertisementConfiguration also calls it
 * for its advertising intervals.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace BLE_v3_64.Profiles
{
    [System.Serializable]
    public class CyScanConfiguration
    {
        #region private members

        /// <summary>
        /// Scan window and interval pairs in milliseconds, one pair for the fast phase and one for
        /// the reduced phase.
        /// </summary>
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

        #region public properties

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
        /// The fast timeout is written and read under the element name ScanTimeout rather than the
        /// property name. XML must use that name for the value to round-trip.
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

        public bool EnableReducedScan
        {
            get { return m_enableReducedScan; }
            set { m_enableReducedScan = value; }
        }

        public ushort ScanFastTimeoutApi
        {
            // Capped at 32767 seconds for the API. The default of 30 passes through unchanged.
            get { return (ushort)Math.Min((int)m_scanFastTimeout, 32767); }
        }

        public ushort ScanReducedTimeoutApi
        {
            get { return (ushort)Math.Min((int)m_scanReducedTimeout, 32767); }
        }

        public CyEDiscoveryMode ScanDiscoveryMode
        {
            // A stored NON_DISCOVERABLE reads back as GENERAL, so that value is never reported,
            // while other modes are returned as stored. The setter stores whatever it is given.
            get { return (m_scanDiscoveryProcedure != CyEDiscoveryMode.NON_DISCOVERABLE) ? m_scanDiscoveryProcedure : CyEDiscoveryMode.GENERAL; }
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

        public double ConnectionTimeout
        {
            get { return m_connectionTimeout; }
            set { m_connectionTimeout = value; }
        }

        #endregion

        /// <summary>
        /// Window and interval use 0.625 ms units. The default fast values of 30 ms both become 48,
        /// and the reduced 1125 and 1280 ms become 1800 and 2048.
        /// </summary>
        public ushort ScanFastWindowApi { get { return GetApiTime(ScanFastWindow, 0.625); } }

        public ushort ScanFastIntervalApi { get { return GetApiTime(ScanFastInterval, 0.625); } }

        public ushort ScanReducedWindowApi { get { return GetApiTime(ScanReducedWindow, 0.625); } }

        public ushort ScanReducedIntervalApi { get { return GetApiTime(ScanReducedInterval, 0.625); } }

        /// <summary>
        /// The connection interval uses 1.25 ms units and the timeout uses 10 ms units, giving 6 to
        /// 40 and 1000 for the defaults.
        /// </summary>
        public CyIntervalInt ConnectionIntervalApi { get { return GetApiTime(ConnectionInterval, 1.25); } }

        public ushort ConnectionTimeoutApi { get { return GetApiTime(ConnectionTimeout, 10); } }

        #endregion

        #region Constructors

        public CyScanConfiguration()
        {
            InitScanParameters();
            InitConnectionParameters();
        }

        #endregion

        /// <summary>Initializes default values for Scanning mode.</summary>
        public void InitScanParameters()
        {
            // The defaults make the fast window equal to the fast interval and keep the reduced
            // window below the reduced interval.
            m_scanFastInterval = 30;		    // ms
            m_scanReducedInterval = 1280;	    // ms
            m_scanFastWindow = 30;           // ms
            m_scanReducedWindow = 1125;      // ms
            m_scanFastTimeout = 30;           // sec
            m_scanReducedTimeout = 150;     // sec
            m_enableReducedScan = true;
            // The default discovery mode is GENERAL, which ScanDiscoveryMode returns unchanged.
            m_scanDiscoveryProcedure = CyEDiscoveryMode.GENERAL;
            m_scanningState = CyEScanningState.ACTIVE;
            m_scanFilterPolicy = CyEScanFilterPolicy.ACCEPT_ALL_ADV_PACKETS;
            m_duplicateFiltering = false;
        }

        /// <summary>Initializes default connection parameters.</summary>
        public void InitConnectionParameters()
        {
            m_connectionInterval = new CyInterval();
            m_connectionInterval.Minimum = 7.5;                 //ms
            m_connectionInterval.Maximum = 50;                  //ms
            m_connectionSlaveLatency = 0;
            m_connectionTimeout = 10000;                        //ms
        }

        /// <summary>
        /// Divides the value by the multiplier, rounds to the nearest integer with halves going to
        /// the even neighbour, and narrows the result to ushort. For example, 7.5 / 1.25 is exactly
        /// 6.
        /// </summary>
        public static ushort GetApiTime(double value, double multiplier)
        {
            return (ushort)Math.Round(value / multiplier);
        }

        public static CyIntervalInt GetApiTime(CyInterval value, double multiplier)
        {
            // Each end is converted separately, so a range of 20 to 30 ms at 0.625 becomes 32 to
            // 48.
            return new CyIntervalInt(GetApiTime(value.Minimum, multiplier), GetApiTime(value.Maximum, multiplier));
        }
    }
}
