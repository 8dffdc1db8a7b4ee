/*
 * Tests CyKeilSpawner, which runs a queue of commands in a working directory and reports the run's
 * exit code. Each test instance gets its own temp directory. The constructor creates it and
 * Dispose deletes it with its contents, so commands that write relative paths land there. One test
 * queues shell commands to check that exit code 1 lets the run continue while 2 stops it. The
 * other checks a move from a short name, a move onto itself and a failing move.
 */
using System;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.KeilSpawner;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>cykeilspawner: "keil prog args" counts exit code 1 as success; its move copes with Keil's 8.3 names.</summary>
    [Collection("serial")]
    public class P001_KeilSpawnerTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" form makes a fresh directory for every test instance, so left-over or
        /// concurrent runs never share files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "p001-" + Guid.NewGuid().ToString("N"));

        public P001_KeilSpawnerTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        string In(string name) { return Path.Combine(dir, name); }

        /// <summary>
        /// IsOk only says the spawner itself ran; the outcome of the queued commands comes back in
        /// exitCode, which each test checks separately.
        /// </summary>
        int Run(CyKeilSpawner spawner)
        {
            int exitCode;
            string output;
            Assert.True(spawner.Run(out exitCode, out output).IsOk);
            return exitCode;
        }

        [Fact]
        public void KeilCommandTreatsExitCodeOneAsSuccess()
        {
            CyKeilSpawner spawner = new CyKeilSpawner(In("keil.cmd"), dir);
            // This command writes out.txt and then exits with 1; the run still goes on to the next
            // command, so 1 is taken as success.
            spawner.AddCommand(CyKeilCmdFilter.CMD_KEIL, CyCmdModifier.NONE, "/bin/sh", "-c", "echo built > out.txt; exit 1");
            spawner.AddCommand(CyKeilCmdFilter.CMD_KEIL, CyCmdModifier.NONE, "/bin/sh", "-c", "exit 2");
            spawner.AddCommand(CyKeilCmdFilter.CMD_KEIL, CyCmdModifier.NONE, "/bin/sh", "-c", "echo after > after.txt");
            // The run reports 2, the second command's code, and after.txt is never written: any
            // other nonzero code ends the run at that command.
            Assert.Equal(2, Run(spawner));
            Assert.Equal("built\n", File.ReadAllText(In("out.txt")));
            Assert.False(File.Exists(In("after.txt")));
        }

        [Fact]
        public void MoveReplacesFromAShortNameAndKeepsAFileMovedOntoItself()
        {
            File.WriteAllText(In("a.hex"), "old");
            File.WriteAllText(In("A~1.HEX"), "new");
            File.WriteAllText(In("b.hex"), "keep");
            CyKeilSpawner spawner = new CyKeilSpawner(In("keil.cmd"), dir);
            // Both paths are relative to dir; the short-named file replaces the existing a.hex,
            // whose "old" content is lost.
            spawner.AddCommand("move", CyCmdModifier.NONE, "A~1.HEX", "a.hex");
            // The relative source and the absolute target name the same file; the asserts expect
            // b.hex to survive with "keep".
            spawner.AddCommand("move", CyCmdModifier.NONE, "b.hex", In("b.hex"));
            Assert.Equal(0, Run(spawner));
            Assert.Equal("new", File.ReadAllText(In("a.hex")));
            Assert.False(File.Exists(In("A~1.HEX")));
            Assert.Equal("keep", File.ReadAllText(In("b.hex")));

            // A fresh spawner, so the earlier moves are not run again; an absent source must make
            // the run's code nonzero.
            spawner = new CyKeilSpawner(In("keil.cmd"), dir);
            spawner.AddCommand("move", CyCmdModifier.NONE, "missing.hex", "a.hex");
            Assert.NotEqual(0, Run(spawner));
        }
    }
}
