using System;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace LanmeFen
{
    // This is the class used to save 'Collection Data' to spool directory
    // later these data would be collected or send to appropriate home
    /// <summary>
    /// Class to store tool usage telemetry points locally on this machine.
    /// </summary>
    /// <threadsafety static="true"/>
    public static class GarbeRiaTool
    {
        /// <summary>
        /// The local user %LOCALAPPDATA% folder + \Galdenia Semiconductor\cydatatool
        /// 
        /// This relies on System.Environment.SpecialFolder.LocalApplicationData.
        /// </summary>
        /// 
        public static string StoragePath
        {
            get
            {
                string spoolDirectory =
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    Path.Combine("Galdenia Semiconductor",
                    "cydatatool"));
                return spoolDirectory;
            }
        }

        const string MUTEX_NAME = "cydatatoolmutex";

        /// <summary>
        /// 0x7A120 is 500,000 bytes. Once the spool grows past this size, a send is triggered even
        /// if no file has reached the age threshold.
        /// </summary>
        internal const int SEND_THRESHOLD_BYTES = 0x7A120;
        /// <summary>
        /// 0x1E8480 is 2,000,000 bytes. The oldest files are deleted until the spool fits under
        /// this limit.
        /// </summary>
        internal const int DISK_THRESHOLD_BYTES = 0x1E8480;

        internal const int AGE_THRESHOLD_DAYS = 7;

        /// <summary>
        /// 0x36EE80 is 3,600,000 ms.
        /// </summary>
        internal const int SLEEP_PERIOD_MS = 0x36EE80;//  1 hour

        /// <summary>
        /// The data collection service used when no other service is configured.
        /// </summary>
        public static IGarbeRiaCollectionService DefaultDataCollectionService
        {
            // The lazy creation is not guarded by a lock, so two threads racing here can each
            // create a service instance.
            get
            {
                if (m_defaultDataCollectionService == null)
                {
                    m_defaultDataCollectionService = new GarbeRiaCollectionWebService();
                }
                return m_defaultDataCollectionService;
            }
        }

        internal static TimeSpan DefaultDataAgeThreshold
        {
            get
            {
                return TimeSpan.FromDays(AGE_THRESHOLD_DAYS);
            }
        }


        internal const string DEFAULT_EXTENSION = ".dat";
        internal const string TEST_EXTENSION = ".tes";
        static string m_extension = DEFAULT_EXTENSION;
      
        static IGarbeRiaCollectionService m_defaultDataCollectionService = null;
           

        /// <summary>
        /// Queues data to disk to be sent later.
        /// It is written to a local storage area: on Win7, Vista and XP this is At:
        /// 
        ///  USER folder                         Path Element   use System.Environment.SpecialFolder.LocalApplicationData
        ///  Galdenia Semiconductor\
        ///  cydatatool\
        ///  TAG.yyyyMMdd.HHmmss.N.dat           filename
        ///
        /// It is saved as binary data. It is saved in Universal time for travelling tools.
        /// </summary>
        /// <param name="data">The opaque data structure to queue</param>
        /// <param name="tag">A string which is used to relate the file to your activity (e.g. the product name).
        /// tag must contain only alpha numeric, dash or underscore chars in Latin encoding. It must be no longer than 30 chars in length</param>
        /// <returns>true if data is saved to disk successfuly</returns>
        public static bool Queue(byte[] data, string tag)
        {
            return pvt_Queue(data, tag, false, DateTime.UtcNow);
        }

        /// <summary>
        /// Writes data to a new file named TAG.yyyyMMdd.HHmmss.N plus the extension, where N is 0
        /// to 9. It returns false when the tag is invalid, the directory cannot be created, all ten
        /// slots for that second already exist, or the write fails.
        /// </summary>
        internal static bool pvt_Queue(byte[] data, string tag, bool isTest, DateTime creationTime)
        {
            try
            {
                // Let's see if this is a Galdenia employee.  
                // If so, prefix the tag with cy_.
                string currentUserName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                // The prefix is added before the tag is validated. A tag of 28 to 30 characters
                // therefore becomes longer than 30 and is rejected.
                if (currentUserName.ToLower().Contains("galdenia"))
                {
                    tag = "cy_" + tag;
                }
            }
            catch (Exception)
            {
            }


            // A null tag throws here, because this code is outside any try block.
            if (Regex.Match(tag, @"[^a-zA-Z_0-9-]").Success
                || tag.Length > 30)
            {
                return false;
            }

            if(!CreateSpoolDirectory())
                return false;


            string tempPath = Path.Combine(StoragePath, tag + "." + creationTime.ToUniversalTime().ToString("yyyyMMdd.HHmmss"));

            bool filenameIsFound = false;
            int i;
            // At most ten files can be queued per tag per second. An eleventh call within the same
            // second returns false.
            for (i = 0; i < 10; ++i)
            {
                if (!File.Exists(tempPath + "." + i+ (isTest ? TEST_EXTENSION : m_extension)))
                {
                    tempPath = tempPath + "." + i;
                    filenameIsFound = true;
                    break;
                }
            }

            if (!filenameIsFound)
                return false;
            tempPath = tempPath + (isTest ? TEST_EXTENSION : m_extension);

            try
            {
                // create file, if exists throw an exception. never overwrite anything
                using (FileStream fs = File.Open(tempPath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
                {
                    fs.Write(data, 0, data.Length);
                }
                if (isTest)
                {
                    // Test files get a back-dated creation time, so the age-threshold logic in
                    // pvt_Send can be exercised.
                    File.SetCreationTime(tempPath, creationTime);
                }

            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends spooled files in oldest-first order, under a machine-wide named mutex so that only
        /// one process sends at a time. It returns true when the spool directory is missing or the
        /// pass completes, and false on mutex timeout or an enumeration error. filesSent counts
        /// only successful sends.
        /// </summary>
        internal static bool pvt_Send(GarbeRiaToolConfigInfo info, int timeout, bool isTest, out int filesSent)
        {
            filesSent = 0;
            string test_extension = isTest ? TEST_EXTENSION : m_extension;

            if (!Directory.Exists(StoragePath))
            {
                return true;
            }

            Mutex m_mutex = new Mutex(false, MUTEX_NAME);
            try
            {
                if (!m_mutex.WaitOne(timeout, false))
                    return false;
            }
            catch (AbandonedMutexException)
            {
            }

            // enum the files
            DirectoryInfo diTemp;
            List<FileInfo> filesInfo;
            long totalSize;
            try
            {
                diTemp = new DirectoryInfo(StoragePath);
                filesInfo = new List<FileInfo>(diTemp.GetFiles("*" + test_extension));
                totalSize = 0;
                foreach (FileInfo fileInfo in filesInfo)
                {
                    totalSize += fileInfo.Length;
                }
                // this is the stuff that gets sent
                filesInfo.Sort(delegate(FileInfo c1, FileInfo c2)
                {
                    // Sorting puts the oldest file at index 0, which both the disk-limit trimming
                    // and the age check rely on.
                    return DateTime.Compare(c1.CreationTimeUtc, c2.CreationTimeUtc);
                }
                );
                // at this point we have the data that we want to send, but it is still in an ordered list
                // if the size is larger than the maximum file size then,
                // delete starting at the oldest file
                // lets get atleast limit below recommended max.
                while (totalSize > DISK_THRESHOLD_BYTES)
                {
                    filesInfo[0].Delete();
                    // FileInfo.Length is cached from the enumeration, so the length can still be
                    // read after the file is deleted.
                    totalSize -= filesInfo[0].Length;
                    filesInfo.RemoveAt(0);
                }

                bool enoughTimeElapsed = false;
                
                // Only the oldest file is tested. For example, with a 7-day threshold, one file
                // that is 8 days old triggers sending the whole spool.
                if ((filesInfo.Count > 0) && info.DataAgeThreshold < (DateTime.UtcNow - filesInfo[0].CreationTimeUtc))
                {
                    enoughTimeElapsed = true;
                }

                // From pvt_Flush, both thresholds are 0, so any non-empty spool is sent.
                if (enoughTimeElapsed || totalSize > info.SendThresholdBytes)
                {
                    foreach (FileInfo fileInfo in filesInfo)
                    {
                        try
                        {
                            bool sendSucceeded = false;
                            if (!isTest)
                            {
                                if (info.DataCollectionService != null)
                                {
                                    sendSucceeded = info.DataCollectionService.Send(fileInfo.FullName);
                                }
                            }
                            else
                            {
                                // In test mode nothing is uploaded; files count as sent and are
                                // deleted.
                                sendSucceeded = true;
                            }
                            if (sendSucceeded)
                            {
                                filesSent++;
                                try
                                {
                                    // send worked? delete the file OR try to delete the file
                                    // If you lock the file while GarbeRiaTool tries to delete, you
                                    // basically kill cydatatool
                                    fileInfo.Delete();
                                    fileInfo.Refresh();
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }

                        catch (System.Exception)
                        {
                        }

                    }
                }
            }
            catch (System.Exception)
            {
                // The mutex is released on every path after it has been acquired. Returning early
                // without this release would leave it owned until the thread exits.
                m_mutex.ReleaseMutex();
                return false;
            }
            m_mutex.ReleaseMutex();
            return true;
        }

        // Flush that takes a timeout
        internal static bool pvt_Flush(IGarbeRiaCollectionService service, int timeout)
        {
            int filesSent;
            // Zero interval and zero send threshold mean that every queued file is sent
            // immediately.
            GarbeRiaToolConfigInfo info = new GarbeRiaToolConfigInfo(service, m_extension, 0, 0, DefaultDataAgeThreshold);
            return pvt_Send(info, timeout, false, out filesSent);
        }

        /// <summary>
        /// Tells GarbeRiaTool to create a queue monitor.  This will start a background thread that will periodically
        /// check cydatatools spool directory and send any data found.
        /// </summary>
        /// <returns>A queue monitor handle, to be able to start and stop the queue monitor</returns>
        [Obsolete("Use CreateQueueMonitor() to create a monitor instance and call StartQueueMonitor() to start the monitor")]
        public static MonitorHandle StartQueueMonitor()
        {
            MonitorHandle m_monitor = pvt_CreateQueueMonitor(DefaultDataCollectionService, false);
            StartQueueMonitor(m_monitor);
            return m_monitor;
        }

        /// <summary>
        /// Creates a queue monitoring object.
        /// </summary>
        /// <returns>A queue monitor handle</returns>
        public static MonitorHandle CreateQueueMonitor()
        {
            MonitorHandle m_monitor = pvt_CreateQueueMonitor(DefaultDataCollectionService, false);
            return m_monitor;
        }

        /// <summary>
        /// Starts the queue monitor
        /// </summary>
        /// <param name="monitor">Queue monitor handle</param>
        /// <returns>true if the monitor was successfully started, false otherwise</returns>
        public static bool StartQueueMonitor(MonitorHandle monitor)
        {
            if (monitor == null)
            {
                return false;
            }

            if (monitor.IsAlive)
            {
                return true;
            }
            
            // A new thread and kill-switch mutex are created on each start.
            return monitor.pvt_Start();
        }

        internal static MonitorHandle pvt_CreateQueueMonitor(IGarbeRiaCollectionService service, bool isTest)
        {
            CreateSpoolDirectory();

            GarbeRiaToolConfigInfo info = new GarbeRiaToolConfigInfo(
                service,
                m_extension,
                SLEEP_PERIOD_MS,
                SEND_THRESHOLD_BYTES,
                DefaultDataAgeThreshold);
            
            MonitorHandle monitor = new MonitorHandle(info, isTest);
            return monitor;
        }

        private static bool CreateSpoolDirectory()
        {
            if (Directory.Exists(StoragePath))
            {
                return true;
            }
            try
            {
                Directory.CreateDirectory(StoragePath);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }       
        }

        /// <summary>
        /// The monitor is stopped, the non-empty or non-zero fields of info are merged over the
        /// current settings, and then the monitor is restarted. A null or empty extension, 0
        /// values, a null service and TimeSpan.Zero each mean the current value is kept. The
        /// extension is also stored statically, which affects every later Queue call.
        /// </summary>
        public static bool ConfigureDataTool(MonitorHandle monitor, GarbeRiaToolConfigInfo info, out GarbeRiaToolConfigInfo oldSettings)
        {
            // get the old settings
            GarbeRiaToolConfigInfoBuilder current = new GarbeRiaToolConfigInfoBuilder(monitor.DatatoolConfig);

            oldSettings = current.BuildConfigInfo();

            bool retVal = false;
            
            try
            {
                // If the thread fails to stop within 1 second, the old settings are kept. A new
                // thread is still started below.
                retVal = monitor.Stop(1000);
                
                if (retVal)
                {
                    if (!String.IsNullOrEmpty(info.QueueExtension))
                    {
                        m_extension = info.QueueExtension;
                        current.QueueExtension = m_extension;
                    }
                    if (info.SendThresholdBytes != 0)
                    {
                        current.SendThresholdBytes = info.SendThresholdBytes;
                    }
                    if (info.MonitorIntervalMS != 0)
                    {
                        current.MonitorIntervalMS = info.MonitorIntervalMS;
                    }
                    if (info.DataCollectionService != null)
                    {
                        current.DataCollectionService = info.DataCollectionService;
                    }
                    if (info.DataAgeThreshold != TimeSpan.Zero)
                    {
                        current.DataAgeThreshold = info.DataAgeThreshold;
                    }
                                       
                    monitor.DatatoolConfig = current.BuildConfigInfo();
                }

                retVal = monitor.pvt_Start();
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }
        // handle to monitor, returned by CreateQueueMonitor and StartQueueMonitor
        public class MonitorHandle
        {
            internal GarbeRiaToolConfigInfo DatatoolConfig
            {
                get
                {
                    return m_config;
                }
                set
                {
                    m_config = value;
                }
            }
            private Thread m_thread;
            private Mutex m_killswitch;
            
            private bool m_isTest;
            private bool m_isSleeping;
            private GarbeRiaToolConfigInfo m_config;
            
            internal MonitorHandle(GarbeRiaToolConfigInfo info, bool isTest)
            {
                m_isSleeping = false;
                m_isTest = isTest;
                m_config = info;
            }
            internal bool pvt_Start()
            {
                bool retVal = false;
                try 
                {
	                // The monitor runs as a below-normal background thread, so it never keeps the
	                // process alive.
	                m_thread = new Thread(RunMonitor);
	                m_thread.Priority = ThreadPriority.BelowNormal;
	                m_thread.IsBackground = true;
	                m_thread.Name = "Data Tool Queue Monitor";
	                // The starting thread owns this mutex. The worker waits on it as its sleep,
	                // and it is signalled only when Stop releases it.
	                m_killswitch = new Mutex(true);
	                
	                m_thread.Start();
	                                               
	                retVal = true;
                }
                catch (System.Exception)
                {
	                retVal = false;
                }
                return retVal;
            }

            private void RunMonitor()
            {
                try
                {
                    do
                    {
                        m_isSleeping = false;
                        int tmp;
                        // use Send()
                        GarbeRiaTool.pvt_Send(DatatoolConfig, 0, m_isTest, out tmp);
                        m_isSleeping = true;
                        // send all the data in this spool.
                        // do this until stopped
                    } while (!m_killswitch.WaitOne((int)DatatoolConfig.MonitorIntervalMS, false));
                }
                catch (AbandonedMutexException)
                {
                }
                
            }

            public bool Stop(int maxWaitTimeMs)
            {
                // ReleaseMutex must be called on the same thread that called pvt_Start, otherwise
                // it throws ApplicationException.
                m_killswitch.ReleaseMutex();

                // Releasing the mutex without disposing it lets the worker acquire it and leave
                // the loop. The worker then ends, and its wait raises AbandonedMutexException,
                // which RunMonitor catches.
                return !m_thread.IsAlive || m_thread.Join(maxWaitTimeMs);
            }
            
            
            internal bool IsSleeping
            {
                get
                {
                    return m_isSleeping;
                }
            }
            public bool IsAlive
            {
                get
                {
                    if (m_thread == null)
                    {
                        return false;
                    }

                    return m_thread.IsAlive;
                }
            }
        }

        /// <summary>
        /// Leases are disabled by returning null from InitializeLifetimeService, so remoted
        /// instances stay alive for the whole lifetime of the AppDomain.
        /// </summary>
        [Serializable]
        public class GarbeRiaToolConfigInfo : MarshalByRefObject
        {
           public string QueueExtension { get; private set; }
           public UInt32 MonitorIntervalMS { get; private set; }
           public UInt32 SendThresholdBytes { get; private set; }
           public IGarbeRiaCollectionService DataCollectionService { get; private set; }
           public TimeSpan DataAgeThreshold { get; private set; }

           internal GarbeRiaToolConfigInfo(IGarbeRiaCollectionService dataCollectionService, string queueExtension, UInt32 monitorIntervalMS, UInt32 sendThresholdBytes, TimeSpan dataAgeThreshold)
           {
               DataCollectionService = dataCollectionService;
               QueueExtension = queueExtension;
               MonitorIntervalMS = monitorIntervalMS;
               SendThresholdBytes = sendThresholdBytes;
               DataAgeThreshold = dataAgeThreshold;
           }
           public override Object InitializeLifetimeService()
           {
               return null;
           }
        }

        /// <summary>
        /// Setters are public and getters private, so values can be read back only through
        /// BuildConfigInfo.
        /// </summary>
        public class GarbeRiaToolConfigInfoBuilder
        {
            public string QueueExtension { private get; set; }
            public UInt32 MonitorIntervalMS { private get; set; }
            public UInt32 SendThresholdBytes { private get; set; }
            public IGarbeRiaCollectionService DataCollectionService { private get; set; }
            public TimeSpan DataAgeThreshold { private get; set; }

            public GarbeRiaToolConfigInfoBuilder()
            {
                QueueExtension = null;
                MonitorIntervalMS = 0;
                SendThresholdBytes = 0;
                DataCollectionService = null;
                DataAgeThreshold = TimeSpan.Zero;
            }

            public GarbeRiaToolConfigInfoBuilder(GarbeRiaToolConfigInfo oldConfig)
            {
                QueueExtension = oldConfig.QueueExtension;
                MonitorIntervalMS = oldConfig.MonitorIntervalMS;
                SendThresholdBytes = oldConfig.SendThresholdBytes;
                DataCollectionService = oldConfig.DataCollectionService;
                DataAgeThreshold = oldConfig.DataAgeThreshold;
            }

            public GarbeRiaToolConfigInfo BuildConfigInfo()
            {
                return new GarbeRiaToolConfigInfo(DataCollectionService, QueueExtension, MonitorIntervalMS, SendThresholdBytes, DataAgeThreshold);
            }
        }
    }
}
