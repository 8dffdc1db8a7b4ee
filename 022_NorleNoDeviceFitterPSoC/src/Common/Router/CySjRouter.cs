/*
 * Runs the external sjrouter.exe for digital routing and writes its results back into the design.
 * Route calls Run. Run first has GenerateInputFiles write the netlist, the .pco file, the
 * disabled-switch list and, when the timing model allows, a Liberty file, then starts the router
 * with those paths and sorts its exit code into two results. Route then parses the router's .route
 * output and applies each routed switch and terminal to a router database built by the
 * architecture generator. GenerateInputFiles fills m_hasTimingData and m_disabledSwitches, which
 * Run and Route read later, so the steps must run in the order Route drives them.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Placer;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.Common.Router
{
    internal class CySjRouter
    {
        internal const string GENERATE = "generate";
        internal const string HDM = "hdm";
        internal const string PCF_OUTPUT_SUFFIX = ".pco";
        internal const string RouteArchFile = "route_arch.xml";

        CyPkDB m_db;
        TextWriter m_rptOutput;
        readonly string m_projectName;
        /// <summary>
        /// Set only in GenerateInputFiles, after the Liberty file is written; Run reads it to
        /// decide whether to add the timing file arguments.
        /// </summary>
        bool m_hasTimingData;
        /// <summary>
        /// Switches the architecture generator excluded, filled in GenerateInputFiles and also
        /// written to the .dsf file; Route checks every routed switch against it, so it must be
        /// filled before Route's loop runs.
        /// </summary>
        IDictionary<string, int> m_disabledSwitches;
        CyStaFileCache m_fileCache;

        /// <summary>
        /// The file names come from the design name and are relative, so they resolve against the
        /// current directory, which the router process also inherits because no WorkingDirectory is
        /// set. For a design named top they are top_r.lib, top_r.vh2, top.route, top.pco and
        /// top.dsf.
        /// </summary>
        string LibFile { get { return m_projectName + "_r.lib"; } }
        string NetlistFile { get { return m_projectName + "_r.vh2"; } }
        string RouteFile { get { return m_projectName + ".route"; } }
        string PcfFile { get { return m_projectName + PCF_OUTPUT_SUFFIX; } }
        string DisabledSwitchesFile { get { return m_projectName + ".dsf"; } }

        public CySjRouter(CyPkDB db, CyStaFileCache fileCache, TextWriter rptOutput)
        {
            m_db = db;
            m_fileCache = fileCache;
            m_rptOutput = rptOutput;
            m_projectName = CyStaSjInterface.GetDesignName(m_db);
        }

        /// <summary>
        /// Returns the first hard failure: input generation, launch, an internal router error or
        /// unreadable output. Otherwise it returns the router's status, which can be a 'Routing
        /// Failed' error after partial results were applied.
        /// </summary>
        public CyErr Route()
        {
            ICySjArchGenerator archGen = m_db.MappedDesign.Chip.GetSjArchGen();
            CyApp app = CyApp.GetCurrentApp();

            CyErr exitCode;
            // res carries failures that stop routing here; exitCode also carries router failures
            // (exit 11 or 12) after which the output file is still read.
            CyErr res = Run(archGen, out exitCode);
            if (res.IsNotOk)
            {
                return res;
            }

            CySjRouterOutput routerOutput;
            res = CySjRouterOutput.ParseOutputFile(RouteFile, out routerOutput);
            if (res.IsNotOk)
            {
                // When the output can't be parsed, a router failure in exitCode wins over the
                // parse error: exit 12 with no .route file returns 'Routing Failed (12)'.
                return exitCode.IsOk ? res : exitCode;
            }

            // The database is told whether the router reported success.
            ICySjRouterDb routerDb = archGen.CreateRouterDb(exitCode.IsOk);
            foreach(CySjRoutedNet routedNet in routerOutput.RoutedNets)
            {
                // The net is looked up by the name as given, then by its unescaped form if the
                // first lookup finds nothing.
                CySignal sig = m_db.MappedDesign.SigMgr.Locate(routedNet.Name) ??
                               m_db.MappedDesign.SigMgr.Locate(CyPkVh2Gen.TryUnescape(routedNet.Name));
                if (sig == null)
                {
                    CySjRoutedTerminal driver = routedNet.Driver;
                    if (driver != null && CySjRouterDb.IsDontCareTerminal(driver))
                    {
                    }
                }

                foreach (CySjRoutedItem item in routedNet.Items)
                {
                    CySjRoutedSwitch sw = item as CySjRoutedSwitch;
                    if (sw != null)
                    {
                        // A routed switch that is on the excluded list is reported through
                        // InternalError before the switch is applied.
                        if (m_disabledSwitches.ContainsKey(item.Fullname))
                        {
                            pft.InternalError(CyFitter.DsFitMsgMgr, app.ExecutableName,
                                string.Format("The routing results contain unavailable switch \"{0}\"", item.Fullname));
                        }

                        routerDb.ApplySwitch(sig, sw);
                    }
                    else
                    {
                        // Any item that is not a switch is handled as a terminal.
                        routerDb.ApplyTerminal(sig, item as CySjRoutedTerminal);
                    }
                }
            }

            return exitCode;
        }

        /// <summary>
        /// Writes the inputs, runs the router to completion and sorts its exit code. The return
        /// value makes Route stop; exitCode is what Route reports if it gets past parsing.
        /// </summary>
        CyErr Run(ICySjArchGenerator archGen, out CyErr exitCode)
        {
            string installLocation = CyApp.GetCurrentApp().InstallLocation;

            exitCode = CyErr.Ok;

            // If input generation fails, the router is never started.
            CyErr res = GenerateInputFiles(archGen, m_fileCache);
            if (res.IsNotOk)
            {
                return res;
            }

            // exe is assigned in the same statement as FileName below, so the catch handlers can
            // name the executable in their error.
            string exe = "<uninitialized>";
            try
            {
                using (Process proc = new Process())
                {
                    CyProfTimer profTimer = new CyProfTimer("Timing Driven Routing");
                    proc.StartInfo.UseShellExecute = false;
                    // The router executable and its Tcl library are both found under the install
                    // location.
                    proc.StartInfo.FileName = exe = Path.Combine(installLocation, "bin/sjrouter.exe");
                    proc.StartInfo.Arguments = string.Format(
                        "--xml-path \"{0}\" --vh2-path \"{1}\" --pcf-path \"{2}\" --des-name \"{3}\" --dsf-path \"{4}\"",
                        m_db.MappedDesign.Chip.Params.DigitalRouteArchFile, NetlistFile, PcfFile,
                         m_projectName, DisabledSwitchesFile);

                    var fitterOption = m_db.Options.GetCustomArgValue(CyP3FitOptions.FT_SJR);

                    // The timing files are passed only when a Liberty file was written and the
                    // "con" option is not chosen. Otherwise the router gets no DALTEDOR or library
                    // path.
                    if (fitterOption != "con" && m_hasTimingData)
                    {
                        // Uses the top project's timing file name when a top project exists,
                        // otherwise the design name plus ".daltedor".
                        var timingDaltedorFileName = m_db.TopProject != null
                            ? m_db.TopProject.GetTimingDaltedorFileName()
                            : CyStaSjInterface.GetDesignName(m_db) + ".daltedor";

                        proc.StartInfo.Arguments += string.Format(" --daltedor-path \"{0}\"", timingDaltedorFileName);
                        proc.StartInfo.Arguments += string.Format(" --lib-path \"{0}\"", LibFile);
                    }

                    proc.StartInfo.EnvironmentVariables["TCL_LIBRARY"] = Path.Combine(installLocation, "import/sjtimer/lib/tcl8.6");

                    // The full command line goes to the report before launch.
                    m_rptOutput.WriteLine(string.Format("\"{0}\" {1}", proc.StartInfo.FileName, proc.StartInfo.Arguments));

                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.RedirectStandardError = true;
                    // Both streams are read asynchronously, line by line, into the same handler,
                    // so neither pipe can fill up and block the child while WaitForExit waits.
                    proc.OutputDataReceived += (sender, e) => CyStaSjInterface.ProcessSjOutput(m_projectName, e);
                    proc.ErrorDataReceived += (sender, e) => CyStaSjInterface.ProcessSjOutput(m_projectName, e);
                    proc.Start();
                    proc.BeginOutputReadLine();
                    proc.BeginErrorReadLine();
                    proc.WaitForExit();

                    // Stops the profiling timer, passing whether the verbosity level is 4 or
                    // higher.
                    profTimer.Stop(m_db.Options.VerboseLevel >= 4);

                    // Exit 0 and 13 leave both results Ok. Codes 1–10 and any unlisted code set
                    // both, so Route stops. Codes 11 and 12 set only exitCode, so Route still
                    // reads and applies the .route output but returns the failure.
                    switch (proc.ExitCode)
                    {
                        case 0:
                            m_rptOutput.WriteLine("Routing successful.");
                            break;

                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                            CyErr err = new CyErr("Internal Routing Error ({0})", proc.ExitCode);
                            exitCode = err;
                            res = err;
                            break;

                        case 11:
                        case 12:
                            exitCode = new CyErr("Routing Failed ({0})", proc.ExitCode);
                            break;

                        case 13:
                            m_rptOutput.WriteLine("Routing successful but timing requirements not met.");
                            break;

                        default:
                            CyErr err2 = new CyErr(cystares.SubprocessFailed, proc.StartInfo.FileName, proc.ExitCode);
                            exitCode = err2;
                            res = err2;
                            break;
                    }
                }
            }
            catch (IOException e)
            {
                // Failing to start or talk to the process becomes the returned error, while
                // exitCode stays Ok.
                res = new CyErr(e, cystares.ErrorRunningSubprocess, exe, e.ToString());
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                res = new CyErr(e, cystares.ErrorRunningSubprocess, exe, e.ToString());
            }

            return res;
        }

        /// <summary>
        /// Writes the router inputs in order and stops at the first failure: timing model and
        /// component transform, optional Liberty file, .vh2 netlist, architecture, .pco file and
        /// .dsf switch list. An IOException from any step becomes the returned error.
        /// </summary>
        CyErr GenerateInputFiles(ICySjArchGenerator archGen, CyStaFileCache fileCache)
        {
            CyErr res;
            try
            {
                CyStaDesign design = new CyPkStaDesign(m_db.MappedDesign);

                CyStaCondition oc;
                if (CyStaParamUtil.SelectOperatingCondition(m_db.MappedDesign.Chip.DeviceNode,
                    m_db.DWRMgr.GetResourceModel<CySystemModel>(NorleNo.Common.Db.DeviceDb.Catalog.CyResourceType.System), out oc).IsNotOk)
                {
                    // If no condition can be selected, a condition with an empty name is used and
                    // the selection error is dropped.
                    oc = new CyStaCondition(string.Empty);
                }

                // The model's report output is discarded through TextWriter.Null.
                CyStaModel model = CyPkFactory.CreateStaModel(m_db, oc, m_db.MappedDesign.Chip.DeviceNode, TextWriter.Null,
                    new CyConfigBits(), fileCache);
                if (model == null)
                {
                    return new CyErr("Unable to create STA model");
                }

                // A Liberty file is written only when the timing parameters load for the condition
                // and that condition is enabled by default.
                bool mustGenerateLiberty = model.InitTimingParams().IsOk && model.OperatingCondition.EnableByDefault;

                CyStaDesignTransform transform = model.CreateDesignTransform(design);
                // Components are transformed in the STA design before the Liberty file and the
                // netlist are written from it.
                res = transform.TransformComponents();
                if (res.IsNotOk)
                {
                    return res;
                }

                if (mustGenerateLiberty)
                {
                    res = CyExternalPlacer.GenerateLibertyFile(model, design, LibFile);
                    if (res.IsNotOk)
                    {
                        return res;
                    }

                    m_hasTimingData = true;
                }

                using (StreamWriter vh2Writer = new StreamWriter(NetlistFile))
                {
                    // The design name is passed for both name arguments of the netlist writer.
                    CyStaSjInterface.CreateVh2File(design, m_projectName, m_projectName, vh2Writer);
                }

                res = archGen.Generate(null);
                if (res.IsNotOk)
                {
                    return res;
                }

                res = archGen.GeneratePcf(PcfFile);
                if (res.IsNotOk)
                {
                    return res;
                }

                using (StreamWriter dsfWriter = new StreamWriter(DisabledSwitchesFile))
                {
                    // The excluded set is kept for Route's check, and its keys are written one per
                    // line.
                    m_disabledSwitches = archGen.GetExcludedSwitches(design);
                    foreach (string str in m_disabledSwitches.Keys)
                    {
                        dsfWriter.WriteLine(str);
                    }
                }
            }
            catch (IOException e)
            {
                res = new CyErr(e);
            }

            return res;
        }
    }
}
