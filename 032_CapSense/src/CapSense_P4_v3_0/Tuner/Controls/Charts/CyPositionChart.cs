/*
 * Plots touch position over time for each widget, with a pair of X/Y checkboxes drawn over the
 * chart above the legend. Each checkbox shows or hides all X or all Y position lines. A widget
 * with two coordinates gets two series, stored in SeriesDicts at index 0 (X) and index 1 (Y); a
 * single-coordinate widget gets only an index 0 series. While one checkbox is unchecked the other
 * is disabled, so both can never be off at once. Every toggle ends by raising CheckBoxChecked.
 */
using System;
using Steema.TeeChart.Styles;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace CapSense_P4_v3_0.Tuner.Controls.Charts
{
    public class CyPositionChart : CyChart
    {
        readonly Color CHECKBOX_BACK_COLOR = Color.FromArgb(234, 234, 234);
        const int X_POS_SERIES_INDEX = 0;
        const int Y_POS_SERIES_INDEX = 1;
        /// <summary>
        /// Series names passed to the base AddSeries. "X Position" comes first, matching
        /// X_POS_SERIES_INDEX 0, and "Y Position" second, matching Y_POS_SERIES_INDEX 1.
        /// </summary>
        string[] m_posSeriesNames;
        string[] m_posSeriesNamesXY;
        /// <summary>
        /// Names of every widget added with both X and Y series. Once VisibleWidgets has entries,
        /// the checkbox toggles apply only to these widgets.
        /// </summary>
        List<string> m_visibleTouchpads = new List<string>();

        public CyPositionChart()
        {
            // Plot area width.
            XAxisMaximum = 500;

            // Plot area settings.
            m_posSeriesNames = new string[1];
            m_posSeriesNames[0] = "Position";
            m_posSeriesNamesXY = new string[2];
            m_posSeriesNamesXY[0] = "X Position";
            m_posSeriesNamesXY[1] = "Y Position";
            VisibleWidgets = new List<string>();

            // Setup Session checkboxes.
            XPosCheckbox = new CheckBox();
            XPosCheckbox.BackColor = CHECKBOX_BACK_COLOR;
            XPosCheckbox.Checked = true;
            XPosCheckbox.AutoSize = true;
            XPosCheckbox.Text = "X Position";
            XPosCheckbox.CheckedChanged += checkBox_CheckedChanged;

            YPosCheckbox = new CheckBox();
            YPosCheckbox.BackColor = CHECKBOX_BACK_COLOR;
            YPosCheckbox.Checked = true;
            YPosCheckbox.AutoSize = true;
            YPosCheckbox.Text = "Y Position";
            YPosCheckbox.CheckedChanged += checkBox_CheckedChanged;

            // We're going to move the chart, so bring checkboxes to the
            // front of the chart.
            this.Controls.Add(XPosCheckbox);
            this.Controls.Add(YPosCheckbox);

            // Y is brought forward first and X second, so X ends up on top.
            YPosCheckbox.BringToFront();
            XPosCheckbox.BringToFront();

            // Hide checkboxes until the Session is started.
            CheckBoxesVisible = false;

            m_chart.Legend.TopLeftPos = 10;
            m_chart.Draw();
        }

        /// <summary>
        /// True only when VisibleWidgets holds at least one name. While it is null or empty, the
        /// checkboxes toggle every position series.
        /// </summary>
        private bool IsVisibleWidgetsInitialized
        {
            get { return (VisibleWidgets != null && VisibleWidgets.Count > 0); }
        }

        #region Properties

        public CheckBox XPosCheckbox { get; set; }
        public CheckBox YPosCheckbox { get; set; }
        public List<string> VisibleWidgets { get; set; }

        /// <summary>
        /// Reads true only when both boxes are visible; setting it shows or hides both together.
        /// </summary>
        public bool CheckBoxesVisible
        {
            get { return XPosCheckbox.Visible && YPosCheckbox.Visible; }
            set
            {
                XPosCheckbox.Visible = value;
                YPosCheckbox.Visible = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A widget with hasXY gets "X Position" and "Y Position" series and is recorded as a
        /// touchpad. Any other widget gets a single "Position" series, which lands in the X slot.
        /// </summary>
        public void AddSeries(string widgetName, bool hasXY)
        {
            if (hasXY)
            {
                AddSeries(widgetName, m_posSeriesNamesXY);
                m_visibleTouchpads.Add(widgetName);
            }
            else
            {
                AddSeries(widgetName, m_posSeriesNames);
            }
        }

        /// <summary>
        /// There is no containment check, so the widget must already have been added through
        /// AddSeries.
        /// </summary>
        public FastLine GetXPosSeries(string widgetName)
        {
            return SeriesDicts[X_POS_SERIES_INDEX][widgetName];
        }

        /// <summary>
        /// Returns null when no widget has a Y series yet, or when this widget has none, such as a
        /// single-coordinate widget.
        /// </summary>
        public FastLine GetYPosSeries(string widgetName)
        {
            if ((SeriesDicts.Count > Y_POS_SERIES_INDEX) && SeriesDicts[Y_POS_SERIES_INDEX].ContainsKey(widgetName))
            {
                return SeriesDicts[Y_POS_SERIES_INDEX][widgetName];
            }
            else
            {
                return null;
            }
        }
            
        public virtual void SetXPosSeriesVisibility(string widgetName, bool isVisible)
        {
            FastLine series = GetXPosSeries(widgetName);
            series.Visible = isVisible;
            InvalidateChart();
        }

        public virtual void SetYPosSeriesVisibility(string widgetName, bool isVisible)
        {
            FastLine series = GetYPosSeries(widgetName);
            // A null series, which means the widget has no Y data, turns this call into a no-op.
            if (series != null)
            {
                series.Visible = isVisible;
                InvalidateChart();
            }
        }

        /// <summary>
        /// Matches the widget's X line to the X checkbox's current state.
        /// </summary>
        public virtual void UpdateXPosSeriesVisibility(string widgetName)
        {
            SetXPosSeriesVisibility(widgetName, XPosCheckbox.Checked);
        }

        public virtual void UpdateYPosSeriesVisibility(string widgetName)
        {
            SetYPosSeriesVisibility(widgetName, YPosCheckbox.Checked);
        }

        #endregion

        #region Event Handlers

        void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Handle chart visibility only. Actual data visibility
            // is handled by the SensorSignalChart.
            if (sender == XPosCheckbox)
            {
                // While X is unchecked, the Y box is disabled and stays checked, so at least one
                // of the two remains on.
                YPosCheckbox.Enabled = XPosCheckbox.Checked;
                foreach (Series series in GetXPosSeries())
                {
                    // With VisibleWidgets empty, every series follows the box. Otherwise only
                    // series whose sensor name is a recorded touchpad are switched.
                    if (!IsVisibleWidgetsInitialized || m_visibleTouchpads.Contains(GetSeriesSensorName(series)))
                    {
                        series.Visible = XPosCheckbox.Checked;
                    }
                }
            }
            else if (sender == YPosCheckbox)
            {
                XPosCheckbox.Enabled = YPosCheckbox.Checked;
                foreach (Series series in GetYPosSeries())
                {
                    if (!IsVisibleWidgetsInitialized || m_visibleTouchpads.Contains(GetSeriesSensorName(series)))
                    {
                        series.Visible = YPosCheckbox.Checked;
                    }
                }
            }
            // This is a workaround for the TeeChart visibility handling bug.
            m_chart.Legend.Invalidate();

            // Listeners are notified only after the series visibility has been set.
            OnCheckBoxChecked(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> CheckBoxChecked;

        /// <summary>
        /// Reads the legend's current bounds. X is placed directly above the legend's left edge,
        /// and Y immediately to its right on the same row.
        /// </summary>
        public void UpdateCheckboxPosition()
        {
            XPosCheckbox.Left = m_chart.Legend.Left;
            XPosCheckbox.Top = m_chart.Legend.Top - XPosCheckbox.Height;
            YPosCheckbox.Left = XPosCheckbox.Left + XPosCheckbox.Width;
            YPosCheckbox.Top = XPosCheckbox.Top;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Copies the X dictionary's series into a new collection bound to this chart, so the
        /// checkbox handler can iterate them as Series.
        /// </summary>
        SeriesCollection GetXPosSeries()
        {
            SeriesCollection sc = new SeriesCollection(m_chart.Chart);
            foreach (FastLine series in SeriesDicts[X_POS_SERIES_INDEX].Values)
            {
                sc.Add(series);
            }
            return sc;
        }

        SeriesCollection GetYPosSeries()
        {
            SeriesCollection sc = new SeriesCollection(m_chart.Chart);
            foreach (FastLine series in SeriesDicts[Y_POS_SERIES_INDEX].Values)
            {
                sc.Add(series);
            }
            return sc;
        }

        #endregion

        #region Events

        protected void OnCheckBoxChecked(object sender, EventArgs args)
        {
            // The handler is copied to a local before the null check, so a concurrent unsubscribe
            // between the check and the call cannot cause a null invocation.
            EventHandler<EventArgs> handler = CheckBoxChecked;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        #endregion
    }
}
