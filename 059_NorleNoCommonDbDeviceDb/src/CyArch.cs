// Written from its callers (absent from the first commit): the architecture a design is fitted to.
// A chip is a tree of carriers: hierarchical objects (CyHod) own boxes, buses and further
// hierarchical objects; a box has jacks that connect to the wires of buses; a carrier may carry
// one cell (a component of the mapped design) or block. Each carrier has a location.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Common.Db.DeviceDb.Arch
{
    /// <summary>The base of the design and architecture elements.</summary>
    [CySerializable]
    public abstract class CyArchBasic
    {
        protected CyArchBasic() { }
        protected CyArchBasic(CyArchiver ar) { }

        public static bool IsNegativePol(CyPolarity polarity) { return polarity == CyPolarity.NEGATIVE; }
        public static bool IsPositivePol(CyPolarity polarity) { return polarity == CyPolarity.POSITIVE; }
        /// <summary>The other polarity (negative for any but negative, as the mapper's own helper has it).</summary>
        public static CyPolarity InvertPolarity(CyPolarity polarity) { return polarity == CyPolarity.NEGATIVE ? CyPolarity.POSITIVE : CyPolarity.NEGATIVE; }
    }

    /// <summary>Where a carrier is on the chip; the families' locations order and name themselves.</summary>
    [CySerializable]
    public abstract class CyLocation : CyArchBasic, IComparable<CyLocation>
    {
        /// <summary>The name of a side (0 left, 1 right).</summary>
        public static string SIDE_TO_STRING(int side)
        {
            return side == 0 ? "left" : "right";
        }

        protected CyLocation() { }
        protected CyLocation(CyArchiver ar) : base(ar) { }

        public abstract long GetLocationAsLong();
        public void Print(TextWriter dst) { dst.Write(ToString()); }
        public virtual string LocationForName { get { return string.Empty; } }
        public virtual string LocationForCtl { get { return LocationForName; } }

        /// <summary>Locations of different kinds order by kind; the families order those of one kind.</summary>
        public virtual int CompareTo(CyLocation other)
        {
            if (other == null)
                return 1;
            return string.CompareOrdinal(GetType().FullName, other.GetType().FullName);
        }

        public override string ToString() { return LocationForName; }
    }

    /// <summary>Whether the device has a carrier for use (a disabled one carries nothing).</summary>
    public enum CyDisabled
    {
        ENABLED,
        DISABLED,
        Enabled = ENABLED,
        Disabled = DISABLED,
    }

    /// <summary>Numbers the carrier types (a placed block's key starts with its carrier type's number).</summary>
    public static class CyCarrierTypeHash
    {
        private static readonly Dictionary<Type, ushort> s_hashes = new Dictionary<Type, ushort>();

        /// <summary>What callers lock while they fill the table.</summary>
        public static readonly object Lock = new object();

        /// <summary>Gives the carrier type the next number (1, 2, ...), unless it has one.</summary>
        public static void AddType(Type type)
        {
            lock (Lock)
            {
                if (!s_hashes.ContainsKey(type))
                    s_hashes[type] = checked((ushort)(s_hashes.Count + 1));
            }
        }

        /// <summary>The number of the carrier type (numbered now if it has none yet).</summary>
        public static ushort GetHash(Type type)
        {
            lock (Lock)
            {
                AddType(type);
                return s_hashes[type];
            }
        }
    }

    /// <summary>An element of the architecture: its owner, location, name and what it carries.</summary>
    [CySerializable]
    public abstract class CyCarrier : CyArchBasic
    {
        protected CyLocation m_location;
        protected CyHod m_owner;
        private CyArchBasic m_carrying;
        private CyName m_name;

        protected CyCarrier(CyHod owner, CyLocation loc)
        {
            m_owner = owner;
            m_location = loc;
            if (owner != null)
                owner.AddOwned(this);
        }
        protected CyCarrier(CyArchiver ar) : base(ar) { }

        public CyHod Owner { get { return m_owner; } }
        public CyLocation Location { get { return m_location; } }
        public virtual CyChip Chip { get { return m_owner == null ? null : m_owner.Chip; } }
        public virtual CyDB DB { get { return Chip == null ? null : Chip.DB; } }
        /// <summary>The design the carrier's chip is fitted to.</summary>
        public DralaLix Design { get { return Chip == null ? null : Chip.Design; } }

        /// <summary>The name the carrier gives itself (without its location).</summary>
        public virtual string GenerateBaseName() { return GetType().Name; }
        public CyName BaseName { get { return new CyName(GenerateBaseName()); } }

        /// <summary>The base name with the location ("udb@[UDB=(0,0)]"), unique on the chip.</summary>
        public CyName Name
        {
            get
            {
                if (m_name == null)
                    m_name = new CyName(BaseName + (m_location == null ? string.Empty : "@" + m_location.LocationForName));
                return m_name;
            }
        }

        public bool IsHod { get { return this is CyHod; } }
        public bool IsBox { get { return this is CyBox; } }
        public bool IsBus { get { return this is CyBus; } }
        public CyHod AsHod { get { return this as CyHod; } }
        public CyBox AsBox { get { return this as CyBox; } }

        /// <summary>The cell or block placed on this carrier (null when none is).</summary>
        public CyArchBasic Carrying { get { return m_carrying; } }
        public bool IsCarryingCell { get { return m_carrying is CyCell; } }
        public bool IsCarryingBlock { get { return m_carrying is CyBlock; } }
        public CyCell CarriedAsCell { get { return m_carrying as CyCell; } }
        public CyBlock CarriedAsBlock { get { return m_carrying as CyBlock; } }

        internal void SetCarrying(CyArchBasic item) { m_carrying = item; }

        public virtual void Initialize() { }

        private CyDisabled m_disabledState;
        public bool IsDisabled { get { return m_disabledState == CyDisabled.DISABLED; } }
        public void SetDisabledState(CyDisabled state) { m_disabledState = state; }

        public override string ToString() { return (string)Name; }

        /// <summary>Writes the carrier's name and what it carries, at the style's indent.</summary>
        public virtual void Print(TextWriter dst, CyPrintStyle style)
        {
            style.PrintIndent(dst);
            dst.WriteLine(m_carrying == null ? (string)Name : string.Format("{0} : {1}", Name, m_carrying));
        }
    }

    /// <summary>A hierarchical object: it makes and owns its boxes, buses and sub-objects when initialized.</summary>
    [CySerializable]
    public abstract class CyHod : CyCarrier, IEnumerable<CyCarrier>
    {
        private readonly List<CyCarrier> m_owned = new List<CyCarrier>();

        protected CyHod(CyHod owner, CyLocation loc) : base(owner, loc) { }
        protected CyHod(CyArchiver ar) : base(ar) { }

        public List<CyCarrier> Owned { get { return m_owned; } }

        internal void AddOwned(CyCarrier carrier) { m_owned.Add(carrier); }

        public virtual IEnumerator<CyCarrier> GetEnumerator() { return m_owned.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        private bool m_hodsAndBusesMade;
        private bool m_boxesMade;

        /// <summary>The sub-objects made so far make their own sub-objects and buses (an override makes its own first).</summary>
        protected virtual void CreateHodsAndBuses()
        {
            foreach (CyHod hod in m_owned.OfType<CyHod>().ToArray())
                hod.MakeHodsAndBuses();
        }

        /// <summary>The sub-objects made so far make their boxes (an override connects its own to their buses first).</summary>
        protected virtual void CreateBoxes()
        {
            foreach (CyHod hod in m_owned.OfType<CyHod>().ToArray())
            {
                hod.MakeHodsAndBuses();
                hod.MakeBoxes();
            }
        }

        private void MakeHodsAndBuses()
        {
            if (!m_hodsAndBusesMade)
            {
                m_hodsAndBusesMade = true;
                CreateHodsAndBuses();
            }
        }

        private void MakeBoxes()
        {
            if (!m_boxesMade)
            {
                m_boxesMade = true;
                CreateBoxes();
            }
        }

        /// <summary>
        /// Makes the sub-objects and buses of the whole tree, then the boxes: a chip's boxes join the buses of
        /// its sub-objects (a UDB pair's switch, its UDBs'). A sub-object made while boxes are made (a port) is
        /// initialized by its maker; none is made twice.
        /// </summary>
        public override void Initialize()
        {
            MakeHodsAndBuses();
            MakeBoxes();
        }
    }

    /// <summary>The chip: the top of the architecture, made for a design and a device.</summary>
    /// <summary>An element whose jacks are taken by their index (boxes, and hods that own jacks).</summary>
    public interface ICyJackOwner
    {
        int OwnedJackCount { get; }
        CyJack GetOwnedJackAt(int index);
    }

    /// <summary>What a chip keeps when its mapped design is saved, beyond the design (the families add to
    /// it); restored onto the chip rebuilt on loading.</summary>
    [CySerializable]
    public class CyChipSerData
    {
        public CyChipSerData(CyChip chip) { }
        protected CyChipSerData(CyArchiver ar) { }

        public virtual void RestoreSerializationInfo(CyChip chip) { }
    }

    [CySerializable]
    public abstract class CyChip : CyHod
    {
        public virtual CyChipSerData SerializationData() { return new CyChipSerData(this); }

        private DralaLix m_design;

        protected CyChip(DralaLix design, CyLocation loc, ICyDcDevice devNode)
            : base(null, loc)
        {
            m_design = design;
            DeviceNode = devNode;
        }
        protected CyChip(CyArchiver ar) : base(ar) { }

        [CyNonSerializable]
        private ICyDcDevice m_deviceNode;

        public ICyDcDevice DeviceNode { get { return m_deviceNode; } protected set { m_deviceNode = value; } }
        public new DralaLix Design { get { return m_design; } }
        public override CyChip Chip { get { return this; } }
        public override CyDB DB { get { return m_design == null ? null : m_design.DB; } }
    }

    /// <summary>A bus: tracks of wires, each track cut into segments between its start and end.</summary>
    [CySerializable]
    public abstract class CyBus : CyCarrier
    {
        private List<CyWire>[] m_tracks;

        protected CyBus(CyHod owner, CyLocation loc, int trackCount, int start, int end)
            : base(owner, loc)
        {
            OwnedTrackStart = start;
            OwnedTrackEnd = end;
            m_tracks = new List<CyWire>[trackCount];
            for (int i = 0; i < trackCount; i++)
                m_tracks[i] = new List<CyWire>();
        }
        protected CyBus(CyArchiver ar) : base(ar) { }

        public int TrackCount { get { return m_tracks.Length; } }
        public int OwnedTrackStart { get; private set; }
        public int OwnedTrackEnd { get; private set; }

        /// <summary>The wires (segments) of a track.</summary>
        public List<CyWire> GetTrackAt(int track) { return m_tracks[track]; }

        public CyWire GetOwnedWireAt(int track, int segment) { return m_tracks[track][segment]; }

        internal void AddWire(CyWire wire) { m_tracks[wire.TrackIdx].Add(wire); }

        /// <summary>Puts a wire (of this bus or another) on a track of this bus.</summary>
        public void AddOwnedWire(CyWire wire, int track) { m_tracks[track].Add(wire); }
    }

    /// <summary>A wire: a segment of a bus track, from its start to its end; it carries the signal of
    /// the jack that drives it.</summary>
    [CySerializable]
    public class CyWire : CyArchBasic, IEnumerable<CyJack>
    {
        private readonly List<CyJack> m_jacks = new List<CyJack>();

        public CyWire(CyBus bus, int trackIdx, int start, int end)
        {
            Bus = bus;
            TrackIdx = trackIdx;
            Start = start;
            End = end;
            bus.AddWire(this);
        }
        protected CyWire(CyArchiver ar) : base(ar) { }

        public CyBus Bus { get; private set; }
        public int TrackIdx { get; private set; }
        public int Start { get; private set; }
        public int End { get; private set; }
        /// <summary>A wire kept for one use (the router leaves it to that use).</summary>
        public bool Dedicated { get; set; }
        public IList<CyJack> Jacks { get { return m_jacks.AsReadOnly(); } }
        /// <summary>The bus the wire is a segment of.</summary>
        public CyBus Owner { get { return Bus; } }
        /// <summary>The wire's place among the segments of its track (0 first).</summary>
        public int TrackOffset { get { return Bus.GetTrackAt(TrackIdx).IndexOf(this); } }
        /// <summary>The bus, the track and the segment: bus[track][segment].</summary>
        public string Name { get { return string.Format("{0}[{1}][{2}]", Bus.Name, TrackIdx, TrackOffset); } }

        /// <summary>The jack that drives the wire (an output jack connected to it), else null.</summary>
        public CyJack Source { get { return m_jacks.FirstOrDefault(j => j.Direction == CyDirection.OUTPUT); } }

        internal void Connect(CyJack jack) { m_jacks.Add(jack); }

        /// <summary>The jacks on the wire.</summary>
        public IEnumerator<CyJack> GetEnumerator() { return m_jacks.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>Takes a jack off the wire.</summary>
        public void RemoveJack(CyJack jack)
        {
            if (m_jacks.Remove(jack))
                jack.Disconnect();
        }

        public override string ToString() { return string.Format("{0}[{1}:{2}]", Bus, TrackIdx, Start); }
    }

    /// <summary>A terminal of a box: its direction, index and name, the wire it connects to, and the
    /// signal of the port of the carried cell it stands for.</summary>
    [CySerializable]
    public class CyJack : CyArchBasic
    {
        public CyJack(CyBox owner, CyDirection direction, int jackIdx, string name)
        {
            Owner = owner;
            Direction = direction;
            JackIdx = jackIdx;
            NameTag = name;
            owner.AddJack(this);
        }
        protected CyJack(CyArchiver ar) : base(ar) { }

        public CyBox Owner { get; private set; }
        public CyDirection Direction { get; private set; }
        public int JackIdx { get; private set; }
        public string NameTag { get; private set; }
        public string Name { get { return Owner.Name + "." + NameTag; } }
        public CyWire Wire { get; private set; }
        public CySignal Signal { get; set; }
        public bool IsInput { get { return Direction == CyDirection.INPUT; } }
        public bool IsOutput { get { return Direction == CyDirection.OUTPUT; } }
        public bool IsInputOutput { get { return Direction == CyDirection.INOUT; } }
        public void SetSignal(CySignal signal) { Signal = signal; }

        /// <summary>Connects the jack to a wire; a jack connects to one wire.</summary>
        public void ConnectToWire(CyWire wire)
        {
            if (Wire != null && Wire != wire)
                throw new InvalidOperationException(string.Format("Jack {0} is connected to {1} already.", Name, Wire));
            Wire = wire;
            wire.Connect(this);
        }

        internal void Disconnect() { Wire = null; }

        public override string ToString() { return Name; }
    }

    /// <summary>A box: an element with jacks (made when it is initialized) that may carry a cell.</summary>
    [CySerializable]
    public abstract class CyBox : CyCarrier, IEnumerable<CyJack>, ICyJackOwner, IComparable<CyBox>
    {
        private readonly List<CyJack> m_jacks = new List<CyJack>();
        private readonly string m_boxName;

        protected CyBox(CyHod owner, CyLocation loc, string boxName)
            : base(owner, loc)
        {
            m_boxName = boxName;
        }
        protected CyBox(CyArchiver ar) : base(ar) { }

        public override string GenerateBaseName() { return m_boxName; }

        /// <summary>Boxes in the order of their locations.</summary>
        public int CompareTo(CyBox other) { return Location.CompareTo(other.Location); }

        public IList<CyJack> Jacks { get { return m_jacks.AsReadOnly(); } }
        public int JackCount { get { return m_jacks.Count; } }
        public int OwnedJackCount { get { return m_jacks.Count; } }

        /// <summary>The jacks from index start up to (not including) end that carry the signal.</summary>
        public IList<CyJack> FindJacksBySignal(CySignal signal, int start, int end)
        {
            return m_jacks.Skip(start).Take(end - start).Where(j => j.Signal == signal).ToList();
        }

        /// <summary>The first of those jacks (a list of one, or none).</summary>
        public IList<CyJack> FindFirstJackBySignal(CySignal signal, int start, int end)
        {
            return FindJacksBySignal(signal, start, end).Take(1).ToList();
        }

        internal void AddJack(CyJack jack) { m_jacks.Add(jack); }
        /// <summary>Takes the jack at the index off the box (those above move down one); its wire keeps it until the caller removes it.</summary>
        public void RemoveOwnedJack(int index) { m_jacks.RemoveAt(index); }

        public CyJack GetOwnedJackAt(int index) { return m_jacks[index]; }
        public CySignal GetOwnedJackSignal(int index) { return m_jacks[index].Signal; }

        public IEnumerator<CyJack> GetEnumerator() { return m_jacks.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        protected virtual void CreateJacks() { }

        public override void Initialize()
        {
            if (m_jacks.Count == 0)
                CreateJacks();
        }

        /// <summary>The jacks that stand for a port of the carried cell (none by default).</summary>
        public virtual ICollection<CyJack> GetOwnedJacksForPort(CyPort port) { return new List<CyJack>(); }

        /// <summary>The jack of the box that stands for the port (null when none does).</summary>
        public CyJack GetJack(CyPort port) { return port == null ? null : GetOwnedJacksForPort(port).FirstOrDefault(); }

        /// <summary>The signals on the box's jacks, by jack index (jacks that carry none are left out).</summary>
        public CyDictionary<int, CySignal> GetSignalList()
        {
            CyDictionary<int, CySignal> signals = new CyDictionary<int, CySignal>();
            foreach (CyJack jack in m_jacks)
            {
                if (jack.Signal != null)
                    signals.Add(jack.JackIdx, jack.Signal);
            }
            return signals;
        }
    }

    /// <summary>
    /// The switches of a switch box: for each jack of its N side (a row) the jacks of its M side it
    /// can be joined to, and which of those switches are closed (marked).
    /// </summary>
    [CySerializable]
    public class CySwitchPattern
    {
        private readonly int[][] m_rows;
        private readonly HashSet<long> m_marked = new HashSet<long>();

        public CySwitchPattern(int numNJacks, int numMJacks, int[][] rows)
        {
            if (rows.Length != numNJacks)
                throw new ArgumentException(string.Format("{0} rows for {1} jacks.", rows.Length, numNJacks));
            NumNJacks = numNJacks;
            NumMJacks = numMJacks;
            m_rows = rows;
        }
        protected CySwitchPattern(CyArchiver ar) { }

        public int NumNJacks { get; private set; }
        public int NumMJacks { get; private set; }

        public int[] GetRowConnectionPoints(int n) { return m_rows[n]; }

        public bool IsConnection(int n, int m) { return n >= 0 && n < m_rows.Length && Array.IndexOf(m_rows[n], m) >= 0; }

        public bool IsMarked(int n, int m) { return m_marked.Contains((long)n << 32 | (uint)m); }

        /// <summary>Closes the switch between N-side jack n and M-side jack m; there must be one.</summary>
        public void Mark(int n, int m)
        {
            if (!IsConnection(n, m))
                throw new InvalidOperationException(string.Format("No switch joins jack {0} to jack {1}.", n, m));
            m_marked.Add((long)n << 32 | (uint)m);
        }

        public void Unmark(int n, int m) { m_marked.Remove((long)n << 32 | (uint)m); }
    }

    /// <summary>A box of switches between its jacks (its pattern says which).</summary>
    [CySerializable]
    public abstract class CySwitchBox : CyBox
    {
        protected CySwitchBox(CyHod owner, CyLocation loc, string boxName) : base(owner, loc, boxName) { }
        protected CySwitchBox(CyArchiver ar) : base(ar) { }

        public abstract CySwitchPattern SwitchPattern { get; }

        /// <summary>Closes the switch between N-side jack n and M-side jack m.</summary>
        public virtual void Mark(int n, int m) { SwitchPattern.Mark(n, m); }

        public override void Print(TextWriter dst, CyPrintStyle style) { Print(dst); }

        public virtual void Print(TextWriter dst)
        {
            CySwitchPattern pattern = SwitchPattern;
            for (int n = 0; n < pattern.NumNJacks; n++)
                foreach (int m in pattern.GetRowConnectionPoints(n))
                    if (pattern.IsMarked(n, m))
                        dst.WriteLine("{0}: {1} -> {2}", Name, n, m);
        }
    }

    /// <summary>A multiplexer: its first jacks are its inputs (the M side of its pattern, as its callers count them:
    /// its first output is jack NumMJacks), the rest its outputs (the N side); each input can reach each output, and
    /// an output follows one input.</summary>
    [CySerializable]
    public class CyMuxBox : CySwitchBox
    {
        private CySwitchPattern m_pattern;
        private int m_numOutputs;

        public CyMuxBox(CyHod owner, CyLocation loc, string boxName, int numInputs, int numOutputs)
            : base(owner, loc, boxName)
        {
            m_numOutputs = numOutputs;
            int[] inputs = Enumerable.Range(0, numInputs).ToArray();
            m_pattern = new CySwitchPattern(numOutputs, numInputs, Enumerable.Repeat(inputs, numOutputs).ToArray());
        }
        protected CyMuxBox(CyArchiver ar) : base(ar) { }

        public override CySwitchPattern SwitchPattern { get { return m_pattern; } }
        public int NumInputs { get { return m_pattern.NumMJacks; } }

        protected override void CreateJacks()
        {
            int idx = 0;
            for (int i = 0; i < NumInputs; i++, idx++)
                new CyJack(this, CyDirection.INPUT, idx, "input_" + i);
            for (int o = 0; o < m_numOutputs; o++, idx++)
                new CyJack(this, CyDirection.OUTPUT, idx, "output_" + o);
        }

        /// <summary>Selects an input (M side) for an output (N side); the input selected before for it is let go.</summary>
        public override void Mark(int output, int input)
        {
            for (int m = 0; m < NumInputs; m++)
                m_pattern.Unmark(output, m);
            base.Mark(output, input);
        }

        /// <summary>Selects an input for the first output.</summary>
        public void Mark(int input) { Mark(0, input); }

        /// <summary>The input selected for the first output (-1 when none is).</summary>
        public int GetValue()
        {
            for (int n = 0; n < NumInputs; n++)
                if (m_pattern.IsMarked(0, n))
                    return n;
            return -1;
        }

        public bool IsSet { get { return GetValue() >= 0; } }
    }

    /// <summary>An object of the mapped design that a carrier carries: a component (cell) or a block.</summary>
    [CySerializable]
    public abstract class CyLogObject : CyArchBasic
    {
        private CyCarrier m_carrier;

        protected CyLogObject() { }
        protected CyLogObject(CyArchiver ar) : base(ar) { }

        public bool IsCell { get { return this is CyCell; } }

        private CyBlock m_ownerBlock;

        /// <summary>The block the object is in; setting it moves the object to the new block's contents.</summary>
        public CyBlock Owner
        {
            get { return m_ownerBlock; }
            set
            {
                if (m_ownerBlock != null)
                    m_ownerBlock.Contents.Remove(this);
                m_ownerBlock = value;
                if (value != null)
                    value.Contents.Add(this);
            }
        }

        /// <summary>The carrier the object is placed on; setting it takes it off the old one.</summary>
        public CyCarrier Carrier
        {
            get { return m_carrier; }
            set
            {
                if (m_carrier != null && m_carrier.Carrying == this)
                    m_carrier.SetCarrying(null);
                m_carrier = value;
                if (value != null)
                    value.SetCarrying(this);
            }
        }

        public virtual void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            dst.WriteLine("{0}{1}", this, Carrier == null ? string.Empty : " @ " + Carrier.Name);
        }

        public virtual void Print(TextWriter dst, CyPrintStyle style) { PrintUser(dst, style); }
    }

    /// <summary>A block of the mapped design that a carrier carries as a whole (not a netlist cell).</summary>
    [CySerializable]
    public abstract class CyBlock : CyLogObject, IEnumerable<CyLogObject>
    {
        protected DralaLix m_design;
        protected CyLocation m_location;

        protected CyBlock(DralaLix design) { m_design = design; }
        protected CyBlock(CyArchiver ar) : base(ar) { }

        public DralaLix Design { get { return m_design; } }
        /// <summary>Where the block is (its own, else its carrier's).</summary>
        public CyLocation Location { get { return m_location ?? (Carrier == null ? null : Carrier.Location); } }

        /// <summary>The cells and blocks in the block (those whose Owner it is).</summary>
        internal List<CyLogObject> Contents { get; } = new List<CyLogObject>();

        public IEnumerator<CyLogObject> GetEnumerator() { return Contents.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public void SetCarrier(CyCarrier carrier) { Carrier = carrier; }
    }

    /// <summary>A cell: a component of the mapped design, placed on the carrier that carries it.</summary>
    [CySerializable]
    public abstract class CyCell : CyComp
    {
        private CyLocation m_location;

        protected CyCell(DralaLix design, CyCompDef cDef, CyName name) : base(design, cDef, name) { }
        protected CyCell(CyArchiver ar) : base(ar) { }

        /// <summary>The chip of the cell's design.</summary>
        public CyChip Chip { get { return Design.Chip; } }

        /// <summary>Where the cell is to go (set before placement, or the carrier's once placed).</summary>
        public CyLocation Location { get { return m_location ?? (Carrier == null ? null : Carrier.Location); } }

        protected void SetLocation(CyLocation loc) { m_location = loc; }

        /// <summary>True when nothing of the cell is used (none of its ports is on a signal).</summary>
        public override bool IsUnused { get { return Ports.All(p => p.Signal == null); } }

        public virtual CyConfigBits GetConfigBits() { return new CyConfigBits(); }

        public virtual void CleanUpEqnsPorts() { }

        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            dst.WriteLine("{0} ({1}){2}", Name, CompDef.Name, Carrier == null ? string.Empty : " @ " + Carrier.Name);
        }
    }
}
