/*
 * Tags each tree selection with the input that caused it. WndProc records a left-button press or
 * key press in m_action before the base control sees the message, and OnAfterSelect re-raises the
 * event with that action and then clears it. Left double-clicks never reach the base handler.
 */
using System;
using System.Windows.Forms;

namespace CapSense.Tuner.Controls
{
    public class CyCheckedTreeView : CyMultiTreeView
    {
        #region Constants
        const int WM_LBUTTONDOWN = 0x201;
        const int WM_LBUTTONDBLCLK = 0x203;
        const int WM_KEYDOWN = 0x100;
        #endregion Constants

        #region Methods

        private TreeViewAction m_action;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDOWN)
                m_action = TreeViewAction.ByMouse;
            else if (m.Msg == WM_KEYDOWN)
                m_action = TreeViewAction.ByKeyboard;

            if (m.Msg == WM_LBUTTONDBLCLK)
            {
                // override default handling for double left button
                // click and prevent switching node check state
                m.Result = IntPtr.Zero;
            }
            else
                base.WndProc(ref m);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            TreeViewEventArgs args = new TreeViewEventArgs(e.Node, m_action);
            base.OnAfterSelect(args);
            // The reset makes a later selection with no preceding mouse or key message, such as
            // one made from code, report Unknown.
            m_action = TreeViewAction.Unknown;
        }

        #endregion Methods
    }
}
