/*
 * Lays out the host panel. The fast divider editor sits at x=417 on top, peri below it at y=96,
 * and slow at x=611. All three are 154×87. AutoScroll lets the panel scroll when the stacked HF
 * editors outgrow it.
 */
using System.Windows.Forms;
using System.Drawing;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
	partial class CyMxS40HfCpuClkControl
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
            this.m_slowControl = new CyMxS40SlowClkControl();
            this.m_periControl = new CyMxS40PeriClkControl();
            this.m_fastControl = new CyMxS40FastClkControl();
            this.SuspendLayout();
            // 
            // m_slowControl
            // 
            this.m_slowControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(213)))), ((int)(((byte)(87)))));
            this.m_slowControl.ClockEnabled = true;
            this.m_slowControl.DrawBackgroundGradient = true;
            this.m_slowControl.Location = new System.Drawing.Point(611, 96);
            this.m_slowControl.Name = "m_slowControl";
            this.m_slowControl.Size = new System.Drawing.Size(154, 87);
            this.m_slowControl.SpanTitle = false;
            this.m_slowControl.TabIndex = 25;
            // 
            // m_periControl
            // 
            this.m_periControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(213)))), ((int)(((byte)(87)))));
            this.m_periControl.ClockEnabled = true;
            this.m_periControl.DrawBackgroundGradient = true;
            this.m_periControl.Location = new System.Drawing.Point(417, 96);
            this.m_periControl.Name = "m_periControl";
            this.m_periControl.Size = new System.Drawing.Size(154, 87);
            this.m_periControl.SpanTitle = false;
            this.m_periControl.TabIndex = 22;
            // 
            // m_fastControl
            // 
            this.m_fastControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(213)))), ((int)(((byte)(87)))));
            this.m_fastControl.ClockEnabled = true;
            this.m_fastControl.DrawBackgroundGradient = true;
            this.m_fastControl.Location = new System.Drawing.Point(417, 3);
            this.m_fastControl.Name = "m_fastControl";
            this.m_fastControl.Size = new System.Drawing.Size(154, 87);
            this.m_fastControl.SpanTitle = false;
            this.m_fastControl.TabIndex = 21;
            // 
            // CyMxS40HfCpuClkControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_slowControl);
            this.Controls.Add(this.m_periControl);
            this.Controls.Add(this.m_fastControl);
            this.Name = "CyMxS40HfCpuClkControl";
            this.Size = new System.Drawing.Size(802, 545);
            this.ResumeLayout(false);

        }
        #endregion

        private CyMxS40FastClkControl m_fastControl;
        private CyMxS40PeriClkControl m_periControl;
        private CyMxS40SlowClkControl m_slowControl;
    }
}
