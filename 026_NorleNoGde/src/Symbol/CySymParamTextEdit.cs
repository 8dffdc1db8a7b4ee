/*****************************************************************************
CySymParamTextEdit.cs

Custom Type editor for multi-line text editor for the Object Property Grid
Window.  This is useful for doing multi-line text in read-only windows.
******************************************************************************/

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

using NorleNo.Common.Base;

namespace NorleNo.Gde.Symbol
{
    /// <summary>
    /// Property grid editor that edits a value as text in a modal CySyntaxDialog, using the Font
    /// property when one is set.
    /// </summary>
    public class CySymParamTextEdit : UITypeEditor
    {
        public CySymParamTextEdit()
            : base()
        {
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {

            DialogResult dialogResult;
            NorleNo.Common.Base.Controls.CySyntaxDialog dialog;

            // Editing starts from value.ToString(). If the dialog is not confirmed, this text is
            // returned, so the result is always a string.
            string InitialText = value.ToString();
            string NewText = InitialText;

            dialog = new NorleNo.Common.Base.Controls.CySyntaxDialog();
            dialog.DocumentText = value.ToString();
            if (Font != null)
            {
                dialog.DocumentFont = Font;
            }

            // Only an OK result replaces the text.
            dialogResult = dialog.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                NewText = dialog.DocumentText;
            }

            return NewText;
        }

        /// <summary>
        /// Modal makes the grid show an ellipsis button that opens EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public Font Font
        {
            get
            {
                return m_font;
            }
            set
            {
                m_font = value;
            }
        }

        /// <summary>
        /// While this is null, the dialog keeps its own default font.
        /// </summary>
        private Font m_font = null;
    }
}
