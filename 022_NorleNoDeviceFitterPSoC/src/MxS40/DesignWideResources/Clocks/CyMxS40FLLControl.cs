/*
 * Shows the FLL clock as a block in the clock editor, with two summary labels and a "..." button
 * that opens the FLL configuration dialog. Its settings are cached in private fields.
 * PutModelDataInEditor copies them from the model's FLL clock info and refreshes the labels. The
 * button handler replaces them with the values accepted in the dialog and raises the
 * editor-data-changed event. PutEditorDataInModel writes them back through the model's
 * ConfigureFLL. Every lookup identifies this clock by one fixed signal ID string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40FLLControl : CyClkSourceControl<CyMxS40ClockModel>
    {
        #region Data

        /// <summary>
        /// True when the multiplier and reference divider are set directly, false when a desired
        /// frequency is used; it decides which summary the first label shows.
        /// </summary>
        private bool m_manual;
        private CyFrequency m_desiredFreq;
        private int m_multiplier;
        private int m_divReference;
        private bool m_useDivOutput;
        private int m_lockTolerance;

        #endregion

        #region Constructor

        public CyMxS40FLLControl()
        {
            this.InitializeComponent ();
        }

        /// <summary>
        /// Removes the Click handler that InitializeComponent attached; Dispose calls it only when
        /// disposing is true.
        /// </summary>
        private void PreformDispose()
        {
            m_btnConfigure.Click -= m_btnConfigure_Click;
        }
        #endregion

        #region Properties

        public override string SignalId
        {
            get { return "343F3593-1AA2-4B14-BFF9-C9A56BDE27C9"; }
        }

        public override string SignalName
        {
            get
            {
                // Returns a placeholder name when no model is attached or the model does not know
                // this signal ID, so the name can be read before a model is set.
                if ((Model == null) || (!Model.IsKnownClockID(this.SignalId)))
                {
                    return "?FLL?";
                }
                return this.Model.GetClockDisplayName(this.SignalId);
            }
        }

        public override bool Disablable
        {
            get { return true; }
        }

        // Use the signal color.
        public override Color EnabledColor
        {
            get { return Color.FromArgb(206, 217, 0); }
        }

        #endregion

        #region Overrides

        protected override void PutModelDataInEditor()
        {
            CyMxS40ClockInfoFLL info = this.Model.GetClockInfo<CyMxS40ClockInfoFLL>("343F3593-1AA2-4B14-BFF9-C9A56BDE27C9");
            this.ClockEnabled = info.Enabled;
            m_desiredFreq = info.DesiredFrequency;
            m_manual = info.Manual;
            m_multiplier = info.Mult;
            m_divReference = info.DivReference;
            m_useDivOutput = info.UseDivOutput;
            m_lockTolerance = info.LockTolerance;
            // Manual mode shows the raw settings, for example "Mult:500 Ref:20" for a multiplier
            // of 500 and a reference divider of 20; otherwise it shows the desired frequency.
            m_lblInfo0.Text = info.Manual ? String.Format ("Mult:{0} Ref:{1}", info.Mult, info.DivReference) : String.Format ("Desired: {0}", info.DesiredFrequency);
            m_lblInfo1.Text = String.Format ("Actual: {0}", CyClockInfo.GetFreqAccuracyStr (info, "0.#", "0.#"));
            base.PutModelDataInEditor();
        }

        protected override void PutEditorDataInModel()
        {
            this.Model.GetClockInfo<CyMxS40ClockInfoFLL>("343F3593-1AA2-4B14-BFF9-C9A56BDE27C9");
            // Writes every cached setting plus the enabled state in one call; edits reach the
            // model only here and not in the button handler.
            this.Model.ConfigureFLL(m_manual, m_desiredFreq, m_multiplier, m_divReference, m_useDivOutput, m_lockTolerance, this.ClockEnabled);
            base.PutEditorDataInModel();
        }

        #endregion

        #region Event Handlers

        private void m_btnConfigure_Click(object sender, EventArgs e)
        {
            // Gets a query for the clock that feeds the FLL; it is passed to the dialog together
            // with the legal range the model allows.
            ICyClockInfoQuery srcClock = this.Model.GetClockInfoQueryByID(this.Model.GetSourceClockId(this.SignalId));
            // ReSharper disable UnusedVariable
            CyMxS40ClockInfoFLL clockInfo = (CyMxS40ClockInfoFLL)this.Model.GetClockInfoQueryByID("343F3593-1AA2-4B14-BFF9-C9A56BDE27C9");
            // ReSharper restore UnusedVariable
            using (CyMxS40FLLConfigDialog cfgDlg = new CyMxS40FLLConfigDialog(srcClock, CyMxS40ClockInfoFLL.GetLegalRange(this.Model)))
            {
                // Seeds the dialog with the model's desired frequency, not the cached field, plus
                // the cached manual-mode settings.
                cfgDlg.Init(Model.GetClockDesiredFreq(this.SignalId),
                            m_manual,
                            m_multiplier,
                            m_divReference,
                            m_useDivOutput,
                            m_lockTolerance);
                DialogResult res = cfgDlg.ShowDialog(this);
                // On cancel the cached fields keep their values and no change event is raised.
                if (res == DialogResult.OK)
                {

                    m_desiredFreq = cfgDlg.DesiredFreq;
                    m_manual = cfgDlg.Manual;
                    m_multiplier = cfgDlg.Multiplier;
                    m_divReference = cfgDlg.DivReference;
                    m_lockTolerance = cfgDlg.LockTolerance;
                    // Tells the host that editor data changed; the model itself is updated only
                    // through PutEditorDataInModel.
                    this.OnEditorDataChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Designer Stuff

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the button handler before the designer components are released.
                this.PreformDispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
            this.m_lblInfo0.Size = new System.Drawing.Size(46, 17);
            this.m_lblInfo0.TabIndex = 2;
            this.m_lblInfo0.Text = "label0";
            //
            // m_lblInfo1
            //
            this.m_lblInfo1.AutoSize = true;
            this.m_lblInfo1.BackColor = System.Drawing.Color.Transparent;
            this.m_lblInfo1.ForeColor = System.Drawing.Color.Black;
            this.m_lblInfo1.Location = new System.Drawing.Point(5, 50);
            this.m_lblInfo1.Name = "m_lblInfo1";
            this.m_lblInfo1.Size = new System.Drawing.Size(46, 17);
            this.m_lblInfo1.TabIndex = 3;
            this.m_lblInfo1.Text = "label1";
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
            // CyMxS40FLLControl
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_btnConfigure);
            this.Controls.Add(this.m_lblInfo1);
            this.Controls.Add(this.m_lblInfo0);
            this.Name = "CyMxS40FLLControl";
            this.Size = new System.Drawing.Size(185, 95);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private IContainer components;
        private Label m_lblInfo0;
        private Label m_lblInfo1;
        private Button m_btnConfigure;


        #endregion
    }
}
