/*
 * Routes status messages and lasting notices to displays. A CyStsMsgMgr formats each message,
 * drops it when its level or type falls outside the manager's filter, counts errors and warnings,
 * and checks it against any open message arbitrations. It then hands the message to its attended
 * display first, whose answer is returned, and to each unattended display (console, message box,
 * log file, or a link to another manager). Notices are collected in CyStsMsgNoticeSet objects
 * registered with the manager's CyStsMsgNoticeMgr. Publishing a set makes that notice manager
 * gather every published notice for a reason and pass the added and removed lists to each display.
 * A set must be disposed to unregister it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace NorleNo.Common.Base
{
    /// <summary>Buttons a message offers.</summary>
    public enum CyStsMsgResult
    {
        /// <summary>
        /// DefaultResult maps YES_NO and YES_NO_CANCEL to YES and the other two to OK;
        /// CyStsMsgDispGui maps each value to the matching MessageBoxButtons.
        /// </summary>
        OK,
        OK_CANCEL,
        YES_NO,
        YES_NO_CANCEL,
    }

    /// <summary>
    /// Where a message points: a file with line and column (1-based, 0 when unknown), or a URI.
    /// </summary>
    public class CyDocLoc
    {
        /// <summary>
        /// A path or URI text; null for the parameterless "no location" instance.
        /// </summary>
        public readonly string File;
        public readonly int Line;
        public readonly int Column;
        /// <summary>The editor view and the item in it a location names, with a name to show.</summary>
        public readonly string View;
        public readonly string Item;
        public readonly string DisplayName;

        /// <summary>The place within the file's view the location names (its item).</summary>
        public string FileLoc
        {
            get { return Item; }
        }

        /// <summary>The kind of item the location names (the view's name, e.g. "shape").</summary>
        public string NameSpace
        {
            get { return View; }
        }

        /// <summary>No location.</summary>
        public CyDocLoc() : this(null, 0, 0)
        {
        }

        public CyDocLoc(string file) : this(file, 0, 0)
        {
        }

        public CyDocLoc(string file, int line, int column)
        {
            File = file;
            Line = line;
            Column = column;
        }

        /// <summary>
        /// Line and Column stay 0 here, so ToString shows DisplayName, or File when DisplayName is
        /// null.
        /// </summary>
        public CyDocLoc(string file, string view, string item, string displayName) : this(file, 0, 0)
        {
            View = view;
            Item = item;
            DisplayName = displayName;
        }

        /// <summary>A place in a text file; the 0-based location becomes 1-based (unknown stays 0).</summary>
        public static CyDocLoc CreateFileEditorDocLoc(CyFileLocation0 loc)
        {
            return new CyDocLoc(loc.File, Math.Max(0, loc.Line + 1), Math.Max(0, loc.Column + 1));
        }

        /// <summary>The location a URI string names.</summary>
        public static CyDocLoc FromUri(string uri)
        {
            return FromUri(new Uri(uri, UriKind.RelativeOrAbsolute));
        }

        /// <summary>The location as a person reads it.</summary>
        public string HumanReadable
        {
            get { return ToString(); }
        }

        public static CyDocLoc FromUri(Uri uri)
        {
            return new CyDocLoc(uri.IsFile ? uri.LocalPath : uri.ToString(), 0, 0);
        }

        public override string ToString()
        {
            if (Line <= 0)
            {
                return DisplayName ?? File;
            }
            return Column > 0 ? string.Format("{0}({1},{2})", File, Line, Column) : string.Format("{0}({1})", File, Line);
        }
    }

    /// <summary>One issued message.</summary>
    public class CyStsMsg
    {
        public CyStsMsg(string module, string id, string summary, string text, string desc,
            CyStsMsgLevel level, CyStsMsgType type, CyStsMsgResult result, IEnumerable<CyDocLoc> locs)
        {
            MsgModule = module;
            MsgId = id;
            MsgSummary = summary;
            MsgText = text;
            MsgDesc = desc;
            Level = level;
            MsgType = type;
            Result = result;
            // The locations are copied into a new list, skipping null entries. A null locs, or the
            // one-element array holding null that ShowMsg passes when it has no location, leaves
            // the list empty, so Location returns null.
            Locations = new List<CyDocLoc>();
            if (locs != null)
            {
                foreach (CyDocLoc loc in locs)
                {
                    if (loc != null)
                    {
                        Locations.Add(loc);
                    }
                }
            }
        }

        /// <summary>A copy, e.g. of a notice moved to another set.</summary>
        public CyStsMsg(CyStsMsg src)
            : this(src.MsgModule, src.MsgId, src.MsgSummary, src.MsgText, src.MsgDesc, src.Level, src.MsgType, src.Result, src.Locations)
        {
            // ProjectID and Agent are not constructor parameters, so the copy sets them
            // afterwards. The Locations list is new, but it holds the same CyDocLoc objects.
            ProjectID = src.ProjectID;
            Agent = src.Agent;
        }

        /// <summary>The project a notice concerns, if any.</summary>
        public Guid? ProjectID { get; set; }

        /// <summary>Whoever issued a notice; notices are purged per agent.</summary>
        public object Agent { get; set; }

        public CyDocLoc Location
        {
            get { return Locations.Count > 0 ? Locations[0] : null; }
        }

        public string MsgModule { get; private set; }
        public string MsgId { get; private set; }
        public string MsgSummary { get; private set; }
        public string MsgText { get; private set; }
        public string MsgDesc { get; private set; }
        public CyStsMsgLevel Level { get; private set; }
        public CyStsMsgType MsgType { get; private set; }
        public CyStsMsgResult Result { get; private set; }
        public List<CyDocLoc> Locations { get; private set; }

        /// <summary>"Error: mod.M0001: summary"</summary>
        public override string ToString()
        {
            // The "module.id" part matches the form that a message arbitration id may take.
            return string.Format("{0}: {1}.{2}: {3}", MsgType, MsgModule, MsgId, MsgSummary);
        }
    }

    /// <summary>
    /// Base of the message displays. The default answer to a message, when nobody is asked, is
    /// the first button it offers.
    /// </summary>
    public abstract class CyStsMsgDisp : ICyStsMsgDisp
    {
        public enum CyDialogResult
        {
            NONE,
            OK,
            CANCEL,
            YES,
            NO,
        }

        public enum CyUserResponseMode
        {
            /// <summary>The user is asked.</summary>
            Attended,
            /// <summary>Every question gets its default answer.</summary>
            Unattended,
        }

        protected CyStsMsgDisp()
        {
            // The base starts unattended; CyStsMsgDispGui switches to Attended. Within these
            // displays, only CyStsMsgDispGui reads ResponseMode.
            ResponseMode = CyUserResponseMode.Unattended;
        }

        public static CyDialogResult DefaultResult(CyStsMsgResult result)
        {
            // Example: a YES_NO question gets YES, and an OK_CANCEL one gets OK, without anyone
            // being asked.
            return (result == CyStsMsgResult.YES_NO || result == CyStsMsgResult.YES_NO_CANCEL) ? CyDialogResult.YES : CyDialogResult.OK;
        }

        public virtual CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
        {
            // The base routes a message to Write, so a display that overrides only Write still
            // shows messages. It adds no newline and always returns the default answer.
            Write(msgSummary, msg.Level);
            return DefaultResult(msg.Result);
        }

        public abstract void Write(string msg, CyStsMsgLevel level);

        public CyUserResponseMode ResponseMode { get; set; }

        public virtual IEnumerable<ICyStsMsgDisp> Displays
        {
            // A display yields only itself; an override can yield the displays it stands for.
            get { yield return this; }
        }

        public virtual void UpdateNotices(IEnumerable<CyStsMsg> add, IEnumerable<CyStsMsg> remove)
        {
        }

        public virtual void FocusDisplay()
        {
        }

        public CyStsMsgMgr Owner { get; set; }

        public virtual void RefreshDisplay()
        {
        }
    }

    /// <summary>Writes messages to the console: errors and warnings to stderr, the rest to stdout.</summary>
    public class CyStsMsgDispCon : CyStsMsgDisp
    {
        /// <summary>
        /// When set, a message whose type is exactly ERROR is also written to the Trace listeners.
        /// </summary>
        private readonly bool m_doAssert;
        private readonly bool m_showNotices;

        public CyStsMsgDispCon(bool doAssert) : this(doAssert, false)
        {
        }

        /// <summary>showNotices: notices the manager publishes are written too.</summary>
        public CyStsMsgDispCon(bool doAssert, bool showNotices)
        {
            m_doAssert = doAssert;
            m_showNotices = showNotices;
        }

        public override void UpdateNotices(IEnumerable<CyStsMsg> add, IEnumerable<CyStsMsg> remove)
        {
            if (m_showNotices && add != null)
            {
                foreach (CyStsMsg msg in add)
                {
                    Console.Out.WriteLine(msg.ToString());
                }
            }
        }

        public override CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
        {
            // The types are tested as bit flags: a type that includes ERROR or WARNING goes to
            // stderr. The Trace test below uses equality, so only a plain ERROR is traced.
            bool isProblem = (msg.MsgType & (CyStsMsgType.ERROR | CyStsMsgType.WARNING)) != 0;
            TextWriter writer = isProblem ? Console.Error : Console.Out;
            writer.WriteLine(msgSummary);
            if (m_doAssert && msg.MsgType == CyStsMsgType.ERROR)
            {
                Trace.WriteLine(msgSummary);
            }
            return DefaultResult(msg.Result);
        }

        public override void Write(string msg, CyStsMsgLevel level)
        {
            // No newline is added; the manager's WriteLine adds it before calling here.
            Console.Out.Write(msg);
        }
    }

    /// <summary>Shows messages in a message box; writes go to the console.</summary>
    public class CyStsMsgDispGui : CyStsMsgDisp
    {
        public CyStsMsgDispGui()
        {
            ResponseMode = CyUserResponseMode.Attended;
        }

        public override CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
        {
            // An unattended GUI display opens no box and returns the default answer, for example
            // YES for YES_NO.
            if (ResponseMode == CyUserResponseMode.Unattended)
            {
                return DefaultResult(msg.Result);
            }
            // OK, and any value not listed below, keeps the single OK button.
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            switch (msg.Result)
            {
                case CyStsMsgResult.OK_CANCEL: buttons = MessageBoxButtons.OKCancel; break;
                case CyStsMsgResult.YES_NO: buttons = MessageBoxButtons.YesNo; break;
                case CyStsMsgResult.YES_NO_CANCEL: buttons = MessageBoxButtons.YesNoCancel; break;
            }
            MessageBoxIcon icon = msg.MsgType == CyStsMsgType.ERROR ? MessageBoxIcon.Error :
                msg.MsgType == CyStsMsgType.WARNING ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
            // The module is the caption. Cancel, Yes and No map to their own values; every other
            // DialogResult, OK included, maps to OK.
            switch (MessageBox.Show(msgSummary, msg.MsgModule, buttons, icon))
            {
                case DialogResult.Cancel: return CyDialogResult.CANCEL;
                case DialogResult.Yes: return CyDialogResult.YES;
                case DialogResult.No: return CyDialogResult.NO;
                default: return CyDialogResult.OK;
            }
        }

        public override void Write(string msg, CyStsMsgLevel level)
        {
            Console.Out.Write(msg);
        }
    }

    /// <summary>Text written through to a writer (a log's file); disposing it flushes the writer, which stays the caller's.</summary>
    public class CyTextWriterHelper : TextWriter
    {
        /// <summary>
        /// The wrapped writer belongs to the caller; this helper only forwards to it and flushes
        /// it.
        /// </summary>
        private readonly TextWriter m_writer;

        public CyTextWriterHelper(TextWriter writer)
        {
            m_writer = writer;
        }

        public override Encoding Encoding
        {
            get { return m_writer.Encoding; }
        }

        public override void Write(char value)
        {
            m_writer.Write(value);
        }

        public override void Write(string text)
        {
            m_writer.Write(text);
        }

        public override void Flush()
        {
            m_writer.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing only flushes and leaves the wrapped writer open for its owner.
            Flush();
        }
    }

    /// <summary>Appends every message and write to a log file under the app's data folder, or to the writer it is given.</summary>
    public class CyStsMsgDispLogFile : CyStsMsgDisp, IDisposable
    {
        /// <summary>
        /// Serializes writes, so text from several threads is not interleaved in the file or the
        /// writer.
        /// </summary>
        private readonly object m_lock = new object();
        /// <summary>
        /// When set, all text goes to this writer and LogPath stays null, because only the
        /// parameterless constructor sets LogPath.
        /// </summary>
        private readonly CyTextWriterHelper m_writer;

        public CyStsMsgDispLogFile(CyTextWriterHelper writer)
        {
            m_writer = writer;
        }

        public void Write(string msg)
        {
            Write(msg, CyStsMsgLevel.LEVEL_0);
        }

        public void Dispose()
        {
            // Flushes the writer without disposing it; with no writer there is nothing held open,
            // since each file write opens and closes the file.
            if (m_writer != null)
            {
                m_writer.Flush();
            }
        }

        public CyStsMsgDispLogFile()
        {
            CyApp app = CyApp.GetCurrentApp();
            string name = (app != null && !string.IsNullOrEmpty(app.ExecutableName)) ? app.ExecutableName : "cyapp";
            string folder = (app != null) ? CyApp.AppDataPath : Path.GetTempPath();
            // Example: an app whose ExecutableName is "tool" logs to AppDataPath\logs\tool.log;
            // with no current app the log goes to the temp folder as logs\cyapp.log.
            LogPath = Path.Combine(Path.Combine(folder, "logs"), name + ".log");
        }

        public string LogPath { get; private set; }

        public override void Write(string msg, CyStsMsgLevel level)
        {
            lock (m_lock)
            {
                if (m_writer != null)
                {
                    m_writer.Write(msg);
                    return;
                }
                try
                {
                    // The folder is created on every write (creating an existing folder does
                    // nothing). AppendAllText opens and closes the file each time, so no file
                    // handle stays open between messages.
                    Directory.CreateDirectory(Path.GetDirectoryName(LogPath));
                    File.AppendAllText(LogPath, msg);
                }
                catch (IOException)
                {
                    // A log that cannot be written loses the text; the message itself was shown.
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        public override CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
        {
            // Each message becomes one line: the current time in the "u" sortable format, the
            // shown summary and a newline.
            Write(string.Format("{0:u} {1}{2}", DateTime.Now, msgSummary, Environment.NewLine), msg.Level);
            return DefaultResult(msg.Result);
        }
    }

    /// <summary>Logs the notices a manager adds and removes to its log-file manager.</summary>
    public class CyStsMsgNoticeLogger : CyStsMsgDisp
    {
        /// <summary>
        /// The manager this logger is attached to; it is compared below so notices are not written
        /// back into it.
        /// </summary>
        private readonly CyStsMsgMgr m_mgr;

        public CyStsMsgNoticeLogger(CyStsMsgMgr mgr)
        {
            m_mgr = mgr;
        }

        public override CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
        {
            return DefaultResult(msg.Result);
        }

        public override void Write(string msg, CyStsMsgLevel level)
        {
        }

        public override void UpdateNotices(IEnumerable<CyStsMsg> add, IEnumerable<CyStsMsg> remove)
        {
            // Runs only when an application exists and its log-file manager is another manager.
            // Only added notices are logged; removals are ignored.
            CyStsMsgMgr logMgr = CyApp.GetCurrentApp() != null ? CyApp.CurrentLogFileMsgMgr : null;
            if (logMgr != null && add != null && logMgr != m_mgr)
            {
                foreach (CyStsMsg msg in add)
                {
                    logMgr.WriteLine("Notice " + msg.ToString());
                }
            }
        }
    }

    /// <summary>Writes the notices published on one manager as messages of another.</summary>
    public class CyStsMsgNoticeSerializer : CyStsMsgDisp
    {
        private readonly CyStsMsgMgr m_target;

        public CyStsMsgNoticeSerializer(CyStsMsgMgr target)
        {
            m_target = target;
        }

        public override CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
        {
            return DefaultResult(msg.Result);
        }

        public override void Write(string msg, CyStsMsgLevel level)
        {
        }

        public override void UpdateNotices(IEnumerable<CyStsMsg> add, IEnumerable<CyStsMsg> remove)
        {
            if (add != null)
            {
                foreach (CyStsMsg msg in add)
                {
                    // Each added notice is re-issued on the target through ShowMsg. It therefore
                    // passes the target's level and type filter and is counted there. Only its
                    // first location is carried, and removals are ignored.
                    m_target.ShowMsg(msg.MsgModule, msg.MsgId, msg.MsgSummary, msg.MsgText, msg.MsgDesc, null, msg.Level, msg.MsgType, msg.Result, msg.Location);
                }
            }
        }
    }

    /// <summary>Names of notice reasons that some parts use.</summary>
    public static class CyStsMsgNoticeReasons
    {
        /// <summary>
        /// Aliases of existing reason values; being const, they are compiled into the code that
        /// uses them.
        /// </summary>
        public const CyStsMsgNoticeReason EditComponent = CyStsMsgNoticeReason.GDE;
        public const CyStsMsgNoticeReason TECH_MAP = CyStsMsgNoticeReason.Build;
    }

    /// <summary>
    /// Shows and retracts the notices of one manager's sets: Display hands the notices published
    /// for a reason to the displays, RetractAll takes them back.
    /// </summary>
    public class CyStsMsgNoticeMgr
    {
        private readonly CyStsMsgMgr m_mgr;
        /// <summary>
        /// For each reason value, the list last handed to the displays. The key is the exact value
        /// passed to Display, so Display(A | B) and Display(A) keep separate entries.
        /// </summary>
        private readonly Dictionary<CyStsMsgNoticeReason, List<CyStsMsg>> m_shown = new Dictionary<CyStsMsgNoticeReason, List<CyStsMsg>>();
        /// <summary>
        /// The registered sets. Display copies this list under the lock and iterates the copy, so
        /// sets can register or unregister meanwhile.
        /// </summary>
        private readonly List<CyStsMsgNoticeSet> m_sets = new List<CyStsMsgNoticeSet>();

        internal CyStsMsgNoticeMgr(CyStsMsgMgr mgr)
        {
            m_mgr = mgr;
        }

        internal void Register(CyStsMsgNoticeSet set)
        {
            // Registering a set twice keeps one entry.
            lock (m_sets) { if (!m_sets.Contains(set)) m_sets.Add(set); }
        }

        internal void Unregister(CyStsMsgNoticeSet set)
        {
            lock (m_sets) { m_sets.Remove(set); }
        }

        /// <summary>Shows the published notices of every set for every reason.</summary>
        public void Display()
        {
            // The parameterless Display uses All | BGE_MGMT as its key, so RetractAll needs that
            // same combined value to take those notices back.
            Display(CyStsMsgNoticeReason.All | CyStsMsgNoticeReason.BGE_MGMT, false);
        }

        public void Display(CyStsMsgNoticeReason reason)
        {
            Display(reason, false);
        }

        /// <summary>Replaces the shown notices of reason by those now published; focus brings the displays forward.</summary>
        public void Display(CyStsMsgNoticeReason reason, bool focus)
        {
            List<CyStsMsg> add = new List<CyStsMsg>();
            List<CyStsMsgNoticeSet> sets;
            lock (m_sets) { sets = new List<CyStsMsgNoticeSet>(m_sets); }
            foreach (CyStsMsgNoticeSet set in sets)
            {
                // A set joins when its published reason shares any bit with the requested one. Its
                // Published snapshot is used, not its current notices.
                if ((set.PublishedReason & reason) != 0)
                {
                    add.AddRange(set.Published);
                }
            }
            // Takes the previous list before recording the new one, so the displays drop
            // everything shown last time for this key and get the whole new list, even when most
            // notices are the same objects.
            List<CyStsMsg> remove = Take(reason);
            lock (m_shown) { m_shown[reason] = add; }
            m_mgr.UpdateNotices(add, remove, focus);
        }

        public void RetractAll(CyStsMsgNoticeReason reason)
        {
            // Sends an empty add list, so the displays only remove what was last shown for exactly
            // this key.
            m_mgr.UpdateNotices(new CyStsMsg[0], Take(reason), false);
        }

        private List<CyStsMsg> Take(CyStsMsgNoticeReason reason)
        {
            lock (m_shown)
            {
                List<CyStsMsg> old;
                if (m_shown.TryGetValue(reason, out old))
                {
                    // The entry is removed, so a second RetractAll or Display for the same key
                    // removes nothing more; an unknown key yields an empty list.
                    m_shown.Remove(reason);
                    return old;
                }
                return new List<CyStsMsg>();
            }
        }
    }

    /// <summary>
    /// A set of notices (lasting messages, e.g. design problems) that its owner fills, publishes
    /// for a reason, and purges when they no longer hold.
    /// </summary>
    /// <summary>A notice set that withdraws nothing it has shown: publishing again adds its new notices to those shown.</summary>
    public class CyStsMsgNonRetractingNoticeSet : CyStsMsgNoticeSet
    {
        public CyStsMsgNonRetractingNoticeSet(CyStsMsgMgr msgMgr) : base(msgMgr) { }

        public override void Publish(CyStsMsgNoticeReason reason)
        {
            // Keeps the notices published so far, then adds the newly published ones not already
            // in the list. CyStsMsg does not override Equals, so this compares references. A
            // notice purged from the set stays published. The base call displays only the fresh
            // snapshot; the Display call below gathers the combined list, so the displays end with
            // old and new notices.
            List<CyStsMsg> shown = new List<CyStsMsg>(Published);
            base.Publish(reason);
            shown.AddRange(Published.FindAll(m => !shown.Contains(m)));
            Published = shown;
            NoticeMgr.Display(reason, false);
        }
    }

    public class CyStsMsgNoticeSet : IDisposable
    {
        /// <summary>
        /// The set's current notices, guarded by locking the list itself. Published is a separate
        /// snapshot, so Insert and Purge do not change what is shown until the next Publish.
        /// </summary>
        private readonly List<CyStsMsg> m_msgs = new List<CyStsMsg>();

        public CyStsMsgNoticeSet(CyStsMsgMgr msgMgr)
        {
            MsgMgr = msgMgr;
            Published = new List<CyStsMsg>();
            // Registering here means every Display on the manager gathers this set's published
            // notices until Dispose unregisters it.
            msgMgr.NoticeMgr.Register(this);
        }

        public CyStsMsgMgr MsgMgr { get; private set; }

        public CyStsMsgNoticeMgr NoticeMgr
        {
            get { return MsgMgr.NoticeMgr; }
        }

        public IEnumerable<CyStsMsg> Msgs
        {
            // Returns a copy, so callers can enumerate it while other threads insert or purge.
            get { lock (m_msgs) { return new List<CyStsMsg>(m_msgs); } }
        }

        internal List<CyStsMsg> Published { get; set; }
        internal CyStsMsgNoticeReason PublishedReason { get; private set; }

        public void Insert(CyStsMsg msg)
        {
            lock (m_msgs) { m_msgs.Add(msg); }
        }

        /// <summary>Makes the current notices the ones shown for reason.</summary>
        public virtual void Publish(CyStsMsgNoticeReason reason)
        {
            // Snapshots the current notices under the lock. Display then reads the snapshot
            // without touching m_msgs.
            lock (m_msgs) { Published = new List<CyStsMsg>(m_msgs); }
            PublishedReason = reason;
            NoticeMgr.Display(reason, false);
        }

        public void Publish()
        {
            // A PublishedReason of 0 is the default before any Publish, so a set that was never
            // published publishes for All.
            Publish(PublishedReason == 0 ? CyStsMsgNoticeReason.All : PublishedReason);
        }

        /// <summary>Removes the notices that match every criterion given (null matches all).</summary>
        public void Purge(Guid? projectID = null, object agent = null, IEnumerable<CyDocLoc> locs = null)
        {
            lock (m_msgs)
            {
                // Every given criterion must hold. Purge() with no arguments removes all notices,
                // and Purge(agent: a) removes those of agent a in every project. A location
                // matches only when the very same CyDocLoc object is in the notice's list, because
                // CyDocLoc does not override Equals.
                m_msgs.RemoveAll(m => (projectID == null || m.ProjectID == projectID) && (agent == null || Equals(m.Agent, agent)) &&
                    (locs == null || new List<CyDocLoc>(locs).Exists(l => m.Locations.Contains(l))));
            }
        }

        /// <summary>The count of the set's notices of that type.</summary>
        public int CountType(CyStsMsgType type)
        {
            lock (m_msgs) { return m_msgs.FindAll(m => m.MsgType == type).Count; }
        }

        /// <summary>Adds the notices of another set (a copy keeps its model's notices).</summary>
        public void InsertFrom(CyStsMsgNoticeSet other)
        {
            // other.Msgs is a copy, so the other set's lock is not held while inserting; both sets
            // then share the same message objects.
            foreach (CyStsMsg msg in other.Msgs)
            {
                Insert(msg);
            }
        }

        public void PurgeAllExcept(object agent)
        {
            // Notices whose Agent differs go, including those with a null Agent unless agent
            // itself is null.
            lock (m_msgs) { m_msgs.RemoveAll(m => !Equals(m.Agent, agent)); }
        }

        public void Dispose()
        {
            NoticeMgr.Unregister(this);
        }
    }

    /// <summary>Passes every message (and, if asked, every write) on to another manager.</summary>
    public class CyStsMsgDispMgrLink : CyStsMsgDisp
    {
        private readonly CyStsMsgMgr m_target;
        private readonly bool m_linkWrites;

        public CyStsMsgDispMgrLink(CyStsMsgMgr target, bool linkWrites)
        {
            m_target = target;
            m_linkWrites = linkWrites;
        }

        public override CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
        {
            // Hands the already formatted message straight to the target's Dispatch, which skips
            // the target's level and type filter. The target counts the message, shows it on its
            // displays, and returns its attended answer as this display's answer.
            return m_target.Dispatch(module, msg, msgSummary, msgDesc);
        }

        public override void Write(string msg, CyStsMsgLevel level)
        {
            // Plain text reaches the target only when the link was made with linkWrites.
            if (m_linkWrites)
            {
                m_target.Write(msg, level);
            }
        }
    }

    /// <summary>
    /// The message manager: formats messages, counts errors and warnings, and hands messages and
    /// text to its displays. The attended display answers questions; unattended displays only
    /// show. Messages above the manager's level, or of a type outside its mask, are dropped.
    /// </summary>
    public class CyStsMsgMgr : IDisposable
    {
        /// <summary>
        /// The display fields are guarded by m_lock. AllDisplays returns a copy, so displays run
        /// outside the lock and may add displays meanwhile.
        /// </summary>
        private readonly List<ICyStsMsgDisp> m_unattended = new List<ICyStsMsgDisp>();
        private ICyStsMsgDisp m_attended;
        /// <summary>
        /// When m_unknownReceived is null, Dispatch skips the arbitration check entirely, so
        /// arbitration counts do not advance.
        /// </summary>
        private Action<CyStsMsg> m_unknownReceived;
        private Action<string> m_expectedNotReceived;
        private readonly object m_lock = new object();

        public CyStsMsgMgr(CyStsMsgLevel level, CyStsMsgType typeMask, bool isConsole)
        {
            Level = level;
            TypeMask = typeMask;
            IsConsole = isConsole;
            NoticeMgr = new CyStsMsgNoticeMgr(this);
        }

        public CyStsMsgMgr(CyStsMsgLevel level, CyStsMsgType typeMask) : this(level, typeMask, true)
        {
        }

        public CyStsMsgNoticeMgr NoticeMgr { get; private set; }

        /// <summary>Whether the run asks for detailed logging.</summary>
        public bool VerboseLogging { get; set; }

        public void AddUnattenedDisplay(ICyStsMsgDisp display)
        {
            AddUnattenedDisplay(new ICyStsMsgDisp[] { display });
        }

        internal void UpdateNotices(IEnumerable<CyStsMsg> add, IEnumerable<CyStsMsg> remove, bool focus)
        {
            foreach (ICyStsMsgDisp disp in AllDisplays())
            {
                // Each display gets the same add and remove lists; with focus, each is then
                // brought forward.
                disp.UpdateNotices(add, remove);
                if (focus)
                {
                    disp.FocusDisplay();
                }
            }
        }

        /// <summary>
        /// Makes a notice of set (not shown until the set is published).
        /// </summary>
        public CyStsMsg ShowNotice(CyStsMsgNoticeSet set, Guid? projectID, string module, string id, string msgText, string msgDesc,
            IEnumerable<CyDocLoc> locs, object agent, CyStsMsgLevel level, CyStsMsgType type)
        {
            // The notice text serves as both summary and text, and the result is OK. The notice is
            // only inserted into the set, so nothing is shown until the set is published; with a
            // null set the notice is returned but belongs to no set.
            CyStsMsg msg = new CyStsMsg(module, id, msgText, msgText, msgDesc, level, type, CyStsMsgResult.OK, locs);
            msg.ProjectID = projectID;
            msg.Agent = agent;
            if (set != null)
            {
                set.Insert(msg);
            }
            return msg;
        }

        private class CyArbitration : IDisposable
        {
            public CyStsMsgMgr Mgr;
            public CyMessageArbitrationOption Option;
            public string MessageId;
            public int Count;

            public bool Matches(CyStsMsg msg)
            {
                // Example: MessageId "bse.M0004" matches only module bse, id M0004; "M0004"
                // matches that id from any module.
                return MessageId == msg.MsgId || MessageId == msg.MsgModule + "." + msg.MsgId;
            }

            public void Dispose()
            {
                // Removed first, so later messages are no longer matched. Only the two Expect
                // options report, and only when no matching message arrived while the scope was
                // open.
                lock (Mgr.m_arbitrations) { Mgr.m_arbitrations.Remove(this); }
                bool expected = Option == CyMessageArbitrationOption.ExpectOne || Option == CyMessageArbitrationOption.ExpectAtLeastOne;
                if (expected && Count == 0 && Mgr.m_expectedNotReceived != null)
                {
                    Mgr.m_expectedNotReceived(MessageId);
                }
            }
        }

        private readonly List<CyArbitration> m_arbitrations = new List<CyArbitration>();

        /// <summary>
        /// Declares a message ("module.id" or "id") as allowed or expected until the returned
        /// object is disposed; an expected message that never came is then reported.
        /// </summary>
        public IDisposable MessageArbitration(CyMessageArbitrationOption option, string messageId)
        {
            CyArbitration arb = new CyArbitration { Mgr = this, Option = option, MessageId = messageId };
            // Arbitrations are checked in the order they were added, and the first match decides.
            lock (m_arbitrations) { m_arbitrations.Add(arb); }
            return arb;
        }

        /// <summary>True when an arbitration allows msg (the first time for the "one" options).</summary>
        private bool IsArbitrated(CyStsMsg msg)
        {
            lock (m_arbitrations)
            {
                foreach (CyArbitration arb in m_arbitrations)
                {
                    if (arb.Matches(msg))
                    {
                        // Example: under AllowOne, the first matching message makes Count 1 and is
                        // allowed; a second makes Count 2 and is not, so Dispatch reports it as
                        // unknown. The other options allow every match, and a message with no
                        // matching arbitration is not allowed.
                        arb.Count++;
                        bool one = arb.Option == CyMessageArbitrationOption.AllowOne || arb.Option == CyMessageArbitrationOption.ExpectOne;
                        return !one || arb.Count == 1;
                    }
                }
            }
            return false;
        }

        public CyStsMsgLevel Level { get; set; }
        public CyStsMsgType TypeMask { get; set; }
        public bool IsConsole { get; private set; }
        /// <summary>
        /// Errors and warnings are counted whether or not they pass the filter, because ShowMsg
        /// counts a dropped message too.
        /// </summary>
        public int ErrorCount { get; private set; }
        public int WarningCount { get; private set; }

        public void AddUnattenedDisplay(IEnumerable<ICyStsMsgDisp> displays)
        {
            lock (m_lock)
            {
                foreach (ICyStsMsgDisp disp in displays)
                {
                    // Nothing checks for duplicates, so a display added twice is shown each
                    // message twice.
                    disp.Owner = this;
                    m_unattended.Add(disp);
                }
            }
        }

        public void SetAttendedDisplay(ICyStsMsgDisp display)
        {
            lock (m_lock)
            {
                if (display != null)
                {
                    display.Owner = this;
                }
                // A null display clears the attended one; Dispatch then returns the default
                // answer.
                m_attended = display;
            }
        }

        public void SetMessageArbitrationHandlers(Action<CyStsMsg> unknownReceived, Action<string> expectedNotReceived)
        {
            m_unknownReceived = unknownReceived;
            m_expectedNotReceived = expectedNotReceived;
        }

        private List<ICyStsMsgDisp> AllDisplays()
        {
            lock (m_lock)
            {
                List<ICyStsMsgDisp> all = new List<ICyStsMsgDisp>(m_unattended);
                if (m_attended != null)
                {
                    // The attended display goes first, so the question is answered before the
                    // unattended displays show the message.
                    all.Insert(0, m_attended);
                }
                return all;
            }
        }

        /// <summary>Hands text to every display, with no message formatting.</summary>
        public void Write(string msg, CyStsMsgLevel level)
        {
            foreach (ICyStsMsgDisp disp in AllDisplays())
            {
                disp.Write(msg, level);
            }
        }

        /// <summary>Hands the formatted text to every display.</summary>
        public void Write(string format, params object[] args)
        {
            // The text passes through string.Format, so braces in a literal message must be
            // doubled.
            Write(string.Format(format, args), CyStsMsgLevel.LEVEL_0);
        }

        public void Write(string msg)
        {
            Write(msg, CyStsMsgLevel.LEVEL_0);
        }

        public void WriteLine(string msg)
        {
            Write(msg + Environment.NewLine, CyStsMsgLevel.LEVEL_0);
        }

        public void WriteLine(string fmt, params object[] args)
        {
            WriteLine(string.Format(fmt, args));
        }

        /// <summary>The localized summary of a message; the given default when none is installed.</summary>
        public string GetLocalizedSummary(string module, string id, string defaultSummary)
        {
            // No localization is installed here, so the given default text is returned unchanged;
            // the same holds for descriptions below.
            return defaultSummary;
        }

        public string GetLocalizedDesc(string module, string id, string defaultDesc)
        {
            return defaultDesc;
        }

        /// <summary>
        /// Formats the line a message is shown as, and its location. Formats that name a file take
        /// the file as the first extra argument, then an optional line and column.
        /// </summary>
        /// <summary>
        /// A message about a block of a file: a schematic (LBLK_SCHEMATIC) names its file, the first
        /// extra argument; a program's message (LBLK_NOTSPEC) names the program; a schematic
        /// document's (LBLK_SCHDOC) names nothing more.
        /// </summary>
        public string CyFormatMsg(out CyDocLoc loc, string module, string id, NorleNo.Common.Utils.CyCompDevParam_v0.CyLocBlockTypes block, string text, params object[] extra)
        {
            // Schematic messages keep extra as file, line and column, and program messages keep it
            // as a name. Every other block, LBLK_SCHDOC included, formats plainly and drops extra,
            // so loc stays null.
            switch (block)
            {
                case NorleNo.Common.Utils.CyCompDevParam_v0.CyLocBlockTypes.LBLK_SCHEMATIC:
                    return CyFormatMsg(out loc, module, id, CyStsMsgFormat.FILE, text, extra);
                case NorleNo.Common.Utils.CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC:
                    return CyFormatMsg(out loc, module, id, CyStsMsgFormat.APPLICATION, text, extra);
                default:
                    return CyFormatMsg(out loc, module, id, CyStsMsgFormat.PLAIN, text);
            }
        }

        public string CyFormatMsg(out CyDocLoc loc, string module, string id, CyStsMsgFormat format, string text, params object[] extra)
        {
            loc = null;
            // extra[0] is the file, taken through ToString. extra[1] and extra[2] are used as line
            // and column only when they are boxed ints; anything else counts as 0.
            string file = (extra != null && extra.Length > 0 && extra[0] != null) ? extra[0].ToString() : null;
            int line = (extra != null && extra.Length > 1 && extra[1] is int) ? (int)extra[1] : 0;
            int column = (extra != null && extra.Length > 2 && extra[2] is int) ? (int)extra[2] : 0;
            if (!string.IsNullOrEmpty(file))
            {
                loc = new CyDocLoc(file, line, column);
            }
            // Example: module "bse", id "M0004", FILE format, extra "a.sch" and 12 gives
            // "bse.M0004: a.sch(12): text". Without a line it gives "bse.M0004: a.sch: text", and
            // without a file, "bse.M0004: text".
            string prefix = string.Format("{0}.{1}: ", module, id);
            switch (format)
            {
                case CyStsMsgFormat.FILE_LINE_OFFSET:
                case CyStsMsgFormat.FILE_LINE:
                case CyStsMsgFormat.FILE:
                    return loc != null ? string.Format("{0}{1}: {2}", prefix, loc, text) : prefix + text;
                case CyStsMsgFormat.APPLICATION:
                    // APPLICATION puts the first extra argument in as plain text, without line or
                    // column, though loc is still set from it.
                    return file != null ? string.Format("{0}{1}: {2}", prefix, file, text) : prefix + text;
                default:
                    return prefix + text;
            }
        }

        public CyStsMsgDisp.CyDialogResult ShowMsg(string module, string id, string msgSummary, string msgText, string msgDesc,
            object helpTopic, CyStsMsgLevel level, CyStsMsgType type, CyStsMsgResult result, CyDocLoc loc, params object[] extra)
        {
            CyStsMsg msg = new CyStsMsg(module, id, msgText, msgSummary, msgDesc, level, type, result, new CyDocLoc[] { loc });
            // A message is dropped when its level number exceeds the manager's Level, or when its
            // type is not NONE and shares no bit with a non-NONE TypeMask. A TypeMask of NONE
            // accepts every type. A dropped message is still counted and gets its default answer.
            if ((int)level > (int)Level || (type != CyStsMsgType.NONE && (type & TypeMask) == 0 && TypeMask != CyStsMsgType.NONE))
            {
                Count(type);
                return CyStsMsgDisp.DefaultResult(result);
            }
            // The shown summary gets a type word, so a bse file error reads "Error: bse.M0004:
            // Unable to open file ...".
            return Dispatch(module, msg, string.Format("{0}: {1}", TypeName(type), msgSummary), msgDesc);
        }

        private static string TypeName(CyStsMsgType type)
        {
            // INFORMATION, NONE and any combined flags all read "Note".
            switch (type)
            {
                case CyStsMsgType.ERROR: return "Error";
                case CyStsMsgType.WARNING: return "Warning";
                case CyStsMsgType.DEBUG: return "Debug";
                default: return "Note";
            }
        }

        private void Count(CyStsMsgType type)
        {
            lock (m_lock)
            {
                // Only an exact ERROR or WARNING is counted; a type combining flags adds to
                // neither count.
                if (type == CyStsMsgType.ERROR)
                {
                    ErrorCount++;
                }
                else if (type == CyStsMsgType.WARNING)
                {
                    WarningCount++;
                }
            }
        }

        /// <summary>
        /// Shows a message on every display; the attended display's answer is returned, else the
        /// default answer.
        /// </summary>
        internal CyStsMsgDisp.CyDialogResult Dispatch(string module, CyStsMsg msg, string shownSummary, string msgDesc)
        {
            // Counting comes first, so a message is counted even if a display throws.
            Count(msg.MsgType);
            if (m_unknownReceived != null && !IsArbitrated(msg))
            {
                m_unknownReceived(msg);
            }
            CyStsMsgDisp.CyDialogResult answer = CyStsMsgDisp.DefaultResult(msg.Result);
            bool asked = false;
            foreach (ICyStsMsgDisp disp in AllDisplays())
            {
                // Every display shows the message, the attended one included, but only the
                // attended display's answer is kept.
                CyStsMsgDisp.CyDialogResult r = disp.DisplayMsg(this, module, msg, shownSummary, msgDesc);
                if (!asked && disp == m_attended)
                {
                    answer = r;
                    asked = true;
                }
            }
            return answer;
        }

        public void Dispose()
        {
            lock (m_lock)
            {
                // Only the displays are cleared; notice sets and arbitrations remain. Later
                // messages are still counted and get their default answer.
                m_unattended.Clear();
                m_attended = null;
            }
        }
    }

    /// <summary>The base part's own messages.</summary>
    public static class bse
    {
        private const string MODULE = "bse";

        private static CyStsMsgDisp.CyDialogResult Show(CyStsMsgMgr msgMgr, string id, string summary, string desc,
            CyStsMsgType type, CyStsMsgResult result, params object[] args)
        {
            // The summary's placeholders are filled from args. A localized summary would have to
            // keep the same placeholders.
            string msgText = string.Format(msgMgr.GetLocalizedSummary(MODULE, id, summary), args);
            string msgDesc = msgMgr.GetLocalizedDesc(MODULE, id, desc);
            CyDocLoc loc;
            // PLAIN format with no extra arguments gives "bse.<id>: text" and leaves loc null.
            string msgSummaryText = msgMgr.CyFormatMsg(out loc, MODULE, id, CyStsMsgFormat.PLAIN, msgText);
            // Information messages use LEVEL_1 and all others LEVEL_0. A question such as
            // ConfirmDeleteEnum is therefore dropped, and answered YES, whenever the manager's
            // Level is numerically below LEVEL_1.
            CyStsMsgLevel level = type == CyStsMsgType.INFORMATION ? CyStsMsgLevel.LEVEL_1 : CyStsMsgLevel.LEVEL_0;
            return msgMgr.ShowMsg(MODULE, id, msgSummaryText, msgText, msgDesc, null, level, type, result, loc);
        }

        public static CyStsMsgDisp.CyDialogResult UnableToAccessRegistryEntry(CyStsMsgMgr msgMgr, string key, string why)
        {
            // Warnings such as this one only inform; their OK result means the returned answer is
            // always OK.
            return Show(msgMgr, "M0001", "Unable to access registry entry \"{0}\": {1}", "The registry entry could not be read.", CyStsMsgType.WARNING, CyStsMsgResult.OK, key, why);
        }

        public static CyStsMsgDisp.CyDialogResult InvalidDirectoryStructure(CyStsMsgMgr msgMgr, string product, string folder)
        {
            return Show(msgMgr, "M0002", "The installation of {0} is missing the folder \"{1}\".", "Reinstall the product.", CyStsMsgType.WARNING, CyStsMsgResult.OK, product, folder);
        }

        public static CyStsMsgDisp.CyDialogResult InternalError(CyStsMsgMgr msgMgr, string app, string why)
        {
            return Show(msgMgr, "M0003", "Internal error in {0}: {1}", "An unexpected condition was found.", CyStsMsgType.ERROR, CyStsMsgResult.OK, app, why);
        }

        public static CyStsMsgDisp.CyDialogResult UnableToOpenFileForRead(CyStsMsgMgr msgMgr, string file, string why)
        {
            return Show(msgMgr, "M0004", "Unable to open file \"{0}\" for reading: {1}", "The file could not be read.", CyStsMsgType.ERROR, CyStsMsgResult.OK, file, why);
        }

        public static CyStsMsgDisp.CyDialogResult UnableToOpenFileForWrite(CyStsMsgMgr msgMgr, string file, string why)
        {
            return Show(msgMgr, "M0005", "Unable to open file \"{0}\" for writing: {1}", "The file could not be written.", CyStsMsgType.ERROR, CyStsMsgResult.OK, file, why);
        }

        public static CyStsMsgDisp.CyDialogResult InvalidFileName(CyStsMsgMgr msgMgr, string file, string why)
        {
            return Show(msgMgr, "M0006", "Invalid file name \"{0}\": {1}", "The file name is not valid.", CyStsMsgType.ERROR, CyStsMsgResult.OK, file, why);
        }

        public static CyStsMsgDisp.CyDialogResult InvalidEnum(CyStsMsgMgr msgMgr, string why)
        {
            return Show(msgMgr, "M0007", "Invalid enumeration: {0}", "The enumeration type is not valid.", CyStsMsgType.ERROR, CyStsMsgResult.OK, why);
        }

        public static CyStsMsgDisp.CyDialogResult ConfirmDeleteEnum(CyStsMsgMgr msgMgr, string what)
        {
            // The only question in this class: the attended display's Yes or No is returned, and
            // YES when nobody is asked.
            return Show(msgMgr, "M0008", "{0} Do you want to continue?", "The value is removed from the enumeration.", CyStsMsgType.INFORMATION, CyStsMsgResult.YES_NO, what);
        }

        public static CyStsMsgDisp.CyDialogResult ValueOutOfRange(CyStsMsgMgr msgMgr, string value, string min, string max)
        {
            // Example: ("12", "0", "10") shows "Error: bse.M0009: Value 12 is out of range [0,
            // 10]." and counts one error.
            return Show(msgMgr, "M0009", "Value {0} is out of range [{1}, {2}].", "The value must lie in the range.", CyStsMsgType.ERROR, CyStsMsgResult.OK, value, min, max);
        }

        public static CyStsMsgDisp.CyDialogResult CannotOpenWebpage(CyStsMsgMgr msgMgr, object url, string why)
        {
            // url is an object, so string.Format uses its ToString, for example a Uri's text.
            return Show(msgMgr, "M0010", "Cannot open web page \"{0}\": {1}", "The page could not be opened.", CyStsMsgType.WARNING, CyStsMsgResult.OK, url, why);
        }

        public static CyStsMsgDisp.CyDialogResult UnableToOpenUrl(CyStsMsgMgr msgMgr, object url, string why)
        {
            return Show(msgMgr, "M0011", "Unable to open URL \"{0}\": {1}", "The address could not be opened.", CyStsMsgType.WARNING, CyStsMsgResult.OK, url, why);
        }
    }
}
