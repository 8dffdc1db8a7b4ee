namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Describes the command needed to exit the application.
    /// </summary>
    internal class CyExitCmd : CyCommand
    {
        /// <summary>
        /// Initializes a command object for the Exit command.
        /// </summary>
        public CyExitCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.Exit, handler)
        {
        }
    }
}
