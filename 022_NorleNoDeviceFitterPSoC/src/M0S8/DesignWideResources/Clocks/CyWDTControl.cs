/*
 * Abstract base for watchdog-timer clock editors: a mode combo plus read-only nominal frequency
 * and period labels, with each subclass adding the control that supplies ConfigValue.
 * Initialize(string, ...) stores the signal id, fills the mode combo from the clock info's
 * available modes, then hands over to the base Initialize. PutModelDataInEditor copies the model's
 * mode and actual period into the controls. PutEditorDataInModel sends the selected mode,
 * ClockEnabled and ConfigValue to Model.ConfigureWDT.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal abstract class CyWdtControl : CyClkSourceControl<CyM0S8ClockModel>
    {
        /// <summary>
        /// Backs SignalId; assigned only in Initialize(string, ...), so it is null until that call.
        /// </summary>
        private string m_signalId;

        private IContainer components;
        private Label m_lblMode;
        private ComboBox m_cboMode;
        private Label m_lblNomialFreq;
        private Label m_lblNomialFreqVal;
        private Label m_lblNominalPeriod;
        private Label m_lblNominalPeriodVal;

        #region Overriden properties

        public override string SignalId
        {
            get { return m_signalId; }
        }

        public override string SignalName
        {
            get
            {
                // Falls back to a placeholder name when no model is attached or the model does not
                // know the id.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                {
                    return "?WDT?";
                }
                
                return Model.GetClockDisplayName(SignalId);
            }
        }

        public override bool Disablable
        {
            get { return true; }
        }

        public override Color EnabledColor
        {
            get { return Color.FromArgb(153, 122, 54); }
        }

        #endregion

        #region Overriden methods

        protected override void PutEditorDataInModel()
        {
            // Needs a selected item; all items are CyComboItem<WDTMode>, added by Initialize or
            // PutModelDataInEditor.
            CyM0S8ClockInfoWDT.WDTMode wdtMode = ((CyComboItem<CyM0S8ClockInfoWDT.WDTMode>) m_cboMode.SelectedItem).Item;

            // Meaning depends on the subclass: the numeric divider in CyWdtControlFull, or the
            // selected period index in CyWdtControlLimited.
            uint divider = ConfigValue;

            Model.ConfigureWDT(SignalId, ClockEnabled, wdtMode, divider);

            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            CyM0S8ClockInfoWDT clockInfo = (CyM0S8ClockInfoWDT) Model.GetClockInfoQueryByID(SignalId);

            CyM0S8ClockInfoWDT.WDTMode selectedWDTMode = clockInfo.OperationMode;

            // ActualPeriod is in femtoseconds; both labels derive from it, the frequency through
            // CyFrequency.PeriodToFreq.
            m_lblNominalPeriodVal.Text = GetPeriodString(clockInfo.ActualPeriod);
            m_lblNomialFreqVal.Text = CyFrequency.PeriodToFreq(clockInfo.ActualPeriod).ToString();

            var isSelected = SelectComboItem(m_cboMode, selectedWDTMode);

            // A model mode missing from the available list is appended as a new item, and the
            // combo is enabled only if it now holds more than one item.
            if (!isSelected)
            {
                var item = new CyComboItem<CyM0S8ClockInfoWDT.WDTMode>(selectedWDTMode, GetOperatingModeString(selectedWDTMode));
                m_cboMode.Items.Add(item);
                m_cboMode.Enabled = m_cboMode.Items.Count > 1;
            }

            base.PutModelDataInEditor();
        }

        #endregion

        #region Constructors

        protected CyWdtControl()
        {
            InitializeComponent();
            // Mode changes raise OnEditorDataChanged through ValueChanged; PreformDispose removes
            // this handler.
            m_cboMode.SelectedIndexChanged += ValueChanged;
        }

        #endregion

        /// <summary>
        /// Passed to ConfigureWDT as the divider argument; each subclass derives it from its own
        /// control.
        /// </summary>
        protected abstract uint ConfigValue { get; }

        /// <summary>
        /// Called from Dispose when disposing; overrides unhook their own handlers and then call
        /// this base version.
        /// </summary>
        protected virtual void PreformDispose()
        {
            m_cboMode.SelectedIndexChanged -= ValueChanged;
        }

        protected void ValueChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The id is stored first because SignalId, the clock-info lookup and the mode list all
        /// depend on it; base Initialize runs last, with the combo already filled.
        /// </summary>
        public void Initialize(string guid, CyM0S8ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            m_signalId = guid;

            CyM0S8ClockInfoWDT clockInfo = (CyM0S8ClockInfoWDT) modelClone.GetClockInfoQueryByID(m_signalId);
            foreach (var wdtMode in clockInfo.AvailableOperatingModes)
            {
                var item = new CyComboItem<CyM0S8ClockInfoWDT.WDTMode>(wdtMode, GetOperatingModeString(wdtMode));
                m_cboMode.Items.Add(item);
            }

            // With zero or one available mode the combo is disabled, leaving nothing to choose.
            m_cboMode.Enabled = m_cboMode.Items.Count > 1;

            Initialize(modelClone, dwrMgr);
        }

        #region Helper methods for combo boxes

        /// <summary>
        /// Selects the first item whose Item equals itemToSelect and returns true; with no match it
        /// returns false and leaves the current selection as it was. Every item must be a
        /// CyComboItem&lt;T&gt;, since the foreach casts each one.
        /// </summary>
        private static bool SelectComboItem<T>(ComboBox cbo, T itemToSelect)
        {
            bool found = false;

            foreach (CyComboItem<T> cboItem in cbo.Items)
            {
                if (cboItem.Item.Equals(itemToSelect))
                {
                    cbo.SelectedItem = cboItem;
                    found = true;
                    break;
                }
            }

            return found;
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Modes without a case here are shown by their enum name.
        /// </summary>
        internal static string GetOperatingModeString(CyM0S8ClockInfoWDT.WDTMode mode)
        {
            switch (mode)
            {
                case CyM0S8ClockInfoWDT.WDTMode.FREE_RUNNING_TIMER:
                    return "Free Running Timer";
                case CyM0S8ClockInfoWDT.WDTMode.PERIODIC_TIMER:
                    return "Periodic Timer";
                case CyM0S8ClockInfoWDT.WDTMode.WATCHDOG:
                    return "Watchdog";
                case CyM0S8ClockInfoWDT.WDTMode.WATCHDOG_WITH_ISR:
                    return "Watchdog (w/ Interrupt)";
            }

            return mode.ToString();
        }

        /// <summary>
        /// Formats a femtosecond period in the largest unit that fits, using decimal.Round
        /// (banker's rounding). From one second up, it splits the period into hours, minutes and
        /// seconds. For 3.7254e18 fs (3725.4 s) that gives 1 h, then 125.4 s gives 2 m, then 5.4 s
        /// is rounded to 0 places because hours or minutes are present: "1 h 2 m 5 s". Below one
        /// second, 1.5e12 fs gives "1.5 ms".
        /// </summary>
        protected internal static string GetPeriodString(double periodFs)
        {
            // Femtoseconds in period
            const double femtoSecondsPerSecond = 1000 * 1000 * 1000.0 * 1000 * 1000; // 1000 Trillion
            const double femtoSecondsPerMSecond = 1000 * 1000 * 1000.0 * 1000;
            const double femtoSecondsPerNSecond = 1000 * 1000.0 * 1000.0;

            if (periodFs >= femtoSecondsPerSecond)
            {
                int hours = (int) (periodFs / (femtoSecondsPerSecond*3600));
                periodFs = periodFs % (femtoSecondsPerSecond*3600);
                int mins = (int) (periodFs / (femtoSecondsPerSecond*60));
                periodFs = periodFs % (femtoSecondsPerSecond*60);

                decimal seconds = decimal.Round((decimal) (periodFs/femtoSecondsPerSecond),
                                                (hours + mins) > 0 ? 0 : 1);

                var builder = new StringBuilder();

                if (hours > 0)
                {
                    builder.Append(hours.ToString());
                    builder.Append(" h ");
                }

                if (mins > 0)
                {
                    builder.Append(mins.ToString());
                    builder.Append(" m ");
                }

                builder.Append(seconds.ToString());
                builder.Append(" s");

                return builder.ToString();

            }

            if (periodFs >= femtoSecondsPerMSecond)
            {
                return decimal.Round((decimal) (periodFs/femtoSecondsPerMSecond), 1) + " ms";
            }

            // 1e9 fs is one microsecond, hence the µs suffix; likewise 1e6 fs below is one
            // nanosecond.
            if (periodFs >= femtoSecondsPerNSecond)
            {
                return decimal.Round((decimal) (periodFs/femtoSecondsPerNSecond), 1) + " µs"; //micro
            }

            const double femtoSecondsPerMicroSecond = 1000 * 1000.0;
            if (periodFs >= femtoSecondsPerMicroSecond)
            {
                return decimal.Round((decimal)(periodFs / femtoSecondsPerMicroSecond), 1) + " ns"; //nano
            }

            const double femtoSecondsPerPicoSecond = 1000.0; // 1000;
            if (periodFs >= femtoSecondsPerPicoSecond)
            {
                return decimal.Round((decimal) (periodFs/femtoSecondsPerPicoSecond), 1) + " ps";
            }

            // Under 1000 fs the raw value is printed, for example "250 fs".
            return decimal.Round((decimal) periodFs, 1) + " fs";
        }

        #endregion

        #region Dispose

        /// <summary>
        /// PreformDispose runs only when disposing, before the designer components and the base
        /// control are released.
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

        #endregion

        #region Component layout

        /// <summary>
        /// The layout leaves the row from y 59 to 83 free; both subclasses put their divider or
        /// period control there, between the mode row and the nominal value rows.
        /// </summary>
        private void InitializeComponent()
        {
            m_lblMode = new Label();
            m_cboMode = new ComboBox();
            m_lblNomialFreq = new Label();
            m_lblNomialFreqVal = new Label();
            m_lblNominalPeriod = new Label();
            m_lblNominalPeriodVal = new Label();
            SuspendLayout();

            m_lblMode.AutoSize = true;
            m_lblMode.BackColor = Color.Transparent;
            m_lblMode.ForeColor = Color.Black;
            m_lblMode.Location = new Point(5, 34);
            m_lblMode.Name = "m_lblMode";
            m_lblMode.Size = new Size(70, 17);
            m_lblMode.TabIndex = 4;
            m_lblMode.Text = "Mode:";

            m_cboMode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_cboMode.FormattingEnabled = true;
            m_cboMode.Location = new Point(55, 31);
            m_cboMode.Name = "m_cboMode";
            m_cboMode.Size = new Size(115, 24);
            m_cboMode.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cboMode.DropDownWidth = 150;
            m_cboMode.TabIndex = 3;

            m_lblNomialFreq.AutoSize = true;
            m_lblNomialFreq.BackColor = Color.Transparent;
            m_lblNomialFreq.ForeColor = Color.Black;
            m_lblNomialFreq.Location = new Point(5, 89);
            m_lblNomialFreq.Name = "m_lblNomialFreq";
            m_lblNomialFreq.Size = new Size(70, 17);
            m_lblNomialFreq.TabIndex = 4;
            m_lblNomialFreq.Text = "Nominal Freq:";

            m_lblNomialFreqVal.AutoSize = true;
            m_lblNomialFreqVal.BackColor = Color.Transparent;
            m_lblNomialFreqVal.ForeColor = Color.Black;
            m_lblNomialFreqVal.Location = new Point(115, 89);
            m_lblNomialFreqVal.Name = "m_lblNomialFreqVal";
            m_lblNomialFreqVal.Size = new Size(55, 17);
            m_lblNomialFreqVal.TabIndex = 5;
            m_lblNomialFreqVal.Text = "value";

            m_lblNominalPeriod.AutoSize = true;
            m_lblNominalPeriod.BackColor = Color.Transparent;
            m_lblNominalPeriod.ForeColor = Color.Black;
            m_lblNominalPeriod.Location = new Point(5, 107);
            m_lblNominalPeriod.Name = "m_lblNominalPeriod";
            m_lblNominalPeriod.Size = new Size(70, 17);
            m_lblNominalPeriod.TabIndex = 4;
            m_lblNominalPeriod.Text = "Nominal Period:";

            m_lblNominalPeriodVal.AutoSize = true;
            m_lblNominalPeriodVal.BackColor = Color.Transparent;
            m_lblNominalPeriodVal.ForeColor = Color.Black;
            m_lblNominalPeriodVal.Location = new Point(115, 107);
            m_lblNominalPeriodVal.Name = "m_lblNominalPeriodVal";
            m_lblNominalPeriodVal.Size = new Size(55, 17);
            m_lblNominalPeriodVal.TabIndex = 5;
            m_lblNominalPeriodVal.Text = "value";

            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(m_lblMode);
            Controls.Add(m_cboMode);
            Controls.Add(m_lblNomialFreq);
            Controls.Add(m_lblNomialFreqVal);
            Controls.Add(m_lblNominalPeriod);
            Controls.Add(m_lblNominalPeriodVal);
            Name = "CyLFCLKControl";
            Size = new Size(181, 130);
            ResumeLayout(false);
        }

        #endregion
    }
}
