using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
	partial class CyMxS40SourceClksControl
	{
		private System.ComponentModel.IContainer components = null;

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

		private void InitializeComponent()
		{
			this.m_piloControl = new CyMxS40PILOControl();
			this.m_wcoControl = new CyMxS40WcoControl();
			this.m_iloControl = new CyMxS40ILOControl();
			this.m_extclkControl = new CyMxS40ExtClkControl();
			this.m_ecoControl = new CyMxS40EcoControl();
			this.m_digSigControl = new CyMxS40DigitalSignalControl();
			this.m_altlfControl = new CyAltLFControl();
			this.m_althfControl = new CyAltHFControl();
			this.m_imoControl = new CyMxS40IMOControl();
			this.SuspendLayout();
			// 
			// m_piloControl
			// 
			this.m_piloControl.BackColor = System.Drawing.Color.FromArgb(157, 204, 88);
			this.m_piloControl.ClockEnabled = true;
			this.m_piloControl.DrawBackgroundGradient = true;
			this.m_piloControl.Location = new System.Drawing.Point(476, 92);
			this.m_piloControl.Name = "m_piloControl";
			this.m_piloControl.Size = new System.Drawing.Size(195, 60);
			this.m_piloControl.SpanTitle = false;
			this.m_piloControl.TabIndex = 6;
			// 
			// m_wcoControl
			// 
			this.m_wcoControl.BackColor = System.Drawing.Color.CadetBlue;
			this.m_wcoControl.ClockEnabled = true;
			this.m_wcoControl.DrawBackgroundGradient = true;
			this.m_wcoControl.Location = new System.Drawing.Point(476, 158);
			this.m_wcoControl.Name = "m_wcoControl";
			this.m_wcoControl.Size = new System.Drawing.Size(195, 118);
			this.m_wcoControl.SpanTitle = false;
			this.m_wcoControl.TabIndex = 7;
			// 
			// m_iloControl
			// 
			this.m_iloControl.BackColor = System.Drawing.Color.FromArgb(157, 204, 88);
			this.m_iloControl.ClockEnabled = true;
			this.m_iloControl.DrawBackgroundGradient = true;
			this.m_iloControl.Location = new System.Drawing.Point(476, 3);
			this.m_iloControl.Name = "m_iloControl";
			this.m_iloControl.Size = new System.Drawing.Size(195, 83);
			this.m_iloControl.SpanTitle = false;
			this.m_iloControl.TabIndex = 5;
			// 
			// m_extclkControl
			// 
			this.m_extclkControl.AccuracyUnit = CyUnit.Percent;
			this.m_extclkControl.BackColor = System.Drawing.Color.FromArgb(206, 217, 163);
			this.m_extclkControl.ClockEnabled = true;
			this.m_extclkControl.DrawBackgroundGradient = true;
			this.m_extclkControl.Location = new System.Drawing.Point(242, 233);
			this.m_extclkControl.Name = "m_extclkControl";
			this.m_extclkControl.Size = new System.Drawing.Size(195, 135);
			this.m_extclkControl.SpanTitle = false;
			this.m_extclkControl.TabIndex = 3;
			// 
			// m_ecoControl
			// 
			this.m_ecoControl.BackColor = System.Drawing.Color.CadetBlue;
			this.m_ecoControl.ClockEnabled = true;
			this.m_ecoControl.DrawBackgroundGradient = true;
			this.m_ecoControl.Location = new System.Drawing.Point(242, 92);
			this.m_ecoControl.Name = "m_ecoControl";
			this.m_ecoControl.Size = new System.Drawing.Size(195, 135);
			this.m_ecoControl.SpanTitle = false;
			this.m_ecoControl.TabIndex = 2;
			// 
			// m_digSigControl
			// 
			this.m_digSigControl.AutoSize = true;
			this.m_digSigControl.BackColor = System.Drawing.Color.FromArgb(206, 217, 0);
			this.m_digSigControl.ClockEnabled = true;
			this.m_digSigControl.DrawBackgroundGradient = true;
			this.m_digSigControl.Location = new System.Drawing.Point(3, 3);
			this.m_digSigControl.Name = "m_digSigControl";
			this.m_digSigControl.Padding = new System.Windows.Forms.Padding(0, 0, 0, 6);
			this.m_digSigControl.Size = new System.Drawing.Size(201, 37);
			this.m_digSigControl.SpanTitle = false;
			this.m_digSigControl.TabIndex = 0;
			// 
			// m_altlfControl
			// 
			this.m_altlfControl.BackColor = System.Drawing.Color.FromArgb(153, 122, 54);
			this.m_altlfControl.ClockEnabled = true;
			this.m_altlfControl.DrawBackgroundGradient = true;
			this.m_altlfControl.Location = new System.Drawing.Point(476, 282);
			this.m_altlfControl.Name = "m_altlfControl";
			this.m_altlfControl.Size = new System.Drawing.Size(195, 60);
			this.m_altlfControl.SpanTitle = false;
			this.m_altlfControl.TabIndex = 8;
			// 
			// m_althfControl
			// 
			this.m_althfControl.BackColor = System.Drawing.Color.FromArgb(153, 122, 54);
			this.m_althfControl.ClockEnabled = true;
			this.m_althfControl.DrawBackgroundGradient = true;
			this.m_althfControl.Location = new System.Drawing.Point(242, 374);
			this.m_althfControl.Name = "m_althfControl";
			this.m_althfControl.Size = new System.Drawing.Size(195, 135);
			this.m_althfControl.SpanTitle = false;
			this.m_althfControl.TabIndex = 4;
			// 
			// m_imoControl
			// 
			this.m_imoControl.BackColor = System.Drawing.Color.FromArgb(217, 108, 33);
			this.m_imoControl.ClockEnabled = true;
			this.m_imoControl.DrawBackgroundGradient = true;
			this.m_imoControl.Location = new System.Drawing.Point(242, 3);
			this.m_imoControl.Name = "m_imoControl";
			this.m_imoControl.Size = new System.Drawing.Size(195, 83);
			this.m_imoControl.SpanTitle = false;
			this.m_imoControl.TabIndex = 1;
			// 
			// CyMxS40SourceClksControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.m_piloControl);
			this.Controls.Add(this.m_wcoControl);
			this.Controls.Add(this.m_iloControl);
			this.Controls.Add(this.m_extclkControl);
			this.Controls.Add(this.m_ecoControl);
			this.Controls.Add(this.m_digSigControl);
			this.Controls.Add(this.m_altlfControl);
			this.Controls.Add(this.m_althfControl);
			this.Controls.Add(this.m_imoControl);
			this.Name = "CyMxS40SourceClksControl";
			this.Size = new System.Drawing.Size(838, 515);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		internal CyMxS40IMOControl m_imoControl;
		internal CyAltHFControl m_althfControl;
		internal CyAltLFControl m_altlfControl;
		internal CyMxS40DigitalSignalControl m_digSigControl;
		internal CyMxS40EcoControl m_ecoControl;
		internal CyMxS40ExtClkControl m_extclkControl;
		internal CyMxS40ILOControl m_iloControl;
		internal CyMxS40WcoControl m_wcoControl;
		internal CyMxS40PILOControl m_piloControl;
	}
}
