using CapSense_P4_v3_0.Tuner.CmdController;

namespace CapSense_P4_v3_0.Tuner.CmdController.Commands
{
    /// <summary>
    /// A command that opens the protocol configuration dialog
    /// </summary>
    class CyProtocolConfigCmd : CyCommand
    {
		/// <summary>
		/// Constructs the CyProtocolConfigCmd object
		/// </summary>
		/// <param name="parent">A CyCommand parent object</param>
		/// <param name="handler">A command handler</param>
		public CyProtocolConfigCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.ProtocolConfiguration, handler)
        {
        }
    }
}
