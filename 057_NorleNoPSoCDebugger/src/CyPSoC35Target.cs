using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Debugger.Cache;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Transport;
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace NorleNo.PSoC.Debugger
{
    public abstract class CyPSoC35Target : CyDebuggableTarget, ICyJtagTarget, ICySwvTarget, ICySwdTarget
    {
        #region Constructor
        protected readonly object m_lock = new object();

        protected CyPSoC35Target([NotNull] ICyTransportChannel channel, int jtagIdx, uint siliconID, uint galdeniaSiliconID, ICyPSoC35Hardware hardware)
            : base(channel, siliconID, galdeniaSiliconID, hardware)
        {
            m_jtagIndex = jtagIdx;
        }

        protected CyPSoC35Target([NotNull] ICyUsableTarget other, ICyPSoC35Hardware hardware)
            : this(((ICyTransportTarget)other).Channel, -1, ((ICyTransportTarget)other).SiliconID, ((ICyTransportTarget)other).SiliconID, hardware)
        {
            ICyJtagTarget jtag = other as ICyJtagTarget;
            // The JTAG chain index is copied only when the other target is a JTAG target;
            // otherwise it stays -1.
            m_jtagIndex = jtag != null ? jtag.Index : -1;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Hardware, cast to CyPSoC35Hardware.
        /// </summary>
        protected ICyPSoC35Hardware Hardware
        {
            get { return (ICyPSoC35Hardware)base.Hardware; }
        }

        /// <summary>
        /// Whether or not the target is running, or null if an error.
        /// </summary>
        /// <value>True if device is running, false if not.</value>
        public override CyRsltOrErr<bool> IsRunning
        {
            get
            {
                CyRsltOrErr<bool> isRunning = base.IsRunning;

                // Each time the target is seen stopped, the CORD enable bits are set again, but
                // only when the part supports it and the setting asks for it. An error from that
                // write is ignored, and the running state is returned unchanged.
                if (isRunning.IsOk && !isRunning.Value && SupportsCord && GeneralSettings.DisableClearOnRead)
                {
                    ICyPSoC35Hardware hardware = Hardware;

                    ReadModifyWriteMem(hardware.DebugEnabledRegister.Address, hardware.CordEnable, true);
                }

                return isRunning;
            }
        }
        #endregion

        #region Target Functions

        #region Revision

        /// <summary>
        /// Gets the silicon revision.
        /// </summary>
        /// <param name="revision"></param>
        /// <returns></returns>
        public override CyErr GetSiliconRevision(out CyDcSiliconRev revision)
        {
            CyErr err = CyErr.Ok;

            // The revision is read from the device only once. After that, the stored value is
            // returned without any device access.
            if (SiliconRevision == CyDcSiliconRev.Unknown)
            {
                // With no open handle, the channel is acquired for this call and the method
                // recurses. The recursive call fills SiliconRevision; its own out value is
                // discarded and the stored one is returned below.
                if (Handle == -1)
                {
                    err = Channel.Acquire(this);
                    if (err.IsOk)
                    {
                        CyDcSiliconRev rev;
                        err = GetSiliconRevision(out rev);
                        Channel.Unacquire(this);
                    }
                }
                else
                {
                    // The device must be halted to read the revision register. The prior halt
                    // state is remembered so that a target that was running is resumed afterwards.
                    CyRsltOrErr<bool> haltRes = IsHalted;

                    err = haltRes.Error;
                    if (err.IsOk)
                        err = SetRunState(CyDeviceState.Halted);

                    if (err.IsOk)
                    {
                        if (DebugEnabled)
                        {
                            byte[] temp;

                            CyRegister reg = Hardware.SiliconRevisionRegister;
                            err = ReadMem(reg.Address, reg.Size, out temp);

                            ICyDcCatalog catalog = CyDcPlugin.GetAppPlugin().DeviceCatalog;

                            if (err.IsOk)
                            {
                                int siliconRevValue = (int)CyDebugUtil.CreateNumber(temp);

                                ICyDcDevice dev = catalog.GetDevice(GaldeniaSiliconID);

                                // The raw register value is mapped to a revision through the
                                // device catalog entry for GaldeniaSiliconID. A value with no
                                // mapping leaves the revision Unknown and reports an error naming
                                // the value.
                                SiliconRevision = dev.HardwareDie.GetReverseSiliconRevMapping(siliconRevValue);

                                if (SiliconRevision == CyDcSiliconRev.Unknown)
                                {
                                    string s = CyApp.GetCurrentApp().AppProductName;
                                    err = new CyErr(string.Format(resource.TargetErrorRev, siliconRevValue, s));
                                }
                                else
                                {
                                    // Didn't modify any return params
                                    catalog.LookupDeviceDisplayName(GaldeniaSiliconID, SiliconRevision, false);
                                }
                            }
                        }
                        else
                        {
                            err = new CyErr(resource.TargetErrorDebugEnable);
                        }

                        // Resuming is attempted whether or not the revision read succeeded. Its
                        // error is ignored so the read's error is what gets reported.
                        if (!haltRes.Value)
                            // restore the status
                            SetRunState(CyDeviceState.Running);
                    }
                    else
                    {
                        err = new CyErr(resource.TargetErrorHalt);
                    }
                }
            }

            revision = SiliconRevision;

            return err;
        }
        #endregion

        #region Memory Read/Write
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private string FormatMem(byte[] buf, int len)
        {
            StringBuilder sb = new StringBuilder();
            if (len == 1)
            {
                sb.AppendFormat("0x{0:X2}", buf[0]);
            }
            else if (len == 4)
            {
                // A 4-byte value is printed most significant byte first. Bytes 0x78,0x56,0x34,0x12
                // print as 0x12345678.
                sb.AppendFormat("0x{0:X2}{1:X2}{2:X2}{3:X2}", buf[3], buf[2], buf[1], buf[0]);
            }
            else
            {
                sb.Append('{');
                // At most 32 bytes are listed; a longer buffer ends with ", ...".
                for (int i = 0; i < Math.Min(len, 32); i++)
                {
                    if (i != 0)
                    {
                        sb.Append(",");
                    }
                    sb.AppendFormat("0x{0:X2}", buf[i]);
                }
                if (len > 32)
                {
                    sb.Append(", ...");
                }
                sb.Append('}');
            }

            return sb.ToString();
        }

        /// <summary>
        /// Read memory
        /// </summary>
        /// <param name="readAddr">Start address to read</param>
        /// <param name="readLen">Length of memory read, in bytes</param>
        /// <param name="buf">Data read</param>
        /// <returns>Whether or not the device is actually halted, or an error has occurred.</returns>
        /// <seealso cref="IsHalted"/>
        /// <seealso cref="ReadMemUncached"/>
        public override CyErr ReadMem(uint readAddr, uint readLen, out byte[] buf, int accessSize = 0)
        {
            CyErr err;

            // A zero-length read returns an empty buffer without touching the device. This also
            // keeps readAddr + readLen - 1 below from wrapping.
            if (readLen == 0)
            {
                buf = new byte[0];
                return CyErr.Ok;
            }

            // Only ranges the derived class reports as cacheable go through the cache. Everything
            // else is read from the device every time, so registers with side effects on read are
            // not served stale.
            if (IsCacheable(readAddr, (int)readLen))
            {
                // check the cache
                buf = new byte[readLen];

                bool found;
                // The cache is probed under the lock, but the device read below runs outside it. A
                // concurrent InvalidateCache can therefore clear the cache between the probe and
                // the fill.
                lock (m_lock)
                {
                    found = m_memoryCache.TryGetData(readAddr, (int)readLen, buf);
                }

                if (found)
                {
                    err = CyErr.Ok;
                }
                else
                {
                    ulong addrStart;
                    ulong addrEnd;

                    lock (m_lock)
                    {
                        addrStart = m_memoryCache.GetCacheLineStart(readAddr);
                        // The fetch is widened to whole cache lines: from the line holding the
                        // first byte to the end of the line holding the last byte. With 256-byte
                        // lines, a 4-byte read at 0x1FE spans two lines, so 512 bytes are fetched
                        // from 0x100 and the caller's slice starts at offset 0xFE.
                        addrEnd = m_memoryCache.GetCacheLineStart(readAddr + readLen - 1) + 256;
                    }

                    uint readLength = (uint)(addrEnd - addrStart);

                    byte[] data;
                    err = ReadMemUncached((uint)addrStart, readLength, out data);
                    if (err.IsOk)
                    {
                        lock (m_lock)
                        {
                            // The whole widened block is stored so later reads anywhere in these
                            // lines hit the cache. The cache is only touched under m_lock, so
                            // fills and invalidations from other threads do not interleave.
                            m_memoryCache.SetData(addrStart, data);
                        }

                        // The offset is the requested address minus the line start. It is computed
                        // in long so that uint subtraction cannot wrap.
                        Array.Copy(data, readAddr - (long)addrStart, buf, 0, readLen);
                    }
                }
            }
            else
            {
                err = ReadMemUncached(readAddr, readLen, out buf);
            }

            return err;
        }

        internal CyErr ReadMemUncached(uint addr, uint len, out byte[] buf)
        {
            CyErr err;

            if (Channel.IsTransportActive<ICyJtagChannel>())
            {
                IEnumerable<CyJtagPacket> instrs = MemoryRead_Jtag(addr, len);

                err = ((ICyJtagChannel)Channel).SendPacket(this, instrs);
                if (err.IsOk)
                    err = CyArmInstrBuilder.GetData(err, instrs, out buf);
                else
                    buf = new byte[len];
            }
            else if (Channel.IsTransportActive<ICySwdChannel>())
            {

                IEnumerable<CySwdPacket> instrs = MemoryRead_Swd(addr, len, ((ICySwdChannel)Channel).RequiresCmsisDapWorkaround);
                //Send Both instructions together
                err = ((ICySwdChannel)Channel).SendPacket(this, instrs);
                if (err.IsOk)
                    err = CyArmInstrBuilder.GetData(err, instrs, out buf);
                else
                    buf = new byte[len];
            }
            else
            {
                err = InvalidMode(out buf);
            }

            // normalize the transport error
            if (!err.IsOk)
            {
                // Any failure is rewrapped as a memory-read error naming the start address and
                // start plus length.
                err = new CyErr(cytransporterror.ErrorMemRead, err.Message, addr, (addr + len));
            }

            return err;
        }


        public override CyErr WriteMem(uint writeAddr, byte[] writeBuf, int accessSize = 0)
        {
            // The cache is cleared before any write, even one that is then refused. This stops
            // later reads from returning bytes the device no longer holds.
            InvalidateCache();

            // Don't let user clobber flash code.
            if (writeAddr >= Hardware.CodeSpace.First.HardwareAddress + Hardware.CodeSpace.Second.Start &&
                writeAddr <= Hardware.CodeSpace.First.HardwareAddress + Hardware.CodeSpace.Second.Size)
            {
                string s = string.Format(resource.TargetErrorAddress, writeAddr);
                return new CyErr(s);
            }

            CyErr err;

            if (Channel.IsTransportActive<ICyJtagChannel>())
            {
                IEnumerable<CyJtagPacket> instrs = MemoryWrite_Jtag(writeAddr, writeBuf);
                err = ((ICyJtagChannel)Channel).SendPacket(this, instrs);
            }
            else if (Channel.IsTransportActive<ICySwdChannel>())
            {
                IEnumerable<CySwdPacket> instrs = MemoryWrite_Swd(writeAddr, writeBuf);
                //Send Both instructions together
                err = ((ICySwdChannel)Channel).SendPacket(this, instrs);
                // On SWD, a successful send is not enough; each packet's own status is checked as
                // well.
                if (err.IsOk)
                    err = CySwdPacket.CheckError(instrs);
            }
            else
            {
                err = InvalidMode(out writeBuf);
            }

            // normalize the transport error
            if (err.IsNotOk)
            {
                // Transport errors are rewrapped as a memory-write error carrying the address
                // range. The end is writeAddr plus the buffer length, so for 4 bytes at 0x100 the
                // range is 0x100 to 0x104.
                err = new CyErr(cytransporterror.ErrorMemWrite, err.Message, writeAddr, (writeAddr + writeBuf.Length));
            }
            return err;
        }
        #endregion //Memory Read/Write

        #region Register Read/Write

        public override CyErr ReadSingleRegister(uint regNum, out byte[] buf)
        {
            CyErr err = CyErr.Ok;

            buf = new byte[0];

            // Check bounds
            if (regNum < Hardware.GeneralRegisters.Length)
            {
                if (Channel.IsTransportActive<ICyJtagChannel>())
                {
                    IEnumerable<CyJtagPacket> instrs = RegisterRead_Jtag((Byte)regNum);
                    err = ((ICyJtagChannel)Channel).SendPacket(this, instrs);
                    // The JTAG path passes the send result into GetData, which receives err so a
                    // failed send can propagate.
                    err = CyArmInstrBuilder.GetData(err, instrs, out buf);
                }
                else if (Channel.IsTransportActive<ICySwdChannel>())
                {
                    IEnumerable<CySwdPacket> instrs = RegisterRead_Swd((Byte)regNum, ((ICySwdChannel)Channel).RequiresCmsisDapWorkaround);
                    //Send Both instructions together
                    err = ((ICySwdChannel)Channel).SendPacket(this, instrs);
                    if (err.IsOk)
                        err = CyArmInstrBuilder.GetData(err, instrs, out buf);
                }
                else
                {
                    err = InvalidMode(out buf);
                }
                // The transport delivers register bytes opposite to host order, so little-endian
                // targets get them reversed. This also runs when the read failed, on whatever
                // buffer was returned.
                if (Endian == GarbeRiaEncoding.LittleEndian)
                {
                    Array.Reverse(buf);
                }
            }
            else
            {
                // A register number outside GeneralRegisters fails with the valid range 0 to
                // Length-1 before anything is sent.
                err = new CyErr(cytransporterror.ErrorRegNumber, regNum, 0, Hardware.GeneralRegisters.Length - 1);
            }

            // normalize the transport error
            if (err.IsNotOk)
            {
                err = new CyErr(cytransporterror.ErrorRegRead, err.Message, regNum);
            }

            return err;
        }

        public override CyErr WriteSingleRegister(uint regNum, byte[] buf)
        {
            InvalidateCache();

            CyErr err = CyErr.Ok;

            // Check bounds
            if (regNum < Hardware.GeneralRegisters.Length)
            {
                CyRegister reg = Hardware.GeneralRegisters[regNum];
                // The buffer must be exactly the register's size. The buffer is reversed in place
                // for little-endian targets, so the caller's array is changed.
                if (reg.Size == buf.Length)
                {
                    if (Endian == GarbeRiaEncoding.LittleEndian)
                    {
                        // In-place reversal means the caller's buffer holds transport order after
                        // this call returns.
                        Array.Reverse(buf);
                    }
                    if (Channel.IsTransportActive<ICyJtagChannel>())
                    {
                        IEnumerable<CyJtagPacket> instrs = RegisterWrite_Jtag((Byte)regNum, buf);
                        err = ((ICyJtagChannel)Channel).SendPacket(this, instrs);
                    }
                    else if (Channel.IsTransportActive<ICySwdChannel>())
                    {
                        IEnumerable<CySwdPacket> instrs = RegisterWrite_Swd((Byte)regNum, buf);
                        //Send Both instructions together
                        err = ((ICySwdChannel)Channel).SendPacket(this, instrs);
                        if (err.IsOk)
                            err = CySwdPacket.CheckError(instrs);
                    }
                    else
                    {
                        err = InvalidMode(out buf);
                    }
                }
                else
                {
                    err = new CyErr(cytransporterror.ErrorDataLength, reg.Size, buf.Length);
                }
            }
            else
            {
                err = new CyErr(cytransporterror.ErrorRegNumber, regNum, 0, Hardware.GeneralRegisters.Length - 1);
            }

            // normalize the transport error
            if (err.IsNotOk)
            {
                err = new CyErr(cytransporterror.ErrorRegWrite, err.Message, regNum);
            }

            return err;
        }

        /// <summary>
        /// Read all scannable registers of a device
        /// </summary>
        /// <param name="buf">
        /// Value read from registers - in sequence of Name, PC, LR, SP,
        /// in byte array. Each register is from LSB (first element
        /// of a sub-array) to MSB.
        /// </param>
        /// <returns>Error indicates the failure of operation</returns>
        public override CyErr ReadAllRegisters(out byte[] buf)
        {
            CyErr err;
            CyRegister[] registers = Hardware.GeneralRegisters;

            if (Channel.IsTransportActive<ICyJtagChannel>())
            {
                CyVector<CyJtagPacket> instrs = new CyVector<CyJtagPacket>();

                // Add all the register operations into one long vector
                for (int i = 0; i < registers.Length; i++)
                {
                    instrs.AddRange(RegisterRead_Jtag((byte)i));
                }

                // I know I should be breaking it up, but we had to work around the transport packet size
                err = ((ICyJtagChannel)Channel).SendPacket(this, instrs);

                err = CyArmInstrBuilder.GetData(err, instrs, out buf);
            }
            else if (Channel.IsTransportActive<ICySwdChannel>())
            {
                CyVector<CySwdPacket> instrs = new CyVector<CySwdPacket>();

                // Add all the register operations into one long vector
                for (int i = 0; i < registers.Length; i++)
                {
                    instrs.AddRange(RegisterRead_Swd((byte)i, ((ICySwdChannel)Channel).RequiresCmsisDapWorkaround));
                }

                // I know I should be breaking it up, but we had to work around the transport packet size
                err = ((ICySwdChannel)Channel).SendPacket(this, instrs);
                if (err.IsOk)
                    err = CyArmInstrBuilder.GetData(err, instrs, out buf);
                else
                    buf = new byte[0];
            }
            else
            {
                err = InvalidMode(out buf);
            }

            // Fix the endianness
            if (err.IsOk && Endian == GarbeRiaEncoding.LittleEndian)
            {
                int offset = 0;
                foreach (CyRegister regInfo in registers)
                {
                    byte[] temp = new byte[regInfo.Size];
                    Array.Copy(buf, offset, temp, 0, temp.Length);
                    Array.Reverse(buf, offset, (int)regInfo.Size);
                    offset += (int)regInfo.Size;
                }
            }

            if (err.IsNotOk)
            {
                err = new CyErr(cytransporterror.ErrorRegReadAll, err.Message);
            }

            return err;
        }

        /// <summary>
        /// Write values into all scannable registers of a device
        /// </summary>
        /// <param name="writeBuf">Input buffer
        /// Value of all register to be written - in sequence of Name, PC, LR, SP,
        /// in byte array. Each register is from LSB (first element
        /// of a sub-array) to MSB.
        /// </param>
        /// <returns>Error indicates the failure of operation</returns>
        public override CyErr WriteAllRegisters(byte[] writeBuf)
        {
            InvalidateCache();

            CyErr err;
            CyRegister[] registers = Hardware.GeneralRegisters;
            //Edianness fix

            if (Endian == GarbeRiaEncoding.LittleEndian)
            {
                // Each register's slice of the caller's buffer is reversed in place before
                // sending. writeBuf is left in transport order and must be at least the sum of all
                // register sizes.
                int val = 0;
                for (int i = 0; i < registers.Length; i++)
                {
                    Array.Reverse(writeBuf, val, (int)registers[i].Size);
                    val = val + (int)registers[i].Size;
                }
            }
            if (Channel.IsTransportActive<ICyJtagChannel>())
            {
                CyVector<CyJtagPacket> instrs = new CyVector<CyJtagPacket>();
                int size = 0;
                // Add all the register operations into one long vector
                for (int i = 0; i < registers.Length; i++)
                {
                    int regSize = (int)registers[i].Size;
                    byte[] buf = new byte[regSize];
                    Array.Copy(writeBuf, size, buf, 0, regSize);
                    size = size + regSize;
                    // All register writes MUST WRITE through the ARM abort register.
                    instrs.AddRange(RegisterWrite_Jtag((Byte)i, buf));
                }
                // I know I should be breaking it up, but we had to work around the transport packet size
                err = ((ICyJtagChannel)Channel).SendPacket(this, instrs);
            }
            else if (Channel.IsTransportActive<ICySwdChannel>())
            {
                CyVector<CySwdPacket> instrs = new CyVector<CySwdPacket>();
                int size = 0;
                // Add all the register operations into one long vector
                for (int i = 0; i < registers.Length; i++)
                {
                    int regSize = (int)registers[i].Size;
                    byte[] buf = new byte[regSize];
                    Array.Copy(writeBuf, size, buf, 0, regSize);
                    size = size + regSize;
                    // All register writes MUST WRITE through the ARM abort register.
                    instrs.AddRange(RegisterWrite_Swd((Byte)i, buf));
                }

                err = ((ICySwdChannel)Channel).SendPacket(this, instrs);
                if (err.IsOk)
                    err = CySwdPacket.CheckError(instrs);
            }
            else
            {
                err = InvalidMode();
            }

            if (err.IsNotOk)
            {
                err = new CyErr(cytransporterror.ErrorRegWriteAll, err.Message);
            }

            return err;
        }
        #endregion //Register Read/Write

        #endregion

        /// <summary>
        /// Derived parts decide which address ranges may be served from the cache.
        /// </summary>
        public abstract bool IsCacheable(uint address, int len);

        public abstract CyErr SoftReset();

        #region ICyJtagTarget Members

        //For the cortex M3 device only
        public int InstrRegisterSize
        {
            get { return IR_SIZE; }
        }

        /// <summary>
        /// Index number. Only type = jtag needed.
        /// </summary>
        public int Index
        {
            get { return m_jtagIndex; }
        }

        /// <summary>
        /// The Cortex-M JTAG instruction register is 4 bits long.
        /// </summary>
        private const int IR_SIZE = 4; //The IR is 4-bits for the Cortex M3


        private readonly int m_jtagIndex = -1;

        #endregion //ICyJtagTarget Members

        #region ICySwvTarget Members

        protected virtual bool DebugEnabled
        {
            get
            {
                byte[] debugEnVal;
                CyRegister debugReg = Hardware.DebugEnabledRegister;

                CyErr err = ReadMem(debugReg.Address, debugReg.Size, out debugEnVal);

                if (err.IsOk && IsValidDebugEnable(debugEnVal))
                {
                    return true;
                }

                // lets be extra carefull here, not all devices (TMA4s for example) have
                // a strobe register separate from the CPUSS_DBG_TRIG_REG. If we get an intrrupt
                // garbage in, it might make it look like debugging isn't enabled when it might really
                // already be. Lets check the strobe bit when debugging doesn't appear to be enabled
                // to see if it changed (an infinite loop that could conceivably grab an interrupt is
                // 2 instructions, need 5 before we'd save anything)
                byte[] activeVal;
                // The second read is two bytes past the enable register and is compared with the
                // enable value. Equal bytes are taken to mean the strobe did not change.
                err = ReadMem(debugReg.Address + 2, debugReg.Size, out activeVal);

                if (!err.IsOk || (debugEnVal[0] == activeVal[0]))
                {
                    // read failed or active == enabled
                    return false;
                }

                // check if the active bit is set.
                return (activeVal[0] & 0x02) > 0;
            }
        }

        #endregion

        protected override CyRsltOrErr<bool> IsHalted
        {
            get
            {
                ICyDebugControlRegister control = Hardware.DebugControlRegister;
                byte[] data;

                // The read length is the length of the control register's value buffer. The parsed
                // Halt flag decides the result, and a read error is returned instead of a value.
                CyErr err = ReadMem(control.Address, (uint)control.Value.Length, out data);
                if (err.IsOk)
                {
                    control.ParseValue(data);
                    return new CyRsltOrErr<bool>(control.Halt);
                }
                return new CyRsltOrErr<bool>(err);
            }
        }

        protected CyErr UpdateCord(CyDeviceState state)
        {
            CyErr err = CyErr.Ok;

            // CORD enable bits are cleared only when moving to Running or Stopped, and only if the
            // part supports it and the setting is on.
            if ((state == CyDeviceState.Running) || (state == CyDeviceState.Stopped))
            {
                // only valid to set this on debug exit, and even then only on debugger open
                if (SupportsCord && GeneralSettings.DisableClearOnRead)
                {
                    ICyPSoC35Hardware hardware = Hardware;

                    err = ReadModifyWriteMem(hardware.DebugEnabledRegister.Address, hardware.CordEnable, false);
                }
            }

            return err;
        }

        /// <summary>
        ///     This function Reads the start address into memory perform ORing with enable bits to set Class Of Real-time Debug
        ///     watchpoints as by this indruction it is only possible to enable debug watchpoints, but to clear it we need to make the
        ///     device run and reset
        ///     This function extracts the register values into memory perform ANDing with enable bits to reset Class Of Real-time
        ///     Debug watchpoints.
        /// </summary>
        /// <param name="addr"> The address</param>
        /// <param name="buf">The buffer</param>
        /// <param name="enableNdisable">True if we want to Enable or else false for disable clear on read</param>
        private CyErr ReadModifyWriteMem(uint addr, byte[] buf, bool enableNdisable)
        {
            byte[] data;
            CyErr err = ReadMem(addr, (uint)buf.Length, out data);
            if (err.IsOk)
            {
                for (int i = 0; i < buf.Length; i++)
                {
                    // Every byte is ORed with, or masked by, buf[0] only. The mask is taken from
                    // the first byte of buf for all bytes, and buf's length sets how many bytes
                    // are read and written back.
                    data[i] = enableNdisable ? (byte)(data[i] | buf[0]) : (byte)(data[i] & (~buf[0]));
                }

                // Writing back goes through WriteMem, which clears the cache and refuses
                // code-space addresses.
                err = WriteMem(addr, data);
            }
            return err;
        }

        protected abstract bool IsValidDebugEnable(byte[] data);

        #region Cache

        private CyRangeCache m_memoryCache = new CyRangeCache();

        /// <summary>
        /// Invalidate things in the cache that are stale. (Bust the cache)
        /// </summary>
        public override void InvalidateCache()
        {
            // The cache is cleared under the same lock as the cache reads and fills.
            lock (m_lock)
            {
                m_memoryCache.Clear();
            }

            base.InvalidateCache();
        }
        #endregion

        #region Scan Functions

        protected abstract IEnumerable<CyJtagPacket> MemoryRead_Jtag(uint addr, uint len);

        protected abstract IEnumerable<CySwdPacket> MemoryRead_Swd(uint addr, uint len, bool cmsisDap);

        protected abstract IEnumerable<CyJtagPacket> MemoryWrite_Jtag(uint addr, byte[] buf);

        protected abstract IEnumerable<CySwdPacket> MemoryWrite_Swd(uint addr, byte[] buf);

        protected abstract IEnumerable<CyJtagPacket> RegisterRead_Jtag(byte reg);

        protected abstract IEnumerable<CySwdPacket> RegisterRead_Swd(byte reg, bool cmsisDap);

        protected abstract IEnumerable<CyJtagPacket> RegisterWrite_Jtag(byte reg, byte[] buf);

        protected abstract IEnumerable<CySwdPacket> RegisterWrite_Swd(byte reg, byte[] buf);

        #endregion //Scan Functions
    }
}
