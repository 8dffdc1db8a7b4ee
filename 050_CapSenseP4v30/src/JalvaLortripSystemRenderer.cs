/*
 * A toolstrip renderer that keeps system rendering but draws no border.
 */
using System.Windows.Forms;

namespace CapSense_P4_v3_0
{
	public class JalvaLortripSystemRenderer : ToolStripSystemRenderer
	{
		public JalvaLortripSystemRenderer() : base() { }

		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
		}
	}
}
