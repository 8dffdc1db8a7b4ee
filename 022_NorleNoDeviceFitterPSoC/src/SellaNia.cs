/*
 * Runs the offline build of one design as a chain of numbered phases and writes each phase's
 * timing and output to a report file. Run parses the arguments, elaborates the design, reloads the
 * project's resource models and writes boot data to the fit file. RunPhases then runs HDL
 * generation, synthesis, fitting and API generation in order until one fails, and afterwards
 * always runs dependency generation and cleanup. GetPinGuidance is a separate entry point: it runs
 * HDL generation and synthesis in a temporary folder, reusing cached synthesis output when the
 * generated text is unchanged, then asks the fitter only for pin guidance. The bootloader helpers
 * check a design's bootloader and bootloadable parts and report what they find through the
 * fitter's message manager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Customizer;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using NorleNo.Framework;
using NorleNo.Framework.SCCMgr;

namespace NorleNo.Device.FitterPSoC
{
    /// <summary>
    /// The PSoC Designer offline fitter
    /// </summary>
    public sealed partial class SellaNia : CyFitter
    {
        /// <summary>
        /// Private, so no instance can be created from outside; every entry point here is static.
        /// </summary>
        private SellaNia()
        {
        }

        /// <summary>
        /// The back door equivalent of running SellaNia with Console.Out.
        /// </summary>
        /// <param name="args">The dsfit argument list to use.</param>
        /// <param name="loadTime">The load time for the plugins.</param>
        public static CyErr Run(IList<string> args, TimeSpan loadTime)
        {
            CyDsOptions options;
            // The parser reports its own error text, so a false result only has to be turned into
            // a CyErr. The final false is passed through to CyDsOptions.Create unchanged.
            if (!CyDsOptions.Create(args, out options, false))
            {
                // Error has already been output
                return new CyErr("Error parsing options");
            }

            // The real work happens in the private overload, which takes the parsed options.
            CyErr err = Run(options, loadTime);
            return err;
        }

        private static CyErr Run(CyDsOptions options, TimeSpan loadTime)
        {
            // Help and directory requests only print. Processing goes on after them only if
            // options.AllowProcessing is set, so help can be printed on its own or alongside a
            // build.
            if (options.WantHelp) CyFitterOptions.PrintOptions(Console.Out);
            if (options.WantInternalHelp) CyFitterOptions.PrintInternalOptions(Console.Out);
            if (options.PrintGaldeniaDir) Console.WriteLine(CyWarpRunner.WarpDir);
            if (!options.AllowProcessing) return CyErr.Ok;

            CyErr err;

            // Every return inside this block disposes the report file, including the early error
            // returns.
            using (CyReportFile rptFile = new CyReportFile(options.ReportFile))
            {
                // Reporting must start before anything is written to the report stream; if it
                // fails, the build stops here.
                err = rptFile.StartReporting(false);
                if (err.IsNotOk) return err;

                PrintTime(rptFile, loadTime, "Loading plugins");

                // The bookmark writer marks out sections in the report stream. Each WriteStart
                // below is paired with a WriteEnd, so on an elaboration error the section is
                // closed before the method returns.
                CyBookmarkWriter bookWriter = new CyBookmarkWriter(rptFile.ReportFileStream);

                bookWriter.WriteStart("SellaNia arguments...");
                rptFile.ReportFileStream.Write("sellania arguments:");
                foreach (string s in options.AllArguments)
                {
                    rptFile.ReportFileStream.Write(" {0}", s);
                }
                rptFile.ReportFileStream.WriteLine();
                bookWriter.WriteEnd();

                // Parse the project even if we're not configured to continue to make error checking more consistant
                if (!options.ProcessProject())
                {
                    // Error already displayed
                    return new CyErr("Error parsing options");
                }

                bookWriter.WriteStart("Design elaboration results...");
                Console.WriteLine(CyFitterFrontEnd.PHASE_ELABORATION.Name);

                // Elaboration is timed, and its bookmark is closed and its time printed before the
                // result is checked, so the report records both even when elaboration fails.
                DateTime startTime = DateTime.UtcNow;
                CyRsltOrErr<CyFullDesign> paramSets = CyHdlGenerator.ElaborateDesign(CreateHdlOptions(options));
                if (!paramSets.IsOk)
                {
                    err = paramSets.Error;
                }
                bookWriter.WriteEnd();

                TimeSpan runTime = DateTime.UtcNow.Subtract(startTime);
                PrintTime(rptFile, runTime, "Elaboration");

                if (err.IsNotOk) return err;
                Debug.Assert(paramSets.IsOk);

                CyFullDesign fullDesign = paramSets.Value;

                // The project's design-wide resource models read the design the build elaborated: the mapper takes the
                // pins the user locked and the interrupts' priorities from them.
                foreach (CyResourceModel model in options.TopProject.DWRMgr.AllModels.OfType<CyResourceModel>())
                {
                    model.ReloadDesign(fullDesign);
                }

                // Variation and boot data must reach the fit file before any phase runs. A failure
                // here stops the build with no phase run.
                err = WriteBuildDataToFitFile(options, fullDesign);
                if (err.IsNotOk) return err;

                // Components are tallied for the survey only when every phase succeeded.
                err = RunPhases(options, fullDesign, rptFile);
                if (err.IsOk)
                {
                    CyElabInstBindContext bindContext = fullDesign.CreateInstBindContext();
                    TallyComponentsForSurvey(fullDesign.ElabRoot, bindContext);
                }
            }

            return err;
        }

        private static CyErr RunPhases(CyDsOptions options, CyFullDesign fullDesign, CyReportFile rptFile)
        {
            // Stays empty unless API generation runs; API generation fills it, and dependency
            // generation later passes it to CyHdlGenerator.GetElabDeps.
            IEnumerable<string> dependencies = new string[0];
            SellaNiaPhase startPhase = options.StartPhase;
            SellaNiaPhase stopPhase = options.StopPhase;
            // Starts empty and is replaced only by the fitter's out argument. If the fitter phase
            // is skipped or out of range, API generation receives this empty dictionary, and
            // terminalOptions stays null.
            var packedArgs = new CyReadonlyCodeGenDict(new KeyValuePair<string, string>[0]);
            var err = CyErr.Ok;
            DateTime startTime;
            TimeSpan runTime;
            string phaseName = null;
            CyWarpResults warpResults = null;
            // Build items are keyed by paths relative to the process's current directory. The same
            // dictionary is passed to the fitter, API generation and dependency generation, so
            // entries added by an earlier phase reach the later ones.
            var buildItems = new CyPathDictionary<CyBuildItem>(Environment.CurrentDirectory, new CyBuildItemConverter());
            var referenceItems = new CyReferencePathDict();
            // FULL auto-selection means RTL generation only. With it, the APIGEN, DEPGEN and CLEAN
            // cases do nothing, and only HDL generation, synthesis and fitting can run.
            bool userRequestedRtlGenerationOnly = options.AutoSelectMode == CyDsAutoSelMode.FULL;
            ICollection<string> terminalOptions = null;

            // Stops at the first failed phase, on any message counted by DsFitMsgMgr.ErrorCount,
            // after the stop phase, or after APIGEN. For example, with phases HDLGEN through CLEAN
            // and a Warp failure, this loop ends with startPhase at FITTER.
            while ((err.IsOk) && (DsFitMsgMgr.ErrorCount == 0) && (startPhase <= stopPhase) &&
                   (startPhase <= SellaNiaPhase.APIGEN))
            {
                startTime = DateTime.UtcNow;
                switch (startPhase)
                {
                    case SellaNiaPhase.HDLGEN:
                        phaseName = "HDL generation";
                        // A skipped phase does no work, but it still passes through the timing and
                        // phase-advance code below.
                        if (!options.IsSkippedPhase(startPhase))
                        {
                            Console.WriteLine(CyFitterFrontEnd.PHASE_HDL_GENERATION.Name);
                            err = CyHdlGenerator.InvokeHDLGen(CreateHdlOptions(options), fullDesign, rptFile, null);
                        }
                        break;

                    case SellaNiaPhase.WARP:
                        phaseName = "Warp synthesis";
                        if (!options.IsSkippedPhase(startPhase))
                        {
                            Console.WriteLine(CyFitterFrontEnd.PHASE_SYNTHESIS.Name);
                            Tuple<CyWarpResults, CyErr> warpValues =
                                RunWarp(options, rptFile);
                            // Kept for the second loop: dependency generation reads its generated
                            // dependencies and cleanup reads its temp files.
                            warpResults = warpValues.Item1;
                            err = warpValues.Item2;
                        }
                        break;

                    case SellaNiaPhase.FITTER:
                        phaseName = "Fitter";
                        if (!options.IsSkippedPhase(startPhase))
                        {
                            ICyDcCatalog catalog = CyDcPlugin.GetAppPlugin().DeviceCatalog;
                            // This call replaces packedArgs and terminalOptions, and both are
                            // passed on to API generation in the next iteration.
                            err = CyP3Fit.Run(options.WarpFitOptions, rptFile, options.TopProject, catalog, 
                                              buildItems, out packedArgs, out terminalOptions);
                        }
                        break;

                    case SellaNiaPhase.APIGEN:
                        if (!userRequestedRtlGenerationOnly)
                        {
                            phaseName = "API generation";
                            // API generation runs only in NONE mode. For example, in any mode
                            // other than FULL or NONE, the phase name is set but nothing is
                            // generated.
                            if (!options.IsSkippedPhase(startPhase) && options.AutoSelectMode == CyDsAutoSelMode.NONE)
                            {
                                Console.WriteLine(CyFitterFrontEnd.PHASE_API_GENERATION.Name);
                                uint flashStartAddr;
                                uint userRequestedFlashStartAddr;
                                // Both addresses stay 0 unless the design is a bootloadable or
                                // multi-app project.
                                GetBootloaderFlashAddresses(options.TopProject, fullDesign,
                                    out flashStartAddr, out userRequestedFlashStartAddr);
                                err = SellaNia_ApiGen.InvokeAPIGen(fullDesign,
                                    options, packedArgs, buildItems, referenceItems, rptFile, 
                                    terminalOptions,
                                    flashStartAddr, userRequestedFlashStartAddr, out dependencies);
                            }
                        }
                        break;
                }

                DateTime endTime = DateTime.UtcNow;
                runTime = endTime.Subtract(startTime);
                // The time is printed under the name of the last phase that set phaseName. Phases
                // that leave it unchanged reuse the previous name.
                PrintTime(rptFile, runTime, phaseName);

                // Phases advance by adding one to the enum's integer value. This relies on
                // SellaNiaPhase values being consecutive, with HDLGEN through APIGEN ordered
                // before DEPGEN and CLEAN.
                startPhase = (SellaNiaPhase) ((int) startPhase + 1);
            }

            // Synthesis that did not run in this run (a later start phase, or skipped) left its results in the working folder.
            warpResults = warpResults ?? new CyWarpResults(CyWarpRunner.ReadRules(CyOptions.GetPath(options.WorkingDir, options.WarpDepsFile), options.WorkingDir), new string[0]);

            // This loop ignores err and the error count, so dependency generation and cleanup
            // still run after a failed phase. Any phase earlier than DEPGEN left over after a
            // failure matches no case here, so it is stepped past without running.
            while (startPhase <= stopPhase)
            {
                startTime = DateTime.UtcNow;
                switch (startPhase)
                {
                    case SellaNiaPhase.DEPGEN:
                        if (!userRequestedRtlGenerationOnly)
                        {
                            phaseName = "Dependency generation";
                            if (!options.IsSkippedPhase(startPhase) && options.AutoSelectMode == CyDsAutoSelMode.NONE)
                            {
                                Console.WriteLine(CyFitterFrontEnd.PHASE_DEP_GENERATION.Name);
                                var hdlOptions = CreateHdlOptions(options);
                                // The elaboration dependencies include the files API generation
                                // reported in dependencies. If API generation did not run, that
                                // collection is empty.
                                IEnumerable<string> elabDeps = CyHdlGenerator.GetElabDeps(hdlOptions,
                                    fullDesign, options.TopProject.DWRMgr, dependencies);
                                CyErr depGenError = InvokeDepGen(options, elabDeps,
                                    warpResults.GeneratedDependencies, buildItems, referenceItems);
                                // The earliest error is kept: a dependency error becomes the
                                // result only if nothing failed before it.
                                if (err.IsOk) err = depGenError;
                            }
                        }
                        break;

                    case SellaNiaPhase.CLEAN:
                        if (!userRequestedRtlGenerationOnly)
                        {
                            phaseName = "Cleanup";
                            if (!options.IsSkippedPhase(startPhase))
                            {
                                Console.WriteLine(CyFitterFrontEnd.PHASE_CLEANUP.Name);
                                // Cleanup deletes the temp files Warp listed, or the rule-file
                                // fallback's empty list. As with dependency generation, its error
                                // never replaces an earlier one.
                                var cleanErr = InvokeClean(options.CreateMakeClean, options.PreserveTempFiles, warpResults.TempFiles);
                                if (err.IsOk) err = cleanErr;
                            }
                        }
                        break;
                }

                runTime = DateTime.UtcNow.Subtract(startTime);
                PrintTime(rptFile, runTime, phaseName);

                startPhase = (SellaNiaPhase) ((int) startPhase + 1);
            }

            return err;
        }


        /// <summary>
        /// Builds pin guidance for a design without touching the project folder. It regenerates
        /// Verilog and the control file in memory, runs Warp only when they differ from
        /// cachedWarpData, then calls the fitter in pin-guidance mode. newCachedWarpData holds the
        /// texts matching this run, or null if no Warp output was obtained.
        /// </summary>
        public static CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>> GetPinGuidance(CyFullDesign design, CyStsMsgNoticeSet noticeSet, object agent, CyPinGuidanceCachedWarpData cachedWarpData, out CyPinGuidanceCachedWarpData newCachedWarpData)
        {
            // Stays null on every path that returns before synthesis output exists.
            newCachedWarpData = null;

            // Returns an error instead of throwing when the design, its elaboration root or its
            // project is missing.
            if (design == null || design.ElabRoot == null || design.ElabRoot.Project == null)
                return new CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>>(new CyErr("Invalid full design."));

            var projectPsoc = design.ElabRoot.Project.Project as LanlaToProjectPSoCExe;
            if (projectPsoc == null)
                return new CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>>(new CyErr("Cannot process non-design projects."));

            using (SellaNia.CreatePinGuidanceMessageManager(noticeSet, projectPsoc.ProjectID, agent))
            {
                // A fresh random folder under the temp path, so concurrent requests do not share
                // files. The finally block deletes it on every return path, including early ones.
                string workingDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                CyErr err = CyDirectory.CreateDirectory(workingDir);
                if (err.IsNotOk) return new CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>>(err);

                try
                {
                    // Parse the options out of the project
                    string[] args = projectPsoc.GetGenCodeCmdLineArgs();
                    // The fitter arguments follow the first "--". For example, with args
                    // {"a","--","b","c"}, i is 1 and pgargs is {"b","c"}. With no "--", i is -1,
                    // so every argument is copied.
                    int i = Array.IndexOf(args, "--");
                    var pgargs = new string[args.Length - i - 1];
                    Array.ConstrainedCopy(args, i + 1, pgargs, 0, pgargs.Length);
                    
                    // Options are built from the project with HDLGEN, WARP and a list holding
                    // DEPGEN and CLEAN, all working in the temporary folder.
                    CyDsOptions options = CyDsOptions.CreateFromProject(projectPsoc, SellaNiaPhase.HDLGEN, SellaNiaPhase.WARP, new[]
                    {
                        SellaNiaPhase.DEPGEN,
                        SellaNiaPhase.CLEAN,
                    }, pgargs, workingDir);

                    // Set up reporting
                    using (CyReportFile rptFile = new CyReportFile(options.ReportFile))
                    {
                        err = rptFile.StartReporting(false);
                        if (err.IsNotOk) return new CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>>(err);

                        // Generate verilog and control files
                        string verilogFileContent;
                        string controlFileContent;
                        // Both files are produced as strings first, so they can be compared with
                        // the cache before anything is written to disk.
                        err = GetPinGuidanceHdlGenResult(design, options, out verilogFileContent, out controlFileContent);
                        if (err.IsNotOk) return new CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>>(err);

                        try
                        {
                            // A cache hit needs both texts to match the cached copies exactly: a
                            // change in either the control file or the Verilog forces a new Warp
                            // run.
                            if (cachedWarpData != null && controlFileContent.Equals(cachedWarpData.ControlFileContent) && 
                                verilogFileContent.Equals(cachedWarpData.VerilogFileContent))
                            {
                                // On a hit Warp does not run. The cached VH2 text is written where
                                // Warp would put its output, and the Verilog file is not written
                                // at all.
                                File.WriteAllText(options.ControlFile, cachedWarpData.ControlFileContent);
                                File.WriteAllText(options.VH2File, cachedWarpData.Vh2FileContent);

                                newCachedWarpData = cachedWarpData;
                            }
                            else
                            {
                                File.WriteAllText(options.ControlFile, controlFileContent);
                                File.WriteAllText(options.VerilogFile, verilogFileContent);

                                // Run WARP
                                Tuple<CyWarpResults, CyErr> warpValues = RunWarp(options, rptFile);
                                err = warpValues.Item2;
                                if (err.IsNotOk) return new CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>>(err);

                                // The VH2 output is read back after Warp, so the next call can
                                // skip Warp when the generated text is the same.
                                string newVh2FileContent = File.ReadAllText(options.VH2File);
                                newCachedWarpData = new CyPinGuidanceCachedWarpData(controlFileContent, verilogFileContent, newVh2FileContent);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from file writes or Warp are returned as the result here.
                            // They do not reach the outer catch, so they are neither logged nor
                            // reported as a backend crash.
                            return new CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>>(ex);
                        }
                        

                        // Prepare for P3FIT call
                        ICyDcCatalog catalog = CyDcPlugin.GetAppPlugin().DeviceCatalog;

                        // Call P3FIT
                        return CyP3Fit.RunPinGuidance(options.WarpFitOptions, rptFile, options.TopProject, catalog);
                    }
                }
                catch (Exception ex)
                {
                    // Any other exception is written to the application log and reported as a
                    // guided-pin backend crash for this project before it is returned as an error.
                    CyApp.Current.LogFileMsgMgr.Write(ex.ToString());
                    cdf.GuidedPinBackendCrash(noticeSet, projectPsoc.ProjectID, agent, new CyDocLoc[0], CyApp.Current.ExecutableName);
                    return new CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>>(new CyErr(ex));
                }
                finally
                {
                    CyDirectory.Delete(workingDir, recursive: true);
                }
            }
        }


        private static CyErr GetPinGuidanceHdlGenResult(CyFullDesign design, CyDsOptions options, out string verilogFileContent, out string controlFileContent)
        {
            // Both outputs are null on failure. If control-file generation fails,
            // verilogFileContent is already set while controlFileContent stays null.
            verilogFileContent = controlFileContent = null;
            CyErr err;
            var hdlOptions = CreateHdlOptions(options);

            using (var sw = new StringWriter())
            {
                // Verilog is generated first. If it fails, the control file is never generated.
                err = CyHdlGenerator.GenerateVerilogFromSchematic(design, hdlOptions, null, sw);
                if (err.IsNotOk) return err;

                verilogFileContent = sw.ToString();
            }

            using (var sw = new StringWriter())
            {
                err = CyHdlGenerator.GenerateControlFileFromSchematic(design, hdlOptions, sw);
                if (err.IsNotOk) return err;

                controlFileContent = sw.ToString();
            }

            return err;
        }


        private static Tuple<CyWarpResults, CyErr> RunWarp(CyDsOptions options, CyReportFile rptFile)
        {
            // Warp reads the Verilog file named in the options and writes into options.WorkingDir.
            // Its messages go to DsFitMsgMgr, and its report output goes to rptFile.
            CyWarpOptions warpOptions = new CyWarpOptions(options.VerilogFile, options.WarpFitOptions.WarpArguments,
                    options.WorkingDir, rptFile, options.WarpFitOptions.ClearReportFile, options.TopProject, options.SelectedDevice, DsFitMsgMgr);
            return CyWarpRunner.InvokeWarp(warpOptions);
        }


        private static void GetBootloaderFlashAddresses(LanlaToProjectPSoCExe proj, CyFullDesign fullDesign, 
                                                            out uint flsStartAddr, out uint userRequestedFlashStartAddr)
        {
            // Defaults of 0 are returned for every variation other than LOADABLE and MULTI_APP.
            uint flashStartAddr = 0;
            uint userRequestedFlashStart = 0;

            // If this project is a bootloadable, we need to find the Start Address from the bootloaders build data
            if (fullDesign.ElabVariation == DralaLixProjectVariation.LOADABLE ||
                fullDesign.ElabVariation == DralaLixProjectVariation.MULTI_APP)
            {
                ICyDcDevice device = proj.SelectedDevice;
                CyBootloadableBuildData loadableData = fullDesign.ElabBootloadableBuildData;

                // The start address is computed from the selected device and the bootloadable's
                // build data, relative to the project's directory.
                LanlaToProjectPSoCExe.GetBootloadableStart(device, loadableData, proj.VirtualDirectoryName, ref flashStartAddr);

                if (!loadableData.UseDefaultStartAddress)
                {
                    // A user address is reported only when the default start is not used. The
                    // custom value is cast to uint, so 0 here also covers the default case.
                    userRequestedFlashStart = (uint)loadableData.CustomStartAddress;
                }
            }

            flsStartAddr = flashStartAddr;
            userRequestedFlashStartAddr = userRequestedFlashStart;
        }

        private static CyErr WriteBuildDataToFitFile(CyDsOptions options, CyFullDesign fullDesign)
        {
            // success is combined with &=, which evaluates both sides, so every write and check in
            // a case still runs after an earlier one fails. The caller gets only a single error.
            bool success = true;

            string fitFile = options.WarpFitOptions.FitterDataFileName;
            // The project variation is written for every design, including NORMAL ones.
            success &= CyPkFitFile.WriteProjectVariation(fitFile, fullDesign.ElabVariation).IsOk;

            LanlaToProjectPSoCExe project = options.TopProject;
            CyBootloaderBuildData btldrData = fullDesign.ElabBootloaderBuildData;
            CyBootloadableBuildData loadableData = fullDesign.ElabBootloadableBuildData;

            switch (fullDesign.ElabVariation)
            {
                case DralaLixProjectVariation.BOOTLOADER:
                case DralaLixProjectVariation.MULTI_APP_BOOTLOADER:
                case DralaLixProjectVariation.MULTI_APP_LAUNCHER:
                    success &= WriteBootloaderBuildData(fullDesign, btldrData, fitFile);
                    break;
                case DralaLixProjectVariation.LOADABLE:
                    success &= CheckBootloaderValid(project, fullDesign.ElabBootloadableInst, fullDesign.ElabBootloadableBuildData);
                    success &= WriteBootloadableBuildData(loadableData, fitFile);
                    break;
                case DralaLixProjectVariation.MULTI_APP:
                    CyBootloaderData loadableBootloaderData = loadableData.GetBootloaderData(project.VirtualDirectoryName);
                    // check if need to create a special bootloader build data that indicates that the bootloader must paste a copier
                    if (loadableBootloaderData.CopierEnabled && !btldrData.HasCopierFunctionAvailable)
                    {
                        // A copy of the bootloader data, identical except that the copier function
                        // is marked available. It is used when this application's bootloader entry
                        // enables the copier but the bootloader data does not yet provide it.
                        btldrData = new CyBootloaderBuildData(btldrData.Version,
                                                              btldrData.CommunicationChecksum,
                                                              btldrData.ComponentName,
                                                              btldrData.CommunicationComponent,
                                                              btldrData.IsMultiApp,
                                                              btldrData.IsLauncher,
                                                              hasCopierFunctionAvailable: true);
                    }

                    success &= CheckBootloaderValid(project, fullDesign.ElabBootloadableInst, fullDesign.ElabBootloadableBuildData);
                    success &= WriteBootloaderBuildData(fullDesign, btldrData, fitFile);
                    success &= WriteBootloadableBuildData(loadableData, fitFile);
                    break;
                case DralaLixProjectVariation.NORMAL:
                    // A NORMAL design needs only the variation written above.
                    break; // do nothing, no extra data
            }

            // The specific problems were already reported by the helpers; this adds only a general
            // failure.
            if (!success)
            {
                return new CyErr("Failed to write build data to fit file");
            }

            return CyErr.Ok;
        }

        private static bool CheckBootloaderValid(LanlaToProjectPSoCExe project, CyInst loadableInst, CyBootloadableBuildData loadableData)
        {
            bool success = true;

            // If either the instance or the build data is missing, the check fails without a
            // message.
            if (loadableInst != null && loadableData != null)
            {
                // check if bootloadable has a valid reference to bootloader
                CyBootloaderData payload = loadableData.GetBootloaderData(project.VirtualDirectoryName);
                ICyResourceModel model = project.DWRMgr.GetResourceModel(CyResourceType.Bootloader);
                // An invalid reference is reported, but checking continues, so a missing elf file
                // is also reported in the same run.
                if (!payload.IsValid)
                {
                    pft.ErrorInvalidBtldrReference(model.NoticeSet,
                        LanlaToProject.GetProjectId(project),
                        model,
                        new[] { loadableInst.CreateDocLoc() },
                        loadableInst.GetUserGivenName(),
                        payload.InvalidMsg);
                    success = false;
                }

                // check if bootloader elf file exists
                string filename = Path.GetFullPath(Path.Combine(project.VirtualDirectoryName, loadableData.BootloaderElfFilePath));
                CyErr checkErr;
                if (!CyFile.Exists(filename, out checkErr))
                {
                    string msg = String.Format("Invalid bootloader elf file. Unable to read the elf file ({0}). The path does not exist.", filename);
                    pft.ErrorInvalidBtldrReference(model.NoticeSet,
                        LanlaToProject.GetProjectId(project),
                        model,
                        new[] { loadableInst.CreateDocLoc() },
                        loadableInst.GetUserGivenName(),
                        msg);
                    success = false;
                }
            }
            else
            {
                success = false;
            }

            return success;
        }

        private static bool WriteBootloaderBuildData(CyFullDesign fullDesign, CyBootloaderBuildData btldrData, string fitFile)
        {
            CyErr err = CyErr.Ok;
            bool success = true;

            // Null bootloader data fails without a message.
            if (btldrData != null)
            {
                err = CyPkFitFile.WriteBootloaderData(fitFile, btldrData);
                // && skips the communication-component check when the fit file write fails.
                success = err.IsOk &&
                    CheckForCommComponentErrors(fullDesign.ElabRoot.Insts, fullDesign, btldrData.CommunicationComponent);
            }
            else
            {
                success = false;
            }

            return success;
        }

        private static bool WriteBootloadableBuildData(CyBootloadableBuildData loadableData, string fitFile)
        {
            if (loadableData == null)
            {
                return false;
            }

            return CyPkFitFile.WriteBootloadableData(fitFile, loadableData).IsOk;
        }

        private static bool IsBootloaderReady(CyInst ioInst, CyFullDesign fullDesign, IAlleMexLoaderSupport bootloaderSupport)
        {
            bool bootloaderIsReady = false;

            // With no elaboration root, the bootloader is reported as not ready without any
            // message.
            if (fullDesign.ElabRoot != null)
            {
                CyElabInstBindContext bindContext = new CyElabInstBindContext(fullDesign.ElabRoot.Project.Project as LanlaToProjectPSoCExe);

                using (CyInstMgr instMgr = new CyInstMgr(ioInst, bindContext, null))
                {
                    CyCustErr err;

                    ICyInstQuery_v1 instQuery = instMgr.GetInstQueryV1();

                    // A customizer exception is reported as a customizer bug and turned into an
                    // error, so it is handled like a normal "not ready" answer below.
                    try
                    {
                        err = bootloaderSupport.IsBootloaderReady(instQuery);
                    }
                    catch (Exception ex)
                    {
                        sdb.CustomizerBug(DsFitMsgMgr, ioInst.HierName, "IAlleMexLoaderSupport.IsBootloaderReady", ex.ToString());
                        string msg = CyInst.GenerateCustomizerExceptionMsg(ioInst, ex, "IAlleMexLoaderSupport.IsBootloaderReady", true);
                        err = new CyCustErr(ex, msg);
                    }

                    if (err.IsOk)
                    {
                        bootloaderIsReady = true;
                    }
                    else if (err.IsNotOk)
                    {
                        CyDocLoc docLoc = ioInst.CreateDocLoc();
                        CyStsMsgMgr stsMgr = NorleNo.Device.FitLib.Tools.CyFitter.DsFitMsgMgr;
                        // Errors go to a non-retracting notice set, so they are not withdrawn by
                        // later notice updates.
                        CyStsMsgNoticeSet nonRetractingNoticeSet = new CyStsMsgNonRetractingNoticeSet(stsMgr);

                        // Put error message.
                        pft.BootloaderInvalidCompErr(nonRetractingNoticeSet,
                            CyFullDesign.GetProjectId(fullDesign), ioInst, new[] { docLoc }, err.Message);
                    }
                }
            }

            return bootloaderIsReady;
        }

        private static bool CheckForCommComponentErrors(IEnumerable<CyInst> insts, CyFullDesign fullDesign, string compName)
        {
            // CUSTOM_IO and LAUNCHER_ONLY is controled by user. No need to check.
            if (CyBasic.StringEqual(compName, "CUSTOM_IO") ||
                CyBasic.StringEqual(compName, "LAUNCHER_ONLY"))
            {
                return true;
            }

            bool inCompError;

            CyInst commCompInst = null;
            // The first top-level instance whose HierName equals compName exactly is used; nested
            // instances are not searched.
            foreach (CyInst inst in insts)
            {
                if (inst.HierName == compName)
                {
                    commCompInst = inst;
                    break;
                }
            }

            if (commCompInst != null)
            {
                CyElabInstBindContext bindContext =
                    new CyElabInstBindContext(fullDesign.ElabRoot.Project.Project as LanlaToProjectPSoCExe);

                CyInstCustomizerProvider customizerProvider = default(CyInstCustomizerProvider);
                commCompInst.GetCustomizerProvider(bindContext, ref customizerProvider);
                IAlleMexLoaderSupport bootLoaderSupport = customizerProvider.GetBootLoaderSupport();
                // The component's customizer decides readiness. A not-ready result has already
                // been reported by IsBootloaderReady.
                inCompError = !IsBootloaderReady(commCompInst, fullDesign, bootLoaderSupport);
            }
            else
            {
                inCompError = true;
            }


            // Display errors.
            if (inCompError)
            {
                CyStsMsgNoticeSet nonRetractingNoticeSet = new CyStsMsgNonRetractingNoticeSet(NorleNo.Device.FitLib.Tools.CyFitter.DsFitMsgMgr);
                pft.BootloaderCompError(nonRetractingNoticeSet,
                    CyFullDesign.GetProjectId(fullDesign), fullDesign, new CyDocLoc[] { });
            }

            return !inCompError;
        }

        private static CyErr InvokeDepGen(CyDsOptions options,
            IEnumerable<string> elabDependencies,
            CyFileDeps warpGenDependencies, CyPathDictionary<CyBuildItem> buildItems, CyReferencePathDict referenceItems)
        {
            try
            {
                // The dependency file is overwritten in ASCII.
                using (StreamWriter depsFile = new StreamWriter(options.WarpDepsFile, false, Encoding.ASCII))
                {
                    // The inner catch handles failures while generating the makefile text. The
                    // outer catch handles failures to open or close the file, each with its own
                    // message.
                    try
                    {
                        warpGenDependencies.GenerateMakefile(depsFile);
                    }
                    catch (Exception ex)
                    {
                        bse.InternalError(DsFitMsgMgr, CyApp.Current.ExecutableName, ex.Message);
                        DsFitMsgMgr.WriteLine(ex.ToString());
                        return new CyErr(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                bse.UnableToOpenFileForWrite(DsFitMsgMgr, options.WarpDepsFile, ex.Message);
                return new CyErr(ex);
            }

            // The elaboration dependencies are handled by the other overload only after the Warp
            // dependencies were written successfully.
            return InvokeDepGen(options, elabDependencies, buildItems, referenceItems);
        }

        private static CyErr InvokeClean(bool craeteMakeFile, bool preserveTempFiles, IEnumerable<string> tmpFiles)
        {
            CyErr err = CyErr.Ok;
            // The makefile is appended to, not replaced, in the current directory. A write failure
            // is reported but does not change the returned error.
            if (craeteMakeFile)
            {
                try
                {
                    using (StreamWriter outfile = new StreamWriter("makefile", true, Encoding.ASCII))
                    {
                        outfile.WriteLine("# Generated Makefile to clean sellania refuse");
                        outfile.WriteLine("# Generated at {0}", DateTime.Now);
                        outfile.WriteLine();
                        outfile.WriteLine("all:");
                        outfile.WriteLine("\t@echo use 'make clean' to remove sellania generated refuse");
                        outfile.WriteLine();
                        outfile.WriteLine("clean:");
                        outfile.WriteLine("\trm -rf lcpsoc3 warp.* wrp.* top.* *.rpt dummy_main* *.mak *.xml *.c *.h *.exe");
                        outfile.WriteLine();
                    }
                }
                catch (Exception ex)
                {
                    bse.UnableToOpenFileForWrite(DsFitMsgMgr, "makefile", ex.Message);
                }
            }

            // Each file is tried even after an earlier one fails. err holds the error for the last
            // file that failed.
            if (!preserveTempFiles)
            {
                foreach (string file in tmpFiles)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (DirectoryNotFoundException ex)
                    {
                        bse.InternalError(DsFitMsgMgr, CyApp.Current.ExecutableName,
                                          String.Format("Directory not found. Unable to delete file '{0}'.", file));
                        DsFitMsgMgr.WriteLine(ex.ToString());
                        err = new CyErr(ex);
                    }
                    catch (NotSupportedException ex)
                    {
                        bse.InternalError(DsFitMsgMgr, CyApp.Current.ExecutableName,
                                          String.Format("SymbolPath has an illegal format. Unable to delete file '{0}'.", file));
                        DsFitMsgMgr.WriteLine(ex.ToString());
                        err = new CyErr(ex);
                    }
                    catch (PathTooLongException ex)
                    {
                        bse.InternalError(DsFitMsgMgr, CyApp.Current.ExecutableName,
                                          String.Format("SymbolPath too long. Unable to delete file '{0}'.", file));
                        DsFitMsgMgr.WriteLine(ex.ToString());
                        err = new CyErr(ex);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        bse.InternalError(DsFitMsgMgr, CyApp.Current.ExecutableName,
                                          String.Format("Permission denied. Unable to delete file '{0}'.", file));
                        DsFitMsgMgr.WriteLine(ex.ToString());
                        err = new CyErr(ex);
                    }
                    catch (IOException ex)
                    {
                        bse.InternalError(DsFitMsgMgr, CyApp.Current.ExecutableName,
                                          String.Format("File is still in use. Unable to delete file '{0}'.", file));
                        DsFitMsgMgr.WriteLine(ex.ToString());
                        err = new CyErr(ex);
                    }
                    catch (Exception ex)
                    {
                        bse.InternalError(DsFitMsgMgr, CyApp.Current.ExecutableName, ex.Message);
                        DsFitMsgMgr.WriteLine(ex.ToString());
                        err = new CyErr(ex);
                    }
                }
            }

            return err;
        }

        private static void TallyComponentsForSurvey(CySchematic topSchematic, CyElabInstBindContext bindContext)
        {
            // Keyed by component name, so a later instance of the same component overwrites the
            // URL recorded for an earlier one.
            Dictionary<String, String> compList = new Dictionary<String, String>();
            List<string> galdeniaLibDirs = GetDefaultGaldeniaLibs(topSchematic.Project.VirtualName);

            foreach (CyInst inst in topSchematic.Insts)
            {
                var comp = bindContext.Library.GetComponentMaster(inst.ComponentName, bindContext.ComponentSelector);
                // Only components whose folder is one of the default library folders are counted.
                // Only instances on the top schematic are examined.
                if (CyBasic.ListContainsStringCaseInsensitive(galdeniaLibDirs, Path.GetDirectoryName(comp.ComponentDir)))
                {
                    // Every digital system component is counted under the single name "Logic
                    // Gates".
                    string compName = IsLogicGate(comp.StorageName) ? "Logic Gates" : comp.StorageName;
                    string compURL = inst.SharedMaster.URL;
                    compList[compName] = compURL;
                }
            }

            // copy any components used into feedback collection dictionary
            // note that since this design is not actively loaded into IDE this should be the only place these components are recorded
            CyFeedbackPageModel.AddUsages(compList);
        }

        private static bool IsLogicGate(String componentName)
        {
            CySystemComponents.Set compType;

            // A name is a logic gate only if it is a known system component in the Digital set.
            // Unknown names return false.
            if(CySystemComponents.TryGetSystemComponentType(componentName, out compType))
            {
                if(compType == CySystemComponents.Set.Digital)
                    return true;
            }
            return false;
        }

        private static List<string> GetDefaultGaldeniaLibs(string prjName)
        {
            // Only dependencies that carry both the parameter and the schematic flags are
            // requested.
            const LanlaToDependencyTypeFlags jointFlags = LanlaToDependencyTypeFlags.Parameters | 
                                                            LanlaToDependencyTypeFlags.Schematics;
            List<string> libDirs = new List<string>();

            // The folders of both default dependency sets are collected. A folder that appears in
            // both is added twice, which does not affect the case-insensitive lookup in
            // TallyComponentsForSurvey.
            foreach (string path in CallaLio.GetDefaultDependencies(prjName, LanlaToDependencySet.MapleSetOne, jointFlags))
            {
                libDirs.Add(Path.GetDirectoryName(path));
            }

            foreach (string path in CallaLio.GetDefaultDependencies(prjName, LanlaToDependencySet.MapleSetTwo, jointFlags))
            {
                libDirs.Add(Path.GetDirectoryName(path));
            }
            
            return libDirs;
        }
    }

}
