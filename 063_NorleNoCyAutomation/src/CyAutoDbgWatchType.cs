// Written from its callers (049's GDB/MI session, 057's frontend): the watchpoint kinds and run state of the IDE's debugger automation.
namespace NorleNo.CyAutomation
{
    /// <summary>What a debugger watchpoint breaks on: a write (GDB's watch), a read (rwatch) or either (awatch).</summary>
    public enum CyAutoDbgWatchType
    {
        Write,
        Read,
        ReadWrite,
    }

    /// <summary>Whether a debug session runs.</summary>
    public enum CyAutoDbgRunState
    {
        NotRunning,
        Running,
    }
}
