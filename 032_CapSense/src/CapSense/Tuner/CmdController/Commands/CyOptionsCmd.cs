namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Describes the command needed to set CapSense settings.
    /// </summary>
    internal class CyOptionsCmd : CyCommand
    {
        /// <summary>
        /// Initializes a command object for the Options command.
        /// </summary>
        public CyOptionsCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.Options, handler)
        {
        }
    }
}
