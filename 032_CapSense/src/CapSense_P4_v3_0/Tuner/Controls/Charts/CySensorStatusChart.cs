/*
 * Status chart with one series whose legend is placed, after an initial draw, at the top axis
 * start position.
 */
namespace CapSense_P4_v3_0.Tuner.Controls.Charts
{
    class CySensorStatusChart : CySingleSeriesChart
    {
        public CySensorStatusChart()
        {
            m_chart.Draw();
            m_chart.Legend.CustomPosition = true;
            m_chart.Legend.Top = m_chart.Axes.Top.IStartPos;
            m_chart.Legend.TopLeftPos = 0;
        }
    }
}
