/*
 * Models the UDB array for the fitter. It builds the architecture graph for the UDB-pair and DSI
 * routing tiles, the port adapters and the clock generator, and wires them to each other and to
 * the fixed-function and IO instances around the array. It then turns the router's chosen switches
 * into register field values and emits those values, together with each owned UDB's own bits, as
 * configuration sections. GenerateBlocksForArch must run before GenerateConnectionsForArch,
 * because the latter looks up the UDB_Array block type and instance by name. ApplySwitch and
 * ApplyTerminal fill the shared register dictionary and the port-adapter and clock-permute maps.
 * GeneratePhysicalBitstream reads all of that state, so it belongs after routing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.Router;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
    /// <summary>
    /// A UDB array, this is implemented as a HOA container because the UDB blocks cover
    /// the entire chip and it is redundant to have two carriers for the same area. A 
    /// UDB array also implements the ICyPhysicalBitstreamGenerator interface because 
    /// the configuration data for UDBs is generated differently.
    /// </summary>
    [Guid("DC415A6C-6E36-4CB5-B411-61AF9A1FE625")]
    [CySerializable, CyTypeMapper]
    internal class CyMxS40UdbArray : CyHod, ICySjArchMember, ICyPhysicalBitstreamGenerator
    {
        #region Constants

        /// <summary>
        /// Instance and block-type names. ApplySwitch tests path elements against these as prefixes
        /// and parses the number that follows, so DSI_new3 is DSI block 3 and UDBroute5 is routing
        /// block 5.
        /// </summary>
        public const string TYPE_NAME_UDB_ARRAY = "UDB_Array";
        public const string TYPE_NAME_UDB_ROUTE = "UDBroute";
        public const string TYPE_NAME_DSI = "DSI_new";
        internal const string TYPE_NAME_PORT_ADAPTER = "PortAdapter";
        private const string TYPE_NAME_CLOCK_GEN = "ClockGen";
        /// <summary>
        /// Register width used to turn a fields-per-register count into a field width: 8 fields
        /// give 4-bit fields, 4 fields give 8-bit fields, 32 fields give 1-bit fields.
        /// </summary>
        private const int REGISTER_WIDTH_BITS = 32;

        /// <summary>
        /// Wire counts per routing tile. There are 96 horizontal wires in each direction and 128
        /// vertical slots on the UDB or DSI side. The vertical channel has 32 wires: wires 0–15
        /// form the left (LVO) half and wires 16–31 the right (RVO) half.
        /// </summary>
        public const int HORIZONTAL_WIRES = 96;
        public const int VERTICAL_WIRES = 128;
        /// <summary>
        /// DSI ports are numbered 0–55 in this order: 24 input pairs (ip), 16 output pairs (op) and
        /// 16 output triples (ot). GetDsiPortNameFromIndex and every caller that adds these counts
        /// rely on that layout.
        /// </summary>
        public const int DSI_INPUT_PAIRS = 24;
        public const int DSI_OUTPUT_PAIRS = 16;
        public const int DSI_OUTPUT_TRIPLES = 16;
        public const int VERTICAL_CHANNEL_WIRES = 32;
        public const int VERTICAL_CHANNEL_WIRES_PER_SIDE = VERTICAL_CHANNEL_WIRES / 2;

        /// <summary>
        /// Routing tile port prefixes, each followed by a wire index, e.g. lho5. A tile's lho
        /// drives its neighbour's rhi, and its rho drives the neighbour's lhi.
        /// </summary>
        private const string NAME_LEFT_HORIZONTAL_IN = "lhi";
        private const string NAME_LEFT_HORIZONTAL_OUT = "lho";
        private const string NAME_RIGHT_HORIZONTAL_IN = "rhi";
        private const string NAME_RIGHT_HORIZONTAL_OUT = "rho";
        private const string NAME_TOP_VERTICAL_IN = "tvi";
        private const string NAME_BOTTOM_VERTICAL_IN = "bvi";
        private const string NAME_VERTICAL_IN = "vi";
        private const string NAME_VERTICAL_OUT = "vo";

        /// <summary>
        /// Ports between a routing tile and its UDB pair. The tui/bui ports are tile outputs
        /// feeding the top/bottom UDB's inputs, and the tuo/buo ports are tile inputs carrying that
        /// UDB's outputs, as ConnectUdbChannels pairs them with the UDB jacks.
        /// </summary>
        private const string NAME_UDB_TOP_VERTICAL_IN = "tui";
        private const string NAME_UDB_TOP_VERTICAL_OUT = "tuo";
        private const string NAME_UDB_BOTTOM_VERTICAL_IN = "bui";
        private const string NAME_UDB_BOTTOM_VERTICAL_OUT = "buo";

        /// <summary>
        /// Prefix of the 1-input permutes on the eight slots that carry both a UDB output and a UDB
        /// input. ApplySwitch accepts switches on these without writing any register.
        /// </summary>
        private const string NAME_UDB_SC_IO_PERMUTE_BASE = "sc_io_";

        private const string NAME_DSI_INPUT_PAIR = "ip";
        private const string NAME_DSI_OUTPUT_PAIR = "op";
        private const string NAME_DSI_OUTPUT_TRIPLE = "ot";

        /// <summary>
        /// Port adapter element names. DSI_IDX_PA_START..DSI_IDX_PA_END is an inclusive range of
        /// three DSI output-pair indices (4, 5, 6) feeding the adapter's clock, enable and reset
        /// muxes. The clock generator takes two outputs per adapter, starting at the same index.
        /// </summary>
        private const string PA_MUX_NAME = "pa_permute";
        private const string PA_PORT_OUT = "pin_rc";
        internal const string MUX_NAME_OE = "oeMux";
        private const string MUX_NAME_IN_BASE = "inputMux";
        private const string MUX_NAME_IN1 = MUX_NAME_IN_BASE + "1";
        private const string MUX_NAME_IN2 = MUX_NAME_IN_BASE + "2";
        private const int PINS_PER_PA_MUX_GROUP = 4;
        private const int DSI_IDX_PA_START = 4;
        private const int DSI_IDX_PA_END = DSI_IDX_PA_START + 2;
        private const int DSI_IDX_CG_START = 4;
        private const int DSI_IDX_CG_END = DSI_IDX_CG_START + 1;
        private const string DCLK_PERMUTE_NAME = "dclk_permute";
        private const string GENCLK_PERMUTE_NAME = "genclkin_permute";
        private const string GENCLKTREE_PERMUTE_OUTPUT = "output";

        /// <summary>
        /// Input counts of the selector permutes. They size the arrays of horizontal-wire nets
        /// gathered per selector, so no selector can take more adjacent wires than its count.
        /// </summary>
        private const int LHO_SEL_UVI_INPUTS1 = 8;
        private const int LHO_SEL_UVI_INPUTS2 = 12;
        private const string PERMUTE_NAME_LHO = "LHO_Sel";
        private const string PERMUTE_NAME_RHO = "RHO_Sel";
        private const string PERMUTE_NAME_LVO1_V_2 = "LVO1_V_2";
        private const string PERMUTE_NAME_RVO1_V_2 = "RVO1_V_2";
        private const string PERMUTE_NAME_TOP_V_BOT = "TOP_V_BOT";
        public const int LVO_SEL_LHO_INPUTS = 8;
        private const string PERMUTE_NAME_LVO = "LVO_Sel";
        public const int RVO_SEL_RHO_INPUTS = 8;
        public const int RVO_SEL_RHI_INPUTS = 8;
        private const string PERMUTE_NAME_RVO = "RVO_Sel";
        private const int BTUI_SEL_LHO_INPUTS = 8;
        private const string PERMUTE_NAME_TUI = "TUI_Sel";
        private const string PERMUTE_NAME_BUI = "BUI_Sel";
        private const int DOP_SEL_LHO_INPUTS = 16;
        private const int DOT_SEL_LHO_INPUTS = 24;
        private const string PERMUTE_NAME_DOP = "DOP_Sel";
        private const string PERMUTE_NAME_DOT = "DOT_Sel";
        private const string PA_CLK_IO_MUX = "clock_io_mux";
        private const string PA_CLK_EN_MUX = "clock_en_mux";
        private const string PA_RST_IO_MUX = "reset_io_mux";
        /// <summary>
        /// CLK_SEL input names: 0 is the permuted divider clock, 1 is a port adapter pin_rc and 2
        /// is a DSI output. ApplySwitch informs the divider cell only when input 0 is chosen.
        /// </summary>
        private const string PERMUITE_NAME_CLK_SEL = "CLK_SEL";
        private const string PERMUITE_CLK_SEL_INDEX_CLK = "0";
        private const string PERMUITE_CLK_SEL_INDEX_PIN = "1";
        private const string PERMUITE_CLK_SEL_INDEX_DSI = "2";

        #endregion

        /// <summary>
        /// Router-chosen genclkin_permute index for each signal. ApplySwitch fills it and reads it
        /// back when the same signal's CLK_GEN switch is applied, so the permute switch has to come
        /// first.
        /// </summary>
        private CyDictionary<CySignal, int> m_permuteMapGenClk = new CyDictionary<CySignal, int>();
        /// <summary>
        /// Router-chosen dclk_permute index for each signal. A CLK_SEL switch choosing input 0
        /// reads the entry for its own signal, so the dclk permute switch for that signal must
        /// already have been applied.
        /// </summary>
        private CyDictionary<CySignal, int> m_permuteMapDClk = new CyDictionary<CySignal, int>();
        /// <summary>
        /// Pending register values keyed by full register name. Each entry starts at the register's
        /// reset value, collects field writes from routing and finalization, and is emitted by
        /// GeneratePhysicalBitstream.
        /// </summary>
        private Dictionary<string, RegConfig> m_configDict = new Dictionary<string, RegConfig>();
        /// <summary>
        /// To-side selection of each port adapter mux, keyed by adapter index and mux name. The
        /// from-side handler reads it back and gets 0 when nothing was recorded, so the to-side
        /// switch has to be applied first to have an effect.
        /// </summary>
        private Dictionary<Tuple<int, string>, uint> m_paInMuxInput = new Dictionary<Tuple<int, string>, uint>();
        /// <summary>
        /// Per port adapter, the DSI inputs and pins taken by its input muxes.
        /// ConfigurePortAdapterZeroSignals reads this to fill the pins that no mux drives.
        /// </summary>
        private Dictionary<int, CyPortAdapterDsiUsage> m_portAdapterDsiUsage = new Dictionary<int, CyPortAdapterDsiUsage>();

        /// <summary>
        /// Creates the array at loc under owner; the members that generate blocks and take routed
        /// switches are later taken from Owned.
        /// </summary>
        public CyMxS40UdbArray(CyHod owner, CyPkLocation loc)
            : base(owner, loc)
        {
        }

        /// <summary>
        /// The class description for serialized objects, see comments for 
        /// CySerObj for more information and why this comparer is necessary
        /// </summary>
        /// <param name="ar">The archiver to serialize with</param>
        protected CyMxS40UdbArray(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// True if at least one UDB is used
        /// </summary>
        internal bool AreUdbsOrDsiUsed { get; private set; }

        /// <summary>
        /// Builds the permute name for a shared slot: a top slot with index 2 gives sc_io_t2, a
        /// bottom one gives sc_io_b2.
        /// </summary>
        private static string GetUdbScIoPermuteName(bool isTop, int idx)
        {
            return NAME_UDB_SC_IO_PERMUTE_BASE + (isTop ? 't' : 'b') + idx;
        }

        /// <summary>
        /// Divider clock name, e.g. dclk3. It is used as the clock gen port name and, unchanged, as
        /// the array port name.
        /// </summary>
        private static string GetDclkName(int idx)
        {
            return "dclk" + idx;
        }

        /// <summary>
        /// Get a name for a DSI port based on its device parameters and location
        /// </summary>
        /// <param name="deviceParams">device parameters</param>
        /// <param name="loc">a location</param>
        /// <returns>the name of the DSI port at the required location</returns>
        public static string GetDsiPortName(CyDcDeviceParams deviceParams, CyDSILocation loc)
        {
            // Column order is reversed, and top-row DSIs are numbered after all bottom ones.
            // Example with 4 columns: column 0 on the bottom is dsi3 and on the top dsi7; pin 30
            // is output pair 6, so the result is dsi7_op6.
            int dsiNum = deviceParams.NumDSIColumns - 1 - loc.Column;
            if (loc.Side == CyDSILocation.DSISide.TOP)
            {
                dsiNum += deviceParams.NumDSIColumns;
            }

            return GetDsiOutputPortName(dsiNum, GetDsiPortNameFromIndex(loc.Pin));
        }

        /// <summary>
        /// Maps a flat DSI pin index to a port name: 0–23 give ip0–ip23, 24–39 give op0–op15, 40–55
        /// give ot0–ot15, and 56 or more gives null. Example: 45 − 24 − 16 = 5, giving ot5.
        /// </summary>
        private static string GetDsiPortNameFromIndex(int idx)
        {
            if (idx < DSI_INPUT_PAIRS)
            {
                return NAME_DSI_INPUT_PAIR + idx;
            }
            idx -= DSI_INPUT_PAIRS;
            if (idx < DSI_OUTPUT_PAIRS)
            {
                return NAME_DSI_OUTPUT_PAIR + idx;
            }
            idx -= DSI_OUTPUT_PAIRS;
            if (idx < DSI_OUTPUT_TRIPLES)
            {
                return NAME_DSI_OUTPUT_TRIPLE + idx;
            }
            return null;
        }

        /// <summary>
        /// Array-level name of a DSI port, e.g. dsi2_ot5. AddPortToArray also gives the matching
        /// array net this name, and later lookups in arrayType.Nets depend on that.
        /// </summary>
        private static string GetDsiOutputPortName(int dsiNum, string portName)
        {
            return string.Format("dsi{0}_{1}", dsiNum, portName);
        }

        /// <summary>
        /// Array-level name of a port adapter signal, e.g. pa1_pin_rc. ConnectToPort and
        /// CreateClockGenInst rebuild the same strings to find these ports and nets.
        /// </summary>
        private static string GetArrayPaPinPortName(int paNum, string portName)
        {
            return string.Format("pa{0}_{1}", paNum, portName);
        }

        /// <summary>
        /// Port adapter DSI input name, e.g. dsi_4; the index runs from DSI_IDX_PA_START to
        /// DSI_IDX_PA_END inclusive.
        /// </summary>
        private static string GetDsiPaInputName(int idx)
        {
            return "dsi_" + idx;
        }
        
        private static string GetDsiCgInputName(int dsiIdx, int wireIdx)
        {
            return string.Format("dsi{0}_{1}", dsiIdx, wireIdx);
        }

        /// <summary>
        /// Names of the clock generator's permute inputs, outputs and nets and of the CLK_GEN
        /// ports. CreateBlockClockGen creates the objects under these names, and other classes can
        /// rebuild them through these methods.
        /// </summary>
        internal static string GetDclkPermuteInput(int idx)
        {
            return "dclk_in_" + idx;
        }

        internal static string GetDclkPermuteOutput(int idx)
        {
            return "dclk_out_" + idx;
        }

        internal static string GetDclkPermuteOutputNet(int idx)
        {
            return "udb_div_permuted_" + idx;
        }

        internal static string GetGenClkInputName(int idx)
        {
            return "clkgen_permute_in_" + idx;
        }

        internal static string GetGenClkOutputName(int idx)
        {
            return "clkgen_permute_out_" + idx;
        }

        internal static string GetClockGenInput(int idx)
        {
            return CyPkSjArchGeneratorBase.CreateSignalName("gen_clk_in", idx);
        }

        internal static string GetClockGenOutput(int idx)
        {
            return CyPkSjArchGeneratorBase.CreateSignalName("gen_clk_out", idx);
        }

        /// <summary>
        /// One adapter per DSI column on each DSI row in use, so 4 columns with both rows give 8
        /// adapters. When both rows are used, ConnectPortAdapters treats indices below the column
        /// count as the bottom row.
        /// </summary>
        public static int GetPortAdapterCount(CyDcDeviceParams devParams)
        {
            return (devParams.UsesTopDSIRow ? devParams.NumDSIColumns : 0) + (devParams.UsesBottomDSIRow ? devParams.NumDSIColumns : 0);
        }

        /// <summary>
        /// Seeds the register entries of DSI block blk with defaults. Every DOP and DOT selector
        /// gets 31 in its 8-bit field. Every LHO and RHO selector gets 1, which is the first
        /// channel slot for LHO and the tile's own LHO output for RHO. DOT names pass through
        /// ConfigureDoptSel, which works because DOT_Sel and DOP_Sel have the same length.
        /// </summary>
        private void InitializeDsiConfigRegs(int blk)
        {
            for (var doptselIdx = 0; doptselIdx < 16; doptselIdx++)
            {
                ConfigureDoptSel(PERMUTE_NAME_DOP + doptselIdx, 31, blk);
            }
            for (var dotselIdx = 0; dotselIdx < 16; dotselIdx++)
            {
                ConfigureDoptSel(PERMUTE_NAME_DOT + dotselIdx, 31, blk);
            }
            for (var horIdx = 0; horIdx < HORIZONTAL_WIRES; horIdx++)
            {
                ConfigureLhoSel(PERMUTE_NAME_LHO + horIdx, 1, true, blk);
                ConfigureRhoSel(PERMUTE_NAME_RHO + horIdx, 1, true, blk);
            }
        }

        /// <summary>
        /// Seeds the register entries of UDB-pair routing block blk. There are 42 TUI and 42 BUI
        /// selectors, one per tui/bui pair created in CreateBlockRoutingUdb, and each gets 15 in
        /// its 4-bit field; 15 is not among the created inputs 0–7. The LHO and RHO selectors get 1
        /// as in the DSI case.
        /// </summary>
        private void InitializeUdbConfigRegs(int blk)
        {
            for (var tuisIdx = 0; tuisIdx < 42; tuisIdx++)
            {
                ConfigureBTuiSel(PERMUTE_NAME_BUI + tuisIdx, 15, blk);
                ConfigureBTuiSel(PERMUTE_NAME_TUI + tuisIdx, 15, blk);
            }
            for (var horIdx = 0; horIdx < HORIZONTAL_WIRES; horIdx++)
            {
                ConfigureLhoSel(PERMUTE_NAME_LHO + horIdx, 1, false, blk);
                ConfigureRhoSel(PERMUTE_NAME_RHO + horIdx, 1, false, blk);
            }
        }

        #region Arch Gen

        /// <summary>
        /// Returns true if <code>(row, col)</code> is an 'HB' tile, otherwise false
        /// 'A' types are true and 'B' are false normally, but if the top row is a 
        /// DSI row then it's opposite in the lower half. If there are an odd number
        /// of columns, then it's opposite in the right half. The row and col 
        /// parameters are relative to the upper-left corner of the UDB block.
        /// </summary>
        /// <param name="devParams">device parameters</param>
        /// <param name="row">row, 0 is the top row of normal row tiles</param>
        /// <param name="col">column, 0 is the left column</param>
        /// <returns>true if <code>(row, col)</code> is an HB tile, otherwise false 
        /// for an HA tile</returns>
        public static bool IsHvb(CyDcDeviceParams devParams, int row, int col)
        {
            // One routing row serves two UDB rows, and each DSI row in use adds one more routing
            // row.
            int rowCount = devParams.UDBRowsInChop / 2 + (int)(devParams.UsesTopDSIRow ? 1 : 0) + (int)(devParams.UsesBottomDSIRow ? 1 : 0);
            // Both branches give the last routing row that holds UDBs, and ab fixes the
            // checkerboard phase from that row and the last column. Example: 8 UDB rows, both DSI
            // rows and 6 columns give rowCount = 6 and a row of 4, so ab = 0 ^ 1 = 1 and tile
            // (0,0) is HVB.
            int bottomDsiRow = devParams.UsesBottomDSIRow ? rowCount - 2 : rowCount - 1;
            int ab = (bottomDsiRow % 2) ^ ((devParams.UDBColumnsInChop - 1) % 2);
            return IsHvb(row, col, ab);
        }

        private enum CyHvType
        {
            HVA,
            HVB,
        }

        /// <summary>
        /// Checkerboard test: the tile is HVB when the XOR of row parity, column parity and ab is
        /// 1. Example: row 1, column 2, ab 1 gives 1 ^ 0 ^ 1 = 0, so the tile is HVA.
        /// </summary>
        private static bool IsHvb(int row, int col, int ab)
        {
            return !(0 == (row % 2 ^ col % 2 ^ ab));
        }

        /// <summary>
        /// Generates the block(s) needed within a architecture
        /// </summary>
        /// <param name="arch">the architecture</param>
        /// <param name="parent">the parent block for this object</param>
        /// <returns>the name of instances within the block</returns>
        public IEnumerable<string> GenerateBlocksForArch(CySjArch arch, CySjBlockType parent)
        {
            var devParams = DB.MappedDesign.Chip.DeviceNode.DeviceParams;

            // Build order matters in this method. The clock tree and hfclk nets must exist before
            // port adapter instances attach to them. DSI instances must create their array nets
            // before the clock gen and port adapters look up dsi*_op* nets. The clock gen creates
            // the pa*_pin_rc nets that port adapters then attach to.
            var arrayType = arch.CreateBlockType(TYPE_NAME_UDB_ARRAY);
            // Eight clock tree nets, driven by the clock gen's CLK_GEN outputs and read by every
            // port adapter.
            for (int i = 0; i < 8; i++)
            {
                arrayType.CreateNet(CyPkUdb.GetClockTreeInputName(i));
            }
            arrayType.CreatePortAndNet("hfclk", CyDirection.Input);
            // Lets every owned member build and connect its own blocks inside the array type
            // first, so UDB instances exist before ConnectInternalRoutes looks them up by name.
            CreateBlockUdb(arch, arrayType);

            // The two variants of each tile differ in the horizontal-to-vertical adjacency list
            // they use; HVB uses the reversed list, and tiles alternate in the checkerboard
            // computed below.
            var HVA = CreateBlockRoutingUdb(arch, CyHvType.HVA);
            var HVB = CreateBlockRoutingUdb(arch, CyHvType.HVB);
            var dsiHVA = CreateBlockRoutingDsi(arch, CyHvType.HVA);
            var dsiHVB = CreateBlockRoutingDsi(arch, CyHvType.HVB);
            var portAdapter = CreateBlockPortAdapter(arch);
            var clockGen = CreateBlockClockGen(arch);
            // Same checkerboard phase as the public IsHvb, computed once for all tiles.
            int rowCount = devParams.UDBRowsInChop / 2 + (int)(devParams.UsesTopDSIRow ? 1 : 0) + (int)(devParams.UsesBottomDSIRow ? 1 : 0);
            int bottomDsiRow = devParams.UsesBottomDSIRow ? rowCount - 2 : rowCount - 1;
            int ab = (bottomDsiRow % 2) ^ ((devParams.UDBColumnsInChop - 1) % 2);
            // Create DSIs
            for (int dsiIdx = 0; dsiIdx < devParams.NumDSIColumns; ++dsiIdx)
            {
                if (devParams.UsesBottomDSIRow)
                {
                    // A bottom DSI sits on the last routing row. Its instance index counts columns
                    // from the right, so with 4 columns column 0 becomes DSI_new3, while its
                    // registers are seeded under the unreversed column index.
                    bool isHvbBot = IsHvb(rowCount - 1, dsiIdx, ab);
                    CreateDsiInst(arrayType, isHvbBot ? dsiHVB : dsiHVA, devParams.NumDSIColumns - dsiIdx - 1);
                    InitializeDsiConfigRegs(dsiIdx);
                }
                if (devParams.UsesTopDSIRow)
                {
                    // Top DSIs are numbered after the bottom ones, also right to left: with 4
                    // columns, column 0 becomes DSI_new7 and column 3 becomes DSI_new4. Their
                    // registers are seeded under the column count plus the column.
                    bool isHvbTop = IsHvb(0, dsiIdx, ab);
                    int topDsiIdx = devParams.NumDSIColumns + ((devParams.NumDSIColumns - 1) - dsiIdx);
                    CreateDsiInst(arrayType, isHvbTop ? dsiHVB : dsiHVA, topDsiIdx);
                    InitializeDsiConfigRegs(devParams.NumDSIColumns + dsiIdx);
                }
            }

            for (int udbColIdx = 0; udbColIdx < devParams.UDBColumnsInChop; ++udbColIdx)
            {
                // Steps two grid rows at a time because one routing tile serves an upper and a
                // lower UDB. The tile number is half the upper UDB's number, so UDB 6 gets
                // UDBroute3.
                for (int udbGridRow = 0; udbGridRow < devParams.UDBRowsInChop; udbGridRow += 2)
                {
                    // Routing rows start below the top DSI row when that row is used.
                    int routeRow = (devParams.UsesTopDSIRow ? 1 : 0) + udbGridRow / 2;
                    bool isHvb = IsHvb(routeRow, udbColIdx, ab);
                    int udbIdx = ((CyPkChip)Chip).GetUdbAt(udbGridRow, udbColIdx).UdbNumber / 2;
                    arrayType.CreateInst(TYPE_NAME_UDB_ROUTE + udbIdx, isHvb ? HVB : HVA);
                    InitializeUdbConfigRegs(udbIdx);
                }
            }

            // Placed after the DSIs because it looks up their op4/op5 nets, and before the port
            // adapters because it creates the pa*_pin_rc nets they attach to.
            CreateClockGenInst(arrayType, clockGen);

            for (byte portAdapterIdx = 0; portAdapterIdx < GetPortAdapterCount(devParams); ++portAdapterIdx)
            {
                CreatePortAdapterInst(arrayType, portAdapter, portAdapterIdx);
            }

            // Create Array instance
            CySjInst arrayInst = parent.CreateInst(TYPE_NAME_UDB_ARRAY, arrayType);
            // Only the array instance goes into the parent; every tile, adapter and UDB lives
            // inside the array block type.
            return new[] { arrayInst.Name };
        }

        /// <summary>
        /// Connects the instances in the architecture to form a chip
        /// </summary>
        /// <param name="arch">the architecture</param>
        /// <param name="parent">the parent block for this object</param>
        public void GenerateConnectionsForArch(CySjArch arch, CySjBlockType parent)
        {
            var chip = (CyPkChip)DB.MappedDesign.Chip;
            var devParams = chip.DeviceNode.DeviceParams;

            // The array type and instance made by GenerateBlocksForArch are looked up by name
            // here, so that method must have run on the same arch and parent.
            var arrayType = arch.GetBlockType(TYPE_NAME_UDB_ARRAY);
            var arrayInst = parent.Insts[TYPE_NAME_UDB_ARRAY];

            // Wires the internal tile-to-tile channels first, then links the array's DSI and
            // adapter ports to the fixed-function and IO instances in the parent.
            ConnectInternalRoutes(arrayType, devParams);
            ConnectToDsi(arch, parent, arrayInst, devParams);
            ConnectPortAdapters(parent, arrayInst);
            // The array's hfclk comes from the periclk term of UDB divider block 0, and
            // dclk0–dclk7 come from its udb_div outputs 0–7.
            var clkTerm = CyMxS40SjArchGenerator.GetFFBTerm(arch, CyPkFFBLocation.FFBType.UDB_DIVIDERS, 0, "periclk", -1);
            arrayInst.CreateTerm(arrayType.Ports["hfclk"], clkTerm.Net);

            for (int idx = 0; idx < 8; ++idx)
            {
                clkTerm = CyMxS40SjArchGenerator.GetFFBTerm(arch, CyPkFFBLocation.FFBType.UDB_DIVIDERS, 0, "udb_div", idx);
                arrayInst.CreateTerm(arrayType.Ports[GetDclkName(idx)], clkTerm.Net);
            }

            for (int row = 0; row < devParams.UDBRowsInChop; ++row)
            {
                for (int col = 0; col < devParams.UDBColumnsInChop; ++col)
                {
                    // Builds carry chains between each UDB and the next one in its chain. pld_co
                    // feeds pld_ci, and each datapath carry pair runs from first to second unless
                    // its input is listed in DP_CARRY_IN_REVERSE, in which case the second UDB
                    // drives the first.
                    var first = chip.GetUdbAt(row, col + devParams.UdbDsiGridUdbChopStartColumn);
                    var second = first.NextInChain;
                    // The last UDB of a chain has no next UDB and gets no carry links.
                    if (second != null)
                    {
                        var firstIst = arrayType.Insts[first.Name.Value];
                        var secondInst = arrayType.Insts[second.Name.Value];
                        ConnectTerminals(arrayType, firstIst, "pld_co", secondInst, "pld_ci");
                        for (int pIdx = 0; pIdx < CyPkUdb.DP_CARRY_INPUTS.Length; ++pIdx)
                        {
                            if (CyPkUdb.DP_CARRY_IN_REVERSE.Contains(CyPkUdb.DP_CARRY_INPUTS[pIdx]))
                            {
                                ConnectTerminals(arrayType, secondInst, CyPkUdb.DP_CARRY_OUTPUTS[pIdx], firstIst, CyPkUdb.DP_CARRY_INPUTS[pIdx]);
                            }
                            else
                            {
                                ConnectTerminals(arrayType, firstIst, CyPkUdb.DP_CARRY_OUTPUTS[pIdx], secondInst, CyPkUdb.DP_CARRY_INPUTS[pIdx]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies one switch of a routed signal, taking the From side when from is true. Paths
        /// longer than three elements belong to a child such as a UDB and are delegated to it.
        /// Three-element paths name an instance of this array and an element inside it. To-side
        /// switches inside the array return true. From-side port adapter switches are applied but
        /// return false, as do paths outside the array.
        /// </summary>
        public bool ApplySwitch(CySignal sig, CySjRoutedSwitch sw, bool from, bool routeSuccess)
        {
            bool result = false;
            string[] path = from ? sw.FromPath : sw.ToPath;

            // Set on every call, even for paths outside the array; GeneratePhysicalBitstream emits
            // nothing while it is false.
            AreUdbsOrDsiUsed = true;

            if (path[0].StartsWith(TYPE_NAME_UDB_ARRAY))
            {
                var instName = path[1];

                // The child is found by comparing its name with the instance element of the path;
                // the first match handles the switch.
                if (path.Length > 3)
                {
                    foreach (var item in Owned)
                    {
                        ICySjArchMember child = item as ICySjArchMember;
                        if (child != null && (string)item.Name == instName)
                        {
                            result = child.ApplySwitch(sig, sw, from, routeSuccess);
                            break;
                        }
                    }
                }
                else if (from)
                {
                    /******************************************
                     * PortAdapter<n>        FROM [blank]
                     * PortAdapter<n>_o      BUS  input_permute
                     ******************************************/
                    if (instName.StartsWith(TYPE_NAME_PORT_ADAPTER))
                    {
                        // The from-side value is the number after the last underscore of From, or
                        // all of From when it has no underscore, so abc_12 gives 12; uint.Parse
                        // throws for anything else.
                        var netName = sw.FromPath[2];
                        var netValue = sw.From.Contains("_") ? uint.Parse(sw.From.Substring(sw.From.LastIndexOf('_') + 1)) : uint.Parse(sw.From);
                        // The adapter index is the instance name's suffix, so PortAdapter5 gives
                        // 5.
                        var paIdx = int.Parse(instName.Substring(TYPE_NAME_PORT_ADAPTER.Length));
                        ConfigurePortAdapterFromSelection(netName, netValue, paIdx);
                    }
                }
                else
                {
                    var elementName = sw.ToPath[2];
                    // Shared-slot permutes have no register field; the switch is accepted as is.
                    if (elementName.StartsWith(NAME_UDB_SC_IO_PERMUTE_BASE))
                    {
                        return true;
                    }

                    // Parsed before the element kind is known, so every to-side value apart from
                    // sc_io ones must end in digits after its last underscore, or be digits only.
                    var muxValue = sw.To.Contains("_") ? uint.Parse(sw.To.Substring(sw.To.LastIndexOf('_') + 1)) : uint.Parse(sw.To);
                    if (instName.StartsWith(TYPE_NAME_CLOCK_GEN))
                    {
                        if (elementName == DCLK_PERMUTE_NAME)
                        {
                            int instIdx;
                            // TryParse reads the whole To string, so a value containing an
                            // underscore records nothing for this signal.
                            if (int.TryParse(sw.To, out instIdx))
                            {
                                m_permuteMapDClk.Add(sig, instIdx);
                            }
                        }
                        else if (elementName.StartsWith(PERMUITE_NAME_CLK_SEL))
                        {
                            // Apply sets a value in the routing block
                            ConfigureClockGenSelection(elementName, muxValue, 0);
                            // Input 0 is the permuted divider clock. The generator index is the
                            // CLK_SEL suffix, and the divider index is the dclk permute choice
                            // recorded earlier for this same signal; both are handed to the UDB
                            // divider cell.
                            if (sw.To == PERMUITE_CLK_SEL_INDEX_CLK)
                            {
                                var clkGenIdxString = elementName.Substring(PERMUITE_NAME_CLK_SEL.Length);
                                int clkGenIdx;
                                if (int.TryParse(clkGenIdxString, out clkGenIdx))
                                {
                                    int clkIdx = m_permuteMapDClk[sig];
                                    var pkChip = (CyPkChip)DB.MappedDesign.Chip;
                                    var udbDivFfb = pkChip.GetFFBAt(CyPkFFBLocation.FFBType.UDB_DIVIDERS, 0);
                                    var udbDivFn = udbDivFfb.CarriedAsCell as CyMxS40ClockBlockCell;
                                    udbDivFn.ApplyRouterChosenClock(clkGenIdx, clkIdx, sig);
                                }
                            }
                        }
                        else if (elementName == GENCLK_PERMUTE_NAME)
                        {
                            int instIdx;
                            if (int.TryParse(sw.To, out instIdx))
                            {
                                m_permuteMapGenClk.Add(sig, instIdx);
                            }
                        }
                        else if (elementName == CyPkFFBLocation.FFBType.CLK_GEN.ToString())
                        {
                            // The bus index is the number after the last underscore of To, and
                            // busIdx is reused to hold it. It goes to the clock gen cell together
                            // with the genclkin_permute choice recorded earlier for this signal.
                            var busIdx = sw.To.LastIndexOf('_');
                            var bus = sw.To.Substring(busIdx + 1);
                            if (int.TryParse(bus, out busIdx))
                            {
                                int clkIdx = m_permuteMapGenClk[sig];
                                var pkChip = (CyPkChip)DB.MappedDesign.Chip;
                                var clkGenFfb = pkChip.GetFFBAt(CyPkFFBLocation.FFBType.CLK_GEN, 0);
                                var clkGenFn = clkGenFfb.CarriedAsCell as CyMxS40ClockGenBlockCell;
                                clkGenFn.ApplyRouterChosenClock(clkIdx, busIdx);
                            }
                        }
                    }
                    else if (instName.StartsWith(TYPE_NAME_PORT_ADAPTER))
                    {
                        // Only the to-side choice is stored here; it takes effect when the
                        // matching from-side switch arrives.
                        var paIdx = int.Parse(instName.Substring(TYPE_NAME_PORT_ADAPTER.Length));
                        ConfigurePortAdapterToSelection(paIdx, elementName, muxValue);
                    }
                    else
                    {
                        var isDsiRoute = instName.StartsWith(TYPE_NAME_DSI);
                        // The block index is the instance suffix: DSI_new3 selects DSI 3's
                        // registers and UDBroute5 selects UDB pair 5's route registers.
                        var blk2Idx = isDsiRoute ? int.Parse(instName.Substring(TYPE_NAME_DSI.Length)) : int.Parse(instName.Substring(TYPE_NAME_UDB_ROUTE.Length));
                        // Each prefix picks the register family and field layout for the chosen
                        // input. TOP_V_BOT, TUI and BUI exist only in UDB tiles, and DOP and DOT
                        // only in DSI tiles.
                        if (elementName.StartsWith(PERMUTE_NAME_TOP_V_BOT))
                        {
                            ConfigureTopVBot(elementName, muxValue, blk2Idx);
                        }
                        else if (elementName.StartsWith(PERMUTE_NAME_LVO1_V_2) || elementName.StartsWith(PERMUTE_NAME_RVO1_V_2))
                        {
                            ConfigureLRvo1V2(elementName, muxValue, isDsiRoute, blk2Idx);
                        }
                        else if (elementName.StartsWith(PERMUTE_NAME_BUI) || elementName.StartsWith(PERMUTE_NAME_TUI))
                        {
                            ConfigureBTuiSel(elementName, muxValue, blk2Idx);
                        }
                        else if (elementName.StartsWith(PERMUTE_NAME_DOP) || elementName.StartsWith(PERMUTE_NAME_DOT))
                        {
                            ConfigureDoptSel(elementName, muxValue, blk2Idx);
                        }
                        else if (elementName.StartsWith(PERMUTE_NAME_RVO))
                        {
                            ConfigureRvoSel(elementName, muxValue, isDsiRoute, blk2Idx);
                        }
                        else if (elementName.StartsWith(PERMUTE_NAME_LVO))
                        {
                            ConfigureLvoSel(elementName, muxValue, isDsiRoute, blk2Idx);
                        }
                        else if (elementName.StartsWith(PERMUTE_NAME_RHO))
                        {
                            ConfigureRhoSel(elementName, muxValue, isDsiRoute, blk2Idx);
                        }
                        else if (elementName.StartsWith(PERMUTE_NAME_LHO))
                        {
                            ConfigureLhoSel(elementName, muxValue, isDsiRoute, blk2Idx);
                        }
                    }
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Accepts terminals on the clock gen's CLK_GEN instance without recording anything.
        /// Terminals inside an instance whose name starts with udb go to the owned member of that
        /// name. Every other terminal gives false.
        /// </summary>
        public bool ApplyTerminal(CySignal sig, CySjRoutedTerminal term, bool routeSuccess)
        {
            bool result = false;
            if (term.InstancePath.Length == 3 && term.InstancePath[2] == CyPkFFBLocation.FFBType.CLK_GEN.ToString())
            {
                result = true;
            }
            else if (term.InstancePath.Length > 3 && term.InstancePath[1].StartsWith("udb"))
            {
                foreach (var item in Owned)
                {
                    ICySjArchMember child = item as ICySjArchMember;
                    if (child != null && (string)item.Name == term.InstancePath[1])
                    {
                        result = child.ApplyTerminal(sig, term, routeSuccess);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs block generation for every owned member before any connection generation, so a
        /// member's connections can refer to blocks made by any other member. Returns the udb block
        /// type when a member created one, otherwise null.
        /// </summary>
        private CySjBlockType CreateBlockUdb(CySjArch arch, CySjBlockType arrayType)
        {
            var udbsAndRoutings = new List<ICySjArchMember>();
            foreach (var item in Owned)
            {
                var udbOrRouting = item as ICySjArchMember;
                if (udbOrRouting != null)
                {
                    udbOrRouting.GenerateBlocksForArch(arch, arrayType);
                    udbsAndRoutings.Add(udbOrRouting);
                }
            }

            foreach (var udbOrRouting in udbsAndRoutings)
            {
                udbOrRouting.GenerateConnectionsForArch(arch, arrayType);
            }

            CySjBlockType udbArrayType;
            arch.TryGetBlockType("udb", out udbArrayType);

            return udbArrayType;
        }

        /// <summary>
        /// Adds a top and a bottom port at consecutive slots, top first, so top ports land on even
        /// slots and bottom ports on odd ones. Direction is the tile's own: tile outputs drive UDB
        /// inputs and take the tui/bui names, tile inputs take tuo/buo.
        /// </summary>
        private static void CreateUdbChannelPorts(CySjBlockType hcBlock, CySjPort[] ports, ref int wireIdx, int udbPortIdx, CyDirection direction)
        {
            if (direction == CyDirection.Output)
            {
                ports[wireIdx++] = hcBlock.CreatePortAndNet(NAME_UDB_TOP_VERTICAL_IN + udbPortIdx, direction);
                ports[wireIdx++] = hcBlock.CreatePortAndNet(NAME_UDB_BOTTOM_VERTICAL_IN + udbPortIdx, direction);

            }
            else
            {
                ports[wireIdx++] = hcBlock.CreatePortAndNet(NAME_UDB_TOP_VERTICAL_OUT + udbPortIdx, direction);
                ports[wireIdx++] = hcBlock.CreatePortAndNet(NAME_UDB_BOTTOM_VERTICAL_OUT + udbPortIdx, direction);
            }
        }

        /// <summary>
        /// Builds a routing tile for a UDB pair. Its 128 vertical slots are filled by groups of UDB
        /// ports: vertIns holds tile outputs to UDB inputs, and vertOuts holds tile inputs from UDB
        /// outputs. Each horizontal wire then gets LHO and RHO selectors, each UDB input a TUI/BUI
        /// selector over horizontal wires, and each vertical channel wire an LVO/RVO selector.
        /// </summary>
        private CySjBlockType CreateBlockRoutingUdb(CySjArch arch, CyHvType hv)
        {
            var udb_routing = arch.CreateBlockType(TYPE_NAME_UDB_ROUTE + ((hv == CyHvType.HVA) ? "A" : "B"));

            // direction is relative to internal routing
            int normInIdx = 0;
            int routeOutIdx = 0;
            // wireIdx walks the 128 slots, while normInIdx and routeOutIdx number the tui/bui and
            // tuo/buo ports. The groups fill slots 0–23 in, 24–39 out, 40–75 in, 76–87 out, 88–95
            // in, 96–103 both, 104–119 out and 120–127 in. That makes 42 input pairs and 26 output
            // pairs, the numbers UDB jacks must match.
            int wireIdx = 0;
            var vertIns = new CySjPort[VERTICAL_WIRES];
            var vertOuts = new CySjPort[VERTICAL_WIRES];
            var sc_outs = new CySjNet[8];

            // north side inputs to normal pads 
            for (var idx = 0; idx < LHO_SEL_UVI_INPUTS2; ++idx)
            {
                CreateUdbChannelPorts(udb_routing, vertIns, ref wireIdx, normInIdx++, CyDirection.Output);
            }
            // output to adapter
            for (var idx = 0; idx < 4; ++idx)
            {
                CreateUdbChannelPorts(udb_routing, vertOuts, ref wireIdx, routeOutIdx++, CyDirection.Input);
            }
            // center 
            for (var idx = 0; idx < 4; ++idx)
            {
                CreateUdbChannelPorts(udb_routing, vertOuts, ref wireIdx, routeOutIdx++, CyDirection.Input);
            }
            // south side output to normal pads

            for (var idx = 0; idx < LHO_SEL_UVI_INPUTS2; ++idx)
            {
                CreateUdbChannelPorts(udb_routing, vertIns, ref wireIdx, normInIdx++, CyDirection.Output);
            }
            // south side input from normal pad
            for (var idx = 0; idx < 6; ++idx)
            {
                CreateUdbChannelPorts(udb_routing, vertIns, ref wireIdx, normInIdx++, CyDirection.Output);
            }
            // output to adapter
            for (var idx = 0; idx < 6; ++idx)
            {
                CreateUdbChannelPorts(udb_routing, vertOuts, ref wireIdx, routeOutIdx++, CyDirection.Input);
            }

            // north side inputs to normal pads
            for (var idx = 0; idx < 4; ++idx)
            {
                CreateUdbChannelPorts(udb_routing, vertIns, ref wireIdx, normInIdx++, CyDirection.Output);
            }

            // north side output self and center pin_RC(clock)
            for (var idx = 0; idx < 4; ++idx)
            {
                CreateUdbChannelPorts(udb_routing, vertOuts, ref wireIdx, routeOutIdx++, CyDirection.Input);
                // back up and feed the outputs back in
                wireIdx -= 2;
                CreateUdbChannelPorts(udb_routing, vertIns, ref wireIdx, normInIdx++, CyDirection.Output);

                for (var b = 0; b < 2; ++b)
                {
                    // northernmost first, then southernmost
                    var permName = GetUdbScIoPermuteName(0 == b, idx);
                    sc_outs[idx * 2 + b] = udb_routing.CreateNet(permName);
                    var ioPermute = udb_routing.CreatePermute(permName, 1);

                    ioPermute.AddInput("udb_out", vertOuts[wireIdx - (2 - b)].Net);
                    ioPermute.AddInput("udb_in", vertIns[wireIdx - (2 - b)].Net);
                    ioPermute.AddOutput("sc_out", sc_outs[idx * 2 + b]);
                }
            }
            for (var idx = 0; idx < 4 + 4; ++idx)
            {
                CreateUdbChannelPorts(udb_routing, vertOuts, ref wireIdx, routeOutIdx++, CyDirection.Input);
            }
            // south side inputs to normal pads
            for (var idx = 0; idx < 4; ++idx)
            {
                CreateUdbChannelPorts(udb_routing, vertIns, ref wireIdx, normInIdx++, CyDirection.Output);
            }
            var horOut = new CySjPort[VERTICAL_CHANNEL_WIRES];
            var horIn = new CySjPort[VERTICAL_CHANNEL_WIRES];
            var vertChannelOuts = new CySjPort[VERTICAL_CHANNEL_WIRES];
            var horOutBot = new CySjNet[VERTICAL_CHANNEL_WIRES];
            // Each of the 32 channel wires gets bvi and tvi inputs from the tiles below and above
            // and a vo output. A TOP_V_BOT permute picks bvi (0) or tvi (1) as the internal vi net
            // feeding the vertical selectors.
            for (var idx = 0; idx < VERTICAL_CHANNEL_WIRES; ++idx)
            {
                horIn[idx] = udb_routing.CreatePortAndNet(NAME_BOTTOM_VERTICAL_IN + idx,
                    CyDirection.Input);
                horOut[idx] = udb_routing.CreatePortAndNet(NAME_TOP_VERTICAL_IN + idx,
                    CyDirection.Input);
                vertChannelOuts[idx] = udb_routing.CreatePortAndNet(NAME_VERTICAL_OUT + idx,
                    CyDirection.Output);
                horOutBot[idx] = CreateTopVBot(udb_routing, idx, horIn[idx].Net, horOut[idx].Net);
            }
            // The adjacency list decides which vertical channel wires (0–15, mirrored at 16–31)
            // each horizontal wire meets; HVB tiles use the reversed list.
            var hAdjList = (hv == CyHvType.HVA) ? CyPkHVSwitch.ADJ_LIST : CyPkHVSwitch.ADJ_LIST_REVERSED;
            var ledIns = new CySjPort[HORIZONTAL_WIRES];
            var ledOuts = new CySjPort[HORIZONTAL_WIRES];
            var redIns = new CySjPort[HORIZONTAL_WIRES];
            var redOuts = new CySjPort[HORIZONTAL_WIRES];
            var v12Wires = 0;
            for (var idx = 0; idx < HORIZONTAL_WIRES; ++idx)
            {
                ledIns[idx] = udb_routing.CreatePortAndNet(NAME_LEFT_HORIZONTAL_IN + idx,
                    CyDirection.Input);
                redOuts[idx] = udb_routing.CreatePortAndNet(NAME_RIGHT_HORIZONTAL_OUT + idx,
                    CyDirection.Output);
                ledOuts[idx] = udb_routing.CreatePortAndNet(NAME_LEFT_HORIZONTAL_OUT + idx,
                    CyDirection.Output);
                redIns[idx] = udb_routing.CreatePortAndNet(NAME_RIGHT_HORIZONTAL_IN + idx,
                    CyDirection.Input);
                CySjNet lvoForH;
                CySjNet rvoForH;
                // A horizontal wire meeting two channel wires gets a 2:1 permute per side, with
                // the higher-index wire as input 0 and the lower as input 1; v12Wires numbers
                // these permute pairs. A wire meeting a single channel wire uses it directly.
                if (2 == hAdjList[idx].Length)
                {
                    var v1 = Math.Max(hAdjList[idx][0], hAdjList[idx][1]);
                    var v2 = Math.Min(hAdjList[idx][0], hAdjList[idx][1]);
                    var lvo1V2 = vertChannelOuts[v1].Net;
                    var rvo1V2 = vertChannelOuts[VERTICAL_CHANNEL_WIRES_PER_SIDE + v1].Net;
                    var lvo2 = vertChannelOuts[v2].Net;
                    var rvo2 = vertChannelOuts[VERTICAL_CHANNEL_WIRES_PER_SIDE + v2].Net;
                    lvoForH = CreateLRvo1V2(udb_routing, true, v12Wires, lvo1V2, lvo2);
                    rvoForH = CreateLRvo1V2(udb_routing, false, v12Wires, rvo1V2, rvo2);
                    ++v12Wires;
                }
                else
                {
                    lvoForH = vertChannelOuts[hAdjList[idx][0]].Net;
                    rvoForH = vertChannelOuts[VERTICAL_CHANNEL_WIRES_PER_SIDE + hAdjList[idx][0]].Net;
                }
                // Channel slots next to this horizontal wire become LHO inputs. A slot holding
                // only a UDB output or only a UDB input gives that net; a shared slot gives its
                // sc_io net, indexed by slot minus 96.
                var channelListNets2 = new CySjNet[CyPkHozChanSwitch.ADJ_LIST[idx].Length];
                for (var channelIdx = 0; channelIdx < channelListNets2.Length; ++channelIdx)
                {
                    var channelWireIdx = CyPkHozChanSwitch.ADJ_LIST[idx][channelIdx];
                    if (null == vertIns[channelWireIdx])
                    {
                        channelListNets2[channelIdx] = vertOuts[channelWireIdx].Net;
                    }
                    else if (null == vertOuts[channelWireIdx])
                    {
                        channelListNets2[channelIdx] = vertIns[channelWireIdx].Net;
                    }
                    else
                    {
                        // get the output side of the internal route plus add
                        channelListNets2[channelIdx] = sc_outs[channelWireIdx - HORIZONTAL_WIRES];
                    }
                }

                // LHO inputs are 0 for the left input, 1..n for the channel slots, 13 for the left
                // vertical, 14 for the right vertical and 15 for the right input; names 13–15 stay
                // apart from the slot names only while n is at most 12. RHO picks the right
                // vertical (0) or this tile's own LHO output (1).
                CreateLhoSel(ledOuts[idx].Net, udb_routing, idx, ledIns[idx].Net, channelListNets2, lvoForH, rvoForH, redIns[idx].Net);
                CreateRhoSel(redOuts[idx].Net, udb_routing, idx, rvoForH, ledOuts[idx].Net);
            }

            // hizIdx counts UDB input slots in order, so each top/bottom pair shares one index:
            // slots 0 and 1 give TUI_Sel0 and BUI_Sel0, up to index 41.
            var hizIdx = 0;
            for (var idx = 0; idx < VERTICAL_WIRES; ++idx)
            {
                if (null != vertIns[idx])
                {
                    // Every horizontal wire whose channel adjacency includes this slot feeds the
                    // selector, in wire order; more than eight such wires would overrun the array.
                    var horOuts = new CySjNet[BTUI_SEL_LHO_INPUTS];
                    var horIdx = 0;
                    for (var hIdx = 0; hIdx < CyPkHozChanSwitch.ADJ_LIST.Length; ++hIdx)
                    {
                        if (CyPkHozChanSwitch.ADJ_LIST[hIdx].Contains(idx))
                        {
                            horOuts[horIdx++] = ledOuts[hIdx].Net;
                        }
                    }
                    var isOdd = (idx & 1) == 1;
                    CreateBTuiSel(vertIns[idx].Net, udb_routing, isOdd, hizIdx++ >> 1, horOuts);
                }
            }
            // For channel wire k and its mirror 16 + k, the horizontal wires adjacent to k are
            // gathered in wire order. LVO takes their LHO outputs plus the TOP_V_BOT result as
            // input 15. RVO takes their RHO outputs (0–7), their right inputs (8–15) and the
            // mirror's TOP_V_BOT result as input 31.
            for (var idx = 0; idx < VERTICAL_CHANNEL_WIRES_PER_SIDE; ++idx)
            {
                var ledLhoNets = new CySjNet[LVO_SEL_LHO_INPUTS];
                var redLhoNets = new CySjNet[RVO_SEL_RHO_INPUTS];
                var redRhiNets = new CySjNet[RVO_SEL_RHI_INPUTS];

                var lhoIdx = 0;
                for (var hIdx = 0; hIdx < hAdjList.Length; ++hIdx)
                {
                    if (hAdjList[hIdx].Contains(idx))
                    {
                        ledLhoNets[lhoIdx] = ledOuts[hIdx].Net;
                        redLhoNets[lhoIdx] = redOuts[hIdx].Net;
                        redRhiNets[lhoIdx] = redIns[hIdx].Net;
                        lhoIdx++;
                    }
                }
                CreateLvoSel(vertChannelOuts[idx].Net, udb_routing, idx, ledLhoNets, horOutBot[idx]);
                CreateRvoSel(vertChannelOuts[VERTICAL_CHANNEL_WIRES_PER_SIDE + idx].Net, udb_routing, idx, redLhoNets, redRhiNets, horOutBot[VERTICAL_CHANNEL_WIRES_PER_SIDE + idx]);
            }
            return udb_routing;
        }

        /// <summary>
        /// Builds a routing tile for a DSI. Its horizontal part matches the UDB tile, but its
        /// channel slots are DSI port nets and it has no TOP_V_BOT, so the vertical selectors read
        /// vi directly. DSI outputs get DOP and DOT selectors over horizontal wires.
        /// </summary>
        private CySjBlockType CreateBlockRoutingDsi(CySjArch arch, CyHvType hv)
        {
            var dsiRoute = arch.CreateBlockType(TYPE_NAME_DSI + ((hv == CyHvType.HVA) ? "A" : "B"));

            // direction is relative to internal routing
            var dsiIns = new CySjPort[DSI_INPUT_PAIRS];
            var dsiTrips = new CySjPort[DSI_OUTPUT_TRIPLES];
            var dsiPairs = new CySjPort[DSI_OUTPUT_PAIRS];
            var dsiWireAsn = new CySjNet[VERTICAL_WIRES];

            // Create dsi inputs         and assignments
            for (var idx = 0; idx < DSI_INPUT_PAIRS; ++idx)
            {
                dsiIns[idx] = dsiRoute.CreatePortAndNet(NAME_DSI_INPUT_PAIR + idx, CyDirection.Input);
                // Each input pair occupies two slots two apart, at 2*(idx & ~1) + (idx & 1) and
                // that plus 2. So 0 maps to 0,2; 1 to 1,3; 2 to 4,6; and the 24 pairs fill slots
                // 0–47.
                int assn = 2 * ((idx) & (~1)) + (idx & 1);
                dsiWireAsn[assn] = dsiWireAsn[assn + 2] = dsiIns[idx].Net;
            }

            // Create dsi output pairs   and assignments
            for (var idx = 0; idx < DSI_OUTPUT_PAIRS; ++idx)
            {
                dsiPairs[idx] = dsiRoute.CreatePortAndNet(NAME_DSI_OUTPUT_PAIR + idx, CyDirection.Output);
                // Same layout shifted by 48, so the 16 output pairs fill slots 48–79; for example
                // pair 3 takes 53 and 55.
                int assn = 2 * ((idx) & (~1)) + (idx & 1) + 48;
                dsiWireAsn[assn] = dsiWireAsn[assn + 2] = dsiPairs[idx].Net;
            }

            // Create dsi output triples and assignments
            for (var idx = 0; idx < DSI_OUTPUT_TRIPLES; ++idx)
            {
                dsiTrips[idx] = dsiRoute.CreatePortAndNet(NAME_DSI_OUTPUT_TRIPLE + idx,
                    CyDirection.Output);
                // idx & -2 clears bit 0 like ~1, and each triple takes three slots two apart. So 0
                // maps to 80,82,84; 1 to 81,83,85; 2 to 86,88,90; and 15 to 123,125,127, which
                // fills 80–127.
                int assn = 3 * (idx & -2) + (idx & 1) + 80;
                dsiWireAsn[assn] = dsiWireAsn[assn + 2] = dsiWireAsn[assn + 4] = dsiTrips[idx].Net;
            }

            var vertIns = new CySjPort[VERTICAL_CHANNEL_WIRES];
            var vertOuts = new CySjPort[VERTICAL_CHANNEL_WIRES];

            for (var idx = 0; idx < VERTICAL_CHANNEL_WIRES; ++idx)
            {
                vertIns[idx] = dsiRoute.CreatePortAndNet(NAME_VERTICAL_IN + idx,
                    CyDirection.Input);
                vertOuts[idx] = dsiRoute.CreatePortAndNet(NAME_VERTICAL_OUT + idx,
                    CyDirection.Output);
            }

            var hAdjList = (hv == CyHvType.HVA) ? CyPkHVSwitch.ADJ_LIST : CyPkHVSwitch.ADJ_LIST_REVERSED;
            var ledIns = new CySjPort[HORIZONTAL_WIRES];
            var ledOuts = new CySjPort[HORIZONTAL_WIRES];
            var redIns = new CySjPort[HORIZONTAL_WIRES];
            var redOuts = new CySjPort[HORIZONTAL_WIRES];
            var v12Wires = 0;
            for (var idx = 0; idx < HORIZONTAL_WIRES; ++idx)
            {
                ledIns[idx] = dsiRoute.CreatePortAndNet(NAME_LEFT_HORIZONTAL_IN + idx,
                    CyDirection.Input);
                redOuts[idx] = dsiRoute.CreatePortAndNet(NAME_RIGHT_HORIZONTAL_OUT + idx,
                    CyDirection.Output);
                ledOuts[idx] = dsiRoute.CreatePortAndNet(NAME_LEFT_HORIZONTAL_OUT + idx,
                    CyDirection.Output);
                redIns[idx] = dsiRoute.CreatePortAndNet(NAME_RIGHT_HORIZONTAL_IN + idx,
                    CyDirection.Input);
                CySjNet lvoForH;
                CySjNet rvoForH;
                if (2 == CyPkHVSwitch.ADJ_LIST[idx].Length)
                {
                    var v1 = Math.Max(hAdjList[idx][0], hAdjList[idx][1]);
                    var v2 = Math.Min(hAdjList[idx][0], hAdjList[idx][1]);
                    var lvo1V2 = vertOuts[v1].Net;
                    var rvo1V2 = vertOuts[VERTICAL_CHANNEL_WIRES_PER_SIDE + v1].Net;
                    var lvo2 = vertOuts[v2].Net;
                    var rvo2 = vertOuts[VERTICAL_CHANNEL_WIRES_PER_SIDE + v2].Net;
                    lvoForH = CreateLRvo1V2(dsiRoute, true, v12Wires, lvo1V2, lvo2);
                    rvoForH = CreateLRvo1V2(dsiRoute, false, v12Wires, rvo1V2, rvo2);
                    ++v12Wires;
                }
                else
                {
                    lvoForH = vertOuts[hAdjList[idx][0]].Net;
                    rvoForH = vertOuts[VERTICAL_CHANNEL_WIRES_PER_SIDE + hAdjList[idx][0]].Net;
                }
                var channelListNets2 = new CySjNet[CyPkHozChanSwitch.ADJ_LIST[idx].Length];
                for (var channelIdx = 0; channelIdx < channelListNets2.Length; ++channelIdx)
                {
                    var channelWireIdx = CyPkHozChanSwitch.ADJ_LIST[idx][channelIdx];
                    // LHO channel inputs are the DSI port nets assigned to the adjacent slots, the
                    // same net appearing for each slot of a pair or triple.
                    channelListNets2[channelIdx] = dsiWireAsn[channelWireIdx];
                }

                CreateLhoSel(ledOuts[idx].Net, dsiRoute, idx, ledIns[idx].Net, channelListNets2, lvoForH, rvoForH, redIns[idx].Net);
                CreateRhoSel(redOuts[idx].Net, dsiRoute, idx, rvoForH, ledOuts[idx].Net);
            }

            for (var idx = 0; idx < DSI_OUTPUT_PAIRS; ++idx)
            {
                var doptselIns = new CySjNet[DOP_SEL_LHO_INPUTS];
                var doptLhoIdx = 0;
                var doptrhoIdx = 8;
                // Pair idx uses its first slot and the slot two above it. Inputs 0–7 come from
                // horizontal wires adjacent to the first slot, and inputs 8–15 from wires adjacent
                // only to the second. Example: pair 3 uses slots 53 and 55.
                var lhoIdx = 48 + 2 * (idx & -2) + (idx & 1);
                for (var hIdx = 0; hIdx < CyPkHozChanSwitch.ADJ_LIST.Length; ++hIdx)
                {
                    if (CyPkHozChanSwitch.ADJ_LIST[hIdx].Contains(lhoIdx))
                    {
                        doptselIns[doptLhoIdx++] = ledOuts[hIdx].Net;
                    }
                    else if (CyPkHozChanSwitch.ADJ_LIST[hIdx].Contains(lhoIdx + 2))
                    {
                        doptselIns[doptrhoIdx++] = ledOuts[hIdx].Net;
                    }
                }
                // The selector's output is dsiWireAsn[lhoIdx], which is the output pair port's own
                // net.
                CreateDoptSel(dsiWireAsn[lhoIdx], dsiRoute, true, idx, doptselIns);
            }

            for (var idx = 0; idx < DSI_OUTPUT_TRIPLES; ++idx)
            {
                var dotselIns = new CySjNet[DOT_SEL_LHO_INPUTS];
                var dotLhoIdx = 0;
                var dotrhoIdx = 8;
                var dottopIdx = 16;
                // Inputs 0–7, 8–15 and 16–23 come from wires adjacent to the first, second and
                // third slot. Unlike DOP, the checks are independent, so a wire adjacent to
                // several slots appears in each matching group.
                var lhoIdx = 80 + 3 * (idx & -2) + (idx & 1);
                for (var hIdx = 0; hIdx < CyPkHozChanSwitch.ADJ_LIST.Length; ++hIdx)
                {
                    if (CyPkHozChanSwitch.ADJ_LIST[hIdx].Contains(lhoIdx))
                    {
                        dotselIns[dotLhoIdx++] = ledOuts[hIdx].Net;
                    }
                    if (CyPkHozChanSwitch.ADJ_LIST[hIdx].Contains(lhoIdx + 2))
                    {
                        dotselIns[dotrhoIdx++] = ledOuts[hIdx].Net;
                    }
                    if (CyPkHozChanSwitch.ADJ_LIST[hIdx].Contains(lhoIdx + 4))
                    {
                        dotselIns[dottopIdx++] = ledOuts[hIdx].Net;
                    }
                }
                CreateDoptSel(dsiWireAsn[lhoIdx], dsiRoute, false, idx, dotselIns);
            }

            for (int idx = 0; idx < VERTICAL_CHANNEL_WIRES_PER_SIDE; ++idx)
            {
                var ledLhoNets = new CySjNet[LVO_SEL_LHO_INPUTS];
                var redLhoNets = new CySjNet[RVO_SEL_RHO_INPUTS];
                var redRhiNets = new CySjNet[RVO_SEL_RHI_INPUTS];

                var lhoIdx = 0;
                for (var hIdx = 0; hIdx < hAdjList.Length; ++hIdx)
                {
                    if (hAdjList[hIdx].Contains(idx))
                    {
                        ledLhoNets[lhoIdx] = ledOuts[hIdx].Net;
                        redLhoNets[lhoIdx] = redOuts[hIdx].Net;
                        redRhiNets[lhoIdx] = redIns[hIdx].Net;
                        lhoIdx++;
                    }
                }
                // Same LVO/RVO selectors as the UDB tile, with the channel wire's vi port as the
                // last input instead of a TOP_V_BOT result.
                CreateLvoSel(vertOuts[idx].Net, dsiRoute, idx, ledLhoNets, vertIns[idx].Net);
                CreateRvoSel(vertOuts[VERTICAL_CHANNEL_WIRES_PER_SIDE + idx].Net, dsiRoute, idx, redLhoNets, redRhiNets, vertIns[VERTICAL_CHANNEL_WIRES_PER_SIDE + idx].Net);
            }
            return dsiRoute;
        }

        private static string GetPaInName(int idx)
        {
            return "paIn_" + idx;
        }

        private static string GetPaOutName(int idx)
        {
            return "paOut_" + idx;
        }

        private static string GetPaOeName(int idx)
        {
            return "paOe_" + idx;
        }

        internal static string GetInternalOeName(int idx)
        {
            return "dsiOe_" + idx;
        }

        private static string GetPaPinInputPreMuxName(int idx)
        {
            return "pinIn_" + idx;
        }

        /// <summary>
        /// Builds the port adapter block. Each pin has a paIn input from the IO port, a paOut
        /// output and a paOe output. Input muxes map DSI-driven pinIn lines to paOut in groups of
        /// four, and an OE mux maps four dsiOe inputs to every paOe. pa_permute picks one paIn as
        /// pin_rc, and three two-output muxes pick clock, clock enable and reset.
        /// </summary>
        private CySjBlockType CreateBlockPortAdapter(CySjArch arch)
        {
            var devParams = DB.MappedDesign.Chip.DeviceNode.DeviceParams;

            var portAdapter = arch.CreateBlockType(TYPE_NAME_PORT_ADAPTER);

            var inClk = portAdapter.CreatePortAndNet("in_clock", CyDirection.Output);
            var outClk = portAdapter.CreatePortAndNet("out_clock", CyDirection.Output);
            var inClkEn = portAdapter.CreatePortAndNet("in_clock_en", CyDirection.Output);
            var outClkEn = portAdapter.CreatePortAndNet("out_clock_en", CyDirection.Output);
            var inRst = portAdapter.CreatePortAndNet("in_reset", CyDirection.Output);
            var outRst = portAdapter.CreatePortAndNet("out_reset", CyDirection.Output);
            var pinRc = portAdapter.CreatePortAndNet(PA_PORT_OUT, CyDirection.Output);

            var outs = new CySjPort[devParams.NumIoBoxesPerPort];
            var ins = new CySjPort[devParams.NumIoBoxesPerPort];
            var ios = new CySjPort[devParams.NumIoBoxesPerPort];

            for (var idx = 0; idx < devParams.NumIoBoxesPerPort; ++idx)
            {
                outs[idx] = portAdapter.CreatePortAndNet(GetPaOutName(idx), CyDirection.Output);
                ins[idx] = portAdapter.CreatePortAndNet(GetPaInName(idx), CyDirection.Input);
                ios[idx] = portAdapter.CreatePortAndNet(GetPaOeName(idx), CyDirection.Output);
            }
            var hfClkIn = portAdapter.CreatePortAndNet("hfclk", CyDirection.Input);

            //Create inputs for clock mux
            var clkTreeInputs = new CySjPort[8];
            for (byte i = 0; i < clkTreeInputs.Length; ++i)
            {
                clkTreeInputs[i] = portAdapter.CreatePortAndNet(CyPkUdb.GetClockTreeInputName(i), CyDirection.Input);
            }

            //DSI inputs
            var dsis = new CySjPort[3]; //various muxes & outputs
            for (byte idx = 0; idx < dsis.Length; ++idx)
            {
                dsis[idx] = portAdapter.CreatePortAndNet(GetDsiPaInputName(DSI_IDX_PA_START + idx), CyDirection.Input);
            }

            //Create PA muxes
            var inputMuxGroup1 = portAdapter.CreatePermute(MUX_NAME_IN1, PINS_PER_PA_MUX_GROUP); 
            var inputMuxGroup2 = portAdapter.CreatePermute(MUX_NAME_IN2, PINS_PER_PA_MUX_GROUP);
            var oeMuxGroup = portAdapter.CreatePermute(MUX_NAME_OE, PINS_PER_PA_MUX_GROUP);
            for (int i = 0; i < PINS_PER_PA_MUX_GROUP; i++)
            {
                var internalOeInput = portAdapter.CreatePortAndNet(GetInternalOeName(i), CyDirection.Input);
                oeMuxGroup.AddInput(internalOeInput.Name, internalOeInput.Net);
            }
            for (int idx = 0; idx < devParams.NumIoBoxesPerPort; ++idx)
            {
                var oeOutput = ios[idx];
                oeMuxGroup.AddOutput(oeOutput.Name, oeOutput.Net);

                var inputPort = portAdapter.CreatePortAndNet(GetPaPinInputPreMuxName(idx), CyDirection.Input);
                // Pins 0–3 go through inputMux1 and pins 4 and up through inputMux2, each a
                // permute over four lines; the router's choice is later reduced modulo 4.
                var inputMuxGroup = idx < PINS_PER_PA_MUX_GROUP ? inputMuxGroup1 : inputMuxGroup2;

                inputMuxGroup.AddInput(inputPort.Name, inputPort.Net);

                var inputOutput = outs[idx];
                inputMuxGroup.AddOutput(inputOutput.Name, inputOutput.Net);
            }

            // pa_permute inputs are named by pin number, so its chosen input is the pin that
            // drives pin_rc.
            var paOutMux = portAdapter.CreatePermute(PA_MUX_NAME, 1);
            for (var idx = 0; idx < devParams.NumIoBoxesPerPort; ++idx)
            {
                var pin = ins[idx];
                paOutMux.AddInput(idx.ToString(), pin.Net);
            }
            paOutMux.AddOutput(pinRc.Name, pinRc.Net);

            //Create port adapter clock muxes
            CreatePaClkSel(portAdapter, clkTreeInputs, hfClkIn, pinRc, dsis, inClk.Net, outClk.Net);
            CreatePaClkEnSel(portAdapter, pinRc, dsis, inClkEn.Net, outClkEn.Net);
            CreatePaRstSel(portAdapter, pinRc, dsis, inRst.Net, outRst.Net);
           
            return portAdapter;
        }

        /// <summary>
        /// Builds the clock gen block around one CLK_GEN instance. For each of 8 generator
        /// channels, a CLK_SEL permute picks the permuted divider clock, a port adapter pin_rc or a
        /// DSI output. The chosen clock passes through genclkin_permute into CLK_GEN, whose outputs
        /// drive the eight clock tree ports.
        /// </summary>
        private CySjBlockType CreateBlockClockGen(CySjArch arch)
        {
            var devParams = DB.MappedDesign.Chip.DeviceNode.DeviceParams;
            var clockGen = arch.CreateBlockType(TYPE_NAME_CLOCK_GEN);

            var clockGenBlock = arch.CreateBlockType(CyPkFFBLocation.FFBType.CLK_GEN.ToString());
            //Create block only contain an instance of clkgen (empty interface)
            var clockGenInst = clockGen.CreateInst(clockGenBlock.Name, clockGenBlock);
            // The CLK_GEN instance gets no grid position; ApplySwitch and ApplyTerminal recognise
            // it by its CLK_GEN name instead.
            clockGenInst.CompRow = clockGenInst.CompCol = -1;
            clockGenInst.CompIdx = 0;

            var numPortAdapters = GetPortAdapterCount(devParams);
            //inputs to clockGen
            var paClks = new CySjPort[numPortAdapters];
            for (int i = 0; i < paClks.Length; ++i)
            {
                paClks[i] = clockGen.CreatePortAndNet(GetArrayPaPinPortName(i, PA_PORT_OUT), CyDirection.Input);
            }

            var dclks = new CySjPort[8];
            var dclkTrees = new CySjPort[8];
            for (int i = 0; i < dclkTrees.Length; ++i)
            {
                dclks[i] = clockGen.CreatePortAndNet(GetDclkName(i), CyDirection.Input);
                dclkTrees[i] = clockGen.CreatePortAndNet(CyPkUdb.GetClockTreeInputName(i), CyDirection.Output);
            }

            // Two DSI clocks per adapter, op4 and op5 of the DSI with the adapter's number, stored
            // at slot 2 * adapter + j.
            var numClocks = 2; //Two dsi clocks per pa
            //Create inputs from DSI directly to ClkGen
            var doutPins = new CySjPort[numPortAdapters * numClocks];
            byte i1;
            byte jIdx;
            string name;
            for (i1 = 0; i1 < numPortAdapters; ++i1)
            {
                for (jIdx = 0; jIdx < numClocks; ++jIdx)
                {
                    name = GetDsiOutputPortName(i1, GetDsiPortNameFromIndex(DSI_INPUT_PAIRS + DSI_IDX_CG_START + jIdx));
                    doutPins[i1 * numClocks + jIdx] = clockGen.CreatePortAndNet(name, CyDirection.Input);
                }
            }

            //DClk permute is a predetermined permute 1:1
            CySjPermute dClkPermute = clockGen.CreatePermute(DCLK_PERMUTE_NAME, devParams.ClockDistribution.UDBClockCount);
            var genClkPermute = clockGen.CreatePermute(GENCLK_PERMUTE_NAME, devParams.ClockDistribution.UDBClockCount);
            // For each generator i, CLK_SEL i drives genclkin_permute input i. Permute output i
            // feeds CLK_GEN gen_clk_in i, and CLK_GEN gen_clk_out i drives clock tree output i.
            for (int clkGenIdx = 0; clkGenIdx < 8; ++clkGenIdx)
            {
                //Create a net from the predetermined permute, inputs to ClkGen and then outputs
                var genClkInput = clockGen.CreateNet(GetGenClkInputName(clkGenIdx));
                genClkPermute.AddInput(clkGenIdx.ToString(), genClkInput);
                var genClkOutput = clockGen.CreateNet(GetGenClkOutputName(clkGenIdx));
                genClkPermute.AddOutput(genClkOutput.Name, genClkOutput);

                //Create net for use in clock select
                var clkGenIn = clockGenBlock.CreatePort(GetClockGenInput(clkGenIdx), CyDirection.Input);
                clockGenInst.CreateTerm(clkGenIn, genClkOutput);
                var clkGenOut = clockGenBlock.CreatePort(GetClockGenOutput(clkGenIdx), CyDirection.Output);
                clockGenInst.CreateTerm(clkGenOut, dclkTrees[clkGenIdx].Net);

                //Dclk permute for route
                var dClkNetRoute = clockGen.CreateNet(GetDclkPermuteOutputNet(clkGenIdx));
                // dclk_permute maps divider clock i to the net udb_div_permuted_i, which is the
                // clock input of CLK_SEL i.
                dClkPermute.AddInput(clkGenIdx.ToString(), dclks[clkGenIdx].Net);
                dClkPermute.AddOutput(GetDclkPermuteOutput(clkGenIdx), dClkNetRoute);

                CreateClockSel(clockGen, clkGenIdx, paClks, doutPins, dClkNetRoute, genClkInput);
            }


            return clockGen;
        }

        /// <summary>
        /// Instantiates DSI_new&lt;idx&gt; and exports all 56 of its ports as array ports named
        /// dsi&lt;idx&gt;_&lt;port&gt;, each with a net of the same name.
        /// </summary>
        private static void CreateDsiInst(CySjBlockType arrayType, CySjBlockType dsiRoute, int idx)
        {
            CySjInst dsiInst = arrayType.CreateInst(TYPE_NAME_DSI + idx, dsiRoute);
            for (int i = 0; i < (DSI_INPUT_PAIRS + DSI_OUTPUT_PAIRS + DSI_OUTPUT_TRIPLES); i++)
            {
                AddPortToArray(arrayType, dsiInst, GetDsiPortNameFromIndex(i), idx, GetDsiOutputPortName);
            }
        }

        /// <summary>
        /// Instantiates PortAdapter&lt;idx&gt; and exports its pin, clock, enable and reset ports
        /// as pa&lt;idx&gt;_&lt;port&gt;. Its internal inputs attach to existing nets of DSI
        /// &lt;idx&gt;, to the clock tree and hfclk nets, and to pa&lt;idx&gt;_pin_rc from
        /// CreateClockGenInst, all of which must already exist.
        /// </summary>
        private void CreatePortAdapterInst(CySjBlockType arrayType, CySjBlockType portAdapter, int idx)
        {
            var devParams = DB.MappedDesign.Chip.DeviceNode.DeviceParams;

            CySjInst paInst = arrayType.CreateInst(portAdapter.Name + idx, portAdapter);
            for (int i = 0; i < devParams.NumIoBoxesPerPort; i++)
            {
                AddPortToArray(arrayType, paInst, GetPaInName(i), idx, GetArrayPaPinPortName);
                AddPortToArray(arrayType, paInst, GetPaOutName(i), idx, GetArrayPaPinPortName);
                AddPortToArray(arrayType, paInst, GetPaOeName(i), idx, GetArrayPaPinPortName);

                // Pin i's mux line is DSI output triple i: flat index 24 + 16 + i, so pin 2 gives
                // 42, which is ot2; this allows at most 16 pins per port.
                var dsiPortName = GetDsiPortNameFromIndex(DSI_INPUT_PAIRS + DSI_OUTPUT_PAIRS + i);
                AddPortToArrayInternal(arrayType, paInst, GetPaPinInputPreMuxName(i), GetDsiOutputPortName(idx, dsiPortName));
            }
            for (int i = 0; i < PINS_PER_PA_MUX_GROUP; ++i)
            {
                // dsiOe_0 to dsiOe_3 come from output pairs op0 to op3 of the adapter's DSI.
                var dsiPortName = GetDsiPortNameFromIndex(DSI_INPUT_PAIRS + i);
                AddPortToArrayInternal(arrayType, paInst, GetInternalOeName(i), GetDsiOutputPortName(idx, dsiPortName));
            }

            AddPortToArrayInternal(arrayType, paInst, PA_PORT_OUT, GetArrayPaPinPortName(idx, PA_PORT_OUT));
            AddPortToArray(arrayType, paInst, "in_clock", idx, GetArrayPaPinPortName);
            AddPortToArray(arrayType, paInst, "out_clock", idx, GetArrayPaPinPortName);
            AddPortToArray(arrayType, paInst, "in_clock_en", idx, GetArrayPaPinPortName);
            AddPortToArray(arrayType, paInst, "out_clock_en", idx, GetArrayPaPinPortName);
            AddPortToArray(arrayType, paInst, "in_reset", idx, GetArrayPaPinPortName);
            AddPortToArray(arrayType, paInst, "out_reset", idx, GetArrayPaPinPortName);
            var hfClkPortName = "hfclk";
            var hfClkPort = paInst.Block.Ports[hfClkPortName];
            paInst.CreateTerm(hfClkPort, arrayType.Nets[hfClkPortName]);
            for (int i = 0; i < 8; ++i)
            {
                AddPortToArrayInternal(arrayType, paInst, CyPkUdb.GetClockTreeInputName(i), CyPkUdb.GetClockTreeInputName(i));
            }
            // Inclusive loop, so dsi_4, dsi_5 and dsi_6 attach to op4, op5 and op6.
            for (byte i = DSI_IDX_PA_START; i <= DSI_IDX_PA_END; ++i)
            {
                AddPortToArrayInternal(arrayType, paInst, GetDsiPaInputName(i), GetDsiOutputPortName(idx, GetDsiPortNameFromIndex(DSI_INPUT_PAIRS + i)));
            }
        }

        /// <summary>
        /// Instantiates the clock gen and attaches its ports to array nets: dclk0–dclk7 become
        /// array ports, each adapter's pin_rc gets a new net, two DSI outputs per adapter join
        /// existing DSI nets, and the eight clock tree outputs drive the array's clock tree nets.
        /// </summary>
        private void CreateClockGenInst(CySjBlockType arrayType, CySjBlockType clockGen)
        {
            var devParams = DB.MappedDesign.Chip.DeviceNode.DeviceParams;

            var cgInst = arrayType.CreateInst(clockGen.Name, clockGen);

            for (byte i = 0; i < 8; ++i)
            {
                // The identity name function keeps dclk0–dclk7 as the array port names, which
                // GenerateConnectionsForArch looks up.
                AddPortToArray(arrayType, cgInst, GetDclkName(i), 0, (idx, name) => name);
            }

            var numPas = GetPortAdapterCount(devParams);
            for (byte i = 0; i < numPas; ++i)
            {
                var paName = GetArrayPaPinPortName(i, PA_PORT_OUT);
                var paPin = arrayType.CreateNet(paName);
                cgInst.CreateTerm(cgInst.Block.Ports[paName], paPin);
            }

            // op4 and op5 of DSI i, already created as array nets by CreateDsiInst.
            var dsiPerPa = 2;
            for (byte i = 0; i < numPas; ++i)
            {
                for (byte j = 0; j < dsiPerPa; ++j)
                {
                    var name = GetDsiOutputPortName(i, GetDsiPortNameFromIndex(DSI_INPUT_PAIRS + DSI_IDX_CG_START + j));
                    var outNet = arrayType.Nets[name];
                    cgInst.CreateTerm(cgInst.Block.Ports[name], outNet);
                }
            }

            for (var idx = 0; idx < 8; ++idx)
            {
                var name = CyPkUdb.GetClockTreeInputName(idx);
                cgInst.CreateTerm(cgInst.Block.Ports[name], arrayType.Nets[name]);
            }
        }

        /// <summary>
        /// Attaches an instance port to an array net that must already exist under netName.
        /// </summary>
        private static void AddPortToArrayInternal(CySjBlockType array, CySjInst inst, string portName, string netName)
        {
            var idstPort = inst.Block.Ports[portName];
            var idst2Net = array.Nets[netName];
            inst.CreateTerm(idstPort, idst2Net);
        }

        /// <summary>
        /// Exports an instance port as a new array port of the same direction. getPortName builds
        /// the name from the instance index and the port name, and the instance port is tied to the
        /// new port's net.
        /// </summary>
        private static void AddPortToArray(CySjBlockType arrayType, CySjInst internalInst, string internalPort, int instIdx, Func<int, string, string> getPortName)
        {
            var portObj = internalInst.Block.Ports[internalPort];
            var portArray = getPortName(instIdx, portObj.Name);
            var portObjArray = arrayType.CreatePortAndNet(portArray, portObj.Direction);
            internalInst.CreateTerm(portObj, portObjArray.Net);
        }

        /// <summary>
        /// For each adapter, finds its DSI location per pin and connects the pin ports to every IO
        /// fixed function mapped there. The clock, enable and reset ports then go to the first IO
        /// port seen for that adapter.
        /// </summary>
        private void ConnectPortAdapters(CySjBlockType parent, CySjInst array)
        {
            var devParams = DB.MappedDesign.Chip.DeviceNode.DeviceParams;
            var numPortAdapters = GetPortAdapterCount(devParams);

            for (byte paIdx = 0; paIdx < numPortAdapters; ++paIdx)
            {
                int fistIoPort = -1;
                for (byte paPinIdx = 0; paPinIdx < devParams.NumIoBoxesPerPort; ++paPinIdx)
                {
                    // With both rows used, adapters below the column count are on the bottom and
                    // the rest on the top. The column is reversed: with 4 columns, adapter 5 is on
                    // the top at column 4 − 1 − 1 = 2.
                    CyDSILocation.DSISide side = (devParams.UsesBottomDSIRow && paIdx < devParams.NumDSIColumns) ? CyDSILocation.DSISide.BOTTOM : CyDSILocation.DSISide.TOP;
                    byte dsiColIdx = (byte)(devParams.NumDSIColumns - 1 - paIdx % devParams.NumDSIColumns);  // PSD index goes in reverse order!
                    CyDSILocation loc = new CyDSILocation(dsiColIdx, side, paPinIdx);
                    List<KeyValuePair<string, string>> sigLoc;
                    if (devParams.DsiLocationMap.TryGetValue(loc, out sigLoc))
                    {
                        foreach (var pair in sigLoc)
                        {
                            CyFixedFunction ff = CyPkChipParams.ParseFixedFunction(pair.Key, pair.Value);
                            if (ff.FFB == "IO")
                            {
                                if (fistIoPort == -1)
                                {
                                    fistIoPort = ff.Inst;
                                }
                                // paIn takes the port's signal towards the adapter, paOut drives
                                // the port's input and paOe drives its output enable, all for the
                                // pin's wire.
                                ConnectToPort(parent, array, paIdx, GetPaInName(paPinIdx), ff.Inst, CyMxS40IOPort.GetPAOutSigName(ff.Wire));
                                ConnectToPort(parent, array, paIdx, GetPaOutName(paPinIdx), ff.Inst, CyMxS40IOPort.GetPortInputName(ff.Wire));
                                ConnectToPort(parent, array, paIdx, GetPaOeName(paPinIdx), ff.Inst, CyMxS40IOPort.GetPortOeName(ff.Wire));
                            }
                        }
                    }
                }
                // fistIoPort stays −1 when no IO entry is found for any pin of this adapter, and
                // −1 is then passed on as the port number.
                ConnectToPort(parent, array, paIdx, "in_clock", fistIoPort, "in_clock");
                ConnectToPort(parent, array, paIdx, "out_clock", fistIoPort, "out_clock");
                ConnectToPort(parent, array, paIdx, "in_clock_en", fistIoPort, "in_clock_en");
                ConnectToPort(parent, array, paIdx, "out_clock_en", fistIoPort, "out_clock_en");
                ConnectToPort(parent, array, paIdx, "in_reset", fistIoPort, "in_reset");
                ConnectToPort(parent, array, paIdx, "out_reset", fistIoPort, "out_reset");
            }
        }

        /// <summary>
        /// Creates a parent net named like the array port, pa&lt;n&gt;_&lt;signal&gt;, and ties it
        /// to that array port and to portSignal of IO port portNum.
        /// </summary>
        private static void ConnectToPort(CySjBlockType parent, CySjInst array, int paNum, string paSignal, int portNum, string portSignal)
        {
            var paReq = parent.CreateNet(GetArrayPaPinPortName(paNum, paSignal));
            array.CreateTerm(array.Block.Ports[paReq.Name], paReq);

            var portName = CyPkIOPort.GetPortName(portNum);
            var portInst = parent.Insts[portName];
            portInst.CreateTerm(portInst.Block.Ports[portSignal], paReq);
        }

        /// <summary>
        /// Inputs are named by number, and ApplySwitch writes the parsed to-side number into this
        /// selector's 4-bit field unchanged.
        /// </summary>
        private static void CreateLhoSel(CySjNet output, CySjBlockType parent, int idx, CySjNet lhi, CySjNet[] uvi, CySjNet lvoForH, CySjNet rvi, CySjNet rhi)
        {
            var permute = parent.CreatePermute(PERMUTE_NAME_LHO + idx, 1);
            permute.AddInput("0", lhi);
            for (int permuteIdx = 0; permuteIdx < uvi.Length; ++permuteIdx)
            {
                permute.AddInput((1 + permuteIdx).ToString(), uvi[permuteIdx]);
            }
            permute.AddInput("13", lvoForH);
            permute.AddInput("14", rvi);
            permute.AddInput("15", rhi);
            permute.AddOutput(output.Name, output);
        }

        /// <summary>
        /// Two inputs: 0 is the right vertical and 1 is this tile's own LHO output, stored in a
        /// 1-bit field per wire.
        /// </summary>
        private static void CreateRhoSel(CySjNet output, CySjBlockType parent, int idx, CySjNet rvoForH, CySjNet lho)
        {
            var permute = parent.CreatePermute(PERMUTE_NAME_RHO + idx, 1);
            permute.AddInput("0", rvoForH);
            permute.AddInput("1", lho);
            permute.AddOutput(output.Name, output);
        }

        /// <summary>
        /// Creates the 2:1 permute LVO1_V_2_&lt;idx&gt; or RVO1_V_2_&lt;idx&gt; and returns its
        /// output net lvo_for_h&lt;idx&gt; or rvo_for_h&lt;idx&gt;. ConfigureLRvo1V2 reads idx
        /// after the 9-character LVO1_V_2_ prefix, which is as long as the RVO one.
        /// </summary>
        private static CySjNet CreateLRvo1V2(CySjBlockType parent, bool lNr, int idx, CySjNet rv0ForH, CySjNet rv1ForH)
        {
            string permuteName = lNr ? PERMUTE_NAME_LVO1_V_2 : PERMUTE_NAME_RVO1_V_2;
            string varBase = lNr ? "lvo_for_h" : "rvo_for_h";
            var permute = parent.CreatePermute(permuteName + "_" + idx, 1);
            var midNet = parent.CreateNet(varBase + idx);
            permute.AddInput("0", rv0ForH);
            permute.AddInput("1", rv1ForH);
            permute.AddOutput(midNet.Name, midNet);
            return midNet;
        }

        /// <summary>
        /// Returns the vi&lt;idx&gt; net chosen from bvi (0) or tvi (1); the choice is a single bit
        /// per wire.
        /// </summary>
        private static CySjNet CreateTopVBot(CySjBlockType parent, int idx, CySjNet bvi, CySjNet tvi)
        {
            var permute = parent.CreatePermute(PERMUTE_NAME_TOP_V_BOT + idx, 1);
            var vi = parent.CreateNet(NAME_VERTICAL_IN + idx);
            permute.AddInput("0", bvi);
            permute.AddInput("1", tvi);
            permute.AddOutput(vi.Name, vi);
            return vi;
        }

        /// <summary>
        /// Inputs 0–7 and 15; ConfigureLvoSel's 4-bit fields hold values up to 15.
        /// </summary>
        private static void CreateLvoSel(CySjNet output, CySjBlockType parent, int idx, CySjNet[] lho, CySjNet lvi)
        {
            var permute = parent.CreatePermute(PERMUTE_NAME_LVO + idx, 1);
            for (int permuteIdx = 0; permuteIdx < 8; ++permuteIdx)
            {
                permute.AddInput((permuteIdx).ToString(), lho[permuteIdx]);
            }
            permute.AddInput((15).ToString(), lvi);
            permute.AddOutput(output.Name, output);
        }

        /// <summary>
        /// Inputs 0–15 and 31; ConfigureRvoSel's 8-bit fields hold 31.
        /// </summary>
        private static void CreateRvoSel(CySjNet output, CySjBlockType parent, int idx, CySjNet[] rho, CySjNet[] rhi, CySjNet rvi)
        {
            var permute = parent.CreatePermute(PERMUTE_NAME_RVO + idx, 1);
            for (int permuteIdx = 0; permuteIdx < 8; ++permuteIdx)
            {
                permute.AddInput((permuteIdx).ToString(), rho[permuteIdx]);
            }
            for (int permuteIdx = 0; permuteIdx < 8; ++permuteIdx)
            {
                permute.AddInput((8 + permuteIdx).ToString(), rhi[permuteIdx]);
            }
            permute.AddInput((31).ToString(), rvi);
            permute.AddOutput(output.Name, output);
        }

        /// <summary>
        /// bNt true gives a BUI selector and false a TUI selector, both with eight inputs in 4-bit
        /// fields.
        /// </summary>
        private static void CreateBTuiSel(CySjNet output, CySjBlockType parent, bool bNt, int idx, CySjNet[] lho)
        {
            string permuteName = bNt ? PERMUTE_NAME_BUI : PERMUTE_NAME_TUI;
            var permute = parent.CreatePermute(permuteName + idx, 1);
            for (int permuteIdx = 0; permuteIdx < 8; ++permuteIdx)
            {
                permute.AddInput((permuteIdx).ToString(), lho[permuteIdx]);
            }
            permute.AddOutput(output.Name, output);
        }

        /// <summary>
        /// The input count follows lho, 16 for DOP and 24 for DOT, stored in 8-bit fields.
        /// </summary>
        private static void CreateDoptSel(CySjNet output, CySjBlockType parent, bool pNt, int idx, CySjNet[] lho)
        {
            string permuteName = pNt ? PERMUTE_NAME_DOP : PERMUTE_NAME_DOT;
            var permute = parent.CreatePermute(permuteName + idx, 1);
            for (int permuteIdx = 0; permuteIdx < lho.Length; ++permuteIdx)
            {
                permute.AddInput((permuteIdx).ToString(), lho[permuteIdx]);
            }
            permute.AddOutput(output.Name, output);
        }

        /// <summary>
        /// Two-output permute. With the caller's eight clock trees and three DSI inputs, the inputs
        /// are 0–7 for the clock trees, 8 for hfclk, 9 for pin_rc and 10–12 for DSI.
        /// </summary>
        public static void CreatePaClkSel(CySjBlockType portAdapter, CySjPort[] clkTree, CySjPort hfClk,
            CySjPort pinRc, CySjPort[] dsi, CySjNet outIn, CySjNet outOut)
        {
            var pa = portAdapter.CreatePermute(PA_CLK_IO_MUX, 2);
            var idx = 0;
            foreach (var port in clkTree)
            {
                pa.AddInput((idx++).ToString(), port.Net);
            }
            pa.AddInput((idx++).ToString(), hfClk.Net);
            pa.AddInput((idx++).ToString(), pinRc.Net);
            foreach (var port in dsi)
            {
                pa.AddInput((idx++).ToString(), port.Net);
            }
            pa.AddOutput("in_clock", outIn);
            pa.AddOutput("out_clock", outOut);
        }

        /// <summary>
        /// Inputs are 0 for pin_rc and 1.. for the DSI inputs; outputs are in_clock_en and
        /// out_clock_en.
        /// </summary>
        public static void CreatePaClkEnSel(CySjBlockType portAdapter, CySjPort pinRc, CySjPort[] dsi, CySjNet outIn, CySjNet outOut)
        {
            var pa = portAdapter.CreatePermute(PA_CLK_EN_MUX, 2);
            var idx = 0;
            pa.AddInput((idx++).ToString(), pinRc.Net);

            foreach (var port in dsi)
            {
                pa.AddInput((idx++).ToString(), port.Net);
            }
            pa.AddOutput("in_clock_en", outIn);
            pa.AddOutput("out_clock_en", outOut);
        }

        /// <summary>
        /// Same input numbering as the enable mux; outputs are in_reset and out_reset.
        /// </summary>
        public static void CreatePaRstSel(CySjBlockType portAdapter, CySjPort pinRc, CySjPort[] dsi, CySjNet outIn, CySjNet outOut)
        {
            var pa = portAdapter.CreatePermute(PA_RST_IO_MUX, 2);
            var idx = 0;
            pa.AddInput((idx++).ToString(), pinRc.Net);

            foreach (var port in dsi)
            {
                pa.AddInput((idx++).ToString(), port.Net);
            }
            pa.AddOutput("in_reset", outIn);
            pa.AddOutput("out_reset", outOut);
        }

        /// <summary>
        /// Generator idx chooses between its own permuted divider clock, pin_rc of adapter idx % 4
        /// and DSI clock idx, which is op(4 + idx % 2) of adapter idx / 2. All eight generators
        /// therefore need at least four adapters, or the indexing runs past the arrays.
        /// </summary>
        private static void CreateClockSel(CySjBlockType clockGen, int idx, CySjPort[] pinRcs, CySjPort[] dsi, CySjNet dclkNet, CySjNet outNet)
        {
            var clkGen = clockGen.CreatePermute(PERMUITE_NAME_CLK_SEL + idx, 1);
            clkGen.AddInput(PERMUITE_CLK_SEL_INDEX_CLK, dclkNet);
            clkGen.AddInput(PERMUITE_CLK_SEL_INDEX_PIN, pinRcs[idx % PINS_PER_PA_MUX_GROUP].Net);
            clkGen.AddInput(PERMUITE_CLK_SEL_INDEX_DSI, dsi[idx].Net);
            clkGen.AddOutput(GENCLKTREE_PERMUTE_OUTPUT, outNet);
        }

        /// <summary>
        /// For each of the 96 wires, instIdx's lho drives nextInstIdx's rhi on net
        /// &lt;inst&gt;to&lt;next&gt;_&lt;wire&gt;, and nextInstIdx's rho drives instIdx's lhi on
        /// &lt;next&gt;to&lt;inst&gt;_&lt;wire&gt;, e.g. udb2to3_5.
        /// </summary>
        private static void ConnectHorizontalChannels(CySjBlockType arrayType, string baseName, string netName, int instIdx, int nextInstIdx)
        {
            var dsiInst = arrayType.Insts[baseName + instIdx];
            var nextDsiInst = arrayType.Insts[baseName + nextInstIdx];
            for (int wireIdx = 0; wireIdx < HORIZONTAL_WIRES; wireIdx++)
            {
                var dsiSignalInst = arrayType.CreateNet(string.Format(netName, instIdx, nextInstIdx, wireIdx));

                dsiInst.CreateTerm(dsiInst.Block.Ports[NAME_LEFT_HORIZONTAL_OUT + wireIdx], dsiSignalInst);
                nextDsiInst.CreateTerm(nextDsiInst.Block.Ports[NAME_RIGHT_HORIZONTAL_IN + wireIdx], dsiSignalInst);

                dsiSignalInst = arrayType.CreateNet(string.Format(netName, nextInstIdx, instIdx, wireIdx));

                dsiInst.CreateTerm(dsiInst.Block.Ports[NAME_LEFT_HORIZONTAL_IN + wireIdx], dsiSignalInst);
                nextDsiInst.CreateTerm(nextDsiInst.Block.Ports[NAME_RIGHT_HORIZONTAL_OUT + wireIdx], dsiSignalInst);
            }
        }

        /// <summary>
        /// For each of the 32 wires, bottom's vo drives top's bvi, or vi on a DSI. Top's vo then
        /// drives bottom's tvi, or vi.
        /// </summary>
        private static void ConnectVerticalChannels(CySjBlockType arrayType, CySjInst top, CySjInst bottom, string netName)
        {
            for (int wireIdx = 0; wireIdx < VERTICAL_CHANNEL_WIRES; wireIdx++)
            {
                var normVertOut = bottom.Block.Ports[NAME_VERTICAL_OUT + wireIdx];
                CySjPort normVertIn;
                if (!top.Block.Ports.TryGetValue(NAME_BOTTOM_VERTICAL_IN + wireIdx, out normVertIn))
                {
                    normVertIn = top.Block.Ports[NAME_VERTICAL_IN + wireIdx];
                }
                var conNet = arrayType.CreateNet(string.Format(netName, bottom.Name, top.Name, wireIdx));
                top.CreateTerm(normVertIn, conNet);
                bottom.CreateTerm(normVertOut, conNet);

                normVertOut = top.Block.Ports[NAME_VERTICAL_OUT + wireIdx];
                if (!bottom.Block.Ports.TryGetValue(NAME_TOP_VERTICAL_IN + wireIdx, out normVertIn))
                {
                    normVertIn = bottom.Block.Ports[NAME_VERTICAL_IN + wireIdx];
                }
                CySjTerm term;

                // In a chain a tile is bottom in one call and top in the next, so its vo already
                // has a net from the earlier call. Reusing it makes one vo net drive both the
                // upper neighbour's input and the lower neighbour's input.
                if (top.Terminals.TryGetValue(normVertOut.Name, out term))
                {
                    conNet = term.Net;
                }
                else
                {
                    conNet = arrayType.CreateNet(string.Format(netName, top.Name, bottom.Name, wireIdx));
                    term = top.CreateTerm(normVertOut, conNet);
                }

                bottom.CreateTerm(normVertIn, conNet);
            }
        }

        /// <summary>
        /// Ties each UDB jack, in jack order, to the next routing port of matching direction on net
        /// &lt;udb&gt;_p&lt;n&gt;. Input jacks take tui0, tui1, … (bui for the lower UDB), and
        /// output jacks take tuo/buo; the tile has 42 of the former and 26 of the latter.
        /// </summary>
        private static void ConnectUdbChannels(CySjBlockType arrayType, CySjInst udb, CySjInst udbRoute, bool isTopUdb)
        {
            var topInIdx = 0;
            var topOutIdx = 0;
            for (int pIdx = 0; pIdx < udb.Block.PortsByJack.Count; ++pIdx)
            {
                var net = arrayType.CreateNet(udb.Name + "_p" + pIdx);
                var jack = udb.Block.PortsByJack[pIdx];
                udb.CreateTerm(jack, net);

                bool isInput = (jack.Direction == CyDirection.Input);
                var portName = isTopUdb ?
                    isInput ? NAME_UDB_TOP_VERTICAL_IN + (topInIdx++) : NAME_UDB_TOP_VERTICAL_OUT + (topOutIdx++) :
                    isInput ? NAME_UDB_BOTTOM_VERTICAL_IN + (topInIdx++) : NAME_UDB_BOTTOM_VERTICAL_OUT + (topOutIdx++);

                udbRoute.CreateTerm(udbRoute.Block.Ports[portName], net);
            }
        }

        /// <summary>
        /// For each column, chains the top DSI, the routing tiles and the bottom DSI in order. It
        /// joins horizontal channels to the neighbouring instance on the way, then joins vertical
        /// channels between each consecutive pair in the chain.
        /// </summary>
        private void ConnectInternalRoutes(CySjBlockType arrayType, CyDcDeviceParams devParams)
        {
            var udbRoutingCols = devParams.UDBColumnsInChop * 2;
            for (int col = 0; col < devParams.UDBColumnsInChop; col++)
            {
                var sequentialInsts = new List<CySjInst>();
                // Connect the DSI
                if (devParams.UsesTopDSIRow)
                {
                    // With 4 columns, udbRoutingCols is 8, so column 0 maps to top DSI 7 and
                    // column 3 to DSI 4. Index 7 gets no link to a higher one.
                    int topRouteIdx = udbRoutingCols - col - 1;    // opposite order for some reason
                    if (topRouteIdx < udbRoutingCols - 1)
                    {
                        ConnectHorizontalChannels(arrayType, TYPE_NAME_DSI, "dsi{0}to{1}_{2}", topRouteIdx, topRouteIdx + 1);
                    }
                    sequentialInsts.Add(arrayType.Insts[TYPE_NAME_DSI + topRouteIdx]);
                }

                // Connect the routing and add any UDBs
                for (int row = 0; row < devParams.UDBRowsInChop; row++)
                {
                    var udb = ((CyPkChip)Chip).GetUdbAt(row, col + devParams.UdbDsiGridUdbChopStartColumn);
                    int udbIdx = udb.UdbNumber;
                    int routeIdx = udbIdx / 2;

                    CySjInst udbInst = arrayType.Insts[udb.Name.Value];
                    CySjInst udbRouteInst = arrayType.Insts[TYPE_NAME_UDB_ROUTE + routeIdx];
                    // connect horizontal lines forming a series of digital route objects
                    if ((0 == (row & 1)))
                    {
                        // Even rows hold the upper UDB of a pair and introduce its routing tile.
                        // The tile links to the next route number when that number is below the
                        // column count minus one.
                        if (routeIdx < devParams.UDBColumnsInChop - 1)
                        {
                            ConnectHorizontalChannels(arrayType, TYPE_NAME_UDB_ROUTE, "udb{0}to{1}_{2}", routeIdx, routeIdx + 1);
                        }
                        sequentialInsts.Add(udbRouteInst);
                    }
                    // connect the UDBs to their digital routing blocks
                    ConnectUdbChannels(arrayType, udbInst, udbRouteInst, 0 == (row % 2));
                }

                // Connect the DSI
                if (devParams.UsesBottomDSIRow)
                {
                    // Bottom DSIs count columns from the right and link from index + 1 to index,
                    // so index cols − 1 starts a row with no higher neighbour.
                    int botRouteIdx = devParams.UDBColumnsInChop - col - 1; 
                    if (botRouteIdx < devParams.UDBColumnsInChop - 1)
                    {
                        ConnectHorizontalChannels(arrayType, TYPE_NAME_DSI, "dsi{0}to{1}_{2}", botRouteIdx + 1, botRouteIdx);
                    }
                    sequentialInsts.Add(arrayType.Insts[TYPE_NAME_DSI + botRouteIdx]);
                }

                // connect the vertical lines
                for (int i = 0; i < (sequentialInsts.Count - 1); ++i)
                {
                    // Consecutive chain members, top first, get their vertical channels joined.
                    ConnectVerticalChannels(arrayType, sequentialInsts[i], sequentialInsts[i + 1], "{0}to{1}_{2}");
                }
            }
        }

        /// <summary>
        /// For each DSI location, connects the array's DSI port to the fixed functions mapped
        /// there. UDB dsi_monitor_udb entries and IO in/oe entries are skipped. An IO out entry
        /// joins through ConnectIoPort, creating a terminal on a new net if the port had none. Any
        /// other non-UDB block's term is merged into the port's net or becomes it.
        /// </summary>
        private static void ConnectToDsi(CySjArch arch, CySjBlockType parent, CySjInst array, CyDcDeviceParams devParams)
        {
            foreach (var slItem in devParams.DsiLocationMap)
            {
                var loc = slItem.Key;
                string arrayPortUdb = GetDsiPortName(devParams, loc);
                var arrayTerm = array.GetTerm(arrayPortUdb);
                foreach (var pair in slItem.Value)
                {
                    CyFixedFunction ff = CyPkChipParams.ParseFixedFunction(pair.Key, pair.Value);
                    if (ff.FFB == CyPkFFBLocation.FFBType.UDB.ToString() && ff.Signal == "dsi_monitor_udb")
                    {
                        continue;  // connected to the router
                    }

                    if (ff.FFB == "IO")
                    {
                        string ioName = CyPkIOPort.GetPortName(ff.Inst);

                        string ioPortName = null;
                        switch (ff.Signal)
                        {
                            case "in":
                            case "oe":
                                continue; // in and oe are skipped, out connects to the output
                            case "out":
                                ioPortName = CyMxS40IOPort.GetPortOutputName(ff.Wire);
                                break;
                        }

                        // A terminal is created only when the array port has none yet; its net is
                        // named from the fixed function with dots replaced by underscores.
                        if (!string.IsNullOrEmpty(arrayPortUdb))
                        {
                            if (arrayTerm == null)
                            {
                                var mergeMe = parent.CreateNet(ff.ToString().Replace('.', '_'));
                                arrayTerm = array.CreateTerm(array.Block.Ports[arrayPortUdb], mergeMe);
                            }

                            var ioInst = parent.Insts[ioName];

                            var port = ioInst.Block.Ports[ioPortName];
                            CyMxS40SjArchGenerator.ConnectIoPort(parent, arrayTerm, ioName, ioPortName);
                        }
                    }
                    else if (CyPkFFBLocation.FFBType.UDB.ToString() != ff.FFB)
                    {
                        // If the array port has no terminal yet, it takes the fixed function's
                        // net; otherwise the two nets are merged, so several functions at one
                        // location share one net.
                        var t2 = CyMxS40SjArchGenerator.GetFFBTerm(arch, ff);
                        if (arrayTerm == null)
                        {
                            arrayTerm = array.CreateTerm(array.Block.Ports[arrayPortUdb], t2.Net);
                        }
                        else
                        {
                            arrayTerm.Net.Merge(t2.Net);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The net is named after the output side: port2's instance and port when port2 is an
        /// output, otherwise port1's, so a carry link is named like udb3_pld_co.
        /// </summary>
        private void ConnectTerminals(CySjBlockType array, CySjInst inst1, string portName1, CySjInst inst2, string portName2)
        {
            var port1 = inst1.Block.Ports[portName1]; 
            var port2 = inst2.Block.Ports[portName2]; 
            var netName = port2.Direction == CyDirection.Output ? inst2.Name + "_" + port2.Name : inst1.Name + "_" + port1.Name;

            var net = array.CreateNet(netName);
            inst1.CreateTerm(port1, net);
            inst2.CreateTerm(port2, net);
        }

        #endregion

        #region Config

        /// <summary>
        /// Supports the ability to change config data on an ApplySwitch and then 
        /// perhaps go back and modify it based on some other condition
        /// </summary>
        private class RegConfig
        {
            /// <summary>
            /// The register whose value this entry holds; it also gives the address used to order
            /// and place the value.
            /// </summary>
            public readonly CyRegister Register;
            public uint Value { get; set; }

            /// <summary>
            /// Starting from the reset value keeps every bit that no SetValue touches at its reset
            /// state.
            /// </summary>
            public RegConfig(CyRegister reg)
            {
                Register = reg;
                Value = Register.GetResetValue();
            }
        }

        /// <summary>
        /// Tracks which DSI inputs and IO pins of a port adapter are used by the input muxes
        /// </summary>
        private class CyPortAdapterDsiUsage
        {
            /// <summary>
            /// DsiMask bits 0–3 mark DSI lines used by inputMux1 and bits 4–7 those used by
            /// inputMux2. IoDsiMask has one bit per pin driven through an input mux.
            /// </summary>
            public uint DsiMask;
            public uint IoDsiMask;
        }

        /// <summary>
        /// Creates the entry on first use by looking up the register by full name in the device
        /// register map; later calls return the same entry, so writes accumulate.
        /// </summary>
        private RegConfig GetCurrentValue(string registerName)
        {
            RegConfig regConfig;
            if (!m_configDict.TryGetValue(registerName, out regConfig))
            {
                var regMap = DB.MappedDesign.Chip.DeviceNode.RegisterMap;
                var reg = (CyRegister)regMap.GetElementByFullName(registerName);
                regConfig = new RegConfig(reg);
                m_configDict.Add(registerName, regConfig);
            }
            return regConfig;
        }

        /// <summary>
        /// Replaces a bits-wide field at offset and drops value bits that do not fit. Example:
        /// offset 8, bits 4, value 0x1F gives mask 0xF00 and stores 0xF in bits 8–11.
        /// </summary>
        private void SetValue(string regName, uint offset, uint value, uint bits)
        {
            var current = GetCurrentValue(regName);
            // Built in 64 bits so that a 32-bit field works: (1L << 32) − 1 is 0xFFFFFFFF.
            uint mask = (uint)((1L << (int)bits) - 1L) << (int)offset;
            current.Value &= ~mask;
            current.Value |= (mask & (value << (int)offset));
        }

        /// <summary>
        /// One bit per selector, at the index after the base name: TOP_V_BOT7 writes bit 7.
        /// </summary>
        private void SetValue(string elementName, string muxBaseName, string regName, uint muxValue)
        {
            uint idx = uint.Parse(elementName.Substring(muxBaseName.Length));
            SetValue(regName, idx, muxValue, 1);
        }

        /// <summary>
        /// Splits the selector number into register and field. Example: LHO_Sel37 with 8 fields per
        /// register gives register 4 and field 5, 4 bits wide, so bits 20–23 of LHO_CFG4.
        /// regBaseName still holds a {0} placeholder for the register index.
        /// </summary>
        private void SetValue(string elementName, string muxBaseName, string regBaseName, uint fieldsPerReg, uint muxValue)
        {
            uint permuteNum = uint.Parse(elementName.Substring(muxBaseName.Length));
            uint regIdx = permuteNum / fieldsPerReg;
            uint bitIdx = permuteNum % fieldsPerReg;
            uint bits = REGISTER_WIDTH_BITS / fieldsPerReg;
            string reg = string.Format(regBaseName, regIdx);
            SetValue(reg, bitIdx * bits, muxValue, bits);
        }

        /// <summary>
        /// TOP_V_BOT exists only in UDB tiles, so the UDB pair route base is used. The register
        /// name has no placeholder, so the selector number picks the bit directly.
        /// </summary>
        private void ConfigureTopVBot(string elementName, uint muxValue, int blkIdx)
        {
            var reg = string.Format(REGISTER_BASE_UDB, blkIdx) + PERMUTE_NAME_TOP_V_BOT;
            SetValue(elementName, PERMUTE_NAME_TOP_V_BOT, reg, muxValue);
        }

        /// <summary>
        /// The 9-character LVO1_V_2_ prefix also strips RVO1_V_2_, since both have the same length.
        /// The register is ..._LVO1_V_2 or ..._RVO1_V_2, one bit per selector.
        /// </summary>
        private void ConfigureLRvo1V2(string elementName, uint muxValue, bool isDsi, int blkIdx)
        {
            bool isLvo = elementName.StartsWith(PERMUTE_NAME_LVO1_V_2);
            var muxBase = isDsi ? REGISTER_BASE_DSI : REGISTER_BASE_UDB;
            string permuteNameBase = isLvo ? PERMUTE_NAME_LVO1_V_2 : PERMUTE_NAME_RVO1_V_2;
            string permuteName = string.Format(muxBase, blkIdx) + permuteNameBase;
            SetValue(elementName, "LVO1_V_2_", permuteName, muxValue);
        }

        /// <summary>
        /// PERMUTE_NAME_TUI's length also strips BUI_Sel, and the result has 8 fields of 4 bits.
        /// Example: BUI_Sel10 goes to BUI_CFG1, bits 8–11.
        /// </summary>
        private void ConfigureBTuiSel(string elementName, uint muxValue, int blkIdx)
        {
            bool isTui = elementName.StartsWith(PERMUTE_NAME_TUI);
            string reg = isTui ? @"TUI_CFG{0}" : @"BUI_CFG{0}";
            var reg2 = string.Format(REGISTER_BASE_UDB, blkIdx) + reg;
            SetValue(elementName, PERMUTE_NAME_TUI, reg2, 8, muxValue);
        }

        /// <summary>
        /// The DOP base length also strips DOT_Sel. With 4 fields of 8 bits, DOT_Sel6 goes to
        /// DOT_CFG1, bits 16–23.
        /// </summary>
        private void ConfigureDoptSel(string elementName, uint muxValue, int blkIdx)
        {
            bool isDop = elementName.StartsWith(PERMUTE_NAME_DOP);
            string reg = isDop ? @"DOP_CFG{0}" : @"DOT_CFG{0}";
            var fieldsPerReg = 4u;
            var reg2 = string.Format(REGISTER_BASE_DSI, blkIdx) + reg;
            SetValue(elementName, PERMUTE_NAME_DOP, reg2, fieldsPerReg, muxValue);
        }

        /// <summary>
        /// 32 &gt;&gt; 3 gives 4 fields of 8 bits, so RVO_Sel5 goes to RVO_CFG1, bits 8–15.
        /// </summary>
        private void ConfigureRvoSel(string elementName, uint muxValue, bool isDsi, int blkIdx)
        {
            var muxBase = isDsi ? REGISTER_BASE_DSI : REGISTER_BASE_UDB;
            var reg = string.Format(muxBase, blkIdx) + @"RVO_CFG{0}";
            var fieldsPerReg = (uint)(REGISTER_WIDTH_BITS >> 3);
            string permuteName = PERMUTE_NAME_RVO;
            SetValue(elementName, permuteName, reg, fieldsPerReg, muxValue);
        }

        /// <summary>
        /// 8 fields of 4 bits, so LVO_Sel10 goes to LVO_CFG1, bits 8–11.
        /// </summary>
        private void ConfigureLvoSel(string elementName, uint muxValue, bool isDsi, int blkIdx)
        {
            var muxBase = isDsi ? REGISTER_BASE_DSI : REGISTER_BASE_UDB;
            var reg = string.Format(muxBase, blkIdx) + @"LVO_CFG{0}";
            var fieldsPerReg = (uint)(REGISTER_WIDTH_BITS / 4);
            var permuteName = PERMUTE_NAME_LVO;
            SetValue(elementName, permuteName, reg, fieldsPerReg, muxValue);
        }

        /// <summary>
        /// 32 fields of 1 bit, so RHO_Sel40 goes to RHO_CFG1, bit 8.
        /// </summary>
        private void ConfigureRhoSel(string elementName, uint muxValue, bool isDsi, int blkIdx)
        {
            var muxBase = isDsi ? REGISTER_BASE_DSI : REGISTER_BASE_UDB;
            var reg = string.Format(muxBase, blkIdx) + @"RHO_CFG{0}";
            var fieldsPerReg = (uint)REGISTER_WIDTH_BITS;
            var permuteName = PERMUTE_NAME_RHO;
            SetValue(elementName, permuteName, reg, fieldsPerReg, muxValue);
        }

        /// <summary>
        /// 8 fields of 4 bits, as in the LHO_Sel37 example above.
        /// </summary>
        private void ConfigureLhoSel(string elementName, uint muxValue, bool isDsi, int blkIdx)
        {
            var muxBase = isDsi ? REGISTER_BASE_DSI : REGISTER_BASE_UDB;
            var reg = string.Format(muxBase, blkIdx) + @"LHO_CFG{0}";
            var fieldsPerReg = (uint)(REGISTER_WIDTH_BITS / 4);
            var permuteName = PERMUTE_NAME_LHO;
            SetValue(elementName, permuteName, reg, fieldsPerReg, muxValue);
        }

        /// <summary>
        /// Register name bases; {0} is the UDB pair or DSI block index. The clock enable names are
        /// complete names, or are completed by appending a number.
        /// </summary>
        private const string REGISTER_BASE_UDB = "UDB_UDBPAIR{0}_ROUTE_";
        private const string REGISTER_BASE_DSI = "UDB_DSI{0}_";
        private const string REGISTER_BASE_PA = "UDB_PA{0}_";
        private const string REGISTER_BASE_CG = "UDB_BCTL_BOTSEL_";
        private const string REGISTER_MDCLK = "UDB_BCTL_MDCLK_EN";
        private const string REGISTER_MBCLK = "UDB_BCTL_MBCLK_EN";
        private const string REGISTER_QCLK = "UDB_BCTL_QCLK_EN";

        /// <summary>
        /// {0} is the adapter index and {1} the CFG number, e.g. UDB_PA2_CFG11.
        /// </summary>
        private const string REGISTER_BASE_PA_CFG = REGISTER_BASE_PA + "CFG{1}";

        /// <summary>
        /// Stores the to-side choice only. Input and OE mux values are reduced modulo 4 to fit
        /// their 2-bit fields, so 6 becomes 2. Unknown element names are ignored.
        /// </summary>
        private void ConfigurePortAdapterToSelection(int paIdx, string elementName, uint muxValue)
        {
            switch (elementName)
            {
                case MUX_NAME_IN1:
                case MUX_NAME_IN2:
                case MUX_NAME_OE:
                    m_paInMuxInput[Tuple.Create(paIdx, elementName)] = muxValue % PINS_PER_PA_MUX_GROUP;
                    break;
                case PA_CLK_IO_MUX:
                case PA_CLK_EN_MUX:
                case PA_RST_IO_MUX:
                case PA_MUX_NAME:
                    m_paInMuxInput[Tuple.Create(paIdx, elementName)] = muxValue;
                    break;
            }
        }

        /// <summary>
        /// Gives 0 when no to-side choice was recorded for that adapter and mux.
        /// </summary>
        private uint GetPortAdapterInputSelection(int paIdx, string elementName)
        {
            uint result;
            m_paInMuxInput.TryGetValue(Tuple.Create(paIdx, elementName), out result);
            return result;
        }

        /// <summary>
        /// Writes the adapter's registers when a from-side switch arrives, combining the parsed
        /// From value with the to-side choice recorded earlier for the same mux.
        /// </summary>
        private void ConfigurePortAdapterFromSelection(string elementName, uint muxValue, int blkIdx)
        {
            if (PA_CLK_IO_MUX == elementName)
            {
                var muxInput = GetPortAdapterInputSelection(blkIdx, PA_CLK_IO_MUX);
                // The From value picks the register, UDB_PA<n>_CFG<value>, and the to-side choice
                // goes in its low 2 bits.
                SetValue(string.Format(REGISTER_BASE_PA_CFG, blkIdx, muxValue), 0, muxInput, 2);
                var pkChip = (CyPkChip)DB.MappedDesign.Chip;
                var deviceParams = pkChip.DeviceNode.DeviceParams;

                // Adapters numbered from the column count up take the UDB in the last row at their
                // index minus the column count. The others take the UDB in row 0 at their own
                // index, and the QCLK register is chosen by UdbNumber / 4.
                var udbIdx = blkIdx >= deviceParams.NumDSIColumns ? pkChip.GetUdbAt(deviceParams.UDBRowsInChop - 1, blkIdx - deviceParams.NumDSIColumns).UdbNumber / 4 : pkChip.GetUdbAt(0, blkIdx).UdbNumber / 4;
                var reg = REGISTER_QCLK + udbIdx;

                // Mirrors SetUdbBankCtrlRegisters: 8 sets the MBCLK enable and bit 8 of QCLK,
                // values below 8 set that bit in MDCLK and QCLK, and larger values enable nothing.
                if (muxValue == 8)
                {
                    SetValue(REGISTER_MBCLK, 0, 1, 1);
                    SetValue(reg, 8, 1, 1);
                }
                else if (muxValue < 8)
                {
                    SetValue(REGISTER_MDCLK, muxValue, 1, 1);
                    SetValue(reg, muxValue, 1, 1);
                }
            }
            else if (PA_CLK_EN_MUX == elementName)
            {
                var muxInput = GetPortAdapterInputSelection(blkIdx, PA_CLK_EN_MUX);
                // One 4-bit field per value: From value 1 places the to-side choice in bits 4–7 of
                // CFG2.
                var selOffset = muxValue * PINS_PER_PA_MUX_GROUP;
                SetValue(string.Format(REGISTER_BASE_PA_CFG, blkIdx, 2), selOffset, muxInput, 4);
            }
            else if (PA_RST_IO_MUX == elementName)
            {
                var muxInput = GetPortAdapterInputSelection(blkIdx, PA_RST_IO_MUX);
                var selOffset = muxValue * PINS_PER_PA_MUX_GROUP;
                SetValue(string.Format(REGISTER_BASE_PA_CFG, blkIdx, 3), selOffset, muxInput, 4);
                // Reset uses CFG3 the same way and also sets bit <From value> of CFG4.
                SetValue(string.Format(REGISTER_BASE_PA_CFG, blkIdx, 4), muxValue, 1, 1);
            }
            else if (PA_MUX_NAME == elementName)
            {
                var muxInput = GetPortAdapterInputSelection(blkIdx, PA_MUX_NAME);
                // The chosen pin goes in the low 3 bits of CFG5.
                SetValue(string.Format(REGISTER_BASE_PA_CFG, blkIdx, 5), 0, muxInput, 3);
            }
            else if (MUX_NAME_IN1 == elementName || MUX_NAME_IN2 == elementName)
            {
                var paIn = GetPortAdapterInputSelection(blkIdx, elementName);
                CyPortAdapterDsiUsage usage;
                if (!m_portAdapterDsiUsage.TryGetValue(blkIdx, out usage))
                {
                    m_portAdapterDsiUsage[blkIdx] = usage = new CyPortAdapterDsiUsage();
                }
                // The From value picks the pin field and paIn is the recorded DSI line. Example:
                // pin 5 with paIn 2 sets DsiMask bit 6, IoDsiMask bit 5, and bits 2–3 of CFG11 to
                // 2.
                usage.DsiMask |= (uint)((muxValue >= PINS_PER_PA_MUX_GROUP ? 16 : 1) << (int)paIn);
                usage.IoDsiMask |= 1u << (int)muxValue;
                var instIdx = 10 + (muxValue / PINS_PER_PA_MUX_GROUP);
                var bitIdx = 2 * (muxValue % PINS_PER_PA_MUX_GROUP);
                SetValue(string.Format(REGISTER_BASE_PA_CFG, blkIdx, instIdx), bitIdx, paIn, 2);
            }
            else if (MUX_NAME_OE == elementName)
            {
                // OE fields use CFG12 for pins 0–3 and CFG13 for pins 4–7, 2 bits per pin.
                var instIdx = 12 + (muxValue / PINS_PER_PA_MUX_GROUP);
                var bitIdx = 2 * (muxValue % PINS_PER_PA_MUX_GROUP);
                var paIn = GetPortAdapterInputSelection(blkIdx, MUX_NAME_OE);
                SetValue(string.Format(REGISTER_BASE_PA_CFG, blkIdx, instIdx), bitIdx, paIn, 2);
            }
        }

        /// <summary>
        /// Routes a free DSI input to every port adapter pin that is not driven by an input mux
        /// </summary>
        private void ConfigurePortAdapterZeroSignals()
        {
            // Only adapters with recorded input mux usage are visited; the others keep their reset
            // values.
            var numPortAdapters = GetPortAdapterCount(Chip.DeviceNode.DeviceParams);
            for (var paIdx = 0; paIdx < numPortAdapters; paIdx++)
            {
                CyPortAdapterDsiUsage usage;
                if (m_portAdapterDsiUsage.TryGetValue(paIdx, out usage))
                {
                    int freeDsi = CyBasic.TrailingZeros(~(usage.DsiMask & 0xFu));
                    if (freeDsi <= 3)
                    {
                        for (var pinIdx = 0; pinIdx < PINS_PER_PA_MUX_GROUP; pinIdx++)
                        {
                            if ((usage.IoDsiMask & (1u << pinIdx)) == 0)
                            {
                                // Each pin 0–3 that no mux drives gets the free DSI in its 2-bit
                                // CFG10 field.
                                SetValue(string.Format(REGISTER_BASE_PA_CFG, paIdx, 10), (uint)(2 * pinIdx), (uint)freeDsi, 2);
                            }
                        }
                    }
                    // Same for inputMux2: high nibble of DsiMask, pins 4–7 through IoDsiMask bits
                    // 4–7, fields in CFG11.
                    freeDsi = CyBasic.TrailingZeros(~((usage.DsiMask >> 4) & 0xFu));
                    if (freeDsi <= 3)
                    {
                        for (var pinIdx = 0; pinIdx < PINS_PER_PA_MUX_GROUP; pinIdx++)
                        {
                            if ((usage.IoDsiMask & (16u << pinIdx)) == 0)
                            {
                                SetValue(string.Format(REGISTER_BASE_PA_CFG, paIdx, 11), (uint)(2 * pinIdx), (uint)freeDsi, 2);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Callers here pass 0, so the L register is used. Its name has no placeholder, so with 2
        /// fields of 16 bits the selector's parity picks the half, e.g. CLK_SEL3 lands at bit 16.
        /// </summary>
        private void ConfigureClockGenSelection(string elementName, uint muxValue, int blkIdx)
        {
            string clkGenReg = REGISTER_BASE_CG + (blkIdx < 4 ? 'L' : 'U');
            SetValue(elementName, PERMUITE_NAME_CLK_SEL, clkGenReg, 2, muxValue);
        }

        /// <summary>
        /// Returns empty bits when no switch was applied or the device has no UDBs. Otherwise it
        /// emits each UDB's bits and the shared UDB sections, then every recorded register placed
        /// into its UDB sub-block section.
        /// </summary>
        public CyConfigBits GeneratePhysicalBitstream()
        {
            var bits = new CyConfigBits();
            if (AreUdbsOrDsiUsed)
            {
                var deviceNode = Chip.DeviceNode;
                var devParams = deviceNode.DeviceParams;

                var udbCount = devParams.UDBRowsInChop * devParams.UDBColumnsInChop;
                if (udbCount == 0)
                {
                    return bits;
                }
                // Both steps only add register writes, so they must run before m_configDict is
                // read below.
                ConfigurePortAdapterZeroSignals();
                SetUdbBankCtrlRegisters();

                bits.Append(GenerateUdbConfig());
                var udbRegBlocks = new List<CyConfigBitsSection>();
                var unordered = m_configDict.Values.ToList();
                // Registers are written in address order, so sections created for registers
                // outside every block are appended in that order.
                var ordered = unordered.OrderBy(r => r.Register.Address).ToList();
                var pkChipMap = deviceNode.RegisterMap;
                var udbBlock = pkChipMap.GetBlockByName("UDB");
                foreach (var udbChildBlock in udbBlock.Blocks)
                {
                    CyBlockInst childBlock;
                    // Only DSI, PA and BCTL blocks and the ROUTE block inside each UDB pair get
                    // sections.
                    if (udbChildBlock.Name.StartsWith("DSI", StringComparison.Ordinal) || udbChildBlock.Name.StartsWith("PA", StringComparison.Ordinal) || udbChildBlock.Name.StartsWith("BCTL", StringComparison.Ordinal))
                    {
                        childBlock = udbChildBlock;
                    }
                    else if (udbChildBlock.Name.StartsWith("UDBPAIR", StringComparison.Ordinal))
                    {
                        childBlock = udbChildBlock.GetBlockByName("ROUTE");
                    }
                    else
                    {
                        continue;
                    }
                    // Section length runs to the end of the block's last element; Max throws if a
                    // listed block has no elements.
                    var lastOffset = (int)childBlock.Elements.Max(e => (int)(e.Address - childBlock.Address + e.Size));
                    udbRegBlocks.Add(new CyConfigBitsSection(childBlock.FullName, childBlock, CyDevSection.Config, ConfigBitsWordSize.SIZE_32_IN_BITS, lastOffset));
                }

                // ROUTE config register start address order may not be (is not) monotonically increasing
                udbRegBlocks.Sort((CyConfigBitsSection a, CyConfigBitsSection b) => { return Comparer<uint>.Default.Compare(a.StartElement.Address, b.StartElement.Address); });
                // Sorting above by start address is what FindSection's binary search needs.
                // Sections for registers outside all blocks are appended first, the block sections
                // after them.
                foreach (var reg in ordered)
                {
                    var element = reg.Register;
                    var child = FindSection(udbRegBlocks, element.Address);
                    if (child == null)
                    {
                        child = new CyConfigBitsSection(element.FullName, element, CyDevSection.Config, ConfigBitsWordSize.SIZE_32_IN_BITS, 4);
                        bits.Append(child);
                    }
                    // Writes the recorded value at the register's address offset from the section
                    // start.
                    child.SetWords((int)(element.Address - child.StartElement.Address), reg.Value, ConfigBitsWordSize.SIZE_8_IN_BITS);
                }
                
                foreach (var child in udbRegBlocks)
                {
                    bits.Append(child);
                }
            }
            return bits;
        }

        /// <summary>
        /// For each UDB in use, enables the clocks it uses. The design's clock bus sets the MBCLK
        /// enable and bit 8 of QCLK, and a global non-analog clock sets its ClockId bit in MDCLK
        /// and QCLK.
        /// </summary>
        private void SetUdbBankCtrlRegisters()
        {
            var pkChip = (CyPkChip)DB.MappedDesign.Chip;
            var devParams = pkChip.DeviceNode.DeviceParams;

            for (var col = 0; col < devParams.UDBColumnsInChop; col++)
            {
                for (var row = 0; row < devParams.UDBRowsInChop; row++)
                {
                    var udb = pkChip.GetUdbAt(row, col + devParams.UdbDsiGridUdbChopStartColumn);
                    if (udb.InUse)
                    {
                        // One QCLK register per four UDB numbers, so UDB 9 uses UDB_BCTL_QCLK_EN2.
                        var udbIdx = udb.UdbNumber / 4;
                        var reg = REGISTER_QCLK + udbIdx;
                        var regSet = udb.ClocksUsed();
                        foreach (var sig in regSet)
                        {
                            if (Design.DB.MappedDesign as CyPkDesignMapped != null && ((CyPkDesignMapped)Design.DB.MappedDesign).ClkBus == sig)
                            {
                                SetValue(REGISTER_MBCLK, 0, 1, 1);
                                SetValue(reg, 8, 1, 1);
                            }
                            else if (sig.IsGlobalClock && !sig.IsAnalogClock)
                            {
                                SetValue(REGISTER_MDCLK, (uint)sig.ClockId, 1, 1);
                                SetValue(reg, (uint)sig.ClockId, 1, 1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects each owned UDB's bits. Section 0 and sections 3 and up are appended as they
        /// are; sections 1 and 2 are spread into the shared A, D, CTL_ST and ACTL_MSK sections,
        /// where UDB n owns words 4n to 4n+3.
        /// </summary>
        private CyConfigBits GenerateUdbConfig()
        {
            var bits = new CyConfigBits();
            var deviceNode = DB.MappedDesign.Chip.DeviceNode;
            var devParams = deviceNode.DeviceParams;
            var pkChipMap = deviceNode.RegisterMap;

            var udbs = Owned.OfType<CyPkUdb>().ToList();

            var udbCount = devParams.UDBRowsInChop * devParams.UDBColumnsInChop;

            var workOne = (CyBlockInst)pkChipMap.GetElementByFullName("UDB_WRKONE");
            var udbA = new CyConfigBitsSection("UDB_A", workOne.GetRegisterByName("A0"), CyDevSection.Config, ConfigBitsWordSize.SIZE_32_IN_BITS, 4 * udbCount);
            var udbD = new CyConfigBitsSection("UDB_D", workOne.GetRegisterByName("D0"), CyDevSection.Config, ConfigBitsWordSize.SIZE_32_IN_BITS, 4 * udbCount);
            var udbCtlSt = new CyConfigBitsSection("UDB_CTL_ST", workOne.GetRegisterByName("CTL_ST0"), CyDevSection.Config, ConfigBitsWordSize.SIZE_32_IN_BITS, 4 * udbCount);
            var udbActlMsk = new CyConfigBitsSection("UDB_ACTL_MSK", workOne.GetRegisterByName("ACTL_MSK0"), CyDevSection.Config, ConfigBitsWordSize.SIZE_32_IN_BITS, 4 * udbCount);

            foreach (var udb in udbs)
            {
                var idx = udb.UdbNumber;
                var udbBits = udb.GeneratePhysicalBitstream();
                var section0 = udbBits.GetSectionAt(0);
                bits.Append(section0);
                var section1 = udbBits.GetSectionAt(1);
                // Section 1 words 0–1 go to A words 4n, 4n+1, and words 2–3 to D words 4n, 4n+1.
                udbA.SetWord((idx * 4) + 0, section1.GetWord(0));
                udbA.SetWord((idx * 4) + 1, section1.GetWord(1));
                udbD.SetWord((idx * 4) + 0, section1.GetWord(2));
                udbD.SetWord((idx * 4) + 1, section1.GetWord(3));

                var section2 = udbBits.GetSectionAt(2);
                // Section 2 word 0 goes to CTL_ST word 4n+1 and word 1 to ACTL_MSK word 4n.
                udbCtlSt.SetWord((idx * 4) + 1, section2.GetWord(0));
                udbActlMsk.SetWord((idx * 4) + 0, section2.GetWord(1));

                for (int i = 3; i < udbBits.Count; ++i)
                {
                    bits.Append(udbBits[i]);
                }
            }
            bits.Append(udbA);
            bits.Append(udbD);
            bits.Append(udbCtlSt);
            bits.Append(udbActlMsk);

            return bits;
        }

        /// <summary>
        /// Binary search over sections sorted by start address. A section covers start to start +
        /// NumWords * BytesPerWord, end excluded. Returns null for an empty list or an address in
        /// no section.
        /// </summary>
        private static CyConfigBitsSection FindSection(List<CyConfigBitsSection> sections, uint addr)
            {
                // binary search
                var left = 0;
                var right = sections.Count - 1;
                while (left <= right)
                {
                    var middle = (left + right) / 2;
                    var section = sections[middle];
                    var addrMin = section.StartElement.Address;
                    if (addr < addrMin)
                    {
                        right = middle - 1;
                    }
                    else if (addr >= addrMin + section.NumWords * section.BytesPerWord)
                    {
                        left = middle + 1;
                    }
                    else
                    {
                        return sections[middle];
                    }
                }

                return null;
            
        }

        #endregion

        /// <summary>
        /// Sets the flag directly, so GeneratePhysicalBitstream runs without any switch having been
        /// applied.
        /// </summary>
        public void Test_SetUdbsUsed(bool value)
        {
            AreUdbsOrDsiUsed = value;
        }
    }
}
