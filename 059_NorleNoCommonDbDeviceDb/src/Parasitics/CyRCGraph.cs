// Written from its callers (022's analog device editor and ohm meter, its automation, and the PSoC 3/5 analog
// netlist generator): the RC graph of a device's analog routing, read from the device's parasitics file, with the
// queries those callers make (terminals reachable through closed switches, the resistance between two terminals
// and each switch's share of it) and the SPICE netlist it gives.
//
// The parasitics file (the device data names it, DeviceParams.AnalogParasitics) is plain text, one item a line;
// '*' starts a comment and node "0" is ground:
//     .pin <name>...                     chip terminals (analog access points)
//     .vref <name> <volts>|vdda          a reference node and its voltage (vdda: the design's Vdda)
//     R <name> <node> <node> <ohms>      a wire's resistance
//     S <name> <node> <node> <ohms> [<ohms with the pumps off>]   an analog switch (its resistance when closed)
//     C <name> <node> <node> <farads>    a capacitance
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.DeviceDb.Parasitics
{
    /// <summary>The SPICE simulators the analog netlist generator writes a netlist for (one file each).</summary>
    public enum CySupportedSpiceTool
    {
        LTspice,
        NGspice,
    }

    /// <summary>A node of the RC graph.</summary>
    public class NodeData
    {
        public enum NodeType
        {
            /// <summary>A chip terminal (an analog access point).</summary>
            pin,
            /// <summary>An inner node of the routing.</summary>
            node,
            /// <summary>A reference voltage.</summary>
            vref,
        }

        public NodeData(string name, NodeType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; set; }
        public NodeType Type { get; set; }
        /// <summary>A reference's voltage; NaN: the design's Vdda.</summary>
        public double Voltage { get; set; }

        internal bool IsGround
        {
            get { return Name == CyRCGraph.GROUND; }
        }

        internal NodeData Clone()
        {
            return (NodeData)MemberwiseClone();
        }
    }

    /// <summary>An element of the RC graph between two nodes.</summary>
    public class EdgeData
    {
        public enum EdgeType
        {
            resistor,
            @switch,
            capacitor,
            /// <summary>A reference's voltage source (AttachVrefVoltForSpice).</summary>
            vsource,
        }

        private readonly List<string> m_amuxCtrls = new List<string>();

        public EdgeData(string name, EdgeType type, double value, double pumpOffValue)
        {
            Name = name;
            Type = type;
            Value = value;
            PumpOffValue = pumpOffValue;
        }

        public string Name { get; set; }
        public EdgeType Type { get; set; }
        /// <summary>Ohms (farads for a capacitance, volts for a source); a switch's with the pumps on.</summary>
        public double Value { get; set; }
        /// <summary>A switch's resistance with the charge pumps off.</summary>
        public double PumpOffValue { get; set; }
        /// <summary>A switch an analog mux drives: the mux's control signals (any of them closes it).</summary>
        public IList<string> AmuxCtrls
        {
            get { return m_amuxCtrls; }
        }

        public void AddAmuxCtrl(string ctrl)
        {
            m_amuxCtrls.Add(ctrl);
        }

        public double GetResistance(bool pumpsOn)
        {
            return pumpsOn ? Value : PumpOffValue;
        }

        /// <summary>Whether current flows through it (resistors and switches, not capacitances or sources).</summary>
        internal bool Conducts
        {
            get { return Type == EdgeType.resistor || Type == EdgeType.@switch; }
        }

        internal EdgeData Clone()
        {
            EdgeData copy = new EdgeData(Name, Type, Value, PumpOffValue);
            copy.m_amuxCtrls.AddRange(m_amuxCtrls);
            return copy;
        }
    }

    /// <summary>One SPICE statement as its items (an element's name, nodes and value; a probe's call).</summary>
    public class CySelectiveSpiceData
    {
        private readonly string[] m_items;

        public CySelectiveSpiceData(params string[] items)
        {
            m_items = items;
        }

        public IEnumerable<string> GetAllData
        {
            get { return m_items; }
        }

        public string FirstCol { get { return Col(0); } }
        public string SecondCol { get { return Col(1); } }
        public string ThirdCol { get { return Col(2); } }
        public string FourthCol { get { return Col(3); } }

        private string Col(int i)
        {
            return i < m_items.Length ? m_items[i] : string.Empty;
        }
    }

    /// <summary>Writes SPICE statements; the elements it adds itself are numbered, so their names stay unique.</summary>
    public class CyNetlistStatementGenerator
    {
        private int m_count;

        public string GetStatement(IEnumerable<string> items)
        {
            return string.Join(" ", items);
        }

        public CySelectiveSpiceData GetResisterData(string node1, string node2, string value)
        {
            return new CySelectiveSpiceData("Rcy" + (++m_count), node1, node2, value);
        }

        public CySelectiveSpiceData GetProbeData(string userName, string chipName)
        {
            return new CySelectiveSpiceData("Xcy_probe" + (++m_count), userName, chipName, "cy_probe");
        }
    }

    /// <summary>The RC graph of the analog routing (see the file's top for the parasitics file it reads).</summary>
    public class CyRCGraph : CyHyperGraph<NodeData, EdgeData>
    {
        public const string GROUND = "0";

        private CyRCGraph()
        {
        }

        /// <summary>Reads the parasitics file; err tells of a file that cannot be read or a bad line (the lines before it stay).</summary>
        public CyRCGraph(string fileName, out CyErr err)
        {
            err = CyErr.OK;
            try
            {
                Dictionary<string, CyHGraphNode<NodeData, EdgeData>> nodes = new Dictionary<string, CyHGraphNode<NodeData, EdgeData>>();
                int lineNo = 0;
                foreach (string line in File.ReadAllLines(fileName))
                {
                    lineNo++;
                    string[] items = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (items.Length == 0 || items[0].StartsWith("*"))
                    {
                        continue;
                    }
                    err = ReadLine(items, nodes);
                    if (err.IsNotOk)
                    {
                        err = new CyErr("{0}({1}): {2}", fileName, lineNo, err.Message);
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                err = new CyErr(e, "Cannot read the analog parasitics file '{0}'.", fileName);
            }
        }

        private CyErr ReadLine(string[] items, Dictionary<string, CyHGraphNode<NodeData, EdgeData>> nodes)
        {
            double value = 0, offValue;
            switch (items[0].ToUpperInvariant())
            {
                case ".PIN":
                    foreach (string name in items.Skip(1))
                    {
                        GetOrAddNode(nodes, name).Data.Type = NodeData.NodeType.pin;
                    }
                    return CyErr.OK;
                case ".VREF":
                    if (items.Length != 3 || (items[2] != "vdda" && !TryParse(items[2], out value)))
                    {
                        return new CyErr("expected: .vref <name> <volts>|vdda");
                    }
                    NodeData vref = GetOrAddNode(nodes, items[1]).Data;
                    vref.Type = NodeData.NodeType.vref;
                    vref.Voltage = items[2] == "vdda" ? double.NaN : value;
                    return CyErr.OK;
                case "R":
                case "S":
                case "C":
                    bool isSwitch = items[0].ToUpperInvariant() == "S";
                    if (items.Length < 5 || items.Length > (isSwitch ? 6 : 5) || !TryParse(items[4], out value))
                    {
                        return new CyErr("expected: {0} <name> <node> <node> <value>{1}", items[0], isSwitch ? " [<value>]" : "");
                    }
                    offValue = value;
                    if (items.Length == 6 && !TryParse(items[5], out offValue))
                    {
                        return new CyErr("'{0}' is no number", items[5]);
                    }
                    EdgeData.EdgeType type = isSwitch ? EdgeData.EdgeType.@switch
                        : items[0].ToUpperInvariant() == "R" ? EdgeData.EdgeType.resistor : EdgeData.EdgeType.capacitor;
                    AddEdge(new EdgeData(items[1], type, value, offValue), GetOrAddNode(nodes, items[2]), GetOrAddNode(nodes, items[3]));
                    return CyErr.OK;
                default:
                    return new CyErr("unknown item '{0}'", items[0]);
            }
        }

        private CyHGraphNode<NodeData, EdgeData> GetOrAddNode(Dictionary<string, CyHGraphNode<NodeData, EdgeData>> nodes, string name)
        {
            CyHGraphNode<NodeData, EdgeData> node;
            if (!nodes.TryGetValue(name, out node))
            {
                node = AddNode(new NodeData(name, NodeData.NodeType.node));
                nodes.Add(name, node);
            }
            return node;
        }

        private static bool TryParse(string s, out double value)
        {
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static string Format(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        #region Copies and changes

        /// <summary>A copy to change (switches set, pruned, merged) without changing this graph.</summary>
        public CyRCGraph Clone()
        {
            CyRCGraph copy = new CyRCGraph();
            copy.CopyFrom(Nodes, Edges, e => e.Data.Clone());
            return copy;
        }

        /// <summary>Makes the graph the given nodes and those of the given edges (the data copied by copyEdge, null: left out).</summary>
        private void CopyFrom(IEnumerable<CyHGraphNode<NodeData, EdgeData>> nodes, IEnumerable<CyHGraphEdge<NodeData, EdgeData>> edges,
            Func<CyHGraphEdge<NodeData, EdgeData>, EdgeData> copyEdge)
        {
            List<CyHGraphNode<NodeData, EdgeData>> nodeList = nodes.ToList();
            List<CyHGraphEdge<NodeData, EdgeData>> edgeList = edges.ToList();
            Nodes.Clear();
            Edges.Clear();
            Dictionary<CyHGraphNode<NodeData, EdgeData>, CyHGraphNode<NodeData, EdgeData>> map =
                new Dictionary<CyHGraphNode<NodeData, EdgeData>, CyHGraphNode<NodeData, EdgeData>>();
            foreach (CyHGraphNode<NodeData, EdgeData> node in nodeList)
            {
                map[node] = AddNode(node.Data.Clone());
            }
            foreach (CyHGraphEdge<NodeData, EdgeData> edge in edgeList)
            {
                EdgeData data = copyEdge(edge);
                if (data != null && edge.Nodes.All(map.ContainsKey))
                {
                    AddEdge(data, edge.Nodes.Select(n => map[n]).ToArray());
                }
            }
        }

        public void UpdateNodeName(string oldName, string newName)
        {
            CyHGraphNode<NodeData, EdgeData> node = FindNode(oldName);
            if (node != null)
            {
                node.Data.Name = newName;
            }
        }

        public void UpdateEdgeName(string oldName, string newName)
        {
            CyHGraphEdge<NodeData, EdgeData> edge = FindEdge(oldName);
            if (edge != null)
            {
                edge.Data.Name = newName;
            }
        }

        /// <summary>Each reference node gets its voltage source to ground, so the netlist drives it.</summary>
        public void AttachVrefVoltForSpice()
        {
            CyHGraphNode<NodeData, EdgeData> ground = FindNode(GROUND) ?? AddNode(new NodeData(GROUND, NodeData.NodeType.node));
            foreach (CyHGraphNode<NodeData, EdgeData> vref in Nodes.Where(n => n.Data.Type == NodeData.NodeType.vref).ToList())
            {
                if (!vref.Edges.Any(e => e.Data.Type == EdgeData.EdgeType.vsource))
                {
                    AddEdge(new EdgeData(vref.Data.Name, EdgeData.EdgeType.vsource, vref.Data.Voltage, vref.Data.Voltage), vref, ground);
                }
            }
        }

        /// <summary>A copy in which the active switches (the keys) are closed and every other switch is open (left out).</summary>
        public CyErr SetSwitches(Dictionary<string, string> activeSwitches, out CyRCGraph branch)
        {
            branch = Clone();
            return branch.SetSwitchesAndClean(activeSwitches.Keys, Enumerable.Empty<string>());
        }

        /// <summary>
        /// The static switches are closed, the mux switches stay as switches their mux's controls drive, every other
        /// switch is open (left out); then the inner nodes nothing joins any more are left out. A switch the graph does not
        /// hold is an error (the graph stays as it was).
        /// </summary>
        public CyErr SetSwitchesAndClean(IEnumerable<string> staticSwitches, IEnumerable<string> muxSwitches)
        {
            HashSet<string> closed = new HashSet<string>(staticSwitches);
            HashSet<string> driven = new HashSet<string>(muxSwitches);
            HashSet<string> switches = new HashSet<string>(Edges.Where(e => e.Data.Type == EdgeData.EdgeType.@switch).Select(e => e.Data.Name));
            List<string> unknown = closed.Concat(driven).Where(s => !switches.Contains(s)).Distinct().ToList();
            if (unknown.Count > 0)
            {
                return new CyErr("The analog parasitics hold no switch {0}.", string.Join(", ", unknown));
            }
            CopyFrom(Nodes, Edges, e =>
            {
                if (e.Data.Type != EdgeData.EdgeType.@switch || closed.Contains(e.Data.Name))
                {
                    EdgeData data = e.Data.Clone();
                    data.AmuxCtrls.Clear();
                    return data;
                }
                return driven.Contains(e.Data.Name) ? e.Data.Clone() : null;
            });
            CopyFrom(Nodes.Where(n => n.Edges.Count > 0 || n.Data.Type != NodeData.NodeType.node), Edges, e => e.Data);
            return CyErr.OK;
        }

        /// <summary>Keeps only what the given nodes reach (through any element but ground).</summary>
        public CyErr Prune(IEnumerable<string> nodeNames)
        {
            List<string> names = nodeNames.ToList();
            List<string> unknown = names.Where(n => FindNode(n) == null).ToList();
            if (unknown.Count > 0)
            {
                return new CyErr("The analog parasitics hold no node {0}.", string.Join(", ", unknown));
            }
            HashSet<CyHGraphNode<NodeData, EdgeData>> kept = Reach(names.Select(FindNode), e => true);
            CyHGraphNode<NodeData, EdgeData> ground = FindNode(GROUND);
            if (ground != null && ground.Edges.Any(e => e.Nodes.Any(kept.Contains)))
            {
                kept.Add(ground);
            }
            CopyFrom(Nodes.Where(kept.Contains), Edges, e => e.Data);
            return CyErr.OK;
        }

        /// <summary>Two resistors in series through an inner node that nothing else joins become one (the first one's name).</summary>
        public void MergeResistors()
        {
            bool merged = true;
            while (merged)
            {
                merged = false;
                foreach (CyHGraphNode<NodeData, EdgeData> node in Nodes)
                {
                    if (node.Data.Type != NodeData.NodeType.node || node.Data.IsGround || node.Edges.Count != 2 ||
                        node.Edges.Any(e => e.Data.Type != EdgeData.EdgeType.resistor || e.Nodes.Count != 2))
                    {
                        continue;
                    }
                    CyHGraphEdge<NodeData, EdgeData> first = node.Edges[0], second = node.Edges[1];
                    CyHGraphNode<NodeData, EdgeData> end1 = first.Nodes.First(n => n != node);
                    CyHGraphNode<NodeData, EdgeData> end2 = second.Nodes.First(n => n != node);
                    if (end1 == node || end2 == node || end1 == end2)
                    {
                        continue;
                    }
                    EdgeData sum = new EdgeData(first.Data.Name, EdgeData.EdgeType.resistor,
                        first.Data.Value + second.Data.Value, first.Data.PumpOffValue + second.Data.PumpOffValue);
                    string name1 = end1.Data.Name, name2 = end2.Data.Name;
                    CopyFrom(Nodes.Where(n => n != node), Edges.Where(e => e != first && e != second), e => e.Data);
                    AddEdge(sum, FindNode(name1), FindNode(name2));
                    merged = true;
                    break;
                }
            }
        }

        #endregion

        #region Queries

        private CyHGraphNode<NodeData, EdgeData> FindNode(string name)
        {
            return Nodes.FirstOrDefault(n => n.Data.Name == name);
        }

        private CyHGraphEdge<NodeData, EdgeData> FindEdge(string name)
        {
            return Edges.FirstOrDefault(e => e.Data.Name == name);
        }

        /// <summary>The nodes the starts reach through the edges that pass, not through ground.</summary>
        private static HashSet<CyHGraphNode<NodeData, EdgeData>> Reach(IEnumerable<CyHGraphNode<NodeData, EdgeData>> starts,
            Func<CyHGraphEdge<NodeData, EdgeData>, bool> passes)
        {
            HashSet<CyHGraphNode<NodeData, EdgeData>> seen = new HashSet<CyHGraphNode<NodeData, EdgeData>>();
            Stack<CyHGraphNode<NodeData, EdgeData>> todo = new Stack<CyHGraphNode<NodeData, EdgeData>>(starts);
            while (todo.Count > 0)
            {
                CyHGraphNode<NodeData, EdgeData> node = todo.Pop();
                if (!seen.Add(node) || node.Data.IsGround)
                {
                    continue;
                }
                foreach (CyHGraphEdge<NodeData, EdgeData> edge in node.Edges.Where(passes))
                {
                    foreach (CyHGraphNode<NodeData, EdgeData> other in edge.Nodes.Where(n => !n.Data.IsGround && !seen.Contains(n)))
                    {
                        todo.Push(other);
                    }
                }
            }
            return seen;
        }

        /// <summary>The terminals the starts reach through resistors and switches, each with the start that reaches it.</summary>
        public CyErr GetReachableTerminals(IEnumerable<string> startTerminals, out Dictionary<string, string> reachable)
        {
            reachable = new Dictionary<string, string>();
            foreach (string start in startTerminals)
            {
                CyHGraphNode<NodeData, EdgeData> node = FindNode(start);
                if (node == null)
                {
                    return new CyErr("The analog parasitics hold no terminal {0}.", start);
                }
                foreach (CyHGraphNode<NodeData, EdgeData> n in Reach(new[] { node }, e => e.Data.Conducts))
                {
                    if (n.Data.Type == NodeData.NodeType.pin && !reachable.ContainsKey(n.Data.Name))
                    {
                        reachable.Add(n.Data.Name, start);
                    }
                }
            }
            return CyErr.OK;
        }

        public CyErr GetSwitchResistance(string switchName, bool pumpsOn, out double resistance)
        {
            CyHGraphEdge<NodeData, EdgeData> edge = FindEdge(switchName);
            if (edge == null || edge.Data.Type != EdgeData.EdgeType.@switch)
            {
                resistance = 0;
                return new CyErr("The analog parasitics hold no switch {0}.", switchName);
            }
            resistance = edge.Data.GetResistance(pumpsOn);
            return CyErr.OK;
        }

        /// <summary>
        /// The resistance between two terminals through resistors and switches (the network solved by its node
        /// voltages with 1 A from start to end), and each switch's share of it: the power it takes at that current
        /// (the shares of all elements add up to the resistance).
        /// </summary>
        public CyErr GetPathResistance(string start, string end, bool pumpsOn, out double ohms, out List<CyPair<string, double>> switchShares)
        {
            ohms = 0;
            switchShares = new List<CyPair<string, double>>();
            CyHGraphNode<NodeData, EdgeData> from = FindNode(start), to = FindNode(end);
            if (from == null || to == null)
            {
                return new CyErr("The analog parasitics hold no terminal {0}.", from == null ? start : end);
            }
            List<CyHGraphNode<NodeData, EdgeData>> net = Reach(new[] { from }, e => e.Data.Conducts).ToList();
            if (!net.Contains(to))
            {
                return new CyErr("No route joins {0} and {1}.", start, end);
            }
            if (from == to)
            {
                return CyErr.OK;
            }
            // Node voltages with the end at 0 V: G v = i, one row per other node of the net.
            net.Remove(to);
            Dictionary<CyHGraphNode<NodeData, EdgeData>, int> index = new Dictionary<CyHGraphNode<NodeData, EdgeData>, int>();
            for (int i = 0; i < net.Count; i++)
            {
                index[net[i]] = i;
            }
            double[,] g = new double[net.Count, net.Count + 1];
            List<CyHGraphEdge<NodeData, EdgeData>> elements = Edges.Where(e => e.Data.Conducts && e.Nodes.Count == 2 &&
                (index.ContainsKey(e.Nodes[0]) || e.Nodes[0] == to) && (index.ContainsKey(e.Nodes[1]) || e.Nodes[1] == to)).ToList();
            foreach (CyHGraphEdge<NodeData, EdgeData> e in elements)
            {
                double conductance = 1.0 / Math.Max(e.Data.GetResistance(pumpsOn), 1e-6);
                int a = e.Nodes[0] == to ? -1 : index[e.Nodes[0]];
                int b = e.Nodes[1] == to ? -1 : index[e.Nodes[1]];
                if (a >= 0) g[a, a] += conductance;
                if (b >= 0) g[b, b] += conductance;
                if (a >= 0 && b >= 0)
                {
                    g[a, b] -= conductance;
                    g[b, a] -= conductance;
                }
            }
            g[index[from], net.Count] = 1.0;
            double[] v = Solve(g);
            Func<CyHGraphNode<NodeData, EdgeData>, double> voltage = n => n == to ? 0.0 : v[index[n]];
            ohms = voltage(from);
            foreach (CyHGraphEdge<NodeData, EdgeData> e in elements.Where(x => x.Data.Type == EdgeData.EdgeType.@switch))
            {
                double r = Math.Max(e.Data.GetResistance(pumpsOn), 1e-6);
                double current = (voltage(e.Nodes[0]) - voltage(e.Nodes[1])) / r;
                if (Math.Abs(current) > 1e-9)
                {
                    switchShares.Add(new CyPair<string, double>(e.Data.Name, current * current * r));
                }
            }
            return CyErr.OK;
        }

        /// <summary>Gaussian elimination with partial pivoting of an n x (n+1) augmented matrix.</summary>
        private static double[] Solve(double[,] m)
        {
            int n = m.GetLength(0);
            for (int col = 0; col < n; col++)
            {
                int pivot = col;
                for (int row = col + 1; row < n; row++)
                {
                    if (Math.Abs(m[row, col]) > Math.Abs(m[pivot, col])) pivot = row;
                }
                for (int k = 0; k <= n; k++)
                {
                    double t = m[col, k]; m[col, k] = m[pivot, k]; m[pivot, k] = t;
                }
                for (int row = col + 1; row < n; row++)
                {
                    double f = m[row, col] / m[col, col];
                    for (int k = col; k <= n; k++) m[row, k] -= f * m[col, k];
                }
            }
            double[] x = new double[n];
            for (int row = n - 1; row >= 0; row--)
            {
                double s = m[row, n];
                for (int k = row + 1; k < n; k++) s -= m[row, k] * x[k];
                x[row] = s / m[row, row];
            }
            return x;
        }

        #endregion

        #region SPICE

        /// <summary>The element's statement(s): a switch its mux drives is a cy_sw on a control node its controls drive through cy_or.</summary>
        private IEnumerable<CySelectiveSpiceData> GetElementData(CyHGraphEdge<NodeData, EdgeData> e, CySupportedSpiceTool tool, bool pumpsOn, double vdda)
        {
            string n1 = e.Nodes[0].Data.Name, n2 = e.Nodes.Count > 1 ? e.Nodes[1].Data.Name : GROUND;
            switch (e.Data.Type)
            {
                case EdgeData.EdgeType.capacitor:
                    yield return new CySelectiveSpiceData("C" + e.Data.Name, n1, n2, Format(e.Data.Value));
                    break;
                case EdgeData.EdgeType.vsource:
                    yield return new CySelectiveSpiceData("V" + e.Data.Name, n1, n2, Format(double.IsNaN(e.Data.Value) ? vdda : e.Data.Value));
                    break;
                default:
                    string r = Format(e.Data.GetResistance(pumpsOn));
                    if (e.Data.AmuxCtrls.Count == 0)
                    {
                        yield return new CySelectiveSpiceData("R" + e.Data.Name, n1, n2, r);
                        break;
                    }
                    string ctl = e.Data.Name + "_ctl";
                    for (int i = 0; i < e.Data.AmuxCtrls.Count; i++)
                    {
                        string c = e.Data.AmuxCtrls[i];
                        yield return new CySelectiveSpiceData("X" + e.Data.Name + "_or" + i, c, ctl, c, "cy_or");
                    }
                    yield return new CySelectiveSpiceData("X" + e.Data.Name, n1, n2, ctl, "cy_sw",
                        tool == CySupportedSpiceTool.LTspice ? "PARAMS: r=" + r : "r=" + r);
                    break;
            }
        }

        /// <summary>The statements of what the net's nodes reach, after a comment line with the net's name.</summary>
        public CyErr GetBatchSpice(CySupportedSpiceTool tool, bool pumpsOn, double vdda, string netName, List<string> nodeNames,
            CyNetlistStatementGenerator generator, out string data)
        {
            List<string> lines = new List<string> { "* " + netName };
            HashSet<CyHGraphNode<NodeData, EdgeData>> reached = Reach(nodeNames.Select(FindNode).Where(n => n != null), e => true);
            foreach (CyHGraphEdge<NodeData, EdgeData> e in Edges.Where(x => x.Nodes.Any(reached.Contains)))
            {
                lines.AddRange(GetElementData(e, tool, pumpsOn, vdda).Select(d => generator.GetStatement(d.GetAllData)));
            }
            data = string.Join(Environment.NewLine, lines);
            return CyErr.OK;
        }

        /// <summary>A cy_probe call for each chip node (the key) that joins it to its user name (the value).</summary>
        public List<string> GetBatchCyProbeCalls(Dictionary<string, string> chipUserNames, CyNetlistStatementGenerator generator)
        {
            return chipUserNames.Select(kv => generator.GetStatement(generator.GetProbeData(kv.Value, kv.Key).GetAllData)).ToList();
        }

        /// <summary>The nodes (but ground) that fewer than two elements join: a simulator reports them.</summary>
        public List<string> GetSpiceNodesLessTwoConns()
        {
            return Nodes.Where(n => !n.Data.IsGround && n.Edges.Count < 2).Select(n => n.Data.Name).ToList();
        }

        /// <summary>The probes of the terminals (chip name to user name) and the elements of what the start reaches.</summary>
        public CyErr GetSelectiveSpice(bool pumpsOn, double vdda, string start, Dictionary<string, string> chipUserNames,
            out List<CySelectiveSpiceData> probes, out List<CySelectiveSpiceData> elements)
        {
            CyNetlistStatementGenerator generator = new CyNetlistStatementGenerator();
            probes = chipUserNames.Select(kv => generator.GetProbeData(kv.Value, kv.Key)).ToList();
            elements = new List<CySelectiveSpiceData>();
            CyHGraphNode<NodeData, EdgeData> node = FindNode(start);
            if (node == null)
            {
                return new CyErr("The analog parasitics hold no terminal {0}.", start);
            }
            HashSet<CyHGraphNode<NodeData, EdgeData>> reached = Reach(new[] { node }, e => true);
            foreach (CyHGraphEdge<NodeData, EdgeData> e in Edges.Where(x => x.Nodes.Any(reached.Contains)))
            {
                elements.AddRange(GetElementData(e, CySupportedSpiceTool.LTspice, pumpsOn, vdda));
            }
            return CyErr.OK;
        }

        #endregion
    }
}
