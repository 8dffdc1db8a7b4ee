/*
 * A grid column whose cells come from a CyNumericUpDownCell template.
 */
using System.Windows.Forms;

namespace CapSense.Controls
{
	internal class CyNumericUpDownColumn : DataGridViewColumn
	{
		public CyNumericUpDownColumn()
			: base(new CyNumericUpDownCell())
		{
		}
	}
}
