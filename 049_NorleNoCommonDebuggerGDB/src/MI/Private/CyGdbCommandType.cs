/*
 * Names the kinds of GDB command: break, data read or write, interrupt, run, user command or
 * unknown.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Debugger.GDB.MI;

namespace NorleNo.Common.Debugger.GDB.MI.Private
{
    public enum CyGdbCommandType
    {
        BREAK,
        DATA_READ,
        DATA_WRITE,
        INTERRUPT,
        RUN,
        UNKNOWN,
        USER_COMMAND
    }
}
