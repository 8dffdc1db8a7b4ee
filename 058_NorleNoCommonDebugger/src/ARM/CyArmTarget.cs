// Written from its callers (part 057's targets and debuggers): an ARMv6-M/ARMv7-M core reached through
// an ADIv5 debug port, over SWD or JTAG.
using System;
using System.Collections.Generic;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Transport;

namespace NorleNo.Common.Debugger.ARM
{
    /// <summary>The memory and register transfers of an ARMv6-M core, and the hooks that shape memory accesses.</summary>
    public abstract class CyArmV6mTarget : CyDebuggableTarget
    {
        /// <summary>A transfer width a memory region needs, in bytes (none: the widest that fits).</summary>
        public enum CyForcedAccess
        {
            ForceNone = 0,
            Size8 = 1,
            Size16 = 2,
            Size32 = 4,
        }

        protected CyArmV6mTarget(ICyTransportChannel channel, uint siliconID, uint galdeniaSiliconID, ICyDeviceHardware hardware)
            : base(channel, siliconID, galdeniaSiliconID, hardware)
        {
        }

        /// <summary>Sets the width a read at addr must use.</summary>
        protected virtual void AdjustMemRead(uint addr, ref CyForcedAccess forceReadSize)
        {
        }

        /// <summary>Sets the width (and address) a write at addr must use.</summary>
        protected virtual void AdjustMemWrite(ref uint addr, byte[] buf, ref CyForcedAccess forceWriteSize)
        {
        }

        /// <summary>
        /// The bytes of a write widened to whole units of size bytes: addr moves down to the unit's
        /// start and the data lands at its offset, the rest zero.
        /// </summary>
        protected static byte[] GetForcedWriteBytes(ref uint addr, byte[] buf, uint size)
        {
            uint start = addr & ~(size - 1);
            uint offset = addr - start;
            uint length = (offset + (uint)buf.Length + size - 1) / size * size;
            byte[] ret = new byte[length];
            Array.Copy(buf, 0, ret, offset, buf.Length);
            addr = start;
            return ret;
        }

        public static CyRsltOrErr<IEnumerable<CyJtagPacket>> MemoryRead_Jtag(uint addr, uint len, ICyDebugXferSizeRegister xferReg)
        {
            return CyArmInstrBuilder.JTAG_ReadMem(addr, len, xferReg, true);
        }

        public static CyRsltOrErr<IEnumerable<CySwdPacket>> MemoryRead_Swd(uint addr, uint len, ICyDebugXferSizeRegister xferReg, bool cmsisDap)
        {
            return CyArmInstrBuilder.SWD_ReadMem(addr, len, xferReg, true, cmsisDap);
        }

        public static CyRsltOrErr<IEnumerable<CyJtagPacket>> MemoryWrite_Jtag(uint addr, byte[] buf, ICyDebugXferSizeRegister xferReg)
        {
            return CyArmInstrBuilder.JTAG_WriteMem(addr, buf, xferReg, true);
        }

        public static CyRsltOrErr<IEnumerable<CySwdPacket>> MemoryWrite_Swd(uint addr, byte[] buf, ICyDebugXferSizeRegister xferReg)
        {
            return CyArmInstrBuilder.SWD_WriteMem(addr, buf, xferReg, true);
        }

        public static IEnumerable<CyJtagPacket> RegisterRead_Jtag(byte reg, ICyDebugXferSizeRegister xferReg)
        {
            return CyArmInstrBuilder.JTAG_ReadRegister(reg, xferReg);
        }

        public static IEnumerable<CySwdPacket> RegisterRead_Swd(byte reg, ICyDebugXferSizeRegister xferReg, bool cmsisDap)
        {
            return CyArmInstrBuilder.SWD_ReadRegister(reg, xferReg);
        }

        public static IEnumerable<CyJtagPacket> RegisterWrite_Jtag(byte reg, byte[] buf, ICyDebugXferSizeRegister xferReg)
        {
            return CyArmInstrBuilder.JTAG_WriteRegister(reg, buf, xferReg);
        }

        public static IEnumerable<CySwdPacket> RegisterWrite_Swd(byte reg, byte[] buf, ICyDebugXferSizeRegister xferReg)
        {
            return CyArmInstrBuilder.SWD_WriteRegister(reg, buf, xferReg);
        }
    }

    /// <summary>
    /// A Cortex-M target on access port m_apSel: memory through the MEM-AP, core registers through
    /// DCRSR/DCRDR, run control through DHCSR, breakpoints in the FPB and watchpoints in the DWT.
    /// Register buffers are least significant byte first.
    /// </summary>
    public abstract class CyArmTarget : CyArmV6mTarget, ICyJtagTarget, ICySwdTarget
    {
        /// <summary>What EnterInfiniteLoop saved, for ExitInfiniteLoop to put back.</summary>
        public interface ICyInfiniteLoopCtxt
        {
        }

        /// <summary>
        /// Holds what EnterInfiniteLoop overwrote: the loop address, the two code bytes there, and
        /// the PC and xPSR values, each as ReadMem or ReadSingleRegister returned them, so
        /// ExitInfiniteLoop can write them back unchanged.
        /// </summary>
        private class CyInfiniteLoopCtxt : ICyInfiniteLoopCtxt
        {
            public uint Address;
            public byte[] Code, Pc, Xpsr;
        }

        /// <summary>
        /// Read by GetHaltReason to learn why the core stopped, then cleared there by writing 0x1F.
        /// </summary>
        private const uint DFSR = 0xE000ED30;
        private const uint VTOR = 0xE000ED08;

        /// <summary>
        /// The access port that memory and register transfers use. The constructor sets it, and
        /// SwitchAP changes it. Initialize passes it to InitializeDapRegs and IsCpuAp.
        /// </summary>
        protected byte m_apSel;
        protected CyArmBreakpoints m_breakpoints;
        private readonly int m_jtagIndex;

        /// <summary>
        /// m_breakpoints is given this target so that its setup and comparator writes can reach the
        /// core. m_apSel starts at ap, so Initialize powers up and selects that port unless
        /// SwitchAP has run first.
        /// </summary>
        protected CyArmTarget(ICyTransportChannel channel, int jtagIdx, uint siliconID, uint galdeniaSiliconID, CyArmV6mHardware hardware, byte ap)
            : base(channel, siliconID, galdeniaSiliconID, hardware)
        {
            m_jtagIndex = jtagIdx;
            m_apSel = ap;
            m_breakpoints = new CyArmBreakpoints(this);
        }

        /// <summary>
        /// The cast holds for any hardware passed through this constructor, because the constructor
        /// only accepts CyArmV6mHardware.
        /// </summary>
        protected CyArmV6mHardware ArmHardware { get { return (CyArmV6mHardware)Hardware; } }

        /// <summary>The processor of a multi-core device this target debugs.</summary>
        public CyDcProcessor Processor { get; protected set; }

        /// <summary>Sends SWD transfers one at a time, for probes that fail batches.</summary>
        public bool ForceNonBatchedSwd { get; set; }

        public int InstrRegisterSize { get { return 4; } }
        public int Index { get { return m_jtagIndex; } }
        /// <summary>
        /// The default sends nothing and reports success; derived targets override it to do a real
        /// reset.
        /// </summary>
        public virtual CyErr SoftReset() { return CyErr.Ok; }

        /// <summary>
        /// Both counts are 0 while the arrays in m_breakpoints are null, so callers never index a
        /// missing array.
        /// </summary>
        public override int NumBreakpoints { get { return m_breakpoints.Breakpoints == null ? 0 : m_breakpoints.Breakpoints.Length; } }
        public override int NumWatchpoints { get { return m_breakpoints.Watchpoints == null ? 0 : m_breakpoints.Watchpoints.Length; } }

        #region Transfers

        internal CyErr Send(IEnumerable<CySwdPacket> swd, IEnumerable<CyJtagPacket> jtag)
        {
            // SWD is checked before JTAG, so if both report active, the SWD packets are sent and
            // the JTAG ones are ignored. Callers build both lists either way.
            if (Channel.IsTransportActive<ICySwdChannel>())
            {
                ICySwdChannel channel = (ICySwdChannel)Channel;
                // The list is built once, so the batches that are sent and the packets CheckError
                // inspects are the same objects.
                List<CySwdPacket> packets = swd.ToList();
                CyErr err = CyErr.Ok;
                // With ForceNonBatchedSwd, each packet becomes a one-element batch, so three
                // packets make three SendPacket calls. Otherwise the whole list goes as one batch.
                // In the non-batched mode an empty list sends nothing and returns Ok.
                foreach (IEnumerable<CySwdPacket> batch in ForceNonBatchedSwd ? packets.Select(p => (IEnumerable<CySwdPacket>)new[] { p }) : new IEnumerable<CySwdPacket>[] { packets })
                {
                    err = channel.SendPacket(this, batch);
                    if (err.IsOk)
                    {
                        // A successful send is not enough: the packets of the batch are also
                        // checked for an error response. The first failing batch ends the loop,
                        // and later packets are never sent.
                        err = CySwdPacket.CheckError(batch);
                    }
                    if (err.IsNotOk)
                    {
                        break;
                    }
                }
                return err;
            }
            if (Channel.IsTransportActive<ICyJtagChannel>())
            {
                // JTAG packets go in a single call, with no per-packet check here.
                return ((ICyJtagChannel)Channel).SendPacket(this, jtag);
            }
            // Returned when neither SWD nor JTAG is active; nothing is sent.
            return InvalidMode();
        }

        /// <summary>
        /// Both builder results are unwrapped with .Value before the active transport is tested, so
        /// both must hold packets. GetData then takes Send's error and the read bytes from the list
        /// of the active transport.
        /// </summary>
        private CyErr Transfer(CyRsltOrErr<IEnumerable<CySwdPacket>> swd, CyRsltOrErr<IEnumerable<CyJtagPacket>> jtag, out byte[] buf)
        {
            CyErr err = Send(swd.Value, jtag.Value);
            if (Channel.IsTransportActive<ICyJtagChannel>())
            {
                return CyArmInstrBuilder.GetData(err, jtag.Value, out buf);
            }
            return CyArmInstrBuilder.GetData(err, swd.Value, out buf);
        }

        /// <summary>Selects the access port (and its register banks) that later transfers go to.</summary>
        public CyErr SwitchAP(byte ap)
        {
            // Selects bank 0 of both the access port and the debug port.
            return SwitchAP(ap, 0, 0);
        }

        public CyErr SwitchAP(byte ap, byte apBank, byte dpBank)
        {
            CyArmDpaccApaccSelectRegister select = ArmHardware.ApaccSelectRegister;
            // Reset clears fields left over from an earlier use of the shared register object
            // before the new selection is written.
            select.Reset();
            select.ApSelect = ap;
            select.ApBankSelect = apBank;
            // Only the low four bits of dpBank are kept in the SELECT word; for example, dpBank
            // 0x13 selects bank 3.
            select.Word |= (uint)(dpBank & 0xF);
            // m_apSel is updated before the write is sent, so it names the new port even if Send
            // fails.
            m_apSel = ap;
            return Send(new[] { CySwdPacket.CreateWrite(false, select.Address, select.Value) },
                        new[] { CyArmInstrBuilder.IR_DPACC, CyArmInstrBuilder.CreateCustomJtagWritePacket(select.Address, select.Value) });
        }

        /// <summary>Powers the debug port up, selects the access port and sets its CSW for 32-bit transfers.</summary>
        protected CyErr InitializeDapRegs(byte ap)
        {
            // The hardware register objects are reset and filled in here, then written in a fixed
            // order. The SWD list starts with an ABORT write, then CTRL/STAT with both power
            // requests, then SELECT. Only then comes CSW, because it is an AP register and reaches
            // the port SELECT just chose.
            CyArmV6mHardware hw = ArmHardware;
            CyArmDpaccCtrlStatRegister ctrl = hw.CtrlStatRegister;
            ctrl.Reset();
            ctrl.DbgPowerReq = true;
            ctrl.SysPowerReq = true;
            CyArmDpaccApaccSelectRegister select = hw.ApaccSelectRegister;
            select.Reset();
            select.ApSelect = ap;
            CyArmApaccCtrlStatWrdRegister csw = hw.CtrlStatWordRegister;
            csw.Reset();
            csw.MasterType = true;
            csw.UserPrivilege = true;
            // CSW is set to 32-bit transfers, matching the 4-byte reads done elsewhere, such as
            // VTOR and DFSR.
            csw.TransferSize = GarbeRiaTransferSize.SIZE_32;
            // In the SWD list the first argument of CreateWrite is true only for CSW, the one
            // access-port register. In the JTAG list, IR_DPACC and IR_APACC switch the scan chain
            // between the debug-port writes and the CSW write. The JTAG list has no ABORT write.
            // m_apSel is not changed here.
            return Send(new[]
                {
                    CySwdPacket.CreateWrite(false, CyArmV6mHardware.DpAbortRegNum, CyDebugUtil.GetBytes(0x1Eu)),
                    CySwdPacket.CreateWrite(false, ctrl.Address, ctrl.Value),
                    CySwdPacket.CreateWrite(false, select.Address, select.Value),
                    CySwdPacket.CreateWrite(true, csw.Address, csw.Value),
                },
                new[]
                {
                    CyArmInstrBuilder.IR_DPACC,
                    CyArmInstrBuilder.CreateCustomJtagWritePacket(ctrl.Address, ctrl.Value),
                    CyArmInstrBuilder.CreateCustomJtagWritePacket(select.Address, select.Value),
                    CyArmInstrBuilder.IR_APACC,
                    CyArmInstrBuilder.CreateCustomJtagWritePacket(csw.Address, csw.Value),
                });
        }

        /// <summary>Reads a register of the access port ap (the BASE register is 0xF8).</summary>
        internal CyRsltOrErr<uint> ReadApRegister(byte ap, byte reg)
        {
            // ToList fixes the packet objects, so the list Send transmits is the same list GetData
            // reads the value from.
            IEnumerable<CySwdPacket> swd = CyArmInstrBuilder.SWD_ReadApRegister(ap, reg).ToList();
            IEnumerable<CyJtagPacket> jtag = CyArmInstrBuilder.JTAG_ReadApRegister(ap, reg).ToList();
            byte[] buf;
            CyErr err = Channel.IsTransportActive<ICyJtagChannel>()
                ? CyArmInstrBuilder.GetData(Send(swd, jtag), jtag, out buf)
                : CyArmInstrBuilder.GetData(Send(swd, jtag), swd, out buf);
            // CreateNumber turns the returned bytes into the register value. On failure the CyErr
            // is passed on in place of a value.
            return err.IsOk ? new CyRsltOrErr<uint>(CyDebugUtil.CreateNumber(buf)) : new CyRsltOrErr<uint>(err);
        }

        #endregion

        #region Initialization

        public override CyErr Initialize(long handle)
        {
            // Each step runs only when the previous one succeeded: base initialization, then debug
            // port power-up and AP selection, then breakpoint hardware setup.
            CyErr err = base.Initialize(handle);
            if (err.IsOk)
            {
                err = InitializeDapRegs(m_apSel);
            }
            // FPB and DWT are set up only when the selected AP reaches a processor, as IsCpuAp
            // reports.
            if (err.IsOk && IsCpuAp(m_apSel))
            {
                err = m_breakpoints.Initialize();
            }
            return err;
        }

        /// <summary>True when the access port reaches a processor (not only the system bus).</summary>
        protected virtual bool IsCpuAp(byte ap)
        {
            // The default treats every port as a processor port. Overrides return false for
            // bus-only ports, so Initialize skips breakpoint setup on them.
            return true;
        }

        /// <summary>The vector table the processor starts from (VTOR).</summary>
        public virtual CyRsltOrErr<uint> GetVectorTableAddress()
        {
            byte[] buf;
            // A 4-byte read goes through ReadMem, so the AdjustMemRead hook applies to this
            // address as well.
            CyErr err = ReadMem(VTOR, 4, out buf);
            return err.IsOk ? new CyRsltOrErr<uint>(CyDebugUtil.CreateNumber(buf)) : new CyRsltOrErr<uint>(err);
        }

        #endregion

        #region Memory and registers

        public override CyErr ReadMem(uint readAddr, uint readLen, out byte[] buf, int accessSize = 0)
        {
            // A zero-length read returns an empty buffer at once, with no bus traffic.
            if (readLen == 0)
            {
                buf = new byte[0];
                return CyErr.Ok;
            }
            // accessSize converts straight to the enum because the enum values equal byte counts:
            // 2 becomes Size16, and 0 becomes ForceNone.
            CyForcedAccess force = (CyForcedAccess)accessSize;
            // A derived target can change the width here for regions that need a fixed width. The
            // address itself cannot change on reads.
            AdjustMemRead(readAddr, ref force);
            ICyDebugXferSizeRegister xfer = ArmHardware.DebugTransferSizeRegister;
            // The CMSIS-DAP flag is set only when the channel is an SWD channel that asks for the
            // workaround.
            bool cmsisDap = Channel is ICySwdChannel && ((ICySwdChannel)Channel).RequiresCmsisDapWorkaround;
            CyErr err = Transfer(CyArmInstrBuilder.SWD_ReadMem(readAddr, readLen, xfer, true, cmsisDap, force),
                                 CyArmInstrBuilder.JTAG_ReadMem(readAddr, readLen, xfer, true, force), out buf);
            if (err.IsNotOk)
            {
                // The error is rewrapped as a memory-read error that carries the range. A 16-byte
                // read at 0x20000000 reports 0x20000000 to 0x20000010.
                err = new CyErr(cytransporterror.ErrorMemRead, err.Message, readAddr, readAddr + readLen);
            }
            return err;
        }

        public override CyErr WriteMem(uint writeAddr, byte[] writeBuf, int accessSize = 0)
        {
            // The cache is invalidated before anything else, so it is dropped even when the write
            // later fails.
            InvalidateCache();
            CyForcedAccess force = (CyForcedAccess)accessSize;
            // The hook may move writeAddr and change the width. The error range below uses the
            // adjusted address.
            AdjustMemWrite(ref writeAddr, writeBuf, ref force);
            ICyDebugXferSizeRegister xfer = ArmHardware.DebugTransferSizeRegister;
            CyErr err = Send(CyArmInstrBuilder.SWD_WriteMem(writeAddr, writeBuf, xfer, true, force).Value,
                             CyArmInstrBuilder.JTAG_WriteMem(writeAddr, writeBuf, xfer, true, force).Value);
            if (err.IsNotOk)
            {
                err = new CyErr(cytransporterror.ErrorMemWrite, err.Message, writeAddr, writeAddr + writeBuf.Length);
            }
            return err;
        }

        public override CyErr ReadSingleRegister(uint regNum, out byte[] buf)
        {
            // buf starts empty, so a caller sees a zero-length buffer on any error.
            buf = new byte[0];
            // Valid numbers run from 0 to Length - 1; the error reports that range.
            if (regNum >= Hardware.GeneralRegisters.Length)
            {
                return new CyErr(cytransporterror.ErrorRegNumber, regNum, 0, Hardware.GeneralRegisters.Length - 1);
            }
            ICyDebugXferSizeRegister xfer = ArmHardware.DebugTransferSizeRegister;
            IEnumerable<CySwdPacket> swd = RegisterRead_Swd((byte)regNum, xfer, false).ToList();
            IEnumerable<CyJtagPacket> jtag = RegisterRead_Jtag((byte)regNum, xfer).ToList();
            CyErr err = Channel.IsTransportActive<ICyJtagChannel>()
                ? CyArmInstrBuilder.GetData(Send(swd, jtag), jtag, out buf)
                : CyArmInstrBuilder.GetData(Send(swd, jtag), swd, out buf);
            if (err.IsOk)
            {
                // The reversal makes the bytes least significant first, the order promised in the
                // class summary.
                Array.Reverse(buf);
            }
            else
            {
                err = new CyErr(cytransporterror.ErrorRegRead, err.Message, regNum);
            }
            return err;
        }

        public override CyErr WriteSingleRegister(uint regNum, byte[] buf)
        {
            // The cache is invalidated even when validation below rejects the call.
            InvalidateCache();
            if (regNum >= Hardware.GeneralRegisters.Length)
            {
                return new CyErr(cytransporterror.ErrorRegNumber, regNum, 0, Hardware.GeneralRegisters.Length - 1);
            }
            // The buffer must match the register's size exactly; a 2-byte buffer for a 4-byte
            // register fails before any transfer.
            if (buf.Length != Hardware.GeneralRegisters[regNum].Size)
            {
                return new CyErr(cytransporterror.ErrorDataLength, Hardware.GeneralRegisters[regNum].Size, buf.Length);
            }
            // A clone is reversed so the caller's buffer keeps its least-significant-first order
            // while the packets get most significant first.
            byte[] msbFirst = (byte[])buf.Clone();
            Array.Reverse(msbFirst);
            ICyDebugXferSizeRegister xfer = ArmHardware.DebugTransferSizeRegister;
            CyErr err = Send(RegisterWrite_Swd((byte)regNum, msbFirst, xfer), RegisterWrite_Jtag((byte)regNum, msbFirst, xfer));
            if (err.IsNotOk)
            {
                err = new CyErr(cytransporterror.ErrorRegWrite, err.Message, regNum);
            }
            return err;
        }

        public override CyErr ReadAllRegisters(out byte[] buf)
        {
            List<byte> all = new List<byte>();
            CyErr err = CyErr.Ok;
            // Registers are read in index order and appended, each least significant first. The
            // loop stops at the first error, and the output then holds only the registers read
            // before it.
            for (uint i = 0; i < Hardware.GeneralRegisters.Length && err.IsOk; i++)
            {
                byte[] reg;
                err = ReadSingleRegister(i, out reg);
                all.AddRange(reg);
            }
            buf = all.ToArray();
            return err;
        }

        public override CyErr WriteAllRegisters(byte[] writeBuf)
        {
            CyErr err = CyErr.Ok;
            int offset = 0;
            for (uint i = 0; i < Hardware.GeneralRegisters.Length && err.IsOk; i++)
            {
                int size = (int)Hardware.GeneralRegisters[i].Size;
                // The length is checked per register, so earlier registers are already written
                // when it fails. With 4-byte registers and a 10-byte buffer, registers 0 and 1 are
                // written, then register 2 needs 12 bytes and the error reports (12, 10). Extra
                // trailing bytes are ignored.
                if (offset + size > writeBuf.Length)
                {
                    return new CyErr(cytransporterror.ErrorDataLength, offset + size, writeBuf.Length);
                }
                byte[] reg = new byte[size];
                Array.Copy(writeBuf, offset, reg, 0, size);
                err = WriteSingleRegister(i, reg);
                offset += size;
            }
            return err;
        }

        #endregion

        #region Run control

        protected override CyErr _SetRunState(CyDeviceState state)
        {
            // Delegates to the static helper so other targets with ARM hardware can share the same
            // DHCSR logic.
            return SetRunStateInternal(this, ArmHardware, state);
        }

        /// <summary>Writes DHCSR: debug enabled, halted for Halted/Stopped, stepping for Stepping, else running.</summary>
        public static CyErr SetRunStateInternal(CyDebuggableTarget target, ICyArmHardware hardware, CyDeviceState state)
        {
            ICyDebugControlRegister control = hardware.DebugControlRegister;
            control.Enable = true;
            // Halted and Stopped both halt, Stepping steps, and every other state clears both,
            // which lets the core run. Enable is set in every case.
            control.Halt = state == CyDeviceState.Halted || state == CyDeviceState.Stopped;
            control.Step = state == CyDeviceState.Stepping;
            // The value goes through the target's virtual WriteMem, so the cache is invalidated
            // and the write hook sees the control register address.
            return target.WriteMem(control.Address, control.Value);
        }

        /// <summary>
        /// Why the core halted, from DFSR (then cleared): a DWT match names the watchpoint that matched,
        /// a BKPT or FPB match is a breakpoint, anything else a user halt; the address is the PC.
        /// </summary>
        public override CyErr GetHaltReason(out CyPair<CyHaltReason, CyDebugAddress> reason)
        {
            reason = null;
            CyRsltOrErr<bool> halted = IsHalted;
            if (halted.IsNotOk)
            {
                return halted.Error;
            }
            CyDebugAddress address;
            // A running core gets RUNNING with address 0, and DFSR is not read or cleared.
            if (!halted.Value)
            {
                Hardware.CreateAddressFromHardware(0, out address);
                reason = new CyPair<CyHaltReason, CyDebugAddress>(CyHaltReason.RUNNING, address);
                return CyErr.Ok;
            }
            byte[] dfsr;
            CyErr err = ReadMem(DFSR, 4, out dfsr);
            byte[] pc = null;
            if (err.IsOk)
            {
                err = ReadSingleRegister((uint)Hardware.ProgramCounterIndex, out pc);
            }
            if (err.IsNotOk)
            {
                return err;
            }
            Hardware.CreateAddressFromHardware(CyDebugUtil.CreateNumber(pc), out address);
            CyHaltReason why = CyHaltReason.UserHalt;
            uint status = CyDebugUtil.CreateNumber(dfsr);
            // The watchpoint bit (value 4) is tested before the breakpoint bit (value 2), so if
            // both are set the watchpoint wins.
            if ((status & 4) != 0)
            {
                // Each set watchpoint's function register, at its comparator address + 8, is read.
                // The first one with bit 0 of its byte at offset 3 set decides the reason, and its
                // watched address replaces the PC. If none matches, the reason stays UserHalt at
                // the PC.
                foreach (CyBreakpointData watchpoint in m_setWpts)
                {
                    byte[] function;
                    if (ReadMem(m_breakpoints.Watchpoints[watchpoint.Index] + 8, 4, out function).IsOk && (function[3] & 1) != 0)
                    {
                        why = watchpoint.Type == CyHardwareBreakpointType.WRITE_WATCHPOINT ? CyHaltReason.WRITE_WATCHPOINT
                            : watchpoint.Type == CyHardwareBreakpointType.READ_WATCHPOINT ? CyHaltReason.READ_WATCHPOINT : CyHaltReason.ACCESS_WATCHPOINT;
                        address = watchpoint.Address;
                        break;
                    }
                }
            }
            else if ((status & 2) != 0)
            {
                why = CyHaltReason.BreakpointHit1;
            }
            // Writing 0x1F clears the status flags, so the next halt reports only its own cause.
            WriteMem(DFSR, CyDebugUtil.GetBytes(0x1F));
            reason = new CyPair<CyHaltReason, CyDebugAddress>(why, address);
            return CyErr.Ok;
        }

        /// <summary>
        /// Parks the core in a branch-to-self at addr (RAM), keeping the memory, PC and xPSR it
        /// overwrites; the core then runs.
        /// </summary>
        public CyErr EnterInfiniteLoop(uint addr, out ICyInfiniteLoopCtxt ctxt)
        {
            ctxt = null;
            CyInfiniteLoopCtxt saved = new CyInfiniteLoopCtxt { Address = addr };
            // The core is halted first so the code bytes, PC and xPSR are not changing while they
            // are saved and replaced.
            CyErr err = SetRunState(CyDeviceState.Halted);
            if (err.IsOk)
            {
                // Two bytes are saved because the branch written below is two bytes long.
                err = ReadMem(addr, 2, out saved.Code);
            }
            if (err.IsOk)
            {
                // Register 15 is taken as the PC and register 16 as the xPSR, the same indices
                // ExitInfiniteLoop restores.
                err = ReadSingleRegister(15, out saved.Pc);
            }
            if (err.IsOk)
            {
                err = ReadSingleRegister(16, out saved.Xpsr);
            }
            if (err.IsOk)
            {
                err = WriteMem(addr, new byte[] { 0xFE, 0xE7 });   // b .
            }
            if (err.IsOk)
            {
                err = WriteSingleRegister(15, CyDebugUtil.GetBytes(addr));
            }
            if (err.IsOk)
            {
                err = WriteSingleRegister(16, CyDebugUtil.GetBytes(0x01000000));   // Thumb state
            }
            if (err.IsOk)
            {
                // ctxt is set only after every overwrite has succeeded, just before the resume. If
                // the resume fails, the caller still gets a context to restore. If an earlier step
                // fails, ctxt stays null even though code or registers may already be changed.
                ctxt = saved;
                err = SetRunState(CyDeviceState.Running);
            }
            return err;
        }

        /// <summary>Halts the core and puts back what EnterInfiniteLoop overwrote.</summary>
        public CyErr ExitInfiniteLoop(ICyInfiniteLoopCtxt ctxt)
        {
            // A context not made by EnterInfiniteLoop fails this cast with an exception.
            CyInfiniteLoopCtxt saved = (CyInfiniteLoopCtxt)ctxt;
            // The core is halted and stays halted after the restore; nothing here lets it run
            // again.
            CyErr err = SetRunState(CyDeviceState.Halted);
            if (err.IsOk)
            {
                err = WriteMem(saved.Address, saved.Code);
            }
            if (err.IsOk)
            {
                err = WriteSingleRegister(15, saved.Pc);
            }
            if (err.IsOk)
            {
                err = WriteSingleRegister(16, saved.Xpsr);
            }
            return err;
        }

        #endregion

        #region Breakpoints

        protected override CyErr InsertBreakpoint2(CyHardwareBreakpointType type, CyDebugAddress address, uint length)
        {
            uint index;
            CyErr err;
            switch (type)
            {
                case CyHardwareBreakpointType.HARDWARE_BREAKPOINT:
                    // When ReserveBreakpoint succeeds but gives uint.MaxValue, no comparator is
                    // programmed and success is returned as is.
                    err = ReserveBreakpoint(address, length, type, out index);
                    if (err.IsOk && index != uint.MaxValue)
                    {
                        err = m_breakpoints.SetBreakpoint(index, address.HardwareAddress, true);
                    }
                    return err;
                case CyHardwareBreakpointType.WRITE_WATCHPOINT:
                case CyHardwareBreakpointType.READ_WATCHPOINT:
                case CyHardwareBreakpointType.ACCESS_WATCHPOINT:
                    err = ReserveWatchpoint(address, length, type, out index);
                    if (err.IsOk && index != uint.MaxValue)
                    {
                        byte mask = 0;
                        // mask is the smallest power of two covering length: length 6 gives mask 3
                        // (8 bytes), length 4 gives 2, and 0 or 1 gives 0.
                        while ((1u << mask) < length)
                        {
                            mask++;
                        }
                        // The function code follows the type: 6 for write, 5 for read, 7 for
                        // access.
                        uint function = type == CyHardwareBreakpointType.WRITE_WATCHPOINT ? 6u : type == CyHardwareBreakpointType.READ_WATCHPOINT ? 5u : 7u;
                        err = m_breakpoints.SetWatchpoint(index, address.HardwareAddress, mask, function);
                    }
                    return err;
                default:
                    return new CyErr("Software breakpoints are not supported");
            }
        }

        protected override CyErr RemoveBreakpoint2(CyHardwareBreakpointType type, CyDebugAddress address, uint length)
        {
            uint index;
            CyErr err;
            switch (type)
            {
                case CyHardwareBreakpointType.HARDWARE_BREAKPOINT:
                    err = FreeBreakpoint(address, type, out index);
                    // Clearing a breakpoint writes address 0 with enable false to the freed
                    // comparator index.
                    return err.IsOk ? m_breakpoints.SetBreakpoint(index, 0, false) : err;
                case CyHardwareBreakpointType.WRITE_WATCHPOINT:
                case CyHardwareBreakpointType.READ_WATCHPOINT:
                case CyHardwareBreakpointType.ACCESS_WATCHPOINT:
                    err = FreeWatchpoint(address, type, out index);
                    // Clearing a watchpoint writes zero address, mask and function to the freed
                    // comparator.
                    return err.IsOk ? m_breakpoints.SetWatchpoint(index, 0, 0, 0) : err;
                default:
                    return new CyErr("Software breakpoints are not supported");
            }
        }

        #endregion
    }
}
