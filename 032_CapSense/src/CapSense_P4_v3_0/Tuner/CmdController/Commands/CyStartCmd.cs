using CapSense_P4_v3_0.Tuner.CmdController;

namespace CapSense_P4_v3_0.Tuner.CmdController.Commands
{
    /// <summary>
    /// A command that initiates the start operation of the component
    /// </summary>
    class CyStartCmd : CyCommand
    {
		/// <summary>
		/// Constructs the CyStartCmd object
		/// </summary>
		/// <param name="parent">A CyCommand parent object</param>
		/// <param name="handler">A command handler</param>
		public CyStartCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.Start, handler)
        {
        }
    }
}
