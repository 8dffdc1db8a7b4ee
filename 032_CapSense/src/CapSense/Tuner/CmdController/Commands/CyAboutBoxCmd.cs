namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Describes the command needed to display the about box for the software.
    /// </summary>
    internal class CyAboutBoxCmd : CyCommand
    {
        /// <summary>
        /// Initializes a command object for the status of the about command
        /// </summary>
        public CyAboutBoxCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.About, handler)
        {
        }
    }
}
