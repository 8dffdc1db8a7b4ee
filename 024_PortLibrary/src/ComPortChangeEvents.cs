/*
 * Watches the registry key that lists serial devices under HKEY_LOCAL_MACHINE and raises
 * DeviceArrived or DeviceRemoved with the COM names that appear or disappear. Start runs a
 * background thread that opens the key, pulls out its native handle, takes a first snapshot with
 * GetPortNames, and then blocks in RegNotifyChangeKeyValue until the key changes. After each
 * change the thread reads the names again, compares them with the previous snapshot, and raises
 * events for the differences on that thread. Stop aborts the thread and closes the key, and both
 * Dispose and the finalizer go through Stop. GetPortNames is static and can be called without
 * starting the monitor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PortLibrary
{
    public class ComPortChangeEvents : IDisposable
    {
        /// <summary>
        /// Access mask passed to RegOpenKeyEx when GetPortNames opens the key with a native handle.
        /// </summary>
        private const Int32 KEY_READ = 0x20019;

        // Flags for the change event to watch for.  Can be a combination of one or more of:
        [Flags]
        public enum REG_NOTIFY_CHANGE : uint
        {
            NAME = (1 << 0), // watch for key name change
            ATTRIBUTES = (1 << 1), // watch for key attribute change
            LAST_SET = (1 << 2), // watch for key value change
            SECURITY = (1 << 3), // watch for key security change
        };

        /// <summary>
        /// Subkey path relative to HKEY_LOCAL_MACHINE, used both for the managed RegistryKey and
        /// for the native RegOpenKeyEx handle, so the two reads see the same key.
        /// </summary>
        static string m_ComPortsRegistryPath = "HARDWARE\\DEVICEMAP\\SERIALCOMM";

        /// <summary>
        /// Change filter passed on every RegNotifyChangeKeyValue call; the constructor sets it to
        /// LAST_SET, so only value changes wake the monitor thread.
        /// </summary>
        REG_NOTIFY_CHANGE m_filter;
        Thread m_monitorThread;
        RegistryKey m_monitorKey;
        /// <summary>
        /// Port names from the previous pass, compared against each new read to find arrivals and
        /// removals.
        /// </summary>
        string[] m_ports_prev;

        /// <summary>
        /// Called with no event handle and asynchronous set to false, so it blocks the calling
        /// thread until a matching change happens.
        /// </summary>
        [DllImport("Advapi32.dll", EntryPoint = "RegNotifyChangeKeyValue")]
        static extern int RegNotifyChangeKeyValue(IntPtr hKey, bool watchSubtree, REG_NOTIFY_CHANGE notifyFilter, IntPtr hEvent, bool asynchronous);

        static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr((uint)0x80000002);

        static UIntPtr HKEY_CURRENT_USER = new UIntPtr((uint)0x80000001);


        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        static extern int RegOpenKeyEx(
            UIntPtr hKey,
            string subKey,
            int ulOptions,
            int samDesired,
            out UIntPtr hkResult);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern int RegCloseKey(
            UIntPtr hKey);


        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern int RegQueryValueEx(UIntPtr hKey,
            string lpValueName,
            int lpReserved,
            out uint lpType,
            System.Text.StringBuilder lpData,
            ref uint lpcbData);


        public ComPortChangeEvents()
        {
            m_filter = REG_NOTIFY_CHANGE.LAST_SET; 
        }

        ~ComPortChangeEvents()
        {
            Dispose(false);
        }

        /// <summary>
        /// Both the explicit and the finalizer path call Stop; only the explicit Dispose suppresses
        /// finalization, because by then the cleanup has already run.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (disposing)
                GC.SuppressFinalize(this);
            Stop();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion


        /// <summary>
        /// Reads value names through the managed key and value data through a native handle, and
        /// keeps only data that starts with "COM". It returns an empty array if the key is missing
        /// or RegOpenKeyEx fails. An exception leaves the names collected so far.
        /// </summary>
        public static string[] GetPortNames()
        {
            List<string> port_names = new List<string>();

            // Add COM ports

            // SerialPort.GetPortNames returns not all ports because serUI waits to be disconnected.

            string regPath = m_ComPortsRegistryPath;
            RegistryKey portsKey = Registry.LocalMachine.OpenSubKey(regPath);
            if (portsKey == null)
                return port_names.ToArray();

            try
            {
                UIntPtr hkResult;
                int lResult = 0;
                uint lpType = 0;


                lResult = RegOpenKeyEx(HKEY_LOCAL_MACHINE,
                m_ComPortsRegistryPath,
                0,
                KEY_READ,
                out hkResult);
                if (lResult != 0)
                    return port_names.ToArray();

                string[] values = portsKey.GetValueNames();

                for (int i = 0; i < values.Length; ++i)
                {
                    // Reset for each value, because RegQueryValueEx overwrites this in/out size
                    // with the size of the data it returned.
                    uint len = (uint)1024;

                    string portPath = null;

                    System.Text.StringBuilder lpData = new System.Text.StringBuilder((int)len);

                    if (RegQueryValueEx(hkResult, values[i], 0, out lpType, lpData, ref len) == 0)
                        portPath = lpData.ToString();

                    if (portPath.StartsWith("COM"))
                        port_names.Add(portPath);
                }

                lResult = RegCloseKey(hkResult);


            }
            catch { }
            finally
            {
                if (portsKey != null)
                    portsKey.Close();
            }

            return port_names.ToArray();
        }

        /// <summary>
        /// Under the lock the thread is created once and marked as background, so it does not keep
        /// the process alive; Start only starts it when it is not already running.
        /// </summary>
        public void Start()
        {
            lock(this)
            {
                if (m_monitorThread == null)
                {
                    ThreadStart ts = new ThreadStart(MonitorThread);
                    m_monitorThread = new Thread(ts);

                        // Monitor thread must be background!
                        m_monitorThread.IsBackground = true;
                }

                if (!m_monitorThread.IsAlive)
                    m_monitorThread.Start();
            }
        }

        /// <summary>
        /// Clearing m_monitorThread also ends the while condition in MonitorThread. Join waits at
        /// most one second after Abort, and closing the key releases the handle the thread was
        /// blocked on.
        /// </summary>
        public void Stop()
        {
            lock (this)
            {
                if (m_monitorThread != null)
                {
                    m_monitorThread.Abort();
                    m_monitorThread.Join(1000);
                    m_monitorThread = null;
                }

                if (m_monitorKey != null)
                {
                    m_monitorKey.Close();
                    m_monitorKey = null;
                }
            }
        }

        /// <summary>
        /// Reflection reads the RegistryKey's non-public hkey field and then that SafeHandle's
        /// handle field to get the raw handle for RegNotifyChangeKeyValue. Any failure leaves the
        /// handle zero, and the thread then returns without raising events.
        /// </summary>
        void MonitorThread()
        {
            IntPtr monitorKeyHandle = IntPtr.Zero;

            // Get handle of registry keys

            try
            {
                lock (this)
                {
                    m_monitorKey = Registry.LocalMachine.OpenSubKey(m_ComPortsRegistryPath);
                    if (m_monitorKey != null)
                    {
                        object regKeyHandle = typeof(RegistryKey).InvokeMember("hkey",
                            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetField,
                            null, m_monitorKey, null);
                        monitorKeyHandle = (IntPtr)typeof(System.Runtime.InteropServices.SafeHandle).InvokeMember("handle",
                            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetField,
                            null, regKeyHandle, null);
                    }
                }
            }
            catch { monitorKeyHandle = IntPtr.Zero; }

            if (monitorKeyHandle == IntPtr.Zero)
              return;

            // The first snapshot is taken before waiting, so the first notification reports only
            // changes made after monitoring began.
            m_ports_prev = GetPortNames();

            while (m_monitorThread != null)
            {
                if (m_monitorKey == null)
                  return;

                // Monitor keys

                int status = RegNotifyChangeKeyValue(
                    monitorKeyHandle,
                    true,
                    m_filter,
                    IntPtr.Zero,
                    false);

                // A zero status means a change was seen. Other statuses loop back and wait again
                // without comparing.
                if (status == 0) // ERROR_SUCCESS
                {
                    string[] ports = GetPortNames();

                    // Check for arrived msgUSBPorts
                    for (int i = 0; i < ports.Length; i++)
                    {
                        // For example, with {COM1, COM3} before and {COM1, COM4} now, this loop
                        // raises DeviceArrived("COM4") and the next raises DeviceRemoved("COM3").
                        bool found = false;
                        for (int k = 0; k < m_ports_prev.Length; k++)
                            if (m_ports_prev[k] == ports[i])
                            { found = true; break; }
                        if (!found && DeviceArrived != null)
                            DeviceArrived(ports[i]);
                    }

                    // Check for removed msgUSBPorts
                    for (int i = 0; i < m_ports_prev.Length; i++)
                    {
                        bool found = false;
                        for (int k = 0; k < ports.Length; k++)
                            if (ports[k] == m_ports_prev[i])
                            { found = true; break; }
                        if (!found && DeviceRemoved != null)
                            DeviceRemoved(m_ports_prev[i]);
                    }

                    m_ports_prev = ports;
                }
            }
        }

        // COM ports events
        public event DeviceChangedHandler DeviceArrived;
        public event DeviceChangedHandler DeviceRemoved;

        /// <summary>
        /// True only while the monitor thread exists and is still running.
        /// </summary>
        public bool Monitoring
        {
            get
            {
                return (m_monitorThread != null && m_monitorThread.IsAlive);
            }
        }
    }
}
