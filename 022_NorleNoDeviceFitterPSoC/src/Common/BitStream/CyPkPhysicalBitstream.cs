using System;
using System.Collections.Generic;using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace NorleNo.Device.FitterPSoC.Common.BitStream
{
    internal abstract class CyPkPhysicalBitstream : ICyPkPhysicalBitstream
    {
        #region Constants
        [Flags]
        public enum CyInitMethod
        {
            None = 0,
            COMPRESSED = 0x01,
            DMA = 0x02,
            ECC = 0x04,
            NO_ASSUME_RESET = 0x08,
        }

        protected enum SecType
        {
            NORMAL = 0,
            MEMCPY = 1,
            SPARSE = 2,
            SEMISPARSE = 3,
            POST = 4,
            CUSTOM = 5, //Custom table or user written C code
            INLINE = 6, //Inlined write
        }

        protected const string MemsetListName = "cfg_memset_list";
        protected const string MemcpyListName = "cfg_memcpy_list";
        protected internal const string AlignedAttr = "CYALIGNED";

        protected readonly static string WriteMemsetMethodInvoke = "\tCYMEMZERO((void CYFAR *)({0}), {1});" + Environment.NewLine;
        protected readonly static string WriteMemcpyMethodInvoke = "\tCYCONFIGCPY((void CYFAR *)({0}), (const void CYFAR *)({1}), {2});" + Environment.NewLine;
        protected readonly static string WriteMemcpyCodeMethodInvoke = "\tCYCONFIGCPYCODE((void CYFAR *)({0}), (const void CYCODE *)({1}), {2});" + Environment.NewLine;

        protected readonly static string Write8LowMethodInvoke = "\tCY_SET_REG8((void CYXDATA *)({0}), 0x{1:X2}u);" + Environment.NewLine;
        protected readonly static string Write8LowMethodFreeFormInvoke = "\tCY_SET_REG8((void CYXDATA *)({0}), ({1}));" + Environment.NewLine;
        protected readonly static string Write32MethodFreeFormInvoke = "\tCY_SET_REG32((void CYXDATA *)({0}), ({1}));" + Environment.NewLine;        

        protected readonly static string WriteMemset8MethodInvoke = "\tCYMEMZERO8((void CYFAR *)({0}), {1});" + Environment.NewLine;
        protected readonly static string WriteMemcpy8MethodInvoke = "\tCYCONFIGCPY8((void CYFAR *)({0}), (const void CYFAR *)({1}), {2});" + Environment.NewLine;
        protected readonly static string WriteMemcpyCode8MethodInvoke = "\tCYCONFIGCPYCODE8((void CYFAR *)({0}), (const void CYCODE *)({1}), {2});" + Environment.NewLine;

        protected const int MemsetMaxSize = 65535;
        protected const int MemcpyMinSize = 4;
        protected const int MemcpyMaxSize = 32767;

        protected const int FLASH_TO_ECC_RATIO = 8;

        protected const string Read8LowMethod = "CY_GET_REG8";             //Only valid for lower 64KB
        protected const string Read8HighMethod = "CY_GET_XTND_REG8";       //Only valid for upper 64KB (if any)        
        #endregion

        #region Data members
        protected CyPkDB m_db;
        protected TextWriter m_rpt;

        protected List<KeyValuePair<uint, CyConfigBitsSection>> m_sparseSections;
        protected List<KeyValuePair<uint, CyConfigBitsSection>> m_semiSparseSections;
        protected List<CyConfigBitsSection> m_normalSections;
        protected List<CyConfigBitsSection> m_inlineSections;
        protected List<CyConfigBitsSection> m_memcpySections;
        protected List<KeyValuePair<uint, CyConfigBitsSection>> m_memsetSections;

        private int m_addressSize;
        private bool m_isSeparateCodeSpace;
        private bool m_cfgByteTableInEcc;

        private uint m_cfgDataBase; //The beginning of ECC
        private uint m_cfgDataAddr; //The location of data being copied to ECC
        private uint m_cfgDataMax; //The non-inclusive ending address of ECC
        private uint m_cfgDataAlign; //The alignment needed for ecc table entries
        private List<byte> m_cfgData;
        //Named sections
        protected Dictionary<string, uint> m_cfgDataSections;
        //Set to true if exhausted space in ECC
        private bool m_cfgDataOverflow;

        private bool m_isGenerated;
        protected IDictionary<uint, CyBlockElement> m_addrToReg;

        private string m_defineString;
        private string m_dataString;
        private string m_initString;
        private string m_postString;
        private StringBuilder m_headerString;
        protected string m_includes;
        private CyHexFile m_eccData;
        #endregion

        #region Properties
        public CyInitMethod InitializationMethod { get; private set; }
        protected bool IsBigEndian { get; private set; }

        public bool IsCompressionEnabled
        {
            get { return (InitializationMethod & CyInitMethod.COMPRESSED) == CyInitMethod.COMPRESSED; }
        }

        public bool IsDMAEnabled
        {
            get { return (InitializationMethod & CyInitMethod.DMA) == CyInitMethod.DMA; }
        }

        public bool IsECCEnabled
        {
            get { return (InitializationMethod & CyInitMethod.ECC) == CyInitMethod.ECC; }
        }

        public virtual string FitterCfgFunctionAttributes { get { return string.Empty; } }

        protected virtual string Write8MethodInvoke
        {
            get
            {
                return "\tCY_SET_XTND_REG8((void CYFAR *)({0}), 0x{1:X2}u);" + Environment.NewLine;
            }
        }

        protected virtual string Write8MethodFreeFormInvoke
        {
            get
            {
                return "\tCY_SET_XTND_REG8((void CYFAR *)({0}), ({1}));" + Environment.NewLine;
            }
        }

        protected virtual string Write16MethodInvoke
        {
            get
            {
                return "\tCY_SET_XTND_REG16((void CYFAR *)({0}), 0x{1:X4}u);" + Environment.NewLine;
            }
        }

        protected virtual string Write32MethodInvoke
        {
            get
            {
                return "\tCY_SET_XTND_REG32((void CYFAR *)({0}), 0x{1:X8}u);" + Environment.NewLine;
            }
        }

        public string DefineString
        {
            get { return m_defineString; }
        }

        public string DataString
        {
            get { return m_dataString; }
        }

        public string InitString
        {
            get { return m_initString; }
        }

        public string PostString
        {
            get { return m_postString; }
        }

        public string HeaderString
        {
            get { return m_headerString.ToString(); }
        }

        public string Includes
        {
            get { return m_includes; }
        }

        /// <summary>
        /// Get a CyHexFile object containing the ECC data
        /// </summary>
        public CyHexFile XdataFile { get { return m_eccData; } }

        /// <summary>
        /// Get a byte array containing the config data
        /// </summary>
        public byte[] Xdata
        {
            get { return m_cfgData.ToArray(); }
        }

        /// <summary>
        /// Get custom config table definition string
        /// </summary>
        protected string CfgByteTableDef { get; private set; }
        #endregion

        #region Abstract members
        public abstract CyErr Initialize(ICyDcDevice dev, string fitFile);
        protected abstract void GetExtraIncludes(StringBuilder ret);
        protected abstract void GetInitString(out string init, out string post);
        protected abstract string GenerateDataString(IList<KeyValuePair<uint, CyConfigBitsSection>> memsetSections, DralaLixProjectVariation variation);
        protected abstract bool GenerateClockInit(StringBuilder sb);
        #endregion

        #region Constructor/Destructor
        protected CyPkPhysicalBitstream(CyPkDB db, TextWriter rptOutput)
        {
            m_db = db;
            m_rpt = rptOutput;
            InitializationMethod = CyInitMethod.COMPRESSED;
            m_sparseSections = new List<KeyValuePair<uint, CyConfigBitsSection>>();
            m_semiSparseSections = new List<KeyValuePair<uint, CyConfigBitsSection>>();
            m_normalSections = new List<CyConfigBitsSection>();
            m_inlineSections = new List<CyConfigBitsSection>();
            m_memcpySections = new List<CyConfigBitsSection>();
            m_cfgDataSections = new Dictionary<string, uint>();
            m_cfgData = new List<byte>();
            m_isSeparateCodeSpace = false;
            IsBigEndian = true; //Default is big endian
            m_headerString = new StringBuilder();

            m_addrToReg = CreateRegList(m_db.MappedDesign.Chip.Params.Device.RegisterMap);
        }

        protected CyErr Initialize(bool separateCodeSpace, int addrSize, uint cfgDataBase, uint cfgDataMax, uint cfgDataAlign)
        {
            m_isSeparateCodeSpace = separateCodeSpace;
            m_addressSize = addrSize;

            m_cfgDataBase = cfgDataBase;
            m_cfgDataMax = cfgDataMax;
            m_cfgDataAlign = cfgDataAlign;
            CyErr err = ProcessArguments();
            if (err.IsNotOk)
            {
                return err;
            }
            return CyErr.Ok;
        }
        #endregion

        #region Methods taken from cybsgendesign
        private CyErr ProcessArguments()
        {
            //Calculate wrap-around manually instead of asking RM for config data space
            uint cfgDataSpace = m_cfgDataMax - m_cfgDataBase;

            CyInitMethod initMethod = CyInitMethod.None;
            IAlleMexConfigurationQuery bootQuery = m_db.DWRMgr.GetResourceModel(CyResourceType.SYSTEM) as IAlleMexConfigurationQuery;
            if (null != bootQuery)
            {
                if (bootQuery.CompressionEnabled) { initMethod |= CyInitMethod.COMPRESSED; }
                if (bootQuery.DmaEnabled) { initMethod |= CyInitMethod.DMA; }
                if (bootQuery.StoreConfigInEcc) { initMethod |= CyInitMethod.ECC; }
            }
            InitializationMethod = initMethod;

            //Parse cfgtype fitter option for overrides
            string cfgTypeArg = m_db.Options.GetCustomArgValue(CyP3FitOptions.FT_CFG_TYPE);
            if (!string.IsNullOrEmpty(cfgTypeArg))
            {
                foreach (var key in cfgTypeArg.Split(','))
                {
                    if (key.Equals("NOASSUMERESET", StringComparison.OrdinalIgnoreCase))
                    {
                        initMethod |= CyInitMethod.NO_ASSUME_RESET;
                    }
                    else if (key.Equals("BE", StringComparison.OrdinalIgnoreCase))
                    {
                        IsBigEndian = true;
                    }
                    else if (key.Equals("LE", StringComparison.OrdinalIgnoreCase))
                    {
                        IsBigEndian = false;
                    }
                    else
                    {
                        return new CyErr("Unrecognized option in cfgtype: " + key);
                    }
                }
            }

            m_cfgDataAddr = m_cfgDataBase;
            //Calculate what's left of ECC
            m_cfgDataMax = Math.Min(m_cfgDataMax, m_cfgDataAddr + cfgDataSpace);

            return CyErr.Ok;
        }
        /// <summary>
        /// Generate the configuration code for this physical bitstream.
        /// </summary>
        /// <param name="variation">The DWR variation being built.</param>
        /// <param name="physicalBitstream">Physical bitstream in Config Bits format.</param>
        /// <returns>Success if generation was successful; Failure with desription if it was not successful.</returns>
        public CyErr GenerateCode(DralaLixProjectVariation variation, out CyConfigBits physicalBitstream)
        {
            GenerateIncludes();

            m_normalSections = new List<CyConfigBitsSection>();
            m_inlineSections = new List<CyConfigBitsSection>();
            m_memcpySections = new List<CyConfigBitsSection>();
            List<CyConfigBitsSection> sparseSections = new List<CyConfigBitsSection>();
            List<CyConfigBitsSection> semiSparseSections = new List<CyConfigBitsSection>();

            // Generate the physical bit stream
            physicalBitstream = ((ICyPhysicalBitstreamGenerator)m_db.MappedDesign.Chip).GeneratePhysicalBitstream();

            foreach (CyConfigBitsSection sec in physicalBitstream)
            {
                Trace.Assert(sec.WordSize == ConfigBitsWordSize._8BIT, "Only BYTE type supported for config bits");
                if (sec.NumWords == 0) { continue; }

                SecType st = GetInitType(sec);
                switch (st)
                {
                    case SecType.MEMCPY:
                        m_memcpySections.Add(sec);
                        break;
                    case SecType.SPARSE:
                        sparseSections.Add(sec);
                        break;
                    case SecType.SEMISPARSE:
                        semiSparseSections.Add(sec);
                        break;
                    case SecType.INLINE:
                        m_inlineSections.Add(sec);
                        break;
                    default:
                        m_normalSections.Add(sec);
                        break;
                }
            }

            m_normalSections = OrderSections(m_normalSections);
            m_inlineSections = OrderSections(m_inlineSections);
            m_sparseSections = SortSectionsByAddress(sparseSections);
            m_semiSparseSections = SortSectionsByAddress(semiSparseSections);

            //Merge sparse and semiSparse
            m_memsetSections = MergeSections(m_sparseSections, m_semiSparseSections, pair => NeedsMemset(pair.Value));

            // Generate the text for the main source file

            // Generate the #defines
            m_defineString = GetDefineString(variation);

            // Save off the array strings
            m_dataString = GetDataString(variation);

            GetInitString(out m_initString, out m_postString);

            if (m_db.Options.IsCustomArgSet(CyP3FitOptions.FT_DUMP_ALL_CFG))
            {
                DumpConfiguration();
            }

            // Build the hex image of the config data placed in ECC
            if (IsECCEnabled)
            {
                CyHexFile eccHex = new CyHexFile((List<CyHexFileLine>)null);
                if (m_cfgDataAddr > m_cfgDataMax)
                {
                    return new CyErr("Configuration data consumed 0x{0:X4} bytes, but only 0x{1:X4} bytes are available in ECC", m_cfgDataAddr, m_cfgDataMax);
                }

                byte[] lineData = new byte[64];
                int remaining = m_cfgData.Count;
                for (int i = 0; i < m_cfgData.Count; i += 64)
                {
                    int lineSize = Math.Min(64, remaining);
                    if (lineData.Length != lineSize)
                    {
                        lineData = new byte[lineSize];
                    }
                    for (int j = 0; j < lineSize; j++)
                    {
                        lineData[j] = m_cfgData[i + j];
                    }
                    remaining -= lineSize;

                    CyHexFileLine line = new CyHexFileLine((uint)(i & 0xFFFF0000), (ushort)i, CyHexRecordType.Data, lineData);
                    Trace.Assert(line.IsValid);
                    eccHex.Append(new CyHexFileLine[] { line });
                }
                eccHex.SortRealign(5, 0, 0);
                m_eccData = eccHex;
            }

            // Indicate success
            m_isGenerated = true;
            return CyErr.Ok;
        }

        private void DumpConfiguration()
        {
            using (StreamWriter writer = new StreamWriter("cyfitter_cfg.cfgdump"))
            {
                CyApp app = CyApp.GetCurrentApp();
                ICyDcDevice device = m_db.MappedDesign.Chip.DeviceNode;
                writer.Write("#PROJECT: {0}\n", m_db.TopProject != null ? m_db.TopProject.VirtualName : null);
                writer.Write("#DEVICE: {0} {1} {2}\n", device.HardwareDie.HardwareArchitecture.Name, device.Revision, device.PartNumber);
                writer.Write("#PSOC_CREATOR: {0} {1} {2}\n", app.AppVersion, app.AppVersionText, app.ReleaseDate);
                writer.Write("#DATE: {0:O}\n\n", DateTime.Now);

                foreach (var sec in m_memcpySections)
                {
                    DumpSection(writer, sec);
                }

                foreach (var p in m_sparseSections)
                {
                    DumpSection(writer, p.Value);
                }

                foreach (var p in m_semiSparseSections)
                {
                    DumpSection(writer, p.Value);
                }

                foreach (var sec in m_normalSections)
                {
                    if (sec.InitializationType != CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_DATA_POST &&
                        sec.InitializationType != CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_CUSTOM)
                    {
                        DumpSection(writer, sec);
                    }
                }

                foreach (var sec in m_inlineSections)
                {
                    DumpSection(writer, sec);
                }

                foreach (var sec in m_normalSections)
                {
                    if (sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_DATA_POST)
                    {
                        DumpSection(writer, sec);
                    }
                }
            }
        }

        private void DumpSection(TextWriter file, CyConfigBitsSection sec)
        {
            uint b = sec.StartElement.Address + sec.Offset;
            file.Write("# Section {0} at {1}\n", sec.Name, ShortAddr(sec));
            for (int i = 0; i < sec.NumWords; ++i)
            {
                uint w = sec.GetWord(i);
                for (int j = 0; j < sec.BytesPerWord; ++j)
                {
                    file.Write("0x{0:X6}\t0x{1:X2}\n", b, (byte)(w & 0xFF));
                    b++;
                    w >>= 8;
                }
            }
        }

        private void GenerateIncludes()
        {
            StringBuilder sbI = new StringBuilder();
            sbI.AppendLine("#include <string.h>");
            if (!m_db.MappedDesign.Chip.DeviceNode.UsesDriverStyleApis())
            {
                sbI.AppendLine("#include \"cytypes.h\"");
            }
            sbI.AppendFormat("#include \"{0}\"", "cydevice_trm.h").AppendLine();
            sbI.AppendLine("#include \"cyfitter.h\"");
            GetExtraIncludes(sbI);
            sbI.AppendLine("#include \"cyfitter_cfg.h\"");
            if (m_db.TopProject != null && m_db.TopProject.UsesApiCallbacks())
            {
                sbI.AppendLine("#include \"cyapicallbacks.h\"");
            }
            m_includes = sbI.ToString();
        }

        protected void GetCommonInitVars(StringBuilder ret)
        {
            foreach (CyConfigBitsSection sec in m_normalSections)
            {
                if (sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_CUSTOM || sec.NumWords < 4)
                {
                    //Skip, only handled in code
                    continue;
                }
                if (sec.NextNonZeroWord(0) == -1)
                {
                    //All zero, skip
                    continue;
                }
                if (m_cfgDataSections.ContainsKey(sec.AddressWithOffset))
                {
                    //Already added to xdata section named above
                    continue;
                }
                ret.Append(GenerateArray(sec, "\t"));
            }
        }

        protected void GetCommonInitCode(StringBuilder ret, StringBuilder retPost)
        {
            CyPkChip chip = m_db.MappedDesign.Chip;

            ret.AppendLine("\t{");

            if(null != this.CfgByteTableDef)
            {
                ret.AppendLine(this.CfgByteTableDef);
            }

            if (m_memsetSections.Count > 0 || m_memcpySections.Count > 0)
            {
                if (IsDMAEnabled)
                {
                    ret.AppendLine("\t\tcfg_dma_init();\n");
                }
                else
                {
                    if (m_memsetSections.Count > 0)
                    {
                        ret.AppendLine(@"
		CYPACKED typedef struct {
			void CYFAR *address;
			uint16 size;
		} CYPACKED_ATTR cfg_memset_t;
");
                    }
                    if (m_memcpySections.Count > 0)
                    {
                        if (IsECCEnabled)
                        {
                            ret.AppendLine(@"
		CYPACKED typedef struct {
			void CYFAR *dest;
			const void CYFAR *src;
			uint16 size;
		} CYPACKED_ATTR cfg_memcpy_t;
");
                        }
                        else
                        {
                            ret.AppendLine(@"
		CYPACKED typedef struct {
			void CYFAR *dest;
			const void CYCODE *src;
			uint16 size;
		} CYPACKED_ATTR cfg_memcpy_t;
");
                        }
                    }

                    ret.Append(GenerateMemsetList(m_memsetSections, "\t\t"));

                    foreach (CyConfigBitsSection sec in m_memcpySections)
                    {
                        if (!m_cfgDataSections.ContainsKey(sec.AddressWithOffset))
                        {
                            ret.Append(GenerateArray(sec, "\t\t"));
                        }
                    }
                    ret.Append(GenerateMemcpyList("\t\t"));

                    ret.AppendLine("\t\tuint8 GARBERIA i;").AppendLine();
                    if (m_memsetSections.Count > 0)
                    {
                        ret.AppendLine("\t\t/* Zero out critical memory blocks before beginning configuration */");
                        ret.AppendFormat("\t\tfor (i = 0u; i < (sizeof({0})/sizeof({0}[0])); i++)", MemsetListName).AppendLine();
                        ret.AppendLine("\t\t{");
                        ret.AppendFormat("\t\t\tconst cfg_memset_t CYCODE * GARBERIA ms = &{0}[i];", MemsetListName).AppendLine();
                        /* call byte version if config address is only 16-bit */
                        if (m_addressSize < 4)
                        {
                            ret.AppendLine("\t\t\tCYMEMZERO(ms->address, ms->size);");
                        }
                        else
                        {
                            ret.AppendLine("\t\t\tCYMEMZERO(ms->address, (size_t)(uint32)(ms->size));");
                        }

                        ret.AppendLine("\t\t}").AppendLine();
                    }

                    if (m_memcpySections.Count > 0)
                    {
                        ret.AppendLine("\t\t/* Copy device configuration data into registers */");
                        ret.AppendFormat("\t\tfor (i = 0u; i < (sizeof({0})/sizeof({0}[0])); i++)", MemcpyListName).AppendLine();
                        ret.AppendLine("\t\t{");
                        ret.AppendFormat("\t\t\tconst cfg_memcpy_t CYCODE * GARBERIA mc = &{0}[i];", MemcpyListName).AppendLine();
                        ret.AppendLine("\t\t\tvoid * GARBERIA destPtr = mc->dest;");
                        ret.AppendFormat("\t\t\tconst void {0}* GARBERIA srcPtr = mc->src;",
                            IsECCEnabled ? string.Empty : "CYCODE ").AppendLine();
                        ret.AppendLine("\t\t\tuint16 GARBERIA numBytes = mc->size;");

                        if (IsECCEnabled)
                        {
                            if (m_cfgDataOverflow && m_isSeparateCodeSpace)
                            {
                                ret.AppendLine("\t\t\tif ((mc->size & 0x8000u) != 0u)");
                                ret.AppendLine("\t\t\t{");
                                ret.AppendLine("\t\t\t\tCYCONFIGCPYCODE(destPtr, (const void CYCODE *)srcPtr, numBytes & 0x7FFFu);"); //From flash                            
                                ret.AppendLine("\t\t\t}");
                                ret.AppendLine("\t\t\telse");
                                ret.AppendLine("\t\t\t{");
                                ret.AppendLine("\t\t\t\tCYCONFIGCPY(destPtr, srcPtr, numBytes);"); //From ecc
                                ret.AppendLine("\t\t\t}");
                            }
                            else
                            {
                                ret.AppendLine("\t\t\tCYCONFIGCPY(destPtr, srcPtr, numBytes);"); //From ecc
                            }
                        }
                        else
                        {
                            ret.AppendLine("\t\t\tCYCONFIGCPYCODE(destPtr, srcPtr, numBytes);"); //From flash
                        }
                        ret.AppendLine("\t\t}").AppendLine();
                    }
                }

                if (m_semiSparseSections.Count > 0)
                {
                    if (m_isSeparateCodeSpace)
                    {
                        if (m_cfgByteTableInEcc)
                        {
                            ret.AppendLine("\t\tcfg_write_bytes(cfg_byte_table);");
                        }
                        else
                        {
                            ret.AppendLine("\t\tcfg_write_bytes_code(cfg_byte_table);");
                        }
                    }
                    else
                    {
                        ret.AppendLine("\t\tcfg_write_bytes32(cy_cfg_addr_table, cy_cfg_data_table);");
                    }
                    ret.AppendLine("");
                }
            }

            int numWrite = 0;
            int postCount = 0;
            StringBuilder normalInit = new StringBuilder();
            StringBuilder postInit = new StringBuilder();
            #region Phase 7.5 - Generate the body of the initialization function
            foreach (CyConfigBitsSection sec in m_normalSections)
            {
                SecType st = GetInitType(sec);
                int numBytes = sec.BytesPerWord * sec.NumWords;
                switch (st)
                {
                    case SecType.POST:
                        postCount += numBytes;
                        break;
                    case SecType.NORMAL:
                        numWrite += numBytes;
                        break;
                    default:
                        numWrite += numBytes;
                        break;
                    case SecType.CUSTOM:
                        continue;
                }

                if (st == SecType.POST)
                {
                    postInit.Append(GetNormalInitString(sec, m_cfgDataSections));
                }
                else
                {
                    normalInit.Append(GetNormalInitString(sec, m_cfgDataSections, "\t"));
                }
            }

            if (normalInit.Length > 0)
            {
                ret.AppendLine("\t\t/* Perform normal device configuration. Order is not critical for these items. */");
                ret.Append(normalInit);
            }
            #endregion

            #region Phase 8 - Generate the body of the initialization function

            if (m_sparseSections.Count > 0)
            {
                foreach (KeyValuePair<uint, CyConfigBitsSection> pair in m_sparseSections)
                {
                    uint addr = pair.Key;
                    CyConfigBitsSection sec = pair.Value;

                    int i = sec.NextNonZeroWord(0);
                    while (i != -1)
                    {
                        string methodInvoke = ((addr & 0xFFFF0000) == 0) ? Write8LowMethodInvoke : Write8MethodInvoke;
                        string address = ShortAddr(sec);
                        if (i != 0)
                        {
                            address = string.Format("{0} + 0x{1:X2}u", address, i);
                        }
                        ret.AppendFormat("\t" + methodInvoke, address, string.Format("0x{0:X2}u", sec.GetWord(i)));
                        numWrite++;

                        i = sec.NextNonZeroWord(i + 1);
                    }
                }
            }

            if (numWrite > 0)
            {
                ret.AppendLine();
            }

            if (postCount > 0)
            {
                retPost.AppendLine();
            }
            #endregion

            ret.Append(GenerateInlines(m_inlineSections, "\t", postInit));

            if (chip.Params.UDBRowsInChop * chip.Params.UDBColumnsInChop != 0)
            {
                ret.Append(chip.GenUDBArrayEnable("\t\t"));
            }

            ret.AppendLine("\t}");

            if (postInit.Length > 0)
            {
                retPost.AppendLine("\t/* Perform second pass device configuration. These items must be configured in specific order after the regular configuration is done. */");
                retPost.Append(postInit);
            }
        }

        /// <summary>
        /// Generate configuration code for a section without compression for CMSIS-Core (Cortex-M0/M0+ and M3/M4)
        /// </summary>
        /// <param name="sec"></param>
        /// <param name="xdataSections"></param>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public string GetNormalInitString(CyConfigBitsSection sec, IDictionary<string, uint> xdataSections, string prefix = "")
        {
            StringBuilder ret = new StringBuilder();

            int numBytes = sec.BytesPerWord * sec.NumWords;
            uint startAddr = sec.StartElement.Address + sec.Offset;
            uint endAddr = startAddr + (uint)numBytes;
            string baseAddr = ShortAddr(sec);

            if (numBytes < 4)
            {
                //Not worth dealing with the array, just emit immediate values
                for (int j = 0, remainder = numBytes; remainder > 0; )
                {
                    string addr = (j == 0) ? baseAddr : string.Format("{0} + 0x{1:X}u", baseAddr, j);

                    //Maximize use of 16-bit and 32-bit writes
                    uint toWrite = (uint)Math.Min(remainder, 0x10000 - (((startAddr + j) & 0xFFFF)));

                    if(sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_8 ||
                        sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_8_POST)
                    {
                        //Must write Cortex-M0 32-bit writes as 8-bit
                        toWrite = 1;
                    }

                    //Align to even 32-bit boundary first
                    if (((startAddr + j) % 4) != 0) { toWrite = Math.Min(toWrite, 2); }

                    //Align to even 16-bit boundary
                    if (((startAddr + j) % 2) != 0) { toWrite = 1; }

                    ret.Append(prefix);
                    switch (toWrite)
                    {
                        case 1:
                            string methodInvoke8 = (endAddr & 0xFFFF0000) == 0 ? Write8LowMethodInvoke : Write8MethodInvoke;
                            ret.Append(string.Format(methodInvoke8, addr, sec.GetWord(j)));
                            j += 1;
                            remainder -= 1;
                            break;
                        case 2:
                        case 3:
                            uint value16 = (sec.GetWord(j + 1) << 8) | (sec.GetWord(j));
                            ret.Append(string.Format(Write16MethodInvoke, addr, value16));
                            j += 2;
                            remainder -= 2;
                            break;
                        default:
                            uint value32 = (sec.GetWord(j + 3) << 24) | (sec.GetWord(j + 2) << 16) | (sec.GetWord(j + 1) << 8) | (sec.GetWord(j));
                            ret.Append(string.Format(Write32MethodInvoke, addr, value32));
                            j += 4;
                            remainder -= 4;
                            break;
                    }
                }
            }
            else
            {
                ret.Append(prefix);
                ret.Append(GetMemcpyLine(sec, xdataSections));
            }
            return ret.ToString();
        }

        /// <summary>
        /// Generate the memcpy expression for Cortex-M3/M4 or regular cpy expression for Cortex-M0
        /// </summary>
        /// <param name="sec"></param>
        /// <param name="xdataMap"></param>
        /// <returns></returns>
        private string GetMemcpyLine(CyConfigBitsSection sec, IDictionary<string, uint> xdataMap)
        {
            int size = sec.BytesPerWord * sec.NumWords;
            if (size == 0)
            {
                return string.Empty;
            }

            string addr = ShortAddr(sec);
            string sizeText = string.Format("{0}u", size);

            bool isUncompressed =
                sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_8 ||
                sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_8_POST;

            if (isUncompressed)
            {
                if (sec.NextNonZeroWord(0) == -1)
                {
                    //No data, just zero it out
                    return string.Format(WriteMemset8MethodInvoke, addr, sizeText);
                }
                else
                {
                    string meth = xdataMap.ContainsKey(sec.AddressWithOffset) ? WriteMemcpy8MethodInvoke : WriteMemcpyCode8MethodInvoke;
                    return string.Format(meth, addr, GetBSName(sec), sizeText);
                }
            }

            if (sec.NextNonZeroWord(0) == -1)
            {
                //No data, just zero it out
                return string.Format(WriteMemsetMethodInvoke, addr, sizeText);
            }

            string method = xdataMap.ContainsKey(sec.AddressWithOffset) ? WriteMemcpyMethodInvoke : WriteMemcpyCodeMethodInvoke;
            return string.Format(method, addr, GetBSName(sec), sizeText);
        }

        private bool NeedsMemset(CyConfigBitsSection sec)
        {
            if ((InitializationMethod & CyInitMethod.NO_ASSUME_RESET) == CyInitMethod.NO_ASSUME_RESET)
            {
                return true;
            }
            uint startAddr = sec.StartElement.Address + sec.Offset;
            int bytes = sec.NumWords * sec.BytesPerWord;

            uint i = 0;
            while (i < bytes)
            {
                CyBlockElement res;
                if (m_addrToReg.TryGetValue(startAddr + i, out res))
                {
                    if (res is CyMemory)
                    {
                        //Be pessimistic and assume memories always need memzero
                        return true;
                    }
                    if (res is CyRegister)
                    {
                        foreach (var field in ((CyRegister)res).Fields)
                        {
                            //Check that Reset value is a null or all-zero string
                            if (field.ResetValue.Length != field.Width || Regex.IsMatch(field.ResetValue, "[^0]", RegexOptions.CultureInvariant))
                            {
                                return true;
                            }
                            //Check that access is RW or WO
                            if (field.Access != CyRegisterAccess.ReadWrite && field.Access != CyRegisterAccess.WriteOnly)
                            {
                                return true;
                            }
                        }
                        i += ((CyRegister)res).Size;
                    }
                }
                else
                {
                    i++;
                }
            }
            return false;
        }

        private static IDictionary<uint, CyBlockElement> CreateRegList(CyBlockRegMap regMap)
        {
            IDictionary<uint, CyBlockElement> ret = new Dictionary<uint, CyBlockElement>();
            foreach (CyBlockElement bEl in regMap.Blocks)
            {
                AddBlkToRegList(bEl, ret);
            }
            return ret;
        }

        protected static void AddBlkToRegList(CyBlockElement blEl, IDictionary<uint, CyBlockElement> dict)
        {
            CyBlockInst blk = blEl as CyBlockInst;
            if (blk != null)
            {
                foreach (CyBlockElement bEl in blk.Blocks)
                {
                    AddBlkToRegList(bEl, dict);
                }
                foreach (CyRegister reg in blk.Registers)
                {
                    for (uint i = 0; i < reg.Size; i++)
                    {
                        if (!dict.ContainsKey(reg.Address + i))
                        {
                            dict.Add(reg.Address + i, reg);
                        }
                    }
                }
                foreach (CyMemory mem in blk.Memories)
                {
                    if (!dict.ContainsKey(mem.Address))
                    {
                        dict.Add(mem.Address, mem);
                    }
                }
            }
        }

        private string Add8051SpecificItems()
        {
            string retCppSymbols = IsDMAEnabled ? "#define DMAINITSEC" : string.Empty;
            string retFunctions = string.Empty;

            if (m_normalSections.Find(s => s.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_8 || s.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_8_POST) != null)
            {
                retFunctions = @"
	#define CYMEMZERO8(a,c) cymemzero((a),(c))
	#define CYCONFIGCPY8(d,s,c) cyconfigcpy((c),(s),(d))
	#define CYCONFIGCPYCODE8(d,s,c) cyconfigcpycode((c),(s),(d))";
            }

            string ret = 
string.Format(@"
#if defined(__C51__) || defined(__CX51__)
	#define CYPACKED
	#define CYPACKED_ATTR
	#define {0}
	{1}
    #define CY_CFG_UNUSED
	#define CY_CFG_MEMORY_BARRIER() do {{ }} while (0)

{2}

	#define CYMEMZERO(a,c) cymemzero((a),(c))
	#define CYCONFIGCPY(d,s,c) cyconfigcpy((c),(s),(d))
	#define CYCONFIGCPYCODE(d,s,c) cyconfigcpycode((c),(s),(d))
#else
	#error Unsupported toolchain
#endif

", AlignedAttr, retCppSymbols, retFunctions);

            m_headerString.AppendLine("/* For internal use in cyfitter_cfg */")
                          .AppendLine("#ifndef CYCONFIGCPY_DECLARED")
                          .AppendLine("\textern void cymemzero(void CYFAR *addr, uint16 size);")
                          .AppendLine("\textern void cyconfigcpy(uint16 size, const void CYFAR *src, void CYFAR *dest) small;")
                          .AppendLine("\textern void cyconfigcpycode(uint16 size, const void CYCODE *src, void CYFAR *dest);")
                          .AppendLine("#endif")
                          .AppendLine();

            return ret;
        }

        private string AddArmSpecificItems(DralaLixProjectVariation variation)
        {
            string retCppSymbols = IsDMAEnabled ? @"
    #if CYDEV_CONFIGURATION_DMA
        #if (defined(__ARMCC_VERSION) || defined(__GNUC__))
            #ifndef DMAINITSEC
                #define DMAINITSEC __attribute__ ((section("".dma_init"")))
            #endif
        #elif defined(__ICCARM__)
            #define DMAINITSEC _Pragma(""location=\"".dma_init\"""")
        #endif
    #else
        #define DMAINITSEC
    #endif
" : string.Empty;

            bool isECcEnabledAndCCUsed = false;
            if (IsECCEnabled && m_db.TopProject != null)
            {
                switch (variation)
                {
                    case DralaLixProjectVariation.Application:
                    case DralaLixProjectVariation.CortexMotor:
                        isECcEnabledAndCCUsed = true;
                        break;
                }
            }

            string retEccOffset = isECcEnabledAndCCUsed ? string.Format(@"
#if defined(__ARMCC_VERSION)
    extern unsigned int Load$$LR$$CYCONFIGECC$$Base;
    #pragma diag_suppress 170,1296
    #define CYDEV_ECC_VIRT_BASE 0x80000000
    #define {0} ((uint32)&Load$$LR$$CYCONFIGECC$$Base - CYDEV_ECC_VIRT_BASE)
#elif defined (__GNUC__) || defined (__ICCARM__)
    extern int CY_ECC_OFFSET;
    #define {0} ((uint32)&CY_ECC_OFFSET)
#endif",
            "CYAPP_ECC_OFFSET") : string.Empty;

            string retFunctions = string.Empty;
            if (m_normalSections.Find(s => s.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_8 || s.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_8_POST) != null)
            {
                retFunctions = @"
	/*******************************************************************************
	* Function Name: CYMEMZERO8
	********************************************************************************
	* Summary:
	*  This function is provided as a way to initialize a block of memory to zero
	*  one byte at a time.  While this is a 32bit processor, some of the 
	*  configuration registers are only 8bits wide.  This allows us to initialize
	*  just the registers we care about.
	*
	* Parameters:  
	*   addr  - The first address to start writing zero to.
	*   count - The number of bytes to write 0 to.
	*
	* Return:
	*   void
	*
	*******************************************************************************/
	CY_CFG_UNUSED
	static void CYMEMZERO8(void *addr, uint32 count);
	CY_CFG_UNUSED
	static void CYMEMZERO8(void *addr, uint32 count)
	{
		volatile uint8 * const addr8 = (volatile uint8 *)addr;
		uint32 i;
		for (i = 0u; i < count; i++)
		{
			addr8[i] = 0u;
		}
	}

	/*******************************************************************************
	* Function Name: CYCONFIGCPY8
	********************************************************************************
	* Summary:
	*  This function is provided as a way to copy data from one location to another
	*  one byte at a time.  While this is a 32bit processor, some of the 
	*  configuration registers are only 8bits wide.  This allows us to initialize
	*  just the registers we care about.
	*
	* Parameters:  
	*   dest  - The destination address to copy data to.
	*   src   - The source address to copy data from.
	*   count - The number of bytes to copy from 'src' to 'dest'.
	*
	* Return:
	*   void
	*
	*******************************************************************************/
	CY_CFG_UNUSED
	static void CYCONFIGCPY8(void *dest, const void *src, uint32 count);
	CY_CFG_UNUSED
	static void CYCONFIGCPY8(void *dest, const void *src, uint32 count)
	{
		volatile uint8 * const dest8 = (volatile uint8 *)dest;
		const uint8 * const src8 = (const uint8 *)src;
		uint32 i;
		for (i = 0u; i < count; i++)
		{
			dest8[i] = src8[i];
		}
	}

	/*******************************************************************************
	* Function Name: CYCONFIGCPYCODE8
	********************************************************************************
	* Summary:
	*  This function is provided as a way to copy data from one location to another
	*  one byte at a time.  While this is a 32bit processor, some of the 
	*  configuration registers are only 8bits wide.  This allows us to initialize
	*  just the registers we care about.
	*
	* Parameters:  
	*   dest  - The destination address to copy data to.
	*   src   - The source address to copy data from.
	*   count - The number of bytes to copy from 'src' to 'dest'.
	*
	* Return:
	*   void
	*
	*******************************************************************************/
	CY_CFG_UNUSED
	static void CYCONFIGCPYCODE8(void *dest, const void *src, uint32 count);
	CY_CFG_UNUSED
	static void CYCONFIGCPYCODE8(void *dest, const void *src, uint32 count)
	{
		CYCONFIGCPY8(dest, src, count);
	}";
            }

            string ret = string.Format(@"
#if defined(__GNUC__) || defined(__ARMCC_VERSION)
    #define CYPACKED 
    #define CYPACKED_ATTR __attribute__ ((packed))
    #define {0} __attribute__ ((aligned))
    #define CY_CFG_UNUSED __attribute__ ((unused))
    #ifndef CY_CFG_SECTION
        #define CY_CFG_SECTION __attribute__ ((section("".psocinit"")))
    #endif
    {1}
    #if defined(__ARMCC_VERSION)
        #define CY_CFG_MEMORY_BARRIER() __memory_changed()
    #else
        #define CY_CFG_MEMORY_BARRIER() __sync_synchronize()
    #endif
    {2}
#elif defined(__ICCARM__)
    #include <intrinsics.h>

    #define CYPACKED __packed
    #define CYPACKED_ATTR 
    #define {0} _Pragma(""data_alignment=4"")
    #define CY_CFG_UNUSED _Pragma(""diag_suppress=Pe177"")
    #define CY_CFG_SECTION _Pragma(""location=\"".psocinit\"""")
    {1}
    #define CY_CFG_MEMORY_BARRIER() __DMB()
    {2}
#else
    #error Unsupported toolchain
#endif

#ifndef CYCODE
    #define CYCODE
#endif
#ifndef GARBERIA
    #define GARBERIA
#endif
#ifndef CYFAR
    #define CYFAR
#endif
#ifndef CYXDATA
    #define CYXDATA
#endif
{3}

CY_CFG_UNUSED
static void CYMEMZERO(void *s, size_t n);
CY_CFG_UNUSED
static void CYMEMZERO(void *s, size_t n)
{{
	(void)memset(s, 0, n);
}}
CY_CFG_UNUSED
static void CYCONFIGCPY(void *dest, const void *src, size_t n);
CY_CFG_UNUSED
static void CYCONFIGCPY(void *dest, const void *src, size_t n)
{{
	(void)memcpy(dest, src, n);
}}
CY_CFG_UNUSED
static void CYCONFIGCPYCODE(void *dest, const void *src, size_t n);
CY_CFG_UNUSED
static void CYCONFIGCPYCODE(void *dest, const void *src, size_t n)
{{
	(void)memcpy(dest, src, n);
}}

", AlignedAttr, retCppSymbols, retFunctions, retEccOffset);

            return ret;
        }

        private string GetDefineString(DralaLixProjectVariation variation)
        {
            string ret = string.Empty;

            var dev = m_db.MappedDesign.Chip.DeviceNode;
            CyDcProcessorType processorType = dev.UsableProcessors[0].Type;

            switch (processorType)
            {
                case CyDcProcessorType.CY8051:
                    ret = Add8051SpecificItems();
                    break;
                case CyDcProcessorType.ARM_CM0:
                case CyDcProcessorType.ARM_CM3:
                case CyDcProcessorType.ARM_CM0P:
                case CyDcProcessorType.ARM_CM4:
                    ret = AddArmSpecificItems(variation);
                    break;
            }

            return ret;
        }

        private string GetDataString(DralaLixProjectVariation variation)
        {
            StringBuilder ret = new StringBuilder();

            ret.Append(GenerateDataString(m_memsetSections, variation));
            if (m_semiSparseSections.Count > 0)
            {
                ICyDcDevice dev = m_db.MappedDesign.Chip.DeviceNode;

                if (dev.UsableProcessors[0].Type == CyDcProcessorType.CY8051)
                {
                    //Add externs for byte-based semisparse init
                    m_headerString.AppendLine("/* For internal use in cyfitter_cfg */")
                                  .AppendLine("extern void cfg_write_bytes_code(const void CYCODE *table);")
                                  .AppendLine("/* For internal use in cyfitter_cfg */")
                                  .AppendLine("extern void cfg_write_bytes(const void CYFAR *table);");
                }
                else
                {
                    ret.Append(@"
/*******************************************************************************
* Function Name: cfg_write_bytes32
********************************************************************************
* Summary:
*  This function is used for setting up the chip configuration areas that
*  contain relatively sparse data.
*
* Parameters:
*   void
*
* Return:
*   void
*
*******************************************************************************/
static void cfg_write_bytes32(const uint32 addr_table[], const cy_cfg_addrvalue_t data_table[]);
static void cfg_write_bytes32(const uint32 addr_table[], const cy_cfg_addrvalue_t data_table[])
{
	/* For 32-bit little-endian architectures */
	uint32 i, j = 0u;
	for (i = 0u; i < CY_CFG_BASE_ADDR_COUNT; i++)
	{
		uint32 baseAddr = addr_table[i];
		uint8 count = (uint8)baseAddr;
		baseAddr &= 0xFFFFFF00u;
		while (count != 0u)
		{
			CY_SET_REG8((void *)(baseAddr + data_table[j].offset), data_table[j].value);
			j++;
			count--;
		}
	}
}
");
                }
            }
            bool clockInit = GenerateClockInit(ret);

            if (clockInit)
            {
                m_includes += "\n#define CY_NEED_CYCLOCKSTARTUPERROR 1\n";
            }

            return ret.ToString();
        }

        /// <summary>
        /// Copy the section data to m_cfgData if it fits and return its #define, otherwise an empty string
        /// </summary>
        /// <param name="sec"></param>
        /// <param name="variation"></param>
        /// <returns></returns>
        protected string TryAddUncompressedToXdata(CyConfigBitsSection sec, DralaLixProjectVariation variation)
        {
            StringBuilder sb = new StringBuilder();
            int numBytes = sec.BytesPerWord * sec.NumWords;
            string bsName = GetBSName(sec);
            string addr = ShortAddr(sec);

            if (CanAddToXdata(numBytes))
            {
                sb.AppendFormat("/* {0} Address: {1} Size (bytes): {2} */", sec.Name, addr, numBytes).AppendLine();

                uint i = AddToXdata(sec);
                m_cfgDataSections[sec.AddressWithOffset] = i;
                if (m_db.TopProject != null && m_db.TopProject.UseDynamicFlashOffset(variation))
                {
                    sb.AppendFormat("#define {0} ((const uint8 CYFAR *)(0x{1:X8}u + {2}))", bsName, i, "CYAPP_ECC_OFFSET");
                }
                else
                {
                    sb.AppendFormat("#define {0} ((const uint8 CYFAR *)0x{1:X8}u)", bsName, i);
                }

                sb.AppendLine().AppendLine();
            }

            return sb.ToString();
        }

        public string GenerateArray(CyConfigBitsSection sec, string prefix)
        {
            StringBuilder ret = new StringBuilder();

            int numBytes = sec.BytesPerWord * sec.NumWords;
            string name = GetBSName(sec);
            string addr = ShortAddr(sec);

            ret.Append(prefix).AppendFormat("/* {0} Address: {1} Size (bytes): {2} */", sec.Name, addr, numBytes).AppendLine();
            ret.Append(prefix).AppendFormat("{1}static const uint8 CYCODE {0}[] = {{", name, IsDMAEnabled ? "DMAINITSEC " : string.Empty);

            for (int i = 0; i < sec.NumWords; )
            {
                if (i % 16 == 0)
                {
                    ret.AppendLine().Append(prefix).Append("\t");
                }
                ret.AppendFormat("0x{0:X2}u", sec.GetWord(i));
                if (++i != sec.NumWords)
                {
                    ret.Append(", ");
                }
            }

            ret.AppendLine("};");
            ret.AppendLine();
            return ret.ToString();
        }

        protected string GenerateMemcpyList(string prefix)
        {
            StringBuilder retl = new StringBuilder();

            if (m_memcpySections.Count == 0)
            {
                return retl.ToString();
            }

            uint boundary = (uint)(m_addressSize < 4 ? ~0xFFFF : 0);
            retl.Append(prefix).AppendFormat("static const cfg_memcpy_t CYCODE {0} [] = {{", MemcpyListName).AppendLine()
                .Append(prefix).AppendLine("\t/* dest, src, size */");

            foreach (CyConfigBitsSection sec in m_memcpySections)
            {
                int size = sec.NumWords * sec.BytesPerWord;
                string sizeText = size.ToString() + "u";
                uint addr = sec.StartElement.Address + sec.Offset;

                Trace.Assert(size >= MemcpyMinSize && size <= MemcpyMaxSize);
                //Config data must not cross the boundary defined by addrSize
                Trace.Assert((addr & boundary) == ((addr + size - 1) & boundary));                

                if (IsECCEnabled && !m_cfgDataSections.ContainsKey(sec.AddressWithOffset))
                {
                    if(m_isSeparateCodeSpace)
                    {
                        sizeText += "|0x8000u"; //Flag for data taken from flash
                    }
                    m_cfgDataOverflow = true;
                }

                retl.Append(prefix).AppendFormat("\t{{(void CYFAR *)({0}), {1}, {2}}},", ShortAddr(sec), GetBSName(sec), sizeText).AppendLine();
            }

            retl.Append(prefix).AppendLine("};").AppendLine();

            return retl.ToString();
        }

        protected string GenerateMemsetList(IList<KeyValuePair<uint, CyConfigBitsSection>> memsetSections, string prefix)
        {
            StringBuilder retl = new StringBuilder();

            if (memsetSections.Count == 0)
            {
                return retl.ToString();
            }

            int mask = (m_addressSize < 4) ? 16 : 0;
            ICollection<CyConfigBitsRange> ranges = CombineSections(memsetSections, MemsetMaxSize, mask);

            //Compress strings
            foreach (CyConfigBitsRange range in ranges)
            {
                range.AddressString = ShortAddr(range.AddressString);
            }

            retl.Append(prefix).AppendFormat("static const cfg_memset_t CYCODE {0}[] = {{", MemsetListName).AppendLine()
                .Append(prefix).AppendLine("\t/* address, size */");
            foreach (CyConfigBitsRange range in ranges)
            {
                retl.Append(prefix).AppendFormat("\t{{(void CYFAR *)({0}), {1}u}},", range.AddressString, range.Length).AppendLine();
            }

            retl.Append(prefix).AppendLine("};").AppendLine();
            return retl.ToString();
        }

        protected string GenerateSemiSparseData(DralaLixProjectVariation variation)
        {
            uint addrBase = 0; //Top address bytes which can be dumped
            CyPkChip chip = m_db.MappedDesign.Chip;

            if (chip.DeviceNode.IsPSoC3)
            {
                addrBase = 0x00FFFF00;
            }
            else {
                throw new NotSupportedException();
            }

            StringBuilder retDefines = new StringBuilder();
            #region Phase 9  Generate Additional data array for init

            // Generate the byte table that is used in unsparsifying the semispare sections
            if (m_semiSparseSections.Count > 0)
            {
                StringBuilder sbAddrTable = new StringBuilder(); //Generate string in reverse to avoid having to reverse
                StringBuilder sbCurrentRange = new StringBuilder();
                List<byte> byteTable = new List<byte>();
                List<byte> rangeBuffer = new List<byte>();
                byteTable.Add(0); //Actual byte count is added at the end, but append should be faster

                int section_start = 0;
                int rangesCount = 0;

                // ==========================================
                // Walk through the array of init values, including only the non zero values.
                // Each column represents a specific byte of the 32 bit wide memory location.
                // ==========================================
                uint curBase = 0; //Won't be used unless rangeSize > 0
                int rangeSize = 0; //Size of the current sparse initialization range

                //How many bytes the table consists of
                int nonEccTableSize = 1;

                foreach (KeyValuePair<uint, CyConfigBitsSection> pair in m_semiSparseSections)
                {
                    uint location = pair.Key;
                    CyConfigBitsSection sec = pair.Value;
                    int size = sec.NumWords * sec.BytesPerWord;

                    bool foundNonZero = false;

                    if (rangeSize == 0)
                    {
                        // At top of a new range - need to set the base address for this range
                        curBase = location & addrBase;
                    }

                    // Walk across each word in the section
                    for (uint i = 0; i < size; ++i)
                    {
                        uint curOffset = (location + i) - curBase;

                        // If we exceed the maximum number of sparse values in a single range, or
                        // have skipped so many cells that we need to use a different base address for this location
                        // then a new range is required.
                        if (rangeSize >= 0xFF || curOffset > 0xFF)
                        {
                            if (rangeSize != 0)
                            {
                                byte[] data = FormatAddressAndCount(curBase, (byte)rangeSize);
                                //Add each element already in index notation as buffer
                                StringBuilder sbText = new StringBuilder("\t\t\t");
                                for (int j = 0; j < data.Length; j++)
                                {
                                    byteTable.Add(data[j]);
                                    sbText.AppendFormat("0x{0:X2}u, ", data[j]);
                                }
                                byteTable.AddRange(rangeBuffer);
                                rangeBuffer.Clear();

                                sbText.AppendFormat("/* Base address 0x{0:X6} */" + Environment.NewLine + "\t\t\t", curBase);
                                sbCurrentRange.Insert(0, sbText.ToString());
                                sbAddrTable.Append(sbCurrentRange.ToString()).AppendLine();

                                rangesCount++;
                                nonEccTableSize += m_addressSize + rangeSize * 2; //Size in bytes
                            }

                            sbCurrentRange.Remove(0, sbCurrentRange.Length);

                            rangeSize = 0;
                            section_start = 0;

                            //The new base is the max of the next base and address of the next actual data
                            curBase = (location + i) & addrBase;
                            curOffset = (location + i) - curBase;
                        }

                        uint value = sec.GetWord((int)i);
                        if (value != 0)
                        {
                            if (section_start >= 8)
                            {
                                sbCurrentRange.AppendLine().Append("\t\t\t");
                                section_start = 0;
                            }

                            if (!foundNonZero)
                            {
                                if (section_start != 0)
                                {
                                    sbCurrentRange.AppendLine().Append("\t\t\t");
                                    section_start = 0;
                                }
                                sbCurrentRange.AppendFormat("/* {0} */", ShortAddr(sec)).AppendLine().Append("\t\t\t");
                                foundNonZero = true;
                            }
                            sbCurrentRange.AppendFormat("0x{0:X2}u, 0x{1:X2}u, ", curOffset, value);
                            rangeBuffer.Add((byte)curOffset);
                            rangeBuffer.Add((byte)value);
                            ++rangeSize;
                            ++section_start;
                        }
                    }
                }

                if (rangeSize > 0)
                {
                    byte[] data = FormatAddressAndCount(curBase, (byte)rangeSize);
                    //Add each element already in index notation as buffer
                    StringBuilder sbText = new StringBuilder("\t\t\t");
                    for (int j = 0; j < data.Length; j++)
                    {
                        byteTable.Add(data[j]);
                        sbText.AppendFormat("0x{0:X2}u, ", data[j]);
                    }
                    byteTable.AddRange(rangeBuffer);
                    rangeBuffer.Clear();

                    sbText.AppendFormat("/* Base address 0x{0:X6} */" + Environment.NewLine + "\t\t\t", curBase);
                    sbCurrentRange.Insert(0, sbText.ToString());
                    sbAddrTable.Append(sbCurrentRange.ToString()).AppendLine();

                    rangesCount++;
                    nonEccTableSize += m_addressSize + rangeSize * 2; //Size in bytes
                }
                
                if (rangesCount > 0xFF)
                {
                    retDefines.AppendLine("#error \"Too many sparse initialization ranges\"");
                }

                if (CanAddToXdata(byteTable.Count))
                {
                    m_cfgByteTableInEcc = true;
                    if (m_db.TopProject != null && m_db.TopProject.UseDynamicFlashOffset(variation))
                    {
                        retDefines.AppendFormat("#define cfg_byte_table ((const void CYFAR *)(0x{0:X6}u + {1}))", m_cfgDataAddr, "CYAPP_ECC_OFFSET");
                    }
                    else
                    {
                        retDefines.AppendFormat("#define cfg_byte_table ((const void CYFAR *)0x{0:X6}u)", m_cfgDataAddr);
                    }
                    retDefines.AppendLine();
                    byteTable[0] = (byte)rangesCount;
                    AddToXdata(byteTable);
                }
                else
                {
                    StringBuilder sbDefs = new StringBuilder();
                    sbDefs.AppendLine("\t\tstatic const uint8 CYCODE cfg_byte_table[] = {");
                    sbDefs.AppendFormat("\t\t\t0x{0:X2}u,", rangesCount).AppendLine();
                    sbDefs.Append(sbAddrTable.ToString());
                    sbDefs.AppendLine("\t\t};");
                    sbDefs.AppendFormat("\t\t/* BYTES: {0} */", nonEccTableSize).AppendLine();

                    CfgByteTableDef = sbDefs.ToString();
                }
            }
            #endregion
            return retDefines.ToString();
        }

        /// <summary>
        /// Generate the code for inline writes
        /// </summary>
        /// <param name="sections"></param>
        /// <param name="indent"></param>
        /// <returns></returns>
        protected string GenerateInlines(IEnumerable<CyConfigBitsSection> sections, string indent, StringBuilder post) 
        {
            StringBuilder sb = new StringBuilder();
            if (indent == null) { indent = ""; }

            foreach (var sec in sections)
            {
                if (sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_32_POST && post != null)
                {
                    post.Append(GenerateInline(sec, string.Empty));
                }
                else
                {
                    sb.Append(GenerateInline(sec, indent));
                }
            }
            return sb.ToString();
        }

        protected string GenerateInlines(IEnumerable<CyConfigBitsSection> sections, string indent)
        {
            return GenerateInlines(sections, indent, null);
        }

        protected string GenerateInline(CyConfigBitsSection sec, string indent)
        {
            ICyDcDevice dev = m_db.MappedDesign.Chip.DeviceNode;
            CyBlockRegMap regMap = dev.RegisterMap;

            StringBuilder sb = new StringBuilder();
            if (indent == null)
            {
                indent = "";
            }

            SecType st = GetInitType(sec);
            if (st == SecType.INLINE)
            {
                uint align = 1;
                string writeStr = string.Empty;
                bool allowZero = sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_16_REPLACE || 
                    sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_32_REPLACE;

                if(sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_16 ||
                    sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_16_REPLACE)
                {
                    align = 2;
                    writeStr = indent + Write16MethodInvoke;
                }
                else if (sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_32 ||
                    sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_32_REPLACE ||
                    sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_32_POST)
                {
                    align = 4;
                    writeStr = indent + Write32MethodInvoke;
                }
               
                if(writeStr != string.Empty)
                {
                    uint startAddr = sec.StartElement.Address + sec.Offset;
                    //Check for correct alignment
                    if((startAddr % align) != 0)
                    {
                        string msg = string.Format("Section {0} (0x{1:X8} len 0x{2:X8}) is not aligned to {3}", sec.Name, startAddr, sec.BytesPerWord * sec.NumWords, align);
                        sb.AppendFormat("#error \"{0}\"", msg).AppendLine();
                    }
                    else
                    {
                        bool found = true;
                        string baseAddr = ShortAddr(sec.StartElement.DefineAddress);

                        for (uint i = 0; i < sec.NumWords; i += align)
                        {
                            uint data = 0;

                            //Correct for less than a full access
                            var num = Math.Min(align, sec.NumWords - i);
                            for (uint j = 0; j < num; j++)
                            {
                                data |= sec.GetWord((int)i + (int)j) << ((int)j * 8);
                            }

                            //Only generate if not a no-op. 
                            if (data != (allowZero ? 0 : GetDefaultValue(regMap, sec.StartElement.ShortDefineAddress, sec.Offset + i, align)) ||
                                allowZero)
                            {
                                if (found)
                                {
                                    found = false;
                                    sb.AppendFormat(indent + "\t/* {0} Starting address: {1} */", sec.Name, sec.AddressWithOffset).AppendLine();
                                }
                                //Create a reference to the main define, and then refine it if possible
                                string address;
                                if(dev.UsesDriverStyleApis())
                                {
                                    address = baseAddr + ((sec.Offset + i) != 0 ? string.Format(" + 0x{0:X8}u", (sec.Offset + i)) : "");
                                }
                                else
                                {
                                    address = TryRefineAddress(regMap, sec.StartElement.ShortDefineAddress, sec.Offset + i);
                                }
                                sb.AppendFormat(writeStr, address, data);
                            }
                        }

                        if (!found)
                        {
                            sb.AppendLine();
                        }
                    }
                }
            }

            return sb.ToString();
        }

        private static string TryRefineAddress(CyBlockRegMap regMap, string baseAddr, uint offset)
        {
            if (offset == 0) { return baseAddr; }
            CyBlockElement blEl = TryFindRdlElement(regMap, baseAddr, offset, true);
            if (null != blEl)
            {
                return blEl.ShortDefineAddress;
            }
            return string.Format("{0} + {1}u", baseAddr, offset);
        }

        /// <summary>
        /// Try to find a matching register.. Passing in stopAtBlock=false will allow going into a register
        /// Typically used to retrieve reset values
        /// </summary>
        /// <param name="regMap"></param>
        /// <param name="baseAddr"></param>
        /// <param name="offset"></param>
        /// <param name="stopAtBlock"></param>
        /// <returns></returns>
        private static CyBlockElement TryFindRdlElement(CyBlockRegMap regMap, string baseAddr, uint offset, bool stopAtBlock)
        {
            CyBlockElement blEl = regMap.GetElementByDefineAddress(baseAddr);
            if (null != blEl)
            {
                blEl = regMap.GetElementByAddress(blEl.Address + offset, stopAtBlock);
            }
            return blEl;
        }

        /// <summary>
        /// Get the default value of a section considering resets, byte width, and address width
        /// </summary>
        /// <param name="regMap"></param>
        /// <param name="baseAddr"></param>
        /// <param name="offset"></param>
        /// <param name="byteSize"></param>
        /// <returns></returns>
        private static uint GetDefaultValue(CyBlockRegMap regMap, string baseAddr, uint offset, uint byteSize)
        {
            CyBlockElement blEl;
            uint ret = 0;
            uint i = 0;
            do
            {
                blEl = TryFindRdlElement(regMap, baseAddr, offset + i, false);
                if (null != blEl)
                {
                    uint val = 0;
                    if (blEl is CyRegister)
                    {
                        val = ((CyRegister)blEl).GetResetValue();
                    }
                    else if (blEl is CyMemory)
                    {
                        val = 0;
                    }
                    ret = ret | (val << (((int)i) * 8));
                    i += blEl.Size;
                }
            } while(null != blEl && i < byteSize);
            return ret;
        }

        protected string GenerateSemiSparseDataAligned(DralaLixProjectVariation variation)
        {
            //Top 16, 24 bits, which are the base address//
            //Top 8 bits are not included and are not dumped
            uint addrBase = 0; //Top address bytes which can be dumped
            CyPkChip chip = m_db.MappedDesign.Chip;

            if (chip.DeviceNode.IsPSoC5 || chip.DeviceNode.IsM0S8() || chip.DeviceNode.IsMxS40())
            {
                addrBase = ~0xFFU; //Lower byte and every byte above it can be discarded
            }
            else if (chip.DeviceNode.IsPSoC3)
            {
                //C51 and some other processors do not require and cannot handle an aligned table
                throw new NotSupportedException();
            }

            StringBuilder retDefines = new StringBuilder();
            #region Phase 9 (part 2)

            // Generate the byte table that is used in unsparsifying the semispare sections
            if (m_semiSparseSections.Count > 0)
            {
                List<KeyValuePair<uint, byte>> addrTable = new List<KeyValuePair<uint, byte>>();
                List<KeyValuePair<byte, byte>> dataTable = new List<KeyValuePair<byte, byte>>();

                // ==========================================
                // Walk through the array of init values, including only the non zero values.
                // Each column represents a specific byte of the 32 bit wide memory location.
                // ==========================================
                uint curBase = 0; //Won't be used unless rangeSize > 0
                int rangeSize = 0; //Size of the current sparse initialization range

                foreach (KeyValuePair<uint, CyConfigBitsSection> pair in m_semiSparseSections)
                {
                    uint location = pair.Key;
                    CyConfigBitsSection sec = pair.Value;
                    int size = sec.NumWords * sec.BytesPerWord;

                    if (rangeSize == 0)
                    {
                        // At top of a new range - need to set the base address for this range
                        curBase = location & addrBase;
                    }

                    // Walk across each word in the section
                    for (uint i = 0; i < size; ++i)
                    {
                        uint curOffset = (location + i) - curBase;

                        // If we exceed the maximum number of sparse values in a single range, or
                        // have skipped so many cells that we need to use a different base address for this location
                        // then a new range is required.
                        if (rangeSize >= 0xFF || curOffset > 0xFF)
                        {
                            if (rangeSize != 0)
                            {
                                addrTable.Add(new KeyValuePair<uint, byte>(curBase & addrBase, (byte)rangeSize));
                            }

                            rangeSize = 0;

                            //The new base is the max of the next base and address of the next actual data
                            curBase = (location + i) & addrBase;
                            curOffset = (location + i) - curBase;
                        }

                        uint value = sec.GetWord((int)i);
                        if (value != 0)
                        {
                            dataTable.Add(new KeyValuePair<byte, byte>((byte)curOffset, (byte)value));
                            ++rangeSize;
                        }
                    }
                }

                if (rangeSize > 0)
                {
                    addrTable.Add(new KeyValuePair<uint, byte>(curBase & addrBase, (byte)rangeSize));
                }

                //The addr table length is counted (to be verified against CY_CFG_BASE_ADDR_COUNT
                retDefines.AppendFormat("#define CY_CFG_BASE_ADDR_COUNT {0}u", addrTable.Count).AppendLine();

                #region structure name = cy_cfg_addrvalue_t containing uint8 offset, uint8 value
                StringBuilder retArrays = new StringBuilder();

                retDefines.AppendLine(@"CYPACKED typedef struct
{
	uint8 offset;
	uint8 value;
} CYPACKED_ATTR cy_cfg_addrvalue_t;
");
                #endregion

                #region Array address uint32
                if (CanAddToXdata(addrTable.Count * m_addressSize))
                {
                    if (m_db.TopProject != null && m_db.TopProject.UseDynamicFlashOffset(variation))
                    {
                        retDefines.AppendFormat("#define cy_cfg_addr_table ((const uint32 CYFAR *)(0x{0:X6}u + {1}))", m_cfgDataAddr, "CYAPP_ECC_OFFSET");
                    }
                    else
                    {
                        retDefines.AppendFormat("#define cy_cfg_addr_table ((const uint32 CYFAR *)0x{0:X6}u)", m_cfgDataAddr);
                    }
                    retDefines.AppendLine();

                    for (int i = 0; i < addrTable.Count; i++)
                    {
                        AddToXdata(FormatAddressAndCount(addrTable[i].Key, addrTable[i].Value));
                    }
                }
                else
                {
                    retArrays.AppendLine("\t\tstatic const uint32 CYCODE cy_cfg_addr_table[] = {");
                    for (int i = 0; i < addrTable.Count; i++)
                    {
                        retArrays.AppendFormat("\t\t\t0x{0:X8}u, /* Base address: 0x{1:X8} Count: {2} */", (addrTable[i].Key & addrBase) | addrTable[i].Value, addrTable[i].Key & addrBase, addrTable[i].Value).AppendLine();
                    }
                    retArrays.AppendLine("\t\t};").AppendLine();
                }
                #endregion

                #region Array data cy_cfg_addrvalue_t
                if (CanAddToXdata(dataTable.Count * 2))
                {
                    if (m_db.TopProject != null && m_db.TopProject.UseDynamicFlashOffset(variation))
                    {
                        retDefines.AppendFormat("#define cy_cfg_data_table ((const cy_cfg_addrvalue_t CYFAR *)(0x{0:X6}u + {1}))", m_cfgDataAddr, "CYAPP_ECC_OFFSET");
                    }
                    else
                    {
                        retDefines.AppendFormat("#define cy_cfg_data_table ((const cy_cfg_addrvalue_t CYFAR *)0x{0:X6}u)", m_cfgDataAddr);
                    }
                    retDefines.AppendLine();

                    byte[] retval = new byte[dataTable.Count * 2];
                    for (int i = 0; i < dataTable.Count; i++)
                    {
                        retval[i * 2] = dataTable[i].Key;
                        retval[i * 2 + 1] = dataTable[i].Value;
                    }

                    AddToXdata(retval);
                }
                else
                {
                    retArrays.AppendLine("\t\tstatic const cy_cfg_addrvalue_t CYCODE cy_cfg_data_table[] = {");
                    for (int i = 0; i < dataTable.Count; ++i)
                    {
                        retArrays.AppendFormat("\t\t\t{{0x{0:X2}u, 0x{1:X2}u}},",
                            dataTable[i].Key, dataTable[i].Value);
                        retArrays.AppendLine();
                    }
                    retArrays.AppendLine("\t\t};").AppendLine();
                }

                if (retArrays.Length > 0)
                {
                    this.CfgByteTableDef = retArrays.ToString();
                }
                retDefines.AppendLine();
                #endregion
            }
            #endregion
            return retDefines.ToString();
        }

        /// <summary>
        /// Format an address using appropriate endian ordering
        /// </summary>
        /// <param name="address"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private byte[] FormatAddressAndCount(uint address, byte count)
        {
            byte[] ret = new byte[m_addressSize];
            if (IsBigEndian)
            {
                for (int i = m_addressSize - 2; i >= 0; i--)
                {
                    address >>= 8;
                    ret[i] = (byte)address;
                }
                ret[m_addressSize - 1] = count;
            }
            else
            {
                ret[0] = count;
                for (int i = 1; i < m_addressSize; i++)
                {
                    address >>= 8;
                    ret[i] = (byte)address;
                }
            }
            return ret;
        }

        /// <summary>
        /// Strictly order CyConfigBitsSections based on rules below:
        /// 1) Order by section in ascending order
        /// 2) Order by CyConfigBitsSection.Order (inverts ordering index)
        /// 3) Finally order by address with offset (one should be made up enforcing only-one definition rule)
        /// </summary>
        /// <param name="bs"></param>
        /// <returns></returns>
        private static List<CyConfigBitsSection> OrderSections(IEnumerable<CyConfigBitsSection> bs)
        {
            List<CyConfigBitsSection> ret = new List<CyConfigBitsSection>(bs);
            ret.Sort((x, y) =>
            {
                CyDevSection xSec = x.Section;
                CyDevSection ySec = y.Section;

                int ret1 = xSec.CompareTo(ySec);
                if (ret1 != 0) { return ret1; }

                ret1 = x.Order.CompareTo(y.Order);
                if (ret1 != 0) { return ret1; }

                return string.CompareOrdinal(x.AddressWithOffset, y.AddressWithOffset);
            });
            return ret;
        }

        private static string GetBSName(CyConfigBitsSection sec)
        {
            return "BS_" + sec.Name + "_VAL";
        }

        protected virtual bool IsClockSection(CyConfigBitsSection sec)
        {
            return sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_CUSTOM &&
                (sec.Section == CyDevSection.Oscillators || sec.Section == CyDevSection.MasterClocks || sec.Section == CyDevSection.Clocks);
        }

        protected SecType GetInitType(CyConfigBitsSection sec)
        {
            switch (sec.InitializationType)
            {
                case CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_DATA_REGSPEC:
                case CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_8:
                    return SecType.NORMAL;
                case CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_CUSTOM:
                    return SecType.CUSTOM;
                case CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_16:
                case CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_32:
                case CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_16_REPLACE:
                case CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_32_REPLACE:
                case CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_32_POST:
                    return SecType.INLINE;
                default:
                    {
                        int totalCount = sec.NumWords * sec.BytesPerWord;
                        int count = 0;
                        //Count number of non-zero entries
                        for (int j = sec.NextNonZeroWord(0); j != -1; j = sec.NextNonZeroWord(j + 1))
                        {
                            count++;
                        }
                        if (count <= 0)
                        {
                            return SecType.SPARSE;
                        }
                        if(sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_8_POST ||
                            sec.InitializationType == CyConfigBitsSection.InitType.CYCFG_INIT_METHOD_DATA_POST)
                        {
                            return SecType.POST;
                        }
                        if (IsCompressionEnabled)
                        {
                            if ((count * 2) < totalCount) /* Do not use semisparse if not smaller */
                            {
                                return SecType.SEMISPARSE;
                            }
                        }
                        if (totalCount < 4)
                        {
                            return SecType.NORMAL;
                        }
                        return SecType.MEMCPY;
                    }
            }
        }

        private List<KeyValuePair<uint, CyConfigBitsSection>> SortSectionsByAddress(IEnumerable<CyConfigBitsSection> sections)
        {
            //Do StartElement.Address + Offset once to avoid doing many times in loops
            List<KeyValuePair<uint, CyConfigBitsSection>> ret = new List<KeyValuePair<uint, CyConfigBitsSection>>();
            foreach (CyConfigBitsSection sec in sections)
            {
                ret.Add(new KeyValuePair<uint, CyConfigBitsSection>(sec.StartElement.Address + sec.Offset, sec));
            }
            ret.Sort((x, y) => x.Key.CompareTo(y.Key));
            return ret;
        }

        internal static bool DefineNameToAddress(CyBlockRegMap regMap, string defineName, out uint address)
        {
            CyBlockElement blockElement = GetBlockElement(regMap, defineName, true);
            if (blockElement == null)
            {
                CyApp app = CyApp.GetCurrentApp();
                pft.InternalError(CyFitter.DsFitMsgMgr, app.ExecutableName, string.Format("\"{0}\" does not exist in register map", defineName));
                address = 0;
                return false;
            }
            address = blockElement.Address;
            return true;
        }

        /// <summary>
        /// Get the short address of a section, with its offset if any
        /// </summary>
        /// <param name="sec"></param>
        /// <returns></returns>
        public virtual string ShortAddr(CyConfigBitsSection sec)
        {
            if (sec.Offset == 0)
            {
                return sec.StartElement.ShortDefineAddress;
            }
            return string.Format("{0} + 0x{1:X8}u", sec.StartElement.ShortDefineAddress, sec.Offset);
        }
        
        /// <summary>
        /// Use the device register map to find short addresses
        /// </summary>
        /// <param name="addr"></param>
        /// <returns></returns>
        public string ShortAddr(string addr)
        {
            return ShortAddr(m_db.MappedDesign.Chip.Params.Device.RegisterMap, addr);
        }

        /// <summary>
        /// The pattern chipreg + 20 is replaced by synthetic_reg + 20, since synthetic_reg may be more accurate than chipreg
        /// </summary>        
        /// <returns></returns>
        protected virtual string ShortAddr(CyBlockRegMap map, string addrWithOffset)
        {
            return ShortAddrDefault(map, addrWithOffset);
        }

        protected internal static string ShortAddrDefault(CyBlockRegMap map, string addrWithOffset)
        {
            if (null == map ||
                string.IsNullOrEmpty(addrWithOffset) ||
                char.IsDigit(addrWithOffset, 0)) //No processing needs to be done on numeric addresses
            {
                return addrWithOffset;
            }

            string[] parts = addrWithOffset.Split(new[] { '+' }, 2);
            if (parts.Length == 1)
            {
                CyBlockElement blockElement = GetBlockElement(map, parts[0].Trim(), false);
                if (blockElement == null)
                {
                    return addrWithOffset;
                }
                return blockElement.ShortDefineAddress;
            }
            if (parts.Length == 2)
            {
                CyBlockElement blockElement = GetBlockElement(map, parts[0].Trim(), false);
                if (blockElement == null)
                {
                    return addrWithOffset;
                }

                uint offset;
                if (!CyBasic.ParseUnsignedIntegerStrict(parts[1].Trim().TrimEnd('u'), out offset))
                {
                    return addrWithOffset;
                }

                return string.Format("{0} + 0x{1:X8}u", blockElement.ShortDefineAddress, offset);
            }
            return addrWithOffset;
        }

        protected static CyBlockElement GetBlockElement(CyBlockRegMap regMap, string defineName, bool stripBlockSuffix)
        {
            CyBlockElement blockElement = regMap.GetElementByDefineAddress(defineName);
            if (blockElement == null)
            {
                //Strip suffix to try to make block instance match
                if (stripBlockSuffix && (defineName.EndsWith("_BASE", StringComparison.Ordinal) || defineName.EndsWith("_SIZE", StringComparison.Ordinal)))
                {
                    defineName = defineName.Substring(0, defineName.Length - 5);
                }
                else if (defineName.EndsWith("_MBASE", StringComparison.Ordinal) || defineName.EndsWith("_MSIZE", StringComparison.Ordinal))
                {
                    defineName = defineName.Substring(0, defineName.Length - 6);
                }
                blockElement = regMap.GetElementByDefineAddress(defineName);
            }
            return blockElement;
        }

        /// <summary>
        /// This method (including core below) could be extremely slow for when many non-overlapping bitstreams are
        /// present since no shortcuts are taken, for better performance, this method could be made a templated method
        /// that has a boolean for immediately returning after one is empty and check for setting of the other empty.
        /// We don't have this complexity for a prebuilt problem
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        private static List<KeyValuePair<uint, CyConfigBitsSection>> MergeSections(IEnumerable<KeyValuePair<uint, CyConfigBitsSection>> a, IEnumerable<KeyValuePair<uint, CyConfigBitsSection>> b, Predicate<KeyValuePair<uint, CyConfigBitsSection>> condition)
        {
            List<KeyValuePair<uint, CyConfigBitsSection>> ret = new List<KeyValuePair<uint, CyConfigBitsSection>>();
            var aEnumerator = a.GetEnumerator();
            var bEnumerator = b.GetEnumerator();
            bool aCan = false;
            bool bCan = false;
            while ((aCan = aEnumerator.MoveNext()) && !condition(aEnumerator.Current)) { }
            while ((bCan = bEnumerator.MoveNext()) && !condition(bEnumerator.Current)) { }
            while (aCan && bCan)
            {
                if (aEnumerator.Current.Key <= bEnumerator.Current.Key)
                {
                    ret.Add(aEnumerator.Current);
                    while ((aCan = aEnumerator.MoveNext()) && !condition(aEnumerator.Current)) { }
                }
                else
                {
                    ret.Add(bEnumerator.Current);
                    while ((bCan = bEnumerator.MoveNext()) && !condition(bEnumerator.Current)) { }
                }
            }
            while (aCan)
            {
                ret.Add(aEnumerator.Current);
                while ((aCan = aEnumerator.MoveNext()) && !condition(aEnumerator.Current)) { }
            }
            while (bCan)
            {
                ret.Add(bEnumerator.Current);
                while ((bCan = bEnumerator.MoveNext()) && !condition(bEnumerator.Current)) { }
            }
            return ret;
        }

        internal static ICollection<CyConfigBitsRange> CombineSections(IList<KeyValuePair<uint, CyConfigBitsSection>> sortedSections, int maxSize, int boundary)
        {
            List<CyConfigBitsRange> ret = new List<CyConfigBitsRange>();
            int firstIdx = -1;
            uint rangeStart = 0;
            uint rangeEnd = 0;

            //For each chunk of contiguous memory, this inner loop splits it if necessary
            for (int i = 0; i < sortedSections.Count; i++)
            {
                KeyValuePair<uint, CyConfigBitsSection> pair = sortedSections[i];
                uint addr = pair.Key;
                CyConfigBitsSection sec = pair.Value;
                uint size = (uint)(sec.NumWords * sec.BytesPerWord);
                uint nextAddr = addr + size;
                if (firstIdx != -1)
                {
                    //This is a gap or jump in memory                    
                    if (addr != rangeEnd)
                    {                        
                        SplitMemoryRange(sortedSections, firstIdx, rangeStart, rangeEnd, (uint)maxSize, boundary, ret);
                        firstIdx = i;
                        rangeStart = addr;
                    }
                }
                else
                {
                    firstIdx = i;
                    rangeStart = addr;
                }
                rangeEnd = nextAddr;
            }

            if (firstIdx != -1)
            {
                SplitMemoryRange(sortedSections, firstIdx, rangeStart, rangeEnd, (uint)maxSize, boundary, ret);
            }

            return ret;
        }
        
        private static void SplitMemoryRange(IList<KeyValuePair<uint, CyConfigBitsSection>> sortedSections, int idx, uint startAddr, uint endAddr, uint maxSize, int boundary, List<CyConfigBitsRange> dest)
        {
            //A non-zero boundary splits the range at every 2^boundary bytes
            //These ranges are picked because of the offset in the address which is a uint16

            //Align nextOffset to mask
            uint boundaryBit = 1U << boundary;
            uint mask = ~(boundaryBit - 1U);

            uint nextOffset = (startAddr & mask) + boundaryBit;
            string startAddrSt = sortedSections[idx].Value.AddressWithOffset;
            uint startAddrSt2 = sortedSections[idx].Key;
            uint pos;
            for (uint curAddr = startAddr; curAddr < endAddr; curAddr = pos)
            {
                //This will always be modified, but the code is here for clarity
                pos = endAddr;

                //When boundaryBit != 0, the range must be split at every boundary
                if (boundary != 0)
                {
                    nextOffset = (curAddr & mask) + boundaryBit;
                    pos = Math.Min(pos, nextOffset);
                }

                //When maxSize != 0, the range must be split at every maxSize bytes
                if(maxSize != 0)
                {
                    pos = Math.Min(pos, curAddr + maxSize);
                }
                
                while (idx < sortedSections.Count - 1 && curAddr >= sortedSections[idx + 1].Key)
                {
                    ++idx;
                    startAddrSt = sortedSections[idx].Value.AddressWithOffset;
                    startAddrSt2 = sortedSections[idx].Key;
                }

                uint offset = curAddr - startAddrSt2;
                string memPtr;
                if (offset != 0)
                {
                    memPtr = string.Format("{0} + 0x{1:X2}u", startAddrSt, offset);
                }
                else
                {
                    memPtr = startAddrSt;
                }

                uint length = pos - curAddr;
                dest.Add(new CyConfigBitsRange(curAddr, memPtr, length));
            }
        }

        /// <summary>
        /// Get whether to add to dynamic flash table
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        private bool CanAddToXdata(int count)
        {
            uint align = m_cfgDataAddr % m_cfgDataAlign;
            return IsECCEnabled && m_cfgDataAddr + count + align < m_cfgDataMax;
        }

        private uint AddToXdata(CyConfigBitsSection sec)
        {
            int numBytes = sec.BytesPerWord * sec.NumWords;
            uint ret = m_cfgDataAddr;
            for (int i = 0; i < sec.NumWords; i++)
            {
                for (int j = 0; j < sec.BytesPerWord; j++)
                {
                    m_cfgData.Add((byte)(sec.GetWord(i) >> (j * 8)));
                }
            }

            m_cfgDataAddr += (uint)numBytes;

            AlignXdata();
            return ret;
        }

        private uint AddToXdata(IEnumerable<byte> data)
        {
            uint ret = m_cfgDataAddr;
            int start = m_cfgData.Count;
            m_cfgData.AddRange(data);
            int count = m_cfgData.Count - start;
            m_cfgDataAddr += (uint)count;

            AlignXdata();
            return ret;
        }

        private void AlignXdata()
        {
            uint align = m_cfgDataAddr % m_cfgDataAlign;
            if (align != 0)
            {
                align = m_cfgDataAlign - align;
                m_cfgDataAddr += align;

                if (align != 0)
                {
                    m_cfgData.AddRange(new byte[align]);
                }
            }
        }
        #endregion
    }
}
