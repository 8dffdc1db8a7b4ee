// Written from its callers (absent from the first commit): the configuration bits a fitter computes
// for a device, as sections of words that start at a register (or memory) of the device's register
// map, each with the device section it belongs to and how the start-up code writes it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.DeviceDb.Arch
{
    /// <summary>The size of a word in bytes (callers use several names for each size); 0 is a byte.</summary>
    public enum ConfigBitsWordSize
    {
        Default = 0, DEFAULT = Default, COMMON = Default,
        Byte = 1, BIT_8 = Byte, Bits8 = Byte, Eight = Byte, WORD_8 = Byte, Size8Bits = Byte, Word8Bits = Byte,
        k8BitWord = Byte, _8BIT = Byte, SIZE_8_IN_BITS = Byte, ONE = Byte, ONE_BIT = Byte, CFG_2_RAM_BIT = Byte,
        SINGLE_WORD = Byte, SINGLEWORD = Byte, UDBWORD = Byte,
        ShortWord = 2, WORD = ShortWord, TWO = ShortWord, Size_16_Bits = ShortWord,
        DWord = 4, ByteLong = DWord, FOUR = DWord, BITS32 = DWord, BITS_32 = DWord, UINT_32 = DWord,
        SIZE_32_IN_BITS = DWord, Size32Bits = DWord, WORD_32_BIT = DWord, WORD_4BYTE = DWord, word_4 = DWord,
        k32BitWord = DWord, cWORD_SIZE_32 = DWord, WORD_SIZE_32 = DWord,
        X_64 = 8,
    }

    /// <summary>A part of the device's configuration (the device section a configuration section is of).</summary>
    [CySerializable]
    public class CyDevSection : IComparable<CyDevSection>
    {
        /// <summary>The kind of device section a register of the register map gives.</summary>
        public enum SectionType
        {
            RegMap,
            IntController,
        }

        private static readonly Dictionary<string, CyDevSection> s_sections = new Dictionary<string, CyDevSection>();

        private CyDevSection(string name)
        {
            Name = name;
            s_sections[name] = this;
        }
        protected CyDevSection(CyArchiver ar) { }

        public string Name { get; private set; }

        public static CyDevSection FromType(SectionType type)
        {
            return Get(type.ToString());
        }

        public static CyDevSection Get(string name)
        {
            CyDevSection section;
            lock (s_sections)
                return s_sections.TryGetValue(name, out section) ? section : new CyDevSection(name);
        }

        public override string ToString() { return Name; }

        /// <summary>Sections order by name.</summary>
        public int CompareTo(CyDevSection other) { return other == null ? 1 : string.CompareOrdinal(Name, other.Name); }

        public static readonly CyDevSection ALWAYS_TRUE = Get("ALWAYS_TRUE"), ANAIF = Get("ANAIF"), CLK = Get("CLK"),
            CLKDIST = Get("CLKDIST"), COMPDEF = Get("COMPDEF"), CONFIG = Get("CONFIG"), Clocks = Get("Clocks"),
            Config = Get("Config"), DEV_PA_GPIO = Get("DEV_PA_GPIO"), DEV_REG = Get("DEV_REG"), DMA = Get("DMA"),
            DSM = Get("DSM"), DS_SWITCH_BOX = Get("DS_SWITCH_BOX"), DatapathConfig = Get("DatapathConfig"),
            EE_Data = Get("EE_Data"), EMIFCELL = Get("EMIFCELL"), FixedFunction = Get("FixedFunction"),
            FlashData = Get("FlashData"), HIERARCHICAL_SECTION = Get("HIERARCHICAL_SECTION"), HSB = Get("HSB"),
            HSIOM = Get("HSIOM"), INITIATORS = Get("INITIATORS"), INTC = Get("INTC"), IO = Get("IO"),
            IO_Port = Get("IO_Port"), InFunction = Get("InFunction"), Interrupts = Get("Interrupts"),
            MasterClocks = Get("MasterClocks"), Oscillators = Get("Oscillators"), Other = Get("Other"),
            PADetails = Get("PADetails"), PHUB_DMA_RAM = Get("PHUB_DMA_RAM"), PICU = Get("PICU"),
            PKDMAC_CH_CONFIG = Get("PKDMAC_CH_CONFIG"), PKDMA_CH_CONFIG = Get("PKDMA_CH_CONFIG"),
            PKIOCELLA = Get("PKIOCELLA"), PKPCTL_DR = Get("PKPCTL_DR"), PKPINSBB_INT_SEL = Get("PKPINSBB_INT_SEL"),
            PKUDBB_CTRL_OR_CONFIG = Get("PKUDBB_CTRL_OR_CONFIG"), PKUDBC_OS = Get("PKUDBC_OS"), PLB = Get("PLB"),
            PLD = Get("PLD"), PLD_CLK = Get("PLD_CLK"), Padding = Get("Padding"),
            REG_CLOCK_SECTION = Get("REG_CLOCK_SECTION"), ROUTE = Get("ROUTE"), S40B_ACFG = Get("S40B_ACFG"),
            SCIO = Get("SCIO"), SECTION_ROUTING = Get("SECTION_ROUTING"), SPR = Get("SPR"),
            STATUSCONTROL = Get("STATUSCONTROL"), TracePeripheral = Get("TracePeripheral"), UDB = Get("UDB"),
            UDBPERIODS = Get("UDBPERIODS"), UDB_CONFIG = Get("UDB_CONFIG"), UDB_MACROCELL = Get("UDB_MACROCELL"),
            UDB_WRK = Get("UDB_WRK"), USB_IO_PCELL = Get("USB_IO_PCELL"), Udb = UDB,
            UninitializedRam = Get("UninitializedRam");
    }

    /// <summary>
    /// A section of configuration words: a name, the register (or memory) it starts at and an
    /// offset in bytes from it, the device section, the size and number of its words, the carrier
    /// (the architecture element) it configures and how it is written at start-up. A new section
    /// holds zeros.
    /// </summary>
    [CySerializable]
    public class CyConfigBitsSection
    {
        /// <summary>How the start-up code writes a section.</summary>
        public enum InitType
        {
            CYCFG_INIT_METHOD_8, CYCFG_INIT_METHOD_8_POST, CYCFG_INIT_METHOD_16, CYCFG_INIT_METHOD_16_REPLACE,
            CYCFG_INIT_METHOD_32, CYCFG_INIT_METHOD_32_POST, CYCFG_INIT_METHOD_32_REPLACE,
            CYCFG_INIT_METHOD_CUSTOM, CYCFG_INIT_METHOD_DATA_POST, CYCFG_INIT_METHOD_DATA_REGSPEC,
            UNMASKED, INIT_ONLY, InitRam, Disable, DYNAMIC_FUNC, DONTKNOW_EXPLICIT_NOWRITE, CONST, SUPERSET,
            SIO, SHADOW, RsvdInRam, ResetSection, Replace, RESET_DEF1, PRESERVE, InitSection, HOTSWAP, FITTER,
            FFinit, EDGE, CLOCK_SIG, AttrValue, AfterPP, AfterAlloc,
            Default = CYCFG_INIT_METHOD_8, DEFAULT = CYCFG_INIT_METHOD_8, ioInit = INIT_ONLY,
        }

        private ulong[] m_words;

        public CyConfigBitsSection(string name, CyBlockElement startElement, CyDevSection section,
            ConfigBitsWordSize wordSize, int numWords, CyCarrier carrier = null)
            : this(name, startElement, 0, section, wordSize, numWords, carrier)
        {
        }

        public CyConfigBitsSection(string name, CyBlockElement startElement, CyDevSection.SectionType type,
            ConfigBitsWordSize wordSize, int numWords, CyCarrier carrier = null)
            : this(name, startElement, 0, CyDevSection.FromType(type), wordSize, numWords, carrier)
        {
        }

        public CyConfigBitsSection(string name, CyBlockElement startElement, uint offset, CyDevSection section,
            ConfigBitsWordSize wordSize, int numWords, CyCarrier carrier = null)
        {
            if (numWords < 0)
                throw new ArgumentOutOfRangeException("numWords");
            Name = name;
            StartElement = startElement;
            Offset = offset;
            Section = section;
            WordSize = wordSize;
            Carrier1 = carrier;
            m_words = new ulong[numWords];
        }
        protected CyConfigBitsSection(CyArchiver ar) { }

        public string Name { get; set; }
        public CyBlockElement StartElement { get; private set; }
        /// <summary>Bytes from the start element to the first word.</summary>
        public uint Offset { get; set; }
        public CyDevSection Section { get; private set; }
        public ConfigBitsWordSize WordSize { get; private set; }
        public CyCarrier Carrier1 { get; private set; }
        public InitType InitializationType { get; set; }
        /// <summary>The place of the section in the written configuration (-1: not placed).</summary>
        public int Order { get; set; }

        public int NumWords { get { return m_words.Length; } }
        public int BytesPerWord { get { return Math.Max(1, (int)WordSize); } }
        public int BitsPerWord { get { return 8 * BytesPerWord; } }
        /// <summary>The address of the first word as the generated code names it: the start element's
        /// define, plus the offset when there is one.</summary>
        public string AddressWithOffset
        {
            get
            {
                string define = StartElement == null ? "0" : StartElement.DefineAddress;
                return Offset == 0 ? define : string.Format("{0} + 0x{1:X}u", define, Offset);
            }
        }

        private ulong Mask { get { return BitsPerWord >= 64 ? ulong.MaxValue : (1UL << BitsPerWord) - 1; } }

        private void CheckWord(int index)
        {
            if (index < 0 || index >= m_words.Length)
                throw new ArgumentOutOfRangeException("index", string.Format(
                    "Word {0} is outside section '{1}' of {2} words.", index, Name, m_words.Length));
        }

        public uint GetWord(int index)
        {
            CheckWord(index);
            return (uint)m_words[index];
        }

        public int GetIntWord(int index) { return (int)GetWord(index); }

        /// <summary>Sets a word (to the bits of the value that fit it).</summary>
        public void SetWord(int index, uint value)
        {
            CheckWord(index);
            m_words[index] = value & Mask;
        }

        /// <summary>A bit by its index across the section's words.</summary>
        public bool GetBit(int bit)
        {
            return GetBit(bit / BitsPerWord, bit % BitsPerWord);
        }

        public bool GetBit(int word, int bit)
        {
            CheckWord(word);
            if (bit < 0 || bit >= BitsPerWord)
                throw new ArgumentOutOfRangeException("bit");
            return (m_words[word] >> bit & 1) != 0;
        }

        public void SetBit(int word, int bit, bool value)
        {
            CheckWord(word);
            if (bit < 0 || bit >= BitsPerWord)
                throw new ArgumentOutOfRangeException("bit");
            if (value)
                m_words[word] |= 1UL << bit;
            else
                m_words[word] &= ~(1UL << bit);
        }

        /// <summary>Writes a value of <paramref name="size"/> bytes from word <paramref name="start"/> on,
        /// low bytes first: over several words when the value is wider than a word, else into the low
        /// bytes of the one word (its other bits stay).</summary>
        public void SetWords(int start, uint value, ConfigBitsWordSize size)
        {
            int bytes = Math.Max(1, (int)size);
            if (bytes < BytesPerWord)
            {
                ulong mask = (1UL << (8 * bytes)) - 1;
                CheckWord(start);
                m_words[start] = m_words[start] & ~mask | value & mask;
                return;
            }
            ulong rest = value;
            for (int i = 0; i < bytes / BytesPerWord; i++)
            {
                CheckWord(start + i);
                m_words[start + i] = rest & Mask;
                rest = BitsPerWord >= 64 ? 0 : rest >> BitsPerWord;
            }
        }

        /// <summary>Reads a value of <paramref name="size"/> bytes from word <paramref name="start"/> on, low bytes first.</summary>
        public ulong GetWords(int start, ConfigBitsWordSize size)
        {
            int bytes = Math.Max(1, (int)size);
            if (bytes < BytesPerWord)
            {
                CheckWord(start);
                return m_words[start] & ((1UL << (8 * bytes)) - 1);
            }
            ulong value = 0;
            for (int i = bytes / BytesPerWord - 1; i >= 0; i--)
            {
                CheckWord(start + i);
                value = (BitsPerWord >= 64 ? 0 : value << BitsPerWord) | m_words[start + i];
            }
            return value;
        }

        public ushort GetShortWord(int start, ConfigBitsWordSize size) { return (ushort)GetWords(start, size); }

        /// <summary>The first word from <paramref name="start"/> on that is not zero (-1 when none is).</summary>
        public int NextNonZeroWord(int start)
        {
            for (int i = Math.Max(0, start); i < m_words.Length; i++)
                if (m_words[i] != 0)
                    return i;
            return -1;
        }

        /// <summary>The section's words as bytes, low bytes of each word first.</summary>
        public byte[] ToBytes()
        {
            byte[] bytes = new byte[NumWords * BytesPerWord];
            for (int i = 0; i < m_words.Length; i++)
                for (int b = 0; b < BytesPerWord; b++)
                    bytes[i * BytesPerWord + b] = (byte)(m_words[i] >> (8 * b));
            return bytes;
        }

        public override string ToString() { return Name; }
    }

    /// <summary>The configuration sections of an element (or of a whole device), in order.</summary>
    [CySerializable]
    public class CyConfigBits : IEnumerable<CyConfigBitsSection>
    {
        private readonly List<CyConfigBitsSection> m_sections = new List<CyConfigBitsSection>();

        public CyConfigBits() { }

        public CyConfigBits(CyConfigBitsSection section) { Append(section); }
        protected CyConfigBits(CyArchiver ar) { }

        public int Count { get { return m_sections.Count; } }

        public void Append(CyConfigBitsSection section)
        {
            if (section != null)
                m_sections.Add(section);
        }

        public void Append(CyConfigBits bits)
        {
            if (bits != null)
                m_sections.AddRange(bits.m_sections);
        }

        public CyConfigBitsSection GetSectionAt(int index) { return m_sections[index]; }
        public CyConfigBitsSection this[int index] { get { return m_sections[index]; } }

        public CyConfigBitsSection GetSectionByName(string name)
        {
            return m_sections.FirstOrDefault(s => s.Name == name);
        }

        public IEnumerator<CyConfigBitsSection> GetEnumerator() { return m_sections.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>
        /// Writes the bitstream for reading (the fitter's bitstream.txt): each section's name, address and word
        /// count, then its words in hex, sixteen a line, each line led by the index of its first word.
        /// </summary>
        public void Print(System.IO.TextWriter writer)
        {
            foreach (CyConfigBitsSection section in m_sections)
            {
                writer.WriteLine("{0} @ {1}: {2} x {3}-bit", section.Name, section.AddressWithOffset, section.NumWords, section.BitsPerWord);
                string format = "{0:X" + (2 * section.BytesPerWord) + "}";
                for (int i = 0; i < section.NumWords; i += 16)
                {
                    var words = new List<string>();
                    for (int j = i; j < Math.Min(i + 16, section.NumWords); j++)
                        words.Add(string.Format(format, section.GetWord(j)));
                    writer.WriteLine("  {0,4}: {1}", i, string.Join(" ", words));
                }
            }
        }
    }
}
