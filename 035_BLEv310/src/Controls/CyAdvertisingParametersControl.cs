/*
 * Shows advertisement packet contents in a read-only three-column table (description, value,
 * index) with whole-row selection. The view adds its columns, applies a shared style that paints
 * every cell with the read-only background color, and docks the table. Two row types fill it: a
 * single-cell row with its own background color for grouping, and a data row with a name cell plus
 * one cell per value.
 */
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Toolkit.TableView_v1;

namespace BLE_v3_10.Controls
{
    public class BelmeRixAdvertisementPacketView : UserControl
    {
        private readonly CyTableView<CyTableViewRowSelector> m_tableView;
        private System.ComponentModel.IContainer components = null;

        public CyTableView<CyTableViewRowSelector> TableView
        {
            get { return m_tableView; }
        }

        public BelmeRixAdvertisementPacketView()
        {
            InitializeComponent();

            m_tableView = new CyTableView<CyTableViewRowSelector>();
            // Only the description column sizes to its header and has no minimum width; value and
            // index share the remaining width with a minimum of 50 each.
            AddColumn(ResourceGen.ColumnHeaderDescription, CyTableViewSizeMode.AutoSizeToAllHeaders, 0);
            AddColumn(ResourceGen.ColumnHeaderValue, CyTableViewSizeMode.Fill, 50);
            AddColumn(ResourceGen.ColumnHeaderIndex, CyTableViewSizeMode.Fill, 50);
            ApplyCommonTableViewSettings(m_tableView);

            Controls.Add(m_tableView);
        }

        void AddColumn(string text, CyTableViewSizeMode sizeMode, int minWidth)
        {
            var column = new CyTableViewColumn();
            column.HeaderCell.Text = text;
            column.Readonly = true;
            column.SizeMode = sizeMode;
            column.MinWidth = minWidth;
            m_tableView.Columns.Add(column);
        }

        /// <summary>
        /// Unlike the cell-selection variant, this sets the default background to the read-only
        /// color. Call it after the columns exist so sorting is turned off on each of them.
        /// </summary>
        public static void ApplyCommonTableViewSettings(CyTableView<CyTableViewRowSelector> tableView)
        {
            tableView.Dock = DockStyle.Fill;
            tableView.RowHeadersVisible = false;
            tableView.BackColor = SystemColors.Control;

            var style = new CyTableViewStyle(tableView.DefaultCellStyle);
            style.BackColor = CyFieldBaseRow.m_readonlyColor;
            tableView.DefaultCellStyle = style;

            for (var i = 0; i < tableView.Columns.Count; i++)
            {
                tableView.Columns[i].SortAutomatically = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }

    public class BelmeRixAdvertisementPacketTypeRow : CyTableViewRow
    {
        /// <summary>
        /// Has one cell only, so the other columns of this row stay empty; the cell's own style
        /// carries the group color over the table default.
        /// </summary>
        public BelmeRixAdvertisementPacketTypeRow(string displayName, Color backcolor)
        {
            Readonly = true;
            Expanded = true;

            var cell = new CyTableViewTextCell(true, displayName);
            cell.CellStyle = new CyTableViewStyle();
            cell.CellStyle.BackColor = backcolor;
            Cells.Add(cell);
        }
    }

    public class BelmeRixAdvertisementPacketRow : CyTableViewRow
    {
        /// <summary>
        /// Each value becomes its own cell after the name, so two values fill the value and index
        /// columns; with no values only the name cell exists.
        /// </summary>
        public BelmeRixAdvertisementPacketRow(string displayName, params string[] value)
        {
            Readonly = true;
            Expanded = true;

            var cell = new CyTableViewTextCell(false, displayName);
            Cells.Add(cell);

            for (var i = 0; i < value.Length; i++)
            {
                cell = new CyTableViewTextCell(false, value[i]);
                Cells.Add(cell);
            }
        }
    }
}
