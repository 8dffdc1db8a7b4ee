/*
 * Builds the chart threshold lines for one widget and keeps them in step with its settings. A
 * second "faded" widget with the same name supplies a comparison set of values, and both sets live
 * in one shared CyThresholdData that the constructor fills from the two widgets' properties.
 * CreateFadedLines should run before CreateLines, because CreateLines hands each new line
 * whichever faded line is stored in the matching field at that moment. The two Update methods
 * re-read both widgets and move each line together with its faded line. SetWidgetData pushes the
 * edited values back to the main widget only.
 */
using System;
using System.Collections.Generic;
using Steema.TeeChart;

namespace CapSense.Tuner.Controls.Charts
{
    public class CyColorLineData
    {
        #region Private fields

        private readonly CyWidget m_widget;
        private readonly CyWidget m_fadedWidget;
        private readonly Chart m_chart;

        private readonly CyThresholdData m_data;

        private CyColorLine m_fingerThLine;
        private CyColorLine m_noiseThLine;
        private CyColorLine m_proxTouchThLine;
        private CyColorLine m_minusHysteresisLine;
        private CyColorLine m_plusHysteresisLine;

        private CyColorLine m_fadedFingerThLine;
        private CyColorLine m_fadedNoiseThLine;
        private CyColorLine m_fadedProxTouchThLine;
        private CyColorLine m_fadedMinusHysteresisLine;
        private CyColorLine m_fadedPlusHysteresisLine;

        private readonly bool m_allowDrag = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Throws ArgumentException when the two widget names differ, before any field is assigned.
        /// </summary>
        public CyColorLineData(CyWidget widget, CyWidget fadedWidget, Chart chart, bool allowDrag)
        {
            // The shared data object holds a single WidgetName for both value sets, so the two
            // widgets have to describe the same widget.
            if (widget.Name != fadedWidget.Name) 
                throw new ArgumentException("Widget names don't match");

            m_widget = widget;
            m_fadedWidget = fadedWidget;
            m_chart = chart;
            m_allowDrag = allowDrag;

            // IsProximity is fixed here and decides for the object's lifetime whether
            // proximity-touch lines are created and enumerated.
            m_data = new CyThresholdData(widget.Name, widget.IsProximity);

            GetWidgetData();
            GetFadedWidgetData();
        }

        #endregion

        #region Public properties

        public CyThresholdData Data
        {
            get { return m_data; }
        }

        public string WidgetName
        {
            get { return m_data.WidgetName; }    
        }

        public bool AllowDrag
        {
            get { return m_allowDrag; }
        }

        public CyColorLine FingerThLine
        {
            get { return m_fingerThLine; }
        }

        public CyColorLine NoiseThLine
        {
            get { return m_noiseThLine; }
        }

        public CyColorLine ProxTouchThLine
        {
            get { return m_proxTouchThLine; }
        }

        public CyColorLine MinusHysteresisLine
        {
            get { return m_minusHysteresisLine; }
        }

        public CyColorLine PlusHysteresisLine
        {
            get { return m_plusHysteresisLine; }
        }

        #endregion

        #region Public methods

        public void CreateLines()
        {
            m_minusHysteresisLine = CreateLine(CyEThresholdLineType.MinusHysteresis, m_fadedMinusHysteresisLine);
            m_plusHysteresisLine = CreateLine(CyEThresholdLineType.PlusHysteresis, m_fadedPlusHysteresisLine);

            if (m_data.IsProximity)
                m_proxTouchThLine = CreateLine(CyEThresholdLineType.ProxTouchThreshold, m_fadedProxTouchThLine);

            m_noiseThLine = CreateLine(CyEThresholdLineType.NoiseThreshold, m_fadedNoiseThLine);
            m_fingerThLine = CreateLine(CyEThresholdLineType.FingerThreshold, m_fadedFingerThLine);
        }

        public void CreateFadedLines()
        {
            m_fadedMinusHysteresisLine = CreateLine(CyEThresholdLineType.MinusHysteresis, null);
            m_fadedPlusHysteresisLine = CreateLine(CyEThresholdLineType.PlusHysteresis, null);

            if (m_data.IsProximity)
                m_fadedProxTouchThLine = CreateLine(CyEThresholdLineType.ProxTouchThreshold, null);

            m_fadedNoiseThLine = CreateLine(CyEThresholdLineType.NoiseThreshold, null);
            m_fadedFingerThLine = CreateLine(CyEThresholdLineType.FingerThreshold, null);
        }

        private void GetWidgetData()
        {
            m_data.FingerTh = m_widget.Properties.FingerThreshold;
            m_data.NoiseTh = m_widget.Properties.NoiseThreshold;
            // The proximity-touch value is copied even for non-proximity widgets; no line is
            // created to display it in that case.
            m_data.ProxTouchTh = m_widget.Properties.ProxTouchThreshold;
            m_data.Hysteresis = m_widget.Properties.Hysteresis;
        }

        /// <summary>
        /// Copies the data back only to the main widget; the faded widget is only ever read.
        /// </summary>
        public void SetWidgetData()
        {
            m_widget.Properties.FingerThreshold = m_data.FingerTh;
            m_widget.Properties.NoiseThreshold = m_data.NoiseTh;
            m_widget.Properties.ProxTouchThreshold = m_data.ProxTouchTh;
            m_widget.Properties.Hysteresis = m_data.Hysteresis;
        }

        private void GetFadedWidgetData()
        {
            m_data.FadedFingerTh = m_fadedWidget.Properties.FingerThreshold;
            m_data.FadedNoiseTh = m_fadedWidget.Properties.NoiseThreshold;
            m_data.FadedProxTouchTh = m_fadedWidget.Properties.ProxTouchThreshold;
            m_data.FadedHysteresis = m_fadedWidget.Properties.Hysteresis;
        }

        /// <summary>
        /// Every line draws into the same chart and on the left axis, and shares m_data, so a value
        /// dragged on one line is visible to every other line of this widget.
        /// </summary>
        private CyColorLine CreateLine(CyEThresholdLineType type, CyColorLine fadedLine)
        {
            CyColorLine line = new CyColorLine(m_chart.Chart.Chart, m_data, type, fadedLine);
            line.DrawBehind = true;
            // Lines start inactive, so GetActiveLines yields nothing and UpdateActiveLinePositions
            // moves nothing until other code activates a line.
            line.Active = false;
            // Faded lines are never draggable, even when dragging is allowed for the widget.
            line.AllowDrag = m_allowDrag && !line.IsFaded;
            line.Axis = m_chart.Chart.Axes.Left;
            line.DragRepaint = true;
            line.NoLimitDrag = true;
            line.Pen.Width = 2;
            line.Draw3D = false;
            line.Annotation.Shape.Pen.Width = line.Pen.Width;

            // Hysteresis lines are dashed, but the faded check below runs afterwards, so a faded
            // hysteresis line ends up dotted rather than dashed.
            if (type == CyEThresholdLineType.MinusHysteresis || type == CyEThresholdLineType.PlusHysteresis)
            {
                line.Pen.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            }

            if (line.IsFaded)
            {
                line.Pen.Style = System.Drawing.Drawing2D.DashStyle.Dot;
            }

            // The annotation is positioned and labelled only after the axis and pen are set,
            // because it depends on them.
            line.UpdateAnnotationPosition();
            line.UpdateAnnotationText();

            return line;
        }

        /// <summary>
        /// Returns null for the proximity-touch type on a non-proximity widget, for any line type
        /// not listed, and for every type before CreateLines has run.
        /// </summary>
        public CyColorLine GetLine(CyEThresholdLineType type)
        {
            switch (type)
            {
                case CyEThresholdLineType.FingerThreshold:
                    return m_fingerThLine;
                case CyEThresholdLineType.NoiseThreshold:
                    return m_noiseThLine;
                case CyEThresholdLineType.ProxTouchThreshold:
                    return m_proxTouchThLine;
                case CyEThresholdLineType.MinusHysteresis:
                    return m_minusHysteresisLine;
                case CyEThresholdLineType.PlusHysteresis:
                    return m_plusHysteresisLine;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The order is finger, noise, proximity touch, minus hysteresis, plus hysteresis. This
        /// differs from the creation order. The proximity line is yielded only for proximity
        /// widgets, so the sequence never contains that unset field.
        /// </summary>
        public IEnumerable<CyColorLine> GetAllLines()
        {
            yield return m_fingerThLine;
            yield return m_noiseThLine;

            if (m_data.IsProximity)
                yield return m_proxTouchThLine;

            yield return m_minusHysteresisLine;
            yield return m_plusHysteresisLine;
        }

        public IEnumerable<CyColorLine> GetActiveLines()
        {
            foreach (CyColorLine line in GetAllLines())
            {
                if (line.Active)
                    yield return line;
            }
        }

        /// <summary>
        /// The widget data is refreshed first so that UpdateValue reads the current values. A faded
        /// line is updated only when its main line is active; the faded line's own Active flag is
        /// not checked.
        /// </summary>
        public void UpdateActiveLinePositions()
        {
            GetWidgetData();
            GetFadedWidgetData();

            foreach (CyColorLine line in GetActiveLines())
            {
                line.UpdateValue();
                line.FadedLine.UpdateValue();
            }
        }

        /// <summary>
        /// Same as UpdateActiveLinePositions but covers every line. Each line must have a faded
        /// line, because FadedLine is dereferenced without a check.
        /// </summary>
        public void UpdateLinePositions()
        {
            GetWidgetData();
            GetFadedWidgetData();

            foreach (CyColorLine line in GetAllLines())
            {
                line.UpdateValue();
                line.FadedLine.UpdateValue();
            }
        }

        #endregion
    }
}
