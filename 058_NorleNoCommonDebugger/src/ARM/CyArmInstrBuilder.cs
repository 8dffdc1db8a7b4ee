// Written from its callers (part 057's targets): builds the SWD transfers and JTAG scans that read and
// write a target's memory and core registers through an ADIv5 MEM-AP, and takes the data back out.
using System;
using System.Collections.Generic;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Transport;

namespace NorleNo.Common.Debugger.ARM
{
    /// <summary>
    /// An SWD transfer that carries read data back: AP reads are posted, so the word an AP read asks
    /// for arrives with the next AP read or with the DP RDBUFF read; that packet takes Count bytes
    /// from byte Offset of its word (reversed for a register, whose bytes go out most significant first).
    /// </summary>
    public class CyArmSwdPacket : CySwdPacket
    {
        public CyArmSwdPacket(bool apnDp, bool read, byte address, byte[] data) : base(apnDp, read, address, data) { }
        /// <summary>
        /// Offset, Count and Reverse are filled in by CyArmInstrBuilder.Posted. A Count of 0 means
        /// the packet contributes no bytes to GetData.
        /// </summary>
        public int Offset { get; set; }
        public int Count { get; set; }
        public bool Reverse { get; set; }
    }

    /// <summary>A JTAG DPACC/APACC scan (35 bits: RnW, A[3:2], 32 data bits) that carries read data back as CyArmSwdPacket does.</summary>
    public class CyArmJtagPacket : CyJtagPacket
    {
        /// <summary>
        /// The false first argument marks a data-register scan; the IR packets in CyArmInstrBuilder
        /// pass true.
        /// </summary>
        public CyArmJtagPacket(bool[] data, bool performRead) : base(false, data, performRead) { }
        public int Offset { get; set; }
        public int Count { get; set; }
        public bool Reverse { get; set; }
    }

    /// <summary>
    /// Requests become a list of Op (one DP or AP access each), Posted moves read-data extraction
    /// onto the packet that actually returns it, and ToSwd or ToJtag encodes the list. After the
    /// transport runs the packets, GetData concatenates the marked bytes in order.
    /// </summary>
    public static class CyArmInstrBuilder
    {
        public const uint DCRSR = 0xE000EDF4;
        public const uint DCRDR = 0xE000EDF8;
        /// <summary>
        /// TAR and DRW are MEM-AP registers in bank 0, so SELECT must point at bank 0 for the
        /// memory and core-register sequences.
        /// </summary>
        private const byte AP_TAR = 0x04;
        private const byte AP_DRW = 0x0C;

        /// <summary>The 4-bit JTAG-DP instructions that select the access port or the debug port.</summary>
        public static readonly CyJtagPacket IR_APACC = new CyJtagPacket(true, Bits(0xB, 4), false);
        /// <summary>
        /// These two static instances are shared by every JTAG list ToJtag builds. Bits sends them
        /// least significant bit first.
        /// </summary>
        public static readonly CyJtagPacket IR_DPACC = new CyJtagPacket(true, Bits(0xA, 4), false);

        /// <summary>One DP or AP access; the extraction fields say what a later packet brings back for it.</summary>
        private class Op
        {
            public bool Ap, Read;
            public byte Addr;
            public uint Value;
            /// <summary>
            /// Before Posted these fields describe the Op's own data; afterwards they sit on the
            /// carrier that returns it.
            /// </summary>
            public int Offset, Count;
            public bool Reverse;
        }

        #region Packets

        public static CyJtagPacket CreateCustomJtagWritePacket(byte address, byte[] value)
        {
            // The value is padded to 4 bytes and only its first 4 bytes are used. Only bits 2 and
            // 3 of address reach the scan.
            return new CyArmJtagPacket(DrBits(false, address, BitConverter.ToUInt32(Pad(value), 0)), false);
        }

        public static CyJtagPacket CreateCustomJtagReadPacket(byte address)
        {
            return new CyArmJtagPacket(DrBits(true, address, 0), true);
        }

        public static CyRsltOrErr<IEnumerable<CySwdPacket>> SWD_ReadMem(uint addr, uint len, ICyDebugXferSizeRegister xferReg, bool setup,
            bool cmsisDap, CyArmV6mTarget.CyForcedAccess force = CyArmV6mTarget.CyForcedAccess.ForceNone)
        {
            // When setup is true, a CSW write (size and auto-increment) is placed before the
            // memory accesses.
            return new CyRsltOrErr<IEnumerable<CySwdPacket>>(ToSwd(ReadOps(addr, len, xferReg, setup, force)));
        }

        public static CyRsltOrErr<IEnumerable<CySwdPacket>> SWD_WriteMem(uint addr, byte[] buf, ICyDebugXferSizeRegister xferReg, bool setup,
            CyArmV6mTarget.CyForcedAccess force = CyArmV6mTarget.CyForcedAccess.ForceNone)
        {
            return new CyRsltOrErr<IEnumerable<CySwdPacket>>(ToSwd(WriteOps(addr, buf, xferReg, setup, force)));
        }

        public static CyRsltOrErr<IEnumerable<CyJtagPacket>> JTAG_ReadMem(uint addr, uint len, ICyDebugXferSizeRegister xferReg, bool setup,
            CyArmV6mTarget.CyForcedAccess force = CyArmV6mTarget.CyForcedAccess.ForceNone)
        {
            return new CyRsltOrErr<IEnumerable<CyJtagPacket>>(ToJtag(ReadOps(addr, len, xferReg, setup, force)));
        }

        public static CyRsltOrErr<IEnumerable<CyJtagPacket>> JTAG_WriteMem(uint addr, byte[] buf, ICyDebugXferSizeRegister xferReg, bool setup,
            CyArmV6mTarget.CyForcedAccess force = CyArmV6mTarget.CyForcedAccess.ForceNone)
        {
            return new CyRsltOrErr<IEnumerable<CyJtagPacket>>(ToJtag(WriteOps(addr, buf, xferReg, setup, force)));
        }

        /// <summary>Core register read: DCRSR selects the register, DCRDR brings its value (most significant byte first).</summary>
        internal static IEnumerable<CySwdPacket> SWD_ReadRegister(byte reg, ICyDebugXferSizeRegister xferReg)
        {
            // The DCRSR write selects the register for a read, since REGWnR is 0.
            return ToSwd(RegisterReadOps(reg, xferReg));
        }

        internal static IEnumerable<CyJtagPacket> JTAG_ReadRegister(byte reg, ICyDebugXferSizeRegister xferReg)
        {
            return ToJtag(RegisterReadOps(reg, xferReg));
        }

        /// <summary>Core register write: the value (most significant byte first) to DCRDR, then DCRSR with REGWnR.</summary>
        internal static IEnumerable<CySwdPacket> SWD_WriteRegister(byte reg, byte[] buf, ICyDebugXferSizeRegister xferReg)
        {
            return ToSwd(RegisterWriteOps(reg, buf, xferReg));
        }

        internal static IEnumerable<CyJtagPacket> JTAG_WriteRegister(byte reg, byte[] buf, ICyDebugXferSizeRegister xferReg)
        {
            return ToJtag(RegisterWriteOps(reg, buf, xferReg));
        }

        /// <summary>One access port register read (in bank reg &amp; 0xF0) of access port ap.</summary>
        internal static IEnumerable<CySwdPacket> SWD_ReadApRegister(byte ap, byte reg)
        {
            // reg & 0xF0 becomes the SELECT bank and reg & 0x0C the register within it.
            return ToSwd(ApRegisterReadOps(ap, reg));
        }

        internal static IEnumerable<CyJtagPacket> JTAG_ReadApRegister(byte ap, byte reg)
        {
            return ToJtag(ApRegisterReadOps(ap, reg));
        }

        #endregion

        #region Data

        public static CyErr GetData(CyErr err, IEnumerable<CySwdPacket> instrs, out byte[] buf)
        {
            List<byte> data = new List<byte>();
            // Packets that are not CyArmSwdPacket, or that have Count 0, are skipped. Null Data
            // reads as zeros. err is returned unchanged, so bytes are gathered even when it
            // reports a failure.
            foreach (CyArmSwdPacket packet in instrs.OfType<CyArmSwdPacket>().Where(p => p.Count > 0))
            {
                Extract(Pad(packet.Data ?? new byte[0]), packet.Offset, packet.Count, packet.Reverse, data);
            }
            buf = data.ToArray();
            return err;
        }

        public static CyErr GetData(CyErr err, IEnumerable<CyJtagPacket> instrs, out byte[] buf)
        {
            List<byte> data = new List<byte>();
            foreach (CyArmJtagPacket packet in instrs.OfType<CyArmJtagPacket>().Where(p => p.Count > 0))
            {
                uint word = 0;
                // Captured bits 0-2 precede the data, so data bit i is result[i + 3]. A null
                // result reads as zeros, and a short one yields only the bits it has.
                bool[] result = packet.Result ?? new bool[35];
                for (int i = 0; i < 32 && i + 3 < result.Length; i++)
                {
                    word |= result[i + 3] ? 1u << i : 0;
                }
                Extract(BitConverter.GetBytes(word), packet.Offset, packet.Count, packet.Reverse, data);
            }
            buf = data.ToArray();
            return err;
        }

        /// <summary>
        /// Copies count bytes from offset of the little-endian word. Example: offset 2, count 2 of
        /// 0x11223344 yields 0x22, 0x11.
        /// </summary>
        private static void Extract(byte[] word, int offset, int count, bool reverse, List<byte> data)
        {
            byte[] part = new byte[count];
            Array.Copy(word, offset, part, 0, count);
            if (reverse)
            {
                Array.Reverse(part);
            }
            data.AddRange(part);
        }

        #endregion

        #region Operations

        /// <summary>
        /// A forced access uses its enum value as the byte size. Otherwise the largest of 4, 2 or 1
        /// that divides both addr and len is chosen. Example: addr 0x1002 and len 6 give 2; addr
        /// 0x1001 gives 1.
        /// </summary>
        private static int UnitSize(uint addr, int len, CyArmV6mTarget.CyForcedAccess force)
        {
            if (force != CyArmV6mTarget.CyForcedAccess.ForceNone)
            {
                return (int)force;
            }
            if (addr % 4 == 0 && len % 4 == 0)
            {
                return 4;
            }
            return (addr % 2 == 0 && len % 2 == 0) ? 2 : 1;
        }

        private static void Setup(List<Op> ops, ICyDebugXferSizeRegister xferReg, int size)
        {
            // This mutates the caller's register object, so its shadow keeps the new size and
            // increment after the call.
            xferReg.TransferSize = size == 4 ? GarbeRiaTransferSize.SIZE_32 : size == 2 ? GarbeRiaTransferSize.SIZE_16 : GarbeRiaTransferSize.SIZE_8;
            xferReg.AddrIncrement = true;
            ops.Add(new Op { Ap = xferReg.APnDP, Addr = xferReg.Address, Value = BitConverter.ToUInt32(Pad(xferReg.Value), 0) });
        }

        /// <summary>
        /// Reads len bytes in units of 1, 2 or 4 bytes; TAR is written again wherever the unit crosses
        /// a 1 KB boundary, where the MEM-AP's auto-increment stops.
        /// </summary>
        private static List<Op> ReadOps(uint addr, uint len, ICyDebugXferSizeRegister xferReg, bool setup, CyArmV6mTarget.CyForcedAccess force)
        {
            List<Op> ops = new List<Op>();
            int size = UnitSize(addr, (int)len, force);
            if (setup)
            {
                Setup(ops, xferReg, size);
            }
            // The first access starts at the unit-aligned address at or below addr.
            uint start = addr & ~(uint)(size - 1);
            List<Op> reads = new List<Op>();
            for (uint a = start; a < addr + len; a += (uint)size)
            {
                // TAR is written at the start and at each 1 KB boundary. Between those points it
                // relies on auto-increment.
                if (a == start || a % 1024 == 0)
                {
                    ops.Add(new Op { Ap = true, Addr = AP_TAR, Value = a });
                }
                Op read = new Op { Ap = true, Read = true, Addr = AP_DRW };
                ops.Add(read);
                // Clips the unit to the requested range. Example: forced size 4, addr 0x1001, len
                // 2 reads word 0x1000 with Offset 1 and Count 2. Example: addr 0x20000002, len 4
                // picks size 2 and gives two reads, each with Count 2.
                uint first = Math.Max(a, addr);
                uint last = Math.Min(a + (uint)size, addr + len);
                read.Offset = (int)(first % 4);
                read.Count = (int)(last - first);
            }
            // With len 0 the loop never runs, so no read exists and Posted adds no RDBUFF.
            return Posted(ops);
        }

        private static List<Op> WriteOps(uint addr, byte[] buf, ICyDebugXferSizeRegister xferReg, bool setup, CyArmV6mTarget.CyForcedAccess force)
        {
            List<Op> ops = new List<Op>();
            int size = UnitSize(addr, buf.Length, force);
            if (setup)
            {
                Setup(ops, xferReg, size);
            }
            uint start = addr & ~(uint)(size - 1);
            for (uint a = start; a < addr + buf.Length; a += (uint)size)
            {
                if (a == start || a % 1024 == 0)
                {
                    ops.Add(new Op { Ap = true, Addr = AP_TAR, Value = a });
                }
                byte[] word = new byte[4];
                // Each byte goes into its own byte lane (address % 4) of the DRW word, as sub-word
                // MEM-AP writes require. Example: one byte at 0x1003 becomes value byte << 24.
                for (uint b = Math.Max(a, addr); b < Math.Min(a + (uint)size, addr + (uint)buf.Length); b++)
                {
                    word[b % 4] = buf[b - addr];
                }
                ops.Add(new Op { Ap = true, Addr = AP_DRW, Value = BitConverter.ToUInt32(word, 0) });
            }
            // Writes return no data, so no Posted step is needed.
            return ops;
        }

        private static List<Op> RegisterReadOps(byte reg, ICyDebugXferSizeRegister xferReg)
        {
            List<Op> ops = new List<Op>();
            // Core registers are always moved as 32-bit words.
            Setup(ops, xferReg, 4);
            ops.Add(new Op { Ap = true, Addr = AP_TAR, Value = DCRSR });
            ops.Add(new Op { Ap = true, Addr = AP_DRW, Value = reg });
            ops.Add(new Op { Ap = true, Addr = AP_TAR, Value = DCRDR });
            // Reverse makes GetData return the register's bytes most significant first.
            ops.Add(new Op { Ap = true, Read = true, Addr = AP_DRW, Count = 4, Reverse = true });
            return Posted(ops);
        }

        private static List<Op> RegisterWriteOps(byte reg, byte[] buf, ICyDebugXferSizeRegister xferReg)
        {
            // Reverses only the caller's bytes, before padding takes effect. Example:
            // {0x12,0x34,0x56,0x78} becomes 0x12345678; {0x12,0x34} becomes 0x1234.
            byte[] value = (byte[])Pad(buf).Clone();
            Array.Reverse(value, 0, buf.Length);   // most significant byte first in, word order out
            List<Op> ops = new List<Op>();
            Setup(ops, xferReg, 4);
            // DCRDR must hold the value before DCRSR is written, because the DCRSR write starts
            // the transfer into the register.
            ops.Add(new Op { Ap = true, Addr = AP_TAR, Value = DCRDR });
            ops.Add(new Op { Ap = true, Addr = AP_DRW, Value = BitConverter.ToUInt32(value, 0) });
            ops.Add(new Op { Ap = true, Addr = AP_TAR, Value = DCRSR });
            // Bit 16 is REGWnR: it writes DCRDR into the selected register.
            ops.Add(new Op { Ap = true, Addr = AP_DRW, Value = reg | 0x10000u });
            return ops;
        }

        private static List<Op> ApRegisterReadOps(byte ap, byte reg)
        {
            // Example: ap 0 and reg 0xFC give SELECT 0xF0 and a read at address 0x0C.
            List<Op> ops = new List<Op>
            {
                new Op { Addr = CyArmV6mHardware.DpSelectRegNum, Value = ((uint)ap << 24) | (uint)(reg & 0xF0) },
                new Op { Ap = true, Read = true, Addr = (byte)(reg & 0x0C), Count = 4 },
            };
            ops = Posted(ops);
            // Comes after the RDBUFF read that Posted appends, and puts SELECT back to bank 0 of
            // the same AP so later TAR/DRW accesses reach the MEM-AP registers.
            ops.Add(new Op { Addr = CyArmV6mHardware.DpSelectRegNum, Value = (uint)ap << 24 });
            return ops;
        }

        /// <summary>Moves each AP read's extraction to the access that brings its data: the next AP read, or a final RDBUFF read.</summary>
        private static List<Op> Posted(List<Op> ops)
        {
            // Each AP read is replaced by a carrier that brings back the previous AP read's data,
            // so the first carrier has Count 0. DP accesses and writes pass through and leave
            // pending alone. Example: reads R1 and R2 become carrier (Count 0), carrier (R1's
            // fields), RDBUFF (R2's fields).
            Op pending = null;
            List<Op> ret = new List<Op>();
            foreach (Op op in ops)
            {
                if (op.Ap && op.Read)
                {
                    Op carrier = new Op { Ap = true, Read = true, Addr = op.Addr };
                    if (pending != null)
                    {
                        carrier.Offset = pending.Offset;
                        carrier.Count = pending.Count;
                        carrier.Reverse = pending.Reverse;
                    }
                    pending = op;
                    ret.Add(carrier);
                }
                else
                {
                    ret.Add(op);
                }
            }
            if (pending != null)
            {
                // The final DP RDBUFF read returns the last posted AP word without starting
                // another AP access.
                ret.Add(new Op { Read = true, Addr = CyArmV6mHardware.DpRdBuffRegNum, Offset = pending.Offset, Count = pending.Count, Reverse = pending.Reverse });
            }
            return ret;
        }

        private static List<CySwdPacket> ToSwd(List<Op> ops)
        {
            // Reads get a zeroed 4-byte buffer for the transport to fill; writes carry Value in
            // host byte order.
            return ops.Select(op => (CySwdPacket)new CyArmSwdPacket(op.Ap, op.Read, op.Addr, op.Read ? new byte[4] : BitConverter.GetBytes(op.Value))
            {
                Offset = op.Offset, Count = op.Count, Reverse = op.Reverse
            }).ToList();
        }

        private static List<CyJtagPacket> ToJtag(List<Op> ops)
        {
            List<CyJtagPacket> ret = new List<CyJtagPacket>();
            // null forces an IR scan before the first access. After that an IR scan is added only
            // when switching between AP and DP, so [DP, AP, DP] becomes IR_DPACC, DR, IR_APACC,
            // DR, IR_DPACC, DR.
            bool? ap = null;
            foreach (Op op in ops)
            {
                if (ap != op.Ap)
                {
                    ret.Add(op.Ap ? IR_APACC : IR_DPACC);
                    ap = op.Ap;
                }
                ret.Add(new CyArmJtagPacket(DrBits(op.Read, op.Addr, op.Value), op.Read) { Offset = op.Offset, Count = op.Count, Reverse = op.Reverse });
            }
            return ret;
        }

        #endregion

        private static bool[] DrBits(bool read, byte address, uint value)
        {
            // Bit 0 is RnW and bits 1-2 are A[3:2], followed by 32 data bits, least significant
            // first. Example: address 0x0C sets both address bits.
            bool[] bits = new bool[35];
            bits[0] = read;
            bits[1] = (address & 4) != 0;
            bits[2] = (address & 8) != 0;
            for (int i = 0; i < 32; i++)
            {
                bits[3 + i] = (value & (1u << i)) != 0;
            }
            return bits;
        }

        private static bool[] Bits(uint value, int count)
        {
            // Least significant bit first. Example: Bits(0xB, 4) gives true, true, false, true.
            return Enumerable.Range(0, count).Select(i => (value & (1u << i)) != 0).ToArray();
        }

        private static byte[] Pad(byte[] data)
        {
            // Always returns a new array that is at least 4 bytes long and zero-filled past the
            // data. Longer input keeps its full length.
            byte[] ret = new byte[Math.Max(4, data.Length)];
            Array.Copy(data, ret, data.Length);
            return ret;
        }
    }
}
