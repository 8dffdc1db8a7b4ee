// Written from its callers (absent from the first commit): the routing architecture the fitter
// describes for the external router (sjrouter): block types with ports and nets, instances of block
// types whose ports are joined (terminals) to their parent's nets, and permutes (groups of nets any
// of which may be swapped); and the switches and terminals the router reports as used.
using System;
using System.Collections.Generic;
using System.Linq;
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

    /// <summary>The block types of the architecture, by name.</summary>
    public class CySjArch
    {
        private readonly Dictionary<string, CySjBlockType> m_types = new Dictionary<string, CySjBlockType>();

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
    }

    /// <summary>A block type: its ports, its nets, the instances of other block types inside it and its permutes.</summary>
    public class CySjBlockType
    {
        internal CySjBlockType(CySjArch arch, string name)
        {
            Arch = arch;
            Name = name;
            Ports = new Dictionary<string, CySjPort>();
            Nets = new Dictionary<string, CySjNet>();
            Insts = new Dictionary<string, CySjInst>();
            Permutes = new List<CySjPermute>();
        }

        public CySjArch Arch { get; private set; }
        public string Name { get; private set; }
        public Dictionary<string, CySjPort> Ports { get; private set; }
        public Dictionary<string, CySjNet> Nets { get; private set; }
        public Dictionary<string, CySjInst> Insts { get; private set; }
        public List<CySjPermute> Permutes { get; private set; }

        public CySjPort CreatePort(string name, CyDirection direction)
        {
            if (Ports.ContainsKey(name))
                throw new ArgumentException(string.Format("Block type '{0}' has a port '{1}' already.", Name, name));
            CySjPort port = new CySjPort(this, name, direction);
            Ports[name] = port;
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
            CySjPort port = CreatePort(name, direction);
            port.Net = CreateNet(name);
            port.Net.Ports.Add(port);
            return port;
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
            Permutes.Add(permute);
            return permute;
        }

        public override string ToString() { return Name; }
    }

    /// <summary>A port of a block type and the net inside the block it is on.</summary>
    public class CySjPort
    {
        internal CySjPort(CySjBlockType owner, string name, CyDirection direction)
        {
            Owner = owner;
            Name = name;
            Direction = direction;
        }

        public CySjBlockType Owner { get; private set; }
        public string Name { get; private set; }
        public CyDirection Direction { get; private set; }
        public CySjNet Net { get; set; }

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
        }

        public CySjBlockType Owner { get; private set; }
        public string Name { get; private set; }
        public List<CySjPort> Ports { get; private set; }
        public List<CySjTerm> Terms { get; private set; }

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
            Ports.AddRange(other.Ports);
            Terms.AddRange(other.Terms);
            other.Ports.Clear();
            other.Terms.Clear();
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
    public class CySjTerm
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
    }

    /// <summary>A switch the router used: from a port of an instance to a port of another (instance paths from the top).</summary>
    public class CySjRoutedSwitch
    {
        public CySjRoutedSwitch(string[] fromPath, string from, string[] toPath, string to)
        {
            FromPath = fromPath;
            From = from;
            ToPath = toPath;
            To = to;
        }

        public string[] FromPath { get; private set; }
        public string From { get; private set; }
        public string[] ToPath { get; private set; }
        public string To { get; private set; }
        public string Fullname
        {
            get { return string.Join(".", FromPath.Concat(new[] { From })) + "->" + string.Join(".", ToPath.Concat(new[] { To })); }
        }

        public override string ToString() { return Fullname; }
    }

    /// <summary>A terminal the router used: a port of the instance at a path.</summary>
    public class CySjRoutedTerminal
    {
        public CySjRoutedTerminal(string[] instancePath, string port)
        {
            InstancePath = instancePath;
            Port = port;
        }

        public string[] InstancePath { get; private set; }
        public string Port { get; private set; }

        public override string ToString() { return string.Join(".", InstancePath) + "." + Port; }
    }
}
