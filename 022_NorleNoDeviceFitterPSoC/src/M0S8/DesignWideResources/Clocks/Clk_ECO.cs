/*
 * Editor controls for the ECO clock source. One abstract base is shared by three device-specific
 * variants. The variants differ in which clock-info type they read, which dialog they open and
 * which model configure call they make. Loading runs the derived PutModelDataInEditor first, which
 * fills Frequency and the variant's own fields. It then runs the base version, which reads
 * accuracy and enable state from the model and calls UpdateDisplay to fill the four labels. The
 * Configure button opens a modal dialog seeded with the editor's values; only on OK are the
 * results copied back and OnEditorDataChanged raised, and PutEditorDataInModel later writes
 * everything back through a variant-specific Model call.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using NorleNo.Common.Base;
    using NorleNo.Device.FitLib.DesignWideResources.Clocks;

    /// <summary>
    /// This is a base for ECO clock source controls where the ECO uses GUI and everything
    /// works the same.
    /// </summary>
    internal abstract class CyEcoControl : CyClkSourceControl<CyM0S8ClockModel>
    {
        private IContainer components;
        private Label m_lblFreq;
        private Label m_lblInfo1;
        private Label m_lblInfo2;
        private Label m_lblInfo3;
        private Button m_btnConfigure;

        /// <summary>
        /// Undivided source frequency. Each variant must set it before calling the base load,
        /// because the base load ends in UpdateDisplay, which reads it.
        /// </summary>
        protected CyFrequency Frequency { get; set; }
        /// <summary>
        /// Plus and minus accuracy percentages. The base load reads them from the model, and the
        /// Ble and Srss dialogs can replace them. They set the spread of the range on the frequency
        /// label.
        /// </summary>
        protected CyAccuracyData AccuracyData { get; set; }

        /// <summary>
        /// Each variant builds its three info lines here and passes them, with its divider if it
        /// has one, to the protected UpdateDisplay overload below.
        /// </summary>
        protected abstract void UpdateDisplay();
        /// <summary>
        /// Wired to the Configure button in InitializeComponent and unhooked in PreformDispose;
        /// each variant opens its own dialog.
        /// </summary>
        protected abstract void m_btnConfigure_Click(object sender, System.EventArgs e);
        protected override string DisabledText { get { return cyp3fit.ECO_DisabledText; } }
        /// <summary>
        /// Key for this clock in the model. The same literal is passed to GetClockInfo in every
        /// load and Configure handler in this file, so they must change together.
        /// </summary>
        override public string SignalId { get { return "AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171"; } }

        override public string SignalName
        {
            get
            {
                // A missing model or an ID the model does not know yields the placeholder text
                // instead of a model lookup.
                if (Model == null)
                    return "?ECO?";
                if (!Model.IsKnownClockID(SignalId))
                    return "?ECO?";

                return Model.GetClockDisplayName(SignalId);
            }
        }

        override public bool Disablable { get { return true; } }
        override public Color EnabledColor { get { return Color.CadetBlue; } }

        protected override void PutModelDataInEditor()
        {
            // Accuracy and enable state come from the common ECO info. By this point the variant
            // has already filled Frequency and its own fields, so the UpdateDisplay call below
            // sees complete data.
            var eco = Model.GetClockInfo<CyM0S8ClockInfoECO>("AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171");
            AccuracyData = new CyAccuracyData(eco.PlusAccuracyPercent, eco.MinusAccuracyPercent, eco.AccuracyDisplayUnit);
            ClockEnabled = eco.Enabled;
            UpdateDisplay();

            // The framework's own load runs last, after the labels are already filled.
            base.PutModelDataInEditor();
        }

        public CyEcoControl()
        {
            InitializeComponent();
        }

        private void PreformDispose()
        {
            // Undoes the Click subscription made in InitializeComponent, so the button no longer
            // calls into this control after disposal.
            m_btnConfigure.Click -= m_btnConfigure_Click;
        }

        protected void UpdateDisplay(string line1, string line2, string line3, uint divider = 1)
        {
            // The period is multiplied by the divider to show the divided output. For example, a
            // 24 MHz source with divider 2 has its period doubled, which reads as 12 MHz. The
            // range then spreads that by the minus and plus accuracy percentages.
            var freq = new CyClkRange(Frequency.ToPeriodfs() * divider, AccuracyData.MinusAccuracyPercent, AccuracyData.PlusAccuracyPercent);
            
            m_lblFreq.Text = "Freq: " + freq.ToStringSimple();
            m_lblInfo1.Text = line1;
            m_lblInfo2.Text = line2;
            m_lblInfo3.Text = line3;

        }

        protected override void OnEditorDataChanged(System.EventArgs e)
        {
            // Labels are refreshed before the base notification, so anything reacting to it sees
            // them already matching the new editor values.
            UpdateDisplay();
            base.OnEditorDataChanged(e);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handler removal happens only on the managed-dispose path, alongside the
                // components cleanup.
                PreformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblFreq = new System.Windows.Forms.Label();
            this.m_lblInfo1 = new System.Windows.Forms.Label();
            this.m_lblInfo2 = new System.Windows.Forms.Label();
            this.m_lblInfo3 = new System.Windows.Forms.Label();
            this.m_btnConfigure = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lblFreq
            // 
            this.m_lblFreq.AutoSize = true;
            this.m_lblFreq.BackColor = System.Drawing.Color.Transparent;
            this.m_lblFreq.ForeColor = System.Drawing.Color.Black;
            this.m_lblFreq.Location = new System.Drawing.Point(5, 33);
            this.m_lblFreq.Name = "m_lblFreq";
            this.m_lblFreq.Size = new System.Drawing.Size(83, 17);
            this.m_lblFreq.TabIndex = 2;
            this.m_lblFreq.Text = "Freq (MHz):";
            // 
            // m_lblInfo1
            // 
            this.m_lblInfo1.AutoSize = true;
            this.m_lblInfo1.BackColor = System.Drawing.Color.Transparent;
            this.m_lblInfo1.ForeColor = System.Drawing.Color.Black;
            this.m_lblInfo1.Location = new System.Drawing.Point(5, 50);
            this.m_lblInfo1.Name = "m_lblInfo1";
            this.m_lblInfo1.Size = new System.Drawing.Size(78, 17);
            this.m_lblInfo1.TabIndex = 3;
            this.m_lblInfo1.Text = "Info 1:";
            // 
            // m_lblInfo2
            // 
            this.m_lblInfo2.AutoSize = true;
            this.m_lblInfo2.BackColor = System.Drawing.Color.Transparent;
            this.m_lblInfo2.ForeColor = System.Drawing.Color.Black;
            this.m_lblInfo2.Location = new System.Drawing.Point(5, 67);
            this.m_lblInfo2.Name = "m_lblInfo2";
            this.m_lblInfo2.Size = new System.Drawing.Size(40, 17);
            this.m_lblInfo2.TabIndex = 4;
            this.m_lblInfo2.Text = "Info 2:";
            // 
            // m_lblInfo3
            // 
            this.m_lblInfo3.AutoSize = true;
            this.m_lblInfo3.BackColor = System.Drawing.Color.Transparent;
            this.m_lblInfo3.ForeColor = System.Drawing.Color.Black;
            this.m_lblInfo3.Location = new System.Drawing.Point(5, 84);
            this.m_lblInfo3.Name = "m_lblInfo3";
            this.m_lblInfo3.Size = new System.Drawing.Size(71, 17);
            this.m_lblInfo3.TabIndex = 5;
            this.m_lblInfo3.Text = "Info 3:";
            // 
            // m_btnConfigure
            // 
            this.m_btnConfigure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnConfigure.Location = new System.Drawing.Point(95, 100);
            this.m_btnConfigure.Name = "m_btnConfigure";
            this.m_btnConfigure.Size = new System.Drawing.Size(77, 25);
            this.m_btnConfigure.TabIndex = 6;
            this.m_btnConfigure.Text = "Configure";
            this.m_btnConfigure.UseVisualStyleBackColor = true;
            this.m_btnConfigure.Click += new System.EventHandler(this.m_btnConfigure_Click);
            // 
            // CyEcoControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_btnConfigure);
            this.Controls.Add(this.m_lblInfo3);
            this.Controls.Add(this.m_lblInfo2);
            this.Controls.Add(this.m_lblInfo1);
            this.Controls.Add(this.m_lblFreq);
            this.Name = "CyEcoControl";
            this.Size = new System.Drawing.Size(180, 135);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

    // ECO clock source for BLE device
    internal class CyEcoBleControl : CyEcoControl
    {
        /// <summary>
        /// Divider and the two capacitance trims live only in the editor until PutEditorDataInModel
        /// writes them back.
        /// </summary>
        private uint Divider { get; set; }
        private uint CapacitanceTrimIn { get; set; }
        private uint CapacitanceTrimOut { get; set; }

        protected override void PutModelDataInEditor()
        {
            var eco = Model.GetClockInfo<CyM0S8ClockInfoBleECO>("AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171");

            // The model's undivided MHz value becomes Frequency. The divider is kept separately
            // and applied only for display and on write-back.
            Frequency = new CyFrequency(eco.UndividedFrequencyMhz, (byte)CyFrequency.Units.MHZ);
            Divider = eco.Divider;
            CapacitanceTrimIn = eco.CapacitanceTrimIn;
            CapacitanceTrimOut = eco.CapacitanceTrimOut;

            base.PutModelDataInEditor();
        }

        protected override void UpdateDisplay()
        {
            // Both trims go through ff2pf before display; the third info line is left blank.
            UpdateDisplay("Cap trim in: " + CyCapTrimDialogBle2.ff2pf(CapacitanceTrimIn) + " pF",
                            "Cap trim out: " + CyCapTrimDialogBle2.ff2pf(CapacitanceTrimOut) + " pF",
                            "",
                            Divider);
        }

        protected override void PutEditorDataInModel()
        {
            // The cast to uint drops any fractional part of FreqValue; for example, 24.5 would be
            // written as 24.
            Model.ConfigureBleECO((uint)Frequency.FreqValue,
                                Divider,
                                AccuracyData,
                                CapacitanceTrimIn,
                                CapacitanceTrimOut,
                                ClockEnabled);
            base.PutEditorDataInModel();
        }

        protected override void m_btnConfigure_Click(object sender, System.EventArgs e)
        {
            var bleSmart2ECO = Model.GetClockInfo<CyM0S8ClockInfoBleECO>("AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171");
            // The constructor gets the model's legal dividers and its stored divider, while Init
            // below gets the editor's current values. These can differ if an earlier edit has not
            // yet been saved to the model.
            using (var dialog = new CyCapTrimDialog(bleSmart2ECO.LegalDividers, 24u, bleSmart2ECO.Divider))
            {
                dialog.Init(Frequency, Divider, AccuracyData, CapacitanceTrimIn, CapacitanceTrimOut);
                // On Cancel nothing is copied, so the editor values and labels stay as they were.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Frequency = new CyFrequency(dialog.Frequency, (byte)CyFrequency.Units.MHZ);
                    Divider = dialog.Divider;
                    AccuracyData = dialog.AccuracyData;
                    CapacitanceTrimIn = dialog.CapacitanceTrimIn;
                    CapacitanceTrimOut = dialog.CapacitanceTrimOut;

                    // Raising this refreshes the labels through the override above and then
                    // notifies the framework.
                    OnEditorDataChanged(System.EventArgs.Empty);
                }
            }
        }
    }

    // ECO clock source for BLE2 device
    internal class CyEcoBle2Control : CyEcoControl
    {
        private uint Divider { get; set; }
        /// <summary>
        /// A single capacitance trim, unlike the Ble variant's in and out pair.
        /// </summary>
        private uint CapacitanceTrim { get; set; }

        protected override void PutModelDataInEditor()
        {
            var bleSmart2ECO = Model.GetClockInfo<CyM0S8ClockInfoBle2ECO>("AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171");

            Frequency = new CyFrequency(bleSmart2ECO.UndividedFrequencyMhz, (byte)CyFrequency.Units.MHZ);
            CapacitanceTrim = bleSmart2ECO.CapacitanceTrim;
            Divider = bleSmart2ECO.Divider;

            base.PutModelDataInEditor();
        }

        protected override void UpdateDisplay()
        {
            // Only the first info line is used; Divider is passed so the frequency label shows the
            // divided value.
            UpdateDisplay("Cap trim: " + CyCapTrimDialogBle2.ff2pf(CapacitanceTrim) + " pF", "", "", Divider);
        }

        protected override void PutEditorDataInModel()
        {
            // Accuracy is not part of this call, and the Ble2 dialog does not return accuracy
            // either.
            Model.ConfigureBle2ECO((uint)Frequency.FreqValue,
                                Divider,
                                CapacitanceTrim,
                                ClockEnabled);
            base.PutEditorDataInModel();
        }

        protected override void m_btnConfigure_Click(object sender, System.EventArgs e)
        {
            var bleSmart2ECO = Model.GetClockInfo<CyM0S8ClockInfoBle2ECO>("AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171");
            // Legal frequencies and dividers, plus the model's stored frequency and divider, go to
            // the constructor; Init then seeds the editor's current values.
            using (var dialog = new CyCapTrimDialogBle2(bleSmart2ECO.LegalFrequencies, bleSmart2ECO.LegalDividers, bleSmart2ECO.UndividedFrequencyMhz, bleSmart2ECO.Divider))
            {
                dialog.Init(Frequency, Divider, CapacitanceTrim);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Frequency = new CyFrequency(dialog.Frequency, (byte)CyFrequency.Units.MHZ);
                    Divider = dialog.Divider;
                    CapacitanceTrim = dialog.CapacitanceTrim;

                    OnEditorDataChanged(System.EventArgs.Empty);
                }
            }
        }
    }

    // ECO clock source for Srss-enabled devices
    internal class CyEcoSrssControl : CyEcoControl
    {
        /// <summary>
        /// Crystal parameters, shown on the info lines with μW, ohm and pF units.
        /// </summary>
        private int DriveLevel { get; set; }
        private int ESR { get; set; }
        private int CLoad { get; set; }

        protected override void PutModelDataInEditor()
        {
            var eco = Model.GetClockInfo<CyM0S8ClockInfoSrssECO>("AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171");

            // Frequency is taken from the model as is, with no MHz conversion and no divider.
            Frequency = eco.DesiredFrequency;
            DriveLevel = eco.DriveLevel;
            ESR = eco.ESR;
            CLoad = eco.LoadCapacitance;

            base.PutModelDataInEditor();
        }

        protected override void UpdateDisplay()
        {
            // No divider is passed, so the default of 1 leaves the frequency on the label
            // unchanged.
            UpdateDisplay("Drive level: " + DriveLevel + " μW",
                            "ESR: " + ESR + " ohm",
                            "Load cap:" + CLoad + " pF");
        }

        protected override void PutEditorDataInModel()
        {
            Model.ConfigureSrssECO(Frequency,
                                AccuracyData,
                                DriveLevel,
                                ESR,
                                CLoad,
                                ClockEnabled);
            base.PutEditorDataInModel();
        }

        protected override void m_btnConfigure_Click(object sender, System.EventArgs e)
        {
            using (var dialog = new CyECOConfigDialog())
            {
                dialog.Init(Frequency, AccuracyData, DriveLevel, ESR, CLoad, 0);
                var result = dialog.ShowDialog(this);

                if (result == DialogResult.OK)
                {
                    // All five values are copied back only when the dialog returns OK.
                    Frequency = dialog.DesiredFreq;
                    AccuracyData = dialog.AccuracyData;
                    DriveLevel = dialog.DriveLevel;
                    ESR = dialog.ESR;
                    CLoad = dialog.CLoad;

                    OnEditorDataChanged(System.EventArgs.Empty);
                }
            }
        }
    }
}
