/*
 * Edits the connection interval range, slave latency and supervision timeout in the GAP
 * configuration, against the advertisement settings when built as peripheral and the scan settings
 * otherwise. UpdateUI copies the stored values into the numeric boxes and check boxes. Typing in a
 * box fires numConnection_TextChanged, which validates every box and, in global edit mode, writes
 * the parsed value back and saves the configuration. Clearing a check box stores a fixed value in
 * place of the user's number and disables its box. ValueChanged snaps the interval and timeout
 * boxes to their increment steps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BLE_v3_64.Profiles;
using NorleNo.Extensions.Common;
namespace BLE_v3_64.Controls
{
    /// <summary>
    /// UserControl for the GAPparameters database. Can be either scan or advertisement depending on
    /// the isPeripheral flag. Makes direct changes to the parameters database.
    /// </summary>
    public partial class CyConnectionEditor : CyGapEditorBase
    {
        #region Members && Accessors

        #region Members

        /// <summary>
        /// Filled once by InitNumerics in the order min interval, max interval, slave latency,
        /// timeout; ValidateAll walks this list.
        /// </summary>
        private readonly List<NumericUpDown> m_connNumericControls = new List<NumericUpDown>();
        /// <summary>
        /// Set once in the constructor and never changed, so every property below reads and writes
        /// the same configuration section for the life of the control.
        /// </summary>
        private readonly bool m_isPeripheral;

        #endregion // members

        #region Connection properties

        /// <summary>
        /// No setter: the handlers change Minimum and Maximum on the returned object instead of
        /// replacing it.
        /// </summary>
        private CyInterval ConnectionInterval
        {
            get
            {
                return m_isPeripheral ? GapConfig.AdvertisementConfig.ConnectionInterval : GapConfig.ScanConfig.ConnectionInterval;
            }
        }

        private int ConnectionSlaveLatency
        {
            get
            {
                return m_isPeripheral ? GapConfig.AdvertisementConfig.ConnectionSlaveLatency :
                                      GapConfig.ScanConfig.ConnectionSlaveLatency;
            }
            set
            {
                if (m_isPeripheral)
                {
                    GapConfig.AdvertisementConfig.ConnectionSlaveLatency = value;
                }
                else
                {
                    GapConfig.ScanConfig.ConnectionSlaveLatency = value;
                }
            }
        }

        private double ConnectionTimeout
        {
            get
            {
                return m_isPeripheral ? GapConfig.AdvertisementConfig.ConnectionTimeout :
                                      GapConfig.ScanConfig.ConnectionTimeout;
            }
            set
            {
                if (m_isPeripheral)
                {
                    GapConfig.AdvertisementConfig.ConnectionTimeout = value;
                }
                else
                {
                    GapConfig.ScanConfig.ConnectionTimeout = value;
                }
            }
        }

        /// <summary>
        /// Read-only view used by UpdateUI, which treats 65535 in either bound as that bound being
        /// switched off.
        /// </summary>
        private CyIntervalInt ConnectionIntervalApi
        {
            get
            {
                return m_isPeripheral ? GapConfig.AdvertisementConfig.ConnectionIntervalApi :
                                      GapConfig.ScanConfig.ConnectionIntervalApi;
            }
        }

        private UInt16 ConnectionTimeoutApi
        {
            get
            {
                return m_isPeripheral ? GapConfig.AdvertisementConfig.ConnectionTimeoutApi :
                                      GapConfig.ScanConfig.ConnectionTimeoutApi;
            }
        }

        #endregion // connection properties

        public override string Title
        { 
            get { return m_isPeripheral ? "Peripheral preferred connection parameters" : "Connection parameters"; }
        }
        #endregion // members && accessors

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first because InitNumerics needs the designer-created
        /// boxes.
        /// </summary>
        public CyConnectionEditor(CyParameters parameters, ErrorProvider errorProvider, bool isPeripheral) : base(parameters, errorProvider)
        {
            InitializeComponent();
            m_isPeripheral = isPeripheral;

            InitNumerics();
        }
        #endregion // constructors

        #region Init

        /// <summary>
        /// TextChanged is subscribed here rather than in the designer, so keystrokes trigger
        /// validation and saving as well as spin-button changes.
        /// </summary>
        private void InitNumerics()
        {
            m_connNumericControls.Add(m_numConnIntervalMin);
            m_connNumericControls.Add(m_numConnIntervalMax);
            m_connNumericControls.Add(m_numConnSlaveLatency);
            m_connNumericControls.Add(m_numConnTimeout);

            foreach (NumericUpDown num in m_connNumericControls)
            {
                num.TextChanged += numConnection_TextChanged;
                // The increments are 1.25 for both interval boxes, 10 for timeout and 1 for slave
                // latency.
                num.Increment = (decimal)GetNumericIncrement(num);
                // Tag carries the unit text for each box: slave-latency units for that box,
                // milliseconds for the other three.
                num.Tag = ReferenceEquals(num, m_numConnSlaveLatency)
                        ? ResourceGen.UnitSlaveLatency : ResourceGen.UnitTimems;
            }

            // These limits are what ValidateAll and numConnection_TextChanged check against, since
            // both read num.Minimum and num.Maximum.
            CyUtils.SetNumericMinMax(m_numConnIntervalMin, 7.5, 4000d);
            CyUtils.SetNumericMinMax(m_numConnIntervalMax, 7.5, 4000d);
            CyUtils.SetNumericMinMax(m_numConnSlaveLatency, 0d, 499d);
            CyUtils.SetNumericMinMax(m_numConnTimeout, 100d, 32000d);
        }

       

        #endregion // init

        #region UpdateUI


        public override void UpdateUI()
        {
            // When a bound is switched off, the box still gets a default (7.5, 50 or 10000) so
            // that re-checking it starts from a usable number.
            if (ConnectionIntervalApi.Minimum == 65535)
            {
                m_chbConnIntervalMin.Checked = false;
                CyUtils.SetNudValue(m_numConnIntervalMin, 7.5);
            }
            else
            {
                m_chbConnIntervalMin.Checked = true;
                CyUtils.SetNudValue(m_numConnIntervalMin, ConnectionInterval.Minimum);
            }

            if (ConnectionIntervalApi.Maximum == 65535)
            {
                m_chbConnIntervalMax.Checked = false;
                CyUtils.SetNudValue(m_numConnIntervalMax, 50d);
            }
            else
            {
                m_chbConnIntervalMax.Checked = true;
                CyUtils.SetNudValue(m_numConnIntervalMax, ConnectionInterval.Maximum);
            }

            if (ConnectionTimeoutApi == 65535)
            {
                m_chbConnTimeout.Checked = false;
                CyUtils.SetNudValue(m_numConnTimeout, 10000d);
            }
            else
            {
                m_chbConnTimeout.Checked = true;
                CyUtils.SetNudValue(m_numConnTimeout, ConnectionTimeout);
            }
            // Slave latency has no check box and is always shown as stored.
            CyUtils.SetNudValue(m_numConnSlaveLatency, ConnectionSlaveLatency);
            // Run last so each box's Enabled state matches the check box just set.
            UpdateEnableState();
        }

        private void UpdateEnableState()
        {
            m_numConnIntervalMin.Enabled = m_chbConnIntervalMin.Checked;
            m_numConnIntervalMax.Enabled = m_chbConnIntervalMax.Checked;
            m_numConnTimeout.Enabled = m_chbConnTimeout.Checked;
        }

        #endregion // updateUI

        #region Actions

        /// <summary>
        /// Only reinitialises the configuration; the boxes show the new values once UpdateUI runs
        /// again.
        /// </summary>
        public override void ResetDefaults()
        {
            if (m_isPeripheral)
            {
                GapConfig.AdvertisementConfig.InitConnectionParameters();
            }
            else
            {
                GapConfig.ScanConfig.InitConnectionParameters();
            }
        }

        #endregion // actions

        #region Validation

        private void ValidateAll()
        {
            for (int i = 0; i < m_connNumericControls.Count; i++)
            {
                NumericUpDown num = m_connNumericControls[i];
                // Each box is checked against its own range, so the limits come only from
                // InitNumerics.
                CyUtils.ValidateNumeric(num, num.Minimum, num.Maximum, m_errorProvider);
            }

            // Validate Min / Max range only if min && max are enabled
            if (m_chbConnIntervalMin.Checked && m_chbConnIntervalMax.Checked)
            {
                ValidateMinMaxNumericPair(m_numConnIntervalMin, m_numConnIntervalMax);
            }

            if (m_chbConnIntervalMax.Checked && m_chbConnTimeout.Checked)
            {
                // Connection supervision timeout must be larger than 
                // (1 + slave latency) * ConnIntervalMax * 2. So validate that.
                CyCustErr err = ValidateConnSupervisionTimeout(m_numConnSlaveLatency.Text, m_numConnIntervalMax.Text,
                    m_numConnTimeout.Text);

                // An empty message clears an earlier error on the timeout box, so fixing any of
                // the three values removes the warning.
                CyUtils.SetError(m_errorProvider, m_numConnTimeout, err.IsOK? string.Empty : err.Message, false);
            }
        }

        #endregion // validation

        #region Event handlers

        /// <summary>
        /// Takes the boxes' text rather than their Value so that half-typed input is judged; if any
        /// of the three strings fails to parse, the result is OK and no error is shown.
        /// </summary>
        public static CyCustErr ValidateConnSupervisionTimeout(string slaveLatencyText, string intervalMaxText, 
            string connTimeoutText)
        {
            bool goodtogo = true;
            CyCustErr err = CyCustErr.OK;
            double slaveLatency;
            double intervalMax;
            double timeout;
            goodtogo &= Double.TryParse(slaveLatencyText, out slaveLatency);
            goodtogo &= Double.TryParse(intervalMaxText, out intervalMax);
            goodtogo &= Double.TryParse(connTimeoutText, out timeout);
            if (goodtogo)
            {
                // Example: latency 0 and max interval 50 give f = (1 + 0) * 50 * 2 = 100, so a
                // timeout of 100 fails while 110 passes.
                double f = (1 + slaveLatency) * intervalMax * 2;
                // The 1e-05 tolerance makes a timeout equal to f count as too small despite
                // floating-point rounding.
                if (timeout - 1e-05 <= f)
                {
                    // When f reaches the timeout box's 32000 maximum, no allowed timeout can pass,
                    // so a second line naming that limit is added.
                    if (f >= 31999.99999)
                    {
                        err = new CyCustErr(14, string.Format(ResourceGen.SupervisionTimeoutError, f) + Environment.NewLine + 
                            string.Format(ResourceGen.SupervisionTimeoutError2, 32000d));
                    }
                    else
                    {
                        err = new CyCustErr(14, string.Format(ResourceGen.SupervisionTimeoutError, f));
                    }
                }
            }
            return err;
        }

        /// <summary>
        /// Boxes are matched by reference, so any box other than the three intervals and timeout
        /// gets a step of 1.
        /// </summary>
        private double GetNumericIncrement(NumericUpDown num)
        {
            double inc = 1;
            if (ReferenceEquals(num, m_numConnIntervalMin) ||
                ReferenceEquals(num, m_numConnIntervalMax))
            {
                inc = 1.25;
            }
            else if (ReferenceEquals(num, m_numConnTimeout))
            {
                inc = 10;
            }

            return inc;
        }

        private void m_numConnection_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown num = (NumericUpDown)sender;
            double incField = GetNumericIncrement(num);
            // Skips boxes whose step is 1 (slave latency), leaving their values unrounded.
            if (Math.Abs(incField - 1) > 1e-05)
            {
                RoundNumericValue(num, incField);
                // The decimal places are set again after rounding so the shown text fits the
                // snapped value.
                CyUtils.SetNumericDecimalPlaces(num);
            }
        }

        private void numConnection_TextChanged(object sender, EventArgs e)
        {
            // Validation runs even outside global edit mode, so errors are shown although nothing
            // is saved.
            ValidateAll();
            if (m_parameters.GlobalEditMode)
            {
                NumericUpDown num = (NumericUpDown)sender;
                string text = num.Text;
                double field;
                // A value is stored only if it parses and lies in the box's range; out-of-range
                // text stays on screen with its error and leaves the configuration unchanged.
                if (Double.TryParse(text, out field) &&
                    CyUtils.ValidateDoubleString(text, (double)num.Minimum, (double)num.Maximum))
                {
                    if (ReferenceEquals(sender, m_numConnIntervalMin))
                    {
                        ConnectionInterval.Minimum = field;
                    }
                    else if (ReferenceEquals(sender, m_numConnIntervalMax))
                    {
                        ConnectionInterval.Maximum = field;
                    }
                    else if (ReferenceEquals(sender, m_numConnSlaveLatency))
                    {
                        // The box may hold a fractional number, but the configuration keeps an
                        // integer, so it is rounded here.
                        ConnectionSlaveLatency = (int)Math.Round(field);
                    }
                    else if (ReferenceEquals(sender, m_numConnTimeout))
                    {
                        ConnectionTimeout = field;
                    }

                    if (this.m_isPeripheral)
                    {
                        // Only the peripheral editor tells the parameters about this change before
                        // saving.
                        m_parameters.OnGapPPCPCharChanged();
                    }
                    m_parameters.SaveGapConfig();
                }
            }
        }

        private void m_chbConnection_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                CheckBox chb = sender as CheckBox;
                if (ReferenceEquals(sender, m_chbConnIntervalMin))
                {
                    // Checking copies the box's current value back in; clearing stores 81918.75
                    // instead and keeps the box's number for later.
                    ConnectionInterval.Minimum = chb.Checked ? (double)m_numConnIntervalMin.Value :
                            81918.75;
                }
                else if (ReferenceEquals(sender, m_chbConnIntervalMax))
                {
                    ConnectionInterval.Maximum = chb.Checked ? (double)m_numConnIntervalMax.Value :
                            81918.75;
                }
                else if (ReferenceEquals(sender, m_chbConnTimeout))
                {
                    // Clearing the timeout stores 655350 in place of the box value.
                    ConnectionTimeout = chb.Checked ? (double)m_numConnTimeout.Value :
                            655350d;
                }

                // The enable state is updated before validation so that the checks in ValidateAll
                // see the new check box state.
                UpdateEnableState();
                ValidateAll();

                if (this.m_isPeripheral)
                {
                    m_parameters.OnGapPPCPCharChanged();
                }
                m_parameters.SaveGapConfig();
            }
        }

        #endregion // event handlers
    }
}
