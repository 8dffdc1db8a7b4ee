using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using NorleNo.Extensions.Tuner;
using NorleNo.Extensions.Gde;
using CapSense_CSD_v3_40;
namespace CapSense_CSD_Tuner_v3_40
{
    /// <summary>
    /// Class for data and configuration communication
    /// </summary>
    public class CyComunication
    {
        #region communication flags
        public volatile CyCSMailboxOutbox m_bufferWidgetData = null;
        public volatile CyCSMailboxOutboxSettingsFirstRead m_bufferWidgetDataFistRead = null;
        volatile int m_maskCount;
        public volatile CyCSBuffer<CyCSMailboxOutbox> m_queueChartData = new CyCSBuffer<CyCSMailboxOutbox>(505); // first in, first out
        public volatile CyCSBuffer<CyCSMailboxOutbox> m_queueLogData = new CyCSBuffer<CyCSMailboxOutbox>(505); // first in, first out
        public static volatile CyCSBuffer<string> MESSAGES_BUFFER = new CyCSBuffer<string>(30);
        public volatile bool m_isRunning = false; //run the thread process
        volatile uint m_packetCount = 0;
        byte m_inBoxSize;
        public static volatile bool APP_CLOSING = false;
        CyAPIGenerator m_generator = null;
        volatile ICyTunerCommApi_v2 m_comm;
        volatile CyMakeWrite m_makeWrite = CyMakeWrite.None;
        volatile int m_writeIndex = 0;
        volatile int m_errorCounter = 0;
        public volatile CyScanSlot m_sensorWrite = null;
        volatile int m_noWriteFlag = NO_WRITE_FLAG;
        public volatile int m_desiredPacketSize = 0;
        volatile int m_autoTuningFirstReadPacketSize = 0;
        volatile int m_sensorCount = 1;
        volatile int m_totalScanSlotLayers = 1;
        volatile int m_widgetsCHSLCount = 1;
        volatile int m_widgetsGenericCount = 0;
        volatile int m_centroidsCount = 0;
        volatile int m_matrixButtonsWidgetCount = 0;
        volatile byte m_dwordResolution = 0; // 0 - byte resolution, 1 - word resolution
        const byte MAX_DEBUG_OUTPUT = 5;
        volatile byte m_counterDebugOutput = 0;

        volatile bool m_multipleASD = false;
        volatile bool m_oneChannel = true;
        volatile CyCurrentSourceOptions m_currentSource = CyCurrentSourceOptions.e_CTUNER_SETTING_CSD_OFFSET;
        volatile CyTuningMethodOptions m_tuningMethod = CyTuningMethodOptions.e_CTUNER_TUNING_MANUAL;
        volatile bool m_configUpdated = false;
        #endregion 

        #region comunication constants
        const byte FLAG_OFFSET = 1;
        const int HEAD_READ = 4;
        const byte OUTBOX_TAIL = 2; 
        const byte MSG_DATA_IS_READY = (1<<7) + 4;
        const byte MSG_MAKE_SCAN = 4;
        const int NO_WRITE_FLAG = 2; // wait one reading loop after read finished and then write
        const int PACKET_BYTE_DATA_NUM = 4; // index, resolution, debounce, analog switch divider
        const int PACKET_UINT16_DATA_NUM = 3; // fingerThreshold, noiseThreshold, hysteresis

        #endregion
        #region constructors definitions
        public CyComunication() { }
        public CyComunication(ICyTunerCommApi_v2 comm) { m_comm = comm; }
        public CyComunication(ICyTunerCommApi_v2 comm, CyAPIGenerator generator)
            : this(comm)
        {
            GetProperties(generator);
        }
        public void GetProperties(CyAPIGenerator generator)
        {
            m_generator = generator;
            m_sensorCount = generator.m_listSS.Count;
            m_totalScanSlotLayers = generator.m_totalScanSlotLayers;
            m_widgetsGenericCount = m_generator.GetWidgetCount(CyWidgetAPITypes.e_SLIDER);
            m_widgetsCHSLCount = m_generator.m_listWidget.Count - m_widgetsGenericCount;
            m_centroidsCount = generator.m_numberOfCentroids;
            m_matrixButtonsWidgetCount = generator.GetWidgetCount(CyWidgetAPITypes.e_MATRIX_BUTTON);
            m_currentSource = generator.m_settings.m_currentSource;
            m_tuningMethod = generator.m_settings.TuningMethod;
            m_multipleASD = generator.m_settings.m_multipleASD;
            m_oneChannel = generator.m_settings.Configuration == CyChannelConfig.e_CTUNER_SETTINGS_SINGLE_CHANNEL;
            m_dwordResolution = generator.m_settings.m_widgetResolution == 8 ? (byte)0 : (byte)1;
            m_inBoxSize = (byte)(Convert.ToByte(generator.m_settings.IsIdacInSystem()) + PACKET_BYTE_DATA_NUM + (m_dwordResolution + 1)*PACKET_UINT16_DATA_NUM);

            //No ScanSlot or Widget Data to present
            if (m_tuningMethod != CyTuningMethodOptions.e_CTUNER_TUNING_MANUAL)  
                m_inBoxSize = (byte)0;
            m_maskCount = (m_sensorCount - 1) / (sizeof(byte) * 8) + 1;

            m_desiredPacketSize = HEAD_READ - 1 +
            m_maskCount + m_centroidsCount * 2 + m_matrixButtonsWidgetCount + OUTBOX_TAIL +
            Convert.ToByte(m_tuningMethod == CyTuningMethodOptions.e_CTUNER_TUNING_MANUAL) * 1 +
            m_sensorCount * (/*rawcounts*/2 + /*baseline*/2 + /*signal*/1 + m_dwordResolution /*dword/byte resolution*/) + m_inBoxSize;
            if (m_tuningMethod == CyTuningMethodOptions.e_CTUNER_TUNING_AUTO)
            {
                m_autoTuningFirstReadPacketSize = m_sensorCount//idac value
                    + m_totalScanSlotLayers//analog switch divider
                    + m_widgetsCHSLCount //scan resolution
                    + m_widgetsGenericCount;
                m_desiredPacketSize += m_autoTuningFirstReadPacketSize //first INbox/target buf
                    + m_widgetsCHSLCount * 2; //fingerThreshold, noiseThreshold
            } else m_autoTuningFirstReadPacketSize = 0;
        }
        #endregion
        public uint GetPacketsCount()
        {
            uint cnt = m_packetCount;
            m_packetCount = 0;
            return cnt;
        }
        /// <summary>
        /// Launch Communications Setup.
        /// </summary>
        public void LaunchConfig()
        {
            if (m_comm != null)
            {
                try
                {
                    m_comm.ConfigureCommunications();
                }
                catch (Exception ex) { ShowICyTunerCommApi_v1Error(ex, "ConfigureCommunications"); }
            }
        }
        private void ShowICyTunerCommApi_v1Error(Exception ex, string func)
        {
            if  (!APP_CLOSING)
            {
                #if DEBUG
                    System.Diagnostics.Debug.Assert(false);
                #endif              
                System.Windows.Forms.MessageBox.Show(string.Format(QuameRaResources.ErrICyTunerCommApi_v1, func,  ex.Message) , CyCSParameters.GetNamespace(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Issue an ICyTunerCommApi_v1::Connect message, per the documentation in the tuner extension specification.
        /// </summary>
        public int Connect()
        {
            int result = -1;
            try
            {
                result = m_comm.Connect();
            }
            catch (Exception ex) { ShowICyTunerCommApi_v1Error(ex, "Connect"); }           
            MESSAGES_BUFFER.Enqueue(QuameRaResources.ConnectMsg + result);     
            return result;
        }
        /// <summary>
        /// Issue an ICyTunerCommApi_v1::Disconnect message, per the documentation in the tuner extension specification.
        /// </summary>
        public int Disconnect()
        {
            int result = -1;
            try
            {
                result = m_comm.Disconnect();
            }
            catch (Exception ex) { ShowICyTunerCommApi_v1Error(ex, "Disconnect"); }           
            MESSAGES_BUFFER.Enqueue(QuameRaResources.DisconnectMsg + result);     
            return result;
        }
        
        /// <summary>
        /// Issue an ICyTunerCommApi_v1::ReadData message, per the documentation in the tuner extension specification.
        /// </summary>
        public int ReadData(int addr, ref byte[] data)
        {            
            int result = -1;
            try
            {
                result = m_comm.ReadData(addr, ref data, data.Length);
            }
            catch (Exception ex) { ShowICyTunerCommApi_v1Error(ex, "ReadData"); result = 100; }
            if (m_isRunning == false || m_counterDebugOutput < MAX_DEBUG_OUTPUT)           
            {
                string strData = string.Empty;
                for (int i = 0; i < data.Length;++i ) strData += data[i].ToString("X")+" ";
                MESSAGES_BUFFER.Enqueue(string.Format(QuameRaResources.ReadDataMsg, result, addr, strData));
            }
            else if (m_counterDebugOutput == MAX_DEBUG_OUTPUT) MESSAGES_BUFFER.Enqueue(QuameRaResources.strWorking);
            if (m_isRunning == true && m_counterDebugOutput != 255) m_counterDebugOutput++;
            m_errorCounter += result;
            return result;        
        }

        /// <summary>
        /// WRITES data to the device (Note that it always writes bytes, never words)
        /// </summary>
        public int WriteData(int addr, byte[] data)
        {
            int result = -1;
            try
            {
                result = m_comm.WriteData(addr, data, data.Length);
            }
            catch (Exception ex) { ShowICyTunerCommApi_v1Error(ex, "WriteData"); result = 100;  }
            if (m_isRunning == false || m_counterDebugOutput < MAX_DEBUG_OUTPUT)
            {
                string strData = string.Empty;
                for (int i = 0; i < data.Length; ++i) strData += data[i].ToString("X") + " ";
                MESSAGES_BUFFER.Enqueue(string.Format(QuameRaResources.WriteDataMsg, result, addr, strData));
            }
            else if (m_counterDebugOutput == MAX_DEBUG_OUTPUT) MESSAGES_BUFFER.Enqueue(QuameRaResources.IntermediateMsg);
            if (m_isRunning == true && m_counterDebugOutput != 255) m_counterDebugOutput++;
            m_errorCounter += result;
            return result;
        }
        /// <summary>
        /// Stops/starts communication thread
        /// </summary>
        /// <param name="start">True - start, flase - stop</param>
        public void StartStopReading(bool start)
        {
            if (m_comm == null) m_isRunning = false; else //if connection object is empty 
            {
                m_isRunning = !m_isRunning;    // invert working flag
                m_isRunning = start;          // in case of duplication start/stop call
                if (m_isRunning == true)
                {
                    if (Connect() != 0)
                    {
                        m_isRunning = false;
                        System.Windows.Forms.MessageBox.Show(QuameRaResources.ConnectFailMsg, CyCSParameters.GetNamespace(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        if (m_thread != null) m_thread.Abort(); //kill old thread
                        m_thread = new Thread(Reading); // create new thread
                        m_thread.SetApartmentState(ApartmentState.STA);
                        m_thread.Start(); // start
                    }
                }
            }
        }

        #region communication handler functions
        public Thread m_thread;

        public bool ConfigurationUpdated { get { return m_configUpdated; } }
        public byte CounterDebugOutput { get { return m_counterDebugOutput; } set { m_counterDebugOutput = value; } }
        
        public CyMakeWrite MakeWrite { get { return m_makeWrite; } set { m_makeWrite = value; if (m_makeWrite == CyMakeWrite.Write_All_Sensors) m_writeIndex = 0; } }
        /// <summary>
        /// A function read communication buffer
        /// </summary>
        public void Reading()
        {
            CounterDebugOutput = 0;
            m_errorCounter = 0;
            byte[] buff = null;
            ushort expectedDataLength = 0;
            m_packetCount = 0;
            string stErrMsg = string.Empty;
            bool firstPacket = true;
            m_queueChartData.Clear();
            m_queueLogData.Clear();
            
            buff = new byte[HEAD_READ];
            //Read header and check if size is correct
            if (ReadData(0, ref buff) == 0)
            {
                if (m_comm.AddressSizeBytes == 2)
                {
                    expectedDataLength = (ushort)((buff[2] << 8) + buff[3]); // first two bytes is size
                    if (expectedDataLength == m_desiredPacketSize)
                    {
                        buff = new byte[expectedDataLength + 1]; //+1 for flag read
                        ReadData(0, ref buff); //Read packet
                        ushort checkSum = (ushort)((buff[expectedDataLength - m_inBoxSize - 1] << 8) + buff[expectedDataLength - m_inBoxSize]);
                        if (checkSum != m_generator.m_checkSum)
                        {
                            stErrMsg = QuameRaResources.ChecksumErrMsg;
                            m_errorCounter = 100;
                        }
                    }
                    else { stErrMsg = QuameRaResources.DesiredPacketErrMsg; m_errorCounter = 100; }
                }
                else { stErrMsg = QuameRaResources.SubAddressSizeErrMsg; m_errorCounter = 100; }
            }
            else { stErrMsg = QuameRaResources.ReadErrMsg; m_errorCounter = 100; }

            while (m_isRunning == true && m_errorCounter < 100)
            {
                if (m_makeWrite != CyMakeWrite.None)
                {
                    if (m_makeWrite == CyMakeWrite.Suspend) { Thread.Sleep((HEAD_READ + FLAG_OFFSET) / 2); continue; /*give to process some time*/ }
                    ReadData(0, ref buff); //only flag reg (differ than 4)
                    if (buff[1] == MSG_DATA_IS_READY && ((buff[2] & (1 << 7)) > 0))
                    {
                        continue;
                    }
                    if (m_makeWrite == CyMakeWrite.Write_All_Sensors)//round robin
                    {
                        if (m_writeIndex >= m_generator.m_listSS.Count) { m_makeWrite = CyMakeWrite.None; continue; }
                        m_sensorWrite = m_generator.m_listSS[m_writeIndex];
                        m_writeIndex++;
                    }
                    if (m_sensorWrite != null && m_sensorWrite.m_widget != null)
                    {

                        var widgetProperties = m_sensorWrite.m_widget.GetWidgetProperties();
                        List<byte> res = new List<byte>();
                        res.Add((byte)m_generator.m_listSS.IndexOf(m_sensorWrite));                        
                        if (m_currentSource != CyCurrentSourceOptions.e_CTUNER_SETTING_CSD_EXTERNAL_RB)
                            res.Add((byte)m_sensorWrite.IdacSettings);
                        res.Add((byte)(widgetProperties.m_scanResolution));
                        if (m_dwordResolution > 0) res.Add((byte)(widgetProperties.FingerThreshold >> 8));
                        res.Add((byte)widgetProperties.FingerThreshold);
                        if (m_dwordResolution > 0) res.Add((byte)(widgetProperties.NoiseThreshold >> 8));
                        res.Add((byte)widgetProperties.NoiseThreshold);
                        if (CyCsConst.IsCentroid(m_sensorWrite.WidgetType))
                        {
                            res.Add((byte)0); //Hysteresis (Centroids only)
                            if (m_dwordResolution > 0) res.Add((byte)0);
                            res.Add((byte)1); //Debounce (Centroids only)
                        }
                        else
                        {
                            if (m_dwordResolution > 0) res.Add((byte)(widgetProperties.Hysteresis >> 8));
                            res.Add((byte)widgetProperties.Hysteresis);
                            res.Add((byte)widgetProperties.m_debounce);
                        }

                        if (m_multipleASD)
                        {
                            res.Add((byte)m_sensorWrite.m_analogSwitchDivider);
                        } else res.Add(m_generator.m_settings.m_analogSwitchDivider);

                        /*Write data*/
                        WriteData((expectedDataLength - m_inBoxSize) + 1 /*first byte: index&idac*/, res.ToArray());
                        /*Write flag*/
                        WriteData(2, new byte[] { (byte)((expectedDataLength >> 8) | (1 << 7)) });
                        /*Start reading sensor*/
                        WriteData(1, new byte[] { MSG_MAKE_SCAN });
                    } //end if widgetProperties !=null
                    if (m_makeWrite == CyMakeWrite.One_Sensor) { m_noWriteFlag = 1; m_makeWrite = CyMakeWrite.None; }
                    firstPacket = false;
                    continue;
                }

                //just read
                ReadData(0, ref buff); //only flag reg (differ than 4)
                if (buff[FLAG_OFFSET] != MSG_DATA_IS_READY) { firstPacket = false; continue; }
                /*Start reading sensor*/
                WriteData(1, new byte[] { MSG_MAKE_SCAN });
                m_packetCount++;
                CyCSMailboxOutbox data = new
                    CyCSMailboxOutbox(m_sensorCount, m_centroidsCount, m_matrixButtonsWidgetCount);
                int packetOffset = HEAD_READ;
                for (int i = 0; i < m_centroidsCount; ++i)
                {
                    data.m_cenPositions[i] = (ushort)((buff[packetOffset] << 8) + buff[packetOffset + 1]);
                    packetOffset += 2;
                }
                for (int i = 0; i < m_matrixButtonsWidgetCount; ++i)
                {
                    data.m_mbPositions[i] = buff[packetOffset];
                    packetOffset++;
                }

                for (int i = 0; i < m_sensorCount; ++i)
                {
                    int ssOffset = packetOffset + i * 2;
                    data.m_rawData[i] = (ushort)((buff[ssOffset] << 8) + buff[ssOffset + 1]);
                    ssOffset += m_sensorCount * 2;
                    data.m_baseLine[i] = (ushort)((buff[ssOffset] << 8) + buff[ssOffset + 1]);
                    ssOffset += m_sensorCount * 2 - i + m_dwordResolution * i; //dword/byte resolution
                    data.m_signal[i] = (ushort)(((buff[ssOffset] << 8) * m_dwordResolution) + buff[ssOffset + m_dwordResolution]);
                }
                packetOffset += m_sensorCount * (/*rawcounts*/2 + /*baseline*/2 + /*signal*/1 + m_dwordResolution /*dword/byte resolution*/);
                for (int i = 0; i < m_maskCount; ++i)
                {
                    byte msMask = buff[packetOffset + i];
                    for (int j = 0; j < 8; ++j)
                    {
                        int pos = i * 8 + j;
                        if (data.m_onState.Length > pos && CyBitOperations.IsTrue(msMask, j)) data.m_onState[pos] = true;
                    }
                }
                packetOffset += m_maskCount;
                if (m_tuningMethod == CyTuningMethodOptions.e_CTUNER_TUNING_AUTO)
                {
                    data.m_settings = new CyCSMailboxOutboxSettings(m_widgetsCHSLCount);
                    for (int i = 0; i < m_widgetsCHSLCount; ++i)
                        data.m_settings.m_fingerThreshold[i] = buff[packetOffset++];
                    for (int i = 0; i < m_widgetsCHSLCount; ++i)
                        data.m_settings.m_noiseThreshold[i] = buff[packetOffset++];

                    //update rest part of info I cannot read during normal reading
                    if (buff.Length > expectedDataLength)
                    {

                        m_bufferWidgetDataFistRead = new CyCSMailboxOutboxSettingsFirstRead(m_widgetsCHSLCount, m_sensorCount, m_totalScanSlotLayers, m_widgetsGenericCount);
                        for (int i = 0; i < m_widgetsCHSLCount + m_widgetsGenericCount; ++i)
                            m_bufferWidgetDataFistRead.m_scanResolution[i] = buff[packetOffset++];
                        for (int i = 0; i < m_sensorCount; ++i)
                            m_bufferWidgetDataFistRead.m_idacValue[i] = buff[packetOffset++];
                        for (int i = 0; i < m_totalScanSlotLayers; ++i)
                            m_bufferWidgetDataFistRead.m_analogSwitchDivider[i] = buff[packetOffset++];
                        m_bufferWidgetDataFistRead.m_updated = true;
                    }
                    m_configUpdated = true;

                }
                if (m_tuningMethod == CyTuningMethodOptions.e_CTUNER_TUNING_MANUAL)
                {
                    if (firstPacket)
                        m_noWriteFlag = (buff[packetOffset] == 1 ? 2 : 1);
                    else
                    if (buff[packetOffset] == 1 && m_noWriteFlag < NO_WRITE_FLAG)
                    {
                        if (m_noWriteFlag == 0)
                        {
                            DialogResult sendsync = DialogResult.OK;
                            sendsync = System.Windows.Forms.MessageBox.Show(QuameRaResources.SynchronizationErrMsg,
                                 CyCSParameters.GetNamespace(), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                            if (sendsync == DialogResult.OK)
                                MakeWrite = CyMakeWrite.Write_All_Sensors; // enforce writing
                            else m_noWriteFlag = NO_WRITE_FLAG;
                        }
                        else --m_noWriteFlag;
                    }
                }
                if (buff[packetOffset] != 1 && m_noWriteFlag < 0) m_noWriteFlag = 1; // reset the flag
                m_queueChartData.Enqueue(data);
                m_queueLogData.Enqueue(data);
                m_bufferWidgetData = data;
                if (firstPacket && m_tuningMethod == CyTuningMethodOptions.e_CTUNER_TUNING_AUTO)
                    buff = new byte[expectedDataLength - m_autoTuningFirstReadPacketSize + 1];
                firstPacket = false;
            }

            m_errorCounter += Disconnect();

            if (m_errorCounter >= 100)
            {
                if (stErrMsg == string.Empty) stErrMsg = QuameRaResources.CommunicationErrMsg;
                System.Windows.Forms.MessageBox.Show(stErrMsg,
                    CyCSParameters.GetNamespace(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }//end m_errorCounter
            if (m_isRunning == true) m_isRunning = false;
        }
        #endregion        
    }

    /// <summary>
    /// Data element of the chart and log queues.
    /// </summary>
    [Serializable]
    public class CyCSMailboxOutbox
    {
        public volatile ushort[] m_rawData;
        public volatile ushort[] m_baseLine;
        public volatile ushort[] m_signal;
        public volatile bool[] m_onState;
        public volatile ushort[] m_cenPositions;
        public volatile byte[] m_mbPositions;  
        public volatile CyCSMailboxOutboxSettings m_settings = null;
        public DateTime m_createdTime;

        public CyCSMailboxOutbox(int sscount, int centroids, int mbCount)
        {
            m_createdTime = DateTime.Now;
            m_rawData = new ushort[sscount];
            m_baseLine = new ushort[sscount];
            m_signal = new ushort[sscount];
            m_onState = new bool[sscount];
            m_cenPositions = new ushort[centroids];
            m_mbPositions = new byte[mbCount];
        }
    }
    [Serializable]
    public class CyCSMailboxOutboxSettings
    {
        public volatile byte[] m_fingerThreshold;
        public volatile byte[] m_noiseThreshold;
        public CyCSMailboxOutboxSettings(int widgetCHSLCount)
        {
            m_fingerThreshold = new byte[widgetCHSLCount];
            m_noiseThreshold = new byte[widgetCHSLCount];
        }
    }
    [Serializable]
    public class CyCSMailboxOutboxSettingsFirstRead
    {
        public volatile byte[] m_scanResolution;
        public volatile byte[] m_idacValue;
        public volatile byte[] m_analogSwitchDivider;
        public volatile bool m_updated = false;

        public CyCSMailboxOutboxSettingsFirstRead(int widgetCHSLCount, int ssCount, int totalSSLayers,int m_widgetsGenericCount)
        {
            m_scanResolution = new byte[widgetCHSLCount + m_widgetsGenericCount];
            m_idacValue = new byte[ssCount];
            m_analogSwitchDivider = new byte[totalSSLayers];            
        }
    }

    /// <summary>
    /// Circular buffer implementation
    /// </summary>
    /// <typeparam name="T">The type</typeparam>
    [Serializable]
    public class CyCSBuffer<T>
    {
        private volatile T[] m_list = null;
        public T[] List { get { return m_list; } }
        private volatile int m_offsetLast = -1;
        private volatile int m_offsetFirst = -1;
        private volatile int m_capasity = 0;
        public int Capasity { get { return m_capasity; } }

        public CyCSBuffer(int capasity)
        {
            if (capasity == 0) capasity = 1;
            m_capasity = capasity;
            m_list = new T[capasity];
        }
        public bool Dequeue(out T res)//return false if there is no elements
        {
            if (m_offsetFirst == m_offsetLast) { res = default(T); return false; }
            else { IncrementIndex(true); res = m_list[m_offsetFirst]; return true; }
        }
        public void Enqueue(T element)
        {
            IncrementIndex(false);
            if (m_offsetFirst == m_offsetLast)
            {
                IncrementIndex(true);
            }
            m_list[m_offsetLast] = element;            
        }
        public void GetElements(out T[] res, int count)
        {
            if (count > (Capasity - 20)) count = Capasity - 20;
            res = new T[count];
            int i = m_offsetLast;
            for (int cnt = 0; cnt < count; ++cnt)
            {
                var x = (i - cnt + m_capasity) % m_capasity;
                res[count - cnt - 1] = m_list[x];
            }
        }
        public int GetCount()
        {
            if (m_offsetLast == m_offsetFirst) return 0;
            else
                return (m_offsetLast - m_offsetFirst + m_capasity) % m_capasity + 1;
        }
        public void Clear()
        {
            m_offsetFirst = m_offsetLast;
        }
        private void IncrementIndex(bool first)
        {
            if (first)
                m_offsetFirst = (m_offsetFirst + 1 + m_capasity) % m_capasity;
            else m_offsetLast = (m_offsetLast + 1 + m_capasity) % m_capasity;
        }         
    }
}
