/*
 * Provides a WinForms panel for specifying a DMA transfer: a location control each for source and
 * destination, a burst group whose bytes-per-burst and request-per-burst values derive from the
 * two selected categories, a chain mode and a TD count. Init fills both location controls. After
 * that, a category change or a toggle of Set Manually recomputes the burst settings. While Set
 * Manually is checked, values the user entered earlier are put back over the derived ones. The
 * public properties read the settings back, and ContainsErros combines the error state of the spin
 * box and both location controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.P35.DMAWizard
{
    internal class CyDMASpecificationControl: UserControl
    {
        /// <summary>
        /// Last bytes per burst entered by the user, and whether one was ever entered. Both survive
        /// category changes, so checking Set Manually again brings the value back.
        /// </summary>
        Boolean m_userEnteredBytesPerBusrtSet;
        Int32 m_userEnteredBytesPerBurst;

        /// <summary>
        /// The same pair for the request-per-burst check box.
        /// </summary>
        Boolean m_userEnteredEachBurstReqReq;
        Boolean m_userEnteredEachBurstReqReqSet;

        public CyDMASpecificationControl()
            : base()
        {
            InitializeComponent();
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_errorProvider.SetIconAlignment(m_bytesPerBurstNumericUpDown, ErrorIconAlignment.MiddleLeft);

            m_srcLocationControl.Text = cyp3fit.DMAWizard_SourceLabel;
            m_dstLocationControl.Text = cyp3fit.DMAWizard_DstLabel;

            m_bytesPerBurstNumericUpDown.Minimum = 0;
            m_bytesPerBurstNumericUpDown.Maximum = 127;

            // The burst group, and with it the spin box and the check box, is editable only while
            // Set Manually is checked.
            m_burstGroupBox.DataBindings.Add("Enabled", m_setManuallyCheckBox, "Checked");
            m_bytesPerBurstNumericUpDown.ValueChanged += m_bytesPerBurstNumericUpDown_ValueChanged;
            m_bytesPerBurstNumericUpDown.Validating += new CancelEventHandler(m_bytesPerBurstNumericUpDown_Validating);
            m_setManuallyCheckBox.CheckedChanged += m_setManuallyCheckBox_CheckedChanged;

            m_srcLocationControl.CategoryChanged += m_srcLocationControl_CategoryChanged;
            m_dstLocationControl.CategoryChanged += m_dstLocationControl_CategoryChanged;

            m_eachBurstReqReqCheckBox.CheckedChanged += m_eachBurstReqReqCheckBox_CheckedChanged;
        }

		/// <summary>
		/// Each predicate limits the locations its control offers by direction, and only the source
		/// gets a default capability. Both controls are filled before the burst settings are
		/// computed, because GetBurstRange reads both selections.
		/// </summary>
		public void Init(List<CyDMACapability> caps, ICyDcDevice device, CyDMACapability defaultSrcDMACap)
        {
            m_srcLocationControl.Init(caps, IsSource, device, defaultSrcDMACap);
            m_dstLocationControl.Init(caps, IsDestination, device, null); //no default destination

            this.UpdateBytesPerBurst();
            this.UpdateEachBurstRequiresRequest();
        }

		/// <summary>
		/// Both counts for either end. A direction not listed is rejected.
		/// </summary>
		private Boolean IsSource(CyDMADirection dir)
        {
            switch (dir)
            {
                case CyDMADirection.Source:
                case CyDMADirection.Both:
                    return true;
                case CyDMADirection.Destination:
                    return false;
                default:
                    return false;
            }
        }

		private Boolean IsDestination(CyDMADirection dir)
        {
            switch (dir)
            {
                case CyDMADirection.Destination:
                case CyDMADirection.Both:
                    return true;
                case CyDMADirection.Source:
                    return false;
                default:
                    return false;
            }
        }

        void m_setManuallyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateBytesPerBurst();
            this.UpdateEachBurstRequiresRequest();
        }

        /// <summary>
        /// Only user edits reach this handler, because UpdateBytesPerBurst detaches it while it
        /// writes Value.
        /// </summary>
        void m_bytesPerBurstNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            m_userEnteredBytesPerBusrtSet = true;
            m_userEnteredBytesPerBurst = (Int32)m_bytesPerBurstNumericUpDown.Value;
        }

        /// <summary>
        /// It never cancels the event, so focus can always move; it only refreshes the error icon.
        /// </summary>
        void m_bytesPerBurstNumericUpDown_Validating(object sender, CancelEventArgs e)
        {
            Int32 min;
            Int32 max;
            this.GetBurstRange(out min, out max);
            this.ValidateBytesInBurst(min, max);
        }

        /// <summary>
        /// A strict category fixes its burst size, so its lower bound equals its BytesInBurst; a
        /// non-strict one allows anything from 0 up to it. The result is the intersection of the
        /// two. Example: source strict 4 and destination non-strict 32 give [4, 4]. Source strict 8
        /// and destination strict 4 give min 8 and max 4, an empty range.
        /// </summary>
        private void GetBurstRange(out Int32 min, out Int32 max)
        {
            Boolean isSrcStrict = m_srcLocationControl.SelectedCategory.BytesInBurstIsStrict;
            Int32 srcNonStrictBytesInBurst = m_srcLocationControl.SelectedCategory.BytesInBurst;
            Int32 srcMin = (isSrcStrict) ? srcNonStrictBytesInBurst : 0;

            Boolean isDstStrict = m_dstLocationControl.SelectedCategory.BytesInBurstIsStrict;
            Int32 dstNonstrictBytesInBurst = m_dstLocationControl.SelectedCategory.BytesInBurst;
            Int32 dstMin = (isDstStrict) ? dstNonstrictBytesInBurst : 0;

            min = Math.Max(srcMin, dstMin);
            max = Math.Min(srcNonStrictBytesInBurst, dstNonstrictBytesInBurst);
        }

        /// <summary>
        /// Nothing is recomputed until the other side also has a selection, because GetBurstRange
        /// reads both.
        /// </summary>
        void m_srcLocationControl_CategoryChanged(object sender, EventArgs e)
        {
            if (m_dstLocationControl.SelectedCategory != null)
            {
                this.UpdateBytesPerBurst();
                this.UpdateEachBurstRequiresRequest();
            }
        }

        void m_dstLocationControl_CategoryChanged(object sender, EventArgs e)
        {
            if (m_srcLocationControl.SelectedCategory != null)
            {
                this.UpdateBytesPerBurst();
                this.UpdateEachBurstRequiresRequest();
            }
        }

        /// <summary>
        /// The handler is detached so the programmatic change is not recorded as a user choice.
        /// Without a manual value, the box is checked if either category needs a request per burst.
        /// </summary>
        private void UpdateEachBurstRequiresRequest()
        {
            m_eachBurstReqReqCheckBox.CheckedChanged -= m_eachBurstReqReqCheckBox_CheckedChanged;
            if (m_setManuallyCheckBox.Checked && m_userEnteredEachBurstReqReqSet)
            {
                m_eachBurstReqReqCheckBox.Checked = m_userEnteredEachBurstReqReq;
            }
            else
            {
                m_eachBurstReqReqCheckBox.Checked = (m_srcLocationControl.SelectedCategory.EachBurstRequiresRequest)                    
                    || (m_dstLocationControl.SelectedCategory.EachBurstRequiresRequest);
            }
            m_eachBurstReqReqCheckBox.CheckedChanged += m_eachBurstReqReqCheckBox_CheckedChanged;
        }

        void m_eachBurstReqReqCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            m_userEnteredEachBurstReqReq = m_eachBurstReqReqCheckBox.Checked;
            m_userEnteredEachBurstReqReqSet = true;
        }

        /// <summary>
        /// Without a manual value, the derived maximum is used. The label shows "[min, max]", or
        /// "[n]" when both are equal, for example "[0, 32]" or "[4]", and is hidden for an empty
        /// range. Validation then runs on the new value before the handler is reattached.
        /// </summary>
        private void UpdateBytesPerBurst()
        {
            m_bytesPerBurstNumericUpDown.ValueChanged -= m_bytesPerBurstNumericUpDown_ValueChanged;

            Int32 min;
            Int32 max;
            this.GetBurstRange(out min, out max);

            if (m_setManuallyCheckBox.Checked && m_userEnteredBytesPerBusrtSet)
            {
                m_bytesPerBurstNumericUpDown.Value = m_userEnteredBytesPerBurst;
            }
            else
            {
                m_bytesPerBurstNumericUpDown.Value = max;
            }

            //update range label
            if (min <= max)
            {
                m_rangeLabel.Visible = true;
                if ( min != max)
                {
                    m_rangeLabel.Text = String.Format(@"[{0}, {1}]", min, max);
                }
                else
                {
                    m_rangeLabel.Text = String.Format(@"[{0}]", max);
                }
            }
            else
            {
                m_rangeLabel.Visible = false;
            }

            this.ValidateBytesInBurst(min, max);

            m_bytesPerBurstNumericUpDown.ValueChanged += m_bytesPerBurstNumericUpDown_ValueChanged;
        }

        /// <summary>
        /// An empty range is an error whatever the value. Otherwise only a value outside [min, max]
        /// is an error, and empty text clears the icon.
        /// </summary>
        private void ValidateBytesInBurst(Int32 min, Int32 max)
        {
            String errMsg = String.Empty;
            if (min <= max)
            {
                if (m_bytesPerBurstNumericUpDown.Value < min || max < m_bytesPerBurstNumericUpDown.Value)
                {
                    errMsg = String.Format(cyp3fit.DMAWizard_BurstNotInRangeFmtString, m_bytesPerBurstNumericUpDown.Value, min, max);
                }
            }
            else
            {
                errMsg = cyp3fit.DMAWizard_NotValidBurstSize;
            }
            m_errorProvider.SetError(m_bytesPerBurstNumericUpDown, errMsg);
        }

        /// <summary>
        /// The designer limits this value to 1 through 128.
        /// </summary>
        public Int32 NumTDs
        {
            get { return (Int32)Math.Round(m_numTDNumericUpDown.Value); }
        }

		public CyDMACategory SourceCategory
        {
            get { return m_srcLocationControl.SelectedCategory; }
        }

		public CyDMACategory DestinationCategory
        {
            get { return m_dstLocationControl.SelectedCategory; }
        }

        public Boolean IsLoop
        {
            get { return m_loopRadioButton.Checked; }
        }

        public Boolean IsSingleChain
        {
            get { return m_singleChainRadioButton.Checked; }
        }

        public Int32 BytesPerBurst
        {
            get { return (Int32)Math.Round(m_bytesPerBurstNumericUpDown.Value); }
        }

        public Boolean RequestPerBurst
        {
            get { return m_eachBurstReqReqCheckBox.Checked; }
        }

        public String SourceBaseAddress
        {
            get { return m_srcLocationControl.BaseAddress; }
        }

        public String DestinationBaseAddress
        {
            get { return m_dstLocationControl.BaseAddress; }
        }

        public Boolean ContainsErros
        {
            get
            {
                String error = m_errorProvider.GetError(m_bytesPerBurstNumericUpDown);
                return !String.IsNullOrEmpty(error) || m_srcLocationControl.ContainsErrors || m_dstLocationControl.ContainsErrors;
            }
        }

        /// <summary>
        /// Scans down from max and returns the largest nonzero multiple of multipleOf that is not
        /// below min, or -1 if none exists. Example: range [0, 10] with multipleOf 4 tries 10 and
        /// 9, then returns 8. An empty range returns -1 at once, and a multipleOf of 0 throws
        /// DivideByZeroException.
        /// </summary>
        internal Int32 GetMaxValidBytesPerBurst(Int32 multipleOf)
        {
            Int32 min;
            Int32 max;
            this.GetBurstRange(out min, out max);
            for (Int32 i = max; i >= min; i--)
            {
                if (i != 0 && i % multipleOf == 0)
                {
                    return i;
                }
            }

            return -1;
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton m_loopRadioButton;
        private System.Windows.Forms.RadioButton m_singleChainRadioButton;
        private System.Windows.Forms.CheckBox m_eachBurstReqReqCheckBox;
        private System.Windows.Forms.NumericUpDown m_numTDNumericUpDown;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown m_bytesPerBurstNumericUpDown;
        private System.Windows.Forms.Label label5;
        private CyLocationControl m_srcLocationControl;
        private CyLocationControl m_dstLocationControl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox m_setManuallyCheckBox;
        private System.Windows.Forms.GroupBox m_burstGroupBox;
        private System.Windows.Forms.ErrorProvider m_errorProvider;
        private System.Windows.Forms.Label m_rangeLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// m_rangeLabel starts disabled, with placeholder text that UpdateBytesPerBurst replaces.
        /// Single Chain starts selected, so IsLoop stays false until the user picks Loop.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_loopRadioButton = new System.Windows.Forms.RadioButton();
            this.m_singleChainRadioButton = new System.Windows.Forms.RadioButton();
            this.m_eachBurstReqReqCheckBox = new System.Windows.Forms.CheckBox();
            this.m_numTDNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.m_bytesPerBurstNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_srcLocationControl = new CyLocationControl();
            this.m_dstLocationControl = new CyLocationControl();
            this.m_setManuallyCheckBox = new System.Windows.Forms.CheckBox();
            this.m_burstGroupBox = new System.Windows.Forms.GroupBox();
            this.m_rangeLabel = new System.Windows.Forms.Label();
            this.m_errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_numTDNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_bytesPerBurstNumericUpDown)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_burstGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_loopRadioButton
            // 
            this.m_loopRadioButton.AutoSize = true;
            this.m_loopRadioButton.Location = new System.Drawing.Point(425, 191);
            this.m_loopRadioButton.Name = "m_loopRadioButton";
            this.m_loopRadioButton.Size = new System.Drawing.Size(61, 21);
            this.m_loopRadioButton.TabIndex = 9;
            this.m_loopRadioButton.Text = "Loop";
            this.m_loopRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_singleChainRadioButton
            // 
            this.m_singleChainRadioButton.AutoSize = true;
            this.m_singleChainRadioButton.Checked = true;
            this.m_singleChainRadioButton.Location = new System.Drawing.Point(425, 164);
            this.m_singleChainRadioButton.Name = "m_singleChainRadioButton";
            this.m_singleChainRadioButton.Size = new System.Drawing.Size(108, 21);
            this.m_singleChainRadioButton.TabIndex = 8;
            this.m_singleChainRadioButton.TabStop = true;
            this.m_singleChainRadioButton.Text = "Single Chain";
            this.m_singleChainRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_eachBurstReqReqCheckBox
            // 
            this.m_eachBurstReqReqCheckBox.AutoSize = true;
            this.m_eachBurstReqReqCheckBox.Location = new System.Drawing.Point(29, 53);
            this.m_eachBurstReqReqCheckBox.Name = "m_eachBurstReqReqCheckBox";
            this.m_eachBurstReqReqCheckBox.Size = new System.Drawing.Size(229, 21);
            this.m_eachBurstReqReqCheckBox.TabIndex = 6;
            this.m_eachBurstReqReqCheckBox.Text = "Each Burst Requires a Request";
            this.m_eachBurstReqReqCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_numTDNumericUpDown
            // 
            this.m_numTDNumericUpDown.Location = new System.Drawing.Point(425, 136);
            this.m_numTDNumericUpDown.Maximum = new decimal(new int[] { 128, 0, 0, 0 });
            this.m_numTDNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.m_numTDNumericUpDown.Name = "m_numTDNumericUpDown";
            this.m_numTDNumericUpDown.Size = new System.Drawing.Size(61, 22);
            this.m_numTDNumericUpDown.TabIndex = 7;
            this.m_numTDNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(310, 138);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(108, 17);
            this.label6.TabIndex = 26;
            this.label6.Text = "Number of TDs:";
            // 
            // m_bytesPerBurstNumericUpDown
            // 
            this.m_bytesPerBurstNumericUpDown.Location = new System.Drawing.Point(154, 25);
            this.m_bytesPerBurstNumericUpDown.Name = "m_bytesPerBurstNumericUpDown";
            this.m_bytesPerBurstNumericUpDown.Size = new System.Drawing.Size(52, 22);
            this.m_bytesPerBurstNumericUpDown.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(26, 27);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(109, 17);
            this.label5.TabIndex = 24;
            this.label5.Text = "Bytes per Burst:";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.m_srcLocationControl, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_dstLocationControl, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(590, 122);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // m_srcLocationControl
            // 
            this.m_srcLocationControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_srcLocationControl.Location = new System.Drawing.Point(3, 3);
            this.m_srcLocationControl.Name = "m_srcLocationControl";
            this.m_srcLocationControl.Size = new System.Drawing.Size(289, 114);
            this.m_srcLocationControl.TabIndex = 1;
            // 
            // m_dstLocationControl
            // 
            this.m_dstLocationControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_dstLocationControl.Location = new System.Drawing.Point(298, 3);
            this.m_dstLocationControl.Name = "m_dstLocationControl";
            this.m_dstLocationControl.Size = new System.Drawing.Size(289, 114);
            this.m_dstLocationControl.TabIndex = 1;
            // 
            // m_setManuallyCheckBox
            // 
            this.m_setManuallyCheckBox.AutoSize = true;
            this.m_setManuallyCheckBox.Location = new System.Drawing.Point(9, 137);
            this.m_setManuallyCheckBox.Name = "m_setManuallyCheckBox";
            this.m_setManuallyCheckBox.Size = new System.Drawing.Size(111, 21);
            this.m_setManuallyCheckBox.TabIndex = 3;
            this.m_setManuallyCheckBox.Text = "Set Manually";
            this.m_setManuallyCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_burstGroupBox
            // 
            this.m_burstGroupBox.Controls.Add(this.m_rangeLabel);
            this.m_burstGroupBox.Controls.Add(this.label5);
            this.m_burstGroupBox.Controls.Add(this.m_bytesPerBurstNumericUpDown);
            this.m_burstGroupBox.Controls.Add(this.m_eachBurstReqReqCheckBox);
            this.m_burstGroupBox.Location = new System.Drawing.Point(3, 139);
            this.m_burstGroupBox.Name = "m_burstGroupBox";
            this.m_burstGroupBox.Size = new System.Drawing.Size(288, 86);
            this.m_burstGroupBox.TabIndex = 4;
            this.m_burstGroupBox.TabStop = false;
            // 
            // m_rangeLabel
            // 
            this.m_rangeLabel.AutoSize = true;
            this.m_rangeLabel.Enabled = false;
            this.m_rangeLabel.Location = new System.Drawing.Point(212, 27);
            this.m_rangeLabel.Name = "m_rangeLabel";
            this.m_rangeLabel.Size = new System.Drawing.Size(72, 17);
            this.m_rangeLabel.TabIndex = 29;
            this.m_rangeLabel.Text = "[127, 127]";
            // 
            // m_errorProvider
            // 
            this.m_errorProvider.ContainerControl = this;
            // 
            // CyDMASpecificationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_setManuallyCheckBox);
            this.Controls.Add(this.m_burstGroupBox);
            this.Controls.Add(this.m_numTDNumericUpDown);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.m_loopRadioButton);
            this.Controls.Add(this.m_singleChainRadioButton);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "CyDMASpecificationControl";
            this.Size = new System.Drawing.Size(590, 306);
            ((System.ComponentModel.ISupportInitialize)(this.m_numTDNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_bytesPerBurstNumericUpDown)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.m_burstGroupBox.ResumeLayout(false);
            this.m_burstGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
