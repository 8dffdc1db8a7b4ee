/*
 * A settings panel for the external clock source that shows a frequency box, a pad selector and an
 * accuracy editor, and moves their values between the editor and a CyM0S8ClockModel.
 * PutModelDataInEditor fills the pad list, frequency, accuracy and enabled state from the model.
 * PutEditorDataInModel reads them back and hands them to Model.ConfigureEXTCLK in one call. Any
 * edit in the three child controls raises OnEditorDataChanged, which is how the base class learns
 * that the editor content has changed. The change handlers are attached in the constructor and
 * detached again on disposal.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Framework;
using System.Collections.Generic;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    class CyEXTCLKControl : CyClkSourceControl<CyM0S8ClockModel>
    {
        /// <summary>
        /// Identifies this clock in the model; SignalId returns it, and both the model-reading and
        /// the model-writing paths look the clock up by this value.
        /// </summary>
        private const String EXTCLK_ID = "1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5";
        /// <summary>
        /// Unit code passed to CyFrequency when the frequency box is both read and written, so the
        /// number shown is always interpreted in this one unit.
        /// </summary>
        private const Byte EXTCLK_DISPLAYUNIT = 6;

        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label label2;
        private CyAccuracyControl m_accuracyControl;
        private ComboBox m_padComboBox;
        private NumericUpDown m_freqNumericUpDown;

        #region Overrides
        protected override string DisabledText { get { return cyp3fit.EXTCLK_DisabledText; } }

        public override String SignalId { get { return EXTCLK_ID; } }
        /// <summary>
        /// Returns a fixed placeholder instead of throwing when no model is attached or the model
        /// does not know this ID.
        /// </summary>
        public override String SignalName
        {
            get
            {
                if (Model == null || !Model.IsKnownClockID(SignalId))
                    return "?EXTCLK?"; // if this happens, a control was not set up correctly

                return Model.GetClockDisplayName(SignalId);
            }
        }
        public override Boolean Disablable { get { return true; } }
        public override System.Drawing.Color EnabledColor { get { return System.Drawing.Color.FromArgb(206, 217, 163); } }
        /// <summary>
        /// Precondition: a pad is selected, because the selected item is cast and its Port and
        /// PortPin are dereferenced. The accuracy values are taken before ConfigureEXTCLK runs, and
        /// the base class runs last.
        /// </summary>
        protected override void PutEditorDataInModel()
        {
            PlusAccuracyPercent = m_accuracyControl.PlusAccuracyAsPercent;
            MinusAccuracyPercent = m_accuracyControl.MinusAccuracyAsPercent;

            CyPad pad = (CyPad)m_padComboBox.SelectedItem;
            Model.ConfigureEXTCLK(Frequency, pad.Port, pad.PortPin, m_accuracyControl.Data, ClockEnabled);

            base.PutEditorDataInModel();
        }
        /// <summary>
        /// Rebuilds the pad list on every call, so pads the model no longer offers disappear. The
        /// frequency, selection and accuracy are set through the same child controls whose change
        /// handlers were wired in the constructor, so those handlers also run here.
        /// </summary>
        protected override void PutModelDataInEditor()
        {
            ClockEnabled = Model.GetClockEnabled(SignalId);
            CyM0S8ClockInfoEXTCLK clk = Model.GetClockInfo<CyM0S8ClockInfoEXTCLK>(EXTCLK_ID);
            m_padComboBox.Items.Clear();
            List<CyPad> sortedPads = new List<CyPad>();
            foreach (CyPad pad in Model.PossibleExtClkPads)
            {
                sortedPads.Add(pad);
            }
            // Sorting with CyPad's default comparison makes the list order independent of the
            // order in which PossibleExtClkPads yields the pads.
            sortedPads.Sort();
            foreach (CyPad pad in sortedPads)
            {
                m_padComboBox.Items.Add(pad);
            }

            Frequency = Model.GetClockDesiredFreq(SignalId);

            CyPad useThisPad = null;
            // Compares the stored clock's port number and offset with each pad's Port and PortPin;
            // the first match wins.
            foreach (CyPad pad in m_padComboBox.Items)
            {
                if (pad.Port == clk.PortNumber && pad.PortPin == clk.PortOffset)
                {
                    useThisPad = pad;
                    break;
                }
            }
            // With pads P0 and P1 and a stored pin matching P1, P1 is selected. With no match, P0
            // is selected, and with an empty list the selection is null.
            m_padComboBox.SelectedItem = useThisPad != null || m_padComboBox.Items.Count == 0 ? useThisPad : m_padComboBox.Items[0];
            // With zero or one pad there is nothing to choose, so the box is enabled only from two
            // pads upward.
            m_padComboBox.Enabled = m_padComboBox.Items.Count > 1;
            AccuracyUnit = clk.AccuracyDisplayUnit;
            PlusAccuracyPercent = Model.GetClockPlusAccuracyPercent(SignalId);
            MinusAccuracyPercent = Model.GetClockMinusAccuracyPercent(SignalId);

            base.PutModelDataInEditor();
        }
        #endregion

        #region Constructor
        public CyEXTCLKControl()
        {
            InitializeComponent();
            // DropDownList blocks free typing, so SelectedItem is always one of the CyPad entries
            // or null.
            m_padComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_freqNumericUpDown.ValueChanged += new EventHandler(m_freqNumericUpDown_ValueChanged);
            m_padComboBox.SelectedIndexChanged += new EventHandler(m_pinComboBox_SelectedIndexChanged);
            m_accuracyControl.AccuracyChanged += new EventHandler(m_accuracyControl_AccuracyChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the three change handlers before the child controls are disposed.
                PreformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void PreformDispose()
        {
            // Removing with a new delegate works because delegates to the same instance method on
            // the same target compare equal.
            m_freqNumericUpDown.ValueChanged -= new EventHandler(m_freqNumericUpDown_ValueChanged);
            m_padComboBox.SelectedIndexChanged -= new EventHandler(m_pinComboBox_SelectedIndexChanged);
            m_accuracyControl.AccuracyChanged -= new EventHandler(m_accuracyControl_AccuracyChanged);
        }
        #endregion
        #region Event Handlers
        private void m_freqNumericUpDown_ValueChanged(Object sender, EventArgs e)
        {
            OnEditorDataChanged(new EventArgs());
        }

        private void m_pinComboBox_SelectedIndexChanged(Object sender, EventArgs e)
        {
            OnEditorDataChanged(new EventArgs());
        }

        private void m_accuracyControl_AccuracyChanged(Object sender, EventArgs e)
        {
            OnEditorDataChanged(new EventArgs());
        }
        #endregion

        #region Accessors
        /// <summary>
        /// Values are read and written in the EXTCLK_DISPLAYUNIT unit.
        /// </summary>
        private CyFrequency Frequency
        {
            get { return new CyFrequency((Double)m_freqNumericUpDown.Value, EXTCLK_DISPLAYUNIT); }
            set
            {
                // DecimalPlaces is set from the digits after the point, so 12.5 gives one place
                // and 24, which has no point, gives zero. The invariant culture guarantees '.' as
                // the separator. NumericUpDown throws if the value lies outside its
                // Minimum..Maximum range.
                decimal d = (decimal)value.GetFrequencyIn(EXTCLK_DISPLAYUNIT);
                String[] dec = d.ToString(CultureInfo.InvariantCulture).Split('.');
                int places = dec.Length > 1 ? dec[dec.Length - 1].Length : 0;
                m_freqNumericUpDown.DecimalPlaces = places;
                m_freqNumericUpDown.Value = d;
            }
        }

        Double PlusAccuracyPercent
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
        Double MinusAccuracyPercent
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
        /// <summary>
        /// Public pass-through to the accuracy control's unit; PutModelDataInEditor sets it from
        /// the stored clock before it sets the percentages.
        /// </summary>
        public CyUnit AccuracyUnit
        {
            get { return m_accuracyControl.AccuracyUnit; }
            set { m_accuracyControl.AccuracyUnit = value; }
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.m_accuracyControl = new CyAccuracyControl();
            this.m_padComboBox = new ComboBox();
            this.m_freqNumericUpDown = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.m_freqNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(5, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "Freq (MHz):";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(5, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 17);
            this.label2.TabIndex = 3;
            this.label2.Text = "Pin:";
            // 
            // m_accuracyControl
            // 
            this.m_accuracyControl.AccuracyUnit = CyUnit.PPM;
            this.m_accuracyControl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.m_accuracyControl.BackColor = System.Drawing.Color.Transparent;
            this.m_accuracyControl.ConvertValueOnUnitChange = true;
            this.m_accuracyControl.ForeColor = System.Drawing.Color.Black;
            this.m_accuracyControl.Location = new System.Drawing.Point(2, 76);
            this.m_accuracyControl.Margin = new Padding(2);
            this.m_accuracyControl.MinusAccuracyAsPercent = 0D;
            this.m_accuracyControl.Name = "m_accuracyControl";
            this.m_accuracyControl.PlusAccuracyAsPercent = 0D;
            this.m_accuracyControl.Size = new System.Drawing.Size(175, 54);
            this.m_accuracyControl.TabIndex = 6;
            this.m_accuracyControl.UseSingleValueForPlusMinusPPM = true;
            // 
            // m_padComboBox
            // 
            this.m_padComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.m_padComboBox.FormattingEnabled = true;
            this.m_padComboBox.Location = new System.Drawing.Point(91, 56);
            this.m_padComboBox.Name = "m_pinComboBox";
            this.m_padComboBox.Size = new System.Drawing.Size(85, 24);
            this.m_padComboBox.TabIndex = 4;
            // 
            // m_freqNumericUpDown
            // 
            this.m_freqNumericUpDown.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.m_freqNumericUpDown.Location = new System.Drawing.Point(91, 32);
            this.m_freqNumericUpDown.Name = "m_freqNumericUpDown";
            this.m_freqNumericUpDown.Size = new System.Drawing.Size(85, 22);
            this.m_freqNumericUpDown.TabIndex = 2;
            // 
            // CyEXTCLKControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.m_padComboBox);
            this.Controls.Add(this.m_freqNumericUpDown);
            this.Controls.Add(this.m_accuracyControl);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "CyEXTCLKControl";
            this.Size = new System.Drawing.Size(185, 135);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.m_accuracyControl, 0);
            this.Controls.SetChildIndex(this.m_freqNumericUpDown, 0);
            this.Controls.SetChildIndex(this.m_padComboBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_freqNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
