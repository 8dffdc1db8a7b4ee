/*
 * Builds the modal "Configure System Clocks" dialog, passing a help topic path to the base dialog.
 * The constructor lays out the OK and Cancel buttons, which close the dialog with their
 * DialogResult. It then embeds a CyFMSystemClocksControl in the host panel. When locked is true,
 * the title gains a read-only marker and the inner clocks control is disabled.
 */
using System.Windows.Forms;
using System.ComponentModel;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitterFM.DesignWideResources.Clocks;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
	internal class CyFMSystemClocksEditor : CyBigDialog
	{

        #region Variables
        private CyFmClockModel m_modelClone = null;
        private ICyResourceEditorMgr m_dwrMgr = null;
        #endregion

        private IContainer components;
        private GroupBox groupBox1;
        private CyCancelButton cyCancelButton2;
        private CyOkButton cyOkButton2;
        private Panel m_pnlHost;
        
		private CyFMSystemClocksEditor()
			: this(null, null, false)
		{
		}

        public CyFMSystemClocksEditor(CyFmClockModel modelClone, ICyResourceEditorMgr dwrMgr, bool locked)
            : base("GDE/Built-in_Clock_Editor.htm")
		{
            this.InitializeComponent();

            // This title replaces the default one, so it has to follow InitializeComponent, which
            // sets "Configure System Clocks".
            if (locked)
                this.Text = "Configure System Clocks [Read Only]";

            this.m_modelClone = modelClone;
            this.m_dwrMgr = dwrMgr;

            CyFMSystemClocksControl control = new CyFMSystemClocksControl(modelClone, dwrMgr);
            control.Dock = DockStyle.Fill;
            control.Parent = this.m_pnlHost;
            // Only the hosted clocks control is disabled, so OK and Cancel stay usable in
            // read-only mode.
            control.ClocksControl.Enabled = !locked;
		}                        

		private						void PerformDispose()
		{
							
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				PerformDispose();
			}

			// Disposes designer-managed components before base cleanup; skipped when called from a
			// finalizer, where disposing is false.
			if(disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.cyCancelButton2 = new CyCancelButton();
            this.cyOkButton2 = new CyOkButton();
            this.m_pnlHost = new Panel();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox1.Location = new System.Drawing.Point(12, 507);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(758, 2);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // cyCancelButton2
            // 
            this.cyCancelButton2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cyCancelButton2.AutoSize = true;
            this.cyCancelButton2.CausesValidation = false;
            this.cyCancelButton2.DialogResult = DialogResult.Cancel;
            this.cyCancelButton2.FlatStyle = FlatStyle.System;
            this.cyCancelButton2.Location = new System.Drawing.Point(670, 515);
            this.cyCancelButton2.Name = "cyCancelButton2";
            this.cyCancelButton2.Size = new System.Drawing.Size(100, 28);
            this.cyCancelButton2.TabIndex = 22;
            this.cyCancelButton2.Text = "Cancel";
            this.cyCancelButton2.UseVisualStyleBackColor = true;
            // 
            // cyOkButton2
            // 
            this.cyOkButton2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cyOkButton2.AutoSize = true;
            this.cyOkButton2.DialogResult = DialogResult.OK;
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
            this.m_pnlHost.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pnlHost.Location = new System.Drawing.Point(12, 13);
            this.m_pnlHost.Name = "m_pnlHost";
            this.m_pnlHost.Size = new System.Drawing.Size(758, 489);
            this.m_pnlHost.TabIndex = 24;
            // 
            // CyFMSystemClocksEditor
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(782, 555);
            this.Controls.Add(this.m_pnlHost);
            this.Controls.Add(this.cyOkButton2);
            this.Controls.Add(this.cyCancelButton2);
            this.Controls.Add(this.groupBox1);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "CyM0S8SystemClocksEditor";
            this.Text = "Configure System Clocks";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

	}
}
