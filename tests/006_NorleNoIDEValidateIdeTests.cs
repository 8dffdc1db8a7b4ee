/*
 * Runs the cyidevalidate executable as a child process under mono against small project files
 * written into a temporary folder, and checks its exit code and standard error. Each test writes a
 * project with Project, builds the command line with Args and runs it with Run. Exit code 0 means
 * the project matched the requested device and memories; 1 means a mismatch or a bad command line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>cyidevalidate run as its user runs it, on IDE projects made here, against the catalog's FM device.</summary>
    [Collection("serial")]
    public class P006_ValidateIdeTests : IDisposable
    {
        const string Device = "FM0+_S6E1A1";
        /// <summary>
        /// Each test instance gets its own folder, since xUnit makes a new instance for every test;
        /// Dispose deletes it along with every project written into it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "p006-" + Guid.NewGuid().ToString("N"));

        public P006_ValidateIdeTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        string Project(string device, string flashSize)
        {
            // The file name is the device name's length followed by the flash size, so calls with
            // the same length and size write to the same file, as the first test does twice with
            // identical content.
            string file = Path.Combine(dir, device.Length + flashSize + ".uvprojx");
            File.WriteAllText(file, "<Project><Targets><Target><TargetOption><TargetCommonOption><Device>" + device
                + "</Device></TargetCommonOption><OnChipMemories>"
                + "<IRAM><StartAddress>0x20000000</StartAddress><Size>0x4000</Size></IRAM>"
                + "<IROM><StartAddress>0x0</StartAddress><Size>" + flashSize + "</Size></IROM>"
                + "</OnChipMemories></TargetOption></Target></Targets></Project>");
            return file;
        }

        static int Run(out string stdErr, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cyidevalidate.exe");
            // Every argument is wrapped in double quotes, so each value reaches the executable as
            // a single argument.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            };
            using (Process p = Process.Start(info))
            {
                // Standard output is read to its end and discarded before standard error is
                // captured; WaitForExit then makes ExitCode readable.
                p.StandardOutput.ReadToEnd();
                stdErr = p.StandardError.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        static string[] Args(string ide, string dev, string flsSize)
        {
            // Twelve entries: the flash address is fixed at 0 and the SRAM at 0x20000000 with size
            // 0x4000, matching what Project writes, so only the device and the flash size vary
            // between calls.
            return new[] { "-ide", ide, "-dev", dev, "-flsAddr", "0", "-flsSize", flsSize, "-sramAddr", "0x20000000", "-sramSize", "0x4000" };
        }

        [Fact]
        public void ProjectMatchingDeviceAndMemoriesPassesAndAnotherFlashSizeFails()
        {
            string err;
            Assert.Equal(0, Run(out err, Args(Project(Device, "0x20000"), Device, "0x20000")));
            // The "Could not set X locale modifiers" text is removed first, so any other text on
            // standard error still fails the check.
            Assert.Equal("", err.Replace("Could not set X locale modifiers", "").Trim());
            // Same project with flash 0x20000, but 0x10000 is requested, so the tool exits with 1
            // and names Flash.
            Assert.Equal(1, Run(out err, Args(Project(Device, "0x20000"), Device, "0x10000")));
            Assert.Contains("Flash", err);
        }

        [Fact]
        public void ProjectOfAnotherDeviceFails()
        {
            string err;
            Assert.Equal(1, Run(out err, Args(Project("CY8C4245AXI-483", "0x20000"), Device, "0x20000")));
            Assert.Contains("targets device 'CY8C4245AXI-483'", err);
        }

        [Fact]
        public void UnknownDeviceBadValueAndMissingOptionAreReported()
        {
            string err;
            string ide = Project(Device, "0x20000");
            Assert.Equal(1, Run(out err, Args(ide, "NOPE", "0x20000")));
            Assert.Contains("Unknown device NOPE", err);
            // "big" is not a number, so the tool prints its usage instead of validating.
            Assert.Equal(1, Run(out err, Args(ide, Device, "big")));
            Assert.Contains("USAGE: cyidevalidate", err);
            // Take(10) drops the last pair, "-sramSize" and "0x4000", which leaves a required
            // option missing.
            Assert.Equal(1, Run(out err, Args(ide, Device, "0x20000").Take(10).ToArray()));
            Assert.Contains("USAGE: cyidevalidate", err);
        }
    }
}
