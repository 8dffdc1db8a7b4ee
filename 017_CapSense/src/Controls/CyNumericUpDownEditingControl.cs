/*
 * A NumericUpDown that serves as a DataGridView editing control. The grid sets itself and the row
 * index through the interface properties. Formatted values go out as strings and come back parsed
 * as Int32; text that does not parse is ignored. Each value change sets the changed flag and marks
 * the grid's current cell dirty, so the grid must be assigned before the value changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CapSense.Controls
{
	internal class CyNumericUpDownEditingControl : NumericUpDown, IDataGridViewEditingControl
	{
		private DataGridView m_dataGridView;
		private bool m_valueChanged;
		private int m_rowIndex;

		DataGridView IDataGridViewEditingControl.EditingControlDataGridView
		{
			get { return m_dataGridView; }
			set { m_dataGridView = value; }
		}

		object IDataGridViewEditingControl.EditingControlFormattedValue
		{
			get { return Value.ToString(); }
			set
			{
				int newValue;

				if (Int32.TryParse(value.ToString(), out newValue))
				{	
					Value = newValue;
				}
			}
		}

		int IDataGridViewEditingControl.EditingControlRowIndex
		{
			get { return m_rowIndex; }
			set { m_rowIndex = value; }
		}

		bool IDataGridViewEditingControl.EditingControlValueChanged
		{
			get { return m_valueChanged; }
			set { m_valueChanged = value; }
		}

		Cursor IDataGridViewEditingControl.EditingPanelCursor
		{
			get { return Cursor; }
		}

		bool IDataGridViewEditingControl.RepositionEditingControlOnValueChange
		{
			get { return false; }
		}

		void IDataGridViewEditingControl.ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
			this.BorderStyle = BorderStyle.None;
			this.Font = new Font(dataGridViewCellStyle.Font.FontFamily, 8.5f);
		}

		bool IDataGridViewEditingControl.EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			Keys key = (keyData & Keys.KeyCode);

			// Tab, Shift and the keys from PageUp to Down (paging, End, Home and the arrows) are
			// handled by this control rather than by the grid.
			if (key == Keys.Tab || (key >= Keys.PageUp && key <= Keys.Down) || key == Keys.Shift)
			{
				return true;
			}

			return false;
		}

		object IDataGridViewEditingControl.GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return Value.ToString();
		}

		void IDataGridViewEditingControl.PrepareEditingControlForEdit(bool selectAll)
		{
			// No preparation needs to be done
		}

		private void UpdateValue()
		{
			m_valueChanged = true;

			// Let the DataGridView know about the value change
			m_dataGridView.NotifyCurrentCellDirty(true);
		}

		protected override void OnValueChanged(System.EventArgs e)
		{
			base.OnValueChanged(e);

			UpdateValue();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Each wheel event moves the value by one Increment, whatever the size of Delta, and
			// clamps it to the range. For example, 99 with Increment 5 and Maximum 100 becomes
			// 100. The base wheel handling is not called.
			decimal value = (int)Value;

			if (e.Delta > 0)
			{
				value += Increment;
			}
			else
			{
				value -= Increment;
			}

			if (value > Maximum)
			{
				value = Maximum;
			}
			else if (value < Minimum)
			{
				value = Minimum;
			}

			Value = value;
		}
	}
}
