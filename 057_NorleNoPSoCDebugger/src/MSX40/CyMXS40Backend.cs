/*
 * ARM GDB backend for MXS40 that pairs a new CyMXS40Hardware with the stub executable name;
 * reading ResetVectorAddr throws NotSupportedException.
 */
using System;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Debugger.GDB;

namespace NorleNo.PSoC.Debugger.MSX40
{
    public class CyMXS40Backend : CyArmGdbBackend
    {
        private const string EXE_STUB = "callelor.exe";
   
        public CyMXS40Backend()
            : base(new CyMXS40Hardware(), EXE_STUB)
        {

        }

        protected override ulong ResetVectorAddr
        {
            get { throw new NotSupportedException(); }
        }

    }
}
