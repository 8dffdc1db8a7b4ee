namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    partial class CyFMSysClksControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_clksoControl = new NorleNo.Device.FitterFM.DesignWideResources.Clocks.CyClksoControl();
            this.m_clkmoControl = new NorleNo.Device.FitterFM.DesignWideResources.Clocks.CyClkmoControl();
            this.m_clklcControl = new NorleNo.Device.FitterFM.DesignWideResources.Clocks.CyClklcControl();
            this.m_clkhcControl = new NorleNo.Device.FitterFM.DesignWideResources.Clocks.CyClkhcControl();
            this.m_apb1Control = new NorleNo.Device.FitterFM.DesignWideResources.Clocks.CyClkApb1Control();
            this.m_apb0Control = new NorleNo.Device.FitterFM.DesignWideResources.Clocks.CyClkApb0Control();
            this.m_masterControl = new NorleNo.Device.FitterFM.DesignWideResources.Clocks.CyClkMasterControl();
            this.m_swdogControl = new NorleNo.Device.FitterFM.DesignWideResources.Clocks.CyClkSwdogControl();
            this.m_frckControl = new NorleNo.Device.FitterFM.DesignWideResources.Clocks.CyFRCKControl();
            this.m_clkpllControl = new NorleNo.Device.FitterFM.DesignWideResources.Clocks.CyClkpllControl();
            this.m_baseControl = new NorleNo.Device.FitterFM.DesignWideResources.Clocks.CyClkBaseControl();
            this.SuspendLayout();
            // 
            // m_clksoControl
            // 
            this.m_clksoControl.BackColor = System.Drawing.Color.CadetBlue;
            this.m_clksoControl.ClockEnabled = true;
            this.m_clksoControl.DrawBackgroundGradient = true;
            this.m_clksoControl.Location = new System.Drawing.Point(220, 3);
            this.m_clksoControl.Name = "m_clksoControl";
            this.m_clksoControl.Size = new System.Drawing.Size(199, 148);
            this.m_clksoControl.SpanTitle = false;
            this.m_clksoControl.TabIndex = 1;
            // 
            // m_clkmoControl
            // 
            this.m_clkmoControl.BackColor = System.Drawing.Color.CadetBlue;
            this.m_clkmoControl.ClockEnabled = true;
            this.m_clkmoControl.DrawBackgroundGradient = true;
            this.m_clkmoControl.Location = new System.Drawing.Point(7, 3);
            this.m_clkmoControl.Name = "m_clkmoControl";
            this.m_clkmoControl.Size = new System.Drawing.Size(199, 148);
            this.m_clkmoControl.SpanTitle = false;
            this.m_clkmoControl.TabIndex = 0;
            // 
            // m_clklcControl
            // 
            this.m_clklcControl.BackColor = System.Drawing.Color.CadetBlue;
            this.m_clklcControl.ClockEnabled = true;
            this.m_clklcControl.DrawBackgroundGradient = true;
            this.m_clklcControl.Location = new System.Drawing.Point(431, 3);
            this.m_clklcControl.Name = "m_clklcControl";
            this.m_clklcControl.Size = new System.Drawing.Size(158, 112);
            this.m_clklcControl.SpanTitle = false;
            this.m_clklcControl.TabIndex = 2;
            // 
            // m_clkhcControl
            // 
            this.m_clkhcControl.BackColor = System.Drawing.Color.CadetBlue;
            this.m_clkhcControl.ClockEnabled = true;
            this.m_clkhcControl.DrawBackgroundGradient = true;
            this.m_clkhcControl.Location = new System.Drawing.Point(603, 3);
            this.m_clkhcControl.Name = "m_clkhcControl";
            this.m_clkhcControl.Size = new System.Drawing.Size(147, 112);
            this.m_clkhcControl.SpanTitle = false;
            this.m_clkhcControl.TabIndex = 3;
            // 
            // m_apb1Control
            // 
            this.m_apb1Control.BackColor = System.Drawing.Color.Orange;
            this.m_apb1Control.ClockEnabled = true;
            this.m_apb1Control.DrawBackgroundGradient = true;
            this.m_apb1Control.Location = new System.Drawing.Point(263, 374);
            this.m_apb1Control.Name = "m_apb1Control";
            this.m_apb1Control.Size = new System.Drawing.Size(125, 74);
            this.m_apb1Control.SpanTitle = false;
            this.m_apb1Control.TabIndex = 8;
            // 
            // m_apb0Control
            // 
            this.m_apb0Control.BackColor = System.Drawing.Color.Orange;
            this.m_apb0Control.ClockEnabled = true;
            this.m_apb0Control.DrawBackgroundGradient = true;
            this.m_apb0Control.Location = new System.Drawing.Point(411, 374);
            this.m_apb0Control.Name = "m_apb0Control";
            this.m_apb0Control.Size = new System.Drawing.Size(125, 74);
            this.m_apb0Control.SpanTitle = false;
            this.m_apb0Control.TabIndex = 9;
            // 
            // m_masterControl
            // 
            this.m_masterControl.BackColor = System.Drawing.Color.MediumPurple;
            this.m_masterControl.ClockEnabled = true;
            this.m_masterControl.DrawBackgroundGradient = true;
            this.m_masterControl.Location = new System.Drawing.Point(300, 199);
            this.m_masterControl.Name = "m_masterControl";
            this.m_masterControl.Size = new System.Drawing.Size(193, 73);
            this.m_masterControl.SpanTitle = false;
            this.m_masterControl.TabIndex = 5;
            // 
            // m_swdogControl
            // 
            this.m_swdogControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(204)))), ((int)(((byte)(88)))));
            this.m_swdogControl.ClockEnabled = true;
            this.m_swdogControl.DrawBackgroundGradient = true;
            this.m_swdogControl.Location = new System.Drawing.Point(565, 374);
            this.m_swdogControl.Name = "m_swdogControl";
            this.m_swdogControl.Size = new System.Drawing.Size(125, 74);
            this.m_swdogControl.SpanTitle = false;
            this.m_swdogControl.TabIndex = 10;
            // 
            // m_frckControl
            // 
            this.m_frckControl.AccuracyUnit = NorleNo.Device.FitLib.DesignWideResources.Clocks.CyUnit.Percentage;
            this.m_frckControl.BackColor = System.Drawing.Color.CornflowerBlue;
            this.m_frckControl.ClockEnabled = true;
            this.m_frckControl.DrawBackgroundGradient = true;
            this.m_frckControl.Location = new System.Drawing.Point(565, 199);
            this.m_frckControl.Name = "m_frckControl";
            this.m_frckControl.Size = new System.Drawing.Size(185, 155);
            this.m_frckControl.SpanTitle = false;
            this.m_frckControl.TabIndex = 6;
            // 
            // m_clkpllControl
            // 
            this.m_clkpllControl.BackColor = System.Drawing.Color.CadetBlue;
            this.m_clkpllControl.ClockEnabled = true;
            this.m_clkpllControl.DrawBackgroundGradient = true;
            this.m_clkpllControl.Location = new System.Drawing.Point(7, 199);
            this.m_clkpllControl.Name = "m_clkpllControl";
            this.m_clkpllControl.Size = new System.Drawing.Size(239, 212);
            this.m_clkpllControl.SpanTitle = false;
            this.m_clkpllControl.TabIndex = 4;
            // 
            // m_baseControl
            // 
            this.m_baseControl.BackColor = System.Drawing.Color.Orange;
            this.m_baseControl.ClockEnabled = true;
            this.m_baseControl.DrawBackgroundGradient = true;
            this.m_baseControl.Location = new System.Drawing.Point(300, 286);
            this.m_baseControl.Name = "m_baseControl";
            this.m_baseControl.Size = new System.Drawing.Size(193, 73);
            this.m_baseControl.SpanTitle = false;
            this.m_baseControl.TabIndex = 7;
            // 
            // CyFMSysClksControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_clksoControl);
            this.Controls.Add(this.m_clkmoControl);
            this.Controls.Add(this.m_clklcControl);
            this.Controls.Add(this.m_clkhcControl);
            this.Controls.Add(this.m_apb1Control);
            this.Controls.Add(this.m_apb0Control);
            this.Controls.Add(this.m_masterControl);
            this.Controls.Add(this.m_swdogControl);
            this.Controls.Add(this.m_frckControl);
            this.Controls.Add(this.m_clkpllControl);
            this.Controls.Add(this.m_baseControl);
            this.MinimumSize = new System.Drawing.Size(758, 467);
            this.Name = "CyFMSysClksControl";
            this.Size = new System.Drawing.Size(758, 467);
            this.ResumeLayout(false);

        }

        #endregion

        private CyClklcControl m_clklcControl;

        private CyClkhcControl m_clkhcControl;

        private CyClkApb0Control m_apb0Control;

        private CyClkApb1Control m_apb1Control;

        private CyClkMasterControl m_masterControl;

        private CyClkSwdogControl m_swdogControl;
        
        private CyFRCKControl m_frckControl;

        private CyClkmoControl m_clkmoControl;

        private CyClksoControl m_clksoControl;

        private CyClkpllControl m_clkpllControl;

        private CyClkBaseControl m_baseControl;
    }
}
