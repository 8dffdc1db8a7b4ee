using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BLE_PDL_v2_10
{
    /// <summary>
    /// Clipboard based parameter editing wrapper control, wrapper class for ALL parameter editing GUIs.
    /// This class is a necessary for any Component Instance that replicates itself(like schematic macros),
    /// otherwise all sets interact with each other. This class contains an additional member thats  traps
    /// windows clipboard events.
    /// </summary>
    public class CyEditingWrapperCbControl : CyEditingWrapperControl
    {
        /// <summary>
        /// Next window in the clipboard viewer chain, as returned by SetClipboardViewer; every
        /// clipboard message must be passed on to it so the chain keeps working.
        /// </summary>
        private IntPtr m_nextClipboardViewer;

        [DllImport("User32.dll", SetLastError = true)]
        protected static extern IntPtr SetClipboardViewer(IntPtr hWndNewViewer);


        [DllImport("User32.dll", SetLastError = true)]
        public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hwnd, uint wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Virtual function to allow override of clipboard events in derived wrapper classes
        /// </summary>
        /// <param name="e">arguments</param>
        protected virtual void OnClipboardContentsChanged(EventArgs e)
        {
            //empty
        }

        protected CyEditingWrapperCbControl() :
            base()
        {

        }

        /// <summary>
        /// Default constructor that sets up the clipboard event traps
        /// </summary>
        /// <param name="parameters">parameter object from the editing framework</param>
        public CyEditingWrapperCbControl(CyParameters parameters) :
            base(parameters)
        {
            // Add a window message handler for windows messages.
            m_nextClipboardViewer = SetClipboardViewer(this.Handle);
        }

        /// <summary>
        /// Window procedure
        /// Intercepts clipboard events, like copy and paste and notifies derived classes
        /// </summary>
        /// <param name="m">message</param>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                /* WM_DRAWCLIPBOARD */
                case 0x308:
                    OnClipboardContentsChanged(EventArgs.Empty);
                    SendMessage(m_nextClipboardViewer, (uint)m.Msg, m.WParam, m.LParam);
                    break;

                /* WM_CHANGECBCHAIN */
                case 0x30d:
                    // When the window being removed is our direct successor, the new successor in
                    // LParam takes its place and nothing is forwarded; otherwise the notice goes
                    // on down the chain.
                    if (m.WParam == m_nextClipboardViewer) //if the first chain in link chain
                    {
                        m_nextClipboardViewer = m.LParam;  //change the top of the chain
                    }
                    else
                    {
                        SendMessage(m_nextClipboardViewer, (uint)m.Msg, m.WParam, m.LParam);
                    }
                    break;

                default:
                    // All other messages go to the normal Windows Forms handling.
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}
