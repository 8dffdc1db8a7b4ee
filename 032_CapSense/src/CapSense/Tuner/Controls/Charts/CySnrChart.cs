/*
 * Plots noise and signal raw counts for each sensor as two FastLine series, with SeriesDicts index
 * 0 holding noise and index 1 holding signal. NoiseCount and SignalCount set how many samples of
 * each kind are kept: lowering either deletes the surplus from the start of that kind's series,
 * and the x axis spans their sum. Lookups by sensor name return null for sensors that were never
 * added.
 */
using System;
using System.Collections.Generic;
using CapSense.Tuner.Utils.DataStructures;
using Steema.TeeChart.Styles;

namespace CapSense.Tuner.Controls.Charts
{
    public class CySnrChart : CyChart
    {
        private int m_noiseCount;
        private int m_signalCount;

        public CySnrChart()
        {
            m_chart.Axes.Left.Automatic = true;
            m_chart.Legend.Visible = false;
            // Starts from an empty list of series dictionaries, so GetSeriesDict returns null
            // until AddSeries has created them.
            SeriesDicts = new List<Dictionary<string, FastLine>>();
        }

        public int NoiseCount
        {
            get
            { 
                return m_noiseCount;
            }
            set
            {
                // Only shrinking trims points. Going from 100 to 60 removes 40 points from index 0
                // of every noise series, while growing deletes nothing and just widens the axis.
                if (value < m_noiseCount)
                {
                    var seriesDict = GetSeriesDict(CyESnrRawCountType.Noise);
                    if (seriesDict != null)
                    {
                        foreach (var series in seriesDict.Values)
                        {
                            if (series != null)
                            {
                                series.Delete(0, m_noiseCount - value, true);
                            }
                        }
                    }
                }

                m_noiseCount = value;

                // The x axis holds noise samples followed by signal samples, so 60 noise and 100
                // signal give a maximum of 160.
                XAxisMaximum = m_noiseCount + m_signalCount;
            }
        }

        public int SignalCount
        {
            get 
            { 
                return m_signalCount;
            }
            set
            {
                if (value < m_signalCount)
                {
                    var seriesDict = GetSeriesDict(CyESnrRawCountType.Signal);
                    if (seriesDict != null)
                    {
                        foreach (var series in seriesDict.Values)
                        {
                            if (series != null)
                            {
                                series.Delete(0, m_signalCount - value, true);
                            }
                        }
                    }
                }

                m_signalCount = value;

                XAxisMaximum = m_noiseCount + m_signalCount;
            }
        }

        public bool AutoYAxis
        {
            get { return m_chart.Axes.Left.Automatic; }
            set { m_chart.Axes.Left.Automatic = value; }
        }

        #region Methods

        public void AddSeries(string sensorName)
        {
            // The order of the names puts noise at index 0 and signal at index 1, which
            // GetSeriesDict depends on.
            AddSeries(sensorName, new[] {"Noise", "Signal"});
        }

        private Dictionary<string, FastLine> GetSeriesDict(CyESnrRawCountType type)
        {
            switch (type)
            {
                case CyESnrRawCountType.Noise:
                    // Returns null while the dictionary for that kind does not exist yet.
                    return SeriesDicts.Count <= 0 ? null : SeriesDicts[0];
                case CyESnrRawCountType.Signal:
                    return SeriesDicts.Count <= 1 ? null : SeriesDicts[1];
                default:
                    // Any enum value other than Noise or Signal is rejected.
                    throw new ArgumentException("type");
            }
        }

        public FastLine GetSeries(string sensorName, CyESnrRawCountType type)
        {
            var seriesDict = GetSeriesDict(type);
            // Returns null for a sensor name that was never passed to AddSeries.
            return !seriesDict.ContainsKey(sensorName) ? null : seriesDict[sensorName];
        }

        /// <summary>
        /// The sensor must already have been added, because the looked-up series is used without a
        /// null check; the signal and clear methods below share this precondition.
        /// </summary>
        public void SetNoiseVisibility(string sensorName, bool isVisible)
        {
            var series = GetSeries(sensorName, CyESnrRawCountType.Noise);
            series.Visible = isVisible;
        }

        public void SetSignalVisibility(string sensorName, bool isVisible)
        {
            var series = GetSeries(sensorName, CyESnrRawCountType.Signal);
            series.Visible = isVisible;
        }

        public void ClearNoise(string sensorName)
        {
            var series = GetSeries(sensorName, CyESnrRawCountType.Noise);
            series.Clear();
        }

        public void ClearSignal(string sensorName)
        {
            var series = GetSeries(sensorName, CyESnrRawCountType.Signal);
            series.Clear();
        }

        #endregion
    }
}
