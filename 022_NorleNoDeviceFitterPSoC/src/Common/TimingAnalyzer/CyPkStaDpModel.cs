/*
 * Decodes a datapath cell's configuration bytes into typed fields for timing analysis and for a
 * text dump. CyDpDynamicConfiguration reads one two-byte entry of the cell's control store and
 * takes its carry-in and shift-in choices from static control bytes 3 and 4.
 * PossibleDynamicConfigurations keeps only the entries that the three cs_addr port bits can
 * select. CyPkStaDpStaticConfig decodes static control bytes 3 through 8 into named fields.
 * DumpDatapathConfig prints both, listing every static byte and then all eight control store
 * entries, and marks the entries that cannot be selected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    #region DP static config control register decoding classes

    /// <summary>
    /// One decoded entry of a datapath's dynamic configuration, built from a byte pair in the
    /// cell's control store. The raw bytes are kept so that ToString can print them and IsUnused
    /// can test them.
    /// </summary>
    internal sealed class CyDpDynamicConfiguration
    {
        /// <summary>
        /// Entry number, 0 to 7 in the callers shown; the entry's bytes sit at control store
        /// positions 2*index and 2*index+1.
        /// </summary>
        private readonly int m_configIndex;
        private readonly byte m_lsb;
        private readonly byte m_msb;

        public Func Function { get; private set; }

        public SrcA SrcA { get; private set; }

        public SrcB SrcB { get; private set; }

        public Shift ShiftFunc { get; private set; }

        public AWrSrc A0WrSrc { get; private set; }

        public AWrSrc A1WrSrc { get; private set; }

        public bool CfbEn { get; private set; }

        public CiSel CiSel { get; private set; }

        public SiSel SiSel { get; private set; }

        public bool CmpSel { get; private set; }

        public int MConfigIndex
        {
            get { return m_configIndex; }
        }

        /// <summary>
        /// True for the INC, DEC, ADD and SUB functions and false for every other Func value.
        /// </summary>
        public bool ProducesCarry
        {
            get
            {
                return Function == Func.INC || Function == Func.DEC
                       || Function == Func.ADD || Function == Func.SUB;
            }
        }

        /// <summary>
        /// True for the functions ADD, SUB, XOR, AND and OR; INC and DEC are excluded.
        /// </summary>
        public bool UsesSrcB
        {
            get
            {
                return Function == Func.ADD || Function == Func.SUB
                       || Function == Func.XOR || Function == Func.AND || Function == Func.OR;
            }
        }

        /// <summary>
        /// An entry counts as unused when both of its bytes are 0xFF, and
        /// PossibleDynamicConfigurations drops it.
        /// </summary>
        public bool IsUnused { 
            get
            {
                return m_lsb == 0xff && m_msb == 0xff;
            }
        }


        public CyDpDynamicConfiguration (CyPkDatapathCell dp, int mConfigIndex)
        {
            m_configIndex = mConfigIndex;
            m_lsb = dp.m_controlStore[2 * mConfigIndex];
            m_msb = dp.m_controlStore[2 * mConfigIndex + 1];
            
            // The high byte is packed from the top down: bits 7-5 hold the function, bit 4 SrcA,
            // bits 3-2 SrcB and bits 1-0 the shift. For example, 0x45 gives function 2, SrcA 0,
            // SrcB 1 and shift 1.
            Function = (Func) ((m_msb >> 5) & 7);
            SrcA = (SrcA) ((m_msb >> 4) & 1);
            SrcB = (SrcB) ((m_msb >> 2) & 3);
            ShiftFunc = (Shift) (m_msb & 3);

            // In the low byte, bits 7-6 and 5-4 give the A0 and A1 write sources, and bit 3 gives
            // CfbEn.
            A0WrSrc = (AWrSrc) ((m_lsb >> 6) & 3);
            A1WrSrc = (AWrSrc) ((m_lsb >> 4) & 3);
            CfbEn = 0 != ((m_lsb >> 3) & 1);

            // Static bytes 3 and 4 each hold an A choice in bits 1-0 and a B choice in bits 3-2.
            // The entry's own bits decide which of the two applies.
            var stat = dp.m_staticControl[3];
            var sela = (SiSel) (stat & 3);
            var selb = (SiSel) ((stat >> 2) & 3);

            var stat2 = dp.m_staticControl[4];
            var ciSela = (CiSel) (stat2 & 3);
            var ciSelb = (CiSel) ((stat2 >> 2) & 3);
            // When low byte bit 2 is set, the entry takes the B carry-in choice. Bit 1 does the
            // same for shift-in, and bit 0 sets CmpSel.
            CiSel = ((m_lsb >> 2) & 1) == 0 ? ciSela : ciSelb;
            SiSel = ((m_lsb >> 1) & 1) == 0 ? sela : selb;        
            CmpSel = 0 != ( m_lsb & 1);
        }

        /// <summary>
        /// Produces one line per entry and ends it with a newline, so DumpDatapathConfig can append
        /// entries back to back. CISEL and SISEL show which static choice, A or B, the entry picks.
        /// </summary>
        public override String ToString ()
        {
            return String.Format(
                "Dynamic Cfg {0}: {1:X2} {2:X2} FUNC={3,-4} SRCA={4} SRCB={5} SHIFT={6,-5} A0WR={7,-4} A1WR={8,-4} CFBEN={9} CISEL={10} SISEL={11} CMPSEL={12}{13}",
                m_configIndex, m_lsb, m_msb, Function, SrcA, SrcB,
                ShiftFunc, A0WrSrc, A1WrSrc, 
                CfbEn ? '1':'0',
                (( (m_lsb >> 2) & 1) == 0) ? 'A' : 'B',
                (( (m_lsb >> 1) & 1) == 0) ? 'A' : 'B',
                CmpSel ? 'B' : 'A',
                Environment.NewLine);
        }

        /// <summary>
        /// Returns the entries that the cs_addr bits can select, in ascending index order and
        /// without unused entries. The list may be empty.
        /// </summary>
        public static List<CyDpDynamicConfiguration> PossibleDynamicConfigurations (CyPkDatapathCell dp)
        {        
            // First find out if the address lines are high or low
            uint allBits = UInt32.MaxValue;
            // allBits loses a bit for each address bit that must be 0, and highBits gains a bit
            // for each address bit that must be 1. A bit in neither set can take both values.
            uint highBits = 0;

            var addrDef = dp.CompDef.GetPortDef("cs_addr");
            for (int i = 0; i < 3; ++i)
            {
                var ad = dp.GetPort(addrDef, i);
                // A missing port, or a port with no signal, is treated the same as a constant
                // zero.
                if (ad == null || ad.Signal == null)
                {
                    allBits &= ~(uint)(1 << i);
                } else if (ad.Signal.IsZero)
                {
                    allBits &= ~(uint)(1 << i);
                } else if (ad.Signal.IsOne)
                {
                    highBits |= (uint)(1 << i);
                }
            }

            var configs = new List<CyDpDynamicConfiguration>();
            for (uint i = 0; i < 8; ++i)
            {
                // Entry i is kept when it has every forced-high bit set and no forced-low bit set.
                // Example: with bit 0 tied to one, bit 1 unconnected and bit 2 driven by logic,
                // allBits has bit 1 cleared and highBits is 1, so only entries 1 and 5 pass.
                if (((i | highBits) & allBits) == i)
                {
                    var cfg = new CyDpDynamicConfiguration(dp, (int) i);
                    if (!cfg.IsUnused)
                    {
                        configs.Add(cfg);
                    }
                }
            }

            return configs;
        }
    }

    /// <summary>
    /// Gives a named view of static control bytes 3 to 8, where each property is one field of one
    /// byte. The bit layout matches the CFG12 to CFG17 lines of DumpDatapathConfig.
    /// </summary>
    internal class CyPkStaDpStaticConfig
    {
        public SiSel si_sela { get; private set; }
        public SiSel si_selb { get; private set; }

        public CmpSel cmp_sela { get; private set; }
        public CmpSel cmp_selb { get; private set; }

        public CiSel ci_sela { get; private set; }
        public CiSel ci_selb { get; private set; }

        public bool msb_en { get; private set; }
        public int msb_sel { get; private set; }
        public bool chain_cmsb { get; private set; }
        public bool chain_fb { get; private set; }
        public bool chain1 { get; private set; }
        public bool chain0 { get; private set; }

        public FifoInSel f0_insel { get; private set; }
        public FifoInSel f1_insel { get; private set; }
        public bool msb_si { get; private set; }
        public bool pi_dyn { get; private set; }
        public bool shift_sel { get; private set; }
        public bool pi_sel { get; private set; }

        public bool f1_ck_inv { get; private set; }
        public bool f0_ck_inv { get; private set; }
        public bool fifo_fast { get; private set; }
        public bool fifo_async { get; private set; }
        public bool ext_crcprs { get; private set; }

        public bool fifo_addsync { get; private set; }
        public bool f0_dyn { get; private set; }
        public bool f1_dyn { get; private set; }

        /// <summary>
        /// Byte 4 keeps the carry-in choices in its low nibble and the compare choices in its high
        /// nibble, with two bits each.
        /// </summary>
        public CyPkStaDpStaticConfig (CyPkDatapathCell dp)
        {
            var stat = dp.m_staticControl[3];
            si_sela = (SiSel) (stat & 3);
            si_selb = (SiSel) ((stat >> 2) & 3);

            var stat2 = dp.m_staticControl[4];
            ci_sela = (CiSel) (stat2 & 3);
            ci_selb = (CiSel) ((stat2 >> 2) & 3);

            cmp_sela = (CmpSel) ((stat2 >> 4) & 3);
            cmp_selb = (CmpSel) ((stat2 >> 6) & 3);

            var stat3 = dp.m_staticControl[5];
            msb_en = 0 != (stat3 & 0x80);
            // msb_sel is the three-bit field in bits 6-4, so its range is 0 to 7; bit 7 is the
            // separate enable flag.
            msb_sel = (stat3 >> 4) & 7;
            chain_cmsb = 0 != (stat3 & 0x08);
            chain_fb = 0 != (stat3 & 0x04);
            chain1 = 0 != (stat3 & 0x02);
            chain0 = 0 != (stat3 & 0x01);

            var stat4 = dp.m_staticControl[6];
            f0_insel = (FifoInSel) (stat4 & 3);
            f1_insel = (FifoInSel) ((stat4 >> 2) & 3);

            msb_si = 0 != (stat4 & 0x10);
            pi_dyn = 0 != (stat4 & 0x20);
            shift_sel = 0 != (stat4 & 0x40);
            pi_sel = 0 != (stat4 & 0x80);

            var stat5 = dp.m_staticControl[7];
            f1_ck_inv = 0 != (stat5 & 0x80);
            f0_ck_inv = 0 != (stat5 & 0x40);
            fifo_fast = 0 != (stat5 & 0x20);
            fifo_async = 0 != (stat5 & 0x04);
            ext_crcprs = 0 != (stat5 & 0x02);

            var stat6 = dp.m_staticControl[8];
            fifo_addsync = 0 != (stat6 & 0x10);
            f1_dyn = 0 != (stat6 & 0x02);
            f0_dyn = 0 != (stat6 & 0x01);
        }

        /// <summary>
        /// Builds a multi-line dump of one datapath cell: its name, each static byte in hex with
        /// its decoded fields, and then all eight dynamic entries.
        /// </summary>
        public static string DumpDatapathConfig(CyPkDatapathCell cell)
        {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            byte[] stat = cell.m_staticControl;
            CyPkStaDpStaticConfig dpConfig = new CyPkStaDpStaticConfig(cell);
            b.AppendFormat("Datapath {0}", cell.Name).AppendLine();
            // Static byte n is labelled CFG(9+n). Each of the three mask bytes is printed twice,
            // once as the register value and once as the mask.
            b.AppendFormat(" CFG9 =0x{0:X2}: AMASK=0x{0:X2}", (byte)stat[0]).AppendLine();
            b.AppendFormat(" CFG10=0x{0:X2}: CMASK0=0x{0:X2}", stat[1]).AppendLine();
            b.AppendFormat(" CFG11=0x{0:X2}: CMASK1=0x{0:X2}", stat[2]).AppendLine();
            // CyPkStaDpStaticConfig does not decode bits 7-4 of byte 3, so they are read here
            // directly from the raw byte.
            b.AppendFormat(" CFG12=0x{0:X2}: SI_SELA={1,-10} SI_SELB={2,-10} DEF_SI={3} AMASK_EN={4} CMASK0_EN={5} CMASK1_EN={6}",
                       stat[3], dpConfig.si_sela, dpConfig.si_selb, (stat[3] >> 4) & 1, (stat[3] >> 5) & 1, (stat[3] >> 6) & 1, (stat[3] >> 7) & 1).AppendLine();
            b.AppendFormat(" CFG13=0x{0:X2}: CI_SELA={1,-10} CI_SELB={2,-10} CMP_SELA={3} CMP_SELB={4}",
                       stat[4], dpConfig.ci_sela, dpConfig.ci_selb, dpConfig.cmp_sela, dpConfig.cmp_selb).AppendLine();
            b.AppendFormat(" CFG14=0x{0:X2}: CHAIN0={1} CHAIN1={2} CHAIN_FB={3} CHAIN_CMSB={4} MSB_SEL={5} MSB_EN={6}",
                       stat[5], dpConfig.chain0 ? 1 : 0, dpConfig.chain1 ? 1 : 0, dpConfig.chain_fb ? 1 : 0, dpConfig.chain_cmsb ? 1 : 0,
                       dpConfig.msb_sel, dpConfig.msb_en ? 1 : 0).AppendLine();
            b.AppendFormat(" CFG15=0x{0:X2}: F0_INSEL={1,-3} F1_INSEL={2,-3} PI_DYN={3} SHIFT_SEL={4} PI_SEL={5}",
                       stat[6], dpConfig.f0_insel, dpConfig.f1_insel, dpConfig.pi_dyn ? 1 : 0, dpConfig.shift_sel ? 1 : 0, dpConfig.pi_sel ? 1 : 0).AppendLine();
            b.AppendFormat(" CFG16=0x{0:X2}: WRK16_CONCAT={1} EXT_CRCPRS={2} FIFO_ASYNC={3} FIFO_EDGE={4} FIFO_CAP={5} FIFO_FAST={6} F0_CK_INV={7} F1_CK_INV={8}",
                       stat[7], stat[7] & 1, (stat[7] >> 1) & 1, (stat[7] >> 2) & 1, (stat[7] >> 3) & 1, (stat[7] >> 4) & 1, (stat[7] >> 5) & 1, (stat[7] >> 6) & 1, (stat[7] >> 7) & 1).AppendLine();
            // Byte 8 is printed as zero when the static array has only eight bytes.
            byte config17 = stat.Length > 8 ? stat[8] : (byte)0;
            b.AppendFormat(" CFG17=0x{0:X2}: F0_DYN={1} F1_DYN={2} ADD_SYNC={3}",
                       config17, config17 & 1, (config17 >> 1) & 1, (config17 >> 4) & 1).AppendLine();

            List<CyDpDynamicConfiguration> dynamics = CyDpDynamicConfiguration.PossibleDynamicConfigurations(cell);

            // All eight entries are printed. An entry that PossibleDynamicConfigurations left out,
            // whether unreachable or unused, gets the prefix "U ", and every other entry gets two
            // spaces so the columns line up.
            for (int i = 0; i < 8; ++i)
            {
                if (dynamics.Find(cfg => cfg.MConfigIndex == i) != null)
                {
                    b.Append("  ");
                }
                else
                {
                    b.Append("U ");
                }
                // A new entry is decoded here, so entries missing from the list are still shown.
                b.Append(new CyDpDynamicConfiguration(cell, i).ToString());
            }

            return b.ToString();
        }
    }

    #endregion

}
