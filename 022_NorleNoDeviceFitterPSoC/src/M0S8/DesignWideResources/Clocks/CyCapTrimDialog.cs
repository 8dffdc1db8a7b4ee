/*
 * Dialog for editing ECO capacitance trim settings, shown under the "ECO Capacitance Trim" title.
 * The constructor fills the frequency list with one default value and fills the divider list from
 * the legal dividers, or disables it when there are none. Init then pushes a frequency, divider,
 * accuracy and two trims through the properties. Each property reads its value back from the
 * dialog's controls. The two trims are held in the spin boxes as decimal pF and converted to and
 * from uint through CyCapTrimDialogBle2.pf2ff and ff2pf.
 */
using System.Collections.Generic;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    using NorleNo.Common.Base;
    using NorleNo.Device.FitLib.DesignWideResources.Clocks;
    using System.Windows.Forms;
    using System.Drawing;
    using NorleNo.Common.Base.Controls;

    public partial class CyCapTrimDialog : CyDialog
    {
        /// <summary>
        /// Divider returns this value when no divider is selected, and selects it when asked to
        /// show a divider that is not in the list.
        /// </summary>
        private const uint NO_DIVIDER = 1;

        public CyCapTrimDialog(IList<uint> legalDividers, uint defaultFrequency, uint defaultDivider)
        {
            InitializeComponent();

            // The designer leaves this combo disabled, so with only this one entry the user cannot
            // change the frequency.
            m_freqComboBox.Items.Add(defaultFrequency);

            if (legalDividers != null)
            {
                CyCapTrimDialogBle2.InitCombo(legalDividers, m_dividersComboBox, defaultDivider);
            }
            else
            {
                // With no legal dividers the combo stays empty and disabled, so Divider reads as
                // NO_DIVIDER unless the setter adds that item.
                m_dividersComboBox.Enabled = false;
            }

            this.Font = SystemFonts.MessageBoxFont;
        }

        public void Init(CyFrequency frequency, uint divider, CyAccuracyData accuracyData, uint captrimIn, uint captrimOut)
        {
            this.Frequency = (uint)frequency.FreqValue;
            this.Divider = divider;
            this.AccuracyData = accuracyData;
            this.CapacitanceTrimIn = captrimIn;
            this.CapacitanceTrimOut = captrimOut;
        }

        public uint Frequency
        {
            get { return (uint)m_freqComboBox.SelectedItem; }
            set
            {
                var freq = value;
                // Find gives the position of the value in the list, or -1 when it is absent.
                var index = CyCapTrimDialogBle2.Find(m_freqComboBox.Items, freq);
                // An unknown frequency is appended rather than rejected. For example, a default of
                // 24 followed by Init with 32 gives two entries, which enables the combo so the
                // user can switch between them.
                if (index == -1)
                {
                    m_freqComboBox.Items.Add(freq);
                    if (m_freqComboBox.Items.Count > 1)
                    {
                        m_freqComboBox.Enabled = true;
                    }

                    m_freqComboBox.SelectedIndex = CyCapTrimDialogBle2.Find(m_freqComboBox.Items, freq);
                }
                else
                {
                    m_freqComboBox.SelectedIndex = index;
                }
            }
        }

        public uint Divider
        {
            get { return (m_dividersComboBox.SelectedItem == null) ? NO_DIVIDER : (uint)m_dividersComboBox.SelectedItem; }
            set
            {
                var div = value;
                var index = CyCapTrimDialogBle2.Find(m_dividersComboBox.Items, div);
                // A divider that is not among the legal ones is not added as itself. NO_DIVIDER is
                // appended and selected instead.
                if (index == -1)
                {
                    m_dividersComboBox.Items.Add(NO_DIVIDER);
                    m_dividersComboBox.SelectedIndex = CyCapTrimDialogBle2.Find(m_dividersComboBox.Items, NO_DIVIDER);
                }
                else
                {
                    m_dividersComboBox.SelectedIndex = index;
                }
            }
        }

        public CyAccuracyData AccuracyData
        {
            get { return m_accuracyControl.Data; }
            // Only the two percent bounds and the display unit are copied into the control. The
            // getter returns whatever the control builds as Data.
            set
            {
                m_accuracyControl.PlusAccuracyAsPercent = value.PlusAccuracyPercent;
                m_accuracyControl.MinusAccuracyAsPercent = value.MinusAccuracyPercent;
                m_accuracyControl.AccuracyUnit = value.DisplayUnit;
            }
        }

        public uint CapacitanceTrimIn
        {
            // The spin box keeps pF with three decimals, and pf2ff turns it back into the uint
            // used outside the dialog.
            get { return CyCapTrimDialogBle2.pf2ff(m_inTrim.Value); }
            // The designer limits both spin boxes to 3.7 to 24.5 pF. A converted value outside
            // that range makes NumericUpDown throw ArgumentOutOfRangeException.
            set { m_inTrim.Value = CyCapTrimDialogBle2.ff2pf(value); }
        }

        public uint CapacitanceTrimOut
        {
            get { return CyCapTrimDialogBle2.pf2ff(m_outTrim.Value); }
            set { m_outTrim.Value = CyCapTrimDialogBle2.ff2pf(value); }
        }
    }
}
