using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Toolchains;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>callalio run as its user runs it, on a workspace of two projects made here.</summary>
    [Collection("serial")]
    public class P055_CallaLioTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "p055-" + Guid.NewGuid().ToString("N"));

        public P055_CallaLioTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "Design01", "TopDesign"));
            Directory.CreateDirectory(Path.Combine(dir, "LibPrj", "MyComp_v1_0"));
            File.WriteAllText(Path.Combine(dir, "Design01", "main.c"), "int main(void) { return 0; }");
            File.WriteAllText(Path.Combine(dir, "Design01", "TopDesign", "TopDesign.cysch"), "sch");
            File.WriteAllText(Path.Combine(dir, "LibPrj", "MyComp_v1_0", "MyComp_v1_0.cysym"), "sym");
            var exe = new LanlaToProjectPSoCExe(Prj("Design01"));
            exe.AddPath(Path.Combine(dir, "Design01", "main.c"));
            exe.AddPath(Path.Combine(dir, "Design01", "TopDesign"));
            exe.Save();
            var lib = new LanlaToProjectPSoCLib(Prj("LibPrj"));
            lib.AddPath(Path.Combine(dir, "LibPrj", "MyComp_v1_0"));
            lib.Save();
            var ws = new LanlaToWrkspc(Path.Combine(dir, "Demo.cywrk"));
            ws.AddItem(exe);
            ws.AddItem(lib);
            ws.CurrentProject = exe;
            ws.Save();
        }

        public void Dispose() { Directory.Delete(dir, true); }

        string Prj(string name) { return Path.Combine(dir, name, name + ".cyprj"); }

        LanlaToProject Load(string name) { return LanlaToProject.Load(Prj(name)).Value; }

        int Run(out string output, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "callalio.exe");
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                WorkingDirectory = dir,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(info))
            {
                var err = p.StandardError.ReadToEndAsync();
                output = p.StandardOutput.ReadToEnd() + err.Result;
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        [Fact]
        public void VersionOpeningAndAMissingWorkspace()
        {
            string output;
            Assert.Equal(0, Run(out output, "-ver"));
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk"));
            Assert.Contains("Design01 (top project)", output);
            Assert.Contains("LibPrj", output);
            Assert.Equal(3, Run(out output, "-w", "Missing.cywrk"));
            Assert.Contains("could not be loaded", output);
        }

        [Fact]
        public void ItemsAreImportedRenamedExcludedAndDeleted()
        {
            string output;
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-prj", "Design01", "-import", Prj("LibPrj"), "MyComp_v1_0"));
            Assert.True(File.Exists(Path.Combine(dir, "Design01", "MyComp_v1_0", "MyComp_v1_0.cysym")));
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-prj", "Design01", "-rename", "TopDesign", "Top2"));
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-prj", "Design01", "-exclude", "main.c"));
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-prj", "Design01", "-delete", "MyComp_v1_0"));
            Assert.Equal(new[] { "Top2" }, Load("Design01").Items.Select(i => i.DisplayName).ToArray());
            Assert.True(File.Exists(Path.Combine(dir, "Design01", "main.c")));
            Assert.False(Directory.Exists(Path.Combine(dir, "Design01", "MyComp_v1_0")));
            Assert.Equal(2, Run(out output, "-w", "Demo.cywrk", "-prj", "Design01", "-exclude", "none.c"));
        }

        [Fact]
        public void ToolchainConfigurationDeviceAndOptimisationAreKept()
        {
            string output;
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-d", "FM0+_S6E1A1", "-t", "ARM GCC Generic", "-c", "Release", "-ol", "Speed"));
            LanlaToProject prj = Load("Design01");
            Assert.Equal(CyToolchainMgr.TOOLCHAIN_GUID_ARM_GCC_GENERIC, prj.CurrentToolchainContext.ToolchainID);
            Assert.Equal("Speed", prj.GetToolChainSettings(new CyBuildContext(prj.CurrentToolchainContext, "Release")).CompileSettings.GetValue("Optimization Level"));
            Assert.Equal(2, Run(out output, "-w", "Demo.cywrk", "-t", "No Such Toolchain"));
            Assert.Equal(2, Run(out output, "-w", "Demo.cywrk", "-t", "ARM GCC Generic", "-ol", "Fastest"));
        }

        [Fact]
        public void AProjectIsAddedAndTheWorkspaceCopied()
        {
            string output;
            Directory.CreateDirectory(Path.Combine(dir, "Other"));
            new LanlaToProjectLib(Prj("Other")).Save();
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-addprj", Prj("Other")));
            string copy = Path.Combine(dir, "copy");
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-cp", copy));
            Assert.True(File.Exists(Path.Combine(copy, "LibPrj", "MyComp_v1_0", "MyComp_v1_0.cysym")));
            Assert.Equal(0, Run(out output, "-w", Path.Combine(copy, "Demo.cywrk")));
            Assert.Contains("Other", output);
        }
    }
}
