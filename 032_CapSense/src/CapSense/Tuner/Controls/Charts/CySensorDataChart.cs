/*
 * Plots a raw-counts line and a baseline line for each sensor, with two checkboxes above the
 * legend that show or hide every line of one kind at once. Series are found in SeriesDicts first
 * by kind index (0 for raw counts, 1 for baseline) and then by sensor name. AddSeries hands both
 * kind names to the base chart for each sensor. A checkbox change walks every series of its kind,
 * limited to VisibleSensors when that list is non-empty, then refreshes the legend and raises
 * CheckBoxChecked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace CapSense.Tuner.Controls.Charts
{
    public class CySensorDataChart : CyChart
    {
        #region Events

        public event EventHandler<EventArgs> CheckBoxChecked;

        #endregion

        #region Constants

        /// <summary>
        /// These positions index both m_sensorDataSeriesNames and the first level of SeriesDicts,
        /// so the name order and the lookup order must agree.
        /// </summary>
        private const int RAW_COUNTS_SERIES_INDEX = 0;
        private const int BASELINE_SERIES_INDEX = 1;

        #endregion

        #region Constructors

        public CySensorDataChart()
            : base()
        {
            XAxisMaximum = 500;
            m_sensorDataSeriesNames = new string[2];
            m_sensorDataSeriesNames[RAW_COUNTS_SERIES_INDEX] = "RawCounts";
            m_sensorDataSeriesNames[BASELINE_SERIES_INDEX] = "Baseline";

            VisibleSensors = new List<string>();
            RawCountsCheckbox = new CheckBox();
            RawCountsCheckbox.BackColor = CHECKBOX_BACK_COLOR;
            RawCountsCheckbox.Checked = true;
            RawCountsCheckbox.AutoSize = true;
            RawCountsCheckbox.Text = "Raw counts";
            // Both boxes share one handler, which tells them apart by sender.
            RawCountsCheckbox.CheckedChanged += new EventHandler(checkBox_CheckedChanged);
            BaselineCheckbox = new CheckBox();
            BaselineCheckbox.BackColor = CHECKBOX_BACK_COLOR;
            BaselineCheckbox.Checked = true;
            BaselineCheckbox.AutoSize = true;
            BaselineCheckbox.Text = "Baseline";
            BaselineCheckbox.CheckedChanged += new EventHandler(checkBox_CheckedChanged);

            this.Controls.Add(RawCountsCheckbox);
            this.Controls.Add(BaselineCheckbox);
            // Raw counts is brought to front last, so it ends up on top of the baseline box and
            // both sit above the chart surface.
            BaselineCheckbox.BringToFront();
            RawCountsCheckbox.BringToFront();

            // The boxes start hidden; callers opt in through CheckBoxesVisible.
            CheckBoxesVisible = false;

            m_chart.Legend.TopLeftPos = 10;
            this.m_chart.Draw();
        }

        #endregion

        #region Properties

        /// <summary>
        /// A null or empty list means no filter, so checkbox toggles reach every sensor.
        /// </summary>
        private bool IsVisibleSensorsInitialized
        {
            get { return VisibleSensors != null && VisibleSensors.Count > 0; }
        }

        public CheckBox RawCountsCheckbox { get; set; }
        public CheckBox BaselineCheckbox { get; set; }
        public List<string> VisibleSensors { get; set; }
        public bool CheckBoxesVisible
        {
            // Reports true only when both boxes are visible.
            get { return RawCountsCheckbox.Visible && BaselineCheckbox.Visible; }
            set 
            {
                RawCountsCheckbox.Visible = value;
                BaselineCheckbox.Visible = value;
            }
        }
        /// <summary>
        /// AddSeries(string) reads this array on each call.
        /// </summary>
        public string[] SeriesNames
        {
            get { return m_sensorDataSeriesNames; }
            set { m_sensorDataSeriesNames = value; }
        }

        #endregion

        #region Public methods

        public void AddSeries(string sensorName)
        {
            AddSeries(sensorName, m_sensorDataSeriesNames);
        }

        public FastLine GetRawCountsSeries(string sensorName)
        {
            return SeriesDicts[RAW_COUNTS_SERIES_INDEX][sensorName];
        }

        public FastLine GetBaselineSeries(string sensorName)
        {
            return SeriesDicts[BASELINE_SERIES_INDEX][sensorName];
        }

        /// <summary>
        /// Unlike the checkbox handler, this ignores VisibleSensors and raises no CheckBoxChecked;
        /// it refreshes the legend scrollbar and redraws after the change.
        /// </summary>
        public virtual void SetRawCountsSeriesVisibility(string sensorName, bool isVisible)
        {
            FastLine fl = GetRawCountsSeries(sensorName);
            fl.Visible = isVisible;
            UpdateLegendScrollbarVisibility();
            InvalidateChart();
        }

        public virtual void SetBaselineSeriesVisibility(string sensorName, bool isVisible)
        {
            FastLine fl = GetBaselineSeries(sensorName);
            fl.Visible = isVisible;
            UpdateLegendScrollbarVisibility();
            InvalidateChart();
        }

        /// <summary>
        /// Brings one sensor's line into line with the current Raw counts box state.
        /// </summary>
        public virtual void UpdateRawCountsSeriesVisibility(string sensorName)
        {
            SetRawCountsSeriesVisibility(sensorName, RawCountsCheckbox.Checked);
        }

        public virtual void UpdateBaselineSeriesVisibility(string sensorName)
        {
            SetBaselineSeriesVisibility(sensorName, BaselineCheckbox.Checked);
        }

        /// <summary>
        /// Places Raw counts just above the legend's top-left corner and Baseline to its right on
        /// the same row. For example, with legend Left 10 and Top 40 and a box 20 high and 80 wide,
        /// Raw counts lands at (10, 20) and Baseline at (90, 20). It reads the legend's current
        /// bounds, so it has to run after the legend is laid out.
        /// </summary>
        public void UpdateCheckboxPosition()
        {
            RawCountsCheckbox.Left = m_chart.Legend.Left;
            RawCountsCheckbox.Top = m_chart.Legend.Top - RawCountsCheckbox.Height;
            BaselineCheckbox.Left = RawCountsCheckbox.Left + RawCountsCheckbox.Width;
            BaselineCheckbox.Top = RawCountsCheckbox.Top;
        }

        #endregion

        #region Private methods

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {            
            if (sender == RawCountsCheckbox)
            {
                // Unchecking one box disables the other, so the user can never have both kinds
                // hidden through the boxes.
                BaselineCheckbox.Enabled = RawCountsCheckbox.Checked;
                foreach (Series s in GetRawCountsSeries())
                {
                    // Series of sensors outside VisibleSensors keep their current visibility.
                    if (!IsVisibleSensorsInitialized || VisibleSensors.Contains(GetSeriesSensorName(s)))
                    {
                        s.Visible = RawCountsCheckbox.Checked;
                    }
                }
            }
            else if (sender == BaselineCheckbox)
            {
                RawCountsCheckbox.Enabled = BaselineCheckbox.Checked;
                foreach (Series s in GetBaselineSeries())
                {
                    if (!IsVisibleSensorsInitialized || VisibleSensors.Contains(GetSeriesSensorName(s)))
                    {
                        s.Visible = BaselineCheckbox.Checked;
                    }
                }
            }
            // The legend is refreshed and the event raised only after every series of the kind is
            // updated.
            m_chart.Legend.Invalidate();
            OnCheckBoxChecked(this, EventArgs.Empty);
        }

        /// <summary>
        /// Copies the dictionary's values into a new collection tied to this chart, so the handler
        /// can iterate them as Series.
        /// </summary>
        private SeriesCollection GetRawCountsSeries()
        {
            SeriesCollection result = new SeriesCollection(this.m_chart.Chart);
            foreach (Series s in SeriesDicts[RAW_COUNTS_SERIES_INDEX].Values)
            {
                result.Add(s);
            }
            return result;
        }

        private SeriesCollection GetBaselineSeries()
        {
            SeriesCollection result = new SeriesCollection(this.m_chart.Chart);
            foreach (Series s in SeriesDicts[BASELINE_SERIES_INDEX].Values)
            {
                result.Add(s);
            }
            return result;
        }

        #endregion

        #region Event raise methods

        protected void OnCheckBoxChecked(object sender, EventArgs args)
        {
            if (CheckBoxChecked != null)
            {
                CheckBoxChecked(sender, args);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// One light gray shared by both boxes.
        /// </summary>
        readonly Color CHECKBOX_BACK_COLOR = Color.FromArgb(234, 234, 234);

        private string[] m_sensorDataSeriesNames;

        #endregion
    }
}
