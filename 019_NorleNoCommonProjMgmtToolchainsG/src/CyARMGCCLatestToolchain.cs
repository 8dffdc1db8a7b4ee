/*
 * Describes a shipped ARM GCC toolchain whose files sit under fixed folders relative to the
 * application's install location, and tells the code editor how that compiler sees source.
 * GetToolBinDirs resolves the bin folder to a canonical path. GetDefines runs the compiler from
 * that folder and collects the macros it predefines. The system include paths are resolved against
 * the install location in the same way.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using NorleNo.Common.Base;

namespace NorleNo.Common.ProjMgmt.Toolchains.GnuArmShipped
{
    public class CyARMGCCLatestToolchain : CyArmGccGenericToolChain, ICyCodeEditorToolchainInfo
    {
        const string SRC_PATH = @"import\gnu\arm\5.4.1\bin\";
        public const string TOOLCHAIN_NAME = "ARM GCC 5.4-2016-q2-update";
        private const string TOOLCHAIN_DESC = "ARM GNU 5.4-2016-q2-update Platform";
        const string OUTPUT_FOLDER = "ARM_GCC_541";

        internal CyARMGCCLatestToolchain(Guid guid) : base(TOOLCHAIN_NAME, OUTPUT_FOLDER, TOOLCHAIN_DESC, guid)
        { }

        public override IList<string> GetToolBinDirs(CyToolChainTool tool)
        {
            CyApp app = CyApp.GetCurrentApp();
            string installLocation = app.InstallLocation;
            CyPathUtil pathUtil = app.PathUtil;
            CyErr err;

            // SRC_PATH is relative to the install location
            string pathToolchain;
            pathToolchain = pathUtil.CreateCanonical(SRC_PATH, installLocation, out err);

            // The tool argument is not consulted, so every tool gets this single folder, and
            // GetDefines relies on it being element 0.
            return new string[] { pathToolchain };
        }

        public string GenericName { get { return "ARM_GCC"; } }

        public bool SupportsC99 { get { return true; } }

        /// <summary>What the shipped compiler predefines (gcc -dM -E); none while it is not installed.</summary>
        public IDictionary<string, string> GetDefines()
        {
            var defines = new Dictionary<string, string>();
            string gcc = Path.Combine(GetToolBinDirs(CyToolChainTool.COMPILER)[0], "arm-none-eabi-gcc.exe");
            // With no compiler installed, the editor gets an empty dictionary rather than an
            // error.
            if (!File.Exists(gcc)) return defines;
            var psi = new ProcessStartInfo(gcc, "-dM -E -x c -") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                // Closing stdin hands gcc an empty input through "-", so its output is only the
                // predefined macros.
                p.StandardInput.Close();
                string line;
                while ((line = p.StandardOutput.ReadLine()) != null)
                {
                    // "#define NAME VALUE"
                    string[] parts = line.Split(new[] { ' ' }, 3);
                    // A split into at most three parts keeps spaces inside values; "#define
                    // __GNUC__ 5" stores "5", "#define X" stores "", and a repeated name keeps its
                    // last value.
                    if (parts.Length > 1 && parts[0] == "#define") defines[parts[1]] = parts.Length > 2 ? parts[2] : "";
                }
                // Output is read to the end before waiting, so a full pipe cannot stall the child.
                p.WaitForExit();
            }
            return defines;
        }

        /// <summary>GNU C is what clang reads: no keywords of its own.</summary>
        public IEnumerable<KeyValuePair<string, string>> GetCustomKeywords()
        {
            return new KeyValuePair<string, string>[0];
        }

        /// <summary>The C library's and the compiler's headers, beside the bin folder.</summary>
        public IEnumerable<string> GetSystemIncludePaths()
        {
            CyApp app = CyApp.GetCurrentApp();
            CyErr err;
            // The values are produced lazily, one canonical path per header folder.
            foreach (string dir in new[] { @"import\gnu\arm\5.4.1\arm-none-eabi\include\", @"import\gnu\arm\5.4.1\lib\gcc\arm-none-eabi\5.4.1\include\" })
                yield return app.PathUtil.CreateCanonical(dir, app.InstallLocation, out err);
        }
    }
}
