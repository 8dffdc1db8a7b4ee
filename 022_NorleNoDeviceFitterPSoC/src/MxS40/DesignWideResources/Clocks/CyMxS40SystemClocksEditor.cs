/*
 * A modal dialog that hosts the system clocks control above OK and Cancel buttons. Callers read
 * the result of ShowDialog. When locked, the constructor changes the title and disables all four
 * clock controls. It then sizes the form so the largest control fits.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40SystemClocksEditor : CyBigDialog
    {
        /// <summary>
        /// Chains to the main constructor with null model and manager, unlocked, and an empty clock
        /// id, which opens the Source Clocks tab.
        /// </summary>
        private CyMxS40SystemClocksEditor() : this(null, null, false, string.Empty) { }

        public CyMxS40SystemClocksEditor(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr, bool locked, string clkId)
            : base("GDE/Built-in_Clock_Editor.htm")
        {
            InitializeComponent();
			
            // Locking only changes the title and disables the controls; the OK button still
            // returns OK.
            if (locked)
            {
                Text = "Configure System Clocks [Read Only]";
            }

            m_modelClone = modelClone;
            m_dwrMgr = dwrMgr;

            CyMxS40SystemClocksControl clkControl = new CyMxS40SystemClocksControl(modelClone, dwrMgr, clkId);
            clkControl.Parent = m_pnlHost;
            clkControl.Dock = DockStyle.Fill;

            CySysClksControlBase[] sysclkControl = new CySysClksControlBase[] { clkControl.SourceClksControl, clkControl.MuxesControl, clkControl.HFClksControl, clkControl.MiscClksControl };
            foreach (CySysClksControlBase sys in sysclkControl)
                sys.Enabled = !locked;

            // Takes the largest required width and height across all four controls.
            int righthandMinDim = 0;
            int lowerhandMinDim = 0;
            foreach (CySysClksControlBase sys in sysclkControl)
            {
                righthandMinDim = Math.Max(righthandMinDim, sys.RequiredMinimumSize.Width);
                lowerhandMinDim = Math.Max(lowerhandMinDim, sys.RequiredMinimumSize.Height);
            }

            // Adds 24 px of width and 113 px of height for borders and the button row, with floors
            // of 800 by 600. Example: a required width of 900 gives 924; a required height of 400
            // gives 513, which is raised to 600.
            int minimumFormWidth = Math.Max(800, righthandMinDim + 24);
            int minimumFormHeight = Math.Max(600, lowerhandMinDim + 113);
            MinimumSize = new Size(minimumFormWidth, minimumFormHeight);
            // Opens the form at its minimum size.
            Size = MinimumSize;

            // Each control's size at this point becomes its minimum, so it cannot shrink below it.
            foreach (CySysClksControlBase sys in sysclkControl)
                sys.MinimumSize = sys.Size;

        }

        private void PerformDispose() { }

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

        #region Windows Form Designer generated code
        private CyMxS40ClockModel m_modelClone;

	private ICyResourceEditorMgr m_dwrMgr;

	private System.ComponentModel.IContainer components;

	private CyCancelButton cyCancelButton2;
	private CyOkButton cyOkButton2;

	private Panel m_pnlHost;
	
        /// <summary>
        /// Buttons are anchored bottom-right; the host panel is anchored on all sides, so it grows
        /// with the form.
        /// </summary>
        private void InitializeComponent()
        {
			this.cyCancelButton2 = new NorleNo.Common.Base.Controls.CyCancelButton();
			this.cyOkButton2 = new NorleNo.Common.Base.Controls.CyOkButton();
			
			this.m_pnlHost= new Panel();
			this.SuspendLayout();
			//
			// cyCancelButton2
			//
			this.cyCancelButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cyCancelButton2.AutoSize = true;
			this.cyCancelButton2.CausesValidation = false;
			this.cyCancelButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cyCancelButton2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cyCancelButton2.Location = new System.Drawing.Point(732, 537);
			this.cyCancelButton2.Name = "cyCancelButton2";
			this.cyCancelButton2.Size = new System.Drawing.Size(100, 28);
			this.cyCancelButton2.TabIndex = 22;
			this.cyCancelButton2.Text = "Cancel";
			this.cyCancelButton2.UseVisualStyleBackColor = true;
			//
			// cyOkButton2
			//
			this.cyOkButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cyOkButton2.AutoSize = true;
			this.cyOkButton2.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cyOkButton2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cyOkButton2.Location = new System.Drawing.Point(626, 537);
			this.cyOkButton2.Name = "cyOkButton2";
			this.cyOkButton2.Size = new System.Drawing.Size(100, 28);
			this.cyOkButton2.TabIndex = 20;
			this.cyOkButton2.Text = "OK";
			this.cyOkButton2.UseVisualStyleBackColor = true;
			//
			// m_pnlHost
			//
			this.m_pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pnlHost.Location = new System.Drawing.Point(0, 0);
			this.m_pnlHost.Name = "m_pnlHost";
			this.m_pnlHost.Size = new System.Drawing.Size(844, 531);
			this.m_pnlHost.TabIndex = 24;
			//
			// CyMxS40SystemClocksEditor
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(844, 572);
			this.Controls.Add(this.m_pnlHost);
			this.Controls.Add(this.cyOkButton2);
			this.Controls.Add(this.cyCancelButton2);
			this.MaximumSize = new System.Drawing.Size(0, 0);
			this.MinimumSize = new System.Drawing.Size(862, 617);
			this.Name = "CyMxS40SystemClocksEditor";
			this.Text = "Configure System Clocks";
			this.ResumeLayout(false);
			this.PerformLayout();
        }
		#endregion
    }
}
