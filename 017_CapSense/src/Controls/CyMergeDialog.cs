/*
 * Shows a tree of parameter differences between tuner values and project values and lets the user
 * check which ones to merge. SetRootNode stores a diff tree and rebuilds the table. FillTable
 * walks the tree recursively, adding one header row per node and one item row per item, filtered
 * by m_showAll. Checking a row writes IsSelected back to its diff object, checks the direct child
 * rows and restyles the cells. The merge buttons call Merge on the root node, rebuild the table
 * and close with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Toolkit.TableView_v1;

namespace CapSense.Controls
{
    public class CyMergeDialog : Form
    {
        #region Member Data

        /// <summary>
        /// Tree-style table that holds every row; columns and event handlers are attached once, in
        /// the constructor.
        /// </summary>
        private readonly CyTableView<CyTableViewCellSelector> m_tableView;

        // colors
        private readonly CyTableViewStyle m_headerCellStyle = new CyTableViewStyle();
        /// <summary>
        /// Each style object is assigned to many cells at once, so changing one of them changes
        /// every cell that uses it.
        /// </summary>
        private readonly CyTableViewStyle m_normalCellStyle = new CyTableViewStyle();
        private readonly CyTableViewStyle m_acceptedCellStyle = new CyTableViewStyle();
        private readonly CyTableViewStyle m_rejectedCellStyle = new CyTableViewStyle();
        private readonly CyTableViewStyle m_readonlyCellStyle = new CyTableViewStyle();
        private readonly CyTableViewStyle m_highlightCellStyle = new CyTableViewStyle();

        /// <summary>
        /// Column positions returned by AddColumn; UpdateCellStyles and the mouse handlers index
        /// row.Cells with them, so item rows must add their cells in this same column order.
        /// </summary>
        private readonly int m_colNameIndex, m_colTunerIndex;
        private readonly int m_colArrowIndex, m_colCustIndex;

        /// <summary>
        /// Null until SetRootNode is called; every method that uses it checks for null first.
        /// </summary>
        private CyDiffNodeBase m_rootNode;
        /// <summary>
        /// When false, only the User* subsets of items and nodes are listed; the toolbar toggle
        /// flips it and rebuilds the table.
        /// </summary>
        private bool m_showAll;

        /// <summary>
        /// Drawn in the arrow column of selected item rows only.
        /// </summary>
        private static readonly Image m_arrowImg = Images.MoveRight;

        #endregion
        #region Constructors

        public CyMergeDialog()
        {
            // Must run first because m_panelMain, which receives the table at the end of the
            // constructor, is created here.
            InitializeComponent();

            // create and build color styles
            m_headerCellStyle.BackColor = m_headerColor;
            m_normalCellStyle.BackColor = m_normalColor;
            m_acceptedCellStyle.BackColor = m_acceptedColor;
            m_rejectedCellStyle.BackColor = m_rejectedColor;
            m_readonlyCellStyle.BackColor = m_readonlyColor;
            m_highlightCellStyle.BackColor = m_highlightColor;

            // create table view
            m_tableView = new CyTableView<CyTableViewCellSelector>();

            // Column setup is wrapped in Suspend/ResumeBoundsUpdates, as FillTable does for row
            // changes.
            m_tableView.SuspendBoundsUpdates();

            // fill columns
            m_colNameIndex = AddColumn("Parameter", CyTableViewSizeMode.Automatic, 100);
            m_colTunerIndex = AddColumn("Tuner", CyTableViewSizeMode.Fixed, 70);
            m_colArrowIndex = AddColumn("Merge?", CyTableViewSizeMode.Fixed, 50);
            m_colCustIndex = AddColumn("Project", CyTableViewSizeMode.Fixed, 70);

            // Automatic sorting is turned off so rows keep the order in which FillRow adds them.
            for (int i = 0; i < m_tableView.Columns.Count; i++)
                m_tableView.Columns[i].SortAutomatically = false;

            // setup other properties
            m_tableView.Dock = DockStyle.Fill;
            m_tableView.RowHeadersVisible = false;
            m_tableView.BackColor = SystemColors.Control;

            for (int i = 0; i < m_tableView.Columns.Count; i++)
                m_tableView.Columns[i].SortAutomatically = false;

            m_tableView.ResumeBoundsUpdates();

            // subscribe to events
            m_tableView.RowCheckedChanging += m_tableView_RowCheckedChanging;
            m_tableView.RowCheckedChanged += m_tableView_RowCheckedChanged;
            m_tableView.CurrentCellChanging += m_tableView_CurrentCellChanging;
            m_tableView.CellMouseEnter += m_tableView_CellMouseEnter;
            m_tableView.CellMouseLeave += m_tableView_CellMouseLeave;
            m_tableView.MouseClickedTable += m_tableView_MouseClickedTable;
            m_tableView.MouseDoubleClickedTable += m_tableView_MouseDoubleClickedTable;
            m_tableView.CurrentCellDirtyStateChanged += m_tableView_CurrentCellDirtyStateChanged;

            // With Dock set to Fill, the table takes up the whole main panel.
            m_panelMain.Controls.Add(m_tableView);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Every column is read-only, and minWidth is used as the starting width; the index
        /// returned is the one the column collection assigns on Add.
        /// </summary>
        private int AddColumn(string text, CyTableViewSizeMode sizeMode, int minWidth)
        {
            var col = new CyTableViewColumn();

            col.HeaderCell.Text = text;
            col.Readonly = true;
            col.SizeMode = sizeMode;
            col.Width = minWidth;

            m_tableView.Columns.Add(col);

            return col.Index;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Updates the merge button before rebuilding rows. Passing null clears the table but
        /// leaves the button state as it was.
        /// </summary>
        public void SetRootNode(CyDiffNodeBase rootNode)
        {
            m_rootNode = rootNode;
            UpdateEnabledState();
            FillTable();
        }

        /// <summary>
        /// The merge-selected button is enabled only when the root reports at least one checked
        /// item.
        /// </summary>
        private void UpdateEnabledState() { if (m_rootNode != null) m_btnMergeSelected.Enabled = m_rootNode.HasCheckedItems; }

        private IEnumerable<CyDiffItem> GetSubItems(CyDiffNodeBase node) { return m_showAll ? node.SubItems : node.UserSubItems; }
        private IEnumerable<CyDiffNodeBase> GetSubNodes(CyDiffNodeBase node) { return m_showAll ? node.SubNodes : node.UserSubNodes; }

        /// <summary>
        /// Clears and rebuilds every row. Checked state is read from each item's IsSelected, so it
        /// survives a rebuild. The root itself gets no row; its subnodes become the top-level rows.
        /// </summary>
        private void FillTable()
        {
            m_tableView.SuspendBoundsUpdates();

            m_tableView.Rows.Clear();

            if (m_rootNode != null)
                foreach (var node in GetSubNodes(m_rootNode))
                    FillRow(m_tableView.Rows, node);

            m_tableView.ResumeBoundsUpdates();
        }

        /// <summary>
        /// Adds the header row for node, then its items, then its subnodes nested under it.
        /// Example: node A with items x and y and subnode B holding z gives A containing x, y and
        /// then B containing z.
        /// </summary>
        private void FillRow(CyTableViewRowCollection parent, CyDiffNodeBase node)
        {
            var headerRow = CreateHeaderRow(node);
            parent.Add(headerRow);

            // add subnodes and items
            foreach (var item in GetSubItems(node))
            {
                var itemRow = CreateItemRow(item);
                headerRow.Rows.Add(itemRow);
            }

            foreach (var subNode in GetSubNodes(node))
                FillRow(headerRow.Rows, subNode);
        }

        /// <summary>
        /// The Tag keeps the diff object, so event handlers can map a row back to it. Inactive
        /// items get a disabled checkbox, and the check mirrors IsSelected.
        /// </summary>
        private static CyTableViewRow CreateRowBase(CyDiffItemBase item)
        {
            var row = new CyTableViewRow
            {
                ShowCheckBox = true,
                CheckBoxEnabled = item.IsActive,
                Checked = item.IsSelected,
                Tag = item
            };
            return row;
        }

        /// <summary>
        /// Header rows hold a single text cell, start expanded and are read-only.
        /// </summary>
        private CyTableViewRow CreateHeaderRow(CyDiffNodeBase node)
        {
            var row = CreateRowBase(node);
            row.Expanded = true;
            row.Readonly = true;

            var cell = new CyTableViewTextCell(true, node.DisplayName)
            {
                CellStyle = m_headerCellStyle
            };
            row.Cells.Add(cell);

            return row;
        }

        /// <summary>
        /// Builds four cells in column order (name, tuner value, arrow, project value), then sets
        /// their colours from the item's current state.
        /// </summary>
        private CyTableViewRow CreateItemRow(CyDiffItem item)
        {
            var row = CreateRowBase(item);

            // name column
            var nameCell = new CyTableViewTextCell(false, item.DisplayName) {Readonly = true};
            row.Cells.Add(nameCell);

            // tuner value
            var srcCell = new CyTableViewTextCell(false, item.SrcValue) {Readonly = true};
            row.Cells.Add(srcCell);

            // arrow column
            var arrowCell = new CyTableViewImageCell(false)
                { CellStyle = m_readonlyCellStyle, DrawMode = CyTableViewImageCell.CyDrawMode.Center, Readonly = true };
            row.Cells.Add(arrowCell);

            // customizer value
            var dstCell = new CyTableViewTextCell(false, item.DestValue) {Readonly = true};
            row.Cells.Add(dstCell);

            // set style
            UpdateCellStyles(row);

            return row;
        }

        /// <summary>
        /// Returns early when the Tag is not a CyDiffItem. Selected rows show the tuner value as
        /// accepted, the project value as rejected and show the arrow. An unselected active row
        /// shows the project value as accepted and no arrow. An inactive, unselected row is grey
        /// throughout.
        /// </summary>
        private void UpdateCellStyles(CyTableViewRow row)
        {
            var item = row.Tag as CyDiffItem;
            if(item == null) return;

            row.Cells[m_colNameIndex].CellStyle = item.IsActive ? m_normalCellStyle : m_readonlyCellStyle;
            row.Cells[m_colTunerIndex].CellStyle = item.IsSelected ? m_acceptedCellStyle : m_readonlyCellStyle;
            row.Cells[m_colCustIndex].CellStyle = item.IsSelected ? m_rejectedCellStyle : 
                item.IsActive ? m_acceptedCellStyle : m_readonlyCellStyle;

            var arrowCell = row.Cells[m_colArrowIndex] as CyTableViewImageCell;
            if(arrowCell != null) arrowCell.Image = item.IsSelected ? m_arrowImg : null;
        }

        /// <summary>
        /// Merges, refreshes the button and rebuilds the table, then closes with OK. With no root
        /// node it still closes with OK.
        /// </summary>
        private void MergeSelected()
        {
            if(m_rootNode != null)
            {
                m_rootNode.Merge(CyEMergeStrategy.AllChanged);
                UpdateEnabledState();

                FillTable(); // reflect possible user changings
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void Cancel()
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion
        #region Events

        /// <summary>
        /// Vetoes any check change on a row whose item is inactive.
        /// </summary>
        private void m_tableView_RowCheckedChanging(object sender, CyTableViewCancelableRowEventArgs e)
        {
            var item = e.Row.Tag as CyDiffItemBase;
            if(item != null && !item.IsActive) e.Cancel = true;
        }

        /// <summary>
        /// Copies the new check state into the diff object, restyles the row, sets every direct
        /// child row to the same state and re-evaluates the merge button.
        /// </summary>
        private void m_tableView_RowCheckedChanged(object sender, CyTableViewRowEventArgs e)
        {
            var item = e.Row.Tag as CyDiffItemBase;
            if (item != null)
            {
                item.IsSelected = e.Row.Checked;
                UpdateCellStyles(e.Row);

                // update child rows checking
                foreach (var subRow in e.Row.Rows)
                    subRow.Checked = e.Row.Checked;

                UpdateEnabledState();
            }
        }

        /// <summary>
        /// The arrow column acts as a toggle button, so it is never allowed to become the current
        /// cell.
        /// </summary>
        private void m_tableView_CurrentCellChanging(object sender, CyTableViewCancelableEventArgs e)
        {
            var cell = e.Info.Cell;
            if (cell != null && cell.ColumnIndex == m_colArrowIndex) e.Cancel = true;
        }

        /// <summary>
        /// A single click on the arrow cell flips the check state of its row.
        /// </summary>
        private void m_tableView_MouseClickedTable(object sender, CyTableViewMouseEventArgs e)
        {
            var cell = e.Info.Cell;
            if(cell != null && cell.ColumnIndex == m_colArrowIndex && cell.OwningRow != null)
            {
                var checkedState = cell.OwningRow.Checked;
                cell.OwningRow.Checked = !checkedState;
            }
        }

        /// <summary>
        /// A double click on the name cell also flips the row's check state.
        /// </summary>
        private void m_tableView_MouseDoubleClickedTable(object sender, CyTableViewMouseEventArgs e)
        {
            var cell = e.Info.Cell;
            if (cell != null && cell.ColumnIndex == m_colNameIndex && cell.OwningRow != null)
                cell.OwningRow.Checked = !cell.OwningRow.Checked;
        }

        /// <summary>
        /// Highlights the arrow cell only for active items, whose check can actually change.
        /// </summary>
        private void m_tableView_CellMouseEnter(object sender, CyTableViewCellEventArgs e)
        {
            var cell = e.Cell;
            if (cell != null && cell.ColumnIndex == m_colArrowIndex && cell.OwningRow != null)
            {
                var item = cell.OwningRow.Tag as CyDiffItem;
                if(item != null && item.IsActive)
                    cell.CellStyle = m_highlightCellStyle;
            }
        }

        /// <summary>
        /// Restores the read-only style on leave, whether or not the cell was highlighted.
        /// </summary>
        private void m_tableView_CellMouseLeave(object sender, CyTableViewCellEventArgs e)
        {
            var cell = e.Cell;
            if (cell != null && cell.ColumnIndex == m_colArrowIndex && cell.OwningRow != null)
                cell.CellStyle = m_readonlyCellStyle;
        }

        /// <summary>
        /// Commits pending edits at once, so cell changes take effect without the user leaving the
        /// cell.
        /// </summary>
        private void m_tableView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (m_tableView.CurrentCell != null && m_tableView.IsCurrentCellDirty) m_tableView.CommitEdit();
        }

        /// <summary>
        /// Wraps the label to the panel width minus its left offset, capped at 80 pixels high, and
        /// grows the panel to fit it, with a minimum height of 34. Example: a 546-wide panel with
        /// the label at left 3 gives a wrap width of 543.
        /// </summary>
        private void m_panelMessage_Resize(object sender, EventArgs e)
        {
            var width = m_panelMessage.Width - m_lblMessage.Left;
            m_lblMessage.MaximumSize = new Size(width, 80);

            m_panelMessage.Height = Math.Max(m_lblMessage.Bottom, 34);
        }

        private void m_tsbExpandAll_Click(object sender, EventArgs e) { m_tableView.ExpandAll(); }
        private void m_tsbCollapseAll_Click(object sender, EventArgs e) { m_tableView.CollapseAll(); }
        private void m_tsbSelectAll_Click(object sender, EventArgs e) { m_tableView.CheckAll(); }
        private void m_tsbDeselectAll_Click(object sender, EventArgs e) { m_tableView.UncheckAll(); }

        /// <summary>
        /// The button text names the other mode, the one a further click would switch to.
        /// </summary>
        private void m_tsToggle_Click(object sender, EventArgs e)
        {
            m_showAll = !m_showAll;
            m_tsToggle.Text = m_showAll ? "Show only diff" : "Show all";
            FillTable();
        }

        private void m_btnMergeSelected_Click(object sender, EventArgs e) { MergeSelected(); }

        /// <summary>
        /// Checks every row first, so the rows go through the same check handlers as manual clicks
        /// before the merge runs.
        /// </summary>
        private void m_btnMergeAll_Click(object sender, EventArgs e)
        {
            m_tableView.CheckAll();
            MergeSelected();
        }

        private void m_btnCancel_Click(object sender, EventArgs e) { Cancel(); }

        #endregion 

        #region Dispose & Designer

        /// <summary>
        /// Disposes the designer-managed components before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel m_panelMessage;
        private System.Windows.Forms.Label m_lblMessage;
        private System.Windows.Forms.ToolStrip m_tsButtons;
        private System.Windows.Forms.ToolStripButton m_tsbExpandAll;
        private System.Windows.Forms.ToolStripButton m_tsbCollapseAll;
        private System.Windows.Forms.ToolStripButton m_tsbSelectAll;
        private System.Windows.Forms.ToolStripButton m_tsbDeselectAll;
        private System.Windows.Forms.Button m_btnRejectAll;
        private System.Windows.Forms.Button m_btnMergeSelected;
        private System.Windows.Forms.Panel m_panelMain;
        private System.Windows.Forms.ToolStripButton m_tsToggle;
        private System.Windows.Forms.Button m_btnMergeAll;
        private System.Windows.Forms.Panel panel1;


        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_panelMessage = new System.Windows.Forms.Panel();
            this.m_lblMessage = new System.Windows.Forms.Label();
            this.m_btnRejectAll = new System.Windows.Forms.Button();
            this.m_btnMergeSelected = new System.Windows.Forms.Button();
            this.m_tsButtons = new System.Windows.Forms.ToolStrip();
            this.m_tsbExpandAll = new System.Windows.Forms.ToolStripButton();
            this.m_tsbCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.m_tsbSelectAll = new System.Windows.Forms.ToolStripButton();
            this.m_tsbDeselectAll = new System.Windows.Forms.ToolStripButton();
            this.m_tsToggle = new System.Windows.Forms.ToolStripButton();
            this.m_panelMain = new System.Windows.Forms.Panel();
            this.m_btnMergeAll = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_panelMessage.SuspendLayout();
            this.m_tsButtons.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelMessage
            // 
            this.m_panelMessage.Controls.Add(this.m_lblMessage);
            this.m_panelMessage.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_panelMessage.Location = new System.Drawing.Point(0, 0);
            this.m_panelMessage.Name = "m_panelMessage";
            this.m_panelMessage.Size = new System.Drawing.Size(546, 34);
            this.m_panelMessage.TabIndex = 0;
            this.m_panelMessage.Resize += new System.EventHandler(this.m_panelMessage_Resize);
            // 
            // m_lblMessage
            // 
            this.m_lblMessage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_lblMessage.AutoSize = true;
            this.m_lblMessage.Location = new System.Drawing.Point(3, 9);
            this.m_lblMessage.Name = "m_lblMessage";
            this.m_lblMessage.Size = new System.Drawing.Size(427, 17);
            this.m_lblMessage.TabIndex = 0;
            this.m_lblMessage.Text = "Select widget/sensor parameters to be merged back to the project:";
            // 
            // m_btnRejectAll
            // 
            this.m_btnRejectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnRejectAll.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnRejectAll.Location = new System.Drawing.Point(390, 5);
            this.m_btnRejectAll.Name = "m_btnRejectAll";
            this.m_btnRejectAll.Size = new System.Drawing.Size(150, 35);
            this.m_btnRejectAll.TabIndex = 2;
            this.m_btnRejectAll.Text = "Cancel";
            this.m_btnRejectAll.UseVisualStyleBackColor = true;
            this.m_btnRejectAll.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnMergeSelected
            // 
            this.m_btnMergeSelected.Location = new System.Drawing.Point(6, 5);
            this.m_btnMergeSelected.Name = "m_btnMergeSelected";
            this.m_btnMergeSelected.Size = new System.Drawing.Size(150, 35);
            this.m_btnMergeSelected.TabIndex = 0;
            this.m_btnMergeSelected.Text = "Merge selected";
            this.m_btnMergeSelected.UseVisualStyleBackColor = true;
            this.m_btnMergeSelected.Click += new System.EventHandler(this.m_btnMergeSelected_Click);
            // 
            // m_tsButtons
            // 
            this.m_tsButtons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_tsButtons.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.m_tsButtons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsbExpandAll,
            this.m_tsbCollapseAll,
            this.m_tsbSelectAll,
            this.m_tsbDeselectAll,
            this.m_tsToggle});
            this.m_tsButtons.Location = new System.Drawing.Point(0, 34);
            this.m_tsButtons.Name = "m_tsButtons";
            this.m_tsButtons.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.m_tsButtons.Size = new System.Drawing.Size(546, 27);
            this.m_tsButtons.TabIndex = 4;
            this.m_tsButtons.Text = "toolStrip1";
            // 
            // m_tsbExpandAll
            // 
            this.m_tsbExpandAll.Image = CapSense.Images.ExpandAll;
            this.m_tsbExpandAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_tsbExpandAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbExpandAll.Name = "m_tsbExpandAll";
            this.m_tsbExpandAll.Size = new System.Drawing.Size(98, 24);
            this.m_tsbExpandAll.Text = "Expand all";
            this.m_tsbExpandAll.Click += new System.EventHandler(this.m_tsbExpandAll_Click);
            // 
            // m_tsbCollapseAll
            // 
            this.m_tsbCollapseAll.Image = CapSense.Images.CollapseAll;
            this.m_tsbCollapseAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_tsbCollapseAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbCollapseAll.Name = "m_tsbCollapseAll";
            this.m_tsbCollapseAll.Size = new System.Drawing.Size(106, 24);
            this.m_tsbCollapseAll.Text = "Collapse all";
            this.m_tsbCollapseAll.Click += new System.EventHandler(this.m_tsbCollapseAll_Click);
            // 
            // m_tsbSelectAll
            // 
            this.m_tsbSelectAll.Image = CapSense.Images.CheckboxChecked;
            this.m_tsbSelectAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_tsbSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbSelectAll.Name = "m_tsbSelectAll";
            this.m_tsbSelectAll.Size = new System.Drawing.Size(89, 24);
            this.m_tsbSelectAll.Text = "Select all";
            this.m_tsbSelectAll.Click += new System.EventHandler(this.m_tsbSelectAll_Click);
            // 
            // m_tsbDeselectAll
            // 
            this.m_tsbDeselectAll.Image = CapSense.Images.CheckboxUnchecked;
            this.m_tsbDeselectAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_tsbDeselectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbDeselectAll.Name = "m_tsbDeselectAll";
            this.m_tsbDeselectAll.Size = new System.Drawing.Size(106, 24);
            this.m_tsbDeselectAll.Text = "Deselect all";
            this.m_tsbDeselectAll.Click += new System.EventHandler(this.m_tsbDeselectAll_Click);
            // 
            // m_tsToggle
            // 
            this.m_tsToggle.Image = CapSense.Images.Bullets;
            this.m_tsToggle.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_tsToggle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsToggle.Name = "m_tsToggle";
            this.m_tsToggle.Size = new System.Drawing.Size(85, 24);
            this.m_tsToggle.Text = "Show all";
            this.m_tsToggle.Click += new System.EventHandler(this.m_tsToggle_Click);
            // 
            // m_panelMain
            // 
            this.m_panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panelMain.Location = new System.Drawing.Point(0, 61);
            this.m_panelMain.Name = "m_panelMain";
            this.m_panelMain.Size = new System.Drawing.Size(546, 325);
            this.m_panelMain.TabIndex = 5;
            // 
            // m_btnMergeAll
            // 
            this.m_btnMergeAll.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.m_btnMergeAll.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnMergeAll.Location = new System.Drawing.Point(198, 5);
            this.m_btnMergeAll.Name = "m_btnMergeAll";
            this.m_btnMergeAll.Size = new System.Drawing.Size(150, 35);
            this.m_btnMergeAll.TabIndex = 1;
            this.m_btnMergeAll.Text = "Merge all";
            this.m_btnMergeAll.UseVisualStyleBackColor = true;
            this.m_btnMergeAll.Click += new System.EventHandler(this.m_btnMergeAll_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_btnRejectAll);
            this.panel1.Controls.Add(this.m_btnMergeAll);
            this.panel1.Controls.Add(this.m_btnMergeSelected);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 386);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(546, 45);
            this.panel1.TabIndex = 6;
            // 
            // CyMergeDialog
            // 
            this.AcceptButton = this.m_btnMergeSelected;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnRejectAll;
            this.ClientSize = new System.Drawing.Size(546, 431);
            this.Controls.Add(this.m_panelMain);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_tsButtons);
            this.Controls.Add(this.m_panelMessage);
            this.Name = "CyMergeDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Merge Tuner configuration to the project";
            this.m_panelMessage.ResumeLayout(false);
            this.m_panelMessage.PerformLayout();
            this.m_tsButtons.ResumeLayout(false);
            this.m_tsButtons.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Colors

        /// <summary>
        /// Static fields, so they are set before the constructor copies them into the cell styles.
        /// </summary>
        public static readonly Color m_headerColor = Color.FromArgb(180, 180, 180);
        public static readonly Color m_normalColor = SystemColors.Window;
        public static readonly Color m_acceptedColor = Color.FromArgb(170, 255, 170);
        public static readonly Color m_rejectedColor = Color.MistyRose;
        public static readonly Color m_readonlyColor = Color.FromArgb(225, 225, 225);
        public static readonly Color m_highlightColor = SystemColors.Highlight;

        #endregion
    }
}
