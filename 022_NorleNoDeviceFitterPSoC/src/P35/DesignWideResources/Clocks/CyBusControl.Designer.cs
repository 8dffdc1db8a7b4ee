namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    partial class CyBusControl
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
            if (disposing)
            {
                PerformDispose();
            }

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
            this.m_freqDividerControl = new NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks.CyFreqDividerControl();
            this.SuspendLayout();
            // 
            // m_freqDividerControl
            // 
            this.m_freqDividerControl.BackColor = System.Drawing.Color.Transparent;
            this.m_freqDividerControl.ForeColor = System.Drawing.Color.Black;
            this.m_freqDividerControl.Divider = ((uint)(1u));
            this.m_freqDividerControl.Location = new System.Drawing.Point(5, 30);
            this.m_freqDividerControl.Name = "m_freqDividerControl";
            this.m_freqDividerControl.ParentClock = null;
            this.m_freqDividerControl.Size = new System.Drawing.Size(146, 63);
            this.m_freqDividerControl.TabIndex = 2;
            this.m_freqDividerControl.UseDesiredFrequency = true;
            this.m_freqDividerControl.UseDivider = false;
            // 
            // CyBusControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_freqDividerControl);
            this.MaximumSize = new System.Drawing.Size(157, 98);
            this.MinimumSize = new System.Drawing.Size(157, 98);
            this.Name = "CyBusControl";
            this.Size = new System.Drawing.Size(157, 98);
            this.Controls.SetChildIndex(this.m_freqDividerControl, 0);
            this.ResumeLayout(false);

        }
        #endregion

        private CyFreqDividerControl m_freqDividerControl;
    }
}
