namespace CapSense.Tuner.Controls.Charts
{
    class CySensorStatusChart: CySingleSeriesChart
    {
        public CySensorStatusChart()
        {
            //Draw chart to set initial values for custom position
            m_chart.Draw();

            m_chart.Legend.CustomPosition = true;
            m_chart.Legend.Top = m_chart.Axes.Top.IStartPos;
            m_chart.Legend.TopLeftPos = 0;
        }
    }
}
