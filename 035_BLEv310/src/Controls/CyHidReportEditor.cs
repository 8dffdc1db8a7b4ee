using System;
using System.Windows.Forms;
using BLE_v3_10.Profiles;

namespace BLE_v3_10.Controls
{
    /// <summary>
    /// Editor of a HID Report Map field: the items of the field's report descriptor in a HID view.
    /// </summary>
    public class CyHidReportEditor : UserControl
    {
        public event EventHandler DataChanged;
        public event EventHandler ReportUpdateRequested;

        private CyFieldExt m_field;
        private CyBaseCharDescExt m_characteristic;

        public void SetData(CyFieldExt field, CyBaseCharDescExt characteristic)
        {
            m_field = field;
            m_characteristic = characteristic;
        }

        public void Clear()
        {
            m_field = null;
            m_characteristic = null;
        }
    }
}
