/*
 * Combo box that acts as the grid's editing control for CyComboBoxCell, implementing
 * IDataGridViewEditingControl mostly by storing what the grid assigns. Its formatted value is
 * always its Text, while Value gives the cell the selected item object for DropDownList or the
 * typed text for other styles. Every text change marks the control as changed and tells the grid
 * the current cell is dirty.
 */
using System;
using System.Windows.Forms;

namespace CapSense_P4_v3_0.Controls
{
    public class CyComboBoxEditingControl : ComboBox, IDataGridViewEditingControl
    {
        private DataGridView m_dataGridView;
        private bool m_valueChanged;
        private int m_rowIndex;

        #region IDataGridViewEditingControl Interface Implementation

        public DataGridView EditingControlDataGridView
        {
            get { return m_dataGridView; }
            set { m_dataGridView = value; }
        }

        public object EditingControlFormattedValue
        {
            get { return GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting); }
            set
            {
                // Values that are not strings are ignored and leave the text unchanged.
                string newValue = value as string;
                if (newValue != null)
                {
                    Text = newValue;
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
            BackColor = dataGridViewCellStyle.BackColor;
            ForeColor = dataGridViewCellStyle.ForeColor;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Arrow keys always stay with the combo; Escape and End go to it only while its list
            // is open, so Escape closes the list then; other keys go to it unless the grid wants
            // them.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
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
            return Text;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
            {
                SelectAll();
            }
        }

        #endregion

        public object Value
        {
            // In DropDownList mode the selected item object is returned, which is null when
            // nothing is selected.
            get { return DropDownStyle != ComboBoxStyle.DropDownList ? Text : SelectedItem; }
        }

        private void NotifyDataGridViewOfValueChange()
        {
            m_valueChanged = true;
            // Needs EditingControlDataGridView to be set before any text change, since it is
            // called on every change.
            m_dataGridView.NotifyCurrentCellDirty(true);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Text changes made from code, such as through EditingControlFormattedValue or when
            // the cell sets the text, also mark the cell dirty.
            NotifyDataGridViewOfValueChange();
        }
    }
}
