using CapSense_P4_v3_0.Tuner.CmdController;

namespace CapSense_P4_v3_0.Tuner.CmdController.Commands
{
    /// <summary>
    /// A command that initiates the stop operation
    /// </summary>
    class CyStopCmd : CyCommand
    {
		/// <summary>
		/// Constructs the CyStopCmd object
		/// </summary>
		/// <param name="parent">A CyCommand parent object</param>
		/// <param name="handler">A command handler</param>
		public CyStopCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.Stop, handler)
        {
        }
    }
}
