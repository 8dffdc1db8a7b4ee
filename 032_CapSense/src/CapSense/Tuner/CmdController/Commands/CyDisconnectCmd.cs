namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Describes the command needed to disconnect from the communication device.
    /// </summary>
    internal class CyDisconnectCmd : CyCommand
    {
        /// <summary>
        /// Initializes a command object for the Disconnect command
        /// </summary>
        public CyDisconnectCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.Disconnect, handler)
        {
        }
    }
}
