/*
 * Edits BLE connection parameters (interval minimum and maximum, slave latency and supervision
 * timeout) through four numeric boxes, three of them paired with enable checkboxes. The peripheral
 * flag picks whether every read and write goes to the advertisement section or the scan section of
 * the shared GAP configuration. UpdateUI loads the configuration into the controls. Value and
 * checkbox events write back and save only while global edit mode is on, and each text change
 * reruns validation that marks errors on the controls through the error provider.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Common;

namespace BLE_v3_10.Controls
{
    public class CyConnectionEditor : CyGapEditorBase
    {
        /// <summary>
        /// Holds the four numerics in a fixed order so setup and validation can loop over them.
        /// </summary>
        readonly List<NumericUpDown> m_connNumericControls = new List<NumericUpDown>();
        /// <summary>
        /// Set once in the constructor; every connection property below branches on it.
        /// </summary>
        bool m_isPeripheral = false;

        /// <summary>
        /// Returns the interval object itself, so the handlers change its Minimum and Maximum
        /// directly on the chosen config section.
        /// </summary>
        BLE_v3_10.Profiles.CyInterval ConnectionInterval
        {
            get { return m_isPeripheral ? GapConfig.AdvertisementConfig.ConnectionInterval : GapConfig.ScanConfig.ConnectionInterval; }
        }

        Int32 ConnectionSlaveLatency
        {
            get { return m_isPeripheral ? GapConfig.AdvertisementConfig.ConnectionSlaveLatency : GapConfig.ScanConfig.ConnectionSlaveLatency; }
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

        Double ConnectionTimeout
        {
            get { return m_isPeripheral ? GapConfig.AdvertisementConfig.ConnectionTimeout : GapConfig.ScanConfig.ConnectionTimeout; }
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
        /// The Api forms are read only by UpdateUI, which treats 65535 in them as meaning the
        /// matching checkbox is off.
        /// </summary>
        BLE_v3_10.Profiles.CyIntervalInt ConnectionIntervalApi
        {
            get { return m_isPeripheral ? GapConfig.AdvertisementConfig.ConnectionIntervalApi : GapConfig.ScanConfig.ConnectionIntervalApi; }
        }

        UInt16 ConnectionTimeoutApi
        {
            get { return m_isPeripheral ? GapConfig.AdvertisementConfig.ConnectionTimeoutApi : GapConfig.ScanConfig.ConnectionTimeoutApi; }
        }

        public override string Title
        {
            get { return m_isPeripheral ? "Peripheral preferred connection parameters" : "Connection parameters"; }
        }

        /// <summary>
        /// InitializeComponent must run first so the controls exist when InitNumerics wires them.
        /// </summary>
        public CyConnectionEditor(CyParameters parameters, ErrorProvider errorProvider, bool isPeripheral)
            : base(parameters, errorProvider)
        {
            InitializeComponent();
            m_isPeripheral = isPeripheral;
            InitNumerics();
        }

        void InitNumerics()
        {
            m_connNumericControls.Add(m_numConnIntervalMin);
            m_connNumericControls.Add(m_numConnIntervalMax);
            m_connNumericControls.Add(m_numConnSlaveLatency);
            m_connNumericControls.Add(m_numConnTimeout);

            for (int i = 0; i < m_connNumericControls.Count; i++)
            {
                // Every box revalidates on each text change. The Tag gets UnitSlaveLatency for the
                // latency box and UnitTimems for the other three.
                m_connNumericControls[i].TextChanged += numConnection_TextChanged;
                m_connNumericControls[i].Increment = (decimal)GetNumericIncrement(m_connNumericControls[i]);
                m_connNumericControls[i].Tag = m_connNumericControls[i] == m_numConnSlaveLatency ? ResourceGen.UnitSlaveLatency : ResourceGen.UnitTimems;
            }

            // These limits are applied after the designer's Maximum of 10000, and ValidateAll
            // checks each box against whatever Minimum and Maximum it ends up with.
            CyUtils.SetNumericMinMax(m_numConnIntervalMin, 7.5, 4000.0);
            CyUtils.SetNumericMinMax(m_numConnIntervalMax, 7.5, 4000.0);
            CyUtils.SetNumericMinMax(m_numConnSlaveLatency, 0, 499);
            CyUtils.SetNumericMinMax(m_numConnTimeout, 100.0, 32000.0);
        }

        /// <summary>
        /// Changing Checked here raises m_chbConnection_CheckedChanged, which writes to the
        /// configuration only while GlobalEditMode is set. A disabled field still shows a
        /// placeholder: 7.5 for the minimum, 50.0 for the maximum and 10000.0 for the timeout.
        /// </summary>
        public override void UpdateUI()
        {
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
                CyUtils.SetNudValue(m_numConnIntervalMax, 50.0);
            }
            else
            {
                m_chbConnIntervalMax.Checked = true;
                CyUtils.SetNudValue(m_numConnIntervalMax, ConnectionInterval.Maximum);
            }

            if (ConnectionTimeoutApi == 65535)
            {
                m_chbConnTimeout.Checked = false;
                CyUtils.SetNudValue(m_numConnTimeout, 10000.0);
            }
            else
            {
                m_chbConnTimeout.Checked = true;
                CyUtils.SetNudValue(m_numConnTimeout, ConnectionTimeout);
            }

            // Slave latency has no checkbox, so it is always loaded from the configuration.
            CyUtils.SetNudValue(m_numConnSlaveLatency, ConnectionSlaveLatency);

            // Runs last so the enable states match the checkboxes just set.
            UpdateEnableState();
        }

        void UpdateEnableState()
        {
            m_numConnIntervalMin.Enabled = m_chbConnIntervalMin.Checked;
            m_numConnIntervalMax.Enabled = m_chbConnIntervalMax.Checked;
            m_numConnTimeout.Enabled = m_chbConnTimeout.Checked;
        }

        /// <summary>
        /// Only reinitializes the section chosen by the peripheral flag; the controls are not
        /// refreshed here.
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

        /// <summary>
        /// Each box is checked against its own range first. The cross-field rules then run only
        /// when every field they use is enabled.
        /// </summary>
        void ValidateAll()
        {
            for (int i = 0; i < m_connNumericControls.Count; i++)
            {
                NumericUpDown control = m_connNumericControls[i];
                CyUtils.ValidateNumeric(control, control.Minimum, control.Maximum, m_errorProvider);
            }

            if (m_chbConnIntervalMin.Checked && m_chbConnIntervalMax.Checked)
            {
                ValidateMinMaxNumericPair(m_numConnIntervalMin, m_numConnIntervalMax);
            }

            // Check that slave latency and connection interval max and timeout fulfills a specific condition
            if (m_chbConnIntervalMax.Checked && m_chbConnTimeout.Checked)
            {
                // Passes Text rather than Value, so what the user has typed is judged before the
                // box commits it.
                var err = ValidateConnSupervisionTimeout(m_numConnSlaveLatency.Text, m_numConnIntervalMax.Text, m_numConnTimeout.Text);
                CyUtils.SetError(m_errorProvider, m_numConnTimeout, err.IsOK ? string.Empty : err.Message, false);
            }
        }

        /// <summary>
        /// Requires the timeout to exceed (1 + latency) × interval max × 2. Example: latency 0 and
        /// max 50 give 100, so a timeout of 100 fails and 110 passes. If any text fails to parse,
        /// OK is returned and no error is shown.
        /// </summary>
        public static CyCustErr ValidateConnSupervisionTimeout(string slaveLatencyText, string intervalMaxText, string connTimeoutText)
        {
            var result = CyCustErr.OK;
            bool res = true;
            double slaveLatency;
            res &= double.TryParse(slaveLatencyText, out slaveLatency);
            double intervalMax;
            res &= double.TryParse(intervalMaxText, out intervalMax);
            double connTimeout;
            res &= double.TryParse(connTimeoutText, out connTimeout);

            if (res)
            {
                double minTimeout = (1 + slaveLatency) * intervalMax * 2;

                // Need to add a small epsilon since (double.Parse returns slightly smaller values)
                if (connTimeout - 0.00001 <= minTimeout)
                {
                    // Once the required timeout reaches 32000, the message gains a second line
                    // quoting 32000; for example, latency 499 with max 40 requires 40000.
                    if (minTimeout >= 31999.99999)
                    {
                        result = new CyCustErr(14, string.Format(ResourceGen.SupervisionTimeoutError, minTimeout) + System.Environment.NewLine + string.Format(ResourceGen.SupervisionTimeoutError2, 32000.0d));
                    }
                    else
                    {
                        result = new CyCustErr(14, string.Format(ResourceGen.SupervisionTimeoutError, minTimeout));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Interval boxes step by 1.25 and the timeout by 10; the latency box falls through to 1.
        /// </summary>
        double GetNumericIncrement(NumericUpDown num)
        {
            double val = 1.0;

            if (num == m_numConnIntervalMin || num == m_numConnIntervalMax)
            {
                val = 1.25;
            }
            else if (num == m_numConnTimeout)
            {
                val = 10.0;
            }

            return val;
        }

        void m_numConnection_ValueChanged(object sender, System.EventArgs e)
        {
            var ctrl = (NumericUpDown)sender;
            var increment = GetNumericIncrement(ctrl);

            // round numeric updown to increment
            if (System.Math.Abs(increment - 1.0) > 0.00001)
            {
                // Only steps other than 1 reach here, so interval and timeout values are snapped
                // while slave latency is left as it is.
                RoundNumericValue(ctrl, increment);
                CyUtils.SetNumericDecimalPlaces(ctrl);
            }

            // Outside global edit mode the handler only rounds and leaves the configuration
            // untouched.
            if (m_parameters.GlobalEditMode)
            {
                var newValue = (double)ctrl.Value;

                if (sender == m_numConnIntervalMin)
                {
                    ConnectionInterval.Minimum = newValue;
                }
                else if (sender == m_numConnIntervalMax)
                {
                    ConnectionInterval.Maximum = newValue;
                }
                else if (sender == m_numConnSlaveLatency)
                {
                    // The cast truncates any fraction.
                    ConnectionSlaveLatency = (Int32)newValue;
                }
                else if (sender == m_numConnTimeout)
                {
                    ConnectionTimeout = newValue;
                }

                // For a peripheral, OnGapPPCPCharChanged is raised before the configuration is
                // saved.
                if (m_isPeripheral)
                {
                    m_parameters.OnGapPPCPCharChanged();
                }

                m_parameters.SaveGapConfig();
            }
        }

        void numConnection_TextChanged(object sender, System.EventArgs e)
        {
            ValidateAll();
        }

        void m_chbConnection_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                var ctrl = sender as CheckBox;

                if (sender == m_chbConnIntervalMin) // Conn Interval Min
                {
                    // Unchecking writes fixed values in place of the box value: 81918.75 for
                    // either interval bound and 655350.0 for the timeout. Checking copies the
                    // box's current value back.
                    ConnectionInterval.Minimum = ctrl.Checked ? (double)m_numConnIntervalMin.Value : 81918.75;
                }
                else if (sender == m_chbConnIntervalMax) // Conn Interval Max
                {
                    ConnectionInterval.Maximum = ctrl.Checked ? (double)m_numConnIntervalMax.Value : 81918.75;
                }
                else if (sender == m_chbConnTimeout) // Conn Timeout
                {
                    ConnectionTimeout = ctrl.Checked ? (double)m_numConnTimeout.Value : 655350.0;
                }

                // Enable state and validation are refreshed only inside global edit mode, so
                // toggles made outside it leave both as they were.
                UpdateEnableState();
                ValidateAll();

                if (m_isPeripheral)
                {
                    m_parameters.OnGapPPCPCharChanged();
                }
                m_parameters.SaveGapConfig();
            }
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.NumericUpDown m_numConnTimeout;
        private System.Windows.Forms.NumericUpDown m_numConnSlaveLatency;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.NumericUpDown m_numConnIntervalMax;
        private System.Windows.Forms.NumericUpDown m_numConnIntervalMin;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox m_chbConnIntervalMin;
        private System.Windows.Forms.CheckBox m_chbConnIntervalMax;
        private System.Windows.Forms.CheckBox m_chbConnTimeout;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every numeric shares m_numConnection_ValueChanged and every checkbox shares
        /// m_chbConnection_CheckedChanged, both of which branch on the sender. All three checkboxes
        /// start checked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyConnectionEditor));
            this.m_numConnTimeout = new System.Windows.Forms.NumericUpDown();
            this.m_numConnSlaveLatency = new System.Windows.Forms.NumericUpDown();
            this.m_numConnIntervalMax = new System.Windows.Forms.NumericUpDown();
            this.m_numConnIntervalMin = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.m_chbConnIntervalMin = new System.Windows.Forms.CheckBox();
            this.m_chbConnIntervalMax = new System.Windows.Forms.CheckBox();
            this.m_chbConnTimeout = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnSlaveLatency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnIntervalMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnIntervalMin)).BeginInit();
            this.SuspendLayout();
            // 
            // m_numConnTimeout
            // 
            resources.ApplyResources(this.m_numConnTimeout, "m_numConnTimeout");
            this.m_numConnTimeout.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.m_numConnTimeout.Name = "m_numConnTimeout";
            this.m_numConnTimeout.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_numConnSlaveLatency
            // 
            resources.ApplyResources(this.m_numConnSlaveLatency, "m_numConnSlaveLatency");
            this.m_numConnSlaveLatency.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.m_numConnSlaveLatency.Name = "m_numConnSlaveLatency";
            this.m_numConnSlaveLatency.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_numConnIntervalMax
            // 
            this.m_numConnIntervalMax.DecimalPlaces = 2;
            resources.ApplyResources(this.m_numConnIntervalMax, "m_numConnIntervalMax");
            this.m_numConnIntervalMax.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.m_numConnIntervalMax.Name = "m_numConnIntervalMax";
            this.m_numConnIntervalMax.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_numConnIntervalMin
            // 
            this.m_numConnIntervalMin.DecimalPlaces = 2;
            resources.ApplyResources(this.m_numConnIntervalMin, "m_numConnIntervalMin");
            this.m_numConnIntervalMin.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.m_numConnIntervalMin.Name = "m_numConnIntervalMin";
            this.m_numConnIntervalMin.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // m_chbConnIntervalMin
            // 
            resources.ApplyResources(this.m_chbConnIntervalMin, "m_chbConnIntervalMin");
            this.m_chbConnIntervalMin.Checked = true;
            this.m_chbConnIntervalMin.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_chbConnIntervalMin.Name = "m_chbConnIntervalMin";
            this.m_chbConnIntervalMin.UseVisualStyleBackColor = true;
            this.m_chbConnIntervalMin.CheckedChanged += new System.EventHandler(this.m_chbConnection_CheckedChanged);
            // 
            // m_chbConnIntervalMax
            // 
            resources.ApplyResources(this.m_chbConnIntervalMax, "m_chbConnIntervalMax");
            this.m_chbConnIntervalMax.Checked = true;
            this.m_chbConnIntervalMax.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_chbConnIntervalMax.Name = "m_chbConnIntervalMax";
            this.m_chbConnIntervalMax.UseVisualStyleBackColor = true;
            this.m_chbConnIntervalMax.CheckedChanged += new System.EventHandler(this.m_chbConnection_CheckedChanged);
            // 
            // m_chbConnTimeout
            // 
            resources.ApplyResources(this.m_chbConnTimeout, "m_chbConnTimeout");
            this.m_chbConnTimeout.Checked = true;
            this.m_chbConnTimeout.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_chbConnTimeout.Name = "m_chbConnTimeout";
            this.m_chbConnTimeout.UseVisualStyleBackColor = true;
            this.m_chbConnTimeout.CheckedChanged += new System.EventHandler(this.m_chbConnection_CheckedChanged);
            // 
            // CyConnectionEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_chbConnTimeout);
            this.Controls.Add(this.m_chbConnIntervalMax);
            this.Controls.Add(this.m_chbConnIntervalMin);
            this.Controls.Add(this.m_numConnTimeout);
            this.Controls.Add(this.m_numConnSlaveLatency);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.m_numConnIntervalMax);
            this.Controls.Add(this.m_numConnIntervalMin);
            this.Controls.Add(this.label13);
            this.Name = "CyConnectionEditor";
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnSlaveLatency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnIntervalMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnIntervalMin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
