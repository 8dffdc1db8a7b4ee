/*
 * Runs the symbol finder program under mono on an ELF from P049_Elf.Build and compares its answer
 * with the address nm reports. One test checks the decimal output, the -l mask and the -p output
 * file. The other checks that an unknown symbol, a non-ELF file and a missing -f each exit with
 * code 1.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The symbol finder program, run as its user runs it, on an ELF built with gcc.</summary>
    public class P014_SymbolFinderTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "p014-" + Guid.NewGuid().ToString("N"));

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Standard output is read to the end before WaitForExit, so a full pipe cannot stall the
        /// child.
        /// </summary>
        int Run(string args, out string output)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NorleNo.Common.ProjMgmt.SymbolFinder.exe");
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (Process p = Process.Start(psi))
            {
                output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        /// <summary>
        /// Parses nm lines of the form address, type, name, split on single spaces; the address
        /// field is hex, and a symbol that is not found throws.
        /// </summary>
        static ulong NmAddress(string elf, string symbol)
        {
            ProcessStartInfo psi = new ProcessStartInfo("nm", "\"" + elf + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                foreach (string line in p.StandardOutput.ReadToEnd().Split('\n'))
                {
                    string[] f = line.Split(' ');
                    // Only lines with exactly three fields and a matching name count, so other
                    // lines such as blank ones are skipped.
                    if (f.Length == 3 && f[2] == symbol)
                        return Convert.ToUInt64(f[0], 16);
                }
            }
            throw new InvalidOperationException(symbol);
        }

        [Fact]
        public void FindsTheSymbolsAddressAndStripsTheBase()
        {
            string elf = P049_Elf.Build(dir);
            ulong table = NmAddress(elf, "table");
            string output;
            Assert.Equal(0, Run("-f \"" + elf + "\" -s table", out output));
            // The finder prints the address in decimal, so the nm value is compared through
            // ToString.
            Assert.Equal(table.ToString(), output.Trim());

            // -l clears the given address bits; -p writes the result to a file instead.
            string outFile = Path.Combine(dir, "addr.txt");
            // For example, table at 0x20000104 gives mask 0x20000000, passed as "20000000", and
            // the expected output is 0x104, which is 260.
            ulong mask = table & 0xFFFF0000;
            Assert.Equal(0, Run("-f \"" + elf + "\" -s table -l " + mask.ToString("X") + " -p \"" + outFile + "\"", out output));
            Assert.Equal((table & 0xFFFF).ToString(), File.ReadAllText(outFile).Trim());
        }

        [Fact]
        public void UnknownSymbolNonElfAndMissingArgumentsFail()
        {
            string elf = P049_Elf.Build(dir);
            string output;
            // Exit code 1 for an unknown symbol, with its name in the output.
            Assert.Equal(1, Run("-f \"" + elf + "\" -s nosuch", out output));
            Assert.Contains("nosuch", output);
            // readelf's own exit code comes back for a file that is no ELF.
            Assert.Equal(1, Run("-f \"" + Path.Combine(dir, "t.c") + "\" -s table", out output));
            // Without -f the usage line is printed and the exit code is 1.
            Assert.Equal(1, Run("-s table", out output));
            Assert.Contains("-f <elffile> -s <symbol>", output);
        }
    }
}
