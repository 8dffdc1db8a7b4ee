/*
 * Adapts generic static-timing analysis pieces to MxS40 devices. The design transform gives
 * "Clock" component definitions and instances a periclk_App input port that can drive the UDB
 * clock bus signal, does nothing for Count7 components, and adds zero-delay edges through CLK_GEN
 * components before the base class builds its own internal edges. The parameter factory maps
 * parameter group names to value types. The abstract UDB liberty model takes a component's config
 * bits, or placeholder bits when it has none, to find constrained ports. It builds a Verilog
 * timing graph, sorts its nodes into inputs, outputs and clocks, adds clock-enable and reset
 * delays, and passes the result to a liberty generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer.Verilog;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.MxS40.TimingAnalyzer
{
	class CyMxS40StaDesignTransform : CyPkStaDesignTransform
    {
        /// <summary>
        /// Used both as the port name added to clock components and as the name of the UDB clock
        /// bus signal returned by GetUdbClkBusName.
        /// </summary>
        private const string CLK_PERI_APP = "periclk_App";

		public CyMxS40StaDesignTransform( CyPkStaModel model, CyStaDesign design, CyPkDB db ) : 
			base( model, design, db )
		{
		}

        /// <summary>
        /// The MxS40 clock step runs before the base transform; if it returns an error, the base
        /// transform is skipped and that error is returned.
        /// </summary>
        protected override CyErr TransformCompDef(CyStaCompDef compDef)
        {
            CyErr err = CyErr.Ok;

            if (compDef.Name == "Clock")
            {
                err = TransformCompDefMxS40ClockBlock(compDef);
            }

            if (err.IsOk)
            {
                err = base.TransformCompDef(compDef);
            }

            return err;
        }

        /// <summary>
        /// Same order as TransformCompDef: the clock-specific step runs first and gates the base
        /// transform on success.
        /// </summary>
        protected override CyErr TransformComponent(CyStaComp comp)
        {
            CyErr err = CyErr.Ok;

            if (comp.CompDefName == "Clock")
            {
                err = TransformMxS40ClockBlock(comp);
            }

            if (err.IsOk)
            {
                err = base.TransformComponent(comp);
            }

            return err;
        }

        private CyErr TransformCompDefMxS40ClockBlock(CyStaCompDef compDef)
        {
            // Declaring the port on the definition lets TransformMxS40ClockBlock later get or
            // create a port of that name on each clock instance.
            compDef.AddPortDef(CLK_PERI_APP, CyDirection.INPUT, "std_ulogic");

            return CyErr.Ok;
        }

        private CyErr TransformMxS40ClockBlock(CyStaComp comp)
        {
            // create periclk_App port
            CyStaPort periClkAppPort = comp.GetOrCreatePort(CLK_PERI_APP, CyDirection.INPUT);

            // only drive the clock bus signal from this new port
            // if the port is not yet connected to a signal
            if (periClkAppPort.Signal == null)
            {
                // GetUdbClkBusName creates the periclk_App signal if it is missing, so this lookup
                // finds an existing signal.
                CyStaSignal periclkApp = Design.SigMgr.GetSignal(GetUdbClkBusName());

                periclkApp.Source = periClkAppPort;
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Returns Ok without doing anything, so the base class's Count7 handling is not applied
        /// for this device family.
        /// </summary>
        protected override CyErr TransformCount7(CyStaComp staComp)
        {
            return CyErr.Ok;
        }

        /// <summary>
        /// Creates the periclk_App signal on the first call; later calls find it and only return
        /// the name.
        /// </summary>
        protected override string GetUdbClkBusName()
        {
            if (Design.SigMgr.GetSignal(CLK_PERI_APP) == null)
            {
                Design.SigMgr.Create(CLK_PERI_APP);
            }
            return CLK_PERI_APP;
        }

        /// <summary>
        /// CLK_GEN edges are added to the graph first; the return value is whatever the base
        /// class's edge creation returns.
        /// </summary>
        public override CyErr CreateInternalEdges( CyStaGraph graph )
        {
            foreach (CyStaComp comp in Design.CompMgr)
            {
                switch (comp.CompDefName)
                {
                    case "CLK_GEN": CreateClkGenEdges(graph, comp); break;
                    default: break;
                }
            }
            return base.CreateInternalEdges(graph);
        }

        /// <summary>
        /// Adds zero-delay pass-through edges around clock generators, using the port as the edge's
        /// owner. An edge is added only where the signal's target entry for that port is empty.
        /// </summary>
        private static void CreateClkGenEdges(CyStaGraph graph, CyStaComp comp)
        {
            // create clk gen input -> output
            // (but only if output is unconnected and input has a source:
            //  graph connection instead otherwise)
            foreach (CyStaPort port in comp.Ports.Values)
            {
                // An edge needs a graph node at both ends and a signal to find the other end, so
                // ports lacking either are skipped.
                if (port.Signal == null || port.Node == null) { continue; }

                // For gen_clk_in the edge runs from the signal's source node into this port's
                // node, and only when that source has a node.
                if (port.PortDef == "gen_clk_in")
                {
                    // gen_clk_in
                    if (port.Signal.Source.Node != null && port.Signal.Targets[port].Count == 0)
                    {
                        graph.CreateEdge(port.Signal.Source.Node, port.Node, CyStaDelay.Zero, port);
                    }
                }
                else if (port.PortDef == "gen_clk_out")
                {
                    // gen_clk_out
                    // create an edge between any port connected to the same signal as the gen_clk_out
                    foreach (CyStaPort targetPort in port.Signal.Targets.Keys)
                    {
                        // For gen_clk_out, every target port on the same signal that has a node
                        // and an empty target entry gets an edge from the output's node.
                        if (targetPort.Node != null && port.Signal.Targets[targetPort].Count == 0)
                        {
                            graph.CreateEdge(port.Node, targetPort.Node, CyStaDelay.Zero, targetPort);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps each parameter group name to the type that holds its value; the IO group uses the MxS40
    /// type while the clock-generator group reuses the M0S8 type.
    /// </summary>
    class CyMxS40StaParamFactory : CyStaGenericParamFactory
    {
        private const string STATUS_CONTROL = "StatusControl";
        public CyMxS40StaParamFactory() : base(
            new List<KeyValuePair<string, Type>>()
            {
                new KeyValuePair<string, Type>( "DP", typeof(string) ),
                new KeyValuePair<string, Type>( "M0S8IO", typeof(CyMxS40IOParam) ),
                new KeyValuePair<string, Type>( "M0S8IO_PerPin", typeof(string) ),
                new KeyValuePair<string, Type>( "M0S8CG", typeof( CyM0S8CGParam ) ),
                new KeyValuePair<string, Type>( "Macrocell", typeof( string ) ),
                new KeyValuePair<string, Type>( STATUS_CONTROL, typeof( string ) )
            }) {}
    }

    /// <summary>
    /// Base for the liberty timing models of components placed in a UDB. Subclasses supply
    /// placeholder config bits, port name sets, the top-port mapping and the timing parameter
    /// group, and GenerateLib ties these together.
    /// </summary>
    abstract class CyMxS40UdbCompLibertyModel
    {
        protected abstract CyConfigBits GeneratePlaceholderConfigBits();
        protected abstract ISet<string> ClockNames { get; }
        protected abstract IDictionary<string, List<string>> TopPortMapping { get; }
        protected abstract ISet<string> InputNames { get; }
        protected abstract ISet<string> OutputNames { get; }
        protected abstract string TimingParamGroup { get; }

        protected readonly CyStaComp m_comp;
        protected readonly CyPkChip m_chip;
        protected readonly CyPkUdb m_udb;
        /// <summary>
        /// Pair index of the UDB: 0 gives "top", anything else "bot", and that prefix selects the
        /// timing parameter names.
        /// </summary>
        public readonly int PairIdx;

        /// <summary>
        /// Not readonly: replaced by sorted placeholder bits the first time it is found empty.
        /// </summary>
        private IList<CyConfigBitsSection> m_orderedConfigBits;

        /// <summary>
        /// Verilog top inputs with this prefix are config register ports, checked against the
        /// constrained-port set in GenerateLib.
        /// </summary>
        private const string PREFIX = "csr_udbsng_";
        protected const string UDB_REG_BLOCK = "UDBSNG";
        protected const string CLK_EN_NAME = "clk_en";
        protected const string CLK_NAME = "clock";
        protected const string BUS_CLK_NAME = "busclk";
        protected const string RESET_NAME = "reset";

        protected readonly CyStaTimingInfo TimingParams;

        /// <summary>
        /// The chip comes from the mapped component's design, and the UDB is looked up by the
        /// location's row and column. orderedConfigBits must not be null, because its Count is read
        /// later.
        /// </summary>
        protected CyMxS40UdbCompLibertyModel(CyStaComp comp, CyPkUdbLocation udbLoc, IList<CyConfigBitsSection> orderedConfigBits, CyStaTimingInfo timingParams)
        {
            m_comp = comp;
            m_orderedConfigBits = orderedConfigBits;
            m_chip = (CyPkChip)comp.MappedComp.Design.Chip;
            m_udb = m_chip.GetUdbAt(udbLoc.RowId, udbLoc.ColId);
            PairIdx = m_udb.PairIndex;
            TimingParams = timingParams;
        }

        private IList<CyConfigBitsSection> GetOrGenerateConfigBits()
        {
            // An empty list is replaced once by placeholder bits sorted by start address; a
            // non-empty list is used as given, without sorting.
            if (m_orderedConfigBits.Count == 0)
            {
                var placeholderBits = GeneratePlaceholderConfigBits();
                m_orderedConfigBits = placeholderBits.OrderBy((sec) => sec.StartElement.Address).ToList();
            }
            return m_orderedConfigBits;
        }

        /// <summary>
        /// Calls to this method are compiled out unless DEBUG_MXS40_STA is defined. When enabled it
        /// writes a file named config_&lt;cell&gt;_&lt;suffix&gt; to the working directory, with
        /// one line per constrained port.
        /// </summary>
        [Conditional("DEBUG_MXS40_STA")]
        private void DumpConfigBits(string suffix, IList<CyConfigBitsSection> bits)
        {
            using (TextWriter sw = new StreamWriter("config_" + m_comp.LibCellName + "_" + suffix))
            {
                foreach (var pair in CyMxS40StaModel.GetConstrainedPorts(bits, Block, PREFIX))
                {
                    sw.WriteLine("{0} = {1}", pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// Copies source words into a section that spans the whole UDB block, shifted by the start
        /// element's distance from the block start. For example, an address difference of 4 with
        /// NumWords 2 writes words 4 and 5. Passing dest lets several sources be merged into one
        /// section.
        /// </summary>
        protected CyConfigBitsSection CopyConfigBits(CyConfigBitsSection source, CyBlockElement startElem, CyConfigBitsSection dest = null)
        {
            dest = dest ?? new CyConfigBitsSection(source.Name, Block, source.Section, source.WordSize, (int)(Block.Size / source.BytesPerWord), source.Carrier1);
            int offsetWords = (int)(startElem.Address - Block.Address);

            for (int i = 0; i < source.NumWords; i++)
            {
                dest.SetWord(i + offsetWords, source.GetWord(i));
            }

            return dest;
        }

        /// <summary>
        /// Null signals are skipped without using up an index, so [a, null, b] gives a=0 and b=1. A
        /// repeated signal keeps its last index: [a, a] gives a=1.
        /// </summary>
        protected static CyDictionary<CySignal, int> MakeSigIdxDict(IEnumerable<CySignal> sigs)
        {
            var result = new CyDictionary<CySignal, int>();

            int i = 0;

            foreach (CySignal sig in sigs)
            {
                if (sig == null)
                {
                    continue;
                }

                result[sig] = i;
                ++i;
            }
            return result;
        }

        /// <summary>
        /// Unlike MakeSigIdxDict, null entries keep their positions. When expectedSize is set,
        /// missing indices are padded with null, so [a, b] with size 4 gives {0:a, 1:b, 2:null,
        /// 3:null}. Longer input is not cut, and -1 turns padding off.
        /// </summary>
        protected static CyDictionary<int, CySignal> MakeIdxSigDict(IEnumerable<CySignal> sigs, int expectedSize = -1)
        {
            var result = new CyDictionary<int, CySignal>();
            int i = 0;

            foreach (CySignal sig in sigs)
            {
                result[i] = sig;
                ++i;
            }

            while (expectedSize >= 0 && result.Count < expectedSize)
            {
                result[i] = default(CySignal);
                ++i;
            }

            return result;
        }

        /// <summary>
        /// Looked up in the register map by the UDB's hardware name on every access.
        /// </summary>
        protected CyBlockInst Block
        {
            get
            {
                return (CyBlockInst)m_chip.DeviceNode.RegisterMap.GetElementByFullName( m_udb.GetUDBNameForHW() );
            }
        }


        protected string TopOrBot
        {
            get
            {
                return PairIdx == 0 ? "top" : "bot";
            }
        }

        /// <summary>
        /// Any value other than INVERT, NONINVERT included, maps to positive_unate.
        /// </summary>
        protected static string PolToTimingSense(CyPolarity pol)
        {
            switch (pol)
            {
            case CyPolarity.NONINVERT: return "positive_unate";
            case CyPolarity.INVERT: return "negative_unate";
            default:
                return "positive_unate";
            }
        }

        protected virtual IDictionary<string, bool> GetConstrainedPorts()
        {
            return CyMxS40StaModel.GetConstrainedPorts(GetOrGenerateConfigBits(), Block, PREFIX);
        }

        internal CyErr GenerateLib(CyVerilogModel blkModel, ICyLibertyGenerator libGen)
        {
            // This dictionary is added to below, so entries from the mapping loop reach
            // GenerateGraph.
            IDictionary<string, bool> constrainedPorts = GetConstrainedPorts();
            HashSet<string> inputs = new HashSet<string>(InputNames);

            var topPortMapping = this.TopPortMapping;
            var extraInputs = new List<string>();

            foreach (var pname in blkModel.TopInputs.Keys)
            {
                if (pname.StartsWith( PREFIX ) && !constrainedPorts.ContainsKey(pname))
                {
                    extraInputs.Add(pname);
                }

                List<string> ports;
                // A top input with no mapping entry maps only to itself.
                if (!topPortMapping.TryGetValue(pname, out ports))
                {
                    ports = new List<string>() { pname };
                }

                foreach (string targ in ports)
                {
                    // Mapped names that are neither cell inputs nor already present are added with
                    // false; the ContainsKey check keeps Add from getting a duplicate key.
                    if (!inputs.Contains(targ) && !constrainedPorts.ContainsKey(targ))
                    {
                        constrainedPorts.Add(targ, false);
                    }
                }
            }

            CyRsltOrErr<CyVerilogStaGraph> recStaGraphRslt = blkModel.GenerateGraph(constrainedPorts, TopPortMapping);

            // On failure the graph error is returned and nothing is given to libGen.
            if (recStaGraphRslt.IsNotOk)
            {
                return recStaGraphRslt.Error;
            }

            var cellInputs = new HashSet<string>(inputs);
            var cellOutputs = new HashSet<string>(OutputNames);

            List<CyGraphNode<CyStaNode, CyStaEdge>> inEdges = new List<CyGraphNode<CyStaNode, CyStaEdge>>();
            List<CyGraphNode<CyStaNode, CyStaEdge>> outEdges = new List<CyGraphNode<CyStaNode, CyStaEdge>>();
            List<CyGraphNode<CyStaNode, CyStaEdge>> clockInEdges = new List<CyGraphNode<CyStaNode, CyStaEdge>>();

            // Names found in the graph are removed from cellInputs and cellOutputs, so the names
            // left over have no node. A clock name goes into both inEdges and clockInEdges.
            foreach (var kvp in recStaGraphRslt.Value.TopPorts)
            {
                foreach (var edge in kvp.Value)
                {
                    string nodeName = edge.Data.FullName;
                    if (inputs.Contains(nodeName))
                    {
                        inEdges.Add(edge);
                        cellInputs.Remove(nodeName);
                        if (ClockNames.Contains(nodeName))
                        {
                            clockInEdges.Add(edge);
                        }
                    }
                    if (OutputNames.Contains(nodeName))
                    {
                        outEdges.Add(edge);
                        cellOutputs.Remove(nodeName);
                    }
                }
            }
            // Leftover names get new bare nodes, so every declared input and output appears in the
            // model even without timing arcs.
            foreach (var extraInName in cellInputs)
            {
                var extraInEdge = recStaGraphRslt.Value.Graph.CreateNode(m_comp, extraInName);
                inEdges.Add(extraInEdge);
            }
            foreach (var extraOutName in cellOutputs)
            {
                var extraOutEdge = recStaGraphRslt.Value.Graph.CreateNode(m_comp, extraOutName);
                outEdges.Add(extraOutEdge);
            }

            var gm = new CyStaGraphModel(m_comp.LibCellName, recStaGraphRslt.Value.Graph, inEdges, outEdges, clockInEdges);
            // Manual delays are added before GetLibModel so that they appear in the generated
            // library.
            ApplyManualDelays(gm);
            gm.GetLibModel(libGen);
            return CyErr.Ok;
        }

        private void ApplyManualDelays(CyStaGraphModel gm)
        {
            // The late clock-enable delay is read for every component, even one that gets no
            // clk_en arc; with PairIdx 1 the key is "bot_clk_en".
            double clockEnDelay = ((CyStaDelay)TimingParams.Parameters[TimingParamGroup][ClkEnParamName]).Late;

            var clkedComponent = m_comp.MappedComp as ICyPkUdbContent;
            var resetableComponent = m_comp.MappedComp as ICyPkResetableCell;

            // Only clocked UDB contents get a combinational clk_en arc relative to the clock; an
            // INVERT clock polarity makes it negative_unate.
            if (clkedComponent != null)
            {
                CyPolarity clkPolarity;
                clkedComponent.GetClock(out clkPolarity);

                gm.AddPortDelay(CLK_EN_NAME, "combinational", PolToTimingSense( clkPolarity), clockEnDelay, CLK_NAME);
            }

            // The reset delay is read only here, so non-resettable cells need no reset parameter.
            if (resetableComponent != null)
            {
                var resetDelay = ((CyStaDelay)TimingParams.Parameters[TimingParamGroup][ResetParamName]).Late;
                CyPolarity rstPolarity;
                resetableComponent.GetReset(out rstPolarity);

                gm.AddPortDelay(RESET_NAME, "combinational", PolToTimingSense( rstPolarity), resetDelay, CLK_NAME);
            }
        }

        /// <summary>
        /// Lets subclasses build lists inline from a params array.
        /// </summary>
        protected static List<T> MakeList<T>(params T[] items)
        {
            return new List<T>(items);
        }

        /// <summary>
        /// Virtual so that subclasses can use other parameter names; the default is "top_clk_en" or
        /// "bot_clk_en".
        /// </summary>
        protected virtual string ClkEnParamName
        {
            get
            {
                return string.Format("{0}_clk_en", TopOrBot);
            }
        }
        protected virtual string ResetParamName
        {
            get
            {
                return string.Format("{0}_rst", TopOrBot);
            }
        }

        /// <summary>
        /// Returns the subclass's TopPortMapping as is through a public member.
        /// </summary>
        public IDictionary<string, List<string>> Test_GetTopPortMapping()
        {
            return TopPortMapping;
        }
    }
}
