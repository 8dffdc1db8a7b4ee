namespace LIN_v5_0
{
    partial class CySignalsTab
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
            this.m_signalContainer = new CySignalContainer();
            this.SuspendLayout();
            // 
            // m_signalContainer
            // 
            this.m_signalContainer.BackColor = System.Drawing.Color.Transparent;
            this.m_signalContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_signalContainer.Location = new System.Drawing.Point(0, 0);
            this.m_signalContainer.Name = "m_signalContainer";
            this.m_signalContainer.ShowETFrames = true;
            this.m_signalContainer.ShowLegend = true;
            this.m_signalContainer.SignalsOpacity = 80;
            this.m_signalContainer.Size = new System.Drawing.Size(770, 450);
            this.m_signalContainer.TabIndex = 1;
            // 
            // CySignalsTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_signalContainer);
            this.Name = "CySignalsTab";
            this.Size = new System.Drawing.Size(770, 450);
            this.VisibleChanged += new System.EventHandler(this.CySignalsTab_VisibleChanged);
            this.Leave += new System.EventHandler(this.CySignalsTab_Leave);
            this.ResumeLayout(false);
        }

        #endregion

        private CySignalContainer m_signalContainer;
    }
}
