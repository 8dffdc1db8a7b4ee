/*
 * Runs the callalio executable under mono on a workspace built in a per-test temporary directory:
 * Demo.cywrk holds the executable project Design01, with main.c and a TopDesign folder, and the
 * library LibPrj with one component folder. Each fact passes options through Run, which returns
 * the combined output and the exit code, then checks files on disk or reloads a project or
 * schematic. One fact first builds the schematic in-process, placing two components through an
 * unattended application and the schematic editor, so the tool has instances whose parameters it
 * can set.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Framework;
using NorleNo.Gde.Common;
using NorleNo.Gde.Schematic;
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
            // File contents are minimal, because the projects record their items by path.
            File.WriteAllText(Path.Combine(dir, "Design01", "main.c"), "int main(void) { return 0; }");
            File.WriteAllText(Path.Combine(dir, "Design01", "TopDesign", "TopDesign.cysch"), "sch");
            File.WriteAllText(Path.Combine(dir, "LibPrj", "MyComp_v1_0", "MyComp_v1_0.cysym"), "sym");
            File.WriteAllText(Path.Combine(dir, "LibPrj", "MyComp_v1_0", "MyComp_v1_0.cs"), "namespace MyComp_v1_0 { public class CyCustomizer { } }");
            // Projects are saved before the workspace that lists them, and Design01 is made
            // current; the -w listing reports the current project as the top project.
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
                RedirectStandardInput = true,
                WorkingDirectory = dir,
            };
            // MONO_IOMAP=all lets mono resolve paths regardless of case and backslash separators.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(info))
            {
                // Closing standard input gives any prompt end-of-file instead of leaving it
                // waiting.
                p.StandardInput.Close();
                // Both streams are read concurrently, so the tool cannot stall on a full buffer in
                // one stream while the other is being read.
                var err = p.StandardError.ReadToEndAsync();
                var outp = p.StandardOutput.ReadToEndAsync();
                // After 120 s the tool is killed and waited for, so ExitCode can be read.
                if (!p.WaitForExit(120000))
                {
                    p.Kill();
                    p.WaitForExit();
                }
                // Standard output comes first, followed by standard error.
                output = outp.Result + err.Result;
                return p.ExitCode;
            }
        }

        [Fact]
        public void VersionOpeningAndAMissingWorkspace()
        {
            string output;
            Assert.Equal(0, Run(out output, "-ver"));
            // Relative names resolve because Run uses the test directory as the working directory.
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk"));
            Assert.Contains("Design01 (top project)", output);
            Assert.Contains("LibPrj", output);
            Assert.Equal(3, Run(out output, "-w", "Missing.cywrk"));
            Assert.Contains("could not be loaded", output);
        }

        [Fact]
        public void AnInstanceParameterIsSetFromAFileAndABadValueIsRefused()
        {
            // The top design as the IDE saves it: a LIN_v5_0 and a DFB_v1_30 placed through its schematic document.
            string sch = Path.Combine(dir, "Design01", "TopDesign", "TopDesign.cysch");
            // The file written by the constructor is replaced by a schematic created through the
            // document manager.
            File.Delete(sch);
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            using (CyApp app = CyApp.CreateConsoleUnattendedApp(new string[0]))
            {
                var framework = new NorleNoFramework();
                CyPlugin.InitializePlugins(new ICyPlugin[] { new ValleRixPlugin() }, framework);
                CyErr err;
                var doc = (CySchematicDocument)framework.DocumentManager.NewFile(sch, out err);
                var editor = (CySchematicEditor)doc.ActiveEditor;
                editor.PlaceComponent(doc.Model.Project.Library.GetComponentMaster("LIN_v5_0", null), new PointF(240, 240));
                editor.PlaceComponent(doc.Model.Project.Library.GetComponentMaster("DFB_v1_30", null), new PointF(600, 240));
                // The schematic is saved before the tool runs, because the tool reads it from
                // disk.
                doc.Save();

                string output;
                // Each inst_name line selects the instance that the following name=value lines
                // apply to.
                File.WriteAllText(Path.Combine(dir, "params.txt"), "inst_name=LIN_1\nBaudRate=9600\ninst_name=DFB_1\nInitialInterruptMode=1\n");
                File.WriteAllText(Path.Combine(dir, "bad.txt"), "inst_name=DFB_1\nInitialInterruptMode=4\nInitialDMAMode=2\n");
                Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-n", "TopDesign", "-m", "params.txt"));
                Assert.Equal(2, Run(out output, "-w", "Demo.cywrk", "-n", "TopDesign", "-m", "bad.txt"));
                Assert.Contains("same semaphore", output);
                byte[] md5;
                bool readOnly;
                // Reloading the schematic shows the first run's values; InitialInterruptMode is
                // still 1, so the refused run did not change it.
                var saved = (CySchematic)CySsModel.Load(sch, out md5, out readOnly, out err);
                Assert.Equal("9600", saved.Insts.Single(i => i.ComponentName == "LIN_v5_0").ActiveParams["BaudRate"].Expression);
                Assert.Equal("1", saved.Insts.Single(i => i.ComponentName == "DFB_v1_30").ActiveParams["InitialInterruptMode"].Expression);
            }
        }

        [Fact]
        public void ABatchArchivesAndTheLibrarysCustomizerIsBuilt()
        {
            string output;
            // Each line is one command: build Design01 in Release, then an archive command with
            // typical and zip.
            File.WriteAllText(Path.Combine(dir, "batch.txt"), "-prj Design01 -c Release\n-archive typical zip\n");
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-batch", "batch.txt", "-buildPreCompCust", Prj("LibPrj")));
            Assert.True(File.Exists(Path.Combine(dir, "Archive", "Demo.zip")));
            Assert.True(File.Exists(Path.Combine(dir, "LibPrj", "LibPrj.dll")));
            // A batch file that does not exist gives exit code 4.
            Assert.Equal(4, Run(out output, "-w", "Demo.cywrk", "-batch", "none.txt"));
        }

        [Fact]
        public void ItemsAreImportedRenamedExcludedAndDeleted()
        {
            string output;
            // The import copies the component folder from LibPrj into Design01.
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-prj", "Design01", "-import", Prj("LibPrj"), "MyComp_v1_0"));
            Assert.True(File.Exists(Path.Combine(dir, "Design01", "MyComp_v1_0", "MyComp_v1_0.cysym")));
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-prj", "Design01", "-rename", "TopDesign", "Top2"));
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-prj", "Design01", "-exclude", "main.c"));
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-prj", "Design01", "-delete", "MyComp_v1_0"));
            // After the rename, the exclude and the delete, Top2 is the only item left in
            // Design01.
            Assert.Equal(new[] { "Top2" }, Load("Design01").Items.Select(i => i.DisplayName).ToArray());
            // Excluding leaves main.c on disk, while deleting removes the imported folder too.
            Assert.True(File.Exists(Path.Combine(dir, "Design01", "main.c")));
            Assert.False(Directory.Exists(Path.Combine(dir, "Design01", "MyComp_v1_0")));
            // Excluding a name that is not in the project gives exit code 2.
            Assert.Equal(2, Run(out output, "-w", "Demo.cywrk", "-prj", "Design01", "-exclude", "none.c"));
        }

        [Fact]
        public void ToolchainConfigurationDeviceAndOptimisationAreKept()
        {
            string output;
            // One run sets the device, the toolchain, the configuration and the optimisation
            // level, and the saved project is then read back.
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-d", "FM0+_S6E1A1", "-t", "ARM GCC Generic", "-c", "Release", "-ol", "Speed"));
            LanlaToProject prj = Load("Design01");
            Assert.Equal(CyToolchainMgr.TOOLCHAIN_GUID_ARM_GCC_GENERIC, prj.CurrentToolchainContext.ToolchainID);
            // The level is stored in the compile settings of the Release build context.
            Assert.Equal("Speed", prj.GetToolChainSettings(new CyBuildContext(prj.CurrentToolchainContext, "Release")).CompileSettings.GetValue("Optimization Level"));
            Assert.Equal(2, Run(out output, "-w", "Demo.cywrk", "-t", "No Such Toolchain"));
            // A level name that this toolchain does not offer is refused with exit code 2.
            Assert.Equal(2, Run(out output, "-w", "Demo.cywrk", "-t", "ARM GCC Generic", "-ol", "Fastest"));
        }

        [Fact]
        public void AProjectIsAddedAndTheWorkspaceCopied()
        {
            string output;
            Directory.CreateDirectory(Path.Combine(dir, "Other"));
            // Other is an empty library project in its own folder.
            new LanlaToProjectLib(Prj("Other")).Save();
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-addprj", Prj("Other")));
            string copy = Path.Combine(dir, "copy");
            // -cp copies the workspace with its projects and files; opening the copy shows that
            // the project added above came along.
            Assert.Equal(0, Run(out output, "-w", "Demo.cywrk", "-cp", copy));
            Assert.True(File.Exists(Path.Combine(copy, "LibPrj", "MyComp_v1_0", "MyComp_v1_0.cysym")));
            Assert.Equal(0, Run(out output, "-w", Path.Combine(copy, "Demo.cywrk")));
            Assert.Contains("Other", output);
        }
    }
}
