/*
 * Lists a HID report descriptor's items as "name (value)" lines, parsed from a field's byte array.
 * SetData stores the field and characteristic and rebuilds the list, while Clear drops both and
 * empties it.
 */
using System;
using System.Windows.Forms;
using BLE_PDL_v2_10.Profiles;

namespace BLE_PDL_v2_10.Controls
{
    /// <summary>
    /// Editor of a HID Report Map field: lists the items of the field's report descriptor, each
    /// with its value.
    /// </summary>
    public class CyHidReportEditor : UserControl
    {
        public event EventHandler DataChanged;
        public event EventHandler ReportUpdateRequested;

        /// <summary>
        /// IntegralHeight off lets the docked list fill the control exactly, instead of shrinking
        /// to whole rows.
        /// </summary>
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
            // Cleared first, so a null field or null byte array leaves the list empty.
            m_items.Items.Clear();
            if (field != null && field.ArrayValue != null)
            {
                CyHidReportDescriptor report = new CyHidReportDescriptor(field.ArrayValue);
                // A null Items list is treated as having no items.
                foreach (CyHidReportItem item in report.Items ?? new System.Collections.Generic.List<CyHidReportItem>())
                {
                    m_items.Items.Add(string.Format("{0} ({1})", item.Name, item.GetValue()));
                }
            }
        }

        public void Clear()
        {
            m_field = null;
            m_characteristic = null;
            m_items.Items.Clear();
        }
    }
}
