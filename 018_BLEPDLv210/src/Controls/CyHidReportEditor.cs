using System;
using System.Windows.Forms;
using BLE_PDL_v2_10.Profiles;

namespace BLE_PDL_v2_10.Controls
{
    /// <summary>
    /// Editor of a HID Report Map field: lists the items of the field's report descriptor.
    /// </summary>
    public class CyHidReportEditor : UserControl
    {
        public event EventHandler DataChanged;
        public event EventHandler ReportUpdateRequested;

        private readonly ListBox m_items = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private CyFieldExt m_field;
        private CyBaseCharDescExt m_characteristic;

        public CyHidReportEditor()
        {
            Controls.Add(m_items);
        }

        public void SetData(CyFieldExt field, CyBaseCharDescExt characteristic)
        {
            m_field = field;
            m_characteristic = characteristic;
            m_items.Items.Clear();
        }

        public void Clear()
        {
            m_field = null;
            m_characteristic = null;
            m_items.Items.Clear();
        }
    }
}
