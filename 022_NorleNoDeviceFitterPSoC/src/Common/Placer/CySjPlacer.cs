/*
 * Runs the external sjplacer executable as the placement step and hands its output files to the
 * rest of the fitter. The constructor decides whether the placer is enabled and whether a fallback
 * placer exists, and it reads the hybrid mode from a comma-separated custom option.
 * ExecuteSubprocess builds the command line from chip parameters, runs the process and records its
 * exit status. ReadOutputs then picks which output file to use by the same hybrid mode.
 * HasFallback decides whether tool output is printed as it arrives and whether the placement log
 * is copied into the report.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using static NorleNo.Device.FitLib.Tools.CyFitter;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.P35.Mapped;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    internal abstract class CySjPlacer : CyExternalPlacer
    {
        internal const string OPTION_INITIAL = "initial";
        internal const string OPTION_FORCE = "force";
        internal const string OPTION_CLBPACK = "clbpack";
        const string PCF_TIMING_SUFFIX = "_timing.pcf";
        const string SJPLACER_EXE = "bin/sjplacer.exe";
        /// <summary>
        /// This exit code's buffered output is not replayed, even when a fallback exists.
        /// </summary>
        internal const int EXIT_CODE_PACKER_FAILED = 11;

        /// <summary>
        /// Starts true when CyP3Placer supports the device, and the "force" option clears it. While
        /// it is true, tool output is buffered and shown only for some failures, and the .plc_log
        /// is not copied.
        /// </summary>
        bool HasFallback
        {
            get;
            set;
        }

        public CySjPlacer(CyPkDB db, TextWriter reportFile)
            : base(db, reportFile)
        {
            // chip advanced parameters
            CyPkChipParams chipParams = db.MappedDesign.Chip.Params;
            // HasFallback is set before option parsing so that a later "force" can clear it.
            HasFallback = CyP3Placer.SupportsDevice(db.MappedDesign.Chip.DeviceNode);
            // If these are empty, then this part doesn't support the sjPlacer
            if (String.IsNullOrEmpty(chipParams.DigitalRouteArchFile) || String.IsNullOrEmpty(chipParams.SJPlacerArchFile))
            {
                IsEnabled = false;
                return;
            }
            // Otherwise the placer is disabled only when the FT_CYP custom option is set.
            IsEnabled = !DB.Options.IsCustomArgSet((CyOptions.CustomOption)CyP3FitOptions.FT_CYP);

            // Process the FT_SJP ("place sj options")
            string placeSJOptions = DB.Options.GetCustomArgValue((CyOptions.CustomOption)CyP3FitOptions.FT_SJP);
            if (!String.IsNullOrEmpty(placeSJOptions))
            {
                // Words are read left to right: "initial" selects SJP_QP, "clbpack" selects
                // SJP_CLB (the later one wins), "force" clears HasFallback, and unknown words are
                // ignored. The first word starting with "-" ends parsing, and it plus everything
                // after it become CustomArgs, with a leading "--" dropped. For example
                // "force,--,-x,y" gives CustomArgs ["-x","y"], and a trailing "--" leaves
                // CustomArgs unchanged.
                var opts = placeSJOptions.Split(',');
                for (int i = 0; i < opts.Length; i++)
                {
                    if (opts[i].StartsWith("-"))
                    {
                        if (opts[i] == "--")
                        {
                            i++;
                        }
                        if (i >= opts.Length)
                        {
                            break;
                        }
                        // Skip the -- and any other options, copy out the rest
                        CustomArgs  = new string[opts.Length - i];
                        System.Array.Copy(opts, i, CustomArgs, 0, opts.Length - i);
                        break;
                    }

                    if (opts[i] == OPTION_INITIAL)
                    {
                        UseSjPlacerInitial = CyExternalPlacer.CyHybridMode.SJP_QP;
                    }
                    else if (opts[i] == OPTION_CLBPACK)
                    {
                        UseSjPlacerInitial = CyExternalPlacer.CyHybridMode.SJP_CLB;
                    }
                    else if (opts[i] == OPTION_FORCE)
                    {
                        HasFallback = false;
                    }
                }
            }
        }

        protected override CyErr GenerateInputs(CyStaModel staModel, bool hasTimingInfo, CyStaFileCache fileCache)
        {
            CyErr err = base.GenerateInputs(staModel, hasTimingInfo, fileCache);
            return err;
        }

        protected override CyErr ExecuteSubprocess(bool hasTimingInfo)
        {
            CyApp cyApp = CyApp.GetCurrentApp();
            // The executable is found under the install location, while the outputs and log are
            // written relative to the working directory (--outdir .).
            var sjplacerExe = Path.Combine(cyApp.InstallLocation, SJPLACER_EXE);

            string projName = DesignName + PCF_TIMING_SUFFIX;
            // Deletes the old timing PCF and PCF output first, so ReadOutputs cannot read files
            // left by an earlier run.
            CyFile.Delete(projName);
            CyFile.Delete(PcfOutputFile); // clean up old run

            CyErr err;
            try
            {
                var sjplacerTimer = new CyProfTimer("Timing Driven Placement");
                using (var sjplacerProcess = new Process())
                {
                    sjplacerProcess.StartInfo.UseShellExecute = false;
                    sjplacerProcess.StartInfo.FileName = sjplacerExe;
                    var args = new StringBuilder();
                    CyPkChipParams chipParams = DB.MappedDesign.Chip.Params;

                    args.AppendFormat("--proj-name \"{0}\"", DesignName);
                    args.AppendFormat(" --netlist-vh2 \"{0}\"", NetlistFile);
                    args.AppendFormat(" --arch {0}", chipParams.SJPlacerArchName);
                    args.AppendFormat(" --arch-file \"{0}\"", chipParams.SJPlacerArchFile);
                    args.AppendFormat(" --ip-file \"{0}\"", chipParams.IpBlocksFile);
                    args.AppendFormat(" --rrg-file \"{0}\"", chipParams.DigitalRouteArchFile);
                    // Optional files are passed only when set; for --drq-file the trigger file
                    // wins over the DMA file.
                    if (!string.IsNullOrEmpty(chipParams.IRQConnectionDefFile))
                    {
                        args.AppendFormat(" --irq-file \"{0}\"", chipParams.IRQConnectionDefFile);
                    }
                    if (!string.IsNullOrEmpty(chipParams.TriggerConnectionDefFile))
                    {
                        args.AppendFormat(" --drq-file \"{0}\"", chipParams.TriggerConnectionDefFile);
                    }
                    else if (!string.IsNullOrEmpty(chipParams.DMAConnectionDefFile))
                    {
                        args.AppendFormat(" --drq-file \"{0}\"", chipParams.DMAConnectionDefFile);
                    }
                    args.AppendFormat(" --dsi-conn-file \"{0}\"", chipParams.DSIConnectionDefFile);

                    var packageFileName = PackageFileName();
                    if ( packageFileName != null )
                    {
                        args.AppendFormat(" --pins-file \"{0}\"", packageFileName);
                    }

                    // Liberty and DALTEDOR files are passed only when timing data exists, which makes
                    // placement timing-driven.
                    if (hasTimingInfo)
                    {
                        args.AppendFormat(" --lib-file \"{0}\"", LibertyFile);
                        args.AppendFormat(" --daltedor-file \"{0}\"", DaltedorFile);
                    }

                    args.AppendFormat(" --io-pcf \"{0}\"", PcfInputFile);

                    args.Append(" --outdir .");

                    // CLB mode asks for packing only and QP mode adds -g; NONE adds nothing.
                    switch(UseSjPlacerInitial)
                    {
                        case CyHybridMode.SJP_CLB:
                            args.Append(" --pack_only");
                            break;
                        case CyHybridMode.SJP_QP:
                            args.Append(" -g");
                            break;
                    }

                    foreach (var arg in CustomArgs)
                    {
                        // Each custom argument is wrapped in double quotes without escaping any
                        // quotes inside it.
                        args.Append(" \"").Append(arg).Append('"');
                    }

                    sjplacerProcess.StartInfo.Arguments = args.ToString();
                    // passing Tcl tools itself
                    sjplacerProcess.StartInfo.EnvironmentVariables["TCL_LIBRARY"] = Path.Combine(cyApp.InstallLocation, @"import/sjtimer/lib/tcl8.6");
                    sjplacerProcess.StartInfo.RedirectStandardOutput = true;
                    sjplacerProcess.StartInfo.RedirectStandardError = true;

                    object outLinesLock = new object();
                    List<DataReceivedEventArgs> outLines = new List<DataReceivedEventArgs>();
                    // Without a fallback, each line is reported as it arrives. With a fallback,
                    // lines are buffered under a lock, because the stdout and stderr events can
                    // fire on different threads.
                    if (!HasFallback)
                    {
                        sjplacerProcess.OutputDataReceived += (sender, e) => CyStaSjInterface.ProcessSjOutput(DesignName, e, true);
                        sjplacerProcess.ErrorDataReceived += (sender, e) => CyStaSjInterface.ProcessSjOutput(DesignName, e, true);
                    }
                    else
                    {
                        sjplacerProcess.OutputDataReceived += (sender, e) => { lock (outLinesLock) { outLines.Add(e); } };
                        sjplacerProcess.ErrorDataReceived += (sender, e) => { lock (outLinesLock) { outLines.Add(e); } };
                    }

                    sjplacerProcess.Start();
                    sjplacerProcess.BeginOutputReadLine();
                    sjplacerProcess.BeginErrorReadLine();
                    // The parameterless WaitForExit also waits for the redirected async output to
                    // finish before returning.
                    sjplacerProcess.WaitForExit();

                    sjplacerTimer.Stop(DB.Options.VerboseLevel >= 4);

                    if (sjplacerProcess.ExitCode != 0)
                    {
                        // Buffered lines are replayed only when a fallback exists and the exit
                        // code is not the packer failure code; otherwise they are dropped.
                        if (HasFallback && sjplacerProcess.ExitCode != EXIT_CODE_PACKER_FAILED)
                        {
                            // Only write sjPlacer output if failing PSoC 4 or PSoC 3 6.1/6.2
                            foreach (var line in outLines)
                            {
                                CyStaSjInterface.ProcessSjOutput(DesignName, line, true);
                            }
                        }
                        // The error number is the absolute exit code, so an exit code of -1
                        // becomes 1.
                        err = new CyErr(Math.Abs(sjplacerProcess.ExitCode), cystares.SubprocessFailed, sjplacerProcess.StartInfo.FileName, sjplacerProcess.ExitCode);
                        // Set the flag so that we can decide whether or not we need to produce the PCF file.
                        FailedNonZeroExitCode = true;
                    }
                    else
                    {
                        err = CyErr.Ok;
                    }

                    if (err.IsNotOk)
                    {
                        // On failure, the report gets the exact command line.
                        ReportFile.WriteLine("\"{0}\" {1}", sjplacerProcess.StartInfo.FileName, sjplacerProcess.StartInfo.Arguments);
                    }

                    // copy the log file (relative to the working directory):
                    var logFile = new FileInfo(DesignName + ".plc_log");
                    // The log is copied inside a bookmark section only when there is no fallback
                    // and the file exists and is non-empty.
                    if (!HasFallback && logFile.Exists && logFile.Length != 0)
                    {
                        var writer = new CyBookmarkWriter(ReportFile);
                        writer.WriteStart("Detailed placement messages");
                        using (StreamReader logReader = logFile.OpenText())
                        {
                            string line;
                            while ((line = logReader.ReadLine()) != null)
                            {
                                ReportFile.WriteLine(line);
                            }
                        }
                        writer.WriteEnd();
                    }
                }
            }
            catch (IOException e)
            {
                // Failure to start or run the process becomes an ErrorRunningSubprocess result
                // instead of an exception.
                err = new CyErr(e, cystares.ErrorRunningSubprocess, sjplacerExe, e.ToString());
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                err = new CyErr(e, cystares.ErrorRunningSubprocess, sjplacerExe, e.ToString());
            }

            return err;
        }


        public override CyErr ReadOutputs()
        {
            CyErr err = CyErr.Ok;
            string pcfTimingPathName = DesignName + PCF_TIMING_SUFFIX;
            // NONE copies the timing PCF over PcfOutputFile if it exists, then reads outputs
            // through the base class. SJP_CLB makes the .pack file the initial placement, and
            // SJP_QP converts the timing PCF into a hint file at InitialPlacementFile.
            switch (UseSjPlacerInitial)
            {
                case CyHybridMode.NONE:
                {
                    // If the existence check itself fails, the base read still runs and its result
                    // overwrites err.
                    if (CyFile.Exists(pcfTimingPathName, out err) && err.IsOk)
                    {
                        err = ReplaceFile(pcfTimingPathName, PcfOutputFile);
                        if (err.IsNotOk)
                        {
                            return err;
                        }
                    }
                    err = base.ReadOutputs();
                    break;
                }
                case CyHybridMode.SJP_CLB:
                    err = ReplaceFile(DesignName + ".pack", InitialPlacementFile);
                    break;

                case CyHybridMode.SJP_QP:
                    err = CyPkSjPcfReader.ChangeToHint(pcfTimingPathName, InitialPlacementFile);
                    break;
            }
            return err;
        }

        /// <summary>
        /// Runs the output path without the external tool. It backs up any existing PcfOutputFile
        /// to .bak, writes a fresh timing PCF with CyPkSjPcf, then runs ReadOutputs as if sjplacer
        /// had produced it, following whatever hybrid mode is set.
        /// </summary>
        public CyErr PcfTest(CyStaFileCache fileCache)
        {
            CyErr err;
            try
            {
                if (File.Exists(PcfOutputFile))
                {
                    string bak = PcfOutputFile + ".bak";
                    // The old backup is deleted first because File.Move throws if the destination
                    // already exists.
                    File.Delete(bak);
                    File.Move(PcfOutputFile, bak);
                }
                string pcfTimingPathName = DesignName + PCF_TIMING_SUFFIX;
                File.Delete(pcfTimingPathName);
                CyPkSjPcf pcf = new CyPkSjPcf(DB, true);
                if ((err = pcf.GeneratePcf(pcfTimingPathName, fileCache)).IsNotOk)
                {
                    return err;
                }
                err = ReadOutputs();
                if (err.IsOk)
                {
                    DsFitMsgMgr.WriteLine("PCF test passed");
                }
            }
            catch (IOException e)
            {
                // Only IOException is turned into an error result; other exceptions propagate.
                err = new CyErr(e);
            }
            return err;
        }
    }
}
