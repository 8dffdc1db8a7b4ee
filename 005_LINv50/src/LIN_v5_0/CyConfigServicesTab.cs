/*
 * Keeps the LIN slave's configuration-service settings and this tab's controls in step: a master
 * switch for automatic handling, the slave's supplier ID, function ID and variant, and one check
 * box per service 0xB0 to 0xB7. UpdateFromProperties copies the stored properties into the
 * controls, and every control event ends in UpdateProperties, which copies them back. While
 * m_propertiesLoading is set, UpdateProperties returns at once, so events raised during loading
 * write nothing back. Automatic handling stays on only while the transport layer tab's
 * use-transport-layer box is checked; otherwise the services are disabled and cleared.
 */
using System;
using System.Windows.Forms;

namespace LIN_v5_0 {
    // This class represents the user interface with which the user register the
    // configuration services to be handled by the customized LIN Slave Component.
    public partial class CyConfigServicesTab: CyParamEditTemplate {
        public override string TabName  {
            get {
                return "Config. Services";
            }
        }

        #region Constructor
        public CyConfigServicesTab() { InitializeComponent(); }

        /// <summary>
        /// Stores this tab in parameters.m_configServicesTab; the bindings below reach the
        /// transport layer tab the same way, through m_parameters.m_transportLayerTab.
        /// </summary>
        public CyConfigServicesTab(GarlaBexParameters parameters): this() {
            // Save the link to parameters, properties and own tab
            this.m_parameters = parameters;
            this.m_linProperties = parameters.m_linProperties;
            parameters.m_configServicesTab = this;
        }
        #endregion

        #region Updaters
        // Update properties
        public override void UpdateProperties() {
            // Without this guard, CheckedChanged and ValueChanged events fired while
            // UpdateFromProperties fills the controls one by one would write a mix of old and new
            // values back.
            if(m_parameters.m_propertiesLoading)
                return;

            m_linProperties.m_propertiesConfigServices.AutoConfigServiceHandling = checkBoxAutoConfigServiceHandling.Checked;
            // The designer caps numSupplierID and numFunctionID at 65535 and numVariant at 255, so
            // these casts fit ushort and byte, e.g. 0xFFFF stays 65535.
            m_linProperties.m_propertiesConfigServices.SupplierID = (ushort) numSupplierID.Value;
            m_linProperties.m_propertiesConfigServices.FunctionID = (ushort) numFunctionID.Value;
            m_linProperties.m_propertiesConfigServices.Variant = (byte) numVariant.Value;

            m_linProperties.m_propertiesConfigServices.Service0xB0AssignNad = checkBox0xB0AssignNAD.Checked;
            m_linProperties.m_propertiesConfigServices.Service0xB1AssignFrameIdent = checkBox0xB1AssignFrameIdent.Checked;
            m_linProperties.m_propertiesConfigServices.Service0xB2ReadByIdent = checkBox0xB2ReadByIdent.Checked;
            m_linProperties.m_propertiesConfigServices.Service0xB3CondChangeNad = checkBox0xB3CondChangeNAD.Checked;
            m_linProperties.m_propertiesConfigServices.Service0xB4DataDump = checkBox0xB4DataDump.Checked;
            m_linProperties.m_propertiesConfigServices.Service0xB5AssignNadViaSnpd = checkBox0xB5AssignNADViaSNPD.Checked;
            m_linProperties.m_propertiesConfigServices.Service0xB6SaveConfiguration = checkBox0xB6SaveConfiguration.Checked;
            m_linProperties.m_propertiesConfigServices.Service0xB7AssignFrameIdentRange = checkBox0xB7AssignFrameIdentRange.Checked;
        }

        // Update properties GUI
        public override void UpdateFromProperties() {
            // Automatic handling
            if(m_linProperties.m_propertiesConfigServices.AutoConfigServiceHandling == true &&
               m_linProperties.m_propertiesTransportLayer.UseTransportLayer == false)
                m_linProperties.m_propertiesConfigServices.AutoConfigServiceHandling = false;
            // Setting Checked raises CheckedChanged only when the value actually changes; that
            // handler reruns the bindings, and its UpdateProperties call returns early while
            // loading.
            checkBoxAutoConfigServiceHandling.Checked = m_linProperties.m_propertiesConfigServices.AutoConfigServiceHandling;
            // NumericUpDown throws when Value lies outside Minimum..Maximum; a ushort or byte from
            // the properties always falls within the designer's ranges.
            numSupplierID.Value = m_linProperties.m_propertiesConfigServices.SupplierID;
            numFunctionID.Value = m_linProperties.m_propertiesConfigServices.FunctionID;
            numVariant.Value = m_linProperties.m_propertiesConfigServices.Variant;

            // Services Selection
            checkBox0xB0AssignNAD.Checked = m_linProperties.m_propertiesConfigServices.Service0xB0AssignNad;
            checkBox0xB1AssignFrameIdent.Checked = m_linProperties.m_propertiesConfigServices.Service0xB1AssignFrameIdent;
            checkBox0xB2ReadByIdent.Checked = m_linProperties.m_propertiesConfigServices.Service0xB2ReadByIdent;
            checkBox0xB3CondChangeNAD.Checked = m_linProperties.m_propertiesConfigServices.Service0xB3CondChangeNad;
            checkBox0xB4DataDump.Checked = m_linProperties.m_propertiesConfigServices.Service0xB4DataDump;
            checkBox0xB5AssignNADViaSNPD.Checked = m_linProperties.m_propertiesConfigServices.Service0xB5AssignNadViaSnpd;
            checkBox0xB6SaveConfiguration.Checked = m_linProperties.m_propertiesConfigServices.Service0xB6SaveConfiguration;
            checkBox0xB7AssignFrameIdentRange.Checked = m_linProperties.m_propertiesConfigServices.Service0xB7AssignFrameIdentRange;
            
            // Runs after every box holds its stored value, so disabling can then clear the boxes
            // and re-check 0xB7, overriding the loaded service flags.
            UpdateAutoConfigServiceHandlingBindings();
        }
        #endregion

        #region Bindings

        // Update configuration services GUI state
        private void UpdateAutoConfigServiceHandlingBindings() {
            // Both the master switch and the transport layer tab's check box must be on; either
            // one off disables and clears this tab.
            if(checkBoxAutoConfigServiceHandling.Checked && m_parameters.m_transportLayerTab.checkBoxUseTransportLayer.Checked)
                ConfigServicesTabEnableControls();
            else
                ConfigServicesTabDisableControls();
        }

        // Enable all config. services parameters
        public void ConfigServicesTabEnableControls() {
            groupBoxSlaveInformation.Enabled = true;
            groupBoxConfigServiceSelection.Enabled = true;

            // Without LIN 2.0 compatibility, service 0xB1 is forced off and greyed out.
            if(!m_parameters.m_linProperties.m_propertiesGeneral.Lin20Compatibility) {
                checkBox0xB1AssignFrameIdent.Checked = false;
                checkBox0xB1AssignFrameIdent.Enabled = false;
            }

            // Not supported
            checkBox0xB4DataDump.Enabled = false;
            // J2602-defined service
            checkBox0xB5AssignNADViaSNPD.Enabled = m_parameters.m_linProperties.m_propertiesGeneral.J2602Compliance;
        }

        // Disable all config. services parameters
        public void ConfigServicesTabDisableControls() {
            groupBoxSlaveInformation.Enabled = false;
            // If this changes the value, its CheckedChanged handler calls this method once more;
            // the second time the box is already unchecked, so it does not recurse further.
            checkBoxAutoConfigServiceHandling.Checked = false;

            // Clear all
            foreach(Control ctrl in groupBoxConfigServiceSelection.Controls)
                if(ctrl is CheckBox)
                    (ctrl as CheckBox).Checked = false;

            groupBoxConfigServiceSelection.Enabled = false;
            // Each uncheck above raises checkBoxServices_CheckedChanged, which can set the
            // empty-selection error; re-checking 0xB7 last fires the check again and clears that
            // error.
            checkBox0xB7AssignFrameIdentRange.Checked = true; // should always be on for mandatory slave node configuration
        }
        #endregion

        #region Validity Checks
        // Check service selection configuration
        private void CheckServiceSelectionConfig() {
            // The error is shown on the master switch, not on any one service box, when no service
            // is selected.
            if(checkBox0xB0AssignNAD.Checked == false && checkBox0xB1AssignFrameIdent.Checked == false &&
               checkBox0xB2ReadByIdent.Checked == false && checkBox0xB3CondChangeNAD.Checked == false &&
               checkBox0xB4DataDump.Checked == false && checkBox0xB5AssignNADViaSNPD.Checked == false &&
               checkBox0xB6SaveConfiguration.Checked == false && checkBox0xB7AssignFrameIdentRange.Checked == false)
                m_errorProvider.SetError(checkBoxAutoConfigServiceHandling, Properties.Resources.ERR_SERVICE_SELECTION_EMPTY);
            else
                m_errorProvider.SetError(checkBoxAutoConfigServiceHandling, string.Empty);
        }
        #endregion

        #region Events

        // Various configuration services behavior
        private void checkBox0xB0AssignNAD_CheckedChanged(object sender, EventArgs e) {
            if(!m_parameters.m_propertiesLoading) {
                if((sender as CheckBox).Checked) {
                    // Button2 makes No the default, so pressing Enter declines the change.
                    DialogResult doIt = MessageBox.Show(Properties.Resources.WRG_MSG_CONF_SERV_0XB0_ASSIGN_NAD, "Changes Confirmation",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    // Unchecking re-enters this handler with Checked false, so no second dialog
                    // appears; that call runs the selection check and UpdateProperties itself.
                    if(doIt == DialogResult.No) // if don't want to perform the change
                        (sender as CheckBox).Checked = false; // We restore back the 'Checked' flag of the current not confirmed checkbox
                }
                CheckServiceSelectionConfig();
            }
            // Sits outside the loading test because UpdateProperties does its own loading check.
            UpdateProperties();
        }

        private void checkBoxServices_CheckedChanged(object sender, EventArgs e) {
            UpdateProperties();
            // Unlike the 0xB0 handler, this runs the selection check even while loading.
            CheckServiceSelectionConfig();
        }

        private void checkBoxAutoConfigServiceHandling_CheckedChanged(object sender, EventArgs e) {
            // Bindings come first so boxes cleared by a disable are already unchecked when
            // UpdateProperties stores them.
            UpdateAutoConfigServiceHandlingBindings();
            UpdateProperties();
        }

        private void numSlaveInfo_ValueChanged(object sender, EventArgs e) {
            UpdateProperties();
        }
        #endregion
    } // ------------------ End of CyConfigServicesTab ------------------
} // ------------------ End of LIN_v5_0 namespace ------------------
