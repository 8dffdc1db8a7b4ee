namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Describes the command needed to display CapSense help files.
    /// </summary>
    internal class CyHelpCmd : CyCommand
    {
        /// <summary>
        /// Initializes a command object for the Help command.
        /// </summary>
        public CyHelpCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.Help, handler)
        {
        }
    }
}
