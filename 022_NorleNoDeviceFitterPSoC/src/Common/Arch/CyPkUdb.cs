// Written from its callers: the universal digital block (UDB) as a hierarchical object of the chip. It owns its
// internal bus and boxes (two PLDs, the datapath, status, control, clock/reset), names its working registers and
// configuration block for the family (the subclasses of P35, M0S8 and MxS40), and gives its configuration bits.
using System.Collections.Generic;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [CySerializable]
    internal abstract class CyPkUdb : CyHod, ICyPhysicalBitstreamGenerator
    {
        /// <summary>The 16-bit working registers (concatenated), in the order of the families' name tables.</summary>
        public enum UDBWrk16CatName
        {
            A0_A1,
            D0_D1,
            F0_F1,
            ST_CTL,
            MSK_ACTL,
            MC_00,
        }

        /// <summary>The working-register address spaces.</summary>
        public enum UDBWrkAddrSpace
        {
            BITS_8,
            BITS_16,
            BITS_32,
        }

        public const string UDBDataPathRamSecSuffix = "_DP_RAM";
        public const string UDBWrkRegSecSuffix = "_WRK";

        /// <summary>The datapath's chain inputs and, at the same index, the outputs of the UDB before it that drive them.</summary>
        public static readonly string[] DP_CARRY_INPUTS =
            { "ce0i", "cl0i", "ce1i", "cl1i", "z0i", "z1i", "ff0i", "ff1i", "ci", "sir", "cfbi", "sil", "cmsbi", "cap0i", "cap1i" };
        public static readonly string[] DP_CARRY_OUTPUTS =
            { "ce0", "cl0", "ce1", "cl1", "z0", "z1", "ff0", "ff1", "co_msb", "sol_msb", "cfbo", "sor", "cmsbo", "cap0", "cap1" };
        /// <summary>The chains that run backwards: from the next UDB in the chain to this one.</summary>
        public static readonly string[] DP_CARRY_IN_REVERSE = { "sil", "cmsbi" };

        /// <summary>Tracks of the UDB's bus: 0-31 the PLDs, 32-43 the datapath, 44-51 status, 52-59 control, 60-63 clock/reset.</summary>
        private const int UDB_BUS_TRACKS = 64;
        private const int LAB_INPUTS = 12;
        private const int LAB_OUTPUTS = 4;

        protected int m_bank;
        protected int m_udbNumber;
        protected string m_udbUwrkDPBits;
        protected string m_udbUwrkStatCtlBits;
        protected string m_udbUwrk8BitName;
        protected string m_udbUwrk32BitName;
        protected string m_udbUwrk16CatName;
        protected string m_udbUwrk16DefName;
        protected string m_blockName;

        private readonly string m_udbName;
        private CyPkUdbBus m_udbBus;
        private CyPkLabBox[] m_labs;

        protected CyPkUdb(CyHod owner, CyPkUdbLocation loc, string udbName)
            : base(owner, loc)
        {
            m_udbName = udbName;
        }

        protected CyPkUdb(CyArchiver ar) : base(ar) { }

        public override string GenerateBaseName() { return m_udbName; }

        public new CyPkUdbLocation Location { get { return (CyPkUdbLocation)m_location; } }

        public int Bank { get { return m_bank; } }
        public int UdbNumber { get { return m_udbNumber; } }
        /// <summary>The UDB pair the UDB is in: UDBs 2n and 2n+1 of a bank (one above the other) make pair n.</summary>
        public int PairNumber { get { return m_udbNumber / 2; } }
        /// <summary>The UDB's place in its pair.</summary>
        public int PairIndex { get { return m_udbNumber % 2; } }

        public string UdbUwrkDPBits { get { return m_udbUwrkDPBits; } }
        public string UdbUwrkStatCtlBits { get { return m_udbUwrkStatCtlBits; } }
        public string Udb8BitUwrkName { get { return m_udbUwrk8BitName; } }
        public string Udb32BitUwrkName { get { return m_udbUwrk32BitName; } }
        public string Udb16CatUwrkName { get { return m_udbUwrk16CatName; } }
        public string Udb16DefUwrkName { get { return m_udbUwrk16DefName; } }

        public CyPkUdbBus UdbBus { get { return m_udbBus; } }
        public int LabCount { get { return m_labs.Length; } }
        public CyPkLabBox GetLabAt(int index) { return m_labs[index]; }
        public CyPkDPBox Dp { get; private set; }
        public CyPkStatus Status { get; private set; }
        public CyPkControl Control { get; private set; }
        public CyPkClkReset ClkReset { get; private set; }

        private IEnumerable<CyBox> Boxes
        {
            get { return new CyBox[] { m_labs[0], m_labs[1], Dp, Status, Control, ClkReset }; }
        }

        /// <summary>Whether a box of the UDB carries a cell or block of the design.</summary>
        public bool InUse { get { return Boxes.Any(b => b != null && (b.IsCarryingCell || b.IsCarryingBlock)); } }

        /// <summary>The clock signals the cells and blocks of the UDB's boxes use.</summary>
        public CySet<CySignal> ClocksUsed()
        {
            CySet<CySignal> clocks = new CySet<CySignal>();
            foreach (ICyPkClkdItem item in Boxes.OfType<ICyPkClkdItem>())
            {
                item.GatherClockSignals(clocks, false);
            }
            return clocks;
        }

        /// <summary>Whether the status register's clock is asynchronous to the bus clock.</summary>
        public bool StatusClockIsAsync() { return Status.ClockIsAsync(); }

        /// <summary>The UDB after this one in its carry chain; null at a chain's end.</summary>
        public CyPkUdb NextInChain
        {
            get
            {
                CyPkChip chip = CyPkChip.FindRoot(this);
                foreach (List<CyPair<int, int>> chain in chip.Params.UdbCarryChains)
                {
                    int idx = chain.FindIndex(p => p.First == Location.RowId && p.Second == Location.ColId);
                    if (idx >= 0 && idx + 1 < chain.Count)
                    {
                        return chip.GetUdbAt(chain[idx + 1].First, chain[idx + 1].Second);
                    }
                }
                return null;
            }
        }

        public abstract string BankControlPrefix();
        public abstract string Wrk8BaseName();
        /// <summary>The UDB's configuration block in the register map.</summary>
        public abstract string GetUDBNameForHW();
        public abstract string GetUDBPairRouteNameForHW();
        public abstract string GetUDBWrk16CatName(UDBWrk16CatName req);

        /// <summary>The clock inputs of the UDB's block type in the router's architecture.</summary>
        protected internal abstract void CreateUdbClockInputs(CySjBlockType udb, out CySjNet clkBusNet,
                                                              out CyPair<string, CySjNet> clkBus, out CySjNet[] dclkGlb);

        /// <summary>The name of global digital clock n at a UDB.</summary>
        public static string GetClockTreeInputName(int n)
        {
            return "clktree_input_" + n;
        }

        protected override void CreateHodsAndBuses()
        {
            CyPkBusLocation loc = new CyPkBusLocation(Location.ChipId, CyPkChip.FindRoot(this).GetNextBusAllocId(), Location);
            m_udbBus = new CyPkUdbBus(this, loc, UDB_BUS_TRACKS, m_udbName + "_bus");
            for (int track = 0; track < UDB_BUS_TRACKS; track++)
            {
                new CyWire(m_udbBus, track, 0, 1);
            }
        }

        protected override void CreateBoxes()
        {
            m_labs = new CyPkLabBox[2];
            for (byte lab = 0; lab < m_labs.Length; lab++)
            {
                m_labs[lab] = new CyPkLabBox(this, new CyPkLabLocation(Location, lab), "pld" + lab, LAB_INPUTS, LAB_OUTPUTS);
            }
            Dp = new CyPkDPBox(this, new CyPkDPLocation(Location), "dp");
            Status = new CyPkStatus(this, new CyPkSCLocation(Location), "status");
            Control = new CyPkControl(this, new CyPkCCLocation(Location), "control");
            ClkReset = CreateBoxCr(new CyPkCRLocation(Location), "clkrst");
            foreach (CyBox box in Boxes)
            {
                box.Initialize();
            }
        }

        protected virtual CyPkClkReset CreateBoxCr(CyPkCRLocation loc, string name)
        {
            return new CyPkClkReset(this, loc, name);
        }

        /// <summary>
        /// The UDB's configuration: one section of the PLDs' words interleaved (PLD0 word i at 2i, PLD1's at
        /// 2i+1), then the datapath's, the status/control's and the clock/reset's first sections; their
        /// other sections follow as they are.
        /// </summary>
        public virtual CyConfigBits GeneratePhysicalBitstream()
        {
            CyConfigBitsSection pld0 = m_labs[0].GeneratePhysicalBitstream().GetSectionAt(0);
            CyConfigBitsSection pld1 = m_labs[1].GeneratePhysicalBitstream().GetSectionAt(0);
            CyConfigBits[] rest = { Dp.GeneratePhysicalBitstream(), Status.GeneratePhysicalBitstream(), ClkReset.GeneratePhysicalBitstream() };

            int numWords = 2 * pld0.NumWords + rest.Sum(b => b.GetSectionAt(0).NumWords);
            CyBlockRegMap regMap = CyPkChip.FindRoot(this).DeviceNode.RegisterMap;
            CyBlockElement start = regMap == null ? null : regMap.GetElementByFullName(GetUDBNameForHW());
            CyConfigBitsSection section = new CyConfigBitsSection(GetUDBNameForHW(), start, CyDevSection.UDB,
                                                                  ConfigBitsWordSize.Default, numWords, this);
            int idx = 0;
            for (int i = 0; i < pld0.NumWords; i++)
            {
                section.SetWord(idx++, pld0.GetWord(i));
                section.SetWord(idx++, pld1.GetWord(i));
            }
            CyConfigBits bits = new CyConfigBits(section);
            foreach (CyConfigBits part in rest)
            {
                CyConfigBitsSection first = part.GetSectionAt(0);
                for (int i = 0; i < first.NumWords; i++)
                {
                    section.SetWord(idx++, first.GetWord(i));
                }
                for (int s = 1; s < part.Count; s++)
                {
                    bits.Append(part.GetSectionAt(s));
                }
            }
            return bits;
        }

        /// <summary>
        /// The port interface of the pair this UDB heads (this even UDB and the odd one below it): a bit
        /// for each input track of either UDB whose wire carries a signal, so that the channel's vertical
        /// wire drives it. Words from the start, as the bitstream verifier reads them: 0, 2, 4 the PLD0
        /// inputs, 10, 12, 14 the PLD1 inputs (in reverse), 16 and 18 the datapath's, 22 the
        /// status/control inputs, 24 the bidirectional ones, 30 the clock/reset inputs. The upper UDB's
        /// bits are 3..0, the lower's 4..7 (the PLD1 inputs' run the other way); 32 words, before the
        /// vertical segment buffers' bits.
        /// </summary>
        public CyConfigBits GeneratePortInterface()
        {
            CyConfigBitsSection cbs = new CyConfigBitsSection(m_udbName + "_PI", null,
                CyDevSection.SECTION_ROUTING, ConfigBitsWordSize.WORD_8, 32, this);
            CyPkUdb lower = CyPkChip.FindRoot(this).GetUdbAt(Location.RowId + 1, Location.ColId);
            foreach (CyPkUdb udb in new[] { this, lower })
            {
                if (udb == null)
                {
                    continue;
                }
                bool isUpper = udb == this;
                // (first track, inputs, first word, reversed)
                int[][] groups = { new[] { 0, LAB_INPUTS, 0, 0 }, new[] { 31, LAB_INPUTS, 10, 1 }, new[] { 32, 6, 16, 0 },
                                   new[] { 44, 4, 22, 0 }, new[] { 48, 4, 24, 0 }, new[] { 60, 4, 30, 0 } };
                foreach (int[] g in groups)
                {
                    bool reversed = g[3] != 0;
                    for (int i = 0; i < g[1]; i++)
                    {
                        CyWire wire = udb.m_udbBus.GetOwnedWireAt(reversed ? g[0] - i : g[0] + i, 0);
                        if (!wire.Any(j => j.Signal != null))
                        {
                            continue;
                        }
                        int word = g[2] + 2 * ((reversed ? g[1] - 1 - i : i) / 4);
                        int bit = reversed ? (isUpper ? i % 4 : 7 - i % 4) : (isUpper ? 3 - i % 4 : 4 + i % 4);
                        cbs.SetBit(word, bit, true);
                    }
                }
            }
            return new CyConfigBits(cbs);
        }

        /// <summary>The configuration of the UDBs, ordered by their configuration block's name.</summary>
        public static CyConfigBits OrganizeConfigBits(List<CyPkUdb> udbs)
        {
            CyConfigBits bits = new CyConfigBits();
            foreach (CyPkUdb udb in udbs.OrderBy(u => u.GetUDBNameForHW(), System.StringComparer.Ordinal))
            {
                bits.Append(udb.GeneratePhysicalBitstream());
            }
            return bits;
        }

        /// <summary>The header defines of the cells the UDB's boxes carry (working-register addresses).</summary>
        public virtual IDictionary<string, string> GenHeader()
        {
            Dictionary<string, string> cgDict = new Dictionary<string, string>();
            m_labs[0].AddToHeader(cgDict);
            m_labs[1].AddToHeader(cgDict);
            Dp.AddToHeader(cgDict);
            Status.AddToHeader(cgDict);
            Control.AddToHeader(cgDict);
            return cgDict;
        }
    }
}
