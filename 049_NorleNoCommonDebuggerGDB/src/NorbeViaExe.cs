/*
 * Names the toolchain programs and the stub that a backend can launch. Each mixed-case member is
 * an alias equal to its upper-case member, so both names select the same value.
 */
#region Using Directives


#endregion Using Directives


namespace NorleNo.Common.Debugger.GDB
{
  public enum NorbeViaExe
  {
    ADDR_2_LINE,
    AR,
    CPP_FILT,
    GDB,
    NM,
    OBJ_COPY,
    OBJ_DUMP,
    RAN_LIB,
    READ_ELF,
    RUN,
    SIZE,
    STRINGS,
    STRIP,
    STUB,
    // The names the PSoC 3 backend (057) uses.
    Addf2Line = ADDR_2_LINE,
    Ar = AR,
    Cppfilt = CPP_FILT,
    Gdb = GDB,
    Nm = NM,
    Objcopy = OBJ_COPY,
    Objdump = OBJ_DUMP,
    Ranlb = RAN_LIB,
    Readelf = READ_ELF,
    Run = RUN,
    Size = SIZE,
    Strings = STRINGS,
    Strip = STRIP,
    Stub = STUB
  }
}
