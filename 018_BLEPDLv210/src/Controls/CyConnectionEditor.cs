/*
 * Edits a central configuration's scan connection settings: minimum and maximum connection
 * interval, slave latency and supervision timeout. ChangeConfig takes the configuration from the
 * control's Tag and calls UpdateUI, which fills the numerics and checkboxes while m_initialization
 * is set, so the change handlers do not write back. After that, each accepted text edit or
 * checkbox toggle writes through the ScanConfig properties and calls SaveGapConfig, but only in
 * global edit mode. ValidateAll runs on every text change and checkbox change, checking each
 * numeric's range and the interval pair and supervision timeout rules.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BLE_PDL_v2_10.Profiles;

using NorleNo.Extensions.Common;

namespace BLE_PDL_v2_10.Controls
{
    public partial class CyConnectionEditor : CyGapEditorBase
    {
        /// <summary>
        /// Placeholder configuration until ChangeConfig replaces it with the one in Tag; it is
        /// never left null by this code.
        /// </summary>
        private CyCentralConfiguration  m_centralConfig     = new CyCentralConfiguration(CyEGapRole.CENTRAL, 0);

        /// <summary>
        /// Holds the four connection numerics in a fixed order, so setup and range validation can
        /// loop over them.
        /// </summary>
        readonly List<NumericUpDown>    m_connNumericControls = new List<NumericUpDown>();


        /// <summary>
        /// The properties below read the settings live from m_centralConfig, so they follow
        /// whatever ChangeConfig last assigned.
        /// </summary>
        private CyScanConfiguration ScanConfig              { get { return m_centralConfig.ScanConfig; }}

        private CyInterval          ConnectionInterval      { get { return ScanConfig.ConnectionInterval; } }
        private int                 ConnectionSlaveLatency  { get { return ScanConfig.ConnectionSlaveLatency; } set { ScanConfig.ConnectionSlaveLatency = value; } }
        private double              ConnectionTimeout       { get { return ScanConfig.ConnectionTimeout; }      set { ScanConfig.ConnectionTimeout = value; } }

        private CyIntervalInt ConnectionIntervalApi { get { return ScanConfig.ConnectionIntervalApi; } }
        private ushort        ConnectionTimeoutApi  { get { return ScanConfig.ConnectionTimeoutApi; } }


        public override String Title { get { return "Connection parameters"; } }


        public CyConnectionEditor(CyParameters parameters, ErrorProvider errorProvider)
            : base(parameters, errorProvider)
        {
            InitializeComponent();

            InitNumerics();
        }


        /// <summary>
        /// Gives each numeric the shared TextChanged handler, its step size and a unit string in
        /// Tag, then sets its allowed range. The ranges are set after InitializeComponent, so they
        /// replace the designer's 0 to 10000 limits.
        /// </summary>
        private void InitNumerics()
        {
            // Connection 
            this.m_connNumericControls.Add(m_numConnIntervalMin);
            this.m_connNumericControls.Add(m_numConnIntervalMax);
            this.m_connNumericControls.Add(m_numConnSlaveLatency);
            this.m_connNumericControls.Add(m_numConnTimeout);
            
            for (int i = 0; i < m_connNumericControls.Count; i++)
            { 
                this.m_connNumericControls[i].TextChanged   += numConnection_TextChanged;
                this.m_connNumericControls[i].Increment     = (decimal)GetNumericIncrement(m_connNumericControls[i]);
                // Only the slave latency control gets the slave latency unit; the three others are
                // shown in milliseconds.
                this.m_connNumericControls[i].Tag           = m_connNumericControls[i] == m_numConnSlaveLatency ? ResourceGen.UnitSlaveLatency : ResourceGen.UnitTimems;
            }

            CyUtils.SetNumericMinMax(m_numConnIntervalMin, 7.5, 4000d);
            CyUtils.SetNumericMinMax(m_numConnIntervalMax, 7.5, 4000d);
            CyUtils.SetNumericMinMax(m_numConnSlaveLatency, 0d, 499d);
            CyUtils.SetNumericMinMax(m_numConnTimeout, 100d, 32000d);

        }


        public override void UpdateUI()
        {
            // Shows the current configuration without writing back to it. The checkbox and value
            // changes below fire the handlers, and m_initialization makes them skip saving.
            if (m_centralConfig == null) { return; }

            m_initialization = true;

            // Manage different Checkbox presets.
            if (this.ConnectionIntervalApi.Minimum == 65535)
            {
                m_chbConnIntervalMin.Checked = false;
                CyUtils.SetNudValue(m_numConnIntervalMin, 7.5);
            }
            else
            {
                m_chbConnIntervalMin.Checked = true;
                CyUtils.SetNudValue(m_numConnIntervalMin, this.ConnectionInterval.Minimum);
            }
            if (this.ConnectionIntervalApi.Maximum == 65535)
            {
                m_chbConnIntervalMax.Checked = false;
                CyUtils.SetNudValue(m_numConnIntervalMax, 50d);
            }
            else
            {
                m_chbConnIntervalMax.Checked = true;
                CyUtils.SetNudValue(m_numConnIntervalMax, this.ConnectionInterval.Maximum);
            }
            if (this.ConnectionTimeoutApi == 65535)
            {
                m_chbConnTimeout.Checked = false;
                CyUtils.SetNudValue(m_numConnTimeout, 10000d);
            }
            else
            {
                m_chbConnTimeout.Checked = true;
                CyUtils.SetNudValue(m_numConnTimeout, this.ConnectionTimeout);
            }
            CyUtils.SetNudValue(m_numConnSlaveLatency, this.ConnectionSlaveLatency);

            // Runs before m_initialization is cleared, so the enable state matches the checkboxes
            // that were just set.
            UpdateEnableState();
            m_initialization = false;
        }
        

        public override void ChangeConfig()
        {
            // A Tag that is not a CyCentralConfiguration, or is null, falls back to a new central
            // configuration with index 0.
            m_centralConfig = Tag as CyCentralConfiguration ?? new CyCentralConfiguration(CyEGapRole.CENTRAL, 0);
            UpdateUI();
        }


        private void UpdateEnableState()
        {
            m_numConnIntervalMin.Enabled    = m_chbConnIntervalMin.Checked;
            m_numConnIntervalMax.Enabled    = m_chbConnIntervalMax.Checked;
            m_numConnTimeout.Enabled        = m_chbConnTimeout.Checked;
        }


        public override void ResetDefaults() 
        {
            if (m_centralConfig == null) { return; }

            // Resets only the model; the controls keep their old values until UpdateUI runs again.
            ScanConfig.InitConnectionParameters();
        }
        
        
        private void ValidateAll()
        {
            // Basic numeric range validation.
            for (int i = 0; i < m_connNumericControls.Count; i++)
            { 
                NumericUpDown num = m_connNumericControls[i];
                CyUtils.ValidateNumeric(num, num.Minimum, num.Maximum, m_errorProvider);
            }

            // Cross-dependency validation.
            if (m_chbConnIntervalMin.Checked && m_chbConnIntervalMax.Checked)
            {
                ValidateMinMaxNumericPair(m_numConnIntervalMin, m_numConnIntervalMax);
            }
            // Slave latency is always read because it has no checkbox. The timeout message is set
            // or cleared here on every pass.
            if (m_chbConnIntervalMax.Checked && m_chbConnTimeout.Checked)
            {
                CyCustErr err = ValidateConnSupervisionTimeout(m_numConnSlaveLatency.Text, m_numConnIntervalMax.Text, m_numConnTimeout.Text);
                CyUtils.SetError(m_errorProvider, m_numConnTimeout, err.IsOK ? String.Empty : err.Message, false);
            }
        }


        /// <summary>
        /// Returns OK when any text fails to parse, so bad input is left to the per-control range
        /// check. For example, latency 0 and maximum interval 50 give a limit of 100: a timeout of
        /// 100 fails and 110 passes.
        /// </summary>
        public static CyCustErr ValidateConnSupervisionTimeout(string slaveLatencyText, string intervalMaxText, string connTimeoutText)
        {
            CyCustErr err = CyCustErr.OK;
            bool success  = true;

            double slaveLatency;
            success &= double.TryParse(slaveLatencyText, out slaveLatency);
            double intervalMax;
            success &= double.TryParse(intervalMaxText,  out intervalMax);
            double connTimeout;
            success &= double.TryParse(connTimeoutText,  out connTimeout);

            if (success)
            {
                // Rule:    ConnSupervisionTimeout > (1 + slaveLatency) * ConIntervalMax * 2
                double maxTimeout = (1 + slaveLatency) * intervalMax * 2;

                const double TOLERANCE = 0.00001;
                // TOLERANCE makes a timeout equal to the limit count as too small, which keeps the
                // rule strictly greater than.
                if (connTimeout - TOLERANCE <= maxTimeout)
                {
                    // A limit at or above 32000, the timeout numeric's maximum, cannot be beaten
                    // by any allowed timeout, so a second message giving that cap is added. For
                    // example, latency 499 and interval 50 give 50000.
                    if (maxTimeout >= 32000d - TOLERANCE)
                    {
                        err = new CyCustErr(String.Format(ResourceGen.SupervisionTimeoutError, maxTimeout) +
                            Environment.NewLine + String.Format(ResourceGen.SupervisionTimeoutError2, 32000d));
                    }
                    else
                    {
                        err = new CyCustErr(String.Format(ResourceGen.SupervisionTimeoutError, maxTimeout));
                    }
                }
            }

            return err;
        }


        /// <summary>
        /// Steps are 1.25 for both intervals, 10 for the timeout and 1 otherwise, which means slave
        /// latency.
        /// </summary>
        private double GetNumericIncrement(NumericUpDown num)
        {
            double increment = 1;

            if (num == m_numConnIntervalMin || num == m_numConnIntervalMax)
            {
                increment = 1.25;
            }
            else if (num == m_numConnTimeout)
            {
                increment = 10d;
            }

            return increment;
        }


        #region Event Handlers
        
        
        // Visual increments.
        private void m_numConnection_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown num = (NumericUpDown)sender;
            double increment = GetNumericIncrement(num);

            // A step of 1 is skipped, so slave latency is not rounded or given decimal places
            // here.
            if (Math.Abs(increment - 1) > 0.00001)
            {
                RoundNumericValue(num, increment);
                CyUtils.SetNumericDecimalPlaces(num);
            }
        }


        /// <summary>
        /// Event handler for all numeric controls.
        /// </summary>
        private void numConnection_TextChanged(object sender, EventArgs e)
        {
            // Validation runs even during UpdateUI, so error marks match what the controls show.
            this.ValidateAll();

            if (m_parameters.GlobalEditMode && !m_initialization)
            {
                NumericUpDown num = (NumericUpDown)sender;
                string text = num.Text;

                double value;
                // Text must parse and lie in the control's range before anything is stored, so a
                // value that is out of range or half typed never reaches the model.
                if (double.TryParse(text, out value) && CyUtils.ValidateDoubleString(text, (double)num.Minimum, (double)num.Maximum))
                {
                    if (sender == m_numConnIntervalMin)
                    {
                        this.ConnectionInterval.Minimum = value;
                    }
                    else if (sender == m_numConnIntervalMax)
                    {
                        this.ConnectionInterval.Maximum = value;
                    }
                    else if (sender == m_numConnSlaveLatency)
                    {
                        // The model holds slave latency as an int, so a typed fraction is rounded
                        // to the nearest whole number.
                        this.ConnectionSlaveLatency = (int)Math.Round(value);
                    }
                    else if (sender == m_numConnTimeout)
                    {
                        this.ConnectionTimeout = value;
                    }

                    m_parameters.SaveGapConfig();
                }
            }
        }


        private void m_chbConnection_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode && !m_initialization)
            {
                CheckBox chb = sender as CheckBox;

                if (sender == m_chbConnIntervalMin)
                {
                    // Unchecking stores a fixed constant in place of the numeric's value, and
                    // checking again stores what the numeric currently shows.
                    this.ConnectionInterval.Minimum = chb.Checked ? (double)m_numConnIntervalMin.Value : 81918.75;
                }
                else if (sender == m_chbConnIntervalMax)
                {
                    this.ConnectionInterval.Maximum = chb.Checked ? (double)m_numConnIntervalMax.Value : 81918.75;
                }
                else if (sender == m_chbConnTimeout)
                {
                    this.ConnectionTimeout = chb.Checked ? (double)m_numConnTimeout.Value : 655350d;
                }

                // Enable state is updated before validation, and the config is saved after both,
                // so the same toggle refreshes the controls, the error marks and the stored
                // configuration.
                UpdateEnableState();
                ValidateAll();
                m_parameters.SaveGapConfig();
            }
        }
        

        #endregion
    }
}
