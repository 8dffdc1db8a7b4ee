/*
 * Provides the WinForms editor panels for four kinds of clock source on a clock model: the WCO,
 * the ECO, the external clock and alternate clocks. Each panel reads its clock's settings from the
 * model by a fixed or supplied clock ID. It keeps them in fields or child controls and shows a
 * summary in labels. When the user changes something it raises OnEditorDataChanged.
 * PutEditorDataInModel sends the edited values back through the matching Configure method on the
 * model. The WCO and ECO panels edit through a modal dialog. The alternate-clock panel builds its
 * own input controls at Initialize time from the parameter list that the model reports for that
 * clock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitLib;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    /// <summary>
    /// WCO
    /// </summary>
    class CyMxS40WcoControl : CyClkSourceControl<CyMxS40ClockModel>
    {
        /// <summary>
        /// Editor-side copies of the WCO settings. They are filled from the model in
        /// PutModelDataInEditor and replaced when the configure dialog returns OK.
        /// PutEditorDataInModel hands them to Model.ConfigureWCO.
        /// </summary>
        CyAccuracyData m_accuracyData;
        bool m_bypass;
        CyMxS40ClockInfoWCO.CsvConfig m_csvConfig;
        /// <summary>
        /// Records whether the model reports a WCO clock supervisor. When false, the CSV label
        /// stays hidden and the configure dialog gets no supervisor list.
        /// </summary>
        bool m_csvPresent = false;

        public CyMxS40WcoControl()
        {
            InitializeComponent();
        }

        public override void Initialize(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            // The flag is set before base.Initialize runs, so it is already valid when
            // UpdateDisplay or the configure handler reads it.
            m_csvPresent = modelClone.IsWCOCsvPresent;
            if (!m_csvPresent)
            {
                m_lblInfo2.Visible = false;
            }

            base.Initialize(modelClone, dwrMgr);
        }

        void PreformDispose()
        {
            // Removes the Click handler that InitializeComponent attached. A newly built delegate
            // for the same method and target compares equal, so the removal matches.
            m_btnConfigure.Click -= new EventHandler(m_btnConfigure_Click);
        }

        #region BaseSource Members

        public override string SignalId
        {
            get { return "3A033BA1-EB59-48AA-A483-E956063B58F7"; }
        }

        /// <summary>
        /// See base
        /// </summary>
        public override string SignalName
        {
            get 
            {
                // Falls back to a placeholder name when no model is attached yet or the model does
                // not know this clock ID. This keeps the header text from failing before
                // Initialize.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                {
                    return "?WCO?";
                }

                return Model.GetClockDisplayName(SignalId);
            }
        }

        protected override string Title
        {
            get { return GetTitleWithFreq(); }
        }

        public override bool Disablable
        {
            get { return true; }
        }

        public override Color EnabledColor
        {
            // force Enabled color to CadetBlue
            get { return Color.CadetBlue; }
        }

        protected override void PutModelDataInEditor()
        {
            // Loads every editable WCO value into the fields before UpdateDisplay refreshes the
            // labels. base.PutModelDataInEditor runs last.
            var clockInfo = Model.GetClockInfo<CyMxS40ClockInfoWCO>(SignalId);

            ClockEnabled          = clockInfo.Enabled;
            m_accuracyData        = new CyAccuracyData(clockInfo.PlusAccuracyPercent, clockInfo.MinusAccuracyPercent, clockInfo.AccuracyDisplayUnit);
            m_bypass              = clockInfo.Bypass;
            m_csvConfig           = clockInfo.CsvConfigProp;

            UpdateDisplay();

            base.PutModelDataInEditor();
        }

        protected override void PutEditorDataInModel()
        {
            CyMxS40ClockInfoWCO clockInfo = (CyMxS40ClockInfoWCO)Model.GetClockInfoQueryByID(SignalId);

            // The current fields and the header's enabled state are written in a single
            // ConfigureWCO call. Edits made in the dialog reach the model only here.
            Model.ConfigureWCO(m_accuracyData, m_bypass, m_csvConfig, ClockEnabled);

            base.PutEditorDataInModel();
        }

        #endregion

        void UpdateDisplay()
        {
            // The labels are built from the model's stored WCO info, not from the editor fields.
            CyMxS40ClockInfoWCO clockInfo = (CyMxS40ClockInfoWCO)Model.GetClockInfoQueryByID(SignalId);

            m_lblInfo0.Text = "Accuracy: " + GetAccuracyStr();
            m_lblInfo1.Text = "Port: " + (clockInfo.Bypass ? "Bypass (External sine wave)" : "Normal (Crystal)");
            // The CSV line is produced only when a supervisor exists. Otherwise m_lblInfo2 was
            // already hidden in Initialize. For example, with loss detection on and a loss action
            // other than NONE, the text is "CSV: " plus the supervisor string, a space and the
            // action string. With detection off it reads "CSV: Disabled".
            if (m_csvPresent)
            {
                string config = "CSV: ";
                if (clockInfo.CsvConfigProp.LossDetectionEnabled)
                {
                    config += CyMxS40ClockCSV.GetString(clockInfo.CsvConfigProp.Supervisor);

                    if (clockInfo.CsvConfigProp.LossAction != CyMxS40ClockCSV.FaultAction.NONE)
                    {
                        config += " " + CyMxS40ClockCSV.GetString(clockInfo.CsvConfigProp.LossAction, false);
                    }
                }
                else
                {
                    config += "Disabled";
                }

                m_lblInfo2.Text = config;
            }
        }

        void m_btnConfigure_Click(object sender, EventArgs e)
        {
            // Stays null when there is no supervisor, and that null is what the dialog receives.
            Dictionary<CyComboItem<CyMxS40ClockCSV.WcoSupervisor>, bool> supervisorOptions = null;
            if (m_csvPresent)
            {
                supervisorOptions = new Dictionary<CyComboItem<CyMxS40ClockCSV.WcoSupervisor>, bool>();
                // Offers each supervisor clock that is enabled in the model, plus the currently
                // selected one even if it is disabled, so the existing choice stays visible. The
                // bool value records whether that clock is enabled. A supervisor whose clock is
                // unknown to the model (null info) counts as disabled.
                foreach (CyMxS40ClockCSV.WcoSupervisor supervisorId in CyMxS40ClockCSV.WCOSupervisorIDMap.Keys)
                {
                    string clockId = CyMxS40ClockCSV.WCOSupervisorIDMap[supervisorId];
                    ICyClockInfoQuery info = Model.GetClockInfoQueryByID(clockId);
                    bool clockIsEnabled = info != null && info.Enabled;
                    if (clockIsEnabled || m_csvConfig.Supervisor == supervisorId)
                    {
                        supervisorOptions.Add(new CyComboItem<CyMxS40ClockCSV.WcoSupervisor>(supervisorId, CyMxS40ClockCSV.GetString(supervisorId)), clockIsEnabled);
                    }
                }
            }

            // The dialog is seeded with the current field values. The using block disposes it
            // after ShowDialog returns.
            using (CyWCOConfigDialog dialog = new CyWCOConfigDialog(m_accuracyData, m_bypass, m_csvConfig, supervisorOptions))
            {
                DialogResult ret = dialog.ShowDialog(this);
                // Only OK copies the dialog's results back and signals a change. Cancel leaves
                // every field as it was.
                if (ret == DialogResult.OK)
                {
                    m_accuracyData = dialog.AccuracyData;
                    m_bypass = dialog.Bypass;
                    m_csvConfig = dialog.CsvConfig;

                    OnEditorDataChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The event is unhooked first, then the designer components are disposed, and finally the
        /// base control.
        /// </summary>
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

        #region Component Designer generated code

        /// <summary>
        /// Holds designer components and stays null unless the designer adds any. Dispose checks
        /// for that.
        /// </summary>
        private IContainer components = null;
        private Label m_lblInfo0;
        private Label m_lblInfo1;
        private Label m_lblInfo2;
        private Button m_btnConfigure;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblInfo0 = new System.Windows.Forms.Label();
            this.m_lblInfo1 = new System.Windows.Forms.Label();
            this.m_lblInfo2 = new System.Windows.Forms.Label();
            this.m_btnConfigure = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lblInfo0
            // 
            this.m_lblInfo0.AutoSize = true;
            this.m_lblInfo0.BackColor = System.Drawing.Color.Transparent;
            this.m_lblInfo0.ForeColor = System.Drawing.Color.Black;
            this.m_lblInfo0.Location = new System.Drawing.Point(5, 33);
            this.m_lblInfo0.Name = "m_lblInfo0";
            this.m_lblInfo0.Size = new System.Drawing.Size(74, 17);
            this.m_lblInfo0.TabIndex = 2;
            this.m_lblInfo0.Text = "Accuracy: ";
            // 
            // m_lblInfo1
            // 
            this.m_lblInfo1.AutoSize = true;
            this.m_lblInfo1.BackColor = System.Drawing.Color.Transparent;
            this.m_lblInfo1.ForeColor = System.Drawing.Color.Black;
            this.m_lblInfo1.Location = new System.Drawing.Point(5, 50);
            this.m_lblInfo1.Name = "m_lblInfo1";
            this.m_lblInfo1.Size = new System.Drawing.Size(132, 17);
            this.m_lblInfo1.TabIndex = 3;
            this.m_lblInfo1.Text = "Port: Double-ended";
            // 
            // m_lblInfo2
            // 
            this.m_lblInfo2.AutoSize = true;
            this.m_lblInfo2.BackColor = System.Drawing.Color.Transparent;
            this.m_lblInfo2.ForeColor = System.Drawing.Color.Black;
            this.m_lblInfo2.Location = new System.Drawing.Point(5, 67);
            this.m_lblInfo2.Name = "m_lblInfo2";
            this.m_lblInfo2.Size = new System.Drawing.Size(110, 17);
            this.m_lblInfo2.TabIndex = 4;
            this.m_lblInfo2.Text = "CSV Src: ALTLF";
            // 
            // m_btnConfigure
            // 
            this.m_btnConfigure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnConfigure.Location = new System.Drawing.Point(145, 88);
            this.m_btnConfigure.Name = "m_btnConfigure";
            this.m_btnConfigure.Size = new System.Drawing.Size(30, 23);
            this.m_btnConfigure.TabIndex = 6;
            this.m_btnConfigure.Text = "...";
            this.m_btnConfigure.UseVisualStyleBackColor = true;
            this.m_btnConfigure.Click += new System.EventHandler(this.m_btnConfigure_Click);
            // 
            // CyMxS40WcoControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_btnConfigure);
            this.Controls.Add(this.m_lblInfo2);
            this.Controls.Add(this.m_lblInfo1);
            this.Controls.Add(this.m_lblInfo0);
            this.Name = "CyMxS40WcoControl";
            this.Size = new System.Drawing.Size(185, 118);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

    /// <summary>
    /// ECO
    /// </summary>
    class CyMxS40EcoControl : CyClkSourceControl<CyMxS40ClockModel>
    {
        /// <summary>
        /// Editor-side copies of the ECO settings. They are filled from the model, replaced by the
        /// configure dialog, and passed together to Model.ConfigureECO. m_c0 is carried through but
        /// is not shown in any label.
        /// </summary>
        CyFrequency m_frequency;
        CyAccuracyData m_accuracyData;
        int m_cload;
        int m_c0;
        int m_esr;
        int m_driveLevel;

        public CyMxS40EcoControl()
        {
            InitializeComponent();
        }

        void PreformDispose()
        {
            m_btnConfigure.Click -= new EventHandler(m_btnConfigure_Click);
        }

        #region BaseSource Members

        public override string SignalId
        {
            get { return "E7D3001A-7972-446E-BD84-625E3AAB61E9"; }
        }

        /// <summary>
        /// See base
        /// </summary>
        public override string SignalName
        {
            get 
            {
                // Returns a placeholder when there is no model or the clock ID is unknown, so the
                // header can still draw before Initialize.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                {
                    return "?ECO?";
                }

                return Model.GetClockDisplayName(SignalId);
            }
        }

        protected override string Title
        {
            get { return GetTitleWithFreq(); }
        }

        public override bool Disablable
        {
            get { return true; }
        }

        public override Color EnabledColor
        {
            // force Enabled color to CadetBlue
            get { return Color.CadetBlue; }
        }

        protected override void PutModelDataInEditor()
        {
            // Copies each ECO value into the fields. UpdateDisplay then shows them, and
            // base.PutModelDataInEditor runs last.
            var clockInfo = Model.GetClockInfo<CyMxS40ClockInfoECO>("E7D3001A-7972-446E-BD84-625E3AAB61E9");

            m_frequency   = clockInfo.DesiredFrequency;
            m_cload       = clockInfo.Cload;
            m_c0          = clockInfo.C0;
            m_esr         = clockInfo.Esr;
            m_driveLevel  = clockInfo.DriveLevel;
            m_accuracyData = new CyAccuracyData(clockInfo.PlusAccuracyPercent, clockInfo.MinusAccuracyPercent, clockInfo.AccuracyDisplayUnit);
            ClockEnabled  = clockInfo.Enabled;
            
            UpdateDisplay();

            base.PutModelDataInEditor();
        }

        protected override void PutEditorDataInModel()
        {
            // Writes every field plus the header's enabled state back to the model in a single
            // call.
            Model.ConfigureECO(m_frequency, m_accuracyData, m_cload, m_c0, m_esr, m_driveLevel, ClockEnabled);

            base.PutEditorDataInModel();
        }

        /// <summary>
        /// Labels are rebuilt from the fields before the base raises the change. So a value
        /// accepted in the dialog shows at once, even before it reaches the model.
        /// </summary>
        protected override void OnEditorDataChanged(EventArgs e)
        {
            UpdateDisplay();

            base.OnEditorDataChanged(e);
        }

        #endregion

        void UpdateDisplay()
        {
            m_lblInfo0.Text = "Accuracy: " + GetAccuracyStr();
            // Formats straight from the integer fields. For example, a drive level of 100 gives
            // "Drive level: 100 μW".
            m_lblInfo1.Text = "Drive level: " + m_driveLevel + " μW";
            m_lblInfo2.Text = "ESR: " + m_esr + " ohm";
            m_lblInfo3.Text = "Load cap:" + m_cload + " pF";
        }

        void m_btnConfigure_Click(object sender, EventArgs e)
        {
            // Init must be called before ShowDialog so the dialog opens with the current values.
            // On OK all six values are taken from the dialog and the change is raised. Cancel
            // changes nothing.
            using (CyECOConfigDialog dialog = new CyECOConfigDialog())
            {
                dialog.Init(m_frequency, m_accuracyData, m_driveLevel, m_esr, m_cload, m_c0);
                DialogResult ret = dialog.ShowDialog(this);
                if (ret == DialogResult.OK)
                {
                    m_frequency = dialog.DesiredFreq;
                    m_accuracyData = dialog.AccuracyData;
                    m_driveLevel = dialog.DriveLevel;
                    m_esr = dialog.ESR;
                    m_cload = dialog.CLoad;
                    m_c0 = dialog.C0;

                    OnEditorDataChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The Click handler is detached first, then components, then the base control.
        /// </summary>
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

        #region Component Designer generated code

        private IContainer components = null;
        private Label m_lblInfo0;
        private Label m_lblInfo1;
        private Label m_lblInfo2;
        private Label m_lblInfo3;
        private Button m_btnConfigure;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblInfo0 = new System.Windows.Forms.Label();
            this.m_lblInfo1 = new System.Windows.Forms.Label();
            this.m_lblInfo2 = new System.Windows.Forms.Label();
            this.m_lblInfo3 = new System.Windows.Forms.Label();
            this.m_btnConfigure = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lblInfo0
            // 
            this.m_lblInfo0.AutoSize = true;
            this.m_lblInfo0.BackColor = System.Drawing.Color.Transparent;
            this.m_lblInfo0.ForeColor = System.Drawing.Color.Black;
            this.m_lblInfo0.Location = new System.Drawing.Point(5, 33);
            this.m_lblInfo0.Name = "m_lblInfo0";
            this.m_lblInfo0.Size = new System.Drawing.Size(102, 17);
            this.m_lblInfo0.TabIndex = 3;
            this.m_lblInfo0.Text = "Accuracy: +1%";
            // 
            // m_lblInfo1
            // 
            this.m_lblInfo1.AutoSize = true;
            this.m_lblInfo1.BackColor = System.Drawing.Color.Transparent;
            this.m_lblInfo1.ForeColor = System.Drawing.Color.Black;
            this.m_lblInfo1.Location = new System.Drawing.Point(5, 50);
            this.m_lblInfo1.Name = "m_lblInfo1";
            this.m_lblInfo1.Size = new System.Drawing.Size(111, 17);
            this.m_lblInfo1.TabIndex = 4;
            this.m_lblInfo1.Text = "Load cap: 18 pF";
            // 
            // m_lblInfo2
            // 
            this.m_lblInfo2.AutoSize = true;
            this.m_lblInfo2.BackColor = System.Drawing.Color.Transparent;
            this.m_lblInfo2.ForeColor = System.Drawing.Color.Black;
            this.m_lblInfo2.Location = new System.Drawing.Point(5, 67);
            this.m_lblInfo2.Name = "m_lblInfo2";
            this.m_lblInfo2.Size = new System.Drawing.Size(91, 17);
            this.m_lblInfo2.TabIndex = 5;
            this.m_lblInfo2.Text = "ESR: 50 ohm";
            // 
            // m_lblInfo3
            // 
            this.m_lblInfo3.AutoSize = true;
            this.m_lblInfo3.BackColor = System.Drawing.Color.Transparent;
            this.m_lblInfo3.ForeColor = System.Drawing.Color.Black;
            this.m_lblInfo3.Location = new System.Drawing.Point(5, 84);
            this.m_lblInfo3.Name = "m_lblInfo3";
            this.m_lblInfo3.Size = new System.Drawing.Size(147, 17);
            this.m_lblInfo3.TabIndex = 6;
            this.m_lblInfo3.Text = "Max Amplitude: 22 mV";
            // 
            // m_btnConfigure
            // 
            this.m_btnConfigure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnConfigure.Location = new System.Drawing.Point(145, 105);
            this.m_btnConfigure.Name = "m_btnConfigure";
            this.m_btnConfigure.Size = new System.Drawing.Size(30, 23);
            this.m_btnConfigure.TabIndex = 7;
            this.m_btnConfigure.Text = "...";
            this.m_btnConfigure.UseVisualStyleBackColor = true;
            this.m_btnConfigure.Click += new System.EventHandler(this.m_btnConfigure_Click);
            // 
            // CyMxS40EcoControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_btnConfigure);
            this.Controls.Add(this.m_lblInfo3);
            this.Controls.Add(this.m_lblInfo2);
            this.Controls.Add(this.m_lblInfo1);
            this.Controls.Add(this.m_lblInfo0);
            this.Name = "CyMxS40EcoControl";
            this.Size = new System.Drawing.Size(185, 135);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

    /// <summary>
    /// EXTCLK
    /// </summary>
    class CyMxS40ExtClkControl : CyHobtoExtClkControl<CyMxS40ClockModel>
    {
        /// <summary>
        /// Supplies only what differs for this device's external clock. The editing itself comes
        /// from the generic base class.
        /// </summary>
        protected override string DisabledText
        {
            get { return cyfitlib.SysClkEditorDisabedText; }
        }

        public override string SignalId
        {
            get { return "82BF9508-65AC-4E3C-A121-369F517EB9A1"; }
        }

        /// <summary>
        /// Forwards the base class's edited external-clock values unchanged to the model's
        /// ConfigureEXTCLK.
        /// </summary>
        protected override void ConfigureEXTCLK(CyFrequency freq, int portNumber, int portOffset, CyAccuracyData accuracy, bool enabled)
        {
            Model.ConfigureEXTCLK(freq, portNumber, portOffset, accuracy, enabled);
        }

        /// <summary>
        /// Each property read fetches the clock info from the model again, so it always reflects
        /// the model's current state rather than a cached copy.
        /// </summary>
        protected override int PortNumber
        {
            get
            {
                return Model.GetClockInfo<CyMxS40ClockInfoEXTCLK>("82BF9508-65AC-4E3C-A121-369F517EB9A1").PortNumber;
            }
        }

        protected override int PortOffset
        {
            get
            {
                return Model.GetClockInfo<CyMxS40ClockInfoEXTCLK>("82BF9508-65AC-4E3C-A121-369F517EB9A1").PortOffset;
            }
        }

        protected override CyUnit AccuracyDisplayUnit
        {
            get 
            { 
                return Model.GetClockInfo<CyMxS40ClockInfoEXTCLK>("82BF9508-65AC-4E3C-A121-369F517EB9A1").AccuracyDisplayUnit; 
            }
        }
    }

    /// <summary>
    /// AltClk
    /// </summary>
    abstract class CyAltClkControl : CyClkSourceControl<CyMxS40ClockModel>
    {
        /// <summary>
        /// Layout constants in pixels. Generated rows start at CTRL_TOP. Labels sit at
        /// PADDING_HORIZONTAL, value controls start at VALUE_CTRL_LEFT, and they stop PADDING_RIGHT
        /// short of the panel's right edge.
        /// </summary>
        const int PADDING_HORIZONTAL = 5;
        const int PADDING_VERTICAL = 4;
        const int PADDING_RIGHT = 8;

        const int CTRL_TOP = 32;
        const int VALUE_CTRL_LEFT = 125;

        /// <summary>
        /// Placeholder header text, replaced in Initialize with the model's display name and the
        /// source name.
        /// </summary>
        string m_displayName = "?AltClk?";
        /// <summary>
        /// Set once from the constructor argument. Each concrete subclass picks which alternate
        /// clock it edits by passing this ID.
        /// </summary>
        readonly string SIGNAL_ID;

        /// <summary>
        /// SIGNAL_ID is stored before InitializeComponent so that SignalId is valid from
        /// construction onward.
        /// </summary>
        public CyAltClkControl(string signalId)
        {
            SIGNAL_ID = signalId;
            InitializeComponent();
        }

        void PreformDispose()
        {
        }

        /// <summary>
        /// See base
        /// </summary>
        public override string SignalName
        {
            get { return m_displayName; }
        }

        public override string SignalId
        {
            get { return SIGNAL_ID; }
        }

        public override bool Disablable
        {
            get { return true; }
        }

        protected override string DisabledText
        {
            get { return "Click header to enable"; }
        }

        public override Color EnabledColor
        {
            // Fixed RGB header color that applies when the clock is enabled.
            get { return Color.FromArgb(0x99, 0x7A, 0x36); }
        }

        /// <summary>
        /// Each subclass implements this to write into the model. parameterValues maps a parameter
        /// index to a boxed value: decimal for a range, the selected string for a choice, bool for
        /// an option, and double percents for the two accuracy indices. accuracyData is null when
        /// no accuracy control was created.
        /// </summary>
        protected abstract void ConfigureModel(bool enabled, Dictionary<int, object> parameterValues, CyAccuracyData accuracyData);

        /// <summary>
        /// Builds the child controls once, from the model clone's parameter list, before
        /// base.Initialize. Calling it a second time would add a second set of controls.
        /// </summary>
        public override void Initialize(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            var clockInfo = modelClone.GetClockInfo<CyMxS40ClockInfoAltClk>(SIGNAL_ID);
            m_displayName = modelClone.GetClockDisplayName(SignalId) + ": " + clockInfo.AltClockInfo.SourceName;

            // Running vertical cursor. Each CreateProperty helper places its row at top and then
            // advances it by the row's height plus PADDING_VERTICAL.
            int top = CTRL_TOP;

            var frequencyParam = clockInfo.AltClockInfo.Parameters[clockInfo.AltClockInfo.ParamIdxFrequency];
            // A frequency with no editable type gets a read-only label showing its default text.
            // The editable types OPTION, CHOICE and RANGE get an input control in the loop below
            // instead.
            if (frequencyParam.ParameterType != CyMxS40ClockInfoAltClk.CyAltClockInfo.ParamType.OPTION &&
                frequencyParam.ParameterType != CyMxS40ClockInfoAltClk.CyAltClockInfo.ParamType.CHOICE &&
                frequencyParam.ParameterType != CyMxS40ClockInfoAltClk.CyAltClockInfo.ParamType.RANGE)
            {
                // no control for frequency, treat as read-only 
                CreatePropertyLabel("Frequency", frequencyParam.DefaultValueStr, ref top);
            }

            // Walks the parameters in list order, so rows appear in the order the model gives
            // them. Each created control's Tag is its parameter index, and that index is how
            // values are matched later.
            for (int paramIdx = 0; paramIdx < clockInfo.AltClockInfo.Parameters.Count; ++paramIdx)
            {
                CyMxS40ClockInfoAltClk.CyAltClockInfo.CyParameter param = clockInfo.AltClockInfo.Parameters[paramIdx];

                // The minus-accuracy index is skipped so that only one accuracy control is made.
                // It is created at the plus-accuracy position and carries both values.
                if (paramIdx == clockInfo.AltClockInfo.ParamIdxAccuracyMinus)
                {
                    // PlusMinusAccuracy control will draw both plus and minus accuracy values
                    continue;
                }

                if (paramIdx == clockInfo.AltClockInfo.ParamIdxAccuracyPlus)
                {
                    CreatePropertyAccuracy(ref top);
                    continue;
                }

                switch (param.ParameterType)
                {
                    // HIDDEN and DISPLAY parameters get no control and no Tag. As a result they
                    // never appear in PutEditorDataInModel's dictionary.
                    case CyMxS40ClockInfoAltClk.CyAltClockInfo.ParamType.HIDDEN:
                        // do not create Control if not configurable from UI
                        continue;

                    case CyMxS40ClockInfoAltClk.CyAltClockInfo.ParamType.DISPLAY:
                        // we don't create control for read-only/description values
                        continue;

                    case CyMxS40ClockInfoAltClk.CyAltClockInfo.ParamType.OPTION:
                        CreatePropertyOption(param.Name, param.DefaultValueBool, paramIdx, ref top);
                        break;

                    case CyMxS40ClockInfoAltClk.CyAltClockInfo.ParamType.CHOICE:
                        CreatePropertyChoice(param.Name, param.DefaultValueStr, param.Options, paramIdx, ref top);
                        break;

                    case CyMxS40ClockInfoAltClk.CyAltClockInfo.ParamType.RANGE:
                        CreatePropertyRange(param.Name, param.DefaultValueRange, param.MinValue, param.MaxValue, paramIdx, ref top);
                        break;

                    default:
                        continue;
                }

            }

            // The panel is sized to fit the generated rows. For example, one checkbox row alone
            // gives 32 plus its height plus 4, then plus 4 more.
            Height = top + PADDING_VERTICAL;

            base.Initialize(modelClone, dwrMgr);
        }

        /// <summary>
        /// Gathers values only from child controls that carry an int Tag, plus the accuracy
        /// control. Title and value labels have no Tag and are skipped. Dictionary.Add throws if
        /// two controls report the same index.
        /// </summary>
        protected override void PutEditorDataInModel()
        {
            Dictionary<int, object> parameterValues = new Dictionary<int, object>();
            CyAccuracyData accuracyData = null;
            foreach (Control ctrl in Controls)
            {
                CyAccuracyControl accuracyCtrl;
                if ((accuracyCtrl = ctrl as CyAccuracyControl) != null)
                {
                    // The accuracy control fills both accuracy indices from one control.
                    CyMxS40ClockInfoAltClk clockInfo = Model.GetClockInfo<CyMxS40ClockInfoAltClk>(SIGNAL_ID);
                    parameterValues.Add(clockInfo.AltClockInfo.ParamIdxAccuracyPlus, accuracyCtrl.PlusAccuracyAsPercent);
                    parameterValues.Add(clockInfo.AltClockInfo.ParamIdxAccuracyMinus, accuracyCtrl.MinusAccuracyAsPercent);
                    accuracyData = accuracyCtrl.Data;
                }
                else if (ctrl.Tag != null)
                {
                    NumericUpDown numCtrl;
                    ComboBox cboCtrl;
                    CheckBox checkCtrl;
                    if ((numCtrl = ctrl as NumericUpDown) != null)
                    {
                        parameterValues.Add((int)ctrl.Tag, numCtrl.Value);
                    }
                    else if ((cboCtrl = ctrl as ComboBox) != null)
                    {
                        parameterValues.Add((int)ctrl.Tag, cboCtrl.SelectedItem);
                    }
                    else if ((checkCtrl = ctrl as CheckBox) != null)
                    {
                        parameterValues.Add((int)ctrl.Tag, checkCtrl.Checked);
                    }
                }
            }

            ConfigureModel(ClockEnabled, parameterValues, accuracyData);
            base.PutEditorDataInModel();
        }

        /// <summary>
        /// Reverses PutEditorDataInModel. It reads each tagged control's value from the model as a
        /// string and parses it to the control's type. A string that cannot be parsed makes Parse
        /// throw. Setting these values can also fire the change handlers below.
        /// </summary>
        protected override void PutModelDataInEditor()
        {
            Dictionary<int, object> parameterValues = new Dictionary<int, object>();
            var clockInfo = Model.GetClockInfo<CyMxS40ClockInfoAltClk>(SIGNAL_ID);

            foreach (Control ctrl in Controls)
            {
                CyAccuracyControl accuracyCtrl;
                if ((accuracyCtrl = ctrl as CyAccuracyControl) != null)
                {
                    accuracyCtrl.PlusAccuracyAsPercent = Double.Parse(clockInfo.GetParameterValue(clockInfo.AltClockInfo.ParamIdxAccuracyPlus, false));
                    accuracyCtrl.MinusAccuracyAsPercent = Double.Parse(clockInfo.GetParameterValue(clockInfo.AltClockInfo.ParamIdxAccuracyMinus, false));
                    accuracyCtrl.AccuracyUnit = clockInfo.AccuracyUnit;

                }
                else if (ctrl.Tag != null)
                {
                    NumericUpDown numCtrl;
                    ComboBox cboCtrl;
                    CheckBox checkCtrl;
                    if ((numCtrl = ctrl as NumericUpDown) != null)
                    {
                        decimal value = Decimal.Parse(clockInfo.GetParameterValue((int)ctrl.Tag, false));
                        // NumericUpDown throws if Value is set outside Minimum to Maximum, so the
                        // range is widened to take a stored value. For example, with Maximum 100
                        // and a stored 120, Maximum becomes 120 first.
                        if (value  > numCtrl.Maximum)
                        {
                            numCtrl.Maximum = value;
                        }
                        else if (value < numCtrl.Minimum)
                        {
                            numCtrl.Minimum = value;
                        }

                        numCtrl.Value = value;
                    }
                    else if ((cboCtrl = ctrl as ComboBox) != null)
                    {
                        string value = clockInfo.GetParameterValue((int)ctrl.Tag, false);
                        // A drop-down list cannot select an item it does not contain. So a stored
                        // value missing from the options is added first; otherwise the selection
                        // would not change.
                        if (!cboCtrl.Items.Contains(value))
                        {
                            cboCtrl.Items.Add(value);
                        }

                        cboCtrl.SelectedItem = value;
                    }
                    else if ((checkCtrl = ctrl as CheckBox) != null)
                    {
                        checkCtrl.Checked = bool.Parse(clockInfo.GetParameterValue((int)ctrl.Tag, false));
                    }
                }

            }

            base.PutModelDataInEditor();
        }

        /// <summary>
        /// Adds a checkbox row whose Tag is the parameter index. Any toggle raises
        /// OnEditorDataChanged.
        /// </summary>
        private void CreatePropertyOption(string title, bool value, int paramIdx, ref int posY)
        {
            CheckBox ctrlNum_Value = new CheckBox()
            {
                Tag = paramIdx,
                Text = title,
                Checked = (bool)value,
                BackColor = System.Drawing.Color.Transparent,
                Left = PADDING_HORIZONTAL,
                Top = posY,
            };
            ctrlNum_Value.CheckedChanged += check_CheckedChanged;
            Controls.Add(ctrlNum_Value);

            posY += ctrlNum_Value.Height + PADDING_VERTICAL;
        }

        /// <summary>
        /// Adds a label plus a drop-down row. Only each tuple's Item2 is listed, and that displayed
        /// string is what SelectedItem returns later. The title is set 3 pixels lower to line up
        /// with the combo text.
        /// </summary>
        private void CreatePropertyChoice(string title, string value, ICollection<Tuple<string, string>> values, int paramIdx, ref int posY)
        {
            Label ctrlPropTitle = new Label()
            {
                Text = title + ":",
                BackColor = System.Drawing.Color.Transparent,
                AutoSize = true,
                Left = PADDING_HORIZONTAL,
                Top = posY + 3,
            };

            ComboBox ctrlValue = new ComboBox()
            {
                Tag = paramIdx,
                Left = VALUE_CTRL_LEFT,
                DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList,
                Width = (Width - PADDING_RIGHT) - VALUE_CTRL_LEFT,
                Top = posY,
            };

            foreach (Tuple<string, string> item in values)
            {
                ctrlValue.Items.Add(item.Item2);
            }
            // If the default string is not among the listed options, nothing is selected at this
            // point.
            ctrlValue.SelectedItem = value;
            ctrlValue.SelectedIndexChanged += cboValue_SelectedIndexChanged;

            Controls.Add(ctrlPropTitle);
            Controls.Add(ctrlValue);

            posY += ctrlValue.Height + PADDING_VERTICAL;
        }

        /// <summary>
        /// Adds a label plus a numeric row. Minimum and Maximum are set in the initializer before
        /// Value, so the default is checked against the final range.
        /// </summary>
        private void CreatePropertyRange(string title, decimal value, decimal min, decimal max, int paramIdx, ref int posY)
        {
            Label ctrlPropTitle = new Label()
            {
                Text = title + ":",
                BackColor = System.Drawing.Color.Transparent,
                AutoSize = true,
                Left = PADDING_HORIZONTAL,
                Top = posY + 2,
            };

            NumericUpDown ctrlNum_Value = new NumericUpDown()
            { 
                Tag = paramIdx,
                Left = VALUE_CTRL_LEFT,
                Width = (Width - PADDING_RIGHT) - VALUE_CTRL_LEFT,
                Top = posY,
                Minimum = min,
                Maximum = max,
                DecimalPlaces = (int)Math.Max(BitConverter.GetBytes(Decimal.GetBits(value)[3])[2],
                                    Math.Max(BitConverter.GetBytes(Decimal.GetBits(min)[3])[2],
                                        BitConverter.GetBytes(Decimal.GetBits(max)[3])[2])),
                Value = value,
            };

            ctrlNum_Value.ValueChanged += numValue_ValueChanged;
            Controls.Add(ctrlPropTitle);
            Controls.Add(ctrlNum_Value);

            posY += ctrlNum_Value.Height + PADDING_VERTICAL;
        }

        /// <summary>
        /// Adds a read-only pair of labels. The value label starts where the auto-sized title ends,
        /// is right-aligned to PADDING_RIGHT short of the edge, and matches the title's height.
        /// </summary>
        private void CreatePropertyLabel(string title, string value, ref int posY)
        {
            Label ctrlPropTitle = new Label()
            {
                Text = title + ":",
                BackColor = System.Drawing.Color.Transparent,
                AutoSize = true,
                Left = PADDING_HORIZONTAL,
                Top = posY,
            };
            Controls.Add(ctrlPropTitle);

            Label ctrlValue = new Label()
            {
                Text = value,
                TextAlign = System.Drawing.ContentAlignment.TopRight,
                BackColor = System.Drawing.Color.Transparent,
                AutoSize = false,
                Top = ctrlPropTitle.Top,
                Left = ctrlPropTitle.Right,
                Width = (Width - ctrlPropTitle.Right) - PADDING_RIGHT,
                Height = ctrlPropTitle.Height,
            };
            Controls.Add(ctrlValue);

            posY += ctrlValue.Height + PADDING_VERTICAL;
        }

        /// <summary>
        /// Adds the accuracy control 3 pixels above the cursor and 10 pixels narrower than the
        /// panel. It is anchored left and right so it stretches with the panel, and its 54-pixel
        /// height advances the cursor by 58. The zero values and the PPM unit are overwritten by
        /// PutModelDataInEditor.
        /// </summary>
        private void CreatePropertyAccuracy(ref int posY)
        {
            CyAccuracyControl ctrlAccuracy = new CyAccuracyControl()
            {
                Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right,
                BackColor = System.Drawing.Color.Transparent,
                ForeColor = System.Drawing.Color.Black,
                Margin = new System.Windows.Forms.Padding(2),
                Location = new Point(2, posY - 3),
                Size = new System.Drawing.Size(Width - 10, 54),
                TabIndex = 6,

                AccuracyUnit = CyUnit.PPM,
                ConvertValueOnUnitChange = true,
                MinusAccuracyAsPercent = 0.0,
                PlusAccuracyAsPercent = 0.0,
                UseSingleValueForPlusMinusPPM = true,
            };

            ctrlAccuracy.AccuracyChanged += accuracyControl_AccuracyChanged;

            Controls.Add(ctrlAccuracy);
            posY += ctrlAccuracy.Height + PADDING_VERTICAL;
        }

        #region Children events
        /// <summary>
        /// Every generated control forwards its change event here, so any edit marks the editor
        /// data as changed.
        /// </summary>
        void numValue_ValueChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        void check_CheckedChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        void cboValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        void accuracyControl_AccuracyChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// PreformDispose has nothing to detach here. Generated child controls are part of Controls
        /// and are disposed with the base control.
        /// </summary>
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

        #region Component Designer generated code

        private IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CyAltClkControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "CyAltClkControl";
            this.Size = new System.Drawing.Size(185, 60);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
