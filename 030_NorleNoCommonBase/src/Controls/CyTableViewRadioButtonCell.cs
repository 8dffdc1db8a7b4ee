using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>
    /// A radio button in a cell (its owner groups them: the table does not). A click checks it when
    /// it hits the button, or anywhere in the cell with RelaxedHitTest.
    /// </summary>
    public class CyTableViewRadioButtonCell : CyTableViewCell
    {
        public bool RelaxedHitTest { get; set; }

        public bool Checked
        {
            get { return Value is bool && (bool)Value; }
            set { Value = value; }
        }

        /// <summary>The button, centred in the cell's bounds.</summary>
        private static Rectangle ButtonBounds(Rectangle cell)
        {
            Size glyph = new Size(13, 13);
            return new Rectangle(cell.X + (cell.Width - glyph.Width) / 2, cell.Y + (cell.Height - glyph.Height) / 2, glyph.Width, glyph.Height);
        }

        protected override void DrawContents(Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style)
        {
            RadioButtonRenderer.DrawRadioButton(g, ButtonBounds(Bounds).Location, Checked ? RadioButtonState.CheckedNormal : RadioButtonState.UncheckedNormal);
        }

        public override Size GetPrefferedContentSize(Graphics g, int widthRestriction, int heightRestriction, CyTableViewStyle style)
        {
            return ButtonBounds(Bounds).Size + style.Padding.Size;
        }

        public override bool IsHittingContents(Point pt)
        {
            return RelaxedHitTest ? IsHitting(pt) : ButtonBounds(Bounds).Contains(pt);
        }

        protected override void OnMouseClick(CyTableViewMouseEventArgs e)
        {
            if (!ReadOnly && e.Button == MouseButtons.Left && (RelaxedHitTest || ButtonBounds(ClientBounds()).Contains(e.Location)))
            {
                Checked = true;
            }
        }

        protected internal override bool ProcessSpaceKey(Keys keyData)
        {
            if (ReadOnly) return false;
            Checked = true;
            return true;
        }
    }
}
