using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// One Intel-hex record. Address is the absolute address of a data record: the upper 16 bits
    /// come from the last extended linear address record, the lower 16 from the record itself.
    /// </summary>
    public class CyHexFileLine
    {
        public CyHexFileLine(uint upperAddress, ushort lowerAddress, CyHexRecordType type, IList<byte> data)
        {
            Address = (upperAddress & 0xFFFF0000u) | lowerAddress;
            Type = type;
            Data = data == null ? new byte[0] : data as byte[] ?? new List<byte>(data).ToArray();
        }

        public uint Address { get; private set; }
        public CyHexRecordType Type { get; private set; }
        public byte[] Data { get; private set; }

        public uint Length
        {
            get { return (uint)Data.Length; }
        }

        /// <summary>A record fits one line: at most 255 bytes, not past the end of its 64K segment.</summary>
        public bool IsValid
        {
            get { return Data.Length <= 255 && (Address & 0xFFFFu) + (uint)Data.Length <= 0x10000u; }
        }

        /// <summary>":LLAAAATT<data>CC" with the two's complement checksum.</summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(":");
            ushort low = (ushort)Address;
            byte sum = (byte)(Data.Length + (low >> 8) + (low & 0xFF) + (byte)Type);
            sb.AppendFormat("{0:X2}{1:X4}{2:X2}", Data.Length, low, (byte)Type);
            foreach (byte b in Data)
            {
                sb.AppendFormat("{0:X2}", b);
                sum += b;
            }
            sb.AppendFormat("{0:X2}", (byte)(0x100 - sum));
            return sb.ToString();
        }
    }

    /// <summary>An Intel-hex file as its list of records.</summary>
    public class CyHexFile
    {
        public CyHexFile(List<CyHexFileLine> data)
        {
            Data = data ?? new List<CyHexFileLine>();
        }

        public List<CyHexFileLine> Data { get; private set; }

        public void Append(params CyHexFileLine[] lines)
        {
            Data.AddRange(lines);
        }

        /// <summary>
        /// Reads every record, checking the checksum of each; extended linear address records set
        /// the upper address of the data records after them. Reading stops at the end-of-file record.
        /// </summary>
        public static CyErr Read(string sourceFile, out CyHexFile hexFile)
        {
            hexFile = null;
            List<CyHexFileLine> lines = new List<CyHexFileLine>();
            uint upper = 0;
            string[] text;
            try
            {
                text = File.ReadAllLines(sourceFile);
            }
            catch (Exception e)
            {
                return new CyErr(e, "Unable to read hex file '{0}': {1}", sourceFile, e.Message);
            }
            for (int n = 0; n < text.Length; n++)
            {
                string rec = text[n].Trim();
                if (rec.Length == 0)
                {
                    continue;
                }
                byte[] bytes;
                if (rec[0] != ':' || rec.Length < 11 || (rec.Length - 1) % 2 != 0 || !TryParseHex(rec.Substring(1), out bytes))
                {
                    return new CyErr("{0}({1}): invalid hex record.", sourceFile, n + 1);
                }
                if (bytes.Length != bytes[0] + 5)
                {
                    return new CyErr("{0}({1}): record length does not match its byte count.", sourceFile, n + 1);
                }
                byte sum = 0;
                foreach (byte b in bytes)
                {
                    sum += b;
                }
                if (sum != 0)
                {
                    return new CyErr("{0}({1}): checksum error.", sourceFile, n + 1);
                }
                ushort low = (ushort)((bytes[1] << 8) | bytes[2]);
                CyHexRecordType type = (CyHexRecordType)bytes[3];
                byte[] data = new byte[bytes[0]];
                Array.Copy(bytes, 4, data, 0, data.Length);
                if (type == CyHexRecordType.EXTENDED_LINEAR_ADDRESS && data.Length == 2)
                {
                    upper = (uint)((data[0] << 24) | (data[1] << 16));
                }
                lines.Add(new CyHexFileLine(type == CyHexRecordType.DATA ? upper : 0, low, type, data));
                if (type == CyHexRecordType.END_OF_FILE)
                {
                    break;
                }
            }
            hexFile = new CyHexFile(lines);
            return CyErr.Ok;
        }

        private static bool TryParseHex(string text, out byte[] bytes)
        {
            bytes = new byte[text.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                if (!byte.TryParse(text.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bytes[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Writes the records, adding an end-of-file record when the list lacks one.</summary>
        public CyErr Write(string destFile)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(destFile, false, Encoding.ASCII))
                {
                    return Write(writer);
                }
            }
            catch (Exception e)
            {
                return new CyErr(e, "Unable to write hex file '{0}': {1}", destFile, e.Message);
            }
        }

        public CyErr Write(TextWriter writer)
        {
            bool hasEnd = false;
            foreach (CyHexFileLine line in Data)
            {
                writer.WriteLine(line.ToString());
                hasEnd |= line.Type == CyHexRecordType.END_OF_FILE;
            }
            if (!hasEnd)
            {
                writer.WriteLine(new CyHexFileLine(0, 0, CyHexRecordType.END_OF_FILE, null).ToString());
            }
            return CyErr.Ok;
        }

        public CyErr Append(IEnumerable<CyHexFileLine> lines)
        {
            Data.AddRange(lines);
            return CyErr.Ok;
        }

        public void StripEof()
        {
            Data.RemoveAll(line => line.Type == CyHexRecordType.END_OF_FILE);
        }

        /// <summary>Moves every data record up by offset (modulo 2^32).</summary>
        public void Rebase(uint offset)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                if (Data[i].Type == CyHexRecordType.DATA)
                {
                    uint address = Data[i].Address + offset;
                    Data[i] = new CyHexFileLine(address, (ushort)address, CyHexRecordType.DATA, Data[i].Data);
                }
            }
        }

        /// <summary>Lowest data address; UInt32.MaxValue when the file holds no data.</summary>
        public uint FindMinAddress()
        {
            uint min = UInt32.MaxValue;
            foreach (CyHexFileLine line in Data)
            {
                if (line.Type == CyHexRecordType.DATA && line.Length > 0)
                {
                    min = Math.Min(min, line.Address);
                }
            }
            return min;
        }

        /// <summary>Highest data address (inclusive); 0 when the file holds no data.</summary>
        public uint FindMaxAddress()
        {
            uint max = 0;
            foreach (CyHexFileLine line in Data)
            {
                if (line.Type == CyHexRecordType.DATA && line.Length > 0)
                {
                    max = Math.Max(max, line.Address + line.Length - 1);
                }
            }
            return max;
        }

        /// <summary>Keeps only the data bytes in [start, start + length); other records stay.</summary>
        public void Truncate(uint start, uint length)
        {
            ulong end = (ulong)start + length;
            List<CyHexFileLine> kept = new List<CyHexFileLine>();
            foreach (CyHexFileLine line in Data)
            {
                if (line.Type != CyHexRecordType.DATA)
                {
                    kept.Add(line);
                    continue;
                }
                ulong first = Math.Max(line.Address, start);
                ulong last = Math.Min((ulong)line.Address + line.Length, end);
                if (first < last)
                {
                    byte[] part = new byte[last - first];
                    Array.Copy(line.Data, (long)(first - line.Address), part, 0, part.Length);
                    kept.Add(new CyHexFileLine((uint)first, (ushort)first, CyHexRecordType.DATA, part));
                }
            }
            Data = kept;
        }

        /// <summary>The bytes of [start, start + length), pad where no record gives one.</summary>
        public byte[] ToByteArray(uint start, uint length, byte pad)
        {
            byte[] result = new byte[length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = pad;
            }
            foreach (CyHexFileLine line in Data)
            {
                if (line.Type != CyHexRecordType.DATA)
                {
                    continue;
                }
                for (uint i = 0; i < line.Length; i++)
                {
                    ulong offset = (ulong)line.Address + i - start;
                    if (line.Address + (ulong)i >= start && offset < length)
                    {
                        result[offset] = line.Data[i];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the size low bytes of value at address, in the given byte order, into the records
        /// holding those addresses; false (and nothing written) when a byte has no record.
        /// </summary>
        public bool SetValueAtAddress(uint address, uint value, uint size, bool isLittleEndian)
        {
            CyHexFileLine[] lines = new CyHexFileLine[size];
            for (uint k = 0; k < size; k++)
            {
                foreach (CyHexFileLine line in Data)
                {
                    if (line.Type == CyHexRecordType.DATA && address + k >= line.Address && address + k - line.Address < line.Length)
                    {
                        lines[k] = line;
                    }
                }
                if (lines[k] == null)
                {
                    return false;
                }
            }
            for (uint k = 0; k < size; k++)
            {
                int shift = 8 * (int)(isLittleEndian ? k : size - 1 - k);
                lines[k].Data[address + k - lines[k].Address] = (byte)(value >> shift);
            }
            return true;
        }

        /// <summary>The sum of every data byte.</summary>
        public uint Checksum()
        {
            uint sum = 0;
            foreach (CyHexFileLine line in Data)
            {
                if (line.Type == CyHexRecordType.DATA)
                {
                    foreach (byte b in line.Data)
                    {
                        sum += b;
                    }
                }
            }
            return sum;
        }

        /// <summary>
        /// Rewrites the data as sorted records of whole (1 &lt;&lt; alignBits)-byte blocks, the gaps
        /// in a block filled with pad, each block at most one record of up to 64 bytes. With padAll
        /// every block from sectionStart to the section's end (its last data block when sectionSize
        /// is 0) is written. Data outside a sectionSize other than 0 is an error. An extended linear
        /// address record comes first wherever the upper 16 bits differ from those of prevBase or of
        /// the record before. Other records are dropped.
        /// </summary>
        public CyErr SortRealign(int alignBits, byte pad, uint prevBase, bool padAll = false, uint sectionStart = 0, uint sectionSize = 0)
        {
            uint block = 1u << alignBits;
            SortedDictionary<uint, byte[]> blocks = new SortedDictionary<uint, byte[]>();
            Func<uint, byte[]> getBlock = start =>
            {
                byte[] bytes;
                if (!blocks.TryGetValue(start, out bytes))
                {
                    bytes = new byte[block];
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        bytes[i] = pad;
                    }
                    blocks[start] = bytes;
                }
                return bytes;
            };
            foreach (CyHexFileLine line in Data)
            {
                if (line.Type != CyHexRecordType.DATA)
                {
                    continue;
                }
                for (uint i = 0; i < line.Length; i++)
                {
                    uint address = line.Address + i;
                    if (sectionSize != 0 && (address < sectionStart || address - sectionStart >= sectionSize))
                    {
                        return new CyErr("Data at 0x{0:X8} is outside section 0x{1:X8}..0x{2:X8}",
                            address, sectionStart, sectionStart + sectionSize - 1);
                    }
                    getBlock(address & ~(block - 1))[address & (block - 1)] = line.Data[i];
                }
            }
            if (padAll)
            {
                ulong end = sectionSize != 0 ? (ulong)sectionStart + sectionSize
                    : blocks.Count > 0 ? (ulong)new List<uint>(blocks.Keys)[blocks.Count - 1] + block : 0;
                for (ulong start = sectionStart & ~(block - 1); start < end; start += block)
                {
                    getBlock((uint)start);
                }
            }
            List<CyHexFileLine> lines = new List<CyHexFileLine>();
            uint upper = prevBase & 0xFFFF0000u;
            uint recordSize = Math.Min(block, 64u);
            foreach (KeyValuePair<uint, byte[]> pair in blocks)
            {
                for (uint offset = 0; offset < block; offset += recordSize)
                {
                    uint address = pair.Key + offset;
                    if ((address & 0xFFFF0000u) != upper)
                    {
                        upper = address & 0xFFFF0000u;
                        lines.Add(new CyHexFileLine(0, 0, CyHexRecordType.EXTENDED_LINEAR_ADDRESS, new byte[] { (byte)(upper >> 24), (byte)(upper >> 16) }));
                    }
                    byte[] record = new byte[recordSize];
                    Array.Copy(pair.Value, offset, record, 0, recordSize);
                    lines.Add(new CyHexFileLine(address, (ushort)address, CyHexRecordType.DATA, record));
                }
            }
            Data = lines;
            return CyErr.Ok;
        }
    }
}
