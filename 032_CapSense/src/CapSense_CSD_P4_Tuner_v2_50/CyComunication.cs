/*
 * Runs the data exchange between the tuner and a CapSense component through the mailbox buffer of
 * an ICyTunerCommApi_v2. GetProperties must run first: from the design settings it works out the
 * expected packet length, the size of the writable inbox at the end of the buffer and the address
 * where that inbox starts. StartStopReading connects and starts Reading on a new STA thread.
 * Reading checks the header and the checksum once, then loops: it either posts sensor or gesture
 * and filter settings when MakeWrite asks for them, or decodes each ready packet into a
 * CyMailboxOutbox. Decoded packets go into shared queues and fields that other threads read, so
 * most fields are volatile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using CapSense_CSD_P4_v2_50;
using NorleNo.Extensions.Tuner;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    /// <summary>
    /// Holds the layout values for one session. ReadData and WriteData add every nonzero return
    /// code to m_errorCounter, and Reading leaves its loop once that total reaches MAX_ERROR_VALUE,
    /// so one exception (worth 50) or many small errors end the session.
    /// </summary>
    public class CyComunication
    {
        /// <summary>
        /// Offset of status flag byte in write buffer (flag MSB)
        /// </summary>
        private const byte FLAG_OFFSET = 1;
        /// <summary>
        /// Flag is set in the write buffer if the data from .cydsx
        /// should be written to the BLOCK
        /// </summary>
        private const byte TMG_PROPS_CODE = 0xFF;

        /// <summary>
        /// Offset of data block size bits in write buffer
        /// </summary>
        private const byte SIZE_MSB_OFFSET = 3;
        /// <summary>
        /// Number of bytes to read one time
        /// </summary>
        private const int HEAD_READ = 4;
        
        /// <summary>
        /// Centroid position size in bytes
        /// </summary>
        private const byte CENTROID_SIZE = 2;
        private const byte GESTURE_ID_SIZE = 1;
        /// <summary>
        /// Signal size for one sensor in bytes
        /// </summary>
        private const byte SIGNAL_SIZE = 1;
        /// <summary>
        /// Baseline size for one sensor in bytes
        /// </summary>
        private const byte BASELINE_SIZE = 2;
        /// <summary>
        /// Raw data size for one sensor in bytes
        /// </summary>
        private const byte RAW_DATA_SIZE = 2;
        private const byte NUM_TOUCHED_FINGERS_SIZE = 1;
        /// <summary>
        /// Checksum size in bytes
        /// </summary>
        private const byte CHECKSUM_SIZE = 2;
        /// <summary>
        /// Data block base size in bytes
        /// </summary>
        private const byte TMG_BASE_SIZE = 1;
        /// <summary>
        /// Byte counts that GetProperties adds to m_inTMGBoxSize for each enabled feature. Each
        /// must match the number of bytes that Reading appends to the TMG write set for that
        /// feature: for example, 18 for clicks is nine 16-bit values written low byte first, and 6
        /// for the adaptive IIR filter is six single bytes.
        /// </summary>
        private const byte XY_ADAPTIVE_IIR_SIZE = 6;
        private const byte CLICK_GEST_SIZE = 18;
        private const byte ZOOM_GEST_SIZE = 4;
        private const byte ONE_FINGER_SCROLL_GEST_SIZE = 16;
        private const byte TWO_FINGERS_SCROLL_GEST_SIZE = 16;
        private const byte SCROLL_COUNT_SIZE = 1;
        private const byte FLICK_GEST_SIZE = 4;
        private const byte ROTATE_GEST_SIZE = 1;
        private const byte EDGE_SWIPE_GEST_SIZE = 8;

        /// <summary>
        /// Maximum amount of output message to be printed
        /// in the log
        /// </summary>
        private const byte MAX_DEBUG_OUTPUT = 5;
        /// <summary>
        /// Max number returned by ReadData that considered as a serious error
        /// </summary>
        private const byte MAX_ERROR_VALUE = 50;
        /// <summary>
        /// Offset of top bit in status flag
        /// </summary>
        private const byte MSG_HAVE_STATE_BIT = 0x80;
        /// <summary>
        /// Request for data resend flag
        /// </summary>
        private const byte MSG_DATA_RESEND_REQ = 0x40;
        /// <summary>
        /// Flag that indicate that component in not ready for writing new data
        /// </summary>
        private const byte MSG_DATA_NO_WRITE_FLAG = 0x02;
        /// <summary>
        /// Flag that indicate that data is ready
        /// </summary>
        private const byte MSG_DATA_IS_READY = 0x84;
        /// <summary>
        /// Flag that allow make scan of sensors. Used for 
        /// generating of first read packets
        /// </summary>
        private const byte MSG_MAKE_SCAN = 0x04;

        /// <summary>
        /// First available to write byte in the write buffer 
        /// when tuning data is sent to component
        /// </summary>
        private const int IN_PACKET_BASE_NUM = 1;
        /// <summary>
        /// Const part of tuning data size
        /// </summary>
        private const int IN_PACKET_CONST_DATA_NUM = 7;
        /// <summary>
        /// Resizeable part of tuning data size
        /// </summary>
        private const int IN_PACKET_RESIZEABLE_DATA_NUM = 3;               

        /// <summary>
        /// Paket information of first read message            
        /// </summary>
        public volatile CyMailboxOutboxSettingsFirstRead m_bufferWidgetDataFistRead = null;
        /// <summary>
        /// Latest decoded packet, replaced by the reading thread every time a ready packet is
        /// parsed; other threads only see the reference change.
        /// </summary>
        public volatile CyMailboxOutbox m_bufferWidgetData = null;

        /// <summary>
        /// Indicate that data monitoring is in progress
        /// </summary>
        public volatile bool m_isRunning;

        /// <summary>
        /// Reference to the data monitoring thread
        /// </summary>
        private Thread m_thread;
        /// <summary>
        /// Indicate that application is closing
        /// </summary>
        private volatile bool m_isAppClosing;
        /// <summary>
        /// counter of packet for average data rate indication
        /// </summary>
        private volatile uint m_packetCount;
        /// <summary>
        /// Reference to the requested sensor for modifying
        /// </summary>
        private volatile CyScanSlot m_sensorWrite;
        /// <summary>
        /// Amount of information that expected in response after status reading
        /// </summary>
        private volatile int m_desiredPacketSize;

        /// <summary>
        /// Design-time data representation
        /// </summary>
        private CyAPIGenerator m_generator;
        /// <summary>
        /// Make write setting
        /// </summary>
        private volatile CyMakeWrite m_makeWrite;

        /// <summary>
        /// Flag that reflects status of position data monitoring
        /// </summary>
        private volatile bool m_gestureMonitoringActive;

        /// <summary>
        /// Flag that reflects state of Gesture tab
        /// Scroll Sensitivity parameters to be updated only for case of scrolls enabled
        /// </summary>
        private volatile bool m_isScrollEnabled;
        /// <summary>
        /// Address in communication component buffer where should be data for sensor that will be wriiten
        /// </summary>
        private volatile int m_writeIndex;
        /// <summary>
        /// Counter of communication errors that encountered in one session
        /// </summary>
        private volatile int m_errorCounter = 0;
        /// <summary>
        /// Size of packet (amount of data bytes) that is expected to read first time
        /// </summary>
        private volatile int m_firstReadPacketSize;
        /// <summary>
        /// Mask byte number for digitals onState data
        /// </summary>
        private volatile int m_maskCount;
        /// <summary>
        /// Quantity of generic widgets (Matrices and Buttons)
        /// </summary>
        private volatile int m_widgetsGenericCount;
        /// <summary>
        /// Amount of centroids
        /// </summary>
        private volatile int m_centroidsCount;
        /// <summary>
        /// Amount of touch pads with enabled gestures
        /// </summary>
        private volatile int m_touchpadGesturesCount;
        /// <summary>
        /// Number of Matrices and Buttons
        /// </summary>
        private volatile int m_matrixButtonsWidgetCount;


        /// <summary>
        /// Widget resolution in bytes
        /// </summary>
        private volatile byte m_dwordResolution;

        /// <summary>
        /// Counter of debugging messages that have been added in one session
        /// </summary>
        private volatile byte m_counterDebugOutput;

        /// <summary>
        /// Flag indicating that different Analog Switches are used
        /// </summary>
        private volatile bool m_multipleASD;

        /// <summary>
        /// Flag indicating that system go through Idac calibration
        /// </summary>
        private volatile bool m_enableAutoCalibration;

        /// <summary>
        /// Filters mask
        /// </summary>
        private volatile byte m_touchPadFiltersInitialMask;

        /// <summary>
        /// Size of data in communication packet that is relative to the tuning process
        /// </summary>
        private int m_inBoxSize;
        /// <summary>
        /// Size of the block of data that contains sensor parameters
        /// </summary>
        private int m_inSensorBoxSize;
        /// <summary>
        /// Size of block of data dealing with TMG properties
        /// </summary>
        private int m_inTMGBoxSize;
        /// <summary>
        /// Index of first significant data byte in write buffer
        /// </summary>
        private int m_inboxStart;
        /// <summary>
        /// Reference to gesture properties instance
        /// </summary>
        private CyGestures m_gesture;
        /// <summary>
        /// Reference to filters properties instance
        /// </summary>
        private CyTouchpadGestureFilterProperties m_filters;

        /// <summary>
        /// Flag that indicate info should be sent to component that can be used as configuration for write
        /// </summary>
        private volatile int m_noWriteFlag = 2;
        /// <summary>
        /// Quantity of generic and CHSL widgets
        /// </summary>
        private volatile int m_sensorCount = 1;
        /// <summary>
        /// Number of scan slot layers; in Autotune it sizes the per-layer divider bytes that are
        /// read on the first scan.
        /// </summary>
        private volatile int m_totalScanSlotLayers = 1;
        /// <summary>
        /// Computed in GetProperties as all widgets minus the generic ones; it sizes the Autotune
        /// threshold arrays.
        /// </summary>
        private volatile int m_widgetsCHSLCount = 1;
        /// <summary>
        /// Either one or two Idacs; when it is two, a second Idac byte is added to each sensor
        /// write and to the first-read Idac block.
        /// </summary>
        private volatile byte m_idac_count = 1;

        /// <summary>
        /// Decides which optional blocks exist in the packet: the inbox, the no-write byte, the
        /// Autotune thresholds and the first-read tail.
        /// </summary>
        private volatile CyTuningMethodOptions m_tuningMethod = CyTuningMethodOptions.Manual_Tuning;

        /// <summary>
        /// Queue for chart data
        /// </summary>
        public volatile CyCSBuffer<CyMailboxOutbox> m_queueChartData = new CyCSBuffer<CyMailboxOutbox>(505);
        /// <summary>
        /// Queue for log data
        /// </summary>
        public volatile CyCSBuffer<CyMailboxOutbox> m_queueLogData = new CyCSBuffer<CyMailboxOutbox>(505);
        /// <summary>
        /// Queue for SNR data
        /// </summary>
        public volatile CyCSBuffer<CyMailboxOutbox> m_queueSNRData = new CyCSBuffer<CyMailboxOutbox>(505);
        /// <summary>
        /// Queue for GestureMonitoring data
        /// </summary>
        public volatile CyCSBuffer<CyMailboxOutbox> m_queueGesturesData = new CyCSBuffer<CyMailboxOutbox>(105);

        /// <summary>
        /// Receives a copy of each packet's centroid positions, so consumers are unaffected when a
        /// later packet is built.
        /// </summary>
        public volatile CyCSBuffer<List<ushort>> m_queuePositions = new CyCSBuffer<List<ushort>>(105);

        /// <summary>
        /// Static, so it is shared by all instances; it collects connect and disconnect results and
        /// hex dumps of buffer traffic from PrintToOutputBuffer.
        /// </summary>
        public static volatile CyCSBuffer<String> MessageBuffer = 
            new CyCSBuffer<String>(30);

        /// <summary>
        /// Access to communication component
        /// </summary>
        private volatile ICyTunerCommApi_v2 m_comm;

        /// <summary>
        /// Leaves m_comm null. In that state StartStopReading only clears m_isRunning, LaunchConfig
        /// does nothing and GetSummaryInfo returns an empty string.
        /// </summary>
        public CyComunication()
        {
        }

        /// <summary>
        /// Stores the communication interface that every read, write, connect and disconnect goes
        /// through.
        /// </summary>
        public CyComunication(ICyTunerCommApi_v2 comm)
        {
            this.m_comm = comm;
        }

        public Thread Thread
        {
            get { return m_thread; }
            set { m_thread = value; }
        }

        /// <summary>
        /// While true, ShowICyTunerCommApi_v1Error shows no message boxes, so failures during
        /// shutdown are silent.
        /// </summary>
        public bool IsAppClosing
        {
            get { return m_isAppClosing; }
            set { m_isAppClosing = value; }
        }

        public CyMakeWrite MakeWrite
        {
            get { return m_makeWrite; }
            // Setting Write_All_Sensors also resets m_writeIndex to -1. The first pass of the
            // write loop then has no sensor selected and sends the TMG settings; after that it
            // steps through sensors 0 to n-1.
            set 
            {
                m_makeWrite = value;
                if (m_makeWrite == CyMakeWrite.Write_All_Sensors)
                    m_writeIndex = -1;
            }
        }

        /// <summary>
        /// While true, Reading also enqueues each packet into m_queueGesturesData.
        /// </summary>
        public bool GestureMonitoringActive
        {
            get { return m_gestureMonitoringActive; }
            set { m_gestureMonitoringActive = value; }
        }

        /// <summary>
        /// Read by the write branch when MakeWrite is One_Sensor; in Write_All_Sensors mode the
        /// loop overwrites it with each sensor in turn.
        /// </summary>
        public CyScanSlot SensorWrite
        {
            get { return m_sensorWrite; }
            set { m_sensorWrite = value; }
        }

        /// <summary>
        /// Filled by GetProperties; Reading stops the session when the length in the component
        /// header differs from it.
        /// </summary>
        public int DesiredPacketSize
        {
            get { return m_desiredPacketSize; }
            set { m_desiredPacketSize = value; }
        }



        /// <summary>
        /// Must be called before Reading starts. It caches the generator, the filters and the
        /// gestures, then computes all layout sizes. A null generator returns at once and leaves
        /// the earlier values in place. Null filters or gestures leave the TMG box size untouched,
        /// so no TMG block is sized or written.
        /// </summary>
        public void GetProperties(CyAPIGenerator generator,
            CyTouchpadGestureFilterProperties filters, CyGestures gesture)
        {
            if (generator == null)
                return;            
            m_generator = generator;
            m_filters = filters;
            m_gesture = gesture;

            m_sensorCount = generator.m_listSS.Count;
            m_totalScanSlotLayers = generator.m_totalScanSlotLayers;            
            m_widgetsGenericCount = m_generator.GetWidgetCount(CyWidgetAPITypes.Generic);
            m_widgetsCHSLCount = m_generator.m_listWidget.Count - m_widgetsGenericCount;
            m_centroidsCount = generator.m_numberOfCentroids;
            // The TouchPad widget count is halved here; the result sizes the per-touchpad
            // finger-count, gesture-id and scroll-count arrays in each packet.
            m_touchpadGesturesCount = m_generator.GetWidgetCount(CyWidgetAPITypes.TouchPad) / 2; 
            m_matrixButtonsWidgetCount = generator.GetWidgetCount(CyWidgetAPITypes.MatrixAndButton);
            m_tuningMethod = generator.m_settings.TuningMethod;
            m_multipleASD = generator.m_settings.m_multipleASD;
            m_idac_count = generator.m_settings.IdacCount;
            m_enableAutoCalibration = generator.m_settings.EnableAutoCalibration;
            if (m_filters != null)
            {
                m_touchPadFiltersInitialMask = m_generator.m_touchPadFiltersInitialMask;
            }
            m_isScrollEnabled = m_generator.m_settings.Gestures.OneFingerScrollsEnabled ||
                               m_generator.m_settings.Gestures.TwoFingerScrollsEnabled;
            // m_dwordResolution is 0 for 8-bit and 1 otherwise. It serves both as the extra byte
            // count of the threshold fields and as the multiplier that discards the high byte in
            // 8-bit mode.
            m_dwordResolution = generator.m_settings.m_widgetResolution == CyWidgetResolution.Eight_Bit ? 
                (byte)0 : (byte)1;
            // This is the sensor settings block that Reading writes after the index byte. With one
            // Idac and 8-bit resolution it is 1 + 7 + 3×1 = 11 bytes; with 16-bit resolution it is
            // 1 + 7 + 3×2 = 14 bytes, because finger threshold, noise threshold and hysteresis
            // each gain a high byte.
            m_inSensorBoxSize = (byte)(m_idac_count + IN_PACKET_CONST_DATA_NUM + 
                                (IN_PACKET_RESIZEABLE_DATA_NUM * (m_dwordResolution + 1)));


            // Sums the feature sizes in the same set of features that the TMG write branch
            // serializes. If one side changes without the other, the TMG data no longer ends
            // exactly at the last inbox byte.
            if ((m_gesture != null) && (m_filters != null))
            {
                if (m_touchPadFiltersInitialMask > 0)
                    m_inTMGBoxSize = TMG_BASE_SIZE;
                if (m_filters.AdaptiveIIRFilter == CyEnDis.Enabled)
                    m_inTMGBoxSize += XY_ADAPTIVE_IIR_SIZE;
                if (m_generator.m_settings.Gestures.ClicksEnabled)
                    m_inTMGBoxSize += CLICK_GEST_SIZE;
                if (m_generator.m_settings.Gestures.ZoomEnabled)
                    m_inTMGBoxSize += ZOOM_GEST_SIZE;
                if (m_generator.m_settings.Gestures.OneFingerScrollsEnabled)
                    m_inTMGBoxSize += ONE_FINGER_SCROLL_GEST_SIZE;
                if (m_generator.m_settings.Gestures.TwoFingerScrollsEnabled)
                    m_inTMGBoxSize += TWO_FINGERS_SCROLL_GEST_SIZE;
                if (m_generator.m_settings.Gestures.FlicksEnabled)
                    m_inTMGBoxSize += FLICK_GEST_SIZE;
                if (m_generator.m_settings.Gestures.RotateEnabled)
                    m_inTMGBoxSize += ROTATE_GEST_SIZE;
                if (m_generator.m_settings.Gestures.EdgeSwipesEnabled)
                    m_inTMGBoxSize += EDGE_SWIPE_GEST_SIZE;
            }
            // The inbox is the writable tail of the buffer: one leading byte (the sensor index or
            // TMG_PROPS_CODE) followed by the sensor box and/or the TMG box. Off has no inbox.
            // Autotune has an inbox only for touchpad gestures, because sensor settings are not
            // written in that mode.
            switch (m_tuningMethod)
            {
                case CyTuningMethodOptions.Off:
                    m_inBoxSize = 0;
                    break;
                case CyTuningMethodOptions.Manual_Tuning:
                    m_inBoxSize = IN_PACKET_BASE_NUM +
                                  m_inSensorBoxSize + System.Convert.ToByte(m_touchpadGesturesCount > 0) * m_inTMGBoxSize;
                    break;
                case CyTuningMethodOptions.Autotune:
                    m_inBoxSize = m_touchpadGesturesCount > 0 ?
                        IN_PACKET_BASE_NUM + System.Convert.ToByte(m_touchpadGesturesCount > 0) * m_inTMGBoxSize : 0;
                    break;
            }
            // sizeBytes is the single no-write status byte. It exists under the same condition
            // that Reading uses to read it: Manual_Tuning, or any tuning method other than Off
            // when touchpad gestures exist.
            int sizeBytes = (m_touchpadGesturesCount > 0) ?
                System.Convert.ToByte(m_tuningMethod != CyTuningMethodOptions.Off) : System.Convert.ToByte(m_tuningMethod == CyTuningMethodOptions.Manual_Tuning);
            // Number of first-read Idac bytes outside Autotune: the sensor count times the Idac
            // count, and only when auto calibration is on. For example, 10 sensors with one Idac
            // gives 10; with calibration off it is 0.
            int ssTuningDataSize = m_sensorCount * (m_idac_count * System.Convert.ToByte(m_tuningMethod != CyTuningMethodOptions.Autotune) *
                                                   System.Convert.ToByte(m_enableAutoCalibration));

            // One bit per sensor, rounded up to whole bytes: 10 sensors give (9 / 8) + 1 = 2
            // bytes, and 8 sensors give 1 byte.
            m_maskCount = (byte)((m_sensorCount - 1) / 8) + 1;

            // The constant 3 plus 2 (the checksum) and the per-sensor 1 + res + 2 + 2 bytes cover
            // the rest of the buffer. Worked example: 10 sensors, 8-bit, Manual_Tuning, one Idac,
            // auto calibration on, no centroids or touchpads, two matrix/button widgets. That
            // gives 3 + 2 + 0 + 2 + 2 + 1 + 10×5 = 60, plus an inbox of 1 + 11 = 12, for 72 before
            // the first-read tail is added.
            m_desiredPacketSize = (3 + m_maskCount +
                m_centroidsCount * CENTROID_SIZE +
                m_matrixButtonsWidgetCount +
                2 + sizeBytes + m_sensorCount * (SIGNAL_SIZE + m_dwordResolution + BASELINE_SIZE + RAW_DATA_SIZE)) + m_inBoxSize;

            // Touchpads add 2 more bytes, plus 1 if either scroll gesture is enabled; this matches
            // the per-touchpad scroll count that Reading reads only when scrolls are on.
            if (m_touchpadGesturesCount > 0)
            {
                m_desiredPacketSize += 2;

                if (m_generator.m_settings.Gestures.OneFingerScrollsEnabled 
                    || m_generator.m_settings.Gestures.TwoFingerScrollsEnabled) m_desiredPacketSize += 1;
            }

            // In Autotune the first-read tail holds the settings the component chose, and the
            // packet also carries the finger threshold, noise threshold and hysteresis for each
            // CHSL widget, at 1 or 2 bytes each.
            if (m_tuningMethod == CyTuningMethodOptions.Autotune)
            {
                m_firstReadPacketSize = m_widgetsCHSLCount +
                                        m_widgetsGenericCount + m_totalScanSlotLayers * 4;
                m_desiredPacketSize += m_firstReadPacketSize + m_widgetsCHSLCount * IN_PACKET_RESIZEABLE_DATA_NUM * (m_dwordResolution + 1);
            }
            else
            {
                // Outside Autotune the first-read tail is just the Idac block. In the example 72 +
                // 10 = 82 becomes the expected length.
                m_firstReadPacketSize = ssTuningDataSize;
                m_desiredPacketSize += m_firstReadPacketSize;
            }

            // The inbox start is the address of the first byte after the readable part. In the
            // example it is 82 − 12 + 1 = 71: bytes 0..68 are header and data, 69..70 are the
            // checksum, and 71..82 are the inbox, so the buffer holds length + 1 bytes.
            m_inboxStart = (m_desiredPacketSize - m_inBoxSize) + IN_PACKET_BASE_NUM;
        }

        /// <summary>
        /// Returns the number of packets decoded since the previous call and resets the counter, so
        /// a caller polling at a fixed interval gets a packet rate.
        /// </summary>
        public UInt32 GetPacketsCount() 
        {
            UInt32 packetsCount = m_packetCount;
            m_packetCount = 0;
            return packetsCount; 
        }

        /// <summary>
        /// Opens the communication component's own configuration dialog; errors are reported by a
        /// message box rather than thrown.
        /// </summary>
        public void LaunchConfig(IWin32Window owner)
        {
            if (m_comm != null)
            {
                try
                {
                    m_comm.ConfigureCommunications(owner);
                }
                catch (System.Exception ex)
                {
                    ShowICyTunerCommApi_v1Error(ex, "ConfigureCommunications");
                }
            }
        }

        public string GetSummaryInfo()
        {
            if (m_comm == null)
            {
                return string.Empty;
            }
            return m_comm.SummaryInfo;
        }

        /// <summary>
        /// COMMUNICATION BLOCK BEGIN
        /// </summary>
        /// <returns>Result of Connecting operation</returns>
        public int Connect()
        {
            // Stays -1 when the call throws; that includes a null m_comm, because the exception is
            // caught here.
            int result = -1;
            try
            {
                result = m_comm.Connect();
            }
            catch (Exception ex)
            {
                ShowICyTunerCommApi_v1Error(ex, "Connect");
            }
            // Every attempt, failed or not, logs its result code to the shared message buffer.
            MessageBuffer.Enqueue(QuameRaResources.ConnectMsg + result.ToString());
            return result;
        }

        /// <summary>
        /// Disconnecting of communication component
        /// </summary>
        /// <returns>Result of Disconnecting</returns> 
        public int Disconnect()
        {
            int result = -1;

            try
            {
                result = m_comm.Disconnect();
            }
            catch (Exception ex)
            {
                ShowICyTunerCommApi_v1Error(ex, "Disconnect");
            }
            MessageBuffer.Enqueue(QuameRaResources.DisconnectMsg + result.ToString());
            return result;
        }

        /// <summary>
        ///  Reading data block from communication component buffer
        /// </summary>
        /// <param name="addr">Address of data in buffer</param>
        /// <param name="data">Substrate for reading data</param>
        /// <returns>Number that indicates successful of reading</returns>
        public int ReadData(Int32 addr, ref byte[] data)
        {
            // The number of bytes read is the current length of the caller's array, so the caller
            // sizes the array to choose how much of the buffer to fetch, always from the given
            // address.
            int result = -1;

            try
            {
                result = m_comm.ReadData(addr, ref data, data.Length);
            }
            catch (Exception ex)
            {
                ShowICyTunerCommApi_v1Error(ex, "ReadData");
                // An exception counts as MAX_ERROR_VALUE, so one failure alone makes
                // m_errorCounter reach the limit and ends the Reading loop.
                result = MAX_ERROR_VALUE;
            }

            PrintToOutputBuffer(addr, data, result, QuameRaResources.ReadDataMsg);
            // A return of 0 adds nothing; any other code adds to the session error total that
            // Reading checks on every pass.
            m_errorCounter += result;
            return result;
        }

        /// <summary>
        /// Write data block into communication component buffer
        /// </summary>
        /// <param name="addr">Address of location in buffer</param>
        /// <param name="data">Bytes that should be written</param>
        /// <returns>Number that indicates successful of writing</returns>
        public int WriteData(Int32 addr, byte[] data)
        {
            // The buffer is written starting at addr with the full length of data; Reading uses
            // this for single flag bytes as well as whole setting blocks.
            int result = -1;

            try
            {
                result = m_comm.WriteData(addr, data, data.Length);
            }
            catch (Exception ex)
            {
                ShowICyTunerCommApi_v1Error(ex, "WriteData");
                result = MAX_ERROR_VALUE;
            }

            PrintToOutputBuffer(addr, data, result, QuameRaResources.WriteDataMsg);
            m_errorCounter += result;
            return result;
        }


        /// <summary>
        /// Shows the failing API method name and the exception text unless the application is
        /// closing.
        /// </summary>
        private void ShowICyTunerCommApi_v1Error(Exception ex, string func)
        {
            if (!m_isAppClosing)
            {
                MessageBox.Show(string.Format(QuameRaResources.ErrICyTunerCommApi_v1, func, ex.Message),
                    CyCSParameters.GetNamespace(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Dumps every byte in hex whenever the operation failed or monitoring is not running.
        /// While running, only the first five successful operations are dumped, then one
        /// intermediate notice is logged, then only errors appear. The counter stops at 0xFF, so it
        /// cannot wrap back under the limit during a long session.
        /// </summary>
        private void PrintToOutputBuffer(int addr, byte[] data, int err, string op)
        {
            // Out data to OutputBox
            if ((err != 0) || !m_isRunning || m_counterDebugOutput < MAX_DEBUG_OUTPUT)
            {
                string readedStr = string.Empty;
                for (int j = 0; j < data.Length; j++)
                {
                    readedStr += data[j].ToString("X") + " ";
                }
                MessageBuffer.Enqueue(String.Format(op, err, addr, readedStr));
            }
            else if (m_counterDebugOutput == MAX_DEBUG_OUTPUT)
            {
                MessageBuffer.Enqueue(QuameRaResources.IntermediateMsg);
            }

            // Counting happens only while monitoring runs; Reading resets the counter to 0 at the
            // start of each session.
            if (m_isRunning && m_counterDebugOutput != 0xFF)
            {
                m_counterDebugOutput++;
            }
        
        }
        /// <summary>
        /// Start or stop of the process of the component data monitoring
        /// </summary>
        /// <param name="start">Start or stop of monitoring data</param>
        public void StartStopReading(bool start)
        {

            // Without a communication interface, monitoring can never start.
            if (m_comm == null)
            {
                m_isRunning = false;
                return;
            }

            m_isRunning = !m_isRunning;
            // Stopping only clears m_isRunning. The Reading loop sees it on its next pass, leaves,
            // and disconnects by itself.
            m_isRunning = start;
            if (m_isRunning)
            {
                // Connect must return 0; any other result, including -1 from an exception, cancels
                // the start and shows the failure dialog.
                if (Connect() != 0)
                {
                    m_isRunning = false;
                    MessageBox.Show(QuameRaResources.ConnectFailMsg, CyCSParameters.GetNamespace(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // A thread left from an earlier session is aborted before a new one is created, so
                // only one Reading loop uses the buffer at a time.
                if (m_thread != null)
                {
                    m_thread.Abort();
                }

                m_thread = new Thread(Reading);
                //So that we can drag forms while running
                m_thread.SetApartmentState(ApartmentState.STA);
                //Start data monitoring
                m_thread.Start();
            }
        }

        /// <summary>
        /// Main procedure of data exchange
        /// </summary>
        public void Reading()
        {
            // Runs on the monitoring thread. It resets the session counters and empties the output
            // queues, validates the component once, and then loops until it is stopped or too many
            // errors accumulate. Any validation failure sets m_errorCounter to MAX_ERROR_VALUE,
            // which skips the loop, and the stored message is shown after disconnecting.
            m_counterDebugOutput = 0;
            m_errorCounter = 0;
            byte[] readData;
            int length = 0;
            int bytesToRead = 0;
            m_packetCount = 0;
            string errorMsg = string.Empty;
            bool firstRead = true;
            byte noWrite = 0;

            m_queueChartData.Clear();
            m_queueLogData.Clear();
            m_queueSNRData.Clear();
            m_queueGesturesData.Clear();

            readData = new byte[HEAD_READ];

            // First reads only the 4-byte header from address 0: byte 1 is the status flag, byte 2
            // is the low size byte and byte 3 is the high size byte, whose top bit is
            // MSG_HAVE_STATE_BIT.
            if (ReadData(0, ref readData) == 0)
            {
                // Only a 2-byte address size is accepted; with any other size the session is
                // rejected before the size is used.
                if (m_comm.AddressSizeBytes == 2)
                {
                    // calc data block size
                    length = ((readData[SIZE_MSB_OFFSET] << 8) + readData[2]);

                    // The component's data size must equal the value GetProperties computed. A
                    // different number of sensors, resolution or tuning method changes this, and
                    // the session then stops with the desired-packet error.
                    if (length == m_desiredPacketSize)
                    {
                        // Reads length + 1 bytes so the checksum position can be taken relative to
                        // the end of the buffer.
                        byte[] tmpData = new byte[length + 1];
                        ReadData(0, ref tmpData);

                        // The checksum is the 16-bit value stored low byte first just before the
                        // inbox. In the 82-byte example the low byte is at 69 and the high byte at
                        // 70; it must match the generator's design checksum.
                        UInt16 checksum = (UInt16)((tmpData[length - m_inBoxSize] << 8) +
                                                    tmpData[length - m_inBoxSize - 1]);
                        if (checksum != m_generator.m_checkSum)
                        {
                            errorMsg = String.Format(QuameRaResources.ChecksumErrMsg, m_generator.m_checkSum, checksum);
                            m_errorCounter = MAX_ERROR_VALUE;
                        }

                    }
                    else
                    {
                        errorMsg = QuameRaResources.DesiredPacketErrMsg;
                        m_errorCounter = MAX_ERROR_VALUE;
                    }
                }
                else
                {
                    errorMsg = QuameRaResources.SubAddressSizeErrMsg;
                    m_errorCounter = MAX_ERROR_VALUE;
                }
            }
            else
            {
                errorMsg = QuameRaResources.ReadErrMsg;
                m_errorCounter = MAX_ERROR_VALUE;
            }


            // Each pass either handles a pending write request or polls for one data packet.
            // m_makeWrite and m_isRunning are set by other threads, so they are read fresh on
            // every pass.
            while (m_isRunning && m_errorCounter < MAX_ERROR_VALUE)
            {
                if (m_makeWrite != CyMakeWrite.None)
                {
                    // Suspend blocks both writing and reading, and polls every 2 ms until the mode
                    // changes.
                    if (m_makeWrite == CyMakeWrite.Suspend)
                    {
                        Thread.Sleep(2);
                    }
                    else
                    {
                        // Rereads the header before each write attempt so that the ready state can
                        // be checked first.
                        readData = new byte[HEAD_READ];
                        ReadData(0, ref readData);

                        // MSG_DATA_IS_READY is MSG_HAVE_STATE_BIT | MSG_MAKE_SCAN. When that flag
                        // is present together with the state bit in the size byte, the pass is
                        // skipped and the header is checked again on the next pass, so nothing is
                        // written in that state.
                        if ((readData[FLAG_OFFSET] == MSG_DATA_IS_READY) 
                            && ((readData[SIZE_MSB_OFFSET] & MSG_HAVE_STATE_BIT) != 0) ) continue;

                        if (m_makeWrite == CyMakeWrite.Write_All_Sensors)
                        {
                            // After the last sensor the mode drops to None, and the loop goes back
                            // to reading packets.
                            if (m_writeIndex >= m_generator.m_listSS.Count)
                            {
                                m_makeWrite = CyMakeWrite.None;
                                continue;
                            }

                            // Index -1 selects no sensor, which sends the TMG block on the first
                            // pass; each later pass takes the next sensor from m_listSS.
                            m_sensorWrite = (m_writeIndex > -1) ? m_generator.m_listSS[m_writeIndex] : null;
                            m_writeIndex++;
                        }

                        bool doWrite = false;
                        List<byte> finalSet = new List<byte>();                        

                        // Check if TMG parameters sending
                        if ((m_gesture != null) && (m_filters != null))
                        {
                            // TMG settings are sent on an explicit TMG_Properties request, or on
                            // the first pass of Write_All_Sensors.
                            if ((m_makeWrite == CyMakeWrite.TMG_Properties) ||
                                ((m_makeWrite == CyMakeWrite.Write_All_Sensors) && (m_sensorWrite == null)))
                            {
                                // Features are serialized in a fixed order: clicks, edge swipe,
                                // zoom, one-finger scroll, two-finger scroll, flick, rotate,
                                // filter mask, adaptive IIR. Multi-byte values go low byte first.
                                // The total must equal m_inTMGBoxSize.
                                if (m_gesture.ClicksEnabled)
                                {
                                    finalSet.Add(m_gesture.ClickGesturesProperties.ClickXRadiusPX);
                                    finalSet.Add((byte)(m_gesture.ClickGesturesProperties.ClickXRadiusPX >> 8));
                                    finalSet.Add(m_gesture.ClickGesturesProperties.ClickYRadiusPX);
                                    finalSet.Add((byte)(m_gesture.ClickGesturesProperties.ClickYRadiusPX >> 8));
                                    finalSet.Add(m_gesture.ClickGesturesProperties.DoubleClickMaxRadius);
                                    finalSet.Add((byte)(m_gesture.ClickGesturesProperties.DoubleClickMaxRadius >> 8));
                                    finalSet.Add((byte)m_gesture.ClickGesturesProperties.DoubleClickMaxTimeout);
                                    finalSet.Add((byte)(m_gesture.ClickGesturesProperties.DoubleClickMaxTimeout >> 8));
                                    finalSet.Add((byte)m_gesture.ClickGesturesProperties.DoubleClickMinTimeout);
                                    finalSet.Add((byte)(m_gesture.ClickGesturesProperties.DoubleClickMinTimeout >> 8));
                                    finalSet.Add((byte)m_gesture.ClickGesturesProperties.SingleClickMaxTimeout);
                                    finalSet.Add((byte)(m_gesture.ClickGesturesProperties.SingleClickMaxTimeout >> 8));
                                    finalSet.Add((byte)m_gesture.ClickGesturesProperties.SingleClickMinTimeout);
                                    finalSet.Add((byte)(m_gesture.ClickGesturesProperties.SingleClickMinTimeout >> 8));
                                    finalSet.Add((byte)m_gesture.ClickGesturesProperties.TwoFingerClickMaxTimeout);
                                    finalSet.Add((byte)(m_gesture.ClickGesturesProperties.TwoFingerClickMaxTimeout >> 8));
                                    finalSet.Add((byte)m_gesture.ClickGesturesProperties.TwoFingerClickMinTimeout);
                                    finalSet.Add((byte)(m_gesture.ClickGesturesProperties.TwoFingerClickMinTimeout >> 8));
                                }
                                if (m_gesture.EdgeSwipesEnabled)
                                {
                                    finalSet.Add((byte)m_gesture.EdgeSwipeGesturesProperties.EdgeSwipeTimeout);
                                    finalSet.Add((byte)(m_gesture.EdgeSwipeGesturesProperties.EdgeSwipeTimeout >> 8));
                                    finalSet.Add((byte)m_gesture.EdgeSwipeGesturesProperties.EdgeSwipeCompleteTimeout);
                                    finalSet.Add((byte)(m_gesture.EdgeSwipeGesturesProperties.EdgeSwipeCompleteTimeout >> 8));
                                    finalSet.Add(m_gesture.EdgeSwipeGesturesProperties.ActiveEdgeSwipeThreshold);
                                    finalSet.Add(m_gesture.EdgeSwipeGesturesProperties.BottomAngleThreshold);
                                    finalSet.Add(m_gesture.EdgeSwipeGesturesProperties.TopAngleThreshold);
                                    finalSet.Add(m_gesture.EdgeSwipeGesturesProperties.WidthOfDisambiguationRegion);
                                }
                                if (m_gesture.ZoomEnabled)
                                {
                                    finalSet.Add(m_gesture.ZoomGesturesProperties.DebounceScrollToZoomCount);
                                    finalSet.Add(m_gesture.ZoomGesturesProperties.DebounceZoomCount);
                                    finalSet.Add(m_gesture.ZoomGesturesProperties.ZoomActiveDistanceThresholdX);
                                    finalSet.Add(m_gesture.ZoomGesturesProperties.ZoomActiveDistanceThresholdY);
                                }
                                if (m_gesture.OneFingerScrollsEnabled)
                                {
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerScrollThreshold1X);
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerScrollThreshold2X);
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerScrollThreshold3X);
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerScrollThreshold4X);
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerScrollThreshold1Y);
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerScrollThreshold2Y);
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerScrollThreshold3Y);
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerScrollThreshold4Y);
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerScrollStep1);
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerScrollStep2);
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerScrollStep3);
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerScrollStep4);
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerScrollDebounceCount);
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerInertialScrollActiveDistanceThresholdX);
                                    finalSet.Add(m_gesture.OneFingerScrollProperties.OneFingerInertialScrollActiveDistanceThresholdY);
                                    finalSet.Add((byte)m_gesture.OneFingerScrollProperties.OneFingerInertialScrollCountLevel);
                                }
                                if (m_gesture.TwoFingerScrollsEnabled)
                                {
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerScrollThreshold1X);
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerScrollThreshold2X);
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerScrollThreshold3X);
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerScrollThreshold4X);
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerScrollThreshold1Y);
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerScrollThreshold2Y);
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerScrollThreshold3Y);
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerScrollThreshold4Y);
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerScrollStep1);
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerScrollStep2);
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerScrollStep3);
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerScrollStep4);
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerScrollDebounceCount);
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerInertialScrollActiveDistanceThresholdX);
                                    finalSet.Add(m_gesture.TwoFingersScrollProperties.TwoFingerInertialScrollActiveDistanceThresholdY);
                                    finalSet.Add((byte)m_gesture.TwoFingersScrollProperties.TwoFingerInertialScrollCountLevel);
                                }
                                if (m_gesture.FlicksEnabled)
                                {
                                    finalSet.Add((byte)m_gesture.FlickGesturesProperties.FlickSampleTime);
                                    finalSet.Add((byte)(m_gesture.FlickGesturesProperties.FlickSampleTime >> 8));
                                    finalSet.Add(m_gesture.FlickGesturesProperties.FlickActiveDistanceThresholdX);
                                    finalSet.Add(m_gesture.FlickGesturesProperties.FlickActiveDistanceThresholdY);
                                }
                                if (m_gesture.RotateEnabled)
                                {
                                    finalSet.Add(m_gesture.RotateGesturesProperties.RotateDebounceLimit);
                                }

                                // The filter mask byte and the IIR block depend on the same
                                // conditions that added TMG_BASE_SIZE and XY_ADAPTIVE_IIR_SIZE in
                                // GetProperties.
                                if (m_touchPadFiltersInitialMask > 0)
                                {
                                    finalSet.Add(m_filters.GetPosFilterMask());
                                }

                                if (m_filters.AdaptiveIIRFilter == CyEnDis.Enabled)
                                {
                                    finalSet.Add(m_filters.AdaptiveFilterDivisor);
                                    finalSet.Add(m_filters.AdaptiveFilterLargeMove);
                                    finalSet.Add(m_filters.AdaptiveFilterLittleMove);
                                    finalSet.Add(m_filters.AdaptiveFilterCoeffMax);
                                    finalSet.Add(m_filters.AdaptiveFilterCoeffMin);
                                    finalSet.Add(m_filters.AdaptiveFilterNoMove);
                                }

                                // The leading inbox byte is set to TMG_PROPS_CODE, in the same
                                // slot where a sensor write puts its sensor index.
                                WriteData(m_inboxStart, new byte[] { TMG_PROPS_CODE });


                                // The TMG block is written so that its last byte lands at address
                                // length, the last inbox byte; it starts m_inTMGBoxSize − 1 bytes
                                // before that.
                                WriteData(length - m_inTMGBoxSize + IN_PACKET_BASE_NUM /*next byte after statusflag*/,
                                                finalSet.ToArray());
                                doWrite = true;
                            }
                        }


                        // Check other widgets. Write sensor settings if any.
                        if (!doWrite && m_sensorWrite != null && m_sensorWrite.m_widget != null)
                        {
                            CyTuningProperties tuningProperties =
                                m_sensorWrite.m_widget.GetWidgetProperties();
                            // The first byte is the sensor's position in m_listSS, written at
                            // m_inboxStart in the slot where the TMG code goes. Together with the
                            // remaining fields, the block fills 1 + m_inSensorBoxSize bytes: 12 in
                            // the 8-bit, one-Idac example.
                            finalSet.Add((byte)m_generator.m_listSS.IndexOf(m_sensorWrite));
                            finalSet.Add((byte)tuningProperties.ApiResolution);
                            finalSet.Add((byte)(tuningProperties.ApiResolution >> 8));
                            finalSet.Add((byte)tuningProperties.FingerThreshold);

                            // In 16-bit mode the high bytes of finger threshold, noise threshold
                            // and hysteresis are added, which is where the 3×(res+1) part of the
                            // sensor box size comes from.
                            if (m_dwordResolution > 0)
                                finalSet.Add((byte)(tuningProperties.FingerThreshold >> 8));
                            
                            finalSet.Add((byte)tuningProperties.NoiseThreshold);

                            if (m_dwordResolution > 0)
                                finalSet.Add((byte)(tuningProperties.NoiseThreshold >> 8));

                            // Centroid widgets get a zero hysteresis (two zero bytes in 16-bit
                            // mode) and a debounce of 1 instead of their own values, keeping the
                            // block the same length.
                            if (CyCsConst.IsCentroid(m_sensorWrite.WidgetType))
                            {
                                finalSet.Add((byte)0);
                                if (m_dwordResolution > 0)
                                    finalSet.Add((byte)0);

                                finalSet.Add((byte)1);
                            }
                            else
                            {
                                finalSet.Add((byte)tuningProperties.Hysteresis);

                                if (m_dwordResolution > 0)
                                    finalSet.Add((byte)(tuningProperties.Hysteresis >> 8));

                                finalSet.Add((byte)tuningProperties.m_debounce);
                            }

                            // The second Idac byte is added only when the design has two Idacs,
                            // matching the m_idac_count term in m_inSensorBoxSize.
                            finalSet.Add((byte)m_sensorWrite.Idac1Settings);
                            if (m_idac_count == 2)
                            {
                                finalSet.Add((byte)m_sensorWrite.Idac2Settings);
                            }

                            // With multiple analog switch dividers, each sensor sends its own
                            // switch and modulator values; otherwise the global settings are sent.
                            if (m_multipleASD)
                            {
                                finalSet.Add(m_sensorWrite.GetAnalogSwitchRegValue());
                                finalSet.Add((byte)m_sensorWrite.m_modulatorDivider);
                            }
                            else
                            {
                                finalSet.Add(m_generator.m_settings.GetAnalogSwitchRegValue());
                                finalSet.Add((byte)m_generator.m_settings.ModulatorDivider);
                            }
                            finalSet.Add((byte)m_generator.m_settings.IdacRange);
                            finalSet.Add((byte)(CyCsConst.GetResolutionBitsValue(tuningProperties.m_scanResolution)));

                            // The whole sensor block goes in one write starting at the inbox's
                            // first byte.
                            WriteData(m_inboxStart, finalSet.ToArray());
                            doWrite = true;
                            
                        }
                        
                        // Issue mailbox write only if something has been written
                        if (doWrite)
                        {
                            // Add set fresh bit and msgbuflen
                            WriteData(SIZE_MSB_OFFSET, new byte[] 
                                                {(byte)((length >> 8) | MSG_HAVE_STATE_BIT)});
                            // The status flag is written last, after the payload and the size byte
                            // with its state bit, so the component sees MSG_MAKE_SCAN only once
                            // everything it will read is already in place.
                            WriteData(FLAG_OFFSET, new byte[]{MSG_MAKE_SCAN});
                        }
                        
                        // Single requests finish after one pass; m_noWriteFlag = 1 allows one
                        // packet that reports no-write before the synchronization dialog appears.
                        if ((m_makeWrite == CyMakeWrite.One_Sensor) ||
                            (m_makeWrite == CyMakeWrite.TMG_Properties))
                        {
                            m_noWriteFlag = 1;
                            m_makeWrite = CyMakeWrite.None;
                        }

                    }
                }
                else
                {
                    // The first read also fetches the first-read tail; later reads stop before it.
                    // In the 82-byte example the first read is 82 − 12 − 2 + 1 = 69 bytes, and
                    // later reads are 69 − 10 = 59. Neither includes the checksum or the inbox.
                    bytesToRead = firstRead ?
                        length - m_inBoxSize - CHECKSUM_SIZE + IN_PACKET_BASE_NUM :
                        length - m_firstReadPacketSize - m_inBoxSize - CHECKSUM_SIZE + IN_PACKET_BASE_NUM;
                    // The array is reallocated only when the size changes, which happens after the
                    // first packet and after write passes that replaced it with a 4-byte header.
                    if (readData.Length != bytesToRead)
                        readData = new byte[bytesToRead];

                    ReadData(0, ref readData);

                    // Only a ready flag leads to decoding; any other flag value leaves this pass
                    // doing nothing, and the next pass reads again.
                    if (readData[FLAG_OFFSET] == MSG_DATA_IS_READY)
                    {
                        // Writing MSG_MAKE_SCAN back to the flag byte acknowledges this packet and
                        // triggers the next scan before the data is parsed.
                        WriteData(FLAG_OFFSET, new byte[] { MSG_MAKE_SCAN });
                        m_packetCount++;

                        CyMailboxOutbox packets = new CyMailboxOutbox(m_sensorCount, m_centroidsCount,
                                                                                        m_matrixButtonsWidgetCount, m_touchpadGesturesCount);

                        // Data starts right after the 4-byte header. From here offset must advance
                        // in exactly the order in which GetProperties summed the sizes.
                        int offset = HEAD_READ;

                        // Bit j of mask byte i is the on-state of sensor i×8+j. For example,
                        // sensor 10 is bit 2 of the second mask byte. Padding bits beyond the
                        // sensor count are ignored by the length check.
                        for (int i = 0; i < (byte)m_maskCount; i++)
                        {
                            byte bits = readData[offset++];

                            for (int j = 0; j < 8; j++)
                            {
                                int index = i * 8 + j;
                                if (packets.OnState.Length > index)
                                {
                                    if (CyBitOperations.IsTrue(bits, j)) packets.OnState[index] = true;
                                }
                            }
                        }

                        for (int i = 0; i < m_centroidsCount; i++)
                        {
                            // Centroids are 16-bit values stored low byte first.
                            packets.CentroidPosition[i] = (UInt16)((readData[offset + 1] << 8) + readData[offset]);
                            offset += CENTROID_SIZE;
                        }

                        for (int i = 0; i < m_touchpadGesturesCount; i++)
                        {
                            packets.TouchedFingersCount[i] = readData[offset++];
                        }

                        for (int i = 0; i < m_touchpadGesturesCount; i++)
                        {
                            packets.GestureId[i] = readData[offset++];
                        }

                        if (m_isScrollEnabled)
                        {
                            for (int i = 0; i < m_touchpadGesturesCount; i++)
                            {
                                packets.GestureCount[i] = readData[offset++];
                            }
                        }

                        for (int i = 0; i < m_matrixButtonsWidgetCount; i++)
                        {
                            packets.MbPositions[i] = readData[offset++];
                        }

                        if (m_tuningMethod == CyTuningMethodOptions.Autotune)
                        {
                            packets.Settings = new CyMailboxOutboxSettings(m_widgetsCHSLCount);
                            for (int i = 0; i < m_widgetsCHSLCount; i++)
                            {
                                // In 8-bit mode m_dwordResolution is 0, so the high byte is
                                // multiplied away and offset advances by one byte. For example,
                                // bytes 0x34, 0x12 give 0x1234 at 16 bits but 0x34 at 8 bits.
                                packets.Settings.FingerThreshold[i] = (UInt16)((readData[offset + 1] << 8) * m_dwordResolution + readData[offset]);
                                offset += 1 + m_dwordResolution;
                            }
                            for (int i = 0; i < m_widgetsCHSLCount; i++)
                            {
                                packets.Settings.NoiseThreshold[i] = (UInt16)((readData[offset + 1] << 8) * m_dwordResolution + readData[offset]);
                                offset += 1 + m_dwordResolution;
                            }
                            for (int i = 0; i < m_widgetsCHSLCount; i++)
                            {
                                packets.Settings.Hysteresis[i] = (UInt16)((readData[offset + 1] << 8) * m_dwordResolution + readData[offset]);
                                offset += 1 + m_dwordResolution;
                            }
                        }

                        for (int i = 0; i < m_sensorCount; i++)
                        {
                            // Signal uses the same resolution-dependent width, while raw data and
                            // baseline below are always 2 bytes.
                            packets.Signal[i] = (UInt16)((readData[offset + 1] << 8) * m_dwordResolution + readData[offset]);
                            offset += SIGNAL_SIZE + m_dwordResolution;
                        }

                        for (int i = 0; i < m_sensorCount; i++)
                        {
                            packets.RawData[i] = (UInt16)((readData[offset + 1] << 8) + readData[offset]);
                            offset += RAW_DATA_SIZE;
                        }

                        for (int i = 0; i < m_sensorCount; i++)
                        {
                            packets.BaseLine[i] = (UInt16)((readData[offset + 1] << 8) + readData[offset]);
                            offset += BASELINE_SIZE;
                        }

                        // The no-write byte is present only under the same condition that made
                        // sizeBytes 1 in GetProperties; otherwise noWrite keeps its previous
                        // value.
                        if ((m_tuningMethod == CyTuningMethodOptions.Manual_Tuning) ||
                            ((m_tuningMethod != CyTuningMethodOptions.Off) && (m_touchpadGesturesCount > 0)))
                        {
                            noWrite = readData[offset++];

                        }

                        // Outside Autotune, Idac values follow only on the first read and only
                        // with auto calibration. The bounds check skips them if the read array
                        // ends at the current offset.
                        if (firstRead &&
                            m_tuningMethod != CyTuningMethodOptions.Autotune && m_enableAutoCalibration)
                        {
                            // Set the flag that first time read is performed
                            CyMailboxOutboxSettingsFirstRead firstTime =
                                new CyMailboxOutboxSettingsFirstRead(m_widgetsCHSLCount, m_sensorCount,
                                                                     m_totalScanSlotLayers,
                                                                     m_widgetsGenericCount);
                            // extract Idac settings
                            if (offset < readData.Length)
                            {
                                for (int i = 0; i < m_sensorCount; i++)
                                {
                                    firstTime.Idac1Value[i] = readData[offset++];
                                }
                                if (m_idac_count > 1)
                                {
                                    for (int i = 0; i < m_sensorCount; i++)
                                    {
                                        firstTime.Idac2Value[i] = readData[offset++];
                                    }
                                }
                                firstTime.Updated = true;
                                m_bufferWidgetDataFistRead = firstTime;
                            }
                        }
                        
                        // extract Idac settings
                        if (firstRead && m_tuningMethod == CyTuningMethodOptions.Autotune)
                        {
                            // Set the flag that first time read is performed
                            CyMailboxOutboxSettingsFirstRead firstTime =
                                new CyMailboxOutboxSettingsFirstRead(m_widgetsCHSLCount, m_sensorCount,
                                                                     m_totalScanSlotLayers,
                                                                     m_widgetsGenericCount);
                            // The Autotune tail is read in this order: Idac1 and Idac2 for every
                            // sensor, then the analog switch divider and the modulator divider per
                            // layer, then the scan resolution per widget. The result is published
                            // through m_bufferWidgetDataFistRead with Updated set.
                            for (int i = 0; i < m_sensorCount; i++)
                            {
                                firstTime.Idac1Value[i] = readData[offset++];
                            }
                            for (int i = 0; i < m_sensorCount; i++)
                            {
                                firstTime.Idac2Value[i] = readData[offset++];
                            }
                            for (int i = 0; i < m_totalScanSlotLayers; i++)
                            {
                                firstTime.AnalogSwitchDivider[i] = readData[offset++];
                            }
                            for (int i = 0; i < m_totalScanSlotLayers; i++)
                            {
                                firstTime.ModulatorDivider[i] = readData[offset++];
                            }
                            for (int i = 0; i < m_widgetsCHSLCount + m_widgetsGenericCount; i++)
                            {
                                firstTime.ScanResolution[i] = readData[offset++];
                            }
                            firstTime.Updated = true;
                            m_bufferWidgetDataFistRead = firstTime;
                        }
                        
                        offset += CHECKSUM_SIZE;

                        //First read performed
                        bool firstScan = firstRead;
                        firstRead = false;

                        /* issue write ONLY for cases when there is a need: 
                         *      - when tuning is not off and there are TP widgets
                         *      - manual tunning */
                        if ((m_tuningMethod == CyTuningMethodOptions.Manual_Tuning) ||
                           ((m_tuningMethod != CyTuningMethodOptions.Off) && (m_touchpadGesturesCount > 0)))
                        {
                            // noWrite is equal to 1 if component supports sending notification that component don't handle message
                            if (firstScan)
                            {
                                // On the first scan, a component that reports no-write = 1 sets
                                // the flag to 2, which turns off the synchronization check for the
                                // session; otherwise it is set to 1.
                                m_noWriteFlag = (noWrite == 1) ? 2 : 1;
                            }
                            else if (noWrite == 1 && m_noWriteFlag < 2)
                            {
                                // After a write, the flag is 1: the first later packet with
                                // no-write = 1 lowers it to 0, and the next one triggers the
                                // dialog.
                                if (m_noWriteFlag == 0)
                                {
                                    DialogResult res = MessageBox.Show(QuameRaResources.SynchronizationErrMsg,
                                        CyCSParameters.GetNamespace(), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                                    // Forcing firstRead makes the next read include the first-read
                                    // tail again and repeats the first-scan setup of
                                    // m_noWriteFlag.
                                    firstRead = true;

                                    if (res == DialogResult.OK)
                                    {
                                        // Goes through the property rather than the field, so
                                        // m_writeIndex is reset to -1 and the resend begins with
                                        // the TMG block.
                                        MakeWrite = CyMakeWrite.Write_All_Sensors;
                                    }
                                    else m_noWriteFlag = 2;
                                }
                                else
                                {
                                    m_noWriteFlag--;
                                }
                            }
                        }

                        if (noWrite != 1 && m_noWriteFlag < 0)
                        {
                            m_noWriteFlag = 1;
                        }

                        // The same packet object goes into the chart, log and SNR queues, and into
                        // the gesture queue only while gesture monitoring is active.
                        m_queueChartData.Enqueue(packets);
                        m_queueLogData.Enqueue(packets);
                        m_queueSNRData.Enqueue(packets);
                        if (m_gestureMonitoringActive)
                            m_queueGesturesData.Enqueue(packets);
                        m_queuePositions.Enqueue(new List<UInt16>(packets.CentroidPosition));
                        m_bufferWidgetData = packets;
                    }
                }
            } //end of the main WHILE cycle

            // Disconnect's return code is added to the error total, so a failing disconnect can
            // also trigger the error dialog.
            m_errorCounter += Disconnect();

            // The stored validation message takes priority; a generic communication error is shown
            // only when the loop ended because of accumulated read or write errors.
            if (m_errorCounter >= MAX_ERROR_VALUE)
            {
                if (errorMsg == string.Empty)
                {
                    errorMsg = QuameRaResources.CommunicationErrMsg;
                }
                MessageBox.Show(errorMsg, CyCSParameters.GetNamespace(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Clears the running state so that a stop caused by errors is visible to the UI, just
            // like a stop requested through StartStopReading.
            if (m_isRunning) m_isRunning = false;
        }
    }
}
