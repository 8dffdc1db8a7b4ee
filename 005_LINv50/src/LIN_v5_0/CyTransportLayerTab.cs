/*
 * Edits the transport layer settings held in m_linProperties.m_propertiesTransportLayer through a
 * Windows Forms tab. UpdateFromProperties copies the stored values into the controls, and the
 * control event handlers write them back through UpdateProperties. Both directions are skipped
 * while m_parameters.m_propertiesLoading is set. The tab reaches the general, frames, signals and
 * config services tabs through the shared m_parameters object, so the constructor that takes
 * parameters must run before any handler fires. The parameterless constructor rebuilds the static
 * list of NAD choices that SetNewInitilaNADValueRange offers when J2602 compliance is off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Extensions.Common;

namespace LIN_v5_0
{
    public class CyTransportLayerTab : CyParamEditTemplate
    {
        private Label labelTransportLayerInfo;
        private Label labelInitialNAD;
        private GroupBox groupBoxAPIFormatTransportLayer;
        private RadioButton radioButtonCookedAPI;
        private RadioButton radioButtonRawAPI;
        private GroupBox groupBoxTLBufferLengths;
        private NumericUpDown numericUpDownMaxMsgLength;
        private Label labeMaxlMessageLength;
        private NumericUpDown numUpDownDataBufLenTx;
        private Label labelTLDataBufLenTx;
        private NumericUpDown numUpDownDataBufLenRx;
        private Label labelTLDataBufLenRx;
        /// <summary>
        /// Public so that other tabs can reach the NAD selector and the enable checkbox directly.
        /// </summary>
        public ComboBox comboBoxInitialNAD;
        public CheckBox checkBoxUseTransportLayer;
        private Label labelJ2602NAD;

        private IContainer components = null;

        #region Public properties
        public override string TabName { get { return "Transport Layer"; } }
        #endregion
        #region Initialization

        /// <summary>
        /// Fills the static normal NAD list with every byte value except 0, 0x7E and 0x7F, each
        /// formatted as "0x" plus two hex digits. For example, pos 1 becomes "0x01" and pos 0x80
        /// becomes "0x80". The static array is replaced each time a tab is constructed.
        /// </summary>
        public CyTransportLayerTab()
        {
            InitializeComponent();
            int c = 0;
            // The size is 256 minus the three skipped values. If the exclusions change, this size
            // must change with them, or slots stay null or the index runs past the end.
            CyTransportLayerConstants.INT_ARRAY_INIT_NAD_NORMAL_RANGE = new string[253];

            for (int pos = 0; pos < 256; ++pos)
            {
                if (pos == 0 ||
                    pos == 0x7E ||
                    pos == 0x7F)
                {
                    continue;
                }

                CyTransportLayerConstants.INT_ARRAY_INIT_NAD_NORMAL_RANGE[c] = string.Format("0x{0:X2}", pos);
                c++;
            }
        }

        /// <summary>
        /// Chains to this() so the controls exist first, then registers this tab on the shared
        /// parameters so the other tabs can call back into it.
        /// </summary>
        public CyTransportLayerTab(GarlaBexParameters parameters)
            : this()
        {
            m_parameters = parameters;
            m_linProperties = parameters.m_linProperties;
            m_parameters.m_transportLayerTab = this;
        }

        #endregion
        #region Update gui or properties

        /// <summary>
        /// Returns while properties are loading, so the control events raised by
        /// UpdateFromProperties do not write half-restored values back.
        /// </summary>
        public override void UpdateProperties()
        {
            if (m_parameters.m_propertiesLoading)
                return;

            m_linProperties.m_propertiesTransportLayer.UseTransportLayer = checkBoxUseTransportLayer.Checked;
            // Items are "0xNN" strings, and base-16 conversion accepts the prefix, so "0x7D"
            // becomes 125.
            m_linProperties.m_propertiesTransportLayer.InitialNad = Convert.ToByte((string)comboBoxInitialNAD.SelectedItem, 16);
            m_linProperties.m_propertiesTransportLayer.DataBufLenTransportLayerTx = (UInt16)numUpDownDataBufLenTx.Value;
            m_linProperties.m_propertiesTransportLayer.DataBufLenTransportLayerRx = (UInt16)numUpDownDataBufLenRx.Value;
            m_linProperties.m_propertiesTransportLayer.MaxDataBufLenTransportLayer = (UInt16)numericUpDownMaxMsgLength.Value;
            // Stores true for the cooked API. Raw is the only other choice, so it is the
            // complement.
            m_linProperties.m_propertiesTransportLayer.ApiFormatTransportLayer = radioButtonCookedAPI.Checked;
        }

        public override void UpdateFromProperties()
        {
            checkBoxUseTransportLayer.Checked = m_linProperties.m_propertiesTransportLayer.UseTransportLayer;
            // The NAD list must be rebuilt before the selection below, because a ComboBox can only
            // select a value that is present in its Items.
            SetNewInitilaNADValueRange();
            comboBoxInitialNAD.SelectedItem = String.Format("0x{0:X2}", m_linProperties.m_propertiesTransportLayer.InitialNad);
            numUpDownDataBufLenTx.Value = m_linProperties.m_propertiesTransportLayer.DataBufLenTransportLayerTx;
            numUpDownDataBufLenRx.Value = m_linProperties.m_propertiesTransportLayer.DataBufLenTransportLayerRx;
            // Clamped to the control's Maximum of 4095, because assigning a larger Value to a
            // NumericUpDown throws. The Tx and Rx values are not clamped, so they must already lie
            // in 8..2048.
            numericUpDownMaxMsgLength.Value = Math.Min(numericUpDownMaxMsgLength.Maximum, m_linProperties.m_propertiesTransportLayer.MaxDataBufLenTransportLayer);
            radioButtonCookedAPI.Checked = m_linProperties.m_propertiesTransportLayer.ApiFormatTransportLayer;
            // Raw is set explicitly because unchecking the cooked button does not check its
            // sibling.
            radioButtonRawAPI.Checked = radioButtonCookedAPI.Checked ? false : true;
            if (m_linProperties.m_propertiesGeneral.J2602Compliance)
            {
                m_parameters.m_framesTab.framesDataGrid.SetDGVJ2602Compliance(m_linProperties.m_propertiesTransportLayer.InitialNad,
                    m_linProperties.m_propertiesGeneral.J2602Compliance);
            }
            UpdateTransportLayerTabControlsState();
        }

        /// <summary>
        /// Clearing the box while automatic config service handling is on asks for confirmation. On
        /// Cancel, re-checking the box raises this handler again with Checked true, and the return
        /// ends this outer pass. Checking the box while that handling is off only shows a hint.
        /// </summary>
        private void checkBoxUseTransportLayer_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_parameters.m_propertiesLoading && !checkBoxUseTransportLayer.Checked &&
                m_linProperties.m_propertiesConfigServices.AutoConfigServiceHandling)
            {
                if (MessageBox.Show(LIN_v5_0.Properties.Resources.AskAutomaticConfigurationRequestHandlingDisabled, "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
                {
                    checkBoxUseTransportLayer.Checked = true;
                    return;
                }
            }
            if (!m_parameters.m_propertiesLoading && checkBoxUseTransportLayer.Checked &&
                !m_linProperties.m_propertiesConfigServices.AutoConfigServiceHandling)
            {
                MessageBox.Show("Check the Config. Services tab.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            CheckBusInactivityStatus();
            UpdateTransportLayerTabControlsState();
            UpdateProperties();
        }

        /// <summary>
        /// When the transport layer is on but bus inactivity is off, asks the user. Yes ticks the
        /// general tab's checkbox. No clears this tab's checkbox, which re-enters
        /// checkBoxUseTransportLayer_CheckedChanged in the unchecked state.
        /// </summary>
        private void CheckBusInactivityStatus()
        {
            if (m_parameters.m_propertiesLoading)
                return;
            if (checkBoxUseTransportLayer.Checked && !m_parameters.m_generalTab.checkBoxBusInactivity.Checked)
            {
                DialogResult result = MessageBox.Show(LIN_v5_0.Properties.Resources.AskBusInactivityEnabled, "Warning",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                    m_parameters.m_generalTab.checkBoxBusInactivity.Checked = true;
                else
                    checkBoxUseTransportLayer.Checked = false;
            }
        }

        /// <summary>
        /// Rebuilds the Initial NAD choices. Without J2602 compliance the normal list is used. With
        /// compliance, the list depends on how many frame rows have an ID below 56.
        /// </summary>
        public void SetNewInitilaNADValueRange()
        {
            object selectedItem = comboBoxInitialNAD.SelectedItem ?? string.Empty;

            if (!m_parameters.m_generalTab.checkBoxJ2602Compliance.Checked)
            {
                comboBoxInitialNAD.Items.Clear();
                comboBoxInitialNAD.Items.AddRange(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_NORMAL_RANGE);
            }
            else
            {
                // Starts from the total row count and subtracts each row whose ID in column 2 is
                // 56 or more. The ID is parsed as hex when it contains "0x", otherwise as decimal.
                // For example, rows 0x10, 0x11, 0x3C and 20 give 4 - 1 = 3, which selects the
                // up-to-4 list.
                int signalCount = m_parameters.m_framesTab.framesDataGrid.m_dgv.Rows.Count;
                for (int i = 0; i < m_parameters.m_framesTab.framesDataGrid.m_dgv.Rows.Count; ++i)
                {
                    int frameID = m_parameters.m_framesTab.framesDataGrid.m_dgv.Rows[i].Cells[2].Value.ToString().Contains("0x") ?
                                  Convert.ToInt32(m_parameters.m_framesTab.framesDataGrid.m_dgv.Rows[i].Cells[2].Value.ToString(), 16) :
                                  Convert.ToInt32(m_parameters.m_framesTab.framesDataGrid.m_dgv.Rows[i].Cells[2].Value);
                    if (frameID >= 56)
                        signalCount--;
                }
                // When the count is zero, no branch matches and Items keep their previous
                // contents.
                if (1 <= signalCount && signalCount <= 4)
                {
                    comboBoxInitialNAD.Items.Clear();
                    comboBoxInitialNAD.Items.AddRange(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_4_FRAMES);
                }
                else if (5 <= signalCount && signalCount <= 8)
                {
                    comboBoxInitialNAD.Items.Clear();
                    comboBoxInitialNAD.Items.AddRange(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_8_FRAMES);
                }
                else if (9 <= signalCount && signalCount <= 16)
                {
                    comboBoxInitialNAD.Items.Clear();
                    comboBoxInitialNAD.Items.AddRange(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_16_FRAMES);
                }
                else if (signalCount > 16)
                {
                    comboBoxInitialNAD.Items.Clear();
                    comboBoxInitialNAD.Items.AddRange(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_FROM_16_FRAMES);
                }
            }

            // Keeps the earlier selection if the new list still offers it. Otherwise the first
            // entry is selected.
            comboBoxInitialNAD.SelectedItem = (comboBoxInitialNAD.Items.Contains(selectedItem) ? selectedItem : comboBoxInitialNAD.Items[0]);
            // The frames grid is told about the NAD only when compliance is on and the selection
            // actually changed.
            if (m_parameters.m_generalTab.checkBoxJ2602Compliance.Checked && !Object.Equals(selectedItem, comboBoxInitialNAD.SelectedItem))
            {
                m_parameters.m_framesTab.framesDataGrid.SetDGVJ2602Compliance(Convert.ToInt16((string)comboBoxInitialNAD.SelectedItem, 16),
                        m_linProperties.m_propertiesGeneral.J2602Compliance);
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// Outside loading, pushes the new NAD into the frames grid, updates the frames tab and the
        /// signals GUI, then hands the current signal set back to the grid. UpdateProperties runs
        /// in either case but returns by itself while loading.
        /// </summary>
        private void comboBoxInitialNAD_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_parameters.m_propertiesLoading)
            {
                m_parameters.m_framesTab.framesDataGrid.InitialNAD = Convert.ToInt16((string)comboBoxInitialNAD.SelectedItem, 16);
                m_parameters.m_framesTab.framesDataGrid.SetDGVJ2602Compliance(Convert.ToInt16((string)comboBoxInitialNAD.SelectedItem, 16),
                        m_linProperties.m_propertiesGeneral.J2602Compliance);

                m_parameters.m_framesTab.UpdateProperties();
                m_parameters.m_signalsTab.UpdateSignalsGui();
                m_parameters.m_framesTab.framesDataGrid.GetSetSignalsSet = m_linProperties.m_propertiesSignals.Signals;
            }

            UpdateProperties();
        }

        /// <summary>
        /// Both radio buttons share this handler, and a switch raises it twice, once for the button
        /// being unchecked and once for the one being checked. Acting only on the checked sender
        /// runs the update once per switch.
        /// </summary>
        private void radioButtonCookedAPI_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radiobutton = sender as RadioButton;
            if (radiobutton.Checked)
            {
                UpdateTransportLayerTabControlsState();
                UpdateProperties();
            }
        }

        /// <summary>
        /// The J2602 NAD note is refreshed whenever the tab's visibility changes.
        /// </summary>
        private void CyTransportLayerTab_VisibleChanged(object sender, EventArgs e)
        {
            labelJ2602NAD.Visible = m_linProperties.m_propertiesGeneral.J2602Compliance;
        }

        #endregion
        #region Events from buttons

        /// <summary>
        /// When the transport layer is off, every direct child except the enable checkbox is
        /// disabled, which also disables the group boxes' contents. The config services controls
        /// are disabled too, and the bus inactivity checkbox is freed with its label hidden. When
        /// it is on, the controls are re-enabled and bus inactivity is forced on and locked.
        /// </summary>
        private void UpdateTransportLayerTabControlsState()
        {
            if (!checkBoxUseTransportLayer.Checked)
            {
                foreach (Control c in Controls)
                {
                    if (c != checkBoxUseTransportLayer)
                        c.Enabled = false;
                }
                m_parameters.m_configServicesTab.checkBoxAutoConfigServiceHandling.Enabled = false;
                m_parameters.m_configServicesTab.ConfigServicesTabDisableControls();
                m_parameters.m_generalTab.checkBoxBusInactivity.Enabled = true;
                m_parameters.m_generalTab.labelBusInactivity.Visible = false;
            }
            else
            {
                labelInitialNAD.Enabled = true;
                comboBoxInitialNAD.Enabled = true;
                groupBoxAPIFormatTransportLayer.Enabled = true;
                groupBoxTLBufferLengths.Enabled = true;
                labelTransportLayerInfo.Enabled = true;
                numericUpDownMaxMsgLength.Enabled = true;
                if (radioButtonCookedAPI.Checked)
                {
                    // In cooked mode the Tx and Rx queue lengths stay disabled. Only the raw API
                    // lets them be edited.
                    numUpDownDataBufLenRx.Enabled = false;
                    numUpDownDataBufLenTx.Enabled = false;
                }
                else
                {
                    numUpDownDataBufLenRx.Enabled = true;
                    numUpDownDataBufLenTx.Enabled = true;
                }
                m_parameters.m_configServicesTab.checkBoxAutoConfigServiceHandling.Enabled = true;
                // The config services controls are re-enabled only if automatic handling is
                // already checked.
                if (m_parameters.m_configServicesTab.checkBoxAutoConfigServiceHandling.Checked)
                {
                    m_parameters.m_configServicesTab.ConfigServicesTabEnableControls();
                }

                m_parameters.m_generalTab.labelBusInactivity.Visible = true;
                m_parameters.m_generalTab.checkBoxBusInactivity.Enabled = false;
                m_parameters.m_generalTab.checkBoxBusInactivity.Checked = true;
            }
            // The buffer-length hint applies only to the cooked API.
            labelTransportLayerInfo.Visible = radioButtonCookedAPI.Checked;
        }

        /// <summary>
        /// Also wired to the Tx and Rx queue length controls, so any of the three lengths writes
        /// all properties back.
        /// </summary>
        private void numericUpDownMaxMsgLength_ValueChanged(object sender, EventArgs e)
        {
            UpdateProperties();
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The Tx and Rx lengths are read-only spinners stepping by 8 within
        /// 8..2048, and the maximum message length runs up to 4095 with a default of 6. The
        /// checkbox's Checked state and the maximum length's Value are set before their handlers
        /// are attached, so those initial values raise no events.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxInitialNAD = new ComboBox();
            this.labelTransportLayerInfo = new Label();
            this.labelInitialNAD = new Label();
            this.checkBoxUseTransportLayer = new CheckBox();
            this.groupBoxAPIFormatTransportLayer = new GroupBox();
            this.radioButtonCookedAPI = new RadioButton();
            this.radioButtonRawAPI = new RadioButton();
            this.groupBoxTLBufferLengths = new GroupBox();
            this.numericUpDownMaxMsgLength = new NumericUpDown();
            this.labeMaxlMessageLength = new Label();
            this.numUpDownDataBufLenTx = new NumericUpDown();
            this.labelTLDataBufLenTx = new Label();
            this.numUpDownDataBufLenRx = new NumericUpDown();
            this.labelTLDataBufLenRx = new Label();
            this.labelJ2602NAD = new Label();
            ((ISupportInitialize)(this.m_errorProvider)).BeginInit();
            this.groupBoxAPIFormatTransportLayer.SuspendLayout();
            this.groupBoxTLBufferLengths.SuspendLayout();
            ((ISupportInitialize)(this.numericUpDownMaxMsgLength)).BeginInit();
            ((ISupportInitialize)(this.numUpDownDataBufLenTx)).BeginInit();
            ((ISupportInitialize)(this.numUpDownDataBufLenRx)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxInitialNAD
            // 
            this.comboBoxInitialNAD.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxInitialNAD.FormattingEnabled = true;
            this.comboBoxInitialNAD.Location = new Point(122, 115);
            this.comboBoxInitialNAD.Name = "comboBoxInitialNAD";
            this.comboBoxInitialNAD.Size = new Size(83, 21);
            this.comboBoxInitialNAD.TabIndex = 3;
            this.comboBoxInitialNAD.SelectedIndexChanged += new EventHandler(this.comboBoxInitialNAD_SelectedIndexChanged);
            // 
            // labelTransportLayerInfo
            // 
            this.labelTransportLayerInfo.BackColor = Color.Transparent;
            this.labelTransportLayerInfo.ForeColor = SystemColors.ControlText;
            this.labelTransportLayerInfo.Location = new Point(208, 139);
            this.labelTransportLayerInfo.Name = "labelTransportLayerInfo";
            this.labelTransportLayerInfo.Size = new Size(226, 32);
            this.labelTransportLayerInfo.TabIndex = 36;
            this.labelTransportLayerInfo.Text = "Application should provide buffer with length not less than  \"Maximum message length\"";
            // 
            // labelInitialNAD
            // 
            this.labelInitialNAD.AutoSize = true;
            this.labelInitialNAD.BackColor = Color.Transparent;
            this.labelInitialNAD.Location = new Point(3, 118);
            this.labelInitialNAD.Name = "labelInitialNAD";
            this.labelInitialNAD.Size = new Size(57, 13);
            this.labelInitialNAD.TabIndex = 35;
            this.labelInitialNAD.Text = "Initial NAD";
            // 
            // checkBoxUseTransportLayer
            // 
            this.checkBoxUseTransportLayer.AutoSize = true;
            this.checkBoxUseTransportLayer.BackColor = Color.Transparent;
            this.checkBoxUseTransportLayer.Checked = true;
            this.checkBoxUseTransportLayer.CheckState = CheckState.Checked;
            this.checkBoxUseTransportLayer.Location = new Point(3, 3);
            this.checkBoxUseTransportLayer.Name = "checkBoxUseTransportLayer";
            this.checkBoxUseTransportLayer.Size = new Size(114, 17);
            this.checkBoxUseTransportLayer.TabIndex = 1;
            this.checkBoxUseTransportLayer.Text = "Use transport layer";
            this.checkBoxUseTransportLayer.UseVisualStyleBackColor = false;
            this.checkBoxUseTransportLayer.CheckedChanged += new EventHandler(this.checkBoxUseTransportLayer_CheckedChanged);
            // 
            // groupBoxAPIFormatTransportLayer
            // 
            this.groupBoxAPIFormatTransportLayer.BackColor = Color.Transparent;
            this.groupBoxAPIFormatTransportLayer.Controls.Add(this.radioButtonCookedAPI);
            this.groupBoxAPIFormatTransportLayer.Controls.Add(this.radioButtonRawAPI);
            this.groupBoxAPIFormatTransportLayer.Location = new Point(3, 36);
            this.groupBoxAPIFormatTransportLayer.Name = "groupBoxAPIFormatTransportLayer";
            this.groupBoxAPIFormatTransportLayer.Size = new Size(202, 73);
            this.groupBoxAPIFormatTransportLayer.TabIndex = 2;
            this.groupBoxAPIFormatTransportLayer.TabStop = false;
            this.groupBoxAPIFormatTransportLayer.Text = "API format selection";
            // 
            // radioButtonCookedAPI
            // 
            this.radioButtonCookedAPI.AutoSize = true;
            this.radioButtonCookedAPI.Checked = true;
            this.radioButtonCookedAPI.Location = new Point(6, 19);
            this.radioButtonCookedAPI.Name = "radioButtonCookedAPI";
            this.radioButtonCookedAPI.Size = new Size(151, 17);
            this.radioButtonCookedAPI.TabIndex = 1;
            this.radioButtonCookedAPI.TabStop = true;
            this.radioButtonCookedAPI.Text = "Cooked transport layer API";
            this.radioButtonCookedAPI.UseVisualStyleBackColor = true;
            this.radioButtonCookedAPI.CheckedChanged += new EventHandler(this.radioButtonCookedAPI_CheckedChanged);
            // 
            // radioButtonRawAPI
            // 
            this.radioButtonRawAPI.AutoSize = true;
            this.radioButtonRawAPI.Location = new Point(6, 42);
            this.radioButtonRawAPI.Name = "radioButtonRawAPI";
            this.radioButtonRawAPI.Size = new Size(136, 17);
            this.radioButtonRawAPI.TabIndex = 2;
            this.radioButtonRawAPI.Text = "Raw transport layer API";
            this.radioButtonRawAPI.UseVisualStyleBackColor = true;
            this.radioButtonRawAPI.CheckedChanged += new EventHandler(this.radioButtonCookedAPI_CheckedChanged);
            // 
            // groupBoxTLBufferLengths
            // 
            this.groupBoxTLBufferLengths.BackColor = Color.Transparent;
            this.groupBoxTLBufferLengths.Controls.Add(this.numericUpDownMaxMsgLength);
            this.groupBoxTLBufferLengths.Controls.Add(this.labeMaxlMessageLength);
            this.groupBoxTLBufferLengths.Controls.Add(this.numUpDownDataBufLenTx);
            this.groupBoxTLBufferLengths.Controls.Add(this.labelTLDataBufLenTx);
            this.groupBoxTLBufferLengths.Controls.Add(this.numUpDownDataBufLenRx);
            this.groupBoxTLBufferLengths.Controls.Add(this.labelTLDataBufLenRx);
            this.groupBoxTLBufferLengths.Location = new Point(211, 36);
            this.groupBoxTLBufferLengths.Name = "groupBoxTLBufferLengths";
            this.groupBoxTLBufferLengths.Size = new Size(234, 100);
            this.groupBoxTLBufferLengths.TabIndex = 4;
            this.groupBoxTLBufferLengths.TabStop = false;
            this.groupBoxTLBufferLengths.Text = "Transport layer data buffer lengths";
            // 
            // numericUpDownMaxMsgLength
            // 
            this.numericUpDownMaxMsgLength.Location = new Point(171, 19);
            this.numericUpDownMaxMsgLength.Maximum = new decimal(new int[] { 4095, 0, 0, 0 });
            this.numericUpDownMaxMsgLength.Name = "numericUpDownMaxMsgLength";
            this.numericUpDownMaxMsgLength.Size = new Size(52, 20);
            this.numericUpDownMaxMsgLength.TabIndex = 1;
            this.numericUpDownMaxMsgLength.Value = new decimal(new int[] { 6, 0, 0, 0 });
            this.numericUpDownMaxMsgLength.ValueChanged += new EventHandler(this.numericUpDownMaxMsgLength_ValueChanged);
            // 
            // labeMaxlMessageLength
            // 
            this.labeMaxlMessageLength.AutoSize = true;
            this.labeMaxlMessageLength.BackColor = Color.Transparent;
            this.labeMaxlMessageLength.Location = new Point(6, 21);
            this.labeMaxlMessageLength.Name = "labeMaxlMessageLength";
            this.labeMaxlMessageLength.Size = new Size(131, 13);
            this.labeMaxlMessageLength.TabIndex = 35;
            this.labeMaxlMessageLength.Text = "Maximum message length:";
            // 
            // numUpDownDataBufLenTx
            // 
            this.numUpDownDataBufLenTx.BackColor = SystemColors.Window;
            this.numUpDownDataBufLenTx.Increment = new decimal(new int[] { 8, 0, 0, 0 });
            this.numUpDownDataBufLenTx.Location = new Point(171, 45);
            this.numUpDownDataBufLenTx.Maximum = new decimal(new int[] { 2048, 0, 0, 0 });
            this.numUpDownDataBufLenTx.Minimum = new decimal(new int[] { 8, 0, 0, 0 });
            this.numUpDownDataBufLenTx.Name = "numUpDownDataBufLenTx";
            this.numUpDownDataBufLenTx.ReadOnly = true;
            this.numUpDownDataBufLenTx.Size = new Size(52, 20);
            this.numUpDownDataBufLenTx.TabIndex = 2;
            this.numUpDownDataBufLenTx.Value = new decimal(new int[] { 8, 0, 0, 0 });
            this.numUpDownDataBufLenTx.ValueChanged += new EventHandler(this.numericUpDownMaxMsgLength_ValueChanged);
            // 
            // labelTLDataBufLenTx
            // 
            this.labelTLDataBufLenTx.AutoSize = true;
            this.labelTLDataBufLenTx.BackColor = Color.Transparent;
            this.labelTLDataBufLenTx.Location = new Point(6, 47);
            this.labelTLDataBufLenTx.Name = "labelTLDataBufLenTx";
            this.labelTLDataBufLenTx.Size = new Size(89, 13);
            this.labelTLDataBufLenTx.TabIndex = 29;
            this.labelTLDataBufLenTx.Text = "TX queue length:";
            // 
            // numUpDownDataBufLenRx
            // 
            this.numUpDownDataBufLenRx.BackColor = SystemColors.Window;
            this.numUpDownDataBufLenRx.Increment = new decimal(new int[] { 8, 0, 0, 0 });
            this.numUpDownDataBufLenRx.Location = new Point(171, 71);
            this.numUpDownDataBufLenRx.Maximum = new decimal(new int[] { 2048, 0, 0, 0 });
            this.numUpDownDataBufLenRx.Minimum = new decimal(new int[] { 8, 0, 0, 0 });
            this.numUpDownDataBufLenRx.Name = "numUpDownDataBufLenRx";
            this.numUpDownDataBufLenRx.ReadOnly = true;
            this.numUpDownDataBufLenRx.Size = new Size(52, 20);
            this.numUpDownDataBufLenRx.TabIndex = 3;
            this.numUpDownDataBufLenRx.Value = new decimal(new int[] { 8, 0, 0, 0 });
            this.numUpDownDataBufLenRx.ValueChanged += new EventHandler(this.numericUpDownMaxMsgLength_ValueChanged);
            // 
            // labelTLDataBufLenRx
            // 
            this.labelTLDataBufLenRx.AutoSize = true;
            this.labelTLDataBufLenRx.BackColor = Color.Transparent;
            this.labelTLDataBufLenRx.Location = new Point(6, 73);
            this.labelTLDataBufLenRx.Name = "labelTLDataBufLenRx";
            this.labelTLDataBufLenRx.Size = new Size(90, 13);
            this.labelTLDataBufLenRx.TabIndex = 34;
            this.labelTLDataBufLenRx.Text = "RX queue length:";
            // 
            // labelJ2602NAD
            // 
            this.labelJ2602NAD.BackColor = Color.Transparent;
            this.labelJ2602NAD.ForeColor = SystemColors.ControlText;
            this.labelJ2602NAD.Location = new Point(3, 139);
            this.labelJ2602NAD.Name = "labelJ2602NAD";
            this.labelJ2602NAD.Size = new Size(202, 111);
            this.labelJ2602NAD.TabIndex = 37;
            this.labelJ2602NAD.Text = "NADs from 0x60 to 0x6E are fixed and will not change by Assign NAD service. Uninitialized NAD 0x6F must be used if further node assignment intended. ";
            this.labelJ2602NAD.Visible = false;
            // 
            // CyTransportLayerTab
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.labelJ2602NAD);
            this.Controls.Add(this.comboBoxInitialNAD);
            this.Controls.Add(this.labelTransportLayerInfo);
            this.Controls.Add(this.labelInitialNAD);
            this.Controls.Add(this.checkBoxUseTransportLayer);
            this.Controls.Add(this.groupBoxAPIFormatTransportLayer);
            this.Controls.Add(this.groupBoxTLBufferLengths);
            this.Name = "CyTransportLayerTab";
            this.Size = new Size(770, 450);
            this.VisibleChanged += new EventHandler(this.CyTransportLayerTab_VisibleChanged);
            ((ISupportInitialize)(this.m_errorProvider)).EndInit();
            this.groupBoxAPIFormatTransportLayer.ResumeLayout(false);
            this.groupBoxAPIFormatTransportLayer.PerformLayout();
            this.groupBoxTLBufferLengths.ResumeLayout(false);
            this.groupBoxTLBufferLengths.PerformLayout();
            ((ISupportInitialize)(this.numericUpDownMaxMsgLength)).EndInit();
            ((ISupportInitialize)(this.numUpDownDataBufLenTx)).EndInit();
            ((ISupportInitialize)(this.numUpDownDataBufLenRx)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
