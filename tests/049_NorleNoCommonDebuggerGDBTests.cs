/*
 * Checks the debugger's tool wrappers against real binaries. A small C program is compiled with
 * the host gcc into a per-test temp folder and parsed through the readelf and objdump wrappers,
 * and an ELF written by the generator is read back through readelf. A second fixture builds an ARM
 * program and starts a stub under mono, reading the stub's listening port from its first output
 * line. The GDB/MI tests connect gdb-multiarch to that port. Answers arrive in callbacks and reach
 * the test thread through blocking collections with a 30 s timeout.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.GDB;
using NorleNo.Common.Debugger.GDB.MI;
using NorleNo.Common.Debugger.GDB.Tools;
using NorleNo.Common.Transport;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>A tiny program built with the machine's gcc (DWARF 4 line tables, as older toolchains write).</summary>
    static class P049_Elf
    {
        public const string Source = "int counter = 7;\nlong table[4] = {1,2,3,4};\nint main(void) { return counter; }\n";

        public static string Build(string dir)
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "t.c"), Source);
            string elf = Path.Combine(dir, "t.elf");
            // The relative t.c and t.elf names resolve because WorkingDirectory is dir. -O0 keeps
            // main's first line-table row at main's own address.
            Process gcc = Process.Start(new ProcessStartInfo("gcc", "-gdwarf-4 -O0 -o t.elf t.c") { WorkingDirectory = dir, UseShellExecute = false });
            Exited(gcc);
            return elf;
        }

        /// <summary>The process ended with exit code 0 within a minute (else it is killed).</summary>
        public static void Exited(Process p)
        {
            // WaitForExit returns false on timeout, so a hung tool is killed and the assertion
            // below reports the failure instead of blocking the run.
            if (!p.WaitForExit(60000))
            {
                p.Kill();
            }
            Assert.True(p.HasExited && p.ExitCode == 0);
        }

        /// <summary>The next line of the process's output, or null after 30 s.</summary>
        public static string ReadLine(Process p)
        {
            // The read is bounded by Wait, so a silent process yields null after 30 s rather than
            // hanging the test.
            System.Threading.Tasks.Task<string> line = p.StandardOutput.ReadLineAsync();
            return line.Wait(30000) ? line.Result : null;
        }
    }

    public class P049_ToolsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder. Every test
        /// here creates it, which Directory.Delete in Dispose needs, since it throws on a missing
        /// folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "p049-" + Guid.NewGuid().ToString("N"));

        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void ReadElfGivesSectionsSymbolsAndSourceLines()
        {
            string elf = P049_Elf.Build(dir);
            CyReadElfParser parser = new CyReadElfParser();
            // Both flags are combined, so one readelf run fills Sections and Symbols.
            Assert.True(parser.RunReadElf("readelf", elf, CyReadElfData.SECTIONS | CyReadElfData.SYMBOLS).IsOk);

            CyDebugSymbolData counter = parser.Symbols.Single(s => s.Name == "counter");
            Assert.Equal(4ul, counter.Size);
            Assert.Equal("OBJECT", counter.Type);
            Assert.Equal("GLOBAL", counter.Bind);
            Assert.Equal(32ul, parser.Symbols.Single(s => s.Name == "table").Size);
            CyElfSectionData data = parser.Sections.Single(s => s.Name == ".data");
            // The upper bound is end - 4, so all 4 bytes of counter must lie inside .data, not
            // just its start.
            Assert.InRange(counter.Addr, data.Addr, data.Addr + data.Size - 4);

            // main is on line 3 of t.c, and its first row is at main's address.
            ulong main = parser.Symbols.Single(s => s.Name == "main").Addr;
            // Rows are keyed by source file name and pair an address (First) with a line number
            // (Second).
            CyPair<ulong, int>[] rows = parser.FileLineInfo["t.c"];
            Assert.Equal(3, rows.First().Second);
            Assert.Equal(main, rows.First().First);
        }

        [Fact]
        public void ReadElfReportsTheToolsFailure()
        {
            // Build only provides a file that exists but is not an ELF, so readelf itself must
            // fail on it.
            string notElf = Path.Combine(dir, "t.c");
            P049_Elf.Build(dir);
            CyReadElfParser parser = new CyReadElfParser();
            CyErr err = parser.RunReadElf("readelf", notElf, CyReadElfData.SYMBOLS);
            // readelf's failure surfaces as error id 1, carrying the tool's own message.
            Assert.Equal(1, err.ErrorId);
            Assert.Contains("Not an ELF file", err.Message);
            // A tool path that does not exist is also reported, and neither failed run leaves
            // symbols behind.
            Assert.True(parser.RunReadElf(Path.Combine(dir, "no-readelf"), notElf, CyReadElfData.SYMBOLS).IsNotOk);
            Assert.Empty(parser.Symbols);
        }

        [Fact]
        public void ObjDumpGivesEndianSymbolsSourceAndInstructions()
        {
            string elf = P049_Elf.Build(dir);
            CyReadElfParser readElf = new CyReadElfParser();
            readElf.RunReadElf("readelf", elf, CyReadElfData.SYMBOLS);
            // main's address comes from readelf, so objdump's items are cross-checked against an
            // independent parse.
            ulong main = readElf.Symbols.Single(s => s.Name == "main").Addr;

            CyObjDumpParser parser = new CyObjDumpParser();
            Assert.Equal(0u, parser.RunObjDump("objdump", elf));
            Assert.Equal(GarbeRiaEncoding.LittleEndian, parser.Endian);
            var items = parser.DisassemblyInfo.AllData;
            Assert.Contains(items, i => i is CyDisassemblySymbol && ((CyDisassemblySymbol)i).Name == "main" && i.Address == main);
            // The source lines objdump prints above main's code are tagged with main's first instruction.
            Assert.Contains(items, i => i is CyDisassemblySource && ((CyDisassemblySource)i).Line == "int main(void) { return counter; }" && i.Address == main);
            CyDisassemblyAssembly first = items.OfType<CyDisassemblyAssembly>().First(i => i.Address == main);
            Assert.NotEmpty(first.Bytes);
            Assert.False(string.IsNullOrWhiteSpace(first.Instr));

            Assert.Equal(uint.MaxValue, parser.RunObjDump("objdump", Path.Combine(dir, "missing.elf")));
        }

        [Fact]
        public void GeneratedElfReadsBackThroughReadElf()
        {
            Directory.CreateDirectory(dir);
            string elf = Path.Combine(dir, "gen.elf");
            CyElfFileGenerator gen = new CyElfFileGenerator();
            // The header asks for a big-endian file, so the read-back also exercises that byte
            // order through readelf.
            gen.SetHeader(GarbeRiaEncoding.BigEndian, 8, 0, 0x1000);
            gen.SetProgramData(new byte[] { 1, 2, 3, 4 }, 0x1000);
            // The section is named .cyconfig, sits at 0x90500000 and holds 6 bytes, which the
            // assertions below expect readelf to report back unchanged.
            gen.SetSectionData(new byte[] { 9, 8, 7, 6, 5, 4 }, ".cyconfig", 1, 2, 0x90500000, 0, 0, 1);
            gen.WriteElfFile(elf);

            CyReadElfParser parser = new CyReadElfParser();
            Assert.True(parser.RunReadElf("readelf", elf, CyReadElfData.SECTIONS).IsOk);
            CyElfSectionData section = parser.Sections.Single(s => s.Name == ".cyconfig");
            Assert.Equal("PROGBITS", section.Type);
            Assert.Equal(0x90500000ul, section.Addr);
            Assert.Equal(6ul, section.Size);
            // Single requires exactly one STRTAB section, the name table written alongside the
            // user section.
            Assert.Equal(".strtab", parser.Sections.Single(s => s.Type == "STRTAB").Name);
        }
    }

    /// <summary>
    /// An ARM program of its own (Debian's gcc-arm-none-eabi, at the simulated core's reset address
    /// 0x100), and 057's stub serving the simulated target (callelor -dbgiss) on a free port.
    /// </summary>
    class P049_ArmSession : IDisposable
    {
        public const string Source = "volatile int counter;\nint buffer[4] = {1, 2, 3, 4};\nvoid tick(void);\n"
            + "int main(void)\n{\n    for (;;)\n    {\n        counter += 2;\n        tick();\n    }\n}\n"
            + "void tick(void)\n{\n    counter++;\n}\n";
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "p049arm-" + Guid.NewGuid().ToString("N"));
        public readonly string Elf;
        public readonly int Port;
        readonly Process m_stub;

        public P049_ArmSession()
        {
            Elf = BuildElf(Dir);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "callelor.exe");
            // -port 0 lets the stub pick a free port. Stdout is redirected so its announcement can
            // be read.
            m_stub = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" -dbgiss -port 0")
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // A missing line becomes an empty string, so the match fails the assertion instead of
            // throwing on null.
            Match m = Regex.Match(P049_Elf.ReadLine(m_stub) ?? string.Empty, @"port (\d+)");
            Assert.True(m.Success);
            Port = int.Parse(m.Groups[1].Value);
        }

        /// <summary>t.c built into dir/t.elf: main at 0x100 runs into tick (line 14), as the simulated core runs.</summary>
        public static string BuildElf(string dir)
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "t.c"), Source);
            // Cortex-M0+ Thumb code without the C library, text linked at 0x100, data at
            // 0x20000000 and main as entry, so no startup code is needed.
            Process gcc = Process.Start(new ProcessStartInfo("arm-none-eabi-gcc",
                "-mcpu=cortex-m0plus -mthumb -g -O0 -nostdlib -Wl,-Ttext=0x100 -Wl,-Tdata=0x20000000 -Wl,-e,main -o t.elf t.c")
                { WorkingDirectory = dir, UseShellExecute = false });
            P049_Elf.Exited(gcc);
            return Path.Combine(dir, "t.elf");
        }

        public void Dispose()
        {
            // Kill is skipped once the stub has exited, since Kill on an exited process throws.
            if (!m_stub.HasExited)
            {
                m_stub.Kill();
            }
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>049's GDB/MI session driving Debian's gdb-multiarch, connected to the stub.</summary>
    [Collection("serial")]
    public class P049_GdbInterfaceTests : IDisposable
    {
        /// <summary>
        /// Each test starts its own stub and build. The serial collection keeps these tests from
        /// running at the same time as the other serial tests.
        /// </summary>
        readonly P049_ArmSession arm = new P049_ArmSession();
        readonly CyApp app = P041_App.Create(false);
        /// <summary>
        /// Collects replies to SetTarget, which arrive through Reply on gdb's side.
        /// </summary>
        readonly BlockingCollection<CyErr> replies = new BlockingCollection<CyErr>();
        readonly CyGdbInterface gdb;

        public P049_GdbInterfaceTests()
        {
            // The four event callbacks are no-ops; results are read only through each request's
            // own callback.
            gdb = new CyGdbInterface("gdb-multiarch", bp => { }, () => { }, (e, d) => { }, (s, bp) => { }, new object());
        }

        public void Dispose()
        {
            // gdb is disposed before the stub is killed and the folder holding the ELF is deleted.
            gdb.Dispose();
            app.Dispose();
            arm.Dispose();
        }

        T Take<T>(BlockingCollection<T> from)
        {
            T item;
            Assert.True(from.TryTake(out item, 30000), "no answer from gdb");
            return item;
        }

        void Reply(CyErr err, int client) { replies.Add(err); }

        T Data<T>(Func<ReturnedDataReply<T, int>, CyErr> request)
        {
            BlockingCollection<T> data = new BlockingCollection<T>();
            // Both the request's immediate result and the callback's error must be OK. The
            // callback posts its data for Take to hand back.
            Assert.True(request((e, c, d) => { Assert.True(e.IsOk, e.Message); data.Add(d); }).IsOk);
            return Take(data);
        }

        /// <summary>Requests made of several commands: a write split into words, a breakpoint with its condition and disabling.</summary>
        [Fact]
        public void ChainedCommandsAnswerOnceWithTheWholeResult()
        {
            // Order matters: gdb starts with the ELF, initializes, and only then is pointed at the
            // stub; the target reply arrives asynchronously.
            Assert.True(gdb.Connect(null, arm.Elf).IsOk);
            Assert.True(gdb.WaitForInitialization(30000).IsOk);
            Assert.True(gdb.SetTarget("localhost:" + arm.Port, Reply, 0).IsOk);
            Assert.True(Take(replies).IsOk);

            // 6 bytes is not a multiple of 4, so the write needs one whole word and a 2-byte
            // remainder. Reading the 6 bytes back checks both parts.
            byte[] written = { 0x78, 0x56, 0x34, 0x12, 0x9A, 0xBC };
            Assert.Equal(written, Data<CyReturnedMemory>(cb => gdb.WriteMemory(0x20000010, written, cb, 0)).Data);
            Assert.Equal(written, Data<CyReturnedMemory>(cb => gdb.ReadMemory(0x20000010, new byte[6], cb, 0)).Data);
            // The stub's pipe commands (monitor rdmem/wrmem), as the PSoC 3 backend sends them for XDATA above 64 KB.
            byte[] piped = { 0xA5, 0x5A, 0x01 };
            // The pipe commands' callbacks forward to cb, so Data collects their results like any
            // other request.
            Assert.Equal(piped, Data<CyReturnedMemory>(cb => gdb.MonitorCommand(new NorleNo.Common.Debugger.GDB.Stub.PipeInterface.CyPipeWriteMemoryCmd<int>(0x20000018, piped, (e, c, d) => cb(e, c, d), 0))).Data);
            Assert.Equal(piped, Data<CyReturnedMemory>(cb => gdb.MonitorCommand(new NorleNo.Common.Debugger.GDB.Stub.PipeInterface.CyPipeReadMemoryCmd<int>(0x20000018, 3, (e, c, d) => cb(e, c, d), 0))).Data);

            CyReturnedBreakPoint bp = Data<CyReturnedBreakPoint>(cb => gdb.SetBreakpoint("tick", false, false, "counter > 100", 0, false, cb, 0));
            Assert.Equal(14, bp.LineNumber);
            Assert.False(bp.Enabled);
            // The list must hold exactly this breakpoint, still disabled, showing the disable
            // reached gdb.
            CyReturnedBreakPoint listed = Data<CyReturnedBreakpointInfo>(cb => gdb.GetBreakpointList(cb, 0)).Breakpoints.Single();
            Assert.Equal(bp.Tag, listed.Tag);
            Assert.False(listed.Enabled);
            Assert.True(gdb.Disconnect(5000).IsOk);
        }

        [Fact]
        public void AGdbThatCannotStartIsReported()
        {
            // The gdb path names a file that does not exist in the test folder, so Connect must
            // report the failure.
            CyGdbInterface missing = new CyGdbInterface(Path.Combine(arm.Dir, "no-gdb"), null, null, null, null, new object());
            Assert.True(missing.Connect(null, arm.Elf).IsNotOk);
        }
    }
}
