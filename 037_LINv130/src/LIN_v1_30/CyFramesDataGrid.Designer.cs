namespace LIN_v1_30
{
    partial class CyFramesDataGrid
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DGV = new System.Windows.Forms.DataGridView();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.DGVColFrameIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVColFrameName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVColFrameDefaultID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MessageID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVColFrameDirection = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DGVColFrameLength = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVColFrameType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DGVColFrameAssociation = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.DGV)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // DGV
            // 
            this.DGV.AllowUserToAddRows = false;
            this.DGV.AllowUserToDeleteRows = false;
            this.DGV.AllowUserToResizeRows = false;
            this.DGV.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DGV.BackgroundColor = System.Drawing.SystemColors.Control;
            this.DGV.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DGV.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Sunken;
            this.DGV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGV.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DGVColFrameIndex,
            this.DGVColFrameName,
            this.DGVColFrameDefaultID,
            this.MessageID,
            this.DGVColFrameDirection,
            this.DGVColFrameLength,
            this.DGVColFrameType,
            this.DGVColFrameAssociation});
            this.DGV.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGV.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.DGV.GridColor = System.Drawing.Color.White;
            this.DGV.Location = new System.Drawing.Point(0, 0);
            this.DGV.Margin = new System.Windows.Forms.Padding(0);
            this.DGV.MultiSelect = false;
            this.DGV.Name = "DGV";
            this.DGV.RowHeadersVisible = false;
            this.DGV.RowHeadersWidth = 50;
            this.DGV.RowTemplate.DividerHeight = 3;
            this.DGV.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGV.ShowEditingIcon = false;
            this.DGV.Size = new System.Drawing.Size(588, 241);
            this.DGV.TabIndex = 0;
            this.DGV.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DGV_CellBeginEdit);
            this.DGV.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGV_CellEndEdit);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // DGVColFrameIndex
            // 
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            this.DGVColFrameIndex.DefaultCellStyle = dataGridViewCellStyle1;
            this.DGVColFrameIndex.HeaderText = "Index";
            this.DGVColFrameIndex.Name = "DGVColFrameIndex";
            this.DGVColFrameIndex.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DGVColFrameIndex.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DGVColFrameName
            // 
            this.DGVColFrameName.HeaderText = "Name";
            this.DGVColFrameName.Name = "DGVColFrameName";
            this.DGVColFrameName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DGVColFrameName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DGVColFrameDefaultID
            // 
            this.DGVColFrameDefaultID.HeaderText = "Default ID";
            this.DGVColFrameDefaultID.MaxInputLength = 4;
            this.DGVColFrameDefaultID.Name = "DGVColFrameDefaultID";
            this.DGVColFrameDefaultID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DGVColFrameDefaultID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // MessageID
            // 
            this.MessageID.HeaderText = "Message ID";
            this.MessageID.MaxInputLength = 6;
            this.MessageID.Name = "MessageID";
            this.MessageID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.MessageID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DGVColFrameDirection
            // 
            this.DGVColFrameDirection.HeaderText = "Direction";
            this.DGVColFrameDirection.Name = "DGVColFrameDirection";
            this.DGVColFrameDirection.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // DGVColFrameLength
            // 
            this.DGVColFrameLength.HeaderText = "Length";
            this.DGVColFrameLength.MaxInputLength = 1;
            this.DGVColFrameLength.Name = "DGVColFrameLength";
            this.DGVColFrameLength.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DGVColFrameType
            // 
            this.DGVColFrameType.HeaderText = "Type";
            this.DGVColFrameType.Name = "DGVColFrameType";
            this.DGVColFrameType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // DGVColFrameAssociation
            // 
            this.DGVColFrameAssociation.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.DGVColFrameAssociation.HeaderText = "Association";
            this.DGVColFrameAssociation.Name = "DGVColFrameAssociation";
            // 
            // CyFramesDataGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.DGV);
            this.Name = "CyFramesDataGrid";
            this.Size = new System.Drawing.Size(588, 241);
            ((System.ComponentModel.ISupportInitialize)(this.DGV)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.DataGridView DGV;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGVColFrameIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGVColFrameName;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGVColFrameDefaultID;
        private System.Windows.Forms.DataGridViewTextBoxColumn MessageID;
        private System.Windows.Forms.DataGridViewComboBoxColumn DGVColFrameDirection;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGVColFrameLength;
        private System.Windows.Forms.DataGridViewComboBoxColumn DGVColFrameType;
        private System.Windows.Forms.DataGridViewComboBoxColumn DGVColFrameAssociation;
    }
}
