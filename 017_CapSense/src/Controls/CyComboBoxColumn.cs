using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.ComponentModel;

namespace CapSense.Controls
{
    /// <summary>Represents a combo box display and editing behavior for cell in table grid</summary>
    public class CyComboBoxColumn : DataGridViewColumn
    {
        /// <summary>Constructor</summary>
        public CyComboBoxColumn() : base(new CyComboBoxCell()) {}

        /// <summary>Event informs that need to format value item</summary>
        public event DataGridViewCellFormattingEventHandler Format;

        /// <summary>Calls on a format event</summary>
        /// <param name="e">A DataGridViewCellFormattingEventArgs that contains the event data</param>
        protected void OnFormat(DataGridViewCellFormattingEventArgs e)
        {
            // With no handler attached the event args keep the raw cell value, so
            // GetFormattedValue returns it unconverted.
            if (Format != null) Format(this, e);
        }

        /// <summary>Gets a formatted value of the cell using the information available for a formatting event</summary>
        /// <param name="rowIndex">Index of the row containing the cell</param>
        /// <param name="value">The value in the grid cell</param>
        /// <param name="cellStyle">The style of the grid cell</param>
        /// <returns>Formatted value object</returns>
        public object GetFormattedValue(int rowIndex, object value, DataGridViewCellStyle cellStyle)
        {
            // Formatting is asked for at column level, with Index as the column index and string
            // as the wanted type, so one handler serves every row.
            DataGridViewCellFormattingEventArgs fmtArgs = new DataGridViewCellFormattingEventArgs(Index, rowIndex, value, typeof(string), cellStyle);
            OnFormat(fmtArgs);
            return fmtArgs.Value;
        }
    }

    /// <summary>Represents a combo box cell in the System.Windows.Forms.DataGridView control.</summary>
    public class CyComboBoxCell : DataGridViewCell
    {
        /// <summary>The ComboBox style constant</summary>
        private ComboBoxStyle m_dropDownStyle = ComboBoxStyle.DropDownList;

        /// <summary>Collection of list item</summary>
        private readonly ArrayList m_items = new ArrayList();

        /// <summary>Hosted cell combo box control</summary>
        private CyComboBoxEditingControl m_comboBox;

        /// <summary>Gets or sets the display style for the cell's drop-down combo box.</summary>
        public ComboBoxStyle DropDownStyle
        {
            get { return m_dropDownStyle; }
            set { m_dropDownStyle = value; }
        }

        /// <summary>Gets collection of list item</summary>
        public ArrayList Items
        {
            get { return m_items; }
        }

        /// <summary>Gets the type of the cell's hosted editing control.</summary>
        public override Type EditType
        {
            get { return typeof(CyComboBoxEditingControl); }
        }

        /// <summary>Gets the runtime type for the value of the cell.</summary>
        public override Type ValueType
        {
            // The value type follows the first list item, and an empty list gives object. Items of
            // other types are not checked.
            get { return (Items.Count < 1) ? typeof(object) : Items[0].GetType(); }
        }

        /// <summary>Gets the type of the cell's formatted value.</summary>
        public override Type FormattedValueType
        {
            get { return typeof(string); }
        }

        /// <summary>Sets the value of the cell</summary>
        /// <param name="rowIndex">Index of the row containing the cell</param>
        /// <param name="value">The cell value</param>
        /// <returns>true if the cell value was successfully set; otherwise, false</returns>
        protected override bool SetValue(int rowIndex, object value)
        {
            return base.SetValue(rowIndex, value);
        }

        /// <summary>Prepare cell for editing</summary>
        /// <param name="rowIndex">Index of the row containing the cell</param>
        /// <param name="initialFormattedValue">Initial formatted value</param>
        /// <param name="dataGridViewCellStyle">The style of the grid cell</param>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // base call
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            // The editing control is cached once per edit session, and DetachEditingControl clears
            // the cache.
            if (m_comboBox == null)
                m_comboBox = DataGridView.EditingControl as CyComboBoxEditingControl;

            if (m_comboBox != null)
            {
                m_comboBox.DropDownStyle = m_dropDownStyle;
                // Typed text is possible only outside DropDownList, so suggestions are turned on
                // only there.
                if (m_dropDownStyle != ComboBoxStyle.DropDownList)
                    m_comboBox.AutoCompleteMode = AutoCompleteMode.Suggest;
                // The grid reuses one editing control for cells of this type, so the list is
                // rebuilt from this cell's items on each edit.
                m_comboBox.Items.Clear();
                foreach (object item in m_items) m_comboBox.Items.Add(item);
                // Formatting must be enabled for the combo box to raise Format, which routes each
                // item's display text through the column formatting.
                m_comboBox.FormattingEnabled = true;
                m_comboBox.Format += new ListControlConvertEventHandler(ComboBox_Format);
                // Text is set after the items are added, because in DropDownList mode setting Text
                // selects the matching item, and that needs the list filled.
                if (initialFormattedValue != null) m_comboBox.Text = initialFormattedValue.ToString();
            }
        }

        /// <summary>Gets a formatted value of the cell using the information available for a formatting event</summary>
        /// <param name="value">The value in the grid cell</param>
        /// <param name="rowIndex">Index of the row containing the cell</param>
        /// <param name="cellStyle">The style of the grid cell</param>
        /// <param name="valueTypeConverter">A System.ComponentModel.TypeConverter for the grid cell value</param>
        /// <param name="formattedValueTypeConverter">The TypeConverter for the cell's formatted value type</param>
        /// <param name="context">Describes the context of a display operation</param>
        /// <returns>The formatted value of the cell, or null if the cell does not belong to a DataGridView control.</returns>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // In a column of another type the cell falls back to the standard formatting path.
            CyComboBoxColumn column = OwningColumn as CyComboBoxColumn;
            return (column != null) ?
                column.GetFormattedValue(rowIndex, value, cellStyle) :
                base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        /// <summary>
        /// Converts a formatted value of a cell into an actual cell value for the user interface 
        /// represented by the System.Windows.Forms.DataGridViewCell in the editing state.
        /// </summary>
        /// <param name="formattedValue">The formatted value of the cell, which is the cell's current value as displayed to the user</param>
        /// <param name="cellStyle">The style of the grid cell</param>
        /// <param name="formattedValueTypeConverter">The TypeConverter for the cell's formatted value type</param>
        /// <param name="valueTypeConverter">A System.ComponentModel.TypeConverter for the grid cell value</param>
        /// <returns>The actual cell value for the user interface represented by the System.Windows.Forms.DataGridViewCell.</returns>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            // While editing, the value comes from the combo box (the selected item or the typed
            // text) instead of being parsed back from the display string.
            CyComboBoxEditingControl editingCmbComboBox = DataGridView.EditingControl as CyComboBoxEditingControl;
            return (editingCmbComboBox != null) ?
                editingCmbComboBox.Value :
                base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        /// <summary>Detaches the editing control from the System.Windows.Forms.DataGridViewCell in a System.Windows.Forms.DataGridView</summary>
        public override void DetachEditingControl()
        {
            // The cache is cleared so the next edit session fetches the grid's current editing
            // control.
            m_comboBox = null;
            base.DetachEditingControl();
        }

        /// <summary>Lock object for syncronize drawing method</summary>
        private static readonly object m_drawLock = new object();

        /// <summary>Paints the System.Windows.Forms.DataGridViewCell in a System.Windows.Forms.DataGridView</summary>
        /// <param name="graphics">Graphic object</param>
        /// <param name="clipBounds">Rectangle that represents the area of the System.Windows.Forms.DataGridView that needs to be repainted</param>
        /// <param name="cellBounds">Rectangle that contains the bounds of the cell to be painted</param>
        /// <param name="rowIndex">The row index of the cell to be painted</param>
        /// <param name="cellState">The state of the cell to be painted</param>
        /// <param name="value">The data of the System.Windows.Forms.DataGridViewCell to be painted</param>
        /// <param name="formattedValue">The formatted data of the cell to be painted</param>
        /// <param name="errorText">An error message</param>
        /// <param name="cellStyle">The System.Windows.Forms.DataGridViewCellStyle of the cell to be painted</param>
        /// <param name="advancedBorderStyle">The System.Windows.Forms.DataGridViewAdvancedBorderStyle that represents the modified border of the cell to be painted</param>
        /// <param name="paintParts">Bitmask of DataGridViewPaintParts enum</param>
        protected override void Paint(
               Graphics graphics,
               Rectangle clipBounds,
               Rectangle cellBounds,
               int rowIndex,
               DataGridViewElementStates cellState,
               object value,
               object formattedValue,
               string errorText,
               DataGridViewCellStyle cellStyle,
               DataGridViewAdvancedBorderStyle advancedBorderStyle,
               DataGridViewPaintParts paintParts)
        {
            if ((paintParts & DataGridViewPaintParts.Border) != 0)
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

            // BorderWidths packs the left, top, right and bottom widths into X, Y, Width and
            // Height, so Right is left plus right. With 1 px borders a 100x22 cell gives value
            // bounds offset by (1,1) and sized 98x20.
            Rectangle borderWidth = BorderWidths(advancedBorderStyle);
            Rectangle valBounds = cellBounds;
            valBounds.Offset(borderWidth.X, borderWidth.Y);
            valBounds.Width -= borderWidth.Right;
            valBounds.Height -= borderWidth.Bottom;

            // Determine if the cell is selected and/or the current cell.
            Point curCell = DataGridView.CurrentCellAddress;
            // A cell counts as current only while an editing control is active on it. The combo
            // box then covers it, so the text is not drawn and the selection color is not used.
            bool f_cellCurrent = (curCell.X == ColumnIndex && curCell.Y == rowIndex) && (DataGridView.EditingControl != null);
            bool f_cellSelected = (cellState & DataGridViewElementStates.Selected) != 0;

            // Draw the cell background, if specified.
            if (valBounds.Width > 0 && valBounds.Height > 0 && (paintParts & DataGridViewPaintParts.Background) != 0)
            {
                // A selected cell that is not being edited gets the selection background.
                using (SolidBrush cellBackground = new SolidBrush((f_cellSelected && !f_cellCurrent) ?
                    cellStyle.SelectionBackColor : cellStyle.BackColor))
                {
                    graphics.FillRectangle(cellBackground, valBounds.Left, valBounds.Top, valBounds.Width, valBounds.Height);
                }
            }

            // Draw the cell contents area, but only if the control isn't currently active
            Rectangle contentBounds = Rectangle.Inflate(valBounds, -1, -1);
            if (contentBounds.Width > 1 && contentBounds.Height > 1)
            {
                string strText = formattedValue as string;
                // Only string formatted values are drawn. A null or non-string value leaves the
                // content area empty.
                if ((strText != null) && (valBounds.Width > 0) && (valBounds.Height > 0) && !f_cellCurrent && (paintParts & DataGridViewPaintParts.ContentForeground) != 0)
                {
                    // NoPrefix shows '&' literally instead of as a mnemonic underline.
                    // PreserveGraphicsClipping keeps the text inside the grid's clip region.
                    const TextFormatFlags flags = TextFormatFlags.NoPrefix |
                        TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter |
                        TextFormatFlags.PreserveGraphicsClipping;
                    Color foreColor = f_cellSelected ? cellStyle.SelectionForeColor : cellStyle.ForeColor;
                    TextRenderer.DrawText(graphics, strText, cellStyle.Font, contentBounds, foreColor, flags);
                }

                // If there is an error associated with this cell, indicate it.
                if (DataGridView.ShowCellErrors && (paintParts & DataGridViewPaintParts.ErrorIcon) != 0 &&
                    !String.IsNullOrEmpty(errorText))
                {
                    // All cells share one static lock, so error icons from every cell are drawn
                    // one at a time.
                    lock (CyComboBoxCell.m_drawLock)
                    {
                        Bitmap erroBitmap = Images.DataGridViewError;
                        Rectangle errorBounds = GetErrorBounds(erroBitmap, cellBounds);
                        graphics.DrawImage(erroBitmap, errorBounds, 0, 0, erroBitmap.Width, erroBitmap.Height, GraphicsUnit.Pixel);
                    }
                }
            }
        }

        /// <summary>Gets the bounds of the error icon that represents the error of the System.Windows.Forms.DataGridViewCell</summary>
        /// <param name="graphics">The System.Drawing.Graphics used to paint the error icon</param>
        /// <param name="cellStyle">A System.Windows.Forms.DataGridViewCellStyle that represents the style of the cell for which the error icon is being drawn</param>
        /// <param name="rowIndex">The index of the row containing the cell for which the error icon is being drawn</param>
        /// <returns>A System.Drawing.Rectangle that represents the bounds of the error icon</returns>
        protected override Rectangle GetErrorIconBounds(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex)
        {
            // The bounds are relative to the cell origin and use the same placement as Paint.
            Rectangle cellBounds = new Rectangle(new Point(0, 0), GetSize(rowIndex));
            Bitmap errBmp = Images.DataGridViewError;
            return GetErrorBounds(errBmp, cellBounds);
        }

        /// <summary>Gets error bounds</summary>
        /// <param name="errBmp">Error bitmap</param>
        /// <param name="cellBounds">Bounds of the cell for which the error icon is being drawn</param>
        /// <returns>A System.Drawing.Rectangle that represents the bounds of the error icon</returns>
        private Rectangle GetErrorBounds(Bitmap errBmp, Rectangle cellBounds)
        {
            // The icon is right-aligned 2 px from the edge and centered vertically. A 100x22 cell
            // with a 12x12 icon gives x = 86 and y = 5. A cell smaller than the icon gives
            // negative offsets.
            int xOffset = cellBounds.Width - errBmp.Width;
            int yOffset = (cellBounds.Height - errBmp.Height) / 2;
            return new Rectangle(cellBounds.X + xOffset - 2, cellBounds.Y + yOffset, errBmp.Width, errBmp.Height);
        }

        /// <summary>Substitutes formatted value</summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">An EventArgs that contains the event data</param>
        private void ComboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            // Formatting is applied only while this cell holds the control, and after a detach the
            // cache is null, so the handler does nothing.
            if (m_comboBox != null && sender == m_comboBox)
            {
                DataGridViewCellStyle cellStyle = null;
                // Each list item is formatted like a value of this row, so the drop-down shows the
                // same text as the painted cell.
                e.Value = GetFormattedValue(e.ListItem, RowIndex, ref cellStyle, null, null, DataGridViewDataErrorContexts.Formatting);
            }
        }
    }

    /// <summary>Custom combo box control</summary>
    public class CyComboBoxEditingControl : ComboBox, IDataGridViewEditingControl
    {
        private DataGridView m_dataGridView;
        private bool m_valueChanged;
        private int m_rowIndex;

        #region IDataGridViewEditingControl Members

        /// <summary>Gets or sets the System.Windows.Forms.DataGridView that contains the cell.</summary>
        public DataGridView EditingControlDataGridView
        {
            get { return m_dataGridView; }
            set { m_dataGridView = value; }
        }

        /// <summary>Gets or sets the formatted value of the cell that it is editing.</summary>
        public object EditingControlFormattedValue
        {
            // The formatted value is the raw text of the combo box, with no conversion.
            get { return GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting); }
            // Values that are not strings are ignored, and the current text is kept.
            set { string strText = value as string; if (strText != null) Text = strText; }
        }

        /// <summary>Gets or sets the index of the row that contains the cell being edited.</summary>
        public int EditingControlRowIndex
        {
            get { return m_rowIndex; }
            set { m_rowIndex = value; }
        }

        /// <summary>Gets or sets a value indicating whether the editing control has changes that 
        /// have not been committed to the cell's value.</summary>
        public bool EditingControlValueChanged
        {
            get { return m_valueChanged; }
            set { m_valueChanged = value; }
        }

        /// <summary>
        /// Gets the cursor that is displayed when the mouse points to the editing panel 
        /// and not the editing control.
        /// </summary>
        public Cursor EditingPanelCursor
        {
            get { return Cursor; }
        }

        /// <summary>Gets a value indicating whether the System.Windows.Forms.DataGridView should 
        /// reposition the editing control when the editing control's System.Windows.Forms.DataGridView.EditingControlFormattedValue 
        /// property changes.</summary>
        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        /// <summary>Change the appearance of the hosted editing control to match the user's preferences.</summary>
        /// <param name="dataGridViewCellStyle">A System.Windows.Forms.DataGridViewCellStyle that represents 
        /// the style to apply to the editing control.</param>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            BackColor = dataGridViewCellStyle.BackColor;
            ForeColor = dataGridViewCellStyle.ForeColor;
        }

        /// <summary>Determines whether the specified key is a regular input key that the editing 
        /// control should process or a special key that the System.Windows.Forms.DataGridView 
        /// should process.</summary>
        /// <param name="keyData">A Keys that represents the key that was pressed.</param>
        /// <param name="dataGridViewWantsInputKey">true when the System.Windows.Forms.DataGridView 
        /// wants to process the System.Windows.Forms.Keys in keyData; otherwise, false.</param>
        /// <returns>true if the editing control processes the key; otherwise, false.</returns>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Modifiers are masked off, so Shift or Ctrl with an arrow still matches these cases.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                // The combo box always keeps the arrow keys, so the grid does not move to another
                // cell during an edit.
                case Keys.Down: /* Arrow keys */ return true;
                case Keys.End:
                // End and Escape stay with the combo box only while its list is open. Otherwise
                // the grid handles them.
                case Keys.Escape: /* Open list */ return DroppedDown;
            }
            // Any other key stays with the combo box unless the grid asks for it.
            return (!dataGridViewWantsInputKey);
        }

        /// <summary>Retrieves the formatted value of the cell that is being edited by the editing control.</summary>
        /// <param name="context">A bitwise combination of System.Windows.Forms.DataGridViewDataErrorContexts 
        /// values that specifies the context in which the data is needed</param>
        /// <returns>An System.Object that represents the formatted value of the cell being edited</returns>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return Text;
        }

        /// <summary>Prepares the editing control of a specific System.Windows.Forms.DataGridViewCellStyle 
        /// to edit a cell in a System.Windows.Forms.DataGridView.</summary>
        /// <param name="selectAll">true if the editing control should select all of its content; otherwise, false.</param>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll) SelectAll();
        }
        #endregion

        /// <summary>Gets the actual cell value for the user interface represented by the System.Windows.Forms.DataGridViewCell</summary>
        public object Value
        {
            // DropDownList returns the selected item object, which is null when nothing is
            // selected. The other styles return the typed text as a string.
            get { return (DropDownStyle != ComboBoxStyle.DropDownList) ? Text : SelectedItem; }
        }

        /// <summary>Notifies the System.Windows.Forms.DataGridView that the value of the System.Windows.Forms.DataGridViewCell has changed.</summary>
        private void NotifyDataGridViewOfValueChange()
        {
            // Marking the cell dirty lets the grid commit the change.
            m_valueChanged = true;
            m_dataGridView.NotifyCurrentCellDirty(true);
        }

        /// <summary>Raises the text changed event</summary>
        /// <param name="e">An EventArgs that contains the event data</param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Every text change, including picking an item, marks the cell dirty and ends the edit
            // at once, so the choice is committed immediately. EditingControlDataGridView must be
            // set before any text change.
            NotifyDataGridViewOfValueChange();
            m_dataGridView.EndEdit();
        }
    }
}
