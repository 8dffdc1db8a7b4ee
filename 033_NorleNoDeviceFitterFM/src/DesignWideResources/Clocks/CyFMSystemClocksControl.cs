/*
 * Builds a user control that shows a clocks editor on a single "High Frequency Clocks" tab page.
 * The constructor first runs the designer layout, then creates a CyFMSysClksControl and
 * initializes it with the model clone and resource editor manager. It docks that control into the
 * page's scrolling panel and exposes it through ClocksControl, so a hosting dialog can enable or
 * disable it.
 */
using System.Windows.Forms;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using ActiproSoftware.Drawing;
using ActiproSoftware.UIStudio.TabStrip;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyFMSystemClocksControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private CyTabStrip cyTabStrip1;
        private TabStripPage tabStripPage1;
        private Panel panel1;

		public CyFMSystemClocksControl(CyFmClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            // This call must come first because it creates panel1, which the clocks control is
            // added to below.
            InitializeComponent();
            CyFMSysClksControl clocksControl = new CyFMSysClksControl();
            clocksControl.Initialize(modelClone, dwrMgr);
            this.ClocksControl = clocksControl;
            this.ClocksControl.BackColor = System.Drawing.Color.White;
            this.ClocksControl.Dock = DockStyle.Fill;
            this.ClocksControl.Location = new System.Drawing.Point(0, 0);
            this.panel1.Controls.Add(this.ClocksControl);
        }

        /// <summary>
        /// Set once in the constructor; callers can read it but not replace it.
        /// </summary>
        public CySysClksControlBase ClocksControl { get; private set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            VisualStudio2005DocumentWindowTabStripRenderer renderer = new VisualStudio2005DocumentWindowTabStripRenderer();
            MultiColorLinearGradient hotFill = new MultiColorLinearGradient();
            MultiColorLinearGradient hotPressedFill = new MultiColorLinearGradient();
            this.cyTabStrip1 = new CyTabStrip();
            this.tabStripPage1 = new TabStripPage();
            this.panel1 = new Panel();
            ((System.ComponentModel.ISupportInitialize)(this.cyTabStrip1)).BeginInit();
            this.cyTabStrip1.SuspendLayout();
            this.tabStripPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cyTabStrip1
            // 
            this.cyTabStrip1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.cyTabStrip1.Controls.Add(this.tabStripPage1);
            this.cyTabStrip1.Location = new System.Drawing.Point(0, 0);
            this.cyTabStrip1.Name = "cyTabStrip1";
            this.cyTabStrip1.PageValidationEnabled = true;
            hotFill.Angle = 90F;
            hotFill.EndColor = System.Drawing.Color.FromArgb(193, 224, 255);
            hotFill.IntermediateColors = new LinearGradientColorPosition[] {
                new LinearGradientColorPosition(System.Drawing.Color.FromArgb(193, 224, 255), 0.5F)};
            hotFill.StartColor = System.Drawing.Color.FromArgb(193, 224, 255);
            renderer.TabStripButtonHotBackgroundFill = hotFill;
            hotPressedFill.Angle = 90F;
            hotPressedFill.EndColor = System.Drawing.Color.FromArgb(163, 209, 255);
            hotPressedFill.IntermediateColors = new LinearGradientColorPosition[] {
                new LinearGradientColorPosition(System.Drawing.Color.FromArgb(163, 209, 255), 0.5F)};
            hotPressedFill.StartColor = System.Drawing.Color.FromArgb(163, 209, 255);
            renderer.TabStripButtonHotPressedBackgroundFill = hotPressedFill;
            this.cyTabStrip1.Renderer = renderer;
            this.cyTabStrip1.SingleTabVisible = false;
            this.cyTabStrip1.Size = new System.Drawing.Size(758, 489);
            this.cyTabStrip1.TabIndex = 5;
            this.cyTabStrip1.TabOverflowStyle = TabStripTabOverflowStyle.ScrollButtons;
            this.cyTabStrip1.Text = "cyTabStrip1";
            // 
            // tabStripPage1
            // 
            this.tabStripPage1.Anchor = AnchorStyles.None;
            this.tabStripPage1.Controls.Add(this.panel1);
            this.tabStripPage1.Key = "TabStripPage";
            this.tabStripPage1.Location = new System.Drawing.Point(0, 0);
            this.tabStripPage1.Name = "tabStripPage1";
            this.tabStripPage1.Size = new System.Drawing.Size(758, 489);
            this.tabStripPage1.TabIndex = 0;
            this.tabStripPage1.Text = "High Frequency Clocks";
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = BorderStyle.Fixed3D;
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(758, 489);
            this.panel1.TabIndex = 3;
            // 
            // CyFMSystemClocksControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.cyTabStrip1);
            this.Name = "CyFMSystemClocksControl";
            this.Size = new System.Drawing.Size(758, 489);
            ((System.ComponentModel.ISupportInitialize)(this.cyTabStrip1)).EndInit();
            this.cyTabStrip1.ResumeLayout(false);
            this.tabStripPage1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
