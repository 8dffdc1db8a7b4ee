namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Describes the command needed to open the protocol configuration window.
    /// </summary>
    internal class CyProtocolConfigCmd : CyCommand
    {
        /// <summary>
        /// Initializes a command object for the status of the protocol configuration window.
        /// </summary>
        public CyProtocolConfigCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.ProtocolConfiguration, handler)
        {
        }
    }
}
