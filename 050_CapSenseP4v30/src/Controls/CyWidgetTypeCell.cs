/*
 * Uses a CyWidgetTypeCell, built around a new CyWidgetDropDown, as the column's cell template.
 */
using System.Windows.Forms;


namespace CapSense_P4_v3_0.Controls
{
    public class CyWidgetTypeColumn : DataGridViewColumn
    {
        public CyWidgetTypeColumn() : base(new CyWidgetTypeCell())
        {
        }
    }

    public class CyWidgetTypeCell : CyDropDownCell<CyEWidgetType, CyESensingMode>
    {
        public CyWidgetTypeCell() : base(new CyWidgetDropDown())
        { }
    }
}
