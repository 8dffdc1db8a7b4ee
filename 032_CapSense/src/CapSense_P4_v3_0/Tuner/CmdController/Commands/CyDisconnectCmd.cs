using CapSense_P4_v3_0.Tuner.CmdController;

namespace CapSense_P4_v3_0.Tuner.CmdController.Commands
{
    /// <summary>
    /// A command that disconnects from a device
    /// </summary>
    class CyDisconnectCmd : CyCommand
    {
        /// <summary>
		/// Constructs the CyDisconnectCmd object
		/// </summary>
		/// <param name="parent">A CyCommand parent object</param>
		/// <param name="handler">A command handler</param>
		public CyDisconnectCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.Disconnect, handler)
        {
        }
    }
}
