/*
 * Parses a field's bytes into a HID report descriptor, shows its items as rows, and lets the user
 * remove one item. SetData parses the field and fills the list. RemoveItem deletes an item from
 * the parsed descriptor, writes the re-encoded bytes back into the field, refills the list and
 * then raises DataChanged followed by ReportUpdateRequested. Clear drops the field, characteristic
 * and report, so later removals do nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BLE_v3_64.Profiles;

namespace BLE_v3_64.Controls
{
    /// <summary>
    /// Shows the items of a HID Report Map field (the field's byte array parsed as a HID report
    /// descriptor) and lets the user remove items; the field then holds the re-encoded bytes.
    /// </summary>
    public class CyHidReportEditor : UserControl
    {
        private readonly ListView m_lvItems = new ListView();
        private readonly Button m_btnRemove = new Button();
        private CyFieldExt m_field;
        private CyBaseCharDescExt m_characteristic;
        private CyHidReportDescriptor m_report;

        public event EventHandler DataChanged;
        public event EventHandler ReportUpdateRequested;

        public CyHidReportEditor()
        {
            m_lvItems.View = View.Details;
            m_lvItems.FullRowSelect = true;
            m_lvItems.Dock = DockStyle.Fill;
            m_lvItems.Columns.Add("Item", 200);
            m_lvItems.Columns.Add("Value", 150);
            m_lvItems.Columns.Add("Bytes", 150);
            m_btnRemove.Text = "Remove item";
            m_btnRemove.Dock = DockStyle.Bottom;
            // With no selection the handler passes -1, which RemoveItem rejects. Otherwise the
            // list index serves as the item index, which holds because FillItems adds one row per
            // report item in order.
            m_btnRemove.Click += delegate { RemoveItem(m_lvItems.SelectedIndices.Count > 0 ? m_lvItems.SelectedIndices[0] : -1); };
            Controls.Add(m_lvItems);
            Controls.Add(m_btnRemove);
        }

        public CyHidReportDescriptor Report { get { return m_report; } }

        public void SetData(CyFieldExt field, CyBaseCharDescExt characteristic)
        {
            m_field = field;
            m_characteristic = characteristic;
            m_report = new CyHidReportDescriptor(field.ConvertFieldValueToByteList());
            FillItems();
        }

        public void Clear()
        {
            m_field = null;
            m_characteristic = null;
            m_report = null;
            m_lvItems.Items.Clear();
        }

        public void RemoveItem(int index)
        {
            // After Clear, or with an out-of-range index, the method returns without changing the
            // field or raising events.
            if (m_report == null || m_report.Items == null || index < 0 || index >= m_report.Items.Count)
                return;
            m_report.Items.RemoveAt(index);
            m_field.ArrayValue = m_report.ConvertToByteList();
            // The length follows the re-encoded content, so if re-encoding gives 8 bytes,
            // ByteLength becomes 8.
            m_field.ByteLength = m_field.ArrayValue.Count;
            FillItems();
            // Events fire only after the field and list are updated, so handlers see the new
            // state.
            if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            if (ReportUpdateRequested != null) ReportUpdateRequested(this, EventArgs.Empty);
        }

        private void FillItems()
        {
            // Rows are cleared first, so a missing report leaves an empty list.
            m_lvItems.Items.Clear();
            if (m_report == null || m_report.Items == null)
                return;
            foreach (CyHidReportItem item in m_report.Items)
            {
                m_lvItems.Items.Add(new ListViewItem(new string[] {
                    item.Name.ToString(), item.GetDisplayValue(), CyUtils.ConvertByteListToDirectHexStr(item.Value) }));
            }
        }
    }
}
