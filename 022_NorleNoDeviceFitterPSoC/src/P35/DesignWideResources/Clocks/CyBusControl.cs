/*
 * Edits the bus clock through one frequency divider child control and moves its settings to and
 * from the clock model. PutModelDataInEditor loads either the model's divider or its desired
 * frequency into the child and sets the two mode flags as opposites. PutEditorDataInModel reads
 * the flag and calls the matching ConfigureBusClk overload. Both methods hand off to the base
 * class only after their own work.
 */
namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    using NorleNo.Device.FitLib.DesignWideResources.Clocks;
    using NorleNo.Common.Base;
    using System.Drawing;


    internal partial class CyBusControl : CyClkSourceControl<CyP35ClockModel>
    {
        public CyBusControl()
        {
            this.InitializeComponent();

            // Must follow InitializeComponent, which leaves ParentClock null.
            m_freqDividerControl.ParentClock = this;
        }

        /// <summary>
        /// Called from Dispose only when disposing is true, before the components container and the
        /// base are disposed.
        /// </summary>
        private void PerformDispose()
        {
            m_freqDividerControl.Dispose();
        }

        #region CyFreqDividerControl hackage

        private bool UseDesiredFrequency
        {
            get { return m_freqDividerControl.UseDesiredFrequency; }
            set { m_freqDividerControl.UseDesiredFrequency = value; }
        }

        private CyFrequency DesiredFrequency
        {
            get { return m_freqDividerControl.DesiredFrequency; }
            set { m_freqDividerControl.DesiredFrequency = value; }
        }

        private bool UseDivider
        {
            get { return m_freqDividerControl.UseDivider; }
            set { m_freqDividerControl.UseDivider = value; }
        }

        private uint Divider
        {
            get { return m_freqDividerControl.Divider; }
            set { m_freqDividerControl.Divider = value; }
        }

        #endregion

        #region CyClkSourceControl overrides
        public override string SignalId
        {
            get { return "75C2148C-3656-4d8a-846D-0CAE99AB6FF7"; }
        }

        public override string SignalName
        {
            get
            {
                // Falls back to a placeholder name when no model is attached or the model does not
                // know this clock's ID.
                if (Model == null || !Model.IsKnownClockID(this.SignalId))
                    return "?BUS?";
                else
                    return Model.GetClockDisplayName(SignalId);
            }
        }

        public override bool Disablable
        {
            get { return false; }
        }

        public override Color EnabledColor
        {
            get { return Color.FromArgb(255, 213, 87); }
        }

        protected override string Title
        {
            get { return "Bus Clock"; }
        }

        /// <summary>
        /// This method handles putting the data contained within the slider frequency editor into the
        /// model
        /// </summary>
        protected override void PutEditorDataInModel()
        {
            if (this.UseDesiredFrequency)
            {
                // Only one of the two settings reaches the model, chosen by the mode flag; the
                // other value held by the child control is not sent.
                Model.ConfigureBusClk(DesiredFrequency.FreqValue, DesiredFrequency.Unit);
            }
            else
            {
                Model.ConfigureBusClk(Divider);
            }
            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            if (Model.BusUsingDivider)
            {
                uint busDivider = Model.GetClockDivider(this.SignalId);
                this.Divider = busDivider;
            }
            else
            {
                CyFrequency desiredFreq = Model.GetClockDesiredFreq(SignalId);
                this.DesiredFrequency = desiredFreq;
            }

            // Only the value for the active mode was loaded above, and setting the flags as
            // complements keeps exactly one mode selected.
            this.UseDivider = Model.BusUsingDivider;
            this.UseDesiredFrequency = !this.UseDivider;

            base.PutModelDataInEditor();
        }
        #endregion
    }
}
