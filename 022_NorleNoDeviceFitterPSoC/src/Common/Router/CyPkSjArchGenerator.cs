/*
 * Builds the router's architecture model of a chip, made of block types, instances, wires, nets,
 * switches and permutes, from the chip description in the mapped design held in m_db, and names
 * the routing switches the router must leave off for a placed design. MakeChip drives construction
 * inside one "udbarray" block type: it makes the switch and UDB block types, the DSI rows, the
 * clock block, the UDB array, the IO ports, the fixed-function blocks, the DMA channels, the
 * interrupts and the trigger groups. Order matters because of shared state: m_dsiInsts from
 * CreateDSI feeds every GetDsiTerm lookup, m_udbInsts links UDB columns to DSI switches,
 * m_ffbInsts from the fixed blocks serves GetFFBTerm in MakeInterrupts, and m_ioports serves the
 * IO switch lookup. GetExcludedSwitches runs against the finished model and turns placed
 * components into switch names by tracing nets down to wires. Subclasses supply DMA channels,
 * fixups for fixed blocks, the clock wrapper and the UDB input clock name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.Common.Router
{
    /// <summary>
    /// Abstract; subclasses supply MakeDMAChannels, CustomFFBFixup, GetClockBlockWrapper and
    /// UdbInputClkName, and may override the IO port, pin and trigger-group hooks.
    /// </summary>
    internal abstract class CyPkSjArchGenerator : CyPkSjArchGeneratorBase
    {
        /// <summary>
        /// Per-position record filled by MakeUdbArray; for the odd row of a pair, Hc and Hv hold
        /// the same instances as the even row above it, because only even rows create them.
        /// </summary>
        private class CySjUdb
        {
            public readonly int Row;
            public readonly int Col;
            public CySjInst Udb { get; set; }
            public CySjInst Hc { get; set; }
            public CySjInst Hv { get; set; }
            public CySjInst Vc { get; set; }

            public CySjUdb(int row, int col) { Row = row; Col = col; }
        }

        /// <summary>
        /// Indexed [row][column] with UDBRowsInChop rows; filled by MakeUdbArray and read again by
        /// ConnectDSIHVandUDBVC, so that method must run after the array loop.
        /// </summary>
        private CySjUdb[][] m_udbInsts = null;
        /// <summary>
        /// One array of DSI switch instances per DSI row, indexed by column; the top row, when
        /// present, takes index 0 and the bottom row the next index, which GetDsiTerm matches by
        /// using NumDSIRows - 1 for the bottom.
        /// </summary>
        private CySjInst[][] m_dsiInsts = null;
        /// <summary>
        /// Indexed by the port index passed to MakeIoPortInst, not by the packed real port id; an
        /// entry is null where the chip has no port at that index.
        /// </summary>
        protected CySjInst[] m_ioports;
        /// <summary>
        /// Set by MakeTriggerGroups; the base version leaves it as an empty array.
        /// </summary>
        protected CySjPermute[] m_trGrps;
        /// <summary>
        /// Pair of the global system clock's port name and its net, set by MakeClockBlock;
        /// ConnectGlobalClocks ties any instance port with that name to the net.
        /// </summary>
        protected CyPair<string, CySjNet> m_clkBus;

        /// <summary>
        /// Keys are an FFB type name, optionally followed by "_" and a block id, so GetFFBTerm can
        /// find every instance of one type and index.
        /// </summary>
        protected IDictionary<string, List<CySjInst>> m_ffbInsts = new Dictionary<string, List<CySjInst>>(); //FFBs can be mulitple in the udb array. sometimes in lists

        #region NAMES OF BLOCKTYPES, INSTANCES AND PORTS

        /// <summary>
        /// Written to CompIdx of the sub-instances that MakeUdb places inside the udb block type,
        /// one value per component kind.
        /// </summary>
        public const int COMPIDX_PLD0 = 0;
        public const int COMPIDX_PLD1 = 1;
        public const int COMPIDX_DP = 2;
        public const int COMPIDX_STATUS = 3;
        public const int COMPIDX_STATUSI = 4;
        public const int COMPIDX_SYNCBLOCK = 5;
        public const int COMPIDX_CONTROL = 6;
        public const int COMPIDX_COUNT7 = 7;
        public const int COMPIDX_CLKRESET = 8;

        /// <summary>
        /// Block type names given to m_arch; the DSI switch, DSI channel and HV names also take a
        /// "_top" or "_bottom" suffix where a DSI row needs a distinct variant.
        /// </summary>
        private const string BLOCK_PLD = "pld";
        private const string BLOCK_DP_WRAPPER = "dp_wrapper";
        private const string BLOCK_DP = "datapathcell";
        private const string BLOCK_STATUS = "statuscell";
        private const string BLOCK_STATUSI = "statusicell";
        private const string BLOCK_SYNC = "synccell";
        private const string BLOCK_SYNC_WRAPPER = "sync_wrapper";
        private const string BLOCK_CONTROL = "controlcell";
        private const string BLOCK_COUNT7 = "count7cell";
        private const string BLOCK_CLOCKRESET = "clockreset";
        private const string BLOCK_HC = "hc";
        private const string BLOCK_VC = "vc";
        private const string BLOCK_DSIHC = "dsihc";
        private const string BLOCK_DSISWITCH = "dsiswitch";
        private const string BLOCK_HVA = "HVA";
        private const string BLOCK_HVB = "HVB";
        protected const string BLOCK_UDBARRAY = "udbarray";

        /// <summary>
        /// Port names shared by several UDB component types, so MakeUdb can wire clock, enable and
        /// reset by name across them.
        /// </summary>
        public const string PORT_BUSCLK = "busclk";
        public const string PORT_CLOCK = "clock";
        public const string PORT_CLOCK_N = "clock_n";
        public const string PORT_EXTCLK = "extclk";
        public const string PORT_EXTCLK_N = "extclk_n";
        public const string PORT_CLK_EN = "clk_en";
        public const string PORT_RESET = "reset";
        protected const string PORT_IN_CLOCK = "in_clock";
        protected const string PORT_OUT_CLOCK = "out_clock";

        /// <summary>
        /// Output ports of the clockreset block; MakeCr drives each from a mux and MakeUdb fans
        /// them out to the components.
        /// </summary>
        private const string CR_CLK_PLD0 = "pld0_clk";
        private const string CR_CLK_PLD1 = "pld1_clk";
        private const string CR_CLK_DP = "dp_clk";
        private const string CR_CLK_SC = "sc_clk";
        private const string CR_CLKEN_PLD0 = "pld0_clken";
        private const string CR_CLKEN_PLD1 = "pld1_clken";
        private const string CR_CLKEN_DP = "dp_clken";
        private const string CR_CLKEN_SC = "sc_clken";
        private const string CR_RST_PLD = "pld_rst";
        private const string CR_RST_DP = "dp_rst";
        private const string CR_RST_SC = "sc_rst";

        // wrappers for clock dsi connections
        internal interface ICySjArchClockBlockWrapper
        {
            /// <summary>
            /// Iterated by MakeClockBlock to create every port of the clock block type.
            /// </summary>
            CyVector<CyPortDef> PortDefs { get; }

            /// <summary>
            /// Wide clock port whose bits, when not on the DSI and under the conditions in
            /// MakeClockBlock, become the global digital clock nets.
            /// </summary>
            CyPortDef DsiIn { get; }

            /// <summary>
            /// The port whose net MakeClockBlock returns as the clock bus.
            /// </summary>
            CyPortDef GlobalSysClk { get; }

            /// <summary>
            /// When false, MakeClockBlock leaves GlobalSysClk off the DSI even if the chip gives it
            /// a DSI location.
            /// </summary>
            bool CanGlobalSysClkConnectToDsi { get; }
        }

        /// <summary>
        /// Name of the extra clock input that MakeCr adds to the clockreset block; it is the last
        /// input of every clock mux there.
        /// </summary>
        protected abstract string UdbInputClkName { get; }

        #endregion

        /// <summary>
        /// Adds nothing beyond the base constructor; the fields here are filled when MakeChip runs.
        /// </summary>
        public CyPkSjArchGenerator(CyPkDB db)
            : base(db)
        {
        }

        #region Public Properties

        /// <summary>
        /// Same object as m_db, exposed to subclasses.
        /// </summary>
        protected CyPkDB DB
        {
            get
            {
                return m_db;
            }
        }

        /// <summary>
        /// Same object as m_arch, exposed to subclasses.
        /// </summary>
        protected CySjArch Arch
        {
            get
            {
                return m_arch;
            }
        }
        #endregion

        /// <summary>
        /// Wraps the shared device database together with the routing outcome flag.
        /// </summary>
        public override ICySjRouterDb CreateRouterDb(bool wasSuccessful)
        {
            return new CySjRouterDb(m_db, wasSuccessful);
        }

        /// <summary>
        /// Returns a name set (every value is 1) of switches to leave off, chosen per placed
        /// component by its compdef name; it reads m_arch.Top permutes and m_ioports, so the
        /// architecture must already be built.
        /// </summary>
        public override IDictionary<string, int> GetExcludedSwitches(CyStaDesign design)
        {
            Dictionary<string, int> switchNames = new Dictionary<string, int>();
            // Remembers UDB (row, col) pairs already handled for sync cells, so several sync cells
            // in one UDB add that UDB's switches once.
            Dictionary<KeyValuePair<int, int>, bool> futzHolders = new Dictionary<KeyValuePair<int, int>, bool>();
            CyPkChip chip = m_db.MappedDesign.Chip;

            foreach (CyStaComp mappedComp in design.CompMgr)
            {
                switch (mappedComp.CompDefName)
                {
                    case "statusicell":
                        // An unplaced statusicell has no location and is skipped.
                        CyPkUdbLocation udbLoc1 = (CyPkUdbLocation)mappedComp.Location;
                        if (udbLoc1 == null) continue;

                        CyPkStatus status1 = chip.GetUdbAt(udbLoc1.RowId, udbLoc1.ColId).Status;
                        // Jack 7 of the UDB's status box is the position where MakeStatusI puts
                        // the interrupt output.
                        CyJack interruptJack = status1.GetOwnedJackAt(7);
                        foreach (String switchName in GetSwitchesToDisable(interruptJack))
                        {
                            switchNames[switchName] = 1;
                        }
                        break;

                    case "synccell":
                        // The location comes from the owning sync block, since all sync cells of
                        // one UDB share it.
                        CyPkSyncBlock syncBlock1 = (CyPkSyncBlock)((CyLogObject)mappedComp.MappedComp).Owner;
                        CyPkUdbLocation udbLoc2 = (CyPkUdbLocation)syncBlock1.Location;
                        KeyValuePair<int, int> udbLoc = new KeyValuePair<int, int>(udbLoc2.RowId, udbLoc2.ColId);
                        if (futzHolders.ContainsKey(udbLoc)) continue;
                        futzHolders.Add(udbLoc, true);
                        
                        CyPkStatus status2 = chip.GetUdbAt(udbLoc2.RowId, udbLoc2.ColId).Status;
                        // Jacks 4 to 7 are the positions MakeSyncBlock gives to the four sync
                        // outputs.
                        for (int jackIdx = 4; jackIdx < 8; ++jackIdx)
                        {
                            CyJack syncIntJack = status2.GetOwnedJackAt(jackIdx);
                            foreach (String switchName in GetSwitchesToDisable(syncIntJack))
                            {
                                switchNames[switchName] = 1;
                            }
                        }
                        break;

                    case "interrupt":
                    {
                        CyPkIntrHod hod = (CyPkIntrHod)((CyLogObject)mappedComp.MappedComp).Carrier.Owner;
                        CyPkIntrBoxLocation loc = (CyPkIntrBoxLocation)mappedComp.Location;
                        // Only interrupts that need edge handling take part; the switch named is
                        // the one feeding input 0 of the idmux, which MakeInterrupts fills from
                        // the FFB.
                        if (!hod.EdgeRequired(loc)) continue;

                        switchNames[GetIntrIdmuxSwitch(loc, 0)] = 1;
                    }
                    break;

                    case "drqcell":
                    {
                        CyPkDrqHod hod = (CyPkDrqHod)((CyLogObject)mappedComp.MappedComp).Carrier.Owner;
                        CyPkDrqBoxLocation loc = (CyPkDrqBoxLocation)mappedComp.Location;
                        // Same rule as interrupts, applied to the DMA idmux.
                        if (!hod.EdgeRequired(loc)) continue;

                        switchNames[GetDrqIdmuxSwitch(loc, 0)] = 1;
                    }
                    break;

                    // The IO fixed-connection switch is named once when the input is used together
                    // with OE or output sync, and again for each target of FB when input sync is
                    // needed; every pass gives the same name, so the dictionary keeps one key.
                    case "iocell":
                    {
                        CyPkIOCell ioCell = (CyPkIOCell)mappedComp.MappedComp;
                        bool isOeGlobal;
                        CySignal oe = ioCell.GetOE(out isOeGlobal);
                        CySignal input = ioCell.Input;
                        CySignal fb = ioCell.FB;
                        bool inSyncNeeded = ioCell.InSyncNeeded;
                        bool outSyncNeeded = ioCell.OutSyncNeeded;

                        //We need to futz with the input switches if the box:
                        // 1)  is being used or OE is being used, and
                        if ((input != null && (oe != null || outSyncNeeded)))
                        {
                            CyPkIOBox box = ((CyLogObject)ioCell).Carrier as CyPkIOBox;
                            string switchName = TryGetIOFixedConnectionSwitch(box.Location);
                            // An empty name means no wire was found behind the fixed terminal, so
                            // nothing is added.
                            if (String.Empty != switchName)
                            {
                                switchNames[switchName] = 1;
                            }
                        }

                        // 2)  FB is being used, and
                        if (fb != null)
                        {
                            // 3)  Sync is needed, and 
                            if (inSyncNeeded)
                            {
                                // 4)  for each target that FB drives
                                foreach (CyPort targetPort in fb.Targets)
                                {
                                    CyPkIOBox box = ((CyLogObject)ioCell).Carrier as CyPkIOBox;
                                    // The name depends only on the box location, not on
                                    // targetPort, so an FB with no targets adds nothing here.
                                    string switchName = TryGetIOFixedConnectionSwitch(box.Location);
                                    if (String.Empty != switchName)
                                    {
                                        switchNames[switchName] = 1;
                                    }
                                }
                            }
                        }
                    }
                    break;
                }
            }

            return switchNames;
        }
        
        /// <summary>
        /// Writes the idmux switch names for every interrupt of controller 0 and every DRQ box of
        /// DRQ 0 to a file in the working directory, replacing any earlier file; switch id 0
        /// matches GetExcludedSwitches.
        /// </summary>
        protected override void DisabledSwitchTest()
        {
            using (TextWriter writer = new StreamWriter("disabled_switches_test.txt"))
            {
                CyPkChip chip = m_db.MappedDesign.Chip;
                CyPkChipParams chipParams = chip.Params;

                writer.WriteLine("INTERRUPT:");
                for (int intIndex = 0; intIndex < chipParams.NumInterruptsPerController; ++intIndex)
                {
                    writer.WriteLine(GetIntrIdmuxSwitch(new CyPkIntrBoxLocation(0, 0, (byte)intIndex), 0));
                }

                CyPkDrqHod drqHod = chip.GetDrqAt(0);

                writer.WriteLine("DRQ:");
                if (drqHod != null)
                {
                    // Skipped when the chip has no DRQ at index 0.
                    for (int drqIndex = 0; drqIndex < drqHod.DrqBoxCount; ++drqIndex)
                    {
                        writer.WriteLine(GetDrqIdmuxSwitch(new CyPkDrqBoxLocation(0, 0, (byte)drqIndex), 0));
                    }
                }
            }
        }

        /// <summary>
        /// Formats ":&lt;switch&gt;:&lt;x&gt;,&lt;y&gt;_f"; for example a switch named "hc0" with x
        /// 40 and y 3 gives ":hc0:40,3_f".
        /// </summary>
        private static string GetHcSwitchName(CyPkHozChanSwitch sw, int x, int y)
        {
            return String.Format(":{0}:{1},{2}_f", sw.Name, x, y);
        }

        /// <summary>
        /// Finds the idmux permute that MakeInterrupts created for this interrupt and names the
        /// switch as every wire reachable from the net on input "in_&lt;switchId&gt;", joined by
        /// "+".
        /// </summary>
        string GetIntrIdmuxSwitch(CyPkIntrBoxLocation loc, int switchId)
        {
            string boxName = "interrupt_idmux_" + loc.IntrId;
            string terminalName = "in_" + switchId;
            CySjPermute intrPermute = m_arch.Top.Permutes[boxName];
            CySjNet intrNet = intrPermute.GetInput(terminalName);
            if (intrNet == null)
            {
                return String.Empty;
            }

            // Wires are sorted ordinally so the name is stable; for example [":v7", ":inst1:h3"]
            // becomes "Stub-:inst1:h3+:v7==>:interrupt_idmux_2.in_0".
            List<String> wires = new List<String>(GetNetWires(intrNet, String.Empty));
            wires.Sort(StringComparer.Ordinal);
            if (wires.Count != 0)
            {
                return "Stub-" + String.Join("+", wires.ToArray()) + "==>:" + boxName + "." + terminalName;
            }
            return String.Empty;
        }

        /// <summary>
        /// Same naming as GetIntrIdmuxSwitch, for the "dma_idmux_" permute.
        /// </summary>
        string GetDrqIdmuxSwitch(CyPkDrqBoxLocation loc, int switchId)
        {
            string boxName = "dma_idmux_" + loc.DrqId;
            string terminalName = "in_" + switchId;
            CySjPermute drqPermute = Arch.Top.Permutes[boxName];
            CySjNet drqNet = drqPermute.GetInput(terminalName);
            if (drqNet == null) return String.Empty;

            List<String> wires = new List<String>(GetNetWires(drqNet, String.Empty));
            wires.Sort(StringComparer.Ordinal);
            if (wires.Count != 0)
            {
                return "Stub-" + String.Join("+", wires.ToArray()) + "==>:" + boxName + "." + terminalName;
            }
            return String.Empty;
        }

        /// <summary>
        /// Looks on the IO port instance for a terminal named "fixed_&lt;IoId&gt;"; without that
        /// terminal or its net the result is empty, otherwise the sorted wires form
        /// "Stub-...==&gt;:ioport&lt;PortId&gt;:hsiom&lt;IoId&gt;.fixed".
        /// </summary>
        private string TryGetIOFixedConnectionSwitch(CyPkIOBoxLocation loc)
        {
            CySjTerm fixedTerm = null;
            m_ioports[loc.PortId].Terminals.TryGetValue("fixed_" + loc.IoId, out fixedTerm);
            if (fixedTerm != null && fixedTerm.Net != null)
            {
                List<String> wires = new List<String>(GetNetWires(fixedTerm.Net, String.Empty));
                wires.Sort(StringComparer.Ordinal);
                if (wires.Count != 0)
                {
                    return "Stub-" + String.Join("+", wires.ToArray()) + "==>:ioport" + loc.PortId + ":hsiom" + loc.IoId + ".fixed";
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns no names for a null jack or a jack with no wire.
        /// </summary>
        private IEnumerable<String> GetSwitchesToDisable(CyJack udbJack)
        {
            List<String> switches = new List<string>();
            if (udbJack == null || udbJack.Wire == null)
            {
                return switches;
            }

            CyPkHozChanSwitch bridge = null;
            CyJack bridgeJack = null;
            // Only the first jack on the wire that belongs to a horizontal channel switch is used
            // as the bridge.
            foreach (CyJack jack in udbJack.Wire)
            {
                bridge = jack.Owner as CyPkHozChanSwitch;
                if (bridge != null)
                {
                    bridgeJack = jack;
                    break;
                }
            }

            if (bridgeJack != null)
            {
                CySwitchPattern pattern = bridge.SwitchPattern;
                // Names one switch per N jack that the switch pattern connects to the bridge jack;
                // for example bridge jack 40 joined to N jacks 3 and 17 gives two names ending
                // "40,3_f" and "40,17_f".
                for (int jackIdx1 = 0; jackIdx1 < pattern.NumNJacks; ++jackIdx1)
                {
                    if (pattern.IsConnection(jackIdx1, bridgeJack.JackIdx))
                    {
                        switches.Add(GetHcSwitchName(bridge, bridgeJack.JackIdx, jackIdx1));
                    }
                }
            }

            return switches;
        }
        
        /// <summary>
        /// Must run before GenerateUdbBlockTypes, CreateDSI and MakeUdbArray, which look up the
        /// block types made here by name.
        /// </summary>
        protected void GenerateSwitchTypes()
        {
            CyPkChip chip = DB.MappedDesign.Chip;
            // One "hc" type built from the switch at (0,0) stands for every UDB channel switch;
            // its vertical wires get both top and bottom ports.
            GenChanSwitchType(chip.GetUdbSwitchAt(0, 0), BLOCK_HC, GetUdbOutputSet(), null, true, true);

            // DSI switch row 0 is the top row and row 1 the bottom row.
            if (chip.Params.UsesTopDSIRow)
            {
                GenDsiSwitchType(chip.GetDsiSwitchAt(0, 0));
            }

            if (chip.Params.UsesBottomDSIRow)
            {
                GenDsiSwitchType(chip.GetDsiSwitchAt(1, 0));
            }

            // Rows 0 and 1 with columns 0 and 1 cover both parities of row XOR column, so both HVA
            // and HVB are made; with a top DSI row, row 0 gives their "_top" variants.
            GenHVSwitchType(chip.GetHVSwitchAt(0, 0, true), chip.GetHVSwitchAt(0, 0, false));
            GenHVSwitchType(chip.GetHVSwitchAt(0, 1, true), chip.GetHVSwitchAt(0, 1, false));
            GenHVSwitchType(chip.GetHVSwitchAt(1, 0, true), chip.GetHVSwitchAt(1, 0, false));
            GenHVSwitchType(chip.GetHVSwitchAt(1, 1, true), chip.GetHVSwitchAt(1, 1, false));

            // For example 8 UDB rows in a chop and 2 DSI rows give row 4 + 1 = 5, the same row
            // GenHVSwitchType and CreateDSI treat as the bottom DSI HV row.
            int secondLastHVSwitchRow = (chip.Params.UDBRowsInChop / 2) + (chip.Params.NumDSIRows - 1);

            // The 2 is to make that the limit for the minimum number of rows needed to make 2 chop
            // array (assume row 0 is the top of a chop and so forth).
            // Regardless of whether or not DSI exists, the number of rows is the same.
            if (secondLastHVSwitchRow >= 2)
            {
                // With a bottom DSI row these calls produce the "_bottom" HV variants.
                GenHVSwitchType(chip.GetHVSwitchAt(secondLastHVSwitchRow, 0, true), chip.GetHVSwitchAt(secondLastHVSwitchRow, 0, false));
                GenHVSwitchType(chip.GetHVSwitchAt(secondLastHVSwitchRow, 1, true), chip.GetHVSwitchAt(secondLastHVSwitchRow, 1, false));
            }
        }

        /// <summary>
        /// Marks which vertical wires of the "hc" channel are one-way; CreateSwitchWiresAndSwitches
        /// gives a marked wire a switch that only drives from the vertical net to the horizontal
        /// net.
        /// </summary>
        protected CyBitSet GetUdbOutputSet()
        {
            CyPkChip chip = m_db.MappedDesign.Chip;
            CyBitSet unidirectional = new CyBitSet(UDB_WIDTH*2);
            int bitIdx = 0;
            // With L = LAB_WIDTH, the first pass marks bits 24 to 2L-1 and the second marks 2L to
            // 4L-25, leaving bitIdx at 4L.
            for (int jackPairIdx = 0; jackPairIdx < 2; ++jackPairIdx)
            {
                if (jackPairIdx % 2 == 0)
                {
                    for (int jackIdx = 24; jackIdx < LAB_WIDTH * 2; ++jackIdx)
                    {
                        unidirectional.SetAt(bitIdx + jackIdx);
                    }
                }
                else
                {
                    for (int jackIdx = 0; jackIdx < (LAB_WIDTH - 12) * 2; ++jackIdx)
                    {
                        unidirectional.SetAt(bitIdx + jackIdx);
                    }
                }
                // Each pass advances by the 2L bits of one PLD block.
                bitIdx += LAB_WIDTH * 2;
            }
            //Clocks
            for (int jackIdx = 12; jackIdx < 24; ++jackIdx)
            {
                // After both passes this marks bits 4L+12 to 4L+23.
                unidirectional.SetAt(bitIdx + jackIdx);
            }
            bitIdx += 24; //12 dp, 12 status;

            //In Chains
            bitIdx += 16; //5 controls, 5 counter, 1 dpctlmsb. 7 rav

            // bitIdx is 4L+40 here, so bits 4L+40 to 4L+55 are marked; the later advances only
            // skip bits and mark nothing.
            for (int nbit = 0; nbit < 16; nbit++)
            {
                unidirectional.SetAt(bitIdx + nbit);    
            }
            bitIdx += 16;

            //LUTs
            bitIdx += 8; //0f0l, 0f1l, 1f0l, 1f1l, 0l0i, 0l1i, 1l0i, 1l1i

            return unidirectional;
        }

        //  The dsi chan switch block differs from the udb one in the directions of its vertical pins.
        private CySjBlockType GenDsiChanType(CyPkDsiSwitch box)
        {
            // The three loops fill 128 entries, so UDB_WIDTH * 2 must be at least 128.
            CyDirection[] directions = new CyDirection[UDB_WIDTH*2];
            CyBitSet unidirectional = new CyBitSet(UDB_WIDTH*2);

            int bitIdx = 0;
            // The first 48 vertical wires are inputs and one-way, in the same order as the 24 in_p
            // ports that GenDsiSwitchType attaches to them.
            for (int nbit = 0; nbit < 48; nbit++)
            {
                unidirectional.SetAt(bitIdx);
                directions[bitIdx++] = CyDirection.INPUT;
            }
            // Next come 32 outputs for the out_p ports, then 48 outputs for the out_t ports.
            for (int nbit = 0; nbit < 32; nbit++)
            {
                directions[bitIdx++] = CyDirection.OUTPUT;
            }
            for (int nbit = 0; nbit < 48; nbit++)
            {
                directions[bitIdx++] = CyDirection.OUTPUT;
            }
            
            // An even row id is the top DSI row; top channels get only top ports and bottom
            // channels only bottom ports.
            bool top = (box.Location.RowId % 2) == 0;

            string name = BLOCK_DSIHC + (top ? "_top" : "_bottom");

            CySjBlockType chanType = GenChanSwitchType(box, name, unidirectional, directions, top, !top);
            return chanType;
        }

        protected void GenDsiSwitchType(CyPkDsiSwitch box)
        {
            //  Generate the special channel blocktype
            CySjBlockType cType = GenDsiChanType(box);

            // Must match the top/bottom choice made in GenDsiChanType, since the wrapper uses that
            // type's Top or Bottom port list.
            bool top = (box.Location.RowId % 2) == 0;

            string name = BLOCK_DSISWITCH + (top ? "_top" : "_bottom");
            // Side 1 is the top edge and side 3 the bottom edge, as in CreateTermsForWire.
            byte terminalSide = top ? (byte)(1) : (byte)(3); //Top or Bottom

            CySjBlockType sType = m_arch.CreateBlockType(name);
            CySjInst cInst = sType.CreateInst(cType.Name, cType);
            // cPortIdx walks this list in order, so every loop below consumes a fixed number of
            // channel ports.
            IList<CySjPort> dupCPorts = top ? cType.Top : cType.Bottom;
            int cPortIdx = 0;

            //in(24)
            for (int dIdx = 0; dIdx < 24; dIdx += 2)
            {
                // Each pair of in_p ports fills four channel ports in the order net1, net2, net1,
                // net2, so each input drives two vertical wires; for dIdx 0, in_p_0 lands on ports
                // 0 and 2 and in_p_1 on ports 1 and 3.
                CySjPort dsi1 = sType.CreatePort("in_p_" + dIdx,     CyDirection.INPUT, terminalSide);
                CySjPort dsi2 = sType.CreatePort("in_p_" + (dIdx+1), CyDirection.INPUT, terminalSide);
                CySjNet  dNet1 = sType.CreateNet(dsi1.Name);
                CySjNet  dNet2 = sType.CreateNet(dsi2.Name);
                dsi1.Net = dNet1;
                dsi2.Net = dNet2;
                cInst.CreateTerm(dupCPorts[cPortIdx++], dNet1);
                cInst.CreateTerm(dupCPorts[cPortIdx++], dNet2);
                cInst.CreateTerm(dupCPorts[cPortIdx++], dNet1);
                cInst.CreateTerm(dupCPorts[cPortIdx++], dNet2);
            }

            //out_p(16)
            for (int dIdx = 0; dIdx < 16; dIdx += 2)
            {
                // The 8 pairs of out_p ports fill the next 32 channel ports in the same doubled
                // pattern.
                CySjPort dsi1 = sType.CreatePort("out_p_" + dIdx,     CyDirection.OUTPUT, terminalSide);
                CySjPort dsi2 = sType.CreatePort("out_p_" + (dIdx+1), CyDirection.OUTPUT, terminalSide);
                CySjNet  dNet1 = sType.CreateNet(dsi1.Name);
                CySjNet  dNet2 = sType.CreateNet(dsi2.Name);
                dsi1.Net = dNet1;
                dsi2.Net = dNet2;
                cInst.CreateTerm(dupCPorts[cPortIdx++], dNet1);
                cInst.CreateTerm(dupCPorts[cPortIdx++], dNet2);
                cInst.CreateTerm(dupCPorts[cPortIdx++], dNet1);
                cInst.CreateTerm(dupCPorts[cPortIdx++], dNet2);
            }

            //out_t(16)
            for (int dIdx = 0; dIdx < 16; dIdx += 2)
            {
                // Each out_t net lands on three channel ports, so 8 pairs fill 48 ports and bring
                // the total to 128.
                CySjPort dsi1 = sType.CreatePort("out_t_" + dIdx,      CyDirection.OUTPUT, terminalSide);
                CySjPort dsi2 = sType.CreatePort("out_t_" + (dIdx+1),  CyDirection.OUTPUT, terminalSide);
                CySjNet  dNet1 = sType.CreateNet(dsi1.Name);
                CySjNet  dNet2 = sType.CreateNet(dsi2.Name);
                dsi1.Net = dNet1;
                dsi2.Net = dNet2;
                cInst.CreateTerm(dupCPorts[cPortIdx++], dNet1);
                cInst.CreateTerm(dupCPorts[cPortIdx++], dNet2);
                cInst.CreateTerm(dupCPorts[cPortIdx++], dNet1);
                cInst.CreateTerm(dupCPorts[cPortIdx++], dNet2);
                cInst.CreateTerm(dupCPorts[cPortIdx++], dNet1);
                cInst.CreateTerm(dupCPorts[cPortIdx++], dNet2);
            }


            // The single bit left and right ports
            foreach (CySjPort p in cType.Left)
            {
                // Horizontal wires pass straight through: each channel edge port gets a wrapper
                // port of the same name on side 0 (left) or 2 (right).
                CySjPort port = sType.CreatePort(p.Name, CyDirection.INOUT, (byte)0);
                CySjNet net = sType.CreateNet(p.Name);
                port.Net = net;

                cInst.CreateTerm(p, net);
            }
            foreach (CySjPort p in cType.Right)
            {
                CySjPort port = sType.CreatePort(p.Name, CyDirection.INOUT, (byte)2);
                CySjNet net = sType.CreateNet(p.Name);
                port.Net = net;

                cInst.CreateTerm(p, net);
            }
        }

        //  Alignment is different for left and right Hv edge switches.
        protected void GenHVSwitchType(CyPkHVSwitch hvl, CyPkHVSwitch hvr)
        {
            CyPkChip chip = m_db.MappedDesign.Chip;

            // The name and the top/bottom suffix come from the left switch's location only.
            CyPkHVSwitchLocation loc = hvl.Location;
            
            //This is a little confusing.  LHV follows the logic of row->chop (e.g. HVB appears to alternate on chop 0 but follow columns on chop 1)
            string lhv = (((loc.RowId % 2) ^ (loc.ColId %2)) == 0) ? BLOCK_HVB : BLOCK_HVA;

            //Edge Cases ..
            bool isTop = false;
            bool isBottom = false;
            // The bottom row uses the same formula as GenerateSwitchTypes and CreateDSI; the
            // suffix is added only when that DSI row exists.
            if (loc.RowId == 0 && chip.Params.UsesTopDSIRow)
            {
                lhv += "_top";
                isTop = true;
            }
            else if (loc.RowId == ((chip.Params.UDBRowsInChop / 2) + (chip.Params.NumDSIRows - 1)) && chip.Params.UsesBottomDSIRow)
            {
                lhv += "_bottom";
                isBottom = true;
            }

            CySwitchPattern ip1 = hvl.SwitchPattern;
            CySwitchPattern ip2 = hvr.SwitchPattern;

            CySjBlockType swType = m_arch.CreateBlockType(lhv);
            // Width 32 holds two halves of 16 vertical wires; height 96 holds the 96 horizontal
            // tracks joined at the centre.
            swType.Width = 32;
            swType.Height = 96;
            swType.Switches.Buffered = false;
            // Values come from the Late corner of the routing RC parameters.
            swType.Switches.Capacitance = RouteRcParam[CyPkRouteRCParam.HV_Switch_C].Late;
            swType.Switches.Resistance = RouteRcParam[CyPkRouteRCParam.HV_Switch_R].Late;

            // 16, the x where the left switch's horizontal wires end and the right switch's begin.
            int mid = swType.Width/2;

            //  Per port load is 8107fF/1920 = 4.223fF over 500um.  Treat as 8.45fF per um.
            int uLen = UDB_TILE_WIDTH;
            // Horizontal RC is spread over one UDB tile width and vertical RC over HC_HEIGHT, so a
            // wire of that length carries the whole parameter value.
            int vLen = HC_HEIGHT;
            double hCapPerL = RouteRcParam[CyPkRouteRCParam.Horz_C].Late/uLen;
            double hResPerL = RouteRcParam[CyPkRouteRCParam.Horz_R].Late/uLen;
            double vCapPerL = RouteRcParam[CyPkRouteRCParam.Vert_C].Late/vLen;
            double vResPerL = RouteRcParam[CyPkRouteRCParam.Vert_R].Late/vLen;
     
            IList<CySjWire> lwires;
            IList<CySjWire> twires;
            // The left switch fills x 0 to 16; its horizontal wires come out in lwires and its
            // vertical wires in twires.
            CreateSwitchWiresAndSwitches(hvl, swType, 0, 0, 0, 0, mid, swType.Height, hCapPerL, hResPerL, vCapPerL, vResPerL, null, out lwires, out twires);

            IList<CySjWire> rwires;
            IList<CySjWire> bwires;
            // The right switch starts at x 16, its horizontal wire names are offset by HC_HEIGHT
            // so they differ from the left ones, and its vertical wires are numbered from 16.
            CreateSwitchWiresAndSwitches(hvr, swType, HC_HEIGHT, mid, mid, 0, swType.Width, swType.Height, hCapPerL, hResPerL, vCapPerL, vResPerL, null, out rwires, out bwires);


            // Owned jacks list the M jacks first, so NumMJacks + i is the N jack behind horizontal
            // wire i; left wires get left-edge ports and right wires right-edge ports.
            for (int i = 0; i < lwires.Count; i++)
            {
                CreateTermsForWire(swType, lwires[i], hvl.GetOwnedJackAt(ip1.NumMJacks + i).Direction, 0);
            }
            for (int i = 0; i < rwires.Count; i++)
            {
                CreateTermsForWire(swType, rwires[i], hvr.GetOwnedJackAt(ip2.NumMJacks + i).Direction, 2);
            }

            //Create segment bidirectional connections
            CyPair<CySjSwitch, CySjSwitch> segments;
            // Extra per-port load passed to every bidirectional switch made here.
            double perPortLoadCef = RouteRcParam[CyPkRouteRCParam.ElmoreExtraFudge].Late;
            // Joins left track i to right track i at x 16, so each of the 96 tracks can continue
            // across the block; both directions get Source_R resistance and no capacitance.
            for (int i = 0; i < 96; i++)
            {
                CySjNet lnet = swType.CreateNet("hseg_" + i + "_l");
                lwires[i].AddNet(mid, lnet);
                CySjNet rnet = swType.CreateNet("hseg_" + i + "_r");
                rwires[i].AddNet(mid, rnet);
                segments = swType.CreateBidirSwitch("hseg_" + i, lnet, rnet, true, mid, lwires[i].Y1, perPortLoadCef);
                segments.First.Resistance = segments.Second.Resistance = RouteRcParam[CyPkRouteRCParam.Source_R].Late;
                segments.First.Capacitance = segments.Second.Capacitance = 0.0;
            }

            //Deal with edge stuff
            //This is complex.  Lets define the left half to be vertical segments 0 to 15 (inclusive)
            //In a DSI switch LHV the top termination for a vertical wire for signals is either at the top or bottom, depending
            //on if it is even or odd: the vertical segment connects to terminal at 
            //  DSITop: 'Top' routing channel for 0 to 7 and 16 to 23. 'Bottom routing channel for 8 to 15 and 24 to 31
            //  DSIBottom: 'Bottom' routing channel for 0 to 7 and 16 to 23. 'Top routing channel channel for 8 to 15 and 24 to 31
            
            //So, define a convenience list
            List<CySjWire> lr = new List<CySjWire>(32);
            // Entries 0 to 15 are the left vertical wires and 16 to 31 the right ones; since the
            // right half starts at x 16, entry i sits at x = i.
            lr.AddRange(twires);
            lr.AddRange(bwires);

            //  In both cases there are termination switches on the outside to the center short row

            if (isTop)
            {
                // With a top DSI row only the bottom edge is reachable: groups 0-7 and 16-23 end
                // directly on the bottom, while 8-15 and 24-31 reach the bottom through an extra
                // wire and a switch at the top end.
                CreateHvVsSwitches(swType, 0, 7, CyVsSwitchSide.None, false, true, lr);
                CreateHvVsSwitches(swType, 8, 15, CyVsSwitchSide.TOP, false, true, lr);
                CreateHvVsSwitches(swType, 16, 23, CyVsSwitchSide.None, false, true, lr);
                CreateHvVsSwitches(swType, 24, 31, CyVsSwitchSide.TOP, false, true, lr);
            }
            else if (isBottom)
            {
                // Mirror of the top case: only the top edge is reachable, and groups 0-7 and 16-23
                // use an extra wire with a switch at the bottom end.
                CreateHvVsSwitches(swType, 0, 7, CyVsSwitchSide.BOTTOM, true, false, lr);
                CreateHvVsSwitches(swType, 8, 15, CyVsSwitchSide.None, true, false, lr);
                CreateHvVsSwitches(swType, 16, 23, CyVsSwitchSide.BOTTOM, true, false, lr);
                CreateHvVsSwitches(swType, 24, 31, CyVsSwitchSide.None, true, false, lr);
            }
            else
            {
                // In an interior row each vertical wire ends directly on one edge and reaches the
                // other edge only through a "vseg" switch at that end; the switched edge
                // alternates every 8 wires.
                CreateHvVsSwitches(swType, 0, 7, CyVsSwitchSide.TOP, true, true, lr);
                CreateHvVsSwitches(swType, 8, 15, CyVsSwitchSide.BOTTOM, true, true, lr);
                CreateHvVsSwitches(swType, 16, 23, CyVsSwitchSide.TOP, true, true, lr);
                CreateHvVsSwitches(swType, 24, 31, CyVsSwitchSide.BOTTOM, true, true, lr);
            }
        }

        /// <summary>
        /// Which end of a vertical wire gets a termination switch; None means direct terminals
        /// only.
        /// </summary>
        private enum CyVsSwitchSide { None, TOP, BOTTOM };

        /// <summary>
        /// Works on vWires[start] to vWires[end] inclusive, so the list must reach index end; the
        /// switch side and the two flags together pick one of the layouts used by GenHVSwitchType.
        /// </summary>
        void CreateHvVsSwitches(CySjBlockType switchType, int start, int end, CyVsSwitchSide switchSide, bool termsOnTop, 
                               bool termsOnBottom, IList<CySjWire> vWires)
        {
            // With no edge to reach, nothing is created.
            if (!termsOnTop && !termsOnBottom)
            {
                return;
            }
            // Extra per-port load for the termination switches.
            double perPortLoadCef = RouteRcParam[CyPkRouteRCParam.ElmoreExtraFudge].Late;
            // Direct terminals on each requested edge, with no switch.
            if (switchSide == CyVsSwitchSide.None)
            {
                if (termsOnTop)
                {
                    for (int i = start; i <= end; ++i)
                    {
                        CreateTermsForWire(switchType, vWires[i], CyDirection.INOUT, 1);
                    }
                }
                if (termsOnBottom)
                {
                    for (int i = start; i <= end; ++i)
                    {
                        CreateTermsForWire(switchType, vWires[i], CyDirection.INOUT, 3);
                    }
                }
            }
            else if (switchSide == CyVsSwitchSide.TOP)
            {
                // Switch at y 0 between the vertical wire and a net "<name>_a" that leads out on
                // an edge.
                for (int i = start; i <= end; ++i)
                {
                    // The name ends "_top" when both edges are reachable and "_bot" otherwise.
                    string name = (termsOnTop && termsOnBottom) ? "vseg_" + i + "_top" : "vseg_" + i + "_bot";
                    CySjNet topVseg = switchType.CreateNet(name + "_a");
                    if (termsOnTop && termsOnBottom)
                    {
                        // With both edges, the wire ends directly on the bottom and a separate top
                        // port named after the wire carries the switched net.
                        CreateTermsForWire(switchType, vWires[i], CyDirection.INOUT, 3);
                        CySjPort vPort = switchType.CreatePortOnSide(vWires[i].Name, CyDirection.INOUT, 1);
                        vPort.Net = topVseg;
                    }
                    else
                    {
                        // With one edge, an "ext_<i>" wire runs the full height at the same x to
                        // the far edge, and the switch joins it to the vertical wire at y 0.
                        int y = termsOnTop ? 0 : switchType.Height;
                        byte side = termsOnTop ? (byte)1 : (byte)3;

                        CySjWire w = switchType.CreateWire("ext_" + i, i, 0, i, y);
                        // Per-length RC uses the block height, so the full-height extra wire
                        // carries the whole vertical RC value.
                        w.CperLen = RouteRcParam[CyPkRouteRCParam.Vert_C].Late/switchType.Height;
                        w.RperLen = RouteRcParam[CyPkRouteRCParam.Vert_R].Late/switchType.Height;
                        CreateTermsForWire(switchType, w, CyDirection.INOUT, side);
                        w.AddNet(0, topVseg);
                    }
                    // The vertical wire's net at y 0 is the other side of the switch.
                    CySjNet bottomVseg = switchType.CreateNet(name + "_b");
                    vWires[i].AddNet(0, bottomVseg);
                    CyPair<CySjSwitch, CySjSwitch> segments = switchType.CreateBidirSwitch(name, topVseg, bottomVseg, true, i, 0,
                        perPortLoadCef);
                    segments.First.Resistance = segments.Second.Resistance = RouteRcParam[CyPkRouteRCParam.Source_R].Late;
                    segments.First.Capacitance = segments.Second.Capacitance = 0.0;
                }
            }
            else if (switchSide == CyVsSwitchSide.BOTTOM)
            {
                // Mirror of the TOP case with the switch at y = Height.
                for (int i = start; i <= end; ++i)
                {
                    string name = (termsOnTop && termsOnBottom) ? "vseg_" + i + "_bot" : "vseg_" + i + "_top";
                    CySjNet topVseg = switchType.CreateNet(name + "_a");
                    if (termsOnBottom && termsOnTop)
                    {
                        CreateTermsForWire(switchType, vWires[i], CyDirection.INOUT, 1);
                        CySjPort vPort = switchType.CreatePortOnSide(vWires[i].Name, CyDirection.INOUT, 3);
                        vPort.Net = topVseg;
                    }
                    else
                    {
                        // When the only edge is the top, the extra wire runs from y 0 to the
                        // bottom, where the switch joins it.
                        int y = termsOnBottom ? switchType.Height : 0;
                        byte side = termsOnBottom ? (byte)3 : (byte)1;

                        // When the only edge is the bottom, this wire has zero length at y =
                        // Height and only carries the bottom terminal.
                        CySjWire w = switchType.CreateWire("ext_" + i, i, y, i, switchType.Height);
                        w.CperLen = RouteRcParam[CyPkRouteRCParam.Vert_C].Late/switchType.Height;
                        w.RperLen = RouteRcParam[CyPkRouteRCParam.Vert_R].Late/switchType.Height;
                        CreateTermsForWire(switchType, w, CyDirection.INOUT, side);
                        w.AddNet(switchType.Height, topVseg);
                    }
                    CySjNet bottomVseg = switchType.CreateNet(name + "_b");
                    vWires[i].AddNet(switchType.Height, bottomVseg);
                    CyPair<CySjSwitch, CySjSwitch> segments = switchType.CreateBidirSwitch(name, topVseg, bottomVseg, true, i,
                        switchType.Height, perPortLoadCef);
                    segments.First.Resistance = segments.Second.Resistance = RouteRcParam[CyPkRouteRCParam.Source_R].Late;
                    segments.First.Capacitance = segments.Second.Capacitance = 0.0;
                }
            }
        }

        //This function creates a channel block type from a switchbox.  This block contains the switches (pass gates),
        //wires, and terminals needed to place the routes through generated HC blocks and LUT routes?.
        protected CySjBlockType GenChanSwitchType(CySwitchBox switchBox, string name, CyBitSet unidirectional,
            CyDirection[] directions, bool hasTopPorts, bool hasBottomPorts)
        {
            // Width and height equal the M and N jack counts, so vertical wire i sits at x = i and
            // horizontal wire j at y = j.
            CySwitchPattern pattern = switchBox.SwitchPattern;

            CySjBlockType switchType = m_arch.CreateBlockType(name);
            switchType.Width = pattern.NumMJacks;
            switchType.Height = pattern.NumNJacks;
            // Switch RC comes from the HC switch parameters; the switches are not buffered.
            switchType.Switches.Buffered = false;
            switchType.Switches.Capacitance = RouteRcParam[CyPkRouteRCParam.HC_Switch_C].Late;
            switchType.Switches.Resistance = RouteRcParam[CyPkRouteRCParam.HC_Switch_R].Late;

            //  Per port load is 8107fF/1920 = 4.223fF over 500um.  Treat as 8.45fF per um.
            //  In V paths, wire sized to cell height, but in H paths, wire is size to width of 1
            //  vertical wire.  This because vertical termination switches make the run 1 cell
            //  wide in the vertical direction.  The resistance of these gates is not well known.
            int uLen = UDB_TILE_WIDTH;
            int vLen = HC_HEIGHT;
            double hCapPerL = RouteRcParam[CyPkRouteRCParam.Horz_C].Late/uLen;
            double hResPerL = RouteRcParam[CyPkRouteRCParam.Horz_R].Late/uLen;
            double vCapPerL = RouteRcParam[CyPkRouteRCParam.Vert_C].Late/vLen;
            double vResPerL = RouteRcParam[CyPkRouteRCParam.Vert_R].Late/vLen;

            IList<CySjWire> hWires;
            IList<CySjWire> vWires;
            CreateSwitchWiresAndSwitches(switchBox, switchType, 0, 0, 0, 0, switchType.Width, switchType.Height,
                hCapPerL, hResPerL, vCapPerL, vResPerL, unidirectional, out hWires, out vWires); 

            // Every horizontal wire gets both a left and a right port; its direction comes from
            // the N jack at NumMJacks + i.
            byte[] leftRightSides = new byte[] { 0, 2 };
            for (int i = 0; i < hWires.Count; i++)
            {
                CreateTermsForWire(switchType, hWires[i], switchBox.GetOwnedJackAt(pattern.NumMJacks + i).Direction,
                    leftRightSides);
            }

            List<byte> topBottomSides = new List<byte>();
            if (hasTopPorts)
            {
                topBottomSides.Add(1);
            }
            if (hasBottomPorts)
            {
                topBottomSides.Add(3);
            }
            // The array variable is reused for top/bottom sides; when both flags are false it is
            // empty and vertical wires get no ports.
            leftRightSides = topBottomSides.ToArray();
            
            for (int i = 0; i < vWires.Count; i++)
            {
                // Without a directions array every vertical port is INOUT.
                CreateTermsForWire(switchType, vWires[i], (directions == null) ? CyDirection.INOUT : directions[i], leftRightSides);
            }

            return switchType;
        }

        protected static void CreateSwitchWiresAndSwitches(CySwitchBox switchBox, CySjBlockType switchType,
            int hIdxOffset, int vIdxOffset, int xOffset, int yOffset, int xMax, int yMax, double horz_c_per_len,
            double horz_r_per_len, double vert_c_per_len, double vert_r_per_len, CyBitSet unidirectional,
            out IList<CySjWire> hWires, out IList<CySjWire> vWires)
        {
            // The switch pattern supplies the jack counts and the connection points; callers use
            // the offsets to place two switch boxes side by side in one block type.
            CySwitchPattern pattern = switchBox.SwitchPattern;

            // One horizontal wire per N jack at y = j + yOffset, spanning xOffset to xMax, named
            // from j + hIdxOffset.
            hWires = new List<CySjWire>(pattern.NumNJacks);
            for (int j = 0; j < pattern.NumNJacks; ++j)
            {
                CySjWire w = CreateSwitchWire(switchType, j + hIdxOffset, xOffset, j + yOffset, xMax, j + yOffset);
                w.RperLen = horz_r_per_len;
                w.CperLen = horz_c_per_len;
                hWires.Add(w);
            }
            // One vertical wire per M jack at x = i + xOffset, spanning yOffset to yMax, named
            // from i + vIdxOffset.
            vWires = new List<CySjWire>(pattern.NumMJacks);
            for (int i = 0; i < pattern.NumMJacks; ++i)
            {
                CySjWire w = CreateSwitchWire(switchType, i + vIdxOffset, i + xOffset, yOffset, i + xOffset, yMax);
                w.RperLen = vert_r_per_len;
                w.CperLen = vert_c_per_len;
                vWires.Add(w);
            }

            // Each connection point gets a net on both wires, joined by a switch named after the
            // point; for example mJack 3, nJack 10 and xOffset 16 give nets "19,10a" and "19,10b"
            // and switch "19,10" at (19,10).
            for (int nJack = 0; nJack < pattern.NumNJacks; ++nJack)
            {
                foreach (int mJack in pattern.GetRowConnectionPoints(nJack))
                {
                    string namePart = (mJack + xOffset) + "," + (nJack + yOffset);
                    CySjNet netA = switchType.CreateNet(namePart + "a");
                    hWires[nJack].AddNet(vWires[mJack].X1, netA);
                    CySjNet netB = switchType.CreateNet(namePart + "b");
                    vWires[mJack].AddNet(hWires[nJack].Y1, netB);
                    // When the set is given it must cover every mJack; a marked vertical wire
                    // drives the horizontal net one way only.
                    if (unidirectional != null && unidirectional[mJack])
                    {
                        CySjSwitch s = switchType.CreateSwitch(namePart, netB, netA);
                        s.X = vWires[mJack].X1;
                        s.Y = hWires[nJack].Y1;
                    }
                    else
                    {
                        // Unmarked points get a bidirectional switch with the block's buffered
                        // flag and no extra load.
                        switchType.CreateBidirSwitch(namePart, netA, netB, switchType.Switches.Buffered, vWires[mJack].X1,
                            hWires[nJack].Y1, 0.0);
                    }
                }
            }
        }

        protected static CySjWire CreateSwitchWire(CySjBlockType switchType, int wireIdx, int x1, int y1, int x2, int y2)
        {
            string namePart;
            // Prefix "v" for vertical, "h" for horizontal and "w" for a point or a diagonal; for
            // example (3,0)-(3,96) with index 3 gives "v3".
            if (x1 == x2 && y1 == y2)
            {
                namePart = "w";
            }
            else if (x1 == x2)
            {
                namePart = "v";
            }
            else if (y1 == y2)
            {
                namePart = "h";
            }
            else
            {
                namePart = "w";
            }

            string nameEnd = namePart + wireIdx;
            CySjWire wire = switchType.CreateWire(nameEnd, x1, y1, x2, y2);
            return wire;
        }

        //  Creates a port and net for each side specified.  These are connected with pass gates
        //  to orthogonal routing segments are generated.
        private static void CreateTermsForWire(CySjBlockType blockType, CySjWire wire, CyDirection dir, byte side)
        {
            // One-side form of the overload below.
            CreateTermsForWire(blockType, wire, dir, new byte[] { side });
        }

        private static void CreateTermsForWire(CySjBlockType blockType, CySjWire wire, CyDirection dir, 
            IEnumerable<byte> sides)
        {
            int vLocApprox;
            string portName;
            IList<CySjPort> portList;
            // A vertical wire (including a zero-length one) only takes sides 1 and 3; a horizontal
            // wire only takes sides 0 and 2; any other side is skipped.
            if (wire.X1 == wire.X2)
            {
                // Each side gets a net named "<wire>_top" or "<wire>_bottom" at that end of the
                // wire and a port at the same point, appended to that side's list.
                foreach (byte side in sides)
                {
                    vLocApprox = 0;
                    if (side == 3)
                    {
                        vLocApprox = blockType.Height;
                        portName = wire.Name + "_bottom";
                        portList = blockType.Bottom;
                    }
                    else if (side == 1)
                    {
                        vLocApprox = 0;
                        portName = wire.Name + "_top";
                        portList = blockType.Top;
                    }
                    else
                    {
                        continue;
                    }

                    CySjNet vNet = blockType.CreateNet(portName);
                    wire.AddNet(vLocApprox, vNet);
                    CySjPort vPort = new CySjPort(portName, dir) { Net = vNet, X = wire.X1, Y = vLocApprox };
                    blockType.AddPort(vPort);
                    // Side lists grow in call order, and ConnectTerms pairs ports by their index
                    // in these lists.
                    portList.Add(vPort);
                }
            }
            else if (wire.Y1 == wire.Y2)
            {
                // Same as the vertical case, using "_left" at x 0 and "_right" at x = Width.
                foreach (byte side in sides)
                {
                    int hLocApprox = 0;
                    if (side == 0)
                    {
                        hLocApprox = 0;
                        portName = wire.Name + "_left";
                        portList = blockType.Left;
                    }
                    else if (side == 2)
                    {
                        hLocApprox = blockType.Width;
                        portName = wire.Name + "_right";
                        portList = blockType.Right;
                    }
                    else
                    {
                        continue;
                    }

                    CySjNet hNet = blockType.CreateNet(portName);
                    wire.AddNet(hLocApprox, hNet);
                    CySjPort hPort = new CySjPort(portName, dir){Net = hNet, X = hLocApprox, Y = wire.Y1};
                    blockType.AddPort(hPort);
                    portList.Add(hPort);
                }
            }
        }

        private CySjBlockType GenerateUdbBlockTypes()
        {
            CyPkChip chip = m_db.MappedDesign.Chip;

            // The "vc" type has 32 straight vertical wires, each with top and bottom INOUT ports,
            // which MakeUdbArray chains through the columns.
            CySjBlockType vc = m_arch.CreateBlockType(BLOCK_VC);
            vc.Width = 32;
            vc.Height = UDB_HEIGHT;

            //Vertical chain blocks
            byte[] topBottomSides = new byte[]{1, 3};
            for (int i = 0; i < 32; i++)
            {
                string name = "v" + i;
                CySjWire dummylhs = vc.CreateWire(name, i, 0, i, vc.Height);
                // VC RC is spread over HC_HEIGHT, so a wire of UDB_HEIGHT carries VC * UDB_HEIGHT
                // / HC_HEIGHT.
                dummylhs.CperLen = RouteRcParam[CyPkRouteRCParam.VC_C].Late/HC_HEIGHT;
                dummylhs.RperLen = RouteRcParam[CyPkRouteRCParam.VC_R].Late/HC_HEIGHT;
                CreateTermsForWire(vc, dummylhs, CyDirection.INOUT, topBottomSides);
            }

            // The udb type needs the block types made by GenerateSwitchTypes only indirectly; it
            // is built from UDB (0,0) of the chip.
            CySjBlockType udbBlock = MakeUdb(chip);

            return udbBlock;
        }

        #region MakeDSI
        // Creates the dsi switches of one dsi row together with their HV switches,
        // and connects them across the columns.
        CySjInst[] CreateDSI(CyPkChip chip, CySjBlockType udbArr, bool isTop)
        {
            CyPkChipParams chipParams = chip.Params;

            // The bottom DSI row sits below all UDB pairs, and below the top DSI row when one
            // exists; for example 8 rows give 4 * UDB_PAIR_HEIGHT, plus DSI_HEIGHT with a top row.
            int bottomYCoord = (chipParams.UDBRowsInWound / 2) * UDB_PAIR_HEIGHT;
            if (chipParams.UsesTopDSIRow)
            {
                bottomYCoord += DSI_HEIGHT;
            }

            CySjInst prevUdbCol = null;

            CySjInst[] dsiInsts = new CySjInst[chipParams.NumDSIColumns];

            CySjBlockType dsiSwitchkBlkType;
            //calculate the Y location where the DSI switch will be created
            int yCoord = isTop ? 0 : bottomYCoord;
            // Block types "dsiswitch_top"/"_bottom" and the suffixed HV types must already exist
            // from GenerateSwitchTypes.
            string sideSuffix = isTop ? "_top" : "_bottom";
            // Top instances report component row 0, bottom ones the last UDB row of the wound.
            int compRow = isTop ? 0 : chipParams.UDBRowsInWound - 1;
            m_arch.TryGetBlockType(BLOCK_DSISWITCH + sideSuffix, out dsiSwitchkBlkType);

            //Create the Column for each DSI Switch..
            for (int dsiSwitch = 0; dsiSwitch < chipParams.UDBColumnsInChop; dsiSwitch++)
            {
                //get the DSI switch
                CyPkDsiSwitch dsiSwitch1 = chip.GetDsiSwitchAt(isTop ? 0 : 1, dsiSwitch);

                //calculate the upper left location on the X coord for the dsi and UDB
                int xDsi1Coord = dsiSwitch * UDB_TILE_WIDTH;

                // The array is indexed by column up to UDBColumnsInChop, so NumDSIColumns must be
                // at least that.
                CySjInst dsiInst1 = udbArr.CreateInst(dsiSwitch1.Name, dsiSwitchkBlkType);
                dsiInsts[dsiSwitch] = dsiInst1;
                dsiInst1.CompRow = compRow;
                dsiInst1.CompCol = dsiSwitch;
                dsiInst1.X = xDsi1Coord;
                dsiInst1.Y = yCoord;

                //start binding up the DSI to the UDB for the first column pair.
                int hvOffset = (2 * UDB_WIDTH);
                // The HV instance sits 2 * UDB_WIDTH to the right of its DSI switch, the same
                // offset MakeUdbArray uses for UDB columns.
                int xHv1Coord = xDsi1Coord + hvOffset;
                // Top uses HV row 0; bottom uses UDBRowsInChop / 2 + NumDSIRows - 1, the row that
                // got the "_bottom" type.
                int hvRowAdjust = isTop ? 0 : ((chipParams.UDBRowsInChop / 2) + chipParams.NumDSIRows - 1);
                CyPkHVSwitch hv1 = chip.GetHVSwitchAt(hvRowAdjust, dsiSwitch, true);
                CyPkHVSwitchLocation hv1Loc = hv1.Location;
                // Same parity rule as GenHVSwitchType, so the name matches the type it created for
                // this location.
                string hvName = (((hv1Loc.RowId % 2) ^ (hv1Loc.ColId % 2)) == 0) ? BLOCK_HVB : BLOCK_HVA;
                string blockName = hvName + sideSuffix;
                CySjBlockType hvBlkType1 = m_arch.GetBlockType(blockName);
                CySjInst hvInst1 = udbArr.CreateInst(hv1.Name, hvBlkType1);
                hvInst1.CompRow = compRow;
                hvInst1.CompCol = dsiSwitch;
                hvInst1.X = xHv1Coord;
                hvInst1.Y = yCoord;

                //create a physical connection bind the columns
                ConnectTerms(udbArr, 
                    dsiInst1, dsiInst1.Block.Right, 0, 1,
                    hvInst1, hvBlkType1.Left, 0, 1, DSI_HEIGHT);

                //now connect up to the previous column.
                if (prevUdbCol != null)
                {
                    // The previous column's HV right edge feeds this column's DSI left edge,
                    // making one horizontal chain across the row.
                    ConnectTerms(udbArr, 
                        prevUdbCol, prevUdbCol.Block.Right, 0, 1,
                        dsiInst1, dsiInst1.Block.Left, 0, 1, DSI_HEIGHT);
                }

                // The next column connects to this column's HV instance.
                prevUdbCol = hvInst1;
            }

            return dsiInsts;
        }
        #endregion

        protected override CySjBlockType MakeChip()
        {
            CyPkChip chip = m_db.MappedDesign.Chip;
            CyPkChipParams chipParams = chip.Params;

            // Every architecture instance made below is placed inside this one block type.
            CySjBlockType arrayBlock = m_arch.CreateBlockType(BLOCK_UDBARRAY);

            arrayBlock.Width = UDB_TILE_WIDTH * chipParams.UDBRowsInWound;
            arrayBlock.Height = UDB_PAIR_HEIGHT * (chipParams.UDBColumnsInWound / 2) + (DSI_HEIGHT * 2);

            CySjBlockType udbBlock = null;

            // Switch and UDB block types are built only when a DSI row is used; otherwise udbBlock
            // stays null.
            if (DB.MappedDesign.Chip.Params.UsesBottomDSIRow || DB.MappedDesign.Chip.Params.UsesTopDSIRow)
            {
                GenerateSwitchTypes();
                udbBlock = GenerateUdbBlockTypes();
            }

            // Filled in order top then bottom, matching the row GetDsiTerm picks.
            m_dsiInsts = new CySjInst[chipParams.NumDSIRows][];
            
            int dsiSwitchIDx = 0;
            //top dsi
            if (m_arch.BlockTypeExists(BLOCK_DSISWITCH + "_top"))
            {
                // Each DSI row is built only if its switch type was made.
                m_dsiInsts[dsiSwitchIDx++] = CreateDSI(chip, arrayBlock, true);
            }

            //bottom dsi
            if (m_arch.BlockTypeExists(BLOCK_DSISWITCH + "_bottom"))
            {
                m_dsiInsts[dsiSwitchIDx++] = CreateDSI(chip, arrayBlock, false);
            }

            CySjNet[] dclkGlb;
            // Must run before MakeUdbArray, which ties every UDB and clockreset to these nets.
            MakeClockBlock(arrayBlock, out m_clkBus, out dclkGlb);

            // With no UDB rows the UDB array and its DSI links are skipped.
            if (chipParams.UDBRowsInChop > 0)
            {
                MakeUdbArray(arrayBlock, udbBlock, m_clkBus, dclkGlb);
            }

            // This call will make all the ioPorts.
            MakeIoPorts(arrayBlock, m_clkBus.Second);

            // This makes most of the FFBs that aren't full-custom digital.
            MakeFixedBlocks(arrayBlock, m_clkBus.Second);

            CySjInst[] drqInsts = MakeDMAChannels(arrayBlock, m_clkBus.Second);

            MakeInterrupts(arrayBlock, m_clkBus.Second);

            //  Trigger wires
            MakeTriggerGroups(arrayBlock, drqInsts);

            return arrayBlock;
        }

        private void MakeUdbArray(CySjBlockType udbArr, CySjBlockType udbBlk, CyPair<string, CySjNet> clkBus, CySjNet[] dclkGlb)
        {
            CyPkChip chip = m_db.MappedDesign.Chip;
            CyPkChipParams chipParams = chip.Params;

            // HVB is used when row XOR column parity is 0, HVA otherwise.
            CySjBlockType hvLeftBlk = m_arch.GetBlockType(BLOCK_HVA);
            CySjBlockType hvRightBlk = m_arch.GetBlockType(BLOCK_HVB);
            CySjBlockType ufbBlk = m_arch.GetBlockType(BLOCK_HC);
            CySjBlockType vcBlk = m_arch.GetBlockType(BLOCK_VC);

            // Rows come in pairs: the even row creates the channel and HV instances and the odd
            // row below reuses them.
            m_udbInsts = new CySjUdb[chipParams.UDBRowsInChop][];

            //Iterate through UDB in pairs of rows from top to bottom, left to right
            for (int udbPairRow = 0; udbPairRow < chipParams.UDBRowsInChop; udbPairRow++)
            {
                // Each pair occupies UDB_PAIR_HEIGHT; for example row 3 starts at 1 *
                // UDB_PAIR_HEIGHT before the adjustments below.
                int yPairCoords = (udbPairRow / 2) * UDB_PAIR_HEIGHT;

                //account for the top DSI that is at the top of the chop
                if (chipParams.UsesTopDSIRow)
                {
                    yPairCoords += DSI_HEIGHT;
                }
                
                //The requirement to add the UDB height depends upon if the row being placed
                //is top or bottom row of the pair in the vertical
                bool topRow = (udbPairRow & 1) == 0;
                // The odd row of a pair sits below the even row's UDB and the shared channel; row
                // 3 with a top DSI row ends at UDB_PAIR_HEIGHT + DSI_HEIGHT + UDB_HEIGHT +
                // HC_HEIGHT.
                if (topRow == false)
                {
                    yPairCoords += (UDB_HEIGHT + HC_HEIGHT);
                }

                m_udbInsts[udbPairRow] = new CySjUdb[chipParams.UDBColumnsInChop];
                for (int udbCol = 0; udbCol < chipParams.UDBColumnsInChop; udbCol++)
                {

                    CySjUdb udbNodes = new CySjUdb(udbPairRow, udbCol);
                    m_udbInsts[udbPairRow][udbCol] = udbNodes;

                    CyPkUdb udb = chip.GetUdbAt(udbPairRow, udbCol);
                    int xColCoords = udbCol * UDB_TILE_WIDTH;
                    // HV row 0 belongs to the top DSI row when there is one; for example UDB row 4
                    // uses HV row 3 with a top DSI row and 2 without.
                    int switchRowAdjust = chipParams.UsesTopDSIRow ? 1 + (udbPairRow / 2) : (udbPairRow / 2);

                    // Clearing bit 0 picks the even row of the pair, for example row 5 uses the
                    // channel switch at row 4.
                    CyPkUdbSwitch udbChanSw = chip.GetUdbSwitchAt(udbPairRow & ~1, udbCol);
                    CyPkHVSwitch hvSw = chip.GetHVSwitchAt(switchRowAdjust, udbCol, true);
                    chip.GetHVSwitchAt(switchRowAdjust, udbCol, false);
                    CyPkHVSwitchLocation hvLoc = hvSw.Location;
                    // Same parity rule as GenHVSwitchType, so the instance uses the type built for
                    // this location.
                    CySjBlockType lhvBlk =
                        ((((hvLoc.RowId%2) ^ (hvLoc.ColId%2)) == 0) ? hvRightBlk : hvLeftBlk);

                    CySjInst hcIst, hvInst;

                    int hvOffset = (UDB_WIDTH*2);
                    int xHvIstCoords = xColCoords + hvOffset;

                    if (topRow)
                    {
                        // The shared channel and HV instances sit just below the even row's UDB.
                        int yUdbMsbIstCoords = yPairCoords + UDB_HEIGHT;
                        hcIst = udbArr.CreateInst(udbChanSw.Name, ufbBlk);
                        udbNodes.Hc = hcIst;
                        hcIst.X = xColCoords;
                        hcIst.Y = yUdbMsbIstCoords;
                        hcIst.CompRow = (int)udbChanSw.Location.RowId;
                        hcIst.CompCol = (int)udbChanSw.Location.ColId;
                        hvInst = udbArr.CreateInst(hvSw.Name, lhvBlk);
                        udbNodes.Hv = hvInst;
                        hvInst.X = xHvIstCoords;
                        hvInst.Y = yUdbMsbIstCoords;
                        hvInst.CompRow = (int)hvLoc.RowId;
                        hvInst.CompCol = (int)hvLoc.ColId;

                        // The channel's right edge feeds the HV's left edge port by port across
                        // HC_HEIGHT ports.
                        ConnectTerms(udbArr, hcIst, hcIst.Block.Right, 0, 1, hvInst, hvInst.Block.Left, 0, 1, HC_HEIGHT);

                        //Stitch these up repeatedly because we need a column to hit before the dsi can connect
                        if (udbCol >= 1)
                        {
                            
                            CySjInst prevHVInst = m_udbInsts[udbPairRow][udbCol - 1].Hv;
                            ConnectTerms(udbArr, prevHVInst, prevHVInst.Block.Right, 0, 1, hcIst, hcIst.Block.Left, 0, 1,
                                HC_HEIGHT);
                        }
                    }
                    else
                    {
                        // The odd row reuses the even row's instances, so both UDBs of a pair hang
                        // off one channel.
                        hcIst = m_udbInsts[udbPairRow - 1][udbCol].Hc;
                        hvInst = m_udbInsts[udbPairRow - 1][udbCol].Hv;
                    }

                    udbNodes.Udb = udbArr.CreateInst(udb.Name, udbBlk);
                    udbNodes.Udb.CompRow = udbPairRow;
                    udbNodes.Udb.CompCol = udbCol;
                    udbNodes.Udb.X = xColCoords;
                    udbNodes.Udb.Y = yPairCoords;
                    // The even-row UDB is flipped so its ports face the channel below it.
                    udbNodes.Udb.Flip = topRow;

                    // The UDB ports interleave onto one channel edge: the even row uses channel
                    // Top ports 0, 2, 4…, the odd row Bottom ports 1, 3, 5…, UDB_WIDTH of each.
                    ConnectTerms(udbArr, udbNodes.Udb, udbBlk.PortsByJack, 0, 1, hcIst, (topRow ? ufbBlk.Top : ufbBlk.Bottom),
                        (topRow ? 0 : 1), 2, UDB_WIDTH);

                    // The udb type already carries the clock input ports made by
                    // CreateUdbClockInputs; this ties them to the chip-level nets.
                    ConnectGlobalClocks(udbNodes.Udb, clkBus, dclkGlb);

                    string name = "vc@" + udb.Location.ToString();
                    // Each UDB has a vertical chain instance at the HV column; the even row's
                    // chain meets the HV top, the odd row's meets the HV bottom.
                    udbNodes.Vc = udbArr.CreateInst(name, vcBlk);
                    udbNodes.Vc.CompRow = udbPairRow;
                    udbNodes.Vc.CompCol = udbCol;
                    udbNodes.Vc.X = xHvIstCoords;
                    udbNodes.Vc.Y = yPairCoords;

                    ConnectTerms(udbArr, 
                        udbNodes.Vc, topRow ? vcBlk.Bottom : vcBlk.Top, 0, 1,
                        hvInst, topRow ? lhvBlk.Top : lhvBlk.Bottom, 0, 1, 32);

                    //Stitch these up repeatedly because we need a column to hit before the dsi can connect
                    if (topRow && udbPairRow >= 1)
                    {
                        // The odd row's chain bottom feeds the next pair's even-row chain top, so
                        // vertical routing runs VC, HV, VC, VC, HV and so on down the column.
                        CySjInst prevVcInst = m_udbInsts[udbPairRow - 1][udbCol].Vc;

                        ConnectTerms(udbArr, 
                            prevVcInst, vcBlk.Bottom, 0, 1,
                            udbNodes.Vc, vcBlk.Top, 0, 1, 32);
                    }


                }
            }

            //Make Chain and Carry Terms
            for (int udbRow = 0; udbRow < chipParams.UDBRowsInChop; udbRow++)
            {
                for (int udbCol = 0; udbCol < chipParams.UDBColumnsInChop; udbCol++)
                {
                    CyPkUdb udb = chip.GetUdbAt(udbRow, udbCol);
                    // Chains follow NextInChain; a UDB without a next one starts no chain links.
                    CyPkUdb nextUdb = udb.NextInChain;

                    if (nextUdb != null)
                    {
                        CySjInst u1 = udbArr.Insts[udb.Name];
                        CySjInst u2 = udbArr.Insts[nextUdb.Name];
             
                        //Carry and control chains:
                        ConnectTerminals(udbArr, u1, udbBlk.Ports["pld_co"], u2, udbBlk.Ports["pld_ci"]);

                        ConnectTerminals(udbArr, u1, udbBlk.Ports["ce0"], u2, udbBlk.Ports["ce0i"]);
                        ConnectTerminals(udbArr, u1, udbBlk.Ports["ce1"], u2, udbBlk.Ports["ce1i"]);
                        ConnectTerminals(udbArr, u1, udbBlk.Ports["cl0"], u2, udbBlk.Ports["cl0i"]);
                        ConnectTerminals(udbArr, u1, udbBlk.Ports["cl1"], u2, udbBlk.Ports["cl1i"]);
                        ConnectTerminals(udbArr, u1, udbBlk.Ports["z0"],  u2, udbBlk.Ports["z0i" ]);
                        ConnectTerminals(udbArr, u1, udbBlk.Ports["z1"],  u2, udbBlk.Ports["z1i" ]);
                        ConnectTerminals(udbArr, u1, udbBlk.Ports["ff0"], u2, udbBlk.Ports["ff0i" ]);
                        ConnectTerminals(udbArr, u1, udbBlk.Ports["ff1"], u2, udbBlk.Ports["ff1i" ]);

                        ConnectTerminals(udbArr, u1, udbBlk.Ports["co_msb"],  u2, udbBlk.Ports["ci"]);
                        ConnectTerminals(udbArr, u1, udbBlk.Ports["sol_msb"], u2, udbBlk.Ports["sir"]);
                        ConnectTerminals(udbArr, u1, udbBlk.Ports["cfbo"],    u2, udbBlk.Ports["cfbi"]);

                        // These two chains run the other way, from the next UDB back to this one.
                        ConnectTerminals(udbArr, u2, udbBlk.Ports["cmsbo"], u1, udbBlk.Ports["cmsbi"]);
                        ConnectTerminals(udbArr, u2, udbBlk.Ports["sor"],   u1, udbBlk.Ports["sil"]);

                        ConnectTerminals(udbArr, u1, udbBlk.Ports["cap0"], u2, udbBlk.Ports["cap0i"]);
                        ConnectTerminals(udbArr, u1, udbBlk.Ports["cap1"], u2, udbBlk.Ports["cap1i"]);
                    }
                }
            }
            
            // Only DSI rows that exist are joined to the end rows of the chains.
            if (m_arch.BlockTypeExists(BLOCK_DSISWITCH + "_top"))
            {
                ConnectDSIHVandUDBVC(chip, udbArr, vcBlk, true);
            }
            
            if (m_arch.BlockTypeExists(BLOCK_DSISWITCH + "_bottom"))
            {
                ConnectDSIHVandUDBVC(chip, udbArr, vcBlk, false);
            }
        }

        /// <summary>
        /// Connect the DSI HV switches to the vertical chains of the first or last UDB row
        /// </summary>
        /// <param name="chip"></param>
        /// <param name="udbArr"></param>
        /// <param name="vcBlk"></param>
        /// <param name="top"></param>
        private void ConnectDSIHVandUDBVC(CyPkChip chip, CySjBlockType udbArr, CySjBlockType vcBlk, bool top)
        {
            // Uses the same HV row and parity rules as CreateDSI, so the block name and instance
            // name match what it created.
            CyPkChipParams chipParams = chip.Params;

            for (int udbCol = 0; udbCol < chipParams.UDBColumnsInChop; udbCol++)
            {
                //This is a little confusing.  LHV follows the logic of row->chop (e.g. HVB appears to alternate on chop 0 but follow columns on chop 1)
                int switchRowAdjust = top ? 0 : ((chipParams.UDBRowsInChop / 2) + chipParams.NumDSIRows - 1);
                CyPkHVSwitch hvSw = chip.GetHVSwitchAt(switchRowAdjust, udbCol, true);
                CyPkHVSwitchLocation hvLoc = hvSw.Location;
                String lhv = (((hvLoc.RowId % 2) ^ (hvLoc.ColId % 2)) == 0) ? BLOCK_HVB : BLOCK_HVA;

                String blockName = lhv + (top ? "_top" : "_bottom");

                CySjBlockType lhvBlk = m_arch.GetBlockType(blockName);

                CySjInst hvInst = udbArr.Insts[hvSw.Name];

                // The top DSI joins the first UDB row's chain and the bottom DSI the last row's,
                // 32 ports each.
                CySjInst vcn = m_udbInsts[top ? 0 : chipParams.UDBRowsInChop - 1][udbCol].Vc;

                ConnectTerms(udbArr, 
                    hvInst, top ? lhvBlk.Bottom : lhvBlk.Top, 0, 1,
                    vcn, top ? vcBlk.Top : vcBlk.Bottom, 0, 1, 32);
            }
        }

        #region Connection details for clks, drq, interrupts, etc...
        /// <summary>
        /// Connects only ports that exist on the instance's block; a null bus or a null global
        /// clock entry is skipped.
        /// </summary>
        private static void ConnectGlobalClocks(CySjInst inst, CyPair<string, CySjNet> clkBus, CySjNet[] dclkGlb)
        {
            CySjPort p;
            if (clkBus != null && inst.Block.Ports.TryGetValue(clkBus.First, out p))
            {
                inst.CreateTerm(p, clkBus.Second);
            }

            foreach (CySjNet dclk in dclkGlb)
            {
                if (dclk != null && inst.Block.Ports.TryGetValue(dclk.Name, out p))
                {
                    inst.CreateTerm(p, dclk);
                }
            }
        }

        /// <summary>
        /// The net is named after its driving side: "&lt;inst2&gt;_&lt;port2&gt;" when port2 is an
        /// output, else "&lt;inst1&gt;_&lt;port1&gt;"; for example A.co to input B.ci gives "A_co".
        /// </summary>
        private static CySjNet ConnectTerminals(CySjBlockType udbArr, CySjInst inst1, CySjPort port1, CySjInst inst2, CySjPort port2)
        {
            string name = (port2.Direction == CyDirection.OUTPUT) ?
                inst2.Name + "_" + port2.Name : inst1.Name + "_" + port1.Name;
            CySjNet net = udbArr.CreateNet(name);
            inst1.CreateTerm(port1, net);
            inst2.CreateTerm(port2, net);
            return net;
        }
        #endregion

        #region MakeUDB
        private CySjBlockType MakeUdb(CyPkChip chip)
        {
            // One type stands for every UDB and is built from the boxes of UDB (0,0).
            CySjBlockType udb = m_arch.CreateBlockType("udb");
            udb.Width = 2 * UDB_WIDTH;
            udb.Height = UDB_HEIGHT;

            CySjNet busClk;
            CyPair<string, CySjNet> clkBus;
            CySjNet[] dclkGlb;
            CyPkUdb udb00 = chip.GetUdbAt(0, 0);
            // Creates the UDB clock input ports on the type and returns the bus clock, clock bus
            // and global digital clock nets used below.
            udb00.CreateUdbClockInputs(udb, out busClk, out clkBus, out dclkGlb);


            CyPkUdb u00 = chip.GetUdbAt(0, 0);
            
            CySjBlockType pldBlock = MakePld(u00.GetLabAt(0));
            CySjBlockType dpBlock1 = MakeDp(u00.Dp);
            CySjBlockType statusBlock = MakeStatus();
            CySjBlockType statusIBlock = MakeStatusI();
            CySjBlockType syncBlock = MakeSyncBlock();
            CySjBlockType controlBlock = MakeControl();
            CySjBlockType count7Block = MakeCount7();
            CySjBlockType crBlock = MakeCr(u00.ClkReset, dclkGlb);

            // jackIdx counts udb ports by jack; components that share a range reuse the same udb
            // ports, so their nets join.
            int jackIdx = 0;
            int xOfs = 0;
            CySjInst pld0, pld1, dp1;

            pld0 = udb.CreateInst(pldBlock.Name + COMPIDX_PLD0, pldBlock);
            pld0.X = xOfs;
            pld0.Y = 0;
            pld0.CompIdx = COMPIDX_PLD0;
            ConnectUdbPorts(udb, jackIdx, pld0, pldBlock.PortsByJack);
            jackIdx += pldBlock.PortsByJack.Count;
            xOfs += 2 * LAB_WIDTH;

            pld1 = udb.CreateInst(pldBlock.Name + COMPIDX_PLD1, pldBlock);
            pld1.X = xOfs;
            pld1.Y = 0;
            pld1.CompIdx = COMPIDX_PLD1;
            // pld1's ports are connected in reverse jack order.
            List<CySjPort> pld1PortsByJack = new List<CySjPort>(pldBlock.PortsByJack);
            pld1PortsByJack.Reverse();
            ConnectUdbPorts(udb, jackIdx, pld1, pld1PortsByJack);
            jackIdx += pldBlock.PortsByJack.Count;
            xOfs += 2 * LAB_WIDTH;

            dp1 = udb.CreateInst(dpBlock1.Name, dpBlock1);
            dp1.X = xOfs;
            dp1.Y = 0;
            dp1.CompIdx = COMPIDX_DP;
            ConnectUdbPorts(udb, jackIdx, dp1, dpBlock1.PortsByJack);
            // The bus clock is an internal net of the udb type, not a jack port.
            dp1.CreateTerm(dpBlock1.Ports[PORT_BUSCLK], busClk);

            jackIdx += dpBlock1.PortsByJack.Count;
            xOfs += 24;

            CySjInst status = udb.CreateInst(statusBlock.Name, statusBlock);
            status.X = xOfs;
            status.Y = 0;
            status.CompIdx = COMPIDX_STATUS;
            ConnectUdbPorts(udb, jackIdx, status, statusBlock.PortsByJack);

            int out7thStatusIdx = jackIdx;
            for (int reduce7Idx = 4; reduce7Idx < 8; ++reduce7Idx)
            {
                // Status inputs 4 to 7 share udb ports with the sync outputs that MakeSyncBlock
                // puts at the same positions, so these ports carry both directions.
                udb.PortsByJack[jackIdx + reduce7Idx].Direction = CyDirection.INOUT;
            }

            // The status, statusI and sync cells share one jack range and are stacked at Y 0, 32
            // and 64.
            CySjInst statusI = udb.CreateInst(statusIBlock.Name, statusIBlock);
            statusI.X = xOfs;
            statusI.Y = 32;
            statusI.CompIdx = COMPIDX_STATUSI;
            ConnectUdbPorts(udb, jackIdx, statusI, statusIBlock.PortsByJack);

            CySjInst sync = udb.CreateInst(syncBlock.Name, syncBlock);
            sync.X = xOfs;
            sync.Y = 64;
            sync.CompIdx = COMPIDX_SYNCBLOCK;
            ConnectUdbPorts(udb, jackIdx, sync, syncBlock.PortsByJack);

            jackIdx += statusBlock.PortsByJack.Count;

            // count7 is placed in the status column but shares the control cell's jack range.
            int statXOfs = xOfs;
            xOfs += 16;
            CySjInst controlcell = udb.CreateInst(controlBlock.Name, controlBlock);
            controlcell.X = xOfs;
            controlcell.Y = 0;
            controlcell.CompIdx = COMPIDX_CONTROL;
            int controlIdx = jackIdx;
            ConnectUdbPorts(udb, jackIdx, controlcell, controlBlock.PortsByJack);
            controlcell.CreateTerm(controlBlock.Ports[PORT_BUSCLK], busClk);
            
            CySjInst count7cell = udb.CreateInst(count7Block.Name, count7Block);
            count7cell.X = statXOfs;
            count7cell.Y = 96;
            count7cell.CompIdx = COMPIDX_COUNT7;
            ConnectUdbPorts(udb, jackIdx, count7cell, count7Block.PortsByJack);
            // Needs the status range nets from out7thStatusIdx to build count7's load and enable
            // muxes.
            ConnectCount7StatusPorts(udb, out7thStatusIdx, count7cell);

            jackIdx += controlBlock.PortsByJack.Count;
            xOfs += 16;
            CySjInst clkrstcell = udb.CreateInst(crBlock.Name, crBlock);
            clkrstcell.X = xOfs;
            clkrstcell.Y = 0;
            clkrstcell.CompIdx = COMPIDX_CLKRESET;
            ConnectUdbPorts(udb, jackIdx, clkrstcell, crBlock.PortsByJack);

            jackIdx += crBlock.PortsByJack.Count;

            ConnectGlobalClocks(clkrstcell, clkBus, dclkGlb);

            xOfs += 8;

            // The datapath's parallel inputs read the status range and its parallel outputs drive
            // the control range.
            ConnectDpPinPout(udb, out7thStatusIdx, controlIdx, dp1);

            #region Stub Nets

            // Must run after every ConnectUdbPorts call, so it sees every output sharing a udb
            // port.
            CleanupUdbPorts(udb);

            #endregion

            #region Tie Clocks and resets
            // Connect reuses the clockreset terminal's net, so each CR output is one net however
            // many components it feeds.
            Connect(udb, clkrstcell, crBlock.Ports[CR_CLK_PLD0], pld0, pldBlock.Ports[PORT_CLOCK]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_CLK_PLD1], pld1, pldBlock.Ports[PORT_CLOCK]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_CLK_DP],   dp1,  dpBlock1.Ports[PORT_CLOCK]);
            
            // The five status and control cells all take sc_clk.
            ConnectStatCtrlClock(udb, crBlock, clkrstcell, statusBlock, status);
            ConnectStatCtrlClock(udb, crBlock, clkrstcell, statusIBlock, statusI);
            ConnectStatCtrlClock(udb, crBlock, clkrstcell, syncBlock, sync);
            ConnectStatCtrlClock(udb, crBlock, clkrstcell, controlBlock, controlcell);
            ConnectStatCtrlClock(udb, crBlock, clkrstcell, count7Block, count7cell);

            // sc_clken is shared by all five status and control cells.
            Connect(udb, clkrstcell, crBlock.Ports[CR_CLKEN_PLD0], pld0, pldBlock.Ports[PORT_CLK_EN]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_CLKEN_PLD1], pld1, pldBlock.Ports[PORT_CLK_EN]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_CLKEN_DP],   dp1,  dpBlock1.Ports[PORT_CLK_EN]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_CLKEN_SC],   status, statusBlock.Ports[PORT_CLK_EN]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_CLKEN_SC],   statusI, statusIBlock.Ports[PORT_CLK_EN]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_CLKEN_SC],   sync, syncBlock.Ports[PORT_CLK_EN]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_CLKEN_SC],   controlcell, controlBlock.Ports[PORT_CLK_EN]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_CLKEN_SC], count7cell, count7Block.Ports[PORT_CLK_EN]);

            // One pld_rst drives both PLDs; the sync wrapper gets no reset because it has no reset
            // port.
            Connect(udb, clkrstcell, crBlock.Ports[CR_RST_PLD], pld0, pldBlock.Ports[PORT_RESET]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_RST_PLD], pld1, pldBlock.Ports[PORT_RESET]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_RST_DP],  dp1,  dpBlock1.Ports[PORT_RESET]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_RST_SC],  status, statusBlock.Ports[PORT_RESET]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_RST_SC],  statusI, statusIBlock.Ports[PORT_RESET]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_RST_SC],  controlcell, controlBlock.Ports[PORT_RESET]);
            Connect(udb, clkrstcell, crBlock.Ports[CR_RST_SC], count7cell, count7Block.Ports[PORT_RESET]);
            #endregion

            #region UDB array connections (PLD cin cout)
            CyPkCompDefMacroCell cdmc = m_db.MappedDesign.CompDefMacroCell;
            CySjNet cc = udb.CreateNet("pld_cc"); // don't name the same as ports don't want it tied out
            // pld0's carry out feeds pld1's carry in inside the UDB; pld0's carry in and pld1's
            // carry out become the udb ports "pld_ci" and "pld_co".
            pld0.CreateTerm(pldBlock.Ports[cdmc.Cout.Name], cc);
            pld1.CreateTerm(pldBlock.Ports[cdmc.Cin.Name], cc);
            CreateUdbChain(udb, pld0, pldBlock.Ports[cdmc.Cin.Name],  "pld_ci",
                            pld1, pldBlock.Ports[cdmc.Cout.Name], "pld_co");
            #endregion

            #region Chain Connects
            // Every datapath chain port becomes a udb port of the same name, which MakeUdbArray
            // links between neighbouring UDBs.
            CreateUdbChain(udb, dp1, dpBlock1.Ports["ce0i"], dp1, dpBlock1.Ports["ce0"]);
            CreateUdbChain(udb, dp1, dpBlock1.Ports["cl0i"], dp1, dpBlock1.Ports["cl0"]);
            CreateUdbChain(udb, dp1, dpBlock1.Ports["ce1i"], dp1, dpBlock1.Ports["ce1"]);
            CreateUdbChain(udb, dp1, dpBlock1.Ports["cl1i"], dp1, dpBlock1.Ports["cl1"]);
            CreateUdbChain(udb, dp1, dpBlock1.Ports[ "z0i"], dp1, dpBlock1.Ports[ "z0"]);
            CreateUdbChain(udb, dp1, dpBlock1.Ports["ff0i"], dp1, dpBlock1.Ports["ff0"]);
            CreateUdbChain(udb, dp1, dpBlock1.Ports[ "z1i"], dp1, dpBlock1.Ports[ "z1"]);
            CreateUdbChain(udb, dp1, dpBlock1.Ports["ff1i"], dp1, dpBlock1.Ports["ff1"]);

            CreateUdbChain(udb, dp1, dpBlock1.Ports[    "ci"], dp1, dpBlock1.Ports["co_msb"]);
            CreateUdbChain(udb, dp1, dpBlock1.Ports[   "sir"], dp1, dpBlock1.Ports["sol_msb"]);
            CreateUdbChain(udb, dp1, dpBlock1.Ports[  "cfbi"], dp1, dpBlock1.Ports["cfbo"]);
            CreateUdbChain(udb, dp1, dpBlock1.Ports["cmsbi"], dp1, dpBlock1.Ports["cmsbo"]);
            CreateUdbChain(udb, dp1, dpBlock1.Ports[  "sil"], dp1, dpBlock1.Ports["sor"]);

            CreateUdbChain(udb, dp1, dpBlock1.Ports["cap0i"], dp1, dpBlock1.Ports["cap0"]);
            CreateUdbChain(udb, dp1, dpBlock1.Ports["cap1i"], dp1, dpBlock1.Ports["cap1"]);
            #endregion

            return udb;
        }

        /// <summary>
        /// All four clock ports of the component share the sc_clk net.
        /// </summary>
        private static void ConnectStatCtrlClock(CySjBlockType udb, CySjBlockType clockreset, CySjInst crInst,
                                                 CySjBlockType compType, CySjInst udbComp)
        {
            Connect(udb, crInst, clockreset.Ports[CR_CLK_SC], udbComp, compType.Ports[PORT_CLOCK]);
            Connect(udb, crInst, clockreset.Ports[CR_CLK_SC], udbComp, compType.Ports[PORT_CLOCK_N]);
            Connect(udb, crInst, clockreset.Ports[CR_CLK_SC], udbComp, compType.Ports[PORT_EXTCLK]);
            Connect(udb, crInst, clockreset.Ports[CR_CLK_SC], udbComp, compType.Ports[PORT_EXTCLK_N]);
        }

        /// <summary>
        /// If the source instance already has a terminal on srcPort, the new sink joins that net;
        /// otherwise a net "&lt;srcInst&gt;_&lt;srcPort&gt;" is made, for example
        /// "clockreset_sc_clk".
        /// </summary>
        private static CySjNet Connect(CySjBlockType block, 
            CySjInst srcInst, CySjPort srcPort, CySjInst dstInst, CySjPort dstPort)
        {
            CySjNet net;
            CySjTerm term;
            if (srcInst.Terminals.TryGetValue(srcPort.Name, out term))
            {
                net = term.Net;
            }
            else
            {
                net = block.CreateNet(srcInst.Name + "_" + srcPort.Name);
                srcInst.CreateTerm(srcPort, net);
            }
            dstInst.CreateTerm(dstPort, net);

            return net;
        }

        /// <summary>
        /// Walks ports in order with idx as the udb jack index; a port already present at idx (from
        /// a component sharing the range) is reused, otherwise a udb port and net
        /// "&lt;inst&gt;_&lt;port&gt;" are made at the instance offset plus the port offset.
        /// </summary>
        private static void ConnectUdbPorts(CySjBlockType udb, int idx,
            CySjInst inst, IEnumerable<CySjPort> ports)
        {
            foreach (CySjPort p in ports)
            {
                string name = inst.Name + "_" + p.Name;
                CySjPort udbPort;
                // A null entry counts as absent, so a new port is made there.
                if (idx < udb.PortsByJack.Count && udb.PortsByJack[idx] != null)
                {
                    udbPort = udb.PortsByJack[idx];
                }
                else
                {
                    udbPort = udb.CreatePortAndNet(name, p.Direction, idx);
                    udbPort.X = inst.X + p.X;
                    udbPort.Y = inst.Y + p.Y;
                }
 
                idx++;
                inst.CreateTerm(p, udbPort.Net);
            }
        }

        /// <summary>
        /// Where more than one output terminal sits on a udb port's net, each output gets its own
        /// net "in_&lt;port&gt;" and a mux "&lt;udbport&gt;_permute" picks which one drives the udb
        /// net.
        /// </summary>
        private static void CleanupUdbPorts(CySjBlockType udb)
        {
            List<CySjTerm> inputTerms = new List<CySjTerm>();
            foreach (CySjPort p in udb.PortsByJack)
            {
                CySjNet net = p.Net;
                foreach (ICySjNetAcceptor acc in net.Terminals)
                {
                    CySjPort port = acc as CySjPort;
                    CySjTerm term = acc as CySjTerm;
                    // Only terminals of sub-instances count; the udb port itself on the net is
                    // ignored.
                    if (port == null && term != null && term.Port.Direction == CyDirection.OUTPUT)
                    {
                        inputTerms.Add(term);
                    }
                }
                // For example a control output and the count7 output at the same position share a
                // port, so that port gets a two-input mux.
                if (inputTerms.Count > 1)
                {
                    CySjNet[] inputNets = new CySjNet[inputTerms.Count];
                    int idx = 0;
                    foreach (CySjTerm term in inputTerms)
                    {
                        inputNets[idx] = udb.CreateNet("in_" + term.Port.Name);
                        term.Net = inputNets[idx];
                        ++idx;
                    }

                    CreateMux(udb, p.Name + "_permute", p.Net, inputNets);
                }
                inputTerms.Clear();
            }
        }

        private void ConnectCount7StatusPorts(CySjBlockType udb, int statIdx, CySjInst count7)
        {
            CyPkCompDefCount7Cell cdc = m_db.MappedDesign.CompDefCount7Cell;
            // count7's load is picked from the nets of status jacks 0 to 3.
            CySjPermute ldMux = udb.CreatePermute("c7_ld_mux", 1);
            CySjNet ld = udb.CreateNet("c7_ld");
            ldMux.AddOutput(ld.Name, ld);
            count7.CreateTerm(count7.Block.Ports[cdc.Load.Name], ld);
            for (int idx = 0; idx < 4; ++idx)
            {
                ldMux.AddInput("in_" + (idx), udb.PortsByJack[statIdx + idx].Net);
            }

            // Its enable is picked from the nets of status jacks 4 to 7, numbered in_0 to in_3.
            CySjPermute enMux = udb.CreatePermute("c7_en_mux", 1);
            CySjNet en = udb.CreateNet("c7_en");
            enMux.AddOutput(en.Name, en);
            count7.CreateTerm(count7.Block.Ports[cdc.Enable.Name], en);
            int enIdx = 0;
            for (int idx = 4; idx < 8; ++idx)
            {
                enMux.AddInput("in_" + (enIdx++), udb.PortsByJack[statIdx + idx].Net);
            }
        }

        private static void ConnectDpPinPout(CySjBlockType udb, int statIdx, int ctrlIdx, CySjInst dp)
        {
            // p_in_0 to p_in_7 read the eight status-range nets, and p_out_0 to p_out_7 the eight
            // control-range nets; the ports come from MakeDp.
            for (int idx = 0; idx < 8; ++idx)
            {
                int portIdx = statIdx + idx;
                CySjPort pin = dp.Block.Ports["p_in_" + idx];
                CySjPort port = udb.PortsByJack[portIdx];
                dp.CreateTerm(pin, port.Net);
            }
            for (int idx = 0; idx < 8; ++idx)
            {
                int portIdx = ctrlIdx + idx;
                CySjPort pout = dp.Block.Ports["p_out_" + idx];
                CySjPort port = udb.PortsByJack[portIdx];
                dp.CreateTerm(pout, port.Net);
            }
        }

        private static void CreateUdbChain(CySjBlockType udb, CySjInst inputInst, CySjPort inputPort,
            CySjInst outputInst, CySjPort outputPort)
        {
            // Uses the component port names as the udb port names.
            CreateUdbChain(udb, inputInst, inputPort, inputPort.Name, outputInst, outputPort, outputPort.Name);
        }

        private static void CreateUdbChain(CySjBlockType udb, CySjInst inputInst, CySjPort inputPort, string inputName,
            CySjInst outputInst, CySjPort outputPort, string outputName)
        {
            {
                // An INPUT udb port feeds inputPort and an OUTPUT udb port carries outputPort,
                // each with its own net.
                CySjPort chainPort = udb.CreatePortAndNet(inputName, CyDirection.INPUT);
                CySjNet chainNet = chainPort.Net;
                inputInst.CreateTerm(inputPort, chainNet);
            }

            {
                CySjPort chainPort = udb.CreatePortAndNet(outputName, CyDirection.OUTPUT);
                CySjNet chainNet = chainPort.Net;
                outputInst.CreateTerm(outputPort, chainNet);
            }
        }

        private CySjBlockType GenUdbBlockType(string name, CyBox box, int width, int height)
        {
            CySjBlockType blockType = m_arch.CreateBlockType(name);
            blockType.Width = width * 2; //room for the clock cross connect switch that is not terminated in instantitation (but has capacitance).
            blockType.Height = height;

            // One port per owned jack along the bottom edge, two units apart; for example jack 3
            // lands at X 6.
            AddPortsToBlock(blockType, box, 0, height, 2, 0);

            // Shared clock, enable and reset inputs that MakeUdb ties to the clockreset outputs.
            blockType.CreatePort(PORT_CLOCK, CyDirection.INPUT);
            blockType.CreatePort(PORT_CLK_EN, CyDirection.INPUT);
            blockType.CreatePort(PORT_RESET, CyDirection.INPUT);

            return blockType;
        }
        #endregion

        #region MakeCr
        private CySjBlockType MakeCr(CyBox box, CySjNet[] dclkGlb)
        {
            const int CLK_RST_WIDTH = 8;
            int clkRstHeight = UDB_HEIGHT;

            CySjBlockType crBlock = m_arch.CreateBlockType(BLOCK_CLOCKRESET);
            crBlock.Width = CLK_RST_WIDTH;
            crBlock.Height = clkRstHeight;
            // Jack ports sit along the bottom edge two units apart.
            AddPortsToBlock(crBlock, box, 0, clkRstHeight, 2, 0);

            CySjPort[] portsByJack = new CySjPort[4];
            CySjNet[] inNetsByJack = new CySjNet[4];
            // The first four jack ports get nets; these four nets are the inputs of every reset,
            // enable and ext-clock mux.
            for (int idx = 0; idx < 4; ++idx)
            {
                string name = box.GetOwnedJackAt(idx).NameTag;
                portsByJack[idx] = crBlock.Ports[name];
                portsByJack[idx].Net = crBlock.CreateNet(name);

                inNetsByJack[idx] = portsByJack[idx].Net;
            }
            CySjNet clkExt = crBlock.CreatePortAndNet(UdbInputClkName, CyDirection.INPUT).Net;

            // Takes the first 8 entries of dclkGlb by name, so that array must hold at least 8
            // non-null nets.
            CySjNet[] dclkGlbNets = new CySjNet[8];
            for (int i = 0; i < 8; i++)
            {
                dclkGlbNets[i] = crBlock.CreatePortAndNet(dclkGlb[i].Name, CyDirection.INPUT).Net;
            }

            CySjPort pld0ClkPort = crBlock.CreatePortAndNet(CR_CLK_PLD0, CyDirection.OUTPUT);
            CySjPort pld1ClkPort = crBlock.CreatePortAndNet(CR_CLK_PLD1, CyDirection.OUTPUT);
            CySjPort dpClkPort   = crBlock.CreatePortAndNet(  CR_CLK_DP, CyDirection.OUTPUT);
            CySjPort scClkPort   = crBlock.CreatePortAndNet(  CR_CLK_SC, CyDirection.OUTPUT);
            CySjPort pld0RstPort = crBlock.CreatePortAndNet( CR_RST_PLD, CyDirection.OUTPUT);
            CySjPort dpRstPort   = crBlock.CreatePortAndNet(  CR_RST_DP, CyDirection.OUTPUT);
            CySjPort scRstPort   = crBlock.CreatePortAndNet(  CR_RST_SC, CyDirection.OUTPUT);
            CySjPort pld0EnPort  = crBlock.CreatePortAndNet(CR_CLKEN_PLD0, CyDirection.OUTPUT);
            CySjPort pld1EnPort  = crBlock.CreatePortAndNet(CR_CLKEN_PLD1, CyDirection.OUTPUT);
            CySjPort dpEnPort    = crBlock.CreatePortAndNet(CR_CLKEN_DP, CyDirection.OUTPUT);
            CySjPort scEnPort    = crBlock.CreatePortAndNet(CR_CLKEN_SC, CyDirection.OUTPUT);

            // One reset mux serves both PLDs.
            CreateMux(crBlock, "rst_pld_mux", pld0RstPort.Net, inNetsByJack);
            CreateMux(crBlock, "rst_dp_mux",  dpRstPort.Net, inNetsByJack);
            CreateMux(crBlock, "rst_sc_mux",  scRstPort.Net, inNetsByJack);

            // The ext-clock mux output is internal and feeds the clock muxes.
            CySjNet extclkNet = crBlock.CreateNet("ext_clk");   // can't read jacks to create nets, so create a new net
            CreateMux(crBlock, "extclk_mux", extclkNet, inNetsByJack);

            CreateMux(crBlock, "clken_pld0_mux", pld0EnPort.Net, inNetsByJack);
            CreateMux(crBlock, "clken_pld1_mux", pld1EnPort.Net, inNetsByJack);
            CreateMux(crBlock, "clken_dp_mux",    dpEnPort.Net, inNetsByJack);
            CreateMux(crBlock, "clken_sc_mux",    scEnPort.Net, inNetsByJack);

            // Clocks are selected from the global digital clocks, the external clock mux
            // and the udb input clock.
            CySjNet[] clkInNetsByJack = new CySjNet[dclkGlbNets.Length + 2];
            // For each clock mux, in_0 to in_7 are the global digital clocks, in_8 the ext clock
            // and in_9 the UDB input clock.
            Array.Copy(dclkGlbNets, clkInNetsByJack, dclkGlbNets.Length);
            clkInNetsByJack[clkInNetsByJack.Length - 2] = extclkNet;
            clkInNetsByJack[clkInNetsByJack.Length - 1] = clkExt;

            CreateMux(crBlock, "clk_pld0_mux",     pld0ClkPort.Net, clkInNetsByJack);
            CreateMux(crBlock, "clk_pld1_mux", pld1ClkPort.Net, clkInNetsByJack);
            CreateMux(crBlock, "clk_dp_mux",   dpClkPort.Net, clkInNetsByJack);
            CreateMux(crBlock, "clk_sc_mux",     scClkPort.Net, clkInNetsByJack);

            return crBlock;
        }
        #endregion

        #region MakePld
        private CySjBlockType MakePld(CyPkLabBox box)
        {
            CySjBlockType pldBlock = GenUdbBlockType(BLOCK_PLD, box, LAB_WIDTH, UDB_HEIGHT);

            // Every PLD input port net is an input of this permute; every macrocell product input
            // is one of its outputs.
            CySjPermute inputPermute = pldBlock.CreatePermute("input_permute", box.NumInputs);
            CySjPermute[] outputPermute = new CySjPermute[box.NumOutputs];

            CySjPort[] pldInPorts = new CySjPort[box.NumInputs];
            CySjPort[] pldOutPorts = new CySjPort[box.NumOutputs];

            for (int i = 0; i < box.NumInputs; ++i)
            {
                CyJack j = box.GetOwnedJackAt(i);
                pldInPorts[i] = pldBlock.Ports[j.NameTag];
                pldInPorts[i].Net = pldBlock.CreateNet(pldInPorts[i].Name);
                inputPermute.AddInput(pldInPorts[i].Net.Name, pldInPorts[i].Net);
            }

            // Output ports follow the inputs among the box's owned jacks; each gets its own
            // one-output permute.
            for (int i = 0; i < box.NumOutputs; ++i)
            {
                CyJack j = box.GetOwnedJackAt(box.NumInputs + i);
                pldOutPorts[i] = pldBlock.Ports[j.NameTag];
                pldOutPorts[i].Net = pldBlock.CreateNet(pldOutPorts[i].Name);
                outputPermute[i] = pldBlock.CreatePermute("output_permute" + i, 1);
                outputPermute[i].AddOutput(pldOutPorts[i].Net.Name, pldOutPorts[i].Net);
            }

            // Clock, enable and reset are single nets shared by every macrocell.
            CySjNet clkNet = pldBlock.Ports[PORT_CLOCK].Net = pldBlock.CreateNet(PORT_CLOCK);
            CySjNet clkenNet = pldBlock.Ports[PORT_CLK_EN].Net = pldBlock.CreateNet(PORT_CLK_EN);
            CySjNet rstNet = pldBlock.Ports[PORT_RESET].Net = pldBlock.CreateNet(PORT_RESET);
            CySjNet cin = pldBlock.CreatePortAndNet("cin", CyDirection.INPUT).Net;
            CySjPort cout = pldBlock.CreatePort("cout", CyDirection.OUTPUT);

            CySjBlockType macrocell = MakeMc(pldBlock);

            CySjInst[] macrocells = new CySjInst[box.NumOutputs];
            // Carry runs cin into mc0, then "cout<i>" from each macrocell into the next, and the
            // last one becomes the cout port; with 4 outputs that is cin, cout0, cout1, cout2,
            // cout3.
            CySjNet mccNet = cin;

            CyPkCompDefMacroCell cdmc = m_db.MappedDesign.CompDefMacroCell;
            for (int i = 0; i < box.NumOutputs; ++i)
            {
                CySjInst mc = pldBlock.CreateInst("mc" + i, macrocell);
                mc.CompIdx = i;
                mc.X = 0;
                // Macrocells are stacked 32 units apart.
                mc.Y = i * 32;
                macrocells[i] = mc;
                ConnectMcInputs(pldBlock, mc, inputPermute, cdmc.Main.Name);
                ConnectMcInputs(pldBlock, mc, inputPermute, cdmc.Cpt0.Name);
                ConnectMcInputs(pldBlock, mc, inputPermute, cdmc.Cpt1.Name);
                mc.CreateTerm(macrocell.Ports[cdmc.Cin.Name], mccNet);
                mccNet = pldBlock.CreateNet("cout" + i);
                mc.CreateTerm(macrocell.Ports[cdmc.Cout.Name], mccNet);
                CySjNet qNet = pldBlock.CreateNet("q_" + i);
                mc.CreateTerm(macrocell.Ports[cdmc.Q.Name], qNet);
                CySjNet qFixedNet = pldBlock.CreateNet("q_fixed_"+i);
                mc.CreateTerm(macrocell.Ports[cdmc.Q.Name + "_fixed"], qFixedNet);
                // Output i can take any macrocell's q through the permute, or its own macrocell's
                // q_fixed only.
                for (int mcOutIdx = 0; mcOutIdx < box.NumOutputs; ++mcOutIdx)
                {
                    outputPermute[mcOutIdx].AddInput(qNet.Name, qNet);
                }
                outputPermute[i].AddInput(qFixedNet.Name, qFixedNet);
                mc.CreateTerm(macrocell.Ports[cdmc.Clk.Name + "_0"], clkNet);
                mc.CreateTerm(macrocell.Ports[cdmc.ClkEnable.Name], clkenNet);
                // The reset net drives both the AR and AP ports.
                mc.CreateTerm(macrocell.Ports[cdmc.AR.Name + "_0"], rstNet);
                mc.CreateTerm(macrocell.Ports[cdmc.AP.Name + "_0"], rstNet);
            }

            cout.Net = mccNet;

            return pldBlock;
        }

        private void ConnectMcInputs(CySjBlockType pld, CySjInst mc, CySjPermute permute, string portDefName)
        {
            CySjBlockType macrocell = mc.Block;
            // Each of the three product inputs has 12 ports "<portdef>_0" to "_11", each on a net
            // "<mc>_<portdef>_<i>" fed from the input permute.
            for (int i = 0; i < 12; ++i)
            {
                string name = portDefName + "_" + i;
                CySjPort port = macrocell.Ports[name];
                CySjNet net = pld.CreateNet(mc.Name + "_" + name);
                permute.AddOutput(net.Name, net);
                mc.CreateTerm(port, net);
            }
        }

        private CySjBlockType MakeMc(CySjBlockType pldType)
        {
            CySjBlockType blockType = m_arch.CreateBlockType("macrocell");
            blockType.Width = pldType.Width;
            // Six macrocells stack in one PLD height.
            blockType.Height = pldType.Height / 6;

            CyPkCompDefMacroCell cdmc = m_db.MappedDesign.CompDefMacroCell;
            foreach (CyPortDef portDef in cdmc.PortDefs)
            {
                int width = 1;
                bool alwaysMakeWide = false;
                // Fixed-width wide ports expand to their width, AP, AR and Clk to one port ending
                // "_0" (the names MakePld uses), and other wide ports to 12.
                if (portDef.IsWide)
                {
                    if (portDef.IsFixedWidth)
                    {
                        width = portDef.FixedWidth;
                    }
                    else if (portDef == cdmc.AP || portDef == cdmc.AR || portDef == cdmc.Clk)
                    {
                        width = 1;
                        alwaysMakeWide = true;
                    }
                    else
                    {
                        width = 12;
                    }
                }
                if (width != 1 || alwaysMakeWide)
                {
                    for (int i = 0; i < width; ++i)
                    {
                        blockType.CreatePort(portDef.Name + "_" + i, portDef.Direction);
                    }
                }
                else
                {
                    CySjPort p = blockType.CreatePort(portDef.Name, portDef.Direction);
                    // Q also gets a "_fixed" twin at the same position, used by the PLD output
                    // permutes.
                    if (portDef == cdmc.Q)
                    {
                        CySjPort fixedport = blockType.CreatePort(portDef.Name+"_fixed", portDef.Direction);
                        fixedport.X = p.X;
                        fixedport.Y = p.Y;
                    }
                }
            }

            return blockType;
        }
        #endregion

        #region MakeDp
        CySjBlockType MakeDp(CyBox box)
        {
            CyPkCompDefDatapathCell cdd = m_db.MappedDesign.CompDefDPCell;

            // These ports are kept off the inner datapath by CreateCompDefPorts and added back
            // below as direct chain and parallel ports.
            IDictionary<string, int> excludedPorts = new Dictionary<string, int>()
            {
                { "chain_in", 0 },
                { "chain_out", 0 },
                { "p_in", 0 },
                { "p_out", 0 }
            };
            // Ports with these names are tied straight through rather than permuted.
            List<string> commonUdbPorts = new List<string> { PORT_CLOCK, PORT_CLK_EN, PORT_RESET, PORT_BUSCLK };
            string[] chainIn = { "ce0i", "cl0i", "ce1i", "cl1i", "z0i", "z1i", "ff0i", "ff1i",
                                             "ci", "sir", "cfbi", "sil", "cmsbi", "cap0i", "cap1i" };
            string[] chainOut = { "ce0", "cl0", "ce1", "cl1", "z0", "z1", "ff0", "ff1",
                                            "co_msb", "sol_msb", "cfbo", "sor", "cmsbo", "cap0", "cap1" };
            string[] pIns = { "p_in_0", "p_in_1", "p_in_2", "p_in_3", "p_in_4", "p_in_5", "p_in_6", "p_in_7" };
            string[] pOuts = { "p_out_0", "p_out_1", "p_out_2", "p_out_3", "p_out_4", "p_out_5", "p_out_6", "p_out_7" };
            // Concat is lazy and reads the arrays each time it is enumerated, so both lists can be
            // walked more than once.
            IEnumerable<string> chainPorts = Concat(chainIn, pIns);
            IEnumerable<string> udbChainPorts = Concat(chainOut, pOuts);
            // The wrapper is 24 wide (12 doubled) and holds the datapath instance plus permutes.
            CySjBlockType dpWrapperBlock = GenUdbBlockType(BLOCK_DP_WRAPPER, box, 12, UDB_HEIGHT);
            dpWrapperBlock.CreatePort(PORT_BUSCLK, CyDirection.INPUT);
            
            CySjBlockType dpBlock = m_arch.CreateBlockType(BLOCK_DP);
            dpBlock.Width = dpWrapperBlock.Width;
            // The inner datapath uses two thirds of the wrapper height.
            dpBlock.Height = dpWrapperBlock.Height * 2 / 3;
            CreateCompDefPorts(dpBlock, cdd.PortDefs, excludedPorts);

            dpBlock.CreatePort(PORT_BUSCLK, CyDirection.INPUT);
            
            // Wrapper inputs enter through the input permute and datapath outputs leave through
            // the output permute, so signals can swap pins on both sides.
            CySjPermute inputPermute = dpWrapperBlock.CreatePermute("input_permute", 6);
            CySjPermute outputPermute = dpWrapperBlock.CreatePermute("output_permute", 6);

            // These loops run before the chain ports are added, so chain ports never enter a
            // permute.
            IEnumerator<CySjPort> portEnumerator = dpWrapperBlock.Ports.Values.GetEnumerator();
            while (portEnumerator.MoveNext())
            {
                CySjPort p = portEnumerator.Current;
                if (!commonUdbPorts.Contains(p.Name))
                {
                    p.Net = dpWrapperBlock.CreateNet(p.Name);
                    if (p.Direction == CyDirection.OUTPUT)
                    {
                        outputPermute.AddOutput(p.Net.Name, p.Net);
                    }
                    else
                    {
                        inputPermute.AddInput(p.Net.Name, p.Net);
                    }
                }
            }

            {
                CySjInst dp = dpWrapperBlock.CreateInst("datapath", dpBlock);
                dp.X = 0;
                dp.Y = 0;

                // Inner ports are all placed at the datapath's centre.
                portEnumerator = dpBlock.Ports.Values.GetEnumerator();
                while (portEnumerator.MoveNext())
                {
                    CySjPort p = portEnumerator.Current;
                    p.X = dpBlock.Width / 2;
                    p.Y = dpBlock.Height / 2;

                    if (!commonUdbPorts.Contains(p.Name))
                    {
                        CySjNet net = dpWrapperBlock.CreateNet(p.Name);
                        dp.CreateTerm(p, net);
                        if (p.Direction == CyDirection.OUTPUT)
                        {
                            outputPermute.AddInput(net.Name, net);
                        }
                        else
                        {
                            inputPermute.AddOutput(net.Name, net);
                        }
                    }
                }

                // Chain inputs and parallel inputs are added as matching wrapper and datapath
                // ports.
                IEnumerator<string> stringEnumerator = chainPorts.GetEnumerator();
                while (stringEnumerator.MoveNext())
                {
                    string p = stringEnumerator.Current;
                    CySjNet net = dpWrapperBlock.CreateNet(p);
                    dpWrapperBlock.AddPort(new CySjPort(p, CyDirection.INPUT) { Net = net });

                    dpBlock.CreatePort(p, CyDirection.INPUT);
                }

                stringEnumerator = udbChainPorts.GetEnumerator();
                while (stringEnumerator.MoveNext())
                {
                    string p = stringEnumerator.Current;
                    CySjNet net = dpWrapperBlock.CreateNet(p);
                    dpWrapperBlock.AddPort(new CySjPort(p, CyDirection.OUTPUT) { Net = net });

                    dpBlock.CreatePort(p, CyDirection.OUTPUT);
                }

                // Each chain port of the datapath shares the wrapper port's net directly.
                stringEnumerator = Concat(chainPorts, udbChainPorts).GetEnumerator();
                while (stringEnumerator.MoveNext())
                {
                    string p = stringEnumerator.Current;
                    dp.CreateTerm(dpBlock.Ports[p], dpWrapperBlock.Ports[p].Net);
                }

                // Clock, enable, reset and bus clock get wrapper nets and tie straight to the
                // datapath.
                dp.CreateTerm(dpBlock.Ports[PORT_CLOCK], dpWrapperBlock.Ports[PORT_CLOCK].Net = dpWrapperBlock.CreateNet(PORT_CLOCK));
                dp.CreateTerm(dpBlock.Ports[PORT_CLK_EN], dpWrapperBlock.Ports[PORT_CLK_EN].Net = dpWrapperBlock.CreateNet(PORT_CLK_EN));
                dp.CreateTerm(dpBlock.Ports[PORT_RESET], dpWrapperBlock.Ports[PORT_RESET].Net = dpWrapperBlock.CreateNet(PORT_RESET));
                dp.CreateTerm(dpBlock.Ports[PORT_BUSCLK], dpWrapperBlock.Ports[PORT_BUSCLK].Net = dpWrapperBlock.CreateNet(PORT_BUSCLK));
            }

            return dpWrapperBlock;
        }
        #endregion

        #region MakeStatus
        private CySjBlockType MakeStatus()
        {
            CyPkCompDefStatusCell cds = m_db.MappedDesign.CompDefStatusCell;
            CySjBlockType status = m_arch.CreateBlockType(BLOCK_STATUS);
            status.Width = 16; //Original statuscell_fit is 16 ports wide. Using more as an explicit reminder to add more blocktype to fulfill architecture requirements
            status.Height = UDB_HEIGHT / 6;

            // Eight status inputs use jack indices 0 to 7 on the bottom edge, two units apart.
            for (int statusIdx = 0; statusIdx < 8; ++statusIdx)
            {
                CySjPort p = status.CreatePort(cds.Status.Name + "_" + statusIdx, CyDirection.INPUT, statusIdx);
                p.X = 2 * statusIdx;
                p.Y = status.Height;
            }

            CySjPort wclkPort = status.CreatePort(cds.Clock.Name, CyDirection.INPUT);
            CySjPort cntlClkNotPort = status.CreatePort(PORT_CLOCK_N, CyDirection.INPUT);
            CySjPort extClkPort = status.CreatePort(PORT_EXTCLK, CyDirection.INPUT);
            CySjPort extClkNotPort = status.CreatePort(PORT_EXTCLK_N, CyDirection.INPUT);
            //Cut some slack here for a port for the routing switch
            CySjPort rstPort = status.CreatePort(cds.Reset.Name, CyDirection.INPUT);
            CySjPort clkenPort = status.CreatePort(cds.ClkEnable.Name, CyDirection.INPUT);
            
            return status;
        }

        private CySjBlockType MakeStatusI()
        {
            CyPkCompDefStatusICell cds = m_db.MappedDesign.CompDefStatusICell;
            CySjBlockType status = m_arch.CreateBlockType(BLOCK_STATUSI);
            status.Width = 16; //Original statusicell_fit is 16 ports wide. Using more as an explicit reminder to add more blocktype to fulfill architecture requirements
            status.Height = UDB_HEIGHT / 6;

            // Only seven status inputs; jack 7 is the interrupt output, which GetExcludedSwitches
            // reads as jack 7.
            for (int statusIdx = 0; statusIdx < 7; ++statusIdx)
            {
                CySjPort p = status.CreatePort(cds.Status.Name + "_" + statusIdx, CyDirection.INPUT, statusIdx);
                p.X = 2 * statusIdx;
                p.Y = status.Height;
            }
            status.CreatePort(cds.Interrupt.Name, CyDirection.OUTPUT, 7);

            CySjPort wclkPort = status.CreatePort(cds.Clock.Name, CyDirection.INPUT);
            CySjPort cntlClkNotPort = status.CreatePort(PORT_CLOCK_N, CyDirection.INPUT);
            CySjPort extClkPort = status.CreatePort(PORT_EXTCLK, CyDirection.INPUT);
            CySjPort extClkNotPort = status.CreatePort(PORT_EXTCLK_N, CyDirection.INPUT);
            //Cut some slack here for a port for the routing switch
            CySjPort rstPort = status.CreatePort(cds.Reset.Name, CyDirection.INPUT);
            CySjPort clkenPort = status.CreatePort(cds.ClkEnable.Name, CyDirection.INPUT);

            return status;
        }

        private CySjBlockType MakeSyncBlock()
        {
            CySjBlockType statusBlock = m_arch.CreateBlockType(BLOCK_SYNC_WRAPPER);
            statusBlock.Width = 16;
            statusBlock.Height = UDB_HEIGHT / 6;

            // The inner sync type is a quarter of the wrapper width.
            CySjBlockType sync = MakeSync(statusBlock);

            CySjNet cntlClk = statusBlock.CreatePortAndNet(PORT_CLOCK, CyDirection.INPUT).Net;
            CySjNet cntlClkNot = statusBlock.CreatePortAndNet(PORT_CLOCK_N, CyDirection.INPUT).Net;
            CySjNet extClk = statusBlock.CreatePortAndNet(PORT_EXTCLK, CyDirection.INPUT).Net;
            CySjNet extClkNot = statusBlock.CreatePortAndNet(PORT_EXTCLK_N, CyDirection.INPUT).Net;
            CySjNet clkenNet = statusBlock.CreatePortAndNet(PORT_CLK_EN, CyDirection.INPUT).Net;

            CySjPort[] syncIns = new CySjPort[4];
            CySjPort[] syncOuts = new CySjPort[4];
            int idx = 0;
            for (int i = 0; i < 4; ++i)
            {
                // Sync inputs take jacks 0 to 3 and outputs jacks 4 to 7, matching status jacks 4
                // to 7 that MakeUdb sets to INOUT.
                syncIns[i] = statusBlock.CreatePortAndNet("sync" + i + "in", CyDirection.INPUT, idx++);
                syncIns[i].X = i * 2;
                syncIns[i].Y = statusBlock.Height;
            }
            for (int i = 0; i < 4; ++i)
            {
                syncOuts[i] = statusBlock.CreatePortAndNet("sync" + i + "out", CyDirection.OUTPUT, idx++);
                syncOuts[i].X = (4 + i) * 2;
                syncOuts[i].Y = statusBlock.Height;
            }

            //Sugar
            CyPkCompDefSyncCell csc = m_db.MappedDesign.CompDefSyncCell;
            CySjPort sincPort = sync.Ports[csc.In.Name];
            CySjPort soutPort = sync.Ports[csc.Out.Name];
            CySjPort cclkPort = sync.Ports[csc.Clock.Name]; //Clk port name has changed, but this works just fine
            CySjPort cNPort = sync.Ports[PORT_CLOCK_N];
            CySjPort eclkPort = sync.Ports[PORT_EXTCLK];
            CySjPort enPort = sync.Ports[PORT_EXTCLK_N];
            CySjPort eNPort = sync.Ports[csc.ClkEnable.Name];
            // Four sync instances, four units apart, share every clock and enable net and each has
            // its own in and out net.
            for (int i = 0; i < 4; ++i)
            {
                CySjInst inst = statusBlock.CreateInst("sync" + i, sync);
                inst.CompIdx = i;
                inst.X = i * 4;
                inst.Y = 0;
                inst.CreateTerm(cclkPort, cntlClk);
                inst.CreateTerm(cNPort,   cntlClkNot);
                inst.CreateTerm(eclkPort, extClk);
                inst.CreateTerm(enPort,   extClkNot);
                inst.CreateTerm(eNPort,   clkenNet);
                inst.CreateTerm(sincPort, syncIns[i].Net);
                inst.CreateTerm(soutPort, syncOuts[i].Net);
            }

            return statusBlock;
        }

        private CySjBlockType MakeSync(CySjBlockType parent)
        {
            CySjBlockType syncBlock = m_arch.CreateBlockType(BLOCK_SYNC);
            // A quarter of the wrapper width, so four fit side by side.
            syncBlock.Width = parent.Width / 4;
            syncBlock.Height = parent.Height;

            CyPkCompDefSyncCell csc = m_db.MappedDesign.CompDefSyncCell;
            syncBlock.CreatePort(csc.In.Name, CyDirection.INPUT);
            syncBlock.CreatePort(csc.Out.Name, CyDirection.OUTPUT);
            syncBlock.CreatePort(csc.Clock.Name, CyDirection.INPUT);    //Clk port name has changed
            syncBlock.CreatePort(PORT_CLOCK_N, CyDirection.INPUT);
            syncBlock.CreatePort(PORT_EXTCLK, CyDirection.INPUT);
            syncBlock.CreatePort(PORT_EXTCLK_N, CyDirection.INPUT);
            syncBlock.CreatePort(csc.ClkEnable.Name, CyDirection.INPUT);

            return syncBlock;
        }

        private CySjBlockType MakeControl()
        {
            CyPkCompDefControlCell cds = m_db.MappedDesign.CompDefControlCell;
            CySjBlockType control = m_arch.CreateBlockType(BLOCK_CONTROL);
            control.Width = 16; //Original cell is 16 ports wide. Using more as an explicit reminder to add more blocktype to fulfill architecture requirements
            control.Height = UDB_HEIGHT / 6;

            // Eight control outputs at jacks 0 to 7, in the same range count7 uses.
            for (int controlIdx = 0; controlIdx < 8; ++controlIdx)
            {
                CySjPort p = control.CreatePort(cds.Control.Name + "_" + controlIdx, CyDirection.OUTPUT, controlIdx);
                p.X = controlIdx * 2;
                p.Y = control.Height;
            }

            CySjPort busclkPort = control.CreatePort(PORT_BUSCLK, CyDirection.INPUT);
            CySjPort wclkPort = control.CreatePort(cds.Clock.Name, CyDirection.INPUT);
            CySjPort cntlClkNotPort = control.CreatePort(PORT_CLOCK_N, CyDirection.INPUT);
            CySjPort extClkPort = control.CreatePort(PORT_EXTCLK, CyDirection.INPUT);
            CySjPort extClkNotPort = control.CreatePort(PORT_EXTCLK_N, CyDirection.INPUT);
            //Cut some slack here for a port for the routing switch
            CySjPort rstPort = control.CreatePort(cds.Reset.Name, CyDirection.INPUT);
            CySjPort clkenPort = control.CreatePort(cds.ClkEnable.Name, CyDirection.INPUT);

            return control;
        }

        private CySjBlockType MakeCount7()
        {
            CyPkCompDefCount7Cell cd7c = m_db.MappedDesign.CompDefCount7Cell;

            CySjBlockType count7Type = m_arch.CreateBlockType(BLOCK_COUNT7);
            count7Type.Width = 32;
            count7Type.Height = UDB_HEIGHT/6;

            // Count outputs use jacks 0 to 6 and TC jack 7, sharing udb ports with the control
            // outputs, so CleanupUdbPorts puts a mux on each.
            for (int idx = 0; idx < 7; ++idx)
            {
                CySjPort p = count7Type.CreatePort(cd7c.Count.Name + "_" + idx, CyDirection.OUTPUT, idx);
                p.X = idx * 2;
                p.Y = count7Type.Height;
            }
            CySjPort tcPort = count7Type.CreatePort(cd7c.TC.Name, CyDirection.OUTPUT, 7);
            tcPort.X = 2 * 7;
            tcPort.Y = count7Type.Height;

            count7Type.CreatePort(cd7c.Load.Name, CyDirection.INPUT);
            count7Type.CreatePort(cd7c.Enable.Name, CyDirection.INPUT);
            count7Type.CreatePort(cd7c.Clock.Name, CyDirection.INPUT);
            count7Type.CreatePort(PORT_CLOCK_N, CyDirection.INPUT);
            count7Type.CreatePort(PORT_EXTCLK, CyDirection.INPUT);
            count7Type.CreatePort(PORT_EXTCLK_N, CyDirection.INPUT);
            //Cut some slack here for a port for the routing switch
            count7Type.CreatePort(cd7c.Reset.Name, CyDirection.INPUT);
            count7Type.CreatePort(cd7c.ClkEnable.Name, CyDirection.INPUT);

            return count7Type;
        }
        #endregion

        #region MakeIoPorts
        private void MakeIoPorts(CySjBlockType parent, CySjNet clkBus)
        {
            CyPkChip chip = m_db.MappedDesign.Chip;
            CyPkChipParams chipParams = chip.Params;

            // One ioport type serves every port instance.
            CySjBlockType ioPortBlk = MakeIoPortBlock(chip);
            m_ioports = new CySjInst[chipParams.NumPorts];

            for (int portIdx = 0; portIdx < m_ioports.Length; portIdx++)
            {
                // Entries stay null where the chip has no port.
                m_ioports[portIdx] = MakeIoPortInst(portIdx, ioPortBlk, parent, clkBus, chip);
            }
        }

        // The block type of ioport doesn't change once created
        // so no stuff should be put here that will change through instances
        protected virtual CySjBlockType MakeIoPortBlock(CyPkChip chip)
        {
            CyPkChipParams chipParams = chip.Params;
            CySjBlockType circ = m_arch.CreateBlockType("ioport");

            // One input and one output port per IO box, then four control ports and two clocks.
            CySjPort[] inPorts = new CySjPort[chipParams.NumIoBoxesPerPort];
            for (int inPort = 0; inPort < chipParams.NumIoBoxesPerPort; inPort++)
            {
                inPorts[inPort] = circ.CreatePortAndNet("input_" + inPort, CyDirection.INPUT);
            }
            CySjPort[] outPorts = new CySjPort[chipParams.NumIoBoxesPerPort];
            for (int outPort = 0; outPort < chipParams.NumIoBoxesPerPort; outPort++)
            {
                outPorts[outPort] = circ.CreatePortAndNet("output_" + outPort, CyDirection.OUTPUT);
            }

            CySjPort[] enPorts = new CySjPort[4];
            for (int enPort = 0; enPort < 4; enPort++)
            {
                enPorts[enPort] = circ.CreatePortAndNet("control_" + enPort, CyDirection.INPUT);
            }

            circ.CreatePortAndNet(PORT_IN_CLOCK, CyDirection.INPUT);
            circ.CreatePortAndNet(PORT_OUT_CLOCK, CyDirection.INPUT);

            // Pins 0 to 3 take input from inputs1_mux and the rest from inputs2_mux; OE comes from
            // enables_mux.
            CySjPermute permute1 = circ.CreatePermute("inputs1_mux", 4);
            CySjPermute permute2 = circ.CreatePermute("inputs2_mux", 4);
            CySjPermute enPermute = circ.CreatePermute("enables_mux", 4);

            //After this, there can be multiple wall types
            CySjPort ioPortDummyInput;
            CySjPort ioPortDummyOutput;
            CySjPort ioPortDummyOe; 

            CySjBlockType pin = MakeIoPinBlock(out ioPortDummyInput, out ioPortDummyOutput, out ioPortDummyOe);

            // Each pin's input and OE are permute outputs, so a pin can take any input port of its
            // group of four and any of the four control ports.
            for (int i = 0; i < chipParams.NumIoBoxesPerPort; i++)
            {
                CySjInst ioPin = circ.CreateInst("pin" + i, pin);
                ioPin.CompIdx = i;

                for (int k = 0; k < 1; k++)
                {
                    CySjNet dummyInput = circ.CreateNet(ioPin.Name + "__" + ioPortDummyInput.Name);
                    (i < 4 ? permute1 : permute2).AddOutput(dummyInput.Name, dummyInput);
                    CySjNet inSideNet = GetPinInputNet(circ, dummyInput, i);
                    ioPin.CreateTerm(ioPortDummyInput, inSideNet);
                }

                for (int k = 0; k < 1; k++)
                {
                    CySjNet outSideNet = outPorts[i].Net;
                    // The output net goes through the GetPinOutputNet hook; the base hook returns
                    // it unchanged, so the pin drives output_<i> directly.
                    CySjNet outSideWrapNet = GetPinOutputNet(circ, outSideNet, i);
                    ioPin.CreateTerm(ioPortDummyOutput, outSideWrapNet);
                }

                for (int k = 0; k < 1; k++)
                {
                    CySjNet dummyOe = circ.CreateNet(ioPin.Name + "__" + ioPortDummyOe.Name);
                    enPermute.AddOutput(dummyOe.Name, dummyOe);
                    ioPin.CreateTerm(ioPortDummyOe, dummyOe);
                }
            }

            // inputs1_mux reads input_0 to input_3 as in_0 to in_3.
            int enIdx = 0;
            for (int idx = 0; idx < 4 && idx < chipParams.NumIoBoxesPerPort; ++idx)
            {
                permute1.AddInput("in_" + enIdx++, inPorts[idx].Net);
            }

            enIdx = 0;
            // inputs2_mux reads input_4 to input_7, renumbered from in_0.
            for (int idx = 4; idx < 8 && idx < chipParams.NumIoBoxesPerPort; ++idx)
            {
                permute2.AddInput("in_" + enIdx++, inPorts[idx].Net);
            }

            enIdx = 0;
            // enables_mux reads control_0 to control_3.
            for (int enPort = 0; enPort < 4; ++enPort)
            {
                enPermute.AddInput("in_" + enIdx++, enPorts[enPort].Net);
            }
            return circ;
        }

        protected virtual CySjInst MakeIoPortInst(int portId, CySjBlockType ioPortBlk, CySjBlockType parent, 
            CySjNet clkBus, CyPkChip chip)
        {
            CyPkChipParams chipParams = chip.Params;
            CySjInst inst = null;

            CyPkIOPort ioPort = chip.GetPortAt(portId);
            if (ioPort != null)
            {
                // The instance is named and indexed by the packed real port id, while DSI lookups
                // keep the raw index; for example raw 3 mapping to 5 gives "ioport5".
                int realPortId = chip.GetRealPortId(portId);
                inst = parent.CreateInst("ioport" + realPortId, ioPortBlk);
                inst.CompIdx = realPortId;

                for (int pin = 0; pin < chipParams.NumIoBoxesPerPort; pin++)
                {
                    // Pins with no DSI location are left unconnected.
                    CyDSILocation loc = chipParams.LocationOnDSI("IO", portId, "in", pin);
                    if (loc != null)
                    {
                        ConnectDsiTerm(parent, chipParams, inst, ioPortBlk.Ports["input_" + pin], loc);
                    }
                }

                for (int pin = 0; pin < chipParams.NumIoBoxesPerPort; pin++)
                {
                    CyDSILocation loc = chipParams.LocationOnDSI("IO", portId, "out", pin);
                    if (loc != null)
                    {
                        ConnectDsiTerm(parent, chipParams, inst, ioPortBlk.Ports["output_" + pin], loc);
                    }
                }

                // Connect based upon number of DSI's available
                for (int pin = 0; pin < 4; pin++)
                {
                    // The four control ports connect only where the chip gives a DSI location.
                    CyDSILocation loc = chipParams.LocationOnDSI("IO", portId, "oe", pin);
                    if (loc != null)
                    {
                        ConnectDsiTerm(parent, chipParams, inst, ioPortBlk.Ports["control_" + pin], loc);
                    }
                }
            }

            return inst;
        }

        /// <summary>
        /// Makes the block type for a physical IO cell, and sets the ports for the block type.
        /// Set the port numbers that you want when inputs, outputs, and OEs all need to be wide
        /// ports.  As of this writing, IO cells are muxed before entering each ioport wall, and so
        /// the munbering of these ports is not important as it is modified in several places, and
        /// is hard to keep track of.  Someone determined it is convienent to have the input be
        /// port number 0, and the OE to be port number 1 because this fits in with the IO wall
        /// nicer, where the fixed input is the only connection to the dummycell in the
        /// routing output.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        /// <param name="oe"></param>
        /// <returns></returns>
        protected virtual CySjBlockType MakeIoPinBlock(out CySjPort input,
            out CySjPort output, out CySjPort oe)
        {
            // The compdef's FB port becomes the pin's output and its input and OE ports are
            // inputs; the two pad ports are not wired by MakeIoPortBlock.
            CySjBlockType pin = m_arch.CreateBlockType("iocell");
            CyPkCompDefIOCell ioCellCompDef = m_db.MappedDesign.CompDefIOCell;
            input = pin.CreatePort(ioCellCompDef.Input.Name, CyDirection.INPUT);
            output = pin.CreatePort(ioCellCompDef.FB.Name, CyDirection.OUTPUT);
            oe = pin.CreatePort(ioCellCompDef.Oe.Name, CyDirection.INPUT);
            pin.CreatePort("pad_in", CyDirection.INPUT);
            pin.CreatePort("pad_out", CyDirection.OUTPUT);

            return pin;
        }

        /// <summary>
        /// Hooks for subclasses; the base versions return the net unchanged.
        /// </summary>
        protected virtual CySjNet GetPinInputNet(CySjBlockType ioPortBlk, CySjNet net, int pinId) { return net; }
        protected virtual CySjNet GetPinOutputNet(CySjBlockType ioPortBlk, CySjNet net, int pinId) { return net; }

        #endregion

        #region Connection from DSI
        
        // This function contains knowlodge of alignment of the DSI blocks.
        // It also expects the dsi blocks to be constructed.
        protected CySjTerm ConnectDsiTerm(CySjBlockType parent, CyDcDeviceParams deviceParams, 
            CySjInst targetInst, CySjPort targetPort, CyDSILocation dsiLoc)
        {
            // Reuses the DSI terminal's net, so every consumer of one DSI pin shares a net; null
            // means no terminal.
            CySjTerm newTerm = GetDsiTerm(parent, deviceParams, dsiLoc);
            if (newTerm == null)
            {
                return null;
            }

            CySjTerm connectTerm = targetInst.CreateTerm(targetPort, newTerm.Net);
            return connectTerm;
        }

        protected void ConnectDsiTerm(CySjBlockType parent, CyDcDeviceParams deviceParams, 
            CySjPermute permute, CyDSILocation dsiLoc)
        {
            // In GenDsiSwitchType the first 24 ports made on a side are the in_p ports, driven
            // into the DSI, so pins below 24 are permute outputs; for example pin 10 is an output
            // and pin 30 an input.
            bool isOutput = dsiLoc.Pin < 24;

            CySjTerm dsiTerm = GetDsiTerm(parent, deviceParams, dsiLoc);
            if (dsiTerm == null)
            {
                return;
            }

            if (isOutput)
            {
                permute.AddOutput(dsiTerm.Net.Name, dsiTerm.Net);
            }
            else
            {
                permute.AddInput(dsiTerm.Net.Name, dsiTerm.Net);
            }
        }

        // This method delegates the retrieval of the termination specified in
        // the dsiLoc parameter. If necessary it will construct the term in the 
        // parent's net. Two instances of this method are used to connect terms 
        // to the dsi switch.
        protected CySjTerm GetDsiTerm(CySjBlockType parent, CyDcDeviceParams deviceParams, CyDSILocation dsiLoc)
        {
            // Requires CreateDSI to have filled m_dsiInsts for the chosen row.
            bool top = dsiLoc.Side == CyDSILocation.DSISide.TOP;

            // Top uses row 0 and bottom the last row, matching the order MakeChip fills the rows.
            int switchRow = top ? 0 : deviceParams.NumDSIRows - 1;

            int dsiPin = dsiLoc.Pin;
            CySjInst dsiInst = m_dsiInsts[switchRow][dsiLoc.Column];
            // The pin is an index into the DSI switch type's Top or Bottom port list.
            CySjPort dsiPort = top ? dsiInst.Block.Top[dsiPin] : dsiInst.Block.Bottom[dsiPin];

            CySjTerm newTerm;
            // The first request creates the net "<dsiInst>_<port>"; later ones get the same
            // terminal.
            if (!dsiInst.Terminals.TryGetValue(dsiPort.Name, out newTerm))
            {
                CySjNet net = parent.CreateNet(dsiInst.Name + "_" + dsiPort.Name);
                newTerm = dsiInst.CreateTerm(dsiPort, net);
            }

            return newTerm;
        }

        #endregion

        #region Connection from FFB 

        protected CySjTerm GetFFBTerm(CySjBlockType parent, CyPkFFBLocation.FFBType ffbType, 
            int ffbIdx, string termName, int termIdx)
        {
            CySjTerm ret = null;

            // The key is the type name, plus "_<ffbIdx>" unless ffbIdx is -1, matching the keys
            // MakeFixedBlockInst builds.
            string compIdx = ffbType.ToString();
            if (ffbIdx != -1)
            {
                compIdx += "_" + ffbIdx;
            }
            // Returns null if no instance was made under that key.
            if (m_ffbInsts.ContainsKey(compIdx)) //There can be 2+ of these FFBs in a given arch, we want to connect to the correct ones, so use the contained ones
            {
                // A termIdx of -1 keeps the plain port name; otherwise "_<termIdx>" selects one
                // bit of a wide port.
                if (termIdx != -1)
                {
                    termName += "_" + termIdx;
                }
                CySjPort interruptPinPort;
                // Every instance with the port gets a terminal, and the result is the terminal of
                // the last such instance in the list.
                foreach (CySjInst ffbInst in m_ffbInsts[compIdx])
                {
                    if (ffbInst.Block.Ports.TryGetValue(termName, out interruptPinPort))
                    {
                        if (!ffbInst.Terminals.TryGetValue(termName, out ret))
                        {
                            CySjNet net = parent.CreateNet(ffbInst.Name + "__" + termName);
                            ret = ffbInst.CreateTerm(interruptPinPort, net);
                        }
                    }
                }
            }

            return ret;
        }

        #endregion
        
        protected virtual void MakeTriggerGroups(CySjBlockType parent, CySjInst[] drqInsts)
        {
            // The base architecture has no trigger groups.
            m_trGrps = new CySjPermute[0];
        }

        #region Interrupts
        private void MakeInterrupts(CySjBlockType parent, CySjNet clkBus)
        {
            CyPkChip chip = m_db.MappedDesign.Chip;
            CyPkChipParams chipParams = chip.Params;

            // One interrupt type with an interrupt input and a clock is shared by every interrupt
            // instance.
            CySjBlockType intrBlock = m_arch.CreateBlockType("interrupt");

            CyPkCompDefInterruptCell cdic = m_db.MappedDesign.CompDefInterruptCell;

            CySjPort intrPin = intrBlock.CreatePort(cdic.Interrupt.Name, CyDirection.INPUT);
            CySjPort clkPort = intrBlock.CreatePort(PORT_CLOCK, CyDirection.INPUT);

            for (int iIrq = 0; iIrq < chipParams.NumInterruptsPerController; iIrq++)
            {
                // Mux input 0 is reserved for an FFB source and stays null without one.
                CySjNet[] intrNets = new CySjNet[chipParams.NumInterruptMuxInputs];
                intrNets[0] = null; 

                // Connect interrupts from FFB pins that are connected to IRQ, WARNING, there can be multiple
                // of these FFB blocks embedded in the udb array.
                CyPkFFBLocation.FFBType ffbType;
                int ffbIdx;
                string termName;
                int termIdx;
                // When the chip ties an FFB pin to this IRQ, that pin's net feeds mux input 0,
                // which GetIntrIdmuxSwitch reads.
                if (chipParams.FFBConnectedToIRQ(iIrq, out ffbType, out ffbIdx, out termName, out termIdx))
                {
                    CySjTerm ffbPin = GetFFBTerm(parent, ffbType, ffbIdx, termName, termIdx);
                    if (ffbPin != null)
                    {
                        intrNets[0] = ffbPin.Net;
                    }
                }

                // The DSI inputs follow from index 1.
                int interruptMuxInputIdx = 1;

                // connect interrupts from dsi
                if (CyDcUtils.IsP35(chip.DeviceNode))
                {
                    // On P35 devices an extra DSI source takes index 1, which moves the interrupt
                    // DSI input to index 2; for example FFB, IRQ-to-DMA DSI and interrupt DSI give
                    // in_0, in_1 and in_2.
                    intrNets[interruptMuxInputIdx] = null;
                    CyDSILocation loc = chipParams.IrqToDmaDsiLocation(iIrq);
                    if (loc != null)
                    {
                        CySjTerm irqDsi = GetDsiTerm(parent, chipParams, loc);
                        if (irqDsi != null)
                        {
                            intrNets[interruptMuxInputIdx] = irqDsi.Net;
                        }
                    }
                    ++interruptMuxInputIdx;
                }

                // If this intr is connected to a dsi, use that net insted.
                CyDSILocation interruptLoc = chipParams.LocationOnDSI("Interrupt", 0, "intr", iIrq);
                // Requires NumInterruptMuxInputs to reach the index used here.
                if (interruptLoc != null)
                {
                    CySjTerm intrIn = GetDsiTerm(parent, chipParams, interruptLoc);
                    if (intrIn != null)
                    {
                        intrNets[interruptMuxInputIdx] = intrIn.Net;
                    }
                } 

                // An IRQ with no source at all gets neither mux nor instance.
                bool allNull = true;
                for (int array_ind = 0; array_ind < intrNets.Length; ++array_ind)
                {
                    if (intrNets[array_ind] != null)
                    {
                        allNull = false;
                        break;
                    }
                }
                // The mux "interrupt_idmux_<i>" drives the net "<mux>__out" into the instance's
                // interrupt pin; the instance runs on the clock bus.
                if (!allNull)
                {
                    string name = "interrupt_idmux_" + iIrq;
                    CySjNet intrIdNet = parent.CreateNet(name + "__out");
                    CreateMux(parent, name, intrIdNet, intrNets);
                    CySjInst intrInst = parent.CreateInst("interrupt_" + iIrq, intrBlock);
                    intrInst.CompRow = -1;
                    intrInst.CompCol = -1;
                    intrInst.CompIdx = iIrq;
                    intrInst.CreateTerm(clkPort, clkBus);
                    intrInst.CreateTerm(intrPin, intrIdNet);
                }
            }
        }

        #endregion

        #region MakeFixedBlocks
        /// <summary>
        /// Creates all the FFBs (fixed function blocks), which includes all illegal blocks, PICUs,
        /// special PICUs ("logical ports"), SPBs, CapSenses, and long-digital blocks.  The long
        /// digital blocks are IOPORTs, SPBs, and some PICUs.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="clkBus"></param>
        private void MakeFixedBlocks(CySjBlockType parent, CySjNet clkBus)
        {
            CyPkChip chip = m_db.MappedDesign.Chip;
            HashSet<CyPkFFBLocation.FFBType> ffbTypes = new HashSet<CyPkFFBLocation.FFBType>();

            // First pass: one block type and its instances per FFB compdef name that the chip
            // accepts, and a record of every FFB type seen.
            foreach (CyCompDef cd in m_db.MappedDesign.CompDefMgr)
            {
                CyPkFFBCompDef ffbCd = cd as CyPkFFBCompDef;
                if (ffbCd == null) continue;
                // A type is recorded even when its block type is not built, so the box pass below
                // skips it too.
                ffbTypes.Add(ffbCd.FFBType);

                // Only bindt the full blown types once though there can be data blocks mixxed into the list that will have multple
                // definitions, dissallow them here. We know they would be interrupts because of datablocks.
                if (!m_arch.BlockTypeExists(cd.Name) && chip.IsValidFFBCompForArch(ffbCd))
                {
                    // The type is made once per name; its instances come from the chip boxes for
                    // this compdef.
                    CySjBlockType ffb = MakeFixedBlockType(ffbCd);
                    MakeFixedBlockInsts(parent, ffbCd, ffb, clkBus);
                }
            }

            // check to see if all the boxes have a matching blocktype; this can happen
            // if a hardware IP is being used but no couple IP is being used that needs
            // the hardware IP.  If this is the case, we need to create the compdef
            // because it won't exist in the mapped design.
            foreach (CyPkFixedFunctionBlockBox ffbBox in chip.FixedFunctionBlocks)
            {
                // Second pass: boxes whose type had no compdef; clock boxes are skipped.
                if (ffbTypes.Contains(ffbBox.Location.BlkType)) continue;   
                CyPkFFBLocation loc = ffbBox.Location;
                if (loc.BlkType == CyPkFFBLocation.FFBType.Clock) continue; // Clocks are fixed but have the wrong compdef, skip
                string name = ffbBox.Location.BlkType.ToString();
                CySjBlockType ffb;

                // A PICU box uses the logical-port compdef's block type, made on first use.
                if (ffbBox.Location.BlkType == CyPkFFBLocation.FFBType.PICU)
                {
                    // If there are no special pins, the only PICU logicalports
                    // will be located at the CPU.
                    CyCompDef logicalPortCompDef = m_db.MappedDesign.CompDefLogicalPortCell;
                    if (m_arch.BlockTypeExists(logicalPortCompDef.Name))
                    {
                        ffb = m_arch.GetBlockType(logicalPortCompDef.Name);
                    }
                    else
                    {
                        ffb = MakeFixedBlockType(logicalPortCompDef);
                    }
                } 
                else if (m_arch.BlockTypeExists(name))
                {
                    ffb = m_arch.GetBlockType(name);
                }
                else
                {
                    // Other types get one port per owned jack of the first box seen; later boxes
                    // of the type reuse it.
                    ffb = m_arch.CreateBlockType(name);
                    for (int jackIdx = 0; jackIdx < ffbBox.OwnedJackCount; ++jackIdx)
                    {
                        CyJack jack = ffbBox.GetOwnedJackAt(jackIdx);
                        ffb.CreatePort(jack.NameTag, jack.Direction);
                    }
                }

                MakeFixedBlockInsts(parent, ffbBox, ffb, clkBus);
            }
        }

        protected CySjBlockType MakeFixedBlockType(CyCompDef ffbCd)
        {
            CySjBlockType ffb = m_arch.CreateBlockType(ffbCd.Name);
            foreach (CyPortDef pd in ffbCd.PortDefs)
            {
                // Power ports are left out; a wide port becomes one port per bit, "<name>_<i>".
                if (pd.SignalType == CySignalType.POWER) continue;
                if (pd.IsWide)
                {
                    for (int i = 0; i < pd.FixedWidth; ++i)
                    {
                        string portName = pd.Name + "_" + i;
                        ffb.CreatePort(portName, pd.Direction);
                    }
                }
                else
                {
                    string portName = pd.Name;
                    ffb.CreatePort(portName, pd.Direction);
                }
            }
            // Subclass hook that can adjust the new type.
            CustomizeFixedCompDef(ffb, ffbCd);
            return ffb;
        }

        /// <summary>
        /// No changes in the base class.
        /// </summary>
        protected virtual void CustomizeFixedCompDef(CySjBlockType ffb, CyCompDef ffbCd)
        {
        }

        private void MakeFixedBlockInsts(CySjBlockType parent, CyPkFFBCompDef ffbCd, CySjBlockType ffbBlk,
            CySjNet clkBus)
        {
            CyPkChip chip = m_db.MappedDesign.Chip;
            // Non-FFB boxes and clock boxes are skipped.
            foreach (CyBox b in chip.GetBoxes(ffbCd, true, true))
            {
                CyPkFixedFunctionBlockBox ffbBox = b as CyPkFixedFunctionBlockBox;
                if (ffbBox == null) continue;
                CyPkFFBLocation loc = ffbBox.Location;
                if (loc.BlkType != CyPkFFBLocation.FFBType.Clock)
                {
                    MakeFixedBlockInst(chip, loc, ffbCd, parent, ffbBlk, clkBus);
                }
            }
        }

        private void MakeFixedBlockInst(CyPkChip chip, CyPkFFBLocation loc,
            CyPkFFBCompDef ffbCd, CySjBlockType parent, CySjBlockType ffbBlk, CySjNet clkBus)
        {
            CyPkChipParams chipParams = chip.Params;
            string compIdx;

            // Multiple instances of the same FFB (e.g. udma) need to be labeled with
            // a numerical suffix after the name so that multiple instances can be
            // traced back to the separate FFBs for signal lookup purposes. Otherwise there would
            // naming conflicts.
            if (chip.GetMaxFFBIndex(ffbCd.FFBType, true) >= 0) // This works for lists like controlpoints and interrupts and would be a unity(0)-only-case for singletons
            {
                // The key carries the block id whenever the type has indexed boxes, so GetFFBTerm
                // can tell them apart.
                compIdx = ffbCd.FFBType + "_" + loc.BlkId;
            }
            else
            {
                compIdx = ffbCd.FFBType.ToString();
            }

            // PICU ids are packed with GetRealPortId for the instance name and CompIdx, while the
            // key and DSI lookups keep the raw id.
            int locBlkId = loc.BlkId;
            if (ffbCd.FFBType == CyPkFFBLocation.FFBType.PICU)
            {
                // In different devices, many of the PICUs go unused.  If they are going to be
                // used, they could be disorganized.  To consistently connect up the PICU to an
                // ioport, we 'pack' all of the LogicalPorts into the lowest slots.
                locBlkId = chip.GetRealPortId(locBlkId);
            }

            string blkName;
            // The name gets a suffix only when there is more than one box of the type; for example
            // a max index of 3 gives "<compdef>_<id>", while 0 gives the plain name.
            if (chip.GetMaxFFBIndex(ffbCd.FFBType, true) > 0)
            {
                blkName = ffbCd.Name + "_" + locBlkId;
            }
            else
            {
                blkName = ffbCd.Name;
            }
            CySjInst ffbInst = parent.CreateInst(blkName, ffbBlk);
           
            // Several instances can share one key, so they are kept in a list.
            if (!m_ffbInsts.ContainsKey(compIdx))
            {
                m_ffbInsts.Add(compIdx, new List<CySjInst>());
            }
            m_ffbInsts[compIdx].Add(ffbInst);

            ffbInst.CompRow = -1;
            ffbInst.CompCol = -1;
            ffbInst.CompIdx = locBlkId;

            // Input names, excluding clock ports and outputs, are collected for CustomFFBFixup.
            List<string> inputs = new List<string>();
            foreach (CyPortDef pd in ffbCd.PortDefs)
            {
                if (pd.SignalType == CySignalType.POWER) continue;
                if (pd.IsWide)
                {
                    for (int i = 0; i < pd.FixedWidth; ++i)
                    {
                        // Each bit of a wide port counts as a separate input.
                        if (!pd.IsClockPort && pd.Direction != CyDirection.OUTPUT)
                        {
                            inputs.Add(pd.Name + "_" + i);
                        }

                        // Each bit is wired to the DSI where the chip gives a location.
                        CyDSILocation locDsi = chipParams.LocationOnDSI(ffbCd.FFBType.ToString(), loc.BlkId, pd.Name, i);
                        if (locDsi != null)
                        {
                            CySjTerm ffbPin = GetDsiTerm(parent, chipParams, locDsi);
                            if (ffbPin != null)
                            {
                                string pinName = pd.Name + "_" + i;
                                ffbInst.CreateTerm(ffbBlk.Ports[pinName], ffbPin.Net);
                            }
                        }
                    }
                }
                else
                {
                    if (!pd.IsClockPort && pd.Direction != CyDirection.OUTPUT)
                    {
                        inputs.Add(pd.Name);
                    }
                    CyDSILocation locDsi = chipParams.LocationOnDSI(ffbCd.FFBType.ToString(), loc.BlkId, pd.Name);
                    if (locDsi != null)
                    {
                        CySjTerm ffbPin = GetDsiTerm(parent, chipParams, locDsi);
                        if (ffbPin != null)
                        {
                            string pinName = pd.Name;
                            ffbInst.CreateTerm(ffbBlk.Ports[pinName], ffbPin.Net);
                        }
                    }
                }
            }

            // The subclass finishes the instance with the input names and the clock bus.
            CustomFFBFixup(parent, ffbBlk, chipParams, loc, blkName, ffbInst, inputs, clkBus);
        }

        private void MakeFixedBlockInsts(CySjBlockType parent, CyPkFixedFunctionBlockBox ffbBox,
            CySjBlockType ffbBlk, CySjNet clkBus)
        {
            CyPkChip chip = m_db.MappedDesign.Chip;
            CyPkChipParams chipParams = chip.Params;

            // A null box makes nothing.
            if (ffbBox != null)
            {
                CyPkFFBLocation loc = ffbBox.Location;
                if (loc.BlkType == CyPkFFBLocation.FFBType.Clock) return;   // Clocks are always on dsi 

                // PICU boxes take the logical-port name and a packed id, as in MakeFixedBlockInst.
                int locBlkId = loc.BlkId;
                string compDef = loc.BlkType.ToString();
                if (loc.BlkType == CyPkFFBLocation.FFBType.PICU)
                {
                    // In different devices, many of the PICUs go unused.  If they are going to be
                    // used, they could be disorganized.  To consistently connect up the PICU to an
                    // ioport, we 'pack' all of the LogicalPorts into the lowest slots.
                    compDef = m_db.MappedDesign.CompDefLogicalPortCell.Name;
                    locBlkId = chip.GetRealPortId(locBlkId);
                }

                // A negative block id leaves both the key and the name without a suffix; otherwise
                // the key uses the raw id and the name the packed id.
                string compIdx = loc.BlkType.ToString();
                if (loc.BlkId >= 0)
                {
                    compIdx += "_" + loc.BlkId;
                }
                string blkName = compDef;
                if (loc.BlkId >= 0)
                {
                    blkName += "_" + locBlkId;
                }
                CySjInst ffbInst = parent.CreateInst(blkName, ffbBlk);

                // One blk does not comprehend the full complement of that type
                if (!m_ffbInsts.ContainsKey(compIdx))
                {
                    m_ffbInsts.Add(compIdx, new List<CySjInst>());
                }
                m_ffbInsts[compIdx].Add(ffbInst);


                ffbInst.CompRow = -1;
                ffbInst.CompCol = -1;
                ffbInst.CompIdx = locBlkId;

                List<string> inputs = new List<string>();
                // Every non-output jack counts as an input, and each jack with a DSI location is
                // wired to it.
                for (int jackIdx = 0; jackIdx < ffbBox.OwnedJackCount; ++jackIdx)
                {
                    CyJack jack = ffbBox.GetOwnedJackAt(jackIdx);
                    if (jack.Direction != CyDirection.OUTPUT)
                    {
                        inputs.Add(jack.NameTag);
                    }
                    CyDSILocation locDsi = chipParams.LocationOnDSI(loc.BlkType.ToString(), loc.BlkId, jack.NameTag);
                    if (locDsi != null)
                    {
                        CySjTerm ffbPin = GetDsiTerm(parent, chipParams, locDsi);
            
                        if (ffbPin != null)
                        {
                            ffbInst.CreateTerm(ffbBlk.Ports[jack.NameTag], ffbPin.Net);
                        }
                    }
                }
                // Same subclass fixup as the compdef path.
                CustomFFBFixup(parent, ffbBlk, chipParams, loc, blkName, ffbInst, inputs, clkBus);
            }
        }
        #endregion

        #region Make Clock Block
        protected CySjInst MakeClockBlock(CySjBlockType parent, out CyPair<string, CySjNet> clkBus, out CySjNet[] dclkGlb)
        {
            // The clock instance takes its block id from the clock FFB at index 0.
            CyPkFixedFunctionBlockBox clkBox1 = DB.MappedDesign.Chip.GetFFBAt(CyPkFFBLocation.FFBType.Clock, 0);
            CyPkChipParams chipParams = DB.MappedDesign.Chip.Params;

            clkBus = null;
            // Entries stay null unless filled below; ConnectGlobalClocks skips null entries.
            dclkGlb = new CySjNet[chipParams.NumDigitalClocks];


            string clkCdName = DB.MappedDesign.ClkCell.CompDef.Name;
            CySjBlockType clkBlk = this.Arch.CreateBlockType(clkCdName);
            CySjInst clkInst = parent.CreateInst(clkBlk.Name, clkBlk);

            clkInst.CompRow = -1;
            clkInst.CompCol = -1;
            clkInst.CompIdx = clkBox1.Location.BlkId;

            // The wrapper decides which ports exist and which are DsiIn and GlobalSysClk.
            ICySjArchClockBlockWrapper block = GetClockBlockWrapper(DB.MappedDesign);

            // Set up the ports on the block, and connect up to the dsi if it is one of the clock ports.
            foreach (CyPortDef pd in block.PortDefs)
            {
                if (pd.IsWide)
                {
                    // Each bit of a wide port becomes "<name>_<i>" and is wired to the DSI where
                    // the chip gives a location.
                    for (int i = 0; i < pd.FixedWidth; ++i)
                    {
                        string portName = pd.Name + "_" + i;
                        CySjPort clkPort = clkBlk.CreatePort(portName, pd.Direction);
                        CyDSILocation locDsi =
                            chipParams.LocationOnDSI(clkBox1.Location.BlkType.ToString(), clkBox1.Location.BlkId, pd.Name, i);
                        if (locDsi != null)
                        {
                            ConnectDsiTerm(parent, chipParams, clkInst, clkPort, locDsi);
                        }
                        else if (chipParams.Device.IpBlocks.GetIPBlockInfo("s8srsslt").HwCount == 0 
                            && chipParams.Device.IpBlocks.GetIPBlockInfo("m0s8srssult").DeviceCount == 0 
                            && pd == block.DsiIn && dclkGlb.Length > 0)
                        {
                            // The digital clocks that are not on the dsi get their own nets,
                            // which are handed out as the global digital clocks.
                            CySjNet txNet = parent.CreateNet(portName);
                            // These bits get their own net, stored as global digital clock i;
                            // DsiIn must not be wider than NumDigitalClocks.
                            clkInst.CreateTerm(clkPort, txNet);

                            if (pd == block.DsiIn)
                            {
                                dclkGlb[i] = txNet;
                            }
                        }
                    }
                }
                else
                {
                    var portName = pd.Name;
                    var clkPort = clkBlk.CreatePort(portName, pd.Direction);
                    CyDSILocation locDsi =
                        chipParams.LocationOnDSI(clkBox1.Location.BlkType.ToString(), clkBox1.Location.BlkId, pd.Name);
                    if (locDsi != null)
                    {
                        // GlobalSysClk reaches the DSI only if the wrapper allows it.
                        if (pd != block.GlobalSysClk || block.CanGlobalSysClkConnectToDsi)
                        {
                            ConnectDsiTerm(parent, chipParams, clkInst, clkPort, locDsi);
                        }
                    }
                    // GlobalSysClk always gets a terminal, reusing the DSI one when present, and
                    // its net becomes the clock bus.
                    if (pd == block.GlobalSysClk)
                    {
                        // Do not move outside, it is needed even when not on dsi
                        CySjTerm clkTerm = clkInst.GetTerm(clkPort.Name);
                        if (clkTerm == null)
                        {
                            CySjNet net = parent.CreateNet(portName);
                            clkTerm = clkInst.CreateTerm(clkPort, net);
                        }

                        clkBus = new CyPair<string, CySjNet>(portName, clkTerm.Net);

                    }
                }
            }

            return clkInst;
        }

        #region Abstract Methods Used in Make Clock Block
        /// <summary>
        /// Returns the DMA instances that MakeChip passes on to MakeTriggerGroups.
        /// </summary>
        protected abstract CySjInst[] MakeDMAChannels(CySjBlockType parent, CySjNet clkBus);

        /// <summary>
        /// Receives the names of the instance's input ports and the clock bus.
        /// </summary>
        protected abstract void CustomFFBFixup(CySjBlockType parent, CySjBlockType ffbBlk,
            CyPkChipParams chipParams, CyPkFFBLocation loc, string instName, CySjInst ffbInst,
            List<string> inputs, CySjNet clkBus);

        /// <summary>
        /// Chooses the clock ports for this device.
        /// </summary>
        protected abstract ICySjArchClockBlockWrapper GetClockBlockWrapper(CyPkDesignMapped mappedDesign);
        #endregion

        #endregion

        #region Utility Functions and Methods
        /// <summary>
        /// Breadth-first walk from a net: wires on a net are listed as
        /// "&lt;prefix&gt;:&lt;wire&gt;", and a terminal whose port has an internal net leads into
        /// that instance, adding ":&lt;inst&gt;" to the prefix.
        /// </summary>
        private static List<string> GetNetWires(CySjNet source, string prefix)
        {
            List<string> sourceResults = new List<string>();
            Queue<KeyValuePair<string, CySjNet>> queue = new Queue<KeyValuePair<string, CySjNet>>();
            // The first prefix is empty, so wires on the source net come out as ":<wire>".
            queue.Enqueue(new KeyValuePair<string, CySjNet>(prefix, source));
            Dictionary<CySjNet, bool> visited = new Dictionary<CySjNet, bool>();
            while (queue.Count != 0)
            {
                KeyValuePair<string, CySjNet> p = queue.Dequeue();
                prefix = p.Key;
                CySjNet currentNet = p.Value;
                // A port's net belongs to its block type, so a second instance of that type
                // reached through the same port is skipped and only the first prefix appears.
                if (visited.ContainsKey(currentNet))
                {
                    continue;
                }
                visited[currentNet] = true;

                CySjWire cySjWire;
                CySjTerm cySjTerm;
                string cySjTermName;

                foreach (ICySjNetAcceptor srcAccept in currentNet.Terminals)
                {
                    if ((cySjWire = (srcAccept as CySjWire)) != null)
                    {
                        sourceResults.Add(prefix + ":" + cySjWire.Name);
                    }
                    else if ((cySjTerm = (srcAccept as CySjTerm)) != null && cySjTerm.Port.Net != null)
                    {
                        // For example a terminal on instance "hv3" whose port net carries wire
                        // "h5" yields ":hv3:h5".
                        cySjTermName = prefix + ":" + cySjTerm.Inst.Name;
                        queue.Enqueue(new KeyValuePair<string, CySjNet>(cySjTermName, cySjTerm.Port.Net));
                    }
                }
            }
            return sourceResults;
        }

        private static void ConnectTerms(CySjBlockType parent, CySjInst inst1, IList<CySjPort> list1, int start1,
                                           int step1, CySjInst inst2, IList<CySjPort> list2, int start2, int step2, int count)
        {
            int sidx1 = start1;
            int sidx2 = start2;
            // Pairs list1[start1 + i * step1] with list2[start2 + i * step2] for count pairs; for
            // example starts 0 and 1 with steps 1 and 2 give (0,1), (1,3), (2,5).
            for (int i = 0; i < count; i++)
            {
                CySjPort p1 = list1[sidx1];
                CySjPort p2 = list2[sidx2];
                // Each pair gets a new net, named after the driving side as in ConnectTerminals.
                string name = (p2.Direction == CyDirection.OUTPUT) ? inst2.Name + "_" + p2.Name : inst1.Name + "_" + p1.Name;
                CySjNet net = parent.CreateNet(name);
                inst1.CreateTerm(p1, net);
                inst2.CreateTerm(p2, net);
                sidx1 += step1;
                sidx2 += step2;
            }
        }

        private static void CreateCompDefPorts(CySjBlockType block, IEnumerable<CyPortDef> ports, 
            IDictionary<string, int> excludedPorts)
        {
            foreach (CyPortDef portDef in ports)
            {
                // Only digital or clock ports are made; excluded names are skipped by exact name.
                if (!portDef.IsDigital && !portDef.IsClockPort) continue;
                if (excludedPorts.ContainsKey(portDef.Name)) continue;

                if (portDef.IsWide)
                {
                    for (int i = 0; i < portDef.FixedWidth; ++i)
                    {
                        string portName = portDef.Name + "_" + i;
                        block.CreatePort(portName, portDef.Direction);
                    }
                }
                else
                {
                    string portName = portDef.Name;
                    block.CreatePort(portName, portDef.Direction);
                }
            }
        }

        /// <summary>
        /// Yields every item of each list in order, without copying.
        /// </summary>
        private static IEnumerable<T> Concat<T>(params IEnumerable<T>[] lists)
        {
            foreach (IEnumerable<T> list in lists)
            {
                foreach (T item in list)
                {
                    yield return item;
                }
            }
        }

        protected static CySjPermute CreateMux(CySjBlockType block, string name, CySjNet output, 
            params CySjNet[] inputs)
        {
            // A one-output permute whose inputs are named in_0, in_1 and so on in array order.
            CySjPermute p = block.CreatePermute(name, 1);
            p.AddOutput(output.Name, output);
            int count = 0;
            foreach (CySjNet input in inputs)
            {
                p.AddInput("in_" + (count++), input);
            }

            return p;
        }

        /// <summary>
        /// Port ordering is set based upon what is first on the pin and
        /// what terms are adjacent for balanced delay. 
        /// </summary>
        /// <param name="blockType"></param>
        /// <param name="box"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="xInc"></param>
        /// <param name="yInc"></param>
        /// <returns></returns>
        private static CySjPort[] AddPortsToBlock(CySjBlockType blockType, CyBox box, int x, int y, int xInc, int yInc)
        {
            // Ports start at (x, y) and step by (xInc, yInc) per jack, each with its jack index;
            // for example x 0 and xInc 2 put jack 3 at X 6.
            CySjPort[] portsByJack = new CySjPort[box.OwnedJackCount];
            for (int ownedJackIdx = 0; ownedJackIdx < box.OwnedJackCount; ++ownedJackIdx)
            {
                CyJack jack = box.GetOwnedJackAt(ownedJackIdx);

                CySjPort port = new CySjPort(jack.NameTag, jack.Direction)
                {
                    X = x,
                    Y = y,
                    JackIdx = ownedJackIdx
                };

                blockType.AddPort(port);
                x += xInc;
                y += yInc;
            }
            return portsByJack;
        }
        #endregion
    }
}
