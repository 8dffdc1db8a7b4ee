using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace NorleNo.Common.Base
{
    /// <summary>Names and identity of the product an application runs as.</summary>
    public class CyProductInfo
    {
        public CyProductInfo(string productName, string appName)
        {
            ProductName = productName;
            AppName = appName;
        }

        public string ProductName { get; private set; }

        /// <summary>The folder name of the product's per-user data.</summary>
        public string AppName { get; private set; }

        public static CyProductInfo CreatePSoCCreatorInfo()
        {
            return new CyProductInfo("NorleNo Creator", "NorleNo Creator");
        }
    }

    /// <summary>A named path value, written "${NAME}" in persisted paths.</summary>
    public class CyMacro
    {
        public CyMacro(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }

        public string Token
        {
            get { return "${" + Name + "}"; }
        }

        public string Expand(string text)
        {
            return text == null ? null : text.Replace(Token, Value);
        }
    }

    /// <summary>Debug helpers: aborting the process and keeping variables that only a debugger reads.</summary>
    /// <summary>String helpers.</summary>
    public static class CyString
    {
        /// <summary>The text without its last count characters (empty when it has no more).</summary>
        public static string RemoveFromEnd(string text, int count)
        {
            return count >= text.Length ? string.Empty : text.Substring(0, text.Length - count);
        }
    }

    public static class CyDebug
    {
        /// <summary>Marks a variable as read (one a debugger reads, or a parameter kept for its signature).</summary>
        public static void SuppressUnused(object value) { }

        /// <summary>Checks a condition in a debug build (a failed one goes to the trace listeners).</summary>
        public static void Assert(bool condition, string message) { System.Diagnostics.Debug.Assert(condition, message); }

        /// <summary>Routes failed assertions to the console instead of a dialog, so no run blocks on one.</summary>
        public static void SetupErrorBox()
        {
            foreach (System.Diagnostics.TraceListener listener in System.Diagnostics.Trace.Listeners)
            {
                System.Diagnostics.DefaultTraceListener dtl = listener as System.Diagnostics.DefaultTraceListener;
                if (dtl != null)
                {
                    dtl.AssertUiEnabled = false;
                }
            }
        }

        public static void Abort(string msg, CyExitCode code)
        {
            Console.Error.WriteLine(msg);
            Environment.Exit((int)code);
        }

        public static void SuppressUnusedForDebug(object obj)
        {
        }
    }

    /// <summary>Refresh manager: passes refresh tickets to the clients registered for them.</summary>
    public class CyRfrMgr
    {
        private readonly List<ICyRfrReceivingClient> m_clients = new List<ICyRfrReceivingClient>();

        public void RegisterClient(ICyRfrReceivingClient client)
        {
            lock (m_clients)
            {
                if (!m_clients.Contains(client))
                {
                    m_clients.Add(client);
                }
            }
        }

        public void UnRegisterClient(ICyRfrReceivingClient client)
        {
            lock (m_clients)
            {
                m_clients.Remove(client);
            }
        }

        public void UnRegisterAllClients()
        {
            lock (m_clients)
            {
                m_clients.Clear();
                m_actionClients.Clear();
            }
        }

        private readonly List<KeyValuePair<CyRfrMgrAction, ICyRfrReceivingClient>> m_actionClients = new List<KeyValuePair<CyRfrMgrAction, ICyRfrReceivingClient>>();

        /// <summary>The client gets the tickets of that action (each at once when sent, unless sending is suspended).</summary>
        public void RegisterAsReceivingClient(CyRfrMgrAction action, ICyRfrReceivingClient client)
        {
            RegisterAsReceivingClient(action, client, true);
        }

        public void RegisterAsReceivingClient(CyRfrMgrAction action, ICyRfrReceivingClient client, bool immediate)
        {
            lock (m_clients)
            {
                var entry = new KeyValuePair<CyRfrMgrAction, ICyRfrReceivingClient>(action, client);
                if (!m_actionClients.Contains(entry))
                {
                    m_actionClients.Add(entry);
                }
            }
        }

        /// <summary>The client gets the tickets of no action any more.</summary>
        public void UnRegisterAllActions(ICyRfrReceivingClient client)
        {
            lock (m_clients)
            {
                m_actionClients.RemoveAll(e => e.Value == client);
            }
        }

        /// <summary>Sends a ticket of the action for the project's models (the reason they must be saved again).</summary>
        public void RaiseEvent(CyRfrMgrAction action, IBrileVikMarker project, CySsModelRefreshReason reason)
        {
            Send(new List<ICyRfrTkt> { new CyRfrTkt(action, project, null, null) });
        }

        /// <summary>Sends one ticket: the action, the project it concerns and the component
        /// (null for all of them); the new name rides along for a rename.</summary>
        public void RaiseEvent(CyRfrMgrAction action, IBrileVikMarker project, string componentName, string newName, bool updateAll)
        {
            Send(new List<ICyRfrTkt> { new CyRfrTkt(action, project, updateAll ? null : componentName, newName) });
        }

        private class CyRfrTkt : ICyRfrTkt
        {
            public CyRfrTkt(CyRfrMgrAction action, IBrileVikMarker project, string componentName, string newName)
            {
                RfrAction = action;
                Project = project;
                ComponentName = componentName;
                NewName = newName;
            }

            public CyRfrMgrAction RfrAction { get; private set; }
            public IBrileVikMarker Project { get; private set; }
            public string ComponentName { get; private set; }
            public string NewName { get; private set; }
        }

        private int m_suspendCount;

        /// <summary>What a background job asks before each step: whether the design is being changed and it must stop.</summary>
        public CyRfrHandShake HandShake
        {
            get { return new CyRfrHandShake(this); }
        }

        public class CyRfrHandShake
        {
            private readonly CyRfrMgr m_mgr;

            internal CyRfrHandShake(CyRfrMgr mgr)
            {
                m_mgr = mgr;
            }

            /// <summary>Whether the tickets are held back: the design is in the middle of a change.</summary>
            public bool IsSuspendRequired()
            {
                return m_mgr.m_suspendCount > 0;
            }
        }
        private readonly List<ICyRfrTkt> m_heldTickets = new List<ICyRfrTkt>();

        /// <summary>
        /// Holds the tickets sent from now on until the returned scope is disposed; they are sent then,
        /// once no suspension is left. The reason names who holds them.
        /// </summary>
        public IDisposable SuspendDistributeTkts(string reason)
        {
            lock (m_clients)
            {
                m_suspendCount++;
            }
            return new CySuspension(this);
        }

        private sealed class CySuspension : IDisposable
        {
            private CyRfrMgr m_mgr;

            public CySuspension(CyRfrMgr mgr)
            {
                m_mgr = mgr;
            }

            public void Dispose()
            {
                CyRfrMgr mgr = m_mgr;
                m_mgr = null;
                if (mgr == null)
                {
                    return;
                }
                List<ICyRfrTkt> held = null;
                lock (mgr.m_clients)
                {
                    if (--mgr.m_suspendCount == 0 && mgr.m_heldTickets.Count > 0)
                    {
                        held = new List<ICyRfrTkt>(mgr.m_heldTickets);
                        mgr.m_heldTickets.Clear();
                    }
                }
                if (held != null)
                {
                    mgr.Send(held);
                }
            }
        }

        public void Send(List<ICyRfrTkt> tickets)
        {
            lock (m_clients)
            {
                if (m_suspendCount > 0)
                {
                    m_heldTickets.AddRange(tickets);
                    return;
                }
            }
            List<ICyRfrReceivingClient> clients;
            List<KeyValuePair<CyRfrMgrAction, ICyRfrReceivingClient>> actionClients;
            lock (m_clients)
            {
                clients = new List<ICyRfrReceivingClient>(m_clients);
                actionClients = new List<KeyValuePair<CyRfrMgrAction, ICyRfrReceivingClient>>(m_actionClients);
            }
            foreach (ICyRfrReceivingClient client in clients)
            {
                client.ProcessTkt(tickets);
            }
            foreach (var entry in actionClients)
            {
                List<ICyRfrTkt> own = tickets.FindAll(t => t.RfrAction == entry.Key);
                if (own.Count > 0)
                {
                    entry.Value.ProcessTkt(own);
                }
            }
        }
    }

    /// <summary>Settings base that the application hands out once per type (CyApp.AquireSettings).</summary>
    public abstract class CyApplicationSettingsBase : System.Configuration.ApplicationSettingsBase
    {
        protected CyApplicationSettingsBase()
        {
        }

        /// <summary>Raised after any setting has changed, for those that redraw from the preferences.</summary>
        public event EventHandler PreferencesChangedEvent;

        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
            EventHandler handler = PreferencesChangedEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>File operations that report failure as a CyErr instead of throwing.</summary>
    public static class CyFile
    {
        private static CyErr Fail(Exception e, string what, string path)
        {
            return new CyErr(e, "Unable to {0} '{1}': {2}", what, path, e.Message);
        }

        public static bool Exists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>Whether the file exists; err tells why the check itself failed.</summary>
        public static bool Exists(string path, out CyErr err)
        {
            err = CyErr.Ok;
            try
            {
                return File.Exists(Path.GetFullPath(path));
            }
            catch (Exception e)
            {
                err = Fail(e, "check", path);
                return false;
            }
        }

        public static CyErr Delete(string path)
        {
            try
            {
                File.Delete(path);
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                return Fail(e, "delete", path);
            }
        }

        public static CyErr DeleteIfExists(string path)
        {
            return File.Exists(path) ? Delete(path) : CyErr.Ok;
        }

        public static CyErr Copy(string src, string dst)
        {
            return Copy(src, dst, false);
        }

        public static CyErr Copy(string src, string dst, bool overwrite)
        {
            try
            {
                File.Copy(src, dst, overwrite);
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                return Fail(e, "copy", src);
            }
        }

        public static CyErr Move(string src, string dst)
        {
            try
            {
                File.Move(src, dst);
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                return Fail(e, "move", src);
            }
        }

        /// <summary>Opens the file; null, with err set, when it cannot be opened.</summary>
        public static FileStream Create(string path, FileMode mode, FileAccess access, out CyErr err)
        {
            err = CyErr.Ok;
            try
            {
                return new FileStream(path, mode, access);
            }
            catch (Exception e)
            {
                err = Fail(e, "open", path);
                return null;
            }
        }

        public static CyErr GetLastWriteTimeUtc(string path, out DateTime time)
        {
            time = DateTime.MinValue;
            if (!File.Exists(path))
            {
                return new CyErr("The file '{0}' does not exist.", path);
            }
            time = File.GetLastWriteTimeUtc(path);
            return CyErr.Ok;
        }

        public static CyErr GetLastWriteTimeLocal(string path, out DateTime time)
        {
            CyErr err = GetLastWriteTimeUtc(path, out time);
            if (err.IsOk)
            {
                time = time.ToLocalTime();
            }
            return err;
        }

        /// <summary>Ok when name is a non-empty file name (no folder) without invalid characters.</summary>
        public static CyErr IsValidName(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
            {
                return new CyErr("A file name is required.");
            }
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
            {
                return new CyErr("'{0}' is not a valid file name.", name);
            }
            return CyErr.Ok;
        }
    }

    /// <summary>Directory operations that report failure as a CyErr instead of throwing.</summary>
    public static class CyDirectory
    {
        public static bool Exists(string path)
        {
            return Directory.Exists(path);
        }

        public static bool Exists(string path, out CyErr err)
        {
            err = CyErr.Ok;
            try
            {
                return Directory.Exists(Path.GetFullPath(path));
            }
            catch (Exception e)
            {
                err = new CyErr(e, "Unable to check '{0}': {1}", path, e.Message);
                return false;
            }
        }

        public static CyErr Delete(string path, bool recursive)
        {
            try
            {
                Directory.Delete(path, recursive);
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                return new CyErr(e, "Unable to delete '{0}': {1}", path, e.Message);
            }
        }

        public static CyErr CreateDirectory(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                return new CyErr(e, "Unable to create '{0}': {1}", path, e.Message);
            }
        }

        public static CyErr GetDirectories(string path, out string[] dirs)
        {
            try
            {
                dirs = Directory.GetDirectories(path);
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                dirs = new string[0];
                return new CyErr(e, "Unable to list '{0}': {1}", path, e.Message);
            }
        }
    }

    /// <summary>A grid point of the obstacle-avoidance graph.</summary>
    public class CyVertex : IEquatable<CyVertex>, IXmlSerializable
    {
        public readonly int X;
        public readonly int Y;

        public CyVertex(int x, int y)
        {
            X = x;
            Y = y;
        }

        public CyVertex(PointF p) : this((int)Math.Round(p.X), (int)Math.Round(p.Y))
        {
        }

        /// <summary>Reads the X and Y attributes of the element the reader is on, without moving it.</summary>
        public CyVertex(XmlReader reader)
        {
            int.TryParse(reader.GetAttribute("X"), NumberStyles.Integer, CultureInfo.InvariantCulture, out X);
            int.TryParse(reader.GetAttribute("Y"), NumberStyles.Integer, CultureInfo.InvariantCulture, out Y);
        }

        public int GetCoordinate(CyManhattanOrientation orientation)
        {
            return orientation == CyManhattanOrientation.HORIZONTAL ? X : Y;
        }

        public PointF ToPointF()
        {
            return new PointF(X, Y);
        }

        public bool Equals(CyVertex other)
        {
            return !ReferenceEquals(other, null) && other.X == X && other.Y == Y;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CyVertex);
        }

        public override int GetHashCode()
        {
            return X * 31 + Y;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", X, Y);
        }

        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema() { return null; }

        void IXmlSerializable.ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("X", X.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Y", Y.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>Kernel32 functions of the file system.</summary>
    internal static class Win32
    {
        [Flags]
        public enum MoveFileFlags : uint
        {
            MOVEFILE_REPLACE_EXISTING = 0x1,
            MOVEFILE_COPY_ALLOWED = 0x2,
            MOVEFILE_WRITE_THROUGH = 0x8,
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool MoveFileEx(string existingFileName, string newFileName, MoveFileFlags flags);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint GetShortPathName(string longPath, StringBuilder shortPath, uint bufferSize);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint GetLongPathName(string shortPath, StringBuilder longPath, uint bufferSize);
    }
}

namespace NorleNo.Common.Base.DebugSupport
{
    /// <summary>Debugger view of a path: its text and whether it exists.</summary>
    public class CyFileSystemDebugProxy
    {
        private readonly NorleNo.Common.Base.CyPath m_path;

        public CyFileSystemDebugProxy(NorleNo.Common.Base.CyPath path)
        {
            m_path = path;
        }

        public string Path
        {
            get { return m_path.ToString(); }
        }
    }

    public class CyFileSystemPathDebugProxy : CyFileSystemDebugProxy
    {
        public CyFileSystemPathDebugProxy(NorleNo.Common.Base.CySysPath path) : base(path)
        {
            Exists = path.FileExists || path.DirectoryExists;
        }

        public bool Exists { get; private set; }
    }
}

namespace NorleNo.Common.Base.Controls
{
    public class CyButton : Button
    {
        public CyButton()
        {
            UseVisualStyleBackColor = true;
        }
    }

    public class CyListView : ListView
    {
        public CyListView()
        {
            DoubleBuffered = true;
        }
    }
}
