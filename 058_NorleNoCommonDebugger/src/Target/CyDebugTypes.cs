// Written from its callers (part 057's targets and hardware): the address spaces, addresses, states and
// register views the debugger's targets work with.
using System.Collections.Generic;

using NorleNo.Common.Base;

namespace NorleNo.Common.Debugger
{
    /// <summary>
    /// A memory of the target as the debugger shows it: Size bytes, seen by the debugger (GDB) at
    /// DebuggerAddress and by the hardware at HardwareAddress.
    /// </summary>
    public class CyAddressSpace
    {
        private readonly List<CyAddressSpaceLimit> m_limits = new List<CyAddressSpaceLimit>();

        public CyAddressSpace(string title, string description, ulong size, ulong debuggerAddress, ulong hardwareAddress,
            params CyAddressSpaceLimit[] limits)
            : this(title, description, size, debuggerAddress, hardwareAddress, limits, true, 0)
        {
        }

        public CyAddressSpace(string title, string description, ulong size, ulong debuggerAddress, ulong hardwareAddress, bool visible)
            : this(title, description, size, debuggerAddress, hardwareAddress, new CyAddressSpaceLimit[0], visible, 0)
        {
        }

        public CyAddressSpace(string title, string description, ulong size, ulong debuggerAddress, ulong hardwareAddress,
            CyAddressSpaceLimit[] limits, bool visible, ulong defaultAddress)
        {
            Title = title;
            Description = description;
            Size = size;
            DebuggerAddress = debuggerAddress;
            HardwareAddress = (uint)hardwareAddress;
            m_limits.AddRange(limits);
            Visible = visible;
            DefaultAddress = defaultAddress;
        }

        public string Title { get; private set; }
        public string Description { get; private set; }
        public ulong Size { get; private set; }
        public ulong DebuggerAddress { get; private set; }
        public uint HardwareAddress { get; private set; }
        public bool Visible { get; private set; }
        /// <summary>Where a memory view of this space starts.</summary>
        public ulong DefaultAddress { get; private set; }
        public IEnumerable<CyAddressSpaceLimit> Limits { get { return m_limits; } }

        public void AddLimit(CyAddressSpaceLimit limit)
        {
            m_limits.Add(limit);
        }

        public void RemoveLimit(CyAddressSpaceLimit limit)
        {
            m_limits.Remove(limit);
        }
    }

    /// <summary>A range of an address space with a restriction (code, read-only, ...).</summary>
    public class CyAddressSpaceLimit
    {
        public enum CyLimitTypes
        {
            CODE,
            RESET,
            READ_EXECUTE,
            WRITE,
        }

        public CyAddressSpaceLimit(ulong start, ulong size, CyLimitTypes type)
        {
            Start = start;
            Size = size;
            Type = type;
        }

        public ulong Start { get; private set; }
        public ulong Size { get; private set; }
        public CyLimitTypes Type { get; private set; }
    }

    /// <summary>An address: an offset in an address space, with an optional tag (such as a bit number).</summary>
    public class CyDebugAddress
    {
        public CyDebugAddress(CyAddressSpace addressSpace, uint offset)
            : this(addressSpace, offset, string.Empty)
        {
        }

        public CyDebugAddress(CyAddressSpace addressSpace, uint offset, string tag)
        {
            AddressSpace = addressSpace;
            Offset = offset;
            Tag = tag;
        }

        public CyAddressSpace AddressSpace { get; private set; }
        public uint Offset { get; private set; }
        public string Tag { get; private set; }
        public uint HardwareAddress { get { return (uint)(AddressSpace.HardwareAddress + Offset); } }
        public ulong BackendAddress { get { return AddressSpace.DebuggerAddress + Offset; } }

        public override bool Equals(object obj)
        {
            CyDebugAddress other = obj as CyDebugAddress;
            return other != null && other.AddressSpace == AddressSpace && other.Offset == Offset && other.Tag == Tag;
        }

        public override int GetHashCode()
        {
            return (int)Offset;
        }
    }
}

namespace NorleNo.Common.Debugger.Extensions.Debugger
{
    /// <summary>The run state a debugger sets on a target.</summary>
    public enum CyDeviceState
    {
        Running,
        RUNNING = Running,
        RUN = Running,
        Halted,
        HALTED = Halted,
        /// <summary>Halted for a debug session that ends (or starts) here.</summary>
        Stopped,
        Stepping,
    }

    /// <summary>The breakpoint kinds; the values are GDB's Z packet types.</summary>
    public enum CyHardwareBreakpointType
    {
        SOFTWARE_BREAKPOINT = 0,
        Software = SOFTWARE_BREAKPOINT,
        HARDWARE_BREAKPOINT = 1,
        Hardware = HARDWARE_BREAKPOINT,
        H_W_BP = HARDWARE_BREAKPOINT,
        WRITE_WATCHPOINT = 2,
        WatchWrite = WRITE_WATCHPOINT,
        READ_WATCHPOINT = 3,
        WatchRead = READ_WATCHPOINT,
        ACCESS_WATCHPOINT = 4,
        WatchBoth = ACCESS_WATCHPOINT,
    }

    /// <summary>Why a target stopped.</summary>
    public enum CyHaltReason
    {
        UNKNOWN,
        RUNNING,
        UserHalt,
        BreakpointHit1,
        WRITE_WATCHPOINT,
        WatchModify = WRITE_WATCHPOINT,
        READ_WATCHPOINT,
        WatchRead = READ_WATCHPOINT,
        ACCESS_WATCHPOINT,
        WatchAccess = ACCESS_WATCHPOINT,
    }

    /// <summary>The hardware of a target family: its memories and registers.</summary>
    public interface ICyDeviceHardware : ICyAddressConverter
    {
        CyRegister[] GeneralRegisters { get; }
        int ProgramCounterIndex { get; }
        CyRegister SiliconRevisionRegister { get; }
        CyPair<CyAddressSpace, CyAddrRange> CodeSpace { get; }
        IEnumerable<CyAddressSpace> AddressSpaces { get; }
        NorleNo.Common.Transport.GarbeRiaEncoding Endian { get; }
    }

    /// <summary>Turns hardware and debugger (backend) addresses into debug addresses.</summary>
    public interface ICyAddressConverter
    {
        CyErr CreateAddressFromHardware(uint hwAddress, out CyDebugAddress address);
        CyErr CreateAddressFromBackend(string beAddress, out CyDebugAddress address);
    }

    /// <summary>A target whose core can sleep while debugged.</summary>
    public interface ICySleepModeDebuggableTarget
    {
        bool IsSleeping { get; }
        void TransitionToSleepMode();
    }
}

namespace NorleNo.Common.Debugger.ARM
{
    /// <summary>The core's debug control register (halt, step, debug enable).</summary>
    public interface ICyDebugControlRegister
    {
        uint Address { get; }
        byte[] Value { get; }
        bool Halt { get; set; }
        bool Step { get; set; }
        bool Enable { get; set; }
        bool ParseValue(byte[] data);
    }

    /// <summary>A debug or access port register, written over SWD or JTAG.</summary>
    public interface ICyDebugInterfaceRegister
    {
        bool APnDP { get; }
        byte Address { get; }
        byte[] Value { get; }
        void Reset();
        bool ParseValue(byte[] value);
    }

    /// <summary>The access port register that sets the width of memory transfers.</summary>
    public interface ICyDebugXferSizeRegister : ICyDebugInterfaceRegister
    {
        NorleNo.Common.Transport.GarbeRiaTransferSize TransferSize { get; set; }
        bool AddrIncrement { get; set; }
    }

    public interface ICyDebugResetRegister
    {
        uint Address { get; }
        byte[] ResetValue { get; }
        byte[] ResumeValue { get; }
    }

    public interface ICyPowerModeControlRegister
    {
        uint Address { get; }
        byte[] Value { get; }
        bool Clock { get; }
        uint Size { get; }
        bool IsSleeping { get; }
        bool IsTransitioning { get; }
        bool Reset { get; set; }
        bool Wake { get; set; }
        bool Halt { get; set; }
        bool Parse(byte[] data);
    }
}
