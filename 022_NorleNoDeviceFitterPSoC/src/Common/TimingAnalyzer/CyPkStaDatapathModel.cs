/*
 * Builds the static timing graph for one mapped datapath cell. It creates nodes for the cell's
 * ports, internal registers, muxes and ALU points, then joins them with edges whose delays come
 * from the datapath and clock/reset timing tables. Generate runs a fixed order: CreatePorts,
 * BuildDpTable, ConnectOutputs, CreateStaticEdges, CreateRadEdges, CreateDynamicEdges once per
 * possible dynamic configuration, and finally CreateEdges. Some edges go straight into Graph,
 * while the rest collect in m_edges so that edges from every configuration are gathered first and
 * written to Graph at the end. The node fields are the shared state: each step reads nodes made by
 * an earlier step, so the order cannot change without leaving fields null.
 */
using System;
using System.Collections.Generic;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common.Base;
using Comp = NorleNo.Common.Db.DeviceDb.Arch.CyComp;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// Keeps every node of one datapath cell in its own field, so that the build steps can wire
    /// nodes created by earlier steps. Flags in m_config and in each dynamic configuration decide
    /// which edges exist.
    /// </summary>
    class CyPkStaDatapathModel
    {
        /// <summary>
        /// Holds source-to-target edges with delays until CreateEdges copies them into Graph. It is
        /// only allocated in BuildDpTable, so an AddEdge call before that step throws
        /// NullReferenceException.
        /// </summary>
        private CyStaAdjacencyList<CyGraphNode<CyStaNode, CyStaEdge>> m_edges;

        /// <summary>
        /// The timing component this model is built for. Every node is created against it, and its
        /// Ports and MappedComp supply the cell's port set and the mapped cell.
        /// </summary>
        private CyStaComp m_staComp;
        /// <summary>
        /// Static configuration read from the mapped cell once, in the constructor. Its flags
        /// (chaining, FIFO clocking, shift and compare selects, msb_en and others) choose which
        /// edges are added.
        /// </summary>
        private readonly CyPkStaDpStaticConfig m_config;

        /// <summary>
        /// The CHAIN_DELAY table entry. It is added to every edge that starts at a chain input node
        /// (ci, sil, sir, cmsbi, cfbi and the ce/cl/z/ff "i" nodes).
        /// </summary>
        private CyStaDelay m_chain_delay;

        // Input nodes
        CyGraphNode<CyStaNode, CyStaEdge> input_p_in, output_p_out;
        /// <summary>
        /// Edges from this node are added in CreateRadEdges, and only for fields that differ
        /// between dynamic configurations.
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> input_cs_addr;
        /// <summary>
        /// Route inputs reach the mux nodes only when a configuration selects ROUTE (or ext_crcprs
        /// for the carry-feedback mux).
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> input_route_si, input_route_ci;

        /// <summary>
        /// input_f0_ld and input_f1_ld stay null unless the port exists on m_staComp (checked in
        /// BuildDpTable). input_d0_ld and input_d1_ld are always created in CreatePorts.
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> input_f0_ld, input_f1_ld, input_d0_ld, input_d1_ld;
        /// <summary>
        /// The source of every reset edge into register outputs and status outputs. Its Kind is set
        /// to ResetInput in CreatePorts.
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> input_reset;

        // Output nodes
        CyGraphNode<CyStaNode, CyStaEdge> output_ce0_reg, output_cl0_reg, output_z0_reg, output_ff0_reg;
        /// <summary>
        /// Port nodes for the clocked (sync) status outputs. ConnectOutputs turns each enabled one
        /// into a RegisterOutput of node_dp_clk.
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> output_ce1_reg, output_cl1_reg, output_z1_reg, output_ff1_reg;
        CyGraphNode<CyStaNode, CyStaEdge> output_ov_msb_reg, output_co_msb_reg;
        CyGraphNode<CyStaNode, CyStaEdge> output_cmsb_reg;
        CyGraphNode<CyStaNode, CyStaEdge> output_so_reg;
        CyGraphNode<CyStaNode, CyStaEdge> output_f0_bus_stat_reg, output_f0_blk_stat_reg;
        CyGraphNode<CyStaNode, CyStaEdge> output_f1_bus_stat_reg, output_f1_blk_stat_reg;

        /// <summary>
        /// Port nodes for the combinatorial status outputs. When enabled, each gets a single delay
        /// edge from its internal node.
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> output_ce0_comb, output_cl0_comb, output_z0_comb, output_ff0_comb;
        CyGraphNode<CyStaNode, CyStaEdge> output_ce1_comb, output_cl1_comb, output_z1_comb, output_ff1_comb;
        CyGraphNode<CyStaNode, CyStaEdge> output_ov_msb_comb, output_co_msb_comb;
        CyGraphNode<CyStaNode, CyStaEdge> output_cmsb_comb;
        CyGraphNode<CyStaNode, CyStaEdge> output_so_comb;
        CyGraphNode<CyStaNode, CyStaEdge> output_f0_bus_stat_comb, output_f0_blk_stat_comb;
        CyGraphNode<CyStaNode, CyStaEdge> output_f1_bus_stat_comb, output_f1_blk_stat_comb;

        // Internal nodes
        CyGraphNode<CyStaNode, CyStaEdge> node_ce0, node_ce0i, node_ce0_ch;
        /// <summary>
        /// In each group, the plain node is the internal signal, the "i" node is the chain input
        /// and the "_ch" node is the chain output. Compare and flag sources drive both the internal
        /// node and the "_ch" node with the same delay.
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> node_cl0, node_cl0i, node_cl0_ch;
        CyGraphNode<CyStaNode, CyStaEdge> node_ce1, node_ce1i, node_ce1_ch;
        CyGraphNode<CyStaNode, CyStaEdge> node_cl1, node_cl1i, node_cl1_ch;
        CyGraphNode<CyStaNode, CyStaEdge> node_z0, node_z0i, node_z0_ch;
        CyGraphNode<CyStaNode, CyStaEdge> node_ff0, node_ff0i, node_ff0_ch;
        CyGraphNode<CyStaNode, CyStaEdge> node_z1, node_z1i, node_z1_ch;
        CyGraphNode<CyStaNode, CyStaEdge> node_ff1, node_ff1i, node_ff1_ch;
        /// <summary>
        /// Register inputs for the two accumulators. Their setup is zero because setup is added
        /// into the incoming edge delays instead (for example ALU_A0 plus A0_SETUP).
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> node_regd_a0, node_regd_a1;
        /// <summary>
        /// Register outputs clocked by node_dp_clk with a CLK_REGQ clock edge. Only a0, a1, co, sol
        /// and sor also get a RESET_REGQ edge; d0 and d1 get none.
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> node_regq_a0, node_regq_a1;
        CyGraphNode<CyStaNode, CyStaEdge> node_regq_d0, node_regq_d1;
        /// <summary>
        /// Registered carry and shift outputs feed the carry-in and shift-in muxes when CiSel or
        /// SiSel is REGISTERED.
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> node_regq_co, node_regq_sol, node_regq_sor;
        /// <summary>
        /// Common sink for the function result and the shifter. It feeds the accumulator and FIFO
        /// register inputs.
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> node_aluout;
        CyGraphNode<CyStaNode, CyStaEdge> node_co, node_co_ch;
        CyGraphNode<CyStaNode, CyStaEdge> node_ov;
        CyGraphNode<CyStaNode, CyStaEdge> node_sor, node_sor_ch;
        CyGraphNode<CyStaNode, CyStaEdge> node_sol, node_sol_ch;
        /// <summary>
        /// cfbi is a chain input into the carry-feedback mux; cfbo is that mux's chain output.
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> node_cfbo, node_cfbi;
        CyGraphNode<CyStaNode, CyStaEdge> node_cmsbi;
        CyGraphNode<CyStaNode, CyStaEdge> node_ci, node_sil, node_sir;
        CyGraphNode<CyStaNode, CyStaEdge> node_cmsb, node_cmsbo;
        /// <summary>
        /// Internal mux points. Their inputs depend on configuration flags and on each dynamic
        /// configuration.
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> node_cfb_mux, node_ci_mux, node_si_mux;
        /// <summary>
        /// ALU operand path: srca and srcb merge at alusrc, which feeds funcout with a delay chosen
        /// by the function.
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> node_srca, node_srcb, node_alusrc, node_funcout;
        /// <summary>
        /// node_dp_clk clocks the datapath registers and sync outputs. node_clk_bus is the bus
        /// clock, used for fast FIFO clocking and for the combinatorial FIFO status outputs.
        /// </summary>
        CyGraphNode<CyStaNode, CyStaEdge> node_clk_bus, node_dp_clk;

        /// <summary>
        /// Set once in the constructor by casting staComp.MappedComp. A component with another
        /// mapped type throws InvalidCastException there.
        /// </summary>
        private CyPkDatapathCell Dp
        {
            get; set;
        }
        private CyPkCompDefDatapathCell CompDef
        {
            // Recast on every read, so Dp must be set first; CompDef supplies the port definitions
            // (names) used to look up ports and signals.
            get { return (CyPkCompDefDatapathCell) Dp.CompDef; }
        }

        /// <summary>
        /// The graph that receives every node and edge made here. The caller owns it and passes it
        /// to the constructor.
        /// </summary>
        private CyStaGraph Graph { get; set; }
        /// <summary>
        /// Datapath delay table. Every read uses the indexer, so each parameter a build step
        /// touches must be present; with a Dictionary a missing key throws KeyNotFoundException.
        /// </summary>
        private IDictionary<CyPkDpParam, CyStaDelay> Timing { get; set; }
        /// <summary>
        /// Clock/reset delays, used only to build the datapath clock node in CreatePorts.
        /// </summary>
        private IDictionary<CyPkClkRstParam,CyStaDelay> CrParam { get; set; }

        /// <summary>
        /// Only stores the inputs and reads the static configuration; no nodes exist until Generate
        /// runs.
        /// </summary>
        public CyPkStaDatapathModel(IDictionary<CyPkDpParam, CyStaDelay> dpParam, 
            IDictionary<CyPkClkRstParam,CyStaDelay> crParam, 
            CyStaGraph graph, CyStaComp staComp)
        {
            Timing = dpParam;
            CrParam = crParam;
            // Read eagerly, so the table must hold CHAIN_DELAY even for cells that use no
            // chaining.
            m_chain_delay = Timing[CyPkDpParam.CHAIN_DELAY];
            m_staComp = staComp;
            Dp = (CyPkDatapathCell)staComp.MappedComp;
            Graph = graph;
            // Must follow the assignment of Dp, because the configuration is read from the mapped
            // cell.
            m_config = new CyPkStaDpStaticConfig(Dp);
        }


        /// <summary>
        /// Creates a node for each named port of the cell and records every port name in portMap. A
        /// name mapped to null has no node from this method: clocks come from CreateUdbClock,
        /// "busclk" and the FIFO load ports are handled in BuildDpTable, and chain in/out are
        /// covered by the individual chain ports. The finished map is passed to
        /// CyStaModel.CreatePortNodes.
        /// </summary>
        protected void CreatePorts()
        {
            IDictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> portMap
                = new Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>>();

            CyPkCompDefDatapathCell cd = CompDef;
            // The datapath clock combines the clock port and the clock-enable port. The result is
            // the clock for all datapath registers created later.
            node_dp_clk = CyPkStaModel.CreateUdbClock(CrParam, Graph, m_staComp, 
                m_staComp.GetPort(cd.Clock.Name), m_staComp.GetPort(cd.ClkEnable.Name));
            portMap[cd.Clock.Name] = null;
            portMap["busclk"] = null;
            portMap[cd.ClkEnable.Name] = null;

            // Created before the register outputs that BuildDpTable and the output connectors wire
            // to it. Its Kind is overwritten right after creation.
            input_reset = CreateInternalPortNode(cd.Reset.Name, portMap);
            input_reset.Data.Kind = CyStaNodeKind.ResetInput;

            input_p_in = CreateInternalPortNode(cd.PIn.Name, portMap);
            output_p_out = CreateInternalPortNode(cd.POut.Name, portMap);
            input_cs_addr = CreateInternalPortNode(cd.CSAddr.Name, portMap);
            input_route_si = CreateInternalPortNode(cd.RouteSi.Name, portMap);
            input_route_ci = CreateInternalPortNode(cd.RouteCi.Name, portMap);
            // F0_LD, F1_LD are not guaranteed to exist.
            portMap[cd.F0Load.Name] = null;
            portMap[cd.F1Load.Name] = null;
            // Unlike the FIFO loads, the D0/D1 loads are always given nodes, because
            // CreateStaticEdges wires them unconditionally.
            input_d0_ld = CreateInternalPortNode(cd.D0Load.Name, portMap);
            input_d1_ld = CreateInternalPortNode(cd.D1Load.Name, portMap);
            // Clocked outputs are created as register nodes with zero setup and hold.
            // ConnectOutputs later sets their Kind and clock only when the signal is used.
            output_ce0_reg = CreateInternalPortRegNode(cd.ce0Reg.Name, portMap, 0.0, 0.0);
            output_cl0_reg = CreateInternalPortRegNode(cd.cl0Reg.Name, portMap, 0.0, 0.0);
            output_z0_reg = CreateInternalPortRegNode(cd.z0Reg.Name, portMap, 0.0, 0.0);
            output_ff0_reg = CreateInternalPortRegNode(cd.ff0Reg.Name, portMap, 0.0, 0.0);
            output_ce1_reg = CreateInternalPortRegNode(cd.ce1Reg.Name, portMap, 0.0, 0.0);
            output_cl1_reg = CreateInternalPortRegNode(cd.cl1Reg.Name, portMap, 0.0, 0.0);
            output_z1_reg = CreateInternalPortRegNode(cd.z1Reg.Name, portMap, 0.0, 0.0);
            output_ff1_reg = CreateInternalPortRegNode(cd.ff1Reg.Name, portMap, 0.0, 0.0);
            output_ov_msb_reg = CreateInternalPortRegNode(cd.ovMsbReg.Name, portMap, 0.0, 0.0);
            output_co_msb_reg = CreateInternalPortRegNode(cd.coMsbReg.Name, portMap, 0.0, 0.0);
            output_cmsb_reg = CreateInternalPortRegNode(cd.cMsbReg.Name, portMap, 0.0, 0.0);
            output_so_reg = CreateInternalPortRegNode(cd.soReg.Name, portMap, 0.0, 0.0);
            output_f0_bus_stat_reg = CreateInternalPortRegNode(cd.f0BusStatReg.Name, portMap, 0.0, 0.0);
            output_f0_blk_stat_reg = CreateInternalPortRegNode(cd.f0BlkStatReg.Name, portMap, 0.0, 0.0);
            output_f1_bus_stat_reg = CreateInternalPortRegNode(cd.f1BusStatReg.Name, portMap, 0.0, 0.0);
            output_f1_blk_stat_reg = CreateInternalPortRegNode(cd.f1BlkStatReg.Name, portMap, 0.0, 0.0);
            // Combinatorial outputs are plain nodes, reached by a single delay edge from their
            // internal source.
            output_ce0_comb = CreateInternalPortNode(cd.ce0Comb.Name, portMap);
            output_cl0_comb = CreateInternalPortNode(cd.cl0Comb.Name, portMap);
            output_z0_comb = CreateInternalPortNode(cd.z0Comb.Name, portMap);
            output_ff0_comb = CreateInternalPortNode(cd.ff0Comb.Name, portMap);
            output_ce1_comb = CreateInternalPortNode(cd.ce1Comb.Name, portMap);
            output_cl1_comb = CreateInternalPortNode(cd.cl1Comb.Name, portMap);
            output_z1_comb = CreateInternalPortNode(cd.z1Comb.Name, portMap);
            output_ff1_comb = CreateInternalPortNode(cd.ff1Comb.Name, portMap);
            output_ov_msb_comb = CreateInternalPortNode(cd.ovMsbComb.Name, portMap);
            output_co_msb_comb = CreateInternalPortNode(cd.coMsbComb.Name, portMap);
            output_cmsb_comb = CreateInternalPortNode(cd.cMsbComb.Name, portMap);
            output_so_comb = CreateInternalPortNode(cd.soComb.Name, portMap);
            // The FIFO status "comb" outputs are also register nodes, because ConnectBusStat and
            // ConnectBlkStat give every status output a clock edge, even in the non-sync case.
            output_f0_bus_stat_comb = CreateInternalPortRegNode(cd.f0BusStatComb.Name, portMap, 0.0, 0.0);
            output_f0_blk_stat_comb = CreateInternalPortRegNode(cd.f0BlkStatComb.Name, portMap, 0.0, 0.0);
            output_f1_bus_stat_comb = CreateInternalPortRegNode(cd.f1BusStatComb.Name, portMap, 0.0, 0.0);
            output_f1_blk_stat_comb = CreateInternalPortRegNode(cd.f1BlkStatComb.Name, portMap, 0.0, 0.0);

            // These are optional.
            portMap[cd.ChainIn.Name] = null;
            portMap[cd.ChainOut.Name] = null;

            // Chain ports use the internal signal names rather than definition names. Inputs are
            // marked MsbInput and outputs MsbOutput; every edge leaving an MsbInput node adds
            // m_chain_delay.
            node_cmsbi = CreateChainPort("cmsbi", CyStaNodeKind.MsbInput, portMap);
            node_cfbi = CreateChainPort("cfbi", CyStaNodeKind.MsbInput, portMap);
            node_ci = CreateChainPort("ci", CyStaNodeKind.MsbInput, portMap);    
            node_sir = CreateChainPort("sir", CyStaNodeKind.MsbInput, portMap);    
            node_sil = CreateChainPort("sil", CyStaNodeKind.MsbInput, portMap);    
            node_cfbo = CreateChainPort("cfbo", CyStaNodeKind.MsbOutput, portMap);    
            node_ce1_ch = CreateChainPort("ce1", CyStaNodeKind.MsbOutput, portMap);    
            node_cl1_ch = CreateChainPort("cl1", CyStaNodeKind.MsbOutput, portMap);    
            node_cmsbo = CreateChainPort("cmsbo", CyStaNodeKind.MsbOutput, portMap);    
            node_sol_ch = CreateChainPort("sol_msb", CyStaNodeKind.MsbOutput, portMap); 
            node_sor_ch = CreateChainPort("sor", CyStaNodeKind.MsbOutput, portMap);    

            node_ce0i = CreateChainPort("ce0i", CyStaNodeKind.MsbInput, portMap);    
            node_cl0i = CreateChainPort("cl0i", CyStaNodeKind.MsbInput, portMap);    
            node_ce1i = CreateChainPort("ce1i", CyStaNodeKind.MsbInput, portMap);    
            node_cl1i = CreateChainPort("cl1i", CyStaNodeKind.MsbInput, portMap);    
            node_ce0_ch = CreateChainPort("ce0", CyStaNodeKind.MsbOutput, portMap);    
            node_cl0_ch = CreateChainPort("cl0", CyStaNodeKind.MsbOutput, portMap);    
            node_z0i = CreateChainPort("z0i", CyStaNodeKind.MsbInput, portMap);    
            node_ff0i = CreateChainPort("ff0i", CyStaNodeKind.MsbInput, portMap);    
            node_z1i = CreateChainPort("z1i", CyStaNodeKind.MsbInput, portMap);    
            node_ff1i = CreateChainPort("ff1i", CyStaNodeKind.MsbInput, portMap);    
            node_z0_ch = CreateChainPort("z0", CyStaNodeKind.MsbOutput, portMap);    
            node_ff0_ch = CreateChainPort("ff0", CyStaNodeKind.MsbOutput, portMap);    
            node_z1_ch = CreateChainPort("z1", CyStaNodeKind.MsbOutput, portMap);    
            node_ff1_ch = CreateChainPort("ff1", CyStaNodeKind.MsbOutput, portMap);    
            node_co_ch = CreateChainPort("co_msb", CyStaNodeKind.MsbOutput, portMap);
            // Runs last, so that it sees every name recorded above, including the null entries.
            CyStaModel.CreatePortNodes(Graph, portMap, m_staComp);
        }

        /// <summary>
        /// Creates the port node like any internal port, then overrides its Kind with the given
        /// chain kind.
        /// </summary>
        private CyGraphNode<CyStaNode, CyStaEdge> CreateChainPort(string portName, 
            CyStaNodeKind kind, IDictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> portMap)
        {
            var port = CreateInternalPortNode(portName, portMap);
            port.Data.Kind = kind;
            return port;
        }

        /// <summary>
        /// Thin wrapper that supplies Graph and m_staComp; each created node is also recorded in
        /// portMap under its name.
        /// </summary>
        private CyGraphNode<CyStaNode, CyStaEdge> CreateInternalPortNode(string name, 
            IDictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> portMap)
        {
            return CyStaModel.CreateInternalPortNode(Graph, m_staComp, name, portMap);
        }

        /// <summary>
        /// Like CreateInternalPortNode but makes a register node with fixed setup and hold. Every
        /// call here passes 0.0 for both.
        /// </summary>
        private CyGraphNode<CyStaNode, CyStaEdge> CreateInternalPortRegNode(string name, 
            IDictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> portMap,
            double setup, double hold)
        {
            return CyStaModel.CreateInternalPortRegNode(Graph, m_staComp, name, portMap, setup, hold);
        }

        /// <summary>
        /// Creates the clock nodes, the optional FIFO load inputs and every internal datapath node,
        /// and allocates m_edges. It must follow CreatePorts, because it needs node_dp_clk and
        /// input_reset, and precede every step that adds edges.
        /// </summary>
        protected void BuildDpTable()
        {
            var busClock = m_staComp.GetPort("busclk");
            // Uses the real "busclk" port of the component; CreatePorts left it unmapped so that
            // it is created only here.
            node_clk_bus = Graph.CreateNode(m_staComp, busClock, "." + busClock.Name);
            node_clk_bus.Data.Kind = CyStaNodeKind.Clock;
            // FIFO clocks are register nodes with no port and no clock of their own, marked as
            // clocks. Their only source edge is chosen by fifo_fast below.
            var fifo0_clk = Graph.CreateRegNode(m_staComp, null,
                ".fifo0_clk", null, false, 0.0, 0.0);
            fifo0_clk.Data.Kind = CyStaNodeKind.Clock;
            fifo0_clk.Data.IsClockInverted = m_config.f0_ck_inv;
            var fifo1_clk = Graph.CreateRegNode(m_staComp, null,
                ".fifo1_clk", null, false, 0.0, 0.0);
            fifo1_clk.Data.Kind = CyStaNodeKind.Clock;
            fifo1_clk.Data.IsClockInverted = m_config.f1_ck_inv;
            // With fifo_fast, the FIFO clocks hang off the bus clock and keep the configured
            // inversion. Otherwise they follow the datapath clock, and the XOR combines both
            // inversions; for example f0_ck_inv true and an inverted datapath clock gives not
            // inverted.
            if (m_config.fifo_fast)
            {
                Graph.CreateEdge(node_clk_bus, fifo0_clk, 0.0);
                Graph.CreateEdge(node_clk_bus, fifo1_clk, 0.0);
            }
            else
            {
                Graph.CreateEdge(node_dp_clk, fifo0_clk, 0.0);
                Graph.CreateEdge(node_dp_clk, fifo1_clk, 0.0);
                fifo0_clk.Data.IsClockInverted ^= node_dp_clk.Data.IsClockInverted;
                fifo1_clk.Data.IsClockInverted ^= node_dp_clk.Data.IsClockInverted;
            }

            CyPkCompDefDatapathCell cd = CompDef;
            CyStaPort p;
            // The F0 load port may be missing. In that case input_f0_ld stays null and no FIFO-0
            // load setup check is built. Setup uses only the Late part of the delay, and hold is
            // 0.
            if (m_staComp.Ports.TryGetValue(cd.F0Load.Name, out p))
            {
                input_f0_ld = Graph.CreateNode(m_staComp, p, "." + p.Name);
                var f0_ld = CreateRegInput("f0_ld", fifo0_clk, 
                    Timing[CyPkDpParam.F0_LD_SETUP].Late, 0.0);
                Graph.CreateEdge(input_f0_ld, f0_ld, Timing[CyPkDpParam.F0_LD_DELAY]);
            }
            // Same optional handling for the FIFO-1 load, clocked by the FIFO-1 clock instead.
            if (m_staComp.Ports.TryGetValue(cd.F1Load.Name, out p))
            {
                input_f1_ld = Graph.CreateNode(m_staComp, p, "." + p.Name);
                var f1_ld = CreateRegInput("f1_ld", fifo1_clk, 
                    Timing[CyPkDpParam.F1_LD_SETUP].Late, 0.0);
                Graph.CreateEdge(input_f1_ld, f1_ld, Timing[CyPkDpParam.F1_LD_DELAY]);
            }

            // From here on, AddEdge calls are valid.
            m_edges = new CyStaAdjacencyList<CyGraphNode<CyStaNode, CyStaEdge>>();

            // Created before the register outputs; the shifter sinks (node_sol, node_sor) get
            // their inputs only from dynamic edges.
            node_sol = Graph.CreateNode(m_staComp, ".sol");

            var dpParam = Timing;
            var regqDelay = dpParam[CyPkDpParam.RESET_REGQ];
            var clkDelay = dpParam[CyPkDpParam.CLK_REGQ];
            // Accumulator outputs get a clock edge of CLK_REGQ and a reset edge of RESET_REGQ;
            // passing null reset for d0/d1 makes CreateRegOutput skip the reset edge.
            node_regq_a0 = CreateRegOutput(".regq_a0", node_dp_clk, clkDelay, input_reset, regqDelay);
            node_regq_a1 = CreateRegOutput(".regq_a1", node_dp_clk, clkDelay, input_reset, regqDelay);
            node_regq_d0 = CreateRegOutput(".regq_d0", node_dp_clk, clkDelay, null, null);
            node_regq_d1 = CreateRegOutput(".regq_d1", node_dp_clk, clkDelay, null, null);

            node_cfb_mux = Graph.CreateNode(m_staComp, ".cfb_mux");
            node_ci_mux = Graph.CreateNode(m_staComp, ".ci_mux");
            node_si_mux = Graph.CreateNode(m_staComp, ".si_mux");

            // Registered carry and shift outputs, which are later read back into the carry-in and
            // shift-in muxes.
            node_regq_co = CreateRegOutput(".co_q", node_dp_clk, clkDelay, input_reset, regqDelay);
            node_regq_sol = CreateRegOutput(".sol_q", node_dp_clk, clkDelay, input_reset, regqDelay);
            node_regq_sor = CreateRegOutput(".sor_q", node_dp_clk, clkDelay, input_reset, regqDelay);

            node_aluout = Graph.CreateNode(m_staComp, ".aluout");
            node_srca = Graph.CreateNode(m_staComp, ".srca");
            node_srcb = Graph.CreateNode(m_staComp, ".srcb");
            node_alusrc = Graph.CreateNode(m_staComp, ".alusrc");

            node_funcout = Graph.CreateNode(m_staComp, ".funcout");

            // Zero setup and hold: the accumulator setup time is added to each edge entering these
            // nodes instead.
            node_regd_a0 = CreateRegInput(".regd_a0", node_dp_clk, 0, 0);
            node_regd_a1 = CreateRegInput(".regd_a1", node_dp_clk, 0, 0);

            // Internal result nodes. Static and dynamic edges are attached to them later, and
            // ConnectOutputs links them to the output ports.
            node_cmsb = Graph.CreateNode(m_staComp, ".cmsb_internal");
            node_sor = Graph.CreateNode(m_staComp, ".sor_internal");

            node_ce1 = Graph.CreateNode(m_staComp, ".ce1_internal");
            node_cl1 = Graph.CreateNode(m_staComp, ".cl1_internal");
            node_co = Graph.CreateNode(m_staComp, ".co_internal");

            node_ce0 = Graph.CreateNode(m_staComp, ".ce0_internal");
            node_cl0 = Graph.CreateNode(m_staComp, ".cl0_internal");
            node_z0 = Graph.CreateNode(m_staComp, ".z0_internal");
            node_ff0 = Graph.CreateNode(m_staComp, ".ff0_internal");

            node_z1 = Graph.CreateNode(m_staComp, ".z1_internal");
            node_ff1 = Graph.CreateNode(m_staComp, ".ff1_internal");
            node_ov = Graph.CreateNode(m_staComp, ".ov_internal");
        }

        /// <summary>
        /// Wires each status signal to its clocked and combinatorial output port. An output is
        /// connected only when Dp.GetSignal returns a signal for that port definition; the FIFO
        /// status outputs are connected without that check.
        /// </summary>
        protected void ConnectOutputs()
        {
            CyPkCompDefDatapathCell cd = CompDef;
            var dpParam = Timing;

            // Clocked Outputs
            ConnectOutput("ce0", true, node_ce0, output_ce0_reg,
                null != Dp.GetSignal(cd.ce0Reg),
                dpParam[CyPkDpParam.CE0_TO_OUTREGD], dpParam[CyPkDpParam.CE0_TO_OUT]);
            ConnectOutput("cl0", true, node_cl0, output_cl0_reg,
                null != Dp.GetSignal(cd.cl0Reg),
                dpParam[CyPkDpParam.CL0_TO_OUTREGD], dpParam[CyPkDpParam.CL0_TO_OUT]);
            ConnectOutput("z0", true, node_z0, output_z0_reg,
                null != Dp.GetSignal(cd.z0Reg),
                dpParam[CyPkDpParam.Z0_TO_OUTREGD], dpParam[CyPkDpParam.Z0_TO_OUT]);
            ConnectOutput("ff0", true, node_ff0, output_ff0_reg,
                null != Dp.GetSignal(cd.ff0Reg),
                dpParam[CyPkDpParam.FF0_TO_OUTREGD], dpParam[CyPkDpParam.FF0_TO_OUT]);
            ConnectOutput("ce1", true, node_ce1, output_ce1_reg,
                null != Dp.GetSignal(cd.ce1Reg),
                dpParam[CyPkDpParam.CE1_TO_OUTREGD], dpParam[CyPkDpParam.CE1_TO_OUT]);
            ConnectOutput("cl1", true, node_cl1, output_cl1_reg,
                null != Dp.GetSignal(cd.cl1Reg),
                dpParam[CyPkDpParam.CL1_TO_OUTREGD], dpParam[CyPkDpParam.CL1_TO_OUT]);
            ConnectOutput("z1", true, node_z1, output_z1_reg,
                null != Dp.GetSignal(cd.z1Reg),
                dpParam[CyPkDpParam.Z1_TO_OUTREGD], dpParam[CyPkDpParam.Z1_TO_OUT]);
            ConnectOutput("ff1", true, node_ff1, output_ff1_reg,
                null != Dp.GetSignal(cd.ff1Reg),
                dpParam[CyPkDpParam.FF1_TO_OUTREGD], dpParam[CyPkDpParam.FF1_TO_OUT]);
            // Overflow is the only output whose register-path delay is a sum: OV_OUTREGD plus
            // OV_OUTREGD_SETUP.
            ConnectOutput("ov_msb", true, node_ov, output_ov_msb_reg,
                null != Dp.GetSignal(cd.ovMsbReg),
                dpParam[CyPkDpParam.OV_OUTREGD].Add(dpParam[CyPkDpParam.OV_OUTREGD_SETUP]), 
                dpParam[CyPkDpParam.OV_OUT]);
            ConnectOutput("co_msb", true, node_co, output_co_msb_reg,
                null != Dp.GetSignal(cd.coMsbReg),
                dpParam[CyPkDpParam.CO_OUTREGD], dpParam[CyPkDpParam.CO_OUT]);
            ConnectOutput("cmsb", true, node_cmsb, output_cmsb_reg,
                null != Dp.GetSignal(cd.cMsbReg),
                dpParam[CyPkDpParam.CMSB_OUTREGD], dpParam[CyPkDpParam.CMSB_OUT]);

            // Combinatorial Outputs
            ConnectOutput("ce0", false, node_ce0, output_ce0_comb,
                null != Dp.GetSignal(cd.ce0Comb),
                dpParam[CyPkDpParam.CE0_TO_OUTREGD], dpParam[CyPkDpParam.CE0_TO_OUT]);
            ConnectOutput("cl0", false, node_cl0, output_cl0_comb,
                null != Dp.GetSignal(cd.cl0Comb),
                dpParam[CyPkDpParam.CL0_TO_OUTREGD], dpParam[CyPkDpParam.CL0_TO_OUT]);
            ConnectOutput("z0", false, node_z0, output_z0_comb,
                null != Dp.GetSignal(cd.z0Comb),
                dpParam[CyPkDpParam.Z0_TO_OUTREGD], dpParam[CyPkDpParam.Z0_TO_OUT]);
            ConnectOutput("ff0", false, node_ff0, output_ff0_comb,
                null != Dp.GetSignal(cd.ff0Comb),
                dpParam[CyPkDpParam.FF0_TO_OUTREGD], dpParam[CyPkDpParam.FF0_TO_OUT]);
            ConnectOutput("ce1", false, node_ce1, output_ce1_comb,
                null != Dp.GetSignal(cd.ce1Comb),
                dpParam[CyPkDpParam.CE0_TO_OUTREGD], dpParam[CyPkDpParam.CE0_TO_OUT]);
            ConnectOutput("cl1", false, node_cl1, output_cl1_comb,
                null != Dp.GetSignal(cd.cl1Comb),
                dpParam[CyPkDpParam.CL0_TO_OUTREGD], dpParam[CyPkDpParam.CL0_TO_OUT]);
            ConnectOutput("z1", false, node_z1, output_z1_comb,
                null != Dp.GetSignal(cd.z1Comb),
                dpParam[CyPkDpParam.Z1_TO_OUTREGD], dpParam[CyPkDpParam.Z1_TO_OUT]);
            ConnectOutput("ff1", false, node_ff1, output_ff1_comb,
                null != Dp.GetSignal(cd.ff1Comb),
                dpParam[CyPkDpParam.FF1_TO_OUTREGD], dpParam[CyPkDpParam.FF1_TO_OUT]);
            ConnectOutput("ov_msb", false, node_ov, output_ov_msb_comb,
                null != Dp.GetSignal(cd.ovMsbComb),
                dpParam[CyPkDpParam.OV_OUTREGD].Add(
                dpParam[CyPkDpParam.OV_OUTREGD_SETUP]), dpParam[CyPkDpParam.OV_OUT]);
            ConnectOutput("co_msb", false, node_co, output_co_msb_comb,
                null != Dp.GetSignal(cd.coMsbComb),
                dpParam[CyPkDpParam.CO_OUTREGD], dpParam[CyPkDpParam.CO_OUT]);
            ConnectOutput("cmsb", false, node_cmsb, output_cmsb_comb,
                null != Dp.GetSignal(cd.cMsbComb),
                dpParam[CyPkDpParam.CMSB_OUTREGD], dpParam[CyPkDpParam.CMSB_OUT]);

            // shift_sel picks which shifter output drives "so", together with the matching pair of
            // delays. Both the clocked and the comb "so" outputs use the same choice.
            var so_source = m_config.shift_sel ? node_sor : node_sol;
            CyPkDpParam so_param = m_config.shift_sel ? CyPkDpParam.SOR_SO : CyPkDpParam.SOL_SO;
            CyPkDpParam so_to_out_param = m_config.shift_sel ? CyPkDpParam.SOR_SO_TO_OUT : CyPkDpParam.SOL_SO_TO_OUT;
            ConnectOutput("so", true, so_source, output_so_reg,
                null != Dp.GetSignal(cd.soReg),
                dpParam[so_param], dpParam[so_to_out_param]);
            ConnectOutput("so", false, so_source, output_so_comb,
                null != Dp.GetSignal(cd.soComb),
                dpParam[so_param], dpParam[so_to_out_param]);

            // Status outputs are wired whether or not their signals are used; the sync flag only
            // selects the clock and delay model.
            ConnectBusStat(true, output_f0_bus_stat_reg);
            ConnectBusStat(true, output_f1_bus_stat_reg);
            ConnectBlkStat(true, output_f0_blk_stat_reg);
            ConnectBlkStat(true, output_f1_blk_stat_reg);
            ConnectBusStat(false, output_f0_bus_stat_comb);
            ConnectBusStat(false, output_f1_bus_stat_comb);
            ConnectBlkStat(false, output_f0_blk_stat_comb);
            ConnectBlkStat(false, output_f1_blk_stat_comb);
        }

        /// <summary>
        /// Returns the sync register input node for a used sync output, and null otherwise; the
        /// callers here ignore the result. An unused output gets no edges at all, so its port node
        /// stays unconnected.
        /// </summary>
        private CyGraphNode<CyStaNode, CyStaEdge>  ConnectOutput(string name, bool sync, 
            CyGraphNode<CyStaNode, CyStaEdge>  input, CyGraphNode<CyStaNode, CyStaEdge>  output,
            bool enabled, CyStaDelay regDelay, CyStaDelay combDelay)
        {
            var dpParam = Timing;
            // if (enabled), all of these outputs initialize to zero.
            // on reset, they get cleared to zero.
                
            if (enabled)
            {
                if (sync)
                {
                    // through output sync register, with sync register reset
                    var regInput = Graph.CreateRegNode(m_staComp, null, ".sync_" + name, node_dp_clk, 
                        false, dpParam[CyPkDpParam.OUTSYNC_SETUP].Late, 0.0);
                    regInput.Data.Kind = CyStaNodeKind.RegisterInput;
                    // The path from the internal node ends at this register, so no direct edge
                    // from input to the output port is made.
                    Graph.CreateEdge(input, regInput, regDelay);

                    // The output port becomes the register's Q side, timed from the datapath clock
                    // by REGQ_REGOUT.
                    output.Data.Kind = CyStaNodeKind.RegisterOutput;
                    output.Data.AssociatedClock = node_dp_clk;
                    Graph.CreateEdge(node_dp_clk, output, dpParam[CyPkDpParam.REGQ_REGOUT]);
                    // The reset path is RESET_REGQ plus REGQ_REGOUT, matching the clock path that
                    // also ends in REGQ_REGOUT.
                    Graph.CreateEdge(input_reset, output, 
                        dpParam[CyPkDpParam.RESET_REGQ].Add(dpParam[CyPkDpParam.REGQ_REGOUT]));

                    return regInput;
                }
                else
                {
                    // Comb path: a single edge with the combinatorial delay, and no register.
                    Graph.CreateEdge(input, output, combDelay);
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Always makes the output a RegisterOutput. Sync mode clocks it from the datapath clock
        /// with CLK_REGQ plus REGQ_REGOUT; otherwise it is clocked from the bus clock with
        /// FIFO_BUS_OUT. Each reset edge is RESET_REGQ plus the same final delay.
        /// </summary>
        private void ConnectBusStat(bool sync, CyGraphNode<CyStaNode, CyStaEdge>  output)
        {
            var dpParam = Timing;
            if (sync)
            {
                output.Data.Kind = CyStaNodeKind.RegisterOutput;
                output.Data.AssociatedClock = node_dp_clk;
                Graph.CreateEdge(node_dp_clk, output, dpParam[CyPkDpParam.CLK_REGQ].Add(dpParam[CyPkDpParam.REGQ_REGOUT]));
                Graph.CreateEdge(input_reset, output, 
                    dpParam[CyPkDpParam.RESET_REGQ].Add(dpParam[CyPkDpParam.REGQ_REGOUT]));
            }
            else
            {
                output.Data.Kind = CyStaNodeKind.RegisterOutput;
                output.Data.AssociatedClock = node_clk_bus;
                Graph.CreateEdge(node_clk_bus, output, dpParam[CyPkDpParam.FIFO_BUS_OUT]);
                Graph.CreateEdge(input_reset, output, 
                    dpParam[CyPkDpParam.RESET_REGQ].Add(dpParam[CyPkDpParam.FIFO_BUS_OUT]));
            }
        }

        /// <summary>
        /// Sync mode uses only REGQ_REGOUT from the datapath clock. Comb mode depends on FIFO
        /// clocking: fifo_async or fifo_addsync select the datapath clock with FIFO_SYNC_OUT, and
        /// otherwise the bus clock with FIFO_BLK_OUT is used.
        /// </summary>
        private void ConnectBlkStat(bool sync, CyGraphNode<CyStaNode, CyStaEdge>  output)
        {
            var dpParam = Timing;
            if (sync)
            {
                output.Data.Kind = CyStaNodeKind.RegisterOutput;
                output.Data.AssociatedClock = node_dp_clk;
                Graph.CreateEdge(node_dp_clk, output, dpParam[CyPkDpParam.REGQ_REGOUT]);
                Graph.CreateEdge(input_reset, output,
                    dpParam[CyPkDpParam.RESET_REGQ].Add(dpParam[CyPkDpParam.REGQ_REGOUT]));
            }
            else
            {
                if (m_config.fifo_async || m_config.fifo_addsync)
                {
                    output.Data.Kind = CyStaNodeKind.RegisterOutput;
                    output.Data.AssociatedClock = node_dp_clk;
                    Graph.CreateEdge(node_dp_clk, output, dpParam[CyPkDpParam.FIFO_SYNC_OUT]);
                    Graph.CreateEdge(input_reset, output,
                        dpParam[CyPkDpParam.RESET_REGQ].Add(dpParam[CyPkDpParam.FIFO_SYNC_OUT]));
                }
                else
                {
                    output.Data.Kind = CyStaNodeKind.RegisterOutput;
                    output.Data.AssociatedClock = node_clk_bus;
                    Graph.CreateEdge(node_clk_bus, output, dpParam[CyPkDpParam.FIFO_BLK_OUT]);
                    Graph.CreateEdge(input_reset, output,
                        dpParam[CyPkDpParam.RESET_REGQ].Add(dpParam[CyPkDpParam.FIFO_BLK_OUT]));
                }
            }
        }

        /// <summary>
        /// Public entry point that runs every build step in the order the shared node fields
        /// require. RAD edges are built from the whole configuration list before the
        /// per-configuration edges. Every m_edges entry is written to Graph only by the final
        /// CreateEdges.
        /// </summary>
        public void Generate()
        {
            CreatePorts();
            BuildDpTable();
            ConnectOutputs();
            CreateStaticEdges();
            // CreateRadEdges reads element 0, so this list must not be empty; for a List, an empty
            // result throws ArgumentOutOfRangeException.
            var dynCfgs = CyDpDynamicConfiguration.PossibleDynamicConfigurations(Dp);
            CreateRadEdges(dynCfgs);
            foreach (CyDpDynamicConfiguration dynCfg in dynCfgs)
            {
                CreateDynamicEdges(dynCfg);
            }
            // Must come last; AddEdge calls made after this point would never reach Graph.
            CreateEdges();
        }

        /// <summary>
        /// Copies every accumulated edge into Graph: for each source, one CreateEdge per target
        /// returned by GetTargets, with the delay stored for that pair.
        /// </summary>
        private void CreateEdges()
        {
            foreach (CyGraphNode<CyStaNode, CyStaEdge> input in m_edges.GetInputs())
            {
                foreach (var target in m_edges.GetTargets(input))
                {
                    CyGraphNode<CyStaNode, CyStaEdge> output = target.Key;
                    CyStaDelay delay = target.Value;
                    Graph.CreateEdge(input, output, delay);
                }
            }
        }

        /// <summary>
        /// Adds the edges for one dynamic configuration to m_edges. Calling it for each
        /// configuration builds the union of all possible paths, so the analysis covers every
        /// configuration.
        /// </summary>
        private void CreateDynamicEdges(CyDpDynamicConfiguration dynCfg)
        {
            var dpParam = Timing;
            // Operand A comes from the parallel input when pi_sel is set, or when pi_dyn is set
            // and this configuration enables carry feedback. Otherwise SrcA picks A0, and any
            // value other than A0 picks A1.
            bool srca_sel = m_config.pi_sel || (m_config.pi_dyn && dynCfg.CfbEn);
            if (srca_sel)
            {
                m_edges.AddEdge(input_p_in, node_srca, 
                    dpParam[CyPkDpParam.PI_SRCA]);
            }
            else if (dynCfg.SrcA == SrcA.A0)
            {
                m_edges.AddEdge(node_regq_a0, node_srca, 
                    dpParam[CyPkDpParam.A0_SRCA]);
            }
            else
            {
                m_edges.AddEdge(node_regq_a1, node_srca, 
                    dpParam[CyPkDpParam.A1_SRCA]);
            }

            // SrcB values not listed add no srcb edge.
            switch (dynCfg.SrcB)
            {
                case SrcB.A0:
                    m_edges.AddEdge(node_regq_a0, node_srcb, 
                        dpParam[CyPkDpParam.A0_SRCB]);
                    break;
                case SrcB.A1:                    
                    m_edges.AddEdge(node_regq_a1, node_srcb, 
                        dpParam[CyPkDpParam.A1_SRCB]);
                    break;
                case SrcB.D0:
                    m_edges.AddEdge(node_regq_d0, node_srcb,
                        dpParam[CyPkDpParam.D0_SRCB]);
                    break;
                case SrcB.D1:
                    m_edges.AddEdge(node_regq_d1, node_srcb,
                        dpParam[CyPkDpParam.D1_SRCB]);
                    break;
            }

            // Zero-delay merge of the operands. srcb joins only when the configuration uses it, so
            // a configuration without operand B leaves node_srcb with no path.
            m_edges.AddEdge(node_srca, node_alusrc,
                 CyStaDelay.Zero);
            if (dynCfg.UsesSrcB)
                m_edges.AddEdge(node_srcb, node_alusrc,
                    CyStaDelay.Zero);
            CyStaDelay aluToFuncOut;
            // Functions are grouped by delay class; for example ADD and SUB share one delay. Any
            // other function leaves aluToFuncOut null, so no alusrc-to-funcout edge is added.
            switch (dynCfg.Function)
            {
                case Func.INC:
                case Func.DEC:
                case Func.ADD:
                case Func.SUB:
                    aluToFuncOut = dpParam[CyPkDpParam.ALUSRCB_FUNCOUT_INC_DEC_ADD_SUB];
                    break;
                case Func.PASS:
                case Func.AND:
                case Func.OR:
                    aluToFuncOut = dpParam[CyPkDpParam.ALUSRCB_FUNCOUT_AND_OR_PASS];
                    break;
                case Func.XOR:
                    aluToFuncOut = dpParam[CyPkDpParam.ALUSRCB_FUNCOUT_XOR];
                    break;
                default:
                    aluToFuncOut = null;
                    break;
            }
            if (null != aluToFuncOut)
                m_edges.AddEdge(node_alusrc, node_funcout, aluToFuncOut);

            // With pi_dyn, the feedback enters through operand A (see srca_sel), so the
            // carry-feedback mux edge is added only without pi_dyn.
            if (dynCfg.CfbEn && !m_config.pi_dyn)
                m_edges.AddEdge(node_cfb_mux, node_alusrc, 
                    dpParam[CyPkDpParam.CFBMUX_ALUSRC]);

            // We only look at shift output from funcout or srca
            bool from_srca = !(m_config.msb_en) && (dynCfg.Function == Func.PASS);
            if (dynCfg.ShiftFunc == Shift.LEFT)
                m_edges.AddEdge(
                    from_srca ? node_srca : node_funcout, node_sol, 
                    dpParam[from_srca ? 
                        CyPkDpParam.SRCA_SOL : CyPkDpParam.FUNCOUT_SOL]);
            else if (dynCfg.ShiftFunc == Shift.RIGHT)
                m_edges.AddEdge(
                    from_srca ? node_srca : node_funcout, node_sor, 
                    dpParam[from_srca ? 
                        CyPkDpParam.SRCA_SOR : CyPkDpParam.FUNCOUT_SOR]);

            // ALU writes to A0/A1 carry the accumulator setup in the edge delay, because
            // node_regd_a0 and node_regd_a1 were created with zero setup.
            if (dynCfg.A0WrSrc == AWrSrc.ALU)
                m_edges.AddEdge(node_aluout, node_regd_a0, dpParam[CyPkDpParam.ALU_A0]
                    .Add(dpParam[CyPkDpParam.A0_SETUP]));
            if (dynCfg.A1WrSrc == AWrSrc.ALU)
                m_edges.AddEdge(node_aluout, node_regd_a1, dpParam[CyPkDpParam.ALU_A1]
                    .Add(dpParam[CyPkDpParam.A1_SETUP]));
            // The parallel output follows the SrcA choice. It is added even when operand A is
            // taken from the parallel input.
            m_edges.AddEdge(
                dynCfg.SrcA == SrcA.A0 ? node_regq_a0 : node_regq_a1, output_p_out,
                dpParam[CyPkDpParam.REGQ_PO]);

            // Carry-in mux source: the carry register, the route input, or the chain input with
            // CHAIN_DELAY added. Any other CiSel, including DEFAULT, adds no source.
            switch (dynCfg.CiSel)
            {
                case CiSel.REGISTERED:
                    m_edges.AddEdge(node_regq_co, node_ci_mux, 
                        dpParam[CyPkDpParam.REGQ_CI_MUX]);
                    break;
                case CiSel.ROUTE:
                    m_edges.AddEdge(input_route_ci, node_ci_mux, 
                        dpParam[CyPkDpParam.ROUTE_CI_CI_MUX]);
                    break;
                case CiSel.CHAIN:
                    m_edges.AddEdge(node_ci, node_ci_mux, 
                        dpParam[CyPkDpParam.CI_CI_MUX].Add(m_chain_delay));
                    break;
            }

            // Both operand and carry-in reach the carry output; msb_en selects the MSB-variant
            // delays for both.
            if (dynCfg.ProducesCarry)
            {
                m_edges.AddEdge(node_alusrc, node_co, 
                    dpParam[m_config.msb_en ? CyPkDpParam.ALUSRC_CO_MSB : CyPkDpParam.ALUSRC_CO]);
                m_edges.AddEdge(node_ci_mux, node_co, 
                    dpParam[m_config.msb_en ? CyPkDpParam.CI_CO_MSB : CyPkDpParam.CI_CO]);
                // actually uses a xor gate and the output is called co, but it is
                // functionally out identical to the carry chain.
                if (dynCfg.CiSel != CiSel.DEFAULT)
                {
                    m_edges.AddEdge(node_ci_mux, node_funcout, 
                        dpParam[CyPkDpParam.CI_MUX_FUNCOUT]);
                }
            }

            // Shift-in mux source. REGISTERED takes the opposite side's register, so a RIGHT shift
            // reads the sol register and any other shift reads sor. CHAIN reads sil for RIGHT and
            // sir otherwise, plus CHAIN_DELAY. DEFAULT feeds sol back only for a RIGHT shift with
            // msb_si set.
            switch (dynCfg.SiSel)
            {
                case SiSel.REGISTERED:
                    CyGraphNode<CyStaNode, CyStaEdge> reg_si = dynCfg.ShiftFunc == Shift.RIGHT ?
                        node_regq_sol : node_regq_sor;
                    m_edges.AddEdge(reg_si, node_si_mux, 
                        dpParam[CyPkDpParam.REGQ_SI_MUX]);
                    break;
                case SiSel.ROUTE:
                    m_edges.AddEdge(input_route_si, node_si_mux, 
                        dpParam[CyPkDpParam.ROUTE_SI_SI_MUX]);
                    break;
                case SiSel.CHAIN:
                    if (dynCfg.ShiftFunc == Shift.RIGHT)
                    {
                        m_edges.AddEdge(node_sil, node_si_mux, 
                            dpParam[CyPkDpParam.SIL_SI_MUX].Add(m_chain_delay));
                    }
                    else
                    {
                        m_edges.AddEdge(node_sir, node_si_mux, 
                            dpParam[CyPkDpParam.SIR_SI_MUX].Add(m_chain_delay));
                    }
                    break;
                case SiSel.DEFAULT:
                    if (dynCfg.ShiftFunc == Shift.RIGHT && m_config.msb_si)
                        m_edges.AddEdge(node_sol, node_si_mux, dpParam[CyPkDpParam.SOL_SI_MUX]);
                    break;
            }

            // The shift-in mux reaches the ALU output only when shifting. The CRC delay replaces
            // the right-shift delay when carry feedback is on and neither chain_fb nor ext_crcprs
            // is set.
            if (dynCfg.ShiftFunc == Shift.LEFT || dynCfg.ShiftFunc == Shift.RIGHT)
            {
                CyPkDpParam siToAlu = dynCfg.ShiftFunc == Shift.RIGHT ?
                                          CyPkDpParam.SIR_MUX_ALUOUT : CyPkDpParam.SIL_MUX_ALUOUT;
                if (dynCfg.ShiftFunc == Shift.RIGHT && dynCfg.CfbEn && 
                    !m_config.chain_fb && !m_config.ext_crcprs)
                {
                    siToAlu = CyPkDpParam.SIR_MUX_ALUOUT_CRC;
                }

                m_edges.AddEdge(node_si_mux, node_aluout, dpParam[siToAlu]);
            }

            // The cmsb result comes from the chained cmsbi input when chain_cmsb is set, and
            // otherwise from operand A, using the second delay variant under msb_en.
            if (m_config.chain_cmsb)
            {
                m_edges.AddEdge(node_cmsbi, node_cmsb, dpParam[CyPkDpParam.CMSBI_CMSB]
                    .Add(m_chain_delay));
            }
            else
            {
                m_edges.AddEdge(node_srca, node_cmsb, 
                    dpParam[m_config.msb_en ? CyPkDpParam.SRCA_CMSB_2 : CyPkDpParam.SRCA_CMSB]);
            }

            // The configuration's CmpSel bit picks one of the two static compare selections: true
            // selects cmp_selb, false selects cmp_sela.
            CmpSel sel = dynCfg.CmpSel ? m_config.cmp_selb : m_config.cmp_sela;
            switch (sel)
            {
                // Each case drives ce1/cl1 and their chain outputs from both compared registers.
                // A0_A0 has a single source, and any unlisted selection adds nothing.
                case CmpSel.A1_D1:
                    m_edges.AddEdge(node_regq_a1, node_ce1, dpParam[CyPkDpParam.REGQ_CE1]);
                    m_edges.AddEdge(node_regq_a1, node_ce1_ch, dpParam[CyPkDpParam.REGQ_CE1]);
                    m_edges.AddEdge(node_regq_a1, node_cl1, dpParam[CyPkDpParam.REGQ_CL1]);
                    m_edges.AddEdge(node_regq_a1, node_cl1_ch, dpParam[CyPkDpParam.REGQ_CL1]);
                    m_edges.AddEdge(node_regq_d1, node_ce1, dpParam[CyPkDpParam.REGQ_CE1]);
                    m_edges.AddEdge(node_regq_d1, node_ce1_ch, dpParam[CyPkDpParam.REGQ_CE1]);
                    m_edges.AddEdge(node_regq_d1, node_cl1, dpParam[CyPkDpParam.REGQ_CL1]);
                    m_edges.AddEdge(node_regq_d1, node_cl1_ch, dpParam[CyPkDpParam.REGQ_CL1]);
                    break;
                case CmpSel.A1_A0:
                    m_edges.AddEdge(node_regq_a1, node_ce1, dpParam[CyPkDpParam.REGQ_CE1]);
                    m_edges.AddEdge(node_regq_a1, node_ce1_ch, dpParam[CyPkDpParam.REGQ_CE1]);
                    m_edges.AddEdge(node_regq_a1, node_cl1, dpParam[CyPkDpParam.REGQ_CL1]);
                    m_edges.AddEdge(node_regq_a1, node_cl1_ch, dpParam[CyPkDpParam.REGQ_CL1]);
                    m_edges.AddEdge(node_regq_a0, node_ce1, dpParam[CyPkDpParam.REGQ_CE1]);
                    m_edges.AddEdge(node_regq_a0, node_ce1_ch, dpParam[CyPkDpParam.REGQ_CE1]);
                    m_edges.AddEdge(node_regq_a0, node_cl1, dpParam[CyPkDpParam.REGQ_CL1]);
                    m_edges.AddEdge(node_regq_a0, node_cl1_ch, dpParam[CyPkDpParam.REGQ_CL1]);
                    break;
                case CmpSel.A0_D1:
                    m_edges.AddEdge(node_regq_a0, node_ce1, dpParam[CyPkDpParam.REGQ_CE1]);
                    m_edges.AddEdge(node_regq_a0, node_ce1_ch, dpParam[CyPkDpParam.REGQ_CE1]);
                    m_edges.AddEdge(node_regq_a0, node_cl1, dpParam[CyPkDpParam.REGQ_CL1]);
                    m_edges.AddEdge(node_regq_a0, node_cl1_ch, dpParam[CyPkDpParam.REGQ_CL1]);
                    m_edges.AddEdge(node_regq_d1, node_ce1, dpParam[CyPkDpParam.REGQ_CE1]);
                    m_edges.AddEdge(node_regq_d1, node_ce1_ch, dpParam[CyPkDpParam.REGQ_CE1]);
                    m_edges.AddEdge(node_regq_d1, node_cl1, dpParam[CyPkDpParam.REGQ_CL1]);
                    m_edges.AddEdge(node_regq_d1, node_cl1_ch, dpParam[CyPkDpParam.REGQ_CL1]);
                    break;
                case CmpSel.A0_A0:
                    m_edges.AddEdge(node_regq_a0, node_ce1, dpParam[CyPkDpParam.REGQ_CE1]);
                    m_edges.AddEdge(node_regq_a0, node_ce1_ch, dpParam[CyPkDpParam.REGQ_CE1]);
                    m_edges.AddEdge(node_regq_a0, node_cl1, dpParam[CyPkDpParam.REGQ_CL1]);
                    m_edges.AddEdge(node_regq_a0, node_cl1_ch, dpParam[CyPkDpParam.REGQ_CL1]);
                    break;
            }
        }





        /// <summary>
        /// Adds the edges that hold for every dynamic configuration. Most go straight into Graph;
        /// the funcout-to-aluout edge and the carry-feedback mux edges go into m_edges, so they
        /// reach Graph only in CreateEdges. Called after ConnectOutputs and before the RAD and
        /// dynamic edges.
        /// </summary>
        private void CreateStaticEdges()
        {
            var dpParam = Timing;
            m_edges.AddEdge(node_funcout, node_aluout,
                dpParam[CyPkDpParam.FUNCOUT_ALUOUT]);

            // Compare-0 always reads A0 and D0, and each signal drives both its internal node and
            // its chain output with the same delay.
            Graph.CreateEdge(node_regq_a0, node_ce0, dpParam[CyPkDpParam.REGQ_CE0]);
            Graph.CreateEdge(node_regq_d0, node_ce0, dpParam[CyPkDpParam.REGQ_CE0]);
            Graph.CreateEdge(node_regq_a0, node_ce0_ch, dpParam[CyPkDpParam.REGQ_CE0]);
            Graph.CreateEdge(node_regq_d0, node_ce0_ch, dpParam[CyPkDpParam.REGQ_CE0]);

            Graph.CreateEdge(node_regq_a0, node_cl0, dpParam[CyPkDpParam.REGQ_CL0]);
            Graph.CreateEdge(node_regq_d0, node_cl0, dpParam[CyPkDpParam.REGQ_CL0]);
            Graph.CreateEdge(node_regq_a0, node_cl0_ch, dpParam[CyPkDpParam.REGQ_CL0]);
            Graph.CreateEdge(node_regq_d0, node_cl0_ch, dpParam[CyPkDpParam.REGQ_CL0]);

            // Zero and FF flags of slot 0 depend only on A0.
            Graph.CreateEdge(node_regq_a0, node_z0, dpParam[CyPkDpParam.REGQ_Z0]);
            Graph.CreateEdge(node_regq_a0, node_z0_ch, dpParam[CyPkDpParam.REGQ_Z0]);

            Graph.CreateEdge(node_regq_a0, node_ff0, dpParam[CyPkDpParam.REGQ_FF0]);
            Graph.CreateEdge(node_regq_a0, node_ff0_ch, dpParam[CyPkDpParam.REGQ_FF0]);

            // With chain0, the chained-in flags also reach slot 0, each edge adding CHAIN_DELAY to
            // the per-signal delay.
            if (m_config.chain0)
            {
                Graph.CreateEdge(node_ce0i, node_ce0, dpParam[CyPkDpParam.CE0I_CE0].Add(m_chain_delay));
                Graph.CreateEdge(node_ce0i, node_ce0_ch, dpParam[CyPkDpParam.CE0I_CE0].Add(m_chain_delay));

                Graph.CreateEdge(node_cl0i, node_cl0, dpParam[CyPkDpParam.CL0I_CL0].Add(m_chain_delay));
                Graph.CreateEdge(node_cl0i, node_cl0_ch, dpParam[CyPkDpParam.CL0I_CL0].Add(m_chain_delay));

                Graph.CreateEdge(node_z0i, node_z0, dpParam[CyPkDpParam.Z0I_Z0].Add(m_chain_delay));
                Graph.CreateEdge(node_z0i, node_z0_ch, dpParam[CyPkDpParam.Z0I_Z0].Add(m_chain_delay));

                Graph.CreateEdge(node_ff0i, node_ff0, dpParam[CyPkDpParam.FF0I_FF0].Add(m_chain_delay));
                Graph.CreateEdge(node_ff0i, node_ff0_ch, dpParam[CyPkDpParam.FF0I_FF0].Add(m_chain_delay));
            }

            // Slot-1 zero and FF flags depend only on A1. The slot-1 compares are dynamic, because
            // their sources follow CmpSel.
            Graph.CreateEdge(node_regq_a1, node_z1, dpParam[CyPkDpParam.REGQ_Z1]);
            Graph.CreateEdge(node_regq_a1, node_z1_ch, dpParam[CyPkDpParam.REGQ_Z1]);

            Graph.CreateEdge(node_regq_a1, node_ff1, dpParam[CyPkDpParam.REGQ_FF1]);
            Graph.CreateEdge(node_regq_a1, node_ff1_ch, dpParam[CyPkDpParam.REGQ_FF1]);

            if (m_config.chain1)
            {
                Graph.CreateEdge(node_ce1i, node_ce1, dpParam[CyPkDpParam.CE1I_CE1].Add(m_chain_delay));
                Graph.CreateEdge(node_ce1i, node_ce1_ch, dpParam[CyPkDpParam.CE1I_CE1].Add(m_chain_delay));

                Graph.CreateEdge(node_cl1i, node_cl1, dpParam[CyPkDpParam.CL1I_CL1].Add(m_chain_delay));
                Graph.CreateEdge(node_cl1i, node_cl1_ch, dpParam[CyPkDpParam.CL1I_CL1].Add(m_chain_delay));

                Graph.CreateEdge(node_z1i, node_z1, dpParam[CyPkDpParam.Z1I_Z1].Add(m_chain_delay));
                Graph.CreateEdge(node_z1i, node_z1_ch, dpParam[CyPkDpParam.Z1I_Z1].Add(m_chain_delay));

                Graph.CreateEdge(node_ff1i, node_ff1, dpParam[CyPkDpParam.FF1I_FF1].Add(m_chain_delay));
                Graph.CreateEdge(node_ff1i, node_ff1_ch, dpParam[CyPkDpParam.FF1I_FF1].Add(m_chain_delay));
            }

            // D0/D1 load registers use the datapath clock and the Late part of the setup delay.
            // Their inputs always exist because CreatePorts creates them unconditionally.
            var d0_d = CreateRegInput(".d0_d", node_dp_clk,
                dpParam[CyPkDpParam.D0_LD_SETUP].Late, 0.0);
            Graph.CreateEdge(input_d0_ld, d0_d, dpParam[CyPkDpParam.D0_LD_DELAY]);
            var d1_d = CreateRegInput(".d1_d", node_dp_clk,
                dpParam[CyPkDpParam.D1_LD_SETUP].Late, 0.0);
            Graph.CreateEdge(input_d1_ld, d1_d, dpParam[CyPkDpParam.D1_LD_DELAY]);

            // The FIFO-0 ALU input register exists only if the FIFO input can be the ALU (dynamic
            // selection or static ALU select). The same rule applies to FIFO 1 below.
            if (m_config.f0_dyn || m_config.f0_insel == FifoInSel.ALU)
            {
                var fifo0_alu_in = CreateRegInput(".fifo0_alu_in", node_dp_clk,
                    dpParam[CyPkDpParam.F0_SETUP].Late, 0.0);
                Graph.CreateEdge(node_aluout, fifo0_alu_in, 
                    dpParam[CyPkDpParam.ALU_F0]);
            }
            if (m_config.f1_dyn || m_config.f1_insel == FifoInSel.ALU)
            {
                var fifo1_alu_in = CreateRegInput(".fifo1_alu_in", node_dp_clk,
                    dpParam[CyPkDpParam.F1_SETUP].Late, 0.0);
                Graph.CreateEdge(node_aluout, fifo1_alu_in, 
                    dpParam[CyPkDpParam.ALU_F1]);
            }

            // The carry output feeds the chain output, the carry register (zero setup) and the
            // overflow node.
            Graph.CreateEdge(node_co, node_co_ch, dpParam[CyPkDpParam.CO_CO_CH]);
            var co_q_d = CreateRegInput(".co_d", node_dp_clk, 0.0, 0.0);
            Graph.CreateEdge(node_co, co_q_d, dpParam[CyPkDpParam.CO_REGD]);
            Graph.CreateEdge(node_co, node_ov, dpParam[CyPkDpParam.CO_OV]);

            // Each shift output feeds its chain output and its own register, whose setup is the
            // Late part of the matching SETUP delay.
            Graph.CreateEdge(node_sol, node_sol_ch, dpParam[CyPkDpParam.SOL_SOL_CH]);
            var sol_d = CreateRegInput(".sol_d", node_dp_clk,
                dpParam[CyPkDpParam.SOL_REGD_SETUP].Late, 0.0);
            Graph.CreateEdge(node_sol, sol_d, dpParam[CyPkDpParam.SOL_REGD]);

            Graph.CreateEdge(node_sor, node_sor_ch, dpParam[CyPkDpParam.SOR_SOR_CH]);
            var sor_d = CreateRegInput(".sor_d", node_dp_clk, 
                dpParam[CyPkDpParam.SOR_REGD_SETUP].Late, 0.0);
            Graph.CreateEdge(node_sor, sor_d, dpParam[CyPkDpParam.SOR_REGD]);

            Graph.CreateEdge(node_cmsb, node_cmsbo, dpParam[CyPkDpParam.CMSB_CMSBO]);

            // Carry-feedback mux source: with chain_fb, the chained cfbi input. With ext_crcprs
            // alone, the route carry input. Otherwise cmsbi (when chain_cmsb) or operand A, plus
            // the shift-in mux.
            if (m_config.chain_fb)
            {
                if (m_config.ext_crcprs)
                {
                    // Both flags set is reported through UnsupportedDpConfig; the chain edge is
                    // still added afterwards.
                    var app = CyApp.GetCurrentApp();
                    sta.UnsupportedDpConfig(CyFitter.DsFitMsgMgr, app.ExecutableName, 
                        Dp.Name, "Cannot use EXT_CRCPRS with CHAIN_FB");
                }
                m_edges.AddEdge(node_cfbi, node_cfb_mux, 
                    dpParam[CyPkDpParam.CFBI_CFB].Add(m_chain_delay));
            }
            else if (m_config.ext_crcprs)
            {
                m_edges.AddEdge(input_route_ci, node_cfb_mux, 
                    dpParam[CyPkDpParam.ROUTE_CI_CFB]);
            }
            else
            {
                if (m_config.chain_cmsb)
                {
                    m_edges.AddEdge(node_cmsbi, node_cfb_mux,
                        dpParam[CyPkDpParam.CMSBI_CFB].Add(m_chain_delay));
                }
                else
                {
                    m_edges.AddEdge(node_srca, node_cfb_mux, 
                        dpParam[m_config.msb_en ? CyPkDpParam.SRCA_CFB_2 : CyPkDpParam.SRCA_CFB]);
                }

                m_edges.AddEdge(node_si_mux, node_cfb_mux, dpParam[CyPkDpParam.SI_CFB]);
            }

            // The mux always drives the chain output, whichever source was chosen.
            m_edges.AddEdge(node_cfb_mux, node_cfbo, dpParam[CyPkDpParam.CFBMUX_CFBO]);
        }

        /// <summary>
        /// For each configuration field that differs between configurations, adds a timing path
        /// from input_cs_addr to the node that field controls. Fields that are the same in every
        /// configuration add nothing. Each field is compared with element 0 of the list.
        /// </summary>
        private void CreateRadEdges(IList<CyDpDynamicConfiguration> configurations)
        {
            var dpParam = Timing;
            // Special case for dynamic lines.  If the configuration does not depend
            // on the mux select lines, defined RAD timing corresponding to
            // cs_addr->node mappings.
            bool functions_identical = true;
            Func func = configurations[0].Function;
            bool shift_identical = true;
            Shift shift = configurations[0].ShiftFunc;
            bool a0_wr_identical = true;
            AWrSrc a0_wr = configurations[0].A0WrSrc;
            bool a1_wr_identical = true;
            AWrSrc a1_wr = configurations[0].A1WrSrc;
            bool cfb_en_identical = true;
            bool cfb_en = configurations[0].CfbEn;
            bool ci_sel_identical = true;
            CiSel ci_sel = configurations[0].CiSel;
            bool si_sel_identical = true;
            SiSel si_sel = configurations[0].SiSel;
            bool cmpsel_identical = true;
            bool cmp_sel = configurations[0].CmpSel;
            // A flag goes false at the first mismatch and then stays false; for example, functions
            // ADD, ADD, XOR clear functions_identical at the third entry.
            foreach (CyDpDynamicConfiguration config in configurations)
            {
                if (functions_identical && config.Function != func)
                    functions_identical = false;

                if (shift_identical && config.ShiftFunc != shift)
                    shift_identical = false;

                if (a0_wr_identical && config.A0WrSrc != a0_wr)
                    a0_wr_identical = false;

                if (a1_wr_identical && config.A1WrSrc != a1_wr)
                    a1_wr_identical = false;

                if (cfb_en_identical && config.CfbEn != cfb_en)
                    cfb_en_identical = false;

                if (ci_sel_identical && config.CiSel != ci_sel)
                    ci_sel_identical = false;

                if (si_sel_identical && config.SiSel != si_sel)
                    si_sel_identical = false;

                if (cmpsel_identical && config.CmpSel != cmp_sel)
                    cmpsel_identical = false;
            }
            // For every configuration, adds the cs_addr-to-funcout edge with that function's class
            // delay; for example ADD and XOR add both the ADD-class and the XOR-class delays for
            // the same pair. The carry output is also given a cs_addr edge.
            if (!functions_identical)
            {
                foreach (CyDpDynamicConfiguration config in configurations)
                {
                    switch (config.Function)
                    {
                        case Func.INC:
                        case Func.DEC:
                        case Func.ADD:
                        case Func.SUB:
                            m_edges.AddEdge(input_cs_addr, node_funcout,
                                dpParam[CyPkDpParam.RAD_FUNC_FUNCOUT_INC_DEC_ADD_SUB]);
                            break;
                        case Func.PASS:
                        case Func.AND:
                        case Func.OR:
                            m_edges.AddEdge(input_cs_addr, node_funcout,
                                dpParam[CyPkDpParam.RAD_FUNC_FUNCOUT_AND_OR_PASS]);
                            break;
                        case Func.XOR:
                            m_edges.AddEdge(input_cs_addr, node_funcout,
                                dpParam[CyPkDpParam.RAD_FUNC_FUNCOUT_XOR]);
                            break;
                    }
                }
                // if the func is variable, this is also variable
                m_edges.AddEdge(input_cs_addr, node_co, dpParam[CyPkDpParam.RAD_FUNC_CO]);
            }
            if (!shift_identical)
            {
                // if the shift is variable, so is the ALU out.
                m_edges.AddEdge(input_cs_addr, node_aluout,
                    dpParam[CyPkDpParam.RAD_SHIFT_ALUOUT]);
            }
            // A change in either accumulator write source adds edges to both register inputs, each
            // with its own setup added.
            if (!a0_wr_identical || !a1_wr_identical)
            {
                m_edges.AddEdge(input_cs_addr, node_regd_a0,
                    dpParam[CyPkDpParam.RAD_ASRC_REGD].Add(dpParam[CyPkDpParam.A0_SETUP]));
                m_edges.AddEdge(input_cs_addr, node_regd_a1,
                    dpParam[CyPkDpParam.RAD_ASRC_REGD].Add(dpParam[CyPkDpParam.A1_SETUP]));
            }
            // Varying carry-feedback enable reaches operand A under pi_dyn, matching
            // CreateDynamicEdges. Without pi_dyn, it reaches the cfb mux and alusrc.
            if (!cfb_en_identical)
            {
                if (m_config.pi_dyn)
                {
                    m_edges.AddEdge(input_cs_addr, node_srca,
                        dpParam[CyPkDpParam.RAD_CFBEN_SRCA_PIDYN]);
                }
                else
                {
                    m_edges.AddEdge(input_cs_addr, node_cfb_mux, 
                        dpParam[CyPkDpParam.RAD_CFBEN_CFBMUX]);
                    m_edges.AddEdge(input_cs_addr, node_alusrc, 
                        dpParam[CyPkDpParam.RAD_CFBEN_ALUSRC]);
                }
            }
            // The carry-in select must differ both between configurations and between the two
            // static selections (ci_sela and ci_selb). The shift-in and compare checks below
            // follow the same rule.
            if (!ci_sel_identical && m_config.ci_sela != m_config.ci_selb)
            {
                m_edges.AddEdge(input_cs_addr, node_ci_mux, 
                    dpParam[CyPkDpParam.RAD_CISEL_CIMUX]);
            }
            if (!si_sel_identical && m_config.si_sela != m_config.si_selb)
            {
                m_edges.AddEdge(input_cs_addr, node_si_mux, 
                    dpParam[CyPkDpParam.RAD_SISEL_SIMUX]);
            }
            if (!cmpsel_identical && m_config.cmp_sela != m_config.cmp_selb)
            {
                // Only ce1 and the cl1 chain output get a cs_addr edge here.
                m_edges.AddEdge(input_cs_addr, node_ce1, 
                    dpParam[CyPkDpParam.RAD_CMP1]);
                m_edges.AddEdge(input_cs_addr, node_cl1_ch, 
                    dpParam[CyPkDpParam.RAD_CMP1]);
            }
        }

        // These are exceptions to the general rule for creating nodes - as follows:
        // + The light grey regions in the notes correspond to NODES.  These create, 
        //   stores, and route signals to various points.
        // + There are TIMES associated with each node - stored in the EDGES.  These
        //   times are accumulated since the lack of a variable (in the case of chaining)
        //   or completely static condition (lack of node for optimizations).
        // + Routing / chaning is only supported on registers - all other inputs are assumed
        //   stored somewhere valid, where ROUTING of the data is not supported.
        //
        // There is a single exception to this.  A short-path, where on the edge the output of
        // a register connects directly to a register.  In this case there is never a grey
        // (or variable) region, and we can put it all into a single node. The setup time
        // is accumulated onto the delay as a static amount.  This is the case for register
        // registerization edge cases, and when direct SORs to surounding D registers.
        private CyGraphNode<CyStaNode, CyStaEdge> CreateRegInput(string name, 
            CyGraphNode<CyStaNode, CyStaEdge> clock, double setup, 
            double hold, CyStaPort port = null)
        {
            // Passing null for port makes an internal register node; all callers here use the
            // default.
            var input = Graph.CreateRegNode(m_staComp, port, name, clock, false, setup, hold);
            // Marked RegisterInput so that the setup and hold given here apply at this node.
            // Callers pass the Late part of a table delay, or 0.
            input.Data.Kind = CyStaNodeKind.RegisterInput;
            return input;
        }

        /// <summary>
        /// Creates a register Q node with zero setup and hold, plus a clock edge with the given
        /// clock-to-output delay. A reset edge is added only when a reset node is supplied.
        /// </summary>
        private CyGraphNode<CyStaNode, CyStaEdge> CreateRegOutput(string name,
            CyGraphNode<CyStaNode, CyStaEdge> clock, CyStaDelay clockToOutput,
            CyGraphNode<CyStaNode, CyStaEdge> reset, CyStaDelay resetToOutput,
            CyStaPort port = null)
        {
            var output = Graph.CreateRegNode(m_staComp, port, name, clock, false, 0.0, 0.0);
            output.Data.Kind = CyStaNodeKind.RegisterOutput;
            Graph.CreateEdge(clock, output, clockToOutput);
            if (null != reset)
                Graph.CreateEdge(reset, output, resetToOutput);
            return output;
        }
    }
}
