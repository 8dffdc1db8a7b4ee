/*
 * Supplies a DataGridView column whose cells are edited through a ComboBox. The column owns a
 * Format event, and the cell routes both its painted text and each drop-down item's display text
 * through it, so one handler controls how raw item objects appear. When editing starts, the cell
 * fetches the grid's editing control, copies its drop-down style and item list into it, and hooks
 * its Format event; when editing ends, the cell drops its reference. Every text change in the
 * control marks the cell dirty and commits at once, and the committed value is read from the
 * control rather than parsed from text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Controls
{
	#region CyComboBoxColumn
	/****************************************************************************
	* CyComboBoxColumn
	****************************************************************************/
	public class CyComboBoxColumn : DataGridViewColumn
	{
		#region Constructors
		/// <summary>
		/// Passing a CyComboBoxCell as the cell template makes new rows in this column use that
		/// cell type.
		/// </summary>
		public CyComboBoxColumn()
			: base(new CyComboBoxCell())
		{
		}
		#endregion

		#region Events
		/// <summary>
		/// Explicit accessors store handlers in m_format, which OnFormat invokes.
		/// </summary>
		public event DataGridViewCellFormattingEventHandler Format
		{
			add { m_format += value; }
			remove { m_format -= value; }
		}
		#endregion

		protected void OnFormat(DataGridViewCellFormattingEventArgs e)
		{
			if (m_format != null)
			{
				m_format(this, e);
			}
		}

		/// <summary>
		/// Wraps the value in formatting event args carrying this column's index and a requested
		/// type of string, lets handlers replace e.Value, and returns it. With no handler attached
		/// the raw value comes back unchanged, and it may not be a string.
		/// </summary>
		public object GetFormattedValue(int rowIndex, object value, DataGridViewCellStyle cellStyle)
		{
			DataGridViewCellFormattingEventArgs e = new DataGridViewCellFormattingEventArgs(Index, rowIndex, value, typeof(string), cellStyle);
			OnFormat(e);
			return e.Value;
		}

		private DataGridViewCellFormattingEventHandler m_format;
	}
	#endregion

	#region CyComboBoxCell
	/****************************************************************************
	* CyComboBoxCell
	****************************************************************************/
	public class CyComboBoxCell : DataGridViewCell
	{
		#region Properties
		/// <summary>
		/// Defaults to DropDownList (see m_dropDownStyle); any other style lets the user type and
		/// turns on suggest-style autocomplete while editing.
		/// </summary>
		public ComboBoxStyle DropDownStyle
		{
			get { return m_dropDownStyle; }
			set { m_dropDownStyle = value; }
		}

		/// <summary>
		/// Returns the cell's own list, which callers fill directly; it is copied into the editing
		/// control each time editing starts.
		/// </summary>
		public ArrayList Items
		{
			get { return m_items; }
		}

		public override Type EditType
		{
			get { return typeof(CyComboBoxEditingControl); }
		}

		/// <summary>
		/// Reports the runtime type of the first item, so the items are expected to share one type;
		/// an empty list reports object.
		/// </summary>
		public override Type ValueType
		{
			get
			{
				if (Items.Count >= 1)
				{
					return Items[0].GetType();
				}
				return typeof(object);
			}
		}

		public override Type FormattedValueType
		{
			get
			{
				return typeof(string);
			}
		}
		#endregion

		protected override bool SetValue(int rowIndex, object value)
		{
			return base.SetValue(rowIndex, value);
		}

		/// <summary>
		/// The base call runs first so the grid's editing control exists before it is looked up.
		/// The list is cleared before copying so that items left by another cell edited with the
		/// same control do not remain.
		/// </summary>
		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

			if (m_comboBox == null)
			{
				m_comboBox = DataGridView.EditingControl as CyComboBoxEditingControl;
			}

			if (m_comboBox != null)
			{
				m_comboBox.DropDownStyle = m_dropDownStyle;

				if (m_dropDownStyle != ComboBoxStyle.DropDownList)
				{
					m_comboBox.AutoCompleteMode = AutoCompleteMode.Suggest;
				}

				m_comboBox.Items.Clear();
				foreach (object item in m_items)
				{
					m_comboBox.Items.Add(item);
				}
              
				m_comboBox.FormattingEnabled = true;
				// Sends each list item through ComboBox_Format and on to the column's Format
				// event, so the drop-down shows the same text as the painted cell.
				m_comboBox.Format += ComboBox_Format;

				// Set after the items are loaded so the text can match a loaded entry; a null
				// initial value leaves the text as it was.
				if (initialFormattedValue != null)
				{
					m_comboBox.Text = initialFormattedValue.ToString();
				}
			}
		}

		/// <summary>
		/// Defers to the owning column when it is a CyComboBoxColumn, so its Format event decides
		/// the displayed string. In that case the converters and context are not passed on.
		/// </summary>
		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
		{
			CyComboBoxColumn column = OwningColumn as CyComboBoxColumn;
			if (column != null)
			{
				return column.GetFormattedValue(rowIndex, value, cellStyle);
			}
			return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
		}

		/// <summary>
		/// Ignores formattedValue and returns the editing control's Value: the typed text in
		/// editable styles, or the selected item object in DropDownList. The stored value can
		/// therefore be the item itself rather than its display string.
		/// </summary>
		public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
		{
			CyComboBoxEditingControl comboBox = DataGridView.EditingControl as CyComboBoxEditingControl;
			if (comboBox != null)
			{
				return comboBox.Value;
			}
			return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
		}

		/// <summary>
		/// Clearing the cached control makes the next InitializeEditingControl look it up again.
		/// </summary>
		public override void DetachEditingControl()
		{
			m_comboBox = null;
			base.DetachEditingControl();
		}

		/// <summary>
		/// Paints the border, then the background inside the border widths, then the text and error
		/// icon inside a one-pixel inset. While this cell is being edited, the selection back color
		/// and the text are skipped, so the editing control sits over a plain background without
		/// doubled text.
		/// </summary>
		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			if ((paintParts & DataGridViewPaintParts.Border) != 0)
			{
				PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
			}

			Rectangle borderWidths = BorderWidths(advancedBorderStyle);
			Rectangle valBounds = cellBounds;
			// borderWidths holds the left and top widths in X and Y and the right and bottom
			// widths in Width and Height, so Right and Bottom are the horizontal and vertical
			// totals. With 1-pixel borders all round, a 100x22 cell becomes 98x20, starting one
			// pixel in.
			valBounds.Offset(borderWidths.X, borderWidths.Y);
			valBounds.Width -= borderWidths.Right;
			valBounds.Height -= borderWidths.Bottom;

			Point currentCell = DataGridView.CurrentCellAddress;
			bool cellCurrent = (currentCell.X == ColumnIndex && currentCell.Y == rowIndex);
			bool cellEdited = cellCurrent && DataGridView.EditingControl != null;

			bool cellSelected = (cellState & DataGridViewElementStates.Selected) != 0;
          
			if (valBounds.Width > 0 && valBounds.Height > 0 && (paintParts & DataGridViewPaintParts.Background) != 0)
			{
				Color backColor = cellSelected && !cellEdited ? cellStyle.SelectionBackColor : cellStyle.BackColor;
				using (SolidBrush cellBackground = new SolidBrush(backColor))
				{
					graphics.FillRectangle(cellBackground, valBounds.Left, valBounds.Top, valBounds.Width, valBounds.Height);
				}
			}

			Rectangle contBounds = Rectangle.Inflate(valBounds, -1, -1);
			if (contBounds.Width > 1 && contBounds.Height > 1)
			{
				string formattedString = formattedValue as string;
				if (formattedString != null &&
					contBounds.Width > 0 && contBounds.Height > 0 &&
					!cellEdited &&
					(paintParts & DataGridViewPaintParts.ContentForeground) != 0)
				{
					const TextFormatFlags Flags =
						TextFormatFlags.NoPrefix |
						TextFormatFlags.SingleLine |
						TextFormatFlags.VerticalCenter |
						TextFormatFlags.PreserveGraphicsClipping;

					// Unlike the background, the text uses the selection fore color whenever the
					// cell is selected.
					Color foreColor = cellSelected ? cellStyle.SelectionForeColor : cellStyle.ForeColor;
					TextRenderer.DrawText(graphics, formattedString, cellStyle.Font, contBounds, foreColor, Flags);
				}

				if (DataGridView.ShowCellErrors &&
					(paintParts & DataGridViewPaintParts.ErrorIcon) != 0 &&
					!String.IsNullOrEmpty(errorText))
				{
                    // Every cell uses the same static error bitmap, and the static lock lets only
                    // one cell draw it at a time.
                    lock (m_drawLock)
                    {
                        Bitmap errBmp = Images.DataGridViewError;
                        Rectangle errBounds = GetErrorBounds(errBmp, cellBounds);
                        graphics.DrawImage(errBmp, errBounds, 0, 0, errBmp.Width, errBmp.Height, GraphicsUnit.Pixel);
                    }
				}
			}
		}

		/// <summary>
		/// The grid expects bounds relative to the cell, hence a rectangle at the origin with the
		/// cell's size.
		/// </summary>
		protected override Rectangle GetErrorIconBounds(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex)
		{
			Rectangle cellBounds = new Rectangle(new Point(0, 0), GetSize(rowIndex));
			Bitmap errBmp = Images.DataGridViewError;
			return GetErrorBounds(errBmp, cellBounds);
		}

		/// <summary>
		/// Right-aligns the icon with a 2-pixel margin and centres it vertically. For a 100x22 cell
		/// at X 0 and a 12x12 bitmap, the offset is (22-12)/2 = 5 and the icon starts at x 86.
		/// </summary>
		private Rectangle GetErrorBounds(Bitmap errBmp, Rectangle cellBounds)
		{
			int imgOffset = (cellBounds.Height - errBmp.Height) / 2;
			Rectangle errBounds = new Rectangle(
				cellBounds.X + cellBounds.Width - errBmp.Width - 2,
				cellBounds.Y + imgOffset,
				errBmp.Width,
				errBmp.Height);
			return errBounds;
		}

		/// <summary>
		/// Formats only the control currently attached to this cell and ignores events from any
		/// other. The list item goes through the cell's GetFormattedValue override with a null
		/// style, so Format handlers receive a null cell style.
		/// </summary>
		private void ComboBox_Format(object sender, ListControlConvertEventArgs e)
		{
			if (m_comboBox != null && sender == m_comboBox)
			{
				DataGridViewCellStyle style = null;
				e.Value = GetFormattedValue(e.ListItem, RowIndex, ref style, null, null, DataGridViewDataErrorContexts.Formatting);
			}
		}

		#region Private Members
        /// <summary>
        /// Static, so all cells of this type share one lock for the shared error bitmap.
        /// </summary>
        private static readonly object m_drawLock = new object();
		private CyComboBoxEditingControl m_comboBox;
		private ComboBoxStyle m_dropDownStyle = ComboBoxStyle.DropDownList;
		private readonly ArrayList m_items = new ArrayList();
		#endregion
	}
	#endregion

	#region CyComboBoxEditingControl
	/****************************************************************************
	* CyComboBoxEditingControl
	****************************************************************************/
	public class CyComboBoxEditingControl : ComboBox, IDataGridViewEditingControl
	{
		public DataGridView EditingControlDataGridView
		{
			get { return m_dataGridView; }
			set { m_dataGridView = value; }
		}

		/// <summary>
		/// The getter returns the current Text; the setter ignores anything that is not a string,
		/// including null.
		/// </summary>
		public object EditingControlFormattedValue
		{
			get { return GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting); }
			set
			{
				string text = value as string;
				if (text != null)
				{
					Text = text;
				}
			}
		}

		public int EditingControlRowIndex
		{
			get { return m_rowIndex; }
			set { m_rowIndex = value; }
		}

		public bool EditingControlValueChanged
		{
			get { return m_valueChanged; }
			set { m_valueChanged = value; }
		}

		public Cursor EditingPanelCursor
		{
			get { return Cursor; }
		}

		public bool RepositionEditingControlOnValueChange
		{
			get { return false; }
		}

		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
			Font = dataGridViewCellStyle.Font;
			this.BackColor = dataGridViewCellStyle.BackColor;
			this.ForeColor = dataGridViewCellStyle.ForeColor;
		}

		/// <summary>
		/// Arrow keys always stay with the combo box. Escape and End go to it only while the list
		/// is dropped down and otherwise reach the grid, and any other key goes to it unless the
		/// grid asks for the key.
		/// </summary>
		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			Keys key = keyData & Keys.KeyCode;
			switch (key)
			{
				case Keys.Up:
				case Keys.Left:
				case Keys.Right:
				case Keys.Down:
					return true;
				case Keys.Escape:
				case Keys.End:
					return DroppedDown;
				default:
					return !dataGridViewWantsInputKey;
			}
		}

		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return this.Text;
		}

		public void PrepareEditingControlForEdit(bool selectAll)
		{
			if (selectAll)
			{
				SelectAll();
			}
		}

		/// <summary>
		/// Read by the cell's ParseFormattedValue; in DropDownList style this is SelectedItem,
		/// which is null when nothing is selected.
		/// </summary>
		public object Value
		{
			get
			{
				if (DropDownStyle != ComboBoxStyle.DropDownList)
				{
					return this.Text;
				}
				return SelectedItem;
			}
		}

		/// <summary>
		/// Requires EditingControlDataGridView to have been assigned by the grid before any text
		/// change.
		/// </summary>
		private void NotifyDataGridViewOfValueChange()
		{
			m_valueChanged = true;
			m_dataGridView.NotifyCurrentCellDirty(true);
		}


		/// <summary>
		/// Commits on every text change, so each typed character or each new selection ends the
		/// edit and pushes the value to the cell immediately.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			NotifyDataGridViewOfValueChange();
			m_dataGridView.EndEdit();
		}

		private DataGridView m_dataGridView;
		private bool m_valueChanged;
		private int m_rowIndex;
	}
	#endregion
}
