using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.IO;

using NorleNo.Common.Base;

namespace NorleNo.Common.ProjMgmt.HexTool
{
    /// <summary>
    /// This class represents the content of an ACD file.
    /// </summary>
    public class CyPSoCACDFile
	{
        /// <summary>
        /// Creates a new instance of the CyPSoCACDFile class.
        /// </summary>
        /// <param name="devId">The device ID</param>
        /// <param name="devRev">The device revision</param>
        /// <param name="checksumType">The checksum type</param>
        /// <param name="data">The ACD lines</param>
        public CyPSoCACDFile(uint devId, byte devRev, byte checksumType, IEnumerable<CyACDFileLine> data)
        {
            // A null line set is treated as an empty file.
            if (data == null)
            {
                data = new List<CyACDFileLine>();
            }
            // The input sequence is copied, so later changes to the caller's collection do not
            // affect this file.
            m_data = new List<CyACDFileLine>(data);
            this.DeviceID = devId;
            this.DeviceRev = devRev;
            this.CheckSumType = checksumType;
        }

        /// <summary>
        /// Gets a list of ACD lines in a file
        /// </summary>
        public IEnumerable<CyACDFileLine> Lines { get { return m_data; } }

        /// <summary>
        /// Indicates an unknown checksum type.
        /// </summary>
        public const byte UNKNOWN_CHECKSUM_TYPE = 255;

        /// <summary>
        /// Writes the file out to a TextWriter.
        /// </summary>
        /// <param name="writer">The writer to write to</param>
        /// <returns>An error object, or Ok on success.</returns>
        public CyErr Write(TextWriter writer)
        {
            CyErr err = CyErr.Ok;
            try
            {
                // The checksum type byte is written only when known, matching the two header forms
                // Read accepts.
                if (CheckSumType != UNKNOWN_CHECKSUM_TYPE)
                    writer.WriteLine("{0:X8}{1:X2}{2:X2}", DeviceID, DeviceRev, CheckSumType);
                else
                    writer.WriteLine("{0:X8}{1:X2}", DeviceID, DeviceRev);
                foreach (CyACDFileLine lne in m_data)
                    writer.WriteLine(lne.ToString());
            }
            catch (Exception ex)
            {
                // Lines written before the failure remain in the writer.
                err = new CyErr(ex);
            }
            return err;
        }

        /// <summary>
        /// Reads in an ACD file.
        /// </summary>
        /// <param name="path">The path to the ACD file to read</param>
        /// <param name="acdFile">The created CyPSoCACDFile instance.</param>
        /// <returns>On success, Ok, otherwise an error object.</returns>
        public static CyErr Read(string path, out CyPSoCACDFile acdFile)        
        {
            CyErr err = CyErr.Ok;
            List<CyACDFileLine> list = new List<CyACDFileLine>();
            uint devId = 0;
            byte devRev = 0;
            byte checksum = unchecked(0);
            acdFile = null;

            try
            {
                string lineIn;
                CyACDFileLine acdLne;

                using (TextReader reader = new StreamReader(path))
                {
                    lineIn = reader.ReadLine();
                    // An empty file yields a file with zero device ID and revision and no lines,
                    // not an error.
                    if (lineIn != null)
                    {
                        devId = UInt32.Parse(lineIn.Substring(0, 8), NumberStyles.HexNumber);
                        devRev = Byte.Parse(lineIn.Substring(8, 2), NumberStyles.HexNumber);
                        // A header of only 10 characters means no checksum type; it is stored as
                        // UNKNOWN_CHECKSUM_TYPE so Write emits the short header again.
                        checksum = lineIn.Length > 10 ? Byte.Parse(lineIn.Substring(10, 2), NumberStyles.HexNumber) :
                                                        CyPSoCACDFile.UNKNOWN_CHECKSUM_TYPE;
                    }

                    // Stops at the first line that fails to parse; lines already read are
                    // discarded and acdFile stays null.
                    do
                    {
                        // An empty line is not skipped and fails in Parse, so a blank trailing
                        // line makes the whole read fail.
                        lineIn = reader.ReadLine();
                        if (lineIn != null)
                        {
                            err = CyACDFileLine.Parse(lineIn, out acdLne);
                            if (err.IsOk)
                                list.Add(acdLne);
                        }
                    } while (err.IsOk && lineIn != null);

                    if (err.IsOk)
                        acdFile = new CyPSoCACDFile(devId, devRev, checksum, list);
                }
            }
            catch (Exception ex)
            {
                err = new CyErr(ex);
            }
            return err;
        }

        #region Data Members

        private List<CyACDFileLine> m_data;
        public readonly uint DeviceID;
        public readonly byte DeviceRev;
        public readonly byte CheckSumType;

        #endregion // Data Members
    }//end class CyPSoCACDFile

    /// <summary>
    /// Represents a single line of ACD data.
    /// </summary>
    public class CyACDFileLine
    {
        /// <summary>
        /// 256 is used so the subtraction yields the two's complement of the byte sum.
        /// </summary>
        private const ushort CHECKSUM_INVERTER = 256;
        private const char LINE_IDENT = ':';

        #region Constructors

        /// <summary>
        /// Constructs an ACD line
        /// </summary>
        /// <param name="arrayId">The Flash array ID</param>
        /// <param name="lineNum">The line number</param>
        /// <param name="data">The line data.</param>
        public CyACDFileLine(byte arrayId, UInt16 lineNum, byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            ArrayID = arrayId;
            LineNum = lineNum;
            // Data longer than 65535 bytes would wrap in this cast, making Length and the line's
            // length field disagree with the data written.
            Length = (UInt16)data.Length;
            Data = new byte[data.Length];
            Array.Copy(data, Data, data.Length);

            // Length and line number add both their low and high bytes; the header bytes and every
            // data byte wrap modulo 256 through the byte casts.
            Checksum  = (byte)(Length & 0xFF);
            Checksum += (byte)(Length >> 8);
            Checksum += (byte)(lineNum & 0xFF);
            Checksum += (byte)(lineNum >> 8);
            Checksum += (byte)(arrayId & 0xFF);
            // arrayId is a byte, so this shift always adds zero.
            Checksum += (byte)(arrayId >> 8);

            sb.Append(LINE_IDENT);
            sb.Append(arrayId.ToString("X2"));
            sb.Append(lineNum.ToString("X4"));
            sb.Append(Length.ToString("X4"));

            for (int idx = 0; idx < data.Length; idx++)
            {
                sb.Append(data[idx].ToString("X2"));
                Checksum += data[idx];
            }

            // Two's complement of the byte sum, so all summed bytes plus the checksum add to zero
            // modulo 256; e.g. a sum of 0x10 gives 0x100 - 0x10 = 0xF0, and a sum of 0 gives 0x00
            // after the byte cast.
            Checksum = (byte)(CHECKSUM_INVERTER - Checksum);
            sb.Append(Checksum.ToString("X2"));

            LineString = sb.ToString();
        }

        #endregion // Constructors

        /// <summary>
        /// Returns ACD line string.
        /// </summary>
        /// <returns>The string encoding of the ACD line.</returns>
        public override string ToString()
        {
            return LineString;
        }

        /// <summary>
        /// Parses an ACD line from a text line.
        /// </summary>
        /// <param name="txtLine">The line of text</param>
        /// <param name="acdLine">The parsed ACD line, or null on error.</param>
        /// <returns>CyErr.Ok on success, or an error object.</returns>
        public static CyErr Parse(string txtLine, out CyACDFileLine acdLine)
        {
            CyErr err = CyErr.Ok;
            acdLine = null;
            try
            {
                // The first character is skipped without checking that it is ':'.
                byte arrayId = byte.Parse(txtLine.Substring(1, 2), NumberStyles.HexNumber);
                ushort lineNum = ushort.Parse(txtLine.Substring(3, 4), NumberStyles.HexNumber);
                ushort length = UInt16.Parse(txtLine.Substring(7, 4), NumberStyles.HexNumber);
                // The checksum is taken from the last two characters, whatever the declared length
                // says; the length check below decides whether the line is well formed.
                byte lineChk = byte.Parse(txtLine.Substring(txtLine.Length-2), NumberStyles.HexNumber);
                byte[] data;
                int expectedLength;
                int chdIdx;

                // A line is ':' (1), array ID (2), line number (4), length (4), two hex digits per
                // data byte, then checksum (2); e.g. 3 data bytes give 6 + 13 = 19 characters.
                expectedLength = (length * 2) + 1 + 2 + 4 + 4 + 2;
                
                // Any mismatch, including trailing whitespace or a missing ':' column counted in,
                // stops parsing before data bytes are read.
                if (expectedLength != txtLine.Length)
                {
                    err = new CyErr("The length of the input line '{0}' does not match the expected length of '{1}'",
                                    txtLine.Length, expectedLength);
                }

                if (err.IsOk)
                {
                    data = new byte[length];
                    for (chdIdx = 0; chdIdx < length; chdIdx++)
                        data[chdIdx] = byte.Parse(txtLine.Substring(11 + (chdIdx * 2), 2), NumberStyles.HexNumber);

                    // The checksum is recomputed by the constructor from the parsed fields and
                    // compared below, so a line that differs in any field or data byte from its
                    // stored checksum is rejected.
                    acdLine = new CyACDFileLine(arrayId, lineNum, data);
                }

                if (err.IsOk && acdLine.Checksum != lineChk)
                {
                    err = new CyErr("Checksum from line data '{0}' does not match the computed checksum '{1}'",
                                    lineChk, acdLine.Checksum);
                }
            }
            catch (Exception ex)
            {
                err = new CyErr(ex);
            }
            return err;
        }

        #region Data Members

        public readonly string LineString;
        public readonly UInt16 Length;
        public readonly byte[] Data;
        public readonly byte Checksum;
        public readonly UInt16 LineNum;
        public readonly byte ArrayID;

        #endregion
    }
}
