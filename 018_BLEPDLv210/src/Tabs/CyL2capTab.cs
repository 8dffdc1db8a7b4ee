/*
 * Provides a WinForms tab for editing L2CAP settings: an enable checkbox and numeric fields for
 * channel count, PSM count and MTU size. The parameters constructor builds the controls, stores
 * this tab on the shared parameters object and hooks the numeric fields. UpdateUI copies values
 * from the L2CAP configuration into the controls and validates them. While GlobalEditMode is set,
 * edits flow back: each valid value is written to the configuration and mirrored into the matching
 * parameters property.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BLE_PDL_v2_10.Tabs
{
    public class CyL2capTab : CyEditingWrapperControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_lblNumChannels;
        private System.Windows.Forms.Label m_lblMtuSize;
        private System.Windows.Forms.NumericUpDown m_numNumChannels;
        private System.Windows.Forms.NumericUpDown m_numMtuSize;
        private System.Windows.Forms.TableLayoutPanel m_tlpL2cap;
        private System.Windows.Forms.NumericUpDown m_numNumPsm;
        private System.Windows.Forms.Label m_lblNumPsm;
        private System.Windows.Forms.CheckBox m_chbEnableL2cap;
        private System.Windows.Forms.GroupBox m_gbLogicalChannelsSettings;

        /// <summary>
        /// List of all L2CAP config parameters
        /// </summary>
        protected CyL2capConfiguration L2capConfig
        {
            get
            {
                // Resolved through m_parameters on every access, so it always reads whatever
                // configuration object the parameters currently hold.
                return this.m_parameters.BleConfiguration.L2capConfiguration;
            }
        }

        //Contain all numeric controls
        private readonly List<NumericUpDown> m_numericControls = new List<NumericUpDown>();

        /// <summary>
        /// Default constructor requited by designer
        /// </summary>
        public CyL2capTab()
        {
            // Only builds the controls; InitNumerics is not called, so numeric edits are not
            // handled by an instance made this way.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameters">The Parameters.</param>
        public CyL2capTab(CyParameters parameters)
            : base(parameters)
        {
            InitializeComponent();
            this.m_parameters.L2capTab = this;
            // Must follow InitializeComponent, because the numeric controls it hooks are created
            // there.
            InitNumerics();
        }

        public override string TabName
        {
            get { return "L2CAP";  }
        }

        private void InitNumerics()
        {
            this.m_numericControls.Add(m_numNumChannels);
            this.m_numericControls.Add(m_numNumPsm);
            this.m_numericControls.Add(m_numMtuSize);
            for (int i = 0; i < this.m_numericControls.Count; i++)
            {
                this.m_numericControls[i].TextChanged += NumTextChanged;
                m_numMtuSize.Tag = ResourceGen.UnitBytes;
            }
            // Counts are limited to 1..255 so the Byte casts in NumTextChanged cannot overflow;
            // the MTU range of 23..65488 fits the UInt16 cast.
            CyUtils.SetNumericMinMax(m_numNumChannels, 1, 255);
            CyUtils.SetNumericMinMax(m_numNumPsm, 1, 255);
            CyUtils.SetNumericMinMax(m_numMtuSize, 23, 65488);
        }


        public override void UpdateUI()
        {
            // Setting Checked can raise CheckedChanged, which enables the table and, in edit mode,
            // writes the same value back.
            m_chbEnableL2cap.Checked = L2capConfig.L2capEnabled;
            CyUtils.SetNudValueExt(m_numNumChannels, L2capConfig.NumChannels);
            CyUtils.SetNudValueExt(m_numNumPsm, L2capConfig.NumPsm);
            CyUtils.SetNudValueExt(m_numMtuSize, L2capConfig.MtuSize);
            ValidateAll();
        }


        public void ResetToDefault(bool ipsp)
        {
            // A true ipsp selects the IPSP default set instead of the plain defaults.
            if (ipsp)
	        {
                L2capConfig.InitIpspDefaultValues();		 
	        }
            else
	        {
                L2capConfig.InitDefaultValues();
	        }
            // Pushes the new defaults into the controls; the resulting text changes run
            // NumTextChanged.
            UpdateUI();
        }

        private void ValidateAll()
        {
            for (int i = 0; i < this.m_numericControls.Count; i++)
            {
                NumericUpDown numeric = this.m_numericControls[i];
                // Uses each control's own Minimum and Maximum, as set in InitNumerics.
                CyUtils.ValidateNumeric(numeric, numeric.Minimum, numeric.Maximum, this.m_errorProvider);
            }
            ValidateMinMax();
        }


        private void ValidateMinMax()
        {
            // Repeats the checks with literal limits that match InitNumerics, so changing a range
            // means editing both places.
            CyUtils.ValidateNumeric(m_numNumChannels, 1, 255, m_errorProvider);
            CyUtils.ValidateNumeric(m_numMtuSize, 23, 65488, m_errorProvider);
            CyUtils.ValidateNumeric(m_numNumPsm, 1, 255, m_errorProvider);
        }

        private void NumTextChanged(object sender, EventArgs e)
        {
            // Validation runs even outside edit mode, so out-of-range values are flagged on load.
            ValidateAll();
            if (m_parameters.GlobalEditMode)
            {
                var num = (NumericUpDown)sender;
                string numText = num.Text;
                int valInt;
                // Text that is not an integer, such as "12.5" or empty, leaves the configuration
                // unchanged.
                if (int.TryParse(numText, out valInt))
                {
                    // Rejects out-of-range text. For example, an MTU of "20" is below 23, so
                    // nothing is stored.
                    if (CyUtils.ValidateDoubleString(numText, (double)num.Minimum, (double)num.Maximum))
                    {
                        if (sender == m_numNumChannels)
                        {
                            // The configuration is updated first, and then its stored value is
                            // copied into the parameters property.
                            L2capConfig.NumChannels = (Byte)valInt;
                            m_parameters.L2capNumChannels = L2capConfig.NumChannels;
                        }
                        else if (sender == m_numNumPsm)
                        {
                            L2capConfig.NumPsm = (Byte)valInt;
                            m_parameters.L2capNumPsm = L2capConfig.NumPsm;
                        }
                        else if (sender == m_numMtuSize)
                        {
                            L2capConfig.MtuSize = (UInt16)valInt;
                            m_parameters.L2capMtuSize = L2capConfig.MtuSize;
                        }
                    }
                }
            }
        }

        private void m_cbEnableL2cap_CheckedChanged(object sender, EventArgs e)
        {
            // The table follows the checkbox even outside edit mode, so the fields grey out
            // whenever L2CAP is off.
            m_tlpL2cap.Enabled = m_chbEnableL2cap.Checked;
            if (m_parameters.GlobalEditMode)
            {
                L2capConfig.L2capEnabled = m_chbEnableL2cap.Checked;
                m_parameters.L2capEnabled = L2capConfig.L2capEnabled;
                
                // Errors are recomputed after the enable state changes.
                ValidateAll();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container exists only if the designer created it, so it is disposed
            // only when not null.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblNumChannels = new System.Windows.Forms.Label();
            this.m_lblMtuSize = new System.Windows.Forms.Label();
            this.m_numNumChannels = new System.Windows.Forms.NumericUpDown();
            this.m_numMtuSize = new System.Windows.Forms.NumericUpDown();
            this.m_tlpL2cap = new System.Windows.Forms.TableLayoutPanel();
            this.m_numNumPsm = new System.Windows.Forms.NumericUpDown();
            this.m_lblNumPsm = new System.Windows.Forms.Label();
            this.m_chbEnableL2cap = new System.Windows.Forms.CheckBox();
            this.m_gbLogicalChannelsSettings = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_numNumChannels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMtuSize)).BeginInit();
            this.m_tlpL2cap.SuspendLayout();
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
            // m_tlpL2cap
            // 
            this.m_tlpL2cap.AutoSize = true;
            this.m_tlpL2cap.ColumnCount = 2;
            this.m_tlpL2cap.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tlpL2cap.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tlpL2cap.Controls.Add(this.m_numNumPsm, 1, 1);
            this.m_tlpL2cap.Controls.Add(this.m_lblNumPsm, 0, 1);
            this.m_tlpL2cap.Controls.Add(this.m_numNumChannels, 1, 0);
            this.m_tlpL2cap.Controls.Add(this.m_lblMtuSize, 0, 2);
            this.m_tlpL2cap.Controls.Add(this.m_numMtuSize, 1, 2);
            this.m_tlpL2cap.Controls.Add(this.m_lblNumChannels, 0, 0);
            this.m_tlpL2cap.Location = new System.Drawing.Point(6, 23);
            this.m_tlpL2cap.Name = "m_tlpL2cap";
            this.m_tlpL2cap.RowCount = 3;
            this.m_tlpL2cap.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlpL2cap.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlpL2cap.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tlpL2cap.Size = new System.Drawing.Size(278, 78);
            this.m_tlpL2cap.TabIndex = 3;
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
            this.m_chbEnableL2cap.BackColor = System.Drawing.SystemColors.Control;
            this.m_chbEnableL2cap.Checked = true;
            this.m_chbEnableL2cap.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_chbEnableL2cap.Location = new System.Drawing.Point(12, 0);
            this.m_chbEnableL2cap.Name = "m_chbEnableL2cap";
            this.m_chbEnableL2cap.Size = new System.Drawing.Size(174, 17);
            this.m_chbEnableL2cap.TabIndex = 0;
            this.m_chbEnableL2cap.Text = "Enable L2CAP logical channels";
            this.m_chbEnableL2cap.UseVisualStyleBackColor = false;
            this.m_chbEnableL2cap.CheckedChanged += new System.EventHandler(this.m_cbEnableL2cap_CheckedChanged);
            // 
            // m_gbLogicalChannelsSettings
            // 
            this.m_gbLogicalChannelsSettings.Controls.Add(this.m_chbEnableL2cap);
            this.m_gbLogicalChannelsSettings.Controls.Add(this.m_tlpL2cap);
            this.m_gbLogicalChannelsSettings.Location = new System.Drawing.Point(13, 11);
            this.m_gbLogicalChannelsSettings.Name = "m_gbLogicalChannelsSettings";
            this.m_gbLogicalChannelsSettings.Size = new System.Drawing.Size(289, 116);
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
            this.m_tlpL2cap.ResumeLayout(false);
            this.m_tlpL2cap.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numNumPsm)).EndInit();
            this.m_gbLogicalChannelsSettings.ResumeLayout(false);
            this.m_gbLogicalChannelsSettings.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
