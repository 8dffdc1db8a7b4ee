using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;


namespace CapSense.Tuner.Controls.Charts
{
    /// <summary>
    /// This class implements a threshold chart for a single scan sensor.
    /// </summary>
    public class CyThresholdChart : CySingleSeriesChart
    {
        #region Members

        /// <summary>
        /// Defines the initial maximum limit of the chart's y-axis.
        /// </summary>
        private const int Y_AXIS_MAXIMUM_DEF = 50;

        /// <summary>
        /// CyAnnotation component to show tooltip for threshold lines.
        /// </summary>
        private CyAnnotation m_toolTipAnnotation;

        /// <summary>
        /// ToolTip component to show tooltip for threshold lines.
        /// </summary>
        private ToolTip m_toolTip = new System.Windows.Forms.ToolTip();

        /// <summary>
        /// Dictionary<Series, double> to keep maximum value view for chart options. This 
        /// value is shown in Y-axis title to identify chart zoom factor.
        /// </summary>
        private Dictionary<Series, double> m_seriesMaxValues;
        private int m_maxThreshold;
        #endregion

        #region Events

        /// <summary>
        /// Event is generated just after widget threshold value changing is performed 
        /// by user (left click is released). 
        /// If user doesn't change value - then the event isn't generated.
        /// </summary>
        public event EventHandler<CyColorLineEventArgs> ThresholdValueChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor to create a single series.
        /// </summary>
        public CyThresholdChart() : this("Series1") { }

        /// <summary>
        /// Constructor with series name parameter.
        /// </summary>
        /// <param name="seriesName">Series name to create.</param>
        public CyThresholdChart(string seriesName)
            : base(seriesName)
        {
            WidgetLines = new Dictionary<string, CyColorLineData>();
            ActiveLines = new List<CyColorLine>();
            this.m_seriesMaxValues = new Dictionary<Series, double>();

            this.YAxisMaximum = Y_AXIS_MAXIMUM_DEF;
            this.m_maxThreshold = Y_AXIS_MAXIMUM_DEF;

            // These handlers keep line annotations and the axis limit in step with zooming,
            // resizing and redraws.
            this.m_chart.MouseMove += new MouseEventHandler(this.m_chart_MouseMove);
            this.m_chart.UndoneZoom += new EventHandler(this.m_chart_UndoneZoom);
            this.m_chart.Zoomed += new EventHandler(this.m_chart_Zoomed);
            this.m_chart.BeforeDrawAxes += new PaintChartEventHandler(this.m_chart_BeforeDrawAxes);
            // A resize does not redraw series values by itself, so the axis limit is recomputed
            // here for every series.
            this.m_chart.SizeChanged += (sender, e) =>
            {
                foreach (Series series in this.Series)
                {
                    this.fastline_AfterDrawValues(series, this.m_chart.Graphics3D);
                }
            };
        }
        #endregion

        #region Properties

        /// <summary>
        /// Property Dictionary<string, CyColorLineData>. 
        /// Key is widget name, Value - CyColorLineData.
        /// </summary>
        public Dictionary<string, CyColorLineData> WidgetLines { get; private set; }
        /// <summary>
        /// List with active lines in the chart.
        /// </summary>
        public List<CyColorLine> ActiveLines { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Method creates CyColorLineData structure by CyWidget object. 
        /// Adds it to WidgetLines dictionary.
        /// </summary>
        /// <param name="widget">CyWidget object to create CyColorLineData.</param>
        /// <param name="fadedWidget">Template CyWidget object to create FadedColorLine.</param>
        /// <param name="allowDrag">Flag identifing CyColorLine can be draggable.</param>
        public void AddColorLineData(CyWidget widget, CyWidget fadedWidget, Boolean allowDrag)
        {
            CyColorLineData colorLineData = new CyColorLineData(widget, fadedWidget, this.m_chart.Chart, allowDrag);
            // Widget names are dictionary keys: adding the same widget twice throws, and all later
            // lookups by name throw for widgets never added.
            this.WidgetLines.Add(widget.Name, colorLineData);
        }

        /// <summary>
        /// Method activates line for widget (makes the line visible).
        /// If the parameter lineType is CyEThresholdLineType.MinusHysteresis,
        /// then plus hysteresis line is also activate. This is required, because
        /// such line appears only after minus hysteresis changing. 
        /// </summary>
        /// <param name="widgetName">Name of widget.</param>
        /// <param name="lineType">Active line type.</param>
        /// <param name="color">Color of line.</param>
        public void ActivateLine(String widgetName, CyEThresholdLineType lineType, Color color)
        {
            CyColorLineData colorLineData = this.WidgetLines[widgetName];
            // An already active line is reused, so repeated activation does not attach the drag
            // handlers twice.
            CyColorLine colorLine = this.FindActiveLine(widgetName, lineType);

            if (null == colorLine)
            {
                colorLine = colorLineData.GetLine(lineType);
                colorLine.DragLine += new EventHandler(line_DragLine);
                colorLine.EndDragLine += new ColorLineToolOnDragEventHandler(line_EndDragLine);
                this.ActiveLines.Add(colorLine);
            }
            colorLine.Color = color;
            colorLine.Active = true;
            // Both the new-value line and its faded current-value line are repositioned before the
            // axis limit is recalculated, because that calculation reads their values.
            colorLine.UpdateValue();
            colorLine.FadedLine.UpdateValue();
            this.UpdateMaxThresholdValue();

            // The minus hysteresis line appears on chart only after moving
            if (CyEThresholdLineType.MinusHysteresis == lineType)
            {
                // Hence - need to activate plus hysteresis line too.
                this.ActivateLine(widgetName, CyEThresholdLineType.PlusHysteresis, color);
            }
            this.RefreshChart();
        }

        /// <summary>
        /// Method deactivates line for widget (makes the line invisible).
        /// If the parameter lineType is CyEThresholdLineType.MinusHysteresis,
        /// then plus hysteresis line is also deactivate. This is required, because
        /// such line appears only after minus hysteresis changing. 
        /// </summary>
        /// <param name="widgetName">Name of widget.</param>
        /// <param name="lineType">Active line type.</param>
        public void DeactivateLine(String widgetName, CyEThresholdLineType lineType)
        {
            CyColorLineData colorLineData = this.WidgetLines[widgetName];
            CyColorLine colorLine = this.FindActiveLine(widgetName, lineType);

            if (colorLine != null)
            {
                // The handlers are removed so a hidden line cannot keep raising drag events.
                colorLine.DragLine -= new EventHandler(line_DragLine);
                colorLine.EndDragLine -= new ColorLineToolOnDragEventHandler(line_EndDragLine);
                colorLine.Active = false;

                if (this.ActiveLines.Contains(colorLine))
                {
                    this.ActiveLines.Remove(colorLine);
                }

                this.UpdateMaxThresholdValue();

                // The minus hysteresis line appears on chart only after moving
                if (CyEThresholdLineType.MinusHysteresis == lineType)
                {
                    // Hence - need to deactivate plus hysteresis line too.
                    this.DeactivateLine(widgetName, CyEThresholdLineType.PlusHysteresis);
                }
                this.RefreshChart();
            }
        }

        /// <summary>
        /// Method updates position of color lines by widget data. This method should be called
        /// after the widget threshold value changing (by keyboard). 
        /// Method updates lines positions in the case for Proxtouch slider and Linear slider.
        ///</summary>
        public void UpdateLinePositions(string widgetName)
        {
            CyColorLineData lineData = this.WidgetLines[widgetName];
            lineData.UpdateLinePositions();
            this.UpdateMaxThresholdValue();
        }
        
        /// <summary>
        /// Method updates position of active color lines. This method should be called
        /// after new component is loaded.
        /// </summary>
        public void UpdateActiveLinePositions()
        {
            foreach (CyColorLineData lineData in this.WidgetLines.Values)
            {
                lineData.UpdateActiveLinePositions();
            }
            this.UpdateMaxThresholdValue();
        }

        /// <summary>
        /// Method updates position of auto color lines. This method should be called
        /// after threshold widget is moved.
        /// </summary>
        public void UpdateAutoLinePositions()
        {
            Boolean needUpdateThreshold = false;
            foreach (CyColorLineData lineData in this.WidgetLines.Values)
            {
                // Only non-draggable lines follow automatically from other settings, so only their
                // positions are refreshed here.
                if (false == lineData.AllowDrag)
                {
                    lineData.UpdateActiveLinePositions();
                    needUpdateThreshold = true;
                }
            }
            if (needUpdateThreshold)
            {
                this.UpdateMaxThresholdValue();
            }
        }

        /// <summary>
        /// Method creates new series and adds it to chart.
        /// </summary>
        public override void AddSeries(string sensorName)
        {
            base.AddSeries(sensorName);
            FastLine series = GetSeries(sensorName) as FastLine;
            this.SetYAxisScaling(series);
        }

        /// <summary>
        /// Method sets Y axis scaling of particular series.
        /// </summary>
        /// <param name="series">Series object.</param>
        protected void SetYAxisScaling(Series series)
        {
            if (null != series)
            {
                series.AfterDrawValues += new PaintChartEventHandler(this.fastline_AfterDrawValues);
            }
        }

        /// <summary>
        /// Method deletes series.
        /// </summary>
        /// <param name="sensorName">Name of the series to delete.</param>
        public override void RemoveSeries(string sensorName)
        {
            FastLine series = GetSeries(sensorName) as FastLine;
            base.RemoveSeries(sensorName);
            //delete series from dictionary of MaxValue
            this.m_seriesMaxValues.Remove(series);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns active lines by name and type.
        /// </summary>
        /// <param name="widgetName">Name of widget.</param>
        /// <param name="type">Type of CyColorLine</param>
        /// <returns>Founded CyColorLine.</returns>
        private CyColorLine FindActiveLine(String widgetName, CyEThresholdLineType type)
        {
            return this.ActiveLines.Find(delegate(CyColorLine line)
            {
                return line.WidgetName == widgetName && line.LineType == type;
            });
        }

        /// <summary>
        /// Updates color line values in chart.
        /// </summary>
        /// <param name="line">Color line to update.</param>
        private void UpdateColorLinePosition(CyColorLine line)
        {
            line.UpdateValue();
        }

        /// <summary>
        /// Updates all color lines values in chart.
        /// </summary>
        private void UpdateColorLinesPosition()
        {
            foreach (CyColorLine line in this.ActiveLines)
            {
                this.UpdateColorLinePosition(line);
            }
        }

        /// <summary>
        /// Raises ThresholdValueChanged event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Arguments.</param>
        private void RaiseOnThresholdValueChangedEvent(object sender, CyColorLineEventArgs e)
        {
            if (this.ThresholdValueChanged != null)
            {
                ThresholdValueChanged(sender, e);
            }
        }

        /// <summary>
        /// Method finds maximum threshold value (of active lines) among all lines and 
        /// calls UpdateYAxisMax() method updating chart and sensor thresholds.
        /// </summary>
        private Boolean UpdateMaxThresholdValue()
        {
            // The scan starts at the default limit, so with no active lines the maximum is 50 and
            // the axis never shrinks below that floor.
            int maxThresholdValue = Y_AXIS_MAXIMUM_DEF;
            foreach (CyColorLine line in ActiveLines)
            {
                if (maxThresholdValue < line.Value)
                {
                    maxThresholdValue = line.Value;
                }
                // The faded line shows the current value while the dragged line shows the new one;
                // both must fit on the axis.
                if (maxThresholdValue < line.FadedLine.Value)
                {
                    maxThresholdValue = line.FadedLine.Value;
                }
            }

            // Set Max Threshold if MAxvalue is changed
            if (maxThresholdValue*1.1 > m_maxThreshold)
            {
                m_maxThreshold = (int)(maxThresholdValue * 1.2);
                return UpdateYAxisMax();
            }

            if (maxThresholdValue < (m_maxThreshold/1.2))
            {
                m_maxThreshold = (int)(maxThresholdValue * 1.1);
                return UpdateYAxisMax();
            }

            // Returns true only when the y-axis limit actually changed, which lets callers
            // reposition lines just when the scale moved.
            return false;
        }

        /// <summary>
        /// Method updates maximum value of y-axis for chart.
        /// This method finds maximum of data (at least 50) and scales the axis by 1.5
        /// when needed. The y-axis limit is never below the maximum threshold.
        /// </summary>
        public Boolean UpdateYAxisMax()
        {
            const double minimumAxisY = Y_AXIS_MAXIMUM_DEF;
            double maxValue = minimumAxisY;

            foreach (Series series in this.Series)
            {
                if (series.Active)
                {
                    double seriesMaxValue = series.MaxYValue();
                    if (maxValue < seriesMaxValue)
                    {
                        maxValue = seriesMaxValue;
                    }
                }
            }

            // The axis grows by 1.5 when data reaches the current limit and shrinks to 1.5 times
            // the data once data falls below half the limit; in between it stays put. Example:
            // limit 100 and data 120 gives 180; data 40 gives 60; data 70 keeps 100.
            int axisMax = (maxValue >= this.YAxisMaximum) ? (int)(maxValue * 1.5) : ((maxValue < (0.5 * this.YAxisMaximum)) ? (int)(maxValue * 1.5) : this.YAxisMaximum);
            // Threshold lines must stay visible even when the signal is far below them, so the
            // threshold-derived limit acts as a floor.
            if (axisMax < m_maxThreshold)
            {
                axisMax = (int)(m_maxThreshold);
            }
            // Setting the limit only on change avoids redundant redraws, since this runs after
            // every series draw.
            if (this.YAxisMaximum != axisMax)
            {
                this.YAxisMaximum = axisMax;
                return true;
            }
            return false;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// On mouse move event handler. Justs shows threshold line annotation hint if exists.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Arguments.</param>
        private void m_chart_MouseMove(object sender, MouseEventArgs e)
        {
            foreach (CyColorLine colorLine in this.ActiveLines)
            {
                if (colorLine.Annotation.Clicked(e.Location))
                {
                    // The tooltip is set only while empty, so hovering over the same annotation
                    // does not reset it on every mouse move.
                    if (this.m_toolTip.GetToolTip(this.m_chart).Equals(String.Empty))
                    {
                        String lineKind = (colorLine.IsFaded) ? "Current Value" : "New Value";

                        // Show tooltip
                        String message = String.Format(
                            "{0} {1}",
                            colorLine.DisplayName,
                            lineKind);

                        this.m_toolTip.SetToolTip(this.m_chart, message);
                        this.m_toolTipAnnotation = colorLine.Annotation;
                    }
                }
                else if (this.m_toolTipAnnotation == colorLine.Annotation)
                {
                    // Hide tooltip
                    this.m_toolTip.SetToolTip(this.m_chart, String.Empty);
                }
            }
        }

        /// <summary>
        /// On undone zoom event handler. Updates color lines position for current series data.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Arguments.</param>
        private void m_chart_UndoneZoom(object sender, EventArgs e)
        {
            // Undoing a zoom restores the axis scale, so line positions are recomputed from their
            // values.
            this.UpdateColorLinesPosition();
        }

        /// <summary>
        /// On zoomed event handler.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Arguments.</param>
        private void m_chart_Zoomed(object sender, EventArgs e)
        {
            foreach (CyColorLine line in this.ActiveLines)
            {
                line.UpdateAnnotationPosition();
                line.FadedLine.UpdateAnnotationPosition();
            }
        }

        /// <summary>
        /// On chart before draw axes event handler.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Arguments.</param>
        private void m_chart_BeforeDrawAxes(object sender, Graphics3D g)
        {
            foreach (CyColorLine line in this.ActiveLines)
            {
                line.UpdateAnnotationPosition();
                line.FadedLine.UpdateAnnotationPosition();
            }
        }
        
        /// <summary>
        /// On drag color line continiously event handler.
        /// Keeps threshold lines non-negative, commits the value and
        /// updates the dependent hysteresis lines.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Arguments.</param>
        private void line_DragLine(object sender, EventArgs e)
        {
            CyColorLine line = sender as CyColorLine;

            if (line != null)
            {
                CyColorLineData lineData = this.WidgetLines[line.WidgetName];
                // Hysteresis lines are offsets and may sit below zero; the other threshold lines
                // are clamped at zero while dragging.
                if (line.LineType != CyEThresholdLineType.MinusHysteresis && 
                    line.LineType != CyEThresholdLineType.PlusHysteresis &&
                    line.Value < 0)
                {
                    line.Position = 0;
                    line.UpdateValue();
                }
                // The value is committed before dependent lines update, because those lines derive
                // their positions from it.
                line.CommitValue();

                // The hysteresis lines are placed relative to the finger threshold and to each
                // other, so moving one shifts the lines that depend on it.
                switch (line.LineType)
                {
                    case CyEThresholdLineType.FingerThreshold:
                        {
                            // Need to change hysteresis positions when 
                            // finger threshold is changed.
                            if (lineData.MinusHysteresisLine.Active)
                            {
                                lineData.MinusHysteresisLine.UpdateValue();
                            }
                            if (lineData.PlusHysteresisLine.Active)
                            {
                                lineData.PlusHysteresisLine.UpdateValue();
                            }
                            break;
                        }
                    case CyEThresholdLineType.MinusHysteresis:
                        {
                            // Need to change plus hysteresis position when 
                            // minus hysteresis is changed.
                            if (lineData.PlusHysteresisLine.Active)
                            {
                                lineData.PlusHysteresisLine.UpdateValue();
                            }
                            break;
                        }
                    case CyEThresholdLineType.PlusHysteresis:
                        {
                            // Need to change minus hysteresis position when 
                            // plus hysteresis is changed.
                            if (lineData.MinusHysteresisLine.Active)
                            {
                                lineData.MinusHysteresisLine.UpdateValue();
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// On end drag color line event handler. Sets widget data and 
        /// redraws all active lines (finger threshold and hysteresises).
        /// </summary>
        /// <param name="sender">Sender object.</param>
        private void line_EndDragLine(object sender)
        {
            CyColorLine line = sender as CyColorLine;

            if (line != null)
            {
                CyColorLineData lineData = this.WidgetLines[line.WidgetName];

                // Widget settings change only when the drag ends, and the change event is raised
                // afterwards so listeners see the stored values.
                lineData.SetWidgetData();
                
                // When the axis limit changed, line pixel positions are stale and must be
                // recomputed from their values.
                if (this.UpdateMaxThresholdValue())
                {
                    lineData.UpdateActiveLinePositions();
                }

                CyColorLineEventArgs eventArgs = new CyColorLineEventArgs(this, line.WidgetName);
                this.RaiseOnThresholdValueChangedEvent(sender, eventArgs);
            }
        }

        /// <summary>
        /// Event is generated after series drawing (see AfterDrawValues event). 
        /// Calls method UpdateYAxisMax().
        /// </summary>
        ///<param name="sender">Object that generated this event.</param>
        ///<param name="g">Graphics3D chart info.</param>
        private void fastline_AfterDrawValues(object sender, Graphics3D g)
        {
            // This runs after every series draw, so the axis tracks live data as it arrives.
            this.UpdateYAxisMax();         
        }

        #endregion
    }
}
