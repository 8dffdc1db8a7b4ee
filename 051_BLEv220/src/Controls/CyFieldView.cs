/*
 * Hosts a CyTableView that shows fields in four read-only columns (name, type, length and value),
 * created and docked after the designer setup. The index constants let callers address cells in
 * the same column order. Pending cell edits are committed as soon as a cell becomes dirty, except
 * in numeric up-down cells. ApplyCommonTableViewSettings is static so other table views can share
 * the same docking, background and cell style.
 */
using System;
using System.Windows.Forms;
using NorleNo.Toolkit.TableView_v1;

namespace BLE_v2_20.Controls
{
    public class CyFieldView : UserControl
    {
        #region Public members

        /// <summary>
        /// These indexes must match the order of the AddColumn calls in InitTableView.
        /// </summary>
        public const int COL_NAME_INDEX = 0;
        public const int COL_TYPE_INDEX = 1;
        public const int COL_LENGTH_INDEX = 2;
        public const int COL_VALUE_INDEX = 3;

        #endregion

        #region Private fields

        #region Codegen fields

        private CyTableView<CyTableViewCellSelector> m_tableView;
        public CyTableView<CyTableViewCellSelector> TableView
        {
            get { return m_tableView; }
        }

        private System.ComponentModel.IContainer components;

        #endregion

        #endregion

        #region Constructor

        public CyFieldView()
        {
            InitializeComponent();
            // The table is created after InitializeComponent and added to Controls last, so the
            // designer setup never sees it.
            m_tableView = new CyTableView<CyTableViewCellSelector>();
            InitTableView();
            this.Controls.Add(m_tableView);
        }

        #endregion

        private void InitTableView()
        {
            // Suspending bounds updates while the columns are added and styled means their layout
            // is recomputed once, at ResumeBoundsUpdates.
            m_tableView.SuspendBoundsUpdates();
            AddColumn(ResourceGen.ColumnHeaderName, CyTableViewSizeMode.ColumnFillMode, 0);
            AddColumn(ResourceGen.ColumnHeaderType, CyTableViewSizeMode.ColumnFillMode, 50);
            AddColumn(ResourceGen.ColumnHeaderLength, CyTableViewSizeMode.ColumnFillMode, 0);
            // Only the value column sizes to its displayed cells and header; the others fill the
            // width, with minimum widths of 0, 50 and 0.
            AddColumn(ResourceGen.ColumnHeaderValue, CyTableViewSizeMode.DisplayedCellsHeader, 100);
            for (int index = 0; index < m_tableView.Columns.Count; index++)
            {
                m_tableView.Columns[index].SortAutomatically = false;
            }

            ApplyCommonTableViewSettings(m_tableView);

            m_tableView.ResumeBoundsUpdates();

            m_tableView.CurrentCellDirtyStateChanged += new EventHandler(m_tableView_CurrentCellDirtyStateChanged);
        }

        public static void ApplyCommonTableViewSettings(CyTableView<CyTableViewCellSelector> tableView)
        {
            tableView.Dock = DockStyle.Fill;
            tableView.RowHeadersVisible = false;
            tableView.BackColor = System.Drawing.SystemColors.Control;
            // The new style is built from the current default style and then assigned back as the
            // default.
            CyTableViewStyle defaultCellStyle = new CyTableViewStyle(tableView.DefaultCellStyle);
            tableView.DefaultCellStyle = defaultCellStyle;
            for (int index = 0; index < tableView.Columns.Count; index++)
            {
                tableView.Columns[index].SortAutomatically = false;
            }
        }

        private void m_tableView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits right away so a changed cell value reaches the table without leaving the
            // cell; numeric up-down cells keep their pending edit until the table commits it
            // another way.
            if (m_tableView.CurrentCell != null && m_tableView.IsCurrentCellDirty &&
                !(m_tableView.CurrentCell is CyTableViewNumericUpDownCell))
            {
                m_tableView.CommitEdit();
            }
        }

        #region Helper methods

        private void AddColumn(string text, CyTableViewSizeMode sizeMode, int minWidth)
        {
            CyTableViewColumn column = new CyTableViewColumn();
            column.HeaderCell.Text = text;
            // Each column is read-only at column level.
            column.Readonly = true;
            column.SizeMode = sizeMode;
            column.MinWidth = minWidth;
            m_tableView.Columns.Add(column);
        }

        #endregion

        #region Codegen generated code

        protected override void Dispose(bool disposing)
        {
            // Only designer components are released here; the table view is disposed as a child
            // control by the base class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
