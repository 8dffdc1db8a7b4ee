/*
 * Grid column whose cells are CyComboBoxCell, with its own Format event. GetFormattedValue raises
 * that event so subscribers can turn a row's raw value into display text.
 */
using System;
using System.Windows.Forms;

namespace CapSense_P4_v3_0.Controls
{
    public class CyComboBoxColumn : DataGridViewColumn
    {
        public CyComboBoxColumn()
            : base(new CyComboBoxCell())
        {

        }

        public event DataGridViewCellFormattingEventHandler Format;

        protected void OnFormat(DataGridViewCellFormattingEventArgs e)
        {
            if (Format != null)
            {
                Format(this, e);
            }
        }

        public object GetFormattedValue(int rowIndex, object value, DataGridViewCellStyle cellStyle)
        {
            DataGridViewCellFormattingEventArgs e
                = new DataGridViewCellFormattingEventArgs(this.Index, rowIndex, value, typeof(string), cellStyle);

            OnFormat(e);

            // With no subscriber, or with one that leaves Value alone, the raw value comes back
            // unchanged.
            return e.Value;
        }
    }
}
