/*
 * Debug target for a multi-core ARM part whose access ports are numbered, with port 0 (AP_SYS)
 * treated as the non-CPU system port and port 1 (AP_PRIMARY) as the primary CPU. Initialize
 * prepares the DAP registers for the ports that may be used. PostResetInitialize then handles the
 * reset sequence. On dual-core parts it first starts the primary CPU from its vector table so the
 * selected CPU can be powered. It then halts the selected CPU at its reset handler by setting a
 * temporary breakpoint and requesting a system reset. The vector-table lookup, core-power checks
 * and debug-port recovery are helpers that this sequence calls through the shared selected port
 * m_apSel.
 */
using System;
using System.Windows.Forms;
using NorleNo.Common.Transport;
using NorleNo.Common.Debugger;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Debugger.Extensions;
using NorleNo.Common.Debugger.Extensions.Debugger;

namespace NorleNo.PSoC.Debugger.MSX40
{
    public class CyMXS40Target : CyArmTarget
    {
        /// <summary>
        /// Access port numbers: port 0 has no CPU, port 1 is the primary CPU, and any higher port
        /// is a secondary CPU.
        /// </summary>
        internal const byte AP_SYS = 0;
        internal const byte AP_PRIMARY = 1;

        #region Constructor

        /// <summary>
        /// Fixed at construction and reported unchanged by IsEnumerated.
        /// </summary>
        readonly bool m_isEnumerated;

        /// <summary>
        /// The display name gets the processor's short name appended in parentheses. For example, a
        /// base name "Dev" becomes "Dev (short)".
        /// </summary>
        public CyMXS40Target(ICyTransportChannel channel, int jtagChainIdx, UInt32 siliconID, UInt32 galdeniaSiliconID, CyDcProcessor processor, bool isEnumerated, byte ap)
            : base(channel, jtagChainIdx, siliconID, galdeniaSiliconID, new CyMXS40Hardware(), ap)
        {
            Processor = processor;
            DisplayName = string.Format("{0} ({1})", DisplayName, processor.GetShortName());
            m_isEnumerated = isEnumerated;

            // Set this hack only if the command line argument is passed.
            ForceNonBatchedSwd = CyApp.Current.ContainsCommandLineArg("-swdretry");
        }

        #endregion

        #region ICyArmTarget
        /// <summary>
        /// Prepares DAP registers for the ports other than the selected one, then runs the base
        /// initialization. Port 0 is always prepared unless it is the selected port. Port 1 is
        /// prepared only when it is not selected and IsSingleCore reports a dual-core part. If
        /// IsSingleCore itself fails, port 1 is skipped and result stays Ok.
        /// </summary>
        public override CyErr Initialize(long handle)
        {
            var result = CyErr.Ok;

            if (m_apSel != AP_SYS)
            {
                result = InitializeDapRegs(AP_SYS);
            }

            if (result.IsOk && m_apSel != AP_PRIMARY)
            {
                var coresResult = IsSingleCore();
                if (coresResult.IsOk && coresResult.Value == false)
                {
                    result = InitializeDapRegs(AP_PRIMARY);
                }
            }

            if (result.IsOk)
            {
                result = base.Initialize(handle);
            }

            return result;
        }

        /// <summary>
        /// Every access port except AP_SYS counts as a CPU port.
        /// </summary>
        protected override bool IsCpuAp(byte ap)
        {
            return (ap != AP_SYS);
        }

        /// <summary>
        /// Any failure of the reverse revision mapping is reported as the target being missing from
        /// the catalog.
        /// </summary>
        public override CyErr GetSiliconRevision(out CyDcSiliconRev revision)
        {
            if (GetReverseSiliconRevMapping(out revision).IsNotOk)
            {
                return new CyErr(resource.TargetNotInCatalog);
            }

            return CyErr.Ok;
        }

        protected override void AdjustMemWrite(ref uint addr, byte[] buf, ref CyForcedAccess forceWriteSize)
        {
            // Writes within this region must be 32 bits wide.
            const uint regionMin = 0x40000000;
            // The range is half-open. For example, 0x40FFFFFC falls inside it, while 0x41000000
            // does not.
            const uint regionMax = 0x41000000;

            if (addr >= regionMin && addr < regionMax)
            {
                // Make sure that a 32-bit access happens.
                buf = GetForcedWriteBytes(ref addr, buf, sizeof(UInt32));
            }
        }

        /// <summary>
        /// Retrieve the application vector table address based upon MXS40status registers.
        /// </summary>
        public override CyRsltOrErr<uint> GetVectorTableAddress()
        {
            return GetVectorTableAddress(m_apSel);
        }
        
        /// <summary>
        /// Retrieve the application vector table address based upon MXS40status registers.
        /// </summary>
        CyRsltOrErr<uint> GetVectorTableAddress(byte ap)
        {            
            // Which status register is read depends on the port. Port 0 has no CPU and returns an
            // error without touching memory.
            byte[] buf;

            switch (ap)
            {
                case AP_SYS:
                    return new CyRsltOrErr<uint>(new CyErr("GetVectorTableAddress: no CPU on AP 0"));
                case AP_PRIMARY:
                    {
                        // Primary CPU: if the register reads 0, the start of the hardware's second
                        // code-space region is used instead.
                        var result = ReadMem(0x402102B0, sizeof(UInt32), out buf, 0);
                        if (result.IsOk)
                        {
                            var addr = buf.CreateNumber();
                            if (addr == 0)
                            {
                                addr = (uint)((ICyDeviceHardware)Hardware).CodeSpace.Second.Start;
                            }

                            return new CyRsltOrErr<uint>(addr);
                        }

                        return new CyRsltOrErr<uint>(result);
                    }
                default:
                    {
                        // Ports above 1 are accepted only for Cortex-M4 processors, and their
                        // register value is returned with no zero fallback.
                        if (Processor.Type != CyDcProcessorType.CKT_CORTEX_M4)
                        {
                            return new CyRsltOrErr<uint>(new CyErr("Unsupported processor type: " + Processor.Type));
                        }

                        var result = ReadMem(0x402102C0, sizeof(UInt32), out buf, 0);
                        if (!result.IsOk)
                        {
                            return new CyRsltOrErr<uint>(result);
                        }

                        return new CyRsltOrErr<uint>(buf.CreateNumber());
                    }
            }
        }

        /// <summary>
        /// Halts the primary CPU, loads its initial stack pointer and entry point from the vector
        /// table, and lets it run. It leaves port 1 selected, so callers must switch ports
        /// afterward. An address whose upper 24 bits are all ones, such as 0xFFFFFFFF, is treated
        /// as having no table, and the CPU is resumed without loading registers.
        /// </summary>
        CyErr ResumePrimaryCpu(uint vectorTableAddr)
        {
            byte[] buf = null;

            var result = SwitchAP(AP_PRIMARY);
            
            if (result.IsOk)
            {
                result = _SetRunState(CyDeviceState.Stopped);
            }

            // make sure that BSP was read
            if (((vectorTableAddr & 0xFFFFFF00) != 0xFFFFFF00))
            {
                if (result.IsOk)
                {
                    // Under the ARM vector table layout, word 0 holds the initial stack pointer
                    // and goes into R13 (SP). Word 1 holds the reset handler and goes into R15
                    // (PC). A word that reads as zero leaves its register unchanged.
                    result = ReadMem(vectorTableAddr, 4, out buf);
                }

                if (result.IsOk && (buf.CreateNumber() != 0))
                {
                    result = WriteSingleRegister(13, buf);
                }           

                if (result.IsOk)
                {
                    result = ReadMem(vectorTableAddr + 4, 4, out buf);
                }

                if (result.IsOk && (buf.CreateNumber() != 0))
                {
                    result = WriteSingleRegister(15, buf);
                }
            }

            if (result.IsOk)
            {
                result = _SetRunState(CyDeviceState.Running);
            }

            return result;
        }

        public override bool IsEnumerated
        {
            get
            {
                return m_isEnumerated;
            }
        }

        /// <summary>
        /// Perform reset operation.
        /// </summary>
        public override CyErr PostResetInitialize()
        {
            // Port 0 has no CPU to halt, so there is nothing to do after a reset.
            if (m_apSel == AP_SYS)
            {
                return CyErr.Ok;
            }

            // We do not use the m_isConnected, as it can be set to false by other
            // commands - here we need to verify if we are physically connected
            // to the device.
            var result = Channel.PortAcquire(CyPortAcquireData.NONE);
            // On a single-core part, primaryVectorTable keeps its "Primary CPU is disabled" error.
            var singleCore = result.IsOk ? IsSingleCore() : new CyRsltOrErr<bool>(result);
            if (result.IsOk)
            {
                result = singleCore.Error;
            }

            var primaryVectorTable = new CyRsltOrErr<uint>(new CyErr("Primary CPU is disabled"));

            if (result.IsOk && !singleCore.Value)
            {
                result = (primaryVectorTable = GetVectorTableAddress(AP_PRIMARY)).Error;

                // When a secondary CPU is selected, the primary CPU is started first, and the code
                // then polls the system port until the CM4 reports power on. The poll makes 51
                // attempts 100 ms apart, about 5 s. Running out of attempts is not treated as an
                // error.
                if (m_apSel != AP_PRIMARY)
                {
                    if (result.IsOk)
                    {
                        result = ResumePrimaryCpu(primaryVectorTable.Value);
                    }
                    
                    if (result.IsOk)
                    {
                        result = SwitchAP(AP_SYS);
                    }

                    if (result.IsOk)
                    {
                        for (var cnt = 50; cnt >= 0; cnt--)
                        {
                            var primaryCpu = IsCM4Enabled();

                            if (primaryCpu.IsOk && primaryCpu.Value)
                            {
                                break;
                            }

                            System.Threading.Thread.CurrentThread.Join(100);
                        }
                    }
                }
            }
            
            // Select the debugged CPU
            if (result.IsOk)
            {
                // Every earlier step may have changed the current port, so the debugged port is
                // reselected here.
                result = SwitchAP(m_apSel);
            }                                     

            CyArmApaccCtrlStatWrdRegister pwrCtrl = null;
            CySwdPacket[] swdPackets = null;
            CyJtagPacket[] jtagPackets = null;

            if (result.IsOk)
            {
                // Writes the AP control/status word and then tries to halt. The write-and-halt
                // pair is tried up to 11 times, 10 ms apart. A failed packet send ends the loop at
                // once, while a failed halt is retried.
                pwrCtrl = ((CyArmV6mHardware)Hardware).CtrlStatWordRegister;
                swdPackets = new[] { CySwdPacket.CreateWrite(pwrCtrl.APnDP, pwrCtrl.Address, pwrCtrl.Value) };
                jtagPackets = new[] { CyArmInstrBuilder.IR_APACC, CyArmInstrBuilder.CreateCustomJtagWritePacket(pwrCtrl.Address, pwrCtrl.Value) };

                for (var i = 10; i >= 0; i--)
                {
                    if (Channel.IsTransportActive<ICySwdChannel>())
                    {
                        result = ((ICySwdChannel)Channel).SendPacket(this, swdPackets);
                    }
                    else if (Channel.IsTransportActive<ICyJtagChannel>())
                    {
                        result = ((ICyJtagChannel)Channel).SendPacket(this, jtagPackets);
                    }

                    if (result.IsNotOk)
                    {
                        break;
                    }

                    if ((result = _SetRunState(CyDeviceState.Stopped)).IsOk)
                    {
                        break;
                    }

                    System.Threading.Thread.CurrentThread.Join(10);
                }
            }

            CyRsltOrErr<uint> vectorTable;
            // The primary CPU's table was already read above. Any other port reads its own table
            // here, and a read error returns immediately.
            if (m_apSel == AP_PRIMARY)
            {
                vectorTable = primaryVectorTable;
            }
            else
            {
                vectorTable = GetVectorTableAddress();
                if (vectorTable.IsNotOk)
                {
                    return vectorTable.Error;
                }
            }

            // Same "no application" test as in ResumePrimaryCpu: an address masked with 0xFFFFFF00
            // that equals 0xFFFFFF00 is rejected.
            if (result.IsOk && ((vectorTable.Value & 0xFFFFFF00) == 0xFFFFFF00))
            {
                result = new CyErr("No valid application was found for the selected processor");
            }

            if (result.IsOk)
            {
                result = m_breakpoints.Initialize();
            }

            byte[] addr = new byte[] {};
            if (result.IsOk)
            {
                result = ReadMem(vectorTable.Value + 4, 4, out addr);
            }

            if (result.IsOk)
            {
                // Breakpoint 0 is placed on the reset handler taken from vector word 1, with bit 0
                // (the Thumb bit) cleared. For example, 0x10000401 becomes 0x10000400. The CPU
                // therefore stops there after the reset below.
                result = m_breakpoints.SetBreakpoint(0, addr.CreateNumber() & (~1u), true);
            }

            if (result.IsOk)
            {
                // Request a system reset
                WriteMem(0xE000ED0C, new byte[] { 4, 0, 250, 5 });
            }

            // The debug port is reinitialized even if an earlier step failed, and its error
            // replaces result. Its value records whether the CPU was seen halted.
            var enterDebugResult = ReinitializeDp(m_apSel);
            result = enterDebugResult.Error;

            if (result.IsOk)
            {
                result = _SetRunState(CyDeviceState.Stopped);
            }

            if (result.IsOk)
            {
                // After the halt, the temporary reset breakpoint is cleared.
                m_breakpoints.SetBreakpoint(0, 0, false);
            }

            if (result.IsOk && !enterDebugResult.Value)
            {
                result = new CyErr("The processor failed to enter the debug state. Ensure that the selected processor is enabled.");
            }

            return result;
        }

        /// <summary>
        /// Reports whether the CM4 is powered on. That requires the low two bits of byte 0 to be 3
        /// in the power-control register and 0 in the status register. For example, control 0x07
        /// gives 0x07 &amp; 3 = 3, which passes, and status 0x01 gives 1, which fails.
        /// </summary>
        CyRsltOrErr<bool> IsCM4Enabled()
        {
            const UInt32 CPUSS_CM4_PWR_CTL   = 0x40210080;
            const UInt32 CPUSS_CM4_STATUS    = 0x40210088;
            const UInt32 STATUS_PWR_MASK     = 0x00000003;
            const UInt32 STATUS_PWR_MASK_VAL = 0x00000003;
            const UInt32 STATUS_PWR_ON_VAL   = 0x00000000;

            byte[] dataCPUSS_CM4_PWR_CTL;
            var result = ReadMem(CPUSS_CM4_PWR_CTL, sizeof(UInt32), out dataCPUSS_CM4_PWR_CTL, 4);
            if (result.IsNotOk)
            {
                return new CyRsltOrErr<bool>(result);
            }
            
            byte[] dataCPUSS_CM4_STATUS;
            result = ReadMem(CPUSS_CM4_STATUS, sizeof(UInt32), out dataCPUSS_CM4_STATUS, 4);
            if (result.IsNotOk)
            {
                return new CyRsltOrErr<bool>(result);
            }

            return new CyRsltOrErr<bool>(((dataCPUSS_CM4_PWR_CTL[0] & STATUS_PWR_MASK) == STATUS_PWR_MASK_VAL) &&
                                         ((dataCPUSS_CM4_STATUS[0] & STATUS_PWR_MASK) == STATUS_PWR_ON_VAL));
        }

        public CyRsltOrErr<bool> IsSingleCore()
        {
            const UInt32 SFLASH_SINGLE_CORE_REG = 0x16000008; // byte 3 - nonzero on single-core parts

            byte[] data;
            var result = ReadMem(SFLASH_SINGLE_CORE_REG, sizeof(UInt32), out data);
            // Byte index 3 of the read buffer decides the result: any nonzero value means
            // single-core.
            return !result.IsNotOk ? new CyRsltOrErr<bool>(data[3] != 0) : new CyRsltOrErr<bool>(result);
        }

        /// <summary>
        /// Retrieves the state of the halted dp bit value.
        /// </summary>
        CyRsltOrErr<bool> ReinitializeDp(byte ap)
        {
            var armHardware = (CyArmV6mHardware)Hardware;

            // Get some registers so we can use them.
            var apCtrlReg = armHardware.CtrlStatWordRegister;
            var dpCtrlReg = armHardware.CtrlStatRegister;
            var apSelReg = armHardware.ApaccSelectRegister;

            var result = CyErr.Ok;
            var success = false;

            // Set the CPU and reset the DP AP regs.
            apSelReg.Reset();
            // Select and control registers are reset before the port and power-request bits are
            // set, so no stale field values are sent.
            apSelReg.ApSelect = ap;

            // Reset the DP registers.

            dpCtrlReg.Reset();
            dpCtrlReg.DbgPowerReq = true;
            dpCtrlReg.SysPowerReq = true;

            if (Channel.IsTransportActive<ICyJtagChannel>())
            {
                // The JTAG channel can also handle sticky error clearing if specified in this register
                dpCtrlReg.StickyError = true;
                dpCtrlReg.StickyOverRun = true;
            }
            else if (Channel.IsTransportActive<ICySwdChannel>())
            {
                //Attempt to recover the connection if any unexpected issue happens.
                //SWD connection may require retries after previous power cycle is done.
                for (var cnt = 10; cnt >= 0; cnt--)
                {
                    // The SWJ sequence is retried up to 11 times, 100 ms apart, because the link
                    // may need time to recover after a power cycle.
                    if ((result = ((ICySwdChannel)Channel).SendSwjSequence()).IsOk)
                    {
                        break;
                    }

                    System.Threading.Thread.CurrentThread.Join(100);
                }
            }
            // The register writes are re-sent and the halt state rechecked up to 51 times, 100 ms
            // apart. A send error or an unsupported transport stops the loop immediately.
            for (var cnt = 50; cnt >= 0; cnt--)
            {
                if (Channel.IsTransportActive<ICySwdChannel>())
                {
                    CySwdPacket[] packets =
                    {
                        CySwdPacket.CreateRead(false, CyArmV6mHardware.DpIdrRegNum, new byte[0], 0, 0x04),
                        CySwdPacket.CreateWrite(false, CyArmV6mHardware.DpAbortRegNum, new byte[] {0x1F, 0, 0, 0}),
                        CySwdPacket.CreateWrite(false, CyArmV6mHardware.DpCtrlStatRegNum, dpCtrlReg.Value),
                        CySwdPacket.CreateWrite(false, CyArmV6mHardware.DpSelectRegNum, apSelReg.Value), 
                        
                        CySwdPacket.CreateWrite(apCtrlReg.APnDP, apCtrlReg.Address, apCtrlReg.Value)
                    };

                    if ((result = ((ICySwdChannel)Channel).SendPacket(this, packets)).IsNotOk)
                    {
                        break;
                    }
                }
                else if (Channel.IsTransportActive<ICyJtagChannel>())
                {
                    var packets = new[] {
                                      CyArmInstrBuilder.IR_DPACC,     
                                      CyArmInstrBuilder.CreateCustomJtagReadPacket(CyArmV6mHardware.DpIdrRegNum),   // First one returns IDCODE, gets serialized out in next.
                                      CyArmInstrBuilder.CreateCustomJtagWritePacket(CyArmV6mHardware.DpCtrlStatRegNum, dpCtrlReg.Value),
                                      CyArmInstrBuilder.CreateCustomJtagWritePacket(CyArmV6mHardware.DpSelectRegNum, apSelReg.Value),
                                                
                                      CyArmInstrBuilder.IR_APACC,
                                      CyArmInstrBuilder.CreateCustomJtagWritePacket(apCtrlReg.Address, apCtrlReg.Value),
                                  };

                    if ((result = ((ICyJtagChannel)Channel).SendPacket(this, packets)).IsNotOk)
                    {
                        break;
                    }
                }
                else
                {
                    result = new CyErr("Unsupported protocol for " + Channel.Name);
                    break;
                }

                // An error while reading the halt state ends the loop on the next check, because
                // result is no longer Ok.
                var isHaltedRes = IsHalted;
                if (result.IsOk)
                {
                    result = isHaltedRes.Error;
                }
                if (result.IsOk && isHaltedRes.Value)
                {
                    success = true;
                    break;
                }

                System.Threading.Thread.CurrentThread.Join(100);
            }
            
            if (!result.IsOk)
            {
                return new CyRsltOrErr<bool>(result);
            }

            return new CyRsltOrErr<bool>(success);
        }
        #endregion
    }
}
