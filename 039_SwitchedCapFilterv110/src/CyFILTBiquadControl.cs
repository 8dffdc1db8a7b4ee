/*
 * Builds the filter settings panel as a fixed column of rows and keeps it in step with one
 * connected settings object. ConnectToSettings fills every control while m_loading is set, so the
 * change events this raises do nothing. It then recomputes the sample rate once. After that, each
 * control event goes through Edit or EditNumber: the value is checked and written to the settings,
 * the sample rate is recomputed, and SendInterfaceNotifier is raised. Rejected numbers are marked
 * on their box and kept in m_errors until the text becomes valid, and GetErrors reports them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using SwitchedCapFilter_v1_10.Controller;

namespace SwitchedCapFilter_v1_10
{
    /// <summary>
    /// The filter settings panel: pass type, corner or centre frequency, notch or bandwidth, gain, sample
    /// rate source and modbit. Each edit goes into the connected settings, the sample rate is worked out
    /// again from the clock, and the settings' notifier redraws the response. It also shows the achieved
    /// frequency and gain and the final coefficients.
    /// </summary>
    public class CyFILTBiquadControl : UserControl
    {
        /// <summary>
        /// Bit of the display-settings word that records whether the coefficient box is shown;
        /// LoadDisplaySettings reads it and DisplaySettings writes it.
        /// </summary>
        private const int SHOW_COEFFICIENTS_BIT = 0;

        private CyFILTBiquadSettings m_settings;
        /// <summary>
        /// Starts as an empty delegate, so the coefficient link can call it before
        /// SetDisplayNotifier supplies one.
        /// </summary>
        private Notifier m_displayNotifier = delegate { };
        /// <summary>
        /// True while controls are being filled from code; Edit and EditNumber then ignore the
        /// change events, so filling a box neither writes it back nor recomputes the rate.
        /// </summary>
        private bool m_loading;
        /// <summary>
        /// Keyed by control, so each box holds at most one message, and a valid value removes it.
        /// </summary>
        private readonly Dictionary<Control, string> m_errors = new Dictionary<Control, string>();
        private readonly ErrorProvider m_errorProvider = new ErrorProvider();
        /// <summary>Shows an unknown clock: the sample rate then stays as it was saved, which is no error.</summary>
        private readonly ErrorProvider m_infoProvider = new ErrorProvider();

        private readonly ComboBox comboBoxFilterType = new ComboBox() { Name = "comboBoxFilterType", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Label labelShape = new Label() { Name = "labelShape" };
        private readonly Label labelPrimary = new Label() { Name = "labelPrimary" };
        private readonly TextBox textBoxPrimary = new TextBox() { Name = "textBoxPrimary" };
        private readonly CheckBox checkBoxNotch = new CheckBox() { Name = "checkBoxNotch", Text = "Notch" };
        private readonly Label labelSecondary = new Label() { Name = "labelSecondary" };
        private readonly TextBox textBoxSecondary = new TextBox() { Name = "textBoxSecondary" };
        private readonly TextBox textBoxGain = new TextBox() { Name = "textBoxGain" };
        private readonly ComboBox comboBoxGainScale = new ComboBox() { Name = "comboBoxGainScale", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox comboBoxSampleRateSource = new ComboBox() { Name = "comboBoxSampleRateSource", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox textBoxSampleRate = new TextBox() { Name = "textBoxSampleRate" };
        private readonly Label labelSampleRate = new Label() { Name = "labelSampleRate" };
        private readonly CheckBox checkBoxModBit = new CheckBox() { Name = "checkBoxModBit", Text = "Modbit" };
        private readonly Label labelAchievedFrequency = new Label() { Name = "labelAchievedFrequency" };
        private readonly Label labelAchievedGain = new Label() { Name = "labelAchievedGain" };
        private readonly LinkLabel linkCoefficients = new LinkLabel() { Name = "linkCoefficients" };
        private readonly TextBox textBoxCoefficients = new TextBox() { Name = "textBoxCoefficients", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public CyFILTBiquadControl()
        {
            // The handlers and ConnectToSettings convert between SelectedIndex and the enum values
            // by cast, so each list's item order must follow its enum's numbering.
            comboBoxFilterType.Items.AddRange(new object[] { Resources.LowPassText, Resources.HighPassText, Resources.BandPassText, Resources.BandStopText });
            comboBoxGainScale.Items.AddRange(new object[] { Resources.GaindBText, Resources.GainLinearText });
            comboBoxSampleRateSource.Items.AddRange(new object[] { Resources.SampleRateSourceAutoText, Resources.SampleRateSourceUserText, Resources.SampleRateSourceExternalText });
            labelShape.Text = Resources.ButterworthText;

            AddRow(new Label() { Text = Resources.BiquadText }, comboBoxFilterType);
            AddRow(new Label(), labelShape);
            AddRow(labelPrimary, textBoxPrimary);
            AddRow(checkBoxNotch, null);
            AddRow(labelSecondary, textBoxSecondary);
            AddRow(textBoxGain, comboBoxGainScale);
            AddRow(comboBoxSampleRateSource, textBoxSampleRate);
            AddRow(new Label(), labelSampleRate);
            AddRow(checkBoxModBit, null);
            AddRow(labelAchievedFrequency, null);
            AddRow(labelAchievedGain, null);
            AddRow(linkCoefficients, null);
            // The coefficient box sits under the last row at m_rowTop, so it has to be placed
            // after every AddRow call.
            textBoxCoefficients.Bounds = new Rectangle(3, m_rowTop, 270, 240);
            Controls.Add(textBoxCoefficients);
            m_errorProvider.ContainerControl = this;
            m_infoProvider.ContainerControl = this;
            SetCoefficientsVisible(true);

            comboBoxFilterType.SelectedIndexChanged += delegate { Edit(() => m_settings.PassType = (CyFilterPass)comboBoxFilterType.SelectedIndex); };
            comboBoxSampleRateSource.SelectedIndexChanged += delegate { Edit(() => m_settings.SampleRateSource = (CyFilterSampleSource)comboBoxSampleRateSource.SelectedIndex); };
            // After a scale change the gain box is rewritten in the new unit; ShowGainSetting sets
            // m_loading so that rewrite is not parsed back as a new gain.
            comboBoxGainScale.SelectedIndexChanged += delegate { Edit(() => { m_settings.GainScale = (CyFilterGainScale)comboBoxGainScale.SelectedIndex; ShowGainSetting(); }); };
            checkBoxNotch.CheckedChanged += delegate { Edit(() => m_settings.NotchEnabled = checkBoxNotch.Checked); };
            checkBoxModBit.CheckedChanged += delegate { Edit(() => m_settings.ModBitEnabled = checkBoxModBit.Checked); };
            textBoxPrimary.TextChanged += delegate { EditNumber(textBoxPrimary, false, x => m_settings.PrimaryFrequency = x); };
            textBoxSecondary.TextChanged += delegate { EditNumber(textBoxSecondary, false, x => m_settings.SecondaryFrequency = x); };
            textBoxSampleRate.TextChanged += delegate { EditNumber(textBoxSampleRate, false, x => m_settings.UserSampleRate = x); };
            // The allowance is worked out on each change, so it follows the current scale: in dB,
            // 0 or a negative gain is accepted, while a linear gain must be above 0.
            textBoxGain.TextChanged += delegate { EditNumber(textBoxGain, m_settings != null && m_settings.GainScale == CyFilterGainScale.DB, SetGain); };
            // Only the view changes here; the settings are not touched, and the display notifier
            // is told.
            linkCoefficients.LinkClicked += delegate { SetCoefficientsVisible(!textBoxCoefficients.Visible); m_displayNotifier(); };
            Load += new EventHandler(CyFILTTextBoxImprovement.MainContainer_Load);
        }

        /// <summary>
        /// Top of the next row; AddRow adds 26 each time, so the first row sits at 3, the second at
        /// 29, and the call order is the top-to-bottom layout.
        /// </summary>
        private int m_rowTop = 3;

        // One row of the panel: a control at the left and one beside it (or none, the left one taking the row).
        private void AddRow(Control left, Control right)
        {
            left.AutoSize = true;
            left.Location = new Point(3, m_rowTop);
            Controls.Add(left);
            if (right != null)
            {
                // The right-hand control fills the column from x 145, 125 wide, keeping its own
                // height.
                right.Bounds = new Rectangle(145, m_rowTop, 125, right.Height);
                Controls.Add(right);
            }
            m_rowTop += 26;
        }

        public void ConnectToSettings(CyFILTBiquadSettings settings)
        {
            m_settings = settings;
            m_loading = true;
            comboBoxFilterType.SelectedIndex = (int)settings.PassType;
            comboBoxGainScale.SelectedIndex = (int)settings.GainScale;
            comboBoxSampleRateSource.SelectedIndex = (int)settings.SampleRateSource;
            textBoxPrimary.Text = settings.PrimaryFrequency.ToString(CultureInfo.CurrentCulture);
            textBoxSecondary.Text = settings.SecondaryFrequency.ToString(CultureInfo.CurrentCulture);
            textBoxSampleRate.Text = settings.UserSampleRate.ToString(CultureInfo.CurrentCulture);
            checkBoxNotch.Checked = settings.NotchEnabled;
            checkBoxModBit.Checked = settings.ModBitEnabled;
            // ShowGainSetting restores m_loading to its earlier value, so loading stays true
            // through this call.
            ShowGainSetting();
            // Loading is cleared before the recompute so the sample rate is worked out once for
            // the whole load.
            m_loading = false;
            UpdateClockInformation();
        }

        public CyFILTBiquadSettings GetSettings()
        {
            return m_settings;
        }

        /// <summary>
        /// Works the sample rate out again from the settings' clocks and source (auto: from the filter's
        /// frequency; user: the nearest the clock divides to; external: a quarter of the clock), then
        /// lets the settings notify their change.
        /// </summary>
        public void UpdateClockInformation()
        {
            if (m_settings == null)
                return;
            // Low and high pass use corner and notch wording with a notch check box. Band-pass and
            // band-stop use centre and bandwidth wording, hide the check box, and always enable
            // the secondary box.
            bool pass = m_settings.PassType == CyFilterPass.LOW_PASS || m_settings.PassType == CyFilterPass.HIGH_PASS;
            labelPrimary.Text = pass ? Resources.CornerFreqLabelText : Resources.CenterFreqLabelText;
            labelSecondary.Text = pass ? Resources.NotchFreqLabelText : Resources.BandwidthLabelText;
            checkBoxNotch.Visible = pass;
            textBoxSecondary.Enabled = !pass || m_settings.NotchEnabled;
            textBoxSampleRate.Enabled = m_settings.SampleRateSource == CyFilterSampleSource.USER;

            double charFreq = CyScheduler.GetFilterCharFreq_kHz(m_settings.PassType, m_settings.PrimaryFrequency, m_settings.SecondaryFrequency);
            double sampleRate;
            int divider;
            // The info mark is cleared first, so it appears only when the selected clock is
            // unknown in this call.
            m_infoProvider.SetError(comboBoxSampleRateSource, "");
            if (m_settings.SampleRateSourceIsExternal)
            {
                if (m_settings.ExternalClockData == null)
                    m_infoProvider.SetError(comboBoxSampleRateSource, Resources.ErrMsgExternalClockUnknown);
                else
                    m_settings.SampleRate = m_settings.ExternalClockData.Frequency * Math.Pow(10, m_settings.ExternalClockData.UnitAsExponent) / 4 / 1000;
            }
            else if (m_settings.InternalClockData == null)
                m_infoProvider.SetError(comboBoxSampleRateSource, Resources.ErrMsgInternalClockUnknown);
            else
            {
                if (m_settings.SampleRateSource == CyFilterSampleSource.AUTO)
                    CyScheduler.GetAutoSampleRate_kHz(m_settings.InternalClockData, charFreq, out sampleRate, out divider);
                else
                    CyScheduler.GetUserSampleRate_kHz(m_settings.InternalClockData, m_settings.UserSampleRate, charFreq, out sampleRate, out divider);
                m_settings.SampleRate = sampleRate;
                m_settings.UabClockDivider = divider;
            }
            // Up to three decimals: 250 shows as "250 kHz", 12.3456 as "12.346 kHz".
            labelSampleRate.Text = String.Format("{0:0.###} kHz", m_settings.SampleRate);
            // The notifier is sent on every path, including an unknown clock.
            m_settings.SendInterfaceNotifier();
        }

        internal void LoadDisplaySettings(int bits)
        {
            SetCoefficientsVisible(CyM_bit_operat.IsTrue(bits, SHOW_COEFFICIENTS_BIT));
        }

        internal int DisplaySettings()
        {
            int bits = 0;
            if (textBoxCoefficients.Visible)
                CyM_bit_operat.AddBit(ref bits, SHOW_COEFFICIENTS_BIT);
            return bits;
        }

        public void SetDisplayNotifier(Notifier n)
        {
            m_displayNotifier = n;
        }

        public void WriteFinalCoefficientsToTextBox(string coefficients)
        {
            textBoxCoefficients.Text = coefficients;
        }

        public void ShowGain(double gain)
        {
            // Reads m_settings without a null check, so it must not be called before
            // ConnectToSettings; in linear scale the unit text is empty.
            labelAchievedGain.Text = String.Format("Achieved gain: {0} {1}", gain, m_settings.GainScale == CyFilterGainScale.DB ? Resources.GaindBText : "");
        }

        public void ShowPrimaryFrequency(double frequency)
        {
            // Before settings are connected, the corner wording is used.
            bool pass = m_settings == null || m_settings.PassType == CyFilterPass.LOW_PASS || m_settings.PassType == CyFilterPass.HIGH_PASS;
            labelAchievedFrequency.Text = String.Format("{0} {1} kHz", pass ? Resources.AchievedCornerText : Resources.AchievedCenterText, frequency);
        }

        public IEnumerable<CyCustErr> GetErrors()
        {
            // A new list is built on each call, with one error per box that holds a rejected
            // number.
            List<CyCustErr> errors = new List<CyCustErr>();
            foreach (string message in m_errors.Values)
                errors.Add(new CyCustErr(message));
            return errors;
        }

        private void SetCoefficientsVisible(bool visible)
        {
            textBoxCoefficients.Visible = visible;
            linkCoefficients.Text = visible ? Resources.HideCoefficientText : Resources.ShowCoefficientText;
        }

        private void ShowGainSetting()
        {
            // The box shows whichever stored gain matches the current scale; both are kept in step
            // by SetGain.
            double gain = m_settings.GainScale == CyFilterGainScale.DB ? m_settings.FilterGaindB : m_settings.FilterGainLinear;
            bool loading = m_loading;
            m_loading = true;
            // m_loading is restored rather than cleared, so this also works inside
            // ConnectToSettings.
            textBoxGain.Text = gain.ToString(CultureInfo.CurrentCulture);
            m_loading = loading;
        }

        private void SetGain(double gain)
        {
            if (m_settings.GainScale == CyFilterGainScale.DB)
            {
                // Both forms are stored so a scale change needs no conversion; for example, 6 dB
                // gives 10^(6/20) ≈ 1.995 linear.
                m_settings.FilterGainLinear = Math.Pow(10, gain / 20);
                m_settings.FilterGaindB = gain;
            }
            else
            {
                m_settings.FilterGainLinear = gain;
                // For example, 2 linear gives 20·log10(2) ≈ 6.02 dB; EditNumber has already
                // refused 0 and negatives on this scale.
                m_settings.FilterGaindB = 20 * Math.Log10(gain);
            }
        }

        private void Edit(Action change)
        {
            if (m_loading || m_settings == null)
                return;
            change();
            // Each accepted edit recomputes the sample rate, since pass type, frequencies and
            // source all feed it.
            UpdateClockInformation();
        }

        // A number the box holds goes into the settings; gain in dB may be 0 or below, the rest must be above 0.
        private void EditNumber(TextBox box, bool mayBeNonPositive, Action<double> set)
        {
            if (m_loading || m_settings == null)
                return;
            double value;
            // Parsed in the current culture, the same one ConnectToSettings uses to write the
            // numbers out.
            if (!double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                SetError(box, Resources.InvalidNumberError);
            else if (value <= 0 && !mayBeNonPositive)
                SetError(box, Resources.NonPositiveNumberError);
            else
            {
                SetError(box, null);
                Edit(() => set(value));
            }
        }

        private void SetError(Control control, string message)
        {
            // An empty message clears the ErrorProvider mark; null removes the entry that
            // GetErrors would report.
            m_errorProvider.SetError(control, message ?? "");
            if (message == null)
                m_errors.Remove(control);
            else
                m_errors[control] = message;
        }
    }
}
