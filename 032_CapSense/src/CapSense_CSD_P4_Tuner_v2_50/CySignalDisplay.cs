/*
 * Shows one sensor's signal as a single vertical bar against a right-hand axis. Horizontal colour
 * lines with text labels mark the noise threshold, plus either the finger threshold (centroid
 * widgets) or the finger threshold minus and plus hysteresis (other widgets). SetTunerParameters
 * must be called first: it supplies the parameter object and the sensor wrapper that UpdateLines
 * reads. UpdateValue then refreshes the lines from the current widget properties before drawing
 * the new bar. Dragging a line sets m_isLocked so UpdateLines leaves the lines alone, and the
 * end-drag handlers clamp the position, write the threshold or hysteresis back into the widget
 * properties and raise LinePositionChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CapSense_CSD_P4_v2_50;

using Steema.TeeChart;
using Steema.TeeChart.Tools;
using Steema.TeeChart.Styles;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public partial class CySignalDisplay : UserControl
    {
        /// <summary>
        /// Raised after a line drag ends and the widget properties are written; the sender is the
        /// dragged ColorLine. The noise and finger-threshold handlers raise it only when the stored
        /// value actually changed.
        /// </summary>
        public event EventHandler LinePositionChanged;
                
        public CySignalDisplay()
        {
            InitializeComponent();

            // One annotation is configured here and cloned for the other three, so all four share
            // the transparent, borderless, unshadowed style. Active is cleared before cloning and
            // only the noise label is switched back on below; UpdateLines decides which of the
            // others show.
            annotationNoiseThreshold = new Annotation(tChartBar.Chart);
            annotationNoiseThreshold.AllowEdit = false;
            annotationNoiseThreshold.Shape.Color = Color.Transparent;
            annotationNoiseThreshold.Shape.Pen.Visible = false;
            annotationNoiseThreshold.Shape.Shadow.Visible = false;
            annotationNoiseThreshold.Active = false;
            annotationNoiseThreshold.Shape.CustomPosition = true;

            annotationFingerThreshold = (Annotation)annotationNoiseThreshold.Clone();
            annotationFTMinusHysteresis = (Annotation)annotationNoiseThreshold.Clone();
            annotationFTPlusHysteresis = (Annotation)annotationNoiseThreshold.Clone();

            annotationNoiseThreshold.Text = "Noise Threshold";
            annotationFingerThreshold.Text = "Finger Threshold";
            annotationFTMinusHysteresis.Text = "FT - Hysteresis";
            annotationFTPlusHysteresis.Text = "FT + Hysteresis";

            annotationNoiseThreshold.Active = true;
            tChartBar.Axes.Right.Minimum = 0;
        }

        #region methods

        /// <summary>
        /// Stores the objects read by UpdateLines and AxesRightMaximum, then sets which lines may
        /// be dragged, which reads packParams settings, so it must not be null. Until this is
        /// called, UpdateLines returns at once and the end-drag handlers do nothing because m_props
        /// stays null.
        /// </summary>
        public void SetTunerParameters(CyCSTunerParameters packParams, CySensorProperiesWrapper sensorPropertiesObj)
        {
            m_packParams = packParams;
            m_sensorPropertiesObj = sensorPropertiesObj;

            UpdateColorLinesDragging(m_packParams.m_settings.TuningMethod);
        }

        /// <summary>
        /// Lines are refreshed from the widget properties first, which is skipped while a line is
        /// being dragged. The bar series is then reduced to one point at x = 0, which the bottom
        /// axis range of -1 to 1 centres.
        /// </summary>
        public void UpdateValue(int val)
        {
            UpdateLines();

            m_signalBar.Clear();
            m_signalBar.Add(0, val);

            m_signalBar.Invalidate();
        }

        #endregion

        #region properties
                
        /// <summary>
        /// The getter converts the axis maximum to an unsigned 16-bit value rounded to the nearest
        /// integer, so it throws OverflowException outside 0..65535. Setting it rescales the right
        /// axis and re-checks which lines still fit: centroid slots check the noise and finger
        /// lines, while any other slot, or a missing slot, checks the noise and the two hysteresis
        /// lines.
        /// </summary>
        public int AxesRightMaximum
        {
            get
            {
                return Convert.ToUInt16(tChartBar.Axes.Right.Maximum);
            }
            set
            {
                tChartBar.Axes.Right.Maximum = value;

                if (m_sensorPropertiesObj != null)
                {
                   CyScanSlot slot = m_sensorPropertiesObj.GetScanSlot();
                    
                    if (slot != null && CyCsConst.IsCentroid(slot.WidgetType))
                    {
                        UpdateLineVisibility(colorLineNoiseThreshold, annotationNoiseThreshold);
                        UpdateLineVisibility(colorLineFingerThreshold, annotationFingerThreshold);
                    }
                    else
                    {
                        UpdateLineVisibility(colorLineNoiseThreshold, annotationNoiseThreshold);
                        UpdateLineVisibility(colorLineFTMinusHysteresis, annotationFTMinusHysteresis);
                        UpdateLineVisibility(colorLineFTPlusHysteresis, annotationFTPlusHysteresis);
                    }
                }
            }
        }

        #endregion
                
        #region color lines drag handlers

        /// <summary>
        /// m_isLocked keeps UpdateLines from resetting the line positions from the widget
        /// properties while the user drags; the label follows the line on every move.
        /// </summary>
        private void colorLineNoiseThreshold_DragLine(object sender, EventArgs e)
        {
            m_isLocked = true;
            UpdateAnnotationPosition(sender as ColorLine, annotationNoiseThreshold);
        }

        private void colorLineFingerThreshold_DragLine(object sender, EventArgs e)
        {
            m_isLocked = true;
            UpdateAnnotationPosition(sender as ColorLine, annotationFingerThreshold);
        }

        /// <summary>
        /// Dragging the lower hysteresis line moves the upper one the same distance the opposite
        /// way, so the band grows or shrinks around the same finger threshold. For example, with
        /// lines at 40 and 60 and the lower line dragged to 45, the gap 15 exceeds 2, so the upper
        /// line moves to 55. If the gap is 2 or less, the upper line is put 2 above the lower one
        /// instead.
        /// </summary>
        private void colorLineFTMinusHysteresis_DragLine(object sender, EventArgs e)
        {
            m_isLocked = true;

            if (colorLineFTMinusHysteresis.Value > m_previousFTMinusHysteresis)
            {
                if (colorLineFTPlusHysteresis.Value - colorLineFTMinusHysteresis.Value > 2)
                {
                    colorLineFTPlusHysteresis.Value -= Math.Abs(m_previousFTMinusHysteresis - colorLineFTMinusHysteresis.Value);
                }
                else
                {
                    colorLineFTPlusHysteresis.Value = colorLineFTMinusHysteresis.Value + 2;
                }
            }
            else
            {
                // Moving the lower line down widens the band: the upper line rises by the same
                // amount.
                colorLineFTPlusHysteresis.Value += Math.Abs(m_previousFTMinusHysteresis - colorLineFTMinusHysteresis.Value);
            }

            // Previous positions are updated on each move so the next event applies only the
            // change since this one.
            m_previousFTMinusHysteresis = colorLineFTMinusHysteresis.Value;
            m_previousFTPlusHysteresis = colorLineFTPlusHysteresis.Value;

            UpdateAnnotationPosition(colorLineFTMinusHysteresis, annotationFTMinusHysteresis);
            UpdateAnnotationPosition(colorLineFTPlusHysteresis, annotationFTPlusHysteresis);
        }

        /// <summary>
        /// Dragging the upper line shifts the lower line by the same amount in the same direction,
        /// so the band keeps its width and only its centre moves. For example, lines at 40 and 60
        /// with the upper line dragged to 65 become 45 and 65.
        /// </summary>
        private void colorLineFTPlusHysteresis_DragLine(object sender, EventArgs e)
        {
            m_isLocked = true;

            if (colorLineFTPlusHysteresis.Value < m_previousFTPlusHysteresis)
            {
                colorLineFTMinusHysteresis.Value -= Math.Abs(m_previousFTPlusHysteresis - colorLineFTPlusHysteresis.Value);
            }
            else
            {
                colorLineFTMinusHysteresis.Value += Math.Abs(m_previousFTPlusHysteresis - colorLineFTPlusHysteresis.Value);
            }

            m_previousFTMinusHysteresis = colorLineFTMinusHysteresis.Value;
            m_previousFTPlusHysteresis = colorLineFTPlusHysteresis.Value;

            UpdateAnnotationPosition(colorLineFTMinusHysteresis, annotationFTMinusHysteresis);
            UpdateAnnotationPosition(colorLineFTPlusHysteresis, annotationFTPlusHysteresis);
        }

        #endregion
        
        #region color lines end drag handlers

        /// <summary>
        /// Drag state is released first so the next UpdateLines can redraw. The value is rounded to
        /// the nearest integer and clamped to 1..AxesRightMaximum before storing; the line itself
        /// is not moved here, so it keeps its unclamped position until UpdateLines resets it from
        /// the stored value.
        /// </summary>
        private void colorLineNoiseThreshold_EndDragLine(object sender)
        {
            m_isLocked = false;

            if (m_props != null)
            {
                int maxVal = AxesRightMaximum;
                ColorLine sendr = sender as ColorLine;
                int newVal = Convert.ToInt32(sendr.Value);

                if (newVal < 1)
                {
                    newVal = 1;
                }
                if (newVal > maxVal)
                {
                    newVal = maxVal;
                }

                if (m_props.NoiseThreshold != newVal)
                {
                    m_props.NoiseThreshold = newVal;

                    RaiseOnLinePositionChangedEvent(sender);
                }
            }
        }

        /// <summary>
        /// Same rounding, clamping and change check as the noise line, applied to FingerThreshold.
        /// </summary>
        private void colorLineFingerThreshold_EndDragLine(object sender)
        {
            m_isLocked = false;

            if (m_props != null)
            {
                int maxVal = AxesRightMaximum;
                ColorLine sendr = sender as ColorLine;
                int newVal = Convert.ToInt32(sendr.Value);

                if (newVal < 1)
                {
                    newVal = 1;
                }
                if (newVal > maxVal)
                {
                    newVal = maxVal;
                }

                if (m_props.FingerThreshold != newVal)
                {
                    m_props.FingerThreshold = newVal;

                    RaiseOnLinePositionChangedEvent(sender);
                }
            }
        }

        /// <summary>
        /// Releases the drag state and clamps the lines to 1..AxesRightMaximum - 1; if the lower
        /// line ends above that limit, the upper line is set to the limit and the lower one 2 below
        /// it.
        /// </summary>
        private void colorLineFTMinusHysteresis_EndDragLine(object sender)
        {
            m_isLocked = false;

            if (m_props != null)
            {
                int maxVal = AxesRightMaximum - 1;

                if (colorLineFTMinusHysteresis.Value < 1)
                {
                    colorLineFTMinusHysteresis.Value = 1;
                }

                if (colorLineFTPlusHysteresis.Value > maxVal)
                {
                    colorLineFTPlusHysteresis.Value = maxVal;
                }

                if (colorLineFTMinusHysteresis.Value > maxVal)
                {
                    colorLineFTPlusHysteresis.Value = maxVal;
                    colorLineFTMinusHysteresis.Value = colorLineFTPlusHysteresis.Value - 2;
                }

                m_props.Hysteresis = 1;
                // The finger threshold is the midpoint and the hysteresis half the gap: lines at
                // 40 and 56 give a half-gap of 8, FingerThreshold 48 and Hysteresis 8. A half-gap
                // under 1 is rounded up, so a gap of 1 stores Hysteresis 1 while equal lines store
                // 0.
                double hysteresis = (colorLineFTPlusHysteresis.Value - colorLineFTMinusHysteresis.Value) / 2;
                m_props.FingerThreshold = Convert.ToInt32(colorLineFTMinusHysteresis.Value + hysteresis);
                m_props.Hysteresis = (hysteresis >= 1) ? Convert.ToInt32(hysteresis) : (int)Math.Ceiling(hysteresis);

                RaiseOnLinePositionChangedEvent(sender);
            }
        }

        /// <summary>
        /// The upper line is kept at least 2 above the lower one and at most AxesRightMaximum - 1;
        /// if it ends below 1, the pair is reset to 1 and 3. The stored hysteresis is kept and the
        /// finger threshold is taken as the upper line minus it, so with Hysteresis 10 and the line
        /// at 60, FingerThreshold becomes 50.
        /// </summary>
        private void colorLineFTPlusHysteresis_EndDragLine(object sender)
        {
            m_isLocked = false;

            if (m_props != null)
            {
                int maxVal = AxesRightMaximum - 1;

                if (colorLineFTPlusHysteresis.Value <= colorLineFTMinusHysteresis.Value)
                {
                    colorLineFTPlusHysteresis.Value = colorLineFTMinusHysteresis.Value + 2;
                }

                if (colorLineFTPlusHysteresis.Value > maxVal)
                {
                    colorLineFTPlusHysteresis.Value = maxVal;
                }

                if (colorLineFTPlusHysteresis.Value < 1)
                {
                    colorLineFTMinusHysteresis.Value = 1;
                    colorLineFTPlusHysteresis.Value = colorLineFTMinusHysteresis.Value + 2;
                }

                double hysteresis = m_props.Hysteresis;
                m_props.Hysteresis = 1;

                // Outside AutoH the half-gap replaces the stored hysteresis only when this sum is
                // below the hysteresis itself, which holds only when the lower line is below zero.
                if (m_packParams.m_settings.TuningMethod != CyTuningMethodOptions.AutoH &&
                    colorLineFTMinusHysteresis.Value + hysteresis < hysteresis)
                {
                    hysteresis = (colorLineFTPlusHysteresis.Value - colorLineFTMinusHysteresis.Value) / 2;
                }
                
                m_props.FingerThreshold = Convert.ToInt32(colorLineFTPlusHysteresis.Value - hysteresis);
                // A hysteresis under 1 is rounded down here, unlike the lower-line handler, so 0.5
                // stores 0.
                m_props.Hysteresis = (hysteresis >= 1) ? Convert.ToInt32(hysteresis) : (int)Math.Floor(hysteresis);

                RaiseOnLinePositionChangedEvent(sender);
            }
        }

        #endregion
                
        #region chart events

        /// <summary>
        /// Axis pixel positions change with the size, so the labels are repositioned on the next
        /// AfterDraw.
        /// </summary>
        private void tChartBar_SizeChanged(object sender, EventArgs e)
        {
            m_redrawAnnotations = true;
        }

        private bool m_redrawAnnotations = true;
        /// <summary>
        /// The flag is cleared before Refresh so the draws it triggers skip this block. The first
        /// Refresh lays the chart out at its new size so labels are placed from current axis
        /// positions; the second paints them there.
        /// </summary>
        private void tChartBar_AfterDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g)
        {
            if (m_redrawAnnotations)
            {
                m_redrawAnnotations = false;

                tChartBar.Refresh();
                this.UpdateAllAnnotationsPosition();
                tChartBar.Refresh();
            }
        }

        #endregion
                
        #region private methods part 1

        /// <summary>
        /// Only labels that are already active are moved, because UpdateAnnotationPosition switches
        /// its label on.
        /// </summary>
        private void UpdateAllAnnotationsPosition()
        {
            if (this.annotationNoiseThreshold.Active)
            {
                UpdateAnnotationPosition(colorLineNoiseThreshold, annotationNoiseThreshold);
            }
            if (this.annotationFingerThreshold.Active)
            {
                UpdateAnnotationPosition(colorLineFingerThreshold, annotationFingerThreshold);
            }
            if (this.annotationFTMinusHysteresis.Active)
            {
                UpdateAnnotationPosition(colorLineFTMinusHysteresis, annotationFTMinusHysteresis);
            }
            if (this.annotationFTPlusHysteresis.Active)
            {
                UpdateAnnotationPosition(colorLineFTPlusHysteresis, annotationFTPlusHysteresis);
            }
        }

        /// <summary>
        /// Activates the label, centres it on half the bottom axis end position, and maps the line
        /// value to a pixel row by scaling with chart height over the axis maximum. For a 319-pixel
        /// chart, maximum 255 and value 100, the scaled value 125.1 rounds up to 126, giving row
        /// 193; a 13-pixel label placed above the line then gets Top 180.
        /// </summary>
        private void UpdateAnnotationPosition(ColorLine colorLine, Annotation annotation)
        {
            annotation.Active = true;

            // Annotation horizontal position
            annotation.Shape.Left = tChartBar.Axes.Bottom.IEndPos / 2 - annotation.Bounds.Width / 2;

            // Annotation vertical position
            if (colorLine.Value < (tChartBar.Axes.Right.Maximum - annotation.Bounds.Height))
            {
                // If it's not near the ceiling - position the annotation over the line
                annotation.Shape.Top =  tChartBar.Height - (int)Math.Ceiling(((double)tChartBar.Height / tChartBar.Axes.Right.Maximum) 
                    * colorLine.Value) - annotation.Bounds.Height;
            }
            else
            {
                // If it's near the ceiling - position the annotation under the line
                annotation.Shape.Top =  tChartBar.Height - (int)Math.Ceiling(((double)tChartBar.Height / tChartBar.Axes.Right.Maximum) 
                    * colorLine.Value);
            }
        }

        private void RaiseOnLinePositionChangedEvent(object sender)
        {
            if (this.LinePositionChanged != null)
            {
                this.LinePositionChanged(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Under ManualTuning nothing changes, so the lines keep their current AllowDrag settings.
        /// Any other method locks all four lines; AutoH with ThresholdMode then unlocks only the
        /// finger threshold and upper hysteresis lines.
        /// </summary>
        private void UpdateColorLinesDragging(CyTuningMethodOptions tuningMethod)
        {
            if (tuningMethod != CyTuningMethodOptions.ManualTuning)
            {                
                colorLineFingerThreshold.AllowDrag = false;
                colorLineNoiseThreshold.AllowDrag = false;
                colorLineFTMinusHysteresis.AllowDrag = false;
                colorLineFTPlusHysteresis.AllowDrag = false;

                if (tuningMethod == CyTuningMethodOptions.AutoH && m_packParams.m_settings.ThresholdMode)
                {
                    colorLineFingerThreshold.AllowDrag = true;
                    colorLineFTPlusHysteresis.AllowDrag = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Both helpers read m_props, so they are only valid after UpdateLines has loaded the
        /// widget properties.
        /// </summary>
        private int GetFTPlusHisteresis()
        {
            return m_props.FingerThreshold + m_props.Hysteresis;
        }

        private int GetFTMinusHisteresis()
        {
            return m_props.FingerThreshold - m_props.Hysteresis;
        }

        #endregion

        #region data 

        // Strongly typed custom properties objects
        CyCSTunerParameters m_packParams;
        CySensorProperiesWrapper m_sensorPropertiesObj;

        /// <summary>
        /// Loaded by UpdateLines from the current scan slot's widget; null until then, which makes
        /// the end-drag handlers do nothing.
        /// </summary>
        CyTuningProperties m_props;

        Annotation annotationNoiseThreshold;
        Annotation annotationFingerThreshold;
        Annotation annotationFTMinusHysteresis;
        Annotation annotationFTPlusHysteresis;

        // note: saving previous values to avoid the overlapping of FTMinusHysteresis and FTPlusHysteresis
        double m_previousFTMinusHysteresis = 0;
        double m_previousFTPlusHysteresis = 0;

        /// <summary>
        /// True from the first drag event of any line until its end-drag handler runs; UpdateLines
        /// returns immediately while it is set.
        /// </summary>
        bool m_isLocked = false;

        #endregion

        #region private methods part 2

        /// <summary>
        /// Copies the current widget's thresholds into the lines and labels, unless a drag is in
        /// progress, the sensor wrapper is unset or it has no scan slot. It also seeds the
        /// previous-position fields used by the hysteresis drag handlers, so a drag starts from the
        /// stored values.
        /// </summary>
        public void UpdateLines()
        {
            if (m_isLocked)
            {
                return; // do not perfrom re-drawing during dragging
            }

            if (m_sensorPropertiesObj == null)
            {
                return;
            }

            var slot = m_sensorPropertiesObj.GetScanSlot();
            if (m_sensorPropertiesObj == null || slot == null)
            {
                return;
            }

            m_props = slot.m_widget.GetWidgetProperties();

            m_previousFTMinusHysteresis = GetFTMinusHisteresis();
            m_previousFTPlusHysteresis = GetFTPlusHisteresis();

            // Touchpad widgets hide the whole chart.
            tChartBar.Visible = slot.WidgetType != CySensorType.Touchpad;

            // Centroid widgets show the finger threshold line; other widgets show the two
            // hysteresis lines instead. The noise line and its label are not toggled here.
            bool isCentroid = CyCsConst.IsCentroid(slot.WidgetType);

            // Change the appearance of the slider depending on the sensor's type
            annotationFTMinusHysteresis.Active = !isCentroid;
            annotationFTPlusHysteresis.Active = !isCentroid;
            annotationFingerThreshold.Active = isCentroid;
            colorLineFingerThreshold.Active = isCentroid;
            colorLineFTMinusHysteresis.Active = !isCentroid;
            colorLineFTPlusHysteresis.Active = !isCentroid;

            if (isCentroid)
            {
                // Update sliders for centroids
                this.colorLineNoiseThreshold.Value = m_props.NoiseThreshold;
                this.colorLineFingerThreshold.Value = m_props.FingerThreshold;

                this.UpdateAnnotationPosition(this.colorLineNoiseThreshold, this.annotationNoiseThreshold);
                this.UpdateAnnotationPosition(this.colorLineFingerThreshold, this.annotationFingerThreshold);
            }
            else
            {
                // Update sliders for button sensors
                this.colorLineNoiseThreshold.Value = m_props.NoiseThreshold;
                this.colorLineFTMinusHysteresis.Value = GetFTMinusHisteresis();
                this.colorLineFTPlusHysteresis.Value = GetFTPlusHisteresis();

                this.UpdateAnnotationPosition(this.colorLineNoiseThreshold, this.annotationNoiseThreshold);
                this.UpdateAnnotationPosition(this.colorLineFTMinusHysteresis, this.annotationFTMinusHysteresis);
                this.UpdateAnnotationPosition(this.colorLineFTPlusHysteresis, this.annotationFTPlusHysteresis);
            }
        }

        /// <summary>
        /// A line above the axis maximum, as rounded by AxesRightMaximum, is hidden with its label;
        /// otherwise it is shown and its label repositioned, which also reactivates the label.
        /// </summary>
        private void UpdateLineVisibility(ColorLine line, Annotation annotation)
        {
            if (line.Value > this.AxesRightMaximum)
            {
                line.Active = false;
                annotation.Active = false;
            }
            else
            {
                line.Active = true;
                UpdateAnnotationPosition(line, annotation);
            }
        }

        #endregion
    }
}
