// Written from its callers (049's GDB/MI session): the watchpoint kinds of the IDE's debugger automation.
namespace NorleNo.CyAutomation
{
    /// <summary>What a debugger watchpoint breaks on: a write (GDB's watch), a read (rwatch) or either (awatch).</summary>
    public enum CyAutoDbgWatchType
    {
        Write,
        Read,
        ReadWrite,
    }
}
