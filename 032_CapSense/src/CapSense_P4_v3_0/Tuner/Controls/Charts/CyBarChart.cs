/*
 * Bar chart that plots one value per sensor as a labelled bar, built on the threshold chart base.
 * The constructor removes the grids, fixes the axis offsets and turns on the bottom labels.
 * AddSeries creates the bar series. UpdateChart and ClearData rewrite the points of the first
 * series only, so they do nothing until AddSeries has run. ClearData sets every bar to zero but
 * keeps its label.
 */
using System.Drawing;
using System.Collections.Generic;
using Steema.TeeChart.Styles;

namespace CapSense_P4_v3_0.Tuner.Controls.Charts
{
    public class CyBarChart : CyThresholdChart
    {
        /// <summary>
        /// One bar to plot: Point.X is the bar's x position, Point.Y is its height and Name is its
        /// axis label.
        /// </summary>
        public struct CyBarItem
        {
            /// <summary>
            /// Chaining to the default constructor zero-initialises the struct, which lets the body
            /// assign its auto-properties.
            /// </summary>
            public CyBarItem(string name, Point point) : this()
            {
                Name = name;
                Point = point;
            }

            public string Name { get; set; }
            public Point Point { get; set; }
        }

        private string[] m_sensorDataSeriesNames;

        public CyBarChart() : this("Series1") { }

        public CyBarChart(string seriesName) : base(seriesName)
        {
            m_sensorDataSeriesNames = new string[1];
            m_sensorDataSeriesNames[0] = seriesName;

            // Layout is suspended while the chart is configured and resumed at the end, so the
            // control lays out once.
            this.SuspendLayout();

            // Remove decorations.
            Chart.Walls.Back.Color = SystemColors.Control;
            Chart.Axes.Left.Grid.Visible = false;
            Chart.Axes.Left.MinorGrid.Visible = false;
            Chart.Axes.Bottom.Grid.Visible = false;
            Chart.Axes.Bottom.MinorGrid.Visible = false;
            // Bottom-axis labels are rotated 90 degrees, so they are drawn vertically.
            Chart.Axes.Bottom.Labels.Angle = 90;

            // Setup the graph manually.
            Chart.Axes.Left.Automatic = false;
            Chart.Axes.Left.MinimumOffset = 0;
            Chart.Axes.Left.MaximumOffset = 0;
            YAxisMaximum = 50;

            Chart.Axes.Bottom.Automatic = false;
            // Both ends of the bottom axis get an offset of 70, which keeps the outer bars away
            // from the plot edges.
            Chart.Axes.Bottom.MinimumOffset = 70;
            Chart.Axes.Bottom.MaximumOffset = 70;

            // Hide the series title.
            Chart.Legend.Visible = false;

            // Show the bottom labels.
            ShowSensorNames = true;

            this.ResumeLayout();
        }

        public bool ShowSensorNames
        {
            get { return Chart.Axes.Bottom.Labels.Visible; }
            set
            {
                Chart.Axes.Bottom.Labels.Visible = value;
                InvalidateChart();
            }
        }

        #region Methods

        public void AddSeries()
        {
            Bar item = new Bar(m_chart.Chart);
            item.BarWidthPercent = 50;
            item.Marks.Visible = false; // disable chart values
            // With ColorEach off, every bar in this series uses the single colour taken from
            // GetFreeColor.
            item.ColorEach = false;
            item.Color = GetFreeColor();
            m_chart.Series.Add(item);

            // Set up X axis range - sensors + scroller gap
            m_chart.Axes.Bottom.Maximum = 1 + 1;
            m_chart.Axes.Bottom.Automatic = true;

            // Set up Y axis range
            SetYAxisScaling(item);
            InvalidateChart();
        }

        public Bar GetSeries()
        {
            return Chart.Series[0] as Bar;
        }

        /// <summary>
        /// Replaces all points of the first series with the items, in list order. An empty list
        /// leaves the series empty. Nothing happens if no series exists yet.
        /// </summary>
        public void UpdateChart(IList<CyBarItem> items)
        {
            if (m_chart.Series.Count > 0) // at least one series
            {
                m_chart.Series[0].Clear();
                for (int i = 0; i < items.Count; i++)
                {
                    m_chart.Series[0].Add(items[i].Point.X, items[i].Point.Y, items[i].Name);
                }
                InvalidateChart();
            }
        }

        public override void ClearData()
        {
            if (m_chart.Series.Count > 0) // at least one series
            {
                // The labels are copied before Clear because Clear removes them along with the
                // values.
                object[] names = m_chart.Series[0].Labels.ToArray();
                m_chart.Series[0].Clear();
                for (int i = 0; i < names.Length; ++i)
                {
                    // Bars are re-added at x = 1, 2, … with height 0. For example, labels "S0" and
                    // "S1" become the points (1,0,"S0") and (2,0,"S1").
                    m_chart.Series[0].Add(i + 1, 0, names[i].ToString());
                }
                InvalidateChart();
            }
        }

        #endregion
    }

}
