using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NorleNo.Common.ProjMgmt.Model;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The PSoC fitter run as its user runs it (mono bin/NorleNo.Device.FitterPSoC.exe), on files made here.</summary>
    [Collection("serial")]
    public class P022_FitterProgramTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "p022-fit-" + Guid.NewGuid().ToString("N"));

        public P022_FitterProgramTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        int Run(out string output, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NorleNo.Device.FitterPSoC.exe");
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                WorkingDirectory = dir,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(info))
            {
                p.StandardInput.Close();
                var err = p.StandardError.ReadToEndAsync();
                var outp = p.StandardOutput.ReadToEndAsync();
                if (!p.WaitForExit(120000))
                {
                    p.Kill();
                    p.WaitForExit();
                }
                output = outp.Result + err.Result;
                return p.ExitCode;
            }
        }

        [Fact]
        public void HelpIsPrintedAndAMissingOrDevicelessProjectStopsTheRun()
        {
            string output;
            Assert.Equal(0, Run(out output, "-h"));
            Assert.Contains("-p <project file>", output);

            Assert.Equal(1, Run(out output, "-p", Path.Combine(dir, "none.cyprj")));
            Assert.Contains("Unable to open the project", output);
            Assert.Contains("aborted due to the error(s) listed above", output);

            var prj = new LanlaToProjectPSoCExe(Path.Combine(dir, "Design01.cyprj"));
            prj.Save();
            Assert.Equal(1, Run(out output, "-p", Path.Combine(dir, "Design01.cyprj")));
            Assert.Contains("selects no known device", output);
        }
    }
}
