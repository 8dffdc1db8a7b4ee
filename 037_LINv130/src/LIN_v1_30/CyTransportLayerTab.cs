/*
 * Links the LIN transport-layer settings to this tab's controls. UpdateFromProperties copies
 * m_linProperties.m_propertiesTransportLayer into the controls, and UpdateProperties copies them
 * back. UpdateProperties does nothing while m_parameters.m_propertiesLoading is set, and the user
 * prompts are skipped then too. The tab works with its sibling tabs through m_parameters. It reads
 * and forces the general tab's bus-inactivity checkbox and reads its J2602 compliance checkbox. It
 * pushes the Initial NAD and the signal list to the frames grid, and enables or disables the
 * config-services controls. Use the GarlaBexParameters constructor, because every handler goes
 * through m_parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using System.Xml.Serialization;
using cydsextensions;

namespace LIN_v1_30
{
    public class CyTransportLayerTab : CyParamEditTemplate
    {
        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelTransportLayerInfo;
        private System.Windows.Forms.Label labelInitialNAD;
        private System.Windows.Forms.GroupBox groupBoxAPIFormatTransportLayer;
        private System.Windows.Forms.RadioButton radioButtonCookedAPI;
        private System.Windows.Forms.RadioButton radioButtonRawAPI;
        private System.Windows.Forms.GroupBox groupBoxTLBufferLengths;
        private System.Windows.Forms.NumericUpDown numericUpDownMaxMsgLength;
        private System.Windows.Forms.Label labeMaxlMessageLength;
        private System.Windows.Forms.NumericUpDown numUpDownDataBufLenTx;
        private System.Windows.Forms.Label labelTLDataBufLenTx;
        private System.Windows.Forms.NumericUpDown numUpDownDataBufLenRx;
        private System.Windows.Forms.Label labelTLDataBufLenRx;
        /// <summary>
        /// Items are "0xNN" hexadecimal strings, and they are parsed back with base 16 wherever
        /// they are read.
        /// </summary>
        public System.Windows.Forms.ComboBox comboBoxInitialNAD;
        public System.Windows.Forms.CheckBox checkBoxUseTransportLayer;


        public override string TabName
        {
            get
            {
                return "Transport Layer";
            }
        }


        /// <summary>
        /// Rebuilds the shared, type-level INT_ARRAY_INIT_NAD_NORMAL_RANGE each time an instance is
        /// created. The loop visits 0..255 and skips 0x00, INT_NAD_MAX (0x7F) and 0x7E. That leaves
        /// 256 - 3 = 253 entries, which is exactly the array length: "0x01".."0x7D", then
        /// "0x80".."0xFF".
        /// </summary>
        public CyTransportLayerTab()
        {
            this.InitializeComponent();
            // The size must equal the number of values the loop keeps. Dropping an exclusion would
            // overflow the array, and adding one would leave a null entry at the end.
            CyTransportLayerConstants.INT_ARRAY_INIT_NAD_NORMAL_RANGE = new string[253];
            for (int i = 0, arrayCounter = 0;
                i < 256;
                ++i)
            {
                if ((0x00 != i) &&
                    (CyConst.INT_NAD_MAX != i) &&
                    (0x7E != i))
                {
                    // X2 gives two uppercase digits, so 10 becomes "0x0A". This must match the
                    // format used in UpdateFromProperties for the stored NAD to be found in the
                    // list.
                    CyTransportLayerConstants.INT_ARRAY_INIT_NAD_NORMAL_RANGE[arrayCounter++] = String.Format("0x{0:X2}", i);
                }
            }
        }


        /// <summary>
        /// Registers itself as parameters.m_transportLayerTab so the other tabs can reach these
        /// controls.
        /// </summary>
        public CyTransportLayerTab(GarlaBexParameters parameters)
            : this()
        {
            m_parameters = parameters;
            m_linProperties = parameters.m_linProperties;

            parameters.m_transportLayerTab = this;
        }


        /// <summary>
        /// Updates properties depending of nested controls.
        /// </summary>
        public override void UpdateProperties()
        {
            // Without this guard, controls raising change events while they are being filled would
            // write half-loaded values back into the properties.
            if (m_parameters.m_propertiesLoading)
                return;

            m_linProperties.m_propertiesTransportLayer.UseTransportLayer = checkBoxUseTransportLayer.Checked;
            // Base-16 conversion accepts the "0x" prefix, so "0x7D" becomes 125.
            m_linProperties.m_propertiesTransportLayer.InitialNad = Convert.ToByte((string)comboBoxInitialNAD.SelectedItem, 16);
            // These casts cannot overflow: the queue controls are limited to 8..2048 and the
            // message length to 6..4095.
            m_linProperties.m_propertiesTransportLayer.DataBufLenTransportLayerTx = (UInt16)numUpDownDataBufLenTx.Value;
            m_linProperties.m_propertiesTransportLayer.DataBufLenTransportLayerRx = (UInt16)numUpDownDataBufLenRx.Value;
            m_linProperties.m_propertiesTransportLayer.MaxDataBufLenTransportLayer = (UInt16)numericUpDownMaxMsgLength.Value;
            // True means the cooked API; the raw API is stored only as false.
            m_linProperties.m_propertiesTransportLayer.ApiFormatTransportLayer = radioButtonCookedAPI.Checked;
        }


        /// <summary>
        /// Updates nested controls depending on their properties.
        /// </summary>
        public override void UpdateFromProperties()
        {
            // Setting Checked can raise checkBoxUseTransportLayer_CheckedChanged. Its dialogs are
            // suppressed only while m_propertiesLoading is set.
            checkBoxUseTransportLayer.Checked = m_linProperties.m_propertiesTransportLayer.UseTransportLayer;
            // The NAD list must be rebuilt before the stored NAD is selected, because the valid
            // list depends on J2602 compliance and the frame count.
            SetNewInitilaNADValueRange();
            comboBoxInitialNAD.SelectedItem = String.Format("0x{0:X2}", m_linProperties.m_propertiesTransportLayer.InitialNad);
            numUpDownDataBufLenTx.Value = m_linProperties.m_propertiesTransportLayer.DataBufLenTransportLayerTx;
            numUpDownDataBufLenRx.Value = m_linProperties.m_propertiesTransportLayer.DataBufLenTransportLayerRx;
            // Clamps to the control's Maximum (4095), since NumericUpDown rejects a Value above
            // Maximum.
            numericUpDownMaxMsgLength.Value = Math.Min(numericUpDownMaxMsgLength.Maximum, m_linProperties.m_propertiesTransportLayer.MaxDataBufLenTransportLayer);
            radioButtonCookedAPI.Checked = m_linProperties.m_propertiesTransportLayer.ApiFormatTransportLayer;
            // Set explicitly so the pair stays exclusive even if the cooked button was already in
            // the requested state.
            radioButtonRawAPI.Checked = !radioButtonCookedAPI.Checked;

            // Runs last so the enabled state reflects every value just loaded.
            UpdateTransportLayerTabControlsState();
        }


        /// <summary>
        /// Processes when user switches the checkbox that enables/disables transport layer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxUseTransportLayer_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_parameters.m_propertiesLoading)
            {
                // if user added or when GUI was created
                if (!checkBoxUseTransportLayer.Checked)
                {
                    if (m_linProperties.m_propertiesConfigServices.AutoConfigServiceHandling)
                    {
                        // If the user cancels, Checked is set back to true. That re-enters this
                        // handler with the box checked, which runs the bus-inactivity check, the
                        // state update and the save. The return then stops these steps from
                        // running a second time.
                        DialogResult result = MessageBox.Show(Properties.Resources.AskAutomaticConfigurationRequestHandlingDisabled, "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                        if (DialogResult.Cancel == result)
                        {
                            // cancel switching
                            checkBoxUseTransportLayer.Checked = true;
                            return;
                        }
                    }

                }
            }

            // Order matters here. The bus-inactivity prompt may clear the checkbox (re-entering
            // this handler) before the controls are refreshed and the result is stored.
            CheckBusInactivityStatus();

            UpdateTransportLayerTabControlsState();

            UpdateProperties();
        }


        /// <summary>
        /// Processes two cases:
        /// - if Transport Layer is enabled and Inactivity Bus flag is off => ask user to enable Inactivity Bus flag, if user says "NO" => turn off TL flag;
        ///   if user says "YES" - enable Inactivity Bus flag;
        /// </summary>
        private void CheckBusInactivityStatus()
        {
            if (m_parameters.m_propertiesLoading)
                return;

            // Turning on the transport layer requires bus inactivity to be enabled on the general
            // tab.
            if (checkBoxUseTransportLayer.Checked && !m_parameters.m_generalTab.checkBoxBusInactivity.Checked)
            {
                DialogResult result = MessageBox.Show(Properties.Resources.AskBusInactivityEnabled, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                if (DialogResult.Yes == result)
                {
                    // enable "Bus Inactivity (go to sleep state)" flag
                    m_parameters.m_generalTab.checkBoxBusInactivity.Checked = true;
                }
                else
                {
                    // Clearing the box re-enters checkBoxUseTransportLayer_CheckedChanged, which
                    // disables the tab and stores UseTransportLayer as false.
                    checkBoxUseTransportLayer.Checked = false;
                }
            }
        }


        /// <summary>
        /// Updates InitialNAD value range depending on amount of frames.
        /// </summary>
        public void SetNewInitilaNADValueRange()
        {
            // The previous selection is remembered so it can be kept if it is still valid. A null
            // selection is replaced with an empty string so that Contains and the later comparison
            // have a value to work with.
            Object oldSelectedItem = comboBoxInitialNAD.SelectedItem;
            if (null == oldSelectedItem)
            {
                oldSelectedItem = String.Empty;
            }

            if (!m_parameters.m_generalTab.checkBoxJ2602Compliance.Checked)
            {
                comboBoxInitialNAD.Items.Clear();
                comboBoxInitialNAD.Items.AddRange(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_NORMAL_RANGE);
            }
            else
            {
                // Under J2602 the list depends on the frames grid row count. For example, 6 rows
                // selects INT_ARRAY_INIT_NAD_RANGE_TO_8_FRAMES. With 0 rows no branch matches and
                // the current items are left as they are.
                int numFrames = m_parameters.m_framesTab.framesDataGrid.DGV.Rows.Count;
                if ((1 <= numFrames) && (4 >= numFrames))
                {
                    comboBoxInitialNAD.Items.Clear();
                    comboBoxInitialNAD.Items.AddRange(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_4_FRAMES);
                }
                else if ((5 <= numFrames) && (8 >= numFrames))
                {
                    comboBoxInitialNAD.Items.Clear();
                    comboBoxInitialNAD.Items.AddRange(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_8_FRAMES);
                }
                else if ((9 <= numFrames) && (16 >= numFrames))
                {
                    comboBoxInitialNAD.Items.Clear();
                    comboBoxInitialNAD.Items.AddRange(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_16_FRAMES);
                }
                else if (16 < numFrames)
                {
                    comboBoxInitialNAD.Items.Clear();
                    comboBoxInitialNAD.Items.AddRange(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_FROM_16_FRAMES);
                }
            }
            // Keeps the old value if the new list still contains it, otherwise picks the first
            // entry. Items must be non-empty here for Items[0] to exist.
            comboBoxInitialNAD.SelectedItem = comboBoxInitialNAD.Items.Contains(oldSelectedItem) ? oldSelectedItem : comboBoxInitialNAD.Items[0];

            if (m_parameters.m_generalTab.checkBoxJ2602Compliance.Checked)
            {
                // A reference comparison. It is true when the old value was dropped and the first
                // entry was selected instead, and only then is the new NAD pushed to the frames
                // grid.
                if (oldSelectedItem != comboBoxInitialNAD.SelectedItem)
                {
                    m_parameters.m_framesTab.framesDataGrid.SetDGVJ2602Compliance(Convert.ToInt16((string)comboBoxInitialNAD.SelectedItem, 16));
                }
            }
        }

        /// <summary>
        /// Processes event of changing Initial NAD value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxInitialNAD_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Changed InitialNAD value in TransportLayer pane would be set in the corresponding signal of the corresponding diagnostic schedule table.
            if (false == m_parameters.m_propertiesLoading)
            {
                // The same hex parse as in UpdateProperties, but to Int16 for the frames grid.
                m_parameters.m_framesTab.framesDataGrid.InitialNAD = Convert.ToInt16((string)comboBoxInitialNAD.SelectedItem, 16);
                m_parameters.m_framesTab.framesDataGrid.SetDGVJ2602Compliance(Convert.ToInt16((string)comboBoxInitialNAD.SelectedItem, 16));
                // We have to keep synchronization between lists of signals:
                // m_linProperties.m_propertiesSignals.Signals – one is public,
                // m_framesTab.framesDataGrid.GetSetSignalsSet - another and has priority as it is DataSource of signals DGV.

                // 1) Breake binding of m_linProperties.m_propertiesSignals.Signals to another list
                m_linProperties.m_propertiesSignals.Signals = m_parameters.m_framesTab.framesDataGrid.GetSetSignalsSet;

                // 2) Update diagnostic frames
                m_parameters.m_framesTab.UpdateProperties();

                // 3) Update signals view
                m_parameters.m_signalsTab.UpdateSignalsGui();

                // 4) Create binding of m_linProperties.m_propertiesSignals.Signals to another list
                m_parameters.m_framesTab.framesDataGrid.GetSetSignalsSet = m_linProperties.m_propertiesSignals.Signals;
            }

            // Runs in all cases; UpdateProperties itself skips the save while loading.
            UpdateProperties();
        }


        /// <summary>
        /// Processes event when user changes API format selection on Transport Layer tab.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonCookedAPI_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, and one switch raises it twice: once for the
            // button that clears and once for the button that sets. Only the newly checked button
            // does any work.
            RadioButton rb = sender as RadioButton;
            if (rb.Checked)
            {
                UpdateTransportLayerTabControlsState();
                UpdateProperties();
            }
        }

        /// <summary>
        /// When the transport layer is off, this disables the tab, locks the config-services
        /// controls and unlocks bus inactivity. When it is on, it enables the controls, makes the
        /// TX/RX queue lengths editable only for the raw API, and forces bus inactivity on and
        /// locked.
        /// </summary>
        private void UpdateTransportLayerTabControlsState()
        {
            if (!checkBoxUseTransportLayer.Checked)
            {
                // Controls holds only direct children, so disabling each group box also disables
                // the radio buttons and numeric fields inside it.
                foreach (Control ctrl in Controls)
                {
                    if (ctrl != checkBoxUseTransportLayer)
                    {
                        ctrl.Enabled = false;
                    }
                }
                // Automatic configuration handling depends on the transport layer, so its checkbox
                // and controls are turned off along with it.
                m_parameters.m_configServicesTab.checkBoxAutoConfigServiceHandling.Enabled = false;
                m_parameters.m_configServicesTab.ConfigServicesTabDisableControls();

                m_parameters.m_generalTab.checkBoxBusInactivity.Enabled = true;
            }
            else
            {
                labelInitialNAD.Enabled = true;
                comboBoxInitialNAD.Enabled = true;
                groupBoxAPIFormatTransportLayer.Enabled = true;
                groupBoxTLBufferLengths.Enabled = true;
                labelTransportLayerInfo.Enabled = true;
                numericUpDownMaxMsgLength.Enabled = true;

                // Radio buttons "Cooked TL API" and "Raw TL API" enabled
                if (radioButtonCookedAPI.Checked)
                {
                    // With the cooked API the queue lengths cannot be edited; their stored values
                    // are still saved by UpdateProperties.
                    numUpDownDataBufLenRx.Enabled = false;
                    numUpDownDataBufLenTx.Enabled = false;
                }
                else
                {
                    numUpDownDataBufLenRx.Enabled = true;
                    numUpDownDataBufLenTx.Enabled = true;
                }

                m_parameters.m_configServicesTab.checkBoxAutoConfigServiceHandling.Enabled = true;
                // The config-services controls come back only if automatic handling was already
                // selected.
                if (m_parameters.m_configServicesTab.checkBoxAutoConfigServiceHandling.Checked)
                {
                    m_parameters.m_configServicesTab.ConfigServicesTabEnableControls();
                }

                // "Enable Bus Inactivity" flag is turn on and disabled
                m_parameters.m_generalTab.checkBoxBusInactivity.Enabled = false;
                // Keeps the rule enforced by CheckBusInactivityStatus: an enabled transport layer
                // always has bus inactivity on.
                m_parameters.m_generalTab.checkBoxBusInactivity.Checked = true;
            }

            // The note about the application buffer length applies only to the cooked API.
            labelTransportLayerInfo.Visible = radioButtonCookedAPI.Checked;
        }


        /// <summary>
        /// Processes event when user changes MaximumMessage.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numericUpDownMaxMsgLength_ValueChanged(object sender, EventArgs e)
        {
            // The maximum-length field and both queue-length fields share this handler, so any of
            // them saves all settings.
            UpdateProperties();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Creates the controls and wires the handlers. The message length range 6..4095 matches
        /// INT_MIN/MAX_MESSAGE_BUFF_VALUE. The TX/RX queues are ReadOnly, run from 8 to 2048 and
        /// step by 8, so they change only through the arrows.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxInitialNAD = new System.Windows.Forms.ComboBox();
            this.labelTransportLayerInfo = new System.Windows.Forms.Label();
            this.labelInitialNAD = new System.Windows.Forms.Label();
            this.checkBoxUseTransportLayer = new System.Windows.Forms.CheckBox();
            this.groupBoxAPIFormatTransportLayer = new System.Windows.Forms.GroupBox();
            this.radioButtonCookedAPI = new System.Windows.Forms.RadioButton();
            this.radioButtonRawAPI = new System.Windows.Forms.RadioButton();
            this.groupBoxTLBufferLengths = new System.Windows.Forms.GroupBox();
            this.numericUpDownMaxMsgLength = new System.Windows.Forms.NumericUpDown();
            this.labeMaxlMessageLength = new System.Windows.Forms.Label();
            this.numUpDownDataBufLenTx = new System.Windows.Forms.NumericUpDown();
            this.labelTLDataBufLenTx = new System.Windows.Forms.Label();
            this.numUpDownDataBufLenRx = new System.Windows.Forms.NumericUpDown();
            this.labelTLDataBufLenRx = new System.Windows.Forms.Label();
            this.groupBoxAPIFormatTransportLayer.SuspendLayout();
            this.groupBoxTLBufferLengths.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxMsgLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownDataBufLenTx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownDataBufLenRx)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxInitialNAD
            // 
            this.comboBoxInitialNAD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInitialNAD.FormattingEnabled = true;
            this.comboBoxInitialNAD.Location = new System.Drawing.Point(122, 115);
            this.comboBoxInitialNAD.Name = "comboBoxInitialNAD";
            this.comboBoxInitialNAD.Size = new System.Drawing.Size(83, 21);
            this.comboBoxInitialNAD.TabIndex = 32;
            this.comboBoxInitialNAD.SelectedIndexChanged += new System.EventHandler(this.comboBoxInitialNAD_SelectedIndexChanged);
            // 
            // labelTransportLayerInfo
            // 
            this.labelTransportLayerInfo.BackColor = System.Drawing.Color.Transparent;
            this.labelTransportLayerInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelTransportLayerInfo.Location = new System.Drawing.Point(208, 139);
            this.labelTransportLayerInfo.Name = "labelTransportLayerInfo";
            this.labelTransportLayerInfo.Size = new System.Drawing.Size(226, 32);
            this.labelTransportLayerInfo.TabIndex = 36;
            this.labelTransportLayerInfo.Text = "Application should provide buffer with length not less than  \"Maximum Message Length\"";
            // 
            // labelInitialNAD
            // 
            this.labelInitialNAD.AutoSize = true;
            this.labelInitialNAD.BackColor = System.Drawing.Color.Transparent;
            this.labelInitialNAD.Location = new System.Drawing.Point(3, 118);
            this.labelInitialNAD.Name = "labelInitialNAD";
            this.labelInitialNAD.Size = new System.Drawing.Size(57, 13);
            this.labelInitialNAD.TabIndex = 35;
            this.labelInitialNAD.Text = "Initial NAD";
            // 
            // checkBoxUseTransportLayer
            // 
            this.checkBoxUseTransportLayer.AutoSize = true;
            this.checkBoxUseTransportLayer.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxUseTransportLayer.Checked = true;
            this.checkBoxUseTransportLayer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUseTransportLayer.Location = new System.Drawing.Point(3, 3);
            this.checkBoxUseTransportLayer.Name = "checkBoxUseTransportLayer";
            this.checkBoxUseTransportLayer.Size = new System.Drawing.Size(122, 17);
            this.checkBoxUseTransportLayer.TabIndex = 31;
            this.checkBoxUseTransportLayer.Text = "Use Transport Layer";
            this.checkBoxUseTransportLayer.UseVisualStyleBackColor = false;
            this.checkBoxUseTransportLayer.CheckedChanged += new System.EventHandler(this.checkBoxUseTransportLayer_CheckedChanged);
            // 
            // groupBoxAPIFormatTransportLayer
            // 
            this.groupBoxAPIFormatTransportLayer.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxAPIFormatTransportLayer.Controls.Add(this.radioButtonCookedAPI);
            this.groupBoxAPIFormatTransportLayer.Controls.Add(this.radioButtonRawAPI);
            this.groupBoxAPIFormatTransportLayer.Location = new System.Drawing.Point(3, 36);
            this.groupBoxAPIFormatTransportLayer.Name = "groupBoxAPIFormatTransportLayer";
            this.groupBoxAPIFormatTransportLayer.Size = new System.Drawing.Size(202, 73);
            this.groupBoxAPIFormatTransportLayer.TabIndex = 33;
            this.groupBoxAPIFormatTransportLayer.TabStop = false;
            this.groupBoxAPIFormatTransportLayer.Text = "API Format Selection";
            // 
            // radioButtonCookedAPI
            // 
            this.radioButtonCookedAPI.AutoSize = true;
            this.radioButtonCookedAPI.Checked = true;
            this.radioButtonCookedAPI.Location = new System.Drawing.Point(6, 19);
            this.radioButtonCookedAPI.Name = "radioButtonCookedAPI";
            this.radioButtonCookedAPI.Size = new System.Drawing.Size(159, 17);
            this.radioButtonCookedAPI.TabIndex = 1;
            this.radioButtonCookedAPI.TabStop = true;
            this.radioButtonCookedAPI.Text = "Cooked Transport Layer API";
            this.radioButtonCookedAPI.UseVisualStyleBackColor = true;
            this.radioButtonCookedAPI.CheckedChanged += new System.EventHandler(this.radioButtonCookedAPI_CheckedChanged);
            // 
            // radioButtonRawAPI
            // 
            this.radioButtonRawAPI.AutoSize = true;
            this.radioButtonRawAPI.Location = new System.Drawing.Point(6, 42);
            this.radioButtonRawAPI.Name = "radioButtonRawAPI";
            this.radioButtonRawAPI.Size = new System.Drawing.Size(144, 17);
            this.radioButtonRawAPI.TabIndex = 2;
            this.radioButtonRawAPI.Text = "Raw Transport Layer API";
            this.radioButtonRawAPI.UseVisualStyleBackColor = true;
            this.radioButtonRawAPI.CheckedChanged += new System.EventHandler(this.radioButtonCookedAPI_CheckedChanged);
            // 
            // groupBoxTLBufferLengths
            // 
            this.groupBoxTLBufferLengths.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxTLBufferLengths.Controls.Add(this.numericUpDownMaxMsgLength);
            this.groupBoxTLBufferLengths.Controls.Add(this.labeMaxlMessageLength);
            this.groupBoxTLBufferLengths.Controls.Add(this.numUpDownDataBufLenTx);
            this.groupBoxTLBufferLengths.Controls.Add(this.labelTLDataBufLenTx);
            this.groupBoxTLBufferLengths.Controls.Add(this.numUpDownDataBufLenRx);
            this.groupBoxTLBufferLengths.Controls.Add(this.labelTLDataBufLenRx);
            this.groupBoxTLBufferLengths.Location = new System.Drawing.Point(211, 36);
            this.groupBoxTLBufferLengths.Name = "groupBoxTLBufferLengths";
            this.groupBoxTLBufferLengths.Size = new System.Drawing.Size(234, 100);
            this.groupBoxTLBufferLengths.TabIndex = 34;
            this.groupBoxTLBufferLengths.TabStop = false;
            this.groupBoxTLBufferLengths.Text = "Transport Layer Data Buffer Lengths";
            // 
            // numericUpDownMaxMsgLength
            // 
            this.numericUpDownMaxMsgLength.Location = new System.Drawing.Point(171, 19);
            this.numericUpDownMaxMsgLength.Maximum = new decimal(new int[] { 4095, 0, 0, 0 });
            this.numericUpDownMaxMsgLength.Minimum = new decimal(new int[] { 6, 0, 0, 0 });
            this.numericUpDownMaxMsgLength.Name = "numericUpDownMaxMsgLength";
            this.numericUpDownMaxMsgLength.Size = new System.Drawing.Size(52, 20);
            this.numericUpDownMaxMsgLength.TabIndex = 1;
            this.numericUpDownMaxMsgLength.Value = new decimal(new int[] { 6, 0, 0, 0 });
            this.numericUpDownMaxMsgLength.ValueChanged += new System.EventHandler(this.numericUpDownMaxMsgLength_ValueChanged);
            // 
            // labeMaxlMessageLength
            // 
            this.labeMaxlMessageLength.AutoSize = true;
            this.labeMaxlMessageLength.BackColor = System.Drawing.Color.Transparent;
            this.labeMaxlMessageLength.Location = new System.Drawing.Point(6, 21);
            this.labeMaxlMessageLength.Name = "labeMaxlMessageLength";
            this.labeMaxlMessageLength.Size = new System.Drawing.Size(136, 13);
            this.labeMaxlMessageLength.TabIndex = 35;
            this.labeMaxlMessageLength.Text = "Maximum Message Length:";
            // 
            // numUpDownDataBufLenTx
            // 
            this.numUpDownDataBufLenTx.BackColor = System.Drawing.SystemColors.Window;
            this.numUpDownDataBufLenTx.Increment = new decimal(new int[] { 8, 0, 0, 0 });
            this.numUpDownDataBufLenTx.Location = new System.Drawing.Point(171, 45);
            this.numUpDownDataBufLenTx.Maximum = new decimal(new int[] { 2048, 0, 0, 0 });
            this.numUpDownDataBufLenTx.Minimum = new decimal(new int[] { 8, 0, 0, 0 });
            this.numUpDownDataBufLenTx.Name = "numUpDownDataBufLenTx";
            this.numUpDownDataBufLenTx.ReadOnly = true;
            this.numUpDownDataBufLenTx.Size = new System.Drawing.Size(52, 20);
            this.numUpDownDataBufLenTx.TabIndex = 2;
            this.numUpDownDataBufLenTx.Value = new decimal(new int[] { 8, 0, 0, 0 });
            this.numUpDownDataBufLenTx.ValueChanged += new System.EventHandler(this.numericUpDownMaxMsgLength_ValueChanged);
            // 
            // labelTLDataBufLenTx
            // 
            this.labelTLDataBufLenTx.AutoSize = true;
            this.labelTLDataBufLenTx.BackColor = System.Drawing.Color.Transparent;
            this.labelTLDataBufLenTx.Location = new System.Drawing.Point(6, 47);
            this.labelTLDataBufLenTx.Name = "labelTLDataBufLenTx";
            this.labelTLDataBufLenTx.Size = new System.Drawing.Size(95, 13);
            this.labelTLDataBufLenTx.TabIndex = 29;
            this.labelTLDataBufLenTx.Text = "TX Queue Length:";
            // 
            // numUpDownDataBufLenRx
            // 
            this.numUpDownDataBufLenRx.BackColor = System.Drawing.SystemColors.Window;
            this.numUpDownDataBufLenRx.Increment = new decimal(new int[] { 8, 0, 0, 0 });
            this.numUpDownDataBufLenRx.Location = new System.Drawing.Point(171, 71);
            this.numUpDownDataBufLenRx.Maximum = new decimal(new int[] { 2048, 0, 0, 0 });
            this.numUpDownDataBufLenRx.Minimum = new decimal(new int[] { 8, 0, 0, 0 });
            this.numUpDownDataBufLenRx.Name = "numUpDownDataBufLenRx";
            this.numUpDownDataBufLenRx.ReadOnly = true;
            this.numUpDownDataBufLenRx.Size = new System.Drawing.Size(52, 20);
            this.numUpDownDataBufLenRx.TabIndex = 3;
            this.numUpDownDataBufLenRx.Value = new decimal(new int[] { 8, 0, 0, 0 });
            this.numUpDownDataBufLenRx.ValueChanged += new System.EventHandler(this.numericUpDownMaxMsgLength_ValueChanged);
            // 
            // labelTLDataBufLenRx
            // 
            this.labelTLDataBufLenRx.AutoSize = true;
            this.labelTLDataBufLenRx.BackColor = System.Drawing.Color.Transparent;
            this.labelTLDataBufLenRx.Location = new System.Drawing.Point(6, 73);
            this.labelTLDataBufLenRx.Name = "labelTLDataBufLenRx";
            this.labelTLDataBufLenRx.Size = new System.Drawing.Size(96, 13);
            this.labelTLDataBufLenRx.TabIndex = 34;
            this.labelTLDataBufLenRx.Text = "RX Queue Length:";
            // 
            // CyTransportLayerTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxInitialNAD);
            this.Controls.Add(this.labelTransportLayerInfo);
            this.Controls.Add(this.labelInitialNAD);
            this.Controls.Add(this.checkBoxUseTransportLayer);
            this.Controls.Add(this.groupBoxAPIFormatTransportLayer);
            this.Controls.Add(this.groupBoxTLBufferLengths);
            this.Name = "CyTransportLayerTab";
            this.Size = new System.Drawing.Size(770, 450);
            this.groupBoxAPIFormatTransportLayer.ResumeLayout(false);
            this.groupBoxAPIFormatTransportLayer.PerformLayout();
            this.groupBoxTLBufferLengths.ResumeLayout(false);
            this.groupBoxTLBufferLengths.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxMsgLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownDataBufLenTx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownDataBufLenRx)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
