/*
 * Editor control that chooses whether HALFSYSCLK runs at SYSCLK / 1 or SYSCLK / 2, using two radio
 * buttons. Load sets the choice from the model's divider and hides the whole control when the
 * model reports HALFSYSCLK as a buffer. Save passes the choice to ConfigureHALFSYSCLK. Only the
 * SYSCLK / 2 button's CheckedChanged is handled; it keeps the other button opposite and raises
 * OnEditorDataChanged.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    using NorleNo.Common.Base;
    using NorleNo.Device.FitLib.DesignWideResources.Clocks;
    using System.ComponentModel;
    using System;
    using System.Windows.Forms;
    using System.Drawing;

    // HALFSYSCLK section
    internal class CyHALFSYSCLKControl : CyClkSourceControl<CyM0S8ClockModel>
    {
        private IContainer components;

        private RadioButton m_sysclkRadioButton;
        private RadioButton m_halfsysclkRadioButton;

        /// <summary>
        /// The same literal is passed to GetClockDivider in the load below, so both must change
        /// together.
        /// </summary>
        override public string SignalId { get { return "F0E37851-1284-42a2-B1DB-9D4E0792717A"; } }

        override public string SignalName
        {
            get
            {
                // A missing model or an ID the model does not know yields the placeholder text.
                if (Model == null)
                    return "?HALFSYSCLK?";
                if (!Model.IsKnownClockID(SignalId))
                    return "?HALFSYSCLK?";

                return Model.GetClockDisplayName(SignalId);
            }
        }

        /// <summary>
        /// This clock cannot be switched off from the editor.
        /// </summary>
        override public bool Disablable { get { return false; } }
        override public Color EnabledColor { get { return Color.FromArgb(255, 248, 171); } }

        // Used by framework
        protected override void PutEditorDataInModel()
        {
            Model.ConfigureHALFSYSCLK(DivideBy2ForHALFSYSCLK);
            base.PutEditorDataInModel();
        }

        // Used by framework
        protected override void PutModelDataInEditor()
        {
            // Only a divider of exactly 2 selects SYSCLK / 2; 1 or any other value shows SYSCLK /
            // 1.
            DivideBy2ForHALFSYSCLK = (Model.GetClockDivider("F0E37851-1284-42a2-B1DB-9D4E0792717A") == 2u);
            // When the model reports HALFSYSCLK as a buffer, the control is hidden rather than
            // disabled.
            Visible = !Model.HalfSysClkIsBuffer;

            base.PutModelDataInEditor();
        }

        public CyHALFSYSCLKControl()
        {
            InitializeComponent();
            // Hooked on the SYSCLK / 2 button only; the handler mirrors its state into the SYSCLK
            // / 1 button.
            m_halfsysclkRadioButton.CheckedChanged += m_halfsysclkRadioButton_CheckedChanged;
        }

        private void PreformDispose()
        {
            m_halfsysclkRadioButton.CheckedChanged -= m_halfsysclkRadioButton_CheckedChanged;
        }

        private void m_halfsysclkRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps exactly one button checked. Clicking SYSCLK / 1 unchecks its sibling radio
            // button, which also lands here.
            m_sysclkRadioButton.Checked = !m_halfsysclkRadioButton.Checked;
            OnEditorDataChanged(EventArgs.Empty);
        }

        private bool DivideBy2ForHALFSYSCLK
        {
            // The SYSCLK / 2 button alone decides the value that is saved.
            get { return m_halfsysclkRadioButton.Checked; }
            set
            {
                // Both buttons are set here because CheckedChanged does not fire when the value is
                // unchanged. Without this, the pair could stay out of step on load.
                m_halfsysclkRadioButton.Checked = value;
                m_sysclkRadioButton.Checked = !value;
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_sysclkRadioButton = new System.Windows.Forms.RadioButton();
            this.m_halfsysclkRadioButton = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // m_sysclkRadioButton
            // 
            this.m_sysclkRadioButton.AutoSize = true;
            this.m_sysclkRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_sysclkRadioButton.ForeColor = System.Drawing.Color.Black;
            this.m_sysclkRadioButton.Location = new System.Drawing.Point(5, 35);
            this.m_sysclkRadioButton.Name = "m_sysclkRadioButton";
            this.m_sysclkRadioButton.Size = new System.Drawing.Size(83, 17);
            this.m_sysclkRadioButton.TabIndex = 6;
            this.m_sysclkRadioButton.Text = "SYSCLK / 1";
            this.m_sysclkRadioButton.UseVisualStyleBackColor = false;
            // 
            // m_halfsysclkRadioButton
            // 
            this.m_halfsysclkRadioButton.AutoSize = true;
            this.m_halfsysclkRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_halfsysclkRadioButton.ForeColor = System.Drawing.Color.Black;
            this.m_halfsysclkRadioButton.Location = new System.Drawing.Point(5, 58);
            this.m_halfsysclkRadioButton.Name = "m_halfsysclkRadioButton";
            this.m_halfsysclkRadioButton.Size = new System.Drawing.Size(83, 17);
            this.m_halfsysclkRadioButton.TabIndex = 7;
            this.m_halfsysclkRadioButton.Text = "SYSCLK / 2";
            this.m_halfsysclkRadioButton.UseVisualStyleBackColor = false;
            // 
            // CyHALFSYSCLKControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_sysclkRadioButton);
            this.Controls.Add(this.m_halfsysclkRadioButton);
            this.Name = "CyHALFSYSCLKControl";
            this.Size = new System.Drawing.Size(128, 87);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
