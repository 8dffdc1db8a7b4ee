/*
 * Lets the user choose between a desired frequency and an integer divider for a clock, using two
 * radio buttons whose Checked state drives the Visible state of the matching input. The control
 * computes nothing itself. Each accepted change is forwarded to the parent clock control through
 * RaiseEditorDataChangedEvent, and the parent reads UseDesiredFrequency, DesiredFrequency,
 * UseDivider and Divider. ParentClock must be set before the user interacts, because the handlers
 * call it without a null check.
 */
#region Using

using System;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

#endregion

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    internal class CyFreqDividerControl : UserControl
    {
        private CyClkSourceControlBase m_parentClock;

        #region constructors

        /// <summary>
        /// The defaults (frequency mode, divider 1) are set before the handlers are attached, so
        /// they never reach the still-unset parent.
        /// </summary>
        public CyFreqDividerControl()
        {
            InitializeComponent();
            UseDesiredFrequency = true;
            m_dividerTextBox.Text = "1";
            UseDivider = false;
            m_freqControl.DataBindings.Add(new Binding("Visible", m_freqRadioButton, "Checked"));
            m_dividerTextBox.DataBindings.Add(new Binding("Visible", m_dividerRadioButton, "Checked"));

            // register for change notification
            m_freqControl.FrequencyChanged += new EventHandler(m_freqControl_FrequencyChanged);
            m_dividerTextBox.TextChanged += new EventHandler(m_dividerTextBox_TextChanged);
            m_dividerTextBox.Validating += new System.ComponentModel.CancelEventHandler(m_dividerTextBox_Validating);
            // Only the frequency radio button is watched. Both buttons share the group box, so
            // switching either one changes m_freqRadioButton.Checked and fires this event.
            m_freqRadioButton.CheckedChanged += new EventHandler(m_freqRadioButton_CheckedChanged);
        }

        private void PreformDispose()
        {
            m_freqControl.FrequencyChanged -= new EventHandler(m_freqControl_FrequencyChanged);
            m_dividerTextBox.TextChanged -= new EventHandler(m_dividerTextBox_TextChanged);
            m_dividerTextBox.Validating -= new System.ComponentModel.CancelEventHandler(m_dividerTextBox_Validating);
            m_freqRadioButton.CheckedChanged -= new EventHandler(m_freqRadioButton_CheckedChanged);
        }

        #endregion

        #region ui events

        private void m_freqRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // we don't need to update anything here because freq and divider don't have
            // to be calculated. just raise an editor changed and let the editor handle the change
            m_parentClock.RaiseEditorDataChangedEvent();
        }

        private void m_freqControl_FrequencyChanged(object sender, EventArgs e)
        {
            // we don't need to update anything here because freq and divider don't have
            // to be calculated. just raise an editor changed and let the editor handle the change
            m_parentClock.RaiseEditorDataChangedEvent();
        }

        /// <summary>
        /// Cancels leaving the box and reports the text when it isn't a valid UInt32, for example
        /// "-1", "2.5", an empty box, or "4294967296", which overflows. "0" is accepted.
        /// </summary>
        private void m_dividerTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UInt32 dividerVal;
            e.Cancel = !UInt32.TryParse(m_dividerTextBox.Text, out dividerVal);
            if (e.Cancel)
            {
                pft.InvalidDivider(CyApp.CurrentMsgMgr, m_dividerTextBox.Text);
            }
        }

        private void m_dividerTextBox_TextChanged(object sender, EventArgs e)
        {
            UInt32 dividerVal;
            // Only parseable text is forwarded, so intermediate typing such as "12a" raises
            // nothing.
            if (UInt32.TryParse(m_dividerTextBox.Text, out dividerVal))
            {
                // we don't need to update anything here because freq and divider don't have
                // to be calculated. just raise an editor changed and let the editor handle the change
                m_parentClock.RaiseEditorDataChangedEvent();
            }
        }

        #endregion

        public bool UseDesiredFrequency
        {
            get { return m_freqRadioButton.Checked; }
            set { m_freqRadioButton.Checked = value; }
        }

        public CyFrequency DesiredFrequency
        {
            get { return m_freqControl.Frequency; }
            set { m_freqControl.Frequency = value; }
        }

        public bool UseDivider
        {
            get { return m_dividerRadioButton.Checked; }
            set { m_dividerRadioButton.Checked = value; }
        }

        /// <summary>
        /// The getter uses UInt32.Parse, which throws on any text the Validating handler would
        /// reject.
        /// </summary>
        public UInt32 Divider
        {
            get { return UInt32.Parse(m_dividerTextBox.Text); }
            set { m_dividerTextBox.Text = value.ToString(); }
        }

        /// <summary>
        /// A non-null parent also binds the group box's Enabled state to the parent's ClockEnabled.
        /// </summary>
        public CyClkSourceControlBase ParentClock
        {
            get { return m_parentClock; }
            set
            {
                m_parentClock = value;
                if (m_parentClock != null)
                {
                    m_groupBox.DataBindings.Add(new Binding("Enabled", m_parentClock, "ClockEnabled"));
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // PreformDispose detaches the four handlers added in the constructor before the
            // components are disposed.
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

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox m_groupBox;
        private System.Windows.Forms.TextBox m_dividerTextBox;
        private CyFreqControl m_freqControl;
        private System.Windows.Forms.RadioButton m_dividerRadioButton;
        private System.Windows.Forms.RadioButton m_freqRadioButton;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_groupBox = new System.Windows.Forms.GroupBox();
            this.m_dividerTextBox = new System.Windows.Forms.TextBox();
            this.m_freqControl = new CyFreqControl();
            this.m_dividerRadioButton = new System.Windows.Forms.RadioButton();
            this.m_freqRadioButton = new System.Windows.Forms.RadioButton();
            this.m_groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_groupBox
            // 
            this.m_groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_groupBox.BackColor = System.Drawing.Color.Transparent;
            this.m_groupBox.Controls.Add(this.m_dividerTextBox);
            this.m_groupBox.Controls.Add(this.m_freqControl);
            this.m_groupBox.Controls.Add(this.m_dividerRadioButton);
            this.m_groupBox.Controls.Add(this.m_freqRadioButton);
            this.m_groupBox.Location = new System.Drawing.Point(3, -4);
            this.m_groupBox.Name = "m_groupBox";
            this.m_groupBox.Size = new System.Drawing.Size(138, 64);
            this.m_groupBox.TabIndex = 6;
            this.m_groupBox.TabStop = false;
            // 
            // m_dividerTextBox
            // 
            this.m_dividerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dividerTextBox.Location = new System.Drawing.Point(6, 33);
            this.m_dividerTextBox.Name = "m_dividerTextBox";
            this.m_dividerTextBox.Size = new System.Drawing.Size(126, 22);
            this.m_dividerTextBox.TabIndex = 4;
            // 
            // m_freqControl
            // 
            this.m_freqControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_freqControl.BackColor = System.Drawing.Color.Transparent;
            this.m_freqControl.DisplayHzAsOption = false;
            this.m_freqControl.Location = new System.Drawing.Point(6, 32);
            this.m_freqControl.MaximumFreq = null;
            this.m_freqControl.MinimumFreq = null;
            this.m_freqControl.Name = "m_freqControl";
            this.m_freqControl.Size = new System.Drawing.Size(127, 24);
            this.m_freqControl.TabIndex = 3;
            this.m_freqControl.UserCanSetUnits = true;
            // 
            // m_dividerRadioButton
            // 
            this.m_dividerRadioButton.AutoSize = true;
            this.m_dividerRadioButton.Location = new System.Drawing.Point(65, 9);
            this.m_dividerRadioButton.Name = "m_dividerRadioButton";
            this.m_dividerRadioButton.Size = new System.Drawing.Size(73, 21);
            this.m_dividerRadioButton.TabIndex = 2;
            this.m_dividerRadioButton.Text = "Divider";
            this.m_dividerRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_freqRadioButton
            // 
            this.m_freqRadioButton.AutoSize = true;
            this.m_freqRadioButton.Checked = true;
            this.m_freqRadioButton.Location = new System.Drawing.Point(6, 9);
            this.m_freqRadioButton.Name = "m_freqRadioButton";
            this.m_freqRadioButton.Size = new System.Drawing.Size(58, 21);
            this.m_freqRadioButton.TabIndex = 1;
            this.m_freqRadioButton.TabStop = true;
            this.m_freqRadioButton.Text = "Freq";
            this.m_freqRadioButton.UseVisualStyleBackColor = true;
            // 
            // CyFreqDividerControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_groupBox);
            this.Name = "CyFreqDividerControl";
            this.Size = new System.Drawing.Size(146, 63);
            this.m_groupBox.ResumeLayout(false);
            this.m_groupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
