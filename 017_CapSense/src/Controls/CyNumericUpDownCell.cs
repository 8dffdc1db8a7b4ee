/*
 * A grid cell that holds an Int32 and is edited with CyNumericUpDownEditingControl. When editing
 * starts, the cell copies its Increment, its range and its current value into the editor. The
 * range is widened first to include the value, so the value fits inside it. While Text is
 * non-null, Text is shown in place of the normal formatted value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Controls
{
	internal class CyNumericUpDownCell : DataGridViewTextBoxCell
	{
		private int m_minimum;
		private int m_maximum = 100;
		private int m_increment = 1;
		private string m_text;

		public int Minimum
		{
			get { return m_minimum; }
			set { m_minimum = value; }
		}

		public int Maximum
		{
			get { return m_maximum; }
			set { m_maximum = value; }
		}

		public int Increment
		{
			get { return m_increment; }
			set { m_increment = value; }
		}

		public string Text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		public override Type EditType
		{
			get { return typeof(CyNumericUpDownEditingControl); }
		}

		public override Type ValueType
		{
			get { return typeof(Int32); }
		}

		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

			CyNumericUpDownEditingControl editor = DataGridView.EditingControl as CyNumericUpDownEditingControl;

			if (editor != null)
			{
				editor.Increment = Increment;

				int value;
				// If the formatted value does not parse as an integer, the editor's range and
				// value are left as they are.
				if (Int32.TryParse(initialFormattedValue.ToString(), out value))
				{
					// Widening changes this cell's own bounds, so later edits keep the wider
					// range. For example, a value of 150 with Maximum 100 sets Maximum to 150.
					if (value < Minimum)
					{
						Minimum = value;
					}

					if (value > Maximum)
					{
						Maximum = value;
					}

					editor.Minimum = Minimum;
					editor.Maximum = Maximum;
					editor.Value = value;
				}
			}
		}

		public override void PositionEditingControl(bool setLocation, bool setSize, Rectangle cellBounds, Rectangle cellClip, DataGridViewCellStyle cellStyle, bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
		{
			PositionEditingPanel(cellBounds, cellClip, cellStyle, singleVerticalBorderAdded, singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);

			// The editor sits 3 pixels in from the left and right edges of the cell, and its
			// bottom is 3 pixels above the cell's bottom. Its height is taken from the content
			// bounds.
			int top = cellBounds.Height - ContentBounds.Height - 3;
			DataGridView.EditingControl.Bounds = new Rectangle(3, top, cellBounds.Width - 6, ContentBounds.Height);
		}

		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
		{
			if (Text != null)
			{
				return Text;
			}
			else
			{
				return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
			}
		}
	}
}
