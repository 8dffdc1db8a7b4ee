namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Describes the command needed to stop the communication process.
    /// </summary>
    internal class CyStopCmd : CyCommand
    {
        /// <summary>
        /// Initializes a command object for the Stop command.
        /// </summary>
        public CyStopCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.Stop, handler)
        {
        }
    }
}
