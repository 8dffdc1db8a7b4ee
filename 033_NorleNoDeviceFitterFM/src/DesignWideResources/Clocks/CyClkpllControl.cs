// Written from its callers (CyFMSysClksControl and the FM clock model's ConfigureCLKPLL): the PLL's panel. Its
// input is one of the clocks the system clocks panel offers (CLKHC, CLKMO); the PLL is either solved for the
// wanted frequency (K, M, N shown as solved) or set by hand (K, M, N entered and only checked); and its
// oscillation stabilization wait time, counted on its input clock.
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
    /// Lets the user edit the PLL clock in the FM clock model. PutModelDataInEditor fills the
    /// source list from the clocks gathered through AddPossibleInputClk, then the desired
    /// frequency, the manual flag, K, M, N and the wait-time list. PutEditorDataInModel writes them
    /// all back through Model.ConfigureCLKPLL before the base step. Every child control's change
    /// event raises OnEditorDataChanged, and toggling the manual box also swaps which inputs are
    /// editable. AddPossibleInputClk must be called before PutModelDataInEditor, since the source
    /// list is rebuilt only there, from the clocks gathered so far.
    /// </summary>
    internal class CyClkpllControl : CyClkSourceControl<CyFmClockModel>
    {
        /// <summary>
        /// Clocks offered as the PLL's input, in the order added; PutModelDataInEditor casts each
        /// to CyClkSourceControlBase, so an entry of any other type makes that method throw.
        /// </summary>
        private readonly List<ICyClkMuxInputControl> m_possibleInputClks = new List<ICyClkMuxInputControl>();
        private ComboBox m_srcComboBox;
        private CyFreqControl m_freqControl;
        private CheckBox m_manualCheckBox;
        private NumericUpDown m_kUpDown;
        private NumericUpDown m_mUpDown;
        private NumericUpDown m_nUpDown;
        private ComboBox m_waitTimeComboBox;

        public CyClkpllControl()
        {
            InitializeComponent();

            m_freqControl.EnsureFreqInRange = false;
            m_freqControl.RequirePositive = true;

            // All edits go to OnEditorDataChanged; the manual box has its own handler because it
            // also changes which inputs are enabled.
            m_srcComboBox.SelectedIndexChanged += OnChildChanged;
            m_freqControl.FrequencyChanged += OnChildChanged;
            m_manualCheckBox.CheckedChanged += OnManualChanged;
            m_kUpDown.ValueChanged += OnChildChanged;
            m_mUpDown.ValueChanged += OnChildChanged;
            m_nUpDown.ValueChanged += OnChildChanged;
            m_waitTimeComboBox.SelectedIndexChanged += OnChildChanged;
        }

        protected override string DisabledText
        {
            get { return "Click header to enable the PLL"; }
        }

        public override string SignalId
        {
            get { return CyFmClocks.ClockCLKPLL; }
        }

        public override string SignalName
        {
            // Falls back to the placeholder text when no model is attached yet or the model does
            // not know the PLL clock ID.
            get { return Model != null && Model.IsKnownClockID(SignalId) ? Model.GetClockDisplayName(SignalId) : "?CLKPLL?"; }
        }

        public override bool Disablable
        {
            get { return true; }
        }

        public override Color EnabledColor
        {
            get { return Color.CadetBlue; }
        }

        /// <summary>A clock the PLL may take as its input; each clock is offered once.</summary>
        public void AddPossibleInputClk(ICyClkMuxInputControl clk)
        {
            if (!m_possibleInputClks.Contains(clk))
            {
                m_possibleInputClks.Add(clk);
            }
        }

        private CyClkSourceControlBase InputClock
        {
            get
            {
                // Null when nothing is selected, e.g. after a load whose stored source ID matches
                // none of the offered clocks; PutEditorDataInModel then sends an empty ID and
                // name.
                var item = m_srcComboBox.SelectedItem as CyComboItem<CyClkSourceControlBase>;
                return item != null ? item.Item : null;
            }
        }

        protected override void PutEditorDataInModel()
        {
            CyClkSourceControlBase input = InputClock;
            // With no wait time selected, CYCLES_2_9 is sent rather than failing.
            var oscData = (CyStabilizationData<CyFMClockInfoCLKPLL.CyOscStabilizationCycles>)m_waitTimeComboBox.SelectedItem;
            Model.ConfigureCLKPLL(ClockEnabled,
                input != null ? input.SignalId : string.Empty,
                input != null ? input.SignalName : string.Empty,
                m_freqControl.Frequency,
                (int)m_kUpDown.Value, (int)m_nUpDown.Value, (int)m_mUpDown.Value,
                m_manualCheckBox.Checked,
                oscData != null ? oscData.Cycles : CyFMClockInfoCLKPLL.CyOscStabilizationCycles.CYCLES_2_9);

            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            var info = Model.GetClockInfo<CyFMClockInfoCLKPLL>(CyFmClocks.ClockCLKPLL);

            // The list is rebuilt on each load and Clear leaves no selection, so if no offered
            // clock's SignalId equals SrcClkID the box stays empty, and if several match, the last
            // one is selected.
            m_srcComboBox.Items.Clear();
            foreach (ICyClkMuxInputControl possibleSrc in m_possibleInputClks)
            {
                var srcClk = (CyClkSourceControlBase)possibleSrc;
                m_srcComboBox.Items.Add(new CyComboItem<CyClkSourceControlBase>(srcClk, srcClk.ToString()));
                if (srcClk.SignalId == info.SrcClkID)
                {
                    m_srcComboBox.SelectedIndex = m_srcComboBox.Items.Count - 1;
                }
            }

            m_freqControl.Frequency = info.DesiredFrequency;
            m_manualCheckBox.Checked = info.Manual;
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so
            // stored values are clamped: a K below MIN_K_M_N shows as MIN_K_M_N, and a K above
            // MAX_K shows as MAX_K.
            m_kUpDown.Value = Math.Max(m_kUpDown.Minimum, Math.Min(m_kUpDown.Maximum, info.K));
            m_mUpDown.Value = Math.Max(m_mUpDown.Minimum, Math.Min(m_mUpDown.Maximum, info.M));
            m_nUpDown.Value = Math.Max(m_nUpDown.Minimum, Math.Min(m_nUpDown.Maximum, info.N));
            // Called directly because setting Checked to its current value raises no
            // CheckedChanged, which would leave the enabled states as they were.
            UpdateManualEntry();

            // The wait time is counted on the PLL's input clock.
            ICyClockInfoQuery source = Model.GetClockInfoQueryByID(info.SrcClkID) ?? info;
            // When the model knows no clock with the input's ID, the PLL's own info is the
            // counting source; one entry is built per enum value, and current is the one matching
            // the stored cycle count.
            var waitTimeList = new List<CyStabilizationData<CyFMClockInfoCLKPLL.CyOscStabilizationCycles>>();
            CyStabilizationData<CyFMClockInfoCLKPLL.CyOscStabilizationCycles> current = null;
            foreach (CyFMClockInfoCLKPLL.CyOscStabilizationCycles s in Enum.GetValues(typeof(CyFMClockInfoCLKPLL.CyOscStabilizationCycles)))
            {
                var data = CyFMClockInfoCLKPLL.Create(s, source);
                waitTimeList.Add(data);
                if (info.OscStabilizationWaitCycles == s)
                {
                    current = data;
                }
            }
            m_waitTimeComboBox.Items.Clear();
            m_waitTimeComboBox.Items.AddRange(waitTimeList.ToArray());
            // With no match, the first enum value's entry is selected, so the box is not left
            // without a selection.
            m_waitTimeComboBox.SelectedItem = current ?? m_waitTimeComboBox.Items[0];

            base.PutModelDataInEditor();
        }

        /// <summary>K, M and N are entered only by hand; else they show what the solver chose.</summary>
        private void UpdateManualEntry()
        {
            m_kUpDown.Enabled = m_mUpDown.Enabled = m_nUpDown.Enabled = m_manualCheckBox.Checked;
            // In manual mode the desired frequency is locked, since K, M and N are set by hand
            // instead.
            m_freqControl.Enabled = !m_manualCheckBox.Checked;
        }

        private void OnManualChanged(object sender, EventArgs e)
        {
            UpdateManualEntry();
            // Switching manual mode is itself an edit, so it is reported like the other child
            // changes.
            OnEditorDataChanged(EventArgs.Empty);
        }

        private void OnChildChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_srcComboBox.SelectedIndexChanged -= OnChildChanged;
                m_freqControl.FrequencyChanged -= OnChildChanged;
                m_manualCheckBox.CheckedChanged -= OnManualChanged;
                m_kUpDown.ValueChanged -= OnChildChanged;
                m_mUpDown.ValueChanged -= OnChildChanged;
                m_nUpDown.ValueChanged -= OnChildChanged;
                m_waitTimeComboBox.SelectedIndexChanged -= OnChildChanged;
            }
            base.Dispose(disposing);
        }

        private static NumericUpDown CreateUpDown(int max, int x)
        {
            // Shared by the K, M and N boxes: all sit on the row at y 124 and take the solver's
            // lower bound, differing only in maximum and x.
            return new NumericUpDown
            {
                Minimum = CyPLLSolver.MIN_K_M_N,
                Maximum = max,
                Location = new Point(x, 124),
                Size = new Size(45, 24),
            };
        }

        private static Label CreateLabel(string text, int x, int y)
        {
            return new Label { AutoSize = true, BackColor = Color.Transparent, Location = new Point(x, y), Text = text };
        }

        /// <summary>
        /// Builds the fixed layout; the wait-time drop-down is 1.3 times the box width, 217 × 1.3 =
        /// 282.1, truncated to 282 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            m_srcComboBox = new ComboBox();
            m_freqControl = new CyFreqControl();
            m_manualCheckBox = new CheckBox();
            m_kUpDown = CreateUpDown(CyPLLSolver.MAX_K, 22);
            m_mUpDown = CreateUpDown(CyPLLSolver.MAX_M, 97);
            m_nUpDown = CreateUpDown(CyPLLSolver.MAX_N, 172);
            m_waitTimeComboBox = new ComboBox();
            SuspendLayout();

            m_srcComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_srcComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_srcComboBox.DropDownWidth = 200;
            m_srcComboBox.Location = new Point(70, 37);
            m_srcComboBox.Size = new Size(155, 24);

            m_freqControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_freqControl.BackColor = Color.Transparent;
            m_freqControl.ConvertWhenSwitchingUnits = false;
            m_freqControl.DisplayHzAsOption = false;
            m_freqControl.UserCanSetUnits = true;
            m_freqControl.Location = new Point(70, 67);
            m_freqControl.Size = new Size(155, 24);

            m_manualCheckBox.AutoSize = true;
            m_manualCheckBox.BackColor = Color.Transparent;
            m_manualCheckBox.Location = new Point(8, 97);
            m_manualCheckBox.Text = "Manual K, M, N";

            m_waitTimeComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_waitTimeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_waitTimeComboBox.Location = new Point(8, 176);
            m_waitTimeComboBox.Size = new Size(217, 24);
            m_waitTimeComboBox.DropDownWidth = (int)(m_waitTimeComboBox.Width * 1.3);

            Controls.AddRange(new Control[]
            {
                CreateLabel("Source:", 5, 40), m_srcComboBox, CreateLabel("Desired:", 5, 71), m_freqControl, m_manualCheckBox,
                CreateLabel("K:", 5, 126), m_kUpDown, CreateLabel("M:", 78, 126), m_mUpDown, CreateLabel("N:", 153, 126), m_nUpDown,
                CreateLabel("Stabilization wait time:", 5, 156), m_waitTimeComboBox,
            });
            Name = "CyClkpllControl";
            Size = new Size(239, 212);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
