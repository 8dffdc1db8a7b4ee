/*
 * Edits one divided CPU clock. A spinner holds an integer divider, bounded by the limits each
 * subclass passes in. A label shows the model's actual frequency together with an accuracy string.
 * PutModelDataInEditor reads the divider from the model, and each subclass writes it back in its
 * own PutEditorDataInModel. Every spinner change raises OnEditorDataChanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal abstract partial class CyMxS40CpuClkControl : CyClkSourceControl<CyMxS40ClockModel>
    {
        /// <summary>
        /// Set by the subclass. Used as the key for every model lookup of name, divider and
        /// frequency.
        /// </summary>
        private readonly string SIGNAL_ID;

        private CyMxS40CpuClkControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The fast, peri and slow subclasses all pass 1 and 256 as the bounds.
        /// </summary>
        protected CyMxS40CpuClkControl(string signalId, uint minDivider, uint maxDivider)
            : this()
        {
            SIGNAL_ID = signalId;
            m_freqNumericUpDown.Minimum = (decimal)minDivider;
            m_freqNumericUpDown.Maximum = (decimal)maxDivider;
            // Attached after the bounds are set, so clamping done while setting them raises no
            // editor change.
            m_freqNumericUpDown.ValueChanged += new EventHandler(m_freqNumericUpDown_ValueChanged);
        }

        void PreformDispose()
        {
            m_freqNumericUpDown.ValueChanged -= new EventHandler(m_freqNumericUpDown_ValueChanged);
        }

        #region CpuClkControl Members

        public override string SignalId
        {
            get { return SIGNAL_ID; }
        }

        public override string SignalName
        {
            get
            {
                // A placeholder name is shown when no model is attached or the model does not know
                // this id.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                    return "?CpuClk?";
                return Model.GetClockDisplayName(SignalId);
            }
        }

        public override System.Drawing.Color EnabledColor
        {
            // Matches the BackColor the host designer gives the three divider editors.
            get { return Color.FromArgb(255, 213, 87); }
        }

        protected override void PutModelDataInEditor()
        {
            // Fires ValueChanged and so OnEditorDataChanged. NumericUpDown throws
            // ArgumentOutOfRangeException if the divider is outside the bounds.
            Divider = Model.GetClockDivider(SignalId);

            NorleNo.Common.Base.CyFrequency actualFreq = Model.GetClockActualFreq(SignalId);
            string accuracyStr = GetAccuracyStr();
            m_freqLabel.Text = actualFreq + " " + accuracyStr;

            base.PutModelDataInEditor();
        }

        /// <summary>
        /// Reports both user edits and the programmatic set in PutModelDataInEditor.
        /// </summary>
        void m_freqNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }		

		#endregion

        protected uint Divider
        {
            get { return (uint)m_freqNumericUpDown.Value; }
            set { m_freqNumericUpDown.Value = (decimal)value; }
        }

        /// <summary>
        /// The spinner handler is detached only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                PreformDispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
