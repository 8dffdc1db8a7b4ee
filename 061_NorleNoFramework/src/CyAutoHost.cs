// Written from its callers (043's application, 009's automation plug-in, the automation proxies of
// 022/026/043): the IDE side of automation. Started with -.automator "Namespace.Type, file", the IDE
// runs that plug-in once its window is shown, answers the IDE's questions through the plug-in's
// handler, and closes when the plug-in exits it.
using System;
using System.Collections.Generic;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;

namespace NorleNo.Framework
{
    /// <summary>Hosts the automation of the IDE; active while an automation plug-in drives it.</summary>
    public class CyAutoHost
    {
        /// <summary>
        /// Command-line switch whose next argument names the automation plug-in as "Namespace.Type,
        /// file".
        /// </summary>
        public const string AutomatorFlag = "-.automator";

        /// <summary>
        /// Set by Start when the switch and its value are present; the setter is public, so other
        /// code can change it too.
        /// </summary>
        public bool AutomationActive { get; set; }

        /// <summary>The IDE as the automation plug-in drives it; null until a plug-in runs.</summary>
        public ICyAutoApp AutomationApp { get; private set; }

        /// <summary>The automation error of a result: Ok for an Ok one, else its code, exception and message.</summary>
        public static CyAutoErr CreateAutoErr(CyErr err)
        {
            // A null result counts as Ok, and a null message becomes an empty string.
            return err == null || err.IsOk ? CyAutoErr.Ok : new CyAutoErr(err.ErrorId, err.HasWrappedException, err.WrappedException, err.Message ?? string.Empty);
        }

        /// <summary>With -.automator among the arguments, automation is active and the plug-in runs once the window is shown.</summary>
        internal void Start(NorleNoFramework framework, string[] args)
        {
            int flag = Array.IndexOf(args, AutomatorFlag);
            // The switch must be followed by a value: with "-.automator" as the last argument,
            // Start returns and automation stays inactive.
            if (flag < 0 || flag + 1 >= args.Length)
            {
                return;
            }
            AutomationActive = true;
            string automator = args[flag + 1];
            // BeginInvoke queues Run on the window's thread, so it starts after the Shown handlers
            // have returned instead of inside them.
            framework.Form.Shown += (sender, e) => framework.Form.BeginInvoke(new Action(() => Run(framework, automator)));
        }

        private static void Run(NorleNoFramework framework, string automator)
        {
            CyApp app = CyApp.GetCurrentApp();
            var autoApp = new CyAutoFwkApp(framework);
            // Set before loading the plug-in, so AutomationApp is non-null even when loading
            // fails.
            framework.AutomationHost.AutomationApp = autoApp;
            try
            {
                int comma = automator.IndexOf(',');
                // Splits at the first comma: "My.Auto, auto.dll" loads auto.dll and takes type
                // My.Auto; GetType with true throws instead of returning null, and with no comma
                // the Substring call throws, both landing in the catch.
                Type type = Assembly.LoadFrom(automator.Substring(comma + 1).Trim()).GetType(automator.Substring(0, comma).Trim(), true);
                var plugin = (ICyAutoPlugin)Activator.CreateInstance(type);
                var notices = new CyAutoFwkNoticeWindow();
                // The notice window is registered before Initialize, so notices raised while the
                // plug-in starts are recorded.
                app.MessageManager.AddUnattenedDisplay(notices);
                autoApp.NoticeWindow = notices;
                plugin.Initialize(new CyAutoAppInit());
                // Run does not close the IDE on success; closing is left to the plug-in's Exit
                // call.
                plugin.Execute(autoApp);
                plugin.Cleanup();
            }
            catch (Exception e)
            {
                // Any failure in loading, Initialize, Execute or Cleanup is logged and closes the
                // IDE; Cleanup is not called after a failure in Execute.
                app.MessageManager.WriteLine("The automation plug-in \"{0}\" failed: {1}", automator, e.Message);
                autoApp.Exit();
            }
        }

        /// <summary>
        /// Derives from MarshalByRefObject so the plug-in gets a proxy to it and can reach the host
        /// across application domains; it serves as its own status message manager.
        /// </summary>
        private class CyAutoAppInit : MarshalByRefObject, ICyAutoAppInit, ICyAutoStsMsgMgr
        {
            public ICyAutoStsMsgMgr StatusMessageManager
            {
                get { return this; }
            }

            public void SetStatusMsgHandler(CyAutoStsMsgHandler handler)
            {
                // Replaces the attended display, so from then on the IDE's questions go to the
                // plug-in's handler instead of a dialog.
                CyApp.GetCurrentApp().MessageManager.SetAttendedDisplay(new CyAutoStsMsgDisp(handler));
            }
        }

        /// <summary>Asks the plug-in's handler each question of the IDE instead of the user.</summary>
        private class CyAutoStsMsgDisp : CyStsMsgDisp
        {
            private readonly CyAutoStsMsgHandler m_handler;

            public CyAutoStsMsgDisp(CyAutoStsMsgHandler handler)
            {
                m_handler = handler;
                ResponseMode = CyUserResponseMode.Attended;
            }

            public override CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
            {
                // OK_CANCEL is reported as response type CANCEL; every other result, including OK,
                // is reported as OK.
                var info = new CyAutoStsMsgInfo
                {
                    MessageID = msg.MsgId,
                    MessageModule = msg.MsgModule,
                    Description = msgSummary,
                    Details = new List<string> { msgDesc },
                    ResponseType = msg.Result == CyStsMsgResult.YES_NO ? CyAutoStsMsgResponseType.YES_NO
                        : msg.Result == CyStsMsgResult.YES_NO_CANCEL ? CyAutoStsMsgResponseType.YES_NO_CANCEL
                        : msg.Result == CyStsMsgResult.OK_CANCEL ? CyAutoStsMsgResponseType.CANCEL : CyAutoStsMsgResponseType.OK,
                };
                // The handler is asked on every message: AlwaysYes and AlwaysNo map like Yes and
                // No and are not remembered here.
                switch (m_handler(info))
                {
                    case CyAutoStsMsgResponse.Yes:
                    case CyAutoStsMsgResponse.AlwaysYes: return CyDialogResult.YES;
                    case CyAutoStsMsgResponse.No:
                    case CyAutoStsMsgResponse.AlwaysNo: return CyDialogResult.NO;
                    case CyAutoStsMsgResponse.Cancel: return CyDialogResult.CANCEL;
                    case CyAutoStsMsgResponse.OK: return CyDialogResult.OK;
                    default: return DefaultResult(msg.Result);
                }
            }

            public override void Write(string msg, CyStsMsgLevel level)
            {
            }
        }

        /// <summary>The notices the IDE shows.</summary>
        private class CyAutoFwkNoticeWindow : CyStsMsgDisp, ICyAutoFwkNoticeWindow
        {
            private readonly List<ICyAutoFwkNotice> m_notices = new List<ICyAutoFwkNotice>();

            public IEnumerable<ICyAutoFwkNotice> DisplayedNotices
            {
                // Returns a snapshot copied under the lock, so callers can enumerate while
                // UpdateNotices changes the list.
                get { lock (m_notices) { return m_notices.ToArray(); } }
            }

            public override void UpdateNotices(IEnumerable<CyStsMsg> add, IEnumerable<CyStsMsg> remove)
            {
                lock (m_notices)
                {
                    // Removal runs before addition, so a message present in both add and remove
                    // ends up shown; every stored notice is a CyAutoFwkNotice, which the cast
                    // relies on.
                    m_notices.RemoveAll(n => System.Linq.Enumerable.Contains(remove, ((CyAutoFwkNotice)n).Msg));
                    foreach (CyStsMsg msg in add)
                    {
                        m_notices.Add(new CyAutoFwkNotice(msg));
                    }
                }
            }

            public override void Write(string msg, CyStsMsgLevel level)
            {
            }
        }

        private class CyAutoFwkNotice : ICyAutoFwkNotice
        {
            public CyAutoFwkNotice(CyStsMsg msg)
            {
                Msg = msg;
            }

            public CyStsMsg Msg { get; private set; }

            public CyAutoFwkNoticeType NoticeType
            {
                get
                {
                    // Errors and warnings map to their own type; every other message type is
                    // reported as a plain message.
                    return Msg.MsgType == CyStsMsgType.ERROR ? CyAutoFwkNoticeType.CYNTC_TYPE_ENUM_ERROR
                        : Msg.MsgType == CyStsMsgType.WARNING ? CyAutoFwkNoticeType.CYNTC_TYPE_ENUM_WARNING : CyAutoFwkNoticeType.CYNTC_TYPE_ENUM_MESSAGE;
                }
            }

            public override string ToString()
            {
                return Msg.ToString();
            }
        }

        /// <summary>The IDE as the plug-in drives it (also across application domains: its log is written from the client's).</summary>
        private class CyAutoFwkApp : MarshalByRefObject, ICyAutoApp, ICyAutoFwkDocMgr
        {
            private readonly NorleNoFramework m_framework;

            public CyAutoFwkApp(NorleNoFramework framework)
            {
                m_framework = framework;
            }

            /// <summary>
            /// A null lease makes the remoting object live as long as its domain, so a plug-in in
            /// another application domain does not lose its proxy to a lease timeout.
            /// </summary>
            public override object InitializeLifetimeService()
            {
                return null;
            }

            /// <summary>
            /// The project, GDE and settings parts come from the framework's own automation
            /// application; ProjectManager may be null, as SaveAll checks.
            /// </summary>
            public ICyAutoPmApp ProjectManager
            {
                get { return m_framework.AutomationApp.ProjectManager; }
            }

            public ICyAutoFwkDocMgr DocumentManager
            {
                get { return this; }
            }

            public ICyAutoFwkNoticeWindow NoticeWindow { get; set; }

            public ICyAutoGdeMgr GdeManager
            {
                get { return m_framework.AutomationApp.GdeManager; }
            }

            public ICyAutoAppSettings ApplicationSettings
            {
                get { return m_framework.AutomationApp.ApplicationSettings; }
            }

            public CyAutoErr OpenDocument(string path, out ICyAutoFwkDoc doc)
            {
                doc = null;
                CyErr err;
                ICyDocument opened;
                // Both steps must succeed: the file is opened, then the opened document is looked
                // up by the same path.
                if (!m_framework.DocumentManager.OpenFile(path, out err) || !m_framework.DocumentManager.TryGetDocument(path, out opened))
                {
                    // A failure that left err Ok gets a generic message with the path, so the
                    // caller never receives Ok for an unopened document.
                    return CreateAutoErr(err.IsOk ? new CyErr("The document '{0}' could not be opened.", path) : err);
                }
                doc = opened.CreateAutomationProxy();
                return doc == null ? new CyAutoErr("The document '{0}' has no automation.", path) : CyAutoErr.Ok;
            }

            /// <summary>Saves the open documents and what the plug-ins registered to save (the open workspace).</summary>
            public CyAutoErr SaveAll()
            {
                // Documents are saved first, then the project manager's SaveAll, whose result is
                // returned; with no project manager the result is Ok.
                foreach (ICyDocument doc in m_framework.DocumentManager.Documents)
                {
                    m_framework.DocumentManager.SaveDoc(doc);
                }
                return ProjectManager == null ? CyAutoErr.Ok : ProjectManager.SaveAll();
            }

            public void Log(string text)
            {
                CyApp.GetCurrentApp().MessageManager.Write(text);
            }

            public void Exit()
            {
                // BeginInvoke queues Close on the window's thread, so Exit returns before the
                // window closes and can be called from the plug-in's thread.
                m_framework.Form.BeginInvoke(new Action(m_framework.Form.Close));
            }
        }
    }
}
