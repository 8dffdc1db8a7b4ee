namespace CapSense.Tabs
{
    partial class CyGesturesTab
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyGesturesTab));
            this.m_splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.m_splitContainerLeft = new System.Windows.Forms.SplitContainer();
            this.m_splitContainerLeftTop = new System.Windows.Forms.SplitContainer();
            this.m_tvWidgets = new CapSense.Controls.CyTreeView();
            this.m_tvGestures = new CapSense.Controls.CyTreeView();
            this.m_pnlImages = new System.Windows.Forms.Panel();
            this.m_flpImages = new System.Windows.Forms.FlowLayoutPanel();
            this.m_gbSplit = new System.Windows.Forms.GroupBox();
            this.m_pnlImagesDesc = new System.Windows.Forms.Panel();
            this.m_lblPropDesc = new System.Windows.Forms.Label();
            this.m_pnlImagesTitle = new System.Windows.Forms.Panel();
            this.m_lblGestureImagesTitle = new System.Windows.Forms.Label();
            this.m_propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.m_topPanel = new System.Windows.Forms.Panel();
            this.m_nudTwoFingerSettlingTime = new NorleNo.Toolkit.TableView_v1.CyNumericUpDown();
            this.m_lblTwoFingerSettlingTime = new System.Windows.Forms.Label();
            this.m_chbGestureEnable = new System.Windows.Forms.CheckBox();
            this.m_infoPanel = new CapSense.Controls.CyInfoPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerMain)).BeginInit();
            this.m_splitContainerMain.Panel1.SuspendLayout();
            this.m_splitContainerMain.Panel2.SuspendLayout();
            this.m_splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerLeft)).BeginInit();
            this.m_splitContainerLeft.Panel1.SuspendLayout();
            this.m_splitContainerLeft.Panel2.SuspendLayout();
            this.m_splitContainerLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerLeftTop)).BeginInit();
            this.m_splitContainerLeftTop.Panel1.SuspendLayout();
            this.m_splitContainerLeftTop.Panel2.SuspendLayout();
            this.m_splitContainerLeftTop.SuspendLayout();
            this.m_pnlImages.SuspendLayout();
            this.m_pnlImagesDesc.SuspendLayout();
            this.m_pnlImagesTitle.SuspendLayout();
            this.m_topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudTwoFingerSettlingTime)).BeginInit();
            this.SuspendLayout();
            // 
            // m_splitContainerMain
            // 
            this.m_splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainerMain.Location = new System.Drawing.Point(0, 55);
            this.m_splitContainerMain.Margin = new System.Windows.Forms.Padding(2);
            this.m_splitContainerMain.Name = "m_splitContainerMain";
            // 
            // m_splitContainerMain.Panel1
            // 
            this.m_splitContainerMain.Panel1.Controls.Add(this.m_splitContainerLeft);
            // 
            // m_splitContainerMain.Panel2
            // 
            this.m_splitContainerMain.Panel2.Controls.Add(this.m_propertyGrid);
            this.m_splitContainerMain.Size = new System.Drawing.Size(600, 433);
            this.m_splitContainerMain.SplitterDistance = 306;
            this.m_splitContainerMain.SplitterWidth = 3;
            this.m_splitContainerMain.TabIndex = 3;
            // 
            // m_splitContainerLeft
            // 
            this.m_splitContainerLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainerLeft.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.m_splitContainerLeft.Location = new System.Drawing.Point(0, 0);
            this.m_splitContainerLeft.Name = "m_splitContainerLeft";
            this.m_splitContainerLeft.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_splitContainerLeft.Panel1
            // 
            this.m_splitContainerLeft.Panel1.Controls.Add(this.m_splitContainerLeftTop);
            // 
            // m_splitContainerLeft.Panel2
            // 
            this.m_splitContainerLeft.Panel2.Controls.Add(this.m_pnlImages);
            this.m_splitContainerLeft.Size = new System.Drawing.Size(306, 433);
            this.m_splitContainerLeft.SplitterDistance = 172;
            this.m_splitContainerLeft.TabIndex = 1;
            this.m_splitContainerLeft.TabStop = false;
            // 
            // m_splitContainerLeftTop
            // 
            this.m_splitContainerLeftTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainerLeftTop.Location = new System.Drawing.Point(0, 0);
            this.m_splitContainerLeftTop.Name = "m_splitContainerLeftTop";
            // 
            // m_splitContainerLeftTop.Panel1
            // 
            this.m_splitContainerLeftTop.Panel1.Controls.Add(this.m_tvWidgets);
            // 
            // m_splitContainerLeftTop.Panel2
            // 
            this.m_splitContainerLeftTop.Panel2.Controls.Add(this.m_tvGestures);
            this.m_splitContainerLeftTop.Size = new System.Drawing.Size(306, 172);
            this.m_splitContainerLeftTop.SplitterDistance = 161;
            this.m_splitContainerLeftTop.TabIndex = 1;
            this.m_splitContainerLeftTop.TabStop = false;
            // 
            // m_tvWidgets
            // 
            this.m_tvWidgets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tvWidgets.HideSelection = false;
            this.m_tvWidgets.Location = new System.Drawing.Point(0, 0);
            this.m_tvWidgets.Margin = new System.Windows.Forms.Padding(2);
            this.m_tvWidgets.Name = "m_tvWidgets";
            this.m_tvWidgets.ShowLines = false;
            this.m_tvWidgets.ShowNodeToolTips = true;
            this.m_tvWidgets.ShowPlusMinus = false;
            this.m_tvWidgets.ShowRootLines = false;
            this.m_tvWidgets.Size = new System.Drawing.Size(161, 172);
            this.m_tvWidgets.TabIndex = 0;
            this.m_tvWidgets.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_tvWidgets_AfterSelect);
            // 
            // m_tvGestures
            // 
            this.m_tvGestures.CheckBoxes = true;
            this.m_tvGestures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tvGestures.HideSelection = false;
            this.m_tvGestures.Location = new System.Drawing.Point(0, 0);
            this.m_tvGestures.Margin = new System.Windows.Forms.Padding(2);
            this.m_tvGestures.Name = "m_tvGestures";
            this.m_tvGestures.ShowRootLines = false;
            this.m_tvGestures.Size = new System.Drawing.Size(141, 172);
            this.m_tvGestures.TabIndex = 0;
            this.m_tvGestures.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.m_tvGestures_AfterCheck);
            this.m_tvGestures.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_tvGestures_AfterSelect);
            this.m_tvGestures.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.m_tvGestures_NodeMouseClick);
            // 
            // m_pnlImages
            // 
            this.m_pnlImages.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pnlImages.Controls.Add(this.m_flpImages);
            this.m_pnlImages.Controls.Add(this.m_gbSplit);
            this.m_pnlImages.Controls.Add(this.m_pnlImagesDesc);
            this.m_pnlImages.Controls.Add(this.m_pnlImagesTitle);
            this.m_pnlImages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlImages.Location = new System.Drawing.Point(0, 0);
            this.m_pnlImages.Name = "m_pnlImages";
            this.m_pnlImages.Size = new System.Drawing.Size(306, 257);
            this.m_pnlImages.TabIndex = 2;
            // 
            // m_flpImages
            // 
            this.m_flpImages.AutoScroll = true;
            this.m_flpImages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_flpImages.Location = new System.Drawing.Point(0, 68);
            this.m_flpImages.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_flpImages.Name = "m_flpImages";
            this.m_flpImages.Size = new System.Drawing.Size(304, 187);
            this.m_flpImages.TabIndex = 1;
            // 
            // m_gbSplit
            // 
            this.m_gbSplit.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_gbSplit.Location = new System.Drawing.Point(0, 63);
            this.m_gbSplit.Name = "m_gbSplit";
            this.m_gbSplit.Size = new System.Drawing.Size(304, 5);
            this.m_gbSplit.TabIndex = 4;
            this.m_gbSplit.TabStop = false;
            // 
            // m_pnlImagesDesc
            // 
            this.m_pnlImagesDesc.Controls.Add(this.m_lblPropDesc);
            this.m_pnlImagesDesc.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pnlImagesDesc.Location = new System.Drawing.Point(0, 18);
            this.m_pnlImagesDesc.Name = "m_pnlImagesDesc";
            this.m_pnlImagesDesc.Size = new System.Drawing.Size(304, 45);
            this.m_pnlImagesDesc.TabIndex = 2;
            this.m_pnlImagesDesc.Resize += new System.EventHandler(this.m_pnlImagesDesc_Resize);
            // 
            // m_lblPropDesc
            // 
            this.m_lblPropDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblPropDesc.AutoSize = true;
            this.m_lblPropDesc.Location = new System.Drawing.Point(2, 2);
            this.m_lblPropDesc.MaximumSize = new System.Drawing.Size(300, 0);
            this.m_lblPropDesc.Name = "m_lblPropDesc";
            this.m_lblPropDesc.Size = new System.Drawing.Size(98, 13);
            this.m_lblPropDesc.TabIndex = 0;
            this.m_lblPropDesc.Text = "Gesture description";
            // 
            // m_pnlImagesTitle
            // 
            this.m_pnlImagesTitle.Controls.Add(this.m_lblGestureImagesTitle);
            this.m_pnlImagesTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pnlImagesTitle.Location = new System.Drawing.Point(0, 0);
            this.m_pnlImagesTitle.Name = "m_pnlImagesTitle";
            this.m_pnlImagesTitle.Size = new System.Drawing.Size(304, 18);
            this.m_pnlImagesTitle.TabIndex = 0;
            // 
            // m_lblGestureImagesTitle
            // 
            this.m_lblGestureImagesTitle.AutoSize = true;
            this.m_lblGestureImagesTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_lblGestureImagesTitle.Location = new System.Drawing.Point(2, 3);
            this.m_lblGestureImagesTitle.Name = "m_lblGestureImagesTitle";
            this.m_lblGestureImagesTitle.Size = new System.Drawing.Size(57, 13);
            this.m_lblGestureImagesTitle.TabIndex = 0;
            this.m_lblGestureImagesTitle.Text = "Gestures";
            // 
            // m_propertyGrid
            // 
            this.m_propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.m_propertyGrid.Margin = new System.Windows.Forms.Padding(2);
            this.m_propertyGrid.Name = "m_propertyGrid";
            this.m_propertyGrid.Size = new System.Drawing.Size(291, 433);
            this.m_propertyGrid.TabIndex = 1;
            this.m_propertyGrid.ToolbarVisible = false;
            this.m_propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.m_propertyGrid_PropertyValueChanged);
            // 
            // m_topPanel
            // 
            this.m_topPanel.Controls.Add(this.m_nudTwoFingerSettlingTime);
            this.m_topPanel.Controls.Add(this.m_lblTwoFingerSettlingTime);
            this.m_topPanel.Controls.Add(this.m_chbGestureEnable);
            this.m_topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_topPanel.Location = new System.Drawing.Point(0, 32);
            this.m_topPanel.Margin = new System.Windows.Forms.Padding(2);
            this.m_topPanel.Name = "m_topPanel";
            this.m_topPanel.Size = new System.Drawing.Size(600, 23);
            this.m_topPanel.TabIndex = 1;
            // 
            // m_nudTwoFingerSettlingTime
            // 
            this.m_nudTwoFingerSettlingTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_nudTwoFingerSettlingTime.Location = new System.Drawing.Point(556, 2);
            this.m_nudTwoFingerSettlingTime.Margin = new System.Windows.Forms.Padding(2);
            this.m_nudTwoFingerSettlingTime.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.m_nudTwoFingerSettlingTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_nudTwoFingerSettlingTime.Name = "m_nudTwoFingerSettlingTime";
            this.m_nudTwoFingerSettlingTime.Size = new System.Drawing.Size(41, 20);
            this.m_nudTwoFingerSettlingTime.TabIndex = 2;
            this.m_nudTwoFingerSettlingTime.Tag = "DTSettlingTime";
            this.m_nudTwoFingerSettlingTime.UserMaximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.m_nudTwoFingerSettlingTime.UserMinimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_nudTwoFingerSettlingTime.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // m_lblTwoFingerSettlingTime
            // 
            this.m_lblTwoFingerSettlingTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblTwoFingerSettlingTime.AutoSize = true;
            this.m_lblTwoFingerSettlingTime.Location = new System.Drawing.Point(411, 3);
            this.m_lblTwoFingerSettlingTime.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_lblTwoFingerSettlingTime.Name = "m_lblTwoFingerSettlingTime";
            this.m_lblTwoFingerSettlingTime.Size = new System.Drawing.Size(140, 13);
            this.m_lblTwoFingerSettlingTime.TabIndex = 1;
            this.m_lblTwoFingerSettlingTime.Tag = "DTSettlingTime";
            this.m_lblTwoFingerSettlingTime.Text = "Two-finger settling time (ms):";
            // 
            // m_chbGestureEnable
            // 
            this.m_chbGestureEnable.AutoSize = true;
            this.m_chbGestureEnable.Location = new System.Drawing.Point(2, 2);
            this.m_chbGestureEnable.Margin = new System.Windows.Forms.Padding(2);
            this.m_chbGestureEnable.Name = "m_chbGestureEnable";
            this.m_chbGestureEnable.Size = new System.Drawing.Size(102, 17);
            this.m_chbGestureEnable.TabIndex = 0;
            this.m_chbGestureEnable.Text = "Enable gestures";
            this.m_chbGestureEnable.UseVisualStyleBackColor = true;
            this.m_chbGestureEnable.CheckedChanged += new System.EventHandler(this.m_chbGestureEnable_CheckedChanged);
            // 
            // m_infoPanel
            // 
            this.m_infoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_infoPanel.Image = ((System.Drawing.Image)(resources.GetObject("m_infoPanel.Image")));
            this.m_infoPanel.ImageX = 5;
            this.m_infoPanel.LabelText = "";
            this.m_infoPanel.Location = new System.Drawing.Point(0, 0);
            this.m_infoPanel.Margin = new System.Windows.Forms.Padding(2);
            this.m_infoPanel.MaxLabelHeight = 80;
            this.m_infoPanel.MinHeight = 32;
            this.m_infoPanel.Name = "m_infoPanel";
            this.m_infoPanel.Size = new System.Drawing.Size(600, 32);
            this.m_infoPanel.TabIndex = 0;
            this.m_infoPanel.Visible = false;
            // 
            // CyGesturesTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_splitContainerMain);
            this.Controls.Add(this.m_topPanel);
            this.Controls.Add(this.m_infoPanel);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "CyGesturesTab";
            this.Size = new System.Drawing.Size(600, 488);
            this.m_splitContainerMain.Panel1.ResumeLayout(false);
            this.m_splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerMain)).EndInit();
            this.m_splitContainerMain.ResumeLayout(false);
            this.m_splitContainerLeft.Panel1.ResumeLayout(false);
            this.m_splitContainerLeft.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerLeft)).EndInit();
            this.m_splitContainerLeft.ResumeLayout(false);
            this.m_splitContainerLeftTop.Panel1.ResumeLayout(false);
            this.m_splitContainerLeftTop.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerLeftTop)).EndInit();
            this.m_splitContainerLeftTop.ResumeLayout(false);
            this.m_pnlImages.ResumeLayout(false);
            this.m_pnlImagesDesc.ResumeLayout(false);
            this.m_pnlImagesDesc.PerformLayout();
            this.m_pnlImagesTitle.ResumeLayout(false);
            this.m_pnlImagesTitle.PerformLayout();
            this.m_topPanel.ResumeLayout(false);
            this.m_topPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudTwoFingerSettlingTime)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private NorleNo.Toolkit.TableView_v1.CyNumericUpDown m_nudTwoFingerSettlingTime;
        private System.Windows.Forms.Label m_lblTwoFingerSettlingTime;
        private System.Windows.Forms.SplitContainer m_splitContainerLeft;
        private Controls.CyTreeView m_tvWidgets;
        private System.Windows.Forms.SplitContainer m_splitContainerLeftTop;
        private Controls.CyTreeView m_tvGestures;
        private System.Windows.Forms.SplitContainer m_splitContainerMain;
        private System.Windows.Forms.Panel m_topPanel;
        private System.Windows.Forms.CheckBox m_chbGestureEnable;
        private Controls.CyInfoPanel m_infoPanel;
        private System.Windows.Forms.Panel m_pnlImagesTitle;
        private System.Windows.Forms.Label m_lblGestureImagesTitle;
        private System.Windows.Forms.FlowLayoutPanel m_flpImages;
        private System.Windows.Forms.Panel m_pnlImages;
        private System.Windows.Forms.GroupBox m_gbSplit;
        private System.Windows.Forms.PropertyGrid m_propertyGrid;
        private System.Windows.Forms.Panel m_pnlImagesDesc;
        private System.Windows.Forms.Label m_lblPropDesc;
    }
}
