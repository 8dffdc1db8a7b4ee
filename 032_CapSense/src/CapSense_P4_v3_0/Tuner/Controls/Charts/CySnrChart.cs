/*
 * Charts noise and signal samples for each sensor when measuring signal-to-noise. Each sensor gets
 * a "Noise" series in SeriesDicts[0] and a "Signal" series in SeriesDicts[1], and GetSeries finds
 * them by sensor and type. NoiseCount and SignalCount set how many samples each part holds.
 * Lowering either count trims surplus points, and both size the x axis to their sum.
 */
using System;
using Steema.TeeChart.Styles;
using System.Collections.Generic;

namespace CapSense_P4_v3_0.Tuner.Controls.Charts
{
    public class CySnrChart : CyChart
    {
        /// <summary>
        /// Current sample counts; their sum is the x-axis maximum.
        /// </summary>
        int m_noiseCount;
        int m_signalCount;

        public CySnrChart()
            : base()
        {
            m_chart.Axes.Left.Automatic = true;
            m_chart.Legend.Visible = false;
            // Starts from an empty series list, which AddSeries fills.
            SeriesDicts = new List<Dictionary<string, FastLine>>();
        }

        public int NoiseCount
        {
            get { return m_noiseCount; }
            set
            {
                // Lowering the count drops the oldest points from the front. For example, going
                // from 100 to 80 deletes points 0–19 of each noise series, and the x maximum
                // becomes 80 plus the signal count. Raising the count deletes nothing.
                if (value < m_noiseCount) // chop pass details
                {
                    foreach (FastLine series in GetSeriesDict(CyESnrRawCountType.Noise).Values)
                    {
                        if (series != null)
                        {
                            series.Delete(0, m_noiseCount - value, true);
                        }
                    }
                }
                m_noiseCount = value;
                XAxisMaximum = m_noiseCount + m_signalCount;
            }
        }

        public int SignalCount
        {
            get { return m_signalCount; }
            set
            {
                if (value < m_signalCount) // chop pass details
                {
                    foreach (FastLine series in GetSeriesDict(CyESnrRawCountType.Signal).Values)
                    {
                        if (series != null)
                        {
                            // Same trimming for the signal series: the first m_signalCount − value
                            // points are removed.
                            series.Delete(0, m_signalCount - value, true);
                        }
                    }
                }
                m_signalCount = value;
                XAxisMaximum = m_noiseCount + m_signalCount;
            }
        }

        /// <summary>
        /// True lets the left axis scale itself to the data; false keeps the range fixed.
        /// </summary>
        public bool AutoYAxis
        {
            get { return m_chart.Axes.Left.Automatic; }
            set { m_chart.Axes.Left.Automatic = value; }
        }

        public void AddSeries(string sensorName)
        {
            AddSeries(sensorName, new string[] { "Noise", "Signal" });
        }

        /// <summary>
        /// Maps Noise to index 0 and Signal to index 1, the order in which AddSeries passes the
        /// names. Any other type throws ArgumentException.
        /// </summary>
        Dictionary<string, FastLine> GetSeriesDict(CyESnrRawCountType type)
        {
            switch (type)
            {
                case CyESnrRawCountType.Noise:
                    return (SeriesDicts.Count < 0) ? null : SeriesDicts[0];
                case CyESnrRawCountType.Signal:
                    return (SeriesDicts.Count < 1) ? null : SeriesDicts[1];
                default:
                    throw new ArgumentException("type");
            }
        }

        /// <summary>
        /// Returns null when the sensor has no series of the given type.
        /// </summary>
        public FastLine GetSeries(string sensorName, CyESnrRawCountType type)
        {
            var dict = GetSeriesDict(type);
            return (dict.ContainsKey(sensorName)) ? dict[sensorName] : null;
        }

        public void SetNoiseVisibility(string sensorName, bool isVisible)
        {
            FastLine series = GetSeries(sensorName, CyESnrRawCountType.Noise);
            series.Visible = isVisible;
        }

        public void SetSignalVisibility(string sensorName, bool isVisible)
        {
            FastLine series = GetSeries(sensorName, CyESnrRawCountType.Signal);
            series.Visible = isVisible;
        }

        /// <summary>
        /// Removes every point from the sensor's noise series; NoiseCount and the x-axis range are
        /// left unchanged.
        /// </summary>
        public void ClearNoise(string sensorName)
        {
            FastLine series = GetSeries(sensorName, CyESnrRawCountType.Noise);
            series.Clear();
        }

        public void ClearSignal(string sensorName)
        {
            FastLine series = GetSeries(sensorName, CyESnrRawCountType.Signal);
            series.Clear();
        }
    }
}
