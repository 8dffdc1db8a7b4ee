using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger;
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
            Process gcc = Process.Start(new ProcessStartInfo("gcc", "-gdwarf-4 -O0 -o t.elf t.c") { WorkingDirectory = dir, UseShellExecute = false });
            gcc.WaitForExit();
            Assert.Equal(0, gcc.ExitCode);
            return elf;
        }
    }

    public class P049_ToolsTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "p049-" + Guid.NewGuid().ToString("N"));

        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void ReadElfGivesSectionsSymbolsAndSourceLines()
        {
            string elf = P049_Elf.Build(dir);
            CyReadElfParser parser = new CyReadElfParser();
            Assert.True(parser.RunReadElf("readelf", elf, CyReadElfData.SECTIONS | CyReadElfData.SYMBOLS).IsOk);

            CyDebugSymbolData counter = parser.Symbols.Single(s => s.Name == "counter");
            Assert.Equal(4ul, counter.Size);
            Assert.Equal("OBJECT", counter.Type);
            Assert.Equal("GLOBAL", counter.Bind);
            Assert.Equal(32ul, parser.Symbols.Single(s => s.Name == "table").Size);
            CyElfSectionData data = parser.Sections.Single(s => s.Name == ".data");
            Assert.InRange(counter.Addr, data.Addr, data.Addr + data.Size - 4);

            // main is on line 3 of t.c, and its first row is at main's address.
            ulong main = parser.Symbols.Single(s => s.Name == "main").Addr;
            CyPair<ulong, int>[] rows = parser.FileLineInfo["t.c"];
            Assert.Equal(3, rows.First().Second);
            Assert.Equal(main, rows.First().First);
        }

        [Fact]
        public void ReadElfReportsTheToolsFailure()
        {
            string notElf = Path.Combine(dir, "t.c");
            P049_Elf.Build(dir);
            CyReadElfParser parser = new CyReadElfParser();
            CyErr err = parser.RunReadElf("readelf", notElf, CyReadElfData.SYMBOLS);
            Assert.Equal(1, err.ErrorId);
            Assert.Contains("Not an ELF file", err.Message);
            Assert.True(parser.RunReadElf(Path.Combine(dir, "no-readelf"), notElf, CyReadElfData.SYMBOLS).IsNotOk);
            Assert.Empty(parser.Symbols);
        }

        [Fact]
        public void ObjDumpGivesEndianSymbolsSourceAndInstructions()
        {
            string elf = P049_Elf.Build(dir);
            CyReadElfParser readElf = new CyReadElfParser();
            readElf.RunReadElf("readelf", elf, CyReadElfData.SYMBOLS);
            ulong main = readElf.Symbols.Single(s => s.Name == "main").Addr;

            CyObjDumpParser parser = new CyObjDumpParser();
            Assert.Equal(0u, parser.RunObjDump("objdump", elf));
            Assert.Equal(GarbeRiaEncoding.LittleEndian, parser.Endian);
            var items = parser.DisassemblyInfo.Items;
            Assert.Contains(items, i => i is CyDisassemblySymbol && ((CyDisassemblySymbol)i).Name == "main" && i.Address == main);
            // The source lines objdump prints above main's code are tagged with main's first instruction.
            Assert.Contains(items, i => i is CyDisassemblySource && ((CyDisassemblySource)i).Line == "int main(void) { return counter; }" && i.Address == main);
            CyDisassemblyAssembly first = items.OfType<CyDisassemblyAssembly>().First(i => i.Address == main);
            Assert.NotEmpty(first.Bytes);
            Assert.False(string.IsNullOrWhiteSpace(first.Instruction));

            Assert.Equal(uint.MaxValue, parser.RunObjDump("objdump", Path.Combine(dir, "missing.elf")));
        }

        [Fact]
        public void GeneratedElfReadsBackThroughReadElf()
        {
            Directory.CreateDirectory(dir);
            string elf = Path.Combine(dir, "gen.elf");
            CyElfFileGenerator gen = new CyElfFileGenerator();
            gen.SetHeader(GarbeRiaEncoding.BigEndian, 8, 0, 0x1000);
            gen.SetProgramData(new byte[] { 1, 2, 3, 4 }, 0x1000);
            gen.SetSectionData(new byte[] { 9, 8, 7, 6, 5, 4 }, ".cyconfig", 1, 2, 0x90500000, 0, 0, 1);
            gen.WriteElfFile(elf);

            CyReadElfParser parser = new CyReadElfParser();
            Assert.True(parser.RunReadElf("readelf", elf, CyReadElfData.SECTIONS).IsOk);
            CyElfSectionData section = parser.Sections.Single(s => s.Name == ".cyconfig");
            Assert.Equal("PROGBITS", section.Type);
            Assert.Equal(0x90500000ul, section.Addr);
            Assert.Equal(6ul, section.Size);
            Assert.Equal(".strtab", parser.Sections.Single(s => s.Type == "STRTAB").Name);
        }
    }
}
