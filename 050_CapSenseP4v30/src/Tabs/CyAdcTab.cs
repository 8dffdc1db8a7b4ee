/*
 * Edits the ADC channel count and resolution held in the shared settings, writing each control
 * change straight into the settings object. UpdateUI copies the settings back into the controls,
 * and a channel count of zero marks the count box with an ADC-disabled notice.
 */
using System;
using System.Windows.Forms;

namespace CapSense_P4_v3_0.Tabs
{
    public partial class CyAdcTab : CyTabWrapper
    {
        public CyAdcTab(CyParameters parameters)
            : base(parameters, "ADC", ResourceGen.AdcTabDisplayName)
        {
            InitializeComponent();

            // Set ranges for limits
            CyRange range = CyConst.R_ADC_TOTAL_CHANNELS(m_settings.IsCapSenseSupported);
            // The bounds depend on whether CapSense is supported, so the spinner cannot pass an
            // out-of-range count to the settings.
            m_numAdcTotalChannels.Minimum = range.Min;
            m_numAdcTotalChannels.Maximum = range.Max;
            m_cbAdcResolution.FillEnum(typeof(CyEAdcResolution));
            // The designer's Dispose removes this handler.
            m_cbAdcResolution.Format += m_cbAdcResolution_Format;
        }

        /// <summary>
        /// Update Display Values from Settings
        /// </summary>
        public override void UpdateUI()
        {
            m_numAdcTotalChannels.Text = m_settings.AdcTotalChannels.ToString();
            m_cbAdcResolution.SelectedItem = m_settings.AdcResolution;
            UpdateAdcTotalChannelsInfoIcon();
        }

        private void UpdateAdcTotalChannelsInfoIcon()
        {
            // This notice uses the tab's own info provider, not the base error provider, so
            // GetErrors does not report it. Empty text clears the icon.
            string error = m_settings.AdcTotalChannels == 0 ? ResourceGen.AdcDisabled : string.Empty;
            m_infoProvider.SetError(m_numAdcTotalChannels, error);
        }
        public void UpdatePinAlias()
        {
            m_parameters.Pins.SetAdcPinAlias();      
        }

        private void m_cbAdcResolution_Format(object sender, ListControlConvertEventArgs e)
        {
            e.Value = CyFormat.AdcResolutionFormat((CyEAdcResolution)e.ListItem);
        }

        /// <summary>
        /// Handle ADC total channels changed
        /// </summary>
        private void m_numAdcTotalChannels_ValueChanged(object sender, EventArgs e)
        {
            m_settings.AdcTotalChannels = (int)m_numAdcTotalChannels.Value;
            // Update ADC status info
            UpdateAdcTotalChannelsInfoIcon();
            // This runs after the settings write, so the pin aliases see the new channel count.
            UpdatePinAlias();
        }

        private void m_cbAdcResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_settings.AdcResolution = (CyEAdcResolution)m_cbAdcResolution.SelectedItem;
        }
    }
}
