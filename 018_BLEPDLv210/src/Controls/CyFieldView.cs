/*
 * Builds a read-only four-column table view (name, type, length, value) that fills the control and
 * is exposed through TableView for other code to fill with rows. Bounds updates are suspended
 * while the columns are added and configured. A dirty-state handler commits cell edits at once,
 * except in numeric up-down cells.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using NorleNo.Extensions.Common;
using NorleNo.Toolkit.TableView_v1;


namespace BLE_PDL_v2_10.Controls
{
    public class CyFieldView : UserControl
    {
        /// <summary>
        /// These indexes follow the order of the AddColumn calls in the constructor, so reordering
        /// those calls changes them.
        /// </summary>
        public const int COL_NAME_INDEX = 0;
        public const int COL_TYPE_INDEX = 1;
        public const int COL_LENGTH_INDEX = 2;
        public const int COL_VALUE_INDEX = 3;

        private CyTableView<CyTableViewCellSelector> m_tableView;
        public CyTableView<CyTableViewCellSelector> TableView
        {
            get { return m_tableView; }
        }

        public CyFieldView( )
        {
            InitializeComponent();

            m_tableView = new CyTableView<CyTableViewCellSelector>( );
            // Paired with ResumeBoundsUpdates below, so column setup is applied in one pass.
            m_tableView.SuspendBoundsUpdates(  );

            AddColumn( ResourceGen.ColumnHeaderName, CyTableViewSizeMode.AutoSizeToContent, 0 );
            AddColumn( ResourceGen.ColumnHeaderType, CyTableViewSizeMode.AutoSizeToContent, 50 );
            AddColumn( ResourceGen.ColumnHeaderLength, CyTableViewSizeMode.AutoSizeToContent, 0 );
            // Only the value column fills the remaining width; the other three size to their
            // content.
            AddColumn( ResourceGen.ColumnHeaderValue, CyTableViewSizeMode.Fill, 100 );

            for (int i = 0; i < m_tableView.Columns.Count; i++)
            {
                m_tableView.Columns[i].SortAutomatically = false;
            }

            // This repeats the sort disabling above; the static method lets other table views get
            // the same docking, colors and cell style.
            ApplyCommonTableViewSettings( m_tableView );

            m_tableView.ResumeBoundsUpdates(  );

            //
            // Make values editable immediately
            //
            m_tableView.CurrentCellDirtyStateChanged += new EventHandler(m_tableView_CurrentCellDirtyStateChanged);

            Controls.Add( m_tableView );
        }

        public static void ApplyCommonTableViewSettings( CyTableView<CyTableViewCellSelector> tableView )
        {
            tableView.Dock = DockStyle.Fill;
            tableView.RowHeadersVisible = false;
            tableView.BackColor = SystemColors.Control;
            CyTableViewStyle csrs = new CyTableViewStyle(tableView.DefaultCellStyle);
            tableView.DefaultCellStyle = csrs;
            for (int i = 0; i < tableView.Columns.Count; i++)
            {
                tableView.Columns[i].SortAutomatically = false;
            }
        }

        /// <summary>
        /// Commits each pending change at once for every cell type except
        /// CyTableViewNumericUpDownCell, which keeps its edit pending.
        /// </summary>
        void m_tableView_CurrentCellDirtyStateChanged( object sender, EventArgs e )
        {
            if( m_tableView.CurrentCell != null
                && m_tableView.IsCurrentCellDirty
                && !( m_tableView.CurrentCell is CyTableViewNumericUpDownCell ) )
            {
                m_tableView.CommitEdit( );
            }
        }

        private void AddColumn(string text, CyTableViewSizeMode sizeMode, int minWidth )
        {
            CyTableViewColumn csc = new CyTableViewColumn( );
            csc.HeaderCell.Text = text;
            // Every column starts read-only; cells that take input must enable editing elsewhere.
            csc.Readonly = true;
            csc.SizeMode = sizeMode;
            csc.MinWidth = minWidth;

            m_tableView.Columns.Add( csc );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion

        private System.ComponentModel.IContainer components;
    }
}
