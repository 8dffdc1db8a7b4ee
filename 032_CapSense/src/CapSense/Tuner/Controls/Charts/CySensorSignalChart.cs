namespace CapSense.Tuner.Controls.Charts
{
    public class CySensorSignalChart: CyThresholdChart
    {
        public CySensorSignalChart()
        {
            // Fixed Y range of 0 to 50 by default instead of autoscaling.
            Chart.Axes.Left.Automatic = false;
            YAxisMaximum = 50;

            //Draw chart to set initial values for custom position
            m_chart.Draw();

            m_chart.Legend.CustomPosition = true;
            // Aligns the legend top with where the plot area starts.
            m_chart.Legend.Top = m_chart.Axes.Top.IStartPos;
            m_chart.Legend.TopLeftPos = 0;
        }
    }
}
