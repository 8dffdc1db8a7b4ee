using System.Collections.Generic;
using System.Windows.Forms;

using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;


namespace CapSense.Tuner.Controls.Charts
{
    /// <summary>
    /// This class implements a bar chart for Slider and Touchpad (X and Y projections).
    /// </summary>
    public class CyBarChart : CyThresholdChart
    {
        #region Members

        private string[] m_sensorDataSeriesNames;        

        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor to create a single series.
        /// </summary>
        public CyBarChart() : this("Series1") { }

        /// <summary>
        /// Bar chart construcotr for multi series
        /// </summary>
        /// <param name="seriesName">Series name to create.</param>
        public CyBarChart(string seriesName) : base(seriesName) 
        {
            m_sensorDataSeriesNames = new string[1];
            m_sensorDataSeriesNames[0] = seriesName;

            this.SuspendLayout();

            this.Chart.Walls.Back.Color = System.Drawing.SystemColors.Control;
            this.Chart.Axes.Left.Grid.Visible = false;
            this.Chart.Axes.Left.MinorGrid.Visible = false;
            this.Chart.Axes.Bottom.Grid.Visible = false;
            this.Chart.Axes.Bottom.MinorGrid.Visible = false;
            this.Chart.Axes.Bottom.Labels.Angle = 90;

            // Manual left-axis limits with zero offsets let the threshold logic own the vertical
            // scale.
            this.Chart.Axes.Left.Automatic = false;
            this.Chart.Axes.Left.MinimumOffset = 0;
            this.Chart.Axes.Left.MaximumOffset = 0;
            this.YAxisMaximum = 50;

            this.Chart.Axes.Bottom.Automatic = false;
            // Wide bottom offsets leave room at both ends so the outermost bars are not clipped.
            this.Chart.Axes.Bottom.MinimumOffset = 70;
            this.Chart.Axes.Bottom.MaximumOffset = 70;
            
            this.Chart.Legend.Visible = false;
            this.ShowSensorNames = true;
          
            this.ResumeLayout();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets ShowSensorNames property. If this property is true, 
        /// sensor names are visible. If false - sensor names are invisible.
        /// </summary>
        public bool ShowSensorNames
        {
            get
            {
                return this.Chart.Axes.Bottom.Labels.Visible;
            }
            set
            {
                this.Chart.Axes.Bottom.Labels.Visible = value;
                // A label change does not redraw by itself, so the chart is invalidated.
                this.InvalidateChart();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Method creates new series and adds it to chart.
        /// </summary>
        public void AddSeries()
        {
            Bar series = new Bar(m_chart.Chart);

            series.BarWidthPercent = 50;
            series.Marks.Visible = false;
            series.ColorEach = true;
            series.Color = this.GetFreeColor();

            m_chart.Series.Add(series);
            
            // The bottom axis is switched back to automatic after the maximum is set, so the range
            // then follows the added bars.
            m_chart.Axes.Bottom.Maximum = 2;
            m_chart.Axes.Bottom.Automatic = true;

            this.SetYAxisScaling(series);
            this.InvalidateChart();
        }

        /// <summary>
        /// Method returns series added to chart.
        /// </summary>
        /// <returns></returns>
        public Steema.TeeChart.Styles.Bar GetSeries()
        {
            // Returns null when the chart has no series or the first one is not a bar series.
            return Chart.Series[0] as Steema.TeeChart.Styles.Bar;
        }

        /// <summary>
        /// Updates chart data.
        /// </summary>
        /// <param name="items">IList<CyBarItem> </param>
        public void UpdateChart(IList<CyBarItem> items)
        {
            if (m_chart.Series.Count > 0)
            {
                // Existing points are cleared first so the series holds exactly the given items;
                // an empty list leaves no bars.
                m_chart.Series[0].Clear();
                for (int i = 0; i < items.Count; i++)
                {
                    m_chart.Series[0].Add(items[i].Point.X,
                                         items[i].Point.Y,
                                         items[i].Name);
                }
                this.InvalidateChart();
            }
        }

        /// <summary>
        /// Clears all cart data.
        /// </summary>
        public override void ClearData()
        {
            if (m_chart.Series.Count > 0)
            {
                ///Keep sensor names
                object[] labels = m_chart.Series[0].Labels.ToArray();

                m_chart.Series[0].Clear();
                for (int i = 0; i < labels.Length; i++)
                {
                    // Bars are rebuilt at x positions 1, 2, 3 and so on with zero height, keeping
                    // sensor names on the axis while the values are blanked.
                    m_chart.Series[0].Add(i+1,
                                        0,
                                        labels[i].ToString());
                }
                this.InvalidateChart();
            }
        }
        
        #endregion
    }

    /// <summary>
    /// This structure stores values for bar item of bar chart. 
    /// Structure stores bar item value and sensor name. 
    /// </summary>
    public struct CyBarItem
    {
        public CyBarItem(string name, System.Drawing.Point point)
            : this()
        {
            this.Name = name;
            this.Point = point;
        }

        public string Name
        {
            get;
            private set;
        }

        public System.Drawing.Point Point
        {
            get;
            private set;
        }
    }
}
