/*
 * Models one single UDB block of the MxS40 architecture for the fitter. It derives its hardware
 * register names from the bank, the UDB number and the pair position. It assembles the block's
 * configuration bitstream from its two LABs, datapath, status and clock/reset generators. It
 * creates the clock input ports of a UDB block type, and fills the code-gen header dictionary with
 * register addresses. The bitstream layout depends on the word counts these generators return,
 * since words are placed by a running index with fixed gaps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitLib.Tools.Router;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
[CyTypeMapper()]
[System.Runtime.InteropServices.Guid("FAA3DF74-3016-4EA9-B40E-B70EF9C1745D")]
[CySerializableAttribute]
[System.Diagnostics.DebuggerDisplay("Name={Name}")]
internal class CyMxS40Udb : CyPkUdb
{
	public const string BANK_CONTROL_PREFIX = "UDB_BCTL";
	public const string WRK8_BASE_NAME = "UDB_WRKONE";
 
	// length of base IP in word+extra section
	public const int UDBSNG_SIZE = 116;
	
	/// <summary>
	/// m_bank is assigned before the name strings that format Bank. The doubled braces keep a
	/// literal {0} placeholder for a later format, so udbNumber 3 gives "UDB_WRKMULT_{0}3".
	/// </summary>
	public CyMxS40Udb(CyHod owner, CyPkUdbLocation loc, string udbName, int udbNumber)
        : base(owner, loc, udbName)
	{
		m_bank	= 0;
		m_udbNumber = udbNumber;
		m_udbUwrkDPBits = String.Format("UWRK_B{0}_WRK_DP_BITS", Bank);
		m_udbUwrkStatCtlBits = String.Format("UWRK_B{0}_WRK_STATCTL_BITS", Bank);
		m_udbUwrk8BitName = String.Format("UDB_WRKMULT_{{0}}{0}", UdbNumber);
		m_udbUwrk32BitName = String.Format("UDB_WRKMULT_{{0}}{0}", UdbNumber);
		m_udbUwrk16CatName = String.Format("UDB_WRKONE_{{0}}{0}", UdbNumber);
		m_udbUwrk16DefName = String.Format("UDB_WRKMULT_{{0}}{0}", UdbNumber);
		m_blockName = string.Format("UDB_UDBPAIR{0}_UDBSNG{1}", PairNumber, PairIndex);
	}

    public override string BankControlPrefix()
    {
        return BANK_CONTROL_PREFIX;
    }

    /// <summary>
    /// This architecture has no 8-bit work base name, so any caller reaching this throws.
    /// </summary>
    public override string Wrk8BaseName()
    {
        throw new NotSupportedException();
    }

	public override string GetUDBNameForHW()
	{
		return m_blockName;
	}
	
	public override string GetUDBPairRouteNameForHW()
	{
        return String.Format("UDB_UDBPAIR{0}_ROUTE", PairNumber);
	}
	
    private static string[] WRK16CAT_NAMES = new string[]
    {
        "A", "D", "F", "CTL_ST", "ACTL_MSK", "MC"
    };

    public override string GetUDBWrk16CatName(UDBWrk16CatName req)
    {
        // Indexes by the request's byte value, so value 3 yields "CTL_ST"; values past the six
        // entries return null instead of throwing.
        return ((byte)req < WRK16CAT_NAMES.Length) ? WRK16CAT_NAMES[(byte)req] : null;
    }

    protected override CyPkClkReset CreateBoxCr(CyPkCRLocation loc, string name)
    {
        CyMxS40ClkReset clkReset = new CyMxS40ClkReset(this, loc, name);
        // Initialize runs before the object is handed to the base class, which therefore always
        // receives a ready clock/reset box.
        clkReset.Initialize();
        return clkReset;
    }

    public override CyConfigBits GeneratePhysicalBitstream()
    {
      CyBlockRegMap regMap = CyPkChip.FindRoot(this).DeviceNode.RegisterMap;
      string blockName = String.Format(CultureInfo.InvariantCulture, "UDB_UDBPAIR{0}_UDBSNG{1}", this.PairNumber, this.PairIndex);
      CyBlockElement baseElementRegMap = regMap.GetElementByFullName(blockName);
      CyConfigBits btr = new CyConfigBits();
      // Section is sized to UDBSNG_SIZE words; with 32 words per LAB the running index ends at
      // 64+18+2+5+3+8+16 = 116, exactly filling it.
      CyConfigBitsSection configBits = new CyConfigBitsSection(blockName, baseElementRegMap, CyDevSection.Padding, ConfigBitsWordSize.Default, UDBSNG_SIZE);

      // word elements
      CyConfigBits cb1 = ((ICyPhysicalBitstreamGenerator)GetLabAt(0)).GeneratePhysicalBitstream();
      CyConfigBitsSection cb1Section = cb1.GetSectionAt(0);
      CyConfigBits cb2 = ((ICyPhysicalBitstreamGenerator)GetLabAt(1)).GeneratePhysicalBitstream();
      CyConfigBitsSection cb2Section = cb2.GetSectionAt(0);
            
      // We need to interlace the bits depth wise now.
      int idx = 0;
      // Word i of LAB 0 lands at index 2i and the same word of LAB 1 at 2i+1, so LAB 1 must have
      // at least as many words as LAB 0.
      for (int i=0; i < cb1Section.NumWords; ++i)
      {
        configBits.SetWord(idx++, cb1Section.GetWord(i));
        configBits.SetWord(idx++, cb2Section.GetWord(i));
      }

      // datapath config
      CyConfigBits dp = this.Dp.GeneratePhysicalBitstream();
      CyConfigBitsSection dpWords = dp.GetSectionAt(0);
            for (int i = 0; i < 18; ++i)
            {
                configBits.SetWord(idx++, dpWords.GetWord(i));
            }
      // Two words after the 18 datapath words are left unset as a gap.
      idx += 2;

      // status register contains 6 control bits and 2 pads that aren't used
      CyConfigBits sr = this.Status.GeneratePhysicalBitstream();
      CyConfigBitsSection srWords = sr.GetSectionAt(0);
      configBits.SetWord(idx++, srWords.GetWord(0));
      configBits.SetWord(idx++, srWords.GetWord(1));
      configBits.SetWord(idx++, srWords.GetWord(2));
      // Status word 3 is skipped, so only five status words are copied; the next three slots are
      // left unset.
      configBits.SetWord(idx++, srWords.GetWord(4));
      configBits.SetWord(idx++, srWords.GetWord(5));
      idx += 3;

      // clock and reset
      CyConfigBits b = this.ClkReset.GeneratePhysicalBitstream();
      CyConfigBitsSection cr = b.GetSectionAt(0);
            // Eight words from clock/reset section 0 follow the status gap.
            for (int i = 0; i < 8; ++i)
            {
                configBits.SetWord(idx++, cr.GetWord(i));
            }

      // Append Datapath words into section 6
      CyConfigBitsSection dpWords_s6 = dp.GetSectionAt(1);
            // Datapath section 1 contributes 16 words after the clock/reset words.
            for (int i = 0; i < 16; ++i)
            {
                configBits.SetWord(idx++, dpWords_s6.GetWord(i));
            }

      // Create the bitstream data
      // First clock section that contains 6 status bits
      // Followed by the Datapath section 5
      // then Status Section 3
      CyConfigBitsSection dpWords_s5 = dp.GetSectionAt(2);
      CyConfigBitsSection srWords_s3 = srWords = sr.GetSectionAt(1);
      // Append order fixes the output section order: the assembled block section, then datapath
      // section 2, then status section 1.
      btr.Append(configBits);
      btr.Append(dpWords_s5);
      btr.Append(srWords_s3);   // section 3

            // Starts at 1 because clock/reset section 0 was already copied word by word into the
            // block section above.
            for (int i = 1; i < b.Count; ++i)
      {
        btr.Append(b[i]);
      }
      
      return btr;
    }

    protected internal override void CreateUdbClockInputs(CySjBlockType udb, out CySjNet clkBusNet, out CyPair<string, CySjNet> clkBus, out CySjNet[] dclkGlb)
    {
        CyMxS40CompDefClockBlockCell clkBlock = ((CyPkDesignMapped)DB.MappedDesign).MxS40CompDefClockBlockCell;
        // One read port and net is made for the HFCLK clock; clkBus pairs its name with that net.
        clkBusNet = udb.CreatePortAndNet(clkBlock.ClkHFCLK.Name, CyDirection.Read).Net;
        clkBus = new CyPair<string, CySjNet>(clkBlock.ClkHFCLK.Name, clkBusNet);

        dclkGlb = new CySjNet[8];
        // Eight read ports are created for clock tree inputs 0 through 7, one per dclkGlb entry.
        for (int n = 0; n < 8; ++n)
        {
            dclkGlb[n] = udb.CreatePortAndNet(GetClockTreeInputName(n), CyDirection.Read).Net;
        }
    }

    // Add UDB instance values to CodeGen Dictionary.

    public override IDictionary<string, string> GenHeader()
    {
        IDictionary<string, string> htblCgDict = base.GenHeader();
        // Register defines are added only for children whose carried object is a CyCell; others
        // contribute nothing.
        CyCell status = Status.Carrying as CyCell;
        if (status != null)
        {
            AddUdbSngRegs(htblCgDict, status.Name, "SC_CFG0", "SC_CFG1", "RC_CFG0", "RC_CFG1");
        }
        CyCell control = Control.Carrying as CyCell;
        if (control != null)
        {
            AddUdbSngRegs(htblCgDict, control.Name, "SC_CFG0", "SC_CFG1", "RC_CFG0", "RC_CFG1");
        }
        CyCell datapath = Dp.Carrying as CyCell;
        if (datapath != null)
        {
            AddUdbSngRegs(htblCgDict, datapath.Name,
                          "DPATH_CFG0", "DPATH_CFG1", "DPATH_CFG2", "DPATH_CFG3", "DPATH_CFG4",
                          "RC_CFG0", "RC_CFG1",
                          "DPATH_OPC0", "DPATH_OPC1", "DPATH_OPC2", "DPATH_OPC3"
                );
        }

        // convert symbolic names to addresses
        CyBlockRegMap regMap = this.Chip.DeviceNode.RegisterMap;
        // Keys are copied to an array first because values are replaced while looping, which would
        // otherwise invalidate the enumeration.
        foreach (string sKey in htblCgDict.Keys.ToArray())
        {
            CyBlockElement element = regMap.GetElementByDefineAddress(htblCgDict[sKey]);
            if (element != null)
            {
                // A value naming a known register becomes its address as eight uppercase hex
                // digits with a u suffix, e.g. 0x1234 becomes "0x00001234u"; unmatched values stay
                // symbolic.
                htblCgDict[sKey] = String.Format(CultureInfo.InvariantCulture, "0x{0:X8}u", element.Address);
            }
        }
        return htblCgDict;
    }

    private void AddUdbSngRegs(IDictionary<string,string> cgDict, string name, params string[] regs)
    {
        // Values become the hardware block name plus register, e.g. "UDB_UDBPAIR0_UDBSNG1_SC_CFG0"
        // for pair 0, index 1, while keys come from PerformNameFixup on the cell name; a repeated
        // key overwrites the earlier entry.
        string udb = GetUDBNameForHW() + "_";
        foreach (string reg in regs)
        {
            cgDict[CyReadonlyCodeGenDict.PerformNameFixup(name, reg)] = udb + reg;            
        }
    }

  }
} // namespace NorleNo.Device.FitterPSoC.MxS40.Arch
