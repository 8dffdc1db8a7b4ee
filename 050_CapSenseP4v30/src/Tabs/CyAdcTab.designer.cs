namespace CapSense_P4_v3_0.Tabs
{
    partial class CyAdcTab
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
                m_cbAdcResolution.Format -= new System.Windows.Forms.ListControlConvertEventHandler(this.m_cbAdcResolution_Format);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyAdcTab));
            this.m_lblAdcTotalChannels = new System.Windows.Forms.Label();
            this.m_lblAdcResolution = new System.Windows.Forms.Label();
            this.m_numAdcTotalChannels = new System.Windows.Forms.NumericUpDown();
            this.m_cbAdcResolution = new System.Windows.Forms.ComboBox();
            this.m_infoProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdcTotalChannels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_infoProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblAdcTotalChannels
            // 
            resources.ApplyResources(this.m_lblAdcTotalChannels, "m_lblAdcTotalChannels");
            this.m_lblAdcTotalChannels.Name = "m_lblAdcTotalChannels";
            this.m_lblAdcTotalChannels.Tag = "AdcTotalChannels";
            // 
            // m_lblAdcResolution
            // 
            resources.ApplyResources(this.m_lblAdcResolution, "m_lblAdcResolution");
            this.m_lblAdcResolution.Name = "m_lblAdcResolution";
            this.m_lblAdcResolution.Tag = "AdcResolution";
            // 
            // m_numAdcTotalChannels
            // 
            resources.ApplyResources(this.m_numAdcTotalChannels, "m_numAdcTotalChannels");
            this.m_numAdcTotalChannels.Name = "m_numAdcTotalChannels";
            this.m_numAdcTotalChannels.Tag = "AdcTotalChannels";
            this.m_numAdcTotalChannels.ValueChanged += new System.EventHandler(this.m_numAdcTotalChannels_ValueChanged);
            // 
            // m_cbAdcResolution
            // 
            this.m_cbAdcResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbAdcResolution.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbAdcResolution, "m_cbAdcResolution");
            this.m_cbAdcResolution.Name = "m_cbAdcResolution";
            this.m_cbAdcResolution.Tag = "AdcResolution";
            this.m_cbAdcResolution.SelectedIndexChanged += new System.EventHandler(this.m_cbAdcResolution_SelectedIndexChanged);
            // 
            // m_infoProvider
            // 
            this.m_infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.m_infoProvider.ContainerControl = this;
            resources.ApplyResources(this.m_infoProvider, "m_infoProvider");
            // 
            // CyAdcTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_numAdcTotalChannels);
            this.Controls.Add(this.m_cbAdcResolution);
            this.Controls.Add(this.m_lblAdcResolution);
            this.Controls.Add(this.m_lblAdcTotalChannels);
            this.DoubleBuffered = true;
            this.Name = "CyAdcTab";
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdcTotalChannels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_infoProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label m_lblAdcTotalChannels;
        private System.Windows.Forms.Label m_lblAdcResolution;
        private System.Windows.Forms.NumericUpDown m_numAdcTotalChannels;
        private System.Windows.Forms.ComboBox m_cbAdcResolution;
        private System.Windows.Forms.ErrorProvider m_infoProvider;
    }
}
