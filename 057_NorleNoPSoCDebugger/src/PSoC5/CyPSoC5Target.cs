using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Transport;

namespace NorleNo.PSoC.Debugger.PSoC5
{
    public class CyPSoC5Target : CyPSoC35Target
    {
        protected CyArmBreakpoints m_breakpoints;

        /// <summary>
        /// The number of breakpoints this target supports.
        /// <returns>Can return 0, a positive unsigned integer, or -1 (which should be treated as infinity)</returns>
        /// </summary>
        public override int NumBreakpoints
        {
            get
            {
                if (m_breakpoints.Breakpoints == null)
                {
                    return 0;
                }
                return m_breakpoints.Breakpoints.Length;
            }
        }

        /// <summary>
        /// The number of watchpoints this target supports.
        /// <returns>Can return 0, a positive unsigned integer, or -1 (which should be treated as infinity)</returns>
        /// </summary>
        public override int NumWatchpoints
        {
            get
            {
                if (m_breakpoints.Watchpoints == null)
                {
                    return 0;
                }
                return m_breakpoints.Watchpoints.Length;
            }
        }

        public CyPSoC5Target(ICyTransportChannel channel, int jtagIdx, uint siliconID, uint galdeniaSiliconID)
            : base(channel, jtagIdx, siliconID, galdeniaSiliconID, new CyPSoC5Hardware())
        {
            m_breakpoints = new CyArmBreakpoints(this);
        }

        public CyPSoC5Target(ICyUsableTarget target)
            : base(target, new CyPSoC5Hardware())
        {
            m_breakpoints = new CyArmBreakpoints(this);
        }

        protected override bool SupportsCord
        {
            get { return false;  }
        }

        protected override bool IsValidDebugEnable(byte[] data)
        {
            // Bit 1 of the single byte is masked out, so exactly the values 1 and 3 count as debug
            // enabled.
            return data.Length == 1 && (data[0] & 0xFD) == 1; 
        }

        /// <summary>
        /// Initializes the target after the port has been acquired
        /// 
        /// Like UnInitialize this is different from CyPsoc35Target in that it doesn't call the
        /// parent as most of the functionality is inherited.  In addition to the debug enable steps
        /// inherited from PSoC 35, PSoC 5 must set the hardware into 32-bit mode.
        /// </summary>
        /// <param name="targetInvalidated">Whether the target has been invalidated</param>
        /// <returns>The result</returns>
        public override CyErr PostPortAcquireInitialize(out bool targetInvalidated)
        {
            CyErr err = Channel.Acquire(this);
            if (err.IsOk)
            {
                if (Channel.IsTransportActive<ICyJtagChannel>())
                {
                    // This writes 0x20 to 0x50203 before the full initialization. It uses the
                    // hardware's transfer-size register and passes true as the last argument.
                    IEnumerable<CyJtagPacket> instrs = 
                        CyArmInstrBuilder.JTAG_WriteMem(0x50203, new byte[] { 0x20 }, ((ICyArmHardware)Hardware).DebugTransferSizeRegister, true).Value;
                    err = ((ICyJtagChannel)Channel).SendPacket(this, instrs);
                }
                else if (Channel.IsTransportActive<ICySwdChannel>())
                {
                    IEnumerable<CySwdPacket> instrs =
                        CyArmInstrBuilder.SWD_WriteMem(0x50203, new byte[] { 0x20 }, ((ICyArmHardware)Hardware).DebugTransferSizeRegister, true).Value;
                    
                    err = ((ICySwdChannel)Channel).SendPacket(this, instrs);
                    if (err.IsOk)
                    {
                        err = CySwdPacket.CheckError(instrs);
                    }
                }
                // The channel is always released here once acquired. A release error is reported
                // only when the earlier steps succeeded, so the first failure wins.
                CyErr unAcquireErr = Channel.Unacquire(this);
                if (err.IsOk)
                {
                    err = unAcquireErr;
                }
            }
            // This is set to true even when acquiring or sending failed, so callers always rebuild
            // the target state.
            targetInvalidated = true;
            return err;
        }

        /// <summary>
        /// Intialize using a full acquire, sets the following:
        /// 1. CTRL/STAT, APACC_SEL, APACC_CTRL_STAT_WRD registers
        /// 2. 32-bit access size
        /// 3. Halt requested
        /// </summary>
        /// <returns>The result of the operation</returns>
        public override CyErr Initialize(long handle)
        {
            CyErr err = InitializeRegisters(handle);
            // The halt state is sampled before the core is forced to halt, so the run state can be
            // restored at the end.
            CyRsltOrErr<bool> halted = IsHalted;
            if (err.IsOk)
            {
                err = halted.Error;
            }
            if (err.IsOk)
            {
                // A halt is requested twice in a row. The two calls are identical, and removing
                // one changes how many halt requests reach the core.
                err = SetRunState(CyDeviceState.HALTED);
            }
            if (err.IsOk)
            {
                err = SetRunState(CyDeviceState.HALTED);
            }
            if (err.IsOk)
            {
                // This writes 2 to the word at 0x4008000C after the core is halted.
                // PostResetInitialize later writes 0 to the same word before reinitializing.
                err = WriteMem(0x4008000C, new byte[] { 2, 0, 0, 0 });
            }
            if (err.IsOk)
            {
                err = m_breakpoints.Initialize();
            }
            // The cached silicon revision is cleared even when initialization failed, so it is
            // read again next time.
            ClearSiliconRev();
            // The core is resumed only if it was running on entry. If the halt-state read failed,
            // err is already set and the target stays halted.
            if (err.IsOk && !halted.Value)
            {
                err = SetRunState(CyDeviceState.RUNNING);
            }
            return err;
        }

        /// <summary>
        /// Created b/c the Breakpoint code's initializer is private.  For Unit Tests:
        ///   1. Init = 18 bp, 4 wp
        ///   2. Init = 8 bp, 5 wp
        ///   3. Init = 0 bp, 4 wp
        /// </summary>
        /// <param name="numBreakpoints"></param>
        /// <param name="numWatchpoints"></param>
        internal void InitBreakpointsForUnitTest(int numBreakpoints, int numWatchpoints)
        {
            m_breakpoints.InitializeForUnitTest(numBreakpoints, numWatchpoints);
        }

        /// <summary>
        /// Initializes the registers to default states (grab control over the board and set it running 
        /// again)
        /// 
        /// 1. CTRL/STAT
        /// 2. APACC
        /// 3. APACC_CTRL_STAT_WRD
        /// </summary>
        /// <param name="handle">The default handle for the device</param>
        /// <returns>The result of the operation</returns>
        protected CyErr InitializeRegisters(long handle)
        {
            // The base setup must succeed before the debug and AP registers are programmed. On
            // failure, none of the register writes are sent.
            CyErr err = base.Initialize(handle);
            if (err.IsNotOk)
            {
                return err;
            }

            CyPSoC5Hardware hw = (CyPSoC5Hardware)Hardware;

            CyArmDpaccApaccSelectRegister apaccSelReg = hw.ApaccSelectRegister;
            CyArmDpaccCtrlStatRegister ctrlStatReg = hw.CtrlStatRegister;
            CyArmApaccCtrlStatWrdRegister ctrlStatWordReg = hw.CtrlStatWordRegister;
            
            // All three registers are rebuilt from their reset values, so no stale fields carry
            // over. Debug and system power-up are requested, with 32-bit AP transfers.
            apaccSelReg.Reset();
            ctrlStatReg.Reset();
            ctrlStatReg.DbgPowerReq = true;
            ctrlStatReg.SysPowerReq = true;

            ctrlStatWordReg.Reset();
            ctrlStatWordReg.MasterType = true;
            ctrlStatWordReg.UserPrivilege = true;
            ctrlStatWordReg.TransferSize = GarbeRiaTransferSize.SIZE_32;

            if (Channel.IsTransportActive<ICyJtagChannel>())
            {
                CyVector<CyJtagPacket> initInstrs = new CyVector<CyJtagPacket>();
                initInstrs.Add(CyArmInstrBuilder.IR_DPACC);
                // Only the JTAG path sets StickyError in CTRL/STAT. The DPACC instruction is
                // selected before the DP writes, and APACC before the AP write, so each write goes
                // to the right access port.
                ctrlStatReg.StickyError = true;
                initInstrs.Add(CyArmInstrBuilder.CreateCustomJtagWritePacket(ctrlStatReg.Address, ctrlStatReg.Value));
                initInstrs.Add(CyArmInstrBuilder.CreateCustomJtagWritePacket(apaccSelReg.Address, apaccSelReg.Value));
                initInstrs.Add(CyArmInstrBuilder.IR_APACC);
                initInstrs.Add(CyArmInstrBuilder.CreateCustomJtagWritePacket(ctrlStatWordReg.Address, ctrlStatWordReg.Value));
                err = ((ICyJtagChannel)Channel).SendPacket(this, initInstrs);
            }
            else if (Channel.IsTransportActive<ICySwdChannel>())
            {
                CyVector<CySwdPacket> initInstrs = new CyVector<CySwdPacket>();
                // The first SWD packet writes 0x1E to DP register 0 before CTRL/STAT is written.
                // Every packet's result is checked after the send.
                initInstrs.Add(new CySwdPacket(false, false, 0, CyDebugUtil.GetBytes(0x1Eu), 0, 0));  // Set other flags to 0, the value includes them already
                initInstrs.Add(new CySwdPacket(ctrlStatReg.APnDP, false, ctrlStatReg.Address, ctrlStatReg.Value, 0, 0));
                initInstrs.Add(new CySwdPacket(apaccSelReg.APnDP, false, apaccSelReg.Address, apaccSelReg.Value, 0, 0));
                initInstrs.Add(new CySwdPacket(ctrlStatWordReg.APnDP, false, ctrlStatWordReg.Address, ctrlStatWordReg.Value, 0, 0));
                err = ((ICySwdChannel)Channel).SendPacket(this, initInstrs);
                if (err.IsOk)
                {
                    err = CySwdPacket.CheckError(initInstrs);
                }
            }
            else
            {
                // With neither transport active, nothing is sent and an invalid-mode error is
                // returned.
                err = CyDebuggableTarget.InvalidMode();
            }
            return err;
        }

        /// <summary>
        /// UnInitialize the target (relinquish control back to the chip)
        /// 
        /// This is different from PSoC 35 in that the following registers are reset:
        /// 1. CTRL/STAT (on PSoC 35 APACC_SEL is reset
        /// </summary>
        /// <returns>The result of the operation</returns>
        public override CyErr UnInitialize()
        {
            CyPSoC5Hardware hw = (CyPSoC5Hardware)Hardware;

            CyArmDpaccCtrlStatRegister ctrlStatReg = hw.CtrlStatRegister;
            // CTRL/STAT is written back with its reset value, which drops the power-up requests
            // set in InitializeRegisters.
            ctrlStatReg.Reset();

            //PSoC 5 LP Erratta requires 100 ms to assert CTRL/STAT.SYS_PWR_UP
            // Workaround: needs add delay between CTRL_STAT change trigger and SYS_PWR_UP request.
            // TestMODE08: delay time valid from 50 ms to 250 ms.
            // Default: 100 ms is implemented in UnInitialize function
            // Reference: psoc_5lp_silicon_errata_8_9_2016_001.pdf
            System.Threading.Thread.Sleep(100);

            if (Channel.IsTransportActive<ICyJtagChannel>())
            {
                CyVector<CyJtagPacket> initInstrs = new CyVector<CyJtagPacket>();
                initInstrs.Add(CyArmInstrBuilder.IR_DPACC);
                initInstrs.Add(CyArmInstrBuilder.CreateCustomJtagWritePacket(ctrlStatReg.Address, ctrlStatReg.Value));
                ((ICyJtagChannel)Channel).SendPacket(this, initInstrs);
            }
            else if (Channel.IsTransportActive<ICySwdChannel>())
            {
                CyVector<CySwdPacket> initInstrs = new CyVector<CySwdPacket>();
                initInstrs.Add(new CySwdPacket(ctrlStatReg.APnDP, false, ctrlStatReg.Address, ctrlStatReg.Value, 0, 0));
                ((ICySwdChannel)Channel).SendPacket(this, initInstrs);
            }
            else
            {
                CyDebuggableTarget.InvalidMode();
            }
            return base.UnInitialize();
        }

        /// <summary>
        /// Inserts a hardware breakpoint or a watchpoint.  Software breakpoints are not supported.
        /// </summary>
        protected override CyErr InsertBreakpoint2(CyHardwareBreakpointType type, CyDebugAddress address, uint length)
        {
            // A watchpoint range must be aligned to its own length, for example address 0x20000010
            // with length 16. A length of 0 skips this check.
            if (length != 0 && address.HardwareAddress % length != 0)
            {
                return new CyErr("address 0x{0:X} is not a multiple of length {1}", new object[] { address.HardwareAddress, length });
            }

            CyErr err;
            uint index;
            switch (type)
            {
                case CyHardwareBreakpointType.SOFTWARE_BREAKPOINT:
                    err = new CyErr("Software breakpoints are not supported");
                    break;
                case CyHardwareBreakpointType.HARDWARE_BREAKPOINT:
                    err = ReserveBreakpoint(address, length, type, out index);
                    // A reservation failure is signalled by index == uint.MaxValue, not by err.
                    // Any other index goes on to program the comparator, even if err holds a
                    // failure.
                    if (index == uint.MaxValue)
                    {
                        return err;
                    }
                    err = m_breakpoints.SetBreakpoint(index, address.HardwareAddress, true);
                    break;
                case CyHardwareBreakpointType.WRITE_WATCHPOINT:
                case CyHardwareBreakpointType.READ_WATCHPOINT:
                case CyHardwareBreakpointType.ACCESS_WATCHPOINT:
                    {
                        // The watchpoint mask is the log2 of the length
                        uint size = length;
                        uint mask = 0;
                        // This computes floor(log2(length)). Lengths 4, 8 and 16 give masks 2, 3
                        // and 4. A length that is not a power of two rounds down, so 12 gives 3 (8
                        // bytes). Lengths 0 and 1 both give 0.
                        while (size > 1)
                        {
                            size /= 2;
                            mask++;
                        }

                        // DWT function: 5 = read, 6 = write, 7 = read/write
                        uint function = (uint)type;
                        switch (type)
                        {
                            case CyHardwareBreakpointType.WRITE_WATCHPOINT:
                                function = 6;
                                break;
                            case CyHardwareBreakpointType.READ_WATCHPOINT:
                                function = 5;
                                break;
                            case CyHardwareBreakpointType.ACCESS_WATCHPOINT:
                                function = 7;
                                break;
                        }
                        // The comparator is written only after the slot is reserved. A failed
                        // reservation leaves the hardware untouched.
                        err = ReserveWatchpoint(address, length, type, out index);
                        if (err.IsOk)
                        {
                            err = m_breakpoints.SetWatchpoint(index, address.HardwareAddress, (byte)mask, function);
                        }
                    }
                    break;
                default:
                    err = new CyErr("Failed inserting breakpoint, unknown state");
                    break;
            }
            return err;
        }

        /// <summary>
        /// Removes a hardware breakpoint or a watchpoint.
        /// </summary>
        protected override CyErr RemoveBreakpoint2(CyHardwareBreakpointType type, CyDebugAddress address, uint length)
        {
            CyErr err;
            uint index;
            switch (type)
            {
                case CyHardwareBreakpointType.SOFTWARE_BREAKPOINT:
                    err = new CyErr("Software breakpoints are not supported");
                    break;
                case CyHardwareBreakpointType.HARDWARE_BREAKPOINT:
                    err = FreeBreakpoint(address, type, out index);
                    // An index of uint.MaxValue means no slot was found. In that case nothing is
                    // written to the hardware, and err is passed through unchanged.
                    if (err.IsOk && index != uint.MaxValue)
                    {
                        err = m_breakpoints.SetBreakpoint(index, 0, false);
                    }
                    break;
                case CyHardwareBreakpointType.WRITE_WATCHPOINT:
                case CyHardwareBreakpointType.READ_WATCHPOINT:
                case CyHardwareBreakpointType.ACCESS_WATCHPOINT:
                    err = FreeWatchpoint(address, type, out index);
                    if (err.IsOk)
                    {
                        err = m_breakpoints.SetWatchpoint(index, 0, 0, 0);
                    }
                    break;
                default:
                    err = new CyErr("Unknown breakpoint type to remove " + type);
                    break;
            }
            return err;
        }

        /// <summary>
        /// Determines why the target halted by checking the MATCHED bit of each set watchpoint.
        /// </summary>
        public override CyErr GetHaltReason(out CyPair<CyHaltReason, CyDebugAddress> reason)
        {
            CyErr err = CyErr.Ok;
            CyDebugAddress address;
            err = ((ICyAddressConverter)Hardware).CreateAddressFromHardware(0, out address);
            reason = new CyPair<CyHaltReason, CyDebugAddress>(CyHaltReason.UNKNOWN, address);

            CyRsltOrErr<bool> halted = IsHalted;
            if (err.IsOk)
            {
                err = halted.Error;
            }
            if (err.IsOk && halted.Value)
            {
                // Only watchpoints in m_setWpts are checked, and the loop stops at the first whose
                // MATCHED bit is set. Hardware breakpoints are not looked at, so a breakpoint halt
                // is reported as UNKNOWN with address 0.
                foreach (CyDebuggableTarget.CyBreakpointData watchpoint in m_setWpts)
                {
                    // The function word is read 8 bytes past the stored watchpoint address.
                    // MATCHED is taken as bit 0 of data[3], the most significant byte of the
                    // little-endian word, which is bit 24 of that word.
                    uint functionAddress = m_breakpoints.Watchpoints[watchpoint.Index] + 8;
                    byte[] data;
                    // The error from this read is not checked before data is indexed. A failed
                    // read is overwritten by the next watchpoint's read, or else it is returned
                    // after the loop.
                    err = ReadMem(functionAddress, 4, out data);
                    byte matched = (byte)(data[3] & 1);
                    if (matched == 1)
                    {
                        reason.Second = watchpoint.Address;
                        switch (watchpoint.Type)
                        {
                            case CyHardwareBreakpointType.WRITE_WATCHPOINT:
                                reason.First = CyHaltReason.WRITE_WATCHPOINT;
                                break;
                            case CyHardwareBreakpointType.READ_WATCHPOINT:
                                reason.First = CyHaltReason.READ_WATCHPOINT;
                                break;
                            case CyHardwareBreakpointType.ACCESS_WATCHPOINT:
                                reason.First = CyHaltReason.ACCESS_WATCHPOINT;
                                break;
                        }
                        break;
                    }
                }
            }
            else
            {
                reason.First = CyHaltReason.RUNNING;
            }
            return err;
        }

        protected override IEnumerable<CyJtagPacket> MemoryRead_Jtag(uint addr, uint len)
        {
            return CyArmV6mTarget.MemoryRead_Jtag(addr, len, ((ICyArmHardware)Hardware).DebugTransferSizeRegister).Value;
        }

        protected override IEnumerable<CySwdPacket> MemoryRead_Swd(uint addr, uint len, bool cmsisDap)
        {
            return CyArmV6mTarget.MemoryRead_Swd(addr, len, ((ICyArmHardware)Hardware).DebugTransferSizeRegister, cmsisDap).Value;
        }

        protected override IEnumerable<CyJtagPacket> MemoryWrite_Jtag(uint addr, byte[] buf)
        {
            return CyArmV6mTarget.MemoryWrite_Jtag(addr, buf, ((ICyArmHardware)Hardware).DebugTransferSizeRegister).Value;
        }

        protected override IEnumerable<CySwdPacket> MemoryWrite_Swd(uint addr, byte[] buf)
        {
            return CyArmV6mTarget.MemoryWrite_Swd(addr, buf, ((ICyArmHardware)Hardware).DebugTransferSizeRegister).Value;
        }

        protected override IEnumerable<CyJtagPacket> RegisterRead_Jtag(byte reg)
        {
            return CyArmV6mTarget.RegisterRead_Jtag(reg, ((ICyArmHardware)Hardware).DebugTransferSizeRegister);
        }

        protected override IEnumerable<CySwdPacket> RegisterRead_Swd(byte reg, bool cmsisDap)
        {
            return CyArmV6mTarget.RegisterRead_Swd(reg, ((ICyArmHardware)Hardware).DebugTransferSizeRegister, cmsisDap);
        }

        protected override IEnumerable<CyJtagPacket> RegisterWrite_Jtag(byte reg, byte[] buf)
        {
            return CyArmV6mTarget.RegisterWrite_Jtag(reg, buf, ((ICyArmHardware)Hardware).DebugTransferSizeRegister);
        }

        protected override IEnumerable<CySwdPacket> RegisterWrite_Swd(byte reg, byte[] buf)
        {
            return CyArmV6mTarget.RegisterWrite_Swd(reg, buf, ((ICyArmHardware)Hardware).DebugTransferSizeRegister);
        }

        public override CyErr PostResetInitialize()
        {
            // The word at 0x4008000C is cleared first. Initialize later writes 2 to it again.
            CyErr err = WriteMem(0x4008000C, new byte[4]);

            if (err.IsOk)
            {
                err = WriteMem(0x400046E8, new byte[] { 0x03 });
            }

            if (err.IsOk)
            {
                err = WriteMem(CyTestKeyRegister.TestKeyAddress, CyTestKeyRegister.ClearRegister);
            }

            if (err.IsOk)
            {
                CyRsltOrErr<bool> result = IsRunning;
                // Take 1 second to wait for the target to come out of reset
                for (int i = 0; i < 100 && result.IsOk && result.Value; ++i)
                {
                    System.Threading.Thread.Sleep(10);
                }
                err = result.Error;
            }
            if (err.IsOk)
            {
                // Initialize runs again because the reset dropped the debug port setup.
                err = Initialize(Handle);
            }

            return err;
        }


        /// <summary>
        /// This is handled in PostResetInitialize because we must reset the port again.
        /// </summary>
        /// <returns>Default implementation</returns>
        public override CyErr SoftReset()
        {
            // This returns success without touching the device, because the reset work is done in
            // PostResetInitialize.
            return CyErr.Ok;
        }

        /// <summary>
        /// Do a system reset on the target, this is used when the MCU's state is debug and we have to 
        /// exit the MCU
        /// </summary>
        /// <param name="ref">The target to return to the caller (may or may not be the same)</param>
        /// <returns>True if successful</returns>
        public override CyErr Reset(ref ICySupportedTarget target)
        {
            CyErr err = CyErr.Ok;
            try
            {
                // The target is released and selected again through the hardware manager. The
                // target that gets selected runs PostResetInitialize.
                CyDebugHardwareMgr hardwareManager = CyDebuggerPlugin.GetAppPlugin().HardwareManager;
                err = hardwareManager.ReleaseTarget();
                if (err.IsOk)
                {
                    err = hardwareManager.SelectTarget(target);
                }
                if (err.IsOk)
                {
                    err = hardwareManager.SelectedTarget.PostResetInitialize();
                }
                // target is updated even after a failure, so the caller always gets the manager's
                // current selection. This may be null or a different object.
                target = hardwareManager.SelectedTarget;
            }
            catch (Exception ex)
            {
                // Any exception from the manager is turned into an error instead of being thrown.
                err = new CyErr(ex);
            }
            return err;
        }

        /// <summary>
        /// Allows targets to specify which addresses are cached based on the device.
        /// For PSoC5 this is in Flash or SRAM.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public override bool IsCacheable(uint address, int len)
        {
            // Each region is 1 GiB: 0x00000000–0x3FFFFFFF and 0x60000000–0x9FFFFFFF. A range
            // counts only if it lies entirely inside one of them, so a range that straddles
            // 0x40000000 is not cacheable.
            return RangeContains(0, 1024 * 1024 * 1024, address, len) || RangeContains(0x60000000, 1024 * 1024 * 1024, address, len);
        }

        private static bool RangeContains(uint start1, int len1, uint start2, int len2)
        {
            // The sums use long because start + len can exceed uint.MaxValue. A range ending past
            // 0xFFFFFFFF, or with a negative length, is rejected. A zero-length range only needs
            // its start inside the region.
            long sum1 = start1 + len1;
            long sum2 = start2 + len2;
            if (sum1 > 0xFFFFFFFF || sum2 > 0xFFFFFFFF || len1 < 0 || len2 < 0)
            {
                return false;
            }
            return (start2 >= start1 && sum2 <= sum1);
        }

        public void ClearBreakpoints()
        {
            m_breakpoints.ClearBreakpoints();
        }

        protected override CyErr _SetRunState(CyDeviceState state)
        {
            // The CORD state is updated before the core's run state changes. If that fails, the
            // core state is left alone.
            CyErr err = UpdateCord(state);
            if (err.IsOk)
            {
                err = CyArmTarget.SetRunStateInternal(this, (ICyArmHardware)Hardware, state);
            }
            return err;
        }
    }

    public class CyPSoC5LPTarget : CyPSoC5Target
    {
        public CyPSoC5LPTarget(ICyTransportChannel channel, int jtagIdx, uint siliconID, uint galdeniaSiliconID)
            : base(channel, jtagIdx, siliconID, galdeniaSiliconID)
        {
        }

        public CyPSoC5LPTarget(ICyUsableTarget target)
            : base(target)
        {
        }

        protected override bool SupportsCord
        {
            get { return true; }
        }

        /// <summary>
        /// See the detailed documentation for this return in CyPSoC35Target.DebugEnabled.  
        /// Overridden for PSoC5LP: debug is considered enabled when the ID code word can be read.
        /// </summary>
        protected override bool DebugEnabled
        {
            get
            {
                byte[] foo;
                // Debug counts as enabled whenever this 4-byte read succeeds. The value itself is
                // not checked.
                CyErr err = ReadMem(0x4008001C, 4, out foo);
                return (err.IsOk && foo != null);
            }
        }

        /// <summary>
        /// Gets the idCode from the part.  DebugEnabled reads the whole word already, this is added
        /// here for when we need the 32-bit value.
        /// </summary>
        /// <param name="IDCode"></param>
        /// <returns></returns>
        public CyErr GetIDCode(ref uint IDCode)
        {
            byte[] data = null;
            CyErr err = ReadMem(0x4008001C, 4, out data);
            if (err.IsOk)
            {
                // This is assigned only on success. On failure, IDCode keeps the caller's value.
                IDCode = CyDebugUtil.CreateNumber(data);
            }
            return err;
        }

        /// <summary>
        /// PSoC5LP initializes the same way as PSoC5 but leaves the target halted afterwards.
        /// </summary>
        public override CyErr Initialize(long handle)
        {
            // Unlike the PSoC5 version, the prior halt state is not sampled, so the target is
            // always left halted.
            CyErr err = InitializeRegisters(handle);
            if (err.IsOk)
            {
                err = SetRunState(CyDeviceState.HALTED);
            }
            if (err.IsOk)
            {
                err = SetRunState(CyDeviceState.HALTED);
            }
            if (err.IsOk)
            {
                err = WriteMem(0x4008000C, new byte[] { 2, 0, 0, 0 });
            }
            if (err.IsOk)
            {
                err = m_breakpoints.Initialize();
            }
            ClearSiliconRev();
            return err;
        }

        /// <summary>
        /// PSoC5LP recommended port acquire after reset
        /// 
        /// Process:
        /// 1. Perform a port acquire on the reset device
        /// 2. Enable halting after reset (DEMCR)
        /// 3. Enable debug in the device's debug configuration
        /// </summary>
        public override CyErr PostResetInitialize()
        {
            CyErr err = CyErr.Ok;
            CyDebugHardwareMgr hardwareManager = CyDebuggerPlugin.GetAppPlugin().HardwareManager;
            CyPortAcquireData acquireData = CyPortAcquireData.PSOC5_ES2; // PSoC5 default
            // The device is reset and reacquired with the PSoC5 default acquire data. The original
            // error is replaced with a fixed message.
            err = hardwareManager.ResetAcquiredDevice(acquireData);
            if (!err.IsOk)
            {
                err = new CyErr("Failed running port acquire to debug the device");
            }
            else
            {
                // This writes 1 to 0xE000EDFC (DEMCR) so the core halts on the next reset. The
                // debug configuration is enabled only after this write succeeds.
                err = WriteMem(0xE000EDFC, new byte[] { 1, 0, 0, 0 });
                if (!err.IsOk)
                {
                    err = new CyErr("Failed to enable halts after reset");
                }
                else
                {
                    err = WriteMem(0x400046F6, new byte[] { 1, 0, 0, 0 });
                }
            }
            return err;
        }

        /// <summary>
        /// This is actually an errata, when in debug the device cannot be soft-reset.  The only way
        /// to work around this is to partial reset somewhere else on the scan chain, then switch back
        /// and JTAG is OK.
        /// </summary>
        public override CyErr SoftReset()
        {
            // 1. Reset down
            List<CyJtagPacket> softReset = new List<CyJtagPacket>();
            // The packet list is APACC, then a memory write of the power-mode register with the
            // reset bit set, then DPACC again. The last step leaves the DP selected for later
            // traffic.
            softReset.Add(CyArmInstrBuilder.IR_APACC);

            // See programming spec 001-64261, section 5.2.4, steps 1 through 4 for software reset procedure.
            CyPSoC5Hardware hw = (CyPSoC5Hardware)Hardware;
            ICyPowerModeControlRegister powerReg = hw.PowerModeControlRegister;
            powerReg.Reset = true;

            softReset.AddRange(CyArmInstrBuilder.JTAG_WriteMem(powerReg.Address, powerReg.Value, hw.DebugTransferSizeRegister, false).Value);
            softReset.Add(CyArmInstrBuilder.IR_DPACC);

            // The packets are sent while switched to the chain position just before this device.
            // This is the workaround the summary describes.
            CyErr err = ((ICyJtagChannel)Channel).SwitchTo((byte)(Index - 1));
            if (err.IsOk)
            {
                err = ((ICyJtagChannel)Channel).SendPacket(this, softReset);
            }
            // Now switch back onto the PSoC5LP
            ((ICyJtagChannel)Channel).SwitchTo((byte)Index);
            return err;
        }
    }

    /// <summary>
    /// A class for discovering the Test Controller on PSoC 5LP silicon and using it to reset the device.
    /// </summary>
    class CyPSoC5LPTCTarget : ICyJtagTarget
    {
        public CyPSoC5LPTCTarget(ICyTransportChannel channel, int index, uint siliconId)
        {
            Channel = channel;
            Index = index;
            SiliconID = siliconId;
        }

        public string DisplayName
        {
            get { return "PSoC 5LP Test Controller"; }
        }

        public string Description
        {
            get { return string.Format("Silicon ID: 0x{0:X8}", SiliconID); }
        }

        public string Serialize
        {
            get { return Channel.Serialize + ":" + Index; }
        }

        public ICyTransportChannel Channel
        {
            get;
            private set;
        }

        public uint SiliconID
        {
            get;
            private set;
        }

        public bool IsEnumerated
        {
            get { return true; }
        }

        public bool CanUse { get { return true; } set { } }

        public int Index
        {
            get;
            private set;
        }

        public int InstrRegisterSize
        {
            // The instruction register here is 4 bits wide.
            get { return 4; }
        }

        public CyErr SoftReset()
        {
            return new CyErr("Not supported");
        }
    }
}
