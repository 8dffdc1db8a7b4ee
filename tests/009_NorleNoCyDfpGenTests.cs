/*
 * Checks the device-family pack generator in two ways. First, the built program runs as a separate
 * mono process with only a pack name, and it must exit silently with code zero. Second, the
 * non-public static CyProgram.Start is invoked by reflection on a background thread, with a
 * temporary directory from CyPathMgr and XDG_DESKTOP_DIR pointed at a per-test Desktop folder so
 * any pack is written there. While waiting, the helper can poll that temporary directory for a
 * file name. Dispose removes each test's random temp folder and, if the kit test made one, its
 * random kit folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.CyDfpGen;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The device-family pack generator: its run key stays in force (the tests never give it), so the
    /// job runs from the code behind the check, CyProgram.Start, on a kit made here in the install's kits folder.
    /// </summary>
    [Collection("serial")]
    public class P009_CyDfpGenTests : IDisposable
    {
        /// <summary>
        /// A random suffix gives every test instance its own folder for tools.ini and the Desktop.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "p009-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Lives in a kits folder beside the test binaries; its random folder name becomes the
        /// board name that the kit test looks for in the pack description.
        /// </summary>
        readonly string kitDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "kits", "P009Kit" + Guid.NewGuid().ToString("N"));
        readonly string desktop;

        public P009_CyDfpGenTests()
        {
            desktop = Path.Combine(dir, "Desktop");
            Directory.CreateDirectory(desktop);
            // A tools.ini holding only a [UV2] section; the kit test passes this path with -mdk,
            // while the bad-options test passes a path that does not exist.
            File.WriteAllText(Path.Combine(dir, "tools.ini"), "[UV2]\n");
        }

        public void Dispose()
        {
            // kitDir is only created by the kit test, so it is checked before deleting; dir always
            // exists from the constructor.
            Directory.Delete(dir, true);
            if (Directory.Exists(kitDir))
            {
                Directory.Delete(kitDir, true);
            }
        }

        /// <summary>Runs the code behind the run-key check with the arguments; false when it did not end in time.</summary>
        bool Start(CyDfpOutput log, params string[] args)
        {
            string[] made;
            // A null file name means no scanning, and the collected names are dropped.
            return Start(log, null, out made, args);
        }

        /// <summary>As Start, noting meanwhile the files of that name that appear in the run's temporary folder.</summary>
        bool Start(CyDfpOutput log, string watched, out string[] made, params string[] args)
        {
            // Looked up by name because the type is not reachable from the tests directly.
            Type program = typeof(CyDfpOutput).Assembly.GetType("NorleNo.CyDfpGen.CyProgram");
            // Saved so the finally block restores it, whether the run ends, times out or throws.
            string oldDesktop = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            try
            {
                CyAbsPath temp;
                // Disposing the temporary directory ends with this block, so files must be
                // gathered before returning.
                using (new CyPathMgr().CreateTempDirectory(out temp))
                {
                    // A background thread, so a run that never ends does not keep the test process
                    // alive after the timeout.
                    var thread = new Thread(() => program.GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args, log, temp }))
                    { IsBackground = true };
                    thread.Start();
                    var seen = new System.Collections.Generic.HashSet<string>();
                    // 50 ms steps up to 180000 ms allow at most 3600 waits, about three minutes.
                    for (int ms = 0; ms < 180000; ms += 50)
                    {
                        // Joining before scanning means a file created after the last poll, just
                        // before the run ends, is not in the result.
                        if (thread.Join(50))
                        {
                            made = seen.ToArray();
                            return true;
                        }
                        // Searches all subfolders for the pattern; an IOException from a scan is
                        // ignored and the next step scans again.
                        try { seen.UnionWith(watched == null ? new string[0] : Directory.GetFiles(temp.ToString(), watched, SearchOption.AllDirectories)); }
                        catch (IOException) { }
                    }
                    // On timeout the thread is left running and the files seen so far are still
                    // returned.
                    made = seen.ToArray();
                    return false;
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", oldDesktop);
            }
        }

        [Fact]
        public void WithoutItsRunKeyItExitsAtOnceDoingNothing()
        {
            // Only -dfp and a pack name are given, without the run key.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NorleNo.CyDfpGen.exe") + "\" -dfp P009")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
            };
            using (Process p = Process.Start(info))
            {
                // Closing standard input means the program cannot wait on console input.
                p.StandardInput.Close();
                Assert.True(p.WaitForExit(60000));
                Assert.Equal(0, p.ExitCode);
                Assert.Equal("", p.StandardOutput.ReadToEnd());
            }
        }

        [Fact]
        public void TheIdeRunsThePluginOnTheKitAndWritesThePack()
        {
            // Builds kitDir/Blinky/Blinky.cywrk holding the project Blinky/Blinky.cyprj, which
            // holds main.c.
            string ws = Path.Combine(kitDir, "Blinky");
            Directory.CreateDirectory(Path.Combine(ws, "Blinky"));
            File.WriteAllText(Path.Combine(ws, "Blinky", "main.c"), "int main(void) { return 0; }\n");
            var exe = new LanlaToProjectPSoCExe(Path.Combine(ws, "Blinky", "Blinky.cyprj"));
            exe.AddPath(Path.Combine(ws, "Blinky", "main.c"));
            exe.Save();
            var wrkspc = new LanlaToWrkspc(Path.Combine(ws, "Blinky.cywrk"));
            wrkspc.AddItem(exe);
            Assert.True(wrkspc.Save().IsOk);

            var log = new CyDfpOutput();
            string[] reports;
            // The version 2.5.9 comes from -major, -minor and -rev; the run must end within the
            // timeout while Blinky.rpt files are watched for.
            Assert.True(Start(log, "Blinky.rpt", out reports, "-mdk", Path.Combine(dir, "tools.ini"), "-dfp", "P009_Kits", "-major", "2", "-minor", "5", "-rev", "9"));

            // The IDE's build of the example's copy runs the fitter program there (its report); the project selects no device,
            // so the fitter refuses it and the example is left out, with the build's error.
            Assert.Contains(reports, r => r.EndsWith(Path.Combine("Blinky", "Blinky", "Blinky.rpt")));
            Assert.Contains(log.ErrorsAndWarinings, m => m.Contains("The build of workspace 'Blinky.cywrk' failed."));
            // The file name is a fixed vendor prefix, the -dfp name and major.minor.rev, so
            // P009_Kits with 2, 5 and 9 ends in P009_Kits.2.5.9.pack.
            string pack = Path.Combine(desktop, "Galdenia.P009_Kits.2.5.9.pack");
            Assert.True(File.Exists(pack), string.Join("\n", log.ErrorsAndWarinings));
            // The pack is a zip archive whose .pdsc entry is the XML package description read
            // below.
            using (ZipArchive zip = ZipFile.OpenRead(pack))
            using (Stream pdsc = zip.GetEntry("Galdenia.P009_Kits.pdsc").Open())
            {
                XElement package = XDocument.Load(pdsc).Root;
                Assert.Equal("P009_Kits", (string)package.Element("name"));
                Assert.Equal("2.5.9", (string)package.Element("releases").Element("release").Attribute("version"));
                Assert.Contains(package.Element("boards").Elements("board"), b => (string)b.Attribute("name") == Path.GetFileName(kitDir));
            }
        }

        [Fact]
        public void BadOptionsAreReportedAndTheIdeIsNotStarted()
        {
            var log = new CyDfpOutput();
            // Three faulty options: an unsupported -msg response, a missing tools.ini, and a
            // non-integer -major; the run still ends in time.
            Assert.True(Start(log, "-msg", "prj.M0262=Maybe", "-mdk", Path.Combine(dir, "none.ini"), "-major", "x"));
            // The expected log order is -msg, -major, -mdk, which differs from the order of the
            // arguments.
            Assert.Equal(new[]
            {
                "ERROR: Unsupported response: 'Maybe'",
                "ERROR: -major <version> -- version must be an integer",
                "ERROR: -mdk <path> -- Could not find tools.ini file at '" + Path.Combine(dir, "none.ini") + "'.",
            }, log.ErrorsAndWarinings);
            // No pack file is written when options are rejected.
            Assert.Empty(Directory.GetFiles(desktop));
        }
    }
}
