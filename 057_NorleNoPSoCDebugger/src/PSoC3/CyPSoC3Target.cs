/*
 * Drives a PSoC 3 device through the debug transport, treating its registers, breakpoint slots and
 * watchpoint slot as memory addresses reached through the inherited read and write routines.
 * ReadAllRegisters fills a per-address byte cache that ReadSingleRegister and ReadMem check before
 * going to the device; InvalidateCache and most WriteMem calls empty it. ReadMem and WriteMem turn
 * addresses in the two bit-addressable ranges into one-byte accesses plus a bit index, and writes
 * there are read-modify-write. Breakpoint insertion and removal write encoded words to fixed slot
 * registers, and GetHaltReason compares set watchpoints with addresses held in three registers.
 */
using System;
using System.Collections.Generic;

namespace NorleNo.PSoC.Debugger.PSoC3
{
	public class CyPSoC3Target : CyPSoC35Target, NorleNo.Common.Debugger.Extensions.Debugger.ICySleepModeDebuggableTarget
	{
		/// <summary>
		/// The mask indicating access enabled on the breakpoint, moved for bit fields.
		/// </summary>
		private const uint BREAK_ENABLE = 0x00010000;

		/// <summary>
		/// For code-based hardware breakpoints, the address mask.  BREAK_ENABLE is
		/// excluded.  Only bits 0-7 are writable on some devices whereas on others
		/// all 16 bits are writable.  Bits clear to 0 on reset.
		/// </summary>
		private const uint CODE_ADDRESS_MASK = 0x0000FFFF;

		/// <summary>
		/// The number of bits that the addresses need to be shifted right.
		/// </summary>
		private const uint WORD_ALIGN = 1;

		/// <summary>
		/// Mask of the watchpoint to watch for reads.
		/// </summary>
		private const uint WATCH_READ = 1 << 24;

		/// <summary>
		/// Mask of the watchpoint to watch for writes.
		/// </summary>
		private const uint WATCH_WRITE = 1 << 25;

		/// <summary>
		/// Mask of the watchpoint to watch for reads/writes.
		/// </summary>
		private const uint WATCH_ACCESS = (1 << 24) | (1 << 25);

		public override int NumBreakpoints
		{
			get { return BreakpointRegisters.Length; }
		}

		public override int NumWatchpoints
		{
			get { return WatchpointRegisters.Length; }
		}

		public CyPSoC3Target(NorleNo.Common.Transport.ICyTransportChannel channel, int jtagIdx, uint siliconID)
			: base(channel, jtagIdx, siliconID, siliconID, new CyPSoC3Hardware())
		{
			m_cache = new NorleNo.Common.Base.CyDictionary<uint, byte[]>();
		}

		protected override bool SupportsCord
		{
			get { return true; }
		}

		#region ICySleepModeDebuggableTarget Members

		/// <summary>
		/// Reads the power-mode control register and parses it into the shared register object. A
		/// core that is sleeping but still in transition is pushed through TransitionToSleepMode
		/// before the flag is returned. If the read fails, the object keeps what it last parsed, so
		/// the answer reflects the earlier read.
		/// </summary>
		public bool IsSleeping
		{
			get
			{
				byte[] buf = null;
				NorleNo.Common.Base.CyErr result = NorleNo.Common.Base.CyErr.Ok;
				CyPSoC3Hardware hw = (CyPSoC3Hardware)Hardware;
				NorleNo.Common.Debugger.ARM.ICyPowerModeControlRegister reg = hw.PowerModeControlRegister;
				if( reg != null )
				{
					result = ReadMem( reg.Address, reg.Size, out buf );
				}
				if( result.IsOk )
				{
					reg.Parse( buf );
				}
				if( reg.IsSleeping && reg.IsTransitioning )
				{
					TransitionToSleepMode();
				}
				return reg.IsSleeping;
			}
		}

		/// <summary>
		/// Accepts exactly one byte with bit 0 set and bits 5 to 7 clear; bits 1 to 4 are ignored.
		/// For example 0x01 and 0x1F pass, while 0x21 and 0x00 fail.
		/// </summary>
		protected override bool IsValidDebugEnable(byte[] data)
		{
			return data.Length == 1 && (data[0] & 0xE1) == 0x01;
		}

		/// <summary>
		/// Writes the whole register twice, first with Halt set and then, after the wait, with Halt
		/// cleared. If the first write fails, the second is skipped and Halt stays set in the
		/// register object.
		/// </summary>
		public void TransitionToSleepMode()
		{
			NorleNo.Common.Base.CyErr result = NorleNo.Common.Base.CyErr.Ok;
			// Delay execution for 5 ms so that sleep timers finish
			((CyPSoC3Hardware)Hardware).PowerModeControlRegister.Halt = true;
			result = WriteMem( ((CyPSoC3Hardware)Hardware).PowerModeControlRegister.Address, ((CyPSoC3Hardware)Hardware).PowerModeControlRegister.Value );
			System.Threading.Thread.Sleep(5);
			if( result.IsOk )
			{
				// Write back the previous value
				((CyPSoC3Hardware)Hardware).PowerModeControlRegister.Halt = false;
				WriteMem( ((CyPSoC3Hardware)Hardware).PowerModeControlRegister.Address, ((CyPSoC3Hardware)Hardware).PowerModeControlRegister.Value );
			}
		}
		#endregion

		/// <summary>
		/// Serves the register from m_cache only when an entry exists at its address with exactly
		/// its size, which ReadAllRegisters stores; otherwise the base class reads the device. The
		/// lock covers only the lookup.
		/// </summary>
		public override NorleNo.Common.Base.CyErr ReadSingleRegister(uint regNum, out byte[] buf)
		{
			NorleNo.Common.Base.CyErr retVal = NorleNo.Common.Base.CyErr.Ok;
			NorleNo.Common.Base.CyRegister reg = Hardware.GeneralRegisters[regNum];
			bool inCache;
			lock( m_lock )
			{
				inCache = m_cache.TryGetValue(reg.Address, out buf) && buf.Length == reg.Size;
			}
			if( !inCache )
			{
				retVal = base.ReadSingleRegister( regNum, out buf );
			}
			return retVal;
		}

		/// <summary>
		/// The base read returns all general registers packed back to back in GeneralRegisters
		/// order. This method slices that buffer into one fresh array per register address,
		/// advancing the offset by each register's size.
		/// </summary>
		public override NorleNo.Common.Base.CyErr ReadAllRegisters(out byte[] buf)
		{
			NorleNo.Common.Base.CyErr retVal = base.ReadAllRegisters(out buf);

			if( retVal.IsOk )
			{
				int offset = 0;
				foreach( NorleNo.Common.Base.CyRegister reg in Hardware.GeneralRegisters )
				{
					byte[] data = new byte[reg.Size];
					System.Array.Copy( buf, offset, data, 0, reg.Size );
					lock( m_lock )
					{
						m_cache[reg.Address] = data;
					}
					offset += (int)reg.Size;
				}
				// After caching, the caller gets only the first N bytes, where N is the
				// program-counter register's size; with a 2-byte PC, a 20-byte buffer shrinks to 2
				// bytes.
				System.Array.Resize<byte>( ref buf, (int)Hardware.GeneralRegisters[Hardware.ProgramCounterIndex].Size );
			}
			return retVal;
		}

		public override bool IsCacheable(uint address, int len)
		{
			return false;
		}

		public override void InvalidateCache()
		{
			lock( m_lock )
			{
				m_cache.Clear();
			}
			base.InvalidateCache();
		}

		/// <summary>
		/// The cache is checked with the caller's own address and length before any range
		/// translation, so a hit needs an exact start and length. Nothing read here is added to the
		/// cache.
		/// </summary>
		public override NorleNo.Common.Base.CyErr ReadMem(uint readAddr, uint readLen, out byte[] buf, int accessSize = 0)
		{
			NorleNo.Common.Base.CyErr retVal = NorleNo.Common.Base.CyErr.Ok;
			bool inCache;
			lock( m_lock )
			{
				inCache = m_cache.TryGetValue(readAddr, out buf) && buf.Length == readLen;
			}
			if( !inCache )
			{
				// SFR bit range, with both bounds inclusive: address A reads the byte at 0x50100 +
				// ((A / 8) & 0xFF) and the bit index A & 0xF. For A = 0x1F5 that is byte 0x5013E,
				// bit 5. The result is one byte holding 0 or 1, and readLen is not used.
				if( readAddr >= CyPSoC3Hardware.MEM_SFR_BIT.HardwareAddress
				&&  readAddr <= CyPSoC3Hardware.MEM_SFR_BIT.HardwareAddress + CyPSoC3Hardware.MEM_SFR_BIT.Size )
				{
					int offset = (int)readAddr & 0xF;
					readAddr /= 8;
					readAddr &= 0xFFU;
					readAddr += 0x50100;
					retVal = base.ReadMem(readAddr, 1, out buf);
					if( retVal.IsOk )
					{
						buf[0] = ( (buf[0] & (1 << offset)) > 0 ) ? (byte)1 : (byte)0;
					}
				}
				else if( readAddr >= CyPSoC3Hardware.MEM_BIT.HardwareAddress
				&&  readAddr <= CyPSoC3Hardware.MEM_BIT.HardwareAddress + CyPSoC3Hardware.MEM_BIT.Size )
				{
					// General bit range: the offset from the range base selects byte 0x50020 +
					// offset / 8 and bit offset % 8. Offset 13 reads byte 0x50021 and returns bit
					// 5 as 0 or 1.
					readAddr -= CyPSoC3Hardware.MEM_BIT.HardwareAddress;
					int offset = (int)(readAddr % 8);
					readAddr /= 8;
					readAddr += 0x50020;
					retVal = base.ReadMem(readAddr, 1, out buf);
					if( retVal.IsOk )
					{
						buf[0] = ( (buf[0] & (1 << offset)) > 0 ) ? (byte)1 : (byte)0;
					}
				}
				else
				{
					retVal = base.ReadMem( readAddr, readLen, out buf );
				}
			}
			return retVal;
		}

		public override NorleNo.Common.Base.CyErr WriteMem(uint writeAddr, byte[] writeBuf, int accessSize = 0)
		{
			NorleNo.Common.Base.CyErr retVal = NorleNo.Common.Base.CyErr.Ok;
			// If this write isn't on the RUN_MODE register, then clear the cache
			if( ( writeAddr & 0x50200 ) != 0x50200 )
			{
				// The test is a bit mask, not an equality. Any address with every bit of 0x50200
				// set skips the flush, including all slot registers from 0x50224 to 0x50244, so
				// inserting or removing breakpoints keeps the cache.
				InvalidateCache();
			}
			// SFR bit range, mapped as in ReadMem. The byte is read straight from the base class,
			// the bit is set if writeBuf[0] is non-zero or cleared if it is zero, and the byte is
			// written back; a failed read writes nothing. Writing 1 to bit 5 of 0x12 stores 0x32.
			if( writeAddr >= CyPSoC3Hardware.MEM_SFR_BIT.HardwareAddress
			&&  writeAddr <= CyPSoC3Hardware.MEM_SFR_BIT.HardwareAddress + CyPSoC3Hardware.MEM_SFR_BIT.Size )
			{
				int offset = (int)writeAddr & 0xF;
				writeAddr /= 8;
				writeAddr &= 0xFFU;
				writeAddr += 0x50100;
				byte[] buf;
				retVal = base.ReadMem(writeAddr, 1, out buf);
				if( retVal.IsOk )
				{
					buf[0] = writeBuf[0] > 0 ? (byte)(buf[0] | (1 << offset)) : (byte)(buf[0] & ~(1 << offset));
					retVal = base.WriteMem(writeAddr, buf);
				}
			}
			else if( writeAddr >= CyPSoC3Hardware.MEM_BIT.HardwareAddress
			&&  writeAddr <= CyPSoC3Hardware.MEM_BIT.HardwareAddress + CyPSoC3Hardware.MEM_BIT.Size )
			{
				writeAddr -= CyPSoC3Hardware.MEM_BIT.HardwareAddress;
				int offset = (int)(writeAddr % 8);
				writeAddr /= 8;
				writeAddr += 0x50020;
				byte[] buf;
				retVal = base.ReadMem(writeAddr, 1, out buf);
				if( retVal.IsOk )
				{
					buf[0] = writeBuf[0] > 0 ? (byte)(buf[0] | (1 << offset)) : (byte)(buf[0] & ~(1 << offset));
					retVal = base.WriteMem(writeAddr, buf);
				}
			}
			else
			{
				retVal = base.WriteMem( writeAddr, writeBuf );
			}
			return retVal;
		}

		/// <summary>
		/// Rejects an address that is not a multiple of a non-zero length, for example 0x102 with
		/// length 4. It then builds a 32-bit slot word whose low 16 bits are the address. The word
		/// is written to the chosen slot only if the reservation and every other step succeeded.
		/// </summary>
		protected override NorleNo.Common.Base.CyErr InsertBreakpoint2(NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType type, NorleNo.Common.Debugger.CyDebugAddress address, uint length)
		{
			uint index;
			uint register = 0;
			NorleNo.Common.Base.CyErr err = NorleNo.Common.Base.CyErr.Ok;

			if( length != 0 && address.HardwareAddress % length != 0 )
			{
				return new NorleNo.Common.Base.CyErr("address 0x{0:X} is not a multiple of length {1}", address.HardwareAddress, length);
			}
			// Automatically mask the value to what is allowed
			uint value = address.HardwareAddress & CODE_ADDRESS_MASK;
			switch (type)
			{
			case NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType.Software:
				err = new NorleNo.Common.Base.CyErr("Software breakpoints are not supported");
				break;
			case NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType.Hardware:
				// For example, a breakpoint at 0x1234 becomes 0x00011234. ReserveBreakpoint
				// reports that no slot is free with index uint.MaxValue, and its error is returned
				// at once.
				value |= BREAK_ENABLE;
				err = ReserveBreakpoint( address, length, type, out index );
				if( index == uint.MaxValue )
				{
					return err;
				}
				register = BreakpointRegisters[index];
				break;
			case NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType.WatchWrite:
			case NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType.WatchRead:
			case NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType.WatchBoth:
			{
				// The watch bits and mask width are merged even if the reservation fails. Only a
				// successful reservation selects a slot register, and a failure skips the write.
				err = ReserveWatchpoint( address, length, type, out index );
				value |= (type == NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType.WatchBoth) ? WATCH_ACCESS :
						 (type == NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType.WatchWrite) ? WATCH_WRITE : WATCH_READ;
				uint numMaskBits = GetNumMaskBits( address.HardwareAddress, length );
				// For example, a read watch of 4 bytes at 0x100 gives mask width 2 and the word
				// 0x09000100.
				value |= numMaskBits << 26;
				if( err.IsOk )
				{
					register = WatchpointRegisters[index];
				}
				break;
			}
			default:
				err = new NorleNo.Common.Base.CyErr("Unknown state " + type);
				break;
			}

			if( err.IsOk )
			{
				byte[] vals = BitConverter.GetBytes(value);
				err = WriteMem(register, vals);
			}
			return err;
		}

		/// <summary>
		/// Returns how many low address bits the watchpoint comparison ignores. It starts from
		/// length / 2 and keeps that count if that many low address bits are all zero. Otherwise it
		/// adds one for the next bit without testing it, then one per consecutive 1 bit after that.
		/// For address 0x12 and length 6: 3 bits, not all zero, gives 4; address bit 4 is 1 and bit
		/// 5 is 0, so the result is 5, a block from 0x00 to 0x1F. Length 0 or 1 gives 0.
		/// </summary>
		private static uint GetNumMaskBits(uint address, uint length)
		{
			// There are len/2 bits on the end
			uint numMaskBits = length >> 1; // num bits

			// Test the base address that all bits are zero.
			bool aligned = true;
			uint notMasked = address;
			for( int i = 0; i < numMaskBits; ++i )
			{
				aligned &= (notMasked % 2) == 0;
				notMasked >>= 1;
			}

			if( aligned )
			{
				return numMaskBits;
			}

			// Add one for this ending bit 0 that we didn't test above.
			++numMaskBits;
			notMasked >>= 1;

			// Count the number of 1's at the end of the mask.
			uint subMaskBits = 0;
			while( (notMasked % 2) == 1 )
			{
				notMasked >>= 1;
				subMaskBits++;
			}

			// Add the length and those 1's at the end.
			return numMaskBits + subMaskBits;
		}

		/// <summary>
		/// Frees the slot matching the address and type, then writes zero to its register, which
		/// clears the enable or watch bits along with the address. A breakpoint with no slot (index
		/// uint.MaxValue) or a failed watchpoint free returns that error without writing.
		/// </summary>
		protected override NorleNo.Common.Base.CyErr RemoveBreakpoint2(NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType type, NorleNo.Common.Debugger.CyDebugAddress address, uint length)
		{
			NorleNo.Common.Base.CyErr err;
			uint index;
			uint register = 0;
			switch (type)
			{
			case NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType.Software:
				return new NorleNo.Common.Base.CyErr("Software breakpoints are not supported");
			case NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType.Hardware:
				err = FreeBreakpoint( address, type, out index );
				if( index == uint.MaxValue )
				{
					return err;
				}
				register = BreakpointRegisters[index];
				break;
			case NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType.WatchWrite:
			case NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType.WatchRead:
			case NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType.WatchBoth:
				err = FreeWatchpoint( address, type, out index );
				if( err.IsOk )
				{
					register = WatchpointRegisters[index];
				}
				break;
			default:
				return new NorleNo.Common.Base.CyErr("Unknown state " + type);
			}	

			if( !err.IsOk )
			{
				return err;
			}
			return WriteMem(register, new byte[] {0, 0, 0, 0});
		}

		/// <summary>
		/// Only a halted core has a reason. With watchpoints set, probes read addresses from
		/// general register 14 (XDATA) and registers 1 and 2 (PDATA). The first watchpoint whose
		/// range holds a probe address returns its watch reason and address. A probe that only
		/// falls in the masked block yields BreakpointHit1 at XDATA 0. Otherwise, and always when
		/// no watchpoints are set, the result is UserHalt at hardware address 0.
		/// </summary>
		public override NorleNo.Common.Base.CyErr GetHaltReason(out NorleNo.Common.Base.CyPair<NorleNo.Common.Debugger.Extensions.Debugger.CyHaltReason, NorleNo.Common.Debugger.CyDebugAddress> reason)
		{
			reason = null;
			NorleNo.Common.Base.CyRsltOrErr<bool> halted = IsHalted;
			if( halted.IsNotOk )
			{
				return halted.Error;
			}

			if( halted.Value )
			{
				if( m_setWpts.Count > 0 )
				{
					CyWatchpointRegisterValue[] regVals = new CyWatchpointRegisterValue[3];
					regVals[0] = new CyWatchpointRegisterValue( this, Hardware.GeneralRegisters[14], CyPSoC3Hardware.MEM_XDATA );
					regVals[1] = new CyWatchpointRegisterValue( this, Hardware.GeneralRegisters[1], CyPSoC3Hardware.MEM_PDATA );
					regVals[2] = new CyWatchpointRegisterValue( this, Hardware.GeneralRegisters[2], CyPSoC3Hardware.MEM_PDATA );

					CyWatchpointMatch matched = CyWatchpointMatch.NoMatch;
					foreach (CyBreakpointData data in m_setWpts)
					{
						foreach( CyWatchpointRegisterValue reg in regVals )
						{
							switch( reg.IsMatch( data ) )
							{
							case CyWatchpointMatch.Match:
								matched = CyWatchpointMatch.Match;
								break;
							case CyWatchpointMatch.Valid:
							{
								NorleNo.Common.Debugger.Extensions.Debugger.CyHaltReason haltReason =
									(data.Type == NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType.WatchBoth) ? NorleNo.Common.Debugger.Extensions.Debugger.CyHaltReason.WatchAccess :
									(data.Type == NorleNo.Common.Debugger.Extensions.Debugger.CyHardwareBreakpointType.WatchWrite) ? NorleNo.Common.Debugger.Extensions.Debugger.CyHaltReason.WatchModify : NorleNo.Common.Debugger.Extensions.Debugger.CyHaltReason.WatchRead;
								reason = new NorleNo.Common.Base.CyPair<NorleNo.Common.Debugger.Extensions.Debugger.CyHaltReason,NorleNo.Common.Debugger.CyDebugAddress>(haltReason, data.Address);
								return NorleNo.Common.Base.CyErr.Ok;
							}
							}
						}
					}

					if( matched != CyWatchpointMatch.NoMatch )
					{
						reason = new NorleNo.Common.Base.CyPair<NorleNo.Common.Debugger.Extensions.Debugger.CyHaltReason,NorleNo.Common.Debugger.CyDebugAddress>(NorleNo.Common.Debugger.Extensions.Debugger.CyHaltReason.BreakpointHit1,
								new NorleNo.Common.Debugger.CyDebugAddress(CyPSoC3Hardware.MEM_XDATA, 0));
						return NorleNo.Common.Base.CyErr.Ok;
					}
				}
				NorleNo.Common.Debugger.CyDebugAddress addr;
				Hardware.CreateAddressFromHardware(0, out addr);
				reason = new NorleNo.Common.Base.CyPair<NorleNo.Common.Debugger.Extensions.Debugger.CyHaltReason,NorleNo.Common.Debugger.CyDebugAddress>(NorleNo.Common.Debugger.Extensions.Debugger.CyHaltReason.UserHalt,
						addr);
				return NorleNo.Common.Base.CyErr.Ok;
			}
			reason = null;
			return new NorleNo.Common.Base.CyErr("GetHaltReason: target not halted");
		}

		/// <summary>
		/// Create a set of instructions to read memory over JTAG.
		/// </summary>
		/// <param name="addr">The address to read.</param>
		/// <param name="len">The number of bytes to read.</param>
		/// <returns>A packet (array of bytes) with the instructions embedded.</returns>
		protected override IEnumerable<NorleNo.Common.Transport.CyJtagPacket> MemoryRead_Jtag(uint addr, uint len)
		{
			return NorleNo.Common.Debugger.ARM.CyArmInstrBuilder.JTAG_ReadMem(addr,
					len,
					Hardware.DebugTransferSizeRegister,
					true,
					NorleNo.Common.Debugger.ARM.CyArmV6mTarget.CyForcedAccess.ForceNone).Value;
		}

		protected override IEnumerable<NorleNo.Common.Transport.CySwdPacket>MemoryRead_Swd(uint addr, uint len, bool cmsisDap)
		{
			return NorleNo.Common.Debugger.ARM.CyArmInstrBuilder.SWD_ReadMem(addr,
					len,
					Hardware.DebugTransferSizeRegister,
					true,
					cmsisDap,
					NorleNo.Common.Debugger.ARM.CyArmV6mTarget.CyForcedAccess.ForceNone).Value;
		}


		/// <summary>
		/// Create a set of instructions to write memory over JTAG.
		/// </summary>
		/// <param name="addr">The address to write.</param>
		/// <param name="buf">The buf to write.</param>
		/// <returns>A packet (array of bytes) with the instructions embedded.</returns>
		protected override IEnumerable<NorleNo.Common.Transport.CyJtagPacket> MemoryWrite_Jtag(uint addr, byte[] buf)
		{
			return NorleNo.Common.Debugger.ARM.CyArmInstrBuilder.JTAG_WriteMem(addr,
					buf,
					Hardware.DebugTransferSizeRegister,
					true,
					NorleNo.Common.Debugger.ARM.CyArmV6mTarget.CyForcedAccess.ForceNone).Value;
		}

		protected override IEnumerable<NorleNo.Common.Transport.CySwdPacket>MemoryWrite_Swd(uint addr, byte[] buf)
		{
			return NorleNo.Common.Debugger.ARM.CyArmInstrBuilder.SWD_WriteMem(addr,
					buf,
					Hardware.DebugTransferSizeRegister,
					true,
					NorleNo.Common.Debugger.ARM.CyArmV6mTarget.CyForcedAccess.ForceNone).Value;
		}

		/// <summary>
		/// Create a set of instructions to read a register over JTAG.
		/// </summary>
		/// <param name="reg">The register number to read.</param>
		/// <returns>A packet (array of bytes) with the instructions embedded.</returns>
		protected override IEnumerable<NorleNo.Common.Transport.CyJtagPacket> RegisterRead_Jtag(byte reg)
		{
			// Registers are memory-mapped on this target, so a register read or write is the
			// memory access at that register's address; reads use the register's size.
			return MemoryRead_Jtag( Hardware.GeneralRegisters[ reg ].Address, Hardware.GeneralRegisters[ reg ].Size );
		}

		protected override IEnumerable<NorleNo.Common.Transport.CySwdPacket> RegisterRead_Swd(byte reg, bool cmsisDap)
		{
			return MemoryRead_Swd( Hardware.GeneralRegisters[ reg ].Address, Hardware.GeneralRegisters[ reg ].Size, cmsisDap );
		}


		/// <summary>
		/// Create a set of instructions to write a register over JTAG.
		/// </summary>
		/// <param name="reg">The register number to write.</param>
		/// <param name="buf">The buffer to use for the write.</param>
		/// <returns>A packet (array of bytes) with the instructions embedded.</returns>
		protected override IEnumerable<NorleNo.Common.Transport.CyJtagPacket> RegisterWrite_Jtag(byte reg, byte[] buf)
		{
			return MemoryWrite_Jtag( Hardware.GeneralRegisters[ reg ].Address, buf );
		}

		protected override IEnumerable<NorleNo.Common.Transport.CySwdPacket> RegisterWrite_Swd(byte reg, byte[] buf)
		{
			return MemoryWrite_Swd( Hardware.GeneralRegisters[ reg ].Address, buf );
		}

		/// <summary>
		/// Resets the device through the hardware manager with the PSoC 3 debug acquire data. It
		/// then always sets the Stopped state and writes 0x01 to general register 1, even if the
		/// reset failed; that failure appears only in the returned error.
		/// </summary>
		public override NorleNo.Common.Base.CyErr PostResetInitialize()
		{
			NorleNo.Common.Base.CyErr err = NorleNo.Common.Base.CyErr.Ok;
			NorleNo.Common.Debugger.CyDebugHardwareMgr mgr = NorleNo.Common.Debugger.CyDebuggerPlugin.GetAppPlugin().HardwareManager;
			NorleNo.Common.Transport.CyPortAcquireData acq = NorleNo.Common.Transport.CyPortAcquireData.PSOC3_DEBUG;

			bool apResetSuccess = mgr.ResetAcquiredDevice(acq).IsOk;
			// Debug device by default at startup
			SetRunState(NorleNo.Common.Debugger.Extensions.Debugger.CyDeviceState.Stopped);
			this.WriteSingleRegister( 1, new byte[] { 0x01 }); // enable debug

			if( !apResetSuccess )
			{
				err = new NorleNo.Common.Base.CyErr("Failed running port acquire to debug the device");
			}
			return err;
		}

		/// <summary>
		/// Queues the APACC instruction-register select, then a JTAG memory write of the power-mode
		/// control register with Reset set, and sends both as one batch. The cast requires the
		/// channel to be a JTAG channel.
		/// </summary>
		public override NorleNo.Common.Base.CyErr SoftReset()
		{
			NorleNo.Common.Base.CyVector<NorleNo.Common.Transport.CyJtagPacket> buf = new NorleNo.Common.Base.CyVector<NorleNo.Common.Transport.CyJtagPacket>();
			buf.Add(NorleNo.Common.Debugger.ARM.CyArmInstrBuilder.IR_APACC);
			// This will force the CPU core to reset itself (not the digital domain)
			NorleNo.Common.Debugger.ARM.ICyPowerModeControlRegister reg = ((CyPSoC3Hardware)Hardware).PowerModeControlRegister;
			reg.Reset = true;
			buf.AddRange( NorleNo.Common.Debugger.ARM.CyArmInstrBuilder.JTAG_WriteMem(reg.Address,
														reg.Value,
														((CyPSoC3Hardware)Hardware).DebugTransferSizeRegister,
														false,
														NorleNo.Common.Debugger.ARM.CyArmV6mTarget.CyForcedAccess.ForceNone).Value );
			return ((NorleNo.Common.Transport.ICyJtagChannel)Channel).SendPacket(this, buf);
		}

		/// <summary>
		/// Runs the CORD update first and stops on its error. The debug control register is always
		/// enabled, with Halt set only for Stopped and Step only for Stepping, so any other state
		/// clears both; the value goes out in one WriteMem.
		/// </summary>
		protected override NorleNo.Common.Base.CyErr _SetRunState(NorleNo.Common.Debugger.Extensions.Debugger.CyDeviceState state)
		{
			NorleNo.Common.Base.CyErr err = UpdateCord( state );
			if( err.IsNotOk )
			{
				return err;
			}

			Hardware.DebugControlRegister.Enable = true;
			Hardware.DebugControlRegister.Halt = (state == NorleNo.Common.Debugger.Extensions.Debugger.CyDeviceState.Stopped);
			Hardware.DebugControlRegister.Step = (state == NorleNo.Common.Debugger.Extensions.Debugger.CyDeviceState.Stepping);
			return WriteMem(Hardware.DebugControlRegister.Address, Hardware.DebugControlRegister.Value);
		}

		/// <summary>
		/// Slot register addresses: eight breakpoint slots 4 bytes apart and one watchpoint slot.
		/// Their lengths give NumBreakpoints and NumWatchpoints, and the reserved index selects the
		/// entry.
		/// </summary>
		private static readonly uint[] BreakpointRegisters = new uint[] { 0x00050224, 0x00050228, 0x0005022C, 0x00050230, 0x00050234, 0x00050238, 0x0005023C, 0x00050240, };
		private static readonly uint[] WatchpointRegisters = new uint[] { 0x00050244 };

		/// <summary>
		/// A cache to store data to improve target performance.
		/// </summary>
		private NorleNo.Common.Base.CyDictionary<uint, byte[]> m_cache;

		private class CyWatchpointRegisterValue
		{
			private readonly CyPSoC3Target m_parent;
			private readonly NorleNo.Common.Debugger.CyAddressSpace m_addressSpace;
			private readonly NorleNo.Common.Base.CyRegister m_register;
			private bool m_initialized;
			private uint m_address;
			public CyWatchpointRegisterValue(CyPSoC3Target parent, NorleNo.Common.Base.CyRegister register, NorleNo.Common.Debugger.CyAddressSpace addressSpace)
			{
				m_parent = parent;
				m_register = register;
				m_addressSpace = addressSpace;
			}

			/// <summary>
			/// A watchpoint in another address space gives NoMatch. The first same-space call runs
			/// ReadAllRegisters to fill m_cache, so the following register read is served from it;
			/// the flag is set before the read, so a failed read is not retried. Under the
			/// GetNumMaskBits mask, an address outside the block gives NoMatch, one inside
			/// [address, address + length) gives Valid, and the rest give Match. For a 6-byte watch
			/// at 0x12, 0x14 is Valid and 0x05 is Match.
			/// </summary>
			public CyWatchpointMatch IsMatch(NorleNo.Common.Debugger.ARM.CyDebuggableTarget.CyBreakpointData bpt)
			{
				if( !bpt.Address.AddressSpace.Equals(m_addressSpace) )
				{
					return CyWatchpointMatch.NoMatch;
				}
				if( !m_initialized )
				{
					m_initialized = true;
					byte[] buf;
					m_parent.ReadAllRegisters(out buf);
					byte[] regBuf;
					var err = m_parent.ReadMem( m_register.Address, m_register.Size, out regBuf );
					if( !err.IsOk )
					{
						return CyWatchpointMatch.NoMatch;
					}
					m_address = NorleNo.Common.Debugger.CyDebugUtil.CreateNumber(regBuf);
				}
				uint mask = (uint)((uint)0xFFFFFFFF << (int)CyPSoC3Target.GetNumMaskBits(bpt.Address.HardwareAddress, bpt.Length));
				if( (mask & bpt.Address.HardwareAddress) == (m_address & mask) )
				{
					if( bpt.Address.HardwareAddress <= m_address && m_address < bpt.Address.HardwareAddress + bpt.Length )
					{
						return CyWatchpointMatch.Valid;
					}
					return CyWatchpointMatch.Match;
				}
				return CyWatchpointMatch.NoMatch;
			}
		}

		private enum CyWatchpointMatch
		{
			NoMatch = 0,
			Match = 1,
			Valid = 2,
		}
	}
}
