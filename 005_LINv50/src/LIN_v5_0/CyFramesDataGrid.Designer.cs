namespace LIN_v5_0
{
    partial class CyFramesDataGrid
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_dgv = new System.Windows.Forms.DataGridView();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.DGVColFrameIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVColFrameName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVColFrameDefaultID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MessageID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVColFrameDirection = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DGVColFrameLength = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVColFrameType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DGVColFrameAssociation = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_dgv
            // 
            this.m_dgv.AllowUserToAddRows = false;
            this.m_dgv.AllowUserToDeleteRows = false;
            this.m_dgv.AllowUserToResizeRows = false;
            this.m_dgv.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_dgv.BackgroundColor = System.Drawing.SystemColors.Control;
            this.m_dgv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_dgv.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Sunken;
            this.m_dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DGVColFrameIndex,
            this.DGVColFrameName,
            this.DGVColFrameDefaultID,
            this.MessageID,
            this.DGVColFrameDirection,
            this.DGVColFrameLength,
            this.DGVColFrameType,
            this.DGVColFrameAssociation});
            this.m_dgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_dgv.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.m_dgv.GridColor = System.Drawing.Color.White;
            this.m_dgv.Location = new System.Drawing.Point(0, 0);
            this.m_dgv.Margin = new System.Windows.Forms.Padding(0);
            this.m_dgv.MultiSelect = false;
            this.m_dgv.Name = "m_dgv";
            this.m_dgv.RowHeadersVisible = false;
            this.m_dgv.RowHeadersWidth = 50;
            this.m_dgv.RowTemplate.DividerHeight = 3;
            this.m_dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dgv.ShowEditingIcon = false;
            this.m_dgv.Size = new System.Drawing.Size(784, 297);
            this.m_dgv.TabIndex = 0;
            this.m_dgv.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DGV_CellBeginEdit);
            this.m_dgv.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGV_CellEndEdit);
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
            this.DGVColFrameAssociation.HeaderText = "Association";
            this.DGVColFrameAssociation.Name = "DGVColFrameAssociation";
            // 
            // CyFramesDataGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_dgv);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "CyFramesDataGrid";
            this.Size = new System.Drawing.Size(784, 297);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.DataGridView m_dgv;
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
