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
        public CyHexFileLine(uint upperAddress, ushort lowerAddress, CyHexRecordType type, byte[] data)
        {
            Address = (upperAddress & 0xFFFF0000u) | lowerAddress;
            Type = type;
            Data = data ?? new byte[0];
        }

        public uint Address { get; private set; }
        public CyHexRecordType Type { get; private set; }
        public byte[] Data { get; private set; }

        public uint Length
        {
            get { return (uint)Data.Length; }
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
                }
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                return new CyErr(e, "Unable to write hex file '{0}': {1}", destFile, e.Message);
            }
        }
    }
}
