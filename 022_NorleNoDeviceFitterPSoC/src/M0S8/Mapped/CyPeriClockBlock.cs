/*
 * Hands out the peripheral clock dividers and the fixed-function, UDB, UAB and alignment-only
 * clock slots to design clocks, then turns those choices into divider register writes and header
 * defines. AssignClock takes the first free divider that fits the root clock, and
 * AssignGlobalClock records that divider in one slot per kind of target the clock drives.
 * SetupDividedClockData then orders the recorded clocks so each aligned clock comes after its
 * parent, and ConfigureRegisters fills the transient write, enable and define lists. That setup
 * runs once, on the first of SetupDividedClocks, GetDividerEnables or GenerateHeader, and is
 * cached after that, so all assignments must be made before any of these is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    /// <summary>
    /// Owns the per-chip slot arrays and the used-divider flags; the lists built from them during
    /// setup are not serialized.
    /// </summary>
    [CyTypeMapper, CySerializable(Version = 1), Guid("465C2432-4E65-4363-B9DA-2340D9977B30")]
    internal class CyPeriClockBlock
    {
        /// <summary>
        /// One clock slot: IsUsed marks it as taken, DivIdx indexes the distribution's Dividers
        /// list, and Info is the clock that drives it.
        /// </summary>
        [CyTypeMapper, CySerializable(Version = 1), Guid("942A9FC9-FF7A-4613-8F61-6166E433F268")]
        public class PeriClock : ICyM0S8GlobalClock
        {
            /// <summary>
            /// The clock info is not archived, so a deserialized slot starts with Info null until
            /// it is assigned again.
            /// </summary>
            [CyNonSerializable]
            private CyClockInfo2DividedClk m_info;

            public PeriClock()
            {
                IsUsed = false;
            }

            /// <summary>
            /// The archive constructor ignores the archiver, so IsUsed and DivIdx keep their
            /// default false and 0.
            /// </summary>
            protected PeriClock(CyArchiver ar)
            {
                CyDebug.SuppressUnused(ar);
            }

            #region ICyM0S8GlobalClock Members

            public bool IsUsed { get; set; }
            public byte DivIdx { get; set; }

            public CyClockInfo2DividedClk Info
            {
                get { return m_info; }
                set { m_info = value; }
            }

            #endregion
        }

        /// <summary>
        /// Fixed-function slots, indexed directly by the fixed-function clock number that the
        /// signal map supplies.
        /// </summary>
        private PeriClock[] m_ff_clocks;
        private PeriClock[] m_udb_clocks;
        private PeriClock[] m_uab_clocks;
        /// <summary>
        /// Allocated and exposed through UdbTmpClocks, but no method in this class assigns into it.
        /// </summary>
        private PeriClock[] m_tmp_udb_clocks;
        /// <summary>
        /// Sized to the divider count; each divider is taken at most once, so there is at least one
        /// alignment-only slot per assigned divider.
        /// </summary>
        private PeriClock[] m_align_only_clocks;
        /// <summary>
        /// One flag per entry in the distribution's Dividers list; AssignClock sets a flag once and
        /// nothing here clears it.
        /// </summary>
        private bool[] m_usedDividers;

        // transient data
        [CyNonSerializable]
        private List<KeyValuePair<CyRegister, byte[]>> m_dividerEnables;

        /// <summary>
        /// Each entry is a C statement (CY_SET_REG32 or a wait loop) emitted in configuration
        /// order; stays null until setup runs.
        /// </summary>
        [CyNonSerializable]
        private List<string> m_dividerWrites;

        /// <summary>
        /// Define name/value pairs that GenerateHeader copies into the code-generation dictionary.
        /// </summary>
        [CyNonSerializable]
        private List<CyPair<string, string>> m_headerDefines;

        // used to updated HOB assignments
        [CyNonSerializable]
        private CyHOBTOClockBlockCell m_clkBlk;

        /// <summary>
        /// Every array is sized from the chip's clock distribution and filled with fresh unused
        /// slots, so slot entries are never null after this constructor.
        /// </summary>
        public CyPeriClockBlock(CyHOBTOClockBlockCell clkBlk)
        {
            m_clkBlk = clkBlk;
            CyPClkDistribution dist = m_clkBlk.ChipParams.ClockDistribution;
            m_usedDividers = new bool[dist.Dividers.Count];
            m_ff_clocks = new PeriClock[dist.FFClockCount];
            for (int i = 0; i < dist.FFClockCount; i++)
            {
                m_ff_clocks[i] = new PeriClock();
            }
            m_udb_clocks = new PeriClock[dist.UDBClockCount];
            for (int i = 0; i < dist.UDBClockCount; i++)
            {
                m_udb_clocks[i] = new PeriClock();
            }

            // Sized the same as the UDB slot array.
            m_tmp_udb_clocks = new PeriClock[dist.UDBClockCount];
            for (int i = 0; i < dist.UDBClockCount; i++)
            {
                m_tmp_udb_clocks[i] = new PeriClock();
            }

            m_uab_clocks = new PeriClock[dist.UABClockCount];
            for (int i = 0; i < dist.UABClockCount; i++)
            {
                m_uab_clocks[i] = new PeriClock();
            }

            // One alignment-only slot per divider.
            m_align_only_clocks = new PeriClock[dist.Dividers.Count];
            for (int i = 0; i < dist.Dividers.Count; i++)
            {
                m_align_only_clocks[i] = new PeriClock();
            }
        }

        /// <summary>
        /// Leaves every array and the block cell null; only the archive mechanism uses this path.
        /// </summary>
        protected CyPeriClockBlock(CyArchiver ar)
        {
            CyDebug.SuppressUnused(ar);
        }

        /// <summary>
        /// Returns the array itself, so callers see, and can change, the same slot objects this
        /// block uses.
        /// </summary>
        public ICyM0S8GlobalClock[] FFClocks
        {
            get { return m_ff_clocks; }
        }

        public ICyM0S8GlobalClock[] UdbClocks
        {
            get { return m_udb_clocks; }
        }

        public ICyM0S8GlobalClock[] UabClocks
        {
            get { return m_uab_clocks; }
        }

        public ICyM0S8GlobalClock[] UdbTmpClocks
        {
            get { return m_tmp_udb_clocks; }
        }

        public ICyM0S8GlobalClock[] AlignOnlyClocks
        {
            get { return m_align_only_clocks; }
        }

        /// <summary>
        /// Counts successful SetDigitalClock calls; it is never decremented.
        /// </summary>
        public int SetUdbClocksCnt { get; private set; }

        /// <summary>
        /// Expects a non-empty chain whose first entry carries a CyHobtoClockInfo; only that root
        /// clock is given a divider, and the return value says whether one was found.
        /// </summary>
        public bool AssignClock(List<CyM0S8ClockSignalInfo> clkChain, CyPkDesignMapped mappedDesign, System.IO.TextWriter rptWriter)
        {
            CyM0S8ClockSignalInfo rootInfo = clkChain[0];
            CyHobtoClockInfo rootClkInfo = rootInfo.ClockInfo.Info as CyHobtoClockInfo;

            // A chain longer than one, or a root not sourced from the peripheral root clock, is
            // reported against the last clock in the chain, but the divider search still goes
            // ahead.
            if (clkChain.Count > 1 || rootClkInfo.SrcClkID != m_clkBlk.PeriClockRootClkId)
            {
                CyApp app = CyApp.GetCurrentApp();
                mpr.InvalidClockDividerSource(CyFitter.DsFitMsgMgr, app.ExecutableName, clkChain[clkChain.Count - 1].ClockInfo.Info.DisplayName);
            }

            CyPClkDistribution dist = m_clkBlk.ChipParams.ClockDistribution;
            var divs = dist.Dividers;
            bool can_chain = false;
            long max_divider_len = 0;
            bool assigned = false;
            // First-fit search; the loop condition stops it at the first divider that is free and
            // that the root's DividerFits accepts.
            for (byte divIdx = 0; !assigned && divIdx < divs.Count; ++divIdx)
            {
                // When nothing is assigned every divider gets scanned, so can_chain ends up true
                // if any divider was free and max_divider_len is the largest integer range on the
                // chip.
                can_chain |= (!m_usedDividers[divIdx]);
                max_divider_len = Math.Max(max_divider_len, divs[divIdx].MaxIntegerDividerValue);
                if (!m_usedDividers[divIdx] && rootClkInfo.DividerFits(divs[divIdx]))
                {
                    if (rootClkInfo.FractDividerInUse)
                    {
                        // Make sure that the clock always has an upstream
                        // divider.
                        m_clkBlk.VerifyTargetsValidForFractionalDivider(rootInfo);
                    }

                    // The clock's slots are filled before the divider is flagged, and the flag is
                    // set even if a digital or analog slot could not be found.
                    AssignGlobalClock(mappedDesign, rootInfo, rptWriter, divIdx);
                    m_usedDividers[divIdx] = true;
                    assigned = true;
                }
            }

            if (!assigned)
            {
                CyStsMsgMgr messages = CyFitter.DsFitMsgMgr;
                string message = CyApp.GetCurrentApp().ExecutableName;
                // Example: a divide of 100000 with a free divider whose largest range is 65536
                // reports that chaining would be needed; with every divider taken, it reports
                // running out of dividers.
                if (can_chain && (rootClkInfo.Divider > max_divider_len))
                {
                    mpr.UnableToChainClockDividers(messages, message, rootClkInfo.Divider, rootInfo.ClockInfo.Info.DisplayName, max_divider_len);
                }
                else
                {
                    mpr.OutOfClockDividers(messages, message, rootInfo.ClockInfo.Info.DisplayName, ((NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks.ICyHobtoClockInfoQuery)rootClkInfo).NumDividersUsed);
                }
            }

            return assigned;
        }

        /// <summary>
        /// One clock may fill several slots at once (fixed-function, digital and analog), and all
        /// of them share the same divIdx.
        /// </summary>
        private void AssignGlobalClock(CyPkDesignMapped mappedDesign, CyM0S8ClockSignalInfo info, System.IO.TextWriter rptWriter, byte divIdx)
        {
            CyApp app = CyApp.GetCurrentApp();
            CyStsMsgMgr store = CyFitter.DsFitMsgMgr;
            string message = app.ExecutableName;
            CyPrintStyle ps = new CyPrintStyle();
            ps.IncrIndent();
            // put fixed function clock in list to configure
            foreach (KeyValuePair<int, CySignal> pair in info.FixedFunctionSignals)
            {
                // The dictionary key is the fixed-function clock number and is also used as the
                // slot index.
                SetFFClock(info.ClockInfo.Info as CyClockInfo2DividedClk, pair.Value, pair.Key, divIdx);
                pair.Value.MakeFFGlobalClock(pair.Key);

                CyPrintStyle.PrintIndent(rptWriter, ps);
                rptWriter.WriteLine("Fixed Function Clock {0}: Automatic-assigning  clock '{1}'. Signal={2}",
                                    ((int)pair.Key),
                                    info.ClockInfo.Info.DisplayName,
                                    pair.Value.Name.Value);
            }

            // put general purpose clock in list to configure
            if (info.DigitalSignal != null)
            {
                // The digital target gets a new, uniquely named signal that the clock generator
                // block connects to the original digital signal; that new signal is what goes into
                // the UDB slot.
                CyName name = mappedDesign.NameMgr.GetUniqueName("dclk_to_genclk");
                CySignal clkToGenclkSig = mappedDesign.SigMgr.Create(name, CySignalType.CY_SIGNAL_TYPE_DIGITAL);
                m_clkBlk.ClockGenBlockCell.HookUpClockSigs(clkToGenclkSig, info.DigitalSignal, info.ClockInfo.Info as CyHobtoClockInfo);
                int result = SetDigitalClock(info.ClockInfo.Info as CyClockInfo2DividedClk, clkToGenclkSig, divIdx);
                // -1 means every UDB slot is already in use; the error reports the chip's UDB
                // clock count.
                if (result == -1)
                {
                    CyPClkDistribution dist = m_clkBlk.ChipParams.ClockDistribution;
                    mpr.OutOfGlobalClocks(store, message, info.ClockInfo.Info.DisplayName, dist.UDBClockCount, "Digital");
                }
                else
                {
                    CyPrintStyle.PrintIndent(rptWriter, ps);
                    rptWriter.WriteLine("Digital Clock {0}: Automatic-assigning  clock '{1}'. Fanout={2}, Signal={3}",
                                    result,
                                    info.ClockInfo.Info.DisplayName,
                                    info.DigitalSignal.NumTargets,
                                    info.DigitalSignal.Name.Value);
                }
            }

            // put general purpose clock in list to configure
            if (info.AnalogSignal != null)
            {
                // The analog signal is put in the UAB slot directly, and it is marked as an analog
                // global clock only when a slot was found.
                int result = SetAnalogClock(info.ClockInfo.Info as CyClockInfo2DividedClk, info.AnalogSignal, divIdx);
                if (result == -1)
                {
                    CyPClkDistribution dist = m_clkBlk.ChipParams.ClockDistribution;
                    mpr.OutOfGlobalClocks(store, message, info.ClockInfo.Info.DisplayName, dist.UABClockCount, "Analog");
                }
                else
                {
                    // The returned slot number becomes the analog global clock number.
                    info.AnalogSignal.MakeAnalogGlobalClock(result);
                    CyPrintStyle.PrintIndent(rptWriter, ps);
                    rptWriter.WriteLine("Analog Clock {0}: Automatic-assigning  clock '{1}'. Fanout={2}, Signal={3}",
                                    result,
                                    info.ClockInfo.Info.DisplayName,
                                    info.AnalogSignal.NumTargets,
                                    info.AnalogSignal.Name.Value);
                }
            }

            // If there are no targets at all, it is an alignment-only clock. Add it to the alignment-only clocks so that
            // it will be included in regularly included in the divider setup/alignment code.
            if (info.FixedFunctionSignals.Count == 0 && info.DigitalSignal == null && info.AnalogSignal == null)
            {
                // A clock with no targets still takes a divider, and recording it here is what
                // gets it into the divider setup.
                SetAlignOnlyClock(info.ClockInfo.Info as CyClockInfo2DividedClk, divIdx);
                CyPrintStyle.PrintIndent(rptWriter, ps);
                rptWriter.WriteLine("Alignment-Only Clock: Automatic-assigning  clock '{0}'. Fanout=0", 
                                     info.ClockInfo.Info.DisplayName);
            }

        }

        /// <summary>
        /// Takes the lowest-numbered free UDB slot and routes the signal to the ClkUDB location
        /// with that index; returns the slot index, or -1 if none is free.
        /// </summary>
        private int SetDigitalClock(CyClockInfo2DividedClk info, CySignal clkSig, byte divIdx)
        {
            for (int i = 0; i < m_udb_clocks.Length; ++i)
            {
                if (!m_udb_clocks[i].IsUsed)
                {
                    m_udb_clocks[i].IsUsed = true;
                    m_udb_clocks[i].DivIdx = divIdx;
                    m_udb_clocks[i].Info = info;
                    m_clkBlk.SetSignal(clkSig, m_clkBlk.ClkUDB, i);
                    SetUdbClocksCnt++;
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Same first-free search as SetDigitalClock but over the UAB slots and ClkUAB, and without
        /// a usage counter.
        /// </summary>
        private int SetAnalogClock(CyClockInfo2DividedClk info, CySignal clkSig, byte divIdx)
        {
            for (int i = 0; i < m_uab_clocks.Length; ++i)
            {
                if (!m_uab_clocks[i].IsUsed)
                {
                    m_uab_clocks[i].IsUsed = true;
                    m_uab_clocks[i].DivIdx = divIdx;
                    m_uab_clocks[i].Info = info;
                    m_clkBlk.SetSignal(clkSig, m_clkBlk.ClkUAB, i);
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// clockIdx must be a valid index into m_ff_clocks; the slot is overwritten whether or not
        /// it was already in use.
        /// </summary>
        private void SetFFClock(CyClockInfo2DividedClk info, CySignal clkSig, int clockIdx, byte divIdx)
        {
            // even though this value isn't used, we need to set it because 
            // that's our flag that we've set this fixed function clock.
            int boundedClkIdx = clockIdx % m_ff_clocks.Length;
            m_ff_clocks[clockIdx].IsUsed = true;
            m_ff_clocks[clockIdx].DivIdx = divIdx;
            m_ff_clocks[clockIdx].Info = info;
            m_clkBlk.SetSignal(clkSig, m_clkBlk.ClkFF, clockIdx);
        }

        private void SetAlignOnlyClock(CyClockInfo2DividedClk info, byte divIdx)
        {
            // Since we don't match alignment-only clocks to similar alignment-only clocks, we don't really need
            // to load balance here, so we'll just start with the first in the list.
            for (int i = 0; i < m_align_only_clocks.Length; ++i)
            {
                // If every slot is taken, the clock is not recorded at all and gets no divider
                // setup.
                if (!m_align_only_clocks[i].IsUsed)
                {
                    m_align_only_clocks[i].IsUsed = true;
                    m_align_only_clocks[i].DivIdx = divIdx;
                    m_align_only_clocks[i].Info = info;
                    break;
                }
            }
        }

        /// <summary>
        /// Forces the cached setup; later calls do nothing because m_dividerEnables is then
        /// non-null.
        /// </summary>
        internal void SetupDividedClocks()
        {
            if (m_dividerEnables == null)
            {
                SetupDividedClockData();
            }
        }

        internal IEnumerable<KeyValuePair<CyRegister, byte[]>> GetDividerEnables()
        {
            if (m_dividerEnables == null)
            {
                SetupDividedClockData();
            }
            return m_dividerEnables;
        }

        /// <summary>
        /// Returns null until one of the setup entry points has run.
        /// </summary>
        internal IEnumerable<string> GetDividerRegisterWrites()
        {
            return m_dividerWrites;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so a define name that is already in cgDict
        /// raises an exception.
        /// </summary>
        public void GenerateHeader(Dictionary<string, string> cgDict)
        {
            m_clkBlk.GenerateDdftClkDefines(cgDict);
            if (m_dividerEnables == null)
            {
                SetupDividedClockData();
            }

            foreach (var p in m_headerDefines)
            {
                cgDict.Add(p.First, p.Second);
            }
        }

        /// <summary>
        /// The three lists are created before any early return, so a chip without hardware dividers
        /// still gets empty, non-null results and setup is not repeated.
        /// </summary>
        private void SetupDividedClockData()
        {
            m_dividerWrites = new List<string>();
            m_headerDefines = new List<CyPair<string, string>>();
            m_dividerEnables = new List<KeyValuePair<CyRegister, byte[]>>();

            var clocks = new List<CyPair<PeriClock, CyPClkDistribution.ClockType>>();
            // The order of these calls sets where each kind of slot falls in the list before the
            // reordering below.
            this.AddClocksToList(m_ff_clocks, CyPClkDistribution.ClockType.ClkFF, clocks);
            this.AddClocksToList(m_udb_clocks, CyPClkDistribution.ClockType.ClkUDB, clocks);
            this.AddClocksToList(m_uab_clocks, CyPClkDistribution.ClockType.Uab, clocks);
            this.AddClocksToList(m_align_only_clocks, CyPClkDistribution.ClockType.AlignOnlyClock, clocks);

            // Re-arrange clock order so that clways have an aligned clock configured after its parent.
            var rearrangedClocks = new List<CyPair<PeriClock, CyPClkDistribution.ClockType>>();
            var alignedClkIds = new List<string>();
            // Each pass moves every clock that is unaligned, or whose parent is already placed,
            // into rearrangedClocks. Example: if aligned A comes before its parent B, the first
            // pass places B and the second pass places A.
            while (clocks.Count > 0)
            {
                bool foundClock = false;
                for (int i = 0; i < clocks.Count;)
                {
                    var clk = clocks[i].First.Info;
                    if (!this.IsAligned(clk) || alignedClkIds.Contains(clk.AlignedClkID))
                    {
                        // Aligned clocks also record their own Id, so chains of alignments resolve
                        // one level per pass.
                        alignedClkIds.Add(clocks[i].First.Info.Id);
                        rearrangedClocks.Add(clocks[i]);
                        clocks.RemoveAt(i);
                        foundClock = true;
                    }
                    else
                    {
                        ++i;
                    }
                }

                // A pass with no progress means a cycle, or a parent that has no slot. The
                // remaining names, with the trailing ", " cut off, are reported, and those clocks
                // are left out of register configuration.
                if (!foundClock)
                {
                    CyApp app = CyApp.GetCurrentApp();
                    CyStsMsgMgr messages = CyFitter.DsFitMsgMgr;
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < clocks.Count; ++i)
                    {
                        sb.Append(clocks[i].First.Info.DisplayName).Append(", ");
                    }
                    mpr.CircularClockAlignment(messages, app.ExecutableName, sb.ToString(0, sb.Length - 2));
                    break;
                }
            }

            // Now configure registers for clocks
            this.ConfigureRegisters(rearrangedClocks);
        }

        /// <summary>
        /// Only slots with clock info are added, along with their kind; putting unaligned clocks at
        /// index 0 reverses their relative order.
        /// </summary>
        private void AddClocksToList(PeriClock[] clks, CyPClkDistribution.ClockType dist, List<CyPair<PeriClock, CyPClkDistribution.ClockType>> clocks)
        {
            foreach (var m in clks)
            {
                if (m.Info != null)
                {
                    var clk_type_pair = new CyPair<PeriClock, CyPClkDistribution.ClockType>(m, dist);
                    if (this.IsAligned(m.Info))
                    {
                        clocks.Add(clk_type_pair);
                    }
                    else
                    {
                        // Handle non-aligned clocks first 
                        // becuase their dividers need to be
                        // configured before the aligned divided clocks.
                        clocks.Insert(0, clk_type_pair);
                    }
                }
            }
        }

        /// <summary>
        /// Alignment to the empty string or to the peripheral root clock does not count as
        /// alignment.
        /// </summary>
        private bool IsAligned(CyClockInfo2DividedClk clk)
        {
            return (clk.AlignedClkID != string.Empty) && (clk.AlignedClkID != m_clkBlk.PeriClockRootClkId);
        }

        private void ConfigureRegisters(List<CyPair<PeriClock, CyPClkDistribution.ClockType>> clocks)
        {
            // NOTE This method must not be called more than once per instance of this class.
            // The transient data will be corrupted on a second call.
            var device = ((m_clkBlk.ChipParams)).Device;

            // Do not bother going through the rest of this logic if there are no HW dividers and
            // thus no HW divider or clock configuration is necessary, only aligned (divider 0) clocks.
            if (device.IpBlocks.GetIPBlockInfo(@"m0s8peri").HwCount == 0)
            {
                // With no hardware peripheral divider block, nothing is emitted and the lists stay
                // empty.
                return;
            }

            // Every register and field is looked up by name in the PERI block of the device
            // register map.
            CyPClkDistribution dist = m_clkBlk.ChipParams.ClockDistribution;
            CyBlockRegMap regmap = m_clkBlk.ChipParams.Device.RegisterMap;
            var pinst = regmap.GetBlockByName(@"PERI");
            var clkCmd = pinst.GetRegisterByName(@"DIV_CMD");
            CyRegField clkEnField = clkCmd.GetFieldByName(@"ENABLE");
            // dictionary to track integer div idx and div type by clock id
            var clkDivIdx = new Dictionary<string, CyPair<byte, byte>>();

            // Iterate over all of the generated dividers and configure registers.
            for (int i = 0; i < clocks.Count; i++)
            {
                // The clkDivIdx dictionary maps a clock Id to the local index and type of its
                // divider, so children can point their PA fields at the parent's divider.
                var clkRec = clocks [i];
                var clk = clkRec.First;
                if (clkRec.First.Info == null)
                   continue;

                // The integer ratio of the clock.
                var divratio = clk.Info.Divider;

                var clkType = clkRec.Second;
                var divider = dist.Dividers [clk.DivIdx];
                var divreg = divider.Register;
                var divLocalIdx = GetDividerLocalIdx(divreg);
                string clkreg = string.Empty;

                // Finds the slot's position by reference comparison within its array, then asks
                // the distribution for that slot's control register; alignment-only clocks have no
                // array and keep an empty register name.
                CyPeriClockBlock.PeriClock[] clkArr = null;
                if (clkType == CyPClkDistribution.ClockType.Uab)
                    clkArr = this.m_uab_clocks;
                else if (clkType == CyPClkDistribution.ClockType.ClkUDB)
                    clkArr = this.m_udb_clocks;
                else if (clkType == CyPClkDistribution.ClockType.ClkFF)
                    clkArr = this.m_ff_clocks;

                if (clkArr != null)
                {
                    for (int j = 0; j < clkArr.Length; ++j)
                    {
                        if (clkArr[j] == clk)
                        {
                            clkreg = dist.GetClockLocationInfo(clkType, j).Register;
                            break;
                        }
                    }
                }

                var divCmdReg = pinst.GetRegisterByName(divreg);
                var clkCtlReg = clkType == CyPClkDistribution.ClockType.AlignOnlyClock ? null : pinst.GetRegisterByName(clkreg);
                uint value;

                // This is the default set of values for PRA_DIV and PRA_TYPE, in which they make no change.
                byte paDivLocalIdx = 63;
                // Defaults for clocks that are not aligned.
                byte paDivType = 3;

                // Check if our divider is aligned to another divider, and if so get the data for that
                // divider and record it in the PA_DIV and PA_TYPE divider fields.
                if (IsAligned(clk.Info))
                {
                    // The reordering puts a parent before its children, so its entry is normally
                    // already present; a lookup for a missing Id throws KeyNotFoundException.
                    var paData = clkDivIdx[clk.Info.AlignedClkID];
                    paDivLocalIdx = paData.First;
                    paDivType = paData.Second;
                }

                var divType = GetPeriDividerRegType(divider.Register);
                
                // Configure the appropriate clock's ctl register to have the derived-from divider for its source.
                if (clkCtlReg != null)
                {
                    // Both fields are written into a fresh value starting from 0, so the control
                    // word holds only the divider selection.
                    value = clkCtlReg.SetField(0, clkCtlReg.GetFieldByName(@"SEL_DIV"), divLocalIdx);
                    value = clkCtlReg.SetField(value, clkCtlReg.GetFieldByName(@"SEL_TYPE"), divType);

                    this.m_dividerEnables.Add(
                        new KeyValuePair<CyRegister, byte[]>(clkCtlReg, BitConverter.GetBytes(value)));
                }
                else if (clkType != CyPClkDistribution.ClockType.AlignOnlyClock)
                {
                    // A routed slot whose control register name is not found is reported as an
                    // internal error, and only its control write is skipped.
                    var app = CyApp.Current;
                    pft.InternalError(CyFitter.DsFitMsgMgr, app.ExecutableName, string.Format("Register not found: \"{0}\"", clkreg));
                }

                // A clock that fills several slots shares one divider, so its divider writes and
                // defines are emitted once while each slot gets its own control-register enable.
                if (!clkDivIdx.ContainsKey(clk.Info.Id))
                {
                    var divDefineBase = clk.Info.CreateAPIPrefixWithInstanceName();
                    // Remember the data of this divider to be used when aligning other dividers to it.
                    clkDivIdx.Add(clk.Info.Id, new CyPair<byte, byte>(divLocalIdx, divType));

                    // The divider is enabled at reset only if the clock is both enabled and set to
                    // start on reset.
                    bool enable = clk.Info.Enabled && clk.Info.StartOnReset;

                    uint cmdValue = clkCmd.SetField(0, clkCmd.GetFieldByName(@"SEL_DIV"), divLocalIdx);
                    cmdValue = clkCmd.SetField(cmdValue, clkCmd.GetFieldByName(@"SEL_TYPE"), divType);
                    cmdValue = clkCmd.SetField(cmdValue, clkCmd.GetFieldByName(@"PA_SEL_DIV"), paDivLocalIdx);
                    cmdValue = clkCmd.SetField(cmdValue, clkCmd.GetFieldByName(@"PA_SEL_TYPE"), paDivType);
                    cmdValue = clkCmd.SetField(cmdValue, clkEnField, enable ? (uint)1: (uint)0);

                    // The field name comes from the bit width, so 16 integer bits selects
                    // "INT16_DIV", and the stored value is the ratio minus one, so divide-by-4
                    // writes 3.
                    value = divCmdReg.SetField(0, divCmdReg.GetFieldByName($"INT{divider.IntegerDividerBits}_DIV"), divratio - 1);
                    // Only dividers with fractional bits get a numerator and a __FRAC_MASK define.
                    if (divider.FractionalDividerBits > 0)
                    {                        
                        var frDivField = divCmdReg.GetFieldByName($"FRAC{divider.FractionalDividerBits}_DIV");
                        value = divCmdReg.SetField(value, frDivField, clk.Info.FractDividerNumerator);

                        m_headerDefines.Add(new CyPair<string, string>(divDefineBase + "__FRAC_MASK", string.Format("0x{0:X8}u", frDivField.Mask)));                        
                    }

                    // The divider value is written before the command register, so the ratio is
                    // set when the command acts on the divider.
                    m_dividerWrites.Add(string.Format("CY_SET_REG32((void *){0}, 0x{1:X8}u);", divCmdReg.ShortDefineAddress, value));
                    m_dividerWrites.Add(string.Format("CY_SET_REG32((void *){0}, 0x{1:X8}u);", clkCmd.ShortDefineAddress, cmdValue));

                    // The wait loop polls the command register until the ENABLE bit reads clear.
                    if (enable && IsAligned(clk.Info))
                    {
                        // if this is an aligned clock, we need to wait for it to start according to its parent
                        // as the parent wasn't running when we enabled the divider
                        m_dividerWrites.Add(string.Format("while (CY_GET_REG32((void *){0}) & 0x{1:X8}u); /* Wait for alignment */", clkCmd.ShortDefineAddress, clkEnField.Mask));
                    }

                    if (clkCtlReg != null)
                    {
                        this.m_headerDefines.Add(new CyPair<string, string>(
                            divDefineBase + "__CTRL_REGISTER", clkCtlReg.ShortDefineAddress));
                    }
                    this.m_headerDefines.Add(new CyPair<string, string>(
                        divDefineBase + "__DIV_REGISTER", divCmdReg.ShortDefineAddress));

                    // Example: local index 5 of type 1 gives 5 | (1 << 6) = 69, written as
                    // 0x00000045u.
                    byte divId = MakeDivId(divLocalIdx, divType);
                    this.m_headerDefines.Add(new CyPair<string, string>(
                        divDefineBase + "__DIV_ID", string.Format("0x{0:X8}u", divId)));

                    // Packed the same way as the private MakeDivId overload, using the parent's
                    // index and type.
                    byte paDivId = (byte)(paDivLocalIdx | (paDivType << 6));

                    
                    this.m_headerDefines.Add(new CyPair<string, string>(
                        divDefineBase + "__PA_DIV_ID", string.Format("0x{0:X8}u", paDivId)));
                }
            }
        }

        /// <summary>
        /// Looks up the slot for a fixed-function, UAB or UDB clock type and returns its packed
        /// divider id, or -1 for any other type; idx must be within that slot array.
        /// </summary>
        internal int MakeDivId(CyPClkDistribution.ClockType clkType, int idx)
        {
            PeriClock clk = null;
            switch (clkType)
            {
                case CyPClkDistribution.ClockType.ClkFF:
                    clk = this.FFClocks[idx] as PeriClock;
                    break;
                case CyPClkDistribution.ClockType.Uab:
                    clk = this.UabClocks[idx] as PeriClock;
                    break;
                case CyPClkDistribution.ClockType.ClkUDB:
                    clk = this.UdbClocks[idx] as PeriClock;
                    break;
            }

            // Any slot of these types yields an id even when unused, and an unused slot reports
            // divider 0 because DivIdx defaults to 0.
            if (clk != null)
            {
                var divider = m_clkBlk.ChipParams.ClockDistribution.Dividers[clk.DivIdx];
                var divreg = divider.Register;
                byte divLocalIdx = GetDividerLocalIdx(divreg);
                var divType = GetPeriDividerRegType(divreg);

                return MakeDivId(divLocalIdx, divType);
            }

            return -1;
        }

        /// <summary>
        /// Reads the trailing number after "_CTL", so "DIV_16_CTL3" gives 3; a name without that
        /// suffix gives 0.
        /// </summary>
        private static byte GetDividerLocalIdx(string dividerRegName)
        {
            var match = Regex.Match(dividerRegName, @"_CTL(\d+)$");
            byte divLocalIdx = match.Success ? byte.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : (byte)0;
            return divLocalIdx;
        }

        /// <summary>
        /// Low six bits hold the local index and the type sits above them, so the index must be
        /// below 64 to keep the two apart.
        /// </summary>
        private static byte MakeDivId(byte dividerLocalIdx, byte divType)
        {
            byte divId = (byte)(dividerLocalIdx | (divType << 6));
            return divId;
        }

        /// <summary>
        /// Strips from the last underscore, so "DIV_16_5_CTL2" becomes "DIV_16_5" and returns 2;
        /// unknown prefixes return 0, and a name with no underscore makes Substring throw.
        /// </summary>
        static byte GetPeriDividerRegType(string regName)
        {
            string dividerTypeName = regName.Substring(0, regName.LastIndexOf('_'));
            switch (dividerTypeName)
            {
                case "DIV_8":
                    return 0;
                case "DIV_16":
                    return 1;
                case "DIV_16_5":
                    return 2;
                case "DIV_24_5":
                    return 3;
                default:
                    return 0;
            }
        }

    }
}
