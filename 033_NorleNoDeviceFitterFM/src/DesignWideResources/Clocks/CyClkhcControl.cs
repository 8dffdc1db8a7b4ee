/*
 * Edits a clock with a fixed desired frequency whose only setting, apart from being enabled, is
 * the CR trim flag. PutModelDataInEditor reads the enabled state, shows the desired frequency with
 * its minus and plus accuracy as a range in the label, and sets the check box. Ticking the box
 * raises OnEditorDataChanged. PutEditorDataInModel sends the enabled state and the trim flag to
 * ConfigureCLKHC.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyClkhcControl : CyClkSourceControl<CyFmClockModel>
    {
        #region Changed Handlers

        /// <summary>
        /// Runs for user clicks and also when PutModelDataInEditor changes Checked, so loading a
        /// different value also reports a data change.
        /// </summary>
        private void m_crtrim_CheckChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        #endregion

        #region Overrides

        override protected void PutEditorDataInModel()
        {
            bool crTrim = m_crtrim.Checked;
            // The header's enabled state and the check box are the only two values this control
            // writes.
            Model.ConfigureCLKHC(ClockEnabled, crTrim);
            base.PutEditorDataInModel();
        }

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public CyClkhcControl()
        {
            InitializeComponent();

            m_crtrim.CheckedChanged += new EventHandler(m_crtrim_CheckChanged);
        }

        private void PreformDispose()
        {
            // Detaches the constructor's handler; a new delegate with the same target and method
            // matches it.
            m_crtrim.CheckedChanged -= new EventHandler(m_crtrim_CheckChanged);
        }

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

        #endregion

        #region Overrides

        protected override string DisabledText
        {
            get
            {
                return "Click header to enable the CLKHC";
            }
        }

        public override string SignalId
        {
            get
            {
                // Keep in sync with Spec
                return "28131A44-9F90-4B83-BD39-C2341EE94301";
            }
        }

        public override string SignalName
        {
            get
            {
                // Falls back to a placeholder name while no model is attached or the model does
                // not know this clock's ID.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                    return "?CLKHC?";
                return Model.GetClockDisplayName(SignalId);
            }
        }

        public override bool Disablable
        {
            get { return true; }
        }

        override public Color EnabledColor
        {
            get
            {
                return Color.CadetBlue;
            }
        }

        #endregion

        #region Data Transfer Overrides

        protected override void PutModelDataInEditor()
        {
            // The enabled state comes from the model; this control only reflects it in the header.
            ClockEnabled = Model.GetClockEnabled(SignalId);
            var clkhc = Model.GetClockInfo<CyFMClockInfoCLKHC>("28131A44-9F90-4B83-BD39-C2341EE94301");
            // CyClkRange is built from the desired frequency as a femtosecond period together with
            // the minus and plus accuracy percentages.
            var range = new NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClkRange(
                        clkhc.DesiredFrequency.ToPeriodfs(),
                        clkhc.MinusAccuracyPercent,
                        clkhc.PlusAccuracyPercent
                   );
            // Replaces the placeholder text set in InitializeComponent with the model's range.
            m_lblFreq.Text = "Frequency: " + range.ToStringSimple();
            m_crtrim.Checked = clkhc.CrTrimEnable;
            base.PutModelDataInEditor();
        }

        #endregion

        #region Component Designer generated code

        private IContainer components;
        private Label m_lblFreq;
        private CheckBox m_crtrim;

        private void InitializeComponent()
        {
            this.m_lblFreq = new Label();
            this.m_crtrim = new CheckBox();
            this.SuspendLayout();
            // 
            // m_lblFreq
            // 
            this.m_lblFreq.AutoSize = true;
            this.m_lblFreq.BackColor = Color.Transparent;
            this.m_lblFreq.Location = new Point(5, 42);
            this.m_lblFreq.Name = "m_lblFreq";
            this.m_lblFreq.Size = new Size(100, 13);
            this.m_lblFreq.TabIndex = 2;
            this.m_lblFreq.Text = "Freq: 4 MHz ± 1.5%";
            // 
            // m_crtrim
            // 
            this.m_crtrim.AutoSize = true;
            this.m_crtrim.BackColor = Color.Transparent;
            this.m_crtrim.Location = new Point(8, 70);
            this.m_crtrim.Name = "m_crtrim";
            this.m_crtrim.Size = new Size(64, 17);
            this.m_crtrim.TabIndex = 3;
            this.m_crtrim.Text = "CR Trim";
            this.m_crtrim.UseVisualStyleBackColor = false;
            // 
            // CyClkhcControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.m_crtrim);
            this.Controls.Add(this.m_lblFreq);
            this.Name = "CyClkhcControl";
            this.Size = new Size(147, 112);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
