/*
 * Edits the L2CAP part of the shared BLE configuration through an enable checkbox and four numeric
 * fields: channel count, PSM count, MTU size and MPS size. UpdateUI copies the configuration into
 * the controls, and ResetToDefault writes defaults and then calls UpdateUI. Every text change in a
 * numeric field reruns all validation, which reports errors through the error provider. Value
 * changes and checkbox toggles are copied into both the L2CAP configuration and matching fields of
 * the parameters object only while GlobalEditMode is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using NorleNo.Extensions.Common;

namespace BLE_v3_10.Tabs
{
    public class CyL2capTab : CyEditingWrapperControl
    {
        #region properties
        /// <summary>
        /// Reads the chain on every access, so it always follows the configuration object the
        /// parameters currently hold.
        /// </summary>
        protected CyL2capConfiguration L2capConfig { get { return m_parameters.BleConfiguration.L2capConfiguration; } }
        #endregion

        /// <summary>
        /// Filled by InitNumerics. ValidateAll checks each control in it against that control's own
        /// Minimum and Maximum.
        /// </summary>
        private readonly List<NumericUpDown> m_numericControls = new List<NumericUpDown>();

        /// <summary>
        /// Only builds the controls. The numerics are not registered or wired, so validation and
        /// write-back stay inactive.
        /// </summary>
        public CyL2capTab()
        {
            InitializeComponent();
        }

        public CyL2capTab(CyParameters parameters)
            : base(parameters)
        {
            InitializeComponent();
            // Publishes this tab on the parameters object so it can be reached through L2capTab.
            m_parameters.L2capTab = this;
            // Must follow InitializeComponent, because it wires and sizes the controls created
            // there and reads L2capConfig for their limits.
            InitNumerics();
        }

        public override string TabName { get { return "L2CAP"; } }

        private void InitNumerics ()
        {
            m_numericControls.Add(m_numNumChannels);
            m_numericControls.Add(m_numNumPsm);
            m_numericControls.Add(m_numMtuSize);
            m_numericControls.Add(m_numMpsSize);
            
            for (int i = 0; i < m_numericControls.Count; i++)
            {
                m_numericControls[i].TextChanged += num_TextChanged;
                m_numericControls[i].ValueChanged += num_ValueChanged;
                // Only the two size fields get the byte-unit tag.
                m_numMtuSize.Tag = ResourceGen.UnitBytes;
                m_numMpsSize.Tag = ResourceGen.UnitBytes;
            }

            // Math.Min lowers the minimum to 0 only when the stored count is 0, so that value can
            // still be shown. ValidateNewRange_2_10 still flags it, because it checks the range
            // 1..255.
            CyUtils.SetNumericMinMax(m_numNumChannels, Math.Min(1, (int)L2capConfig.NumChannels), 255);
            CyUtils.SetNumericMinMax(m_numNumPsm, 1, 255);
            // Math.Max raises the maximum to a larger stored size so it can be shown. For example,
            // a stored 65535 gives a maximum of 65535, and the fixed 23..65488 check still flags
            // it.
            CyUtils.SetNumericMinMax(m_numMtuSize, 23, Math.Max((int)L2capConfig.MtuSize, 65488));
            CyUtils.SetNumericMinMax(m_numMpsSize, 23, Math.Max((int)L2capConfig.MpsSize, 65488));
        }

        #region internal methods

        /// <summary>
        /// Setting Checked raises CheckedChanged when the state changes, which may write back and
        /// validate if GlobalEditMode is set.
        /// </summary>
        public void UpdateUI ()
        {
            m_chbEnableL2cap.Checked = L2capConfig.L2capEnabled;
            CyUtils.SetNudValue(m_numNumChannels, L2capConfig.NumChannels);
            CyUtils.SetNudValue(m_numNumPsm, L2capConfig.NumPsm);
            CyUtils.SetNudValue(m_numMtuSize, L2capConfig.MtuSize);
            CyUtils.SetNudValue(m_numMpsSize, L2capConfig.MpsSize);

            // Checks fixed ranges rather than the control limits, so values shown only because the
            // limits were widened are still reported.
            ValidateNewRange_2_10();
        }

	    /// <summary>
	    /// The ipsp flag changes only the MTU default: 1280 when true, 23 when false.
	    /// </summary>
	    public void ResetToDefault (bool ipsp)
	    {
            if (ipsp)
            {
                L2capConfig.NumChannels = 1;
                L2capConfig.NumPsm = 1;
                L2capConfig.MtuSize = 1280;
                L2capConfig.MpsSize = 23;
            }
            else
            {
                L2capConfig.NumChannels = 1;
                L2capConfig.NumPsm = 1;
                L2capConfig.MtuSize = 23;
                L2capConfig.MpsSize = 23;
            }
	        // The configuration was written directly, so the controls must be refreshed from it.
	        UpdateUI();
	    }
        #endregion

        #region Validation

        /// <summary>
        /// The order matters: the MPS-versus-MTU check looks at the errors left by the two range
        /// passes before it.
        /// </summary>
        private void ValidateAll()
        {
            for (int i = 0; i < m_numericControls.Count; i++)
            {
                NumericUpDown num = m_numericControls[i];
                CyUtils.ValidateNumeric(num, num.Minimum, num.Maximum, m_errorProvider);
            }

            ValidateNewRange_2_10();

            ValidateMpsSizeNumeric();
        }

        private void ValidateMpsSizeNumeric()
        {
            // The sizes are compared only when neither field already has an error.
            if (string.IsNullOrEmpty(m_errorProvider.GetError(m_numMtuSize)) &&
                    string.IsNullOrEmpty(m_errorProvider.GetError(m_numMpsSize)))
            {
                uint mtuSizeValue;
                uint mpsSizeValue;

                bool canConvert = true;
                // Parses Text rather than Value, so the comparison sees what is typed but not yet
                // committed. For example, MTU 100 and MPS 200 put the error on the MPS field.
                canConvert &= uint.TryParse(m_numMtuSize.Text, out mtuSizeValue);
                canConvert &= uint.TryParse(m_numMpsSize.Text, out mpsSizeValue);

                if (canConvert && mpsSizeValue > mtuSizeValue)
                    CyUtils.SetError(m_errorProvider, m_numMpsSize, ResourceGen.MpsVsMtuSizeError, false);
            }
        }

        private void ValidateNewRange_2_10 ()
        {
            CyUtils.ValidateNumeric(m_numNumChannels, 1d, 255d, m_errorProvider);
            CyUtils.ValidateNumeric(m_numMtuSize, 23d, 65488d, m_errorProvider);
            CyUtils.ValidateNumeric(m_numMpsSize, 23d, 65488d, m_errorProvider);
        }
        #endregion

        #region Events

        private void num_TextChanged(object sender, EventArgs e)
        {
            ValidateAll();
        }

        private void num_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown num = (NumericUpDown)sender;

            if (m_parameters.GlobalEditMode)
            {
                // The decimal Value is narrowed to byte for the counts and to ushort for the sizes
                // below.
                uint val = (uint)num.Value;;

                if (sender == m_numNumChannels)
                {
                    L2capConfig.NumChannels = (byte)val;
                    m_parameters.L2capNumChannels = L2capConfig.NumChannels;
                }
                else if (sender == m_numNumPsm)
                {
                    L2capConfig.NumPsm = (byte)val;
                    m_parameters.L2capNumPsm = L2capConfig.NumPsm;
                }
                else if (sender == m_numMtuSize)
                {
                    L2capConfig.MtuSize = (ushort)val;
                    m_parameters.L2capMtuSize = L2capConfig.MtuSize;
                }
                else if (sender == m_numMpsSize)
                {
                    L2capConfig.MpsSize = (ushort)val;
                    m_parameters.L2capMpsSize = L2capConfig.MpsSize;
                }
            }
        }

        private void m_cbEnableL2cap_CheckedChanged(object sender, EventArgs e)
        {
            // Enabling the panel follows the checkbox whatever the edit mode. Only the stored flag
            // depends on GlobalEditMode.
            m_tableLayoutPanel.Enabled = m_chbEnableL2cap.Checked;
            if (m_parameters.GlobalEditMode)
            {
                L2capConfig.L2capEnabled = m_chbEnableL2cap.Checked;
                m_parameters.L2capEnabled = L2capConfig.L2capEnabled;
                ValidateAll();
            }
        }
        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer container. Dispose checks it for null before releasing it.
        /// </summary>
        private IContainer components;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblNumChannels = new System.Windows.Forms.Label();
            this.m_lblMtuSize = new System.Windows.Forms.Label();
            this.m_lblMpsSize = new System.Windows.Forms.Label();
            this.m_numNumChannels = new System.Windows.Forms.NumericUpDown();
            this.m_numMtuSize = new System.Windows.Forms.NumericUpDown();
            this.m_numMpsSize = new System.Windows.Forms.NumericUpDown();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_numNumPsm = new System.Windows.Forms.NumericUpDown();
            this.m_lblNumPsm = new System.Windows.Forms.Label();
            this.m_chbEnableL2cap = new System.Windows.Forms.CheckBox();
            this.m_gbLogicalChannelsSettings = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_numNumChannels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMtuSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMpsSize)).BeginInit();
            this.m_tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numNumPsm)).BeginInit();
            this.m_gbLogicalChannelsSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblNumChannels
            // 
            this.m_lblNumChannels.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblNumChannels.AutoSize = true;
            this.m_lblNumChannels.Location = new System.Drawing.Point(3, 5);
            this.m_lblNumChannels.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.m_lblNumChannels.Name = "m_lblNumChannels";
            this.m_lblNumChannels.Size = new System.Drawing.Size(174, 13);
            this.m_lblNumChannels.TabIndex = 0;
            this.m_lblNumChannels.Text = "Number of L2CAP logical channels:";
            // 
            // m_lblMtuSize
            // 
            this.m_lblMtuSize.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblMtuSize.AutoSize = true;
            this.m_lblMtuSize.Location = new System.Drawing.Point(3, 57);
            this.m_lblMtuSize.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.m_lblMtuSize.Name = "m_lblMtuSize";
            this.m_lblMtuSize.Size = new System.Drawing.Size(125, 13);
            this.m_lblMtuSize.TabIndex = 1;
            this.m_lblMtuSize.Text = "L2CAP MTU size (bytes):";
            // 
            // m_lblMpsSize
            // 
            this.m_lblMpsSize.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblMpsSize.AutoSize = true;
            this.m_lblMpsSize.Location = new System.Drawing.Point(3, 83);
            this.m_lblMpsSize.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.m_lblMpsSize.Name = "m_lblMpsSize";
            this.m_lblMpsSize.Size = new System.Drawing.Size(124, 13);
            this.m_lblMpsSize.TabIndex = 2;
            this.m_lblMpsSize.Text = "L2CAP MPS size (bytes):";
            // 
            // m_numNumChannels
            // 
            this.m_numNumChannels.Location = new System.Drawing.Point(183, 3);
            this.m_numNumChannels.Name = "m_numNumChannels";
            this.m_numNumChannels.Size = new System.Drawing.Size(68, 20);
            this.m_numNumChannels.TabIndex = 0;
            // 
            // m_numMtuSize
            // 
            this.m_numMtuSize.Location = new System.Drawing.Point(183, 55);
            this.m_numMtuSize.Name = "m_numMtuSize";
            this.m_numMtuSize.Size = new System.Drawing.Size(68, 20);
            this.m_numMtuSize.TabIndex = 2;
            // 
            // m_numMpsSize
            // 
            this.m_numMpsSize.Location = new System.Drawing.Point(183, 81);
            this.m_numMpsSize.Name = "m_numMpsSize";
            this.m_numMpsSize.Size = new System.Drawing.Size(68, 20);
            this.m_numMpsSize.TabIndex = 3;
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.AutoSize = true;
            this.m_tableLayoutPanel.ColumnCount = 2;
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tableLayoutPanel.Controls.Add(this.m_numNumPsm, 1, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblNumPsm, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_numNumChannels, 1, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblMpsSize, 0, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_numMpsSize, 1, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblMtuSize, 0, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_numMtuSize, 1, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblNumChannels, 0, 0);
            this.m_tableLayoutPanel.Location = new System.Drawing.Point(6, 23);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.RowCount = 4;
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.Size = new System.Drawing.Size(278, 104);
            this.m_tableLayoutPanel.TabIndex = 3;
            // 
            // m_numNumPsm
            // 
            this.m_numNumPsm.Location = new System.Drawing.Point(183, 29);
            this.m_numNumPsm.Name = "m_numNumPsm";
            this.m_numNumPsm.Size = new System.Drawing.Size(68, 20);
            this.m_numNumPsm.TabIndex = 1;
            // 
            // m_lblNumPsm
            // 
            this.m_lblNumPsm.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblNumPsm.AutoSize = true;
            this.m_lblNumPsm.Location = new System.Drawing.Point(3, 31);
            this.m_lblNumPsm.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.m_lblNumPsm.Name = "m_lblNumPsm";
            this.m_lblNumPsm.Size = new System.Drawing.Size(90, 13);
            this.m_lblNumPsm.TabIndex = 4;
            this.m_lblNumPsm.Text = "Number of PSMs:";
            // 
            // m_chbEnableL2cap
            // 
            this.m_chbEnableL2cap.AutoSize = true;
            this.m_chbEnableL2cap.Checked = true;
            this.m_chbEnableL2cap.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_chbEnableL2cap.Location = new System.Drawing.Point(12, 0);
            this.m_chbEnableL2cap.Name = "m_chbEnableL2cap";
            this.m_chbEnableL2cap.Size = new System.Drawing.Size(174, 17);
            this.m_chbEnableL2cap.TabIndex = 0;
            this.m_chbEnableL2cap.Text = "Enable L2CAP logical channels";
            this.m_chbEnableL2cap.UseVisualStyleBackColor = true;
            this.m_chbEnableL2cap.CheckedChanged += new System.EventHandler(this.m_cbEnableL2cap_CheckedChanged);
            // 
            // m_gbLogicalChannelsSettings
            // 
            this.m_gbLogicalChannelsSettings.Controls.Add(this.m_chbEnableL2cap);
            this.m_gbLogicalChannelsSettings.Controls.Add(this.m_tableLayoutPanel);
            this.m_gbLogicalChannelsSettings.Location = new System.Drawing.Point(13, 11);
            this.m_gbLogicalChannelsSettings.Name = "m_gbLogicalChannelsSettings";
            this.m_gbLogicalChannelsSettings.Size = new System.Drawing.Size(289, 136);
            this.m_gbLogicalChannelsSettings.TabIndex = 1;
            this.m_gbLogicalChannelsSettings.TabStop = false;
            // 
            // CyL2capTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_gbLogicalChannelsSettings);
            this.Name = "CyL2capTab";
            this.Size = new System.Drawing.Size(393, 214);
            ((System.ComponentModel.ISupportInitialize)(this.m_numNumChannels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMtuSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMpsSize)).EndInit();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numNumPsm)).EndInit();
            this.m_gbLogicalChannelsSettings.ResumeLayout(false);
            this.m_gbLogicalChannelsSettings.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Controls

        private Label m_lblNumChannels;
        private Label m_lblMtuSize;
        private Label m_lblMpsSize;
        private NumericUpDown m_numNumChannels;
        private NumericUpDown m_numMtuSize;
        private NumericUpDown m_numMpsSize;
        private TableLayoutPanel m_tableLayoutPanel;
        private NumericUpDown m_numNumPsm;
        private Label m_lblNumPsm;
        private CheckBox m_chbEnableL2cap;
        private GroupBox m_gbLogicalChannelsSettings;

        #endregion

        #endregion
    }
}
