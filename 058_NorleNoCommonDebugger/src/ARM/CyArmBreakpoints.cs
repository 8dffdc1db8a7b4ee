// Written from its callers (part 057's targets): the Cortex-M Flash Patch and Breakpoint unit (FPB,
// breakpoints) and the Data Watchpoint and Trace unit (DWT, watchpoints) of a target.
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Debugger.Extensions.Debugger;

namespace NorleNo.Common.Debugger.ARM
{
    public class CyArmBreakpoints
    {
        private const uint FP_CTRL = 0xE0002000;
        private const uint FP_COMP0 = 0xE0002008;
        private const uint DWT_CTRL = 0xE0001000;
        private const uint DWT_COMP0 = 0xE0001020;

        private readonly ICySupportedTarget m_target;

        public CyArmBreakpoints(ICySupportedTarget target)
        {
            m_target = target;
        }

        /// <summary>The address of each FPB comparator; null until Initialize.</summary>
        public uint[] Breakpoints { get; private set; }

        /// <summary>The base address (COMP; MASK +4, FUNCTION +8) of each DWT comparator; null until Initialize.</summary>
        public uint[] Watchpoints { get; private set; }

        /// <summary>Counts the comparators, enables the FPB and clears every comparator.</summary>
        public CyErr Initialize()
        {
            byte[] data;
            CyErr err = m_target.ReadMem(FP_CTRL, 4, out data);
            if (err.IsOk)
            {
                uint ctrl = CyDebugUtil.CreateNumber(data);
                Breakpoints = Enumerable.Range(0, (int)(((ctrl >> 8) & 0x70) | ((ctrl >> 4) & 0xF))).Select(i => FP_COMP0 + 4 * (uint)i).ToArray();
                err = m_target.ReadMem(DWT_CTRL, 4, out data);
            }
            if (err.IsOk)
            {
                Watchpoints = Enumerable.Range(0, (int)(CyDebugUtil.CreateNumber(data) >> 28)).Select(i => DWT_COMP0 + 16 * (uint)i).ToArray();
                err = m_target.WriteMem(FP_CTRL, CyDebugUtil.GetBytes(3));   // KEY | ENABLE
            }
            if (err.IsOk)
            {
                err = ClearBreakpoints();
            }
            return err;
        }

        public void InitializeForUnitTest(int numBreakpoints, int numWatchpoints)
        {
            Breakpoints = Enumerable.Range(0, numBreakpoints).Select(i => FP_COMP0 + 4 * (uint)i).ToArray();
            Watchpoints = Enumerable.Range(0, numWatchpoints).Select(i => DWT_COMP0 + 16 * (uint)i).ToArray();
        }

        /// <summary>FPB comparator: the word address, REPLACE by the halfword the breakpoint is in, ENABLE.</summary>
        public CyErr SetBreakpoint(uint index, uint address, bool enable)
        {
            uint value = enable ? (address & 0x1FFFFFFC) | ((address & 2) != 0 ? 0x80000000u : 0x40000000u) | 1 : 0;
            return m_target.WriteMem(Breakpoints[index], CyDebugUtil.GetBytes(value));
        }

        /// <summary>DWT comparator: the address, the number of address bits ignored, the match function (0 disables).</summary>
        public CyErr SetWatchpoint(uint index, uint address, byte mask, uint function)
        {
            uint comp = Watchpoints[index];
            CyErr err = m_target.WriteMem(comp, CyDebugUtil.GetBytes(address));
            if (err.IsOk)
            {
                err = m_target.WriteMem(comp + 4, CyDebugUtil.GetBytes(mask));
            }
            if (err.IsOk)
            {
                err = m_target.WriteMem(comp + 8, CyDebugUtil.GetBytes(function));
            }
            return err;
        }

        public CyErr ClearBreakpoints()
        {
            CyErr err = CyErr.Ok;
            for (uint i = 0; Breakpoints != null && i < Breakpoints.Length && err.IsOk; i++)
            {
                err = SetBreakpoint(i, 0, false);
            }
            for (uint i = 0; Watchpoints != null && i < Watchpoints.Length && err.IsOk; i++)
            {
                err = m_target.WriteMem(Watchpoints[i] + 8, CyDebugUtil.GetBytes(0));
            }
            return err;
        }
    }
}
