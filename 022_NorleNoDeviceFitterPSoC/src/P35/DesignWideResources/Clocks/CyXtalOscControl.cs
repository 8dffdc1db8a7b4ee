/*
 * A WinForms editor panel for one clock source, identified by a fixed signal id, showing a "Freq:"
 * label, a frequency box and an accuracy control. Loading from the model copies the model's
 * desired frequency into the box. Saving back passes only the enabled flag to
 * Model.ConfigureXTAL_32KHZ, so the frequency shown is never written from here. The label and
 * accuracy control follow ClockEnabled through data binding, while the frequency box stays
 * disabled at all times. An accuracy edit raises OnEditorDataChanged so the containing editor
 * learns of the change.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    internal class CyXtalOscControl : CyClkSourceControl<CyP35ClockModel>
    {
        private System.ComponentModel.IContainer components;
        private CyAccuracyControl m_accuracyControl;
        private CyFreqControl m_freqControl;
        private Label m_freqLabel;

        #region IClock Members

        public override string SignalId
        {
            get
            {
                return "EC9D9168-D68F-4573-AC21-F93D3BF005CD";
            }
        }
        public override string SignalName 
        {
            get  
            {
                // The bracketed literal is shown when no model is attached yet or the model does
                // not recognise this id, so the name getter never throws on a null Model.
                return (Model != null && Model.IsKnownClockID(SignalId)) ? Model.GetClockDisplayName(SignalId) : "?XTAL_32KHZ?";
            }
        }
        public override bool Disablable
        {
            get
            {
                return true;
            }
        }

        public override Color EnabledColor
        {
            get { return Color.CadetBlue; }
        }
        #endregion

        protected override void PutEditorDataInModel()
        {
            // Only the enabled state is stored; frequency and accuracy are not read back, then the
            // base class saves its own share of the editor state.
            Model.ConfigureXTAL_32KHZ(ClockEnabled);
            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            // The frequency box is filled first, then the base class loads its own state, which
            // includes what drives ClockEnabled.
            Frequency = Model.GetClockDesiredFreq(SignalId);
            base.PutModelDataInEditor();
        }

        #region Constructor/Destructor

        public CyXtalOscControl()
        {
            InitializeComponent();

            // The binding reads the public ClockEnabled property by name, so renaming it breaks
            // the binding at run time rather than at compile time.
            m_freqLabel.DataBindings.Add(new Binding("Enabled", this, "ClockEnabled")); 
            // Kept disabled so the box only displays the model's frequency and the user cannot
            // type a new one.
            m_freqControl.Enabled = false;

            // An accuracy change is passed on as an editor data change without carrying the new
            // values.
            m_accuracyControl.AccuracyChanged += new EventHandler(m_accuracyControl_AccuracyChanged);
            m_accuracyControl.DataBindings.Add(new Binding("Enabled", this, "ClockEnabled")); 
        }

        private void PerformDispose()
        {
            m_freqControl.FrequencyChanged -= new EventHandler(m_freqControl_FrequencyChanged);
            m_accuracyControl.AccuracyChanged -= new EventHandler(m_accuracyControl_AccuracyChanged);
        }
        #endregion

        #region util

        protected override string DisabledText
        {
            get { return cyp3fit.SysClkEditorXTAL32DisabedText; }
        }
        #endregion

        #region events

        private void m_freqControl_FrequencyChanged(Object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty); 
        }

        private void m_accuracyControl_AccuracyChanged(Object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        #endregion

        #region properties

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private CyFrequency Frequency
        {
            get
            {
                return m_freqControl.Frequency;
            }

            set 
            {
                m_freqControl.Frequency = value ;
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Handlers are detached only on an explicit dispose, then the designer's container, then
        /// the base class.
        /// </summary>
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


        #endregion

        private void InitializeComponent()
        {
            this.m_accuracyControl = new NorleNo.Device.FitLib.DesignWideResources.Clocks.CyAccuracyControl();
            this.m_freqControl = new NorleNo.Common.Base.Controls.CyFreqControl();
            this.m_freqLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_accuracyControl
            // 
            this.m_accuracyControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_accuracyControl.BackColor = System.Drawing.Color.Transparent;
            this.m_accuracyControl.ForeColor = System.Drawing.Color.Black;
            this.m_accuracyControl.Location = new System.Drawing.Point(5, 67);
            this.m_accuracyControl.MinusAccuracyAsPercent = 0D;
            this.m_accuracyControl.Name = "m_accuracyControl";
            this.m_accuracyControl.PlusAccuracyAsPercent = 0D;
            this.m_accuracyControl.Size = new System.Drawing.Size(177, 48);
            this.m_accuracyControl.TabIndex = 2;
            this.m_accuracyControl.Visible = false;
            // 
            // m_freqControl
            // 
            this.m_freqControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_freqControl.BackColor = System.Drawing.Color.Transparent;
            this.m_freqControl.DisplayHzAsOption = false;
            this.m_freqControl.ForeColor = System.Drawing.Color.Black;
            this.m_freqControl.Location = new System.Drawing.Point(52, 37);
            this.m_freqControl.MaximumFreq = null;
            this.m_freqControl.MinimumFreq = null;
            this.m_freqControl.Name = "m_freqControl";
            this.m_freqControl.Size = new System.Drawing.Size(130, 24);
            this.m_freqControl.TabIndex = 3;
            this.m_freqControl.UserCanSetUnits = true;
            // 
            // m_freqLabel
            // 
            this.m_freqLabel.AutoSize = true;
            this.m_freqLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_freqLabel.ForeColor = System.Drawing.Color.Black;
            this.m_freqLabel.Location = new System.Drawing.Point(3, 41);
            this.m_freqLabel.Name = "m_freqLabel";
            this.m_freqLabel.Size = new System.Drawing.Size(41, 17);
            this.m_freqLabel.TabIndex = 4;
            this.m_freqLabel.Text = "Freq:";
            // 
            // CyXtalOscControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_freqLabel);
            this.Controls.Add(this.m_freqControl);
            this.Controls.Add(this.m_accuracyControl);
            this.MaximumSize = new System.Drawing.Size(190, 125);
            this.MinimumSize = new System.Drawing.Size(190, 125);
            this.Name = "CyXtalOscControl";
            this.Size = new System.Drawing.Size(190, 125);
            this.Controls.SetChildIndex(this.m_accuracyControl, 0);
            this.Controls.SetChildIndex(this.m_freqControl, 0);
            this.Controls.SetChildIndex(this.m_freqLabel, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
