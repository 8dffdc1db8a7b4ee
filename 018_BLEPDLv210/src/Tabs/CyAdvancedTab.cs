/*
 * Edits the advanced BLE options through four check boxes tied to the AdvancedConfiguration object
 * held by the shared CyParameters. UpdateUI copies the stored values into the boxes. Each box's
 * CheckedChanged handler writes its value back and calls a CyParameters save method, but only
 * while GlobalEditMode is true. The combined PA/LNA box drives the separate Tx and Rx boxes: it
 * copies its state into both and disables them while it is checked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BLE_PDL_v2_10;
using NorleNo.Extensions.Common;

namespace BLE_PDL_v2_10.Tabs
{
    partial class CyAdvancedTab : CyEditingWrapperControl
    {
        #region Constructors

        public CyAdvancedTab()
            : base()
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

        #region Properties

        /// <summary>
        /// Implementation so that the error provider will be populated with the correct
        /// errors for this tab.
        /// </summary>
        public override string TabName
        {
            get
            {
                // The base GetErrors reports only committed parameters whose TabName equals this
                // string.
                return "Advanced";
            }
        }
        #endregion

        #region Properties

        private CyAdvancedConfiguration AdvConfig
        {
            get
            {
                return m_parameters.BleConfiguration.AdvancedConfiguration;
            }
        }

        private readonly List<NumericUpDown> m_smNumericControls = new List<NumericUpDown>();
        #endregion

        #region Update UI
        /// <summary>
        /// Updates all of the UI controls on this tab.
        /// </summary>
        public override void UpdateUI()
        {
            m_chbUseDeepSleep.Checked = AdvConfig.UseDeepSleep;
            m_chbEnablePaLnaOutput.Checked = AdvConfig.EnablePaLnaOutput;
            m_chbEnablePaTxOutput.Checked = AdvConfig.EnablePaTxOutput;
            m_chbEnableLnaRxOutput.Checked = AdvConfig.EnableLnaRxOutput;
            // Runs after the boxes are set, and takes the enable rule from AdvConfig rather than
            // from the boxes.
            UpdatePaLnaEnabled();
        }

        private void UpdatePaLnaEnabled()
        {
            // The separate Tx and Rx boxes stay editable only while the combined PA/LNA output is
            // off.
            bool showFine = !AdvConfig.EnablePaLnaOutput;
            m_chbEnablePaTxOutput.Enabled = showFine;
            m_chbEnableLnaRxOutput.Enabled = showFine;
        }
        #endregion

        #region Events.

        private void m_chbUseDeepSleep_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                AdvConfig.UseDeepSleep = m_chbUseDeepSleep.Checked;
                m_parameters.SaveUseDeepSleep();
            }
        }

        private void m_chbEnablePaLnaOutput_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                // The config is assigned first because UpdatePaLnaEnabled below reads AdvConfig,
                // not the box.
                AdvConfig.EnablePaLnaOutput = m_chbEnablePaLnaOutput.Checked;
                m_parameters.SaveEnablePaLnaOutputParams();
                // Changing these values raises their own handlers, so the Tx and Rx flags follow
                // the combined flag and are saved again. For example, checking the combined box
                // sets both flags true and then disables both boxes.
                m_chbEnablePaTxOutput.Checked = m_chbEnablePaLnaOutput.Checked;
                m_chbEnableLnaRxOutput.Checked = m_chbEnablePaLnaOutput.Checked;
                UpdatePaLnaEnabled();
            }

        }

        private void m_chbEnablePaTxOutput_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                AdvConfig.EnablePaTxOutput = m_chbEnablePaTxOutput.Checked;
                m_parameters.SaveEnablePaLnaOutputParams();
            }
        }

        private void m_chbEnableLnaRxOutput_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                AdvConfig.EnableLnaRxOutput = m_chbEnableLnaRxOutput.Checked;
                m_parameters.SaveEnablePaLnaOutputParams();
            }
        }
        #endregion

    }
}
