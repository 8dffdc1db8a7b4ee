/*
 * Runs the cyhextool executable under mono on small Intel HEX files built in a per-test temporary
 * directory, then parses the output back into a map from address to byte and checks where each
 * section's bytes landed. Record and Hex write the input records with correct checksums. Run
 * starts the tool and returns its exit code and standard error. ReadHex rebuilds absolute
 * addresses from extended linear address records and asserts every checksum, and At reads a run of
 * bytes from that map.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>cyhextool run as its user runs it, on hex files made here; the output is read back.</summary>
    [Collection("serial")]
    public class P053_HexToolTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so every test gets its own empty directory;
        /// the GUID keeps concurrent runs apart.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "p053-" + Guid.NewGuid().ToString("N"));

        public P053_HexToolTests() { Directory.CreateDirectory(dir); }

        /// <summary>
        /// Removes the directory recursively, including the outputs the tool wrote there.
        /// </summary>
        public void Dispose() { Directory.Delete(dir, true); }

        string In(string name) { return Path.Combine(dir, name); }

        /// <summary>
        /// Builds one record: count, 16-bit address, type, data, then a checksum that makes all the
        /// bytes sum to zero modulo 256. For address 0x10, type 0 and data AA AA, the bytes are 02
        /// 00 10 00 AA AA and sum to 0x166. Negating that and keeping the low byte gives 0x9A, so
        /// the line is :02001000AAAA9A.
        /// </summary>
        static string Record(uint address, byte type, byte[] data)
        {
            // Only the low 16 bits of address are kept, so every caller here stays below 0x10000.
            List<byte> bytes = new List<byte> { (byte)data.Length, (byte)(address >> 8), (byte)address, type };
            bytes.AddRange(data);
            // The sum is an int; casting its negation to byte keeps the low 8 bits, which is the
            // two's complement of the byte sum.
            bytes.Add((byte)-bytes.Sum(b => b));
            return ":" + string.Concat(bytes.Select(b => b.ToString("X2")));
        }

        /// <summary>A hex file with one data record per (address, bytes) pair, all below 64 KB.</summary>
        string Hex(string name, params object[] addressBytes)
        {
            List<string> lines = new List<string>();
            // Arguments come in pairs: an address that Convert.ToUInt32 accepts, followed by its
            // byte array.
            for (int i = 0; i < addressBytes.Length; i += 2)
            {
                lines.Add(Record(Convert.ToUInt32(addressBytes[i]), 0, (byte[])addressBytes[i + 1]));
            }
            // Every file ends with the end-of-file record, which ReadHex also demands of the
            // tool's output.
            lines.Add(":00000001FF");
            File.WriteAllLines(In(name), lines);
            return In(name);
        }

        /// <summary>
        /// Starts cyhextool.exe from the test output directory through mono, wrapping each argument
        /// in double quotes so that paths stay whole. Standard output is drained and dropped.
        /// Standard error comes back for message checks, and the exit code is returned once the
        /// process has ended.
        /// </summary>
        int Run(out string stdErr, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cyhextool.exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            };
            using (Process p = Process.Start(info))
            {
                p.StandardOutput.ReadToEnd();
                stdErr = p.StandardError.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        /// <summary>The output's bytes by absolute address, checking each record's checksum.</summary>
        static Dictionary<uint, byte> ReadHex(string path, out int records)
        {
            Dictionary<uint, byte> memory = new Dictionary<uint, byte>();
            // Holds the upper 16 address bits from the last type-4 record, so data that comes
            // before any such record lies in the first 64 KB.
            uint upper = 0;
            string[] lines = File.ReadAllLines(path);
            records = lines.Length;
            foreach (string line in lines)
            {
                // Skips the colon and turns each following pair of hex digits into a byte, so b
                // holds the count, the address high and low bytes, the type, the data and the
                // checksum.
                byte[] b = Enumerable.Range(0, (line.Length - 1) / 2).Select(i => Convert.ToByte(line.Substring(1 + 2 * i, 2), 16)).ToArray();
                // In a valid record, the bytes (checksum included) sum to a multiple of 256.
                Assert.Equal(0, b.Sum(x => x) & 0xFF);
                // A type-4 record carrying 90 30 sets upper to 0x90300000, and later data records
                // add their 16-bit offsets to it.
                if (b[3] == 4) upper = (uint)((b[4] << 24) | (b[5] << 16));
                // Only type-0 records put bytes into memory; if an address repeats, the byte
                // written last is kept.
                if (b[3] == 0)
                    for (int i = 0; i < b[0]; i++) memory[upper + (uint)((b[1] << 8) | b[2]) + (uint)i] = b[4 + i];
            }
            Assert.Equal(":00000001FF", lines.Last());
            return memory;
        }

        static byte[] At(Dictionary<uint, byte> memory, uint address, int count)
        {
            // Indexing the dictionary throws when an address is absent, so At also asserts that
            // the tool wrote every byte in the range.
            return Enumerable.Range(0, count).Select(i => memory[address + (uint)i]).ToArray();
        }

        [Fact]
        public void CompositeImageGetsPaddedProgramChecksumLatchesMetaAndProtection()
        {
            string a = Hex("a.hex", 0x0, new byte[] { 1, 2, 3, 4 }, 0x10, new byte[] { 0xAA, 0xAA });
            string b = Hex("b.hex", 0x80, new byte[] { 0x11, 0x22 });
            string err;
            // The =80:2:C0 suffix takes two bytes of b from 0x80 and places them at 0xC0; the
            // latch, meta and protection values are hex byte strings.
            Assert.Equal(0, Run(out err, "-f", a + "," + b + "=80:2:C0", "-id", "2E123069", "-o", In("out.hex"), "-a", "PROGRAM=0:100",
                "-cunv", "01020304", "-wonv", "0A0B0C0D", "-meta", "0506", "-chipProt", "07"));
            int records;
            Dictionary<uint, byte> m = ReadHex(In("out.hex"), out records);
            // Every address from 0 to 0xFF is present below 0x80000000, so the program section is
            // padded to its full 0x100 bytes and nothing is written past it.
            Assert.Equal(Enumerable.Range(0, 0x100).Select(i => (uint)i), m.Keys.Where(k => k < 0x80000000).OrderBy(k => k));
            // The gap after a's first four bytes reads as zero.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 0 }, At(m, 0, 5));
            Assert.Equal(new byte[] { 0, 0x11, 0x22, 0 }, At(m, 0xBF, 4));   // b's window 0x80..0x81 placed at 0xC0
            // The -cunv bytes land at 0x90000000 and the -wonv bytes at 0x90100000.
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, At(m, 0x90000000, 4));
            Assert.Equal(new byte[] { 0xA, 0xB, 0xC, 0xD }, At(m, 0x90100000, 4));
            // 1+2+3+4 + 2*0xAA + 0x11+0x22 = 0x191
            Assert.Equal(new byte[] { 0x01, 0x91 }, At(m, 0x90300000, 2));
            // The twelve bytes at 0x90500000 are compared as a whole; the -id bytes and the -meta
            // bytes 05 06 appear among them.
            Assert.Equal(new byte[] { 0, 2, 0x2E, 0x12, 0x30, 0x69, 5, 6, 0x2E, 0x12, 0x31, 0xFA }, At(m, 0x90500000, 12));
            Assert.Equal(7, m[0x90600000]);
            // With no -prot file, all 64 bytes at 0x90400000 are still written, each of them zero.
            Assert.Equal(new byte[64], At(m, 0x90400000, 64));
        }

        [Fact]
        public void EccEepromAndProtectionFilesGoToTheirSections()
        {
            string err;
            // The ECC byte at offset 2, the EEPROM byte at offset 1 and the protection byte at 0
            // go to offsets from the CONFIG, EEPROM and 0x90400000 bases.
            Assert.Equal(0, Run(out err, "-f", Hex("a.hex", 0, new byte[] { 1 }) + "=0:40", "-id", "1", "-o", In("out.hex"),
                "-a", "PROGRAM=0:80,CONFIG=80000000:40,EEPROM=90200000:40", "-ecc", Hex("ecc.hex", 2, new byte[] { 0xC0 }),
                "-ee", Hex("ee.hex", 1, new byte[] { 0xEE }), "-prot", Hex("prot.hex", 0, new byte[] { 0x55 })));
            int records;
            Dictionary<uint, byte> m = ReadHex(In("out.hex"), out records);
            Assert.Equal(new byte[] { 0, 0, 0xC0, 0 }, At(m, 0x80000000, 4));
            // CONFIG is padded to its full 0x40 bytes.
            Assert.Equal(0x40, m.Keys.Count(k => k >> 28 == 8));
            Assert.Equal(new byte[] { 0, 0xEE }, At(m, 0x90200000, 2));
            Assert.Equal(0x55, m[0x90400000]);
            // 0x01 from the program plus 0xC0 from ECC gives 0xC1, so the EEPROM byte 0xEE and the
            // protection byte 0x55 are not added.
            Assert.Equal(new byte[] { 0, 0xC1 }, At(m, 0x90300000, 2));   // the checksum counts the ECC byte

            // This run reuses a.hex and ee.hex; -ee without an EEPROM entry in -a makes the tool
            // exit with 1.
            Assert.Equal(1, Run(out err, "-f", In("a.hex"), "-id", "1", "-o", In("out2.hex"), "-a", "PROGRAM=0:80", "-ee", In("ee.hex")));
            Assert.Contains("Must specify size of EEPROM data area", err);
        }

        [Fact]
        public void BootloaderAndApplicationJoinWithMetadataRowAtTopOfFlash()
        {
            // Decimal 256 is 0x100, which is where the application starts and the entry value in
            // the meta row.
            File.WriteAllText(In("entry.txt"), "256\n");
            string err;
            // The bootloader also holds 0xFF at 0x100, and the check below shows that the
            // application's byte wins there. The meta row sits at 0x400 - 0x40 = 0x3C0, the last
            // 64-byte line of PROGRAM=0:400.
            Assert.Equal(0, Run(out err, "-bl", Hex("bl.hex", 0, new byte[] { 0xB0, 0xB1 }, 0x100, new byte[] { 0xFF }),
                "-ld", Hex("app.hex", 0x100, new byte[] { 0xA0, 0xA1, 0xA2, 0xA3 }), "-acdStart", "100", "-e", In("entry.txt"),
                "-flsLine", "64", "-id", "2E123069", "-o", In("out.hex"), "-a", "PROGRAM=0:400", "-blver", "0102"));
            int records;
            Dictionary<uint, byte> m = ReadHex(In("out.hex"), out records);
            // Address 2 is a gap and reads as zero.
            Assert.Equal(new byte[] { 0xB0, 0xB1, 0 }, At(m, 0, 3));
            Assert.Equal(new byte[] { 0xA0, 0xA1, 0xA2, 0xA3 }, At(m, 0x100, 4));
            // checksum 0x100 - 0x86, entry 0x100, meta row 3, length 0x40 (big endian), inactive, version data at 18
            Assert.Equal(new byte[] { 0x7A, 0, 0, 1, 0, 0, 0, 0, 3, 0, 0, 0, 0x40, 0, 0, 0, 0, 0, 1, 2 }, At(m, 0x3C0, 20));
        }

        [Fact]
        public void AcdUploadFileHoldsFlashRowsMetaRowAndEepromRows()
        {
            File.WriteAllText(In("entry.txt"), "256\n");
            string err;
            // -acd writes the text upload format. With -arraySize 256 and -flsLine 64, the
            // expected lines below use array = address / 256 and row = (address % 256) / 64, so
            // 0x3C0 gives array 3, row 3.
            Assert.Equal(0, Run(out err, "-acd", "-f", Hex("img.hex", 0, new byte[] { 0xB0 }, 0x100, new byte[] { 0xA0, 0xA1, 0xA2, 0xA3 }),
                "-id", "2E123069", "-rev", "00", "-acdStart", "100", "-e", In("entry.txt"), "-flsLine", "64", "-arraySize", "256",
                "-a", "PROGRAM=0:400,EEPROM=90200000:40", "-ee", Hex("ee.hex", 0, new byte[] { 0xEE, 0xE1 }), "-blChkType", "0",
                "-endian", "l", "-o", In("out.cyacd")));
            string[] lines = File.ReadAllLines(In("out.cyacd"));
            Assert.Equal("2E1230690000", lines[0]);
            // array 1 (0x100 / 256), row 0, 64 bytes
            Assert.StartsWith(":010000" + "0040" + "A0A1A2A300", lines[1]);
            // the meta row at 0x3C0: array 3, row 3; checksum, entry, meta row, length, little endian
            Assert.StartsWith(":030003" + "0040" + "7A00010000" + "03000000" + "40000000", lines[2]);
            // EEPROM from array 64, 16-byte rows
            Assert.StartsWith(":400000" + "0010" + "EEE100", lines[3]);
            Assert.StartsWith(":400003" + "0010" + "0000", lines[6]);
            // The header, one flash row, the meta row and four 16-byte EEPROM rows covering 0x40
            // bytes make seven lines; the bootloader byte at 0 yields no row.
            Assert.Equal(7, lines.Length);
        }

        [Fact]
        public void BootloaderSizeAndChecksumAreWrittenAtTheAddressesGiven()
        {
            // Both files hold decimal addresses: the size goes at 16 and the checksum byte at 20.
            File.WriteAllText(In("size.txt"), "16\n");
            File.WriteAllText(In("cks.txt"), "20\n");
            string err;
            // Bytes 1 to 32 sit at addresses 0 to 31, so addresses 16 to 20 start out as 17 to 21
            // and are overwritten.
            Assert.Equal(0, Run(out err, "-f", Hex("bl.hex", 0, Enumerable.Range(1, 32).Select(i => (byte)i).ToArray()), "-id", "1",
                "-o", In("out.hex"), "-a", "PROGRAM=0:80", "-blsize", In("size.txt"), "-blcks", In("cks.txt"), "-flsLine", "64",
                "-endian", "l", "-chksumRange", "0:F"));
            int records;
            Dictionary<uint, byte> m = ReadHex(In("out.hex"), out records);
            // The size 0x40 is stored little endian as 40 00 00 00. The range 0:F covers the bytes
            // 1 to 16, whose sum is 136 = 0x88, which leaves 0x78.
            Assert.Equal(new byte[] { 0x40, 0, 0, 0, 0x78 }, At(m, 16, 5));   // 0x100 - (1+...+16)

            // Only the checksum address changes, and the run must fail with exit code 1.
            File.WriteAllText(In("cks.txt"), "100\n");
            Assert.Equal(1, Run(out err, "-f", In("bl.hex"), "-id", "1", "-o", In("out2.hex"), "-a", "PROGRAM=0:80",
                "-blsize", In("size.txt"), "-blcks", In("cks.txt"), "-flsLine", "64"));
            Assert.Contains("Invalid checksum address provided by -blcks", err);
        }

        [Fact]
        public void BadInputsFailWithTheirMessages()
        {
            // a holds one byte at 0 and one at 0x80.
            string a = Hex("a.hex", 0, new byte[] { 1 }, 0x80, new byte[] { 2 });
            string err;
            // Without -o, the tool prints its usage text as well as the error and exits with 1.
            Assert.Equal(1, Run(out err, "-f", a, "-id", "1"));
            Assert.Contains("cyhextool -f in1.hex", err);
            Assert.Contains("Output file required (-o)", err);
            // Naming the same file twice puts two bytes at every address, which the tool reports
            // as an overlap.
            Assert.Equal(1, Run(out err, "-f", a + "," + a, "-id", "1", "-o", In("o.hex"), "-a", "PROGRAM=0:100"));
            Assert.Contains("overlaps", err);
            // PROGRAM=0:80 ends at 0x7F, so the byte at 0x80 falls outside it.
            Assert.Equal(1, Run(out err, "-f", a, "-id", "1", "-o", In("o.hex"), "-a", "PROGRAM=0:80"));
            Assert.Contains("exceeds bounds of section 0x00000000..0x0000007F", err);
            Assert.Equal(1, Run(out err, "-f", a, "-id", "1", "-o", In("o.hex"), "-a", "PROGRAM=0:100", "-cunv", "0102"));
            Assert.Contains("Customer NV Latch must be 4 bytes", err);
            // 04 00 00 00 01 02 03 04 sum to 0x0E, which calls for a checksum of 0xF2, so the F3
            // here is reported as a checksum error.
            File.WriteAllText(In("bad.hex"), ":0400000001020304F3\n");
            Assert.Equal(1, Run(out err, "-f", In("bad.hex"), "-id", "1", "-o", In("o.hex"), "-a", "PROGRAM=0:100"));
            Assert.Contains("checksum error", err);
        }
    }
}
