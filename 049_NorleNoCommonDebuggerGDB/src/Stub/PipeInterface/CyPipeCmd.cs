using NorleNo.Common.Base;

namespace NorleNo.Common.Debugger.GDB.Stub.PipeInterface
{
    /// <summary>
    /// A request to the stub that GDB passes on as a "monitor" command: the command's text, and the
    /// handling of the stub's answer (its output) or of the failure.
    /// </summary>
    public abstract class CyPipeCmd
    {
        public abstract string CommandText { get; }

        public abstract CyErr ParseOutput(string output);

        public abstract void ReportError(CyErr err);
    }
}
