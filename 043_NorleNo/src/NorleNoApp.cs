/*
 * Builds and owns the one process-wide application object. The constructor registers the instance
 * under a lock, then `InitializeApp` creates the framework, hooks one-shot form and plugin events,
 * loads plugins, tags the session through an environment variable and finally walks the command
 * line in `ProcessArgs`. Static factories pick the graphical, unit-test and attended flags for
 * each launch mode; the unit-test ones clear the stored instance first so a fresh one can be
 * built. Once plugins are loaded the output log and tool windows are prepared, and when the form
 * first shows, the splash closes and registration may be offered. `Dispose` unhooks the four
 * handlers it added, disposes the framework and clears the instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using NorleNo.Framework;
using System.Windows.Forms;
using NorleNo.Gde.Common;
using LanmeFen;
using NorleNo.Common;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using System.IO;
using System.Reflection;
using NorleNo.CyAutomation;
using ActiproSoftware.UIStudio.Dock;

namespace NorleNo
{
    public class NorleNoApp : CyApp
    {
        /// <summary>
        /// `ProcessArgs` lowercases each argument before the switch, so these values must stay
        /// lowercase or they will never match.
        /// </summary>
        const String m_noSplashOption = "-nosplash";
        const String m_noGraphicOption = "-nographics";
        const String m_pluginFileFlag = "-f";
        const String m_enableDebugClock = "-clocklog";
        const String m_wireMoveDepth = "-.wiremovedepth";
        const String m_udbEditor = "-.udbeditor";
        const String RBR_TEST_CASE = "-.rbrgentestcase";
        const String WCD_MANIFEST = "-.manifest";

        NorleNoFramework m_framework = null;

        /// <summary>
        /// Set by the constructor and returned by `GetCurrentApp`; cleared by `Dispose` and by the
        /// unit-test factories.
        /// </summary>
        static NorleNoApp m_instance = null;
        /// <summary>
        /// Makes the null check and the assignment in the constructor one step, so two threads
        /// cannot both pass the assertion.
        /// </summary>
        static Object m_lock = new Object();

        CyOutputWindowPane m_allLog = null;
        CyStatusBarMessageSection m_statusMsg = null;

        Guid m_sessionID;

        public delegate void pvt_GraphicalUnitTestController(Object framework);
        /// <summary>
        /// Test hook that runs once with the framework on the main form's first activation; null
        /// means nothing runs.
        /// </summary>
        pvt_GraphicalUnitTestController m_controller = null;
        public void pvt_SetUnitTestController(pvt_GraphicalUnitTestController controller)
        {
            m_controller = controller;
        }

        void Form_Activated(object sender, EventArgs e)
        {
            // Unhooked before the call so the controller runs only on the first activation, not
            // every time the window regains focus.
            m_framework.Form.Activated -= Form_Activated;
            if (null != m_controller)
            {
                m_controller(m_framework);
            }
        }


        public object pvt_Framework
        {
            get
            {
                return m_framework;
            }
        }

        protected NorleNoApp(string[] args, Boolean isGraphical, bool unittest, bool isAttended, CyAppFeatureCfg[] cfg)
            : base(args, isGraphical, unittest, isAttended, true, false, CyProductInfo.CreatePSoCCreatorInfo(), cfg)
        {
            lock (m_lock)
            {
                Trace.Assert(m_instance == null, "An instance of NorleNoApp already exits.");

                m_instance = this;
            }

            // `m_instance` is already set when initialization starts.
            InitializeApp(isGraphical);
        }

        bool PrintPluginLoadTimes
        {
            get
            {
                // Example: a release build that is not a unit test times the load only when
                // `LogPluginLoad` is already true. The `-.perflog` option sets it later in
                // `ProcessArgs`, after the framework is built, so that option cannot affect this
                // measurement.
                return !IsUnitTest && (CyBasic.IsDebugBuild || LogPluginLoad);
            }
        }

        void InitializeApp(Boolean isGraphical)
        {
            if (isGraphical)
            {
                // `m_allLog` exists only in graphical mode; `Dispose` and the plugins-loaded
                // handler check `IsGraphical` before touching it.
                m_allLog = new CyOutputWindowPane("All");
                MessageManager.AddUnattenedDisplay(new CyStsMsgDispOutputLog(m_allLog, CyStsMsgLevel.LEVEL_NONE));
            }

            CyApp app = CyApp.GetCurrentApp();
            app.HelpNameSpace = Path.Combine(app.InstallLocation, CyDocumentationPlugin.HelpFileLeafPath);

            // create the framework
            // print framework load time if these conditions are met:
            //  A: Is not in unit test mode
            //  B: IsDebugBuild is true, or plugin load logging is enabled
            if (PrintPluginLoadTimes)
            {

                DateTime start = DateTime.UtcNow;
                m_framework = new NorleNoFramework();
                TimeSpan ts = DateTime.UtcNow - start;
                // The cast truncates, so 1234.9 ms is reported as 1234ms.
                long timeTaken = (long)ts.TotalMilliseconds;

                MessageManager.WriteLine(String.Format("Framework load time: {0}ms", timeTaken));
            }
            else
            {
                m_framework = new NorleNoFramework();
            }

            AppForm = m_framework.Form;

            NorleNoFramework.MainFramework = m_framework;

            MessageManager.Write("Log file for this session is located at: " + LogPath + Environment.NewLine);

            m_statusMsg = new CyStatusBarMessageSection(m_framework, Resource1.Ready);

            m_framework.Form.Icon = Resource1.norleno;
            // Both this handler and `Form_Shown` remove themselves when they first run, making
            // them one-shot.
            m_framework.Form.Activated += new EventHandler(Form_Activated);

            // Hooked before `LoadPlugins` is called, so the handler is in place if the event fires
            // while plugins load.
            m_framework.ConfigFilePluginsLoaded += m_framework_ConfigFilePluginsLoaded;

            // show splash screen
            if (isGraphical && CommandLineArgs.IndexOf(m_noSplashOption) == -1)
            {
                CySplashScreen.ShowSplashScreen();
            }

            // load plugins
            m_framework.LoadPlugins();
            // Runs whether or not a splash was shown.
            CySplashScreen.SetMessage(String.Empty);            
            m_framework.Closed += new FormClosedEventHandler(m_framework_Closed);
            m_framework.Form.Shown += new EventHandler(Form_Shown);

            m_sessionID = Guid.NewGuid(); // generate a session ID and store it in the environment
            // Processes started by this one afterwards inherit the variable and can tie their data
            // to this session.
            Environment.SetEnvironmentVariable("CY_PC_SESSION_ID", m_sessionID.ToString());

            // An unset variable reads as null, which is not "1", so the monitor starts unless the
            // variable is exactly "1".
            if (Environment.GetEnvironmentVariable("CYDATATOOL_DISABLE") != "1")
            {
                // start the data tool queue monitor so that the datatool exe will launch to submit information that was saved withOUT Direct mode
                m_framework.StartDataToolQueueMonitor();
            }

            // parse the args
            ProcessArgs();
        }

        void Form_Shown(object sender, EventArgs e)
        {
            m_framework.Form.Shown -= Form_Shown;

            // Taken after the main form is up; this marks the end of the startup interval.
            m_framework.DataReporter.LaunchEndTime = DateTime.UtcNow;
            LogMgr.Finished(CyLogAction.Startup);

            // the main form is up, so close the splash screen
            CySplashScreen.CloseSplashScreen();

            // Only the first active tool window that asks for focus at start is activated; the
            // loop stops there.
            foreach (CyToolWindow toolWindow in m_framework.ToolWindows)
            {
                if (toolWindow.Active && toolWindow.FocusOnStart)
                {
                    toolWindow.Activate(true);
                    break; // this should be the only active toolWindow
                }
            }

            if (ContainsCommandLineArg("-.perflogdata"))
            {
                // Turns off the registration prompt for the user ID when performance data is being
                // replayed.
                CyRegistration.SetNeverRegisterFlag(UserRegistrationID, true);
            }

            // The registration dialog is skipped whenever automation is driving the application.
            if (!m_framework.AutomationHost.AutomationActive)
            {
                CyRegistration.AddCollectionLevelInfo(UserRegistrationID, 3);
                CyRegistration.SetupHelp(HelpNameSpace, "understanding_norleno/framework/Registration.htm");
                CyRegistration.AutoDisplayDialog(AppForm, AppProductName, AppVersionText, UserRegistrationID,
                                                 m_framework.DataCollectionInfo, AppForm != null ? AppForm.Icon : null);
            }
        }

        void ProcessArgs()
        {
            IList<String> args = CommandLineArgs;
            for (int i = 0; i < args.Count; ++i)
            {
                // Matching uses the lowercased text, but file paths further down are passed on in
                // their original case.
                switch (args[i].ToLower())
                {
                    case m_noSplashOption: break; //do nothing here ok because we process this earlier on
                    case m_noGraphicOption: break; //do nothing here ok because we process this earlier on
                    case "-.notermsolder":
                    case "-dbgcc":
                    case "-dbglog":
                    case "-swdretry":
                    case "-.iolog":
                    case "-dbgiss":
                    case m_enableDebugClock:
                    case "-.expr=v1":
                    case "-.expr=v2":
                    case "-.archedit":
                    case "-deviceviewer":
                    case "-.resourcemeter":
                    case m_udbEditor:
                    case "-.iar":
                    case "-.notext":
                    case "-.showalldwcomps":
                    case "-.useperfdesigns":
                        break;
                    case m_pluginFileFlag: //fall-through ok to not operate on this
                    case "-.device":
                    case "-.devices":
                    case "-.automator":
                        // Skips the option's value, so "-f plugins.file" does not reach the
                        // default case and get opened as a file. If the value is missing, the loop
                        // simply ends.
                        ++i;
                        break;
                    case "-.perflog":
                        EnablePerformanceLogging();
                        break;
                    case "-.perflogdata":
                        ++i;
                        // Example: with args "-.perflogdata" alone, `i` becomes 1, which is not
                        // below `Count` (1), so the missing-argument message is shown instead.
                        if (args.Count > i)
                        {
                            LogMgr.ProcessPerformanceLoggingData(args[i]);
                        }
                        else //missing error
                        {
                            // After the increment, `args[i - 1]` is the option itself, so the
                            // message names the option that lacks a value.
                            MessageCatalog.CmdLineArgMissing(MessageManager, args[i - 1]);
                        }

                        break;

                    case RBR_TEST_CASE:
                        CyRbrSchematicParser.GenerateTestCase = true;
                        break;

                    case WCD_MANIFEST:
                        ++i;
                        if (args.Count > i)
                        {
                            // `new Uri` throws `UriFormatException` for text that is not an
                            // absolute URI; nothing here catches it.
                            TopManifestUrl = new Uri(args[i]);
                        }
                        else
                        {
                            MessageCatalog.CmdLineArgMissing(MessageManager, args[i - 1]);
                        }
                        break;

                    case m_wireMoveDepth:
                        // The bounds check comes before the increment, so `args[i]` here is still
                        // the option.
                        if (args.Count <= i + 1)
                        {
                            MessageCatalog.CmdLineArgMissing(MessageManager, args[i]);
                            break;
                        }
                        string num = args[++i];
                        int result;
                        if (int.TryParse(num, out result))
                        {
                            CyRbrSchematicParser.WireRemovalDepth = result;
                        }
                        else
                        {
                            // Example: "-.wiremovedepth a.cywrk" parses no integer. `i` steps back
                            // to the option, and the loop's `++i` then handles "a.cywrk" as a
                            // normal argument.
                            --i; //if not an int go back to reparse
                        }
                        break;

                    case "-datasheetformat": // associate file type for product
                        ++i;
                        break;
                    default:
                        // Any argument that names an existing file is opened. Every other
                        // unmatched argument is reported as not recognized, without stopping the
                        // loop.
                        if (File.Exists(args[i]))
                        {
                            ProcessOpenFileFlag(args[i]);
                        }
                        else
                        {
                            MessageCatalog.CmdLineArgNotRecognized(MessageManager, args[i], Current.ProductName);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Existence is checked again here. Workspace and project files (.cywrk and .ralvolin, in any
        /// case) go to the project manager. Everything else goes to the document manager, whose
        /// error message is reported on failure.
        /// </summary>
        void ProcessOpenFileFlag(String fileToOpen)
        {
            if (!File.Exists(fileToOpen))
            {
                MessageCatalog.NoSuchFileOnDisk(MessageManager, fileToOpen);
                return;
            }

            CyErr err;

            if (String.Compare(Path.GetExtension(fileToOpen), ".cywrk", true) == 0 ||
                String.Compare(Path.GetExtension(fileToOpen), ".ralvolin", true) == 0)
            {
                // open a work space file
                CallaLio pm = CallaLio.GetAppPlugin();

                // if we are in unit test mode we can't defer, because there's no
                // main form running on which to call invoke and Project Managements
                // commands often have ask user stuff in them which require the main
                // form.
                if (IsGraphical)
                {
                    pm.DeferredOpen(fileToOpen);
                }
                else
                {
                    pm.OpenItem(fileToOpen);
                }
            }
            else if (!m_framework.DocumentManager.OpenFile(fileToOpen, out err))
            {
                MessageCatalog.CannotOpenFile(MessageManager, fileToOpen, err.Message);
            }                
        }

        protected override void EnablePerformanceLogging()
        {
            // The base set of actions is enabled first, and this class adds its own actions to it.
            base.EnablePerformanceLogging();
            LogMgr.EnableAction(CyLogAction.EndExampleProject);
            LogMgr.EnableAction(CyLogAction.BeginProjsDotCywrk);
            LogMgr.EnableAction(CyLogAction.EndProjsDotCywrk);
            LogMgr.EnableAction(CyLogAction.BeginCompileProject);
            LogMgr.EnableAction(CyLogAction.EndCompileProject);
            LogMgr.EnableAction(CyLogAction.BeginSilentCompile);
            LogMgr.EnableAction(CyLogAction.EndSilentCompile);

            LogMgr.EnableAction(CyLogAction.EndSilentBuild);
            LogMgr.EnableAction(CyLogAction.BeginSilentBuild);
            LogMgr.EnableAction(CyLogAction.EndSilentImport);
            LogMgr.EnableAction(CyLogAction.BeginSilentImport);

            LogMgr.EnableAction(CyLogAction.BeginPCGenProjGivenFilename);
            LogMgr.EnableAction(CyLogAction.BeginPCGenProjChipLevel);
            LogMgr.EnableAction(CyLogAction.EndPCGenProjChipLevel);

            LogMgr.EnableAction(CyLogAction.BeginRbrGetLatestConfiguration);
            LogMgr.EnableAction(CyLogAction.EndRbrGetLatestConfiguration);

            LogMgr.EnableAction(CyLogAction.BeginCdppFindDevice);
            LogMgr.EnableAction(CyLogAction.EndCdppFindDevice);

            // This also turns on `PrintPluginLoadTimes` for any later check, as long as the app is
            // not a unit test.
            LogPluginLoad = true;
        }

        public static System.Reflection.Assembly[] GetLoadedAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public static NorleNoApp GetCurrentApp()
        {
            // Fails the assertion before any instance is built or after `Dispose` has cleared it.
            Trace.Assert(m_instance != null, "Instance of NorleNoApp not created.");
            return m_instance;
        }

        public static NorleNoApp CreateUnitTestApp(params CyAppFeatureCfg[] cfgs)
        {
            string pluginsFile = GetUnitTestPluginsFile();
            return CreateUnitTestApp(pluginsFile, cfgs);
        }

        public static string GetUnitTestPluginsFile()
        {
            // The plugins file is found relative to the folder of the running assembly, one level
            // up in conf.
            string pluginsFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"../conf/psoc_creator.plugins");
            return pluginsFile;
        }

        public static NorleNoApp CreateUnitTestApp(out NorleNoFramework framework)
        {
            NorleNoApp app = CreateUnitTestApp(new CyAppFeatureCfg[]{});
            // Reads the private field directly, so the caller gets the same framework object the
            // app owns.
            framework = app.m_framework;
            return app;
        }

        public static NorleNoApp CreateUnitTestApp(out NorleNoFramework framework, params CyAppFeatureCfg[] cfgs)
        {
            string pluginsFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"../conf/psoc_creator.plugins");
            NorleNoApp app = CreateUnitTestApp(pluginsFile, cfgs);
            framework = app.m_framework;
            return app;
        }

        public static NorleNoApp CreateUnitTestApp(String pluginFile,
                                                      params CyAppFeatureCfg[] cfg)
        {
            // Cleared first so the constructor's assertion passes even if an earlier test app was
            // never disposed.
            m_instance = null;
            // `ProcessArgs` steps past the plugin file path after "-f", and the two display
            // options are ignored. The constructor call passes graphical=false, so no splash is
            // shown either.
            String[] args = new String[] { m_pluginFileFlag, pluginFile, m_noSplashOption, m_noGraphicOption };
            NorleNoApp app = new NorleNoApp(args, false, true, false, cfg);
            return app;
        }

        public static NorleNoApp CreateUnitTestApp(String[] args, params CyAppFeatureCfg[] cfgs)
        {
            m_instance = null;
            NorleNoApp app = new NorleNoApp(args, false, true, false, cfgs);
            return app;
        }

        public static NorleNoApp CreateDynamicAttendedApp(String[] args)
        {
            Boolean isGraphical = true;
            // An exact match on "-nographics" builds a non-graphical app; any other casing leaves
            // it graphical.
            if (Array.IndexOf(args, m_noGraphicOption) >= 0)
                isGraphical = false;

            return new NorleNoApp(args, isGraphical, false, true, null);
        }

        public static NorleNoApp CreateDynamicAttendedUnitTestApp(String[] args, params CyAppFeatureCfg[] cfgs)
        {
            Boolean isGraphical = true;
            if (Array.IndexOf(args, m_noGraphicOption) >= 0)
                isGraphical = false;

            return new NorleNoApp(args, isGraphical, true, true, cfgs);
        }

        public static NorleNoApp CreateConsoleUnattendedApp(String[] args, params CyAppFeatureCfg[] cfgs)
        {
            // Neither graphical, nor a unit test, nor attended.
            return new NorleNoApp(args, false, false, false, cfgs);
        }

        /// <summary>
        /// Set only by the "-.manifest" option; null when that option is absent.
        /// </summary>
        public Uri TopManifestUrl
        {
            get;
            private set;
        }

        void m_framework_Closed(object sender, FormClosedEventArgs e)
        {
            // Stops the queue monitor started in `InitializeApp` when the main form closes.
            m_framework.StopDataToolQueueMonitor();
            m_framework.EndCurrentPerspective();
        }

        protected override void Dispose(bool wasUser)
        {
            // All cleanup below runs only for an explicit dispose. When `wasUser` is false, only
            // the base class runs.
            if (wasUser) // don't do anything if GC is doing the disposing
            {
                if (IsGraphical)
                {
                    // Guarded because `m_allLog` was created only in graphical mode.
                    m_allLog.Dispose();
                }
                m_statusMsg.Dispose();

                // dispose the framework
                m_framework.pvt_Close();
                // Handlers are unhooked before the framework is disposed, so none of them runs
                // against a framework being torn down.
                m_framework.Closed -= m_framework_Closed;
                m_framework.ConfigFilePluginsLoaded -= m_framework_ConfigFilePluginsLoaded;
                m_framework.Form.Activated -= Form_Activated;
                m_framework.Form.Shown -= Form_Shown;
                m_framework.Dispose(); // dispose needs to go last since the framework
                // tells a client that they are about to be disposed
                // with the Closed event which is what happens with
                // the Dispose method being called on the framework.
                // At that point to gracefully unload the shutdown 
                // process needs teh app, so wait till after the framework
                // is closed, then let go of hte app.

                NorleNoFramework.MainFramework = null;

                // Cleared last, so a new NorleNoApp can pass the constructor's assertion.
                m_instance = null;
            }

            // Runs in both cases, after this class's own cleanup.
            base.Dispose(wasUser);
        }

        public override void Close()
        {
            // The framework is closed before the base class closes the app.
            m_framework.pvt_Close();

            base.Close();
        }

        void m_framework_ConfigFilePluginsLoaded(object sender, EventArgs e)
        {
            // One-shot: removed on first call so a later raise does not repeat the setup.
            m_framework.ConfigFilePluginsLoaded -= m_framework_ConfigFilePluginsLoaded;

            if(IsGraphical)
            {
                CyOutputPlugin outputPlugin = CyOutputPlugin.GetAppPlugin();
                // If the output plugin is absent, the log is not attached, but auto-scroll still
                // starts.
                if (outputPlugin != null) // everything needed to init the main output window is now loaded
                {
                    outputPlugin.OutputWindow.AddOutputLog(CyAutoFwkOutputDisplay.All, m_allLog, true);
                }

                m_allLog.StartAutoScroll();
            }

            // The perspective is started with an empty name.
            m_framework.StartNewPerspective("");

            // close any tool windows that need it
            foreach (CyToolWindow toolWindow in m_framework.ToolWindows)
            {
                // The two checks are independent. A tool window that has both flags is closed
                // first, then activated and requested visible, so it ends up shown.
                if (toolWindow.AlwaysCloseOnStart)
                {
                    toolWindow.Close();
                    m_framework.RemoveVisibleRequest(toolWindow);
                }

                // open any thta need it
                if (toolWindow.AlwaysShowOnStart)
                {
                    toolWindow.Activate(false);
                    m_framework.RequestVisible(toolWindow);
                }
            }
        }

        public override string SystemInformation
        {
            get
            {
                string clr = Environment.Version.ToString();
                string liveupdatedVersions = base.GetLiveUpdaterClientsVersions();
                // Index 0 is the newline, 1 the base text, 2 the runtime version and 3 the
                // installer product list. Because the base text comes first with no separator, it
                // must end with its own line break for the CLR line to start on a new line.
                return string.Format("{1}CLR Version: {2}{0}{0}Installed CyInstaller Products:{0}{3}{0}", Environment.NewLine, base.SystemInformation, clr, liveupdatedVersions);
            }
        }
    }
}
