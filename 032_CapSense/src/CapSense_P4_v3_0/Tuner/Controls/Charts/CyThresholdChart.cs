/*
 * Draws a widget's threshold lines over a single-series chart. For each widget it can add a noise
 * threshold, a finger threshold, and two hysteresis lines below and above the finger threshold.
 * Each line is a draggable colored line with a labeled annotation and has a dotted, washed-out
 * twin that holds the last applied value. All lines live in ThresholdLines under names such as
 * "<widget> FT" or "<widget> -H Faded". Lines of the same widget and faded state link to each
 * other through DependentLines, so moving one moves the others, and dummy entries stand in for
 * partners not yet added. Dragging runs line_DragLine while moving and line_EndDragLine at the
 * end, while each series redraw recomputes the Y axis maximum from the series maxima and the
 * largest threshold.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;

namespace CapSense_P4_v3_0.Tuner.Controls.Charts
{
    /// <summary>
    /// The Y axis is the value axis for every threshold line; each line's Value and each data
    /// Position is in Y axis units.
    /// </summary>
    public class CyThresholdChart : CySingleSeriesChart
    {
        /// <summary>
        /// Keyed by full line name, holding both live and faded lines; the event handlers and drag
        /// handlers scan it to find the data belonging to a chart line.
        /// </summary>
        public Dictionary<string, CyColorLineData> ThresholdLines { get; set; }
        public Dictionary<string, CyColorLineData> FadedLines { get; set; }
        /// <summary>
        /// The annotation whose tooltip is showing, so the mouse handler clears the tooltip only
        /// when the cursor leaves that same annotation.
        /// </summary>
        private CyAnnotation m_toolTipAnnotation;
        private ToolTip m_toolTip = new ToolTip();
        /// <summary>
        /// Latest maximum Y value per visible series, combined in fastline_AfterDrawValues to pick
        /// the axis maximum.
        /// </summary>
        private Dictionary<Series, double> m_seriesMaxValues;
        /// <summary>
        /// Lower bound for the Y axis maximum; starts at the initial axis maximum and is only ever
        /// raised by UpdateMaxThresholdValue.
        /// </summary>
        private int m_maxThreshold; 
        /// <summary>
        /// Last applied value of each faded line, keyed by faded line name; entries are never
        /// removed, so a line removed and added again starts from the value applied before.
        /// </summary>
        private Dictionary<string, CyFadedLineInfo> m_fadedLinesValues;

        #region Custom Events

        /// <summary>
        /// Raised at the end of a drag, just before ThresholdValueChanged, once for the dragged
        /// line and once per dependent line.
        /// </summary>
        public event EventHandler<CyColorLineEventArgs> LinePositionChanged;

        /// <summary>
        /// Raised after a drag and by SetThresholdValue; in the latter the arguments are built
        /// before the value changes, so they carry the previous value.
        /// </summary>
        public event EventHandler<CyColorLineEventArgs> ThresholdValueChanged;

        public event EventHandler<CyColorLineEventArgs> ThresholdLineAdded;

        public event EventHandler<CyColorLineEventArgs> ThresholdLineRemoved;

        #endregion

        /// <summary>
        /// Uses "Series1" as the name of the single series.
        /// </summary>
        public CyThresholdChart()
            : this("Series1")
        {
        }

        /// <summary>
        /// Wires the chart's mouse, zoom, resize and redraw events so labels and tooltips follow
        /// the lines whenever the plot area changes.
        /// </summary>
        public CyThresholdChart(string seriesName)
            : base(seriesName)
        {
            ThresholdLines = new Dictionary<string, CyColorLineData>();
            m_toolTipAnnotation = new CyAnnotation();
            // Starting axis maximum of 50; since m_maxThreshold copies it, later rescaling never
            // sets the axis below 50.
            YAxisMaximum = 50;
            m_maxThreshold = YAxisMaximum;
            m_seriesMaxValues = new Dictionary<Series, double>();
            m_fadedLinesValues = new Dictionary<string, CyFadedLineInfo>();
            
            // All four line events feed the axis floor, so adding, removing, moving or retyping a
            // threshold can raise it.
            ThresholdValueChanged += UpdateMaxThresholdValue;
            ThresholdLineAdded += UpdateMaxThresholdValue;
            ThresholdLineRemoved += UpdateMaxThresholdValue;
            LinePositionChanged += UpdateMaxThresholdValue;

            // Shows a tooltip naming the line whose label is under the cursor: "Current Value" for
            // faded lines, which hold the applied value, and "New Value" for live ones.
            m_chart.MouseMove += delegate(object sender, MouseEventArgs e)
                                     {
                                         for (int i = 0; i < ThresholdLines.Count; i++)
                                         {
                                             CyColorLineData clData = ThresholdLines.ElementAt(i).Value;
                                             
                                             if (clData.Annotation.Clicked(e.Location))
                                             {
                                                 // A tooltip is set only when none is showing, so
                                                 // with overlapping labels the first one hit keeps
                                                 // the tooltip.
                                                 if (m_toolTip.GetToolTip(m_chart) == string.Empty)
                                                 {
                                                     string lineValueToDispaly = clData.IsFaded ? "Current Value" : "New Value";
                                                     string s = string.Format("{0} {1}", clData.DisplayName, lineValueToDispaly);
                                                     m_toolTip.SetToolTip(m_chart, s);
                                                     m_toolTipAnnotation = clData.Annotation;
                                                 }
                                             }
                                             else if (m_toolTipAnnotation == clData.Annotation)
                                             {
                                                 // Clears the tooltip only when the cursor has left
                                                 // the label that set it, so moving over other lines
                                                 // does not erase it.
                                                 m_toolTip.SetToolTip(m_chart, string.Empty);
                                             }
                                         }
                                     };

            // After a zoom is undone, each line is put back at its stored Position through the
            // drag path, which also turns the drag limits back on.
            m_chart.UndoneZoom += delegate
                                      {
                                          UpdateColorLinesPosition();
                                      };

            // While zoomed the visible range differs from the full axis, so lines may be dragged
            // past the visible limits and only the labels are moved.
            m_chart.Zoomed += delegate
                                  {
                                      foreach (CyColorLineData clData in ThresholdLines.Values)
                                      {
                                          clData.Line.NoLimitDrag = true;
                                          UpdateAnnotationPosition(clData);
                                      }
                                  };

            // A resize changes the pixel mapping of the axis, so every line and label is
            // re-placed.
            m_chart.SizeChanged += delegate
                                       {
                                           UpdateColorLinesPosition();
                                       };

            // Label positions are in pixels computed from the axis, so they are refreshed before
            // every axis draw.
            m_chart.BeforeDrawAxes +=
                delegate
                    {
                        foreach (CyColorLineData clData in ThresholdLines.Values)
                        {
                            UpdateAnnotationPosition(clData);
                        }

                    };
        }

        /// <summary>
        /// Adds the faded noise line first and then the live one linked to it; a value remembered
        /// from ApplyNewThresholds replaces initialValue for the faded line.
        /// </summary>
        public void AddNoiseThresholdLine(string widgetName, int value, int initialValue, Color color)
        {
            string noiseThreshName = GetLineName(CyEThresholdLineType.NoiseThreshold, widgetName);
            string noiseThreshDisplayName = noiseThreshName;

            string fadedNoiseThreshName = GetFadedLineName(noiseThreshName);
            // A remembered applied value wins over the caller's initialValue.
            if (m_fadedLinesValues.ContainsKey(fadedNoiseThreshName))
            {
                initialValue = m_fadedLinesValues[fadedNoiseThreshName].ThresholdValue;
            }

            Color fadedColor = GetFadedColor(color);
            // Passing null as the twin makes this the faded line; -1 for the finger and hysteresis
            // values is harmless, since AddThresholdLine reads them only for finger and hysteresis
            // types.
            CyColorLineData fadedLine = AddThresholdLine(CyEThresholdLineType.NoiseThreshold, fadedNoiseThreshName, noiseThreshDisplayName, initialValue, fadedColor,
                                                         initialValue,
                                                         -1, -1, null);

            // Passing the faded line as twin makes this the live, draggable line.
            AddThresholdLine(CyEThresholdLineType.NoiseThreshold, noiseThreshName, noiseThreshDisplayName, value, color, value, -1,
                             -1,
                             fadedLine);
        }

        /// <summary>
        /// Same faded-then-live order as for noise lines; hValue and initialHValue give the
        /// hysteresis width used for dummy partners when the hysteresis lines are not on the chart
        /// yet.
        /// </summary>
        public void AddFingerThresholdLine(string widgetName, int value, int initialValue, Color color, int hValue,
                                           int initialHValue)
        {
            // Line names follow the pattern "<widget> FT", and everything before the first space
            // is later taken as the widget name.
            string fingerThreshName = GetLineName(CyEThresholdLineType.FingerThreshold, widgetName);
            string fingerThreshDisplayName = fingerThreshName;
            string fadedFingerThreshName = GetFadedLineName(fingerThreshName);
            if (m_fadedLinesValues.ContainsKey(fadedFingerThreshName))
            {
                initialValue = m_fadedLinesValues[fadedFingerThreshName].ThresholdValue;
            }

            Color fadedColor = GetFadedColor(color);
            CyColorLineData fadedLine =
                AddThresholdLine(CyEThresholdLineType.FingerThreshold, fadedFingerThreshName,
                                 fingerThreshDisplayName, initialValue, fadedColor, initialValue, initialValue,
                                 initialHValue, null);

            AddThresholdLine(CyEThresholdLineType.FingerThreshold, fingerThreshName, fingerThreshDisplayName, value, color,
                             value,
                             value, hValue,
                             fadedLine);
        }

        /// <summary>
        /// Here value is the hysteresis width and ftValue the finger threshold, so the lines go at
        /// ftValue - value and ftValue + value; e.g. ftValue 100 and value 10 give -H at 90 and +H
        /// at 110.
        /// </summary>
        public void AddHysteresisLines(string widgetName, Color color, int value, int initialValue, int ftValue,
                                       int initialFtValue)
        {
            string minusHysteresisName = GetLineName(CyEThresholdLineType.MinusHysteresis, widgetName);
            string plusHysteresisName = GetLineName(CyEThresholdLineType.PlusHysteresis, widgetName);
            string fadedMinusLineName = GetFadedLineName(minusHysteresisName);
            string fadedPlusLineName = GetFadedLineName(plusHysteresisName);
            // The remembered minus width is used if present, otherwise the plus width; both hold
            // the same width when applied together.
            if (m_fadedLinesValues.ContainsKey(fadedMinusLineName))
            {
                CyFadedLineInfo fadedThldInfo = m_fadedLinesValues[fadedMinusLineName];
                initialValue = fadedThldInfo.ThresholdValue;
            }
            else if (m_fadedLinesValues.ContainsKey(fadedPlusLineName))
            {
                CyFadedLineInfo fadedThldInfo = m_fadedLinesValues[fadedPlusLineName];
                initialValue = fadedThldInfo.ThresholdValue;
            }
            
            // Substring match on the key: any remembered finger threshold whose name contains
            // widgetName supplies the faded finger value, and the last such entry enumerated wins.
            foreach (var fadedThldInfo in m_fadedLinesValues)
            {
                if (fadedThldInfo.Key.Contains(widgetName))
                {
                    CyFadedLineInfo val = fadedThldInfo.Value;
                    if (val.ThresholdType == CyEThresholdLineType.FingerThreshold)
                    {
                        initialFtValue = fadedThldInfo.Value.ThresholdValue;
                    }
                }
            }

            Color fadedColor = GetFadedColor(color);
            // The position passed here is overridden in AddThresholdLine when a faded finger line
            // of the widget already exists, which is then placed from that line's threshold.
            CyColorLineData fadedLine =
                AddThresholdLine(CyEThresholdLineType.MinusHysteresis, fadedMinusLineName,
                                 minusHysteresisName,
                                 initialFtValue - initialValue, fadedColor, initialValue, initialFtValue,
                                 initialValue, null);

            // The live minus line gets the caller's current values; its third value argument is
            // the width stored as its threshold.
            AddThresholdLine(CyEThresholdLineType.MinusHysteresis, minusHysteresisName, minusHysteresisName,
                             ftValue - value, color,
                             value, ftValue, value,
                             fadedLine);

            // Reuses fadedLine for the plus pair, so each live hysteresis line links to its own
            // faded twin.
            fadedLine = AddThresholdLine(CyEThresholdLineType.PlusHysteresis, fadedPlusLineName, plusHysteresisName,
                                         initialFtValue + initialValue, fadedColor, initialValue, initialFtValue,
                                         initialValue, null);

            AddThresholdLine(CyEThresholdLineType.PlusHysteresis, plusHysteresisName, plusHysteresisName,
                             ftValue + value,
                             color, value, ftValue, value,
                             fadedLine);
        }

        /// <summary>
        /// Throws KeyNotFoundException when name is not present. Removes the line and label from
        /// the chart, and replaces references to this line in every other line with a dummy
        /// finger-threshold entry that carries its threshold value. For a live line it also removes
        /// the faded twin, then raises ThresholdLineRemoved.
        /// </summary>
        public void RemoveThresholdLine(string name)
        {
            CyColorLineData clData = ThresholdLines[name];
            clData.GetDependentLine(CyEThresholdLineType.MinusHysteresis);
            clData.GetDependentLine(CyEThresholdLineType.PlusHysteresis);
            m_chart.Tools.Remove(clData.Annotation);
            m_chart.Tools.Remove(clData.Line);

            // Only the other lines' DependentLines lists change here, not ThresholdLines, so
            // enumerating the dictionary stays valid.
            foreach (CyColorLineData item in ThresholdLines.Values)
            {
                if (item.DependentLines.Contains(clData))
                {
                    item.DependentLines.Remove(clData);
                    CyColorLineData dummyLine = CreateDummyFtLine(clData.ThresholdValue, clData.WidgetName, item.IsFaded);
                    item.DependentLines.Add(dummyLine);
                }
            }

            // Removing a live line always takes its faded twin with it; removing a faded line
            // leaves the live one.
            if (!clData.IsFaded)
            {
                RemoveThresholdLine(clData.FadedLine.Name);
            }

            // Removal from the dictionary comes after the recursive call and the scan, and clData
            // is still read below for the event arguments.
            ThresholdLines.Remove(name);

            var eventParam = new CyColorLineEventArgs();
            eventParam.WidgetName = clData.WidgetName;
            eventParam.ThresholdValue = clData.ThresholdValue;
            eventParam.ThresholdType = clData.ThresholdType;
            eventParam.Chart = this;
            RaiseOnThresholdLineRemovedEvent(clData.Line, eventParam);
        }

        /// <summary>
        /// Both hysteresis lines must exist, or the indexer throws. Nothing is removed unless the
        /// minus line has a finger line of the same faded state.
        /// </summary>
        public void RemoveHysteresisLines(string widgetName)
        {
            string minusHysteresisName = GetLineName(CyEThresholdLineType.MinusHysteresis, widgetName);
            string plusHysteresisName = GetLineName(CyEThresholdLineType.PlusHysteresis, widgetName);

            // The dummies are built from these entries before removal, since removal drops the
            // only copies of their current widths.
            CyColorLineData minusHystData = ThresholdLines[minusHysteresisName];
            CyColorLineData plusHystData = ThresholdLines[plusHysteresisName];
            CyColorLineData fingerThresholdLine = minusHystData.GetDependentLine(CyEThresholdLineType.FingerThreshold);
            if (fingerThresholdLine != null)
            {
                CyColorLineData dummyMinusHLine = CreateDummyHysteresisLine(fingerThresholdLine.ThresholdValue,
                                                                            minusHystData.ThresholdValue, widgetName,
                                                                            CyEThresholdLineType.MinusHysteresis,
                                                                            minusHystData.IsFaded);

                CyColorLineData dummyPlusHLine = CreateDummyHysteresisLine(fingerThresholdLine.ThresholdValue,
                                                                           plusHystData.ThresholdValue, widgetName,
                                                                           CyEThresholdLineType.PlusHysteresis,
                                                                           plusHystData.IsFaded);

                // Each call also removes the faded twin, because these names are live lines.
                RemoveThresholdLine(minusHysteresisName);
                RemoveThresholdLine(plusHysteresisName);

                // Re-adds hysteresis partners as dummies so a later drag of the finger line still
                // finds minus and plus entries to move.
                fingerThresholdLine.DependentLines.Add(dummyMinusHLine);
                fingerThresholdLine.DependentLines.Add(dummyPlusHLine);
            }
        }

        /// <summary>
        /// Commits the edited values: each live line's faded twin jumps to the live position and
        /// value, and the value is remembered by faded name for lines added later.
        /// </summary>
        public void ApplyNewThresholds()
        {
            foreach (CyColorLineData clData in ThresholdLines.Values)
            {
                if (!clData.IsFaded)
                {
                    // The Position setter also moves the drawn faded line, so the label is
                    // re-placed right after.
                    clData.FadedLine.Position = clData.Position;
                    clData.FadedLine.ThresholdValue = clData.ThresholdValue;
                    UpdateAnnotationPosition(clData.FadedLine);
                    CyFadedLineInfo fadedThldInfo = new CyFadedLineInfo
                                                   {
                                                       ThresholdType = clData.FadedLine.ThresholdType,
                                                       ThresholdValue = clData.FadedLine.ThresholdValue
                                                   };
                    // The indexer adds a new entry or overwrites the previous one.
                    m_fadedLinesValues[clData.FadedLine.Name] = fadedThldInfo;
                }
            }
        }

        /// <summary>
        /// For a hysteresis type, value is the width around the finger line; for finger or noise,
        /// it is the line position. The loop stops right after the matching live line, so only
        /// lines enumerated before it pass through the finger-threshold branch below.
        /// </summary>
        public void SetThresholdValue(string widgetName, CyEThresholdLineType type, int value)
        {
            foreach (CyColorLineData clData in ThresholdLines.Values)
            {
                // Plus and minus requests both target the minus line, which then also moves the
                // plus line; e.g. finger at 100 and value 15 give -H at 85 and +H at 115.
                if (type == CyEThresholdLineType.MinusHysteresis || type == CyEThresholdLineType.PlusHysteresis)
                {
                    type = CyEThresholdLineType.MinusHysteresis;
                }

                // Built before any change, so the event carries the line's old value and type.
                var eventParam = new CyColorLineEventArgs();
                eventParam.WidgetName = clData.WidgetName;
                eventParam.ThresholdValue = clData.ThresholdValue;
                eventParam.ThresholdType = clData.ThresholdType;
                eventParam.Chart = this;

                if (!clData.IsFaded && clData.WidgetName == widgetName)
                {
                    if (clData.ThresholdType == type)
                    {
                        clData.ThresholdValue = value;

                        if (type == CyEThresholdLineType.MinusHysteresis)
                        {
                            CyColorLineData fingerThreshLine =
                                clData.GetDependentLine(CyEThresholdLineType.FingerThreshold);
                            CyColorLineData plusHysteresis = clData.GetDependentLine(CyEThresholdLineType.PlusHysteresis);
                            // The minus line always holds a finger entry, real or dummy, so this
                            // lookup is expected to return a line.
                            clData.Position = fingerThreshLine.Position - value;
                            plusHysteresis.Position = fingerThreshLine.Position + value;
                            plusHysteresis.ThresholdValue = value;
                        }
                        else if (type == CyEThresholdLineType.FingerThreshold)
                        {
                            clData.Position = value;
                            CyColorLineData minusHysteresis =
                                clData.GetDependentLine(CyEThresholdLineType.MinusHysteresis);
                            CyColorLineData plusHysteresis = clData.GetDependentLine(CyEThresholdLineType.PlusHysteresis);

                            if (minusHysteresis != null && plusHysteresis != null)
                            {
                                minusHysteresis.Position = value - minusHysteresis.ThresholdValue;
                                plusHysteresis.Position = value + plusHysteresis.ThresholdValue;
                            }
                        }
                        else
                        {
                            clData.Position = value;
                        }

                        RaiseOnThresholdValueChangedEvent(clData.Line, eventParam);
                        // Stops after the requested line, so later lines in the dictionary are not
                        // visited in this call.
                        break;
                    }
                    // A finger-threshold request meeting a hysteresis line of the widget shifts
                    // that line to keep its stored width around the new finger value, and updates
                    // the finger entry it holds.
                    if (type == CyEThresholdLineType.FingerThreshold)
                    {
                        if (clData.ThresholdType == CyEThresholdLineType.MinusHysteresis)
                        {
                            clData.Position = value - clData.ThresholdValue;
                            CyColorLineData fingerThreshLine =
                                clData.GetDependentLine(CyEThresholdLineType.FingerThreshold);
                            if (fingerThreshLine != null)
                            {
                                fingerThreshLine.Position = value;
                                fingerThreshLine.ThresholdValue = value;
                            }
                        }
                        else if (clData.ThresholdType == CyEThresholdLineType.PlusHysteresis)
                        {
                            clData.Position = value + clData.ThresholdValue;
                            CyColorLineData fingerThreshLine =
                                clData.GetDependentLine(CyEThresholdLineType.FingerThreshold);
                            if (fingerThreshLine != null)
                            {
                                fingerThreshLine.Position = value;
                                fingerThreshLine.ThresholdValue = value;
                            }
                        }

                        RaiseOnThresholdValueChangedEvent(clData.Line, eventParam);
                    }
                }

                // Dummy hysteresis entries of the visited line take value as their width and, when
                // linked to a finger entry, are re-placed around it.
                foreach (CyColorLineData dummyThld in GetDummyThresholds(clData))
                {
                    if (dummyThld.ThresholdType == CyEThresholdLineType.MinusHysteresis)
                    {
                        CyColorLineData fingerThreshLine =
                            dummyThld.GetDependentLine(CyEThresholdLineType.FingerThreshold);
                        dummyThld.ThresholdValue = value;
                        
                        if (fingerThreshLine != null)
                        {
                            dummyThld.Position = fingerThreshLine.Position - value;
                        }
                    }
                    else if (dummyThld.ThresholdType == CyEThresholdLineType.PlusHysteresis)
                    {
                        CyColorLineData fingerThreshLine =
                            dummyThld.GetDependentLine(CyEThresholdLineType.FingerThreshold);
                        dummyThld.ThresholdValue = value;

                        if (fingerThreshLine != null)
                        {
                            dummyThld.Position = fingerThreshLine.Position + value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves a line as if dragged: the drag step moves and clamps linked lines, then the end
        /// step commits positions and raises the change events. Throws KeyNotFoundException for an
        /// unknown name.
        /// </summary>
        public void SetThresholdLinePosition(string name, int position)
        {
            CyColorLine ln = ThresholdLines[name].Line;
            ln.Value = position;
            line_DragLine(ln, EventArgs.Empty);
            line_EndDragLine(ln);
        }

        /// <summary>
        /// Every added series gets the redraw hook that rescales the Y axis.
        /// </summary>
        public override void AddSeries(string sensorName)
        {
            base.AddSeries(sensorName);

            FastLine fastLine = GetSeries(sensorName);
            SetYAxisScaling(fastLine);
        }

        /// <summary>
        /// A null series is skipped without error.
        /// </summary>
        protected void SetYAxisScaling(Series series)
        {
            if (series != null)
            {
                series.AfterDrawValues += fastline_AfterDrawValues;
            }
        }

        /// <summary>
        /// The series is fetched before the base removes it, so it can still be used as the key to
        /// drop its stored maximum.
        /// </summary>
        public override void RemoveSeries(string sensorName)
        {
            FastLine series = GetSeries(sensorName);
            base.RemoveSeries(sensorName);

            m_seriesMaxValues.Remove(series);
        }

        /// <summary>
        /// Creates a line and its label, links them with existing lines of the same widget and
        /// faded state, registers the data and raises ThresholdLineAdded. A null fadedLine means
        /// the new line is itself the faded twin, which cannot be dragged. For hysteresis types,
        /// position is recomputed from the finger line when one is linked.
        /// </summary>
        private CyColorLineData AddThresholdLine(CyEThresholdLineType type, string name, string displayName, int position,
                                                 Color color, int thldValue, int ftValue, int hValue,
                                                 CyColorLineData fadedLine)
        {
            bool isFadedLine = fadedLine == null;

            var ln = new CyColorLine(m_chart.Chart)
                          {
                              DrawBehind = true,
                              Active = true,
                              AllowDrag = !isFadedLine,
                              Axis = m_chart.Axes.Left,
                              DragRepaint = true,
                              Pen = {Color = color, Width = 2},
                              Value = position,
                              Draw3D = false,
                              Name = name
                          };

            var ann = new CyAnnotation(m_chart.Chart)
                          {
                              Active = true,
                              AllowEdit = false,
                              Shape =
                                  {
                                      Color = ln.Pen.Color,
                                      Font = {Color = color.GetBrightness() > 0.5 ? Color.Black : Color.White, Size = 8},
                                      Pen =
                                          {
                                              Color = ln.Pen.Color,
                                              Width = ln.Pen.Width
                                          },
                                      Shadow = {Visible = false},
                                      CustomPosition = true,
                                      AutoSize = false,
                                      Height = 5,
                                      Width = 5,
                                      ShapeStyle =
                                          TextShapeStyle.
                                          RoundRectangle
                                  },
                              Name = name
                          };

            // The widget name is the text before the first space; names from GetLineName always
            // contain one, and a name without a space would make Substring throw.
            string clDataKey = name.Substring(0, name.IndexOf(' '));
            ln.Name = name;
            // The data constructor reads its Position from the line just built and writes the
            // label text.
            var clData = new CyColorLineData(ln, ann, type, clDataKey, name, displayName, thldValue, fadedLine);

            switch (type)
            {
                // A finger line links both ways to the existing hysteresis lines of its widget and
                // faded state, evicting dummies from them. It gets dummy hysteresis partners at
                // its value minus and plus hValue for any side still missing.
                case CyEThresholdLineType.FingerThreshold:
                    {
                        foreach (CyColorLineData ctrlLine in ThresholdLines.Values)
                        {
                            // Lines link only within the same faded state, keeping the live set
                            // and the faded set as separate groups.
                            if ((clData.IsFaded && ctrlLine.IsFaded) || (!clData.IsFaded && !ctrlLine.IsFaded))
                            {
                                if (ctrlLine.WidgetName == clDataKey)
                                {
                                    if (ctrlLine.ThresholdType == CyEThresholdLineType.MinusHysteresis ||
                                        ctrlLine.ThresholdType == CyEThresholdLineType.PlusHysteresis)
                                    {
                                        clData.DependentLines.Add(ctrlLine);

                                        if (!ctrlLine.DependentLines.Contains(clData))
                                        {
                                            // GetDummyThresholds returns a copy, so removing from
                                            // DependentLines while looping over it is allowed;
                                            // every dummy entry of the partner is dropped.
                                            foreach (var dummyCtrlLine in GetDummyThresholds(ctrlLine))
                                            {
                                                if (dummyCtrlLine != null)
                                                {
                                                    ctrlLine.DependentLines.Remove(dummyCtrlLine);
                                                }
                                            }
                                            ctrlLine.DependentLines.Add(clData);
                                        }
                                    }
                                }
                            }
                        }

                        // GetDependentLine matches the faded state too, so only a partner of the
                        // same state counts as present.
                        if (clData.GetDependentLine(CyEThresholdLineType.MinusHysteresis) == null)
                        {
                            CyColorLineData dummyMinusHysteresisLine = CreateDummyHysteresisLine(clData.ThresholdValue,
                                                                                                 hValue, clDataKey,
                                                                                                 CyEThresholdLineType.
                                                                                                     MinusHysteresis,
                                                                                                 clData.IsFaded);

                            clData.DependentLines.Add(dummyMinusHysteresisLine);
                        }

                        if (clData.GetDependentLine(CyEThresholdLineType.PlusHysteresis) == null)
                        {
                            CyColorLineData dummyPlusHysteresisLine = CreateDummyHysteresisLine(clData.ThresholdValue,
                                                                                                hValue, clDataKey,
                                                                                                CyEThresholdLineType.
                                                                                                    PlusHysteresis,
                                                                                                clData.IsFaded);
                            clData.DependentLines.Add(dummyPlusHysteresisLine);
                        }

                        break;
                    }
                // Hysteresis lines are dashed; each links to its widget's finger line and to the
                // opposite hysteresis line in both directions. If no finger line exists, a dummy
                // finger entry at ftValue is added.
                case CyEThresholdLineType.PlusHysteresis:
                case CyEThresholdLineType.MinusHysteresis:
                    {
                        ln.Pen.Style = DashStyle.Dash;

                        foreach (CyColorLineData ctrlLine in ThresholdLines.Values)
                        {
                            if ((clData.IsFaded && ctrlLine.IsFaded) || (!clData.IsFaded && !ctrlLine.IsFaded))
                            {
                                if (ctrlLine.WidgetName == clDataKey)
                                {
                                    if (ctrlLine.ThresholdType == CyEThresholdLineType.FingerThreshold)
                                    {
                                        clData.DependentLines.Add(ctrlLine);
                                        if (type == CyEThresholdLineType.MinusHysteresis)
                                        {
                                            // Position follows the finger threshold and this
                                            // line's width; e.g. finger threshold 100 and width 10
                                            // put -H at 90 and +H at 110, replacing the position
                                            // argument.
                                            clData.Position = ctrlLine.ThresholdValue - clData.ThresholdValue;
                                        }
                                        else if (type == CyEThresholdLineType.PlusHysteresis)
                                        {
                                            clData.Position = ctrlLine.ThresholdValue + clData.ThresholdValue;
                                        }

                                        if (!ctrlLine.DependentLines.Contains(clData))
                                        {
                                            // Dummies in the finger line stand in for this line or
                                            // its opposite; they are dropped before the real line
                                            // is added.
                                            foreach (var dummyCtrlLine in GetDummyThresholds(ctrlLine))
                                            {
                                                if (dummyCtrlLine != null)
                                                {
                                                    ctrlLine.DependentLines.Remove(dummyCtrlLine);
                                                }
                                            }

                                            ctrlLine.DependentLines.Add(clData);
                                        }
                                    }
                                    else if (ctrlLine.ThresholdType == CyEThresholdLineType.PlusHysteresis ||
                                             ctrlLine.ThresholdType == CyEThresholdLineType.MinusHysteresis)
                                    {
                                        if (clData != ctrlLine)
                                        {
                                            clData.DependentLines.Add(ctrlLine);
                                            if (!ctrlLine.DependentLines.Contains(clData))
                                            {
                                                ctrlLine.DependentLines.Add(clData);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        CyColorLineData fingerThresholdLine =
                            clData.GetDependentLine(CyEThresholdLineType.FingerThreshold);
                        if (fingerThresholdLine == null)
                        {
                            CyColorLineData dummyFingerThresholdLine = CreateDummyFtLine(ftValue, clDataKey, clData.IsFaded);
                            clData.DependentLines.Add(dummyFingerThresholdLine);
                        }

                        break;
                    }
            }

            // Stores the twin reference, which decides IsFaded for this data.
            clData.FadedLine = fadedLine;

            if (isFadedLine)
            {
                // Faded lines are dotted, replacing the dash set for hysteresis lines.
                ln.Pen.Style = DashStyle.Dot;
                // An existing entry is kept, so a value stored by ApplyNewThresholds is not
                // overwritten by a re-add.
                if (!m_fadedLinesValues.ContainsKey(clData.Name))
                {
                    CyFadedLineInfo fadedThldInfo = new CyFadedLineInfo
                    {
                        ThresholdType = clData.ThresholdType,
                        ThresholdValue = clData.ThresholdValue
                    };
                    m_fadedLinesValues.Add(clData.Name, fadedThldInfo);
                }
            }

            ln.DragLine += line_DragLine;
            ln.EndDragLine += line_EndDragLine;
            // Dictionary.Add throws ArgumentException if a line with this name already exists, for
            // example when a widget's lines are added twice.
            ThresholdLines.Add(name, clData);
            // Runs after registration so the label gets its position and value text at once.
            UpdateAnnotationPosition(clData);

            var eventParam = new CyColorLineEventArgs();
            eventParam.WidgetName = clData.WidgetName;
            eventParam.ThresholdValue = clData.ThresholdValue;
            eventParam.ThresholdType = clData.ThresholdType;
            eventParam.Chart = this;
            RaiseOnThresholdLineAddedEvent(ln, eventParam);

            return clData;
        }

        /// <summary>
        /// Returns a separate list, so callers may remove the listed dummies from
        /// item.DependentLines while iterating it.
        /// </summary>
        private List<CyColorLineData> GetDummyThresholds(CyColorLineData item)
        {
            return new List<CyColorLineData>(from s in item.DependentLines where s.IsDummy select s);
        }

        /// <summary>
        /// Builds a hysteresis placeholder not attached to any chart, at ftValue minus or plus
        /// hValue; e.g. ftValue 100 and hValue 8 give 92 or 108. A live dummy gets a non-null
        /// FadedLine so its IsFaded state matches the live line it serves.
        /// </summary>
        private static CyColorLineData CreateDummyHysteresisLine(int ftValue, int hValue, string widgetName,
                                                                 CyEThresholdLineType hysteresisType,
                                                                 bool isFaded)
        {
            CyColorLine dummyLine = new CyColorLine(hValue);
            var dummyClData = new CyColorLineData(dummyLine, new CyAnnotation(), hysteresisType, widgetName,
                                                  string.Empty, string.Empty, hValue, new CyColorLineData())
                                  {
                                      IsDummy = true,
                                      FadedLine = isFaded ? null : new CyColorLineData()
                                  };

            switch (hysteresisType)
            {
                case CyEThresholdLineType.PlusHysteresis:
                    dummyClData.Position = ftValue + hValue;
                    break;
                case CyEThresholdLineType.MinusHysteresis:
                    dummyClData.Position = ftValue - hValue;
                    break;
            }

            return dummyClData;
        }

        /// <summary>
        /// Builds a finger-threshold placeholder at value, with no chart or label; like hysteresis
        /// dummies, it is faded only when isFaded is set.
        /// </summary>
        private static CyColorLineData CreateDummyFtLine(int value, string widgetName, bool isFaded)
        {
            CyColorLine dummyLine = new CyColorLine();
            return new CyColorLineData(dummyLine, new CyAnnotation(), CyEThresholdLineType.FingerThreshold, widgetName,
                                       string.Empty, string.Empty, value, new CyColorLineData())
                       {
                           Position = value,
                           IsDummy = true,
                           FadedLine = isFaded ? null : new CyColorLineData()
                       };
        }
        
        /// <summary>
        /// Joins the widget name and a type tag with one space; any other type gives an empty
        /// string.
        /// </summary>
        private string GetLineName(CyEThresholdLineType type, string widgetName)
        {
            switch (type)
            {
                case CyEThresholdLineType.FingerThreshold:
                    return string.Format("{0} {1}", widgetName, "FT");
                case CyEThresholdLineType.NoiseThreshold:
                    return string.Format("{0} {1}", widgetName, "NT");
                case CyEThresholdLineType.PlusHysteresis:
                    return string.Format("{0} {1}", widgetName, "+H");
                case CyEThresholdLineType.MinusHysteresis:
                    return string.Format("{0} {1}", widgetName, "-H");
            }

            return string.Empty;
        }

        /// <summary>
        /// Faded twins use the live name plus " Faded", which keeps the widget prefix before the
        /// first space.
        /// </summary>
        private string GetFadedLineName(string lineName)
        {
            return lineName + " Faded";
        }

        /// <summary>
        /// Moves each channel 70% of the way toward white and truncates; e.g. red (255, 0, 0)
        /// becomes (255, 178, 178), since 0 + 0.7 × 255 = 178.5.
        /// </summary>
        private Color GetFadedColor(Color color)
        {
            Color background = Color.White;
            int fadedColorR = color.R;
            int fadedColorG = color.G;
            int fadedColorB = color.B;

            int backgroundColorR = background.R;
            int backgroundColorG = background.G;
            int backgroundColorB = background.B;

            Color fadedColor = Color.FromArgb((int)(fadedColorR + 0.7 * (backgroundColorR - fadedColorR)),
                  (int)(fadedColorG + 0.7 * (backgroundColorG - fadedColorG)),
                  (int)(fadedColorB + 0.7 * (backgroundColorB - fadedColorB)));

            return fadedColor;
        }

        /// <summary>
        /// Commits a line after a drag: Position takes the drawn value, a hysteresis width becomes
        /// the distance to its finger line, and other types take the position as their threshold.
        /// Both events are raised with the dragged line as sender, even for dependents.
        /// </summary>
        private void UpdateThresholdValueAfterLineDrag(object sender, CyColorLineData colorLineData)
        {
            colorLineData.Position = colorLineData.Line.Value;

            if (colorLineData.ThresholdType == CyEThresholdLineType.MinusHysteresis ||
                colorLineData.ThresholdType == CyEThresholdLineType.PlusHysteresis)
            {
                CyColorLineData fingerLine =
                    colorLineData.GetDependentLine(CyEThresholdLineType.FingerThreshold);
                if (fingerLine != null)
                {
                    // Width is an absolute distance, so either side gives a positive value; e.g.
                    // finger at 100 and +H at 112 give 12.
                    colorLineData.ThresholdValue = Math.Abs(fingerLine.Position - colorLineData.Position);
                }
            }
            else
            {
                colorLineData.ThresholdValue = colorLineData.Position;
            }

            var eventParam = new CyColorLineEventArgs();
            eventParam.WidgetName = colorLineData.WidgetName;
            eventParam.ThresholdValue = colorLineData.ThresholdValue;
            eventParam.ThresholdType = colorLineData.ThresholdType;
            eventParam.Chart = this;
            RaiseOnLinePositionChangedEvent(sender, eventParam);
            RaiseOnThresholdValueChangedEvent(sender, eventParam);
        }

        /// <summary>
        /// Puts the label two pixels inside the left edge of the plot, vertically on the line, and
        /// rewrites the number after "=" from the line's current value.
        /// </summary>
        private void UpdateAnnotationPosition(CyColorLineData colorLineData)
        {
            CyColorLine ln = colorLineData.Line;
            Annotation ann = colorLineData.Annotation;

            ann.Left = m_chart.Axes.Bottom.IStartPos + 2;

            // Near the top of the axis the label hangs below the line, near the bottom it sits
            // above it, and otherwise it is centered on it.
            if (ln.Value > m_chart.Axes.Left.Maximum - ann.Bounds.Height/2)
            {
                ann.Top = m_chart.Axes.Left.CalcYPosValue((Double) ln.Value);
            }
            else if (ln.Value < m_chart.Axes.Left.Minimum + ann.Bounds.Height/2)
            {
                ann.Top = m_chart.Axes.Left.CalcYPosValue((Double) ln.Value) - ann.Bounds.Height + 1;
            }
            else
            {
                ann.Top = m_chart.Axes.Left.CalcYPosValue((Double) ln.Value) - ann.Bounds.Height/2;
            }

            // Keeps the text up to and including "=", such as "  FT="; with no "=", IndexOf gives
            // -1 and the kept prefix is empty.
            string currentText = ann.Text.Substring(0, ann.Text.IndexOf("=") + 1);
            if (colorLineData.ThresholdType == CyEThresholdLineType.MinusHysteresis ||
                colorLineData.ThresholdType == CyEThresholdLineType.PlusHysteresis)
            {
                CyColorLineData fgThrd = colorLineData.GetDependentLine(CyEThresholdLineType.FingerThreshold);
                // Hysteresis labels show the distance to the finger line, not the line position,
                // and need a finger entry, real or dummy, to be linked.
                int thWidth = Math.Abs((fgThrd.Line.Value - colorLineData.Line.Value));
                ann.Text = currentText + thWidth;
            }
            else
            {
                ann.Text = currentText + ln.Value;
            }
        }

        /// <summary>
        /// Replays the stored Position through the drag path so linked lines follow, then turns
        /// drag limits back on after a zoom.
        /// </summary>
        private void UpdateColorLinePosition(CyColorLineData clData)
        {
            SetThresholdLinePosition(clData.Name, clData.Position);
            UpdateAnnotationPosition(clData);

            clData.Line.NoLimitDrag = false;
        }

        private void UpdateColorLinesPosition()
        {
            foreach (var clData in ThresholdLines)
            {
                UpdateColorLinePosition(clData.Value);
            }
        }

        /// <summary>
        /// Invokes the event only when a handler is attached; the other Raise helpers follow the
        /// same pattern.
        /// </summary>
        private void RaiseOnLinePositionChangedEvent(object sender, CyColorLineEventArgs e)
        {
            if (LinePositionChanged != null)
            {
                LinePositionChanged(sender, e);
            }
        }

        private void RaiseOnThresholdValueChangedEvent(object sender, CyColorLineEventArgs e)
        {
            if (ThresholdValueChanged != null)
            {
                ThresholdValueChanged(sender, e);
            }
        }

        private void RaiseOnThresholdLineAddedEvent(object sender, CyColorLineEventArgs e)
        {
            if (ThresholdLineAdded != null)
            {
                ThresholdLineAdded(sender, e);
            }
        }

        private void RaiseOnThresholdLineRemovedEvent(object sender, CyColorLineEventArgs e)
        {
            if (ThresholdLineRemoved != null)
            {
                ThresholdLineRemoved(sender, e);
            }
        }

        /// <summary>
        /// Raises the axis floor to 110% of any threshold above it, truncated; e.g. floor 50 and a
        /// threshold of 60 give 66. The floor never drops, so later smaller thresholds leave it
        /// alone.
        /// </summary>
        private void UpdateMaxThresholdValue(object sender, CyColorLineEventArgs e)
        {
            foreach (CyColorLineData item in ThresholdLines.Values)
            {
                if (m_maxThreshold < item.ThresholdValue)
                {
                    m_maxThreshold = (int)(item.ThresholdValue + item.ThresholdValue * 0.1);
                }
            }
        }

        /// <summary>
        /// Live feedback while a line moves: updates the label text and moves linked lines,
        /// clamping the group between 0 and YAxisMaximum. Stored Positions change only at drag end,
        /// so offsets here are measured from them.
        /// </summary>
        private void line_DragLine(object sender, EventArgs e)
        {
            foreach (CyColorLineData clData in ThresholdLines.Values)
            {
                if (clData.Line == sender)
                {
                    // Uses the text saved at construction, whose prefix before "=" never changes.
                    int equalSignIndex = clData.Text.IndexOf("=");
                    string currentText = clData.Text.Substring(0, equalSignIndex + 1);
                    clData.Annotation.Text = currentText + clData.Line.Value;

                    if (clData.ThresholdType == CyEThresholdLineType.FingerThreshold)
                    {
                        CyColorLineData minusHysteresis =
                            clData.GetDependentLine(CyEThresholdLineType.MinusHysteresis);
                        CyColorLineData plusHysteresis =
                            clData.GetDependentLine(CyEThresholdLineType.PlusHysteresis);
                        if (minusHysteresis != null && plusHysteresis != null)
                        {
                            // Keeps the stored offset; e.g. finger stored at 100 and -H at 90,
                            // dragging the finger to 105 puts -H at 95, and +H stored at 110 goes
                            // to 115.
                            minusHysteresis.Line.Value = clData.Line.Value - (clData.Position - minusHysteresis.Position);
                            // When -H would go below zero it is pinned at 0 and the finger line is
                            // pushed back up to the width, so the width is kept.
                            if (minusHysteresis.Line.Value <= 0)
                            {
                                minusHysteresis.Line.Value = 0;
                                clData.Line.Value = minusHysteresis.ThresholdValue;
                            }

                            plusHysteresis.Line.Value = clData.Line.Value + Math.Abs(clData.Position - plusHysteresis.Position);
                            // When +H would pass the axis maximum it is pinned there and the
                            // finger and -H lines are pulled down to keep both widths.
                            if (plusHysteresis.Line.Value >= YAxisMaximum)
                            {
                                plusHysteresis.Line.Value = YAxisMaximum;
                                clData.Line.Value = YAxisMaximum - plusHysteresis.ThresholdValue;
                                minusHysteresis.Line.Value = clData.Line.Value - minusHysteresis.ThresholdValue;
                            }
                        }
                    }
                    else if (clData.ThresholdType == CyEThresholdLineType.PlusHysteresis)
                    {
                        CyColorLineData minusHysteresis =
                            clData.GetDependentLine(CyEThresholdLineType.MinusHysteresis);
                        CyColorLineData fingerThresholdLine =
                            clData.GetDependentLine(CyEThresholdLineType.FingerThreshold);
                        // A +H drag to one below the finger line or lower snaps +H to one above it
                        // and -H to one below.
                        if (clData.Line.Value <= fingerThresholdLine.Line.Value - 1)
                        {
                            clData.Line.Value = fingerThresholdLine.Line.Value + 1;
                            minusHysteresis.Line.Value = fingerThresholdLine.Line.Value - 1;
                        }
                        else
                        {
                            minusHysteresis.Line.Value = fingerThresholdLine.Line.Value -
                                                         Math.Abs(fingerThresholdLine.Line.Value - clData.Line.Value); 
                        }

                        // If the mirror falls to zero or below, -H is pinned at 0 and +H at twice
                        // the finger value, so the width equals the finger value.
                        if (minusHysteresis.Line.Value <= 0)
                        {
                            minusHysteresis.Line.Value = 0;
                            clData.Line.Value = fingerThresholdLine.Line.Value * 2;
                        }

                        UpdateAnnotationPosition(minusHysteresis);
                    }
                    else if (clData.ThresholdType == CyEThresholdLineType.MinusHysteresis)
                    {
                        CyColorLineData plusHysteresis =
                            clData.GetDependentLine(CyEThresholdLineType.PlusHysteresis);
                        CyColorLineData fingerThresholdLine =
                            clData.GetDependentLine(CyEThresholdLineType.FingerThreshold);

                        if (clData.Line.Value >= fingerThresholdLine.Line.Value - 1)
                        {
                            clData.Line.Value = fingerThresholdLine.Line.Value - 1;
                            plusHysteresis.Line.Value = fingerThresholdLine.Line.Value + 1;
                        }
                        else
                        {
                            plusHysteresis.Line.Value = fingerThresholdLine.Line.Value +
                                                        (fingerThresholdLine.Line.Value - clData.Line.Value);
                        }
                        
                        // If the mirror passes the axis maximum, +H is pinned there and -H is set
                        // at the same distance below the finger line.
                        if (plusHysteresis.Line.Value >= YAxisMaximum)
                        {
                            plusHysteresis.Line.Value = YAxisMaximum;
                            clData.Line.Value = fingerThresholdLine.Line.Value - (plusHysteresis.Line.Value - fingerThresholdLine.Line.Value);
                        }

                        UpdateAnnotationPosition(plusHysteresis);
                    }
                }
            }
        }

        /// <summary>
        /// Commits the dragged line first, then each dependent, so hysteresis widths are measured
        /// from the finger line's updated Position; only the first matching entry is handled.
        /// </summary>
        private void line_EndDragLine(object sender)
        {
            foreach (CyColorLineData clData in ThresholdLines.Values)
            {
                if (clData.Line == sender)
                {
                    UpdateThresholdValueAfterLineDrag(sender, clData);
                    foreach (CyColorLineData dependentLine in clData.DependentLines)
                    {
                        UpdateThresholdValueAfterLineDrag(sender, dependentLine);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Runs after a series draws: forgets hidden series, stores this series' maximum, and picks
        /// a new axis maximum from the largest stored value, never below m_maxThreshold.
        /// </summary>
        private void fastline_AfterDrawValues(object sender, Graphics3D g)
        {
            Series series = sender as Series;

            for (int i = 0; i < Series.Count; i++)
            {
                // Hidden series are dropped so their old peaks no longer hold the axis up.
                if (!Series[i].Visible && m_seriesMaxValues.ContainsKey(Series[i]))
                {
                    m_seriesMaxValues.Remove(Series[i]);
                }
            }

            double finalMax = series.MaxYValue();

            // A known series keeps the larger of its current maximum and its last Y value.
            if (m_seriesMaxValues.ContainsKey(series))
            {
                m_seriesMaxValues[series] = Math.Max(finalMax, series.YValues.Last);
            }
            else
            {
                m_seriesMaxValues.Add(series, finalMax);
            }

            double max = 0;
            foreach (var maxFromSeries in m_seriesMaxValues.Values)
            {
                var tempValue = maxFromSeries;
                if (max < tempValue)
                {
                    max = tempValue;
                }
            }

            // The axis grows to 1.5 times the peak when the peak reaches the current maximum, and
            // shrinks to that when the peak is under half of it; e.g. with a maximum of 50, a peak
            // of 60 gives 90, 40 keeps 50, and 20 gives 30.
            int yMaxValue = max >= YAxisMaximum ? (int)(max * 1.5) : (max < 0.5 * YAxisMaximum ? (int)(max*1.5) : YAxisMaximum);
            
            // The threshold floor wins, so threshold lines stay within the axis range.
            if (yMaxValue < m_maxThreshold)
            {
                yMaxValue = m_maxThreshold;
            }

            if (YAxisMaximum != yMaxValue) 
            {
                YAxisMaximum = yMaxValue;    
            }
        }

        /// <summary>
        /// State of one threshold line or placeholder: its drawn line, label, type, widget,
        /// threshold value and links. Position is mirrored into the drawn line's Value.
        /// </summary>
        public class CyColorLineData
        {
            private int m_position;

            #region Constructors

            /// <summary>
            /// Leaves Line and DependentLines null; the shown code uses such instances only as
            /// non-null FadedLine markers.
            /// </summary>
            public CyColorLineData()
            {
            }

            public CyColorLineData(CyColorLine line, CyAnnotation annotation, CyEThresholdLineType lineType,
                                   string widgetName, string name, string displayName, int thresholdValue,
                                   CyColorLineData fadedLine)
            {
                DependentLines = new List<CyColorLineData>();
                Line = line;
                Annotation = annotation;
                // Position starts at the drawn line's value, and the setter writes it back to the
                // line.
                Position = line.Value;
                // Finger and noise thresholds equal their position, while hysteresis thresholds
                // are the width passed in; the label reads e.g. "  FT=100" or "  H=10".
                switch (lineType)
                {
                    case CyEThresholdLineType.FingerThreshold:
                        ThresholdValue = Position;
                        annotation.Text = string.Format("  FT={0}", Position);
                        break;
                    case CyEThresholdLineType.NoiseThreshold:
                        ThresholdValue = Position;
                        annotation.Text = string.Format("  NT={0}", Position);
                        break;
                    case CyEThresholdLineType.PlusHysteresis:
                    case CyEThresholdLineType.MinusHysteresis:
                        ThresholdValue = thresholdValue;
                        annotation.Text = string.Format("  H={0}", thresholdValue);
                        break;
                }

                // Keeps the starting label text, whose prefix before "=" later drag updates reuse.
                Text = annotation.Text;
                ThresholdType = lineType;
                WidgetName = widgetName;
                Name = name;
                DisplayName = displayName;
                FadedLine = fadedLine;
            }

            #endregion

            #region Properties

            public CyColorLine Line { get; set; }

            public CyAnnotation Annotation { get; set; }

            public int ThresholdValue { get; set; }

            public int FingerThresholdValue { get; set; }

            /// <summary>
            /// Setting Position also moves the drawn line, so Line must be set first.
            /// </summary>
            public int Position
            {
                get
                {
                    return m_position;
                }
                set
                {
                    m_position = value;
                    Line.Value = m_position;
                }
            }

            public string Text { get; set; }

            public List<CyColorLineData> DependentLines { get; set; }

            public string WidgetName { get; set; }

            public string Name { get; set; }

            public string DisplayName { get; set; }

            public CyEThresholdLineType ThresholdType { get; set; }

            /// <summary>
            /// Marks placeholders, which have no chart line or label and exist only as entries in
            /// DependentLines.
            /// </summary>
            public bool IsDummy { get; set; }

            /// <summary>
            /// A line counts as faded when it has no twin: faded lines are built with a null twin,
            /// live ones with their faded copy.
            /// </summary>
            public bool IsFaded
            {
                get
                {
                    return FadedLine == null;
                }
            }

            public CyColorLineData FadedLine { get; set; }
            #endregion

            /// <summary>
            /// Returns the first linked line of the given type in the same faded state as this one,
            /// or null if there is none.
            /// </summary>
            public CyColorLineData GetDependentLine(CyEThresholdLineType type)
            {
                for (int i = 0; i < DependentLines.Count; i++)
                {
                    if (DependentLines[i].ThresholdType == type && DependentLines[i].IsFaded == IsFaded)
                    {
                        return DependentLines[i];
                    }
                }

                return null;
            }

            public override string ToString()
            {
                return string.Format("Name=\"{0}\", Position={1}, ThresholdValue={2}, Text=\"{3}\"", Name, Position,
                                     ThresholdValue, Text);
            }
        }

        #region CustomTChartObjects

        /// <summary>
        /// Color line that remembers a name and exposes its value as an integer.
        /// </summary>
        public class CyColorLine : ColorLine
        {
            public CyColorLine(string name, int value)
                : this()
            {
                Name = name;
                Value = value;
            }

            public CyColorLine(int value)
                : this(string.Empty, value)
            {
            }

            /// <summary>
            /// Creates a line with no chart, as used for dummy placeholders.
            /// </summary>
            public CyColorLine()
            {
            }

            public CyColorLine(Chart c)
                : base(c)
            {
            }

            public string Name { get; set; }

            /// <summary>
            /// Hides the double base Value with a rounded integer; Math.Round rounds halves to
            /// even, so 12.5 reads as 12 and 13.5 as 14.
            /// </summary>
            new public int Value
            {
                get
                {
                    return (int) Math.Round(base.Value);
                }
                set
                {
                    base.Value = value;
                }
            }

            public override string ToString()
            {
                if (!string.IsNullOrEmpty(Name))
                {
                    return string.Format("{0}, {1}", base.ToString(), Name);
                }
                else
                {
                    return base.ToString();
                }
            }
        }

        /// <summary>
        /// Annotation with a name and a hit test by point, used by the tooltip handler.
        /// </summary>
        public class CyAnnotation : Annotation
        {
            public CyAnnotation()
            {
            }

            public CyAnnotation(Chart c)
                : base(c)
            {
            }

            public string Name { get; set; }

            /// <summary>
            /// Forwards to the base hit test with the point's X and Y.
            /// </summary>
            public bool Clicked(Point p)
            {
                return Clicked(p.X, p.Y);
            }

            public override string ToString()
            {
                if (!string.IsNullOrEmpty(Name))
                {
                    return string.Format("{0}, {1}", base.ToString(), Name);
                }
                else
                {
                    return base.ToString();
                }
            }
        }

        #endregion

        #region Event Delegates and Args

        /// <summary>
        /// Arguments for the line events, with setters limited to this assembly, so only the chart
        /// fills them in.
        /// </summary>
        public class CyColorLineEventArgs : EventArgs
        {
            public CyColorLineEventArgs()
            {
            }

            public string WidgetName { get; internal set; }

            public int ThresholdValue { get; internal set; }

            public CyEThresholdLineType ThresholdType { get; internal set; }

            public CyChart Chart { get; internal set; }
        }
        #endregion

        /// <summary>
        /// Type and value remembered for a faded line; stored by value in m_fadedLinesValues, so
        /// later changes to a line do not alter it.
        /// </summary>
        private struct CyFadedLineInfo
        {
            public CyEThresholdLineType ThresholdType { get; set; }
            public int ThresholdValue { get; set; }
        }
    }
}
