namespace NorleNo.Device.FitterPSoC.P35.DMAWizard
{
    partial class CyLocationControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_groupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_itemComboBox = new System.Windows.Forms.ComboBox();
            this.m_categoryComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_baseAddressTextBox = new System.Windows.Forms.TextBox();
            this.m_errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_groupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_groupBox
            // 
            this.m_groupBox.Controls.Add(this.tableLayoutPanel1);
            this.m_groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_groupBox.Location = new System.Drawing.Point(0, 0);
            this.m_groupBox.Name = "m_groupBox";
            this.m_groupBox.Size = new System.Drawing.Size(266, 114);
            this.m_groupBox.TabIndex = 0;
            this.m_groupBox.TabStop = false;
            this.m_groupBox.Text = "groupBox1";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.m_itemComboBox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_categoryComboBox, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_baseAddressTextBox, 1, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 18);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(260, 93);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // m_itemComboBox
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.m_itemComboBox, 2);
            this.m_itemComboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_itemComboBox.FormattingEnabled = true;
            this.m_itemComboBox.Location = new System.Drawing.Point(3, 3);
            this.m_itemComboBox.Name = "m_itemComboBox";
            this.m_itemComboBox.Size = new System.Drawing.Size(254, 24);
            this.m_itemComboBox.TabIndex = 1;
            // 
            // m_categoryComboBox
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.m_categoryComboBox, 2);
            this.m_categoryComboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_categoryComboBox.FormattingEnabled = true;
            this.m_categoryComboBox.Location = new System.Drawing.Point(3, 33);
            this.m_categoryComboBox.Name = "m_categoryComboBox";
            this.m_categoryComboBox.Size = new System.Drawing.Size(254, 24);
            this.m_categoryComboBox.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 65);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.label1.Size = new System.Drawing.Size(83, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "Base Addr:";
            // 
            // m_baseAddressTextBox
            // 
            this.m_baseAddressTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_baseAddressTextBox.Location = new System.Drawing.Point(92, 63);
            this.m_baseAddressTextBox.Name = "m_baseAddressTextBox";
            this.m_baseAddressTextBox.Size = new System.Drawing.Size(165, 22);
            this.m_baseAddressTextBox.TabIndex = 3;
            // 
            // m_errorProvider
            // 
            this.m_errorProvider.ContainerControl = this;
            // 
            // CyLocationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_groupBox);
            this.Name = "CyLocationControl";
            this.Size = new System.Drawing.Size(266, 114);
            this.m_groupBox.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox m_groupBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox m_itemComboBox;
        private System.Windows.Forms.ComboBox m_categoryComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_baseAddressTextBox;
        private System.Windows.Forms.ErrorProvider m_errorProvider;
    }
}
