/*
 * Edits a clock's frequency, enabled state and trim source, and writes them through
 * Model.ConfigureIMO. Initialize shows one of two frequency inputs: a numeric box for
 * non-IsSRSSLite models, or a dropdown of valid MHz values for IsSRSSLite models. It also computes
 * m_isWcoValid and m_isUsbValid. PutModelDataInEditor reads those flags to rebuild the trim list,
 * so Initialize must run first. Any change in the three inputs raises OnEditorDataChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyIMOControl : CyClkSourceControl<CyM0S8ClockModel>
    {
        /// <summary>
        /// The unit code used for every conversion here, both in CyFrequency construction and in
        /// GetFrequencyIn.
        /// </summary>
        private const byte FREQ_UNIT_MHZ = 6;

        #region Constructor

        public CyIMOControl()
        {
            InitializeComponent();

            m_freqNumericUpDown.ValueChanged += new EventHandler(m_freqNumericUpDown_ValueChanged);
            // The frequency dropdown shares the numeric box's handler, since both only report a
            // change.
            m_freqComboBox.SelectedValueChanged += new EventHandler(m_freqNumericUpDown_ValueChanged);
            m_cboTrim.SelectedIndexChanged += new EventHandler(m_cboTrim_SelectedIndexChanged);
        }

        #endregion

        #region Event Methods

        #region PreformDispose

        private void PreformDispose()
        {
            m_freqNumericUpDown.ValueChanged -= new EventHandler(m_freqNumericUpDown_ValueChanged);
            m_freqComboBox.SelectedValueChanged -= new EventHandler(m_freqNumericUpDown_ValueChanged);
            m_cboTrim.SelectedIndexChanged -= new EventHandler(m_cboTrim_SelectedIndexChanged);
        }

        #endregion

        #region m_freqNumericUpDown_ValueChanged

        private void m_freqNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            this.OnEditorDataChanged(EventArgs.Empty);
        }

        #endregion

        #region m_cboTrim_SelectedIndexChanged

        private void m_cboTrim_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OnEditorDataChanged(EventArgs.Empty);
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Both flags are set in Initialize and decide whether WCO or USB is offered in the trim
        /// list.
        /// </summary>
        private bool m_isUsbValid;
        private bool m_isWcoValid;
        #endregion

        #region CyResourceEditorControl<CyM0S8ClockModel> Members

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PreformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Initialize

        public override void Initialize(CyM0S8ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            // Exactly one frequency input is shown, depending on IsSRSSLite.
            m_freqNumericUpDown.Visible = !modelClone.IsSRSSLite;
            m_freqComboBox.Visible = modelClone.IsSRSSLite;

            CyM0S8ClockInfoIMO iloInfoIMO = (CyM0S8ClockInfoIMO)modelClone.GetClockInfoQueryByID("A8C3204D-9BE8-4092-97CC-B0B247063044");
            CyM0S8ClockInfoWCO iloInfoWCO = (CyM0S8ClockInfoWCO)modelClone.GetClockInfoQueryByID("238B4C77-851C-44d4-8040-C396F09E3440");
 
            //initialize frequency box with valid frequencies
            foreach (int i in iloInfoIMO.ValidFrequenciesMhz)
            {
                // Entries are boxed int values, which the Frequency property unboxes and looks up
                // as int.
                m_freqComboBox.Items.Add(i);
            }

            //setup triming information
            m_isWcoValid = iloInfoWCO != null && !iloInfoWCO.IsInternalToBleBlock && !modelClone.IsSRSSLite;
            m_cboTrim.Items.Add(new CyComboItem<CyM0S8ClockInfoIMO.TrimWith>(CyM0S8ClockInfoIMO.TrimWith.WCO, "WCO"));
            // The trim row stays visible when either source is valid, or when the model already
            // trims with something other than NONE, so an existing choice is still shown.
            m_isUsbValid = CyM0S8ClockInfoIMO.IsUSBSupported(modelClone);
            //enable controls
            m_lblTrim.Visible = m_cboTrim.Visible = m_isUsbValid || m_isWcoValid || (iloInfoIMO.TrimmedWith != CyM0S8ClockInfoIMO.TrimWith.NONE);
            base.Initialize(modelClone, dwrMgr);
        }

        #endregion

        #endregion


        #region CyClkSrcControlBase<CyM0S8ClockModel> Members

        protected override string DisabledText
        {
            get
            {
                return cyp3fit.IMO_DisabledText;
            }
        }

        public override string SignalId
        {
            get { return "A8C3204D-9BE8-4092-97CC-B0B247063044"; }
        }

        public override string SignalName
        {
            get
            {
                if (Model != null && Model.IsKnownClockID(SignalId))
                {
                    return Model.GetClockDisplayName(SignalId);
                }

                return "?IMO?";
            }
        }

        public override bool Disablable
        {
            get
            {
                return true;
            }
        }

        public override Color EnabledColor
        {
            get { return Color.FromArgb(217, 108, 33); }
        }
        #endregion

        #region CyClkSourceControl<CyM0S8ClockModel> Members

        #region PutEditorDataInModel

        protected override void PutEditorDataInModel()
        {
            Model.ConfigureIMO(Frequency, ClockEnabled, TrimWith);
            base.PutEditorDataInModel();
        }

        #endregion

        #region PutModelDataInEditor

        protected override void PutModelDataInEditor()
        {
            CyM0S8ClockInfoIMO iloInfo = (CyM0S8ClockInfoIMO)Model.GetClockInfoQueryByID("A8C3204D-9BE8-4092-97CC-B0B247063044");
            CyM0S8ClockInfoWCO wcoInfo = (CyM0S8ClockInfoWCO)Model.GetClockInfoQueryByID("238B4C77-851C-44d4-8040-C396F09E3440");
            // The model's trim choice is read before the combo is rebuilt, and it drives both the
            // entries and the selection.
            CyM0S8ClockInfoIMO.TrimWith modelTrimWith = iloInfo.TrimmedWith;

            //setup trimmed by combo box
            m_cboTrim.SuspendLayout();
            // Batching the item changes avoids a repaint for each added entry.
            m_cboTrim.BeginUpdate();
            m_cboTrim.Items.Clear();
            m_cboTrim.Items.Add(new CyComboItem<CyM0S8ClockInfoIMO.TrimWith>(CyM0S8ClockInfoIMO.TrimWith.NONE, "None"));
            // An entry is added when the source is valid, or when the model already uses it, so a
            // stored choice stays selectable.
            if (m_isWcoValid || modelTrimWith == CyM0S8ClockInfoIMO.TrimWith.WCO)
            {
                m_cboTrim.Items.Add(new CyComboItem<CyM0S8ClockInfoIMO.TrimWith>(CyM0S8ClockInfoIMO.TrimWith.WCO, "WCO"));
            }
            if (m_isUsbValid || modelTrimWith == CyM0S8ClockInfoIMO.TrimWith.USB)
            {
                m_cboTrim.Items.Add(new CyComboItem<CyM0S8ClockInfoIMO.TrimWith>(CyM0S8ClockInfoIMO.TrimWith.USB, "USB"));
            }
            m_cboTrim.EndUpdate();
            m_cboTrim.ResumeLayout();
            
            // default idx is none
            int indexToSelect = 0;
            // Entries are ordered None, then WCO, then USB. USB sits at index 2 only when all
            // three exist. For example, with WCO invalid and the model trimming with USB, the
            // entries are None and USB, so the index is 1.
            if (modelTrimWith == CyM0S8ClockInfoIMO.TrimWith.USB)
            {
                indexToSelect = m_cboTrim.Items.Count == 3 ? 2 : 1;
            }
            else if (modelTrimWith == CyM0S8ClockInfoIMO.TrimWith.WCO)
            {
                // Whenever the model trims with WCO, the WCO entry was added, so it is always at
                // index 1.
                indexToSelect = 1;
            }

            m_cboTrim.SelectedIndex = indexToSelect;
            // With only None present there is no choice, so the combo is locked.
            m_cboTrim.Enabled = m_cboTrim.Items.Count > 1;

            // The editor shows the desired frequency, not the actual one.
            Frequency = Model.GetClockDesiredFreq(SignalId);

            // The accuracy uses the model's trim choice and the frequency as read back from the
            // inputs.
            m_accuracyValueLabel.Text = GetAccuracyString(Model, Frequency, modelTrimWith);
            base.PutModelDataInEditor();
        }

        /// <summary>
        /// The same value is passed as both bounds, so the displayed range is symmetric.
        /// </summary>
        private static string GetAccuracyString(CyM0S8ClockModel model, CyFrequency freq, CyM0S8ClockInfoIMO.TrimWith trimWith)
        {
            double accuracyValue = CyM0S8ClockInfoIMO.GetAccuracy(model, freq, trimWith);
            string percentString = CyPercentTextBoxHelper.GetPercentRangeDisplay(accuracyValue, accuracyValue, "0.###") + "%";
            return percentString;
        }
        #endregion

        #endregion

        #region Properties

        private CyFrequency Frequency
        {
            get
            {
            	// For IsSRSSLite, returns the selected MHz value, or the model's actual frequency
            	// when nothing is selected. Otherwise, the numeric value is truncated to a whole
            	// MHz. For example, a selection of 24 becomes CyFrequency(24.0, FREQ_UNIT_MHZ).
            	if (Model.IsSRSSLite)
                {
                    //SRSSLite
                    if (m_freqComboBox.SelectedItem == null)
	                {
		                return Model.GetClockActualFreq("A8C3204D-9BE8-4092-97CC-B0B247063044");
	                }
	
	                return new CyFrequency((double)(int)m_freqComboBox.SelectedItem, FREQ_UNIT_MHZ);
                }
                else
                {
                    //SRSS
	                return new CyFrequency((double)(int)m_freqNumericUpDown.Value, FREQ_UNIT_MHZ);
	            }
            }
            set
            {
                // The value is converted to MHz first. For IsSRSSLite it is truncated to int for
                // the lookup, so 24.5 looks for 24. A value not in the list leaves the current
                // selection unchanged.
                double dVal = value.GetFrequencyIn(FREQ_UNIT_MHZ);
                if (Model.IsSRSSLite)
                {
                    //SRSSLite
                    if (m_freqComboBox.Items.Contains((int)dVal))
                    {
                        m_freqComboBox.SelectedItem = (int)dVal;
                    }
                }
                else
                {
                    //SRSS
                    m_freqNumericUpDown.Value = (decimal)(double)dVal;
                }
            }
        }

        private CyM0S8ClockInfoIMO.TrimWith TrimWith
        {
            get
            {
                // Every trim entry is a CyComboItem of TrimWith, so the cast matches the entries
                // added in PutModelDataInEditor.
                CyComboItem<CyM0S8ClockInfoIMO.TrimWith> trimWith = (CyComboItem<CyM0S8ClockInfoIMO.TrimWith>) m_cboTrim.SelectedItem;
                return trimWith.Item;
            }
        }
        #endregion

        #region InitializeComponent

        /// <summary>
        /// Designer layout. The numeric box and the frequency dropdown share one position, and
        /// Initialize shows only one of them.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_freqLabel = new System.Windows.Forms.Label();
            this.m_freqNumericUpDown = new CyNumericUpDown();
            this.m_lblAccuracy = new System.Windows.Forms.Label();
            this.m_lblTrim = new System.Windows.Forms.Label();
            this.m_accuracyValueLabel = new System.Windows.Forms.Label();
            this.m_freqComboBox = new System.Windows.Forms.ComboBox();
            this.m_cboTrim = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_freqNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // m_freqLabel
            // 
            this.m_freqLabel.AutoSize = true;
            this.m_freqLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_freqLabel.ForeColor = System.Drawing.Color.Black;
            this.m_freqLabel.Location = new System.Drawing.Point(5, 37);
            this.m_freqLabel.Name = "m_freqLabel";
            this.m_freqLabel.Size = new System.Drawing.Size(83, 17);
            this.m_freqLabel.TabIndex = 2;
            this.m_freqLabel.Text = "Freq (MHz):";
            //
            // m_freqNumericUpDown
            // 
            this.m_freqNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_freqNumericUpDown.Location = new System.Drawing.Point(94, 35);
            this.m_freqNumericUpDown.Name = "m_freqNumericUpDown";
            this.m_freqNumericUpDown.Size = new System.Drawing.Size(64, 22);
            this.m_freqNumericUpDown.TabIndex = 3;
            this.m_freqNumericUpDown.UserMaximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.m_freqNumericUpDown.UserMinimum = new decimal(new int[] {
            0,
            0,
            0,
            0});

            this.m_freqComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_freqComboBox.FormattingEnabled = true;
            this.m_freqComboBox.Location = new System.Drawing.Point(94, 34);
            this.m_freqComboBox.Name = "m_freqComboBox";
            this.m_freqComboBox.Size = new System.Drawing.Size(63, 24);
            this.m_freqComboBox.TabIndex = 3;
            // 
            // m_lblTrim
            // 
            this.m_lblTrim.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lblTrim.AutoSize = true;
            this.m_lblTrim.BackColor = System.Drawing.Color.Transparent;
            this.m_lblTrim.ForeColor = System.Drawing.Color.Black;
            this.m_lblTrim.Location = new System.Drawing.Point(5, 66);
            this.m_lblTrim.Name = "m_lblTrim";
            this.m_lblTrim.Size = new System.Drawing.Size(70, 17);
            this.m_lblTrim.TabIndex = 5;
            this.m_lblTrim.Text = "Trim with:";
            //
            // m_cboTrim
            //
            this.m_cboTrim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboTrim.FormattingEnabled = true;
            this.m_cboTrim.Location = new System.Drawing.Point(94, 60);
            this.m_cboTrim.Name = "m_cboTrim";
            this.m_cboTrim.Size = new System.Drawing.Size(63, 24);
            this.m_cboTrim.TabIndex = 3;
            // 
            // m_lblAccuracy
            // 
            this.m_lblAccuracy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lblAccuracy.AutoSize = true;
            this.m_lblAccuracy.BackColor = System.Drawing.Color.Transparent;
            this.m_lblAccuracy.ForeColor = System.Drawing.Color.Black;
            this.m_lblAccuracy.Location = new System.Drawing.Point(5, 100);
            this.m_lblAccuracy.Name = "m_lblAccuracy";
            this.m_lblAccuracy.Size = new System.Drawing.Size(70, 17);
            this.m_lblAccuracy.TabIndex = 5;
            this.m_lblAccuracy.Text = "Accuracy:";
            // 
            // m_accuracyValueLabel
            // 
            this.m_accuracyValueLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_accuracyValueLabel.AutoSize = true;
            this.m_accuracyValueLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_accuracyValueLabel.ForeColor = System.Drawing.Color.Black;
            this.m_accuracyValueLabel.Location = new System.Drawing.Point(91, 100);
            this.m_accuracyValueLabel.Name = "m_accuracyValueLabel";
            this.m_accuracyValueLabel.Size = new System.Drawing.Size(42, 17);
            this.m_accuracyValueLabel.TabIndex = 6;
            this.m_accuracyValueLabel.Text = "value";
            // 
            // CyIMOControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_accuracyValueLabel);
            this.Controls.Add(this.m_lblAccuracy);
            this.Controls.Add(this.m_cboTrim);
            this.Controls.Add(this.m_lblTrim);
            this.Controls.Add(this.m_freqLabel);
            this.Controls.Add(this.m_freqComboBox);
            this.Controls.Add(this.m_freqNumericUpDown);
            this.Name = "CyIMOControl";
            this.Size = new System.Drawing.Size(168, 135);
            this.Controls.SetChildIndex(this.m_freqNumericUpDown, 0);
            this.Controls.SetChildIndex(this.m_freqComboBox, 0);
            this.Controls.SetChildIndex(this.m_freqLabel, 0);
            this.Controls.SetChildIndex(this.m_lblTrim, 0);
            this.Controls.SetChildIndex(this.m_cboTrim, 0);
            this.Controls.SetChildIndex(this.m_lblAccuracy, 0);
            this.Controls.SetChildIndex(this.m_accuracyValueLabel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_freqNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private IContainer components;
        private Label m_freqLabel;
        private CyNumericUpDown m_freqNumericUpDown;
        private Label m_lblAccuracy;
        private Label m_lblTrim;
        private Label m_accuracyValueLabel;
        private ComboBox m_freqComboBox;
        private ComboBox m_cboTrim;
    }
}
