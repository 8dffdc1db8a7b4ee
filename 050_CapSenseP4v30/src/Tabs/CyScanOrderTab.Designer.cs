namespace CapSense_P4_v3_0.Tabs
{
    partial class CyScanOrderTab
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolStrip m_toolStripTop;
        private System.Windows.Forms.ToolStripButton m_tsMoveUp;
        private System.Windows.Forms.ToolStripButton m_tsMoveDown;
        private System.Windows.Forms.ToolStripButton m_tsMoveLeft;
        private System.Windows.Forms.ToolStripButton m_tsMoveRight;
        private System.Windows.Forms.SplitContainer m_splitContainer;
        private Controls.GarbeRiaGridView m_dgvScanSlots;
        private System.Windows.Forms.DataGridView m_dgvMessages;
        private System.Windows.Forms.DataGridViewImageColumn m_colDrcImage;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colDrcMessage;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.ToolStrip m_tsBottom;
        private System.Windows.Forms.ToolStripButton m_tsToggleErrors;
        private System.Windows.Forms.ToolStripButton m_tsToggleWarnings;
        private System.Windows.Forms.ToolStripLabel m_tsScanTimeLabel;
        private System.Windows.Forms.ToolStripLabel m_tsScanTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colScanSlot;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colCsd0;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colCsd1;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colMode;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colCsd0Clk;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colCsd1Clk;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colCsd0Res;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colCsd1Res;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colScanTime;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyScanOrderTab));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_splitContainer = new System.Windows.Forms.SplitContainer();
            this.m_dgvScanSlots = new CapSense_P4_v3_0.Controls.GarbeRiaGridView();
            this.m_colScanSlot = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colCsd0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colCsd1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colMode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colCsd0Clk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colCsd1Clk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colCsd0Res = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colCsd1Res = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colScanTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_tsBottom = new System.Windows.Forms.ToolStrip();
            this.m_tsToggleErrors = new System.Windows.Forms.ToolStripButton();
            this.m_tsToggleWarnings = new System.Windows.Forms.ToolStripButton();
            this.m_tsScanTime = new System.Windows.Forms.ToolStripLabel();
            this.m_tsScanTimeLabel = new System.Windows.Forms.ToolStripLabel();
            this.m_dgvMessages = new System.Windows.Forms.DataGridView();
            this.m_colDrcImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.m_colDrcMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_toolStripTop = new System.Windows.Forms.ToolStrip();
            this.m_tsMoveUp = new System.Windows.Forms.ToolStripButton();
            this.m_tsMoveDown = new System.Windows.Forms.ToolStripButton();
            this.m_tsMoveLeft = new System.Windows.Forms.ToolStripButton();
            this.m_tsMoveRight = new System.Windows.Forms.ToolStripButton();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainer)).BeginInit();
            this.m_splitContainer.Panel1.SuspendLayout();
            this.m_splitContainer.Panel2.SuspendLayout();
            this.m_splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvScanSlots)).BeginInit();
            this.m_tsBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvMessages)).BeginInit();
            this.m_toolStripTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_splitContainer
            // 
            resources.ApplyResources(this.m_splitContainer, "m_splitContainer");
            this.m_splitContainer.Name = "m_splitContainer";
            // 
            // m_splitContainer.Panel1
            // 
            this.m_splitContainer.Panel1.Controls.Add(this.m_dgvScanSlots);
            this.m_splitContainer.Panel1.Controls.Add(this.m_tsBottom);
            // 
            // m_splitContainer.Panel2
            // 
            this.m_splitContainer.Panel2.Controls.Add(this.m_dgvMessages);
            // 
            // m_dgvScanSlots
            // 
            this.m_dgvScanSlots.AllowUserToAddRows = false;
            this.m_dgvScanSlots.AllowUserToDeleteRows = false;
            this.m_dgvScanSlots.AllowUserToResizeRows = false;
            this.m_dgvScanSlots.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.m_dgvScanSlots.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dgvScanSlots.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_colScanSlot,
            this.m_colCsd0,
            this.m_colCsd1,
            this.m_colMode,
            this.m_colCsd0Clk,
            this.m_colCsd1Clk,
            this.m_colCsd0Res,
            this.m_colCsd1Res,
            this.m_colScanTime});
            resources.ApplyResources(this.m_dgvScanSlots, "m_dgvScanSlots");
            this.m_dgvScanSlots.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.m_dgvScanSlots.EnableHeadersVisualStyles = false;
            this.m_dgvScanSlots.Name = "m_dgvScanSlots";
            this.m_dgvScanSlots.RowHeadersVisible = false;
            this.m_dgvScanSlots.RowTemplate.Height = 24;
            this.m_dgvScanSlots.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.m_dgvScanSlots.SkipCellMouseDown = false;
            this.m_dgvScanSlots.Tag = "ScanSlotView";
            this.m_dgvScanSlots.CellMouseDownPre += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.m_dgvScanSlots_CellMouseDownPre);
            this.m_dgvScanSlots.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_dgvScanSlots_CellEnter);
            this.m_dgvScanSlots.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.m_dgvScanSlots_CellFormatting);
            this.m_dgvScanSlots.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.m_dgvScanSlots_CellPainting);
            this.m_dgvScanSlots.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_dgvScanSlots_KeyDown);
            // 
            // m_colScanSlot
            // 
            this.m_colScanSlot.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.m_colScanSlot.DefaultCellStyle = dataGridViewCellStyle1;
            this.m_colScanSlot.FillWeight = 10F;
            resources.ApplyResources(this.m_colScanSlot, "m_colScanSlot");
            this.m_colScanSlot.Name = "m_colScanSlot";
            this.m_colScanSlot.ReadOnly = true;
            this.m_colScanSlot.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colScanSlot.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colCsd0
            // 
            this.m_colCsd0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_colCsd0.FillWeight = 50F;
            resources.ApplyResources(this.m_colCsd0, "m_colCsd0");
            this.m_colCsd0.Name = "m_colCsd0";
            this.m_colCsd0.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colCsd0.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colCsd1
            // 
            this.m_colCsd1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_colCsd1.FillWeight = 50F;
            resources.ApplyResources(this.m_colCsd1, "m_colCsd1");
            this.m_colCsd1.Name = "m_colCsd1";
            this.m_colCsd1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colCsd1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colMode
            // 
            this.m_colMode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.m_colMode.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.m_colMode, "m_colMode");
            this.m_colMode.Name = "m_colMode";
            this.m_colMode.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colMode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colCsd0Clk
            // 
            this.m_colCsd0Clk.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.m_colCsd0Clk.DefaultCellStyle = dataGridViewCellStyle3;
            this.m_colCsd0Clk.FillWeight = 10F;
            resources.ApplyResources(this.m_colCsd0Clk, "m_colCsd0Clk");
            this.m_colCsd0Clk.Name = "m_colCsd0Clk";
            this.m_colCsd0Clk.ReadOnly = true;
            this.m_colCsd0Clk.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colCsd0Clk.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colCsd1Clk
            // 
            this.m_colCsd1Clk.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.m_colCsd1Clk.DefaultCellStyle = dataGridViewCellStyle4;
            this.m_colCsd1Clk.FillWeight = 10F;
            resources.ApplyResources(this.m_colCsd1Clk, "m_colCsd1Clk");
            this.m_colCsd1Clk.Name = "m_colCsd1Clk";
            this.m_colCsd1Clk.ReadOnly = true;
            this.m_colCsd1Clk.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colCsd1Clk.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colCsd0Res
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.m_colCsd0Res.DefaultCellStyle = dataGridViewCellStyle5;
            this.m_colCsd0Res.FillWeight = 10F;
            resources.ApplyResources(this.m_colCsd0Res, "m_colCsd0Res");
            this.m_colCsd0Res.Name = "m_colCsd0Res";
            this.m_colCsd0Res.ReadOnly = true;
            this.m_colCsd0Res.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colCsd0Res.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colCsd1Res
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.m_colCsd1Res.DefaultCellStyle = dataGridViewCellStyle6;
            this.m_colCsd1Res.FillWeight = 10F;
            resources.ApplyResources(this.m_colCsd1Res, "m_colCsd1Res");
            this.m_colCsd1Res.Name = "m_colCsd1Res";
            this.m_colCsd1Res.ReadOnly = true;
            this.m_colCsd1Res.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colCsd1Res.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colScanTime
            // 
            this.m_colScanTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.m_colScanTime.DefaultCellStyle = dataGridViewCellStyle7;
            this.m_colScanTime.FillWeight = 10F;
            resources.ApplyResources(this.m_colScanTime, "m_colScanTime");
            this.m_colScanTime.Name = "m_colScanTime";
            this.m_colScanTime.ReadOnly = true;
            this.m_colScanTime.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colScanTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_tsBottom
            // 
            resources.ApplyResources(this.m_tsBottom, "m_tsBottom");
            this.m_tsBottom.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_tsBottom.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.m_tsBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsToggleErrors,
            this.m_tsToggleWarnings,
            this.m_tsScanTime,
            this.m_tsScanTimeLabel});
            this.m_tsBottom.Name = "m_tsBottom";
            // 
            // m_tsToggleErrors
            // 
            this.m_tsToggleErrors.CheckOnClick = true;
            this.m_tsToggleErrors.Image = global::CapSense_P4_v3_0.ResourceGen.ErrorIcon;
            resources.ApplyResources(this.m_tsToggleErrors, "m_tsToggleErrors");
            this.m_tsToggleErrors.Margin = new System.Windows.Forms.Padding(0, 2, 5, 2);
            this.m_tsToggleErrors.Name = "m_tsToggleErrors";
            this.m_tsToggleErrors.CheckedChanged += new System.EventHandler(this.m_tsToggle_CheckedChanged);
            // 
            // m_tsToggleWarnings
            // 
            this.m_tsToggleWarnings.CheckOnClick = true;
            this.m_tsToggleWarnings.Image = global::CapSense_P4_v3_0.ResourceGen.WarningIcon;
            resources.ApplyResources(this.m_tsToggleWarnings, "m_tsToggleWarnings");
            this.m_tsToggleWarnings.Margin = new System.Windows.Forms.Padding(0, 2, 5, 2);
            this.m_tsToggleWarnings.Name = "m_tsToggleWarnings";
            this.m_tsToggleWarnings.CheckedChanged += new System.EventHandler(this.m_tsToggle_CheckedChanged);
            // 
            // m_tsScanTime
            // 
            this.m_tsScanTime.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_tsScanTime.Name = "m_tsScanTime";
            resources.ApplyResources(this.m_tsScanTime, "m_tsScanTime");
            // 
            // m_tsScanTimeLabel
            // 
            this.m_tsScanTimeLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_tsScanTimeLabel.Name = "m_tsScanTimeLabel";
            resources.ApplyResources(this.m_tsScanTimeLabel, "m_tsScanTimeLabel");
            // 
            // m_dgvMessages
            // 
            this.m_dgvMessages.AllowUserToAddRows = false;
            this.m_dgvMessages.AllowUserToDeleteRows = false;
            this.m_dgvMessages.AllowUserToResizeColumns = false;
            this.m_dgvMessages.AllowUserToResizeRows = false;
            this.m_dgvMessages.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.m_dgvMessages.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dgvMessages.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_colDrcImage,
            this.m_colDrcMessage});
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_dgvMessages.DefaultCellStyle = dataGridViewCellStyle8;
            resources.ApplyResources(this.m_dgvMessages, "m_dgvMessages");
            this.m_dgvMessages.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.m_dgvMessages.EnableHeadersVisualStyles = false;
            this.m_dgvMessages.MultiSelect = false;
            this.m_dgvMessages.Name = "m_dgvMessages";
            this.m_dgvMessages.ReadOnly = true;
            this.m_dgvMessages.RowHeadersVisible = false;
            this.m_dgvMessages.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.m_dgvMessages.RowTemplate.Height = 24;
            this.m_dgvMessages.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dgvMessages.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_dgvMessages_CellClick);
            // 
            // m_colDrcImage
            // 
            resources.ApplyResources(this.m_colDrcImage, "m_colDrcImage");
            this.m_colDrcImage.Name = "m_colDrcImage";
            this.m_colDrcImage.ReadOnly = true;
            this.m_colDrcImage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // m_colDrcMessage
            // 
            this.m_colDrcMessage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.m_colDrcMessage, "m_colDrcMessage");
            this.m_colDrcMessage.Name = "m_colDrcMessage";
            this.m_colDrcMessage.ReadOnly = true;
            this.m_colDrcMessage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // m_toolStripTop
            // 
            this.m_toolStripTop.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStripTop.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.m_toolStripTop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsMoveUp,
            this.m_tsMoveDown,
            this.m_tsMoveLeft,
            this.m_tsMoveRight});
            resources.ApplyResources(this.m_toolStripTop, "m_toolStripTop");
            this.m_toolStripTop.Name = "m_toolStripTop";
            // 
            // m_tsMoveUp
            // 
            this.m_tsMoveUp.Image = global::CapSense_P4_v3_0.ResourceGen.MoveUpIcon;
            resources.ApplyResources(this.m_tsMoveUp, "m_tsMoveUp");
            this.m_tsMoveUp.Name = "m_tsMoveUp";
            this.m_tsMoveUp.Tag = "ScanSlotMoveUp";
            this.m_tsMoveUp.Click += new System.EventHandler(this.m_tsMoveUp_Click);
            // 
            // m_tsMoveDown
            // 
            this.m_tsMoveDown.Image = global::CapSense_P4_v3_0.ResourceGen.MoveDownIcon;
            resources.ApplyResources(this.m_tsMoveDown, "m_tsMoveDown");
            this.m_tsMoveDown.Name = "m_tsMoveDown";
            this.m_tsMoveDown.Tag = "ScanSlotMoveDown";
            this.m_tsMoveDown.Click += new System.EventHandler(this.m_tsMoveDown_Click);
            // 
            // m_tsMoveLeft
            // 
            this.m_tsMoveLeft.Image = global::CapSense_P4_v3_0.ResourceGen.MoveLeftIcon;
            resources.ApplyResources(this.m_tsMoveLeft, "m_tsMoveLeft");
            this.m_tsMoveLeft.Name = "m_tsMoveLeft";
            this.m_tsMoveLeft.Tag = "ScanSlotMoveLeft";
            this.m_tsMoveLeft.Click += new System.EventHandler(this.m_tsMoveLeft_Click);
            // 
            // m_tsMoveRight
            // 
            this.m_tsMoveRight.Image = global::CapSense_P4_v3_0.ResourceGen.MoveRightIcon;
            resources.ApplyResources(this.m_tsMoveRight, "m_tsMoveRight");
            this.m_tsMoveRight.Name = "m_tsMoveRight";
            this.m_tsMoveRight.Tag = "ScanSlotMoveRight";
            this.m_tsMoveRight.Click += new System.EventHandler(this.m_tsMoveRight_Click);
            // 
            // dataGridViewImageColumn1
            // 
            resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.ReadOnly = true;
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // CyScanOrderTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_splitContainer);
            this.Controls.Add(this.m_toolStripTop);
            this.DoubleBuffered = true;
            this.Name = "CyScanOrderTab";
            this.Load += new System.EventHandler(this.CyScanOrderTab_Load);
            this.m_splitContainer.Panel1.ResumeLayout(false);
            this.m_splitContainer.Panel1.PerformLayout();
            this.m_splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainer)).EndInit();
            this.m_splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvScanSlots)).EndInit();
            this.m_tsBottom.ResumeLayout(false);
            this.m_tsBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvMessages)).EndInit();
            this.m_toolStripTop.ResumeLayout(false);
            this.m_toolStripTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
