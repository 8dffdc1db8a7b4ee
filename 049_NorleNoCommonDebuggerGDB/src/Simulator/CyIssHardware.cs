// Stand-in (README, Stand-ins): the simulator transport that the stub adds with -dbgiss, in place of a
// programmer and a device. It is one SWD channel to a simulated Cortex-M0+ part of the FM family: an
// ADIv5 debug port with one MEM-AP, sparse zero-filled memory, the core's debug registers (DHCSR, DCRSR,
// DCRDR, DFSR, DEMCR), an FPB with 4 and a DWT with 2 comparators, a CoreSight ROM table at 0xE00FF000
// and the unique-id registers at 0x4002F000. Its core runs every instruction as a 2-byte no-op (zeroed
// memory holds "movs r0, r0"), one for each batch of transfers while running and one for a step, and
// halts at a BKPT instruction, at an enabled FPB breakpoint address, or at a UDF instruction (the fault
// it raises is caught, as with DEMCR.VC_HARDERR set).
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Transport;

namespace NorleNo.Common.Debugger.GDB.Simulator
{
    public class CyIssHardware : ICyChannelMgr
    {
        private readonly CyIssChannel m_channel = new CyIssChannel();

        public IEnumerable<ICyTransportChannel> Channels { get { return new ICyTransportChannel[] { m_channel }; } }

        public event EventHandler ChannelAddedEvent;
        public event EventHandler ChannelRemovedEvent;

        public void Dispose()
        {
            if (ChannelRemovedEvent != null)
            {
                ChannelRemovedEvent(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The simulated part as the channel finds it, before a debugger refines it (it has no pipe to the stub).</summary>
    public class CyIssTarget : CyUnsupportedSwdTarget
    {
        public CyIssTarget(CyIssChannel channel) : base(channel, "Simulated ARM Cortex-M0+", CyIssChannel.DPIDR) { }
    }

    /// <summary>The simulator's SWD channel and the simulated part behind it.</summary>
    public class CyIssChannel : ICySwdChannel
    {
        public const uint DPIDR = 0x0BC11477;
        private const uint ROM_TABLE = 0xE00FF000;
        private const uint DHCSR = 0xE000EDF0, DCRSR = 0xE000EDF4, DCRDR = 0xE000EDF8, DFSR = 0xE000ED30;
        private const uint FP_CTRL = 0xE0002000, DWT_CTRL = 0xE0001000;
        private const uint UID_REG0 = 0x4002F000;

        private readonly object m_lock = new object();
        private readonly Dictionary<uint, byte[]> m_pages = new Dictionary<uint, byte[]>();
        private readonly uint[] m_core = new uint[17];
        private uint m_ctrlStat, m_select, m_csw, m_tar, m_readBuffer, m_dfsr;
        private bool m_halted, m_debugEnabled;

        public CyIssChannel()
        {
            Reset();
            // CoreSight ROM table: PIDR4 (continuation 0), PIDR0-2 (part 0, JEP106 identity 0x04), CIDR preamble.
            WriteWord(ROM_TABLE + 0xFD0, 0x00);
            WriteWord(ROM_TABLE + 0xFE0, 0x00);
            WriteWord(ROM_TABLE + 0xFE4, 0x40);
            WriteWord(ROM_TABLE + 0xFE8, 0x08);
            WriteWord(ROM_TABLE + 0xFF0, 0x0D);
            WriteWord(ROM_TABLE + 0xFF4, 0x10);
            WriteWord(ROM_TABLE + 0xFF8, 0x05);
            WriteWord(ROM_TABLE + 0xFFC, 0xB1);
            // Unique id: manufacturer 0x0A, component 1 (device id 0x0A100000).
            WriteWord(UID_REG0, 0x0A000100);
            WriteWord(FP_CTRL, 4 << 4);
            WriteWord(DWT_CTRL, 2u << 28);
        }

        public string Name { get { return "ISS"; } }
        public string Serialize { get { return "ISS"; } }
        /// <summary>The simulated link's clock (MHz): the simulator runs at any speed.</summary>
        public double OperatingFrequency { get; set; } = 1.5;
        public bool RequiresCmsisDapWorkaround { get { return false; } }
        public bool IsHalted { get { lock (m_lock) { return m_halted; } } }

        public IEnumerable<ICyTransportTarget> Targets
        {
            get { return new ICyTransportTarget[] { new CyIssTarget(this) }; }
        }

        public bool IsTransportActive<T>() { return this is T; }
        public CyErr AcquireChannel() { return CyErr.Ok; }
        public CyErr UnacquireChannel() { return CyErr.Ok; }
        public void ApplyAllProperties() { }
        public CyErr SendSwjSequence() { return CyErr.Ok; }

        /// <summary>A reset: the core's registers are set again and it runs.</summary>
        public CyErr PortAcquire(CyPortAcquireData acquireData)
        {
            lock (m_lock)
            {
                Reset();
            }
            return CyErr.Ok;
        }

        private void Reset()
        {
            Array.Clear(m_core, 0, m_core.Length);
            m_core[13] = 0x20004000;   // sp
            m_core[15] = 0x00000100;   // pc
            m_core[16] = 0x01000000;   // xpsr: Thumb
            m_halted = false;
        }

        /// <summary>Runs the transfers; every one is acknowledged OK (001).</summary>
        public CyErr SendPacket(ICyTransportTarget target, IEnumerable<CySwdPacket> packets)
        {
            lock (m_lock)
            {
                if (!m_halted)
                {
                    Execute();
                }
                foreach (CySwdPacket packet in packets)
                {
                    int request = packet.Header.Data;
                    bool ap = (request & 0x02) != 0;
                    byte address = (byte)((request >> 1) & 0x0C);
                    if (packet.Header.Read)
                    {
                        packet.Data = BitConverter.GetBytes(ap ? ReadAp(address) : ReadDp(address));
                    }
                    else
                    {
                        uint value = BitConverter.ToUInt32(packet.Data, 0);
                        if (ap)
                        {
                            WriteAp(address, value);
                        }
                        else
                        {
                            WriteDp(address, value);
                        }
                    }
                    packet.Ack = CySwdPacket.ACK_OK;
                }
            }
            return CyErr.Ok;
        }

        #region Debug port and access port

        private uint ReadDp(byte address)
        {
            switch (address)
            {
                case 0x0: return DPIDR;
                // The power-up acknowledges follow the requests.
                case 0x4: return m_ctrlStat | ((m_ctrlStat & 0x50000000) << 1);
                case 0xC: return m_readBuffer;
                default: return 0;
            }
        }

        private void WriteDp(byte address, uint value)
        {
            if (address == 0x4)
            {
                m_ctrlStat = value & 0x50000000;
            }
            else if (address == 0x8)
            {
                m_select = value;
            }
        }

        private uint ApRegister(byte address)
        {
            return (m_select >> 24) == 0 ? (m_select & 0xF0) | address : 0xFFFFFFFF;
        }

        /// <summary>AP reads are posted: the value read comes back with the next AP read or RDBUFF.</summary>
        private uint ReadAp(byte address)
        {
            uint previous = m_readBuffer;
            switch (ApRegister(address))
            {
                case 0x00: m_readBuffer = m_csw; break;
                case 0x04: m_readBuffer = m_tar; break;
                case 0x0C:
                    m_readBuffer = ReadWord(m_tar & ~3u);
                    Increment();
                    break;
                case 0xF8: m_readBuffer = ROM_TABLE | 3; break;
                case 0xFC: m_readBuffer = 0x04770031; break;
                default: m_readBuffer = 0; break;
            }
            return previous;
        }

        private void WriteAp(byte address, uint value)
        {
            switch (ApRegister(address))
            {
                case 0x00: m_csw = value; break;
                case 0x04: m_tar = value; break;
                case 0x0C:
                    int size = 1 << (int)(m_csw & 3);
                    byte[] lanes = BitConverter.GetBytes(value);
                    uint start = m_tar & ~(uint)(size - 1);
                    for (uint a = start; a < start + size; a++)
                    {
                        StoreByte(a, lanes[a % 4]);
                    }
                    if (start % 4 + size == 4 || size == 4)
                    {
                        WordWritten(start & ~3u);
                    }
                    Increment();
                    break;
            }
        }

        private void Increment()
        {
            if (((m_csw >> 4) & 3) == 1)
            {
                m_tar += (uint)(1 << (int)(m_csw & 3));
            }
        }

        #endregion

        #region Memory and core debug registers

        private uint ReadWord(uint address)
        {
            switch (address)
            {
                case DHCSR:
                    return (m_debugEnabled ? 1u : 0) | (m_halted ? 2u : 0) | (1u << 16) | (m_halted ? 1u << 17 : 0);
                case DFSR:
                    return m_dfsr;
                default:
                    byte[] page = Page(address);
                    return BitConverter.ToUInt32(page, (int)(address & 0xFFF));
            }
        }

        /// <summary>The side effects of a completed word write to the core's debug registers.</summary>
        private void WordWritten(uint address)
        {
            uint value = BitConverter.ToUInt32(Page(address), (int)(address & 0xFFF));
            switch (address)
            {
                case DHCSR:
                    if ((value >> 16) == 0xA05F)
                    {
                        m_debugEnabled = (value & 1) != 0;
                        if ((value & 2) != 0 || (value & 4) != 0)
                        {
                            if ((value & 2) == 0)
                            {
                                m_halted = false;
                                Execute();
                            }
                            if (!m_halted)
                            {
                                m_dfsr |= 1;   // HALTED
                            }
                            m_halted = true;
                        }
                        else
                        {
                            m_halted = false;
                        }
                    }
                    break;
                case DCRSR:
                    uint reg = value & 0x7F;
                    if (reg < m_core.Length)
                    {
                        if ((value & 0x10000) != 0)
                        {
                            m_core[reg] = ReadWord(DCRDR);
                        }
                        else
                        {
                            WriteWord(DCRDR, m_core[reg]);
                        }
                    }
                    break;
                case DFSR:
                    m_dfsr &= ~value;
                    break;
                case FP_CTRL:
                    // NUM_CODE stays; ENABLE changes only with KEY (bit 1) set.
                    WriteWord(FP_CTRL, (4 << 4) | ((value & 2) != 0 ? value & 1 : 0));
                    break;
                case DWT_CTRL:
                    WriteWord(DWT_CTRL, 2u << 28);
                    break;
            }
        }

        /// <summary>One instruction: a UDF (0xDExx) halts (DFSR.VCATCH), a BKPT (0xBExx) or an enabled FPB comparator at the PC halts (DFSR.BKPT), else the PC moves on.</summary>
        private void Execute()
        {
            uint pc = m_core[15];
            byte opcode = Page(pc)[(pc & 0xFFF) + 1];
            if (opcode == 0xDE)
            {
                m_halted = true;
                m_dfsr |= 8;   // VCATCH
                return;
            }
            bool breakpoint = opcode == 0xBE;
            if ((ReadWord(FP_CTRL) & 1) != 0)
            {
                for (uint i = 0; i < 4; i++)
                {
                    uint comp = ReadWord(FP_CTRL + 8 + 4 * i);
                    uint replace = (pc & 2) != 0 ? 0x80000000u : 0x40000000u;
                    breakpoint |= (comp & 1) != 0 && (comp & 0x1FFFFFFC) == (pc & 0x1FFFFFFC) && (comp & replace) != 0;
                }
            }
            if (breakpoint)
            {
                m_halted = true;
                m_dfsr |= 2;   // BKPT
            }
            else
            {
                m_core[15] = pc + 2;
            }
        }

        private void WriteWord(uint address, uint value)
        {
            Array.Copy(BitConverter.GetBytes(value), 0, Page(address), (int)(address & 0xFFF), 4);
        }

        private void StoreByte(uint address, byte value)
        {
            Page(address)[address & 0xFFF] = value;
        }

        private byte[] Page(uint address)
        {
            byte[] page;
            if (!m_pages.TryGetValue(address >> 12, out page))
            {
                page = new byte[4096];
                m_pages[address >> 12] = page;
            }
            return page;
        }

        #endregion
    }
}
