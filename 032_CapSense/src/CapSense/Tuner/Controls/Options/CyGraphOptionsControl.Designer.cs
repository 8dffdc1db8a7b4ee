namespace CapSense.Tuner.Controls.Options
{
    partial class CyGraphOptionsControl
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
            this.m_lblSeriesThickness = new System.Windows.Forms.Label();
            this.m_numSeriesThickness = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.m_numSeriesThickness)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblSeriesThickness
            // 
            this.m_lblSeriesThickness.AutoSize = true;
            this.m_lblSeriesThickness.Location = new System.Drawing.Point(13, 16);
            this.m_lblSeriesThickness.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lblSeriesThickness.Name = "m_lblSeriesThickness";
            this.m_lblSeriesThickness.Size = new System.Drawing.Size(115, 17);
            this.m_lblSeriesThickness.TabIndex = 0;
            this.m_lblSeriesThickness.Text = "Series thickness:";
            // 
            // m_numSeriesThickness
            // 
            this.m_numSeriesThickness.Location = new System.Drawing.Point(136, 14);
            this.m_numSeriesThickness.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.m_numSeriesThickness.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.m_numSeriesThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numSeriesThickness.Name = "m_numSeriesThickness";
            this.m_numSeriesThickness.Size = new System.Drawing.Size(74, 22);
            this.m_numSeriesThickness.TabIndex = 1;
            this.m_numSeriesThickness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numSeriesThickness.ValueChanged += new System.EventHandler(this.m_numSeriesThickness_ValueChanged);
            // 
            // CyGraphOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_numSeriesThickness);
            this.Controls.Add(this.m_lblSeriesThickness);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "CyGraphOptionsControl";
            this.Size = new System.Drawing.Size(231, 54);
            ((System.ComponentModel.ISupportInitialize)(this.m_numSeriesThickness)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label m_lblSeriesThickness;
        private System.Windows.Forms.NumericUpDown m_numSeriesThickness;
    }
}
