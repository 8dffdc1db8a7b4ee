using System.IO;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Filenames and paths for a variety of external executables such as omf2elf, strip, objcopy, etc.
    /// </summary>
    public static class CyExternalExecutables
    {
        /// <summary>
        /// The relative path to the 8051 binaries.
        /// </summary>
        public const string RELPATH_GNU_8051_BIN = "import\\gnu\\c8051\\1.0\\bin";
        // c8051-elf binaries. These are simple names, without paths.
        public const string PSOC3_EXE_ADDR2LINE = "c8051-elf-addr2line.exe";
        public const string PSOC3_EXE_AR = "c8051-elf-ar.exe";
        public const string PSOC3_EXE_CPPFILT = "c8051-elf-c++filt.exe";
        public const string PSOC3_EXE_GDB = "c8051-elf-gdb.exe";
        public const string PSOC3_EXE_NM = "c8051-elf-nm.exe";
        public const string PSOC3_EXE_OBJCOPY = "c8051-elf-objcopy.exe";
        public const string PSOC3_EXE_OBJDUMP = "c8051-elf-objdump.exe";
        public const string PSOC3_EXE_RANLIB = "c8051-elf-ranlib.exe";
        public const string PSOC3_EXE_READELF = "c8051-elf-readelf.exe";
        public const string PSOC3_EXE_RUN = "c8051-elf-run.exe";
        public const string PSOC3_EXE_SIZE = "c8051-elf-size.exe";
        public const string PSOC3_EXE_STRINGS = "c8051-elf-strings.exe";
        public const string PSOC3_EXE_STRIP = "c8051-elf-strip.exe";
        public const string PSOC3_EXE_OMF2ELF = "c8051-elf-omf2elf.exe";
        public const string PSOC3_EXE_STUB = "callelor.exe";
        // E2 tools
        public const string EXE_CYELFTOOL = "cyelftool.exe";

        /// <summary>
        /// The relative path to the ARM binaries.
        /// </summary>
        public const string RELPATH_GNU_ARM_BIN = "import\\gnu\\arm\\4.9.3\\bin\\";
        // arm-none-eabi binaries. These are simple names, without paths.
        public const string ARM_EXE_ADDR2LINE = "arm-none-eabi-addr2line.exe";
        public const string ARM_EXE_AR = "arm-none-eabi-ar.exe";
        public const string ARM_EXE_CPPFILT = "arm-none-eabi-c++filt.exe";
        public const string ARM_EXE_GDB = "arm-none-eabi-gdb.exe";
        public const string ARM_EXE_NM = "arm-none-eabi-nm.exe";
        public const string ARM_EXE_OBJCOPY = "arm-none-eabi-objcopy.exe";
        public const string ARM_EXE_OBJDUMP = "arm-none-eabi-objdump.exe";
        public const string ARM_EXE_RANLIB = "arm-none-eabi-ranlib.exe";
        public const string ARM_EXE_READELF = "arm-none-eabi-readelf.exe";
        public const string ARM_EXE_RUN = "arm-none-eabi-run.exe";
        public const string ARM_EXE_SIZE = "arm-none-eabi-size.exe";
        public const string ARM_EXE_STRINGS = "arm-none-eabi-strings.exe";
        public const string ARM_EXE_STRIP = "arm-none-eabi-strip.exe";

        #region Hardcoded Paths

        /// <summary>
        /// The hard coded absolute path to the PSoC3 binaries.
        /// </summary>
        public static readonly string PSOC3_BIN = Path.Combine(CyApp.Current.InstallLocation, RELPATH_GNU_8051_BIN.Replace('\\', Path.DirectorySeparatorChar));

        // c8051-elf binaries. These are the full path (not the relative).
        public static readonly string PSOC3_EXEPATH_SIZE = Path.Combine(PSOC3_BIN, PSOC3_EXE_SIZE);
        public static readonly string PSOC3_EXEPATH_OMF2ELF = Path.Combine(PSOC3_BIN, PSOC3_EXE_OMF2ELF);
        public static readonly string PSOC3_EXEPATH_READELF = Path.Combine(PSOC3_BIN, PSOC3_EXE_READELF);

        // E2 tools
        public static readonly string EXEPATH_CYELFTOOL = Path.Combine(CyApp.Current.InstallLocation, "bin", EXE_CYELFTOOL);

        /// <summary>
        /// The hard coded absolute path to the ARM binaries.
        /// </summary>
        public static readonly string ARM_BIN = Path.Combine(CyApp.Current.InstallLocation, RELPATH_GNU_ARM_BIN);

        // Full path to arm-none-eabi-nm.exe.
        public static readonly string ARM_GDB_EXEPATH_NM = Path.Combine(ARM_BIN, ARM_EXE_NM);
        #endregion Hardcoded Paths
    }
}
