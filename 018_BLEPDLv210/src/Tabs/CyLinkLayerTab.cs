/*
 * A WinForms tab that edits the link-layer part of the BLE GAP configuration: TX and RX payload
 * sizes, white list size, link layer privacy, resolving list size, LE 2 Mbps and TX power
 * calibration retention. UpdateUI copies values from GapConfig into the controls. The event
 * handlers copy edits back into GapConfig and then into the matching m_parameters property, but
 * only while m_parameters.GlobalEditMode is true. The checkbox handlers also call SaveGapConfig;
 * the numeric handler does not.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BLE_PDL_v2_10.Profiles;

namespace BLE_PDL_v2_10.Tabs
{
    public class CyLinkLayerTab : CyEditingWrapperControl
    {
        private IContainer components;
        private TableLayoutPanel m_tlpL2cap;
        private CheckBox m_chbEnable2Mbps;
        private CheckBox m_chbEnableLLPrivacy;
        private Label m_lblMaxTxPayloadSize;
        private NumericUpDown m_numMaxTxPayloadSize;
        private Label m_lblMaxRxPayloadSize;
        private NumericUpDown m_numMaxRxPayloadSize;
        private NumericUpDown m_numMaxResolvableDevices;
        private Label m_lblMaxResolvableDevices;
        private Label m_lblMaxWhitelistSize;
        private NumericUpDown m_numMaxWhitelistSize;
        private CheckBox m_chbTxPowerCalibration;

        /// <summary>
        /// Resolved through m_parameters on every access, so it always reflects the configuration
        /// object m_parameters holds at that moment.
        /// </summary>
        protected CyGapConfiguration GapConfig
        {
            get { return m_parameters.BleConfiguration.GapConfiguration; }
        }

        /// <summary>
        /// Builds the controls only. It skips tab registration and InitNumerics, so numeric ranges
        /// and the TextChanged handlers are not set up.
        /// </summary>
        public CyLinkLayerTab()
        {
            InitializeComponent();
        }

        public CyLinkLayerTab(CyParameters parameters) : base(parameters)
        {
            InitializeComponent();
            m_parameters.LinkLayerTab = this;
            // Must follow InitializeComponent, because it configures controls created there.
            InitNumerics();
        }

        #region CyBaseTab Implementation

        public override string TabName
        {
            get { return "LinkLayer"; }
        }

        #endregion CyBaseTab Implementation

        #region Private Methods

        /// <summary>
        /// Payload sizes are limited to 27–251 and list sizes to 1–16. All four numerics share
        /// num_TextChanged, which tells them apart by sender. Only the two payload fields get a
        /// unit Tag.
        /// </summary>
        private void InitNumerics()
        {

            CyUtils.SetNumericMinMax(m_numMaxTxPayloadSize, 27, 251);
            CyUtils.SetNumericMinMax(m_numMaxRxPayloadSize, 27, 251);

            CyUtils.SetNumericMinMax(m_numMaxWhitelistSize, 1, 16);
            CyUtils.SetNumericMinMax(m_numMaxResolvableDevices, 1, 16);

            m_numMaxTxPayloadSize.TextChanged += num_TextChanged;
            m_numMaxRxPayloadSize.TextChanged += num_TextChanged;
            m_numMaxWhitelistSize.TextChanged += num_TextChanged;
            m_numMaxResolvableDevices.TextChanged += num_TextChanged;

            m_numMaxTxPayloadSize.Tag = ResourceGen.UnitBytes;
            m_numMaxRxPayloadSize.Tag = ResourceGen.UnitBytes;
        }
        #endregion Private Methods

        /// <summary>
        /// Ends with UpdateEnableState so the resolving list field matches the privacy flag just
        /// loaded.
        /// </summary>
        public override void UpdateUI()
        {
            CyUtils.SetNudValue(m_numMaxTxPayloadSize, GapConfig.MaxTxPayloadSize);
            CyUtils.SetNudValue(m_numMaxRxPayloadSize, GapConfig.MaxRxPayloadSize);
            CyUtils.SetNudValue(m_numMaxWhitelistSize, GapConfig.SecurityConfig.WhitelistSize);
            m_chbEnableLLPrivacy.Checked = GapConfig.SecurityConfig.EnableLinkLayerPrivacy;
            CyUtils.SetNudValue(m_numMaxResolvableDevices, GapConfig.SecurityConfig.ResolvingListSize);
            m_chbEnable2Mbps.Checked = GapConfig.Le2Mbps;
            m_chbTxPowerCalibration.Checked = GapConfig.TxPowerCalRetention;
            UpdateEnableState();
        }

        /// <summary>
        /// Disables the resolving list label and field while link layer privacy is off; the stored
        /// size itself is left unchanged.
        /// </summary>
        private void UpdateEnableState()
        {
            m_lblMaxResolvableDevices.Enabled = GapConfig.SecurityConfig.EnableLinkLayerPrivacy;
            m_numMaxResolvableDevices.Enabled = GapConfig.SecurityConfig.EnableLinkLayerPrivacy;
        }
        #region Event Handling

        private void num_TextChanged(object sender, EventArgs e)
        {
            NumericUpDown num = sender as NumericUpDown;
            // Runs whatever the edit mode, so the error indicator follows the typed text even when
            // nothing is stored.
            CyUtils.ValidateNumeric(num, num.Minimum, num.Maximum, m_errorProvider);

            if (m_parameters.GlobalEditMode)
            {
                string val = num.Text;
                int intVal;
                // The text must parse as an int and lie within the control's range. For example,
                // "300" in the TX field parses but exceeds 251 and is ignored, and "27.5" fails
                // int.TryParse. Every accepted value is at most 251, so it fits the byte cast.
                if (int.TryParse(val, out intVal) && CyUtils.ValidateDoubleString(val, (double)num.Minimum, (double)num.Maximum))
                {
                    // The sender picks the GapConfig field to write. The m_parameters copy is read
                    // back from GapConfig, so the two always hold the same value.
                    if (sender == m_numMaxTxPayloadSize)
                    {
                        GapConfig.MaxTxPayloadSize = (byte)intVal;
                        m_parameters.MaxTxPayloadSize = GapConfig.MaxTxPayloadSize;
                    }
                    else if (sender == m_numMaxRxPayloadSize)
                    {
                        GapConfig.MaxRxPayloadSize = (byte)intVal;
                        m_parameters.MaxRxPayloadSize = GapConfig.MaxRxPayloadSize;
                    }
                    else if (sender == m_numMaxWhitelistSize)
                    {
                        GapConfig.SecurityConfig.WhitelistSize = (byte)intVal;
                        m_parameters.SecurityMaxWhitelistSize = GapConfig.SecurityConfig.WhitelistSize;

                    }else if (sender == m_numMaxResolvableDevices)
                    {
                        GapConfig.SecurityConfig.ResolvingListSize = (byte)intVal;
                        m_parameters.SecurityMaxResolvableDevices = GapConfig.SecurityConfig.ResolvingListSize;
                    }
                }
            }
        }

        private void m_chbEnableLLPrivacy_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                GapConfig.SecurityConfig.EnableLinkLayerPrivacy = m_chbEnableLLPrivacy.Checked;
                m_parameters.SecurityEnableLinkLayerPrivacy = GapConfig.SecurityConfig.EnableLinkLayerPrivacy;
                // Saved only after both GapConfig and m_parameters hold the new flag, then the
                // resolving list controls are re-enabled or disabled to match.
                m_parameters.SaveGapConfig();
                UpdateEnableState();
            }
        }

        private void m_chbEnable2Mbps_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                GapConfig.Le2Mbps = m_chbEnable2Mbps.Checked;
                m_parameters.Le2Mbps = GapConfig.Le2Mbps;
                m_parameters.SaveGapConfig();
            }
        }

        private void m_chbTxPowerCalibration_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                GapConfig.TxPowerCalRetention = m_chbTxPowerCalibration.Checked;
                m_parameters.TxPowerCalRetention = GapConfig.TxPowerCalRetention;
                m_parameters.SaveGapConfig();
            }
        }
        #endregion Event Handling

        #region Component Designer Code


        /// <summary>
        /// Releases the components container, if one exists, before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a two-column grid: labels and checkboxes in column 0, numeric fields in column
        /// 1. CheckedChanged handlers are wired here, while the numeric TextChanged handlers are
        /// wired in InitNumerics.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_tlpL2cap = new System.Windows.Forms.TableLayoutPanel();
            this.m_chbTxPowerCalibration = new System.Windows.Forms.CheckBox();
            this.m_numMaxWhitelistSize = new System.Windows.Forms.NumericUpDown();
            this.m_numMaxTxPayloadSize = new System.Windows.Forms.NumericUpDown();
            this.m_numMaxRxPayloadSize = new System.Windows.Forms.NumericUpDown();
            this.m_lblMaxTxPayloadSize = new System.Windows.Forms.Label();
            this.m_lblMaxRxPayloadSize = new System.Windows.Forms.Label();
            this.m_chbEnable2Mbps = new System.Windows.Forms.CheckBox();
            this.m_lblMaxResolvableDevices = new System.Windows.Forms.Label();
            this.m_numMaxResolvableDevices = new System.Windows.Forms.NumericUpDown();
            this.m_chbEnableLLPrivacy = new System.Windows.Forms.CheckBox();
            this.m_lblMaxWhitelistSize = new System.Windows.Forms.Label();
            this.m_tlpL2cap.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxWhitelistSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxTxPayloadSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxRxPayloadSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxResolvableDevices)).BeginInit();
            this.SuspendLayout();
            // 
            // m_tlpL2cap
            // 
            this.m_tlpL2cap.AutoSize = true;
            this.m_tlpL2cap.ColumnCount = 2;
            this.m_tlpL2cap.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tlpL2cap.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tlpL2cap.Controls.Add(this.m_numMaxWhitelistSize, 1, 2);
            this.m_tlpL2cap.Controls.Add(this.m_numMaxTxPayloadSize, 1, 0);
            this.m_tlpL2cap.Controls.Add(this.m_numMaxRxPayloadSize, 1, 1);
            this.m_tlpL2cap.Controls.Add(this.m_lblMaxTxPayloadSize, 0, 0);
            this.m_tlpL2cap.Controls.Add(this.m_lblMaxRxPayloadSize, 0, 1);
            this.m_tlpL2cap.Controls.Add(this.m_chbEnable2Mbps, 0, 5);
            this.m_tlpL2cap.Controls.Add(this.m_lblMaxResolvableDevices, 0, 4);
            this.m_tlpL2cap.Controls.Add(this.m_numMaxResolvableDevices, 1, 4);
            this.m_tlpL2cap.Controls.Add(this.m_chbEnableLLPrivacy, 0, 3);
            this.m_tlpL2cap.Controls.Add(this.m_lblMaxWhitelistSize, 0, 2);
            this.m_tlpL2cap.Controls.Add(this.m_chbTxPowerCalibration, 0, 6);
            this.m_tlpL2cap.Location = new System.Drawing.Point(3, 3);
            this.m_tlpL2cap.Name = "m_tlpL2cap";
            this.m_tlpL2cap.RowCount = 7;
            this.m_tlpL2cap.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28531F));
            this.m_tlpL2cap.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28531F));
            this.m_tlpL2cap.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28531F));
            this.m_tlpL2cap.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28531F));
            this.m_tlpL2cap.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28531F));
            this.m_tlpL2cap.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28531F));
            this.m_tlpL2cap.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28816F));
            this.m_tlpL2cap.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tlpL2cap.Size = new System.Drawing.Size(318, 189);
            this.m_tlpL2cap.TabIndex = 0;
            // 
            // m_chbTxPowerCalibration
            // 
            this.m_chbTxPowerCalibration.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_chbTxPowerCalibration.AutoSize = true;
            this.m_chbTxPowerCalibration.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chbTxPowerCalibration.Location = new System.Drawing.Point(6, 164);
            this.m_chbTxPowerCalibration.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.m_chbTxPowerCalibration.Name = "m_chbTxPowerCalibration";
            this.m_chbTxPowerCalibration.Size = new System.Drawing.Size(174, 17);
            this.m_chbTxPowerCalibration.TabIndex = 11;
            this.m_chbTxPowerCalibration.Text = "TX Power Calibration Retention";
            this.m_chbTxPowerCalibration.UseVisualStyleBackColor = true;
            this.m_chbTxPowerCalibration.CheckedChanged += new System.EventHandler(this.m_chbTxPowerCalibration_CheckedChanged);
            // 
            // m_numMaxWhitelistSize
            // 
            this.m_numMaxWhitelistSize.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_numMaxWhitelistSize.Location = new System.Drawing.Point(199, 55);
            this.m_numMaxWhitelistSize.Name = "m_numMaxWhitelistSize";
            this.m_numMaxWhitelistSize.Size = new System.Drawing.Size(68, 20);
            this.m_numMaxWhitelistSize.TabIndex = 5;
            this.m_numMaxWhitelistSize.Tag = "";
            // 
            // m_numMaxTxPayloadSize
            // 
            this.m_numMaxTxPayloadSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_numMaxTxPayloadSize.Location = new System.Drawing.Point(199, 3);
            this.m_numMaxTxPayloadSize.Name = "m_numMaxTxPayloadSize";
            this.m_numMaxTxPayloadSize.Size = new System.Drawing.Size(68, 20);
            this.m_numMaxTxPayloadSize.TabIndex = 1;
            // 
            // m_numMaxRxPayloadSize
            // 
            this.m_numMaxRxPayloadSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_numMaxRxPayloadSize.Location = new System.Drawing.Point(199, 29);
            this.m_numMaxRxPayloadSize.Name = "m_numMaxRxPayloadSize";
            this.m_numMaxRxPayloadSize.Size = new System.Drawing.Size(68, 20);
            this.m_numMaxRxPayloadSize.TabIndex = 3;
            // 
            // m_lblMaxTxPayloadSize
            // 
            this.m_lblMaxTxPayloadSize.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblMaxTxPayloadSize.AutoSize = true;
            this.m_lblMaxTxPayloadSize.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblMaxTxPayloadSize.Location = new System.Drawing.Point(3, 5);
            this.m_lblMaxTxPayloadSize.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.m_lblMaxTxPayloadSize.Name = "m_lblMaxTxPayloadSize";
            this.m_lblMaxTxPayloadSize.Size = new System.Drawing.Size(189, 13);
            this.m_lblMaxTxPayloadSize.TabIndex = 0;
            this.m_lblMaxTxPayloadSize.Text = "Link layer max TX payload size (bytes):";
            // 
            // m_lblMaxRxPayloadSize
            // 
            this.m_lblMaxRxPayloadSize.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblMaxRxPayloadSize.AutoSize = true;
            this.m_lblMaxRxPayloadSize.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblMaxRxPayloadSize.Location = new System.Drawing.Point(3, 31);
            this.m_lblMaxRxPayloadSize.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.m_lblMaxRxPayloadSize.Name = "m_lblMaxRxPayloadSize";
            this.m_lblMaxRxPayloadSize.Size = new System.Drawing.Size(190, 13);
            this.m_lblMaxRxPayloadSize.TabIndex = 2;
            this.m_lblMaxRxPayloadSize.Text = "Link layer max RX payload size (bytes):";
            // 
            // m_chbEnable2Mbps
            // 
            this.m_chbEnable2Mbps.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_chbEnable2Mbps.AutoSize = true;
            this.m_chbEnable2Mbps.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chbEnable2Mbps.Location = new System.Drawing.Point(6, 134);
            this.m_chbEnable2Mbps.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.m_chbEnable2Mbps.Name = "m_chbEnable2Mbps";
            this.m_chbEnable2Mbps.Size = new System.Drawing.Size(113, 17);
            this.m_chbEnable2Mbps.TabIndex = 9;
            this.m_chbEnable2Mbps.Text = "Enable LE 2 Mbps";
            this.m_chbEnable2Mbps.UseVisualStyleBackColor = true;
            this.m_chbEnable2Mbps.CheckedChanged += new System.EventHandler(this.m_chbEnable2Mbps_CheckedChanged);
            // 
            // m_lblMaxResolvableDevices
            // 
            this.m_lblMaxResolvableDevices.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblMaxResolvableDevices.AutoSize = true;
            this.m_lblMaxResolvableDevices.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblMaxResolvableDevices.Location = new System.Drawing.Point(3, 109);
            this.m_lblMaxResolvableDevices.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.m_lblMaxResolvableDevices.Name = "m_lblMaxResolvableDevices";
            this.m_lblMaxResolvableDevices.Size = new System.Drawing.Size(93, 13);
            this.m_lblMaxResolvableDevices.TabIndex = 7;
            this.m_lblMaxResolvableDevices.Text = "Resolving list size:";
            // 
            // m_numMaxResolvableDevices
            // 
            this.m_numMaxResolvableDevices.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_numMaxResolvableDevices.Location = new System.Drawing.Point(199, 107);
            this.m_numMaxResolvableDevices.Name = "m_numMaxResolvableDevices";
            this.m_numMaxResolvableDevices.Size = new System.Drawing.Size(68, 20);
            this.m_numMaxResolvableDevices.TabIndex = 8;
            this.m_numMaxResolvableDevices.Tag = "";
            // 
            // m_chbEnableLLPrivacy
            // 
            this.m_chbEnableLLPrivacy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_chbEnableLLPrivacy.AutoSize = true;
            this.m_chbEnableLLPrivacy.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chbEnableLLPrivacy.Location = new System.Drawing.Point(6, 82);
            this.m_chbEnableLLPrivacy.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.m_chbEnableLLPrivacy.Name = "m_chbEnableLLPrivacy";
            this.m_chbEnableLLPrivacy.Size = new System.Drawing.Size(149, 17);
            this.m_chbEnableLLPrivacy.TabIndex = 6;
            this.m_chbEnableLLPrivacy.Text = "Enable Link Layer Privacy";
            this.m_chbEnableLLPrivacy.UseVisualStyleBackColor = true;
            this.m_chbEnableLLPrivacy.CheckedChanged += new System.EventHandler(this.m_chbEnableLLPrivacy_CheckedChanged);
            // 
            // m_lblMaxWhitelistSize
            // 
            this.m_lblMaxWhitelistSize.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblMaxWhitelistSize.AutoSize = true;
            this.m_lblMaxWhitelistSize.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblMaxWhitelistSize.Location = new System.Drawing.Point(3, 57);
            this.m_lblMaxWhitelistSize.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.m_lblMaxWhitelistSize.Name = "m_lblMaxWhitelistSize";
            this.m_lblMaxWhitelistSize.Size = new System.Drawing.Size(74, 13);
            this.m_lblMaxWhitelistSize.TabIndex = 4;
            this.m_lblMaxWhitelistSize.Text = "White list size:";
            // 
            // CyLinkLayerTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_tlpL2cap);
            this.Name = "CyLinkLayerTab";
            this.Size = new System.Drawing.Size(393, 284);
            this.m_tlpL2cap.ResumeLayout(false);
            this.m_tlpL2cap.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxWhitelistSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxTxPayloadSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxRxPayloadSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxResolvableDevices)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
