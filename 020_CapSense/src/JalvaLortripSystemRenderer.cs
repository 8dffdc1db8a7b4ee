/*
 * A toolstrip renderer that keeps system rendering but draws no border around the toolstrip.
 */
using System.Windows.Forms;

namespace CapSense
{
    public class JalvaLortripSystemRenderer : ToolStripSystemRenderer
    {
        public JalvaLortripSystemRenderer()
            :base()
        {
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
