/*
 * Edits a clock taken from a pad: its desired frequency in MHz, its accuracy, and the port and pin
 * it arrives on. PutModelDataInEditor loads the enabled state, the frequency, the accuracy unit
 * and percentages, and a sorted list of the model's possible pads, then selects the stored pad.
 * Each edit to the frequency box, the pad list or the accuracy control raises OnEditorDataChanged.
 * PutEditorDataInModel passes all of these values to ConfigureFRCK. Initialize hides the whole
 * control when the model does not know this clock's ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyFRCKControl : CyClkSourceControl<CyFmClockModel>
    {
        /// <summary>
        /// The unit code used for every CyFrequency this control reads from or writes to the
        /// up-down box, keeping the box value and the model value in one unit.
        /// </summary>
        private const byte FrequencyUnitMHz = 6;

        #region Changed Handlers

        /// <summary>
        /// All three handlers only forward to OnEditorDataChanged; they also fire while
        /// PutModelDataInEditor assigns values.
        /// </summary>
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

        #region Private properties

        /// <summary>
        /// Gets/Sets the MHz frequency used in the UI
        /// </summary>
        private CyFrequency Frequency
        {
            // Converts the box's decimal Value to double, so whatever number is shown is taken as
            // MHz.
            get
            {
                // This always stores frequency in MHz
                return new CyFrequency((double)m_freqNumericUpDown.Value, FrequencyUnitMHz);
            }
            set
            {
                // Example: 4.5 MHz gives the invariant text "4.5", which splits into two parts, so
                // one decimal place is used; 8 MHz has no '.' and uses zero places.
                decimal val = (decimal)value.GetFrequencyIn(FrequencyUnitMHz);

                string[] splitVal = val.ToString(CultureInfo.InvariantCulture).Split('.');
                int maxPlaces = (splitVal.Length > 1) ? splitVal[splitVal.Length - 1].Length : 0;
                // DecimalPlaces is set before Value so the box displays every digit of the loaded
                // value. Value must lie within the box's Minimum and Maximum or the assignment
                // throws.
                m_freqNumericUpDown.DecimalPlaces = maxPlaces;
                m_freqNumericUpDown.Value = val;
            }
        }
        /// <summary>
        /// Passes through to the accuracy control's percent values. PutModelDataInEditor sets
        /// AccuracyUnit first and then both percentages.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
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
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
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
        /// <summary>
        /// The current accuracy unit.  PPM, Percent, or Hertz
        /// </summary>
        public CyUnit AccuracyUnit
        {
            // Forwards to the accuracy control, which the designer sets to convert shown values
            // when the unit changes.
            get { return m_accuracyControl.AccuracyUnit; }
            set { m_accuracyControl.AccuracyUnit = value; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public CyFRCKControl()
        {
            InitializeComponent();

            // Restricts the pad list to its items, so SelectedItem is either one of the CyPad
            // entries or null.
            m_padComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

            // Each subscription is removed again in PreformDispose before the designer components
            // are released.
            m_freqNumericUpDown.ValueChanged += new EventHandler(m_freqNumericUpDown_ValueChanged);
            m_padComboBox.SelectedIndexChanged += new EventHandler(m_pinComboBox_SelectedIndexChanged);
            m_accuracyControl.AccuracyChanged += new EventHandler(m_accuracyControl_AccuracyChanged);
        }

        private void PreformDispose()
        {
            m_freqNumericUpDown.ValueChanged -= new EventHandler(m_freqNumericUpDown_ValueChanged);
            m_padComboBox.SelectedIndexChanged -= new EventHandler(m_pinComboBox_SelectedIndexChanged);
            m_accuracyControl.AccuracyChanged -= new EventHandler(m_accuracyControl_AccuracyChanged);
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

        /// <summary>
        /// Runs the base setup with the model clone first. It then shows the control only if that
        /// model knows this clock's ID, which is the same one SignalId returns.
        /// </summary>
        public override void Initialize(CyFmClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            base.Initialize(modelClone, dwrMgr);
            Visible = modelClone.IsKnownClockID("464EAFF0-0B36-455A-92C3-A302779DAAC5");
        }
        #endregion

        #region Overrides

        protected override string DisabledText
        {
            get
            {
                return "Click header to enable the FRCK";
            }
        }

        public override string SignalId
        {
            get
            {
                // Keep in sync with Spec
                return "464EAFF0-0B36-455A-92C3-A302779DAAC5";
            }
        }

        public override string SignalName
        {
            get
            {
                // Falls back to a placeholder name while no model is attached or the model does
                // not know this clock's ID.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                    return "?FRCK?";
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
                return Color.CornflowerBlue;
            }
        }
        #endregion

        #region Data Transfer Overrides

        protected override void PutEditorDataInModel()
        {
            // The pad chosen in the list supplies the port and pin sent to the model.
            var pad = (CyPad)m_padComboBox.SelectedItem;

            // The frequency is read back from the up-down box in MHz and the accuracy comes from
            // the control's Data, together with the header's enabled flag.
            Model.ConfigureFRCK(ClockEnabled
                , Frequency
                , m_accuracyControl.Data
                , pad.Port, pad.PortPin);
            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            ClockEnabled = Model.GetClockEnabled(SignalId);
            var frck = Model.GetClockInfo<CyFMClockInfoFRCK>("464EAFF0-0B36-455A-92C3-A302779DAAC5");

            // Routed through the Frequency setter so the box's decimal places fit the model's
            // value.
            Frequency = Model.GetClockDesiredFreq(SignalId);
            AccuracyUnit = frck.AccuracyDisplayUnit;
            PlusAccuracyPercent = Model.GetClockPlusAccuracyPercent(SignalId);
            MinusAccuracyPercent = Model.GetClockMinusAccuracyPercent(SignalId);

            // Pads are copied into a list and sorted by CyPad's own ordering, so the shown order
            // does not depend on the order of PossibleFRClkPads.
            m_padComboBox.Items.Clear();
            var tmp = new List<CyPad>();
            foreach (var p in Model.PossibleFRClkPads)
                tmp.Add(p);
            tmp.Sort();
            foreach (var p in tmp)
                m_padComboBox.Items.Add(p);

            Frequency = Model.GetClockDesiredFreq(SignalId);
            CyPad selected = null;
            // Finds the first listed pad whose port and pin match the stored port number and
            // offset.
            foreach (CyPad p in m_padComboBox.Items)
            {
                if (p.Port == frck.PortNumber && p.PortPin == frck.PortOffset)
                {
                    selected = p;
                    break;
                }
            }
            // With no match the first pad is chosen; with an empty list the selection becomes
            // null.
            m_padComboBox.SelectedItem = (selected == null && m_padComboBox.Items.Count > 0) ? m_padComboBox.Items[0] : selected;
            // With one pad or none there is no choice to make, so the list is disabled.
            m_padComboBox.Enabled = m_padComboBox.Items.Count > 1;

            base.PutModelDataInEditor();
        }
        #endregion

        #region Component Designer generated code

        private IContainer components;
        private Label label1;
        private Label label2;
        private CyAccuracyControl m_accuracyControl;
        private ComboBox m_padComboBox;
        private NumericUpDown m_freqNumericUpDown;

        /// <summary>
        /// Frequency box and pad list sit in a right-hand column, with the accuracy control below
        /// them. The accuracy control starts in percent and uses one value for plus and minus PPM.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.m_accuracyControl = new CyAccuracyControl();
            this.m_padComboBox = new ComboBox();
            this.m_freqNumericUpDown = new NumericUpDown();
            ((ISupportInitialize)(this.m_freqNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(3, 39);
            this.label1.Name = "label1";
            this.label1.Size = new Size(83, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "Freq (MHz):";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new Point(3, 68);
            this.label2.Name = "label2";
            this.label2.Size = new Size(32, 17);
            this.label2.TabIndex = 4;
            this.label2.Text = "Pin:";
            // 
            // m_accuracyControl
            // 
            this.m_accuracyControl.AccuracyUnit = CyUnit.Percent;
            this.m_accuracyControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_accuracyControl.BackColor = Color.Transparent;
            this.m_accuracyControl.ConvertValueOnUnitChange = true;
            this.m_accuracyControl.ForeColor = Color.Black;
            this.m_accuracyControl.Location = new Point(2, 94);
            this.m_accuracyControl.Margin = new Padding(2);
            this.m_accuracyControl.MinusAccuracyAsPercent = 0D;
            this.m_accuracyControl.Name = "m_accuracyControl";
            this.m_accuracyControl.PlusAccuracyAsPercent = 0D;
            this.m_accuracyControl.Size = new Size(175, 54);
            this.m_accuracyControl.TabIndex = 6;
            this.m_accuracyControl.UseSingleValueForPlusMinusPPM = true;
            // 
            // m_padComboBox
            // 
            this.m_padComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_padComboBox.FormattingEnabled = true;
            this.m_padComboBox.Location = new Point(92, 65);
            this.m_padComboBox.Name = "m_padComboBox";
            this.m_padComboBox.Size = new Size(85, 24);
            this.m_padComboBox.TabIndex = 5;
            // 
            // m_freqNumericUpDown
            // 
            this.m_freqNumericUpDown.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_freqNumericUpDown.Location = new Point(92, 37);
            this.m_freqNumericUpDown.Name = "m_freqNumericUpDown";
            this.m_freqNumericUpDown.Size = new Size(85, 22);
            this.m_freqNumericUpDown.TabIndex = 3;
            // 
            // CyFRCKControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.m_padComboBox);
            this.Controls.Add(this.m_freqNumericUpDown);
            this.Controls.Add(this.m_accuracyControl);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "CyFRCKControl";
            this.Size = new Size(185, 155);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.m_accuracyControl, 0);
            this.Controls.SetChildIndex(this.m_freqNumericUpDown, 0);
            this.Controls.SetChildIndex(this.m_padComboBox, 0);
            ((ISupportInitialize)(this.m_freqNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
