/*
 * Wraps one widget's display control in a frame next to a name label. It picks the control class
 * from the widget type and the supported features. It clips the frame's window region to the
 * control's shape plus the label panel, so everything else in the frame is neither drawn nor
 * clickable. SetRegion runs again after size changes, on load and after each zoom step. Zoom
 * applies only to grid-style 2D controls and reports when segments reach the size limits.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CapSense_P4_v3_0.Tuner.Controls;

namespace CapSense_P4_v3_0.Tuner
{
    public partial class CyWidgetFrameControl : UserControl
    {
        bool m_selected;
        CyWidgetControl m_widgetCtrl;
        /// <summary>
        /// Set only in the constructor, and only when a Cy2DControl is created. For every other
        /// widget type it stays null.
        /// </summary>
        readonly CyTouchField m_touchField;

        public CyWidgetControl WidgetControl
        {
            get { return m_widgetCtrl; }
            set { m_widgetCtrl = value; }
        }

        public CyTouchField TouchField
        {
            get
            {
                return m_touchField;
            }
        }

        public bool Selected
        {
            get
            {
                return m_selected;
            }
            set
            {
                m_selected = value;
                UpdateSelected();
            }
        }

        public CyWidgetFrameControl(CyWidget widget)
            : this(widget, null, new Control())
        {
        }

        //Constructor for custom control.
        public CyWidgetFrameControl(Control customControl, CyWidget widget)
            : this(widget, null, customControl)
        {
        }

        // Constructor to be used in the Automation mode
        public CyWidgetFrameControl(CyWidget widget, string name, CySensor sensor)
            : this(widget, sensor, null)
        {
            this.m_name_label.Text = name;
        }

        public CyWidgetFrameControl(CyWidget widget, CySensor sensor, Control customControl)
        {
            InitializeComponent();

            this.m_name_label.Visible = false;
            CyWidgetControl ctrl = null;

            // Widget types not listed here leave ctrl null. In that case nothing is added to
            // panelWidget and m_widgetCtrl stays null.
            switch (widget.Type)
            {
                case CyEWidgetType.Button:
                case CyEWidgetType.Proximity:
                    ctrl = new CyWidgetControl(widget, sensor);
                    break;
                case CyEWidgetType.LinearSlider:
                    ctrl = new CyLinearSliderControl(widget);
                    break;
                case CyEWidgetType.RadialSlider:
                    ctrl = new CyRadialSliderControl(widget);
                    break;
                case CyEWidgetType.Touchpad:
                    // The custom control is used only when the feature matching the widget's
                    // sensing method (CSD or CSX) is supported. Otherwise the standard 2D grid is
                    // shown.
                    if ((widget.IsCsd && CyFeatureSet.IsFeatureSupported(CyEFeature.CustomWidgetTouchPad)) ||
                        (widget.IsCsx && CyFeatureSet.IsFeatureSupported(CyEFeature.CustomWidgetTouchPadCSX)))
                    {
                        ctrl = new CyCustomWidgetControl(widget, customControl);
                    }
                    else
                    {
                        Cy2DControl touchpadCont = new Cy2DControl(widget);
                        touchpadCont.ShowAxesLabels = true;
                        m_touchField = touchpadCont.TouchField;
                        ctrl = touchpadCont;
                    }
                    break;
                case CyEWidgetType.MatrixButtons:
                    Cy2DControl btnCont = new Cy2DControl(widget);
                    m_touchField = btnCont.TouchField;
                    ctrl = btnCont;
                    break;
            }

            if (ctrl != null)
            {
                panelWidget.Controls.Add(ctrl);
                ctrl.Visible = true;
                m_widgetCtrl = ctrl;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SetRegion();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            Redraw();

            // m_widgetCtrl is dereferenced without a null check, so this needs a widget type that
            // the constructor handles. The label is shown only for buttons and proximity sensors.
            if (m_widgetCtrl.WidgetType == CyEWidgetType.Button ||
                    m_widgetCtrl.WidgetType == CyEWidgetType.Proximity)
            {
                int labelHeight = TextRenderer.MeasureText(m_name_label.Text, m_name_label.Font).Height;
                // Centres the label on the first segment, using its width as the span. Example:
                // Top 3, width 40, label height 13 gives 3 + 20 - 6 = 17, because integer division
                // drops the half pixel.
                m_name_label.Location = new Point(0, m_widgetCtrl.Top + m_widgetCtrl.Segments[0].Width / 2 - labelHeight / 2);
                m_name_label.Visible = true;
            }

            SetRegion();
        }

        public override string ToString()
        {
            return String.Empty;
        }

        public void UpdateSelected()
        {
            WidgetControl.UpdateState(true);
        }

        /// <summary>
        /// Performs zooming action on the widget control.
        /// </summary>
        /// <param name="step">Step size</param>
        /// <returns>False if zoom boundaries were reached, true otherwise.</returns>
        public bool Zoom(float step)
        {
            Cy2DControl ctrl2D = m_widgetCtrl as Cy2DControl;

            if (ctrl2D != null)
            {
                // The new scale is kept even when the method returns false, so a caller that stops
                // at a limit is left at the scale that crossed it.
                m_widgetCtrl.ScaleFactor += step;

                // When UpdateSensorWidth returns false, the layout and region are not refreshed,
                // and the method still returns true.
                if (ctrl2D.UpdateSensorWidth() == true)
                {
                    ctrl2D.UpdateLayout();

                    Redraw();
                    SetRegion();

                    if (step < 0)
                    {
                        //Check zoom out boundaries.
                        for (int i = 0; i < ctrl2D.Segments.Count; ++i)
                        {
                            // Zooming out is reported as blocked once any segment is narrower or
                            // shorter than 25 pixels. Zooming in is blocked once any segment
                            // exceeds 175 pixels. A step of zero skips both checks.
                            if (ctrl2D.Segments[i].Width < 25 || ctrl2D.Segments[i].Height < 25)
                            {
                                return false;
                            }
                        }
                    }
                    else if (step > 0)
                    {
                        //Check zoom in boundaries.
                        for (int i = 0; i < ctrl2D.Segments.Count; ++i)
                        {
                            if (ctrl2D.Segments[i].Width > 175 || ctrl2D.Segments[i].Height > 175)
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }

        public void Redraw()
        {
            if (m_widgetCtrl != null)
            {
                // Rotating by a zero angle and calling Flip(true) reruns the control's rotation
                // and flip drawing without adding any rotation.
                m_widgetCtrl.RotateWidgetAddToAngle(0);
                m_widgetCtrl.Flip(true);
            }
        }

        public void SetRegion()
        {
            Region rg = new Region(new Rectangle());
            if (m_widgetCtrl == null)
                return;

            // A control with its own region keeps its non-rectangular outline in the frame's clip
            // region.
            if (m_widgetCtrl.Region != null)
            {
                Region r1 = new Region(m_widgetCtrl.Region.GetRegionData());
                Point p = PointToClient(m_widgetCtrl.PointToScreen(m_widgetCtrl.Location));

                r1.Translate(p.X, p.Y);
                rg.Union(r1);
            }
            else
            {
                Region r2 = new Region(m_widgetCtrl.Bounds);
                // Bounds are relative to panelWidget, which the designer places at (3,3), so this
                // offset moves them into the frame's coordinates.
                r2.Translate(3, 3);
                rg.Union(r2);
            }
            rg.Union(new Region(panel1.Bounds));

            // The region is rebuilt from its data, so the frame holds its own Region object, and
            // the label panel always stays inside the visible area.
            this.Region = new Region(rg.GetRegionData());
        }
    }
}
