/*
 * Provides the process-wide application object. The constructor publishes the new CyApp in a
 * static field, and Dispose(true) clears it again. Current, AppDataPath, the message-manager
 * accessors and AquireSettings all read that field. Construction follows a set order: performance
 * logging, capture of the UI thread and synchronization context, feature flags from the caller and
 * CYAPP_FEATURE_CFG, install location and switch processing, path macros, then message managers
 * and displays. Version and release text come from assembly attributes and per-product registry
 * entries under the update clients key. Delegates are marshalled through the captured context, and
 * AppExit is raised at most once.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using System.IO;
using System.Linq;
using System.Globalization;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Implements ISynchronizeInvoke over the synchronization context captured at construction, so
    /// callers without a control can run delegates on the thread that built the app.
    /// </summary>
    public class CyApp : IDisposable, ISynchronizeInvoke
    {
        #region Global.

        // static instance
        private static CyApp m_instance = null;

        // singleton lock
        private static readonly object m_lock = new object();

        /// <summary>
        /// Chooses a GUI or a console status display and is passed negated to both message
        /// managers; it also makes Exit call Application.Exit before ending the process.
        /// </summary>
        public readonly bool IsGraphical;
        /// <summary>
        /// Set by the CreateUnitTestApp factories. It redirects the install location and settings
        /// path, resets newly created settings objects and turns on message arbitration. It also
        /// lets the enable-all-devices switch act and makes Dispose delete the settings folder.
        /// </summary>
        public readonly bool IsUnitTest;
        
        /// <summary>
        /// Holds the arguments left after PreProcessArgs removed the switches it handles. So
        /// -.appdatapath and its value, -.attachdebugger and the two enable-all switches are
        /// absent, while -.perflog and -nographics stay.
        /// </summary>
        public readonly string[] CommandLineArgs;

        public const string CYCM_ATTACH_DEBUGGER = "-.attachdebugger";
        public const string CYCM_EXPR_V1 = "-.expr=v1";
        public const string CYCM_EXPR_V2 = "-.expr=v2";

        /// <summary>
        /// Only looked for in the raw constructor arguments; its presence turns on performance
        /// logging before the launch log entry is started.
        /// </summary>
        protected const string CYCM_PERF_LOG = "-.perflog";
        public const string CYCM_PERF_LOG_DATA = "-.perflogdata";

        public const string CYCM_USE_PERF_DESIGNS = "-.useperfdesigns";
        /// <summary>
        /// Must be followed by a value. PreProcessArgs takes the next argument as the settings
        /// path, and drops the switch without effect when it is the last argument.
        /// </summary>
        public const string CYCM_APP_DATA_PATH = "-.appdatapath";
        public const string CYCM_APP_ENABLE_ALL_DEVICES = "-.enablealldevices"; // for internal testing only.
        public const string CYCM_APP_ENABLE_ALL_COMPONENTS = "-.enableallcomponents"; // for internal testing only.

        /// <summary>
        /// Macro name that the constructor binds to the install location, both in the path manager
        /// and in RootMacro.
        /// </summary>
        public const string ROOT = "CyRoot";
        public const string ENV_SESSION = "CY_PC_SESSION_ID";

        /// <summary>
        /// Read from the assembly that contains CyApp, not from the entry executable. Its major and
        /// minor numbers build AppText and the registry key used for version text and release date.
        /// </summary>
        public readonly Version AppVersion;

        /// <summary>
        /// Supplied by the constructor's caller. ProductName names the registry entry and appears
        /// in messages, while AppName is the default settings folder name.
        /// </summary>
        private readonly CyProductInfo ProductInfo;

        /// <summary>
        /// Parent of the executable's folder, or a subfolder of the executable's folder in unit
        /// tests; see GetInstallLocation.
        /// </summary>
        private string m_installLocation;
        public string InstallLocation
        {
            get { return m_installLocation; }
        }

        /// <summary>
        /// Main message manager. When displays are set up, it also gets a link display to
        /// LogFileMsgMgr, whose own display writes the log file.
        /// </summary>
        public readonly CyStsMsgMgr MessageManager;

        /// <summary>
        /// A CyStsMsgMgr that should be used for messages that are destined for end users.
        /// </summary>
        public readonly CyStsMsgMgr LogFileMsgMgr;

        /// <summary>
        /// The current culture of the application when it is built. It is used to reset the culture for the current thread when the CurrentCulture.InvariantCulture is not referred.
        /// </summary>
        public readonly System.Globalization.CultureInfo CurrentCulture;

        public readonly string ExecutableName = string.Empty;

        /// <summary>
        /// Product name plus major.minor; for example, product Foo at version 4.2 gives "Foo 4.2".
        /// GetInstalledTime uses it as the update client subkey name.
        /// </summary>
        public readonly string AppText;

        /// <summary>
        /// Stays empty unless the constructor was asked to display messages. In that case it is the
        /// path reported by the log file display.
        /// </summary>
        public readonly string LogPath = String.Empty;

        /// <summary>
        /// General purpose data repository used to share information throughout application. No specific spec.
        /// </summary>
        public IDictionary<string, object> DataRepository
        {
            get
            {
                return m_dataRepository;
            }
        }

        /// <summary>
        /// Returns the value stored under guid, creating it with createFunc and storing it on first
        /// use. The final cast throws InvalidCastException if the stored object is not a T.
        /// </summary>
        public T GetFromDataRepository<T>(string guid, Func<T> createFunc)
        {
            object data;
            if (!DataRepository.TryGetValue(guid, out data))
            {
                data = createFunc();
                DataRepository[guid] = data;
            }
            return (T)data;
        }

        /// <summary>
        /// While this is null, InvokeRequired reports false on every thread.
        /// </summary>
        public Form AppForm { get; protected set; }
       
        /// <summary>
        /// Field initializers run before the constructor body, so this exists when
        /// EnablePerformanceLogging and the launch entry use it first.
        /// </summary>
        public readonly CyLogMgr LogMgr = new CyLogMgr();

        /// <summary>
        /// Bit flag indicating if performance information should be logged
        /// </summary>
        public bool PerformanceLoggingEnabled { get; private set; }

        /// <summary>
        /// Bit flag indicating if plugin information should be logged
        /// </summary>
        public bool LogPluginLoad { get; set; }


        public readonly CyRfrMgr RfrMgr = new CyRfrMgr();

        /// <summary>
        /// The name space of the help doc navigator. In the default case this is the map id of the main window in the help navigator.
        /// </summary>
        public string HelpNameSpace { get; set; }

        public readonly CyPathUtil PathUtil = new CyPathUtil();

        /// <summary>
        /// Filled from the -.appdatapath value during argument processing, otherwise from the
        /// product AppName right after it; read through the static AppDataPath.
        /// </summary>
        private string m_appDataPath;

        /// <summary>
        /// The user's documents folder joined with the Windows Forms product name, which comes from
        /// the entry assembly's product attribute.
        /// </summary>
        public static string DefaultUserDataPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Application.ProductName);
            }
        }

        public static string AppDataPath
        {
            get
            {
                // Reads the singleton directly, so this throws NullReferenceException when no app
                // exists.
                CyApp app = CyApp.GetCurrentApp();
                return app.m_appDataPath;
            }
        }

        public static CyStsMsgMgr CurrentMsgMgr
        {
            get
            {
                return CyApp.GetCurrentApp().MessageManager;
            }
        }

        public static CyStsMsgMgr CurrentLogFileMsgMgr
        {
            get
            {
                return CyApp.GetCurrentApp().LogFileMsgMgr;
            }
        }

        public static string GetCurrentAppPreferencesArg()
        {
            // (char)34 is a double quote, so the result is the switch followed by the quoted path,
            // as in -.appdatapath "P".
            return string.Format("{0} {1}{2}{1}", CYCM_APP_DATA_PATH, (char)34, AppDataPath);
        }

        /// <summary>
        /// Returns args unchanged when the switch is already present as an exact element. Otherwise
        /// it prepends the switch and a path, so {"x"} becomes {"-.appdatapath", path, "x"}.
        /// </summary>
        public static string[] AddAppDataPathArg(string[] args, string productName)
        {
            foreach (string arg in args)
            {
                if (arg == CYCM_APP_DATA_PATH)
                {
                    // The argument is already there so just pass it on.
                    return args;
                }
            }

            List<string> newArgs = new List<string>();
            newArgs.Add(CYCM_APP_DATA_PATH);
            // The path is the local application data location for productName and this assembly's
            // major.minor version, built by GetAppDataPathForProduct.
            newArgs.Add(GetAppDataPathForProduct(productName));
            newArgs.AddRange(args);

            return newArgs.ToArray();
        }

        #endregion

        #region Help
        /// <summary>
        /// Instance convenience overload that attaches no HelpRequested handler.
        /// </summary>
        public CyHelpProvider CreateHelpProvider(Control ctrl, string topic)
        {
            return CreateHelpProvider(ctrl, topic, null);
        }

        /// <summary>
        /// Returns null when no app is current; otherwise the provider uses the app's
        /// HelpNameSpace. A non-null ev is attached to ctrl.HelpRequested here and detached again
        /// when the provider is disposed.
        /// </summary>
        public static CyHelpProvider CreateHelpProvider(Control ctrl, string topic, HelpEventHandler ev)
        {
            CyHelpProvider helpProvider;
            CyApp app = CyApp.GetCurrentApp();
            if (app != null)
            {
                helpProvider = new CyHelpProvider(ctrl, app.HelpNameSpace, topic, ev);

                if (ev != null)
                {
                    ctrl.HelpRequested += ev;
                }
            }
            else
            {
                helpProvider = null;
            }

            return helpProvider;
        }

        /// <summary>
        /// Goes through the namespace-aware constructor, so an .htm or .html filePath is shown as a
        /// topic within HelpNameSpace, and an empty one falls back to DefaultTopic.
        /// </summary>
        public CyHelpProvider CreateHelpProvider(string filePath)
        {
            return new CyHelpProvider(null, HelpNameSpace, filePath, null);
        }

        /// <summary>
        /// Holds a control, a help namespace and a topic, and opens help for them; its only cleanup
        /// is removing the HelpRequested handler it was given.
        /// </summary>
        public class CyHelpProvider : IDisposable
        {
            public const string DefaultTopic = "Welcome.htm";
            private Control m_control;
            private string m_helpNamespace;
            private string m_helpTopic;
            private HelpEventHandler m_ev;

            internal CyHelpProvider(Control ctrl, string helpNameSpace, string topic, HelpEventHandler ev)
            {
                m_control = ctrl;
                m_helpNamespace = helpNameSpace;
                // Null or empty topics become DefaultTopic, so a provider built this way always
                // starts with something to open.
                m_helpTopic = string.IsNullOrEmpty(topic) ? DefaultTopic : topic;
                m_ev = ev;
            }

            internal CyHelpProvider(string filePath)
            {
                m_control = null;
                m_helpNamespace = null;
                m_helpTopic = filePath;
                m_ev = null;
            }

            /// <summary>
            /// Implement the IDisposable pattern.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The method actually implementing the Dispose logic.  This is implemented
            /// with the non-finalizeable signature followed by a finalizeable signature.
            /// This is experimental at this point.
            /// </summary>
            /// <param name="disposing"></param>
            protected virtual void Dispose(bool wasUser)
            {
                if (wasUser && m_control != null && m_ev != null)
                {
                    m_control.HelpRequested -= m_ev;
                }
            }

            /// <summary>
            /// The finalizer passes false, which skips the unsubscribe; the handler stays on the
            /// control unless Dispose is called.
            /// </summary>
            ~CyHelpProvider()
            {
                Dispose(false);
            }

            public void ChangeHelpTopic(string topic)
            {
                // No default is applied here, unlike the constructor, so an empty topic makes
                // ShowHelp take the plain Help.ShowHelp branch.
                m_helpTopic = topic;
            }

            public bool ShowHelp()
            {
                // The extension test ignores case, so "Intro.HTML" counts as an HTML topic while
                // "guide.pdf" or an empty topic does not.
                bool htmDoc = !string.IsNullOrEmpty(m_helpTopic) && (m_helpTopic.ToLower().EndsWith(".htm") || m_helpTopic.ToLower().EndsWith(".html"));
                // A throwaway Form serves as the parent window argument for Help.ShowHelp and is
                // disposed when the call returns.
                using (Form form = new Form())
                {
                    // Only an HTML topic with a namespace opens as a topic inside that namespace;
                    // anything else is passed alone as the help file or URL.
                    if (!htmDoc || String.IsNullOrEmpty(m_helpNamespace))
                    {
                        Help.ShowHelp(form, m_helpTopic);
                    }
                    else
                    {
                        Help.ShowHelp(form, m_helpNamespace, HelpNavigator.Topic, m_helpTopic);
                    }
                }

                // Returns true whatever Help.ShowHelp did.
                return true;
            }

            public static bool ShowHelp(string docPath)
            {
                bool rv = false;

                // An empty docPath falls back to DefaultTopic. That topic is then shown inside the
                // current app's help namespace if one is set.
                if (string.IsNullOrEmpty(docPath))
                {
                    docPath = DefaultTopic;
                }

                // The static CreateHelpProvider yields null when no app is current, and this
                // method then returns false. The using block disposes the provider right after
                // help is shown.
                using (CyHelpProvider providerFile = CyApp.CreateHelpProvider(null, docPath, null))
                {
                    if (providerFile != null)
                    {
                        rv = providerFile.ShowHelp();
                    }
                }

                return rv;
            }
        }
        #endregion

        #region Singleton and Life Cycle

        public static CyApp Current
        {
            get { return CyApp.GetCurrentApp(); }
        }

        /// <summary>
        /// Returns null before the first constructor publishes an instance and after Dispose(true)
        /// or a unit-test factory clears it.
        /// </summary>
        public static CyApp GetCurrentApp()
        {
            return m_instance;
        }

        /// <summary>
        /// Retrieves the Galdenia Live Update install path; which has a different registry location for 64 bit machines.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static CyErr GetLiveUpdateExePath(out string path)
        {
            const string LIVE_UPDATE_REG_PATH = "SOFTWARE\\Galdenia\\CyLiveUpdate";
            const string LIVE_UPDATE_REG_PATH_64 = "SOFTWARE\\Wow6432Node\\Galdenia\\CyLiveUpdate";

            // A 64-bit process is pointed explicitly at Wow6432Node, the 32-bit view of
            // HKLM\SOFTWARE. A 32-bit process on 64-bit Windows reaches the same branch through
            // registry redirection.
            string registryPath = Environment.Is64BitProcess ? LIVE_UPDATE_REG_PATH_64 : LIVE_UPDATE_REG_PATH;

            string err;
            try
            {
                // Opens the key read-only. A missing key, a missing InstallPath value or any
                // exception each fall through to the shared error return, with a message saying
                // which.
                using (RegistryKey hKey = Registry.LocalMachine.OpenSubKey(registryPath, false))
                {
                    if (hKey != null)
                    {
                        object installPath = hKey.GetValue("InstallPath");
                        if (installPath != null)
                        {
                            // Appends a fixed subfolder and file name to the InstallPath value;
                            // whether that file exists is not checked.
                            path = installPath + "\\Galdenia Update Manager\\cyliveupdate.exe";
                            return CyErr.OK;
                        }
                        else
                        {
                            err = "No value for 'InstallPath' exists for this entry.";
                        }
                    }
                    else
                    {
                        err = "Key does not exist.";
                    }
                }
            }
            catch (Exception ex)
            {
                err = string.Format("Unable to open registry key, {0}. {1}", registryPath, ex.Message);
            }
            // The out parameter must be assigned on every path, so each failure sets it to null
            // before returning the error.
            path = null;
            return new CyErr(err);
        }

        private string AppRegistryPath
        {
            get
            {
                // Recomputed on every read from the product name and the assembly's major and
                // minor version numbers.
                string displayName = UpdaterRegistryPath(ProductInfo.ProductName, this.AppVersion.Major, this.AppVersion.Minor);
                return displayName;
            }
        }

        /// <summary>
        /// Full registry path of the version information for this application
        /// </summary>
        /// <param name="productName"></param>
        /// <param name="majorVersion"></param>
        /// <param name="minorVersion"></param>
        /// <returns></returns>
        private static string UpdaterRegistryPath(string productName, int majorVersion, int minorVersion)
        {
            string registryUpdateClientsPath = LiveUpdateClientsRegPath;

            // Example: product Foo at version 4.2 gives the clients path followed by \Foo 4.2.
            string registryEntryName = string.Format("{0}\\{1} {2}.{3}", registryUpdateClientsPath, productName, majorVersion, minorVersion);
            return registryEntryName;
        }

        /// <summary>
        /// Live Update Client registry path
        /// </summary>
        public static string LiveUpdateClientsRegPath
        {
            get
            {
                const string UPDATE_CLIENTS_REG_PATH = "SOFTWARE\\Galdenia\\CyLiveUpdate\\Clients";
                const string UPDATE_CLIENTS_REG_PATH_64 = "SOFTWARE\\Wow6432Node\\Galdenia\\CyLiveUpdate\\Clients";
                return Environment.Is64BitProcess ? UPDATE_CLIENTS_REG_PATH_64 : UPDATE_CLIENTS_REG_PATH;
            }
        }

        #region Version Information

        /// <summary>
        /// String containing useful system information for bug reporting
        /// </summary>
        public virtual string SystemInformation
        {
            get
            {
                // The informational version is appended in parentheses only when the assembly
                // declares one. Developer builds, which lack it, show just the name and version
                // text.
                string thirdDigit = AssemblyInformationalVersion;
                string appVersion = String.IsNullOrEmpty(thirdDigit) ? AppMarketingProductNameWithVersion : String.Format("{0} ({1})", AppMarketingProductNameWithVersion, thirdDigit);
                string osVersion = Environment.OSVersion.VersionString;
                // Uses the UI culture, which the constructor leaves alone when it switches
                // CurrentCulture to invariant.
                string culture = Thread.CurrentThread.CurrentUICulture.EnglishName;

                // Start with newline so that every section gets its own line.
                return String.Format("Environment:{0}{1}{0}" +
                                     "Culture: {2}{0}" +
                                     "OS Version: {3}{0}", Environment.NewLine,
                                      // 1      2
                                      appVersion, culture,
                                      //3
                                      osVersion);

            }
        }

        /// <summary>
        /// Lets tests fix the value returned by AssemblyInformationalVersionClass. It writes into
        /// the current singleton, so an app must already exist.
        /// </summary>
        public static void pvt_SetAssemblyInformationalVersionClass(Version version)
        {
            m_instance.m_unitTestVersion = version;
        }

        /// <summary>
        /// Binds the CyRoot macro name to the install location; it is built in the constructor once
        /// that location is known.
        /// </summary>
        public readonly CyMacro RootMacro;

        public static Version AssemblyInformationalVersionClass
        {
            get
            {
                // A version set by a test takes precedence over the one read from the assembly.
                if (m_instance.m_unitTestVersion != null)
                {
                    return m_instance.m_unitTestVersion;
                }
                else
                {
                    return CyBasic.GetAssemblyInformationalVersion(Assembly.GetExecutingAssembly());
                }
            }
        }

        public static string AssemblyInformationalVersion
        {
            get
            {
                // Reads the attribute from the assembly containing CyApp. An empty result here is
                // also what IsDeveloperBuild treats as a developer build.
                Assembly info = Assembly.GetExecutingAssembly();
                object[] attributes = info.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
                if (attributes.Length == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return ((AssemblyInformationalVersionAttribute)attributes[0]).InformationalVersion;
                }
            }
        }

        public string AppProductName
        {
            get
            {
                return this.ProductInfo.ProductName;
            }
        }


        public string ProductName { get { return AppProductName; } }

        public string AppMarketingProductNameWithVersion
        {
            get
            {
                // Computed once per instance, so later registry changes are not picked up.
                if (m_cachedAppMarketingProductNameWithVersion == null)
                {
                    m_cachedAppMarketingProductNameWithVersion = string.Format("{0} {1}", AppProductName, AppVersionText);
                }

                return m_cachedAppMarketingProductNameWithVersion;
            }
        }

        private string m_cachedAppMarketingProductNameWithVersion;

        /// <summary>
        /// The cached version information for this application.
        /// </summary>
        public string AppVersionText
        {
            get
            {
                // Null means not computed yet; once a non-null text is stored, the registry is not
                // read again for this instance.
                if (m_cachedAppVersionText == null)
                {
                    m_cachedAppVersionText = _getAppVersionText();
                }

                return m_cachedAppVersionText;
            }
        }

        /// <summary>
        /// The cached version information for this application.
        /// </summary>
        private string m_cachedAppVersionText;

        private string _getAppVersionText()
        {
            // Developer builds skip the registry entirely and report the DevBuild resource text.
            if (IsDeveloperBuild)
            {
                return CyCmBaseResources.DevBuild;
            }

            // Windows add and remove programs can store the product displayname
            // where in this case the key is the full path

            string displayName = AppRegistryPath;

            try
            {
                // The client entry named by AppRegistryPath holds a DisplayName. An absent key or
                // an empty value falls through to NoVersionInfoFound.
                using (RegistryKey hkey = Registry.LocalMachine.OpenSubKey(displayName, false))
                {
                    if (hkey != null)
                    {
                        object value = hkey.GetValue("DisplayName");
                        string text = value == null ? String.Empty : value.ToString();
                        if (!String.IsNullOrEmpty(text))
                        {
                            // Trim off the AppProductName from the DisplayName provided in the registry.
                            if (text.StartsWith(AppProductName))
                            {
                                // Example: DisplayName "Foo 4.2 Update 1" with product Foo leaves
                                // " 4.2 Update 1", leading space included. A DisplayName that
                                // doesn't start with the product name is returned whole.
                                text = text.Substring(AppProductName.Length);
                            }

                            // Return DisplayName provided in the registry.
                            return text;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Registry errors are reported through the current message manager, and the method
                // still returns the no-version text.
                bse.UnableToAccessRegistryEntry(CyApp.CurrentMsgMgr, displayName, ex.Message);
            }

            return CyCmBaseResources.NoVersionInfoFound;
        }

        public static bool IsDeveloperBuild
        {
            get
            {
                Assembly info = Assembly.GetExecutingAssembly();
                object[] attributes = info.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
                // True when the assembly containing CyApp lacks an informational version
                // attribute, so it reflects this library's build rather than the entry
                // executable's.
                return (attributes.Length == 0);
            }
        }

        public bool IsNightlyBuild
        {
            get
            {
                // A case-insensitive substring test on AppVersionText; the first evaluation may
                // read the registry through it.
                return this.AppVersionText.IndexOf("nightly build", StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        /// <summary>
        /// Date of last version update
        /// </summary>
        public string ReleaseDate
        {
            get
            {
                // Developer builds report the short-date form of the CyApp assembly file's last
                // write time, or empty text if that time can't be read.
                if (IsDeveloperBuild)
                {
                    // This is an IDE/non-production build

                    // Return the executable's timestamp ---
                    string path = Assembly.GetExecutingAssembly().Location;
                    DateTime writeTimeLocal;
                    CyErr err = CyFile.GetLastWriteTimeLocal(path, out writeTimeLocal);
                    if (err.IsOk)
                    {
                        return writeTimeLocal.ToShortDateString();
                    }
                    else
                    {
                        return String.Empty;
                    }
                }
                else
                {
                    // Release builds read releasedate from the same client key that holds
                    // DisplayName.
                    string registryUpdateClientsPath = AppRegistryPath;
                    try
                    {
                        using (RegistryKey hkey = Registry.LocalMachine.OpenSubKey(registryUpdateClientsPath, false))
                        {
                            if (hkey != null)
                            {
                                string releaseDate = String.Empty;
                                object value = hkey.GetValue("releasedate");
                                if (value != null)
                                {
                                    string dateStr = value.ToString();
                                    // The value must split into exactly three hyphen-separated
                                    // integers in year, month, day order; any other shape leaves
                                    // releaseDate empty. RemoveEmptyEntries keeps doubled hyphens
                                    // from adding parts.
                                    string[] items = dateStr.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                                    int year, month, day;
                                    if (items.Length == 3)
                                    {
                                        if (Int32.TryParse(items[0], out year) &&
                                            Int32.TryParse(items[1], out month) &&
                                            Int32.TryParse(items[2], out day))
                                        {
                                            // Numbers outside the calendar range make the DateTime
                                            // constructor throw ArgumentOutOfRangeException, a
                                            // SystemException. The catch below reports it and the
                                            // property returns empty text.
                                            DateTime date = new DateTime(year, month, day);
                                            // Formatted with the calling thread's current culture,
                                            // which the constructor set to invariant on its own
                                            // thread.
                                            releaseDate = date.ToShortDateString();
                                        }
                                    }
                                }
                                // An existing key returns here even when the value is missing or
                                // malformed, giving empty text.
                                return releaseDate;
                            }
                        }
                    }
                    catch (SystemException ex)
                    {
                        // Only SystemException-derived errors are caught here, whereas
                        // _getAppVersionText catches every Exception.
                        bse.UnableToAccessRegistryEntry(CyApp.CurrentMsgMgr, registryUpdateClientsPath, ex.Message);
                    }
                    return String.Empty;
                }
            }
        }

        #endregion

        public static string AssemblyCopyright
        {
            get
            {
                Assembly info = Assembly.GetExecutingAssembly();
                object[] attributes = info.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length > 0)
                {
                    return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        #endregion

        #region Feature Configuration

        /// <summary>
        /// Written by ExportEnvironmentFeatureCfgs, read by ImportEnvironmentFeatureCfgs and
        /// removed in Dispose(true). Child processes started while it is set inherit it.
        /// </summary>
        private const string CYAPP_FEATURE_CFG = "CYAPP_FEATURE_CFG";
        /// <summary>
        /// Used as a set. Every stored value is true and only key presence is checked, so these
        /// methods cannot turn a feature off again.
        /// </summary>
        private Dictionary<CyAppFeatureCfg, bool> m_featureCfg = new Dictionary<CyAppFeatureCfg, bool>();

        /// <summary>
        /// Adds every given feature, then rewrites the environment variable with the whole set,
        /// including features added earlier.
        /// </summary>
        public void SetFeatureCfg(params CyAppFeatureCfg[] cfgs)
        {
            foreach (CyAppFeatureCfg item in cfgs)
            {
                m_featureCfg[item] = true;
            }

            this.ExportEnvironmentFeatureCfgs();
        }

        /// <summary>
        /// Single-argument calls bind to this overload rather than the params one; both end by
        /// re-exporting the full set.
        /// </summary>
        public void SetFeatureCfg(CyAppFeatureCfg cfg)
        {
            m_featureCfg[cfg] = true;

            this.ExportEnvironmentFeatureCfgs();
        }

        public bool IsFeatureCfgSet(CyAppFeatureCfg cfg)
        {
            return m_featureCfg.ContainsKey(cfg);
        }

        private void ImportEnvironmentFeatureCfgs()
        {
            string cfgs = Environment.GetEnvironmentVariable(CYAPP_FEATURE_CFG);
            if (cfgs != null)
            {
                // A trailing comma from the exporter produces an empty item, which is skipped. A
                // name that is not a CyAppFeatureCfg member makes Enum.Parse throw, and the empty
                // catch ignores it.
                string[] cfg = cfgs.Split(',');
                foreach (string item in cfg)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            CyAppFeatureCfg result = (CyAppFeatureCfg)Enum.Parse(typeof(CyAppFeatureCfg), item);
                            m_featureCfg[result] = true;
                            // Each imported name is echoed to standard output.
                            Console.WriteLine("CyAppFeatureCfg.{0} is set.", item.ToString());
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void ExportEnvironmentFeatureCfgs()
        {
            // Example: features A and B are written as "A,B,"; the trailing comma is harmless
            // because the importer skips empty items.
            StringBuilder cfgList = new StringBuilder();
            foreach (CyAppFeatureCfg item in m_featureCfg.Keys)
            {
                cfgList.Append(item.ToString());
                cfgList.Append(",");
            }

            // avoid triggering an exception of saving a null environment variable
            if (this.m_featureCfg.Count > 0)
            {
                // An empty set leaves the variable untouched, so a list inherited from a parent
                // survives until something is added.
                Environment.SetEnvironmentVariable(CYAPP_FEATURE_CFG, cfgList.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Acts on each handled switch as it is met and returns the rest; a null array becomes
        /// empty. It needs ProductInfo, AppVersion and IsUnitTest already set, because the
        /// enable-all-devices check reads the version text.
        /// </summary>
        private string[] PreProcessArgs(string[] args)
        {
            if (args == null)
            {
                return new string[] { };
            }

            List<string> list = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                // Matching is exact and case-sensitive, so "-.AttachDebugger" is kept as an
                // ordinary argument.
                switch (args[i])
                {
                    case CYCM_ATTACH_DEBUGGER:
                        try
                        {
                            Debugger.Launch(); // let user attach the debugger to running process
                        }
                        catch (NotImplementedException)
                        {
                            // Mono cannot launch a debugger; the switch is still taken out.
                        }
                        break;
                    case CYCM_APP_DATA_PATH:
                        // The value is consumed by advancing i: {"-.appdatapath", "X", "file"}
                        // sets the settings path from "X" and returns {"file"}. A trailing switch
                        // with no value is dropped, and the default path applies.
                        if (i != args.Length - 1)
                        {
                            string tmp = args[++i];
                            this.m_appDataPath = GetAppSettingsPath(tmp);
                        }
                        break;
                    case CYCM_APP_ENABLE_ALL_DEVICES:
                        // The switch is removed in every case, but only nightly, developer or
                        // unit-test builds act on it.
                        if (this.IsNightlyBuild || IsDeveloperBuild || this.IsUnitTest)
                        {
                            // FOR INTERNAL TESTING
                            // This option is hidden behind confirmation message for nightly/dev builds because we don't want
                            // to support broken devices in released versions.
                            // Note that this is not a blocking issue because the user can always disable this option via preferences
                            this.SetFeatureCfg(CyAppFeatureCfg.Creator__EnableAllDevices);
                        }
                        break;
                    case CYCM_APP_ENABLE_ALL_COMPONENTS:
                        // FOR INTERNAL TESTING
                        this.SetFeatureCfg(CyAppFeatureCfg.Creator__EnableAllComponents);
                        break;
                    default:
                        // Unrecognised arguments, including -.perflog and -nographics, pass
                        // through in their original order.
                        list.Add(args[i]);
                        break;
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// isAttended picks the attended or unattended display slot, and dispMsgs decides whether
        /// displays and the log file are set up at all. doAssert widens message types to ALL and
        /// makes console displays assert in unit tests.
        /// </summary>
        protected CyApp(string[] args, bool isGraphical, bool isUnitTest, bool isAttended, bool dispMsgs, bool doAssert, CyProductInfo productInfo, CyAppFeatureCfg[] cfgs)
        {
            // Checked on the raw args first, so the AppLaunch action is enabled before Starting
            // records it. Because EnablePerformanceLogging is virtual, an override runs here
            // before any derived constructor body.
            if (args != null && Array.IndexOf(args, CyApp.CYCM_PERF_LOG) != -1)
            {
                this.EnablePerformanceLogging();
            }

            this.LogMgr.Starting(CyLogAction.AppLaunch);

            // Remembered so InvokeRequired can compare the calling thread with the one that built
            // the app.
            this.m_appThread = Thread.CurrentThread;

            // Creating a form installs the Windows Forms synchronization context if there is none yet.
            if (SynchronizationContext.Current == null)
            {
                using (Form form = new Form())
                {
                }
            }

            // Captured once; Invoke and BeginInvoke keep using this context even if the thread's
            // current context changes later.
            this.m_syncCtx = SynchronizationContext.Current;
            // Publishes the instance and swaps the culture under the singleton lock. The previous
            // culture is kept in CurrentCulture, and this thread then formats and parses with the
            // invariant culture.
            lock (m_lock)
            {
                m_instance = this;
                this.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            }
                        
            // Exporting overwrites CYCM's feature variable with only the caller's features. A
            // non-empty cfgs therefore replaces any inherited list before
            // ImportEnvironmentFeatureCfgs reads it back.
            if (cfgs != null)
            {
                SetFeatureCfg(cfgs); // Note: should be executed first!            
            }

            this.ProductInfo = productInfo;
            this.LogPluginLoad = false;
            this.IsGraphical = isGraphical;
            this.IsUnitTest = isUnitTest;            
            // Must be set before AppText and before PreProcessArgs, which both depend on it.
            this.AppVersion = Assembly.GetExecutingAssembly().GetName().Version;
            this.AppText = string.Format("{0} {1}.{2}", this.ProductInfo.ProductName, AppVersion.Major, AppVersion.Minor);

            ImportEnvironmentFeatureCfgs();

            string startingPath = Application.ExecutablePath;
            // When this variable is set, its value replaces the real executable path for the name
            // and install location. It is cleared at once, so it affects only this construction
            // and is not inherited by processes started later.
            string procPath = Environment.GetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH");
            if (procPath != null)
            {
                startingPath = procPath;
                Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", null);
            }
            this.ExecutableName = Path.GetFileNameWithoutExtension(startingPath);
            // The install location must be known before argument processing, since unit-test
            // settings paths are derived from it.
            m_installLocation = this.GetInstallLocation(startingPath);

            this.CommandLineArgs = PreProcessArgs(args);
            // Default settings path, used when no -.appdatapath value was given.
            if (String.IsNullOrEmpty(m_appDataPath))
            {
                m_appDataPath = GetAppSettingsPath(ProductInfo.AppName);
            }

            // Registers InstallLocation against the ${CyRoot} token in PathUtil; the next lines
            // bind the same root in the path manager and in RootMacro.
            PathUtil.SetBackMap("${CyRoot}", InstallLocation);

            CyPathMgr pm = CyPathMgr.GetAppPlugin();
            CyRsltOrErr<CySysPath> canonical = CySysPath.Convert(InstallLocation);
            pm.SetMacro(ROOT, canonical.Value);

            this.RootMacro = new CyMacro(ROOT, InstallLocation);

            CyDebug.SetupErrorBox();

            // enable debug display on Assert for unit test only
            CyStsMsgType msgType = (IsUnitTest && doAssert) ? CyStsMsgType.ALL : CyStsMsgType.STD;
            // Message types widen to ALL only for unit tests created with doAssert; every other
            // app gets STD. Both managers share the level, the type and the negated IsGraphical
            // flag.
            this.MessageManager = new CyStsMsgMgr(CyStsMsgLevel.LEVEL_9, msgType, !IsGraphical);
            this.LogFileMsgMgr = new CyStsMsgMgr(CyStsMsgLevel.LEVEL_9, msgType, !IsGraphical);
            // Unit-test apps call Trace.Fail for unexpected warnings or errors and for expected
            // messages that never arrive; see SetupMessageArbitration.
            if (IsUnitTest)
            {
                SetupMessageArbitration();
            }

            if (dispMsgs)
            {
                this.LogPath = SetupMessageManagerDisplay(doAssert, isAttended);
            }

            // The install location is expected to hold a bin folder. If it is missing, a message
            // is reported but construction continues.
            string binPath = Path.Combine(this.InstallLocation, "bin");
            if (!Directory.Exists(binPath))
            {
                bse.InvalidDirectoryStructure(this.MessageManager, ProductInfo.ProductName, binPath);
            }

            // The handler detaches itself and raises AppExit, so the event also fires on Windows
            // Forms shutdown when Dispose is never called.
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
        }

        /// <summary>
        /// The first handler gets messages the manager passes as unknown, and only WARNING and
        /// ERROR among them fail. Both handlers write the text to MessageManager before Trace.Fail,
        /// so it is recorded as well as asserted.
        /// </summary>
        private void SetupMessageArbitration()
        {
            Action<CyStsMsg> unknownReceivedHandler = (m) =>
            {
                switch (m.MsgType)
                {
                    case CyStsMsgType.WARNING:
                    case CyStsMsgType.ERROR:
                        string message = string.Format("Unexpected Message {0} {1}.{2}: {3}", m.MsgType, m.MsgModule, m.MsgId, m.MsgSummary);
                        this.MessageManager.WriteLine(message);
                        Trace.Fail(message);
                        break;
                }
            };

            Action<string> expectedNotReceivedHandler = (s) =>
            {
                string message = string.Format("Message System Test Error {0}: message was expected but not issued.", s);
                this.MessageManager.WriteLine(message);
                Trace.Fail(message);
            };

            this.MessageManager.SetMessageArbitrationHandlers(unknownReceivedHandler, expectedNotReceivedHandler);
        }

        /// <summary>
        /// Wires the displays and returns the log file path. Unit tests get only an
        /// asserting-or-not console display, while other apps get a GUI or console display,
        /// attended or unattended. Every app then adds a notice logger, a log file display on
        /// LogFileMsgMgr and a link from MessageManager to it.
        /// </summary>
        private string SetupMessageManagerDisplay(bool doAssert, bool isAttended)
        {
            CyStsMsgDisp msgDisp;
            if (IsUnitTest)
            {
                this.MessageManager.AddUnattenedDisplay(new ICyStsMsgDisp[] { new CyStsMsgDispCon(doAssert) });
            }
            else
            {
                // create attended/unattended messsage dispalys.
                if (IsGraphical)
                {
                    msgDisp = new CyStsMsgDispGui();
                }
                else
                {
                    msgDisp = new CyStsMsgDispCon(doAssert);
                }

                // Attended apps register the display through SetAttendedDisplay; unattended apps
                // add it to the unattended list alongside the logger and link added below.
                if (isAttended)
                {
                    this.MessageManager.SetAttendedDisplay(msgDisp);
                }
                else
                {
                    this.MessageManager.AddUnattenedDisplay(new ICyStsMsgDisp[] { msgDisp });
                }
            }

            // Listen for notice messages and log to a file.
            CyStsMsgNoticeLogger logger = new CyStsMsgNoticeLogger(this.MessageManager);
            this.MessageManager.AddUnattenedDisplay(new ICyStsMsgDisp[] { logger });

            // Log a log file for all listeners on the log file msg mgr.
            CyStsMsgDispLogFile logFileMsgDisp = new CyStsMsgDispLogFile();
            this.LogFileMsgMgr.AddUnattenedDisplay(new ICyStsMsgDisp[] { logFileMsgDisp });

            // Link the messages writen to the log file message manager.
            this.MessageManager.AddUnattenedDisplay(new ICyStsMsgDisp[] { new CyStsMsgDispMgrLink(this.LogFileMsgMgr, true) });

            // save away the log path
            return logFileMsgDisp.LogPath;
        }

        /// <summary>
        /// Example: an executable at ...\App\bin\tool.exe gives the canonical form of ...\App, the
        /// folder in which the constructor then looks for bin.
        /// </summary>
        private string GetInstallLocation(string startingPath)
        {
            CyErr err;
            string retPath;
            if (!IsUnitTest)
            {
                // check that program file path is avaiable.
                retPath = PathUtil.CreateCanonical(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(startingPath), @"..")), string.Empty, out err);
            }
            else
            {
                // the default install location for the unit test is ".\norleno"
                retPath = PathUtil.CreateCanonical(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(startingPath), "norleno")), string.Empty, out err);
            }
           
            return retPath;
        }

        /// <summary>
        /// Get the application settings path.
        /// </summary>
        /// <param name="appName"></param>
        /// <returns></returns>
        private string GetAppSettingsPath(string appName)
        {
            // A canonical appName is used as given. Unit tests use UserData\appName beside the
            // install folder. Every other case uses the per-user local path for
            // ProductInfo.AppName, not the argument.
            string appSettingsPath = string.Empty;
            if (CyPathUtil.IsCanonical(appName))
            {
                // we were given a full path to the preferences file. Used when execing SUT with different user data.
                appSettingsPath = appName;
            }
            else if (IsUnitTest)
            {
                // Example: install location X\norleno and appName Foo give X\UserData\Foo.
                appSettingsPath = Path.Combine(Directory.GetParent(this.InstallLocation).FullName, Path.Combine("UserData", appName));
            }
            else
            {
                appSettingsPath = GetAppDataPathForProduct(ProductInfo.AppName);
            }

            return appSettingsPath;
        }

        #region Dispose/Close/Exit

        /// <summary>
        /// Recursively deletes UserData\appName in the folder of the assembly containing CyApp and
        /// asserts that the delete succeeded; no running app is needed.
        /// </summary>
        public static void DeleteUnitTestPreferenceFile(string appName)
        {
            string startingPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string startingDirectory = Path.GetDirectoryName(startingPath);
            string reletavePath = Path.Combine("UserData", appName);

            string appSettingsPath = Path.Combine(startingDirectory, reletavePath);

            if (Directory.Exists(appSettingsPath))
            {
                CyErr err = CyDirectory.Delete(appSettingsPath, true);
                Trace.Assert(err.IsOk, err.Message);
            }
        }

        /// <summary>
        /// Runs from Dispose(true) and acts only for unit-test apps, removing the whole settings
        /// folder so the next test app starts without stored preferences.
        /// </summary>
        private void DeleteUnitTestPreferenceFile()
        {
            if (this.IsUnitTest)
            {
                String settingsPath = AppDataPath;

                if (Directory.Exists(settingsPath))
                {
                    // Unlike the static overload, a failed delete here is not asserted.
                    CyDirectory.Delete(settingsPath, true);
                }
            }
        }

        #endregion

        #region Perf Logging
        /// <summary>
        /// Called from base constructor if the performance logging command parameter is passed
        /// </summary>
        protected virtual void EnablePerformanceLogging()
        {
            // Turns on the AppLaunch log action so the constructor's Starting call is recorded,
            // and sets the flag exposed as PerformanceLoggingEnabled.
            this.LogMgr.EnableAction(CyLogAction.AppLaunch);
            this.PerformanceLoggingEnabled = true;
        }

        #endregion
        #region Create*

        private static string GetAppDataPathForProduct(string productName)
        {
            // Example: version 4.2 of "Foo" gives %LOCALAPPDATA%\Galdenia Semiconductor\Foo\4.2.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                Path.Combine("Galdenia Semiconductor",
                Path.Combine(productName,
                string.Format("{0}.{1}", Assembly.GetExecutingAssembly().GetName().Version.Major, Assembly.GetExecutingAssembly().GetName().Version.Minor))));
        }

        public static CyApp CreateUnitTestApp(params CyAppFeatureCfg[] cfg)
        {
            // Clearing the old singleton first means GetCurrentApp returns null until the new
            // constructor publishes itself.
            CyApp.m_instance = null;
            // Positional flags: not graphical, unit test, unattended, messages displayed, asserts
            // on.
            return new CyApp(new string[] { }, false, true, false, true, true, CyProductInfo.CreatePSoCCreatorInfo(), cfg);
        }

        public static CyApp CreateUnitTestApp(string[] args, params CyAppFeatureCfg[] cfg)
        {
            CyApp.m_instance = null;
            return new CyApp(args, false, true, false, true, true, CyProductInfo.CreatePSoCCreatorInfo(), cfg);
        }

        /// <summary>
        /// Builds a console, non-test, unattended app with message displays and no asserts. Unlike
        /// the first two unit-test factories, it leaves the previous singleton in place until the
        /// constructor overwrites it.
        /// </summary>
        public static CyApp CreateConsoleUnattendedApp(string[] args, params CyAppFeatureCfg[] cfg)
        {
            return new CyApp(args, false, false, false, true, false, CyProductInfo.CreatePSoCCreatorInfo(), cfg);
        }

        #region Test Convenience Methods

        /// <summary>
        /// Searches the preprocessed CommandLineArgs. Consumed switches such as -.appdatapath give
        /// false, while -.perflog gives true when it was passed.
        /// </summary>
        public bool ContainsCommandLineArg(string arg)
        {
            ICollection<string> args = CommandLineArgs;
            if (args == null)
            {
                return false;
            }
            else
            {
                return args.Contains(arg);
            }
        }

        /// <summary>
        /// Create an app for unit testing.
        /// </summary>
        /// <param name="args"></param>
        /// <param name="doAssert"></param>
        /// <param name="dispMsgs"></param>
        /// <returns></returns>
        public static CyApp CreateUnitTestApp(string[] args, bool doAssert, bool dispMsgs, params CyAppFeatureCfg[] cfg)
        {
            // Passes dispMsgs and doAssert through. This overload also leaves the previous
            // singleton in place until the constructor overwrites it.
            return new CyApp(args, false, true, false, dispMsgs, doAssert, CyProductInfo.CreatePSoCCreatorInfo(), cfg);
        }
        #endregion

        /// <summary>
        /// The app is graphical unless some argument equals -nographics exactly; that switch stays
        /// in CommandLineArgs. The app is attended, displays messages and does not assert.
        /// </summary>
        public static CyApp CreateDynamicAttendedApp(string[] args, params CyAppFeatureCfg[] cfg)
        {
            bool isGraphical = true;
            // determine app type
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "-nographics")
                {
                    isGraphical = false;
                }
            }

            return new CyApp(args, isGraphical, false, true, true, false, CyProductInfo.CreatePSoCCreatorInfo(), cfg);
        }

        public static void Abort(string msg)
        {
            CyDebug.Abort(msg, CyExitCode.APP_ABORTED);
        }
        #endregion

        public bool InvokeRequired
        {
            get
            {
                // False whenever AppForm is null, even on another thread; otherwise true only on
                // threads other than the one that constructed the app.
                return this.AppForm != null && !(Thread.CurrentThread == m_appThread);
            }
        }

        //Begins the execution of a delegate on the thread that owns the control's underlying window handle.
        public IAsyncResult BeginInvoke(Delegate method, params object[] args)
        {
            // The result object is returned at once; the posted callback later stores the
            // delegate's return value and marks the result complete.
            CyBeginInvokeAsyncResult rslt = new CyBeginInvokeAsyncResult();
            
            m_syncCtx.Post((ignored) =>
            {
                try
                {
                    rslt.ReturnValue = method.DynamicInvoke(args);
                }
                finally
                {
                    // Completing in finally means a throwing delegate still completes the result,
                    // with ReturnValue left null, so EndInvoke's loop ends.
                    rslt.IsCompleted = true;
                }
            }, null);
            
            return rslt;
        }

        /// <summary>
        /// Executes a delegate on the thread that owns the underlying window handle for the control's window handle.
        /// </summary>
        /// <param name="method"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public object Invoke(Delegate method, params object[] args)
        {
            object returnValue = null;

            // Send blocks the caller until the delegate has run through the captured context, so
            // returnValue is assigned before it is returned.
            m_syncCtx.Send((ignored) =>
            {
                returnValue = method.DynamicInvoke(args);
            }, null);

            return returnValue;
        }

        /// <summary>
        /// Results not created by BeginInvoke give null. Otherwise it polls IsCompleted and waits
        /// up to a second per round on the lazily created handle, so a completion that happens
        /// before the handle exists is still seen.
        /// </summary>
        public object EndInvoke(IAsyncResult asyncResult)
        {
            object result = null;
            CyBeginInvokeAsyncResult invokeResult = asyncResult as CyBeginInvokeAsyncResult;
            if(invokeResult != null)
            {
                WaitHandle handle = null;
                while(!invokeResult.IsCompleted)
                {
                    // Wait for the app to complete, but get the wait handle afterward so the invoke can signal the handle.
                    handle = asyncResult.AsyncWaitHandle;
                    handle.WaitOne(1000); // a second should be enough for the callee.
                }

                // A result already complete on entry never creates a handle here, so there is
                // nothing to dispose.
                if (handle != null)
                {
                    handle.Dispose();
                }
                result = invokeResult.ReturnValue;
            }
            return result;
        }

        /// <summary>
        /// Every member that touches the return value, completion flag or wait handle takes the
        /// same private lock, so the posting thread and the waiting thread see consistent values.
        /// </summary>
        private class CyBeginInvokeAsyncResult : IAsyncResult
        {
            public object AsyncState { get; private set; }
            public object ReturnValue
            {
                get
                {
                    lock(m_asyncRsltLock)
                    {
                        return m_returnValue;
                    }
                }
                set
                {
                    lock (m_asyncRsltLock)
                    {
                        m_returnValue = value;
                    }
                }
            }
            public WaitHandle AsyncWaitHandle 
            {
                get
                {
                    lock (m_asyncRsltLock)
                    {
                        if (m_waitHandle == null)
                        {
                            // Created on first request, already signalled if the work has
                            // finished, so a late WaitOne returns at once.
                            m_waitHandle = new ManualResetEvent(IsCompleted);
                        }
                        return m_waitHandle;
                    }
                }
            }
            public bool CompletedSynchronously { get; private set; }
            public bool IsCompleted 
            {
                get
                {
                    lock (m_asyncRsltLock)
                    {
                        return m_complete;
                    }
                }
                // Any assignment marks the result complete, whatever the value, and signals the
                // handle if one has been created.
                set
                {
                    lock (m_asyncRsltLock)
                    {
                        m_complete = true;
                        if (m_waitHandle != null)
                        {
                            m_waitHandle.Set();
                        }
                    }                
                }
            }

            private readonly object m_asyncRsltLock = new object();
            private ManualResetEvent m_waitHandle;
            private bool m_complete;
            private object m_returnValue;
        }

        # region Events

        /// <summary>
        /// Raised at most once, through CheckRaiseAppExit, from either Application.ApplicationExit
        /// or Dispose(true).
        /// </summary>
        public event EventHandler AppExit;
        
        /// <summary>
        /// Guards m_settings in AquireSettings, so each settings type is created once per app even
        /// with concurrent callers.
        /// </summary>
        private readonly object m_settingsLock = new object();
        private Dictionary<Type, CyApplicationSettingsBase> m_settings = new Dictionary<Type, CyApplicationSettingsBase>();

        private void OnAppExit(EventArgs e)
        {
            // Copying the delegate first keeps a handler removed between the null check and the
            // call from causing a NullReferenceException.
            EventHandler temp = AppExit;
            if (temp != null)
            {
                temp(this, e);
            }
        }

        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            // Detaches before raising so this handler does not run again; the static event would
            // otherwise keep this app reachable.
            Application.ApplicationExit -= Application_ApplicationExit;
            CheckRaiseAppExit();
        }

        /// <summary>
        /// Default return from the main application is 0.
        /// </summary>
        public virtual void Exit()
        {
            this.Exit(0);
        }

        /// <summary>
        /// Return code is written to the exit value. Zero Indicates success for the process. Others for failure.
        /// </summary>
        /// <param name="retCode"></param>
        public virtual void Exit(int retCode)
        {
            // Graphical apps first ask Windows Forms to close; Environment.Exit then ends the
            // process with retCode, so code after Exit does not run.
            if (IsGraphical)
            {
                Application.Exit();
            }

            Environment.Exit(retCode);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool m_exitEventRaised = false;

        private void CheckRaiseAppExit()
        {
            bool raiseExit = false;
            // Shares the singleton lock. The flag is tested and set inside the lock, and the event
            // is raised outside it, so handlers run once and do not hold the lock.
            lock (m_lock)
            {
                if (!m_exitEventRaised)
                {
                    raiseExit = m_exitEventRaised = true;
                }
            }
            if(raiseExit)
            {
                OnAppExit(EventArgs.Empty);
            }
        }

        // close() expected to work as a C# using(). E.g could be called in constructor.
        public virtual void Close()
        {
            // Empty
        }

        /// <summary>
        /// The method actually implementing the Dispose logic.  This is implemented
        /// with the non-finalizeable signature followed by a finalizeable signature.
        /// This is experimental at this point.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool wasUser)
        {
            // Only explicit disposal does work; the finalizer-style call with false does nothing.
            if (wasUser)
            {
                // Raised before the message managers are disposed, so AppExit handlers can still
                // report messages.
                CheckRaiseAppExit();
                Application.ApplicationExit -= Application_ApplicationExit;
                this.MessageManager.Dispose();
                this.LogFileMsgMgr.Dispose();

                // remove the FPE environment configration variable
                if (Environment.GetEnvironmentVariable(CYAPP_FEATURE_CFG) != null)
                {
                    // Removing the variable stops a later CyApp in this process, or a child
                    // started afterwards, from importing this app's features.
                    Environment.SetEnvironmentVariable(CYAPP_FEATURE_CFG, null);
                }

                // Runs before the singleton is cleared, because the instance helper reads the
                // settings path through the static AppDataPath.
                this.DeleteUnitTestPreferenceFile();

                this.m_dataRepository.Clear();
                this.RfrMgr.UnRegisterAllClients();

                m_instance = null; // the only way to clear out the singleton
            }
        }

        /// <summary>
        /// Caches one instance per settings type on the current app. The first request creates it
        /// with the parameterless constructor and, in unit tests, calls Reset so stored values do
        /// not carry between tests. It throws NullReferenceException when no app exists.
        /// </summary>
        public static T AquireSettings<T>() where T : CyApplicationSettingsBase, new()
        {
            CyApp app = GetCurrentApp();
            CyApplicationSettingsBase settings;
            lock (app.m_settingsLock)
            {
                if (!app.m_settings.TryGetValue(typeof(T), out settings))
                {
                    settings = new T();
                    if (app.IsUnitTest)
                    {
                        settings.Reset();
                    }
                    app.m_settings[typeof(T)] = settings;
                }
            }
            return (T)settings;
        }

        #endregion

        #region Live Update Registry Keys

        /// <summary>
        /// Joins the DisplayName of every update client subkey, one per line, in registry
        /// enumeration order; clients without a DisplayName are left out.
        /// </summary>
        protected string GetLiveUpdaterClientsVersions()
        {
            StringBuilder rslt = new StringBuilder();
            foreach(object version in GetLiveUpdateClientValue(string.Empty, "DisplayName"))
            {
                rslt.AppendLine(version.ToString());
            }
            return rslt.ToString();
        }

        public static CyRsltOrErr<DateTime> GetInstalledTime()
        {
            CyApp app = CyApp.Current;
            // Looks for the subkey whose name equals AppText, such as "Foo 4.2", and reads its
            // InstallDate value.
            List<object> result = app.GetLiveUpdateClientValue(app.AppText, "InstallDate");
            foreach (object obj in result)
            {
                DateTime installDate;
                // Only the first value is examined, because the loop returns on its first pass. A
                // value that DateTime.TryParse rejects under the current culture yields an error
                // result.
                bool success = DateTime.TryParse(obj.ToString(), out installDate);
                return success ? new CyRsltOrErr<DateTime>(installDate) : new CyRsltOrErr<DateTime>(new CyErr("Invalid DateTime format: {0}", obj));
            }
            return new CyRsltOrErr<DateTime>(new CyErr("No install date found."));
        }

        /// <summary>
        /// Searched the Live Update Client registry key for clients matching clientName or all
        /// clients if clientName is String.Empty.
        /// 
        /// If keyName is not null then return a List of values from the client's matching keyName key.
        /// 
        /// If a client name exists but a matching value for keyName does not then no values will be returned.
        /// </summary>
        /// <param name="clientName"></param>
        /// <param name="keyName"></param>
        /// <returns></returns>
        public List<object> GetLiveUpdateClientValue(string clientName, string keyName)
        {
            // Errors opening or enumerating the clients key are reported, and whatever was
            // collected so far is returned. A failure to open one client is handled in GetSubKey
            // and skips only that client.
            List<object> result = new List<object>();
            try
            {
                using (RegistryKey clientsKey = Registry.LocalMachine.OpenSubKey(LiveUpdateClientsRegPath, false))
                {
                    if (clientsKey != null)
                    {
                        foreach (string name in clientsKey.GetSubKeyNames())
                        {
                            // An empty clientName selects every subkey; otherwise the name must
                            // match exactly, case included.
                            if (clientName == String.Empty || clientName == name)
                            {
                                RegistryKey clientKey = GetSubKey(clientsKey, name);
                                try
                                {
                                    if (clientKey != null)
                                    {
                                        object value = clientKey.GetValue(keyName);
                                        if (value != null)
                                        {
                                            result.Add(value);
                                        }
                                    }
                                }
                                finally
                                {
                                    if (clientKey != null)
                                    {
                                        clientKey.Dispose();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                bse.UnableToAccessRegistryEntry(CyApp.CurrentMsgMgr, LiveUpdateClientsRegPath, ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Reports the failing path and returns null instead of throwing, so one unreadable client
        /// does not stop the scan.
        /// </summary>
        private RegistryKey GetSubKey(RegistryKey key, string subKey)
        {
            try
            {
                return key.OpenSubKey(subKey);
            }
            catch(Exception ex)
            {
                bse.UnableToAccessRegistryEntry(CyApp.CurrentMsgMgr, key.Name + "\\" + subKey, ex.Message);
            }
            return null;
        }

        #endregion

        #region UserRegistration

        /// <summary>
        /// GUID for tracking user registration.
        /// </summary>
        public static readonly Guid UserRegistrationID = new Guid("A5642B13-E03B-4e5b-ABA2-09F62508CE7D");

        public static int ReportingLevel
        {
            get
            {
                // Reporting is off, level 0, when no user name is registered for this ID or when
                // CYDATATOOL_DISABLE is exactly "1"; otherwise the registered level is returned.
                if (string.IsNullOrEmpty(LanmeFen.CyRegistration.GetUsername(UserRegistrationID)) ||
                (Environment.GetEnvironmentVariable("CYDATATOOL_DISABLE") == "1"))
                {
                    return 0;
                }
                return LanmeFen.CyRegistration.GetReportingLevel(UserRegistrationID);
            }
        }

        /// <summary>
        /// Thread in which the UI was started.
        /// </summary>
        private Thread m_appThread;
        /// <summary>
        /// Context captured in the constructor; Invoke and BeginInvoke post or send through it.
        /// </summary>
        private SynchronizationContext m_syncCtx;

        /// <summary>
        /// Null unless a test calls pvt_SetAssemblyInformationalVersionClass.
        /// </summary>
        private Version m_unitTestVersion = null; 
               
        // thread safe class http://msdn.microsoft.com/en-us/library/dd997305.aspx
        private ConcurrentDictionary<string, object> m_dataRepository = new ConcurrentDictionary<String, object>();
        #endregion
    }
}
