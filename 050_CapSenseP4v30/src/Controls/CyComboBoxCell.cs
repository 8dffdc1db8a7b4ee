/*
 * Provides a DataGridView cell that edits its value through a CyComboBoxEditingControl, filling
 * that control from the cell's own item list and drop-down style each time editing starts. Display
 * text comes from the owning CyComboBoxColumn when the column is of that type, and the same
 * formatting is reused for the combo's list entries through its Format event. When an edit ends,
 * the value is read from the editing control's Value rather than converted back from text.
 * Painting draws the border, background, text and error icon itself, and skips the text while the
 * editing control is active on this cell.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense_P4_v3_0.Controls
{
    public class CyComboBoxCell : DataGridViewCell
    {
        /// <summary>
        /// Editing control used by the current edit session; set in InitializeEditingControl and
        /// cleared in DetachEditingControl, which also removes the Format handler subscribed there.
        /// </summary>
        private CyComboBoxEditingControl m_comboBox;
        /// <summary>
        /// The default DropDownList lets the user pick only listed items; other styles also allow
        /// typed text and get Suggest autocomplete.
        /// </summary>
        private ComboBoxStyle m_dropDownStyle = ComboBoxStyle.DropDownList;
        /// <summary>
        /// Copied into the editing control at the start of every edit; the first entry's type also
        /// decides ValueType.
        /// </summary>
        private readonly ArrayList m_items = new ArrayList();

        public CyComboBoxCell()
        {
        }

        public ComboBoxStyle DropDownStyle
        {
            get { return m_dropDownStyle; }
            set { m_dropDownStyle = value; }
        }

        public ArrayList Items
        {
            get { return m_items; }
        }

        #region DataGridViewCell overrides

        public override Type EditType
        {
            get { return typeof (CyComboBoxEditingControl); }
        }

        public override Type ValueType
        {
            get
            {
                // The first item's type stands for the whole list, so string items give
                // typeof(string); an empty list falls back to object.
                if (Items.Count >= 1)
                {
                    return  Items[0].GetType();
                }
                return  typeof (object);
            }
        }

        public override Type FormattedValueType
        {
            get { return typeof (string); }
        }

        protected override bool SetValue(int rowIndex, object value)
        {
            return base.SetValue(rowIndex, value);
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue,
                                                      DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            // The control is fetched from the grid once per edit session and kept until
            // DetachEditingControl clears it.
            if (m_comboBox == null)
            {
                m_comboBox = DataGridView.EditingControl as CyComboBoxEditingControl;
            }
            if (m_comboBox != null)
            {
                m_comboBox.DropDownStyle = m_dropDownStyle;
                // Autocomplete only has an effect when free typing is allowed.
                if (m_dropDownStyle != ComboBoxStyle.DropDownList)
                {
                    m_comboBox.AutoCompleteMode = AutoCompleteMode.Suggest;
                }
                // The editing control may still hold items from an earlier edit, so it is cleared
                // before this cell's items are added.
                m_comboBox.Items.Clear();
                foreach (object item in m_items)
                {
                    m_comboBox.Items.Add(item);
                }
                m_comboBox.FormattingEnabled = true;
                // Routes each list entry's display text through ComboBox_Format, so entries read
                // the same as the cell does.
                m_comboBox.Format += ComboBox_Format;
                // A null initial value leaves the control's text as it is after the refill.
                if (initialFormattedValue != null)
                {
                    m_comboBox.Text = initialFormattedValue.ToString();
                }
            }
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
                                                    TypeConverter valueTypeConverter,
                                                    TypeConverter formattedValueTypeConverter,
                                                    DataGridViewDataErrorContexts context)
        {
            // Formatting is handed to the owning column when it is a CyComboBoxColumn; any other
            // column gets the standard conversion.
            if (OwningColumn is CyComboBoxColumn)
            {
                return ((CyComboBoxColumn) OwningColumn).GetFormattedValue(rowIndex, value, cellStyle);
            }
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter,
                                          formattedValueTypeConverter, context);
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
                                                   TypeConverter formattedValueTypeConverter,
                                                   TypeConverter valueTypeConverter)
        {
            // Returns the control's Value instead of parsing formattedValue: the selected item
            // object for DropDownList, the typed text otherwise.
            var comboBox = DataGridView.EditingControl as CyComboBoxEditingControl;
            if (comboBox != null)
            {
                return comboBox.Value;
            }
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        public override void DetachEditingControl()
        {
            if (m_comboBox != null)
            {
                // Unsubscribing here stops Format handlers from piling up on the control across
                // successive edits.
                m_comboBox.Format -= ComboBox_Format;
                m_comboBox = null;
            }
            base.DetachEditingControl();
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
                                     DataGridViewElementStates cellState, object value, object formattedValue,
                                     string errorText, DataGridViewCellStyle cellStyle,
                                     DataGridViewAdvancedBorderStyle advancedBorderStyle,
                                     DataGridViewPaintParts paintParts)
        {
            if ((paintParts & DataGridViewPaintParts.Border) != 0)
            {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }
            // Shrinks the drawing area by the border widths so the background does not overdraw
            // the border; with a 100x20 cell and 1-pixel right and bottom borders the area becomes
            // 99x19.
            Rectangle border = BorderWidths(advancedBorderStyle);
            Rectangle cellRect = cellBounds;
            cellRect.Offset(border.X, border.Y);
            cellRect.Width -= border.Right;
            cellRect.Height -= border.Bottom;

            Point current = DataGridView.CurrentCellAddress;
            bool isCurrentCell = current.X == ColumnIndex && current.Y == rowIndex;
            // While the editing control is active on this cell it covers it, so the normal back
            // colour is used and the text is not drawn.
            bool showComboBox = isCurrentCell && DataGridView.EditingControl != null;
            bool isCellSelected = (cellState & DataGridViewElementStates.Selected) != 0;

            if (cellRect.Width > 0 && cellRect.Height > 0)
            {
                if ((paintParts & DataGridViewPaintParts.Background) != 0)
                {
                    var colour = (isCellSelected && !showComboBox) ? cellStyle.SelectionBackColor : cellStyle.BackColor;
                    using (var bkgrBrush = new SolidBrush(colour))
                    {
                        graphics.FillRectangle(bkgrBrush, cellRect.Left, cellRect.Top, cellRect.Width, cellRect.Height);
                    }
                }
                // Text gets a 1-pixel inset on every side; if the inset area is 1 pixel or less in
                // width or height, neither text nor error icon is drawn.
                Rectangle cell = Rectangle.Inflate(cellRect, -1, -1);
                if (!(cell.Width <= 1 || cell.Height <= 1))
                {
                    var str = formattedValue as string;
                    if (str != null && ((paintParts & DataGridViewPaintParts.ContentForeground) != 0) && cell.Width > 0 &&
                        cell.Height > 0 && !showComboBox)
                    {
                        var formatFlags = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine |
                                          TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping;
                        Color textColour = isCellSelected ? cellStyle.SelectionForeColor : cellStyle.ForeColor;
                        TextRenderer.DrawText(graphics, str, cellStyle.Font, cell, textColour, formatFlags);
                    }
                    if (DataGridView.ShowCellErrors && ((paintParts & DataGridViewPaintParts.ErrorIcon) != 0) &&
                        !string.IsNullOrEmpty(errorText))
                    {
                        Bitmap errorBmp = ResourceGen.DataGridViewError;
                        Rectangle iconBounds = GetErrorBounds(errorBmp, cellBounds);
                        // Drawing happens under a lock on the bitmap object, serialising it with
                        // any other code that locks the same instance.
                        lock (errorBmp)
                        {
                            graphics.DrawImage(errorBmp, iconBounds, 0, 0, errorBmp.Width, errorBmp.Height,
                                               GraphicsUnit.Pixel);
                        }
                    }
                }
            }
        }

        protected override Rectangle GetErrorIconBounds(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex)
        {
            // Error icon bounds are relative to the cell, so the rectangle starts at the origin
            // with the cell's size.
            var cellBounds = new Rectangle(new Point(0, 0), GetSize(rowIndex));
            Bitmap errorBmp = ResourceGen.DataGridViewError;
            return (GetErrorBounds(errorBmp, cellBounds));
        }

        #endregion

        #region Private Methods

        private Rectangle GetErrorBounds(Bitmap errBmp, Rectangle cellBounds)
        {
            // Centres the icon vertically and places it 2 pixels in from the right edge; a 100x20
            // cell at X 0 with a 16x16 icon gives yOffset 2 and x 82.
            int yOffset = (cellBounds.Height - errBmp.Height)/2;
            var result = new Rectangle(cellBounds.X + cellBounds.Width - errBmp.Width - 2,
                                       cellBounds.Y + yOffset, errBmp.Width, errBmp.Height);
            return result;
        }

        private void ComboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            // Only reacts to the control this cell currently holds.
            if (sender == m_comboBox)
            {
                DataGridViewCellStyle style = null;
                // Each list item is formatted as if it were this cell's value at RowIndex, so the
                // column can apply the same row-specific text.
                e.Value = GetFormattedValue(e.ListItem, RowIndex, ref style, null, null,
                                            DataGridViewDataErrorContexts.Formatting);
            }
        }

        #endregion
    }
}
