namespace CapSense.Tuner.CmdController.Commands
{
    /// <summary>
    /// Decsribes the command for saving the graph of the current sensor value. 
    /// </summary>
    internal class CySaveGraphCmd : CyCommand
    {
        /// <summary>
        /// Registers itself under CyECommandType.SaveGraph; adding it to a manager replaces any
        /// command already held for that type.
        /// </summary>
        public CySaveGraphCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.SaveGraph, handler)
        {
        }
    }
}
