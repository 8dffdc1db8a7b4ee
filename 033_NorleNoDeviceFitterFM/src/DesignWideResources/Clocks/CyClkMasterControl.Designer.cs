using System.Windows.Forms;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks {
    partial class CyClkMasterControl {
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
            if (disposing)
            {
                PreformDispose();
            }
            if (disposing && (components != null)) {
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
            this.m_srcComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // m_srcComboBox
            // 
            this.m_srcComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_srcComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_srcComboBox.FormattingEnabled = true;
            this.m_srcComboBox.Location = new System.Drawing.Point(8, 37);
            this.m_srcComboBox.Name = "m_srcComboBox";
            this.m_srcComboBox.Size = new System.Drawing.Size(175, 24);
            this.m_srcComboBox.TabIndex = 2;
            // 
            // CyClkMasterControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_srcComboBox);
            this.Name = "CyClkMasterControl";
            this.Size = new System.Drawing.Size(193, 73);
            this.Controls.SetChildIndex(this.m_srcComboBox, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private ComboBox m_srcComboBox;
    }
}
