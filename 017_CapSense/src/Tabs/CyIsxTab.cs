/*
 * Edits the ISX modulator clock frequency and the IDAC auto-calibrate flag. The frequency combo
 * box offers the clock query's suggested values of at least 24000.0, but typed values are also
 * accepted. Each text change is checked by the clock query. A valid value is stored, the
 * parameters are notified, and the actual achieved frequency is shown beside the box. The tab
 * subscribes to the parameters' ClockUpdated event in its constructor and unsubscribes in Dispose.
 * On each update it refills and reselects the frequency list.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;


namespace CapSense.Tabs
{
    /// <summary>
    /// Represents ISX tab.
    /// </summary>
    public class CyIsxTab : CyTabBase
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the CyIsxTab class.
        /// </summary>
        /// <param name="parameters">CyParameters instance.</param>
        public CyIsxTab(CyParameters parameters) :
            base(parameters)
        {
            // The controls must exist before the list is filled and the handlers are attached.
            InitializeComponent();
            FillIsxModClockFreqComboBox();

            // The base-class key filter is attached so that the editable combo box accepts only
            // keystrokes that can form a floating-point number.
            this.m_cbIsxModClockFreq.KeyPress += new KeyPressEventHandler(FilterFloatingNumbers);

            // The parameters object outlives this tab, so this subscription is removed in Dispose
            // to stop callbacks into a disposed control.
            m_parameters.ClockUpdated += new EventHandler(m_parameters_ClockUpdated);
        }

        #endregion // Construction

        #region CyTabBase Members

        /// <summary>
        /// Updates UI with actual data.
        /// </summary>
        public override void UpdateUI()
        {
            UpdateIsxModClockFreqComboBox();

            m_chbIsxIdacAutoCalibrateEnable.Checked = m_settings.IsxIdacAutoCalibrateEnable;
        }

        #endregion // CyTabBase Members

        #region Instance Fields

        private IContainer components;

        #endregion // Instance Fields

        #region Methods

        private void FillIsxModClockFreqComboBox()
        {
            // Suggestions below 24000.0 are dropped, e.g. suggestions {12000, 24000, 48000} give a
            // list of {24000, 48000}.
            CyGuiExtensions.FillCollection(m_cbIsxModClockFreq, m_clockQuery.SuggestedModClockFreqs.FindAll(x => x >= 24000.0));
        }

        private void UpdateIsxModClockFreqComboBox()
        {
            // A stored frequency of zero or less means there is no value: the box shows N/A and is
            // disabled instead of offering a number.
            if (m_settings.IsxModClockFreq > 0.0)
            {
                CyGuiExtensions.SetSelectedText(m_cbIsxModClockFreq, m_settings.IsxModClockFreq.ToString());
                m_cbIsxModClockFreq.Enabled = true;
            }
            else
            {
                m_cbIsxModClockFreq.Text = Resources.NA;
                m_cbIsxModClockFreq.Enabled = false;
            }

            // Passes false because the text came from the settings, so there is nothing new to
            // store.
            ValidateIsxModClockFreqComboBox(false);
        }

        /// <summary>
        /// setValue decides whether a valid value is written to the settings; only the TextChanged
        /// handler passes true.
        /// </summary>
        private void ValidateIsxModClockFreqComboBox(bool setValue)
        {
            CyCustErr err = CyCustErr.Ok;
            // N/A stays on display when the box is disabled, the text is invalid, or the clock
            // query reports no positive actual frequency.
            string txtActualIsxModClockFreqValue = Resources.NA;

            // While the box is disabled, err stays Ok, so the error marker is cleared.
            if (m_cbIsxModClockFreq.Enabled)
            {
                double isxModClockFreq;
                if (double.TryParse(m_cbIsxModClockFreq.Text, out isxModClockFreq))
                {
                    err = m_clockQuery.CheckValidIsxModClockFreq(isxModClockFreq);
                    if (err.IsOk)
                    {
                        if (setValue)
                        {
                            // The value is stored only after the clock query accepts it, and the
                            // config-changed notification follows the store.
                            m_settings.IsxModClockFreq = isxModClockFreq;

                            m_parameters.OnIsxClockConfigChanged();
                        }

                        if (m_clockQuery.ActualIsxModClockFreq > 0.0)
                        {
                            txtActualIsxModClockFreqValue = m_clockQuery.ActualIsxModClockFreq.ToString();
                        }
                    }
                }
                else
                {
                    err = new CyCustErr(Resources.InputParseErr);
                }
            }

            m_txtActualIsxModClockFreq.Text = txtActualIsxModClockFreqValue;
            SetError(m_cbIsxModClockFreq, err);
        }

        #endregion // Methods

        #region Event Handlers

        private void m_cbIsxModClockFreq_TextChanged(object sender, EventArgs e)
        {
            // Programmatic text changes, such as those made by UpdateIsxModClockFreqComboBox, also
            // land here with setValue true.
            ValidateIsxModClockFreqComboBox(true);
        }

        private void m_cbIsxModClockFreq_EnabledChanged(object sender, EventArgs e)
        {
            // Disabling the box re-runs validation, which clears any error and resets the
            // actual-frequency label to N/A.
            ValidateIsxModClockFreqComboBox(false);
        }

        void m_parameters_ClockUpdated(object sender, EventArgs e)
        {
            // The list is refilled first because the clock change may alter the suggestions;
            // reselecting afterwards restores the stored value's text.
            FillIsxModClockFreqComboBox();
            UpdateIsxModClockFreqComboBox();
        }

        /// <summary>
        /// IDAC Auto Calibrate Enable Check Changed event handler.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A EventArgs that contains no event data.</param> 
        private void m_chbIsxIdacAutoCalibrateEnable_CheckedChanged(object sender, EventArgs e)
        {
            m_settings.IsxIdacAutoCalibrateEnable = m_chbIsxIdacAutoCalibrateEnable.Checked;

            // The setting is written before the notification, so listeners read the new flag.
            m_parameters.OnIdacAutoCalibrateEnableChanged();
        }


        #endregion // Event Handlers

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.m_cbIsxModClockFreq.KeyPress -= new KeyPressEventHandler(FilterFloatingNumbers);
                m_parameters.ClockUpdated -= new EventHandler(m_parameters_ClockUpdated);

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyIsxTab));
            this.m_chbIsxIdacAutoCalibrateEnable = new System.Windows.Forms.CheckBox();
            this.m_gbScanSettings = new System.Windows.Forms.GroupBox();
            this.m_txtActualIsxModClockFreq = new System.Windows.Forms.Label();
            this.m_lblActualIsxModClockFreq = new System.Windows.Forms.Label();
            this.m_lblIsxModClockFreq = new System.Windows.Forms.Label();
            this.m_cbIsxModClockFreq = new System.Windows.Forms.ComboBox();
            this.m_gbScanSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_chbIsxIdacAutoCalibrateEnable
            // 
            resources.ApplyResources(this.m_chbIsxIdacAutoCalibrateEnable, "m_chbIsxIdacAutoCalibrateEnable");
            this.m_chbIsxIdacAutoCalibrateEnable.Name = "m_chbIsxIdacAutoCalibrateEnable";
            this.m_chbIsxIdacAutoCalibrateEnable.Tag = "IsxIdacAutoCalibrateEnable";
            this.m_chbIsxIdacAutoCalibrateEnable.UseVisualStyleBackColor = true;
            this.m_chbIsxIdacAutoCalibrateEnable.CheckedChanged += new System.EventHandler(this.m_chbIsxIdacAutoCalibrateEnable_CheckedChanged);
            // 
            // m_gbScanSettings
            // 
            this.m_gbScanSettings.Controls.Add(this.m_txtActualIsxModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblActualIsxModClockFreq);

            this.m_gbScanSettings.Controls.Add(this.m_chbIsxIdacAutoCalibrateEnable);

            this.m_gbScanSettings.Controls.Add(this.m_lblIsxModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_cbIsxModClockFreq);
            resources.ApplyResources(this.m_gbScanSettings, "m_gbScanSettings");
            this.m_gbScanSettings.Name = "m_gbScanSettings";
            this.m_gbScanSettings.TabStop = false;
            // 
            // m_txtActualIsxModClockFreq
            // 
            resources.ApplyResources(this.m_txtActualIsxModClockFreq, "m_txtActualIsxModClockFreq");
            this.m_txtActualIsxModClockFreq.Name = "m_txtActualIsxModClockFreq";
            this.m_txtActualIsxModClockFreq.Tag = "IsxModClockActualFreq";
            // 
            // m_lblActualIsxModClockFreq
            // 
            resources.ApplyResources(this.m_lblActualIsxModClockFreq, "m_lblActualIsxModClockFreq");
            this.m_lblActualIsxModClockFreq.Name = "m_lblActualIsxModClockFreq";
            this.m_lblActualIsxModClockFreq.Tag = "IsxModClockActualFreq";
            // 
            // m_lblIsxModClockFreq
            // 
            resources.ApplyResources(this.m_lblIsxModClockFreq, "m_lblIsxModClockFreq");
            this.m_lblIsxModClockFreq.Name = "m_lblIsxModClockFreq";
            this.m_lblIsxModClockFreq.Tag = "IsxModClockFreq";
            // 
            // m_cbIsxModClockFreq
            // 
            this.m_cbIsxModClockFreq.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbIsxModClockFreq, "m_cbIsxModClockFreq");
            this.m_cbIsxModClockFreq.Name = "m_cbIsxModClockFreq";
            this.m_cbIsxModClockFreq.Tag = "IsxModClockFreq";
            this.m_cbIsxModClockFreq.EnabledChanged += new System.EventHandler(this.m_cbIsxModClockFreq_EnabledChanged);
            this.m_cbIsxModClockFreq.TextChanged += new System.EventHandler(this.m_cbIsxModClockFreq_TextChanged);
            // 
            // CyIsxTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_gbScanSettings);
            this.DoubleBuffered = true;
            this.Name = "CyIsxTab";
            this.m_gbScanSettings.ResumeLayout(false);
            this.m_gbScanSettings.PerformLayout();
            this.ResumeLayout(false);

        }

        private CheckBox m_chbIsxIdacAutoCalibrateEnable;

        #endregion

        private GroupBox m_gbScanSettings;
        private Label m_lblIsxModClockFreq;
        private ComboBox m_cbIsxModClockFreq;
        private Label m_txtActualIsxModClockFreq;
        private Label m_lblActualIsxModClockFreq;

        #endregion
    }
}
