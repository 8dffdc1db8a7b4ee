/*
 * Represents the MxS40 clock block in the mapped design and hands all peripheral divided-clock
 * work to a CyPeriClockBlock that it owns. Each overriding clock-array getter first calls
 * SetupDividedClocks on that block and then returns one of its arrays. OrderPeripheralClocks sorts
 * those clocks so that a clock comes after the clock it aligns to, and GenerateHeader walks that
 * order to write divider entries into a code-generation dictionary. GetClockInfo maps a port to
 * the matching source or divided clock info object. The cell adds no configuration registers or
 * physical bits of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CyTypeMapper]
    [Guid("C3247E56-5DA2-4BA3-81ED-63D05C759DD4")]
    [CySerializable(Version = 1)]
    internal class CyMxS40ClockBlockCell : CyHOBTOClockBlockCell, ICyPkCgSpecialCell
    {
        #region Constructor
        /// <summary>
        /// Locates the "Clock" component definition by name. It then makes the peripheral clock
        /// block tied to this cell and fixed PLL (15) and HFCLK (16) info arrays. The array slots
        /// start null and are filled through the PllInfo and HFCLKInfo properties. GetClockInfo
        /// checks port offsets against these lengths.
        /// </summary>
        public CyMxS40ClockBlockCell(DralaLix design, CyName name, CyM0S8ClockGenBlockCell clkGen)
                              : base(design, design.CompDefMgr.Locate("Clock"), name, clkGen)
        {
            m_periClocks = new CyPeriClockBlock(this);
            PllInfo = new CyMxS40ClockInfoPLL[15];
            HFCLKInfo = new CyMxS40ClockInfoHFCLK[16];
        }

        /// <summary>
        /// Archive constructor used when the cell is restored; only the base class does work here.
        /// </summary>
        protected CyMxS40ClockBlockCell(CyArchiver ar) : base(ar)
        {
        }
        #endregion

        #region Methods and Properties related to Clock Distribution, placement of resources
        /// <summary>
        /// Runs the block's divided-clock setup before every read, so callers never get the array
        /// as it was before that setup. The UDB, UAB, temporary UDB and align-only getters below
        /// follow the same pattern.
        /// </summary>
        protected override ICyM0S8GlobalClock[] FFClocks
        {
            get
            {
                m_periClocks.SetupDividedClocks();
                return m_periClocks.FFClocks;
            }
        }

        protected override ICyM0S8GlobalClock[] UdbClocks
        {
            get
            {
                m_periClocks.SetupDividedClocks();
                return m_periClocks.UdbClocks;
            }
        }

        protected override ICyM0S8GlobalClock[] UabClocks
        {
            get
            {
                m_periClocks.SetupDividedClocks();
                return m_periClocks.UabClocks;
            }
        }

        protected override ICyM0S8GlobalClock[] UdbTmpClocks
        {
            get
            {
                m_periClocks.SetupDividedClocks();
                return m_periClocks.UdbTmpClocks;
            }
        }

        /// <summary>
        /// Public so that OrderPeripheralClocks can add clocks that only take part in alignment.
        /// These clocks are not searched by GetClockLocationInfo or FindFFClockIndex.
        /// </summary>
        public ICyM0S8GlobalClock[] AlignOnlyClocks 
        {
            get
            {
                m_periClocks.SetupDividedClocks();
                return m_periClocks.AlignOnlyClocks;
            }
        }

        /// <summary>
        /// Unlike the array getters, this reads the block directly and makes no setup call first.
        /// </summary>
        protected override int SetUdbClocksCnt
        {
            get
            {
                return m_periClocks.SetUdbClocksCnt;
            }
        }

        /// <summary>
        /// Passes the clock chain, mapped design and report writer straight to the peripheral block
        /// and returns its success flag.
        /// </summary>
        public bool AssignClock(List<CyM0S8ClockSignalInfo> clkChain, CyPkDesignMapped mappedDesign, TextWriter rptWriter)
        {
            return m_periClocks.AssignClock(clkChain, mappedDesign, rptWriter);
        }

        protected override IEnumerable<KeyValuePair<CyRegister, byte[]>> GetDividerEnables()
        {
            return m_periClocks.GetDividerEnables();
        }

        /// <summary>
        /// Returns an empty dictionary because this cell has no clock configuration registers to
        /// contribute.
        /// </summary>
        protected override IEnumerable<KeyValuePair<CyRegister, byte[]>> GetConfigRegisters()
        {
            return new Dictionary<CyRegister, byte[]>();
        }

        public override CyConfigBits GeneratePhysicalBitstream()
        {
            // There is no need to configure the Peripheral Clock blocks
            return new CyConfigBits();
        }

        /// <summary>
        /// Fills cgDict with header defines for each distinct peripheral clock info, in topological
        /// order. Each define key starts with the clock's API prefix. The divider index, the
        /// divider type name and the CTL register number are always written. The alignment divider
        /// is written only when the clock aligns to another listed peripheral clock. cgDict.Add
        /// throws if a key already exists, so the dictionary must not already hold these keys.
        /// </summary>
        public void GenerateHeader(Dictionary<string, string> cgDict)
        {
            List<ICyM0S8GlobalClock> clkList = OrderPeripheralClocks();
            IList<CyPClkDivider> dividers = ((DralaLix)DB.MappedDesign).Chip.DeviceNode.DeviceParams.ClockDistribution.Dividers;
            Dictionary<string, ICyM0S8GlobalClock> idToClockLookup = new Dictionary<string, ICyM0S8GlobalClock>();

            // An Id lookup is built over the whole ordered list so that the aligned-to clock can
            // be found whatever its position.
            foreach (ICyM0S8GlobalClock clk in clkList)
            {
                idToClockLookup[clk.Info.Id] = clk;
            }

            HashSet<CyClockInfo2DividedClk> hsClockInfos = new HashSet<CyClockInfo2DividedClk>();
            // The foreach casts every element to PeriClock, so a clock of any other type would
            // throw InvalidCastException here.
            foreach (CyPeriClockBlock.PeriClock clock in clkList)
            {
                // Several clocks can share one info object, and only the first one in order writes
                // defines for it.
                if (hsClockInfos.Contains(clock.Info) == false)
                {
                    hsClockInfos.Add(clock.Info);

                    // DivIdx indexes the device's divider list directly. An index past the list
                    // throws.
                    CyPClkDivider div = dividers[clock.DivIdx];
                    string divName = GetDividerName(div);

                    // CTL0 = 0, CTL1 = 1, etc.
                    Match divCtlRegMatch = Regex.Match(div.Register, "_CTL(\\d+)$");
                    // Takes the trailing number of the divider register name. A register ending in
                    // "_CTL3" gives 3, and a name without that suffix gives 0.
                    byte divCtlRegIndex = divCtlRegMatch.Success ? byte.Parse(divCtlRegMatch.Groups[1].Value, CultureInfo.InvariantCulture) : (byte)0;

                    cgDict.Add(clock.Info.CreateAPIPrefixWithInstanceName() + "__DIV_IDX", clock.DivIdx.ToString(CultureInfo.InvariantCulture));
                    cgDict.Add(clock.Info.CreateAPIPrefixWithInstanceName() + "__DIV_TYPE", divName);
                    cgDict.Add(clock.Info.CreateAPIPrefixWithInstanceName() + "__DIV_NUM", divCtlRegIndex.ToString(CultureInfo.InvariantCulture));

                    CyClockInfo2DividedClk clkInfo = clock.Info;
                    // Alignment to the peripheral root clock, or to an Id missing from the ordered
                    // list, writes no alignment defines.
                    if (!String.IsNullOrEmpty(clkInfo.AlignedClkID) && (clkInfo.AlignedClkID != PeriClockRootClkId) 
                                                                    && idToClockLookup.ContainsKey(clkInfo.AlignedClkID))
                    {
                        // A value that is not a PeriClock makes this cast throw. A null value
                        // passes the cast and is skipped by the check below.
                        CyPeriClockBlock.PeriClock alignedClock = (CyPeriClockBlock.PeriClock)idToClockLookup[clkInfo.AlignedClkID];
                        if (alignedClock != null)
                        {
                            string alignDivName = GetDividerName(dividers[alignedClock.DivIdx]);

                            cgDict.Add(clock.Info.CreateAPIPrefixWithInstanceName() + "__ALIGN_DIV_TYPE", alignDivName);
                            // This value is the aligned clock's DivIdx, not the CTL number used
                            // for __DIV_NUM above.
                            cgDict.Add(clock.Info.CreateAPIPrefixWithInstanceName() + "__ALIGN_DIV_NUM", alignedClock.DivIdx.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
        }
        #endregion

        public override CyPortDef ClkUDB      { get { return MyCompDef.ClkUDB; } }

        public override CyPortDef ClkUAB      { get { return MyCompDef.ClkUAB; } }

        public override CyPortDef ClkFF       { get { return MyCompDef.ClkFF; } }

        /// <summary>
        /// The Id of the peripheral clock info. Alignment to this Id counts as alignment to the
        /// root, not to another divided clock.
        /// </summary>
        public override String PeriClockRootClkId { get { return PeriClkInfo.Id; } }

        /// <summary>
        /// Casts the base component definition. This succeeds only when the cell was built with an
        /// MxS40 clock definition.
        /// </summary>
        public CyMxS40CompDefClockBlockCell MyCompDef { get { return (CyMxS40CompDefClockBlockCell)CompDef; } }

        /// <summary>
        /// An iterator that yields nothing, so this cell reports no divider output signals.
        /// </summary>
        public override IEnumerable<CySignal> DividerOutputs
        {
            get
            {
                yield break;
            }
        }

        /// <summary>
        /// Every register gets the CLOCK_SIG init type, whatever register is passed.
        /// </summary>
        protected override CyConfigBitsSection.InitType ClockSectionInitType(CyRegister reg)
        {
            return CyConfigBitsSection.InitType.CLOCK_SIG;
        }

        /// <summary>
        /// chipParams is not used. The count comes from the UDB clock array.
        /// </summary>
        public override int NumDigitalDividersUsed(CyPkChipParams chipParams)
        {
            return DigitalClocksUsed;
        }

        public override int NumAnalogDividersUsed(CyPkChipParams chipParams)
        {
            return AnalogClocksUsed;
        }

        /// <summary>
        /// These counters read the block's arrays directly rather than through the overriding
        /// getters that call SetupDividedClocks.
        /// </summary>
        public int AnalogClocksUsed
        {
            get { return GetUsedClocks(m_periClocks.UabClocks); }
        }

        public int DigitalClocksUsed
        {
            get { return GetUsedClocks(m_periClocks.UdbClocks); }
        }

        public int FFClocksUsed
        {
            get { return GetUsedClocks(m_periClocks.FFClocks); }
        }

        /// <summary>
        /// A negative or too-large position returns null instead of throwing. The analog and
        /// fixed-function variants below behave the same way.
        /// </summary>
        public override CyHobtoClockInfo GetDigitalClockInfo(int pos)
        {
            return (pos >= 0 && pos < m_periClocks.UdbClocks.Length) ? m_periClocks.UdbClocks[pos].Info : null;
        }

        public override CyHobtoClockInfo GetAnalogClockInfo(int pos)
        {
            return (pos >= 0 && pos < m_periClocks.UabClocks.Length) ? m_periClocks.UabClocks[pos].Info : null;
        }

        public override CyHobtoClockInfo GetFixedFunctionClockInfo(int pos)
        {
            return (pos >= 0 && pos < m_periClocks.FFClocks.Length) ? m_periClocks.FFClocks[pos].Info : null;
        }

        public override CyPort GetClkBusGlbPort()
        {
            return GetPort(MyCompDef.ClkPeri);
        }

        public override int GetDGlbClkPortWidth()
        {
            return GetPortWidth(MyCompDef.ClkUDB);
        }

        public override CyPort GetDGlbClkPort(int off)
        {
            return GetPort(MyCompDef.ClkUDB, off);
        }

        /// <summary>
        /// A port on a CLK_GEN component is handed to that component, which is cast to
        /// CyMxS40ClockGenBlockCell. Any other port is matched by its port definition against this
        /// cell's definitions in turn. A PLL or HFCLK port with an out-of-range offset matches no
        /// later test and returns null. DSI inputs and any unknown port also return null.
        /// </summary>
        public override ICyClockInfoQuery GetClockInfo(CyPort clock)
        {
            CyMxS40CompDefClockBlockCell cd = MyCompDef;

            // can be called from external but not internal source hence different port def
            if (clock.Comp.CompDef.Name == "CLK_GEN")
                return ((CyMxS40ClockGenBlockCell)clock.Comp).GetClockInfo(clock);

            if (clock.PortDef == cd.ClkIMO)
                return ImoInfo;
            if (clock.PortDef == cd.ClkEXT)
                return ExtInfo;
            if (clock.PortDef == cd.ClkECO)
                return EcoInfo;
            if (clock.PortDef == cd.ClkAltHF)
                return AltHFInfo;
            if (clock.PortDef == cd.ClkFLL)
                return FllInfo;
            if (clock.PortDef == cd.ClkPLL)
            {
                if (clock.Offset >= 0 && clock.Offset < PllInfo.Length)
                    return PllInfo[clock.Offset];
            }
            if (clock.PortDef == cd.ClkHFCLK)
            {
                if (clock.Offset >= 0 && clock.Offset < HFCLKInfo.Length)
                    return HFCLKInfo[clock.Offset];
            }
            if (clock.PortDef == cd.ClkFast)
                return FastClkInfo;
            if (clock.PortDef == cd.ClkPeri)
                return PeriClkInfo;
            if (clock.PortDef == cd.ClkSlow)
                return SlowClkInfo;
            if (clock.PortDef == cd.ClkILO)
                return IloInfo;
            if (clock.PortDef == cd.ClkWCO)
                return WcoInfo;
            if (clock.PortDef == cd.ClkAltLF)
                return AltLFInfo;
            if (clock.PortDef == cd.ClkLFCLK)
                return LFCLKInfo;
            if (clock.PortDef == cd.ClkUAB && clock.Offset >= 0 && clock.Offset < UabClocks.Length)
                return UabClocks[clock.Offset].Info;
            if (clock.PortDef == cd.ClkUDB && clock.Offset >= 0 && clock.Offset < UdbClocks.Length)
                return UdbClocks[clock.Offset].Info;
            if (clock.PortDef == cd.ClkFF && clock.Offset >= 0 && clock.Offset < FFClocks.Length)
                return FFClocks[clock.Offset].Info;
            if (clock.PortDef == cd.DsiIn && clock.Offset >= 0)
            {
                // Not supported
                int i = clock.Offset;
            }
            return null;
        }

        /// <summary>
        /// Counts entries whose IsUsed is set. An empty array gives 0.
        /// </summary>
        private static int GetUsedClocks(ICyM0S8GlobalClock[] clocks)
        {
            int result = 0;
            foreach (var clk in clocks)
            {
                if (clk.IsUsed)
                    ++result;
            }
            return result;
        }

        /// <summary>
        /// With 8 integer bits and 0 fractional bits this gives "CY_SYSCLK_DIV_8_BIT". With 16
        /// integer bits and 5 fractional bits it gives "CY_SYSCLK_DIV_16_5_BIT".
        /// </summary>
        internal static string GetDividerName(CyPClkDivider div)
        {
            if (div.FractionalDividerBits == 0)
                return String.Format("CY_SYSCLK_DIV_{0}_BIT", div.IntegerDividerBits);

            return String.Format("CY_SYSCLK_DIV_{0}_{1}_BIT", div.IntegerDividerBits, div.FractionalDividerBits);
        }

        /// <summary>
        /// Drops everything from the last underscore onward. "DIV_16_5_CTL" becomes "DIV_16_5",
        /// which returns 2. A name with no underscore makes Substring throw
        /// ArgumentOutOfRangeException. An unmatched name returns 0, the same as DIV_8.
        /// </summary>
        internal static byte GetDividerType(string regName)
        {
            // Strip off "_CTL"
            string divName = regName.Substring(0, regName.LastIndexOf('_'));

            switch (divName)
            {
                case "DIV_8": return 0;
                case "DIV_16": return 1;
                case "DIV_16_5": return 2;
                case "DIV_24_5": return 3;
                default: return 0;
            }
        }

        /// <summary>
        /// Gathers the FF, UDB, UAB and align-only clocks, dropping entries without info. It builds
        /// a graph with one node per clock and an edge from each aligned-to clock to the clock
        /// aligned to it. The topological sort then puts an aligned-to clock before the clocks that
        /// depend on it. Each cycle found is reported as a circular alignment message listing its
        /// netlist names.
        /// </summary>
        internal List<ICyM0S8GlobalClock> OrderPeripheralClocks()
        {
            // First creates a graph and then perform topological sort which determines the order in which the peri clocks are defined in the cmake.
            var clocksList = new List<ICyM0S8GlobalClock>();
            clocksList.AddRange(this.FFClocks);
            clocksList.AddRange(this.UdbClocks);
            clocksList.AddRange(this.UabClocks);
            clocksList.AddRange(this.AlignOnlyClocks);
            clocksList.RemoveAll( delegate (ICyM0S8GlobalClock clk) { return clk.Info == null; } );

            var graph = new CyGraph<ICyM0S8GlobalClock, int>();
            var graphMapping = new Dictionary<string, CyGraphNode<ICyM0S8GlobalClock, int>>();
            // Nodes are added from the end of the list backwards. If two clocks share an Id, the
            // mapping keeps the node of the one that comes first in the list.
            for (int i = clocksList.Count - 1; i >= 0; --i)
            {
                graphMapping[clocksList[i].Info.Id] = graph.AddNode(clocksList[i]);
            }
          
            foreach (CyGraphNode<ICyM0S8GlobalClock, int> node in graph.Nodes)
            {
                ICyM0S8GlobalClock clock = node.Data; 
                // Alignment to the root peripheral clock, or to an Id with no node, adds no edge.
                // Such a clock therefore has no ordering constraint.
                if (!String.IsNullOrEmpty(clock.Info.AlignedClkID) && clock.Info.AlignedClkID != PeriClockRootClkId )
                {
                    if (graphMapping.TryGetValue(clock.Info.AlignedClkID, out CyGraphNode<ICyM0S8GlobalClock, int> rootNode))
                    {
                        graph.AddEdge(rootNode, node);
                    }
                }

            }

            var sort = new CyGraphTopologicalSort<ICyM0S8GlobalClock, int>(graph);
            List<List<CyGraphNode<ICyM0S8GlobalClock, int>>> cycles;
            LinkedList<CyGraphNode<ICyM0S8GlobalClock, int>> topSortedList = sort.TopologicalSort(out cycles);

            foreach (var cycle in cycles)
            {
                string cycleString = String.Join(", ", cycle.Select(x=> x.Data.Info.NetlistName).ToArray());
                Common.Mapper.mpr.CircularClockAlignment(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, cycleString);               
            }
            
            return topSortedList.Select(x => x.Data).ToList();
        }

        /// <summary>
        /// Finds the clock's position by Array.IndexOf in the FF, UDB and UAB arrays, in that
        /// order. It asks the device clock distribution for the location of that type and position.
        /// A clock found in none of the three, such as an align-only clock, gives null.
        /// </summary>
        internal CyPClkLocation GetClockLocationInfo(ICyM0S8GlobalClock clock)
        {
            ICyDcDevice chip = ((DralaLix)DB.MappedDesign).Chip.DeviceNode;
            CyPClkDistribution dist = chip.DeviceParams.ClockDistribution;
            CyPClkLocation loc = null;
            int index;
            if (-1 != (index = Array.IndexOf(FFClocks, clock)))
            {
                loc = dist.GetClockLocationInfo(CyPClkDistribution.ClockType.PClk_Ff, index);
            }
            else if (-1 != (index = Array.IndexOf(UdbClocks, clock)))
            {
                loc = dist.GetClockLocationInfo(CyPClkDistribution.ClockType.PClk_UDB, index);
            }
            else if (-1 != (index = Array.IndexOf(UabClocks, clock)))
            {
                loc = dist.GetClockLocationInfo(CyPClkDistribution.ClockType.PClk_UAB, index);
            }
            return loc;
        }

        /// <summary>
        /// Searches the FF, UDB and UAB arrays, in that order. It converts the position found into
        /// the distribution's global index for that clock type. It returns -1 when the clock is in
        /// none of them.
        /// </summary>
        internal int FindFFClockIndex(ICyM0S8GlobalClock clock)
        {
            ICyDcDevice chip = ((DralaLix)DB.MappedDesign).Chip.DeviceNode;
            CyPClkDistribution dist = chip.DeviceParams.ClockDistribution;
            int index = -1;
            int i;
            if (-1 != (i = Array.IndexOf(FFClocks, clock)))
            {
                index = dist.GetClockGlobalIndex(CyPClkDistribution.ClockType.PClk_Ff, i);
            }
            else if (-1 != (i = Array.IndexOf(UdbClocks, clock)))
            {
                index = dist.GetClockGlobalIndex(CyPClkDistribution.ClockType.PClk_UDB, i);
            }
            else if (-1 != (i = Array.IndexOf(UabClocks, clock)))
            {
                index = dist.GetClockGlobalIndex(CyPClkDistribution.ClockType.PClk_UAB, i);
            }
            return index;
        }

        #region ClockInfo objects
        /// <summary>
        /// Source and root clock info objects are assigned from outside through these setters. The
        /// fields behind them are marked non-serializable.
        /// </summary>
        public CyMxS40ClockInfoIMO ImoInfo { get { return m_imoInfo; } set { m_imoInfo = value; } }
        public CyMxS40ClockInfoEXTCLK ExtInfo { get { return m_extInfo; } set { m_extInfo = value; } }
        public CyMxS40ClockInfoECO EcoInfo { get { return m_ecoInfo; } set { m_ecoInfo = value; } }
        public CyMxS40ClockInfoAltHF AltHFInfo { get { return m_altHfInfo; } set { m_altHfInfo = value; } }
        public CyMxS40ClockInfoFLL FllInfo { get { return m_fllInfo; } set { m_fllInfo = value; } }
        /// <summary>
        /// The setter can replace the whole array, and GetClockInfo bounds-checks against whatever
        /// array is current.
        /// </summary>
        public CyMxS40ClockInfoPLL[] PllInfo { get { return m_pllInfo; } set { m_pllInfo = value; } }
        public CyMxS40ClockInfoHFCLK[] HFCLKInfo { get { return m_hfClkInfo; } set { m_hfClkInfo = value; } }
        public CyMxS40ClockInfoFastClk FastClkInfo { get { return m_fastClkInfo; } set { m_fastClkInfo = value; } }
        public CyMxS40ClockInfoPeriClk PeriClkInfo { get { return m_periClkInfo; } set { m_periClkInfo = value; } }
        public CyMxS40ClockInfoSlowClk SlowClkInfo { get { return m_slowClkInfo; } set { m_slowClkInfo = value; } }
        public CyMxS40ClockInfoILO IloInfo { get { return m_iloInfo; } set { m_iloInfo = value; } }
        public CyMxS40ClockInfoWCO WcoInfo { get { return m_wcoInfo; } set { m_wcoInfo = value; } }
        public CyMxS40ClockInfoAltLF AltLFInfo { get { return m_altLfInfo; } set { m_altLfInfo = value; } }
        public CyMxS40ClockInfoLFCLK LFCLKInfo { get { return m_lfClkInfo; } set { m_lfClkInfo = value; } }
        #endregion

        /// <summary>
        /// Owns the divided peripheral clocks. It is created by the public constructor and is not
        /// marked non-serializable, unlike the info fields below.
        /// </summary>
        private CyPeriClockBlock m_periClocks;
        [CyNonSerializable]
        private CyMxS40ClockInfoIMO m_imoInfo;
        [CyNonSerializable]
        private CyMxS40ClockInfoEXTCLK m_extInfo;
        [CyNonSerializable]
        private CyMxS40ClockInfoECO m_ecoInfo;
        [CyNonSerializable]
        private CyMxS40ClockInfoAltHF m_altHfInfo;
        [CyNonSerializable]
        private CyMxS40ClockInfoFLL m_fllInfo;
        [CyNonSerializable]
        private CyMxS40ClockInfoPLL[] m_pllInfo;
        [CyNonSerializable]
        private CyMxS40ClockInfoHFCLK[] m_hfClkInfo;
        [CyNonSerializable]
        private CyMxS40ClockInfoFastClk m_fastClkInfo;
        [CyNonSerializable]
        private CyMxS40ClockInfoPeriClk m_periClkInfo;
        [CyNonSerializable]
        private CyMxS40ClockInfoSlowClk m_slowClkInfo;
        [CyNonSerializable]
        private CyMxS40ClockInfoILO m_iloInfo;
        [CyNonSerializable]
        private CyMxS40ClockInfoWCO m_wcoInfo;
        [CyNonSerializable]
        private CyMxS40ClockInfoAltLF m_altLfInfo;
        [CyNonSerializable]
        private CyMxS40ClockInfoLFCLK m_lfClkInfo;
    }
}
