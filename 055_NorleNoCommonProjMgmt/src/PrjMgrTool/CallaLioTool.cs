/*
 * Runs a console project-manager tool. Main builds an unattended app. Run parses the command line
 * into an option dictionary, loads the needed plug-ins and picks a path. _run loads the workspace,
 * applies and executes commands from the command line or line by line from a batch file, then
 * saves. An optional first step copies the workspace to a new directory and rewrites the
 * "fileName" option, so the later load opens the copy. A separate path writes a column-aligned CSV
 * of every catalog device: CalculateSpacing computes the column widths and CreateMPNFile writes
 * the rows. Outcomes are reported as a CyReturnCode whose integer value becomes the process exit
 * code.
 */
#region Using

using System.Collections.Generic;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Containers;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Debugger;
using NorleNo.Common.ProjMgmt.Customizer;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Common.Transport;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC;
using NorleNo.Framework;
using NorleNo.Framework.SCCMgr;
using NorleNo.Gde.Common;

using System;
using System.IO;
using System.Text;
using NorleNo.Device.FitterFM;

#endregion

namespace NorleNo.Common.ProjMgmt.PrjMgrTool
{
    /// <summary>
    /// Holds no state of its own. Plug-ins, the current app and device catalog are reached through
    /// static lookups, and on the Run path LoadPlugins runs before any of them are used.
    /// </summary>
    public static class CallaLioTool
    {
        /// <summary>
        /// Serves as the first column header of the MPN file and as that column's key in the width
        /// dictionary, so a change here affects both.
        /// </summary>
        public const string PART_NUMBER = "Part Number";
        /// <summary>
        /// Serves as the second column header and as that column's key in the width dictionary.
        /// </summary>
        public const string FAMILY = "Marketing Family";
        /// <summary>
        /// Extra characters added to each column width beyond its longest entry; with 2, a column
        /// whose longest entry is 11 characters gets width 13.
        /// </summary>
        public const int MIN_SPACING = 2;
        /// <summary>
        /// Main casts the value to int as the process exit code, so members count from zero in
        /// declared order: Pass is 0, BuildError 1, and so on up to ExportError 7. Reordering or
        /// inserting members changes the codes callers see.
        /// </summary>
        public enum CyReturnCode
        {
            Pass,
            /// <summary>
            /// Returned when execution fails, with or without an error message; Main does not print
            /// help for this code.
            /// </summary>
            BuildError,
            ArguementsError,
            WorkspaceCouldNotBeLoaded,
            BatchFileError,
            CustomizerError,
            /// <summary>
            /// Set by Main for any exception escaping Run, and by Run when MPN file generation
            /// returns an error.
            /// </summary>
            ExceptionThrown,
            ExportError
        }

        /// <summary>
        /// Runs the entry thread in a single-threaded COM apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] args) 
        {
            // Called with an empty list before the app exists; LoadPlugins repeats the call later
            // with the fitter assembly, once plug-ins are initialized.
            CyTypeMapper.ForceTypeLoadFromAssemblies(new List<Assembly>());
            // Extends the raw arguments before the app is created, so the app is built from the
            // extended array.
            args = CyApp.AddAppDataPathArg(args, "PSoC Creator");

            CyReturnCode returnCode;
            CyErr err;
            // Help is printed inside this using block, before the app is disposed.
            using (CyApp app = CyApp.CreateConsoleUnattendedApp(args))
            {
                try
                {
                    // Run reports ordinary errors through err and its return code; any exception
                    // it throws lands in the catch below.
                    returnCode = Run(app, out err);
                }
                catch (Exception e)
                {
                    // Wraps the exception so its message is shown like any other error, then
                    // prints the stack trace to the console.
                    err = new CyErr(e);
                    mgr.DisplayError(MyApp.MessageManager, MyApp.ExecutableName, err.Message);
                    Console.WriteLine(e.StackTrace);
                    returnCode = CyReturnCode.ExceptionThrown;
                }

                // Help is shown for argument, workspace, batch, customizer, export and exception
                // failures; a pass or a build failure leaves the output as it is.
                if (returnCode != CyReturnCode.Pass && returnCode != CyReturnCode.BuildError)
                {
                    CallaLioToolOptions.DisplayHelp();
                }
            }
            // For example, a batch file that is not found yields BatchFileError, so the process
            // exits with 4.
            return (int)returnCode;
        }

        /// <summary>
        /// Parses options, sets up logging and plug-ins, and applies the copy and
        /// no-customizer-build options. It then takes one of three paths: _run under a suspended
        /// refresh manager, MPN file generation, or a plain _run.
        /// </summary>
        private static CyReturnCode Run(CyApp app, out CyErr err)
        {
            // ReSharper disable StringLiteralTypo
            app.LogFileMsgMgr.WriteLine("Log: Current Directory '{0}'", Environment.CurrentDirectory);
            // ReSharper restore StringLiteralTypo

            CyDictionary<string, string> optionsDictionary = CallaLioToolOptions.ParseArgs(app.CommandLineArgs, out err);
            // A bad command line stops before any plug-in is loaded, so later code can rely on the
            // dictionary having parsed.
            if (err.IsNotOk)
            {
                mgr.DisplayError(MyApp.MessageManager, MyApp.ExecutableName, err.Message);
                return CyReturnCode.ArguementsError;
            }

            // Auto device no notice logger. Device selections will not be popped up with the notices here.
            if (optionsDictionary.ContainsKey("autoSel"))
            {
                // ReSharper disable StringLiteralTypo
                app.LogFileMsgMgr.WriteLine("Log: Auto Device Selection Detected");
                // With autoSel, notice, info, debug, detailed and warning messages at every level
                // are routed to a console display. A notice serializer feeds them from the current
                // message manager, so device-selection notices are logged and not shown
                // interactively.
                CyStsMsgMgr stsMsgMgr = new CyStsMsgMgr(CyStsMsgLevel.C_All,CyStsMsgType.Notice|CyStsMsgType.Info
                                                                            | CyStsMsgType.DebugInfo | CyStsMsgType.DetailedInfo
                                                                            | CyStsMsgType.Warning);
                // ReSharper restore StringLiteralTypo
                CyStsMsgDispCon stsMsgDispCon = new CyStsMsgDispCon(false, true);
                stsMsgMgr.AddUnattenedDisplay(stsMsgDispCon);
                CyStsMsgNoticeSerializer handler = new CyStsMsgNoticeSerializer(stsMsgMgr);
                CyApp.CurrentMsgMgr.AddUnattenedDisplay(handler);
            }
            // Must run before CallaLio.GetAppPlugin below, because LoadPlugins creates and
            // initializes a CallaLio plug-in when none is registered. The returned list is not
            // used here.
            LoadPlugins();

            CallaLio pm = CallaLio.GetAppPlugin();
            // Set on every run, before any workspace is loaded.
            pm.DisableCustomizerSecurityChecks = true;

            // copy workspace
            if (optionsDictionary.ContainsKey("copyLocation"))
            {
                // Runs before _run because, on success, it replaces the "fileName" option with the
                // path of the copied workspace, so all later steps work on the copy.
                CreateWrkSpcCopy(optionsDictionary, out err);
                if (err.IsNotOk)
                {
                    mgr.DisplayError(MyApp.MessageManager, MyApp.ExecutableName, err.Message);
                    return CyReturnCode.ArguementsError;
                }
            }

            // no customizer build
            if (optionsDictionary.ContainsKey("noCustBuild"))
            {
                // Looks the plug-in up again and checks it for null before switching customizer
                // builds off; the buildPreCompCust step in _run switches them back on.
                pm = CallaLio.GetAppPlugin();
                if (pm != null)
                {
                    pm.EnableCustomizerBuild = false;
                }
            }

            // go
            CyReturnCode returnCode = CyReturnCode.Pass;
            // The three branches are exclusive in this order; when both noRefreshMgr and
            // mpngenerate are given, no MPN file is written.
            if (optionsDictionary.ContainsKey("noRefreshMgr"))
            {
                // Ticket distribution stays suspended until the using block disposes the returned
                // handle. All refresh clients are unregistered inside that block, before
                // distribution resumes.
                CyRfrMgr rfrMgr = CyApp.GetCurrentApp().RfrMgr;
                // ReSharper disable StringLiteralTypo
                using (rfrMgr.SuspendDistributeTkts("CallaLioTool.Run"))
                // ReSharper restore StringLiteralTypo
                {
                    returnCode = _run(app, ref err, optionsDictionary);
                    // stop refresh manager clients
                    rfrMgr.UnRegisterAllClients();
                }
            }
            else if (optionsDictionary.ContainsKey("mpngenerate"))
            {
                // An absent outputDirectory becomes an empty string, which
                // GenerateMPNVerificationFile maps to the install location.
                err = GenerateMPNVerificationFile(optionsDictionary.ContainsKey("outputDirectory") ? optionsDictionary["outputDirectory"] : string.Empty);
                if (err.IsNotOk)
                {
                    mgr.DisplayError(MyApp.MessageManager, MyApp.ExecutableName, err.Message);
                    // On success this branch returns Pass, from the initial value of returnCode,
                    // without loading any workspace.
                    return CyReturnCode.ExceptionThrown;
                }
            }
            else
            {
                returnCode = _run(app, ref err, optionsDictionary);
            }
            return returnCode;
        }

        /// <summary>
        /// Requires a "fileName" option and loads that workspace. It then either processes a batch
        /// file line by line or applies the command-line options once, saves all workspaces and
        /// optionally builds a pre-built customizer. err is passed by ref so the caller sees the
        /// last error set here.
        /// </summary>
        private static CyReturnCode _run(CyApp app, ref CyErr err, CyDictionary<string, string> optionsDictionary)
        {
            // workspace
            LanlaToWrkspc wrkspc = null;
            string path;
            string wfPath;
            if (optionsDictionary.ContainsKey("fileName"))
            {
                // Get command line path of the workspace file
                optionsDictionary.TryGetValue("fileName", out path);
                app.LogFileMsgMgr.WriteLine("Log: Workspace path found '{0}'", path);
                // Resolves the given path against the process's current directory into canonical
                // form; the raw path is kept for the failure message.
                wfPath = CyApp.GetCurrentApp().PathUtil.CreateCanonical(path, Environment.CurrentDirectory, out err);
                if (err.IsNotOk)
                {
                    mgr.DisplayError(MyApp.MessageManager, MyApp.ExecutableName, err.Message);
                    return CyReturnCode.WorkspaceCouldNotBeLoaded;
                }
                app.LogFileMsgMgr.WriteLine("Log: Workspace canonical path '{0}'", wfPath);

                wrkspc = LoadWorkspace(wfPath, optionsDictionary, out err);
                if (wrkspc == null || err.IsNotOk)
                {
                    // A null workspace with no error gives an empty message, so the user still
                    // gets the could-not-load report.
                    string message = err.IsNotOk ? err.Message : string.Empty;
                    mgr.WorkspaceCouldNotBeLoaded(app.MessageManager, app.ExecutableName, path, message);
                    return CyReturnCode.WorkspaceCouldNotBeLoaded;
                }
            }
            else
            {
                // No workspace means nothing can be processed, so a missing fileName option is
                // reported as a load failure.
                mgr.WorkspaceNotSpecified(app.MessageManager, app.ExecutableName);
                return CyReturnCode.WorkspaceCouldNotBeLoaded;
            }
            //workspace successfully loaded

            CallaLioToolSetValues setValues = new CallaLioToolSetValues();
            // In batch mode, ProcessCommands and Execute see only each line's own options. The
            // command-line options are still used for the target project and the customizer step,
            // and export is handled only in non-batch mode.
            if (optionsDictionary.ContainsKey("batchFile"))
            {
                // batch file handling
                // Get the batch file name
                string batchFileName;
                optionsDictionary.TryGetValue("batchFile", out batchFileName);
                // Returns null with err set when the file does not exist, so the check below must
                // come before lines is used.
                string[] lines = ReadBatchFile(batchFileName, out err);
                if (err.IsNotOk)
                {
                    mgr.DisplayError(MyApp.MessageManager, MyApp.ExecutableName, err.Message);
                    return CyReturnCode.BatchFileError;
                }

                // The target project comes from the command-line options, not from a batch line. A
                // project that is not a component manager just skips the batch flag.
                LanlaToProject cmpProj = CallaLioToolSetValues.GetTargetProject(wrkspc, optionsDictionary, out err);
                ICyComponentManager cmpMgr = cmpProj as ICyComponentManager;
                if (cmpMgr != null)
                {
                    // Marks a batch update as running for the whole loop; the flag is cleared
                    // after the last line.
                    cmpMgr.BatchUpdateInProgress = true;
                }

                // includedComponents stores component that have been added to the project by
                // this process. If multiple instance are added, this set can catch the multi-add.
                // The "sourceComponent" in the command line is used as the unique search.
                // Meaning each component can only be added to the project once.
                CyHashSet<string> includedComponents = new CyHashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string line in lines)
                {
                    // Each line is split like a command line, with quotes grouping words, then
                    // parsed by the same option parser as the real command line.
                    string[] tokens = ParseArguments(line);
                    CyDictionary<string, string> lineOptions = CallaLioToolOptions.ParseArgs(tokens, out err);
                    if (err.IsNotOk)
                    {
                        mgr.DisplayError(MyApp.MessageManager, MyApp.ExecutableName, err.Message);
                        return CyReturnCode.ArguementsError;
                    }

                    if (lineOptions.ContainsKey("sourceProject"))
                    {
                        string componentName;
                        lineOptions.TryGetValue("sourceComponent", out componentName);
                        // The check ignores case, so a line adding "TIMER" after one adding
                        // "Timer" stops the batch with BatchFileError. Lines without sourceProject
                        // are not checked.
                        if (includedComponents.Contains(componentName))
                        {
                            mgr.DisplayError(CyApp.CurrentMsgMgr, CyApp.Current.ExecutableName,
                                             string.Format("Attempting to include component '{0}' twice!", componentName));
                            return CyReturnCode.BatchFileError;
                        }
                        includedComponents.Add(componentName);
                    }

                    // One setValues instance is shared by all lines and by SaveAll after the loop.
                    err = setValues.ProcessCommands(wrkspc, lineOptions);
                    if (err.IsNotOk)
                    {
                        mgr.DisplayError(MyApp.MessageManager, MyApp.ExecutableName, err.Message);
                        return CyReturnCode.ArguementsError;
                    }

                    // execute
                    CallaLioToolExecute executeCmds = new CallaLioToolExecute();
                    // A new executor is created for each line. The first line that fails stops the
                    // batch with BuildError: later lines are not run and SaveAll is not reached.
                    bool success = executeCmds.Execute(wrkspc, lineOptions, out err);
                    if (!success || err.IsNotOk)
                    {
                        return CyReturnCode.BuildError;
                    }
                }
                if (cmpMgr != null)
                {
                    cmpMgr.BatchUpdateInProgress = false;
                }
            }
            else 
            // non-batch
            {
                // Same apply-then-execute order as a batch line, but on the full command-line
                // options.
                err = setValues.ProcessCommands(wrkspc, optionsDictionary);
                if (err.IsNotOk)
                {
                    mgr.DisplayError(MyApp.MessageManager, MyApp.ExecutableName, err.Message);
                    return CyReturnCode.ArguementsError;
                }

                // execute
                CallaLioToolExecute executeCmds = new CallaLioToolExecute();
                bool success = executeCmds.Execute(wrkspc, optionsDictionary, out err);
                if (!success || err.IsNotOk)
                {
                    // No error is printed here, and Main does not print help for BuildError.
                    return CyReturnCode.BuildError;
                }

                //export
                if (optionsDictionary.ContainsKey("export"))
                {
                    // Export runs only after a successful execute, and either outcome is written
                    // as a banner to the build status output.
                    err = setValues.ExportProject(wrkspc, optionsDictionary);
                    if (err.IsNotOk)
                    {
                        mgr.DisplayError(MyApp.MessageManager, MyApp.ExecutableName, err.Message);
                        OutputExportMessage("Export Failed");
                        return CyReturnCode.ExportError;
                    }
                    OutputExportMessage("Export Succeeded");
                }
            }

            //save all workspaces 
            setValues.SaveAll();

            // The value of buildPreCompCust is a project path.
            string targetProject;
            // generate the pre-built customizer
            if (optionsDictionary.TryGetValue("buildPreCompCust", out targetProject))
            {
                CallaLio prjMgr = CallaLio.GetAppPlugin();
                if (prjMgr != null)
                {
                    // Re-enabled even if noCustBuild switched it off earlier in Run.
                    prjMgr.EnableCustomizerBuild = true;

                    List<LanlaToProject> projs = wrkspc.AllProjects;
                    // Made canonical against the current directory so it can be compared with each
                    // project's VirtualName.
                    string targetLocation = CyApp.GetCurrentApp().PathUtil.CreateCanonical(targetProject,
                                                                                           Environment.CurrentDirectory,
                                                                                           out err);
                    if (err.IsNotOk)
                    {
                        mgr.DisplayError(MyApp.MessageManager, MyApp.ExecutableName, err.Message);
                        return CyReturnCode.CustomizerError;
                    }

                    foreach (LanlaToProject proj in projs)
                    {
                        // The comparison is ordinal and ignores case. Each matching project that
                        // is a component manager gets a pre-built customizer, and the first
                        // failure returns CustomizerError. A path that matches no project does
                        // nothing and still returns Pass.
                        if (string.Compare(targetLocation, proj.VirtualName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (proj is ICyComponentManager)
                            {
                                err = LanlaToComponentMgr.CreatePreBuildCustomizer(proj);
                                if (err.IsNotOk)
                                {
                                    mgr.DisplayError(MyApp.MessageManager, MyApp.ExecutableName, err.Message);
                                    return CyReturnCode.CustomizerError;
                                }
                            }
                        }
                    }
                }
            }
            return CyReturnCode.Pass;
        }

        /// <summary>
        /// Writes one banner line, for example "Export Failed", a colon and the current local time,
        /// with a run of dashes on both sides.
        /// </summary>
        private static void OutputExportMessage(string statusMsg)
        {
            string result = string.Format("{0}: {1}", statusMsg, DateTime.Now);
            CallaLio.BuildStsMsgWriter.WriteLine("--------------- " + result + " ---------------");
        }

        /// <summary>
        /// Fetched anew on each use, so it reflects the app that is current at call time.
        /// </summary>
        private static CyApp MyApp
        {
            get { return CyApp.GetCurrentApp(); }
        }

        /// <summary>
        /// Returns every line of the file, blank lines included, or null with err set when the file
        /// does not exist.
        /// </summary>
        private static string[] ReadBatchFile(string batchFileName, out CyErr err)
        {
            err = CyErr.Ok;
            if (!File.Exists(batchFileName))
            {
                mgr.FileNotFound(MyApp.MessageManager, MyApp.ExecutableName, batchFileName);
                err = new CyErr("Batch File not found");
            }

            if (err.IsNotOk)
            {
                return null;
            }
            string line;
            CyVector<string> lines = new CyVector<string>();

            // Read as ASCII, so bytes outside that range come through as '?'.
            StreamReader sr = new StreamReader(batchFileName, Encoding.ASCII);
            // Read the file and display it line by line.
            while ((line = sr.ReadLine()) != null)
            {
                lines.Add(line);
            }
            sr.Close();
            return lines.ToArray();
        }

        /// <summary>
        /// Splits a line on whitespace and keeps quoted text as one token without its quotes. For
        /// -p "my proj" -b the tokens are "-p", "my proj" and "-b". Quotes do not nest and there is
        /// no escape character.
        /// </summary>
        private static string[] ParseArguments(string line)
        {
            CyVector<string> tokens = new CyVector<string>();
            string currentToken = string.Empty;
            bool addToken = false;
            bool lookingforquote = false;

            foreach (char myChar in line)
            {
                // whitespace
                if (char.IsWhiteSpace(myChar))
                {
                    // if the quote has started, whitespace gets added as well
                    if (lookingforquote)
                    {
                        // Inside quotes, whitespace belongs to the token, which is why quoted
                        // paths with spaces stay whole.
                        currentToken = currentToken + myChar;
                        // continuing adding a char to the previous token 
                    }
                    else if (addToken)
                    {
                        addToken = false;
                        // addtoken is true if there was a start with out a quote, time to end this token
                        tokens.Add(currentToken);
                        currentToken = string.Empty;
                    }
                    // else nothing to do, we have whitespace before a token
                }
                else if (myChar == '"')
                {
                    // if we haven't stated reading quoted string yet, set the lookingforquote to true
                    if (!lookingforquote)
                    {
                        // Text just before an opening quote stays in currentToken, so ab"c d"
                        // gives the single token "abc d".
                        lookingforquote = true;
                    }
                    else // here lookingforquote is already true, this means you found an end quote
                    {
                        lookingforquote = false;     // not looking for quotes...they don't nest.
                        addToken = false;            // there is no pending token, reset this
                        // A pair of quotes with nothing between them adds an empty token.
                        tokens.Add(currentToken);    // add that token
                        currentToken = string.Empty; // start a new token
                    }
                }
                else // here we just right out add the char in the current token until we get to a \r or \t or a "
                {
                    addToken = true;
                    currentToken = currentToken + myChar;
                }
            }
            // Adds the last unquoted token, and also the text of a quote that was never closed; an
            // empty trailing token is dropped.
            if (currentToken != string.Empty)
            {
                tokens.Add(currentToken);
            }
            return tokens.ToArray();
        }

        /// <summary>
        /// Loads the workspace and opens it in the project-manager plug-in. When a "device" option
        /// is given, it sets that catalog device on every PSoC executable project. Returns null
        /// with err set when loading fails.
        /// </summary>
        private static LanlaToWrkspc LoadWorkspace(string wrkspcName, CyDictionary<string, string> optDict, out CyErr err)
        {
            CallaLio app = CallaLio.GetAppPlugin();

            CyRsltOrErr<LanlaToWrkspc> rslt = LanlaToWrkspc.Load(wrkspcName, true);
            err = rslt.Error;

            if (rslt.IsNotOk)
                return null;

            LanlaToWrkspc wrkspc = rslt.Value;

            if (wrkspc != null)
            {
                app.OpenWorkspace(wrkspc);

                if (optDict.ContainsKey("device"))
                {
                    string name = optDict["device"];
                    // The device is looked up once by name, and the same result is given to each
                    // PSoC executable project; other project types are left as they are.
                    ICyDcDevice dev = CyDcPlugin.GetAppPlugin().DeviceCatalog.GetDevice(name);

                    foreach (LanlaToProject proj in wrkspc.AllProjects)
                    {
                        LanlaToProjectPSoCExe exe = proj as LanlaToProjectPSoCExe;
                        if (exe != null)
                        {
                            exe.SelectedDevice = dev;
                        }
                    }
                }
            }
            return wrkspc;
        }

        /// <summary>
        /// Copies the workspace named by "fileName" into a new directory named by "copyLocation",
        /// then points "fileName" at the copy. The copy location must be canonical and must not
        /// exist yet; the directory is created here.
        /// </summary>
        private static void CreateWrkSpcCopy(CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            string strLoc;
            string copyLoc;
            string file = null;
            optionsDictionary.TryGetValue("fileName", out strLoc);
            if (File.Exists(strLoc))
            {
                // Keeps the text after the last backslash as the workspace file name, so
                // C:\ws\a.ws gives a.ws. With no backslash, LastIndexOf returns -1 and the whole
                // string is kept.
                int incr = strLoc.LastIndexOf("\\");
                file = strLoc.Substring(incr+1);
            }
            else
            {
                mgr.FileNotFound(MyApp.MessageManager, MyApp.ExecutableName, strLoc);
                err = new CyErr("File is not found");
            }
            if (err.IsNotOk)
            {
                return;
            }

            optionsDictionary.TryGetValue("copyLocation", out copyLoc);
            if (CyPathUtil.IsCanonical(copyLoc))
            {
                if (Directory.Exists(copyLoc))
                {
                    // An existing directory is refused, so an earlier copy is never written over.
                    mgr.ItemAlreadyExists(MyApp.MessageManager, MyApp.ExecutableName, copyLoc);
                    err = new CyErr("item already exists");
                }
                if (err.IsNotOk)
                {
                    return;
                }

                // make directory here
                Directory.CreateDirectory(copyLoc);
                // Loaded from the full path of the original, so a relative fileName is resolved
                // against the current directory.
                CyRsltOrErr <LanlaToWrkspc > wkSp = LanlaToWrkspc.Load(Path.GetFullPath(strLoc), true);
                if (wkSp.IsNotOk)
                {
                    return;
                }

                LanlaToWrkspc wrkspc = wkSp.Value;
                // now copy everything over to there.
                CallaLioToolOptions.CopyAll(wrkspc, copyLoc, out err);
                if (err.IsNotOk)
                {
                    return;
                }

                // Adds a separator if needed, so D:\copy and a.ws give D:\copy\a.ws either way.
                if (!copyLoc.EndsWith("\\"))
                {
                    copyLoc = copyLoc + "\\";
                }
                string newWorkspace = copyLoc + file;
                // Replaces the original entry, so _run later loads the copy.
                optionsDictionary.AddOrReplace("fileName", newWorkspace);
            }
            else
            {
                mgr.PathNotCanonical(MyApp.MessageManager, MyApp.ExecutableName, copyLoc);
                err = new CyErr("Path is not identical");
            }
        }

        /// <summary>
        /// Load the plug-ins needed for the PrjMgrTool to run.  Maintenance of this list
        /// was determined by running PrjMgrTool against a complex project until no more
        /// ICyPlugin cast errors occurred.
        /// </summary>
        /// <returns>A list of all plug-ins</returns>
        private static IList <ICyPlugin> LoadPlugins()
        {
            List<ICyPlugin> plugins = new List<ICyPlugin>();

            // Each plug-in is created only if no instance is registered yet, so a call when some
            // are already present adds just the missing ones.
            if (CySCCMgr.GetAppPlugin() == null)
            {
                plugins.Add(new CySCCMgr());
            }

            if (CyCustomizerLoader.GetAppPlugin() == null)
            {
                plugins.Add(new CyCustomizerLoader());
            }

            if (CyAddinManager.GetAppPlugin() == null)
            {
                plugins.Add(new CyAddinManager());
            }

            if (CyDcPlugin.GetAppPlugin() == null)
            {
                plugins.Add(new CyDcPlugin());
            }

            if (CyTypeCacheFactoryBase.GetAppPlugin() == null)
            {
                plugins.Add(new CyTypeCacheFactory());
            }

            if (LanlaToPrjFactory.GetAppPlugin() == null)
            {
                plugins.Add(new LanlaToPrjFactory());
            }

            if (CallaLio.GetAppPlugin() == null)
            {
                plugins.Add(new CallaLio());
            }

            if (GarreTecFactory.GetAppPlugin() == null)
            {
                plugins.Add(new GarreTecFactory());
            }

            #region ES2 elaborator

            if (CyBGElaborator.GetAppPlugin() == null)
            {
                plugins.Add(new CyBGElaborator());
            }
            #endregion ES2 elaborator

            #region FitterPSoC

            // PSoC Fitter Support
            if (CyFitterPSoCPlugin.GetAppPlugin() == null)
            {
                plugins.Add(new CyFitterPSoCPlugin());
            }

            #endregion

            #region Fitter FM

            // PSoC FM Fitter Support
            if (CyFitterFmPlugin.GetAppPlugin() == null)
            {
                plugins.Add(new CyFitterFmPlugin());
            }

            #endregion //  Fitter FM

            #region DWR

            if (CyDWRPlugin.GetAppPlugin() == null)
            {
                plugins.Add(new CyDWRPlugin());
            }

            #endregion

            #region CyTransportPlugin

            if (CyTransportPlugin.GetAppPlugin() == null)
            {
                plugins.Add(new CyTransportPlugin());
            }

            #endregion CyTransportPlugin

            #region CyDebuggerPlugin

            if (CyDebuggerPlugin.GetAppPlugin() == null)
            {
                plugins.Add(new CyDebuggerPlugin());
            }
            #endregion CyDebuggerPlugin

            #region ToolChainMgr

            // The four toolchain plug-ins are added only together with a new toolchain manager; if
            // a manager is already registered, none of them are added here.
            if (CyToolchainMgr.GetAppPlugin() == null)
            {
                plugins.Add(new CyToolchainMgr());
                plugins.Add(new CyDp8051Pk51Plugin());
                plugins.Add(new CyArmGccPlugin());
                plugins.Add(new CyArmMdkPlugin());
                plugins.Add(new CyArmIarPlugin());
            }

            #endregion

            #region GDE

            if (ValleRixPlugin.GetAppPlugin() == null)
            {
                plugins.Add(new ValleRixPlugin());
            }

            #endregion

            // All collected plug-ins are initialized together in one call; if every one was
            // already registered, the list is empty.
            CyPlugin.InitializePlugins(plugins);

            Console.WriteLine();

            // After initialization, types from the assembly that holds SellaNia are force-loaded,
            // following up the call in Main that passed an empty list.
            Assembly fitter= typeof(SellaNia).Assembly;

            CyTypeMapper.ForceTypeLoadFromAssemblies(new List<Assembly>{fitter});

            return plugins;
        }

        #region Mpn verification

        /// <summary>
        /// Generates an output file "MPNDump.csv" to the specified output directory (defaults to installation location) which
        /// lists the list of MPN that are supported.
        /// The file also contains system information such as the installed location and version of the software along with the date of generation.
        /// </summary>
        /// <param name="outputPath">Desired output path of the file, can be empty/null or a directory that does not exist.
        /// The default output path is the installation location of the software.
        /// </param>
        /// <returns>The result of the MPN verification file generation.</returns>
        public static CyErr GenerateMPNVerificationFile(string outputPath)
        {
            CyApp currentApp = CyApp.Current;
            // Sets the app's feature configuration to none before the catalog is read.
            currentApp.SetFeatureCfg(CyAppFeatureCfg.NoFeatures);
            ICyDcCatalog deviceCatalog = CyDcPlugin.GetAppPlugin().DeviceCatalog;
            StringBuilder preamble = new StringBuilder();
            preamble.Append("Install Location: ").Append(currentApp.InstallLocation).AppendLine();
            preamble.Append("Version: ").Append(currentApp.AppText).Append(" ").Append(currentApp.AppVersionText).AppendLine();
            preamble.Append("Build Number: ").Append(currentApp.AppVersion).AppendLine();
            // Each preamble line ends in a newline, and CreateMPNFile writes the block with
            // WriteLine, so a blank line follows it in the file.
            preamble.Append("Current date: ").Append(DateTime.Now).Append(Environment.NewLine);

            // Only the exact empty string selects the install location; any other value, including
            // a relative path, is used as given and must name an existing directory.
            string outdir = outputPath == string.Empty ? currentApp.InstallLocation : outputPath;
            // No directory is created here; a directory that does not exist gives an error and no
            // file is written.
            CyErr paramError = !Directory.Exists(outdir) ? new CyErr("The output path does not exist") : CyErr.Ok;
            if (paramError.IsOk)
            {
                string outputFile = Path.Combine(outdir, "MPNDump.csv");
                // Widths are computed over every device in the catalog first, so all dies share
                // one column layout.
                Dictionary<string, int> columnWidth = CalculateSpacing(deviceCatalog);
                paramError = CreateMPNFile(deviceCatalog, columnWidth, outputFile, preamble.ToString());
            }
            return paramError;
        }

        /// <summary>
        /// Creates a file with the list of supported part numbers with the query given by the user.
        /// The file contains a resource that is specified as the column header and the types resource as the values.
        /// </summary>
        /// <param name="catalog">The device catalog which is currently supported in the software.</param>
        /// <param name="columnWidth">A dictionary of columns and what their values should look like.</param>
        /// <param name="outdir">Output file path</param>
        /// <param name="preamble">Strings to be placed at the beginning</param>
        public static CyErr CreateMPNFile(ICyDcCatalog catalog, Dictionary<string, int> columnWidth, string outdir, string preamble)
        {
            CyErr result = CyErr.Ok;
            try
            {
                // open the file
                using (StreamWriter writer = new StreamWriter(outdir))
                {
                    writer.WriteLine(preamble.ToString());
                
                    // for all devices in each architecture
                    foreach (ICyDcHardwareArchitecture architecture in catalog.HardwareArchitectures)
                    {
                        // For each die, the file gets its name line, a header row, one row per
                        // device and a closing blank line.
                        foreach (ICyDcHardwareDie hardwareDie in architecture.HardwareDies )
                        {
                            writer.WriteLine(hardwareDie.Name);
                            // dump is reset for each die, so the header row is built from the
                            // first device's resources and written just before that device's row.
                            // A die with no devices gets only its name and the blank line.
                            bool dump = true;
                            StringBuilder strBuild = new StringBuilder();
                            strBuild.Append(PART_NUMBER).Append(",");
                            // Each cell is its text, a comma, then spaces up to the column width;
                            // with width 13, "Part Number" (11 characters) gets 2 spaces.
                            strBuild.Append(' ', columnWidth[PART_NUMBER]-PART_NUMBER.Length);
                            strBuild.Append(FAMILY).Append(",");
                            strBuild.Append(' ', columnWidth[FAMILY] - FAMILY.Length);
                            foreach (ICyDcDevice dev in hardwareDie.GetDevices())
                            {
                                StringBuilder devices = new StringBuilder();
                                devices.Append(dev.PartNumber).Append(",");
                                devices.Append(' ', columnWidth[PART_NUMBER] - dev.PartNumber.Length);
                                devices.Append(dev.MarketingSeries.Name).Append(",");
                                devices.Append(' ', columnWidth[FAMILY] - dev.MarketingSeries.Name.Length);
                                // for key,value pair in resource dictionary
                                foreach (CyDevCatRsc resKey in dev.GetResources())
                                {
                                    int previousSpacing = 0;
                                    string displayName = dev.GetResource(resKey).DisplayName;
                                    if (dump)
                                    {
                                        int spacing = 0;
                                        strBuild.Append(displayName).Append(",");
                                        // A display name missing from columnWidth gets no padding
                                        // instead of an exception.
                                        if (columnWidth.TryGetValue(displayName, out previousSpacing))
                                        {
                                            spacing = (previousSpacing - displayName.Length);
                                        }
                                        strBuild.Append(' ', spacing);
                                    }
                                    int localSpacing = 0;
                                    devices.Append(dev.GetResource(resKey).StringValue).Append(",");
                                    // The device's value is padded by the width stored under the
                                    // display name, so a resource shared across devices lines up
                                    // in one column.
                                    if (columnWidth.TryGetValue(displayName, out previousSpacing))
                                    {
                                        // For example, width 9 and value "32K" give 6 spaces after
                                        // the comma.
                                        localSpacing = (previousSpacing - dev.GetResource(resKey).StringValue.Length);
                                    }
                                    devices.Append(' ', localSpacing);
                                }
                                
                                if (dump)
                                {
                                    writer.WriteLine(strBuild.ToString());
                                    dump = false;
                                }
                                writer.WriteLine(devices.ToString());
                            }
                            writer.WriteLine();
                        }
                    }
                }
            } catch (Exception e)
            {
                // Any exception, whether from the writer or the catalog, is returned as an error
                // carrying the full exception text; the using block has closed the file by then.
                result = new CyErr(e.ToString());
            }
            return result;
        }

        /// <summary>
        ///  Returns the columns widths for the generated MPN file. Iterates through every part number
        /// in the catalog and tracks its length. If it sees a longer resource than what was
        /// previously stored it will update the value.
        /// </summary>
        public static Dictionary<string, int> CalculateSpacing(ICyDcCatalog catalog)
        {
            // Widths are keyed by column name: the two fixed headers plus each resource's display
            // name, so resources that share a display name share one width.
            var columnWidth = new Dictionary<string, int>();
            foreach (ICyDcDevice device in catalog.GetDevices())
            {
                UpdateElementWidth(columnWidth, PART_NUMBER, device.PartNumber);
                UpdateElementWidth(columnWidth, FAMILY, device.MarketingSeries.Name);
                foreach (CyDevCatRsc resKey in device.GetResources())
                {
                    UpdateElementWidth(columnWidth, device.GetResource(resKey).DisplayName, device.GetResource(resKey).StringValue);
                }
            }
            return columnWidth;
        }

        /// <summary>
        ///  Update the column width, if resource isn't in it just add it.
        /// </summary>
        public static void UpdateElementWidth(Dictionary<string, int> columnWidth, string resource, string value)
        {
            // A new column starts at its header length plus MIN_SPACING, then grows to fit the
            // value. For example, "Flash" starts at 7; value "256K" needs 6 and keeps 7; value
            // "1024 KB" needs 9 and raises it to 9. Widths never shrink.
            if (!columnWidth.ContainsKey(resource))
            {
                columnWidth.Add(resource, resource.Length + MIN_SPACING);
            }
            if (columnWidth[resource] < value.Length + MIN_SPACING)
            {
                columnWidth[resource] = (value.Length + MIN_SPACING);
            }
        }

        #endregion
    }
}
