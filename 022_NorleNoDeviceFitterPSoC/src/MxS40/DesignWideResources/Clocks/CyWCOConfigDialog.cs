/*
 * Dialog for the WCO clock. A pair of radio buttons picks crystal or bypass mode, an accuracy
 * control edits tolerance, and an optional clock-supervision section edits loss detection. The
 * caller decides whether that section exists: a null CsvConfig hides its controls and makes
 * CsvConfig read back null. The supervisor combo is filled from the keys of a dictionary whose
 * values mark each choice valid or not. ValueChanged enables the section from its checkbox and
 * flags an invalid supervisor through the error provider. Events are hooked only after the initial
 * values are loaded, and they are unhooked on dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    class CyWCOConfigDialog : CyDialog
    {
        private readonly bool m_csvPresent;
        /// <summary>
        /// Maps each supervisor choice to whether it is valid, and ValueChanged reads it to flag
        /// the current selection; it stays null when supervision is absent.
        /// </summary>
        private Dictionary<CyComboItem<CyMxS40ClockCSV.WcoSupervisor>, bool> m_comboItems;

        #region Constructor

        public CyWCOConfigDialog(CyAccuracyData accuracy, bool bypass, CyMxS40ClockInfoWCO.CsvConfig csvConfig, Dictionary<CyComboItem<CyMxS40ClockCSV.WcoSupervisor>, bool> comboItems)
        {
            this.InitializeComponent ();
            this.Text = string.Format ("Configure {0}", "WCO");

            this.AccuracyData = accuracy;
            this.Bypass = bypass;

            // If there is no CSV config, it means that the component does not support the CSV feature
            m_csvPresent = (csvConfig != null);
            if (m_csvPresent)
            {
                // The combos are filled before CsvConfig is assigned, because its setters select
                // items by content or by index.
                m_comboItems = comboItems;
                m_cboSupervisor.Items.Clear();
                foreach (CyComboItem<CyMxS40ClockCSV.WcoSupervisor> item in m_comboItems.Keys)
                {
                    m_cboSupervisor.Items.Add(item);
                }
                m_cboLossWindow.Items.Clear();
                // Loss window and fault action are read and written through SelectedIndex cast to
                // their enums, so the order of these items must match the enum values.
                m_cboLossWindow.Items.AddRange(CyMxS40ClockCSV.ComboBoxItemsForLossWindow());
                m_cboLossFaultAction.Items.Clear();
                m_cboLossFaultAction.Items.AddRange(CyMxS40ClockCSV.ComboBoxItemsForFaultAction(false));

                this.CsvConfig = csvConfig;
            }
            else
            {
                m_chkCsvEnable.Visible = false;
                m_lblSupervisor.Visible = false;
                m_lblLossWindow.Visible = false;
                m_lblLossAction.Visible = false;
                m_cboSupervisor.Visible = false;
                m_cboLossWindow.Visible = false;
                m_cboLossFaultAction.Visible = false;
            }

            // Runs once by hand to set the enabled states and the error marker for the loaded
            // values, because no events are hooked yet.
            this.ValueChanged(null, null);

            // Hooked last so that loading the initial values does not fire ValueChanged for each
            // control.
            this.HookupEvents();
        }

        private void PerformDispose()
        {
            this.UnhookEvents();
        }

        #endregion

        #region Dialog Data

        public CyAccuracyData AccuracyData
        {
            get { return m_accuracyControl.Data; }
            set
            {
                // Copies only the plus and minus percentages and the display unit into the
                // control.
                m_accuracyControl.PlusAccuracyAsPercent = value.PlusAccuracyPercent;
                m_accuracyControl.MinusAccuracyAsPercent = value.MinusAccuracyPercent;
                m_accuracyControl.AccuracyUnit = value.DisplayUnit;   
            }
        }

        public bool Bypass
        {
            get { return m_rbBypass.Checked; }
            set
            {
                // Sets both buttons, so exactly one of them is checked for either value.
                m_rbBypass.Checked = value;
                m_rbNormal.Checked = !value;
            }
        }

        public CyMxS40ClockInfoWCO.CsvConfig CsvConfig
        {
            get 
            {
                if(!m_csvPresent)
                {
                    return null;
                }
                // Builds a new object from the controls on each read, so changes to the returned
                // object do not reach the dialog.
                return new CyMxS40ClockInfoWCO.CsvConfig
                {
                    Supervisor = this.CsvSupervisor,
                    LossDetectionEnabled = this.CsvEnabled,
                    LossWindow = this.CsvLossWindow,
                    LossAction = this.CsvLossAction
                };
            }
            set 
            {
                if (!m_csvPresent)
                {
                    return;
                }
                // When supervision is present, value must be non-null, because its members are
                // read directly.
                this.CsvSupervisor = value.Supervisor;
                this.CsvEnabled = value.LossDetectionEnabled;
                this.CsvLossWindow = value.LossWindow;
                this.CsvLossAction = value.LossAction;
            }
        }

        private bool CsvEnabled
        {
            get { return m_chkCsvEnable.Checked; }
            set { m_chkCsvEnable.Checked = value; }
        }

        private CyMxS40ClockCSV.WcoSupervisor CsvSupervisor
        {
            // Needs a selection: with none, SelectedItem is null and reading Item fails.
            get { return ((CyComboItem<CyMxS40ClockCSV.WcoSupervisor>) m_cboSupervisor.SelectedItem).Item; }
            set 
            {
                // Matches on the wrapped value; if no item matches, the current selection stays as
                // it is.
                foreach (CyComboItem<CyMxS40ClockCSV.WcoSupervisor> item in m_cboSupervisor.Items)
                {
                    if (item.Item == value)
                    {
                        m_cboSupervisor.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        private CyMxS40ClockCSV.LossWindow CsvLossWindow
        {
            // The index maps straight to the enum, so index 2 gives the member whose value is 2.
            get { return (CyMxS40ClockCSV.LossWindow) m_cboLossWindow.SelectedIndex; }
            set { m_cboLossWindow.SelectedIndex = (int) value; }
        }

        private CyMxS40ClockCSV.FaultAction CsvLossAction
        {
            get { return (CyMxS40ClockCSV.FaultAction) m_cboLossFaultAction.SelectedIndex; }
            set { m_cboLossFaultAction.SelectedIndex = (int) value; }
        }

        #endregion

        #region Internal events

        private void HookupEvents()
        {
            if (m_csvPresent)
            {
                // Only the checkbox and the supervisor combo affect validation, so the other two
                // combos get no handler.
                m_chkCsvEnable.CheckedChanged += ValueChanged;
                m_cboSupervisor.SelectedValueChanged += ValueChanged;
            }
        }

        private void UnhookEvents()
        {
            if (m_csvPresent)
            {
                m_chkCsvEnable.CheckedChanged -= ValueChanged;
                m_cboSupervisor.SelectedValueChanged -= ValueChanged;
            }
        }

        #endregion

        #region Event handlers

        void ValueChanged(object sender, EventArgs e)
        {
            if (m_csvPresent)
            {
                // The checkbox controls all three combos and their labels together.
                var enabled = m_chkCsvEnable.Checked;
                m_cboSupervisor.Enabled = enabled;
                m_cboLossWindow.Enabled = enabled;
                m_cboLossFaultAction.Enabled = enabled;
                m_lblSupervisor.Enabled = enabled;
                m_lblLossWindow.Enabled = enabled;
                m_lblLossAction.Enabled = enabled;

                var errorText = string.Empty;
                if (enabled)
                {
                    var selected = (CyComboItem<CyMxS40ClockCSV.WcoSupervisor>) m_cboSupervisor.SelectedItem;
                    // A choice marked false in the dictionary shows an error naming that
                    // supervisor and WCO. An empty string clears the marker, which also happens
                    // whenever detection is off.
                    if (!m_comboItems[selected])
                    {
                        errorText = string.Format(cyp3fit.DWR_Error_ClkSupervisorNotValid, CyMxS40ClockCSV.GetString(CsvSupervisor), "WCO");
                    }
                }
                m_errorProvider.SetError(m_cboSupervisor, errorText);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Events are unhooked before the designer components are disposed.
                this.PerformDispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_btnOK = new CyOkButton();
            this.m_btnCancel = new CyCancelButton();
            this.m_accuracyControl = new CyAccuracyControl();
            this.m_cboLossWindow = new System.Windows.Forms.ComboBox();
            this.m_cboSupervisor = new System.Windows.Forms.ComboBox();
            this.m_lblLossAction = new System.Windows.Forms.Label();
            this.m_lblLossWindow = new System.Windows.Forms.Label();
            this.m_lblSupervisor = new System.Windows.Forms.Label();
            this.m_chkCsvEnable = new System.Windows.Forms.CheckBox();
            this.m_cboLossFaultAction = new System.Windows.Forms.ComboBox();
            this.m_errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_rbNormal = new System.Windows.Forms.RadioButton();
            this.m_rbBypass = new System.Windows.Forms.RadioButton();
            this.m_grpPort = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
            this.m_grpPort.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.AutoSize = true;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnOK.Location = new System.Drawing.Point(51, 297);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(100, 28);
            this.m_btnOK.TabIndex = 12;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.AutoSize = true;
            this.m_btnCancel.CausesValidation = false;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnCancel.Location = new System.Drawing.Point(157, 297);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(100, 28);
            this.m_btnCancel.TabIndex = 13;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_accuracyControl
            // 
            this.m_accuracyControl.AccuracyUnit = NorleNo.Device.FitLib.DesignWideResources.Clocks.CyUnit.PercentValue;
            this.m_accuracyControl.ConvertValueOnUnitChange = true;
            this.m_accuracyControl.GroupBoxText = "Accuracy";
            this.m_accuracyControl.Location = new System.Drawing.Point(10, 109);
            this.m_accuracyControl.MinusAccuracyAsPercent = 0;
            this.m_accuracyControl.Name = "m_accuracyControl";
            this.m_accuracyControl.PlusAccuracyAsPercent = 0;
            this.m_accuracyControl.Size = new System.Drawing.Size(246, 53);
            this.m_accuracyControl.TabIndex = 4;
            this.m_accuracyControl.UseSingleValueForPlusMinusPPM = true;
            // 
            // m_cboLossWindow
            // 
            this.m_cboLossWindow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboLossWindow.FormattingEnabled = true;
            this.m_cboLossWindow.Location = new System.Drawing.Point(121, 219);
            this.m_cboLossWindow.Name = "m_cboLossWindow";
            this.m_cboLossWindow.Size = new System.Drawing.Size(135, 24);
            this.m_cboLossWindow.TabIndex = 9;
            // 
            // m_cboSupervisor
            // 
            this.m_cboSupervisor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboSupervisor.FormattingEnabled = true;
            this.m_cboSupervisor.Location = new System.Drawing.Point(121, 189);
            this.m_cboSupervisor.Name = "m_cboSupervisor";
            this.m_cboSupervisor.Size = new System.Drawing.Size(135, 24);
            this.m_cboSupervisor.TabIndex = 7;
            // 
            // m_lblLossAction
            // 
            this.m_lblLossAction.AutoSize = true;
            this.m_lblLossAction.Location = new System.Drawing.Point(12, 252);
            this.m_lblLossAction.Name = "m_lblLossAction";
            this.m_lblLossAction.Size = new System.Drawing.Size(84, 17);
            this.m_lblLossAction.TabIndex = 10;
            this.m_lblLossAction.Text = "Loss action:";
            // 
            // m_lblLossWindow
            // 
            this.m_lblLossWindow.AutoSize = true;
            this.m_lblLossWindow.Location = new System.Drawing.Point(12, 222);
            this.m_lblLossWindow.Name = "m_lblLossWindow";
            this.m_lblLossWindow.Size = new System.Drawing.Size(91, 17);
            this.m_lblLossWindow.TabIndex = 8;
            this.m_lblLossWindow.Text = "Loss window:";
            // 
            // m_lblSupervisor
            // 
            this.m_lblSupervisor.AutoSize = true;
            this.m_lblSupervisor.Location = new System.Drawing.Point(12, 192);
            this.m_lblSupervisor.Name = "m_lblSupervisor";
            this.m_lblSupervisor.Size = new System.Drawing.Size(80, 17);
            this.m_lblSupervisor.TabIndex = 6;
            this.m_lblSupervisor.Text = "Supervisor:";
            // 
            // m_chkCsvEnable
            // 
            this.m_chkCsvEnable.AutoSize = true;
            this.m_chkCsvEnable.Location = new System.Drawing.Point(12, 168);
            this.m_chkCsvEnable.Name = "m_chkCsvEnable";
            this.m_chkCsvEnable.Size = new System.Drawing.Size(201, 21);
            this.m_chkCsvEnable.TabIndex = 5;
            this.m_chkCsvEnable.Text = "Enable clock loss detection";
            this.m_chkCsvEnable.UseVisualStyleBackColor = true;
            // 
            // m_cboLossFaultAction
            // 
            this.m_cboLossFaultAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboLossFaultAction.FormattingEnabled = true;
            this.m_cboLossFaultAction.Location = new System.Drawing.Point(121, 249);
            this.m_cboLossFaultAction.Name = "m_cboLossFaultAction";
            this.m_cboLossFaultAction.Size = new System.Drawing.Size(135, 24);
            this.m_cboLossFaultAction.TabIndex = 11;
            // 
            // m_errorProvider
            // 
            this.m_errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.m_errorProvider.ContainerControl = this;
            // 
            // m_rbNormal
            // 
            this.m_rbNormal.AutoSize = true;
            this.m_rbNormal.Location = new System.Drawing.Point(6, 21);
            this.m_rbNormal.Name = "m_rbNormal";
            this.m_rbNormal.Size = new System.Drawing.Size(187, 21);
            this.m_rbNormal.TabIndex = 2;
            this.m_rbNormal.TabStop = true;
            this.m_rbNormal.Text = "Normal (Crystal)";
            this.m_rbNormal.UseVisualStyleBackColor = true;
            // 
            // m_rbBypass
            // 
            this.m_rbBypass.AutoSize = true;
            this.m_rbBypass.Location = new System.Drawing.Point(6, 48);
            this.m_rbBypass.Name = "m_rbBypass";
            this.m_rbBypass.Size = new System.Drawing.Size(141, 21);
            this.m_rbBypass.TabIndex = 3;
            this.m_rbBypass.TabStop = true;
            this.m_rbBypass.Text = "Bypass (External sine wave)";
            this.m_rbBypass.UseVisualStyleBackColor = true;
            // 
            // m_grpPort
            // 
            this.m_grpPort.Controls.Add(this.m_rbBypass);
            this.m_grpPort.Controls.Add(this.m_rbNormal);
            this.m_grpPort.Location = new System.Drawing.Point(12, 13);
            this.m_grpPort.Name = "m_grpPort";
            this.m_grpPort.Size = new System.Drawing.Size(244, 90);
            this.m_grpPort.TabIndex = 1;
            this.m_grpPort.TabStop = false;
            this.m_grpPort.Text = "Clock port";
            // 
            // CyWCOConfigDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(269, 337);
            this.Controls.Add(this.m_grpPort);
            this.Controls.Add(this.m_cboLossFaultAction);
            this.Controls.Add(this.m_cboLossWindow);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_cboSupervisor);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_lblLossAction);
            this.Controls.Add(this.m_accuracyControl);
            this.Controls.Add(this.m_lblLossWindow);
            this.Controls.Add(this.m_lblSupervisor);
            this.Controls.Add(this.m_chkCsvEnable);
            this.MinimumSize = new System.Drawing.Size(287, 382);
            this.Name = "CyWCOConfigDialog";
            this.Text = "Configure WCO";

            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
            this.m_grpPort.ResumeLayout(false);
            this.m_grpPort.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IContainer components;
        private CyOkButton m_btnOK;
        private CyCancelButton m_btnCancel;
        private CyAccuracyControl m_accuracyControl;
        private CheckBox m_chkCsvEnable;
        private Label m_lblSupervisor;
        private ComboBox m_cboSupervisor;
        private ComboBox m_cboLossWindow;
        private Label m_lblLossWindow;
        private Label m_lblLossAction;
        private ComboBox m_cboLossFaultAction;
        private ErrorProvider m_errorProvider;
        private RadioButton m_rbNormal;
        private RadioButton m_rbBypass;
        private GroupBox m_grpPort;
    }
}
