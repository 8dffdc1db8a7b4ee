using System;
using System.Windows.Forms;
using NorleNo.Toolkit.TableView_v1;

namespace BLE_v3_64.Controls
{
    /// <summary>
    /// The CyFieldView class contains a CyTableView with CyFieldRow.
    /// </summary>
    public partial class CyFieldView : UserControl
    {
        /******************************************************************************
        * Public Constant Part
        ******************************************************************************/
        #region Public Consant Part

        /// <summary>
        /// The name column
        /// </summary>
        public const Int32 COL_NAME_INDEX     = 0;
        /// <summary>
        /// The type column
        /// </summary>
        public const Int32 COL_TYPE_INDEX     = 1;
        /// <summary>
        /// The length column
        /// </summary>
        public const Int32 COL_LENGTH_INDEX   = 2;
        /// <summary>
        /// The value column
        /// </summary>
        public const Int32 COL_VALUE_INDEX    = 3;

        #endregion

        /******************************************************************************
        * Private & protected variables definitions
        ******************************************************************************/
        #region Private variables definitions

        private CyTableView<CyTableViewCellSelector> m_tableView;

        #endregion

        /// <summary>
        /// Gets the table view.
        /// </summary>
        /// <value>
        /// The table view.
        /// </value>
        public CyTableView<CyTableViewCellSelector> TableView
        {
            get { return m_tableView; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyFieldView"/> class.
        /// </summary>
        public CyFieldView()
        {
            InitializeComponent();

            m_tableView = new CyTableView<CyTableViewCellSelector>();

            // Column setup runs between SuspendBoundsUpdates and ResumeBoundsUpdates so the bounds
            // are worked out once after all four columns exist, not after each one.
            m_tableView.SuspendBoundsUpdates();

            // Column order must match COL_NAME_INDEX to COL_VALUE_INDEX (0 to 3), since row
            // builders add cells in this same order: name, type, length, value.
            AddColumn(ResourceGen.ColumnHeaderName, CyTableViewSizeMode.AutoSizeToAllHeaders, 0);
            AddColumn(ResourceGen.ColumnHeaderType, CyTableViewSizeMode.AutoSizeToAllHeaders, 50);
            AddColumn(ResourceGen.ColumnHeaderLength, CyTableViewSizeMode.AutoSizeToAllHeaders, 0);
            // Only the value column fills the remaining width; the other three auto-size to their
            // headers, with minimum widths of 0, 50, 0 and 100.
            AddColumn(ResourceGen.ColumnHeaderValue, CyTableViewSizeMode.Fill, 100);

            // Automatic sorting is turned off so rows stay in the order they were added, which
            // keeps header rows above their enum or bit rows.
            for (int i = 0; i < m_tableView.Columns.Count; ++i)
            {
                m_tableView.Columns[i].SortAutomatically = false;
            }

            // ApplyCommonTableViewSettings also turns off sorting, so the loop above repeats that
            // step for this view.
            ApplyCommonTableViewSettings(m_tableView);

            m_tableView.ResumeBoundsUpdates();

            // dirty state notification doesn't get called by CyTableViewComboBox cell
            m_tableView.CurrentCellDirtyStateChanged += new EventHandler(m_tableView_CurrentCellDirtyStateChanged);

            // The table is added after its settings are applied, so it docks and fills the control
            // as soon as it is shown.
            this.Controls.Add(m_tableView);
        }

        /// <summary>
        /// Applies the common table view settings.
        /// </summary>
        /// <param name="tableView">The table view.</param>
        public static void ApplyCommonTableViewSettings(CyTableView<CyTableViewCellSelector> tableView)
        {
            // This is static and public so other table views can take the same look, with no row
            // headers and a control-colored background.
            tableView.Dock = DockStyle.Fill;
            tableView.RowHeadersVisible = false;
            tableView.BackColor = System.Drawing.SystemColors.Control;
		    // Each table gets its own copy of the default cell style, so a later change to one
		    // table's style does not reach another table.
		    CyTableViewStyle defaultCellStyle = new CyTableViewStyle(tableView.DefaultCellStyle);
		    tableView.DefaultCellStyle = defaultCellStyle;
 
            for (int i = 0; i < tableView.Columns.Count; i++)
            {
                tableView.Columns[i].SortAutomatically = false;
            }
        }

        /// <summary>
        /// Edits are committed as soon as the cell becomes dirty, so value-changed handling runs at
        /// once rather than only when the user leaves the cell.
        /// </summary>
        void m_tableView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if( this.m_tableView.CurrentCell != null && this.m_tableView.IsCurrentCellDirty 
                && !(this.m_tableView.CurrentCell is CyTableViewNumericUpDownCell) )
                // do not commit NumericUpDownCell edit because it will lose focus each time you change value
                // to reproduce: place a text cell into table, make it editable, edit it, select numeric updown field
                // make sure that grid will not lose focus
            {
                this.m_tableView.CommitEdit();
            }
        }
        
        /// <summary>
        /// Every column is read-only; a cell becomes editable only when its row builder sets that
        /// cell's Readonly to false.
        /// </summary>
        private void AddColumn(string text, CyTableViewSizeMode sizeMode, int minWidth)
        {
            CyTableViewColumn col = new CyTableViewColumn();
            col.HeaderCell.Text = text;
            col.Readonly = true;
            col.SizeMode = sizeMode;
            col.MinWidth = minWidth;
            m_tableView.Columns.Add(col);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
