/*
 * Runs the VelviLio tool as a separate mono process from a throw-away install folder made for each
 * test. The tests check its exit codes, console output and file effects for a wrong argument
 * count, for installing and uninstalling native images, and for the customizer command. That
 * command deletes built libraries and runs callalio once per line of the command file. The
 * constructor copies the program into <root>/bin, Run starts it with root as working folder and
 * captures stdout, and Dispose deletes the whole folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace NorleNo.Tests
{
    public class P040_VelviLioTests : IDisposable
    {
        const string Exe = "NorleNo.Common.Tools.VelviLio.exe";
        // A throw-away install folder: <root>/bin holds the program, <root>/psoc/content the libraries.
        readonly string root = Path.Combine(Path.GetTempPath(), "p040_" + Guid.NewGuid().ToString("N"));
        readonly string bin;

        public P040_VelviLioTests()
        {
            bin = Path.Combine(root, "bin");
            Directory.CreateDirectory(bin);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Exe), Path.Combine(bin, Exe));
        }

        public void Dispose() { Directory.Delete(root, true); }

        int Run(string args, out string output)
        {
            // The program path is quoted so a space in the temp path keeps it one argument; only
            // stdout is redirected, so stderr text is not captured.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, Exe) + "\" " + args)
            {
                WorkingDirectory = root, UseShellExecute = false, RedirectStandardOutput = true
            };
            using (Process p = Process.Start(psi))
            {
                // Reading all output before WaitForExit stops a full pipe from blocking the child.
                output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        [Fact]
        public void WrongArgumentCountExitsOne()
        {
            string output;
            Assert.Equal(1, Run("install customizer", out output));
            Assert.Contains("Invalid number of arguments", output);
        }

        [Fact]
        public void InstallMakesNativeImagesAndUninstallRemovesThem()
        {
            // A .dll that is not an assembly: install makes an .so for the program but none for
            // this file, and uninstall removes the program's .so again.
            File.WriteAllText(Path.Combine(bin, "native.dll"), "not an assembly");
            File.WriteAllText(Path.Combine(bin, "buildCustomizers.txt"), "");
            string output;
            Assert.Equal(0, Run("install", out output));
            Assert.True(File.Exists(Path.Combine(bin, Exe + ".so")));
            Assert.False(File.Exists(Path.Combine(bin, "native.dll.so")));
            Assert.Equal(0, Run("uninstall", out output));
            Assert.False(File.Exists(Path.Combine(bin, Exe + ".so")));
        }

        [Fact]
        public void CustomizerDeletesBuiltLibrariesAndRunsCallalioPerLine()
        {
            string lib = Path.Combine(root, "psoc", "content", "cycomponentlibrary", "Lib.cylib");
            Directory.CreateDirectory(lib);
            File.WriteAllText(Path.Combine(lib, "Lib.dll"), "");
            File.WriteAllText(Path.Combine(lib, "Other.dll"), "");
            // Lib.dll, named after its Lib.cylib folder, is removed even though it is read-only,
            // while Other.dll stays.
            File.SetAttributes(Path.Combine(lib, "Lib.dll"), FileAttributes.ReadOnly);
            // Two lines, so two calls, each run from bin with that line's text as its arguments.
            File.WriteAllText(Path.Combine(bin, "buildCustomizers.txt"), "-w a.cywrk -buildPreCompCust a.cyprj\n-w b.cywrk\n");
            // Stands in for the project manager: records its folder and arguments.
            string callalio = Path.Combine(bin, "callalio.exe");
            // The script appends "$PWD|arguments" to calls.log in its working folder, and chmod
            // makes it runnable.
            File.WriteAllText(callalio, "#!/bin/sh\necho \"$PWD|$*\" >> calls.log\n");
            Process.Start("chmod", "+x \"" + callalio + "\"").WaitForExit();

            string output;
            Assert.Equal(0, Run("customizer", out output));
            Assert.False(File.Exists(Path.Combine(lib, "Lib.dll")));
            Assert.True(File.Exists(Path.Combine(lib, "Other.dll")));
            Assert.Equal(new[] { bin + "|-w a.cywrk -buildPreCompCust a.cyprj", bin + "|-w b.cywrk" },
                         File.ReadAllLines(Path.Combine(bin, "calls.log")));
        }

        [Fact]
        public void CustomizerWithoutCommandFileExitsThree()
        {
            string output;
            Assert.Equal(3, Run("customizer", out output));
            // Without the command file the tool exits with 3 and names the missing file.
            Assert.Contains("buildCustomizers.txt", output);
        }
    }
}
