using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CapSense_P4_v3_0.Controls
{
    /// <summary>
    /// Grid cell holding a whole number within Minimum..Maximum: text typed in is taken as a
    /// number and brought into that range.
    /// </summary>
    public class CyNumericUpDownCell : DataGridViewTextBoxCell
    {
        public CyNumericUpDownCell()
        {
            Minimum = 0;
            Maximum = 100;
        }

        public int Minimum { get; set; }
        public int Maximum { get; set; }

        public override Type ValueType { get { return typeof(int); } }

        public override object Clone()
        {
            CyNumericUpDownCell cell = (CyNumericUpDownCell)base.Clone();
            cell.Minimum = Minimum;
            cell.Maximum = Maximum;
            return cell;
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            int value;
            if (!int.TryParse(Convert.ToString(formattedValue), out value))
                return Value;
            return Math.Max(Minimum, Math.Min(Maximum, value));
        }
    }
}
