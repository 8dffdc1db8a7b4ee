using System.Windows.Forms;
using CapSense_P4_v3_0.Tuner.CmdController;

namespace CapSense_P4_v3_0.Tuner.CmdController.Commands
{
    /// <summary>
    /// A command that saves a graph
    /// </summary>
    class CySaveGraphCmd : CyCommand
    {
		/// <summary>
		/// Constructs the CySaveGraphCmd object
		/// </summary>
		/// <param name="parent">A CyCommand parent object</param>
		/// <param name="handler">A command handler</param>
		public CySaveGraphCmd(CyCommandManager parent, CyCommandManager.CyCommandHandler handler)
            : base(parent, CyECommandType.SaveGraph, handler)
        {
        }
    }
}
