// Written from its callers (the clock editors of parts 022 and 033): a frequency entry box, its number beside a
// unit list (kHz, MHz; Hz too where the editor allows it). Only the members the callers use.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>
    /// Typed text is parsed in the current culture and paired with the selected unit to form a
    /// CyFrequency, which CheckRange may then turn undefined; FrequencyChanged is raised after each
    /// user edit of the text or unit, but not when the Frequency property is set from code.
    /// </summary>
    public class CyFreqControl : UserControl
    {
        private readonly TextBox m_valueBox = new TextBox();
        private readonly ComboBox m_unitBox = new ComboBox();
        private readonly ErrorProvider m_error = new ErrorProvider();
        private bool m_displayHz = true;
        /// <summary>
        /// Set while code itself writes the text box or unit list, so that OnValueEdited and
        /// OnUnitChanged return at once instead of reparsing the text or raising FrequencyChanged.
        /// </summary>
        private bool m_updating;

        public CyFreqControl()
        {
            m_valueBox.TextAlign = HorizontalAlignment.Right;
            m_unitBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_unitBox.Width = 52;
            m_unitBox.Dock = DockStyle.Right;
            m_valueBox.Dock = DockStyle.Fill;
            Controls.Add(m_valueBox);
            Controls.Add(m_unitBox);
            // The list is filled before the handlers are attached, so the initial selection
            // triggers nothing.
            FillUnits(CyFrequency.MHZ_UNIT);
            m_valueBox.TextChanged += (s, e) => OnValueEdited();
            m_unitBox.SelectedIndexChanged += (s, e) => OnUnitChanged();
            EnsureFreqInRange = true;
            UserCanSetUnits = true;
            m_unit = CyFrequency.MHZ_UNIT;
        }

        private byte m_unit;
        private CyFrequency m_frequency = CyFrequency.UndefinedFreq;

        public event EventHandler FrequencyChanged;

        /// <summary>The frequency entered; undefined while the text is no number (or out of range when kept in range).</summary>
        public CyFrequency Frequency
        {
            get { return m_frequency; }
            set
            {
                // A null value is kept as the undefined frequency.
                m_frequency = value ?? CyFrequency.UndefinedFreq;
                m_updating = true;
                if (!m_frequency.Undefined)
                {
                    m_unit = m_frequency.Unit;
                    // When Hz is not offered, an Hz frequency is shown in kHz so that its unit can
                    // be selected in the list.
                    if (!m_displayHz && m_unit == CyFrequency.HZ_UNIT)
                    {
                        m_unit = CyFrequency.KHZ_UNIT;
                    }
                    // "0.######" shows at most six decimals and drops trailing zeros: 1.2345678
                    // shows as "1.234568" and 2.50 as "2.5".
                    m_valueBox.Text = m_frequency.GetFrequencyIn(m_unit).ToString("0.######", CultureInfo.CurrentCulture);
                }
                else
                {
                    m_valueBox.Text = string.Empty;
                }
                // Runs while m_updating is still set, so the selection change does not go on to
                // OnUnitChanged.
                SelectUnit(m_unit);
                m_updating = false;
                // Runs after m_updating is cleared; it can mark an error and leave the frequency
                // undefined while the text box still shows the number.
                CheckRange();
            }
        }

        public CyFrequency MinimumFreq { get; set; }
        public CyFrequency MaximumFreq { get; set; }

        /// <summary>Whether a frequency outside the minimum and maximum reads as undefined.</summary>
        public bool EnsureFreqInRange { get; set; }

        /// <summary>Whether zero and negative numbers are refused.</summary>
        public bool RequirePositive { get; set; }

        public bool UserCanSetUnits
        {
            get { return m_unitBox.Enabled; }
            set { m_unitBox.Enabled = value; }
        }

        /// <summary>Whether the unit list offers Hz.</summary>
        public bool DisplayHzAsOption
        {
            get { return m_displayHz; }
            set
            {
                m_displayHz = value;
                // Rebuilds the list. If the current unit is no longer offered, SelectUnit falls
                // back to the last item.
                FillUnits(m_unit);
            }
        }

        /// <summary>Whether a unit change keeps the frequency (the number converted) rather than the number.</summary>
        public bool ConvertWhenSwitchingUnits { get; set; }

        private void FillUnits(byte selected)
        {
            m_updating = true;
            m_unitBox.Items.Clear();
            if (m_displayHz)
            {
                m_unitBox.Items.Add(CyFrequency.HZ_STRING);
            }
            m_unitBox.Items.Add(CyFrequency.KHZ_STRING);
            m_unitBox.Items.Add(CyFrequency.MHZ_STRING);
            SelectUnit(selected);
            m_updating = false;
        }

        private void SelectUnit(byte unit)
        {
            string text;
            // The fallback picks the last item, which is MHz whether or not Hz is listed.
            if (CyFrequency.TryConvertUnitToString(unit, out text) && m_unitBox.Items.Contains(text))
            {
                m_unitBox.SelectedItem = text;
            }
            else if (m_unitBox.Items.Count > 0)
            {
                m_unitBox.SelectedIndex = m_unitBox.Items.Count - 1;
            }
        }

        private byte SelectedUnit
        {
            get
            {
                byte unit;
                // Reads as MHz when nothing is selected or the item's text is not a known unit.
                return m_unitBox.SelectedItem != null && CyFrequency.TryConvertStringToUnit((string)m_unitBox.SelectedItem, out unit).IsOk
                    ? unit : CyFrequency.MHZ_UNIT;
            }
        }

        private void OnUnitChanged()
        {
            if (m_updating)
            {
                return;
            }
            byte newUnit = SelectedUnit;
            // In converting mode the frequency stays as it is and the text is rewritten in the new
            // unit under m_updating, so no FrequencyChanged is raised. Otherwise the typed number
            // is kept and read in the new unit: "5" with MHz becomes 5 kHz when kHz is chosen.
            if (ConvertWhenSwitchingUnits && !m_frequency.Undefined)
            {
                m_unit = newUnit;
                m_updating = true;
                m_valueBox.Text = m_frequency.GetFrequencyIn(newUnit).ToString("0.######", CultureInfo.CurrentCulture);
                m_updating = false;
                return;
            }
            m_unit = newUnit;
            OnValueEdited();
        }

        private void OnValueEdited()
        {
            if (m_updating)
            {
                return;
            }
            double value;
            // NumberStyles.Float accepts a sign, decimals and an exponent but no thousands
            // separators. Empty or non-numeric text gives the undefined frequency.
            m_frequency = double.TryParse(m_valueBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                ? new CyFrequency(value, SelectedUnit) : CyFrequency.UndefinedFreq;
            // Checked before the event, so handlers see the frequency as CheckRange leaves it.
            CheckRange();
            EventHandler handler = FrequencyChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>Marks a number the range or sign refuses; a refused one reads as undefined when kept in range.</summary>
        private void CheckRange()
        {
            // An empty message clears any error mark left by an earlier check.
            string msg = string.Empty;
            if (!m_frequency.Undefined)
            {
                // The sign test comes first, so a non-positive number reports the sign message
                // even when it is also out of range.
                if (RequirePositive && m_frequency.FreqValue <= 0)
                {
                    msg = "The frequency must be positive.";
                }
                else if ((MinimumFreq != null && !MinimumFreq.Undefined && CyFrequency.CompareFreqs(m_frequency, MinimumFreq) < 0) ||
                         (MaximumFreq != null && !MaximumFreq.Undefined && CyFrequency.CompareFreqs(m_frequency, MaximumFreq) > 0))
                {
                    msg = string.Format("The frequency must be between {0} and {1}.", MinimumFreq, MaximumFreq);
                }
            }
            m_error.SetError(m_valueBox, msg);
            // A sign refusal always makes the frequency undefined. A range refusal does so only
            // when EnsureFreqInRange is set; otherwise the value is kept and only the error mark
            // shows.
            if (msg.Length > 0 && (EnsureFreqInRange || RequirePositive && m_frequency.FreqValue <= 0))
            {
                m_frequency = CyFrequency.UndefinedFreq;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The ErrorProvider is not in Controls, so it is disposed here rather than with
                // the child controls.
                m_error.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
