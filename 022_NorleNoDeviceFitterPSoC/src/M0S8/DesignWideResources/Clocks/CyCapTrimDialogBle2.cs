/*
 * Modal dialog that lets the user pick a frequency and a divider from lists and edit a capacitance
 * trim. The constructor fills both combo boxes from legal-value lists, Init then selects a given
 * frequency, divider and trim, and the Frequency, Divider and CapacitanceTrim properties read the
 * current choices back. Trim values are held in femtofarads outside the dialog and shown in
 * picofarads in the numeric box, converted by ff2pf and pf2ff.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    public partial class CyCapTrimDialogBle2 : CyDialog
    {
        /// <summary>
        /// Divider reported when no divider is selected, and the entry added when a requested
        /// divider is not in the list.
        /// </summary>
        private const uint NO_DIVIDER = 1;

        public CyCapTrimDialogBle2(IList<uint> legalFrequencies, IList<uint> legalDividers, uint defaultFrequency, uint defaultDivider)
        {
            InitializeComponent();

            InitCombo(legalFrequencies, m_freqComboBox, defaultFrequency);
            // A single legal frequency leaves nothing to choose, so the box is shown but locked.
            if (legalFrequencies.Count == 1)
            {
                m_freqComboBox.Enabled = false;
            }

            // A null divider list leaves the divider box empty and disabled, so Divider then reads
            // as NO_DIVIDER.
            if (legalDividers != null)
            {
                InitCombo(legalDividers, m_dividersComboBox, defaultDivider);
            }
            else
            {
                m_dividersComboBox.Enabled = false;
            }

            this.Font = SystemFonts.MessageBoxFont;
        }

        public void Init(CyFrequency frequency, uint divider, uint captrim)
        {
            Frequency = (uint)frequency.FreqValue;
            Divider = divider;
            CapacitanceTrim = captrim;
        }

        internal static void InitCombo<T>(IList<T> legalProperty, ComboBox box, T defaultValue)
            where T : IEquatable<T>
        {
            foreach (T item in legalProperty)
            {
                box.Items.Add(item);
            }
            // Find returns -1 when the default is not in the list, which leaves the box with no
            // selection.
            box.SelectedIndex = Find<T>(box.Items, defaultValue);
        }

        /// <summary>
        /// Linear search comparing each boxed item with Equals; returns the first matching index,
        /// or -1 when nothing matches.
        /// </summary>
        internal static int Find<T>(IList items, IEquatable<T> value)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Equals(value))
                {
                    return i;
                }
            }
            return -1;
        }

        public uint Frequency
        {
            get
            {
                return (uint)m_freqComboBox.SelectedItem;
            }
            set
            {
                // A value missing from the list is appended and selected, and the box is
                // re-enabled once it holds two or more entries.
                int index = Find<uint>(m_freqComboBox.Items, value);
                if (index == -1)
                {
                    m_freqComboBox.Items.Add(value);
                    if (m_freqComboBox.Items.Count > 1)
                    {
                        m_freqComboBox.Enabled = true;
                    }
                    m_freqComboBox.SelectedIndex = Find<uint>(m_freqComboBox.Items, value);
                    return;
                }
                m_freqComboBox.SelectedIndex = index;
            }
        }

        public uint Divider
        {
            get
            {
                if (m_dividersComboBox.SelectedItem != null)
                {
                    return (uint)m_dividersComboBox.SelectedItem;
                }
                return NO_DIVIDER;
            }
            set
            {
                int index = Find<uint>(m_dividersComboBox.Items, value);
                // Unlike Frequency, a missing value is not added itself; NO_DIVIDER is appended
                // and selected instead.
                if (index == -1)
                {
                    m_dividersComboBox.Items.Add(NO_DIVIDER);
                    m_dividersComboBox.SelectedIndex = Find<uint>(m_dividersComboBox.Items, NO_DIVIDER);
                    return;
                }
                m_dividersComboBox.SelectedIndex = index;
            }
        }

        public uint CapacitanceTrim
        {
            get
            {
                return pf2ff(m_capTrim.Value);
            }
            set
            {
                m_capTrim.Value = ff2pf(value);
            }
        }

        /// <summary>
        /// Clamps to 7500..26625 fF, then scales to pF, e.g. 8200 fF gives 8.200 pF.
        /// </summary>
        internal static decimal ff2pf(uint ff)
        {
            return (decimal)CyMath.Clamp(ff, 7500u, 26625u) * 0.001m;
        }

        internal static uint pf2ff(decimal pf)
        {
            // Truncates pf*1000 to int before clamping, so 8.2004 pF gives 8200 fF.
            return (uint)CyMath.Clamp((int)(pf * 1000), 7500, 26625);
        }
    }
}
