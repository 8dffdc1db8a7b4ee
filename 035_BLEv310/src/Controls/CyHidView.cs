/*
 * Hosts a table view with name, value and bytes columns and exposes it through TableView so
 * callers can fill it with rows. Edits are committed as soon as a cell becomes dirty, except for
 * numeric up-down cells.
 */
using System;
using System.Windows.Forms;

using NorleNo.Toolkit.TableView_v1;

namespace BLE_v3_10.Controls
{
    public partial class CyHidView : UserControl
    {
        #region enums
        /// <summary>
        /// Indices follow the order in which the constructor adds the columns; keep them in step
        /// with it.
        /// </summary>
        public const int COL_NAME_INDEX = 0;
        public const int COL_VALUE_INDEX = 1;
        public const int COL_BYTES_INDEX = 2;
        #endregion

        #region members
        private CyTableView<CyTableViewCellSelector> m_tableView;

        public CyTableView<CyTableViewCellSelector> TableView
        {
            get
            {
                return m_tableView;
            }
        }
        #endregion

        #region ctor
        public CyHidView()
        {
            InitializeComponent();

            m_tableView = new CyTableView<CyTableViewCellSelector>();
            AddColumn(ResourceGen.ColumnHeaderName, CyTableViewSizeMode.AutoFill, 220);
            AddColumn(ResourceGen.ColumnHeaderValue, CyTableViewSizeMode.AutoFit, 100);
            AddColumn(ResourceGen.ColumnHeaderBytes, CyTableViewSizeMode.AutoFill, 50);
            // Shared settings from CyFieldView are applied after the columns exist.
            CyFieldView.ApplyCommonTableViewSettings(m_tableView);
            m_tableView.CurrentCellDirtyStateChanged += new EventHandler(m_tableView_CurrentCellDirtyStateChanged);

            Controls.Add(m_tableView);
        }

        /// <summary>
        /// Committing on every dirty change applies a combo selection immediately. Numeric up-down
        /// cells are left out, so they are not committed on each step.
        /// </summary>
        void m_tableView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // this force combobox editor to apply changes after change
            // and at time any other cell type dont process this event
            if (m_tableView.CurrentCell != null && m_tableView.IsCurrentCellDirty &&
                !(m_tableView.CurrentCell is CyTableViewNumericUpDownCell))
            {
                m_tableView.CommitEdit();
            }
        }
        #endregion

        #region helpers

        void AddColumn(string text, CyTableViewSizeMode sizeMode, int minWidth)
        {
            CyTableViewColumn column = new CyTableViewColumn();
            column.HeaderCell.Text = text;
            // Columns are read-only; editability is decided per cell by the rows.
            column.Readonly = true;
            column.SizeMode = sizeMode;
            column.MinWidth = minWidth;
            m_tableView.Columns.Add(column);
        }
        #endregion
    }
}
