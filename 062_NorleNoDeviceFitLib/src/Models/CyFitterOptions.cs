// Written from its callers (absent from the first commit): the command line of a fitter program
// (022's front end, whose CyDsOptions adds its phases, and 033's cyfmfitter): the project it builds,
// the folder it works in and the files it writes there, named after the project, and the help.
//   -p <project file>    the project (or -.fftprj=<project file>)
//   -w <folder>          where the generated files go (the current folder by default)
//   -%c                  keep the intermediate files
//   -h, --help           the options; -.fhelp the internal (-.f) options; -.fwarpdir the synthesis folder
using System;
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Device.FitLib.Models
{
    public class CyFitterOptions
    {
        /// <summary>The options of the fitter library's own module ("ft").</summary>
        public class CustomOptions : CyOptions.CustomOption
        {
            protected CustomOptions(string module, string arg, string desc, string extraArgName)
                : base(module, arg, desc, extraArgName) { }

            public static readonly CustomOptions FT_PRJ = new CustomOptions("ft", "prj", "The project file to build.", "file");
            public static readonly CustomOptions FT_NO_PRJ = new CustomOptions("ft", "noprj", "Run without a project.", string.Empty);
        }

        protected CyStsMsgMgr m_messageManager;

        public CyFitterOptions(IList<string> args)
        {
            AllArguments = args;
        }

        /// <summary>Options for building the project, as the IDE's build makes them.</summary>
        public CyFitterOptions(LanlaToProjectPSoCExe exeProj, string workingDir)
        {
            AllArguments = new string[0];
            InitDefaults();
            IsValid = true;
            TopProject = exeProj;
            ProjectFile = exeProj.CanonicalName;
            WorkingDir = workingDir;
        }

        public IList<string> AllArguments { get; private set; }
        public bool IsValid { get; protected set; }
        public bool WantHelp { get; protected set; }
        public bool WantInternalHelp { get; protected set; }
        public bool PrintGaldeniaDir { get; protected set; }
        /// <summary>Whether the run goes past printing what was asked for.</summary>
        public bool AllowProcessing { get { return IsValid && !WantHelp && !WantInternalHelp && !PrintGaldeniaDir; } }
        public bool PreserveTempFiles { get; protected set; }
        public string ProjectFile { get; protected set; }
        public string WorkingDir { get; protected set; }
        public LanlaToProjectPSoCExe TopProject { get; protected set; }
        public ICyDcDevice SelectedDevice { get; protected set; }
        public string PdlPath { get; protected set; }
        public string VerilogFile { get; protected set; }
        public string ReportFile { get; protected set; }
        public string FitterDataFile { get; protected set; }
        public string ControlFile { get; protected set; }
        /// <summary>Whether the clean phase writes a makefile that deletes what the build made (none by default).</summary>
        public bool CreateMakeClean { get; protected set; }

        /// <summary>Reads the arguments; false when they stop the run (the fault is reported to output).</summary>
        public static bool Create(TextWriter output, IList<string> args, out CyFitterOptions options)
        {
            options = new CyFitterOptions(args);
            if (!options.Initialize(output))
            {
                return false;
            }
            if (options.WantHelp)
            {
                PrintOptions(output);
            }
            if (options.WantInternalHelp)
            {
                PrintInternalOptions(output);
            }
            return options.AllowProcessing;
        }

        public bool Initialize(TextWriter output)
        {
            InitDefaults();
            IsValid = true;
            PopulateArgs(output);
            if (IsValid && AllowProcessing && ProjectFile == null)
            {
                output.WriteLine("No project file given (-p <project file>).");
                IsValid = false;
            }
            if (ProjectFile != null)
            {
                // The report is written from the start of the run, before the project is opened.
                ReportFile = CyOptions.GetPath(WorkingDir, Path.GetFileNameWithoutExtension(ProjectFile) + ".rpt");
            }
            return IsValid;
        }

        /// <summary>Opens the project and takes its device and file names; false (reported) when that fails.</summary>
        public bool ProcessProject()
        {
            m_messageManager = m_messageManager ?? CyApp.CurrentMsgMgr;
            if (TopProject == null)
            {
                LanlaToPrjFactory factory = LanlaToPrjFactory.GetAppPlugin() ?? new LanlaToPrjFactory();
                CyRsltOrErr<LanlaToProject> prj = factory.GetProjectInstance(ProjectFile, false);
                if (prj.IsNotOk || !(prj.Value is LanlaToProjectPSoCExe))
                {
                    m_messageManager.WriteLine("Unable to open the project '{0}': {1}", ProjectFile,
                        prj.IsNotOk ? prj.Error.Message : "no design project");
                    IsValid = false;
                    return false;
                }
                TopProject = (LanlaToProjectPSoCExe)prj.Value;
            }
            // Checked before the options are taken from the project: a fitter's own options build its arguments from the device.
            if (TopProject.SelectedDevice == null)
            {
                m_messageManager.WriteLine("The project '{0}' selects no known device.", ProjectFile);
                IsValid = false;
                return false;
            }
            InitFromProject();
            return IsValid;
        }

        /// <summary>Takes the device and names the files after the project, in the working folder.</summary>
        protected virtual void InitFromProject()
        {
            SelectedDevice = TopProject.SelectedDevice;
            PdlPath = TopProject.PdlPath;
            string name = Path.GetFileNameWithoutExtension(TopProject.CanonicalName);
            VerilogFile = CyOptions.GetPath(WorkingDir, name + ".v");
            ReportFile = CyOptions.GetPath(WorkingDir, name + ".rpt");
            FitterDataFile = CyOptions.GetPath(WorkingDir, name + ".cyfit");
            ControlFile = CyOptions.GetPath(WorkingDir, name + ".ctl");
        }

        protected virtual void InitDefaults()
        {
            WorkingDir = Environment.CurrentDirectory;
        }

        protected virtual void PopulateArgs(TextWriter output)
        {
            for (int i = 0; i < AllArguments.Count; i++)
                StoreArg(ref i, output);
        }

        /// <summary>Takes the argument at idx (and the value after it, moving idx on); an unknown one makes the options invalid.</summary>
        protected virtual void StoreArg(ref int idx, TextWriter output)
        {
            string arg = AllArguments[idx];
            string prj = CustomOptions.FT_PRJ.Switch + "=";
            if ((arg == "-p" || arg == "-w") && idx + 1 < AllArguments.Count)
            {
                if (arg == "-p")
                    ProjectFile = AllArguments[++idx];
                else
                    WorkingDir = AllArguments[++idx];
            }
            else if (arg.StartsWith(prj))
                ProjectFile = arg.Substring(prj.Length);
            else if (arg == "-h" || arg == "--help")
                WantHelp = true;
            else if (arg == CyOptions.PREFIX + "help")
                WantInternalHelp = true;
            else if (arg == CyOptions.PREFIX + "warpdir")
                PrintGaldeniaDir = true;
            else if (arg == "-%c")
                PreserveTempFiles = true;
            else
            {
                output.WriteLine("Unknown argument '{0}'.", arg);
                PrintOptions(output);
                IsValid = false;
            }
        }

        public static void PrintOptions(TextWriter output)
        {
            output.WriteLine("Options:");
            output.WriteLine("  -p <project file>   the project to build");
            output.WriteLine("  -w <folder>         where the generated files go (default: the current folder)");
            output.WriteLine("  -%c                 keep the intermediate files");
            output.WriteLine("  -h, --help          this help; -.fhelp the internal options; -.fwarpdir the synthesis folder");
        }

        public static void PrintInternalOptions(TextWriter output)
        {
            output.WriteLine("Internal options:");
            output.WriteLine(CustomOptions.AllOptionsHelp());
        }
    }
}
