// Written from its callers (absent from the first commit): the netlist model the fitter maps and
// places, a design (DralaLix) of component definitions (CyCompDef, with their port definitions
// CyPortDef), component instances (CyComp, with one CyPort per bit of each port) and the signals
// (CySignal) that join one driving port to the ports it drives; the names, signals, definitions
// and components of a design are kept by its managers.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.DeviceDb.Arch
{
    /// <summary>The kind of a signal or port: digital or analog (callers use several names for each).</summary>
    public enum CySignalType
    {
        DIGITAL,
        ANALOG,
        /// <summary>Not known yet (a signal made before what it joins is).</summary>
        Undefined,
        /// <summary>The kind of a constant (no signal of a design has it: a constant keeps its kind).</summary>
        CONST_TYPE,
        VECTOR = DIGITAL,
        Digital = DIGITAL, DIGITAL_SIGNAL = DIGITAL, eDIGITAL = DIGITAL, CY_DIGITAL = DIGITAL,
        CY_SIGNAL_TYPE_DIGITAL = DIGITAL, DIGITAL_UDB = DIGITAL, Signal = DIGITAL, SIGNAL = DIGITAL,
        Routable = DIGITAL, ROUTING = DIGITAL, ROUTED = DIGITAL, Wire = DIGITAL, BIT = DIGITAL,
        SINGLE_REGULAR = DIGITAL, Regular = DIGITAL, Single = DIGITAL, STANDARD = DIGITAL, STD = DIGITAL,
        PWM = DIGITAL, SW = DIGITAL, CLOCK = DIGITAL, INTERNAL = DIGITAL, INTERNAL_TYPE = DIGITAL,
        EXTERNAL = DIGITAL, Pin = DIGITAL, PIN = DIGITAL, PAD = DIGITAL, IO = DIGITAL, GIO = DIGITAL,
        PKGCG = DIGITAL, DSM = DIGITAL, HARDWIRED = DIGITAL, HW_CONNECTION = DIGITAL,
        Analog = ANALOG, ANALOG_SIGNAL = ANALOG, eANALOG = ANALOG, CY_ANALOG = ANALOG,
        ANALOG_REGULAR = ANALOG, ANALOG_GLOBAL = ANALOG, VOLTAGE = ANALOG, MIXED = ANALOG, GOO = ANALOG,
        POWER = ANALOG,
        NON_OBSERVABLE_INTERNAL = DIGITAL,
        /// <summary>The analog mux buses A and B (the analog router's own nets).</summary>
        ANALOG_AMUXBUSA_SIGTYPE = Undefined + 1,
        ANALOG_AMUXBUSB_SIGTYPE = Undefined + 2,
    }

    /// <summary>Whether a signal is used as it is or inverted.</summary>
    public enum CyPolarity
    {
        POSITIVE,
        NEGATIVE,
        DONT_CARE,
        POS = POSITIVE, Positive = POSITIVE, positive = POSITIVE, CY_POSITIVE = POSITIVE, ePOSITIVE = POSITIVE,
        POS_POL = POSITIVE, POS_POLARITY = POSITIVE, Pos = POSITIVE, NORMAL = POSITIVE, Normal = POSITIVE,
        POLARITY_NORMAL = POSITIVE, Straight = POSITIVE, Direct = POSITIVE, NON_INVERTING = POSITIVE,
        NONINVERTING = POSITIVE, Noninverting = POSITIVE, NONINVERT = POSITIVE, ACTIVE_HIGH = POSITIVE,
        PolarityHigh = POSITIVE, POSEDGE = POSITIVE, POL_RISING = POSITIVE, TRUE = POSITIVE,
        NEG = NEGATIVE, Negative = NEGATIVE, negative = NEGATIVE, Neg = NEGATIVE, NEG_POL = NEGATIVE,
        INVERTED = NEGATIVE, INVERT = NEGATIVE, INVERTING = NEGATIVE, Inv = NEGATIVE, COMP = NEGATIVE,
        ACTIVE_LOW = NEGATIVE, LOW = NEGATIVE, NEGEDGE = NEGATIVE,
        IGNORED = DONT_CARE, ANY = DONT_CARE,
    }

    /// <summary>How a port takes part in clocking (flags of a port definition).</summary>
    [Flags]
    public enum PortDefClockFlags : long
    {
        None = 0,
        DEFAULT_FLAGS = None,
        IsRoot = 1 << 0,
        IsNested = 1 << 1,
        Is16Mhz = 1 << 2,
        FixedFunction = 1 << 3,
        Clock = 1 << 4, CLK = Clock, CLOCK = Clock, ClockSignals = Clock, CLASSIFIED_AS_CLOCK = Clock,
        HasClockEdgeParam = 1 << 5,
        HFCLK = 1 << 6,
        CREATE_SEPARATE_PORT = 1 << 7,
        Analog = 1 << 8, ACCEPTS_AnalogClockOnly = Analog, AllowAnalogGPIO = Analog,
        USE_ON_INSTANCE_CLOCK = 1 << 9,
        USER_CAN_CONNECT = 1 << 10,
        TERMINAL_CLOCK = 1 << 11,
        Synchronous = 1 << 12, Sync = Synchronous, SyncToSysClock = Synchronous, ClkSync = Synchronous,
        TxSync = Synchronous, NotAsync = Synchronous,
        SweepClock = 1 << 13,
        Sampled = 1 << 14,
        Row0_Input = 1 << 15,
        Row2_Input = 1 << 16,
        Required = 1 << 17, IS_REQUIRED = Required, CannotBeConstant = Required,
        RIGHT = 1 << 18,
        LEFT = 1 << 19,
        RC = 1 << 20,
        Precise = 1 << 21,
        IsSourcedFromClockTree = 1 << 22,
        HwClock = 1 << 23, FFB_CLOCK = HwClock, FFB_CLOCK_INPUT = HwClock, HSIOM_CLOCK_INPUT = HwClock,
        Glb = 1 << 24, GlobalChannelSignal = Glb, AllowGlobalRoute = Glb, AllowGlobalGPIO = Glb,
        ACCEPTS_GlobalClockOnly = Glb,
        FloatingClock = 1 << 25,
        DClk = 1 << 26, BusClock = DClk, NEED_BUS_CLOCK = DClk, DIG_DOMAIN = DClk, UDBClk = DClk,
        ASYNCHRONOUS_CLOCK = 1 << 27, NoSync = ASYNCHRONOUS_CLOCK, Combinatorial = ASYNCHRONOUS_CLOCK,
        FF_CLOCK = 1 << 28, Fast = FF_CLOCK, FAST_CLOCK = FF_CLOCK, ACCEPTS_StandardClocksOnly = FF_CLOCK,
        CLUSTER_CLOCK = 1 << 29, CanSyncToIOClock = CLUSTER_CLOCK,
        UDB_CLOCK = 1 << 30, RoutingPreferred = UDB_CLOCK, AllowAnyPLDSource = UDB_CLOCK, DatapathPort = UDB_CLOCK,
        LOGIC_ONLY_CLOCK = 1L << 31,
        InvertingClockPin = 1L << 32,
        ExternalDefault = 1L << 33, NEED_INTERNAL_CLOCK = LOGIC_ONLY_CLOCK, ClockedInInternalClock = LOGIC_ONLY_CLOCK,
        ClockSmart = IsRoot | Clock, SystemPort = FixedFunction, Fixed = FixedFunction,
        ManualPlaceAndRoute = FixedFunction, ExcludeMiscClockAnalysis = FloatingClock,
        TransitionOnlyToSource = SweepClock, CanBeDisabled = Sampled, DigitalDest = DClk, CLOCK_SRC = IsRoot,
    }

    /// <summary>The names the router and mapper give a port definition's clock flags and a byte's bits.</summary>
    public static class CyCompDevParam
    {
        public const int BitsInByte = 8;

        public static class ClockFlags
        {
            public const PortDefClockFlags ClockPin = PortDefClockFlags.Clock;
            /// <summary>The clock port also takes the clock inverted (the router gives it a second port, name_n).</summary>
            public const PortDefClockFlags InvertingClockPin = PortDefClockFlags.InvertingClockPin;
            /// <summary>The clock port takes an external clock by default (the router adds the extclk port).</summary>
            public const PortDefClockFlags ExternalDefault = PortDefClockFlags.ExternalDefault;
        }
    }

    /// <summary>A name in a design: names compare by their text.</summary>
    [CySerializable]
    public class CyName : IComparable<CyName>, IEquatable<CyName>
    {
        private string m_name;

        public CyName(string name) { m_name = name ?? string.Empty; }
        public CyName(CyName name) : this(name == null ? null : name.m_name) { }
        protected CyName(CyArchiver ar) { }

        public static implicit operator string(CyName name) { return name == null ? null : name.m_name; }
        public static implicit operator CyName(string name) { return name == null ? null : new CyName(name); }

        public string Value { get { return m_name; } }
        public bool StartsWith(string value) { return m_name.StartsWith(value, StringComparison.Ordinal); }
        public bool Contains(string value) { return m_name.Contains(value); }
        public bool EndsWith(string value) { return m_name.EndsWith(value, StringComparison.Ordinal); }
        public string Replace(string oldValue, string newValue) { return m_name.Replace(oldValue, newValue); }
        /// <summary>How deep in the design's hierarchy the name is: the ':' that part its instance path.</summary>
        public int GetPathDepth() { return m_name.Count(c => c == ':'); }

        public int CompareTo(CyName other) { return string.CompareOrdinal(m_name, other == null ? null : other.m_name); }
        public bool Equals(CyName other) { return !ReferenceEquals(other, null) && other.m_name == m_name; }
        public override bool Equals(object obj) { return Equals(obj as CyName); }
        public override int GetHashCode() { return m_name.GetHashCode(); }
        public override string ToString() { return m_name; }

        public static bool operator ==(CyName a, CyName b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(CyName a, CyName b) { return !(a == b); }
    }

    /// <summary>The names of a design: one CyName for each text, and names made unique with a counter.</summary>
    [CySerializable]
    public class CyNameMgr
    {
        private readonly Dictionary<string, CyName> m_names = new Dictionary<string, CyName>();

        public CyNameMgr() { }
        protected CyNameMgr(CyArchiver ar) { }

        /// <summary>The name of this text (made once, then the same object).</summary>
        public CyName FindName(string name)
        {
            CyName result;
            if (!m_names.TryGetValue(name, out result))
                m_names[name] = result = new CyName(name);
            return result;
        }

        public bool Contains(string name) { return m_names.ContainsKey(name); }

        /// <summary>A name no one in this design has yet: the text itself, else the text with a number.</summary>
        public CyName GetUniqueName(string name)
        {
            string candidate = name;
            for (int i = 0; m_names.ContainsKey(candidate); i++)
                candidate = name + "_" + i;
            return FindName(candidate);
        }

        public CyName GetUniqueName(CyName name) { return GetUniqueName((string)name); }
        /// <summary>A unique name of the text and the suffix.</summary>
        public CyName GetUniqueName(string name, string suffix) { return GetUniqueName(name + suffix); }
        /// <summary>A unique name for a signal or cell that has none of its own.</summary>
        public CyName GetUniqueName() { return GetUniqueName("Net"); }
    }

    /// <summary>A port of a component definition: its name, direction, kind and width.</summary>
    [CySerializable]
    public class CyPortDef
    {
        public CyPortDef(CyCompDef compDef, int index, string name, CyDirection direction, CyName widthName,
            int width, CySignalType signalType)
        {
            CompDef = compDef;
            Index = index;
            Name = name;
            Direction = direction;
            WidthName = widthName;
            Width = width;
            SignalType = signalType;
        }
        protected CyPortDef(CyArchiver ar) { }

        public CyCompDef CompDef { get; private set; }
        /// <summary>The port's place among its definition's ports.</summary>
        public int Index { get; private set; }
        public string Name { get; private set; }
        public CyDirection Direction { get; private set; }
        /// <summary>The parameter that gives the width of a bus whose width is not fixed (else null).</summary>
        public CyName WidthName { get; private set; }
        /// <summary>The fixed width of a bus (0 for a single-bit port, -1 when the parameter gives it).</summary>
        public int Width { get; private set; }
        public CySignalType SignalType { get; private set; }
        public PortDefClockFlags ClockFlags { get; set; }

        public bool IsBus { get { return Width > 0 || WidthName != null; } }
        public bool IsWide { get { return IsBus; } }
        public bool IsFixedWidth { get { return WidthName == null && Width >= 0; } }
        /// <summary>The bits of a port of fixed width (1 for a single-bit port).</summary>
        public int FixedWidth { get { return Width > 0 ? Width : 1; } }
        public bool IsClockPort { get { return (ClockFlags & PortDefClockFlags.Clock) != 0; } }
        public bool IsDigital { get { return SignalType == CySignalType.DIGITAL; } }
        public bool IsAnalog { get { return SignalType == CySignalType.ANALOG; } }
        public bool IsAnalogClockPort { get { return (ClockFlags & PortDefClockFlags.Analog) != 0; } }
        /// <summary>A clock port that takes a digital clock (not only an analog one).</summary>
        public bool IsDigitalClockPort { get { return IsClockPort && (!IsAnalogClockPort || (ClockFlags & PortDefClockFlags.DClk) != 0); } }
        /// <summary>A clock port takes a global clock; one marked for global clocks only takes no other.</summary>
        public bool CanHaveGlobalClock { get { return IsClockPort; } }
        public bool CanHaveNonGlobalClock { get { return IsClockPort && (ClockFlags & PortDefClockFlags.ACCEPTS_GlobalClockOnly) == 0; } }
        /// <summary>A clock port that takes the system clock (HFCLK) as well as a global clock.</summary>
        public bool CanHaveSystemClock { get { return CanHaveGlobalClock; } }

        public override string ToString() { return Name; }
    }

    /// <summary>
    /// A component definition: a block type of a design, with its ports in the order they were
    /// added. Each definition registers itself with its design's definition manager under its raw
    /// name.
    /// </summary>
    [CySerializable]
    public class CyCompDef
    {
        private readonly CyVector<CyPortDef> m_portDefs = new CyVector<CyPortDef>();
        private DralaLix m_design;
        private CyName m_name;

        protected CyCompDef(CyArchiver ar) { }

        protected CyCompDef(DralaLix design, string rawName)
        {
            m_design = design;
            m_name = design.NameMgr.FindName(rawName);
            design.CompDefMgr.Add(this);
        }

        public CyName Name { get { return m_name; } }
        public string RawName { get { return (string)m_name; } }
        public CyVector<CyPortDef> PortDefs { get { return m_portDefs; } }

        public CyPortDef GetPortDef(string name)
        {
            return m_portDefs.FirstOrDefault(p => p.Name == name);
        }

        protected CyPortDef AddPortDef(string name, CyDirection direction)
        {
            return AddPortDef(name, direction, null, 0, CySignalType.DIGITAL);
        }

        protected CyPortDef AddPortDef(string name, CyDirection direction, CySignalType signalType)
        {
            return AddPortDef(name, direction, null, 0, signalType);
        }

        protected CyPortDef AddPortDef(string name, CyDirection direction, int width)
        {
            return AddPortDef(name, direction, null, width, CySignalType.DIGITAL);
        }

        protected CyPortDef AddPortDef(string name, CyDirection direction, CyName widthName, CySignalType signalType)
        {
            return AddPortDef(name, direction, widthName, -1, signalType);
        }

        /// <summary>Adds a port: a fixed bus of <paramref name="width"/> bits, or a bus as wide as the
        /// instance's <paramref name="widthName"/> parameter, or a single bit (no name, width 0 or 1).</summary>
        protected CyPortDef AddPortDef(string name, CyDirection direction, CyName widthName, int width,
            CySignalType signalType = CySignalType.DIGITAL)
        {
            if (GetPortDef(name) != null)
                throw new ArgumentException(string.Format("Port '{0}' is already defined on '{1}'.", name, m_name));
            CyPortDef def = new CyPortDef(this, m_portDefs.Count, name, direction, widthName, width, signalType);
            m_portDefs.Add(def);
            return def;
        }

        public override string ToString() { return (string)m_name; }
    }

    /// <summary>The component definitions of a design, by raw name.</summary>
    [CySerializable]
    public class CyCompDefMgr : IEnumerable<CyCompDef>
    {
        private readonly Dictionary<CyName, CyCompDef> m_defs = new Dictionary<CyName, CyCompDef>();

        public CyCompDefMgr(DralaLix design)
        {
            ImplicitWidth = design.NameMgr.FindName("implicit_width");
        }
        protected CyCompDefMgr(CyArchiver ar) { }

        /// <summary>The name of the width parameter every instance has (the width of its widest port).</summary>
        public CyName ImplicitWidth { get; private set; }

        public IEnumerable<CyCompDef> CompDefs { get { return m_defs.Values; } }

        internal void Add(CyCompDef def)
        {
            m_defs[def.Name] = def;
        }

        public CyCompDef Locate(CyName rawName)
        {
            CyCompDef def;
            return m_defs.TryGetValue(rawName, out def) ? def : null;
        }

        public CyCompDef Locate(string rawName) { return Locate(new CyName(rawName)); }

        public IEnumerator<CyCompDef> GetEnumerator() { return m_defs.Values.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The architectures a type of the device database can be marked for (CyTypeMapper).</summary>
    public static class CyArchTypes
    {
        public const string Device_M0S8 = "M0S8";
    }
}
