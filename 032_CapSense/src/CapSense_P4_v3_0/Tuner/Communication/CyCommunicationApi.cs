/*
 * Runs a tuner session with a device through a communication API. Connect starts a background
 * worker running MainLoop. While the connection flag holds and Start has set the running flag, the
 * worker reads the device's register RAM and passes each new snapshot to the chart and log queues
 * and to RealTimeReadMailbox. Data placed in RealTimeWriteMailbox is written before any read, and
 * an active SNR measurement replaces normal reads. Firmware commands go through the TunerCmd
 * register: a command code is written, then its Complete field is polled. In sync read mode a PING
 * must succeed first, and scanning is suspended around each full read or write and resumed after
 * it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Timers;
using System.Threading;
using System.Windows.Forms;
using CapSense_P4_v3_0.RegisterMap;
using Timer = System.Timers.Timer;

namespace CapSense_P4_v3_0.Tuner.Communication
{
    public class CyCommunication
    {
        /// <summary>
        /// Raised on the worker thread when the API reports a timeout and the inner polling loop
        /// ends, carrying the result of the last read or write.
        /// </summary>
        public event EventHandler<CyCommunicationErrorEventArgs> CommunicationError;
        /// <summary>
        /// Raised from the ping timer when a delayed PING check still finds the firmware not done,
        /// meaning sync reads stay unavailable.
        /// </summary>
        public event EventHandler<EventArgs> SyncReadError;
        public event EventHandler<EventArgs> DataMismatch;
        #region properties

        /// <summary>
        /// Delay before the ping timer rechecks a PING that did not complete at once.
        /// </summary>
        const double PING_TIMEOUT_MS = 3000;
        const double CMD_TIMEOUT_MS = 2000;
        /// <summary>
        /// Longer wait used for the PING that follows a RESTART command.
        /// </summary>
        const double RESTART_TIMEOUT_MS = 5000;

        Thread                 m_thread;
        /// <summary>
        /// The connection and running flags are volatile because the UI thread sets them while the
        /// worker thread reads them on each loop pass.
        /// </summary>
        volatile CyTunerCommunicationApi  m_commApi;
        volatile bool          m_isConnected;
        volatile bool          m_isRunning;
        volatile bool          m_isAppClosing;
        CyTunerParameters      m_parameters;
        /// <summary>
        /// Register map of the device RAM. MainLoop rebuilds it on every start of polling, and each
        /// read and command goes through it.
        /// </summary>
        CyRegRam               m_regRam;
        CyBuffer<CyMailbox>    m_chartQueue = new CyBuffer<CyMailbox>(500);
        CyBuffer<CyMailbox>    m_logQueue = new CyBuffer<CyMailbox>(500);
        CyMailbox              m_currentReadMailbox;
        CyMailbox              m_currentWriteMailbox;
        uint                   m_packetsCount;
        bool                   m_syncRead;
        /// <summary>
        /// Set only after the firmware answers a PING. Without it, sync mode reads only the scan
        /// counter and never fetches full snapshots.
        /// </summary>
        bool                   m_isSyncReadAvailable;
        /// <summary>
        /// True until the first successful read pass after Start. That pass then sets
        /// m_readAllRequired so consumers know the whole RAM was read.
        /// </summary>
        bool                   m_readAllPending = true;
        CySnr                  m_snr;
        bool                   m_readAllRequired;
        System.Diagnostics.Stopwatch m_stopwatch;
        Timer m_pingTimer;

        public bool IsRunning
        {
            get
            {
                return m_isRunning;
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
                m_isConnected = value;
            }
        }

        public bool IsAppClosing
        {
            get
            {
                return m_isAppClosing;
            }
            set
            {
                m_isAppClosing = value;
            }
        }

        public bool SyncRead
        {
            get
            {
                return m_syncRead;
            }
            // Setting true while polling runs probes the firmware at once if sync reads are not
            // yet known to work. When not running, the probe happens at the next start of polling
            // in MainLoop.
            set
            {
                if (m_isRunning)
                {
                    //ping sync read, only if IsRunning
                    if (value && !m_isSyncReadAvailable)
                    {
                        PingSyncRead();
                    }
                }
                m_syncRead = value;
            }
        }

        public CySnr Snr
        {
            get
            {
                return m_snr;
            }
            set
            {
                m_snr = value;
            }
        }

        public bool ReadAllRequired
        {
            get
            {
                return m_readAllRequired;
            }
            set
            {
                m_readAllRequired = value;
            }
        }

        public bool ReadAllPending
        {
            get
            {
                return m_readAllPending;
            }
            set
            {
                m_readAllPending = value;
            }
        }

        public CyMailbox RealTimeReadMailbox
        {
            get 
            { 
                return m_currentReadMailbox; 
            }
            set 
            { 
                m_currentReadMailbox = value; 
            }
        }

        public CyMailbox RealTimeWriteMailbox
        {
            get 
            { 
                return m_currentWriteMailbox;
            }
            set 
            { 
                m_currentWriteMailbox = value; 
            }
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

        public string SelectedPort
        {
            get { return m_commApi.SelectedPort; }
        }

        public CyProtocolInfo ProtocolInfo { get; private set; }
        #endregion

        #region constructors

        public CyCommunication(CyTunerCommunicationApi commApi, CyTunerParameters parameters)
        {
            m_packetsCount = 0;

            m_commApi = commApi;
            m_parameters = parameters;
            m_stopwatch = new Stopwatch();

            m_currentReadMailbox = new CyMailbox();
            m_currentWriteMailbox = new CyMailbox();
            m_pingTimer = new Timer();

            RequestSummaryInfo = true;
            m_pingTimer.Interval = (PING_TIMEOUT_MS);
            m_pingTimer.Elapsed += new ElapsedEventHandler(pingTimer_Elapsed);
        }
        #endregion

        #region external communication commands
        
        /// <summary>
        /// Lets the API show its own configuration dialog. On an exception the session is
        /// disconnected, the error is shown, and SUCCESS is still returned.
        /// </summary>
        public CyECommError LaunchCommunicationSetup(IWin32Window owner)
        {
            CyECommError result = CyECommError.SUCCESS;

            try
            {
                result = m_commApi.ConfigureCommunications(owner);
            }
            catch(Exception ex)
            {
                ShowCommunicationApiError(ex, "ConfigureCommunications");
            }

            return result;
        }

        /// <summary>
        /// Only sets flags. The worker started by Connect picks them up on its next pass, so
        /// Connect must have succeeded for polling to begin.
        /// </summary>
        public void Start()
        {
            m_readAllPending = true;
            m_isRunning = true;
        }

        public void Stop()
        {
            m_isRunning = false;
            m_pingTimer.Stop();
            // Discards the packet count so a later rate reading starts from zero.
            GetPacketCount();
        }

        /// <summary>
        /// On success, aborts any earlier worker and starts a new background STA thread on
        /// MainLoop. A background thread does not keep the process alive on exit.
        /// </summary>
        public CyECommError Connect()
        {
            CyECommError result = CyECommError.SUCCESS;
            
            try
            {
                result = m_commApi.Connect();
                IsConnected = result == CyECommError.SUCCESS;

                if (IsConnected)
                {
                    if (m_commApi == null)
                    {
                        m_isRunning = false;
                    } 
                    else
                    {
                        if (m_thread != null)
                        {
                            m_thread.Abort();
                        }

                        m_thread = new Thread(MainLoop);
                        m_thread.Name = "Tuner communication";
                        m_thread.IsBackground = true;
                        m_thread.SetApartmentState(ApartmentState.STA);
                        m_thread.Start();
                    }
                }
            }
            catch(Exception ex)
            {
                ShowCommunicationApiError(ex, "Connect");
            }

            return result;
        }

        /// <summary>
        /// Clearing both flags ends the worker: the inner loop stops on the running flag and the
        /// outer loop stops on the connection flag.
        /// </summary>
        public CyECommError Disconnect()
        {
            CyECommError result = CyECommError.SUCCESS;
            
            try
            {
                result = m_commApi.Disconnect();
                IsConnected = false;
                m_isRunning = false;
            }
            catch(Exception ex)
            {
                ShowCommunicationApiError(ex, "Disconnect");
            }

            return result;
        }

        /// <summary>
        /// Copies the pending bytes into the register map and writes only the writable parts. The
        /// mailbox is cleared only on success, so a failed write is tried again on the next loop
        /// pass, which checks the write mailbox first.
        /// </summary>
        public CyECommError WriteToRam()
        {
            CyECommError result = CyECommError.SUCCESS;
            if (IsConnected && !m_currentWriteMailbox.IsEmpty)
            {
                if(m_regRam == null)
                {
                    m_regRam = new CyRegRam(m_parameters);
                }
                m_regRam.SetByteArray(m_currentWriteMailbox.Data);

                result = TriggerWriteMask(m_regRam);
                if(result == CyECommError.SUCCESS)
                {
                    m_currentWriteMailbox.Clear();
                }
            }

            return result;
        }

        #region packets per sec counter

        /// <summary>
        /// Returns the number of snapshots taken since the previous call and resets it. Calling it
        /// at a fixed interval gives a packet rate.
        /// </summary>
        public uint GetPacketCount()
        {
            uint result = m_packetsCount;
            m_packetsCount = 0;
            return result;
        }

        public IList<string> GetPorts()
        {
            return m_commApi.GetPorts();
        }

        public CyECommError SelectPort(string port)
        {
            return m_commApi.SelectPort(port);
        }
        #endregion
        #endregion

        #region internal communication

        /// <summary>
        /// Worker body. The outer loop lasts while connected and refreshes protocol info on
        /// request. Each time running becomes true, it rebuilds the register map, reads all RAM
        /// once, checks the config ID, reports the device ID, probes sync reads, then polls until
        /// Stop or an API timeout.
        /// </summary>
        void MainLoop()
        {
            while(m_isConnected)
            {
                UpdateProtocolInfo();
                
                if(m_isRunning)
                {
                    m_regRam = new CyRegRam(m_parameters);

                    // to verify the Sync communication validity, checksum of device is read both at start and end of sync communication.
                    ushort startconfigId = ((ushort)m_regRam.ConfigId.Value);

                    // read RAM space
                    CyECommError result = TriggerRead(m_regRam);

                    // to verify the Sync communication validity, checksum of device is read both at start and end of sync communication.
                    ushort endconfigId = ((ushort)m_regRam.ConfigId.Value);
                    // The first ID comes from the newly built map and the second from the device
                    // read. If they differ, polling stops and the method returns, which ends the
                    // thread, so only a new Connect restarts the worker.
                    if (endconfigId != startconfigId)
                    {
                        string errorMessage = String.Format(TunerResources.ChecksumMismatch, startconfigId, endconfigId);
                        CyTunerGuiHelper.ShowErrorMessage(m_parameters.IsAutomationMode, errorMessage);
                        OnDataMismatch(this, EventArgs.Empty);
                        m_isRunning = false;
                        return;
                    }
                    
                    ushort deviceId = ((ushort)m_regRam.DeviceId.Value);
                    m_parameters.OnDeviceUpdated(new CyDeviceEventArgs(deviceId));

                    // Both counter pairs start at 0, so the first nonzero scan counter read counts
                    // as a new scan.
                    uint scanCounter = 0;
                    uint prevScanCounter = scanCounter;

                    uint snrScanCounter = 0;
                    uint snrPrevScanCounter = snrScanCounter;

                    m_commApi.ResetErrors();
                    PingSyncRead();

                    // Each pass does one thing in priority order: a pending write, an SNR sample,
                    // or a normal read.
                    while (m_isRunning && !m_commApi.Timeout)
                    {
                        if (!m_currentWriteMailbox.IsEmpty) 
                        {
                            result = WriteToRam();                            
                        } 
                        else if (m_snr != null && m_snr.IsRunning)
                        {
                            MeasureSnr(ref snrScanCounter, ref snrPrevScanCounter, m_syncRead);
                        }
                        else
                        {
                            result = ReadFromRam(ref scanCounter, ref prevScanCounter, m_syncRead);
                        }

                        UpdateProtocolInfo();
                    }

                    if (m_commApi.Timeout)
                    {
                        OnCommunicationErrorEvent(this, new CyCommunicationErrorEventArgs(result));
                    }
                }
            }
        }

        /// <summary>
        /// Reads one snapshot when the device's scan counter has moved. In sync mode only the
        /// counter register is read each pass, and the full RAM is fetched between SUSPEND and
        /// RESUME so the firmware does not update it mid-read. Without sync, the full RAM is read
        /// every pass and the counter is taken from that copy. Example: counters 7, 7, 8 give one
        /// snapshot, at 8.
        /// </summary>
        protected virtual CyECommError ReadFromRam(ref uint scanCounter, ref uint prevScanCounter, bool syncRead)
        {
            CyECommError result = CyECommError.SUCCESS;
            CyMailbox mailbox = new CyMailbox(m_regRam.Size);

            if (syncRead)
            {
                result = TriggerRead(m_regRam.ScanCounter);
                if (result != CyECommError.SUCCESS)
                {
                    return result;
                }
                scanCounter = m_regRam.ScanCounter.Value;

                if(scanCounter != prevScanCounter)
                {
                    prevScanCounter = scanCounter;

                    if (m_isSyncReadAvailable)
                    {
                        result = SendCmd(m_regRam, CyECsCmd.SUSPEND);
                        if (result != CyECommError.SUCCESS)
                        {
                            return result;
                        }

                        result = TriggerRead(m_regRam, mailbox);
                        if (result != CyECommError.SUCCESS)
                        {
                            return result;
                        }

                        // The same mailbox object goes to both queues and becomes the current read
                        // mailbox, and a new one is made for each call.
                        m_chartQueue.Enqueue(mailbox);
                        m_logQueue.Enqueue(mailbox);
                        m_currentReadMailbox = mailbox;

                        result = SendCmd(m_regRam, CyECsCmd.RESUME);
                        if (result != CyECommError.SUCCESS)
                        {
                            return result;
                        }
                        
                        m_packetsCount++;
                    }
                }
            }
            else
            {
                result = TriggerRead(m_regRam, mailbox);
                if (result != CyECommError.SUCCESS)
                {
                    return result;
                }
                scanCounter = GetRegisterValue(m_regRam.ScanCounter, mailbox);

                if(scanCounter != prevScanCounter)
                {
                    prevScanCounter = scanCounter;

                    m_chartQueue.Enqueue(mailbox);
                    m_logQueue.Enqueue(mailbox);
                    m_currentReadMailbox = mailbox;

                    m_packetsCount++;
                }
            }

            // read the whole RAM on start
            if (result == CyECommError.SUCCESS && m_readAllPending)
            {
                m_readAllPending = false;
                m_readAllRequired = true;
            }

            return result;
        }

        /// <summary>
        /// RequestSummaryInfo starts true in the constructor, so protocol info is read once on the
        /// worker's first pass and again only when a caller sets the flag.
        /// </summary>
        void UpdateProtocolInfo()
        {
            // read protocol info it it is requested
            if (RequestSummaryInfo)
            {
                ProtocolInfo = GetProtocolInfo();
                RequestSummaryInfo = false;
            }
        }

        /// <summary>
        /// Collects raw counts for the SNR object. In sync mode the first call sets up the
        /// single-sensor test. After that, each change of the test scan counter triggers suspend, a
        /// raw count read and a RUN_SNR_TEST to start the next scan. Without sync, the normal scan
        /// counter is polled and the sensor's first raw register is read from its entry in
        /// SensorDict.
        /// </summary>
        CyECommError MeasureSnr(ref uint scanCounter, ref uint prevScanCounter, bool syncRead)
        {
            CyECommError result = CyECommError.SUCCESS;

            if (syncRead)
            {
                if (!m_snr.IsSyncDone)
                {
                    InitSnrTest();
                    m_snr.IsSyncDone = true;
                }
                
                TriggerRead(m_regRam.SnrTestScanCounter);
                scanCounter = m_regRam.SnrTestScanCounter.Value;

                if (scanCounter != prevScanCounter)
                {
                    prevScanCounter = scanCounter;

                    if (m_isSyncReadAvailable)
                    {
                        result = SendCmd(m_regRam, CyECsCmd.SUSPEND);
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
                        
                        result = SendCmd(m_regRam, CyECsCmd.RUN_SNR_TEST);
                        if (result != CyECommError.SUCCESS)
                        {
                            return result;
                        }

                        m_packetsCount++;
                    }
                }
            }
            else
            {
                TriggerRead(m_regRam.ScanCounter);
                scanCounter = m_regRam.ScanCounter.Value;

                if (scanCounter != prevScanCounter)
                {
                    prevScanCounter = scanCounter;

                    var reg = m_regRam.SensorDict[m_snr.SensorName];
                    TriggerRead(reg.Raw[0]);
                    m_snr.EnqueueRawCount((ushort)reg.Raw[0].Value);

                    m_packetsCount++;
                }
            }

            return result;
        }

        /// <summary>
        /// Reads a register from the device and stores the bytes in the register object itself, but
        /// only when the read succeeds.
        /// </summary>
        CyECommError TriggerRead(CyRegItem reg)
        {
            CyECommError result = CyECommError.SUCCESS;
            CyMailbox mailbox = new CyMailbox();

            result = TriggerRead(reg, mailbox);
            if(result == CyECommError.SUCCESS)
            {
                reg.SetByteArray(mailbox.Data);
            }

            return result;
        }

        /// <summary>
        /// The buffer is sized by reg.Size and given to the mailbox whatever the result.
        /// </summary>
        CyECommError TriggerRead(CyRegItem reg, CyMailbox mailbox)
        {
            CyECommError result = CyECommError.SUCCESS;
            byte[] readData = new byte[reg.Size];            
            result = m_commApi.ReadData(reg, ref readData);
            mailbox.Data = readData;
            
            return result;
        }
        
        CyECommError TriggerWrite(CyRegItem reg)
        {
            byte[] data = reg.GetByteArray();
            return m_commApi.WriteData(reg, data);
        }

        /// <summary>
        /// Writes only the bytes the access mask marks RW, as runs of adjacent writable bytes, each
        /// sent at its own address. Example: address 0x100 and mask RW,RW,R,RW give two bytes at
        /// 0x100, then one byte at 0x103. The mask call also says whether the change needs a device
        /// restart.
        /// </summary>
        CyECommError TriggerWriteMask(CyRegItem reg)
        {
            CyECommError result = CyECommError.SUCCESS;
            int registerAddress = 0;
            int address = reg.Address;
            List<byte> writeBuffer = new List<byte>();
            byte[] data = reg.GetByteArray();

            CyEAccess[] accessMask;
            bool restartDevice = reg.GetAccessMask(m_syncRead, out accessMask);
            bool isProtected = false;
            bool statusLockSent = false;

            for (int i = 0; i < accessMask.Length; i++)
            {
                if (accessMask[i] == CyEAccess.RW)
                {
                    writeBuffer.Add(data[i]);
                    isProtected = false;

                    if (writeBuffer.Count == 1)
                    {
                        registerAddress = address + i;
                    }
                }
                else
                {
                    isProtected = true;
                }

                // A run is flushed when a non-writable byte ends it or at the last index.
                if (isProtected || i == accessMask.Length - 1)
                {
                    if (writeBuffer.Count > 0)
                    {
                        // prevent buffer overwrites between commands write and read on FW
                        // first write of each sequence will call LOCK
                        if (m_syncRead && m_isSyncReadAvailable && !statusLockSent)
                        {
                            result = SendCmd(m_regRam, CyECsCmd.SUSPEND);
                            if(result != CyECommError.SUCCESS)
                            {
                                break;
                            }
                            statusLockSent = true;
                        }
                        result = m_commApi.WriteData(registerAddress, writeBuffer.ToArray());                     
                        if(result != CyECommError.SUCCESS)
                        {
                            break;
                        }
                        writeBuffer = new List<byte>();
                    }
                }
            }
            // send packet with register data, read back the result of the write command
            if(statusLockSent && result == CyECommError.SUCCESS)
            {
                // After a restart the firmware is pinged with the longer wait, and the whole RAM
                // is flagged for rereading because its contents may have been reset.
                if (restartDevice)
                {
                    result = SendCmd(m_regRam, CyECsCmd.RESTART);
                    if (SendCmd(m_regRam, CyECsCmd.PING, RESTART_TIMEOUT_MS) != CyECommError.SUCCESS)
                    {
                        Console.WriteLine("FW not responding after restart");
                    }
                    m_readAllPending = true;
                }
                else
                {
                    result = SendCmd(m_regRam, CyECsCmd.RESUME);
                }
            }

            return result;
        }

        /// <summary>
        /// Puts the command code in the map, clears Complete to 0, writes the TunerCmd register,
        /// then polls for completion. A failed write returns at once without polling.
        /// </summary>
        CyECommError SendCmd(CyRegRam regRam, CyECsCmd cmd, double timeoutMs = CMD_TIMEOUT_MS)
        {
            CyECommError result = CyECommError.SUCCESS;
            regRam.Cmd.Value = (uint)cmd;
            regRam.Complete.Value = 0;
            
            result = TriggerWrite(regRam.TunerCmd);            
            if(result != CyECommError.SUCCESS)
            {
                return result;
            }

            return GetResponse(m_regRam, timeoutMs);
        }

        /// <summary>
        /// Rereads TunerCmd until Complete leaves CMD_EXECUTING or the stopwatch passes the
        /// timeout. Because the loop body runs before the check, a timeout of 0 gives exactly one
        /// read. Only CMD_DONE counts as success, so any other Complete value gives NO_RESPONSE.
        /// </summary>
        CyECommError GetResponse(CyRegRam regRam, double timeoutMs)
        {
            double timeout = 0;
            CyECsComplete complete = CyECsComplete.CMD_EXECUTING;

            m_stopwatch.Start();

            do
            {
                TriggerRead(regRam.TunerCmd);
                complete = (CyECsComplete)regRam.Complete.Value;
                timeout = m_stopwatch.Elapsed.TotalMilliseconds;

            } while (complete == CyECsComplete.CMD_EXECUTING && timeout < timeoutMs);
            
            m_stopwatch.Stop();
            m_stopwatch.Reset();

            if (complete != CyECsComplete.CMD_DONE)
            {
                return CyECommError.NO_RESPONSE;
            }

            return CyECommError.SUCCESS;
        }

        /// <summary>
        /// Sends PING with no wait. If it is not done on the first read, sync reads are marked
        /// unavailable and the timer checks the reply again after PING_TIMEOUT_MS.
        /// </summary>
        void PingSyncRead()
        {
            if(!m_isRunning)
                return;

            CyECommError result = SendCmd(m_regRam, CyECsCmd.PING, 0);
            if(result == CyECommError.SUCCESS)
            {
                m_isSyncReadAvailable = true;
                return;
            }

            m_isSyncReadAvailable = false;
            m_pingTimer.Start();
        }

        /// <summary>
        /// Treats reg.Address as an offset into the snapshot. Example: Address 4 and Size 2 take
        /// bytes 4 and 5, store them in the register and return its decoded value.
        /// </summary>
        static uint GetRegisterValue(CyRegister reg, CyMailbox mailbox)
        {
            byte[] byteValue = new byte[reg.Size];
            Array.Copy(mailbox.Data, reg.Address, byteValue, 0, reg.Size);
            reg.SetByteArray(byteValue);
            return reg.Value;
        }

        /// <summary>
        /// Summary lines have the form "key = value", and keys are matched in any letter case. For
        /// I2C, the first key that matches in the order address, power, voltage, frequency wins.
        /// Frequency is divided by 1000, so "FREQUENCY = 400000" gives 400. When a parse fails,
        /// TryParse sets the value to 0.
        /// </summary>
        CyProtocolInfo GetProtocolInfo()
        {
            List<string> info = GetSummaryInfo();
            CyProtocolInfo protocolInfo = new CyProtocolInfo(CyProtocolInfo.GetProtocol(info));
            string strValue;

            switch (protocolInfo.Protocol)
            {
                case CyProtocolInfo.CyEProtocol.I2C:
                    protocolInfo.I2cProtocolInfo = new CyI2cProtocolInfo();
                    foreach (string item in info)
                    {
                        strValue = CyProtocolInfo.GetSummaryInfoItemValue(item);

                        if (item.ToUpper().Contains("I2C Address".ToUpper()))
                        {
                            byte i2cAddress = 0;
                            byte.TryParse(strValue, out i2cAddress);
                            protocolInfo.I2cProtocolInfo.Address = i2cAddress;
                        }
                        else if (item.ToUpper().Contains("POWER".ToUpper()))
                        {
                            double power = -1.0;
                            double.TryParse(strValue, out power);
                            protocolInfo.I2cProtocolInfo.Power = power;
                        }
                        else if (item.ToUpper().Contains("VOLTAGE_ADC".ToUpper()))
                        {
                            int voltageADC = -1;
                            int.TryParse(strValue, out voltageADC);
                            protocolInfo.I2cProtocolInfo.VoltageADC = voltageADC;
                        }
                        else if (item.ToUpper().Contains("FREQUENCY".ToUpper()))
                        {
                            double frequency = -1;
                            double.TryParse(strValue, out frequency);
                            protocolInfo.I2cProtocolInfo.FrequencyKHz = frequency / 1000;
                        }
                    }
                    break;
                default:
                    break;
            }

            return protocolInfo;
        }

        /// <summary>
        /// Copies the API's list so later parsing does not use the API's own collection.
        /// </summary>
        List<string> GetSummaryInfo()
        {
            if(m_commApi == null)
            {
                return new List<string>();
            }

            return new List<string>(m_commApi.SummaryInfo);
        }

        /// <summary>
        /// Does nothing while the application is closing. Otherwise it disconnects, which stops the
        /// worker, before the API shows the error.
        /// </summary>
        public void ShowCommunicationApiError(Exception ex, string methodName)
        {
            if(!m_isAppClosing)
            {
                Disconnect();
                m_commApi.ShowCommunicationApiError(ex, methodName);
            }
        }

        /// <summary>
        /// Suspends scanning, writes the widget and sensor indexes of the chosen sensor to the test
        /// registers, then starts the test, so the firmware scans only that sensor. Command results
        /// are not checked here.
        /// </summary>
        void InitSnrTest()
        {            
            //stop scanning
            SendCmd(m_regRam, CyECsCmd.SUSPEND);

            //find widget and sensor indexes
            CySensor sensor = m_parameters.Sensors.Find(sns => sns.Name == m_snr.SensorName);

            int sensorIndex = sensor.Widget.FindSensorIndexByName(sensor.Name);
            int widgetIndex = m_parameters.Widgets.FindWidgetIndexByName(sensor.Widget.Name);

            // fill the ram Test_Widget and Test_Sensor with ID numbers
            m_regRam.SnrTestWidgetId.Value = (uint)widgetIndex;
            m_regRam.SnrTestSensorId.Value = (uint)sensorIndex;

            TriggerWrite(m_regRam.SnrTestWidgetId);
            TriggerWrite(m_regRam.SnrTestSensorId);

            //start to scan only one sensor
            SendCmd(m_regRam, CyECsCmd.RUN_SNR_TEST);
        }

        private void OnCommunicationErrorEvent(object sender, CyCommunicationErrorEventArgs e)
        {
            // The handler is copied before the null check, so a subscriber removed on another
            // thread between the check and the call does not cause a null call.
            EventHandler<CyCommunicationErrorEventArgs> handler = CommunicationError;
            if (handler != null)
            {
                handler.Invoke(sender, e);
            }
        }

        private void OnSyncReadError(object sender, EventArgs e)
        {
            EventHandler<EventArgs> handler = SyncReadError;
            if (handler != null)
            {
                handler.Invoke(sender, e);
            }
        }

        private void OnDataMismatch(object sender, EventArgs e)
        {
            EventHandler<EventArgs> handler = DataMismatch;
            if (handler != null)
            {
                handler.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It reads the command register once to see whether the
        /// earlier PING has finished, stops the timer so the check happens once, and raises
        /// SyncReadError if it has not.
        /// </summary>
        private void pingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            CyECommError result = GetResponse(m_regRam, 0);
            m_isSyncReadAvailable = result == CyECommError.SUCCESS;
            m_pingTimer.Stop();

            if (!m_isSyncReadAvailable)
            {
                OnSyncReadError(this, EventArgs.Empty);
            }
        }
        #endregion
    }

    /// <summary>
    /// Carries the communication result that ended polling.
    /// </summary>
    public class CyCommunicationErrorEventArgs : EventArgs
    {
        public CyCommunicationErrorEventArgs()
        {

        }

        public CyCommunicationErrorEventArgs(CyECommError errorCode)
        {
            ErrorCode = errorCode;
        }

        public CyECommError ErrorCode { get; set; }
    }
}
