/*
 * Allocates the chip's hardware clock dividers and global clock lines to divided clocks, then
 * turns that allocation into register settings and header defines. The constructor builds banks of
 * three dividers from the chip's clock distribution, with fractional banks placed last, and one
 * routing slot per fixed-function, UDB and UAB global clock. AssignClock puts a whole clock chain
 * into one bank, cascading each clock from the one before it. AssignGlobalClock then binds the
 * chain's signals to free global slots and records the bank and divider each slot uses.
 * SetupDividedClocks, GetDividerEnables and GenerateHeader only read this state, so they give a
 * meaningful result only after assignment.
 */
using System;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using System.Text;

using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [Guid("438E0CA8-048E-4b78-8CE5-BB1F74B4135F")]

    //-----------------------------------------------------------------
    // CLASS: CyM0S8SrssClockBlockCell
    // CyM0S8SrssClockBlockCell implements the clock block portion of the the clockgen+clockblk SRSS FFB
    //-----------------------------------------------------------------
    [CyTypeMapper]
    [CySerializable(1)]
    internal class CyM0S8SrssClockBlockCell : CyM0S8ClockBlockCell
    {
        #region Constructors
        /// <summary>
        /// The constructor for a cell with no UDB blocks.
        /// </summary>
        /// <param name="design">The DralaLix that will house the CyArchCell object.</param>
        /// <param name="name">The name of the cell.</param>
        public CyM0S8SrssClockBlockCell(DralaLix design, CyName name,
                                CyM0S8ClockGenBlockCell clkGen)
            : base(design, name, clkGen)
        {
            // For M0S8, the only clock distribution support in M0S8 ES2 and on.
            CyPClkDistribution distrib = (Chip as CyPkChip).Params.ClockDistribution;
            // Each divider entry in the distribution becomes one ClkDivBank, so the bank count
            // equals divs.Count.
            var divs = distrib.Dividers;

            // Only the count of fractional entries is kept, not which entries they were. The banks
            // are then marked fractional by position.
            m_fractDividers = 0;
            foreach (var cDiv in divs)
            {
                if (cDiv.FractionalDividerBits > 0)
                    m_fractDividers++;
            }

            m_divBanks = new ClkDivBank[divs.Count];
            for (int x = 0; x < m_divBanks.Length; x++)
            {
                // The last m_fractDividers banks are made fractional. For example, with 5 dividers
                // of which 2 are fractional, banks 3 and 4 are fractional because x >= 5 - 2.
                m_divBanks[x] = new ClkDivBank(x >= m_divBanks.Length - m_fractDividers);
            }

            // Initialize references to divided clock routing structures.
            m_ff_clocks = new SrssClock[distrib.FFClockCount];
            // Every slot starts unused with row and column 0. SetClkSrc writes unused slots as
            // DIVIDER_ABC 0.
            for (int x = 0; x < distrib.FFClockCount; x++)
                m_ff_clocks[x] = new SrssClock();

            // UDB slots are filled first-free by SetDigitalClock, and the base class reads them
            // through UdbClocks.
            m_udb_clocks = new SrssClock[distrib.UDBClockCount];
            for (int x = 0; x < distrib.UDBClockCount; x++)
                m_udb_clocks[x] = new SrssClock();

            // This array is only created here and handed to the base class through UdbTmpClocks.
            m_tmp_udb_clocks = new SrssClock[distrib.UDBClockCount];
            for (int x = 0; x < distrib.UDBClockCount; x++)
                m_tmp_udb_clocks[x] = new SrssClock();

            // UAB slots are filled first-free by SetAnalogClock.
            m_uab_clocks = new SrssClock[distrib.UABClockCount];
            for (int x = 0; x < distrib.UABClockCount; x++)
                m_uab_clocks[x] = new SrssClock();
        }
        #endregion

        #region Serialization Constructors
        /// <summary>
        /// Constructor used when one cell needs to access another when serializing.
        /// </summary>
        protected CyM0S8SrssClockBlockCell(CyArchiver ar)
            : base(ar)
        {
            // Empty since there is nothing that cell needs stored that isn't handled by the base classes
        }
        #endregion

        /// <summary>
        /// Maps a divider's column index in a bank (0, 1, 2) to the letter used in register and
        /// field names. GenerateHeader relies on this order.
        /// </summary>
        private enum DividerSuffix
        {
            A,
            B,
            C
        }

        #region SrssClock Class

        /// <summary>
        /// This class type is used to directly store information about what routing resources this cell needs.
        /// This should be very basic structure and not existentially contain extra items the cell doesn't need.
        /// </summary>
        [CyTypeMapper]
        [CySerializable(1)]
        [Guid("46680915-6789-4e24-AD13-FEE9426B0E99")]
        private class SrssClock : ICyM0S8GlobalClock
        {
            /// <summary>
            /// DivRowIdx is the bank index, and DivColIdx is the divider's column inside that bank
            /// (0 to 2).
            /// </summary>
            public int DivRowIdx { get; set; }
            public int DivColIdx { get; set; }
            public bool IsUsed { get; set; }
            /// <summary>
            /// Info is not serialized, so only the indexes and the IsUsed flag persist.
            /// </summary>
            [CyNonSerializable]
            private CyClockInfo2DividedClk m_info;

            public CyClockInfo2DividedClk Info { get { return m_info; } set { m_info = value; } }

            public SrssClock()
            {
                IsUsed = false;
            }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            protected SrssClock(CyArchiver ar)
            {
                CyDebug.SuppressUnused(ar);
            }
        }

        #endregion

        #region ClockDivBank Class

        /// <summary>
        /// Three dividers that can cascade into each other. The bank tracks which clocks it holds
        /// and the column of each clock's last divider.
        /// </summary>
        [CyTypeMapper]
        [CySerializable(1)]
        [Guid("EC61193A-6651-4db3-9B9D-922B1ED515C2")]
        private class ClkDivBank
        {
            /// <summary>
            /// One divider slot: IsUsed marks it taken, UsePrev means it is fed by the previous
            /// column, and Value is the raw divide value.
            /// </summary>
            [CyTypeMapper]
            [CySerializable(1)]
            [Guid("55DCB957-0EC6-4a0f-A506-FE36EF4A7165")]
            public class ClockDivider
            {
                [CyNonSerializable]
                private ICyHobtoClockInfoQuery m_info;

                public ClockDivider()
                {
                    IsUsed = false;
                    UsePrev = false;
                    Value = 0;
                }

                [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
                protected ClockDivider(CyArchiver ar)
                {
                    CyDebug.SuppressUnused(ar);
                }

                [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
                public bool IsUsed { get; set; }
                public bool UsePrev { get; set; }
                public uint Value { get; set; }

                public ICyHobtoClockInfoQuery Info { get { return m_info; } set { m_info = value; } }
            }

            /// <summary>
            /// Used for every slot of a fractional bank, so casting any slot in such a bank to this
            /// type succeeds.
            /// </summary>
            [CyTypeMapper]
            [CySerializable(1)]
            [Guid("C704EF5F-61DA-40a5-AC36-75ED523EE4E8")]
            public class FractionalClockDivider : ClockDivider
            {
                public FractionalClockDivider()
                    : base()
                {
                }

                [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
                protected FractionalClockDivider(CyArchiver ar)
                {
                    CyDebug.SuppressUnused(ar);
                }

                public byte FractionalDivideValue { get; set; }
            }

            /// <summary>
            /// Column indexes 0 to 2 line up with DividerSuffix A to C.
            /// </summary>
            private const int DIVS_PER_BANK = 3;
            public readonly bool SupportsFractional;

            /// <summary>
            /// m_clocks maps each placed clock to the column of its last divider. AddClockToBank
            /// uses it to chain a follower clock, and the enable and header code use it to find
            /// that last column.
            /// </summary>
            [CyNonSerializable]
            private CyDictionary<CyHobtoClockInfo, int> m_clocks;

            ClockDivider[] m_divs = new ClockDivider[DIVS_PER_BANK];

            /// <summary>
            /// Slots are filled from column 0 upward, so the next free column is always
            /// DIVS_PER_BANK - DivsFree.
            /// </summary>
            public ClkDivBank(bool supportsFractional)
            {
                SupportsFractional = supportsFractional;

                for(int x=0; x<DIVS_PER_BANK; x++)
                {
                    m_divs[x] = supportsFractional ? new FractionalClockDivider() : new ClockDivider();
                }

                DivsFree = DIVS_PER_BANK;
                m_clocks = new CyDictionary<CyHobtoClockInfo, int>();
            }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            protected ClkDivBank(CyArchiver ar)
            {
                CyDebug.SuppressUnused(ar);
            }

            public CyDictionary<CyHobtoClockInfo, int> Clocks
            {
                get
                {
                    return m_clocks;
                }
            }

            /// <summary>
            /// Returns the column of the clock's last divider, or -1 when the bank lacks room or
            /// srcClock is not in this bank. Example: in an empty bank, a two-divider clock with no
            /// source gets columns 0 and 1, column 1 gets UsePrev, DivsFree drops to 1, and the
            /// method returns 1.
            /// </summary>
            public int  AddClockToBank(CyHobtoClockInfo clock, CyHobtoClockInfo srcClock)
            {
                // Rejects a clock before any state changes, so a failed call leaves the bank
                // untouched.
                if(DivsFree < clock.NumDividersUsed)
                    return -1;

                int  ret;
                if(srcClock != null)
                {
                    if(!m_clocks.ContainsKey(srcClock))
                        return -1;

                    // A chained clock starts right after its source's last divider, and that first
                    // divider is marked to take its input from the previous column. For example, a
                    // source ending at column 1 places the follower at column 2.
                    ret = m_clocks[srcClock] + 1 ;
                    m_divs[ret].UsePrev = true;
                }
                else
                {
                    ret = DIVS_PER_BANK - DivsFree;
                }

                // The extra dividers of a multi-divider clock each cascade from the column before
                // them.
                if(clock.NumDividersUsed > 1)
                {
                    for(int x=ret + 1; x<ret + clock.NumDividersUsed; x++)
                    {
                        m_divs[x].UsePrev = true;
                    }
                }

                // The fractional numerator goes only on the clock's first divider. The cast
                // requires this bank to be a fractional one.
                if(clock.FractDividerInUse)
                {
                    int idx = ret;
                    ((FractionalClockDivider)m_divs[idx++]).FractionalDivideValue = (byte)clock.FractDividerNumerator;
                }

                // One slot is filled per value in clock.Dividers, and DivsFree drops by the same
                // amount.
                foreach(var d in clock.Dividers)
                {
                    m_divs[ret].IsUsed = true;
                    m_divs[ret].Value = d;
                    m_divs[ret].Info = clock;
                    ret++;
                    DivsFree--;
                }

                // Storing the last column lets a following clock in the chain start at the next
                // column.
                m_clocks[clock] = ret - 1;

                return ret - 1 ;
            }

            /// <summary>
            /// Counts unfilled columns. It only ever goes down, because nothing in this class
            /// releases a divider.
            /// </summary>
            public int DivsFree { get; private set; }

            public IEnumerable<ClockDivider> Dividers { get { return m_divs; } }
        }
        #endregion

        #region Clocking Methods
        protected override ICyM0S8GlobalClock[] FFClocks
        {
            get
            {
                return m_ff_clocks;
            }
        }

        protected override ICyM0S8GlobalClock[] UdbClocks
        {
            get
            {
                return m_udb_clocks;
            }
        }

        protected override ICyM0S8GlobalClock[] UabClocks
        {
            get
            {
                return m_uab_clocks;
            }
        }

        protected override ICyM0S8GlobalClock[] UdbTmpClocks
        {
            get
            {
                return m_tmp_udb_clocks;
            }
        }

        /// <summary>
        /// Number of UDB slots taken so far. It is raised only by SetDigitalClock.
        /// </summary>
        protected override int SetUdbClocksCnt
        {
            get { return m_setUdbClocksCnt; }
        }

        /// <summary>
        /// This method returns true if all the sources are from the registered clocks;
        /// </summary>
        public override bool AssignClock(List<CyM0S8ClockSignalInfo> clkChain, CyPkDesignMapped mappedDesign, TextWriter rptWriter)
        {
            // The whole chain must fit in one bank, so the dividers of all its clocks are summed.
            // If any clock in the chain is fractional, the whole chain needs a fractional bank.
            int numDividersInChain = 0;
            bool isFraction = false;
            CyHobtoClockInfo info;

            foreach (var clkInfo in clkChain)
            {
                info = (CyHobtoClockInfo)clkInfo.ClockInfo.Info;
                numDividersInChain += info.NumDividersUsed;
                isFraction |= info.FractDividerInUse;
            }

            int last, end, dir;
            if (isFraction)
            {
                // A fractional chain searches downward over only the fractional banks. With 5
                // banks of which 2 are fractional, last=4 and end=2, so banks 4 and 3 are tried.
                last = m_divBanks.Length - 1;
                end = last - m_fractDividers;
                dir = -1;
            }
            else
            {
                // An integer chain searches upward over every bank, the fractional ones included.
                last = 0;
                end = m_divBanks.Length;
                dir = 1;
            }
            bool bankSucceed = false;
            for (int bank = last; bank != end; bank += dir)
            {
                ClkDivBank divBank = m_divBanks[bank];
                // Only the first bank with enough free dividers is used. If none has room, nothing
                // is allocated.
                if (divBank.DivsFree >= numDividersInChain)
                {
                    // The first clock in the chain is placed with no source. Each later clock is
                    // placed with the one before it as its source, so the clocks cascade in list
                    // order.
                    CyHobtoClockInfo srcClock = null;
                    foreach (CyM0S8ClockSignalInfo clkInfo in clkChain)
                    {
                        int divIdx = divBank.AddClockToBank((CyHobtoClockInfo)clkInfo.ClockInfo.Info, srcClock);

                        // A clock with no analog, digital or fixed-function consumer still holds
                        // dividers, but it gets no global clock slot.
                        if (clkInfo.AnalogSignal != null || clkInfo.DigitalSignal != null || clkInfo.FixedFunctionSignals.Count > 0)
                        {
                            if(isFraction) VerifyTargetsValidForFractionalDivider(clkInfo);
                            AssignGlobalClock(mappedDesign, clkInfo, rptWriter, bank, divIdx);
                        }

                        // The next clock in the chain cascades from this one.
                        srcClock = (CyHobtoClockInfo)clkInfo.ClockInfo.Info;
                    }

                    bankSucceed = true;
                    break;  //Jump out of the loop
                }
            }

            // Reports the failure once, naming the chain's first clock and that clock's own
            // divider count, not the chain total.
            if (!bankSucceed)
                mpr.OutOfClockDividers(CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName,
                    clkChain[0].ClockInfo.Info.DisplayName, ((ICyHobtoClockInfoQuery) clkChain[0].ClockInfo.Info).NumDividersUsed);

            return bankSucceed;
        }

        /// <summary>
        /// Writes the select register of every FF, UDB and UAB slot, used or not. The temporary UDB
        /// slots are not written here.
        /// </summary>
        protected override void SetupDividedClocks(List<KeyValuePair<CyRegister, byte[]>> orderedSettings)
        {
            // PSoC 4 Gen4 devices have a separate select register series for each clock kind, each
            // numbered from 00.
            if (CyDcUtils.IsPSoC4Gen4(Chip.DeviceNode))
            {
                SetClkSrc(orderedSettings, m_ff_clocks, "CLK_FFSEL", 0);
                SetClkSrc(orderedSettings, m_udb_clocks, "CLK_UDBSEL", 0);
                SetClkSrc(orderedSettings, m_uab_clocks, "CLK_UABSEL", 0);
            }
            else
            {
                // Setup clock sources
                SetClkSrc(orderedSettings, m_ff_clocks, "CLK_SELECT", 0);
                // On other devices one CLK_SELECT series holds FF, then UDB, then UAB slots. For
                // example, with 4 FF and 8 UDB slots, UDB slot 0 is CLK_SELECT04 and UAB slot 0 is
                // CLK_SELECT12.
                SetClkSrc(orderedSettings, m_udb_clocks, "CLK_SELECT", m_ff_clocks.Length);
                SetClkSrc(orderedSettings, m_uab_clocks, "CLK_SELECT", m_ff_clocks.Length + m_udb_clocks.Length);
            }
        }
        #endregion

        /// <summary>
        /// Builds one register value per divider in every bank, including unused dividers, which
        /// get zero enable and divide fields.
        /// </summary>
        protected override IEnumerable<KeyValuePair<CyRegister, byte[]>> GetDividerEnables()
        {
            var ret = new List<KeyValuePair<CyRegister, byte[]>>();
            int numFractsUsed = 0;
            int numIntegersUsed = 0;
            for (int x = 0; x < m_divBanks.Length; x++)
            {
                var divBank = m_divBanks[x];

                // The suffix letter walks A, B, C with the column, and it selects both the
                // register name and the field names.
                char suffix = 'A';
                foreach (var div in divBank.Dividers)
                {
                    // Integer and fractional banks are numbered separately from 00, counting only
                    // banks of the same kind seen so far. For example, with 3 integer banks, bank
                    // 3 gives CLK_DIVIDER_FRAC_A00.
                    var regName = divBank.SupportsFractional ? "CLK_DIVIDER_FRAC_" + suffix + numFractsUsed.ToString("D2") :
                        "CLK_DIVIDER_" + suffix + numIntegersUsed.ToString("D2");
                    
                    var clkReg = (CyRegister)(Design.Chip as CyPkChip).Params.Device.RegisterMap.GetElementByFullName(regName);

                    byte enable = 0;
                    if(div.Info != null)
                    {
                        // A divider is enabled if its clock starts on reset. It is also enabled if
                        // its clock spans several dividers and this is not the clock's last column
                        // (suffix - 65 turns 'A' into 0).
                        if(div.Info.StartOnReset)
                            enable = 1;
                        else if (div.Info.NumDividersUsed > 1 && divBank.Clocks[(CyHobtoClockInfo)div.Info]!=suffix-65)
                            enable = 1;                        
                    }
                    uint val = clkReg.SetField(0, clkReg.GetFieldByName("ENABLE_" + suffix), enable);

                    // The hardware field holds the divide value minus one, so a value of 4 is
                    // written as 3. A value of 0 stays 0 so that it cannot wrap.
                    ushort denom = div.Value == 0 ? (ushort)0 : (ushort) (div.Value - 1);
                    val = clkReg.SetField(val, clkReg.GetFieldByName("DIVIDER_" + suffix), denom);

                    if(divBank.SupportsFractional)
                    {
                        var fracDiv = (ClkDivBank.FractionalClockDivider)div;
                        var fracValue = fracDiv.FractionalDivideValue;
                        val = clkReg.SetField(val, clkReg.GetFieldByName("FRAC_" + suffix), fracValue);
                    }

                    // Column A has no previous divider, so only B and C get a CASCADE_A_B or
                    // CASCADE_B_C bit, taken from UsePrev.
                    if(suffix != 'A')
                    {
                        var cascadeFieldName = "CASCADE_" + ((char)(suffix - 1)) + "_" + suffix;
                        val = clkReg.SetField(val, clkReg.GetFieldByName(cascadeFieldName), (byte)(div.UsePrev ? 1 : 0));
                    }
                    // The 32-bit value is stored as four bytes in the platform's byte order.
                    ret.Add(new KeyValuePair<CyRegister,byte[]>(clkReg, BitConverter.GetBytes(val)));
                    suffix++;
                }
                // The counter is raised after the bank's dividers, so all three dividers of a bank
                // share one register number.
                if(divBank.SupportsFractional)
                    numFractsUsed++;
                else
                    numIntegersUsed++;
            }
            
            return ret;
        }

        /// <summary>
        /// Adds defines for every clock placed in a bank, keyed by the clock's API prefix.
        /// Dictionary.Add throws if a key already exists in cgDict.
        /// </summary>
        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            var chipParams = ((CyM0S8Chip)Design.Chip).Params;
            var regMap = chipParams.Device.RegisterMap;
            var clkInst = (CyBlockInst) regMap.GetElementByFullName("CLK");

            GenerateDdftClkDefines(cgDict);

            // Fractional banks sit after the integer ones, so bankIdx - integerDividers gives the
            // fractional register number. With 3 integer banks, bank 4 maps to 01, matching
            // GetDividerEnables.
            int integerDividers = chipParams.ClockDistribution.Dividers.Count - m_fractDividers;
            for(int bankIdx = 0; bankIdx < m_divBanks.Length; bankIdx++)
            {
                // entry.Value is the column of the clock's last divider, so the defines point at
                // the divider that feeds the clock's output.
                foreach(var entry in m_divBanks[bankIdx].Clocks)
                {
                    var apiPrefix = entry.Key.CreateAPIPrefixWithInstanceName();
                    var suffix = ((DividerSuffix) entry.Value).ToString();
                    string regSuffix;
                    CyRegister reg;
                    if(m_divBanks[bankIdx].SupportsFractional)
                    {
                        // Only fractional banks also get a __FRAC_MASK define.
                        regSuffix = (bankIdx - integerDividers).ToString("D2");
                        reg = (CyRegister)clkInst.GetRegisterByName("DIVIDER_FRAC_" + suffix + regSuffix);
                        var fracField = reg.GetFieldByName("FRAC_" + suffix);
                        cgDict.Add(apiPrefix + "__FRAC_MASK", string.Format("0x{0:X8}u", fracField.Mask));
                    }
                    else
                    {
                        // Integer banks use the bank index directly as the register number.
                        regSuffix = bankIdx.ToString("D2");
                        reg = (CyRegister)clkInst.GetRegisterByName("DIVIDER_" + suffix + regSuffix);
                    }

                    var enableField = reg.GetFieldByName("ENABLE_" + suffix);
                    var divField = reg.GetFieldByName("DIVIDER_" + suffix);

                    // __ENABLE repeats the register address and __MASK repeats the enable mask, so
                    // both names are available.
                    cgDict.Add(apiPrefix + "__REGISTER", reg.ShortDefineAddress);
                    cgDict.Add(apiPrefix + "__ENABLE_MASK", string.Format("0x{0:X8}u", enableField.Mask));
                    cgDict.Add(apiPrefix + "__DIVIDER_MASK", string.Format("0x{0:X8}u", divField.Mask));
                    cgDict.Add(apiPrefix + "__ENABLE", reg.ShortDefineAddress);
                    cgDict.Add(apiPrefix + "__MASK", string.Format("0x{0:X8}u", enableField.Mask));
                }
            }
        }

        #region private Methods
        /// <summary>
        /// A helper method used to take a clock and then set aside global clock indexes to use it
        /// </summary>
        /// <param name="info">Information about what the clock is to be used for</param>
        private void AssignGlobalClock(CyPkDesignMapped mappedDesign, CyM0S8ClockSignalInfo info, TextWriter rptWriter, int bankIdx, int divIdx)
        {
            CyApp app = CyApp.GetCurrentApp();
            CyStsMsgMgr msgMgr = CyFitter.DsFitMsgMgr;
            string exeName = app.ExecutableName;

            // Clock sources for fixedfunction clocks must be 3 signals that share the same divider and have
            //  consecutive global clock indexes, even if they are not being consumed.
            CyPrintStyle style = new CyPrintStyle();
            style.IncrIndent();
            // Each entry's key is the fixed-function clock index, which picks both the FF slot and
            // the global clock index given to the signal.
            foreach (KeyValuePair<int, CySignal> tupleNumsigs in info.FixedFunctionSignals)
            {
                SetFFClock(info.ClockInfo.Info as CyClockInfo2DividedClk, tupleNumsigs.Value, tupleNumsigs.Key, bankIdx, divIdx);
                tupleNumsigs.Value.MakeFFGlobalClock(tupleNumsigs.Key);
                CyPrintStyle.PrintIndent(rptWriter, style);
                rptWriter.WriteLine("Fixed Function Clock {0}: Automatic-assigning  clock '{1}'. Signal={2}", tupleNumsigs.Key, info.ClockInfo.Info.DisplayName, tupleNumsigs.Value.Name.Value);
            }
            // A digital consumer is not tied to the UDB clock line directly. A new uniquely named
            // routed signal is created and linked to the clock-gen cell, and that intermediate
            // signal is placed on the UDB line.
            if (info.DigitalSignal != null)
            {
                // Create a new intermediate signal to act as input into UDB clock line
                CyName name = mappedDesign.NameMgr.GetUniqueName("dclk_to_genclk");
                CySignal intermediateClock = mappedDesign.SigMgr.Create(name, CySignalType.ROUTED);
                ClockGenBlockCell.HookUpClockSigs(intermediateClock, info.DigitalSignal, info.ClockInfo.Info as CyHobtoClockInfo);

                var clkIdx = SetDigitalClock(info.ClockInfo.Info as CyClockInfo2DividedClk, intermediateClock, bankIdx, divIdx);
                // -1 means every UDB slot is taken. An error is reported, and the intermediate
                // signal stays without a slot.
                if (clkIdx == -1)
                {
                    CyPClkDistribution distrib = ((CyM0S8Chip)Design.Chip).Params.ClockDistribution;
                    mpr.OutOfGlobalClocks(msgMgr, exeName, info.ClockInfo.Info.DisplayName,
                        distrib.UDBClockCount, "Digital");
                }
                else
                {
                    CyPrintStyle.PrintIndent(rptWriter, style);
                    rptWriter.WriteLine("Digital Clock {0}: Automatic-assigning  clock '{1}'. Fanout={2}, Signal={3}", clkIdx, info.ClockInfo.Info.DisplayName,
                                        info.DigitalSignal.NumTargets, info.DigitalSignal.Name.Value);
                }
            }
            if (info.AnalogSignal != null)
            {
                // Unlike the digital path, the analog signal itself is placed on the UAB line and
                // then marked as an analog global clock with that index.
                int clkIdx = SetAnalogClock(info.ClockInfo.Info as CyClockInfo2DividedClk, info.AnalogSignal, bankIdx, divIdx);
                if (clkIdx == -1)
                {
                    CyPClkDistribution distrib = ((CyM0S8Chip)Design.Chip).Params.ClockDistribution;
                    mpr.OutOfGlobalClocks(msgMgr, exeName, info.ClockInfo.Info.DisplayName,
                        distrib.UABClockCount, "Analog");
                    // Stops before marking the signal as a global clock, since no slot exists for
                    // it.
                    return;
                }
                info.AnalogSignal.MakeAnalogGlobalClock(clkIdx);
                CyPrintStyle.PrintIndent(rptWriter, style);
                rptWriter.WriteLine("Analog Clock {0}: Automatic-assigning  clock '{1}'. Fanout={2}, Signal={3}", clkIdx, info.ClockInfo.Info.DisplayName,
                                    info.AnalogSignal.NumTargets, info.AnalogSignal.Name.Value);
            }
        }

        /// <summary>
        /// Writes one select register per slot, named from the base name plus a two-digit index
        /// offset by startIdx.
        /// </summary>
        private void SetClkSrc(List<KeyValuePair<CyRegister, byte[]>> settings, SrssClock[] clks, string blockBaseName, int startIdx)
        {
            for (int x = 0; x < clks.Length; x++)
            {
                var clk = clks[x];
                var regName = String.Format("{0}{1:d2}", blockBaseName, x + startIdx);
                CyRegister reg = (CyRegister)(Design.Chip as CyPkChip).Params.Device.RegisterMap.GetElementByFullName(regName);
                // DIVIDER_N holds the bank index.
                uint val = reg.SetField(0, reg.GetFieldByName("DIVIDER_N"), (uint)clk.DivRowIdx);
                // DIVIDER_ABC holds column + 1 when the slot is used, so 0 means no divider. For
                // example, bank 2, column B gives N=2 and ABC=2.
                uint divAbcVal = (uint)(clk.IsUsed ? clk.DivColIdx + 1 : 0);
                val = reg.SetField(val, reg.GetFieldByName("DIVIDER_ABC"), divAbcVal);
                settings.Add(new KeyValuePair<CyRegister, byte[]>(reg, BitConverter.GetBytes(val)));
            }
        }

        /// <summary>
        /// Assigns digital clock to a UDB clock that is yet to be used.
        /// </summary>
        private int SetDigitalClock(CyClockInfo2DividedClk info, CySignal clkSig, int bankIdx, int divIdx)
        {
            // Assign clock to a UDB clock.
            for (int x = 0; x < m_udb_clocks.Length; x++)
            {
                // Takes the lowest free UDB slot and returns its index, or -1 when all slots are
                // used.
                if (!m_udb_clocks[x].IsUsed)
                {
                    m_udb_clocks[x].IsUsed = true;
                    m_udb_clocks[x].DivRowIdx = bankIdx;
                    m_udb_clocks[x].DivColIdx = divIdx;
                    m_udb_clocks[x].Info = info;
                    SetSignal(clkSig, MyCompDef.ClkUDB, x);
                    // Feeds the SetUdbClocksCnt count read by the base class.
                    m_setUdbClocksCnt++;
                    return x;
                }
            }

            return -1;
        }

        /// <summary>
        /// Assigns analog clock to a UAB clock that is yet to be used.
        /// </summary>
        private int SetAnalogClock(CyClockInfo2DividedClk info, CySignal clkSig, int bankIdx, int divIdx)
        {
            // Assign clock to a UAB clock.
            for (int x = 0; x < m_uab_clocks.Length; x++)
            {
                // Takes the lowest free UAB slot in the same way, but no counter is kept for
                // analog slots.
                if (!m_uab_clocks[x].IsUsed)
                {
                    m_uab_clocks[x].IsUsed = true;
                    m_uab_clocks[x].DivRowIdx = bankIdx;
                    m_uab_clocks[x].DivColIdx = divIdx;
                    m_uab_clocks[x].Info = info;
                    SetSignal(clkSig, MyCompDef.ClkUAB, x);
                    return x;
                }
            }

            return -1;
        }

        /// <summary>
        /// Assigns ff clock
        /// </summary>
        private void SetFFClock(CyClockInfo2DividedClk info, CySignal clkSig, int clockIdx, int bankIdx, int divIdx)
        {
            // The slot is chosen by the caller's index and is overwritten without checking IsUsed.
            m_ff_clocks[clockIdx].IsUsed = true;
            m_ff_clocks[clockIdx].DivRowIdx = bankIdx;
            m_ff_clocks[clockIdx].DivColIdx = divIdx;
            m_ff_clocks[clockIdx].Info = info;
            SetSignal(clkSig, MyCompDef.ClkFF, clockIdx);
        }

        #endregion

        #region Member Variables
        // Divider allocations for various different clocking resources
        private SrssClock[] m_ff_clocks, m_udb_clocks, m_uab_clocks, m_tmp_udb_clocks;
        /// <summary>
        /// One bank per distribution divider. A bank's index is the row written into DIVIDER_N.
        /// </summary>
        private ClkDivBank[] m_divBanks;
        /// <summary>
        /// Count of fractional banks. These always occupy the highest bank indexes.
        /// </summary>
        private int m_fractDividers;
        private int m_setUdbClocksCnt;
        #endregion
    }
}
