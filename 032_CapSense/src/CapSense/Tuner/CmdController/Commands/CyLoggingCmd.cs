namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Describes the command needed to enable/disable logging options.
    /// </summary>
    internal class CyLoggingCmd : CyCommand
    {
        ///<summary>
        /// Initializes a command object for the Logging command
        ///</summary>
        public CyLoggingCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.Logging, handler)
        {
        }
    }
}
