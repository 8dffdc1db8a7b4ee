/*
 * Shows one PLL as a clock block, with its settings on two labels and a "..." button that opens a
 * configuration dialog. m_pllIndex selects the GUID used as the signal ID, so every model lookup
 * depends on it. The three-argument Initialize sets the index before calling the base Initialize.
 * PutModelDataInEditor copies the PLL info into the labels and the enabled state.
 * PutEditorDataInModel and the dialog both write back through Model.ConfigurePLL.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

// ReSharper disable InconsistentNaming
namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40PLLControl : CyClkSourceControl<CyMxS40ClockModel>
    {
        /// <summary>
        /// Index into CyMxS40ClockInfoPLL.GUIDS; it stays 0 until the three-argument Initialize
        /// sets it.
        /// </summary>
        private int m_pllIndex;
        private IContainer components;
        private Label m_lblInfo0;
        private Label m_lblInfo1;
        private Button m_btnConfigure;

        /// <summary>
        /// The Id of this clock signal -- This is the unique identifier
        /// </summary>
        public override string SignalId
        {
            get
            {
                return CyMxS40ClockInfoPLL.GUIDS[m_pllIndex];
            }
        }

        /// <summary>
        /// The name of this clock signal -- This is what is shown in the labels
        /// </summary>
        public override string SignalName
        {
            get
            {
                // Returns a placeholder when there is no model yet or the model does not know this
                // PLL's ID.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                {
                    return "?PLL?";
                }
                return Model.GetClockDisplayName(SignalId);
            }
        }

        /// <summary>
        /// We set the title manually due to it comes from parent
        /// </summary>
        protected override string Title
        {
            get
            {
                // The plain title "PLL" is used only when the model has exactly one PLL;
                // otherwise, or with no model, the display name tells PLLs apart.
                return Model == null || Model.NumPll != 1 ? SignalName : "PLL";
            }
        }

        /// <summary>
        /// Gets a value indicating whether this source clock can be disabled
        /// </summary>
        public override bool Disablable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Get the color to use when enabled
        /// </summary>
        public override Color EnabledColor
        {
            get
            {
                return Color.FromArgb(157, 204, 88);
            }
        }

        /// <summary>
        /// Called to transfer the actual device model data into the editor
        /// </summary>
        protected override void PutModelDataInEditor()
        {
            // Assumes the model holds a PLL info for this ID.
            CyMxS40ClockInfoPLL info = Model.GetClockInfo<CyMxS40ClockInfoPLL>(SignalId);
            ClockEnabled = info.Enabled;

            // Line 0
            m_lblInfo0.Text = info.Manual ? string.Format("Fb:{0} Ref:{1} OutDiv:{2}", info.DivFeedback, info.DivReference, info.DivOutput) : string.Format("Desired: {0}", info.DesiredFrequency);

            // Line 1
            m_lblInfo1.Text = string.Format("Actual: {0}", CyClockInfo.GetFreqAccuracyStr(info, "0.###", "0.###"));

            base.PutModelDataInEditor();
        }

        /// <summary>
        /// Called to transfer the editor data into the device model
        /// </summary>
        protected override void PutEditorDataInModel()
        {
            // The cast assumes the query object for a PLL GUID is a PLL info.
            CyMxS40ClockInfoPLL info = (CyMxS40ClockInfoPLL)Model.GetClockInfoQueryByID(SignalId);
            // Every setting is passed back unchanged from the model except ClockEnabled, so this
            // commits only the control's enabled state.
            Model.ConfigurePLL(m_pllIndex, info.DesiredFrequency, info.DivFeedback, info.DivReference, info.DivOutput,
                               info.LowFrequency, info.Optimization, info.Manual, ClockEnabled);
            
            base.PutEditorDataInModel();
        }

        #region Constructors
        public CyMxS40PLLControl()
        {
            InitializeComponent();
        }
        #endregion Constructors

        private void PreformDispose()
        {
            // Removes the Click handler that InitializeComponent attached.
            m_btnConfigure.Click -= m_btnConfigure_Click;
        }

        public void Initialize(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr, int pllIndex)
        {
            // Set first so that SignalId resolves to this PLL for anything the base Initialize
            // does with it.
            m_pllIndex = pllIndex;
            Initialize(modelClone, dwrMgr);
        }

        private void m_btnConfigure_Click(object sender, EventArgs e)
        {
            // The input range and accuracy shown in the dialog come from the PLL's parent clock,
            // not from the PLL itself.
            string parentClockId = Model.GetSourceClockId(SignalId);
            double minusAccuracy = Model.GetClockMinusAccuracyPercent(parentClockId);
            double plusAccuracy = Model.GetClockPlusAccuracyPercent(parentClockId);
            string clockSrcLimit = CyPercentTextBoxHelper.GetPercentRangeDisplay(minusAccuracy, plusAccuracy, "0.###") + "%";
            CyMxS40ClockInfoPLL info = (CyMxS40ClockInfoPLL)Model.GetClockInfoQueryByID(CyMxS40ClockInfoPLL.GUIDS[m_pllIndex]);
            // Legal input range built from the parent's actual frequency as a period in
            // femtoseconds, widened by its minus and plus accuracy.
            CyClkRange legalRange = new CyClkRange(Model.GetClockActualFreq(parentClockId).ToPeriodfs(), minusAccuracy, plusAccuracy);

            // The using block disposes the dialog whether or not it is accepted.
            using (CyMxS40PLLConfigDialog dlg = new CyMxS40PLLConfigDialog(Model.GetClockDisplayName(SignalId), Model.GetClockDisplayName(parentClockId), legalRange, clockSrcLimit, info.LegalRange))
            {
                dlg.Init(Model.GetClockDesiredFreq(info.Id), info.DivFeedback, info.DivReference, info.DivOutput, info.LowFrequency, info.Manual, info.Optimization);
                // Only OK writes to the model; Cancel leaves the PLL unchanged.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Keeps the control's current enabled state alongside the new dialog settings.
                    Model.ConfigurePLL(m_pllIndex, dlg.DesiredFreq, dlg.Feedback, dlg.Reference, dlg.Output,
                                        dlg.LowFrequency, dlg.Optimization, dlg.Manual, ClockEnabled);
                }
            }
        }

        #region Cleanup
        /// <summary>
        /// PreformDispose runs only on a managed dispose, before the designer container and base
        /// are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PreformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the two info labels sit at y 33 and 50, and the button is anchored
        /// bottom-right so it follows resizing.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblInfo0 = new System.Windows.Forms.Label();
            this.m_lblInfo1 = new System.Windows.Forms.Label();
            this.m_btnConfigure = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lblInfo0
            // 
            this.m_lblInfo0.AutoSize = true;
            this.m_lblInfo0.BackColor = System.Drawing.Color.Transparent;
            this.m_lblInfo0.ForeColor = System.Drawing.Color.Black;
            this.m_lblInfo0.Location = new System.Drawing.Point(5, 33);
            this.m_lblInfo0.Name = "m_lblInfo0";
            this.m_lblInfo0.Size = new System.Drawing.Size(61, 17);
            this.m_lblInfo0.TabIndex = 2;
            this.m_lblInfo0.Text = "Desired:";
            // 
            // m_lblInfo1
            // 
            this.m_lblInfo1.AutoSize = true;
            this.m_lblInfo1.BackColor = System.Drawing.Color.Transparent;
            this.m_lblInfo1.ForeColor = System.Drawing.Color.Black;
            this.m_lblInfo1.Location = new System.Drawing.Point(5, 50);
            this.m_lblInfo1.Name = "m_lblInfo1";
            this.m_lblInfo1.Size = new System.Drawing.Size(51, 17);
            this.m_lblInfo1.TabIndex = 3;
            this.m_lblInfo1.Text = "Actual:";
            // 
            // m_btnConfigure
            // 
            this.m_btnConfigure.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_btnConfigure.Location = new System.Drawing.Point(145, 65);
            this.m_btnConfigure.Name = "m_btnConfigure";
            this.m_btnConfigure.Size = new System.Drawing.Size(30, 23);
            this.m_btnConfigure.TabIndex = 6;
            this.m_btnConfigure.Text = "...";
            this.m_btnConfigure.UseVisualStyleBackColor = true;
            this.m_btnConfigure.Click += new System.EventHandler(this.m_btnConfigure_Click);
            // 
            // CyMxS40PLLControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_btnConfigure);
            this.Controls.Add(this.m_lblInfo1);
            this.Controls.Add(this.m_lblInfo0);
            this.Name = "CyMxS40PLLControl";
            this.Size = new System.Drawing.Size(185, 95);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
// ReSharper restore InconsistentNaming
