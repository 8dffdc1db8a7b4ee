// Written from its callers (026's component update tool): a table cell that shows one of its items; a click on
// it drops the items down, and the item chosen becomes its value (the table's CellValueChanged follows). The design-wide
// resource tables (033, 022) use it without a type (items of any kind) and shown as a plain text box when read-only.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>How a combo box cell shows its value: with its drop-down button, as plain text, or as the item's text (its description and value).</summary>
    public enum CyTableViewComboBoxDisplayStyle
    {
        ComboBox, TextWithDropDownButton = ComboBox,
        TextBox,
        DescriptionAndValue,
    }

    /// <summary>A combo box cell whose items may be of any kind.</summary>
    public class CyTableViewComboBoxCell : CyTableViewComboBoxCell<object>
    {
        public CyTableViewComboBoxCell(bool readOnly)
            : base(readOnly)
        {
        }
    }

    public class CyTableViewComboBoxCell<T> : CyTableViewCell where T : class
    {
        public CyTableViewComboBoxCell(bool readOnly)
        {
            ReadOnly = readOnly;
        }

        public List<T> Items { get; } = new List<T>();

        public CyTableViewComboBoxDisplayStyle DisplayStyle { get; set; }

        /// <summary>Only DropDownList is offered: the value is always one of the items.</summary>
        public ComboBoxStyle DropDownStyle { get; set; }

        /// <summary>The width of the drop-down list.</summary>
        public int DropDownWidth { get; set; }

        public T SelectedItem
        {
            get { return Value as T; }
            set { Value = value; }
        }

        /// <summary>The cell's style changed: it is drawn again.</summary>
        public void UpdateStyleOnEditingControl()
        {
            if (OwningTable != null)
            {
                OwningTable.Invalidate(this);
            }
        }

        protected override void DrawContents(Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style)
        {
            CyTableViewTextCell.CyTextInfo.Draw(g, SelectedItem == null ? string.Empty : SelectedItem.ToString(), style, contentBounds, GetForeColor(style));
            if (DisplayStyle != CyTableViewComboBoxDisplayStyle.TextBox)
            {
                ControlPaint.DrawComboButton(g, new Rectangle(contentBounds.Right - 16, contentBounds.Y, 16, contentBounds.Height),
                    ReadOnly ? ButtonState.Inactive : ButtonState.Normal);
            }
        }

        public override Size GetPrefferedContentSize(Graphics g, int widthRestriction, int heightRestriction, CyTableViewStyle style)
        {
            Size text = CyTableViewTextCell.CyTextInfo.CalculatePreferredSize(g, SelectedItem == null ? " " : SelectedItem.ToString(), style,
                new Rectangle(ContentBounds.Location, new Size(widthRestriction == -1 ? int.MaxValue : widthRestriction, int.MaxValue)));
            return new Size(text.Width + 16, text.Height);
        }

        protected override void OnMouseClick(CyTableViewMouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left || ReadOnly || OwningTable == null)
            {
                return;
            }
            var menu = new ContextMenuStrip { Width = DropDownWidth };
            foreach (T item in Items)
            {
                T chosen = item;
                menu.Items.Add(new ToolStripMenuItem(item.ToString(), null, (sender, args) => SelectedItem = chosen)
                    { Checked = Equals(item, SelectedItem) });
            }
            menu.Closed += (sender, args) => menu.BeginInvoke(new System.Action(menu.Dispose));
            menu.Show(OwningTable, e.Location);
        }
    }
}
