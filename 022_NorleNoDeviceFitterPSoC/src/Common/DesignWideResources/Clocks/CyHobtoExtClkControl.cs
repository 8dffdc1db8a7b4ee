/*
 * Edits an external clock through three inputs: a frequency spinner, a pad combo box and an
 * accuracy control. Subclasses supply the current port and offset, the accuracy display unit, and
 * ConfigureEXTCLK, which stores the settings. PutModelDataInEditor fills the inputs from the
 * model, PutEditorDataInModel reads them back into ConfigureEXTCLK before calling the base, and
 * any change to the three inputs raises OnEditorDataChanged.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    /// <summary>
    /// Base class for an CyEXTCLK control
    /// </summary>
    internal abstract class CyHobtoExtClkControl<T>
        : CyClkSourceControl<T>
        where T : CyHobtoClockModel
    {
        /// <summary>
        /// Unit argument used both when building a CyFrequency from the spinner and when reading
        /// one back, so both directions use the same scale.
        /// </summary>
        private const byte FREQ_MHZ = 6;

        #region Abstract Methods

        protected abstract void ConfigureEXTCLK(
            CyFrequency freq,
            int portNumber,
            int portOffset,
            CyAccuracyData accuracy,
            bool enabled);

        #endregion

        #region Abstract Properties

        protected abstract int PortNumber { get; }

        protected abstract int PortOffset { get; }

        protected abstract CyUnit AccuracyDisplayUnit { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// DropDownList limits the choice to the listed pads, and the handlers attached here are
        /// removed again in PreformDispose.
        /// </summary>
        public CyHobtoExtClkControl()
        {
            InitializeComponent();

            m_padComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

            m_freqNumericUpDown.ValueChanged += m_freqNumericUpDown_ValueChanged;
            m_padComboBox.SelectedIndexChanged += m_pinComboBox_SelectedIndexChanged;
            m_accuracyControl.AccuracyChanged += m_accuracyControl_AccuracyChanged;
        }

        private void PreformDispose()
        {
            m_freqNumericUpDown.ValueChanged -= m_freqNumericUpDown_ValueChanged;
            m_padComboBox.SelectedIndexChanged -= m_pinComboBox_SelectedIndexChanged;
            m_accuracyControl.AccuracyChanged -= m_accuracyControl_AccuracyChanged;
        }

        #endregion

        #region Event Handlers

        private void m_freqNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        private void m_pinComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        private void m_accuracyControl_AccuracyChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        #endregion


        #region Properties

        private CyFrequency Frequency
        {
            get
            {
                return new CyFrequency((double) m_freqNumericUpDown.Value, FREQ_MHZ);
            }
            set
            {
                // Decimal places come from the invariant-culture text: 24.576 splits into "24" and
                // "576", giving 3 places, while 12 has no dot and gives 0. They are set before
                // Value, so the spinner shows the full precision.
                decimal mhz = (decimal)value.GetFrequencyIn(FREQ_MHZ);

                string[] strs = mhz.ToString(CultureInfo.InvariantCulture).Split('.');
                int decimal_places = strs.Length > 1 ? strs[strs.Length - 1].Length : 0;

                m_freqNumericUpDown.DecimalPlaces = decimal_places;
                m_freqNumericUpDown.Value = mhz;
            }
        }

        private double PlusAccuracyPercent
        {
            get
            {
                return m_accuracyControl.PlusAccuracyAsPercent;
            }
            set
            {
                m_accuracyControl.PlusAccuracyAsPercent = value;
            }
        }

        private double MinusAccuracyPercent
        {
            get
            {
                return m_accuracyControl.MinusAccuracyAsPercent;
            }
            set
            {
                m_accuracyControl.MinusAccuracyAsPercent = value;
            }
        }

        public CyUnit AccuracyUnit
        {
            get
            {
                return m_accuracyControl.AccuracyUnit;
            }
            set
            {
                m_accuracyControl.AccuracyUnit = value;
            }
        }

        protected override string DisabledText
        {
            get 
            {
                return cyp3fit.EXTCLK_DisabledText;
            }
        }


        public override bool Disablable
        {
            get 
            { 
                return true;
            }
        }

        public override System.Drawing.Color EnabledColor
        {
            get 
            { 
                return System.Drawing.Color.FromArgb(206, 217, 163);
            }
        }

        #endregion

        #region Overrides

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

        protected override void PutEditorDataInModel()
        {
            PlusAccuracyPercent = m_accuracyControl.PlusAccuracyAsPercent;
            MinusAccuracyPercent = m_accuracyControl.MinusAccuracyAsPercent;

            // The selected pad's Port and PortPin become the port number and offset passed to
            // ConfigureEXTCLK.
            var selectedPad = (CyPad)m_padComboBox.SelectedItem;

            ConfigureEXTCLK(
                Frequency,
                selectedPad.Port,
                selectedPad.PortPin,
                m_accuracyControl.Data,
                ClockEnabled);
            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            ClockEnabled = Model.GetClockEnabled(SignalId);

            m_padComboBox.Items.Clear();

            var allPads = new System.Collections.Generic.List<CyPad>();
            // Pads are copied into a list and sorted by CyPad's own ordering before they fill the
            // combo box.
            foreach (var pad in Model.PossibleExtClkPads)
            {
                allPads.Add(pad);
            }

            allPads.Sort();
            foreach (var pad in allPads)
            {
                m_padComboBox.Items.Add(pad);
            }


            Frequency = Model.GetClockDesiredFreq(SignalId);

            CyPad selectedPad = null;
            // Find the correct entry for the combobox
            foreach (CyPad pad in m_padComboBox.Items)
            {
                // Looks for the pad matching the subclass's PortNumber and PortOffset.
                if ((pad.Port == PortNumber) && (pad.PortPin == PortOffset))
                {
                    selectedPad = pad;
                    break;
                }
            }

            // When no pad matches, the first item is selected, or nothing when the list is empty.
            m_padComboBox.SelectedItem = selectedPad ?? (m_padComboBox.Items.Count == 0 ? null : m_padComboBox.Items[0]);
            // The combo box is enabled only when there is more than one pad to choose from.
            m_padComboBox.Enabled = (m_padComboBox.Items.Count > 1);

            // The subclass's display unit is set before the accuracy percentages are loaded.
            AccuracyUnit = AccuracyDisplayUnit;

            PlusAccuracyPercent = Model.GetClockPlusAccuracyPercent(SignalId);
            MinusAccuracyPercent = Model.GetClockMinusAccuracyPercent(SignalId);

            base.PutModelDataInEditor();
        }

        #endregion

        #region Windows Designer Generated Code

        private System.ComponentModel.IContainer components;

        private Label label1;
        private Label label2;
        private CyAccuracyControl m_accuracyControl;
        private ComboBox m_padComboBox;
        private NumericUpDown m_freqNumericUpDown;

        /// <summary>
        /// Designer layout; the accuracy control starts in PPM, converts values when the unit
        /// changes and uses a single value for plus and minus in PPM.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            label2 = new Label();
            m_accuracyControl = new CyAccuracyControl();
            m_padComboBox = new ComboBox();
            m_freqNumericUpDown = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(m_freqNumericUpDown)).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.ForeColor = System.Drawing.Color.Black;
            label1.Location = new System.Drawing.Point(5, 34);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(83, 17);
            label1.TabIndex = 1;
            label1.Text = "Freq (MHz):";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.ForeColor = System.Drawing.Color.Black;
            label2.Location = new System.Drawing.Point(5, 59);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(32, 17);
            label2.TabIndex = 3;
            label2.Text = "Pin:";
            // 
            // m_accuracyControl
            // 
            m_accuracyControl.AccuracyUnit = CyUnit.PPM;
            m_accuracyControl.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            m_accuracyControl.BackColor = System.Drawing.Color.Transparent;
            m_accuracyControl.ConvertValueOnUnitChange = true;
            m_accuracyControl.ForeColor = System.Drawing.Color.Black;
            m_accuracyControl.Location = new System.Drawing.Point(2, 76);
            m_accuracyControl.Margin = new System.Windows.Forms.Padding(2);
            m_accuracyControl.MinusAccuracyAsPercent = 0;
            m_accuracyControl.Name = "m_accuracyControl";
            m_accuracyControl.PlusAccuracyAsPercent = 0;
            m_accuracyControl.Size = new System.Drawing.Size(175, 54);
            m_accuracyControl.TabIndex = 6;
            m_accuracyControl.UseSingleValueForPlusMinusPPM = true;
            // 
            // m_pinComboBox
            // 
            m_padComboBox.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            m_padComboBox.FormattingEnabled = true;
            m_padComboBox.Location = new System.Drawing.Point(91, 56);
            m_padComboBox.Name = "m_pinComboBox";
            m_padComboBox.Size = new System.Drawing.Size(85, 24);
            m_padComboBox.TabIndex = 4;
            // 
            // m_freqNumericUpDown
            // 
            m_freqNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            m_freqNumericUpDown.Location = new System.Drawing.Point(91, 32);
            m_freqNumericUpDown.Name = "m_freqNumericUpDown";
            m_freqNumericUpDown.Size = new System.Drawing.Size(85, 22);
            m_freqNumericUpDown.TabIndex = 2;
            // 
            // CyEXTCLKControl
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            Controls.Add(m_padComboBox);
            Controls.Add(m_freqNumericUpDown);
            Controls.Add(m_accuracyControl);
            Controls.Add(label2);
            Controls.Add(label1);
            Name = "CyEXTCLKControl";
            Size = new System.Drawing.Size(185, 135);
            Controls.SetChildIndex(label1, 0);
            Controls.SetChildIndex(label2, 0);
            Controls.SetChildIndex(m_accuracyControl, 0);
            Controls.SetChildIndex(m_freqNumericUpDown, 0);
            Controls.SetChildIndex(m_padComboBox, 0);
            ((System.ComponentModel.ISupportInitialize)(m_freqNumericUpDown)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
