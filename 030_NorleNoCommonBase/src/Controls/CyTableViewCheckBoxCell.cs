// Written from its callers (033's interrupt and DMA tables): a check box in a cell; a click on it, or the space
// key, toggles it unless the cell is read-only (the table's CellValueChanged follows).
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace NorleNo.Common.Base.Controls
{
    public class CyTableViewCheckBoxCell : CyTableViewCell
    {
        public CyTableViewCheckBoxCell(bool readOnly)
        {
            ReadOnly = readOnly;
        }

        public CyTableViewCheckBoxCell(bool readOnly, bool isChecked) : this(readOnly)
        {
            Checked = isChecked;
        }

        /// <summary>The box shows neither checked nor unchecked (a mixed state) until the user toggles it.</summary>
        public bool CheckStateIndeterminate { get; set; }

        public bool Checked
        {
            get { return Value is bool && (bool)Value; }
            set { Value = value; }
        }

        /// <summary>The box, centred in the cell's bounds.</summary>
        private static Rectangle BoxBounds(Rectangle cell)
        {
            Size glyph = new Size(13, 13);
            return new Rectangle(cell.X + (cell.Width - glyph.Width) / 2, cell.Y + (cell.Height - glyph.Height) / 2, glyph.Width, glyph.Height);
        }

        protected override void DrawContents(Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style)
        {
            CheckBoxState state = CheckStateIndeterminate ? (ReadOnly ? CheckBoxState.MixedDisabled : CheckBoxState.MixedNormal)
                : Checked ? (ReadOnly ? CheckBoxState.CheckedDisabled : CheckBoxState.CheckedNormal)
                : (ReadOnly ? CheckBoxState.UncheckedDisabled : CheckBoxState.UncheckedNormal);
            CheckBoxRenderer.DrawCheckBox(g, BoxBounds(Bounds).Location, state);
        }

        public override Size GetPrefferedContentSize(Graphics g, int widthRestriction, int heightRestriction, CyTableViewStyle style)
        {
            return BoxBounds(Bounds).Size + style.Padding.Size;
        }

        protected override void OnMouseClick(CyTableViewMouseEventArgs e)
        {
            if (!ReadOnly && e.Button == MouseButtons.Left && BoxBounds(ClientBounds()).Contains(e.Location))
            {
                CheckStateIndeterminate = false;
                Checked = !Checked;
            }
        }

        protected internal override bool ProcessSpaceKey(Keys keyData)
        {
            if (ReadOnly) return false;
            CheckStateIndeterminate = false;
            Checked = !Checked;
            return true;
        }
    }
}
