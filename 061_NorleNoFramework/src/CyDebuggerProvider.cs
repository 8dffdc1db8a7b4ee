// Written from its callers (022's analog device editor in a debug session): the IDE's debugger as an editor sees
// it: its state, the target's memory, and watchpoints with a filter that decides whether one breaks. The project
// manager hands it out (CallaLio.DebuggerProvider) once a debugger has registered; none does in this program.
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;

namespace NorleNo.Framework
{
    /// <summary>The states a debug session reports.</summary>
    public enum CyDebugState
    {
        Stopped,
        PowerOff,
        PowerOn,
        ResetEnd,
        Running,
        BreakHitCaused,
    }

    public class CyDebugStateEventArgs : EventArgs
    {
        public CyDebugStateEventArgs(CyDebugState state)
        {
            State = state;
        }

        public CyDebugState State { get; private set; }
    }

    /// <summary>A breakpoint or watchpoint of the session.</summary>
    public interface ICyBreakpoint
    {
        bool Enabled { get; }
        void GetHardwareAddress(out UInt64 address);
    }

    /// <summary>Answers (through the callback) whether a watchpoint that was hit breaks.</summary>
    public delegate void CyBreakpointTriggerCallback(ICyBreakpoint breakpoint, bool shouldTrigger);

    /// <summary>Decides whether a hit watchpoint breaks (it may read the target's memory first).</summary>
    public interface ICyBreakpointFilter
    {
        void ShouldBreakpointTrigger(ICyDebuggerProvider debuggerProvider, ICyBreakpoint bpt, CyBreakpointTriggerCallback cb);
    }

    public interface ICyDebuggerProvider
    {
        /// <summary>Whether a session runs.</summary>
        bool Debugging { get; }
        /// <summary>The command that reads the target's state again.</summary>
        CyCommandID RefreshCommandId { get; }

        event EventHandler<CyDebugStateEventArgs> DebugStateChanged;
        event EventHandler MemoryChanged;
        event EventHandler BreakpointChanged;

        /// <summary>Reads count bytes at the address; the callback gets the error, the address and the bytes.</summary>
        void ReadMemory(uint address, ulong count, Action<CyErr, uint, byte[]> callback);
        void WriteMemory(uint address, byte[] data, Action<CyErr> callback);
        /// <summary>Forgets the memory read so far (the next read goes to the target).</summary>
        void ClearCacheMemory();

        CyErr AddAddrWatchPoint(uint address, uint size, CyAutoDbgWatchType type, ICyBreakpointFilter filter);
        void RemoveBreakpoint(ICyBreakpoint breakpoint);
        /// <summary>The breakpoints on any of the bits of the address.</summary>
        IEnumerable<ICyBreakpoint> GetBreakpointsAt(uint address, byte[] bits);
        /// <summary>A menu to enable, disable or remove the breakpoints.</summary>
        CyPopupMenu GetBreakpointMenu(ICollection<ICyBreakpoint> breakpoints);
    }
}
