/*
 * Holds the advertising and connection parameters in milliseconds; the constructor fills them with
 * defaults through InitAdvertisementParameters and InitConnectionParameters. The Api properties
 * turn these times into controller units by dividing by a step and rounding: 0.625 for advertising
 * intervals, 1.25 for the connection interval and 10 for the timeout. Helpers use the advertising
 * type to pick the fast-interval limits and to decide whether the interval applies.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using BLE_v2_20.Controls.Gap;

namespace BLE_v2_20.Profiles
{
    /// <summary>
    /// Represents a GAP Advertisement Parameters.
    /// </summary>
    public class CyAdvertisementConfiguration
    {
        public CyAdvertisementConfiguration()
        {
            InitAdvertisementParameters();
            InitConnectionParameters();
        }

        #region Properties

        /// <summary>
        /// Neither Init method sets this, so it starts at the enum's default value.
        /// </summary>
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

        [XmlIgnore]
        public double AdvInterval
        {
            // Midpoint of the fast range: the defaults 20 and 30 give 25. It is derived, so it is
            // not serialized.
            get { return (AdvFastScanInterval.Minimum + AdvFastScanInterval.Maximum)/2; }
        }

        /// <summary>
        /// If the element is missing from the XML, the constructor's true stays. XmlSerializer also
        /// leaves the element out when the value is true.
        /// </summary>
        [DefaultValue(true)]
        public bool EnableReducedAdvertising
        {
            get { return m_enableReducedAdvertising; }
            set { m_enableReducedAdvertising = value; }
        }

        #endregion

        #region API Parameters

        public CyIntervalInt AdvFastScanIntervalApi
        {
            // Uses the scan configuration's GetApiTime, which has the same formula as the one
            // below: 20 and 30 ms become 32 and 48.
            get { return CyScanConfiguration.GetApiTime(AdvFastScanInterval, 0.625); }
        }

        public CyIntervalInt AdvReducedScanIntervalApi
        {
            get { return CyScanConfiguration.GetApiTime(AdvReducedScanInterval, 0.625); }
        }

        public ushort AdvIntervalApi 
        {
            // The 25 ms default midpoint becomes 40.
            get { return CyScanConfiguration.GetApiTime(AdvInterval, 0.625); } 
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
        /// Milliseconds; ConnectionTimeoutApi divides by 10.
        /// </summary>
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

        public static ushort GetApiTime(double value, double multiplier)
        {
            // Divides value by multiplier, rounds to the nearest integer with halves going to
            // even, then casts to ushort: 31 ms at 0.625 gives 49.6, so 50.
            return (ushort)(System.Math.Round(value / multiplier));
        }

        public static CyIntervalInt GetApiTime(CyInterval value, double multiplier)
        {
            // Converts each bound on its own, with no check that Minimum stays at or below
            // Maximum.
            return new CyIntervalInt
            {
                Minimum = GetApiTime(value.Minimum, multiplier),
                Maximum = GetApiTime(value.Maximum, multiplier)
            };
        }

        #endregion

        public bool IsAdvIntervalEnabled
        {
            // False only for CONNECTABLE_HIGH_DIRECTED; every other type enables the interval.
            get { return AdvType != CyEAdvertisingType.CONNECTABLE_HIGH_DIRECTED; }
        }


        /// <summary>
        /// Resets the advertising fields and allocates new CyInterval objects, so references to the
        /// old ones held elsewhere stop following this configuration.
        /// </summary>
        public void InitAdvertisementParameters()
        {
            m_advFastScanInterval = new CyInterval();
            m_advReducedScanInterval = new CyInterval();
            m_advFastTimeout = 30;
            m_advReducedTimeout = 150;
            m_advFastScanInterval.Minimum = 20; //ms
            m_advFastScanInterval.Maximum = 30; //ms
            m_advReducedScanInterval.Minimum = 1000; //ms
            m_advReducedScanInterval.Maximum = 10240; //ms
            m_enableReducedAdvertising = true;
            m_advChannelType = CyEAdvChannelMap.ALL;
            m_advDiscoveryMode = CyEDiscoveryMode.GENERAL;
            m_advType = CyEAdvertisingType.CONNECTABLE_UNDIRECTED;
            m_advFilterPolicy = CyEAdvFilterPolicy.SCAN_REQUEST_ANY_CONNECT_REQUEST_ANY;
        }

        /// <summary>
        /// Uses the same defaults as the scan configuration's connection parameters, and it also
        /// replaces the interval object.
        /// </summary>
        public void InitConnectionParameters()
        {
            m_connectionInterval = new CyInterval();
            m_connectionInterval.Minimum = 7.5; //ms
            m_connectionInterval.Maximum = 50; //ms
            m_connectionSlaveLatency = 0;
            m_connectionTimeout = 10000; //ms
        }

        public decimal GetAdvIntervalMinFast()
        {
            decimal res;
            // NON_CONNECTABLE and SCANNABLE get a lower bound of 100. Any other type gets 20,
            // which matches the default fast minimum.
            switch (AdvType)
            {
                // from BLE Spec v4.2, Vol 2, Part E, Section 7.8.5
                case CyEAdvertisingType.NON_CONNECTABLE:
                case CyEAdvertisingType.SCANNABLE:
                    res = 100;
                    break;
                default:
                    res = 20;
                    break;
            }

            return res;
        }

        public decimal GetAdvIntervalMaxFastDefault()
        {
            decimal res;
            // Same split as GetAdvIntervalMinFast: 150 for NON_CONNECTABLE and SCANNABLE,
            // otherwise 30, which is the default fast maximum.
            switch (AdvType)
            {
                case CyEAdvertisingType.NON_CONNECTABLE:
                case CyEAdvertisingType.SCANNABLE:
                    res = 150;
                    break;
                default:
                    res = 30;
                    break;
            }

            return res;
        }

        #region Variables

        private CyEScanOperationMode m_advScanMode;
        private CyInterval m_advFastScanInterval;
        private CyInterval m_advReducedScanInterval;
        private CyEDiscoveryMode m_advDiscoveryMode;
        private CyEAdvertisingType m_advType;
        private CyEAdvFilterPolicy m_advFilterPolicy;
        private CyEAdvChannelMap m_advChannelType;
        private ushort m_advFastTimeout;
        private ushort m_advReducedTimeout;
        private bool m_enableReducedAdvertising;
        private CyInterval m_connectionInterval;
        private int m_connectionSlaveLatency;
        private double m_connectionTimeout;

        #endregion
    }
}
