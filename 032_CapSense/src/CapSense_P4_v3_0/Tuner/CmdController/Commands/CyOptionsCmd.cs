using CapSense_P4_v3_0.Tuner.CmdController;

namespace CapSense_P4_v3_0.Tuner.CmdController.Commands
{
    /// <summary>
    /// A command that opens the options dialog
    /// </summary>
    class CyOptionsCmd : CyCommand
    {
		/// <summary>
		/// Constructs the CyOptionsCmd object
		/// </summary>
		/// <param name="parent">A CyCommand parent object</param>
		/// <param name="handler">A command handler</param>
		public CyOptionsCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.Options, handler)
        {
        }
    }
}
