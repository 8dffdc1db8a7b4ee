#region Using Directives


#endregion Using Directives


namespace NorleNo.Common.Debugger.GDB
{
  /// <summary>
  /// Tools in the toolchain that the debugger can locate and launch.
  /// </summary>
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
    STUB
  }
}
