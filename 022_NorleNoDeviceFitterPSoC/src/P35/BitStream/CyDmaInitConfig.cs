/*
 * Builds the C source for a cfg_dma_init routine that loads device configuration through the PHUB
 * DMA. The constructor merges the memset sections into ranges sized for DMA transfers.
 * GenerateDMAString then pulls out any range or section that lands in the PHUB's own channel,
 * config or TD memory or in the DRQ registers, and writes those directly. It turns the rest into
 * transfer descriptors grouped into CyDmaTdList tables and prints the routine. CyDmaTd holds one
 * descriptor, resolving its destination define to a numeric address and printing itself as a C
 * initializer whose field order follows the target endianness.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.BitStream;

namespace NorleNo.Device.FitterPSoC.P35.BitStream
{
    ///<summary>
    /// Helper class to encapsulate the generation of bitstream.c source file.
    /// This will contain routines to produce code to perform program configuration
    /// via the PHUB subsystem instead of direct register accesses.
    ///</summary>
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class CyDmaInitConfig
    {
        #region Defines
        /// <summary>
        /// Byte values written into the TD flag field: MEMSET_TD_FLAGS for zero-fill descriptors
        /// and MEMCPY_TD_FLAGS for copy descriptors, chosen in the private CyDmaTd constructor.
        /// </summary>
        protected internal const byte BURST_COUNT = 0x01;
        protected internal const byte BURST_COUNT_INTRASPOKE = 0x01;
        protected internal const byte MEMSET_TD_FLAGS = 0x22;
        protected internal const byte MEMCPY_TD_FLAGS = 0x23;
        protected internal const byte MEMCPY_SWPEND = 0xA3;
        /// <summary>
        /// Mask that clears only bit 0x20 (evaluates to 0xDF); CyDmaTd.Print ANDs it into the flags
        /// when AutoExecNext is false.
        /// </summary>
        protected internal const byte TDFLAG_AUTO_EXEC_NEXT_INV = (~0x20) & 0xFF;
        protected internal const int  TD_MEM_SIZE = (0x7E);
        /// <summary>
        /// TD slots available per table: 0x7E is 126, minus 16 gives 110, which InitializeTables
        /// uses to split descriptors across tables.
        /// </summary>
        protected internal const int  USABLE_TD_MEM = (TD_MEM_SIZE - 16);
        protected internal const int  DmaBoundary = 16;                 // DMA break is every 16 bytes
        /// <summary>
        /// DmaMaxSize and DmaBoundary are handed to CombineSections so merged memset ranges respect
        /// these transfer limits.
        /// </summary>
        protected internal const int  DmaMaxSize = 4095;                // limited by the TD data size
        /// <summary>
        /// C symbol used as the source of every memset descriptor; its address is taken with
        /// "&amp;" in InitializeTables.
        /// </summary>
        protected internal const string ZeroDefineAddress = "DMA_ZERO_VAL";
        #endregion

        #region Private Fields
        /// <summary>
        /// Memset sections after merging by CombineSections; GenerateDMAString removes the non-DMA
        /// ranges from it before descriptors are built.
        /// </summary>
        private readonly ICollection<CyConfigBitsRange> m_memsetCombined;
        /// <summary>
        /// Copy sections; like the memset ranges, they lose their non-DMA entries before
        /// InitializeTables runs.
        /// </summary>
        private readonly IList<CyConfigBitsSection> m_memcpySections;
        /// <summary>
        /// Keyed by AddressWithOffset; membership suppresses array output and, on non-PSoC5 parts,
        /// selects the linear offset used in verification.
        /// </summary>
        private readonly IDictionary<String, UInt32> m_eccSections;
        private readonly bool m_isPSoC5;
        private readonly bool m_isBigEndian;

        private readonly CyBlockRegMap m_regMap;
        private readonly ICyDcDevice m_device;

        private readonly bool m_generateVerify;
        /// <summary>
        /// Byte address to register element, consulted by IsValidMemcpy when building the
        /// verification ignore list.
        /// </summary>
        private readonly IDictionary<UInt32, CyBlockElement> m_addrToReg;
        private readonly ICyPkPhysicalBitstream m_bitstreamGenerator;
        #endregion

        #region Constructors
        public CyDmaInitConfig(IList<KeyValuePair<UInt32, CyConfigBitsSection>>
                memsetSections, IList<CyConfigBitsSection> memcpySections,
            IDictionary<String, UInt32> eccSections, bool isPSoC5, bool isBigEndian, ICyDcDevice device, bool generateVerify,  IDictionary<UInt32, CyBlockElement> addrToRegMap,
            ICyPkPhysicalBitstream bitstreamGenerator)
        {
            // Merging happens once here, so every later step (split, table layout, verification)
            // works on the combined ranges.
            m_memsetCombined = CyPkPhysicalBitstream.CombineSections(memsetSections, DmaMaxSize, DmaBoundary);
            m_memcpySections = memcpySections;
            m_eccSections = eccSections;
            m_isPSoC5 = isPSoC5;
            m_isBigEndian = isBigEndian;
            m_regMap = device.RegisterMap;
            m_device = device;
            m_generateVerify = generateVerify;
            m_addrToReg = addrToRegMap;
            m_bitstreamGenerator = bitstreamGenerator;
        }
        #endregion

        public string GenerateDMAString()
        {
            // Looks up the PHUB's TD memory, first channel and config memory plus the IDMUX
            // DRQ_CTL0 register; their addresses are the bases used to spot sections that must be
            // written without DMA.
            CyBlockInst phub = m_regMap.GetBlockByName("PHUB");

            CyBlockElement tdMem0 = phub.GetBlockByName("TDMEM0");
            CyBlockElement ch0 = phub.GetBlockByName("CH0");
            CyBlockElement cfgMem0 = phub.GetBlockByName("CFGMEM0");
            CyBlockInst idMux = m_regMap.GetBlockByName("IDMUX");
            CyBlockElement drq = idMux.GetElementByName("DRQ_CTL0");

            //write to string section and return that string
            StringBuilder ret = new StringBuilder();

            int totalregisterwrites = m_memsetCombined.Count + m_memcpySections.Count;

            // With no memsets or copies at all, the result is an empty string and no routine is
            // emitted.
            if (totalregisterwrites == 0)
            {
                return ret.ToString();
            }

            // The queues are built first and removed afterwards because removing from a collection
            // while foreach enumerates it throws.
            Queue<CyConfigBitsRange> nonDmaMemsets = GetNonDMAMemsetSecs(tdMem0, ch0, cfgMem0, drq);

            foreach (CyConfigBitsRange range in nonDmaMemsets)
            {
                m_memsetCombined.Remove(range);
            }

            Queue<CyConfigBitsSection> nonDmaMemcpys = GetNonDMAMemCpySecs(tdMem0, ch0, cfgMem0, drq);

            foreach (CyConfigBitsSection qSection in nonDmaMemcpys)
            {
                m_memcpySections.Remove(qSection);
            }

            // Must run after both removals so the non-DMA entries get no descriptor and are
            // written only by PrintNonDmaInits.
            CyDmaTdList[] myTdTables = InitializeTables();

            PrintConfig(ret, nonDmaMemsets, nonDmaMemcpys, myTdTables);

            return ret.ToString();
        }

        /// <summary>
        /// Emits, in order: verification helpers (defined before cfg_dma_init because it calls
        /// verify_dma), the routine header and prototype, the td_t struct, data arrays, TD config
        /// data, tables, table routines, the optional verify call, then the direct writes.
        /// </summary>
        private void PrintConfig(StringBuilder ret, Queue<CyConfigBitsRange> nonDmaMemsets,
                                 Queue<CyConfigBitsSection> nonDmaMemcpys, CyDmaTdList[] myTdTables)
        {
            if (m_generateVerify)
                ret.Append(GenerateVerifyDMA());

            ret.AppendLine();
            ret.AppendLine(@"/*******************************************************************************
* Function Name: cfg_dma_init");
            ret.AppendLine(@"********************************************************************************
* Summary:
*  This function is used to copy device configuration data from constant values
*  stored in memory into the proper chip configuration registers using DMA.  It
*  pulls data out of the CFG_TD_LISTs to know exactly how/what to configure.
*
* Parameters:  
*   void
*
* Return:
*   void
*
*******************************************************************************/");
            ret.AppendLine(@"static void cfg_dma_init(void);");


            ret.AppendLine("static void cfg_dma_init(void)\n{"); //signature
            // The struct field order must match CyDmaTd.Print: little-endian puts next_td_ptr
            // before flags, big-endian the reverse.
            if (m_isBigEndian)
            {
                ret.AppendLine(@"	/* TD structure for big-endian systems. Requires 2-byte endian swap */
	CYPACKED struct td_t {
		uint16 size;
		uint8 flags;
		uint8 next_td_ptr;
		uint16 src;
		uint16 dest;
	} CYPACKED_ATTR;
");
            } // if is big endian
            else
            {
                ret.AppendLine(@"	/* TD structure for little-endian systems. Does not require endian swap */
	CYPACKED struct td_t {
		uint16 size;
		uint8 next_td_ptr;
		uint8 flags;
		uint16 src;
		uint16 dest;
	} CYPACKED_ATTR;
");
            } // else is little endian


            // print out data for the direct copies (non-DMA)
            // this includes direct memsets and any memcpy whose destination the DMA can't write to
            foreach (var qSection in m_memcpySections)
            {
                // Arrays are emitted for both DMA and direct copy sections, skipping ECC-mapped
                // ones in both loops.
                if (!m_eccSections.ContainsKey(qSection.AddressWithOffset))
                    ret.Append(m_bitstreamGenerator.GenerateArray(qSection, "\t"));
            }

            foreach (var qSection in nonDmaMemcpys)
            {
                if (!m_eccSections.ContainsKey(qSection.AddressWithOffset)) // ECC init doesn't need this
                    ret.Append(m_bitstreamGenerator.GenerateArray(qSection, "\t"));
            }

            // True when any DMA memset remains; the table printers use it to decide whether
            // zero-fill data is involved.
            bool hasZeroInit = m_memsetCombined.Count > 0;

            // now let's print out the TD lists
            foreach (var list in myTdTables)
            {
                ret.Append(list.PrintConfigData("	", hasZeroInit));
            }
            foreach (var list in myTdTables)
            {
                ret.Append(list.PrintTable(m_isPSoC5, "	"));
            }
            foreach (var list in myTdTables)
            {
                ret.Append(list.PrintRoutineGuts(hasZeroInit));
            }

            if (m_generateVerify)
                ret.AppendLine("\n\n	#warning \"Configuration verification is enabled\"\n	verify_dma();");

            PrintNonDmaInits(ret, nonDmaMemsets, nonDmaMemcpys);

            ret.Append("\n}");
        } // function

        /// <summary>
        /// Direct writes: each removed memset range becomes a CYMEMZERO of its length at its short
        /// address, then each removed copy section gets its normal init string.
        /// </summary>
        private void PrintNonDmaInits(StringBuilder ret, IEnumerable<CyConfigBitsRange> nonDmaMemsets,
            Queue<CyConfigBitsSection> nonDmaMemcpys)
        {
            foreach (var qRange in nonDmaMemsets)
            {
                ret.AppendFormat("\n	CYMEMZERO((void CYFAR *)({0}), {1}u);",
                    m_bitstreamGenerator.ShortAddr(qRange.AddressString), qRange.Length);
            }

            if (nonDmaMemcpys.Count != 0)
            {
                ret.AppendLine();
            }
            foreach (var qSection in nonDmaMemcpys)
            {
                ret.Append(m_bitstreamGenerator.GetNormalInitString(qSection, m_eccSections, ""));
            }
        }

        /// <summary>
        /// Builds the C symbol for a section's data, e.g. a section named X yields BS_X_VAL;
        /// InitializeTables and GenerateVerifyDMA both use it so they refer to the same symbol.
        /// </summary>
        private static string GetBSName(CyConfigBitsSection sec)
        {
            return "BS_" + sec.Name + "_VAL";
        }

        /// <summary>
        /// Lays out one descriptor per memset range followed by one per copy section, filling
        /// tables of USABLE_TD_MEM entries in that order.
        /// </summary>
        private CyDmaTdList[] InitializeTables()
        {
            int tdMaxNum = m_memsetCombined.Count + m_memcpySections.Count;

            // Ceiling division: 110 TDs give one table, 111 give two. If every section was moved
            // to the direct queues, tdMaxNum is 0; -1/110 truncates to 0, giving one empty table.
            int numTables = ((tdMaxNum - 1) / USABLE_TD_MEM) + 1;

            //they are in sorted by address order already
            List<CyDmaTd>[] listDummy;
            listDummy = new List<CyDmaTd>[numTables];
            for (int i = 0; i < numTables; i++)
            {
                listDummy[i] = new List<CyDmaTd>();
            }

            int tdCount = 0;
            foreach (var range in m_memsetCombined)
            {
                var td = new CyDmaTd(m_regMap, m_isBigEndian, "&" + ZeroDefineAddress,
                    range.AddressString, (ushort)(range.Length), false);
                // tdCount runs across both loops, so TDs 0..109 land in table 0 and 110..219 in
                // table 1, with copies continuing where memsets stopped.
                listDummy[tdCount/USABLE_TD_MEM].Add(td);
                ++tdCount;
            }

            foreach (var block in m_memcpySections) // block = CyConfigBitsSection
            {
                // Copy size is NumWords*BytesPerWord bytes, e.g. 4 words of 2 bytes gives a size
                // of 8, cast to ushort.
                var td = new CyDmaTd(m_regMap, m_isBigEndian, GetBSName(block), block.AddressWithOffset,
                                     (ushort) (block.NumWords*block.BytesPerWord), true);
                listDummy[tdCount/USABLE_TD_MEM].Add(td);
                ++tdCount;
            }

            CyDmaTdList[] myTdTables = new CyDmaTdList[numTables];
            for (int i = 0; i < numTables; i++)
            {
                // Each table receives its index i so CyDmaTdList can tell the tables apart.
                myTdTables[i] = new CyDmaTdList(m_isBigEndian, m_isPSoC5, m_device, m_eccSections, i, listDummy[i]);
            }
            return myTdTables;
        }

        /// <summary>
        /// A section is flagged when its start address (element address plus offset) falls in a
        /// PHUB or DRQ window. A section matching more than one window is enqueued once per match.
        /// </summary>
        private Queue<CyConfigBitsSection> GetNonDMAMemCpySecs(CyBlockElement tdMem0, CyBlockElement ch0,
            CyBlockElement cfgMem0, CyBlockElement drq)
        {
            var ret = new Queue<CyConfigBitsSection>();
            foreach (var section in m_memcpySections)
            {
                uint addr = section.StartElement.Address + section.Offset;

                // Each mask keeps the address bits above the window size: 512 bytes from CH0, 256
                // from CFGMEM0, 1024 from TDMEM0, 8 from DRQ_CTL0. A match needs the base to be a
                // multiple of its window size.
                if ((addr & 0xFFFFFE00) == ch0.Address) //otherwise this entry is part of the DMA
                {
                    ret.Enqueue(section);
                }
                if ((addr & 0xFFFFFF00) == cfgMem0.Address) //otherwise this entry is part of the DMA
                {
                    ret.Enqueue(section);
                }
                if ((addr & 0xFFFFFC00) == tdMem0.Address) // TD's are 4Byte aligned // this entry is part of the DMA
                {
                    ret.Enqueue(section);
                }
                if ((addr & 0xFFFFFFF8) == drq.Address) // DRQ is 8byte regs //these entries are part of the DMA
                {
                    ret.Enqueue(section);
                }
            }
            return ret;
        }

        /// <summary>
        /// Same window tests as GetNonDMAMemCpySecs, applied to the merged range's start address
        /// only.
        /// </summary>
        private Queue<CyConfigBitsRange> GetNonDMAMemsetSecs(CyBlockElement tdMem0, CyBlockElement ch0,
            CyBlockElement cfgMem0, CyBlockElement drq)
        {
            var ret = new Queue<CyConfigBitsRange>();
            foreach (var memSection in m_memsetCombined)
            {
                if ((memSection.Address & 0xFFFFFE00) == ch0.Address)
                    //otherwise this entry is part of the DMA
                {
                    ret.Enqueue(memSection);
                }
                if ((memSection.Address & 0xFFFFFF00) == cfgMem0.Address)
                    //otherwise this entry is part of the DMA
                {
                    ret.Enqueue(memSection);
                }
                if ((memSection.Address & 0xFFFFFC00) == tdMem0.Address) // TD's are 4Byte aligned
                    // this entry is part of the DMA
                {
                    ret.Enqueue(memSection);
                }
                if ((memSection.Address & 0xFFFFFFF8) == drq.Address) // DRQ is 8byte regs
                    //these entries are part of the DMA
                {
                    ret.Enqueue(memSection);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns true only when addr maps to a CyRegister whose name matches no blacklist pattern
        /// and every field covering addr is ReadOnly or NotAccessable. Any address for which it
        /// returns false goes into the verify ignore list.
        /// </summary>
        static bool IsValidMemcpy(IDictionary<UInt32, CyBlockElement> regList, Regex[] blacklist, UInt32 addr)
        {
            if (!regList.ContainsKey(addr) || regList[addr] is CyRegField)
                // corner case: memcpy did not an even divider of bits so it overwrites something it shouldn't
            {
                return false;
            }

            //valid in theory but the DMA doesn't write to it
            var currBlk = regList[addr];
            if (currBlk is CyRegister)
            {
                if (blacklist.Any(r => r.IsMatch(currBlk.AddressName)))
                    return false;
                foreach (var fld in ((CyRegister)currBlk).Fields)
                {
                    // The span runs from the smaller of From/To to the larger, both inclusive, so
                    // fields are handled whichever way the bounds are ordered.
                    uint addrLow = currBlk.Address + ((fld.From < fld.To) ? fld.From : fld.To); //inclusive
                    uint addrHigh = currBlk.Address + ((fld.From > fld.To) ? fld.From : fld.To); //inclusive
                    if (addrLow <= addr && addr <= addrHigh)
                    {
                        if (fld.Access != CyRegisterAccess.ReadOnly &&
                            fld.Access != CyRegisterAccess.NotAccessable)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            // Elements that are neither missing, a field, nor a register also return false.
            return false;
        }

        /// <summary>
        /// Produces the C verification helpers: a sorted table of addresses to skip, a
        /// binary-search lookup, byte-wise check routines for copies and zero-fills, and
        /// verify_dma, which calls them for every DMA range and section.
        /// </summary>
        private string GenerateVerifyDMA()
        {
            // make a regex to test strings we never want to corrupt
            Regex[] addrBlacklist =
            {
                // don't overwrite IO register settings on DMA devices
                new Regex(@"^PRT[0-9]+_PS$", RegexOptions.Compiled | RegexOptions.CultureInvariant)
            };

            StringBuilder verifyDMABld = new StringBuilder();

            // IGNORE_MEM_LOCS is searched by needs_verify, so its entries must be in ascending
            // order.
            verifyDMABld.Append(
                "\nstatic uint8 CYFAR * const CYCODE IGNORE_MEM_LOCS[] = {");

            List<UInt32> ignoreList = new List<uint>();

            // special containers that need ignored
            //    'memcpy' ones transmit constant val by design (src -> dst: 5 -> 5)
            //    'memset' ones transmit constant val by design (src -> dst: 0 -> 0)
            // ALSO need to ignore any non-configuration registers (ie status bits) which could randomly flip on the device 
            // like LVD or Cap Sense interrupts

            foreach (var context in m_memsetCombined)
            {
                // Checks every byte of the range, e.g. Address 0x10 with Length 3 tests 0x10, 0x11
                // and 0x12.
                for (uint currAddr = context.Address; currAddr < (context.Address + context.Length); currAddr++)
                {
                    if (!IsValidMemcpy(m_addrToReg, addrBlacklist, currAddr))
                        ignoreList.Add(currAddr);
                }
            }

            foreach (var context in m_memcpySections)
            {
                uint block_address_start = context.StartElement.Address + context.Offset;
                int num_bytes = ((context.NumWords)*(context.BytesPerWord));

                // Byte span is NumWords*BytesPerWord from the section's start address, matching
                // the size given to its descriptor.
                for (uint i = block_address_start; i < (block_address_start + num_bytes); i++)
                {
                    if (!IsValidMemcpy(m_addrToReg, addrBlacklist, i))
                        ignoreList.Add(i);
                }
            }

            // The generated binary search sets right to count-1 and reads IGNORE_MEM_LOCS[mid]
            // before testing, so the table needs at least one entry; 0 is added when nothing is
            // ignored.
            if (ignoreList.Count == 0)
            {
                ignoreList.Add(0);
            }

            // Sorting is what makes the emitted binary search in needs_verify valid.
            ignoreList.Sort();

            // print list
            for (int i = 0; i < ignoreList.Count; i++)
            {
                verifyDMABld.AppendFormat("(uint8 CYFAR *)0x{0:X8}, ", ignoreList[i]);
                // Breaks after indices 0, 4, 8..., so the first line holds one entry and later
                // lines four each.
                if (i % 4 == 0)
                    verifyDMABld.AppendLine();
            }

            // list printed above
            verifyDMABld.Append(
                @"
};

int needs_verify(const uint8 CYFAR *dstAddr)
{
	int GARBERIA left = 0, right = sizeof(IGNORE_MEM_LOCS)/sizeof(*IGNORE_MEM_LOCS) - 1;
	do
	{
		int GARBERIA mid = (left + right) / 2;
		uint8 CYFAR * GARBERIA midVal = IGNORE_MEM_LOCS[mid];
		if (dstAddr < midVal)
			right = mid - 1;
		else if (dstAddr > midVal)
			left = mid + 1;
		else
			return 0;
	} while (left <= right);
	return 1;
}

uint8 CYFAR *verify_bad_addr;
uint8 verify_expected;
uint8 verify_actual;

int verify_dma_cpy(const uint8 CYFAR *src, uint8 CYFAR *dst, int n)
{
	uint8 GARBERIA src_val;
	uint8 GARBERIA dst_val;
	uint8 GARBERIA dst_val2;
	int c = 0;

	while(n > 0)
	{
		n--;
		if(!needs_verify(dst)){
			++src;
			++dst;
			continue;
		}
		src_val = CY_GET_XTND_REG8(src);
		dst_val = CY_GET_XTND_REG8(dst);
		if(src_val != dst_val)
		{
			c = src_val - dst_val;
			CY_SET_XTND_REG8(dst, src_val);
			dst_val2 = CY_GET_XTND_REG8(dst);
			if(src_val == dst_val2)
			{
				verify_bad_addr = dst;
				verify_expected = dst_val;
				verify_actual = src_val;
				while (1) {}	// breakpoint here (correct execution should not reach here)
			}
			else
			{
				c = 0;
				src++;
				dst++;
			}
		}
		else
		{
			src++;
			dst++;
		}
	}
	return c;
}

int verify_dma_set(uint8 CYFAR *dst, int n)
{
	uint8 dst_val;
	uint8 dst_val2;
	int c = 0;

	while(n != 0)
	{
		n--;
		if(!needs_verify(dst)){
			++dst;
			continue;
		}
		dst_val = CY_GET_XTND_REG8(dst);
		if(dst_val != 0)
		{
			c = dst_val;
			CY_SET_XTND_REG8(dst, 0x00);
			dst_val2 = CY_GET_XTND_REG8(dst);
			if(dst_val2 == 0)
			{
				verify_bad_addr = dst;
				verify_expected = dst_val;
				verify_actual = 0;
				while (1) {}	// breakpoint here (correct execution should not reach here)
			}
			else
			{
				c = 0;
				dst++;
			}
		}
		else
		{
			dst++;
		}
	}
	return c;
}

int verify_dma()
{
	int cpy_success = 0;
");
            // Zero-filled ranges are checked with verify_dma_set, which expects every checked byte
            // to read 0.
            foreach (CyConfigBitsRange context in m_memsetCombined)
            {
                verifyDMABld.AppendFormat("\n	cpy_success |= verify_dma_set((uint8 CYFAR *){0}, {1});",
                    context.AddressString, context.Length);
            }

            foreach (var section in m_memcpySections)
            {
                // On PSoC5 the data symbol is passed as the source directly, and results are ORed
                // into cpy_success.
                if (m_isPSoC5)
                {
                    verifyDMABld.AppendFormat("\n	cpy_success |= verify_dma_cpy({0}, (uint8 CYFAR *){1}, {2});",
                        GetBSName(section), m_bitstreamGenerator.ShortAddr(section), section.NumWords*section.BytesPerWord);
                }
                else
                {
                    // Otherwise the 16-bit symbol value is widened by adding an offset picked by
                    // whether the section is ECC-mapped, and verify_dma_cpy's result is assigned
                    // rather than ORed.
                    string addrLinear = (m_eccSections.ContainsKey(section.AddressWithOffset)) ? "0x080000" : "0x100000";
                    verifyDMABld.AppendFormat("\n	cpy_success = verify_dma_cpy((uint8 CYFAR *)((uint16){0}+{1})," +
                                              "{2},{3});", GetBSName(section), addrLinear,
                                              m_bitstreamGenerator.ShortAddr(section),
                                              section.NumWords*section.BytesPerWord);
                }
            }
            verifyDMABld.Append("\n	return cpy_success;\n}\n");
            return verifyDMABld.ToString();
        } // func end
    } // class end

    // ReSharper disable once ClassNeverInstantiated.Global
    internal class CyDmaTd
    {
        #region Private Members
        /// <summary>
        /// One transfer descriptor. Source and destination are kept both as define strings for
        /// printing and as 16-bit halves of the numeric address.
        /// </summary>
        private readonly bool m_isBigEndian;
        private readonly string m_srcDefineAddress;
        private readonly string m_srcShortAddress;
        private readonly UInt16 m_srcAddrHigh;
        private readonly UInt16 m_srcAddrLow;
        private readonly string m_dstDefineAddress;
        private readonly string m_dstShortAddress;

        private readonly UInt16 m_dstAddrHigh;
        private readonly UInt16 m_dstAddrLow;
        private readonly UInt16 m_size;
        private readonly byte m_flags;

        private readonly bool m_isMemCpy;

        /// <summary>
        /// Filled in after construction through NextTd; m_autoExecNext defaults to true and is
        /// cleared through AutoExecNext or the seven-argument constructor.
        /// </summary>
        private byte m_nextTd;
        private Boolean m_autoExecNext = true;
        #endregion

        /// <summary>
        /// Takes a numeric source address instead of a define; m_srcDefineAddress stays null, so
        /// Print uses the hex branch with only the low 16 bits.
        /// </summary>
        public CyDmaTd(CyBlockRegMap regMap, bool isBigEndian, UInt32 srcAddr, string dstDefineAddr,
            UInt16 size, bool isMemCpy)
            : this(regMap, isBigEndian, dstDefineAddr, size, isMemCpy)
        {
            //never reached by DmaInit
            m_srcAddrHigh = (ushort) (srcAddr >> 16);
            m_srcAddrLow = (ushort) (srcAddr);
        }

        /// <summary>
        /// Used for every descriptor built by InitializeTables: memsets pass "&amp;DMA_ZERO_VAL"
        /// and copies pass the BS_ symbol.
        /// </summary>
        public CyDmaTd(CyBlockRegMap regMap, bool isBigEndian, string srcDefineAddr, string dstDefineAddr,
            UInt16 size, bool isMemCpy)
            : this(regMap, isBigEndian, dstDefineAddr, size, isMemCpy)
        {
            m_srcDefineAddress = srcDefineAddr;
            m_srcShortAddress = CyPkPhysicalBitstream.ShortAddrDefault(regMap, srcDefineAddr);
        }

        /// <summary>
        /// Same as the define-based constructor, but can turn auto-execution of the next descriptor
        /// off at creation.
        /// </summary>
        public CyDmaTd(CyBlockRegMap regMap, bool isBigEndian, string srcDefineAddr, string dstDefineAddr,
            UInt16 size, bool isMemCpy, bool autoExecNext)
            : this(regMap, isBigEndian, srcDefineAddr, dstDefineAddr, size, isMemCpy)
        {
            m_autoExecNext = autoExecNext;
        }

        /// <summary>
        /// Shared setup: picks flags by copy or memset, then resolves the destination define to a
        /// number. Up to two trailing " + 0x&lt;hex&gt;" offsets are split off and summed, e.g.
        /// "PRT2_DR + 0x1u + 0x12u" gives offset 0x13 and base name "PRT2_DR".
        /// </summary>
        private CyDmaTd(CyBlockRegMap regMap, bool isBigEndian, string dstDefineAddr, UInt16 size, bool isMemCpy)
        {
            m_isBigEndian = isBigEndian;
            m_dstDefineAddress = dstDefineAddr;
            m_flags = isMemCpy ? CyDmaInitConfig.MEMCPY_TD_FLAGS : CyDmaInitConfig.MEMSET_TD_FLAGS;
            m_isMemCpy = isMemCpy;
            m_dstShortAddress = CyPkPhysicalBitstream.ShortAddrDefault(regMap, dstDefineAddr);

            // check for a registerAccess ending in + 0x12
            int index = dstDefineAddr.LastIndexOf(" + 0x", StringComparison.Ordinal);
            string remain;
            uint offset; // register access will parse into this guy
            if (index != -1) // has [0x12] at the end
            {
                remain = dstDefineAddr.Substring(0, index);
                // this is the reg access part but might contain multiple offsets
                string address = dstDefineAddr.Substring(index + 5).TrimEnd(new[] { 'u' });
                offset = UInt32.Parse(address, NumberStyles.HexNumber);
                
                // check for another offset, like in PRT%d_DR + 1
                index = remain.LastIndexOf(" + 0x", StringComparison.Ordinal);
                if (index != -1)
                {
                    string firstPart = remain.Substring(0, index);
                    string offsetText = remain.Substring(index + 5).TrimEnd(new[] { 'u' });
                    offset += UInt32.Parse(offsetText, NumberStyles.HexNumber);
                    remain = firstPart;
                }
            }
            else
            {
                remain = dstDefineAddr;
                offset = 0;
            }
            uint dstAddr;

            CyPkPhysicalBitstream.DefineNameToAddress(regMap, remain,
                out dstAddr);

            // The offset is added after name lookup, and the result is split into halves, e.g.
            // 0x00012345 becomes high 0x0001 and low 0x2345.
            dstAddr += offset;
            m_dstAddrHigh = (ushort)(dstAddr >> 16);
            m_dstAddrLow = (ushort)(dstAddr);
            m_size = size;
        }

        /// <summary>
        /// Returns one C initializer row for td_t. Size, then next/flags in endianness order, then
        /// source and destination cast to 16 bits. fakeAddress prints 0u as the source instead of
        /// its short address.
        /// </summary>
        public string Print(string indent, bool fakeAddress)
        {
            byte flags = m_flags;

            if (!m_autoExecNext)
                flags &= CyDmaInitConfig.TDFLAG_AUTO_EXEC_NEXT_INV;
            // turn off auto execute next if you gotta do that...
            if (SrcDefineAddress != null)
            {
                string addr = fakeAddress ? "0u" : m_srcShortAddress;
                string strFormat = Environment.NewLine + indent +
                                   "{{ {0}u, 0x{1:X2}u, 0x{2:X2}u, (uint16)(uint32)({3}), (uint16)({4}) }},";
                if (!m_isBigEndian)
                    return String.Format(strFormat, m_size, m_nextTd, flags, addr,
                        m_dstShortAddress);
                return String.Format(strFormat, m_size, flags, m_nextTd, addr,
                    m_dstShortAddress);
            }
            else
            {
                string strFormat = Environment.NewLine + indent +
                                   "{{ {0}u, 0x{1:X2}u, 0x{2:X2}u, 0x{3:X4}u, (uint16)({4}) }},";
                if (!m_isBigEndian)
                    return String.Format(strFormat, m_size, m_nextTd, flags, m_srcAddrLow,
                        m_dstShortAddress);
                return String.Format(strFormat, m_size, flags, m_nextTd, m_srcAddrLow,
                    m_dstShortAddress);
            }
        }

        /// <summary>
        /// Column titles in the same order Print writes the values for the chosen endianness.
        /// </summary>
        public string Header()
        {
            return m_isBigEndian ? "Size, Flags, Next, Source, Destination" : "Size, Next, Flags, Source, Destination";
        }

        #region Properties

        public bool IsMemCpy
        {
            get { return m_isMemCpy; }
        }

        public string DstDefineAddress
        {
            get { return m_dstDefineAddress; }
        }

        public uint DstAddr
        {
            // Rebuilds the 32-bit address from the stored halves; SrcAddr does the same for the
            // source.
            get { return ((uint) m_dstAddrHigh << 16) + m_dstAddrLow; }
        }

        public UInt16 DstAddrHigh
        {
            get { return m_dstAddrHigh; }
        }

        public UInt16 DstAddrLow
        {
            get { return m_dstAddrLow; }
        }

        public string SrcDefineAddress
        {
            get { return m_srcDefineAddress; }
        }

        public uint SrcAddr
        {
            get { return ((uint) m_srcAddrHigh << 16) + m_srcAddrLow; }
        }

        public UInt16 SrcAddrHigh
        {
            get { return m_srcAddrHigh; }
        }

        public UInt16 SrcAddrLow
        {
            get { return m_srcAddrLow; }
        }

        public UInt16 Size
        {
            get { return m_size; }
        }

        public Byte Flags
        {
            // Returns the unmasked flags; the auto-exec-next bit is cleared only in Print's
            // output.
            get { return m_flags; }
        }

        public Byte NextTd
        {
            get { return m_nextTd; }
            set { m_nextTd = value; }
        }

        public Boolean AutoExecNext
        {
            get { return m_autoExecNext; }
            set { m_autoExecNext = value; }
        }
        #endregion
    }
}
