/*
 * Provides the Advanced tab, whose checkboxes mirror flags in m_parameters.BleConfiguration.
 * UpdateUI copies the stored flags into the boxes, hides the boxes that do not apply to the
 * current variant, and greys the separate Tx/Rx boxes when the combined PA/LNA output is on. Each
 * CheckedChanged handler writes its flag back and calls the matching Save method, but only while
 * GlobalEditMode is true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Common;

namespace BLE_v3_64.Tabs
{
    public partial class CyAdvancedTab : CyEditingWrapperControl
    {
        private readonly List<NumericUpDown> m_smNumericControls = new List<NumericUpDown>();

        /// <summary>
        /// Builds the controls only; unlike the other constructor, it does not register the tab
        /// with a parameters object.
        /// </summary>
        public CyAdvancedTab()
        {
            InitializeComponent();
        }

        public CyAdvancedTab(CyParameters parameters)
            : base(parameters)
        {
            InitializeComponent();

            // Registers this tab on the shared parameters object, so code holding the parameters
            // can reach it.
            m_parameters.AdvancedTab = this;
        }

        public override string TabName
        {
            get { return "Advanced"; }
        }

        public void UpdateUI()
        {
            m_chbUseDeepSleep.Checked = m_parameters.BleConfiguration.UseDeepSleep;
            m_chbEnablePAControl.Checked = m_parameters.BleConfiguration.EnablePAControl;

            m_chbEnablePaLnaOutput.Checked = m_parameters.BleConfiguration.EnablePaLnaOutput;
            m_chbEnablePaTxOutput.Checked = m_parameters.BleConfiguration.EnablePaTxOutput;
            m_chbEnableLnaRxOutput.Checked = m_parameters.BleConfiguration.EnableLnaRxOutput;
            // Visibility is applied first, then the enabled state is derived from the combined
            // PA/LNA flag.
            UpdatePaLnaVisibility();
            UpdatePaLnaEnabled();
        }

        private void UpdatePaLnaVisibility()
        {
            // All boxes start visible from the designer, so this only hides: BleII hides the
            // single pa_en box, and any other variant hides the three PA/LNA output boxes.
            if (m_parameters.BleII)
            {
                m_chbEnablePAControl.Visible = false;
            }
            else
            {
                m_chbEnablePaLnaOutput.Visible = false;
                m_chbEnablePaTxOutput.Visible = false;
                m_chbEnableLnaRxOutput.Visible = false;
            }
        }

        private void UpdatePaLnaEnabled()
        {
            // For example, with the combined output on, v is false and both the Tx and Rx boxes
            // are greyed out.
            bool v = !m_parameters.BleConfiguration.EnablePaLnaOutput;
            m_chbEnablePaTxOutput.Enabled = v;
            m_chbEnableLnaRxOutput.Enabled = v;
        }

        /// <summary>
        /// Checks each registered NumericUpDown against its own Minimum and Maximum and reports
        /// through the error provider; an empty list does nothing.
        /// </summary>
        private void ValidateSmNumerics()
        {
            for (int i = 0; i < m_smNumericControls.Count; i++)
            {
                NumericUpDown nc = m_smNumericControls[i];
                CyUtils.ValidateNumeric(nc, nc.Minimum, nc.Maximum, m_errorProvider);
            }
        }

        private void m_chbUseDeepSleep_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.BleConfiguration.UseDeepSleep = m_chbUseDeepSleep.Checked;
                m_parameters.SaveUseDeepSleep();
            }
        }

        private void m_chbEnablePAControl_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.BleConfiguration.EnablePAControl = m_chbEnablePAControl.Checked;
                m_parameters.SaveEnablePAControl();
            }
        }

        private void m_chbEnablePaLnaOutput_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.BleConfiguration.EnablePaLnaOutput = m_chbEnablePaLnaOutput.Checked;
                m_parameters.SaveEnablePaLnaOutputParams();

                // Changing Checked raises the Tx and Rx handlers when the value actually changes,
                // and each of them stores its own flag and saves again.
                m_chbEnablePaTxOutput.Checked = m_chbEnablePaLnaOutput.Checked;
                m_chbEnableLnaRxOutput.Checked = m_chbEnablePaLnaOutput.Checked;

                UpdatePaLnaEnabled();
            }
        }

        private void m_chbEnablePaTxOutput_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.BleConfiguration.EnablePaTxOutput = m_chbEnablePaTxOutput.Checked;
                m_parameters.SaveEnablePaLnaOutputParams();
            }
        }

        private void m_chbEnableLnaRxOutput_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.BleConfiguration.EnableLnaRxOutput = m_chbEnableLnaRxOutput.Checked;
                m_parameters.SaveEnablePaLnaOutputParams();
            }
        }
    }
}
