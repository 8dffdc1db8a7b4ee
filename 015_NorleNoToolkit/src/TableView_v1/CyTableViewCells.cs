/*
 * Models the cells of a table view and links each kind to a matching cell of the table's inner
 * DataGridView. Every cell keeps its own value and its own look, and reaches its table through its
 * owning row. Each setter that changes what is shown calls Refresh, which asks the table to redraw
 * the cell. The grid reads GridValue and CreateGridCell to show a cell, and sends an edit back
 * through CellEditValue, which each cell kind parses in its own way. Clicks on boxes and buttons
 * go through ContentClick rather than an editor. CyTableViewGridEditingControl lets the cell
 * editing interface work on whatever control the grid is editing with.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Toolkit.TableView_v1
{
    /// <summary>
    /// A cell of a CyTableView. Each kind of cell is shown through the matching cell of the
    /// table's inner grid; an edit made there comes back through CellEditValue.
    /// </summary>
    public abstract class CyTableViewCell : CyTableViewElement, ICyTableViewEditingCell
    {
        public enum CyErrType { None, Warning, Error }

        /// <summary>
        /// Fixed at construction; a cell cannot switch between filling the row and sitting in one
        /// column.
        /// </summary>
        private readonly bool m_fillRow;
        private object m_value;
        /// <summary>
        /// Null means the cell was never set and follows its row and column. Once set, the setter
        /// takes only a bool, so the cell cannot go back to following them.
        /// </summary>
        private bool? m_readonly;
        private CyTableViewStyle m_cellStyle;
        private string m_errorText;
        private string m_toolTipText;
        /// <summary>
        /// Set from outside this class when the cell is placed in a row. While it is null,
        /// OwningTable is null, the indices are -1 and Refresh does nothing.
        /// </summary>
        internal CyTableViewRow m_owningRow;

        /// <param name="fillRow">The cell takes the whole row (a group header row).</param>
        protected CyTableViewCell(bool fillRow)
        {
            m_fillRow = fillRow;
        }

        internal bool FillRow { get { return m_fillRow; } }

        public CyTableViewRow OwningRow { get { return m_owningRow; } }

        public override CyTableViewBase OwningTable
        {
            get { return m_owningRow == null ? null : m_owningRow.OwningTable; }
        }

        /// <summary>
        /// Found by the cell's position in its row, so a cell not in the row (index -1) or past the
        /// table's column count has no column rather than throwing.
        /// </summary>
        internal CyTableViewColumn OwningColumn
        {
            get
            {
                CyTableViewBase table = OwningTable;
                int index = ColumnIndex;
                return (table != null && index >= 0 && index < table.Columns.Count) ? table.Columns[index] : null;
            }
        }

        /// <summary>
        /// The cell's position in its row's Cells list, which is also its column number. It is
        /// recomputed on every read by a linear search.
        /// </summary>
        public int ColumnIndex { get { return m_owningRow == null ? -1 : m_owningRow.Cells.IndexOf(this); } }

        internal int RowIndex
        {
            // The row's position among the rows the table displays, as the table reports it. This
            // may differ from its position in storage.
            get { return OwningTable == null ? -1 : OwningTable.GetDisplayedRowIndex(m_owningRow); }
        }

        public virtual object Value
        {
            get { return m_value; }
            // Refresh runs after the store, so a value set before the cell joins a table is kept
            // and only drawn later.
            set { m_value = value; Refresh(); }
        }

        public virtual string Text
        {
            // A null value reads as an empty string. Subclasses that override Text change what
            // GridValue and measuring see.
            get { return m_value == null ? string.Empty : m_value.ToString(); }
            set { Value = value; }
        }

        /// <summary>
        /// A cell's own setting wins; a cell never set follows its row and column.
        /// </summary>
        public override bool Readonly
        {
            get
            {
                // Example: a cell set to false stays editable even in a readonly row. A cell never
                // set is readonly if its row or its column is readonly.
                if (m_readonly.HasValue) return m_readonly.Value;
                CyTableViewColumn column = OwningColumn;
                return (m_owningRow != null && m_owningRow.Readonly) || (column != null && column.Readonly);
            }
            set { m_readonly = value; Refresh(); }
        }

        public CyTableViewStyle CellStyle
        {
            get { return m_cellStyle; }
            set { m_cellStyle = value; Refresh(); }
        }

        public string ErrorText
        {
            get { return m_errorText; }
            set { m_errorText = value; Refresh(); }
        }

        public CyErrType ErrorType { get; set; }

        /// <summary>
        /// Where the error icon is meant to sit in the cell; the inner grid draws it at the right.
        /// </summary>
        public CyErrorIconAlignment ErrorIconAlignment { get; set; }

        public string ToolTipText
        {
            get { return m_toolTipText; }
            set { m_toolTipText = value; Refresh(); }
        }

        /// <summary>
        /// The cell's rectangle in the table's client coordinates (empty while not displayed).
        /// </summary>
        public Rectangle Bounds { get { return OwningTable == null ? Rectangle.Empty : OwningTable.GetCellBounds(this); } }

        public Rectangle ContentBounds
        {
            get
            {
                Rectangle r = Bounds;
                // Shrinks by 2 pixels on the left and right and by 1 on the top and bottom. A
                // bounds of (0,0,100,20) gives (2,1,96,18).
                r.Inflate(-2, -1);
                return r;
            }
        }

        public Rectangle ClientBounds()
        {
            return Bounds;
        }

        /// <summary>
        /// The area an editing control covers. Subclasses may override this; by default it is the
        /// inset content area.
        /// </summary>
        protected virtual Rectangle EditBounds { get { return ContentBounds; } }

        /// <summary>
        /// Pushes the cell's value and look to the table.
        /// </summary>
        protected void Refresh()
        {
            // Does nothing while the cell has no table. The table picks up the current state once
            // the cell is shown.
            if (OwningTable != null) OwningTable.InvalidateCell(this);
        }

        #region Drawing

        /// <summary>
        /// Whether the table paints the cell's contents through DrawContents; other cells are
        /// painted by the inner grid.
        /// </summary>
        internal virtual bool DrawsContents { get { return false; } }

        /// <summary>
        /// Only the table is meant to paint through here; subclasses change the drawing by
        /// overriding DrawContents.
        /// </summary>
        internal void PaintContents(Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style)
        {
            DrawContents(g, clipBounds, contentBounds, style);
        }

        protected virtual void DrawContents(Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style)
        {
        }

        public virtual Size GetPrefferedContentSize(Graphics g, int widthRestriction, int heightRestriction, CyTableViewStyle style)
        {
            // Measures with the table's font, or with the default control font when the cell has
            // no table.
            return TextRenderer.MeasureText(g, Text, OwningTable == null ? Control.DefaultFont : OwningTable.Font);
        }

        #endregion

        #region Mouse

        /// <summary>
        /// A null button means a click. Otherwise down chooses between the down and up handlers,
        /// and the button value itself is not passed on.
        /// </summary>
        internal void RaiseMouse(CyTableViewMouseEventArgs e, MouseButtons? upDown, bool down)
        {
            if (upDown == null) OnMouseClick(e);
            else if (down) OnMouseDown(e);
            else OnMouseUp(e);
        }

        internal void RaiseMouseLeave() { OnMouseLeave(); }

        protected virtual void OnMouseClick(CyTableViewMouseEventArgs e) { }

        protected virtual void OnMouseDown(CyTableViewMouseEventArgs e) { }

        protected virtual void OnMouseUp(CyTableViewMouseEventArgs e) { }

        protected virtual void OnMouseLeave() { }

        #endregion

        #region Inner grid

        internal virtual DataGridViewCell CreateGridCell()
        {
            // The default grid cell is a plain text box cell. It shows GridValue, which here is
            // Text.
            return new DataGridViewTextBoxCell();
        }

        /// <summary>
        /// The value the inner grid shows for this cell.
        /// </summary>
        internal virtual object GridValue { get { return Text; } }

        /// <summary>
        /// Acts on a click on the cell's contents (its box or button); true when that changed
        /// the value. The grid never edits such a cell itself.
        /// </summary>
        internal virtual bool ContentClick() { return false; }

        /// <summary>
        /// True for cells whose clicks go through ContentClick instead of an in-place editor.
        /// </summary>
        internal virtual bool ClickedNotEdited { get { return false; } }

        #endregion

        #region Editing

        public object CellEditValue
        {
            get { return GetCellEditValueImpl(); }
            set { SetCellEditValueImpl(value); }
        }

        public ICyTabelViewEditingControl CreateEditingControl() { return CreateEditingControlImpl(); }

        /// <summary>
        /// The key is not passed on, so the answer depends only on the cell kind. By default the
        /// editor takes every key.
        /// </summary>
        public bool EditingControlWantsKey(Keys keyData) { return EditingControlWantsKeyImpl(); }

        public bool KeyEntersEditMode(KeyEventArgs e) { return KeyEntersEditModeImpl(e); }

        public void PositionEditingControl() { PositionEditingControlImpl(); }

        public void EditingControlShowing() { EditingControlShowingImpl(); }

        /// <summary>
        /// The control that edits the cell in place; null keeps the cell from being edited there.
        /// </summary>
        protected virtual ICyTabelViewEditingControl CreateEditingControlImpl()
        {
            // Every cell that does not override this edits through the grid's own editing control,
            // wrapped for the editing interface.
            return OwningTable == null ? null : new CyTableViewGridEditingControl(OwningTable);
        }

        /// <summary>
        /// The editor starts from the same value the grid shows.
        /// </summary>
        protected virtual object GetCellEditValueImpl() { return GridValue; }

        /// <summary>
        /// By default the edited object is stored as it comes. Combo box and numeric cells parse it
        /// instead.
        /// </summary>
        protected virtual void SetCellEditValueImpl(object value) { Value = value; }

        protected virtual bool EditingControlWantsKeyImpl() { return true; }

        /// <summary>
        /// Any key may start editing unless the cell is readonly. Readonly follows the cell, row
        /// and column rules above.
        /// </summary>
        protected virtual bool KeyEntersEditModeImpl(KeyEventArgs e) { return !Readonly; }

        protected virtual void PositionEditingControlImpl() { }

        protected virtual void EditingControlShowingImpl() { }

        #endregion
    }

    /// <summary>
    /// A cell showing text; the table paints it through DrawContents.
    /// </summary>
    public class CyTableViewTextCell : CyTableViewCell
    {
        /// <summary>
        /// Starts with an empty string, not null, so Value is set from the start.
        /// </summary>
        public CyTableViewTextCell(bool fillRow) : this(fillRow, string.Empty) { }

        public CyTableViewTextCell(bool fillRow, string text) : base(fillRow)
        {
            Value = text;
        }

        internal override bool DrawsContents { get { return true; } }

        protected override void DrawContents(Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style)
        {
            // A readonly cell is drawn in the system gray text colour only when its style asks for
            // it. Otherwise it uses the style's fore colour.
            Color fore = (Readonly && style.ShowDisabledOnReadonly) ? SystemColors.GrayText : style.ForeColor;
            TextRenderer.DrawText(g, Text, OwningTable == null ? Control.DefaultFont : OwningTable.Font, contentBounds,
                fore, CyTextInfo.GetFlags(style));
        }

        public override Size GetPrefferedContentSize(Graphics g, int widthRestriction, int heightRestriction, CyTableViewStyle style)
        {
            // A restriction of -1 means no limit and becomes int.MaxValue before measuring.
            int w = widthRestriction == -1 ? int.MaxValue : widthRestriction;
            int h = heightRestriction == -1 ? int.MaxValue : heightRestriction;
            // Only the location of ContentBounds is used; the size comes from the restrictions.
            return new CyTextInfo(g, Text, style, new Rectangle(ContentBounds.Location, new Size(w, h))).PrefferedSize;
        }

        /// <summary>
        /// The size a text needs in a style within the given bounds.
        /// </summary>
        public class CyTextInfo
        {
            public CyTextInfo(Graphics g, string text, CyTableViewStyle style, Rectangle bounds)
            {
                // A null text is measured as empty. The measure uses the default control font and
                // the same flags used for drawing.
                Size size = TextRenderer.MeasureText(g, text ?? string.Empty, Control.DefaultFont,
                    bounds.Size, GetFlags(style));
                // Clamps the measured size to the bounds. Example: text measuring 150x16 within a
                // 100-pixel width gives 100x16.
                PrefferedSize = new Size(Math.Min(size.Width, bounds.Width), Math.Min(size.Height, bounds.Height));
            }

            public Size PrefferedSize { get; private set; }

            internal static TextFormatFlags GetFlags(CyTableViewStyle style)
            {
                // Text is kept to one line, cut with an ellipsis when too long, and shows '&' as
                // itself. Near alignment adds no flag, so the text is left aligned.
                TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
                if (style.Alignment == StringAlignment.Center) flags |= TextFormatFlags.HorizontalCenter;
                else if (style.Alignment == StringAlignment.Far) flags |= TextFormatFlags.Right;
                flags |= TextFormatFlags.VerticalCenter;
                return flags;
            }
        }
    }

    /// <summary>
    /// A cell choosing one of its Items; Value is the chosen item, shown by its DisplayMember.
    /// </summary>
    public class CyTableViewComboBoxCell : CyTableViewCell
    {
        /// <summary>
        /// Holds the item objects themselves; the grid receives only their texts.
        /// </summary>
        private readonly List<object> m_items = new List<object>();

        public CyTableViewComboBoxCell(bool fillRow) : base(fillRow)
        {
        }

        public List<object> Items { get { return m_items; } }

        /// <summary>
        /// The property of an item shown as its text (the item itself when empty).
        /// </summary>
        public string DisplayMember { get; set; }

        public int DropDownWidth { get; set; }

        public object SelectedItem
        {
            get { return Value; }
            set { Value = value; }
        }

        /// <summary>
        /// Shows the chosen item through DisplayMember, so Text may differ from Value.ToString().
        /// </summary>
        public override string Text
        {
            get { return GetItemText(Value); }
            set { base.Text = value; }
        }

        private string GetItemText(object item)
        {
            if (item == null) return string.Empty;
            if (!string.IsNullOrEmpty(DisplayMember))
            {
                // Looks the property up by name through reflection. An item without it falls back
                // to ToString, and a null property value reads as an empty string.
                System.Reflection.PropertyInfo prop = item.GetType().GetProperty(DisplayMember);
                if (prop != null) return Convert.ToString(prop.GetValue(item, null));
            }
            return item.ToString();
        }

        internal override DataGridViewCell CreateGridCell()
        {
            DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
            // The grid holds display strings, not items. Two items with the same text look the
            // same there.
            foreach (object item in m_items) cell.Items.Add(GetItemText(item));
            // The grid refuses a value missing from its items, so an unlisted value is added.
            if (Value != null && !cell.Items.Contains(Text)) cell.Items.Add(Text);
            // Zero or less keeps the grid's own drop-down width.
            if (DropDownWidth > 0) cell.DropDownWidth = DropDownWidth;
            return cell;
        }

        /// <summary>
        /// A null value gives the grid null rather than an empty string, so nothing is selected.
        /// </summary>
        internal override object GridValue { get { return Value == null ? null : Text; } }

        protected override void SetCellEditValueImpl(object value)
        {
            string text = Convert.ToString(value);
            // The edited text is matched against each item's display text, and the first match
            // wins. Text matching no item leaves Value unchanged.
            foreach (object item in m_items)
            {
                if (GetItemText(item) == text)
                {
                    Value = item;
                    return;
                }
            }
        }
    }

    public class CyTableViewCheckBoxCell : CyTableViewCell
    {
        public CyTableViewCheckBoxCell(bool fillRow) : this(fillRow, false) { }

        public CyTableViewCheckBoxCell(bool fillRow, bool value) : base(fillRow)
        {
            Value = value;
        }

        public bool Checked
        {
            // A null value reads as unchecked. Other values go through Convert.ToBoolean.
            get { return Value != null && Convert.ToBoolean(Value); }
            set { Value = value; }
        }

        /// <summary>
        /// Shows the box as neither checked nor unchecked, until it is set or clicked.
        /// </summary>
        public bool CheckStateIndeterminate
        {
            get { return m_indeterminate; }
            set { m_indeterminate = value; Changed(); }
        }
        private bool m_indeterminate;

        /// <summary>
        /// The grid cell is made three-state only if the box is indeterminate at creation.
        /// </summary>
        internal override DataGridViewCell CreateGridCell() { return new DataGridViewCheckBoxCell(m_indeterminate); }

        internal override object GridValue
        {
            // The grid is given a CheckState, with indeterminate taking precedence over Checked.
            get { return m_indeterminate ? CheckState.Indeterminate : (Checked ? CheckState.Checked : CheckState.Unchecked); }
        }

        internal override bool ClickedNotEdited { get { return true; } }

        internal override bool ContentClick()
        {
            // A click ends the indeterminate state before toggling. An indeterminate box that held
            // false becomes checked.
            m_indeterminate = false;
            Checked = !Checked;
            // Returns true because the click always changes the value.
            return true;
        }
    }

    /// <summary>
    /// A cell holding a number between MinValue and MaxValue; an edit out of range is clamped and
    /// one that is no number is refused.
    /// </summary>
    public class CyTableViewNumericUpDownCell : CyTableViewCell
    {
        public CyTableViewNumericUpDownCell(bool fillRow, decimal value) : base(fillRow)
        {
            // The default range is the whole decimal range, so no edit is clamped until a range is
            // set.
            MinValue = decimal.MinValue;
            MaxValue = decimal.MaxValue;
            Value = value;
        }

        public decimal MinValue { get; set; }

        public decimal MaxValue { get; set; }

        public decimal ValueAsDecimal
        {
            // A null value reads as 0.
            get { return Value == null ? 0 : Convert.ToDecimal(Value); }
            set { Value = value; }
        }

        /// <summary>
        /// Shows and reads the number in hexadecimal ("0x1A").
        /// </summary>
        public bool Hexadecimal { get; set; }

        public override string Text
        {
            // The decimal is cut to a whole long before formatting. A value of 26.7 shows as
            // "0x1A".
            get { return (Hexadecimal && Value != null) ? "0x" + ((long)ValueAsDecimal).ToString("X") : base.Text; }
            set { base.Text = value; }
        }

        protected override void SetCellEditValueImpl(object value)
        {
            decimal number;
            string text = Convert.ToString(value).Trim();
            bool isNumber;
            if (Hexadecimal)
            {
                long hex;
                // The "0x" prefix is optional and matched in any case. "1a" and "0X1A" both parse
                // as 26.
                if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) text = text.Substring(2);
                // Parses into a long, so 16 hex digits such as "FFFFFFFFFFFFFFFF" give -1 before
                // clamping.
                isNumber = long.TryParse(text, System.Globalization.NumberStyles.AllowHexSpecifier, null, out hex);
                number = hex;
            }
            else
            {
                // Uses the current culture's number format.
                isNumber = decimal.TryParse(text, out number);
            }
            if (isNumber)
            {
                // Clamps into range. With MinValue 0 and MaxValue 20, "0x1A" (26) is stored as 20.
                Value = Math.Max(MinValue, Math.Min(MaxValue, number));
            }
            else
            {
                // The stored value is unchanged. Refreshing makes the table show that value again
                // instead of the refused text.
                Refresh();
            }
        }
    }

    public class CyTableViewImageCell : CyTableViewCell
    {
        public enum CyDrawMode { Normal, Center, Stretch }

        public CyTableViewImageCell(bool fillRow) : base(fillRow)
        {
            // Image cells start readonly. A caller can set them editable afterwards.
            Readonly = true;
        }

        public Image Image
        {
            // Any value that is not an Image reads as null.
            get { return Value as Image; }
            set { Value = value; }
        }

        public CyDrawMode DrawMode { get; set; }

        internal override DataGridViewCell CreateGridCell()
        {
            DataGridViewImageCell cell = new DataGridViewImageCell();
            // Stretch maps to the grid's stretch layout, Center to its zoom layout, and Normal to
            // its normal layout.
            cell.ImageLayout = DrawMode == CyDrawMode.Stretch ? DataGridViewImageCellLayout.Stretch
                : DrawMode == CyDrawMode.Center ? DataGridViewImageCellLayout.Zoom
                : DataGridViewImageCellLayout.Normal;
            return cell;
        }

        internal override object GridValue { get { return Image; } }
    }

    /// <summary>
    /// A push button in a cell; a click raises ButtonClicked.
    /// </summary>
    public class CyTableViewButtonCell : CyTableViewCell
    {
        public CyTableViewButtonCell(bool fillRow, string text) : base(fillRow)
        {
            Value = text;
        }

        public event CyTableViewButtonClickedDelegate ButtonClicked;

        internal override bool ClickedNotEdited { get { return true; } }

        /// <summary>
        /// Raises the event only if a handler is attached. It returns false because a click never
        /// changes the button's value.
        /// </summary>
        internal override bool ContentClick()
        {
            if (ButtonClicked != null) ButtonClicked(this);
            return false;
        }

        internal override DataGridViewCell CreateGridCell() { return new DataGridViewButtonCell(); }

        /// <summary>
        /// Null keeps the button from being edited in place, so clicks are its only way of acting.
        /// </summary>
        protected override ICyTabelViewEditingControl CreateEditingControlImpl() { return null; }
    }

    /// <summary>
    /// Hands the inner grid's editing control to the cell editing interface.
    /// </summary>
    internal class CyTableViewGridEditingControl : ICyTabelViewEditingControl
    {
        private readonly CyTableViewBase m_table;

        public CyTableViewGridEditingControl(CyTableViewBase table)
        {
            m_table = table;
        }

        /// <summary>
        /// Null when the grid is not editing or its editor does not implement
        /// IDataGridViewEditingControl. The members below then read null and drop writes.
        /// </summary>
        private IDataGridViewEditingControl Inner { get { return m_table.Grid.EditingControl as IDataGridViewEditingControl; } }

        public Control EditingControl { get { return m_table.Grid.EditingControl; } }

        public object EditingControlFormattedValue
        {
            get { return Inner == null ? null : Inner.EditingControlFormattedValue; }
            set { if (Inner != null) Inner.EditingControlFormattedValue = value; }
        }

        public void ApplyCellStyleToEditingControl(CyTableViewStyle style)
        {
            Control c = EditingControl;
            if (c == null || style == null) return;
            // Only the back colour is applied, and an empty colour leaves the control's own colour
            // in place.
            if (!style.BackColor.IsEmpty) c.BackColor = style.BackColor;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (Inner != null) Inner.PrepareEditingControlForEdit(selectAll);
        }

        public void SelectAll()
        {
            // Only text-box based editors select their text here. For other editors this does
            // nothing.
            TextBoxBase box = EditingControl as TextBoxBase;
            if (box != null) box.SelectAll();
        }
    }
}
