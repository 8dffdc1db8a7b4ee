using CapSense_P4_v3_0.Tuner.CmdController;

namespace CapSense_P4_v3_0.Tuner.CmdController.Commands
{
    /// <summary>
    /// A command that applies the tuner's settings to the project
    /// </summary>
    class CyApplyToProjectCmd : CyCommand
    {
		/// <summary>
		/// Constructs the CyApplyToProjectCmd object
		/// </summary>
		/// <param name="parent">A CyCommand parent object</param>
		/// <param name="handler">A command handler</param>
        public CyApplyToProjectCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.ApplyToProject, handler)
        {
        }
    }
}
