// Written from its callers (CyFullDesign.Flatten, the fitters' mappers, analog graphs, clock,
// pin and DMA models): the flat netlist of an elaborated design. Its instances are the leaves of
// the hierarchy (instances with no elaborated schematic), its terminals are theirs and the top
// schematic's, and its signals are the one-bit nets that join them through every level.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    public abstract class CyFlatObj
    {
        protected CyFlatObj(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>A leaf instance of the design, named by its hierarchical name (A_B_C).</summary>
    public class CyFlatInst : CyFlatObj
    {
        private readonly List<CyFlatTerminal> m_terminals = new List<CyFlatTerminal>();

        internal CyFlatInst(CyInst inst) : base(inst.HierName)
        {
            ElabInst = inst;
        }

        public CyInst ElabInst { get; private set; }

        public IList<CyFlatTerminal> Terminals
        {
            get { return m_terminals; }
        }

        internal void AddTerminal(CyFlatTerminal term)
        {
            m_terminals.Add(term);
        }

        /// <summary>The terminal of that (base) name; null when the instance has none.</summary>
        public CyFlatTerminal GetTerminalByName(string name)
        {
            return m_terminals.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>A terminal of a leaf instance (or of the top schematic, with no instance), one signal per bit.</summary>
    public class CyFlatTerminal : CyFlatObj
    {
        private readonly CyFlatSignal[] m_signals;

        internal CyFlatTerminal(CyTerminal term, CyFlatInst inst) : base(term.BaseName)
        {
            ElabTerm = term;
            Inst = inst;
            m_signals = new CyFlatSignal[Width];
        }

        /// <summary>The instance; null for a terminal of the top schematic.</summary>
        public CyFlatInst Inst { get; private set; }

        public CyTerminal ElabTerm { get; private set; }

        public bool IsScalar
        {
            get { return ElabTerm.FullName.IsScalar; }
        }

        public int Width
        {
            get { return IsScalar ? 1 : ElabTerm.FullName.Width; }
        }

        public int LeftIndex
        {
            get { return IsScalar ? 0 : ElabTerm.FullName.LeftIndex; }
        }

        /// <summary>The signal of the terminal's left (or only) bit.</summary>
        public CyFlatSignal GetSignal()
        {
            return GetSignal(LeftIndex);
        }

        /// <summary>The signal of the bit of that index; null for an index outside the terminal.</summary>
        public CyFlatSignal GetSignal(int index)
        {
            int pos = CyFlatDesign.Position(ElabTerm.FullName, index);
            return pos >= 0 && pos < m_signals.Length ? m_signals[pos] : null;
        }

        internal void SetSignal(int pos, CyFlatSignal signal)
        {
            m_signals[pos] = signal;
            signal.AddTerminal(this, CyFlatDesign.IndexAt(ElabTerm.FullName, pos));
        }
    }

    /// <summary>A one-bit net of the flat design and the terminal bits it joins.</summary>
    public class CyFlatSignal : CyFlatObj
    {
        private readonly List<KeyValuePair<CyFlatTerminal, int>> m_terminals = new List<KeyValuePair<CyFlatTerminal, int>>();

        internal CyFlatSignal(string name) : base(name)
        {
        }

        internal void AddTerminal(CyFlatTerminal term, int index)
        {
            m_terminals.Add(new KeyValuePair<CyFlatTerminal, int>(term, index));
        }

        public int TerminalCount
        {
            get { return m_terminals.Count; }
        }

        public CyFlatTerminal GetTerminal(int i)
        {
            return m_terminals[i].Key;
        }

        /// <summary>The index of the bit of the i-th terminal that is on this signal.</summary>
        public int GetTerminalIndex(int i)
        {
            return m_terminals[i].Value;
        }

        /// <summary>The terminal that drives the signal: an instance's output, or an input of the top schematic; null when none does.</summary>
        public CyFlatTerminal FindDriver()
        {
            return m_terminals.Select(t => t.Key).FirstOrDefault(t =>
                t.Inst != null ? t.ElabTerm.Direction == CyTermDir.OUTPUT : t.ElabTerm.Direction == CyTermDir.INPUT);
        }
    }

    public class CyFlatDesign
    {
        private readonly List<CyFlatInst> m_insts = new List<CyFlatInst>();
        private readonly List<CyFlatSignal> m_signals = new List<CyFlatSignal>();
        private readonly List<CyFlatTerminal> m_terminals = new List<CyFlatTerminal>();
        private readonly Dictionary<Tuple<CySignal, int>, CyFlatSignal> m_bySignal = new Dictionary<Tuple<CySignal, int>, CyFlatSignal>();

        // While generating: the bits joined (union-find over (owner, terminal, bit)), the names and
        // design signals of the nets, the leaf terminals' bits.
        private Dictionary<Tuple<object, object, int>, Tuple<object, object, int>> m_parent;
        private List<KeyValuePair<Tuple<object, object, int>, string>> m_names;
        private List<KeyValuePair<Tuple<object, object, int>, Tuple<CySignal, int>>> m_sigBits;
        private List<KeyValuePair<CyFlatTerminal, object>> m_leafTerms;

        public CySchematic ElabRoot { get; private set; }

        public IEnumerable<CyFlatInst> Insts
        {
            get { return m_insts; }
        }

        public IEnumerable<CyFlatSignal> Signals
        {
            get { return m_signals; }
        }

        /// <summary>The terminals of the top schematic.</summary>
        public IEnumerable<CyFlatTerminal> Terminals
        {
            get { return m_terminals; }
        }

        /// <summary>Flattens the elaborated design under root.</summary>
        public void GenerateFlatDesign(CySchematic root)
        {
            ElabRoot = root;
            m_parent = new Dictionary<Tuple<object, object, int>, Tuple<object, object, int>>();
            m_names = new List<KeyValuePair<Tuple<object, object, int>, string>>();
            m_sigBits = new List<KeyValuePair<Tuple<object, object, int>, Tuple<CySignal, int>>>();
            m_leafTerms = new List<KeyValuePair<CyFlatTerminal, object>>();
            if (root == null)
            {
                return;
            }
            foreach (CySchematicTerminal term in root.Terminals)
            {
                var flat = new CyFlatTerminal(term, null);
                m_terminals.Add(flat);
                m_leafTerms.Add(new KeyValuePair<CyFlatTerminal, object>(flat, root));
            }
            Walk(root, string.Empty);

            var byRep = new Dictionary<Tuple<object, object, int>, CyFlatSignal>();
            var nameOf = new Dictionary<Tuple<object, object, int>, string>();
            foreach (var named in m_names)
            {
                var rep = Find(named.Key);
                if (!nameOf.ContainsKey(rep))
                {
                    nameOf[rep] = named.Value;
                }
            }
            foreach (var leaf in m_leafTerms)
            {
                for (int pos = 0; pos < leaf.Key.Width; pos++)
                {
                    var rep = Find(Key(leaf.Value, leaf.Key.ElabTerm, pos));
                    CyFlatSignal signal;
                    if (!byRep.TryGetValue(rep, out signal))
                    {
                        string name;
                        signal = new CyFlatSignal(nameOf.TryGetValue(rep, out name) ? name : "Net_" + m_signals.Count);
                        byRep[rep] = signal;
                        m_signals.Add(signal);
                    }
                    leaf.Key.SetSignal(pos, signal);
                }
            }
            foreach (var bit in m_sigBits)
            {
                CyFlatSignal signal;
                if (byRep.TryGetValue(Find(bit.Key), out signal))
                {
                    m_bySignal[bit.Value] = signal;
                }
            }
            m_parent = null;
        }

        private void Walk(CySchematic sch, string prefix)
        {
            var copyByGuid = new Dictionary<string, CyInst>();
            foreach (CyInst inst in sch.Insts)
            {
                copyByGuid[inst.InstGuid] = inst;
            }
            foreach (CyElabNet net in sch.ElabNets)
            {
                int width = 1;
                foreach (CyTerminal term in net.Terminals)
                {
                    object owner = Owner(sch, term, copyByGuid);
                    if (owner == null)
                    {
                        continue;
                    }
                    int termWidth = term.FullName.IsScalar ? 1 : term.FullName.Width;
                    width = Math.Max(width, termWidth);
                    for (int pos = 0; pos < termWidth; pos++)
                    {
                        Union(Key(owner, term, pos), Key(net, null, pos));
                    }
                }
                for (int pos = 0; pos < width; pos++)
                {
                    if (net.Name != null)
                    {
                        m_names.Add(new KeyValuePair<Tuple<object, object, int>, string>(Key(net, null, pos),
                            prefix + net.Name + (width > 1 ? "_" + pos : string.Empty)));
                    }
                    foreach (CySignal signal in net.Signals)
                    {
                        m_sigBits.Add(new KeyValuePair<Tuple<object, object, int>, Tuple<CySignal, int>>(Key(net, null, pos), Tuple.Create(signal, pos)));
                    }
                }
            }
            foreach (CyInst inst in sch.Insts)
            {
                CySchematic child = inst.ChildSchematic;
                if (child == null)
                {
                    var flat = new CyFlatInst(inst);
                    m_insts.Add(flat);
                    foreach (CyInstTerminal term in inst.Terminals)
                    {
                        var flatTerm = new CyFlatTerminal(term, flat);
                        flat.AddTerminal(flatTerm);
                        m_leafTerms.Add(new KeyValuePair<CyFlatTerminal, object>(flatTerm, inst));
                    }
                    continue;
                }
                // The instance's terminals are the child schematic's terminals of the same name.
                foreach (CyInstTerminal term in inst.Terminals)
                {
                    CySchematicTerminal inner = child.Terminals.FirstOrDefault(t => string.Equals(t.BaseName, term.BaseName, StringComparison.OrdinalIgnoreCase));
                    if (inner == null)
                    {
                        continue;
                    }
                    int width = Math.Min(term.FullName.IsScalar ? 1 : term.FullName.Width, inner.FullName.IsScalar ? 1 : inner.FullName.Width);
                    for (int pos = 0; pos < width; pos++)
                    {
                        Union(Key(inst, term, pos), Key(child, inner, pos));
                    }
                }
                Walk(child, inst.HierName + "_");
            }
        }

        /// <summary>What a terminal on a net of sch belongs to there: its instance's copy, or the schematic.</summary>
        private static object Owner(CySchematic sch, CyTerminal term, Dictionary<string, CyInst> copyByGuid)
        {
            var instTerm = term as CyInstTerminal;
            if (instTerm == null)
            {
                return sch;
            }
            CyInst copy;
            return instTerm.Instance != null && copyByGuid.TryGetValue(instTerm.Instance.InstGuid, out copy) ? copy : null;
        }

        private static Tuple<object, object, int> Key(object owner, object term, int pos)
        {
            return Tuple.Create(owner, term, pos);
        }

        private Tuple<object, object, int> Find(Tuple<object, object, int> key)
        {
            Tuple<object, object, int> parent;
            while (m_parent.TryGetValue(key, out parent) && !parent.Equals(key))
            {
                key = parent;
            }
            return key;
        }

        private void Union(Tuple<object, object, int> a, Tuple<object, object, int> b)
        {
            var ra = Find(a);
            var rb = Find(b);
            if (!ra.Equals(rb))
            {
                m_parent[rb] = ra;
            }
        }

        /// <summary>The leaf instance of the elaborated instance (or of the instance of the same path); null for a hierarchical one.</summary>
        public CyFlatInst GetInstByElabInst(CyInst inst)
        {
            if (inst == null)
            {
                return null;
            }
            return m_insts.FirstOrDefault(f => ReferenceEquals(f.ElabInst, inst)) ??
                m_insts.FirstOrDefault(f => f.ElabInst.InstGuidPath == inst.InstGuidPath);
        }

        /// <summary>The leaf instance of that hierarchical name.</summary>
        public CyFlatInst GetInstByName(string name)
        {
            return m_insts.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The leaf instances of the component (of any version when the name has none).</summary>
        public IEnumerable<CyFlatInst> GetInstsByCompName(CyCompName compName)
        {
            return m_insts.Where(f => string.Equals(f.ElabInst.ComponentName, compName.Name, StringComparison.OrdinalIgnoreCase) ||
                (compName.Name == compName.BaseName && string.Equals(new CyCompName(f.ElabInst.ComponentName).BaseName, compName.BaseName, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>The flat signal of a bit (at that index) of a named signal of the design; null when no leaf terminal is on it.</summary>
        public CyFlatSignal GetSignalByElabSignal(CySignal signal, int index)
        {
            CyFlatSignal flat;
            int pos = Position(new GarreTecName(signal.Name, GarreTecNameType.NETNAME), index);
            return m_bySignal.TryGetValue(Tuple.Create(signal, pos), out flat) ? flat : null;
        }

        /// <summary>The index on the signal segment of the terminal's bit of that index (bits pair off from the left).</summary>
        public static int ConvertIndex(int index, GarreTecName termName, GarreTecName sigSegName)
        {
            return IndexAt(sigSegName, Position(termName, index));
        }

        internal static int Position(GarreTecName name, int index)
        {
            return name.IsScalar ? index : (name.IsDownTo ? name.LeftIndex - index : index - name.LeftIndex);
        }

        internal static int IndexAt(GarreTecName name, int pos)
        {
            return name.IsScalar ? pos : (name.IsDownTo ? name.LeftIndex - pos : name.LeftIndex + pos);
        }
    }
}
