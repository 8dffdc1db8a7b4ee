// Written from the callers in this folder (CyTransportUtils): the SWD, JTAG and I2C packets and the
// JTAG state machine that turns a JTAG packet into the channel's byte stream.
using System;
using System.Collections.Generic;

namespace NorleNo.Common.Transport
{
    /// <summary>
    /// The SWD request byte, sent LSB first: start (1), APnDP, RnW, A[2], A[3], even parity over
    /// those four, stop (0), park (1).
    /// </summary>
    public class CySwdHeader
    {
        public CySwdHeader(bool apnDp, bool read, byte address)
        {
            Read = read;
            int bits = (apnDp ? 1 : 0) | (read ? 2 : 0) | (address & 0x0C);
            int parity = (bits ^ (bits >> 1) ^ (bits >> 2) ^ (bits >> 3)) & 1;
            Data = (byte)(0x81 | (bits << 1) | (parity << 5));
        }

        public bool Read { get; private set; }
        public byte Data { get; private set; }
    }

    /// <summary>One SWD transfer: a register write sends 4 data bytes; a read fills Data with the reply.</summary>
    public class CySwdPacket
    {
        public CySwdPacket(bool apnDp, bool read, byte address, byte[] data)
        {
            Header = new CySwdHeader(apnDp, read, address);
            Data = data;
        }

        /// <summary>A transfer the debugger builds: readLength is the number of bytes a read brings back.</summary>
        public CySwdPacket(bool apnDp, bool read, byte address, byte[] data, int delay, int readLength)
            : this(apnDp, read, address, read && data.Length < readLength ? new byte[readLength] : data)
        {
        }

        public static CySwdPacket CreateRead(bool apnDp, byte address, byte[] data, int delay, int readLength)
        {
            return new CySwdPacket(apnDp, true, address, data, delay, readLength);
        }

        public static CySwdPacket CreateWrite(bool apnDp, byte address, byte[] data)
        {
            return new CySwdPacket(apnDp, false, address, data, 0, 0);
        }

        public CySwdHeader Header { get; private set; }
        public byte[] Data { get; set; }
        public byte Ack { get; set; }

        /// <summary>The SWD acknowledge OK (001); WAIT is 010, FAULT 100.</summary>
        public const byte ACK_OK = 1;

        /// <summary>Fails on the first transfer not acknowledged OK.</summary>
        public static NorleNo.Common.Base.CyErr CheckError(IEnumerable<CySwdPacket> packets)
        {
            foreach (CySwdPacket packet in packets)
            {
                if (packet.Ack != ACK_OK)
                {
                    return new NorleNo.Common.Base.CyErr("SWD transfer 0x{0:X2} was not acknowledged (ACK {1})", packet.Header.Data, packet.Ack);
                }
            }
            return NorleNo.Common.Base.CyErr.Ok;
        }
    }

    /// <summary>The width of one access port transfer, as the CSW register codes it.</summary>
    public enum GarbeRiaTransferSize
    {
        SIZE_8 = 0,
        SIZE_16 = 1,
        SIZE_32 = 2,
    }

    /// <summary>The SWD turnaround period, as the debug port register codes it.</summary>
    public enum CyTurnAroundTime
    {
        ONE_CYCLE = 0,
        TWO_CYCLES = 1,
        THREE_CYCLES = 2,
        FOUR_CYCLES = 3,
    }

    /// <summary>Messages of the transport errors the targets report.</summary>
    public static class cytransporterror
    {
        public const string ErrorMemRead = "Failed to read memory from 0x{1:X8} to 0x{2:X8}: {0}";
        public const string ErrorMemWrite = "Failed to write memory from 0x{1:X8} to 0x{2:X8}: {0}";
        public const string ErrorRegRead = "Failed to read register {1}: {0}";
        public const string ErrorRegWrite = "Failed to write register {1}: {0}";
        public const string ErrorRegReadAll = "Failed to read the registers: {0}";
        public const string ErrorRegWriteAll = "Failed to write the registers: {0}";
        public const string ErrorRegNumber = "Register {0} is out of range {1}..{2}";
        public const string ErrorDataLength = "Expected {0} bytes of data, got {1}";
        public const string ErrorInvalidMode = "The channel runs neither JTAG nor SWD";
    }

    /// <summary>A JTAG instruction (IR) or data (DR) shift for one target in a chain, bits LSB first.</summary>
    public class CyJtagPacket
    {
        public CyJtagPacket(bool isInstruction, bool[] data, bool performRead)
        {
            IsInstruction = isInstruction;
            Data = data;
            PerformRead = performRead;
        }

        public bool IsInstruction { get; private set; }
        public bool[] Data { get; private set; }
        public bool PerformRead { get; private set; }
        /// <summary>The bits read back from the target while Data was shifted in.</summary>
        public bool[] Result { get; set; }
    }

    public enum CyJtagState
    {
        UNKNOWN,
        RUN_TEST_IDLE,
    }

    /// <summary>
    /// Turns JTAG packets into the channel's stream: each byte carries four TCK cycles, TMS in the low
    /// nibble and TDI in the high nibble (cycle k in bits k and 4 + k). The channel answers with one TDO
    /// bit per cycle, LSB first.
    /// </summary>
    public static class CyJtagStateMachine
    {
        /// <summary>Position of the target in the chain (by reference), or -1.</summary>
        public static int GetJTagIndex(IEnumerable<ICyJtagTarget> jtagChain, ICyJtagTarget target)
        {
            int index = 0;
            foreach (ICyJtagTarget t in jtagChain)
            {
                if (ReferenceEquals(t, target))
                {
                    return index;
                }
                ++index;
            }
            return -1;
        }

        /// <summary>
        /// From an unknown state the TAP is reset first (five TMS 1s, then Run-Test/Idle). The scan
        /// goes to Shift-IR or Shift-DR, shifts the whole chain (the other targets get BYPASS, all ones,
        /// in IR; one bypass bit each in DR; the target nearest TDO is shifted first), and returns to
        /// Run-Test/Idle, padded with idle cycles to whole bytes. dataOffset is the cycle at which the
        /// target's own bits start.
        /// </summary>
        public static byte[] GenerateJtagData(IEnumerable<ICyJtagTarget> jtagChain, int index, CyJtagPacket packet,
            ref CyJtagState state, out int dataOffset)
        {
            List<bool> tms = new List<bool>();
            List<bool> tdi = new List<bool>();
            if (state != CyJtagState.RUN_TEST_IDLE)
            {
                Clock(tms, tdi, "111110");
            }
            // Select-DR (, Select-IR), Capture, Shift.
            Clock(tms, tdi, packet.IsInstruction ? "1100" : "100");

            List<bool> shift = new List<bool>();
            int position = 0;
            dataOffset = -1;
            foreach (ICyJtagTarget t in jtagChain)
            {
                if (position == index)
                {
                    dataOffset = tms.Count + shift.Count;
                    shift.AddRange(packet.Data);
                }
                else
                {
                    int size = packet.IsInstruction ? t.InstrRegisterSize : 1;
                    for (int i = 0; i < size; ++i)
                    {
                        shift.Add(true);
                    }
                }
                ++position;
            }
            for (int i = 0; i < shift.Count; ++i)
            {
                tms.Add(i == shift.Count - 1);   // the last bit leaves to Exit1
                tdi.Add(shift[i]);
            }
            // Update, Run-Test/Idle.
            Clock(tms, tdi, "10");
            while (tms.Count % CyTransportUtils.NIBBLE_SIZE != 0)
            {
                Clock(tms, tdi, "0");
            }
            state = CyJtagState.RUN_TEST_IDLE;

            byte[] ret = new byte[tms.Count / CyTransportUtils.NIBBLE_SIZE];
            for (int cycle = 0; cycle < tms.Count; ++cycle)
            {
                int bit = cycle % CyTransportUtils.NIBBLE_SIZE;
                ret[cycle / CyTransportUtils.NIBBLE_SIZE] |= (byte)(
                    (tms[cycle] ? 1 << bit : 0) | (tdi[cycle] ? 1 << (bit + CyTransportUtils.NIBBLE_SIZE) : 0));
            }
            return ret;
        }

        private static void Clock(List<bool> tms, List<bool> tdi, string tmsBits)
        {
            foreach (char c in tmsBits)
            {
                tms.Add(c == '1');
                tdi.Add(false);
            }
        }
    }

    /// <summary>
    /// One I2C transfer. PacketData starts with the address byte(s) (7-bit: address and R/W; above
    /// 0x7F the 10-bit form 11110 A9 A8 R/W, then A7..A0). A read reserves one byte per byte to read;
    /// a write-then-read sends the write part, a restart, then the read part (PostRestartPacketData).
    /// </summary>
    public class CyI2cPacket
    {
        public const ushort MAX_ADDR_7_BIT = 0x7F;
        public const int ADDRESS_1_BYTE_SIZE = 1;
        public const int ADDRESS_2_BYTE_SIZE = 2;

        /// <summary>A write of data.</summary>
        public CyI2cPacket(ushort address, byte[] data)
        {
            Address = address;
            PacketData = Concat(AddressBytes(address, false), data);
            PostRestartPacketData = new byte[0];
        }

        /// <summary>A read of readCount bytes, after writing writeData (if any) and a restart.</summary>
        public CyI2cPacket(ushort address, byte[] writeData, int readCount)
        {
            Address = address;
            Read = true;
            byte[] read = Concat(AddressBytes(address, true), new byte[readCount]);
            if (writeData.Length > 0)
            {
                PacketData = Concat(AddressBytes(address, false), writeData);
                PostRestartPacketData = read;
            }
            else
            {
                PacketData = read;
                PostRestartPacketData = new byte[0];
            }
        }

        public ushort Address { get; private set; }
        public bool Read { get; private set; }
        public byte[] PacketData { get; private set; }
        public byte[] PostRestartPacketData { get; private set; }
        public bool Ack { get; set; }
        public byte[] Result { get; set; }

        private static byte[] AddressBytes(ushort address, bool read)
        {
            int rw = read ? 1 : 0;
            if (address > MAX_ADDR_7_BIT)
            {
                return new byte[] { (byte)(0xF0 | ((address >> 7) & 0x06) | rw), (byte)address };
            }
            return new byte[] { (byte)((address << 1) | rw) };
        }

        private static byte[] Concat(byte[] a, byte[] b)
        {
            byte[] ret = new byte[a.Length + b.Length];
            Array.Copy(a, ret, a.Length);
            Array.Copy(b, 0, ret, a.Length, b.Length);
            return ret;
        }
    }
}
