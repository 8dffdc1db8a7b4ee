/*
 * Shows advertisement packet data as a read-only table of three columns (description, value,
 * index) that fills the control. The constructor builds the table after InitializeComponent, adds
 * the columns, applies the shared settings and only then places the table in the control.
 * ApplyCommonTableViewSettings is static and takes the table as its argument, so the same settings
 * can be applied to any table of this type.
 */
using System.Windows.Forms;
using NorleNo.Toolkit.TableView_v1;
using System.Drawing;

namespace BLE_PDL_v2_10.Controls
{
    public partial class BelmeRixAdvertisementPacketView : UserControl
    {
        private readonly CyTableView<CyTableViewRowSelector>
            m_tableView = null;

        /// <summary>
        /// Gets the table view.
        /// </summary>
        /// <value>The table view.</value>
        public CyTableView<CyTableViewRowSelector>
            TableView
        {
            get
            {
                return this.m_tableView;
            }
        }

        public BelmeRixAdvertisementPacketView()
        {
            this.InitializeComponent();

            // The table must exist before AddColumn runs, because AddColumn adds to m_tableView;
            // being readonly, the field can only be set here in the constructor.
            this.m_tableView = new CyTableView<CyTableViewRowSelector>();
            // Column order sets the cell order that BelmeRixAdvertisementPacketRow fills: the display
            // name, then the values in this order.
            this.AddColumn(ResourceGen.ColumnHeaderDescription, CyTableViewSizeMode.FillRemaining, 0);
            // Value and index columns size to their content but never narrower than 50, while the
            // description column takes whatever width remains, with no minimum.
            this.AddColumn(ResourceGen.ColumnHeaderValue, CyTableViewSizeMode.AutoSize, 50);
            this.AddColumn(ResourceGen.ColumnHeaderIndex, CyTableViewSizeMode.AutoSize, 50);
            // Settings come after the columns because the sorting loop only reaches columns
            // already added; a column added later keeps its own sorting setting.
            ApplyCommonTableViewSettings(this.m_tableView);
            this.Controls.Add(this.m_tableView);
        }

        private void AddColumn(string text, CyTableViewSizeMode sizeMode, int minWidth)
        {
            CyTableViewColumn column = new CyTableViewColumn();
            column.HeaderCell.Text = text;
            column.Readonly = true;
            column.SizeMode = sizeMode;
            column.MinWidth = minWidth;
            this.m_tableView.Columns.Add(column);
        }


        /// <summary>
        /// Applies the common table view settings.
        /// </summary>
        /// <param name="tableView">The table view.</param>
        public static void ApplyCommonTableViewSettings(CyTableView<CyTableViewRowSelector> tableView)
        {
            tableView.Dock = DockStyle.Fill;
            tableView.RowHeadersVisible = false;
            tableView.BackColor = SystemColors.Control;
            CyTableViewStyle cellStyle = new CyTableViewStyle(tableView.DefaultCellStyle);
            // The new style is built from the table's current default style, so only the back
            // color changes, set to the read-only color that CyFieldBaseRow uses.
            cellStyle.BackColor = CyFieldBaseRow.m_readonlyColor;
            tableView.DefaultCellStyle = cellStyle;

            // Turning off automatic sorting on every column keeps rows in the order they were
            // added.
            for (int row = 0; row < tableView.Columns.Count; row++)
            {
                tableView.Columns[row].SortAutomatically = false;
            }

        }
    }
}
