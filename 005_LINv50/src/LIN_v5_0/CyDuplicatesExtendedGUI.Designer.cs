namespace LIN_v5_0
{
    partial class CyDuplicatesExtendedGUI
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("In Data Frames", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("In Signals Pocket", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new string[] {
            "-",
            "Scalar",
            "4",
            "User Signal",
            "-"}, -1, System.Drawing.Color.Empty, System.Drawing.SystemColors.GradientInactiveCaption, null);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new string[] {
            "-",
            "ByteArray",
            "3",
            "User signal",
            "-"}, -1, System.Drawing.Color.Empty, System.Drawing.Color.LightGreen, null);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new string[] {
            "1",
            "Scalar",
            "8",
            "User Signal",
            "Frame_1",
            "Demo signal"}, -1, System.Drawing.Color.Empty, System.Drawing.SystemColors.InactiveCaptionText, null);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new string[] {
            "3",
            "ByteArray",
            "2",
            "Response Error",
            "Frame_2"}, -1, System.Drawing.Color.Empty, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192))))), null);
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new string[] {
            "7",
            "Scalar",
            "8",
            "User Signal",
            "Frame_3",
            "2nd demo signal :-)"}, -1, System.Drawing.Color.Empty, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128))))), null);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyDuplicatesExtendedGUI));
            this.gbDuplicates = new System.Windows.Forms.GroupBox();
            this.panDuplicates = new System.Windows.Forms.Panel();
            this.lvDuplicates = new LIN_v5_0.CyListViewExt();
            this.colHedID = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colHedType = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colHedLength = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colHedAttribute = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colHedFrame = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colHedDescription = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.cmnuSignalsList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cbGroupByLocation = new System.Windows.Forms.ToolStripMenuItem();
            this.cbShowColors = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.gbNotes = new System.Windows.Forms.GroupBox();
            this.gbDuplicates.SuspendLayout();
            this.panDuplicates.SuspendLayout();
            this.cmnuSignalsList.SuspendLayout();
            this.gbNotes.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDuplicates
            // 
            this.gbDuplicates.Controls.Add(this.panDuplicates);
            this.gbDuplicates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDuplicates.Location = new System.Drawing.Point(0, 0);
            this.gbDuplicates.Margin = new System.Windows.Forms.Padding(4);
            this.gbDuplicates.Name = "gbDuplicates";
            this.gbDuplicates.Padding = new System.Windows.Forms.Padding(4);
            this.gbDuplicates.Size = new System.Drawing.Size(520, 208);
            this.gbDuplicates.TabIndex = 19;
            this.gbDuplicates.TabStop = false;
            this.gbDuplicates.Text = "Duplicates:";
            // 
            // panDuplicates
            // 
            this.panDuplicates.Controls.Add(this.lvDuplicates);
            this.panDuplicates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panDuplicates.Location = new System.Drawing.Point(4, 19);
            this.panDuplicates.Margin = new System.Windows.Forms.Padding(4);
            this.panDuplicates.Name = "panDuplicates";
            this.panDuplicates.Size = new System.Drawing.Size(512, 185);
            this.panDuplicates.TabIndex = 8;
            // 
            // lvDuplicates
            // 
            this.lvDuplicates.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvDuplicates.AllowColumnReorder = true;
            this.lvDuplicates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colHedID,
            this.colHedType,
            this.colHedLength,
            this.colHedAttribute,
            this.colHedFrame,
            this.colHedDescription});
            this.lvDuplicates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDuplicates.FullRowSelect = true;
            listViewGroup1.Header = "In Data Frames";
            listViewGroup1.Name = "lvgPlaced";
            listViewGroup2.Header = "In Signals Pocket";
            listViewGroup2.Name = "lvgSignalsPocket";
            this.lvDuplicates.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
            listViewItem6.Group = listViewGroup2;
            listViewItem6.StateImageIndex = 0;
            listViewItem7.Group = listViewGroup2;
            listViewItem8.Group = listViewGroup1;
            listViewItem8.StateImageIndex = 0;
            listViewItem9.Group = listViewGroup1;
            listViewItem9.StateImageIndex = 0;
            listViewItem10.Group = listViewGroup1;
            listViewItem10.StateImageIndex = 0;
            this.lvDuplicates.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10});
            this.lvDuplicates.Location = new System.Drawing.Point(0, 0);
            this.lvDuplicates.Margin = new System.Windows.Forms.Padding(4);
            this.lvDuplicates.Name = "lvDuplicates";
            this.lvDuplicates.ShowSubItemsToolTip = true;
            this.lvDuplicates.Size = new System.Drawing.Size(512, 185);
            this.lvDuplicates.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvDuplicates.TabIndex = 3;
            this.lvDuplicates.UseCompatibleStateImageBehavior = false;
            this.lvDuplicates.View = System.Windows.Forms.View.Details;
            // 
            // colHedID
            // 
            this.colHedID.Text = "ID";
            this.colHedID.Width = 30;
            // 
            // colHedType
            // 
            this.colHedType.Text = "Type";
            this.colHedType.Width = 58;
            // 
            // colHedLength
            // 
            this.colHedLength.Text = "Length";
            this.colHedLength.Width = 49;
            // 
            // colHedAttribute
            // 
            this.colHedAttribute.Text = "Attribute";
            this.colHedAttribute.Width = 134;
            // 
            // colHedFrame
            // 
            this.colHedFrame.Text = "Associated Frame";
            this.colHedFrame.Width = 101;
            // 
            // colHedDescription
            // 
            this.colHedDescription.Text = "Description";
            this.colHedDescription.Width = 125;
            // 
            // cmnuSignalsList
            // 
            this.cmnuSignalsList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbGroupByLocation,
            this.cbShowColors});
            this.cmnuSignalsList.Name = "cmnuSignalsList";
            this.cmnuSignalsList.Size = new System.Drawing.Size(212, 52);
            // 
            // cbGroupByLocation
            // 
            this.cbGroupByLocation.Checked = true;
            this.cbGroupByLocation.CheckOnClick = true;
            this.cbGroupByLocation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGroupByLocation.Name = "cbGroupByLocation";
            this.cbGroupByLocation.Size = new System.Drawing.Size(211, 24);
            this.cbGroupByLocation.Text = "Group by location";
            // 
            // cbShowColors
            // 
            this.cbShowColors.Checked = true;
            this.cbShowColors.CheckOnClick = true;
            this.cbShowColors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowColors.Name = "cbShowColors";
            this.cbShowColors.Size = new System.Drawing.Size(211, 24);
            this.cbShowColors.Text = "Show Signals Colors";
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(4, 19);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(512, 42);
            this.label1.TabIndex = 14;
            this.label1.Text = "   - All duplicate signals must have equal \"Type\", \"Length\" and \"Initial Value\" " +
                "\r\n     properties:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(4, 61);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(512, 81);
            this.panel2.TabIndex = 15;
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Location = new System.Drawing.Point(4, 142);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(512, 28);
            this.label3.TabIndex = 16;
            this.label3.Text = "   - One Frame can not accept two or more duplicates:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel3.BackgroundImage")));
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(4, 170);
            this.panel3.Margin = new System.Windows.Forms.Padding(4);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(512, 53);
            this.panel3.TabIndex = 17;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(4, 223);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(512, 40);
            this.label2.TabIndex = 18;
            this.label2.Text = "   - Signal can have duplicates only on Data Frames which \"Direction\"\r\n     propert" +
                "y is set to \"Publish\":";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel4
            // 
            this.panel4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel4.BackgroundImage")));
            this.panel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(4, 263);
            this.panel4.Margin = new System.Windows.Forms.Padding(4);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(512, 139);
            this.panel4.TabIndex = 19;
            // 
            // gbNotes
            // 
            this.gbNotes.Controls.Add(this.panel4);
            this.gbNotes.Controls.Add(this.label2);
            this.gbNotes.Controls.Add(this.panel3);
            this.gbNotes.Controls.Add(this.label3);
            this.gbNotes.Controls.Add(this.panel2);
            this.gbNotes.Controls.Add(this.label1);
            this.gbNotes.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gbNotes.Location = new System.Drawing.Point(0, 208);
            this.gbNotes.Margin = new System.Windows.Forms.Padding(4);
            this.gbNotes.Name = "gbNotes";
            this.gbNotes.Padding = new System.Windows.Forms.Padding(4);
            this.gbNotes.Size = new System.Drawing.Size(520, 410);
            this.gbNotes.TabIndex = 18;
            this.gbNotes.TabStop = false;
            this.gbNotes.Text = "Important to know:";
            // 
            // CyDuplicatesExtendedGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbDuplicates);
            this.Controls.Add(this.gbNotes);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "CyDuplicatesExtendedGUI";
            this.Size = new System.Drawing.Size(520, 618);
            this.gbDuplicates.ResumeLayout(false);
            this.panDuplicates.ResumeLayout(false);
            this.cmnuSignalsList.ResumeLayout(false);
            this.gbNotes.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Drawing.Color m_defaultBackColor;
        private System.Windows.Forms.GroupBox gbDuplicates;
        private System.Windows.Forms.Panel panDuplicates;
        private CyListViewExt lvDuplicates;
        private System.Windows.Forms.ColumnHeader colHedID;
        private System.Windows.Forms.ColumnHeader colHedType;
        private System.Windows.Forms.ColumnHeader colHedLength;
        private System.Windows.Forms.ColumnHeader colHedFrame;
        private System.Windows.Forms.ColumnHeader colHedDescription;
        private System.Windows.Forms.ContextMenuStrip cmnuSignalsList;
        private System.Windows.Forms.ToolStripMenuItem cbGroupByLocation;
        private System.Windows.Forms.ToolStripMenuItem cbShowColors;
        private System.Windows.Forms.ColumnHeader colHedAttribute;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.GroupBox gbNotes;
    }
}
