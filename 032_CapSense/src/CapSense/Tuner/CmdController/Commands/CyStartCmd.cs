namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Describes the command needed to start the communication process.
    /// </summary>
    internal class CyStartCmd : CyCommand
    {
        /// <summary>
        /// Initializes a command object for the Start command.
        /// </summary>
        public CyStartCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.Start, handler)
        {
        }
    }
}
