/*
 * GDB-based backend for PSoC5 targets, built on CyPSoC5Hardware. StartSession runs the shared PSoC
 * session setup before the base session starts. After programming, PostProgramInitialize sets the
 * target running with a hardware breakpoint at the Reset symbol, runs the base initialization, and
 * then clears breakpoints. GetResetBreakpointAddress finds that symbol, and ResetVectorAddr uses
 * its refined form.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Debugger.Extensions.Debugger;

namespace NorleNo.PSoC.Debugger.PSoC5
{
    public class CyPsoc5Backend : CyArmGdbBackend
    {
        public const string RESET_VECTOR = "Reset";
        public const string DEBUG_SYMBOL_ENABLED = "debugEnabled";
        private const string EXE_STUB = "callelor.exe";

        public CyPsoc5Backend()
            : base(new CyPSoC5Hardware(), EXE_STUB) { }

        #region ICyDebugBackend Members

        public override string Name
        {
            get { return "PSoC5_GDB"; }
        }

        #endregion

        #region CyDebugBackend Members

        protected override ulong ResetVectorAddr { get { return GetResetBreakpointAddress(false); } }

        /// <summary>
        /// With init true, it returns the Reset symbol address with bit 0 cleared, so 0x0125
        /// becomes 0x0124; with no such symbol the result is 0. With init false, it then prefers
        /// the address of the ProgramData entry at addr+2, falls back to addr+4, and keeps the raw
        /// address when neither exists.
        /// </summary>
        private ulong GetResetBreakpointAddress(bool init)
        {
            ulong addr = 0;
            foreach (CyDebugSymbolData sym in ProgramData.Symbols)
            {
                if (sym.Name == RESET_VECTOR)
                {
                    addr = sym.Addr & 0xFFFFFFFE; // Mask off thumb bit
                    break;
                }
            }

            if (!init)
            {
                var disasm = ProgramData[addr + 2]; // +2 needed to skip first amino on stack
                if (disasm == null)
                {
                    disasm = ProgramData[addr + 2 + 2]; // if the first amino was a bx, guess and skip 4 bytes
                }
                if (disasm != null)
                {
                    addr = disasm.Address;
                }
            }
            return addr;
        }

        public override CyErr StartSession(ICySupportedTarget device, bool reprogrammed, string debugFile, IEnumerable<string> sourcePaths)
        {
            // The shared setup must succeed before the GDB session is started; its error ends the
            // call.
            CyErr err = CyPsocBackend.StartSession(device, "75C2148C-3656-4d8a-846D-0CAE99AB6FF7");
            if (err.IsOk)
            {
                err = base.StartSession(device, reprogrammed, debugFile, sourcePaths);
            }
            return err;
        }

        protected override CyErr PostProgramInitialize(ICySupportedTarget target)
        {
            CyErr err = CyErr.Ok;
            // The raw symbol address is used here, not the refined ResetVectorAddr.
            ulong addr = GetResetBreakpointAddress(init: true);
            CyDebugAddress debugAddr;
            err = target.Hardware.CreateAddressFromHardware((uint)addr, out debugAddr);
            if (err.IsOk)
            {
                err = target.SetRunState(CyDeviceState.RUN);
            }
            if (err.IsOk)
            {
                // Install an H/W breakpoint to the first usable part of the "reset" assembly 
                // block (ie. after the stack setup)
                err = target.InsertBreakpoint(CyHardwareBreakpointType.H_W_BP, debugAddr, 2);
            }
            if (err.IsOk)
            {
                err = base.PostProgramInitialize(target);
            }
            // The cast assumes the target is a CyPSoC5Target; any other type makes it throw
            // InvalidCastException.
            if (err.IsOk)
            {
                // ensure system breakpoints are removed and the project breakpoints are installed
                ((CyPSoC5Target)target).ClearBreakpoints();
            }
            return err;
        }
        #endregion
    }
}
