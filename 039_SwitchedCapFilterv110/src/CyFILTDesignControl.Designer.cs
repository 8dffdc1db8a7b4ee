namespace SwitchedCapFilter_v1_10
{
    partial class CyFILTDesignControl
    {
        private CyFILTResponseControl responseDisplayControl;
        private System.Windows.Forms.SplitContainer channelSplitter;
        private System.Windows.Forms.ErrorProvider infoProvider;
        private CyFILTBiquadControl biquadControl;
        private System.Windows.Forms.ErrorProvider errorProvider;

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyFILTDesignControl));
            this.channelSplitter = new System.Windows.Forms.SplitContainer();
            this.biquadControl = new CyFILTBiquadControl();
            this.responseDisplayControl = new CyFILTResponseControl();
            this.infoProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.channelSplitter)).BeginInit();
            this.channelSplitter.Panel1.SuspendLayout();
            this.channelSplitter.Panel2.SuspendLayout();
            this.channelSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // channelSplitter
            // 
            this.channelSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.channelSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.channelSplitter.Location = new System.Drawing.Point(0, 0);
            this.channelSplitter.Name = "channelSplitter";
            // 
            // channelSplitter.Panel1
            // 
            this.channelSplitter.Panel1.AutoScroll = true;
            this.channelSplitter.Panel1.Controls.Add(this.biquadControl);
            // 
            // channelSplitter.Panel2
            // 
            this.channelSplitter.Panel2.AutoScroll = true;
            this.channelSplitter.Panel2.Controls.Add(this.responseDisplayControl);
            this.channelSplitter.Size = new System.Drawing.Size(975, 485);
            this.channelSplitter.SplitterDistance = 300;
            this.channelSplitter.TabIndex = 0;
            // 
            // biquadControl
            // 
            this.biquadControl.AutoSize = true;
            this.biquadControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.biquadControl.Location = new System.Drawing.Point(0, 0);
            this.biquadControl.Margin = new System.Windows.Forms.Padding(0);
            this.biquadControl.Name = "biquadControl";
            this.biquadControl.Size = new System.Drawing.Size(290, 400);
            this.biquadControl.TabIndex = 0;
            // 
            // responseDisplayControl
            // 
            this.responseDisplayControl.AutoSize = true;
            this.responseDisplayControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.responseDisplayControl.Location = new System.Drawing.Point(0, 0);
            this.responseDisplayControl.Margin = new System.Windows.Forms.Padding(4);
            this.responseDisplayControl.Name = "responseDisplayControl";
            this.responseDisplayControl.Size = new System.Drawing.Size(671, 485);
            this.responseDisplayControl.TabIndex = 1;
            this.responseDisplayControl.Load += new System.EventHandler(this.responseDisplayControl_Load);
            // 
            // infoProvider
            // 
            this.infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider.ContainerControl = this;
            this.infoProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("infoProvider.Icon")));
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // CyFILTDesignControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.channelSplitter);
            this.Name = "CyFILTDesignControl";
            this.Size = new System.Drawing.Size(975, 485);
            this.channelSplitter.Panel1.ResumeLayout(false);
            this.channelSplitter.Panel1.PerformLayout();
            this.channelSplitter.Panel2.ResumeLayout(false);
            this.channelSplitter.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.channelSplitter)).EndInit();
            this.channelSplitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
