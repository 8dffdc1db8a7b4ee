/*
 * Hosts a two-column name/value table with cell selection inside a user control, and supplies
 * static factories that build its rows. The constructor adds both columns, applies the shared
 * look, hooks a dirty-state handler and docks the table into the control. Each factory row starts
 * with a non-editable text cell holding the display name, followed by one value cell: a combo box,
 * a numeric cell or a text cell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Toolkit.TableView_v1;

namespace BLE_v3_10.Controls
{
    public class CyAdvParamView : UserControl
    {
        /// <summary>
        /// Column positions follow the order in which the constructor adds the columns: name first,
        /// value second.
        /// </summary>
        public const Int32 COL_NAME_INDEX = 0;
        public const Int32 COL_VALUE_INDEX = 1;

        private CyTableView<CyTableViewCellSelector> m_tableView;
        private System.ComponentModel.IContainer components = null;

        public CyTableView<CyTableViewCellSelector> TableView
        {
            get { return m_tableView; }
        }

        public CyAdvParamView()
        {
            InitializeComponent();

            m_tableView = new CyTableView<CyTableViewCellSelector>();
            // Columns must be added before ApplyCommonTableViewSettings, because its
            // sort-disabling loop only reaches columns that already exist.
            AddColumn(ResourceGen.ColumnHeaderName, CyTableViewSizeMode.GrowToAllRows, 100);
            AddColumn(ResourceGen.ColumnHeaderValue, CyTableViewSizeMode.AutoSizeToAllRows, 100);
            ApplyCommonTableViewSettings(m_tableView);

            m_tableView.CurrentCellDirtyStateChanged += m_tableView_CurrentCellDirtyStateChanged;

            Controls.Add(m_tableView);
        }

        /// <summary>
        /// Public so other cell-selection tables can share this look. On a table with no columns
        /// yet the loop does nothing, so call it after the columns are added.
        /// </summary>
        public static void ApplyCommonTableViewSettings(CyTableView<CyTableViewCellSelector> tableView)
        {
            tableView.Dock = DockStyle.Fill;
            tableView.RowHeadersVisible = false;
            tableView.BackColor = SystemColors.Control;

            var style = new CyTableViewStyle(tableView.DefaultCellStyle);
            tableView.DefaultCellStyle = style;

            for (var i = 0; i < tableView.Columns.Count; i++)
            {
                tableView.Columns[i].SortAutomatically = false;
            }
        }

        /// <summary>
        /// Commits as soon as a cell turns dirty, so combo and text changes take effect without
        /// leaving the cell. Numeric up-down cells are excluded and keep their edit pending until a
        /// normal commit.
        /// </summary>
        private void m_tableView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (m_tableView.CurrentCell != null && m_tableView.IsCurrentCellDirty && !(m_tableView.CurrentCell is CyTableViewNumericUpDownCell))
            {
                m_tableView.CommitEdit();
            }
        }

        void AddColumn(string text, CyTableViewSizeMode sizeMode, int minWidth)
        {
            var column = new CyTableViewColumn();
            column.HeaderCell.Text = text;
            // Every column is created read-only; the factories below set editability on each value
            // cell instead.
            column.Readonly = true;
            column.SizeMode = sizeMode;
            column.MinWidth = minWidth;
            m_tableView.Columns.Add(column);
        }

        public static CyFieldBaseRow CreateComboRow<T>(string displayName, Dictionary<T, String> items, System.Drawing.Font fnt)
        {
            var row = new CyFieldBaseRow();
            row.CreateTextCell(displayName, false);
            row.CreateComboCell(items, fnt);

            return row;
        }

        public static CyFieldBaseRow CreateComboRow(string displayName)
        {
            var row = new CyFieldBaseRow();
            row.CreateTextCell(displayName, false);
            // Unlike the generic overload, no item dictionary is given, so the combo cell starts
            // with whatever items its constructor provides and is marked editable.
            var comboCell = new CyTableViewComboBoxCell(false);
            comboCell.Readonly = false;
            row.Cells.Add(comboCell);

            return row;
        }

        public static CyFieldBaseRow CreateNumericRow(string displayName)
        {
            CyFieldBaseRow row = new CyFieldBaseRow();
            row.CreateTextCell(displayName, false);
            row.CreateNumericCell();

            return row;
        }

        public static CyFieldBaseRow CreateTextRow(string displayName, string value, bool editable)
        {
            var row = new CyFieldBaseRow();
            row.CreateTextCell(displayName, false);
            // The label cell is never editable; only the value cell follows the editable argument.
            row.CreateTextCell(value, editable);

            return row;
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
}
