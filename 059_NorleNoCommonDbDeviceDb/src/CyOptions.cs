// Written from its callers (part 022's fitter, mapper, placer, analog router and bitstream verifier):
// the command line of synthesis and fitting, as the fitter front end builds it ("-d <part>", the
// design's source files, "-.f<module><name>[=value]" options) and the file names the fitter derives
// from the design's base name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace NorleNo.Common.Db.DeviceDb.Arch
{
    public class CyOptions
    {
        /// <summary>The levels of "-v&lt;n&gt;": the higher, the more the fitter writes to its report.</summary>
        public static class CyVerboseLevel
        {
            public const int Level0 = 0, Level1 = 1, Level2 = 2, Level3 = 3, Level4 = 4, Level5 = 5, Level6 = 6;
        }

        /// <summary>An option of a module, written "-.f" + module + argument, with "=value" when it takes one.</summary>
        public class CustomOption
        {
            private static readonly List<CustomOption> s_all = new List<CustomOption>();

            protected CustomOption(string module, string arg, string desc, string extraArgName)
            {
                Module = module;
                Argument = arg;
                Description = desc;
                ExtraArgName = extraArgName ?? string.Empty;
                lock (s_all)
                {
                    s_all.Add(this);
                }
            }

            public string Module { get; private set; }
            public string Argument { get; private set; }
            public string Description { get; private set; }
            /// <summary>The name of the value in the help text; empty for a plain switch.</summary>
            public string ExtraArgName { get; private set; }
            public string Switch { get { return PREFIX + Module + Argument; } }

            /// <summary>The help line: the switch (with its value's name) and the description.</summary>
            public override string ToString()
            {
                string sw = ExtraArgName.Length == 0 ? Switch : Switch + "=<" + ExtraArgName + ">";
                return string.Format("  {0,-32} {1}", sw, Description);
            }

            /// <summary>The help of every option made so far, one a line, by module and name.</summary>
            public static string AllOptionsHelp()
            {
                lock (s_all)
                {
                    return string.Join(Environment.NewLine,
                        s_all.OrderBy(o => o.Module).ThenBy(o => o.Argument, StringComparer.Ordinal).Select(o => o.ToString()));
                }
            }
        }

        public const string PREFIX = "-.f";

        private readonly string[] m_args;
        private readonly List<string> m_sourceFiles = new List<string>();
        private readonly List<string> m_custom = new List<string>();

        /// <summary>Reads the arguments; the device is the default one unless "-d" names another.</summary>
        public CyOptions(string[] args, string defaultDevice, string workingDir)
        {
            m_args = args ?? new string[0];
            DeviceName = defaultDevice;
            WorkingDir = workingDir ?? string.Empty;
            DefOptLevel = 2;
            for (int i = 0; i < m_args.Length; i++)
            {
                string arg = m_args[i];
                if (arg.StartsWith(PREFIX))
                    m_custom.Add(arg);
                else if (arg == "-d" || arg == "-D")
                    DeviceName = i + 1 < m_args.Length ? m_args[++i] : null;
                else if (arg.StartsWith("-d") || arg.StartsWith("-D"))
                    DeviceName = arg.Substring(2);
                else if (arg == "-p")
                    ++i;
                else if (arg == "-h" || arg == "-help" || arg == "--help" || arg == "-?")
                    WantHelp = true;
                else if (arg == "-q")
                    Quiet = true;
                else if (arg == "-c")
                    ClearReportFile = true;
                else if (arg == "-%c")
                    PreserveTempFiles = true;
                else if (arg.StartsWith("-v") && arg.Length > 2 && char.IsDigit(arg[2]))
                    VerboseLevel = int.Parse(arg.Substring(2));
                else if (arg.StartsWith("-o") && arg.Length > 2 && char.IsDigit(arg[2]))
                    DefOptLevel = int.Parse(arg.Substring(2));
                else if (!arg.StartsWith("-"))
                    m_sourceFiles.Add(arg);
            }
            if (m_sourceFiles.Count > 0)
                BaseFileName = Path.GetFileNameWithoutExtension(m_sourceFiles.FirstOrDefault(f => f.EndsWith(".vh2")) ?? m_sourceFiles[0]);
            PrintDebug = VerboseLevel >= CyVerboseLevel.Level5;
        }

        /// <summary>The file in the folder (the name alone when no folder is given).</summary>
        public static string GetPath(string dir, string name)
        {
            return string.IsNullOrEmpty(dir) ? name : Path.Combine(dir, name);
        }

        public string[] ArgArray { get { return m_args; } }
        public int ArgCount { get { return m_args.Length; } }
        public string GetArg(int idx) { return m_args[idx]; }
        /// <summary>What is handed on to synthesis: every argument.</summary>
        public string[] WarpArguments { get { return m_args; } }

        public string WorkingDir { get; private set; }
        public string DeviceName { get; private set; }
        public IList<string> SourceFiles { get { return m_sourceFiles; } }
        /// <summary>The design's name: its netlist (or first source) file's name without extension; null without one.</summary>
        public string BaseFileName { get; private set; }
        public bool WantHelp { get; private set; }
        public bool Quiet { get; private set; }
        public bool ClearReportFile { get; private set; }
        public bool PreserveTempFiles { get; private set; }
        public int VerboseLevel { get; private set; }
        public int DefOptLevel { get; private set; }
        public bool PrintDebug { get; private set; }

        public string ReportFileName { get { return FileName(".rpt"); } }
        public string FitterDataFileName { get { return FileName(".cyfit"); } }
        /// <summary>The synthesized netlist the fitter reads: the .vh2 source given, else the design's.</summary>
        public string Vh2FileName { get { return m_sourceFiles.FirstOrDefault(f => f.EndsWith(".vh2")) ?? FileName(".vh2"); } }
        public string ControlFileName { get { return FileName(".ctl"); } }
        public string AnalogngspiceFileName { get { return FileName("_ngspice.cir"); } }
        public string AnalogLTspiceFileName { get { return FileName("_ltspice.cir"); } }
        public string DebugFileName(string tag) { return FileName("_" + tag + ".dbg"); }

        private string FileName(string suffix)
        {
            return BaseFileName == null ? null : GetPath(WorkingDir, BaseFileName + suffix);
        }

        public bool IsCustomArgSet(CustomOption option)
        {
            return FindCustom(option.Module, option.Argument) != null;
        }

        /// <summary>The option's value (the last one given; empty for a switch given without one); null when it is not given.</summary>
        public string GetCustomArgValue(CustomOption option)
        {
            string arg = FindCustom(option.Module, option.Argument);
            if (arg == null)
                return null;
            int eq = arg.IndexOf('=');
            return eq < 0 ? string.Empty : arg.Substring(eq + 1);
        }

        /// <summary>The text after "-.f" + module + prefix of the last such argument; null when none is given.</summary>
        public string GetModuleArg(string module, string prefix)
        {
            string head = PREFIX + module + prefix;
            string arg = m_custom.LastOrDefault(a => a.StartsWith(head));
            return arg == null ? null : arg.Substring(head.Length);
        }

        private string FindCustom(string module, string name)
        {
            string head = PREFIX + module + name;
            return m_custom.LastOrDefault(a => a == head || a.StartsWith(head + "="));
        }

        /// <summary>Writes the options in force: the device, the design, the levels and the module options given.</summary>
        public void PrintAllOptions(TextWriter output)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Options:");
            sb.AppendFormat("  Device: {0}", DeviceName).AppendLine();
            sb.AppendFormat("  Design: {0}", BaseFileName).AppendLine();
            sb.AppendFormat("  Verbose level: {0}, optimization level: {1}", VerboseLevel, DefOptLevel).AppendLine();
            foreach (string arg in m_custom)
                sb.Append("  ").AppendLine(arg);
            output.Write(sb.ToString());
        }
    }
}
