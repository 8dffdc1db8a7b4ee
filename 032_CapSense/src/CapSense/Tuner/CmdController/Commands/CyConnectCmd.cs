namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Describes the command needed to connect to the communication device.
    /// </summary>
    internal class CyConnectCmd : CyCommand
    {
        /// <summary>
        /// Initializes a command object for the Connect command
        /// </summary>
        public CyConnectCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.Connect, handler)
        {
        }
    }
}
