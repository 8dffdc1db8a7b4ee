namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Describes the command needed to save configuration settings from the current configuration
    /// </summary>
    internal class CySaveConfigCmd : CyCommand
    {
        /// <summary>
        /// Initializes a command object for the status of the Save menu
        /// </summary>
        public CySaveConfigCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.SaveConfig, handler)
        {
        }
    }
}
