using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;
using NorleNo.Framework;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The analog device editor's switch breakpoints: the watchpoint filter (CyMemoryWatchpointFilter) the editor
    /// puts on a switch's register reads the register when the watchpoint is hit and breaks only on the change
    /// asked for (the switch closing, opening, or either), each change once.
    /// </summary>
    public class P022_DeviceEditorTests
    {
        static readonly Type Filter = Type.GetType(
            "NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor.CyMemoryWatchpointFilter, NorleNo.Device.FitterPSoC", true);

        /// <summary>The debugger's side: the register's value as the target holds it.</summary>
        class Target : ICyDebuggerProvider, ICyBreakpoint
        {
            public byte Value;
            public bool Debugging { get { return true; } }
            public CyCommandID RefreshCommandId { get { return null; } }
            public event EventHandler<CyDebugStateEventArgs> DebugStateChanged { add { } remove { } }
            public event EventHandler MemoryChanged { add { } remove { } }
            public event EventHandler BreakpointChanged { add { } remove { } }
            public void ReadMemory(uint address, ulong count, Action<CyErr, uint, byte[]> callback) { callback(CyErr.OK, address, new[] { Value }); }
            public void WriteMemory(uint address, byte[] data, Action<CyErr> callback) { }
            public void ClearCacheMemory() { }
            public CyErr AddAddrWatchPoint(uint address, uint size, CyAutoDbgWatchType type, ICyBreakpointFilter filter) { return CyErr.OK; }
            public void RemoveBreakpoint(ICyBreakpoint breakpoint) { }
            public IEnumerable<ICyBreakpoint> GetBreakpointsAt(uint address, byte[] bits) { return new ICyBreakpoint[0]; }
            public CyPopupMenu GetBreakpointMenu(ICollection<ICyBreakpoint> breakpoints) { return null; }
            public bool Enabled { get { return true; } }
            public void GetHardwareAddress(out ulong address) { address = 0x40005800; }
        }

        static bool Hit(ICyBreakpointFilter filter, Target target, byte value)
        {
            target.Value = value;
            bool? breaks = null;
            filter.ShouldBreakpointTrigger(target, target, (bpt, trigger) => breaks = trigger);
            return breaks.Value;
        }

        [Fact]
        public void ASwitchBreakpointBreaksOnTheChangeItWatchesOnce()
        {
            // A mux switch: bits 2-3 of the register, closed when they read 01.
            byte[] mask = { 0x0C }, code = { 0x04 }, start = { 0x00 };
            var target = new Target();

            var onClose = (ICyBreakpointFilter)Activator.CreateInstance(Filter, mask, code, start, 0x40005800UL, CyAutoDbgSwitchBreakOnState.Closed);
            Assert.False(Hit(onClose, target, 0x08));   // another arm of the mux
            Assert.True(Hit(onClose, target, 0x05));    // closes (bit 0 is another switch's)
            Assert.False(Hit(onClose, target, 0x04));   // stays closed
            Assert.False(Hit(onClose, target, 0x00));   // opens

            var onOpen = (ICyBreakpointFilter)Activator.CreateInstance(Filter, mask, code, new byte[] { 0x04 }, 0x40005800UL, CyAutoDbgSwitchBreakOnState.Open);
            Assert.False(Hit(onOpen, target, 0x04));
            Assert.True(Hit(onOpen, target, 0x0C));

            var onChange = (ICyBreakpointFilter)Activator.CreateInstance(Filter, mask, code, start, 0x40005800UL, CyAutoDbgSwitchBreakOnState.Changed);
            Assert.True(Hit(onChange, target, 0x04));
            Assert.False(Hit(onChange, target, 0x04));
            Assert.True(Hit(onChange, target, 0x08));
            Assert.False(Hit(onChange, target, 0x0C));  // from one other arm to another: not this switch
        }
    }
}
