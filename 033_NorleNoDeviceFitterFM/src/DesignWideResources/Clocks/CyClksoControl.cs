// Written from its callers (CyFMSysClksControl and the FM clock model's ConfigureCLKSO): the sub clock's panel,
// laid out like the main clock's (CyClkmoControl): its source (crystal or external clock), its frequency and its
// oscillation stabilization wait time, counted on the sub clock or on the low-speed CR (CLKLC).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    /// <summary>
    /// Lets the user edit the sub clock in the FM clock model. PutModelDataInEditor loads its
    /// frequency, the model's allowed CLKSO range, the WCO or external-clock choice, and a
    /// wait-time list built from both the sub clock and CLKLC. PutEditorDataInModel writes these
    /// back through Model.ConfigureCLKSO before the base step, and each child control's change
    /// raises OnEditorDataChanged.
    /// </summary>
    internal class CyClksoControl : CyClkSourceControl<CyFmClockModel>
    {
        private CyFreqControl m_freqControl;
        private ComboBox m_typeComboBox;
        private ComboBox m_waitTimeComboBox;

        public CyClksoControl()
        {
            InitializeComponent();

            m_freqControl.EnsureFreqInRange = false;
            m_freqControl.RequirePositive = true;

            m_freqControl.FrequencyChanged += OnChildChanged;
            m_typeComboBox.SelectedIndexChanged += OnChildChanged;
            m_waitTimeComboBox.SelectedIndexChanged += OnChildChanged;
            // Set after InitializeComponent has fixed the width: 177 × 1.3 = 230.1, truncated to
            // 230 pixels.
            m_waitTimeComboBox.DropDownWidth = (int)(m_waitTimeComboBox.Width * 1.3);
        }

        protected override string DisabledText
        {
            get { return "Click header to enable the CLKSO"; }
        }

        public override string SignalId
        {
            get { return CyFmClocks.ClockCLKSO; }
        }

        public override string SignalName
        {
            // Falls back to the placeholder text when no model is attached or the model does not
            // know the CLKSO ID.
            get { return Model != null && Model.IsKnownClockID(SignalId) ? Model.GetClockDisplayName(SignalId) : "?CLKSO?"; }
        }

        public override bool Disablable
        {
            get { return true; }
        }

        public override Color EnabledColor
        {
            get { return Color.CadetBlue; }
        }

        protected override void PutEditorDataInModel()
        {
            // Needs a selected wait time, which PutModelDataInEditor leaves on load; that entry
            // supplies both the cycle count and which of the two sources it counts on. Index 0 is
            // the WCO entry.
            var oscData = (CyStabilizationData<CyFMClockInfoCLKSO.CyOscStabilizationCycles>)m_waitTimeComboBox.SelectedItem;
            Model.ConfigureCLKSO(ClockEnabled, m_freqControl.Frequency, m_typeComboBox.SelectedIndex == 0,
                oscData.Cycles, oscData.SourceInternal);

            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            var clksoInfo = Model.GetClockInfo<CyFMClockInfoCLKSO>(CyFmClocks.ClockCLKSO);
            var clklcInfo = Model.GetClockInfo<CyFMClockInfoCLKLC>(CyFmClocks.ClockCLKLC);

            m_freqControl.Frequency = clksoInfo.DesiredFrequency;
            // The model's CLKSO range bounds the frequency box: Item1 becomes the minimum and
            // Item2 the maximum.
            var clkRange = Model.GetClockRange("CLKSO");
            m_freqControl.MinimumFreq = new CyFrequency(clkRange.Item1, 0);
            m_freqControl.MaximumFreq = new CyFrequency(clkRange.Item2, 0);

            // Index 0 is the WCO entry added in InitializeComponent, so the item order there must
            // stay in step with this line and with the index 0 test when saving.
            m_typeComboBox.SelectedIndex = clksoInfo.UseWco ? 0 : 1;

            // Each cycle count is offered twice: counted on the sub clock and on the low-speed CR.
            var waitTimeList = new List<CyStabilizationData<CyFMClockInfoCLKSO.CyOscStabilizationCycles>>();
            CyStabilizationData<CyFMClockInfoCLKSO.CyOscStabilizationCycles> current = null;
            foreach (CyFMClockInfoCLKSO.CyOscStabilizationCycles s in Enum.GetValues(typeof(CyFMClockInfoCLKSO.CyOscStabilizationCycles)))
            {
                // A match needs both the cycle count and the source, since each count appears once
                // per source.
                foreach (ICyClockInfoQuery source in new ICyClockInfoQuery[] { clksoInfo, clklcInfo })
                {
                    var data = CyFMClockInfoCLKSO.Create(s, source);
                    waitTimeList.Add(data);
                    if (clksoInfo.OscStabilizationWaitCycles == s && clksoInfo.OscStabilizationWaitTimeSourceInternal == data.SourceInternal)
                    {
                        current = data;
                    }
                }
            }
            // Sort uses the entries' own comparison, so the order shown need not follow the enum;
            // current still refers to its entry, so the selection survives sorting.
            waitTimeList.Sort();

            m_waitTimeComboBox.Items.Clear();
            m_waitTimeComboBox.Items.AddRange(waitTimeList.ToArray());
            // With no match, the first entry after sorting is selected.
            m_waitTimeComboBox.SelectedItem = current ?? m_waitTimeComboBox.Items[0];

            base.PutModelDataInEditor();
        }

        private void OnChildChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_freqControl.FrequencyChanged -= OnChildChanged;
                m_typeComboBox.SelectedIndexChanged -= OnChildChanged;
                m_waitTimeComboBox.SelectedIndexChanged -= OnChildChanged;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_freqControl = new CyFreqControl();
            m_typeComboBox = new ComboBox();
            m_waitTimeComboBox = new ComboBox();
            var sourceLabel = new Label { AutoSize = true, BackColor = Color.Transparent, Location = new Point(5, 40), Text = "Source:" };
            var freqLabel = new Label { AutoSize = true, BackColor = Color.Transparent, Location = new Point(5, 71), Text = "Freq:" };
            var waitLabel = new Label { AutoSize = true, BackColor = Color.Transparent, Location = new Point(5, 94), Text = "Stabilization wait time:" };
            SuspendLayout();

            m_typeComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_typeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_typeComboBox.Items.AddRange(new object[] { "WCO", "External clock" });
            m_typeComboBox.Location = new Point(70, 37);
            m_typeComboBox.Size = new Size(115, 24);

            m_freqControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_freqControl.BackColor = Color.Transparent;
            m_freqControl.ConvertWhenSwitchingUnits = false;
            m_freqControl.DisplayHzAsOption = false;
            m_freqControl.UserCanSetUnits = true;
            m_freqControl.Location = new Point(70, 67);
            m_freqControl.Size = new Size(115, 24);

            m_waitTimeComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_waitTimeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_waitTimeComboBox.Location = new Point(8, 114);
            m_waitTimeComboBox.Size = new Size(177, 24);

            Controls.AddRange(new Control[] { sourceLabel, m_typeComboBox, freqLabel, m_freqControl, waitLabel, m_waitTimeComboBox });
            Name = "CyClksoControl";
            Size = new Size(199, 148);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
