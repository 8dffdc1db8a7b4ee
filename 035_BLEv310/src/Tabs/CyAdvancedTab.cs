/*
 * Advanced settings tab with two checkboxes bound to the UseDeepSleep and EnablePAControl flags of
 * BleConfiguration. UpdateUI copies the configuration into the boxes. Each change handler writes
 * the box back and calls its save method, but only while GlobalEditMode is true.
 */
using System;
using System.Windows.Forms;

namespace BLE_v3_10.Tabs
{
    public partial class CyAdvancedTab : CyEditingWrapperControl
    {
        #region constructors
        public CyAdvancedTab()
        {
            InitializeComponent();
        }

        public CyAdvancedTab(CyParameters parameters)
            : base(parameters)
        {
            InitializeComponent();

            m_parameters.AdvancedTab = this;
        }
        #endregion

        #region properties
        public override string TabName
        {
            get
            {
                // Must equal the TabName of committed parameters for the base GetErrors to report
                // their errors on this tab.
                return "Advanced";

            }
        }
        #endregion

        public void UpdateUI()
        {
            // Setting Checked raises CheckedChanged. If GlobalEditMode is false at that moment,
            // the handlers return before writing or saving.
            m_chbUseDeepSleep.Checked      = m_parameters.BleConfiguration.UseDeepSleep;
            m_chbEnablePAControl.Checked   = m_parameters.BleConfiguration.EnablePAControl;
        }

        private void m_chbUseDeepSleep_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_parameters.GlobalEditMode)
            {
                return;
            }
            // Save the value to global structure
            m_parameters.BleConfiguration.UseDeepSleep = m_chbUseDeepSleep.Checked;

            // Runs after the configuration field is updated, so the save sees the new value.
            m_parameters.SaveUseDeepSleep();
        }

        private void m_chbEnablePAControl_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_parameters.GlobalEditMode)
            {
                return;
            }
            
            // Save the value to global structure
            m_parameters.BleConfiguration.EnablePAControl = m_chbEnablePAControl.Checked;

            m_parameters.SaveEnablePAControl();
        }
    }
}
