using System;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;

namespace BLE_v3_10.Profiles
{
    /// <summary>
    /// Advertisement configuration data structure.
    /// </summary>
    public class CyAdvertisementConfiguration
    {
        #region Members

        /// <summary>
        /// Times here are in ms, or in seconds for the timeouts; the *Api properties convert them
        /// into firmware units.
        /// </summary>
        private CyEScanOperationMode m_advScanMode;
        private CyInterval m_advFastScanInterval;
        private CyInterval m_advReducedScanInterval;
        private CyEDiscoveryMode m_advDiscoveryMode;
        private CyEAdvertisingType m_advType;
        private CyEAdvFilterPolicy m_advFilterPolicy;
        private CyEAdvChannelMap m_advChannelType;
        private UInt16 m_advFastTimeout;
        private UInt16 m_advReducedTimeout;
        private bool m_enableReducedAdvertising;
        private CyInterval m_connectionInterval;
        private int m_connectionSlaveLatency;
        private Double m_connectionTimeout;

        #endregion

        #region Properties

        /// <summary>
        /// GAP advertising operation mode. 
        /// </summary>
        public CyEScanOperationMode AdvScanMode
        {
            get { return m_advScanMode; }
            set { m_advScanMode = value; }
        }

        /// <summary>
        /// Fast advertisement interval configuration limits (in ms).
        /// </summary>
        public CyInterval AdvFastScanInterval
        {
            get { return m_advFastScanInterval; }
            set { m_advFastScanInterval = value; }
        }

        /// <summary>
        /// Reduced advertisement interval configuration limits (in ms).
        /// </summary>
        public CyInterval AdvReducedScanInterval
        {
            get { return m_advReducedScanInterval; }
            set { m_advReducedScanInterval = value; }
        }

        /// <summary>
        /// Advertisement discovery mode (automatic, general, limited).
        /// </summary>
        public CyEDiscoveryMode AdvDiscoveryMode
        {
            get { return m_advDiscoveryMode; }
            set { m_advDiscoveryMode = value; }
        }

        /// <summary>
        /// Advertisement type (connectable, connectable directed, non-connectable. scannable).
        /// </summary>
        public CyEAdvertisingType AdvType
        {
            get { return m_advType; }
            set { m_advType = value; }
        }

        /// <summary>
        /// Advertisement filter policy (any, connection filtered, scan filtered, both filtered).
        /// </summary>
        public CyEAdvFilterPolicy AdvFilterPolicy
        {
            get { return m_advFilterPolicy; }
            set { m_advFilterPolicy = value; }
        }

        /// <summary>
        /// Advertisement channel map.
        /// </summary>
        public CyEAdvChannelMap AdvChannelMap
        {
            get { return m_advChannelType; }
            set { m_advChannelType = value; }
        }

        /// <summary>
        /// Advertising fast mode duration. 
        /// Time in seconds or UInt16.MaxValue = BELMERIX_GAP_ADV_MODE_TIMEOUT_DISABLE, after which, for
        ///  connectable advertisings, stack switches from fast to slow advertising
        /// or for non connectable advertising, device stops advertising.
        /// </summary>
        public UInt16 AdvFastTimeout
        {
            get { return m_advFastTimeout; }
            set { m_advFastTimeout = value; }
        }

        /// <summary>
        /// Advertising slow mode duration.
        /// Time in seconds or UInt16.MaxValue = BELMERIX_GAP_ADV_MODE_TIMEOUT_DISABLE after which
        /// stack stops advertising.
        /// </summary>
        public UInt16 AdvReducedTimeout
        {
            get { return m_advReducedTimeout; }
            set { m_advReducedTimeout = value; }
        }

        /// <summary>
        /// Property for compatibility purpose only - < BLE2.10. Holds arithmetic average of fast
        /// adv. interval values - @BelmeRixAdvertisementConfiguration.AdvFastScanInterval .
        /// </summary>
        [XmlIgnore]
        public double AdvInterval
        {
            // For example, the defaults 20 and 30 ms give 25 ms. Throws NullReferenceException if
            // AdvFastScanInterval is null.
            get { return (m_advFastScanInterval.Minimum + m_advFastScanInterval.Maximum) / 2.0; }
        }

        /// <summary>
        /// Flag indicating whether the reduced power operation is enabled or not.
        /// </summary>
        [DefaultValue(true)]
        public bool EnableReducedAdvertising
        {
            get { return m_enableReducedAdvertising; }
            set { m_enableReducedAdvertising = value; }
        }

        /// <summary>
        /// Fast advertisement interval configuration limits (in 0.625ms multiplicities).
        /// </summary>
        public CyIntervalInt AdvFastScanIntervalApi
        {
            // For example, 20 and 30 ms become 32 and 48 units of 0.625 ms.
            get { return CyScanConfiguration.GetApiTime(AdvFastScanInterval, 0.625); }
        }

        /// <summary>
        /// Reduced advertisement interval configuration limits (in 0.625ms multiplicities).
        /// </summary>
        public CyIntervalInt AdvReducedScanIntervalApi
        {
            get { return CyScanConfiguration.GetApiTime(AdvReducedScanInterval, 0.625); }
        }

        /// <summary>
        /// Property for compatibility purpose only - < BLE2.10. Holds arithmetic average of fast
        /// adv. interval values - @BelmeRixAdvertisementConfiguration.AdvFastScanInterval -
        /// including conversion into 0.625ms multiplicities.
        /// </summary>
        public UInt16 AdvIntervalApi
        {
            // 25 ms / 0.625 = 40.
            get { return CyScanConfiguration.GetApiTime(AdvInterval, 0.625); }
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
            // For example, 7.5 and 50 ms become 6 and 40 units of 1.25 ms.
            get { return GetApiTime(ConnectionInterval, 1.25); }
        }

        /// <summary>
        /// Connection supervision timeout (in 10ms multiplicities).
        /// </summary>
        public UInt16 ConnectionTimeoutApi
        {
            // The default of 10000 ms becomes 1000.
            get { return GetApiTime(ConnectionTimeout, 10); }
        }


        #endregion

        /// <summary>
        /// Converter of a time value into API-required one.
        /// Time value is rounded to the closest API-coded value.
        /// </summary>
        /// <param name="value">Time value to convert.</param>
        /// <param name="multiplier">Time value multiplier. This multiplier
        /// has to be selected for the appropriate time value range according to API documentation.
        /// </param>
        /// <returns>Time value represented in API-compatible type.</returns>
        public static UInt16 GetApiTime(double value, double multiplier)
        {
            // Math.Round uses banker's rounding, so 2.5 becomes 2. Unchecked, the cast wraps
            // values above 65535, and a negative value becomes a large number.
            return (UInt16)Math.Round(value/multiplier);
        }

        /// <summary>
        /// Converter of a time interval into API-required one.
        /// Time interval is rounded to the closest API-coded values.
        /// </summary>
        /// <param name="value">Time interval to convert.</param>
        /// <param name="multiplier">Time interval multiplier. This multiplier
        /// has to be the same for both values in interval and has to be selected
        /// for the appropriate time value range according to API documentation.
        /// </param>
        /// <returns>Time interval represented in API-compatible type.</returns>
        public static CyIntervalInt GetApiTime(CyInterval value, double multiplier)
        {
            return new CyIntervalInt(GetApiTime(value.Minimum, multiplier), GetApiTime(value.Maximum, multiplier));
        }

        /// <summary>
        /// Indicates whether advertisement interval is enabled or it has
        /// to be disabled due to configuration options.
        /// </summary>
        public bool IsAdvIntervalEnabled
        {
            // High duty cycle directed advertising uses no configured interval, so the interval is
            // reported as disabled for that type.
            get { return AdvType != CyEAdvertisingType.CONNECTABLE_HIGH_DIRECTED; }
        }

        #region Constructors and Initializers

        /// <summary>
        /// Builds the default advertising and connection parameters so that no interval is null.
        /// </summary>
        public CyAdvertisementConfiguration()
        {
            InitAdvertisementParameters();
            InitConnectionParameters();
        }

        /// <summary>
        /// Initializes advertisement parameters to default values.
        /// </summary>
        public void InitAdvertisementParameters()
        {
            m_advFastScanInterval = new CyInterval();
            m_advReducedScanInterval = new CyInterval();
            // The timeouts are in seconds; UInt16.MaxValue means no timeout.
            m_advFastTimeout = 30;
            m_advReducedTimeout = 150;
            m_advFastScanInterval.Minimum = 20;
            m_advFastScanInterval.Maximum = 30;
            m_advReducedScanInterval.Minimum = 1000;
            m_advReducedScanInterval.Maximum = 10240;
            m_enableReducedAdvertising = true;
            m_advChannelType = CyEAdvChannelMap.ALL;
            m_advDiscoveryMode = CyEDiscoveryMode.GENERAL;
            m_advType = CyEAdvertisingType.CONNECTABLE_UNDIRECTED;
            m_advFilterPolicy = CyEAdvFilterPolicy.SCAN_REQUEST_ANY_CONNECT_REQUEST_ANY;
        }

        /// <summary>
        /// Initializes connection parameters to default values.
        /// </summary>
        public void InitConnectionParameters()
        {
            m_connectionInterval = new CyInterval();
            m_connectionInterval.Minimum = 7.5;
            m_connectionInterval.Maximum = 50;
            m_connectionSlaveLatency = 0;
            m_connectionTimeout = 10000;
        }

        #endregion

        /// <summary>
        /// Lower bound of the fast interval in ms: 100 for non-connectable or scannable
        /// advertising, otherwise 20.
        /// </summary>
        public decimal GetAdvIntervalMinFast()
        {
            if (m_advType == CyEAdvertisingType.NON_CONNECTABLE || m_advType == CyEAdvertisingType.SCANNABLE)
            {
                return new decimal(100);
            }
            else
            {
                return new decimal(20);
            }
        }

        /// <summary>
        /// Default upper bound of the fast interval in ms: 150 for non-connectable or scannable
        /// advertising, otherwise 30.
        /// </summary>
        public decimal GetAdvIntervalMaxFastDefault()
        {
            if (m_advType == CyEAdvertisingType.NON_CONNECTABLE || m_advType == CyEAdvertisingType.SCANNABLE)
            {
                return new decimal(150);
            }
            else
            {
                return new decimal(30);
            }
        }
    }
}
