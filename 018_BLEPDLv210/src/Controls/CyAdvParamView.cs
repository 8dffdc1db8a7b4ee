/*
 * Hosts a two-column name and value table that fills this control, and offers static factories for
 * the rows that go into such tables. The constructor builds the table, adds both columns, applies
 * the shared settings and subscribes to dirty-state changes before adding the table to the
 * control. Each factory returns a CyFieldBaseRow with a read-only name cell followed by one value
 * cell (combo box, numeric up-down or text), and the caller adds that row to the table.
 * ApplyCommonTableViewSettings is public and static, so other tables can be given the same look.
 */
using System.Windows.Forms;
using NorleNo.Toolkit.TableView_v1;
using System.Drawing;
using System.Collections.Generic;

namespace BLE_PDL_v2_10.Controls
{
    public partial class CyAdvParamView : UserControl
    {
        #region Constants

        /// <summary>
        /// Positions of the name and value columns; they match the order in which the constructor
        /// adds the columns.
        /// </summary>
        public const int
            COL_NAME_INDEX = 0,
            COL_VALUE_INDEX = 1;

        #endregion

        // The table view
        private CyTableView<CyTableViewCellSelector>
            m_tableView = null;
        /// <summary>
        /// Gets the table view.
        /// </summary>
        /// <value>The table view.</value>
        public CyTableView<CyTableViewCellSelector>
            TableView
        {
            get
            {
                return this.m_tableView;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CyAdvParamView"/> class.
        /// </summary>
        public CyAdvParamView()
        {
            this.InitializeComponent();
            this.m_tableView = new CyTableView<CyTableViewCellSelector>();
            // The columns are added before ApplyCommonTableViewSettings runs, so its loop that
            // turns off automatic sorting reaches both of them.
            this.AddColumn(ResourceGen.ColumnHeaderName, CyTableViewSizeMode.Percent, 100);
            this.AddColumn(ResourceGen.ColumnHeaderValue, CyTableViewSizeMode.Fill, 100);
            ApplyCommonTableViewSettings(this.m_tableView);
            this.m_tableView.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_tableView_CurrentCellDirtyStateChanged);
            this.Controls.Add(this.m_tableView);
        }
        /// <summary>
        /// Applies the common table view settings.
        /// </summary>
        /// <param name="tableView">The table view.</param>
        public static void ApplyCommonTableViewSettings(CyTableView<CyTableViewCellSelector> tableView)
        {
            tableView.Dock = DockStyle.Fill;
            tableView.RowHeadersVisible = false;
            tableView.BackColor = SystemColors.Control;
            CyTableViewStyle cellStyle = new CyTableViewStyle(tableView.DefaultCellStyle);
            tableView.DefaultCellStyle = cellStyle;

            // Only the columns that exist at the time of the call are changed; a column added
            // afterwards keeps its own SortAutomatically setting.
            for (int row = 0; row < tableView.Columns.Count; row++)
            {
                tableView.Columns[row].SortAutomatically = false;
            }
        }
        /// <summary>
        /// Handles the CurrentCellDirtyStateChanged event of the m_tableView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_tableView_CurrentCellDirtyStateChanged(object sender, System.EventArgs e)
        {
            // Any dirty cell except a numeric up-down is committed at once, so a combo, check box
            // or text change takes effect without the user leaving the cell. Numeric up-down cells
            // are skipped here and stay in edit mode until their edit ends normally.
            if (this.m_tableView.CurrentCell != null && this.m_tableView.IsCurrentCellDirty && !(this.m_tableView.CurrentCell is CyTableViewNumericUpDownCell))
            {
                this.m_tableView.CommitEdit();
            }

        }
        /// <summary>
        /// Adds the column.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="sizeMode">The size mode.</param>
        /// <param name="minWidth">The min width.</param>
        private void AddColumn(string text, CyTableViewSizeMode sizeMode, int minWidth)
        {
            CyTableViewColumn column = new CyTableViewColumn();
            column.HeaderCell.Text = text;
            // Each column starts read-only; the row factories make a value editable by setting
            // Readonly to false on that one cell.
            column.Readonly = true;
            column.SizeMode = sizeMode;
            column.MinWidth = minWidth;
            this.m_tableView.Columns.Add(column);
        }

        /// <summary>
        /// Each dictionary entry becomes one combo item shown by its string. The drop-down is
        /// widened to fit the items only when fnt is not null, and no item is selected.
        /// </summary>
        public static CyFieldBaseRow CreateComboRow<T>(string displayName, Dictionary<T, string> items, Font fnt)
        {
            CyFieldBaseRow row = new CyFieldBaseRow();
            row.CreateTextCell(displayName, false);
            row.CreateComboCell<T>(items, fnt);
            return row;
        }
        /// <summary>
        /// The combo cell starts with no items and no selection, so the caller must fill it.
        /// </summary>
        public static CyFieldBaseRow CreateComboRow(string displayName)
        {
            CyFieldBaseRow row = new CyFieldBaseRow();
            row.CreateTextCell(displayName, false);
            CyTableViewComboBoxCell cell = new CyTableViewComboBoxCell(false);
            cell.Readonly = false;
            row.Cells.Add(cell);
            return row;
        }

        public static CyFieldBaseRow CreateNumericRow(string displayName)
        {
            CyFieldBaseRow row = new CyFieldBaseRow();
            row.CreateTextCell(displayName, false);
            row.CreateNumericCell();
            return row;
        }

        /// <summary>
        /// The value cell accepts 0 to 65535, the full ushort range.
        /// </summary>
        public static CyFieldBaseRow CreateCompanyIdNumericRow(string displayName)
        {
            CyFieldBaseRow row = new CyFieldBaseRow();
            row.CreateTextCell(displayName, false);
            row.CreateCompanyIdNumericCell();
            return row;
        }

        /// <summary>
        /// The name cell is never editable. Only the value cell follows the read-only flag.
        /// </summary>
        public static CyFieldBaseRow CreateTextRow(string displayName, string value, bool isReadonly)
        {
            CyFieldBaseRow row = new CyFieldBaseRow();
            row.CreateTextCell(displayName, false);
            row.CreateTextCell(value, !isReadonly);
            return row;
        }
    }
}
