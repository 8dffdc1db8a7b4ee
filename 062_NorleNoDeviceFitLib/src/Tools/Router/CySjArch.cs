// Written from its callers (absent from the first commit): the routing architecture the fitter
// describes for the external router (sjrouter): block types with ports and nets, instances of block
// types whose ports are joined (terminals) to their parent's nets, and permutes (groups of nets any
// of which may be swapped); and the switches and terminals the router reports as used.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitLib.Tools.Router
{
    /// <summary>An element of the architecture that describes its part for the router and takes back
    /// the switches and terminals the router used in it.</summary>
    public interface ICySjArchMember
    {
        IEnumerable<string> GenerateBlocksForArch(CySjArch arch, CySjBlockType parent);
        void GenerateConnectionsForArch(CySjArch arch, CySjBlockType parent);
        bool ApplySwitch(CySignal sig, CySjRoutedSwitch sw, bool from, bool routeSuccess);
        bool ApplyTerminal(CySignal sig, CySjRoutedTerminal term, bool routeSuccess);
    }

    /// <summary>The block types of the architecture, by name, and the top block (the chip).</summary>
    public class CySjArch
    {
        private readonly Dictionary<string, CySjBlockType> m_types = new Dictionary<string, CySjBlockType>();

        public CySjArch() : this(string.Empty) { }

        public CySjArch(string name) { Name = name; }

        /// <summary>The die the architecture describes.</summary>
        public string Name { get; private set; }

        /// <summary>The block the router starts from: the chip.</summary>
        public CySjBlockType Top { get; set; }

        public IEnumerable<CySjBlockType> BlockTypes { get { return m_types.Values; } }

        /// <summary>Makes a block type; a name is made once.</summary>
        public CySjBlockType CreateBlockType(string name)
        {
            if (m_types.ContainsKey(name))
                throw new ArgumentException(string.Format("Block type '{0}' exists already.", name));
            CySjBlockType type = new CySjBlockType(this, name);
            m_types[name] = type;
            return type;
        }

        public CySjBlockType GetBlockType(string name)
        {
            CySjBlockType type;
            if (!m_types.TryGetValue(name, out type))
                throw new KeyNotFoundException(string.Format("No block type '{0}'.", name));
            return type;
        }

        public bool TryGetBlockType(string name, out CySjBlockType type) { return m_types.TryGetValue(name, out type); }

        public bool BlockTypeExists(string name) { return m_types.ContainsKey(name); }

        /// <summary>Writes the architecture for the router: each block type used under the top block, inner
        /// ones first, with its ports, nets, wires, switches, instances (and their terminals) and permutes.</summary>
        public CyErr Generate(string filename)
        {
            if (Top == null)
                return new CyErr("The routing architecture has no top block.");
            try
            {
                List<CySjBlockType> order = new List<CySjBlockType>();
                AddInOrder(Top, order, new HashSet<CySjBlockType>());
                XElement root = new XElement("architecture", new XAttribute("name", Name), new XAttribute("top", Top.Name));
                foreach (CySjBlockType type in order)
                    root.Add(type.ToXml());
                new XDocument(root).Save(filename);
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                return new CyErr(e);
            }
        }

        private static void AddInOrder(CySjBlockType type, List<CySjBlockType> order, HashSet<CySjBlockType> seen)
        {
            if (!seen.Add(type))
                return;
            foreach (CySjInst inst in type.Insts.Values)
                AddInOrder(inst.Block, order, seen);
            order.Add(type);
        }
    }

    /// <summary>The electrical values every switch of a block type starts with.</summary>
    public class CySjSwitchDefaults
    {
        public bool Buffered { get; set; }
        public double Resistance { get; set; }
        public double Capacitance { get; set; }
    }

    /// <summary>A block type: its size, its ports (by name, by jack and by side), its nets, wires and
    /// switches, the instances of other block types inside it and its permutes.</summary>
    public class CySjBlockType
    {
        internal CySjBlockType(CySjArch arch, string name)
        {
            Arch = arch;
            Name = name;
            Ports = new Dictionary<string, CySjPort>();
            PortsByJack = new List<CySjPort>();
            Left = new List<CySjPort>();
            Top = new List<CySjPort>();
            Right = new List<CySjPort>();
            Bottom = new List<CySjPort>();
            Nets = new Dictionary<string, CySjNet>();
            Wires = new List<CySjWire>();
            SwitchList = new List<CySjSwitch>();
            Switches = new CySjSwitchDefaults();
            Insts = new Dictionary<string, CySjInst>();
            Permutes = new Dictionary<string, CySjPermute>();
        }

        public CySjArch Arch { get; private set; }
        public string Name { get; private set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public Dictionary<string, CySjPort> Ports { get; private set; }
        /// <summary>The ports by jack index (null where no port has the index).</summary>
        public List<CySjPort> PortsByJack { get; private set; }
        /// <summary>The ports on each side (0 left, 1 top, 2 right, 3 bottom).</summary>
        public List<CySjPort> Left { get; private set; }
        public List<CySjPort> Top { get; private set; }
        public List<CySjPort> Right { get; private set; }
        public List<CySjPort> Bottom { get; private set; }
        public Dictionary<string, CySjNet> Nets { get; private set; }
        public List<CySjWire> Wires { get; private set; }
        public List<CySjSwitch> SwitchList { get; private set; }
        /// <summary>The values new switches of this block type take.</summary>
        public CySjSwitchDefaults Switches { get; private set; }
        public Dictionary<string, CySjInst> Insts { get; private set; }
        public Dictionary<string, CySjPermute> Permutes { get; private set; }

        /// <summary>Adds a port made apart from the block; a name is added once.</summary>
        public CySjPort AddPort(CySjPort port)
        {
            if (Ports.ContainsKey(port.Name))
                throw new ArgumentException(string.Format("Block type '{0}' has a port '{1}' already.", Name, port.Name));
            port.Owner = this;
            Ports[port.Name] = port;
            if (port.JackIdx >= 0)
            {
                while (PortsByJack.Count <= port.JackIdx)
                    PortsByJack.Add(null);
                PortsByJack[port.JackIdx] = port;
            }
            return port;
        }

        public CySjPort CreatePort(string name, CyDirection direction)
        {
            return AddPort(new CySjPort(name, direction));
        }

        /// <summary>A port at a jack index of the block.</summary>
        public CySjPort CreatePort(string name, CyDirection direction, int jackIdx)
        {
            return AddPort(new CySjPort(name, direction) { JackIdx = jackIdx });
        }

        /// <summary>A port on a side of the block (0 left, 1 top, 2 right, 3 bottom).</summary>
        public CySjPort CreatePort(string name, CyDirection direction, byte side)
        {
            return CreatePortOnSide(name, direction, side);
        }

        public CySjPort CreatePortOnSide(string name, CyDirection direction, byte side)
        {
            CySjPort port = CreatePort(name, direction);
            switch (side)
            {
                case 0: port.X = 0; Left.Add(port); break;
                case 1: port.Y = 0; Top.Add(port); break;
                case 2: port.X = Width; Right.Add(port); break;
                case 3: port.Y = Height; Bottom.Add(port); break;
                default: throw new ArgumentOutOfRangeException("side");
            }
            return port;
        }

        public CySjNet CreateNet(string name)
        {
            if (Nets.ContainsKey(name))
                throw new ArgumentException(string.Format("Block type '{0}' has a net '{1}' already.", Name, name));
            CySjNet net = new CySjNet(this, name);
            Nets[name] = net;
            return net;
        }

        /// <summary>A port with a net of its name inside the block, the port's net.</summary>
        public CySjPort CreatePortAndNet(string name, CyDirection direction)
        {
            return AddNet(CreatePort(name, direction));
        }

        /// <summary>A port at a jack index of the block with a net of its name inside the block.</summary>
        public CySjPort CreatePortAndNet(string name, CyDirection direction, int jackIdx)
        {
            return AddNet(CreatePort(name, direction, jackIdx));
        }

        private CySjPort AddNet(CySjPort port)
        {
            port.Net = CreateNet(port.Name);
            port.Net.Ports.Add(port);
            return port;
        }

        /// <summary>A wire of the block from (x1, y1) to (x2, y2).</summary>
        public CySjWire CreateWire(string name, int x1, int y1, int x2, int y2)
        {
            CySjWire wire = new CySjWire(this, name, x1, y1, x2, y2);
            Wires.Add(wire);
            return wire;
        }

        /// <summary>A switch that drives net <paramref name="to"/> from net <paramref name="from"/>, with the block's switch values.</summary>
        public CySjSwitch CreateSwitch(string name, CySjNet from, CySjNet to)
        {
            CySjSwitch sw = new CySjSwitch(this, name, from, to)
            {
                Buffered = Switches.Buffered,
                Resistance = Switches.Resistance,
                Capacitance = Switches.Capacitance,
            };
            SwitchList.Add(sw);
            return sw;
        }

        /// <summary>A pair of switches at (x, y), a to b (forward) named "name_f" and b to a (back) named "name_b", as the route reader reads them, each loading its input with the given capacitance.</summary>
        public CyPair<CySjSwitch, CySjSwitch> CreateBidirSwitch(string name, CySjNet a, CySjNet b, bool buffered, int x, int y, double loadCap)
        {
            CySjSwitch ab = CreateSwitch(name + "_f", a, b);
            CySjSwitch ba = CreateSwitch(name + "_b", b, a);
            foreach (CySjSwitch sw in new[] { ab, ba })
            {
                sw.Buffered = buffered;
                sw.X = x;
                sw.Y = y;
                sw.InputCapacitance = loadCap;
            }
            return new CyPair<CySjSwitch, CySjSwitch>(ab, ba);
        }

        public CySjInst CreateInst(string name, CySjBlockType type)
        {
            if (Insts.ContainsKey(name))
                throw new ArgumentException(string.Format("Block type '{0}' has an instance '{1}' already.", Name, name));
            CySjInst inst = new CySjInst(this, name, type);
            Insts[name] = inst;
            return inst;
        }

        public CySjPermute CreatePermute(string name, int size)
        {
            CySjPermute permute = new CySjPermute(this, name, size);
            Permutes[name] = permute;
            return permute;
        }

        internal XElement ToXml()
        {
            XElement e = new XElement("blocktype", new XAttribute("name", Name),
                new XAttribute("width", Width), new XAttribute("height", Height));
            foreach (CySjPort p in Ports.Values)
                e.Add(new XElement("port", new XAttribute("name", p.Name), new XAttribute("dir", p.Direction),
                    new XAttribute("net", p.Net == null ? string.Empty : p.Net.Name),
                    new XAttribute("x", p.X), new XAttribute("y", p.Y)));
            foreach (CySjNet n in Nets.Values)
                e.Add(new XElement("net", new XAttribute("name", n.Name)));
            foreach (CySjWire w in Wires)
                e.Add(new XElement("wire", new XAttribute("name", w.Name),
                    new XAttribute("x1", w.X1), new XAttribute("y1", w.Y1), new XAttribute("x2", w.X2), new XAttribute("y2", w.Y2),
                    new XAttribute("r", w.RperLen), new XAttribute("c", w.CperLen),
                    w.Nets.Select(t => new XElement("tap", new XAttribute("pos", t.Key), new XAttribute("net", t.Value.Name)))));
            foreach (CySjSwitch s in SwitchList)
                e.Add(new XElement("switch", new XAttribute("name", s.Name), new XAttribute("from", s.From.Name),
                    new XAttribute("to", s.To.Name), new XAttribute("buffered", s.Buffered),
                    new XAttribute("r", s.Resistance), new XAttribute("c", s.Capacitance), new XAttribute("cin", s.InputCapacitance),
                    new XAttribute("x", s.X), new XAttribute("y", s.Y)));
            foreach (CySjInst i in Insts.Values)
                e.Add(new XElement("inst", new XAttribute("name", i.Name), new XAttribute("type", i.Block.Name),
                    new XAttribute("x", i.X), new XAttribute("y", i.Y), new XAttribute("flip", i.Flip),
                    new XAttribute("row", i.CompRow), new XAttribute("col", i.CompCol), new XAttribute("idx", i.CompIdx),
                    i.Terminals.Values.Select(t => new XElement("term", new XAttribute("port", t.Port.Name), new XAttribute("net", t.Net.Name)))));
            foreach (CySjPermute m in Permutes.Values)
                e.Add(new XElement("permute", new XAttribute("name", m.Name), new XAttribute("size", m.Size),
                    m.Inputs.Select((n, k) => new XElement("in", new XAttribute("net", n.Name), new XAttribute("name", m.InputNames[k] ?? n.Name))),
                    m.Outputs.Select((n, k) => new XElement("out", new XAttribute("net", n.Name), new XAttribute("name", m.OutputNames[k] ?? n.Name)))));
            return e;
        }

        public override string ToString() { return Name; }
    }

    /// <summary>A straight wire of a block type and the nets that tap it, by their place along it.</summary>
    public class CySjWire : ICySjNetAcceptor
    {
        internal CySjWire(CySjBlockType owner, string name, int x1, int y1, int x2, int y2)
        {
            Owner = owner;
            Name = name;
            X1 = x1; Y1 = y1; X2 = x2; Y2 = y2;
            Nets = new SortedDictionary<int, CySjNet>();
        }

        public CySjBlockType Owner { get; private set; }
        public string Name { get; private set; }
        public int X1 { get; private set; }
        public int Y1 { get; private set; }
        public int X2 { get; private set; }
        public int Y2 { get; private set; }
        /// <summary>Resistance and capacitance per unit of length.</summary>
        public double RperLen { get; set; }
        public double CperLen { get; set; }
        public SortedDictionary<int, CySjNet> Nets { get; private set; }

        /// <summary>A net taps the wire at a place along it (one net a place).</summary>
        public void AddNet(int pos, CySjNet net)
        {
            Nets[pos] = net;
            if (!net.Wires.Contains(this))
                net.Wires.Add(this);
        }

        public IEnumerable<CySjNet> GetNets() { return Nets.Values.Distinct(); }

        public void ReplaceNet(CySjNet origNet, CySjNet newNet)
        {
            foreach (int pos in Nets.Where(t => t.Value == origNet).Select(t => t.Key).ToList())
                Nets[pos] = newNet;
            origNet.Wires.Remove(this);
            if (!newNet.Wires.Contains(this))
                newNet.Wires.Add(this);
        }
    }

    /// <summary>A switch of a block type that drives one of its nets from another.</summary>
    public class CySjSwitch
    {
        internal CySjSwitch(CySjBlockType owner, string name, CySjNet from, CySjNet to)
        {
            Owner = owner;
            Name = name;
            From = from;
            To = to;
        }

        public CySjBlockType Owner { get; private set; }
        public string Name { get; private set; }
        public CySjNet From { get; private set; }
        public CySjNet To { get; private set; }
        public bool Buffered { get; set; }
        public double Resistance { get; set; }
        public double Capacitance { get; set; }
        public double InputCapacitance { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    /// <summary>A port of a block type and the net inside the block it is on.</summary>
    public class CySjPort : ICySjNetAcceptor
    {
        /// <summary>A port made apart from its block, which takes it with <see cref="CySjBlockType.AddPort"/>.</summary>
        public CySjPort(string name, CyDirection direction)
        {
            Name = name;
            Direction = direction;
            JackIdx = -1;
        }

        public CySjBlockType Owner { get; internal set; }
        public string Name { get; private set; }
        public CyDirection Direction { get; set; }
        public CySjNet Net { get; set; }
        /// <summary>The jack index of the port on its block (-1 for none).</summary>
        public int JackIdx { get; set; }
        /// <summary>Where the port is on its block.</summary>
        public int X { get; set; }
        public int Y { get; set; }

        public IEnumerable<CySjNet> GetNets() { if (Net != null) yield return Net; }

        public void ReplaceNet(CySjNet origNet, CySjNet newNet)
        {
            if (Net != origNet)
                return;
            Net = newNet;
            if (origNet != null) origNet.Ports.Remove(this);
            if (newNet != null) newNet.Ports.Add(this);
        }

        public override string ToString() { return Name; }
    }

    /// <summary>A net of a block type: the block's ports on it and the instances' terminals joined to it.</summary>
    public class CySjNet
    {
        internal CySjNet(CySjBlockType owner, string name)
        {
            Owner = owner;
            Name = name;
            Ports = new List<CySjPort>();
            Terms = new List<CySjTerm>();
            Wires = new List<CySjWire>();
        }

        public CySjBlockType Owner { get; private set; }
        public string Name { get; private set; }
        public List<CySjPort> Ports { get; private set; }
        public List<CySjTerm> Terms { get; private set; }
        /// <summary>The wires the net taps.</summary>
        public List<CySjWire> Wires { get; private set; }

        /// <summary>All that is joined to the net: the block's ports, the instances' terminals and the wires.</summary>
        public IEnumerable<ICySjNetAcceptor> Terminals
        {
            get { return Ports.Cast<ICySjNetAcceptor>().Concat(Terms).Concat(Wires); }
        }

        /// <summary>Joins the other net into this one: its ports and terminals come onto this net and
        /// it leaves its block.</summary>
        public void Merge(CySjNet other)
        {
            if (other == this)
                return;
            foreach (CySjPort port in other.Ports)
                port.Net = this;
            foreach (CySjTerm term in other.Terms)
                term.Net = this;
            foreach (CySjWire wire in other.Wires)
                foreach (int pos in wire.Nets.Where(t => t.Value == other).Select(t => t.Key).ToList())
                    wire.Nets[pos] = this;
            Ports.AddRange(other.Ports);
            Terms.AddRange(other.Terms);
            Wires.AddRange(other.Wires);
            other.Ports.Clear();
            other.Terms.Clear();
            other.Wires.Clear();
            if (other.Owner.Nets.ContainsKey(other.Name) && other.Owner.Nets[other.Name] == other)
                other.Owner.Nets.Remove(other.Name);
        }

        public override string ToString() { return Name; }
    }

    /// <summary>An instance of a block type inside another, with the terminals that join its ports to nets.</summary>
    public class CySjInst
    {
        private readonly Dictionary<string, CySjTerm> m_terms = new Dictionary<string, CySjTerm>();

        internal CySjInst(CySjBlockType parent, string name, CySjBlockType block)
        {
            Parent = parent;
            Name = name;
            Block = block;
            CompRow = CompCol = CompIdx = -1;
        }

        public CySjBlockType Parent { get; private set; }
        public string Name { get; private set; }
        public CySjBlockType Block { get; private set; }
        /// <summary>Where the instance is among its kind (row, column, index; -1 when unset).</summary>
        public int CompRow { get; set; }
        public int CompCol { get; set; }
        public int CompIdx { get; set; }
        /// <summary>Where the instance is in its parent, and whether it is mirrored there.</summary>
        public int X { get; set; }
        public int Y { get; set; }
        public bool Flip { get; set; }
        /// <summary>The terminals by the name of their port.</summary>
        public Dictionary<string, CySjTerm> Terminals { get { return m_terms; } }

        /// <summary>Joins a port of the instance's block type to a net of its parent; a port is joined once.</summary>
        public CySjTerm CreateTerm(CySjPort port, CySjNet net)
        {
            if (port.Owner != Block)
                throw new ArgumentException(string.Format("'{0}' is no port of '{1}'.", port.Name, Block.Name));
            if (m_terms.ContainsKey(port.Name))
                throw new ArgumentException(string.Format("Port '{0}' of '{1}' is joined already.", port.Name, Name));
            CySjTerm term = new CySjTerm(this, port, net);
            m_terms[port.Name] = term;
            net.Terms.Add(term);
            return term;
        }

        public CySjTerm GetTerm(string portName)
        {
            CySjTerm term;
            return m_terms.TryGetValue(portName, out term) ? term : null;
        }

        public override string ToString() { return Name; }
    }

    /// <summary>A port of an instance joined to a net of the instance's parent.</summary>
    public class CySjTerm : ICySjNetAcceptor
    {
        internal CySjTerm(CySjInst inst, CySjPort port, CySjNet net)
        {
            Inst = inst;
            Port = port;
            Net = net;
        }

        public CySjInst Inst { get; private set; }
        public CySjPort Port { get; private set; }
        public CySjNet Net { get; set; }

        public IEnumerable<CySjNet> GetNets() { if (Net != null) yield return Net; }

        /// <summary>Moves the terminal from one net to another.</summary>
        public void ReplaceNet(CySjNet origNet, CySjNet newNet)
        {
            if (Net != origNet)
                return;
            Net = newNet;
            if (origNet != null) origNet.Terms.Remove(this);
            if (newNet != null) newNet.Terms.Add(this);
        }
    }

    /// <summary>A group of input and output nets the router may swap among themselves.</summary>
    public class CySjPermute
    {
        private readonly List<CySjNet> m_inputs = new List<CySjNet>();
        private readonly List<CySjNet> m_outputs = new List<CySjNet>();
        private readonly List<string> m_inputNames = new List<string>();
        private readonly List<string> m_outputNames = new List<string>();

        internal CySjPermute(CySjBlockType owner, string name, int size)
        {
            Owner = owner;
            Name = name;
            Size = size;
        }

        /// <summary>A permute of the block type that its caller files with the block type's permutes.</summary>
        public CySjPermute(string name, int size, CySjBlockType owner) : this(owner, name, size) { }

        public CySjBlockType Owner { get; private set; }
        public string Name { get; private set; }
        public int Size { get; private set; }
        public IList<CySjNet> Inputs { get { return m_inputs.AsReadOnly(); } }
        public IList<CySjNet> Outputs { get { return m_outputs.AsReadOnly(); } }
        public bool HasInputAndOutputConnections { get { return m_inputs.Count > 0 && m_outputs.Count > 0; } }

        public void AddInput(CySjNet net) { AddInput(null, net); }
        public void AddOutput(CySjNet net) { AddOutput(null, net); }

        /// <summary>The names the permute's pins are given (null for one given no name), in the order of the nets.</summary>
        public IList<string> InputNames { get { return m_inputNames.AsReadOnly(); } }
        public IList<string> OutputNames { get { return m_outputNames.AsReadOnly(); } }

        /// <summary>A net that comes in on a pin of the given name.</summary>
        public void AddInput(string name, CySjNet net) { m_inputs.Add(net); m_inputNames.Add(name); }
        public void AddOutput(string name, CySjNet net) { m_outputs.Add(net); m_outputNames.Add(name); }

        /// <summary>The net on the input pin of that name, null when there is none.</summary>
        public CySjNet GetInput(string name)
        {
            int idx = m_inputNames.IndexOf(name);
            return idx < 0 ? null : m_inputs[idx];
        }
    }

    /// <summary>The nets the router reports, read from its route file: lines "net name", then "switch name" and
    /// "term name" lines for what it used, then "end name" (a name may be quoted).</summary>
    public class CySjRouterOutput
    {
        private CySjRouterOutput(List<CySjRoutedNet> nets) { RoutedNets = nets; }

        public IEnumerable<CySjRoutedNet> RoutedNets { get; private set; }

        /// <summary>Reads the route file; the first fault stops the reading (the nets closed so far are kept).</summary>
        public static CyErr ParseOutputFile(string file, out CySjRouterOutput routerOutput)
        {
            CyErr err = CyErr.Ok;
            List<CySjRoutedNet> nets = new List<CySjRoutedNet>();
            routerOutput = null;
            try
            {
                CySjRoutedNet curNet = null;
                foreach (string rawLine in File.ReadAllLines(file))
                {
                    string line = rawLine.Trim();
                    if (line.Length == 0)
                        continue;
                    int idx = line.IndexOf(' ');
                    string keyword = idx < 0 ? line : line.Substring(0, idx);
                    string name = idx < 0 ? string.Empty : line.Substring(idx + 1).Trim();
                    if (name.Length > 1 && name[0] == '"' && name[name.Length - 1] == '"')
                        name = name.Substring(1, name.Length - 2);
                    if (name.Length == 0 || name[0] == '"')
                        err = new CyErr("Line '{0}' has no proper name.", line);
                    else if (keyword == "net")
                    {
                        if (curNet != null)
                            err = new CyErr("Net '{0}' is nested inside Net '{1}'", name, curNet.Name);
                        else
                            curNet = new CySjRoutedNet(name);
                    }
                    else if (curNet == null)
                        err = new CyErr("'{0} {1}' is not part of a Net", keyword, name);
                    else if (keyword == "end")
                    {
                        if (!curNet.HasElements)
                            err = new CyErr("Net '{0}' does not have any routing resources", curNet.Name);
                        nets.Add(curNet);
                        curNet = null;
                    }
                    else if (keyword == "switch")
                    {
                        // Input and output stubs are no switches of the device; a "Stub-" prefix is dropped.
                        if (name.StartsWith("IStub-") || name.StartsWith("OStub-"))
                            continue;
                        if (name.StartsWith("Stub-"))
                            name = name.Substring(5);
                        curNet.AddSwitch(name.Replace("==>Stub-", "==>"));
                    }
                    else if (keyword == "term")
                        curNet.AddTerminal(name);
                    else
                        err = new CyErr("Unknown keyword '{0}'", keyword);
                    if (err.IsNotOk)
                        break;
                }
                if (err.IsOk && curNet != null)
                    err = new CyErr("Unclosed block for net '{0}'", curNet.Name);
                routerOutput = new CySjRouterOutput(nets);
            }
            catch (Exception e)
            {
                err = new CyErr(e);
            }
            return err;
        }
    }

    /// <summary>A net the router routed: its switches and terminals in the order reported; the first terminal drives it.</summary>
    public class CySjRoutedNet
    {
        private readonly List<CySjRoutedItem> m_items = new List<CySjRoutedItem>();

        public CySjRoutedNet(string name) { Name = name; }

        public string Name { get; private set; }
        public bool HasElements { get { return m_items.Count > 0; } }
        public IEnumerable<CySjRoutedItem> Items { get { return m_items; } }
        public CySjRoutedTerminal Driver { get; private set; }
        public IEnumerable<CySjRoutedSwitch> Switches { get { return m_items.OfType<CySjRoutedSwitch>(); } }
        public IEnumerable<CySjRoutedTerminal> Terminals { get { return m_items.OfType<CySjRoutedTerminal>(); } }

        public void AddSwitch(string name) { m_items.Add(new CySjRoutedSwitch(name)); }

        public void AddTerminal(string name)
        {
            CySjRoutedTerminal term = new CySjRoutedTerminal(name, Driver == null ? CyDirection.OUTPUT : CyDirection.INPUT);
            m_items.Add(term);
            if (Driver == null)
                Driver = term;
        }
    }

    /// <summary>A resource the router used, by its full name.</summary>
    public abstract class CySjRoutedItem
    {
        protected CySjRoutedItem(string name) { Fullname = name; }

        public string Fullname { get; private set; }

        public override string ToString() { return Fullname; }

        /// <summary>"a:b:c.port" or "a:b:port" gives the instance path a, b (and c) and the port.</summary>
        protected static string[] SplitPath(string name, out string port)
        {
            string[] chunks = name.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            string[] parts = chunks[0].Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            if (chunks.Length == 2)
            {
                port = chunks[1];
                return parts;
            }
            port = parts[parts.Length - 1];
            return parts.Take(parts.Length - 1).ToArray();
        }
    }

    /// <summary>A switch the router used, named "from==>to" (or "to" alone): the instance path and port of each end.</summary>
    public class CySjRoutedSwitch : CySjRoutedItem
    {
        public CySjRoutedSwitch(string name) : base(name)
        {
            string[] ends = name.Split(new[] { "==>" }, StringSplitOptions.RemoveEmptyEntries);
            string port;
            ToPath = SplitPath(ends[ends.Length - 1], out port);
            To = port;
            if (ends.Length > 1)
            {
                FromPath = SplitPath(ends[0], out port);
                From = port;
            }
        }

        public string[] FromPath { get; private set; }
        public string From { get; private set; }
        public string[] ToPath { get; private set; }
        public string To { get; private set; }
        public string Name { get { return Fullname; } }
    }

    /// <summary>A terminal the router used, "instance:path.port" (or a bare name): the port's name and the instance path.</summary>
    public class CySjRoutedTerminal : CySjRoutedItem
    {
        public CySjRoutedTerminal(string name, CyDirection direction) : base(name)
        {
            Direction = direction;
            string[] parts = name.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 1)
            {
                Name = parts[0];
                InstancePath = new string[0];
            }
            else
            {
                Name = parts[1];
                InstancePath = parts[0].Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public string Name { get; private set; }
        public string[] InstancePath { get; private set; }
        public CyDirection Direction { get; private set; }
    }

    /// <summary>Takes the switches and terminals the router used into the fitter's routing data.</summary>
    public interface ICySjRouterDb
    {
        bool ApplySwitch(CySignal sig, CySjRoutedSwitch sw);
        bool ApplyTerminal(CySignal sig, CySjRoutedTerminal term);
    }
}
