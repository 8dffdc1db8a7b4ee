/*
 * Edits the IMO clock source: a radio group picks the internal oscillator, the crystal control or
 * the digital-signal control, and a combo box picks the oscillator frequency. Initialize fills the
 * frequency list and m_freqToOsc, which maps each shown CyFrequency back to its CyIMOOscillator
 * value. PutModelDataInEditor copies the model into the radios, combo and doubler box, and
 * PutEditorDataInModel writes them back through one of two ConfigureIMO overloads. Every user
 * change raises OnEditorDataChanged. Xtal and DigSig need to be assigned before model data is
 * loaded, because the load reads their SignalId without a null check.
 */
#region NAMESPACES

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

#endregion NAMESPACES

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    internal class CyIMOControl : CyClkSourceControl<CyP35ClockModel>
    {
        #region FIELDS

        private CyXtalControl m_xtal;
        private CyDigitalGlobalControl m_digSig;

        /// <summary>
        /// Holds every oscillator except NOT_USED, including those left out of the combo list, so a
        /// model value outside the list can still be turned back into an oscillator.
        /// </summary>
        private readonly Dictionary<CyFrequency, CyIMOOscillator> m_freqToOsc;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton m_digSigRadioButton;
        private System.Windows.Forms.RadioButton m_xtalRadioButton;
        private System.Windows.Forms.RadioButton m_oscRadioButton;
        private System.Windows.Forms.CheckBox m_doubleCheckBox;
        private System.Windows.Forms.ComboBox m_freqComboBox;

        #endregion FIELDS

        #region PROPERTIES

        public override string SignalName
        {
            get
            {
                // With no model, or an ID the model does not know, a placeholder name is shown
                // instead of asking the model.
                if(Model == null || Model.IsKnownClockID(SignalId) == false)
                {
                    return "?IMO?";
                }
                return Model.GetClockDisplayName(SignalId);
            }
        }

        public override string SignalId
        {
            // Fixed key for this clock in the model; PutEditorDataInModel and PutModelDataInEditor
            // pass it to the model's lookups.
            get { return "CEF43CFB-0213-49b9-B980-2FFAB81C5B47"; }
        }

        public override bool Disablable
        {
            get { return false; }
        }

        public override Color EnabledColor
        {
            get { return Color.FromArgb(0xD9, 0x6C, 0x21); }
        }

        #endregion PROPERTIES

        #region STATE_MANAGEMENT

        protected override void PutModelDataInEditor()
        {
            CyIMOOscillator modelOsc = Model.IMO_Oscillator;
            // NOT_USED means the IMO is fed from another clock, so the checked radio is found by
            // matching the model's source ID against the two linked controls.
            if (modelOsc == CyIMOOscillator.NOT_USED)
            {
                String clkId = Model.GetSourceClockId(SignalId);
                if(m_digSig.SignalId == clkId)
                {
                    m_digSigRadioButton.Checked = true;
                }
                else if(m_xtal.SignalId == clkId)
                {
                    m_xtalRadioButton.Checked = true;
                }
                else
                {
                    // When the ID matches neither control, all radios are cleared, so
                    // InternalOscUsed is false and SourceId and SourceName return empty strings.
                    m_oscRadioButton.Checked = m_xtalRadioButton.Checked = m_digSigRadioButton.Checked = false;
                }
            }
            else
            {
                m_oscRadioButton.Checked = true;
                var freqVal = Model.CreateFrequency(modelOsc);
                // IndexOf relies on CyFrequency equality. If the model's frequency was filtered
                // out in Initialize, it is appended so it can still be selected.
                int idx = m_freqComboBox.Items.IndexOf(freqVal);

                if(idx < 0)
                {
                    m_freqComboBox.Items.Add(freqVal);
                }
                else if(freqVal.AccuracyPercent != ((CyFrequency)(m_freqComboBox.Items[idx])).AccuracyPercent)
                {
                    m_freqComboBox.Items.RemoveAt(idx);
                    m_freqComboBox.Items.Insert(idx, freqVal);
                }

                m_freqComboBox.SelectedItem = freqVal;
            }

            // The doubler box is hidden by the layout setup, so its state is normally set only
            // from the model here.
            m_doubleCheckBox.Checked = Model.IMO_UseDoubler;

            // Radio labels are refreshed on each load so they follow the linked controls' current
            // names.
            if(DigSig != null)
            {
                m_digSigRadioButton.Text = DigSig.SignalName;
            }
            if(Xtal != null)
            {
                m_xtalRadioButton.Text = Xtal.SignalName;
            }
            base.PutModelDataInEditor();
        }

        protected override void PutEditorDataInModel()
        {
            if (InternalOscUsed)
            {
                // The oscillator overload is used when Osc is checked. Otherwise the source ID and
                // name are written; both are empty when no radio is checked.
                Model.ConfigureIMO(Oscillator, ClockDoublerUsed);
            }
            else
            {
                Model.ConfigureIMO(SourceId, SourceName, ClockDoublerUsed);
            }
            
            base.PutEditorDataInModel();
        }
        #endregion STATE_MANAGEMENT

        #region CREATION/DESTRUCTION

        public CyIMOControl()
        {
            InitializeComponent();
            m_freqToOsc = new Dictionary<CyFrequency, CyIMOOscillator>();

            // DropDownList stops free text, so SelectedItem is always a listed CyFrequency or
            // null.
            m_freqComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // Binds the combo's Enabled to the Osc radio's Checked, so the frequency is greyed out
            // whenever another source is chosen.
            m_freqComboBox.DataBindings.Add(new Binding("Enabled", m_oscRadioButton, "Checked"));

            m_freqComboBox.SelectedIndexChanged += m_freqComboBox_SelectedIndexChanged;
            m_digSigRadioButton.CheckedChanged += RadioCheckChanged;
            m_oscRadioButton.CheckedChanged += RadioCheckChanged;
            m_xtalRadioButton.CheckedChanged += RadioCheckChanged;

            m_doubleCheckBox.CheckedChanged += m_doubleCheckBox_CheckedChanged;
        }

        private void PerformDispose()
        {
            // Unhooks the handlers attached in the constructor; this runs only from Dispose(true).
            m_freqComboBox.SelectedIndexChanged -= m_freqComboBox_SelectedIndexChanged;
            m_digSigRadioButton.CheckedChanged -= RadioCheckChanged;
            m_oscRadioButton.CheckedChanged -= RadioCheckChanged;
            m_xtalRadioButton.CheckedChanged -= RadioCheckChanged;
            m_doubleCheckBox.CheckedChanged -= m_doubleCheckBox_CheckedChanged;
        }

        public override void Initialize(CyP35ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            ICyDcDevice selectedDevice = dwrMgr.SelectedDevice;
            CyDcResource imoInHR = selectedDevice.GetResource(CyDevCatRsc.IMO_IN_HIGH_RANGE);
            // Maximum IMO frequency the selected device allows; oscillators above it are mapped
            // but not listed.
            CyFrequency imoInHRFreq = new CyFrequency(imoInHR.DoubleValue, 6);
            var freqItems = new List<CyFrequency>();
            foreach (CyIMOOscillator osc in Enum.GetValues(typeof (CyIMOOscillator)))
            {
                //except 72MHz in PSoC 5 devices
                if (osc != CyIMOOscillator.NOT_USED)
                {
                    CyFrequency freq = modelClone.CreateFrequency(osc);
                    // Dictionary.Add throws if Initialize runs twice on one instance, or if two
                    // oscillators produce equal frequencies.
                    m_freqToOsc.Add(freq, osc);
                    // For example, if the device limit were 48 MHz, IMO_72MHZ would be mapped here
                    // but would not be added to freqItems.
                    if (freq.CompareTo(imoInHRFreq) <= 0)
                    {
                        if (!CyDcUtils.IsPSoC5(selectedDevice) || (osc != CyIMOOscillator.IMO_72MHZ))
                        {
                            freqItems.Add(freq);
                        }
                    }
                }
            }
            // Sorts by CyFrequency's own ordering, so index 0 is the lowest listed frequency.
            freqItems.Sort();

            m_freqComboBox.Items.AddRange(freqItems.ToArray());
            // Selecting index 0 needs at least one listed frequency, or the assignment throws.
            m_freqComboBox.SelectedIndex = 0;

            base.Initialize(modelClone, dwrMgr);
        }

        #endregion CREATION/DESTRUCTION

        #region Properties

        public CyXtalControl Xtal
        {
            get
            {
                return m_xtal;
            }
            set
            {
                // Updates the radio label at once; PutModelDataInEditor refreshes it again on each
                // load.
                m_xtal = value;
                if (m_xtal != null)
                {
                    m_xtalRadioButton.Text = m_xtal.SignalName;
                }
            }
        }

        public CyDigitalGlobalControl DigSig
        {
            get
            {
                return m_digSig;
            }
            set
            {
                m_digSig = value;
                if (m_digSig != null)
                {
                    m_digSigRadioButton.Text = m_digSig.SignalName;
                }
            }
        }

        #endregion

        #region EVENT_HANDLERS

        private void m_freqComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        private void RadioCheckChanged(object sender, EventArgs e)
        {
            // Switching radios fires CheckedChanged on both the old and the new button. Reacting
            // only to the newly checked one raises a single change per switch.
            if (((RadioButton)sender).Checked)
            {
                OnEditorDataChanged(EventArgs.Empty);
            }
        }

        #endregion EVENT_HANDLERS

        public bool InternalOscUsed
        {
            get { return m_oscRadioButton.Checked; }
        }

        private void m_doubleCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        #region PRIVATE/PROTECTED MEMBERS

        public CyIMOOscillator Oscillator
        {
            get
            {
                // OscFreq is undefined when nothing is selected, and that maps to NOT_USED rather
                // than a dictionary lookup.
                CyFrequency freq = OscFreq;
                if (freq.Undefined == true)
                {
                    return CyIMOOscillator.NOT_USED;
                }
                return m_freqToOsc[freq];
            }
        }

        public CyFrequency OscFreq
        {
            // A null selection is reported as CyFrequency.UndefinedFreq, so callers never get
            // null.
            get { return (CyFrequency)m_freqComboBox.SelectedItem ?? CyFrequency.UndefinedFreq; }
        }

        public bool ClockDoublerUsed
        {
            // A box that is checked but disabled counts as unused.
            get { return m_doubleCheckBox.Checked && m_doubleCheckBox.Enabled; }
        }

        public string SourceId
        {
            get
            {
                // Osc is tested first, so a selected internal oscillator always yields an empty
                // ID, the same as when no radio is checked.
                if (m_oscRadioButton.Checked)
                {
                    return String.Empty;
                }

                if (m_digSigRadioButton.Checked)
                {
                    return m_digSig.SignalId;
                }

                if (m_xtalRadioButton.Checked)
                {
                    return m_xtal.SignalId;
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Follows the same order as SourceId, so the name written to the model matches the ID.
        /// </summary>
        public string SourceName
        {
            get
            {
                if (m_oscRadioButton.Checked)
                {
                    return String.Empty;
                }

                if (m_digSigRadioButton.Checked)
                {
                    return m_digSig.SignalName;
                }

                if (m_xtalRadioButton.Checked)
                {
                    return m_xtal.SignalName;
                }

                return String.Empty;
            }
        }

        public bool SourceIsDigSig
        {
            get { return m_digSigRadioButton.Checked; }
        }

        public bool SourceIsXTAL
        {
            get { return m_xtalRadioButton.Checked; }
        }
        #endregion PRIVATE/PROTECTED MEMBERS

        #region MEMBER_VARIABLES

        protected override void Dispose(bool disposing)
        {
            // Event handlers are detached before the container and base control are disposed.
            if (disposing)
                PerformDispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_freqComboBox = new System.Windows.Forms.ComboBox();
            this.m_digSigRadioButton = new System.Windows.Forms.RadioButton();
            this.m_xtalRadioButton = new System.Windows.Forms.RadioButton();
            this.m_oscRadioButton = new System.Windows.Forms.RadioButton();
            this.m_doubleCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.ForeColor = System.Drawing.Color.Black;
            this.groupBox1.Controls.Add(this.m_freqComboBox);
            this.groupBox1.Controls.Add(this.m_digSigRadioButton);
            this.groupBox1.Controls.Add(this.m_xtalRadioButton);
            this.groupBox1.Controls.Add(this.m_oscRadioButton);
            this.groupBox1.Location = new System.Drawing.Point(5, 31);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(232, 62);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.m_freqComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_freqComboBox.FormattingEnabled = true;
            this.m_freqComboBox.Location = new System.Drawing.Point(76, 11);
            this.m_freqComboBox.Name = "m_freqComboBox";
            this.m_freqComboBox.Size = new System.Drawing.Size(150, 24);
            this.m_freqComboBox.TabIndex = 3;
            this.m_digSigRadioButton.AutoSize = true;
            this.m_digSigRadioButton.ForeColor = System.Drawing.Color.Black;
            this.m_digSigRadioButton.Location = new System.Drawing.Point(76, 39);
            this.m_digSigRadioButton.Name = "m_digSigRadioButton";
            this.m_digSigRadioButton.Size = new System.Drawing.Size(155, 21);
            this.m_digSigRadioButton.TabIndex = 2;
            this.m_digSigRadioButton.Text = "Digital Clock Source";
            this.m_digSigRadioButton.UseVisualStyleBackColor = true;
            this.m_xtalRadioButton.AutoSize = true;
            this.m_xtalRadioButton.ForeColor = System.Drawing.Color.Black;
            this.m_xtalRadioButton.Location = new System.Drawing.Point(6, 39);
            this.m_xtalRadioButton.Name = "m_xtalRadioButton";
            this.m_xtalRadioButton.Size = new System.Drawing.Size(64, 21);
            this.m_xtalRadioButton.TabIndex = 1;
            this.m_xtalRadioButton.Text = "XTAL";
            this.m_xtalRadioButton.UseVisualStyleBackColor = true;
            this.m_oscRadioButton.AutoSize = true;
            this.m_oscRadioButton.ForeColor = System.Drawing.Color.Black;
            this.m_oscRadioButton.Checked = true;
            this.m_oscRadioButton.Location = new System.Drawing.Point(6, 12);
            this.m_oscRadioButton.TabStop = true;
            this.m_oscRadioButton.Name = "m_oscRadioButton";
            this.m_oscRadioButton.Size = new System.Drawing.Size(54, 21);
            this.m_oscRadioButton.TabIndex = 0;
            this.m_oscRadioButton.Text = "Osc";
            this.m_oscRadioButton.UseVisualStyleBackColor = true;
            this.m_doubleCheckBox.AutoSize = true;
            this.m_doubleCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_doubleCheckBox.ForeColor = System.Drawing.Color.Black;
            this.m_doubleCheckBox.Location = new System.Drawing.Point(11, 99);
            this.m_doubleCheckBox.Name = "m_doubleCheckBox";
            this.m_doubleCheckBox.Size = new System.Drawing.Size(118, 21);
            this.m_doubleCheckBox.TabIndex = 3;
            this.m_doubleCheckBox.Text = "Clock Doubler";
            this.m_doubleCheckBox.UseVisualStyleBackColor = false;
            this.m_doubleCheckBox.Visible = false;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_doubleCheckBox);
            this.Controls.Add(this.groupBox1);
            this.MaximumSize = new System.Drawing.Size(248, 140);
            this.MinimumSize = new System.Drawing.Size(248, 140);
            this.Name = "CyIMOControl";
            this.Size = new System.Drawing.Size(248, 140);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.m_doubleCheckBox, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #endregion
    }
}
