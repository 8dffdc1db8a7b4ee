namespace NorleNo.Common.ProjMgmt.HexTool
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Catalog;

    /// <summary>
    /// Static tool that builds one programming hex file (or a bootloader upload file when -acd is
    /// given) from command-line options; all state is held in static fields, so one process handles
    /// one run.
    /// </summary>
    public static class CyHexTool
    {

        #region Constants and readonly values

        public const string NAME_CUSTNVLAT    = "CUSTNVLAT";
        public const string NAME_WONVLAT      = "WONVLAT";
        public const string NAME_EEPROM       = "EEPROM";
        public const string NAME_ECC_CONFIG   = "CONFIG";
        public const string NAME_FLASH_PROTECT = "PROTECT";
        public const string NAME_PROGRAM      = "PROGRAM";
        public const string NAME_CHECKSUM     = "CHECKSUM";
        public const string NAME_META         = "META";
        public const string NAME_CHIP_PROTECT = "CHIP_PROTECT";

        /// <summary>
        /// Default sizes in bytes of the fixed regions; PROGRAM, CONFIG and EEPROM default to 0 and
        /// must be given through -a NAME=ADDR:SIZE before they can be used.
        /// </summary>
        private const uint DEFAULT_CUSTNVLAT_SIZE = 4;
        private const uint DEFAULT_WONVLAT_SIZE = 4;
        private const uint DEFAULT_CHECKSUM_SIZE = 2;
        private const uint DEFAULT_FLASH_PROTECT_SIZE = 0x40;        // 64 byte row size
        private const uint DEFAULT_META_SIZE = 2;
        private const uint DEFAULT_CHIP_PROTECT_SIZE = 1;

        /// <summary>
        /// Subtracting an 8-bit sum from 0x100 and casting to byte gives its two's complement, so
        /// data plus checksum sums to zero modulo 256; for example, a sum of 0x37 gives 0xC9.
        /// </summary>
        private const ushort CHECKSUM_INVERTER = 0x0100;
        private const uint UNKNOWN_DEFAULT_SIZE = 0;

        /// <summary>
        /// Each ECC byte covers eight flash bytes, so a 0x1000-byte image needs 0x200 ECC bytes.
        /// </summary>
        private const int FLASH_PER_ECC = 8;        // One ECC per this many flash bytes

        /// <summary>
        /// The shift count 6 means 64-byte alignment; CheckAlign and the SortRealign calls both use
        /// this value.
        /// </summary>
        private const int ALIGNMENT = 6;            // 1 << ALIGNMENT byte alignment minimum for PROGRAM, CONFIG, and EEPROM

        /// <summary>
        /// EEPROM rows in the upload file are numbered from array 64, with 16 bytes per row and
        /// 2048 bytes (128 rows) per array.
        /// </summary>
        private const ushort EEPROM_FIRST_ARRAY = 64;
        private const byte EEPROM_BYTE_PER_ROW = 16;
        private const ushort EEPROM_BYTE_PER_ARRAY = 2048;

        public const string ARG_OUTPUT_FILE         = "-o";     // OUT_PATH
        public const string ARG_INPUT_FILE          = "-f";     // IN_PATH
        public const string ARG_BOOTLOADER_FILE     = "-bl";    // BOOTLOADER_PATH
        public const string ARG_BOOTLOADABLE_FILE   = "-ld";
        public const string ARG_CUSTOMER_NVL        = "-cunv";  // HEX (Big Endian)
        public const string ARG_WRITE_ONCE_NVL      = "-wonv";  // HEX (Big Endian)
        public const string ARG_META_DATA           = "-meta";  // HEX string
        public const string ARG_EEPROM_FILE         = "-ee";    // IN_PATH
        public const string ARG_ECC_FILE            = "-ecc";   // IN_PATH|ON|OFF
        public const string ARG_ECC_USE_ON          = "ON";
        public const string ARG_ECC_USE_OFF         = "OFF";
        public const string ARG_PROTECT_FILE        = "-prot";  // IN_PATH
        public const string ARG_CHIP_PROTECT        = "-chipProt";  // HEX (Little Endian)
        public const string ARG_FLASH_LINE_SIZE     = "-flsLine";   // INTEGER
        public const string ARG_FLASH_ARRAY_SIZE    = "-arraySize"; // INTEGER
        public const string ARG_SILICON_ID          = "-id";    // HEX (Big Endian)
        public const string ARG_SILICON_REV         = "-rev";   // HEX (Big Endian)
        public const string ARG_ADDRESS_REGIONS     = "-a";     // NAME=ADDRESS[:SIZE]

        public const string ARG_ACD_OUTPUT          = "-acd";   // Set this to generate the ACD file, if not set output is a valid hex file
        public const string ARG_BTLDR_APP_START_ADDR= "-acdStart"; // The first address of the Application
        public const string ARG_BTLDR_APP_ENTRY_ADDR= "-e";   // BLENTRY

        public const string ARG_ENDIAN = "-endian";
        public const string ARG_ENDIAN_LITTLE = "l";
        public const string ARG_ENDIAN_BIG = "b";
       

        public const string ARG_BTLDR_CHECKSUM      = "-blcks";     // BLCHECKSUM_FILE (Use with ARG_BTLDR_SIZE)
        public const string ARG_BTLDR_SIZE          = "-blsize";    // BLSIZE_FILE
        public const string ARG_BTLDR_CHECKSUM_TYPE = "-blChkType"; // NIL
        public const string ARG_BTLDR_VERSION_DATA  = "-blver";     // HEX (big endian, value is not checked or validated) application data to place in bootloader metadata
        public const string ARG_ACD_METAROW         = "-metaRow";   // Value of the MetaRow for the ACD load operation
        public const string ARG_BTLDR_CHECKSUM_ECC  = "-chksumEcc"; // Include the ECC data to the checksum calculation
        public const string ARG_BTLDR_CHECKSUM_RANGE= "-chksumRange"; // Limits the range of addresses to include in the checksum (inclusive)

        #endregion Constants


        #region Fields

        // var to hold the flash line size specified in hex
        private static uint m_flashLineLength = UInt32.MaxValue;

        // var to hold the flash array size specified in hex
        private static uint m_arrayLenBytes = UInt32.MaxValue;

        // Primary output file name (for immediately programming or booting)
        private static string m_outputFileName;

        // Primary input file name (for immediately programming or booting
        private static CyHexFile m_flashFile;
        /// <summary>
        /// If set, a composite flash image is built; if not, the bootloader (-bl) and loadable
        /// (-ld) files are joined instead.
        /// </summary>
        private static string m_flashFileName;

        // Bootloader file name
        private static string m_bootloaderFileName;

        // Have the ACD paths been specified
        private static List<string> m_acdFileNames = new List<string>();

        // ECC paths have been specified 
        private static bool m_eccEnabled;
        /// <summary>
        /// This is set by any -ecc option, including OFF. m_eccEnabled is only true for ON, and in
        /// that case ECC bytes are not stored as separate data.
        /// </summary>
        private static bool m_eccSupported;
        private static string m_eccFileName;
        private static CyHexFile m_eccFile;

        // Bootloader specific variables
        private static byte m_blChksumType = 0xFF;
        /// <summary>
        /// An empty array means no -blver data was given; the duplicate check and
        /// ProcessCompositeFile both test Count against 0.
        /// </summary>
        private static IList<byte> m_blAppVerData = new byte[0];

        // Bootloader specific variables
        private static bool m_acdGeneration = false;
        /// <summary>
        /// The start addresses, entry addresses and -ld file names are matched by index, so the
        /// three lists must be the same length (checked in ProcessArguments).
        /// </summary>
        private static List<uint> m_acdStartAddrs = new List<uint>();
        private static List<uint> m_acdEntryAddrs = new List<uint>();
        private static bool m_isLittleEndian = false;               //Default the endian to big
        private static string m_blChecksumAddrFile = string.Empty;  //store the filename for the address where the bootloader checksum will be placed
        private static string m_blSizeAddrFile = string.Empty;      //store the filename for the address where the bootloader size will be placed
        /// <summary>
        /// Row offset, counted from the top of PROGRAM, of the metadata row in upload-file
        /// generation.
        /// </summary>
        private static uint m_blMetaRow = 0;                        //The value of the metarow for the bootloader operations
        private static bool m_chksumEcc = false;                    //Add ECC data to the checksum computation
        /// <summary>
        /// Both ends of the range are inclusive. The defaults 0 and UInt32.MaxValue mean every
        /// address; a later -chksumRange is treated as a duplicate when either value differs from
        /// its default.
        /// </summary>
        private static uint m_cheksumStartAddr = 0;                 //Start address for the checksum (inclusive)
        private static uint m_cheksumEndAddr= UInt32.MaxValue;      //End address for the checksum (inclusive)

        
        // Destination for special data (EEPROM, Flash Protect)
        private static string m_eepromFileName;
        private static CyHexFile m_eepromFile;
        private static string m_protectFileName;
        private static CyHexFile m_protectFile;

        // Collection of NVLATCH data fields
        private static IList<byte> m_cunv;
        private static IList<byte> m_wonv;
        private static IList<byte> m_meta;
        private static IList<byte> m_chipProtect;

        // Addresses and sizes
        private static Dictionary<string, uint> m_addresses = new Dictionary<string, uint>()
        {
            { NAME_CUSTNVLAT,   0x90000000 },
            { NAME_WONVLAT,     0x90100000 },
            { NAME_META,        0x90500000 },
            { NAME_EEPROM,      0x90200000 },
            { NAME_ECC_CONFIG,  0x80000000 },
            { NAME_FLASH_PROTECT, 0x90400000 },
            { NAME_CHIP_PROTECT, 0x90600000 },
            { NAME_PROGRAM,     0x00000000 },
            { NAME_CHECKSUM,    0x90300000 }
        };

        /// <summary>
        /// These sizes can be overridden by -a. A size of 0 means the region was not given, and the
        /// matching input is rejected.
        /// </summary>
        private static Dictionary<string, uint> m_maxSize = new Dictionary<string, uint>()
        {
            { NAME_CUSTNVLAT,   DEFAULT_CUSTNVLAT_SIZE },
            { NAME_WONVLAT,     DEFAULT_WONVLAT_SIZE },
            { NAME_META,        DEFAULT_META_SIZE },
            { NAME_FLASH_PROTECT, DEFAULT_FLASH_PROTECT_SIZE },
            { NAME_CHIP_PROTECT, DEFAULT_CHIP_PROTECT_SIZE },
            { NAME_CHECKSUM,    DEFAULT_CHECKSUM_SIZE },
            { NAME_PROGRAM,     UNKNOWN_DEFAULT_SIZE },
            { NAME_ECC_CONFIG,  UNKNOWN_DEFAULT_SIZE },
            { NAME_EEPROM,      UNKNOWN_DEFAULT_SIZE },
        };

        /// <summary>
        /// Upper limits on the sizes a user may set with -a, based on how much room each region has
        /// in the hex address space.
        /// </summary>
        private static Dictionary<string, uint> m_hexMaxSize = new Dictionary<string, uint>
        {
            { NAME_CUSTNVLAT,   1 << 20 /* 1 MB  */ },
            { NAME_WONVLAT,     1 << 20 /* 1 MB  */ },
            { NAME_META,        1 << 20 /* 1 MB  */ },
            { NAME_EEPROM,      1 << 20 /* 1 MB  */ },
            { NAME_ECC_CONFIG,  1 << 28 /* 256 MB */ },
            { NAME_FLASH_PROTECT, 1 << 20 /* 1 MB  */ },
            { NAME_CHIP_PROTECT, 1 << 20 /* 1 MB  */ },
            { NAME_PROGRAM,     1u << 31 /* 2 GB  */ },
            { NAME_CHECKSUM,    1 << 20 /* 1 MB  */ }
        };

        private static uint m_deviceId;
        private static byte m_deviceRev;

        #endregion Fields


        #region Main

        /// <summary>
        /// The stages run in order and each one only runs if all earlier ones succeeded; help text
        /// is shown only when argument parsing fails. Any error ends with exit code 1.
        /// </summary>
        static void Main(string[] args)
        {
            using (CyApp.CreateConsoleUnattendedApp(args))
            {
                CyErr err = ProcessArguments(args);

                if (err.IsNotOk)
                {
                    Help();
                }

                if (err.IsOk)
                {
                    err = CheckValueConsistency();
                }

                if (err.IsOk)
                {
                    err = ProcessMiscInputFiles();
                }

                if (err.IsOk)
                {
                    err = ProcessInputHexFiles();
                }

                if (err.IsOk)
                {
                    err = WriteOutputFile();
                }

                if (err.IsNotOk)
                {
                    Console.Error.WriteLine(err.Message);
                    Environment.Exit(1);
                }
            }
        }

        #endregion Main

        #region Zoo Methods

        /// <summary>
        /// Reads the ECC, EEPROM and protection hex files. Each file's highest address must be
        /// below its region size, because these files are relative to 0 and are rebased later. The
        /// EOF record is stripped so the data can be appended to the main file.
        /// </summary>
        private static CyErr ProcessMiscInputFiles()
        {
            CyErr err = CyErr.Ok;
            if (m_eccFileName != null)
            {
                err = CyHexFile.Read(m_eccFileName, out m_eccFile);
                if (err.IsOk)
                {
                    // CONFIG and EEPROM have no default size, so -a must have given one before the
                    // data can be range-checked.
                    if (m_maxSize[NAME_ECC_CONFIG] == 0)
                    {
                        err = new CyErr("Must specify size of CONFIG data area");
                    }
                    else if (m_eccFile.FindMaxAddress() >= m_maxSize[NAME_ECC_CONFIG])
                    {
                        err = new CyErr("ECC size must not exceed {0}", m_maxSize[NAME_ECC_CONFIG]);
                    }
                    // The EOF record is stripped even when the range check failed; the error is
                    // still returned to the caller.
                    m_eccFile.StripEof();
                }
            }

            if (err.IsOk && (m_eepromFileName != null))
            {
                err = CyHexFile.Read(m_eepromFileName, out m_eepromFile);
                if (err.IsOk)
                {
                    if (m_maxSize[NAME_EEPROM] == 0)
                    {
                        err = new CyErr("Must specify size of EEPROM data area");
                    }
                    else if (m_eepromFile.FindMaxAddress() >= m_maxSize[NAME_EEPROM])
                    {
                        err = new CyErr("EEPROM size must not exceed {0}", m_maxSize[NAME_EEPROM]);
                    }
                    m_eepromFile.StripEof();
                }
            }

            if (err.IsOk && (m_protectFileName != null))
            {
                err = CyHexFile.Read(m_protectFileName, out m_protectFile);
                if (err.IsOk)
                {
                    if (m_protectFile.FindMaxAddress() >= m_maxSize[NAME_FLASH_PROTECT])
                    {
                        err = new CyErr("Protection data size must not exceed {0}", m_maxSize[NAME_FLASH_PROTECT]);
                    }
                    m_protectFile.StripEof();
                }
            }

            return err;
        }

        /// <summary>
        /// Chooses the mode. -acd reads an already built image, -f builds a composite image, and
        /// otherwise the bootloader and loadable files are joined.
        /// </summary>
        private static CyErr ProcessInputHexFiles()
        {
            CyErr err = CyErr.Ok;

            // If this is an ACD generation operation, get the data from the input file
            if (m_acdGeneration)
            {
                err = ProcessACDFile();
            }
            else if (m_flashFileName != null)
            {
                err = ProcessCompositeFile();
            }
            else
            {
                err = ProcessComboFiles();
            }

            return err;
        }

        /// <summary>
        /// Reads the -f composite into PROGRAM. It appends the -blver data when given, then checks
        /// that nothing goes past the PROGRAM size.
        /// </summary>
        private static CyErr ProcessCompositeFile()
        {
            CyErr err = ReadCompositeHexFile(m_flashFileName, 0, m_maxSize[NAME_PROGRAM], out m_flashFile);

            //-blver is used to set the application data required by the bootloader. This information
            //is required for hex files that are being built for the bootloader
            if (err.IsOk && !m_acdGeneration && m_blAppVerData.Count > 0)
            {
                //The versioning/app metadata goes at the very bottom (except for the last 18 bytes)
                uint versionAddress = (m_maxSize[NAME_PROGRAM] - DEFAULT_FLASH_PROTECT_SIZE) + 18;
                // The low 16 bits become the line's offset and the high 16 bits its address,
                // matching how a data line is split under an extended linear address record.
                ushort len = (ushort)versionAddress;
                versionAddress = versionAddress & 0xFFFF0000;
                CyHexFileLine line = new CyHexFileLine(versionAddress, len, CyHexRecordType.DataRecord, m_blAppVerData);
                // Appending happens before the size check, so the version line is checked against
                // the PROGRAM limit together with the rest of the data.
                m_flashFile.Append(line);
            }

            if (err.IsOk)
            {
                if (m_flashFile.FindMaxAddress() >= m_maxSize[NAME_PROGRAM])
                {
                    err = new CyErr("PROGRAM size must not exceed {0}", m_maxSize[NAME_PROGRAM]);
                }
                else
                {
                    m_flashFile.StripEof();
                }
            }

            return err;
        }

        /// <summary>
        /// Checks alignment and exact sizes of user-given values before any file is read. When
        /// -meta is missing, a zero-filled buffer is created, because WriteHexOutputFile reads
        /// m_meta[0] and m_meta[1].
        /// </summary>
        private static CyErr CheckValueConsistency()
        {
            CyErr err = CyErr.Ok;

            // Must have alignment restrictions for all addresses and sizes
            err = CheckAlign(NAME_PROGRAM, ALIGNMENT);

            if (err.IsOk)
            {
                err = CheckAlign(NAME_ECC_CONFIG, ALIGNMENT);
            }

            if (err.IsOk)
            {
                err = CheckAlign(NAME_EEPROM, ALIGNMENT);
            }

            // If defined with -cunv and -wonv, must be the right size
            if (err.IsOk && (m_cunv != null) && (m_cunv.Count != m_maxSize[NAME_CUSTNVLAT]))
            {
                err = new CyErr("Customer NV Latch must be {0} bytes", m_maxSize[NAME_CUSTNVLAT]);
            }

            if (err.IsOk && (m_wonv != null) && (m_wonv.Count != m_maxSize[NAME_WONVLAT]))
            {
                err = new CyErr("W/O NV Latch must be {0} bytes", m_maxSize[NAME_WONVLAT]);
            }

            // May not be defined with -meta option, special care if empty
            if (err.IsOk)
            {
                if (m_meta == null)
                {
                    m_meta = new byte[m_maxSize[NAME_META]];
                }
                else if (m_meta.Count != m_maxSize[NAME_META])
                {
                    err = new CyErr("Meta data must be {0} bytes", m_maxSize[NAME_META]);
                }
            }

            // Must define PROGRAM area no matter what
            if (err.IsOk && (m_maxSize[NAME_PROGRAM] == 0))
            {
                err = new CyErr("Must specify size of PROGRAM data area");
            }

            return err;
        }

        // Performs serialization of information to the main output file
        private static CyErr WriteOutputFile()
        {
            if(!m_acdGeneration)
                return WriteHexOutputFile();
            return WriteACDOutputFile();
        }


        /// <summary>
        /// Builds the programming file in this order: PROGRAM, then CONFIG/ECC, then the checksums
        /// (calculated before EEPROM and the NV regions are added), then EEPROM, NV latches,
        /// checksum, metadata, chip protection and flash protection. Each SortRealign call takes
        /// the address of the last line so far, so the order of these blocks matters.
        /// </summary>
        private static CyErr WriteHexOutputFile()
        {
            CyErr err = CyErr.Ok;
            // Align the PROGRAM region with the proper properties
            CyPsocHexFile data = new CyPsocHexFile(m_flashFile.Data);
            data.Rebase(m_addresses[NAME_PROGRAM]);
            // SortRealign pads PROGRAM to 64-byte blocks inside its region and rejects data
            // outside it.
            err = data.SortRealign(ALIGNMENT, 0, 0, true, m_addresses[NAME_PROGRAM], m_maxSize[NAME_PROGRAM]);
            if (err.IsNotOk)
            {
                return err;
            }

            // Pad and add ECC/Config data if needed
            if (m_eccSupported)
            {
                // With ECC supported but turned off and no ECC file given, a single zero byte at
                // offset 0 is used so SortRealign still produces a CONFIG region up to its size.
                if (!m_eccEnabled && (m_eccFile == null) && (m_maxSize[NAME_ECC_CONFIG] != 0))
                {
                    m_eccFile = new CyHexFile((List<CyHexFileLine>)null);
                    m_eccFile.Append(new CyHexFileLine(0, 0, CyHexRecordType.DataRecord, new byte[1]));
                }

                if (m_eccFile != null)
                {
                    // In bootloader combo mode, one copy of the ECC data is placed per
                    // application, at that application's start address divided by 8. Each copy is
                    // realigned against the end of the previous one.
                    if (m_acdStartAddrs.Count > 0)
                    {
                        CyHexFile ecc = new CyHexFile((List<CyHexFileLine>)null);
                        uint accEccAddress = 0;
                        foreach (var startAddr in m_acdStartAddrs)
                        {
                            uint current = startAddr / FLASH_PER_ECC;
                            CyHexFile newEcc = new CyHexFile(new List<CyHexFileLine>(m_eccFile.Data));
                            newEcc.Rebase(current - newEcc.FindMinAddress());
                            // Uses alignment 5 (32 bytes) instead of 6, because ECC space is one
                            // eighth of flash space.
                            err = newEcc.SortRealign(ALIGNMENT - 1, 0, accEccAddress, false, current, 0);
                            accEccAddress = current;
                            ecc.Append(newEcc.Data);
                        }
                        ecc.Rebase(m_addresses[NAME_ECC_CONFIG]);
                        ecc.SortRealign(ALIGNMENT, 0, data.Data[data.Data.Count - 1].Address, true, m_addresses[NAME_ECC_CONFIG], m_maxSize[NAME_ECC_CONFIG]);
                        data.Append(ecc.Data);
                    }
                    else
                    {
                        m_eccFile.Rebase(m_addresses[NAME_ECC_CONFIG]);
                        err = m_eccFile.SortRealign(ALIGNMENT, 0, data.Data[data.Data.Count - 1].Address, true, m_addresses[NAME_ECC_CONFIG], m_maxSize[NAME_ECC_CONFIG]);
                        if (err.IsNotOk)
                        {
                            return err;
                        }
                        data.Append(m_eccFile.Data);
                    }
                }
            }

            // Calculate checksums to be placed after the rest of the data is layed out
            uint checksum = data.Checksum();

            // The metadata checksum is a 32-bit sum of every data byte so far, including CONFIG,
            // plus the device ID. EEPROM and later regions are left out because they are added
            // after this point.
            uint compCheck = 0;
            foreach(CyHexFileLine line in data.Data)
            {
                if (line.Type != CyHexRecordType.DataRecord)
                {
                    continue;
                }
                for (int i = 0; i < line.Length; ++i)
                {
                    compCheck += line.Data[i];
                }
            }

            compCheck += m_deviceId;

            if (m_eepromFile != null)
            {
                m_eepromFile.Rebase(m_addresses[NAME_EEPROM]);
                err = m_eepromFile.SortRealign(ALIGNMENT, 0, data.Data[data.Data.Count - 1].Address, true, m_addresses[NAME_EEPROM], m_maxSize[NAME_EEPROM]);
                if (err.IsNotOk)
                {
                    return err;
                }
                data.Append(m_eepromFile.Data);
            }

            // The first metadata argument is 2 when chip protection is given and 1 otherwise.
            ushort metaArrayMark = (ushort)(m_chipProtect == null ? 1 : 2);
            // Requires at least two bytes in m_meta; CheckValueConsistency ensures this using the
            // default META size of 2.
            m_meta = new CyPsocHexFile.CyPSoCHexMetaData(metaArrayMark, m_deviceId, m_meta[0], m_meta[1], compCheck).Data;

            // Block addresses
            if (m_cunv != null)
            {
                AddData(data, m_addresses[NAME_CUSTNVLAT], m_cunv);
            }
            if (m_wonv != null)
            {
                AddData(data, m_addresses[NAME_WONVLAT], m_wonv);
            }

            // Checksum is placed at a pre-configured location, non-negotiable
            byte[] checksumBytes = new byte[2] { (byte)(checksum >> 8), (byte)(checksum) };
            AddData(data, m_addresses[NAME_CHECKSUM], checksumBytes);

            // Meta data is placed at a pre-configured location, non-negotiable
            AddData(data, m_addresses[NAME_META], m_meta);
            if (m_chipProtect != null)
            {
                AddData(data, m_addresses[NAME_CHIP_PROTECT], m_chipProtect);
            }


            // Flash protection covers at least one aligned block
            if (m_maxSize[NAME_FLASH_PROTECT] < Math.Pow(2.0, ALIGNMENT))
            {
                m_maxSize[NAME_FLASH_PROTECT] = ((uint)Math.Pow(2.0, ALIGNMENT));
            }
            // Process the FlashProtection bytes into the hex file
            if (m_protectFile != null)
            {
                m_protectFile.Rebase(m_addresses[NAME_FLASH_PROTECT]);
                err = m_protectFile.SortRealign(ALIGNMENT, 0, data.Data[data.Data.Count - 1].Address, true, m_addresses[NAME_FLASH_PROTECT], m_maxSize[NAME_FLASH_PROTECT]);
                if (err.IsNotOk)
                {
                    return err;
                }
                data.Append(m_protectFile.Data);
            }
            else
            {
                // With no -prot file, the whole protection region is filled with zero bytes in
                // 64-byte data records behind one extended linear address record. For example, a
                // size of 0x80 gives two rows, at offsets 0 and 0x40.
                uint address = m_addresses[NAME_FLASH_PROTECT];

                CyLinkedList<CyHexFileLine> configList = new CyLinkedList<CyHexFileLine>();
                configList.AddLast(new CyHexFileLine(0, 0, CyHexRecordType.ExtendedLinearAddress, new byte[] { (byte)(address >> 24), (byte)(address >> 16) }));
                for (uint row = 0; row < m_maxSize[NAME_FLASH_PROTECT]; row += CyHexTool.DEFAULT_FLASH_PROTECT_SIZE)
                {
                    configList.AddLast(new CyHexFileLine(address, (ushort)row, CyHexRecordType.DataRecord,
                        new byte[CyHexTool.DEFAULT_FLASH_PROTECT_SIZE]));
                }
                data.Append(configList);
            }

            StreamWriter writer = null;
            try
            {
                // A failure to open or write the file is turned into a CyErr; the finally block
                // closes the writer in every case.
                writer = new System.IO.StreamWriter(m_outputFileName);
                err = data.Write(writer);
            }
            catch (Exception e)
            {
                err = new CyErr(e);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }

            return err;
        }

        /// <summary>
        /// Adds an extended linear address record for the top 16 bits of the address, then a data
        /// record at the low 16 bits. For example, 0x90300000 gives 0x9030 and offset 0.
        /// </summary>
        private static void AddData(CyHexFile file, uint address, IList<byte> data)
        {
            file.Append(new CyHexFileLine(0, 0, CyHexRecordType.ExtendedLinearAddress, new byte[] { (byte)(address >> 24), (byte)(address >> 16) }),
                new CyHexFileLine(address & 0xFFFF0000, (ushort)address, CyHexRecordType.DataRecord, data));

        }

        // Parses command line arguments into module fields
        private static CyErr ProcessArguments(string[] args)
        {
            bool chipIdSeen = false;
            bool chipRevSeen = false;
            bool addressesSeen = false;

            CyErr err = CyErr.Ok;

            uint flashLineLen;
            uint flashArraySize;
            // Options are read as flag/value pairs. Only -chksumEcc and -acd take no value; any
            // other option at the end of the list with no value is an error.
            for (int i = 0; i < args.Length; ++i)
            {
                // All other argument require a parameter
                string arg = args[i];

                if (arg == ARG_BTLDR_CHECKSUM_ECC)
                {
                    // No argument is required, this flag is turned on by including it on the command line
                    m_chksumEcc = true;
                    continue;
                }

                if (arg == ARG_ACD_OUTPUT)
                {
                    // No argument is required, this flag is turned on by including it on the command line
                    m_acdGeneration = true;
                    continue;
                }

                // The index is moved past the value here, so each case below reads the value from
                // param.
                ++i;
                if (i >= args.Length)
                {
                    return new CyErr("Missing argument for {0}", arg);
                }

                string param = args[i];

                switch (arg)
                {
                    case ARG_OUTPUT_FILE:
                        if (m_outputFileName != null)
                        {
                            err = new CyErr("Duplicate argument {0}", arg);
                        }
                        m_outputFileName = CyPathUtil.MakeSlashesUniform(param);
                        break;

                    case ARG_INPUT_FILE:
                        if (m_flashFileName != null)
                        {
                            err = new CyErr("Duplicate argument {0}", arg);
                        }
                        m_flashFileName = param;
                        break;

                    case ARG_BOOTLOADER_FILE:
                        if (m_bootloaderFileName != null)
                        {
                            err = new CyErr("Duplicate argument {0}", arg);
                        }
                        m_bootloaderFileName = param;
                        break;

                    case ARG_BOOTLOADABLE_FILE:
                        m_acdFileNames.Add(param);
                        break;

                    case ARG_CUSTOMER_NVL:
                        if (m_cunv != null)
                        {
                            err = new CyErr("Duplicate argument {0}", arg);
                        }
                        // The parse result replaces the duplicate error set just above, so a
                        // repeated option is accepted when its value parses.
                        err = ParseHexString(param, out m_cunv);
                        break;

                    case ARG_WRITE_ONCE_NVL:
                        if (m_wonv != null)
                        {
                            err = new CyErr("Duplicate argument {0}", arg);
                        }
                        err = ParseHexString(param, out m_wonv);
                        break;

                    case ARG_META_DATA:
                        if (m_meta != null)
                        {
                            err = new CyErr("Duplicate argument {0}", arg);
                        }
                        err = ParseHexString(param, out m_meta);
                        break;

                    case ARG_EEPROM_FILE:
                        if (m_eepromFileName != null)
                        {
                            err = new CyErr("Duplicate argument {0}", arg);
                        }
                        m_eepromFileName = param;
                        break;

                    case ARG_ECC_FILE:
                        if (m_eccEnabled || m_eccFileName != null)
                        {
                            err = new CyErr("Duplicate argument {0}", arg);
                        }
                        // Any -ecc value enables ECC support; ON and OFF match without case, and
                        // any other value is taken as a file path.
                        m_eccSupported = true;
                        if (param.Equals(ARG_ECC_USE_ON, StringComparison.OrdinalIgnoreCase))
                        {
                            m_eccEnabled = true;
                        }
                        else if (param.Equals(ARG_ECC_USE_OFF, StringComparison.OrdinalIgnoreCase))
                        {
                            m_eccEnabled = false;
                        }
                        else
                        {
                            m_eccFileName = param;
                        }
                        break;

                    case ARG_PROTECT_FILE:
                        if (m_protectFileName != null)
                        {
                            err = new CyErr("Duplicate argument {0}", arg);
                        }
                        m_protectFileName = param;
                        break;

                    case ARG_CHIP_PROTECT:
                        if (m_chipProtect != null)
                        {
                            err = new CyErr("Duplicate argument {0}", arg);
                        }
                        err = ParseHexString(param, out m_chipProtect);
                        break;

                    // This is decimal, not hex. UInt32.MaxValue stays as the "not given" marker
                    // checked later.
                    case ARG_FLASH_LINE_SIZE:
                        if(UInt32.TryParse(param, out flashLineLen))
                        {
                            m_flashLineLength = flashLineLen;
                        }
                        else
                        {
                            err = new CyErr("Could not parse -flsLine into an integer value: {0}", param);
                        }
                        break;
                    
                    case ARG_FLASH_ARRAY_SIZE:
                        if (UInt32.TryParse(param, out flashArraySize))
                        {
                            m_arrayLenBytes = flashArraySize;
                        }
                        else
                        {
                            err = new CyErr("Could not parse -arraySize into an integer value: {0}", param);
                        }
                        break;
                        
                    case ARG_SILICON_ID:
                        if (chipIdSeen)
                        {
                            err = new CyErr("Duplicate device ID argument {0}", arg);
                        }

                        // The device ID and revision are parsed as hex without a 0x prefix; the
                        // revision must fit in one byte.
                        if (!UInt32.TryParse(param, NumberStyles.HexNumber, null, out m_deviceId))
                        {
                            err = new CyErr("Invalid Device ID '{0}'. Device ID must be a valid Hex number.", param);
                        }

                        chipIdSeen = true;
                        break;

                    case ARG_SILICON_REV:
                        if(chipRevSeen)
                        {
                            err = new CyErr("Duplicate device rev argument {0}", arg);
                        }

                        if(!Byte.TryParse(param, NumberStyles.HexNumber, null, out m_deviceRev))
                        {
                            err = new CyErr("Invalid Device Rev '{0}'. Device Rev must be a valid Hex number.", param);
                        }

                        chipRevSeen = true;
                        break;

                    case ARG_ADDRESS_REGIONS:
                        if (addressesSeen)
                        {
                            err = new CyErr("Duplicate argument {0}", arg);
                        }
                        addressesSeen = true;
                        // Each entry has the form NAME=ADDR or NAME=ADDR:SIZE, both in hex. A bad
                        // entry stops this loop; the outer check then ends parsing.
                        foreach (string addr in param.Split(','))
                        {
                            string[] addrSplit = addr.Split('=');
                            if (addrSplit.Length != 2)
                            {
                                err = new CyErr("Invalid address {0}", addr);
                                break;
                            }

                            string name = addrSplit[0];
                            string location = addrSplit[1];

                            if(location.IndexOf(':') != -1)
                            {
                                string[] sizeSplit = location.Split(':');
                                if(sizeSplit.Length != 2)
                                {
                                    err = new CyErr("Invalid address {0}", addr);
                                    break;
                                }

                                location = sizeSplit[0];
                                uint maxSize;

                                if (!UInt32.TryParse(sizeSplit[1], NumberStyles.HexNumber, null, out maxSize))
                                {
                                    err = new CyErr("Invalid address {0}", addr);
                                    break;
                                }

                                // The size limit is looked up with the name as typed, but the
                                // address is stored under the upper-cased name. An unknown name is
                                // only warned about and is still added to the table.
                                if (m_hexMaxSize.ContainsKey(name) && maxSize > m_hexMaxSize[name])
                                {
                                    err = new CyErr("Size 0x{0:X} for section {1} is too large for hex file format", maxSize, name);
                                    break;
                                }

                                m_maxSize[name] = maxSize;
                            }

                            uint address;
                            if (!UInt32.TryParse(location, NumberStyles.HexNumber, null, out address))
                            {
                                err = new CyErr("Invalid address {0}", addr);
                                break;
                            }

                            name = name.ToUpper();
                            if (!m_addresses.ContainsKey(name))
                            {
                                Console.Error.WriteLine("Warning: Address {0} not recognized", name);
                            }

                            m_addresses[name] = address;
                        }
                        break;

                    //The -acdStart is required to know which addresses from the composite file should be used as the ACD file
                    case ARG_BTLDR_APP_START_ADDR:
                        uint startAddr;
                        if (!UInt32.TryParse(param, NumberStyles.HexNumber, null, out startAddr))
                        {
                            err = new CyErr("Invalid ACD start address {0}", param);
                        }

                        // The address is added even when parsing failed, but the error ends
                        // parsing right after.
                        m_acdStartAddrs.Add(startAddr);
                        break;

                    case ARG_BTLDR_APP_ENTRY_ADDR:
                        // -e gives the path of a text file whose first line is the decimal entry
                        // address, not the address itself.
                        if (!File.Exists(param))
                        {
                            err = new CyErr("The provided entry address file does not exist: '{0}'", param);
                            break;
                        }

                        //Bootloader specific section. We want the entry address to be placed into the hex file that we provide to the user
                        uint entryAddr = GetEntryAddress(param, out err);
                        m_acdEntryAddrs.Add(entryAddr);
                        break;

                    case ARG_ENDIAN:
                        if (param == ARG_ENDIAN_LITTLE)
                            m_isLittleEndian = true;
                        else if (param == ARG_ENDIAN_BIG)
                            m_isLittleEndian = false;
                        else
                            err = new CyErr("The provided endian value was not recognized. Must be either 'l' or 'b'");
                        break;

                    //The -blcks represents a file that contans the checksum address
                    case ARG_BTLDR_CHECKSUM:
                        m_blChecksumAddrFile = param;
                        break;

                    //The -blsize represents a file that contains the size address of the bootloader file
                    case ARG_BTLDR_SIZE:
                        m_blSizeAddrFile = param;
                        break;

                    case ARG_BTLDR_CHECKSUM_TYPE:
                        if (!byte.TryParse(param, out m_blChksumType))
                        {
                            err = new CyErr("Invalid Bootloader Checksum Type: {0}", param);
                        }
                        break;

                    //The -blver is used to set the application data required by the bootloader
                    //This information is required for hex files and ACD files that are being built
                    //for the bootloader.
                    case ARG_BTLDR_VERSION_DATA:
                        if (m_blAppVerData.Count != 0)
                        {
                            err = new CyErr("Duplicate argument {0}", arg);
                            break;
                        }
                        err = ParseHexString(param, out m_blAppVerData);
                        break;

                    case ARG_ACD_METAROW:
                        if (!UInt32.TryParse(param, out m_blMetaRow))
                        {
                            err = new CyErr("Invalid Bootloader Meta row offset: {0}", param);
                        }
                        break;

                    case ARG_BTLDR_CHECKSUM_RANGE:
                        //Check for duplicate (didn't use the default value in case the value provided on the cmdline is valid)
                        if ((m_cheksumStartAddr != 0) || (m_cheksumEndAddr != UInt32.MaxValue))
                        {
                            err = new CyErr("Duplicate argument {0}", arg);
                            break;
                        }

                        //verify the format of the param
                        if (String.IsNullOrEmpty(param))
                        {
                            err = new CyErr("No range specified for the checksum");
                            break;
                        }

                        //Split the argument
                        string[] args2 = param.Split(':');
                        // The form is [start]:[end] in hex. Either side may be empty and then
                        // keeps its default, so ":" alone keeps the full range.
                        if (args2.Length == 2)
                        {
                            bool success = true;

                            //Start address (might be left out)
                            if(args2[0].Length > 0)
                            {
                                success &= UInt32.TryParse(args2[0], NumberStyles.HexNumber, null, out m_cheksumStartAddr);
                            }

                            //End Address
                            if(args2[1].Length > 0)
                            {
                                success &= UInt32.TryParse(args2[1], NumberStyles.HexNumber, null, out m_cheksumEndAddr);
                            }

                            if (!success)
                            {
                                err = new CyErr("Unable to parse address range: " + param);
                            }
                        }
                        else
                        {
                            err = new CyErr("Invalid checksum range specified. Values must be in hex with the form [start]:[end]");
                        }
                        break;

                    default:
                        err = new CyErr("Unrecognized argument \"{0}\"", arg);
                        break;

                }

                // Error occured, return immediately
                if (err.IsNotOk)
                {
                    break;
                }
            }

            // Compile various error summaries before getting into composite file reading stuff

            if (err.IsOk)
            {
                // Checks across options, done in a fixed order; only the first error found is
                // reported.
                if (m_outputFileName == null)
                {
                    err = new CyErr("Output file required ({0})", ARG_OUTPUT_FILE);
                }
                else if (m_flashFileName == null && m_acdFileNames.Count == 0 && m_bootloaderFileName == null)
                {
                    err = new CyErr("Flash file ({0}) or ACD ({1}) and bootloader ({2}) required", ARG_INPUT_FILE,
                                                                                                    ARG_BOOTLOADABLE_FILE,
                                                                                                    ARG_BOOTLOADER_FILE);
                }
                else if ((m_bootloaderFileName == null && m_acdFileNames.Count > 0) ||
                         (m_acdFileNames.Count == 0 && m_bootloaderFileName != null))
                {
                    err = new CyErr("ACD ({0}) and bootloader ({1}) required together", ARG_BOOTLOADABLE_FILE,
                                                                                        ARG_BOOTLOADER_FILE);
                }
                else if (m_bootloaderFileName != null && m_acdFileNames.Count > 0 && m_acdStartAddrs.Count == 0)
                {
                    err = new CyErr("ACD start address must be specified with the '{0}' option", ARG_BTLDR_APP_START_ADDR);
                }
                else if (m_bootloaderFileName != null && m_acdFileNames.Count > 0 && m_flashLineLength == UInt32.MaxValue)
                {
                    err = new CyErr("ACD line length must be specified with the '{0}' option", ARG_FLASH_LINE_SIZE);
                }
                else if (!chipIdSeen)
                {
                    err = new CyErr("Device ID required ({0})", ARG_SILICON_ID);
                }
                else // Do all the bulk file processing stuff here
                {
                    if (m_acdGeneration)
                    {
                        if (!chipRevSeen || !chipIdSeen)
                        {
                            err = new CyErr("Must have both the device ID ({0}) and device revision ({1}) to generate ACD", ARG_SILICON_ID, ARG_SILICON_REV);
                            return err;
                        }
                    }

                    if (m_acdGeneration)
                    {
                        for (int addrIndex = 0; err.IsOk && addrIndex < m_acdStartAddrs.Count; ++addrIndex)
                        {
                            // Every application start address must fall on a flash line boundary,
                            // because rows are emitted one full line at a time.
                            if (m_acdStartAddrs[addrIndex] % m_flashLineLength != 0)
                            {
                                err = new CyErr("The ACD start address ('{0}') must begin on a '{1}' byte boundary.",
                                                m_acdStartAddrs[addrIndex], m_flashLineLength);
                            }
                        }
                    }
                    else if((!String.IsNullOrEmpty(m_blSizeAddrFile) && String.IsNullOrEmpty(m_blChecksumAddrFile)) ||
                            (String.IsNullOrEmpty(m_blSizeAddrFile) && !String.IsNullOrEmpty(m_blChecksumAddrFile)))
                    {
                        err = new CyErr("The bootloader switch '{0}' and bootloader switch '{1}' must both be used", ARG_BTLDR_SIZE, ARG_BTLDR_CHECKSUM);
                    }
                    else if (!String.IsNullOrEmpty(m_blSizeAddrFile) && m_flashLineLength == UInt32.MaxValue)
                    {
                        err = new CyErr("Bootloader hex files require the '{0}' switch", ARG_FLASH_LINE_SIZE);
                    }
                    else if (m_acdFileNames.Count != m_acdEntryAddrs.Count || m_acdEntryAddrs.Count != m_acdStartAddrs.Count)
                    {
                        // When no -ld is given, all three counts are 0 and this check passes.
                        err = new CyErr("The number of arguments '{0}', '{1}', and '{2}' must be the same", ARG_BOOTLOADABLE_FILE, ARG_BTLDR_APP_START_ADDR, ARG_BTLDR_APP_ENTRY_ADDR);
                    }
                }
            }

            return err;
        }

        // Reads a composite hex file from a command line argument
        private static CyErr ReadCompositeHexFile(string argument, uint compositeStart, uint compositeLength, out CyHexFile hexFile)
        {
            char[] equals = new char[] { '=' };
            char[] colon = new char[] { ':' };

            CyErr err = CyErr.Ok;
            NumberFormatInfo provider = NumberFormatInfo.InvariantInfo;
            // The composite limits each part to the window [compositeStart, compositeStart +
            // compositeLength) and aligns parts to 64 bytes.
            CyCompositeHexFile composite = new CyCompositeHexFile(ALIGNMENT, 0, compositeStart, compositeLength);

            // Each part is FILE or FILE=ADDR:LEN[:END], with numbers in hex. ADDR and LEN are
            // parsed as the composite's output address and length, and END becomes a limit
            // relative to ADDR.
            foreach (string fileArg in argument.Split(','))
            {
                string[] entire = fileArg.Split(equals, 2);
                if (entire.Length == 1)
                {
                    err = composite.Add(entire[0], 0);
                }
                else if (entire.Length == 2)
                {
                    string[] numbers = entire[1].Split(colon, 3);
                    uint outputAddr = 0;
                    uint len = 0;
                    uint limit = 0;
                    if (numbers.Length != 2 && numbers.Length != 3)
                    {
                        err = new CyErr("Invalid argument: {0}", fileArg);
                    }
                    else if (!UInt32.TryParse(numbers[0], NumberStyles.HexNumber, provider, out outputAddr))
                    {
                        err = new CyErr("Invalid argument: {0}", numbers[0]);
                    }
                    else if (!UInt32.TryParse(numbers[1], NumberStyles.HexNumber, provider, out len))
                    {
                        err = new CyErr("Invalid argument: {0}", numbers[1]);
                    }
                    if (err.IsOk && numbers.Length >= 3)
                    {
                        uint endAddr = 0;
                        if (!UInt32.TryParse(numbers[2], NumberStyles.HexNumber, provider, out endAddr))
                        {
                            err = new CyErr("Invalid argument: {0}", numbers[2]);
                        }
                        // Subtraction is unsigned, so an END below ADDR wraps to a large limit
                        // instead of failing; for example, ADDR 0x100 with END 0x400 gives a limit
                        // of 0x300.
                        limit = endAddr - outputAddr;
                    }
                    if (err.IsOk)
                    {
                        err = composite.Add(entire[0], outputAddr, len, limit);
                    }
                }
                else
                {
                    err = new CyErr("Invalid argument: {0}", fileArg);
                }

                if (err.IsNotOk)
                {
                    break;
                }
            }

            //Compute the values for the start and end values for the bootloadable,
            //but first verify that the user has supplied the [address:filename] format
            if (err.IsOk && !String.IsNullOrEmpty(m_blChecksumAddrFile))
            {
                //Get the address of the location on flash that will contain the bootloadable size
                uint blSizeAddress = GetAddressFromFile(out err, m_blSizeAddrFile);
                if (err.IsOk)
                {
                    uint blSize = CalculateBlSizeInBytes(composite);
                    // The size is written as 4 bytes and must be written before the checksum, so
                    // the checksum covers the stored size value.
                    bool success = composite.SetValueAtAddress(blSizeAddress, blSize, 4, m_isLittleEndian);
                    if (!success)
                    {
                        err = new CyErr("Invalid size address provided by -blsize");
                    }
                }

                if (err.IsOk)
                {
                    uint blChecksumAddress = GetAddressFromFile(out err, m_blChecksumAddrFile);
                    if (err.IsOk)
                    {
                        byte blChecksum = CalculateBlChecksum(composite);
                        bool success = composite.SetValueAtAddress(blChecksumAddress, blChecksum, 1, m_isLittleEndian);
                        if (!success)
                        {
                            err = new CyErr("Invalid checksum address provided by -blcks");
                        }
                    }
                }
            }

            // Output lines are relative to the 64 KB segment holding compositeStart.
            hexFile = err.IsOk ? composite.BuildOutput((compositeStart & 0xFFFF0000), true, out err) : null;

            return err;
        }

        // Prints command line usage
        private static void Help()
        {
            Console.Error.WriteLine(
@"cyhextool -f in1.hex[=START:LEN[:OFFSET]][,...] -id XXXXXXXX  -o out.hex
    [-ecc <ON|ecc.hex>] [-cunv XXXXXXXX] [-wonv XXXXXXXX] [-meta XXXX]
    [-ee eeprom.hex] [-prot protect.dat] [-a ADDR1=XXXXXXXX[:SIZE],...]
    [-acdEnd <l|b>] [-blcks checkSumAddr.txt] [-chipProt XX]");
        }

        // Checks that the address and sizes of a section are aligned
        private static CyErr CheckAlign(string name, int bits)
        {
            // Determine alignment based on number of bits
            int alignment = 1 << bits;
            uint mask = (uint)(alignment - 1);

            CyErr err = CyErr.Ok;

            if (!m_addresses.ContainsKey(name))
            {
                err = new CyErr("Section {0} not found in address table", name);
            }
            else if (!m_hexMaxSize.ContainsKey(name))
            {
                err = new CyErr("Section {0} not found in maximum address table (internal error)", name);
            }
            else if (!m_maxSize.ContainsKey(name))
            {
                err = new CyErr("Section {0} not found in size table", name);
            }
            else if ((m_addresses[name] & mask) != 0)
            {
                err = new CyErr("Section address for {0} must be {1}-byte aligned", name, alignment);
            }
            else if ((m_hexMaxSize[name] & mask) != 0)
            {
                err = new CyErr("Maximum size for {0} must be {1}-byte aligned (internal error)", name, alignment);
            }
            else if ((m_maxSize[name] & mask) != 0)
            {
                err = new CyErr("Size for {0} must be {1}-byte aligned", name, alignment);
            }

            return err;
        }

        // Parses a hex string into a collection of bytes
        private static CyErr ParseHexString(string input, out IList<byte> bytes)
        {
            CyErr err = CyErr.Ok;
            // The array is sized before the length check, so an odd-length input still returns a
            // truncated array along with the error.
            bytes = new byte[input.Length / 2];

            if (input.Length % 2 != 0)
            {
                err = new CyErr("Invalid hex string: '{0}'. Hex values must be divisible by 2.", input);
            }
            else
            {
                try
                {
                    for (int i = 0; i < input.Length; i += 2)
                    {
                        // Byte.Parse with HexNumber allows leading and trailing white space, so a
                        // pair such as " A" is accepted.
                        bytes[i / 2] = Byte.Parse(input.Substring(i, 2), NumberStyles.HexNumber);
                    }
                }
                catch (FormatException e)
                {
                    err = new CyErr("Invalid hex string: {0} ({1})", input, e.Message);
                }
            }

            return err;
        }
        #endregion Zoo Methods

        #region ACD File Creation Methods

        /// <summary>
        /// Joins the bootloader with each -ld application. With two or more applications the first
        /// one is marked active; a single application is never marked active.
        /// </summary>
        private static CyErr ProcessComboFiles()
        {
            CyHexFile bootloaderFile;
            List<CyHexFile> acdFiles = new List<CyHexFile>();

            //Read bootloader file. Trim any data at the bootloader start address (outside the bootloader size).
            CyErr err = ProcessBootloaderFile(out bootloaderFile);

            //For each acd argument, determine the flash size and pad according to the row size
            for (int i = 0; err.IsOk && i < m_acdFileNames.Count; ++i)
            {
                bool isActiveApp = !(m_acdFileNames.Count == 1) && i == 0;
                CyHexFile acdFile;
                err = ProcessACDComboFile(m_acdFileNames[i], m_acdStartAddrs[i], m_acdEntryAddrs[i], i, isActiveApp, out acdFile);
                acdFiles.Add(acdFile);
            }

            //Construct a combo file by appending in the order of the arguments
            if (err.IsOk)
            {
                // Lines are joined in argument order with no sorting. Each part already had its
                // EOF record stripped, so no EOF appears in the middle.
                err = CombineBootAndACDFiles(bootloaderFile, acdFiles);
            }

            return err;
        }

        private static CyErr CombineBootAndACDFiles(CyHexFile bootloaderFile, List<CyHexFile> acdFiles)
        {
            List<CyHexFileLine> combinedData = new List<CyHexFileLine>();

            //Add the bootloader information
            combinedData.AddRange(bootloaderFile.Data);

            //Append the ACDs
            foreach (var file in acdFiles)
            {
                combinedData.AddRange(file.Data);
            }

            m_flashFile = new CyHexFile(combinedData);

            return CyErr.Ok;
        }

        /// <summary>
        /// Reads one application from startAddr to the end of PROGRAM. Its length is rounded up to
        /// a whole number of flash lines, including any ECC data, and a metadata row is written
        /// near the top of flash; application index i goes i lines below the top 64 bytes.
        /// </summary>
        private static CyErr ProcessACDComboFile(string fileName, uint startAddr, uint entryAddr, int index, bool active, out CyHexFile acdFile)
        {
            //Compute the number of bytes that need to be stored in the ACD region
            uint progSize = m_maxSize[NAME_PROGRAM];
            uint readLength = progSize - startAddr;
            CyErr err = ReadCompositeHexFile(fileName, startAddr, readLength, out acdFile);

            if (err.IsNotOk)
            {
                return err;
            }

            // Inclusive length from the start address; for example, a maximum address of 0x40FF
            // with start 0x4000 gives 0x100.
            uint acdSize = (acdFile.FindMaxAddress() - startAddr) + 1;

            //If the ecc file is provided the function will have to account for adding the meta information
            //at the end of the row
            if (m_eccFile != null)
            {
                uint eccStartAddr = m_eccFile.FindMaxAddress();
                if (eccStartAddr > 0)
                {
                    // ECC offsets are scaled by 8 to get flash offsets, so the application length
                    // covers any ECC data past its last flash byte.
                    eccStartAddr = (m_eccFile.FindMinAddress() == 0) ? (uint) (eccStartAddr * 8) : (uint)((eccStartAddr * 8) - startAddr);
                    if (eccStartAddr > acdSize)
                    {
                        acdSize = eccStartAddr;
                    }
                }
            }

            //Compute the extra padding needed to bring the region up to a multiple of the flash line size
            //This is not a required operation if the bootloader is not used but it is a benefit so that we
            //can view multiple acd files in a single file
            uint unusedSpace = acdSize % m_flashLineLength;

            //Add the extra padding
            if (unusedSpace > 0)
            {
                // Rounds up to a whole line; with 256-byte lines, 0x130 becomes 0x200.
                acdSize = acdSize + (m_flashLineLength - unusedSpace);
            }

            //Converts the contents of the hex file into an array so the individual lines can be accessed
            byte[] acdData = acdFile.ToByteArray(startAddr, readLength, 0x00);
            byte[] eccData = new byte[0];

            if (m_eccFile != null)
            {
                uint eccStartAddr = m_eccFile.FindMinAddress();

                if (eccStartAddr != UInt32.MaxValue)
                {
                    uint eccLength = m_eccFile.FindMaxAddress() - eccStartAddr + 1;
                    eccData = m_eccFile.ToByteArray(eccStartAddr, eccLength, 0x00);
                }
            }

            byte checkSum = CalculateACDChecksum(acdData, eccData);

            //Calculate the value for the metaRow. Currently we assume that the metaRow will be 1 less than the start address
            uint metaRow = (startAddr / m_flashLineLength) - 1u;

            //Attach any information required by the bootloader. Do not use the arrayID as an argument because it is not written to the flash
            uint programmableSpace = ((startAddr + acdSize) == m_maxSize[NAME_PROGRAM]) ? (acdSize - CyHexTool.DEFAULT_FLASH_PROTECT_SIZE) : acdSize;
            byte[] metaData = GetACDMetaData(checkSum, metaRow, entryAddr, programmableSpace, active, m_blAppVerData);

            //Place the metadata in the top of flash
            uint singleRowAddress = (uint)(m_maxSize[NAME_PROGRAM] - (index * m_flashLineLength) - CyHexTool.DEFAULT_FLASH_PROTECT_SIZE);

            //Truncate any data between in the region where we are placing the metadata
            acdFile.Truncate(0, singleRowAddress);

            //Create the metadata line
            CyHexFileLine metaDataLine = new CyHexFileLine(singleRowAddress & 0xFFFF0000,
                                                           (ushort) singleRowAddress,
                                                           CyHexRecordType.DataRecord,
                                                           metaData);

            acdFile.Append(metaDataLine);

            acdFile.StripEof();

            return CyErr.Ok;
        }

        /// <summary>
        /// Reads the bootloader and keeps only the data below the first application's start
        /// address.
        /// </summary>
        private static CyErr ProcessBootloaderFile(out CyHexFile bootloaderFile)
        {
            CyErr err = CyHexFile.Read(m_bootloaderFileName, out bootloaderFile);

            if (err.IsOk)
            {
                //Trim off anything outside of the region where the bootloader should reside
                bootloaderFile.Truncate(0, m_acdStartAddrs[0]);

                //Construct a new list of line from the original one
                bootloaderFile = new CyHexFile(new List<CyHexFileLine>(bootloaderFile.Data));

                //Remove the EoF before appending the files together
                bootloaderFile.StripEof();
            }

            return err;
        }

        private static CyErr ProcessACDFile()
        {
            return CyHexFile.Read(m_flashFileName, out m_flashFile);
        }

        /// <summary>
        /// Rounds the highest used address up to the next line. An address already on a boundary
        /// still gains a whole line: with 256-byte lines, 0x3FF gives 0x4FF and 0x400 gives 0x500.
        /// </summary>
        private static uint CalculateBlSizeInBytes(CyCompositeHexFile compositeFile)
        {
            //Compute the maximum address (Last used flash rom space)
            uint maxAddr = 0;
            foreach(CyCompositeHexFile.CyCompositeHexFileEntry entry in compositeFile.Entries)
            {
                uint entryMax = entry.HexFile.FindMaxAddress();
                if(entryMax > maxAddr)
                {
                    maxAddr = entryMax;
                }
            }

            //Round the provided bootloader size to match a full flash line boundary
            uint mod = maxAddr % m_flashLineLength;
            uint toAdd = m_flashLineLength - mod;
            uint blSize = maxAddr + toAdd;

            return blSize;
        }

        /// <summary>
        /// Adds up data bytes inside the -chksumRange window using 8-bit wraparound, then returns
        /// the two's complement of the sum.
        /// </summary>
        private static byte CalculateBlChecksum(CyCompositeHexFile compositeFile)
        {
            // Compute the checksum over the data records within the checksum range
            byte checksum = 0x00;
            foreach (CyCompositeHexFile.CyCompositeHexFileEntry entry in compositeFile.Entries)
            {
                foreach (CyHexFileLine line in entry.HexFile.Data)
                {
                    if (line.Type != CyHexRecordType.DataRecord)
                    {
                        continue;
                    }
                    for (int i = 0; i < line.Length; ++i)
                    {
                        //Add the byte if it is within the range
                        if((line.Address + i) >= m_cheksumStartAddr &&
                           (line.Address + i) <= m_cheksumEndAddr)
                        {
                            checksum += line.Data[i];
                        }
                    }
                }
            }
            checksum = (byte)(CHECKSUM_INVERTER - checksum);

            return checksum;
        }

        //Used to read the address out of a text document
        private static uint GetAddressFromFile(out CyErr err, string fileToRead)
        {
            uint value = 0;

            err = CyErr.Ok;
            try
            {
                using (StreamReader fileReader = new StreamReader(fileToRead))
                {
                    string addrStr = fileReader.ReadLine();
                    // The value is read as decimal, not hex. A missing file or read failure is
                    // turned into a CyErr, and 0 is returned.
                    bool success = UInt32.TryParse(addrStr, out value);

                    if (!success)
                    {
                        err = new CyErr("The value stored in the entry file is not a uint. Value '{0}', path '{1}'", addrStr, fileToRead);
                    }
                }
            }
            catch (Exception e)
            {
                err = new CyErr(e);
            }

            return value;
        }

        /// <summary>
        /// Turns a built image into the bootloader upload file: flash lines from the first start
        /// address, optional ECC bytes per line, then EEPROM rows.
        /// </summary>
        private static CyErr WriteACDOutputFile()
        {
            uint hexFileLen = m_flashFile.FindMaxAddress() - m_acdStartAddrs[0];

            //Compute the extra padding needed to bring the region up to a multiple of the flash line size
            uint extraPadding = m_flashLineLength - (hexFileLen % m_flashLineLength);

            //Add to the flash file size
            hexFileLen += extraPadding;

            byte[] eccArray = null;
            if (m_eccSupported && (!m_eccEnabled))
            {
                eccArray = GetEccDataForACD(hexFileLen);
            }

            //Writes the EEPROM area to the ACD file. To reduce the number of
            //lines needed the bytes will all be sequential starting at array 64
            byte[] eepromArray = null;
            if (m_eepromFile != null)
            {
                eepromArray = GetEepromDataForACD();
            }

            byte[] bootloadableArray = m_flashFile.ToByteArray(m_acdStartAddrs[0], hexFileLen, 0x00);

            //Initialize the contents of the ACD file in memory
            List<CyACDFileLine> acdData = InitializeACDDataLines(m_acdStartAddrs[0], m_acdEntryAddrs[0], bootloadableArray, eccArray, eepromArray);

            //At this point the information from the ACD should be stripped off and added to a List<CyACDFileLine> so that it can be written
            //to the provided file.
            CyPSoCACDFile fileToWrite = new CyPSoCACDFile(m_deviceId, m_deviceRev, m_blChksumType, acdData);

            CyErr err = CyErr.Ok;
            try
            {
                using (TextWriter writer = new StreamWriter(m_outputFileName))
                {
                    err = fileToWrite.Write(writer);
                }
            }
            catch (Exception e)
            {
                err = new CyErr(e);
            }

            return err;
        }

        //Initializes the ACD file contents.
        //The input parameters are set to byte arrays that are a multiple of the flash line size
        private static List<CyACDFileLine> InitializeACDDataLines(uint startAddr, uint entryAddr, byte[] acdBytes, byte[] eccBytes, byte[] eepromBytes)
        {
            List<CyACDFileLine> fileOutput = new List<CyACDFileLine>();

            //These lines represent the number of lines for programming and the line and array number
            byte arrayNum;
            ushort rowNum;

            //Keep track of the addresses in the source data
            uint currentAddress = startAddr;

            // Number of ECC bytes per flash line
            uint eccLineLen = (m_flashLineLength / 8);
            byte checkSum = CalculateACDChecksum(acdBytes, eccBytes);

            //Calc the value of the metaRow. This value needs to be inserted into 
            //the meta data information that is then appended to the file
            uint metaRow = (startAddr / m_flashLineLength) - 1u;

            // Make sure that the lengths match according to the data checks. This is required because of the following lines of code
            // which need to be aligned with one another.
            if (m_eccSupported && (!m_eccEnabled))
            {
                // Flash and ECC buffers are resized to an 8:1 ratio, so the per-line ECC copy
                // below never reads past the end.
                if (acdBytes.Length > (eccBytes.Length * 8))
                {
                    Array.Resize(ref eccBytes, acdBytes.Length / 8);
                }
                else if (acdBytes.Length < (eccBytes.Length * 8))
                {
                    Array.Resize(ref acdBytes, eccBytes.Length * 8);
                }
            }

            //Actual data
            byte[] workingArray = (!m_eccSupported || m_eccEnabled) ? new byte[m_flashLineLength] : new byte[m_flashLineLength + eccLineLen];

            //Determine whether to copy the last 64 bytes into the top of memory. This will be set to false unless the ACD region has been chosen
            //to be programmed at the bottom of the flash buffer
            bool rowChanged = ((startAddr + acdBytes.Length) == m_maxSize[NAME_PROGRAM]);

            uint numBootLines = (uint)(rowChanged ? (acdBytes.Length - 64) : acdBytes.Length);

            //Attach any information required by the bootloader. Create this information here because we may need to overwrite
            //the last 64 bytes of the image with the meta data
            byte[] metaData = GetACDMetaData(checkSum, metaRow, entryAddr, numBootLines, false, m_blAppVerData);

            // The metadata offset is the image end minus m_blMetaRow lines minus 64 bytes.
            uint metaAddr = (uint)(acdBytes.Length - m_blMetaRow * m_flashLineLength - 64);
            
            //Perform the copy if we have bottom programmed images
            if (rowChanged)
            {
                Array.Copy(metaData, 0, acdBytes, metaAddr, 64);
            }

            //Write all of the lines to separate lines data
            for (uint currentByte = 0; currentByte < acdBytes.Length; currentByte += m_flashLineLength)
            {
                //Copy the data into the working array
                Array.Copy(acdBytes, currentByte, workingArray, 0, m_flashLineLength);

                //Overwriting the contents of the ECC buffer with the ecc array information
                if (m_eccSupported && (!m_eccEnabled))
                {
                    Array.Copy(eccBytes, currentByte / 8, workingArray, m_flashLineLength, eccLineLen);
                }

                // The row number is counted within an array and the array number is the address
                // divided by the array size. With 256-byte lines and 0x10000-byte arrays, address
                // 0x12300 gives array 1, row 0x23.
                ushort equivlatentU16Addr = (ushort)((currentAddress % m_arrayLenBytes) / m_flashLineLength);
                arrayNum = (byte)(currentAddress / m_arrayLenBytes);

                // The same workingArray is passed to every line, so this relies on CyACDFileLine
                // keeping its own copy of the data.
                fileOutput.Add(new CyACDFileLine(arrayNum, equivlatentU16Addr, workingArray));
                currentAddress += m_flashLineLength;
            }

            //Only add the information to the buffer separately if we overwritting the data into the buffer
            if (!rowChanged)
            {
                Array.Clear(workingArray, 0, workingArray.Length);

                // Metadata goes in the last 64 bytes of a row that is otherwise zero.
                Array.Copy(metaData, 0, workingArray, m_flashLineLength - 64, 64);

                currentAddress = (uint) (m_maxSize[NAME_PROGRAM] - (m_blMetaRow
                                              * m_flashLineLength) - 64);

                //Append the metaData information
                arrayNum = (byte)(currentAddress / m_arrayLenBytes);
                rowNum   = (ushort) ((currentAddress % m_arrayLenBytes) / m_flashLineLength);

                fileOutput.Add(new CyACDFileLine(arrayNum, rowNum, workingArray));
            }


            // Insert the EEPROM data after the program and ECC code/data
            if (eepromBytes != null)
            {
                workingArray = new byte[EEPROM_BYTE_PER_ROW];
                //We need to deal with 16 byte blocks of EEPROM data
                for (int i = 0; i < eepromBytes.Length; i += EEPROM_BYTE_PER_ROW)
                {
                    // Assumes the EEPROM length is a multiple of 16. GetEepromDataForACD rounds it
                    // to 64 bytes, so this holds.
                    Array.Copy(eepromBytes, i, workingArray, 0, EEPROM_BYTE_PER_ROW);
                    fileOutput.Add(new CyACDFileLine((byte)(EEPROM_FIRST_ARRAY + (i / CyHexTool.EEPROM_BYTE_PER_ARRAY)),
                                                     (ushort)((i / EEPROM_BYTE_PER_ROW) % 128),
                                                     workingArray));  //Hardcode the 128 value as of now. This will change as the flash sizes increases
                }
            }

            return fileOutput;
        }

        //Calculate the checksum from the ACD data and add it to the ecc data (if applicable)
        private static byte CalculateACDChecksum(byte[] acdBytes, byte[] eccBytes)
        {
            byte checksum = 0x0;
            for (int i = 0; i < acdBytes.Length; ++i)
            {
                checksum += acdBytes[i];
            }

            if (m_eccSupported && m_chksumEcc)
            {
                for (int i = 0; i < eccBytes.Length; ++i)
                {
                    checksum += eccBytes[i];
                }
            }

            checksum = (byte)(CHECKSUM_INVERTER - checksum);

            return checksum;
        }

        // Builds the array of information that is appended to the end of the bootloadable
        private static byte[] GetACDMetaData(byte checkSum, uint numBLLines, uint entryAddr, uint validACDLenBytes, bool active, IList<byte> verData)
        {
            byte[] metaData =
                CyPsocHexFile.BootloaderMetaData.CreateBootloadableMetaData(m_isLittleEndian,
                                                                            checkSum,
                                                                            numBLLines,
                                                                            entryAddr,
                                                                            validACDLenBytes,
                                                                            active,
                                                                            new List<byte>(verData).ToArray());
            return metaData;
        }


        //Gets the ecc file information to place into the .cyacd file. Without an ecc file
        //the ecc data is zero padded to fit the flash data
        private static byte[] GetEccDataForACD(uint flashFileLen)
        {
            byte[] eccArray;
            if (m_eccFile != null)
            {
                //The end of the ecc configuration is padded to fit a flash line.
                uint eccLineLen = m_flashLineLength / FLASH_PER_ECC;
                eccArray = GetHexData(m_eccFile, eccLineLen);
            }
            else
            {
                //Round the flash data to account for the 8:1 ratio for ecc
                uint eccLineLen = flashFileLen / 8;
                eccArray = new byte[eccLineLen];
                Array.Clear(eccArray, 0, eccArray.Length);
            }

            return eccArray;
        }

        private static byte[] GetEepromDataForACD()
        {
            return GetHexData(m_eepromFile, 64);
        }

        //Gets the data of a hex file, padded to a multiple of the line size
        private static byte[] GetHexData(CyHexFile hexFile, uint lineSize)
        {
            byte[] hexArray;
            if (hexFile != null)
            {
                uint eccAddress = hexFile.FindMinAddress();
                // Rounds up to a multiple of lineSize. The distance is max minus min, not max
                // minus min plus 1, so a span ending exactly one byte past a boundary does not get
                // an extra block.
                uint eccLength = (((hexFile.FindMaxAddress() - eccAddress) + lineSize - 1) / lineSize) * lineSize;
                hexArray = hexFile.ToByteArray(eccAddress, eccLength, 0x00);
            }
            else
            {
                hexArray = new byte[0];
            }

            return hexArray;
        }

        //Used to read the entry address from file
        private static uint GetEntryAddress(string entryPath, out CyErr err)
        {
            uint value = 0;

            err = CyErr.Ok;
            try
            {
                using (StreamReader fileReader = new StreamReader(entryPath))
                {
                    string entryData = fileReader.ReadLine();
                    bool success = UInt32.TryParse(entryData, out value);

                    if (!success)
                    {
                        err = new CyErr("The value stored in the entry file is not a uint. Value '{0}', path '{1}'", entryData, entryPath);
                    }
                }
            }
            catch (Exception e)
            {
                err = new CyErr(e);
            }

            return value;
        }

        #endregion ACD File Creation Methods

        #region Public Methods

        // Determines the ECC space given a device
        public static void GetEccSpace(ICyDcDevice dev, out uint start, out uint size_in_bytes)
        {
            if (dev.DeviceParams.FlashEccRatio > 0)
            {
                uint flashSize = CyDcUtils.GetMemSizeInBytes(dev, CyDevCatRsc.Flash);
                size_in_bytes = flashSize / 8;

                // We're only interested if this is a P35
                if (CyDcUtils.IsP35(dev))
                {
                    start = m_addresses[NAME_ECC_CONFIG];
                }
                else
                {
                    start = size_in_bytes = 0;
                }
            }
            else
            {
                start = size_in_bytes = 0;
            }
        }

        // Determines the CUSTNVL space given a device
        public static void GetNvlSpace(ICyDcDevice dev, out uint start, out uint size_in_bytes)
        {
            if (CyDcUtils.IsP35(dev))
            {
                start = m_addresses[NAME_CUSTNVLAT];
                size_in_bytes = m_maxSize[NAME_CUSTNVLAT];
            }
            else
            {
                start = size_in_bytes = 0;
            }
        }

        // Determines the WONVL space given a device
        public static void GetWoNvlSpace(ICyDcDevice dev, out uint start, out uint size_in_bytes)
        {
            if (CyDcUtils.IsP35(dev))
            {
                start = m_addresses[NAME_WONVLAT];
                size_in_bytes = m_maxSize[NAME_WONVLAT];
            }
            else
            {
                start = size_in_bytes = 0;
            }
        }

        // Determines the flash protection space given a device
        public static void GetFlashProtSpace(ICyDcDevice dev, out uint start, out uint size_in_bytes)
        {
            start = m_addresses[NAME_FLASH_PROTECT];
            uint size = CyDcUtils.GetMemSizeInBytes(dev, CyDevCatRsc.Flash);
            uint rows = size / dev.DeviceParams.FlashRowSizeBytes;
            uint protectEntries = (uint)dev.DeviceParams.FlashProtection[CyFlashProtectionLevel.Unprotected].Length;
            // One bit per row per protection level entry, rounded up to whole bytes. For example,
            // 256 rows with 2 entries gives 64 bytes.
            size_in_bytes = (rows * protectEntries + 7) / 8;
        }

        #endregion Public Methods
    }
}
