// Written from its callers (part 057's hardware classes): the ARM debug hardware, its debug and access
// port registers and the core's debug registers (ADIv5, ARMv6-M/ARMv7-M).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Transport;

namespace NorleNo.Common.Debugger.ARM
{
    /// <summary>The hardware a debugger reaches through an ARM debug port.</summary>
    public interface ICyArmHardware : ICyDeviceHardware
    {
        /// <summary>
        /// CyArmHardware returns null here; CyArmV6mHardware returns its one DHCSR instance.
        /// </summary>
        ICyDebugControlRegister DebugControlRegister { get; }
        /// <summary>
        /// On CyArmV6mHardware this is the MEM-AP CSW shadow, which CyArmInstrBuilder.Setup changes
        /// and writes whenever a transfer needs setup.
        /// </summary>
        ICyDebugXferSizeRegister DebugTransferSizeRegister { get; }
        CyPortAcquireData PortAcquireData { get; }
    }

    /// <summary>Registers, address spaces, byte order and code space of a target family.</summary>
    public abstract class CyArmHardware : ICyArmHardware
    {
        /// <summary>
        /// Array order matters: CreateAddressFromHardware takes the first visible space that holds
        /// an address, so overlapping spaces are resolved by their position here.
        /// </summary>
        private readonly CyAddressSpace[] m_spaces;

        /// <summary>
        /// spaces, defaultSpace and codeSpace are stored as given, with no check that the default
        /// or code space appears in spaces.
        /// </summary>
        protected CyArmHardware(CyRegister[] registers, CyAddressSpace[] spaces, CyAddressSpace defaultSpace, string architecture,
            int programCounterIndex, GarbeRiaEncoding endian, uint siliconRevisionRegister, CyPair<CyAddressSpace, CyAddrRange> codeSpace)
        {
            GeneralRegisters = registers;
            m_spaces = spaces;
            DefaultAddressSpace = defaultSpace;
            Architecture = architecture;
            ProgramCounterIndex = programCounterIndex;
            Endian = endian;
            // The silicon revision is only given as an address, so it is wrapped as an 8-bit
            // register named "SiliconRevision" with an empty first argument.
            SiliconRevisionRegister = new CyRegister(string.Empty, "SiliconRevision", siliconRevisionRegister, 8);
            CodeSpace = codeSpace;
        }

        public CyRegister[] GeneralRegisters { get; private set; }
        /// <summary>
        /// The stored array is returned directly rather than copied.
        /// </summary>
        public IEnumerable<CyAddressSpace> AddressSpaces { get { return m_spaces; } }
        public CyAddressSpace DefaultAddressSpace { get; private set; }
        public string Architecture { get; private set; }
        public int ProgramCounterIndex { get; private set; }
        public GarbeRiaEncoding Endian { get; private set; }
        public CyRegister SiliconRevisionRegister { get; private set; }
        public CyPair<CyAddressSpace, CyAddrRange> CodeSpace { get; private set; }

        /// <summary>
        /// Every concrete family must supply this; the two properties below default to null and
        /// only CyArmV6mHardware overrides them.
        /// </summary>
        public abstract CyPortAcquireData PortAcquireData { get; }
        public virtual ICyDebugControlRegister DebugControlRegister { get { return null; } }
        public virtual ICyDebugXferSizeRegister DebugTransferSizeRegister { get { return null; } }

        /// <summary>Adds the limits a design's resources put on the memories.</summary>
        protected virtual void ApplyRdlLimits(IEnumerable<CyAddressSpaceLimit> limits)
        {
        }

        /// <summary>
        /// Empty in this class, like ApplyRdlLimits; only an overriding class gives either of them
        /// an effect.
        /// </summary>
        protected virtual void UnApplyRdlLimits(IEnumerable<CyAddressSpaceLimit> limits)
        {
        }

        /// <summary>The address in the first visible space that holds the hardware address.</summary>
        public virtual CyErr CreateAddressFromHardware(uint hwAddress, out CyDebugAddress address)
        {
            // Invisible spaces are skipped, and the first matching space in array order wins.
            foreach (CyAddressSpace space in m_spaces)
            {
                // The offset is compared with Size only after the lower bound holds, so the
                // subtraction cannot wrap. Example: a space at 0x20000000 of size 0x8000 maps
                // 0x20000010 to offset 0x10, and 0x20008000 falls outside it.
                if (space.Visible && hwAddress >= space.HardwareAddress && hwAddress - space.HardwareAddress < space.Size)
                {
                    address = new CyDebugAddress(space, (uint)(hwAddress - space.HardwareAddress));
                    return CyErr.Ok;
                }
            }
            // On failure the out address is null, so callers must check the error before using it.
            address = null;
            return new CyErr("No address space holds hardware address 0x{0:X8}", hwAddress);
        }

        /// <summary>A backend (GDB) address: a number, hex with 0x, optionally followed by a space and a tag.</summary>
        public virtual CyErr CreateAddressFromBackend(string beAddress, out CyDebugAddress address)
        {
            address = null;
            // Only the first space-separated token is kept, so "0x20000010 <main+4>" parses as
            // "0x20000010". An empty or blank string leaves an empty token, which fails to parse.
            string number = beAddress.Trim().Split(' ')[0];
            ulong value;
            // The "0x" prefix is matched case-insensitively and selects hex. Without it the text
            // must be decimal, so "1F" is rejected while "0X1F" gives 31.
            bool parsed = number.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? ulong.TryParse(number.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value)
                : ulong.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            if (!parsed)
            {
                return new CyErr("'{0}' is not an address", beAddress);
            }
            // The space that starts nearest below the address and holds it.
            CyAddressSpace best = null;
            // Unlike the hardware lookup, this ignores Visible, uses DebuggerAddress and prefers
            // the containing space with the highest start. Example: with spaces at 0 (size
            // 0x100000000) and 0x10000000 (size 0x1000), 0x10000004 resolves to the second space
            // at offset 4.
            foreach (CyAddressSpace space in m_spaces)
            {
                // The strict > keeps the earlier of two spaces with the same start.
                if (value >= space.DebuggerAddress && value - space.DebuggerAddress < space.Size &&
                    (best == null || space.DebuggerAddress > best.DebuggerAddress))
                {
                    best = space;
                }
            }
            if (best == null)
            {
                return new CyErr("No address space holds address 0x{0:X}", value);
            }
            // The range check bounds the offset by Size, so the uint cast only narrows values
            // already inside the chosen space.
            address = new CyDebugAddress(best, (uint)(value - best.DebuggerAddress));
            return CyErr.Ok;
        }

        /// <summary>
        /// Builds a register with one read-write field that spans it entirely (bits bitWidth-1 down
        /// to 0) and is keyed by the register's own name. Example: bitWidth 16 gives field bits
        /// 15..0.
        /// </summary>
        public static CyRegister CreateSingleFieldRegister(string name, uint address, int bitWidth, string description)
        {
            CyDictionary<string, CyRegField> fields = new CyDictionary<string, CyRegField>();
            fields.Add(name, new CyRegField(name, bitWidth - 1, 0, CyRegisterAccess.ReadWrite, null, description));
            return new CyRegister(string.Empty, name, address, bitWidth, fields, description, false);
        }
    }

    /// <summary>
    /// An ARMv6-M/ARMv7-M core behind an ADIv5 debug port with a MEM-AP: the debug port and access port
    /// registers, the core registers r0-r12, sp, lr, pc and xpsr (numbered as DCRSR selects them) and
    /// the core's halting debug control register.
    /// </summary>
    public abstract class CyArmV6mHardware : CyArmHardware
    {
        public const byte DpIdrRegNum = 0x0;
        /// <summary>
        /// Same address as IDR: this DP address is read as IDR and written as ABORT, so the access
        /// direction picks the register.
        /// </summary>
        public const byte DpAbortRegNum = 0x0;
        public const byte DpCtrlStatRegNum = 0x4;
        public const byte DpSelectRegNum = 0x8;
        /// <summary>
        /// CyArmInstrBuilder.Posted reads RDBUFF to collect the data of the last posted AP read.
        /// </summary>
        public const byte DpRdBuffRegNum = 0xC;

        /// <summary>
        /// Each name's index is used as its register address. That index is the DCRSR register
        /// selector: r0-r12 are 0-12, sp 13, lr 14, pc 15 and xpsr 16.
        /// </summary>
        private static readonly string[] REGISTER_NAMES =
            { "r0", "r1", "r2", "r3", "r4", "r5", "r6", "r7", "r8", "r9", "r10", "r11", "r12", "sp", "lr", "pc", "xpsr" };
        /// <summary>
        /// Must stay equal to the index of "pc" in REGISTER_NAMES.
        /// </summary>
        public const int PC_INDEX = 15;

        /// <summary>
        /// One DHCSR object per hardware instance, so flags set through DebugControlRegister
        /// persist between uses.
        /// </summary>
        private readonly ICyDebugControlRegister m_dhcsr = new CyArmDhcsrRegister();

        /// <summary>
        /// Uses a single 4 GB space, 0x100000000 bytes, named "Memory"; code starts at 0 in it.
        /// </summary>
        protected CyArmV6mHardware(uint siliconRevisionRegister, uint codeSize)
            : this(new[] { new CyAddressSpace("Memory", "The processor's memory", 0x100000000, 0, 0) }, siliconRevisionRegister, 0, codeSize)
        {
        }

        /// <summary>
        /// spaces[0] becomes both the default space and the code space, so an empty array throws
        /// here. Each core register is 32 bits wide.
        /// </summary>
        protected CyArmV6mHardware(CyAddressSpace[] spaces, uint siliconRevisionRegister, uint codeStart, uint codeSize)
            : base(REGISTER_NAMES.Select((n, i) => new CyRegister(string.Empty, n, (uint)i, 32)).ToArray(), spaces, spaces[0], "arm",
                   PC_INDEX, GarbeRiaEncoding.LittleEndian, siliconRevisionRegister,
                   new CyPair<CyAddressSpace, CyAddrRange>(spaces[0], new CyAddrRange(codeStart, (ulong)codeSize)))
        {
            // These DP and AP shadows start at their reset values. The transfer code changes them,
            // so they reflect the last value built rather than what the target holds.
            ApaccSelectRegister = new CyArmDpaccApaccSelectRegister();
            CtrlStatRegister = new CyArmDpaccCtrlStatRegister();
            CtrlStatWordRegister = new CyArmApaccCtrlStatWrdRegister();
        }

        public CyArmDpaccApaccSelectRegister ApaccSelectRegister { get; private set; }
        public CyArmDpaccCtrlStatRegister CtrlStatRegister { get; private set; }
        public CyArmApaccCtrlStatWrdRegister CtrlStatWordRegister { get; private set; }

        public override ICyDebugControlRegister DebugControlRegister { get { return m_dhcsr; } }
        public override ICyDebugXferSizeRegister DebugTransferSizeRegister { get { return CtrlStatWordRegister; } }
    }

    /// <summary>A 32-bit debug or access port register kept as its value.</summary>
    public abstract class CyArmDapRegister : ICyDebugInterfaceRegister
    {
        /// <summary>
        /// Kept so Reset can return Word to the value it was constructed with.
        /// </summary>
        private readonly uint m_resetValue;

        /// <summary>
        /// apnDp true marks an access port register and false a debug port register. address is the
        /// register's offset, with A[3:2] used on the wire.
        /// </summary>
        protected CyArmDapRegister(bool apnDp, byte address, uint resetValue)
        {
            APnDP = apnDp;
            Address = address;
            m_resetValue = resetValue;
            Word = resetValue;
        }

        public bool APnDP { get; private set; }
        public byte Address { get; private set; }
        public uint Word { get; set; }
        /// <summary>
        /// Bytes are in host order (BitConverter), which is little-endian on the usual hosts;
        /// ParseValue reads them back the same way.
        /// </summary>
        public byte[] Value { get { return BitConverter.GetBytes(Word); } }

        public void Reset()
        {
            Word = m_resetValue;
        }

        /// <summary>
        /// Only a 4-byte value is accepted. Any other length leaves Word unchanged and returns
        /// false.
        /// </summary>
        public bool ParseValue(byte[] value)
        {
            if (value.Length != 4)
            {
                return false;
            }
            Word = BitConverter.ToUInt32(value, 0);
            return true;
        }

        protected bool GetBit(int bit)
        {
            return (Word & (1u << bit)) != 0;
        }

        /// <summary>
        /// Changes only the chosen bit and keeps the others. Example: SetBit(5, true) on 0 gives
        /// 0x20.
        /// </summary>
        protected void SetBit(int bit, bool on)
        {
            Word = on ? Word | (1u << bit) : Word & ~(1u << bit);
        }
    }

    /// <summary>DP SELECT: the access port (bits 31-24) and its register bank (bits 7-4).</summary>
    public class CyArmDpaccApaccSelectRegister : CyArmDapRegister
    {
        public CyArmDpaccApaccSelectRegister() : base(false, CyArmV6mHardware.DpSelectRegNum, 0) { }

        /// <summary>
        /// Example: ApSelect = 1 sets Word to 0x01000000 and keeps the low 24 bits.
        /// </summary>
        public byte ApSelect
        {
            get { return (byte)(Word >> 24); }
            set { Word = (Word & 0x00FFFFFF) | ((uint)value << 24); }
        }

        public byte ApBankSelect
        {
            get { return (byte)((Word >> 4) & 0xF); }
            // The value is masked to 4 bits, so 0x1F stores bank 0xF, which shows as 0xF0 in Word.
            set { Word = (Word & ~0xF0u) | ((uint)(value & 0xF) << 4); }
        }
    }

    /// <summary>DP CTRL/STAT: power-up requests and the sticky error flags.</summary>
    public class CyArmDpaccCtrlStatRegister : CyArmDapRegister
    {
        /// <summary>
        /// Resets to 0, so no power-up request is set until a caller sets one.
        /// </summary>
        public CyArmDpaccCtrlStatRegister() : base(false, CyArmV6mHardware.DpCtrlStatRegNum, 0) { }

        public bool SysPowerReq { get { return GetBit(30); } set { SetBit(30, value); } }
        public bool DbgPowerReq { get { return GetBit(28); } set { SetBit(28, value); } }
        public bool StickyError { get { return GetBit(5); } set { SetBit(5, value); } }
        public bool StickyOverRun { get { return GetBit(1); } set { SetBit(1, value); } }
    }

    /// <summary>MEM-AP CSW: transfer size, address increment and the bus access attributes.</summary>
    public class CyArmApaccCtrlStatWrdRegister : CyArmDapRegister, ICyDebugXferSizeRegister
    {
        /// <summary>
        /// Lives at AP address 0x00. The reset value 0x00000002 sets the size field to 2, which is
        /// 32-bit in the ADIv5 CSW encoding, with address increment off.
        /// </summary>
        public CyArmApaccCtrlStatWrdRegister() : base(true, 0x00, 0x00000002) { }

        public GarbeRiaTransferSize TransferSize
        {
            get { return (GarbeRiaTransferSize)(Word & 7); }
            // Only the low three size bits are replaced; this relies on the enum's numeric values
            // being the CSW encoding.
            set { Word = (Word & ~7u) | (uint)value; }
        }

        /// <summary>Single increment of TAR after each transfer (AddrInc = 01).</summary>
        public bool AddrIncrement
        {
            // Reads true only for field value 01; packed increment (10) reads false. Writing false
            // clears both bits.
            get { return ((Word >> 4) & 3) == 1; }
            set { Word = (Word & ~0x30u) | (value ? 0x10u : 0); }
        }

        public bool MasterType { get { return GetBit(29); } set { SetBit(29, value); } }
        public bool UserPrivilege { get { return GetBit(25); } set { SetBit(25, value); } }
    }

    /// <summary>
    /// DHCSR (0xE000EDF0): writes carry the key 0xA05F with C_DEBUGEN, C_HALT and C_STEP; a read is
    /// parsed for S_HALT (bit 17), which Halt then reports.
    /// </summary>
    public class CyArmDhcsrRegister : ICyDebugControlRegister
    {
        public const uint ADDRESS = 0xE000EDF0;
        /// <summary>
        /// DHCSR ignores writes whose upper halfword lacks this key, so Value always includes it.
        /// </summary>
        private const uint DBGKEY = 0xA05F0000;

        public uint Address { get { return ADDRESS; } }
        public bool Enable { get; set; }
        public bool Halt { get; set; }
        public bool Step { get; set; }

        public byte[] Value
        {
            // Example: Enable and Halt set give 0xA05F0003.
            get { return BitConverter.GetBytes(DBGKEY | (Enable ? 1u : 0) | (Halt ? 2u : 0) | (Step ? 4u : 0)); }
        }

        public bool ParseValue(byte[] data)
        {
            if (data.Length != 4)
            {
                return false;
            }
            uint value = BitConverter.ToUInt32(data, 0);
            Enable = (value & 1) != 0;
            Step = (value & 4) != 0;
            // Halt is taken from S_HALT (bit 17), not C_HALT (bit 1). After a read, Halt says
            // whether the core has stopped, and a later Value write requests C_HALT to match that
            // state.
            Halt = (value & (1u << 17)) != 0;
            return true;
        }
    }
}
