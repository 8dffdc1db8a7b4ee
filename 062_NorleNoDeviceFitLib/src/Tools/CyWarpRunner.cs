// Written from its callers (absent from the first commit): runs synthesis (the warp program in the
// install's warp/bin folder) on the design's Verilog file. Synthesis writes the design's netlist
// (<design>.vh2) to the working folder and its dependencies to cywarpdeps.mak there
// ("target: file file ..." lines); its output goes to the report. The other files it leaves in the
// working folder are its temporary files, which the build's cleanup deletes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Device.FitLib.Tools
{
    /// <summary>What a synthesis run is given.</summary>
    public class CyWarpOptions
    {
        public CyWarpOptions(string verilogFile, string[] warpArguments, string workingDir, CyReportFile rptFile,
            bool clearReportFile, LanlaToProjectPSoCExe topProject, ICyDcDevice device, CyStsMsgMgr msgMgr)
        {
            VerilogFile = verilogFile;
            WarpArguments = warpArguments;
            WorkingDir = workingDir;
            ReportFile = rptFile;
            ClearReportFile = clearReportFile;
            TopProject = topProject;
            Device = device;
            MsgMgr = msgMgr;
        }

        public string VerilogFile { get; private set; }
        public string[] WarpArguments { get; private set; }
        public string WorkingDir { get; private set; }
        public CyReportFile ReportFile { get; private set; }
        public bool ClearReportFile { get; private set; }
        public LanlaToProjectPSoCExe TopProject { get; private set; }
        public ICyDcDevice Device { get; private set; }
        public CyStsMsgMgr MsgMgr { get; private set; }
    }

    /// <summary>What a synthesis run made: the files the design depends on and the files it left to delete.</summary>
    public class CyWarpResults
    {
        public CyWarpResults(CyFileDeps generatedDependencies, IEnumerable<string> tempFiles)
        {
            GeneratedDependencies = generatedDependencies;
            TempFiles = tempFiles.ToList();
        }

        /// <summary>The rules of synthesis's dependency file: each file it made and the files it read for it.</summary>
        public CyFileDeps GeneratedDependencies { get; private set; }
        public IList<string> TempFiles { get; private set; }
    }

    public static class CyWarpRunner
    {
        public const string DEPS_FILE = "cywarpdeps.mak";

        /// <summary>The synthesis folder of the install.</summary>
        public static string WarpDir
        {
            get { return Path.Combine(CyApp.GetCurrentApp().InstallLocation, "warp"); }
        }

        /// <summary>Runs synthesis in the working folder; a failed run is the error (its exit code).</summary>
        public static Tuple<CyWarpResults, CyErr> InvokeWarp(CyWarpOptions options)
        {
            string exe = Path.Combine(Path.Combine(WarpDir, "bin"), "warp.exe");
            TextWriter rpt = options.ReportFile.ReportFileStream;
            string dir = string.IsNullOrEmpty(options.WorkingDir) ? Environment.CurrentDirectory : options.WorkingDir;
            var before = (Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0]).ToDictionary(f => f, File.GetLastWriteTimeUtc);
            CyErr err = CyErr.Ok;
            try
            {
                using (Process proc = new Process())
                {
                    proc.StartInfo.FileName = exe;
                    proc.StartInfo.Arguments = string.Join(" ", options.WarpArguments.Select(Quote));
                    proc.StartInfo.WorkingDirectory = options.WorkingDir;
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.RedirectStandardError = true;
                    rpt.WriteLine("\"{0}\" {1}", exe, proc.StartInfo.Arguments);
                    object gate = new object();
                    DataReceivedEventHandler copy = (s, e) => { if (e.Data != null) lock (gate) rpt.WriteLine(e.Data); };
                    proc.OutputDataReceived += copy;
                    proc.ErrorDataReceived += copy;
                    proc.Start();
                    proc.BeginOutputReadLine();
                    proc.BeginErrorReadLine();
                    proc.WaitForExit();
                    if (proc.ExitCode != 0)
                        err = new CyErr(proc.ExitCode, "Synthesis of '{0}' failed ({1}).", options.VerilogFile, proc.ExitCode);
                }
            }
            catch (Exception e)
            {
                err = new CyErr(e, "Unable to run '{0}': {1}", exe, e.Message);
            }
            if (err.IsNotOk && options.MsgMgr != null)
                options.MsgMgr.WriteLine(err.Message);
            // What synthesis wrote beside its results (its dependency file and the targets of its rules) is the build's to delete.
            CyFileDeps rules = ReadRules(Path.Combine(dir, DEPS_FILE), dir);
            var results = new HashSet<string>(rules.Targets.Concat(new[] { Path.Combine(dir, DEPS_FILE), options.ReportFile.FileName })
                .Select(Path.GetFullPath), StringComparer.OrdinalIgnoreCase);
            DateTime written;
            var tempFiles = (Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0]).Where(f => !results.Contains(Path.GetFullPath(f)) &&
                (!before.TryGetValue(f, out written) || written != File.GetLastWriteTimeUtc(f))).ToList();
            return Tuple.Create(new CyWarpResults(rules, tempFiles), err);
        }

        private static string Quote(string arg)
        {
            return arg.Length == 0 || arg.Any(char.IsWhiteSpace) ? "\"" + arg + "\"" : arg;
        }

        /// <summary>The files after the colons of a makefile's rules ("\" at an end of line goes on); none without the file.</summary>
        public static IEnumerable<string> ReadDependencies(string depsFile)
        {
            CyFileDeps rules = ReadRules(depsFile, string.Empty);
            return rules.Targets.SelectMany(rules.GetDependencies).Distinct().ToList();
        }

        /// <summary>A makefile's rules (target: the files after its colon; "\" at an end of line goes on), relative paths from the anchor; none without the file.</summary>
        public static CyFileDeps ReadRules(string depsFile, string anchorPath)
        {
            var rules = new CyFileDeps(anchorPath);
            if (!File.Exists(depsFile))
                return rules;
            string text = File.ReadAllText(depsFile).Replace("\\\r\n", " ").Replace("\\\n", " ");
            foreach (string line in text.Split('\n').Where(l => l.Contains(':')))
            {
                rules.Add(line.Substring(0, line.IndexOf(':')).Trim(), line.Substring(line.IndexOf(':') + 1)
                    .Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries));
            }
            return rules;
        }
    }
}
