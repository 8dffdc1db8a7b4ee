/*
 * DataGridView column that uses a new CyNumericUpDownCell as the template for its cells.
 */
using System.Windows.Forms;

namespace CapSense_P4_v3_0.Controls
{
    class CyNumericUpDownColumn : DataGridViewColumn
    {
        public CyNumericUpDownColumn()
            : base(new CyNumericUpDownCell())
        {
        }
    }
}
