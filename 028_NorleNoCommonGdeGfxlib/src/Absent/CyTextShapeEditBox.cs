using System;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Common.Controls
{
    /// <summary>
    /// The rich text box a CyTextShape puts on the canvas while its text is edited in place. It
    /// can refuse typed characters through CharValidatorDelegate and reports the Enter key
    /// through EnterPressed, whose handler may mark the key handled.
    /// </summary>
    public class CyTextShapeEditBox : RichTextBox
    {
        /// <summary>Returns false for a character that may not be typed.</summary>
        public delegate bool CharValidator(char c);

        public CharValidator CharValidatorDelegate { get; set; }

        public event EventHandler<CyHandlableEventArgs> EnterPressed;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && EnterPressed != null)
            {
                CyHandlableEventArgs args = new CyHandlableEventArgs();
                EnterPressed(this, args);
                if (args.Handled)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (CharValidatorDelegate != null && !char.IsControl(e.KeyChar) && !CharValidatorDelegate(e.KeyChar))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }
}
