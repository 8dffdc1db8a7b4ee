/*
 * Builds timing graphs for the MxS40 UDB routing fabric from two Verilog/SDF models. Init loads a
 * UDB-pair route model and a DSI model. For each UDB pair and each DSI block, it derives constant
 * port values from the configuration bits, forces a fixed set of further ports, generates a graph
 * and stores it in an array. Pair graphs also get a few extra delay edges. GetBlockModel later
 * returns the stored graph for a route location, so Init must have succeeded first. The first load
 * or generation error stops Init and is returned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer.Verilog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.MxS40.Arch;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.TimingAnalyzer
{
    class CyMxS40GraphModel
    {
        /// <summary>
        /// Indexed by UDB pair number, that is the first UDB's number divided by 2. Sized
        /// UDBRowsInChop/2 times UDBColumnsInChop.
        /// </summary>
        private CyVerilogStaGraph[] pairRouteGraphs;
        /// <summary>
        /// Indexed by the chip-ordering DSI index computed in Init, and also used to name the DSI
        /// block. Sized NumDSIRows times NumDSIColumns.
        /// </summary>
        private CyVerilogStaGraph[] dsiRouteGraphs;

        public CyErr Init(CyConfigBits configBits, CyPkChip chip, CyStaFileCache fileCache)
        {
            var stat = CyErr.Ok;
            ICyDcDevice deviceNode = chip.DeviceNode;
            var devParams = deviceNode.DeviceParams;
            var registerMap = deviceNode.RegisterMap;

            var udbArrayBlock = registerMap.GetBlockByName("UDB");
            int numDSIRows = devParams.NumDSIRows;
            int numDSICols = devParams.NumDSIColumns;
            // Counts pair rows including the DSI rows. For example, 4 UDB rows with both top and
            // bottom DSI rows in use gives 2 + 1 + 1 = 4. The bottom DSI row uses the last pair
            // row, num_udb_pairs - 1.
            int num_udb_pairs = ((devParams.UDBRowsInChop / 2) + (devParams.UsesTopDSIRow ? 1 : 0) + (devParams.UsesBottomDSIRow ? 1 : 0));
            // Order the config bits
            var orderedConfigBits = configBits.OrderBy(sec => sec.StartElement.Address).ToList();

            // Both arrays are allocated before loading, so an early error return leaves them
            // partly filled.
            this.pairRouteGraphs = new CyVerilogStaGraph[(devParams.UDBRowsInChop / 2) * devParams.UDBColumnsInChop];
            this.dsiRouteGraphs = new CyVerilogStaGraph[numDSIRows * numDSICols];
            

            var udbRouteModel = new CyVerilogModel("dev/psoc6/timing/timing_udbpair.v.garberia",
                "dev/psoc6/timing/timing_udbpair.sdf.garberia",
                "s40udbtk_udbpair_s40udbtk_route", "u_route",
                new[] { "dev/psoc6/timing/timing_seh.v.garberia",
                    "dev/psoc6/timing/timing_sen.v.garberia",
                    "dev/psoc6/timing/timing_peh.v.garberia"});

            // Each model is loaded once and then reused to generate every graph of its kind.
            stat = udbRouteModel.Load(fileCache);
            if (stat.IsNotOk)
            {
                return stat;
            }

            var dsiRouteModel = new CyVerilogModel("dev/psoc6/timing/timing_dsipa.v.garberia",
                "dev/psoc6/timing/timing_dsipa.sdf.garberia",
                "s40udbtk_dsipa_s40udbtk_dsi", "u_dsi",
                new[] { "dev/psoc6/timing/timing_seh.v.garberia",
                    "dev/psoc6/timing/timing_sen.v.garberia",
                    "dev/psoc6/timing/timing_peh.v.garberia"});

            stat = dsiRouteModel.Load(fileCache);
            if (stat.IsNotOk)
            {
                return stat;
            }

            // UDBs are organized col-by-col, pairs are organized row by row with
            // the two explicit UDB pairs at the top and bottom of the chip
            for (int col = 0; col < devParams.UDBColumnsInChop; col++)
            {
                // Rows step by 2 because each pair spans two UDB rows. When the top DSI row is
                // used, it occupies pair row 0, so with top in use UDB row 4 maps to pair row 3.
                for (int row = 0; row < devParams.UDBRowsInChop; row += 2)
                {
                    var rowUdbPair = (devParams.UsesTopDSIRow ? 1 : 0) + (row / 2);
                    var isHvb = CyMxS40UdbArray.IsHvb(devParams, rowUdbPair, col);
                    var udbA = chip.GetUdbAt(row, col).UdbNumber;
                    var udbB = chip.GetUdbAt(row + 1, col).UdbNumber;
                    // The pair number comes from the first UDB's number, so UDB 6 maps to pair 3
                    // and selects register block UDBPAIR3.
                    var udbNum = udbA / 2;
                    var udbPairBlk = udbArrayBlock.GetBlockByName("UDBPAIR" + udbNum);
                    var udbA_block = udbPairBlk.GetBlockByName("UDBSNG0");
                    var udbB_block = udbPairBlk.GetBlockByName("UDBSNG1");

                    CyBlockInst topBlock, botBlock;
                    // The lower-numbered UDB of the pair is treated as the top one, whichever of
                    // the two rows it sits in.
                    if (udbA < udbB)
                    {
                        topBlock = udbA_block;
                        botBlock = udbB_block;
                    }
                    else
                    {
                        topBlock = udbB_block;
                        botBlock = udbA_block;
                    }

                    uint[] data;
                    // Reads one 32-bit word of SC_CFG0 from the address-ordered configuration bits
                    // and tests two single bits of it.
                    data = CyMxS40StaModel.ExtractConfigBits(orderedConfigBits, topBlock.GetRegisterByName("SC_CFG0").Address, sizeof(uint));
                    var udbA_SC_IO_OUT = ((data[0] & 0x08000000u) != 0);
                    var udbA_SC_IO_OUT_23 = ((data[0] & 0x04000000u) != 0);

                    data = CyMxS40StaModel.ExtractConfigBits(orderedConfigBits, botBlock.GetRegisterByName("SC_CFG0").Address, sizeof(uint));
                    var udbB_SC_IO_OUT = ((data[0] & 0x08000000u) != 0);
                    var udbB_SC_IO_OUT_23 = ((data[0] & 0x04000000u) != 0);

                    // Generate route pair model

                    // Get the route block
                    var routeBlk = udbPairBlk.GetBlockByName("ROUTE");
                    // Port values decoded from the route block's configuration registers with the
                    // "csr_route_" prefix. The entries set below add to or override them.
                    var constPortValues = CyMxS40StaModel.GetConstrainedPorts(orderedConfigBits, routeBlk,
                        "csr_route_");

                    // Additional fixups from constrain_udb_pairs_simplified.daltedor
                    constPortValues["cfgpin_tile_a_not_b[0]"] = !isHvb;
                    constPortValues["csr_private_pipeline_md[0]"] = false;
                    constPortValues["csr_udbif_bank_ctl_route_en[0]"] = constPortValues["csr_udbif_bank_ctl_route_en[0]"] = true;
                    constPortValues["csr_bctl_qclk_en_disable_route[0]"] = false;
                    // Additional fixups from udb_macro_sta_rules_super_template.scr

                    constPortValues["top_udb_sc_io_out_not_in[0]"] =
                        constPortValues["top_udb_sc_io_out_not_in[1]"] =
                        constPortValues["top_udb_sc_io_out_not_in[2]"] = udbA_SC_IO_OUT;
                    // Bit 3 of each side is set when either flag is set, while bits 0 to 2 follow
                    // only the first flag.
                    constPortValues["top_udb_sc_io_out_not_in[3]"] = udbA_SC_IO_OUT || udbA_SC_IO_OUT_23;

                    constPortValues["bot_udb_sc_io_out_not_in[0]"] =
                        constPortValues["bot_udb_sc_io_out_not_in[1]"] =
                        constPortValues["bot_udb_sc_io_out_not_in[2]"] = udbB_SC_IO_OUT;
                    constPortValues["bot_udb_sc_io_out_not_in[3]"] = udbB_SC_IO_OUT || udbB_SC_IO_OUT_23;
                    
                    // Scan, test and test-only clock ports are all forced to false, taking them
                    // out of the timing graph's configuration.
                    constPortValues["test_si[0]"] = false;
                    constPortValues["test_si[1]"] = false;
                    constPortValues["test_scan_enable[0]"] = false;
                    constPortValues["test_scan_mode[0]"] = false;
                    constPortValues["test_si_12[0]"] = false;
                    constPortValues["FE_OFN248_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN241_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN229_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN227_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN224_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN223_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN221_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN191_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN189_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN183_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN171_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN169_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN111_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN99_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN97_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN95_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN93_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN90_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN79_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN75_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN70_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN69_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN64_test_scan_enable[0]"] = false;
                    constPortValues["FE_OFN363_n[0]"] = false;
                    constPortValues["clk_sys_gated_test_only_clone2[0]"] = false;
                    constPortValues["clk_sys_gated_test_only_clone1[0]"] = false;
                    constPortValues["clk_sys_gated_test_only[0]"] = false;

                    // On a generation error the error is returned at once. Pairs already built
                    // stay in the array.
                    var routeGraph = udbRouteModel.GenerateGraph(constPortValues);
                    if (routeGraph.IsNotOk)
                    {
                        return routeGraph.Error;
                    }
                    // The extra edges are added before the graph is stored, so every stored pair
                    // graph contains them.
                    ApplyUdbpFixups(routeGraph.Value);
                    this.pairRouteGraphs[udbNum] = routeGraph.Value;
                }
            }

            // Generate one DSI per column per DSI row - Index by DSI row order (as 
            // expected in the model), will need to convert when looking them up
            // during model generation
            for (int i = 0; i < numDSICols; i++)
            {
                int chipOrderingDSIColumn;
                bool isHvb;
                if (devParams.UsesBottomDSIRow)
                {
                    chipOrderingDSIColumn = (numDSICols - i - 1);
                    isHvb = CyMxS40UdbArray.IsHvb(devParams, (num_udb_pairs - 1), i);
                    stat = CreateDsiGraph(udbArrayBlock, chipOrderingDSIColumn, orderedConfigBits, isHvb, dsiRouteModel, this.dsiRouteGraphs);
                    if (stat.IsNotOk) return stat;
                }
                if (devParams.UsesTopDSIRow)
                {
                    chipOrderingDSIColumn = ((2 * numDSICols) - i - 1);
                    isHvb = CyMxS40UdbArray.IsHvb(devParams, 0, i);
                    stat = CreateDsiGraph(udbArrayBlock, chipOrderingDSIColumn, orderedConfigBits, isHvb, dsiRouteModel, 
                        this.dsiRouteGraphs);
                    if (stat.IsNotOk) return stat;
                }
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Adds five fixed edges with the given delays between named nodes of a UDB-pair graph, on
        /// top of the edges generated from the model.
        /// </summary>
        private void ApplyUdbpFixups(CyVerilogStaGraph vgraph)
        {
            FixupExternalPath(vgraph, "udbpair_route_left_horz_out[39]", "FE_OFN1539_n_280[0]", 44.1e-3);
            FixupExternalPath(vgraph, "udbpair_route_right_horz_out[23]", "FE_OFN1474_n_12345[0]", 72.7e-3);
            FixupExternalPath(vgraph, "udbpair_route_left_horz_out[58]", "FE_OCPN3133_lvsN_73[0]", 247.3e-3);
            FixupExternalPath(vgraph, "udbpair_route_left_horz_out[45]", "FE_OCPN4616_n_273[0]", 257.9e-3);
            FixupExternalPath(vgraph, "top_udb_dpath_out[0]", "FE_PSBN2_top_udb_dpath_out_0[0]", 106.7e-3);
        }

        /// <summary>
        /// Looks up both named nodes and creates an edge from port1 to port2 carrying the delay.
        /// </summary>
        private void FixupExternalPath(CyVerilogStaGraph vgraph, string port1, string port2, double delay)
        {
            var g = vgraph.Graph;
            Debug.Assert(g != null, "g != null");
            var node1 = vgraph.GetNode(port1);
            var node2 = vgraph.GetNode(port2);
            g.CreateEdge(node1, node2, delay);
        }

        /// <summary>
        /// Any location type other than DSI is treated as a UDB pair. idx must follow the matching
        /// array's scheme, either the pair number or the chip-ordering DSI index.
        /// </summary>
        public CyVerilogStaGraph GetBlockModel (CyMxS40RouteModel.CalroLiaRouteLocationType type, int idx)
        {
            if (type != CyMxS40RouteModel.CalroLiaRouteLocationType.DSI)
            {
                return pairRouteGraphs[idx];
            }

            return dsiRouteGraphs[idx];
        }

        /// <summary>
        /// Builds the graph for block "DSI" + dsiIdx. The configuration-derived values use the
        /// "csr_dsi_" prefix, and fixed values override them, with cfgpin_tile_a_not_b set to the
        /// negation of isHvb.
        /// </summary>
        static CyErr CreateDsiGraph(CyBlockInst udbBlk, int dsiIdx, List<CyConfigBitsSection> orderedConfigBits, bool isHvb,
            CyVerilogModel dsiModel, CyVerilogStaGraph[] dsiRouteGraphs)
        {
            var stat = CyErr.Ok;
            var dsiBlk = udbBlk.GetBlockByName("DSI" + dsiIdx);
            var constPortValues = CyMxS40StaModel.GetConstrainedPorts(orderedConfigBits, dsiBlk,
                "csr_dsi_");
            constPortValues["cfgpin_tile_a_not_b[0]"] = !isHvb;
            constPortValues["csr_private_pipeline_md[0]"] = false;
            constPortValues["csr_udbif_bank_ctl_route_en[0]"] = true;
            constPortValues["csr_bctl_qclk_en_disable_route[0]"] = false;
            // As in the pair model, scan, test and test-only clock ports are forced to false.
            constPortValues["test_si[0]"] = false;
            constPortValues["test_si[1]"] = false;
            constPortValues["test_si[2]"] = false;
            constPortValues["test_si[3]"] = false;
            constPortValues["test_si[4]"] = false;
            constPortValues["test_scan_enable[0]"] = false;
            constPortValues["test_scan_mode[0]"] = false;
            constPortValues["test_si_33[0]"] = false;
            constPortValues["SPCASCAN_N4[0]"] = false;
            constPortValues["SPCASCAN_N6[0]"] = false;
            constPortValues["FE_OFN26_test_scan_enable[0]"] = false;
            constPortValues["FE_OFN21_test_scan_enable[0]"] = false;
            constPortValues["FE_OFN8_test_scan_enable[0]"] = false;
            constPortValues["FE_OFN4_test_scan_enable[0]"] = false;
            constPortValues["FE_OFN2_test_scan_enable[0]"] = false;
            constPortValues["FE_OFN1_test_scan_enable[0]"] = false;
            constPortValues["clk_sys_gated_test_only_clone2[0]"] = false;
            constPortValues["clk_sys_gated_test_only_clone1[0]"] = false;
            constPortValues["clk_sys_gated_test_only[0]"] = false;
            constPortValues["SPCDSCAN_N11[0]"] = false;
            var graph = dsiModel.GenerateGraph(constPortValues);
            if (graph.IsNotOk)
            {
                stat = graph.Error;
            }

            // The graph is stored under the index that also named the DSI block, which is the
            // index GetBlockModel expects for DSI locations.
            dsiRouteGraphs[dsiIdx] = graph.Value;
            return stat;

        }
    }
}
