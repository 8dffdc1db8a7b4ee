/*
 * Holds the advertising settings and the connection parameters that go with them, and derives the
 * integer values the API expects. Times are stored in milliseconds and timeouts in seconds. The
 * constructor fills the defaults through InitAdvertisementParameters and then
 * InitConnectionParameters. Each Api getter recomputes its value on every read by dividing by a
 * Bluetooth unit size and rounding. Advertising intervals go through the static helper on
 * CyScanConfiguration, while connection values use this class's own GetApiTime pair, which has the
 * same arithmetic.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace BLE_v3_64.Profiles
{
    [System.Serializable]
    public class CyAdvertisementConfiguration
    {
        #region private members

        /// <summary>Stores settings of the scannig mode in advertisement state.</summary>
        private CyEScanOperationMode m_advScanMode;

        /// <summary>Advertising interval for the fast advertising for the specified mode.</summary>
        private CyInterval m_advFastScanInterval;

        /// <summary>Reduced advertising interval for the specified mode.</summary>
        private CyInterval m_advReducedScanInterval;

        /// <summary>Stores settings of the discovery type.</summary>
        private CyEDiscoveryMode m_advDiscoveryMode;

        /// <summary>Stores the advertisement type.</summary>
        private CyEAdvertisingType m_advType;

        /// <summary>Whitelist based filter policy.</summary>
        private CyEAdvFilterPolicy m_advFilterPolicy;

        /// <summary>Channel on which to advertise.</summary>
        private CyEAdvChannelMap m_advChannelType;

        /// <summary>Advertising duration for fast advertising.</summary>
        private ushort m_advFastTimeout;

        /// <summary>Advertising duration for reduced advertising.</summary>
        private ushort m_advReducedTimeout;

        /// <summary>Specifies if the reduced advertising should be used besides the fast advertising (reduced power consumption).</summary>
        private bool m_enableReducedAdvertising;

        /// <summary>
        /// Connection interval range in milliseconds. ConnectionIntervalApi converts it into 1.25
        /// ms units.
        /// </summary>
        private CyInterval m_connectionInterval;

        private int m_connectionSlaveLatency;

        /// <summary>
        /// Connection timeout in milliseconds. ConnectionTimeoutApi expresses it in 10 ms units, so
        /// the default 10000 becomes 1000.
        /// </summary>
        private double m_connectionTimeout;

        #endregion

        #region public properties

        public CyEScanOperationMode AdvScanMode
        {
            get { return m_advScanMode; }
            set { m_advScanMode = value; }
        }

        public CyInterval AdvFastScanInterval
        {
            get { return m_advFastScanInterval; }
            set { m_advFastScanInterval = value; }
        }

        public CyInterval AdvReducedScanInterval
        {
            get { return m_advReducedScanInterval; }
            set { m_advReducedScanInterval = value; }
        }

        public CyEDiscoveryMode AdvDiscoveryMode
        {
            get { return m_advDiscoveryMode; }
            set { m_advDiscoveryMode = value; }
        }

        public CyEAdvertisingType AdvType
        {
            get { return m_advType; }
            set { m_advType = value; }
        }

        public CyEAdvFilterPolicy AdvFilterPolicy
        {
            get { return m_advFilterPolicy; }
            set { m_advFilterPolicy = value; }
        }

        public CyEAdvChannelMap AdvChannelMap
        {
            get { return m_advChannelType; }
            set { m_advChannelType = value; }
        }

        public ushort AdvFastTimeout
        {
            get { return m_advFastTimeout; }
            set { m_advFastTimeout = value; }
        }

        public ushort AdvReducedTimeout
        {
            get { return m_advReducedTimeout; }
            set { m_advReducedTimeout = value; }
        }

        /// <summary>
        /// Caps the stored seconds at 32767 before handing them to the API. For example, 40000
        /// reads as 32767, while the default 30 passes through unchanged.
        /// </summary>
        public ushort AdvFastTimeoutApi
        {
            get { return (ushort)Math.Min((int)m_advFastTimeout, 32767); }
        }

        public ushort AdvReducedTimeoutApi
        {
            get { return (ushort)Math.Min((int)m_advReducedTimeout, 32767); }
        }

        /// <summary>
        /// Advertising interval of the fast and reduced advertising (for fast advertising it is an average value if the fast interval is range).
        /// </summary>
        public double AdvInterval
        {
            // Midpoint of the fast interval range. With the defaults of 20 and 30 ms it is 25 ms,
            // which AdvIntervalApi turns into 40 units of 0.625 ms.
            get { return (AdvFastScanInterval.Minimum + AdvFastScanInterval.Maximum) / 2.0; }
        }

        /// <summary>Specifies if the reduced advertising should be used besides the fast advertising (reduced power consumption).</summary>
        [DefaultValue(true)]
        public bool EnableReducedAdvertising
        {
            get { return m_enableReducedAdvertising; }
            set { m_enableReducedAdvertising = value; }
        }

        public CyIntervalInt AdvFastScanIntervalApi
        {
            // Converts both ends of the fast range into 0.625 ms units, so the defaults of 20 and
            // 30 ms become 32 and 48.
            get { return CyScanConfiguration.GetApiTime(AdvFastScanInterval, 0.625); }
        }

        public CyIntervalInt AdvReducedScanIntervalApi
        {
            // With the same unit, the default reduced range of 1000 to 10240 ms becomes 1600 to
            // 16384.
            get { return CyScanConfiguration.GetApiTime(AdvReducedScanInterval, 0.625); }
        }

        public ushort AdvIntervalApi
        {
            get { return CyScanConfiguration.GetApiTime(AdvInterval, 0.625); }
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
        public CyIntervalInt ConnectionIntervalApi
        {
            // Uses 1.25 ms units, so the default range of 7.5 to 50 ms becomes 6 to 40.
            get { return GetApiTime(ConnectionInterval, 1.25); }
        }

        public ushort ConnectionTimeoutApi
        {
            get { return GetApiTime(ConnectionTimeout, 10); }
        }

        /// <summary>
        /// Divides a millisecond value by the unit size and rounds to the nearest integer.
        /// Math.Round's default rule sends exact halves to the even neighbour, so 2.5 units becomes
        /// 2 and 3.5 becomes 4.
        /// </summary>
        public static ushort GetApiTime(double value, double multiplier)
        {
            return (ushort)Math.Round(value / multiplier);
        }

        public static CyIntervalInt GetApiTime(CyInterval value, double multiplier)
        {
            // Converts the minimum and maximum separately with the same unit and returns a new
            // integer interval. The source interval is left unchanged.
            return new CyIntervalInt(GetApiTime(value.Minimum, multiplier), GetApiTime(value.Maximum, multiplier));
        }

        #endregion

        public bool IsAdvIntervalEnabled
        {
            // Returns false only for CONNECTABLE_HIGH_DIRECTED. Every other advertising type
            // reports the interval setting as applicable.
            get { return AdvType != CyEAdvertisingType.CONNECTABLE_HIGH_DIRECTED; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Every instance starts from the defaults below. XML deserialization calls this
        /// constructor and then overwrites whatever values the document contains.
        /// </summary>
        public CyAdvertisementConfiguration()
        {
            InitAdvertisementParameters();
            InitConnectionParameters();
        }

        #endregion

        /// <summary>Initializes default values for Advertisement mode.</summary>
        public void InitAdvertisementParameters()
        {
            m_advFastScanInterval = new CyInterval();
            m_advReducedScanInterval = new CyInterval();
            // Timeouts are in seconds. The Api getters pass them on unchanged unless they exceed
            // 32767.
            m_advFastTimeout = 30; // sec
            m_advReducedTimeout = 150; // sec
            // Interval ends are in milliseconds and are later converted into 0.625 ms units.
            m_advFastScanInterval.Minimum = 20;// ms
            m_advFastScanInterval.Maximum = 30;// ms
            m_advReducedScanInterval.Minimum = 1000; // ms
            m_advReducedScanInterval.Maximum = 10240; // ms
            m_enableReducedAdvertising = true;
            m_advChannelType = CyEAdvChannelMap.ALL;
            m_advDiscoveryMode = CyEDiscoveryMode.LIMITED;
            m_advType = CyEAdvertisingType.CONNECTABLE_UNDIRECTED;
            m_advFilterPolicy = CyEAdvFilterPolicy.SCAN_REQUEST_ANY_CONNECT_REQUEST_ANY;
        }

        /// <summary>Initializes default connection parameters.</summary>
        public void InitConnectionParameters()
        {
            // A new interval object is created on each call, so anyone still holding the previous
            // ConnectionInterval reference keeps the old values.
            m_connectionInterval = new CyInterval();
            m_connectionInterval.Minimum = 7.5;                 //ms
            m_connectionInterval.Maximum = 50;                  //ms
            m_connectionSlaveLatency = 0;
            m_connectionTimeout = 10000;                        //ms
        }
    }
}
