// Written from its callers (part 022): the architecture data of a device's digital system interconnect (DSI),
// its trigger groups, interrupt connections and peripheral clock distribution. Only the members the callers use;
// the values come from the device's data.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorleNo.Common.Db.DeviceDb.Catalog
{
    /// <summary>A place on the DSI: its column, its side (row) and the pin of that column.</summary>
    public class CyDSILocation : IEquatable<CyDSILocation>
    {
        /// <summary>The side of a DSI column (the names the families use).</summary>
        public enum DSISide
        {
            TOP,
            BOTTOM,
            LEFT,
            RIGHT,
            DSI_BOTTOM = BOTTOM, BOT = BOTTOM, CyDSI_Left = LEFT, Right = RIGHT,
        }

        public CyDSILocation(int column, DSISide side, int pin)
        {
            Column = (byte)column;
            Side = side;
            Pin = (byte)pin;
        }

        public byte Column { get; private set; }
        public DSISide Side { get; private set; }
        public byte Pin { get; private set; }

        public bool Equals(CyDSILocation other)
        {
            return other != null && other.Column == Column && other.Side == Side && other.Pin == Pin;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CyDSILocation);
        }

        public override int GetHashCode()
        {
            return (Column * 397 ^ (int)Side) * 397 ^ Pin;
        }

        public override string ToString()
        {
            return string.Format("DSI[{0},{1}].{2}", Column, Side, Pin);
        }
    }

    /// <summary>What an interrupt line connects to: the block ("Block&lt;n&gt;") and its signal ("sig&lt;n&gt;").</summary>
    public class CyIrqConnectionInfo
    {
        public CyIrqConnectionInfo(string ffb, string ffbSig)
        {
            FFB = ffb;
            FFBSig = ffbSig;
        }

        public string FFB { get; private set; }
        public string FFBSig { get; private set; }
    }

    /// <summary>A trigger group: the block signals it takes in, and its outputs (each the signals it drives).</summary>
    public class CyTriggerGroup
    {
        /// <summary>How a trigger is taken (the names the families use).</summary>
        public enum TriggerType
        {
            Level,
            Edge,
            Both,
            DBUS,
            LEVEL = Level, EDGE = Edge, PULSE = Edge,
        }

        public CyTriggerGroup()
        {
            Inputs = new Tuple<CyFixedFunction, TriggerType>[0];
            Outputs = new IList<Tuple<CyFixedFunction, TriggerType>>[0];
        }

        public Tuple<CyFixedFunction, TriggerType>[] Inputs { get; set; }
        /// <summary>The group's outputs, each with the functions it reaches.</summary>
        public IList<Tuple<CyFixedFunction, TriggerType>>[] Outputs { get; set; }
    }

    /// <summary>Where a peripheral clock goes: the block type, its index and the clock signal.</summary>
    public class CyPClkLocation
    {
        public CyPClkLocation(string blockType, int blockIndex, string signalName)
        {
            BlockType = blockType;
            BlockIndex = blockIndex;
            SignalName = signalName;
        }

        public string BlockType { get; private set; }
        public int BlockIndex { get; private set; }
        public string SignalName { get; private set; }
        /// <summary>The register that selects the clock's divider.</summary>
        public string Register { get; set; }
    }

    /// <summary>A peripheral clock divider: the widths of its integer and fractional parts and its register.</summary>
    public class CyPClkDivider
    {
        public CyPClkDivider(string register, int integerDividerBits, int fractionalDividerBits)
        {
            Register = register;
            IntegerDividerBits = integerDividerBits;
            FractionalDividerBits = fractionalDividerBits;
        }

        public string Register { get; private set; }
        public int IntegerDividerBits { get; private set; }
        public int FractionalDividerBits { get; private set; }

        /// <summary>The divider's number among those of its kind: the n of its control register's _CTL&lt;n&gt; (0 for a name without one).</summary>
        public uint Index
        {
            get
            {
                var match = System.Text.RegularExpressions.Regex.Match(Register ?? string.Empty, "_CTL(\\d+)$");
                return match.Success ? uint.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) : 0u;
            }
        }

        /// <summary>The largest divide value (the register holds the value less one).</summary>
        public uint MaxIntegerDividerValue
        {
            get { return 1u << IntegerDividerBits; }
        }

        public uint MaxFractionalDividerValue
        {
            get { return 1u << FractionalDividerBits; }
        }
    }

    /// <summary>
    /// The device's peripheral clocks: where the clocks of each kind (fixed-function blocks, UDBs, UABs) go, the
    /// dividers that make them, and the block signals each root clock can reach.
    /// </summary>
    public class CyPClkDistribution
    {
        /// <summary>The kinds of peripheral clock (the names the families use).</summary>
        public enum ClockType
        {
            FixedFunction,
            UDB,
            UAB,
            Feedback,
            AlignOnlyClock,
            /// <summary>The master clock's feeders (the blocks whose clocks the master clock needs).</summary>
            MASTER,
            /// <summary>A divider's own output (a block clocked straight from a divider).</summary>
            DIVIDER,
            FIXED_FUNCTION = FixedFunction, Fixed = FixedFunction, ClkFF = FixedFunction, PClk_Ff = FixedFunction, ff = FixedFunction,
            ClkUDB = UDB, PClk_UDB = UDB,
            Uab = UAB, PClk_UAB = UAB,
        }

        /// <summary>How the dividers are built.</summary>
        public enum DividerIPType
        {
            Programmable,
            Mono,
            Chained,
        }

        private readonly Dictionary<ClockType, List<CyPClkLocation>> m_clocks = new Dictionary<ClockType, List<CyPClkLocation>>();
        private readonly List<CyPClkDivider> m_dividers = new List<CyPClkDivider>();
        private readonly List<IList<CyFixedFunction>> m_rootConnections = new List<IList<CyFixedFunction>>();

        public DividerIPType DividerType { get; set; }
        /// <summary>The clocks the design-for-test selects show.</summary>
        public int[] DDFTIndexes { get; set; } = new int[0];

        /// <summary>The address of the clock distribution's registers.</summary>
        public long Address { get; set; }

        public ReadOnlyCollection<CyPClkDivider> Dividers
        {
            get { return m_dividers.AsReadOnly(); }
        }

        public void AddDivider(CyPClkDivider divider)
        {
            m_dividers.Add(divider);
        }

        /// <summary>Adds the next clock of the kind (its index is the count before).</summary>
        public void AddClock(ClockType type, CyPClkLocation location)
        {
            List<CyPClkLocation> list;
            if (!m_clocks.TryGetValue(type, out list))
            {
                m_clocks[type] = list = new List<CyPClkLocation>();
            }
            list.Add(location);
        }

        /// <summary>Adds a root clock with the block signals it can reach.</summary>
        public void AddRootClock(IList<CyFixedFunction> connections)
        {
            m_rootConnections.Add(connections);
        }

        public int FFClockCount
        {
            get { return GetCount(ClockType.FixedFunction); }
        }

        public int UDBClockCount
        {
            get { return GetCount(ClockType.UDB); }
        }

        public int UABClockCount
        {
            get { return GetCount(ClockType.UAB); }
        }

        public int RootClockCount
        {
            get { return m_rootConnections.Count; }
        }

        private int GetCount(ClockType type)
        {
            List<CyPClkLocation> list;
            return m_clocks.TryGetValue(type, out list) ? list.Count : 0;
        }

        public CyPClkLocation GetClockLocationInfo(ClockType type, int index)
        {
            return m_clocks[type][index];
        }

        public IEnumerable<CyPClkLocation> GetFFClockLocations(ClockType type)
        {
            List<CyPClkLocation> list;
            return m_clocks.TryGetValue(type, out list) ? list : Enumerable.Empty<CyPClkLocation>();
        }

        /// <summary>The clock's index among all peripheral clocks: the fixed-function ones first, then UDB, then UAB.</summary>
        public int GetClockGlobalIndex(ClockType type, int index)
        {
            switch (type)
            {
                case ClockType.UDB:
                    return FFClockCount + index;
                case ClockType.UAB:
                    return FFClockCount + UDBClockCount + index;
                default:
                    return index;
            }
        }

        public IList<CyFixedFunction> GetRootClockConnections(int rootIndex)
        {
            return m_rootConnections[rootIndex];
        }
    }
}
