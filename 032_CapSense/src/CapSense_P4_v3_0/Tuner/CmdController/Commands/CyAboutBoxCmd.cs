using CapSense_P4_v3_0.Tuner.CmdController;

namespace CapSense_P4_v3_0.Tuner.CmdController.Commands
{
    /// <summary>
    /// A command that opens the About box
    /// </summary>
    class CyAboutBoxCmd : CyCommand
    {
		/// <summary>
		/// Constructs the CyAboutBoxCmd object
		/// </summary>
		/// <param name="parent">A CyCommand parent object</param>
		/// <param name="handler">A command handler</param>
		public CyAboutBoxCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.About, handler)
        {
        }
    }
}
