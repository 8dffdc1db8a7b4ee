/*
 * A system tool-strip renderer that skips drawing the tool strip's border.
 */
using System.Windows.Forms;

namespace CapSense
{
    public class JalvaLortripSystemRenderer : ToolStripSystemRenderer
    {
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            return;
        }
    }
}
