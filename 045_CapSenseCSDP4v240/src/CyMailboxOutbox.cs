/*
 * Three plain data holders describe one reading from a device: CyMailboxOutbox carries per-sensor
 * measurements plus a creation time, CyMailboxOutboxSettingsFirstRead carries per-sensor and
 * per-layer tuning bytes, and CyMailboxOutboxSettings carries per-widget thresholds. Each
 * constructor sizes its arrays from the counts passed in, and the properties expose those arrays
 * directly, so callers read and write elements in place. A setter can swap in an array of any
 * length, so array sizes stay consistent with the constructor counts only while callers keep them
 * so. A CyMailboxOutbox is linked to its thresholds only when a caller assigns Settings.
 */
namespace CapSense_CSD_P4_v2_40
{
    // Description: 
    // Each instance of this class is single snapshot of certain type of data, which gets stored in the history object.
    // The history processing and chart drawing code knows how to use the data and build appropriate charts.
    public class CyMailboxOutbox
    {
        // most of the fields are self explanatory from their name
        private System.DateTime m_createdTime;
        /// <summary>
        /// The volatile keyword covers only the array reference held in each field, so reads and
        /// writes of individual elements get no volatile ordering.
        /// </summary>
        private volatile ushort[] m_rawData;
        private volatile ushort[] m_baseLine;
        private volatile ushort[] m_signal;
        private volatile bool[] m_onState;
        private volatile ushort[] m_centroidPosition;
        private volatile byte[] m_mbPositions;
        private volatile byte[] m_gestureId;
        private volatile byte[] m_gestureCount;
        private volatile byte[] m_touchedFingersCount;

        // settings per sensor
        private volatile CyMailboxOutboxSettings m_settings;
        /// Time of the data acquisition (received)
        public System.DateTime CreatedTime
        {
            get { return m_createdTime; }
            set { m_createdTime = value; }
        }

        /// Raw counts
        public ushort[] RawData
        {
            get { return m_rawData; }
            set { m_rawData = value; }
        }

        /// Baseline (noise of signal)
        public ushort[] BaseLine
        {
            get { return m_baseLine; }
            set { m_baseLine = value; }
        }

        /// Signal level
        public ushort[] Signal
        {
            get { return m_signal; }
            set { m_signal = value; }
        }

        /// On/off state
        public bool[] OnState
        {
            get { return m_onState; }
            set { m_onState = value; }
        }

        /// Raw count to position
        public ushort[] CentroidPosition
        {
            get { return m_centroidPosition; }
            set { m_centroidPosition = value; }
        }

        // Mailbox position
        public byte[] MbPositions
        {
            get { return m_mbPositions; }
            set { m_mbPositions = value; }
        }

        // TouchPad Finger Count
        public byte[] TouchedFingersCount
        {
            get { return m_touchedFingersCount; }
            set { m_touchedFingersCount = value; }
        }

        // TouchPad Gesture ID
        public byte[] GestureId
        {
            get { return m_gestureId; }
            set { m_gestureId = value; }
        }

        // TouchPad Gesture Count
        public byte[] GestureCount
        {
            get { return m_gestureCount; }
            set { m_gestureCount = value; }
        }


        // settings per sensor
        public CyMailboxOutboxSettings Settings
        {
            // The constructor never assigns this reference, so it is null until a caller sets it.
            get { return m_settings; }
            set { m_settings = value; }
        }

        /// <summary>
        /// The four counts size the array groups independently, for example sscount 8, centroids 2,
        /// mbCount 0 and touchpadGesturesCount 1 give four 8-element arrays, one 2-element array,
        /// an empty array and three 1-element arrays. A zero count gives an empty array and a
        /// negative count makes the allocation throw.
        /// </summary>
        public CyMailboxOutbox(int sscount, int centroids, int mbCount, int touchpadGesturesCount)
        {
            // The timestamp is local time taken at construction, and the CreatedTime setter can
            // overwrite it later.
            m_createdTime = System.DateTime.Now;

            m_rawData = new ushort[sscount];
            m_baseLine = new ushort[sscount];
            m_signal = new ushort[sscount];
            m_onState = new bool[sscount];

            m_centroidPosition = new ushort[centroids];
            m_mbPositions = new byte[mbCount];

            m_touchedFingersCount = new byte[touchpadGesturesCount];
            m_gestureId = new byte[touchpadGesturesCount];
            m_gestureCount = new byte[touchpadGesturesCount];
        }
    }

    /// <summary>
    /// The five tuning arrays come in three size groups, two per sensor, two per layer and one per
    /// widget.
    /// </summary>
    public class CyMailboxOutboxSettingsFirstRead
    {
        private volatile byte[] m_idac1Value;
        private volatile byte[] m_idac2Value;
        private volatile byte[] m_analogSwitchDivider;
        private volatile byte[] m_modulatorDivider;
        private volatile byte[] m_scanResolution;
        /// <summary>
        /// Defaults to false after construction and changes only when a caller assigns Updated.
        /// </summary>
        private volatile bool m_updated;

        public byte[] Idac1Value
        {
            get { return m_idac1Value; }
            set { m_idac1Value = value; }
        }

        public byte[] Idac2Value
        {
            get { return m_idac2Value; }
            set { m_idac2Value = value; }
        }

        public byte[] AnalogSwitchDivider
        {
            get { return m_analogSwitchDivider; }
            set { m_analogSwitchDivider = value; }
        }

        public byte[] ModulatorDivider
        {
            get { return m_modulatorDivider; }
            set { m_modulatorDivider = value; }
        }

        public byte[] ScanResolution
        {
            get { return m_scanResolution; }
            set { m_scanResolution = value; }
        }

        public bool Updated
        {
            get { return m_updated; }
            set { m_updated = value; }
        }


        /// <summary>
        /// Scan resolution gets one slot for each widget in both counts combined, for example
        /// widgetCHSLCount 3 and m_widgetsGenericCount 2 give five entries.
        /// </summary>
        public CyMailboxOutboxSettingsFirstRead(int widgetCHSLCount, int ssCount, int totalSSLayers, int m_widgetsGenericCount)
        {
            m_idac1Value = new byte[ssCount];
            m_idac2Value = new byte[ssCount];
            m_analogSwitchDivider = new byte[totalSSLayers];
            m_modulatorDivider = new byte[totalSSLayers];
            m_scanResolution = new byte[widgetCHSLCount + m_widgetsGenericCount];
        }
    }

    public class CyMailboxOutboxSettings
    {
        /// <summary>
        /// Equals the number of per-widget arrays this class holds.
        /// </summary>
        public const int NUM_PARAMS = 3;

        private volatile int[] m_fingerThreshold;
        private volatile int[] m_noiseThreshold;
        private volatile int[] m_hysteresis;


        public int[] FingerThreshold
        {
            get { return m_fingerThreshold; }
            set { m_fingerThreshold = value; }
        }

        public int[] NoiseThreshold
        {
            get { return m_noiseThreshold; }
            set { m_noiseThreshold = value; }
        }

        public int[] Hysteresis
        {
            get { return m_hysteresis; }
            set { m_hysteresis = value; }
        }


        /// <summary>
        /// All three threshold arrays share one length, so an index into any of them refers to the
        /// same widget.
        /// </summary>
        public CyMailboxOutboxSettings(int widgetCHSLCount)
        {
            m_fingerThreshold = new int[widgetCHSLCount];
            m_noiseThreshold = new int[widgetCHSLCount];
            m_hysteresis = new int[widgetCHSLCount];
        }
    }
}
