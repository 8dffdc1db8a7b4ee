namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Describes the command needed to apply defined settings to device.
    /// </summary>
    internal class CyApplyToDeviceCmd : CyCommand
    {
        /// <summary>
        /// Initializes a command object for the status of the apply to device command
        /// </summary>
        public CyApplyToDeviceCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.ApplyToDevice, handler)
        {
        }
    }
}
