// Written from its callers (the PSoC 6 timing models: CyMxS40GraphModel, CyStaLibertyModel's PSoC 6 part and the
// UDB cells' Liberty models): a block of the device's timing data (one module of a gate-level Verilog netlist, its
// cells from library netlists, its delays from an SDF file), flattened, and the timing graph of the block once some
// of its nets are held constant by the block's configuration.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitLib.Tools.TimingAnalyzer.Verilog
{
    internal class CyVerilogModel
    {
        private readonly string m_verilogFile;
        private readonly string m_sdfFile;
        private readonly string m_moduleName;
        private readonly string m_sdfInstance;
        private readonly string[] m_libraryFiles;

        private Dictionary<string, CyVerilogModule> m_design;
        private Dictionary<string, CyVerilogModule> m_library;
        private CyVerilogSdf m_sdf;
        /// <summary>Each net bit's representative (nets joined by assignments and ports are one net).</summary>
        private readonly Dictionary<string, string> m_netRoot = new Dictionary<string, string>();
        private readonly List<CyCell> m_cells = new List<CyCell>();

        /// <summary>A leaf cell of the flattened block: its pins' nets by pin bit (as the SDF names them).</summary>
        private class CyCell
        {
            public string Path;
            public readonly Dictionary<string, string> Inputs = new Dictionary<string, string>();
            public readonly Dictionary<string, string> Outputs = new Dictionary<string, string>();
        }

        /// <param name="verilogFile">The netlist that holds the module.</param>
        /// <param name="sdfFile">The delays of the netlist's design.</param>
        /// <param name="moduleName">The block's module.</param>
        /// <param name="sdfInstance">The block's instance path in the SDF file's design.</param>
        /// <param name="libraryFiles">The netlists of the cells the block is made of.</param>
        public CyVerilogModel(string verilogFile, string sdfFile, string moduleName, string sdfInstance, string[] libraryFiles)
        {
            m_verilogFile = verilogFile;
            m_sdfFile = sdfFile;
            m_moduleName = moduleName;
            m_sdfInstance = sdfInstance;
            m_libraryFiles = libraryFiles;
            TopInputs = new Dictionary<string, string>();
            TopOutputs = new Dictionary<string, string>();
        }

        /// <summary>The block's input port bits (name[i]), each with its port's name.</summary>
        public IDictionary<string, string> TopInputs { get; private set; }
        /// <summary>The block's output (and inout) port bits, each with its port's name.</summary>
        public IDictionary<string, string> TopOutputs { get; private set; }

        /// <summary>Reads the netlists and delays (each file once for the fitter run, through the cache) and flattens the block.</summary>
        public CyErr Load(CyStaFileCache fileCache)
        {
            CyRsltOrErr<Dictionary<string, CyVerilogModule>> design = fileCache.Read(m_verilogFile, ReadVerilog);
            if (design.IsNotOk)
                return design.Error;
            m_design = design.Value;
            m_library = new Dictionary<string, CyVerilogModule>();
            foreach (string lib in m_libraryFiles)
            {
                CyRsltOrErr<Dictionary<string, CyVerilogModule>> cells = fileCache.Read(lib, ReadVerilog);
                if (cells.IsNotOk)
                    return cells.Error;
                foreach (var kvp in cells.Value)
                    m_library[kvp.Key] = kvp.Value;
            }
            CyRsltOrErr<CyVerilogSdf> sdf = fileCache.Read(m_sdfFile + "|" + m_sdfInstance, key =>
            {
                CyRsltOrErr<string> text = ReadText(m_sdfFile);
                return text.IsOk ? CyVerilogSdf.Parse(text.Value, m_sdfInstance, m_sdfFile) : new CyRsltOrErr<CyVerilogSdf>(text.Error);
            });
            if (sdf.IsNotOk)
                return sdf.Error;
            m_sdf = sdf.Value;

            CyVerilogModule top;
            if (!m_design.TryGetValue(m_moduleName, out top))
                return new CyErr("{0}: no module {1}", m_verilogFile, m_moduleName);
            foreach (CyVerilogDecl decl in top.Decls.Values)
            {
                IDictionary<string, string> ports = decl.Kind == "input" ? TopInputs
                    : decl.Kind == "output" || decl.Kind == "inout" ? TopOutputs : null;
                if (ports != null)
                    foreach (string bit in decl.Bits)
                        ports[bit] = decl.Name;
            }
            return Flatten(top, string.Empty, new Dictionary<string, string>(), 0);
        }

        private static CyRsltOrErr<Dictionary<string, CyVerilogModule>> ReadVerilog(string file)
        {
            CyRsltOrErr<string> text = ReadText(file);
            return text.IsOk ? CyVerilogParser.Parse(text.Value, file) : new CyRsltOrErr<Dictionary<string, CyVerilogModule>>(text.Error);
        }

        private static CyRsltOrErr<string> ReadText(string file)
        {
            CyErr err;
            using (Stream stream = GarbeRiaFile.ReadFile(file, out err))
            {
                if (err.IsNotOk)
                    return new CyRsltOrErr<string>(err);
                using (var reader = new StreamReader(stream))
                    return new CyRsltOrErr<string>(reader.ReadToEnd());
            }
        }

        /// <summary>A net bit of the module at this level: the parent's net its port is bound to, else its own.</summary>
        private static string NetOf(string bit, string prefix, Dictionary<string, string> binding)
        {
            string net;
            if (bit == CyVerilogParser.ZERO || bit == CyVerilogParser.ONE)
                return bit;
            return binding.TryGetValue(bit, out net) ? net : prefix + bit;
        }

        private CyErr Flatten(CyVerilogModule module, string prefix, Dictionary<string, string> binding, int depth)
        {
            if (depth > 64)
                return new CyErr("{0}: module {1} instantiates itself", m_verilogFile, module.Name);
            foreach (var assign in module.Assigns)
                Join(NetOf(assign.Key, prefix, binding), NetOf(assign.Value, prefix, binding));
            foreach (CyVerilogInstance inst in module.Instances)
            {
                CyVerilogModule sub;
                string path = prefix + inst.Name;
                if (m_design.TryGetValue(inst.CellName, out sub) && !m_library.ContainsKey(inst.CellName))
                {
                    var subBinding = new Dictionary<string, string>();
                    foreach (var conn in Connections(sub, inst))
                    {
                        List<string> bits = sub.Decls.ContainsKey(conn.Key) ? sub.Decls[conn.Key].Bits.ToList() : new List<string> { conn.Key + "[0]" };
                        for (int k = 1; k <= Math.Min(bits.Count, conn.Value.Count); k++)
                            subBinding[bits[bits.Count - k]] = NetOf(conn.Value[conn.Value.Count - k], prefix, binding);
                    }
                    CyErr err = Flatten(sub, path + "/", subBinding, depth + 1);
                    if (err.IsNotOk)
                        return err;
                }
                else if (m_library.TryGetValue(inst.CellName, out sub))
                {
                    var cell = new CyCell { Path = path };
                    foreach (var conn in Connections(sub, inst))
                    {
                        CyVerilogDecl decl;
                        if (!sub.Decls.TryGetValue(conn.Key, out decl))
                            return new CyErr("{0}: {1} has no pin {2}", m_verilogFile, inst.CellName, conn.Key);
                        List<string> pins = decl.PinBits.ToList();
                        for (int k = 1; k <= Math.Min(pins.Count, conn.Value.Count); k++)
                        {
                            string net = NetOf(conn.Value[conn.Value.Count - k], prefix, binding);
                            (decl.Kind == "input" ? cell.Inputs : cell.Outputs)[pins[pins.Count - k]] = net;
                        }
                    }
                    m_cells.Add(cell);
                }
                else
                {
                    return new CyErr("{0}: {1} is an instance of {2}, which no netlist defines", m_verilogFile, path, inst.CellName);
                }
            }
            return CyErr.Ok;
        }

        private static IEnumerable<KeyValuePair<string, List<string>>> Connections(CyVerilogModule sub, CyVerilogInstance inst)
        {
            for (int k = 0; k < inst.Positional.Count && k < sub.PortOrder.Count; k++)
                yield return new KeyValuePair<string, List<string>>(sub.PortOrder[k], inst.Positional[k]);
            foreach (var kvp in inst.Named)
                yield return kvp;
        }

        private string Root(string net)
        {
            string parent;
            while (m_netRoot.TryGetValue(net, out parent) && parent != net)
                net = parent;
            return net;
        }

        /// <summary>Joins two nets; a constant, then a name of the top level, stands for the joined net.</summary>
        private void Join(string a, string b)
        {
            a = Root(a);
            b = Root(b);
            if (a == b)
                return;
            bool aFirst = a.StartsWith("'", StringComparison.Ordinal) ||
                (!b.StartsWith("'", StringComparison.Ordinal) && a.Count(c => c == '/') <= b.Count(c => c == '/'));
            if (aFirst)
                m_netRoot[b] = a;
            else
                m_netRoot[a] = b;
        }

        /// <summary>
        /// The block's timing graph: a node for each net that can change, an edge for each path through a cell (its
        /// SDF delay plus the wire's delay to the cell's input) from such a net. A net that the constant ports, the
        /// netlist's constants or cells whose inputs are all constant hold still starts no path. Each port bit of the
        /// block gets the nodes the mapping names (the port's own net when it names none).
        /// </summary>
        public CyRsltOrErr<CyVerilogStaGraph> GenerateGraph(IDictionary<string, bool> constPorts, IDictionary<string, List<string>> topPortMapping = null)
        {
            if (m_design == null)
                return new CyRsltOrErr<CyVerilogStaGraph>(new CyErr("{0}: the timing model is not loaded", m_moduleName));

            var still = new HashSet<string> { CyVerilogParser.ZERO, CyVerilogParser.ONE };
            foreach (string net in constPorts.Keys)
                still.Add(Root(net));
            bool changed = true;
            while (changed)
            {
                changed = false;
                foreach (CyCell cell in m_cells)
                {
                    if (cell.Inputs.Values.All(n => still.Contains(Root(n))))
                    {
                        foreach (string o in cell.Outputs.Values)
                            changed |= still.Add(Root(o));
                    }
                }
            }

            var graph = new CyVerilogStaGraph(new CyStaGraph((CyStaDesign)null));
            foreach (CyCell cell in m_cells)
            {
                List<Tuple<string, string, CyStaDelay>> arcs;
                if (!m_sdf.IoPaths.TryGetValue(cell.Path, out arcs))
                {
                    // A cell without delays passes each input to each output at once.
                    arcs = cell.Inputs.Keys.SelectMany(i => cell.Outputs.Keys.Select(o => Tuple.Create(i, o, CyStaDelay.Zero))).ToList();
                }
                foreach (var arc in arcs)
                {
                    string from, to;
                    if (!cell.Inputs.TryGetValue(arc.Item1, out from) || !cell.Outputs.TryGetValue(arc.Item2, out to))
                        continue;
                    from = Root(from);
                    to = Root(to);
                    if (still.Contains(from) || still.Contains(to))
                        continue;
                    CyStaDelay wire;
                    CyStaDelay delay = m_sdf.Interconnects.TryGetValue(cell.Path + "/" + arc.Item1, out wire) ? arc.Item3.Add(wire) : arc.Item3;
                    graph.Graph.CreateEdge(graph.GetOrCreateNode(from), graph.GetOrCreateNode(to), delay);
                }
            }

            // A net's other names (joined by assignments and ports) find its node too.
            foreach (string name in m_netRoot.Keys)
            {
                var node = graph.GetNode(Root(name));
                if (node != null)
                    graph.AddAlias(name, node);
            }
            foreach (var ports in new[] { TopInputs, TopOutputs })
            {
                bool isInput = ports == TopInputs;
                foreach (string bit in ports.Keys)
                {
                    string net = Root(bit);
                    if (still.Contains(net))
                        continue;
                    var netNode = graph.GetOrCreateNode(net);
                    graph.AddAlias(bit, netNode);
                    if (!isInput)
                        graph.TopOutputNodes[bit] = netNode;
                    List<string> names;
                    if (topPortMapping == null || !topPortMapping.TryGetValue(bit, out names))
                        names = new List<string> { bit };
                    var nodes = new List<CyGraphNode<CyStaNode, CyStaEdge>>();
                    foreach (string name in names)
                    {
                        if (name == netNode.Data.FullName)
                        {
                            nodes.Add(netNode);
                            continue;
                        }
                        var portNode = graph.GetOrCreateNode(name);
                        if (isInput)
                            graph.Graph.CreateEdge(portNode, netNode, 0.0);
                        else
                            graph.Graph.CreateEdge(netNode, portNode, 0.0);
                        nodes.Add(portNode);
                    }
                    graph.TopPorts[bit] = nodes;
                }
            }
            return new CyRsltOrErr<CyVerilogStaGraph>(graph);
        }
    }
}
