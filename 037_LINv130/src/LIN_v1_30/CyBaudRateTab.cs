/*
 * Shows and edits the baud-rate settings of the LIN properties in a tab built from a nominal
 * baud-rate combo box, an auto-sync check box and three read-only fields. UpdateFromProperties
 * copies the stored values into the controls and then fills in the clock fields by looking up the
 * instance's internal clock through the design query. Each edit to the combo box or check box
 * writes back through UpdateProperties, which does nothing while m_parameters.m_propertiesLoading
 * is set. The key handlers and the Leave handler keep the typed baud rate to digits within 1000 to
 * 20000.
 */
using System;
using System.Windows.Forms;
using NorleNo.Extensions.Gde;
using System.Collections.Generic;

namespace LIN_v5_0
{
    public partial class CyBaudRateTab : CyParamEditTemplate
    {
        #region Properties

        /// <summary>
        /// Format for the frequency label; the unit text is filled in by GetClockFrequency from the
        /// clock's exponent.
        /// </summary>
        private const string SOURCE_CLOCK_LABEL = "Source Clock Frequency ({0}):";

        public override string TabName
        {
            get { return "Baud Rate"; }
        }

        #endregion

        #region Base Functions

        public CyBaudRateTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registers this tab in m_parameters.m_baudRateTab so other code holding the parameters
        /// can reach it.
        /// </summary>
        public CyBaudRateTab(GarlaBexParameters parameters)
            : this()
        {
            m_parameters = parameters;
            m_linProperties = m_parameters.m_linProperties;        
            m_parameters.m_baudRateTab = this;
        }

        public override void UpdateFromProperties()
        {
            comboBoxBaudRateSelection.Text = m_linProperties.m_propertiesBaudRate.NomBaudRate.ToString();
            checkBoxAutoBaudRateSync.Checked = m_linProperties.m_propertiesBaudRate.AutoBaudRateSync;
            // Runs after the combo box and check box are set, so the divider warning below sees
            // the restored auto-sync state.
            GetClockFrequency(m_parameters.m_inst, m_parameters.m_termQuery);
        }

        /// <summary>
        /// Returns the ID of the design clock named after the instance with the "_IntClk" suffix,
        /// or an empty string when no clock matches, ClockIDs is null or the query throws.
        /// </summary>
        private string GetClockID(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery)
        {
            IDralaLixQuery_v1 design = query.DesignQuery;
            try
            {
                if (design.ClockIDs != null)
                {
                    List<string> clockIDs = new List<string>(design.ClockIDs);
                    for (int i = 0; i < clockIDs.Count; i++)
                    {
                        if (design.GetClockName(clockIDs[i]) == query.InstanceName + "_IntClk")
                        {
                            return clockIDs[i];
                        }
                    }
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Fills the frequency, divider and actual baud rate fields, using -1 and 0 as markers that
        /// turn into "Unknown" when the clock is not found or a query throws.
        /// </summary>
        public void GetClockFrequency(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery)
        {
            double actualBaudRate = -1.0;
            double clkFreqMHz = -1.0;
            uint clkDivider = 0;
            IDralaLixQuery_v1 design = query.DesignQuery;

            byte exponent;
            try
            {
                if (design.ClockIDs != null)
                {
                    string clkID = GetClockID(m_parameters.m_inst, m_parameters.m_termQuery);
                    if (!string.IsNullOrEmpty(clkID))
                    {                        
                        design.GetClockActualFreq(clkID, out clkFreqMHz, out exponent);

                        clkDivider = design.GetClockDivider(clkID);
                        //When the exponent is 3, it shows the frquency in KHz
                        if (exponent == 3)
                        {
                            this.labelClockFrequency.Text = String.Format(SOURCE_CLOCK_LABEL, "kHz");
                        }
                        else
                        {
                            this.labelClockFrequency.Text = String.Format(SOURCE_CLOCK_LABEL, "MHz");
                        }

                        // The actual rate is the clock in Hz divided by 16, e.g. 307.2 with
                        // exponent 3 gives 307200 / 16 = 19200 baud.
                        actualBaudRate = (clkFreqMHz * Math.Pow(10, exponent)) / 16;
                    }
                }
            }
            catch
            {
                actualBaudRate = -1.0;
                clkFreqMHz = -1.0;
                clkDivider = 0;
            }

            if (clkFreqMHz >= 0.0)
            {
                // Rounded to two decimals for display only; the baud rate above was already
                // computed from the unrounded value.
                clkFreqMHz = Math.Round(clkFreqMHz, 2);
                labelClockFrequencyField.Text = clkFreqMHz.ToString("g");
            }
            else
            {
                labelClockFrequencyField.Text = "Unknown";
            }

            if (clkDivider > 0)
            {
                labelDividerField.Text = clkDivider.ToString();

                // With auto-sync on, a divider below 75 raises a warning each time this method
                // runs, including on every UpdateFromProperties.
                if (this.checkBoxAutoBaudRateSync.Checked && clkDivider < 75)
                {
                    MessageBox.Show(String.Format(Properties.Resources.WRG_MSG_CLOCK_DIVIDER, 75),
                                    "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                 labelDividerField.Text = "Unknown";
            }

            if (actualBaudRate >= 0.0)
            {
                actualBaudRate = Math.Round(actualBaudRate);
                labelActualBaudRateField.Text = actualBaudRate.ToString("g");
            }
            else
            {
                labelActualBaudRateField.Text = "Unknown";
            }
        }

        public override void UpdateProperties()
        {
            // While loading we must not update properties
            if (m_parameters.m_propertiesLoading)
            {
                return;
            }

            ushort nomBaudRate;
            // Text that is empty or outside 0 to 65535 fails to parse and leaves the stored
            // NomBaudRate as it was, while AutoBaudRateSync is still written.
            if (UInt16.TryParse(comboBoxBaudRateSelection.Text, out nomBaudRate))
            {
                m_linProperties.m_propertiesBaudRate.NomBaudRate = nomBaudRate;
            }
            m_linProperties.m_propertiesBaudRate.AutoBaudRateSync = checkBoxAutoBaudRateSync.Checked;
        }

        private void checkBoxAutoBaudRateSync_CheckedChanged(object sender, EventArgs e)
        {
            // While loading we must not update properties
            if (m_parameters.m_propertiesLoading)
            {
                return;
            }
            // Check the tolerance
            if (!checkBoxAutoBaudRateSync.Checked)
            {
                try
                {
                    string clkID = GetClockID(m_parameters.m_inst, m_parameters.m_termQuery);
                    if (!string.IsNullOrEmpty(clkID))
                    {                        
                        double tolerance = ((ICyInstQuery_v1)(m_parameters.m_inst)).DesignQuery.GetClockPlusAccuracyPercent(clkID);
                        if (tolerance >= 1.5)
                        {
                            if (MessageBox.Show(String.Format(Properties.Resources.WRG_SYS_CLK_TLR_IS_TO_HI, "<="),
                                                "Warning", MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Warning) == DialogResult.No)
                            {
                                checkBoxAutoBaudRateSync.Checked = true;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            UpdateProperties();
        }

        private void comboBoxBaudRateSelection_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (code 13) is consumed and runs the same range check as leaving the box.
            if (e.KeyChar == (char)13)
            {
                e.Handled = true;
                comboBoxBaudRateSelection_Leave(null, null);
                return;
            }

            string selected = comboBoxBaudRateSelection.SelectedText;
            // Blocks the key when more than four characters would remain after replacing the
            // selection, e.g. "19200" with nothing selected gives 5 - 0 = 5, so at most five
            // digits fit.
            if (((comboBoxBaudRateSelection.Text.Length - selected.Length) > 4))
            {
                e.Handled = true;
            }

            // Backspace (code 8) is always let through, even when the length check above blocked
            // input.
            if (e.KeyChar == (char)8)
            {
                e.Handled = false;
                return;
            }

            if (char.IsDigit(e.KeyChar) == false)
                e.Handled = true;
        }

        /// <summary>
        /// Turns the Up and Down arrows into steps of one baud while the combo box has focus,
        /// instead of moving through its list.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg,
                                              Keys keyData)
        {
            if (comboBoxBaudRateSelection.Focused)
            {
                int val = 0;
                if (comboBoxBaudRateSelection.Text != String.Empty)
                {
                    val = Convert.ToInt32(comboBoxBaudRateSelection.Text);
                } 

                // The current value is first clamped into 1000 to 20000, so empty text or "500"
                // followed by Up gives 1001.
                if (val > 20000)
                {
                    val = 20000;
                }
                else if (val < 1000)
                {
                    val = 1000;
                }

                // Up arrow key handling
                if (keyData == Keys.Up)
                {
                    if (val + 1 <= 20000)
                    {
                        val++;
                    }
                }
                // Down arrow key handling
                else if (keyData == Keys.Down)
                {
                    if (val - 1 >= 1000)
                    {
                        val--;
                    }
                }
                else
                {
                    return base.ProcessCmdKey(ref msg, keyData);
                }
                comboBoxBaudRateSelection.Text = val.ToString();
                // Returning true marks the arrow key as handled so the combo box does not also
                // process it.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void comboBoxBaudRateSelection_TextChanged(object sender, EventArgs e)
        {
            // Every keystroke and arrow step is stored at once, before the range check in the
            // Leave handler runs.
            UpdateProperties();
        }

        private void comboBoxBaudRateSelection_Leave(object sender, EventArgs e)
        {
            // Empty text becomes 1000 without a warning; only a typed value out of range shows the
            // message.
            if (comboBoxBaudRateSelection.Text == String.Empty)
            {
                comboBoxBaudRateSelection.Text = 1000.ToString();
            }
            
            // Values below 1000 or above 20000 are replaced by the nearer limit after the warning,
            // and the new text fires TextChanged, which stores it.
            if (Convert.ToInt32(comboBoxBaudRateSelection.Text) < 1000)
            {                
                MessageBox.Show(Properties.Resources.WRG_MSG_BAUD_RATE_RANGE,
                                "Warning", 
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1);
                comboBoxBaudRateSelection.Text = 1000.ToString();
            }
            else if (Convert.ToInt32(comboBoxBaudRateSelection.Text) > 20000)
            {
                MessageBox.Show(Properties.Resources.WRG_MSG_BAUD_RATE_RANGE,
                                "Warning",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1);

                comboBoxBaudRateSelection.Text = 20000.ToString();
            }
        }


        #endregion
    }
}
