using System;
using System.Windows.Forms;

namespace CapSense.Controls
{
    public class CyTreeView : TreeView
    {
		#region Constructor

		public CyTreeView() : base()
		{
		}

		#endregion

		#region Window Message Processing
		protected override void WndProc(ref Message m)
		{
			// Discard WM_ERASEBKGND. This helps improve flickering when clicking on nodes in the tree view
			const int WM_ERASEBKGND = 0x14;
			// Skipping background erase stops the flash between erase and repaint.
			if (m.Msg == WM_ERASEBKGND)
			{	
				return;
			}

			// Discard double-clicks so that the default double-click handling doesn't occur.
            if (m.Msg == 0x0203 /*WM_LBUTTONDBLCLK*/)
            {
                // Returning before base.WndProc stops the tree view expanding or collapsing the
                // node on double-click.
                m.Result = IntPtr.Zero;
                return;
            }

			base.WndProc(ref m);
		}
		#endregion
	}
}
