// Written from its callers (part 057's targets): a device the debugger can stop, step and read, on a
// transport channel, and the view of it that the GDB stub serves.
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Transport;

namespace NorleNo.Common.Debugger.Extensions.Debugger
{
    /// <summary>A target the debugger supports: memory, registers, run control and breakpoints.</summary>
    public interface ICySupportedTarget : ICyUsableTarget
    {
        ICyDeviceHardware Hardware { get; }
        CyRsltOrErr<bool> IsRunning { get; }
        int NumBreakpoints { get; }
        int NumWatchpoints { get; }
        bool ExitDebugStateAfterProgram { get; }
        bool IsEnumerated { get; }

        CyErr ReadMem(uint readAddr, uint readLen, out byte[] buf, int accessSize = 0);
        CyErr WriteMem(uint writeAddr, byte[] writeBuf, int accessSize = 0);
        CyErr ReadSingleRegister(uint regNum, out byte[] buf);
        CyErr WriteSingleRegister(uint regNum, byte[] buf);
        CyErr ReadAllRegisters(out byte[] buf);
        CyErr WriteAllRegisters(byte[] writeBuf);
        CyErr SetRunState(CyDeviceState state);
        CyErr GetHaltReason(out CyPair<CyHaltReason, CyDebugAddress> reason);
        CyErr InsertBreakpoint(CyHardwareBreakpointType type, CyDebugAddress address, uint length);
        CyErr RemoveBreakpoint(CyHardwareBreakpointType type, CyDebugAddress address, uint length);
        CyErr GetSiliconRevision(out CyDcSiliconRev revision);
        CyErr PostPortAcquireInitialize(out bool targetInvalidated);
        CyErr PostResetInitialize();
        CyErr Reset(ref ICySupportedTarget target);
        void InvalidateCache();
    }

    /// <summary>Settings of the debugger that the targets read.</summary>
    public class CyDebuggerGeneralSettings
    {
        /// <summary>Keeps the CORD bits set while halted, so reads of clear-on-read registers do not clear them.</summary>
        public bool DisableClearOnRead { get; set; }
    }
}

namespace NorleNo.Common.Debugger.ARM
{
    /// <summary>
    /// The common part of the targets: identity, run state through the derived class, and the
    /// bookkeeping of breakpoint and watchpoint slots.
    /// </summary>
    public abstract class CyDebuggableTarget : ICySupportedTarget
    {
        /// <summary>A breakpoint or watchpoint set in slot Index.</summary>
        public class CyBreakpointData
        {
            public CyBreakpointData(uint index, CyDebugAddress address, uint length, CyHardwareBreakpointType type)
            {
                Index = index;
                Address = address;
                Length = length;
                Type = type;
            }

            public uint Index { get; private set; }
            public CyDebugAddress Address { get; private set; }
            public uint Length { get; private set; }
            public CyHardwareBreakpointType Type { get; private set; }
        }

        /// <summary>
        /// One settings object is shared by every target, so a change made through GeneralSettings
        /// on one target is seen by all of them.
        /// </summary>
        private static readonly CyDebuggerGeneralSettings s_settings = new CyDebuggerGeneralSettings();

        /// <summary>
        /// Each list holds one entry per occupied hardware slot; Reserve keeps the slot indexes
        /// unique within a list, and the two lists are counted separately against NumBreakpoints
        /// and NumWatchpoints.
        /// </summary>
        protected readonly List<CyBreakpointData> m_setBpts = new List<CyBreakpointData>();
        protected readonly List<CyBreakpointData> m_setWpts = new List<CyBreakpointData>();

        /// <summary>
        /// A new target starts unhandled (Handle -1) and usable, and its silicon revision stays
        /// unknown until GetReverseSiliconRevMapping reads it.
        /// </summary>
        protected CyDebuggableTarget(ICyTransportChannel channel, uint siliconID, uint galdeniaSiliconID, ICyDeviceHardware hardware)
        {
            Channel = channel;
            SiliconID = siliconID;
            GaldeniaSiliconID = galdeniaSiliconID;
            Hardware = hardware;
            Handle = -1;
            CanUse = true;
            SiliconRevision = CyDcSiliconRev.Unknown;
            string name = null;
            // The catalog is only consulted when both the plugin and its device catalog exist, so
            // a target can be built without one.
            CyDcPlugin catalog = CyDcPlugin.GetAppPlugin();
            if (catalog != null && catalog.DeviceCatalog != null)
            {
                name = catalog.DeviceCatalog.LookupDeviceDisplayName(galdeniaSiliconID, CyDcSiliconRev.Unknown, false);
            }
            // Without a catalog name, the display name is built from the ID, e.g. 0x2E123069 gives
            // "Device 0x2E123069".
            DisplayName = name ?? string.Format("Device 0x{0:X8}", galdeniaSiliconID);
        }

        #region ICyTransportTarget

        public string DisplayName { get; protected set; }
        public virtual string Description { get { return string.Format("{0} on {1}", DisplayName, Channel.Name); } }
        /// <summary>
        /// The key joins the channel's key and the silicon ID as eight hex digits, e.g. ID 0x1A2B
        /// gives "&lt;channel&gt;:00001A2B".
        /// </summary>
        public virtual string Serialize { get { return Channel.Serialize + ":" + SiliconID.ToString("X8"); } }
        public ICyTransportChannel Channel { get; private set; }
        public uint SiliconID { get; private set; }
        public uint GaldeniaSiliconID { get; private set; }
        public bool CanUse { get; set; }
        /// <summary>
        /// -1 means not initialized: the constructor and UnInitialize set it, and only Initialize
        /// stores a real handle.
        /// </summary>
        public long Handle { get; private set; }

        public virtual CyErr Initialize(long handle)
        {
            Handle = handle;
            return CyErr.Ok;
        }

        public virtual CyErr UnInitialize()
        {
            Handle = -1;
            return CyErr.Ok;
        }

        public virtual CyErr Startup()
        {
            return CyErr.Ok;
        }

        #endregion

        public ICyDeviceHardware Hardware { get; private set; }

        /// <summary>
        /// Byte order comes from the hardware description and is not kept on the target.
        /// </summary>
        public GarbeRiaEncoding Endian { get { return Hardware.Endian; } }

        protected CyDebuggerGeneralSettings GeneralSettings { get { return s_settings; } }

        /// <summary>
        /// Defaults to false here; a target that overrides it reports CORD support.
        /// </summary>
        protected virtual bool SupportsCord { get { return false; } }

        /// <summary>
        /// Zero slots means ReserveBreakpoint and ReserveWatchpoint always fail until a derived
        /// class gives a count.
        /// </summary>
        public virtual int NumBreakpoints { get { return 0; } }
        public virtual int NumWatchpoints { get { return 0; } }
        public virtual bool ExitDebugStateAfterProgram { get { return false; } }
        public virtual bool IsEnumerated { get { return true; } }

        #region Run state

        /// <summary>Reads the core's debug control register; its Halt then tells.</summary>
        protected virtual CyRsltOrErr<bool> IsHalted
        {
            get
            {
                // The cast assumes ARM hardware and throws InvalidCastException otherwise; the
                // register object belongs to Hardware, so ParseValue changes state that later
                // readers of it share.
                ICyDebugControlRegister control = ((ICyArmHardware)Hardware).DebugControlRegister;
                byte[] data;
                // The read length is the current byte length of the register's value, so the parse
                // sees exactly one register's worth of bytes.
                CyErr err = ReadMem(control.Address, (uint)control.Value.Length, out data);
                if (err.IsOk)
                {
                    control.ParseValue(data);
                    return new CyRsltOrErr<bool>(control.Halt);
                }
                // A failed read returns its error, and Halt is not consulted.
                return new CyRsltOrErr<bool>(err);
            }
        }

        public virtual CyRsltOrErr<bool> IsRunning
        {
            get
            {
                // Running is the inverse of halted; an error from the halted query is passed on
                // unchanged rather than read as a value.
                CyRsltOrErr<bool> halted = IsHalted;
                return halted.IsOk ? new CyRsltOrErr<bool>(!halted.Value) : halted;
            }
        }

        /// <summary>Sets the run state; whatever was cached may change once the core moves.</summary>
        public CyErr SetRunState(CyDeviceState state)
        {
            // The cache is dropped before the state change is sent, so nothing read while halted
            // is served again after the core moves, even if the change then fails.
            InvalidateCache();
            return _SetRunState(state);
        }

        protected abstract CyErr _SetRunState(CyDeviceState state);

        public abstract CyErr GetHaltReason(out CyPair<CyHaltReason, CyDebugAddress> reason);

        #endregion

        #region Memory and registers

        public abstract CyErr ReadMem(uint readAddr, uint readLen, out byte[] buf, int accessSize = 0);
        public abstract CyErr WriteMem(uint writeAddr, byte[] writeBuf, int accessSize = 0);
        public abstract CyErr ReadSingleRegister(uint regNum, out byte[] buf);
        public abstract CyErr WriteSingleRegister(uint regNum, byte[] buf);
        public abstract CyErr ReadAllRegisters(out byte[] buf);
        public abstract CyErr WriteAllRegisters(byte[] writeBuf);

        public virtual void InvalidateCache()
        {
        }

        /// <summary>The error of a channel that runs neither JTAG nor SWD.</summary>
        public static CyErr InvalidMode()
        {
            return new CyErr(cytransporterror.ErrorInvalidMode);
        }

        /// <summary>
        /// The out buffer is set to an empty array, so callers that return this error still hand
        /// back a non-null buffer.
        /// </summary>
        public static CyErr InvalidMode(out byte[] buf)
        {
            buf = new byte[0];
            return InvalidMode();
        }

        #endregion

        #region Silicon revision

        protected CyDcSiliconRev SiliconRevision { get; set; }

        protected void ClearSiliconRev()
        {
            SiliconRevision = CyDcSiliconRev.Unknown;
        }

        public abstract CyErr GetSiliconRevision(out CyDcSiliconRev revision);

        /// <summary>Reads the silicon revision register and maps its value through the catalog's die.</summary>
        protected CyErr GetReverseSiliconRevMapping(out CyDcSiliconRev revision)
        {
            // Revision stays Unknown unless the register read succeeds.
            revision = CyDcSiliconRev.Unknown;
            // The device is looked up by the catalog ID, not by the silicon ID that Serialize
            // uses.
            ICyDcDevice device = CyDcPlugin.GetAppPlugin().DeviceCatalog.GetDevice(GaldeniaSiliconID);
            if (device == null)
            {
                // A device missing from the catalog returns this error before any memory read.
                return new CyErr("Device 0x{0:X8} is not in the catalog", GaldeniaSiliconID);
            }
            CyRegister reg = Hardware.SiliconRevisionRegister;
            byte[] data;
            CyErr err = ReadMem(reg.Address, reg.Size, out data);
            if (err.IsOk)
            {
                // The register bytes are turned into a number and mapped through the device's die;
                // the result is also cached in SiliconRevision.
                revision = device.HardwareDie.GetReverseSiliconRevMapping((int)CyDebugUtil.CreateNumber(data));
                SiliconRevision = revision;
            }
            return err;
        }

        #endregion

        #region Reset and acquire

        public virtual CyErr PostPortAcquireInitialize(out bool targetInvalidated)
        {
            // The base target is never invalidated by acquiring the port; overrides may report
            // otherwise.
            targetInvalidated = false;
            return CyErr.Ok;
        }

        public virtual CyErr PostResetInitialize()
        {
            return CyErr.Ok;
        }

        /// <summary>Releases the target and selects it again, then runs the after-reset set-up.</summary>
        public virtual CyErr Reset(ref ICySupportedTarget target)
        {
            // Reset goes through the hardware manager: release, select the same target again, then
            // run the after-reset set-up on whatever is now selected; each step runs only if the
            // one before succeeded.
            CyDebugHardwareMgr hardwareManager = CyDebuggerPlugin.GetAppPlugin().HardwareManager;
            CyErr err = hardwareManager.ReleaseTarget();
            if (err.IsOk)
            {
                err = hardwareManager.SelectTarget(target);
            }
            if (err.IsOk)
            {
                err = hardwareManager.SelectedTarget.PostResetInitialize();
            }
            // The caller's reference is replaced with the manager's selected target even when a
            // step failed, so it always reflects what the manager now holds.
            target = hardwareManager.SelectedTarget;
            return err;
        }

        #endregion

        #region Breakpoints

        /// <summary>
        /// Public entry points forward to the derived class's versions, which normally call Reserve
        /// and Free and then write the debug hardware.
        /// </summary>
        public CyErr InsertBreakpoint(CyHardwareBreakpointType type, CyDebugAddress address, uint length)
        {
            return InsertBreakpoint2(type, address, length);
        }

        public CyErr RemoveBreakpoint(CyHardwareBreakpointType type, CyDebugAddress address, uint length)
        {
            return RemoveBreakpoint2(type, address, length);
        }

        protected abstract CyErr InsertBreakpoint2(CyHardwareBreakpointType type, CyDebugAddress address, uint length);
        protected abstract CyErr RemoveBreakpoint2(CyHardwareBreakpointType type, CyDebugAddress address, uint length);

        /// <summary>
        /// Takes a free breakpoint slot. A breakpoint already set at the address gives index
        /// uint.MaxValue and no error (nothing to write); no free slot gives uint.MaxValue and an error.
        /// </summary>
        protected CyErr ReserveBreakpoint(CyDebugAddress address, uint length, CyHardwareBreakpointType type, out uint index)
        {
            // Breakpoints are counted against NumBreakpoints and kept in m_setBpts.
            return Reserve(m_setBpts, NumBreakpoints, "breakpoint", address, length, type, out index);
        }

        protected CyErr ReserveWatchpoint(CyDebugAddress address, uint length, CyHardwareBreakpointType type, out uint index)
        {
            return Reserve(m_setWpts, NumWatchpoints, "watchpoint", address, length, type, out index);
        }

        /// <summary>Frees the slot of the breakpoint at the address; none there gives uint.MaxValue and an error.</summary>
        protected CyErr FreeBreakpoint(CyDebugAddress address, CyHardwareBreakpointType type, out uint index)
        {
            // The type argument does not take part in the lookup; the entry is found by address
            // alone.
            return Free(m_setBpts, "breakpoint", address, out index);
        }

        protected CyErr FreeWatchpoint(CyDebugAddress address, CyHardwareBreakpointType type, out uint index)
        {
            return Free(m_setWpts, "watchpoint", address, out index);
        }

        private static CyErr Reserve(List<CyBreakpointData> set, int slots, string kind, CyDebugAddress address, uint length,
            CyHardwareBreakpointType type, out uint index)
        {
            index = uint.MaxValue;
            // A duplicate is one at the same hardware address with the same type; it returns Ok
            // with index uint.MaxValue, so the caller knows nothing new needs writing.
            if (set.Exists(b => b.Address.HardwareAddress == address.HardwareAddress && b.Type == type))
            {
                return CyErr.Ok;
            }
            // Takes the lowest free index: with 4 slots and indexes 0 and 2 in use, index 1 is
            // taken and recorded.
            for (uint i = 0; i < slots; i++)
            {
                if (!set.Exists(b => b.Index == i))
                {
                    index = i;
                    set.Add(new CyBreakpointData(i, address, length, type));
                    return CyErr.Ok;
                }
            }
            // Reached only when every index below slots is in use, or when slots is 0; index stays
            // uint.MaxValue.
            return new CyErr("All {0} {1}s are in use", slots, kind);
        }

        private static CyErr Free(List<CyBreakpointData> set, string kind, CyDebugAddress address, out uint index)
        {
            index = uint.MaxValue;
            // The first entry whose hardware address matches is removed, and its slot index is
            // returned so the caller can clear that hardware slot.
            CyBreakpointData data = set.Find(b => b.Address.HardwareAddress == address.HardwareAddress);
            if (data == null)
            {
                // Nothing set at the address gives this error and index uint.MaxValue, and the
                // list is left unchanged.
                return new CyErr("No {0} is set at 0x{1:X8}", kind, address.HardwareAddress);
            }
            set.Remove(data);
            index = data.Index;
            return CyErr.Ok;
        }

        #endregion
    }
}
