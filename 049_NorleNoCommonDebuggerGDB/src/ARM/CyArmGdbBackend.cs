// Written from its callers (057's ARM family backends); in 049, beside CyGdbBackend, because 058
// (which holds the namespace) cannot reference the GDB session.
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger.GDB;

namespace NorleNo.Common.Debugger.ARM
{
    /// <summary>
    /// The GDB backend of the ARM (Cortex-M) families: Debian's gdb-multiarch with the GNU ARM
    /// embedded toolchain's readelf and objdump, and the family's stub program from the
    /// application's bin folder.
    /// </summary>
    public abstract class CyArmGdbBackend : CyGdbBackend
    {
        private const ushort EM_ARM = 40;
        private readonly string m_stubExe;

        protected CyArmGdbBackend(CyArmHardware hardware, string stubExe)
            : base(hardware)
        {
            m_stubExe = stubExe;
        }

        protected override ushort ElfMachineCode
        {
            get { return EM_ARM; }
        }

        protected override string GetExePath(NorbeViaExe file)
        {
            switch (file)
            {
                case NorbeViaExe.GDB:
                    return "gdb-multiarch";
                case NorbeViaExe.STUB:
                    return Path.Combine(CyApp.GetCurrentApp().InstallLocation, "bin", m_stubExe);
                case NorbeViaExe.OBJ_DUMP:
                    return "arm-none-eabi-objdump";
                case NorbeViaExe.READ_ELF:
                    return "arm-none-eabi-readelf";
                default:
                    return null;
            }
        }
    }
}
