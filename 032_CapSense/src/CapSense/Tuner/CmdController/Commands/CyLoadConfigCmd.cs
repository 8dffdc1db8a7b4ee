namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Describes the command needed to load configuration settings from a file
    /// </summary>
    internal class CyLoadConfigCmd : CyCommand
    {
        /// <summary>
        /// Initializes a command object for the status of the Open menu
        /// </summary>
        public CyLoadConfigCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.LoadConfig, handler)
        {
        }
    }
}
