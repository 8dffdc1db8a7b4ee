/*
 * Builds the editor for system clocks. CyM0S8SystemClocksEditor is a dialog that receives a clock
 * model, a resource editor manager, a lock flag and a clock ID. It hands all but the lock flag to
 * CyM0S8SystemClocksControl, which chooses SRSS-Lite or full SRSS high- and low-frequency
 * sub-controls from the model and places them on two tabs. The dialog then enables or disables
 * those sub-controls from the lock flag. CyMuxControl forwards mux selections to the same model
 * type, and CyECOConfigDialog checks the entered ECO parameters through a static validator.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;


using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;

using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    /// <summary>
    /// Two-tab container: the first tab holds the high-frequency clock panel and the second holds
    /// the low-frequency one.
    /// </summary>
    internal class CyM0S8SystemClocksControl : UserControl
    {
        #region Constructor
        public CyM0S8SystemClocksControl(CyM0S8ClockModel modelClone, ICyResourceEditorMgr dwrMgr, string clkId)
        {
            // Must run first, because panel1, panel2 and cyTabStrip1 are created here and are used
            // below.
            InitializeComponent();

            // Both branches call Initialize on each sub-control with the same model and manager,
            // so both tabs edit the same model; only the concrete control types differ.
            if (modelClone.IsSRSSLite)
            {
                CyM0S8SrssLiteHFSysClksControl hfControl = new CyM0S8SrssLiteHFSysClksControl();
                CyM0S8SrssLiteLFSysClksControl lfControl = new CyM0S8SrssLiteLFSysClksControl();
                hfControl.Initialize(modelClone, dwrMgr);
                lfControl.Initialize(modelClone, dwrMgr);

                HFClocksControl = hfControl;
                LFClocksControl = lfControl;
            }
            else
            {
                CyM0S8SrssHFSysClksControl hfControl = new CyM0S8SrssHFSysClksControl();
                CyM0S8SrssLFSysClksControl lfControl = new CyM0S8SrssLFSysClksControl();
                hfControl.Initialize(modelClone, dwrMgr);
                lfControl.Initialize(modelClone, dwrMgr);

                HFClocksControl = hfControl;
                LFClocksControl = lfControl;
            }

            // Each sub-control fills its auto-scrolling panel, so a sub-control wider than the tab
            // can be scrolled.
            HFClocksControl.BackColor = System.Drawing.Color.White;
            HFClocksControl.Dock = DockStyle.Fill;
            HFClocksControl.Location = new System.Drawing.Point(0, 0);
            panel1.Controls.Add(HFClocksControl);
            
            LFClocksControl.BackColor = System.Drawing.Color.White;
            LFClocksControl.Dock = DockStyle.Fill;
            LFClocksControl.Location = new System.Drawing.Point(0, 0);
            panel2.Controls.Add(LFClocksControl);

            // The comparison is an exact, case-sensitive string match against ten fixed IDs. A
            // match opens the dialog on the Low Frequency Clocks tab (index 1); any other value,
            // including an empty string, opens the High Frequency Clocks tab (index 0).
            if ("9A908CA6-5BB3-4db0-B098-959E5D90882B" == clkId || "D231CDB6-1E83-48bf-9FBA-0584D07512BE" == clkId || "238B4C77-851C-44d4-8040-C396F09E3440" == clkId || "A988FB7B-1255-4A40-B5F5-04A4C5EA66AE" == clkId || "94835B23-A1C6-4386-9A1F-A6C9073F9668" == clkId || "0C5A9DA2-ABCF-49C5-BDF2-461FB7FBA6E1" == clkId || "D09AF12C-2C44-4974-99B3-662843C5DC35" == clkId || "002F1065-3E80-4855-857A-F0028A50C622" == clkId || "6237B83A-0D23-454D-B9E0-FDDE55BDD181" == clkId || "6FEFBF8B-CD68-4A03-9B3B-AF12F4DEFE3F" == clkId)
            {
                cyTabStrip1.SelectedIndex = 1;
            }
            else
            {
                cyTabStrip1.SelectedIndex = 0;
            }
        }//CyM0S8SystemClocksControl
        #endregion

        #region Properties
        /// <summary>
        /// Set only in the constructor and never null afterwards, so the hosting dialog can enable
        /// or disable it directly.
        /// </summary>
        public CySysClksControlBase HFClocksControl { get; private set; }

        public CySysClksControlBase LFClocksControl { get; private set; }
        #endregion

        #region Protected Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Each tab page contains one docked panel. The sub-controls are added to these panels
        /// after this method returns.
        /// </summary>
        private void InitializeComponent()
        {
            this.cyTabStrip1 = new CyTabStrip();
            this.tabStripPage1 = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabStripPage2 = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
            this.panel2 = new System.Windows.Forms.Panel();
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
            this.cyTabStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cyTabStrip1.Location = new System.Drawing.Point(0, 0);
            this.cyTabStrip1.Name = "cyTabStrip1";
            this.cyTabStrip1.PageValidationEnabled = true;
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer visualStudio2005DocumentWindowTabStripRenderer2 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient3 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient4 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            multiColorLinearGradient3.Angle = 90F;
            multiColorLinearGradient3.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            multiColorLinearGradient3.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
            new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255))))), 0.5F)};
            multiColorLinearGradient3.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            visualStudio2005DocumentWindowTabStripRenderer2.TabStripButtonHotBackgroundFill = multiColorLinearGradient3;
            multiColorLinearGradient4.Angle = 90F;
            multiColorLinearGradient4.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255)))));
            multiColorLinearGradient4.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
            new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255))))), 0.5F)};
            multiColorLinearGradient4.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255)))));
            visualStudio2005DocumentWindowTabStripRenderer2.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient4;
            #pragma warning disable 618
            this.cyTabStrip1.Renderer = visualStudio2005DocumentWindowTabStripRenderer2;
            #pragma warning restore 618
            this.cyTabStrip1.Size = new System.Drawing.Size(782, 509);
            this.cyTabStrip1.TabIndex = 5;
            this.cyTabStrip1.TabOverflowStyle = ActiproSoftware.UIStudio.TabStrip.TabStripTabOverflowStyle.ScrollButtons;
            this.cyTabStrip1.Text = "cyTabStrip1";
            // 
            // tabStripPage1
            // 
            this.tabStripPage1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tabStripPage1.Controls.Add(this.panel1);
            this.tabStripPage1.Key = "TabStripPage";
            this.tabStripPage1.Location = new System.Drawing.Point(0, 22);
            this.tabStripPage1.Name = "tabStripPage1";
            this.tabStripPage1.Size = new System.Drawing.Size(782, 487);
            this.tabStripPage1.TabIndex = 0;
            this.tabStripPage1.Text = "High Frequency Clocks";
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
            this.panel1.TabIndex = 3;
            // 
            // tabStripPage2
            // 
            this.tabStripPage2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tabStripPage2.Controls.Add(this.panel2);
            this.tabStripPage2.Key = "TabStripPage";
            this.tabStripPage2.Location = new System.Drawing.Point(0, 22);
            this.tabStripPage2.Name = "tabStripPage2";
            this.tabStripPage2.Size = new System.Drawing.Size(782, 487);
            this.tabStripPage2.TabIndex = 1;
            this.tabStripPage2.Text = "Low Frequency Clocks";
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
            this.panel2.TabIndex = 4;
            // 
            // CyM0S8SystemClocksControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cyTabStrip1);
            this.Name = "CyM0S8SystemClocksControl";
            this.Size = new System.Drawing.Size(782, 509);
            ((System.ComponentModel.ISupportInitialize)(this.cyTabStrip1)).EndInit();
            this.cyTabStrip1.ResumeLayout(false);
            this.tabStripPage1.ResumeLayout(false);
            this.tabStripPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Members
        private System.ComponentModel.IContainer components;
        #endregion
        private CyTabStrip cyTabStrip1;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage tabStripPage1;
        private Panel panel1;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage tabStripPage2;
        private Panel panel2;
    }//CyM0S8SystemClocksControl

    //-------------------------------------------------------------------------        
    #region CyM0S8SystemClocksEditor Dialog
    //-------------------------------------------------------------------------        
    internal class CyM0S8SystemClocksEditor : CyBigDialog
    {
        #region Members
        /// <summary>
        /// Kept from the constructor arguments; the sub-controls receive the same instances.
        /// </summary>
        private CyM0S8ClockModel m_modelClone;
        private NorleNo.Common.Db.DeviceDb.Catalog.ICyResourceEditorMgr m_dwrMgr;
        #endregion

        #region Constructors and Cleanup
        /// <summary>
        /// Chains to the main constructor with null model and manager, an unlocked state and an
        /// empty clock ID.
        /// </summary>
        private CyM0S8SystemClocksEditor()
            : this(null, null, false, string.Empty)
        {
        }//CyM0S8SystemClocksEditor

        /// <summary>
        /// The base class receives a help topic path. When locked is true, the title gains a
        /// read-only marker.
        /// </summary>
        public CyM0S8SystemClocksEditor(CyM0S8ClockModel modelClone, ICyResourceEditorMgr dwrMgr, bool locked, string clkId)
            : base("GDE/Built-in_Clock_Editor.htm")
        {
            InitializeComponent();
            if(locked)
            {
                this.Text = "Configure System Clocks [Read Only]";
            }

            m_modelClone = modelClone;
            m_dwrMgr = dwrMgr;

            // The control fills m_pnlHost, which is anchored on all sides above the OK and Cancel
            // buttons.
            CyM0S8SystemClocksControl sysClk = new CyM0S8SystemClocksControl(modelClone, dwrMgr, clkId);
            sysClk.Parent = m_pnlHost;
            sysClk.Dock = DockStyle.Fill;

            // Only the two sub-controls are disabled, and the tab strip stays enabled. A locked
            // user can still switch tabs to view settings but cannot edit them.
            sysClk.HFClocksControl.Enabled = !locked;
            sysClk.LFClocksControl.Enabled = !locked; 
        }//CyM0S8SystemClocksEditor

        private void PerformDispose()
        {
        }//PerformDispose

        /// <summary>
        /// PerformDispose runs before the designer components are released, and only when disposing
        /// is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                PerformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }//Dispose	
        #endregion

        #region InitializeComponent
        /// <summary>
        /// The host panel is 782×509, the same size as the system clocks control. The buttons sit
        /// in the 46-pixel strip below it and stay anchored bottom-right when the dialog is
        /// resized.
        /// </summary>
        private void InitializeComponent()
        {
            this.cyCancelButton2 = new CyCancelButton();
            this.cyOkButton2 = new CyOkButton();
            this.m_pnlHost = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // cancelButton2
            // 
            this.cyCancelButton2.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cyCancelButton2.AutoSize = true;
            this.cyCancelButton2.CausesValidation = false;
            this.cyCancelButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cyCancelButton2.FlatStyle = FlatStyle.System;
            this.cyCancelButton2.Location = new System.Drawing.Point(670, 515);
            this.cyCancelButton2.Name = "cyCancelButton2";
            this.cyCancelButton2.Size = new System.Drawing.Size(100, 28);
            this.cyCancelButton2.TabIndex = 22;
            this.cyCancelButton2.Text = "Cancel";
            this.cyCancelButton2.UseVisualStyleBackColor = true;
            // 
            // okButton2
            // 
            this.cyOkButton2.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cyOkButton2.AutoSize = true;
            this.cyOkButton2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cyOkButton2.FlatStyle = FlatStyle.System;
            this.cyOkButton2.Location = new System.Drawing.Point(564, 515);
            this.cyOkButton2.Name = "cyOkButton2";
            this.cyOkButton2.Size = new System.Drawing.Size(100, 28);
            this.cyOkButton2.TabIndex = 20;
            this.cyOkButton2.Text = "OK";
            this.cyOkButton2.UseVisualStyleBackColor = true;
            // 
            // m_pnlHost
            // 
            this.m_pnlHost.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right)));
            this.m_pnlHost.Location = new System.Drawing.Point(0, 0);
            this.m_pnlHost.Name = "m_pnlHost";
            this.m_pnlHost.Size = new System.Drawing.Size(782, 509);
            this.m_pnlHost.TabIndex = 24;
            // 
            // CyM0S8SystemClocksEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(782, 555);
            this.Controls.Add(this.m_pnlHost);
            this.Controls.Add(this.cyOkButton2);
            this.Controls.Add(this.cyCancelButton2);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "CyM0S8SystemClocksEditor";
            this.Text = "Configure System Clocks";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Members
        private System.ComponentModel.IContainer components;
        private CyCancelButton cyCancelButton2;
        private CyOkButton cyOkButton2;
        private Panel m_pnlHost;
        #endregion
    }//CyM0S8SystemClocksEditor
    #endregion

    //-------------------------------------------------------------------------        
    #region CyMuxControl
    //-------------------------------------------------------------------------        
    /// <summary>
    /// Summary description for CyMuxControl.
    /// </summary>
    internal class CyMuxControl : CyHobtoMuxControl
    {
        #region Protected Methods
        /// <summary>
        /// The cast requires Model to be a CyM0S8ClockModel; any other model type throws
        /// InvalidCastException here.
        /// </summary>
        protected override void ConfigureMux(string muxID, string srcID, string srcName)
        {
            ((CyM0S8ClockModel)Model).ConfigureMux(muxID, srcID, srcName);
        }                
        #endregion
    }//CyMuxControl
    #endregion

    //-------------------------------------------------------------------------        
    #region CyECOConfigDialog
    //-------------------------------------------------------------------------
    /// <summary>
    /// Summary description for CyECOConfigDialog.
    /// </summary>
    internal class CyECOConfigDialog : CyHobtoSRSSECOConfigDialog
    {
        #region Constructors and Cleanup
        /// <summary>
        /// The dialog is labelled "ECO" and uses no extra dialog flags.
        /// </summary>
        public CyECOConfigDialog() : base("ECO", CyEcoDialogFlags.None)
        {
        }
        #endregion
        #region Base Class Overrides
        /// <summary>
        /// Desired frequency, drive level, ESR and load capacitance are checked together as one
        /// set. Any failure gives the single DRC_ECOIllegalParameters error.
        /// </summary>
        protected override CyErr IsValid()
        {
            if (false == CyM0S8ClockInfoSrssECO.IsValid(DesiredFreq, DriveLevel, ESR, CLoad))
            {
                    return new CyErr(cyp3fit.DRC_ECOIllegalParameters);
            }
            return CyErr.Ok;
        }
        #endregion
    }//CyECOConfigDialog
    #endregion
}//namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
