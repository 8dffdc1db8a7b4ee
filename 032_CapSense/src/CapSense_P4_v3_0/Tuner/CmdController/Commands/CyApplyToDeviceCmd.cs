using CapSense_P4_v3_0.Tuner.CmdController;

namespace CapSense_P4_v3_0.Tuner.CmdController.Commands
{
    /// <summary>
    /// A command that applies the tuner's settings to the device
    /// </summary>
    class CyApplyToDeviceCmd : CyCommand
    {
		/// <summary>
		/// Constructs the CyApplyToDeviceCmd object
		/// </summary>
		/// <param name="parent">A CyCommand parent object</param>
		/// <param name="handler">A command handler</param>
		public CyApplyToDeviceCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.ApplyToDevice, handler)
        {
        }
    }
}
