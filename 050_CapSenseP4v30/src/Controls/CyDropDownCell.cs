/*
 * Shows and edits a grid value of type T, a key into the drop-down handed to the constructor. The
 * key becomes the drop-down's item for display. The item the editor returns becomes its key again.
 * GetFormattedValue and ParseFormattedValue form that round trip. The editing control gets the
 * same drop-down and the current item. Paint draws the item's picture and text by hand. The
 * drop-down is held by reference and shared with every clone of the cell.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense_P4_v3_0.Controls
{
    /// <summary>
    /// Grid cell whose value is a key of its drop-down (the widget type); it shows and edits the
    /// drop-down's item of that key, whose sub-key is the mode picked with it.
    /// </summary>
    public class CyDropDownCell<T, S> : DataGridViewCell
    {
        private CyDropDown<T, S> m_dropDown;

        public CyDropDownCell(CyDropDown<T, S> dropDown)
        {
            m_dropDown = dropDown;
        }

        public override Type ValueType { get { return typeof(T); } }
        public override Type FormattedValueType { get { return typeof(CyDropDownItem<T, S>); } }
        public override Type EditType { get { return typeof(CyDropDownEditingControl<T, S>); } }

        public override object Clone()
        {
            CyDropDownCell<T, S> cell = (CyDropDownCell<T, S>)base.Clone();
            // The copy keeps this cell's drop-down rather than a fresh one, so both cells map keys
            // through the same items.
            cell.m_dropDown = m_dropDown;
            return cell;
        }

        /// <summary>The item of the key, the drop-down's default item for no key.</summary>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            CyDropDownItem<T, S> item;
            // A null or DBNull value fails the `is T` test. A key missing from Items fails the
            // lookup. Either way the cell shows the default item.
            if (value is T && m_dropDown.Items.TryGetValue((T)value, out item))
                return item;
            return m_dropDown.DefaultItem;
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            CyDropDownItem<T, S> item = formattedValue as CyDropDownItem<T, S>;
            // Anything other than an item parses to default(T), for example 0 for an int key.
            return item != null ? (object)item.Key : default(T);
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle style)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, style);
            // The grid builds this control from EditType. The `as` cast leaves any other editing
            // control untouched.
            CyDropDownEditingControl<T, S> control = DataGridView.EditingControl as CyDropDownEditingControl<T, S>;
            if (control != null)
            {
                control.DropDown = m_dropDown;
                // A missing initial item falls back to the default item, the same fallback the
                // display uses.
                control.Value = (initialFormattedValue as CyDropDownItem<T, S>) ?? m_dropDown.DefaultItem;
                control.SetSize(DataGridView.GetCellDisplayRectangle(ColumnIndex, rowIndex, false).Size);
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The background is filled before the border, so the border is drawn on top and stays
            // visible.
            bool selected = (cellState & DataGridViewElementStates.Selected) != 0;
            using (Brush back = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                graphics.FillRectangle(back, cellBounds);
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            CyDropDownItem<T, S> item = formattedValue as CyDropDownItem<T, S>;
            if (item == null)
                return;
            // The item's picture at the left, its text beside it.
            int x = cellBounds.X + 2;
            if (item.Image != null)
            {
                // For a 20-pixel-high cell, side is 16. The image then sits 2 pixels in, and the
                // text starts at X + 22. Max keeps side at 0 for rows under 4 pixels high.
                int side = Math.Max(0, cellBounds.Height - 4);
                graphics.DrawImage(item.Image, x, cellBounds.Y + 2, side, side);
                x += side + 4;
            }
            // The text takes the rest of the cell's width and is centred vertically.
            TextRenderer.DrawText(graphics, item.Text, cellStyle.Font, new Rectangle(x, cellBounds.Y, cellBounds.Right - x, cellBounds.Height),
                selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }
    }
}
