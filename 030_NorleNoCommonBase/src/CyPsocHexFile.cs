using System;
using System.Collections.Generic;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Splits a programmer hex image into fixed memory sections, each selected by a base address
    /// and a maximum length, so one record list can serve program, config, NVL, EEPROM and metadata
    /// views.
    /// </summary>
    public class CyPsocHexFile : CyHexFile
    {
        #region Constants

        // Chip versions
        public const ushort PSOC3_FILE_VERSION = 1;
        public const ushort LATEST_FILE_VERSION = 2;

        // Base addresses for sections
        public const uint ADDRESS_PROGRAM = 0x00000000u;
        /// <summary>
        /// Section bases sit far above any program address, so a line's address alone decides which
        /// section it belongs to.
        /// </summary>
        public const uint ADDRESS_CONFIG = 0x80000000u;
        public const uint ADDRESS_CUSTNVLAT = 0x90000000u;
        public const uint ADDRESS_WONVLAT = 0x90100000u;
        public const uint ADDRESS_EEPROM = 0x90200000u;
        public const uint ADDRESS_CHECKSUM = 0x90300000u;
        public const uint ADDRESS_FLASH_PROTECT = 0x90400000u;
        public const uint ADDRESS_META = 0x90500000u;
        public const uint ADDRESS_CHIP_PROTECT = 0x90600000u;

        // Max sizes for sections. These are the max sizes that
        // a single section can be in a PSoC3/4/5LP HEX file.
        // There is no actual limit on the number of bytes in
        // a single section as the file format supports
        // discontiguous sections. The size limit requirement
        // comes from an EMBOS limitation that in theory
        // is solvable, but as of Feb 17, 2012 this requirement
        // has not been solved.
        // and so for now we
        // set a max size for each type of memory.

        public const uint MAX_SIZE_PROGRAM = 0x80000000u;

        /// <remarks>Not sure where 256MB comes from.  Nothing is specified in the TRM.</remarks>
        public const uint MAX_SIZE_CONFIG = 0x10000000u;

        /// <summary>
        /// Normally this memory is never programmed it is used as a place to get values
        /// from when the user does a "revert to factory settings."  The actual place
        /// where these are "factory" programmed is a row in program flash memory (see
        /// the TRM).
        /// </summary>
        /// <remarks>Normally this memory is never programmed it is used as a place to get values from when the user does a "revert to factory settings."  The actual place where these are "factory" programmed is a row in program flash memory (see the TRM). The TRM mentions 32 bytes, but not sure where 1MB comes from.</remarks>
        public const uint MAX_SIZE_CUSTNVLAT = 0x100000u;   // 32 bytes in TRM, but not sure where 1MB comes from

        public const uint MAX_SIZE_WONVLAT = 0x100000u;

        /// <remarks>EEPROM is mentioned as 2KB in the TRM, but not sure where 1MB comes from.</remarks>
        public const uint MAX_SIZE_EEPROM = 0x100000u;     // only has 2KB in the TRM, but not sure where 1MB comes from

        /// <remarks>Not defined in the TRM (per the referenced code, CY_PSOC3_CHECKSUM_SIZE). Not sure where 1MB comes from.</remarks>
        public const uint MAX_SIZE_CHECKSUM = 0x100000u;    // not defined in TRM (referenced code has it as CY_PSOC3_CHECKSUM_SIZE), not sure where 1MB comes from

        /// <remarks>Not defined in the TRM.  Not sure where 1MB comes from.</remarks>
        public const uint MAX_SIZE_FLASH_PROTECT = 0x100000u;   // not defined in TRM, not sure where 1MB comes from

        /// <summary>
        /// The TRM says metadata stores threshold (3 bytes), number of zones (1 byte), clock frequency (1 byte), and pump clock (1 byte).
        /// </summary>
        /// <remarks>Not sure where 1MB comes from</remarks>
        public const uint MAX_SIZE_META = 0x100000u;

        /// <remarks>Not defined in the TRM, thought to be 1,000 bytes.  Not sure where 1MB comes from.</remarks>
        public const uint MAX_SIZE_CHIP_PROTECT = 0x100000u;  // not defined in TRM, not sure where 1MB comes from

        /// <summary>
        /// Gaps between records inside a section come out as this value, because a fresh byte array
        /// is zero-filled.
        /// </summary>
        public const byte PADDING_BYTE = 0;

        #endregion

        #region Public data

        /// <summary>
        /// Each property rescans every record and builds a new array, so cache the result rather
        /// than reading it in a loop.
        /// </summary>
        public byte[] ProgramData
        {
            get { return GetSectionData(CyPsocHexFile.ADDRESS_PROGRAM, CyPsocHexFile.MAX_SIZE_PROGRAM); }
        }
        public byte[] ConfigData
        {
            get { return GetSectionData(CyPsocHexFile.ADDRESS_CONFIG, CyPsocHexFile.MAX_SIZE_CONFIG); }
        }
        public byte[] CustNvlData
        {
            get { return GetSectionData(CyPsocHexFile.ADDRESS_CUSTNVLAT, CyPsocHexFile.MAX_SIZE_CUSTNVLAT); }
        }
        public byte[] WoNvlData
        {
            get { return GetSectionData(CyPsocHexFile.ADDRESS_WONVLAT, CyPsocHexFile.MAX_SIZE_WONVLAT); }
        }
        public byte[] EepromData
        {
            get { return GetSectionData(CyPsocHexFile.ADDRESS_EEPROM, CyPsocHexFile.MAX_SIZE_EEPROM); }
        }
        public byte[] ChecksumData
        {
            get { return GetSectionData(CyPsocHexFile.ADDRESS_CHECKSUM, CyPsocHexFile.MAX_SIZE_CHECKSUM); }
        }
        public byte[] FlashProtectData
        {
            get { return GetSectionData(CyPsocHexFile.ADDRESS_FLASH_PROTECT, CyPsocHexFile.MAX_SIZE_FLASH_PROTECT); }
        }
        public byte[] MetaData
        {
            get { return GetSectionData(CyPsocHexFile.ADDRESS_META, CyPsocHexFile.MAX_SIZE_META); }
        }
        public byte[] ChipProtectData
        {
            get { return GetSectionData(CyPsocHexFile.ADDRESS_CHIP_PROTECT, CyPsocHexFile.MAX_SIZE_CHIP_PROTECT); }
        }

        #endregion

        #region Constructor

        public CyPsocHexFile(List<CyHexFileLine> data)
            : base(data)
        {
        }
        
        #endregion

        /// <summary>
        /// Gathers every data byte that falls in [startAddr, startAddr + maxSize - 1] into one
        /// array indexed from startAddr. The result runs to the highest address seen, so a section
        /// holding only 0x80000010..0x8000001F comes back 32 bytes long with the first 16 as
        /// padding. If no record touches the section, the result is empty.
        /// </summary>
        private byte[] GetSectionData(uint startAddr, uint maxSize)
        {
            // Starts small and doubles on demand: 32, 64, 128... until it covers the highest
            // offset written.
            byte[] resultData = new byte[32];
            // For the program section this is exactly 0x7FFFFFFF; the sums stay inside uint for
            // every section constant here.
            uint maxAddr = startAddr + maxSize - 1;
            uint resultEndAddr = startAddr;
            foreach (CyHexFileLine line in Data)
            {
                // ignore lines that do not contain data
                if (line.Type != CyHexRecordType.DATA)
                    continue;

                // determine the range of addresses of this line
                uint lineStartAddr = line.Address;
                // A zero-length record makes this one less than its start, so such a record never
                // yields any bytes.
                uint lineEndAddr = line.Address + line.Length - 1;

                // if the range does not overlap the area we're interested in, ignore it
                if ((lineStartAddr > maxAddr) || (lineEndAddr < startAddr))
                    continue;

                // calculate the range of addresses we want from this range
                uint beginAddr = Math.Max(startAddr, lineStartAddr);
                // Clips the record to the section so bytes past maxAddr are never copied, even
                // when a record straddles the boundary.
                uint endAddr = Math.Min(lineEndAddr, maxAddr);

                // remember the latest end addr we've seen so we know how much resultData is filled
                if (endAddr >= resultEndAddr)
                    resultEndAddr = endAddr + 1;

                // resize the output array if we don't have enough space
                while ((endAddr - startAddr) >= resultData.Length)
                {
                    // The length is an int, so a section needing more than int.MaxValue bytes
                    // cannot be held here.
                    Array.Resize(ref resultData, resultData.Length * 2);
                }

                // file the resultData byte-by-byte
                for (uint addr = beginAddr, lineDataIdx = addr - lineStartAddr, resultDataIdx = addr - startAddr;
                        addr <= endAddr;
                        ++addr, ++lineDataIdx, ++resultDataIdx)
                {
                    // Later records overwrite earlier ones at the same address.
                    resultData[resultDataIdx] = line.Data[lineDataIdx];
                }
            }

            // at the end resize the array to the correct length
            Array.Resize(ref resultData, (int)(resultEndAddr - startAddr));

            return resultData;
        }

        #region Load

        /// <summary>
        /// On failure hexData is null and the returned error carries the reason; callers must check
        /// the error before use.
        /// </summary>
        public static CyErr Read(string sourceFile, out CyPsocHexFile hexData)
        {
            CyHexFile tempHexFile;

            CyErr err = CyHexFile.Read(sourceFile, out tempHexFile);

            hexData = err.IsOk ? new CyPsocHexFile(tempHexFile.Data) : null;

            return err;
        }

        #endregion

        /// <summary>
        /// Fixed 12-byte big-endian record: version(2), silicon ID(4), silicon rev(1), debug
        /// flag(1), checksum(4).
        /// </summary>
        public class CyPSoCHexMetaData
        {
            public const int META_SIZE = 12;

            public readonly byte[] Data;
            public readonly ushort Version;
            public readonly uint SiliconID;
            public readonly byte SiliconRev;
            public readonly byte DebugEnabled;
            public readonly uint Checksum;

            /// <summary>
            /// Requires at least META_SIZE bytes; keeps the caller's array as Data instead of
            /// copying it.
            /// </summary>
            public CyPSoCHexMetaData(byte[] data)
            {
                Data = data;
                Version = (ushort)((Data[0] << 8) | Data[1]);
                // Most significant byte first: bytes 12 34 56 78 give 0x12345678.
                SiliconID = ((uint)Data[2] << 24) | ((uint)Data[3] << 16) | ((uint)Data[4] << 8) | (uint)Data[5];
                SiliconRev = Data[6];
                DebugEnabled = Data[7];
                Checksum = ((uint)Data[8] << 24) | ((uint)Data[9] << 16) | ((uint)Data[10] << 8) | (uint)Data[11];
            }

            public CyPSoCHexMetaData(ushort version, uint siliconId, byte siliconRev, byte debugEnabled, uint checksum)
            {
                Version = version;
                SiliconID = siliconId;
                SiliconRev = siliconRev;
                DebugEnabled = debugEnabled;
                Checksum = checksum;
                Data = new byte[]
                    {
                        (byte)(this.Version >> 8),
                        (byte)(this.Version),
                        (byte)(this.SiliconID >> 24),
                        (byte)(this.SiliconID >> 16),
                        (byte)(this.SiliconID >> 8),
                        (byte)(this.SiliconID),
                        this.SiliconRev,
                        this.DebugEnabled,
                        (byte)(this.Checksum >> 24),
                        (byte)(this.Checksum >> 16),
                        (byte)(this.Checksum >> 8),
                        (byte)(this.Checksum)
                    };
            }
        }

        #region Bootloader hex section
        /// <summary>
        /// Builds and reads the 64-byte block at the very end of program flash that describes a
        /// bootloader or bootloadable image.
        /// </summary>
        public class BootloaderMetaData
        {
            /// <summary>
            /// Bootloader version data starts at byte 18 of the 64-byte block.
            /// </summary>
            public const int VERSION_INFO_OFFSET = 18;

            public const uint ACD_META_DATA_LEN = 64;

            private const int BOOTLOADER_METADATA_LENGTH = 12;

            public readonly byte[] Data;

            /// <summary>
            /// Layout: [0] checksum, [1..4] entry address, [5..8] bootloader line count, [9..12]
            /// valid length, [16] active flag, then verData from offset 18. Bytes 13-15 and 17 stay
            /// zero. verData must fit in the 46 bytes after offset 18.
            /// </summary>
            public static byte[] CreateBootloadableMetaData(bool isLittleEndian,
                                        byte checkSum,
                                        uint numBLLines,
                                        uint entryAddr,
                                        uint validACDLenBytes,
                                        bool active,
                                        byte[] verData)
            {
                // Create a new 64 byte array
                byte[] result = new byte[ACD_META_DATA_LEN];

                // Populate it
                result[0] = checkSum;
                // Fields are first written little-endian; the big-endian case reverses each 4-byte
                // group below. For example entryAddr 0x00001234 gives 34 12 00 00, or 00 00 12 34
                // when reversed.
                result[1] = (byte)(entryAddr & 0xffu);
                result[2] = (byte)(entryAddr >> 8);
                result[3] = (byte)(entryAddr >> 16);
                result[4] = (byte)(entryAddr >> 24);
                result[5] = (byte)(numBLLines & 0xffu);
                result[6] = (byte)(numBLLines >> 8);
                result[7] = (byte)(numBLLines >> 16);
                result[8] = (byte)(numBLLines >> 24);
                result[9] = (byte)(validACDLenBytes & 0xffu);
                result[10] = (byte)(validACDLenBytes >> 8);
                result[11] = (byte)(validACDLenBytes >> 16);
                result[12] = (byte)(validACDLenBytes >> 24);
                result[16] = (byte)(active ? 1 : 0);
                Array.Copy(verData, 0, result, VERSION_INFO_OFFSET, verData.Length);

                // Only the three multi-byte fields are reversed; the single bytes and verData are
                // left as given.
                if (!isLittleEndian)
                {
                    Array.Reverse(result, 1, 4);
                    Array.Reverse(result, 5, 4);
                    Array.Reverse(result, 9, 4);
                }
                return result;
            }

            /// <summary>
            /// Reads the 12 bytes laid out by LayoutBtldrData from the metadata block, which must
            /// be the last 64 bytes of ProgramData. A program image shorter than 64 bytes makes the
            /// copy throw.
            /// </summary>
            public static void ExtractBtldrData(CyPsocHexFile file, bool isLittleEndian, out UInt16 version, out byte apps, out byte checksum, out bool checksumEcc, out bool isCopier, out bool isLauncher)
            {
                byte[] programData = file.ProgramData;

                // Cut out the last 64 bytes.  These 64 bytes will include the ACD META DATA with the bootloader offsets.
                byte[] pdata = new byte[ACD_META_DATA_LEN];
                Array.Copy(programData, programData.Length - pdata.Length, pdata, 0, pdata.Length);

                // Now take the 12 bytes at the version info offset.  These are the actual offsets located in the ACD
                byte[] tempData = new byte[12];
                int tempIdx = VERSION_INFO_OFFSET;
                Array.Copy(pdata, tempIdx, tempData, 0, 12);

                version = isLittleEndian ? (ushort)(tempData[0] + ((int)tempData[1] << 8)) : (ushort)(tempData[1] + ((int)tempData[0] << 8));
                // A stored count of 0 is reported as one application image.
                apps = tempData[2] == 0 ? (byte)1 : tempData[2];
                checksum = tempData[3];
                checksumEcc = (tempData[4] == 1);
                isCopier = (tempData[11] & 0x01) > 0;
                isLauncher = (tempData[11] & 0x02) > 0;
            }

            /// <summary>
            /// Produces the 12 bytes that ExtractBtldrData reads: version(2), image count,
            /// checksum, ECC flag, six zero bytes, then flags with bit 0 set for copier and bit 1
            /// for launcher.
            /// </summary>
            public static byte[] LayoutBtldrData(bool isLittleEndian, ushort version, byte checksum, byte appImages, bool checksumEcc, bool isCopier, bool isLauncher)
            {
                byte flags = 0;
                if (isCopier)
                    flags |= 0x01;
                if (isLauncher)
                    flags |= 0x02;

                byte[] result = new byte[]
                {
                    (byte)(version),
                    (byte)(version >> 8),
                    appImages,
                    checksum,                   // Checksum
                    checksumEcc ? (byte)1 : (byte)0,
                    0, 0, 0, 0, 0, 0,
                    flags                       // Flags (Copier, Launcher)
                };
                // For big-endian targets only the version bytes swap, so version 0x0102 is written
                // as 01 02 instead of 02 01.
                if (!isLittleEndian)
                {
                    result[0] = (byte)(version >> 8);
                    result[1] = (byte)(version);
                }
                return result;
            }

            // This function returns the bootloadable version metadata.  It fills in everything needed to load a bootloadable CYACD albeit some slots can be left as zeros
            public static byte[] LayoutBootloadableVersionMetadata(bool isLittleEndian,
                                                                   UInt16 bootloaderVersion,
                                                                   UInt16 loadableId,
                                                                   UInt16 loadableVersion,
                                                                   UInt32 loadableCustId,
                                                                   bool copierSupported,
                                                                   UInt32 checksumExcludeSize)
            {
                // 18 bytes in the target's byte order. Bytes 10, 12 and 13 are always zero, and
                // byte 11 holds the copier flag.
                byte[] metadata;
                if (isLittleEndian)
                {
                    metadata = new byte[VERSION_INFO_OFFSET];
                    metadata[0] = (byte)(bootloaderVersion);
                    metadata[1] = (byte)(bootloaderVersion >> 8);
                    metadata[2] = (byte)(loadableId);
                    metadata[3] = (byte)(loadableId >> 8);
                    metadata[4] = (byte)(loadableVersion);
                    metadata[5] = (byte)(loadableVersion >> 8);
                    metadata[6] = (byte)(loadableCustId);
                    metadata[7] = (byte)(loadableCustId >> 8);
                    metadata[8] = (byte)(loadableCustId >> 16);
                    metadata[9] = (byte)(loadableCustId >> 24);
                    metadata[11] = (byte)(copierSupported ? 1 : 0);
                    metadata[14] = (byte)(checksumExcludeSize);
                    metadata[15] = (byte)(checksumExcludeSize >> 8);
                    metadata[16] = (byte)(checksumExcludeSize >> 16);
                    metadata[17] = (byte)(checksumExcludeSize >> 24);
                }
                else
                {
                    metadata = new byte[VERSION_INFO_OFFSET];
                    metadata[0] = (byte)(bootloaderVersion >> 8);
                    metadata[1] = (byte)(bootloaderVersion);
                    metadata[2] = (byte)(loadableId >> 8);
                    metadata[3] = (byte)(loadableId);
                    metadata[4] = (byte)(loadableVersion >> 8);
                    metadata[5] = (byte)(loadableVersion);
                    metadata[6] = (byte)(loadableCustId >> 24);
                    metadata[7] = (byte)(loadableCustId >> 16);
                    metadata[8] = (byte)(loadableCustId >> 8);
                    metadata[9] = (byte)(loadableCustId);
                    metadata[11] = (byte)(copierSupported ? 1 : 0);
                    metadata[14] = (byte)(checksumExcludeSize >> 24);
                    metadata[15] = (byte)(checksumExcludeSize >> 16);
                    metadata[16] = (byte)(checksumExcludeSize >> 8);
                    metadata[17] = (byte)(checksumExcludeSize);
                }
                return metadata;
            }
        }
        #endregion
    }
}
