/*
 * Builds the four-tab body of the system clocks dialog. The constructor creates the source,
 * FLL/PLL, high-frequency and miscellaneous clock controls. It initializes each one on the same
 * model clone and resource manager, gives them a shared look and places each in the panel of its
 * own tab. It then opens the tab that holds the requested clock. The four properties let the
 * hosting dialog enable and size these controls after construction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using ActiproSoftware.UIStudio.TabStrip;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40SystemClocksControl : UserControl
    {
        public CyMxS40SystemClocksControl(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr, string clkId)
        {
            InitializeComponent();

            // Unlike the other three, the source control gets no reference to this container.
            CyMxS40SourceClksControl sourceClks = new CyMxS40SourceClksControl();
            sourceClks.Initialize(modelClone, dwrMgr);
            SetCommonProperties(sourceClks);
            SourceClksControl = sourceClks;

            CyMxS40MuxesFllPllsControl muxesFllPll = new CyMxS40MuxesFllPllsControl(this);
            muxesFllPll.Initialize(modelClone, dwrMgr);
            SetCommonProperties(muxesFllPll);
            MuxesControl = muxesFllPll;

            CyMxS40HfCpuClkControl hfClks = new CyMxS40HfCpuClkControl(this);
            hfClks.Initialize(modelClone, dwrMgr);
            SetCommonProperties(hfClks);
            HFClksControl = hfClks;

            CyMxS40MiscClksControl miscClks = new CyMxS40MiscClksControl(this);
            miscClks.Initialize(modelClone, dwrMgr);
            SetCommonProperties(miscClks);
            MiscClksControl = miscClks;

            panel1.Controls.Add(SourceClksControl);
            panel2.Controls.Add(MuxesControl);
            panel3.Controls.Add(HFClksControl);
            panel4.Controls.Add(MiscClksControl);

            SetTabIndex(clkId);
        }

        /// <summary>
        /// White background, docked to fill its host panel.
        /// </summary>
        private static void SetCommonProperties(CySysClksControlBase sysclkControl)
        {
            sysclkControl.BackColor = Color.White;
            sysclkControl.Dock = DockStyle.Fill;
            sysclkControl.Location = new Point(0, 0);
        }

        /// <summary>
        /// Branches are tested in order, and the first match wins. Path-mux ids, PLL ids and one
        /// extra id open tab 1 (FLL/PLL). High-frequency ids and three more open tab 2, and five
        /// ids open tab 3 (Miscellaneous). Any other value, including an empty id, falls through to
        /// tab 0 (Source Clocks).
        /// </summary>
        private void SetTabIndex(string clkId)
        {
            if (Array.IndexOf(CyMxS40ClockInfoPathMux.GUIDS, clkId) > -1 ||
                "343F3593-1AA2-4B14-BFF9-C9A56BDE27C9" == clkId ||
                Array.IndexOf(CyMxS40ClockInfoPLL.GUIDS, clkId) > -1) {
                cyTabStrip1.SelectedIndex = 1;
            } else if (Array.IndexOf(CyMxS40ClockInfoHFCLK.GUIDS, clkId) > -1 ||
                       "6EACA723-B6E0-41AC-AE21-41E3ED0E6CA7" == clkId ||
                       "2FB4EC85-8328-4C5A-9ED9-8B63060178EB" == clkId ||
                       "BAE5EB24-1ECF-44AC-90E5-F6AE7E694F04" == clkId) {
                cyTabStrip1.SelectedIndex = 2;
            } else if ("1BBDCBF8-BEDC-475F-91D6-B7000D3ACFC0" == clkId ||
                        "9409D4F0-F30E-4F72-8632-37B364B69CCA" == clkId ||
                        "C6FE41CF-98FF-4698-8F2D-2E52D350A99C" == clkId ||
                        "14CA2D02-47B3-450D-8582-9F89752FD19F" == clkId ||
                        "43B2A111-B593-448F-A298-491D36F976AF" == clkId) {
                cyTabStrip1.SelectedIndex = 3;
            } else {
                cyTabStrip1.SelectedIndex = 0;
            }
        }

        #region Properties
        /// <summary>
        /// Each property is set once in the constructor and never reassigned in this class.
        /// </summary>
        public CyMxS40SourceClksControl SourceClksControl { get; private set; }
        public CyMxS40MuxesFllPllsControl MuxesControl { get; private set; }
        public CyMxS40HfCpuClkControl HFClksControl { get; private set; }
        public CyMxS40MiscClksControl MiscClksControl { get; private set; }
        #endregion        

        #region component stuff
        /// <summary>
        /// Disposes the designer container, then lets the base class dispose child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;

        private CyTabStrip cyTabStrip1;
		private TabStripPage tabStripPage1;
		private Panel panel1;
		private TabStripPage tabStripPage2;
		private Panel panel2;
        private TabStripPage tabStripPage3;
        private Panel panel3;
        private TabStripPage tabStripPage4;
        private Panel panel4;

        /// <summary>
        /// Four tab pages, each with one docked, scrolling panel. The constructor later adds a
        /// clock control to each panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.cyTabStrip1 = new NorleNo.Common.Base.Controls.CyTabStrip();
            this.tabStripPage1 = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
            this.panel1 = new Panel();
            this.tabStripPage2 = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
            this.panel2 = new Panel();
            this.tabStripPage3 = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
            this.panel3 = new Panel();
            this.tabStripPage4 = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
            this.panel4 = new Panel();
            ((System.ComponentModel.ISupportInitialize)(this.cyTabStrip1)).BeginInit();
            this.cyTabStrip1.SuspendLayout();
            this.tabStripPage1.SuspendLayout();
            this.tabStripPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cyTabStrip1
            // 
            this.cyTabStrip1.Controls.Add(this.tabStripPage1);
            this.cyTabStrip1.Controls.Add(this.tabStripPage2);
            this.cyTabStrip1.Controls.Add(this.tabStripPage3);
            this.cyTabStrip1.Controls.Add(this.tabStripPage4);
            this.cyTabStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cyTabStrip1.Location = new System.Drawing.Point(0, 0);
            this.cyTabStrip1.Name = "cyTabStrip1";
            this.cyTabStrip1.PageValidationEnabled = true;
            this.cyTabStrip1.Renderer = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
            this.cyTabStrip1.Size = new System.Drawing.Size(782, 509);
            this.cyTabStrip1.TabIndex = 0;
            this.cyTabStrip1.TabOverflowStyle = ActiproSoftware.UIStudio.TabStrip.TabStripTabOverflowStyle.Menu;
            this.cyTabStrip1.Text = "cyTabStrip1";
            // 
            // tabStripPage1
            // 
            this.tabStripPage1.Anchor = AnchorStyles.None;
            this.tabStripPage1.Controls.Add(this.panel1);
            this.tabStripPage1.Key = "TabStripPage";
            this.tabStripPage1.Location = new Point(1, 22);
            this.tabStripPage1.Name = "tabStripPage1";
            this.tabStripPage1.Size = new Size(782, 487);
            this.tabStripPage1.TabIndex = 1;
            this.tabStripPage1.Text = "Source Clocks";
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(782, 487);
            this.panel1.TabIndex = 5;
            // 
            // tabStripPage2
            // 
            this.tabStripPage2.Anchor = AnchorStyles.None;
            this.tabStripPage2.Controls.Add(this.panel2);
            this.tabStripPage2.Key = "TabStripPage";
            this.tabStripPage2.Location = new Point(1, 22);
            this.tabStripPage2.Name = "tabStripPage2";
            this.tabStripPage2.Size = new Size(782, 487);
            this.tabStripPage2.TabIndex = 2;
            this.tabStripPage2.Text = "FLL/PLL";
            // 
            // panel2
            // 
            this.panel2.AutoScroll = true;
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(782, 487);
            this.panel2.TabIndex = 6;
            // 
            // tabStripPage3
            // 
            this.tabStripPage3.Anchor = AnchorStyles.None;
            this.tabStripPage3.Controls.Add(this.panel3);
            this.tabStripPage3.Key = "TabStripPage";
            this.tabStripPage3.Location = new Point(1, 22);
            this.tabStripPage3.Name = "tabStripPage3";
            this.tabStripPage3.Size = new Size(782, 487);
            this.tabStripPage3.TabIndex = 3;
            this.tabStripPage3.Text = "High Frequency Clocks";
            // 
            // panel3
            // 
            this.panel3.AutoScroll = true;
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(782, 487);
            this.panel3.TabIndex = 7;
            // 
            // tabStripPage4
            // 
            this.tabStripPage4.Anchor = AnchorStyles.None;
            this.tabStripPage4.Controls.Add(this.panel4);
            this.tabStripPage4.Key = "TabStripPage";
            this.tabStripPage4.Location = new Point(1, 22);
            this.tabStripPage4.Name = "tabStripPage4";
            this.tabStripPage4.Size = new Size(782, 487);
            this.tabStripPage4.TabIndex = 4;
            this.tabStripPage4.Text = "Miscellaneous Clocks";
            // 
            // panel4
            // 
            this.panel4.AutoScroll = true;
            this.panel4.BackColor = System.Drawing.Color.White;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(782, 487);
            this.panel4.TabIndex = 8;
            
            // 
            // CyMxS40SystemClocksControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cyTabStrip1);
            this.Name = "CyMxS40SystemClocksControl";
            this.Size = new System.Drawing.Size(782, 509);
            ((System.ComponentModel.ISupportInitialize)(this.cyTabStrip1)).EndInit();
            this.cyTabStrip1.ResumeLayout(false);
            this.tabStripPage1.ResumeLayout(false);
            this.tabStripPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
