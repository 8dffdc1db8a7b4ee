using Steema.TeeChart.Styles;

namespace CapSense_P4_v3_0.Tuner.Controls.Charts
{
    /// <summary>
    /// Threshold chart for live sensor signals with a fixed Y range until the real maximum is
    /// known.
    /// </summary>
    public class CySensorSignalChart : CyThresholdChart
    {
        public CySensorSignalChart()
        {
            // Manually set the signal data boundary for now until
            // we find out the maximum value.
            Chart.Axes.Left.Automatic = false;
            YAxisMaximum = 50;

            // Draw first so the top axis start position is computed before the legend is pinned to
            // it.
            m_chart.Draw();
            m_chart.Legend.CustomPosition = true;
            m_chart.Legend.Top = m_chart.Axes.Top.IStartPos;
            m_chart.Legend.TopLeftPos = 0;
        }
    }
}
