/*
 * Keeps a threshold line on a TeeChart chart in step with one threshold held by a CyThresholdData
 * object, and gives it a small rounded label pinned to the left edge of the plot. A line built
 * with a faded partner is the editable one. A line built with null as its partner counts as faded:
 * it ignores writes to ThresholdValue and Position and returns early from CommitValue. Setting
 * Active or Color on the editable line passes the change on to its partner, and the partner's
 * color is blended toward white. UpdateValue pulls the position from the data onto the line,
 * CommitValue pushes the line's value back into the data, and both then move and retext the label.
 */
using System;
using System.Drawing;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Tools;

namespace CapSense.Tuner.Controls.Charts
{
    /// <summary>
    /// Event data that carries the chart and the name of the widget whose threshold line raised the
    /// event.
    /// </summary>
    public class CyColorLineEventArgs : EventArgs
    {
        private readonly CyChart m_chart;
        private readonly string m_widgetName;

        public CyColorLineEventArgs(CyChart chart, string widgetName)
        {
            m_chart = chart;
            m_widgetName = widgetName;
        }

        public CyChart Chart { get { return m_chart; } }

        public string WidgetName { get { return m_widgetName; } }
    }

    public class CyAnnotation : Annotation
    {
        public CyAnnotation(Chart c) : base(c) { }

        public string Name { get; set; }

        /// <summary>
        /// Hit-tests a point by passing its X and Y to the base annotation's coordinate overload.
        /// </summary>
        public bool Clicked(Point p)
        {
            return base.Clicked(p.X, p.Y);
        }

        public override string ToString()
        {
            // Appends Name after the base text only when Name is non-empty, so unnamed annotations
            // print exactly like the base type.
            return !String.IsNullOrEmpty(Name) ? String.Format("{0}, {1}", base.ToString(), Name) : base.ToString();
        }
    }

    public class CyColorLine : ColorLine
    {
        private readonly CyThresholdData m_data;
        private readonly CyEThresholdLineType m_lineType;
        /// <summary>
        /// Null here is what marks this line as the faded one; a non-null value is the paler
        /// partner this line drives.
        /// </summary>
        private readonly CyColorLine m_fadedLine;
        private readonly string m_name;
        private readonly CyAnnotation m_annotation;

        public CyColorLine(Chart chart, CyThresholdData data, CyEThresholdLineType lineType, CyColorLine fadedLine) : base(chart)
        {
            m_data = data;
            m_lineType = lineType;
            m_fadedLine = fadedLine;

            // DisplayName keeps the plain line name, while Name gets a suffix for faded lines (for
            // example "A" becomes "A Faded"), so the pair stays distinct.
            var lineName = m_data.GetLineName(lineType);
            DisplayName = lineName;
            m_name = IsFaded ? GetFadedLineName(lineName) : lineName;

            //create annotation
            m_annotation = new CyAnnotation(chart.Chart);

            m_annotation.Active = true;
            m_annotation.AllowEdit = false;
            m_annotation.Shape.Font.Size = 8;

            m_annotation.Shape.Shadow.Visible = false;      // no shadows
            m_annotation.Shape.CustomPosition = true;
            m_annotation.Shape.AutoSize = false;
            m_annotation.Shape.Height = 5;
            m_annotation.Shape.Width = 5;
            m_annotation.Shape.ShapeStyle = TextShapeStyle.RoundRectangle;

            m_annotation.Name = Name;                       // associate name with annotation
            m_annotation.Text = m_data.GetAnnotationText(m_lineType, IsFaded);
        }

        public CyEThresholdLineType LineType { get { return m_lineType; } }

        public CyColorLine FadedLine { get { return m_fadedLine; } }

        public bool IsFaded { get { return m_fadedLine == null; } }

        public string Name { get { return m_name; } }

        public int Value
        {
            // Base.Value is a double that dragging can leave fractional; Math.Round uses banker's
            // rounding, so 12.5 reads as 12 and 13.5 as 14.
            get { return (int)Math.Round(base.Value); }
            private set { base.Value = value; }
        }

        /// <summary>
        /// This property hides the base Active instead of overriding it, so the label and partner
        /// follow only when it is set through a CyColorLine reference; the partner is switched only
        /// while AllowDrag is true.
        /// </summary>
        public bool Active
        {
            get { return base.Active; }
            set
            {
                base.Active = value;
                m_annotation.Active = value;

                // set faded line active/inactive if not null
                if (FadedLine != null && AllowDrag)
                {
                    FadedLine.Active = value;
                }
            }
        }

        public CyAnnotation Annotation { get { return m_annotation; } }

        public int ThresholdValue
        {
            get
            {
                return Data.GetValue(LineType, IsFaded);
            }

            set
            {
                // Faded lines are read-only views of the data, so writes to them are dropped
                // silently.
                if (IsFaded) { return; }
                Data.SetValue(LineType, value);
            }
        }

        public int Position
        {
            get { return Data.GetPosition(LineType, IsFaded); }
            set
            {
                if (IsFaded) { return; }
                Data.SetPosition(LineType, value);
                UpdateValue();      // set line position and move annotation
            }
        }

        public string Text { get; private set; }

        public CyThresholdData Data { get { return m_data; } }

        public string WidgetName { get { return Data.WidgetName; } }

        public string DisplayName { get; private set; }

        /// <summary>
        /// The line, its label fill and its label border all take the given color; the partner gets
        /// the whitened version from GetFadedColor.
        /// </summary>
        public Color Color
        {
            get
            {
                return Pen.Color;
            }
            set
            {
                Pen.Color = value;
                if (FadedLine != null)
                {
                    FadedLine.Color = GetFadedColor(value);
                }
                Annotation.Shape.Color = value;
                Annotation.Shape.Pen.Color = value;

                // set annotation text color
                Annotation.Shape.Font.Color = (value.GetBrightness() > 0.5) ? Color.Black : Color.White;
            }
        }

        public void UpdateValue()
        {
            Value = Position;
            UpdateAnnotationPosition();
            UpdateAnnotationText();
        }

        /// <summary>
        /// Position's setter stores the rounded dragged value in the data and then calls
        /// UpdateValue, which reads it back, so the line snaps to whatever position the data keeps.
        /// </summary>
        public void CommitValue()
        {
            if (IsFaded) { return; }
            Position = Value;	// calc value and set threshold data
            UpdateAnnotationPosition();
            UpdateAnnotationText();
        }

        public void UpdateAnnotationPosition()
        {
            // The label sits 2 pixels right of where the bottom axis starts, that is, just inside
            // the left edge of the plot.
            Annotation.Left = Chart.Axes.Bottom.IStartPos + 2;
            
            // Above the axis maximum the label's top edge sits on the line's pixel row, so it
            // hangs below that row; below the minimum its bottom edge ends there; in range it is
            // centered vertically on the line.
            if (Value > Chart.Axes.Left.Maximum)
            {
                Annotation.Top = Chart.Axes.Left.CalcYPosValue(Value);
            }
            else if (Value < Chart.Axes.Left.Minimum)
            {
                Annotation.Top = Chart.Axes.Left.CalcYPosValue(Value) - Annotation.Bounds.Height + 1;
            }
            else
            {
                Annotation.Top = Chart.Axes.Left.CalcYPosValue(Value) - Annotation.Bounds.Height / 2;
            }
        }

        public void UpdateAnnotationText()
        {
            Annotation.Text = Data.GetAnnotationText(LineType, IsFaded);
        }

        private static string GetFadedLineName(string lineName)
        {
            return lineName + " Faded";
        }

        /// <summary>
        /// Moves each channel 70% of the way to 255 and truncates, so 0 becomes 178 and 100 becomes
        /// 208; the three-argument FromArgb also makes the result fully opaque.
        /// </summary>
        private static Color GetFadedColor(Color color)
        {
            var whiteColor = Color.White;
            var colorR = color.R;
            var colorG = color.G;
            var colorB = color.B;
            var whiteR = whiteColor.R;
            var whiteG = whiteColor.G;
            var whiteB = whiteColor.B;
            var newColor = Color.FromArgb((int)(colorR + 0.7 * (whiteR - colorR)),
                                          (int)(colorG + 0.7 * (whiteG - colorG)),
                                          (int)(colorB + 0.7 * (whiteB - colorB)));
            return newColor;
        }

        public override string ToString()
        {
            return String.Format("Name=\"{0}\", Position={1}, ThresholdValue={2}, Text=\"{3}\"",
                                 Name, Position, ThresholdValue, Text);
        }
    }
}
