/*
 * A modal WinForms dialog that edits one XTAL clock settings object in place. Each control handler
 * writes its new value straight into m_xtalInfo and then calls SyncUI. SyncUI detaches all
 * handlers, redraws every control from the object, asks the object and m_model for validity
 * messages, and then reattaches the handlers. The object therefore always holds the live edits,
 * and nothing in this class rolls them back. OK and Cancel only set DialogResult and close the
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    /// <summary>
    /// The dialog never keeps a copy of the settings; all state lives in m_xtalInfo and the
    /// controls are only a view of it.
    /// </summary>
    internal class CyXtalMHzEco : CyDialog
    {
        /// <summary>
        /// The caller's settings object; every handler mutates it directly, so changes are visible
        /// through the caller's reference while the dialog is still open.
        /// </summary>
        private readonly CyClockInfoXTAL m_xtalInfo;
        /// <summary>
        /// Passed to the fault recovery check and to the watchdog and feedback entry lists, which
        /// depend on it for their valid values.
        /// </summary>
        private readonly CyP35ClockModel m_model;

        public CyXtalMHzEco(CyP35ClockModel model, CyClockInfoXTAL xtal)
        {
            // The controls are created here, so the error provider alignment and SyncUI below must
            // come after this call.
            InitializeComponent();
            AddHelp("GDE/XTAL_Configuration.htm");

            m_model = model;
            m_xtalInfo = xtal;

            m_errorProvider.SetIconAlignment(m_loadTextbox, ErrorIconAlignment.MiddleLeft);
            m_errorProvider.SetIconAlignment(m_shuntTextbox, ErrorIconAlignment.MiddleLeft);
            m_errorProvider.SetIconAlignment(m_ampiadjTextbox, ErrorIconAlignment.MiddleLeft);
            m_errorProvider.SetIconAlignment(m_timeoutTextbox, ErrorIconAlignment.MiddleLeft);

            // Fills the controls and attaches the event handlers for the first time.
            SyncUI();
        }

        /// <summary>
        /// Copies the valid entries and appends the currently stored but invalid entry, if there is
        /// one, so the combo box can still show the value actually held. The list is then sorted
        /// ascending by Value; valid 2 and 4 plus invalid 3 become 2, 3, 4.
        /// </summary>
        private void PopulateReferenceLevelDropdown(ComboBox comboBox, IEnumerable<CyDisplayValue<byte>> entries, CyDisplayValue<byte> invalidEntry)
        {
            List<CyDisplayValue<byte>> entryList = new List<CyDisplayValue<byte>>(entries);
            if (invalidEntry != null && !entryList.Contains(invalidEntry))
                entryList.Add(invalidEntry);
            entryList.Sort((x, y) => { return x.Value.CompareTo(y.Value); });
            comboBox.DataSource = entryList;
        }

        private void SyncUI()
        {
            // Setting Checked, Text or SelectedValue below raises change events, and each handler
            // calls SyncUI again; detaching first stops that recursion.
            UnhookEvents();

            // Clear out errors
            m_errorProvider.SetError(m_loadTextbox, "");
            m_errorProvider.SetError(m_shuntTextbox, "");
            m_errorProvider.SetError(m_ampiadjTextbox, "");
            m_errorProvider.SetError(m_timeoutTextbox, "");

            m_frequencyControl.Frequency = m_xtalInfo.DesiredFrequency;
            var frequencyErr = m_xtalInfo.CheckFrequency();
            m_errorProvider.SetError(m_frequencyControl, frequencyErr.IsOk ? "" : frequencyErr.Message);
            
            m_accuracyControl.AccuracyUnit = m_xtalInfo.AccuracyUnit;
            m_accuracyControl.MinusAccuracyAsPercent = m_xtalInfo.MinusAccuracyPercent;
            m_accuracyControl.PlusAccuracyAsPercent = m_xtalInfo.PlusAccuracyPercent;

            // The checkbox means "default", so it is the inverse of the custom flag stored in the
            // object.
            m_defaultStabilizationCheckbox.Checked = !m_xtalInfo.UseCustomStabilizationTimeout;
            m_timeoutTextbox.Enabled = m_xtalInfo.UseCustomStabilizationTimeout;
            // The object stores microseconds and the box shows milliseconds: 2500 µs becomes
            // 2500/1000 = "2.5". Invariant culture is used so the decimal separator is always a
            // dot.
            m_timeoutTextbox.Text = ((Decimal)m_xtalInfo.ActualStabilizationTimeUs / 1000).ToString(CultureInfo.InvariantCulture);

            m_haltOnEcoStartUpErrorCheckBox.Checked = m_xtalInfo.HaltOnXTALStartupError;

            var enableFaultRecoveryErr = m_xtalInfo.CheckFaultRecoveryValid(m_model);
            m_errorProvider.SetError(m_enableFaultRecoveryCheckBox, enableFaultRecoveryErr.IsOk ? "" : enableFaultRecoveryErr.Message);
            m_enableFaultRecoveryCheckBox.Checked = m_xtalInfo.EnableFaultRecovery;
            m_useOscVoltagePumpCheckBox.Checked = m_xtalInfo.EnableOscillatorVoltagePumps;

            m_automaticGainControlCheckBox.Checked = m_xtalInfo.EnableAutomaticGainControl;

            // The same out variable is reused for the feedback list below. Its Entry goes into the
            // combo box, and its message goes to the error icon.
            CyDisplayValueErr<byte> invalidValue;
            IEnumerable<CyDisplayValue<byte>> validEntries = m_xtalInfo.GetValidWatchdogEntries(m_model, out invalidValue);
            PopulateReferenceLevelDropdown(m_watchdogDropDown, validEntries, invalidValue.Entry);
            m_errorProvider.SetError(m_watchdogDropDown, invalidValue.IsOk ? "" : invalidValue.Message);

            validEntries = m_xtalInfo.GetValidFeedbackEntries(m_model, out invalidValue);
            PopulateReferenceLevelDropdown(m_feedbackDropDown, validEntries, invalidValue.Entry);
            m_errorProvider.SetError(m_feedbackDropDown, invalidValue.IsOk ? "" : invalidValue.Message);

            // Selection is set only after both DataSource assignments, so the stored level can be
            // found even when it is the appended invalid entry.
            m_feedbackDropDown.SelectedValue = m_xtalInfo.ActualFeedbackReferenceLevel;
            m_watchdogDropDown.SelectedValue = m_xtalInfo.ActualWatchdogReferenceLevel;

            m_manualReferenceLevelsRadioButton.Checked = m_xtalInfo.UseCustomReferenceLevels;
            m_automaticReferenceLevelsRadioButton.Checked = !m_xtalInfo.UseCustomReferenceLevels;

            m_feedbackDropDown.Enabled = m_xtalInfo.UseCustomReferenceLevels;
            m_watchdogDropDown.Enabled = m_xtalInfo.UseCustomReferenceLevels;

            // The feedback level is hidden when automatic gain control is off, but its stored
            // value is left untouched.
            m_feedbackDropDown.Visible = m_xtalInfo.EnableAutomaticGainControl;
            feedbackLabel.Visible = m_xtalInfo.EnableAutomaticGainControl;

            m_automaticAmplitudeRadioButton.Checked = !m_xtalInfo.UseCustomAMPIADJ;
            m_manualAmplitudeRadioButton.Checked = m_xtalInfo.UseCustomAMPIADJ;

            // True in automatic amplitude mode. The shunt and load inputs are shown there, and the
            // AMPIADJ box is read-only and displays the computed ActualAMPIADJ.
            var shouldBeVisible = !m_xtalInfo.UseCustomAMPIADJ;
            m_shuntTextbox.Visible = shouldBeVisible;
            shuntLabel.Visible = shouldBeVisible;
            m_loadTextbox.Visible = shouldBeVisible;
            loadLabel.Visible = shouldBeVisible;
            
            m_ampiadjTextbox.Enabled = !shouldBeVisible;

            m_shuntTextbox.Text = m_xtalInfo.ShuntCapacitancePF.ToString(CultureInfo.InvariantCulture);
            m_loadTextbox.Text = m_xtalInfo.LoadCapacitancePF.ToString(CultureInfo.InvariantCulture);

            // Formatted as "0x" plus two uppercase hex digits, so 10 shows as "0x0A"; the AMPIADJ
            // handlers accept this prefix back.
            m_ampiadjTextbox.Text = "0x" + m_xtalInfo.ActualAMPIADJ.ToString("X2");

            HookupEvents();
        }

        /// <summary>
        /// Must stay the exact mirror of UnhookEvents. A handler added here but not removed there
        /// would be attached again on every SyncUI and fire several times. Text boxes use
        /// Validated, so the object only changes after focus leaves and validation has passed.
        /// </summary>
        private void HookupEvents()
        {
            m_frequencyControl.FrequencyChanged += frequencyControl_FrequencyChanged;
            m_accuracyControl.AccuracyChanged += cyAccuracyControl1_AccuracyChanged;
            m_haltOnEcoStartUpErrorCheckBox.CheckedChanged += m_haltOnEcoStartUpErrorCheckBox_CheckedChanged;
            m_useOscVoltagePumpCheckBox.CheckedChanged += m_useOscVoltagePumpCheckBox_CheckedChanged;
            m_automaticGainControlCheckBox.CheckedChanged += m_automaticGainControlCheckBox_CheckedChanged;
            m_enableFaultRecoveryCheckBox.CheckedChanged += m_enableFaultRecoveryCheckBox_CheckedChanged;
            m_watchdogDropDown.SelectedIndexChanged += watchdogDropDown_SelectedIndexChanged;
            m_feedbackDropDown.SelectedIndexChanged += feedbackDropDown_SelectedIndexChanged;
            // Both buttons of each radio pair share one handler, which reads the manual button's
            // state, so the result is the same whichever button raised the event.
            m_manualReferenceLevelsRadioButton.CheckedChanged += automaticReferenceLevelsRadioButton_CheckedChanged;
            m_automaticReferenceLevelsRadioButton.CheckedChanged += automaticReferenceLevelsRadioButton_CheckedChanged;
            m_shuntTextbox.Validated += shuntTextbox_TextChanged;
            // Validating runs before Validated; setting e.Cancel there keeps focus in the box and
            // skips ampiadjTextbox_TextChanged.
            m_ampiadjTextbox.Validating += ampiadjTextbox_Validating;
            m_ampiadjTextbox.Validated += ampiadjTextbox_TextChanged;
            m_manualAmplitudeRadioButton.CheckedChanged += automaticAmplitudeRadioButton_CheckedChanged;
            m_loadTextbox.Validated += loadTextbox_TextChanged;
            m_automaticAmplitudeRadioButton.CheckedChanged += automaticAmplitudeRadioButton_CheckedChanged;
            m_defaultStabilizationCheckbox.CheckedChanged += defaultStabilizationCheckbox_CheckedChanged;
            m_timeoutTextbox.Validated += timeoutUpDown_ValueChanged;
            m_okButton.Click += okButton_Click;
            m_cancelButton.Click += cancelButton_Click;
        }

        /// <summary>
        /// Removing a delegate that is not attached leaves the event unchanged, so the first call
        /// from the constructor does nothing.
        /// </summary>
        private void UnhookEvents()
        {
            m_frequencyControl.FrequencyChanged -= frequencyControl_FrequencyChanged;
            m_accuracyControl.AccuracyChanged -= cyAccuracyControl1_AccuracyChanged;
            m_haltOnEcoStartUpErrorCheckBox.CheckedChanged -= m_haltOnEcoStartUpErrorCheckBox_CheckedChanged;
            m_useOscVoltagePumpCheckBox.CheckedChanged -= m_useOscVoltagePumpCheckBox_CheckedChanged;
            m_automaticGainControlCheckBox.CheckedChanged -= m_automaticGainControlCheckBox_CheckedChanged;
            m_enableFaultRecoveryCheckBox.CheckedChanged -= m_enableFaultRecoveryCheckBox_CheckedChanged;
            m_watchdogDropDown.SelectedIndexChanged -= watchdogDropDown_SelectedIndexChanged;
            m_feedbackDropDown.SelectedIndexChanged -= feedbackDropDown_SelectedIndexChanged;
            m_manualReferenceLevelsRadioButton.CheckedChanged -= automaticReferenceLevelsRadioButton_CheckedChanged;
            m_automaticReferenceLevelsRadioButton.CheckedChanged -= automaticReferenceLevelsRadioButton_CheckedChanged;
            m_shuntTextbox.Validated -= shuntTextbox_TextChanged;
            m_ampiadjTextbox.Validating -= ampiadjTextbox_Validating;
            m_ampiadjTextbox.Validated -= ampiadjTextbox_TextChanged;
            m_manualAmplitudeRadioButton.CheckedChanged -= automaticAmplitudeRadioButton_CheckedChanged;
            m_loadTextbox.Validated -= loadTextbox_TextChanged;
            m_automaticAmplitudeRadioButton.CheckedChanged -= automaticAmplitudeRadioButton_CheckedChanged;
            m_defaultStabilizationCheckbox.CheckedChanged -= defaultStabilizationCheckbox_CheckedChanged;
            m_timeoutTextbox.Validated -= timeoutUpDown_ValueChanged;
            m_okButton.Click -= okButton_Click;
            m_cancelButton.Click -= cancelButton_Click;
        }

        void automaticReferenceLevelsRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            m_xtalInfo.UseCustomReferenceLevels = m_manualReferenceLevelsRadioButton.Checked;
            SyncUI();
        }

        void automaticAmplitudeRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            m_xtalInfo.UseCustomAMPIADJ = m_manualAmplitudeRadioButton.Checked;
            SyncUI();
        }

        void feedbackDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue holds the boxed byte Value of the bound entry (ValueMember is
            // "Value"), so the cast unboxes it.
            m_xtalInfo.CustomFeedbackReferenceLevel = (byte)m_feedbackDropDown.SelectedValue;
            SyncUI();
        }

        void watchdogDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_xtalInfo.CustomWatchdogReferenceLevel = (byte)m_watchdogDropDown.SelectedValue;
            SyncUI();
        }

        void shuntTextbox_TextChanged(object sender, EventArgs e)
        {
            double requestedShunt;
            // Unparseable text leaves the stored capacitance as it was, and the SyncUI call then
            // rewrites the box with that stored value.
            if (Double.TryParse(m_shuntTextbox.Text, out requestedShunt))
            {
                m_xtalInfo.ShuntCapacitancePF = requestedShunt;
            }
            SyncUI();
        }

        void loadTextbox_TextChanged(object sender, EventArgs e)
        {
            double requestedLoad;
            if (Double.TryParse(m_loadTextbox.Text, out requestedLoad))
            {
                m_xtalInfo.LoadCapacitancePF = requestedLoad;
            }
            SyncUI();
        }

        /// <summary>
        /// Runs after ampiadjTextbox_Validating has passed. "0x1F" takes the hex branch and stores
        /// 31; "31" takes the decimal branch and stores the same value.
        /// </summary>
        private void ampiadjTextbox_TextChanged(object sender, EventArgs e)
        {
            // Checks for "0x" hex strings
            byte newAMPIADJ;
            if (m_ampiadjTextbox.Text.StartsWith("0x"))
            {
                string hexString = m_ampiadjTextbox.Text.Substring(2);
                newAMPIADJ = Convert.ToByte(hexString, 16);
                m_xtalInfo.CustomAMPIADJ = newAMPIADJ;
            }
            else if (Byte.TryParse(m_ampiadjTextbox.Text, out newAMPIADJ))
            {
                m_xtalInfo.CustomAMPIADJ = newAMPIADJ;
            }

            SyncUI();
        }

        void cancelButton_Click(object sender, EventArgs e)
        {
            // The cancel button has CausesValidation set to false, so closing this way does not
            // trigger text box validation first.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        void okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void defaultStabilizationCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            m_xtalInfo.UseCustomStabilizationTimeout = !m_defaultStabilizationCheckbox.Checked;
            SyncUI();
        }

        private void m_enableFaultRecoveryCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            m_xtalInfo.EnableFaultRecovery = m_enableFaultRecoveryCheckBox.Checked;
            SyncUI();
        }

        private void m_useOscVoltagePumpCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            m_xtalInfo.EnableOscillatorVoltagePumps = m_useOscVoltagePumpCheckBox.Checked;
            SyncUI();
        }

        private void m_haltOnEcoStartUpErrorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            m_xtalInfo.HaltOnXTALStartupError = m_haltOnEcoStartUpErrorCheckBox.Checked;
            SyncUI();
        }

        private void m_automaticGainControlCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            m_xtalInfo.EnableAutomaticGainControl = m_automaticGainControlCheckBox.Checked;
            SyncUI();
        }

        /// <summary>
        /// All three accuracy values are copied together, because a unit change in the control can
        /// change the percentages as well.
        /// </summary>
        private void cyAccuracyControl1_AccuracyChanged(object sender, EventArgs e)
        {
            m_xtalInfo.AccuracyUnit = m_accuracyControl.AccuracyUnit;
            m_xtalInfo.PlusAccuracyPercent = m_accuracyControl.PlusAccuracyAsPercent;
            m_xtalInfo.MinusAccuracyPercent = m_accuracyControl.MinusAccuracyAsPercent;

            SyncUI();
        }

        void ampiadjTextbox_Validating(object sender, CancelEventArgs e)
        {
            // Skips the check when an earlier handler has already rejected the input.
            if (e.Cancel)
                return;

            try
            {
                bool isHexInput = false;
                // Parsed as a long rather than a byte, so values above 255 still reach the range
                // check instead of failing to parse.
                long output;

                // Checks for "0x" hex strings
                if (m_ampiadjTextbox.Text.StartsWith("0x"))
                {
                    isHexInput = true;
                    string hexString = m_ampiadjTextbox.Text.Substring(2);
                    output = Convert.ToInt64(hexString, 16);
                }
                else
                {
                    output = Convert.ToInt64(m_ampiadjTextbox.Text);
                }

                // The accepted range is 0 to 31 inclusive. "0x20" parses to 32 and is rejected.
                if (output < 0 || output > 31)
                {
                    if (isHexInput)
                    {
                        // The out-of-range report uses the same base as the input, so "0x20" is
                        // reported with bounds "0x00" and "0x1F".
                        bse.ValueOutOfRange(CyApp.CurrentMsgMgr, "0x" + output.ToString("X"), "0x" + 0.ToString("X2"), "0x" + 31.ToString("X2"));
                    }
                    else
                    {
                        bse.ValueOutOfRange(CyApp.CurrentMsgMgr, output.ToString(CultureInfo.InvariantCulture), 0.ToString(CultureInfo.InvariantCulture), 31.ToString(CultureInfo.InvariantCulture));
                    }
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                // Covers text that cannot be parsed, such as an empty box, non-digits or a long
                // overflow. The icon stays until the next SyncUI clears it.
                m_errorProvider.SetError(m_ampiadjTextbox, ex.Message);
                e.Cancel = true;
            }
        }

        void frequencyControl_FrequencyChanged(object sender, EventArgs e)
        {
            m_xtalInfo.DesiredFrequency = m_frequencyControl.Frequency;
            SyncUI();
        }

        void timeoutUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Converts the typed milliseconds back to microseconds: "5" is stored as 5000.
            m_xtalInfo.CustomStabilizationTimeUs = Convert.ToUInt32(m_timeoutTextbox.Text) * 1000;
            SyncUI();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns both error providers, so disposing it releases them with the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private CheckBox m_haltOnEcoStartUpErrorCheckBox;
        private CheckBox m_useOscVoltagePumpCheckBox;
        private GroupBox groupBox1;
        private Label m_freqLabel;
        private CheckBox m_automaticGainControlCheckBox;
        private CheckBox m_enableFaultRecoveryCheckBox;
        private CyOkButton m_okButton;
        private CyCancelButton m_cancelButton;
        private GroupBox groupBox3;
        private Label label4;
        private Label feedbackLabel;
        private GroupBox groupBox4;
        private CyNumberTextBox m_shuntTextbox;
        private Label shuntLabel;
        private CyNumberTextBox m_ampiadjTextbox;
        private CyNumberTextBox m_loadTextbox;
        private Label label5;
        private Label loadLabel;
        private ComboBox m_watchdogDropDown;
        private ComboBox m_feedbackDropDown;
        private RadioButton m_manualReferenceLevelsRadioButton;
        private RadioButton m_automaticReferenceLevelsRadioButton;
        private RadioButton m_automaticAmplitudeRadioButton;
        private Label label6;
        private CheckBox m_defaultStabilizationCheckbox;
        private RadioButton m_manualAmplitudeRadioButton;
        private CyFreqControl m_frequencyControl;
        private CyAccuracyControl m_accuracyControl;
        /// <summary>
        /// Shows every validity message. SyncUI clears the text box icons and then sets the others
        /// again on each pass.
        /// </summary>
        private ErrorProvider m_errorProvider;
        private ErrorProvider m_warnProvider;
        private CyNumberTextBox m_timeoutTextbox;

        /// <summary>
        /// Builds the layout. AcceptButton and CancelButton map Enter and Esc to the OK and Cancel
        /// buttons. The error providers are wrapped in BeginInit and EndInit so that their
        /// ContainerControl is applied once setup is complete.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CyXtalMHzEco));
            m_haltOnEcoStartUpErrorCheckBox = new CheckBox();
            m_useOscVoltagePumpCheckBox = new CheckBox();
            groupBox1 = new GroupBox();
            m_freqLabel = new Label();
            m_automaticGainControlCheckBox = new CheckBox();
            m_enableFaultRecoveryCheckBox = new CheckBox();
            m_okButton = new CyOkButton();
            m_cancelButton = new CyCancelButton();
            groupBox3 = new GroupBox();
            m_watchdogDropDown = new ComboBox();
            m_feedbackDropDown = new ComboBox();
            label4 = new Label();
            feedbackLabel = new Label();
            m_manualReferenceLevelsRadioButton = new RadioButton();
            m_automaticReferenceLevelsRadioButton = new RadioButton();
            groupBox4 = new GroupBox();
            m_shuntTextbox = new CyNumberTextBox();
            shuntLabel = new Label();
            m_ampiadjTextbox = new CyNumberTextBox();
            m_manualAmplitudeRadioButton = new RadioButton();
            m_loadTextbox = new CyNumberTextBox();
            label5 = new Label();
            loadLabel = new Label();
            m_automaticAmplitudeRadioButton = new RadioButton();
            m_timeoutTextbox = new CyNumberTextBox();
            label6 = new Label();
            m_defaultStabilizationCheckbox = new CheckBox();
            m_frequencyControl = new CyFreqControl();
            m_errorProvider = new ErrorProvider(components);
            m_warnProvider = new ErrorProvider(components);
            m_accuracyControl = new CyAccuracyControl();
            groupBox3.SuspendLayout();
            groupBox4.SuspendLayout();
            ((ISupportInitialize)m_errorProvider).BeginInit();
            ((ISupportInitialize)m_warnProvider).BeginInit();
            SuspendLayout();
            // 
            // m_haltOnEcoStartUpErrorCheckBox
            // 
            m_haltOnEcoStartUpErrorCheckBox.AutoSize = true;
            m_haltOnEcoStartUpErrorCheckBox.Location = new Point(10, 201);
            m_haltOnEcoStartUpErrorCheckBox.Name = "m_haltOnEcoStartUpErrorCheckBox";
            m_haltOnEcoStartUpErrorCheckBox.Size = new Size(197, 21);
            m_haltOnEcoStartUpErrorCheckBox.TabIndex = 6;
            m_haltOnEcoStartUpErrorCheckBox.Text = "Halt on XTAL startup error";
            m_haltOnEcoStartUpErrorCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_useOscVoltagePumpCheckBox
            // 
            m_useOscVoltagePumpCheckBox.AutoSize = true;
            m_useOscVoltagePumpCheckBox.Location = new Point(10, 122);
            m_useOscVoltagePumpCheckBox.Name = "m_useOscVoltagePumpCheckBox";
            m_useOscVoltagePumpCheckBox.Size = new Size(230, 21);
            m_useOscVoltagePumpCheckBox.TabIndex = 3;
            m_useOscVoltagePumpCheckBox.Text = "Enable oscillator voltage pumps";
            m_useOscVoltagePumpCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupBox1.Location = new Point(5, 334);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(496, 10);
            groupBox1.TabIndex = 17;
            groupBox1.TabStop = false;
            // 
            // m_freqLabel
            // 
            m_freqLabel.AutoSize = true;
            m_freqLabel.BackColor = Color.Transparent;
            m_freqLabel.ForeColor = Color.Black;
            m_freqLabel.Location = new Point(7, 9);
            m_freqLabel.Name = "m_freqLabel";
            m_freqLabel.Size = new Size(79, 17);
            m_freqLabel.TabIndex = 16;
            m_freqLabel.Text = "Frequency:";
            // 
            // m_automaticGainControlCheckBox
            // 
            m_automaticGainControlCheckBox.AutoSize = true;
            m_automaticGainControlCheckBox.Location = new Point(6, 72);
            m_automaticGainControlCheckBox.Name = "m_automaticGainControlCheckBox";
            m_automaticGainControlCheckBox.Size = new Size(217, 21);
            m_automaticGainControlCheckBox.TabIndex = 2;
            m_automaticGainControlCheckBox.Text = "Enable automatic gain control";
            m_automaticGainControlCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_enableFaultRecoveryCheckBox
            // 
            m_enableFaultRecoveryCheckBox.AutoSize = true;
            m_enableFaultRecoveryCheckBox.Location = new Point(10, 95);
            m_enableFaultRecoveryCheckBox.Name = "m_enableFaultRecoveryCheckBox";
            m_enableFaultRecoveryCheckBox.Size = new Size(164, 21);
            m_enableFaultRecoveryCheckBox.TabIndex = 2;
            m_enableFaultRecoveryCheckBox.Text = "Enable fault recovery";
            m_enableFaultRecoveryCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_okButton
            // 
            m_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_okButton.AutoSize = true;
            m_okButton.DialogResult = DialogResult.OK;
            m_okButton.FlatStyle = FlatStyle.System;
            m_okButton.Location = new Point(292, 349);
            m_okButton.Name = "m_okButton";
            m_okButton.Size = new Size(98, 31);
            m_okButton.TabIndex = 9;
            m_okButton.Text = "OK";
            m_okButton.UseVisualStyleBackColor = true;
            // 
            // m_cancelButton
            // 
            m_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_cancelButton.AutoSize = true;
            m_cancelButton.CausesValidation = false;
            m_cancelButton.DialogResult = DialogResult.Cancel;
            m_cancelButton.FlatStyle = FlatStyle.System;
            m_cancelButton.Location = new Point(396, 349);
            m_cancelButton.Name = "m_cancelButton";
            m_cancelButton.Size = new Size(98, 31);
            m_cancelButton.TabIndex = 10;
            m_cancelButton.Text = "Cancel";
            m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            groupBox3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox3.Controls.Add(m_watchdogDropDown);
            groupBox3.Controls.Add(m_feedbackDropDown);
            groupBox3.Controls.Add(label4);
            groupBox3.Controls.Add(feedbackLabel);
            groupBox3.Controls.Add(m_manualReferenceLevelsRadioButton);
            groupBox3.Controls.Add(m_automaticReferenceLevelsRadioButton);
            groupBox3.Controls.Add(m_automaticGainControlCheckBox);
            groupBox3.Location = new Point(244, 6);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(250, 160);
            groupBox3.TabIndex = 7;
            groupBox3.TabStop = false;
            groupBox3.Text = "Reference levels";
            // 
            // m_watchdogDropDown
            // 
            m_watchdogDropDown.DisplayMember = "Value";
            m_watchdogDropDown.DropDownStyle = ComboBoxStyle.DropDownList;
            m_watchdogDropDown.FormattingEnabled = true;
            m_watchdogDropDown.Location = new Point(83, 97);
            m_watchdogDropDown.Name = "m_watchdogDropDown";
            m_watchdogDropDown.Size = new Size(46, 24);
            m_watchdogDropDown.TabIndex = 3;
            m_watchdogDropDown.ValueMember = "Value";
            // 
            // m_feedbackDropDown
            // 
            m_feedbackDropDown.DisplayMember = "Value";
            m_feedbackDropDown.DropDownStyle = ComboBoxStyle.DropDownList;
            m_feedbackDropDown.FormattingEnabled = true;
            m_feedbackDropDown.Location = new Point(83, 127);
            m_feedbackDropDown.Name = "m_feedbackDropDown";
            m_feedbackDropDown.Size = new Size(46, 24);
            m_feedbackDropDown.TabIndex = 4;
            m_feedbackDropDown.ValueMember = "Value";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(6, 100);
            label4.Name = "label4";
            label4.Size = new Size(76, 17);
            label4.TabIndex = 3;
            label4.Text = "Watchdog:";
            // 
            // feedbackLabel
            // 
            feedbackLabel.AutoSize = true;
            feedbackLabel.Location = new Point(6, 130);
            feedbackLabel.Name = "feedbackLabel";
            feedbackLabel.Size = new Size(74, 17);
            feedbackLabel.TabIndex = 2;
            feedbackLabel.Text = "Feedback:";
            // 
            // m_manualReferenceLevelsRadioButton
            // 
            m_manualReferenceLevelsRadioButton.AutoSize = true;
            m_manualReferenceLevelsRadioButton.Location = new Point(7, 45);
            m_manualReferenceLevelsRadioButton.Name = "m_manualReferenceLevelsRadioButton";
            m_manualReferenceLevelsRadioButton.Size = new Size(75, 21);
            m_manualReferenceLevelsRadioButton.TabIndex = 1;
            m_manualReferenceLevelsRadioButton.TabStop = true;
            m_manualReferenceLevelsRadioButton.Text = "Manual";
            m_manualReferenceLevelsRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_automaticReferenceLevelsRadioButton
            // 
            m_automaticReferenceLevelsRadioButton.AutoSize = true;
            m_automaticReferenceLevelsRadioButton.Location = new Point(7, 22);
            m_automaticReferenceLevelsRadioButton.Name = "m_automaticReferenceLevelsRadioButton";
            m_automaticReferenceLevelsRadioButton.Size = new Size(91, 21);
            m_automaticReferenceLevelsRadioButton.TabIndex = 0;
            m_automaticReferenceLevelsRadioButton.TabStop = true;
            m_automaticReferenceLevelsRadioButton.Text = "Automatic";
            m_automaticReferenceLevelsRadioButton.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            groupBox4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox4.Controls.Add(m_shuntTextbox);
            groupBox4.Controls.Add(shuntLabel);
            groupBox4.Controls.Add(m_ampiadjTextbox);
            groupBox4.Controls.Add(m_manualAmplitudeRadioButton);
            groupBox4.Controls.Add(m_loadTextbox);
            groupBox4.Controls.Add(label5);
            groupBox4.Controls.Add(loadLabel);
            groupBox4.Controls.Add(m_automaticAmplitudeRadioButton);
            groupBox4.Location = new Point(244, 173);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new Size(250, 162);
            groupBox4.TabIndex = 8;
            groupBox4.TabStop = false;
            groupBox4.Text = "Amplitude adjustment";
            // 
            // m_shuntTextbox
            // 
            m_shuntTextbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_shuntTextbox.Location = new Point(201, 75);
            m_shuntTextbox.MaxValue = double.MaxValue;
            m_shuntTextbox.MinValue = 0d;
            m_shuntTextbox.Name = "m_shuntTextbox";
            m_shuntTextbox.RequireInteger = false;
            m_shuntTextbox.Size = new Size(43, 22);
            m_shuntTextbox.TabIndex = 2;
            // 
            // shuntLabel
            // 
            shuntLabel.AutoSize = true;
            shuntLabel.Location = new Point(5, 75);
            shuntLabel.Name = "shuntLabel";
            shuntLabel.Size = new Size(189, 17);
            shuntLabel.TabIndex = 10;
            shuntLabel.Text = "Shunt capacitance - C0 (pF):";
            // 
            // m_ampiadjTextbox
            // 
            m_ampiadjTextbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_ampiadjTextbox.Location = new Point(201, 131);
            m_ampiadjTextbox.MaxValue = double.MaxValue;
            m_ampiadjTextbox.MinValue = double.MinValue;
            m_ampiadjTextbox.Name = "m_ampiadjTextbox";
            m_ampiadjTextbox.RequireInteger = true;
            m_ampiadjTextbox.Size = new Size(43, 22);
            m_ampiadjTextbox.TabIndex = 4;
            // 
            // m_manualAmplitudeRadioButton
            // 
            m_manualAmplitudeRadioButton.AutoSize = true;
            m_manualAmplitudeRadioButton.Location = new Point(7, 49);
            m_manualAmplitudeRadioButton.Name = "m_manualAmplitudeRadioButton";
            m_manualAmplitudeRadioButton.Size = new Size(75, 21);
            m_manualAmplitudeRadioButton.TabIndex = 1;
            m_manualAmplitudeRadioButton.TabStop = true;
            m_manualAmplitudeRadioButton.Text = "Manual";
            m_manualAmplitudeRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_loadTextbox
            // 
            m_loadTextbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_loadTextbox.Location = new Point(201, 103);
            m_loadTextbox.MaxValue = double.MaxValue;
            m_loadTextbox.MinValue = 0d;
            m_loadTextbox.Name = "m_loadTextbox";
            m_loadTextbox.RequireInteger = false;
            m_loadTextbox.Size = new Size(43, 22);
            m_loadTextbox.TabIndex = 3;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(6, 131);
            label5.Name = "label5";
            label5.Size = new Size(169, 17);
            label5.TabIndex = 7;
            label5.Text = "Amplifier gain (AMPIADJ):";
            // 
            // loadLabel
            // 
            loadLabel.AutoSize = true;
            loadLabel.Location = new Point(5, 103);
            loadLabel.Name = "loadLabel";
            loadLabel.Size = new Size(184, 17);
            loadLabel.TabIndex = 6;
            loadLabel.Text = "Load capacitance - CL (pF):";
            // 
            // m_automaticAmplitudeRadioButton
            // 
            m_automaticAmplitudeRadioButton.AutoSize = true;
            m_automaticAmplitudeRadioButton.Location = new Point(7, 26);
            m_automaticAmplitudeRadioButton.Name = "m_automaticAmplitudeRadioButton";
            m_automaticAmplitudeRadioButton.Size = new Size(91, 21);
            m_automaticAmplitudeRadioButton.TabIndex = 0;
            m_automaticAmplitudeRadioButton.TabStop = true;
            m_automaticAmplitudeRadioButton.Text = "Automatic";
            m_automaticAmplitudeRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_timeoutTextbox
            // 
            m_timeoutTextbox.Location = new Point(154, 173);
            m_timeoutTextbox.MaxValue = double.MaxValue;
            m_timeoutTextbox.MinValue = 0d;
            m_timeoutTextbox.Name = "m_timeoutTextbox";
            m_timeoutTextbox.RequireInteger = true;
            m_timeoutTextbox.Size = new Size(77, 22);
            m_timeoutTextbox.TabIndex = 5;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(8, 176);
            label6.Name = "label6";
            label6.Size = new Size(140, 17);
            label6.TabIndex = 1;
            label6.Text = "Startup timeout (ms):";
            // 
            // m_defaultStabilizationCheckbox
            // 
            m_defaultStabilizationCheckbox.AutoSize = true;
            m_defaultStabilizationCheckbox.Location = new Point(10, 149);
            m_defaultStabilizationCheckbox.Name = "m_defaultStabilizationCheckbox";
            m_defaultStabilizationCheckbox.Size = new Size(200, 21);
            m_defaultStabilizationCheckbox.TabIndex = 4;
            m_defaultStabilizationCheckbox.Text = "Use default startup timeout";
            m_defaultStabilizationCheckbox.UseVisualStyleBackColor = true;
            // 
            // m_frequencyControl
            // 
            m_frequencyControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_frequencyControl.BackColor = Color.Transparent;
            m_frequencyControl.ConvertWhenSwitchingUnits = true;
            m_frequencyControl.DisplayHzAsOption = false;
            m_frequencyControl.Location = new Point(92, 6);
            m_frequencyControl.MaximumFreq = null;
            m_frequencyControl.MinimumFreq = null;
            m_frequencyControl.Name = "m_frequencyControl";
            m_frequencyControl.Size = new Size(139, 24);
            m_frequencyControl.TabIndex = 0;
            m_frequencyControl.UserCanSetUnits = true;
            // 
            // m_errorProvider
            // 
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_errorProvider.ContainerControl = this;
            // 
            // m_warnProvider
            // 
            m_warnProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_warnProvider.ContainerControl = this;
            m_warnProvider.Icon = (Icon)resources.GetObject("m_warnProvider.Icon");
            // 
            // m_accuracyControl
            // 
            m_accuracyControl.AccuracyUnit = CyUnit.PPM;
            m_accuracyControl.ConvertValueOnUnitChange = true;
            m_accuracyControl.Location = new Point(7, 36);
            m_accuracyControl.MinusAccuracyAsPercent = 0d;
            m_accuracyControl.Name = "m_accuracyControl";
            m_accuracyControl.PlusAccuracyAsPercent = 0d;
            m_accuracyControl.Size = new Size(224, 53);
            m_accuracyControl.TabIndex = 1;
            m_accuracyControl.UseSingleValueForPlusMinusPPM = false;
            // 
            // CyXtalMHzEco
            // 
            AcceptButton = m_okButton;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = m_cancelButton;
            ClientSize = new Size(503, 392);
            Controls.Add(groupBox3);
            Controls.Add(m_timeoutTextbox);
            Controls.Add(m_accuracyControl);
            Controls.Add(label6);
            Controls.Add(m_frequencyControl);
            Controls.Add(m_defaultStabilizationCheckbox);
            Controls.Add(m_haltOnEcoStartUpErrorCheckBox);
            Controls.Add(groupBox4);
            Controls.Add(m_useOscVoltagePumpCheckBox);
            Controls.Add(m_enableFaultRecoveryCheckBox);
            Controls.Add(m_cancelButton);
            Controls.Add(m_okButton);
            Controls.Add(groupBox1);
            Controls.Add(m_freqLabel);
            MaximumSize = new Size(800, 600);
            MinimumSize = new Size(521, 437);
            Name = "CyXtalMHzEco";
            Text = "XTAL Configuration";
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            ((ISupportInitialize)m_errorProvider).EndInit();
            ((ISupportInitialize)m_warnProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
