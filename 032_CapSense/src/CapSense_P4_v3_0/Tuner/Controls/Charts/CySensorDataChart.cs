/*
 * Draws two line series for each sensor, raw counts and baseline, and gives a pair of checkboxes
 * that show or hide them. Each sensor's series are looked up in SeriesDicts, first by series-type
 * index and then by sensor name. A checkbox change goes through one handler. It applies the new
 * state to every series of that type, or only to sensors in VisibleSensors when that list has
 * entries, and then raises CheckBoxChecked. The checkboxes start hidden and unpositioned. The host
 * shows them through CheckBoxesVisible and places them with UpdateCheckboxPosition.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Styles;

namespace CapSense_P4_v3_0.Tuner.Controls.Charts
{
    public class CySensorDataChart : CyChart
    {
        public CySensorDataChart()
        {
            this.XAxisMaximum = 500;

            // The slots in this array follow RAW_COUNTS_SERIES_INDEX and BASELINE_SERIES_INDEX,
            // the same indices the getters use on SeriesDicts. Reordering it would swap which
            // lines the raw-count and baseline accessors return.
            this.m_sensorDataSeriesNames = new String[2];
            this.m_sensorDataSeriesNames[RAW_COUNTS_SERIES_INDEX] = "RawCounts";
            this.m_sensorDataSeriesNames[BASELINE_SERIES_INDEX] = "Baseline";

            this.VisibleSensors = new List<String>();

            // Both checkboxes start checked and share checkBox_CheckedChanged, which tells them
            // apart by sender.
            this.RawCountsCheckbox = new CheckBox();
            this.RawCountsCheckbox.BackColor = CHECKBOX_BACK_COLOR;
            this.RawCountsCheckbox.Checked = true;
            this.RawCountsCheckbox.AutoSize = true;
            this.RawCountsCheckbox.Text = "Raw counts";
            this.RawCountsCheckbox.CheckedChanged += new EventHandler(this.checkBox_CheckedChanged);

            this.BaselineCheckbox = new CheckBox();
            this.BaselineCheckbox.BackColor = CHECKBOX_BACK_COLOR;
            this.BaselineCheckbox.Checked = true;
            this.BaselineCheckbox.AutoSize = true;
            this.BaselineCheckbox.Text = "Baseline";
            this.BaselineCheckbox.CheckedChanged += new EventHandler(this.checkBox_CheckedChanged);

            this.Controls.Add(this.RawCountsCheckbox);
            this.Controls.Add(this.BaselineCheckbox);

            // Brings the checkboxes to the top of the z-order so that other child controls of this
            // chart do not cover them.
            this.BaselineCheckbox.BringToFront();
            this.RawCountsCheckbox.BringToFront();

            this.CheckBoxesVisible = false;

            m_chart.Legend.TopLeftPos = 10;

            this.m_chart.Draw();
        }

        public CheckBox RawCountsCheckbox { get; set; }

        public CheckBox BaselineCheckbox { get; set; }

        public List<String> VisibleSensors { get; set; }

        /// <summary>
        /// Reads true only when both checkboxes are visible, and setting it always changes both
        /// together.
        /// </summary>
        public bool CheckBoxesVisible
        {
            get
            {
                return this.RawCountsCheckbox.Visible && this.BaselineCheckbox.Visible;
            }
            set
            {
                this.RawCountsCheckbox.Visible = value;
                this.BaselineCheckbox.Visible = value;
            }
        }

        /// <summary>
        /// AddSeries reads this array at call time, so replacing it affects only series added
        /// afterwards.
        /// </summary>
        public String[] SeriesNames
        {
            get { return m_sensorDataSeriesNames; }
            set { m_sensorDataSeriesNames = value; }
        }

        private readonly Color CHECKBOX_BACK_COLOR = Color.FromArgb(234, 234, 234);
        private const Int32 RAW_COUNTS_SERIES_INDEX = 0;
        private const Int32 BASELINE_SERIES_INDEX = 1;

        public event EventHandler<EventArgs> CheckBoxChecked = null;
        /// <summary>
        /// A null or empty VisibleSensors list means no filter, so a checkbox change then reaches
        /// every sensor's series.
        /// </summary>
        private bool IsVisibleSensorsInitialized => this.VisibleSensors != null && this.VisibleSensors.Count > 0;
        private String[] m_sensorDataSeriesNames;

        /// <summary>
        /// Adds one series per entry in the current series names for this sensor, which by default
        /// means a raw-counts line and a baseline line.
        /// </summary>
        public void AddSeries(String sensorName)
        {
            this.AddSeries(sensorName, m_sensorDataSeriesNames);
        }

        public FastLine GetRawCountsSeries(String sensorName)
        {
            return this.SeriesDicts[RAW_COUNTS_SERIES_INDEX][sensorName];
        }

        public FastLine GetBaselineSeries(String sensorName)
        {
            return this.SeriesDicts[BASELINE_SERIES_INDEX][sensorName];
        }

        /// <summary>
        /// Changes one sensor's line only, then invalidates the chart so the change is redrawn. The
        /// checkbox state is not consulted here.
        /// </summary>
        public virtual void SetRawCountsSeriesVisibility(String sensorName, bool isVisible)
        {
            FastLine sensorRawCountsSeries = this.GetRawCountsSeries(sensorName);
            sensorRawCountsSeries.Visible = isVisible;

            this.InvalidateChart();
        }

        public virtual void SetBaselineSeriesVisibility(String sensorName, bool isVisible)
        {
            FastLine sensorBaselineSeries = this.GetBaselineSeries(sensorName);
            sensorBaselineSeries.Visible = isVisible;

            this.InvalidateChart();
        }

        /// <summary>
        /// Brings one sensor's raw-count line in line with the checkbox, for example for a sensor
        /// that was added after the checkbox last changed.
        /// </summary>
        public virtual void UpdateRawCountsSeriesVisibility(String sensorName)
        {
            this.SetRawCountsSeriesVisibility(sensorName, this.RawCountsCheckbox.Checked);
        }

        public virtual void UpdateBaselineSeriesVisibility(String sensorName)
        {
            this.SetBaselineSeriesVisibility(sensorName, this.BaselineCheckbox.Checked);
        }

        /// <summary>
        /// Puts the raw-counts checkbox just above the legend's left edge, with the baseline
        /// checkbox beside it on the same row. For example, with the legend at Left 10, Top 40 and
        /// a checkbox height of 17, raw counts goes to (10, 23) and baseline to (10 + raw width,
        /// 23). This needs calling again whenever the legend moves.
        /// </summary>
        public void UpdateCheckboxPosition()
        {
            this.RawCountsCheckbox.Left = m_chart.Legend.Left;
            this.RawCountsCheckbox.Top = m_chart.Legend.Top - this.RawCountsCheckbox.Height;

            this.BaselineCheckbox.Left = this.RawCountsCheckbox.Left + this.RawCountsCheckbox.Width;
            this.BaselineCheckbox.Top = this.RawCountsCheckbox.Top;
        }

        private void checkBox_CheckedChanged(Object sender, EventArgs e)
        {
            if (sender == this.RawCountsCheckbox)
            {
                // Unchecking either box disables the other one, so the user cannot clear both and
                // end up with no series shown.
                this.BaselineCheckbox.Enabled = this.RawCountsCheckbox.Checked;
                foreach (Series series in this.GetRawCountsSeries())
                {
                    if (!this.IsVisibleSensorsInitialized ||
                        this.VisibleSensors.Contains(this.GetSeriesSensorName(series)))
                    {
                        series.Visible = this.RawCountsCheckbox.Checked;
                    }
                }
            }
            else if (sender == this.BaselineCheckbox)
            {
                this.RawCountsCheckbox.Enabled = this.BaselineCheckbox.Checked;
                foreach (Series series in this.GetBaselineSeries())
                {
                    if (!this.IsVisibleSensorsInitialized ||
                        this.VisibleSensors.Contains(this.GetSeriesSensorName(series)))
                    {
                        series.Visible = this.BaselineCheckbox.Checked;
                    }
                }
            }
            // Invalidates the legend and raises the event on every call, whichever checkbox sent
            // the change.
            m_chart.Legend.Invalidate();
            this.OnCheckBoxChecked(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds a new collection on each call from the dictionary's current values, so later
        /// additions and removals show up the next time it is called.
        /// </summary>
        private SeriesCollection GetRawCountsSeries()
        {
            var rawCountsSeries = new SeriesCollection(m_chart.Chart);
            foreach (Series sensorRawCountsSeries in SeriesDicts[RAW_COUNTS_SERIES_INDEX].Values)
            {
                rawCountsSeries.Add(sensorRawCountsSeries);
            }
            return rawCountsSeries;
        }

        private SeriesCollection GetBaselineSeries()
        {
            var baselineSeries = new SeriesCollection(m_chart.Chart);
            foreach (Series sensorBaselineSeries in SeriesDicts[BASELINE_SERIES_INDEX].Values)
            {
                baselineSeries.Add(sensorBaselineSeries);
            }
            return baselineSeries;
        }

        /// <summary>
        /// The null-conditional call lets the event go out when nobody has subscribed.
        /// </summary>
        protected void OnCheckBoxChecked(Object sender, EventArgs args)
        {
            this.CheckBoxChecked?.Invoke(sender, args);
        }
    }
}
