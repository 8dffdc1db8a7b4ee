namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Describes the command needed to apply defined settings to project.
    /// </summary>
    internal class CyApplyToProjectCmd : CyCommand
    {
        /// <summary>
        /// Initializes a command object for the status of the apply to project command
        /// </summary>
        public CyApplyToProjectCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.ApplyToProject, handler)
        {
        }
    }
}
