/*
 * Shows the items of a field's HID report descriptor in a table, one row per item, and writes
 * edits back into the field. SetData parses the field's bytes into m_report and calls FillRows,
 * which builds each row and its byte text. While rows are rebuilt, the m_filling flag stops the
 * CellValueChanged handler from writing back. When a value cell changes, the handler re-encodes
 * that row's item, refreshes its byte cell, re-serializes the whole report into the field, and
 * then raises both events. After Clear, edits are ignored until SetData runs again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Toolkit.TableView_v1;
using BLE_v3_10.API_Generation;
using BLE_v3_10.Profiles;

namespace BLE_v3_10.Controls
{
    /// <summary>
    /// Editor of a HID Report Map field: the items of the field's report descriptor, one row each
    /// (item, value, bytes) in a HID view. A changed value is written back into the field's bytes.
    /// </summary>
    public class CyHidReportEditor : UserControl
    {
        public event EventHandler DataChanged;
        public event EventHandler ReportUpdateRequested;

        private readonly CyHidView m_view;
        private readonly Dictionary<CyEReportItem, string> m_itemNames = new Dictionary<CyEReportItem, string>();
        private CyFieldExt m_field;
        private CyBaseCharDescExt m_characteristic;
        private CyHidReportDescriptor m_report;
        private bool m_filling;

        public CyHidReportEditor()
        {
            foreach (CyEReportItem item in Enum.GetValues(typeof(CyEReportItem)))
            {
                // Display names swap underscores for spaces, so USAGE_PAGE is shown as "USAGE
                // PAGE".
                m_itemNames[item] = item.ToString().Replace('_', ' ');
            }
            m_view = new CyHidView();
            m_view.Dock = DockStyle.Fill;
            m_view.TableView.CellValueChanged += TableView_CellValueChanged;
            Controls.Add(m_view);
        }

        public CyHidReportDescriptor Report
        {
            get { return m_report; }
        }

        public CyHidView View
        {
            get { return m_view; }
        }

        /// <summary>
        /// Shows the report held by the field's bytes; bytes that do not parse show no items.
        /// </summary>
        public void SetData(CyFieldExt field, CyBaseCharDescExt characteristic)
        {
            m_field = field;
            m_characteristic = characteristic;
            // A null ArrayValue is parsed as an empty byte list.
            m_report = new CyHidReportDescriptor(field.ArrayValue ?? new List<byte>());
            if (m_report.Items == null)
            {
                m_report = new CyHidReportDescriptor();
            }
            FillRows();
        }

        public void Clear()
        {
            m_field = null;
            m_characteristic = null;
            m_report = null;
            m_view.TableView.Rows.Clear();
        }

        private void FillRows()
        {
            // Set before the rows are added, so the handler ignores any value-change events those
            // additions raise.
            m_filling = true;
            m_view.TableView.Rows.Clear();
            for (int i = 0; i < m_report.Items.Count; i++)
            {
                CyHidBaseRow row = CyHidBaseRow.CreateHidItemRow(m_itemNames, m_report.Items[i], m_report, i);
                row.Cells[CyHidView.COL_BYTES_INDEX].Value = CyApiUtils.GenByteListStr(m_report.Items[i].Value);
                m_view.TableView.Rows.Add(row);
            }
            m_filling = false;
        }

        private void TableView_CellValueChanged(object sender, CyTableViewCellEventArgs e)
        {
            // Rows whose Tag is not a CyHidReportItem are skipped.
            CyHidReportItem item = e.Cell.OwningRow == null ? null : e.Cell.OwningRow.Tag as CyHidReportItem;
            // Only Value-column edits pass this check. The handler's own write to the bytes cell
            // lands in another column and is filtered out here.
            if (m_filling || m_field == null || item == null || e.Cell.ColumnIndex != CyHidView.COL_VALUE_INDEX)
            {
                return;
            }

            long value;
            // How the number is read depends on the cell type. If the text cannot be parsed as an
            // integer, the edit is dropped.
            if (e.Cell is CyTableViewHidReportInputCell)
            {
                value = ((CyTableViewHidReportInputCell)e.Cell).ItemValue;
            }
            else if (e.Cell is CyTableViewComboBoxCell)
            {
                value = CyUtils.GetCellValueEnum<ushort>((CyTableViewComboBoxCell)e.Cell);
            }
            else if (!Int64.TryParse(Convert.ToString(e.Cell.Value), out value))
            {
                return;
            }

            // For example, LOGICAL_MINIMUM set to 200 is signed, so it encodes as C8 00. SetValue
            // then ORs size code 2 into the prefix, giving 0x16 C8 00.
            item.SetValue(CyHidReportItem.ConvertIntToByteList(value, item.IsUnsigned()));
            e.Cell.OwningRow.Cells[CyHidView.COL_BYTES_INDEX].Value = CyApiUtils.GenByteListStr(item.Value);
            // The whole report is re-serialized, because the edited item's length may have
            // changed.
            m_field.ArrayValue = m_report.ConvertToByteList();

            // DataChanged is raised before ReportUpdateRequested.
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
            if (ReportUpdateRequested != null)
            {
                ReportUpdateRequested(this, EventArgs.Empty);
            }
        }
    }
}
