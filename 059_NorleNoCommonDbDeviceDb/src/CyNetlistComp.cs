// Written from its callers (absent from the first commit): component instances of a design, their
// ports, the signals that join them, properties, and the design (DralaLix) with the database that
// holds its RTL and mapped versions.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.DeviceDb.Arch
{
    /// <summary>A named value on a component or signal (a parameter or an attribute).</summary>
    [CySerializable]
    public class CyProp
    {
        public CyProp(CyName name, object value)
        {
            Name = name;
            Value = value;
        }
        protected CyProp(CyArchiver ar) { }

        public CyName Name { get; private set; }
        public object Value { get; set; }

        public bool IsType<T>() { return Value is T; }

        public void SetValue(object value) { Value = value; }

        /// <summary>The value as <typeparamref name="T"/>: a string value is parsed for a number or a name.</summary>
        public T GetAs<T>()
        {
            if (Value is T)
                return (T)Value;
            if (typeof(T) == typeof(CyName))
                return (T)(object)new CyName(Convert.ToString(Value));
            return (T)Convert.ChangeType(Value is CyName ? (string)(CyName)Value : Value, typeof(T));
        }

        public override string ToString() { return Name + "=" + Value; }
    }

    /// <summary>The properties of a component or signal, by name.</summary>
    [CySerializable]
    public class CyPropSet : IEnumerable<CyProp>
    {
        private readonly Dictionary<CyName, CyProp> m_props = new Dictionary<CyName, CyProp>();

        public CyPropSet() { }
        protected CyPropSet(CyArchiver ar) { }

        public IEnumerable<CyProp> Props { get { return m_props.Values; } }
        public IEnumerator<CyProp> GetEnumerator() { return m_props.Values.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public CyProp Locate(CyName name)
        {
            CyProp prop;
            return name != null && m_props.TryGetValue(name, out prop) ? prop : null;
        }

        public CyProp Locate(string name) { return Locate(new CyName(name)); }

        /// <summary>Sets the property (a new one, or the value of the one that stands).</summary>
        public CyProp Insert(CyName name, object value)
        {
            CyProp prop = Locate(name);
            if (prop == null)
                m_props[name] = prop = new CyProp(name, value);
            else
                prop.Value = value;
            return prop;
        }

        /// <summary>Puts a property made on its own in the set (in place of one of its name).</summary>
        public CyProp InsertFree(CyProp prop)
        {
            m_props[prop.Name] = prop;
            return prop;
        }

        public bool Destroy(CyName name) { return m_props.Remove(name); }
        public bool Destroy(CyProp prop) { return Destroy(prop.Name); }

        /// <summary>Takes in the other set's properties; one that stands keeps its value unless replace.</summary>
        public void Merge(CyPropSet other, bool replace)
        {
            foreach (CyProp prop in other.Props.ToList())
                if (replace || Locate(prop.Name) == null)
                    Insert(prop.Name, prop.Value);
        }

        /// <summary>Writes the properties, one a line, indented.</summary>
        public void PrintNested(System.IO.TextWriter dst)
        {
            foreach (CyProp prop in m_props.Values)
                dst.WriteLine("    {0}", prop);
        }

        /// <summary>Writes the properties, one a line, at the style's indent.</summary>
        public void PrintNested(System.IO.TextWriter dst, CyPrintStyle style)
        {
            foreach (CyProp prop in m_props.Values)
            {
                style.PrintIndent(dst);
                dst.WriteLine(prop);
            }
        }
    }

    /// <summary>One bit of a port of a component, and the signal it is on.</summary>
    [CySerializable]
    public class CyPort : IComparable<CyPort>
    {
        private CySignal m_signal;

        internal CyPort(CyComp comp, CyPortDef portDef, int offset)
        {
            Comp = comp;
            PortDef = portDef;
            Offset = offset;
        }
        protected CyPort(CyArchiver ar) { }

        public CyComp Comp { get; private set; }
        public CyPortDef PortDef { get; private set; }
        /// <summary>The bit of the port (0 for a single-bit port).</summary>
        public int Offset { get; private set; }
        public CyDirection Direction { get { return PortDef.Direction; } }
        /// <summary>The kind of signal the port takes: its definition's, unless the port was made with another.</summary>
        public CySignalType SignalType { get { return m_signalType ?? PortDef.SignalType; } set { m_signalType = value; } }
        private CySignalType? m_signalType;
        public bool IsAnalog { get { return SignalType == CySignalType.ANALOG; } }
        public CyName Name
        {
            get { return PortDef.IsBus ? string.Format("{0}[{1}]", PortDef.Name, Offset) : PortDef.Name; }
        }

        /// <summary>Ports in order of their component's name, then their definition's name, then their bit.</summary>
        public int CompareTo(CyPort other)
        {
            int rslt = Comp.Name.CompareTo(other.Comp.Name);
            if (rslt == 0)
                rslt = string.CompareOrdinal(PortDef.Name, other.PortDef.Name);
            return rslt != 0 ? rslt : Offset.CompareTo(other.Offset);
        }

        /// <summary>The signal on this port. Setting it takes the port off its old signal and puts it on
        /// the new one: an output drives the signal, any other port is one of its targets.</summary>
        public CySignal Signal
        {
            get { return m_signal; }
            set
            {
                if (m_signal == value)
                    return;
                if (m_signal != null)
                    m_signal.Detach(this);
                m_signal = value;
                if (value != null)
                    value.Attach(this);
            }
        }

        public override string ToString() { return Comp.Name + "." + Name; }

        /// <summary>The component's name and the port's: comp.port[bit].</summary>
        public string QualifiedName { get { return ToString(); } }
    }

    /// <summary>A signal: one port drives it (its source) and it reaches its target ports; a
    /// constant signal has no driver but its value.</summary>
    [CySerializable]
    public class CySignal : IComparable<CySignal>
    {
        private readonly CyVector<CyPort> m_targets = new CyVector<CyPort>();
        private CyPort m_source;
        private int m_constantValue = -1;

        public CySignal(CyName name, CySignalType type, int id)
        {
            Name = name;
            SignalType = type;
            Id = id;
            PropSet = new CyPropSet();
            ClockId = -1;
        }
        protected CySignal(CyArchiver ar) { }

        public CyName Name { get; set; }
        public int Id { get; private set; }
        public CySignalType SignalType { get; private set; }
        /// <summary>The signals' manager that made the signal (null for a signal made outside a design).</summary>
        internal CySigMgr SigMgr { get; set; }
        /// <summary>The design the signal is in.</summary>
        public DralaLix Design { get { return SigMgr == null ? null : SigMgr.Design; } }
        /// <summary>Whether the signal has any property.</summary>
        public bool IsPropSet { get { return PropSet.Props.Any(); } }
        /// <summary>A signal that drives clocks: its clock_driver property names them.</summary>
        public bool IsClockDriver
        {
            get
            {
                CyProp prop = PropSet.Locate("clock_driver");
                return prop != null && !string.IsNullOrEmpty(prop.GetAs<string>());
            }
        }
        /// <summary>A global clock (digital or analog): it reaches its targets on the clock lines.</summary>
        public bool IsGlobalSignal { get { return IsGlobalClock || IsAnalogClock; } }
        /// <summary>A global control signal (a reset or enable on the global lines; none is made yet).</summary>
        public bool IsGlobalControl { get; private set; }
        /// <summary>A pin signal of another die of the package (no pin of this chip).</summary>
        public bool IsExtraPackage { get; set; }
        /// <summary>A pin signal that joins two dies inside the package.</summary>
        public bool IsIntraPackage { get; set; }

        /// <summary>Gives the signal another name in its design (the name must be free).</summary>
        public void Rename(CyName name)
        {
            if (SigMgr != null)
                SigMgr.Rename(this, name);
            else
                Name = name;
        }
        public CyPropSet PropSet { get; private set; }
        public bool IsDigital { get { return SignalType == CySignalType.DIGITAL; } }
        public bool IsAnalog { get { return SignalType == CySignalType.ANALOG; } }
        public CyProp GetProp(CyName name) { return PropSet.Locate(name); }

        /// <summary>Takes in the properties of the signal or component the signal stands for (see CyPropSet.Merge).</summary>
        public void MergePropSet(CySignal other, bool replace = true) { PropSet.Merge(other.PropSet, replace); }
        public void MergePropSet(CyComp other, bool replace = true) { PropSet.Merge(other.PropSet, replace); }

        /// <summary>Signals order by id.</summary>
        public int CompareTo(CySignal other) { return other == null ? 1 : Id.CompareTo(other.Id); }

        /// <summary>Writes the signal's name, the port that drives it and the ports it reaches, at the style's indent.</summary>
        public void Print(System.IO.TextWriter dst, CyPrintStyle style)
        {
            style.PrintIndent(dst);
            dst.WriteLine("{0}: {1} -> {2}", Name, m_source == null ? (IsConstant ? (IsOne ? "1" : "0") : "-") : m_source.ToString(),
                string.Join(", ", m_targets.Select(t => t.ToString())));
        }

        /// <summary>The port that drives the signal (null when none does).</summary>
        public CyPort Source { get { return m_source; } }
        public CyVector<CyPort> Targets { get { return m_targets; } }
        public int NumTargets { get { return m_targets.Count; } }
        public CyPort GetTarget(int index) { return m_targets[index]; }

        public bool IsConstant { get { return m_constantValue >= 0; } }
        public bool IsZero { get { return m_constantValue == 0; } }
        public bool IsOne { get { return m_constantValue == 1; } }
        /// <summary>The value of a constant signal: true for 1.</summary>
        public bool ConstantValue { get { return m_constantValue == 1; } }

        /// <summary>Makes the signal the constant 0 or 1; a constant has no driving port.</summary>
        public void MakeConstant(bool value) { MakeConstant(value ? 1 : 0); }

        public void MakeConstant(int value)
        {
            if (value != 0 && value != 1)
                throw new ArgumentOutOfRangeException("value");
            if (m_source != null)
                throw new InvalidOperationException(string.Format("Signal '{0}' is driven by {1}.", Name, m_source));
            m_constantValue = value;
        }

        public bool IsGlobalClock { get; private set; }
        public bool IsAnalogClock { get; private set; }
        public bool IsFFGlobalClock { get; private set; }
        public bool IsExternalPin { get; private set; }
        /// <summary>The clock's number among the global clocks (-1 when the signal is no global clock).</summary>
        public int ClockId { get; private set; }

        public void MakeGlobalClock(int clockId) { IsGlobalClock = true; ClockId = clockId; }
        public void MakeDigitalGlobalClock(int clockId) { MakeGlobalClock(clockId); }
        public void MakeFFGlobalClock(int clockId) { IsFFGlobalClock = true; MakeGlobalClock(clockId); }
        public void MakeAnalogGlobalClock(int clockId) { IsAnalogClock = true; ClockId = clockId; }
        public void ResetDigitalGlobalClockId() { IsGlobalClock = false; IsFFGlobalClock = false; ClockId = -1; }
        public void ResetFFGlobalClockId() { ResetDigitalGlobalClockId(); }
        /// <summary>A global clock whose number is given later.</summary>
        public void MakeGlobalClock() { IsGlobalClock = true; }
        /// <summary>Moves the global clock to another number.</summary>
        public void ResetDigitalGlobalClockId(int clockId) { ClockId = clockId; }
        public void ResetFFGlobalClockId(int clockId) { ClockId = clockId; }
        public void MakeExternalPin() { IsExternalPin = true; }
        /// <summary>A signal of a pin of the chip, driven in the direction given.</summary>
        public void MakeExternalPin(CyDirection direction) { IsExternalPin = true; PinDirection = direction; }
        public void UnMakeExternalPin() { IsExternalPin = false; }

        /// <summary>Takes the other signal's clock and pin marks and its properties (see CyPropSet.Merge).</summary>
        public void CloneAttributesMergeProps(CySignal other, bool replace)
        {
            IsGlobalClock = other.IsGlobalClock;
            IsAnalogClock = other.IsAnalogClock;
            IsFFGlobalClock = other.IsFFGlobalClock;
            ClockId = other.ClockId;
            IsExternalPin = other.IsExternalPin;
            PinDirection = other.PinDirection;
            MergePropSet(other, replace);
        }
        public CyDirection PinDirection { get; private set; }

        internal void Attach(CyPort port)
        {
            if (port.Direction == CyDirection.OUTPUT)
            {
                if (m_source != null)
                    throw new InvalidOperationException(string.Format(
                        "Signal '{0}' is driven by {1} already; {2} cannot drive it too.", Name, m_source, port));
                m_source = port;
            }
            else
            {
                m_targets.Add(port);
            }
        }

        internal void Detach(CyPort port)
        {
            if (m_source == port)
                m_source = null;
            else
                m_targets.Remove(port);
        }

        public override string ToString() { return (string)Name; }
    }

    /// <summary>The signals of a design, numbered from the design's first signal id.</summary>
    [CySerializable]
    public class CySigMgr : IEnumerable<CySignal>
    {
        private readonly Dictionary<CyName, CySignal> m_signals = new Dictionary<CyName, CySignal>();
        private int m_nextId;

        public CySigMgr(int startingSigId) { m_nextId = startingSigId; }
        protected CySigMgr(CyArchiver ar) { }

        public IEnumerable<CySignal> Signals { get { return m_signals.Values; } }
        public int NextId { get { return m_nextId; } }
        /// <summary>One past the highest id a signal has (the size of a bit set of signals).</summary>
        public int MaxInUseSigId { get { return m_nextId; } }
        /// <summary>The design whose signals these are.</summary>
        public DralaLix Design { get; internal set; }

        /// <summary>The global clocks the design's chip has, digital and analog (the mapper sets them).</summary>
        public int NumDigitalGlobalClocks { get; private set; }
        public int NumAnalogGlobalClocks { get; private set; }
        public void SetNumDigitalGlobalClocks(int count) { NumDigitalGlobalClocks = count; }
        public void SetNumAnalogGlobalClocks(int count) { NumAnalogGlobalClocks = count; }

        private CySignal m_one, m_zero;
        /// <summary>The design's constant 1 and constant 0 signals (made on first use).</summary>
        public CySignal One { get { return m_one ?? (m_one = CreateConstant("__one__", 1)); } }
        public CySignal Zero { get { return m_zero ?? (m_zero = CreateConstant("__zero__", 0)); } }

        private CySignal CreateConstant(string name, int value)
        {
            CySignal sig = Find(name) ?? Create(name, CySignalType.DIGITAL);
            sig.MakeConstant(value);
            return sig;
        }

        internal void Rename(CySignal sig, CyName name)
        {
            if (m_signals.ContainsKey(name))
                throw new ArgumentException(string.Format("Signal '{0}' exists already.", name));
            m_signals.Remove(sig.Name);
            sig.Name = name;
            m_signals[name] = sig;
        }

        /// <summary>The signals by id, one a line.</summary>
        public void Print(System.IO.TextWriter dst, CyPrintStyle style)
        {
            foreach (CySignal sig in m_signals.Values.OrderBy(s => s.Id))
                sig.Print(dst, style);
        }

        public CySignal Create(CyName name, CySignalType type)
        {
            if (m_signals.ContainsKey(name))
                throw new ArgumentException(string.Format("Signal '{0}' exists already.", name));
            CySignal sig = new CySignal(name, type, m_nextId++);
            sig.SigMgr = this;
            m_signals[name] = sig;
            return sig;
        }

        public CySignal Create(string name, CySignalType type) { return Create(new CyName(name), type); }

        /// <summary>
        /// This design's signal standing for a signal of another design: the one of its name, else a new one
        /// of its name and type with its properties.
        /// </summary>
        public CySignal Clone(CySignal sig)
        {
            CySignal clone = Find(sig.Name);
            if (clone == null)
            {
                clone = Create(sig.Name, sig.SignalType);
                clone.MergePropSet(sig);
            }
            return clone;
        }

        public CySignal Locate(CyName name) { return Find(name); }

        public IEnumerator<CySignal> GetEnumerator() { return m_signals.Values.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public CySignal Find(CyName name)
        {
            CySignal sig;
            return m_signals.TryGetValue(name, out sig) ? sig : null;
        }

        public CySignal FindDigitalSignal(string name)
        {
            CySignal sig = Find(new CyName(name));
            return sig != null && sig.IsDigital ? sig : null;
        }

        /// <summary>Takes the signal out of the design and off every port it was on.</summary>
        public void Remove(CySignal sig)
        {
            if (sig.Source != null)
                sig.Source.Signal = null;
            foreach (CyPort target in sig.Targets.ToArray())
                target.Signal = null;
            m_signals.Remove(sig.Name);
        }
    }

    /// <summary>
    /// A component instance: a definition, a name, one port per bit of each port definition (a
    /// bus as wide as its fixed width or as its width parameter) and properties.
    /// </summary>
    [CySerializable]
    public class CyComp : CyLogObject, IEnumerable<CyPort>
    {
        private readonly CyVector<CyPort> m_ports = new CyVector<CyPort>();
        private DralaLix m_design;
        private CyCompDef m_compDef;
        private CyName m_name;
        private CyPropSet m_propSet = new CyPropSet();

        public CyComp(DralaLix design, CyCompDef cDef, CyName name)
            : this(design, cDef, name, null)
        {
        }

        /// <summary>Makes the instance with its parameters (which may set the width of its buses).</summary>
        public CyComp(DralaLix design, CyCompDef cDef, CyName name, IDictionary<CyName, object> props)
        {
            m_design = design;
            m_compDef = cDef;
            m_name = name;
            if (props != null)
                foreach (KeyValuePair<CyName, object> p in props)
                    m_propSet.Insert(p.Key, p.Value);
            foreach (CyPortDef def in cDef.PortDefs)
                for (int offset = 0; offset < PortWidth(def); offset++)
                    m_ports.Add(new CyPort(this, def, offset));
            design.CompMgr.Add(this);
        }
        protected CyComp(CyArchiver ar) : base(ar) { }

        public static CyComp Create(DralaLix design, CyCompDef cDef, CyName name)
        {
            return new CyComp(design, cDef, name);
        }

        /// <summary>Takes the component out of its design, and its ports off their signals.</summary>
        public static void Destroy(CyComp comp)
        {
            foreach (CyPort port in comp.m_ports)
                port.Signal = null;
            comp.m_design.CompMgr.Remove(comp);
        }

        public CyName Name { get { return m_name; } set { m_name = value; } }

        public CyCompDef CompDef { get { return m_compDef; } }
        public DralaLix Design { get { return m_design; } }
        public CyDB DB { get { return m_design.DB; } }
        public CyPropSet PropSet { get { return m_propSet; } set { m_propSet = value; } }
        public CyVector<CyPort> Ports { get { return m_ports; } }

        /// <summary>True when nothing of the component is used (none of its ports is on a signal).</summary>
        public virtual bool IsUnused { get { return m_ports.All(p => p.Signal == null); } }

        /// <summary>The signals on its digital ports, each once; routeableOnly leaves out the global digital clocks
        /// (they reach a cell on their own lines).</summary>
        public virtual void GatherDigitalSignals(ICollection<CySignal> signals, bool routeableOnly = false)
        {
            foreach (CyPort port in m_ports)
            {
                CySignal sig = port.Signal;
                if (sig != null && port.SignalType == CySignalType.DIGITAL && !(routeableOnly && sig.IsGlobalClock && !sig.IsAnalogClock) &&
                    !signals.Contains(sig))
                    signals.Add(sig);
            }
        }

        /// <summary>The signals on its ports, each once.</summary>
        public void GatherAllSignals(ICollection<CySignal> signals)
        {
            foreach (CyPort port in m_ports)
                if (port.Signal != null && !signals.Contains(port.Signal))
                    signals.Add(port.Signal);
        }

        public CyProp GetProp(CyName name) { return m_propSet.Locate(name); }

        /// <summary>Whether the component has any property.</summary>
        public bool IsPropSet { get { return m_propSet.Props.Any(); } }

        public void DestroyProp(CyName name) { m_propSet.Destroy(name); }

        /// <summary>Takes in the properties of the component or signal it is made from (see CyPropSet.Merge).</summary>
        public void MergePropSet(CyComp other, bool replace = true) { m_propSet.Merge(other.PropSet, replace); }
        public void MergePropSet(CySignal other, bool replace = true) { m_propSet.Merge(other.PropSet, replace); }

        /// <summary>
        /// Makes the port the fan-in of the equation: one bit for each signal the equation names, in
        /// that order (a port of implicit width); no equation leaves the port without bits.
        /// </summary>
        public void SetEqn(CyEqn eqn, CyPortDef def)
        {
            foreach (CyPort old in GetPorts(def).ToList())
            {
                old.Signal = null;
                m_ports.Remove(old);
            }
            if (eqn == null)
                return;
            var signals = new List<CySignal>();
            eqn.GatherSignals(signals);
            for (int i = 0; i < signals.Count; i++)
            {
                var port = new CyPort(this, def, i);
                m_ports.Add(port);
                port.Signal = signals[i];
            }
        }

        /// <summary>The bits of a port: its fixed width, else its width parameter, else one.</summary>
        public int PortWidth(CyPortDef def)
        {
            if (def.WidthName != null)
            {
                CyProp prop = m_propSet.Locate(def.WidthName);
                if (prop != null)
                    return Math.Max(1, prop.GetAs<int>());
            }
            return Math.Max(1, def.Width);
        }

        public CyPort GetPort(CyPortDef def) { return GetPort(def, 0); }

        public CyPort GetPort(CyPortDef def, int offset)
        {
            return m_ports.FirstOrDefault(p => p.PortDef == def && p.Offset == offset);
        }

        public IEnumerable<CyPort> GetPorts(CyPortDef def) { return m_ports.Where(p => p.PortDef == def); }

        public int GetPortWidth(CyPortDef def) { return PortWidth(def); }

        /// <summary>Removes every bit of the port, taking each off its signal.</summary>
        public void DropPort(CyPortDef def)
        {
            foreach (CyPort port in GetPorts(def).ToList())
            {
                port.Signal = null;
                m_ports.Remove(port);
            }
        }

        /// <summary>The ports, one bit a line at the style's indent, with their signals.</summary>
        protected void PrintPorts(System.IO.TextWriter dst, CyPrintStyle style)
        {
            foreach (CyPort p in m_ports)
            {
                style.PrintIndent(dst);
                dst.WriteLine("{0}[{1}] = {2}", p.PortDef.Name, p.Offset, p.Signal == null ? "(none)" : (string)p.Signal.Name);
            }
        }

        /// <summary>The component's properties (its generics), one a line.</summary>
        protected void PrintGenerics(System.IO.TextWriter dst, CyPrintStyle style) { m_propSet.PrintNested(dst, style); }

        /// <summary>The definition's port of this name; null when it has none.</summary>
        public CyPortDef GetPortDef(string name) { return m_compDef.GetPortDef(name); }

        /// <summary>The first bit of the port of this name; null when there is none.</summary>
        public CyPort GetPort(CyName name)
        {
            CyPortDef def = GetPortDef(name);
            return def == null ? null : GetPort(def);
        }

        /// <summary>The signal on the first bit of the port of this name; null when there is none.</summary>
        public CySignal GetSignal(string name)
        {
            CyPortDef def = GetPortDef(name);
            return def == null ? null : GetSignal(def);
        }

        /// <summary>Adds a bit of the port (a negative offset: the bit after the port's last) on the signal.</summary>
        public CyPort AddPort(CySignal sig, CyPortDef def, int offset = 0)
        {
            var port = new CyPort(this, def, offset < 0 ? GetPorts(def).Count() : offset);
            m_ports.Add(port);
            port.Signal = sig;
            return port;
        }

        /// <summary>Adds the port's first bit on the signal, taking signals of the kind given.</summary>
        public CyPort AddPort(CySignal sig, CyPortDef def, CySignalType signalType)
        {
            CyPort port = AddPort(sig, def);
            port.SignalType = signalType;
            return port;
        }

        public IEnumerator<CyPort> GetEnumerator() { return m_ports.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public CySignal GetSignal(CyPortDef def) { return GetSignal(def, 0); }

        public CySignal GetSignal(CyPortDef def, int offset)
        {
            CyPort port = GetPort(def, offset);
            return port == null ? null : port.Signal;
        }

        public void SetSignal(CySignal sig, CyPortDef def) { SetSignal(sig, def, 0); }
        /// <summary>Puts the signal on the first bit of the port of that name.</summary>
        public void SetSignal(CySignal sig, string portDefName) { SetSignal(sig, GetPortDef(portDefName)); }

        public void SetSignal(CySignal sig, CyPortDef def, int offset)
        {
            CyPort port = GetPort(def, offset);
            if (port == null)
                throw new ArgumentException(string.Format("{0} has no port {1}[{2}].", m_name, def, offset));
            port.Signal = sig;
        }

        public override string ToString() { return (string)m_name; }
    }

    /// <summary>The components of a design, by name.</summary>
    [CySerializable]
    public class CyCompMgr : IEnumerable<CyComp>
    {
        private readonly Dictionary<CyName, CyComp> m_comps = new Dictionary<CyName, CyComp>();

        public CyCompMgr() { }
        protected CyCompMgr(CyArchiver ar) { }

        public IEnumerable<CyComp> Comps { get { return m_comps.Values; } }
        public int Count { get { return m_comps.Count; } }

        internal void Add(CyComp comp)
        {
            if (m_comps.ContainsKey(comp.Name))
                throw new ArgumentException(string.Format("Component '{0}' exists already.", comp.Name));
            m_comps[comp.Name] = comp;
        }

        internal void Remove(CyComp comp) { m_comps.Remove(comp.Name); }

        public CyComp Locate(CyName name)
        {
            CyComp comp;
            return m_comps.TryGetValue(name, out comp) ? comp : null;
        }

        public IEnumerator<CyComp> GetEnumerator() { return m_comps.Values.GetEnumerator(); }

        /// <summary>The components by name, each with its definition and its ports' signals.</summary>
        public void Print(System.IO.TextWriter dst, CyPrintStyle style)
        {
            foreach (CyComp comp in m_comps.Values.OrderBy(c => (string)c.Name, StringComparer.Ordinal))
            {
                style.PrintIndent(dst);
                dst.WriteLine("{0} : {1}", comp.Name, comp.CompDef.Name);
                style.IncrIndent();
                foreach (CyPort p in comp.Ports)
                {
                    style.PrintIndent(dst);
                    dst.WriteLine("{0} = {1}", p.Name, p.Signal == null ? "(none)" : (string)p.Signal.Name);
                }
                style.DecrIndent();
            }
        }

        /// <summary>How many components of the definition (by its name) the design has.</summary>
        public int GetCompTallyFor(string compDefName) { return m_comps.Values.Count(c => (string)c.CompDef.Name == compDefName); }
        public int GetCompTallyFor(CyCompDef compDef) { return m_comps.Values.Count(c => c.CompDef == compDef); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The database of one fitter run: the RTL design it reads and the design mapped from it.</summary>
    [CySerializable]
    public class CyDB
    {
        public CyDB() { NameMgr = new CyNameMgr(); }
        protected CyDB(CyArchiver ar) { }

        public CyNameMgr NameMgr { get; private set; }
        public DralaLixRtl RtlDesign { get; set; }
        public DralaLixMapped MappedDesign { get; set; }
        /// <summary>The top entity of the netlist the design was read from (the timing report's name when no project names it).</summary>
        public string EntityName { get; set; }
        /// <summary>The fitter's command line, as the phases read their options from it.</summary>
        public CyOptions Options { get; private set; }

        public void Initialize(CyOptions options) { Options = options; }

        /// <summary>The fitter's phases, in the order it runs them (022's -.fftstart=/-.fftstop= name them in lower case).</summary>
        public enum PhaseType
        {
            ELABORATION,
            MAP,
            PLACE_ANALOG,
            ROUTE_ANALOG,
            GENERATE_ANALOG,
            PLACE_DIGITAL,
            ROUTE_DIGITAL,
            BITSTREAM,
            BITSTREAM_VERIFY,
            ANALYSIS,
            REPORT,
        }
    }

    /// <summary>
    /// A design: its names (the database's), component definitions, components and signals (numbered
    /// from a starting id, so that the signals of a design mapped from another follow on from its own).
    /// </summary>
    [CySerializable]
    public abstract class DralaLix
    {
        /// <summary>Brings back after loading what is not saved (the families' mapped designs rebuild their chip).</summary>
        public virtual CyErr PostDeserializationFixup() { return CyErr.Ok; }

        private CyDB m_db;

        protected DralaLix(CyDB db, int startingSigId)
        {
            m_db = db;
            NameMgr = db.NameMgr;
            CompDefMgr = new CyCompDefMgr(this);
            CompMgr = new CyCompMgr();
            SigMgr = new CySigMgr(startingSigId) { Design = this };
            EqnMgr = new CyEqnMgr();
        }
        protected DralaLix(CyArchiver ar) { }

        public CyDB DB { get { return m_db; } }
        public CyNameMgr NameMgr { get; private set; }
        public CyCompDefMgr CompDefMgr { get; private set; }
        public CyCompMgr CompMgr { get; private set; }
        public CySigMgr SigMgr { get; private set; }
        public CyEqnMgr EqnMgr { get; private set; }
        /// <summary>The chip the design is fitted to (a mapped design's).</summary>
        public CyChip Chip { get; protected set; }

        /// <summary>
        /// Puts every target of one signal on another (the driver of the first stays); an equation that
        /// read the first reads the other.
        /// </summary>
        public void ReplaceSignal(CySignal from, CySignal to)
        {
            foreach (CyPort target in from.Targets.ToArray())
            {
                CyCompEqn eqnComp = target.Comp as CyCompEqn;
                if (eqnComp != null && eqnComp.Eqn != null)
                {
                    eqnComp.Eqn.ReplaceSignal(from, to);
                    eqnComp.Eqn = eqnComp.Eqn;
                }
                else
                    target.Signal = to;
            }
        }

        /// <summary>As ReplaceSignal(from, to), and with mergeProps the first signal's properties join the other's
        /// (the other's stand).</summary>
        public void ReplaceSignal(CySignal from, CySignal to, bool mergeProps)
        {
            ReplaceSignal(from, to);
            if (mergeProps)
                to.MergePropSet(from, false);
        }

        /// <summary>The first signal id free after the given design's signals.</summary>
        public static int GetStartingSigId(DralaLix design)
        {
            return design == null ? 1 : design.SigMgr.NextId;
        }
    }

    /// <summary>The design as read from synthesis (RTL components).</summary>
    [CySerializable]
    public class DralaLixRtl : DralaLix
    {
        public DralaLixRtl(CyDB db, int startingSigId) : base(db, startingSigId)
        {
            db.RtlDesign = this;
            CompDefBuf = new CyCompDefBuf(this);
            CompDefBufoe = new CyCompDefBufoe(this);
            CompDefDsrffe = new CyCompDefDsrffe(this);
            CompDefTsrff = new CyCompDefTsrff(this);
            CompDefEqn = new CyCompDefEqn(this);
            CompDefABufInternal = new CyCompDefABufInternal(this);
        }

        /// <summary>The primitives every synthesized netlist is made of besides the device's blocks.</summary>
        public CyCompDefBuf CompDefBuf { get; private set; }
        public CyCompDefBufoe CompDefBufoe { get; private set; }
        public CyCompDefDsrffe CompDefDsrffe { get; private set; }
        public CyCompDefTsrff CompDefTsrff { get; private set; }
        public CyCompDefEqn CompDefEqn { get; private set; }
        public CyCompDefABufInternal CompDefABufInternal { get; private set; }
        protected DralaLixRtl(CyArchiver ar) : base(ar) { }
    }

    /// <summary>The design mapped onto a device's cells.</summary>
    [CySerializable]
    public class DralaLixMapped : DralaLix
    {
        public DralaLixMapped(CyDB db, int startingSigId) : base(db, startingSigId) { }
        protected DralaLixMapped(CyArchiver ar) : base(ar) { }
    }
}
