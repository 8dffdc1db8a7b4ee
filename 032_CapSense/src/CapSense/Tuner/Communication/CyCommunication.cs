/*
 * Runs the tuner's link to a CapSense device through an ICyTunerCommApi_v2 instance. Connect reads
 * and checks the configuration ID, then starts a background STA thread running MainLoop. That loop
 * rereads the device RAM image, pushes new snapshots into the chart and log buffers, applies
 * pending writes and drives SNR measurement. Commands go to the device by writing the Cmd and
 * Complete fields of the tuner command register, then polling Complete until the device answers or
 * a timeout passes. GUI-thread calls such as Start, Stop and the ReadMode setter share the running
 * and connected flags with the worker thread. Results of ReadData and WriteData pass through
 * UpdateErrorCounter, whose count and five-second timer decide Timeout, which ends the read loop
 * and raises CommunicationError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using System.Timers;


using NorleNo.Extensions.Common;
using NorleNo.Extensions.Tuner;
using CapSense.RegisterMap;
using CapSense.Tuner.Utils;


namespace CapSense.Tuner.Communication
{
    public class CyCommunication
    {
        #region Private Definitions

        /// <summary>
        /// Timeout needs at least this many failed transfers with no success between them, and
        /// TIMER_INTERVAL milliseconds must also have passed since the first of those failures.
        /// TIMER_INTERVAL is also the wait allowed for the LAST_WRITE command.
        /// </summary>
        private const int MAX_ALLOWED_ERROR_COUNT = 10;
        private const int TIMER_INTERVAL = 5000; //5 sec
        /// <summary>
        /// Framing bytes handed to the streaming API on every streaming read. ReadData reserves
        /// room for them around the payload and strips the head before copying the payload out.
        /// </summary>
        private static byte[] STREAM_HEAD = new byte[] {0x0D, 0x0A};
        private static byte[] STREAM_TAIL =  new byte[] {0x00, 0xFF, 0xFF};
        /// <summary>
        /// GetSummaryInfo puts this between key and value in the basic summary line in place of
        /// each ':'.
        /// </summary>
        public const string SUMINFO_SEPARATOR = " = ";
        /// <summary>
        /// Highest RAM size a sub-address other than the two-byte kind can cover. CheckSubAddress
        /// uses it.
        /// </summary>
        private const int MAX_ADDRESS_SIZE = 256;

        #endregion

        #region Fields

        private readonly NorleNo.Extensions.Tuner.ICyTunerCommApi_v2 m_commApi;
        private Thread m_thread;
        /// <summary>
        /// Writers of the connected and running flags take these locks. MainLoop holds
        /// m_runningLock for each inner-loop step, so Stop cannot clear the flag in the middle of a
        /// read, write or SNR step.
        /// </summary>
        private volatile object m_connectedLock = new object();
        private volatile object m_runningLock = new object();
        private volatile bool m_isConnected;
        private volatile bool m_isRunning;
        private CyTuner m_tuner;
        private CyRegRam m_regRam;
        /// <summary>
        /// ReadFromRam enqueues the same mailbox object into both buffers and also makes it the
        /// current read mailbox, so all three refer to one snapshot.
        /// </summary>
        private CyBuffer<CyMailbox> m_chartQueue = new CyBuffer<CyMailbox>(500);
        private CyBuffer<CyMailbox> m_logQueue = new CyBuffer<CyMailbox>(500);
        private CyMailbox m_currentReadMailbox;
        private CyMailbox m_currentWriteMailbox;

        private uint m_packetsCount;
        private CyEReadMode m_readMode;
        /// <summary>
        /// Set by Start and by a write that needed a restart. The next successful ReadFromRam
        /// clears it and sets m_readAllRequired for the consumer.
        /// </summary>
        private bool m_readAllPending = true;
        /// <summary>
        /// True only after a SYNC_PING, or the ping timer's later poll, saw the device complete.
        /// ReadFromRam does nothing in SyncRead mode while this is false.
        /// </summary>
        private bool m_isSyncReadAvailable = false;
        private CySnr m_snr;
        private bool m_readAllRequired;
        private Stopwatch m_stopwatch;
        private System.Timers.Timer m_pingTimer;

        /// <summary>
        /// One-shot timer started by the first error of a run of failures. Its Elapsed handler
        /// stops it and sets m_timeoutElapsed.
        /// </summary>
        private readonly System.Timers.Timer m_timer;
        private bool m_timeoutElapsed;        
        private int m_errorCount;
        /// <summary>
        /// Part of the Timeout condition. ResetErrors clears it and any failed transfer sets it
        /// again.
        /// </summary>
        private bool m_throwCommunicationErrors;

        #endregion

        #region Public event

        public event EventHandler<CyCommunicationErrorEventArgs> CommunicationError;

        public event EventHandler<EventArgs> SyncReadError;

        public event EventHandler<EventArgs> DataMismatch;
        
        #endregion

        #region Ctor

        public CyCommunication(NorleNo.Extensions.Tuner.ICyTunerCommApi_v2 commApi, CyTuner tuner) 
        {
            m_commApi = commApi;
            m_tuner = tuner;
            m_packetsCount = 0;
            
            #region Create Timer

            m_timer = new System.Timers.Timer();
            m_timer.Interval = TIMER_INTERVAL;
            m_timer.Elapsed += new System.Timers.ElapsedEventHandler(m_timer_Elapsed);
            // With a debugger attached the flag starts false, so Timeout cannot become true until
            // a failed transfer sets it.
            m_throwCommunicationErrors = !Debugger.IsAttached;
            #endregion

            m_stopwatch = new Stopwatch();

            m_currentReadMailbox = new CyMailbox();
            m_currentWriteMailbox = new CyMailbox();

            m_pingTimer = new System.Timers.Timer();

            // Set so the first MainLoop pass fetches ProtocolInfo. Stop and Disconnect set it
            // again so it is refreshed after the next start.
            RequestSummaryInfo = true;

            // After a SYNC_PING that does not complete on its first poll, the device gets three
            // seconds before pingTimer_Elapsed polls Complete once more.
            m_pingTimer.Interval = 3000;
            m_pingTimer.Elapsed += new ElapsedEventHandler(pingTimer_Elapsed);
        }

        #endregion

        #region Properties

        public bool IsRunning
        {
            get
            {
                return m_isRunning;
            }
            // The getter reads the volatile field without the lock. Start, Disconnect and several
            // error paths write m_isRunning directly and bypass this lock.
            private set
            {
                lock (m_runningLock)
                {
                    m_isRunning = value;
                }
            }
        }

        public bool RequestSummaryInfo { get; set; }

        public bool IsConnected
        {
            get
            {
                return m_isConnected;
            }
            private set
            {
                lock (m_connectedLock)
                {
                    m_isConnected = value;
                }
            }
        }

        public CyEReadMode ReadMode
        {
            get { return m_readMode; }
            set 
            {
                // Switching to SyncRead while running and before sync reading is confirmed sends a
                // SYNC_PING from the calling thread. The mode is stored either way, and
                // CheckSyncReadAvail can later force it back to Async.
                if (m_isRunning && (value == CyEReadMode.SyncRead) && (!m_isSyncReadAvailable))
                {
                    PingSyncRead();
                }

                m_readMode = value; 
            }
        }

        public bool IsUART
        {
            get { return m_commApi.IsStreamingBased; }
        }

        public bool HasSubAddress
        {
            get { return m_commApi.AddressSizeBytes > 0; }
        }

        public int SubAddress
        {
            get { return m_commApi.AddressSizeBytes; }
        }

        /// <summary>
        /// True only when errors are being counted, ten or more failures have piled up without a
        /// success, and the five-second timer has fired. ERR_NOT_CONNECTED meets the last two at
        /// once.
        /// </summary>
        public bool Timeout 
        { 
            get
            {
                return m_throwCommunicationErrors
                        && (m_errorCount >= MAX_ALLOWED_ERROR_COUNT)
                        && m_timeoutElapsed;
            }
        }

        /// <summary>
        /// GetSummaryInfo is an iterator, so each enumeration of this property queries the API
        /// again.
        /// </summary>
        public IEnumerable<string> SummaryInfo
        {
            get 
            {
                return GetSummaryInfo();
            }
        }

        public string SelectedPort
        {
            get { return m_commApi.SelectedPort; }
        }

        public CySnr Snr
        {
            get { return m_snr; }
            set { m_snr = value; }
        }

        public bool ReadAllRequired
        {
            get { return m_readAllRequired; }
            set { m_readAllRequired = value; }
        }

        public CyMailbox RealTimeReadMailbox
        {
            get { return m_currentReadMailbox; }
            set { m_currentReadMailbox = value; }
        }

        public CyMailbox RealTimeWriteMailbox
        {
            get { return m_currentWriteMailbox; }
            set { m_currentWriteMailbox = value; }
        }

        public CyBuffer<CyMailbox> ChartQueue
        {
            get { return m_chartQueue; }
            set { m_chartQueue = value; }
        }

        public CyBuffer<CyMailbox> LogQueue
        {
            get { return m_logQueue; }
            set { m_logQueue = value; }
        }

        public CyProtocolInfo ProtocolInfo
        {
            get;
            private set;
        }

        public ICyMessageHost Owner { get; set; }

        #endregion

        #region Public

        /// <summary>
        /// The API result is cast straight to CyECommError. An exception disconnects, shows the
        /// error and yields UNKNOWN.
        /// </summary>
        public CyECommError LaunchCommunicationSetup(IWin32Window owner)
        {
            try
            {
                return (CyECommError)m_commApi.ConfigureCommunications(owner);
            }
            catch(Exception ex)
            {
                ShowCommunicationApiError(ex, "ConfigureCommunications");
                return CyECommError.UNKNOWN;
            }
        }

        /// <summary>
        /// Only raises the flags. The worker thread notices m_isRunning on its next outer pass,
        /// which may be up to a one-second sleep away, then rebuilds the register map and starts
        /// reading.
        /// </summary>
        public void Start()
        {
            m_readAllPending = true;
            m_isRunning = true;
        }

        /// <summary>
        /// Taking m_runningLock waits for the worker's current locked step to finish before the
        /// flag drops. If the last known Cmd is SCAN_V, a RESUME is sent. GetPacketCount is called
        /// only to zero the packet counter.
        /// </summary>
        public void Stop()
        {
            RequestSummaryInfo = true;

            lock (m_runningLock)
            {
                m_isRunning = false;
                ResumeIfNeeded(m_regRam);
            }
            m_pingTimer.Stop();

            GetPacketCount();
        }

        /// <summary>
        /// Returns at the first failing stage: connecting, the ID read, the ConfigId check or the
        /// sub-address check. The worker thread is started only when all of them pass.
        /// </summary>
        public CyECommError Connect()
        {
            CyECommError result = CyECommError.SUCCESS;
            try
            {
                // A failed connect shows the error and returns that code without reading anything.
                result = (CyECommError)m_commApi.Connect();
                IsConnected = (result == CyECommError.SUCCESS);
                if (!IsConnected)
                {                    
                    ShowCommErrorMessage(result);
                    return result;
                }

                if (m_commApi == null)
                {
                    m_isRunning = false;                    
                }
                else
                {
                    if (m_regRam == null)
                    {
                        m_regRam = new CyRegRam(m_tuner.CurrentParameters);
                    }

                    // Streaming links read the whole RAM image from address 0, because the
                    // streaming read always returns the full frame. Addressed links read just the
                    // ConfigId bytes.
                    int size = m_commApi.IsStreamingBased ? m_regRam.Size : m_regRam.ConfigId.Size;
                    byte[] data = new byte[size];

                    // Retries until the read succeeds, the port is missing or gone, or Timeout
                    // trips. Each failure feeds UpdateErrorCounter, so an unanswering device ends
                    // the loop after ten failures and five seconds.
                    do
                    {
                        result = ReadData(0, ref data);
                    } while (result != CyECommError.SUCCESS
                          && result != CyECommError.ERR_NOT_CONNECTED
                          && result != CyECommError.ERR_PORT_NOT_FOUND
                          && !Timeout);
        
                    if (result != CyECommError.SUCCESS)
                    {
                        ShowCommErrorMessage(result);
                        return result;
                    }
                    
                    if (m_commApi.IsStreamingBased)
                    {
                        // Resize array to 'ConfigId' size since some devices send registers 
                        // in reverse order during first read that leaves all but 'ConfigId' 
                        // filled by 0's and mismatches in TriggerStreamingRead() function
                        Array.Resize<byte>(ref data, m_regRam.ConfigId.Size);
                    }

                    m_regRam.ConfigId.SetByteArray(data);
                    ushort cgxConfigId = m_tuner.CurrentParameters.ConfigId;

                    ushort devConfigId = m_regRam.ConfigId.GetValue<ushort>(cgxConfigId);
                    if (!CheckConfigId(devConfigId, cgxConfigId))
                    {
                        return CyECommError.ERR_READ_DATA;
                    }

                    if (!CheckSubAddress())
                    {
                        return CyECommError.ERR_NOT_CONFIGURED;
                    }

                    // A worker left from an earlier connection is aborted so that only one
                    // MainLoop reads the link.
                    if (m_thread != null)
                    {
                        m_thread.Abort();
                    }
                    // The thread is marked as background so it does not keep the process alive.
                    // STA apartment is set because its path can show GUI error messages.
                    m_thread = new Thread(MainLoop);
                    m_thread.Name = "Tuner communication";
                    m_thread.IsBackground = true;
                    m_thread.SetApartmentState(ApartmentState.STA);
                    m_thread.Start();
                }
            }
            catch (Exception ex)
            {
                ShowCommunicationApiError(ex, "Connect");
                result = CyECommError.UNKNOWN;
            }
            return result;
        }

        /// <summary>
        /// Streaming and addressed transports differ only in framing. The caller's buffer length
        /// decides how many payload bytes are requested.
        /// </summary>
        public CyECommError ReadData(int address, ref byte[] data)
        {
            CyECommError result = CyECommError.SUCCESS;
            try
            {
                if (m_commApi.IsStreamingBased)
                {
                    // Example: a 10-byte request asks for 2 + 10 + 3 = 15 bytes, and bytes 2
                    // through 11 of the frame are copied back into data.
                    int streamSize = STREAM_HEAD.Length + data.Length + STREAM_TAIL.Length;
                    byte[] streamData = new byte[streamSize];
                    result = (CyECommError)m_commApi.ReadData(address, ref streamData, streamSize, STREAM_HEAD, STREAM_TAIL);
                    Array.Copy(streamData, STREAM_HEAD.Length, data, 0, data.Length);
                }
                else
                {
                    result = (CyECommError)m_commApi.ReadData(address, ref data, data.Length);
                }
            }
            catch (Exception ex)
            {
                ShowCommunicationApiError(ex, "ReadData");
            }
            UpdateErrorCounter(result);
            return result;
        }

        /// <summary>
        /// Without sub-address bytes the device can only be read from address 0, so any other
        /// register address fails at once with ERR_READ_DATA. That early return does not touch the
        /// error counter.
        /// </summary>
        public CyECommError ReadData(CyRegItem reg, ref byte[] data)
        {
            CyECommError result = CyECommError.SUCCESS;

            int address = reg.Address;
            if ((address != 0x00) && (m_commApi.AddressSizeBytes == 0))
            {
                return CyECommError.ERR_READ_DATA;
            }

            // A null buffer is replaced by one sized to the register. This is how TriggerRead(reg)
            // gets a buffer of the right length.
            if (data == null)
            {
                data = new byte[reg.Size];
            }

            result = ReadData(address, ref data);

            return result;
        }

        /// <summary>
        /// Only addressed transports can write. Streaming links always yield ERR_WRITE_DATA, which
        /// also counts as a failure in UpdateErrorCounter.
        /// </summary>
        public CyECommError WriteData(int address, byte[] data)
        {
            CyECommError result = CyECommError.SUCCESS;

            // This early return skips UpdateErrorCounter.
            if ((address != 0x00) && (!HasSubAddress))
            {
                return CyECommError.ERR_WRITE_DATA;
            }

            if (m_commApi.IsStreamingBased)
            {
                result = CyECommError.ERR_WRITE_DATA;
            }
            else
            {
                try
                {
                    result = (CyECommError)m_commApi.WriteData(address, data, data.Length);
                }
                catch (Exception ex)
                {
                    ShowCommunicationApiError(ex, "WriteData");
                }
            }
            UpdateErrorCounter(result);
            return result;
        }

        public CyECommError WriteData(CyRegItem reg, byte[] data)
        {
            return WriteData(reg.Address, data);
        }

        /// <summary>
        /// On success the flags drop, which ends MainLoop's outer loop at its next check.
        /// RequestSummaryInfo is set so protocol info is refetched after reconnecting.
        /// </summary>
        public CyECommError Disconnect()
        {
            CyECommError result;
            try
            {
                result = (CyECommError)m_commApi.Disconnect();
                IsConnected = false;
                m_isRunning = false;
                RequestSummaryInfo = true;
            }
            catch (Exception ex)
            {
                ShowCommunicationApiError(ex, "Disconnect");
                result = CyECommError.UNKNOWN;
            }
            return result;
        }

        /// <summary>
        /// Called from MainLoop whenever the write mailbox is not empty. The mailbox is cleared
        /// only after a fully successful masked write, so a failed write is tried again on the next
        /// loop step.
        /// </summary>
        public CyECommError WriteToRam()
        {
            CyECommError result = CyECommError.SUCCESS;
            CyMailbox writeDataSource = m_currentWriteMailbox;
            CyMailbox origDataSource = m_currentReadMailbox;
            // if there is no connection, or there is nothing to write, do nothing
            if (IsConnected && !writeDataSource.IsEmpty)
            {
                if (m_regRam == null)
                {
                    m_regRam = new CyRegRam(m_tuner.CurrentParameters);
                }
                // The pending values are loaded into the shared register map, and TriggerWriteMask
                // takes its bytes from there.
                m_regRam.SetByteArray(writeDataSource.Data);

                // The last read snapshot is copied so GetAccessMask can compare old and new bytes.
                // When nothing has been read yet, null is passed.
                byte[] origData = null;
                if (!origDataSource.IsEmpty)
                {
                    origData = new byte[origDataSource.Length];
                    Array.Copy(origDataSource.Data, origData, origDataSource.Length);
                }
                
                result = TriggerWriteMask(m_regRam, origData);
                if (result == CyECommError.SUCCESS)
                {
                    writeDataSource.Clear();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the packets counted since the last call and restarts the count at zero.
        /// </summary>
        public uint GetPacketCount()
        {
            uint count = m_packetsCount;
            m_packetsCount = 0;
            return count;
        }

        public IList<string> GetPorts()
        {
            return m_commApi.GetPorts();
        }

        /// <summary>
        /// Any exception from the API maps to UNKNOWN without disconnecting or showing a message.
        /// </summary>
        public CyECommError SelectPort(string port)
        {
            try
            {
                return (CyECommError)m_commApi.SelectPort(port);

            }
            catch (Exception)
            {
                return CyECommError.UNKNOWN;            
            }

        }

        #endregion
        
        #region Private

        /// <summary>
        /// Worker-thread body. The outer loop lives while connected; each start builds a fresh
        /// register map, verifies ConfigId and runs the inner loop until stopped or timed out. A
        /// ConfigId or sub-address mismatch returns from the method and ends the thread.
        /// </summary>
        private void MainLoop()
        {
            ushort initialConfigId;
            CyECommError result;
            ushort reloadedConfigId;
            ushort deviceConfigId;
            ushort hwClock;
            uint scanCounter = 0;
            uint prevScanCounter = 0;
            uint rawCount = 0;
            uint prevRawCount = 0;

            while (m_isConnected)
            {
                // Runs on every outer pass, including the one-second idle passes. Without a
                // sub-address, CheckSyncReadAvail raises SyncReadError on each of them.
                lock (m_connectedLock)
                {  
                    UpdateProtocolInfo();
                    CheckSyncReadAvail();
                }
                if (m_isRunning)
                {
                    // A new map is built from the current parameters on each start, so register
                    // layout changes made while stopped take effect.
                    m_regRam = new CyRegRam(m_tuner.CurrentParameters);
                    initialConfigId = (ushort)m_regRam.ConfigId.Value; // save ConfigId to compare it with new one                    

                    // The full read loads device values into the map. Its ConfigId now holds the
                    // device's ID, and that is compared with the one the fresh map started with.
                    result = TriggerRead(m_regRam);
                    reloadedConfigId = (ushort)m_regRam.ConfigId.Value; // here we get reloaded ConfigId from device
                    if (!CheckConfigId(reloadedConfigId, initialConfigId))
                    {
                        return;
                    }

                    deviceConfigId = (ushort)m_regRam.DeviceId.Value;
                    hwClock = (ushort)m_regRam.HwClock.Value;
                    m_tuner.OnDeviceUpdated(deviceConfigId, hwClock);
                    
                    // initialize counter. it is used to compare with the one obtained from device to know if data were read already
                    scanCounter = prevScanCounter = 0; 
                    rawCount = prevRawCount = 0;

                    // Clears errors and disarms Timeout left over from connecting or an earlier
                    // run, so the inner loop starts clean.
                    ResetErrors();

                    PingSyncRead();

                    // Each step does exactly one thing, in priority order: a pending write, else
                    // an SNR sample, else a normal read.
                    while (m_isRunning && !Timeout)
                    {
                        // prevent changing m_isRunning variable on a GUI thread (during stopping for example) concurrently
                        lock (m_runningLock)
                        { 
                            if (!m_isRunning) // "m_isRunning" can be changed during lock-ing, we need to break the loop in this case.
                            { 
                                break; 
                            }

                            if (!m_currentWriteMailbox.IsEmpty)
                            {
                                result = WriteToRam();
                            }
                            else if (m_snr != null && m_snr.IsRunning)
                            {
                                MeasureSnr(ref rawCount, ref prevRawCount, m_readMode);
                            }
                            else
                            {
                                result = ReadFromRam(ref scanCounter, ref prevScanCounter, m_readMode);
                            }

                            // In sync mode on an addressed link, a scan counter equal to ConfigId
                            // is checked further: a DeviceId equal to ConfigId too is reported as
                            // an I2C sub-address problem and ends the thread.
                            if (m_readMode == CyEReadMode.SyncRead
                                && (m_commApi.AddressSizeBytes > 0)
                                && (m_regRam.ConfigId.Value == scanCounter))
                            {                                
                                TriggerRead(m_regRam.DeviceId);
                                if (m_regRam.DeviceId.Value == m_regRam.ConfigId.Value)
                                {
                                    string message = TunerResources.I2CSubAddressError;

                                    CyTunerGuiHelper.ShowErrorMessage(false, Owner, message);
                                    IsRunning = false;
                                    OnDataMismatch(this, EventArgs.Empty);
                                    return;
                                }
                            }
                            UpdateProtocolInfo();
                        }
                    }

                    // The loop ended because of Timeout, not Stop, so the last step's result is
                    // reported through CommunicationError.
                    if(Timeout)
                    {
                        OnCommunicationErrorEvent(this, new CyCommunicationErrorEventArgs(result));
                    }                    
                }
                else
                {
                    // While stopped, the outer loop polls once a second and keeps refreshing
                    // protocol info and sync availability.
                    Thread.Sleep(1000); // a long pause until the next start
                }
            }
        }

        /// <summary>
        /// The whole RAM image is read into a fresh mailbox. It is queued only when the snapshot is
        /// new: in SyncRead mode after each ONE_SCAN command completes, and in other modes when the
        /// scan counter has changed since the previous read.
        /// </summary>
        protected virtual CyECommError ReadFromRam(ref uint scanCounter, ref uint prevScanCounter, CyEReadMode readMode)
        {
            CyECommError result = CyECommError.SUCCESS;

            CyMailbox currentData = new CyMailbox(m_regRam.Size);

            // Sync mode asks the device for one scan and waits up to two seconds for it to finish
            // before reading. With sync reading unconfirmed, nothing is read and SUCCESS is
            // returned.
            if (readMode == CyEReadMode.SyncRead)
            {
                if (m_isSyncReadAvailable)
                {
                    result = SendCmd(m_regRam, CyECsCmd.CY_CAPSENSE_TUNER_CMD_ONE_SCAN, 2000);

                    if (result != CyECommError.SUCCESS)
                    {
                        return result;
                    }

                    result = TriggerRead(m_regRam, currentData);

                    if (result != CyECommError.SUCCESS)
                    {
                        return result;
                    }
                    
                    m_chartQueue.Enqueue(currentData);
                    m_logQueue.Enqueue(currentData);
                    m_currentReadMailbox = currentData;
                    m_packetsCount++;
                }
            }
            else
            {
                result = TriggerRead(m_regRam, currentData);
                if (result != CyECommError.SUCCESS)
                {
                    return result;
                }
                // Checks the Cmd value last stored in the shared map, not the snapshot just read.
                // If it is SCAN_V, a RESUME is sent and the snapshot is dropped.
                if (m_regRam.Cmd.Value == (uint)CyECsCmd.CY_CAPSENSE_TUNER_CMD_SCAN_V)
                {
                    result = SendCmd(m_regRam, CyECsCmd.CY_CAPSENSE_TUNER_CMD_RESUME, 2000);
                    if (result != CyECommError.SUCCESS)
                    {
                        return result;
                    }
                }
                else
                {
                    // The counter is taken from the snapshot bytes. An unchanged value means the
                    // device has not finished a new scan, so the data is not queued or counted.
                    scanCounter = GetRegisterValue(m_regRam.ScanCounter, currentData); //[2:3]

                    if (scanCounter != prevScanCounter)
                    {
                        prevScanCounter = scanCounter;

                        m_chartQueue.Enqueue(currentData);
                        m_logQueue.Enqueue(currentData);
                        m_currentReadMailbox = currentData;
                        m_packetsCount++;
                    }
                }
            }
            // Only the first successful read after Start, or after a restart-causing write, flags
            // that a full refresh is needed.
            if (result == CyECommError.SUCCESS
                && m_readAllPending)
            {
                m_readAllPending = false;
                m_readAllRequired = true;
            }

            return result;
        }

        /// <summary>
        /// Sends RESUME only when the last known command in the given map is SCAN_V. Otherwise it
        /// does nothing and returns SUCCESS.
        /// </summary>
        private CyECommError ResumeIfNeeded(CyRegRam regRam)
        {
            CyECommError result = CyECommError.SUCCESS;
            if (regRam.Cmd.Value == (uint)CyECsCmd.CY_CAPSENSE_TUNER_CMD_SCAN_V)
            {
                result = SendCmd(regRam, CyECsCmd.CY_CAPSENSE_TUNER_CMD_RESUME, 2000);
                if (result != CyECommError.SUCCESS)
                {
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Fetches protocol info only once per request flag, so the summary text is not parsed on
        /// every loop step.
        /// </summary>
        private void UpdateProtocolInfo()
        {
            if (RequestSummaryInfo)
            {
                ProtocolInfo = GetProtocolInfo();
                RequestSummaryInfo = false;
            }
        }

        /// <summary>
        /// MainLoop passes its raw-count pair as the counters here. Each new counter value adds one
        /// raw sample of the chosen sensor to m_snr. The first sync-mode call also sets up the SNR
        /// test on the device.
        /// </summary>
        private CyECommError MeasureSnr(ref uint scanCounter, ref uint prevScanCounter, CyEReadMode readMode)
        {
            CyECommError result = CyECommError.SUCCESS;

            if (readMode == CyEReadMode.SyncRead)
            {
                if (!m_snr.IsSyncDone)
                {
                    InitSnrTest();
                    m_snr.IsSyncDone = true;
                }

                // In sync mode the SNR test counter decides freshness. Each new value triggers an
                // SNR scan, a read of the first raw count and SAVE_NEWEST_TOUCH, each waiting up
                // to two seconds.
                TriggerRead(m_regRam.SnrTestScanCounter);
                scanCounter = m_regRam.SnrTestScanCounter.Value;
                
                if (scanCounter != prevScanCounter)
                {
                    prevScanCounter = scanCounter;                              

                    if (m_isSyncReadAvailable)
                    {
                        result = SendCmd(m_regRam, CyECsCmd.CY_CAPSENSE_TUNER_CMD_SNR_SCAN_V, 2000);

                        if (result != CyECommError.SUCCESS)
                        {
                            return result;
                        }

                        result = TriggerRead(m_regRam.SnrTestRawCount);

                        if (result != CyECommError.SUCCESS)
                        {
                            return result;
                        }

                        m_snr.EnqueueRawCount((ushort)m_regRam.SnrTestRawCount[0].Value);

                        result = SendCmd(m_regRam, CyECsCmd.CY_CAPSENSE_TUNER_CMD_SNR_SAVE_NEWEST_TOUCH, 2000);

                        if (result != CyECommError.SUCCESS)
                        {
                            return result;
                        }

                        m_packetsCount++;
                    }
                }
            }
            else if (m_commApi.AddressSizeBytes > 0)
            {
                // Addressed async links read only the scan counter and the sensor's first raw
                // register instead of the whole RAM image.
                TriggerRead(m_regRam.ScanCounter);
                scanCounter = m_regRam.ScanCounter.Value;
                if (scanCounter != prevScanCounter)
                {
                    prevScanCounter = scanCounter;

                    CyRegRamSensor regRamSensor = m_regRam.SensorDict[m_snr.SensorName];
                    TriggerRead(regRamSensor.Raw[0]);
                    m_snr.EnqueueRawCount((ushort)regRamSensor.Raw[0].Value);

                    m_packetsCount++;
                }
                else if (scanCounter == m_regRam.ConfigId.Value)
                {
                    // A scan counter equal to ConfigId prompts the same DeviceId check MainLoop
                    // uses for I2C sub-address problems. On a match it stops running but keeps the
                    // thread.
                    TriggerRead(m_regRam.DeviceId);
                    if (m_regRam.DeviceId.Value == m_regRam.ConfigId.Value)
                    {
                        string message = TunerResources.I2CSubAddressError;

                        CyTunerGuiHelper.ShowErrorMessage(false, Owner, message);
                        m_isRunning = false;
                        OnDataMismatch(this, EventArgs.Empty);
                    }
                }
            }
            else
            {
                // Without sub-addresses only address 0 can be read, so the whole map is read to
                // reach the counter and the raw value.
                TriggerRead(m_regRam);
                scanCounter = m_regRam.ScanCounter.Value;
                if (scanCounter != prevScanCounter)
                {
                    prevScanCounter = scanCounter;

                    CyRegRamSensor regRamSensor = m_regRam.SensorDict[m_snr.SensorName];
                    m_snr.EnqueueRawCount((ushort)regRamSensor.Raw[0].Value);

                    m_packetsCount++;
                }
            }

            return result;
        }

        /// <summary>
        /// Reads one register and decodes it into the register object, so its Value reflects the
        /// device. On failure the register keeps its old value.
        /// </summary>
        private CyECommError TriggerRead(CyRegItem reg)
        {
            CyECommError result = CyECommError.SUCCESS;
            CyMailbox triggerSource = new CyMailbox();

            result = TriggerRead(reg, triggerSource);
            
            if (result == CyECommError.SUCCESS)
            {
                reg.SetByteArray(triggerSource.Data);
            }
            return result;

        }

        /// <summary>
        /// The mailbox's own buffer is passed by reference, so a freshly allocated or reused buffer
        /// ends up stored back in the mailbox.
        /// </summary>
        private CyECommError TriggerRead(CyRegItem reg, CyMailbox mailbox)
        {
            byte[] data = mailbox.Data;
            CyECommError result = ReadData(reg, ref data);
            mailbox.Data = data;
            return result;

        }

        /// <summary>
        /// Writes the register's whole byte image at its address. This needs an addressed transport
        /// unless the address is 0.
        /// </summary>
        private CyECommError TriggerWrite(CyRegItem reg)
        {
            byte[] regData = reg.GetByteArray();

            return WriteData(reg, regData);
        }

        /// <summary>
        /// Write Data to Device
        /// </summary>
        /// <param name="reg">register whose writable bytes will be written</param>
        /// <param name="origData">previously read data used to find the changed bytes</param>
        /// <returns></returns>
        private CyECommError TriggerWriteMask(CyRegItem reg, byte[] origData = null)
        {
            CyECommError result = CyECommError.SUCCESS;

            // Consecutive writable bytes are sent as one write, starting at the address of the
            // first byte in the run. Example: base 0x10 with mask RW, RW, R, RW writes two bytes
            // at 0x10, then one byte at 0x13.
            int currentAddress = 0x00; // will be set on first write
            int baseAddress = reg.Address;
            List<byte> WriteMask = new List<byte>();
            byte[] newData = reg.GetByteArray();            
            
            CyEAccess[] accessMask;            
            // Every mode other than Async passes true. The returned flag says whether the device
            // needs a restart after these writes.
            bool needResume = reg.GetAccessMask(m_readMode == CyEReadMode.Async ? false : true, out accessMask, origData);
            
            bool lastWritePending = false;
            bool syncModeWasClient = false;
            
            for (int i = 0; i < accessMask.Length; i++)
            {
                if (accessMask[i] == CyEAccess.RW)
                {
                    WriteMask.Add(newData[i]);
                    lastWritePending = false;
                    if (WriteMask.Count == 1)
                    {
                        currentAddress = baseAddress + i;
                    }
                }
                else
                {
                    lastWritePending = true;
                }

                // A run is flushed when a non-writable byte ends it, or at the last index so a
                // trailing run is not lost.
                if (lastWritePending || (i == accessMask.Length - 1))
                {
                    if(WriteMask.Count > 0)
                    {
                        // if we are in the Sync Read mode and the Client not was set, set it
                        if ((m_readMode == CyEReadMode.SyncRead) && (m_isSyncReadAvailable) && (!syncModeWasClient))
                        {

                            result = SendCmd(m_regRam, CyECsCmd.CY_CAPSENSE_TUNER_CMD_CLIENT, 2000);
                            if (result != CyECommError.SUCCESS)
                            {
                                break;
                            }
                            syncModeWasClient = true;
                           
                        }
                        // write only writable random registers.
                        result = WriteData(currentAddress, WriteMask.ToArray());
                        if (result != CyECommError.SUCCESS)
                        {
                            break;
                        }
                        // A new list starts the next run, and its first byte sets currentAddress
                        // again.
                        WriteMask = new List<byte>();
                    }
                }
            }
            // CLIENT is sent only when at least one run was written in confirmed sync mode, so
            // RESTART or CLIENT_RELEASE follow only in that case.
            if (syncModeWasClient && (result == CyECommError.SUCCESS))
            {
                if (needResume)
                {
                    result = SendCmd(m_regRam, CyECsCmd.CY_CAPSENSE_TUNER_CMD_RESTART, 2000);
                    // RESTART's result becomes the return value. A missing LAST_WRITE reply,
                    // waited for up to five seconds, only shows a message, and the next read is
                    // still flagged to refresh everything.
                    if (SendCmd(m_regRam, CyECsCmd.CY_CAPSENSE_TUNER_CMD_LAST_WRITE, TIMER_INTERVAL) != CyECommError.SUCCESS)
                    {
                        Owner.ShowError(TunerResources.ApplyToDeviceNoResponse);
                    }
                    m_readAllPending = true;
                }
                else
                {
                    result = SendCmd(m_regRam, CyECsCmd.CY_CAPSENSE_TUNER_CMD_CLIENT_RELEASE, 2000);
                }
            }

            return result;
        }

        /// <summary>
        /// Cmd is set and Complete is cleared in the map, and both go out in one TunerCmd write.
        /// Polling then waits for the device to set Complete.
        /// </summary>
        private CyECommError SendCmd(CyRegRam regRam, CyECsCmd cmd, double timeoutMs = 2000)
        {
            CyECommError result = CyECommError.SUCCESS;

            regRam.Cmd.Value = (uint)cmd;
            regRam.Complete.Value = 0;

            result = TriggerWrite(regRam.TunerCmd);
            if (result != CyECommError.SUCCESS)
            {
                return result;
            }

            return GetResponse(m_regRam, timeoutMs);
        }

        /// <summary>
        /// Polls the m_regRam command register. Because of the do-while, a timeout of 0 still makes
        /// one read. Anything other than a SUCCESS completion within the time, including a
        /// still-pending one, gives NO_RESPONSE.
        /// </summary>
        private CyECommError GetResponse(CyRegRam regRam, double timeoutMs)
        {
            double timePassed = 0;
            CyECsComplete complete = CyECsComplete.NOT_COMPLETE;

            // The stopwatch is shared and reset after each use, so polls must not overlap. The
            // ping timer's handler also uses it from a timer thread.
            m_stopwatch.Start();

            do
            {
                TriggerRead(regRam.TunerCmd);
                complete = (CyECsComplete)regRam.Complete.Value;
                timePassed = m_stopwatch.Elapsed.TotalMilliseconds;
            } while ((complete == CyECsComplete.NOT_COMPLETE) 
                    && timePassed < timeoutMs);

            m_stopwatch.Stop();
            m_stopwatch.Reset();            

            if (complete != CyECsComplete.SUCCESS)
            {
                return CyECommError.NO_RESPONSE;
            }

            return CyECommError.SUCCESS;
        }

        /// <summary>
        /// Sends SYNC_PING with one immediate poll. If the device is not done yet, the ping timer
        /// gives it three more seconds before pingTimer_Elapsed decides.
        /// </summary>
        private void PingSyncRead()
        {
            if (CheckSyncReadAvail())
            {
                CyECommError result = SendCmd(m_regRam, CyECsCmd.CY_CAPSENSE_TUNER_CMD_SYNC_PING, 0);

                if (result == CyECommError.SUCCESS)
                {
                    m_isSyncReadAvailable = true;
                }
                else
                {
                    m_isSyncReadAvailable = false;
                    m_pingTimer.Start();
                }
            }
        }

        /// <summary>
        /// Sync reading needs a sub-address. Otherwise the read mode is forced to Async and
        /// SyncReadError is raised on every call.
        /// </summary>
        private bool CheckSyncReadAvail()
        {
            if (m_commApi.AddressSizeBytes > 0)
            {
                return true;
            }

            m_readMode = CyEReadMode.Async;
            m_isSyncReadAvailable = false;
            OnSyncReadError(this, EventArgs.Empty);
            return false;            
        }

        /// <summary>
        /// Also clears m_throwCommunicationErrors, so Timeout stays false until a later failure
        /// sets it again through UpdateErrorCounter.
        /// </summary>
        public void ResetErrors()
        {
            if (m_timer.Enabled)
            {
                m_timer.Stop();
            }
            m_errorCount = 0;
            m_timeoutElapsed = false;
            m_throwCommunicationErrors = false;
        }

        /// <summary>
        /// On mismatch it shows a message, stops running and raises DataMismatch. Callers then
        /// abort their connect or end the worker thread.
        /// </summary>
        private bool CheckConfigId(ushort deviceConfigId, ushort customizerConfigId)
        {
            if (deviceConfigId != customizerConfigId)
            {
                string message = string.Format(TunerResources.ChecksumMismatch, customizerConfigId, deviceConfigId);

                // A device ID whose low byte is zero, for example 0x1200, adds the I2C sub-address
                // hint. Any other mismatch gets the generic hint.
                if ((deviceConfigId & 0xFF) == 0)
                { // LSB
                    message += " " + TunerResources.ChecksumMismatchI2CSubAddress;
                }
                else
                {
                    message += " " + TunerResources.ChecksumMismatchGeneric;
                }
                
                CyTunerGuiHelper.ShowErrorMessage(false, Owner, message);
                m_isRunning = false;
                OnDataMismatch(this, EventArgs.Empty);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Check whether memory size greater than 256. Memory offset can't be more than 255 in that case. 
        /// </summary>
        /// <returns></returns>
        private bool CheckSubAddress()
        {
            if (HasSubAddress)
            {
                // Example: a one-byte sub-address can reach offsets 0 through 255, so a 300-byte
                // map is rejected. A two-byte sub-address passes at any size.
                if ((SubAddress != 0x02) && (m_regRam.Size > MAX_ADDRESS_SIZE))
                {
                    CyTunerGuiHelper.ShowErrorMessage(false, Owner, TunerResources.SubAddressError);
                    m_isRunning = false;
                    return false;
                }                
            }

            return true;
        }

        private static uint GetRegisterValue(CyRegister reg, CyMailbox mailbox)
        {
            byte[] data = new byte[reg.Size];
            // The register address is used as an offset into the snapshot, which holds the RAM
            // image from address 0. That register's bytes must lie inside the mailbox data.
            Array.Copy(mailbox.Data, reg.Address, data, 0, reg.Size);
            reg.SetByteArray(data);
            return reg.Value;            
        }

        /// <summary>
        /// Only I2C gets extra detail. Each summary line is matched by case-insensitive substring,
        /// in the order shown, so a line is used for the first key it contains.
        /// </summary>
        private CyProtocolInfo GetProtocolInfo()
        {            
            var summaryInfo = GetSummaryInfo();

            //1. Устанавливаем протокол
            CyProtocolInfo protocolInfo = new CyProtocolInfo(CyProtocolInfo.GetProtocol(summaryInfo));
            switch (protocolInfo.Protocol)
            {
                case CyProtocolInfo.CyEProtocol.UART:
                    break;

                case CyProtocolInfo.CyEProtocol.I2C:
                    protocolInfo.I2cProtocolInfo = new CyI2cProtocolInfo();
                    foreach (string infoItem in summaryInfo)
                    {
                        var infoItemValue = CyProtocolInfo.GetSummaryInfoItemValue(infoItem);

                        // When TryParse fails it sets its out value to zero, so an unparsable item
                        // stores 0, not the -1 the locals start with.
                        if (infoItem.ToUpper().Contains("I2C Address".ToUpper()))
                        {
                            byte address = 0;
                            byte.TryParse(infoItemValue, out address);
                            
                            protocolInfo.I2cProtocolInfo.Address = address;
                        }
                        else if (infoItem.ToUpper().Contains("POWER".ToUpper()))
                        {
                            double power = -1;
                            double.TryParse(infoItemValue, out power);
                            protocolInfo.I2cProtocolInfo.Power = power;
                        }
                        else if (infoItem.ToUpper().Contains("VOLTAGE_ADC".ToUpper()))
                        {
                            int voltageADC = -1;
                            int.TryParse(infoItemValue, out voltageADC);
                            protocolInfo.I2cProtocolInfo.VoltageADC = voltageADC;
                        }
                        else if (infoItem.ToUpper().Contains("FREQUENCY".ToUpper()))
                        {
                            double freq = -1;
                            double.TryParse(infoItemValue, out freq);
                            // The summary value is divided by 1000 before storing, so 400000
                            // becomes 400.
                            protocolInfo.I2cProtocolInfo.FrequencyKHz = freq / 1000; // kHz
                        }                        
                    }
                    break;

                case CyProtocolInfo.CyEProtocol.SPI:
                    break;
            }
            return protocolInfo;

        }

        /// <summary>
        /// Every API exception ends the connection first. The message names the failing call and
        /// shows the exception text when an owner is set.
        /// </summary>
        public void ShowCommunicationApiError(Exception ex, string methodName)
        {
            Disconnect();
            if (Owner != null)
            {
                Owner.ShowError(TunerResources.TunerCommApiError, methodName, ex.Message);
            }
        }

        public void ShowCommErrorMessage(CyECommError errorCode)
        {
            string errorMessage = CyEnumUtils.GetCommErrorDescription(errorCode);

            CyTunerGuiHelper.ShowErrorMessage(false, Owner, errorMessage);
        }

        /// <summary>
        /// Sends SNR_INITIALIZE, writes the chosen sensor's widget and sensor indices to the
        /// device, then sends SAVE_NEWEST_TOUCH. The sensor is looked up by the name stored in
        /// m_snr.
        /// </summary>
        private void InitSnrTest()
        {
            SendCmd(m_regRam, CyECsCmd.CY_CAPSENSE_TUNER_CMD_SNR_INITIALIZE);
            CySensor sensor = m_tuner.CurrentParameters.Sensors.Find(sns => sns.Name == m_snr.SensorName);

            int sensorIndex = sensor.Widget.FindSensorIndexByName(sensor.Name);
            int widgetIndex = m_tuner.CurrentParameters.Widgets.FindWidgetIndexByName(sensor.Widget.Name);
            m_regRam.SnrTestWidgetId.Value = (uint)widgetIndex;
            m_regRam.SnrTestSensorId.Value = (uint)sensorIndex;
            TriggerWrite(m_regRam.SnrTestWidgetId);
            TriggerWrite(m_regRam.SnrTestSensorId);
            SendCmd(m_regRam, CyECsCmd.CY_CAPSENSE_TUNER_CMD_SNR_SAVE_NEWEST_TOUCH);
        }

        #endregion

        #region Events

        private void OnCommunicationErrorEvent(object sender, CyCommunicationErrorEventArgs e)
        {
            // The handler is copied first so a subscriber leaving between the null check and the
            // call cannot cause a null invocation. The same pattern is used by the two raisers
            // below.
            EventHandler<CyCommunicationErrorEventArgs> handler = this.CommunicationError;
            if (handler != null) 
            {
                handler(sender, e);
            }
        }

        private void OnSyncReadError(object sender, EventArgs e)
        {
            EventHandler<EventArgs> handler = this.SyncReadError;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void OnDataMismatch(object sender, EventArgs e)
        {
            EventHandler<EventArgs> handler = this.DataMismatch;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region Timer

        /// <summary>
        /// Fires once per run of errors. Stopping here keeps the flag set until ResetErrors clears
        /// it.
        /// </summary>
        private void m_timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            m_timer.Stop();
            m_timeoutElapsed = true;
        }

        /// <summary>
        /// Runs on a timer thread. It polls Complete once, so an answer to the earlier SYNC_PING
        /// that came during the three seconds confirms sync reading. The timer is stopped so it
        /// fires once per failed ping.
        /// </summary>
        private void pingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            CyECommError result = GetResponse(m_regRam, 0);
            m_isSyncReadAvailable = (result == CyECommError.SUCCESS);

            m_pingTimer.Stop();

            if (!m_isSyncReadAvailable)
            {
                OnSyncReadError(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Infrastructure

        /// <summary>
        /// Yields the extended summary lines first, then the basic summary with each ':' replaced
        /// by " = ". Example: "Port: X" becomes "Port = X".
        /// </summary>
        private IEnumerable<string> GetSummaryInfo()
        {
            string[] origExtendedSummaryInfo;

            try
            {
                // Splitting on CR and LF separately leaves an empty entry between each CR-LF pair.
                // Those are skipped below. An exception, such as a null string, yields no extended
                // lines.
                origExtendedSummaryInfo = m_commApi.ExtendedSummaryInfo.Split(new[] { '\r', '\n' });
            }
            catch (Exception)
            {
                origExtendedSummaryInfo = new string[0];
            }

            for (int i = 0; i < origExtendedSummaryInfo.Length; i++)
            {
                if (string.IsNullOrEmpty(origExtendedSummaryInfo[i]))
                {
                    continue;
                }

                yield return origExtendedSummaryInfo[i];
            }

            yield return m_commApi.SummaryInfo.Replace(":", SUMINFO_SEPARATOR);
        }

        /// <summary>
        /// Successes clear the whole error state. Failures count up and arm the five-second timer
        /// on the first one.
        /// </summary>
        private void UpdateErrorCounter(CyECommError errorCode)
        {
            if (errorCode != CyECommError.SUCCESS)
            {
                m_errorCount++;
                m_throwCommunicationErrors = true;
                if (errorCode == CyECommError.ERR_NOT_CONNECTED)
                {
                    // A lost connection meets both the count and the time parts of Timeout at
                    // once, so loops checking Timeout stop on their next check.
                    m_errorCount += MAX_ALLOWED_ERROR_COUNT;
                    m_timeoutElapsed = true;
                    return;
                }
                if (m_errorCount == 1)
                {
                    m_timer.Start();
                }
            }
            else
            {
                ResetErrors();
            }
        }

        #endregion	
        
    }    
}
