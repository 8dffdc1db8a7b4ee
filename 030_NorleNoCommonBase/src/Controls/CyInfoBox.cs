using System;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>
    /// The custom panel a message dialog shows under its text: the message and an option check box
    /// (e.g. "do not ask again") whose state the caller reads back after the dialog closes.
    /// The dialog that shows it supplies the buttons.
    /// </summary>
    public class CyInfoBox : UserControl
    {
        private readonly Label m_message = new Label();
        private readonly CheckBox m_option = new CheckBox();

        public CyInfoBox(string message, CyStsMsgType type, CyStsMsgResult result, bool optionChecked,
                         string yesText, string noText, string okText, string cancelText, string helpTopic)
        {
            m_message.Text = message;
            m_message.Dock = DockStyle.Top;
            m_option.Checked = optionChecked;
            m_option.Dock = DockStyle.Bottom;
            Controls.Add(m_option);
            Controls.Add(m_message);
        }

        public string OptionMessage
        {
            get { return m_option.Text; }
            set { m_option.Text = value; }
        }

        public bool OptionMessageChecked
        {
            get { return m_option.Checked; }
        }
    }
}
