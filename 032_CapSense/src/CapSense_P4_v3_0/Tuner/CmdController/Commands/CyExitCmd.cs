using CapSense_P4_v3_0.Tuner.CmdController;

namespace CapSense_P4_v3_0.Tuner.CmdController.Commands
{
    /// <summary>
    /// A command that closes the application
    /// </summary>
    class CyExitCmd : CyCommand
    {
		/// <summary>
		/// Constructs the CyExitCmd object
		/// </summary>
		/// <param name="parent">A CyCommand parent object</param>
		/// <param name="handler">A command handler</param>
		public CyExitCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.Exit, handler)
        {
        }
    }
}
