/*
 * Runs the PSoC fitter program, and callalio, as separate mono processes and checks their exit
 * codes, their combined output and the files they leave behind. Each test gets a new instance and
 * so its own temporary folder, which is removed afterwards. MakeProject uses the IDE's own
 * project, workspace and schematic classes to build a real workspace and project there. The tests
 * then chain runs in that project folder, choosing phases with the -.fds switches and passing
 * fitter switches after "--", so that a later run picks up the files an earlier one wrote.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;
using NorleNo.Gde.Common;
using NorleNo.Gde.Schematic;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The PSoC fitter run as its user runs it (mono bin/NorleNo.Device.FitterPSoC.exe), on files made here.</summary>
    [Collection("serial")]
    public class P022_FitterProgramTests : IDisposable
    {
        /// <summary>
        /// The Guid keeps each test's folder apart from every other run's; Dispose deletes it
        /// recursively, including projects made in it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "p022-fit-" + Guid.NewGuid().ToString("N"));

        public P022_FitterProgramTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Runs in the test's folder, so relative project paths resolve against it.
        /// </summary>
        int Run(out string output, params string[] args)
        {
            return Run("NorleNo.Device.FitterPSoC.exe", dir, out output, args);
        }

        static int Run(string program, string folder, out string output, params string[] args)
        {
            // The programs are looked up beside the test assembly, in the build's bin folder.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program);
            // Every argument is wrapped in double quotes, so a path with spaces stays a single
            // argument to the program.
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                WorkingDirectory = folder,
            };
            // Makes Mono match file paths case-insensitively and accept backslashes, as the
            // programs expect from Windows.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(info))
            {
                // Closing stdin means a program that reads input gets end of stream instead of
                // waiting for the test.
                p.StandardInput.Close();
                // Both streams are drained asynchronously before waiting; if the process filled
                // one pipe while the test waited on the other, both would block.
                var err = p.StandardError.ReadToEndAsync();
                var outp = p.StandardOutput.ReadToEndAsync();
                // 120000 ms is two minutes; a hung program is killed and then waited on, so
                // ExitCode can be read.
                if (!p.WaitForExit(120000))
                {
                    p.Kill();
                    p.WaitForExit();
                }
                // Stdout is placed before stderr, so the assertions below only check what the
                // output contains, not the order of its lines.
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
            // "place" is not a phase the driver accepts, so the run stops on the switch with exit
            // code 1.
            Assert.Equal(1, Run(out output, "-p", "x.cyprj", "-.fdsskip=place"));
            Assert.Contains("Invalid phase \"place\" specified.", output);

            Assert.Equal(1, Run(out output, "-p", Path.Combine(dir, "none.cyprj")));
            Assert.Contains("Unable to open the project", output);
            Assert.Contains("aborted due to the error(s) listed above", output);

            // A project saved with no device selected fails once it is opened, not while the
            // switches are read.
            var prj = new LanlaToProjectPSoCExe(Path.Combine(dir, "Design01.cyprj"));
            prj.Save();
            Assert.Equal(1, Run(out output, "-p", Path.Combine(dir, "Design01.cyprj")));
            Assert.Contains("selects no known device", output);
        }
    
        /// <summary>
        /// Workspace Demo of the project Design01 on the device (the catalog's by default), its top design TopDesign the
        /// component (a LIN_v5_0 by default; none: an empty design) placed through the IDE's schematic document; returns the
        /// project's folder.
        /// </summary>
        string MakeProject(string device = "FM0+_S6E1A1", string component = "LIN_v5_0")
        {
            // The project folder is Design01 inside the test folder, next to Demo.cywrk, so
            // callalio can run from dir.
            string prjDir = Path.Combine(dir, "Design01");
            string sch = Path.Combine(prjDir, "TopDesign", "TopDesign.cysch");
            Directory.CreateDirectory(Path.GetDirectoryName(sch));
            // An empty schematic file is needed so AddPath finds TopDesign as a component; it is
            // deleted again below so NewFile can create it afresh.
            File.WriteAllText(sch, "");
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            using (CyApp.CreateConsoleUnattendedApp(new string[0]))
            {
                var prj = new LanlaToProjectPSoCExe(Path.Combine(prjDir, "Design01.cyprj"));
                prj.TopComponent = (LanlaToComponent)prj.AddPath(Path.GetDirectoryName(sch));
                // A null device leaves the project with no device, which the build test relies on.
                prj.SelectedDevice = device == null ? null : CyDcPlugin.GetAppPlugin().DeviceCatalog.GetDevice(device);
                prj.Save();
                var ws = new LanlaToWrkspc(Path.Combine(dir, "Demo.cywrk"));
                ws.AddItem(prj);
                ws.CurrentProject = prj;
                ws.Save();
                File.Delete(sch);
                var framework = new NorleNoFramework();
                // The schematic plug-in is initialized with the framework before the framework's
                // document manager creates the schematic.
                CyPlugin.InitializePlugins(new ICyPlugin[] { new ValleRixPlugin() }, framework);
                CyErr err;
                var doc = (CySchematicDocument)framework.DocumentManager.NewFile(sch, out err);
                if (component != null)
                {
                    ((CySchematicEditor)doc.ActiveEditor).PlaceComponent(doc.Model.Project.Library.GetComponentMaster(component, null), new PointF(240, 240));
                }
                doc.Save();
            }
            return prjDir;
        }

        [Fact]
        public void ThePhasesRunOnAProjectAsTheSwitchesChooseThem()
        {
            string prjDir = MakeProject();
            string output;
            // Stopping after warp leaves the Verilog and the .vh2 netlist but no fitter output
            // such as cyfitter.h.
            Assert.Equal(0, Run("NorleNo.Device.FitterPSoC.exe", prjDir, out output, "-p", "Design01.cyprj", "-.fdsstop=warp"));
            Assert.Contains("HDL Generation", output);
            Assert.Contains("LIN_v5_0 LIN_1 (.rx(", File.ReadAllText(Path.Combine(prjDir, "Design01.v")));
            Assert.True(File.Exists(Path.Combine(prjDir, "Design01.vh2")));
            Assert.False(File.Exists(Path.Combine(prjDir, "cyfitter.h")));

            // The project's own LIN_v5_0 with an API template: APIGEN writes it through the LIN customizer's CustomizeAPIs.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "components", "LIN_v5_0.cycomp"), Path.Combine(prjDir, "LIN_v5_0.cycomp"));
            Directory.CreateDirectory(Path.Combine(prjDir, "LIN_v5_0", "API"));
            // A template that uses the instance name and the customizer's generalInfo parameter;
            // APIGEN must replace both in LIN_1.h.
            File.WriteAllText(Path.Combine(prjDir, "LIN_v5_0", "API", "LIN.h"), "void `$INSTANCE_NAME`_Start(void);\n`$generalInfo`\n");
            // Skipping only the fitter still runs the later phases, which write cyfitter.h and the
            // dependency file.
            Assert.Equal(0, Run("NorleNo.Device.FitterPSoC.exe", prjDir, out output, "-p", "Design01.cyprj", "-.fdsskip=fitter"));
            Assert.DoesNotContain("Fitter results", File.ReadAllText(Path.Combine(prjDir, "Design01.rpt")));
            string api = File.ReadAllText(Path.Combine(prjDir, "LIN_1.h"));
            Assert.Contains("void LIN_1_Start(void);", api);
            Assert.Contains("#define LIN_1_NUM_FRAMES", api);
            Assert.Contains("#define CYDEV_BOOTLOADER_ENABLE 0", File.ReadAllText(Path.Combine(prjDir, "cyfitter.h")));
            Assert.Contains("TopDesign.cysch", File.ReadAllText(Path.Combine(prjDir, "cyfitterdeps.mak")));

            // A later start phase: DEPGEN takes the dependencies synthesis left in the folder.
            File.Delete(Path.Combine(prjDir, "LIN_1.h"));
            // Starting at apigen skips HDL generation and works from the .vh2 and the dependencies
            // the earlier run left.
            Assert.Equal(0, Run("NorleNo.Device.FitterPSoC.exe", prjDir, out output, "-p", "Design01.cyprj", "-.fdsstart=apigen"));
            Assert.DoesNotContain("HDL Generation", output);
            Assert.True(File.Exists(Path.Combine(prjDir, "LIN_1.h")));
            Assert.Contains("Design01.vh2 :", File.ReadAllText(Path.Combine(prjDir, "cywarpdeps.mak")));

            // All phases: the fitter cannot read a netlist of components (the synthesis stand-in passes them through).
            Assert.Equal(1, Run("NorleNo.Device.FitterPSoC.exe", prjDir, out output, "-p", "Design01.cyprj"));
            // The full run reaches the fitter, whose netlist reader does not know the LIN_v5_0
            // block.
            Assert.Contains("ddb.M0003: " + Path.Combine(prjDir, "Design01.vh2") + ": the instance LIN_1 is of the block LIN_v5_0", output);
        }

        [Fact]
        public void TheFittersDatabaseIsKeptInTheFitFileForALaterStart()
        {
            string prjDir = MakeProject(component: null);
            string output;
            // Switches after "--" go to the fitter; stopping it at elaboration still writes the
            // database section into Design01.cyfit.
            Assert.Equal(0, Run("NorleNo.Device.FitterPSoC.exe", prjDir, out output, "-p", "Design01.cyprj", "-.fdsstop=fitter", "--", "-.fftstop=elaboration"));
            Assert.Contains("<Section Name=\"DBD\">", File.ReadAllText(Path.Combine(prjDir, "Design01.cyfit")));
            // The exit code is not checked here; only the absence of pft.M0016 and the restore
            // phase in the report are asserted.
            Run("NorleNo.Device.FitterPSoC.exe", prjDir, out output, "-p", "Design01.cyprj", "-.fdsstart=fitter", "-.fdsstop=fitter", "--", "-.fftstart=map");
            Assert.DoesNotContain("pft.M0016", output);
            Assert.Contains("Design database restore phase", File.ReadAllText(Path.Combine(prjDir, "Design01.rpt")));
        }

        [Fact]
        public void AnUnknownDeviceAndAComponentsDrcErrorStopTheBuild()
        {
            string prjDir = MakeProject();
            string output;
            // A -d passed to the fitter overrides the project's device with an unknown part
            // number.
            Assert.Equal(1, Run("NorleNo.Device.FitterPSoC.exe", prjDir, out output, "-p", "Design01.cyprj", "--", "-d", "CY8C0000"));
            Assert.Contains("Cannot find device \"CY8C0000\"", output);

            // The LIN's customizer refuses an automatic response error signal that no frame carries.
            File.WriteAllText(Path.Combine(dir, "drc.txt"), "inst_name=LIN_1\nAutoErrorSignal=true\n");
            // callalio must succeed here so the changed LIN_1 settings are saved in the workspace
            // before the fitter runs.
            Assert.Equal(0, Run("callalio.exe", dir, out output, "-w", "Demo.cywrk", "-n", "TopDesign", "-m", "drc.txt"));
            Assert.Equal(1, Run("NorleNo.Device.FitterPSoC.exe", prjDir, out output, "-p", "Design01.cyprj"));
            Assert.Contains("sdb.D0002: LIN_1: Signal Response_Error", output);
            // The DRC error stops the build before HDL generation.
            Assert.DoesNotContain("HDL Generation", output);
        }
    
        [Fact]
        public void CallaLiosBuildRunsTheFitterProgram()
        {
            // No device: the build's code generation is the PSoC fitter, which refuses the project.
            MakeProject(null);
            string output;
            // Building the workspace runs the fitter as its code generation step, so the fitter's
            // message and the build's failure both appear in the output.
            Assert.Equal(1, Run("callalio.exe", dir, out output, "-w", "Demo.cywrk", "-build"));
            Assert.Contains("selects no known device", output);
            Assert.Contains("Design01: the code generation (NorleNo.Device.FitterPSoC.exe) failed.", output);
        }
    }
}
