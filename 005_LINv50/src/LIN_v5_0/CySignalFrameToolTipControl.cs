using System.Drawing;
using System.Windows.Forms;

namespace LIN_v5_0
{
    /// <summary>
    /// The control a CyControlBasedToolTip shows over a signal: the signal's name, ID, type and
    /// length, and the frame that holds it (none for a signal in the pocket).
    /// </summary>
    public class CySignalFrameToolTipControl : UserControl
    {
        private readonly Label m_label = new Label { AutoSize = true, Location = new Point(3, 3) };

        public CySignalFrameToolTipControl()
        {
            Controls.Add(m_label);
        }

        public void Associate(CySignal signal, GarbeRiaFrame frame)
        {
            string text = signal == null ? string.Empty : string.Format("Signal: {0} (ID {1})\nType: {2}, {3} bits",
                signal.Name, signal.ID, signal.Type, signal.LengthInBits);
            if (frame != null)
                text += string.Format("\nFrame: {0} (ID 0x{1:X2})", frame.Name, frame.ID);
            m_label.Text = text;
            Size = new Size(m_label.PreferredWidth + 6, m_label.PreferredHeight + 6);
        }
    }
}
