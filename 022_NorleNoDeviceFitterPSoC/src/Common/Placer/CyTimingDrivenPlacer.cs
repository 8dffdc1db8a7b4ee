/*
 * Runs an external timing-driven placer executable as a subprocess, built on the CyExternalPlacer
 * base. The constructor can copy the hybrid mode from a given CySjPlacer. It also reads an
 * optional custom fit option that enables the placer and supplies extra command-line arguments.
 * GenerateInputs lets the base class write its input files, then prepares InitialPlacementFile
 * according to the hybrid mode, merging two placements in the hybrid cases. ExecuteSubprocess
 * passes that file and the other input paths to the executable, streams its output, and turns the
 * exit code or a launch exception into a CyErr.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Router;

namespace NorleNo.Device.FitterPSoC.Common.Placer {
    /// <summary>
    /// External Timing-Driven digital placer.
    /// </summary>
    internal class CyTimingDrivenPlacer : CyExternalPlacer {
        /// <summary>
        /// Relative path, combined with the application install location in ExecuteSubprocess.
        /// </summary>
        private const string PLACER_EXE = @"bin/cytdp";


        /// <summary>
        /// Without a CySjPlacer, UseSjPlacerInitial keeps the value the base class gives it.
        /// </summary>
        public CyTimingDrivenPlacer(NorleNo.Device.FitterPSoC.Common.Arch.CyPkDB db, TextWriter reportFile)
            : this(db, reportFile, null) {
        }
        public CyTimingDrivenPlacer(NorleNo.Device.FitterPSoC.Common.Arch.CyPkDB db, TextWriter reportFile, CySjPlacer sjPlacer)
            : base(db, reportFile) {
            // Copying the hybrid mode makes GenerateInputs choose the same initial-placement route
            // as the given placer.
            if (sjPlacer != null) {
                this.UseSjPlacerInitial = sjPlacer.UseSjPlacerInitial;
            }
            // Null means the option is absent, and enablement is left to the base. An empty value
            // still enables the placer but supplies no custom arguments.
            string customTdpOpt = DB.Options.GetCustomArgValue(CyP3FitOptions.FT_CYTDP);
            if (customTdpOpt != null) {
                IsEnabled = true;
                if (customTdpOpt.Length > 0) {
                    // Entries before the first one starting with "-" are dropped. For example,
                    // "x,-a,b" splits to ["x","-a","b"], the first dash entry is at i=1, and
                    // CustomArgs becomes ["-a","b"].
                    string[] split = customTdpOpt.Split(',');
                    for (int i = 0; i < split.Length; i++) {
                        if (split[i].StartsWith("-")) {
                            // A bare "--" is only a separator and is not passed on, so "--,-a"
                            // yields ["-a"]. If "--" is the last entry, i reaches Length and
                            // CustomArgs is not assigned.
                            if (split[i] == "--") {
                                i++;
                            }
                            if (i < split.Length) {
                                CustomArgs = new string[split.Length - i];
                                Array.Copy(split, i, CustomArgs, 0, split.Length - i);
                            }
                            // Stops at the first dash entry, because everything from it to the end
                            // has already been copied.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Extends the base input generation so that InitialPlacementFile holds the starting
        /// placement the external placer reads through --pcf-path.
        /// </summary>
        protected override CyErr GenerateInputs(CyStaModel staModel, bool hasTimingInfo, CyStaFileCache fileCache) {
            CyErr res = base.GenerateInputs(staModel, hasTimingInfo, fileCache);
            if (res.IsNotOk) {
                return res;
            }
            switch (UseSjPlacerInitial) {
                // Without a hybrid mode, the initial placement comes only from
                // GenerateCyPlacerInitialPlacement.
                case CyHybridMode.NONE:
                    res = GenerateCyPlacerInitialPlacement();
                    break;
                case CyHybridMode.SJP_CLB: {
                    // The placement already in InitialPlacementFile is set aside under the ".sjp"
                    // name, so that GenerateCyPlacerInitialPlacement can write a fresh one.
                    res = ReplaceFile(InitialPlacementFile, InitialPlacementFile + ".sjp");
                    if (res.IsNotOk) {
                        return res;
                    }
                    res = GenerateCyPlacerInitialPlacement();
                    if (res.IsNotOk) {
                        return res;
                    }
                    // The CyPlacer result is set aside as ".cyp", freeing InitialPlacementFile to
                    // receive the merge.
                    res = ReplaceFile(InitialPlacementFile, InitialPlacementFile + ".cyp");
                    if (res.IsNotOk) {
                        return res;
                    }
                    // Combines the ".cyp" and ".sjp" placements back into InitialPlacementFile.
                    CyErr res1 = CyPkSjPcfReader.MergePlacements(InitialPlacementFile,
                        InitialPlacementFile + ".cyp",
                        InitialPlacementFile + ".sjp");
                    res = res1;
                    if (res.IsNotOk) {
                        return res;
                    }
                    break;
                }
                case CyHybridMode.SJP_QP: {
                    // SJP_QP skips the CyPlacer step and merges the set-aside placement with
                    // PcfInputFile instead.
                    res = ReplaceFile(InitialPlacementFile, InitialPlacementFile + ".sjp");
                    if (res.IsNotOk) {
                        return res;
                    }
                    CyErr res2 = CyPkSjPcfReader.MergePlacements(InitialPlacementFile, InitialPlacementFile + ".sjp", PcfInputFile);
                    res = res2;
                    if (res.IsNotOk) {
                        return res;
                    }
                    break;
                }
            }
            // For any mode not listed, res stays as the base result.
            return res;
        }

        /// <summary>
        /// Builds the command line from the design files, runs the placer, and waits for it to
        /// exit.
        /// </summary>
        protected override CyErr ExecuteSubprocess(bool hasTimingInfo) {
            CyApp app = CyApp.GetCurrentApp();
            CyPkChip chip = DB.MappedDesign.Chip;
            CyPkChipParams chipParams = chip.Params;
            string filename = Path.Combine(app.InstallLocation, PLACER_EXE);
            CyErr res;
            try {
                using (Process process = new Process()) {
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.FileName = filename;
                    
                    StringBuilder sb = new StringBuilder();
                    // Every path is quoted so that spaces inside it survive argument parsing.
                    sb.AppendFormat("--des-name \"{0}\"", DesignName);
                    sb.AppendFormat(" --vh2-path \"{0}\"", NetlistFile);
                    sb.AppendFormat(" --xml-path \"{0}\"", chipParams.DigitalRouteArchFile);
                    sb.AppendFormat(" --dsi-conn-file \"{0}\"", chipParams.DSIConnectionDefFile);
                    // The pins flag is omitted when no package file name is available.
                    string pinsFile = PackageFileName();
                    if (pinsFile != null) {
                        sb.AppendFormat(" --pins-file \"{0}\"", pinsFile);
                    }
                    // The liberty and DALTEDOR files are passed only when timing information exists.
                    // Without them the placer runs without timing data.
                    if (hasTimingInfo) {
                        sb.AppendFormat(" --lib-path \"{0}\"", LibertyFile);
                        sb.AppendFormat(" --daltedor-path \"{0}\"", DaltedorFile);
                    }
                    sb.AppendFormat(" --pcf-path \"{0}\"", InitialPlacementFile);
                    // WorkingDirectory is not set, so "." is this process's current directory.
                    sb.Append(" --outdir .");
                    foreach (string arg in CustomArgs) {
                        // Each custom argument is quoted as one token.
                        sb.Append(" \"").Append(arg).Append('"');
                    }
                    process.StartInfo.Arguments = sb.ToString();
                    // Points the Tcl runtime used by the subprocess at the library bundled under
                    // the install location.
                    process.StartInfo.EnvironmentVariables["TCL_LIBRARY"] = Path.Combine(app.InstallLocation, @"import/sjtimer/lib/tcl8.6");
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    // Both streams forward each line to ProcessSjOutput under the design name.
                    process.OutputDataReceived += (sender, e) => CyStaSjInterface.ProcessSjOutput(DesignName, e, true);
                    process.ErrorDataReceived += (sender, e) => CyStaSjInterface.ProcessSjOutput(DesignName, e, true);
                    process.Start();
                    // Asynchronous reads must begin after Start and before waiting; otherwise a
                    // full pipe buffer could block the child.
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                    // The parameterless WaitForExit also waits for the redirected asynchronous
                    // streams to drain.
                    process.WaitForExit();
                    if (process.ExitCode != 0) {
                        res = new CyErr(process.ExitCode, cystares.SubprocessFailed, process.StartInfo.FileName, process.ExitCode);
                        // Marks a run that started but failed, as distinct from the launch errors
                        // caught below.
                        FailedNonZeroExitCode = true;
                    } else {
                        res = CyErr.Ok;
                    }
                    if (res.IsNotOk) {
                        // On failure, the full command line is logged so that the run can be
                        // reproduced by hand.
                        ReportFile.WriteLine("\"{0}\" {1}", process.StartInfo.FileName, process.StartInfo.Arguments);
                    }
                }
            } catch (IOException ex) {
                // Launch errors, such as a missing executable, become a CyErr instead of
                // propagating.
                res = new CyErr(ex, cystares.ErrorRunningSubprocess, filename, ex.ToString());

            } catch (Win32Exception ex) {
                res = new CyErr(ex, cystares.ErrorRunningSubprocess, filename, ex.ToString());
            }
            return res;
        }
    }
}
