/*
 * Plots touch positions from sliders and touchpads as FastLine series, reading the X, Y and Z
 * series from SeriesDicts at indices 0, 1 and 2, keyed by series name. Each kind of widget
 * registers its series through its own Add method: sliders get one series, CSD touchpads get X and
 * Y, advanced CSD touchpads get two touch slots and CSX touchpads get five. Every slot after the
 * first is named "widget N", hidden from the legend and given the color of slot 0.
 * ProcessPositionPackets sends each position to the slot whose id matches and pads each series
 * with nulls. Three checkboxes above the legend toggle the X, Y and Z series, keep at least one
 * box checked and raise CheckBoxChecked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CapSense.Tuner.Utils.DataStructures;
using Steema.TeeChart.Styles;

namespace CapSense.Tuner.Controls.Charts
{
    public class CyPositionChart : CyChart
    {
        #region Constants

        /// <summary>
        /// Indices into SeriesDicts for the X, Y and Z series dictionaries, used by the per-widget
        /// getters.
        /// </summary>
        private const int X_POS_SERIES_INDEX = 0;
        private const int Y_POS_SERIES_INDEX = 1;
        private const int Z_POS_SERIES_INDEX = 2;

        /// <summary>
        /// The number of touch slots created and fed for each CSX touchpad; it is also the highest
        /// value m_touchCount can reach.
        /// </summary>
        private const int MAX_TOUCH_HISTORY = 5;

        /// <summary>
        /// Series names for sliders.
        /// </summary>
        private static readonly string[] m_sliderSeriesNames = new[] { "Position" };

        /// <summary>
        /// Series names for CSD touchpads.
        /// </summary>
        private static readonly string[] m_csdTouchpadSeriesNames = new[] { "X Position", "Y Position" };

        /// <summary>
        /// Series names for CSD Advanced touchpads.
        /// </summary>
        private static readonly string[] m_csdAdvTouchpadSeriesNames = new[] { "X Positions", "Y Positions" };

        /// <summary>
        /// Series names for CSX touchpads.
        /// </summary>
        private static readonly string[] m_csxTouchpadSeriesNames = new[] { "X Positions", "Y Positions", "Z Positions" };

        #endregion

        #region Event Handlers

        /// <summary>
        /// Raised at the end of every checkbox change, after series visibility and the enabled
        /// states of the checkboxes have been updated.
        /// </summary>
        public event EventHandler<EventArgs> CheckBoxChecked;

        #endregion

        #region Controls

        readonly Color CHECKBOX_BACK_COLOR = Color.FromArgb(234, 234, 234);

        #endregion

        #region Fields

        /// <summary>
        /// Membership in m_csxTouchpads or m_advTouchpads decides how many slot ids
        /// ProcessPositionPackets feeds for a widget; any other widget is fed with a null id.
        /// </summary>
        private readonly List<string> m_csxTouchpads = new List<string>();
        private readonly List<string> m_advTouchpads = new List<string>();
        /// <summary>
        /// The number of slot ids the Set...Visibility methods walk. It starts at 1, becomes at
        /// least 2 once an advanced touchpad is added and 5 once a CSX touchpad is added, and is
        /// never lowered.
        /// </summary>
        private int m_touchCount = 1;
        /// <summary>
        /// Every touchpad widget of any kind. Once VisibleWidgets is non-empty, the checkbox
        /// handler changes only series that belong to widgets in this list.
        /// </summary>
        private List<string> m_touchpads = new List<string>();

        #endregion

        #region Constructors

        public CyPositionChart()
        {
            // Sets the x axis to span 500 points.
            XAxisMaximum = 500;
            VisibleWidgets = new List<string>();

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
            ZPosCheckbox = new CheckBox();
            ZPosCheckbox.BackColor = CHECKBOX_BACK_COLOR;
            ZPosCheckbox.Checked = true;
            ZPosCheckbox.AutoSize = true;
            ZPosCheckbox.Text = "Z Position";
            ZPosCheckbox.CheckedChanged += checkBox_CheckedChanged;

            Controls.Add(XPosCheckbox);
            Controls.Add(YPosCheckbox);
            Controls.Add(ZPosCheckbox);

            XPosCheckbox.BringToFront();
            YPosCheckbox.BringToFront();
            ZPosCheckbox.BringToFront();

            // All three checkboxes start checked but hidden; callers reveal the ones that apply
            // through the ...CheckboxVisible properties.
            XCheckboxVisible = false;
            YCheckboxVisible = false;
            ZCheckboxVisible = false;

            m_chart.Axes.Left.Automatic = true;
            m_chart.Legend.TopLeftPos = 10;
            m_chart.Draw();
        }

        #endregion

        #region Properties

        private bool IsVisibleWidgetsInitialized
        {
            // True only when VisibleWidgets is non-null and holds at least one name. While this is
            // false, the checkbox handler applies to every series in the matching dictionary.
            get { return VisibleWidgets != null && VisibleWidgets.Count > 0; }
        }

        public CheckBox XPosCheckbox { get; set; }

        public CheckBox YPosCheckbox { get; set; }

        public CheckBox ZPosCheckbox { get; set; }

        public List<string> VisibleWidgets { get; set; }

        public bool XCheckboxVisible
        {
            get { return XPosCheckbox.Visible; }
            set { XPosCheckbox.Visible = value; }
        }

        public bool YCheckboxVisible
        {
            get { return YPosCheckbox.Visible; }
            set { YPosCheckbox.Visible = value; }
        }

        public bool ZCheckboxVisible
        {
            get { return ZPosCheckbox.Visible; }
            set { ZPosCheckbox.Visible = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sliders are not added to m_touchpads, so once VisibleWidgets is filled the X, Y and Z
        /// checkboxes no longer change slider series.
        /// </summary>
        public void AddSliderSeries(string widgetName)
        {
            AddSeries(widgetName, m_sliderSeriesNames);
        }
        /// <summary>
        /// Add the series information into the SeriesDict
        /// </summary>
        /// <param name="widgetName">Corresponding touchpad widget</param>
        public void AddCsdTouchpadSeries(string widgetName)
        {
            AddSeries(widgetName, m_csdTouchpadSeriesNames);

            m_touchpads.Add(widgetName);
        }

        public void AddAdvancedCsdTouchpadSeries(string widgetName)
        {
            // Advanced touchpads report two touches, so the visibility setters must walk at least
            // slot ids 0 and 1.
            m_touchCount = Math.Max(m_touchCount, 2);

            AddSeries(widgetName, m_csdAdvTouchpadSeriesNames);

            m_touchpads.Add(widgetName);
            m_advTouchpads.Add(widgetName);
            // The second touch is named "widget 1" and registered with the three X, Y and Z names,
            // while the first touch uses only the two-name set.
            var secondTouchSeriesName = GetSeriesName(widgetName, 1);
            AddSeries(secondTouchSeriesName, m_csxTouchpadSeriesNames);

            // The slot 1 series copy the X and Y colors of slot 0 and stay out of the legend, so
            // both touches appear as one legend entry per axis.
            var secondTouchSeries = SeriesDicts[0][secondTouchSeriesName];
            secondTouchSeries.ShowInLegend = false;
            secondTouchSeries.Color = SeriesDicts[0][widgetName].Color;

            var secondTouchySeries = SeriesDicts[1][secondTouchSeriesName];
            secondTouchySeries.ShowInLegend = false;
            secondTouchySeries.Color = SeriesDicts[1][widgetName].Color;
        }

        public void AddCsxTouchpadSeries(string widgetName)
        {
            // A CSX touchpad keeps five touch slots, so the visibility setters must walk all five
            // ids.
            m_touchCount = Math.Max(m_touchCount, MAX_TOUCH_HISTORY);

            m_touchpads.Add(widgetName);
            m_csxTouchpads.Add(widgetName);

            FastLine firstTouchXSeries = null;
            FastLine firstTouchYSeries = null;
            FastLine firstTouchZSeries = null;

            for (var i = 0; i < MAX_TOUCH_HISTORY; ++i)
            {
                var seriesName = GetSeriesName(widgetName, i);
                AddSeries(seriesName, m_csxTouchpadSeriesNames);

                // Slot 0 is created first and its series are kept, so that slots 1 to 4 can copy
                // its X, Y and Z colors.
                if (i == 0)
                {
                    firstTouchXSeries = SeriesDicts[0][seriesName];
                    firstTouchYSeries = SeriesDicts[1][seriesName];
                    firstTouchZSeries = SeriesDicts[2][seriesName];
                }
                else
                {
                    //Historical touches won't show up as separate series in the legend
                    var touchXSeries = SeriesDicts[0][seriesName];
                    touchXSeries.ShowInLegend = false;
                    touchXSeries.Color = firstTouchXSeries.Color;

                    var touchYSeries = SeriesDicts[1][seriesName];
                    touchYSeries.ShowInLegend = false;
                    touchYSeries.Color = firstTouchYSeries.Color;

                    var touchZSeries = SeriesDicts[2][seriesName];
                    touchZSeries.ShowInLegend = false;
                    touchZSeries.Color = firstTouchZSeries.Color;
                }
            }

        }

        private string GetSeriesName(string widgetName, int id)
        {
            // Slot 0 uses the bare widget name and other slots add a space and the id, so "Pad"
            // with id 3 becomes "Pad 3".
            return (id == 0) ? widgetName : String.Format("{0} {1}", widgetName, id);
        }

        /// <summary>
        /// For each widget in the container, turns its packets into points on that widget's slot
        /// series. Widgets missing from checkedWidgets are still fed, but with placeholder packets.
        /// </summary>
        public void ProcessPositionPackets(CyChartPacketContainer packetContainer, List<string> checkedWidgets)
        {
            var allWidgets = packetContainer.GetAllWidgets();

            foreach (var widgetName in allWidgets)
            {
                var points = packetContainer.GetWidgetPacketList(widgetName);

                // Each packet is replaced by one with the same widget name and timestamp, holding
                // one null packet for each original position, so the hidden widget's series still
                // receive entries for every packet.
                if (!checkedWidgets.Contains(widgetName))
                {
                    // for not visible widgets set null values
                    var nullPoints = new List<CyChartPositionPacket>();
                    for (var i = 0; i < points.Count; ++i)
                    {
                        var nullPoint = new CyChartPositionPacket(points[i].WidgetName, points[i].TimeStamp);
                        nullPoints.Add(nullPoint);
                        for (var j = 0; j < points[i].Positions.Count; ++j)
                        {
                            nullPoint.AddNullPacket();
                        }
                    }
                    points = nullPoints;
                }

                for (var pointsIndex = 0; pointsIndex < points.Count; ++pointsIndex)
                {
                    var point = points[pointsIndex];

                    // CSX touchpads are fed slot ids 0 to 4 and advanced touchpads 0 and 1; the
                    // check for CSX touchpads comes first.
                    if (m_csxTouchpads.Contains(widgetName))
                    {
                        for (var id = 0; id < MAX_TOUCH_HISTORY; ++id)
                            AddPositionsById(widgetName, point, id);
                    }
                    else if (m_advTouchpads.Contains(widgetName))
                    {
                        for (var id = 0; id < 2; ++id)
                            AddPositionsById(widgetName, point, id);
                    }
                    else
                    {
                        // A null id makes the getters look up the slot 0 series (they map null to
                        // 0), while the id filter in AddPositionsById keeps only positions whose
                        // Id equals null.
                        AddPositionsById(widgetName, point, null);
                    }
                }
            }
        }

        /// <summary>
        /// Appends X, Y and Z values from every position in the packet whose Id equals id to that
        /// slot's series. Series that do not exist are skipped, and each existing series then gets
        /// a null point if nothing matched.
        /// </summary>
        private void AddPositionsById(string widgetName, CyChartPositionPacket packet, int? id)
        {
            var xSeries = GetXPosSeries(widgetName, id);
            var ySeries = GetYPosSeries(widgetName, id);
            var zSeries = GetZPosSeries(widgetName, id);
            var count1 = 0;
            var count2 = 0;
            var count3 = 0;

            for (var i = 0; i < packet.Positions.Count; ++i)
            {
                if (xSeries != null)
                {
                    if (packet.Positions[i].Id == id)
                    {
                        xSeries.Add(packet.Positions[i].PosX);
                        ++count1;
                    }
                }
                if (ySeries != null)
                {
                    if (packet.Positions[i].Id == id)
                    {
                        ySeries.Add(packet.Positions[i].PosY);
                        ++count2;
                    }
                }
                if (zSeries != null)
                {
                    if (packet.Positions[i].Id == id)
                    {
                        zSeries.Add(packet.Positions[i].PosZ);
                        ++count3;
                    }
                }
            }

            // 1 - count is positive only when no position matched, so a slot with no touch in this
            // packet gets exactly one null point and a slot with a match gets none.
            AddExtraNulls(xSeries, 1 - count1);
            AddExtraNulls(ySeries, 1 - count2);
            AddExtraNulls(zSeries, 1 - count3);

            RemoveExtraPoints(xSeries);
            RemoveExtraPoints(ySeries);
            RemoveExtraPoints(zSeries);
        }

        /// <summary>
        /// Does nothing for a missing series or a count of zero or less; otherwise adds count null
        /// values in a single call.
        /// </summary>
        private void AddExtraNulls(FastLine line, int count)
        {
            if (line == null || count <= 0)
                return;
            line.Add(new int?[count]);
        }

        /// <summary>
        /// A null id is treated as slot 0. Returns null when SeriesDicts has no X dictionary or
        /// that dictionary has no series with the built name.
        /// </summary>
        public FastLine GetXPosSeries(string widgetName, int? id = 0)
        {
            var ident = id.HasValue ? id.Value : 0;
            var seriesName = GetSeriesName(widgetName, ident);
            return (SeriesDicts.Count > 0 && SeriesDicts[X_POS_SERIES_INDEX].ContainsKey(seriesName))
                       ? SeriesDicts[X_POS_SERIES_INDEX][seriesName]
                       : null;
        }

        public FastLine GetYPosSeries(string widgetName, int? id = 0)
        {
            var ident = id.HasValue ? id.Value : 0;
            var seriesName = GetSeriesName(widgetName, ident);
            return (SeriesDicts.Count > 1 && SeriesDicts[Y_POS_SERIES_INDEX].ContainsKey(seriesName))
                       ? SeriesDicts[Y_POS_SERIES_INDEX][seriesName]
                       : null;
        }

        public FastLine GetZPosSeries(string widgetName, int? id = 0)
        {
            var ident = id.HasValue ? id.Value : 0;
            var seriesName = GetSeriesName(widgetName, ident);
            return (SeriesDicts.Count > 2 && SeriesDicts[Z_POS_SERIES_INDEX].ContainsKey(seriesName))
                       ? SeriesDicts[Z_POS_SERIES_INDEX][seriesName]
                       : null;
        }

        /// <summary>
        /// Walks slot ids 0 to m_touchCount - 1 and skips slots this widget does not have, so a
        /// slider with m_touchCount at 5 changes only its slot 0 series. The chart is then
        /// invalidated so the change is redrawn.
        /// </summary>
        public void SetXPosSeriesVisibility(string widgetName, bool isVisible)
        {
            for (var i = 0; i < m_touchCount; ++i)
            {
                var series = GetXPosSeries(widgetName, i);
                if (series != null)
                {
                    series.Visible = isVisible;
                }
            }

            InvalidateChart();
        }

        public void SetYPosSeriesVisibility(string widgetName, bool isVisible)
        {
            for (var i = 0; i < m_touchCount; ++i)
            {
                var series = GetYPosSeries(widgetName, i);
                if (series != null)
                {
                    series.Visible = isVisible;
                }
            }

            InvalidateChart();
        }

        public void SetZPosSeriesVisibility(string widgetName, bool isVisible)
        {
            for (var i = 0; i < m_touchCount; ++i)
            {
                var series = GetZPosSeries(widgetName, i);
                if (series != null)
                {
                    series.Visible = isVisible;
                }
            }

            InvalidateChart();
        }

        /// <summary>
        /// Applies the X checkbox's current state to all slots of one widget; Y and Z below do the
        /// same for their axes.
        /// </summary>
        public virtual void UpdateXPosSeriesVisibility(string widgetName)
        {
            SetXPosSeriesVisibility(widgetName, XPosCheckbox.Checked);
        }

        public virtual void UpdateYPosSeriesVisibility(string widgetName)
        {
            SetYPosSeriesVisibility(widgetName, YPosCheckbox.Checked);
        }

        public virtual void UpdateZPosSeriesVisibility(string widgetName)
        {
            SetZPosSeriesVisibility(widgetName, ZPosCheckbox.Checked);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Finds which checkbox fired, updates the visibility of that axis's series, then adjusts
        /// the enabled states of the checkboxes, invalidates the legend and raises CheckBoxChecked.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // set series visibility
            if (sender == XPosCheckbox)
            {
                foreach(Series serie in GetXPosSeries())
                {
                    // GetSeriesSensorName maps a series back to its widget name, so that before
                    // VisibleWidgets is filled every series follows the box and afterwards only
                    // touchpad series do.
                    if (!IsVisibleWidgetsInitialized ||  m_touchpads.Contains(GetSeriesSensorName(serie)))
                    {
                        serie.Visible = XPosCheckbox.Checked;
                    }
                }
            }
            else if (sender == YPosCheckbox)
            {
                foreach (Series serie in GetYPosSeries())
                {
                    if (!IsVisibleWidgetsInitialized || m_touchpads.Contains(GetSeriesSensorName(serie)))
                    {
                        serie.Visible = YPosCheckbox.Checked;
                    }
                }
            }
            else if (sender == ZPosCheckbox)
            {
                foreach (Series serie in GetZPosSeries())
                {
                    if (!IsVisibleWidgetsInitialized || m_touchpads.Contains(GetSeriesSensorName(serie)))
                    {
                        serie.Visible = ZPosCheckbox.Checked;
                    }
                }
            }

            // A box is enabled only while one of the other two is checked, so the last checked box
            // cannot be cleared; for example, with Y and Z unchecked, X is disabled.
            XPosCheckbox.Enabled = YPosCheckbox.Checked || ZPosCheckbox.Checked;
            YPosCheckbox.Enabled = XPosCheckbox.Checked || ZPosCheckbox.Checked;
            ZPosCheckbox.Enabled = XPosCheckbox.Checked || YPosCheckbox.Checked;

            m_chart.Legend.Invalidate();

            // feedback for widget table
            OnCheckBoxChecked(this, EventArgs.Empty);
        }

        /// <summary>
        /// Lays the checkboxes out in a row just above the legend, from left to right X, Y, Z, each
        /// placed after the width of the one before; it depends on the legend's current position.
        /// </summary>
        public void UpdateCheckboxPosition()
        {
            XPosCheckbox.Left = m_chart.Legend.Left;
            XPosCheckbox.Top = m_chart.Legend.Top - XPosCheckbox.Height;

            YPosCheckbox.Left = XPosCheckbox.Left + XPosCheckbox.Width;
            YPosCheckbox.Top = XPosCheckbox.Top;

            ZPosCheckbox.Left = YPosCheckbox.Left + YPosCheckbox.Width;
            ZPosCheckbox.Top = XPosCheckbox.Top;
        }

        /// <summary>
        /// Builds a new SeriesCollection from every series in SeriesDicts[0]. Indexing the list
        /// directly throws if that dictionary has not been created yet; the Y and Z versions need
        /// indices 1 and 2.
        /// </summary>
        private SeriesCollection GetXPosSeries()
        {
            var seriesCollection = new SeriesCollection(m_chart.Chart);
            foreach (var series in SeriesDicts[0].Values)
            {
                seriesCollection.Add(series);
            }
            return seriesCollection;
        }


        private SeriesCollection GetYPosSeries()
        {
            var seriesCollection = new SeriesCollection(m_chart.Chart);
            foreach (var series in SeriesDicts[1].Values)
            {
                seriesCollection.Add(series);
            }
            return seriesCollection;
        }

        private SeriesCollection GetZPosSeries()
        {
            var seriesCollection = new SeriesCollection(m_chart.Chart);
            foreach (var series in SeriesDicts[2].Values)
            {
                seriesCollection.Add(series);
            }
            return seriesCollection;
        }

        #endregion

        // wrap event
        protected void OnCheckBoxChecked(object sender, EventArgs args)
        {
            // Copying the handler to a local first means a subscriber removed between the null
            // check and the call cannot make the call fail.
            EventHandler<EventArgs> handler = CheckBoxChecked;
            if (handler != null)
            {
                handler(sender, args);
            }
        }
    }
}
