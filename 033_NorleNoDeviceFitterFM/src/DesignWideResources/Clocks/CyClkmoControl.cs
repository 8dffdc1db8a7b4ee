/*
 * Provides an editor panel for the CLKMO clock: its enabled state, desired frequency, ECO or
 * external source, and stabilization wait time. PutModelDataInEditor loads these from the model,
 * takes the frequency limits from the model's "CLKMO" range, and builds the wait-time list from
 * CLKMO and CLKHC timing. PutEditorDataInModel sends all the values back in a single
 * ConfigureCLKMO call. Each of the three inputs raises OnEditorDataChanged. Handlers are attached
 * in the constructor and detached in PreformDispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using System.Diagnostics.CodeAnalysis;



namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal partial class CyClkmoControl : CyClkSourceControl<CyFmClockModel>
    {
        /// <summary>
        /// Picks the largest unit whose value exceeds 1, with at most one decimal. For example,
        /// 0.0025 gives 2.5 ms; exactly 1 gives "1000 ms" because the test is strict; 0 gives "0
        /// ns".
        /// </summary>
        public static string ConvertToDisplayString(double seconds)
        {
            double sec = seconds;
            double ms = sec * 1e3;
            double us = ms * 1e3;
            double ns = us * 1e3;

            string s;
            if (sec > 1)
                s = sec.ToString("0.#") + " sec";
            else if (ms > 1)
                s = ms.ToString("0.#") + " ms";
            else if (us > 1)
                s = us.ToString("0.#") + " µs";
            else
                s = ns.ToString("0.#") + " ns";
            return s;
        }

        protected override string DisabledText
        {
            get { return "Click header to enable the CLKMO"; }
        }

        public override string SignalId
        {
            get { return "13C42818-71FB-46DD-ABBD-94319557B216"; }
        }

        public override string SignalName
        {
            get { return Model == null ? "?CLKMO?" : (Model.IsKnownClockID(this.SignalId) ? Model.GetClockDisplayName(this.SignalId) : "?CLKMO?"); }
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
            // Relies on a selected wait item, which PutModelDataInEditor always sets. Index 0 of
            // the type box is "ECO", so the third argument is true for ECO.
            var oscData = (CyStabilizationData<CyFMClockInfoCLKMO.CyOscStabilizationCycles>) m_waitTimeComboBox.SelectedItem;
            Model.ConfigureCLKMO(ClockEnabled, 
                m_freqControl.Frequency, 
                m_typeComboBox.SelectedIndex == 0, 
                oscData.Cycles, 
                oscData.SourceInternal);

            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            var clkmoInfo = Model.GetClockInfo<CyFMClockInfoCLKMO>("13C42818-71FB-46DD-ABBD-94319557B216");
            // The CLKHC record supplies the timing for the second entry of each wait-cycle value.
            var clkhcInfo = Model.GetClockInfo<CyFMClockInfoCLKHC>("28131A44-9F90-4B83-BD39-C2341EE94301");

            m_freqControl.Frequency = clkmoInfo.DesiredFrequency;

            var clkRange = Model.GetClockRange("CLKMO");
            m_freqControl.MinimumFreq = new CyFrequency(clkRange.Item1, 0);
            m_freqControl.MaximumFreq = new CyFrequency(clkRange.Item2, 0);

            // UseEco maps to "ECO" at index 0, otherwise to "External clock" at index 1.
            m_typeComboBox.SelectedIndex = clkmoInfo.UseEco ? 0 : 1;

            //build stab wait list
            var waitTimeList = new List<CyStabilizationData<CyFMClockInfoCLKMO.CyOscStabilizationCycles>>();
            CyStabilizationData<CyFMClockInfoCLKMO.CyOscStabilizationCycles> currentWaitSelction = null;
            // Adds two entries per enum value, one timed from CLKMO and one from CLKHC, so the
            // list holds twice the enum count. The current selection must match both the cycle
            // count and the source flag: false picks the CLKMO entry and true picks the CLKHC
            // entry.
            foreach (CyFMClockInfoCLKMO.CyOscStabilizationCycles s in Enum.GetValues(typeof (CyFMClockInfoCLKMO.CyOscStabilizationCycles)))
            {
                //timing is based on source
                //CLKMO is the source by default
                waitTimeList.Add(CyFMClockInfoCLKMO.Create(s, clkmoInfo));
                if (clkmoInfo.OscStabilizationWaitCycles == s && !clkmoInfo.OscStabilizationWaitTimeSourceInternal)
                    currentWaitSelction = waitTimeList[waitTimeList.Count - 1];

                //But there are 2 ranges
                waitTimeList.Add(CyFMClockInfoCLKMO.Create(s, clkhcInfo));
                if (clkmoInfo.OscStabilizationWaitCycles == s && clkmoInfo.OscStabilizationWaitTimeSourceInternal)
                    currentWaitSelction = waitTimeList[waitTimeList.Count - 1];
            }

            // The display order comes from the element type's own comparison, not the enum order.
            // The selection is tracked by reference, so sorting does not lose it.
            waitTimeList.Sort();

            m_waitTimeComboBox.Items.Clear();
            m_waitTimeComboBox.Items.AddRange(waitTimeList.ToArray());
            // Falls back to the first sorted item when no entry matches the model.
            m_waitTimeComboBox.SelectedItem = currentWaitSelction ?? m_waitTimeComboBox.Items[0];

            base.PutModelDataInEditor();
        }

        public CyClkmoControl()
        {
            InitializeComponent();

            // These are set before the handlers are attached, so they raise no change
            // notifications.
            m_freqControl.EnsureFreqInRange = false;
            m_freqControl.RequirePositive = true;

            m_freqControl.FrequencyChanged += new EventHandler(m_freqControl_FrequencyChanged);
            m_typeComboBox.SelectedIndexChanged += new EventHandler(m_typeComboBox_SelectedIndexChanged);
            m_waitTimeComboBox.SelectedIndexChanged += new EventHandler(m_waitTimeComboBox_SelectedIndexChanged);

            // Widens the drop-down by 30%; for example, the designer width of 177 gives 230 after
            // truncation.
            m_waitTimeComboBox.DropDownWidth = (int) (m_waitTimeComboBox.Width*1.3);
        }

        private void PreformDispose()
        {
            m_freqControl.FrequencyChanged -= new EventHandler(m_freqControl_FrequencyChanged);
            m_typeComboBox.SelectedIndexChanged -= new EventHandler(m_typeComboBox_SelectedIndexChanged);
            m_waitTimeComboBox.SelectedIndexChanged -= new EventHandler(m_waitTimeComboBox_SelectedIndexChanged);
        }

        /// <summary>
        /// All three input handlers only notify the base class. Values are read from the controls
        /// later, in PutEditorDataInModel.
        /// </summary>
        void m_typeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        void m_freqControl_FrequencyChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        void m_waitTimeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }
	}
}
