/*
 * Edits the divider of the SWDOGCLK clock in a clock editor panel. PutModelDataInEditor reads the
 * clock and its source from the model and fills the combo box with one entry per divider, each
 * labelled with the frequency it yields. PutEditorDataInModel writes the chosen divider back
 * through ConfigureSWDOGCLK. Changing the selection calls OnEditorDataChanged; the handler is
 * attached in the constructor and detached in PreformDispose, which Dispose calls when disposing.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common.Base;

using NorleNo.Device.FitLib.DesignWideResources.Clocks;
#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal partial class CyClkSwdogControl : CyClkSourceControl<CyFmClockModel>
    {
        #region Constructors

        public CyClkSwdogControl()
        {
            InitializeComponent();

            // Detached again in PreformDispose, so the combo box keeps no handler pointing back at
            // this control after disposal.
            m_divComboBox.SelectedIndexChanged += this.m_divComboBox_SelectedIndexChanged;
        }

        private void PreformDispose()
        {
            m_divComboBox.SelectedIndexChanged -= this.m_divComboBox_SelectedIndexChanged;
        }

        #endregion

        #region Properties

        protected override string DisabledText
        {
            get { return "Click header to enable SWDOGCLK"; }
        }

        public override string SignalId 
        { 
            get { return CyFMClockInfoCLKSWDOGCLK.GUID; } 
        }

        public override string SignalName 
        {
            // Falls back to the fixed text "?SWDOGCLK?" while no model is attached or the model
            // does not know this clock's id.
            get { return (null == Model || !Model.IsKnownClockID(SignalId)) ? "?SWDOGCLK?" : Model.GetClockDisplayName(SignalId); }
        }

        public override bool Disablable 
        { 
            get { return false; } 
        }

        public override Color EnabledColor { get { return Color.FromArgb(157, 204, 88); } }

        #endregion

        #region Event Handlers

        private void m_divComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        #endregion
        
        #region Methods

        protected override void PutEditorDataInModel()
        {
            // The cast needs a selected item, and PutModelDataInEditor selects one only when the
            // stored divider matches a listed divider.
            Model.ConfigureSWDOGCLK(((CyComboItem<uint>)m_divComboBox.SelectedItem).Item);

            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            var cswdog = Model.GetClockInfo<CyFMClockInfoCLKSWDOGCLK>(CyFMClockInfoCLKSWDOGCLK.GUID);
            var srcClk = Model.GetClockInfo<CyClockInfo>(cswdog.SrcClkID);

            m_divComboBox.Items.Clear();
            m_divComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_divComboBox.DropDownWidth = 100;

            foreach (uint d in CyFMClockInfoCLKSWDOGCLK.DIVIDERS)
            {
                // Each label divides the source's actual frequency by the divider and then
                // round-trips the result through ToPeriodfs and PeriodToFreq. For example, a 48
                // MHz source with divider 4 gives 12 MHz, shown as "/4 = " followed by that
                // frequency's text.
                var freq = CyFrequency.PeriodToFreq(srcClk.ActualPeriod);
                freq = new CyFrequency(freq.FreqValue / d, freq.Unit);
                freq = CyFrequency.PeriodToFreq(freq.ToPeriodfs());
                m_divComboBox.Items.Add(new CyComboItem<uint>(d, string.Format("/{0} = {1}", d, freq)));

                if (cswdog.Divider == d)
                {
                    // Selects the entry just added when it matches the stored divider; with no
                    // match the list stays unselected after the Clear above. Setting SelectedIndex
                    // also raises SelectedIndexChanged, so OnEditorDataChanged runs during this
                    // fill.
                    m_divComboBox.SelectedIndex = m_divComboBox.Items.Count - 1;
                }
            }

            base.PutModelDataInEditor();
        }

        #endregion
	}
}
