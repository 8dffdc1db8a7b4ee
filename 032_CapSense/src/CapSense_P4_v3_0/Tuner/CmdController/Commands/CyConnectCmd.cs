using CapSense_P4_v3_0.Tuner.CmdController;

namespace CapSense_P4_v3_0.Tuner.CmdController.Commands
{
    /// <summary>
    /// A command that tries to connect to a device
    /// </summary>
    class CyConnectCmd : CyCommand
    {
		/// <summary>
		/// Constructs the CyConnectCmd object
		/// </summary>
		/// <param name="parent">A CyCommand parent object</param>
		/// <param name="handler">A command handler</param>
		public CyConnectCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.Connect, handler)
        {
        }
    }
}
