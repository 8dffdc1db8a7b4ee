/*
 * Tests the command spawner. CyCmdSpawner collects commands into a command file, and Run executes
 * them in the working folder, reporting the last exit code and output. One test runs six commands
 * that cover stdin, stdout and stderr redirection, an ignored failure, the move command and a
 * silent failure that stops the run. The other starts the spawner program under mono with no file,
 * a missing file and an unparsable file, each of which ends in error id 1.
 */
using System;
using System.IO;
using NorleNo.Common.Base;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The IDE side writes a command file and starts the spawner program (cycmdspawnapp) on it.</summary>
    [Collection("serial")]
    public class P010_SpawnerTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "p010-" + Guid.NewGuid().ToString("N"));

        public P010_SpawnerTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Maps a file name into this test's folder.
        /// </summary>
        string In(string name) { return Path.Combine(dir, name); }

        [Fact]
        public void SpawnerRunsCommandsWithRedirectionAndStopsAtAFailure()
        {
            File.WriteAllText(In("in.txt"), "from stdin\n");
            CyCmdSpawner spawner = new CyCmdSpawner(In("cmds.txt"), dir);
            // Arguments are program, modifier, stdin file, stdout file, stderr file and arguments;
            // relative names resolve in dir, as the later checks of cat.txt and moved.txt show.
            spawner.AddCommand(new CySpawnCommand("/bin/cat", CyCmdModifier.NONE, "in.txt", "cat.txt", null, new string[0]));
            spawner.AddCommand(new CySpawnCommand("/bin/sh", CyCmdModifier.NONE, null, null, "err.txt", new[] { "-c", "echo oops >&2" }));
            // IGNORE_ERR lets exit code 9 pass, so the run goes on to the move.
            spawner.AddCommand("/bin/sh", CyCmdModifier.IGNORE_ERR, "-c", "exit 9");
            spawner.AddCommand("move", CyCmdModifier.NONE, "cat.txt", "moved.txt");
            // SILENT still stops the run on exit code 4: never.txt is not written, and the output
            // still names the failure.
            spawner.AddCommand("/bin/sh", CyCmdModifier.SILENT, "-c", "exit 4");
            spawner.AddCommand("/bin/sh", CyCmdModifier.NONE, "-c", "echo never > never.txt");
            int exitCode;
            string output;
            // Run itself succeeds even though a command failed; the failure comes back through
            // exitCode and output.
            Assert.True(spawner.Run(out exitCode, out output).IsOk);
            Assert.Equal(4, exitCode);
            Assert.Equal("from stdin\n", File.ReadAllText(In("moved.txt")));
            Assert.False(File.Exists(In("cat.txt")));
            Assert.Equal("oops\n", File.ReadAllText(In("err.txt")));
            Assert.False(File.Exists(In("never.txt")));
            Assert.Contains("failed with exit code 4", output);
            // The command file holds one line per added command, six in all.
            Assert.Equal(6, File.ReadAllLines(In("cmds.txt")).Length);
        }

        [Fact]
        public void BadCommandLineAndMissingCommandFileFail()
        {
            // Only SpawnerPath is needed; the command file "x" is never written.
            string spawnerExe = new CyCmdSpawner(In("x"), dir).SpawnerPath;
            string stdOut, stdErr;
            CyErr err = CyProcess.RunProcess("mono", CyProcess.EscapeArgument(spawnerExe), out stdOut, out stdErr);
            Assert.Equal(1, err.ErrorId);
            Assert.Contains("Usage: cycmdspawnapp <command file>", stdErr);
            err = CyProcess.RunProcess("mono", CyProcess.EscapeArgument(spawnerExe) + " " + CyProcess.EscapeArgument(In("none.txt")), out stdOut, out stdErr);
            Assert.Equal(1, err.ErrorId);
            Assert.Contains("Unable to read the command file", stdErr);
            // An unparsable line is reported as file(line): text, here bad.txt(1).
            File.WriteAllText(In("bad.txt"), "not a command\n");
            err = CyProcess.RunProcess("mono", CyProcess.EscapeArgument(spawnerExe) + " " + CyProcess.EscapeArgument(In("bad.txt")), out stdOut, out stdErr);
            Assert.Equal(1, err.ErrorId);
            Assert.Contains("bad.txt(1): not a command", stdErr);
        }
    }
}
