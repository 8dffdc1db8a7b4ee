// Written from its callers (part 022's and 033's clock controls and dialogs): the box in which the user gives a
// clock's accuracy, plus and minus, in percent or in PPM.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>
    /// A clock's accuracy as the user gives it: a plus and a minus value in the unit chosen beside them (percent or
    /// PPM). The values are read and set in percent whatever the unit shown. With
    /// <see cref="UseSingleValueForPlusMinusPPM"/>, a PPM accuracy is one value for both sides.
    /// </summary>
    public class CyAccuracyControl : UserControl
    {
        private readonly GroupBox m_groupBox = new GroupBox();
        private readonly TextBox m_plus = new TextBox();
        private readonly TextBox m_minus = new TextBox();
        private readonly Label m_plusLabel = new Label();
        private readonly Label m_minusLabel = new Label();
        private readonly ComboBox m_unit = new ComboBox();
        private double m_plusPercent;
        private double m_minusPercent;
        private CyUnit m_shownUnit = CyUnit.Percent;
        private bool m_useSingleValueForPlusMinusPPM;
        private bool m_updating;

        public CyAccuracyControl()
        {
            m_plusLabel.Text = "+";
            m_minusLabel.Text = "-";
            m_plusLabel.AutoSize = m_minusLabel.AutoSize = true;
            m_plusLabel.SetBounds(4, 22, 14, 13);
            m_plus.SetBounds(18, 19, 42, 20);
            m_minusLabel.SetBounds(62, 22, 14, 13);
            m_minus.SetBounds(76, 19, 42, 20);
            m_unit.DropDownStyle = ComboBoxStyle.DropDownList;
            m_unit.Items.AddRange(new object[] { CyUnit.Percent, CyUnit.PPM });
            m_unit.SetBounds(120, 19, 54, 21);
            m_groupBox.Dock = DockStyle.Fill;
            m_groupBox.Controls.AddRange(new Control[] { m_plusLabel, m_plus, m_minusLabel, m_minus, m_unit });
            Controls.Add(m_groupBox);
            m_unit.SelectedItem = CyUnit.Percent;
            ShowValues();
            m_plus.TextChanged += OnValueTextChanged;
            m_minus.TextChanged += OnValueTextChanged;
            m_unit.SelectedIndexChanged += OnUnitChanged;
        }

        /// <summary>Raised when the user changes a value or the unit.</summary>
        public event EventHandler AccuracyChanged;

        public string GroupBoxText
        {
            get { return m_groupBox.Text; }
            set { m_groupBox.Text = value; }
        }

        /// <summary>
        /// When the unit changes, the values shown are converted to it (the accuracy stays); else the values shown
        /// stay and are read in the new unit.
        /// </summary>
        public bool ConvertValueOnUnitChange { get; set; }

        /// <summary>A PPM accuracy is one value for plus and minus (the minus box is hidden).</summary>
        public bool UseSingleValueForPlusMinusPPM
        {
            get { return m_useSingleValueForPlusMinusPPM; }
            set { m_useSingleValueForPlusMinusPPM = value; ShowValues(); }
        }

        public double PlusAccuracyAsPercent
        {
            get { return m_plusPercent; }
            set { m_plusPercent = value; ShowValues(); }
        }

        public double MinusAccuracyAsPercent
        {
            get { return SingleValue ? m_plusPercent : m_minusPercent; }
            set { m_minusPercent = value; ShowValues(); }
        }

        /// <summary>The unit the values are shown in.</summary>
        public CyUnit AccuracyUnit
        {
            get { return m_shownUnit; }
            set
            {
                m_shownUnit = value == CyUnit.PPM ? CyUnit.PPM : CyUnit.Percent;
                m_updating = true;
                m_unit.SelectedItem = m_shownUnit;
                m_updating = false;
                ShowValues();
            }
        }

        public CyAccuracyData Data
        {
            get { return new CyAccuracyData(PlusAccuracyAsPercent, MinusAccuracyAsPercent, AccuracyUnit); }
        }

        private bool SingleValue
        {
            get { return m_useSingleValueForPlusMinusPPM && m_shownUnit == CyUnit.PPM; }
        }

        private double Scale
        {
            get { return m_shownUnit == CyUnit.PPM ? CyAccuracyData.PPM_PER_PERCENT : 1.0; }
        }

        private void ShowValues()
        {
            m_updating = true;
            m_plus.Text = (m_plusPercent * Scale).ToString("0.####", CultureInfo.CurrentCulture);
            m_minus.Text = (m_minusPercent * Scale).ToString("0.####", CultureInfo.CurrentCulture);
            m_minus.Visible = m_minusLabel.Visible = !SingleValue;
            m_plusLabel.Text = SingleValue ? "\u00b1" : "+";
            m_updating = false;
        }

        private void OnValueTextChanged(object sender, EventArgs e)
        {
            if (m_updating)
            {
                return;
            }
            double value;
            if (double.TryParse(((TextBox)sender).Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                if (sender == m_plus)
                {
                    m_plusPercent = value / Scale;
                }
                else
                {
                    m_minusPercent = value / Scale;
                }
                OnAccuracyChanged();
            }
        }

        private void OnUnitChanged(object sender, EventArgs e)
        {
            if (m_updating || m_unit.SelectedItem == null)
            {
                return;
            }
            double shownPlus = m_plusPercent * Scale, shownMinus = m_minusPercent * Scale;
            m_shownUnit = (CyUnit)m_unit.SelectedItem;
            if (!ConvertValueOnUnitChange)
            {
                m_plusPercent = shownPlus / Scale;
                m_minusPercent = shownMinus / Scale;
            }
            ShowValues();
            OnAccuracyChanged();
        }

        private void OnAccuracyChanged()
        {
            EventHandler handler = AccuracyChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
